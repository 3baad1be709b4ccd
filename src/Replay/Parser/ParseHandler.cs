/*
 * The callbacks that rF2ReplayParser.parse makes while reading a replay, plus progress reporting
 * and a cancel check; ReplayContent implements them to collect the header, drivers, laps, events
 * and position bounds.
 */
using rF2ReplayOffice.Replay.Entity;
using rF2ReplayOffice.Replay.Parser.Event;
using rF2ReplayOffice.Util;

namespace rF2ReplayOffice.Replay.Parser
{
    /// <summary>
    /// Receives what rF2ReplayParser.parse reads, in file order.
    /// </summary>
    public interface ParseHandler
    {
        void onHeader(Header header);
        void onDriver(Driver driver);
        void onEvent(ReplayEvent ev);
        void onLocEvent(byte driverId, float time, long slicePosition);
        void onGarage(byte driverId, float time, long slicePosition);
        void onGaragePosition(byte driverId, float time, Vector3 position);
        void onESC(byte driverId, float time);
        void onLocationBorder(float minX, float minY, float minZ, float maxX, float maxY, float maxZ);
        void progress(int percent);
        void progress(string message);
        /// <summary>
        /// ReplayContent answers this from its progress form's CancellationPending flag.
        /// </summary>
        bool isTaskCanceled();
    }
}
