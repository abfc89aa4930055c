namespace DataReports
{
    using DataReports.Barcodes;
    using System.Drawing;

    /// <summary>
    /// Page instance of a barcode control. The barcode is rebuilt from the stored data each time it
    /// is measured or drawn.
    /// </summary>
    internal class BarcodeField : PageField
    {
        internal ColorData colorData;
        internal BarBaseData barBaseData;
        internal BarCapData barCapData;
        internal BarData barData;
        internal BarTextData barTextData;
        internal BarUPCData barUPCData;
        internal MarginData marginData;
        internal string codeText;
        internal string captionText;
        private bool _measured;
        internal BarcodeInfo Info;
        /// <summary>
        /// One Graphics for measuring, created once and shared by every barcode field.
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
            obtaDexBarcode barcode = (obtaDexBarcode) c;
            this.colorData = new ColorData(barcode.ForeColor, barcode.BackColor);
            this.barBaseData = new BarBaseData(ref barcode);
            this.barCapData = new BarCapData(ref barcode);
            this.barData = new BarData(ref barcode);
            this.barTextData = new BarTextData(ref barcode);
            this.barUPCData = new BarUPCData(ref barcode);
            this.marginData = new MarginData(barcode.TopMargin, barcode.BottomMargin, barcode.RightMargin, barcode.LeftMargin);
            this._measured = false;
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
        /// Starts unmeasured so sizeField measures the new code text once. Style groups are rebuilt
        /// only when their change flag is set.
        /// </summary>
        internal static BarcodeField GetNew(ref mainPageField mPField, int colIdx)
        {
            BarcodeField barField = mPField.barField;
            PropertiesChanged propertieschanged = mPField.propertieschanged;
            obtaDexBarcode barcode = barField.Info.Barcode;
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
        /// Builds a renderer for the stored barcode type and copies the settings for that
        /// symbology, then the settings every type shares. Returns null for a type with no case.
        /// </summary>
        internal static BarcodeGraphics GetBarcodeGraphics(BarcodeField bc)
        {
            Barcodes.BarCodeType barcodeType = bc.barBaseData.BarcodeType;
            BarcodeGraphics barCodeControl = null;
            BarBaseData barBaseData = bc.barBaseData;
            BarData barData = bc.barData;
            BarCapData barCapData = bc.barCapData;
            BarTextData barTextData = bc.barTextData;
            BarUPCData barUPCData = bc.barUPCData;
            MarginData marginData = bc.marginData;
            switch (barcodeType)
            {
                case Barcodes.BarCodeType.Codabar:
                {
                    CodaBarGraphics graphics2 = new CodaBarGraphics();
                    graphics2.StartStopPair = barData.StartStopPair;
                    graphics2.WideNarrowRatio = barData.WideNarrowRatio;
                    barCodeControl = graphics2;
                    break;
                }
                case Barcodes.BarCodeType.Code11:
                {
                    Code11Graphics graphics3 = new Code11Graphics();
                    graphics3.CheckSum = barData.Code11CheckSumType;
                    barCodeControl = graphics3;
                    break;
                }
                case Barcodes.BarCodeType.Code128:
                    barCodeControl = new Code128Graphics();
                    break;

                case Barcodes.BarCodeType.Code39:
                {
                    Code39Graphics graphics4 = new Code39Graphics();
                    graphics4.WideNarrowRatio = barData.WideNarrowRatio;
                    barCodeControl = graphics4;
                    break;
                }
                case Barcodes.BarCodeType.Code39Extended:
                {
                    Code39ExtendedGraphics graphics5 = new Code39ExtendedGraphics();
                    graphics5.WideNarrowRatio = barData.WideNarrowRatio;
                    barCodeControl = graphics5;
                    break;
                }
                case Barcodes.BarCodeType.Code93:
                    barCodeControl = new Code93Graphics();
                    break;

                case Barcodes.BarCodeType.Code93Extended:
                    barCodeControl = new Code93ExtendedGraphics();
                    break;

                case Barcodes.BarCodeType.EAN128:
                {
                    EAN128Graphics graphics7 = new EAN128Graphics();
                    graphics7.FNC1Substitute = barData.FNC1Substitute;
                    barCodeControl = graphics7;
                    break;
                }
                case Barcodes.BarCodeType.EAN13:
                {
                    EAN13Graphics graphics8 = new EAN13Graphics();
                    graphics8.SupplementLeftPad = barUPCData.UPCLeftPad;
                    graphics8.UPCSupplement = barUPCData.UPC;
                    graphics8.UPCSupplementText = barUPCData.UPCText;
                    barCodeControl = graphics8;
                    break;
                }
                case Barcodes.BarCodeType.EAN8:
                {
                    EAN8Graphics graphics9 = new EAN8Graphics();
                    graphics9.SupplementLeftPad = barUPCData.UPCLeftPad;
                    graphics9.UPCSupplement = barUPCData.UPC;
                    graphics9.UPCSupplementText = barUPCData.UPCText;
                    barCodeControl = graphics9;
                    break;
                }
                case Barcodes.BarCodeType.Industrial2of5:
                {
                    Industrial2of5Graphics graphics10 = new Industrial2of5Graphics();
                    graphics10.WideNarrowRatio = barData.WideNarrowRatio;
                    barCodeControl = graphics10;
                    break;
                }
                case Barcodes.BarCodeType.Interleaved2of5:
                {
                    Interleaved2of5Graphics graphics11 = new Interleaved2of5Graphics();
                    graphics11.WideNarrowRatio = barData.WideNarrowRatio;
                    barCodeControl = graphics11;
                    break;
                }
                case Barcodes.BarCodeType.Matrix2of5:
                    barCodeControl = new Matrix2of5Graphics();
                    break;

                case Barcodes.BarCodeType.MSI:
                {
                    MSIGraphics graphics12 = new MSIGraphics();
                    graphics12.CheckSumType = barData.MSICheckSumType;
                    barCodeControl = graphics12;
                    break;
                }
                case Barcodes.BarCodeType.PostNet:
                    barCodeControl = new PostNetGraphics();
                    break;

                case Barcodes.BarCodeType.UPCA:
                {
                    UPCAGraphics graphics13 = new UPCAGraphics();
                    graphics13.SupplementLeftPad = barUPCData.UPCLeftPad;
                    graphics13.UPCSupplement = barUPCData.UPC;
                    graphics13.UPCSupplementText = barUPCData.UPCText;
                    barCodeControl = graphics13;
                    break;
                }
                case Barcodes.BarCodeType.UPCE:
                {
                    UPCEGraphics graphics14 = new UPCEGraphics();
                    graphics14.SupplementLeftPad = barUPCData.UPCLeftPad;
                    graphics14.UPCSupplement = barUPCData.UPC;
                    graphics14.UPCSupplementText = barUPCData.UPCText;
                    barCodeControl = graphics14;
                    break;
                }
            }
            // The common settings are applied after the type-specific ones; a null renderer skips
            // them.
            if (barCodeControl != null)
            {
                barCodeControl.CodeTextVisible = barTextData.CodeTextVisible;
                barCodeControl.CodeTextSpace = barTextData.CodeTextSpace;
                barCodeControl.CodeTextAsSymbol = barTextData.CodeTextAsSymbol;
                barCodeControl.CodeTextFont = barTextData.CodeTextFont;
                barCodeControl.CodeTextAlignment = barTextData.CodeTextAlignment;
                barCodeControl.CaptionText = bc.captionText;
                barCodeControl.CaptionSpace = barCapData.CaptionSpace;
                barCodeControl.CaptionAlignment = barCapData.CaptionAlignment;
                barCodeControl.CaptionType = barCapData.CaptionType;
                barCodeControl.CaptionFont = barCapData.CaptionFont;
                barCodeControl.TopMargin = marginData.Top;
                barCodeControl.BottomMargin = marginData.Bottom;
                barCodeControl.RightMargin = marginData.Right;
                barCodeControl.LeftMargin = marginData.Left;
                barCodeControl.BackColor = bc.colorData.BackColor;
                barCodeControl.ForeColor = bc.colorData.ForeColor;
                barCodeControl.Orientation = barBaseData.Orientation;
                barCodeControl.EnableCheckSum = barData.EnableCheckSum;
                barCodeControl.BarHeight = barData.BarHeight;
                barCodeControl.Module = barData.Module;
                barCodeControl.Unit = barBaseData.Unit;
            }
            return barCodeControl;
        }

        /// <summary>
        /// Draws the barcode bitmap at the bound's position and draws the border afterwards. The
        /// clip region is restored even if drawing throws.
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
                        // Converts bitmap pixels to inches using the barcode's DPI, then to pixels
                        // at 96 per inch when the page unit is Display. For example, 300 px at 300
                        // dpi is 1 in, or 96 display units.
                        float width = obtaDexGraphics.ScaleToDpi((image.Width / dpiX) * ((g.PageUnit == GraphicsUnit.Display) ? 96 : 1));
                        float height = obtaDexGraphics.ScaleToDpi((image.Height / dpiY) * ((g.PageUnit == GraphicsUnit.Display) ? 96 : 1));
                        // Auto-size draws the bitmap at its natural size, and the border follows
                        // that size.
                        if (bcField.barBaseData.AutoSize)
                        {
                            bound.Width = width;
                            bound.Height = height;
                            g.DrawImage(image, bound.X, bound.Y, width, height);
                        }
                        else
                        {
                            // With a fixed size, only the length along the bars is capped to the
                            // box: width for 0/180 degrees, height when rotated. The other side
                            // keeps the bitmap's size.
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
                        // Bitmaps are made again for every render, so each one is freed here.
                        image.Dispose();
                    }
                }
            }
            finally
            {
                g.Clip = clip;
            }
            bcField.border.Render(g, bound);
        }

        /// <summary>
        /// For auto-size barcodes, sets the bounds from the measured symbol only the first time and
        /// returns the bottom edge. A zero measured width or height leaves the bounds unchanged.
        /// </summary>
        internal static float sizeField(ref BarcodeField bcField, ref BoundData obound)
        {
            if (bcField.barBaseData.AutoSize)
            {
                BarcodeGraphics barcodeGraphics = GetBarcodeGraphics(bcField);
                if ((barcodeGraphics != null) && (bcField._measured == false))
                {
                    // Flagged before measuring, so a failed or zero measurement is not tried
                    // again.
                    bcField._measured = true;
                    SizeF ef = barcodeGraphics.MeasureSize(bcField.codeText, measureGraphics, GraphicsUnit.Inch);
                    float width = ef.Width;
                    float height = ef.Height;
                    if ((width != 0f) && (height != 0f))
                    {
                        if ((barcodeGraphics.Orientation == Barcodes.Orientation.Angle0) || (barcodeGraphics.Orientation == Barcodes.Orientation.Angle180))
                        {
                            BoundData.SetWidth(ref bcField.bounddata, width);
                            BoundData.SetHeight(ref bcField.bounddata, height);
                        }
                        else
                        {
                            // At 90 or 270 degrees the measured width and height are swapped.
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
