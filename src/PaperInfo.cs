/*
 * PaperInfo describes one paper size entry of PaperInfos, which looks entries up by their Kind.
 */
using System.Drawing.Printing;

namespace DataReports
{
    public class PaperInfo
    {
        private PaperKind _kind;

        internal PaperInfo(PaperKind kind)
        {
            _kind = kind;
        }

        public PaperKind Kind
        {
            get { return _kind; }
        }
    }
}
