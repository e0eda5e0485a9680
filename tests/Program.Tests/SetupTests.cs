using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Setup;
using Xunit;
using static Program.Tests.ToolsHost;

namespace Program.Tests
{
    // The Setup library (020) in its own process (SetupJobs): a .reg export and import round trip
    // of every value kind, and the reboot dialog's countdown. Backup, unzip and rollback run in
    // MonitoringTests through monitoring.exe.
    [Collection("Install tools")]
    public class SetupTests
    {
        [Fact]
        public void RegExportImportRoundTripKeepsEveryValueKind() => InChild(typeof(SetupTests), nameof(RegExportImportRoundTripKeepsEveryValueKindBody));

        internal static void RegExportImportRoundTripKeepsEveryValueKindBody()
        {
            string t = NewRoot();
            var r = Job(t, false, nameof(SetupJobs), nameof(SetupJobs.RegRoundTrip));
            Assert.True(File.Exists(Path.Combine(t, "values.txt")), r.Output);
            Assert.Equal(new[]
            {
                "Bin=Binary:1,2,255", "Dw=DWord:4294967295", "Exp=ExpandString:%TEMP%\\x", "Multi=MultiString:a,b",
                "Qw=QWord:1099511627776", "Str=String:C:\\a \"b\"",
            }, File.ReadAllLines(Path.Combine(t, "values.txt")));
        }

        [Fact]
        public void RebootDialogCountsDownSixtySecondsThenRebootsOnce() => InChild(typeof(SetupTests), nameof(RebootDialogCountsDownSixtySecondsThenRebootsOnceBody));

        internal static void RebootDialogCountsDownSixtySecondsThenRebootsOnceBody()
        {
            string t = NewRoot();
            var r = Job(t, true, nameof(SetupJobs), nameof(SetupJobs.Countdown));
            Assert.True(File.Exists(Path.Combine(t, "countdown.txt")), r.Output);
            // shutdown.exe is not found here, so the reboot's start throws.
            Assert.Equal(new[] { "1", "True", "Win32Exception", "False" }, File.ReadAllLines(Path.Combine(t, "countdown.txt")));
        }
    }

    public static class SetupJobs
    {
        const string Key = @"Software\Lorvolin\FaceAuthReader\RoundTrip";

        public static int RegRoundTrip()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(Key))
            {
                key.SetValue("Dw", -1, RegistryValueKind.DWord);
                key.SetValue("Str", "C:\\a \"b\"", RegistryValueKind.String);
                key.SetValue("Exp", "%TEMP%\\x", RegistryValueKind.ExpandString);
                key.SetValue("Qw", 1L << 40, RegistryValueKind.QWord);
                key.SetValue("Bin", new byte[] { 1, 2, 255 }, RegistryValueKind.Binary);
                key.SetValue("Multi", new[] { "a", "b" }, RegistryValueKind.MultiString);
            }
            RegistryEdit.ExportRegFile(Key, Path.GetFullPath("export.reg"));
            Registry.LocalMachine.DeleteSubKeyTree(Key);
            RegistryEdit.RegistByRegFile(Path.GetFullPath("export.reg"));
            using (var key = Registry.LocalMachine.OpenSubKey(Key))
                File.WriteAllLines("values.txt", key.GetValueNames().OrderBy(n => n).Select(n =>
                {
                    object v = key.GetValue(n, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                    string text = v is byte[] b ? string.Join(",", b) : v is string[] a ? string.Join(",", a) : v is int i ? ((uint)i).ToString() : v.ToString();
                    return $"{n}={key.GetValueKind(n)}:{text}";
                }));
            return 0;
        }

        public static int Countdown()
        {
            var box = new RebootMessageBox();
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            var timer = (Timer)typeof(RebootMessageBox).GetField("RebootTimer", flags).GetValue(box);
            MethodInfo tick = typeof(RebootMessageBox).GetMethod("RebootTimer_Tick", flags);
            var lines = new List<string>();
            for (int i = 0; i < RebootMessageBox.REBOOT_TIME - 1; i++) tick.Invoke(box, new object[] { timer, EventArgs.Empty });
            lines.Add(box.Controls.Find("TimerLabel", true)[0].Text);
            lines.Add(timer.Enabled.ToString());
            try { tick.Invoke(box, new object[] { timer, EventArgs.Empty }); lines.Add("no reboot"); }
            catch (TargetInvocationException e) { lines.Add(e.InnerException.GetType().Name); }
            lines.Add(timer.Enabled.ToString());
            File.WriteAllLines("countdown.txt", lines);
            return 0;
        }
    }
}
