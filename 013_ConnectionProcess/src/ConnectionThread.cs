/*
 * Runs the connection process worker. A dedicated thread waits on an auto-reset event and drains a
 * concurrent queue of CommMessage requests. It maps each message ID to an event and dispatches it
 * through a state-by-event table of handler methods. Messages reach the queue through putQueueMsg
 * or setMessage, or through the pipe connector; the constructor builds that connector in a
 * background retry loop that shares the same event and queue. Handlers mostly start background
 * tasks that call the reader libraries (or use configured debug values) and send results to the
 * main process with sendMsg4MainThread. A handler's return value decides whether its message
 * leaves the queue, and the state field picks both the table row and the polling check run before
 * each dispatch; call startThread after construction.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using EvdeLio;
using OnshiAuth;
using OpenCvSharp;
using OpenCvSharp.Extensions;


namespace ConnectionProcess
{
    /// <summary>
    ///接続プロセススレッドクラス
    /// </summary>
    partial class ConnectionThread : IDisposable
    {
        /// <summary>スレッド</summary>
        internal Thread thisThread;
        /// <summary>呼出元フォーム</summary>
        private FormConnectionProcess m_form;
        /// <summary>Mainへのパイプ通信コネクター(SV)</summary>
        private EvdeLio.IProcessConnector mProcConnector = null;
        /// <summary>ICカード処理中フラグ</summary>
        internal bool icCardCheckFlg;
        /// <summary>デバッグモード</summary>
        internal bool mOnshiAuthDebugMode;
        /// <summary>
        /// Cleared by F0006 together with the stored identifier when IC card monitoring is stopped.
        /// </summary>
        internal bool bEjectDetectIC;
        /// <summary>オンシステム資格確認ライブラリのバージョン</summary>
        private uint mOnVersion;
        /// <summary>状態</summary>
        private DEF_STATE state;
        private bool mGetDiagnosisDispFlg;
        public bool prescriptionExecutionFlg;
        /// <summary>
        /// Backing field for the mExecuteTask property; assign through the property so that every
        /// replacement of the task handle is logged.
        /// </summary>
        private Task _mExecuteTask;
        /// <summary>スレッドステータス(Getのみ)</summary>
        private bool mThisThreadStatus = true;
        /// <summary>スレッドイベント(SingleEvent)</summary>
        internal AutoResetEvent mThisThreadEvent = new AutoResetEvent(false);
        /// <summary>スレッド受信キュー</summary>
        internal ConcurrentQueue<CommMessage> mThisThreadRcvQueue = new ConcurrentQueue<CommMessage>();
        /// <summary>スレッドステータス(Get/Set兼用)</summary>
        internal bool thisThreadStatus = true;
        /// <summary>Mainプロセスへの名前付きパイプ名(SV)</summary>
        private string mStrPipeName = "";
        /// <summary>終了トークン(SV)</summary>
        private EvdeLio.BlockingCancellationTokenSource mCancelToken = new BlockingCancellationTokenSource();
        /// <summary>iniファイルに記載されているログインID</summary>
        internal string mLoginID = EvdeLio.Configure.DEF_LOGIN_ID;
        /// <summary>iniファイルに記載されているカードリーダ名</summary>
        internal string mReaderName = EvdeLio.Configure.DEF_CARD_READER_NAME;
        /// <summary>ICカードリーダペアリング対象リーダ名（iniファイルに記載されているカードリーダのペアリング先）(V)</summary>
        internal string mPairReaderName = "";
        /// <summary>ICカードリーダペアリング対象リーダ名（カードリーダ自体が持つリーダ名）</summary>
        internal string mPairReaderRegName = EvdeLio.Configure.DEF_PAIR_CARDREADER_DEVICE_NAME;
        /// <summary>識別子</summary>
        private string mIdentifier = "";

        /// <summary>
        /// 0:予約,1:会計後予約,2:指示,3:入力,4:代行,5:オンライン資格確認結果なし,6:オンライン資格確認結果あり
        /// </summary>
        private string[] mSelectedPrescriptions = new string[] { };

        internal bool bEjectDetectSP = true;

        /// <summary>紹介状選択情報</summary>
        /// <remarks>0:印刷なし, 1:A4, 2:折紙（複数選択可）</remarks>
        private string[] mSelectedReferral = new string[] { };

        /// <summary>スタッフID</summary>
        internal string mStaffID = "";

        /// <summary>
        /// 0:設定なし, 1:長期, 2:減額, 3:まとめて医療公費, 4:スマートフォン, 5:減額(リアルタイム),6:標準負担額・特別療養費(リアルタイム),
        /// 7: 多剤投与減算, 8: 精神通院加算, 9: 長期処方超(25 日以上)
        /// </summary>
        private string[] mSelectedMedicalExpenseSubsidy = new string[] { };

        /// <summary>
        ///コンストラクタ
        /// </summary>
        /// <param name="form">呼出元(FormConnectionProcess)</param>
        internal ConnectionThread(FormConnectionProcess form)
        {
            // Logging is started before anything else so the banner and every later constructor
            // step are recorded in the same log.
            EvdeLio.ReaderLog.startLog();
            // The assembly attributes below are read with direct casts and dereferenced at once,
            // so each of these attributes must be present on the assembly or the constructor
            // throws.
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            EvdeLio.ReaderLog.Info("****************************************************");
            EvdeLio.ReaderLog.Info("*    Product             : {0}", Assembly.GetExecutingAssembly().GetName().Name);
            EvdeLio.ReaderLog.Info("*    AssemblyVersion     : {0}", Assembly.GetExecutingAssembly().GetName().Version);
            EvdeLio.ReaderLog.Info("*    AssemblyFileVersion : {0}", ((AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(myAssembly, typeof(AssemblyFileVersionAttribute))).Version);
            EvdeLio.ReaderLog.Info("*    Description         : {0}", ((AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(myAssembly, typeof(AssemblyDescriptionAttribute))).Description);
            EvdeLio.ReaderLog.Info("*    Configuration       : {0}", ((AssemblyConfigurationAttribute)Attribute.GetCustomAttribute(myAssembly, typeof(AssemblyConfigurationAttribute))).Configuration);
            EvdeLio.ReaderLog.Info("*    Company             : {0}", ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(myAssembly, typeof(AssemblyCompanyAttribute))).Company);
            EvdeLio.ReaderLog.Info("*    Copyright           : {0}", ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(myAssembly, typeof(AssemblyCopyrightAttribute))).Copyright);
            EvdeLio.ReaderLog.Info("****************************************************");
            EvdeLio.ReaderLog.Info("************   ConnectionProcess Start  ************");
            m_form = form;
            // This configured pipe name is the one the connect loop below passes to
            // createClientProcessComm on every attempt.
            mStrPipeName = EvdeLio.Configure.DEF_FAREADER_PIPE_BASE_NAME;
            EvdeLio.CommConst.constInit();
            // When true, the handlers in this class use configured debug results and delays
            // instead of calling OnshiAuthApi and F5FRKJNH directly.
            mOnshiAuthDebugMode = Convert.ToBoolean(EvdeLio.Configure.ONSHI_AUTH_DEBUG_MODE);
            EvdeLio.ReaderLog.Info("OnshiAuthDebugMode : {0}", mOnshiAuthDebugMode);
            

            EvdeLio.ReaderLog.Info("Pipe Connect start.Pipe={0}", mStrPipeName);
            // The pipe connection runs on a pool task so the constructor returns at once; messages
            // from the main process can only arrive after this loop succeeds, while putQueueMsg
            // and setMessage work immediately.
            Task.Run(() =>
             {
                 int retCd = -1;
                 do
                 {
                     // A new connector is built only when the previous attempt discarded it, and
                     // it is given this thread's event and queue so that received messages land in
                     // the same queue that run() drains.
                     if (mProcConnector == null)
                     {
                         mProcConnector = new EvdeLio.ProcessConnector(mThisThreadEvent, mThisThreadRcvQueue);
                     }
                     // A return of 0 means connected; any other value counts as a failed attempt
                     // and the loop tries again straight away.
                     retCd = mProcConnector.createClientProcessComm(mStrPipeName, true);
                     if (retCd != 0)
                     {
                         // The failed connector is closed and dropped so the next pass starts from
                         // a fresh instance instead of reusing a half-open one.
                         mProcConnector.closeConnectProcess();
                         mProcConnector = null;
                         EvdeLio.ReaderLog.Info("Pipe Connect retry.");
                     }
                 } while (retCd != 0 && thisThreadStatus);

                 // The retry loop checks thisThreadStatus, which is a different flag from the
                 // mThisThreadStatus used by run(); success is logged only when the connection
                 // actually came up before that flag was cleared.
                 if (retCd == 0 && thisThreadStatus)
                 {
                     EvdeLio.ReaderLog.Info("Pipe Connect ok.");
                 }
             });
        }
        /// <summary>
        ///スレッド起動
        /// </summary>
        internal void startThread()
        {
            //スレッド作成
            this.thisThread = new Thread(new ThreadStart(this.run));
            // スレッド名設定
            this.thisThread.Name = "main";
            // スレッド起動
            this.thisThread.Start();
        }
        /// <summary>
        ///リソース破棄
        /// </summary>
        public void Dispose()
        {
            // The token is set to null after disposal so the null check in F0006 skips Cancel
            // instead of reaching a disposed source.
            if (mCancelToken != null)
            {
                mCancelToken.Dispose();
            }
            mCancelToken = null;
            if (mThisThreadEvent != null)
            {
                // Close releases the wait handle that run() and the pipe connector signal, so
                // Dispose should run only after the worker thread no longer waits on it.
                mThisThreadEvent.Close();
            }

            GC.SuppressFinalize(this);
        }
        /// <summary>
        ///メッセージキューイング
        /// </summary>
        ///<param name="msg">キューイングメッセージ(CommMessage)(I)</param>
        public void putQueueMsg(CommMessage msg)
        {
            // メッセージをキューイング
            mThisThreadRcvQueue.Enqueue(msg);
            // 受信キューへイベント設定
            mThisThreadEvent.Set();
        }

        /// <summary>
        /// フロント側へ送信
        /// </summary>
        /// <param name="msg">フロント側へ送信メッセージ(CommMessage)(I)</param>
        private void sendMsg4MainThread(CommMessage msg)
        {
            // スレッドID書き込み
            msg.head.threadID = (int)EvdeLio.CommConst.ThreadID.CONNECTION_THREAD;

            // Replies depend on the connector created by the constructor's retry loop, so they can
            // only be delivered once the pipe has connected.
            mProcConnector.sendProcessMsg(msg);

            // 送信ログ
            EvdeLio.ReaderLog.Info("Send Message for FaceAuthReader. Message ID = {0}", msg.head.messageID);
        }

        /// <summary>
        /// フロント側からの受信メッセージ
        /// </summary>
        /// <param name="msg">フロント側から受信メッセージ(CommMessage)(I)</param>
        public void setMessage(EvdeLio.CommMessage msg)
        {
            // 送信ログ
            EvdeLio.ReaderLog.Info("Send Message for ConnectionThread. Message ID = {0}", msg.head.messageID);
            // キューイング
            mThisThreadRcvQueue.Enqueue(msg);
            // メッセージ受信キューイングイベント
            mThisThreadEvent.Set();
        }


        /// <summary>
        /// F0001 stores its CompOrAbort task here after calling CancelRunningTask, and F0102 stores
        /// its portrait task here after calling WaitRunningTask.
        /// </summary>
        private Task mExecuteTask
        {
            get { return _mExecuteTask; }
            set
            {
                EvdeLio.ReaderLog.Debug("Execute Task Update.");
                _mExecuteTask = value;
            }
        }
        /// <summary>
        /// 接続プロセス通信スレッド処理
        /// </summary>
        private void run()
        {
            // イベント＝＞関数対応テーブル
            MatrixFunctions[,] FnMatrix = {
                /*S_00*/ {   F0000,        F0001,       _FNOP,        _FNOP,   _FNOP,   _FNOP,        F0006,       _FNOP,       F0008,    F0009,     F9999,       F0011,     _FNOP,    _FNOP,     _FNOP,       _FNOP,       F0016,          F0017,     _FNOP    },
                /*S_01*/ {   _FNOP,        _FNOP,      F0102,        F0103,   F0104,   F0105,        F0106,       F0107,       F0008,    F0009,     F9999,       F0011,     _FNOP,    _FNOP,     _FNOP,       _FNOP,       _FNOP,          F0017,     _FNOP    },
                /*S_02*/ {   _FNOP,        _FNOP,      _FNOP,        _FNOP,   _FNOP,   _FNOP,        _FNOP,       _FNOP,       F0008,    F0009,     F9999,       _FNOP,     F0212,    F0213,     F0214,       F0215,       _FNOP,          _FNOP,     F0218,   },
            };

            string strLog;

            // Any exception from a handler or from indexing the table ends the loop. The finally
            // block then closes the pipe and the form, so a single failing handler shuts down the
            // whole connection process.
            try
            {
                // The loop runs until mThisThreadStatus is cleared by a failed peek or dequeue
                // below, or until an exception escapes.
                while (mThisThreadStatus)
                {
                    /////////////////////////////////////
                    //　　　イベント付き事前処理（ここから）
                    /////////////////////////////////////
                    bool bResult = mThisThreadEvent.WaitOne(1000);
                    // WaitOne(1000) returns false on timeout, so these state-specific checks run
                    // about once a second even when no message arrives, and again after every
                    // wake-up.
                    if (state == DEF_STATE.S_01)
                    {
                        ICCardCheck();
                    }
                    else if (state == DEF_STATE.S_02)
                    {
                        SmartPhoneExistsCheck();
                    }
                    /////////////////////////////////////
                    //　　　イベント付き事前処理（ここまで）
                    /////////////////////////////////////
                    if (bResult)
                    {
                        // An AutoResetEvent collapses several Set calls into one wake-up, so the
                        // whole queue is drained here rather than one message per signal; the
                        // status check lets a failed peek or dequeue stop the draining.
                        while (mThisThreadRcvQueue.Count() != 0 && mThisThreadStatus)
                        {
                            EvdeLio.CommMessage portMsg;
                            // Count was non-zero just before, so a failed peek is treated as a
                            // broken queue and stops the thread.
                            if (!mThisThreadRcvQueue.TryPeek(out portMsg))
                            {
                                //Peekで取得出来なかったらCase外のメッセージが入ってるはず
                                mThisThreadStatus = false;
                                break;
                            }
                            EvdeLio.ReaderLog.Info("Message Peek. MessageID = {0}", portMsg.head.messageID);
                            strLog = string.Concat(" 受信メッセージID=", portMsg.head.messageID.ToString(), Environment.NewLine);

                            // E00 is only an initial value: every case below overwrites it, and
                            // the default case never reaches the dispatch.
                            DEF_MEVT ev = DEF_MEVT.E00_THREAD_CREATE;

                            switch (portMsg.head.messageID)
                            {
                                // Each message ID becomes an event whose numeric value selects the
                                // column of FnMatrix.
                                case EvdeLio.CommMessage.DEF_MSGID_INIT_REQ:
                                    ev = DEF_MEVT.E00_THREAD_CREATE;
                                    break;

                                case EvdeLio.CommMessage.DEF_MSGID_ICCARD_CHECK_REQ:
                                    ev = DEF_MEVT.E01_ICCARD_MODE_CHECK_NOTICE;
                                    break;

                                case EvdeLio.CommMessage.DEF_MSGID_GET_FACE_PICT_REQ:
                                    ev = DEF_MEVT.E02_FACE_PHOTO_REQ;
                                    break;

                                case EvdeLio.CommMessage.DEF_MSGID_NOPIN_AUTH_REQ:
                                    ev = DEF_MEVT.E03_NOT_PIN_AUTH_REQ;
                                    break;

                                case EvdeLio.CommMessage.DEF_MSGID_PIN_AUTH_REQ:
                                    ev = DEF_MEVT.E04_PIN_AUTH_REQ;
                                    break;

                                case EvdeLio.CommMessage.DEF_MSGID_VISUALLY_CHECK_REQ:
                                    ev = DEF_MEVT.E05_VISUALLY_CHECK_REQ;
                                    break;

                                case EvdeLio.CommMessage.DEF_MSGID_STOP_MONITORING_CARD_REQ:
                                    ev = DEF_MEVT.E06_CARD_MONITOR_STOP_REQ;
                                    break;

                                case EvdeLio.CommMessage.DEF_MSGID_NO_PIN_AUTH_FIRST_REQ:
                                    ev = DEF_MEVT.E07_NO_PIN_AUTH_FIRST_REQ;
                                    break;

                                case EvdeLio.CommMessage.DEF_MSGID_RECORD_INSURANCE_ASYNC_REQ:
                                    ev = DEF_MEVT.E08_RECORD_INSURANCE_ASYNC_REQ;
                                    break;

                                case EvdeLio.CommMessage.DEF_MSGID_CHECK_MODE_REQ:
                                    ev = DEF_MEVT.E09_MODE_CHECK_REQ;
                                    break;

                                // The application-exit and process-exit requests both map to E10,
                                // which column 10 of every row sends to F9999.
                                case EvdeLio.CommMessage.DEF_MSGID_EXIT_APP_REQ:
                                    ev = DEF_MEVT.E10_EXIT_NOTICE;
                                    break;

                                case EvdeLio.CommMessage.DEF_MSGID_EXIT_PEOCESS_REQ:
                                    ev = DEF_MEVT.E10_EXIT_NOTICE;
                                    break;

                                case EvdeLio.CommMessage.DEF_MSGID_CARDREADER_CONNECTION_REQ:
                                    ev = DEF_MEVT.E11_CARDREADER_CONNECTION_REQ;
                                    break;

                                case EvdeLio.CommMessage.DEF_MSGID_SP_EXIST_REQ:
                                    ev = DEF_MEVT.E12_SP_EXISTS_REQ;
                                    break;

                                case EvdeLio.CommMessage.DEF_MSGID_SP_PIN_AUTH_REQ:
                                    ev = DEF_MEVT.E13_SP_PIN_AUTH_REQ;
                                    break;

                                case EvdeLio.CommMessage.DEF_MSGID_SP_BIO_AUTH_REQ:
                                    ev = DEF_MEVT.E14_SP_BIO_AUTH_REQ;
                                    break;

                                case EvdeLio.CommMessage.DEF_MSGID_STOP_MONITORING_SP_REQ:
                                    ev = DEF_MEVT.E15_SP_MONITORING_STOP_REQ;
                                    break;

                                case EvdeLio.CommMessage.DEF_MSGID_PASSCODE_VERIFY_REQ:
                                    ev = DEF_MEVT.E16_PASSCODE_VERIFY_REQ;
                                    break;

                                case EvdeLio.CommMessage.DEF_MSGID_ABORT_ICCARD_CHECK_REQ:
                                    ev = DEF_MEVT.E17_ABORT_ICCARD_EXISTS_REQ;
                                    break;

                                // The left-behind request maps to E18, the last column, which only
                                // the S_02 row handles (F0218).
                                case EvdeLio.CommMessage.DEF_MSGID_SP_LEFT_BEHIND_REQ:
                                    ev = DEF_MEVT.E18_SP_EXISTS_REQ;
                                    break;

                                // Unknown IDs are removed from the queue and skipped, so they are
                                // never passed to a handler.
                                default:
                                    EvdeLio.ReaderLog.Warn("Invalid messageID = {0}", portMsg.head.messageID);
                                    mThisThreadRcvQueue.TryDequeue(out portMsg);
                                    continue;
                            }
                            // The table is indexed directly by the numeric values of state and ev,
                            // so row order must match DEF_STATE and column order must match
                            // DEF_MEVT. A value beyond the three rows or nineteen columns throws
                            // IndexOutOfRangeException and ends the loop. For example, E02 in S_01
                            // calls F0102, while E02 in S_00 calls _FNOP.
                            int result = FnMatrix[(uint)state, (uint)ev](ev, portMsg);

                            // The message was only peeked before dispatch, so a handler result of
                            // 0 is the point where it is actually removed from the queue.
                            if (result == 0)
                            {
                                EvdeLio.ReaderLog.Debug("Message Dequeue. MessageID = {0}", portMsg.head.messageID);
                                //基本はDeqが成功するが、失敗するとQueが空になるまで永久ループになるので
                                //ログだけ要求して強制終了
                                if (!mThisThreadRcvQueue.TryDequeue(out portMsg))
                                {
                                    mThisThreadStatus = false;
                                    break;
                                }
                            }
                            else if (result == -1)
                            {
                                // -1 leaves the message at the head of the queue. The inner loop
                                // does not break, so the same message is peeked and dispatched
                                // again straight away until its handler returns 0 or the thread
                                // stops.
                                EvdeLio.ReaderLog.Info("Message Not Dequeue. MessageID = {0}", portMsg.head.messageID);
                            }
                            else
                            {
                                // Any other result also leaves the message in the queue, so it is
                                // dispatched again on the next pass of the inner loop.
                                EvdeLio.ReaderLog.Warn("Matrix Anomaly");
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The exception is logged with its full text, and the finally block still runs
                // every shutdown step.
                EvdeLio.ReaderLog.Fatal(String.Format("mThisThread error. msg = {0}", ex));
            }
            finally
            {
                // The connector can still be null here if the pipe never connected.
                if (mProcConnector != null)
                {
                    mProcConnector.closeConnectProcess();
                }
                closeForm();
                EvdeLio.ReaderLog.Info("************   ConnectionProcess Exit   ************");
                // Logging is ended last so the exit banner above is still written.
                EvdeLio.ReaderLog.endLog();
            }
        }

        /// <summary>
        /// Handles state and event pairs that have no action. It logs the state and event by name
        /// and number, and returns 0 so run() dequeues and drops the message.
        /// </summary>
        internal int _FNOP(in DEF_MEVT evt, in CommMessage msg)
        {
            EvdeLio.ReaderLog.Warn("_FNOP.sts={0}({0:d}),evt={1}({1:d})", state, evt);
            return 0;
        }

        /* 処理：接続プロセス起動メッセージ通知（機能ID：0000,テーブルID：11002） */
        internal int F0000(in DEF_MEVT evt, in CommMessage msg)
        {
            EvdeLio.ReaderLog.Info("execute.");
            try
            {
                //オンシステム資格確認ライブラリのバージョン情報を取得する
                if (getFaceAuthLibraryVersion(out mOnVersion) != 0)
                {
                    // If the version cannot be read, the handler stops without starting Execute;
                    // the start message is still dequeued because 0 is returned.
                    return 0;
                }

                // The version is compared as a plain number, so any value below 5000000 takes this
                // error path and Execute is not started.
                if (5000000L > mOnVersion)
                {
                    // オンシステムが5.0.0.0未満では、顔認証リーダではスマホ未対応
                    EvdeLio.ReaderLog.Error("スマホ対応未対応バージョンです。");
                    // The error report sent to the main process carries a GENERAL error type, the
                    // ONSHI_LIB_ERROR code and message code CODE906, attributed to this thread.
                    EvdeLio.CommMessage outMsg = new EvdeLio.CommMessage();
                    EvdeLio.msgErrorMsgReq reqBody = new
                        EvdeLio.msgErrorMsgReq();
                    reqBody.errorType = EvdeLio.CommConst.DEF_ERROR_TYPE.GENERAL;
                    reqBody.errorCode = EvdeLio.CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR;
                    reqBody.errorMessageCode = EvdeLio.CommConst.DEF_ERROR_MESSAGE_CODE.CODE906;
                    reqBody.threadID = CommConst.ThreadID.CONNECTION_THREAD;
                    outMsg.setMsgBody(reqBody);
                    sendMsg4MainThread(outMsg);
                    //GUI起動は継続する
                    return 0;
                }
            }
            catch (MissingMethodException)
            {
                // MissingMethodException is caught separately from other errors so that a library
                // without the version query gets its own log text; both paths send a general error
                // and return 0.
                EvdeLio.ReaderLog.Error("バージョン情報取得未対応バージョンです。");
                sendGeneralErrorForMain();
                return 0;
            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Error(String.Format("Error occurred while saving or writing the retrieved version information.. messeage = {0}", e));
                sendGeneralErrorForMain();
                return 0;
            }

            try
            {
                // Execute runs as a fire-and-forget task that is not stored in mExecuteTask. This
                // catch only sees failures to start the task, not exceptions thrown inside
                // Execute.
                Task.Run(() => Execute());
            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Error(String.Format("Error saving or writing thread initialization process.. messeage = {0}", e));
                sendGeneralErrorForMain();
            }
            return 0;
        }

        /* 処理：接続プロセスICカード検知確認（機能ID：0001,テーブルID：11003） */
        internal int F0001(in DEF_MEVT evt, in CommMessage msg)
        {
            EvdeLio.ReaderLog.Info("execute.");
            try
            {
                // CancelRunningTask is called before the new task replaces mExecuteTask, so the
                // previous handle is handled before it is overwritten.
                CancelRunningTask();

                // The handler returns 0 at once, so the request is dequeued while CompOrAbort is
                // still running in the background.
                mExecuteTask = Task.Run(() => CompOrAbort());
            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Error(String.Format("Error in saving and writing IC card detection process. messeage = {0}", e));
                sendGeneralErrorForMain();
            }
            return 0;
        }

        /* IC判定監視停止（機能ID：0006,テーブルID：11009） */
        internal int F0006(in DEF_MEVT evt, in CommMessage msg)
        {
            EvdeLio.ReaderLog.Info("execute.");
            // IC検知停止まで実行していたICカード有無確認処理を停止
            if (mCancelToken != null)
            {
                mCancelToken.Cancel();
            }

            // The IC eject flag and the stored identifier are reset in the same step as the
            // cancellation, before the reply is built.
            bEjectDetectIC = false;

            mIdentifier = "";

            // ICカードリーダ制御停止結果通知
            CommMessage outMsg = new CommMessage();
            msgStopMonitoringMsgRes outBody = new
                msgStopMonitoringMsgRes();
            // The reply always reports SUCCESS; no step in this handler produces a failure code.
            outBody.errorCode = EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS;
            outMsg.setMsgBody(outBody);
            // メインスレッドへデータ送信
            sendMsg4MainThread(outMsg);

            return 0;
        }

        /* 処理：接続プロセス起動ICカードリーダ制御通知（機能ID：0009,テーブルID：11008） */
        internal int F0009(in DEF_MEVT evt, in CommMessage msg)
        {
            EvdeLio.ReaderLog.Info("execute.");

            try
            {
                //S_00,S_01 以外の共通メッセージが来たら、ステータスを返却先に戻してから対応する（F0008 と同じ）
                if (this.state == DEF_STATE.S_02)
                {
                    // Leaving S_02 first means that every later message on this thread is
                    // dispatched with the S_00 row of the table.
                    changeStatus(DEF_STATE.S_00);
                }

                // The mode query runs on a pool task so the dispatcher is not blocked. The handler
                // returns 0, so the request is dequeued before the reply is sent.
                Task.Run(() =>
                {
                    // 動作モード確認結果通知
                    EvdeLio.CommMessage outMsg = new EvdeLio.CommMessage();
                    EvdeLio.msgCheckModeMsgRes outBody = new
                        EvdeLio.msgCheckModeMsgRes();
                    uint ret;
                    uint mode;
                    // 動作モード問合せ

                    //「デバックモードカード状態テスト」のためには、カード時間をかけずに、ICカード挿入状態を制御する必要がある。
                    //それを実現するためにデバックモードを挟む。
                    if (!mOnshiAuthDebugMode)
                    {
                        // The real query fills mode through its out parameter, and ret is its
                        // return code; 0 means success in the checks below.
                        ret = OnshiAuthApi.ModeInquiry(out mode);
                    }
                    else
                    {
                        // Both the result and the mode come from configuration, so a nonzero
                        // configured result exercises the failure branch without a reader.
                        ret = Configure.ONSHI_AUTH_DEBUG_MODEINQUIRY_RESULT;
                        mode = Configure.ONSHI_AUTH_DEBUG_MODEINQUIRY_MODE;

                        int delayTime = Configure.ONSHI_AUTH_DEBUG_MODE_INQUIRY_DELAYTIME;
                        // Delays of zero or less are raised to 1 ms so that Thread.Sleep always
                        // gets a positive value; for example, -5 becomes 1.
                        if (delayTime <= 0)
                        {
                            delayTime = 1;
                        }
                        ReaderLog.Info("Wait Response of ModeInquiry... DelayTime:{0}", delayTime);
                        System.Threading.Thread.Sleep(delayTime);
                    }
                    OnshiAuthResult result = new OnshiAuthResult();
                    result.RetCode = ret;
                    {
                        // The return code is logged as eight hex digits; for example, 0 prints as
                        // 0x00000000 and 255 as 0x000000ff.
                        string strTmp = string.Format("0x{0}", ret.ToString("x8"));
                        ReaderLog.Info("[OnshiAuth] ModeInquiry retCode = {0}", strTmp);
                    }
                    if (ret != 0)
                    {
                        EvdeLio.ReaderLog.Info("[OnshiAuth] ModeInquiry Not Success");
                        // 動作モード問合せ(OnshiAuth.ModeInquiry)失敗
                        outBody.errorCode = (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)ret; // 返却された値をそのまま通知
                        // On failure the library's return code is cast straight into the
                        // result-code enum, and the mode is forced to MODE_NONE.
                        outBody.mode = EvdeLio.CommConst.DEF_PROCESS_MODE.MODE_NONE;
                        outMsg.setMsgBody(outBody);
                        // メインスレッドへデータ送信
                        sendMsg4MainThread(outMsg);
                        return;
                    }

                    EvdeLio.ReaderLog.Info("Mode = {0}", mode);
                    // 動作モード問合せ(OnshiAuth.ModeInquiry)成功
                    outBody.errorCode = (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)ret;
                    // On success ret is 0, and the raw mode value is cast directly into
                    // DEF_PROCESS_MODE.
                    outBody.mode = (EvdeLio.CommConst.DEF_PROCESS_MODE)mode;
                    outMsg.setMsgBody(outBody);
                    // メインスレッドへデータ送信
                    sendMsg4MainThread(outMsg);
                    return;
                }
                );
            }
            catch (Exception e)
            {
                // Only errors raised while changing state or starting the task reach this catch;
                // errors inside the task body stay with the task.
                EvdeLio.ReaderLog.Error(String.Format("Error saving and writing mode confirmation process. messeage = {0}", e));
                sendGeneralErrorForMain();
            }
            return 0;
        }
        
        
        /* 顔写真取得要求（機能ID：0102,テーブルID：11012） */
        internal int F0102(in DEF_MEVT evt, in CommMessage msg)
        {
            EvdeLio.ReaderLog.Info("execute.");
            try
            {
                // While a portrait read is in progress, returning -1 keeps this request at the
                // head of the queue, and run() re-dispatches it until the flag is cleared.
                if (icCardCheckFlg)
                {
                    EvdeLio.ReaderLog.Info("Event Wait. icCardCheckFlg = {0}", icCardCheckFlg);
                    return -1;// ICカード挿入確認処理終了待ちのため処理保留
                }

                // WaitRunningTask is called before the new task is stored in mExecuteTask, so the
                // new task does not overwrite a handle that is still being tracked.
                WaitRunningTask();

                EvdeLio.msgGetFacePictMsgReq reqBody = new
                    EvdeLio.msgGetFacePictMsgReq();
                // The request body is copied into a local before the task starts, because an in
                // parameter such as msg cannot be used inside the lambda.
                msg.getMsgBody(ref reqBody);
                mExecuteTask = Task.Run(() =>
                 {
                     try
                     {
                         // 顔写真取得要求結果通知
                         EvdeLio.CommMessage outMsg = new EvdeLio.CommMessage();
                         EvdeLio.msgGetFacePictMsgRes outBody = new
                             EvdeLio.msgGetFacePictMsgRes();

                         // Byte配列に変換
                         Byte[] checkNum = System.Text.Encoding.ASCII.GetBytes(reqBody.collationNumber);
                         // The buffer starts at 2048 bytes, and imagesize starts equal to that
                         // capacity before it is passed by ref to the library call.
                         Byte[] facedata = new Byte[2048];
                         uint imagesize = (uint)facedata.Length;

                         // 顔写真情報取得フラグON
                         icCardCheckFlg = true;

                         // ICカードリーダ制御（顔写真情報取得処理）(F5FRKJNH.FJKJNH_GetPortraitR)の実行
                         int iRetCd = 0;
                         // icCardCheckFlg was set just above, so any further portrait request
                         // waits in the queue until this read finishes or fails.
                         if (!mOnshiAuthDebugMode)
                         {
                             ReaderLog.Info("F5FRKJNH.FJKJNH_GetPortraitR() Call.");
                             iRetCd = InstallerTool.WrapperAPI.F5FRKJNH.FJKJNH_GetPortraitR(mReaderName, checkNum, (uint)checkNum.Length, facedata, ref imagesize);//顔写真取得
                         }
                         else
                         {
                             iRetCd = EvdeLio.Configure.F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_RESULT;
                             // In debug mode, a configured result equal to the combined-test value
                             // still calls the real reader; any other value is returned as-is,
                             // with image data taken from the configured file.
                             if (iRetCd == EvdeLio.Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST)
                             {
                                 ReaderLog.Debug("<!>Combined Test Mode. F5FRKJNH.FJKJNH_GetPortraitR() Call.");
                                 iRetCd = InstallerTool.WrapperAPI.F5FRKJNH.FJKJNH_GetPortraitR(mReaderName, checkNum, (uint)checkNum.Length, facedata, ref imagesize);//顔写真取得
                             }
                             else
                             {
                                 imagesize = EvdeLio.Configure.F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_PDWPORTRAITSIZE;
                                 string filename = EvdeLio.Configure.F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_PPORTRAIT;
                                 // The debug portrait replaces the buffer with one sized to the
                                 // file; for example, a 1500-byte file gives a 1500-byte array.
                                 if (System.IO.File.Exists(filename))
                                 {
                                     //ファイル読み込み
                                     using (System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                                     {
                                         facedata = new byte[fs.Length];
                                         fs.Read(facedata, 0, (int)fs.Length);
                                     }
                                 }
                                 else
                                 {
                                     //例外発生動作テスト用
                                     facedata = System.Text.Encoding.UTF8.GetBytes(filename);
                                 }
                             }
                             // The same clamp as in F0009 applies: a non-positive delay becomes 1
                             // ms.
                             int delayTime = Configure.F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_DELAYTIME;
                             if (delayTime <= 0)
                             {
                                 delayTime = 1;
                             }
                             ReaderLog.Info("Wait Response of FJKJNH_GetPortraitR... DelayTime:{0}", delayTime);
                             System.Threading.Thread.Sleep(delayTime);
                         }

                         {
                             // The signed result is cast to uint for the hex log, so -1 prints as
                             // 0xffffffff.
                             string strTmp = string.Format("0x{0}", ((uint)iRetCd).ToString("x8"));
                             ReaderLog.Info("[F5FRKJNH] FJKJNH_GetPortraitR retCode = {0}", strTmp);
                         }

                         // 顔写真取得フラグOFF
                         icCardCheckFlg = false;

                         // 返り値をセット
                         outBody.pictResult = iRetCd;

                         // Only a zero result tries to decode a picture; any other value is sent
                         // back in pictResult with no picture.
                         if (iRetCd == 0)
                         {
                             // ICカードリーダ制御（顔写真情報取得処理）(F5FRKJNH.FJKJNH_GetPortraitR)成功
                             EvdeLio.ReaderLog.Info("顔写真取得成功");
                             try
                             {
                                 // The bytes are decoded as an encoded image. GRAY2RGB expects a
                                 // single-channel image, so undecodable data or a colour image
                                 // makes this block throw into the catch below.
                                 using (var mat = Mat.FromImageData(facedata, ImreadModes.Unchanged))
                                 using (var rgbMat = new Mat())
                                 {
                                     Cv2.CvtColor(mat, rgbMat, ColorConversionCodes.GRAY2RGB);
                                     // new Bitmap copies the converted image, so the picture stays
                                     // valid after both Mats are disposed at the end of the using
                                     // blocks.
                                     var img = new Bitmap(rgbMat.ToBitmap());
                                     outBody.facePict = img;
                                     outBody.executionApiId = 1;
                                 }

                             }
                             catch (Exception e)
                             {
                                 // After a conversion error a general error is sent, and the
                                 // result message is still sent below with pictResult 0 but
                                 // without a picture or executionApiId.
                                 EvdeLio.ReaderLog.Warn("Face picture convert Error. messeage = {0}", e.ToString());
                                 // 画像変換エラー
                                 sendGeneralErrorForMain();
                             }
                         }
                         else
                         {
                             EvdeLio.ReaderLog.Info("[F5FRKJNH] FJKJNH_GetPortraitR Not Success");
                             // ICカードリーダ制御（顔写真情報取得処理）(F5FRKJNH.FJKJNH_GetPortraitR)失敗
                             EvdeLio.ReaderLog.Warn("Face picture acquisition Error.");
                         }

                         // The result message is sent for every outcome that reaches this point:
                         // success, conversion error and reader failure.
                         outMsg.setMsgBody(outBody);
                         sendMsg4MainThread(outMsg);
                     }
                     catch (Exception e)
                     {
                         // 顔写真取得フラグOFF
                         icCardCheckFlg = false;
                         // The flag is cleared first so that queued portrait requests are not held
                         // back after an exception.
                         EvdeLio.ReaderLog.Error(String.Format("Error saving and writing request for face photo acquisition. messeage = {0}", e));
                         sendGeneralErrorForMain();
                     }
                 }
                                    );
            }
            catch (Exception e)
            {
                // This catch covers WaitRunningTask, reading the request body and starting the
                // task, but not the work inside the task.
                EvdeLio.ReaderLog.Error(String.Format("Error saving and writing request for face photo acquisition. messeage = {0}", e));
                // ICカードリーダ制御（顔写真情報取得処理）(F5FRKJNH.FJKJNH_GetPortraitR)失敗
                sendGeneralErrorForMain();
            }
            // Returning 0 dequeues the request as soon as the task has started; the result reaches
            // the main process later as a separate message.
            return 0;
        }

    }
}
