/*
 * Reads and writes text files of name=version lines keyed by the names of RegistryEdit.VersionKey
 * members. Latest versions are looked up in LATEST_VERSION_FILE_NAME under a given folder,
 * UPDATE_TEMP_PATH by default, and give 0 when absent or unparsable. Every save reads the current
 * version file, changes some entries and rewrites the whole file, so keys it does not touch are
 * kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Setup
{
    /// <summary>
    /// バージョン情報ファイル (1行に「値名=バージョン」、値名は RegistryEdit.VersionKey) の読み書き.
    /// 最新バージョン: 配信物の latest_version.info (アップデート時は temp、インストール時はインストーラのフォルダ).
    /// 現行バージョン: share\current_version\current_version.info.
    /// </summary>
    public static class VersionInfoAccess
    {
        private static string CurrentVersionFile => Path.Combine(SetupBase.CURRENT_VERSION_PATH, SetupBase.CURRENT_VERSION_FILE_NAME);

        public static uint GetLatestVersion(RegistryEdit.VersionKey key)
        {
            return GetLatestVersion(key, SetupBase.UPDATE_TEMP_PATH);
        }

        public static uint GetLatestVersion(RegistryEdit.VersionKey key, string baseDir)
        {
            var file = Path.Combine(baseDir, SetupBase.LATEST_VERSION_FILE_NAME);
            var versions = Read(file);
            // Example: a line "LatestVersion = 12" gives 12, while "-1" or "v12" fail
            // uint.TryParse and give 0, as an absent key does.
            if (versions.TryGetValue(key.ToString(), out var value) && uint.TryParse(value, out var version))
            {
                return version;
            }

            Logger.WriteLog($"最新バージョン[{key}]が取得できませんでした.[{file}]", nameof(GetLatestVersion));
            return 0;
        }

        /// <summary>レジストリに登録されたバージョンをすべて現行バージョンファイルに出力する.</summary>
        public static void SaveCurrentVersionInfo()
        {
            var versions = Read(CurrentVersionFile);
            // Keys the registry can't supply keep the value already in the file.
            foreach (RegistryEdit.VersionKey key in Enum.GetValues(typeof(RegistryEdit.VersionKey)))
            {
                if (RegistryEdit.TryGetCurrentVersion(key, out uint version))
                {
                    versions[key.ToString()] = version.ToString();
                }
            }
            Write(versions);
        }

        public static void SaveHardwareVersion(uint version) => Save(RegistryEdit.VersionKey.HardwareVersion, version);

        public static void SaveLatestVersion(uint version) => Save(RegistryEdit.VersionKey.LatestVersion, version);

        public static void SaveDriverPackageVersion(uint version) => Save(RegistryEdit.VersionKey.DriverPackageVersion, version);

        private static void Save(RegistryEdit.VersionKey key, uint version)
        {
            var versions = Read(CurrentVersionFile);
            versions[key.ToString()] = version.ToString();
            Write(versions);
        }

        private static Dictionary<string, string> Read(string file)
        {
            if (!File.Exists(file))
            {
                return new Dictionary<string, string>();
            }
            // Each line splits at its first '=' only, so a value may contain '='; lines without
            // '=' are dropped, and for a repeated key the last line wins.
            return File.ReadAllLines(file)
                .Select(l => l.Split(new[] { '=' }, 2))
                .Where(p => p.Length == 2)
                .GroupBy(p => p[0].Trim())
                .ToDictionary(g => g.Key, g => g.Last()[1].Trim());
        }

        private static void Write(Dictionary<string, string> versions)
        {
            // Creating the folder first keeps a missing folder from failing the write.
            Directory.CreateDirectory(SetupBase.CURRENT_VERSION_PATH);
            File.WriteAllLines(CurrentVersionFile, versions.Select(v => $"{v.Key}={v.Value}"));
            Logger.WriteLog($"現行バージョンを出力しました.[{CurrentVersionFile}]", nameof(VersionInfoAccess));
        }
    }
}
