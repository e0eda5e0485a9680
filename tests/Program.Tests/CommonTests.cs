/*
 * Tests that run the NoPinCard and PinCard programs as child processes and call OnshiAuthApi and
 * OnshiAuthMainTask inside the test process. Start launches a program under Mono with its own
 * empty F5FR_DIR. Ask writes one framed request and reads one framed answer, and it relies on Read
 * to collect exactly the bytes the frame promises. Tlv builds the nested tagged values that phase
 * 2 carries. The OnshiAuthApi tests call InitializeAsync before anything else, end with
 * FinalizeAsync, and delete any "<reader>.nocard" file they created so later tests find a card.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using OnshiAuth;
using Xunit;

namespace Program.Tests
{
    // 008: NoPinCard.exe and PinCard.exe run as the programs themselves (4-byte length + JSON on
    // stdin/stdout) against the card stand-ins of stubs/F5FR; OnshiAuthApi is called as 013 calls it.
    public class CommonTests
    {
        /// <summary>
        /// The program runs from the test output folder. All three standard streams are redirected,
        /// so stdin and stdout carry the protocol and stderr is read separately. Each process gets
        /// a fresh random folder name, so "&lt;reader&gt;.nocard" files from other tests never
        /// reach it.
        /// </summary>
        static Process Start(string exe)
        {
            var psi = new ProcessStartInfo(Tool.Mono, "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\"")
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            // An empty folder: no "<reader>.nocard" file, so a card lies on every reader.
            psi.EnvironmentVariables["F5FR_DIR"] = Path.Combine(Path.GetTempPath(), "f5fr_" + Path.GetRandomFileName());
            var p = Process.Start(psi);
            // Stderr is read asynchronously and discarded. If nothing drained it, a child that
            // writes enough diagnostics could block on a full pipe and never answer.
            p.ErrorDataReceived += (s, e) => { };
            p.BeginErrorReadLine();
            return p;
        }

        /// <summary>
        /// A frame is a 4-byte length in BitConverter's byte order followed by that many UTF-8
        /// bytes. For example, "{}" goes out as 02 00 00 00 7B 7D on a little-endian machine. The
        /// answer is parsed by JavaScriptSerializer into nested dictionaries, and the dynamic
        /// return lets tests index it as phase1["text"]["status"].
        /// </summary>
        static dynamic Ask(Process p, string json)
        {
            var body = Encoding.UTF8.GetBytes(json);
            p.StandardInput.BaseStream.Write(BitConverter.GetBytes(body.Length), 0, 4);
            p.StandardInput.BaseStream.Write(body, 0, body.Length);
            // Without the flush, the request could stay buffered in the test process while Read
            // waits for an answer, and the test would hang until its timeout.
            p.StandardInput.BaseStream.Flush();
            // The array is allocated only to hold the announced length for the second Read.
            var answer = new byte[BitConverter.ToInt32(Read(p, 4), 0)];
            return new JavaScriptSerializer().DeserializeObject(Encoding.UTF8.GetString(Read(p, answer.Length)));
        }

        /// <summary>
        /// A single ReadAsync may return fewer bytes than asked, so the loop advances n by each
        /// count r until length bytes have arrived. Each read may take up to 30 s. A result of 0
        /// means the child closed stdout, and the test fails there instead of looping forever.
        /// </summary>
        static byte[] Read(Process p, int length)
        {
            var buffer = new byte[length];
            for (int n = 0, r; n < length; n += r)
            {
                var read = p.StandardOutput.BaseStream.ReadAsync(buffer, n, length - n);
                Assert.True(read.Wait(30000), "no answer");
                Assert.True((r = read.Result) > 0, "output ended");
            }
            return buffer;
        }

        /// <summary>
        /// The tag is written as two bytes, high byte first. The length uses one byte below 0x80,
        /// 0x81 plus one byte below 0x100, and otherwise 0x82 plus two big-endian bytes. For
        /// example, a 200-byte value gets 81 C8 and a 307-byte value gets 82 01 33.
        /// </summary>
        static byte[] Tlv(int tag, byte[] value)
        {
            var length = value.Length < 0x80 ? new[] { (byte)value.Length }
                : value.Length < 0x100 ? new byte[] { 0x81, (byte)value.Length } : new byte[] { 0x82, (byte)(value.Length >> 8), (byte)value.Length };
            return new[] { (byte)(tag >> 8), (byte)tag }.Concat(length).Concat(value).ToArray();
        }

        /// <summary>
        /// Traced: Part1 is 2+1+100 = 103 bytes and Part2 is 2+2+200 = 204 bytes. Their 307 bytes
        /// get the header 7F 21 82 01 33, giving 312 bytes in all.
        /// </summary>
        [Fact]
        public void NoPinCardAnswersThePhasesWithTheCardsCertificate()
        {
            // The top length takes two bytes while Part1's takes one, so Part2 is found only when
            // each header is counted with its own size.
            var exhl = Tlv(0x7F21, Tlv(0x5F4E, new byte[100]).Concat(Tlv(0x5F37, new byte[200])).ToArray());
            // Disposing the process only releases the handle. The test ends the child itself by
            // closing stdin at the end.
            using (var p = Start("NoPinCard.exe"))
            {
                var phase1 = Ask(p, "{\"type\":\"REQUEST_NOPIN_PHASE1\",\"text\":{}}");
                Assert.Equal("success", phase1["text"]["status"]);
                // The tagged bytes travel base64-encoded in extauthnum.
                var phase2 = Ask(p, "{\"type\":\"REQUEST_NOPIN_PHASE2\",\"text\":{\"extauthnum\":\"" + Convert.ToBase64String(exhl) + "\"}}");
                Assert.Equal("RESPONSE_NOPIN_PHASE2", phase2["type"]);
                Assert.Equal("00000000", phase2["text"]["errorcode"]);
                Assert.NotEmpty(Convert.FromBase64String(phase2["text"]["challenge1"]));
                // Phase 3 runs on the authentication that phase 2 opened.
                var phase3 = Ask(p, "{\"type\":\"REQUEST_NOPIN_PHASE3\",\"text\":{\"signature1\":\"AQID\",\"challenge2\":\"BAUG\"}}");
                Assert.Equal("00000000", phase3["text"]["errorcode"]);
                // The certificate comes back base64-encoded as DER, and its subject names the card
                // module.
                Assert.Contains("F5FR", new X509Certificate2(Convert.FromBase64String(phase3["text"]["certificate"])).Subject);
                // End of input on stdin is what lets the program leave its read loop, so
                // WaitForExit can succeed.
                p.StandardInput.Close();
                Assert.True(p.WaitForExit(30000));
            }
        }

        // A pipe hands a message larger than its buffer over in several reads, as ReadFile does on Windows.
        class PipeInPieces : Common.WindowsApi
        {
            /// <summary>
            /// The stream supplies a 4-byte length prefix followed by the body, exactly as the
            /// framing in Ask writes it.
            /// </summary>
            readonly Stream pipe;
            public PipeInPieces(Stream pipe) { this.pipe = pipe; }
            /// <summary>
            /// The handle value is never used by ReadFileWrapper below, so zero is enough.
            /// </summary>
            public override IntPtr GetStdHandleWrapper(int handle) => IntPtr.Zero;
            public override bool ReadFileWrapper(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToRead, out uint lpNumberOfBytesRead, int lpOverlapped)
            {
                // Each call hands over at most 4096 bytes, whatever size ReadStdIn asked for.
                lpNumberOfBytesRead = (uint)pipe.Read(lpBuffer, 0, (int)Math.Min(nNumberOfBytesToRead, 4096));
                return true;
            }
        }

        /// <summary>
        /// 6000 zero bytes become 8000 base64 characters, so the body is larger than one 4096-byte
        /// read and must be assembled from several.
        /// </summary>
        [Fact]
        public void ReadStdInTakesAMessageThatComesInPieces()
        {
            var body = Encoding.UTF8.GetBytes("{\"type\":\"REQUEST_NOPIN_PHASE2\",\"text\":{\"extauthnum\":\"" + Convert.ToBase64String(new byte[6000]) + "\"}}");
            var kapi = new Common.KernelApi();
            kapi.SetWindowsApiInstance(new PipeInPieces(new MemoryStream(BitConverter.GetBytes(body.Length).Concat(body).ToArray())));
            // The message comes back without its 4-byte prefix and must match the body byte for
            // byte.
            Assert.True(kapi.ReadStdIn(out byte[] message));
            Assert.Equal(body, message);
        }

        [Fact]
        public void NoPinCardNamesTheCategoryOfARequestError()
        {
            using (var p = Start("NoPinCard.exe"))
            {
                // PHASE4 is not one of the phases the other tests send. The answer must name the
                // category of the failure.
                var answer = Ask(p, "{\"type\":\"REQUEST_NOPIN_PHASE4\",\"text\":{}}");
                Assert.Equal("request error", answer["text"]["message"]);
                p.StandardInput.Close();
                Assert.True(p.WaitForExit(30000));
            }
        }

        [Fact]
        public void PinCardFindsTheCardAndEndsOnCancel()
        {
            // This test never closes stdin, so only the cancel request can make the process exit
            // before WaitForExit times out.
            using (var p = Start("PinCard.exe"))
            {
                var phase1 = Ask(p, "{\"type\":\"REQUEST_PIN_PHASE1\"}");
                Assert.Equal("RESPONSE_PIN_PHASE1", phase1["type"]);
                Assert.Equal("success", phase1["text"]["status"]);
                // A challenge is required before any PIN dialog opens.
                var phase2 = Ask(p, "{\"type\":\"REQUEST_PIN_PHASE2\",\"text\":{}}");
                // Phase 2 sent without a challenge must be refused with this code.
                Assert.Equal("81231041", phase2["text"]["errorcode"]);
                var cancel = Ask(p, "{\"type\":\"REQUEST_PIN_CANCEL\"}");
                Assert.Equal("RESPONSE_PIN_CANCEL", cancel["type"]);
                Assert.True(p.WaitForExit(30000));
            }
        }

        [Fact]
        public void OnshiAuthApiChecksItsRequestsAndAnswersFromTheSession()
        {
            const string reader = "CommonTestsReader";
            var none = CancellationToken.None;
            // The reader name given here is the one every later call passes.
            Assert.Equal(0u, OnshiAuthApi.InitializeAsync("F0CommonTests", reader, none).Result);
            // No valid client certificate of the institution here: the expiry check refuses.
            string expiry = null;
            Assert.Equal((uint)OnshiAuthApi.ReturnCode.E_CERTIFICATE_EXPIRED, OnshiAuthApi.GetCertificateExpiry(reader, ref expiry));

            // A harmless mistake: an empty reader name (a 3-digit PIN: ConnectionTests).
            Assert.Equal((uint)OnshiAuthApi.ReturnCode.E_PARAM_ERROR, OnshiAuthApi.NoPinAuthAsync("", none).Result.RetCode);

            // The insurance id returned here is used by the information, consent and record calls
            // below.
            var auth = OnshiAuthApi.PinAuthAsync(reader, "1234", none).Result;
            Assert.Equal(0u, auth.RetCode);

            // Only the keys asked for, as a JSON object in the library's order.
            var info = OnshiAuthApi.GetInsuredInfo(reader, auth.InsuranceId, "[\"ReferenceNumber\",\"InsurerNumber\"]");
            var fields = (System.Collections.Generic.Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(info.Info);
            // The keys were requested as ReferenceNumber then InsurerNumber, but the library
            // answers InsurerNumber first.
            Assert.Equal(new[] { "InsurerNumber", "ReferenceNumber" }, fields.Keys);

            var consent = OnshiAuthApi.GetConsentRecord(reader, auth.InsuranceId);
            Assert.Equal(0u, consent.RetCode);
            Assert.Contains("\"pharmConsFlg\":true", consent.Info);
            Assert.Contains(reader, OnshiAuthApi.GetCardReaderList().Info);

            // Card check: a wait for a missing card ends on Close; a card found is watched until
            // it is taken out (the stand-in's file "<reader>.nocard").
            string folder = Environment.GetEnvironmentVariable("F5FR_DIR") ?? "/tmp/F5FR", nocard = Path.Combine(folder, reader + ".nocard");
            Directory.CreateDirectory(folder);
            File.WriteAllText(nocard, "");
            try
            {
                // CheckCard blocks while the reader reports no card, so it runs on a pool thread.
                var wait = System.Threading.Tasks.Task.Run(() => OnshiAuthApi.CheckCard(reader, null, none));
                // Still unfinished after 500 ms shows that CheckCard is waiting rather than
                // failing at once.
                Assert.False(wait.Wait(500));
                // Close must release the blocked wait, which then returns E_CARD_NOT_FOUND.
                Assert.Equal(0u, OnshiAuthApi.Close());
                Assert.True(wait.Wait(5000));
                Assert.Equal((uint)OnshiAuthApi.ReturnCode.E_CARD_NOT_FOUND, wait.Result);
                File.Delete(nocard);
                Assert.Equal(0u, OnshiAuthApi.CheckCard(reader, null, none));
                Assert.Equal(0u, OnshiAuthApi.CheckCardEject(reader));
                File.WriteAllText(nocard, "");
                // Ejection is noticed by polling, so the check repeats for up to 5 s after the
                // .nocard file appears.
                Assert.True(SpinWait.SpinUntil(() => OnshiAuthApi.CheckCardEject(reader) == (uint)OnshiAuthApi.ReturnCode.E_CARD_EJECTED, 5000));
                Assert.Equal(0u, OnshiAuthApi.EndCheck(reader));
            }
            finally
            {
                // The file is removed even when an assertion fails, so later tests find a card on
                // the reader.
                File.Delete(nocard);
            }

            // The record must succeed before the follow-up query can show that the insurance id
            // was consumed.
            Assert.Equal(0u, OnshiAuthApi.RecordInsuranceAsync(reader, auth.InsuranceId, true, true, true, true, true, none).Result);
            // The record uses up the session's insurance id.
            Assert.Equal((uint)OnshiAuthApi.ReturnCode.E_INSURANCEINFO_NOT_FOUND, OnshiAuthApi.GetPrescriptionList(reader, auth.InsuranceId).RetCode);
            Assert.Equal(0u, OnshiAuthApi.FinalizeAsync("F0CommonTests", none).Result);
        }

        [Fact]
        public void AThrowingSearchCallbackLeavesTheReadersFree()
        {
            const string reader = "CommonTestsSearchReader";
            var none = CancellationToken.None;
            Assert.Equal(0u, OnshiAuthApi.InitializeAsync("F0CommonTestsSearch", reader, none).Result);
            // Both searches go through the same shared instance, so a lock left held by the first
            // would block the second.
            var task = OnshiAuthMainTask.OnshiAuthMainTaskInstance;
            using (var searched = new ManualResetEventSlim())
            using (var end = new ManualResetEventSlim())
            {
                // The thread lives on after the throw, so only a release frees the lock.
                var thread = new Thread(() =>
                {
                    // searched is set only if SearchCardReader returns, so the test also needs the
                    // callback's exception not to escape the call.
                    task.SearchCardReader(reader, string.Empty, item => throw new InvalidOperationException(item.ReaderName));
                    searched.Set();
                    // Keeping the thread alive stops a lock tied to the thread from being freed
                    // simply because the thread ended.
                    end.Wait();
                });
                thread.Start();
                Assert.True(searched.Wait(5000));
                var next = System.Threading.Tasks.Task.Run(() => task.SearchCardReader(reader, string.Empty));
                // The result is taken before end is set. Once the first thread is released, a lock
                // it still held could be freed and hide the fault.
                var free = next.Wait(5000);
                end.Set();
                thread.Join();
                Assert.True(free, "the readers stay locked");
                // Called without a callback, the second search must still return the reader's
                // item.
                Assert.Equal(reader, next.Result.ReaderName);
            }
            Assert.Equal(0u, OnshiAuthApi.FinalizeAsync("F0CommonTestsSearch", none).Result);
        }
    }
}
