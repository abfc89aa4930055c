/*
 * Supplies a designer description attribute that turns a property name into readable help text.
 * BarcodeDescription is built with a key such as a
 * property name. The first time Description is read, it looks the key up in a static table that is
 * filled on first use, then stores the result, so later reads return the stored text.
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
    internal class BarcodeDescription : DescriptionAttribute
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
        internal BarcodeDescription(string description) : base(description)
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
