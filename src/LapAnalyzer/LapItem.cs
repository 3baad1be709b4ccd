/*
 * Wraps one lap of one driver from a loaded replay for the laps table. The lap stores its sector
 * marks as times from lap start, so the sector properties subtract neighbouring marks before
 * formatting. Each new item takes the next colour of a shared palette, and its pens and brush are
 * rebuilt from that colour.
 */
using System.Collections.Generic;
using System.Drawing;
using rF2ReplayOffice.Replay;
using rF2ReplayOffice.Replay.Entity;
using rF2ReplayOffice.Replay.Parser;

namespace rF2ReplayOffice.LapAnalyzer
{
    /// <summary>
    /// One row of the laps table: a driver's lap of a replay, its car path and how it is drawn.
    /// </summary>
    public class LapItem
    {
        /// <summary>
        /// colorCount is static and never reset, so colours cycle across all items ever created:
        /// the eleventh item gets index 10 % 10 = 0, Red again.
        /// </summary>
        private static readonly Color[] colors = { Color.Red, Color.Blue, Color.Green, Color.Orange, Color.Purple, Color.Brown, Color.DeepPink, Color.Teal, Color.Olive, Color.Navy };
        private static int colorCount = 0;

        public Lap lap;
        public Replay.Entity.Driver driver;
        public string vcr;
        public Header vcrHeader;
        public ReplayContent<IContextData> replay;
        public List<DriverLocation> locations = new List<DriverLocation>();
        public float AddedTimeOffset;
        public float laptimeAtSynchroPoint;
        public float replayDurationSynchroLoc;
        /// <summary>
        /// Width and length of the car outline, in metres.
        /// </summary>
        public float minWithToTriggerTouchEvent = 1.8f;
        public float minHeightToTriggerTouchEvent = 4.3f;
        internal FileMarker fileMarker;
        private Color color;

        public LapItem()
        {
            Visible = true;
            Color = colors[colorCount++ % colors.Length];
        }

        public bool Visible { get; set; }

        public Color Color
        {
            get { return color; }
            set
            {
                color = value;
                // Pen and SelectedPen differ only in width, 1 and 3, so a selected lap is drawn
                // thicker in the same colour.
                Pen = new Pen(value, 1);
                SelectedPen = new Pen(value, 3);
                Brush = new SolidBrush(value);
            }
        }

        public Pen Pen { get; private set; }
        public Pen SelectedPen { get; private set; }
        public Brush Brush { get; private set; }

        public string Driver
        {
            get { return driver.name; }
        }

        public int Lap
        {
            // lap.num counts from zero, and the table shows laps from 1.
            get { return lap.num + 1; }
        }

        public string S1
        {
            get { return TimingUtil.timingToString(lap.S1); }
        }

        public string S2
        {
            // With S1 = 30.0 and S2 = 62.5, the second sector shows 32.5; Laptime is S3 itself.
            get { return TimingUtil.timingToString(lap.S2 - lap.S1); }
        }

        public string S3
        {
            get { return TimingUtil.timingToString(lap.S3 - lap.S2); }
        }

        public string Laptime
        {
            get { return TimingUtil.timingToString(lap.S3); }
        }
    }
}
