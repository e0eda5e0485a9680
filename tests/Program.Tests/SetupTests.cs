/*
 * Each test body runs in its own process through InChild. The countdown body runs
 * SetupJobs.Countdown as a job in a new root, then checks the four lines that job writes to
 * countdown.txt. The import body writes a .reg file with a wrapped hex(2) value, imports it, and
 * reads the value back from the 64-bit HKLM view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Setup;
using Xunit;
using static Program.Tests.ToolsHost;

namespace Program.Tests
{
    // The Setup library (020) in its own process (SetupJobs): the reboot dialog's countdown, and
    // the import of a .reg file.
    // Backup (.reg export), unzip and rollback (.reg import) run in MonitoringTests through
    // monitoring.exe.
    [Collection("Install tools")]
    public class SetupTests
    {
        [Fact]
        public void RebootDialogCountsDownSixtySecondsThenRebootsOnce() => InChild(typeof(SetupTests), nameof(RebootDialogCountsDownSixtySecondsThenRebootsOnceBody));

        internal static void RebootDialogCountsDownSixtySecondsThenRebootsOnceBody()
        {
            string t = NewRoot();
            // Job uses t as the working directory, so the relative countdown.txt is written in t.
            var r = Job(t, true, nameof(SetupJobs), nameof(SetupJobs.Countdown));
            Assert.True(File.Exists(Path.Combine(t, "countdown.txt")), r.Output);
            // shutdown.exe is not found here, so the reboot's start throws.
            Assert.Equal(new[] { "1", "True", "Win32Exception", "False" }, File.ReadAllLines(Path.Combine(t, "countdown.txt")));
        }

        [Fact]
        public void RegFileImportReadsAHexValueWrappedOverLines() => InChild(typeof(SetupTests), nameof(RegFileImportReadsAHexValueWrappedOverLinesBody));

        internal static void RegFileImportReadsAHexValueWrappedOverLinesBody()
        {
            // regedit wraps a long hex value: each line but the last ends with a backslash.
            const string text = @"%SystemRoot%\Media\Windows Notify.wav";
            string hex = string.Join(",", Encoding.Unicode.GetBytes(text + "\0").Select(b => b.ToString("x2")));
            // Cuts just after the first comma at or past index 60, so each line holds only whole
            // bytes.
            int cut = hex.IndexOf(',', 60) + 1;
            string file = Path.Combine(Directory.GetCurrentDirectory(), "wrapped.reg");
            // A wrapped line ends with a backslash after its comma, and the next line is indented
            // two spaces.
            Reg(file, Settings, "\"Notify\"=hex(2):" + hex.Substring(0, cut) + "\\", "  " + hex.Substring(cut));

            RegistryEdit.RegistByRegFile(file);

            // DoNotExpandEnvironmentNames keeps %SystemRoot% unexpanded, so the value can match
            // text exactly.
            using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var key = baseKey.OpenSubKey(Settings))
                Assert.Equal(text, key.GetValue("Notify", null, RegistryValueOptions.DoNotExpandEnvironmentNames));
        }
    }

    public static class SetupJobs
    {
        public static int Countdown()
        {
            var box = new RebootMessageBox();
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            // The timer and its Tick handler are private, so they are reached by reflection and
            // the ticks are driven by hand.
            var timer = (Timer)typeof(RebootMessageBox).GetField("RebootTimer", flags).GetValue(box);
            MethodInfo tick = typeof(RebootMessageBox).GetMethod("RebootTimer_Tick", flags);
            var lines = new List<string>();
            // Stops one tick short of REBOOT_TIME, so the label should read 1 and the timer should
            // still run.
            for (int i = 0; i < RebootMessageBox.REBOOT_TIME - 1; i++) tick.Invoke(box, new object[] { timer, EventArgs.Empty });
            lines.Add(box.Controls.Find("TimerLabel", true)[0].Text);
            lines.Add(timer.Enabled.ToString());
            // Invoke wraps what the handler throws in TargetInvocationException, so the inner
            // exception's type name is recorded.
            try { tick.Invoke(box, new object[] { timer, EventArgs.Empty }); lines.Add("no reboot"); }
            catch (TargetInvocationException e) { lines.Add(e.InnerException.GetType().Name); }
            lines.Add(timer.Enabled.ToString());
            File.WriteAllLines("countdown.txt", lines);
            return 0;
        }
    }
}
