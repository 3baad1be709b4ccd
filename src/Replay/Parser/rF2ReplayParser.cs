/*
 * Unzips a compressed replay, reads its header and driver list, then walks each time slice block
 * by block and turns selected blocks into callbacks on a ParseHandler. Per-car state lives in a
 * dictionary of DriverTempParsingData keyed by vehicle id. It is filled during the driver pass and
 * read while slices are walked. A shared ranking array makes rank events fire only when places
 * change. The parsing type sets how much is decoded. extractDriverLocationFromSlice later re-reads
 * one slice at a caller-chosen offset, such as the slice positions passed to onLocEvent, and
 * decodes one driver's telemetry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using rF2ReplayOffice.Replay.Parser.Event;
using rF2ReplayOffice.Util;
using rF2ReplayOffice.Replay.Entity.Event;
using rF2ReplayOffice.Replay.Entity;

namespace rF2ReplayOffice.Replay.Parser
{
	public class rF2ReplayParser
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(rF2ReplayParser));

		/// <summary>
		/// RACE_ANALYZER decodes everything. LAP_ANALYZER reads positions, checkpoints and code-5
		/// ranks but no damage, pit, light or stop events. OTHER skips position reads, so there are
		/// no location callbacks and the border keeps its initial extremes.
		/// </summary>
		public enum ParsingType
		{
			RACE_ANALYZER, OTHER, LAP_ANALYZER
		}

		/// <summary>
		/// 解析磁盘上的录像文件：现在只支持压缩后的vcr录像
		/// </summary>
		/// <param name="autoDeleteUnziped">是否自动删除解压后的临时文件</param>
		/// <returns>返回解压缩后的vcr文件路径</returns>
		public static String parse(String vcrFile, ParseHandler handler, ParsingType parsingType, bool autoDeleteUnziped)
		{
			// With auto-delete off, the copy is named after the input file and placed relative to
			// the working directory, e.g. C:\r\a.vcr becomes a.vcr_uniziped. That name is returned
			// so slices can be reopened later.
			String uzipedVcr = "unzipper_vcr_tmp";
			if (!autoDeleteUnziped)
			{
				int index = vcrFile.Replace('\\', '/').LastIndexOf("/");
				uzipedVcr = vcrFile.Substring(index + 1) + "_uniziped";
			}
			Zip.Unzip(vcrFile, uzipedVcr);

			// 解析解压后的文件
			using (FileStream fs = new FileStream(uzipedVcr, FileMode.Open, FileAccess.ReadWrite))
			{
				Dictionary<byte, DriverTempParsingData> temp = new Dictionary<byte, DriverTempParsingData>();
				BinaryReader br = new BinaryReader(fs);

				// 解析文件头
				Header header = new Header();
				ReplayFileUtil.readUntil(br, 10); // 读取直到10
				br.ReadInt32();
				// Stream offsets of header fields are stored in the header so other code can seek
				// back to them.
				header.versionPosition = fs.Position;
				header.version = br.ReadSingle();
				header.rfm = ReplayFileUtil.readString(br, 4);
				String gameVersionUpdateLevel = ReplayFileUtil.readString(br, 4);
				// From version 1.08 a second string follows, and it replaces the value just read.
				if (header.version >= 1.08f)
				{
					gameVersionUpdateLevel = ReplayFileUtil.readString(br, 4);
				}
				String dateTime = ReplayFileUtil.readString(br, 4);
				String aiw = ReplayFileUtil.readString(br, 4);
				// Only the file name is kept, as the track file is looked for inside a chosen folder.
				header.aiw = aiw.Substring(aiw.Replace('\\', '/').LastIndexOf("/") + 1);

				String OriginalTrackPath = null;
				// The three strings before the track path are read only to advance the stream. If
				// the path lacks the Installed\Locations part, originalTrackPath is left unset.
				if (header.version >= 1.08f)
				{
					ReplayFileUtil.readString(br, 2);
					ReplayFileUtil.readString(br, 2);
					ReplayFileUtil.readString(br, 2);
					OriginalTrackPath = ReplayFileUtil.readString(br, 2);

					int indexOfInstallationPath = OriginalTrackPath.IndexOf("Installed\\Locations");
					if (indexOfInstallationPath != -1)
					{
						header.originalTrackPath = OriginalTrackPath.Substring(indexOfInstallationPath);
					}
				}

				// The 69 bytes after the session info are skipped. header.length is the offset
				// where the driver count starts.
				header.sessionInfoPosition = fs.Position + 1;
				fs.Position += 69;
				header.length = fs.Position;
				handler.onHeader(header);
				handler.progress((int)(100 * (fs.Position / (double)fs.Length)));

				// 解析车手
				int numberOfDriver = br.ReadInt32();
				// Each driver needs at least one byte, so a count above the remaining length
				// cannot be valid. The count is rejected before it sizes the ranking array.
				if (numberOfDriver < 0 || numberOfDriver > fs.Length - fs.Position)
				{
					throw new InvalidDataException("Invalid number of drivers: " + numberOfDriver);
				}
				// Holds the last seen place byte for each driver index. It starts at zero, so the
				// first rank block with any nonzero byte raises an event.
				byte[] lastRanking = new byte[numberOfDriver];
				for (int i = 0; i < numberOfDriver; i++)
				{
					Driver driver = new Driver();
					driver.id = br.ReadByte();
					driver.name = ReplayFileUtil.readString(br, 1);
					driver.coName = ReplayFileUtil.readString(br, 1);
					if (header.version >= 1.08f)
					{
						driver.vehicle = ReplayFileUtil.readString(br, 2);
						driver.vehicleUid = ReplayFileUtil.readString(br, 2);
						driver.vehicleVersion = ReplayFileUtil.readString(br, 2);
					}
					driver.veh = ReplayFileUtil.readFixedString(br, 32);
					// The 56 trailing bytes are kept raw. Entry and exit times are floats at
					// offsets 48 and 52 inside them.
					driver.unknownRawData = br.ReadBytes(56);
					driver.enterAt = BitConverter.ToSingle(driver.unknownRawData, 48);
					driver.exitAt = BitConverter.ToSingle(driver.unknownRawData, 52);
					handler.onDriver(driver);
					handler.progress((int)(100 * fs.Position / (double)fs.Length));
					// A repeated id replaces the earlier state entry.
					temp[driver.id] = new DriverTempParsingData();
				}


				// 解析Time Slice - 循环读取后面的数据
				header.numberOfTimeSlicePosition = fs.Position;
				handler.progress("Collecting events...");
				int numberOfTimeSlice = br.ReadInt32();
				int miniStep = br.ReadInt32();
				float startET = br.ReadSingle();
				float endET = br.ReadSingle();
				header.startET = startET;
				header.endET = endET;
				header.durationET = endET - startET;

				int cursorSlice = 0;
				// maxStep ends as the smallest positive gap between the times of successive
				// location blocks. It stays float.MaxValue if fewer than two distinct times are
				// seen. -666 marks that no location block has been read yet.
				float maxStep = float.MaxValue;
				float lastSliceTime = -666;
				float minX = float.MaxValue;
				float maxX = float.MinValue;
				float minY = float.MaxValue;
				float maxY = float.MinValue;
				float minZ = float.MaxValue;
				float maxZ = float.MinValue;
				int startLightNr = 0;
				long lastSliceFilePosition = 0;
				header.firstTimeSlicePosition = fs.Position;
				// The loop body runs at least once, even when the slice count is zero.
				do
				{
					cursorSlice++;
					lastSliceFilePosition = fs.Position;
					float time = br.ReadSingle();
					int numberOfBlockInThisSlice = br.ReadUInt16();
					Int64 offSet;
					for (int block = 0; block < numberOfBlockInThisSlice; block++)
					{
						// Cancelling leaves the block loop. The outer loop condition then ends the
						// walk as well.
						if (handler.isTaskCanceled()) break;
						Int64 bp = br.ReadUInt32();
						// Header bits: 0-7 vehicle id, 8-16 body length (0-511), 17-22 code, 29-31
						// type. For example, 0x200E0105 gives id 5, length 1, code 7 and type 1.
						int bodyLength = (int)((bp >> 8) & 0x1FF);
						Int64 evType = (bp >> 29) & 0x07;
						Int64 evCode = (bp >> 17) & 0x3F;
						byte drivingVehicleId = (byte)(bp & 0xFF);
						byte adjustment = br.ReadByte();

						// The body starts after the extra byte. The stream is forced to this
						// offset after each block, so bodies that are read only partly, or not at
						// all, do not throw off the next header.
						offSet = fs.Position + bodyLength;
						// Type 0 codes 7-15 are location blocks. extractDriverLocationFromSlice
						// maps the code to gear as code minus 8, so -1 to 7.
						if (evType == 0L && evCode >= 7L && evCode <= 15L)
						{
							if (lastSliceTime != -666 && maxStep > time - lastSliceTime && time - lastSliceTime > 0)
							{
								maxStep = time - lastSliceTime;
							}
							lastSliceTime = time;
							UInt64 mixStateUInt32 = br.ReadUInt32();
							UInt64 carSomeState = br.ReadUInt32();
							if (parsingType == ParsingType.RACE_ANALYZER)
							{
								// Bit 17 of the first word is the pit flag. The low 10 bits of the
								// second word are the detachable-part state.
								bool isInPit = ((mixStateUInt32 >> 17) & 0x01) != 0;
								long carComponentState = (long)carSomeState & 0x3FF;

								if (temp.ContainsKey(drivingVehicleId))
								{
									DriverTempParsingData carTemp = temp[drivingVehicleId];
									// After a DNF, disqualification or kick, the car raises no
									// more damage or pit events.
									if (carTemp.running)
									{
										//	机械组件状态改变-事件
										if (carTemp.detachablePartState != carComponentState)
										{
											carTemp.lastDetachablePartState = carTemp.detachablePartState;
											carTemp.detachablePartState = carComponentState;
											DamageEvent damageEvent = new DamageEvent();
											damageEvent.driverId = drivingVehicleId;
											damageEvent.lastDetachablePartState = carTemp.lastDetachablePartState;
											damageEvent.detachablePartState = carTemp.detachablePartState;

											ReplayEvent ev = new ReplayEvent(ReplayEvent.EventType.Damage);
											ev.time = time;
											ev.data = damageEvent;
											handler.onEvent(ev);
										}
										// 进站状态 - 事件
										if (carTemp.inPit != isInPit)
										{
											carTemp.inPit = isInPit;
											// The first switch into the pit happens before the
											// garage position is captured below, so it raises no
											// event. Only later pit changes are reported.
											if (carTemp.GaragePosition != null)
											{
												PitEvent pitEvent = new PitEvent();
												pitEvent.driverId = drivingVehicleId;
												pitEvent.inPit = isInPit;

												ReplayEvent ev = new ReplayEvent(ReplayEvent.EventType.Pit);
												ev.time = time;
												ev.data = pitEvent;
												handler.onEvent(ev);
											}
										}
									}

								}
							}

							// Skips to the three floats at body offset 39 that hold the car
							// position.
							fs.Position += 31;
							if (parsingType != ParsingType.OTHER)
							{
								float posX = br.ReadSingle();
								float posY = br.ReadSingle();
								float posZ = br.ReadSingle();

								// A position whose X magnitude is 1e10 or more counts as invalid.
								// It raises no callbacks and does not widen the bounds.
								if (Math.Abs(posX) < 1e+10)
								{
									// Blocks with negative time raise no callbacks but still widen
									// the bounds.
									if (time >= 0f)
									{
										if (parsingType == ParsingType.RACE_ANALYZER)
										{
											if (temp.ContainsKey(drivingVehicleId))
											{
												DriverTempParsingData tempData = temp[drivingVehicleId];
												// The garage position is the first valid in-pit
												// position of the car. Until it exists, garage
												// tracking is skipped.
												if (tempData.GaragePosition == null && tempData.inPit)
												{
													tempData.GaragePosition = new Vector3(posX, posY, posZ);
													tempData.inGarage = true;
													tempData.firstLocAt = time;
													handler.onGaragePosition(drivingVehicleId, time, tempData.GaragePosition);
												}

												// garage position can null
												if (tempData.GaragePosition != null)
												{
													// The car counts as in the garage within 1 unit on
													// each axis. With the garage at (10,0,5), the point
													// (10.4,0.2,4.7) is inside and (11.2,0,5) is not.
													// onESC fires only when the car moves from outside
													// to inside.
													bool inGarageNow = Math.Abs(posX - tempData.GaragePosition.X) < 1
															&& Math.Abs(posY - tempData.GaragePosition.Y) < 1
															&& Math.Abs(posZ - tempData.GaragePosition.Z) < 1;
													if (inGarageNow && !tempData.inGarage)
													{
														handler.onESC(drivingVehicleId, time);
													}
													tempData.inGarage = inGarageNow;
												}
											}
										}

										// The slice start offset is passed, which is where
										// extractDriverLocationFromSlice expects the stream to be.
										handler.onLocEvent(drivingVehicleId, time, lastSliceFilePosition);
									}
									if (posX < minX) minX = posX;
									if (posX > maxX) maxX = posX;
									if (posY < minY) minY = posY;
									if (posY > maxY) maxY = posY;
									if (posZ < minZ) minZ = posZ;
									if (posZ > maxZ) maxZ = posZ;
								}
							}
						}
						else if (evType == 1L)
						{
							if (evCode == 10L)
							{
								if (parsingType == ParsingType.RACE_ANALYZER)
								{
									byte numberOfLights = br.ReadByte();
									byte rawLightMode = br.ReadByte();
									// An event fires only when the light count changes to a
									// nonzero value. Dropping to zero only resets the tracked
									// count.
									if (numberOfLights >= 0 && numberOfLights != startLightNr)
									{
										startLightNr = numberOfLights;
										if (startLightNr > 0)
										{
											StartingLightEvent lightEvent = new StartingLightEvent();
											lightEvent.numberOfLight = startLightNr;

											ReplayEvent ev = new ReplayEvent(ReplayEvent.EventType.StartingLight);
											ev.time = time;
											ev.data = lightEvent;
											handler.onEvent(ev);
										}
									}
								}
							}
						}
						else if (evType == 3L)
						{
							if (evCode == 6L)
							{
								CheckpointEvent eve = new CheckpointEvent();
								eve.driverId = drivingVehicleId;
								eve.laptime = br.ReadSingle();
								eve.time = br.ReadSingle();
								eve.lap = br.ReadByte();
								eve.rawData = br.ReadBytes(2);
								eve.slicePosInFile = lastSliceFilePosition;
								// The top two bits of the first raw byte give the sector, 0-3.
								eve.sectorReached = (eve.rawData[0] >> 6) & 3;
								ReplayEvent ev = new ReplayEvent(ReplayEvent.EventType.CheckPoint);
								ev.time = time;
								ev.data = eve;
								handler.onEvent(ev);
							}
							else if (evCode == 15L)
							{
								handler.onGarage(drivingVehicleId, time, lastSliceFilePosition);
								// These reads do not matter for position, because the stream is
								// reset to the body end afterwards.
								br.ReadBytes(5);
							}
							else if (evCode == 16L)
							{
								if (parsingType == ParsingType.RACE_ANALYZER)
								{
									if (temp.ContainsKey(drivingVehicleId))
									{
										// Clearing running stops later damage and pit events for
										// this car. The codes 18 and 19 branches below do the
										// same.
										temp[drivingVehicleId].running = false;
										StopToDriveEvent notfinished = new StopToDriveEvent();
										notfinished.rfType = evCode;
										notfinished.name = "DNF";
										notfinished.driverId = drivingVehicleId;

										ReplayEvent ev = new ReplayEvent(ReplayEvent.EventType.StopToDriver);
										ev.time = time;
										ev.data = notfinished;
										handler.onEvent(ev);
									}
								}
							}
							else if (evCode == 18L)
							{
								if (parsingType == ParsingType.RACE_ANALYZER)
								{
									if (temp.ContainsKey(drivingVehicleId))
									{
										temp[drivingVehicleId].running = false;
										StopToDriveEvent disq = new StopToDriveEvent();
										disq.rfType = evCode;
										disq.name = "DISQUALIFY";
										disq.driverId = drivingVehicleId;

										ReplayEvent ev = new ReplayEvent(ReplayEvent.EventType.StopToDriver);
										ev.time = time;
										ev.data = disq;
										handler.onEvent(ev);
									}
								}
							}
							else if (evCode == 19L)
							{
								if (parsingType == ParsingType.RACE_ANALYZER)
								{
									if (temp.ContainsKey(drivingVehicleId))
									{
										temp[drivingVehicleId].running = false;
										StopToDriveEvent kickout = new StopToDriveEvent();
										kickout.rfType = evCode;
										kickout.name = "KICKED";
										kickout.driverId = drivingVehicleId;

										ReplayEvent ev = new ReplayEvent(ReplayEvent.EventType.StopToDriver);
										ev.time = time;
										ev.data = kickout;
										handler.onEvent(ev);
									}
								}
							}
							else
							{
								// Code 5 rank blocks are read for every parsing type, while code
								// 48 blocks are read only by the race analyzer. After the skipped
								// prefix, one byte per driver index is compared with lastRanking.
								// Extra bytes are read but ignored. With 3 drivers and bodyLength
								// 14, 4 bytes are read, 3 are tracked, and the event array has
								// length 3.
								if (evCode == 5L)
								{
									br.ReadBytes(10);
									byte newBytes;
									bool hasDifferent = false;
									for (int i = 0; i < bodyLength - 10; i++)
									{
										newBytes = br.ReadByte();
										if (i < lastRanking.Length)
										{
											if (lastRanking[i] != newBytes)
											{
												hasDifferent = true;
											}
											lastRanking[i] = newBytes;
										}
									}
									if (hasDifferent)
									{
										RankEvent rankEvent = new RankEvent();
										// Only the tracked bytes, one per driver, are kept.
										rankEvent.driverPlaces = new byte[Math.Min(bodyLength - 10, lastRanking.Length)];
										// The event gets its own copy, so later updates to
										// lastRanking do not change events already sent.
										System.Buffer.BlockCopy(lastRanking, 0, rankEvent.driverPlaces, 0, rankEvent.driverPlaces.Length);

										ReplayEvent ev = new ReplayEvent(ReplayEvent.EventType.Rank);
										ev.time = time;
										ev.data = rankEvent;
										handler.onEvent(ev);
									}
								}
								else if (evCode == 48L)
								{
									if (parsingType == ParsingType.RACE_ANALYZER)
									{
										br.ReadBytes(21);
										byte newBytes;
										bool hasDifferent = false;
										for (int i = 0; i < bodyLength - 21; i++)
										{
											newBytes = br.ReadByte();
											if (i < lastRanking.Length)
											{
												if (lastRanking[i] != newBytes)
												{
													hasDifferent = true;
												}
												lastRanking[i] = newBytes;
											}
										}
										if (hasDifferent)
										{
											RankEvent rankEvent = new RankEvent();
											rankEvent.driverPlaces = new byte[Math.Min(bodyLength - 21, lastRanking.Length)];
											System.Buffer.BlockCopy(lastRanking, 0, rankEvent.driverPlaces, 0, rankEvent.driverPlaces.Length);

											ReplayEvent ev = new ReplayEvent(ReplayEvent.EventType.Rank);
											ev.time = time;
											ev.data = rankEvent;
											handler.onEvent(ev);
										}
									}
								}
							}
						}

						// This keeps the stream aligned to block boundaries whatever the branch
						// above consumed.
						if (fs.Position != offSet)
						{
							fs.Position = offSet;
						}
					}
					handler.progress((int)(100 * fs.Position / (double)fs.Length));

				} while (cursorSlice < numberOfTimeSlice && !handler.isTaskCanceled());
				header.maxEventTimeStep = maxStep;
				// If no valid position was read, the extremes stay at float.MaxValue and
				// float.MinValue.
				handler.onLocationBorder(minX, minY, minZ, maxX, maxY, maxZ);
			}

			// 清理资源
			if (autoDeleteUnziped)
			{
				// The using block has already closed the stream, so the file can be deleted here.
				File.Delete(uzipedVcr);
				return null;
			}
			return uzipedVcr;
		}

		/// <summary>
		/// The stream must point at the start of a slice. Every block in the slice is walked. If
		/// the driver has several location blocks, the last valid one wins. The result is null when
		/// there is none or when any read throws. The stream is left at the end of the last block.
		/// </summary>
		public static DriverLocation extractDriverLocationFromSlice(FileStream fs, BinaryReader br, byte driverId)
		{

			try
			{
				DriverLocation driverLocation = null;
				float time = br.ReadSingle();
				int numberOfBlockInThisSlice = br.ReadUInt16();
				Int64 offSet;
				for (int block = 0; block < numberOfBlockInThisSlice; block++)
				{
					Int64 bp = br.ReadUInt32();
					int bodyLength = (int)((bp >> 8) & 0x1FF);
					Int64 evType = (bp >> 29) & 0x07;
					Int64 evCode = (bp >> 17) & 0x3F;
					byte drivingVehicleId = (byte)(bp & 0xFF);
					byte adjustment = br.ReadByte();
					offSet = fs.Position + bodyLength;
					if (drivingVehicleId == driverId)
					{
						if (evType == 0L && evCode >= 7L && evCode <= 15L)
						{
							driverLocation = extractDriverLocation(fs, br, driverId, time);
							if (driverLocation != null)
							{
								// For example, code 7 gives gear -1 and code 8 gives gear 0.
								driverLocation.gear = evCode - 8;
								driverLocation.time = time;
							}
						}
					}
					fs.Position = offSet;
				}
				return driverLocation;
			}
			catch (Exception e)
			{
				// 当载入新的vcr时还在buffer前一个VCR的数据的时候
				log.Warn("Occurs when you open a new Vcr during buffering of previous Vcr", e);
				return null;
			}
		}


		/// <summary>
		/// Expects the stream at the start of a location body. In the first word, bits 0-9 are
		/// steering (0-1023), bits 11-16 throttle (0-63), bit 17 the pit flag, and bits 18-31 rpm.
		/// </summary>
		private static DriverLocation extractDriverLocation(FileStream fs, BinaryReader br, byte driverId, float time)
		{
			UInt64 z = br.ReadUInt32();
			UInt64 z1 = br.ReadUInt32();
			long rpm = (long)(z >> 18);
			long steerYaw = (long)(z & 1023);
			long throttle = (long)((z >> 11) & 63);
			// Counted from the body start this is offset 36, which holds the brake byte. The
			// position follows at offset 39, the same place parse reads it from.
			long footerPos = fs.Position + 28;
			// Five bytes pack three signed fields: longitudinal in bits 0-13, lateral in bits
			// 14-25 and vertical in bits 26-39. Each sign bit is copied into the unused high bits
			// to build an Int16.
			byte[] velos = br.ReadBytes(5);

			byte[] velLong = new byte[2];
			velLong[0] = velos[0];
			if ((velos[1] & 32) != 0)
			{
				velLong[1] = (byte)((velos[1] & 63) + 128 + 64);
			}
			else
			{
				velLong[1] = (byte)(velos[1] & 63);
			}
			// For example, velos[0]=0xE0 and velos[1]=0x3F give the high byte 0xFF, so the Int16
			// is -32 and the speed is 3.6*-32/32 = -3.6.
			float velLongF = 3.6f * BitConverter.ToInt16(velLong, 0) / 32f;

			byte[] velLat = new byte[2];
			velLat[0] = (byte)((velos[1] >> 6) + ((velos[2] & 63) << 2));
			if ((velos[3] & 2) != 0)//&0000 0010
			{
				velLat[1] = (byte)((velos[2] >> 6) + ((velos[3] & 1) << 2) + 8 + 16 + 32 + 64 + 128);
			}
			else
			{
				velLat[1] = (byte)((velos[2] >> 6) + ((velos[3] & 1) << 2));
			}
			float velLatF = 3.6f * BitConverter.ToInt16(velLat, 0) / 20f;

			byte[] velVert = new byte[2];
			velVert[0] = (byte)(((velos[3] & 0xFC) >> 2) + ((velos[4] & 3) << 6));
			if ((velos[4] & 128) != 0)//&1000 0000
			{
				velVert[1] = (byte)((velos[4] >> 2) + 128 + 64);
			}
			else
			{
				velVert[1] = (byte)(velos[4] >> 2);
			}
			float velVertF = 3.6f * BitConverter.ToInt16(velVert, 0) / 32f;


			fs.Position = footerPos;
			long breakLevel = br.ReadByte();
			// Only the low 6 bits of the brake byte are kept.
			long breakVal = (breakLevel & 63);
			fs.Position += 2;
			float posX = br.ReadSingle();
			if (Math.Abs(posX) >= 1e+10)
				return null;

			// Speed is the magnitude of the three components. The initializer assigns in written
			// order, so the remaining floats are read one after another: Y, Z, then the three
			// angles.
			return new DriverLocation()
			{
				speed = (float)Math.Sqrt(velLongF * velLongF + velLatF * velLatF + velVertF * velVertF),
				breakV = breakVal,
				rpm = rpm,
				throttle = throttle,
				steerYaw = steerYaw,
				time = time,
				inPit = ((z >> 17) & 1L) != 0L,
				posX = posX,
				posY = br.ReadSingle(),
				posZ = br.ReadSingle(),
				angX = br.ReadSingle(),
				angY = br.ReadSingle(),
				angZ = br.ReadSingle()
			};
		}
	}
}
