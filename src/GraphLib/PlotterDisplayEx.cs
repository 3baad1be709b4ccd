using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace GraphLib
{
    /// <summary>
    /// Draws the active DataSources as lines over an X window of seconds [StartX, StartX + range].
    /// In NORMAL layout all of them share one pane and one Y range (the union of their ranges). In
    /// STACKED layout each gets its own horizontal band with its own Y range.
    /// </summary>
    public class PlotterDisplayEx : UserControl
    {
        private const int Pad = 8;
        // Gridlines closer than this on screen are thinned out by doubling their distance.
        private const int MinGridPixels = 16;

        private PlotterGraphPaneEx.LayoutMode panelLayout = PlotterGraphPaneEx.LayoutMode.NORMAL;
        private float startX = 0;
        private float rangeX = 10;
        private float gridDistanceX = 1;
        private bool uniqueYLegend = true;
        private Color backgroundColorTop = Color.White;
        private Color backgroundColorBot = Color.White;
        private Color dashedGridColor = Color.DarkGray;
        private Color solidGridColor = Color.DarkGray;

        public PlotterDisplayEx()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            DataSources = new List<DataSource>();
        }

        /// <summary>The curves, drawn in list order. Changes show on the next Refresh.</summary>
        public List<DataSource> DataSources { get; private set; }

        public PlotterGraphPaneEx.LayoutMode PanelLayout
        {
            get { return panelLayout; }
            set { panelLayout = value; Invalidate(); }
        }

        /// <summary>Left end of the X window, in seconds. Moves the window, keeping its width.</summary>
        public float StartX
        {
            get { return startX; }
            set { startX = value; Invalidate(); }
        }

        /// <summary>
        /// In NORMAL layout, true labels the Y axis once, from the first active source. False gives
        /// every active source its own label column in its own colour.
        /// </summary>
        public bool UniqueYLegend
        {
            get { return uniqueYLegend; }
            set { uniqueYLegend = value; Invalidate(); }
        }

        /// <summary>Kept for the designer. This control has no control panel, so it has no effect.</summary>
        public bool HideControlPanel { get; set; }

        /// <summary>Kept for the designer. This control does not play back, so it has no effect.</summary>
        public float PlaySpeed { get; set; }

        public bool DoubleBuffering
        {
            get { return DoubleBuffered; }
            set { DoubleBuffered = value; }
        }

        public Color BackgroundColorTop
        {
            get { return backgroundColorTop; }
            set { backgroundColorTop = value; Invalidate(); }
        }

        public Color BackgroundColorBot
        {
            get { return backgroundColorBot; }
            set { backgroundColorBot = value; Invalidate(); }
        }

        public Color DashedGridColor
        {
            get { return dashedGridColor; }
            set { dashedGridColor = value; Invalidate(); }
        }

        public Color SolidGridColor
        {
            get { return solidGridColor; }
            set { solidGridColor = value; Invalidate(); }
        }

        /// <summary>
        /// Shows X from 'from' to 'to' seconds: StartX becomes 'from', and the window width
        /// 'to' - 'from' is kept when StartX changes later.
        /// </summary>
        public void SetDisplayRangeX(float from, float to)
        {
            startX = from;
            rangeX = to - from;
            Invalidate();
        }

        public void SetGridDistanceX(float distance)
        {
            gridDistanceX = distance;
            Invalidate();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Rectangle client = ClientRectangle;
            if (client.Width <= 0 || client.Height <= 0)
                return;
            using (var brush = new LinearGradientBrush(client, BackgroundColorTop, BackgroundColorBot, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, client);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;

            var active = new List<DataSource>();
            foreach (DataSource src in DataSources)
            {
                if (src != null && src.Active)
                    active.Add(src);
            }
            bool stacked = PanelLayout == PlotterGraphPaneEx.LayoutMode.STACKED && active.Count > 0;

            // Sources whose Y labels are drawn. In NORMAL layout each gets a column left of the pane.
            List<DataSource> labelled = active;
            if (!stacked && UniqueYLegend && active.Count > 1)
                labelled = active.GetRange(0, 1);

            float minY, maxY;
            GetRangeY(active, out minY, out maxY);
            float columnWidth = 0;
            foreach (DataSource src in labelled)
            {
                if (stacked)
                    GetRangeY(new[] { src }, out minY, out maxY);
                columnWidth = Math.Max(columnWidth, g.MeasureString(src.YLabel(minY), Font).Width);
                columnWidth = Math.Max(columnWidth, g.MeasureString(src.YLabel(maxY), Font).Width);
            }
            int columns = stacked ? 1 : labelled.Count;
            // Leaves at least room for half of the first time label.
            int left = Math.Max(Pad + (int)Math.Ceiling(columns * (columnWidth + 4)), Pad + 24);
            int lineHeight = Font.Height;
            Rectangle area = Rectangle.FromLTRB(left, Pad, ClientSize.Width - Pad - 24, ClientSize.Height - Pad - lineHeight - 4);

            int paneCount = stacked ? active.Count : 1;
            int gap = stacked ? lineHeight : 0;
            int paneHeight = (area.Height - gap * (paneCount - 1)) / paneCount;
            if (area.Width < 10 || paneHeight < 4)
                return;

            for (int p = 0; p < paneCount; p++)
            {
                var pane = new Rectangle(area.Left, area.Top + p * (paneHeight + gap), area.Width, paneHeight);
                if (stacked)
                {
                    var one = new List<DataSource> { active[p] };
                    GetRangeY(one, out minY, out maxY);
                    DrawPane(g, pane, minY, maxY, one, one, columnWidth, true, p == paneCount - 1);
                }
                else
                {
                    DrawPane(g, pane, minY, maxY, active, labelled, columnWidth, !UniqueYLegend, true);
                }
            }
        }

        /// <summary>
        /// Draws one pane: dashed gridlines, the curves clipped to the pane, a solid frame and solid
        /// zero lines, Y labels left of it and, if xLabels, the time labels under it.
        /// </summary>
        private void DrawPane(Graphics g, Rectangle pane, float minY, float maxY, List<DataSource> curves,
            List<DataSource> labelled, float columnWidth, bool colouredLabels, bool xLabels)
        {
            float spanX = rangeX > 0 ? rangeX : 1;
            float endX = startX + spanX;
            using (var dashed = new Pen(DashedGridColor))
            using (var solid = new Pen(SolidGridColor))
            using (var textBrush = new SolidBrush(ForeColor))
            {
                dashed.DashStyle = DashStyle.Dash;

                // Vertical gridlines on multiples of the X grid distance, with time labels.
                float dx = GridStep(gridDistanceX, spanX, pane.Width);
                for (double k = Math.Ceiling(startX / dx); k * dx <= endX + dx * 1e-4; k++)
                {
                    float x = (float)(k * dx);
                    float px = MapX(x, pane, spanX);
                    g.DrawLine(dashed, px, pane.Top, px, pane.Bottom);
                    if (xLabels)
                    {
                        string s = FormatTime(x, dx);
                        SizeF size = g.MeasureString(s, Font);
                        g.DrawString(s, Font, textBrush, px - size.Width / 2, pane.Bottom + 3);
                    }
                }

                // Horizontal gridlines from the first labelled source; labels from each of them.
                for (int c = 0; c < labelled.Count; c++)
                {
                    DataSource src = labelled[c];
                    float dy = GridStep(src.gridDistanceY, maxY - minY, pane.Height);
                    double origin = src.gridOriginY;
                    float labelRight = pane.Left - 4 - c * (columnWidth + 4);
                    using (var labelBrush = new SolidBrush(colouredLabels ? src.GraphColor : ForeColor))
                    {
                        for (double k = Math.Ceiling((minY - origin) / dy); origin + k * dy <= maxY + dy * 1e-4; k++)
                        {
                            float y = (float)(origin + k * dy);
                            float py = MapY(y, pane, minY, maxY);
                            if (c == 0)
                                g.DrawLine(dashed, pane.Left, py, pane.Right, py);
                            string s = src.YLabel(y);
                            SizeF size = g.MeasureString(s, Font);
                            g.DrawString(s, Font, labelBrush, labelRight - size.Width, py - size.Height / 2);
                        }
                    }
                }

                GraphicsState state = g.Save();
                g.SetClip(pane, CombineMode.Intersect);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                foreach (DataSource src in curves)
                    DrawCurve(g, pane, src, minY, maxY, spanX);
                g.Restore(state);

                g.DrawRectangle(solid, pane);
                if (startX < 0 && endX > 0)
                {
                    float px = MapX(0, pane, spanX);
                    g.DrawLine(solid, px, pane.Top, px, pane.Bottom);
                }
                if (minY < 0 && maxY > 0)
                {
                    float py = MapY(0, pane, minY, maxY);
                    g.DrawLine(solid, pane.Left, py, pane.Right, py);
                }
            }
        }

        /// <summary>
        /// Draws every Downsampling-th sample inside the X window as one line, plus the samples just
        /// outside it on both ends so the line reaches the pane edges. Samples are taken to be in
        /// ascending x order.
        /// </summary>
        private void DrawCurve(Graphics g, Rectangle pane, DataSource src, float minY, float maxY, float spanX)
        {
            DataPoint[] samples = src.Samples;
            int step = Math.Max(1, src.Downsampling);
            float endX = startX + spanX;
            var points = new List<PointF>();
            PointF before = PointF.Empty;
            bool hasBefore = false;
            for (int i = 0; i < samples.Length; i += step)
            {
                DataPoint s = samples[i];
                var p = new PointF(MapX(s.x, pane, spanX), MapY(s.y, pane, minY, maxY));
                if (s.x < startX)
                {
                    before = p;
                    hasBefore = true;
                    continue;
                }
                if (points.Count == 0 && hasBefore)
                    points.Add(before);
                points.Add(p);
                if (s.x > endX)
                    break;
            }
            if (points.Count < 2)
                return;
            using (var pen = new Pen(src.GraphColor, 1.5f))
            {
                g.DrawLines(pen, points.ToArray());
            }
        }

        /// <summary>
        /// The Y range covering all given sources, low to high, with a non-zero span. 0..1 when
        /// there is none.
        /// </summary>
        private static void GetRangeY(IEnumerable<DataSource> sources, out float min, out float max)
        {
            min = float.MaxValue;
            max = float.MinValue;
            foreach (DataSource src in sources)
            {
                float lo = Math.Min(src.displayRangeYMin, src.displayRangeYMax);
                float hi = Math.Max(src.displayRangeYMin, src.displayRangeYMax);
                min = Math.Min(min, lo);
                max = Math.Max(max, hi);
            }
            if (min > max)
            {
                min = 0;
                max = 1;
            }
            if (max - min < 1e-6f * Math.Max(1, Math.Abs(max)))
            {
                min -= 0.5f;
                max += 0.5f;
            }
        }

        /// <summary>
        /// The gridline distance to use: the requested one, or one from the span when it is not
        /// positive, doubled until the lines are at least MinGridPixels apart.
        /// </summary>
        private static float GridStep(float distance, float span, int pixels)
        {
            if (!(distance > 0))
                distance = Math.Abs(Utilities.MostSignificantDigit(span));
            if (!(distance > 0))
                distance = span;
            while (distance * pixels / span < MinGridPixels)
                distance *= 2;
            return distance;
        }

        private float MapX(float x, Rectangle pane, float spanX)
        {
            return pane.Left + (x - startX) / spanX * pane.Width;
        }

        private static float MapY(float y, Rectangle pane, float minY, float maxY)
        {
            return pane.Bottom - (y - minY) / (maxY - minY) * pane.Height;
        }

        /// <summary>
        /// Seconds as m:ss, with as many decimals as the grid step needs, e.g. 75 gives 1:15 and
        /// -2.5 with a 0.5 step gives -0:02.5.
        /// </summary>
        private static string FormatTime(float seconds, float step)
        {
            int decimals = step >= 1 ? 0 : step >= 0.1f ? 1 : 2;
            double t = Math.Round(Math.Abs((double)seconds), decimals);
            int minutes = (int)(t / 60);
            string format = decimals == 0 ? "00" : decimals == 1 ? "00.0" : "00.00";
            string sign = seconds < 0 && t > 0 ? "-" : "";
            return sign + minutes + ":" + (t - minutes * 60).ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
