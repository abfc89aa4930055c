using System;
using System.Drawing;
using System.Windows.Forms;


namespace DataReports {
	/// <summary>
	/// A class implementing the functionality to obtain the thumbnail of a document
	/// </summary>
	public class ThumbnailGenerator {
		private Document _document;
		private int _imageWidth;
		private int _imageHeight;
		private float scale;


		/// <summary>
		/// A constructor to create an instance of <c>ThumbnailGenerator</c> class
		/// </summary>
		public ThumbnailGenerator() {
			_imageWidth = 76;
			_imageHeight = 106;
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
				_document = value;
				// set scale - assuming report width & height will set for report, 
				// because we are assigning thro report class
				SetScale();			
			}
		}

		/// <summary>
		/// A property to set width for thumbnail image
		/// </summary>
		public int ImageWidth {
			get {
				return _imageWidth;
			}
			set {
				_imageWidth = value;	
				// set scale - assuming report width & height will set for report, 
				// because we are assigning thro report class
				SetScale();
			}
		}
		/// <summary>
		/// A property to set height for thumbnail image
		/// </summary>
		public int ImageHeight {
			get {
				return _imageHeight;
			}
			set {
				_imageHeight = value;
				// set scale - assuming report width & height will set for report, 
				// because we are assigning thro report class
				SetScale();
			}
		}
		
		/// <summary>
		/// Scales the width and height according to the page width and height
		/// </summary>
		private void SetScale(){
			if (_document == null) {
				return;
			}

			// Calculate the screen resolution based scale in proportion
			float docWidth = obtaDexGraphics.ScaleToDpi(_document.PageWidth * 96);
			float docHeight = obtaDexGraphics.ScaleToDpi(_document.PageHeight * 96);
			
			if (docHeight > docWidth) {
				scale = (float)_imageHeight / docHeight;
				_imageWidth = (int) ( scale * docWidth );
			} else {
				scale = (float)_imageWidth / docWidth;
				_imageHeight = (int) ( scale * docHeight );
			}
		}

		/// <summary>
		/// Abort method callback to create thumbnail image
		/// </summary>
		private bool ThumbnailCallback() {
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

			if (_document == null || pageNo < 1 || pageNo > _document.MaxPages ) {
				return null;
			}

			Image thumbnailImg = null;
			using (Bitmap img = new Bitmap(_imageWidth, _imageHeight))
			{
				using (Graphics g = Graphics.FromImage(img))
				{
					g.FillRectangle( SystemBrushes.Window, 0, 0, _imageWidth, _imageHeight);

					// set scale graphics to which page will be printed
					g.ScaleTransform(scale, scale);

					// print the document page
					_document.PrintPage(g, pageNo-1, 0);
				}

				// create a thumbnail image with callback to abort if it should be so
				Image.GetThumbnailImageAbort callback = 
					new Image.GetThumbnailImageAbort(ThumbnailCallback);

				// return the thumbnail image
				thumbnailImg = img.GetThumbnailImage( img.Width, 
					img.Height, callback, System.IntPtr.Zero);
			}

			return thumbnailImg;
		}
	}
}
