using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using rF2ReplayOffice.RaceAnalyzer;
using rF2ReplayOffice.Replay;
using rF2ReplayOffice.Replay.Entity;
using rF2ReplayOffice.Replay.Parser;
using Xunit;
using RaceAnalyzerForm = rF2ReplayOffice.RaceAnalyzer.RaceAnalyzer;

namespace rF2ReplayOffice.Tests
{
    public class RaceAnalyzerTest
    {
        /// <summary>
        /// The race of ReplayBuilder.Race, then: Fast goes to its garage at 30.5 s, the start
        /// light shows one light, Slow runs on, loses a part at 31 s and retires at 31.5 s.
        /// </summary>
        public static string RaceWithEnd(string file)
        {
            return ReplayBuilder.Race()
                .Slice(30.5f, ReplayBuilder.Garage(0), ReplayBuilder.Lights(1), ReplayBuilder.Telemetry(1, 80, 10))
                .Slice(31f, ReplayBuilder.Telemetry(1, 85, 10, parts: 1))
                .Slice(31.5f, ReplayBuilder.Dnf(1), ReplayBuilder.Telemetry(1, 90, 10, parts: 1))
                .WriteGzip(file);
        }

        public static ReplayContent<RaceContent> ParseRace(string file)
        {
            ReplayContent<RaceContent> replay = new ReplayContent<RaceContent>(file);
            replay.parse(new ProgressForm(), rF2ReplayParser.ParsingType.RACE_ANALYZER, false);
            return replay;
        }

        private static RaceAnalyzerForm Show(ReplayContent<RaceContent> replay)
        {
            RaceAnalyzerForm form = new RaceAnalyzerForm();
            form.Show();
            form.showReplay(replay);
            return form;
        }

        /// <summary>
        /// Asks for a time and waits until the lap reader has loaded what it queued for it, i.e.
        /// the messages are the expected ones and each driver's previous and next laps are the
        /// neighbours of its current lap.
        /// </summary>
        private static void At(ReplayContent<RaceContent> replay, float time, params string[] expected)
        {
            replay.contextData.requestTime(time);
            for (int i = 0; i < 500 && !(Messages(replay).SequenceEqual(expected) && Settled(replay)); i++)
            {
                Thread.Sleep(10);
            }
            Assert.Equal(expected, Messages(replay));
            Assert.True(Settled(replay));
        }

        private static string[] Messages(ReplayContent<RaceContent> replay)
        {
            return replay.contextData.driverItems.Values.Select(item => item.Message).ToArray();
        }

        private static bool Settled(ReplayContent<RaceContent> replay)
        {
            if (replay.contextData.isDataNotYetAvailable())
            {
                return false;
            }
            foreach (DriverLapLocations locs in replay.contextData.driverLapLocations.Values)
            {
                List<Lap> laps = replay.driverLaps[locs.driverItem.driver.id];
                int index = laps.IndexOf(locs.lap);
                if (locs.previousLap != (index > 0 ? laps[index - 1] : null) || locs.nextLap != (index != -1 && index < laps.Count - 1 ? laps[index + 1] : null))
                {
                    return false;
                }
            }
            return true;
        }

        private static void AssertLap(ReplayContent<RaceContent> replay, byte driverId, int lapIndex, float firstLocation, float lastLocation)
        {
            DriverLapLocations locs = replay.contextData.driverLapLocations[driverId];
            Assert.Same(replay.driverLaps[driverId][lapIndex], locs.lap);
            Assert.Equal(new[] { firstLocation, lastLocation }, new[] { locs.locations.First().time, locs.locations.Last().time });
        }

        [Fact]
        public void LapReaderGivesEachDriverItsLapAndMessageAtTheRequestedTime()
        {
            ReplayContent<RaceContent> replay = ParseRace(RaceWithEnd("race_laps.Vcr"));
            RaceAnalyzerForm form = Show(replay);

            At(replay, 5, "Lap 1 (Incomplete)", "Lap 1 (Incomplete)");
            AssertLap(replay, 0, 0, 0, 9.5f);

            // Both move on to their cached next lap.
            At(replay, 15, "Lap 2 (10)", "Lap 2 (11.500)");
            AssertLap(replay, 0, 1, 10, 19.5f);
            AssertLap(replay, 1, 1, 11, 22);

            // Between Fast's last sample of lap 1 (9.5) and its line crossing (10) it shows the
            // coming lap; Slow moves back to its cached previous lap.
            At(replay, 9.7f, "Lap 2 (10)", "Lap 1 (Incomplete)");
            AssertLap(replay, 0, 1, 10, 19.5f);
            AssertLap(replay, 1, 0, 0, 10.5f);

            At(replay, 25, "Lap 3 (9)", "Lap 3 (Incomplete)");
            AssertLap(replay, 0, 2, 20, 28.5f);
            AssertLap(replay, 1, 2, 22.5f, 31.5f);

            // After its laps Fast is in its garage (30.5 s).
            At(replay, 31, "In Garage", "Lap 3 (Incomplete)");

            form.Close();
            Assert.False(File.Exists(replay.vcrUnzippedFilename));
        }

        [Fact]
        public void EventsListShowsTimesAndDriverNamesAndMovesTheTimeToTheChosenEvent()
        {
            ReplayContent<RaceContent> replay = ParseRace(RaceWithEnd("race_events.Vcr"));
            RaceAnalyzerForm form = Show(replay);
            ListBox events = LapAnalyzerTest.Get<ListBox>(form, "lbEvents");

            Assert.Equal(new[] {
                "0:00:20.000  Best lap by Fast (10)",
                "0:00:29.000  Best lap by Fast (9)",
                "0:00:30.500  [X]",
                "0:00:31.000  Slow damaged",
                "0:00:31.500  Slow DNF" }, events.Items.Cast<string>());

            events.SelectedIndex = 3;
            Assert.Equal(31f, LapAnalyzerTest.Get<float>(form, "time"));
            form.Close();
        }
    }
}
