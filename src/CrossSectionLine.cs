/*
 * A concrete cross-section control for a line. Both constructors tag it with
 * ControlType.CrossSectionLine, and Height and Width are fixed at zero with setters that discard
 * input. The line's extent therefore comes only from the start and end points inherited from
 * CrossSectionControl.
 */
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Data.OleDb;
using System.Xml.Serialization;
using System.Drawing.Drawing2D;

namespace DataReports
{
    [ToolboxItemFilter("DataReports", ToolboxItemFilterType.Require)]
    public class CrossSectionLine : CrossSectionControl
    {
        #region Constructors
        public CrossSectionLine()
            : base()
        {
            // _Type is set after the base constructor has applied the appearance defaults, and it
            // identifies the control kind to code elsewhere.
            _Type = ControlType.CrossSectionLine;
        }
        public CrossSectionLine(string name)
            : base(name)
        {
            _Type = ControlType.CrossSectionLine;
        }
        #endregion

        #region Overriden Properties
        /// <summary>
        /// Always 0, and writes are ignored; a line's length and slope come from StartPointX/Y and
        /// EndPointX/Y, not from a size.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override float Height
        {
            get { return 0; }
            set { }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override float Width
        {
            get { return 0; }
            set { }
        }
        #endregion
    }
}
