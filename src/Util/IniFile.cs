using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace rF2ReplayOffice.Util
{
    /// <summary>
    /// A plain INI text file of "[section]" and "key=value" lines. Section and key names match
    /// without regard to case. Every read loads the file again and every write saves it at once,
    /// so several IniFile objects on the same path see each other's changes. Lines starting with
    /// ';' or '#' are comments; they are kept when the file is rewritten.
    /// </summary>
    public class IniFile
    {
        private static readonly object fileLock = new object();

        private readonly string path;

        public IniFile(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Returns the value of key in section, or defaultValue when the file, the section or the
        /// key is missing.
        /// </summary>
        public string IniReadValue(string section, string key, string defaultValue)
        {
            lock (fileLock)
            {
                List<string> lines = readLines();
                int sectionStart = findSection(lines, section);
                if (sectionStart == -1)
                {
                    return defaultValue;
                }
                int keyLine = findKey(lines, sectionStart, key);
                if (keyLine == -1)
                {
                    return defaultValue;
                }
                string line = lines[keyLine];
                return line.Substring(line.IndexOf('=') + 1).Trim();
            }
        }

        /// <summary>
        /// Sets key in section to value, adding the section or the key when missing, and saves the
        /// file, creating it when needed.
        /// </summary>
        public void IniWriteValue(string section, string key, string value)
        {
            lock (fileLock)
            {
                List<string> lines = readLines();
                string keyLineText = key + "=" + (value ?? "");
                int sectionStart = findSection(lines, section);
                if (sectionStart == -1)
                {
                    if (lines.Count > 0 && lines[lines.Count - 1].Trim().Length > 0)
                    {
                        lines.Add("");
                    }
                    lines.Add("[" + section + "]");
                    lines.Add(keyLineText);
                }
                else
                {
                    int keyLine = findKey(lines, sectionStart, key);
                    if (keyLine != -1)
                    {
                        // Keeps the key as spelled in the file.
                        string line = lines[keyLine];
                        lines[keyLine] = line.Substring(0, line.IndexOf('=')).Trim() + "=" + (value ?? "");
                    }
                    else
                    {
                        // After the section's last non-blank line, so a blank line before the next
                        // section stays where it is.
                        int insertAt = sectionStart + 1;
                        for (int i = sectionStart + 1; i < lines.Count && !isSectionLine(lines[i]); i++)
                        {
                            if (lines[i].Trim().Length > 0)
                            {
                                insertAt = i + 1;
                            }
                        }
                        lines.Insert(insertAt, keyLineText);
                    }
                }

                string directory = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                File.WriteAllLines(path, lines, new UTF8Encoding(false));
            }
        }

        private List<string> readLines()
        {
            if (!File.Exists(path))
            {
                return new List<string>();
            }
            return new List<string>(File.ReadAllLines(path, Encoding.UTF8));
        }

        private static bool isSectionLine(string line)
        {
            string trimmed = line.Trim();
            return trimmed.StartsWith("[") && trimmed.IndexOf(']') > 0;
        }

        /// <summary>
        /// Index of the "[section]" line, or -1.
        /// </summary>
        private static int findSection(List<string> lines, string section)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (isSectionLine(lines[i]))
                {
                    string trimmed = lines[i].Trim();
                    string name = trimmed.Substring(1, trimmed.IndexOf(']') - 1).Trim();
                    if (string.Equals(name, section, StringComparison.OrdinalIgnoreCase))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Index of the key's line within the section starting at sectionStart, or -1.
        /// </summary>
        private static int findKey(List<string> lines, int sectionStart, string key)
        {
            for (int i = sectionStart + 1; i < lines.Count && !isSectionLine(lines[i]); i++)
            {
                string trimmed = lines[i].Trim();
                if (trimmed.StartsWith(";") || trimmed.StartsWith("#"))
                {
                    continue;
                }
                int equalIndex = trimmed.IndexOf('=');
                if (equalIndex > 0 && string.Equals(trimmed.Substring(0, equalIndex).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
