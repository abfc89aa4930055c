/*
 * Sub-report control: a report nested in a section. While the parent is generated, the sections of
 * Report are laid out inside the control's area (RenderSR), which grows or shrinks to the rows
 * produced when CanGrow / CanShrink allow; on a page, Render draws the area's background and
 * frame and the sub-report rows are drawn over it.
 */
using System.ComponentModel;
using System.Drawing;

namespace DataReports
{
    public class obtaDexSubReport : obtaDexControl
    {
        private obtaDexReport _report;
        private bool _canGrow = true;
        private bool _canShrink = false;
        private Color _backColor = Color.Transparent;

        public obtaDexSubReport()
            : base()
        {
            _Type = ControlType.SubReport;
        }

        public obtaDexSubReport(string name)
            : this()
        {
            _Name = name;
        }

        /// <summary>
        /// The nested report; null lays out an empty report. It is set by the program, not saved
        /// with the layout.
        /// </summary>
        [Category("Data"), Description("Indicates the report shown inside the control")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public obtaDexReport Report
        {
            get { return _report; }
            set { _report = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Behavior"), Description("Indicates whether the control grows to hold all rows of the sub-report")]
        [DefaultValue(true)]
        public bool CanGrow
        {
            get { return _canGrow; }
            set { _canGrow = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Behavior"), Description("Indicates whether the control shrinks to the rows of the sub-report")]
        [DefaultValue(false)]
        public bool CanShrink
        {
            get { return _canShrink; }
            set { _canShrink = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the background color of the control area")]
        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        /// <summary>
        /// Saved only when it differs from the Transparent default.
        /// </summary>
        public bool ShouldSerializeBackColor()
        {
            return _backColor != Color.Transparent;
        }

        /// <summary>
        /// Draws the area given in page coordinates: the background (none when Transparent), then
        /// the border.
        /// </summary>
        public void Render(Graphics g, RectangleF bound)
        {
            if (_backColor != Color.Transparent)
            {
                using (Brush b = new SolidBrush(_backColor))
                {
                    g.FillRectangle(b, bound);
                }
            }
            _Border.Render(g, bound);
        }
    }
}
