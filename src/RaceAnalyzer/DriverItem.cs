using rF2ReplayOffice.Replay.Entity;

namespace rF2ReplayOffice.RaceAnalyzer
{
    /// <summary>
    /// One row of the drivers list: the driver and what the lap reader last said about it.
    /// </summary>
    public class DriverItem
    {
        public Driver driver { get; set; }

        public string Name
        {
            get { return driver.name; }
        }

        /// <summary>
        /// Set by LapsReaderThread, e.g. "Lap 3 (1:23.456)" or "In Garage"; null until then.
        /// </summary>
        public string Message { get; set; }
    }
}
