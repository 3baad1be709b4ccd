/*
 * A queued lap-reading request that says which driver's lap holder to fill and which laps to read.
 */
using rF2ReplayOffice.Replay;
using rF2ReplayOffice.Replay.Entity;
using rF2ReplayOffice.Replay.Parser;

namespace rF2ReplayOffice.RaceAnalyzer
{
    public class CallArg
    {
        public DriverLapLocations lapLocs { get; set; }
        public LapsReaderThread.CollectType collectType { get; set; }
        
    }

    
}
