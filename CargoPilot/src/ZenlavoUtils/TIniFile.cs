/*
 * Keeps a whole INI file as a list of lines, read once when the object is built. Reads scan that
 * list, where a section runs from its header to the next header; writes change the list and then
 * rewrite the file from it. Lines the code does not touch, such as comments and blank lines, are
 * written back as they were. With duplicate sections or keys, the first match wins.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZenlavoUtils.TIniFile
{
    /// <summary>
    /// Reads and writes Windows style INI files in managed code. Sections and keys are found
    /// without regard to case; a missing file reads as empty.
    /// </summary>
    public class TIni
    {
        string _fileName;
        /// <summary>
        /// The file as it stood at construction. It is never re-read, so WriteValue replaces any
        /// change made to the file since then.
        /// </summary>
        List<string> _lines = new List<string>();
        /// <summary>
        /// Values are cut to BufferLen-1 characters, so the default 255 returns at most 254.
        /// </summary>
        int _bufferLen = 255;

        public TIni(string fileName)
        {
            _fileName = fileName;
            if (File.Exists(fileName))
                _lines.AddRange(File.ReadAllLines(fileName));
        }

        /// <summary>
        /// The longest value that is read, as with the buffer of the Windows call.
        /// </summary>
        public int BufferLen
        {
            get { return _bufferLen; }
            set { _bufferLen = value; }
        }

        /// <summary>
        /// Returns the trimmed name between the brackets, so "[ Main ]" gives "Main" and "[]" gives
        /// an empty name. Any line that is not a header gives null.
        /// </summary>
        static string sectionName(string line)
        {
            string t = line.Trim();
            if (t.StartsWith("[") && t.EndsWith("]"))
                return t.Substring(1, t.Length - 2).Trim();
            return null;
        }

        // index of the section's header line, or -1
        int findSection(string section)
        {
            for (int i = 0; i < _lines.Count; i++)
            {
                string name = sectionName(_lines[i]);
                if (name != null && string.Equals(name, section, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        // index of the key's line within the section, or -1
        int findKey(int sectionIx, string key)
        {
            // The scan stops at the next header. A key needs text before its '=', and lines
            // beginning with ';' are skipped, so "Key = one" matches "key".
            for (int i = sectionIx + 1; i < _lines.Count && sectionName(_lines[i]) == null; i++)
            {
                int eq = _lines[i].IndexOf('=');
                if (eq > 0 && !_lines[i].TrimStart().StartsWith(";") &&
                    string.Equals(_lines[i].Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Names come back in file order, duplicates included.
        /// </summary>
        public void ReadSections(ref Array sections)
        {
            List<string> names = new List<string>();
            foreach (string line in _lines)
            {
                string name = sectionName(line);
                if (name != null)
                    names.Add(name);
            }
            sections = names.ToArray();
        }

        public string ReadString(string section, string key)
        {
            return ReadString(section, key, "");
        }

        public string ReadString(string section, string key, string defaultValue)
        {
            int s = findSection(section);
            int k = s < 0 ? -1 : findKey(s, key);
            string value = defaultValue;
            if (k >= 0)
            {
                // The value is everything after the first '=', trimmed. Quotes are stripped only
                // when a value of at least two characters both starts and ends with one, so
                // "\"quoted\"" reads as quoted.
                value = _lines[k].Substring(_lines[k].IndexOf('=') + 1).Trim();
                if (value.Length > 1 && value.StartsWith("\"") && value.EndsWith("\""))
                    value = value.Substring(1, value.Length - 2);
            }
            // The cut applies to the default as well as to values found in the file.
            if (value.Length >= _bufferLen)
                value = value.Substring(0, _bufferLen - 1);
            return value;
        }

        public int ReadInteger(string section, string key, int defaultValue)
        {
            int value;
            // A missing key reads as "", which fails to parse, so the caller's default comes back.
            if (int.TryParse(ReadString(section, key, ""), out value))
                return value;
            return defaultValue;
        }

        /// <summary>
        /// A missing section is added as a new header at the end of the file. An existing key line
        /// is replaced in full with the key as passed, so writing "KEY" over "Key = one" gives
        /// "KEY=two"; the section header keeps its own casing.
        /// </summary>
        public void WriteValue(string section, string key, string value)
        {
            int s = findSection(section);
            if (s < 0)
            {
                _lines.Add("[" + section + "]");
                s = _lines.Count - 1;
            }
            int k = findKey(s, key);
            if (k >= 0)
            {
                _lines[k] = key + "=" + value;
            }
            else
            {
                // after the section's last key, before any blank lines that close it
                int ix = s + 1;
                // ix ends up one past the section's last non-blank line. In the test's [Main],
                // Added lands after Other and before the blank line; in an empty section it goes
                // straight after the header.
                for (int i = s + 1; i < _lines.Count && sectionName(_lines[i]) == null; i++)
                    if (_lines[i].Trim().Length > 0)
                        ix = i + 1;
                _lines.Insert(ix, key + "=" + value);
            }
            // The whole list is written back on every call, creating the file if it was missing at
            // construction.
            File.WriteAllLines(_fileName, _lines.ToArray());
        }
    }
}
