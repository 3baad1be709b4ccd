/*
 * Writes a small AIW waypoint file to the working directory, parses it with TrackReader into a
 * Track, and checks the waypoint paths grouped by branch, the bounding box and the lap and sector
 * lengths.
 */
using System.IO;
using rF2ReplayOffice.Tracks;
using Xunit;

namespace rF2ReplayOffice.Tests
{
    public class TrackReaderTest
    {
        /// <summary>
        /// Invariant culture keeps a dot as the decimal separator under any locale; perp and width
        /// are fixed, so only position, score (sector, distance) and branch vary between waypoints.
        /// </summary>
        private static string Waypoint(float x, float z, int sector, float distance, int branch)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "wp_pos=({0},1.5,{1})\nwp_perp=(0,0,1)\nwp_width=(5,6,8,8)\nwp_score=({2},{3})\nwp_branchID=({4})\n", x, z, sector, distance, branch);
        }

        [Fact]
        public void ReadsPathsByBranchBoundsAndLengths()
        {
            // a 400 m square lap: sector 1 from 100 m, sector 2 from 200 m; one pit lane waypoint
            File.WriteAllText("square.AIW", "[Waypoint]\ntrackstate=0\n"
                + Waypoint(0, 0, 0, 0, 0) + Waypoint(100, 0, 1, 100, 0) + Waypoint(100, 100, 2, 200, 0)
                + Waypoint(0, 100, 2, 300, 0) + Waypoint(-20, 50, 0, 0, 1));
            Track track = new Track();
            track.aiwFile = "square.AIW";

            TrackReader.parse(new ProgressForm(), track);

            Assert.Equal(4, track.computedWaypointPaths[0].Count);
            Assert.Single(track.computedWaypointPaths[1]);
            Waypoint third = track.computedWaypointPaths[0][2];
            Assert.Equal(new[] { 100f, 100f, 1f, 5f, 6f }, new[] { third.X, third.Z, third.perp.Z, third.roadLeft, third.roadRight });
            // The branch 1 waypoint at x = -20 sets minX, so bounds cover every branch.
            Assert.Equal(new[] { -20f, 100f, 0f, 100f }, new[] { track.minX, track.maxX, track.minZ, track.maxZ });
            Assert.Equal(new[] { 400f, 100f, 200f }, new[] { track.lapLength, track.s1Length, track.s2Length });
        }
    }
}
