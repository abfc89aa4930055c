using System;
using System.Drawing;
using System.Windows.Forms;


namespace DataReports {
	/// <summary>
	/// A class implementing the functionality to obtain the thumbnail of a document
	/// </summary>
	public class ThumbnailGenerator {
		private Document _document_pm;
		private int _imageWidth_pm;
		private int _imageHeight_pm;
		private float scale_pm;


		/// <summary>
		/// A constructor to create an instance of <c>ThumbnailGenerator</c> class
		/// </summary>
		public ThumbnailGenerator() {
			_imageWidth_pm = 76;
			_imageHeight_pm = 106;
		}

		/// <summary>
		/// A property to set value for <c>Document</c> object
		/// </summary>
		/// <value>
		/// A reference to the <c>Document</c> object for which thumbnails 
		/// are to be generated is passed here
		/// </value>
		/// <remarks>
		/// Document needs to be set before calling the GetThumbnail which returns 
		/// the thumbnail for the document page corresponding to the page number
		/// </remarks>
		public Document Document {
			set {
				_document_pm = value;
				// set scale - assuming report width & height will set for report, 
				// because we are assigning thro report class
				SetScale_pm();			
			}
		}

		/// <summary>
		/// A property to set width for thumbnail image
		/// </summary>
		public int ImageWidth {
			get {
				return _imageWidth_pm;
			}
			set {
				_imageWidth_pm = value;	
				// set scale - assuming report width & height will set for report, 
				// because we are assigning thro report class
				SetScale_pm();
			}
		}
		/// <summary>
		/// A property to set height for thumbnail image
		/// </summary>
		public int ImageHeight {
			get {
				return _imageHeight_pm;
			}
			set {
				_imageHeight_pm = value;
				// set scale - assuming report width & height will set for report, 
				// because we are assigning thro report class
				SetScale_pm();
			}
		}
		
		/// <summary>
		/// Scales the width and height according to the page width and height
		/// </summary>
		private void SetScale_pm(){
			if (_document_pm == null) {
				return;
			}

			// Calculate the screen resolution based scale in proportion
			float docWidth_lm = obtaDexGraphics_zm.ScaleToDpi_zm(_document_pm.PageWidth * 96);
			float docHeight_lm = obtaDexGraphics_zm.ScaleToDpi_zm(_document_pm.PageHeight * 96);
			
			if (docHeight_lm > docWidth_lm) {
				scale_pm = (float)_imageHeight_pm / docHeight_lm;
				_imageWidth_pm = (int) ( scale_pm * docWidth_lm );
			} else {
				scale_pm = (float)_imageWidth_pm / docWidth_lm;
				_imageHeight_pm = (int) ( scale_pm * docHeight_lm );
			}
		}

		/// <summary>
		/// Abort method callback to create thumbnail image
		/// </summary>
		private bool ThumbnailCallback_pm() {
			return false;
		}

		/// <summary>
		/// A method to obtain the thumbnail for the specified page
		/// </summary>
		/// <param name="pageNo">The page number whose thumbnail should be returned</param>
		/// <returns>A thumbnail image for the page</returns>
		/// <remarks>
		/// A numeric page number must be must be passed. The page number starts from 1. 
		/// Trying to pass a numeric value equal to zero or greater than number of pages in 
		/// document will result in method returning <c>null</c>.
		/// </remarks>
		public Image GetThumbnail(int pageNo) {	

			if (_document_pm == null || pageNo < 1 || pageNo > _document_pm.MaxPages ) {
				return null;
			}

			Image thumbnailImg_lm = null;
			using (Bitmap img_lm = new Bitmap(_imageWidth_pm, _imageHeight_pm))
			{
				using (Graphics g_lm = Graphics.FromImage(img_lm))
				{
					g_lm.FillRectangle( SystemBrushes.Window, 0, 0, _imageWidth_pm, _imageHeight_pm);

					// set scale graphics to which page will be printed
					g_lm.ScaleTransform(scale_pm, scale_pm);

					// print the document page
					_document_pm.PrintPage(g_lm, pageNo-1, 0);
				}

				// create a thumbnail image with callback to abort if it should be so
				Image.GetThumbnailImageAbort callback_lm = 
					new Image.GetThumbnailImageAbort(ThumbnailCallback_pm);

				// return the thumbnail image
				thumbnailImg_lm = img_lm.GetThumbnailImage( img_lm.Width, 
					img_lm.Height, callback_lm, System.IntPtr.Zero);
			}

			return thumbnailImg_lm;
		}
	}
}
