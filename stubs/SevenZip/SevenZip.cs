// Stand-in for SevenZipSharp (which needs Windows' 7z.dll): only the members the program calls.
// Reading hands on to SharpCompress (gzip, 7z, zip...), writing to the framework's GZipStream.
using System.IO;
using System.IO.Compression;
using System.Linq;
using SharpCompress.Archives;

namespace SevenZip
{
    public enum OutArchiveFormat
    {
        GZip
    }

    public class SevenZipExtractor : System.IDisposable
    {
        private string archiveFile;

        public SevenZipExtractor(string archiveFile)
        {
            this.archiveFile = archiveFile;
        }

        public void ExtractFile(int index, Stream stream)
        {
            using (IArchive archive = ArchiveFactory.Open(archiveFile))
            {
                archive.Entries.Where(entry => !entry.IsDirectory).ElementAt(index).WriteTo(stream);
            }
        }

        // Each extraction opens and closes the archive itself, so nothing is left to release.
        public void Dispose()
        {
        }
    }

    public class SevenZipCompressor
    {
        public OutArchiveFormat ArchiveFormat { get; set; }

        public void CompressStream(Stream inStream, Stream outStream)
        {
            using (GZipStream gzip = new GZipStream(outStream, CompressionMode.Compress, true))
            {
                inStream.CopyTo(gzip);
            }
        }
    }
}
