/*
 * A report's page: paper kind and size (hundredths of an inch, portrait), orientation, margins
 * (inches) and the printer options a layout keeps. Choosing a standard PaperKind sets its size;
 * Custom keeps the width and height given.
 */
using System.ComponentModel;
using System.Drawing.Printing;

namespace DataReports
{
    public class PageSettings
    {
        private Margins _margins = new Margins();
        private PageOrientation _orientation = PageOrientation.Portrait;
        private PaperKind _paperKind = PaperKind.A4;
        private float _paperWidth = 827f;
        private float _paperHeight = 1169f;
        private PrinterCollate _collate = PrinterCollate.DefaultCollate;
        private PrinterDuplex _duplex = PrinterDuplex.Default;
        private bool _defaultPaperSize = true;
        private bool _defaultPaperSource = true;
        private PaperSourceKind _paperSource = PaperSourceKind.AutomaticFeed;

        public Margins Margins
        {
            get { return _margins; }
            set { _margins = value; }
        }
        public bool ShouldSerializeMargins()
        {
            return !(_margins.Top == 1 && _margins.Right == 1 && _margins.Bottom == 1 && _margins.Left == 1);
        }

        [DefaultValue(PageOrientation.Portrait)]
        public PageOrientation Orientation
        {
            get { return _orientation; }
            set { _orientation = value; }
        }

        /// <summary>
        /// A standard kind also sets PaperWidth and PaperHeight to its size.
        /// </summary>
        [DefaultValue(PaperKind.A4)]
        public PaperKind PaperKind
        {
            get { return _paperKind; }
            set
            {
                _paperKind = value;
                switch (value)
                {
                    case PaperKind.A3: SetSize(1169f, 1654f); break;
                    case PaperKind.A4: SetSize(827f, 1169f); break;
                    case PaperKind.A5: SetSize(583f, 827f); break;
                    case PaperKind.B5: SetSize(717f, 1012f); break;
                    case PaperKind.Letter: SetSize(850f, 1100f); break;
                    case PaperKind.Legal: SetSize(850f, 1400f); break;
                    case PaperKind.Executive: SetSize(725f, 1050f); break;
                }
            }
        }

        [TypeConverter(typeof(TypeConverterPaperSize))]
        public float PaperWidth
        {
            get { return _paperWidth; }
            set { _paperWidth = value; }
        }
        public bool ShouldSerializePaperWidth()
        {
            return _paperKind == PaperKind.Custom;
        }

        [TypeConverter(typeof(TypeConverterPaperSize))]
        public float PaperHeight
        {
            get { return _paperHeight; }
            set { _paperHeight = value; }
        }
        public bool ShouldSerializePaperHeight()
        {
            return _paperKind == PaperKind.Custom;
        }

        [DefaultValue(PrinterCollate.DefaultCollate)]
        public PrinterCollate Collate
        {
            get { return _collate; }
            set { _collate = value; }
        }

        [DefaultValue(PrinterDuplex.Default)]
        public PrinterDuplex Duplex
        {
            get { return _duplex; }
            set { _duplex = value; }
        }

        [DefaultValue(true)]
        public bool DefaultPaperSize
        {
            get { return _defaultPaperSize; }
            set { _defaultPaperSize = value; }
        }

        /// <summary>
        /// While true the printer feeds from its own default source and PaperSource is ignored.
        /// </summary>
        [DefaultValue(true)]
        public bool DefaultPaperSource
        {
            get { return _defaultPaperSource; }
            set { _defaultPaperSource = value; }
        }

        [DefaultValue(PaperSourceKind.AutomaticFeed)]
        public PaperSourceKind PaperSource
        {
            get { return _paperSource; }
            set { _paperSource = value; }
        }

        /// <summary>
        /// The width between the margins of the paper as oriented, in pixels at 96 per inch.
        /// </summary>
        public float GetReportWidth()
        {
            float width = (_orientation == PageOrientation.Landscape) ? _paperHeight : _paperWidth;
            return (width / 100f - _margins.Left - _margins.Right) * 96f;
        }

        private void SetSize(float width, float height)
        {
            _paperWidth = width;
            _paperHeight = height;
        }
    }
}
