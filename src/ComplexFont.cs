/*
 * Loads the raw data of a TrueType or OpenType font, either from a GDI font object through
 * GetFontData or from a font file, and turns it into metrics for text measuring. Both constructors
 * go through an Initialize overload into SetFontFile. SetFontFile parses the data with TTFFile, or
 * picks one face out of a TTCFile collection, sets the cmap encoding for format 2 fonts, and
 * converts the scale, ascent and descent to 1000 units per em. The measuring methods then scale
 * those values by a point size, so they depend on SetFontFile having run. Failures on the GDI path
 * only set IsError, while exceptions on the file path reach the caller.
 */
namespace DataReports 
{
    using System;
    using System.Runtime.InteropServices;
    using System.Drawing;
    using System.Text;
    using System.IO;
	
    internal class ComplexFont
    {
        #region Private members...

        private static string subname;
        private string _baseFont;
        private TTFFile _ttffile;
        private Single _scale;
        private Single _sizeInPoints;
        private string _fontname;
        private FontStyle _style;
        private Single _ascent;
        private Single _descent;

        [DllImport("gdi32", EntryPoint="SelectObject")]
        private static extern IntPtr SelectObject (
            IntPtr hdc, 
            IntPtr hObject);

        [DllImport("gdi32.dll")]
        public static extern uint GetFontData(IntPtr hdc, uint dwTable, uint dwOffset, byte [] lpvBuffer, uint cbData);

        [DllImport("gdi32.dll")] [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern int GetTextCharset(IntPtr hdc);
		
        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern bool TranslateCharsetInfo(
            [In] UInt32 pSrc, 
            [In, Out] ref CHARSETINFO lpCs, 
            [In] UInt32 dwFlags);
        #endregion Private members

        /// <summary>
        /// Set when the Font constructor could not read or parse the font; the object then holds no
        /// font data.
        /// </summary>
        internal bool IsError;

        internal ComplexFont(Font font)
        {
            _fontname= font.FontFamily.Name;
            _style= font.Style;
            _sizeInPoints= font.SizeInPoints;
            // Cleared before Initialize, so a failure recorded there stays visible.
            IsError= false;
            this.Initialize(font);
        }

        internal ComplexFont(string fontname, string fontfile, FontStyle style)
        {
            _fontname= fontname;
            _style= style;
            this.Initialize(fontname, fontfile);
            // Exceptions from the file path leave the constructor, so this line runs only after a
            // successful load or an empty file.
            IsError= false;
        }

        /// <summary>
        /// Gets a four-byte tag wich "ttcf"
        /// </summary>
        private static uint ttcf
        {
            get
            {
                string tag= "ttcf";
                // Packs the characters with the first in the lowest byte, the order GetFontData
                // expects for a table tag.
                return ((uint)(tag[0] |
                    (tag[1] << 8) |
                    (tag[2] << 16) |
                    (tag[3] << 24)));
            }
        }

        private void Initialize(Font font)
        {
            Graphics grp= Graphics.FromHwnd(IntPtr.Zero);
            try
            {
                IntPtr graphicsHDC = grp.GetHdc();
                IntPtr orig = IntPtr.Zero;

                // The HFONT is made from a copy, which the finally block disposes.
                Font fontClone= (Font)font.Clone();
                IntPtr rawFont= fontClone.ToHfont();

                try
                {
                    orig = SelectObject(graphicsHDC, rawFont);

                    #region To get font data of ttf, ttc or otf
                     
                    // With a null buffer, the ttcf tag returns the size of the whole collection
                    // when the font is part of one, or uint.MaxValue otherwise. Table 0 then asks
                    // for the size of the whole single-font file.
                    uint originalSize = GetFontData(graphicsHDC, ttcf, 0, null, 0);
                    // Is ttcf outline?
                    uint tableTag = (originalSize != uint.MaxValue) ? ttcf : 0;
                    if (originalSize == uint.MaxValue)
                    {
                        // Is true-type outline?
                        originalSize= GetFontData(graphicsHDC, 0, 0, null, 0);
                    }

                    if (originalSize == uint.MaxValue)
                    {
                        throw (new Exception("Error when reading font file"));
                    }

                    Byte[] originalData = new Byte[originalSize];
                    // This second call copies the data; a short read counts as failure.
                    originalSize = GetFontData(graphicsHDC, tableTag, 0, originalData, originalSize);
                    if (originalSize != originalData.Length)
                    {
                        throw (new Exception("Error when reading font file"));
                    }

                    #endregion

                    SetFontFile(font, fontClone.Name, originalData, ((tableTag == ttcf) ? true : false)); 
                } 
                catch 
                {
                    // Any failure here, including parse errors inside SetFontFile, is reported
                    // only through IsError.
                    IsError= true;
                    return; 
                } 
                finally 
                { 
                    fontClone.Dispose(); 
                    // The original object is selected back before the HFONT is deleted, because
                    // GDI must not delete an object still selected into a DC.
                    SelectObject(graphicsHDC, orig); 
                    DeleteObject(rawFont); 
                    grp.ReleaseHdc(graphicsHDC); 
                }

            } 
            finally 
            { 
                grp.Dispose(); 
            }
        }

        private void Initialize(string fontname, string fontfile)
        {
            using (FileStream fileStream = new FileStream(fontfile, 
                       FileMode.Open, FileAccess.Read)
                   )
            {
                // An empty file is skipped and loads no font data. Here a collection is recognized
                // only by the .ttc extension, while the GDI path probes the data.
                if (fileStream.Length > 0)
                {
                    byte[] data = new byte[fileStream.Length];
                    fileStream.Read(data, 0, data.Length);
                    // Is ttcf outline?
                    bool isTTCFile = (Path.GetExtension(fontfile).ToLower() == ".ttc")? true: false;
                    // Set the font file
                    SetFontFile(null, fontname, data, isTTCFile);
                }
            }
        }

        private void SetFontFile(Font font, string fontname, byte[] data, bool isTTCFile)
        {
            if (isTTCFile) {
                // For a collection, the face is picked from the collection by font name.
                TTCFile ttcfile= new TTCFile(); 
                ttcfile.Read(data, fontname);
                _ttffile= ttcfile[fontname];
            } else {
                _ttffile= new TTFFile(); // truetype file
                _ttffile.Read(data);
            }

            // A format 2 cmap needs a code page to re-encode Unicode characters. Only a GDI font
            // can supply one, so the file path leaves Encoding null.
            if (font != null && _ttffile.CMap.Format == 2) 
            {
                _ttffile.CMap.Encoding= GetFontEncoding(font);
            }

            // Converts font units to 1000 per em, e.g. UnitsPerEm 2048 gives 0.48828, so an hhea
            // ascender of 1854 becomes 905.
            _scale= 1000f / _ttffile.Head.UnitsPerEm;
            _ascent= (Single)Math.Round(_ttffile.HHea.Ascender * _scale);
            _descent= (Single)Math.Round(_ttffile.HHea.Descender * _scale);
        }

        internal Single GetAscent(Single fontsize)
        {
            // Ascent is held in 1000-per-em units, so at 12 points 905 gives 905 * 12 / 1000 =
            // 10.86; descent keeps the sign stored in hhea.
            return ((_ascent * fontsize) / 1000);
        }

        internal Single GetDescent(Single fontsize)
        {
            return ((_descent * fontsize) / 1000);
        }

        internal Single GlyphWidth(char ch)
        {
            return _ttffile.GetCharWidth(ch) * _scale;
        }

        internal Single GlyphWidth(UInt16 glyIndex)
        {
            return _ttffile.GetCharWidth(glyIndex) * _scale;
        }

        internal Single GetCharWidth(char ch, Single fontsize)
        {
            // GlyphWidth is in 1000-per-em units, so a width of 500 at 10 points gives 5.
            return ((GlyphWidth(ch) / 1000) * fontsize);
        }

        internal Single GetTextWidth(String text, Single fontsize)
        {
            Single result= 0;
            // Widths are summed one character at a time with no kerning or shaping; an empty
            // string gives 0.
            for(int i= 0; i < text.Length; i++)
            {
                result+= GetCharWidth(text[i], fontsize);
            }
            return result;
        }

        private static Encoding GetFontEncoding(Font font)
        {
            if(font ==null) return null;
			
            // always back up the font before using hfont or you risk blowing up in spectacular ways
            Font cloneFont= (Font)font.Clone();
            Encoding enc= null;
            Graphics grp= Graphics.FromHwnd(IntPtr.Zero);
            IntPtr graphicsHDC= grp.GetHdc();
            IntPtr hfont= cloneFont.ToHfont();
            IntPtr orig= SelectObject(graphicsHDC, hfont);
            try
            {
                // http://msdn.microsoft.com/msdnmag/issues/04/04/OpenTypeFonts/
                int iCharset = GetTextCharset(graphicsHDC);
                // The charset of the font selected into the DC is turned into an ANSI code page,
                // and the Encoding for that code page is returned.
                CHARSETINFO csi = new CHARSETINFO();
                TranslateCharsetInfo((uint)iCharset, ref csi, 0x1); // = TCI_SRCCHARSET, 0x1

                enc= System.Text.Encoding.GetEncoding(csi.ciACP);
            }
            finally
            {
                // As in Initialize, the original object is selected back before the HFONT is
                // deleted and the DC is released.
                cloneFont.Dispose();
                SelectObject(graphicsHDC, orig);
                DeleteObject(hfont);
                grp.ReleaseHdc(graphicsHDC);
                grp.Dispose();
            }
            return enc;
        }
    }
}
