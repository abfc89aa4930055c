/*
 * Groups a barcode control's settings into small holder classes, each filled by a constructor that
 * reads the matching properties of an obtaDexBarcode once. MarginData is the exception and takes
 * its four edges as plain arguments. Each holder keeps the values as they were when it was built,
 * so later changes to the control appear only in a newly built holder. Reference-typed values,
 * such as the caption and code-text Font objects, are the same objects the control holds, not
 * copies.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using DataReports.Barcodes;

namespace DataReports
{
    /// <summary>
    /// Bar geometry and check-sum options. It covers bar height, module, wide-to-narrow ratio, the
    /// Code 11 and MSI check-sum choices, the Codabar start/stop pair and the FNC1 substitute.
    /// </summary>
    internal class BarData
    {

        internal float BarHeight;
        internal Code11CheckSum Code11CheckSumType;
        internal bool EnableCheckSum;
        internal String FNC1Substitute;
        internal float Module;
        internal MSICheckSum MSICheckSumType;
        internal CodaBarStartStopPair StartStopPair;
        internal float WideNarrowRatio;

        /// <summary>
        /// The barcode is passed by ref but is only read, never written back.
        /// </summary>
        internal BarData(ref obtaDexBarcode bc)
        {
            BarHeight = bc.BarHeight;
            Code11CheckSumType = bc.Code11CheckSumType;
            EnableCheckSum = bc.EnableCheckSum;
            FNC1Substitute = bc.FNC1Substitute;
            Module = bc.Module;
            MSICheckSumType = bc.MSICheckSumType;
            StartStopPair = bc.StartStopPair;
            WideNarrowRatio = bc.WideNarrowRatio;
        }
    }

    /// <summary>
    /// Caption settings read from the barcode: alignment, font, spacing and caption type.
    /// </summary>
    internal class BarCapData
    {
        internal TextAlignment CaptionAlignment;
        internal Font CaptionFont;
        internal float CaptionSpace;
        internal CaptionType CaptionType;

        internal BarCapData(ref obtaDexBarcode bc)
        {
            CaptionAlignment = bc.CaptionAlignment;
            CaptionFont = bc.CaptionFont;
            CaptionSpace = bc.CaptionSpace;
            CaptionType = bc.CaptionType;
        }
    }

    /// <summary>
    /// Settings for the human-readable code text under or beside the bars.
    /// </summary>
    internal class BarTextData
    {
        internal TextAlignment CodeTextAlignment;
        internal bool CodeTextAsSymbol;
        internal Font CodeTextFont;
        internal float CodeTextSpace;
        internal bool CodeTextVisible;

        internal BarTextData(ref obtaDexBarcode bc)
        {
            CodeTextAlignment = bc.CodeTextAlignment;
            CodeTextAsSymbol = bc.CodeTextAsSymbol;
            CodeTextFont = bc.CodeTextFont;
            CodeTextSpace = bc.CodeTextSpace;
            CodeTextVisible = bc.CodeTextVisible;
        }
    }

    internal class MarginData
    {
        internal float Top;
        internal float Bottom;
        internal float Right;
        internal float Left;

        /// <summary>
        /// Parameters come in the order top, bottom, right, left, so callers must pass them in that
        /// order rather than clockwise.
        /// </summary>
        internal MarginData(float top, float bottom, float right, float left)
        {
            Top = top;
            Bottom = bottom;
            Right = right;
            Left = left;
        }
    }

    /// <summary>
    /// UPC supplement settings, with the control's SupplementLeftPad stored as UPCLeftPad.
    /// </summary>
    internal class BarUPCData
    {
        internal UPCSupplement UPC;
        internal String UPCText;
        internal float UPCLeftPad;

        internal BarUPCData(ref obtaDexBarcode bc)
        {
            UPC = bc.UPCSupplement;
            UPCText = bc.UPCSupplementText;
            UPCLeftPad = bc.SupplementLeftPad;
        }
    }

    internal class BarBaseData
    {
        internal bool AutoSize;
        internal BarCodeType BarcodeType;
        internal Orientation Orientation;
        internal GraphicsUnit Unit;
        /// <summary>
        /// Both DPI values are stored as the control reports them and are not resolved against any
        /// device here.
        /// </summary>
        internal float DpiX;
        internal float DpiY;

        internal BarBaseData(ref obtaDexBarcode bc)
        {
            AutoSize = bc.AutoSize;
            BarcodeType = bc.BarcodeType;
            Orientation = bc.Orientation;
            Unit = bc.Unit;
            DpiX = bc.DpiX;
            DpiY = bc.DpiY;
        }
    }
}
