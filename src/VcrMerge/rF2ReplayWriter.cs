using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;
using rF2ReplayOffice.Replay;
using rF2ReplayOffice.Replay.Entity;
using rF2ReplayOffice.LapAnalyzer;
using log4net;

namespace rF2ReplayOffice.VcrMerge
{
	/// <summary>
	/// Writor for rF2 replays
	/// </summary>
	public class rF2ReplayWriter
	{
		/// <summary>Class logger</summary>
        static readonly ILog log = LogManager.GetLogger(typeof(rF2ReplayWriter));
		
		/// <summary>Car synchronisation mode</summary>
		public enum CarSynchronization 
		{
			/// <summary>cars will start at the same time (actual)</summary>
			Start,
			/// <summary>cars will synchronize at their S1</summary>
			S1,
			/// <summary>cars will synchronize at their S2</summary>
			S2,
			/// <summary>cars will sycnchronize at S3 (end of the lap)</summary>
			S3,
			/// <summary>cars will synchronize at the cursor time position</summary>
			Location
		}

        /// <summary>
        /// Write a rF2 replay
        /// </summary>
        /// <param name="sender">progress form</param>
        /// <param name="toFile">output file</param>
        /// <param name="lapsToWrite">lap collection</param>
        public static void write(ProgressForm sender, string toFile, Collection<LapItem> lapsToWrite, CarSynchronization synchro)
		{
            // Each distinct source replay is unzipped once, keyed by its path, so several laps
            // taken from the same recording share one temporary file. The temp name uses the index
            // of the first lap that needed it, so names never collide within one call.
            Dictionary<string, string> unzippedVCRs = new Dictionary<string, string>();
			for (int i = 0 ; i < lapsToWrite.Count; i++)
			{
				LapItem row = lapsToWrite[i];
				if (!unzippedVCRs.ContainsKey(row.vcr))
				{
                    sender.SetProgress("Decoding " + row.vcr);
                    string unzipped = "vcr" + i + ".unzipped";
                    Zip.Unzip(row.vcr, unzipped);
                    unzippedVCRs[row.vcr] = unzipped;
				} 
			}
			

			// Output goes to a ".tmp" file first and is compressed into the real target only at
			// the end, so a cancelled run never overwrites the target.
			using (FileStream toStream = new FileStream(toFile + ".tmp",FileMode.Create))
			{

				// choose a vcr header
				Header rpyData = null;
				string vcrToCopy = null;
				foreach (LapItem row in lapsToWrite)
				{
					// The header with the lowest version among the selected recordings is copied,
					// so version-dependent fields written below follow the oldest format present.
					if (rpyData == null || row.vcrHeader.version < rpyData.version)
					{
						rpyData = row.vcrHeader;
						vcrToCopy = row.vcr;
					}
				}
                BinaryWriter toWriter = new BinaryWriter(toStream);

                // WRITE THE RPY
                double origVersion = rpyData.version;
				// write the rpy header only (not the vcr part)
				using (FileStream fromStream = new FileStream(unzippedVCRs[vcrToCopy], FileMode.Open, FileAccess.Read))
				{
                    BinaryReader fromReader = new BinaryReader(fromStream);
                    // Copies the leading header bytes of the chosen recording verbatim, up to the
                    // header length; the per-driver and time-slice sections are rebuilt below.
                    while (fromStream.Position < rpyData.length)
                    {
                        toWriter.Write(fromReader.ReadByte());
                    }
				}
				
				
				// event etmax determination
				float eventEtMax = float.MaxValue;
				
				// figure out etMax
				float etMax = 0;
				float firstTime = 0;
				if ( synchro == CarSynchronization.Start)
				{
                    foreach (LapItem row in lapsToWrite)
                    {
                        if (etMax < row.lap.S3)
                            etMax = row.lap.S3;
                    }
                    firstTime = 0;
				} else if ( synchro == CarSynchronization.S1 ) {
                    // Aligned on S1: the merged timeline starts at the largest S1 so every car can
                    // reach its own S1 there, then lasts as long as the longest remainder of a
                    // lap. Example: S1 values 30 and 32 and laps of 90 and 91 give firstTime 32
                    // and etMax 32 + 61 = 93.
                    float maxS1 = 0f;
                    float maxS2S3 = 0f;
                    foreach (LapItem row in lapsToWrite)
                    {
                        if (maxS1 < row.lap.S1)
                            maxS1 = row.lap.S1;
                        if (maxS2S3 < (row.lap.S3 - row.lap.S1))
                            maxS2S3 = (row.lap.S3 - row.lap.S1);
                    }
                    etMax = maxS1 + maxS2S3;
                    firstTime = maxS1;
				} else if ( synchro == CarSynchronization.S2 ) {
                    // Same scheme as S1, using S2 and the longest last sector.
                    float maxS2 = 0f;
					float maxLastSector = 0f;
                    foreach (LapItem row in lapsToWrite)
                    {
                        if (maxS2 < row.lap.S2)
                            maxS2 = row.lap.S2;
                        if (maxLastSector < (row.lap.S3 - row.lap.S2))
                            maxLastSector = (row.lap.S3 - row.lap.S2);
                    }
                    etMax = maxS2 + maxLastSector;
                    firstTime = maxS2;
				} else if ( synchro == CarSynchronization.S3 ) {
                    foreach (LapItem row in lapsToWrite)
                    {
                        if (etMax < row.lap.S3)
                            etMax = row.lap.S3;
                    }
                    // Aligned on S3: every lap ends at the slowest lap time, so firstTime equals
                    // etMax.
                    firstTime = etMax;
                }

                // write the number of laps
                toWriter.Write(lapsToWrite.Count);

                // fill the unknown sections with 0
                // and save Driver informations
                for (int i = 0; i < lapsToWrite.Count; i++)
                {
                    LapItem row = lapsToWrite[i];
                    // first write the drivers
                    row.fileMarker = new FileMarker();
                    row.fileMarker.newDriverId = i;
                    // The 16 bytes skip the four header fields that precede the first time slice,
                    // so reading starts at that slice.
                    row.fileMarker.filePosition = row.vcrHeader.numberOfTimeSlicePosition + 16;
                    // just write the driver information
                    toWriter.Write((byte)i);    // new Id
                    ReplayFileUtil.writeString(toWriter, row.Driver, 1); // driver name
                    ReplayFileUtil.writeString(toWriter, row.driver.coName, 1); // vehicle name
                    // Vehicle, UID and version strings exist only from format 1.080 on, and
                    // origVersion is the version of the copied header, so the driver records match
                    // it.
                    if (origVersion >= 1.080 ) {
                        ReplayFileUtil.writeString(toWriter, row.driver.vehicle, 2);
                        ReplayFileUtil.writeString(toWriter, row.driver.vehicleUid, 2);
                        ReplayFileUtil.writeString(toWriter, row.driver.vehicleVersion, 2);
                    }
                    ReplayFileUtil.writeFixedString(toWriter, row.driver.veh, 32);
                    // Write the Unknown data - modify his start/end position only
                    //  this data is compression friendly, with Zip lib can reduce from
                    //   80 bytes to 7 bytes
                    byte[] bytes = BitConverter.GetBytes((Int32)0);
                    // Only two fields of the raw per-driver block are patched: the value at byte
                    // 48 is set to 0 and the one at byte 52 to the merged etMax. The remaining
                    // bytes are copied unchanged.
                    Buffer.BlockCopy(bytes, 0, row.driver.unknownRawData, 48, 4);
                    bytes = BitConverter.GetBytes(etMax);
                    Buffer.BlockCopy(bytes, 0, row.driver.unknownRawData, 52, 4);
                    toWriter.Write(row.driver.unknownRawData);

					// The smallest time step among the recordings becomes the merged slice step.
					if (row.vcrHeader.maxEventTimeStep < eventEtMax)
						eventEtMax = row.vcrHeader.maxEventTimeStep;
                }
				// A step of zero or of one second or more is replaced by 0.055 s. Without this,
				// the division below could give an infinite or useless slice count.
				if (eventEtMax == 0f || eventEtMax >= 1f)
					eventEtMax = 0.055f; // the most usual value

                // ensure the proper number of time slice
                int numberOfTimeSlice = (int)(etMax / eventEtMax);
                if (numberOfTimeSlice * eventEtMax < etMax)
                    numberOfTimeSlice++;
                etMax = numberOfTimeSlice * eventEtMax;
                numberOfTimeSlice ++;
                
                // Re-write the VCR part
                int numberOfEventsTotal = (numberOfTimeSlice + 3) * lapsToWrite.Count;

                // This position is remembered so the slice and event counts can be rewritten once
                // the real totals are known.
                long toStreamPosition = toStream.Position;
                toWriter.Write((Int32) numberOfTimeSlice);	// number of time Slice
                toWriter.Write((Int32) numberOfEventsTotal);	// number of events reserved
                toWriter.Write((float) 0);		// minimal time step
                toWriter.Write((float) etMax);		// maximal time

                // Modify the time Slice to fit the Synchronisation
                List<byte[]> newEventList = new List<byte[]>();

				// count the total number of events written
				int countTimeSlice = 0;
	        	int numberOfEvents = 0;

                string etString = TimingUtil.timingToString(etMax, false);
                sender.SetProgress(0, "Creating initial events: " + TimingUtil.timingToString(0, false) + " / " + etString);
                
                // dummy events at the beginning
                newEventList.Clear();
                // Each car is positioned at its first usable time slice. At the same time, one
                // earlier MODE-type event per car may be gathered for the opening slice.
                for (int i = 0; i < lapsToWrite.Count; i++)
                {
                    LapItem row = lapsToWrite[i];
                    goToFirstLocTimeSlicePosition(row, unzippedVCRs[row.vcr], synchro, firstTime, newEventList);
                }

				// First event contains infos about all drivers
				// first sort drivers to write
                List<LapInfo> laps = new List<LapInfo>();
                // Insertion sort by lap time, fastest first. A tie goes after the earlier entry,
                // so equal times keep the selection order.
                for (int i = 0; i < lapsToWrite.Count; i++)
                {
                    LapItem row = lapsToWrite[i];
                    LapInfo info = new LapInfo();
                    info.time = row.lap.S3;
                    info.driverId = (byte)row.fileMarker.newDriverId;
                    bool stored = false;
                    for (int j = 0; j < laps.Count; j++)
                    {
                        if (info.time < laps[j].time)
                        {
                            laps.Insert(j, info);
                            stored = true;
                            break;
                        }
                    }
                    if (!stored)
                    {
                        laps.Add(info);
                    }
                }
                int numberOfDriver = laps.Count;

                int totalLength = 0;
                // Ten bytes come before the driver list; the driver count occupies the first of
                // them and the IDs start at byte 15 of the event.
                totalLength += 10; // initial best time etc - derived from replayUtils.cpp code
                totalLength += numberOfDriver; // list of driver
                byte[] evt = new byte[5 + totalLength];

                // Header of pseudo driverOnGround event
                Int64 driverEventHeader = 0;
                // Header layout, which matches the decoding in collectNextEvents: bits 0-7 hold
                // the driver (0xFF means broadcast), bits 8-16 the length (at most 0x1FF), bits
                // 17-22 the event number, and bits 29-31 the sub-event type.
                driverEventHeader += (Int64)(totalLength << 8); // total length
                driverEventHeader += (Int64)(3 << 29); // Broadcast sub event 
                driverEventHeader += (Int64)(5 << 17); // event number within the broadcast events
                driverEventHeader += (Int64)(0xFF); // DriverID from 0 to 63 or ff for broadcast

                byte[] headerBytes = BitConverter.GetBytes((UInt32)driverEventHeader);
                Buffer.BlockCopy(headerBytes, 0, evt, 0, sizeof(UInt32));
                evt[4] = 0; // adjustment
                
                // sorted lap list
                evt[5] = (byte)numberOfDriver; // number of drivers
                for (int i = 0; i < numberOfDriver; i++)
                {
                    evt[15 + i] = laps[i].driverId;
                }
                // add this "pseudo event" in the rpy vcr
                newEventList.Add(evt);
                   
                // The list always holds the ranking event here, so slice 0 is always written.
                if (newEventList.Count > 0)
                {
                    numberOfEvents += newEventList.Count;
                    countTimeSlice++;
                    writeEventListInSlice(0, toWriter, newEventList);

                }

                // inject the events
                // push/pop heap would be great
                List<Slice> inQueue = new List<Slice>();
                // until no laps to collect
                while (true)
                {
                    bool hasMoreLocData = false; // loop until no more data
                    float minimalTimeInQueue = float.MaxValue;

                    // collect all events from all cars until the EventTime 
                    for (int i = 0; i < lapsToWrite.Count; i++)
                    {
                        LapItem row = lapsToWrite[i];
                        // collect all laps to write
                        Slice slice = collectNextEvents(row, unzippedVCRs[row.vcr], synchro, firstTime);
                        if (slice != null)
                        {
                            minimalTimeInQueue = Math.Min(minimalTimeInQueue, slice.time);
                            hasMoreLocData = true;
                            // keep the queue sorted by time, merging slices with the same time
                            if (inQueue.Count == 0)
                            {
                                inQueue.Add(slice);
                            }
                            else
                            {
                                bool queued = false;
                                for (int j = 0; j < inQueue.Count; j++)
                                {
                                    // Slices whose shifted times are exactly equal are merged into
                                    // one slice. This keeps slice times strictly increasing in the
                                    // output.
                                    if (inQueue[j].time == slice.time)
                                    {
                                        inQueue[j].events.AddRange(slice.events);
                                        queued = true;
                                        break;
                                    }
                                    if (slice.time < inQueue[j].time)
                                    {
                                        inQueue.Insert(j, slice);
                                        queued = true;
                                        break;
                                    }
                                }
                                if (!queued)
                                {
                                    inQueue.Add(slice);
                                }
                            }
                        }
                    }

                    // write all events not written yet to the new vcr file
                    while (inQueue.Count > 0)
                    {
                        Slice slice = inQueue[0];
                        // A slice is written only if no car can still produce an earlier one.
                        // minimalTimeInQueue is the earliest time fetched in this pass, and each
                        // car's next slice comes after its current one.
                        if (slice.time > minimalTimeInQueue)
                        {
                            // ensure events are written in the right order
                            break;
                        }
                        writeEventListInSlice(slice.time, toWriter, slice.events);
                        numberOfEvents += slice.events.Count;
                        countTimeSlice++;
                        inQueue.RemoveAt(0);
                    }

                    // no more data
                    if (!hasMoreLocData)
                        break;

                    // Half a step is added to the denominator so the percentage stays below 100
                    // until the loop ends.
                    int percent = (int) (100f * minimalTimeInQueue / (etMax + eventEtMax/2));
                    sender.SetProgress(percent, "Creating events: " + TimingUtil.timingToString(minimalTimeInQueue, false) + " / " + etString);
                }
                
                // last events ... if any
                foreach (Slice slice in inQueue)
                {
                    writeEventListInSlice(slice.time, toWriter, slice.events);
                    numberOfEvents += slice.events.Count;
                    countTimeSlice++;
                }

                //  write number time slice and events
                toStream.Position = toStreamPosition;
                toWriter.Write((Int32) countTimeSlice);	// number of time slice
                toWriter.Write((Int32) numberOfEvents);	// number of events
			}
			
			// On cancellation, the temporary and unzipped files are still deleted below; only the
			// compression step is skipped.
			if (!sender.CancellationPending)
			{
            	// and to compress the vcr file (replacing the original)
            	Zip.Compress(toFile + ".tmp", toFile);
			}

			// delete temporary file
            File.Delete(toFile + ".tmp");
            foreach (KeyValuePair<string, string> entry in unzippedVCRs)
            {
                File.Delete(entry.Value);
            }
        }

        /// <summary>
        /// write an events list in a time slice (to avoid code duplication)
        /// </summary>
        /// <param name="newTime">time</param>
        /// <param name="writer">output</param>
        /// <param name="newEventList">events</param>
        private static void writeEventListInSlice(float newTime, BinaryWriter writer, List<byte[]> newEventList)
        {
            writer.Write((Single)newTime);	// absolute ET for this Slice
            // The event count is stored in 16 bits, so one slice can hold at most 65535 events.
            writer.Write((UInt16)newEventList.Count);	// number of event in this Slice
            for (int i = 0; i < newEventList.Count; i++)
            {
                writer.Write(newEventList[i]);
            }
        }

        /// <summary>
        /// Collect events from a single car on a trucated VCR
        /// (switch to normalize events)
        /// </summary>
        /// <param name="row">selected line</param>
        /// <param name="unzippedVCR">path to vcr</param>
        /// <param name="synchroMode">how to syncrhonize the cars</param>
        /// <param name="synchroPointET">exact synchronisation ET</param>
        /// <returns>Bytes array if data. Null if no more data</returns> 
        private static Slice collectNextEvents(LapItem row, string unzippedVCR, CarSynchronization synchroMode, float synchroPointET)
        {
            // offset to apply to this lap
            float timeOffset = 0;
            // The offset maps this recording's ET onto the merged timeline: merged time = ET -
            // offset. With alignment on a sector, the car's sector time lands at synchroPointET.
            // Example: startAt 500, S1 30 and synchroPointET 32 give an offset of 498, so ET 530
            // maps to 32.
            if ( synchroMode == CarSynchronization.Start )
            {
                timeOffset = row.lap.startAt;
            } else if ( synchroMode == CarSynchronization.S1)
            {
                timeOffset = row.lap.startAt - (synchroPointET - row.lap.S1);
            } else if ( synchroMode == CarSynchronization.S2)
            {
                timeOffset = row.lap.startAt - (synchroPointET - row.lap.S2);
            } else if ( synchroMode == CarSynchronization.S3)
            {
                timeOffset = row.lap.startAt - (synchroPointET - row.lap.S3);
            } else 
            {
                throw new NotSupportedException("Unsupported synchronization mode: " + synchroMode);
            }

            // collect all events from this
            List<byte[]> newEventList = new List<byte[]>();
            float eventEt = -1;
        
            using (FileStream unzipStream= new FileStream(unzippedVCR, FileMode.Open, FileAccess.Read))
            {
                BinaryReader unzipReader = new BinaryReader(unzipStream);
                // Resumes from the position stored in the row's file marker, so each call
                // continues where the previous call for that car stopped.
                unzipStream.Position = row.fileMarker.filePosition;

                // read all slices
                bool stop = false;
                while (!stop)
                {
                    if ( unzipStream.Position >= unzipStream.Length )
                    {
                        // no more data
                        row.fileMarker.filePosition = unzipStream.Length;
                        return null;
                    }

                    Single tsET = unzipReader.ReadSingle();	    // absolute ET for this Slice
                    UInt16 numberOfEvent = unzipReader.ReadUInt16();	// number of event in this Slice
                    for (int j = 0; j < numberOfEvent; j++)
                    {
                        UInt32 header = unzipReader.ReadUInt32();
                        // This decodes the same header bit layout used for the ranking event. The
                        // payload follows a one-byte adjustment.
                        int length = (int)((header >> 8) & 0x1FF);
                        Int64 subEvent = (header >> 29);
                        Int32 benumber = (int)((header >> 17) & 0x3F);
                        byte driver = ((byte)(header & 0xFF));
                        byte adjustment = unzipReader.ReadByte();
                        long nextEventOffset = unzipStream.Position + length;

                        // Reading stops after the first slice containing any event of this car,
                        // even if none of its events are copied.
                        if (driver == row.driver.id)
                        {
                            eventEt = tsET;
                            // the lap is confirmed
                            stop = true; 
                            // Location events, numbers 7 through 15 of sub-event 0, are copied
                            // with the driver ID remapped; the payload is unchanged.
                            if (subEvent == 0 && (benumber >= 7 && benumber <= 15))
                            {
                                // Type of events
                                // Location_Orientation_carid = 7
                                // Location_Position_carid = 8

                                byte[] newEvent = new byte[length + 5];
                                Int64 bits = header;
                                // write driver with the new id
                                bits -= (bits & 0xFF); // remove old id
                                bits += row.fileMarker.newDriverId; // add new one
                                
                                byte[] bytes = BitConverter.GetBytes((UInt32)bits);
                                Buffer.BlockCopy(bytes, 0, newEvent, 0, sizeof(UInt32));
                                // copy data
                                newEvent[4] = adjustment;
                                Buffer.BlockCopy(unzipReader.ReadBytes(length), 0, newEvent, 5, length);
                                newEventList.Add(newEvent);
                            } else if (subEvent == 3 && benumber == 6)
                            {
                            	// this one is related to MODE
                            	//   but ideally we should not synchronize it with the same
                            	//   timing used for location events

                                byte[] newEvent = new byte[length + 5];
                                Int64 bits = header;
                                // write driver with the new id
                                bits -= (bits & 0xFF); // remove old id
                                bits += row.fileMarker.newDriverId; // add new one
                                
                                byte[] bytes = BitConverter.GetBytes((UInt32)bits);
                                Buffer.BlockCopy(bytes, 0, newEvent, 0, sizeof(UInt32));
                                // copy data
                                newEvent[4] = adjustment;
                                Buffer.BlockCopy(unzipReader.ReadBytes(length), 0, newEvent, 5, length);

                                // read the time when the event occur, affected to the offset
                                bytes = BitConverter.GetBytes((Single)(BitConverter.ToSingle(newEvent, 9) - (timeOffset)));
                                Buffer.BlockCopy(bytes, 0, newEvent, 9, sizeof(Single));

                                newEventList.Add(newEvent);
                            }
                        }
                        // move to the next event
                        if (unzipStream.Position != nextEventOffset)
                            unzipStream.Position = nextEventOffset;
                    }

                }

                // keep the current position and vcr etime for future use
                row.fileMarker.filePosition = unzipStream.Position;
                
                // return the current events
                Slice slice = new Slice();
                slice.time = eventEt - timeOffset;
                slice.events = newEventList;
                
                // After the lap's S3 time has passed, the marker jumps to the end of the file, so
                // the next call returns null. The slice in hand is still returned.
                if (eventEt > row.lap.S3At)
                {
                    row.fileMarker.filePosition = unzipStream.Length;
                }
                // done with this file
                return slice;
            }
        }

        /// <summary>
        /// find the first location information for this lap (if not the first)
        /// </summary>
        /// <param name="row">vcr</param>
        /// <param name="unzippedVCR">path to vcr</param>
        /// <param name="synchroMode">how to syncrhonize the cars</param>
        /// <param name="synchroPointET">exact syncrhonisation ET</param>
        /// <param name="newEventList">where to add the initial one</param>
        private static void goToFirstLocTimeSlicePosition(LapItem row, string unzippedVCR, CarSynchronization synchroMode, float synchroPointET, List<byte[]> newEventList)
        {
            // when did the lap started
            float timeToStart = 0f;
            // offset to apply to this lap
            float timeOffset = 0;
            if ( synchroMode == CarSynchronization.Start )
            {
                timeOffset = row.lap.startAt;
            } else if ( synchroMode == CarSynchronization.S1)
            {
                timeOffset = row.lap.startAt - (synchroPointET - row.lap.S1);
            } else if ( synchroMode == CarSynchronization.S2)
            {
                timeOffset = row.lap.startAt - (synchroPointET - row.lap.S2);
            } else if ( synchroMode == CarSynchronization.S3)
            {
                timeOffset = row.lap.startAt - (synchroPointET - row.lap.S3);
            } else 
            {
                throw new NotSupportedException("Unsupported synchronization mode: " + synchroMode);
            }
            
            // The search starts at the lap start or, if later, at the shifted start. When this car
            // has been moved back to align a sector, data before its lap start is skipped.
            timeToStart += timeOffset;
            if (timeToStart < row.lap.startAt)
                timeToStart = row.lap.startAt;


            using (FileStream unzipStream= new FileStream(unzippedVCR, FileMode.Open, FileAccess.Read))
            {
                BinaryReader unzipReader = new BinaryReader(unzipStream);
                unzipStream.Position = row.fileMarker.filePosition;

                // if the first location is beyond lap
                // read until the first location
                byte[] data = null;
                long dataPosition = -1;
                // Slices are read until a location event for this car lies at or after the start
                // time. lastLocReadET is -1 until one has been seen, and the end of the file is
                // not checked in this loop.
                while( row.fileMarker.lastLocReadET == -1 || row.fileMarker.lastLocReadET < timeToStart)
                {                
                    // go to back to the last read position
                    row.fileMarker.filePosition = unzipStream.Position;
                    
                    // read the TimeSlice item
                    Single tsET = unzipReader.ReadSingle();	    // absolute ET for this Slice
                    UInt16 numberOfEvent = unzipReader.ReadUInt16();	// number of event in this Slice
                    for (int j = 0 ; j < numberOfEvent ; j++)
	                {
                        UInt32 header = unzipReader.ReadUInt32();
                        int length = (int) ((header >> 8) & 0x1FF);
                        Int64 subEvent = (header >> 29);
                        Int32 benumber = (int) ((header >> 17)  & 0x3F);
                        byte driver = ((byte) (header & 0xFF));
                        byte adjustment = unzipReader.ReadByte();
                        long nextEventOffset = unzipStream.Position + length;

                        if (driver == row.driver.id)
                        {
                            if (subEvent == 0 && (benumber >= 7 && benumber <= 15))
                            {
                                // Type of events
                                // Location_Orientation_carid = 7
                                // Location_Position_carid = 8

                                // see if it ever needed to mark it properly
                                row.fileMarker.lastLocReadET = tsET;
                            }				
                            else if (subEvent == 3 && benumber == 6)
                            {
                            	// this one is a graphic event and is related to Sector...
                            	//   but ideally we should not synchronize it with the same
                            	//   timing used for location events
                                byte[] newEvent = new byte[length + 5];
                                Int64 bits = header;
                                // write driver with the new id
                                bits -= (bits & 0xFF); // remove old id
                                bits += row.fileMarker.newDriverId; // add new one
                                
                                byte[] bytes = BitConverter.GetBytes((UInt32)bits);
                                Buffer.BlockCopy(bytes, 0, newEvent, 0, sizeof(UInt32));
                                // copy data
                                newEvent[4] = adjustment;
                                Buffer.BlockCopy(unzipReader.ReadBytes(length), 0, newEvent, 5, length);

                                // read the time when the event occur, affected to the offset
                                bytes = BitConverter.GetBytes((Single)(BitConverter.ToSingle(newEvent, 9) - (timeOffset)));
                                Buffer.BlockCopy(bytes, 0, newEvent, 9, sizeof(Single));

                               	data = newEvent;
                               	dataPosition = row.fileMarker.filePosition;
                            }
                        }
                        // move to the next event
                        if (unzipStream.Position != nextEventOffset)
                            unzipStream.Position = nextEventOffset;
	                }
                }

                // Only a MODE event found in a slice before the resume position is kept. The slice
                // at the resume position is re-read by collectNextEvents, so keeping it would
                // duplicate it.
                if ( data != null && dataPosition < row.fileMarker.filePosition )
                {
               		newEventList.Add(data);
                }
            }            
        }
	}
    
    /// <summary>
    /// simple lap info
    /// </summary>
    class LapInfo
    {
        /// <summary>time at the end of the lap</summary>
        public float time;
        /// <summary>associated driver</summary>
        public byte driverId;
    }

    /// <summary>
    /// piece of time slice
    /// </summary>
    class Slice
    {
        /// <summary>time</summary>
        public float time;
        /// <summary>events</summary>
        public List<byte[]> events;
    }

    /// <summary>
    /// intermediate object fro location event parsing
    /// </summary>
    class LocRawData
    {
        /// <summary>event identifier</summary>
        public UInt32 headerEvent;
        /// <summary>event adjustment</summary>
        public byte adjustment;
        /// <summary>event time</summary>
        public float ET = -1;
        /// <summary>raw data</summary>
        public byte[] rawData = null;
    }
}
