using System.Drawing;

namespace GraphLib
{
    /// <summary>
    /// One sample of a curve: x is the time in seconds, y the plotted value.
    /// </summary>
    public struct DataPoint
    {
        public float x;
        public float y;
    }

    /// <summary>
    /// One curve of a PlotterDisplayEx: its samples, colour and Y axis settings. Samples are
    /// expected in ascending x order.
    /// </summary>
    public class DataSource
    {
        public delegate string OnDrawYAxisLabelEvent(DataSource src, float value);

        /// <summary>Only active sources are drawn.</summary>
        public bool Active { get; set; } = true;

        public Color GraphColor { get; set; } = Color.Black;

        /// <summary>Draw every Nth sample. Values below 1 are taken as 1.</summary>
        public int Downsampling { get; set; } = 1;

        /// <summary>Formats a Y axis label. When null the value is shown as a plain number.</summary>
        public OnDrawYAxisLabelEvent OnRenderYAxisLabel { get; set; }

        public DataPoint[] Samples { get; private set; } = new DataPoint[0];

        /// <summary>
        /// Setting the length allocates a new, zeroed Samples array of that size.
        /// </summary>
        public int Length
        {
            get { return Samples.Length; }
            set { Samples = new DataPoint[value]; }
        }

        // Y axis settings, read by PlotterDisplayEx when drawing.
        internal float gridDistanceY = 0;   // 0: chosen from the Y range
        internal float gridOriginY = 0;     // a value on which a Y gridline falls
        internal float displayRangeYMin = 0;
        internal float displayRangeYMax = 1;

        public void SetGridDistanceY(float distance)
        {
            gridDistanceY = distance;
        }

        public void SetGridOriginY(float origin)
        {
            gridOriginY = origin;
        }

        public void SetDisplayRangeY(float min, float max)
        {
            displayRangeYMin = min;
            displayRangeYMax = max;
        }

        /// <summary>
        /// The label text for a Y value, through OnRenderYAxisLabel when it is set.
        /// </summary>
        internal string YLabel(float value)
        {
            if (OnRenderYAxisLabel != null)
                return OnRenderYAxisLabel(this, value);
            return value.ToString("0.##");
        }
    }
}
