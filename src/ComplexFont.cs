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

        private static string subname_pm;
        private string _baseFont_pm;
        private TTFFile _ttffile_pm;
        private Single _scale_pm;
        private Single _sizeInPoints_pm;
        private string _fontname_pm;
        private FontStyle _style_pm;
        private Single _ascent_pm;
        private Single _descent_pm;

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

        internal bool IsError;

        internal ComplexFont(Font font_pm)
        {
            _fontname_pm= font_pm.FontFamily.Name;
            _style_pm= font_pm.Style;
            _sizeInPoints_pm= font_pm.SizeInPoints;
            IsError= false;
            this.Initialize_pm(font_pm);
        }

        internal ComplexFont(string fontname_pm, string fontfile_pm, FontStyle style_pm)
        {
            _fontname_pm= fontname_pm;
            _style_pm= style_pm;
            this.Initialize_pm(fontname_pm, fontfile_pm);
            IsError= false;
        }

        /// <summary>
        /// Gets a four-byte tag wich "ttcf"
        /// </summary>
        private static uint ttcf
        {
            get
            {
                string subname_pm= "ttcf";
                return ((uint)(subname_pm[0] |
                    (int)(subname_pm[1] << 8) |
                    (int)(subname_pm[2] << 16) |
                    (int)(subname_pm[3] << 24)));
            }
        }

        private void Initialize_pm(Font font_pm)
        {
            Graphics grp_pm= Graphics.FromHwnd(IntPtr.Zero);
            try
            {
                IntPtr graphicsHDC_pm = grp_pm.GetHdc();
                IntPtr orig_pm = IntPtr.Zero;

                Font fontClone_pm= (Font)font_pm.Clone();
                IntPtr rawFont_pm= fontClone_pm.ToHfont();

                try
                {
                    orig_pm = SelectObject(graphicsHDC_pm, rawFont_pm);

                    #region To get font data of ttf, ttc or otf
                     
                    uint originalSize_pm = GetFontData(graphicsHDC_pm, ttcf, 0, null, 0);
                    // Is ttcf outline?
                    uint isTTCFOutline = (originalSize_pm != uint.MaxValue) ? ttcf : 0;
                    if (originalSize_pm == uint.MaxValue)
                    {
                        // Is true-type outline?
                        originalSize_pm= GetFontData(graphicsHDC_pm, 0, 0, null, 0);
                    }

                    if (originalSize_pm == uint.MaxValue)
                    {
                        throw (new Exception("Error when reading font file"));
                    }

                    Byte[] originalData_pm = new Byte[originalSize_pm];
                    originalSize_pm = GetFontData(graphicsHDC_pm, isTTCFOutline, 0, originalData_pm, originalSize_pm);
                    if (originalSize_pm != originalData_pm.Length)
                    {
                        throw (new Exception("Error when reading font file"));
                    }

                    #endregion

                    SetFontFile_pm(font_pm, fontClone_pm.Name, originalData_pm, ((isTTCFOutline == ttcf) ? true : false)); 
                } 
                catch 
                {
                    IsError= true;
                    return; 
                } 
                finally 
                { 
                    fontClone_pm.Dispose(); 
                    SelectObject(graphicsHDC_pm, orig_pm); 
                    DeleteObject(rawFont_pm); 
                    grp_pm.ReleaseHdc(graphicsHDC_pm); 
                }

            } 
            finally 
            { 
                grp_pm.Dispose(); 
            }
        }

        private void Initialize_pm(string fontname_pm, string fontfile_pm)
        {
            using (FileStream fileStream_pm = new FileStream(fontfile_pm, 
                       FileMode.Open, FileAccess.Read)
                   )
            {
                if (fileStream_pm.Length > 0)
                {
                    byte[] data_pm = new byte[fileStream_pm.Length];
                    fileStream_pm.Read(data_pm, 0, data_pm.Length);
                    // Is ttcf outline?
                    bool isTTCFile_pm = (Path.GetExtension(fontfile_pm).ToLower() == ".ttc")? true: false;
                    // Set the font file
                    SetFontFile_pm(null, fontname_pm, data_pm, isTTCFile_pm);
                }
            }
        }

        private void SetFontFile_pm(Font font_pm, string fontname_pm, byte[] data_pm, bool isTTCFile_pm)
        {
            if (isTTCFile_pm) {
                TTCFile ttcfile_pm= new TTCFile(); 
                ttcfile_pm.Read(data_pm, fontname_pm);
                _ttffile_pm= ttcfile_pm[fontname_pm];
            } else {
                _ttffile_pm= new TTFFile(); // truetype file
                _ttffile_pm.Read(data_pm);
            }

            if (font_pm != null && _ttffile_pm.CMap.Format == 2) 
            {
                _ttffile_pm.CMap.Encoding= GetFontEncoding_pm(font_pm);
            }

            _scale_pm= 1000f / _ttffile_pm.Head.UnitsPerEm;
            _ascent_pm= (Single)Math.Round(_ttffile_pm.HHea.Ascender * _scale_pm);
            _descent_pm= (Single)Math.Round(_ttffile_pm.HHea.Descender * _scale_pm);
        }

        internal Single GetAscent(Single fontsize_pm)
        {
            return ((_ascent_pm * fontsize_pm) / 1000);
        }

        internal Single GetDescent(Single fontsize_pm)
        {
            return ((_descent_pm * fontsize_pm) / 1000);
        }

        internal Single GlyphWidth(char ch_pm)
        {
            return _ttffile_pm.GetCharWidth(ch_pm) * _scale_pm;
        }

        internal Single GlyphWidth(UInt16 glyIndex_pm)
        {
            return _ttffile_pm.GetCharWidth(glyIndex_pm) * _scale_pm;
        }

        internal Single GetCharWidth(char ch_pm, Single fontsize_pm)
        {
            return ((GlyphWidth(ch_pm) / 1000) * fontsize_pm);
        }

        internal Single GetTextWidth(String text_pm, Single fontsize_pm)
        {
            Single result= 0;
            for(int i= 0; i < text_pm.Length; i++)
            {
                result+= GetCharWidth(text_pm[i], fontsize_pm);
            }
            return result;
        }

        private static Encoding GetFontEncoding_pm(Font font_pm)
        {
            if(font_pm ==null) return null;
			
            // always back up the font before using hfont or you risk blowing up in spectacular ways
            Font cloneFont_pm= (Font)font_pm.Clone();
            Encoding enc_pm= null;
            Graphics grp_pm= Graphics.FromHwnd(IntPtr.Zero);
            IntPtr graphicsHDC_pm= grp_pm.GetHdc();
            IntPtr fontHDC_pm= cloneFont_pm.ToHfont();
            IntPtr orig_pm= SelectObject(graphicsHDC_pm, fontHDC_pm);
            try
            {
                // http://msdn.microsoft.com/msdnmag/issues/04/04/OpenTypeFonts/
                int iCharset = GetTextCharset(graphicsHDC_pm);
                CHARSETINFO csi = new CHARSETINFO();
                TranslateCharsetInfo((uint)iCharset, ref csi, 0x1); // = TCI_SRCCHARSET, 0x1

                enc_pm= System.Text.Encoding.GetEncoding(csi.ciACP);
            }
            finally
            {
                cloneFont_pm.Dispose();
                SelectObject(graphicsHDC_pm, orig_pm);
                DeleteObject(fontHDC_pm);
                grp_pm.ReleaseHdc(graphicsHDC_pm);
                grp_pm.Dispose();
            }
            return enc_pm;
        }
    }
}
