// Stand-in for the GraphViewControl of the maker's MegControls library, which is not available
// here: written from DataLogPlot's calls and designer code, with only the members they use.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace MegControls
{
    public enum GRAPHDATATYPE
    {
        /// <summary>Frequency against time, each channel's points joined in arrival order.</summary>
        GRAPH_TIME,
        /// <summary>Power against frequency, each sample a single dot.</summary>
        GRAPH_SINGLE
    }

    /// <summary>One sample of a device log.</summary>
    public class GraphSampleData
    {
        /// <summary>Frequency in Hz.</summary>
        public int freq;
        /// <summary>Power in W.</summary>
        public float power;
        /// <summary>Seconds since the log began.</summary>
        public float time;
    }

    /// <summary>One channel of a graph: shown or not, its colour and its samples in arrival order.</summary>
    public class ChannelData
    {
        public bool Visible;
        public Color Color;
        internal List<GraphSampleData> Samples = new List<GraphSampleData>();
    }

    /// <summary>
    /// Shows the window x = LeftXValue .. LeftXValue + XRange, y = MinValue .. MaxValue with a grid
    /// at the multiples of XUnit and YUnit, and every Visible channel in its Color.
    /// </summary>
    public class GraphViewControl : Control
    {
        private const int LeftMargin = 50, TopMargin = 10, RightMargin = 30;

        public ChannelData[] channelData = new ChannelData[0];
        private bool metricsLine;
        private Point? mouse;

        public GraphViewControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public Font AxisFont { get; set; } = DefaultFont;
        public Color AxisLineColor { get; set; }
        public Color AxisSelectTextBackgroundColor { get; set; }
        public Color AxisSelectTextColor { get; set; }
        public Color AxisTextColor { get; set; }
        public GRAPHDATATYPE GraphType { get; set; }
        /// <summary>When true, a sample past the right edge scrolls the window to it.</summary>
        public bool IsLiveType { get; set; }
        public long LeftXValue { get; set; }
        public int MaxChannels { get; set; }
        public float MaxValue { get; set; }
        public float MinValue { get; set; }
        public float XAxisStep { get; set; }
        public long XRange { get; set; }
        public long XUnit { get; set; }
        public float YAxisStep { get; set; }
        public long YUnit { get; set; }

        /// <summary>When true, a cross-hair with its x and y values follows the mouse.</summary>
        public bool MetricsLine
        {
            get { return metricsLine; }
            set { metricsLine = value; Invalidate(); }
        }

        public void SetMinMaxXY(float minX, float maxX, float minY, float maxY)
        {
            LeftXValue = (long)minX;
            XRange = (long)(maxX - minX);
            MinValue = minY;
            MaxValue = maxY;
        }

        /// <summary>
        /// Makes MaxChannels empty channels: channel i is Visible when selected[i] is "True" and
        /// has the colour whose decimal ARGB value is colors[i].
        /// </summary>
        public void InitializeChannels(StringCollection selected, StringCollection colors)
        {
            channelData = new ChannelData[MaxChannels];
            for (int i = 0; i < MaxChannels; i++)
            {
                channelData[i] = new ChannelData();
                channelData[i].Visible = (selected[i] == "True");
                channelData[i].Color = Color.FromArgb(Convert.ToInt32(colors[i]));
            }
        }

        public void AddSampleData(int channel, GraphSampleData data)
        {
            channelData[channel].Samples.Add(data);
            float x = ToPoint(data).X;
            if (IsLiveType && x > LeftXValue + XRange)
                LeftXValue = (long)Math.Ceiling(x) - XRange;
        }

        public void ClearSampleData()
        {
            foreach (ChannelData channel in channelData)
                channel.Samples.Clear();
        }

        public void RequestRefresh()
        {
            Invalidate();
        }

        private PointF ToPoint(GraphSampleData data)
        {
            return GraphType == GRAPHDATATYPE.GRAPH_TIME ? new PointF(data.time, data.freq) : new PointF(data.freq, data.power);
        }

        private RectangleF PlotBounds
        {
            get
            {
                return RectangleF.FromLTRB(LeftMargin, TopMargin, Width - RightMargin, Height - AxisFont.Height - 6);
            }
        }

        private PointF ToPixel(PointF value)
        {
            RectangleF plot = PlotBounds;
            return new PointF(plot.Left + (value.X - LeftXValue) * plot.Width / XRange,
                plot.Bottom - (value.Y - MinValue) * plot.Height / (MaxValue - MinValue));
        }

        private PointF ToValue(Point pixel)
        {
            RectangleF plot = PlotBounds;
            return new PointF(LeftXValue + (pixel.X - plot.Left) * XRange / plot.Width,
                MinValue + (plot.Bottom - pixel.Y) * (MaxValue - MinValue) / plot.Height);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            mouse = e.Location;
            if (metricsLine) Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            mouse = null;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            RectangleF plot = PlotBounds;
            float labelY = plot.Bottom + 3 + AxisFont.Height / 2f;
            using (Pen gridPen = new Pen(AxisLineColor))
            using (SolidBrush textBrush = new SolidBrush(AxisTextColor))
            using (StringFormat xFormat = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (StringFormat yFormat = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center })
            {
                for (long x = (long)Math.Ceiling((double)LeftXValue / XUnit) * XUnit; x <= LeftXValue + XRange; x += XUnit)
                {
                    float px = ToPixel(new PointF(x, MinValue)).X;
                    g.DrawLine(gridPen, px, plot.Top, px, plot.Bottom);
                    g.DrawString(x.ToString(), AxisFont, textBrush, px, labelY, xFormat);
                }
                for (long y = (long)Math.Ceiling(MinValue / YUnit) * YUnit; y <= MaxValue; y += YUnit)
                {
                    float py = ToPixel(new PointF(LeftXValue, y)).Y;
                    g.DrawLine(gridPen, plot.Left, py, plot.Right, py);
                    g.DrawString(y.ToString(), AxisFont, textBrush, plot.Left - 3, py, yFormat);
                }
            }

            g.SetClip(plot);
            foreach (ChannelData channel in channelData)
            {
                if (!channel.Visible) continue;
                PointF[] points = channel.Samples.ConvertAll(data => ToPixel(ToPoint(data))).ToArray();
                using (Pen pen = new Pen(channel.Color))
                using (SolidBrush brush = new SolidBrush(channel.Color))
                {
                    if (GraphType == GRAPHDATATYPE.GRAPH_TIME && points.Length > 1)
                        g.DrawLines(pen, points);
                    foreach (PointF point in points)
                        g.FillEllipse(brush, point.X - 2, point.Y - 2, 4, 4);
                }
            }
            g.ResetClip();

            if (metricsLine && mouse.HasValue && plot.Contains(mouse.Value))
            {
                Point m = mouse.Value;
                PointF value = ToValue(m);
                using (Pen pen = new Pen(AxisSelectTextBackgroundColor))
                {
                    g.DrawLine(pen, plot.Left, m.Y, plot.Right, m.Y);
                    g.DrawLine(pen, m.X, plot.Top, m.X, plot.Bottom);
                }
                DrawSelectText(g, Math.Round(value.X).ToString(), new PointF(m.X, labelY));
                DrawSelectText(g, Math.Round(value.Y).ToString(), new PointF(LeftMargin / 2f, m.Y));
            }
        }

        /// <summary>Writes text centred on a point, in AxisSelectTextColor on AxisSelectTextBackgroundColor.</summary>
        private void DrawSelectText(Graphics g, string text, PointF centre)
        {
            SizeF size = g.MeasureString(text, AxisFont);
            RectangleF box = new RectangleF(centre.X - size.Width / 2, centre.Y - size.Height / 2, size.Width, size.Height);
            using (SolidBrush background = new SolidBrush(AxisSelectTextBackgroundColor))
            using (SolidBrush foreground = new SolidBrush(AxisSelectTextColor))
            {
                g.FillRectangle(background, box);
                g.DrawString(text, AxisFont, foreground, box.Location);
            }
        }
    }
}
