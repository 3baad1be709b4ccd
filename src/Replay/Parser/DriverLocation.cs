namespace rF2ReplayOffice.Replay.Parser
{
    /// <summary>
    /// One telemetry sample of a car: where it is, how it is turned and what the driver does.
    /// </summary>
    public class DriverLocation
    {
        public float time { get; set; }
        public float posX { get; set; }
        public float posY { get; set; }
        public float posZ { get; set; }
        public float angX { get; set; }
        public float angY { get; set; }
        public float angZ { get; set; }
        /// <summary>
        /// km/h
        /// </summary>
        public float speed { get; set; }
        public long rpm { get; set; }
        public long gear { get; set; }
        public long throttle { get; set; }
        public long breakV { get; set; }
        public long steerYaw { get; set; }
        public bool inPit { get; set; }
    }
}
