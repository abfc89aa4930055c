/*
 * Static helpers used by the report code: they load embedded toolbox and image-list bitmaps with
 * their background keyed out, fetch images from disk or URLs and re-encode them as PNG or JPEG,
 * and transform strings through Base64, AES, XOR and XML escaping. They also build colours and
 * brushes, run the script edit and compile dialogs, and show a message box through an optional
 * custom object found by reflection. Bitmaps are copied to 32-bit ARGB by ToArgb before
 * MakeTransparent is applied. The only shared state is the read-only parameter-type array for the
 * custom Show lookup.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Runtime.Versioning;	// for resolving ambiguous in framework new version

namespace DataReports
{
	/// <summary>
	/// Helper class.
	/// </summary>
	public class Helper
	{
		/// <summary>
		/// Keys out the colour found at transparentPixel, then calls MakeTransparent() with no
		/// argument. AddStrip cuts the strip into images of imageSize width, so the bitmap width
		/// should be a multiple of it; for example, a 160x16 strip with 16x16 images gives 10
		/// images.
		/// </summary>
		public static ImageList LoadImageListStream(Assembly assembly, string imageName, Size imageSize, Point transparentPixel)
		{ 
			ImageList iList = new ImageList(); 
			iList.ImageSize = imageSize; 
			Bitmap bmp = ToArgb(new Bitmap(assembly.GetManifestResourceStream(imageName)));
			bmp.MakeTransparent(bmp.GetPixel(transparentPixel.X, transparentPixel.Y));
			bmp.MakeTransparent();
			iList.Images.AddStrip(bmp);
			return iList; 
		} 
		/// <summary>
		/// Each array index holds the embedded resource loaded for it, from 0 for Label to 12 for
		/// CrossSectionLine. A missing resource name makes GetManifestResourceStream return null,
		/// and the Bitmap constructor then throws.
		/// </summary>
		public static Bitmap[] ToolBoxBitmap(Assembly assembly)
		{
			Bitmap[] bitmaps = new Bitmap[13];			 
			Bitmap bmp = new Bitmap(assembly.GetManifestResourceStream("DataReports.Design.Resources.Label.bmp"));
			GetToolBoxBitmap(ref bmp);
			bitmaps[0] = bmp;
			bmp = new Bitmap(assembly.GetManifestResourceStream("DataReports.Design.Resources.TextBox.bmp"));
			GetToolBoxBitmap(ref bmp);
			bitmaps[1] = bmp;
			bmp = new Bitmap(assembly.GetManifestResourceStream("DataReports.Design.Resources.CheckBox.bmp"));
			GetToolBoxBitmap(ref bmp);
			bitmaps[2] = bmp; 
			bmp = new Bitmap(assembly.GetManifestResourceStream("DataReports.Design.Resources.Picture.bmp"));
			GetToolBoxBitmap(ref bmp);
			bitmaps[3] = bmp; 
			bmp = new Bitmap(assembly.GetManifestResourceStream("DataReports.Design.Resources.Shape.bmp"));
			GetToolBoxBitmap(ref bmp);
			bitmaps[4] = bmp;
			bmp = new Bitmap(assembly.GetManifestResourceStream("DataReports.Design.Resources.Line.bmp"));
			GetToolBoxBitmap(ref bmp);
			bitmaps[5] = bmp;
			bmp = new Bitmap(assembly.GetManifestResourceStream("DataReports.Design.Resources.RichText.bmp"));
			GetToolBoxBitmap(ref bmp);
			bitmaps[6] = bmp;
			bmp = new Bitmap(assembly.GetManifestResourceStream("DataReports.Design.Resources.SubReport.bmp"));
			GetToolBoxBitmap(ref bmp);
			bitmaps[7] = bmp;
			bmp = new Bitmap(assembly.GetManifestResourceStream("DataReports.Design.Resources.PageBreak.bmp"));
			GetToolBoxBitmap(ref bmp);
			bitmaps[8] = bmp;
			bmp = new Bitmap(assembly.GetManifestResourceStream("DataReports.Design.Resources.Barcode.bmp"));
			GetToolBoxBitmap(ref bmp);
			bitmaps[9] = bmp;
			bmp = new Bitmap(assembly.GetManifestResourceStream("DataReports.Design.Resources.Chart.bmp"));
			GetToolBoxBitmap(ref bmp);
			bitmaps[10] = bmp;
			bmp = new Bitmap(assembly.GetManifestResourceStream("DataReports.Design.Resources.CrossSectionBox.bmp"));
			GetToolBoxBitmap(ref bmp);
			bitmaps[11] = bmp;
			bmp = new Bitmap(assembly.GetManifestResourceStream("DataReports.Design.Resources.CrossSectionLine.bmp"));
			GetToolBoxBitmap(ref bmp);
			bitmaps[12] = bmp;
			return bitmaps;
		} 


		/// <summary>
		/// Replaces the bitmap by an ARGB copy in which the colour of the lower-left pixel, the
		/// background of a toolbox bitmap, is transparent.
		/// </summary>
		private static void GetToolBoxBitmap(ref Bitmap bmp)
		{ 
			bmp = ToArgb(bmp);
			bmp.MakeTransparent(bmp.GetPixel(0, bmp.Height - 1));
		} 

		/// <summary>
		/// A 32-bit ARGB copy of the bitmap. Mono's MakeTransparent turns the colour into opaque white
		/// on a bitmap without alpha (the embedded 24-bit bmps), but keys it out on an ARGB one.
		/// </summary>
		private static Bitmap ToArgb(Bitmap bmp)
		{
			Bitmap argb = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(argb))
			{
				// The explicit destination rectangle draws the source at its pixel size, whatever
				// its DPI, so the copy matches pixel for pixel.
				g.DrawImage(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
			}
			return argb;
		}

		/// <summary>
		/// Decodes Base64 to UTF-16LE text and is the inverse of ToBase64String. For example,
		/// "QQA=" decodes to bytes 41 00, which is "A".
		/// </summary>
		public static String FromBase64String(String strBase64)
		{
			return System.Text.Encoding.Unicode.GetString(Convert.FromBase64String(strBase64));
		}

		public static String ToBase64String(String strInput)
		{
			return Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(strInput));
		}

        #region -- Check box image --
        /// <summary>
		/// check picture
		/// </summary>
		/// <param name="bmp">Bitmap object</param>
		public static void Check(ref Bitmap bmp)
		{
			bmp = new Bitmap(12, 12, PixelFormat.Format24bppRgb);
			bmp.MakeTransparent();
			bmp.SetPixel(8, 2, Color.Black);
			bmp.SetPixel(9, 2, Color.Black);
			bmp.SetPixel(8, 3, Color.Black);
			bmp.SetPixel(9, 3, Color.Black);
			bmp.SetPixel(7, 4, Color.Black);
			bmp.SetPixel(8, 4, Color.Black);
			bmp.SetPixel(7, 5, Color.Black);
			bmp.SetPixel(8, 5, Color.Black);
			bmp.SetPixel(3, 6, Color.Black);
			bmp.SetPixel(4, 6, Color.Black);
			bmp.SetPixel(6, 6, Color.Black);
			bmp.SetPixel(7, 6, Color.Black);
			bmp.SetPixel(3, 7, Color.Black);
			bmp.SetPixel(4, 7, Color.Black);
			bmp.SetPixel(6, 7, Color.Black);
			bmp.SetPixel(7, 7, Color.Black);
			bmp.SetPixel(4, 8, Color.Black);
			bmp.SetPixel(5, 8, Color.Black);
			bmp.SetPixel(6, 8, Color.Black);
			bmp.SetPixel(4, 9, Color.Black);
			bmp.SetPixel(5, 9, Color.Black);
			bmp.SetPixel(6, 9, Color.Black);
			bmp.SetPixel(5, 10, Color.Black);
		}
        #endregion    

        #region -- Trust Level --
        /// <summary>
        /// Reports partial trust when a demand for unmanaged-code permission fails.
        /// </summary>
        public static bool IsPartialTrust()
		{
			return !IsPermissionGranted(new SecurityPermission(SecurityPermissionFlag.UnmanagedCode)); 
		}

		/// <summary>
		/// Demand throws SecurityException when the permission is not granted. That exception
		/// becomes false, and any other exception propagates.
		/// </summary>
		public static bool IsPermissionGranted(System.Security.IPermission permission) 
		{ 
			try 
			{ 
				permission.Demand(); return true;
			} 
			catch (SecurityException) 
			{	 
				return false; 
			} 
		} 
		#endregion 

		#region -- GetImage/GenImageKey/AES --
		public static Image GetImage(string path)
		{ 
			if (IsNullString(path)) return null; 
			Image img = null; 
			try 
			{ 
				if (path.StartsWith("file://") || path.StartsWith("http://") || path.StartsWith("https://")) 
				{
					Stream stream = GetResponseStream(new Uri(path));
					if (stream != null) 
						img = Image.FromStream(stream); 
					else 
						img = null; 
				} 
				else 
				{ 
					path = System.IO.Path.GetFullPath(path); 
					if (!IsNullString(path) && System.IO.File.Exists(path)) 
						img = Image.FromFile(path); 
				} 
			} 
			catch{img = null;} 

			return img;
		}

		public static bool IsNullString(string s) 
		{ 
			if (string.IsNullOrEmpty(s)) return true;
			return false; 
		}

		/// <summary>
		/// Returns null when the request or response cannot be obtained, including on any
		/// exception.
		/// </summary>
		public static Stream GetResponseStream(Uri url) 
		{
			Stream stream;
			try 
			{
				WebRequest request = WebRequest.Create(url); 
				WebResponse response = request != null ? request.GetResponse() : null; 
				stream = response != null ? response.GetResponseStream() : null; 
			} 
			catch{stream = null;} 

			return stream;
		}

		/// <summary>
		/// Metafile is tested first, so any metafile reports "emf". Every format not listed, PNG
		/// included, falls through to "png".
		/// </summary>
		public static string GetMimeType(Image image)
		{ 
			ImageFormat format = image.RawFormat; 
			if (image is Metafile) return "emf"; 
			else if (format.Equals(ImageFormat.Bmp)) return "bmp"; 
			else if (format.Equals(ImageFormat.Gif)) return "gif"; 
			else if (format.Equals(ImageFormat.Jpeg)) return "jpg"; 
			else if (format.Equals(ImageFormat.Tiff)) return "tif"; 
			return "png"; 
		} 

		/// <summary>
		/// The parts are concatenated with no separators. For example, a 100x50 PNG at 96 DPI in
		/// Format32bppArgb with bytesize 1234 gives "img[png100509696Format32bppArgb1234]".
		/// Resolutions are formatted with the current culture.
		/// </summary>
		public static string GenImageKey(Image image, int bytesize)
		{ 
			return string.Format(@"img[{0}{1}{2}{3}{4}{5}{6}]",
								Helper.GetMimeType(image),
								image.Width,
								image.Height,
								image.HorizontalResolution,
								image.VerticalResolution,
								image.PixelFormat,
								bytesize);
		}

		/// <summary>
		/// The salt is the MD5 hash of the key's UTF-16 bytes, so Key and IV depend on the key
		/// alone. The same key and text always give the same Base64 output, and AESDecryptString
		/// derives the identical Key and IV. Any exception returns an empty string.
		/// </summary>
		internal static string AESEncryptString(string key, string data)
		{
			try
			{
				PasswordDeriveBytes deriveBytes = new PasswordDeriveBytes(key, new MD5CryptoServiceProvider().ComputeHash(new UnicodeEncoding().GetBytes(key))); 

				byte[] clearBytes = Encoding.UTF8.GetBytes(data); 
				MemoryStream ms = new MemoryStream();
                Rijndael aes1 = Rijndael.Create();

                // Key (32 bytes) and IV (16 bytes) are drawn in this order from one
                // PasswordDeriveBytes. Decryption must draw them in the same order to get the same
                // values.
                aes1.Key = deriveBytes.GetBytes(32); 
				aes1.IV = deriveBytes.GetBytes(16); 			
				CryptoStream cs = new CryptoStream(ms, aes1.CreateEncryptor(),CryptoStreamMode.Write); 
				cs.Write(clearBytes, 0, clearBytes.Length); 
				cs.FlushFinalBlock(); 
				return Convert.ToBase64String(ms.ToArray()); 
			}
			catch
			{
				return String.Empty; 
			}
		}

		/// <summary>
		/// Returns an empty string on invalid Base64, a wrong key or a padding error, so an empty
		/// result cannot be told apart from an empty plaintext.
		/// </summary>
		internal static string AESDecryptString(string key, string data)
		{
			try 
			{
				PasswordDeriveBytes deriveBytes = new PasswordDeriveBytes(key, new MD5CryptoServiceProvider().ComputeHash(new UnicodeEncoding().GetBytes(key))); 

				byte[] clearBytes = Convert.FromBase64String(data); 
				MemoryStream ms = new MemoryStream();
                Rijndael aes1 = Rijndael.Create();
				aes1.Key = deriveBytes.GetBytes(32); 
				aes1.IV = deriveBytes.GetBytes(16); 
				CryptoStream cs = new CryptoStream(ms, aes1.CreateDecryptor(), CryptoStreamMode.Write); 
				cs.Write(clearBytes, 0, clearBytes.Length); 
				cs.FlushFinalBlock(); 
				return Encoding.UTF8.GetString(ms.ToArray()); 
			}
			catch
			{
				return String.Empty;
			}
		}
		#endregion

		internal static string XmlEncode(string xml)
		{
			// The ampersand is replaced first so the entities added later are not escaped again.
			// CRLF is replaced before a lone LF so that a Windows line break becomes one &#10;
			// rather than a stray CR plus &#10;.
			return xml.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;").Replace("\r\n", "&#10;").Replace("\n", "&#10;");
		}

		#region -- saveimagetoarray/saveimagetostream --
		/// <summary>
		/// PNG and JPEG keep their format, and every other format is re-encoded as PNG. Exceptions
		/// from Save propagate, because the finally block only closes the buffer.
		/// </summary>
		public static byte[] SaveImageToArray(Image image)
		{ 
			byte[] buffer = new byte[0]; 
			MemoryStream fs = new MemoryStream(); 
			try 
			{ 
				ImageFormat imgFormat = image.RawFormat; 
				imgFormat = (!imgFormat.Equals(ImageFormat.Png) && !imgFormat.Equals(ImageFormat.Jpeg)) ? ImageFormat.Png : imgFormat; 
				ImageCodecInfo encoderInfo = GetEncoder(imgFormat); 
				if (encoderInfo == null) 
					encoderInfo = GetEncoder(ImageFormat.Png); 

				image.Save(fs, encoderInfo, null); 
				buffer = fs.ToArray(); 
			} 
			finally 
			{ 
				fs.Close(); 
			} 
			
			return buffer; 
		}

		/// <summary>
		/// Unlike SaveImageToArray, a failure returns null instead of throwing. After Save the
		/// MemoryStream position is at its end, so a reader must seek to 0 first.
		/// </summary>
		public static Stream SaveImageToStream(Image image)
		{
			Stream stream = new MemoryStream();
			try
			{
				ImageFormat format = image.RawFormat;
				format = (format.Equals(ImageFormat.Png) || format.Equals(ImageFormat.Jpeg)) ? format : ImageFormat.Png;
				ImageCodecInfo encoderInfo = GetEncoder(format);
				if (encoderInfo == null)
					encoderInfo = GetEncoder(ImageFormat.Png);

				image.Save(stream, encoderInfo, null);
			} 
			catch
			{
				stream = null; 
			}
			
			return stream;
		}

		/// <summary>
		/// Matches the codec's FormatID to the format GUID and returns null when no installed
		/// encoder matches.
		/// </summary>
		internal static ImageCodecInfo GetEncoder(ImageFormat format)
		{
			ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();

			for (int i = 0; i < encoders.Length; i++) 
			{ 
				if (encoders[i].FormatID.Equals(format.Guid)) 
					return encoders[i]; 
			}

			return null; 
		}

		/// <summary>
		/// False when either string is null, even when both are null. Otherwise the comparison is
		/// ordinal-free and uses the invariant culture.
		/// </summary>
		internal static bool strCompare(string strA, string strB, bool ignoreCase)
		{
			if ((strA != null) && ((strB != null) && (string.Compare(strA, strB, ignoreCase, CultureInfo.InvariantCulture) == 0)))
			{
				return true;
			}
			return false;
		}
		#endregion		

		/// <summary>
		/// A zero window handle gives a screen Graphics. If that fails, a Graphics over a 1x1
		/// bitmap is returned so callers still get a device for measuring.
		/// </summary>
		public static Graphics CreateGraphics()
		{
			Graphics graphics;
			try 
			{
				graphics = Graphics.FromHwnd(IntPtr.Zero);
			}
			catch
			{
				graphics = Graphics.FromImage(new Bitmap(1,1));
			}
			return graphics;
		}

		#region -- Script Editor --
		/// <summary>
		/// Only Script and sLang are written back, and only when the dialog returns OK. On cancel
		/// they keep their incoming values.
		/// </summary>
		public static void ScriptEdit(ref string[] Name, ref ScriptLanguage sLang, ref string Script, ref string[] refAssemblies, ref string[] refNamespace)
		{ 
			ScriptEditor frmScript = new ScriptEditor(); 
			frmScript.Initialize(Name, ref sLang, ref Script, ref refAssemblies, ref refNamespace); 
			if (frmScript.ShowDialog() == DialogResult.OK) 
			{ 
				Script = frmScript.rtfScript.Text; 
				sLang = frmScript.Lang; 
			}
		}


		/// <summary>
		/// The list is cleared before compiling so errors from an earlier run do not remain.
		/// </summary>
		public static bool CompileScript(ref ListView lvErrors, ScriptLanguage lang, ref string script, ref string[] refAssemblies, ref string[] refNamespace)
		{ 
			lvErrors.Items.Clear(); 
			ScriptEngine se = new ScriptEngine(); 
			se.Language = lang; 
			se.Source = script; 
			se.ScriptRefAssemblies = refAssemblies; 
			se.ScriptRefNameSpaces = refNamespace; 
			if (!se.Compile(false)) 
			{ 
				foreach (System.CodeDom.Compiler.CompilerError error in se.Errors) 
				{ 
					// add the compile error to the list 
					ListViewItem lvi = new  ListViewItem(error.ErrorText); 
					lvi.SubItems.Add((error.Line - se.CodeStartIdx).ToString()); 
					lvErrors.Items.Add(lvi); 
				} 
				return false; 
			} 
			else 
			{ 
				lvErrors.Items.Clear();
				return true;
			}
		}
		#endregion

		#region -- GetColor/CreateLinearGradientBrush --
		/// <summary>
		/// -1 means no colour and gives Color.Empty. Otherwise bits 16 to 23 are red, 8 to 15 green
		/// and 0 to 7 blue; for example, 0x123456 gives R 18, G 52, B 86.
		/// </summary>
		public static Color GetColor(int rgb)
		{ 
			if ((rgb == -1)) return Color.Empty; 
			return Color.FromArgb((rgb & 16711680) >> 16, (rgb & 65280) >> 8, rgb & 255); 
		} 

		/// <summary>
		/// Same decoding as GetColor(int), with the alpha supplied separately.
		/// </summary>
		public static Color GetColor(int alpha, int rgb)
		{ 
			if ((rgb == -1)) return Color.Empty; 
			return Color.FromArgb(alpha, (rgb & 16711680) >> 16, (rgb & 65280) >> 8, rgb & 255); 
		} 

		public static Brush CreateLinearGradientBrush(Rectangle r,
			Color color1,
			Color color2,
			float gradientAngle)
		{

			// LinearGradientBrush throws on a zero-size rectangle, so width and height are raised
			// to at least 1.
			if(r.Width <= 0) r.Width = 1;
			if(r.Height <= 0) r.Height = 1;

			if(color2 != Color.Empty)
			{	
				// The gradient rectangle starts one pixel higher and is one pixel taller than r.
				return new LinearGradientBrush(
					new Rectangle(r.X, r.Y - 1, r.Width , r.Height + 1),
					color1,
					color2,
					gradientAngle);
			}
			else
			{
				// Color.Empty as the second colour selects a plain solid fill.
				return new SolidBrush(color1);
			}
		}

		#endregion

		#region -- ShowMessageBox --
		/// <summary>
		/// Signature that a custom message box object must expose as a public Show method: text,
		/// caption, buttons, icon.
		/// </summary>
		private static Type[] paraShowMethod = new Type[] {typeof(string), 
																 typeof(string), 
																 typeof(MessageBoxButtons), 
																 typeof(MessageBoxIcon)};
		/// <summary>
		/// Any custom object without a matching Show falls back to MessageBox.Show. An exception
		/// thrown inside the custom Show also falls back, so both boxes can appear.
		/// </summary>
		public static void ShowMessageBox(ref object customMessageBox, 
										string text, 
										string caption, 
										MessageBoxButtons msgButtons, 
										MessageBoxIcon msgIcon)
		{
			bool customShown = false;
			if (customMessageBox != null)
			{
				try 
				{
					// invoke custom messagebox
					MethodInfo mi = customMessageBox.GetType().GetMethod("Show", paraShowMethod);
					if (mi != null)
					{
						mi.Invoke(customMessageBox, new object[]{text, caption, msgButtons, msgIcon});
						customShown = true;
					}
				} 
				catch 
				{
					customShown = false;
				}
			}
			if (!customShown)
			{
				// invoke standard default message
				MessageBox.Show(text, caption, msgButtons, msgIcon);
			}
		}
		#endregion

		#region -- encrypting/decrypting(native) --
		/// <summary>
		/// Each int is XORed with 129 and cast to char; for example, 192 ^ 129 = 65, which is 'A'.
		/// Applying the same XOR to the resulting codes restores the input.
		/// </summary>
		internal static string XOREncryptDecrypt(int[] s)
		{
			// get length
			int len = s.Length;
			
			// get a large enough buffer
			StringBuilder str = new StringBuilder(s.Length);

			// xor each character with character code 129
			for(int i=0; i < len; i++)
			{
				str.Append((char)(s[i] ^ 129));
			}
			return str.ToString();
		}

		#endregion

		/// <summary>
		/// True only when all four sides share the top side's style and colour.
		/// </summary>
		internal static bool IsSymmetric(Border border)
		{
			if (border.BorderTopStyle != border.BorderLeftStyle ||
				border.BorderTopStyle != border.BorderBottomStyle ||
				border.BorderTopStyle != border.BorderRightStyle)
			{
				return false;
			}
			if (border.BorderTopColor != border.BorderLeftColor ||
				border.BorderTopColor != border.BorderBottomColor ||
				border.BorderTopColor != border.BorderRightColor)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Each char is truncated to its low byte, so characters above 255 wrap; for example,
		/// U+20AC becomes 0xAC. Null or empty input returns null, not an empty array.
		/// </summary>
		internal static byte[] GetISOBytes(string s)
		{
			if (Helper.IsNullString(s)) return null;
			int len = s.Length;
			byte[] buffer = new byte[len];
			for (int i = 0; i < len; i++) 
				buffer[i] = (byte)s[i];	// ISO-8859-1
			
			return buffer;
		}

	}
}
