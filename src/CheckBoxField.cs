/*
 * Holds a check box control as a page field. The constructor builds a template from the control,
 * and GetNew derives a field per column, reusing unchanged style groups. Render passes the stored
 * text, colours, layout bounds and checked state to a shared drawing routine.
 */
namespace DataReports
{
    using System.Drawing;
    using System.Drawing.Drawing2D;

    internal class CheckBoxField : PageField
    {
        internal ColorData colordata;
        internal TextData textdata;
        internal CheckData checkdata;
        internal CheckBoxInfo Info;
        /// <summary>
        /// GetNew copies this from the control, so each column field records the checked state at
        /// the moment it was built.
        /// </summary>
        internal bool Checked;

        internal CheckBoxField()
        {
        }

        internal CheckBoxField(ref obtaDexControl c)
            : base(ref c)
        {
            obtaDexCheckBox checkBox = (obtaDexCheckBox) c;
            this.colordata = new ColorData(checkBox.ForeColor, checkBox.BackColor);
            // The text style for a check box always wraps and is never rotated, and its alignment
            // comes from CheckAlignment.
            this.textdata = new TextData(checkBox.TextFont, checkBox.CheckAlignment, true, checkBox.RightToLeft, Angle.Angle0);
            this.checkdata = new CheckData(checkBox.CheckLayout, checkBox.StringLayout, checkBox.Text);
            this.Info = new CheckBoxInfo(ref checkBox);
            this.Info.template = this;
        }

        internal static CheckBoxField Clone(ref CheckBoxField cbxField)
        {
            // Visible and border are read from the control at clone time rather than from
            // cbxField. bounddata is cloned, while the style groups and Info are carried over.
            return new CheckBoxField { colIdx = cbxField.colIdx, control = cbxField.control, bounddata = BoundData.Clone(ref cbxField.bounddata), colordata = cbxField.colordata, textdata = cbxField.textdata, checkdata = cbxField.checkdata, visible = cbxField.control.Visible, border = cbxField.control.Border, Checked = cbxField.Checked, Info = cbxField.Info, SplitInfo = cbxField.SplitInfo };
        }

        /// <summary>
        /// Builds the field for column colIdx. Each style group is rebuilt from the control only
        /// when its change flag is set; otherwise the template's object is reused.
        /// </summary>
        internal static CheckBoxField GetNew(ref mainPageField mPField, int colIdx)
        {
            CheckBoxField cbxField = mPField.cbxField;
            PropertiesChanged propertieschanged = mPField.propertieschanged;
            obtaDexCheckBox checkBox = cbxField.Info.CheckBox;
            return new CheckBoxField { colIdx = colIdx, control = cbxField.control, Info = cbxField.Info, visible = checkBox.Visible, border = checkBox.Border, Checked = checkBox.Checked, bounddata = (propertieschanged.Bound != ChangeStatus.None) ? new BoundData(checkBox.Left, checkBox.Top, checkBox.Width, checkBox.Height, true) : ((colIdx <= 0) ? cbxField.bounddata : ((mPField.colBoundData != null) ? mPField.colBoundData[colIdx] : cbxField.bounddata)), colordata = (propertieschanged.Color != ChangeStatus.None) ? new ColorData(checkBox.ForeColor, checkBox.BackColor) : cbxField.colordata, textdata = (propertieschanged.Text != ChangeStatus.None) ? new TextData(checkBox.TextFont, checkBox.CheckAlignment, true, checkBox.RightToLeft, Angle.Angle0) : cbxField.textdata, checkdata = (propertieschanged.Check != ChangeStatus.None) ? new CheckData(checkBox.CheckLayout, checkBox.StringLayout, checkBox.Text) : cbxField.checkdata };
        }

        internal static void Render(Graphics g, CheckBoxField checkField, RectangleF bound)
        {
            // The string and check bounds come from checkdata, so the layout is fixed when the
            // field is built or rebuilt by GetNew.
            obtaDexGraphics.RenderCheckBox(ref g, bound, ref checkField.textdata.Font, checkField.textdata.StringFormat, checkField.colordata.BackColor, checkField.colordata.ForeColor, checkField.checkdata.Text, checkField.Checked, checkField.checkdata.StringBound, checkField.checkdata.CheckBound, ref checkField.border, false);
        }
    }
}
