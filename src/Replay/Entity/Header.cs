namespace rF2ReplayOffice.Replay.Entity
{
    /// <summary>
    /// What the parser reads from the start of a replay, with the file positions the writers
    /// copy from.
    /// </summary>
    public class Header
    {
        public float version { get; set; }
        public long versionPosition { get; set; }
        public string rfm { get; set; }
        public string aiw { get; set; }
        public string originalTrackPath { get; set; }
        public long sessionInfoPosition { get; set; }
        /// <summary>
        /// Length in bytes of the header, up to the number of drivers.
        /// </summary>
        public long length { get; set; }
        public long numberOfTimeSlicePosition { get; set; }
        public long firstTimeSlicePosition { get; set; }
        public float startET { get; set; }
        public float endET { get; set; }
        public float durationET { get; set; }
        public float maxEventTimeStep { get; set; }
    }
}
