/*
 * A property attribute that marks whether a property is written to or skipped in XML. It also
 * offers two shared instances, Visible and Hidden, built once.
 */
using System;

namespace DataReports
{
    [AttributeUsage(AttributeTargets.Property)]
    public class XmlSerializeAttribute : Attribute
    {
        private XmlSerializationVisibility visibility;

        /// <summary>
        /// The visibility is fixed at construction, and Visibility exposes it read-only.
        /// </summary>
        public XmlSerializeAttribute(XmlSerializationVisibility visibility)
        {
            this.visibility = visibility;
        }

        public XmlSerializationVisibility Visibility
        {
            get { return visibility; }
        }

        #region Member of Singleton

        public static readonly XmlSerializeAttribute Visible;

        public static readonly XmlSerializeAttribute Hidden;


        #endregion

        /// <summary>
        /// Runs once, before the first use of the type, so Visible and Hidden are never null when
        /// read.
        /// </summary>
        static XmlSerializeAttribute()
        {
            Visible = new XmlSerializeAttribute(XmlSerializationVisibility.Visible);
            Hidden = new XmlSerializeAttribute(XmlSerializationVisibility.Hidden);
        }
    }
}
