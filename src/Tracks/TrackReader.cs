using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using log4net;
using rF2ReplayOffice.Util;

namespace rF2ReplayOffice.Tracks
{
    /// <summary>
    /// Reads the waypoints of an rFactor 2 AIW text file. A waypoint starts at its wp_pos line and
    /// takes the wp_perp, wp_width (left, right, ...), wp_score (sector, distance) and wp_branchID
    /// lines that follow it; wp_branchID, its last line, puts it on the path of its branch.
    /// </summary>
    public class TrackReader
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(TrackReader));

        /// <summary>
        /// Fills the paths by branch and the bounds over all waypoints. On the main path (branch
        /// 0), S1 and S2 lengths are the distances where the sector changes to 1 and to 2, and the
        /// lap length is the last distance plus the way back to the first waypoint.
        /// </summary>
        public static void parse(ProgressForm form, Track track)
        {
            string[] lines = File.ReadAllLines(track.aiwFile);
            Waypoint waypoint = null;
            Waypoint first = null;
            float y = 0;
            int sector = 0;
            int lastSector = 0;
            float distance = 0;
            for (int i = 0; i < lines.Length && !form.CancellationPending; i++)
            {
                form.SetProgress(100 * i / lines.Length);
                string line = lines[i].Trim();
                int equal = line.IndexOf('=');
                if (!line.StartsWith("wp_") || equal < 0)
                {
                    continue;
                }
                string key = line.Substring(0, equal);
                string[] parts = line.Substring(equal + 1).Trim('(', ')').Split(',');
                float[] values = new float[parts.Length];
                for (int n = 0; n < parts.Length; n++)
                {
                    float.TryParse(parts[n], NumberStyles.Float, CultureInfo.InvariantCulture, out values[n]);
                }
                if (key == "wp_pos")
                {
                    waypoint = new Waypoint();
                    waypoint.X = values[0];
                    y = values[1];
                    waypoint.Z = values[2];
                }
                else if (waypoint == null)
                {
                    continue;
                }
                else if (key == "wp_perp")
                {
                    waypoint.perp = new Vector3(values[0], values[1], values[2]);
                }
                else if (key == "wp_width")
                {
                    waypoint.roadLeft = values[0];
                    waypoint.roadRight = values[1];
                }
                else if (key == "wp_score")
                {
                    sector = (int)values[0];
                    distance = values[1];
                }
                else if (key == "wp_branchID")
                {
                    int branch = (int)values[0];
                    if (!track.computedWaypointPaths.ContainsKey(branch))
                    {
                        track.computedWaypointPaths[branch] = new List<Waypoint>();
                    }
                    track.computedWaypointPaths[branch].Add(waypoint);
                    track.minX = Math.Min(track.minX, waypoint.X);
                    track.maxX = Math.Max(track.maxX, waypoint.X);
                    track.minY = Math.Min(track.minY, y);
                    track.maxY = Math.Max(track.maxY, y);
                    track.minZ = Math.Min(track.minZ, waypoint.Z);
                    track.maxZ = Math.Max(track.maxZ, waypoint.Z);
                    if (branch == 0)
                    {
                        first = first ?? waypoint;
                        if (lastSector == 0 && sector == 1)
                        {
                            track.s1Length = distance;
                        }
                        else if (lastSector == 1 && sector == 2)
                        {
                            track.s2Length = distance;
                        }
                        lastSector = sector;
                        track.lapLength = distance + (float)Math.Sqrt(Math.Pow(first.X - waypoint.X, 2) + Math.Pow(first.Z - waypoint.Z, 2));
                    }
                }
            }
            log.Info(track.aiwFile + ": length=" + track.lapLength + " S1=" + track.s1Length + " S2=" + track.s2Length);
        }
    }
}
