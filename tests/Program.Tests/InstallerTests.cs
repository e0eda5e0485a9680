using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using InstallerTool;
using Microsoft.Win32;
using Setup;
using Xunit;
using static Program.Tests.ToolsHost;

namespace Program.Tests
{
    // InstallerTool (016). Under Mono its start stops at the first Windows-only call: MainForm's
    // constructor grants Users read and write on the registry keys (SetAccessControl is not
    // supported); the error handler logs it and shows its message box. The install and the
    // login-ID dialog are then followed in their own process (InstallerJobs) through MyInstaller
    // and RegistForm, as MainForm calls them.
    [Collection("Install tools")]
    public class InstallerTests
    {
        static string Config => Path.Combine(Bin, "InstallerTool.exe.config");

        [Fact]
        public void StartStopsWhereTheRegistryAclIsSet() => InChild(typeof(InstallerTests), nameof(StartStopsWhereTheRegistryAclIsSetBody));

        internal static void StartStopsWhereTheRegistryAclIsSetBody()
        {
            string t = NewRoot();
            // The program waits on the handler's message box ("致命的なエラー") until it is ended.
            var r = Run(t, true, Path.Combine(Bin, "InstallerTool.exe"), "", 15000);
            Assert.True(r.Code == -999, r.Output);
            string log = Log(t);
            Assert.Contains("インストーラを起動します", log);
            Assert.Contains("[UnhandledExceptionHandler] 不明なエラーが発生しました.", log);
            Assert.Contains("PlatformNotSupportedException", log);
            // The key was made, then setting its ACL threw: no component was checked.
            Assert.True(Directory.Exists(Path.Combine(t, "reg", "LocalMachine", "software", "lorvolin", "faceauthreader")));
            Assert.DoesNotContain("AppsVersion", log);
        }

        // The package beside the installer: every component with its .reg version file.
        static void Package(string t)
        {
            void Reg(string folder, string file, string name, int v) =>
                ToolsHost.Reg(Path.Combine(t, folder, file), Settings, $"\"{name}\"=dword:{v:x8}");
            Reg(Path.Combine(@".\apps", "bin"), "apps_setting.reg", "AppsVersion", 5);
            Directory.CreateDirectory(Path.Combine(t, @".\apps", "monitoring"));
            File.WriteAllText(Path.Combine(t, @".\apps", "bin", "FaceAuthReader.exe"), "app");
            Reg("model", "model_setting.reg", "ModelVersion", 3);
            Reg("faceauthlib", "faceauthlib_setting.reg", "FaceAuthLibVersion", 4);
            Reg("updater", "updater_setting.reg", "UpdaterVersion", 2);
            Reg("Audio", "audiofiles_setting.reg", "AudioFilesVersion", 6);
            Reg(@".\touchpanel", "touchpanel_driverversion.reg", "MonitorVersion", 1);
            Reg(@".\cardreader", "cardreader_driverversion.reg", "CardreaderDriverVersion", 1);
            Reg(@".\Tenkey", "tenkey_driverversion.reg", "TenkeyVersion", 1);
            Reg(@".\kiban", "kiban_driverversion.reg", "KibanVersion", 1);
        }

        [Fact]
        public void InstallRunsEverySetupSavesTheVersionsAndRollsBackAtTheTaskScheduler() => InChild(typeof(InstallerTests), nameof(InstallRunsEverySetupSavesTheVersionsAndRollsBackAtTheTaskSchedulerBody));

        internal static void InstallRunsEverySetupSavesTheVersionsAndRollsBackAtTheTaskSchedulerBody()
        {
            string t = NewRoot();
            Package(t);
            SetDword(t, Settings, "HardwareVersion", 7);

            var r = Job(t, false, nameof(InstallerJobs), nameof(InstallerJobs.Install));

            string[] steps = File.ReadAllLines(Path.Combine(t, "steps.txt"));
            Assert.True(steps.Length > 0, r.Output);
            Assert.Equal(Enumerable.Range(0, 9).SelectMany(i => new[] { $"{i}:インストール中...", $"{i}:最新版インストール済み" })
                .Concat(Enumerable.Range(0, 9).Select(i => $"{i}:ロールバック済み")).Concat(new[] { "rolled back" }), steps);
            Assert.Equal("app", File.ReadAllText(Path.Combine(t, SetupBase.BIN_PATH, "FaceAuthReader.exe")));
            Assert.Equal("5", Get(t, Settings, "AppsVersion"));
            Assert.Equal("1", Get(t, Settings, "KibanVersion"));
            string info = File.ReadAllText(Path.Combine(t, SetupBase.CURRENT_VERSION_PATH, "current_version.info"));
            Assert.Contains("AppsVersion=5", info);
            Assert.Contains("AudioFilesVersion=6", info);
            // Task Scheduler stand-in objects are no COM objects: releasing them throws.
            Assert.Contains("タスクスケジューラの登録でエラーが発生しました", Log(t));
            Assert.Equal("0", Get(t, Settings, "HardwareVersion"));
            Assert.False(Directory.Exists(P(t, "model")));
        }

        [Fact]
        public void LoginIdDialogPowersTheReaderAndRegistersTheDevice() => InChild(typeof(InstallerTests), nameof(LoginIdDialogPowersTheReaderAndRegistersTheDeviceBody));

        internal static void LoginIdDialogPowersTheReaderAndRegistersTheDeviceBody()
        {
            string t = NewRoot();
            // VbusControl: the installer checks the file at C:\FaceAuthReader3\monitoring\... and
            // Mono starts it at C:/FaceAuthReader3/monitoring/...
            foreach (string f in new[] { Path.Combine(t, @"C:\FaceAuthReader3\monitoring\VbusControl.exe"), P(t, "monitoring", "VbusControl.exe") })
                Script(f, $"echo $1 >> \"{Path.Combine(t, "vbus.txt")}\"");

            var r = Job(t, true, nameof(InstallerJobs), nameof(InstallerJobs.Regist), Config);

            Assert.True(File.Exists(Path.Combine(t, "regist.txt")), r.Output);
            // winscard.dll is not here: the reader list stops with DllNotFoundException.
            Assert.Equal(new[] { "DllNotFoundException", "OK", "F0123456", "reader 1" }, File.ReadAllLines(Path.Combine(t, "regist.txt")));
            Assert.Equal(new[] { "0", "1" }, File.ReadAllLines(Path.Combine(t, "vbus.txt")));
        }
    }

    public static class InstallerJobs
    {
        // As MainForm's Install click: every component, in the rows' order.
        public static int Install()
        {
            var list = new SetupList
            {
                SetupBase.CreateInstaller<ApplicationSetup>(), SetupBase.CreateInstaller<ModelSetup>(),
                SetupBase.CreateInstaller<AppLibSetup>(), SetupBase.CreateInstaller<UpdateAppSetup>(),
                SetupBase.CreateInstaller<TouchPanelDriverSetup>(), SetupBase.CreateInstaller<CardReaderDriverSetup>(),
                SetupBase.CreateInstaller<TenkeyDriverSetup>(), SetupBase.CreateInstaller<KibanDriverSetup>(),
                SetupBase.CreateInstaller<AudioFileSetup>(),
            };
            var steps = new List<string>();
            MyInstaller.Instance.SetMessage = (m, row, c) => { lock (steps) steps.Add($"{row}:{m}"); };
            MyInstaller.Instance.Run(list, new SetupList(), () => steps.Add("installed"), () => steps.Add("rolled back")).GetAwaiter().GetResult();
            File.WriteAllLines("steps.txt", steps);
            return 0;
        }

        // As MainForm's login-ID click: CardReaderOn, then the dialog, here filled in and sent.
        public static int Regist()
        {
            var lines = new List<string>();
            using (var f = new RegistForm())
            {
                try { f.CardReaderOn(); lines.Add("no error"); }
                catch (Exception e) { lines.Add(e.GetType().Name); }
                bool sent = false;
                Application.Idle += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(x => x.GetType().Name == "MessageBoxForm").ToList()) box.Close();
                    if (sent || !f.Visible) return;
                    sent = true;
                    f.Controls.Find("TxtLoginId", true)[0].Text = "F0123456";
                    f.Controls.Find("TxtPassword", true)[0].Text = "pass";
                    f.Controls.Find("ddlDeviceName", true)[0].Text = "reader 1";
                    ((Button)f.Controls.Find("BtnRegist", true)[0]).PerformClick();
                };
                lines.Add(f.ShowDialog().ToString());
            }
            using (var key = Registry.LocalMachine.OpenSubKey(RegistryEdit.REGISTRY_PATH))
            {
                lines.Add(key?.GetValue("deviceId") as string);
                lines.Add(key?.GetValue("readerName") as string);
            }
            File.WriteAllLines("regist.txt", lines);
            return 0;
        }
    }
}
