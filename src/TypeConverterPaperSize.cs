/*
 * Converter of a paper width or height (hundredths of an inch) to and from text in the report's
 * units, e.g. 850 <-> "8.5 in" or "21.59 cm"; the text may carry "in" or "cm" when no report is
 * known.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace DataReports
{
    public class TypeConverterPaperSize : TypeConverterReportUnit
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return ConvertFrom(context, value, 100);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return ConvertTo(context, value, destinationType, 100);
        }
    }
}
