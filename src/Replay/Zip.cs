/*
 * Turns a replay file into a plain data file and back: Unzip copies a file that already begins
 * with a fixed signature, and otherwise extracts an archive through SevenZipSharp, while Compress
 * writes a GZip archive of a given file.
 */
using System;
using System.Linq;
using System.IO;
using SevenZip;
namespace rF2ReplayOffice.Replay
{
    class Zip
    {
        private static byte[] unzippedStart = { 0x2f, 0x2f, 0x5b, 0x5b, 0x67, 0x4d, 0x62 };
        public static void Unzip(String vcrfile,String outfile)
        {
            // The reader only reads and lets others read, so File.Copy can open the source while it
            // is held.
            using (FileStream vcrfs = new FileStream(vcrfile, FileMode.Open, FileAccess.Read))
            using (BinaryReader br = new BinaryReader(vcrfs))
            {
                // A file shorter than seven bytes yields fewer bytes, fails the match and goes on
                // to extraction.
                if (br.ReadBytes(7).SequenceEqual(unzippedStart))
                {
                    File.Copy(vcrfile, outfile, true);                    
                    return;
                }
            }
            using (SevenZipExtractor vcrDataFile = new SevenZipExtractor(vcrfile))
            using (FileStream outfiles = new FileStream(outfile, FileMode.Create, FileAccess.ReadWrite))
            {
                // Only the archive's first entry, index 0, is written; FileMode.Create replaces
                // any existing output.
                vcrDataFile.ExtractFile(0, outfiles);
            }

        }

        public static void Compress(String vcrDataFile, String outfile)
        {
            SevenZipCompressor compressor = new SevenZipCompressor();
            compressor.ArchiveFormat = OutArchiveFormat.GZip;
            using (FileStream vcrfs = new FileStream(vcrDataFile, FileMode.Open, FileAccess.ReadWrite))
            using (FileStream outfs = new FileStream(outfile, FileMode.Create, FileAccess.ReadWrite))
            {
                compressor.CompressStream(vcrfs,outfs);
            }
        }
    }
}
