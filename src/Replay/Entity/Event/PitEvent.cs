/*
 * Records a single pit-lane transition for one driver id, where inPit true means entering and
 * false means leaving, and ToString turns that flag into a short "#D#" message.
 */
namespace rF2ReplayOffice.Replay.Entity.Event
{
    class PitEvent
    {

        public override string ToString()
        {
            if (inPit)
            {
                return "#D# enter pit";
            }
            else
            {
                return "#D# exit pit";
            }
        }
        private byte driver;
        private bool pitStatus;
        public byte driverId {
            get { return driver; }
            set { driver = value; }
        }
        public bool inPit {
            get { return pitStatus; }
            set { pitStatus = value; }
        }
    }
}
