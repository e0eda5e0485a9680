using System.Diagnostics;
using System.IO;
using Xunit;
using static Program.Tests.ToolsHost;

namespace Program.Tests
{
    // updater.exe (002) from its start: it runs the VC++ redistributable installers found in
    // C:\FaceAuthReader3\updater and returns 0, 3010 (restart needed) or 1 (failure).
    [Collection("Install tools")]
    public class UpdateAppTests
    {
        // The installers are started through the shell, which Mono maps from C:\FaceAuthReader3\...
        // to /FaceAuthReader3/..., so that link points at T's folder while the updater runs.
        static (int Code, string Output) RunUpdater(string t)
        {
            const string link = "/FaceAuthReader3";
            Assert.False(File.Exists(link) || Directory.Exists(link), link + " is in use");
            Process.Start("ln", $"-s \"{P(t)}\" {link}").WaitForExit();
            try { return Run(t, false, Path.Combine(Bin, "updater.exe")); }
            finally { File.Delete(link); }
        }

        static void Installer(string t, string name, int exitCode) =>
            Script(P(t, "updater", name), $"echo \"$@\" > \"$0.args\"\nexit {exitCode}");

        // A Unix exit status keeps 8 bits, so the installers' 1638 and 3010 (and the updater's own
        // 3010) cannot pass through a process here: the runs use 0 and a failure.
        [Fact]
        public void RunsTheRedistributablesFoundAndReturnsTheirResult() => InChild(typeof(UpdateAppTests), nameof(RunsTheRedistributablesFoundAndReturnsTheirResultBody));

        internal static void RunsTheRedistributablesFoundAndReturnsTheirResultBody()
        {
            string t = NewRoot();
            Installer(t, "VC_redist.x64.exe", 0);
            Assert.Equal(0, RunUpdater(t).Code);
            Assert.Equal("/install /quiet /norestart", File.ReadAllText(P(t, "updater", "VC_redist.x64.exe.args")).Trim());

            string t2 = NewRoot();
            Installer(t2, "vcredist_x64.exe", 5);
            Installer(t2, "VC_redist.x64.exe", 0);
            Assert.Equal(1, RunUpdater(t2).Code);
            Assert.True(File.Exists(P(t2, "updater", "VC_redist.x64.exe.args")));
        }
    }
}
