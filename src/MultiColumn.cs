using System.Windows.Forms;
using System.ComponentModel;

namespace DataReports
{
	#region Multi column option

	/// <summary>
	/// Specifies the columns options in a report.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MultiColumn
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public MultiColumn()
		{
			_colCount = 1;
			_colSpacing = 0;
			_isInch = false;
		}

		/// <summary>
		/// Get or Set the number of Columns in MultiColumn Report.
		/// </summary>
		[DefaultValue(1), Description("Get or Set the number of Columns in MultiColumn Report.")]
		public int ColumnCount
		{
			get {return _colCount;}
			set {_colCount = value;}
		}

		/// <summary>
		/// Get or Set the ColumnSpacing in MultiColumn Report.
		/// </summary>
		[DefaultValue(0f), Description("Get or Set the ColumnSpacing in MultiColumn Report."), TypeConverter(typeof(TypeConverterReportUnit))]
	    public float ColumnSpacing
	    { 
		get {return _colSpacing;} 
		set {_colSpacing = value;}
	    }

		/// <summary>
		/// Returns the text for current object.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return (_colCount > 1)?"MultiColumn":"(none)";
		}

		#region Internal members...
		internal void ConvertToInch()
		{
			if (!_isInch) 
			{
				_colSpacing /= 96.0f;
				_isInch = true;
			}
		}

		int _colCount;
		float _colSpacing;
		bool _isInch;
		#endregion
	}
	#endregion
}
