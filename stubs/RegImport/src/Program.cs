// Stand-in for Windows' REG IMPORT (run through stubs/RegImport/cmd.exe): writes the keys and the
// string and dword values of a .reg file into the registry (Mono's emulated registry here).
using System;
using System.IO;
using Microsoft.Win32;

namespace RegImport
{
    /// <summary>
    /// Writes only quoted string and dword values and skips every other line. Unlike REG IMPORT,
    /// hex, binary and multi-string data and deletions are not honoured, and every hive but
    /// HKEY_CURRENT_USER (HKCU) goes to HKEY_LOCAL_MACHINE.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            try
            {
                RegistryKey key = null;
                foreach (string raw in File.ReadAllLines(args[0]))
                {
                    string line = raw.Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        key?.Dispose();
                        string path = line.Substring(1, line.Length - 2);
                        int sep = path.IndexOf('\\');
                        string hive = sep < 0 ? path : path.Substring(0, sep);
                        RegistryKey root = hive == "HKEY_CURRENT_USER" || hive == "HKCU" ? Registry.CurrentUser : Registry.LocalMachine;
                        key = root.CreateSubKey(sep < 0 ? "" : path.Substring(sep + 1));
                        continue;
                    }
                    int eq = line.IndexOf('=');
                    if (key == null || eq < 0)
                    {
                        continue;
                    }
                    string name = line.Substring(0, eq).Trim();
                    name = name == "@" ? "" : name.Trim('"').Replace("\\\\", "\\");
                    string value = line.Substring(eq + 1).Trim();
                    if (value.StartsWith("dword:"))
                    {
                        key.SetValue(name, unchecked((int)Convert.ToUInt32(value.Substring(6), 16)), RegistryValueKind.DWord);
                    }
                    else if (value.StartsWith("\""))
                    {
                        key.SetValue(name, value.Substring(1, value.Length - 2).Replace("\\\"", "\"").Replace("\\\\", "\\"));
                    }
                }
                key?.Dispose();
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
