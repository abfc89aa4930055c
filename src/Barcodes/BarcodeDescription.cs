/*
 * Supplies a designer description attribute that turns a property name into readable help text,
 * plus enumerations shared across the engine. _Description is built with a key such as a
 * property name. The first time Description is read, it looks the key up in a static table that is
 * filled on first use, then stores the result, so later reads return the stored text. The *Changed
 * enums give each property its own bit so several changes can be combined into one value. The
 * public enums are plain option lists for layout, borders, rotation and totals.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using DataReports.Barcodes;

namespace DataReports.Barcodes
{
    [AttributeUsage(AttributeTargets.All)]
    internal class _Description : DescriptionAttribute
    {
        /// <summary>
        /// Set after the first lookup, so each attribute instance consults the table at most once.
        /// </summary>
        private bool _updated = false;
        /// <summary>
        /// Shared by all instances; it stays null until the first GetDescription call fills it.
        /// </summary>
        private static Hashtable _data = null;

        /// <summary>
        /// Maps a key to help text and falls back to the key itself. For example, "BarHeight" gives
        /// "Height of the bars", while an unlisted key such as "Foo" comes back unchanged.
        /// </summary>
        private static string GetDescription(string description)
        {
            if (_data == null)
            {
                _data = new Hashtable();

                _data["AutoSize"] =
                    "Indicates whether to adjust control size to fit the barcode.";
                _data["BarCodeType"] =
                    "Gets or Sets value indicating type of Barcode.";
                _data["BarHeight"] =
                    "Height of the bars";
                _data["BorderColor"] =
                    "Gets or Sets the line color of border.";
                _data["BorderStyle"] =
                    "Gets or Sets the line style of border.";
                _data["BottomMargin"] =
                    "BottomMargin";
                _data["CaptionAlignment"] =
                    "Indicates the alignment of caption text.";
                _data["CaptionFont"] =
                    "Font used to draw the caption.";
                _data["CaptionSpace"] =
                    "Indicates the space between caption text and bar.";
                _data["CaptionText"] =
                    "Indicates the caption text.";
                _data["CaptionType"] =
                    "Indicates the type of caption.";
                _data["CheckSum"] =
                    "Indicates type of checksum for the barcode.";
                _data["CodaBarStartStopPair"] =
                    "CodaBarStartStopPair";
                _data["CodeText"] =
                    "Get or Sets Data to be encoded in barcode.";
                _data["CodeTextAlignment"] =
                    "Indicates the alignment of code text.";
                _data["CodeTextAsSymbol"] =
                    "Indicates whether checksum character should be shown in the barcode text.";
                _data["CodeTextFont"] =
                    "Font used to draw the code text.";
                _data["CodeTextSpace"] =
                    "Amount of space between code text and barcode.";
                _data["CodeTextVisible"] =
                    "Indicates whether the value of the code text should be displayed along with the barcode image.";
                _data["EnableCheckSum"] =
                    "Indicates whether to add checksum for the barcode.";
                _data["FNC1Substitute"] =
                    "Gets or sets the symbol (or set of symbols) in the EAN 128 barcode's text which will be replaced with the FNC1 functional character when the barcode's bars are drawn.";
                _data["ImageFormat"] =
                    "Specifies the format of barcode image.";
                _data["ImageQuality"] =
                    "Get or Sets the image quality of the created barcode.";
                _data["LeftMargin"] =
                    "LeftMargin";
                _data["Module"] =
                    "Width of the narrowest bar or space.";
                _data["MSICheckSum"] = 
                    "Gets or sets the checksum type for the MSI barcode.";
                _data["Orientation"] =
                    "Orientation of the barcode.";
                _data["RightMargin"] =
                    "RightMargin";
                _data["SupplementLeftPad"] =
                    "Gets or sets the padding between the Main barcode and UPCSupplement barcode.";
                _data["TopMargin"] =
                    "TopMargin";
                _data["Unit"] =
                    "Units in which size parameters are specified.";
                _data["UPCSupplement"] =
                    "Gets or sets the type UPCSupplement.";
                _data["UPCSupplementText"] =
                    "Gets or sets the UPCSupplement text.";
                _data["WideNarrowRatio"] =
                    "Gets or sets the value which specifies the density of barcode's bars.";
            }

            // Hashtable's indexer returns null for a missing key instead of throwing, and that
            // null is what triggers the fallback below.
            object obj = _data[description];
            if (obj != null)
            {
                return (string)obj;
            }

            return description;
        }

        /// <summary>
        /// The key is stored as the starting description; translating it waits until Description is
        /// first read.
        /// </summary>
        internal _Description(string description) : base(description)
        {
            _updated = false;
        }

        public override string Description
        {
            get
            {
                // DescriptionValue is DescriptionAttribute's protected backing property, so
                // writing to it changes what base.Description returns from then on.
                if (!_updated)
                {
                    this._updated = true;
                    DescriptionValue = GetDescription(base.Description);
                }
                return base.Description;
            }
        }
    }
}

namespace DataReports
{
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
