using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using DataReports.XmlDataReport;

namespace DataReports
{
    /// <summary>
    /// Links a check box control to its bound field and to the page field built from it.
    /// </summary>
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

        internal BarcodeInfo(ref obtaDexBarcode barCode_pm)
        {
            this.Barcode = barCode_pm;
        }
    }

    /// <summary>
    /// Shared by every page copy of one chart; IsUpdated makes sure the chart image is built at
    /// most once.
    /// </summary>
    internal class ChartInfo
    {
        internal obtaDexField Field;
        internal obtaDexChart Chart;
        internal bool IsUpdated;

        internal ChartField template = null;

        internal ChartInfo(ref obtaDexChart chart_pm)
        {
            IsUpdated = false;
            Chart = chart_pm;
        }
    }

    /// <summary>
    /// Vertex is None until it is set, and it is passed to the renderer to choose which corner part
    /// is drawn.
    /// </summary>
    internal class CrossSectionInfo
    {
        internal CrossSectionControl CrossSectionControl;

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
            obtaDexChart chart_pm = (obtaDexChart)c;
            ChartImage = chart_pm.ChartImage;
            Info = new ChartInfo(ref chart_pm);
            Info.template = this;
        }

        /// <summary>
        /// Builds a page copy of the template chart. The image and Info are shared, not copied.
        /// </summary>
        internal static ChartField GetNew(ref mainPageField mPField, Int32 colIdx_pm)
        {
            ChartField cField = mPField.chartField;
            PropertiesChanged pChange = mPField.propertieschanged;
            obtaDexChart chart = cField.Info.Chart;
            obtaDexField field = cField.Info.Field;

            // Only the first call may build the image, and only when the chart has none.
            if (!cField.Info.IsUpdated)
            {
                cField.Info.IsUpdated = true;

                if (chart.ChartImage == null)
                {
                    chart.UpdateChart();
                }
            }

            ChartField chartField_l = new ChartField();

            chartField_l.colIdx = colIdx_pm;
            chartField_l.control = cField.control;
            chartField_l.visible = chart.Visible;
            chartField_l.border = chart.Border;

            chartField_l.ChartImage = chart.ChartImage;

            chartField_l.Info = cField.Info;

            // When the bounds changed, the bounds come from the chart again; otherwise a column
            // bound is used for columns after 0.
            if (pChange.Bound != 0)
            {
                chartField_l.bounddata = new BoundData(chart.Left, chart.Top,
                    chart.Width, chart.Height, true);
            }
            else
            {
                chartField_l.bounddata
                    = (colIdx_pm <= 0 || mPField.colBoundData == null) ?
                    cField.bounddata : mPField.colBoundData[colIdx_pm];
            }

            return chartField_l;
        }

        /// <summary>
        /// Bounds are copied so moving the clone leaves the source in place; Info, image and split
        /// data stay shared.
        /// </summary>
        internal static ChartField Clone(ref ChartField chartField_pm)
        {
            ChartField cField = new ChartField();

            cField.colIdx = chartField_pm.colIdx;
            cField.control = chartField_pm.control;
            cField.bounddata = BoundData.Clone(ref chartField_pm.bounddata);
            cField.visible = chartField_pm.visible;
            cField.border = chartField_pm.border;

            cField.IsClone = true;

            cField.Info = chartField_pm.Info;
            cField.ChartImage = chartField_pm.ChartImage;
            cField.SplitInfo = chartField_pm.SplitInfo;

            return cField;
        }

        /// <summary>
        /// The clip keeps a larger image inside the field bounds, and the old clip is put back
        /// before the border is drawn.
        /// </summary>
        internal static void Render(Graphics g, ChartField chartField_pm, RectangleF bound_pm)
        {
            if (chartField_pm.ChartImage != null)
            {
                using (Region clip = g.Clip)
                using (Region boundClip = new Region(bound_pm))
                {
                    g.Clip = boundClip;
                    g.DrawImage(chartField_pm.ChartImage, bound_pm.X, bound_pm.Y);
                    g.Clip = clip;
                }
            }

            if (chartField_pm.border != null)
            {
                chartField_pm.border.Render(g, bound_pm);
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
        /// A control that is not a CrossSectionControl gives null here, and the data constructor
        /// then fails.
        /// </summary>
        internal CrossSectionField(ref obtaDexControl c) : base(ref c)
        {
            CrossSectionControl crossSectionControl_pm = c as CrossSectionControl;
            crossSectionData = new CrossSectionData(ref crossSectionControl_pm);

            Info = new CrossSectionInfo(ref crossSectionControl_pm);
            Info.template = this;
        }

        /// <summary>
        /// New line data is read from the control only when its cross-section properties changed;
        /// otherwise the template data is shared.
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

        /// <summary>
        /// Unlike the chart clone, visibility and border are read again from the control.
        /// </summary>
        internal static CrossSectionField Clone(ref CrossSectionField csbField_pm)
        {
            CrossSectionField cField = new CrossSectionField();

            cField.control = csbField_pm.control;
            cField.bounddata = BoundData.Clone(ref csbField_pm.bounddata);
            cField.crossSectionData = csbField_pm.crossSectionData;

            cField.visible = csbField_pm.control.Visible;
            cField.border = csbField_pm.control.Border;

            cField.Info = csbField_pm.Info;

            cField.SplitInfo = csbField_pm.SplitInfo;

            cField.IsClone = true;

            return cField;
        }

        internal static void Render(Graphics g, CrossSectionField crossSectionField_pm, RectangleF bound_pm)
        {
            CrossSectionData data = crossSectionField_pm.crossSectionData;
            obtaDexGraphics_zm.RenderCrossSectionControl_zm(ref g,
                crossSectionField_pm.Type,
                bound_pm,
                data.BackColor,
                data.LineColor,
                data.LineStyle,
                data.LineWeight,
                crossSectionField_pm.Info.Vertex
                );
        }

    }

    /// <summary>
    /// A slice of a shared string, kept as start and length, so no substring is made.
    /// </summary>
    internal class TextLine : TextLineBase
    {
        private int _startIndex_pm;
        private int _length_pm;
        private string _data_pm;

        internal TextLine() : base(0)
        {
        }

        /// <summary>
        /// The string is kept by reference; StartIndex and Length point into it.
        /// </summary>
        internal TextLine(ref string data_pm,
            int startIndex_pm, int length_pm, float height_pm) : base(height_pm)
        {
            _data_pm = data_pm;
            _startIndex_pm = startIndex_pm;
            _length_pm = length_pm;
        }

        internal override int StartIndex
        {
            get
            {
                return _startIndex_pm;
            }
        }
        internal override int Length
        {
            get
            {
                return _length_pm;
            }
        }
        internal override string Data
        {
            get
            {
                return _data_pm;
            }
        }

        internal override bool IsNewLine
        {
            get { return false; }
        }
    }

    internal abstract class TextLineBase
    {
        private float _height_pm;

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

        internal TextLineBase(float height_pm)
        {
            _height_pm = height_pm;
        }
        internal float Height
        {
            get
            {
                return _height_pm;
            }
        }

    }

    internal class CrossSectionData
    {
        internal Color BackColor;
        internal Color LineColor;
        internal LineStyle LineStyle;
        internal float LineWeight;

        internal CrossSectionData(ref CrossSectionControl e)
        {
            BackColor = e.BackColor;
            LineColor = e.LineColor;
            this.LineStyle = e.LineStyle;
            LineWeight = e.LineWeight;
        }

        /// <summary>
        /// Two references to the same object count as equal without comparing fields.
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
    /// Holds the parent row and its height at the time of the split.
    /// </summary>
    internal class SplitInfoPR
    {
        internal float Height;  // Previous Page Split on page break height
        internal PageRow Parent;

        internal SplitInfoPR()
        {
        }

        /// <summary>
        /// Copies the height when called, so later changes to the row do not show here.
        /// </summary>
        internal void UpdateParent(ref PageRow pagerow_pm)
        {
            Parent = pagerow_pm;
            this.Height = pagerow_pm.Height;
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
        /// Copies Y and height when called, so later moves of the field do not show here.
        /// </summary>
        internal void UpdateParent(ref PageField pageField_pm)
        {
            this.Parent = pageField_pm;
            this.Y = pageField_pm.Y;
            this.Height = pageField_pm.Height;
        }

    }

    internal class LabelInfo
    {
        internal obtaDexField Field;
        internal obtaDexLabel Label;

        internal LabelField template = null;

        internal LabelInfo(ref obtaDexLabel label_pm)
        {
            this.Label = label_pm;
        }
    }

    internal class LineInfo
    {
        internal obtaDexLine Line;

        internal LineField template = null;

        internal LineInfo(ref obtaDexLine line_pm)
        {
            this.Line = line_pm;
        }
    }

    internal class PictureInfo
    {
        internal obtaDexField Field;
        internal obtaDexPicture Picture;

        internal PictureField template = null;

        internal PictureInfo(ref obtaDexPicture Pic_pm)
        {
            this.Picture = Pic_pm;
        }
    }

    internal class RichTextInfo
    {
        internal obtaDexField Field;
        internal obtaDexRichText RichText;
        internal obtaDexField[] Fields = null;

        internal RichTextField template = null;

        internal RichTextInfo(ref obtaDexRichText richtext_pm)
        {
            this.RichText = richtext_pm;
        }

        internal RichTextInfo(ref obtaDexRichText richtext_pm, ref FieldsCollection fields_pm)
        {
            this.RichText = richtext_pm;
            SetFields_pm(ref fields_pm);
        }

        /// <summary>
        /// Keeps the fields whose "[!name]" tag appears in the bound RTF. Fields stays null when
        /// none match, never an empty array.
        /// </summary>
        private void SetFields_pm(ref FieldsCollection fields_pm)
        {
            ArrayList al = new ArrayList();

            if (this.RichText.DataBound
                && !Helper.IsNullString(this.RichText.RTF))
            {
                foreach (obtaDexField field in fields_pm)
                {
                    string name_l = string.Format("[!{0}]", field.Name);

                    if (this.RichText.Find(name_l,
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
        internal static float sizeField(ref RichTextField richField_pm, ref BoundData obound_pm)
        {
            // With empty RTF the height is not touched and only the current bottom is returned.
            if (!Helper.IsNullString(richField_pm.RTF))
            {
                BoundData bound = richField_pm.bounddata;

                RichTextInfo info = richField_pm.Info;
                obtaDexRichText richText = info.RichText;

                if (richText.CanGrow || richText.CanShrink)
                {
                    Graphics g = obtaDexGraphics_zm.GetGraphics_zm();

                    System.Windows.Forms.RichTextBox rtbxTemp
                        = RichTextField.GetRichTextBox();

                    rtbxTemp.Rtf = richField_pm.RTF;

                    float height = (float)obtaDexGraphics_zm.MeasureRTF_zm(null,
                        rtbxTemp.Handle,
                        rtbxTemp.TextLength, bound.Width, bound.Height);
                    rtbxTemp.Dispose();

                    // A measured height of 0 or less is ignored. A smaller height is used only
                    // with CanShrink, and a larger or equal height only with CanGrow.
                    if (height > 0)
                    {
                        if (height < richField_pm.bounddata.Height)
                        {
                            if (richText.CanShrink)
                            {
                                BoundData.SetHeight(ref richField_pm.bounddata, height);
                            }
                        }
                        else
                        {
                            if (richText.CanGrow)
                            {
                                BoundData.SetHeight(ref richField_pm.bounddata, height);
                            }
                        }

                    }
                }
            }

            // Returns the bottom edge Y + Height: a field at 10 with height 20 gives 30.
            return (richField_pm.bounddata.Y + richField_pm.bounddata.Height);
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
