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

		private string			_name_pm			= null;
		private object			_value_pm			= null;		
		private int				_index_pm;
		private TypeCode		_tc_pm;
		private bool			_stored_pm			= false;
		private DataStorage		_datastorage_pm		= null;
		private object			_curDBValue_pm		= null;
		private object			_preDBValue_pm		= null;
		private bool			_movenext_pm		= false;
		private bool			_isDBValue_pm;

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
		internal obtaDexField(string name_pm, obtaDexField dbField_pm):this(name_pm, dbField_pm._index_pm, dbField_pm._tc_pm, dbField_pm._isDBValue_pm){
			this.dbField = dbField_pm;				
		}

		internal obtaDexField(string name_pm, int colIndex_pm, TypeCode typecode_pm, bool dbValue_pm){
			
			this._name_pm		 = name_pm;
			this._index_pm		 = colIndex_pm;
			this._tc_pm			 = typecode_pm;
			this._curDBValue_pm	 = null;
			this._preDBValue_pm	 = null;
			this._movenext_pm	 = false;
			this._isDBValue_pm	 = dbValue_pm;
		}

		// PUBLIC PROPERTIES
		//--------------------------------------------------------------
		// Name
		//--------------------------------------------------------------
		public string Name{
			get { return this._name_pm; }
		}

		//--------------------------------------------------------------
		// ColIndex
		//--------------------------------------------------------------
		public int ColIndex{
			get { return this._index_pm; }
		}

		//--------------------------------------------------------------
		// Value
		//--------------------------------------------------------------
		public object Value{

			get { return this._value_pm; }
			
			set {
				this._value_pm=value;

				// Example: after MoveNext, setting 5 adds 5 to the storage, and setting 7 before
				// the next MoveNext goes to Update instead, so the history keeps one entry per
				// record.
				if(this._stored_pm == true){
					
					if(this._movenext_pm == true){
						this._datastorage_pm.Add(this._value_pm);
					}
					else{
						this._datastorage_pm.Update(this._value_pm);
					}
				}

				// For computed fields the assigned value also counts as the database value, so
				// MoveNext later moves it into PreviousDBValue.
				if(this._isDBValue_pm == false){
					this._curDBValue_pm = value;
				}					
				
				// Clearing the flag routes any further assignment in the same record to Update
				// instead of Add.
				this._movenext_pm = false;
			}
		}
		//--------------------------------------------------------------
		// Typecode
		//--------------------------------------------------------------
		public TypeCode Typecode{
			get { return this._tc_pm; }
		}
		
		// INTERNAL PROPERTIES				

		//--------------------------------------------------------------
		// Stored
		//--------------------------------------------------------------
		internal bool Stored{
			get { return this._stored_pm; }
			set {
				this._stored_pm=value;

				// The storage is created once with the field's type code; switching Stored off
				// keeps it and its entries, and switching it back on reuses them.
				if(this._stored_pm == true && this._datastorage_pm == null){
					this._datastorage_pm = DataStorage.GetNew(this._tc_pm);
				}
			}
		}

		//--------------------------------------------------------------
		// CurrentDBValue
		//--------------------------------------------------------------
		internal object CurrentDBValue{

			get { return this._curDBValue_pm; }
			set {
				this._curDBValue_pm=value;
				// Runs the Value setter, so storing and MoveNext handling apply to database values
				// too.
				this.Value = value;				
			}
		}

		//--------------------------------------------------------------
		// PreviousDBValue
		//--------------------------------------------------------------
		internal object PreviousDBValue{
			get { return this._preDBValue_pm; }			
		}

		//--------------------------------------------------------------
		// IsDBValue
		//--------------------------------------------------------------
		internal bool IsDBValue{
			get { return this._isDBValue_pm; }			
		}

		//------------------------------------------------------------------------
		///	<summary>
		///	used to set the prefix movenext mode
		/// only way to set the postfix mode in call .Add method of _datastorage_pm
		///	</summary>
		//------------------------------------------------------------------------
		internal void MoveNext(){
			// Example: MoveNext, set 10, MoveNext, set 20 gives PreviousDBValue 10, two stored
			// entries, and a full Aggregate over indexes 0 to 1.
			this._movenext_pm = true;
			this._preDBValue_pm = this._curDBValue_pm;
		}

		//------------------------------------------------------------------------
		///	<summary>
		///	internal method to retrieve aggredate values...used in the udf class			
		///	</summary>
		//------------------------------------------------------------------------
		internal object Aggregate(AggregateType summfx_pm){
			if(this._stored_pm == true){
				// Covers every stored entry from 0 to Size - 1; returns null when storing is off.
				return this._datastorage_pm.Aggregate(0, (this._datastorage_pm.Size - 1), summfx_pm);
			} else return null;
		}

		//------------------------------------------------------------------------
		///	<summary>
		///	internal method to retrieve aggregate values over a range of stored values
		///	</summary>
		//------------------------------------------------------------------------
		internal object Aggregate(int index_pm, int endIndex_pm, AggregateType summfx_pm){
			if(this._stored_pm == true){
				// The indexes are passed to the storage without checks.
				return this._datastorage_pm.Aggregate(index_pm, endIndex_pm, summfx_pm);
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
			this._value_pm		= null;
			this._movenext_pm	= false;
			
			//the data storage object
			if(this._stored_pm == true){
				// Storage that is kept while Stored is off is not reset here.
				this._datastorage_pm.Reset();
			}
		}
	}
}
