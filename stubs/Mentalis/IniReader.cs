/*
 * Stand-in for Org.Mentalis.Files.IniReader, an outside library built on Windows' profile-string
 * functions. This managed replacement reads and writes a real INI file with the members the
 * program calls: names are case-insensitive, values are trimmed and unquoted, writing creates the
 * file, section and key, a null value removes the key, and a write into a missing folder fails
 * silently.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Org.Mentalis.Files
{
    /// <summary>
    /// Every read scans the file again: Lines yields the lines between a matching header and the
    /// next header, and ReadString returns the first line whose key matches. Write reads the whole
    /// file, edits one line in the current Section and writes all lines back. ReadInteger gives 0
    /// for text that is not a number, while ReadBoolean throws for text other than true or false.
    /// </summary>
    public class IniReader
    {
        public IniReader(string file)
        {
            Filename = file;
        }

        public string Filename { get; }

        public string Section { get; set; }

        public string ReadString(string key) => ReadString(Section, key, string.Empty);

        public string ReadString(string section, string key, string defVal)
        {
            foreach (var line in Lines(section))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(eq + 1).Trim().Trim('"');
            }
            return defVal;
        }

        public int ReadInteger(string key) => int.TryParse(ReadString(key), out int value) ? value : 0;

        public bool ReadBoolean(string key)
        {
            string text = ReadString(key);
            return text.Length != 0 && bool.Parse(text);
        }

        public bool Write(string key, int value) => Write(key, value.ToString());

        public bool Write(string key, bool value) => Write(key, value.ToString());

        public bool Write(string key, string value)
        {
            try
            {
                var lines = File.Exists(Filename) ? new List<string>(File.ReadAllLines(Filename)) : new List<string>();
                int start = lines.FindIndex(l => IsHeader(l, Section));
                if (start < 0)
                {
                    if (value == null) return true;
                    lines.Add("[" + Section + "]");
                    start = lines.Count - 1;
                }
                int end = lines.FindIndex(start + 1, l => l.TrimStart().StartsWith("["));
                if (end < 0) end = lines.Count;
                int at = lines.FindIndex(start + 1, end - start - 1, l => l.IndexOf('=') > 0
                    && string.Equals(l.Substring(0, l.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase));
                if (value == null)
                {
                    if (at >= 0) lines.RemoveAt(at);
                }
                else if (at >= 0) lines[at] = key + "=" + value;
                else lines.Insert(end, key + "=" + value);
                File.WriteAllLines(Filename, lines);
                return true;
            }
            catch (IOException) { return false; }
            catch (UnauthorizedAccessException) { return false; }
        }

        private static bool IsHeader(string line, string section)
        {
            string t = line.Trim();
            return t.StartsWith("[") && t.EndsWith("]")
                && string.Equals(t.Substring(1, t.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
        }

        private IEnumerable<string> Lines(string section)
        {
            if (!File.Exists(Filename)) yield break;
            bool inside = false;
            foreach (var line in File.ReadAllLines(Filename))
            {
                if (line.TrimStart().StartsWith("[")) inside = IsHeader(line, section);
                else if (inside) yield return line;
            }
        }
    }
}
