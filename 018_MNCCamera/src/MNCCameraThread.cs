using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using EvdeLio;

namespace MNCCamera
{
    /// <summary>
    /// マイナンバーカードOCRカメラ制御スレッド
    /// Reads the card's collation number (birth date, expiry year, security code) with the OCR
    /// camera (OcrCameraController) and the OCR engine (IOcrMynumber) for the main thread.
    /// </summary>
    public class MNCCameraThread : IDisposable
    {
        #region スレッド相互排他用
        // メインスレッドイベント/受信キュー
        internal AutoResetEvent fMainThrEvent = null;
        internal readonly ConcurrentQueue<CommMessage> fMainRcvQueue = null;
        #endregion

        #region マクロ処理用スレッド構成
        /// <summary>
        /// Member order is the column index into the handler table in threadProc.
        /// </summary>
        public enum DEF_MEVT : uint
        {
            INIT = 0,   // 10000 初期化要求
            CSTART,     // 40000 OCRカメラ起動要求
            OCR,        // 40001 OCRキャプチャ指示
            CSTOP,      // 40003 OCRカメラ停止要求
            EXIT,       // 99998 終了要求
        };

        /// <summary>
        /// Member order is the row index into the handler table in threadProc.
        /// </summary>
        internal enum DEF_MSTATE : uint
        {
            /// <summary>
            /// IDLE lasts until an init request succeeds. INIT follows that or a camera stop, and
            /// CSTART holds while the camera is open.
            /// </summary>
            IDLE,
            INIT,
            CSTART,
        };

        /// <summary>
        /// SUCCESS is 0 and ERROR is 1 in the result fields sent to the main thread.
        /// </summary>
        internal enum DEF_RESULT_CODE : uint
        {
            SUCCESS,
            ERROR,
        };

        // 自スレッド
        public Thread fThisThread = null;
        /// <summary>
        /// An AutoResetEvent folds several Sets into one wake-up, which is why threadProc drains
        /// the whole queue each time.
        /// </summary>
        internal AutoResetEvent fThisThreadEvent = new AutoResetEvent(false);
        private bool fThisThreadStatus = true;
        internal readonly ConcurrentQueue<CommMessage> fThisThreadRcvQueue = new ConcurrentQueue<CommMessage>();

        /// <summary>
        /// Handlers return 0 or -1, but threadProc ignores the value. Failures reach the main
        /// thread only as messages.
        /// </summary>
        private delegate int MNCCameraFuncDelegate(in DEF_MEVT evt, in CommMessage msg);

        private DEF_MSTATE fThisStatus = DEF_MSTATE.IDLE;
        #endregion

        #region カメラ・OCR
        private readonly IOcrMynumber fOcrMynumber;
        private bool fOcrInitialized = false;
        internal OcrCameraController fCamera = null;

        public const string DEV_ERROR_MSG_CAMERA_INIT = "カメラ異常（接続不良等）";
        public const string DEV_ERROR_MSG_OCR_INIT = "初期化異常(OCRライブラリ)";
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="queue">メインスレッド受信キュー</param>
        /// <param name="evt">メインスレッドイベント</param>
        /// <param name="ocrMynumber">OCRエンジン (null: ocr_mynumber.dll)</param>
        public MNCCameraThread(ConcurrentQueue<CommMessage> queue, AutoResetEvent evt, IOcrMynumber ocrMynumber)
        {
            fMainRcvQueue = queue;
            fMainThrEvent = evt;
            fOcrMynumber = ocrMynumber ?? new OcrMynumberWrapper();
            // The thread runs from construction on, so setMessage works once the constructor
            // returns.
            startThread();
        }

        /// <summary>
        /// 自スレッドへのメッセージ送信処理
        /// </summary>
        public void setMessage(CommMessage msg)
        {
            // fThisThread is null only before startThread assigns it. A message sent then is
            // dropped without a log.
            if (fThisThread == null)
            {
                return;
            }
            fThisThreadRcvQueue.Enqueue(msg);
            // Enqueue comes before Set so the woken thread finds the message.
            fThisThreadEvent.Set();
        }

        internal void startThread()
        {
            fThisThread = new Thread(new ThreadStart(threadProc));
            fThisThread.Name = "MNCCameraThread";
            fThisThread.Start();
        }

        /// <summary>
        /// 自スレッド処理
        /// </summary>
        public void threadProc()
        {
            // A read request (OCR) is answered in every state, so the main thread, which waits for
            // 40002, always gets a result.
            MNCCameraFuncDelegate[,] funcTable = new MNCCameraFuncDelegate[,] {
                                //INIT   CSTART OCR    CSTOP  EXIT
                                { F0000, FNOP,  F0002, FNOP,  F9999 }, /* IDLE */
                                { FNOP,  F0101, F0002, FNOP,  F9999 }, /* INIT */
                                { FNOP,  FNOP,  F0202, F0203, F9999 }, /* CSTART */
            };
            try
            {
                while (fThisThreadStatus)
                {
                    // The one-second timeout re-checks fThisThreadStatus even when no Set arrives.
                    if (fThisThreadEvent.WaitOne(1000))
                    {
                        while (fThisThreadRcvQueue.Count() != 0)
                        {
                            // A failed dequeue ends the thread instead of retrying.
                            if (!fThisThreadRcvQueue.TryDequeue(out CommMessage msg))
                            {
                                fThisThreadStatus = false;
                                break;
                            }

                            DEF_MEVT evt;
                            switch (msg.head.messageID)
                            {
                                case CommMessage.DEF_MSGID_INIT_REQ:
                                    evt = DEF_MEVT.INIT;
                                    break;
                                case CommMessage.DEF_MSGID_START_OCR_CAMERA_REQ:
                                    evt = DEF_MEVT.CSTART;
                                    break;
                                case CommMessage.DEF_MSGID_START_OCR_REQ:
                                    evt = DEF_MEVT.OCR;
                                    break;
                                case CommMessage.DEF_MSGID_STOP_OCR_CAMERA_REQ:
                                    evt = DEF_MEVT.CSTOP;
                                    break;
                                case CommMessage.DEF_MSGID_EXIT_APP_REQ:
                                    evt = DEF_MEVT.EXIT;
                                    break;
                                default:
                                    ReaderLog.Warn("invalid messageID={0}", msg.head.messageID);
                                    // Unknown IDs are skipped, and the rest of the queue is still
                                    // handled.
                                    continue;
                            }

                            // Rows are states and columns are events, so both enums must keep
                            // their order and the table its shape. Handlers run on this thread one
                            // at a time.
                            funcTable[(uint)fThisStatus, (uint)evt](in evt, in msg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("MNCCameraThread error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
                // Only an exception that a handler lets through gets here, and the loop is not
                // re-entered. In IDLE it is reported as an init failure, otherwise as a camera
                // error.
                if (fThisStatus == DEF_MSTATE.IDLE)
                {
                    initError(CommConst.DEF_ERROR_CODE.MY_NUMBER_CAMERA_ERROR, DEV_ERROR_MSG_CAMERA_INIT);
                }
                else
                {
                    cameraError();
                }
            }
            finally
            {
                ReaderLog.Info("MNCCameraThread Exit.");
            }
        }

        internal int FNOP(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Warn("FNOP.sts={0}({0:d}),evt={1}({1:d})", fThisStatus, evt);
            return 0;
        }

        /// <summary>
        /// 初期化要求受信: OCRカメラ接続、設定値反映、OCRライブラリ初期化
        /// </summary>
        internal int F0000(in DEF_MEVT evt, in CommMessage msg)
        {
            try
            {
                ReaderLog.Info("F0000.sts={0}({0:d}),evt={1}({1:d})", fThisStatus, evt);

                // This handler is reachable only in IDLE, so each init attempt after a failure
                // builds a new controller.
                fCamera = new OcrCameraController(Configure.DEF_OCR_CAMERA_DEVICE_NAME);
                if (!fCamera.IsConnected())
                {
                    // The state stays IDLE, so a later init request tries again.
                    ReaderLog.Fatal("OCR camera not found. name={0}", Configure.DEF_OCR_CAMERA_DEVICE_NAME);
                    initError(CommConst.DEF_ERROR_CODE.MY_NUMBER_CAMERA_ERROR, DEV_ERROR_MSG_CAMERA_INIT);
                    return 0;
                }
                ReaderLog.Info(fCamera.GetDeviceInfoMessage());

                fCamera.SetFps(Configure.DEF_OCR_CAMERA_FPS);
                fCamera.SetFrameWidth(Configure.DEF_OCR_CAMERA_RESOLUTION_X);
                fCamera.SetFrameHeight(Configure.DEF_OCR_CAMERA_RESOLUTION_Y);
                fCamera.SetBrightness(Configure.DEF_OCR_CAMERA_BRIGHTNESS);
                fCamera.SetSaturation(Configure.DEF_OCR_CAMERA_SATURATION);
                fCamera.SetHue(Configure.DEF_OCR_CAMERA_HUE);
                fCamera.SetContrast(Configure.DEF_OCR_CAMERA_CONTRAST);
                fCamera.SetSharpness(Configure.DEF_OCR_CAMERA_SHARPNESS);
                fCamera.SetGamma(Configure.DEF_OCR_CAMERA_GAMMA);
                fCamera.SetGain(Configure.DEF_OCR_CAMERA_GAIN);
                fCamera.SetWhiteBalance(Configure.DEF_OCR_CAMERA_WHITE_BALANCE);
                fCamera.SetFocus(Configure.DEF_OCR_CAMERA_FOCUS);

                // The flag keeps Init from running twice when an init is retried after Init
                // already succeeded. F9999 clears it after Exit.
                if (!fOcrInitialized)
                {
                    int ret = fOcrMynumber.Init();
                    if (ret != 0)
                    {
                        ReaderLog.Fatal("OcrMynumber init error. ret={0}", ret);
                        // The state stays IDLE, so the next init request reconnects the camera and
                        // retries Init.
                        initError(CommConst.DEF_ERROR_CODE.OCR_LIB_ERROR, DEV_ERROR_MSG_OCR_INIT);
                        return 0;
                    }
                    fOcrInitialized = true;
                    fOcrMynumber.GetVersion(out int major, out int minor, out int patch);
                    ReaderLog.Info("OcrMynumber version {0}.{1}.{2}", major, minor, patch);
                }

                CommMessage sendmsg = new CommMessage();
                msgInitMsgRes msgBody = new msgInitMsgRes();
                msgBody.msgBodyInitRsp = (uint)DEF_RESULT_CODE.SUCCESS;
                msgBody.threadID = CommConst.ThreadID.OCRCAMERA_THREAD;
                // The response echoes the request's transaction ID. initError sends none.
                sendmsg.head.transactionID = msg.head.transactionID;
                sendmsg.setMsgBody(msgBody);
                sendMsg4MainThread(sendmsg);

                // The state changes only after the success response is queued, so any failure
                // above leaves it IDLE.
                fThisStatus = DEF_MSTATE.INIT;
                return 0;
            }
            catch (Exception ex)
            {
                initError(CommConst.DEF_ERROR_CODE.OCR_LIB_ERROR, DEV_ERROR_MSG_OCR_INIT);
                ReaderLog.Fatal("F0000 error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// OCRキャプチャ指示受信（カメラ未起動）: 結果なしの応答
        /// </summary>
        internal int F0002(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Warn("F0002.sts={0}({0:d}),evt={1}({1:d}) camera not started.", fThisStatus, evt);
            sendOcrResult(CommConst.DEF_OCRPROCESS_RES.ERROR_OTHERTHAN_LIB, null, msg.head.transactionID);
            return 0;
        }

        /// <summary>
        /// OCRカメラ起動要求受信
        /// </summary>
        internal int F0101(in DEF_MEVT evt, in CommMessage msg)
        {
            try
            {
                ReaderLog.Info("F0101.sts={0}({0:d}),evt={1}({1:d})", fThisStatus, evt);
                fCamera.Open();
                // On failure the state stays INIT, so another start request retries Open.
                if (!fCamera.IsOpened())
                {
                    cameraError();
                    return 0;
                }
                ReaderLog.Info(fCamera.GetMediaInfoMessage());
                fThisStatus = DEF_MSTATE.CSTART;
                return 0;
            }
            catch (Exception ex)
            {
                cameraError();
                ReaderLog.Fatal("F0101 error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// OCRキャプチャ指示受信: 1フレーム取得してOCR、結果を応答
        /// </summary>
        internal int F0202(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0202.sts={0}({0:d}),evt={1}({1:d})", fThisStatus, evt);
            Bitmap frame = null;
            try
            {
                // frame is disposed in finally on every path, including when Read fails or OCR
                // throws.
                if (!fCamera.Read(out frame))
                {
                    ReaderLog.Warn("OCR camera gave no frame.");
                    sendOcrResult(CommConst.DEF_OCRPROCESS_RES.ERROR_OTHERTHAN_LIB, null, msg.head.transactionID);
                    return 0;
                }

                byte[] image = getTrimmedImage(frame, out int width, out int height);
                string birth = "", expiration = "", security = "";
                int ret = fOcrMynumber.MynumberRead(image, width, height, ref birth, ref expiration, ref security);
                ReaderLog.Info("OcrMynumber read ret={0}", ret);

                // The engine's return value is the result category; values it does not list count
                // as its unexpected error.
                CommConst.DEF_OCRPROCESS_RES result = Enum.IsDefined(typeof(CommConst.DEF_OCRPROCESS_RES), ret)
                    ? (CommConst.DEF_OCRPROCESS_RES)ret : CommConst.DEF_OCRPROCESS_RES.ERROR;
                // 照合番号B = 生年月日(6) + 有効期限(4) + セキュリティコード(4)
                sendOcrResult(result, result == CommConst.DEF_OCRPROCESS_RES.SUCCESS ? birth + expiration + security : null, msg.head.transactionID);
                return 0;
            }
            catch (Exception ex)
            {
                sendOcrResult(CommConst.DEF_OCRPROCESS_RES.ERROR_OTHERTHAN_LIB, null, msg.head.transactionID);
                ReaderLog.Fatal("F0202 error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
                return -1;
            }
            finally
            {
                frame?.Dispose();
            }
        }

        /// <summary>
        /// OCRカメラ停止要求受信
        /// </summary>
        internal int F0203(in DEF_MEVT evt, in CommMessage msg)
        {
            try
            {
                ReaderLog.Info("F0203.sts={0}({0:d}),evt={1}({1:d})", fThisStatus, evt);
                fCamera.Release();
                // The state goes back to INIT, so a later start request reopens the camera without
                // a new init. If Release throws, the state stays CSTART.
                fThisStatus = DEF_MSTATE.INIT;
                return 0;
            }
            catch (Exception ex)
            {
                cameraError();
                ReaderLog.Fatal("F0203 error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 終了要求受信
        /// </summary>
        internal int F9999(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F9999.sts={0}({0:d}),evt={1}({1:d})", fThisStatus, evt);
            try
            {
                // Each step undoes only what was set up, so exit works from any state.
                if (fCamera != null && fCamera.IsOpened())
                {
                    fCamera.Release();
                }
                if (fOcrInitialized)
                {
                    fOcrMynumber.Exit();
                    fOcrInitialized = false;
                }
            }
            catch (Exception ex)
            {
                // Cleanup errors are only logged, so shutdown still completes.
                ReaderLog.Warn("OCR camera stop error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
            }

            // With the flag cleared, sendMsg4MainThread drops every further message, and the loop
            // ends after this handler.
            fThisThreadStatus = false;
            fThisThreadEvent.Set();
            // Requests still queued are discarded without any reply.
            while (!fThisThreadRcvQueue.IsEmpty)
            {
                fThisThreadRcvQueue.TryDequeue(out CommMessage dummy);
            }
            return 0;
        }

        /// <summary>
        /// Cuts the configured card area out of the frame (the whole frame when the area lies
        /// outside it) as packed 24bpp BGR rows.
        /// </summary>
        private byte[] getTrimmedImage(Bitmap frame, out int width, out int height)
        {
            // Clipping to the frame keeps LockBits inside the bitmap when the configured area
            // overhangs it.
            Rectangle area = Rectangle.Intersect(new Rectangle(0, 0, frame.Width, frame.Height),
                new Rectangle(Configure.DEF_OCR_CAMERA_TRIM_START_POS_X, Configure.DEF_OCR_CAMERA_TRIM_START_POS_Y,
                    Configure.DEF_OCR_CAMERA_TRIM_RANGE_X, Configure.DEF_OCR_CAMERA_TRIM_RANGE_Y));
            if (area.Width <= 0 || area.Height <= 0)
            {
                area = new Rectangle(0, 0, frame.Width, frame.Height);
            }
            width = area.Width;
            height = area.Height;

            // Rows are packed without stride padding. For example, width 101 gives 303 bytes per
            // row, while Stride rounds up to 304.
            byte[] image = new byte[width * height * 3];
            // LockBits converts to 24bpp when the frame has another pixel format, giving B, G, R
            // byte order.
            BitmapData data = frame.LockBits(area, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                for (int y = 0; y < height; y++)
                {
                    // Copying row by row drops the stride padding.
                    Marshal.Copy(data.Scan0 + y * data.Stride, image, y * width * 3, width * 3);
                }
            }
            finally
            {
                // Unlocking in finally releases the bitmap even when a copy throws.
                frame.UnlockBits(data);
            }
            return image;
        }

        /// <summary>
        /// OCR処理応答(40002)送信
        /// </summary>
        private void sendOcrResult(CommConst.DEF_OCRPROCESS_RES result, string collationNumber, string transactionId)
        {
            CommMessage sendmsg = new CommMessage();
            msgOcrResultMsgRes msgBody = new msgOcrResultMsgRes();
            // Only SUCCESS maps to SUCCESS. Every other category becomes ERROR, and the category
            // itself is kept in resultDetail.
            msgBody.result = (int)(result == CommConst.DEF_OCRPROCESS_RES.SUCCESS ? DEF_RESULT_CODE.SUCCESS : DEF_RESULT_CODE.ERROR);
            msgBody.resultDetail = result;
            msgBody.collationNumber = collationNumber;
            sendmsg.head.transactionID = transactionId;
            sendmsg.setMsgBody(msgBody);
            sendMsg4MainThread(sendmsg);
        }

        /// <summary>
        /// 初期化エラー時に初期化応答に異常を送信する処理
        /// </summary>
        private void initError(CommConst.DEF_ERROR_CODE errorCode, string errorDetail)
        {
            CommMessage sendmsg = new CommMessage();
            msgInitMsgRes msgBody = new msgInitMsgRes();
            msgBody.msgBodyInitRsp = (uint)DEF_RESULT_CODE.ERROR;
            msgBody.errorDetail = errorDetail;
            msgBody.threadID = CommConst.ThreadID.OCRCAMERA_THREAD;
            msgBody.errorCode = errorCode;
            sendmsg.setMsgBody(msgBody);
            sendMsg4MainThread(sendmsg);
        }

        /// <summary>
        /// カメラ異常をメインスレッドに通知
        /// </summary>
        public void cameraError()
        {
            CommMessage sendmsg = new CommMessage();
            msgErrorMsgReq msgBody = new msgErrorMsgReq();
            msgBody.threadID = CommConst.ThreadID.OCRCAMERA_THREAD;
            msgBody.errorCode = CommConst.DEF_ERROR_CODE.MY_NUMBER_CAMERA_ERROR;
            msgBody.errorType = CommConst.getErrorCode2ErrorType(msgBody.errorCode);
            msgBody.errorMessageCode = CommConst.getErrorCode2ErrorMsgCode(msgBody.errorCode);
            msgBody.errorBranchNo = "005";
            sendmsg.setMsgBody(msgBody);
            sendMsg4MainThread(sendmsg);
        }

        /// <summary>
        /// メインスレッドにメッセージを投入する処理
        /// </summary>
        private void sendMsg4MainThread(CommMessage msg)
        {
            // Without the main thread's queue or event, messages are logged and dropped.
            if ((fMainRcvQueue == null) || (fMainThrEvent == null))
            {
                ReaderLog.Warn("Thread Not Active.");
                return;
            }
            // After F9999 or Dispose clears the flag, nothing more is sent.
            if (!fThisThreadStatus)
            {
                return;
            }
            fMainRcvQueue.Enqueue(msg);
            fMainThrEvent.Set();
            ReaderLog.Info("send Message for Main. {0}", msg.head.messageID);
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Clearing the flag and setting the event ends the loop without waiting for
                    // the one-second timeout.
                    fThisThreadStatus = false;
                    fThisThreadEvent.Set();
                    fThisThreadEvent.Dispose();
                }
                // Later calls do nothing.
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
