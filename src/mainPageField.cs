/*
 * Tracks, for one report field, which of its properties now differ from the values held in its
 * field data, keeping one set of bit flags per property group inside a PropertiesChanged object. A
 * static SetMain factory builds the instance, creates or adopts the typed field object, points PF
 * at that same object, records the control type and attaches one of the On...Changed handlers to
 * the control's OnPropertyChanged event. Each handler routes an event by its change type to a
 * private Set...Changed helper. The helper compares the new value with the stored one, setting
 * that group's flag when they differ and clearing it when they match again. SetMutliColBounds
 * separately fills per-column copies of the field's bounds or line endpoints, spaced by a fixed
 * step per column.
 */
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
        /// Set by each SetMain factory to match the typed field it fills;
        /// SetMainCrossSectionControl copies the control's own Type instead of a fixed value.
        /// SetMutliColBounds reads it to choose between line endpoints and rectangular bounds, so a
        /// factory must run before that call.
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
            // The change-flag object is created here so every handler can OR flags into its groups
            // straight away; the typed fields and PF stay null until a SetMain factory fills them.
            this.propertieschanged = new PropertiesChanged();
        }

        #endregion Constructor

        #region Public Methoeds

        /// <summary>
        /// Builds one entry per report column from the field's layout. Entry 0 holds the field's
        /// own data as read, and entry i comes from a Clone call given delX * i, so with colCount 3
        /// and delX 120 the clones receive 120 and 240. A colCount of 0 leaves an empty array, and
        /// a negative count makes the array allocation throw OverflowException. Each call replaces
        /// the previous array.
        /// </summary>
        internal void SetMutliColBounds(int colCount, float delX)
        {
            // Lines are described by endpoints rather than a rectangle, so they get their own
            // per-column array and every other type goes through PF's bounds. This branch needs
            // linField to be set when cType is Line, as SetMainLine does.
            if (cType == ControlType.Line)
            {
                this.colLineBaseData = new LineBaseData[colCount];
                // Read once, so every column is cloned from this same source rather than from the
                // previous column's entry.
                LineBaseData tempLBD = this.linField.linebasedata;
                for (int i = 0; i < colCount; i++)
                {
                    // Column 0 is assigned tempLBD directly with no Clone call; columns from 1 on
                    // are cloned with offsets delX, 2 * delX and so on, growing linearly with the
                    // index.
                    this.colLineBaseData[i] = (i > 0 ? LineBaseData.Clone(ref tempLBD, delX * i, false) : tempLBD);
                }
            }
            else
            {
                this.colBoundData = new BoundData[colCount];
                // PF refers to the same object as the typed field set by the factory, so its
                // bounddata is the field's own bounds whatever the control type. PF must be
                // non-null here, which holds after any SetMain factory.
                BoundData tempBD = this.PF.bounddata;
                for (int i = 0; i < colCount; i++)
                {
                    // Same layout as the line branch: with delX 50 and colCount 4, entries 1 to 3
                    // are cloned with 50, 100 and 150, and entry 0 is tempBD without a Clone call.
                    this.colBoundData[i] = i > 0 ? BoundData.Clone(ref tempBD, delX * i, false) : tempBD;
                }
            }
        }

        #endregion Public Methods

        #region Internal Static Methods

        /// <summary>
        /// The factories share one pattern: the caller's variable is replaced by a fresh instance,
        /// the typed field is built from the control, PF is pointed at that same object, and the
        /// matching handler is attached to the control's event. The handler stays attached, so
        /// calling a factory twice for one control leaves both instances subscribed and both keep
        /// recording changes.
        /// </summary>
        internal static void SetMainTextField(ref mainPageField mPF, ref obtaDexControl c)
        {
            mPF = new mainPageField();
            // PF then aliases this object, so code that only needs the common page-field data,
            // such as SetMutliColBounds, can ignore the concrete type.
            mPF.tbxField = new TextBoxField(ref c);
            mPF.PF = mPF.tbxField;
            mPF.cType = ControlType.TextBox;

            // From here on every property change on the control is routed to OnTextBoxFieldChanged
            // on this instance, which relies on tbxField being set above.
            c.OnPropertyChanged += new PropertyChanged(mPF.OnTextBoxFieldChanged);
        }

        /// <summary>
        /// Same steps as SetMainTextField for a label; its handler tracks the same three groups:
        /// bounds, text format and colour.
        /// </summary>
        internal static void SetMainLabel(ref mainPageField mPF, ref obtaDexControl c)
        {
            mPF = new mainPageField();
            mPF.lblField = new LabelField(ref c);
            mPF.PF = mPF.lblField;
            mPF.cType = ControlType.Label;

            c.OnPropertyChanged += new PropertyChanged(mPF.OnLabelFieldChanged);
        }

        /// <summary>
        /// Builds a line field; besides bounds, its handler tracks line style data and the endpoint
        /// data that SetMutliColBounds later copies per column.
        /// </summary>
        internal static void SetMainLine(ref mainPageField mPF, ref obtaDexControl c)
        {
            mPF = new mainPageField();
            mPF.linField = new LineField(ref c);
            mPF.PF = mPF.linField;
            mPF.cType = ControlType.Line;

            c.OnPropertyChanged += new PropertyChanged(mPF.OnLineFieldChanged);
        }

        /// <summary>
        /// Builds a picture field whose handler tracks bounds and image settings, including the
        /// back colour held in the image data.
        /// </summary>
        internal static void SetMainPicture(ref mainPageField mPF, ref obtaDexControl c)
        {
            mPF = new mainPageField();
            mPF.picField = new PictureField(ref c);
            mPF.PF = mPF.picField;
            mPF.cType = ControlType.Picture;

            c.OnPropertyChanged += new PropertyChanged(mPF.OnPictureFieldChanged);
        }

        /// <summary>
        /// Builds a check box field. Its handler also reads the control's check and string layout
        /// rectangles through cbxField.Info, so that chain must be non-null before any event
        /// arrives.
        /// </summary>
        internal static void SetMainCheck(ref mainPageField mPF, ref obtaDexControl c)
        {
            mPF = new mainPageField();
            mPF.cbxField = new CheckBoxField(ref c);
            mPF.PF = mPF.cbxField;
            mPF.cType = ControlType.CheckBox;

            c.OnPropertyChanged += new PropertyChanged(mPF.OnCheckBoxFieldChanged);
        }

        /// <summary>
        /// Builds a shape field; its handler tracks bounds and shape data, meaning line style,
        /// colour, weight and shape style.
        /// </summary>
        internal static void SetMainShape(ref mainPageField mPF, ref obtaDexControl c)
        {
            mPF = new mainPageField();
            mPF.shpField = new ShapeField(ref c);
            mPF.PF = mPF.shpField;
            mPF.cType = ControlType.Shape;

            c.OnPropertyChanged += new PropertyChanged(mPF.OnShapeFieldChanged);
        }

        /// <summary>
        /// Unlike the other factories, cType is taken from the control's Type, so this one factory
        /// serves whatever type the control reports. Its handler tracks only cross-section line
        /// settings, not bounds.
        /// </summary>
        internal static void SetMainCrossSectionControl(ref mainPageField mPF, ref obtaDexControl c)
        {
            mPF = new mainPageField();
            mPF.crossSectionField = new CrossSectionField(ref c);
            mPF.PF = mPF.crossSectionField;
            mPF.cType = c.Type;

            c.OnPropertyChanged += new PropertyChanged(mPF.OnCrossSectionFieldChanged);
        }

        /// <summary>
        /// A page break gets a plain PageField and no handler is attached, so property changes on
        /// it are not tracked through this instance.
        /// </summary>
        internal static void SetMainPageBreak(ref mainPageField mPF, ref obtaDexControl c)
        {
            mPF = new mainPageField();
            mPF.pbField = new PageField(ref c);
            mPF.PF = mPF.pbField;
            mPF.cType = ControlType.PageBreak;
        }

        /// <summary>
        /// Adopts an already built rich-text field instead of constructing one from a control; the
        /// field must already carry its control for the subscription below.
        /// </summary>
        internal static void SetMainRichText(ref mainPageField mPF, ref RichTextField rtf)
        {
            mPF = new mainPageField();
            mPF.rtfField = rtf;
            mPF.PF = mPF.rtfField;
            mPF.cType = ControlType.RichTextField;

            // The handler is attached to the control owned by the given field, so rtf.control
            // must be set beforehand.
            rtf.control.OnPropertyChanged += new PropertyChanged(mPF.OnRTFChanged);
        }

        /// <summary>
        /// Adopts an existing subreport field the same way as SetMainRichText; its control's events
        /// go to OnSRChanged, which records no flags.
        /// </summary>
        internal static void SetMainSubReport(ref mainPageField mPF, ref PageSRField psr)
        {
            mPF = new mainPageField();
            mPF.srField = psr;
            mPF.PF = mPF.srField;
            mPF.cType = ControlType.SubReport;

            psr.control.OnPropertyChanged += new PropertyChanged(mPF.OnSRChanged);
        }

        /// <summary>
        /// Builds a barcode field. Its handler covers bounds, colour and margins plus five
        /// barcode-specific groups, each with its own flag set.
        /// </summary>
        internal static void SetMainBarcode(ref mainPageField mPF, ref obtaDexControl c)
        {
            mPF = new mainPageField();
            mPF.barField = new BarcodeField(ref c);
            mPF.PF = mPF.barField;
            mPF.cType = ControlType.Barcode;

            c.OnPropertyChanged += new PropertyChanged(mPF.OnBarcodeFieldChanged);
        }

        /// <summary>
        /// Builds a chart field; only bound changes are tracked for charts.
        /// </summary>
        internal static void SetMainChart(ref mainPageField mPF, ref obtaDexControl c)
        {
            mPF = new mainPageField();
            mPF.chartField = new ChartField(ref c);
            mPF.PF = mPF.chartField;
            mPF.cType = ControlType.Chart;

            c.OnPropertyChanged += new PropertyChanged(mPF.OnChartFieldChanged);
        }
        #endregion Internal Static Methods

        #region Internal Methods

        /// <summary>
        /// Each handler is attached by the factory for its field type and dispatches on e.Type, the
        /// group the change belongs to, to one helper that updates that group's flags against the
        /// field's stored data. Types a handler does not list are ignored, and within a helper a
        /// property key it does not know leaves the flags unchanged.
        /// </summary>
        internal void OnTextBoxFieldChanged(object sender, PropertyChangedArgs e)
        {
            if (e.Type == PropertyChangeType.Bound)
            {
                // propertieschanged.Bound is passed by ref, so the helper updates the stored flags
                // in place; the size result is not needed for text boxes and is dropped.
                SetBoundChanged(ref this.propertieschanged.Bound, e, this.tbxField.bounddata);
            }
            else if (e.Type == PropertyChangeType.TextFormat)
            {
                SetTextChanged(ref this.propertieschanged.Text, e, this.tbxField.textdata);
            }
            else if (e.Type == PropertyChangeType.Color)
            {
                SetColorChanged(ref this.propertieschanged.Color, e, this.tbxField.colordata);
            }
        }

        /// <summary>
        /// Label changes are tracked in the same three groups as a text box, against the label
        /// field's own data.
        /// </summary>
        internal void OnLabelFieldChanged(object sender, PropertyChangedArgs e)
        {
            if (e.Type == PropertyChangeType.Bound)
            {
                SetBoundChanged(ref this.propertieschanged.Bound, e, this.lblField.bounddata);
            }
            else if (e.Type == PropertyChangeType.TextFormat)
            {
                SetTextChanged(ref this.propertieschanged.Text, e, this.lblField.textdata);
            }
            else if (e.Type == PropertyChangeType.Color)
            {
                SetColorChanged(ref this.propertieschanged.Color, e, this.lblField.colordata);
            }
        }

        /// <summary>
        /// Lines track their bounds plus two line-specific groups: Line covers style, colour and
        /// weight, and LineBase covers the X1, Y1, X2 and Y2 endpoints.
        /// </summary>
        internal void OnLineFieldChanged(object sender, PropertyChangedArgs e)
        {
            if (e.Type == PropertyChangeType.Bound)
            {
                SetBoundChanged(ref this.propertieschanged.Bound, e, this.linField.bounddata);
            }

            else if (e.Type == PropertyChangeType.Line)
            {
                SetLineChanged(ref this.propertieschanged.Line, e, this.linField.linedata);
            }

            else if (e.Type == PropertyChangeType.LineBase)
            {
                SetLineBaseChanged(ref this.propertieschanged.LineBase, e, this.linField.linebasedata);
            }
        }

        /// <summary>
        /// Only Bound and Image changes are handled here; an event typed Color on a picture falls
        /// through and sets no flag.
        /// </summary>
        internal void OnPictureFieldChanged(object sender, PropertyChangedArgs e)
        {
            if (e.Type == PropertyChangeType.Bound)
            {
                SetBoundChanged(ref this.propertieschanged.Bound, e, this.picField.bounddata);
            }
            else if (e.Type == PropertyChangeType.Image)
            {
                SetImageChanged(ref this.propertieschanged.Image, e, this.picField.imagedata);
            }
        }

        /// <summary>
        /// Shape line settings go to the shape's own flag group rather than the Line group used by
        /// line fields, even though the property keys are the same.
        /// </summary>
        internal void OnShapeFieldChanged(object sender, PropertyChangedArgs e)
        {
            if (e.Type == PropertyChangeType.Bound)
            {
                SetBoundChanged(ref this.propertieschanged.Bound, e, this.shpField.bounddata);
            }
            else if (e.Type == PropertyChangeType.Shape)
            {
                SetShapeChanged(ref this.propertieschanged.Shape, e, this.shpField.shapedata);
            }
        }

        /// <summary>
        /// Only the CrossSection group is tracked; a Bound-typed event on a cross-section control
        /// sets no flag.
        /// </summary>
        internal void OnCrossSectionFieldChanged(object sender, PropertyChangedArgs e)
        {
            if (e.Type == PropertyChangeType.CrossSection)
            {
                SetCrossSectionChanged(ref this.propertieschanged.CrossSection, e, this.crossSectionField.crossSectionData);
            }
        }

        internal void OnCheckBoxFieldChanged(object sender, PropertyChangedArgs e)
        {
            // Read before the type test, so cbxField.Info.CheckBox is reached on every event,
            // including types this handler ignores.
            obtaDexCheckBox cbx = this.cbxField.Info.CheckBox;

            if (e.Type == PropertyChangeType.Bound)
            {
                // A width or height that differs from the stored size can move the check and
                // caption rectangles, so both layout flags are re-evaluated; a move, or a size
                // equal to the stored one, returns false and leaves them as they were.
                bool isSizeDifferent = SetBoundChanged(ref this.propertieschanged.Bound, e, this.cbxField.bounddata);
                if (isSizeDifferent)
                {
                    SetCheckLayoutChanged(ref this.propertieschanged.Check, this.cbxField.checkdata, cbx.CheckLayout, cbx.StringLayout);
                }
            }
            else if (e.Type == PropertyChangeType.Color)
            {
                SetColorChanged(ref this.propertieschanged.Color, e, this.cbxField.colordata);
            }
            else if (e.Type == PropertyChangeType.Check)
            {
                // A Check-typed change re-checks both layout rectangles and then the caption text.
                // Both helpers write into the same Check flag group, and the layout helper ignores
                // e, so it runs whatever property the event names.
                SetCheckLayoutChanged(ref this.propertieschanged.Check, this.cbxField.checkdata, cbx.CheckLayout, cbx.StringLayout);
                SetCheckTextChanged(ref this.propertieschanged.Check, e, this.cbxField.checkdata);
            }
        }

        /// <summary>
        /// Rich text tracks bounds and colours only; text formatting changes are not recorded for
        /// it.
        /// </summary>
        internal void OnRTFChanged(object sender, PropertyChangedArgs e)
        {
            if (e.Type == PropertyChangeType.Bound)
            {
                SetBoundChanged(ref this.propertieschanged.Bound, e, this.rtfField.bounddata);
            }
            else if (e.Type == PropertyChangeType.Color)
            {
                SetColorChanged(ref this.propertieschanged.Color, e, this.rtfField.colordata);
            }
        }

        internal void OnSRChanged(object sender, PropertyChangedArgs e)
        {
        }

        /// <summary>
        /// The e.Type test picks the group before any property key is looked at. This order matters
        /// because keys such as Top, Left, CaptionAlignment and CodeTextAlignment are read by more
        /// than one helper, each expecting a different value type.
        /// </summary>
        internal void OnBarcodeFieldChanged(object sender, PropertyChangedArgs e)
        {
            if (e.Type == PropertyChangeType.Bound)
            {
                SetBoundChanged(ref this.propertieschanged.Bound, e, this.barField.bounddata);
            }
            else if (e.Type == PropertyChangeType.Color)
            {
                SetColorChanged(ref this.propertieschanged.Color, e, this.barField.colorData);
            }
            else if (e.Type == PropertyChangeType.Bar)
            {
                SetBarChanged(ref this.propertieschanged.Bar, e, this.barField.barData);
            }
            else if (e.Type == PropertyChangeType.BarBase)
            {
                SetBarBaseChanged(ref this.propertieschanged.BarBase, e, this.barField.barBaseData);
            }
            else if (e.Type == PropertyChangeType.BarCap)
            {
                SetBarCapChanged(ref this.propertieschanged.BarCap, e, this.barField.barCapData);
            }
            else if (e.Type == PropertyChangeType.BarText)
            {
                SetBarTextChanged(ref this.propertieschanged.BarText, e, this.barField.barTextData);
            }
            else if (e.Type == PropertyChangeType.BarUPC)
            {
                SetBarUPCChanged(ref this.propertieschanged.BarUPC, e, this.barField.barUPCData);
            }
            else if (e.Type == PropertyChangeType.Margin)
            {
                // Margin changes reuse the Top and Left keys that SetBoundChanged also reads; only
                // the Margin type routes them here, so a margin edit leaves the Bound flags
                // untouched.
                SetMarginChanged(ref this.propertieschanged.Margin, e, this.barField.marginData);
            }
        }

        internal void OnChartFieldChanged(object sender, PropertyChangedArgs e)
        {
            if (e.Type == PropertyChangeType.Bound)
            {
                SetBoundChanged(ref this.propertieschanged.Bound, e, this.chartField.bounddata);
            }            
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Compares the new value with the field's stored BoundData and keeps one flag per edge or
        /// dimension: set when the value differs, cleared when it matches again, so a field moved
        /// away and back ends with no flag. Top, Left, Width and Height carry a boxed float;
        /// Location and Size carry a PointF or SizeF and update two flags at once. Returns true
        /// only when a width or height differs from the stored value.
        /// </summary>
        static bool SetBoundChanged(ref BoundChanged boundchanged, PropertyChangedArgs e, BoundData bounddata)
        {
            // This becomes true when either the width or the height differs.
            bool isSizeDifferent = false;

            if (e.Property == Properties.Top)
            {
                // NewValue must be a boxed float, since unboxing a boxed double or int here throws
                // InvalidCastException. Exact float equality is used, so a value that differs only
                // by rounding still counts as changed.
                if ((bounddata.Y != (float)e.NewValue))
                {
                    // Example: with a stored Y of 40, an event carrying 55 sets Top, and a later
                    // event carrying 40 clears it again.
                    boundchanged |= BoundChanged.Top;
                }
                else
                {
                    // The flag is tested before the XOR so the XOR can only clear it; on an unset
                    // flag the same XOR would set it instead. Every helper below uses this same
                    // guarded clear.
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
                    // Only a differing width or height marks the size as different; a matching
                    // value clears its flag but leaves the result false.
                    isSizeDifferent = true;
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
                    isSizeDifferent = true;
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
                // A Location event carries both coordinates and each axis is compared on its own:
                // with stored (10, 20) and new (10, 35), Left is cleared if set and Top is set.
                PointF location = (PointF)e.NewValue;
                if ((bounddata.X != location.X))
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

                if ((bounddata.Y != location.Y))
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
                // Size works like Location for Width and Height, and either dimension differing
                // makes the result true. With stored 100 by 30 and new 100 by 45, Width is cleared
                // if set, Height is set and true is returned.
                SizeF size = (SizeF)e.NewValue;
                if ((bounddata.Width != size.Width))
                {
                    boundchanged |= BoundChanged.Width;
                    isSizeDifferent = true;
                }
                else
                {
                    if ((boundchanged & BoundChanged.Width) == BoundChanged.Width)
                    {
                        boundchanged ^= BoundChanged.Width;
                    }
                }
                if ((bounddata.Height != size.Height))
                {
                    boundchanged |= BoundChanged.Height;
                    isSizeDifferent = true;
                }
                else
                {
                    if ((boundchanged & BoundChanged.Height) == BoundChanged.Height)
                    {
                        boundchanged ^= BoundChanged.Height;
                    }
                }
            }
            // Properties other than the six handled above leave the flags as they were and return
            // false.
            return isSizeDifferent;
        }

        /// <summary>
        /// Same set-or-clear rule as SetBoundChanged, applied to the text-format group: font,
        /// output format, alignment, word wrap and right-to-left.
        /// </summary>
        private static bool SetTextChanged(ref TextChanged textchanged, PropertyChangedArgs e, TextData textdata)
        {
            if (e.Property == Properties.TextFont)
            {
                if ((textdata.Font != (Font)e.NewValue))
                {
                    textchanged |= TextChanged.Font;
                }
                else
                {
                    if ((textchanged & TextChanged.Font) == TextChanged.Font)
                    {
                        textchanged ^= TextChanged.Font;
                    }
                }
            }
            else if (e.Property == Properties.OutputFormat)
            {
                // Strings compare by value, so an equal output format clears the flag even when it
                // is a different string instance; a null stored format and a non-null new one
                // count as different.
                if ((textdata.OutputFormat != (string)e.NewValue))
                {
                    textchanged |= TextChanged.OutputFormat;
                }
                else
                {
                    if ((textchanged & TextChanged.OutputFormat) == TextChanged.OutputFormat)
                    {
                        textchanged ^= TextChanged.OutputFormat;
                    }
                }
            }
            else if (e.Property == Properties.TextAlign)
            {
                if ((textdata.TextAlign != (ContentAlignment)e.NewValue))
                {
                    textchanged |= TextChanged.TextAlign;
                }
                else
                {
                    if ((textchanged & TextChanged.TextAlign) == TextChanged.TextAlign)
                    {
                        textchanged ^= TextChanged.TextAlign;
                    }
                }
            }
            else if (e.Property == Properties.WordWrap)
            {
                // WordWrap and RightToLeft are single bools, so the flag is simply set whenever
                // the new value is the opposite of the stored one.
                if ((textdata.WordWrap != (bool)e.NewValue))
                {
                    textchanged |= TextChanged.WordWrap;
                }
                else
                {
                    if ((textchanged & TextChanged.WordWrap) == TextChanged.WordWrap)
                    {
                        textchanged ^= TextChanged.WordWrap;
                    }
                }
            }
            else if (e.Property == Properties.RightToLeft)
            {
                if ((textdata.RightToLeft != (bool)e.NewValue))
                {
                    textchanged |= TextChanged.RightToLeft;
                }
                else
                {
                    if ((textchanged & TextChanged.RightToLeft) == TextChanged.RightToLeft)
                    {
                        textchanged ^= TextChanged.RightToLeft;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Tracks back and fore colour against the field's ColorData with the same set-or-clear
        /// rule; any other colour key is ignored.
        /// </summary>
        private static void SetColorChanged(ref ColorChanged colorchanged, PropertyChangedArgs e, ColorData colordata)
        {
            if (e.Property == Properties.BackColor)
            {
                // Color equality also compares how a colour was created, so a stored Color.Red and
                // a new Color.FromArgb(255, 0, 0) count as different and set the flag.
                if ((colordata.BackColor != (Color)e.NewValue))
                {
                    colorchanged |= ColorChanged.BackColor;
                }
                else
                {
                    if ((colorchanged & ColorChanged.BackColor) == ColorChanged.BackColor)
                    {
                        colorchanged ^= ColorChanged.BackColor;
                    }
                }
            }
            else if (e.Property == Properties.ForeColor)
            {
                if ((colordata.ForeColor != (Color)e.NewValue))
                {
                    colorchanged |= ColorChanged.ForeColor;
                }
                else
                {
                    if ((colorchanged & ColorChanged.ForeColor) == ColorChanged.ForeColor)
                    {
                        colorchanged ^= ColorChanged.ForeColor;
                    }
                }
            }
        }

        /// <summary>
        /// Style, colour and weight of a line field, compared against its LineData.
        /// </summary>
        private static void SetLineChanged(ref LineChanged linechanged, PropertyChangedArgs e, LineData linedata)
        {
            if (e.Property == Properties.LineStyle)
            {
                if ((linedata.LineStyle != (LineStyle)e.NewValue))
                {
                    linechanged |= LineChanged.LineStyle;
                }
                else
                {
                    if ((linechanged & LineChanged.LineStyle) == LineChanged.LineStyle)
                    {
                        linechanged ^= LineChanged.LineStyle;
                    }
                }
            }
            else if (e.Property == Properties.LineColor)
            {
                if ((linedata.LineColor != (Color)e.NewValue))
                {
                    linechanged |= LineChanged.LineColor;
                }
                else
                {
                    if ((linechanged & LineChanged.LineColor) == LineChanged.LineColor)
                    {
                        linechanged ^= LineChanged.LineColor;
                    }
                }
            }
            else if (e.Property == Properties.LineWeight)
            {
                // LineWeight must arrive as a boxed float, and the comparison is exact, so 1 and
                // 1.0001 count as different weights.
                if ((linedata.LineWeight != (float)e.NewValue))
                {
                    linechanged |= LineChanged.LineWeight;
                }
                else
                {
                    if ((linechanged & LineChanged.LineWeight) == LineChanged.LineWeight)
                    {
                        linechanged ^= LineChanged.LineWeight;
                    }
                }
            }
        }

        /// <summary>
        /// Tracks each endpoint coordinate separately, so moving only the end point (X2, Y2) leaves
        /// the X1 and Y1 flags as they were.
        /// </summary>
        private static void SetLineBaseChanged(ref LineBaseChanged linebasechanged, PropertyChangedArgs e, LineBaseData linebasedata)
        {
            if (e.Property == Properties.X1)
            {
                // Example: with a stored X1 of 0, an event carrying 12 sets X1, and a later event
                // carrying 0 clears it.
                if ((linebasedata.X1 != (float)e.NewValue))
                {
                    linebasechanged |= LineBaseChanged.X1;
                }
                else
                {
                    if ((linebasechanged & LineBaseChanged.X1) == LineBaseChanged.X1)
                    {
                        linebasechanged ^= LineBaseChanged.X1;
                    }
                }
            }
            else if (e.Property == Properties.Y1)
            {
                if ((linebasedata.Y1 != (float)e.NewValue))
                {
                    linebasechanged |= LineBaseChanged.Y1;
                }
                else
                {
                    if ((linebasechanged & LineBaseChanged.Y1) == LineBaseChanged.Y1)
                    {
                        linebasechanged ^= LineBaseChanged.Y1;
                    }
                }
            }
            else if (e.Property == Properties.X2)
            {
                if ((linebasedata.X2 != (float)e.NewValue))
                {
                    linebasechanged |= LineBaseChanged.X2;
                }
                else
                {
                    if ((linebasechanged & LineBaseChanged.X2) == LineBaseChanged.X2)
                    {
                        linebasechanged ^= LineBaseChanged.X2;
                    }
                }
            }
            else if (e.Property == Properties.Y2)
            {
                if ((linebasedata.Y2 != (float)e.NewValue))
                {
                    linebasechanged |= LineBaseChanged.Y2;
                }
                else
                {
                    if ((linebasechanged & LineBaseChanged.Y2) == LineBaseChanged.Y2)
                    {
                        linebasechanged ^= LineBaseChanged.Y2;
                    }
                }
            }
        }

        /// <summary>
        /// A picture's back colour is kept in its image data, so it is tracked here rather than by
        /// SetColorChanged.
        /// </summary>
        private static void SetImageChanged(ref ImageChanged imagechanged, PropertyChangedArgs e, ImageData imagedata)
        {
            if (e.Property == Properties.BackColor)
            {
                if ((imagedata.BackColor != (Color)e.NewValue))
                {
                    imagechanged |= ImageChanged.BackColor;
                }
                else
                {
                    if ((imagechanged & ImageChanged.BackColor) == ImageChanged.BackColor)
                    {
                        imagechanged ^= ImageChanged.BackColor;
                    }
                }
            }
            else if (e.Property == Properties.PictureAlignment)
            {
                if ((imagedata.PictureAlignment != (PictureAlignment)e.NewValue))
                {
                    imagechanged |= ImageChanged.PictureAlignment;
                }
                else
                {
                    if ((imagechanged & ImageChanged.PictureAlignment) == ImageChanged.PictureAlignment)
                    {
                        imagechanged ^= ImageChanged.PictureAlignment;
                    }
                }
            }
            else if (e.Property == Properties.SizeMode)
            {
                if ((imagedata.SizeMode != (SizeMode)e.NewValue))
                {
                    imagechanged |= ImageChanged.SizeMode;
                }
                else
                {
                    if ((imagechanged & ImageChanged.SizeMode) == ImageChanged.SizeMode)
                    {
                        imagechanged ^= ImageChanged.SizeMode;
                    }
                }
            }
        }

        /// <summary>
        /// Same checks as SetLineChanged plus ShapeStyle, but against ShapeData and into the
        /// shape's own flag set.
        /// </summary>
        private static void SetShapeChanged(ref ShapeChanged shapechanged, PropertyChangedArgs e, ShapeData shapedata)
        {
            if (e.Property == Properties.LineStyle)
            {
                if ((shapedata.LineStyle != (LineStyle)e.NewValue))
                {
                    shapechanged |= ShapeChanged.LineStyle;
                }
                else
                {
                    if ((shapechanged & ShapeChanged.LineStyle) == ShapeChanged.LineStyle)
                    {
                        shapechanged ^= ShapeChanged.LineStyle;
                    }
                }
            }
            else if (e.Property == Properties.LineColor)
            {
                if ((shapedata.LineColor != (Color)e.NewValue))
                {
                    shapechanged |= ShapeChanged.LineColor;
                }
                else
                {
                    if ((shapechanged & ShapeChanged.LineColor) == ShapeChanged.LineColor)
                    {
                        shapechanged ^= ShapeChanged.LineColor;
                    }
                }
            }
            else if (e.Property == Properties.LineWeight)
            {
                if ((shapedata.LineWeight != (float)e.NewValue))
                {
                    shapechanged |= ShapeChanged.LineWeight;
                }
                else
                {
                    if ((shapechanged & ShapeChanged.LineWeight) == ShapeChanged.LineWeight)
                    {
                        shapechanged ^= ShapeChanged.LineWeight;
                    }
                }
            }
            else if (e.Property == Properties.ShapeStyle)
            {
                if ((shapedata.ShapeStyle != (ShapeStyle)e.NewValue))
                {
                    shapechanged |= ShapeChanged.ShapeStyle;
                }
                else
                {
                    if ((shapechanged & ShapeChanged.ShapeStyle) == ShapeChanged.ShapeStyle)
                    {
                        shapechanged ^= ShapeChanged.ShapeStyle;
                    }
                }
            }
        }

        /// <summary>
        /// Line style, colour and weight for cross-section controls, with the same set-or-clear
        /// rule; other keys are ignored.
        /// </summary>
        private static void SetCrossSectionChanged(ref CrossSectionChanged csChanged, PropertyChangedArgs e, CrossSectionData csData)
        {
            if (e.Property == Properties.LineStyle)
            {
                if ((csData.LineStyle != (LineStyle)e.NewValue))
                {
                    csChanged |= CrossSectionChanged.LineStyle;
                }
                else
                {
                    if ((csChanged & CrossSectionChanged.LineStyle) == CrossSectionChanged.LineStyle)
                    {
                        csChanged ^= CrossSectionChanged.LineStyle;
                    }
                }
            }
            else if (e.Property == Properties.LineColor)
            {
                if ((csData.LineColor != (Color)e.NewValue))
                {
                    csChanged |= CrossSectionChanged.LineColor;
                }
                else
                {
                    if ((csChanged & CrossSectionChanged.LineColor) == CrossSectionChanged.LineColor)
                    {
                        csChanged ^= CrossSectionChanged.LineColor;
                    }
                }
            }
            else if (e.Property == Properties.LineWeight)
            {
                if ((csData.LineWeight != (float)e.NewValue))
                {
                    csChanged |= CrossSectionChanged.LineWeight;
                }
                else
                {
                    if ((csChanged & CrossSectionChanged.LineWeight) == CrossSectionChanged.LineWeight)
                    {
                        csChanged ^= CrossSectionChanged.LineWeight;
                    }
                }
            }
        }

        #region obtaDexCheckBoxRegion

        /// <summary>
        /// Unlike the other helpers it takes no event: it compares the control's current check and
        /// caption rectangles with those held in CheckData, so it can run after any change that may
        /// have moved them. RectangleF equality compares all four values, so a rectangle shifted or
        /// resized by one unit sets its flag.
        /// </summary>
        private static void SetCheckLayoutChanged(ref CheckChanged checkchanged, CheckData checkdata, RectangleF checkbound, RectangleF stringbound)
        {
            if (checkdata.CheckBound != checkbound)
            {
                checkchanged |= CheckChanged.CheckBound;
            }
            else
            {
                if ((checkchanged & CheckChanged.CheckBound) == CheckChanged.CheckBound)
                {
                    checkchanged ^= CheckChanged.CheckBound;
                }
            }

            if (checkdata.StringBound != stringbound)
            {
                checkchanged |= CheckChanged.StringBound;
            }
            else
            {
                if ((checkchanged & CheckChanged.StringBound) == CheckChanged.StringBound)
                {
                    checkchanged ^= CheckChanged.StringBound;
                }
            }
        }

        /// <summary>
        /// Only the Text key is handled; for other Check-typed keys no text flag changes, although
        /// the caller has already re-evaluated the layout flags.
        /// </summary>
        private static void SetCheckTextChanged(ref CheckChanged checkchanged, PropertyChangedArgs e, CheckData checkdata)
        {
            if (e.Property == Properties.Text)
            {
                if ((checkdata.Text != (string)e.NewValue))
                {
                    checkchanged |= CheckChanged.Text;
                }
                else
                {
                    if ((checkchanged & CheckChanged.Text) == CheckChanged.Text)
                    {
                        checkchanged ^= CheckChanged.Text;
                    }
                }
            }
        }

        #endregion obtaDexCheckBoxRegion

        #region BarcodeFieldRegion

        /// <summary>
        /// Tracks the barcode's base settings: auto size, symbology, orientation, unit and the two
        /// resolutions, each with its own flag.
        /// </summary>
        private static void SetBarBaseChanged(ref BarBaseChanged barBaseChanged, PropertyChangedArgs e, BarBaseData barBaseData)
        {
            if (e.Property == Properties.AutoSize)
            {
                if ((barBaseData.AutoSize != (bool)e.NewValue))
                {
                    barBaseChanged |= BarBaseChanged.AutoSize;
                }
                else
                {
                    if ((barBaseChanged & BarBaseChanged.AutoSize) == BarBaseChanged.AutoSize)
                    {
                        barBaseChanged ^= BarBaseChanged.AutoSize;
                    }
                }
            }
            else if (e.Property == Properties.BarcodeType)
            {
                if ((barBaseData.BarcodeType != (DataReports.Barcodes.BarCodeType)e.NewValue))
                {
                    barBaseChanged |= BarBaseChanged.BarcodeType;
                }
                else
                {
                    if ((barBaseChanged & BarBaseChanged.BarcodeType) == BarBaseChanged.BarcodeType)
                    {
                        barBaseChanged ^= BarBaseChanged.BarcodeType;
                    }
                }
            }
            else if (e.Property == Properties.Orientation)
            {
                if ((barBaseData.Orientation != (DataReports.Barcodes.Orientation)e.NewValue))
                {
                    barBaseChanged |= BarBaseChanged.Orientation;
                }
                else
                {
                    if ((barBaseChanged & BarBaseChanged.Orientation) == BarBaseChanged.Orientation)
                    {
                        barBaseChanged ^= BarBaseChanged.Orientation;
                    }
                }
            }
            else if (e.Property == Properties.Unit)
            {
                // Unit is a System.Drawing.GraphicsUnit, so a Unit event must carry a boxed value
                // of that enum for the cast to succeed.
                if ((barBaseData.Unit != (GraphicsUnit)e.NewValue))
                {
                    barBaseChanged |= BarBaseChanged.Unit;
                }
                else
                {
                    if ((barBaseChanged & BarBaseChanged.Unit) == BarBaseChanged.Unit)
                    {
                        barBaseChanged ^= BarBaseChanged.Unit;
                    }
                }
            }
            else if (e.Property == Properties.DpiX)
            {
                // DpiX and DpiY are compared as exact floats, so 96 and 96.5 count as different
                // while an event repeating 96 clears a set flag.
                if ((barBaseData.DpiX != (float)e.NewValue))
                {
                    barBaseChanged |= BarBaseChanged.DpiX;
                }
                else
                {
                    if ((barBaseChanged & BarBaseChanged.DpiX) == BarBaseChanged.DpiX)
                    {
                        barBaseChanged ^= BarBaseChanged.DpiX;
                    }
                }
            }
            else if (e.Property == Properties.DpiY)
            {
                if ((barBaseData.DpiY != (float)e.NewValue))
                {
                    barBaseChanged |= BarBaseChanged.DpiY;
                }
                else
                {
                    if ((barBaseChanged & BarBaseChanged.DpiY) == BarBaseChanged.DpiY)
                    {
                        barBaseChanged ^= BarBaseChanged.DpiY;
                    }
                }
            }
        }

        /// <summary>
        /// Caption settings: alignment, font, spacing and type. The CaptionAlignment key read as a
        /// float by SetBarChanged is read here as a TextAlignment, which works only because
        /// OnBarcodeFieldChanged has already split the two by e.Type.
        /// </summary>
        private static void SetBarCapChanged(ref BarCapChanged barCapChanged, PropertyChangedArgs e, BarCapData barCapData)
        {
            if (e.Property == Properties.CaptionAlignment)
            {
                if ((barCapData.CaptionAlignment != (DataReports.Barcodes.TextAlignment)e.NewValue))
                {
                    barCapChanged |= BarCapChanged.CaptionAlignment;
                }
                else
                {
                    if ((barCapChanged & BarCapChanged.CaptionAlignment) == BarCapChanged.CaptionAlignment)
                    {
                        barCapChanged ^= BarCapChanged.CaptionAlignment;
                    }
                }
            }
            else if (e.Property == Properties.CaptionFont)
            {
                if ((barCapData.CaptionFont != (Font)e.NewValue))
                {
                    barCapChanged |= BarCapChanged.CaptionFont;
                }
                else
                {
                    if ((barCapChanged & BarCapChanged.CaptionFont) == BarCapChanged.CaptionFont)
                    {
                        barCapChanged ^= BarCapChanged.CaptionFont;
                    }
                }
            }
            else if (e.Property == Properties.CaptionSpace)
            {
                if ((barCapData.CaptionSpace != (float)e.NewValue))
                {
                    barCapChanged |= BarCapChanged.CaptionSpace;
                }
                else
                {
                    if ((barCapChanged & BarCapChanged.CaptionSpace) == BarCapChanged.CaptionSpace)
                    {
                        barCapChanged ^= BarCapChanged.CaptionSpace;
                    }
                }
            }
            else if (e.Property == Properties.CaptionType)
            {
                if ((barCapData.CaptionType != (DataReports.Barcodes.CaptionType)e.NewValue))
                {
                    barCapChanged |= BarCapChanged.CaptionType;
                }
                else
                {
                    if ((barCapChanged & BarCapChanged.CaptionType) == BarCapChanged.CaptionType)
                    {
                        barCapChanged ^= BarCapChanged.CaptionType;
                    }
                }
            }
        }

        /// <summary>
        /// Symbol settings: bar height, checksum options, start/stop pair, module width and
        /// wide-to-narrow ratio, each compared against BarData with the set-or-clear rule.
        /// </summary>
        private static void SetBarChanged(ref BarChanged barChanged, PropertyChangedArgs e, BarData barData)
        {
            if (e.Property == Properties.CaptionAlignment)
            {
                // obtaDexBarcode.BarHeight announces its change under the CaptionAlignment key with
                // the Bar type (there is no BarHeight key); a CaptionAlignment change comes with the
                // BarCap type and never reaches here, so the new value is always a float.
                if ((barData.BarHeight != (float)e.NewValue))
                {
                    barChanged |= BarChanged.BarHeight;
                }
                else
                {
                    if ((barChanged & BarChanged.BarHeight) == BarChanged.BarHeight)
                    {
                        barChanged ^= BarChanged.BarHeight;
                    }
                }
            }
            else if (e.Property == Properties.Code11CheckSumType)
            {
                if ((barData.Code11CheckSumType != (DataReports.Barcodes.Code11CheckSum)e.NewValue))
                {
                    barChanged |= BarChanged.Code11CheckSumType;
                }
                else
                {
                    if ((barChanged & BarChanged.Code11CheckSumType) == BarChanged.Code11CheckSumType)
                    {
                        barChanged ^= BarChanged.Code11CheckSumType;
                    }
                }
            }
            else if (e.Property == Properties.EnableCheckSum)
            {
                if ((barData.EnableCheckSum != (bool)e.NewValue))
                {
                    barChanged |= BarChanged.EnableCheckSum;
                }
                else
                {
                    if ((barChanged & BarChanged.EnableCheckSum) == BarChanged.EnableCheckSum)
                    {
                        barChanged ^= BarChanged.EnableCheckSum;
                    }
                }
            }
            else if (e.Property == Properties.FNC1Substitute)
            {
                // Strings compare by value, so setting FNC1Substitute back to an equal string
                // clears the flag; a null and a non-null value count as different.
                if ((barData.FNC1Substitute != (string)e.NewValue))
                {
                    barChanged |= BarChanged.FNC1Substitute;
                }
                else
                {
                    if ((barChanged & BarChanged.FNC1Substitute) == BarChanged.FNC1Substitute)
                    {
                        barChanged ^= BarChanged.FNC1Substitute;
                    }
                }
            }
            else if (e.Property == Properties.Module)
            {
                if ((barData.Module != (float)e.NewValue))
                {
                    barChanged |= BarChanged.Module;
                }
                else
                {
                    if ((barChanged & BarChanged.Module) == BarChanged.Module)
                    {
                        barChanged ^= BarChanged.Module;
                    }
                }
            }
            else if (e.Property == Properties.MSICheckSumType)
            {
                if ((barData.MSICheckSumType != (DataReports.Barcodes.MSICheckSum)e.NewValue))
                {
                    barChanged |= BarChanged.MSICheckSumType;
                }
                else
                {
                    if ((barChanged & BarChanged.MSICheckSumType) == BarChanged.MSICheckSumType)
                    {
                        barChanged ^= BarChanged.MSICheckSumType;
                    }
                }
            }
            else if (e.Property == Properties.StartStopPair)
            {
                if ((barData.StartStopPair != (DataReports.Barcodes.CodaBarStartStopPair)e.NewValue))
                {
                    barChanged |= BarChanged.StartStopPair;
                }
                else
                {
                    if ((barChanged & BarChanged.StartStopPair) == BarChanged.StartStopPair)
                    {
                        barChanged ^= BarChanged.StartStopPair;
                    }
                }
            }
            else if (e.Property == Properties.WideNarrowRatio)
            {
                // Exact float comparison: a stored ratio of 2.5 and a new 2.5 match and clear the
                // flag, while 2.5 against 3 sets it.
                if ((barData.WideNarrowRatio != (float)e.NewValue))
                {
                    barChanged |= BarChanged.WideNarrowRatio;
                }
                else
                {
                    if ((barChanged & BarChanged.WideNarrowRatio) == BarChanged.WideNarrowRatio)
                    {
                        barChanged ^= BarChanged.WideNarrowRatio;
                    }
                }
            }
        }

        /// <summary>
        /// Settings of the code text drawn with the bars: alignment, symbol mode, font, spacing and
        /// visibility.
        /// </summary>
        private static void SetBarTextChanged(ref BarTextChanged barTextChanged, PropertyChangedArgs e, BarTextData barTextData)
        {
            if (e.Property == Properties.CodeTextAlignment)
            {
                if ((barTextData.CodeTextAlignment != (DataReports.Barcodes.TextAlignment)e.NewValue))
                {
                    barTextChanged |= BarTextChanged.CodeTextAlignment;
                }
                else
                {
                    if ((barTextChanged & BarTextChanged.CodeTextAlignment) == BarTextChanged.CodeTextAlignment)
                    {
                        barTextChanged ^= BarTextChanged.CodeTextAlignment;
                    }
                }
            }
            else if (e.Property == Properties.CodeTextAsSymbol)
            {
                if ((barTextData.CodeTextAsSymbol != (bool)e.NewValue))
                {
                    barTextChanged |= BarTextChanged.CodeTextAsSymbol;
                }
                else
                {
                    if ((barTextChanged & BarTextChanged.CodeTextAsSymbol) == BarTextChanged.CodeTextAsSymbol)
                    {
                        barTextChanged ^= BarTextChanged.CodeTextAsSymbol;
                    }
                }
            }
            else if (e.Property == Properties.CodeTextFont)
            {
                if ((barTextData.CodeTextFont != (Font)e.NewValue))
                {
                    barTextChanged |= BarTextChanged.CodeTextFont;
                }
                else
                {
                    if ((barTextChanged & BarTextChanged.CodeTextFont) == BarTextChanged.CodeTextFont)
                    {
                        barTextChanged ^= BarTextChanged.CodeTextFont;
                    }
                }
            }
            else if (e.Property == Properties.CodeTextSpace)
            {
                if ((barTextData.CodeTextSpace != (float)e.NewValue))
                {
                    barTextChanged |= BarTextChanged.CodeTextSpace;
                }
                else
                {
                    if ((barTextChanged & BarTextChanged.CodeTextSpace) == BarTextChanged.CodeTextSpace)
                    {
                        barTextChanged ^= BarTextChanged.CodeTextSpace;
                    }
                }
            }
            else if (e.Property == Properties.CodeTextVisible)
            {
                // CodeTextVisible is a bool, so toggling visibility off and back on leaves the
                // flag cleared.
                if ((barTextData.CodeTextVisible != (bool)e.NewValue))
                {
                    barTextChanged |= BarTextChanged.CodeTextVisible;
                }
                else
                {
                    if ((barTextChanged & BarTextChanged.CodeTextVisible) == BarTextChanged.CodeTextVisible)
                    {
                        barTextChanged ^= BarTextChanged.CodeTextVisible;
                    }
                }
            }
        }

        /// <summary>
        /// Tracks the UPC supplement, its text and its left padding against BarUPCData.
        /// </summary>
        private static void SetBarUPCChanged(ref BarUPCChanged barUPCChanged, PropertyChangedArgs e, BarUPCData barUPCData)
        {
            // obtaDexBarcode.UPCSupplement announces its change under the CodeTextAlignment key
            // with the BarUPC type (there is no UPCSupplement key); a CodeTextAlignment change comes
            // with the BarText type and never reaches here.
            if (e.Property == Properties.CodeTextAlignment)
            {
                if ((barUPCData.UPC != (DataReports.Barcodes.UPCSupplement)e.NewValue))
                {
                    barUPCChanged |= BarUPCChanged.UPC;
                }
                else
                {
                    if ((barUPCChanged & BarUPCChanged.UPC) == BarUPCChanged.UPC)
                    {
                        barUPCChanged ^= BarUPCChanged.UPC;
                    }
                }
            }
            else if (e.Property == Properties.UPCText)
            {
                // A null stored UPCText and a non-null new value count as different; two nulls
                // match and clear the flag.
                if ((barUPCData.UPCText != (string)e.NewValue))
                {
                    barUPCChanged |= BarUPCChanged.UPCText;
                }
                else
                {
                    if ((barUPCChanged & BarUPCChanged.UPCText) == BarUPCChanged.UPCText)
                    {
                        barUPCChanged ^= BarUPCChanged.UPCText;
                    }
                }
            }
            else if (e.Property == Properties.UPCLeftPad)
            {
                if ((barUPCData.UPCLeftPad != (float)e.NewValue))
                {
                    barUPCChanged |= BarUPCChanged.UPCLeftPad;
                }
                else
                {
                    if ((barUPCChanged & BarUPCChanged.UPCLeftPad) == BarUPCChanged.UPCLeftPad)
                    {
                        barUPCChanged ^= BarUPCChanged.UPCLeftPad;
                    }
                }
            }
        }

        /// <summary>
        /// Four barcode margins, each with its own flag. Properties.Top and Left are the same keys
        /// SetBoundChanged reads, but here they are compared with MarginData.
        /// </summary>
        private static void SetMarginChanged(ref MarginChanged marginChanged, PropertyChangedArgs e, MarginData marginData)
        {
            if (e.Property == Properties.Top)
            {
                // Example: with a stored top margin of 5, an event carrying 8 sets Top, and one
                // carrying 5 clears it again.
                if ((marginData.Top != (float)e.NewValue))
                {
                    marginChanged |= MarginChanged.Top;
                }
                else
                {
                    if ((marginChanged & MarginChanged.Top) == MarginChanged.Top)
                    {
                        marginChanged ^= MarginChanged.Top;
                    }
                }
            }
            else if (e.Property == Properties.Bottom)
            {
                if ((marginData.Bottom != (float)e.NewValue))
                {
                    marginChanged |= MarginChanged.Bottom;
                }
                else
                {
                    if ((marginChanged & MarginChanged.Bottom) == MarginChanged.Bottom)
                    {
                        marginChanged ^= MarginChanged.Bottom;
                    }
                }
            }
            else if (e.Property == Properties.Right)
            {
                if ((marginData.Right != (float)e.NewValue))
                {
                    marginChanged |= MarginChanged.Right;
                }
                else
                {
                    if ((marginChanged & MarginChanged.Right) == MarginChanged.Right)
                    {
                        marginChanged ^= MarginChanged.Right;
                    }
                }
            }
            else if (e.Property == Properties.Left)
            {
                if ((marginData.Left != (float)e.NewValue))
                {
                    marginChanged |= MarginChanged.Left;
                }
                else
                {
                    if ((marginChanged & MarginChanged.Left) == MarginChanged.Left)
                    {
                        marginChanged ^= MarginChanged.Left;
                    }
                }
            }
        }

        #endregion BarcodeFieldRegion

        #endregion Private Methods
    }
}
