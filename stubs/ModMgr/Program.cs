// Stand-in for rFactor 2's ModMgr.exe, which the track chooser (AiwChooser) starts to take a
// file out of a track's MAS files: ModMgr.exe -x"<mas file>" "<file name>" -o"<output folder>".
// It reads the MAS file as a zip archive and writes the entry of that name into the folder; it
// exits 0 when the archive has no such entry, and fails when the archive can't be read.
using System;
using System.IO;
using System.IO.Compression;

namespace ModMgr
{
    static class Program
    {
        static int Main(string[] args)
        {
            string masFile = null;
            string fileName = null;
            string outputFolder = null;
            foreach (string arg in args)
            {
                if (arg.StartsWith("-x"))
                {
                    masFile = arg.Substring(2).Trim('"');
                }
                else if (arg.StartsWith("-o"))
                {
                    outputFolder = arg.Substring(2).Trim('"');
                }
                else
                {
                    fileName = arg.Trim('"');
                }
            }
            using (ZipArchive archive = ZipFile.OpenRead(masFile))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    if (string.Equals(entry.Name, fileName, StringComparison.OrdinalIgnoreCase))
                    {
                        entry.ExtractToFile(Path.Combine(outputFolder, fileName), true);
                        Console.WriteLine("Extracted " + fileName + " from " + masFile);
                    }
                }
            }
            return 0;
        }
    }
}
