using System;

namespace DataReports
{
    /// <summary>
    /// Marks a property with whether it is written to the report file; applies to properties only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class XmlSerializeAttribute_zm : Attribute
    {
        private XmlSerializationVisibility visibility_pm;

        public XmlSerializeAttribute_zm(XmlSerializationVisibility visibility_pm)
        {
            this.visibility_pm = visibility_pm;
        }

        public XmlSerializationVisibility Visibility_zm
        {
            get { return visibility_pm; }
        }

        #region Member of Singleton

        /// <summary>
        /// Shared instances for the two visibility values, created once in the static constructor.
        /// </summary>
        public static readonly XmlSerializeAttribute_zm Visible_zm;

        public static readonly XmlSerializeAttribute_zm Hidden_zm;


        #endregion

        static XmlSerializeAttribute_zm()
        {
            Visible_zm = new XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible);
            Hidden_zm = new XmlSerializeAttribute_zm(XmlSerializationVisibility.Hidden);
        }
    }
}
