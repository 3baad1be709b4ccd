using System;
using rF2ReplayOffice.Replay;
using rF2ReplayOffice.Replay.Entity;

namespace rF2ReplayOffice.RaceAnalyzer
{
    /// <summary>
    /// A camera switch inside a clip: at race time et, look at Driver with camera Type.
    /// </summary>
    public class CameraClip
    {
        /// <summary>
        /// The camera types the Race Analyzer offers; the clip writer stores a type's index + 9.
        /// </summary>
        public static readonly string[] Types = { "TV Cockpit", "Cockpit", "Nose", "Swingman", "Trackside" };

        public float et { get; set; }
        public Driver Driver { get; set; }
        public string Type { get; set; }
        public bool Spectator { get; set; }
        public bool FreeLook { get; set; }

        public int getTypeIndex()
        {
            return Array.IndexOf(Types, Type);
        }

        public override string ToString()
        {
            return TimingUtil.timingToString(et, false, true, true) + " " + Driver.name + ": " + Type + (Spectator ? ", spectator" : "") + (FreeLook ? ", free look" : "");
        }
    }
}
