using System;

namespace DataReports
{
    /// <summary>
    /// Marks a property with whether it is written to the report file; applies to properties only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class XmlSerializeAttribute : Attribute
    {
        private XmlSerializationVisibility visibility;

        public XmlSerializeAttribute(XmlSerializationVisibility visibility)
        {
            this.visibility = visibility;
        }

        public XmlSerializationVisibility Visibility
        {
            get { return visibility; }
        }

        #region Member of Singleton

        /// <summary>
        /// Shared instances for the two visibility values, created once in the static constructor.
        /// </summary>
        public static readonly XmlSerializeAttribute Visible_zm;

        public static readonly XmlSerializeAttribute Hidden_zm;


        #endregion

        static XmlSerializeAttribute()
        {
            Visible_zm = new XmlSerializeAttribute(XmlSerializationVisibility.Visible);
            Hidden_zm = new XmlSerializeAttribute(XmlSerializationVisibility.Hidden);
        }
    }
}
