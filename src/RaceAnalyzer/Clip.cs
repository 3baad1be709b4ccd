using System.Collections.Generic;
using rF2ReplayOffice.Replay;

namespace rF2ReplayOffice.RaceAnalyzer
{
    /// <summary>
    /// A stretch of the race, startAt to endAt in race time, with its camera switches.
    /// </summary>
    public class Clip
    {
        public string Title { get; set; }
        public float startAt { get; set; }
        public float endAt { get; set; }
        public List<CameraClip> cameras { get; } = new List<CameraClip>();

        /// <summary>
        /// The clip's start in the written replay; set by rF2ReplayClipWriter.write.
        /// </summary>
        public float NewTime { get; set; }

        public override string ToString()
        {
            return Title + " (" + TimingUtil.timingToString(startAt, false, true, true) + " - " + TimingUtil.timingToString(endAt, false, true, true) + ", " + cameras.Count + " camera(s))";
        }
    }
}
