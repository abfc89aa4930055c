/*
 * User32Stub.dll — managed half of the user32.dll stand-in for Mono on Linux (libuser32.so
 * forwards SendMessage here). It answers only EM_FORMATRANGE, the one message DataReports sends,
 * and lays out the RichTextBox's PLAIN text in a single font and colour (those at the start of the
 * range; Mono's RichTextBox keeps no RTF character formatting once its handle exists, so in
 * practice the box's Font and ForeColor), not its rich formatting:
 *  - it fits as many whole lines of characters cpMin..cpMax as the rc rectangle holds (at least one
 *    line, so pagination always moves on), writes the height they use into rc.bottom and returns
 *    the index of the first character that did not fit, as EM_FORMATRANGE does;
 *  - with wParam != 0 it also draws those lines into the HDC (a GDI+ graphics handle under Mono)
 *    at rc; metafile HDCs are skipped, since libgdiplus records nothing into metafiles.
 * An lParam of zero (release the format cache) and any other message answer 0.
 * Rectangles are in twips (1/1440 in). Layout is measured in pixels at 96 per inch (15 twips each;
 * libgdiplus mis-sizes text under GraphicsUnit.Point) and drawn at the HDC's resolution.
 * Build (from the repository root):
 *   mcs -target:library -out:stubs/User32Stub.dll -r:System.Windows.Forms.dll -r:System.Drawing.dll stubs/User32Stub.cs
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

public static class User32Stub
{
    const int EM_FORMATRANGE = 0x400 + 57;

    [StructLayout(LayoutKind.Sequential)]
    struct RECT { public int left, top, right, bottom; }

    [StructLayout(LayoutKind.Sequential)]
    struct CHARRANGE { public int cpMin, cpMax; }

    [StructLayout(LayoutKind.Sequential)]
    struct FORMATRANGE
    {
        public IntPtr hdc, hdcTarget;
        public RECT rc, rcPage;
        public CHARRANGE chrg;
    }

    static Graphics measure;

    public static int SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam)
    {
        if (msg != EM_FORMATRANGE || lParam == IntPtr.Zero)
            return 0;

        RichTextBox box = (RichTextBox)Control.FromHandle(hWnd);
        FORMATRANGE fr = (FORMATRANGE)Marshal.PtrToStructure(lParam, typeof(FORMATRANGE));
        string text = box.Text;
        int from = Math.Min(Math.Max(fr.chrg.cpMin, 0), text.Length);
        int to = (fr.chrg.cpMax < 0 || fr.chrg.cpMax > text.Length) ? text.Length : Math.Max(fr.chrg.cpMax, from);
        string part = text.Substring(from, to - from);

        box.Select(from, 0);
        Font font = box.SelectionFont ?? box.Font;
        Color color = box.SelectionColor.IsEmpty ? box.ForeColor : box.SelectionColor;

        if (measure == null)
        {
            Bitmap bitmap = new Bitmap(1, 1);
            bitmap.SetResolution(96, 96);
            measure = Graphics.FromImage(bitmap);
            measure.PageUnit = GraphicsUnit.Pixel;
        }
        StringFormat format = new StringFormat(StringFormat.GenericDefault);
        format.FormatFlags |= StringFormatFlags.LineLimit;
        RectangleF rc = RectangleF.FromLTRB(fr.rc.left / 15f, fr.rc.top / 15f, fr.rc.right / 15f, fr.rc.bottom / 15f);

        int fitted = 0, lines;
        if (part.Length > 0)
        {
            measure.MeasureString(part, font, rc.Size, format, out fitted, out lines);
            if (fitted == 0)
            {
                // The box is lower than one line: the first line is placed anyway.
                measure.MeasureString(part, font, new SizeF(rc.Width, font.GetHeight(measure) * 1.5f), format, out fitted, out lines);
                fitted = Math.Max(fitted, 1);
            }
        }
        string placed = part.Substring(0, fitted);
        float used = (fitted > 0) ? measure.MeasureString(placed, font, new SizeF(rc.Width, 1e6f), format).Height : 0;
        fr.rc.bottom = fr.rc.top + (int)Math.Ceiling(used * 15);
        Marshal.StructureToPtr(fr, lParam, false);

        // The first int of a libgdiplus graphics is its backend: 0 cairo, 1 metafile.
        if (wParam != 0 && fitted > 0 && Marshal.ReadInt32(fr.hdc) == 0)
        {
            using (Graphics g = Graphics.FromHdc(fr.hdc))
            using (Brush brush = new SolidBrush(color))
            {
                float x = g.DpiX / 96f, y = g.DpiY / 96f;
                g.PageUnit = GraphicsUnit.Pixel;
                g.DrawString(placed, font, brush, new RectangleF(rc.X * x, rc.Y * y, rc.Width * x, used * y), format);
            }
        }
        return from + fitted;
    }
}
