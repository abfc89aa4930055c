/*
 * A Chart subclass that keeps Location, Size, Anchor and Dock working exactly as in the base chart
 * but marks them non-browsable, so they do not show in the property grid. It also carries a
 * separate obtaDexChart reference exposed through Parent.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Data.OleDb;
using System.Xml.Serialization;
using System.Windows.Forms.DataVisualization;
using System.Windows.Forms.DataVisualization.Charting;

namespace DataReports
{
    [DefaultProperty("Series")]
    public class ChartEx : Chart
    {
        /// <summary>
        /// Backing store for Parent. Nothing in this class assigns it, so it stays null until a
        /// caller sets Parent.
        /// </summary>
        private obtaDexChart _parent;

         public ChartEx()
            : base()
        {
        }

         [Browsable(false)]
         public new Point Location
         {
             get { return base.Location; }
             set { base.Location = value; }
         }

         [Browsable(false)]
         public new Size Size
         {
             get { return base.Size; }
             set { base.Size = value; }
         }

         [Browsable(false)]
         public override AnchorStyles Anchor
         {
             get { return base.Anchor; }
             set { base.Anchor = value; }
         }

         [Browsable(false)]
         public override DockStyle Dock
         {
             get { return base.Dock; }
             set { base.Dock = value; }
         }

         /// <summary>
         /// Hides Control.Parent with a obtaDexChart reference; it is a plain field, so setting it
         /// does not change the Windows Forms parent.
         /// </summary>
         [Browsable(false)]
         public obtaDexChart Parent
         {
             get { return _parent; }
             set { _parent = value; }
         }

    }
}
