/*
 * Holds a byte array of driver places, which the property stores and returns as the same array
 * reference.
 */
using rF2ReplayOffice.RaceAnalyzer;

namespace rF2ReplayOffice.Replay.Entity.Event
{
    class RankEvent
    {
        private byte[] driverPlace;
        public byte[] driverPlaces {
            get { return driverPlace; }
            set { driverPlace = value; }
        }
    }
}
