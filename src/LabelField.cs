/*
 * Wraps a label control as a page field whose value is either a bound field's value or the label's
 * fixed text. The constructor builds a template, and GetNew derives one field per column, taking
 * the value from the control and reusing text style, colour and bounds unless their change flags
 * are set. Render draws either prepared text lines or the value as a string.
 */
namespace DataReports
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    internal class LabelField : PageField
    {
        internal TextData textdata;
        internal ColorData colordata;
        internal LabelInfo Info;
        /// <summary>
        /// Set by GetNew or Clone and read by Render only when no text lines are present.
        /// </summary>
        private object _value;
        /// <summary>
        /// When set and non-empty, these lines are drawn instead of the value.
        /// </summary>
        private TextLineBase[] _lines;

        internal LabelField()
        {
        }

        internal LabelField(ref obtaDexControl c)
            : base(ref c)
        {
            obtaDexLabel label = (obtaDexLabel) c;
            this.textdata = new TextData(label.TextFont, label.TextAlign, label.WordWrap, label.RightToLeft, label.Angle);
            this.colordata = new ColorData(label.ForeColor, label.BackColor);
            this.Info = new LabelInfo(ref label);
            this.Info.template = this;
        }

        internal static LabelField Clone(ref LabelField lblField)
        {
            // Marks the copy with IsClone and carries over the value but not the text lines, so a
            // clone draws its value unless lines are set on it later.
            return new LabelField { colIdx = lblField.colIdx, control = lblField.control, bounddata = BoundData.Clone(ref lblField.bounddata), textdata = lblField.textdata, colordata = lblField.colordata, visible = lblField.visible, border = lblField.border, IsClone = true, Info = lblField.Info, Value = lblField.Value, SplitInfo = lblField.SplitInfo };
        }

        internal static LabelField GetNew(ref mainPageField mPField, int colIdx)
        {
            LabelField lblField = mPField.lblField;
            PropertiesChanged propertieschanged = mPField.propertieschanged;
            obtaDexLabel label = lblField.Info.Label;
            LabelField f = new LabelField {
                colIdx = colIdx,
                control = lblField.control,
                visible = label.Visible,
                border = label.Border,
                Info = lblField.Info
            };
            obtaDexField field = lblField.Info.Field;
            // A bound field takes priority, and the label's Text is used only when Info.Field is
            // null.
            if (field != null)
            {
                f.Value = field.Value;
            }
            else
            {
                f.Value = label.Text;
            }
            // Changed bounds come from the control. Otherwise column 0 or below uses the
            // template's bounds, and later columns use colBoundData[colIdx] when that array
            // exists.
            f.bounddata = (propertieschanged.Bound != ChangeStatus.None) ? new BoundData(label.Left, label.Top, label.Width, label.Height, true) : ((colIdx <= 0) ? lblField.bounddata : ((mPField.colBoundData != null) ? mPField.colBoundData[colIdx] : lblField.bounddata));
            f.textdata = (propertieschanged.Text != ChangeStatus.None) ? new TextData(label.TextFont, label.TextAlign, label.WordWrap, label.RightToLeft, label.Angle) : lblField.textdata;
            f.colordata = (propertieschanged.Color != ChangeStatus.None) ? new ColorData(label.ForeColor, label.BackColor) : lblField.colordata;
            return f;
        }

        internal static void Render(Graphics g, LabelField lblField, RectangleF bound)
        {
            TextData textdata = lblField.textdata;
            string text = string.Empty;
            TextLineBase[] textLines = lblField.TextLines;
            // text is null whenever lines are passed. Otherwise Convert.ToString turns a null
            // value into an empty string.
            if ((textLines != null) && (textLines.Length != 0))
            {
                text = null;
            }
            else
            {
                text = Convert.ToString(lblField.Value);
            }
            obtaDexGraphics.RenderTextBox(ref g, bound, lblField.colordata.BackColor, text, textLines, lblField.colordata.ForeColor, ref lblField.textdata.Font, lblField.textdata.StringFormat, textdata.Angle, ref lblField.border);
        }

        internal override TextLineBase[] TextLines
        {
            get
            {
                return this._lines;
            }
            set
            {
                this._lines = value;
            }
        }

        internal override object Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
            }
        }
    }
}
