/*
 * Makes the page-level instances of a rich-text control. Each instance holds the RTF, colors,
 * captured field values and the character range charFrom to charTo of the text it shows, where a
 * charTo of -1 means the end of the text. GetNew builds one instance per column and captures the
 * current field values as strings. Split cuts a field at a height into two pieces that cover
 * consecutive character ranges. Render loads the RTF into a temporary RichTextBox, replaces each
 * [!Name] placeholder with its captured value and draws the selected range through
 * obtaDexGraphics.RenderRTF.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DataReports
{
    internal class RichTextField : PageField
    {
        internal ColorData colordata;
        internal RichTextInfo Info;
        internal String[] Values;
        internal String RTF;
        internal bool rightToLeft;
        internal int charFrom;
        internal int charTo;

        static RichTextField()
        {
        }

        /// <summary>
        /// A charTo of -1 stands for the whole text and is turned into the text length in Render.
        /// </summary>
        internal RichTextField()
        {
            charFrom = 0;
            charTo = -1;
        }

        /// <summary>
        /// Each call creates a new box that the caller must Dispose. Scroll bars are switched off.
        /// </summary>
        internal static RichTextBox GetRichTextBox()
        {
            RichTextBox rtfbox = new RichTextBox();

            rtfbox.ScrollBars = RichTextBoxScrollBars.None;
            return rtfbox;
        }

        internal RichTextField(ref obtaDexControl c)
            : base(ref c)
        {
            obtaDexRichText rt = (obtaDexRichText)c;
            colordata = new ColorData(rt.ForeColor, rt.BackColor);
            Values = null;
            charFrom = 0;
            charTo = -1;

            Info = new RichTextInfo(ref rt);
            Info.template = this;
        }

        /// <summary>
        /// Unlike the constructor above, this one builds Info from the given fields collection.
        /// </summary>
        internal RichTextField(ref obtaDexControl c, ref FieldsCollection fields)
            : base(ref c)
        {
            obtaDexRichText rt = (obtaDexRichText)c;
            colordata = new ColorData(rt.ForeColor, rt.BackColor);
            Info = new RichTextInfo(ref rt, ref fields);
            Values = null;
            charFrom = 0;
            charTo = -1;

        }

        internal static RichTextField GetNew(ref mainPageField mPField, int colIdx)
        {
            RichTextField richField = mPField.rtfField;
            PropertiesChanged propChanged = mPField.propertieschanged;
            obtaDexRichText richText = richField.Info.RichText;
            obtaDexField[] fields = richField.Info.Fields;
            RichTextField newRichField = new RichTextField();
            newRichField.colIdx = colIdx;
            newRichField.Info = richField.Info;
            newRichField.control = richField.control;
            newRichField.visible = richText.Visible;
            newRichField.border = richText.Border;
            newRichField.RTF = richText.RTF;
            newRichField.rightToLeft = richText.RightToLeft;

            // Values are captured now, one slot per entry in Info.Fields in the same order, and
            // Render relies on that order. Null and DBNull values become String.Empty.
            if (fields != null)
            {
                newRichField.Values = new String[fields.Length];
                int i = 0;
                Object value;

                foreach (obtaDexField dbF in fields)
                {
                    value = dbF.Value;

                    if (value != null && !(value is System.DBNull))
                    {
                        newRichField.Values[i] = dbF.Value.ToString();
                    }
                    else
                    {
                        newRichField.Values[i] = String.Empty;
                    }
                    i++;
                }
            }

            // Bounds are chosen the same way as in the other field types: fresh from the control
            // when changed, otherwise the per-column entry or the template's bounds.
            if (propChanged.Bound != PropertiesChanged.ChangeType.None)
            {
                newRichField.bounddata = new BoundData(richText.Left, richText.Top,
                    richText.Width, richText.Height, true);
            }
            else
            {
                newRichField.bounddata =
                    (colIdx > 0 && mPField.colBoundData != null) ?
                    mPField.colBoundData[colIdx] : richField.bounddata;
            }

            // Colors are read from the control only when flagged as changed; otherwise the
            // template's ColorData is shared.
            if (propChanged.Color != PropertiesChanged.ChangeType.None)
            {
                newRichField.colordata = new ColorData(richText.ForeColor,
                    richText.BackColor);
            }
            else
            {
                newRichField.colordata = richField.colordata;
            }

            return newRichField;
        }

        /// <summary>
        /// Cuts the field at splitHeight: this field keeps text up to the break, and the
        /// returned piece holds the rest from its top.
        /// </summary>
        internal static RichTextField Split(ref RichTextField richField, float splitHeight)
        {
            // The new piece shares Info, Values and RTF with the source, and only its bounds are
            // cloned.
            RichTextField newRichField = new RichTextField();
            newRichField.colIdx = richField.colIdx;
            newRichField.control = richField.control;
            newRichField.bounddata = BoundData.Clone(ref richField.bounddata);
            newRichField.colordata = richField.colordata;
            newRichField.visible = richField.visible;
            newRichField.border = richField.border;
            newRichField.IsClone = true;
            newRichField.Info = richField.Info;
            newRichField.Values = richField.Values;
            newRichField.rightToLeft = richField.rightToLeft;
            newRichField.RTF = richField.RTF;

            RichTextBox box = RichTextField.GetRichTextBox();
            box.Rtf = richField.RTF;
            box.ForeColor = richField.colordata.ForeColor;
            box.BackColor = richField.colordata.BackColor;

            // from starts at this field's first character. SplitRTF updates it by ref to the first
            // character that does not fit above splitHeight, and also returns the height and used
            // height.
            int from = richField.charFrom;
            float height = 0, usedheight = 0;
            obtaDexGraphics.SplitRTF(box.Handle, box.TextLength,
                newRichField.bounddata.Width, newRichField.bounddata.Height, splitHeight,
                ref from, out height, out usedheight);

            // Only a valid break index ends this field's range just before it. For example, from
            // 120 gives this field charTo 119, and the new piece starts at 120.
            if (from > -1)
            {
                richField.charTo = from - 1;
            }

            // The first piece is cut to exactly the split height.
            richField.Height = splitHeight;

            newRichField.charFrom = from;
            // The second piece runs from the break to the end of the text, starts at the top (Y 0)
            // and takes the height SplitRTF reported.
            newRichField.charTo = box.TextLength;
            box.Dispose();
            newRichField.Y = 0;
            newRichField.Height = height;
            newRichField.SplitInfo = richField.SplitInfo;
            return newRichField;
        }

        internal static Image Render(Graphics g, RichTextField richField, RectangleF bound,
            bool useMetafile, bool drawToInputGraphics)
        {
            obtaDexRichText richText = richField.Info.RichText;
            obtaDexField[] fields = richField.Info.Fields;

            RichTextBox box = RichTextField.GetRichTextBox();
            box.Rtf = richField.RTF;
            box.ForeColor = richField.colordata.ForeColor;
            box.BackColor = richField.colordata.BackColor;

            // Each field is matched by its [!Name] placeholder. For example, a field named Total
            // is searched for as [!Total].
            if (fields != null)
            {
                int i = 0;
                int pos = -1;
                String fieldText;
                String value = string.Empty;
                foreach (obtaDexField dbF in fields)
                {
                    fieldText = String.Format("[!{0}]", dbF.Name);
                    pos = box.Find(fieldText);

                    if (pos != -1)
                    {
                        // Values are indexed by field position, so an absent field's value is
                        // skipped.
                        value = richField.Values[i];
                    }
                    i++;

                    // Every occurrence is replaced, with Find run again after each replacement
                    // until none is left.
                    while (pos != -1)
                    {
                        box.Select(pos, fieldText.Length);

                        // Values that Helper.IsNullString rejects are shown as the literal text
                        // [Null].
                        if (!Helper.IsNullString(value))
                        {
                            box.SelectedText = value;
                        }
                        else
                        {
                            box.SelectedText = "[Null]";
                        }
                        pos = box.Find(fieldText);
                    }
                }
            }

            // The end index is resolved after substitution, so -1 maps to the length of the text
            // with the values filled in.
            int charTo = richField.charTo == -1 ? box.TextLength : richField.charTo;
            Image res = obtaDexGraphics.RenderRTF(g, box.Handle, box.BackColor, richField.border, bound,
                false, richField.rightToLeft, richField.charFrom, charTo, useMetafile, drawToInputGraphics);
            // The box is disposed once RenderRTF has returned, and the image it produced is handed
            // back to the caller.
            box.Dispose();
            return res;
        }

    }
}
