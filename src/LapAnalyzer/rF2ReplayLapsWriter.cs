/*
 * Combines laps taken from one or more replay files into a single replay in which each lap runs as
 * its own car on a shared clock starting at zero. write unzips each source once, copies the header
 * of the lowest-version source and writes a driver record per lap. Each LapItem's FileMarker
 * carries its read position, new id and last location time between calls, so
 * goToFirstLocTimeSlicePosition must position every lap before collectNextEvents pulls its events
 * slice by slice. write merges those slices into time order, patches in the real counts and
 * compresses the temporary file into the target.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using rF2ReplayOffice.Replay.Parser;
using rF2ReplayOffice.Replay;
using rF2ReplayOffice.Replay.Entity;
using System.Collections.ObjectModel;
using log4net;

namespace rF2ReplayOffice.LapAnalyzer
{
    public class rF2ReplayLapsWriter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(rF2ReplayLapsWriter));

        /// <summary>
        /// Chooses how the common duration is derived from sector times; Start and S3 both take the
        /// longest S3, and Location takes the first lap's replayDurationSynchroLoc.
        /// </summary>
        public enum CarSynchronization
        {
            Start,
            S1,
            S2,
            S3,
            Location
        };

        /// <summary>
        /// Expects a non-empty lapsToWrite, since the header pick and the Location case read the
        /// first entry. Cancellation is only looked at after every event is written; a cancelled
        /// run still deletes the temporary files but produces no output file.
        /// </summary>
        public static void write(ProgressForm sender, string toFile, Collection<LapItem> lapsToWrite, CarSynchronization synchro)
        {
            Dictionary<string, string> vcrUnzipped = new Dictionary<string, string>();

            int count = 0;
            foreach (LapItem row in lapsToWrite)
            {
                if (!vcrUnzipped.ContainsKey(row.vcr))
                {
                    sender.SetProgress("Decoding " + row.vcr);
                    // The temp name uses the row index rather than a count of distinct files, so a
                    // new file first met at row 3 becomes vcr3.unzipped; names stay distinct
                    // because the index only grows.
                    string vcrReal = "vcr" + count + ".unzipped";                    
                    Zip.Unzip(row.vcr, vcrReal);
                    vcrUnzipped[row.vcr] = vcrReal;
                }
                count++;
            }

            using (FileStream fs = new FileStream(toFile + ".tmp", FileMode.Create, FileAccess.ReadWrite))
            {
                Header lastHeader = null;
                String lastHeaderVCR = null;
                foreach (LapItem row in lapsToWrite)
                {
                    // Picks the source with the lowest header version; on a tie the earliest row
                    // wins, because only a strictly lower version replaces it. That header's bytes
                    // and version decide the layout of everything written after it.
                    if (lastHeader == null || row.vcrHeader.version < lastHeader.version)
                    {
                        lastHeader = row.vcrHeader;
                        lastHeaderVCR = row.vcr;
                    }
                }

                BinaryWriter writer = new BinaryWriter(fs);

                float version = lastHeader.version;

                //write common header
                using (FileStream reader = new FileStream(vcrUnzipped[lastHeaderVCR], FileMode.Open, FileAccess.Read))
                {
                    BinaryReader br = new BinaryReader(reader);
                    // Copies the header byte for byte up to header.length, changing only the byte
                    // at sessionInfoPosition.
                    while (reader.Position < lastHeader.length)
                    {
                        if (reader.Position == lastHeader.sessionInfoPosition)
                        {
                            byte header = br.ReadByte();
                            // Clears bit 7 and bits 0-3.
                            header = (byte)(header - (header & 128) - (header & 15));
                            writer.Write(header);
                        }
                        else
                        {
                            writer.Write(br.ReadByte());
                        }
                    }
                }

                //calculate lapsToWrite global lap duration
                float timePerLoc = Single.MaxValue;
                float globalLapDuration = 0;
                if (synchro == CarSynchronization.Start)
                {
                    foreach (LapItem row in lapsToWrite)
                    {
                        if (globalLapDuration < row.lap.S3)
                        {
                            globalLapDuration = row.lap.S3;
                        }
                    }
                }
                else if (synchro == CarSynchronization.S1)
                {
                    // Aligns cars at the end of S1: the longest first part plus the longest
                    // remainder S3 − S1 fits every lap. For laps with S1 30, S3 90 and S1 32, S3
                    // 89 this gives 32 + 60 = 92.
                    float maxS1 = 0;
                    float maxS2S3 = 0;
                    foreach (LapItem row in lapsToWrite)
                    {
                        if (maxS1 < row.lap.S1)
                        {
                            maxS1 = row.lap.S1;
                        }
                        if (maxS2S3 < (row.lap.S3 - row.lap.S1))
                        {
                            maxS2S3 = row.lap.S3 - row.lap.S1;
                        }
                    }
                    globalLapDuration = maxS1 + maxS2S3;
                }
                else if (synchro == CarSynchronization.S2)
                {
                    // Same idea split at S2: longest S2 plus the longest S3 − S2.
                    float maxS2 = 0;
                    float maxLastSector = 0;
                    foreach (LapItem row in lapsToWrite)
                    {
                        if (maxS2 < row.lap.S2)
                        {
                            maxS2 = row.lap.S2;
                        }
                        if (maxLastSector < (row.lap.S3 - row.lap.S2))
                        {
                            maxLastSector = row.lap.S3 - row.lap.S2;
                        }
                    }
                    globalLapDuration = maxS2 + maxLastSector;
                }
                else if (synchro == CarSynchronization.S3)
                {
                    foreach (LapItem row in lapsToWrite)
                    {
                        if (globalLapDuration < row.lap.S3)
                        {
                            globalLapDuration = row.lap.S3;
                        }
                    }
                }
                else if (synchro == CarSynchronization.Location)
                {
                    // Only the first lap's value is used here.
                    globalLapDuration = lapsToWrite[0].replayDurationSynchroLoc;                    
                }
                
                // Driver count, then one record per lap; lap i becomes driver id i in the new
                // file, whatever its id in its source.
                writer.Write(lapsToWrite.Count);
                for (int i = 0 ; i < lapsToWrite.Count; i++)
                {
                    LapItem row = lapsToWrite[i];

                    // A fresh FileMarker per lap resets the cursor and sets lastLocReadET to -1
                    // for this run.
                    row.fileMarker = new FileMarker();
                    row.fileMarker.newDriverId = i;
                    // Skips the 16-byte block after the source's count field (two ints and two
                    // floats, the same block written below), so reading starts at the source's
                    // first time slice.
                    row.fileMarker.filePosition = row.vcrHeader.numberOfTimeSlicePosition + 16;

                    writer.Write((byte)i);
                    ReplayFileUtil.writeString(writer, row.Driver, 1);
                    ReplayFileUtil.writeString(writer, row.driver.coName, 1);
                    // Vehicle strings with 2-byte length prefixes are written only for header
                    // version 1.08 and above, judged by the copied header's version.
                    if (version >= 1.08)
                    {
                        ReplayFileUtil.writeString(writer, row.driver.vehicle, 2);
                        ReplayFileUtil.writeString(writer, row.driver.vehicleUid, 2);
                        ReplayFileUtil.writeString(writer, row.driver.vehicleVersion, 2);
                    }
                    ReplayFileUtil.writeFixedString(writer, row.driver.veh, 32);

                    // Patches the driver's raw trailer in place before writing it: bytes 48–51
                    // become zero and bytes 52–55 hold globalLapDuration as a float.
                    byte[] unknownInfo = BitConverter.GetBytes(0);
                    Buffer.BlockCopy(unknownInfo, 0, row.driver.unknownRawData, 48, 4);

                    unknownInfo = BitConverter.GetBytes(globalLapDuration);
                    Buffer.BlockCopy(unknownInfo, 0, row.driver.unknownRawData, 52, 4);

                    writer.Write(row.driver.unknownRawData);

                    // timePerLoc ends as the smallest maxEventTimeStep among the sources.
                    if (row.vcrHeader.maxEventTimeStep < timePerLoc)
                    {
                        timePerLoc = row.vcrHeader.maxEventTimeStep;
                    }
                }
                
                // A zero step, or one of a second or more, falls back to 0.055 s.
                if (timePerLoc == 0 || timePerLoc >= 1)
                    timePerLoc = 0.055f;

                //calculate needed locs
                // Rounds the duration up to a whole number of steps. 10 s at 0.055 s gives 181.8,
                // raised to 182 steps, so the duration becomes 10.01 s.
                int numberOfLocs = (int)(globalLapDuration / timePerLoc);
                if (numberOfLocs * timePerLoc < globalLapDuration)
                {
                    numberOfLocs++;
                }
                globalLapDuration = numberOfLocs * timePerLoc;
                numberOfLocs++; //add one loc for timing events

                // Only an estimate for the header; both counts are overwritten with the real
                // locNow and eventNow at the end.
                int numberOfEvents = (numberOfLocs + 3) * lapsToWrite.Count;

                // Remembered so the counts can be patched once every slice has been written.
                long numberOfTimeSlicePosition = fs.Position;
                writer.Write(numberOfLocs);
                writer.Write(numberOfEvents);
                writer.Write((float)0);
                writer.Write(globalLapDuration);

                List<byte[]> newEventList = new List<byte[]>();
                int locNow = 0;
                int eventNow = 0;

                string globalLapDurationText = TimingUtil.timingToString(globalLapDuration);

                sender.SetProgress(0, "Creating initial events: " + TimingUtil.timingToString(0) + " / " + globalLapDurationText);                

                newEventList.Clear();
                // Seeks every lap to its start and queues its carried-over gear shift and driver
                // info; these go into the first slice at time 0.
                for ( int i = 0 ; i < lapsToWrite.Count; i++)
                {
                    LapItem row = lapsToWrite[i];
                    goToFirstLocTimeSlicePosition(row, vcrUnzipped[row.vcr], newEventList);
                }
                List<LapInfo> laps = new List<LapInfo>();
                // Sorts laps by S3 ascending with an insertion sort; equal times keep input order
                // because insertion only happens on a strictly smaller time.
                for (int i = 0; i < lapsToWrite.Count; i++)
                {
                    LapItem lap = lapsToWrite[i];
                    LapInfo rowInfo = new LapInfo();
                    rowInfo.time = lap.lap.S3;
                    rowInfo.driverId = (byte)(lap.fileMarker.newDriverId);

                    bool added = false;
                    for (int j = 0; j < laps.Count; j++)
                    {
                        if (rowInfo.time < laps[j].time)
                        {
                            laps.Insert(j, rowInfo);
                            added = true;
                            break;
                        }
                    }
                    if (!added)
                    {
                        laps.Add(rowInfo);
                    }
                }
                int numberOfDrivers = laps.Count;
                int rankingLength = 10 + numberOfDrivers;

                // Ranking event: 4-byte header, an adjustment byte, then a payload of 10 + n bytes
                // with the driver count at index 5, zeros at 6–14 and driver ids from index 15 in
                // lap-time order. The header holds the payload length in bits 8–16, event 10 in
                // bits 17–22, type 3 in bits 29–31 and 255 in the driver byte. With 3 laps the
                // payload is 13 bytes and the array 18.
                byte[] rankingEvent = new byte[5 + rankingLength];
                long eventHeader = 0;
                eventHeader += rankingLength << 8;
                eventHeader += 3 << 29;
                eventHeader += 10 << 17; //setting number of entries N to leader M entries and ignore bit to 0
                eventHeader += 255; //setting beneficiary to 255                        
                byte[] headerBytes = BitConverter.GetBytes((uint)eventHeader);
                Buffer.BlockCopy(headerBytes, 0, rankingEvent, 0, 4);

                rankingEvent[4] = 0;
                rankingEvent[5] = (byte)(numberOfDrivers);
                for (int i = 0; i < numberOfDrivers; i++)
                {
                    rankingEvent[15 + i] = laps[i].driverId;
                }
                newEventList.Add(rankingEvent);

                // Always true here because the ranking event was just added, so this first slice
                // is written at time 0.
                if (newEventList.Count > 0)
                {
                    eventNow += newEventList.Count;
                    locNow++;
                    writeEventListInSlice(0, writer, newEventList);
                }

                List<Slice> allSlices = new List<Slice>();
                // Merge loop: each round fetches one slice per lap still running, inserts it into
                // allSlices by time, joining slices with an equal time, then writes every queued
                // slice no later than the earliest time fetched that round. A lap's next slice
                // comes from further on in its file, so as long as source times rise, nothing
                // fetched later can precede what has been written.
                while (true)
                {
                    bool continued = false;
                    float minimumMarkerTime = Single.MaxValue;
                    for (int i = 0; i < lapsToWrite.Count; i++)
                    {
                        LapItem row = lapsToWrite[i];
                        Slice slice = collectNextEvents(row, vcrUnzipped[row.vcr]);
                        if (slice != null)
                        {
                            minimumMarkerTime = Math.Min(minimumMarkerTime, slice.time);
                            continued = true;
                            if (allSlices.Count == 0)
                            {
                                allSlices.Add(slice);
                            }
                            else
                            {
                                bool added = false;
                                for (int j = 0; j < allSlices.Count; j++)
                                {
                                    if (allSlices[j].time == slice.time)
                                    {
                                        allSlices[j].events.AddRange(slice.events);
                                        added = true;
                                        break;
                                    }
                                    else if (slice.time < allSlices[j].time)
                                    {
                                        allSlices.Insert(j, slice);
                                        added = true;
                                        break;
                                    }
                                }
                                if (!added)
                                {
                                    allSlices.Add(slice);
                                }
                            }
                        }
                    }

                    while (allSlices.Count > 0)
                    {
                        Slice slice = allSlices[0];
                        if (slice.time <= minimumMarkerTime)
                        {
                            writeEventListInSlice(slice.time, writer, slice.events);
                            eventNow += slice.events.Count;
                            locNow++;
                            allSlices.RemoveAt(0);
                        }
                        else
                        {
                            break;
                        }
                    }

                    // Ends once no lap returned a slice; the slices still queued are flushed in
                    // time order below.
                    if (!continued)
                    {
                        break;
                    }

                    // Progress is the earliest fetched time as a percentage of the duration, with
                    // half a step added to the divisor.
                    sender.SetProgress((int)((minimumMarkerTime * 100f) / (globalLapDuration + timePerLoc / 2f)), "Creating events: " + TimingUtil.timingToString(minimumMarkerTime) + " / " + globalLapDurationText);
                }
                foreach (Slice slice in allSlices)
                {
                    writeEventListInSlice(slice.time, writer, slice.events);
                    eventNow += slice.events.Count;
                    locNow++;
                }

                // Replaces the estimated slice and event counts with the real totals; the two
                // floats after them keep their values.
                fs.Position = numberOfTimeSlicePosition;
                writer.Write(locNow);
                writer.Write(eventNow);
            }

            if (!sender.CancellationPending)
            {
                Zip.Compress(toFile + ".tmp", toFile);
            }
            // The .tmp file and every unzipped source are deleted whether or not the run was
            // cancelled.
            File.Delete(toFile + ".tmp");

            foreach (KeyValuePair<string, string> pair in vcrUnzipped)
            {
                File.Delete(pair.Value);
            }
        }

        private static void writeEventListInSlice(float newTime, BinaryWriter writer, List<byte[]> newEventList)
        {
            writer.Write(newTime);
            writer.Write((ushort)newEventList.Count);

            for (int i = 0; i < newEventList.Count; i++)
            {
                writer.Write(newEventList[i]);
            }            
        }

        /// <summary>
        /// Reads forward from the lap's saved position to the next time slice holding any event of
        /// this driver, finishes that slice, and returns the driver's wheel movement, driver info
        /// and gear shift events relabelled to newDriverId. The time is shifted so startAt +
        /// AddedTimeOffset maps to 0: with startAt 120.5 and no offset, a slice at 121.0 becomes
        /// 0.5. A slice whose driver events are all of other kinds is returned with an empty list.
        /// </summary>
        private static Slice collectNextEvents(LapItem row, string unzippedVCR)
        {
            float timeOffset = row.lap.startAt + row.AddedTimeOffset;
            List<byte[]> events = new List<byte[]>();
            float newTime = -1;

            using (FileStream fs = new FileStream(unzippedVCR, FileMode.Open, FileAccess.Read))
            {
                BinaryReader reader = new BinaryReader(fs);
                fs.Position = row.fileMarker.filePosition;
                
                bool stop = false;

                while (!stop)
                {
                    // At file end the position is pinned to the length, so every later call also
                    // returns null.
                    if (fs.Position >= fs.Length)
                    {
                        row.fileMarker.filePosition = fs.Length;
                        return null;
                    }

                    // A slice is a float time and a ushort event count; each event is a 4-byte
                    // header, an adjustment byte and a payload of the header's length.
                    float time = reader.ReadSingle();

                    int numberOfEvent = reader.ReadUInt16();
                    for (int t = 0; t < numberOfEvent; t++)
                    {
                        long header = reader.ReadUInt32();
                        // Header layout: payload length in bits 8–16, event in bits 17–22, type in
                        // bits 29–31, driver id in the low byte.
                        int length = (int)((header >> 8) & 511);
                        long headerType = header >> 29;
                        long headerEvent = (header >> 17) & 63;
                        byte driverId = (byte)(header & 255);
                        byte adjustment = reader.ReadByte();

                        long posAfterMessage = fs.Position + length;

                        if (driverId == row.driver.id) //driver
                        {
                            newTime = time;
                            // The rest of this slice is still read, so every event of this driver
                            // in it is collected.
                            stop = true;

                            if (headerType == 0 && (headerEvent >= 7 && headerEvent <= 15)) //driver's wheels' movement
                            {
                                byte[] newRawData = new byte[length + 5];
                                // Replaces the header's low byte with the lap's new driver id.
                                header = header - (header & 255) + row.fileMarker.newDriverId;
                                byte[] bytes = BitConverter.GetBytes((int)header);
                                Buffer.BlockCopy(bytes, 0, newRawData, 0, 4);
                                newRawData[4] = adjustment;
                                Buffer.BlockCopy(reader.ReadBytes(length), 0, newRawData, 5, length);
                                events.Add(newRawData);
                            }
                            else if (headerType == 3 && headerEvent == 6) //driverinfo
                            {
                                byte[] newRawData = new byte[length + 5];
                                header = header - (header & 255) + row.fileMarker.newDriverId;
                                byte[] bytes = BitConverter.GetBytes((int)header);
                                Buffer.BlockCopy(bytes, 0, newRawData, 0, 4);
                                newRawData[4] = adjustment;
                                Buffer.BlockCopy(reader.ReadBytes(length), 0, newRawData, 5, length);

                                // The float at array index 9, payload offset 4, is a time;
                                // subtracting timeOffset moves it onto the new clock.
                                bytes = BitConverter.GetBytes(BitConverter.ToSingle(newRawData, 9) - timeOffset);
                                Buffer.BlockCopy(bytes, 0, newRawData, 9, 4);

                                events.Add(newRawData);
                            }                            
                            else if (headerType == 2 && headerEvent == 16) //driver shifting gears
                            {
                                byte[] newRawData = new byte[length + 5];
                                header = header - (header & 255) + row.fileMarker.newDriverId;
                                byte[] bytes = BitConverter.GetBytes((int)header);
                                Buffer.BlockCopy(bytes, 0, newRawData, 0, 4);
                                newRawData[4] = adjustment;
                                Buffer.BlockCopy(reader.ReadBytes(length), 0, newRawData, 5, length);
                                events.Add(newRawData);
                            }
                        }

                        // Skips any payload not read above, keeping the stream on the next event
                        // header.
                        if (fs.Position != posAfterMessage)
                        {
                            fs.Position = posAfterMessage; //go to the next event or time slice
                        }
                    }
                }
                
                row.fileMarker.filePosition = fs.Position; //save the beginning of the new time

                Slice slice = new Slice();
                slice.time = newTime - timeOffset;
                slice.events = events;
                // Past the lap's S3At the cursor is sent to the file end: this slice is still
                // returned and the next call gets null.
                if (newTime > row.lap.S3At)
                {
                    row.fileMarker.filePosition = fs.Length;
                }

                return slice;
            }
        }

        /// <summary>
        /// Advances the lap's cursor to the slice holding the driver's first wheel movement at or
        /// after the target time, queuing the latest gear shift and driver info met on the way into
        /// newEventList.
        /// </summary>
        private static void goToFirstLocTimeSlicePosition(LapItem row, string unzippedVCR, List<byte[]> newEventList)
        {
            float cumulatedET = 0f;
            float timeOffset = row.lap.startAt + row.AddedTimeOffset;
            cumulatedET = cumulatedET + timeOffset;
            // The target is the larger of startAt + AddedTimeOffset and startAt, so a negative
            // offset never starts before the lap: startAt 100 with offset −2 gives 100, with
            // offset 1.5 gives 101.5.
            if (cumulatedET < row.lap.startAt)
            {
                cumulatedET = row.lap.startAt;
            }

            using (FileStream fs = new FileStream(unzippedVCR, FileMode.Open, FileAccess.Read))
            {
                BinaryReader reader = new BinaryReader(fs);
                fs.Position = row.fileMarker.filePosition;

                byte[] firstDriverInfo = null;
                byte[] lastGearShift = null;
                long posOfFirstDriverinfo = -1;

                while (row.fileMarker.lastLocReadET == -1 || row.fileMarker.lastLocReadET < cumulatedET)
                {
                    // Saved before each slice is read, so after the loop the cursor points at the
                    // start of the slice that reached the target, and collectNextEvents reads that
                    // slice again.
                    row.fileMarker.filePosition = fs.Position;

                    float time = reader.ReadSingle();

                    int numberOfEvent = reader.ReadUInt16();
                    for (int t = 0; t < numberOfEvent; t++)
                    {
                        long header = reader.ReadUInt32();
                        int length = (int)((header >> 8) & 511);
                        long headerType = header >> 29;
                        long headerEvent = (header >> 17) & 63;
                        byte driverId = (byte)(header & 255);
                        byte adjustment = reader.ReadByte();

                        long posAfterMessage = fs.Position + length;

                        if (driverId == row.driver.id) //driver
                        {
                            if (headerType == 0 && (headerEvent >= 7 && headerEvent <= 15)) //driver's wheels' movement
                            {                                
                                row.fileMarker.lastLocReadET = time;                                
                            }
                            else if (headerType == 3 && headerEvent == 6) //driverinfo
                            {
                                // Each driver info met overwrites the previous one, so the latest
                                // before the target is kept; its time field is shifted the same
                                // way as in collectNextEvents.
                                firstDriverInfo = new byte[length + 5];
                                header = header - (header & 255) + row.fileMarker.newDriverId;
                                byte[] bytes = BitConverter.GetBytes((int)header);
                                Buffer.BlockCopy(bytes, 0, firstDriverInfo, 0, 4);
                                firstDriverInfo[4] = adjustment;
                                Buffer.BlockCopy(reader.ReadBytes(length), 0, firstDriverInfo, 5, length);

                                bytes = BitConverter.GetBytes(BitConverter.ToSingle(firstDriverInfo, 9) - timeOffset);
                                Buffer.BlockCopy(bytes, 0, firstDriverInfo, 9, 4);

                                posOfFirstDriverinfo = row.fileMarker.filePosition;                                
                            }
                            else if (headerType == 2 && headerEvent == 16) //driver shifting gears
                            {
                                lastGearShift = new byte[length + 5];
                                header = header - (header & 255) + row.fileMarker.newDriverId;
                                byte[] bytes = BitConverter.GetBytes((int)header);
                                Buffer.BlockCopy(bytes, 0, lastGearShift, 0, 4);
                                lastGearShift[4] = adjustment;
                                Buffer.BlockCopy(reader.ReadBytes(length), 0, lastGearShift, 5, length);
                            }
                            
                        }

                        if (fs.Position != posAfterMessage)
                        {
                            fs.Position = posAfterMessage; //go to the next event or time slice
                        }
                    }                    
                }

                if (lastGearShift != null)
                {
                    newEventList.Add(lastGearShift);
                }

                // Driver info is queued only when it came from a slice before the cursor's slice,
                // since collectNextEvents reads that slice again.
                if (firstDriverInfo != null && posOfFirstDriverinfo < row.fileMarker.filePosition)
                {
                    newEventList.Add(firstDriverInfo);
                }
            }
        }
    }

    /// <summary>
    /// Pairs a lap's S3 time with its new driver id for ordering the ranking.
    /// </summary>
    class LapInfo
    {
        public float time;
        public byte driverId;        
    }

    /// <summary>
    /// One output time slice: its time on the new clock and its raw events, each header +
    /// adjustment byte + payload.
    /// </summary>
    class Slice
    {
        public float time;
        public List<byte[]> events;
    }

    /// <summary>
    /// Per-lap read state shared by the two readers: position in the unzipped source, id in the
    /// output, and source time of the last wheel movement read, -1 until one is seen.
    /// </summary>
    class FileMarker
    {
        public long filePosition;
        public int newDriverId;
        public float lastLocReadET = -1;        
    }

    class LocRawData
    {
        public uint headerEvent;
        public byte adjustment;
        public float ET = -1;
        public byte[] rawData = null;
    }
}
