/*
 * Makes the page-level instances of a picture control. The constructor builds the template from
 * the control and links its PictureInfo back to it. GetNew makes one instance per column from that
 * template, reading visibility, border and image from the live control and reusing the template's
 * bounds and image data unless PropertiesChanged flags them. Clone copies an existing instance,
 * and Render draws through the picture control's own Render using the instance's alignment, size
 * mode and back color.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DataReports
{
    internal class PictureField : PageField
    {
        internal PictureInfo Info;
        internal ImageData imagedata;
        internal Image image;
        internal String imageFile;

        internal PictureField() { }

        internal PictureField(ref obtaDexControl c)
            : base(ref c)
        {
            // The cast throws if the control is not an obtaDexPicture.
            obtaDexPicture pc = (obtaDexPicture)c;
            imagedata = new ImageData(pc.PictureAlignment, pc.SizeMode, pc.BackColor);
            image = pc.Image;
            imageFile = pc.ImageFile;

            Info = new PictureInfo(ref pc);
            // Gives the shared PictureInfo a link back to this template instance.
            Info.template = this;
        }

        internal static PictureField GetNew(ref mainPageField mPField, int colIdx)
        {
            PictureField picField = mPField.picField;
            PropertiesChanged propChanged = mPField.propertieschanged;
            obtaDexPicture picture = picField.Info.Picture;
            obtaDexField field = picField.Info.Field;
            PictureField newPicField = new PictureField();
            newPicField.colIdx = colIdx;
            newPicField.control = picField.control;
            newPicField.visible = picture.Visible;
            newPicField.border = picture.Border;
            newPicField.image = picture.Image;
            newPicField.imageFile = picture.ImageFile;
            newPicField.Info = picField.Info;

            // When bounds are flagged as changed, fresh bounds are read from the control.
            // Otherwise a column above 0 with a per-column table uses its entry, so colIdx 2 takes
            // colBoundData[2]; column 0 or a missing table falls back to the template bounds.
            if (propChanged.Bound != PropertiesChanged.ChangeType.None)
            {
                newPicField.bounddata = new BoundData(picture.Left, picture.Top,
                    picture.Width, picture.Height, true);
            }
            else
            {
                newPicField.bounddata =
                    (colIdx > 0 && mPField.colBoundData != null) ?
                    mPField.colBoundData[colIdx] : picField.bounddata;
            }

            if (propChanged.Image != PropertiesChanged.ChangeType.None)
            {
                newPicField.imagedata = new ImageData(picture.PictureAlignment,
                    picture.SizeMode, picture.BackColor);
            }
            else
            {
                // With no image change flagged, the template's ImageData object is shared rather
                // than rebuilt.
                newPicField.imagedata = picField.imagedata;
            }

            return newPicField;
        }

        internal static PictureField Clone(ref PictureField picField)
        {
            PictureField newPage = new PictureField();
            newPage.colIdx = picField.colIdx;
            newPage.control = picField.control;
            // Bounds are cloned so the copy can be moved or resized on its own, while image data
            // and Info stay shared with the source.
            newPage.bounddata = BoundData.Clone(ref picField.bounddata);
            newPage.imagedata = picField.imagedata;
            newPage.visible = picField.visible;
            newPage.border = picField.border;
            newPage.IsClone = true;
            newPage.Info = picField.Info;
            newPage.image = picField.image;
            newPage.imageFile = picField.imageFile;
            newPage.SplitInfo = picField.SplitInfo;
            return newPage;
        }

        internal static void Render(Graphics g, PictureField picField, RectangleF bound)
        {
            ImageData imgData = picField.imagedata;
            // The image is passed by ref, so the picture's Render can replace the field's image
            // reference.
            picField.Info.Picture.Render(g, bound, ref picField.image, picField.imageFile,
                imgData.PictureAlignment, imgData.SizeMode, imgData.BackColor);
        }
    }
}
