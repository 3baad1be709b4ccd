/*
 * Records one lap's number, sector times, the moments each sector was reached, and the file
 * positions of the matching replay slices.
 */
namespace rF2ReplayOffice.Replay.Entity
{
    public class Lap
    {
        // Methods
        public Lap()
        {
            // Every time and position starts at -1 so callers can tell a value not yet set from a
            // real zero; num alone is left at its default of 0.
            this.S1 = -1f;
            this.S2 = -1f;
            this.S3 = -1f;
            this.startAt = -1f;
            this.S1At = -1f;
            this.S2At = -1f;
            this.S3At = -1f;
            this.startSlicePosInFile = -1L;
            this.S1SlicePosInFile = -1L;
            this.S2SlicePosInFile = -1L;
            this.S3SlicePosInFile = -1L;
            this.lastLocAt = -1f;
        }
        // Properties
        public int num { get; set; }
        public float startAt { get; set; }
        public float S1 { get; set; }
        public float S1At { get; set; }
        public float S2 { get; set; }
        public float S2At { get; set; }
        public float S3 { get; set; }
        public float S3At { get; set; }
        public long S3SlicePosInFile { get; set; }
        public long S2SlicePosInFile { get; set; }
        public long S1SlicePosInFile { get; set; }
        public long startSlicePosInFile { get; set; }
        public float lastLocAt { get; set; }
    }
}
