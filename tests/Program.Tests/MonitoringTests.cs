/*
 * Runs monitoring.exe in a child process on a fresh root and checks what it leaves behind. Prepare
 * builds that root: an updater.exe script that records "old" when started, UpdaterVersion 1 in the
 * registry, and a delivery in the download folder made of a complete marker, latest_version.info
 * naming version 2, and updater.zip with the given entries. Each test body runs through InChild,
 * starts the exe with Run, then reads the backup folders, registry values, flag files and log.
 * Started waits for the old updater's record, so a test can tell that the rollback path launched
 * it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;
using static Program.Tests.ToolsHost;

namespace Program.Tests
{
    // monitoring.exe (019) from its start: backup clean-up, then the updater update delivered in
    // share\download (backup, unzip, install, or rollback) through the Setup library (020), the
    // failure flags, and the start of updater.exe.
    [Collection("Install tools")]
    public class MonitoringTests
    {
        static string Exe => Path.Combine(Bin, "monitoring.exe");

        /// <summary>
        /// Registry file text that raises UpdaterVersion to 2 under Settings, in the format the
        /// install applies from updater_setting.reg.
        /// </summary>
        static readonly string NewReg = "Windows Registry Editor Version 5.00\r\n\r\n[HKEY_LOCAL_MACHINE\\" + Settings + "]\r\n\"UpdaterVersion\"=dword:00000002\r\n";

        // T with the current updater (version 1 in the registry; a script that records its start)
        // and a delivery in share\download: complete, latest_version.info and updater.zip.
        static string Prepare(params (string Name, string Text)[] zipEntries)
        {
            string t = NewRoot();
            // Script writes a shell script, so this old updater can run under Mono and writes
            // "old" to started.txt in its own folder.
            Script(P(t, "updater", "updater.exe"), "echo old > \"$(dirname \"$0\")/started.txt\"");
            SetDword(t, Settings, "UpdaterVersion", 1);
            string download = Path.Combine(t, Setup.SetupBase.DOWNLOAD_PATH);
            Directory.CreateDirectory(download);
            // The empty "complete" file and the version info mark the delivery as finished and
            // newer than the installed version 1.
            File.WriteAllText(Path.Combine(download, "complete"), "");
            File.WriteAllText(Path.Combine(download, "latest_version.info"), "UpdaterVersion=2\n");
            // Entries ending in .reg are written as UTF-16 (Encoding.Unicode) and all others as
            // UTF-8 without a byte order mark.
            using (var z = ZipFile.Open(Path.Combine(download, "updater.zip"), ZipArchiveMode.Create))
                foreach (var (name, text) in zipEntries)
                    using (var w = new StreamWriter(z.CreateEntry(name).Open(), name.EndsWith(".reg") ? Encoding.Unicode : new UTF8Encoding(false))) w.Write(text);
            return t;
        }

        static string Started(string t)
        {
            string f = P(t, "updater", "started.txt");
            // The updater is launched by monitoring.exe and may write its file after Run returns,
            // so this polls up to 50 times at 100 ms (about 5 s) and returns null if nothing
            // appears.
            for (int i = 0; i < 50 && !File.Exists(f); i++) Thread.Sleep(100);
            return File.Exists(f) ? File.ReadAllText(f).Trim() : null;
        }

        [Fact]
        public void CleansBackupsKeepingTheNewestThreeAndInstallsTheDeliveredUpdater() => InChild(typeof(MonitoringTests), nameof(CleansBackupsKeepingTheNewestThreeAndInstallsTheDeliveredUpdaterBody));

        internal static void CleansBackupsKeepingTheNewestThreeAndInstallsTheDeliveredUpdaterBody()
        {
            string t = Prepare(("updater/updater.exe", "new"), ("updater/updater_setting.reg", NewReg));
            string backup = Path.Combine(t, Setup.SetupBase.BACKUP_BASE_PATH);
            // Each folder gets a file and is followed by a 1.1 s pause, so the folders are created
            // at clearly different times in this order.
            foreach (string d in new[] { "20240101", "20240102", "20240103", "20240104", "junk" })
            {
                Directory.CreateDirectory(Path.Combine(backup, d));
                File.WriteAllText(Path.Combine(backup, d, "f"), d);
                Thread.Sleep(1100);
            }
            // Created last, straight after the loop, and left empty.
            Directory.CreateDirectory(Path.Combine(backup, "20240105"));

            var r = Run(t, true, Exe);

            Assert.True(r.Code == 0, r.Output);
            // Only 20240102 to 20240104 may remain: the oldest dated folder, "junk" and the empty
            // 20240105 must all be gone.
            Assert.Equal(new[] { "20240102", "20240103", "20240104" }, Directory.GetDirectories(backup).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal("2", Get(t, Settings, "UpdaterVersion"));
            Assert.Equal("new", File.ReadAllText(P(t, "updater", "updater.exe")));
            // Today's backup path is built with a backslash, as a Windows path, so it is not one
            // of the folders listed above.
            string saved = Path.Combine(t, $@"{Setup.SetupBase.BACKUP_BASE_PATH}\{DateTime.Now:yyyyMMdd}");
            // The backup holds the script that Prepare wrote, while the live updater.exe now holds
            // the zip's "new".
            Assert.Contains("echo old", File.ReadAllText(Path.Combine(saved, "updater", "updater.exe")));
            Assert.False(File.Exists(Path.Combine(saved, "Backup_apps_setting.reg")));
            Assert.False(File.Exists(Path.Combine(t, Setup.SetupBase.UPDATE_TEMP_PATH, "updapp_failed.flag")));
            // The unzipped updater.exe has no Unix execute bit, so its start fails here; on
            // Windows it starts. The start itself is checked in the rollback test.
            Assert.Contains("updater.exe", Log(t));
        }

        [Fact]
        public void AZipEntryOutsideTheTempFolderRollsBackWritesTheFlagAndStartsTheOldUpdater() => InChild(typeof(MonitoringTests), nameof(AZipEntryOutsideTheTempFolderRollsBackWritesTheFlagAndStartsTheOldUpdaterBody));

        internal static void AZipEntryOutsideTheTempFolderRollsBackWritesTheFlagAndStartsTheOldUpdaterBody()
        {
            // "updater/../../evil.txt" resolves two levels above the folder it is unzipped into,
            // so extraction must refuse it.
            string t = Prepare(("updater/updater_setting.reg", NewReg), ("updater/../../evil.txt", "x"));

            var r = Run(t, true, Exe);

            Assert.True(r.Code == 0, r.Output);
            // The rollback leaves the old script in place, and it is the one that starts.
            Assert.Equal("old", Started(t));
            Assert.False(File.Exists(Path.Combine(t, "evil.txt")));
            Assert.True(File.Exists(Path.Combine(t, Setup.SetupBase.UPDATE_TEMP_PATH, "updapp_failed.flag")));
            Assert.Equal("1", Get(t, Settings, "UpdaterVersion"));
            Assert.Contains("Zip entry is outside of the extraction folder", Log(t));
        }

        [Fact]
        public void AFailedFanToolStopSkipsTheUpdateAndWritesItsFlag() => InChild(typeof(MonitoringTests), nameof(AFailedFanToolStopSkipsTheUpdateAndWritesItsFlagBody));

        internal static void AFailedFanToolStopSkipsTheUpdateAndWritesItsFlagBody()
        {
            string t = Prepare(("updater/updater.exe", "new"), ("updater/updater_setting.reg", NewReg));
            // Checked at C:\FaceAuthReader3\bin\Tools\..., started at C:/FaceAuthReader3/bin/Tools/...
            foreach (string f in new[] { Path.Combine(t, @"C:\FaceAuthReader3\bin\Tools\FanWatchingTool\StopFanWatchingTool.bat"), P(t, "bin", "Tools", "FanWatchingTool", "StopFanWatchingTool.bat") })
                Script(f, "exit 1");

            // The stop script exits with 1 at both paths, so the update is skipped before anything
            // is installed.
            var r = Run(t, true, Exe);

            Assert.True(r.Code == 0, r.Output);
            Assert.Equal("old", Started(t));
            Assert.True(File.Exists(Path.Combine(t, Setup.SetupBase.UPDATE_TEMP_PATH, "fanwatchingtool_stop_failed.flag")));
            Assert.Equal("1", Get(t, Settings, "UpdaterVersion"));
        }
    }
}
