/*
 * Turns a barcode control into a page field that can be copied per column, sized and drawn. The
 * constructor builds a template from the control. GetNew then makes a field for each column,
 * rebuilding each settings group from the control only when its change flag in PropertiesChanged
 * is set and otherwise reusing the template's value. GetBarcodeGraphics turns those settings into
 * a BarcodeGraphics object for the chosen symbology, which sizeField uses to measure auto-sized
 * fields and Render uses to paint a bitmap. The private _measured flag keeps sizeField from
 * measuring the same field twice.
 */
namespace DataReports
{
    using DataReports.Barcodes;
    using System.Drawing;

    internal class BarcodeField : PageField
    {
        /// <summary>
        /// GetBarcodeGraphics reads each of these settings groups. GetNew and Clone carry them over
        /// from the template unless the matching change flag is set.
        /// </summary>
        internal ColorData colorData;
        internal BarBaseData barBaseData;
        internal BarCapData barCapData;
        internal BarData barData;
        internal BarTextData barTextData;
        internal BarUPCData barUPCData;
        internal MarginData marginData;
        /// <summary>
        /// The text that is encoded. GetNew reads it again from the control for every column, and
        /// both Render and sizeField pass it to the barcode renderer.
        /// </summary>
        internal string codeText;
        /// <summary>
        /// GetNew takes this from the control, and GetBarcodeGraphics copies it into
        /// BarcodeGraphics.CaptionText.
        /// </summary>
        internal string captionText;
        /// <summary>
        /// sizeField sets this before its first measurement, so later calls on the same field keep
        /// the bounds already set, even when that measurement returned a zero size.
        /// </summary>
        private bool _measured;
        /// <summary>
        /// The template and every field built from it share this object, and GetNew reads the
        /// control through it.
        /// </summary>
        internal BarcodeInfo Info;
        /// <summary>
        /// A single Graphics shared by every BarcodeField and created once in the static
        /// constructor; sizeField measures against it in inches instead of against the page being
        /// drawn.
        /// </summary>
        private static Graphics measureGraphics;

        static BarcodeField()
        {
            measureGraphics = Helper.CreateGraphics();
        }

        internal BarcodeField()
        {
        }

        internal BarcodeField(ref obtaDexControl c)
            : base(ref c)
        {
            // The direct cast throws InvalidCastException for any control that is not a barcode,
            // so only barcode controls may reach this constructor.
            obtaDexBarcode barcode = (obtaDexBarcode) c;
            this.colorData = new ColorData(barcode.ForeColor, barcode.BackColor);
            this.barBaseData = new BarBaseData(ref barcode);
            this.barCapData = new BarCapData(ref barcode);
            this.barData = new BarData(ref barcode);
            this.barTextData = new BarTextData(ref barcode);
            this.barUPCData = new BarUPCData(ref barcode);
            this.marginData = new MarginData(barcode.TopMargin, barcode.BottomMargin, barcode.RightMargin, barcode.LeftMargin);
            this._measured = false;
            // The back reference lets the shared info reach the field it was built from.
            this.Info = new BarcodeInfo(ref barcode);
            this.Info.template = this;
        }

        internal static BarcodeField Clone(ref BarcodeField bcField)
        {
            // _measured is copied, so a clone of a field that was already sized is not measured
            // again.
            return new BarcodeField { colIdx = bcField.colIdx, control = bcField.control, bounddata = BoundData.Clone(ref bcField.bounddata), visible = bcField.visible, border = bcField.border, codeText = bcField.codeText, captionText = bcField.captionText, Info = bcField.Info, colorData = bcField.colorData, barBaseData = bcField.barBaseData, barCapData = bcField.barCapData, barData = bcField.barData, barTextData = bcField.barTextData, barUPCData = bcField.barUPCData, marginData = bcField.marginData, _measured = bcField._measured, SplitInfo = bcField.SplitInfo };
        }

        /// <summary>
        /// Builds the field for one column from the template in mPField.barField and the change
        /// flags in mPField.propertieschanged.
        /// </summary>
        internal static BarcodeField GetNew(ref mainPageField mPField, int colIdx)
        {
            BarcodeField barField = mPField.barField;
            PropertiesChanged propertieschanged = mPField.propertieschanged;
            obtaDexBarcode barcode = barField.Info.Barcode;
            // Bounds come from the control when they changed. Otherwise column 0 or a negative
            // index uses the template's bounds, and later columns take
            // mPField.colBoundData[colIdx], falling back to the template's bounds when that array
            // is null. For example, colIdx 2 with no bound change and a filled colBoundData gives
            // colBoundData[2]. The new field starts with _measured false, so sizeField measures it
            // once.
            BarcodeField f = new BarcodeField {
                colIdx = colIdx,
                control = barField.control,
                visible = barcode.Visible,
                border = barcode.Border,
                codeText = barcode.CodeText,
                captionText = barcode.CaptionText,
                Info = barField.Info,
                _measured = false,
                bounddata = (propertieschanged.Bound != ChangeStatus.None) ? new BoundData(barcode.Left, barcode.Top, barcode.Width, barcode.Height, true) : ((colIdx <= 0) ? barField.bounddata : ((mPField.colBoundData != null) ? mPField.colBoundData[colIdx] : barField.bounddata)),
                colorData = (propertieschanged.Color != ChangeStatus.None) ? new ColorData(barcode.ForeColor, barcode.BackColor) : barField.colorData,
                barData = (propertieschanged.Bar != ChangeStatus.None) ? new BarData(ref barcode) : barField.barData,
                barBaseData = (propertieschanged.BarBase != ChangeStatus.None) ? new BarBaseData(ref barcode) : barField.barBaseData,
                barCapData = (propertieschanged.BarCap != ChangeStatus.None) ? new BarCapData(ref barcode) : barField.barCapData,
                barTextData = (propertieschanged.BarText != ChangeStatus.None) ? new BarTextData(ref barcode) : barField.barTextData,
                barUPCData = (propertieschanged.BarUPC != ChangeStatus.None) ? new BarUPCData(ref barcode) : barField.barUPCData,
                marginData = (propertieschanged.Margin != ChangeStatus.None) ? new MarginData(barcode.TopMargin, barcode.BottomMargin, barcode.RightMargin, barcode.LeftMargin) : barField.marginData
            };
            return f;
        }

        /// <summary>
        /// Maps the symbology to its BarcodeGraphics subclass and copies only the settings that
        /// subclass takes, then applies the shared text, caption, margin, colour and bar settings.
        /// A type not listed in the switch leaves the result null, and Render and sizeField then
        /// skip the barcode. Each call builds a new object.
        /// </summary>
        internal static BarcodeGraphics GetBarcodeGraphics(BarcodeField bc)
        {
            Barcodes.BarCodeType barcodeType = bc.barBaseData.BarcodeType;
            BarcodeGraphics barcodeGraphics = null;
            BarBaseData barBaseData = bc.barBaseData;
            BarData barData = bc.barData;
            BarCapData barCapData = bc.barCapData;
            BarTextData barTextData = bc.barTextData;
            BarUPCData barUPCData = bc.barUPCData;
            MarginData marginData = bc.marginData;
            switch (barcodeType)
            {
                // Codabar, Code39, Code39Extended, Industrial2of5 and Interleaved2of5 take the
                // wide-to-narrow ratio. Codabar also takes its start/stop pair.
                case Barcodes.BarCodeType.Codabar:
                {
                    CodaBarGraphics codaBar = new CodaBarGraphics();
                    codaBar.StartStopPair = barData.StartStopPair;
                    codaBar.WideNarrowRatio = barData.WideNarrowRatio;
                    barcodeGraphics = codaBar;
                    break;
                }
                case Barcodes.BarCodeType.Code11:
                {
                    Code11Graphics code11 = new Code11Graphics();
                    code11.CheckSum = barData.Code11CheckSumType;
                    barcodeGraphics = code11;
                    break;
                }
                case Barcodes.BarCodeType.Code128:
                    barcodeGraphics = new Code128Graphics();
                    break;

                case Barcodes.BarCodeType.Code39:
                {
                    Code39Graphics code39 = new Code39Graphics();
                    code39.WideNarrowRatio = barData.WideNarrowRatio;
                    barcodeGraphics = code39;
                    break;
                }
                case Barcodes.BarCodeType.Code39Extended:
                {
                    Code39ExtendedGraphics code39Extended = new Code39ExtendedGraphics();
                    code39Extended.WideNarrowRatio = barData.WideNarrowRatio;
                    barcodeGraphics = code39Extended;
                    break;
                }
                case Barcodes.BarCodeType.Code93:
                    barcodeGraphics = new Code93Graphics();
                    break;

                case Barcodes.BarCodeType.Code93Extended:
                    barcodeGraphics = new Code93ExtendedGraphics();
                    break;

                case Barcodes.BarCodeType.EAN128:
                {
                    EAN128Graphics ean128 = new EAN128Graphics();
                    ean128.FNC1Substitute = barData.FNC1Substitute;
                    barcodeGraphics = ean128;
                    break;
                }
                // EAN13, EAN8, UPCA and UPCE all take the same supplement, supplement text and
                // left pad from barUPCData.
                case Barcodes.BarCodeType.EAN13:
                {
                    EAN13Graphics ean13 = new EAN13Graphics();
                    ean13.SupplementLeftPad = barUPCData.UPCLeftPad;
                    ean13.UPCSupplement = barUPCData.UPC;
                    ean13.UPCSupplementText = barUPCData.UPCText;
                    barcodeGraphics = ean13;
                    break;
                }
                case Barcodes.BarCodeType.EAN8:
                {
                    EAN8Graphics ean8 = new EAN8Graphics();
                    ean8.SupplementLeftPad = barUPCData.UPCLeftPad;
                    ean8.UPCSupplement = barUPCData.UPC;
                    ean8.UPCSupplementText = barUPCData.UPCText;
                    barcodeGraphics = ean8;
                    break;
                }
                case Barcodes.BarCodeType.Industrial2of5:
                {
                    Industrial2of5Graphics industrial2of5 = new Industrial2of5Graphics();
                    industrial2of5.WideNarrowRatio = barData.WideNarrowRatio;
                    barcodeGraphics = industrial2of5;
                    break;
                }
                case Barcodes.BarCodeType.Interleaved2of5:
                {
                    Interleaved2of5Graphics interleaved2of5 = new Interleaved2of5Graphics();
                    interleaved2of5.WideNarrowRatio = barData.WideNarrowRatio;
                    barcodeGraphics = interleaved2of5;
                    break;
                }
                case Barcodes.BarCodeType.Matrix2of5:
                    barcodeGraphics = new Matrix2of5Graphics();
                    break;

                case Barcodes.BarCodeType.MSI:
                {
                    MSIGraphics msi = new MSIGraphics();
                    msi.CheckSumType = barData.MSICheckSumType;
                    barcodeGraphics = msi;
                    break;
                }
                case Barcodes.BarCodeType.PostNet:
                    barcodeGraphics = new PostNetGraphics();
                    break;

                case Barcodes.BarCodeType.UPCA:
                {
                    UPCAGraphics upca = new UPCAGraphics();
                    upca.SupplementLeftPad = barUPCData.UPCLeftPad;
                    upca.UPCSupplement = barUPCData.UPC;
                    upca.UPCSupplementText = barUPCData.UPCText;
                    barcodeGraphics = upca;
                    break;
                }
                case Barcodes.BarCodeType.UPCE:
                {
                    UPCEGraphics upce = new UPCEGraphics();
                    upce.SupplementLeftPad = barUPCData.UPCLeftPad;
                    upce.UPCSupplement = barUPCData.UPC;
                    upce.UPCSupplementText = barUPCData.UPCText;
                    barcodeGraphics = upce;
                    break;
                }
            }
            // These settings apply to every symbology and run only when a case above matched.
            if (barcodeGraphics != null)
            {
                barcodeGraphics.CodeTextVisible = barTextData.CodeTextVisible;
                barcodeGraphics.CodeTextSpace = barTextData.CodeTextSpace;
                barcodeGraphics.CodeTextAsSymbol = barTextData.CodeTextAsSymbol;
                barcodeGraphics.CodeTextFont = barTextData.CodeTextFont;
                barcodeGraphics.CodeTextAlignment = barTextData.CodeTextAlignment;
                barcodeGraphics.CaptionText = bc.captionText;
                barcodeGraphics.CaptionSpace = barCapData.CaptionSpace;
                barcodeGraphics.CaptionAlignment = barCapData.CaptionAlignment;
                barcodeGraphics.CaptionType = barCapData.CaptionType;
                barcodeGraphics.CaptionFont = barCapData.CaptionFont;
                barcodeGraphics.TopMargin = marginData.Top;
                barcodeGraphics.BottomMargin = marginData.Bottom;
                barcodeGraphics.RightMargin = marginData.Right;
                barcodeGraphics.LeftMargin = marginData.Left;
                barcodeGraphics.BackColor = bc.colorData.BackColor;
                barcodeGraphics.ForeColor = bc.colorData.ForeColor;
                barcodeGraphics.Orientation = barBaseData.Orientation;
                barcodeGraphics.EnableCheckSum = barData.EnableCheckSum;
                barcodeGraphics.BarHeight = barData.BarHeight;
                barcodeGraphics.Module = barData.Module;
                barcodeGraphics.Unit = barBaseData.Unit;
            }
            return barcodeGraphics;
        }

        /// <summary>
        /// Draws the barcode as a bitmap made at the barcode's own DPI, then draws the border
        /// around bound.
        /// </summary>
        internal static void Render(Graphics g, BarcodeField bcField, RectangleF bound)
        {
            Region clip = g.Clip;
            try
            {
                BarcodeGraphics barcodeGraphics = GetBarcodeGraphics(bcField);
                if (barcodeGraphics != null)
                {
                    float dpiX = bcField.barBaseData.DpiX;
                    float dpiY = bcField.barBaseData.DpiY;
                    Bitmap image = barcodeGraphics.SaveAsBitmap(bcField.codeText, dpiX, dpiY);
                    if (image != null)
                    {
                        // Bitmap pixels divided by the DPI give inches. In Display units this is
                        // multiplied by 96, in any other page unit it stays in inches, and
                        // ScaleToDpi then adjusts it. For example, 300 pixels at a DpiX of 300 is
                        // 1 inch, or 96 before ScaleToDpi when PageUnit is Display.
                        float width = obtaDexGraphics.ScaleToDpi((image.Width / dpiX) * ((g.PageUnit == GraphicsUnit.Display) ? 96 : 1));
                        float height = obtaDexGraphics.ScaleToDpi((image.Height / dpiY) * ((g.PageUnit == GraphicsUnit.Display) ? 96 : 1));
                        // bound is a copy, so resizing it here only changes the rectangle the
                        // border is drawn in at the end, which then matches the image.
                        if (bcField.barBaseData.AutoSize)
                        {
                            bound.Width = width;
                            bound.Height = height;
                            g.DrawImage(image, bound.X, bound.Y, width, height);
                        }
                        else
                        {
                            // Without auto size the image is scaled down to fit only along the bar
                            // direction: width for 0 and 180 degrees, height for the rotated
                            // orientations. The other dimension is drawn at its natural size.
                            if ((barcodeGraphics.Orientation == Barcodes.Orientation.Angle0) || (barcodeGraphics.Orientation == Barcodes.Orientation.Angle180))
                            {
                                if (width > bound.Width)
                                {
                                    width = bound.Width;
                                }
                            }
                            else if (height > bound.Height)
                            {
                                height = bound.Height;
                            }
                            g.DrawImage(image, bound.X, bound.Y, width, height);
                        }
                        // The bitmap is made anew on each call, so it is disposed once drawn.
                        image.Dispose();
                    }
                }
            }
            finally
            {
                g.Clip = clip;
            }
            // The border is drawn after the finally block, so it is skipped when drawing the
            // barcode throws.
            bcField.border.Render(g, bound);
        }

        /// <summary>
        /// Resizes an auto-sized field to its measured barcode and returns the field's bottom edge,
        /// Y plus Height, for laying out what follows. Fields without auto size, with no matching
        /// symbology or already measured are left as they are.
        /// </summary>
        internal static float sizeField(ref BarcodeField bcField, ref BoundData obound)
        {
            if (bcField.barBaseData.AutoSize)
            {
                BarcodeGraphics barcodeGraphics = GetBarcodeGraphics(bcField);
                if ((barcodeGraphics != null) && (bcField._measured == false))
                {
                    bcField._measured = true;
                    // The size is measured in inches and written into bounddata as it is.
                    SizeF size = barcodeGraphics.MeasureSize(bcField.codeText, measureGraphics, GraphicsUnit.Inch);
                    float width = size.Width;
                    float height = size.Height;
                    // A zero width or height leaves the bounds unchanged, though the field stays
                    // marked as measured.
                    if ((width != 0f) && (height != 0f))
                    {
                        // For the 90 and 270 degree orientations, width and height are written
                        // swapped. A measurement of 2 by 0.5 then gives bounds 0.5 wide and 2
                        // high.
                        if ((barcodeGraphics.Orientation == Barcodes.Orientation.Angle0) || (barcodeGraphics.Orientation == Barcodes.Orientation.Angle180))
                        {
                            BoundData.SetWidth(ref bcField.bounddata, width);
                            BoundData.SetHeight(ref bcField.bounddata, height);
                        }
                        else
                        {
                            BoundData.SetWidth(ref bcField.bounddata, height);
                            BoundData.SetHeight(ref bcField.bounddata, width);
                        }
                    }
                }
            }
            return (bcField.bounddata.Y + bcField.bounddata.Height);
        }
    }
}
