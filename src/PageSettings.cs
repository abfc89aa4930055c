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
        private Margins _margins_pm = new Margins();
        private PageOrientation _orientation_pm = PageOrientation.Portrait;
        private PaperKind _paperKind_pm = PaperKind.A4;
        private float _paperWidth_pm = 827f;
        private float _paperHeight_pm = 1169f;
        private PrinterCollate _collate_pm = PrinterCollate.DefaultCollate;
        private PrinterDuplex _duplex_pm = PrinterDuplex.Default;
        private bool _defaultPaperSize_pm = true;
        private bool _defaultPaperSource_pm = true;
        private PaperSourceKind _paperSource_pm = PaperSourceKind.AutomaticFeed;

        public Margins Margins
        {
            get { return _margins_pm; }
            set { _margins_pm = value; }
        }
        public bool ShouldSerializeMargins()
        {
            return !(_margins_pm.Top == 1 && _margins_pm.Right == 1 && _margins_pm.Bottom == 1 && _margins_pm.Left == 1);
        }

        [DefaultValue(PageOrientation.Portrait)]
        public PageOrientation Orientation
        {
            get { return _orientation_pm; }
            set { _orientation_pm = value; }
        }

        /// <summary>
        /// A standard kind also sets PaperWidth and PaperHeight to its size.
        /// </summary>
        [DefaultValue(PaperKind.A4)]
        public PaperKind PaperKind
        {
            get { return _paperKind_pm; }
            set
            {
                _paperKind_pm = value;
                switch (value)
                {
                    case PaperKind.A3: SetSize_pm(1169f, 1654f); break;
                    case PaperKind.A4: SetSize_pm(827f, 1169f); break;
                    case PaperKind.A5: SetSize_pm(583f, 827f); break;
                    case PaperKind.B5: SetSize_pm(717f, 1012f); break;
                    case PaperKind.Letter: SetSize_pm(850f, 1100f); break;
                    case PaperKind.Legal: SetSize_pm(850f, 1400f); break;
                    case PaperKind.Executive: SetSize_pm(725f, 1050f); break;
                }
            }
        }

        [TypeConverter(typeof(TypeConverterPaperSize_zm))]
        public float PaperWidth
        {
            get { return _paperWidth_pm; }
            set { _paperWidth_pm = value; }
        }
        public bool ShouldSerializePaperWidth()
        {
            return _paperKind_pm == PaperKind.Custom;
        }

        [TypeConverter(typeof(TypeConverterPaperSize_zm))]
        public float PaperHeight
        {
            get { return _paperHeight_pm; }
            set { _paperHeight_pm = value; }
        }
        public bool ShouldSerializePaperHeight()
        {
            return _paperKind_pm == PaperKind.Custom;
        }

        [DefaultValue(PrinterCollate.DefaultCollate)]
        public PrinterCollate Collate
        {
            get { return _collate_pm; }
            set { _collate_pm = value; }
        }

        [DefaultValue(PrinterDuplex.Default)]
        public PrinterDuplex Duplex
        {
            get { return _duplex_pm; }
            set { _duplex_pm = value; }
        }

        [DefaultValue(true)]
        public bool DefaultPaperSize
        {
            get { return _defaultPaperSize_pm; }
            set { _defaultPaperSize_pm = value; }
        }

        /// <summary>
        /// While true the printer feeds from its own default source and PaperSource is ignored.
        /// </summary>
        [DefaultValue(true)]
        public bool DefaultPaperSource
        {
            get { return _defaultPaperSource_pm; }
            set { _defaultPaperSource_pm = value; }
        }

        [DefaultValue(PaperSourceKind.AutomaticFeed)]
        public PaperSourceKind PaperSource
        {
            get { return _paperSource_pm; }
            set { _paperSource_pm = value; }
        }

        /// <summary>
        /// The width between the margins of the paper as oriented, in pixels at 96 per inch.
        /// </summary>
        public float GetReportWidth()
        {
            float width = (_orientation_pm == PageOrientation.Landscape) ? _paperHeight_pm : _paperWidth_pm;
            return (width / 100f - _margins_pm.Left - _margins_pm.Right) * 96f;
        }

        private void SetSize_pm(float width_pm, float height_pm)
        {
            _paperWidth_pm = width_pm;
            _paperHeight_pm = height_pm;
        }
    }
}
