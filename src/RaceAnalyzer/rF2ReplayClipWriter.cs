/*
 * Writes a replay made of clips cut from one unzipped replay and played back to back. After
 * copying the source header and every driver record, each clip becomes a ranking slice followed by
 * the source slices between its startAt and endAt, with gear shifts from before the start carried
 * over and queued camera events added. Clip times are remapped so each clip starts 0.001 s after
 * the previous one ends. Counts are patched at the end and, unless cancelled, the file is
 * compressed and a text descriptor listing each clip's new start time is written beside it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using rF2ReplayOffice.Replay.Parser;
using rF2ReplayOffice.Replay;
using rF2ReplayOffice.Replay.Entity;
using rF2ReplayOffice.Replay.Parser.Event;
using rF2ReplayOffice.Replay.Entity.Event;
using log4net;

namespace rF2ReplayOffice.RaceAnalyzer
{
    class rF2ReplayClipWriter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(rF2ReplayClipWriter));

        public static void write(ProgressForm sender, string toFile, ReplayContent<RaceContent> replay, ICollection<Clip> clips)
        {
            using (FileStream fs = new FileStream(toFile + ".tmp", FileMode.Create, FileAccess.ReadWrite))
            {
                BinaryWriter writer = new BinaryWriter(fs);

                //write common header
                using (FileStream reader = new FileStream(replay.vcrUnzippedFilename, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    BinaryReader br = new BinaryReader(reader);
                    // Copies the source header unchanged up to header.length.
                    while (reader.Position < replay.header.length)
                    {
                        writer.Write(br.ReadByte());
                    }
                }

                //write drivers preparing for clip                
                writer.Write(replay.drivers.Count);
                // Drivers keep their source ids, so copied events need no relabelling.
                foreach (KeyValuePair<byte, Driver> pair in replay.drivers)
                {
                    Driver driver = pair.Value;

                    writer.Write(driver.id);
                    ReplayFileUtil.writeString(writer, driver.name, 1);
                    ReplayFileUtil.writeString(writer, driver.coName, 1);
                    if (replay.header.version >= 1.08)
                    {
                        ReplayFileUtil.writeString(writer, driver.vehicle, 2);
                        ReplayFileUtil.writeString(writer, driver.vehicleUid, 2);
                        ReplayFileUtil.writeString(writer, driver.vehicleVersion, 2);
                    }
                    ReplayFileUtil.writeFixedString(writer, driver.veh, 32);

                    //rewrite unknown information
                    byte[] unknownInfo = BitConverter.GetBytes(0);
                    Buffer.BlockCopy(unknownInfo, 0, driver.unknownRawData, 48, 4);

                    // Bytes 48–51 are zeroed and bytes 52–55 set to float MaxValue, in the
                    // replay's own Driver arrays.
                    unknownInfo = BitConverter.GetBytes(Single.MaxValue);
                    Buffer.BlockCopy(unknownInfo, 0, driver.unknownRawData, 52, 4);

                    writer.Write(driver.unknownRawData);
                }
                
                // Placeholder counts and end time, overwritten once every clip is written.
                long numberOfTimeSlicePosition = fs.Position;
                writer.Write(0);
                writer.Write(0);
                writer.Write((float)0);
                writer.Write((float)0);
                
                //clip creation
                float lastWrittenET = 0;
                // Starts at -0.001 so the first clip begins at exactly 0; each later clip begins
                // 0.001 s after the last slice written, so a clip whose last slice landed at 12.5
                // makes the next start at 12.501.
                float lastAccEndAt = -0.001f;
                int numberOfEvents = 0;
                int numberOfLocs = 0;

                List<byte[]> newEventList = new List<byte[]>();

                foreach (Clip clip in clips)
                {
                    lastWrittenET = lastAccEndAt + 0.001f;
                    clip.NewTime = lastWrittenET;

                    sender.SetProgress(0, "Writing clip: " + clip.Title);                    

                    //write ranking in the beggining
                    newEventList.Clear();

                    RankEvent rankClip = null;
                    // Ends with the last ranking in list order whose time is at or before startAt;
                    // the first entry stays when no later entry qualifies.
                    foreach (ReplayEvent evt in replay.ranks)
                    {
                        if (rankClip == null || evt.time <= clip.startAt)
                        {
                            rankClip = (RankEvent)evt.data;
                        }                        
                    }

                    if (rankClip != null)
                    {
                        int lengthOfDriverListRow = rankClip.driverPlaces.Length;
                        int lengthOfRow = 10 + lengthOfDriverListRow;

                        // Same layout as the ranking built for laps: payload of 10 + n bytes,
                        // count at index 5, places from index 15, type 3, event 10, driver byte
                        // 255.
                        byte[] rankingEvent = new byte[5 + lengthOfRow];
                        long eventHeader = 0;
                        eventHeader += lengthOfRow << 8;
                        eventHeader += 3 << 29;
                        eventHeader += 10 << 17; //setting number of entries N to leader M entries and ignore bit to 0
                        eventHeader += 255; //setting beneficiary to 255                        
                        byte[] headerBytes = BitConverter.GetBytes((uint)eventHeader);
                        Buffer.BlockCopy(headerBytes, 0, rankingEvent, 0, 4);

                        rankingEvent[4] = 0;
                        rankingEvent[5] = (byte)(lengthOfDriverListRow);
                        for (int i = 0; i < lengthOfDriverListRow; i++)
                        {
                            rankingEvent[15 + i] = rankClip.driverPlaces[i];
                        }

                        newEventList.Add(rankingEvent);
                    }

                    //collect all camera: sort and exclude
                    List<CameraClip> cameras = new List<CameraClip>();
                    // Keeps cameras inside the clip's range with a non-negative time, a driver and
                    // a type, sorted by time; equal times keep their order.
                    foreach (CameraClip cc in clip.cameras)
                    {
                        if (cc.et >= clip.startAt && cc.et <= clip.endAt && cc.et >= 0 && cc.Driver != null && cc.Type != null)
                        {
                            bool added = false;
                            for (int i = 0; i < cameras.Count; i++)
                            {
                                if (cc.et < cameras[i].et)
                                {
                                    cameras.Insert(i, cc);
                                    added = true;
                                    break;
                                }
                            }
                            if (!added)
                            {
                                cameras.Add(cc);
                            }
                        }
                    }

                    int cameraIndex = 0;
                    
                    if (newEventList.Count > 0)
                    {
                        numberOfEvents += newEventList.Count;
                        numberOfLocs++;
                        writeEventListInSlice(lastWrittenET, writer, newEventList);
                        // The next slice moves on 0.001 s so it cannot share the ranking slice's
                        // time.
                        lastWrittenET += 0.001f;
                    }

                    lastAccEndAt = lastWrittenET;

                    //begin clip writing                                        
                    using (FileStream reader = new FileStream(replay.vcrUnzippedFilename, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        BinaryReader br = new BinaryReader(reader);
                        // Each clip rescans the source from its first time slice.
                        reader.Position = replay.header.firstTimeSlicePosition;

                        Dictionary<byte, byte[]> lastGearShifts = new Dictionary<byte, byte[]>();
                        while (reader.Position < reader.Length)
                        {
                            float currentTime = br.ReadSingle();
                            if (currentTime > clip.endAt)
                            {
                                break;
                            }

                            int numberOfEvent = br.ReadUInt16();
                            newEventList.Clear();

                            if (currentTime >= clip.startAt)
                            {
                                // At the first slice inside the clip, the kept gear shift of each
                                // driver is added once; setting the dictionary to null stops both
                                // this and the collecting below.
                                if (lastGearShifts != null)
                                {
                                    foreach (byte key in lastGearShifts.Keys)
                                    {
                                        newEventList.Add(lastGearShifts[key]);
                                    }
                                    lastGearShifts = null;
                                }
                            }

                            for (int t = 0; t < numberOfEvent; t++)
                            {
                                long header = br.ReadUInt32();
                                int length = (int)((header >> 8) & 511);
                                long headerType = header >> 29;
                                long headerEvent = (header >> 17) & 63;
                                byte driverId = (byte)(header & 255);
                                byte adjustment = br.ReadByte();

                                long posAfterMessage = reader.Position + length;

                                // Events inside the clip are copied as they are, header and driver
                                // id included.
                                if (currentTime >= clip.startAt)
                                {
                                    sender.SetProgress((int)(100 * (currentTime - clip.startAt) / (clip.endAt - clip.startAt)));

                                    //raw data: currrent slice time
                                    if (headerType == 3 && headerEvent == 6) //driverinfo
                                    {
                                        byte[] newRawData = new byte[length + 5];
                                        byte[] bytes = BitConverter.GetBytes((int)header);
                                        Buffer.BlockCopy(bytes, 0, newRawData, 0, 4);
                                        newRawData[4] = adjustment;
                                        Buffer.BlockCopy(br.ReadBytes(length), 0, newRawData, 5, length);

                                        // Moves the driver info time at array index 9 onto the new
                                        // clock: with startAt 300 and lastWrittenET 12.502, a
                                        // value of 305 becomes 17.502.
                                        bytes = BitConverter.GetBytes(BitConverter.ToSingle(newRawData, 9) - clip.startAt + lastWrittenET);
                                        Buffer.BlockCopy(bytes, 0, newRawData, 9, 4);

                                        newEventList.Add(newRawData);
                                    }
                                    else
                                    {
                                        byte[] newRawData = new byte[length + 5];
                                        byte[] bytes = BitConverter.GetBytes((int)header);
                                        Buffer.BlockCopy(bytes, 0, newRawData, 0, 4);
                                        newRawData[4] = adjustment;
                                        Buffer.BlockCopy(br.ReadBytes(length), 0, newRawData, 5, length);
                                        newEventList.Add(newRawData);
                                    }
                                }
                                else //currrent slice time < start: we keep last value
                                {
                                    // Before the clip starts only gear shifts are kept, the latest
                                    // per driver replacing any earlier one.
                                    if (lastGearShifts != null)
                                    {
                                        if (headerType == 2 && headerEvent == 16)
                                        {
                                            byte[] newRawData;
                                            if (lastGearShifts.ContainsKey(driverId))
                                            {
                                                newRawData = lastGearShifts[driverId];
                                                lastGearShifts.Remove(driverId);
                                            }
                                            else
                                            {
                                                newRawData = new byte[length + 5];
                                            }

                                            newRawData = new byte[length + 5];
                                            byte[] bytes = BitConverter.GetBytes((int)header);
                                            Buffer.BlockCopy(bytes, 0, newRawData, 0, 4);
                                            newRawData[4] = adjustment;
                                            Buffer.BlockCopy(br.ReadBytes(length), 0, newRawData, 5, length);
                                            lastGearShifts[driverId] = newRawData;
                                        }
                                    }
                                }

                                // Always seeks past the payload, whether it was read or not.
                                reader.Position = posAfterMessage; //go to the next event or time slice
                            }

                            // At most one camera is emitted per source slice: the next queued one
                            // once its time is reached, so a camera timed between slices lands in
                            // the first slice at or after it.
                            if (currentTime >= clip.startAt && cameraIndex < cameras.Count && cameras[cameraIndex].et <= currentTime)
                            {
                                CameraClip cc = cameras[cameraIndex];

                                int lengthOfRow = 4;

                                // Camera event: 4-byte payload of driver id, type index + 9,
                                // spectator flag and free-look flag; the header holds type 1,
                                // event 22 and the driver id in the low byte.
                                byte[] cameraEvent = new byte[5 + lengthOfRow];
                                long eventHeader = 0;
                                eventHeader += lengthOfRow << 8;
                                eventHeader += 1 << 29;
                                eventHeader += 22 << 17;
                                eventHeader += cc.Driver.id; //setting driverID
                                byte[] headerBytes = BitConverter.GetBytes((uint)eventHeader);
                                Buffer.BlockCopy(headerBytes, 0, cameraEvent, 0, 4);

                                cameraEvent[4] = 0;
                                cameraEvent[5] = cc.Driver.id;
                                cameraEvent[6] = (byte)(cc.getTypeIndex() + 9);
                                cameraEvent[7] = (byte)(cc.Spectator ? 1 : 0);
                                cameraEvent[8] = (byte)(cc.FreeLook ? 1 : 0);

                                newEventList.Add(cameraEvent);

                                cameraIndex++;
                            }

                            // Slices with nothing to write are dropped; otherwise the slice time
                            // maps startAt to lastWrittenET and becomes the running end.
                            if (newEventList.Count > 0)
                            {
                                numberOfEvents += newEventList.Count;
                                numberOfLocs++;
                                lastAccEndAt = currentTime - clip.startAt + lastWrittenET;
                                writeEventListInSlice(lastAccEndAt, writer, newEventList);
                            }
                        }
                    }

                    // Cancellation is checked only between clips.
                    if (sender.CancellationPending)
                    {
                        break;
                    }
                }
                // The third field goes out as int 0 over a float 0, the same four zero bytes; the
                // last field is the time of the final slice written.
                fs.Position = numberOfTimeSlicePosition;
                writer.Write(numberOfLocs);
                writer.Write(numberOfEvents);
                writer.Write(0);
                writer.Write(lastAccEndAt);
            }

            if (!sender.CancellationPending)
            {
                Zip.Compress(toFile + ".tmp", toFile);

                using (StreamWriter writer = new StreamWriter(toFile + ".desc"))
                {
                    writer.WriteLine("rF2ReplayOffice-VCR-Descriptor:1.0");
                    foreach (Clip clip in clips)
                    {
                        // Each line holds the clip's start time on the new clock, its title and
                        // its length.
                        writer.WriteLine(clip.NewTime + " - " + clip.Title + "\t(" + TimingUtil.timingToString(clip.endAt - clip.startAt) + ")");
                    }
                }
            }

            // The .tmp file is deleted even when the run was cancelled.
            File.Delete(toFile + ".tmp");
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
    }
}
