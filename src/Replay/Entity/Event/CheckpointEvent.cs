using rF2ReplayOffice.Replay;
using rF2ReplayOffice.Replay.Entity;
using rF2ReplayOffice.Replay.Entity.Event;

namespace rF2ReplayOffice.Replay.Entity.Event
{
	/// <summary>
	/// Holds best lap time informations in replay
	/// </summary>
	class CheckpointEvent
	{
		/// <summary>Holds the index of the racer</summary>
		private byte _driverId;
		
		/// <summary>Holds the time of this event</summary>
		private float _time;
		
		/// <summary>Holds the lap number of this event</summary>
		private byte _lap;
		
		/// <summary>Holds the lap time ('sectorTimeET' is 0 if on a new sector)</summary>
		private float _laptime;
		
		/// <summary>actual bytes read from the file (no need to re-write it later)</summary>
        private byte[] _rawData;
        
		/// <summary>position in slice for .rpy file</summary>
		private long _slicePosInFile;
		
		/// <summary>sector reached by this event</summary>
		private int _sectorReached;

		
		/// <summary>
		/// Default constructor.
		/// </summary>
		public CheckpointEvent()
		{
		}
		
		/// <value>Gets/sets a value which specifies 'driverId'</value>
		public byte driverId
		{
			get { return _driverId; }
			set { _driverId = value; }
		}
		
		/// <value>Gets/sets a value which specifies 'vcrEt'</value>
		public float time
		{
			get { return _time; }
			set { _time = value; }
		}
		
		/// <value>Gets/sets a value which specifies 'lap'</value>
		public byte lap
		{
			get { return _lap; }
			set { _lap = value; }
		}
		
		/// <value>Gets/sets a value which specifies 'laptime'</value>
		public float laptime
		{
			get { return _laptime; }
			set { _laptime = value; }
		}
		
		/// <value>Gets/sets a value which specifies 'rawData'</value>
		public byte[] rawData
		{
			// The stored array is returned as is, not copied, so callers share it with the event.
			get { return _rawData; }
			set { _rawData = value; }
		}
		
		/// <value>Gets/sets a value which specifies 'slicePosInFile'</value>
		public long slicePosInFile
		{
			get { return _slicePosInFile; }
			set { _slicePosInFile = value; }
		}
		
		/// <value>Gets/sets a value which specifies 'sectorReached'</value>
		public int sectorReached
		{
			get { return _sectorReached; }
			set { _sectorReached = value; }
		}
	}
}
