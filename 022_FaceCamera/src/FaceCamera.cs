/*
 * Runs the face camera as a message-driven worker thread: requests arrive on its own queue, are
 * mapped to events, and are dispatched through a state-by-event table of handlers that initialize
 * the camera, start capturing, hand out the latest frame, and stop or shut down. While capturing,
 * a separate background thread reads a frame about every 33 ms. It rotates, mirrors and crops each
 * frame into a preview bitmap for the display object and keeps an uncropped copy for face capture.
 * Results and errors go back to the main thread through a shared queue and event. Requests are
 * expected in the order init, then start, then take or stop.
 */
using CameraDAO;
using DisplayControl;
using FaceVerify;
using EvdeLio;
using OpenCvSharp;
using OpenCvSharp.Extensions;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using MFController = CameraDAO.MFController;

namespace FaceCamera
{
    /// <summary>
    /// カメラスレッド
    /// </summary>
    public class FaceCameraThread : IDisposable
    {
        public MainWindow owner { get; set; }

        #region スレッド相互排他用
        /// <summary>
        /// スレッド間のイベント検出ハンドル
        /// </summary>
        internal AutoResetEvent fMainThrEvent = null;

        /// <summary>
        /// 受信用キュー(マクロ処理用スレッド)
        /// </summary>
        internal readonly ConcurrentQueue<CommMessage> fMainRcvQueue = null;
        #endregion

        #region カメラ制御用プロパティ
        /// <summary>
        /// Null until F0000 creates it through initCameraFactory, and set back to null by
        /// disposeCameraInstance; the capture thread reads frames from it.
        /// </summary>
        public ICamera fCamera = null;

        /// <summary>
        /// Cleared under fLockFaceCameraFrameReady by F0101 and F0203, and set to true by
        /// frameReady after each processed frame.
        /// </summary>
        public bool fFaceCameraFrameReady { get; set; }
        public object fLockFaceCameraFrameReady = new object();

        /// <summary>
        /// Lock-guarded accessor for _FaceCameraTryChange that logs every assignment; F0203 and
        /// F0103 reset it to 0.
        /// </summary>
        public int fFaceCameraTryChange
        {
            get
            {
                int rt = 0;
                lock (fLockFaceCameraTryChange)
                {
                    rt = _FaceCameraTryChange;
                }
                return rt;
            }
            set
            {
                lock (fLockFaceCameraTryChange)
                {
                    _FaceCameraTryChange = value;
                    ReaderLog.Info("fFaceCameraTryChange = {0}", _FaceCameraTryChange);
                }
            }
        }
        public object fLockFaceCameraTryChange = new object();

        /// <summary>
        /// While true, frameReady returns at once, so no preview or capture image is produced; true
        /// is its initial value.
        /// </summary>
        public bool fFaceCameraFrameSkip = true;
        #endregion

        #region マクロ処理用スレッド構成
        /// <summary>
        /// 自スレッドのステータス
        /// </summary>
        public enum DEF_MEVT : uint
        {
            /// <summary>
            /// Each value is a column index into the handler table in threadProc, so the order
            /// INIT, READY, CSTART, CSTOP, EXIT must match the table's five columns.
            /// </summary>
            INIT = 0,
            READY,
            CSTART,
            CSTOP,
            EXIT,
        };

        /// <summary>
        /// Each value is a row index into the handler table in threadProc: IDLE before
        /// initialization, INIT once the camera is ready, CSTART while capturing.
        /// </summary>
        internal enum DEF_MSTATE : uint
        {
            IDLE,
            INIT,
            CSTART,
        };

        /// <summary>
        /// 自スレッドインスタンスの参照
        /// </summary>
        public Thread fThisThread = null;

        /// <summary>
        /// 自スレッドイベント検出用
        /// </summary>
        internal AutoResetEvent fThisThreadEvent = new AutoResetEvent(false);

        /// <summary>
        /// 自スレッドステータス(動作中：true / 停止中：false)
        /// </summary>
        private bool fThisThreadStatus = true;

        /// <summary>
        /// 受信用キュー(S1スレッド用)
        /// </summary>
        internal readonly ConcurrentQueue<CommMessage> fThisThreadRcvQueue = new ConcurrentQueue<CommMessage>();

        /// <summary>
        /// S1スレッドのイベントハンドラ関数群の宣言
        /// </summary>
        private delegate int FaceCameraFuncDelegate(in DEF_MEVT evt, in CommMessage msg);

        #endregion

        #region ユーザ定義変数（テーブル）
        /// <summary>
        /// ユーザ定義変数（処理状態識別変数）
        /// </summary>
        private DEF_MSTATE fThisStatus = DEF_MSTATE.IDLE;

        internal enum DEF_RESULT_CODE : uint
        {
            SUCCESS,
            ERROR,
        };

        private const int fMAX_FRAME_SIZE = 3;

        internal struct DEF_CAM_INFO
        {
            public int fResX;
            public int fResY;
            public int fFps;
        }

        /// <summary>
        /// Drained by F0203 and F9999, which pop each entry and dispose it so its bitmap is
        /// released.
        /// </summary>
        internal ConcurrentStack<FrameData> fFrameDataStack = new ConcurrentStack<FrameData>();

        /// <summary>
        /// プレビュー用のクラス
        /// </summary>
        internal IDisplayFacePreview fDisplayThread = null;

        //プロセス番号
        private int fProcNumber = 0;

        /// <summary>
        /// Public backing field; code that uses it directly skips the lock and the log line that
        /// fFaceCameraTryChange applies.
        /// </summary>
        public int _FaceCameraTryChange = 0;

        #endregion

        #region フレーム情報生成スレッド用

        /// <summary>
        /// Background thread that runs getFrameTask; it is replaced on each start and joined on
        /// stop, exit and Dispose.
        /// </summary>
        internal Thread getFrameDataTask;
        /// <summary>
        /// Volatile so the capture thread sees the change; it is checked at the top of each loop
        /// pass, so a stop takes effect within about one read plus 33 ms.
        /// </summary>
        internal volatile bool fGetFrameDataTaskStop = false;
        #endregion

        /// <summary>
        /// Both areas are set in F0000 and used by frameReady: the crop rectangle on the rotated
        /// frame and the fixed preview size.
        /// </summary>
        internal Rect cropArea;
        internal OpenCvSharp.Size dispArea;

        #region イベントスレッド用

        /// <summary>
        /// Error level, error code and message texts used when filling the error and init-response
        /// messages below.
        /// </summary>
        internal const int DEF_APP_ERROR_LEVEL = 2;
        internal const CommConst.DEF_ERROR_CODE DEF_APP_ERROR_CODE = CommConst.DEF_ERROR_CODE.FACE_CAMERA_ERROR;

        public const string DEV_ERROR_MSG_CAMERA_INIT = "カメラ異常（接続不良等）";
        public const string DEV_ERROR_MSG_CAMERA_SHOT = "カメラ撮影不良";
        public const string DEV_ERROR_MSG_CARD_CAMERA_SHOT = "カメラ撮影不良";

        // プレビュー表示、顔認証用
        internal Bitmap lastFaceImg = null;
        /// <summary>
        /// Guards lastFaceImg, which the capture thread writes in frameReady and getFrameData,
        /// F0203 and Dispose read or clear.
        /// </summary>
        public object fLockLastFaceImg = new object();
        #endregion

        //フレーム数
        private int framenum = 0;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="queue">受信用キュー(スレッド間)</param>
        /// <param name="evt">スレッド間イベント</param>
        /// <param name="displayThread">プレビュー用のクラス</param>
        public FaceCameraThread(ConcurrentQueue<CommMessage> queue, AutoResetEvent evt, IDisplayFacePreview displayThread)
        {
            // The queue and event are stored before startThread, so the new thread can report to
            // the main thread from its first message.
            fMainRcvQueue = queue;
            fMainThrEvent = evt;
            fDisplayThread = displayThread;
            // The thread starts at once in the IDLE state and does nothing until an init request
            // arrives.
            startThread();
        }

        /// <summary>
        /// 自スレッドへのメッセージ送信処理
        /// </summary>
        /// <param name="msg">送信するメッセージ内容</param>
        public void setMessage(CommMessage msg)
        {
            // Messages sent before the thread exists are dropped silently.
            if (fThisThread == null)
            {
                //スレッド起動できていない場合
                return;
            }
            // Enqueueing before Set ensures the message is already in the queue when the woken
            // thread drains it.
            fThisThreadRcvQueue.Enqueue(msg);
            fThisThreadEvent.Set();
        }

        /// <summary>
        /// 自スレッド起動処理
        /// </summary>
        internal void startThread()
        {
            // The thread is not marked as background, so the process stays alive until threadProc
            // returns after an exit request or Dispose.
            fThisThread = new Thread(new ThreadStart(threadProc));
            fThisThread.Name = "FaceCameraThread";
            fThisThread.Start();
        }

        /// <summary>
        /// Releases the camera; exitCamera runs only when asked, as F9999 does, and the F0000 retry
        /// path skips it.
        /// </summary>
        private void disposeCameraInstance(bool callExitCamera = false)
        {
            if (fCamera != null)
            {
                try
                {
                    if (callExitCamera)
                    {
                        fCamera.exitCamera();
                    }

                    // The error handler is detached before Dispose so a disposing camera cannot
                    // raise cameraError into this object.
                    fCamera.CameraErrorEvent -= this.cameraError;
                    fCamera.Dispose();
                }
                catch(Exception ex)
                {
                    ReaderLog.Warn("Camera disposal error. msg={0}", ex.Message);
                }
                finally
                {
                    // The field is cleared even when exitCamera or Dispose throws, so a later
                    // initCameraFactory always starts from a fresh instance.
                    fCamera = null;
                }
            }
        }

        /// <summary>
        /// Creates and configures the camera without opening it; F0000 calls initCamera afterwards.
        /// It returns false for an unknown type setting or a null instance.
        /// </summary>
        internal bool initCameraFactory()
        {
            ReaderLog.Info("initCameraFactory start.");

            CameraFactory.ECameraType type;
            string name = Configure.DEF_FACE_CAMERA_DEVICE_NAME;

            // A type setting of 2 selects HAWKEYE_CAM and 9 selects HAWKEYE_CAM_SI400; any other
            // value aborts initialization.
            if (Configure.DEF_FACE_CAMERA_TYPE == 2)
            {
                type = CameraFactory.ECameraType.HAWKEYE_CAM;
            }
            else if (Configure.DEF_FACE_CAMERA_TYPE == 9)
            {
                type = CameraFactory.ECameraType.HAWKEYE_CAM_SI400;
            }
            else
            {
                ReaderLog.Fatal("cameraType invalid");
                return false;
            }

            fCamera = CameraFactory.GetCameraInstance(type, name);

            if (fCamera == null)
            {
                ReaderLog.Fatal("GetCameraInstance failed");
                return false;
            }

            fCamera.Fps = Configure.DEF_FACE_CAMERA_FPS;

            // The resolution comes from the 3D camera image settings, not from a face-camera
            // setting.
            fCamera.ImgResolutionX = Configure.DEF_3D_CAMERA_IMG_RES_X;
            fCamera.ImgResolutionY = Configure.DEF_3D_CAMERA_IMG_RES_Y;

            // fProcNumber stays 0 in this class; it also appears in the init failure logs.
            fCamera.ProcNumber = fProcNumber;
            fCamera.CameraErrorEvent += this.cameraError;

            ReaderLog.Info("initCameraFactory end.");

            return true;
        }

        /// <summary>
        /// 自スレッド処理
        /// </summary>
        public void threadProc()
        {
            // Rows are indexed by fThisStatus and columns by the event. For example, in INIT a
            // start request becomes READY and selects [1,1], F0101, while a take request in INIT
            // selects FNOP. EXIT maps to F9999 in every state.
            FaceCameraFuncDelegate[,] FaceCameraFuncTable = new FaceCameraFuncDelegate[,] {
                                { F0000, FNOP, FNOP, FNOP, F9999},
                                { FNOP, F0101, FNOP, F0103, F9999},
                                { FNOP, FNOP, F0202, F0203, F9999},
            };
            // The thread pool limits are only logged; nothing here changes them.
            ThreadPool.GetMinThreads(out int wMin, out int ioMin);
            ReaderLog.Info("GetMinThread work={0}, i/o={1}", wMin, ioMin);
            ThreadPool.GetMaxThreads(out int wMax, out int ioMax);
            ReaderLog.Info("GetMaxThread work={0}, i/o={1}", wMax, ioMax);
            try
            {
                while (fThisThreadStatus)
                {
                    // The 1 s timeout lets the loop recheck fThisThreadStatus even when no message
                    // arrives, which lets Dispose end the thread.
                    if (fThisThreadEvent.WaitOne(1000))
                    {
                        // All queued messages are handled in one wake-up, because a single
                        // AutoResetEvent signal may cover several enqueues.
                        while (fThisThreadRcvQueue.Count() != 0)
                        {
                            // A failed dequeue with a nonzero count ends the outer loop by
                            // clearing fThisThreadStatus.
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
                                case CommMessage.DEF_MSGID_START_TAKE_FACE_REQ:
                                    evt = DEF_MEVT.READY;
                                    break;
                                case CommMessage.DEF_MSGID_TAKE_FACE_REQ:
                                    evt = DEF_MEVT.CSTART;
                                    break;
                                case CommMessage.DEF_MSGID_STOP_TAKE_FACE_REQ:
                                    evt = DEF_MEVT.CSTOP;
                                    break;
                                case CommMessage.DEF_MSGID_EXIT_APP_REQ:
                                    evt = DEF_MEVT.EXIT;
                                    break;
                                // Unknown message IDs are logged and skipped without changing
                                // state.
                                default:
                                    ReaderLog.Warn("invalid messageID={0}", msg.head.messageID);
                                    continue;
                            }

                            // Handlers send their own results and errors to the main thread and
                            // update fThisStatus themselves, so the return value is not needed
                            // here.
                            int ret = FaceCameraFuncTable[(uint)fThisStatus, (uint)evt](in evt, in msg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("FaceCameraThread error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);

                // An exception that escapes a handler ends the thread. Before initialization it is
                // reported as a failed init response, and afterwards as an application error.
                if (fThisStatus == DEF_MSTATE.IDLE)
                {
                    initError();
                }
                else
                {
                    appError();
                }
            }
            finally
            {
                ReaderLog.Info("FaceCameraThread Exit.");
            }
        }

        /// <summary>
        /// 何もしない (状態遷移テーブル用)
        /// </summary>
        /// <param name="evt">発生イベント</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>処理結果(0:正常, 0以外:異常)</returns>
        internal int FNOP(in DEF_MEVT evt, in CommMessage msg)
        {
            // Logs an event that has no meaning in the current state and leaves the state
            // unchanged.
            ReaderLog.Warn("FNOP.sts={0}({0:d}),evt={1}({1:d})", fThisStatus, evt);
            return 0;
        }

        /// <summary>
        /// 初期化状態でイベント(初期化)が発生した時の処理
        /// </summary>
        /// <param name="evt">発生イベント</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>処理結果(0:正常, 0以外:異常)</returns>
        internal int F0000(in DEF_MEVT evt, in CommMessage msg)
        {
            // Initializes the camera with one retry, clears the preview, sets the crop and display
            // areas, sends a success response and moves to INIT. On a second failure it sends only
            // a camera error and stays in IDLE.
            try
            {
                ReaderLog.Info("F0000.sts={0}({0:d}),evt={1}({1:d})", fThisStatus, evt);

                CommMessage sendmsg = new CommMessage();

                //顔カメラ初期化 初期化応答
                msgInitMsgRes msgBody = new msgInitMsgRes();

                // 初回のみリトライ
                int retryCount = 0;

                while (true)
                {
                    // Before a retry, the half-built instance from the failed attempt is released
                    // so initCameraFactory can create a new one.
                    if (retryCount > 0)
                    {
                        disposeCameraInstance();
                    }

                    // カメラ初期化
                    if (!initCameraFactory())
                    {
                        if (retryCount < 1)
                        {
                            ReaderLog.Warn("Camera Init Failed. Retry.");
                            retryCount++;
                            continue;
                        }

                        // A second failure reports a camera error instead of an init response, and
                        // returns 0 with the state still IDLE.
                        cameraError();
                        ReaderLog.Fatal("initCameraFactory error. cam={0}", fProcNumber);
                        return 0;
                    }
                    int ret = fCamera.initCamera();
                    if (ret != 0)
                    {
                        if (retryCount < 1)
                        {
                            ReaderLog.Warn("Camera Init Failed. Retry.");
                            retryCount++;
                            continue;
                        }

                        cameraError();
                        ReaderLog.Fatal("Camera init error. cam={0}, code={1}", fProcNumber, ret);
                        return 0;
                    }

                    break;
                }

                // Any preview left from an earlier run is dropped under the display lock.
                lock (fDisplayThread.fLockLastFace)
                {
                    fDisplayThread.fLastFace = null;
                }

                // The crop rectangle is taken from the preview location and size settings and is
                // applied to the rotated frame in frameReady.
                cropArea = new Rect(Configure.DEF_PREVIEW_LOCATION_X, Configure.DEF_PREVIEW_LOCATION_Y,
                    Configure.DEF_PREVIEW_WIDTH_SIZE, Configure.DEF_PREVIEW_HEIGHT_SIZE);
                // frameReady resizes each crop to this fixed 432 by 768 preview size.
                dispArea = new OpenCvSharp.Size(432, 768);

                msgBody.msgBodyInitRsp = (uint)FaceCameraThread.DEF_RESULT_CODE.SUCCESS;
                msgBody.threadID = CommConst.ThreadID.FACECAMERA_THREAD;
                sendmsg.setMsgBody(msgBody);

                // The success response is sent before the state changes to INIT; a start request
                // is dispatched as FNOP until then.
                sendMsg4MainThread(sendmsg);

                fThisStatus = DEF_MSTATE.INIT;

                return 0;
            }
            catch (Exception ex)
            {
                initError();
                ReaderLog.Fatal("F0000 error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);

                return -1;
            }
        }

        /// <summary>
        /// 顔のプレビュー開始 イベント処理
        /// </summary>
        /// <param name="evt">発生イベント</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>処理結果(0:正常, 0以外:異常)</returns>
        internal int F0101(in DEF_MEVT evt, in CommMessage msg)
        {
            try
            {
                ReaderLog.Info("F0101.sts={0}({0:d}),evt={1}({1:d})", fThisStatus, evt);

                // Starts capture: it resets the frame counter and ready flag, sets manual white
                // balance and exposure, starts the camera with one retry and launches a fresh
                // capture thread.
                fCamera.resetFrameNumber();

                lock (fLockFaceCameraFrameReady)
                {
                    fFaceCameraFrameReady = false;
                    ReaderLog.Info("fFaceCameraFrameReady = {0}", this.fFaceCameraFrameReady);
                }

                // The white balance and exposure values and their manual flags are assigned before
                // startCamera.
                fCamera.WhiteBalance = Configure.DEF_FACE_CAMERA_WHITE_BALANCE;
                fCamera.WhiteBalanceAmpFlag = MFController.VideoProcAmpFlags.Manual;
                fCamera.Exposure = Configure.DEF_FACE_CAMERA_EXPOSURE;
                fCamera.ExposureControlFlag = MFController.CameraControlFlags.Manual;

                // 初回のみリトライ
                int ret;
                int retryCount = 0;

                // startCamera is retried once at once. On a second failure the state goes back to
                // INIT and a camera error is sent.
                while (true)
                {
                    ret = fCamera.startCamera();
                    if (ret == 0)
                    {
                        break;
                    }

                    if (retryCount >= 1)
                    {
                        cameraError();
                        fThisStatus = DEF_MSTATE.INIT;
                        return -1;
                    }

                    ReaderLog.Warn("FaceCamera Start Failed. Retry.");
                    retryCount++;
                }

                // A capture thread left from an earlier start is given up to 500 ms to stop before
                // it is replaced.
                if (getFrameDataTask != null)
                {
                    try
                    {
                        fGetFrameDataTaskStop = true;
                        getFrameDataTask.Join(500);
                    }
                    catch (Exception)
                    {
                    }

                    getFrameDataTask = null;
                }

                // The stop flag is reset before the new thread starts; otherwise getFrameTask
                // would return on its first check.
                fGetFrameDataTaskStop = false;
                getFrameDataTask = new Thread(getFrameTask);
                getFrameDataTask.Name = "FaceCameraGetFrame";
                // As a background thread, it does not keep the process alive on its own.
                getFrameDataTask.IsBackground = true;
                getFrameDataTask.Priority = ThreadPriority.AboveNormal;
                getFrameDataTask.Start();

                // CSTART enables take requests (F0202) and stop requests (F0203) in the handler
                // table.
                fThisStatus = DEF_MSTATE.CSTART;

                ReaderLog.Info("顔用カメラスタート");

                return 0;
            }
            catch (Exception ex)
            {
                appError();
                ReaderLog.Fatal("F0101 error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);

                return -1;
            }
        }

        /// <summary>
        /// 顔撮影開始 イベント処理
        /// </summary>
        /// <param name="evt">発生イベント</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>処理結果(0:正常, 0以外:異常)</returns>
        internal int F0202(in DEF_MEVT evt, in CommMessage msg)
        {
            try
            {
                // Takes the latest processed frame through getFrameData and sends it to the main
                // thread as a take-face response.
                ReaderLog.Info("顔撮影開始");

                ReaderLog.Info("F0202.sts={0}({0:d}),evt={1}({1:d})", fThisStatus, evt);

                //処理結果代入用
                msgTakeFaceMsgRes body;

                // 顔カメラの撮影
                getFrameData(out body);

                // A response is sent even when no frame was available, in which case its face
                // bitmap is unset.
                CommMessage sendmsg = new CommMessage();
                sendmsg.setMsgBody(body);

                sendMsg4MainThread(sendmsg);

                return 0;
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("F0202 error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);

                appError();
                return -1;
            }
        }

        /// <summary>
        ///  顔撮影停止 イベント処理
        /// </summary>
        /// <param name="evt">発生イベント</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>処理結果(0:正常, 0以外:異常)</returns>
        internal int F0203(in DEF_MEVT evt, in CommMessage msg)
        {
            try
            {
                // Stops capture: it joins the capture thread, stops the camera, drops stacked
                // frames, the preview and the capture image, and then returns to INIT.
                ReaderLog.Info("顔撮影停止");

                ReaderLog.Info("F0203.sts={0}({0:d}),evt={1}({1:d})", fThisStatus, evt);

                // 顔キャプチャー停止
                fGetFrameDataTaskStop = true;
                // The join has no timeout, so this handler waits for the capture loop's next stop
                // check, which comes after the current read.
                getFrameDataTask.Join();
                getFrameDataTask = null;

                // The camera is stopped only after the join, so readImage is not running when
                // stopCamera is called.
                fCamera.stopCamera();
                fCamera.resetFrameNumber();

                lock (fLockFaceCameraFrameReady)
                {
                    fFaceCameraFrameReady = false;
                    ReaderLog.Info("fFaceCameraFrameReady = {0}", this.fFaceCameraFrameReady);
                }

                // Each stacked frame is popped and disposed so that its bitmap is released.
                while (!fFrameDataStack.IsEmpty)
                {
                    fFrameDataStack.TryPop(out FrameData data);
                    if (data != null)
                    {
                        data.Dispose();
                        data = null;
                    }
                }

                // The using block disposes the previous preview bitmap after the display's
                // reference is cleared under its lock.
                lock (fDisplayThread.fLockLastFace)
                {
                    using (Bitmap prev = fDisplayThread.fLastFace)
                    {
                        fDisplayThread.fLastFace = null;
                    }
                }

                // The capture image is released so a later take cannot return a frame from this
                // session.
                lock (fLockLastFaceImg)
                {
                    if (lastFaceImg != null)
                    {
                        lastFaceImg.Dispose();
                        lastFaceImg = null;
                    }
                }

                fThisStatus = DEF_MSTATE.INIT;

                // The property setter logs the reset to 0.
                fFaceCameraTryChange = 0;

                ReaderLog.Info("顔用カメラストップ");

                return 0;
            }
            catch (NullReferenceException ex)
            {
                // A null reference in this handler is reported as a camera error rather than an
                // application error.
                ReaderLog.Fatal("F0203 camera error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);

                cameraError();

                return -1;
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("F0203 error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);

                appError();

                return -1;
            }
        }

        /// <summary>
        /// 何もしない 停止すべき顔のカメラが停止している (状態遷移テーブル用)
        /// </summary>
        /// <param name="evt">発生イベント</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>処理結果(0:正常, 0以外:異常)</returns>
        internal int F0103(in DEF_MEVT evt, in CommMessage msg)
        {
            // Handles a stop request that arrives while the camera is not capturing; it only
            // resets the try-change counter and leaves the state unchanged.
            ReaderLog.Info("顔撮影停止(カメラ停止中)");

            ReaderLog.Info("F0103.sts={0}({0:d}),evt={1}({1:d})", fThisStatus, evt);

            fFaceCameraTryChange = 0;
            return 0;
        }

        /// <summary>
        /// 自スレッド消滅処理 イベント処理
        /// </summary>
        /// <param name="evt">発生イベント</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>処理結果(0:正常, 0以外:異常)</returns>
        internal int F9999(in DEF_MEVT evt, in CommMessage msg)
        {
            // Shuts down from any state: it stops capture, exits and disposes the camera, stops
            // the thread loop, and drops pending messages, stacked frames and the preview.
            ReaderLog.Info("F9999.sts={0}({0:d}),evt={1}({1:d})", fThisStatus, evt);

            try
            {
                try
                {
                    // The capture thread is joined first, as in F0203, so readImage is no
                    // longer running when the camera goes.
                    if (getFrameDataTask != null)
                    {
                        fGetFrameDataTaskStop = true;
                        getFrameDataTask.Join();
                        getFrameDataTask = null;
                    }
                    // Passing true makes disposeCameraInstance call exitCamera before it disposes
                    // the camera.
                    disposeCameraInstance(true);
                }
                catch (Exception ex)
                {
                    ReaderLog.Warn("Camera Stop error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
                }

                // Once this is false, threadProc leaves its outer loop, and sendMsg4MainThread
                // drops every later message from this object.
                fThisThreadStatus = false;
                fThisThreadEvent.Set();

                // Pending requests are discarded, which also ends the drain loop in threadProc
                // after this handler returns.
                while (!fThisThreadRcvQueue.IsEmpty)
                {
                    fThisThreadRcvQueue.TryDequeue(out CommMessage dummy);
                }

                while (!fFrameDataStack.IsEmpty)
                {
                    fFrameDataStack.TryPop(out FrameData data);
                    if (data != null)
                    {
                        data.Dispose();
                        data = null;
                    }
                }

                // The previous preview bitmap is disposed after the display's reference is cleared
                // under its lock.
                lock (fDisplayThread.fLockLastFace)
                {
                    using (Bitmap prev = fDisplayThread.fLastFace)
                    {
                        fDisplayThread.fLastFace = null;
                    }
                }

                // ここではthreadExitを送信しない

                return 0;
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("F9999 error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);

                appError();
                return -1;
            }
        }

        /// <summary>
        /// 初期化エラー時に初期化応答に異常を送信する処理
        /// </summary>
        private void initError()
        {
            // Sends an init response with the ERROR result, the camera-init message text and the
            // face-camera error code.
            CommMessage sendmsg = new CommMessage();

            msgInitMsgRes msgBody = new msgInitMsgRes();

            msgBody.msgBodyInitRsp = (uint)DEF_RESULT_CODE.ERROR;
            msgBody.errorDetail = DEV_ERROR_MSG_CAMERA_INIT;
            msgBody.threadID = CommConst.ThreadID.FACECAMERA_THREAD;
            msgBody.errorCode = DEF_APP_ERROR_CODE;

            sendmsg.setMsgBody(msgBody);

            sendMsg4MainThread(sendmsg);
        }

        /// <summary>
        /// 致命的なエラーが発生した時にMainスレッドに致命的なエラー起きるよという通知を送る
        /// </summary>
        public void appError()
        {
            // Sends an error request to the main thread with the AP subtype and branch "003".
            CommMessage sendmsg = new CommMessage();
            msgErrorMsgReq msgBody = new msgErrorMsgReq();

            msgBody.threadID = CommConst.ThreadID.FACECAMERA_THREAD;
            msgBody.errorCode = DEF_APP_ERROR_CODE;
            msgBody.errorType = CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG;
            msgBody.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907;
            msgBody.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.AP;
            msgBody.errorBranchNo = "003";

            sendmsg.setMsgBody(msgBody);

            sendMsg4MainThread(sendmsg);
        }

        /// <summary>
        /// Sends the same error request as appError but with the HS subtype and branch "004", used
        /// when the camera fails to initialize, start or stop.
        /// </summary>
        public void cameraError()
        {
            ReaderLog.Fatal("cameraError");

            CommMessage sendmsg = new CommMessage();
            msgErrorMsgReq msgBody = new msgErrorMsgReq();

            msgBody.threadID = CommConst.ThreadID.FACECAMERA_THREAD;
            msgBody.errorCode = DEF_APP_ERROR_CODE;
            msgBody.errorType = CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG;
            msgBody.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907;
            msgBody.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.HS;
            msgBody.errorBranchNo = "004";

            sendmsg.setMsgBody(msgBody);

            sendMsg4MainThread(sendmsg);
        }

        /// <summary>
        /// Subscribed to the camera's CameraErrorEvent in initCameraFactory; it runs on the thread
        /// that raises the event, logs the camera's ID and detail, and sends the same request as
        /// cameraError().
        /// </summary>
        public void cameraError(object sender, CameraErrorEventArgs e)
        {
            ReaderLog.Fatal("cameraError. id={0}, msg={1}", e.ErrorMessageID, e.ErrorDetail);

            CommMessage sendmsg = new CommMessage();
            msgErrorMsgReq msgBody = new msgErrorMsgReq();

            msgBody.threadID = CommConst.ThreadID.FACECAMERA_THREAD;
            msgBody.errorCode = DEF_APP_ERROR_CODE;
            msgBody.errorType = CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG;
            msgBody.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907;
            msgBody.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.HS;
            msgBody.errorBranchNo = "004";

            sendmsg.setMsgBody(msgBody);

            sendMsg4MainThread(sendmsg);
        }

        /// <summary>
        /// フレーム情報生成スレッド
        /// </summary>
        private void getFrameTask()
        {
            // The same variable is passed as out to readImage on every iteration. Each frame's
            // bitmap is disposed before the next read.
            Bitmap bitmap = null;
            // Loops until fGetFrameDataTaskStop is set, reading one frame per pass and pacing
            // passes to about 33 ms.
            while (true)
            {
                if (fGetFrameDataTaskStop)
                {
                    ReaderLog.Info("getFrameTask Cancelled.");

                    return;
                }

                var start = Stopwatch.GetTimestamp();

                // フレーム情報取得
                int ret = fCamera.readImage(out bitmap);

                // On a nonzero read result, any bitmap returned is disposed and the frame is
                // skipped.
                if (ret != 0)
                {
                    bitmap?.Dispose();

                    // 色・奥行情報が得られなかった場合
                    ReaderLog.Info("フレーム情報不備のためスキップ");
                }
                else
                {
                    // The using block disposes each frame after frameReady, which keeps only
                    // copies of it.
                    using (bitmap)
                    {
                        try
                        {
                            // Processing errors are logged and do not end the capture loop.
                            frameReady(bitmap);
                        }
                        catch (Exception ex)
                        {
                            ReaderLog.Warn("frameReady error in getFrameDataTask. msg={0}", ex.Message);
                        }
                    }
                }

                var end = Stopwatch.GetTimestamp();
                // The pass time is converted from ticks to milliseconds. For example, a 12 ms pass
                // sleeps 21 ms, while a 40 ms pass gives -7 and does not sleep.
                var elapsedMs = (end - start) * 1000 / Stopwatch.Frequency;
                var sleepTime = 33 - (int)elapsedMs;
                if (sleepTime > 0)
                {
                    Thread.Sleep(sleepTime);
                }
            }
        }

        public void frameReady(Bitmap bitmap)
        {
            // No preview or capture image is produced while skipping is on.
            if (fFaceCameraFrameSkip)
            {
                ReaderLog.Debug("フレーム処理をスキップする");
                return;
            }

            using (Mat fullMat = bitmap.ToMat())
            using (Mat rotateMat = new Mat())
            using (Mat rotateYMat = new Mat())
            {
                // The frame is turned 90 degrees counterclockwise and then mirrored around the
                // vertical axis; cropArea refers to this rotated and mirrored image.
                Cv2.Rotate(fullMat, rotateMat, RotateFlags.Rotate90Counterclockwise);
                Cv2.Flip(rotateMat, rotateYMat, FlipMode.Y);

                // The crop shares the rotated image's data; a cropArea outside that image makes
                // OpenCV throw, which getFrameTask logs.
                using (Mat dispMat = new Mat(rotateYMat, cropArea)) 
                {
                    using (Mat resized = new Mat()) 
                    {
                        //画面よりも画像が大きい場合は縮小表示
                        Cv2.Resize(dispMat, resized, dispArea, 0, 0, InterpolationFlags.Nearest);

                        // The new preview bitmap is swapped in under the display lock, and the
                        // using block disposes the one it replaces.
                        lock (fDisplayThread.fLockLastFace)
                        {
                            Bitmap tmp = resized.ToBitmap();
                            using (Bitmap prev = fDisplayThread.fLastFace)
                            {
                                fDisplayThread.fLastFace = tmp;
                            }
                        }

                        ReaderLog.Trace("プレビュー用画面更新");

                        // The uncropped rotated frame is cloned into lastFaceImg for getFrameData,
                        // and the previous clone is disposed first.
                        lock (fLockLastFaceImg)
                        {
                            using (Bitmap bmp = rotateYMat.ToBitmap())
                            {
                                // 顔認証用のフレーム情報
                                if (lastFaceImg != null)
                                {
                                    lastFaceImg.Dispose();
                                }
                                lastFaceImg = (Bitmap)bmp.Clone();

                                // framenum counts processed frames over the object's life and is
                                // passed to the display along with each new capture image.
                                framenum++;
                                fDisplayThread.fFrameNumber = framenum;
                            }
                        }
                    }
                }

                // Only a fully processed frame sets the ready flag.
                fFaceCameraFrameReady = true;
                return;
            }
        }

        /// <summary>
        /// 顔を撮影
        /// </summary>
        /// <param name="body">照合結果のをセットするメッセージボディ</param>
        private void getFrameData(out msgTakeFaceMsgRes body)
        {
            // Moves the current capture image out of lastFaceImg, so each processed frame is
            // handed out at most once, and copies it into the response body.
            ReaderLog.Info("getFrameData.sts={0}({0:d})", fThisStatus);

            body = new msgTakeFaceMsgRes();

            FrameData data = null;
            Bitmap lastFace = null;

            try
            {
                // プレビューを取得
                if (lastFaceImg != null)
                {
                    // The clone is taken and the original is disposed under the lock, so
                    // frameReady cannot replace it in between.
                    lock (fLockLastFaceImg)
                    {
                        lastFace = (Bitmap)lastFaceImg.Clone();
                        lastFaceImg.Dispose();
                        lastFaceImg = null;
                    }
                }

                // Without a new frame since the last take, the body is returned with no face.
                if (lastFace == null)
                {
                    ReaderLog.Warn("フレーム情報不備");
                    return;
                }

                // The body gets its own bitmap copy, because lastFace is disposed in the finally
                // block.
                body.face = new Bitmap(lastFace);
            }
            catch(Exception ex)
            {
                // On failure, any partial face is disposed and an empty body is returned.
                body.face?.Dispose();
                body = new msgTakeFaceMsgRes();
                ReaderLog.Error("getFrameData error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
                return;
            }
            finally
            {
                if (data != null)
                {
                    data.Dispose();
                    data = null;
                }

                if(lastFace != null)
                {
                    lastFace.Dispose();
                    lastFace = null;
                }
            }

            return;
        }

        /// <summary>
        /// RGB画像、奥行情報(ビット列、整形済み奥行画像)を出力
        /// </summary>
        /// <param name="bmp">RGB画像</param>
        /// <param name="sdStrDepthData">奥行情報</param>
        private void outputSpoofingImages4Debug(Bitmap bmp, NativeMethodsSD.SDStrDepthData sdStrDepthData)
        {
            // Writes an image as BMP and JPEG, and the depth buffer as a raw file, all with a
            // shared timestamp in their names; it returns early if either input is missing.
            if (bmp == null || sdStrDepthData.data == null)
            {
                return;
            }

            try
            {
                NativeMethodsSD.SDStrDepthData dummyData = new NativeMethodsSD.SDStrDepthData(sdStrDepthData);
                // デバッグ用に撮影した画像を出力

                string datetime = DateTime.Now.ToString("yyyyMMddhhmmssfff");
                string fpath = string.Format("C:\\FaceAuthReader\\Log\\FaceCamera\\bmp\\colorFrame_FaceCamera_{0}.bmp", datetime);
                bmp.Save(fpath);
                // jpegでも保存
                fpath = string.Format("C:\\FaceAuthReader\\Log\\FaceCamera\\bmp\\colorFrame_FaceCamera_{0}.jpg", datetime);
                bmp.Save(fpath, ImageFormat.Jpeg);

                fpath = string.Format("C:\\FaceAuthReader\\Log\\FaceCamera\\bmp\\depthFrame_FaceCamera_{0}.raw", datetime);
                // The depth buffer is copied as one byte per pixel. For example, a 640 by 480 size
                // gives 307200 bytes.
                byte[] depthBytes = new byte[sdStrDepthData.size.width * sdStrDepthData.size.height];
                System.Runtime.InteropServices.Marshal.Copy(sdStrDepthData.data, depthBytes, 0, sdStrDepthData.size.width * sdStrDepthData.size.height);
                using (var bw = new System.IO.BinaryWriter(System.IO.File.OpenWrite(fpath)))
                {
                    bw.Write(depthBytes);
                }
            }
            catch (Exception ex)
            {
                ReaderLog.Warn("デバッグ用RGB画像, rawファイル出力失敗 msg={0}", ex.Message);
            }

            return;
        }

        /// <summary>
        /// メインスレッドにメッセージを投入する処理
        /// </summary>
        /// <param name="msg">送信するメッセージ</param>
        private void sendMsg4MainThread(in CommMessage msg)
        {
            // Queues a message for the main thread and signals it, unless the message is null, the
            // queue or event is missing, or this thread has stopped.
            if (msg == null)
            {
                ReaderLog.Warn("Not Found Send Message.");
                return;
            }
            if ((fMainRcvQueue == null) || (fMainThrEvent == null))
            {
                ReaderLog.Warn("Thread Not Active.");
                return;
            }
            // After F9999 or Dispose clears fThisThreadStatus, messages are dropped without a log
            // entry.
            if (!fThisThreadStatus)
            {    //自スレッドが停止中の場合
                return;
            }
            // The message is enqueued before the main thread's event is set, so it is present when
            // that thread wakes.
            fMainRcvQueue.Enqueue(msg);
            fMainThrEvent.Set();
            ReaderLog.Info("send Message for Main. {0}", msg.head.messageID);
        }


        #region for IDisposable
        private bool disposedValue = false;

        /// <summary>
        /// Stops the capture thread with a 1 s join, aborting it on timeout, releases the capture
        /// image, then ends threadProc by clearing its flag and signalling it. Only the first call
        /// has any effect.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (getFrameDataTask != null)
                    {
                        try
                        {
                            fGetFrameDataTaskStop = true;

                            // Join returns false when the thread is still running after 1000 ms.
                            if (!getFrameDataTask.Join(1000))
                            {
                                ReaderLog.Warn("getFrameDataTask Join timeout. Abort.");
                                getFrameDataTask.Abort();
                            }

                            getFrameDataTask = null;
                        }
                        catch (Exception ex)
                        {
                            ReaderLog.Warn("Dispose task error. msg={0}", ex.Message);
                        }
                    }

                    lock (fLockLastFaceImg)
                    {
                        if (lastFaceImg != null)
                        {
                            lastFaceImg.Dispose();
                            lastFaceImg = null;
                        }
                    }

                    // スレッド強制終了
                    fThisThreadStatus = false;
                    // The signal wakes threadProc so it sees the cleared flag without waiting for
                    // its 1 s timeout.
                    fThisThreadEvent.Set();
                    fThisThreadEvent.Dispose();
                }

                disposedValue = true;
            }
        }

        // このコードは、破棄可能なパターンを正しく実装できるように追加されました。
        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

    /// <summary>
    /// 16ビット画像と8ビット画像のファイルに格納するフレームデータ
    /// </summary>
    class FrameData : IDisposable
    {
        /// <summary>
        /// Frame metadata and bitmaps; only FaceBitmap is filled by the constructor and released by
        /// Dispose.
        /// </summary>
        public int FrameNumber;
        public Bitmap FaceBitmap;
        public DateTime FrameTime;

        public int MemoryID;
        public double CurrentFPS;

        public NativeMethodsSD.SDStrImageData SdImageData;
        public NativeMethodsSD.SDStrDepthDataCom SdDepthDataCom;
        public Bitmap SdDepthBitmap;

        /// <summary>
        /// Copies the event's bitmap, so this object owns FaceBitmap independently of the event
        /// arguments.
        /// </summary>
        public FrameData(CameraFrameEventArgs e)
        {
            FrameNumber = e.FrameNumber;
            FaceBitmap = new Bitmap(e.FaceBitmap);
            FrameTime = e.FrameTime;
            MemoryID = e.MemoryID;
            CurrentFPS = e.CurrentFPS;
        }

        #region IDisposable Support
        private bool disposedValue = false; // 重複する呼び出しを検出するには

        /// <summary>
        /// Disposes FaceBitmap on the first call; later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    FaceBitmap.Dispose();
                }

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
