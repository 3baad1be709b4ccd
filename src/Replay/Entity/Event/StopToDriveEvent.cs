/*
 * Event data that ends a driver's session; ReplayContent records its time on that driver as
 * stopToDriveAt.
 */
namespace rF2ReplayOffice.Replay.Entity.Event
{
    class StopToDriveEvent
    {
        public override string ToString()
        {
            return "#D# " + name;
        }

        public long rfType { get; set; }
        /// <summary>
        /// DNF, DISQUALIFY or KICKED
        /// </summary>
        public string name { get; set; }
        public byte driverId { get; set; }
    }
}
