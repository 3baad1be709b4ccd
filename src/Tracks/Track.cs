using System.Collections.Generic;

namespace rF2ReplayOffice.Tracks
{
    /// <summary>
    /// A track read from an rFactor 2 AIW file by TrackReader. Positions are world coordinates in
    /// metres, the same space as the replay car positions.
    /// </summary>
    public class Track
    {
        /// <summary>
        /// Path of the AIW file to read.
        /// </summary>
        public string aiwFile;

        /// <summary>
        /// Waypoints in file order, keyed by branch id. Key 0 is the main path; other keys are
        /// side paths such as the pit lane.
        /// </summary>
        public Dictionary<int, List<Waypoint>> computedWaypointPaths = new Dictionary<int, List<Waypoint>>();

        /// <summary>
        /// Bounds of the waypoint positions over all paths. They stay at float.MaxValue /
        /// float.MinValue until a waypoint is read.
        /// </summary>
        public float minX = float.MaxValue;
        public float maxX = float.MinValue;
        public float minY = float.MaxValue;
        public float maxY = float.MinValue;
        public float minZ = float.MaxValue;
        public float maxZ = float.MinValue;

        /// <summary>
        /// Main path lengths in metres: the full lap, and the lap distances at which sector 2 and
        /// sector 3 start.
        /// </summary>
        public float lapLength;
        public float s1Length;
        public float s2Length;
    }
}
