/*
 * Gives the designer a closed drop-down of data sources: two reference converters gather candidate
 * IListSource and IList objects from the design context, only DataSet and DataTable instances are
 * kept, and a null entry is appended as the empty choice.
 */
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;

namespace DataReports
{
    /// <summary>
    /// Custom type converter that extends the ReferenceConvertor to provide a 
    /// drop down list of DataSet and DataTable objects.
    /// </summary>
    public class TypeConverterDataSource : ReferenceConverter
    {
        private ReferenceConverter _listConverter;

        public TypeConverterDataSource() : base(typeof(IListSource))
        {
            // Create an instance of a native IList ReferenceConverter that can be used
            // to provide the standard IList collection
            _listConverter = new ReferenceConverter(typeof(IList));
        }

        /// <summary>
        /// Together with GetStandardValuesExclusive, this makes the property grid show a drop-down
        /// and accept only the listed entries.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Get the IListSource objects from the base converter
            TypeConverter.StandardValuesCollection baseStandardValues = base.GetStandardValues(context);

            // Get the IList objects using the instance we created above
            TypeConverter.StandardValuesCollection listStandardValues = _listConverter.GetStandardValues(context);

            // Keep only the DataSet and DataTable objects
            ArrayList items = GetRealSources(baseStandardValues);
            // Results from both converters are concatenated without removing duplicates, so an
            // object returned by both would appear twice.
            items.AddRange(GetRealSources(listStandardValues));
            // The null item lets the user clear the data source.
            items.Add(null);

            // Return the data sources and an empty choice
            return new TypeConverter.StandardValuesCollection(items);
        }

        private ArrayList GetRealSources(ICollection lists)
        {
            ArrayList result = new ArrayList();
            foreach (object o in lists)
            {
                // Null entries from the converters are skipped here, so the appended null is the
                // only empty choice.
                if (o != null)
                {
                    if (o is DataSet || o is DataTable)
                        result.Add(o);
                }
            }
            return result;
        }
    }
}
