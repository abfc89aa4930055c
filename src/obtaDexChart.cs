/*
 * Wraps a ChartEx for a report layout. On each paint, the chart is resized to the element's
 * bounds, rendered into an in-memory image in the chosen ImageFormat and drawn at the element's
 * position, then the base painting and a border follow. UpdateChart renders the same way but keeps
 * the result in ChartImage, multiplying sizes by 96 when isInch is set. ImageFormat defaults to
 * Png, and only other formats are serialized.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace DataReports
{
    [DefaultProperty("Chart")]
    public class obtaDexChart : obtaDexControl
    {
        public obtaDexChart()
        {
            _chartImage = null;
            // Png here is the default that ShouldSerializeImageFormat compares against, so the two
            // must change together.
            _imageFormat = ImageFormat.Png;
            _Type = ControlType.Chart;
        }

        /// <summary>
        /// Chains to the parameterless constructor so the Png format and chart type are set before
        /// the name.
        /// </summary>
        public obtaDexChart(string name)
            : this()
        {
            this._Name = name;
        }

        Image _chartImage = null;
        ImageFormat _imageFormat = null;
        ChartEx _chart = null;
        obtaDexField _Field = null;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [Browsable(false)]
        public obtaDexField Field
        {
            set
            {
                _Field = value;
            }
        }

        [Category("Chart-Design")]
        [Description("Sets or Gets the Chart")]
        public ChartEx Chart
        {
            get
            {
                return _chart;
            }
            set
            {
                _chart = value;
            }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Chart-Design")]
        [Description("Sets or Gets the Chart ImageFromat")]
        public ImageFormat ImageFormat
        {
            get
            {
                return _imageFormat;
            }
            set
            {
                _imageFormat = value;
            }
        }

        public bool ShouldSerializeImageFormat()
        {
            return (this.ImageFormat != ImageFormat.Png);
        }

        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image ChartImage
        {
            get
            {
                return _chartImage;
            }
        }

        public override void OnPaint(object sender, PaintEventArgs e)
        {
            // Without a chart nothing is painted, not even the base element or its border.
            if (_chart == null) return;

            Graphics g = e.Graphics;
            Region oldClip = g.Clip;
            MemoryStream stream = null;
            Image currentImage = null;

            try
            {
                // The chart is resized on every paint. A 200 by 100 element at Left 10, Top 20
                // yields a 200 by 100 image drawn with its corner at (10, 20) and clipped to that
                // rectangle.
                _chart.Top = 0;
                _chart.Left = 0;
                _chart.Width = (int)this.Width;
                _chart.Height = (int)this.Height;
                stream = new MemoryStream();
                _chart.SaveImage(stream, _imageFormat);

                currentImage = Image.FromStream(stream);
                g.Clip = new Region(new Rectangle((int)this.Left, (int)this.Top, (int)this.Width, (int)this.Height));
                g.DrawImage(currentImage, (int)this.Left, (int)this.Top);
            }
            finally
            {
                // Restoring the previous clip before the base painting and border keeps them from
                // being limited to the chart rectangle.
                g.Clip = oldClip;
                if (currentImage != null)
                {
                    currentImage.Dispose();
                }
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }
            base.OnPaint(sender, e);
            _Border.Render(g, this.Bounds);
        }
        /// <summary>
        /// Any failure, including a null chart, leaves ChartImage null instead of throwing.
        /// </summary>
        public void UpdateChart()
        {
            MemoryStream stream=null;
                    try
                    {
                        using (Graphics graphics = Helper.CreateGraphics ())
                        {
                               _chart.Top = 0;
                               _chart.Left = 0;
                               // With isInch true, a width of 2 becomes 192 pixels; otherwise the
                               // value is used as pixels unchanged.
                               _chart.Width = (int)(this.Width * (isInch?96.0f:1.0f));
                               _chart.Height = (int)(this.Height*(isInch ? 96.0f : 1.0f));
                                stream = new MemoryStream();
                               _chart.SaveImage(stream, _imageFormat);
                               // The stream stays open on success because an Image from
                               // Image.FromStream needs its stream for its lifetime.
                               _chartImage= Image.FromStream(stream);
                        }
                    }
                    catch
                    {
                        _chartImage = null;
                        if (stream != null)
                        {
                            stream.Dispose();
                        }
                    }
        }
    }
}
