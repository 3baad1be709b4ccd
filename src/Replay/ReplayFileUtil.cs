/*
 * Reads and writes replay fields through BinaryReader and BinaryWriter: the version float near the
 * file start, zero-padded fixed strings, and strings prefixed by a 1-, 2- or 4-byte length.
 * readString and writeString mirror each other when given the same prefix size.
 */
using System.Text;
using System.IO;

namespace rF2ReplayOffice.Replay
{
    class ReplayFileUtil
    {
        /**
         * Read version of file
         */
        public static float getVersion(FileStream fs)
        {
            float version = 0;

            // The caller's position is restored before returning.
            long positionBak = fs.Position;

            // Scans from the start past the first byte equal to 10, skips four bytes and reads the
            // float that follows.
            fs.Position = 0;
            BinaryReader br = new BinaryReader(fs);
            readUntil(br, 10);
            fs.Position += 4;
            version = br.ReadSingle();
            fs.Position = positionBak;
            return version;
        }

        public static string readFixedString(BinaryReader br, int maxLength)
        {
            // Always consumes maxLength bytes; characters stop at the first zero byte, and each
            // byte maps to the char with the same code.
            StringBuilder sb = new StringBuilder();
            bool end = false;
            for (int n = 0; n < maxLength; n++)
            {
                byte b = br.ReadByte();
                if (!end)
                {
                    if (b == 0)
                    {
                        end = true;
                    }
                    else
                    {
                        sb.Append((char)b);
                    }
                }
            }
            return sb.ToString();
        }

        //optional length next lengthEncodedBytes bytes
        public static string readString(BinaryReader br, int lengthEncodedBytes)
        {
            // A prefix size other than 1, 2 or 4 reads nothing and yields an empty string.
            int nextLength = 0;
            if (lengthEncodedBytes == 2)
            {
                nextLength = br.ReadInt16();
            }
            else if (lengthEncodedBytes == 4)
            {
                nextLength = br.ReadInt32();
            }
            else if (lengthEncodedBytes == 1)
            {
                nextLength = br.ReadByte();
            }

            if (nextLength == 0)
                return "";
            else
                return readFixedString(br, nextLength);
        }

        /**
         * return the count of bytes read
         */
        public static int readUntil(BinaryReader br, byte stopValue)
        {
            int readed = 0;
            // The count includes the stop byte; at stream end ReadByte throws
            // EndOfStreamException.
            while (true)
            {
                byte toTest = br.ReadByte();
                
                if (toTest == stopValue)
                {
                    readed++;
                    break;
                }
                readed++;
            }
            return readed;
        }

        public static void fillWith(BinaryWriter writer, byte value, int size)
        {
            for (int i = 0; i < size; i++)
            {
                writer.Write(value);
            }
        }        

        public static void writeFixedString(BinaryWriter writer, string name, int maxSize)
        {
            // Truncates to maxSize characters or pads with zero bytes to exactly maxSize; ASCII
            // encoding turns non-ASCII characters into '?'.
            if (name.Length > maxSize)
            {
                byte[] toWrite = Encoding.ASCII.GetBytes(name.Substring(0, maxSize));
                writer.Write(toWrite);
            }
            else
            {
                byte[] toWrite = Encoding.ASCII.GetBytes(name);
                writer.Write(toWrite);
                for (int i = 0; i < maxSize - toWrite.Length; i++)
                {
                    writer.Write((byte)0);
                }
            }
        }

        /*
         * 1 - byte
         * 2 - short
         * 4 - int
        */
        public static void writeString(BinaryWriter writer, string name, int nbByteForLength)
        {
            // The prefix is the character count at the given width; any other width writes no
            // prefix, and the string follows unpadded.
            if (nbByteForLength == 1)
            {
                writer.Write((byte)name.Length);
            }
            else if (nbByteForLength == 2)
            {
                writer.Write((short)name.Length);
            }
            else if (nbByteForLength == 4)
            {
                writer.Write(name.Length);
            }
            writeFixedString(writer, name, name.Length);
        }
    }
}
