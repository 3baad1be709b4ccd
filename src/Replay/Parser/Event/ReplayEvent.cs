namespace rF2ReplayOffice.Replay.Parser.Event
{
    /// <summary>
    /// An event of the replay at a session time; data holds the event entity of its type.
    /// </summary>
    public class ReplayEvent
    {
        public enum EventType
        {
            Damage, Pit, StartingLight, CheckPoint, StopToDriver, Rank, Bestlap
        }

        public ReplayEvent(EventType type)
        {
            this.type = type;
        }

        public EventType type { get; set; }
        public float time { get; set; }
        public object data { get; set; }
    }
}
