/*
 * Writes the two best laps as a new replay with one car each, through rF2ReplayLapsWriter, then
 * parses it back. This is done twice, aligned at the lap start and then at S1. The checks are each
 * car's start time, its sector and lap times, and the replay length.
 */
using System.IO;
using rF2ReplayOffice.LapAnalyzer;
using rF2ReplayOffice.Replay;
using Xunit;

namespace rF2ReplayOffice.Tests
{
    public class LapsWriterTest
    {
        private static ReplayContent<IContextData> WriteAndParse(LapAnalyzerForm form, string file, rF2ReplayLapsWriter.CarSynchronization synchro)
        {
            // The form is synchronized in the same mode first, so its lap offsets match the mode
            // passed to write.
            LapAnalyzerTest.Call(form, "setSynchroMode", synchro);
            LapAnalyzerTest.Call(form, "synchronizeLaps");
            rF2ReplayLapsWriter.write(new ProgressForm(), file, form.displayedLaps, synchro);
            return ParserTest.Parse(file);
        }

        [Fact]
        public void ChosenLapsBecomeOneCarEachAlignedAtStartOrS1()
        {
            LapAnalyzerForm form = LapAnalyzerTest.AddLaps("writer.Vcr", 2);

            ReplayContent<IContextData> start = WriteAndParse(form, "written_start.Vcr", rF2ReplayLapsWriter.CarSynchronization.Start);
            Assert.Equal(new[] { "Fast", "Slow" }, new[] { start.drivers[0].name, start.drivers[1].name });
            // Both laps start at 0 and keep their lap times of 9 and 11.5 s.
            Assert.Equal(new[] { 0f, 9f, 0f, 11.5f }, new[] { start.driverLaps[0][1].startAt, start.driverLaps[0][1].S3, start.driverLaps[1][1].startAt, start.driverLaps[1][1].S3 });
            // The replay lasts as long as the longer lap.
            Assert.Equal(11.5f, start.header.endET);
            // The session byte keeps bits 4-6 of the source's 0xFA.
            Assert.Equal(0x70, File.ReadAllBytes(start.vcrUnzippedFilename)[start.header.sessionInfoPosition]);

            // Fast reaches S1 after 5 s, Slow after 4 s: Slow starts 1 s later
            ReplayContent<IContextData> s1 = WriteAndParse(form, "written_s1.Vcr", rF2ReplayLapsWriter.CarSynchronization.S1);
            // Fast's S1 takes 5 s and Slow's 4 s, so Slow starts 1 s later.
            Assert.Equal(new[] { 0f, 5f, 1f, 5f }, new[] { s1.driverLaps[0][1].startAt, s1.driverLaps[0][1].S1At, s1.driverLaps[1][1].startAt, s1.driverLaps[1][1].S1At });
            Assert.Equal(new[] { 9f, 11.5f }, new[] { s1.driverLaps[0][1].S3, s1.driverLaps[1][1].S3 });
            // The end is 12.5 s: Slow's 1 s shift plus its 11.5 s lap.
            Assert.Equal(12.5f, s1.header.endET);
            form.Close();
        }
    }
}
