/*
 * Holds one report value of a fixed TypeCode, either copied from a database column or assigned
 * directly, and optionally keeps its history. While Stored is on, every Value assignment goes to a
 * DataStorage: the first one after MoveNext adds a new entry, and later ones go to the storage's
 * Update. Aggregate then summarizes the whole history or an index range. MoveNext must be called
 * once per new record before its value is set; it also moves the current database value into
 * PreviousDBValue.
 */
using System;

namespace DataReports{	
	//------------------------------------------------------------------------
	/// <summary>
	///	obtaDexField class
	/// </summary>
	//------------------------------------------------------------------------
	public class obtaDexField{

		private string			_name			= null;
		private object			_value			= null;		
		private int				_index;
		private TypeCode		_tc;
		private bool			_stored			= false;
		private DataStorage		_datastorage		= null;
		private object			_curDBValue		= null;
		private object			_preDBValue		= null;
		private bool			_movenext		= false;
		private bool			_isDBValue;

		/// <summary>
		/// The source field whose CurrentDBValue is pulled in by Update; it stays null for fields
		/// built with the public constructor, which makes Update a no-op.
		/// </summary>
		internal obtaDexField dbField = null;

		/// <summary>
		/// Column index -1 and the false database flag mean every Value assignment also becomes the
		/// current database value.
		/// </summary>
		public obtaDexField(string name, TypeCode typecode):this(name, -1, typecode, false){
			this.dbField = null;
		}

		/// <summary>
		/// Copies the column index, type code and database flag from the source field but not its
		/// value; the value arrives only when Update runs.
		/// </summary>
		internal obtaDexField(string name, obtaDexField dbField):this(name, dbField._index, dbField._tc, dbField._isDBValue){
			this.dbField = dbField;				
		}

		internal obtaDexField(string name, int colIndex, TypeCode typecode, bool dbValue){
			
			this._name		 = name;
			this._index		 = colIndex;
			this._tc			 = typecode;
			this._curDBValue	 = null;
			this._preDBValue	 = null;
			this._movenext	 = false;
			this._isDBValue	 = dbValue;
		}

		// PUBLIC PROPERTIES
		//--------------------------------------------------------------
		// Name
		//--------------------------------------------------------------
		public string Name{
			get { return this._name; }
		}

		//--------------------------------------------------------------
		// ColIndex
		//--------------------------------------------------------------
		public int ColIndex{
			get { return this._index; }
		}

		//--------------------------------------------------------------
		// Value
		//--------------------------------------------------------------
		public object Value{

			get { return this._value; }
			
			set {
				this._value=value;

				// Example: after MoveNext, setting 5 adds 5 to the storage, and setting 7 before
				// the next MoveNext goes to Update instead, so the history keeps one entry per
				// record.
				if(this._stored == true){
					
					if(this._movenext == true){
						this._datastorage.Add(this._value);
					}
					else{
						this._datastorage.Update(this._value);
					}
				}

				// For computed fields the assigned value also counts as the database value, so
				// MoveNext later moves it into PreviousDBValue.
				if(this._isDBValue == false){
					this._curDBValue = value;
				}					
				
				// Clearing the flag routes any further assignment in the same record to Update
				// instead of Add.
				this._movenext = false;
			}
		}
		//--------------------------------------------------------------
		// Typecode
		//--------------------------------------------------------------
		public TypeCode Typecode{
			get { return this._tc; }
		}
		
		// INTERNAL PROPERTIES				

		//--------------------------------------------------------------
		// Stored
		//--------------------------------------------------------------
		internal bool Stored{
			get { return this._stored; }
			set {
				this._stored=value;

				// The storage is created once with the field's type code; switching Stored off
				// keeps it and its entries, and switching it back on reuses them.
				if(this._stored == true && this._datastorage == null){
					this._datastorage = DataStorage.GetNew(this._tc);
				}
			}
		}

		//--------------------------------------------------------------
		// CurrentDBValue
		//--------------------------------------------------------------
		internal object CurrentDBValue{

			get { return this._curDBValue; }
			set {
				this._curDBValue=value;
				// Runs the Value setter, so storing and MoveNext handling apply to database values
				// too.
				this.Value = value;				
			}
		}

		//--------------------------------------------------------------
		// PreviousDBValue
		//--------------------------------------------------------------
		internal object PreviousDBValue{
			get { return this._preDBValue; }			
		}

		//--------------------------------------------------------------
		// IsDBValue
		//--------------------------------------------------------------
		internal bool IsDBValue{
			get { return this._isDBValue; }			
		}

		//------------------------------------------------------------------------
		///	<summary>
		///	used to set the prefix movenext mode
		/// only way to set the postfix mode in call .Add method of _datastorage
		///	</summary>
		//------------------------------------------------------------------------
		internal void MoveNext(){
			// Example: MoveNext, set 10, MoveNext, set 20 gives PreviousDBValue 10, two stored
			// entries, and a full Aggregate over indexes 0 to 1.
			this._movenext = true;
			this._preDBValue = this._curDBValue;
		}

		//------------------------------------------------------------------------
		///	<summary>
		///	internal method to retrieve aggredate values...used in the udf class			
		///	</summary>
		//------------------------------------------------------------------------
		internal object Aggregate(AggregateType summfx){
			if(this._stored == true){
				// Covers every stored entry from 0 to Size - 1; returns null when storing is off.
				return this._datastorage.Aggregate(0, (this._datastorage.Size - 1), summfx);
			} else return null;
		}

		//------------------------------------------------------------------------
		///	<summary>
		///	internal method to retrieve aggregate values over a range of stored values
		///	</summary>
		//------------------------------------------------------------------------
		internal object Aggregate(int index, int endIndex, AggregateType summfx){
			if(this._stored == true){
				// The indexes are passed to the storage without checks.
				return this._datastorage.Aggregate(index, endIndex, summfx);
			} else return null;
		}
		
		//------------------------------------------------------------------------
		///	<summary>
		///	used by the obtaDexFieldCollection class, update value sets this.Value
		///	</summary>
		//------------------------------------------------------------------------
		internal void Update(){
			// Setting CurrentDBValue also sets Value, so stored source values are recorded here as
			// well.
			if(this.dbField != null)
				this.CurrentDBValue = dbField.CurrentDBValue;
		}
		
		//------------------------------------------------------------------------
		///	<summary>
		///	used to reset values on fields
		///	- called by ReportGenerator	
		///	</summary>
		//------------------------------------------------------------------------
		internal void Reset(){
			// Only the value and the MoveNext flag are cleared; the current and previous database
			// values are kept.
			this._value		= null;
			this._movenext	= false;
			
			//the data storage object
			if(this._stored == true){
				// Storage that is kept while Stored is off is not reset here.
				this._datastorage.Reset();
			}
		}
	}
}
