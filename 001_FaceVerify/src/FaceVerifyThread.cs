/*
 * Runs a dedicated worker thread that takes requests from the main thread, passes them through a
 * small state machine and calls a face-matching library, posting results back to the main thread's
 * queue. Callers hand messages to setMessage, which queues them and signals the worker; threadProc
 * drains the queue in arrival order and picks a handler from a table indexed by current state and
 * event. An init request moves the state from IDLE to INIT. A successful feature extraction from a
 * card photo stores the card features and moves the state to VSTART. Verification requests then
 * score captured images against those features until a stop request clears them and returns the
 * state to INIT, while an exit request shuts down the libraries and ends the thread.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using EvdeLio;
using System.Drawing;

namespace FaceVerify
{
    /// <summary>
    /// 顔照合(サーバ版)スレッドクラス実施
    /// </summary>
    public class FaceVerifyThread : IDisposable
    {
        #region フィールド定義
        // スレッドオブジェクト
        public Thread fThisThread;
        // 自スレッドイベント
        internal AutoResetEvent fThisThreadEvent = new AutoResetEvent(false);
        // 自スレッド起動状態
        internal Boolean fThisThreadStatus = true;
        // 自スレッド受信キュー
        internal ConcurrentQueue<CommMessage> fThisThreadRcvQueue = new ConcurrentQueue<CommMessage>();
        // メインスレッドイベント
        private AutoResetEvent m_mainThrEvent;
        // メインスレッド受信キュー
        private ConcurrentQueue<CommMessage> m_mainRcvQueue;

        // スレッド状態（状態遷移管理）
        DEF_MSTATE fThisStatus;

        /*  入力画像  */
        // カード側の情報
        private byte[] fCardFeatureData;
        /// <summary>
        /// Written by each feature extraction together with fCardFeatureData and reset by
        /// disposeFeatureData.
        /// </summary>
        private FaceVerify1vs1Caller.sFaceInfo_T fCardFaceFrame;
        /// <summary>
        /// Quality values from the last card extraction; they are sent back in the
        /// feature-extraction reply and set to null when the features are cleared.
        /// </summary>
        private float[] fCardQuality;

        /// <summary>
        /// Passed as the quality mode to both feature extraction and score calculation.
        /// </summary>
        private int qualityMode = 1;//全部検査実施

        /// <summary>
        /// Loaded from Configure when the init request is handled and passed to every score
        /// calculation, so it stays 0 until init has run.
        /// </summary>
        private int maskCorrectionValue;
        private int systemFlag = 1; // 0:本番モード 1:デバッグモード
        /// <summary>
        /// When true, extractFeature writes every image it processes to a BMP file through
        /// MainUtil.writeBmpImage.
        /// </summary>
        private bool fPersonalInfoFlg = false;//個人情報の記録フラグ

        /// <summary>
        /// Extraction and scoring go through this service, but library init and shutdown call
        /// FaceVerify1vs1Caller and FaceSDCaller directly, so a test mock only replaces the first
        /// two.
        /// </summary>
        private IFaceVerify1vs1Service faceVerify1vs1Service;

        // MW→UI エラー通知用定義
        internal const int DEF_APP_ERROR_LEVEL = 2;
        /// <summary>
        /// Error code sent by appError from every handler's exception path and by initError when
        /// the init call fails.
        /// </summary>
        internal const CommConst.DEF_ERROR_CODE DEF_APP_ERROR_CODE_FACEVERIFY = CommConst.DEF_ERROR_CODE.FACE_VERIFY_1VS1_LIB_ERROR;
        internal const CommConst.DEF_ERROR_CODE DEF_APP_ERROR_CODE_FACESD = CommConst.DEF_ERROR_CODE.FACE_SD_LIB_ERROR;

        /// <summary>
        /// Detail text for an init request that throws; a nonzero init return uses
        /// DEV_ERROR_MSG_FV_INIT_FV instead.
        /// </summary>
        public const string DEV_ERROR_MSG_FV_INIT = "初期化異常";
        public const string DEV_ERROR_MSG_FV_INIT_FV = "初期化異常(顔照合ライブラリ)";
        public const string DEV_ERROR_MSG_FV_INIT_SD = "初期化異常(なりすまし検知ライブラリ)";

        #endregion // フィールド定義

        #region 定数

        /// <summary>
        /// 顔照合メッセージイベント
        /// </summary>
        public enum DEF_MEVT : uint
        {
            /// <summary>
            /// 初期化要求
            /// </summary>
            INIT,
            /// <summary>
            /// 特徴量抽出要求
            /// </summary>
            FEATURE,
            /// <summary>
            /// 顔照合開始要求
            /// </summary>
            FACE_VERIFY,
            /// <summary>
            /// 顔照合停止要求
            /// </summary>
            VSTOP,
            /// <summary>
            /// 顔照合終了要求
            /// </summary>
            EXIT
        }

        /// <summary>
        /// 顔照合結果
        /// </summary>
        internal enum DEF_RESULT_CODE : uint
        {
            /// <summary>
            /// 成功
            /// </summary>
            SUCCESS,
            /// <summary>
            /// 顔照合エラー
            /// </summary>
            ERROR
        }

        /// <summary>
        /// 顔照合スレッド状態
        /// </summary>
        internal enum DEF_MSTATE : uint
        {
            /// <summary>
            /// アイドル状態
            /// </summary>
            IDLE,
            /// <summary>
            /// 初期化状態
            /// </summary>
            INIT,
            /// <summary>
            /// 顔照合中
            /// </summary>
            VSTART
        }

        /// <summary>
        /// 顔照合プロシージャ
        /// </summary>
        /// <param name="evt">イベント</param>
        /// <param name="msg">メッセージ(CommMessage)</param>
        /// <returns></returns>
        private delegate int FaceVerifyFuncDelegate(DEF_MEVT evt, CommMessage msg);

        #endregion // 定数

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// 顔照合スレッド（処理スレッド）のコンストラクタ
        /// </summary>
        /// <param name="queue">メインスレッド受信キュー</param>
        /// <param name="evt">メインスレッドイベント</param>
        public FaceVerifyThread(ConcurrentQueue<CommMessage> queue, AutoResetEvent evt) : this(queue, evt, null)
        {
        }

        /// <summary>
        /// 顔照合スレッド（処理スレッド）のコンストラクタ
        /// </summary>
        /// <param name="queue"></param>
        /// <param name="evt"></param>
        /// <param name="faceVerify1vs1ServiceForTest"></param>
        public FaceVerifyThread(ConcurrentQueue<CommMessage> queue, AutoResetEvent evt, IFaceVerify1vs1Service faceVerify1vs1ServiceForTest)
        {
            // メインスレッドイベント/受信キュー設定
            m_mainRcvQueue = queue;
            m_mainThrEvent = evt;
            // The service must be assigned before startThread below, because the worker can begin
            // handling messages as soon as it starts.
            faceVerify1vs1Service = faceVerify1vs1ServiceForTest ?? new FaceVerify1vs1Service();       // テスト用モック差し込み

            // 顔照合スレッド起動
            startThread();

            //顔照合ライブラリの初期化
            getInitInfo();
        }


        #endregion // コンストラクタ・デストラクタ

        #region エントリーポイント

        /// <summary>
        /// コンストラクタで設定したエントリメソッドを実行
        /// </summary>
        /// <param name="msg">CommMessage</param>
        public void setMessage(CommMessage msg)
        {
            // Messages sent while no thread object exists are dropped without a log; this class
            // assigns the field only in startThread.
            if (fThisThread == null)
            {
                // 停止中は処理しない
                return;
            }
            // The message is queued before the event is set so the woken worker finds it; an
            // AutoResetEvent merges several Set calls into one wake-up, which is why the worker
            // drains the whole queue each time it wakes.
            fThisThreadRcvQueue.Enqueue(msg);
            fThisThreadEvent.Set();
        }
        #endregion // エントリーポイント

        #region プロセス処理

        /// <summary>
        /// 顔照合スレッド起動
        /// </summary>
        internal void startThread()
        {
            // 顔照合スレッドを起動
            fThisThread = new Thread(new ThreadStart(threadProc));
            fThisThread.Name = "VerifyThread";
            // threadProc starts running here, inside the constructor, so handlers may run before
            // the constructor returns.
            fThisThread.Start();
        }

        /// <summary>
        /// 顔照合スレッド(メインプロシージャ)
        /// </summary>
        internal void threadProc()
        {
            //内部関数の定義
            FaceVerifyFuncDelegate[,] matrixFunction = {
                                   // EVT
                                   //INIT   FEATURE  FACE_VERIFY  VSTOP  EXIT
                { F0000, FNOP,     FNOP,     FNOP,      F9999 }, /* IDLE */
                { FNOP,  F0101,    FNOP,     FNOP,      F9999 }, /* INIT */
                { FNOP,  FNOP,     F0202,    F0203,     F9999 }, /* VSTART */
            };

            // The thread pool limits are only logged; this worker is its own thread and does not
            // run on the pool.
            int minWok, minIoc;
            ThreadPool.GetMinThreads(out minWok, out minIoc);
            ReaderLog.Info("GetMinThread work={0}, i/o={1}", minWok, minIoc);

            int maxWorker, maxIoc;
            ThreadPool.GetMaxThreads(out maxWorker, out maxIoc);
            ReaderLog.Info("GetMaxThread work={0}, i/o={1}", maxWorker, maxIoc);

            // The loop sits inside this try, so an exception that reaches the catch ends the
            // worker for good; handlers wrap their library work in their own try blocks and return
            // -1 instead.
            try
            {
                // The loop runs until fThisThreadStatus turns false (exit request, Dispose, or a
                // failed dequeue); the one-second WaitOne timeout makes it recheck the flag even
                // when no signal arrives.
                while (fThisThreadStatus)
                {
                    // メッセージキューイング待ち
                    if (fThisThreadEvent.WaitOne(1000))
                    {
                        // 自スレッド受信キューの取得
                        while (fThisThreadRcvQueue.Count() != 0)
                        {
                            // キュー情報からメッセージ取り出し（キューイングされた順）
                            if (!fThisThreadRcvQueue.TryDequeue(out CommMessage msg))
                            {
                                // スレッド呼び出しタイミングによって、メッセージが入ってないことがあるのでスレッド実行を停止
                                fThisThreadStatus = false;
                                // The flag is already false, so leaving the inner loop also ends
                                // the outer loop and the thread.
                                break;
                            }

                            // イベント情報取得
                            DEF_MEVT evt;

                            // 取り出したメッセージからイベント取り出し
                            switch (msg.head.messageID)
                            {
                                // Each message ID maps to an event that selects the table column,
                                // while fThisStatus selects the row: in INIT a FEATURE event
                                // reaches F0101, but a FACE_VERIFY event in INIT reaches FNOP.
                                case CommMessage.DEF_MSGID_INIT_REQ:
                                    evt = DEF_MEVT.INIT;
                                    break;
                                case CommMessage.DEF_MSGID_FEATURE_EXTRACTION_REQ:
                                    evt = DEF_MEVT.FEATURE;
                                    break;
                                case CommMessage.DEF_MSGID_FACE_AUTH_REQ:
                                    evt = DEF_MEVT.FACE_VERIFY;
                                    break;
                                case CommMessage.DEF_MSGID_STOP_FACE_AUTH_REQ:
                                    evt = DEF_MEVT.VSTOP;
                                    break;
                                case CommMessage.DEF_MSGID_EXIT_APP_REQ:
                                    evt = DEF_MEVT.EXIT;
                                    break;

                                // An unknown ID is logged and skipped; the state stays as it was
                                // and the next queued message is handled.
                                default:
                                    ReaderLog.Warn("invalid messageID={0}", msg.head.messageID);
                                    continue;
                            }

                            // 状態遷移管理＋メッセージに応じた処理を実施
                            _ = matrixFunction[(uint)fThisStatus, (uint)evt](evt, msg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message and stack trace are logged; no error is sent to the main thread
                // from here.
                ReaderLog.Fatal("VerifyThread error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
            }
            finally
            {
                // Logged whether the loop ended through the flag or through an exception.
                ReaderLog.Info("VerifyThread Exit.");
            }
        }

        /// <summary>
        /// オペレーションなし
        /// </summary>
        /// <param name="evt">イベント</param>
        /// <param name="msg">メッセージ(CommMessage)</param>
        /// <returns></returns>
        internal int FNOP(DEF_MEVT evt, CommMessage msg)
        {
            // Handles every event the table does not allow in the current state: it logs the pair
            // and returns with no reply and no state change, so a verification request that
            // arrives before features exist gets no answer.
            ReaderLog.Warn("FNOP.sts={0}({0:d}),evt={1}({1:d})", fThisStatus, evt);
            return 0;
        }

        /// <summary>
        /// 初期化要求受信
        /// </summary>
        /// <param name="evt">イベント</param>
        /// <param name="msg">メッセージ(CommMessage)</param>
        /// <returns></returns>
        internal int F0000(DEF_MEVT evt, CommMessage msg)
        {
            //メッセージ構造体
            CommMessage sendMsg = new CommMessage();    //送信用
            // The response body is created first so that both the success path and initError
            // report this thread's ID.
            msgInitMsgRes resBody = new msgInitMsgRes();

            resBody.threadID = CommConst.ThreadID.FACEVERIFY_THREAD;

            try
            {
                ReaderLog.Info("F0000.sts={0}({0:d}),evt={1}({1:d})", fThisStatus, evt);

                // Configからマスク補正値を取得
                maskCorrectionValue = Configure.DEF_FACE_MASK_CORRECTON_VALUE;
                ReaderLog.Info("maskCorrectionValue : {0}", maskCorrectionValue);

                //顔照合ライブラリの初期化
                int retInt = FaceVerify1vs1Caller.init(
                    Configure.DEF_DEEPFACE_DEVICE_SETTING, Configure.DEF_DEEPFACE_NUMOFTHREAD_SETTING, Configure.DEF_DEEPFACE_PRECISION_SETTING,
                    Configure.DEF_FACESDR_DEVICE_SETTING, Configure.DEF_FACESDR_NUMOFTHREAD_SETTING, Configure.DEF_FACESDR_PRECISION_SETTING,
                    float.TryParse(Configure.DEF_FACESDR_MODEL_THRESH, out float v1) ? v1 : default,
                    float.TryParse(Configure.DEF_FACESDR_FACE_MARGIN, out float v2) ? v2 : 1);

                // The init call above reads its threshold and margin from configuration strings; a
                // threshold that does not parse becomes 0 and a margin that does not parse becomes
                // 1. Its return code is then mapped to a text, with a generic text for codes
                // missing from the table.
                string msg_detail = "";
                if (!NativeMethodsFaceVerify1vs1.FACE_VERIFY_RESULT_CD_LIST.TryGetValue(retInt, out msg_detail))
                {
                    msg_detail = "FaceVerify1vs1ライブラリから予期せぬエラー";
                }
                ReaderLog.Info("FaceVerify1vs1 init {0}", msg_detail);
                // On a nonzero code a failure response goes out and the state stays IDLE, so a
                // later init request can try again.
                if (retInt != 0)
                {
                    ReaderLog.Error("FaceVerify1vs1 init error. ret={0}", retInt);
                    initError(DEF_APP_ERROR_CODE_FACEVERIFY, DEV_ERROR_MSG_FV_INIT_FV, msg.head.transactionID);
                    return 0;
                }

                // 0 marks a successful init response; initError sends 1 for failure.
                resBody.msgBodyInitRsp = 0;    //INIT成功
                resBody.threadID = CommConst.ThreadID.FACEVERIFY_THREAD;

                //メッセージ送信処理
                sendMsg.head.transactionID = msg.head.transactionID;
                sendMsg.setMsgBody(resBody);
                // The reply carries the request's transactionID. It is sent before the state
                // changes, but both happen on this thread, so no other request is handled between
                // them.
                sendMsg4MainThread(sendMsg);

                //スレッド状態更新
                fThisStatus = DEF_MSTATE.INIT;

                return 0;
            }
            catch (Exception e)
            {
                // An exception during init sends the generic init failure, leaves the state at
                // IDLE and returns -1, which threadProc discards.
                initError(DEF_APP_ERROR_CODE_FACEVERIFY, DEV_ERROR_MSG_FV_INIT, msg.head.transactionID);
                ReaderLog.Fatal("F0000 error. msg={0} stacktrace={1}", e.Message, e.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 特徴量抽出要求受信
        /// </summary>
        /// <param name="evt">イベント</param>
        /// <param name="msg">メッセージ(CommMessage)</param>
        /// <returns></returns>
        internal int F0101(DEF_MEVT evt, CommMessage msg)
        {
            // Both start as null so that the finally block can tell which bitmaps were actually
            // created.
            Bitmap inputBmp = null;
            Bitmap targetBmp = null;

            try
            {
                ReaderLog.Info("F0101.sts={0}({0:d}),evt={1}({1:d})", fThisStatus, evt);

                //メッセージ構造体
                CommMessage sendMsg = new CommMessage();    //送信用
                msgFeatureExtractionMsgRes resBody = new msgFeatureExtractionMsgRes();

                msgFeatureExtractionMsgReq reqBody = new msgFeatureExtractionMsgReq();
                // Fills reqBody from the message body through the ref argument.
                msg.getMsgBody(ref reqBody);

                if (reqBody.facePict == null)
                {
                    // A missing photo gets an IMAGE_NG reply; the state stays INIT, so the main
                    // thread can send another extraction request.
                    extractFeatureError(CommConst.DEF_FACEVERIFY_ERROR_TYPE.FACEVERIFY_IMAGE_NG, msg.head.transactionID);
                    ReaderLog.Error("顔写真特徴量抽出要求：顔写真不正(NULL)");
                    return 0;
                }

                // The method owns this copy and disposes it in finally; the request's own image
                // object is not disposed here.
                inputBmp = new Bitmap(reqBody.facePict);
                // The resize may return the same instance it was given, which the finally block
                // checks before disposing.
                targetBmp = MainUtil.resizeImageForDeepFace(inputBmp);

                // The card fields are passed as out arguments, so every call that returns replaces
                // them, even when the result is not 0.
                int retInt = extractFeature(evt, targetBmp, out fCardFeatureData, out fCardFaceFrame, out fCardQuality, out string msg_detail, qualityMode);
                // Only code 0 falls through to the state change below, so the state moves to
                // VSTART only after features were extracted.
                if (retInt == 0)
                {
                    ReaderLog.Info("顔写真 顔検出成功");

                    //メッセージ送信処理
                    sendMsg.head.transactionID = msg.head.transactionID;
                    resBody.result = 0;
                    resBody.NGReason = 0;
                    resBody.faceQuality = fCardQuality;
                    sendMsg.setMsgBody(resBody);
                    sendMsg4MainThread(sendMsg);
                }
                else if (retInt == 1)
                {
                    // Code 1 means no face was found; the reply uses NO_FACE and the state stays
                    // INIT.
                    extractFeatureError(CommConst.DEF_FACEVERIFY_ERROR_TYPE.FACEVERIFY_NO_FACE, msg.head.transactionID);
                    return 0;
                }
                else
                {
                    extractFeatureError(CommConst.DEF_FACEVERIFY_ERROR_TYPE.OTHER_ERROR, msg.head.transactionID);
                    return 0;
                }

                //スレッド状態更新
                fThisStatus = DEF_MSTATE.VSTART;
                return 0;
            }
            catch (Exception e)
            {
                // An exception sends an application error, not a feature-extraction reply, and
                // leaves the state unchanged.
                appError(DEF_APP_ERROR_CODE_FACEVERIFY);
                ReaderLog.Fatal("F0101 error. msg={0} stacktrace={1}", e.Message, e.StackTrace);
                return -1;
            }
            finally
            {
                //取り込んだ顔写真を消去
                try
                {
                    // 引数に渡した inputBmp がそのまま帰ってきた場合はパス
                    // それ以外は新規で作成されたとみなしDispose
                    if (targetBmp != null && inputBmp != targetBmp)
                        targetBmp.Dispose();
                    targetBmp = null;
                }
                catch (Exception) { }

                // The input bitmap is disposed in its own try so that a failure disposing the
                // resized bitmap cannot skip it.
                try
                {
                    if (inputBmp != null)
                        inputBmp.Dispose();
                    inputBmp = null;
                }
                catch (Exception) { }

                ReaderLog.Info("顔写真消去. 特徴量取得終了.");
            }
        }

        /// <summary>
        /// 顔照合開始要求受信
        /// </summary>
        /// <param name="evt">イベント</param>
        /// <param name="msg">メッセージ(CommMessage)</param>
        /// <returns></returns>
        internal int F0202(DEF_MEVT evt, CommMessage msg)
        {
            // This is the request's own image, disposed in finally, so the sender must not use
            // facePict after queuing the request.
            Bitmap bmp = null;

            try
            {
                ReaderLog.Info("F0202.sts={0}({0:d}),evt={1}({1:d})", fThisStatus, evt);
                //メッセージ構造体
                CommMessage sendMsg = new CommMessage();    //送信用
                msgFaceAuthMsgRes resBody = new msgFaceAuthMsgRes();

                // On a hard error this stop request is queued to this same thread before the reply
                // is sent, so it is handled ahead of any request the main thread sends on that
                // reply. It returns the state to INIT and clears the card features.
                CommMessage loopbackMsg = new CommMessage();
                loopbackMsg.head.messageID = CommMessage.DEF_MSGID_STOP_FACE_AUTH_REQ;

                msgFaceAuthMsgReq reqBody = new msgFaceAuthMsgReq();
                msg.getMsgBody(ref reqBody);

                int retInt;
                float[] quality = null;
                string msg_detail;
                Int16 score = 0;

                //顔写真(Bitmap) ← データ取得
                bmp = reqBody.facePict;
                // A missing image counts as a hard error: the stop request is queued, then an
                // ERROR reply with IMAGE_NG is sent, so a new extraction is needed before any
                // further verification.
                if (bmp == null)
                {
                    setMessage(loopbackMsg);
                    faceVerifyError(DEF_RESULT_CODE.ERROR, CommConst.DEF_FACEVERIFY_ERROR_TYPE.FACEVERIFY_IMAGE_NG);
                    ReaderLog.Error("顔照合要求：顔写真不正(NULL)");
                    return 0;
                }


                // ***** 顔照合 *****
                retInt = faceVerify1vs1(fCardFeatureData, bmp, maskCorrectionValue, 0, reqBody.spoofFlag, qualityMode, out FaceVerify1vs1Caller.sFaceDataInfo_T faceDataInfo);

                // The call above passes 0 as the system flag, the request's spoofFlag as the
                // spoofing-detection flag and qualityMode as the quality-check flag, matched by
                // position to faceVerify1vs1's parameters.
                msg_detail = "";
                if (!NativeMethodsFaceVerify1vs1.FACE_VERIFY_RESULT_CD_LIST.TryGetValue(retInt, out msg_detail))
                {
                    msg_detail = "FaceVerify1vs1ライブラリから予期せぬエラー";
                }
                ReaderLog.SecretLog(string.Format("FaceVerify1vs1 calcScoreFromFeature {0} score={1} maskCorrectionValue={2}", msg_detail, faceDataInfo.scoreVerify, maskCorrectionValue));

                // Code 0 sends the score and quality. Codes -32, 1 and 3 are reported with result
                // SUCCESS and an NG reason while the state stays VSTART, so the main thread can
                // retry with another capture. Any other code is a hard error that queues the stop
                // request.
                if (retInt == 0)
                {
                    ReaderLog.Info("顔撮影 顔検出成功");
                    quality = faceDataInfo.quality;
                    // The library score is narrowed to Int16 to fit the reply's faceScore field.
                    score = (Int16)faceDataInfo.scoreVerify;

                    resBody.result = 0;
                    resBody.NGReason = 0;
                    resBody.faceScore = score;
                    resBody.faceQuality = quality;
                    sendMsg.setMsgBody(resBody);
                    sendMsg4MainThread(sendMsg);
                }
                else if (retInt == -32)
                {
                    ReaderLog.Info("顔照合要求：顔検出不可");
                    // Because of the NO_FACE reason, faceVerifyError also sets the score to -1000.
                    faceVerifyError(DEF_RESULT_CODE.SUCCESS, CommConst.DEF_FACEVERIFY_ERROR_TYPE.FACEVERIFY_NO_FACE);
                }
                else if (retInt == 1)
                {
                    ReaderLog.Info("顔照合要求：なりすまし検知");
                    faceVerifyError(DEF_RESULT_CODE.SUCCESS, CommConst.DEF_FACEVERIFY_ERROR_TYPE.FACESD_SPOOFING);
                }
                else if (retInt == 3)
                {
                    ReaderLog.Info("顔照合要求：顔枠領域外");
                    faceVerifyError(DEF_RESULT_CODE.SUCCESS, CommConst.DEF_FACEVERIFY_ERROR_TYPE.FACESD_UNKNOWN);
                }
                else
                {
                    ReaderLog.Info("顔照合要求：その他のエラー");
                    // The stop request is queued before the error reply, so it is handled ahead of
                    // anything the main thread sends after it reads that reply.
                    setMessage(loopbackMsg);
                    faceVerifyError(DEF_RESULT_CODE.ERROR, CommConst.DEF_FACEVERIFY_ERROR_TYPE.OTHER_ERROR);
                }

                // Every outcome returns 0 and none changes the state here; only the queued stop
                // request moves it back to INIT.
                return 0;
            }
            catch (Exception e)
            {
                // An exception sends an application error without queuing the stop request, so the
                // state stays VSTART and the card features are kept.
                appError(DEF_APP_ERROR_CODE_FACEVERIFY);
                ReaderLog.Fatal("F0202 error. msg={0} stacktrace={1}", e.Message, e.StackTrace);
                return -1;
            }
            finally
            {
                //取り込んだ顔写真を消去
                try
                {
                    // Disposing here covers every path, including the null check, library errors
                    // and exceptions.
                    if (bmp != null)
                        bmp.Dispose();
                    bmp = null;
                }
                catch (Exception) { }

                ReaderLog.Info("撮影画像消去. 顔画像消去.");
            }
        }

        /// <summary>
        /// 顔照合停止要求受信
        /// </summary>
        /// <param name="evt">イベント</param>
        /// <param name="msg">メッセージ(CommMessage)</param>
        /// <returns></returns>
        internal int F0203(DEF_MEVT evt, CommMessage msg)
        {
            try
            {
                // The table allows a stop only in VSTART. The handler clears the card features,
                // returns the state to INIT and sends no reply to the main thread.
                ReaderLog.Info("F0203.sts={0}({0:d}),evt={1}({1:d})", fThisStatus, evt);
                //取り込んだ特徴量データを消去
                disposeFeatureData();

                fThisStatus = DEF_MSTATE.INIT;
                return 0;
            }
            catch (Exception e)
            {
                appError(DEF_APP_ERROR_CODE_FACEVERIFY);
                ReaderLog.Fatal("F0203 error. msg={0} stacktrace={1}", e.Message, e.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// 顔照合終了要求受信
        /// </summary>
        /// <param name="evt">イベント</param>
        /// <param name="msg">メッセージ(CommMessage)</param>
        /// <returns></returns>
        internal int F9999(DEF_MEVT evt, CommMessage msg)
        {
            // The table sends an exit request here from every state.
            ReaderLog.Info("F9999.sts={0}({0:d}),evt={1}({1:d})", fThisStatus, evt);

            try
            {
                // なりすまし検知ライブラリ終了
                ReaderLog.Info("なりすまし検知ライブラリ終了");
                // The spoofing-detection library is shut down first, then the face-verification
                // library.
                FaceSDCaller.destroy();

                // 顔認証ライブラリ終了
                ReaderLog.Info("顔認証ライブラリ終了");
                FaceVerify1vs1Caller.exit();
                //取り込んだ特徴量データを消去
                disposeFeatureData();

                // スレッドを停止
                fThisThreadStatus = false;
                // This handler runs on the worker itself. Once the queue below is emptied, the
                // inner loop ends, the outer loop sees the false flag and exits. From here on
                // sendMsg4MainThread drops every message, so no reply is sent for the exit
                // request.
                fThisThreadEvent.Set();

                // メッセージキュー開放
                while (!fThisThreadRcvQueue.IsEmpty)
                {
                    // Requests queued behind the exit request are discarded without being handled.
                    fThisThreadRcvQueue.TryDequeue(out CommMessage cmRetMsg);
                }

                return 0;
            }
            catch (Exception e)
            {
                appError(DEF_APP_ERROR_CODE_FACEVERIFY);
                ReaderLog.Fatal("F9999 error. msg={0} stacktrace={1}", e.Message, e.StackTrace);
                return -1;
            }
        }


        #endregion // プロセス処理

        #region メイン送信用メソッド

        /// <summary>
        /// メイン送信メソッド
        /// </summary>
        /// <param name="msg"></param>
        private void sendMsg4MainThread(CommMessage msg)
        {
            if (msg == null)
            {
                ReaderLog.Warn("Not Found Send Message.");
                return;
            }

            // Without a main queue or event there is nowhere to deliver the message, so it is
            // dropped with a warning.
            if (m_mainRcvQueue == null || m_mainThrEvent == null)
            {
                ReaderLog.Warn("Thread Not Active.");
                return;
            }

            // 自スレッド状態Active以外はメッセージキューに積まずに終了
            if (!fThisThreadStatus)
            {
                // Once the run flag is false, replies and error reports are dropped without a log.
                return;
            }

            // The message is queued before the event is set, the same order setMessage uses, so
            // the main thread finds it when it wakes.
            m_mainRcvQueue.Enqueue(msg);
            m_mainThrEvent.Set();

            ReaderLog.Info("send Message for Main. {0}", msg.head.messageID);

        }

        #endregion // メイン送信用メソッド

        #region エラー終了要求送信メソッド

        /// <summary>
        /// 初期化済みデータ送信
        /// </summary>
        /// <param name="errorDetail">errorDetail</param>
        /// <param name="transactionId">transactionId</param>
        private void initError(CommConst.DEF_ERROR_CODE errorCode, string errorDetail, string transactionId = null)
        {
            // Builds the failed init response; transactionId defaults to null when the caller has
            // none.
            CommMessage sendMsg = new CommMessage();    //送信用
            msgInitMsgRes resBody = new msgInitMsgRes();

            resBody.msgBodyInitRsp = 1;    //INIT失敗
            resBody.errorDetail = errorDetail;
            resBody.threadID = CommConst.ThreadID.FACEVERIFY_THREAD;
            resBody.errorCode = errorCode;
            sendMsg.head.transactionID = transactionId;
            sendMsg.setMsgBody(resBody);
            sendMsg4MainThread(sendMsg);
        }

        /// <summary>
        /// アプリエラー要求送信
        /// </summary>
        public void appError(CommConst.DEF_ERROR_CODE errorCode)
        {
            //メッセージ構造体
            CommMessage sendMsg = new CommMessage();    //送信用
            // This is an error request, not a response to any message, and it carries no
            // transactionID.
            msgErrorMsgReq resBody = new msgErrorMsgReq();

            resBody.threadID = CommConst.ThreadID.FACEVERIFY_THREAD;
            resBody.errorCode = errorCode;
            // Error type and message code are both derived from the error code by CommConst; the
            // subtype AP and branch number "004" are fixed for this thread.
            resBody.errorType = CommConst.getErrorCode2ErrorType(errorCode);
            resBody.errorMessageCode = CommConst.getErrorCode2ErrorMsgCode(errorCode);
            resBody.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.AP;
            resBody.errorBranchNo = "004";

            sendMsg.setMsgBody(resBody);
            sendMsg4MainThread(sendMsg);
        }

        #endregion // エラー終了要求送信メソッド

        #region その他メソッド
        private void getInitInfo()
        {
        }

        /// <summary>
        /// エラーをIFSに送信/フロント画面に結果を通知
        /// </summary>
        /// <param name="ngReason"></param>
        /// <param name="transactionId"></param>
        private void extractFeatureError(CommConst.DEF_FACEVERIFY_ERROR_TYPE ngReason, string transactionId)
        {
            CommMessage sendMsg = new CommMessage();    //送信用
            msgFeatureExtractionMsgRes resBody = new msgFeatureExtractionMsgRes();
            sendMsg.head.transactionID = transactionId;
            resBody.result = 1;
            resBody.NGReason = (int)ngReason;
            // Failure replies carry 19 zeroed quality values rather than null.
            resBody.faceQuality = new float[19];
            sendMsg.setMsgBody(resBody);

            sendMsg4MainThread(sendMsg);
        }

        /// <summary>
        /// 抽出成功した結果をIFSに送信
        /// </summary>
        /// <param name="result"></param>
        /// <param name="ngReason"></param>
        private void faceVerifyError(DEF_RESULT_CODE result, CommConst.DEF_FACEVERIFY_ERROR_TYPE ngReason)
        {
            // Used both for soft outcomes (result SUCCESS with an NG reason) and for hard errors
            // (result ERROR); no transactionID is set on these replies.
            CommMessage sendMsg = new CommMessage();    //送信用
            msgFaceAuthMsgRes resBody = new msgFaceAuthMsgRes();
            resBody.result = (int)result;
            resBody.NGReason = (int)ngReason;
            if (ngReason == CommConst.DEF_FACEVERIFY_ERROR_TYPE.FACEVERIFY_NO_FACE)
            {
                // 顔照合スコアはマイナスの値が取れないため、
                // UIのカウント処理で照合NGとして数えないよう-1000を送信する
                resBody.faceScore = -1000;
            }
            // 19 zeroed quality values, the same as feature-extraction failures.
            resBody.faceQuality = new float[19];
            sendMsg.setMsgBody(resBody);

            sendMsg4MainThread(sendMsg);
        }

        /// <summary>
        /// 顔特徴量取得
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="featureData"></param>
        /// <returns></returns>
        private int extractFeature(DEF_MEVT evt, Bitmap bmp, out byte[] featureData, out FaceVerify1vs1Caller.sFaceInfo_T faceFrame, out float[] quality, out string logMsg, int qualityMode)
        {
            // The stopwatch times only the service call, not the logging around it.
            var sw = new Stopwatch();
            logMsg = "";

            ReaderLog.Info("Image: w={0}, h={1}", bmp.Width, bmp.Height);

            sw.Restart();
            int response = faceVerify1vs1Service.ExtractFeature(bmp, out featureData, out faceFrame, out quality, qualityMode);
            sw.Stop();
            ReaderLog.Info("FaceVerify.ExtractFeature() time={0}", sw.ElapsedMilliseconds);

            // The text is returned through logMsg; for codes missing from the table a generic text
            // is used.
            if (!NativeMethodsFaceVerify1vs1.FACE_VERIFY_RESULT_CD_LIST.TryGetValue(response, out logMsg))
            {
                logMsg = "FaceVerify1vs1ライブラリから予期せぬエラー";
            }

            ReaderLog.Info("FaceVerify.ExtractFeature(), ret={0}", response);
            // Quality values are logged only on success, each labeled by the entry at the same
            // index in DEF_APP_QUALITY_LIST, so that list needs at least as many entries as
            // quality has.
            if (response == 0)
            {
                ReaderLog.Debug("faceFrame x={0} y={1} w={2} h={3}", faceFrame.x, faceFrame.y, faceFrame.width, faceFrame.height);
                for (int k = 0; k < quality.Length; k++)
                {
                    ReaderLog.Debug("[{0}] = {1}", FaceVerify1vs1Caller.DEF_APP_QUALITY_LIST[k], quality[k]);
                }
            }

            if (fPersonalInfoFlg)
            {
                // The file name joins the event name and the current local time, for example
                // FEATURE_ followed by the time digits and .bmp.
                string tmpFileName = string.Format("{0}_{1}.bmp", evt, DateTime.Now.ToString("yyyyMMddhhmmssfff"));
                MainUtil.writeBmpImage(tmpFileName, bmp);
            }

            return response;
        }

        /// <summary>
        /// 顔照合
        /// </summary>
        /// <param name="cardFeatureData"></param>
        /// <param name="CaptureImage"></param>
        /// <param name="mask_correction_value"></param>
        /// <param name="faceDataInfo"></param>
        /// <returns></returns>
        private int faceVerify1vs1(byte[] cardFeatureData, Bitmap CaptureImage, int mask_correction_value, int systemFlag, int faceSDR_Flag, int qualityCheck_Flag, out FaceVerify1vs1Caller.sFaceDataInfo_T faceDataInfo)
        {
            int response = 0;
            // The score and face data come from the service; the return code is only looked up for
            // logging and then passed back unchanged.
            response = faceVerify1vs1Service.CalcScoreFromFeature(cardFeatureData, CaptureImage, mask_correction_value, systemFlag, faceSDR_Flag, qualityCheck_Flag, out faceDataInfo);

            string msg_detail = "";
            if (!NativeMethodsFaceVerify1vs1.FACE_VERIFY_RESULT_CD_LIST.TryGetValue(response, out msg_detail))
            {
                msg_detail = "FaceVerify1vs1ライブラリから予期せぬエラー";
            }
            ReaderLog.Info(string.Format("FaceVerify1vs1 calcScoreFromFeature {0} score={1} maskCorrectionValue={2}", msg_detail, faceDataInfo.scoreVerify, mask_correction_value));

            return response;
        }

        /// <summary>
        /// 特徴量データ消去
        /// </summary>
        private void disposeFeatureData()
        {
            // Called by the stop and exit handlers and by Dispose, so the card features never
            // outlive a stop, an exit or disposal.
            fCardFeatureData = null;
            // clearFaceInfo is called on the field itself, so the stored frame is reset in place.
            fCardFaceFrame.clearFaceInfo();
            fCardQuality = null;
        }
        #endregion // その他メソッド

        #region dispose処理

        #region IDisposable Support
        /// <summary>
        /// Makes the second and later Dispose calls do nothing.
        /// </summary>
        private bool disposedValue = false; // 重複する呼び出しを検出するには

        protected virtual void Dispose(bool disposing)
        {
            // The card features are cleared whether or not disposing is true.
            if (!disposedValue)
            {
                // 特徴量データの解放
                disposeFeatureData();

                if (disposing)
                {
                    // マネージリソースの解放
                    fThisThreadStatus = false;
                    // Clearing the flag and setting the event wakes the worker so that its loop
                    // ends; the event is then disposed.
                    fThisThreadEvent.Set();
                    fThisThreadEvent.Dispose();
                }
                disposedValue = true;

            }
        }

        // このコードは、破棄可能なパターンを正しく実装できるように追加されました。
        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップコードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
            // No finalizer is declared in this class; the call follows the usual dispose pattern.
            GC.SuppressFinalize(this);
        }


        #endregion IDisposable Support

        #endregion dispose処理
    }
}
