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

        internal RichTextField()
        {
            charFrom = 0;
            charTo = -1;
        }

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

        internal RichTextField(ref obtaDexControl c, ref FieldsCollection fields_pm)
            : base(ref c)
        {
            obtaDexRichText rt = (obtaDexRichText)c;
            colordata = new ColorData(rt.ForeColor, rt.BackColor);
            Info = new RichTextInfo(ref rt, ref fields_pm);
            Values = null;
            charFrom = 0;
            charTo = -1;

        }

        /// <summary>
        /// Per-row copy that captures field values now, while the bound fields hold the current
        /// row.
        /// </summary>
        internal static RichTextField GetNew(ref mainPageField mPField, int colIdx_pm)
        {
            RichTextField richField = mPField.rtfField;
            PropertiesChanged propChanged = mPField.propertieschanged;
            obtaDexRichText richText = richField.Info.RichText;
            obtaDexField[] fields = richField.Info.Fields;
            RichTextField newRichField = new RichTextField();
            newRichField.colIdx = colIdx_pm;
            newRichField.Info = richField.Info;
            newRichField.control = richField.control;
            newRichField.visible = richText.Visible;
            newRichField.border = richText.Border;
            newRichField.RTF = richText.RTF;
            newRichField.rightToLeft = richText.RightToLeft;

            // Null and DBNull values become empty strings, which render as [Null].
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

            if (propChanged.Bound != PropertiesChanged.ChangeType.None)
            {
                newRichField.bounddata = new BoundData(richText.Left, richText.Top,
                    richText.Width, richText.Height, true);
            }
            else
            {
                newRichField.bounddata =
                    (colIdx_pm > 0 && mPField.colBoundData != null) ?
                    mPField.colBoundData[colIdx_pm] : richField.bounddata;
            }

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
        /// Cuts the field at splitHeight_pm: this field keeps text up to the break, and the
        /// returned piece holds the rest from its top.
        /// </summary>
        internal static RichTextField Split(ref RichTextField richField_pm, float splitHeight_pm)
        {
            RichTextField newRichField = new RichTextField();
            newRichField.colIdx = richField_pm.colIdx;
            newRichField.control = richField_pm.control;
            newRichField.bounddata = BoundData.Clone(ref richField_pm.bounddata);
            newRichField.colordata = richField_pm.colordata;
            newRichField.visible = richField_pm.visible;
            newRichField.border = richField_pm.border;
            newRichField.IsClone = true;
            newRichField.Info = richField_pm.Info;
            newRichField.Values = richField_pm.Values;
            newRichField.rightToLeft = richField_pm.rightToLeft;
            newRichField.RTF = richField_pm.RTF;

            RichTextBox box = RichTextField.GetRichTextBox();
            box.Rtf = richField_pm.RTF;
            box.ForeColor = richField_pm.colordata.ForeColor;
            box.BackColor = richField_pm.colordata.BackColor;

            int from_zm = richField_pm.charFrom;
            float height_zm = 0, usedheight_zm = 0;
            obtaDexGraphics_zm.SplitRTF(box.Handle, box.TextLength,
                newRichField.bounddata.Width, newRichField.bounddata.Height, splitHeight_pm,
                ref from_zm, out height_zm, out usedheight_zm);

            // A negative start means no break point was found, so the end of the original is left
            // as it was.
            if (from_zm > -1)
            {
                richField_pm.charTo = from_zm - 1;
            }

            richField_pm.Height = splitHeight_pm;

            newRichField.charFrom = from_zm;
            // The new piece runs to the end of the text, unlike the -1 end marker a new field
            // gets.
            newRichField.charTo = box.TextLength;
            box.Dispose();
            newRichField.Y = 0;
            newRichField.Height = height_zm;
            newRichField.SplitInfo = richField_pm.SplitInfo;
            return newRichField;
        }

        internal static Image Render(Graphics g, RichTextField richField_pm, RectangleF bound_pm,
            bool useMetafile_pm, bool drawToInputGraphics)
        {
            obtaDexRichText richText = richField_pm.Info.RichText;
            obtaDexField[] fields = richField_pm.Info.Fields;

            RichTextBox box = RichTextField.GetRichTextBox();
            box.Rtf = richField_pm.RTF;
            box.ForeColor = richField_pm.colordata.ForeColor;
            box.BackColor = richField_pm.colordata.BackColor;

            if (fields != null)
            {
                int i = 0;
                int pos = -1;
                String fieldText;
                String value = string.Empty;
                foreach (obtaDexField dbF in fields)
                {
                    // Placeholders take the form [!Name]; every occurrence is replaced, and a
                    // value is taken only for fields that occur.
                    fieldText = String.Format("[!{0}]", dbF.Name);
                    pos = box.Find(fieldText);

                    if (pos != -1)
                    {
                        // Values are indexed by field position, so an absent field's value is
                        // skipped.
                        value = richField_pm.Values[i];
                    }
                    i++;

                    while (pos != -1)
                    {
                        box.Select(pos, fieldText.Length);

                        if (!Helper.IsNullString(value))
                        {
                            box.SelectedText = value;
                        }
                        else
                        {
                            // An empty value is shown as [Null] so the placeholder still leaves
                            // visible text.
                            box.SelectedText = "[Null]";
                        }
                        pos = box.Find(fieldText);
                    }
                }
            }

            // An end of -1 means the whole text.
            int charTo_pm = richField_pm.charTo == -1 ? box.TextLength : richField_pm.charTo;
            Image res = obtaDexGraphics_zm.RenderRTF(g, box.Handle, box.BackColor, richField_pm.border, bound_pm,
                false, richField_pm.rightToLeft, richField_pm.charFrom, charTo_pm, useMetafile_pm, drawToInputGraphics);
            box.Dispose();
            return res;
        }

    }
}
