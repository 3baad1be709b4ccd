using System.Collections.Generic;
using rF2ReplayOffice.Replay.Entity;
using rF2ReplayOffice.Replay.Parser;

namespace rF2ReplayOffice.RaceAnalyzer
{
    /// <summary>
    /// A driver's current lap with its locations and message, and the laps before and after it,
    /// kept so LapsReaderThread can move one lap on or back without reading the file again.
    /// </summary>
    public class DriverLapLocations
    {
        public DriverItem driverItem { get; set; }

        public Lap lap { get; set; }
        public Lap previousLap { get; set; }
        public Lap nextLap { get; set; }

        public List<DriverLocation> locations { get; } = new List<DriverLocation>();
        public List<DriverLocation> previousLocations { get; } = new List<DriverLocation>();
        public List<DriverLocation> nextLocations { get; } = new List<DriverLocation>();

        public string driverMessage { get; set; }
        public string previousDriverMessage { get; set; }
        public string nextDriverMessage { get; set; }
    }
}
