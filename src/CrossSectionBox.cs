/*
 * Box between two sections: a rectangle from its start point in the start section to its end
 * point in the end section. Each section it crosses gets one piece of it (DocHelper), drawn with
 * the top edge in the start section, the bottom edge in the end section and only the sides in
 * between (obtaDexGraphics.RenderCrossSectionControl).
 */
using System.ComponentModel;

namespace DataReports
{
    [ToolboxItemFilter("DataReports", ToolboxItemFilterType.Require)]
    public class CrossSectionBox : CrossSectionControl
    {
        public CrossSectionBox()
            : base()
        {
            _Type = ControlType.CrossSectionBox;
        }

        public CrossSectionBox(string name)
            : base(name)
        {
            _Type = ControlType.CrossSectionBox;
        }

        /// <summary>
        /// The horizontal distance from the start point to the end point; assignments are ignored,
        /// so the box is sized through StartPointX and EndPointX.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override float Width
        {
            get { return EndPointX - StartPointX; }
            set { }
        }

        /// <summary>
        /// Always 0 and ignores assignments: the vertical extent runs from section to section and
        /// comes from StartPointY and EndPointY.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override float Height
        {
            get { return 0; }
            set { }
        }
    }
}
