/*
 * Holds the state of one race analysis: driver lap locations and items, off-road events, a rank
 * event, zoom, the replay file stream and reader, and two touch-trigger thresholds. startCollector
 * builds a LapsReaderThread from the replay and form and runs its DoWork on a new thread.
 * requestTime forwards a replay time to that worker, and isDataNotYetAvailable reads the worker's
 * flag. Both do nothing useful until startCollector has run. Dispose disposes the worker, then
 * closes the stream.
 */
using log4net;
using rF2ReplayOffice.Replay;
using rF2ReplayOffice.Replay.Parser.Event;
using rF2ReplayOffice.Tracks;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace rF2ReplayOffice.RaceAnalyzer
{
    public class RaceContent : IContextData
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(RaceContent));

        /// <summary>
        /// Assigned only by startCollector and null before that, which is why every use below
        /// checks for null first.
        /// </summary>
        private LapsReaderThread workerObject;
        internal Track Track;
        private Dictionary<byte, DriverLapLocations> driverLapLocs;
        public Dictionary<byte, DriverLapLocations> driverLapLocations {
            get
            {
                return driverLapLocs;
            }
            set
            {
                driverLapLocs = value;
            }
        }

        public Dictionary<byte, DriverItem> driverItems = new Dictionary<byte, DriverItem>();

        private float zoomValue;
        public List<ReplayEvent> offRoadEventList = new List<ReplayEvent>();
        private FileStream fs;
        private BinaryReader binReader;
        private float minWith;
        private float minHeight;
        private ReplayEvent rankEvent;

        public RaceContent()
        {
            driverLapLocations = new Dictionary<byte, DriverLapLocations>();
            // These defaults apply until a caller assigns new values through the two threshold
            // properties.
            minWithToTriggerTouchEvent = 1.8f;
            minHeightToTriggerTouchEvent = 4.3f;
        }

        public float zoom {
            get { return zoomValue; }
            set { zoomValue = value; }
        }
        
        public FileStream fileStream {
            get { return fs; }
            set { fs = value; }
        }

        public BinaryReader binaryReader {
            get { return binReader; }
            set { binReader = value; }
        }
        public float minWithToTriggerTouchEvent {
            get { return minWith; }
            set { minWith = value; }
        }

        public float minHeightToTriggerTouchEvent {
            get { return minHeight; }
            set { minHeight = value; }
        }

        public ReplayEvent rankToUse {
            get { return rankEvent; }
            set { rankEvent = value; }
        }

        /// <summary>
        /// Either member may still be null here, for example when the collector was never started
        /// or no stream was assigned, so each is checked separately.
        /// </summary>
        public override void Dispose()
        {
            if (workerObject != null)
            {
                workerObject.Dispose();
            }
            if (fileStream != null)
            {
                fileStream.Close();
            }
        }

        public void startCollector(ReplayContent<RaceContent> replay, RaceAnalyzer form)
        {
            log.Debug(">> startCollector");
            this.workerObject = new LapsReaderThread(replay, form);
            // The thread is started without keeping a reference to it, so the worker object is the
            // only handle this class holds to the background work.
            Thread workerThread = new Thread(workerObject.DoWork);
            workerThread.Start();
        }

        internal void requestTime(float timeInReplay)
        {
            if (workerObject != null)
            {
                workerObject.setTime(timeInReplay);
            }
        }

        /// <summary>
        /// Returns false when no worker exists, so a caller sees no pending data before
        /// startCollector has been called.
        /// </summary>
        internal bool isDataNotYetAvailable () {
            if (workerObject != null) {
               return workerObject.dataNotYetAvailable;
            }
            return false;
        }
    }
}
