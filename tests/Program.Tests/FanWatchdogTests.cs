using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace Program.Tests
{
    // FanWatchdogTool runs as the program itself: a copy of the built exe with its shipped
    // app.config (some settings shortened) and NLog.config, on the Susi4 stand-in whose fan speed
    // and starting mode come from SUSI4_FAN_RPM / SUSI4_FAN_MODE. Results are read from its log,
    // in the program's default folder C:\FaceAuthReader3\..., which Mono makes under the working
    // folder.
    public class FanWatchdogTests
    {
        /// <summary>
        /// Walks up one parent at a time from the test output folder and stops only at the first
        /// folder that holds 015_FanWatchdogTool, whose NLog.config and App.config Install copies.
        /// </summary>
        static string Part()
        {
            var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(d.FullName, "015_FanWatchdogTool"))) d = d.Parent;
            return Path.Combine(d.FullName, "015_FanWatchdogTool");
        }

        /// <summary>
        /// Each call makes a new random temp folder, so no test reads another test's log. The check
        /// interval and recovery wait are always shortened to 200 and 300 ms. The caller's settings
        /// come after them in the sequence, so a caller setting for the same key overwrites them.
        /// Single throws if App.config lacks the key or has it twice. Saving under the exe's name
        /// plus .config makes it the copy's application config.
        /// </summary>
        static string Install(params string[] settings)
        {
            string dir = Path.Combine(Path.GetTempPath(), "fanwd_" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            foreach (string f in new[] { "FanWatchdogTool.exe", "NLog.dll", "Susi4.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, f), Path.Combine(dir, f));
            File.Copy(Path.Combine(Part(), "NLog.config"), Path.Combine(dir, "NLog.config"));
            XDocument config = XDocument.Load(Path.Combine(Part(), "App.config"));
            var all = new[] { "FanCheckIntervalMs=200", "FanRecoveryWaitMs=300" }.Concat(settings);
            foreach (string[] kv in all.Select(s => s.Split('=')))
                config.Descendants("add").Single(e => (string)e.Attribute("key") == kv[0]).SetAttributeValue("value", kv[1]);
            config.Save(Path.Combine(dir, "FanWatchdogTool.exe.config"));
            return dir;
        }

        /// <summary>
        /// Opens each log with ReadWrite and Delete sharing so the watchdog can keep its file open
        /// while this reads it. The text of all matching files is joined in the order GetFiles
        /// returns them.
        /// </summary>
        static string Log(string dir)
        {
            var sb = new StringBuilder();
            foreach (string f in Directory.GetFiles(dir, "*.log", SearchOption.AllDirectories))
                using (var s = new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                using (var r = new StreamReader(s, Encoding.UTF8)) sb.Append(r.ReadToEnd());
            return sb.ToString();
        }

        static Process Start(string dir, string rpm, string mode, string args = "")
        {
            // The working folder is the copy's folder, which is where Mono creates the program's
            // default C:\FaceAuthReader3 log folder.
            var psi = new ProcessStartInfo(Tool.Mono, "\"" + Path.Combine(dir, "FanWatchdogTool.exe") + "\" " + args)
            { UseShellExecute = false, WorkingDirectory = dir };
            // These variables are set only for the child process, so concurrent tests can give
            // their copies different fan values.
            psi.EnvironmentVariables["SUSI4_FAN_RPM"] = rpm;
            psi.EnvironmentVariables["SUSI4_FAN_MODE"] = mode;
            return Process.Start(psi);
        }

        // Runs the watchdog until its log holds `until` (or 20 s pass), then ends it.
        static string RunUntil(string dir, string rpm, string mode, string until)
        {
            using (Process p = Start(dir, rpm, mode))
            {
                var sw = Stopwatch.StartNew();
                while (!Log(dir).Contains(until) && sw.ElapsedMilliseconds < 20000 && !p.HasExited) Thread.Sleep(100);
                if (!p.HasExited) p.Kill();
                p.WaitForExit();
                // The log is read again after the exit, so lines written between the last poll and
                // the kill are included.
                return Log(dir);
            }
        }

        [Fact]
        public void StoppedFanIsRunManuallyAtRecoveryPwmThenReturnedToAuto()
        {
            // RPM 0 makes the fan count as stopped. Install does not set the PWM 30 or the
            // 1500/3500 limits. The AUTO line must come after the MANUAL line, not merely exist.
            string log = RunUntil(Install(), "0", "AUTO", "AUTO復帰");
            int manual = log.IndexOf("MANUAL適用 pwm=30");
            Assert.True(manual >= 0, log);
            Assert.True(log.IndexOf("AUTO復帰 min=1500 max=3500") > manual, log);
        }

        [Fact]
        public void NormalReadingLeavesTheFanAlone()
        {
            // A threshold of 0 makes even an unchanged reading log an RPM-change line. Waiting for
            // current=2000 with prev=2000 means at least two readings were taken.
            string log = RunUntil(Install("FanSignificantRpmChangeThreshold=0"), "2000", "AUTO", "prev=2000 current=2000");
            Assert.Contains("RPM急変 prev=2000", log);
            Assert.DoesNotContain("MANUAL", log);
        }

        [Fact]
        public void FanLeftInManualIsForcedToAutoAtStart()
        {
            string log = RunUntil(Install(), "2000", "MANUAL", "起動時のAUTO");
            Assert.Contains("起動時のAUTO強制復帰に成功しました", log);
        }

        [Fact]
        public void ShippedSettingsLogToTheDefaultFolder()
        {
            string log = RunUntil(Install(), "2000", "AUTO", "FAN死活監視開始");
            Assert.Contains(@"LogDirectory が未設定のためデフォルト値 C:\FaceAuthReader3\application_log\FanWatchingTool", log);
            Assert.Contains("FAN死活監視開始", log);
        }

        [Fact]
        public void OutOfRangeSettingStopsAtStart()
        {
            // 101 is outside the 0 to 100 range. The process must end by itself with exit code 1,
            // and the monitoring-start line must never be logged.
            string dir = Install("FanRecoveryPwm=101");
            using (Process p = Start(dir, "2000", "AUTO"))
            {
                Assert.True(p.WaitForExit(20000));
                Assert.Equal(1, p.ExitCode);
            }
            Assert.Contains("FanRecoveryPwm は 0 以上 100 以下", Log(dir));
            Assert.DoesNotContain("FAN死活監視開始", Log(dir));
        }
        // Mono keeps named events inside one process, so a second process's --stop finds no
        // running copy here (exit 2); the running copy and the --stop call share this process.
        [Fact]
        public void StopArgumentEndsTheRunningCopy()
        {
            // Main is static and non-public, so it is looked up with those binding flags.
            var main = System.Reflection.Assembly.Load("FanWatchdogTool").GetType("FanWatchdogTool.Program")
                .GetMethod("Main", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            int ran = -1;
            var t = new Thread(() => ran = (int)main.Invoke(null, new object[] { new string[0] }));
            t.Start();
            int stop = 2;
            // The first --stop calls can come before the running copy has started. The loop keeps
            // retrying every 100 ms, up to 100 times, while the result is 2, and stops at the
            // first other result.
            for (int i = 0; i < 100 && stop == 2; i++) { Thread.Sleep(100); stop = (int)main.Invoke(null, new object[] { new[] { "--stop" } }); }
            Assert.Equal(0, stop);
            Assert.True(t.Join(10000));
            // After the stop, the running copy must return 0 within 10 s.
            Assert.Equal(0, ran);
        }

        // A stop during the recovery wait (5000 ms by default) returns the fan from MANUAL to AUTO.
        [Fact]
        public void StopDuringTheRecoveryWaitReturnsTheFanToAuto()
        {
            var main = System.Reflection.Assembly.Load("FanWatchdogTool").GetType("FanWatchdogTool.Program")
                .GetMethod("Main", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            var fan = new Susi4.APIs.SusiFan.SusiFanControl();
            // Main runs inside the test process here, so the stopped-fan reading has to be set on
            // this process's own environment. The finally block clears it so later tests do not
            // see it.
            Environment.SetEnvironmentVariable("SUSI4_FAN_RPM", "0");
            try
            {
                var t = new Thread(() => main.Invoke(null, new object[] { new string[0] }));
                t.Start();
                for (int i = 0; i < 100 && fan.Mode != 2; i++) { Thread.Sleep(50); Susi4.APIs.SusiFan.SusiFanControlGetConfig(0x22000, ref fan); }
                Assert.Equal(2u, fan.Mode);
                Assert.Equal(0, (int)main.Invoke(null, new object[] { new[] { "--stop" } }));
                Assert.True(t.Join(10000));
            }
            finally { Environment.SetEnvironmentVariable("SUSI4_FAN_RPM", null); }
            // After Main has returned, the library is initialized again just for one read of the
            // mode, and that read must give 3.
            Susi4.APIs.SusiLib.SusiLibInitialize();
            Susi4.APIs.SusiFan.SusiFanControlGetConfig(0x22000, ref fan);
            Susi4.APIs.SusiLib.SusiLibUninitialize();
            Assert.Equal(3u, fan.Mode);
        }
    }
}
