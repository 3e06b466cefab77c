using System;
using System.Collections.Generic;
using System.Globalization;

namespace IniFiles
{
    /// <summary>
    /// An INI file: [Section] lines followed by Key=Value lines; lines starting with ';' or '#'
    /// are comments. Section and key names ignore case. The getters give the default for a missing
    /// or unreadable value.
    /// </summary>
    public class IniFile
    {
        private Dictionary<string, Dictionary<string, string>> sections =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Replaces the content with every line of the reader; a key seen again replaces the
        /// earlier value. Keys before the first section header go to the section named "".
        /// </summary>
        public void LoadFromByteReader(ByteReader reader)
        {
            sections.Clear();
            Dictionary<string, string> section = GetSection("");
            while (reader.canRead)
            {
                string line = reader.ReadLine();
                if (line == null)
                {
                    break;
                }
                line = line.Trim();
                if (line.Length == 0 || line[0] == ';' || line[0] == '#')
                {
                    continue;
                }
                if (line[0] == '[')
                {
                    int end = line.IndexOf(']');
                    string name = end > 0 ? line.Substring(1, end - 1) : line.Substring(1);
                    section = GetSection(name.Trim());
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq <= 0)
                {
                    continue;
                }
                section[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }

        private Dictionary<string, string> GetSection(string name)
        {
            Dictionary<string, string> section;
            if (!sections.TryGetValue(name, out section))
            {
                section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                sections[name] = section;
            }
            return section;
        }

        private string GetValue(string section, string key)
        {
            Dictionary<string, string> keys;
            string value;
            if (sections.TryGetValue(section, out keys) && keys.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        public int GetInteger(string section, string key, int defaultValue)
        {
            int result;
            string value = GetValue(section, key);
            if (value != null && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return defaultValue;
        }

        /// <summary>
        /// The value read, or the default, is clamped to [minValue, maxValue].
        /// </summary>
        public int GetInteger(string section, string key, int defaultValue, int minValue, int maxValue)
        {
            return Math.Min(Math.Max(GetInteger(section, key, defaultValue), minValue), maxValue);
        }

        public float GetFloat(string section, string key, float defaultValue)
        {
            float result;
            string value = GetValue(section, key);
            if (value != null && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return defaultValue;
        }

        /// <summary>
        /// The value read, or the default, is clamped to [minValue, maxValue].
        /// </summary>
        public float GetFloat(string section, string key, float defaultValue, float minValue, float maxValue)
        {
            return Math.Min(Math.Max(GetFloat(section, key, defaultValue), minValue), maxValue);
        }

        /// <summary>
        /// Accepts true/false (any case) and integers, where nonzero is true.
        /// </summary>
        public bool GetBoolean(string section, string key, bool defaultValue)
        {
            string value = GetValue(section, key);
            if (value == null)
            {
                return defaultValue;
            }
            bool result;
            if (bool.TryParse(value, out result))
            {
                return result;
            }
            int number;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return number != 0;
            }
            return defaultValue;
        }
    }
}
