namespace DataReports
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Sizing data for one text box control, shared by every field cloned from its template: limits
    /// measured once from the control's font and box.
    /// </summary>
    internal class TextBoxInfo
    {
        internal int MaxText;
        internal int MaxLine;
        internal float LineSpace;
        internal obtaDexField Field;
        internal object memValue;
        internal obtaDexTextBox TextBox;
        internal TextBoxField template;
        /// <summary>
        /// Inner padding in points on each side; every measurement subtracts 2 * pad_pm from the
        /// width and adds it back to the height.
        /// </summary>
        private static int pad_pm = 2;

        internal TextBoxInfo()
        {
        }

        /// <summary>
        /// Computes MaxText, MaxLine and LineSpace at once, so the control's font, width, height
        /// and WordWrap must already be set.
        /// </summary>
        internal TextBoxInfo(ref obtaDexTextBox tb_pm)
        {
            this.TextBox = tb_pm;
            TextBoxInfo txtbxinfo = this;
            SetTextLimit_pm(ref txtbxinfo);
        }

        /// <summary>
        /// Grows or shrinks the field's height to fit its value and returns its new bottom edge (Y
        /// + Height). A null value leaves the bounds unchanged.
        /// </summary>
        internal static float sizeField(ref TextBoxField tbxField_pm, ref BoundData obound_pm)
        {
            if (tbxField_pm.Value != null)
            {
                float height;
                BoundData old = tbxField_pm.bounddata;
                TextBoxInfo info = tbxField_pm.Info;
                obtaDexTextBox textBox = info.TextBox;
                if (textBox.CanGrow)
                {
                    string text = GetString(tbxField_pm.Value, info.OutputFormat);
                    if (textBox.MultiLine)
                    {
                        StringFormat stringFormat = tbxField_pm.textdata.StringFormat;
                        // Multiline text is always measured; half a line space is taken off the
                        // measured height.
                        height = obtaDexGraphics_zm.GetCharRangeHeight(ref stringFormat, ref tbxField_pm.textdata.Font, ref text, old.Width, pad_pm) - (info.LineSpace / 2F);
                        if (height < tbxField_pm.bounddata.Height)
                        {
                            if (textBox.CanShrink)
                            {
                                BoundData.SetHeight(ref tbxField_pm.bounddata, height);
                            }
                        }
                        else
                        {
                            BoundData.SetHeight(ref tbxField_pm.bounddata, height);
                        }
                    }
                    else if ((obound_pm.Width < old.Width) || (obound_pm.Height < old.Height) || (text.Length > (info.MaxText * info.MaxLine)) || (info.LineSpace > tbxField_pm.bounddata.Height))
                    {
                        height = GetHeight_pm(ref tbxField_pm.textdata, old.Width, ref text);
                        if (height < tbxField_pm.bounddata.Height)
                        {
                            if (textBox.CanShrink)
                            {
                                BoundData.SetHeight(ref tbxField_pm.bounddata, height);
                            }
                        }
                        else
                        {
                            BoundData.SetHeight(ref tbxField_pm.bounddata, height);
                        }
                    }
                    else if (textBox.CanShrink)
                    {
                        // Text that fits in one line of a box allowing several lines is measured
                        // so the box can shrink toward a single line.
                        if ((text.Length <= info.MaxText) && (info.MaxLine > 1))
                        {
                            height = GetHeight_pm(ref tbxField_pm.textdata, old.Width, ref text);
                            if (height < tbxField_pm.bounddata.Height)
                            {
                                BoundData.SetHeight(ref tbxField_pm.bounddata, height);
                            }
                        }
                    }
                }
            }
            return (tbxField_pm.bounddata.Y + tbxField_pm.bounddata.Height);
        }

        /// <summary>
        /// Measures in points and returns inches: a width of 2 in gives 144 - 4 = 140 pt of layout
        /// width, and a 30 pt result gives (30 + 4) / 72 = 0.47 in.
        /// </summary>
        private static float GetHeight_pm(ref TextData txtdata_pm, float width_pm, ref string txt_pm)
        {
            Graphics graphics = obtaDexGraphics_zm.GetGraphics_zm();
            GraphicsUnit pageUnit = graphics.PageUnit;
            float height = 0f;
            try
            {
                int num = 2 * pad_pm;
                graphics.PageUnit = GraphicsUnit.Point;
                height = (graphics.MeasureString(txt_pm, txtdata_pm.Font, ((int)(width_pm * 72F)) - num, txtdata_pm.StringFormat).Height + num) / 72F;
            }
            finally
            {
                // Restores the shared Graphics' unit even if measuring throws.
                graphics.PageUnit = pageUnit;
            }
            return height;
        }

        /// <summary>
        /// Width is taken in points (inches * 72) and height in inches; pad_pm / 72 is integer
        /// division and is 0 for a pad of 2.
        /// </summary>
        private static void SetTextLimit_pm(ref TextBoxInfo txtInfo_pm)
        {
            Font textFont = txtInfo_pm.TextBox.TextFont;
            bool wordWrap = txtInfo_pm.TextBox.WordWrap;
            float width = (txtInfo_pm.TextBox.Width * 72F) - (2 * pad_pm);
            float height = txtInfo_pm.TextBox.Height - (2F * (pad_pm / 72F));
            FontFamily fontFamily = textFont.FontFamily;
            float sizeInPoints = textFont.SizeInPoints;
            // Line spacing in inches: design-unit spacing over em height, scaled by point size.
            // For 12 pt Arial this is about 2355 * 12 / (2048 * 72), roughly 0.19 in.
            txtInfo_pm.LineSpace = (fontFamily.GetLineSpacing(textFont.Style) * sizeInPoints) / (fontFamily.GetEmHeight(textFont.Style) * 72);
            // Counts characters that fit across, assuming each is as wide as the point size: 140
            // pt at 10 pt gives 14.
            txtInfo_pm.MaxText = (int) Math.Floor((double) (width / sizeInPoints));
            if (wordWrap)
            {
                txtInfo_pm.MaxLine = (int) Math.Floor((double) (height / txtInfo_pm.LineSpace));
            }
            else
            {
                // Without word wrap the text never takes more than one line.
                txtInfo_pm.MaxLine = 1;
            }
        }

        internal object TextBoxValue
        {
            get
            {
                return this.TextBox.Value;
            }
        }

        internal AggregateType SummFx
        {
            get
            {
                return this.TextBox.SummaryFunc;
            }
        }

        internal string OutputFormat
        {
            get
            {
                return this.TextBox.OutputFormat;
            }
        }

        /// <summary>
        /// Returns an empty string for null and DBNull. Strings are returned as they are, and any
        /// other value goes through the output format.
        /// </summary>
        internal static string GetString(object val_pm, string format_pm)
        {
            if ((val_pm != null) && (val_pm != System.DBNull.Value))
            {
                if (val_pm is string)
                {
                    return Convert.ToString(val_pm);
                }
                return DocHelper.FormatValue(ref val_pm, ref format_pm);
            }
            return string.Empty;
        }
    }
}
