using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using log4net;
using rF2ReplayOffice.Util;

namespace rF2ReplayOffice.Tracks
{
    /// <summary>
    /// Reads the waypoints of an rFactor 2 AIW text file. Each waypoint is a run of lines such as
    /// wp_pos=(x,y,z), wp_perp=(x,y,z), wp_width=(left,right,...), wp_score=(sector,distance) and
    /// wp_branchID=(n). A waypoint starts at its wp_pos line and runs until the next one, so its
    /// branch is only known once the next wp_pos line or the end of the file is reached.
    /// </summary>
    public static class TrackReader
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(TrackReader));

        /// <summary>
        /// Fills track from the file at track.awiFile: the waypoint paths by branch, the bounds over
        /// all waypoints, and the lengths from the main path (branch 0). S1 and S2 are the lap
        /// distances of the first main-path waypoints in sector 1 and sector 2. The lap length is
        /// the last main-path distance plus the gap from that waypoint back to the first one, which
        /// closes the lap. Reports progress in percent of the file read and returns early, leaving
        /// track partly filled, when the form asks to cancel. Throws when the file cannot be read,
        /// holds a value that is not a number, or holds no waypoint.
        /// </summary>
        public static void parse(ProgressForm form, Track track)
        {
            log.Debug(">> parse " + track.awiFile);

            WaypointData current = null;
            MainPathData mainPath = new MainPathData();
            int waypointCount = 0;
            int lineNumber = 0;
            int progress = -1;

            using (FileStream fileStream = new FileStream(track.awiFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader reader = new StreamReader(fileStream))
            {
                long fileLength = Math.Max(1, fileStream.Length);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lineNumber++;
                    if (lineNumber % 256 == 0)
                    {
                        if (form.CancellationPending)
                        {
                            log.Info("Track loading cancelled at line " + lineNumber + " of " + track.awiFile);
                            return;
                        }
                        int newProgress = (int)(fileStream.Position * 100 / fileLength);
                        if (newProgress != progress)
                        {
                            progress = newProgress;
                            form.SetProgress(progress);
                        }
                    }

                    line = line.Trim();
                    if (!line.StartsWith("wp_", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    int equalIndex = line.IndexOf('=');
                    if (equalIndex == -1)
                    {
                        continue;
                    }
                    string key = line.Substring(0, equalIndex).Trim().ToLowerInvariant();
                    if (key == "wp_pos")
                    {
                        if (current != null)
                        {
                            addWaypoint(track, current, mainPath);
                            waypointCount++;
                        }
                        current = new WaypointData();
                    }
                    else if (current == null)
                    {
                        // Values before the first wp_pos belong to no waypoint.
                        continue;
                    }

                    switch (key)
                    {
                        case "wp_pos":
                            float[] pos = readValues(line, equalIndex, 3, lineNumber, track.awiFile);
                            current.waypoint.X = pos[0];
                            current.Y = pos[1];
                            current.waypoint.Z = pos[2];
                            break;
                        case "wp_perp":
                            float[] perp = readValues(line, equalIndex, 3, lineNumber, track.awiFile);
                            current.waypoint.perp = new Vector3(perp[0], perp[1], perp[2]);
                            break;
                        case "wp_width":
                            float[] width = readValues(line, equalIndex, 2, lineNumber, track.awiFile);
                            current.waypoint.roadLeft = width[0];
                            current.waypoint.roadRight = width[1];
                            break;
                        case "wp_score":
                            float[] score = readValues(line, equalIndex, 2, lineNumber, track.awiFile);
                            current.sector = (int)score[0];
                            current.distance = score[1];
                            current.hasScore = true;
                            break;
                        case "wp_branchid":
                            float[] branch = readValues(line, equalIndex, 1, lineNumber, track.awiFile);
                            current.branchId = (int)branch[0];
                            break;
                    }
                }
            }

            if (current != null)
            {
                addWaypoint(track, current, mainPath);
                waypointCount++;
            }
            if (waypointCount == 0)
            {
                throw new InvalidDataException("No waypoint (wp_pos) found in " + track.awiFile);
            }

            if (mainPath.count > 0)
            {
                track.lapLength = mainPath.lastDistance + (float)Math.Sqrt(
                    Math.Pow(mainPath.lastX - mainPath.firstX, 2)
                    + Math.Pow(mainPath.lastY - mainPath.firstY, 2)
                    + Math.Pow(mainPath.lastZ - mainPath.firstZ, 2));
            }
            form.SetProgress(100);

            log.Info("Track " + track.awiFile + ": " + waypointCount + " waypoints in " + track.computedWaypointPaths.Count
                + " paths, main path " + mainPath.count + " waypoints, length=" + track.lapLength
                + " S1=" + track.s1Length + " S2=" + track.s2Length);
        }

        private static void addWaypoint(Track track, WaypointData data, MainPathData mainPath)
        {
            Waypoint waypoint = data.waypoint;
            if (waypoint.perp == null)
            {
                waypoint.perp = new Vector3(0, 0, 0);
            }

            List<Waypoint> path;
            if (!track.computedWaypointPaths.TryGetValue(data.branchId, out path))
            {
                path = new List<Waypoint>();
                track.computedWaypointPaths[data.branchId] = path;
            }
            path.Add(waypoint);

            track.minX = Math.Min(track.minX, waypoint.X);
            track.maxX = Math.Max(track.maxX, waypoint.X);
            track.minY = Math.Min(track.minY, data.Y);
            track.maxY = Math.Max(track.maxY, data.Y);
            track.minZ = Math.Min(track.minZ, waypoint.Z);
            track.maxZ = Math.Max(track.maxZ, waypoint.Z);

            if (data.branchId != 0)
            {
                return;
            }
            if (mainPath.count == 0)
            {
                mainPath.firstX = waypoint.X;
                mainPath.firstY = data.Y;
                mainPath.firstZ = waypoint.Z;
            }
            mainPath.count++;
            mainPath.lastX = waypoint.X;
            mainPath.lastY = data.Y;
            mainPath.lastZ = waypoint.Z;
            if (data.hasScore)
            {
                if (mainPath.sector == 0 && data.sector == 1)
                {
                    track.s1Length = data.distance;
                }
                else if (mainPath.sector == 1 && data.sector == 2)
                {
                    track.s2Length = data.distance;
                }
                mainPath.sector = data.sector;
                mainPath.lastDistance = data.distance;
            }
        }

        /// <summary>
        /// Reads at least count numbers from the "(a,b,...)" text after the '=' of line.
        /// </summary>
        private static float[] readValues(string line, int equalIndex, int count, int lineNumber, string file)
        {
            string text = line.Substring(equalIndex + 1).Trim().TrimStart('(').TrimEnd(')');
            string[] parts = text.Split(',');
            if (parts.Length < count)
            {
                throw new FormatException("Expected " + count + " values on line " + lineNumber + " of " + file + ": " + line);
            }
            float[] values = new float[count];
            for (int i = 0; i < count; i++)
            {
                if (!float.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                {
                    throw new FormatException("Not a number on line " + lineNumber + " of " + file + ": " + line);
                }
            }
            return values;
        }

        /// <summary>
        /// The waypoint being read, with the values that are not kept on Waypoint.
        /// </summary>
        private class WaypointData
        {
            public Waypoint waypoint = new Waypoint();
            public float Y;
            public int branchId;
            public int sector;
            public float distance;
            public bool hasScore;
        }

        private class MainPathData
        {
            public int count;
            public float firstX, firstY, firstZ;
            public float lastX, lastY, lastZ;
            public int sector;
            public float lastDistance;
        }
    }
}
