/*
 * Prints a generated Document. The paper and margins come from the report's PageSettings, so a
 * report lays out the same with or without a printer; SetPrinter hands them to the printer. Each
 * printed page is drawn by Document.PrintPage, within the print range the printer settings give.
 */
using System.Drawing;
using System.Drawing.Printing;

namespace DataReports
{
    internal class PrintDocumentEx : PrintDocument
    {
        private Document _owner;
        private float _paperWidth;
        private float _paperHeight;
        private RectangleF _printBound;
        private int _pageIndex;
        private int _lastPage;

        internal PrintDocumentEx(Document owner)
        {
            _owner = owner;
            SetPageSettings();
        }

        /// <summary>
        /// True when the machine has a printer to print to.
        /// </summary>
        internal bool Installed
        {
            get { return PrinterSettings.InstalledPrinters.Count > 0 && PrinterSettings.IsValid; }
        }

        /// <summary>
        /// Paper width as oriented, in hundredths of an inch.
        /// </summary>
        internal float PaperWidth
        {
            get { return _paperWidth; }
        }

        internal float PaperHeight
        {
            get { return _paperHeight; }
        }

        /// <summary>
        /// The area inside the margins, in inches from the paper's corner.
        /// </summary>
        internal RectangleF PrintBound
        {
            get { return _printBound; }
        }

        /// <summary>
        /// Takes the paper size, orientation and margins from the report's PageSettings.
        /// </summary>
        internal void SetPageSettings()
        {
            PageSettings ps = _owner.Report.PageSetting;
            bool landscape = ps.Orientation == PageOrientation.Landscape;
            _paperWidth = landscape ? ps.PaperHeight : ps.PaperWidth;
            _paperHeight = landscape ? ps.PaperWidth : ps.PaperHeight;
            Margins m = ps.Margins;
            _printBound = RectangleF.FromLTRB(m.Left, m.Top, _paperWidth / 100f - m.Right, _paperHeight / 100f - m.Bottom);
        }

        /// <summary>
        /// Hands the report's page to the printer: its paper of the same kind, or, with applyPaper
        /// or a Custom kind (roll paper), a paper of the report's own size.
        /// </summary>
        internal void SetPrinter(bool applyPaper)
        {
            if (!Installed) return;
            PageSettings ps = _owner.Report.PageSetting;
            System.Drawing.Printing.PageSettings dps = DefaultPageSettings;
            dps.Landscape = ps.Orientation == PageOrientation.Landscape;
            dps.Margins = new System.Drawing.Printing.Margins((int)(ps.Margins.Left * 100), (int)(ps.Margins.Right * 100),
                (int)(ps.Margins.Top * 100), (int)(ps.Margins.Bottom * 100));
            PaperSize paper = null;
            if (!applyPaper && ps.PaperKind != PaperKind.Custom)
            {
                foreach (PaperSize size in PrinterSettings.PaperSizes)
                {
                    if (size.Kind == ps.PaperKind) { paper = size; break; }
                }
            }
            dps.PaperSize = paper ?? new PaperSize("Custom", (int)ps.PaperWidth, (int)ps.PaperHeight);
            if (!ps.DefaultPaperSource)
            {
                foreach (PaperSource source in PrinterSettings.PaperSources)
                {
                    if (source.Kind == ps.PaperSource) { dps.PaperSource = source; break; }
                }
            }
            if (ps.Collate != PrinterCollate.DefaultCollate)
            {
                PrinterSettings.Collate = ps.Collate == PrinterCollate.Collate;
            }
            if (ps.Duplex != PrinterDuplex.Default)
            {
                PrinterSettings.Duplex = (Duplex)(int)ps.Duplex;
            }
        }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            int count = _owner.Pages.MaxPages;
            _pageIndex = 0;
            _lastPage = count - 1;
            if (PrinterSettings.PrintRange == PrintRange.SomePages)
            {
                _pageIndex = System.Math.Max(PrinterSettings.FromPage, 1) - 1;
                _lastPage = System.Math.Min(PrinterSettings.ToPage, count) - 1;
            }
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            // Inches: on a printer the Display unit is 1/100 inch, not the 96 per inch that
            // Document.PrintPage assumes for Display.
            e.Graphics.PageUnit = GraphicsUnit.Inch;
            _owner.PrintPage(e.Graphics, _pageIndex, 0);
            _pageIndex++;
            e.HasMorePages = _pageIndex <= _lastPage;
        }
    }
}
