using System;
using System.IO;
using System.Linq;
using EvdeLio;
using Microsoft.Win32;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using NLog.Config;
using Xunit;

namespace Program.Tests
{
    // EvdeLio's settings (Configure over the registry, Mono's file emulation of HKLM), ReaderLog
    // through the NLog.config that ships with the programs, and the sound pipeline of
    // SoundController. Run alone: Mono's registry emulation and NLog's configuration are shared
    // by the whole test process.
    [CollectionDefinition("EvdeLio settings", DisableParallelization = true)]
    public class EvdeLioSettingsCollection { }

    [Collection("EvdeLio settings")]
    public class EvdeLioConfigureTests
    {
        const string Root = @"Software\Lorvolin\FaceAuthReader";

        public EvdeLioConfigureTests() { ReaderLog.startLog(); }

        // Each access opens and closes the key: Mono's registry emulation invalidates an open key
        // when another handle on the same key is closed.
        static object Get(string sub, string name)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Root + @"\" + sub)) return key.GetValue(name);
        }

        static void Set(string sub, string name, object value)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Root + @"\" + sub))
            {
                if (value == null) key.DeleteValue(name, false); else key.SetValue(name, value);
            }
        }

        [Fact]
        public void StringSettingIsSeededWithItsDefaultAndReadBackWhereTheToolsLook()
        {
            // 019 MonitoringTool reads the face camera's name from Settings\HW_DeviceNameFaceCamera.
            Set("Settings", "HW_DeviceNameFaceCamera", null);
            Assert.Equal("USB FHD Camera", Configure.DEF_HW_DEVICENAME_FACECAMERA);
            Assert.Equal("USB FHD Camera", Get("Settings", "HW_DeviceNameFaceCamera"));
            Set("Settings", "HW_DeviceNameFaceCamera", "Other Camera");
            Assert.Equal("Other Camera", Configure.DEF_HW_DEVICENAME_FACECAMERA);

            // 017 FaceAuthReaderSettingTool edits the screen texts under VariableMessage\ja.
            Set(@"VariableMessage\ja", "StandbyTitle", null);
            string seeded = Configure.DEF_STANDBY_TITLE;
            Assert.False(string.IsNullOrEmpty(seeded));
            Assert.Equal(seeded, Get(@"VariableMessage\ja", "StandbyTitle"));
            Set(@"VariableMessage\ja", "StandbyTitle", "ようこそ");
            Assert.Equal("ようこそ", Configure.DEF_STANDBY_TITLE);

            // Leave the machine as a fresh install: the next read seeds the defaults again.
            Set("Settings", "HW_DeviceNameFaceCamera", null);
            Set(@"VariableMessage\ja", "StandbyTitle", null);
        }

        [Fact]
        public void AFreshInstallBuildsTheMessageTablesFromTheDefaults()
        {
            // A program's first start on an empty registry: a new AppDomain reads MONO_REGISTRY_PATH
            // afresh and starts with CommConst's tables unset, as the main app and 013 do.
            Get("Settings", "RegistrationVenderId");   // this domain keeps the shared registry
            string shared = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            string empty = Path.Combine(Path.GetTempPath(), "evreg_" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", empty);
            AppDomain domain = AppDomain.CreateDomain("fresh", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(StartAsTheProgramsDo);
                Assert.Equal(true, domain.GetData("empty"));
                // the standby screen's error code, a screen text and 013's branch number
                Assert.Equal("NON", domain.GetData("standbyCode"));
                Assert.False(string.IsNullOrEmpty((string)domain.GetData("text")));
                Assert.Equal("011", domain.GetData("branch"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", shared);
                AppDomain.Unload(domain);
                if (Directory.Exists(empty)) Directory.Delete(empty, true);
            }
        }

        static void StartAsTheProgramsDo()
        {
            AppDomain d = AppDomain.CurrentDomain;
            d.SetData("empty", Registry.LocalMachine.OpenSubKey(Root) == null);
            ReaderLog.startLog();
            CommConst.constInit();
            d.SetData("standbyCode", CommConst.MessageCode2ErrorCode[CommConst.DEF_ERROR_MESSAGE_CODE.NON]);
            d.SetData("text", CommConst.getErrorMessage(CommConst.DEF_ERROR_MESSAGE_CODE.CODE003));
            d.SetData("branch", CommConst.getOnshiAuthResCode2BranchNo(CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_1_MORE_TIME));
        }

        [Fact]
        public void TheFaceThresholdIsReadWhereTheAccuracyImportWritesIt()
        {
            // 013 imports the accuracy data (a .reg text) at init; the first commit's data sets
            // "FaceVerifyThresholdMax" = "1000" at the root key, and the face check reads it there.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Root)) key.SetValue("FaceVerifyThresholdMax", "1000");
            Assert.Equal("1000", Configure.DEF_FACE_VERIFY_THRESHOLD_MAX);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Root)) key.DeleteValue("FaceVerifyThresholdMax");
        }

        [Fact]
        public void ReaderLogWritesThroughTheShippedNLogConfig()
        {
            // The programs' output folder holds EvdeLio's NLog.config (copied with the reference);
            // it is loaded from the part itself so that another part's NLog.config in the test
            // output cannot stand in for it.
            var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(d.FullName, "010_EvdeLio"))) d = d.Parent;
            NLog.LogManager.Configuration = new XmlLoggingConfiguration(Path.Combine(d.FullName, "010_EvdeLio", "NLog.config"));
            ReaderLog.startLog();

            string info = "info-" + Guid.NewGuid().ToString("N");
            string error = "error-" + Guid.NewGuid().ToString("N");
            ReaderLog.Info("{0}", info);
            ReaderLog.Error(error);
            NLog.LogManager.Flush();

            string day = DateTime.Now.ToString("yyyy-MM-dd");
            string logDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            string general = File.ReadAllText(Path.Combine(logDir, "General_" + day + ".log"));
            string errors = File.ReadAllText(Path.Combine(logDir, "Error_" + day + ".log"));
            Assert.Contains(info, general);
            Assert.Contains(error, general);
            Assert.Contains(error, errors);
            Assert.DoesNotContain(info, errors);
        }

        [Fact]
        public void CachedSoundFeedsTheMixerAndAFadeOutStopsAtTheDataEnd()
        {
            // A 0.2 s mono 22.05 kHz file, as the sound files under ..\Audio may be.
            string file = Path.Combine(Path.GetTempPath(), "evsound_" + Guid.NewGuid().ToString("N") + ".wav");
            using (var writer = new WaveFileWriter(file, new WaveFormat(22050, 16, 1)))
            {
                short[] samples = Enumerable.Range(0, 4410).Select(i => (short)(i % 100 * 100)).ToArray();
                writer.WriteSamples(samples, 0, samples.Length);
            }
            try
            {
                var sound = new CachedSound(file);
                Assert.Equal(44100, sound.WaveFormat.SampleRate);
                Assert.Equal(2, sound.WaveFormat.Channels);
                Assert.InRange(sound.DurationMilliseconds, 190, 210);

                // SoundController's mixer takes the provider only when the formats match.
                var provider = new CachedSoundSampleProvider(sound);
                new MixingSampleProvider(WaveFormat.CreateIeeeFloatWaveFormat(44100, 2)).AddMixerInput(provider);

                // A fade-out longer than what is left ends at the data end.
                var buffer = new float[1000];
                provider.Read(buffer, 0, buffer.Length);
                provider.SetFadeOutEndPosition(5000);
                int total = 1000, read;
                while ((read = provider.Read(buffer, 0, buffer.Length)) > 0) total += read;
                Assert.Equal(sound.AudioData.Length, total);
                Assert.True(provider.IsFinished);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
