/*
 * Pairs design controls with the fields placed on report pages. Each Info class wraps one control
 * and can record the template field built from it. For charts and cross sections, GetNew makes
 * per-instance fields that share the template's Info, Clone copies a field for the part carried
 * past a page split, and Render draws it. TextLine marks one measured line inside a shared string,
 * CrossSectionData snapshots line and color settings, and the SplitInfo classes hold values
 * restored after a split. RichTextInfo finds the data fields an RTF body names and resizes rich
 * text to fit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using DataReports.XmlDataReport;

namespace DataReports
{
    internal class CheckBoxInfo
    {
        internal obtaDexField Field;
        internal obtaDexCheckBox CheckBox;

        internal CheckBoxField template = null;

        internal CheckBoxInfo(ref obtaDexCheckBox c)
        {
            this.CheckBox = c;
        }
    }

    internal class BarcodeInfo
    {
        internal obtaDexField Field;
        internal obtaDexBarcode Barcode;

        internal BarcodeField template = null;

        internal BarcodeInfo(ref obtaDexBarcode barCode)
        {
            this.Barcode = barCode;
        }
    }

    internal class ChartInfo
    {
        internal obtaDexField Field;
        internal obtaDexChart Chart;
        /// <summary>
        /// The first GetNew call turns this on, so the chart is regenerated at most once per Info,
        /// and only when it has no image yet.
        /// </summary>
        internal bool IsUpdated;

        /// <summary>
        /// The ChartField constructor sets this to the field being built, so every field sharing
        /// this Info can reach the template.
        /// </summary>
        internal ChartField template = null;

        internal ChartInfo(ref obtaDexChart chart)
        {
            IsUpdated = false;
            Chart = chart;
        }
    }

    internal class CrossSectionInfo
    {
        internal CrossSectionControl CrossSectionControl;

        /// <summary>
        /// Passed unchanged to RenderCrossSectionControl; it starts as None.
        /// </summary>
        internal CrossSectionVertex Vertex = CrossSectionVertex.None;


        internal CrossSectionField template = null;

        internal CrossSectionInfo(ref CrossSectionControl csc)
        {
            CrossSectionControl = csc;
        }
    }

    internal class ChartField : PageField
    {
        internal ChartInfo Info = null;

        internal Image ChartImage;

        internal ChartField() : base()
		{
        }

        /// <summary>
        /// The control must be a obtaDexChart, or the cast throws.
        /// </summary>
        internal ChartField(ref obtaDexControl c) : base(ref c)
        {
            obtaDexChart chart = (obtaDexChart)c;
            ChartImage = chart.ChartImage;
            Info = new ChartInfo(ref chart);
            Info.template = this;
        }

        /// <summary>
        /// Builds the field for one page instance from the template in mPField.chartField. When the
        /// Bound change flag is nonzero, the bounds come fresh from the chart's current geometry.
        /// Otherwise a colIdx of 0 or less, or a null colBoundData, uses the template's bounds, and
        /// colIdx 2 takes mPField.colBoundData[2].
        /// </summary>
        internal static ChartField GetNew(ref mainPageField mPField, Int32 colIdx)
        {
            ChartField cField = mPField.chartField;
            PropertiesChanged pChange = mPField.propertieschanged;
            obtaDexChart chart = cField.Info.Chart;
            obtaDexField field = cField.Info.Field;

            if (!cField.Info.IsUpdated)
            {
                cField.Info.IsUpdated = true;

                if (chart.ChartImage == null)
                {
                    chart.UpdateChart();
                }
            }

            ChartField chartField = new ChartField();

            chartField.colIdx = colIdx;
            chartField.control = cField.control;
            chartField.visible = chart.Visible;
            chartField.border = chart.Border;

            // Read after the possible UpdateChart call above, so a freshly generated image is
            // picked up.
            chartField.ChartImage = chart.ChartImage;

            // Info is shared, not copied, so the IsUpdated flag set here applies to every instance
            // of this chart.
            chartField.Info = cField.Info;

            if (pChange.Bound != 0)
            {
                chartField.bounddata = new BoundData(chart.Left, chart.Top,
                    chart.Width, chart.Height, true);
            }
            else
            {
                chartField.bounddata
                    = (colIdx <= 0 || mPField.colBoundData == null) ?
                    cField.bounddata : mPField.colBoundData[colIdx];
            }

            return chartField;
        }

        /// <summary>
        /// Marks the copy with IsClone and shares Info, image and SplitInfo with the source, so
        /// RestoreSplitInfo on the copy reaches the source through the shared snapshot. Only the
        /// bounds are copied, through BoundData.Clone.
        /// </summary>
        internal static ChartField Clone(ref ChartField chartField)
        {
            ChartField cField = new ChartField();

            cField.colIdx = chartField.colIdx;
            cField.control = chartField.control;
            cField.bounddata = BoundData.Clone(ref chartField.bounddata);
            cField.visible = chartField.visible;
            cField.border = chartField.border;

            cField.IsClone = true;

            cField.Info = chartField.Info;
            cField.ChartImage = chartField.ChartImage;
            cField.SplitInfo = chartField.SplitInfo;

            return cField;
        }

        internal static void Render(Graphics g, ChartField chartField, RectangleF bound)
        {
            if (chartField.ChartImage != null)
            {
                // The current clip is saved and narrowed to the bound, so an image larger than the
                // field is cut off at its edges, then the old clip is put back. The image is drawn
                // at its own size from the bound's top-left corner.
                using (Region clip = g.Clip)
                using (Region boundClip = new Region(bound))
                {
                    g.Clip = boundClip;
                    g.DrawImage(chartField.ChartImage, bound.X, bound.Y);
                    g.Clip = clip;
                }
            }

            // The border is drawn after the image so it sits on top.
            if (chartField.border != null)
            {
                chartField.border.Render(g, bound);
            }
        }
    }

    internal class CrossSectionField : PageField
    {
        internal CrossSectionData crossSectionData = null;
        internal CrossSectionInfo Info = null;

        internal CrossSectionField() : base()
		{
        }

        /// <summary>
        /// c must be a CrossSectionControl; otherwise the as-cast gives null, and reading it in the
        /// CrossSectionData constructor fails.
        /// </summary>
        internal CrossSectionField(ref obtaDexControl c) : base(ref c)
        {
            CrossSectionControl crossSectionControl = c as CrossSectionControl;
            crossSectionData = new CrossSectionData(ref crossSectionControl);

            Info = new CrossSectionInfo(ref crossSectionControl);
            Info.template = this;
        }

        /// <summary>
        /// Takes the template's bounds and Info. Colors and line settings are re-read from the
        /// control only when the CrossSection change flag is nonzero; otherwise the template's
        /// snapshot is shared.
        /// </summary>
        internal static CrossSectionField GetNew(ref mainPageField mPField)
        {
            CrossSectionField cField = mPField.crossSectionField;
            PropertiesChanged pChange = mPField.propertieschanged;

            CrossSectionControl crossSectionControl = cField.Info.CrossSectionControl;

            CrossSectionField cSectionField = new CrossSectionField();

            cSectionField.control = cField.control;
            cSectionField.visible = crossSectionControl.Visible;
            cSectionField.bounddata = cField.bounddata;

            cSectionField.Info = cField.Info;

            if (pChange.CrossSection != 0)
            {
                cSectionField.crossSectionData
                    = new CrossSectionData(ref crossSectionControl);
            }
            else
            {
                cSectionField.crossSectionData = cField.crossSectionData;
            }

            return cSectionField;
        }

        internal static CrossSectionField Clone(ref CrossSectionField csbField)
        {
            CrossSectionField cField = new CrossSectionField();

            cField.control = csbField.control;
            cField.bounddata = BoundData.Clone(ref csbField.bounddata);
            cField.crossSectionData = csbField.crossSectionData;

            // Visibility and border are read from the control rather than from the source field.
            cField.visible = csbField.control.Visible;
            cField.border = csbField.control.Border;

            cField.Info = csbField.Info;

            cField.SplitInfo = csbField.SplitInfo;

            cField.IsClone = true;

            return cField;
        }

        /// <summary>
        /// All drawing is delegated, passing the snapshot's colors and line settings and the Info's
        /// vertex.
        /// </summary>
        internal static void Render(Graphics g, CrossSectionField crossSectionField, RectangleF bound)
        {
            CrossSectionData data = crossSectionField.crossSectionData;
            obtaDexGraphics.RenderCrossSectionControl(ref g,
                crossSectionField.Type,
                bound,
                data.BackColor,
                data.LineColor,
                data.LineStyle,
                data.LineWeight,
                crossSectionField.Info.Vertex
                );
        }

    }

    /// <summary>
    /// One measured line stored as a window on a shared string: for Data "Hello world", StartIndex
    /// 6 and Length 5 describe "world". IsNewLine is always false here.
    /// </summary>
    internal class TextLine : TextLineBase
    {
        private int _startIndex;
        private int _length;
        private string _data;

        /// <summary>
        /// Leaves Data null and both indexes 0, with a height of 0.
        /// </summary>
        internal TextLine() : base(0)
        {
        }

        internal TextLine(ref string data,
            int startIndex, int length, float height) : base(height)
        {
            _data = data;
            _startIndex = startIndex;
            _length = length;
        }

        internal override int StartIndex
        {
            get
            {
                return _startIndex;
            }
        }
        internal override int Length
        {
            get
            {
                return _length;
            }
        }
        internal override string Data
        {
            get
            {
                return _data;
            }
        }

        internal override bool IsNewLine
        {
            get { return false; }
        }
    }

    /// <summary>
    /// Base for text lines: the height is fixed when the line is built, and each subclass supplies
    /// the rest.
    /// </summary>
    internal abstract class TextLineBase
    {
        private float _height;

        internal abstract int StartIndex
        {
            get;
        }
        internal abstract int Length
        {
            get;
        }
        internal abstract string Data
        {
            get;
        }
        internal abstract bool IsNewLine
        {
            get;
        }

        internal TextLineBase(float height)
        {
            _height = height;
        }
        internal float Height
        {
            get
            {
                return _height;
            }
        }

    }

    internal class CrossSectionData
    {
        internal Color BackColor;
        internal Color LineColor;
        internal LineStyle LineStyle;
        internal float LineWeight;

        /// <summary>
        /// Copies the four values once, so later changes to the control appear only in a new
        /// snapshot, such as the one GetNew makes when the CrossSection flag is set.
        /// </summary>
        internal CrossSectionData(ref CrossSectionControl e)
        {
            BackColor = e.BackColor;
            LineColor = e.LineColor;
            this.LineStyle = e.LineStyle;
            LineWeight = e.LineWeight;
        }

        /// <summary>
        /// The same reference, including two nulls, counts as equal. Otherwise the colors, style
        /// and weight are compared, and a single null argument throws.
        /// </summary>
        internal static bool IsEqual(CrossSectionData obj1, CrossSectionData obj2)
        {
            if (obj1 == obj2)
                return true;

            if (obj1.BackColor == obj2.BackColor
                && obj1.LineColor == obj2.LineColor
                && obj1.LineColor == obj2.LineColor
                && obj1.LineStyle == obj2.LineStyle
                && obj1.LineWeight == obj2.LineWeight)
                return true;

            return false;
        }
    }

    /// <summary>
    /// Snapshot of a page row's height, taken by UpdateParent.
    /// </summary>
    internal class SplitInfoPR
    {
        internal float Height;  // Previous Page Split on page break height
        internal PageRow Parent;

        internal SplitInfoPR()
        {
        }

        internal void UpdateParent(ref PageRow pagerow)
        {
            Parent = pagerow;
            this.Height = pagerow.Height;
        }

    }

    internal class SplitInfoPF
    {
        /// <summary>
        /// Under this, field will be break and go to next page rowset
        /// </summary>
        internal float Y;
        /// <summary>
        /// Control origin height
        /// </summary>
        internal float Height;
        internal PageField Parent;

        internal SplitInfoPF()
        {
        }

        /// <summary>
        /// SaveSplitInfo calls this. RestoreSplitInfo later writes Y back to a field that is not a
        /// clone, or Height back to the original of a clone.
        /// </summary>
        internal void UpdateParent(ref PageField pageField)
        {
            this.Parent = pageField;
            this.Y = pageField.Y;
            this.Height = pageField.Height;
        }

    }

    internal class LabelInfo
    {
        internal obtaDexField Field;
        internal obtaDexLabel Label;

        internal LabelField template = null;

        internal LabelInfo(ref obtaDexLabel label)
        {
            this.Label = label;
        }
    }

    internal class LineInfo
    {
        internal obtaDexLine Line;

        internal LineField template = null;

        internal LineInfo(ref obtaDexLine line)
        {
            this.Line = line;
        }
    }

    internal class PictureInfo
    {
        internal obtaDexField Field;
        internal obtaDexPicture Picture;

        internal PictureField template = null;

        internal PictureInfo(ref obtaDexPicture Pic)
        {
            this.Picture = Pic;
        }
    }

    internal class RichTextInfo
    {
        internal obtaDexField Field;
        internal obtaDexRichText RichText;
        /// <summary>
        /// Stays null when the rich text is not data bound, has no RTF, or names none of the
        /// fields.
        /// </summary>
        internal obtaDexField[] Fields = null;

        internal RichTextField template = null;

        internal RichTextInfo(ref obtaDexRichText richtext)
        {
            this.RichText = richtext;
        }

        internal RichTextInfo(ref obtaDexRichText richtext, ref FieldsCollection fields)
        {
            this.RichText = richtext;
            SetFields(ref fields);
        }

        /// <summary>
        /// Keeps each field whose tag appears in the loaded rich text. A field named Price is
        /// searched for as "[!Price]", and Find returns -1 when the tag is absent.
        /// </summary>
        private void SetFields(ref FieldsCollection fields)
        {
            ArrayList al = new ArrayList();

            if (this.RichText.DataBound
                && !Helper.IsNullString(this.RichText.RTF))
            {
                foreach (obtaDexField field in fields)
                {
                    string fieldTag = string.Format("[!{0}]", field.Name);

                    if (this.RichText.Find(fieldTag,
                        System.Windows.Forms.RichTextBoxFinds.None) != -1)
                    {
                        al.Add(field);
                    }

                }

                if (al.Count > 0)
                {
                    this.Fields = new obtaDexField[al.Count];
                    al.CopyTo(this.Fields);
                }
            }
        }

        /// <summary>
        /// Resize element height if Canshrink = true, CanGrow = true
        /// </summary>
        internal static float sizeField(ref RichTextField richField, ref BoundData obound)
        {
            if (!Helper.IsNullString(richField.RTF))
            {
                BoundData bound = richField.bounddata;

                RichTextInfo info = richField.Info;
                obtaDexRichText richText = info.RichText;

                // Measuring happens only when growing or shrinking is allowed; otherwise the
                // bounds are left as they are.
                if (richText.CanGrow || richText.CanShrink)
                {
                    Graphics g = obtaDexGraphics.GetGraphics();

                    System.Windows.Forms.RichTextBox rtbxTemp
                        = RichTextField.GetRichTextBox();

                    rtbxTemp.Rtf = richField.RTF;

                    // The RTF is loaded into a temporary RichTextBox and measured at the field's
                    // current width, then the box is disposed.
                    float height = obtaDexGraphics.MeasureRTF(null,
                        rtbxTemp.Handle,
                        rtbxTemp.TextLength, bound.Width, bound.Height);
                    rtbxTemp.Dispose();

                    // A measured height of 0 or less changes nothing. For a 50-unit field, a
                    // measured 30 shrinks it to 30 only if CanShrink is set, and a measured 80
                    // grows it to 80 only if CanGrow is set.
                    if (height > 0)
                    {
                        if (height < richField.bounddata.Height)
                        {
                            if (richText.CanShrink)
                            {
                                BoundData.SetHeight(ref richField.bounddata, height);
                            }
                        }
                        else
                        {
                            if (richText.CanGrow)
                            {
                                BoundData.SetHeight(ref richField.bounddata, height);
                            }
                        }

                    }
                }
            }

            // Returns the bottom edge even when nothing was resized; Y 10 and height 30 give 40.
            return (richField.bounddata.Y + richField.bounddata.Height);
        }
    }

    internal class ShapeInfo
    {
        internal obtaDexShape Shape;

        internal ShapeField template = null;

        internal ShapeInfo(ref obtaDexShape s)
        {
            this.Shape = s;
        }
    }
}
