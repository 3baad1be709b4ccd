// Stand-in for rFactor 2's ModMgr.exe, used by the track chooser (AiwChooser) where rFactor 2 is
// not installed. It only does what the chooser asks of ModMgr.exe, with the same command line:
//
//     ModMgr.exe -x"<mas file>" "<file name>" -o"<output folder>"
//
// It opens the MAS file as a zip archive, writes the entry whose name matches <file name>
// (ignoring case, with or without a folder inside the archive) to <output folder>\<file name>,
// and exits 0. Exit codes: 1 bad command line, 2 the archive can't be read, 3 the archive has no
// such file, 4 the file can't be written.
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
                if (arg.StartsWith("-x", StringComparison.OrdinalIgnoreCase))
                {
                    masFile = arg.Substring(2).Trim('"');
                }
                else if (arg.StartsWith("-o", StringComparison.OrdinalIgnoreCase))
                {
                    outputFolder = arg.Substring(2).Trim('"');
                }
                else
                {
                    fileName = arg.Trim('"');
                }
            }
            if (string.IsNullOrEmpty(masFile) || string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(outputFolder))
            {
                Console.Error.WriteLine("Usage: ModMgr.exe -x\"<mas file>\" \"<file name>\" -o\"<output folder>\"");
                return 1;
            }

            ZipArchive archive;
            try
            {
                archive = ZipFile.OpenRead(masFile);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Cannot read " + masFile + ": " + e.Message);
                return 2;
            }

            using (archive)
            {
                string wantedPath = fileName.Replace('\\', '/');
                string wantedName = Path.GetFileName(wantedPath);
                ZipArchiveEntry found = null;
                try
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        string entryPath = entry.FullName.Replace('\\', '/');
                        if (string.Equals(entryPath, wantedPath, StringComparison.OrdinalIgnoreCase))
                        {
                            found = entry;
                            break;
                        }
                        if (found == null && string.Equals(Path.GetFileName(entryPath), wantedName, StringComparison.OrdinalIgnoreCase))
                        {
                            found = entry;
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Cannot read " + masFile + ": " + e.Message);
                    return 2;
                }
                if (found == null)
                {
                    Console.Error.WriteLine(fileName + " not found in " + masFile);
                    return 0;
                }

                // Written under the name the caller asked for, so that it finds the file on a
                // case-sensitive file system too.
                string target = Path.Combine(outputFolder, wantedName);
                try
                {
                    Directory.CreateDirectory(outputFolder);
                    found.ExtractToFile(target, true);
                }
                catch (InvalidDataException e)
                {
                    Console.Error.WriteLine("Cannot read " + found.FullName + " in " + masFile + ": " + e.Message);
                    return 2;
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Cannot write " + target + ": " + e.Message);
                    return 4;
                }
                Console.WriteLine("Extracted " + found.FullName + " from " + masFile + " to " + target);
            }
            return 0;
        }
    }
}
