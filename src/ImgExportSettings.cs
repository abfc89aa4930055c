/*
 * Holds the image type chosen for picture export, which defaults to Png. It also converts an
 * ImageType into the System.Drawing ImageFormat used when saving.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Imaging;

namespace DataReports
{
    public class ImgExportSettings
    {
        #region Members
        private ImageType _format;
        #endregion

        public ImgExportSettings()
        {
            Reset();
        }

        /// <summary>
        /// The constructor calls this, so Png is set as the default in one place only.
        /// </summary>
        public void Reset()
        {
            _format = ImageType.Png;
        }

        [Category("General Settings"),
        LocalizedDescription("h1", "Determines Image Type for output.")]
        public ImageType Format
        {
            get
            {
                return _format;
            }
            set
            {
                _format = value;
            }
        }

        /// <summary>
        /// Property editors and the designer find this method by its name. Returning false while
        /// the value is Png keeps the default out of saved code and shows it unbolded.
        /// </summary>
        public bool ShouldSerializeFormat()
        {
            return !(_format == ImageType.Png);
        }

        /// <summary>
        /// Static, so callers can convert without an instance. Bmp, Gif, Jpeg, Emf and Tiff map to
        /// their ImageFormat, and every other value returns Png.
        /// </summary>
        public static ImageFormat GetImageFormat(ImageType format)
        {
            if (format == ImageType.Bmp)
                return ImageFormat.Bmp;
            else if (format == ImageType.Gif)
                return ImageFormat.Gif;
            else if (format == ImageType.Jpeg)
                return ImageFormat.Jpeg;
            else if (format == ImageType.Emf)
                return ImageFormat.Emf;
            else if (format == ImageType.Wmf)
                return ImageFormat.Png;
            else if (format == ImageType.Tiff)
                return ImageFormat.Tiff;
            else
                return ImageFormat.Png;
        }
    }
}
