/*
 * Collects a parsed replay as the parser's handler: parse stores the progress form and hands this
 * object to rF2ReplayParser.parse, which calls back with the header, drivers, events and location
 * data. Checkpoint events build each driver's list of laps, with sector times measured from the
 * lap start. Each completed lap faster than any before adds a Bestlap event. Rank events go to
 * ranks and all other events go to events in arrival order. The progress and cancel callbacks use
 * the form that parse stores, so parse must set it before the parser calls them.
 */
using System.Collections.Generic;
using log4net;
using rF2ReplayOffice.Replay.Entity;
using rF2ReplayOffice.Replay.Entity.Event;
using rF2ReplayOffice.Replay.Parser;
using rF2ReplayOffice.Replay.Parser.Event;
using rF2ReplayOffice.Util;

namespace rF2ReplayOffice.Replay
{
    /// <summary>
    /// A parsed replay: header, drivers, each driver's laps and the events, filled as the parser's
    /// handler. contextData holds what the window that opened it keeps beside it.
    /// </summary>
    public class ReplayContent<T> : ParseHandler where T : IContextData, new()
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ReplayContent<T>));

        private ProgressForm progressForm;

        public string vcrFilename;
        public string vcrUnzippedFilename;
        public Header header;
        public Dictionary<byte, Driver> drivers = new Dictionary<byte, Driver>();
        public Dictionary<byte, List<Lap>> driverLaps = new Dictionary<byte, List<Lap>>();
        /// <summary>
        /// The Rank events in time order.
        /// </summary>
        public List<ReplayEvent> ranks = new List<ReplayEvent>();
        /// <summary>
        /// Every event but the checkpoints and ranks, with a best lap event for each completed lap
        /// that is the fastest so far, in time order.
        /// </summary>
        public List<ReplayEvent> events = new List<ReplayEvent>();
        public float minPosX, minPosY, minPosZ, maxPosX, maxPosY, maxPosZ;
        public T contextData = new T();

        public ReplayContent(string vcrFile)
        {
            vcrFilename = vcrFile;
        }

        public void parse(ProgressForm progressForm, rF2ReplayParser.ParsingType parsingType, bool autoDeleteUnziped)
        {
            this.progressForm = progressForm;
            log.Debug("Parsing " + vcrFilename);
            // The parser's return value is kept as the unzipped file name.
            vcrUnzippedFilename = rF2ReplayParser.parse(vcrFilename, this, parsingType, autoDeleteUnziped);
        }

        /// <summary>
        /// The lap in progress of a driver; the first one starts unseen.
        /// </summary>
        private Lap currentLap(byte driverId)
        {
            List<Lap> laps;
            // The first checkpoint or location of a driver creates the list with one default Lap,
            // so the last entry is always the lap in progress.
            if (!driverLaps.TryGetValue(driverId, out laps))
            {
                laps = new List<Lap>();
                laps.Add(new Lap());
                driverLaps[driverId] = laps;
            }
            return laps[laps.Count - 1];
        }

        public void onHeader(Header header)
        {
            this.header = header;
        }

        public void onDriver(Driver driver)
        {
            drivers[driver.id] = driver;
        }

        public void onEvent(ReplayEvent ev)
        {
            if (ev.type == ReplayEvent.EventType.CheckPoint)
            {
                CheckpointEvent checkpoint = (CheckpointEvent)ev.data;
                Lap lap = currentLap(checkpoint.driverId);
                if (checkpoint.sectorReached == 1)
                {
                    lap.S1At = ev.time;
                    lap.S1SlicePosInFile = checkpoint.slicePosInFile;
                    // S1 is measured from the lap start: a start of 100.0 and a checkpoint at
                    // 131.5 give 31.5. It is skipped while the start is unknown (-1).
                    if (lap.startAt != -1) lap.S1 = ev.time - lap.startAt;
                }
                else if (checkpoint.sectorReached == 2)
                {
                    lap.S2At = ev.time;
                    lap.S2SlicePosInFile = checkpoint.slicePosInFile;
                    // S2 is also measured from the lap start, not from S1: a start of 100.0 and S2
                    // at 165.2 give 65.2.
                    if (lap.startAt != -1) lap.S2 = ev.time - lap.startAt;
                }
                else if (checkpoint.sectorReached == 0)
                {
                    lap.S3At = ev.time;
                    lap.S3SlicePosInFile = checkpoint.slicePosInFile;
                    // Sector 0 closes the lap, so S3 is the full lap time. Only a lap with a known
                    // start counts for the best-lap check.
                    if (lap.startAt != -1)
                    {
                        lap.S3 = ev.time - lap.startAt;
                        onLapCompleted(checkpoint.driverId, lap, ev.time);
                    }
                    // The next lap starts at this crossing, which gives every lap after the first
                    // a known start.
                    Lap next = new Lap();
                    next.num = lap.num + 1;
                    next.startAt = ev.time;
                    next.startSlicePosInFile = checkpoint.slicePosInFile;
                    // The list exists here because currentLap created it above.
                    driverLaps[checkpoint.driverId].Add(next);
                }
            }
            else if (ev.type == ReplayEvent.EventType.Rank)
            {
                ranks.Add(ev);
            }
            else
            {
                // A stop event also stamps the driver, if known, with the time it left; the event
                // still goes to events.
                if (ev.type == ReplayEvent.EventType.StopToDriver)
                {
                    Driver driver;
                    if (drivers.TryGetValue(((StopToDriveEvent)ev.data).driverId, out driver))
                    {
                        driver.stopToDriveAt = ev.time;
                    }
                }
                events.Add(ev);
            }
        }

        /// <summary>
        /// Fastest full lap over all drivers so far. It starts at float.MaxValue, so the first
        /// completed lap always beats it.
        /// </summary>
        private float bestLapTime = float.MaxValue;

        private void onLapCompleted(byte driverId, Lap lap, float time)
        {
            // This is a strict comparison, so a tie adds no event. For example, with a best of
            // 92.4, a 93.0 lap adds nothing and a 91.8 lap adds an event.
            if (lap.S3 < bestLapTime)
            {
                bestLapTime = lap.S3;
                BestlapEvent bestlap = new BestlapEvent();
                bestlap.driverId = driverId;
                bestlap.S1 = lap.S1;
                bestlap.S2 = lap.S2;
                bestlap.S3 = lap.S3;
                ReplayEvent ev = new ReplayEvent(ReplayEvent.EventType.Bestlap);
                ev.time = time;
                ev.data = bestlap;
                events.Add(ev);
            }
        }

        public void onLocEvent(byte driverId, float time, long slicePosition)
        {
            Driver driver;
            if (drivers.TryGetValue(driverId, out driver))
            {
                // A firstLocAt of -1 is taken as no location yet. The first call sets the first
                // time and position, and every call moves the last ones.
                if (driver.firstLocAt == -1)
                {
                    driver.firstLocAt = time;
                    driver.firstLocSlicePosition = slicePosition;
                }
                driver.lastLocAt = time;
                driver.lastLocSlicePosition = slicePosition;
            }
            // This runs even for a driver not in drivers, so a location can create the lap list
            // before any checkpoint.
            currentLap(driverId).lastLocAt = time;
        }

        public void onGarage(byte driverId, float time, long slicePosition)
        {
            Driver driver;
            if (drivers.TryGetValue(driverId, out driver))
            {
                // Only the latest garage time is kept, and unknown drivers are ignored.
                driver.onGarageAt = time;
            }
        }

        public void onGaragePosition(byte driverId, float time, Vector3 position)
        {
            Driver driver;
            if (drivers.TryGetValue(driverId, out driver))
            {
                driver.GaragePosition = position;
            }
        }

        public void onESC(byte driverId, float time)
        {
            // This only logs; nothing is stored.
            log.Debug("Driver " + driverId + " back in the garage at " + time);
        }

        public void onLocationBorder(float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
        {
            // These replace the bounds; they stay 0 until the parser calls this.
            minPosX = minX;
            minPosY = minY;
            minPosZ = minZ;
            maxPosX = maxX;
            maxPosY = maxY;
            maxPosZ = maxZ;
        }

        public void progress(int percent)
        {
            progressForm.SetProgress(percent);
        }

        public void progress(string message)
        {
            progressForm.SetProgress(message);
        }

        public bool isTaskCanceled()
        {
            return progressForm.CancellationPending;
        }
    }
}
