/*
 * Describes one positioned element on a report page, built from a design control and holding its
 * bounds, border, visibility and column index. The virtual TextLines and Value return null and
 * ignore writes at this level. SaveSplitInfo snapshots a field's Y and Height before it is broken
 * across a page; clones share that snapshot, and RestoreSplitInfo writes it back and detaches it.
 */
namespace DataReports
{
    using System;

    internal class PageField
    {
        internal BoundData bounddata;
        internal bool IsClone;
        internal obtaDexControl control;
        internal bool visible;
        internal Border border;
        internal SplitInfoPF SplitInfo;
        /// <summary>
        /// Column number for repeated copies. Name appends it only when it is positive.
        /// </summary>
        internal int colIdx;

        internal PageField()
        {
        }

        internal PageField(ref obtaDexControl c)
        {
            this.control = c;
            this.bounddata = new BoundData(c.Left, c.Top, c.Width, c.Height, false);
            this.border = c.Border;
            this.visible = c.Visible;
        }

        /// <summary>
        /// For a clone, the parent is the field SaveSplitInfo ran on. Text box and label parents
        /// get TextLines set to null, a rich text parent takes the clone's charTo, and any parent
        /// that is not a line gets its saved Height back. For a field that is not a clone, only the
        /// saved Y is written to the parent. Both links are then cleared, so a second call on
        /// either field does nothing.
        /// </summary>
        internal static void RestoreSplitInfo(ref PageField pf)
        {
            SplitInfoPF splitInfo = pf.SplitInfo;
            if ((splitInfo != null) && (splitInfo.Parent != null))
            {
                PageField parent = splitInfo.Parent;
                if (pf.IsClone)
                {
                    if (pf.Type == ControlType.TextBox)
                    {
                        ((TextBoxField) parent).TextLines = null;
                    }
                    else if (pf.Type == ControlType.Label)
                    {
                        ((LabelField) parent).TextLines = null;
                    }
                    else if (pf.Type == ControlType.RichTextField)
                    {
                        ((RichTextField) parent).charTo = ((RichTextField) pf).charTo;
                    }
                    if (parent.Type != ControlType.Line)
                    {
                        parent.Height = splitInfo.Height;
                    }
                }
                else
                {
                    parent.Y = splitInfo.Y;
                }
                pf.SplitInfo = null;
                parent.SplitInfo = null;
            }
        }

        /// <summary>
        /// Reuses an existing SplitInfo, so repeated saves overwrite the snapshot with the current
        /// Y and Height.
        /// </summary>
        internal static void SaveSplitInfo(ref PageField pf)
        {
            if (pf.SplitInfo == null)
            {
                pf.SplitInfo = new SplitInfoPF();
            }
            pf.SplitInfo.UpdateParent(ref pf);
        }

        internal virtual float Height
        {
            get
            {
                return this.bounddata.Height;
            }
            set
            {
                BoundData.SetHeight(ref this.bounddata, value);
            }
        }

        internal string Name
        {
            get
            {
                // For a control named "Total", colIdx 2 gives "Total2" and colIdx 0 gives "Total".
                return (this.control.Name + ((this.colIdx > 0) ? this.colIdx.ToString() : string.Empty));
            }
        }

        internal ControlType Type
        {
            get
            {
                return this.control.Type;
            }
        }

        internal virtual TextLineBase[] TextLines
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        internal virtual object Value
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        internal virtual float Width
        {
            get
            {
                return this.bounddata.Width;
            }
        }

        internal virtual float X
        {
            get
            {
                return this.bounddata.X;
            }
        }

        internal virtual float Y
        {
            get
            {
                return this.bounddata.Y;
            }
            set
            {
                BoundData.SetY(ref this.bounddata, value);
            }
        }
    }
}
