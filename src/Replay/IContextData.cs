/*
 * Base type with an empty virtual Dispose, so a subclass can override it to release resources.
 */
using rF2ReplayOffice.Replay;
using rF2ReplayOffice.Replay.Entity;
using rF2ReplayOffice.Replay.Entity.Event;
using rF2ReplayOffice.Util;

namespace rF2ReplayOffice.Replay
{
    public class IContextData
    {
        /// <summary>
        /// Dispose all resources
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
