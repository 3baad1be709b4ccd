/*
 * Holds a best-lap event's three sector values and driver id; its text form reports only S3,
 * formatted through TimingUtil.
 */
using rF2ReplayOffice.Replay.Entity.Event;

namespace rF2ReplayOffice.Replay.Entity.Event
{
    class BestlapEvent
    {
        // Methods
        public override string ToString()
        {
            // The "#D#" token stays literal here, so the driver is not filled in by this method.
            return ("Best lap by #D# (" + TimingUtil.timingToString(this.S3, false) + ")");
        }

        // Properties
        public float S1 { get; set; }
        public float S2 { get; set; }
        public float S3 { get; set; }
        public byte driverId { get; set; }
    }
}
