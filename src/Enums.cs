/*
 * Enumerations, delegates and constants shared by the layout, the generated pages and the change
 * tracking. The names of ControlType and SectionType are the "Type" strings of a layout file. The
 * *Changed enums give each property its own bit, like their siblings in Barcodes/DRStubs.cs.
 */
using System;

namespace DataReports.XmlDataReport
{
}

namespace DataReports
{
    public enum ControlType
    {
        TextBox,
        Label,
        Line,
        Picture,
        PageBreak,
        Shape,
        CheckBox,
        SubReport,
        RichTextField,
        Barcode,
        Chart,
        CrossSectionBox,
        CrossSectionLine,
    }

    public enum SectionType
    {
        ReportHeader,
        PageHeader,
        GroupHeader,
        Detail,
        GroupFooter,
        PageFooter,
        ReportFooter,
    }

    public enum NewPage
    {
        None,
        Before,
        After,
        BeforeAfter,
    }

    /// <summary>
    /// All keeps the group header, its details and its footer on one page.
    /// </summary>
    public enum GroupKeepTogether
    {
        None,
        All,
    }

    public enum SummaryRunning
    {
        None,
        Group,
        All,
    }

    public enum LineStyle
    {
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot,
    }

    public enum ShapeStyle
    {
        Rectangle,
        Ellipse,
    }

    public enum PictureAlignment
    {
        TopLeft,
        TopRight,
        Center,
        BottomLeft,
        BottomRight,
    }

    public enum SizeMode
    {
        Clip,
        Stretch,
        Zoom,
    }

    public enum CrossSectionVertex
    {
        None,
        Top,
        Bottom,
        Both,
    }

    public enum ReportUnits
    {
        Inch,
        Centimeter,
    }

    public enum ImageType
    {
        Bmp,
        Gif,
        Jpeg,
        Emf,
        Wmf,
        Tiff,
        Png,
    }

    public enum XmlSerializationVisibility
    {
        Hidden,
        Visible,
    }

    public enum PageOrientation
    {
        Portrait,
        Landscape,
    }

    /// <summary>
    /// DefaultCollate leaves the printer's own setting.
    /// </summary>
    public enum PrinterCollate
    {
        DefaultCollate,
        Collate,
        NoCollate,
    }

    public enum PrinterDuplex
    {
        Default,
        Simplex,
        Horizontal,
        Vertical,
    }

    public enum ScriptLanguage
    {
        CSharp,
        VB,
    }

    /// <summary>
    /// The script method called for an object's event: a script names it ObjectName_Method, for
    /// example Report_DataFetch or Detail_OnPrint.
    /// </summary>
    public enum Methods
    {
        Start,
        End,
        Initialize,
        DataInitialize,
        NoData,
        DataFetch,
        PageInitialize,
        OnPrint,
    }

    public enum Languages
    {
        English,
    }

    public delegate void PageInitializeHandler(object sender, PageInitializeArgs e);

    public delegate string XamlImageSource(System.Drawing.Image img);

    internal delegate void PropertyChanged(object sender, PropertyChangedArgs e);

    public class PageInitializeArgs : EventArgs
    {
        private int _pageNumber;

        /// <summary>
        /// The page being started, counted from 1.
        /// </summary>
        public int PageNumber
        {
            get { return _pageNumber; }
            set { _pageNumber = value; }
        }
    }

    /// <summary>
    /// The "no change" value shared by every *Changed mask.
    /// </summary>
    internal static class ChangeStatus
    {
        internal const int None = 0;
    }

    internal enum PropertyChangeType
    {
        Bound,
        TextFormat,
        Color,
        Line,
        LineBase,
        Image,
        Shape,
        Check,
        CrossSection,
        Bar,
        BarBase,
        BarCap,
        BarText,
        BarUPC,
        Margin,
    }

    internal enum Properties
    {
        AutoSize, BackColor, BarcodeType, Bottom, CaptionAlignment, CaptionFont,
        CaptionSpace, CaptionType, Code11CheckSumType, CodeTextAlignment,
        CodeTextAsSymbol, CodeTextFont, CodeTextSpace, CodeTextVisible, DpiX, DpiY,
        EnableCheckSum, FNC1Substitute, ForeColor, Height, Left, LineColor,
        LineStyle, LineWeight, Location, MSICheckSumType, Module, Orientation,
        OutputFormat, PictureAlignment, RightToLeft, Right, ShapeStyle, SizeMode,
        Size, StartStopPair, TextAlign, TextFont, Text, Top, UPCLeftPad,
        UPCText, Unit, WideNarrowRatio, Width, WordWrap, X1, X2, Y1, Y2,
    }

    internal enum TextChanged
    {
        None         = 0x00,
        Font         = 0x01,
        OutputFormat = 0x02,
        TextAlign    = 0x04,
        WordWrap     = 0x08,
        RightToLeft  = 0x10,
    }

    internal enum LineChanged
    {
        None       = 0x00,
        LineStyle  = 0x01,
        LineColor  = 0x02,
        LineWeight = 0x04,
    }

    internal enum LineBaseChanged
    {
        None = 0x00,
        X1   = 0x01,
        Y1   = 0x02,
        X2   = 0x04,
        Y2   = 0x08,
    }

    internal enum ImageChanged
    {
        None             = 0x00,
        BackColor        = 0x01,
        PictureAlignment = 0x02,
        SizeMode         = 0x04,
    }

    internal enum ShapeChanged
    {
        None       = 0x00,
        LineStyle  = 0x01,
        LineColor  = 0x02,
        LineWeight = 0x04,
        ShapeStyle = 0x08,
    }

    internal enum CrossSectionChanged
    {
        None       = 0x00,
        LineStyle  = 0x01,
        LineColor  = 0x02,
        LineWeight = 0x04,
    }

    internal enum MarginChanged
    {
        None   = 0x00,
        Top    = 0x01,
        Bottom = 0x02,
        Right  = 0x04,
        Left   = 0x08,
    }

    internal enum RTFChanged
    {
        None = 0x00,
    }
}
