using System;
using System.IO;

namespace ThirdPartyTools
{
    /// <summary>
    /// Reads keys of an INI file ("[Section]" lines, then "Key=Value" lines). Section and key
    /// names match without regard to case, lines starting with ';' are comments, and the file is
    /// read again on every call. A missing file, section or key gives the default.
    /// </summary>
    public class INI_Tool
    {
        public string Path;

        public INI_Tool(string INIPath)
        {
            Path = INIPath;
        }

        public string IniReadValue(string Section, string Key, string Default)
        {
            if (!File.Exists(Path))
                return Default;
            bool inSection = false;
            foreach (string raw in File.ReadAllLines(Path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith(";"))
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), Section, StringComparison.OrdinalIgnoreCase);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (inSection && eq > 0 && string.Equals(line.Substring(0, eq).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(eq + 1).Trim();
            }
            return Default;
        }

        public int IniReadInt(string Section, string Key, int Default)
        {
            int value;
            return int.TryParse(IniReadValue(Section, Key, ""), out value) ? value : Default;
        }

        public bool IniReadBool(string Section, string Key, bool Default)
        {
            bool value;
            return bool.TryParse(IniReadValue(Section, Key, ""), out value) ? value : Default;
        }
    }
}
