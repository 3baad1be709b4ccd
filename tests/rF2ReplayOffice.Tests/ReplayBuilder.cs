/*
 * Builds replay bytes in memory: a header, one driver record per Driver call, and then the slices
 * added by Slice, written in the order they were added. Race fills in a two-driver race; the
 * static helpers each encode one block; Bytes lays everything out; WriteGzip compresses the result
 * to a file. Bytes indexes the first and last slice, so at least one slice must exist. Slices
 * should be added in time order, because the header takes its first and last times from the list
 * ends. The assembly attribute makes every test in the project run one after another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

// The tests drive forms, which share one message loop under Mono: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace rF2ReplayOffice.Tests
{
    /// <summary>
    /// Writes a small replay of version 1.08 in the byte layout rF2ReplayParser reads.
    /// </summary>
    public class ReplayBuilder
    {
        /// <summary>
        /// Each entry is a slice time with its encoded blocks; Bytes writes them in list order.
        /// </summary>
        private readonly List<KeyValuePair<float, List<byte[]>>> slices = new List<KeyValuePair<float, List<byte[]>>>();
        private readonly List<string> drivers = new List<string>();
        /// <summary>
        /// A value of −1 writes the real driver count; any other value is written as the count
        /// while records still follow only for the added drivers.
        /// </summary>
        public int declaredDrivers = -1;

        /// <summary>
        /// Two drivers over 30 s in 0.5 s slices, on a 100 m "lap" along x that each car runs
        /// 0-30 m in sector 1, 30-60 m in sector 2 and 60-100 m in sector 3. "Fast" (id 0, z = 0)
        /// crosses the line at 10, 20 and 29 s: lap 2 (10-20 s) with S1 3, S2 6, lap 3 (20-29 s)
        /// with S1 5, S2 6. "Slow" (id 1, z = 10) crosses at 11 and 22.5 s: lap 2 with S1 4, S2 7.
        /// Slow takes the lead at 12 s.
        /// </summary>
        public static ReplayBuilder Race()
        {
            ReplayBuilder race = new ReplayBuilder().Driver("Fast").Driver("Slow");
            // start, S1, S2 and end of each complete lap
            float[][][] laps = {
                new[] { new float[] { 10, 13, 16, 20 }, new float[] { 20, 25, 26, 29 } },
                new[] { new float[] { 11, 15, 18, 22.5f } } };
            // Builds 61 slices, from 0 to 30 s.
            for (int i = 0; i <= 60; i++)
            {
                float t = i * 0.5f;
                List<byte[]> blocks = new List<byte[]>();
                // The opening ranking puts driver 0 ahead; the one at 12 s puts driver 1 ahead.
                if (i == 0) blocks.Add(Rank(0, 1));
                if (t == 12) blocks.Add(Rank(1, 0));
                for (int d = 0; d < 2; d++)
                {
                    float[] first = laps[d][0], last = laps[d][laps[d].Length - 1];
                    // Before the first crossing, x rises linearly to 100: Fast at 5 s is at 50.
                    // After the last crossing it grows 10 m/s: Fast at 30 s is at 10.
                    float x = t < first[0] ? 100 * t / first[0] : 10 * (t - last[3]);
                    foreach (float[] lap in laps[d])
                    {
                        // Checkpoints with lap byte 1 mark the line (sector 0), S1 (1) and S2 (2)
                        // of each complete lap.
                        if (t == lap[0]) blocks.Add(Checkpoint(d, t, 1, 0));
                        if (t == lap[1]) blocks.Add(Checkpoint(d, t, 1, 1));
                        if (t == lap[2]) blocks.Add(Checkpoint(d, t, 1, 2));
                        if (t >= lap[0] && t < lap[3])
                        {
                            // Within a lap, x is piecewise linear over 0 to 30, 30 to 60 and 60 to
                            // 100 m; for example, Fast at 14.5 s is at 30 + 30 × 1.5/3 = 45.
                            x = t < lap[1] ? 30 * (t - lap[0]) / (lap[1] - lap[0])
                                : t < lap[2] ? 30 + 30 * (t - lap[1]) / (lap[2] - lap[1])
                                : 60 + 40 * (t - lap[2]) / (lap[3] - lap[2]);
                        }
                    }
                    // The end of the last complete lap gets a checkpoint with lap byte 2 and
                    // sector 0.
                    if (t == last[3]) blocks.Add(Checkpoint(d, t, 2, 0));
                    // Fast runs at z = 0 and 360 km/h, Slow at z = 10 and 324 km/h.
                    blocks.Add(Telemetry(d, x, d * 10, 36 * (10 - d)));
                }
                race.Slice(t, blocks.ToArray());
            }
            return race;
        }

        public ReplayBuilder Driver(string name)
        {
            drivers.Add(name);
            return this;
        }

        public ReplayBuilder Slice(float time, params byte[][] blocks)
        {
            // The blocks are copied into a new list in the order given; the builder is returned so
            // calls can be chained.
            slices.Add(new KeyValuePair<float, List<byte[]>>(time, new List<byte[]>(blocks)));
            return this;
        }

        public static byte[] Block(int type, int code, int driver, byte[] body)
        {
            // The fields are ORed without masking, so each must fit its width: type 3 bits, code
            // 12, length 9 and driver 8.
            uint header = (uint)((type << 29) | (code << 17) | (body.Length << 8) | driver);
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(header);
            // The fifth header byte is always 0.
            w.Write((byte)0);
            w.Write(body);
            return ms.ToArray();
        }

        public static byte[] Telemetry(int driver, float x, float z, float speedKmh = 100, int gear = 3, int rpm = 5000, bool inPit = false, int parts = 0)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // Packs two constants, the pit flag at bit 17 and the rpm from bit 18.
            w.Write((uint)(512 | (40 << 11) | ((inPit ? 1 : 0) << 17) | (rpm << 18)));
            w.Write((uint)parts);
            // Speed is stored as m/s × 32 in 14 bits: 360 km/h is 100 m/s, which gives 3200.
            int v = (int)Math.Round(speedKmh / 3.6 * 32) & 0x3FFF;
            // The low 8 bits come first, then the upper 6.
            w.Write(new byte[] { (byte)(v & 0xFF), (byte)((v >> 8) & 0x3F), 0, 0, 0 });
            // The 13 bytes written so far plus 23 zeros bring the body to offset 36.
            w.Write(new byte[36 - 13]);
            w.Write((byte)10);
            w.Write(new byte[2]);
            w.Write(x); w.Write(0f); w.Write(z);
            w.Write(0f); w.Write(0.5f); w.Write(0f);
            // The block code is gear + 8, so gear 3 gives 11.
            return Block(0, gear + 8, driver, ms.ToArray());
        }

        public static byte[] Checkpoint(int driver, float time, int lap, int sector)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(0f);
            w.Write(time);
            w.Write((byte)lap);
            // The sector goes in the top two bits of this byte.
            w.Write((byte)((sector & 3) << 6));
            w.Write((byte)0);
            return Block(3, 6, driver, ms.ToArray());
        }

        public static byte[] Rank(params byte[] order)
        {
            // The driver order follows 10 zero bytes; the block's driver field is 255.
            byte[] body = new byte[10 + order.Length];
            Buffer.BlockCopy(order, 0, body, 10, order.Length);
            return Block(3, 5, 255, body);
        }

        public static byte[] Lights(int lights)
        {
            return Block(1, 10, 255, new byte[] { (byte)lights, 0 });
        }

        public static byte[] Garage(int driver)
        {
            return Block(3, 15, driver, new byte[5]);
        }

        public static byte[] Dnf(int driver)
        {
            return Block(3, 16, driver, new byte[0]);
        }

        private static void WriteString(BinaryWriter w, string s, int lengthBytes)
        {
            byte[] b = Encoding.ASCII.GetBytes(s);
            // The length prefix is 1, 2 or 4 bytes, chosen by lengthBytes.
            if (lengthBytes == 1) w.Write((byte)b.Length);
            else if (lengthBytes == 2) w.Write((short)b.Length);
            else w.Write(b.Length);
            w.Write(b);
        }

        public byte[] Bytes()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("//[[gMb1.0002]]\n"));
            w.Write(Encoding.ASCII.GetBytes("IRSR"));
            w.Write(1.08f);
            WriteString(w, "rFm\\Default.rfm", 4);
            WriteString(w, "1.1120", 4);
            WriteString(w, "1.1120", 4);
            WriteString(w, "2026/12/13 10:00", 4);
            WriteString(w, "Test.AIW", 4);
            WriteString(w, "Test mod", 2);
            WriteString(w, "1.0", 2);
            WriteString(w, "abc", 2);
            WriteString(w, "C:\\rFactor2\\Installed\\Locations\\Test\\1.0", 2);
            // The session block is 69 zero bytes except byte 1.
            byte[] session = new byte[69];
            session[1] = 0xFA;
            w.Write(session);
            w.Write(declaredDrivers >= 0 ? declaredDrivers : drivers.Count);
            for (int i = 0; i < drivers.Count; i++)
            {
                w.Write((byte)i);
                WriteString(w, drivers[i], 1);
                WriteString(w, "", 1);
                WriteString(w, "Test car", 2);
                WriteString(w, "uid" + i, 2);
                WriteString(w, "1.0", 2);
                byte[] veh = new byte[32];
                Encoding.ASCII.GetBytes("car" + i + ".veh").CopyTo(veh, 0);
                w.Write(veh);
                byte[] raw = new byte[56];
                // Each 56-byte driver record holds the last slice time at byte 52.
                BitConverter.GetBytes(slices[slices.Count - 1].Key).CopyTo(raw, 52);
                w.Write(raw);
            }
            int events = 0;
            // The header's event count is the total number of blocks over all slices.
            foreach (KeyValuePair<float, List<byte[]>> slice in slices) events += slice.Value.Count;
            w.Write(slices.Count);
            w.Write(events);
            // These are the first and last slice times, taken from the list ends.
            w.Write(slices[0].Key);
            w.Write(slices[slices.Count - 1].Key);
            foreach (KeyValuePair<float, List<byte[]>> slice in slices)
            {
                w.Write(slice.Key);
                // Each slice is written as time, a 16-bit block count, and then its blocks.
                w.Write((ushort)slice.Value.Count);
                foreach (byte[] block in slice.Value) w.Write(block);
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Writes the replay gzip-compressed, as rFactor 2 does, and returns the file name.
        /// </summary>
        public string WriteGzip(string file)
        {
            // Disposing the gzip stream writes its trailer and closes the file before the path is
            // returned.
            using (FileStream fs = new FileStream(file, FileMode.Create))
            using (GZipStream gz = new GZipStream(fs, CompressionMode.Compress))
            {
                byte[] bytes = Bytes();
                gz.Write(bytes, 0, bytes.Length);
            }
            // Returns the absolute path, which callers hand on to parsing.
            return Path.GetFullPath(file);
        }
    }
}
