using rF2ReplayOffice.Util;

namespace rF2ReplayOffice.Tracks
{
    /// <summary>
    /// One AI waypoint: its position in the ground plane, the unit vector across the road, and the
    /// road width on each side of the position.
    /// </summary>
    public class Waypoint
    {
        public float X;
        public float Z;

        /// <summary>
        /// Across the road. The right edge is at position + perp * roadRight and the left edge at
        /// position - perp * roadLeft.
        /// </summary>
        public Vector3 perp;

        public float roadLeft;
        public float roadRight;
    }
}
