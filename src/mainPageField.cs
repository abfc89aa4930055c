using System;
using System.Windows.Forms;
using System.Drawing;

namespace DataReports
{
    /// <summary>
    /// This class handels field changed properties. Used internaly in PageLayout
    /// </summary>
    internal class mainPageField
    {
        /// <summary>
        /// Set by the SetMain* factories. SetMutliColBounds uses it to choose between line end
        /// points and rectangle bounds.
        /// </summary>
        internal ControlType cType;

        #region Main Type Fields

        /// <summary>
        /// Holds a single instance of TextBox field. Also holds the column data
        /// </summary>
        internal TextBoxField tbxField;

        /// <summary>
        /// Holds a single instance of Label field. Also holds the column data
        /// </summary>
        internal LabelField lblField;

        /// <summary>
        /// Holds a single instance of Line field. Also holds the column data
        /// </summary>
        internal LineField linField;

        /// <summary>
        /// Holds a single instance of CheckBox field. Also holds the column data
        /// </summary>
        internal CheckBoxField cbxField;

        /// <summary>
        /// Holds a single instance of Picture field. Also holds the column data
        /// </summary>
        internal PictureField picField;

        /// <summary>
        /// Holds infomation about Shape control
        /// </summary>
        internal ShapeField shpField;

        /// <summary>
        /// Holds infomation about CrossSection control
        /// </summary>
        internal CrossSectionField crossSectionField;

        /// <summary>
        /// Holds a single instance of PageBreak control
        /// </summary>
        internal PageField pbField;

        /// <summary>
        /// Holds RichTextBox field data
        /// </summary>
        internal RichTextField rtfField;

        /// <summary>
        /// Holds information on subreport
        /// </summary>
        internal PageSRField srField;

        /// <summary>
        /// Holds information about barcode
        /// </summary>
        internal BarcodeField barField;

        /// <summary>
        /// Holds information about chart control.
        /// </summary>
        internal ChartField chartField;

        /// <summary>
        /// Holds a single instance of PF
        /// </summary>
        internal PageField PF;

        #endregion Main Type Fields

        #region OtherMembers

        /// <summary>
        /// Holds a set of Field property changed value
        /// </summary>
        internal PropertiesChanged propertieschanged;

        /// <summary>
        /// Holds a set a BoundData
        /// </summary>
        internal BoundData[] colBoundData;

        /// <summary>
        /// Represents a line base
        /// </summary>
        internal LineBaseData[] colLineBaseData;

        /// <summary>
        /// This field stores the current index of FieldReports that holds information on this object
        /// </summary>
        internal Int32 FRIndex;

        #endregion OtherMembers

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        internal mainPageField()
        {
            // Every flag set starts cleared, so a new field counts as matching its saved design
            // until a property event says otherwise.
            this.propertieschanged = new PropertiesChanged();
        }

        #endregion Constructor

        #region Public Methoeds

        /// <summary>
        /// Builds one bounds entry per column by shifting the saved design bounds to the right.
        /// Column 0 reuses the saved instance itself, and each later column gets a clone moved by
        /// delX times its index. For example, delX = 2.5 with 3 columns gives offsets 0, 2.5 and 5.
        /// </summary>
        internal void SetMutliColBounds(int colCount_pm, float delX)
        {
            // Lines are placed by their end points rather than a rectangle, so they fill
            // colLineBaseData. Every other type fills colBoundData.
            if (cType == ControlType.Line)
            {
                this.colLineBaseData = new LineBaseData[colCount_pm];
                // Requires SetMainLine to have run first, because linField is only assigned there.
                LineBaseData tempLBD = this.linField.linebasedata;
                for (int i = 0; i < colCount_pm; i++)
                {
                    // Index 0 holds the same object as linField.linebasedata, not a copy. Anything
                    // that later changes that entry also changes the field's saved data.
                    this.colLineBaseData[i] = (i > 0 ? LineBaseData.Clone(ref tempLBD, delX * i, false) : tempLBD);
                }
            }
            else
            {
                this.colBoundData = new BoundData[colCount_pm];
                // PF is assigned by every SetMain* factory. Calling this before a factory has run
                // throws.
                BoundData tempBD = this.PF.bounddata;
                for (int i = 0; i < colCount_pm; i++)
                {
                    // As with lines, column 0 shares the saved BoundData instance, and only
                    // columns 1 and up are clones.
                    this.colBoundData[i] = i > 0 ? BoundData.Clone(ref tempBD, delX * i, false) : tempBD;
                }
            }
        }

        #endregion Public Methods

        #region Internal Static Methods

        /// <summary>
        /// Each SetMain* factory replaces the caller's reference with a new instance. It links the
        /// typed field to PF, records the control type and, for most types, subscribes to the
        /// control's property events.
        /// </summary>
        internal static void SetMainTextField(ref mainPageField mPF_pm, ref obtaDexControl c)
        {
            // A new object is always created, so any earlier instance the caller held keeps
            // whatever event subscription it already had.
            mPF_pm = new mainPageField();
            mPF_pm.tbxField = new TextBoxField(ref c);
            // PF and the typed field refer to the same object. Code that works through PF sees the
            // same bounds that the typed handlers compare against.
            mPF_pm.PF = mPF_pm.tbxField;
            mPF_pm.cType = ControlType.TextBox;

            // The control's event holds a reference to this instance, so the instance stays
            // reachable for as long as the control is.
            c.OnPropertyChanged += new PropertyChanged(mPF_pm.OnTextBoxFieldChanged);
        }

        internal static void SetMainLabel(ref mainPageField mPF_pm, ref obtaDexControl c)
        {
            mPF_pm = new mainPageField();
            mPF_pm.lblField = new LabelField(ref c);
            mPF_pm.PF = mPF_pm.lblField;
            mPF_pm.cType = ControlType.Label;

            c.OnPropertyChanged += new PropertyChanged(mPF_pm.OnLabelFieldChanged);
        }

        internal static void SetMainLine(ref mainPageField mPF_pm, ref obtaDexControl c)
        {
            mPF_pm = new mainPageField();
            mPF_pm.linField = new LineField(ref c);
            mPF_pm.PF = mPF_pm.linField;
            mPF_pm.cType = ControlType.Line;

            c.OnPropertyChanged += new PropertyChanged(mPF_pm.OnLineFieldChanged);
        }

        internal static void SetMainPicture(ref mainPageField mPF_pm, ref obtaDexControl c)
        {
            mPF_pm = new mainPageField();
            mPF_pm.picField = new PictureField(ref c);
            mPF_pm.PF = mPF_pm.picField;
            mPF_pm.cType = ControlType.Picture;

            c.OnPropertyChanged += new PropertyChanged(mPF_pm.OnPictureFieldChanged);
        }

        internal static void SetMainCheck(ref mainPageField mPF_pm, ref obtaDexControl c)
        {
            mPF_pm = new mainPageField();
            mPF_pm.cbxField = new CheckBoxField(ref c);
            mPF_pm.PF = mPF_pm.cbxField;
            mPF_pm.cType = ControlType.CheckBox;

            c.OnPropertyChanged += new PropertyChanged(mPF_pm.OnCheckBoxFieldChanged);
        }

        internal static void SetMainShape(ref mainPageField mPF_pm, ref obtaDexControl c)
        {
            mPF_pm = new mainPageField();
            mPF_pm.shpField = new ShapeField(ref c);
            mPF_pm.PF = mPF_pm.shpField;
            mPF_pm.cType = ControlType.Shape;

            c.OnPropertyChanged += new PropertyChanged(mPF_pm.OnShapeFieldChanged);
        }

        /// <summary>
        /// Unlike the other factories, the type is read from the control rather than fixed. This
        /// lets one cross-section field stand for whichever cross-section type the control reports.
        /// </summary>
        internal static void SetMainCrossSectionControl(ref mainPageField mPF_pm, ref obtaDexControl c)
        {
            mPF_pm = new mainPageField();
            mPF_pm.crossSectionField = new CrossSectionField(ref c);
            mPF_pm.PF = mPF_pm.crossSectionField;
            // The type is copied once here and is not updated if the control's type changes later.
            mPF_pm.cType = c.Type;

            c.OnPropertyChanged += new PropertyChanged(mPF_pm.OnCrossSectionFieldChanged);
        }

        /// <summary>
        /// No property event is subscribed, so the change flags of a page break are never updated
        /// here.
        /// </summary>
        internal static void SetMainPageBreak(ref mainPageField mPF_pm, ref obtaDexControl c)
        {
            mPF_pm = new mainPageField();
            mPF_pm.pbField = new PageField(ref c);
            mPF_pm.PF = mPF_pm.pbField;
            mPF_pm.cType = ControlType.PageBreak;
        }

        /// <summary>
        /// Rich text and subreport fields arrive already built, so the factory wraps the given
        /// object instead of constructing one from a control.
        /// </summary>
        internal static void SetMainRichText(ref mainPageField mPF_pm, ref RichTextField rtf_pm)
        {
            mPF_pm = new mainPageField();
            mPF_pm.rtfField = rtf_pm;
            mPF_pm.PF = mPF_pm.rtfField;
            mPF_pm.cType = ControlType.RichTextField;

            // The handler is attached to the control owned by the given field, so rtf_pm.control
            // must be set beforehand.
            rtf_pm.control.OnPropertyChanged += new PropertyChanged(mPF_pm.OnRTFChanged);
        }

        internal static void SetMainSubReport(ref mainPageField mPF_pm, ref PageSRField psr_pm)
        {
            mPF_pm = new mainPageField();
            mPF_pm.srField = psr_pm;
            mPF_pm.PF = mPF_pm.srField;
            mPF_pm.cType = ControlType.SubReport;

            // OnSRChanged has an empty body, so subreport property events leave every flag
            // untouched.
            psr_pm.control.OnPropertyChanged += new PropertyChanged(mPF_pm.OnSRChanged);
        }

        internal static void SetMainBarcode(ref mainPageField mPF_pm, ref obtaDexControl c)
        {
            mPF_pm = new mainPageField();
            mPF_pm.barField = new BarcodeField(ref c);
            mPF_pm.PF = mPF_pm.barField;
            mPF_pm.cType = ControlType.Barcode;

            c.OnPropertyChanged += new PropertyChanged(mPF_pm.OnBarcodeFieldChanged);
        }

        internal static void SetMainChart(ref mainPageField mPF_pm, ref obtaDexControl c)
        {
            mPF_pm = new mainPageField();
            mPF_pm.chartField = new ChartField(ref c);
            mPF_pm.PF = mPF_pm.chartField;
            mPF_pm.cType = ControlType.Chart;

            c.OnPropertyChanged += new PropertyChanged(mPF_pm.OnChartFieldChanged);
        }
        #endregion Internal Static Methods

        #region Internal Methods

        /// <summary>
        /// Each handler routes an event by its change type to the matching comparer. Change types
        /// not listed for a field are ignored.
        /// </summary>
        internal void OnTextBoxFieldChanged(object sender_pm, PropertyChangedArgs e)
        {
            if (e.Type == PropertyChangeType.Bound)
            {
                // Compares the incoming value with the saved design bounds, not with the previous
                // live value. Moving a field away and back therefore clears the flag again.
                SetBoundChanged_pm(ref this.propertieschanged.Bound, e, this.tbxField.bounddata);
            }
            else if (e.Type == PropertyChangeType.TextFormat)
            {
                SetTextChanged_pm(ref this.propertieschanged.Text, e, this.tbxField.textdata);
            }
            else if (e.Type == PropertyChangeType.Color)
            {
                SetColorChanged_pm(ref this.propertieschanged.Color, e, this.tbxField.colordata);
            }
        }

        internal void OnLabelFieldChanged(object sender_pm, PropertyChangedArgs e)
        {
            if (e.Type == PropertyChangeType.Bound)
            {
                SetBoundChanged_pm(ref this.propertieschanged.Bound, e, this.lblField.bounddata);
            }
            else if (e.Type == PropertyChangeType.TextFormat)
            {
                SetTextChanged_pm(ref this.propertieschanged.Text, e, this.lblField.textdata);
            }
            else if (e.Type == PropertyChangeType.Color)
            {
                SetColorChanged_pm(ref this.propertieschanged.Color, e, this.lblField.colordata);
            }
        }

        internal void OnLineFieldChanged(object sender_pm, PropertyChangedArgs e)
        {
            if (e.Type == PropertyChangeType.Bound)
            {
                SetBoundChanged_pm(ref this.propertieschanged.Bound, e, this.linField.bounddata);
            }

            else if (e.Type == PropertyChangeType.Line)
            {
                SetLineChanged_pm(ref this.propertieschanged.Line, e, this.linField.linedata);
            }

            else if (e.Type == PropertyChangeType.LineBase)
            {
                SetLineBaseChanged_pm(ref this.propertieschanged.LineBase, e, this.linField.linebasedata);
            }
        }

        internal void OnPictureFieldChanged(object sender_pm, PropertyChangedArgs e)
        {
            if (e.Type == PropertyChangeType.Bound)
            {
                SetBoundChanged_pm(ref this.propertieschanged.Bound, e, this.picField.bounddata);
            }
            else if (e.Type == PropertyChangeType.Image)
            {
                SetImageChanged_pm(ref this.propertieschanged.Image, e, this.picField.imagedata);
            }
        }

        internal void OnShapeFieldChanged(object sender_pm, PropertyChangedArgs e)
        {
            if (e.Type == PropertyChangeType.Bound)
            {
                SetBoundChanged_pm(ref this.propertieschanged.Bound, e, this.shpField.bounddata);
            }
            else if (e.Type == PropertyChangeType.Shape)
            {
                SetShapeChanged_pm(ref this.propertieschanged.Shape, e, this.shpField.shapedata);
            }
        }

        /// <summary>
        /// Only line style, colour and weight events are tracked for cross sections. Bound events
        /// are ignored.
        /// </summary>
        internal void OnCrossSectionFieldChanged(object sender_pm, PropertyChangedArgs e)
        {
            if (e.Type == PropertyChangeType.CrossSection)
            {
                SetCrossSectionChanged_pm(ref this.propertieschanged.CrossSection, e, this.crossSectionField.crossSectionData);
            }
        }

        /// <summary>
        /// A check box has extra layout rectangles that depend on its size, so a size change may
        /// also change the check layout flags.
        /// </summary>
        internal void OnCheckBoxFieldChanged(object sender_pm, PropertyChangedArgs e)
        {
            // The live check and string rectangles are read from the control's own check box. They
            // are compared with the saved check data, not with the event's value.
            obtaDexCheckBox cbx_lm = this.cbxField.Info.CheckBox;

            if (e.Type == PropertyChangeType.Bound)
            {
                // The result is true only when width or height differs from the saved design. A
                // pure move does not re-evaluate the check layout.
                bool isWithDiff_lm = SetBoundChanged_pm(ref this.propertieschanged.Bound, e, this.cbxField.bounddata);
                if (isWithDiff_lm)
                {
                    // A resize can shift where the check mark and its text are drawn, so both
                    // layout flags are recomputed against the control's current rectangles.
                    SetCheckLayoutChanged_pm(ref this.propertieschanged.Check, this.cbxField.checkdata, cbx_lm.CheckLayout, cbx_lm.StringLayout);
                }
            }
            else if (e.Type == PropertyChangeType.Color)
            {
                SetColorChanged_pm(ref this.propertieschanged.Color, e, this.cbxField.colordata);
            }
            else if (e.Type == PropertyChangeType.Check)
            {
                // The layout is recomputed on every check event, whatever the property. After
                // that, only a Text property also updates the text flag.
                SetCheckLayoutChanged_pm(ref this.propertieschanged.Check, this.cbxField.checkdata, cbx_lm.CheckLayout, cbx_lm.StringLayout);
                SetCheckTextChanged_pm(ref this.propertieschanged.Check, e, this.cbxField.checkdata);
            }
        }

        internal void OnRTFChanged(object sender_pm, PropertyChangedArgs e)
        {
            if (e.Type == PropertyChangeType.Bound)
            {
                SetBoundChanged_pm(ref this.propertieschanged.Bound, e, this.rtfField.bounddata);
            }
            else if (e.Type == PropertyChangeType.Color)
            {
                SetColorChanged_pm(ref this.propertieschanged.Color, e, this.rtfField.colordata);
            }
        }

        internal void OnSRChanged(object sender_pm, PropertyChangedArgs e)
        {
        }

        internal void OnBarcodeFieldChanged(object sender_pm, PropertyChangedArgs e)
        {
            if (e.Type == PropertyChangeType.Bound)
            {
                SetBoundChanged_pm(ref this.propertieschanged.Bound, e, this.barField.bounddata);
            }
            else if (e.Type == PropertyChangeType.Color)
            {
                SetColorChanged_pm(ref this.propertieschanged.Color, e, this.barField.colorData);
            }
            else if (e.Type == PropertyChangeType.Bar)
            {
                SetBarChanged_pm(ref this.propertieschanged.Bar, e, this.barField.barData);
            }
            else if (e.Type == PropertyChangeType.BarBase)
            {
                SetBarBaseChanged_pm(ref this.propertieschanged.BarBase, e, this.barField.barBaseData);
            }
            else if (e.Type == PropertyChangeType.BarCap)
            {
                SetBarCapChanged_pm(ref this.propertieschanged.BarCap, e, this.barField.barCapData);
            }
            else if (e.Type == PropertyChangeType.BarText)
            {
                SetBarTextChanged_pm(ref this.propertieschanged.BarText, e, this.barField.barTextData);
            }
            else if (e.Type == PropertyChangeType.BarUPC)
            {
                SetBarUPCChanged_pm(ref this.propertieschanged.BarUPC, e, this.barField.barUPCData);
            }
            else if (e.Type == PropertyChangeType.Margin)
            {
                SetMarginChanged_pm(ref this.propertieschanged.Margin, e, this.barField.marginData);
            }
        }

        /// <summary>
        /// Only bounds are tracked for charts. Other chart change types are ignored.
        /// </summary>
        internal void OnChartFieldChanged(object sender_pm, PropertyChangedArgs e)
        {
            if (e.Type == PropertyChangeType.Bound)
            {
                SetBoundChanged_pm(ref this.propertieschanged.Bound, e, this.chartField.bounddata);
            }            
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// This is the common comparer pattern used by all the Set*Changed methods. A flag is set
        /// when the new value differs from the saved design value, and cleared when the two are
        /// equal again.
        /// </summary>
        static bool SetBoundChanged_pm(ref BoundChanged boundchanged, PropertyChangedArgs e, BoundData bounddata)
        {
            // Despite its name, this becomes true when either the width or the height differs.
            bool isWidthDifferent_lm = false;

            if (e.Property == Properties.Top)
            {
                // Floats are compared exactly, so a value that differs only by rounding still
                // counts as changed.
                if ((bounddata.Y != (float)e.NewValue))
                {
                    boundchanged |= BoundChanged.Top;
                }
                else
                {
                    // The bit is tested before XOR because XOR toggles the bit. On a flag that is
                    // not set, XOR would turn it on instead of clearing it.
                    if ((boundchanged & BoundChanged.Top) == BoundChanged.Top)
                    {
                        boundchanged ^= BoundChanged.Top;
                    }
                }
            }
            else if (e.Property == Properties.Left)
            {
                if ((bounddata.X != (float)e.NewValue))
                {
                    boundchanged |= BoundChanged.Left;
                }
                else
                {
                    if ((boundchanged & BoundChanged.Left) == BoundChanged.Left)
                    {
                        boundchanged ^= BoundChanged.Left;
                    }
                }
            }
            else if (e.Property == Properties.Width)
            {
                if ((bounddata.Width != (float)e.NewValue))
                {
                    boundchanged |= BoundChanged.Width;
                    isWidthDifferent_lm = true;
                }
                else
                {
                    if ((boundchanged & BoundChanged.Width) == BoundChanged.Width)
                    {
                        boundchanged ^= BoundChanged.Width;
                    }
                }
            }
            else if (e.Property == Properties.Height)
            {
                if ((bounddata.Height != (float)e.NewValue))
                {
                    boundchanged |= BoundChanged.Height;
                    isWidthDifferent_lm = true;
                }
                else
                {
                    if ((boundchanged & BoundChanged.Height) == BoundChanged.Height)
                    {
                        boundchanged ^= BoundChanged.Height;
                    }
                }
            }
            else if (e.Property == Properties.Location)
            {
                // A location event carries both coordinates, so Left and Top are each set or
                // cleared independently from one PointF.
                PointF location_lm = (PointF)e.NewValue;
                if ((bounddata.X != location_lm.X))
                {
                    boundchanged |= BoundChanged.Left;
                }
                else
                {
                    if ((boundchanged & BoundChanged.Left) == BoundChanged.Left)
                    {
                        boundchanged ^= BoundChanged.Left;
                    }
                }

                if ((bounddata.Y != location_lm.Y))
                {
                    boundchanged |= BoundChanged.Top;
                }
                else
                {
                    if ((boundchanged & BoundChanged.Top) == BoundChanged.Top)
                    {
                        boundchanged ^= BoundChanged.Top;
                    }
                }
            }
            else if (e.Property == Properties.Size)
            {
                // A size event updates Width and Height separately. Either one differing makes the
                // method return true.
                SizeF size_lm = (SizeF)e.NewValue;
                if ((bounddata.Width != size_lm.Width))
                {
                    boundchanged |= BoundChanged.Width;
                    isWidthDifferent_lm = true;
                }
                else
                {
                    if ((boundchanged & BoundChanged.Width) == BoundChanged.Width)
                    {
                        boundchanged ^= BoundChanged.Width;
                    }
                }
                if ((bounddata.Height != size_lm.Height))
                {
                    boundchanged |= BoundChanged.Height;
                    isWidthDifferent_lm = true;
                }
                else
                {
                    if ((boundchanged & BoundChanged.Height) == BoundChanged.Height)
                    {
                        boundchanged ^= BoundChanged.Height;
                    }
                }
            }
            return isWidthDifferent_lm;
        }

        /// <summary>
        /// This method always returns false, whatever was compared.
        /// </summary>
        private static bool SetTextChanged_pm(ref TextChanged textchanged_pm, PropertyChangedArgs e, TextData textdata_pm)
        {
            if (e.Property == Properties.TextFont)
            {
                // The fonts are compared with the != operator.
                if ((textdata_pm.Font != (Font)e.NewValue))
                {
                    textchanged_pm |= TextChanged.Font;
                }
                else
                {
                    if ((textchanged_pm & TextChanged.Font) == TextChanged.Font)
                    {
                        textchanged_pm ^= TextChanged.Font;
                    }
                }
            }
            else if (e.Property == Properties.OutputFormat)
            {
                // String comparison is by value. A null and an empty string count as different.
                if ((textdata_pm.OutputFormat != (string)e.NewValue))
                {
                    textchanged_pm |= TextChanged.OutputFormat;
                }
                else
                {
                    if ((textchanged_pm & TextChanged.OutputFormat) == TextChanged.OutputFormat)
                    {
                        textchanged_pm ^= TextChanged.OutputFormat;
                    }
                }
            }
            else if (e.Property == Properties.TextAlign)
            {
                if ((textdata_pm.TextAlign != (ContentAlignment)e.NewValue))
                {
                    textchanged_pm |= TextChanged.TextAlign;
                }
                else
                {
                    if ((textchanged_pm & TextChanged.TextAlign) == TextChanged.TextAlign)
                    {
                        textchanged_pm ^= TextChanged.TextAlign;
                    }
                }
            }
            else if (e.Property == Properties.WordWrap)
            {
                if ((textdata_pm.WordWrap != (bool)e.NewValue))
                {
                    textchanged_pm |= TextChanged.WordWrap;
                }
                else
                {
                    if ((textchanged_pm & TextChanged.WordWrap) == TextChanged.WordWrap)
                    {
                        textchanged_pm ^= TextChanged.WordWrap;
                    }
                }
            }
            else if (e.Property == Properties.RightToLeft)
            {
                if ((textdata_pm.RightToLeft != (bool)e.NewValue))
                {
                    textchanged_pm |= TextChanged.RightToLeft;
                }
                else
                {
                    if ((textchanged_pm & TextChanged.RightToLeft) == TextChanged.RightToLeft)
                    {
                        textchanged_pm ^= TextChanged.RightToLeft;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Only back colour and fore colour are tracked. Other colour properties fall through
        /// without changing any flag.
        /// </summary>
        private static void SetColorChanged_pm(ref ColorChanged colorchanged_pm, PropertyChangedArgs e, ColorData colordata_pm)
        {
            if (e.Property == Properties.BackColor)
            {
                // Color equality compares both the ARGB value and how the colour was created. A
                // named colour and an equal ARGB-built colour can therefore count as different.
                if ((colordata_pm.BackColor != (Color)e.NewValue))
                {
                    colorchanged_pm |= ColorChanged.BackColor;
                }
                else
                {
                    if ((colorchanged_pm & ColorChanged.BackColor) == ColorChanged.BackColor)
                    {
                        colorchanged_pm ^= ColorChanged.BackColor;
                    }
                }
            }
            else if (e.Property == Properties.ForeColor)
            {
                if ((colordata_pm.ForeColor != (Color)e.NewValue))
                {
                    colorchanged_pm |= ColorChanged.ForeColor;
                }
                else
                {
                    if ((colorchanged_pm & ColorChanged.ForeColor) == ColorChanged.ForeColor)
                    {
                        colorchanged_pm ^= ColorChanged.ForeColor;
                    }
                }
            }
        }

        /// <summary>
        /// Line style, colour and weight are compared separately, so each can be reset on its own
        /// when it returns to the saved value.
        /// </summary>
        private static void SetLineChanged_pm(ref LineChanged linechanged_pm, PropertyChangedArgs e, LineData linedata_pm)
        {
            if (e.Property == Properties.LineStyle)
            {
                if ((linedata_pm.LineStyle != (LineStyle)e.NewValue))
                {
                    linechanged_pm |= LineChanged.LineStyle;
                }
                else
                {
                    if ((linechanged_pm & LineChanged.LineStyle) == LineChanged.LineStyle)
                    {
                        linechanged_pm ^= LineChanged.LineStyle;
                    }
                }
            }
            else if (e.Property == Properties.LineColor)
            {
                if ((linedata_pm.LineColor != (Color)e.NewValue))
                {
                    linechanged_pm |= LineChanged.LineColor;
                }
                else
                {
                    if ((linechanged_pm & LineChanged.LineColor) == LineChanged.LineColor)
                    {
                        linechanged_pm ^= LineChanged.LineColor;
                    }
                }
            }
            else if (e.Property == Properties.LineWeight)
            {
                if ((linedata_pm.LineWeight != (float)e.NewValue))
                {
                    linechanged_pm |= LineChanged.LineWeight;
                }
                else
                {
                    if ((linechanged_pm & LineChanged.LineWeight) == LineChanged.LineWeight)
                    {
                        linechanged_pm ^= LineChanged.LineWeight;
                    }
                }
            }
        }

        /// <summary>
        /// The line end points are tracked one coordinate at a time. Moving one end sets only the
        /// flags for that end.
        /// </summary>
        private static void SetLineBaseChanged_pm(ref LineBaseChanged linebasechanged_pm, PropertyChangedArgs e, LineBaseData linebasedata_pm)
        {
            if (e.Property == Properties.X1)
            {
                if ((linebasedata_pm.X1 != (float)e.NewValue))
                {
                    linebasechanged_pm |= LineBaseChanged.X1;
                }
                else
                {
                    if ((linebasechanged_pm & LineBaseChanged.X1) == LineBaseChanged.X1)
                    {
                        linebasechanged_pm ^= LineBaseChanged.X1;
                    }
                }
            }
            else if (e.Property == Properties.Y1)
            {
                if ((linebasedata_pm.Y1 != (float)e.NewValue))
                {
                    linebasechanged_pm |= LineBaseChanged.Y1;
                }
                else
                {
                    if ((linebasechanged_pm & LineBaseChanged.Y1) == LineBaseChanged.Y1)
                    {
                        linebasechanged_pm ^= LineBaseChanged.Y1;
                    }
                }
            }
            else if (e.Property == Properties.X2)
            {
                if ((linebasedata_pm.X2 != (float)e.NewValue))
                {
                    linebasechanged_pm |= LineBaseChanged.X2;
                }
                else
                {
                    if ((linebasechanged_pm & LineBaseChanged.X2) == LineBaseChanged.X2)
                    {
                        linebasechanged_pm ^= LineBaseChanged.X2;
                    }
                }
            }
            else if (e.Property == Properties.Y2)
            {
                if ((linebasedata_pm.Y2 != (float)e.NewValue))
                {
                    linebasechanged_pm |= LineBaseChanged.Y2;
                }
                else
                {
                    if ((linebasechanged_pm & LineBaseChanged.Y2) == LineBaseChanged.Y2)
                    {
                        linebasechanged_pm ^= LineBaseChanged.Y2;
                    }
                }
            }
        }

        /// <summary>
        /// A picture's back colour is kept in its image data, so it is tracked here rather than by
        /// SetColorChanged_pm.
        /// </summary>
        private static void SetImageChanged_pm(ref ImageChanged imagechanged_pm, PropertyChangedArgs e, ImageData imagedata_pm)
        {
            if (e.Property == Properties.BackColor)
            {
                if ((imagedata_pm.BackColor != (Color)e.NewValue))
                {
                    imagechanged_pm |= ImageChanged.BackColor;
                }
                else
                {
                    if ((imagechanged_pm & ImageChanged.BackColor) == ImageChanged.BackColor)
                    {
                        imagechanged_pm ^= ImageChanged.BackColor;
                    }
                }
            }
            else if (e.Property == Properties.PictureAlignment)
            {
                if ((imagedata_pm.PictureAlignment != (PictureAlignment)e.NewValue))
                {
                    imagechanged_pm |= ImageChanged.PictureAlignment;
                }
                else
                {
                    if ((imagechanged_pm & ImageChanged.PictureAlignment) == ImageChanged.PictureAlignment)
                    {
                        imagechanged_pm ^= ImageChanged.PictureAlignment;
                    }
                }
            }
            else if (e.Property == Properties.SizeMode)
            {
                if ((imagedata_pm.SizeMode != (SizeMode)e.NewValue))
                {
                    imagechanged_pm |= ImageChanged.SizeMode;
                }
                else
                {
                    if ((imagechanged_pm & ImageChanged.SizeMode) == ImageChanged.SizeMode)
                    {
                        imagechanged_pm ^= ImageChanged.SizeMode;
                    }
                }
            }
        }

        /// <summary>
        /// Shapes share the line style, colour and weight properties with lines, and add
        /// ShapeStyle. The flags are stored in a separate ShapeChanged set.
        /// </summary>
        private static void SetShapeChanged_pm(ref ShapeChanged shapechanged_pm, PropertyChangedArgs e, ShapeData shapedata_pm)
        {
            if (e.Property == Properties.LineStyle)
            {
                if ((shapedata_pm.LineStyle != (LineStyle)e.NewValue))
                {
                    shapechanged_pm |= ShapeChanged.LineStyle;
                }
                else
                {
                    if ((shapechanged_pm & ShapeChanged.LineStyle) == ShapeChanged.LineStyle)
                    {
                        shapechanged_pm ^= ShapeChanged.LineStyle;
                    }
                }
            }
            else if (e.Property == Properties.LineColor)
            {
                if ((shapedata_pm.LineColor != (Color)e.NewValue))
                {
                    shapechanged_pm |= ShapeChanged.LineColor;
                }
                else
                {
                    if ((shapechanged_pm & ShapeChanged.LineColor) == ShapeChanged.LineColor)
                    {
                        shapechanged_pm ^= ShapeChanged.LineColor;
                    }
                }
            }
            else if (e.Property == Properties.LineWeight)
            {
                if ((shapedata_pm.LineWeight != (float)e.NewValue))
                {
                    shapechanged_pm |= ShapeChanged.LineWeight;
                }
                else
                {
                    if ((shapechanged_pm & ShapeChanged.LineWeight) == ShapeChanged.LineWeight)
                    {
                        shapechanged_pm ^= ShapeChanged.LineWeight;
                    }
                }
            }
            else if (e.Property == Properties.ShapeStyle)
            {
                if ((shapedata_pm.ShapeStyle != (ShapeStyle)e.NewValue))
                {
                    shapechanged_pm |= ShapeChanged.ShapeStyle;
                }
                else
                {
                    if ((shapechanged_pm & ShapeChanged.ShapeStyle) == ShapeChanged.ShapeStyle)
                    {
                        shapechanged_pm ^= ShapeChanged.ShapeStyle;
                    }
                }
            }
        }

        private static void SetCrossSectionChanged_pm(ref CrossSectionChanged csChanged_pm, PropertyChangedArgs e, CrossSectionData csData_pm)
        {
            if (e.Property == Properties.LineStyle)
            {
                if ((csData_pm.LineStyle != (LineStyle)e.NewValue))
                {
                    csChanged_pm |= CrossSectionChanged.LineStyle;
                }
                else
                {
                    if ((csChanged_pm & CrossSectionChanged.LineStyle) == CrossSectionChanged.LineStyle)
                    {
                        csChanged_pm ^= CrossSectionChanged.LineStyle;
                    }
                }
            }
            else if (e.Property == Properties.LineColor)
            {
                if ((csData_pm.LineColor != (Color)e.NewValue))
                {
                    csChanged_pm |= CrossSectionChanged.LineColor;
                }
                else
                {
                    if ((csChanged_pm & CrossSectionChanged.LineColor) == CrossSectionChanged.LineColor)
                    {
                        csChanged_pm ^= CrossSectionChanged.LineColor;
                    }
                }
            }
            else if (e.Property == Properties.LineWeight)
            {
                if ((csData_pm.LineWeight != (float)e.NewValue))
                {
                    csChanged_pm |= CrossSectionChanged.LineWeight;
                }
                else
                {
                    if ((csChanged_pm & CrossSectionChanged.LineWeight) == CrossSectionChanged.LineWeight)
                    {
                        csChanged_pm ^= CrossSectionChanged.LineWeight;
                    }
                }
            }
        }

        #region obtaDexCheckBoxRegion

        /// <summary>
        /// Unlike the other comparers, this does not read an event value. Both rectangles are
        /// compared directly, so it can be called after any event that may have moved them.
        /// </summary>
        private static void SetCheckLayoutChanged_pm(ref CheckChanged checkchanged_pm, CheckData checkdata_pm, RectangleF checkbound_pm, RectangleF stringbound_pm)
        {
            // RectangleF equality compares the location and size exactly as floats.
            if (checkdata_pm.CheckBound != checkbound_pm)
            {
                checkchanged_pm |= CheckChanged.CheckBound;
            }
            else
            {
                if ((checkchanged_pm & CheckChanged.CheckBound) == CheckChanged.CheckBound)
                {
                    checkchanged_pm ^= CheckChanged.CheckBound;
                }
            }

            if (checkdata_pm.StringBound != stringbound_pm)
            {
                checkchanged_pm |= CheckChanged.StringBound;
            }
            else
            {
                if ((checkchanged_pm & CheckChanged.StringBound) == CheckChanged.StringBound)
                {
                    checkchanged_pm ^= CheckChanged.StringBound;
                }
            }
        }

        /// <summary>
        /// Only the Text property is tracked. Other check events change only the layout flags set
        /// by the caller.
        /// </summary>
        private static void SetCheckTextChanged_pm(ref CheckChanged checkchanged_pm, PropertyChangedArgs e, CheckData checkdata_pm)
        {
            if (e.Property == Properties.Text)
            {
                if ((checkdata_pm.Text != (string)e.NewValue))
                {
                    checkchanged_pm |= CheckChanged.Text;
                }
                else
                {
                    if ((checkchanged_pm & CheckChanged.Text) == CheckChanged.Text)
                    {
                        checkchanged_pm ^= CheckChanged.Text;
                    }
                }
            }
        }

        #endregion obtaDexCheckBoxRegion

        #region BarcodeFieldRegion

        /// <summary>
        /// The barcode settings are split across several data objects. Each has its own flag set,
        /// and each is chosen by the change type in OnBarcodeFieldChanged.
        /// </summary>
        private static void SetBarBaseChanged_pm(ref BarBaseChanged barBaseChanged_pm, PropertyChangedArgs e, BarBaseData barBaseData_pm)
        {
            if (e.Property == Properties.AutoSize)
            {
                if ((barBaseData_pm.AutoSize != (bool)e.NewValue))
                {
                    barBaseChanged_pm |= BarBaseChanged.AutoSize;
                }
                else
                {
                    if ((barBaseChanged_pm & BarBaseChanged.AutoSize) == BarBaseChanged.AutoSize)
                    {
                        barBaseChanged_pm ^= BarBaseChanged.AutoSize;
                    }
                }
            }
            else if (e.Property == Properties.BarcodeType)
            {
                if ((barBaseData_pm.BarcodeType != (DataReports.Barcodes.BarCodeType)e.NewValue))
                {
                    barBaseChanged_pm |= BarBaseChanged.BarcodeType;
                }
                else
                {
                    if ((barBaseChanged_pm & BarBaseChanged.BarcodeType) == BarBaseChanged.BarcodeType)
                    {
                        barBaseChanged_pm ^= BarBaseChanged.BarcodeType;
                    }
                }
            }
            else if (e.Property == Properties.Orientation)
            {
                if ((barBaseData_pm.Orientation != (DataReports.Barcodes.Orientation)e.NewValue))
                {
                    barBaseChanged_pm |= BarBaseChanged.Orientation;
                }
                else
                {
                    if ((barBaseChanged_pm & BarBaseChanged.Orientation) == BarBaseChanged.Orientation)
                    {
                        barBaseChanged_pm ^= BarBaseChanged.Orientation;
                    }
                }
            }
            else if (e.Property == Properties.Unit)
            {
                // Unit is a System.Drawing GraphicsUnit, so the comparison is an enum value match.
                if ((barBaseData_pm.Unit != (GraphicsUnit)e.NewValue))
                {
                    barBaseChanged_pm |= BarBaseChanged.Unit;
                }
                else
                {
                    if ((barBaseChanged_pm & BarBaseChanged.Unit) == BarBaseChanged.Unit)
                    {
                        barBaseChanged_pm ^= BarBaseChanged.Unit;
                    }
                }
            }
            else if (e.Property == Properties.DpiX)
            {
                if ((barBaseData_pm.DpiX != (float)e.NewValue))
                {
                    barBaseChanged_pm |= BarBaseChanged.DpiX;
                }
                else
                {
                    if ((barBaseChanged_pm & BarBaseChanged.DpiX) == BarBaseChanged.DpiX)
                    {
                        barBaseChanged_pm ^= BarBaseChanged.DpiX;
                    }
                }
            }
            else if (e.Property == Properties.DpiY)
            {
                if ((barBaseData_pm.DpiY != (float)e.NewValue))
                {
                    barBaseChanged_pm |= BarBaseChanged.DpiY;
                }
                else
                {
                    if ((barBaseChanged_pm & BarBaseChanged.DpiY) == BarBaseChanged.DpiY)
                    {
                        barBaseChanged_pm ^= BarBaseChanged.DpiY;
                    }
                }
            }
        }

        private static void SetBarCapChanged_pm(ref BarCapChanged barCapChanged_pm, PropertyChangedArgs e, BarCapData barCapData_pm)
        {
            if (e.Property == Properties.CaptionAlignment)
            {
                if ((barCapData_pm.CaptionAlignment != (DataReports.Barcodes.TextAlignment)e.NewValue))
                {
                    barCapChanged_pm |= BarCapChanged.CaptionAlignment;
                }
                else
                {
                    if ((barCapChanged_pm & BarCapChanged.CaptionAlignment) == BarCapChanged.CaptionAlignment)
                    {
                        barCapChanged_pm ^= BarCapChanged.CaptionAlignment;
                    }
                }
            }
            else if (e.Property == Properties.CaptionFont)
            {
                if ((barCapData_pm.CaptionFont != (Font)e.NewValue))
                {
                    barCapChanged_pm |= BarCapChanged.CaptionFont;
                }
                else
                {
                    if ((barCapChanged_pm & BarCapChanged.CaptionFont) == BarCapChanged.CaptionFont)
                    {
                        barCapChanged_pm ^= BarCapChanged.CaptionFont;
                    }
                }
            }
            else if (e.Property == Properties.CaptionSpace)
            {
                if ((barCapData_pm.CaptionSpace != (float)e.NewValue))
                {
                    barCapChanged_pm |= BarCapChanged.CaptionSpace;
                }
                else
                {
                    if ((barCapChanged_pm & BarCapChanged.CaptionSpace) == BarCapChanged.CaptionSpace)
                    {
                        barCapChanged_pm ^= BarCapChanged.CaptionSpace;
                    }
                }
            }
            else if (e.Property == Properties.CaptionType)
            {
                if ((barCapData_pm.CaptionType != (DataReports.Barcodes.CaptionType)e.NewValue))
                {
                    barCapChanged_pm |= BarCapChanged.CaptionType;
                }
                else
                {
                    if ((barCapChanged_pm & BarCapChanged.CaptionType) == BarCapChanged.CaptionType)
                    {
                        barCapChanged_pm ^= BarCapChanged.CaptionType;
                    }
                }
            }
        }

        /// <summary>
        /// The property key decides which field is compared, and the cast must match that field's
        /// type.
        /// </summary>
        private static void SetBarChanged_pm(ref BarChanged barChanged_pm, PropertyChangedArgs e, BarData barData_pm)
        {
            if (e.Property == Properties.CaptionAlignment)
            {
                // obtaDexBarcode.BarHeight announces its change under the CaptionAlignment key with
                // the Bar type (there is no BarHeight key); a CaptionAlignment change comes with the
                // BarCap type and never reaches here, so the new value is always a float.
                if ((barData_pm.BarHeight != (float)e.NewValue))
                {
                    barChanged_pm |= BarChanged.BarHeight;
                }
                else
                {
                    if ((barChanged_pm & BarChanged.BarHeight) == BarChanged.BarHeight)
                    {
                        barChanged_pm ^= BarChanged.BarHeight;
                    }
                }
            }
            else if (e.Property == Properties.Code11CheckSumType)
            {
                if ((barData_pm.Code11CheckSumType != (DataReports.Barcodes.Code11CheckSum)e.NewValue))
                {
                    barChanged_pm |= BarChanged.Code11CheckSumType;
                }
                else
                {
                    if ((barChanged_pm & BarChanged.Code11CheckSumType) == BarChanged.Code11CheckSumType)
                    {
                        barChanged_pm ^= BarChanged.Code11CheckSumType;
                    }
                }
            }
            else if (e.Property == Properties.EnableCheckSum)
            {
                if ((barData_pm.EnableCheckSum != (bool)e.NewValue))
                {
                    barChanged_pm |= BarChanged.EnableCheckSum;
                }
                else
                {
                    if ((barChanged_pm & BarChanged.EnableCheckSum) == BarChanged.EnableCheckSum)
                    {
                        barChanged_pm ^= BarChanged.EnableCheckSum;
                    }
                }
            }
            else if (e.Property == Properties.FNC1Substitute)
            {
                if ((barData_pm.FNC1Substitute != (string)e.NewValue))
                {
                    barChanged_pm |= BarChanged.FNC1Substitute;
                }
                else
                {
                    if ((barChanged_pm & BarChanged.FNC1Substitute) == BarChanged.FNC1Substitute)
                    {
                        barChanged_pm ^= BarChanged.FNC1Substitute;
                    }
                }
            }
            else if (e.Property == Properties.Module)
            {
                if ((barData_pm.Module != (float)e.NewValue))
                {
                    barChanged_pm |= BarChanged.Module;
                }
                else
                {
                    if ((barChanged_pm & BarChanged.Module) == BarChanged.Module)
                    {
                        barChanged_pm ^= BarChanged.Module;
                    }
                }
            }
            else if (e.Property == Properties.MSICheckSumType)
            {
                if ((barData_pm.MSICheckSumType != (DataReports.Barcodes.MSICheckSum)e.NewValue))
                {
                    barChanged_pm |= BarChanged.MSICheckSumType;
                }
                else
                {
                    if ((barChanged_pm & BarChanged.MSICheckSumType) == BarChanged.MSICheckSumType)
                    {
                        barChanged_pm ^= BarChanged.MSICheckSumType;
                    }
                }
            }
            else if (e.Property == Properties.StartStopPair)
            {
                if ((barData_pm.StartStopPair != (DataReports.Barcodes.CodaBarStartStopPair)e.NewValue))
                {
                    barChanged_pm |= BarChanged.StartStopPair;
                }
                else
                {
                    if ((barChanged_pm & BarChanged.StartStopPair) == BarChanged.StartStopPair)
                    {
                        barChanged_pm ^= BarChanged.StartStopPair;
                    }
                }
            }
            else if (e.Property == Properties.WideNarrowRatio)
            {
                if ((barData_pm.WideNarrowRatio != (float)e.NewValue))
                {
                    barChanged_pm |= BarChanged.WideNarrowRatio;
                }
                else
                {
                    if ((barChanged_pm & BarChanged.WideNarrowRatio) == BarChanged.WideNarrowRatio)
                    {
                        barChanged_pm ^= BarChanged.WideNarrowRatio;
                    }
                }
            }
        }

        /// <summary>
        /// The code text flags are kept apart from the caption flags, although both groups have
        /// alignment and font properties.
        /// </summary>
        private static void SetBarTextChanged_pm(ref BarTextChanged barTextChanged_pm, PropertyChangedArgs e, BarTextData barTextData_pm)
        {
            if (e.Property == Properties.CodeTextAlignment)
            {
                if ((barTextData_pm.CodeTextAlignment != (DataReports.Barcodes.TextAlignment)e.NewValue))
                {
                    barTextChanged_pm |= BarTextChanged.CodeTextAlignment;
                }
                else
                {
                    if ((barTextChanged_pm & BarTextChanged.CodeTextAlignment) == BarTextChanged.CodeTextAlignment)
                    {
                        barTextChanged_pm ^= BarTextChanged.CodeTextAlignment;
                    }
                }
            }
            else if (e.Property == Properties.CodeTextAsSymbol)
            {
                if ((barTextData_pm.CodeTextAsSymbol != (bool)e.NewValue))
                {
                    barTextChanged_pm |= BarTextChanged.CodeTextAsSymbol;
                }
                else
                {
                    if ((barTextChanged_pm & BarTextChanged.CodeTextAsSymbol) == BarTextChanged.CodeTextAsSymbol)
                    {
                        barTextChanged_pm ^= BarTextChanged.CodeTextAsSymbol;
                    }
                }
            }
            else if (e.Property == Properties.CodeTextFont)
            {
                if ((barTextData_pm.CodeTextFont != (Font)e.NewValue))
                {
                    barTextChanged_pm |= BarTextChanged.CodeTextFont;
                }
                else
                {
                    if ((barTextChanged_pm & BarTextChanged.CodeTextFont) == BarTextChanged.CodeTextFont)
                    {
                        barTextChanged_pm ^= BarTextChanged.CodeTextFont;
                    }
                }
            }
            else if (e.Property == Properties.CodeTextSpace)
            {
                if ((barTextData_pm.CodeTextSpace != (float)e.NewValue))
                {
                    barTextChanged_pm |= BarTextChanged.CodeTextSpace;
                }
                else
                {
                    if ((barTextChanged_pm & BarTextChanged.CodeTextSpace) == BarTextChanged.CodeTextSpace)
                    {
                        barTextChanged_pm ^= BarTextChanged.CodeTextSpace;
                    }
                }
            }
            else if (e.Property == Properties.CodeTextVisible)
            {
                if ((barTextData_pm.CodeTextVisible != (bool)e.NewValue))
                {
                    barTextChanged_pm |= BarTextChanged.CodeTextVisible;
                }
                else
                {
                    if ((barTextChanged_pm & BarTextChanged.CodeTextVisible) == BarTextChanged.CodeTextVisible)
                    {
                        barTextChanged_pm ^= BarTextChanged.CodeTextVisible;
                    }
                }
            }
        }

        private static void SetBarUPCChanged_pm(ref BarUPCChanged barUPCChanged_pm, PropertyChangedArgs e, BarUPCData barUPCData_pm)
        {
            // obtaDexBarcode.UPCSupplement announces its change under the CodeTextAlignment key
            // with the BarUPC type (there is no UPCSupplement key); a CodeTextAlignment change comes
            // with the BarText type and never reaches here.
            if (e.Property == Properties.CodeTextAlignment)
            {
                if ((barUPCData_pm.UPC != (DataReports.Barcodes.UPCSupplement)e.NewValue))
                {
                    barUPCChanged_pm |= BarUPCChanged.UPC;
                }
                else
                {
                    if ((barUPCChanged_pm & BarUPCChanged.UPC) == BarUPCChanged.UPC)
                    {
                        barUPCChanged_pm ^= BarUPCChanged.UPC;
                    }
                }
            }
            else if (e.Property == Properties.UPCText)
            {
                if ((barUPCData_pm.UPCText != (string)e.NewValue))
                {
                    barUPCChanged_pm |= BarUPCChanged.UPCText;
                }
                else
                {
                    if ((barUPCChanged_pm & BarUPCChanged.UPCText) == BarUPCChanged.UPCText)
                    {
                        barUPCChanged_pm ^= BarUPCChanged.UPCText;
                    }
                }
            }
            else if (e.Property == Properties.UPCLeftPad)
            {
                if ((barUPCData_pm.UPCLeftPad != (float)e.NewValue))
                {
                    barUPCChanged_pm |= BarUPCChanged.UPCLeftPad;
                }
                else
                {
                    if ((barUPCChanged_pm & BarUPCChanged.UPCLeftPad) == BarUPCChanged.UPCLeftPad)
                    {
                        barUPCChanged_pm ^= BarUPCChanged.UPCLeftPad;
                    }
                }
            }
        }

        /// <summary>
        /// The barcode margins use the same Top and Left keys as bounds. They are only routed here
        /// when the change type is Margin, which keeps them apart from field bounds.
        /// </summary>
        private static void SetMarginChanged_pm(ref MarginChanged marginChanged_pm, PropertyChangedArgs e, MarginData marginData_pm)
        {
            if (e.Property == Properties.Top)
            {
                if ((marginData_pm.Top != (float)e.NewValue))
                {
                    marginChanged_pm |= MarginChanged.Top;
                }
                else
                {
                    if ((marginChanged_pm & MarginChanged.Top) == MarginChanged.Top)
                    {
                        marginChanged_pm ^= MarginChanged.Top;
                    }
                }
            }
            else if (e.Property == Properties.Bottom)
            {
                if ((marginData_pm.Bottom != (float)e.NewValue))
                {
                    marginChanged_pm |= MarginChanged.Bottom;
                }
                else
                {
                    if ((marginChanged_pm & MarginChanged.Bottom) == MarginChanged.Bottom)
                    {
                        marginChanged_pm ^= MarginChanged.Bottom;
                    }
                }
            }
            else if (e.Property == Properties.Right)
            {
                if ((marginData_pm.Right != (float)e.NewValue))
                {
                    marginChanged_pm |= MarginChanged.Right;
                }
                else
                {
                    if ((marginChanged_pm & MarginChanged.Right) == MarginChanged.Right)
                    {
                        marginChanged_pm ^= MarginChanged.Right;
                    }
                }
            }
            else if (e.Property == Properties.Left)
            {
                if ((marginData_pm.Left != (float)e.NewValue))
                {
                    marginChanged_pm |= MarginChanged.Left;
                }
                else
                {
                    if ((marginChanged_pm & MarginChanged.Left) == MarginChanged.Left)
                    {
                        marginChanged_pm ^= MarginChanged.Left;
                    }
                }
            }
        }

        #endregion BarcodeFieldRegion

        #endregion Private Methods
    }
}
