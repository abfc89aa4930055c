/*
 * Enumerations, delegates and constants shared by the layout, the generated pages and the change
 * tracking. The names of ControlType and SectionType are the "Type" strings of a layout file. The
 * *Changed enums give each property its own bit so several changes can be combined into one
 * value. The public enums are plain option lists for layout, borders, rotation and totals.
 */
using System;
using System.Runtime.InteropServices;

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

    // Barcode related props
    internal enum BarBaseChanged
    {
        None			= 0x00,
        AutoSize        = 0x01,
        BarcodeType     = 0x02,
        Orientation		= 0x04,
        Unit			= 0x08,
        DpiX			= 0x10,
        DpiY			= 0x20,
    }

    /// <summary>
    /// Each value is a distinct power of two, so changes can be ORed into one mask; here they run
    /// from 0x01 to 0x80 and fit in a byte.
    /// </summary>
    internal enum BarChanged
    {
        None			= 0x00,
        BarHeight		= 0x01,
        Code11CheckSumType = 0x02,
        EnableCheckSum  = 0x04,
        FNC1Substitute  = 0x08,
        Module          = 0x10,
        MSICheckSumType = 0x20,
        StartStopPair   = 0x40,
        WideNarrowRatio = 0x80,
    }

    internal enum BarTextChanged
    {
        None			    = 0x00,
        CodeTextAlignment   = 0x01,
        CodeTextAsSymbol    = 0x02,
        CodeTextFont        = 0x04,
        CodeTextSpace       = 0x08,
        CodeTextVisible     = 0x10,
    }

    internal enum BarUPCChanged
    {
        None			= 0x00,
        UPC              = 0x01,
        UPCText          = 0x02,
        UPCLeftPad       = 0x04,
    }

    internal enum BarCapChanged
    {
        None			   = 0x00,
        CaptionAlignment   = 0x01,
        CaptionFont        = 0x02,
        CaptionSpace       = 0x04,
        CaptionType        = 0x08,
    }

    public enum ColumnLayout
    {
        AcrossThenDown	= 0x00,
        DownThenAcross	= 0x01,
    }

    /// <summary>
    /// None is 0, so a default value selects neither mode.
    /// </summary>
    public enum ColumnMode
    {
        None		  = 0x00,
        UseColumnCount  = 0x01,
        UseColumnWidth  = 0x02,
    }

    /// <summary>
    /// Unlike the change masks, these are consecutive codes, not bits, and are not meant to be
    /// combined.
    /// </summary>
    public enum BorderLineStyle
    {
        None            = 0x00,
        Solid           = 0x01,
        Dash            = 0x02,
        Dot             = 0x03,
        DashDot         = 0x04,
        DashDotDot      = 0x05,
        Double          = 0x06,
        ThickSolid      = 0x07,
        ThickDash       = 0x08,
        ThickDot        = 0x09,
        ThickDashDot    = 0x0A,
        ThickDashDotDot = 0x0B,
        ThickDouble     = 0x0C,
        ExtraThickSolid = 0x0D,
    }

    /// <summary>
    /// Each value times 90 gives the degrees in the member's name.
    /// </summary>
    public enum Angle
    {
        Angle0          = 0x00,
        Angle90         = 0x01,
        Angle180        = 0x02,
        Angle270        = 0x03,
    }

    /// <summary>
    /// Also single-bit values, written in decimal.
    /// </summary>
    internal enum CheckChanged
    {
        None            = 0,
		CheckBound      = 1,
		StringBound     = 2,
		Text			= 4,
		CheckAlign		= 8,
    }

    /// <summary>
    /// Callback signature that receives the affected index and its item.
    /// </summary>
    public delegate void CollectionChange(int index, object value);

    internal enum ColorChanged
    {
        None		= 0x00,
        BackColor   = 0x01,
        ForeColor   = 0x02,
    }

	/// <summary>
	/// Sequential layout keeps the fields in declared order, matching the Win32 CHARSETINFO
	/// structure for native calls.
	/// </summary>
	[StructLayoutAttribute(LayoutKind.Sequential)]
	public struct CHARSETINFO
	{
		public int ciCharset;
		public int ciACP;
		public DataReports.tagFONTSIGNATURE fs;
	}

    /// <summary>
    /// None is 0 and the rest count up from 1 in declared order, so Sum is 1 and StdDevP is 9.
    /// </summary>
    public enum AggregateType
    {
        None = 0,
        Sum,
        Avg,
        Count,
        Min,
        Max,
        Var,
        VarP,
        StdDev,
        StdDevP,   
    }

    /// <summary>
    /// Bits for which bound changed; Width | Height, 0x0C, marks a resize.
    /// </summary>
    internal enum BoundChanged
    {
        None    = 0x00,
        Left    = 0x01,
        Top     = 0x02,
        Width   = 0x04,
        Height  = 0x08,
    }
}
