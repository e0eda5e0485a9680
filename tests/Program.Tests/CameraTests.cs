using System.Collections.Concurrent;
using System.Threading;
using EvdeLio;
using MNCCamera;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// 018 MNCCamera (card OCR camera thread, on 006 CameraDAO's MFController). The Media
    /// Foundation stand-in finds no device, as on a machine without cameras.
    /// </summary>
    public class CameraTests
    {
        public CameraTests()
        {
            // As the programs do at start (009 App.Main).
            ReaderLog.startLog();
        }

        /// <summary>Waits for the next message a worker thread puts on the main thread's queue.</summary>
        internal static CommMessage NextMessage(ConcurrentQueue<CommMessage> queue, AutoResetEvent ev)
        {
            for (int i = 0; i < 100; i++)
            {
                if (queue.TryDequeue(out CommMessage msg))
                {
                    return msg;
                }
                ev.WaitOne(100);
            }
            return null;
        }

        [Fact]
        public void OcrCameraThreadAnswersInitAndReadRequests()
        {
            // As 009 MainThread.ThreadInit.cs creates it: the main thread's queue and event, no OCR engine.
            var queue = new ConcurrentQueue<CommMessage>();
            var ev = new AutoResetEvent(false);
            var thread = new MNCCameraThread(queue, ev, null);
            try
            {
                var init = new CommMessage();
                init.setMsgHead(CommMessage.DEF_MSGID_INIT_REQ);
                thread.setMessage(init);
                CommMessage res = NextMessage(queue, ev);
                Assert.Equal(CommMessage.DEF_MSGID_INIT_RES, res.head.messageID);
                var initBody = new msgInitMsgRes();
                res.getMsgBody(ref initBody);
                Assert.Equal(CommConst.ThreadID.OCRCAMERA_THREAD, initBody.threadID);
                Assert.Equal(1u, initBody.msgBodyInitRsp);
                Assert.Equal(CommConst.DEF_ERROR_CODE.MY_NUMBER_CAMERA_ERROR, initBody.errorCode);

                var read = new CommMessage();
                read.setMsgHead(CommMessage.DEF_MSGID_START_OCR_REQ);
                thread.setMessage(read);
                res = NextMessage(queue, ev);
                Assert.Equal(CommMessage.DEF_MSGID_OCR_RESULT_RES, res.head.messageID);
                var ocrBody = new msgOcrResultMsgRes();
                res.getMsgBody(ref ocrBody);
                Assert.Equal(CommConst.DEF_OCRPROCESS_RES.ERROR_OTHERTHAN_LIB, ocrBody.resultDetail);
                Assert.Null(ocrBody.collationNumber);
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
