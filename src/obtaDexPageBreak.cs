/*
 * Page break control: a generated page ends at the top of an enabled page break and the rest of
 * the section continues on the next page (DocHelper reads Enabled while laying out a row).
 */
using System.ComponentModel;

namespace DataReports
{
    public class obtaDexPageBreak : obtaDexControl
    {
        private bool _enabled = true;

        public obtaDexPageBreak()
            : base()
        {
            _Type = ControlType.PageBreak;
        }

        public obtaDexPageBreak(string name)
            : this()
        {
            _Name = name;
        }

        /// <summary>
        /// When false the control is laid out like any other and no page is started at its top.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Behavior"), Description("Indicates whether a new page starts at the top of the control")]
        [DefaultValue(true)]
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
    }
}
