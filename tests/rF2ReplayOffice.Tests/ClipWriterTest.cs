/*
 * Checks that rF2ReplayClipWriter cuts two time ranges out of a parsed race and joins them into
 * one replay. The race comes from ReplayBuilder and is parsed in race mode. After two clips are
 * written, the test reads back the .desc text file and parses the new replay. It then re-reads the
 * new replay's slices with Slices, because the parser exposes neither raw slice times nor block
 * bodies. Expected times add the 1 ms ranking slices that the writer puts before each clip.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using rF2ReplayOffice.RaceAnalyzer;
using rF2ReplayOffice.Replay;
using Xunit;

namespace rF2ReplayOffice.Tests
{
    public class ClipWriterTest
    {
        /// <summary>
        /// Takes the driver object from the parsed replay, so the clip refers to the same driver
        /// instance the writer looks up.
        /// </summary>
        private static CameraClip Camera(ReplayContent<RaceContent> replay, float et, byte driverId, string type, bool spectator, bool freeLook)
        {
            return new CameraClip { et = et, Driver = replay.drivers[driverId], Type = type, Spectator = spectator, FreeLook = freeLook };
        }

        /// <summary>
        /// Each slice of an unzipped replay as its time and its blocks (header and body).
        /// </summary>
        private static List<KeyValuePair<float, List<byte[]>>> Slices(ReplayContent<RaceContent> replay)
        {
            List<KeyValuePair<float, List<byte[]>>> slices = new List<KeyValuePair<float, List<byte[]>>>();
            // Reads the uncompressed copy that parsing left on disk, not the gzip file.
            using (FileStream fs = new FileStream(replay.vcrUnzippedFilename, FileMode.Open, FileAccess.Read))
            {
                BinaryReader br = new BinaryReader(fs);
                // Starts at the first slice position recorded by the parser, skipping the header
                // and the driver records.
                fs.Position = replay.header.firstTimeSlicePosition;
                while (fs.Position < fs.Length)
                {
                    // Each slice is a float time and a 16-bit block count, followed by that many
                    // blocks.
                    float time = br.ReadSingle();
                    int count = br.ReadUInt16();
                    List<byte[]> blocks = new List<byte[]>();
                    for (int i = 0; i < count; i++)
                    {
                        byte[] header = br.ReadBytes(5);
                        // The body length is in bits 8 to 16 of the first little-endian uint; for
                        // example, ReplayBuilder.Block writes a 4-byte camera body as 4 << 8,
                        // which decodes back to 4.
                        int length = (int)((System.BitConverter.ToUInt32(header, 0) >> 8) & 511);
                        // Header and body are kept together so callers can still test the type and
                        // code bits in the first four bytes.
                        blocks.Add(header.Concat(br.ReadBytes(length)).ToArray());
                    }
                    slices.Add(new KeyValuePair<float, List<byte[]>>(time, blocks));
                }
            }
            return slices;
        }

        [Fact]
        public void TwoClipsFollowEachOtherWithTheirCamerasAndAreListedInTheDesc()
        {
            ReplayContent<RaceContent> race = RaceAnalyzerTest.ParseRace(ReplayBuilder.Race().WriteGzip("clip_source.Vcr"));
            // The 5 to 8 s range holds the source slices 5, 5.5 … 8, which is seven slices.
            Clip first = new Clip { Title = "Fast", startAt = 5, endAt = 8 };
            first.cameras.Add(Camera(race, 5, 0, "Cockpit", true, false));
            // outside the clip: dropped
            first.cameras.Add(Camera(race, 12, 0, "Nose", false, false));
            // The 20 to 24 s range holds nine source slices.
            Clip second = new Clip { Title = "Slow", startAt = 20, endAt = 24 };
            second.cameras.Add(Camera(race, 21, 1, "Trackside", false, true));

            rF2ReplayClipWriter.write(new ProgressForm(), "clips.Vcr", race, new List<Clip> { first, second });

            // A ranking slice starts each clip, 1 ms before its first slice; the second clip
            // starts 1 ms after the first one's last slice (5 to 8 s gives 0.001 to 3.001 s).
            Assert.Equal(new[] { "rF2ReplayOffice-VCR-Descriptor:1.0", "0 - Fast\t(3)", "3.002 - Slow\t(4)" }, File.ReadAllLines("clips.Vcr.desc"));
            ReplayContent<RaceContent> clips = RaceAnalyzerTest.ParseRace("clips.Vcr");
            Assert.Equal(new[] { "Fast", "Slow" }, clips.drivers.Values.Select(d => d.name));

            List<KeyValuePair<float, List<byte[]>>> slices = Slices(clips);
            // The layout is one ranking slice at 0, seven slices from 0.001 to 3.001, a ranking
            // slice at 3.002, and nine slices from 3.003 to 7.003, so 18 in all.
            List<double> expected = new List<double> { 0 };
            expected.AddRange(Enumerable.Range(0, 7).Select(i => 0.001 + 0.5 * i));
            expected.Add(3.002);
            expected.AddRange(Enumerable.Range(0, 9).Select(i => 3.003 + 0.5 * i));
            Assert.Equal(expected.Count, slices.Count);
            for (int i = 0; i < expected.Count; i++)
            {
                Assert.Equal(expected[i], slices[i].Key, 3);
            }
            // The end time is the last slice, 3.003 + 0.5 × 8.
            Assert.Equal(7.003, clips.header.endET, 3);

            // Camera blocks (type 1, code 22): driver, camera type index + 9, spectator, free look.
            var cameras = slices.SelectMany(s => s.Value.Where(b => (System.BitConverter.ToUInt32(b, 0) >> 17) == (1 << 12 | 22)).Select(b => new { time = s.Key, body = b.Skip(5).ToArray() })).ToList();
            // Only two remain, because the Nose camera at 12 s lies outside the 5 to 8 s clip.
            Assert.Equal(2, cameras.Count);
            Assert.Equal(0.001, cameras[0].time, 3);
            // Cockpit gives 10 − 9 = index 1, with spectator on and free look off.
            Assert.Equal(new byte[] { 0, 10, 1, 0 }, cameras[0].body);
            // Trackside at 21 s is 1 s into the 20 s clip, which is mapped to 3.003, so it lands
            // at 4.003; its index is 13 − 9 = 4.
            Assert.Equal(4.003, cameras[1].time, 3);
            Assert.Equal(new byte[] { 1, 13, 0, 1 }, cameras[1].body);
        }
    }
}
