/*
 * Tests EvdeLio's inter-process messaging and its result-code mapping. In the pipe tests, each
 * ProcessConnector is given its own AutoResetEvent and ConcurrentQueue, and the messages it
 * receives are read from that queue by Wait. The server is started on a task first, and a client
 * connects after a short pause; each test checks the server's return code only after the client
 * connection succeeds. Other tests round-trip bodies through setMsgBody and getMsgBody without a
 * pipe, and map CommConst result codes to message codes, branch numbers and texts after constInit
 * has read the vendor ID.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using EvdeLio;
using Xunit;

namespace Program.Tests
{
    // EvdeLio's messaging as the main app (pipe server, 009 MainThread) and the connection
    // process (pipe client, 013 ConnectionThread) use it, and CommConst's error mapping.
    // constInit reads the shared registry (vendor ID), which other test classes also write
    [Collection("EvdeLio settings")]
    public class EvdeLioMessagingTests
    {
        // the programs start their log before anything else
        public EvdeLioMessagingTests() { ReaderLog.startLog(); }

        /// <summary>
        /// Returns the next message queued for one connector. The queue is checked before each
        /// wait, so a message is still found if the event was already consumed. Each wait lasts at
        /// most 500 ms, so a missed signal costs at most one poll. The test fails once 20 seconds
        /// pass with the queue still empty. Any further queued messages stay for the next call.
        /// </summary>
        static CommMessage Wait(AutoResetEvent evt, ConcurrentQueue<CommMessage> queue)
        {
            CommMessage msg;
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!queue.TryDequeue(out msg))
            {
                Assert.True(DateTime.Now < end, "no message arrived");
                evt.WaitOne(500);
            }
            return msg;
        }

        [Fact]
        public void ServerAndClientExchangeMessagesWithBodies()
        {
            // Eight hex characters of a fresh GUID give each run its own pipe name, so repeated or
            // overlapping runs cannot meet a pipe left over from another test.
            string name = "evtest_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var srvEvt = new AutoResetEvent(false); var srvQueue = new ConcurrentQueue<CommMessage>();
            var cliEvt = new AutoResetEvent(false); var cliQueue = new ConcurrentQueue<CommMessage>();
            // Server and client get separate event and queue pairs, so each Wait below reads only
            // what that side received.
            IProcessConnector server = new ProcessConnector(srvEvt, srvQueue);
            IProcessConnector client = new ProcessConnector(cliEvt, cliQueue);
            try
            {
                // The server start runs on a task so that this thread can connect the client; its
                // result is read only after the client has connected.
                Task<int> serverStart = Task.Run(() => server.createServerProcessComm(name));
                // The pause gives the server time to create the pipe before the client tries to
                // open it.
                Thread.Sleep(300);
                // Zero is the success code checked for both the client and the server setup calls.
                Assert.Equal(0, client.createClientProcessComm(name));
                Assert.True(serverStart.Wait(20000));
                Assert.Equal(0, serverStart.Result);

                // client -> server: init response, with a transaction ID (009 sends the OCR result there)
                var init = default(msgInitMsgRes);
                // The message ID is never set by hand: the received header is expected to carry
                // DEF_MSGID_INIT_RES, the ID that matches this body type.
                init.threadID = CommConst.ThreadID.CONNECTION_THREAD;
                init.msgBodyInitRsp = 0u;
                init.medicalCode = 3u;
                init.pharmDispFlg = true;
                init.errorDetail = "detail";
                var initMsg = new CommMessage();
                initMsg.setMsgBody(init);
                // Header fields are set after setMsgBody and must arrive unchanged, as the
                // assertions on the received message check.
                initMsg.head.transactionID = "1234567890AB";
                initMsg.head.resCode = 7;
                client.sendProcessMsg(initMsg);

                CommMessage got = Wait(srvEvt, srvQueue);
                Assert.Equal(CommMessage.DEF_MSGID_INIT_RES, got.head.messageID);
                Assert.Equal("1234567890AB", got.head.transactionID);
                Assert.Equal(7, got.head.resCode);
                // The test never sets pipeName on the sent message, yet the received header must
                // carry the pipe's name.
                Assert.Equal(name, got.head.pipeName);
                var initRes = default(msgInitMsgRes);
                // The body is read into a local passed by ref, so every field asserted below comes
                // from the bytes that crossed the pipe.
                got.getMsgBody(ref initRes);
                Assert.Equal(CommConst.ThreadID.CONNECTION_THREAD, initRes.threadID);
                Assert.Equal(3u, initRes.medicalCode);
                Assert.True(initRes.pharmDispFlg);
                Assert.Equal("detail", initRes.errorDetail);

                // server -> client: the auth request
                var req = new msgNoPINAuthMsgReq { prescriptionExecutionFlg = true, cisUsageFlg = true };
                var reqMsg = new CommMessage();
                reqMsg.setMsgBody(req);
                // The same pipe carries traffic in the other direction, so the client's queue
                // receives this request.
                server.sendProcessMsg(reqMsg);
                got = Wait(cliEvt, cliQueue);
                Assert.Equal(CommMessage.DEF_MSGID_NOPIN_AUTH_REQ, got.head.messageID);
                var reqBody = new msgNoPINAuthMsgReq();
                got.getMsgBody(ref reqBody);
                Assert.True(reqBody.prescriptionExecutionFlg && reqBody.cisUsageFlg);

                // client -> server: its reply carrying prescriptions, referrals and subsidies
                var res = new msgNoPINAuthMsgRes
                {
                    retCode = CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS,
                    identifier = "ID-1",
                    name = "山田太郎",
                    specialInfoFlag = 1,
                    prescriptions = new List<Prescription>
                    {
                        new Prescription { id = "P1", date = "20240101", subject = "s", medicalInstitutionName = "m", expireKbn = 1 },
                    },
                    referrals = new List<Referral> { new Referral { id = "R1" } },
                    medicalExpenseSubsidyList = new List<MedicalExpenseSubsidy> { new MedicalExpenseSubsidy { subsidyID = "S1", abbreviation = "a" } },
                    pharmConsFlg = true,
                };
                // The body mixes non-ASCII text with lists of nested objects, and each must
                // survive serialization across the pipe.
                var resMsg = new CommMessage();
                resMsg.setMsgBody(res);
                client.sendProcessMsg(resMsg);

                got = Wait(srvEvt, srvQueue);
                Assert.Equal(CommMessage.DEF_MSGID_NOPIN_AUTH_RES, got.head.messageID);
                var body = new msgNoPINAuthMsgRes();
                got.getMsgBody(ref body);
                Assert.Equal("ID-1", body.identifier);
                Assert.Equal("山田太郎", body.name);
                Assert.Equal(1, body.specialInfoFlag);
                Assert.True(body.pharmConsFlg);
                // Assert.Single fails on an empty list or on more than one entry, and otherwise
                // returns the only element for the id check.
                Assert.Equal("P1", Assert.Single(body.prescriptions).id);
                Assert.Equal("20240101", body.prescriptions[0].date);
                Assert.Equal(1, body.prescriptions[0].expireKbn);
                Assert.Equal("R1", Assert.Single(body.referrals).id);
                Assert.Equal("a", Assert.Single(body.medicalExpenseSubsidyList).abbreviation);

                // once the client has gone, a send fails and the server's owner gets 10003
                client.closeConnectProcess();
                // The pause lets the server side see the broken pipe before it tries to send.
                Thread.Sleep(500);
                // reqMsg from earlier is reused; only the failure report matters here.
                server.sendProcessMsg(reqMsg);
                got = Wait(srvEvt, srvQueue);
                // Here the message ID and body are the ones the connector reports on a failed
                // send, not the auth request that was sent.
                Assert.Equal(10003u, got.head.messageID);
                var err = new msgDeviceErrorRsp();
                got.getMsgBody(ref err);
                Assert.Equal(1u, err.msgBodyDeviceErrorRsp);
            }
            finally
            {
                // The client was already closed above, so this cleanup relies on
                // closeConnectProcess accepting a second call.
                client.closeConnectProcess();
                server.closeConnectProcess();
            }
        }

        [Fact]
        public void ServerTakesTheNextClientAndPassesOnlyItsMessages()
        {
            // 013 ends and starts again: the main app's pipe waits for the new client, and its
            // owner sees the new client's first message, nothing before it
            string name = "evtest_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var srvEvt = new AutoResetEvent(false); var srvQueue = new ConcurrentQueue<CommMessage>();
            IProcessConnector server = new ProcessConnector(srvEvt, srvQueue);
            // The two clients' own queues are never read; only what reaches the server is checked.
            IProcessConnector first = new ProcessConnector(new AutoResetEvent(false), new ConcurrentQueue<CommMessage>());
            IProcessConnector second = new ProcessConnector(new AutoResetEvent(false), new ConcurrentQueue<CommMessage>());
            try
            {
                Task<int> serverStart = Task.Run(() => server.createServerProcessComm(name));
                Thread.Sleep(300);
                Assert.Equal(0, first.createClientProcessComm(name));
                Assert.True(serverStart.Wait(20000));
                // The first client leaves without sending anything, so nothing from it should
                // reach the server's queue.
                first.closeConnectProcess();
                Thread.Sleep(500);

                // A zero here shows the server accepted another client on the same name after the
                // first one left.
                Assert.Equal(0, second.createClientProcessComm(name));
                var msg = new CommMessage();
                msg.setMsgBody(new msgNoPINAuthMsgRes { identifier = "ID-2" });
                second.sendProcessMsg(msg);

                // The first message in the server's queue must be the second client's. Any message
                // caused by the first client, such as a disconnect report, would be dequeued first
                // and fail the ID check.
                CommMessage got = Wait(srvEvt, srvQueue);
                Assert.Equal(CommMessage.DEF_MSGID_NOPIN_AUTH_RES, got.head.messageID);
            }
            finally
            {
                first.closeConnectProcess();
                second.closeConnectProcess();
                server.closeConnectProcess();
            }
        }

        /// <summary>
        /// A serializable type whose OnDeserialized callback sets a static flag, so the test can
        /// tell whether deserialization ever constructed one.
        /// </summary>
        [Serializable]
        public class OtherBody
        {
            /// <summary>
            /// The flag is static and never reset, so it stays false unless some deserialization in
            /// the process builds an OtherBody.
            /// </summary>
            public static bool Built;
            [OnDeserialized]
            void Done(StreamingContext c) { Built = true; }
        }

        [Fact]
        public void BodiesAreReadAsTheirSendersWriteThemAndNoOtherTypeIsBuilt()
        {
            // what 009 and 013 write: lists, enums, a nested enum, a picture, strings, floats, a device reply
            var msg = new CommMessage();
            // The body carries an enum, two lists of nested objects and a result-code enum, and
            // all of them must round-trip within one CommMessage.
            msg.setMsgBody(new msgDisplayUpdateMsgReq
            {
                displayID = CommMessage.DisplayID.SelectProvision,
                list = new List<Prescription> { new Prescription { id = "P1" } },
                subsidyList = new List<MedicalExpenseSubsidy> { new MedicalExpenseSubsidy { subsidyID = "S1" } },
                connectionResultCode = CommConst.DEF_CONNECTION_RESULT_CODE.NG,
            });
            var upd = new msgDisplayUpdateMsgReq();
            msg.getMsgBody(ref upd);
            Assert.Equal(CommMessage.DisplayID.SelectProvision, upd.displayID);
            Assert.Equal("P1", Assert.Single(upd.list).id);
            Assert.Equal("S1", Assert.Single(upd.subsidyList).subsidyID);
            Assert.Equal(CommConst.DEF_CONNECTION_RESULT_CODE.NG, upd.connectionResultCode);

            // Only the bitmap's size is compared; 3 by 2 shows that the image dimensions survive
            // the round trip.
            msg.setMsgBody(new msgGetFacePictMsgRes { pictResult = 1, facePict = new Bitmap(3, 2) });
            var pict = new msgGetFacePictMsgRes();
            msg.getMsgBody(ref pict);
            Assert.Equal(1, pict.pictResult);
            Assert.Equal(new Size(3, 2), pict.facePict.Size);

            msg.setMsgBody(new msgStopMonitoringMsgReq { identifier = "ID", selectedPrescriptions = new List<string> { "P1" } });
            var stop = new msgStopMonitoringMsgReq();
            msg.getMsgBody(ref stop);
            Assert.Equal("P1", Assert.Single(stop.selectedPrescriptions));

            // InfoType is an enum nested inside the message type, which must still be read back
            // correctly.
            msg.setMsgBody(new msgChoiceExpensiveMsgReq { offerInfo = msgChoiceExpensiveMsgReq.InfoType.PROVIDEMEDICAL });
            var choice = new msgChoiceExpensiveMsgReq();
            msg.getMsgBody(ref choice);
            Assert.Equal(msgChoiceExpensiveMsgReq.InfoType.PROVIDEMEDICAL, choice.offerInfo);

            msg.setMsgBody(new msgFaceAuthMsgRes { faceScore = 5, faceQuality = new float[] { 0.5f } });
            var face = new msgFaceAuthMsgRes();
            msg.getMsgBody(ref face);
            Assert.Equal(0.5f, Assert.Single(face.faceQuality));

            msg.setMsgBody(new msgSetScreenBrightnessMsgRes { resultFlg = true });
            var bright = new msgSetScreenBrightnessMsgRes();
            msg.getMsgBody(ref bright);
            Assert.True(bright.resultFlg);

            // a body of a type that no sender writes is not built
            CommMessage.SaveToBinaryMemory(new OtherBody(), out msg.msgBody);
            // result starts at 1, so reading 0 afterwards shows that getMsgBody replaced the
            // target with a default instead of leaving it unchanged.
            var check = new msgConnectCheckMsgRes { result = 1 };
            msg.getMsgBody(ref check);
            Assert.False(OtherBody.Built);
            Assert.Equal(0, check.result);
        }

        [Fact]
        public void ResultCodesMapToMessageCodeBranchAndText()
        {
            // constInit takes the first three characters of the vendor ID for "xxx907" texts
            Configure.DEF_REGISTRATION_VENDER_ID = "ABC123";
            // constInit must run after the vendor ID is set because it reads that ID when building
            // the texts.
            CommConst.constInit();

            var code = CommConst.DEF_CONNECTION_RESULT_CODE.CARD_ACCESS_ERROR;
            Assert.Equal(CommConst.DEF_ERROR_MESSAGE_CODE.CODE001, CommConst.getOnshiAuthNoPINResCode2MessageCode(code));
            string text = CommConst.getErrorMessage(CommConst.getOnshiAuthNoPINResCode2MessageCode(code));
            Assert.False(string.IsNullOrEmpty(text));
            // The text for CODE001 must be exactly the configured DEF_ERRMSG_001.
            Assert.Equal(Configure.DEF_ERRMSG_001, text);

            // the PIN table: remaining PIN tries 1 and 2 give CODE003
            Assert.Equal(CommConst.DEF_ERROR_MESSAGE_CODE.CODE003,
                CommConst.getOnshiAuthPinResCode2MessageCode(CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_1_MORE_TIME));

            // branch numbers: listed codes give theirs, others "011"
            Assert.Equal("014", CommConst.getOnshiAuthResCode2BranchNo(CommConst.DEF_CONNECTION_RESULT_CODE.REFERRAL_INFO_NOT_EXIST));
            Assert.Equal("015", CommConst.getOnshiAuthResCode2BranchNo(CommConst.DEF_CONNECTION_RESULT_CODE.SUBSIDY_INFO_NOT_EXIST));
            // The cast produces a result code that no table lists, so the default branch number
            // applies.
            Assert.Equal("011", CommConst.getOnshiAuthResCode2BranchNo((CommConst.DEF_CONNECTION_RESULT_CODE)0x7FFFFFFEu));

            // an unlisted result code shows as xxx907, whose text carries the vendor prefix
            Assert.Equal(CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907,
                CommConst.getOnshiAuthNoPINResCode2MessageCode((CommConst.DEF_CONNECTION_RESULT_CODE)0x7FFFFFFEu));
            // With vendor ID "ABC123", the first three characters "ABC" replace the placeholder,
            // so "XXX907" in the configured text becomes "ABC907".
            Assert.Equal(Configure.DEF_ERRMSG_XXX907.Replace("XXX907", "ABC907"),
                CommConst.getErrorMessage(CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907));

            // Error codes map to error types: the face camera error counts as a face auth failure,
            // while the library error falls under GENERAL.
            Assert.Equal(CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG, CommConst.getErrorCode2ErrorType(CommConst.DEF_ERROR_CODE.FACE_CAMERA_ERROR));
            Assert.Equal(CommConst.DEF_ERROR_TYPE.GENERAL, CommConst.getErrorCode2ErrorType(CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR));
        }
    }
}
