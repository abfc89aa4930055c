/*
 * Makes the page-level instances of a shape control: the template built from the control,
 * per-column copies from GetNew, copies from Clone, and drawing through
 * obtaDexGraphics.RenderShape with the stored shape style, colors, line style and line weight.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using System.Security.Permissions;

namespace DataReports
{
    internal class ShapeField : PageField
    {
        internal ShapeData shapedata;
        internal ShapeInfo Info;

        internal ShapeField() { }

        internal ShapeField(ref obtaDexControl c)
            : base(ref c)
        {
            obtaDexShape shape = (obtaDexShape)c;
            // ShapeData holds the shape's style, colors and line settings as read from the control
            // at this point.
            shapedata = new ShapeData(ref shape);

            Info = new ShapeInfo(ref shape);
            Info.template = this;
        }

        internal static ShapeField GetNew(ref mainPageField mPField, int colIdx)
        {
            ShapeField shpField = mPField.shpField;
            PropertiesChanged propChanged = mPField.propertieschanged;
            obtaDexShape shape = shpField.Info.Shape;
            ShapeField newShpField = new ShapeField();
            newShpField.colIdx = colIdx;
            newShpField.control = shpField.control;
            newShpField.visible = shape.Visible;
            newShpField.border = shape.Border;
            newShpField.Info = shpField.Info;

            // Fresh bounds come from the control when changed. Otherwise a column above 0 with a
            // per-column table uses its entry, and any other case uses the template's bounds.
            if (propChanged.Bound != PropertiesChanged.ChangeType.None)
            {
                newShpField.bounddata = new BoundData(shape.Left, shape.Top,
                    shape.Width, shape.Height, true);
            }
            else
            {
                newShpField.bounddata =
                    (colIdx > 0 && mPField.colBoundData != null) ?
                    mPField.colBoundData[colIdx] : shpField.bounddata;
            }

            // Shape settings are read again only when flagged as changed; otherwise the template's
            // ShapeData object is shared.
            if (propChanged.Shape != PropertiesChanged.ChangeType.None)
            {
                newShpField.shapedata = new ShapeData(ref shape);
            }
            else
            {
                newShpField.shapedata = shpField.shapedata;
            }

            return newShpField;
        }

        internal static ShapeField Clone(ref ShapeField shField)
        {
            ShapeField newPage = new ShapeField();
            newPage.colIdx = shField.colIdx;
            newPage.control = shField.control;
            newPage.bounddata = BoundData.Clone(ref shField.bounddata);
            newPage.shapedata = shField.shapedata;
            // This Clone reads visibility and border from the control itself, not from the source
            // instance, so values set on the instance are not carried over.
            newPage.visible = shField.control.Visible;
            newPage.border = shField.control.Border;
            newPage.Info = shField.Info;
            newPage.SplitInfo = shField.SplitInfo;
            return newPage;
        }

        internal static void Render(Graphics g, ShapeField shapeField, RectangleF bound)
        {
            ShapeData shapeData = shapeField.shapedata;
            // Only the shape data is used for drawing; the field's border is not passed.
            obtaDexGraphics.RenderShape(ref g, bound, shapeData.ShapeStyle, shapeData.BackColor,
                shapeData.LineColor, shapeData.LineStyle, shapeData.LineWeight);
        }
    }
}
