using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace Program.Tests
{
    // FaceLogTool runs as the program itself: a copy of the built exe in a "bin" folder whose
    // parent holds application_log and install_log.
    public class FaceLogToolTests
    {
        static string MakeTree(bool withInstallLog)
        {
            string root = Path.Combine(Path.GetTempPath(), "facelog_" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(root, "bin"));
            Directory.CreateDirectory(Path.Combine(root, "application_log", "sub"));
            File.WriteAllText(Path.Combine(root, "application_log", "sub", "app.log"), "app");
            if (withInstallLog)
            {
                Directory.CreateDirectory(Path.Combine(root, "install_log"));
                File.WriteAllText(Path.Combine(root, "install_log", "install.log"), "install");
            }
            string exe = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "FaceLogTool.exe");
            File.Copy(exe, Path.Combine(root, "bin", "FaceLogTool.exe"));
            return root;
        }

        static void Run(string root, params string[] args)
        {
            var psi = new ProcessStartInfo(Tool.Mono, "\"" + Path.Combine(root, "bin", "FaceLogTool.exe") + "\" " + string.Join(" ", args))
            { UseShellExecute = false, WorkingDirectory = root };
            using (var p = Process.Start(psi)) { p.WaitForExit(60000); }
        }

        [Fact]
        public void ZipsBothLogFoldersIntoTheDestination()
        {
            string root = MakeTree(true);
            string dest = Path.Combine(root, "out");
            Run(root, "logs.zip", dest);
            string zip = Path.Combine(dest, "logs.zip");
            Assert.True(File.Exists(zip));
            using (var a = ZipFile.OpenRead(zip))
            {
                var names = a.Entries.Select(e => e.FullName.Replace('\\', '/')).ToList();
                Assert.Contains("tempLogs/application_log/sub/app.log", names);
                Assert.Contains("tempLogs/install_log/install.log", names);
            }
            Assert.False(Directory.Exists(Path.Combine(root, "tempLogs")));
        }

        [Fact]
        public void WrongExtensionOrMissingFolderLeavesNoZip()
        {
            string root = MakeTree(true);
            Run(root, "logs.txt", Path.Combine(root, "out1"));
            Assert.Empty(Directory.Exists(Path.Combine(root, "out1")) ? Directory.GetFiles(Path.Combine(root, "out1")) : new string[0]);

            string bare = MakeTree(false);
            Run(bare, "logs.zip", Path.Combine(bare, "out2"));
            Assert.False(File.Exists(Path.Combine(bare, "out2", "logs.zip")));
        }
    }

    static class Tool
    {
        // Tests run under Mono here; a program is started with the same runtime.
        public static string Mono => System.Type.GetType("Mono.Runtime") != null ? "mono" : "";

        // One Xvfb for the programs with a form, started at the first use unless a display is set
        // (xvfb-run can wait forever when Xvfb is ready before the script waits for it).
        static readonly System.Lazy<string> display = new System.Lazy<string>(() => System.Environment.GetEnvironmentVariable("DISPLAY") ?? StartXvfb());

        public static string Display => display.Value;

        static string StartXvfb()
        {
            // Xvfb picks a free display and writes its number once it takes connections; no reset
            // when a program leaves, so the next one can connect; it ends with this process.
            var xvfb = Process.Start(new ProcessStartInfo("sh", "-c \"exec 2>/dev/null </dev/null; Xvfb -displayfd 3 -nolisten tcp -noreset 3>&1 >/dev/null &" +
                $" while kill -0 {Process.GetCurrentProcess().Id}; do sleep 1; done; kill $!\"") { UseShellExecute = false, RedirectStandardOutput = true });
            return ":" + xvfb.StandardOutput.ReadLine();
        }
    }
}
