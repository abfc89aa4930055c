/*
 * Converter of a page margin (inches) to and from text in the report's units, e.g. 1 <-> "1 in"
 * or "2.54 cm"; the text may carry "in" or "cm" when no report is known.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace DataReports
{
    public class TypeConverterMargin : TypeConverterReportUnit
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return ConvertFrom(context, value, 1);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return ConvertTo(context, value, destinationType, 1);
        }
    }
}
