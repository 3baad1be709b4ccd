using System.Collections.Generic;
using System.IO;

namespace rF2ReplayOffice.Util
{
    /// <summary>
    /// A plain INI text file of "[section]" and "key=value" lines. Every read loads the file
    /// again and every write saves it at once.
    /// </summary>
    public class IniFile
    {
        private string path;

        public IniFile(string path)
        {
            this.path = path;
        }

        public string IniReadValue(string section, string key, string defaultValue)
        {
            List<string> lines = readLines();
            int index = findKey(lines, section, key);
            return index < 0 ? defaultValue : lines[index].Substring(lines[index].IndexOf('=') + 1);
        }

        /// <summary>
        /// Sets the key, adding it (and its section) when missing.
        /// </summary>
        public void IniWriteValue(string section, string key, string value)
        {
            List<string> lines = readLines();
            int index = findKey(lines, section, key);
            if (index >= 0)
            {
                lines[index] = key + "=" + value;
            }
            else
            {
                int sectionLine = lines.IndexOf("[" + section + "]");
                if (sectionLine < 0)
                {
                    lines.Add("[" + section + "]");
                    sectionLine = lines.Count - 1;
                }
                lines.Insert(sectionLine + 1, key + "=" + value);
            }
            File.WriteAllLines(path, lines);
        }

        private List<string> readLines()
        {
            return File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
        }

        /// <summary>
        /// Index of the key's line in the section, or -1.
        /// </summary>
        private static int findKey(List<string> lines, string section, string key)
        {
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i].StartsWith("["))
                {
                    inSection = lines[i] == "[" + section + "]";
                }
                else if (inSection && lines[i].StartsWith(key + "="))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
