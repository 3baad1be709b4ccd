/*
 * Holds what a replay records about one driver: an id byte, name and vehicle strings, an unparsed
 * byte block, and the times and slice file positions of the driver's first and last location
 * samples, plus drive-state and garage times. Every member is a plain field or pass-through
 * property, so callers can fill and read it in any order. Only the constructor sets values,
 * putting three of the timings at -1.
 */
using rF2ReplayOffice.Util;

namespace rF2ReplayOffice.Replay.Entity
{
    public class Driver
    {
        /// <summary>
        /// Unlike firstLocAt, stopToDriveAt and onGarageAt, these two fields start at 0, since the
        /// constructor leaves them at the float default.
        /// </summary>
        public float enterAt;
        public float exitAt;

        internal Vector3 GaragePosition;

        //-----------------------------
        public Driver()
        {
            /*
             * 기본 값들이 ZeroBase 라서 문제가 발생함. 0초 이전에 0.0, 0.0, 0.0 이 운전자의 초기 위치라 필터링에 걸려 C1,C2 코너가 들어오지 않음.
             */
            this.firstLocAt = -1f;
            // Any real time at or above 0 replaces this -1, so a negative value means the event
            // has not been set yet.
            this.stopToDriveAt = -1f;
            this.onGarageAt = -1f;
        }

        //-----------------------------
        private byte _id;

        /// <summary>
        /// Stored as a byte, so ids range from 0 to 255.
        /// </summary>
        public byte id
        {
            get { return _id; }
            set { _id = value; }
        }

        //-----------------------------
        private string _name;

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Returns name unchanged, so a driver whose name was never set gives null here.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        //-----------------------------
        private string _vehicle;
        public string vehicle
        {
            get { return _vehicle; }
            set { _vehicle = value; }
        }

        //-----------------------------
        private string _vehicleUid;
        public string vehicleUid
        {
            get { return _vehicleUid; }
            set { _vehicleUid = value; }
        }

        //-----------------------------
        private string _vehicleVersion;
        public string vehicleVersion
        {
            get { return _vehicleVersion; }
            set { _vehicleVersion = value; }
        }

        //-----------------------------
        private string _veh;
        public string veh
        {
            get { return _veh; }
            set { _veh = value; }
        }

        //-----------------------------
        private string _coName;

        public string coName
        {
            get { return _coName; }
            set { _coName = value; }
        }

        //-----------------------------
        private byte[] _unknownRawData;

        public byte[] unknownRawData
        {
            // The getter and setter pass the same array reference through, so changing its bytes
            // after assignment also changes what this driver holds.
            get { return _unknownRawData; }
            set { _unknownRawData = value; }
        }

        // 레이스가 진행된 이후 level change 등의 이벤트를 받아 drive state 로 변하는 시간
        private float _stopToDriveAt;

        public float stopToDriveAt
        {
            get { return _stopToDriveAt; }
            set { _stopToDriveAt = value; }
        }

        // 운전자의 첫 GPS 위치 기록
        private float _firstLocAt;

        public float firstLocAt
        {
            get { return _firstLocAt; }
            set { _firstLocAt = value; }
        }

        // 운전자의 첫 GPS 위치 ReplaySlice에서의 파일 포지션
        private long _firstLocSlicePosition;

        /// <summary>
        /// Both slice positions start at 0, not -1, so 0 is what a reader sees before either is
        /// set.
        /// </summary>
        public long firstLocSlicePosition
        {
            get { return _firstLocSlicePosition; }
            set { _firstLocSlicePosition = value; }
        }

        // 운전자의 마지막 GPS 위치 ReplaySlice에서의 파일 포지션
        private long _lastLocSlicePosition;

        public long lastLocSlicePosition
        {
            get { return _lastLocSlicePosition; }
            set { _lastLocSlicePosition = value; }
        }

        // 운전자의 마지막 GPS 위치 기록
        private float _lastLocAt;

        public float lastLocAt
        {
            get { return _lastLocAt; }
            set { _lastLocAt = value; }
        }

        // 운전자의 차량이 출발한 시점
        private float _onGarageAt;

        public float onGarageAt
        {
            get { return _onGarageAt; }
            set { _onGarageAt = value; }
        }
    }
}
