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
    /// stand-in stubs/FaceVerify1vs1).
    /// </summary>
    public class FaceVerifyTests
    {
        public FaceVerifyTests()
        {
            ReaderLog.startLog();
        }

        /// <summary>A picture with a bright box on the left (or, inverted, on the right).</summary>
        private static Bitmap Picture(bool inverted)
        {
            var bmp = new Bitmap(120, 160);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(inverted ? Color.White : Color.Black);
                g.FillRectangle(inverted ? Brushes.Black : Brushes.White, 10, 20, 50, 90);
            }
            return bmp;
        }

        private static msgFaceAuthMsgRes Verify(FaceVerifyThread thread, ConcurrentQueue<CommMessage> queue, AutoResetEvent ev, bool inverted)
        {
            var req = new CommMessage();
            req.setMsgBody(new msgFaceAuthMsgReq { facePict = Picture(inverted), spoofFlag = 1 });
            thread.setMessage(req);
            CommMessage res = CameraTests.NextMessage(queue, ev);
            Assert.Equal(CommMessage.DEF_MSGID_FACE_AUTH_RES, res.head.messageID);
            var body = new msgFaceAuthMsgRes();
            res.getMsgBody(ref body);
            return body;
        }

        private static void ExtractFeature(FaceVerifyThread thread, ConcurrentQueue<CommMessage> queue, AutoResetEvent ev)
        {
            var req = new CommMessage();
            req.setMsgBody(new msgFeatureExtractionMsgReq { facePict = Picture(false) });
            thread.setMessage(req);
            CommMessage res = CameraTests.NextMessage(queue, ev);
            Assert.Equal(CommMessage.DEF_MSGID_FEATURE_EXTRACTION_RES, res.head.messageID);
            var body = new msgFeatureExtractionMsgRes();
            res.getMsgBody(ref body);
            Assert.Equal(0, body.result);
            Assert.Equal(19, body.faceQuality.Length);
        }

        [Fact]
        public void FaceVerifyThreadReportsNoFaceBadPicturesAndItsOwnErrors()
        {
            var queue = new ConcurrentQueue<CommMessage>();
            var ev = new AutoResetEvent(false);
            var thread = new FaceVerifyThread(queue, ev);
            try
            {
                var init = new CommMessage();
                init.setMsgHead(CommMessage.DEF_MSGID_INIT_REQ);
                thread.setMessage(init);
                Assert.Equal(CommMessage.DEF_MSGID_INIT_RES, CameraTests.NextMessage(queue, ev).head.messageID);
                ExtractFeature(thread, queue, ev);

                // No face: the score is sent as -1000 so that the main thread does not count it.
                var blank = new CommMessage();
                blank.setMsgBody(new msgFaceAuthMsgReq { facePict = new Bitmap(120, 160), spoofFlag = 1 });
                thread.setMessage(blank);
                var body = new msgFaceAuthMsgRes();
                CameraTests.NextMessage(queue, ev).getMsgBody(ref body);
                Assert.Equal(0, body.result);
                Assert.Equal((int)CommConst.DEF_FACEVERIFY_ERROR_TYPE.FACEVERIFY_NO_FACE, body.NGReason);
                Assert.Equal(-1000, body.faceScore);

                // No picture: an error, and the thread stops verifying (back to INIT).
                var none = new CommMessage();
                none.setMsgBody(new msgFaceAuthMsgReq { spoofFlag = 1 });
                thread.setMessage(none);
                CameraTests.NextMessage(queue, ev).getMsgBody(ref body);
                Assert.Equal(1, body.result);
                Assert.Equal((int)CommConst.DEF_FACEVERIFY_ERROR_TYPE.FACEVERIFY_IMAGE_NG, body.NGReason);

                // Back in INIT, a card picture that cannot be read: an application error naming
                // the verify library.
                Bitmap broken = Picture(false);
                broken.Dispose();
                var bad = new CommMessage();
                bad.setMsgBody(new msgFeatureExtractionMsgReq { facePict = broken });
                thread.setMessage(bad);
                CommMessage res = CameraTests.NextMessage(queue, ev);
                Assert.Equal(CommMessage.DEF_MSGID_ERROR_REQ, res.head.messageID);
                var error = new msgErrorMsgReq();
                res.getMsgBody(ref error);
                Assert.Equal(CommConst.DEF_ERROR_CODE.FACE_VERIFY_1VS1_LIB_ERROR, error.errorCode);
                Assert.Equal(CommConst.ThreadID.FACEVERIFY_THREAD, error.threadID);
            }
            finally
            {
                var exit = new CommMessage();
                exit.setMsgHead(CommMessage.DEF_MSGID_EXIT_APP_REQ);
                thread.setMessage(exit);
                Assert.True(thread.fThisThread.Join(5000));
            }
        }

        [Fact]
        public void FaceVerifyThreadAnswersInitFeatureVerifyAndStop()
        {
            // As 009 MainThread.4.cs creates it.
            var queue = new ConcurrentQueue<CommMessage>();
            var ev = new AutoResetEvent(false);
            var thread = new FaceVerifyThread(queue, ev);
            try
            {
                var init = new CommMessage();
                init.setMsgHead(CommMessage.DEF_MSGID_INIT_REQ);
                thread.setMessage(init);
                CommMessage res = CameraTests.NextMessage(queue, ev);
                Assert.Equal(CommMessage.DEF_MSGID_INIT_RES, res.head.messageID);
                var initBody = new msgInitMsgRes();
                res.getMsgBody(ref initBody);
                Assert.Equal(0u, initBody.msgBodyInitRsp);
                Assert.Equal(CommConst.ThreadID.FACEVERIFY_THREAD, initBody.threadID);

                ExtractFeature(thread, queue, ev);

                // The main thread accepts a score strictly between the configured bounds (F0308).
                int min = int.Parse(Configure.DEF_FACE_VERIFY_THRESHOLD_MIN);
                int max = int.Parse(Configure.DEF_FACE_VERIFY_THRESHOLD_MAX);
                msgFaceAuthMsgRes same = Verify(thread, queue, ev, false);
                Assert.Equal(0, same.result);
                Assert.Equal(0, same.NGReason);
                Assert.True(min < same.faceScore && same.faceScore < max, "score " + same.faceScore);
                msgFaceAuthMsgRes other = Verify(thread, queue, ev, true);
                Assert.Equal(0, other.result);
                Assert.False(min < other.faceScore && other.faceScore < max, "score " + other.faceScore);

                // After a stop the thread is back in INIT: it takes a new card picture.
                var stop = new CommMessage();
                stop.setMsgHead(CommMessage.DEF_MSGID_STOP_FACE_AUTH_REQ);
                thread.setMessage(stop);
                ExtractFeature(thread, queue, ev);
            }
            finally
            {
                var exit = new CommMessage();
                exit.setMsgHead(CommMessage.DEF_MSGID_EXIT_APP_REQ);
                thread.setMessage(exit);
                Assert.True(thread.fThisThread.Join(5000));
            }
        }
    }
}
