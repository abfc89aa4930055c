/*
 * Holds image-drawing settings: alignment, size mode and back color. IsEqual returns true for the
 * same instance or when all three settings match, and false otherwise.
 */
namespace DataReports
{
	internal class ImageData
	{
		internal PictureAlignment PictureAlignment;
		internal SizeMode SizeMode;
		internal System.Drawing.Color BackColor;

		internal ImageData(PictureAlignment picturealignment, SizeMode sizemode, System.Drawing.Color backcolor)
		{
			this.PictureAlignment = picturealignment;
			this.SizeMode = sizemode;
			this.BackColor = backcolor;
		}

		internal static bool  IsEqual(ImageData obj1, ImageData obj2)
		{
			// Two null arguments also count as equal here.
			if (obj1 == obj2)
			{
				return true;
			}
			else if (obj1.PictureAlignment == obj2.PictureAlignment && obj1.SizeMode == obj2.SizeMode && obj1.BackColor == obj2.BackColor)
			{
				return true;
			}

			return false;
		}
	}
}
