/*
 * Event data for a car's damage: the driver id and its detachable part states before and after.
 */
namespace rF2ReplayOffice.Replay.Entity.Event
{
    class DamageEvent
    {
        public override string ToString()
        {
            return "#D# damaged";
        }

        public byte driverId { get; set; }
        public long lastDetachablePartState { get; set; }
        public long detachablePartState { get; set; }
    }
}
