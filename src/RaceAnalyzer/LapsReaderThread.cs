/*
 * Keeps, for each driver of a parsed replay, the locations of the lap at the current replay time
 * and of the laps just before and after it, read from the replay file on a polling worker loop.
 * setTime decides for each driver whether laps can simply be shifted between the previous, current
 * and next slots or must be read again, and it queues CallArg requests in awaitingCalls. DoWork
 * drains that queue and passes each call to collectLapsAt, which reads under a lock on the
 * driver's DriverLapLocations. When _requestedTime changes, a read in progress gives up, and the
 * form is refreshed once a full reload has drained.
 */
using System;
using System.Collections.Generic;
using System.IO;
using rF2ReplayOffice.Replay;
using rF2ReplayOffice.Replay.Entity;
using rF2ReplayOffice.Replay.Parser;
using log4net;

namespace rF2ReplayOffice.RaceAnalyzer
{
    public class LapsReaderThread
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(LapsReaderThread));
        /// <summary>
        /// Ends the DoWork loop and makes setTime and any read in progress return at their next
        /// check.
        /// </summary>
        private volatile bool _stop = false;
        
        /// <summary>
        /// The replay time a read is for; a running read stops as soon as this differs from the
        /// time it began with, and -1 marks that nothing is requested.
        /// </summary>
        public volatile float _requestedTime = -1;
        public volatile float _completeWorkTime = -1;
        
        /// <summary>
        /// True while a full reload queued by setTime is pending; setTime then reloads every driver
        /// again, and DoWork clears it and refreshes the form once the queue is empty.
        /// </summary>
        public volatile bool dataNotYetAvailable = false;
        private ReplayContent<RaceContent> lastReplayParsed;
        private RaceAnalyzer form;

        public LapsReaderThread(ReplayContent<RaceContent> replay, RaceAnalyzer form)
        {
            lastReplayParsed = replay;
            this.form = form;
        }

        /// <summary>
        /// Only moves the target time and queues nothing, but a read started for another time
        /// aborts at its next check.
        /// </summary>
        public void Collect(float time)
        {
            _requestedTime = time;
        }

        /// <summary>
        /// ALL reads the current, previous and next laps; ONLY_PREVIOUS and ONLY_NEXT read one
        /// neighbour of the lap already in the current slot.
        /// </summary>
        public enum CollectType
        {
            ALL,
            ONLY_PREVIOUS,
            ONLY_NEXT
        }

        /// <summary>
        /// Scratch list rebuilt by each setTime; awaitingCalls is the first-in, first-out queue
        /// shared with DoWork and is only touched under a lock on itself.
        /// </summary>
        private List<CallArg> calls = new List<CallArg>();
        private List<CallArg> awaitingCalls = new List<CallArg>();
        /// <summary>
        /// Runs until _stop is set; each call is read at the _requestedTime current when it is
        /// taken, not at the time setTime had when it queued the call.
        /// </summary>
        public void DoWork()
        {
            while (!_stop)
            {
                // setTime changes the queue on the UI thread: a call is taken under its lock.
                CallArg call = null;
                lock (awaitingCalls)
                {
                    if (awaitingCalls.Count > 0)
                    {
                        call = awaitingCalls[0];
                        awaitingCalls.RemoveAt(0);
                    }
                }
                if (call != null)
                {
                    collectLapsAt(_requestedTime, call);
                }
                else if (dataNotYetAvailable)
                {
                    // Reached only when no call is waiting, so the form refreshes once after the
                    // queued reload has been worked through or abandoned.
                    dataNotYetAvailable = false;
                    form.RefreshData();
                }
                // Sleeping a millisecond per pass keeps the polling loop from spinning while the
                // queue is empty.
                System.Threading.Thread.Sleep(1);
            }
        }

        public void Dispose()
        {
            _stop = true;
            // Resetting the time as well as _stop makes a read in progress fail its time check and
            // return.
            _requestedTime = -1;
        }


        /// <summary>
        /// Builds the calls for the new time in calls and publishes them in one locked step at the
        /// end. A reload still pending from an earlier call is dropped and every driver is read
        /// again with ALL.
        /// </summary>
        public void setTime(float timeInReplay)
        {
            if (lastReplayParsed == null) return;

            calls.Clear();
            bool fullReload = false;
            if (dataNotYetAvailable)
            {
                lock (awaitingCalls)
                {
                    awaitingCalls.Clear();
                }
                fullReload = true;
            }
            
            foreach (KeyValuePair<byte, DriverItem> entry in lastReplayParsed.contextData.driverItems)
            {
                if (_stop) return;

                DriverItem item = entry.Value;
                // Drivers whose last location is at or before the replay's start, and the driver
                // with id 104, get no lap data.
                if (item.driver.lastLocAt <= lastReplayParsed.header.startET || item.driver.id == 104)
                {
                    continue;
                }


                // A driver seen for the first time gets an empty holder registered in the shared
                // map at once, with an ALL read queued to fill it.
                if (!lastReplayParsed.contextData.driverLapLocations.ContainsKey(entry.Key))
                {
                    //No data available
                    DriverLapLocations driverLapLocations = new DriverLapLocations();

                    driverLapLocations.driverItem = item;
                    lastReplayParsed.contextData.driverLapLocations[entry.Key] = driverLapLocations;

                    CallArg call = new CallArg();
                    call.lapLocs = driverLapLocations;
                    call.collectType = CollectType.ALL;

                    calls.Add(call);
                    fullReload = true;
                }
                else
                {
                    DriverLapLocations driverLapLocations = lastReplayParsed.contextData.driverLapLocations[entry.Key];
                    float lapStart = driverLapLocations.lap != null ? driverLapLocations.lap.startAt : 0;

                    // Because && binds tighter than ||, this means: reload pending, or no current
                    // lap, or time outside the current lap while the driver is not yet in the
                    // garage. Example: lap 60 to 120, onGarageAt -1, time 130 enters; with
                    // onGarageAt 100 it does not.
                    if (dataNotYetAvailable
                    || driverLapLocations.lap == null
                    || (lapStart > timeInReplay || timeInReplay > driverLapLocations.lap.lastLocAt)
                    && ((driverLapLocations.driverItem.driver.onGarageAt == -1) || timeInReplay < driverLapLocations.driverItem.driver.onGarageAt)
                    )
                    {
                        float lastLapStart = driverLapLocations.previousLap != null ? driverLapLocations.previousLap.startAt : 0;
                        float nextLapStart = driverLapLocations.nextLap != null ? driverLapLocations.nextLap.startAt : 0;

                        // The time falls in the already-read next lap, so current moves to
                        // previous and next to current, and only a new next lap must be read. The
                        // ONLY_NEXT call must be queued after this shift, because the worker finds
                        // the next lap from the lap now in the current slot.
                        if (!dataNotYetAvailable && driverLapLocations.nextLap != null && nextLapStart <= timeInReplay && timeInReplay <= driverLapLocations.nextLap.lastLocAt)
                        {
                            // Waits for the worker to finish a lap it is reading for this driver.
                            lock (driverLapLocations)
                            {
                                driverLapLocations.previousLap = driverLapLocations.lap;
                                driverLapLocations.previousLocations.Clear();
                                driverLapLocations.previousLocations.AddRange(driverLapLocations.locations);
                                driverLapLocations.previousDriverMessage = driverLapLocations.driverMessage;

                                driverLapLocations.lap = driverLapLocations.nextLap;
                                driverLapLocations.locations.Clear();
                                driverLapLocations.locations.AddRange(driverLapLocations.nextLocations);
                                driverLapLocations.driverMessage = driverLapLocations.nextDriverMessage;
                                item.Message = driverLapLocations.driverMessage;
                            }

                            CallArg call = new CallArg();
                            call.lapLocs = driverLapLocations;
                            call.collectType = CollectType.ONLY_NEXT;
                            calls.Add(call);
                        }
                        else if (!dataNotYetAvailable && driverLapLocations.previousLap != null && lastLapStart <= timeInReplay && timeInReplay <= driverLapLocations.previousLap.lastLocAt)
                        {
                            // Mirror of the shift above for stepping back one lap; ONLY_PREVIOUS
                            // then reads the lap before the new current one.
                            lock (driverLapLocations)
                            {
                                driverLapLocations.nextLap = driverLapLocations.lap;
                                driverLapLocations.nextLocations.Clear();
                                driverLapLocations.nextLocations.AddRange(driverLapLocations.locations);
                                driverLapLocations.nextDriverMessage = driverLapLocations.driverMessage;

                                driverLapLocations.lap = driverLapLocations.previousLap;
                                driverLapLocations.locations.Clear();
                                driverLapLocations.locations.AddRange(driverLapLocations.previousLocations);
                                driverLapLocations.driverMessage = driverLapLocations.previousDriverMessage;
                                item.Message = driverLapLocations.driverMessage;
                            }

                            CallArg call = new CallArg();
                            call.lapLocs = driverLapLocations;
                            call.collectType = CollectType.ONLY_PREVIOUS;
                            calls.Add(call);
                        }
                        else
                        {
                            // The time is in none of the laps held, so all three are read from
                            // scratch and the reload flag is raised.
                            CallArg call = new CallArg();
                            call.lapLocs = driverLapLocations;
                            call.collectType = CollectType.ALL;
                            calls.Add(call);
                            fullReload = true;
                        }
                    }
                    else
                    {
                        // The time lies inside the held lap, or the driver is already in the
                        // garage, so nothing is read and only the shown message is updated.
                        if ((driverLapLocations.driverItem.driver.onGarageAt != -1) && (timeInReplay >= driverLapLocations.driverItem.driver.onGarageAt))
                        {
                            driverLapLocations.driverItem.Message = "In Garage";
                        }
                        else
                        {
                            item.Message = driverLapLocations.driverMessage;
                        }
                    }
                }
            }
            // Publishes whether any driver needed a full read, which DoWork uses to refresh the
            // form once the queue empties.
            dataNotYetAvailable = fullReload;

            lock (awaitingCalls)
            {
                // On a full reload the target time moves to the new time and older queued calls
                // are discarded; otherwise _requestedTime keeps its old value and the shift calls
                // go behind anything still waiting.
                if (fullReload)
                {
                    _requestedTime = timeInReplay;
                    awaitingCalls.Clear();
                }

                awaitingCalls.AddRange(calls);
            }
        }


        /// <summary>
        /// Reads the laps for one call through the replay's shared FileStream and BinaryReader; an
        /// ObjectDisposedException, as thrown once that stream is closed, is swallowed and the call
        /// is dropped.
        /// </summary>
        private void collectLapsAt(float timeInReplay, CallArg call)
        {
            try
            {
                if (lastReplayParsed == null) return;

                FileStream fs = lastReplayParsed.contextData.fileStream;
                BinaryReader br = lastReplayParsed.contextData.binaryReader;

                log.Debug("Need to collect "+call.collectType+" for " + call.lapLocs.driverItem.Name+" at "+timeInReplay);
                // setTime shifts a driver's laps under the same lock.
                lock (call.lapLocs)
                {
                    collectLapDataFor(call.lapLocs.driverItem, timeInReplay, call.lapLocs, fs, br,call.collectType);
                }
            }
            catch (ObjectDisposedException) { }
        }


        /// <summary>
        /// steps = 3 for ALL: step 0 finds the current lap, then step 1 reads the previous and step 2
        /// the next. Previous and next are found relative to locToUpdate.lap, so step 0 must run
        /// first.
        /// </summary>
        private void collectLapDataFor(DriverItem driverItem, float timeInReplay, DriverLapLocations locToUpdate, FileStream fs, BinaryReader br, CollectType collectType)
        {
            Driver driver = driverItem.driver;
            // A driver with no entry in driverLaps keeps its holder unchanged.
            if (!lastReplayParsed.driverLaps.ContainsKey(driver.id)) return;

            int steps = collectType == CollectType.ALL ? 3 : 1;
            string message = null;

            for (int i = 0; i < steps; i++)
            {

                // Checked before each step: a new requested time or _stop abandons the rest, and
                // slots not yet reached keep their old values.
                if (_stop || _requestedTime != timeInReplay) return;

                Lap result = null;
                List<DriverLocation> newLocations = null;

                if ((collectType == CollectType.ALL && i == 1) || collectType == CollectType.ONLY_PREVIOUS)
                {
                    newLocations = locToUpdate.previousLocations;
                    int index = lastReplayParsed.driverLaps[driver.id].IndexOf(locToUpdate.lap);
                    // IndexOf gives -1 when the lap is not in the list, which leaves no previous lap.
                    if (index>0)
                    {
                        result = lastReplayParsed.driverLaps[driver.id][index-1];                        
                    }
                }
                else if ((collectType == CollectType.ALL && i == 2) || collectType == CollectType.ONLY_NEXT)
                {
                    newLocations = locToUpdate.nextLocations;
                    int index = lastReplayParsed.driverLaps[driver.id].IndexOf(locToUpdate.lap);
                    // A next lap exists only when the current one is found and is not last; with 5
                    // laps and the current at index 4 there is none.
                    if (index != -1 && index <lastReplayParsed.driverLaps[driver.id].Count-1)
                    {
                        result = lastReplayParsed.driverLaps[driver.id][index + 1]; 
                    }
                }
                else if (collectType == CollectType.ALL && i == 0)
                {
                    newLocations = locToUpdate.locations;
                    // The current lap is the first in list order whose lastLocAt is set and not
                    // before the time. Example: laps ending at 60, 120 and 180 with time 100 give
                    // the lap ending at 120, and time 200 gives none.
                    foreach (Lap lap in lastReplayParsed.driverLaps[driver.id])
                    {
                        if (lap.lastLocAt != -1 && timeInReplay <= lap.lastLocAt)
                        {
                            result = lap;
                            break;
                        }
                    }
                }
                // The target list is emptied even when no lap is found, so a missing lap leaves no
                // stale locations.
                newLocations.Clear();
                
                // With no lap, the message depends on time: before the driver's first location it
                // is not on track; before stopToDriveAt, or when that is negative, it is in the
                // garage.
                if (result == null)
                {
                    //No available, resolving reason
                    if (timeInReplay < driver.firstLocAt)
                    {
                        message = "Not yet on track";
                    }
                    else if (timeInReplay < driver.stopToDriveAt || driver.stopToDriveAt < 0)
                    {
                        message = "In Garage";
                    }
                    else
                    {
                        message = "???";
                    }

                }
                else
                {
                    // num is shown plus one, so num 0 reads Lap 1; a negative S3 is shown as
                    // Incomplete, otherwise S3 is shown formatted.
                    if(result.S3 <0)
                    {
                        message = "Lap " + (result.num + 1) + " (Incomplete)";
                    }
                    else
                    {
                        message = "Lap " + (result.num + 1) + " (" + TimingUtil.timingToString(result.S3, false) + ")";
                    }
                    

                    // A lap without a start slice position above zero is read from the driver's
                    // first location slice instead.
                    if (result.startSlicePosInFile > 0)
                    {
                        fs.Position = result.startSlicePosInFile;
                    }
                    else
                    {
                        fs.Position = driver.firstLocSlicePosition;
                    }

                    // Slices are read in file order and only those yielding a location for this
                    // driver are kept; the loop ends at the first location at or after the lap's
                    // last location time or the garage time, or at end of file.
                    do
                    {
                        // An abort here returns mid-lap: the list holds a partial lap while the
                        // lap and message slots keep their old values.
                        if (_stop || _requestedTime != timeInReplay) return;
                        DriverLocation driverLoc = rF2ReplayParser.extractDriverLocationFromSlice(fs, br, driver.id);
                        if (driverLoc != null)
                        {
                            newLocations.Add(driverLoc);
                            if (driverLoc.time >= result.lastLocAt || (driver.onGarageAt != -1 && driverLoc.time >= driver.onGarageAt))
                            {
                                break;
                            }
                        }

                    } while (fs.Position < fs.Length);

                    
                }
                // Slots are written only after a step completes, and only step 0 of ALL also
                // updates the message the driver item shows.
                if (collectType == CollectType.ALL)
                {
                    if (i == 0)
                    {
                        locToUpdate.driverMessage = message;
                        locToUpdate.lap = result;
                        driverItem.Message = message;

                    }
                    else if (i == 1)
                    {
                        locToUpdate.previousDriverMessage = message;
                        locToUpdate.previousLap = result;
                    }
                    else if (i == 2)
                    {
                        locToUpdate.nextDriverMessage = message;
                        locToUpdate.nextLap = result;
                    }
                }
                else if (collectType == CollectType.ONLY_PREVIOUS)
                {
                    locToUpdate.previousDriverMessage = message;
                    locToUpdate.previousLap = result;
                }
                else if (collectType == CollectType.ONLY_NEXT)
                {
                    locToUpdate.nextDriverMessage = message;
                    locToUpdate.nextLap = result;
                }

            }
        }


    }

    
}
