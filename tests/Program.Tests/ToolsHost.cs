using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace Program.Tests
{
    // The install tools (002, 016, 017, 019, 020) run in their own Mono process, in a folder T of
    // their own: on Linux "C:\FaceAuthReader3" is the name of one folder in T, and the link
    // T/C:/FaceAuthReader3 points at it, because Mono starts a process at C:\... by mapping it to
    // C:/... (and a shell-execute start to /...). The process gets its own registry
    // (MONO_REGISTRY_PATH) and no MONO_IOMAP, which Mono 6.8 applies to some file calls only.
    // A job the program has no start for runs through JobHost, a tiny program built with mcs that
    // calls a static method of this assembly in that process. Each test body runs the same way
    // (InChild), so that the test's own file calls are free of MONO_IOMAP too.
    [CollectionDefinition("Install tools")]
    public class InstallToolsCollection { }

    static class ToolsHost
    {
        public const string Install = @"C:\FaceAuthReader3";

        public static string Bin => AppDomain.CurrentDomain.BaseDirectory;

        public static string NewRoot()
        {
            // Under the test body's own folder (InChild), which is removed when the body passes.
            string t = Path.Combine(Directory.GetCurrentDirectory(), "tools_" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(t, Install));
            Directory.CreateDirectory(Path.Combine(t, "C:"));
            Process.Start("ln", $"-s \"../{Install}\" \"{Path.Combine(t, "C:", "FaceAuthReader3")}\"").WaitForExit();
            return t;
        }

        public static string P(string t, params string[] parts) => Path.Combine(new[] { t, Install }.Concat(parts).ToArray());

        public static void Script(string path, string body)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
            Process.Start("chmod", $"+x \"{path}\"").WaitForExit();
        }

        // Runs `mono exe args` in T (a form on the tests' display, Tool.Display); returns exit code and
        // output, or -999 when it is still running after timeoutMs (it is then ended).
        public static (int Code, string Output) Run(string t, bool display, string exe, string args = "", int timeoutMs = 120000)
        {
            var psi = new ProcessStartInfo("mono", $"\"{exe}\" {args}")
            {
                UseShellExecute = false, WorkingDirectory = t, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            psi.EnvironmentVariables.Remove("MONO_IOMAP");
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(t, "reg");
            if (display) psi.EnvironmentVariables["DISPLAY"] = Tool.Display;
            using (var p = Process.Start(psi))
            {
                var err = p.StandardError.ReadToEndAsync();
                var output = p.StandardOutput.ReadToEndAsync();
                if (!p.WaitForExit(timeoutMs)) { p.Kill(); return (-999, output.Result + err.Result); }
                return (p.ExitCode, output.Result + err.Result);
            }
        }

        // Runs a test body (a static method) in its own process; fails with its output.
        public static void InChild(Type type, string method)
        {
            string dir = Path.Combine(Path.GetTempPath(), "toolstest_" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            // The body's programs share this process's display.
            var r = Run(dir, true, JobHost(), $"\"{type.Assembly.Location}\" {type.FullName} {method} \"\"", 600000);
            Assert.True(r.Code == 0, r.Output);
            Process.Start("rm", $"-rf \"{dir}\"").WaitForExit();
        }

        // Runs the static method `Program.Tests.<type>.<method>()` in its own process.
        public static (int Code, string Output) Job(string t, bool display, string type, string method, string config = "")
        {
            return Run(t, display, JobHost(), $"\"{typeof(ToolsHost).Assembly.Location}\" Program.Tests.{type} {method} \"{config}\"");
        }

        static readonly object hostLock = new object();

        static string JobHost()
        {
            string exe = Path.Combine(Bin, "JobHost.exe");
            lock (hostLock)
            {
                if (File.Exists(exe)) return exe;
                string src = Path.Combine(Path.GetTempPath(), "JobHost_" + Path.GetRandomFileName() + ".cs");
                File.WriteAllText(src, @"using System; using System.Reflection;
static class JobHost {
    [STAThread]
    static int Main(string[] a) {
        // a config file: the job runs in a domain that reads its settings from it.
        if (a.Length > 3 && a[3] != """") {
            var d = AppDomain.CreateDomain(""job"", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = a[3] });
            return d.ExecuteAssembly(typeof(JobHost).Assembly.Location, new[] { a[0], a[1], a[2] });
        }
        var r = Assembly.LoadFrom(a[0]).GetType(a[1]).GetMethod(a[2], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
        return r is int i ? i : 0;
    }
}");
                var p = Process.Start(new ProcessStartInfo("mcs", $"-out:\"{exe}\" \"{src}\"") { UseShellExecute = false });
                p.WaitForExit();
                File.Delete(src);
                return exe;
            }
        }

        // The install log that Setup.Logger writes (C:\FaceAuthReader3\install_log).
        public static string Log(string t)
        {
            string dir = Path.Combine(t, Install + @"\install_log");
            if (!Directory.Exists(dir)) return "";
            return string.Concat(Directory.GetFiles(dir).OrderBy(f => f).Select(f => File.ReadAllText(f, Encoding.UTF8)));
        }

        // Mono keeps HKLM\<key> in <MONO_REGISTRY_PATH>/LocalMachine/<key, lower case>/values.xml.
        static string ValuesFile(string t, string key) =>
            Path.Combine(new[] { t, "reg", "LocalMachine" }.Concat(key.ToLowerInvariant().Split('\\')).Concat(new[] { "values.xml" }).ToArray());

        public static void SetDword(string t, string key, string name, int value)
        {
            string f = ValuesFile(t, key);
            Directory.CreateDirectory(Path.GetDirectoryName(f));
            XElement values = File.Exists(f) ? XElement.Load(f) : new XElement("values");
            values.Elements("value").Where(e => (string)e.Attribute("name") == name).Remove();
            values.Add(new XElement("value", new XAttribute("name", name), new XAttribute("type", "int"), value));
            values.Save(f);
        }

        public static string Get(string t, string key, string name)
        {
            string f = ValuesFile(t, key);
            if (!File.Exists(f)) return null;
            return (string)XElement.Load(f).Elements("value").FirstOrDefault(e => (string)e.Attribute("name") == name);
        }

        // A .reg file as regedit writes it (UTF-16).
        public static void Reg(string path, string key, params string[] lines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "Windows Registry Editor Version 5.00\r\n\r\n[HKEY_LOCAL_MACHINE\\" + key + "]\r\n" + string.Join("\r\n", lines) + "\r\n", Encoding.Unicode);
        }

        public const string Settings = @"Software\Lorvolin\FaceAuthReader\Settings";
    }
}
