/*
 * Holds per-car state carried across time slices during replay parsing: part-state bits, running,
 * pit and garage flags, garage position, and first-location time, which is -1 until set.
 */
using rF2ReplayOffice.Util;

namespace rF2ReplayOffice.Replay.Parser
{
	public class DriverTempParsingData
	{
		public long lastDetachablePartState;

		private float firstLocAtTime;

		internal Vector3 GaragePosition;

		public float firstLocAt
		{
			get
			{
				return firstLocAtTime;
			}
			set
			{
				firstLocAtTime = value;
			}
		}

		public long detachablePartState = 0;
		public bool running = true;
		public bool inPit = false;
		public bool inGarage = true;

		public DriverTempParsingData()
		{
			firstLocAt = -1;
		}
	}
}
