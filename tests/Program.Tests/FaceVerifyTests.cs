using System.Collections.Concurrent;
using System.Drawing;
using System.Threading;
using EvdeLio;
using FaceVerify;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// 001 FaceVerifyThread with the service 009 gives it (none: the native engine, here its
    /// stand-in stubs/FaceVerify1vs1). The engine's licence check stays in force and there is no
    /// licence, so the engine refuses at init (-900) and the job begins behind that refusal.
    /// </summary>
    public class FaceVerifyTests
    {
        public FaceVerifyTests()
        {
            ReaderLog.startLog();
        }

        [Fact]
        public void FaceVerifyThreadReportsTheRefusedInitAndIgnoresFeatureAndVerifyRequests()
        {
            // As 009 MainThread.ThreadInit.cs creates it.
            var queue = new ConcurrentQueue<CommMessage>();
            var ev = new AutoResetEvent(false);
            var thread = new FaceVerifyThread(queue, ev);
            try
            {
                // The engine's init fails: the reply says so and names the verify library.
                var init = new CommMessage();
                init.setMsgHead(CommMessage.DEF_MSGID_INIT_REQ);
                thread.setMessage(init);
                CommMessage res = CameraTests.NextMessage(queue, ev);
                Assert.Equal(CommMessage.DEF_MSGID_INIT_RES, res.head.messageID);
                var initBody = new msgInitMsgRes();
                res.getMsgBody(ref initBody);
                Assert.Equal(1u, initBody.msgBodyInitRsp);
                Assert.Equal(CommConst.ThreadID.FACEVERIFY_THREAD, initBody.threadID);
                Assert.Equal(CommConst.DEF_ERROR_CODE.FACE_VERIFY_1VS1_LIB_ERROR, initBody.errorCode);
                Assert.Equal(FaceVerifyThread.DEV_ERROR_MSG_FV_INIT_FV, initBody.errorDetail);

                // Still idle: a card picture and a capture get no answer.
                var feature = new CommMessage();
                feature.setMsgBody(new msgFeatureExtractionMsgReq { facePict = new Bitmap(120, 160) });
                thread.setMessage(feature);
                var verify = new CommMessage();
                verify.setMsgBody(new msgFaceAuthMsgReq { facePict = new Bitmap(120, 160), spoofFlag = 1 });
                thread.setMessage(verify);
            }
            finally
            {
                var exit = new CommMessage();
                exit.setMsgHead(CommMessage.DEF_MSGID_EXIT_APP_REQ);
                thread.setMessage(exit);
                Assert.True(thread.fThisThread.Join(5000));
            }
            // EXIT is handled after both requests, so nothing came back for them.
            Assert.True(queue.IsEmpty);
        }
    }
}
