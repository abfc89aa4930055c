/*
 * PaperInfo describes one paper size entry of PaperInfos, which looks entries up by their Kind.
 */
using System.Drawing.Printing;

namespace DataReports
{
    public class PaperInfo
    {
        private PaperKind _kind_pm;

        internal PaperInfo(PaperKind kind_pm)
        {
            _kind_pm = kind_pm;
        }

        public PaperKind Kind
        {
            get { return _kind_pm; }
        }
    }
}
