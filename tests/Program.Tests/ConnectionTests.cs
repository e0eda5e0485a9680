/*
 * Runs ConnectionProcess.exe under Mono as a child and plays the main application's end of its
 * named pipe. Start writes the Configure values the child reads, launches it, and waits until
 * createServerProcessComm connects. Ask sends a CommMessage, and Reply drains the queue that
 * ProcessConnector fills until a message with the wanted id arrives. Every drained message is kept
 * in received, including ones sent without a request, such as the eject notice. LibrarySettings or
 * DebugValues must run before Start because the child reads its settings when it starts. Dispose
 * kills the process tree and restores the static Configure values the tests changed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EvdeLio;
using Xunit;

namespace Program.Tests
{
    // ConnectionProcess (013) runs as the program itself under Xvfb; the test is the main app's end
    // of the pipe (ProcessConnector.createServerProcessComm, as 009 MainThread makes it). Settings
    // go through Configure into the registry that both processes read; the card reader is the
    // stubs/F5FR stand-in (a card lies on the reader unless $F5FR_DIR/<reader>.nocard exists).
    public class ConnectionTests : IDisposable
    {
        /// <summary>
        /// The event is passed to ProcessConnector together with queue. Reply waits on it between
        /// drains, but never longer than 200 ms at a time.
        /// </summary>
        readonly AutoResetEvent evt = new AutoResetEvent(false);
        readonly ConcurrentQueue<CommMessage> queue = new ConcurrentQueue<CommMessage>();
        /// <summary>
        /// The full history of dequeued messages. Reply uses it for its failure text, and one test
        /// counts a message id in it.
        /// </summary>
        readonly List<CommMessage> received = new List<CommMessage>();
        /// <summary>
        /// One folder per test instance. It holds the .nocard files, the JSON answer files and the
        /// Mono certificate stores, and it also serves as the child's XDG_CONFIG_HOME.
        /// </summary>
        readonly string cardDir = Path.Combine(Path.GetTempPath(), "f5fr_" + Path.GetRandomFileName());
        ProcessConnector server;
        Process proc;

        /// <summary>
        /// The starting pipe name is saved because Start overwrites the static, and Dispose puts it
        /// back.
        /// </summary>
        readonly string pipeName = Configure.DEF_FAREADER_PIPE_BASE_NAME;

        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own logging start and
        /// its own card folder.
        /// </summary>
        public ConnectionTests() { ReaderLog.startLog(); Directory.CreateDirectory(cardDir); }

        /// <summary>
        /// Climbs from the test output folder until a directory containing 013_ConnectionProcess is
        /// found, and reuses the configuration name. For example, .../bin/Debug/net48 yields
        /// .../013_ConnectionProcess/bin/Debug/net48/ConnectionProcess.exe.
        /// </summary>
        static string Exe()
        {
            var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            string config = d.Parent.Name;                  // bin/<config>/net48
            while (!Directory.Exists(Path.Combine(d.FullName, "013_ConnectionProcess"))) d = d.Parent;
            return Path.Combine(d.FullName, "013_ConnectionProcess", "bin", config, "net48", "ConnectionProcess.exe");
        }

        // Starts ConnectionProcess and waits until it has connected to this end of the pipe.
        void Start(bool debugMode)
        {
            // A random pipe name per start keeps concurrent or leftover pipes from colliding. Both
            // ends take the name from this one setting.
            Configure.DEF_FAREADER_PIPE_BASE_NAME = "cptest_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Configure.DEF_LOGIN_ID = "F0000001";
            Configure.DEF_CARD_READER_NAME = "Reader1";
            Configure.ONSHI_AUTH_DEBUG_MODE = debugMode ? 1 : 0;
            Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST = 0xFFFFFFFF;
            // The working directory is the executable's own folder, so files the child opens by
            // relative path resolve there.
            var psi = new ProcessStartInfo(Tool.Mono, "\"" + Exe() + "\"") { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(Exe()) };
            psi.EnvironmentVariables["DISPLAY"] = Tool.Display;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            // Points the card module at this test's folder, so only this test's .nocard files
            // affect the child.
            psi.EnvironmentVariables["F5FR_DIR"] = cardDir;
            psi.EnvironmentVariables["F5FR_READERS"] = "Reader1;Pair1";   // the readers connected (winscard stand-in)
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = cardDir;   // %APPDATA%: the library's OQS-Auth settings
            proc = Process.Start(psi);
            // The connector is created after the child starts. createServerProcessComm blocks
            // until the client connects, so it runs on a task with a 60 s limit.
            server = new ProcessConnector(evt, queue);
            Task<int> connect = Task.Run(() => server.createServerProcessComm(Configure.DEF_FAREADER_PIPE_BASE_NAME, true));
            // When the child has already died, the failure text includes its exit code.
            Assert.True(connect.Wait(60000), "ConnectionProcess did not connect" + (proc.HasExited ? "; it ended with " + proc.ExitCode : ""));
            Assert.Equal(0, connect.Result);
        }

        // Sends a request and returns the first message with the reply id.
        CommMessage Ask(CommMessage request, uint replyId)
        {
            server.sendProcessMsg(request);
            return Reply(replyId);
        }

        /// <summary>
        /// Every queued message is drained into received, and the first one whose id matches is
        /// returned. Messages queued behind it stay in the queue for the next call. Once the
        /// deadline has passed with no match, the assertion lists every id seen so far.
        /// </summary>
        CommMessage Reply(uint replyId, int timeoutMs = 30000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (true)
            {
                CommMessage msg;
                while (queue.TryDequeue(out msg))
                {
                    received.Add(msg);
                    if (msg.head.messageID == replyId) return msg;
                }
                Assert.True(DateTime.Now < end, "no reply " + replyId + "; got " + string.Join(",", received.ConvertAll(m => m.head.messageID)));
                evt.WaitOne(200);
            }
        }

        /// <summary>
        /// A message with only a header, for requests that carry no body.
        /// </summary>
        static CommMessage Head(uint id) { var m = new CommMessage(); m.setMsgHead(id); return m; }

        /// <summary>
        /// Reads msgBody back as the response struct T.
        /// </summary>
        static T Body<T>(CommMessage msg) => CommMessage.LoadFromBinaryMemory<T>(msg.msgBody);

        /// <summary>
        /// Descendants are killed before proc because their list is read from proc's /proc entry,
        /// which is gone once proc has exited. The finally block restores the Configure statics and
        /// deletes the folder even if a kill throws.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (proc != null && !proc.HasExited)
                {
                    foreach (int pid in Children(proc.Id)) { try { Process.GetProcessById(pid).Kill(); } catch { } }
                    try { proc.Kill(); } catch { }
                }
                server?.closeConnectProcess();
            }
            finally
            {
                Directory.Delete(cardDir, true);
                Configure.DEF_FAREADER_PIPE_BASE_NAME = pipeName;
                Configure.ONSHI_AUTH_DEBUG_MODE = 0;
                Configure.DEF_PAIR_CARDREADER_DEVICE_NAME = "";
                Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NULL = 0;
            }
        }

        /// <summary>
        /// Reads the Linux procfs children list of the process's main thread and recurses, yielding
        /// grandchildren before their parent. If the file is missing, for example after the process
        /// has exited, nothing is yielded.
        /// </summary>
        static IEnumerable<int> Children(int pid)
        {
            string f = "/proc/" + pid + "/task/" + pid + "/children";
            if (!File.Exists(f)) yield break;
            foreach (string s in File.ReadAllText(f).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int c = int.Parse(s);
                foreach (int g in Children(c)) yield return g;
                yield return c;
            }
        }

        // The library's settings: vendor id, its accuracy data (a .reg text, imported by REG IMPORT) and
        // the institution's client certificate, valid and trusted in Mono's user stores under %APPDATA%.
        void LibrarySettings()
        {
            // Creates a self-signed certificate valid for 30 days and discards the private key.
            // The DER copy goes into the My store, and the PEM copy goes into the Trust folder
            // under its OpenSSL subject-hash name with a .0 suffix. WaitForExit ensures the files
            // exist before the child starts.
            Process.Start("sh", "-c \"cd '" + cardDir + "' && mkdir -p .mono/certs/My .mono/new-certs/Trust && openssl req -x509 -newkey rsa:2048 -nodes -days 30" +
                " -subj /CN=aaon-shikaku -keyout /dev/null -out c.pem 2>/dev/null && openssl x509 -in c.pem -outform DER -out .mono/certs/My/c.cer" +
                " && cp c.pem .mono/new-certs/Trust/$(openssl x509 -in c.pem -noout -hash).0\"").WaitForExit();
            // The vendor id also names the accuracy file written below, V1_accuracy.ini.
            Configure.DEF_REGISTRATION_VENDER_ID = "V1";
            Directory.CreateDirectory(Path.Combine(cardDir, "OQS-Auth"));
            // .reg dword values are hexadecimal, so 00000046 is read back as 70 in the test that
            // checks Threshold.
            string reg = "Windows Registry Editor Version 5.00\r\n\r\n[HKEY_LOCAL_MACHINE\\" + Configure.DEF_REG_ROOT + "\\Accuracy]\r\n\"Threshold\"=dword:00000046\r\n";
            // The accuracy entry holds the whole .reg text base64-encoded.
            File.WriteAllText(Path.Combine(cardDir, "OQS-Auth", "V1_accuracy.ini"),
                "[Accuracy]\naccuracy=" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(reg)) + "\n");
        }

        /// <summary>
        /// Returns the full path, because the debug settings below take file paths.
        /// </summary>
        string Write(string name, string text) { string f = Path.Combine(cardDir, name); File.WriteAllText(f, text); return f; }

        // Values that stand in for the library when ONSHI_AUTH_DEBUG_MODE is set.
        void DebugValues()
        {
            Configure.DEF_ONSHI_AUTH_DEBUG_GETVERSION_RESULT = 0;
            // The version value is given to the child unchanged. The init response is the place
            // where it would matter.
            Configure.DEF_GET_FACEAUTH_VERSION = 5000000;
            Configure.ONSHI_AUTH_DEBUG_INITIALIZEASYNC_RESULT = 0;
            Configure.ONSHI_AUTH_DEBUG_GETACCURACYFILE_RESULT = 0;
            Configure.ONSHI_AUTH_DEBUG_GETACCURACYFILE_ACCURDATA = new List<string> { "Windows Registry Editor Version 5.00" };
            Configure.ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_RESULT = 0;
            Configure.ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_NULL = 0;
            // Supplies pharmDispFlg true, healthDispFlg false and cisUsageFlg true, which
            // DebugModeAnswersFromConfigureValues expects in the init response.
            Configure.ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_INFO = "{\"DiseasesDispFlg\":true,\"HealthDispFlg\":false,\"PharmDispFlg\":true,\"DiagnosisDispFlg\":false,\"IssuanceFormDispFlg\":true,\"ReceptionDispFlg\":false,\"OperationDispFlg\":true,\"CISUsageFlg\":true,\"SPUsageFlg\":true,\"PasscodeSetFlg\":false}";
            Configure.DEF_ONSHI_AUTH_DEBUG_GETMEDICAL_CODE_RESULT = 0;
            // Checked as medicalCode 3u in the init response.
            Configure.DEF_GET_POINT_TABLE_CODE = "3";
            Configure.DEF_ONSHI_AUTH_DEBUG_GETCERTIFICATE_EXPIRY_RESULT = 0;
            Configure.ONSHI_AUTH_DEBUG_CHECKCARD_RESULT = 0;
            // Comes back as cardPINTrialCount 2 on the card check.
            Configure.ONSHI_AUTH_DEBUG_GETREMAININGPININPUTS_REMAINNUMBER = 2;
            Configure.ONSHI_AUTH_DEBUG_PINAUTHASYNC_RESULT = 0;
            // Expected as the PIN response's identifier.
            Configure.ONSHI_AUTH_DEBUG_PINAUTHASYNC_INSURANCEID = "INS-PIN";
            Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO = "True";
            // The entry's expired value of 1 is expected as expireKbn 1 in the PIN response.
            Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_INFO_PATH = Write("p.json", "{\"prescriptionList\":[{\"id\":\"P1\",\"date\":\"20260101\",\"medicalInstitutionName\":\"A\",\"subject\":\"s\",\"expired\":1}]}");
            Configure.DEF_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO2_PATH = Write("s.json", "{\"medicalExpenseSubsidyList\":[{\"id\":\"S1\",\"name\":\"n\",\"shortenedName\":\"sn\"}]}");
            // Although its name has no _PATH suffix, this setting is also given a file path, and
            // the test of a failed task rewrites this file.
            Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_INFO = Write("r.json", "{\"referralList\":[{\"id\":\"R1\",\"date\":\"20260102\",\"medicalInstitutionName\":\"B\",\"subject\":\"t\"}]}");
            // Expected as inheritanceFlg true, healthConsFlg true and pharmConsFlg false in the
            // PIN response.
            Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_INFO = "{\"inheritanceFlg\":true,\"healthConsFlg\":true,\"pharmConsFlg\":false,\"diagnosisInfoConsFlg\":true,\"operationInfoConsFlg\":false}";
            Configure.ONSHI_AUTH_DEBUG_RECORDINSURANCEASYNC_RESULT = 0x81000005;   // network error
            // Reflection sets every writable static property whose name contains DEBUG and ends in
            // DELAYTIME to 1, converted to that property's type.
            foreach (var p in typeof(Configure).GetProperties())
                if (p.Name.Contains("DEBUG") && p.Name.EndsWith("DELAYTIME") && p.CanWrite) p.SetValue(null, Convert.ChangeType(1, p.PropertyType));
        }

        /// <summary>
        /// There is one setMsgBody overload per body struct. A generic T cannot choose an overload
        /// at compile time, so the overload is looked up by reflection using T's runtime type.
        /// </summary>
        CommMessage Ask<T>(T body, uint replyId) where T : struct
        {
            var m = new CommMessage();
            typeof(CommMessage).GetMethod("setMsgBody", new[] { typeof(T) }).Invoke(m, new object[] { body });
            return Ask(m, replyId);
        }

        /// <summary>
        /// An exit request is answered with a message of id DEF_MSGID_EXIT_PEOCESS_REQ whose body
        /// is msgExitAppMsgRes. After that answer, the child must end within 20 s.
        /// </summary>
        void Exit()
        {
            var exit = Body<msgExitAppMsgRes>(Ask(Head(CommMessage.DEF_MSGID_EXIT_APP_REQ), CommMessage.DEF_MSGID_EXIT_PEOCESS_REQ));
            Assert.Equal(0, exit.result);
            Assert.True(proc.WaitForExit(20000), "ConnectionProcess did not end");
        }

        // Job 1 and the library path of init (E00), mode inquiry (E09) and exit (E10).
        [Fact]
        public void StartsConnectsInitializesAndExits()
        {
            // The certificate, vendor id and accuracy file must exist before the child starts and
            // reads them.
            LibrarySettings();
            Start(debugMode: false);
            var init = Body<msgInitMsgRes>(Ask(Head(CommMessage.DEF_MSGID_INIT_REQ), CommMessage.DEF_MSGID_INIT_RES));
            Assert.Equal(0u, init.msgBodyInitRsp);
            Assert.Equal(CommConst.ThreadID.CONNECTION_THREAD, init.threadID);
            // The child's REG IMPORT wrote the Threshold value into the registry that both
            // processes read.
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Configure.DEF_REG_ROOT + "\\Accuracy"))
                Assert.Equal(70, key.GetValue("Threshold"));
            var mode = Body<msgCheckModeMsgRes>(Ask(Head(CommMessage.DEF_MSGID_CHECK_MODE_REQ), CommMessage.DEF_MSGID_CHECK_MODE_RES));
            Assert.Equal(CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS, mode.errorCode);
            Exit();
        }

        // Card check and eject polling (E01), face picture (E02), PIN with the information chain
        // (E04), no-PIN (E03), first link (E07), record insurance (E08), passcode (E16), reader list
        // (E11), stop monitoring (E06) and abort (E17) through OnshiAuthApi and the card stand-in.
        [Fact]
        public void CardRequestsAreAnsweredThroughTheLibrary()
        {
            LibrarySettings();
            Start(debugMode: false);
            Ask(Head(CommMessage.DEF_MSGID_INIT_REQ), CommMessage.DEF_MSGID_INIT_RES);
            // No Reader1.nocard file exists yet, so the card is reported present.
            var card = Body<msgICCardCheckMsgRes>(Ask(Head(CommMessage.DEF_MSGID_ICCARD_CHECK_REQ), CommMessage.DEF_MSGID_ICCARD_CHECK_RES));
            Assert.Equal((CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS, 1), (card.retCode, card.cardExist));
            // This collation number is accepted, while 654321 in the last test is refused.
            var face = Body<msgGetFacePictMsgRes>(Ask(new msgGetFacePictMsgReq { collationNumber = "123456" }, CommMessage.DEF_MSGID_GET_FACE_PICT_RES));
            Assert.Equal((0, 32, 40), (face.pictResult, face.facePict.Width, face.facePict.Height));
            // A 3-digit PIN is refused as a parameter error, and the session is still usable for
            // the next request.
            var badPin = Body<msgPINAuthMsgRes>(Ask(new msgPINAuthMsgReq { inputPin = "123" }, CommMessage.DEF_MSGID_PIN_AUTH_RES));
            Assert.Equal(CommConst.DEF_CONNECTION_RESULT_CODE.PARAMETER_ERROR, badPin.retCode);
            var pin = Body<msgPINAuthMsgRes>(Ask(new msgPINAuthMsgReq { inputPin = "1234", prescriptionExecutionFlg = true }, CommMessage.DEF_MSGID_PIN_AUTH_RES));
            Assert.Equal(CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS, pin.retCode);
            Assert.False(string.IsNullOrEmpty(pin.identifier));
            Assert.False(string.IsNullOrEmpty(pin.name));
            Assert.NotNull(pin.prescriptions);
            // The no-PIN request must identify the same person as the PIN request before it.
            var noPin = Body<msgNoPINAuthMsgRes>(Ask(new msgNoPINAuthMsgReq(), CommMessage.DEF_MSGID_NOPIN_AUTH_RES));
            Assert.Equal(pin.identifier, noPin.identifier);
            var first = Body<msgFirstRegistrationMsgRes>(Ask(Head(CommMessage.DEF_MSGID_NO_PIN_AUTH_FIRST_REQ), CommMessage.DEF_MSGID_FIRST_REGISTRATION_RES));
            Assert.Equal(CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS, first.errorCode);
            // recorded as the main app does after a face check (also the stop below)
            var rec = Body<msgRecordInsuranceAsyncRes>(Ask(new msgRecordInsuranceAsyncReq { prescriptionIssuanceForm = "1", bioAuthResult = true }, CommMessage.DEF_MSGID_RECORD_INSURANCE_ASYNC_RES));
            Assert.Equal(CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS, rec.errorCode);
            var list = Body<msgCardReaderListMsgRes>(Ask(Head(CommMessage.DEF_MSGID_CARDREADER_CONNECTION_REQ), CommMessage.DEF_MSGID_CARDREADER_CONNECT_RES));
            Assert.Equal(CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS, list.retCode);
            File.WriteAllText(Path.Combine(cardDir, "OQS-Auth", "OqsAuth.ini"), "[AWS]\nUSERNAME=staff01\n");   // the staff account
            var pass = Body<msgPasscodeVerificationMsgRes>(Ask(new msgPasscodeVerificationMsgReq { inputPin = "9999" }, CommMessage.DEF_MSGID_PASSCODE_VERIFY_RES));
            Assert.Equal(CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS, pass.retcode);
            // the card is checked again, then taken off the reader: the poll reports it
            Ask(Head(CommMessage.DEF_MSGID_ICCARD_CHECK_REQ), CommMessage.DEF_MSGID_ICCARD_CHECK_RES);
            // Creating the file removes the card from Reader1, and the child's eject polling
            // should notice.
            System.IO.File.WriteAllText(Path.Combine(cardDir, "Reader1.nocard"), "");
            // The child sends the eject notice on its own, so the test only waits for it and sends
            // nothing.
            Reply(CommMessage.DEF_MSGID_EJECT_REQ);
            Ask(new msgStopMonitoringMsgReq { bioAuthResultFlg = true }, CommMessage.DEF_MSGID_STOP_MONITORING_CARD_RES);
            // The abort request is answered with the stop-monitoring response id, not a separate
            // one.
            var abort = Body<msgStopMonitoringMsgRes>(Ask(Head(CommMessage.DEF_MSGID_ABORT_ICCARD_CHECK_REQ), CommMessage.DEF_MSGID_STOP_MONITORING_CARD_RES));
            Assert.Equal(CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS, abort.errorCode);
            // Counts across every message received, so a second first-registration response would
            // fail the test.
            Assert.Single(received, m => m.head.messageID == CommMessage.DEF_MSGID_FIRST_REGISTRATION_RES);
            Exit();
        }

        // Staff visual check (E05): the library's delegate session answers the patient's name.
        [Fact]
        public void VisualCheckAnswersANameThroughTheLibrary()
        {
            LibrarySettings();
            Start(debugMode: false);
            Ask(Head(CommMessage.DEF_MSGID_INIT_REQ), CommMessage.DEF_MSGID_INIT_RES);
            Ask(Head(CommMessage.DEF_MSGID_ICCARD_CHECK_REQ), CommMessage.DEF_MSGID_ICCARD_CHECK_RES);
            // The visual check follows a card check, and it must return success with the card
            // holder's name.
            var check = Body<msgVisuallyCheckMsgRes>(Ask(new msgVisuallyCheckMsgReq(), CommMessage.DEF_MSGID_VISUALLY_CHECK_RES));
            Assert.Equal((CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS, "保険　太郎"), (check.retCode, check.name));
            Exit();
        }

        // The reader list (E11) holds the pair reader named in the settings: the state is S_02, where
        // the smartphone requests are answered: present (E12), PIN (E13), biometric (E14), left
        // behind (E18) and end (E15), through OnshiAuthApi and the stand-ins, or Configure's values.
        [Theory, InlineData(false), InlineData(true)]
        public void SmartphoneRequestsAreAnsweredAfterPairing(bool debugMode)
        {
            // The same flow runs against the library, or against Configure's debug values when
            // debugMode is set.
            if (debugMode) DebugValues(); else LibrarySettings();
            Configure.DEF_PAIR_CARDREADER_DEVICE_NAME = "Pair1";
            // These zero results, and the values set on the next lines, are the answers used in
            // debug mode.
            Configure.DEF_ONSHI_AUTH_DEBUG_CHECKSP_RESULT = Configure.ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_RESULT = Configure.ONSHI_AUTH_DEBUG_BIOAUTHASYNCSP_RESULT = 0;
            Configure.ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_INSURANCEID = Configure.ONSHI_AUTH_DEBUG_BIOAUTHASYNCSP_INSURANCEID = "INS-SP";
            Configure.ONSHI_AUTH_DEBUG_CHECKSPEJECT_RESULT = Configure.DEF_ONSHI_AUTH_DEBUG_ENDCHECKSP_RESULT = 0;
            Start(debugMode);
            // Naming a pair reader in the settings makes the init response report pairing as set.
            Assert.True(Body<msgInitMsgRes>(Ask(Head(CommMessage.DEF_MSGID_INIT_REQ), CommMessage.DEF_MSGID_INIT_RES)).pairingSetFlg);
            var list = Body<msgCardReaderListMsgRes>(Ask(Head(CommMessage.DEF_MSGID_CARDREADER_CONNECTION_REQ), CommMessage.DEF_MSGID_CARDREADER_CONNECT_RES));
            // isConnect reports that the pair reader is connected.
            Assert.Equal((CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS, true), (list.retCode, list.isConnect));
            var sp = Body<msgSPExistsMsgRes>(Ask(new msgSPExistsMsgReq { authType = 1 }, CommMessage.DEF_MSGID_SP_EXIST_RES));
            Assert.Equal(CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS, sp.retCode);
            var pin = Body<msgSPInputPINMsgRes>(Ask(new msgSPPINAuthMsgReq { inputPin = "1234" }, CommMessage.DEF_MSGID_SP_PIN_AUTH_RES));
            Assert.Equal(CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS, pin.retCode);
            Assert.False(string.IsNullOrEmpty(pin.identifier));
            var bio = Body<msgSPBioAuthMsgRes>(Ask(new msgSPBioAuthMsgReq(), CommMessage.DEF_MSGID_SP_BIO_AUTH_RES));
            // Biometric authentication must identify the same person as the smartphone PIN.
            Assert.Equal((CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS, pin.identifier), (bio.retCode, bio.identifier));
            var left = Body<msgSPLeftBehindMsgRes>(Ask(Head(CommMessage.DEF_MSGID_SP_LEFT_BEHIND_REQ), CommMessage.DEF_MSGID_SP_LEFT_BEHIND_RES));
            // isSPEject false reports that the smartphone is still on the reader.
            Assert.Equal((CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS, false), (left.retCode, left.isSPEject));
            Ask(Head(CommMessage.DEF_MSGID_STOP_MONITORING_SP_REQ), CommMessage.DEF_MSGID_STOP_MONITORING_SP_RES);
            // back at standby (mode check, 009 F0664), the next card is checked again
            Ask(Head(CommMessage.DEF_MSGID_CHECK_MODE_REQ), CommMessage.DEF_MSGID_CHECK_MODE_RES);
            // A card check after the mode check shows the card flow is open again.
            Ask(Head(CommMessage.DEF_MSGID_ICCARD_CHECK_REQ), CommMessage.DEF_MSGID_ICCARD_CHECK_RES);
            Exit();
        }

        // With ONSHI_AUTH_DEBUG_MODE set, init, card check, PIN authentication and record insurance
        // are answered from Configure's values and test files.
        [Fact]
        public void DebugModeAnswersFromConfigureValues()
        {
            DebugValues();
            Start(debugMode: true);
            var init = Body<msgInitMsgRes>(Ask(Head(CommMessage.DEF_MSGID_INIT_REQ), CommMessage.DEF_MSGID_INIT_RES));
            // Traced from DebugValues: medicalCode comes from "3", and the three flags come from
            // the display-control JSON.
            Assert.Equal((0u, 3u, true, false, true), (init.msgBodyInitRsp, init.medicalCode, init.pharmDispFlg, init.healthDispFlg, init.cisUsageFlg));
            var card = Body<msgICCardCheckMsgRes>(Ask(Head(CommMessage.DEF_MSGID_ICCARD_CHECK_REQ), CommMessage.DEF_MSGID_ICCARD_CHECK_RES));
            Assert.Equal(2, card.cardPINTrialCount);
            var pin = Body<msgPINAuthMsgRes>(Ask(new msgPINAuthMsgReq { inputPin = "1234", prescriptionExecutionFlg = true, cisUsageFlg = true }, CommMessage.DEF_MSGID_PIN_AUTH_RES));
            Assert.Equal(("INS-PIN", "P1", 1, "S1", "R1"), (pin.identifier, pin.prescriptions[0].id, pin.prescriptions[0].expireKbn, pin.medicalExpenseSubsidyList[0].subsidyID, pin.referrals[0].id));
            Assert.Equal((true, true, false), (pin.inheritanceFlg, pin.healthConsFlg, pin.pharmConsFlg));
            var rec = Body<msgRecordInsuranceAsyncRes>(Ask(new msgRecordInsuranceAsyncReq(), CommMessage.DEF_MSGID_RECORD_INSURANCE_ASYNC_RES));
            // The record's error result is reported as CONNECT_ERROR.
            Assert.Equal(CommConst.DEF_CONNECTION_RESULT_CODE.CONNECT_ERROR, rec.errorCode);
            // the identifier is used up: a second record has none and gets the general error
            var err = Body<msgErrorMsgReq>(Ask(new msgRecordInsuranceAsyncReq(), CommMessage.DEF_MSGID_ERROR_REQ));
            // The general error message names the connection thread as its sender.
            Assert.Equal(CommConst.ThreadID.CONNECTION_THREAD, err.threadID);
            Exit();
        }

        // A referral list that comes back null (E04, E03): the task fails, the main app gets the
        // general error, and the next request is answered.
        [Fact]
        public void AFailedAuthenticationTaskAnswersTheGeneralError()
        {
            DebugValues();
            // The no-PIN request below is answered from these debug values.
            Configure.ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_RESULT = 0;
            Configure.ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_INSURANCEID = "INS-NOPIN";
            // Overwrites the referral file whose path DebugValues already stored, so the referral
            // list comes back null.
            Write("r.json", "{\"referralList\":null}");
            Start(debugMode: true);
            Ask(Head(CommMessage.DEF_MSGID_INIT_REQ), CommMessage.DEF_MSGID_INIT_RES);
            Ask(Head(CommMessage.DEF_MSGID_ICCARD_CHECK_REQ), CommMessage.DEF_MSGID_ICCARD_CHECK_RES);
            // With cisUsageFlg set, the PIN request gets the general error, not a PIN response.
            Ask(new msgPINAuthMsgReq { inputPin = "1234", cisUsageFlg = true }, CommMessage.DEF_MSGID_ERROR_REQ);
            Ask(new msgNoPINAuthMsgReq { cisUsageFlg = true }, CommMessage.DEF_MSGID_ERROR_REQ);
            // Without cisUsageFlg, the same PIN request succeeds, so the process still serves
            // requests after the failed tasks.
            var pin = Body<msgPINAuthMsgRes>(Ask(new msgPINAuthMsgReq { inputPin = "1234" }, CommMessage.DEF_MSGID_PIN_AUTH_RES));
            Assert.Equal(("INS-PIN", CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS), (pin.identifier, pin.retCode));
            Exit();
        }

        // A card whose kanji-name field is blank: the name comes back null with code 0 and is sent
        // empty, with the smartphone PIN (E13) and the card PIN (E04).
        [Fact]
        public void ABlankCardNameIsSentEmpty()
        {
            DebugValues();
            Configure.DEF_PAIR_CARDREADER_DEVICE_NAME = "Pair1";
            Configure.ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_RESULT = 0;
            Configure.ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_INSURANCEID = "INS-SP";
            Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_RESULT = 0;
            // Makes the insured person's name come back null with result 0.
            Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NULL = 1;
            Start(debugMode: true);
            Ask(Head(CommMessage.DEF_MSGID_INIT_REQ), CommMessage.DEF_MSGID_INIT_RES);
            Ask(Head(CommMessage.DEF_MSGID_CARDREADER_CONNECTION_REQ), CommMessage.DEF_MSGID_CARDREADER_CONNECT_RES);
            var sp = Body<msgSPInputPINMsgRes>(Ask(new msgSPPINAuthMsgReq { inputPin = "1234" }, CommMessage.DEF_MSGID_SP_PIN_AUTH_RES));
            // The null name is sent as an empty string in the smartphone PIN response.
            Assert.Equal((CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS, "INS-SP", ""), (sp.retCode, sp.identifier, sp.name));
            // The mode check returns to standby, so a card check and card PIN request can follow.
            Ask(Head(CommMessage.DEF_MSGID_CHECK_MODE_REQ), CommMessage.DEF_MSGID_CHECK_MODE_RES);
            Ask(Head(CommMessage.DEF_MSGID_ICCARD_CHECK_REQ), CommMessage.DEF_MSGID_ICCARD_CHECK_RES);
            var pin = Body<msgPINAuthMsgRes>(Ask(new msgPINAuthMsgReq { inputPin = "1234" }, CommMessage.DEF_MSGID_PIN_AUTH_RES));
            Assert.Equal((CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS, "INS-PIN", ""), (pin.retCode, pin.identifier, pin.name));
            Exit();
        }

        // An unhandled exception on a thread other than Main, which owns the single-instance mutex,
        // is logged (the log set-up that ships with the program).
        [Fact]
        public void AnUnhandledExceptionOffTheMainThreadIsLogged()
        {
            // The shipped NLog.config is loaded so that the Error log file is written the way the
            // program writes it.
            NLog.LogManager.Configuration = new NLog.Config.XmlLoggingConfiguration(Path.Combine(Path.GetDirectoryName(Exe()), "NLog.config"));
            ReaderLog.startLog();
            // Loads ConnectionProcess into the test process so that its private static handler can
            // be called by reflection.
            var program = System.Reflection.Assembly.LoadFrom(Exe()).GetType("ConnectionProcess.Program");
            var flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
            string marker = "unhandled-" + Guid.NewGuid().ToString("N");
            // The test thread owns the mutex, and the handler runs on a different thread that does
            // not, as for an exception raised off Main.
            using (var mutex = new Mutex(true))
            {
                program.GetField("m_sysMutex", flags).SetValue(null, mutex);
                var worker = new Thread(() => program.GetMethod("CurrentDomain_UnhandledException", flags)
                    .Invoke(null, new object[] { null, new UnhandledExceptionEventArgs(new InvalidOperationException(marker), true) }));
                worker.Start();
                // The handler must return within 10 s, even though its thread does not own the
                // mutex.
                Assert.True(worker.Join(10000));
                // Only the owning thread can release the mutex, so the release happens here on the
                // test thread.
                mutex.ReleaseMutex();
            }
            // The flush is needed so buffered log entries reach the file before it is read.
            NLog.LogManager.Flush();
            // The file name includes today's date, so the log file read here is the one for the
            // current day.
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "Error_" + DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            Assert.Contains(marker, File.ReadAllText(log));
        }

        // A wrong collation number (E02): the card answers a code of the group that 009 F0205
        // retries (RES_PICT_*, which 013 F0103 fetches verification number B for).
        [Fact]
        public void WrongCollationNumberAnswersACodeThatTheMainAppRetries()
        {
            LibrarySettings();
            Start(debugMode: false);
            Ask(Head(CommMessage.DEF_MSGID_INIT_REQ), CommMessage.DEF_MSGID_INIT_RES);
            Ask(Head(CommMessage.DEF_MSGID_ICCARD_CHECK_REQ), CommMessage.DEF_MSGID_ICCARD_CHECK_RES);
            var face = Body<msgGetFacePictMsgRes>(Ask(new msgGetFacePictMsgReq { collationNumber = "654321" }, CommMessage.DEF_MSGID_GET_FACE_PICT_RES));
            // The raw pictResult is cast to the result enum, and no picture is returned with it.
            Assert.Equal((CommConst.DEF_CONNECTION_RESULT_CODE.RES_PICT_BRIGHTNESS_ERROR, null), ((CommConst.DEF_CONNECTION_RESULT_CODE)face.pictResult, face.facePict));
            Exit();
        }
    }
}
