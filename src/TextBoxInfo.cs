/*
 * Holds the measuring data for a text box field and resizes the field to fit its text. The
 * constructor stores the control and precomputes how many characters fit on a line, how many lines
 * fit and the line height. sizeField uses those limits to decide whether to measure the text and
 * sets the field's height, with CanGrow and CanShrink deciding the direction. GetString formats
 * the value for measuring.
 */
namespace DataReports
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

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
        /// Inner padding in points on each side; every measurement subtracts 2 * pad from the
        /// width and adds it back to the height.
        /// </summary>
        private static int pad = 2;

        internal TextBoxInfo()
        {
        }

        internal TextBoxInfo(ref obtaDexTextBox tb)
        {
            this.TextBox = tb;
            // this cannot be passed by ref inside a class, so a local copy of the reference is
            // passed. TextBox must be set first because SetTextLimit reads it.
            TextBoxInfo txtbxinfo = this;
            SetTextLimit(ref txtbxinfo);
        }

        /// <summary>
        /// Does nothing unless the field has a value and the control can grow. It returns the
        /// field's bottom edge, Y plus Height, for placing what follows.
        /// </summary>
        internal static float sizeField(ref TextBoxField tbxField, ref BoundData obound)
        {
            if (tbxField.Value != null)
            {
                float height;
                BoundData old = tbxField.bounddata;
                TextBoxInfo info = tbxField.Info;
                obtaDexTextBox textBox = info.TextBox;
                if (textBox.CanGrow)
                {
                    string text = GetString(tbxField.Value, info.OutputFormat);
                    if (textBox.MultiLine)
                    {
                        StringFormat stringFormat = tbxField.textdata.StringFormat;
                        // Multi-line text is always measured, and half a line's spacing is taken
                        // off the result. A taller result grows the field, while a shorter one
                        // shrinks it only when CanShrink is set.
                        height = obtaDexGraphics.GetCharRangeHeight(ref stringFormat, ref tbxField.textdata.Font, ref text, old.Width, pad) - (info.LineSpace / 2F);
                        if (height < tbxField.bounddata.Height)
                        {
                            if (textBox.CanShrink)
                            {
                                BoundData.SetHeight(ref tbxField.bounddata, height);
                            }
                        }
                        else
                        {
                            BoundData.SetHeight(ref tbxField.bounddata, height);
                        }
                    }
                    else if ((obound.Width < old.Width) || (obound.Height < old.Height) || (text.Length > (info.MaxText * info.MaxLine)) || (info.LineSpace > tbxField.bounddata.Height))
                    {
                        // Single-line text is measured only when the available bound is smaller,
                        // the text is longer than MaxText times MaxLine characters, or one line is
                        // taller than the box. With MaxText 11 and MaxLine 1, a 12-character
                        // string is measured.
                        height = GetHeight(ref tbxField.textdata, old.Width, ref text);
                        if (height < tbxField.bounddata.Height)
                        {
                            if (textBox.CanShrink)
                            {
                                BoundData.SetHeight(ref tbxField.bounddata, height);
                            }
                        }
                        else
                        {
                            BoundData.SetHeight(ref tbxField.bounddata, height);
                        }
                    }
                    else if (textBox.CanShrink)
                    {
                        // Short text that fits on one line, in a box that allows several lines,
                        // can only shrink the field here, never grow it.
                        if ((text.Length <= info.MaxText) && (info.MaxLine > 1))
                        {
                            height = GetHeight(ref tbxField.textdata, old.Width, ref text);
                            if (height < tbxField.bounddata.Height)
                            {
                                BoundData.SetHeight(ref tbxField.bounddata, height);
                            }
                        }
                    }
                }
            }
            return (tbxField.bounddata.Y + tbxField.bounddata.Height);
        }

        /// <summary>
        /// Measures in points, with the padding removed from the width and added to the height,
        /// then converts back to inches. A 2-inch width gives 144 - 4 = 140 points, and a measured
        /// 28 points becomes (28 + 4) / 72, about 0.44 inch. The original PageUnit is restored even
        /// when measuring throws.
        /// </summary>
        private static float GetHeight(ref TextData txtdata, float width, ref string txt)
        {
            Graphics graphics = obtaDexGraphics.GetGraphics();
            GraphicsUnit pageUnit = graphics.PageUnit;
            float height = 0f;
            try
            {
                int num = 2 * pad;
                graphics.PageUnit = GraphicsUnit.Point;
                height = (graphics.MeasureString(txt, txtdata.Font, ((int)(width * 72F)) - num, txtdata.StringFormat).Height + num) / 72F;
            }
            finally
            {
                graphics.PageUnit = pageUnit;
            }
            return height;
        }

        /// <summary>
        /// Width is taken in points (inches * 72) and height in inches; pad / 72 is integer
        /// division and is 0 for a pad of 2.
        /// </summary>
        private static void SetTextLimit(ref TextBoxInfo txtInfo)
        {
            Font textFont = txtInfo.TextBox.TextFont;
            bool wordWrap = txtInfo.TextBox.WordWrap;
            float width = (txtInfo.TextBox.Width * 72F) - (2 * pad);
            float height = txtInfo.TextBox.Height - (2F * (pad / 72F));
            FontFamily fontFamily = textFont.FontFamily;
            float sizeInPoints = textFont.SizeInPoints;
            // Line spacing in design units times the size in points, over the em height times 72,
            // gives the line height in inches. A 12-point font whose spacing is 1.15 em gives 13.8
            // / 72, about 0.19 inch.
            txtInfo.LineSpace = (fontFamily.GetLineSpacing(textFont.Style) * sizeInPoints) / (fontFamily.GetEmHeight(textFont.Style) * 72);
            // A 2-inch wide box with a 12-point font gives floor((144 - 4) / 12) = 11 characters.
            txtInfo.MaxText = (int) Math.Floor((double) (width / sizeInPoints));
            if (wordWrap)
            {
                txtInfo.MaxLine = (int) Math.Floor((double) (height / txtInfo.LineSpace));
            }
            else
            {
                txtInfo.MaxLine = 1;
            }
        }

        /// <summary>
        /// These properties read through to the control, so they reflect its current settings.
        /// </summary>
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
        /// Null and DBNull give an empty string, and strings are returned unchanged. Any other
        /// value is formatted with the given format.
        /// </summary>
        internal static string GetString(object val, string format)
        {
            if ((val != null) && (val != System.DBNull.Value))
            {
                if (val is string)
                {
                    return Convert.ToString(val);
                }
                return DocHelper.FormatValue(ref val, ref format);
            }
            return string.Empty;
        }
    }
}
