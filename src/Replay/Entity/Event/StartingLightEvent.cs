/*
 * Holds a starting-light count and prints it as marks, so 3 gives "[X][X][X]".
 */
using System.Linq;

namespace rF2ReplayOffice.Replay.Entity.Event {
    class StartingLightEvent {

        public int numberOfLight { get; set; }


        public override string ToString() {
            return string.Concat(Enumerable.Repeat("[X]", numberOfLight));
        }

    }
}
