/*
 * Converts a float measure to and from text in inches or centimetres. The factor argument gives
 * how many stored units make one inch: 96 here, and 1 and 100 in the margin and paper-size
 * subclasses. Both directions take the unit from the obtaDexReport that is the designer host's
 * root component. Without one, ConvertFrom looks for a unit suffix in the text and ConvertTo
 * writes inches.
 */
using System;
using System.Globalization;
using System.ComponentModel.Design;
using System.ComponentModel;

namespace DataReports
{

	/// <summary>
	/// Summary description for TypeConverterReportUnit.
	/// </summary>
	public class TypeConverterReportUnit : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			// Any source type is accepted because ConvertFrom hands values that are not strings
			// back unchanged.
			return true;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return ConvertFrom(context, value, 96); 
		}

		internal static object ConvertFrom(ITypeDescriptorContext context, object value, float factor)
		{ 
			try 
			{ 
				string svalue = value as string;
				if (svalue == null) return value;

				bool ok = false;
				ReportUnits units = ReportUnits.Inch;

				if (context == null) 
					ok = false; 
				else 
                { 
					// When the designer host's root component is an obtaDexReport, its ReportUnits
					// decides the unit, and the text needs no suffix.
					IDesignerHost idh = context.GetService(typeof(IDesignerHost)) as IDesignerHost; 
					if (idh != null) 
					{ 
						obtaDexReport r = idh.RootComponent as obtaDexReport; 
						if (r != null) 
						{ 
							units = r.ReportUnits; 
							ok = true; 
						} 
					} 
				}

				if (!ok)
				{
					// With no report, a suffix counts only past the first character, and "in" is
					// checked before "cm". If neither is found, ok stays false.
					if (svalue.IndexOf("in") > 0) 
					{ 
						units = ReportUnits.Inch; 
						ok = true; 
					} 
					else if (svalue.IndexOf("cm") > 0) 
					{
						units = ReportUnits.Centimeter; 
						ok = true; 
					}
				}
				
				float ret;
				// With no known unit, the text is parsed in the invariant culture and returned
				// without being scaled by factor.
				if (!ok) 
					ret = float.Parse((string)value, NumberFormatInfo.InvariantInfo); 
				else if (units == ReportUnits.Inch) 
				{
					ret = float.Parse(System.Text.RegularExpressions.Regex.Replace((string)value, "in", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase ), NumberFormatInfo.InvariantInfo);
					ret = ret * factor; 
				} 
				else 
				{
					ret = float.Parse(System.Text.RegularExpressions.Regex.Replace((string)value, "cm", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase), NumberFormatInfo.InvariantInfo);
					// Centimetres are turned into inches and then into stored units. For example,
					// "21.59 cm" with factor 100 gives 21.59 / 2.54 * 100 = 850.
					ret = ret / 2.54f * factor; 
				}
				return ret;
			} catch 
			{
				// Any failure in the lookup or the parsing is rethrown as a plain Exception that
				// names the value.
				throw new Exception("Value " + value + " Not in correct format"); 
			}
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			return ConvertTo(context, value, destinationType, 96);
		}
		
		internal static object ConvertTo(ITypeDescriptorContext context, object value, Type destinationType, float factor)
		{
			try 
			{
				ReportUnits units = ReportUnits.Inch; 
				if (context != null) 
				{ 
					IDesignerHost idh = context.GetService(typeof(IDesignerHost)) as IDesignerHost; 
					if (idh != null) 
					{ 
						obtaDexReport r = idh.RootComponent as obtaDexReport; 
						if (r != null) 
							units = r.ReportUnits; 
					} 
				}

				if (units == ReportUnits.Inch) 
				{
					// The value must be a boxed float. For example, 850 with factor 100 gives 8.5,
					// written as "8.5 in", after rounding to three decimals.
					decimal ret = (decimal)((float)value/factor);
					ret = Decimal.Round(ret, 3);
					return string.Format(NumberFormatInfo.InvariantInfo,"{0} in", ret);
				} 
				else 
				{
					// In centimetres the same value gives 850 / 100 * 2.54 = 21.59, written as
					// "21.59 cm".
					decimal ret = (decimal)((float)value/factor*2.54f);
					ret = Decimal.Round(ret, 3);
					return string.Format(NumberFormatInfo.InvariantInfo,"{0} cm", ret);					
				}
			} 
			catch 
			{ 
				throw new Exception(("Value " + value) + " Not in correct format"); 
			}
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string);
		}
	}
}
