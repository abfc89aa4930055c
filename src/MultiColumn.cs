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
			_colCount_pm = 1;
			_colSpacing_pm = 0;
			_isInch_pm = false;
		}

		/// <summary>
		/// Get or Set the number of Columns in MultiColumn Report.
		/// </summary>
		[DefaultValue(1), Description("Get or Set the number of Columns in MultiColumn Report.")]
		public int ColumnCount
		{
			get {return _colCount_pm;}
			set {_colCount_pm = value;}
		}

		/// <summary>
		/// Get or Set the ColumnSpacing in MultiColumn Report.
		/// </summary>
		[DefaultValue(0f), Description("Get or Set the ColumnSpacing in MultiColumn Report."), TypeConverter(typeof(TypeConverterReportUnit_zm))]
	    public float ColumnSpacing
	    { 
		get {return _colSpacing_pm;} 
		set {_colSpacing_pm = value;}
	    }

		/// <summary>
		/// Returns the text for current object.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return (_colCount_pm > 1)?"MultiColumn":"(none)";
		}

		#region Internal members...
		internal void ConvertToInch_zm()
		{
			if (!_isInch_pm) 
			{
				_colSpacing_pm /= 96.0f;
				_isInch_pm = true;
			}
		}

		int _colCount_pm;
		float _colSpacing_pm;
		bool _isInch_pm;
		#endregion
	}
	#endregion
}
