/*
 * Parses ReplayBuilder replays in lap-analyzer or race mode and checks the results. It reads
 * header fields, drivers, lap and sector times, slice positions, ranking events and the position
 * bounds. It also covers uncompressed input, a corrupt driver count, cancellation before the first
 * block, and rank blocks that carry extra bytes. A final test covers the time formatting in
 * TimingUtil.
 */
using System.IO;
using rF2ReplayOffice.RaceAnalyzer;
using rF2ReplayOffice.Replay;
using rF2ReplayOffice.Replay.Entity;
using rF2ReplayOffice.Replay.Entity.Event;
using rF2ReplayOffice.Replay.Parser;
using Xunit;

namespace rF2ReplayOffice.Tests
{
    public class ParserTest
    {
        public static ReplayContent<IContextData> Parse(string file, ProgressForm progress = null)
        {
            ReplayContent<IContextData> replay = new ReplayContent<IContextData>(file);
            // If no progress form is given, a fresh one is used, so parsing runs uncancelled.
            replay.parse(progress ?? new ProgressForm(), rF2ReplayParser.ParsingType.LAP_ANALYZER, false);
            return replay;
        }

        [Fact]
        public void ReadsHeaderDriversLapsAndRanksOfACompressedReplay()
        {
            ReplayContent<IContextData> replay = Parse(ReplayBuilder.Race().WriteGzip("parser_race.Vcr"));

            Assert.Equal(1.08f, replay.header.version);
            Assert.Equal("Test.AIW", replay.header.aiw);
            // The stored path loses its leading part up to Installed.
            Assert.Equal("Installed\\Locations\\Test\\1.0", replay.header.originalTrackPath);
            Assert.Equal(30f, replay.header.endET);
            // The 0.5 s value matches the spacing between the builder's slices.
            Assert.Equal(0.5f, replay.header.maxEventTimeStep);
            Assert.Equal(new[] { "Fast", "Slow" }, new[] { replay.drivers[0].name, replay.drivers[1].name });
            Assert.Equal(0f, replay.drivers[1].firstLocAt);
            Assert.Equal(30f, replay.drivers[1].lastLocAt);

            var fast = replay.driverLaps[0];
            Assert.Equal(4, fast.Count);
            // The lap before Fast's first line crossing at 10 s has no start and no time, which is
            // stored as −1.
            Assert.Equal(-1f, fast[0].startAt);
            Assert.Equal(-1f, fast[0].S3);
            Assert.Equal(10f, fast[0].S3At);
            // The 10 to 20 s lap gives S1 13 − 10 = 3, S2 16 − 10 = 6 and lap time 20 − 10 = 10;
            // its last sample is at 19.5.
            Assert.Equal(new[] { 1, 10f, 3f, 6f, 10f, 19.5f }, new[] { fast[1].num, fast[1].startAt, fast[1].S1, fast[1].S2, fast[1].S3, fast[1].lastLocAt });
            // The location at the crossing slice already belongs to the next lap.
            Assert.Equal(9f, fast[2].S3);
            Assert.Equal(fast[1].S3SlicePosInFile, fast[2].startSlicePosInFile);
            Assert.True(fast[1].startSlicePosInFile < fast[1].S1SlicePosInFile && fast[1].S1SlicePosInFile < fast[1].S2SlicePosInFile);
            // The lap after the 29 s crossing runs to the last slice.
            Assert.Equal(30f, fast[3].lastLocAt);
            Assert.Equal(11.5f, replay.driverLaps[1][1].S3);
            // Slow's lap after 22.5 s never crosses the line, so it has no time.
            Assert.Equal(-1f, replay.driverLaps[1][2].S3);

            Assert.Equal(2, replay.ranks.Count);
            Assert.Equal(12f, replay.ranks[1].time);
            // The 12 s ranking block lists drivers 1, 0.
            Assert.Equal(new byte[] { 1, 0 }, ((RankEvent)replay.ranks[1].data).driverPlaces);

            // Fast runs along z = 0 and Slow along z = 10, with x starting at 0.
            Assert.Equal(new[] { 0f, 0f, 10f }, new[] { replay.minPosX, replay.minPosZ, replay.maxPosZ });
            Assert.True(File.Exists(replay.vcrUnzippedFilename));
        }

        [Fact]
        public void PlainReplayIsCopiedAndCompressedOneReadsBack()
        {
            // Bytes gives the uncompressed layout; Zip.Compress must produce different bytes that
            // parse to the same laps.
            File.WriteAllBytes("plain_race.Vcr", ReplayBuilder.Race().Bytes());
            Zip.Compress("plain_race.Vcr", "recompressed_race.Vcr");
            Assert.NotEqual(File.ReadAllBytes("plain_race.Vcr"), File.ReadAllBytes("recompressed_race.Vcr"));

            Assert.Equal(4, Parse("plain_race.Vcr").driverLaps[0].Count);
            Assert.Equal(4, Parse("recompressed_race.Vcr").driverLaps[0].Count);
        }

        [Fact]
        public void CorruptDriverCountIsRejected()
        {
            ReplayBuilder race = ReplayBuilder.Race();
            // The header claims 100000 drivers, but only two driver records follow.
            race.declaredDrivers = 100000;
            Assert.Throws<InvalidDataException>(() => Parse(race.WriteGzip("corrupt_race.Vcr")));
        }

        [Fact]
        public void CancelledParseStopsAtTheFirstBlock()
        {
            ProgressForm progress = new ProgressForm();
            // The cancel handler runs before parsing, so the parse sees cancellation right away.
            typeof(ProgressForm).GetMethod("btCancel_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(progress, new object[] { null, null });

            ReplayContent<IContextData> replay = Parse(ReplayBuilder.Race().WriteGzip("cancelled_race.Vcr"), progress);

            // The driver records, read before the blocks, are still there.
            Assert.Equal(2, replay.drivers.Count);
            Assert.Empty(replay.driverLaps);
            Assert.Empty(replay.ranks);
        }

        [Fact]
        public void RankBlocksLongerThanTheDriverCountGiveTheDriversPlaces()
        {
            // The driver places start at byte 21 of this block: 1, 0 and a trailing 7.
            byte[] raceRank = new byte[21 + 3];
            raceRank[21] = 1;
            raceRank[23] = 7;
            // The slice is added after the race's last one at 30 s; its two blocks become ranks 2
            // and 3, after the race's rankings at 0 and 12 s.
            string file = ReplayBuilder.Race().Slice(30.5f, ReplayBuilder.Rank(0, 1, 7), ReplayBuilder.Block(3, 48, 255, raceRank)).WriteGzip("long_rank.Vcr");

            ReplayContent<RaceContent> replay = RaceAnalyzerTest.ParseRace(file);

            Assert.Equal(new byte[] { 0, 1 }, ((RankEvent)replay.ranks[2].data).driverPlaces);
            // Only as many bytes as there are drivers are used, so the 7 is dropped.
            Assert.Equal(new byte[] { 1, 0 }, ((RankEvent)replay.ranks[3].data).driverPlaces);
        }

        [Fact]
        public void TimesAreWrittenToTheMillisecond()
        {
            // The float difference is just below 15.4, so the formatter must round to the
            // millisecond rather than cut off.
            Assert.Equal("15.400", TimingUtil.timingToString(31.5f - 16.1f));
            Assert.Equal("1:12.050", TimingUtil.timingToString(72.05f));
            // With these flags the hours are always shown, and the minutes take two digits.
            Assert.Equal("0:01:15.005", TimingUtil.timingToString(75.005f, false, true, true));
            Assert.Equal("1:01:40.500", TimingUtil.timingToString(3700.5f, false, true, true));
        }
    }
}
