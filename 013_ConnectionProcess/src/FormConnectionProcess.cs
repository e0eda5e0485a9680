/*
 * Runs a debug window that sends request messages over a pipe to another process and prints every
 * reply in a console box. On load it fills the EventBox combo from DEF_EVENT_LIST, starts a
 * ConnectionThread bound to this form, and copies that thread's login ID and reader name into
 * read-only boxes. Picking the first entry opens the pipe through a ProcessConnector that shares
 * mthisThreadEvent and mthisThreadRcvQueue with this form. Every other entry builds a CommMessage,
 * sends it, waits on that event and drains that queue into the console. Other threads reach the
 * console and the close logic through Invoke. Closing posts an exit request to the
 * ConnectionThread before the pipe and event are released.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using EvdeLio;

namespace ConnectionProcess
{
    /// <summary>
    /// メインフォームクラスです。
    /// </summary>
    internal class FormConnectionProcess : Form
    {
        /// <summary>
        /// 閉じる処理を行うためのデリゲート処理です。
        /// </summary>
        internal delegate void delegateClose();
        /// <summary>
        /// コンソール出力を行うためのデリゲート処理です。
        /// </summary>
        /// <param name="message">The message.</param>
        private delegate void delegateConsole(string message);

        /// <summary>
        /// Server connect thread class
        /// </summary>
        public ConnectionThread fCProcess;

        /// <summary>
        /// プロセス通信ユーティリティクラス
        /// </summary>
        private ProcessConnector mProcConnector = null;

        /// <summary>
        /// 実行スレッド用イベントオブジェクト
        /// </summary>
        internal AutoResetEvent mthisThreadEvent = new AutoResetEvent(false);
        /// <summary>
        /// 本スレッド用受信キュー
        /// </summary>
        internal ConcurrentQueue<CommMessage> mthisThreadRcvQueue = new ConcurrentQueue<CommMessage>();

        /// <summary>
        /// One selectable request: the message ID that goes into the header and the label shown in
        /// EventBox.
        /// </summary>
        struct StrEventData
        {
            public UInt32 id;
            public string name;
            public int sequence;
            /// <summary>
            /// sequence defaults to 1. Every entry in DEF_EVENT_LIST passes only an ID and a label,
            /// so every entry gets 1.
            /// </summary>
            public StrEventData(UInt32 id, string name, int sequence = 1)
            {
                this.id = id;
                this.name = name;
                this.sequence = sequence;
            }
        }

        /// <summary>
        /// 事象データ
        /// </summary>
        private static List<StrEventData> DEF_EVENT_LIST = new List<StrEventData>()
        {
            // ID        名称
            new StrEventData( 0, "パイプ接続（デバック用）" ),
            new StrEventData( CommMessage.DEF_MSGID_INIT_REQ, "初期化要求"               ),
            new StrEventData( CommMessage.DEF_MSGID_ICCARD_CHECK_REQ, "ICカード検知通知"       ),
            new StrEventData( CommMessage.DEF_MSGID_GET_FACE_PICT_REQ, "顔写真取得要求"         ),
            new StrEventData( CommMessage.DEF_MSGID_NOPIN_AUTH_REQ, "PIN無認証通知"         ),
            new StrEventData( CommMessage.DEF_MSGID_PIN_AUTH_REQ, "PIN有認証通知"         ),
            new StrEventData( CommMessage.DEF_MSGID_STOP_MONITORING_CARD_REQ, "カード監視停止要求"     ),
            new StrEventData( CommMessage.DEF_MSGID_VISUALLY_CHECK_REQ, "目視確認要求"          ),
            new StrEventData( CommMessage.DEF_MSGID_NO_PIN_AUTH_FIRST_REQ, "PIN無認証初回紐付け要求"   ),
            new StrEventData( CommMessage.DEF_MSGID_CHECK_MODE_REQ, "モード確認通知"        ),
            new StrEventData( CommMessage.DEF_MSGID_RECORD_INSURANCE_ASYNC_REQ, "資格確認と証跡の出力要求"   ),
            new StrEventData( CommMessage.DEF_MSGID_SP_EXIST_REQ, "スマホ存在確認要求"      ),
            new StrEventData( CommMessage.DEF_MSGID_SP_PIN_AUTH_REQ, "スマホPIN認証要求"      ),
            new StrEventData( CommMessage.DEF_MSGID_SP_BIO_AUTH_REQ, "スマホ生体認証要求"      ),
            new StrEventData( CommMessage.DEF_MSGID_STOP_MONITORING_SP_REQ, "スマホ監視停止要求"     ),
            new StrEventData( CommMessage.DEF_MSGID_PASSCODE_VERIFY_REQ, "パスコード検証要求"   ),
            new StrEventData( CommMessage.DEF_MSGID_CARDREADER_CONNECTION_REQ, "汎用カードリーダー接続確認要求" ),
            new StrEventData( CommMessage.DEF_MSGID_ABORT_ICCARD_CHECK_REQ, "カード存在確認停止要求"             ),
            new StrEventData( CommMessage.DEF_MSGID_SP_LEFT_BEHIND_REQ, "スマホ設置確認要求"             ),
            new StrEventData( CommMessage.DEF_MSGID_EXIT_PEOCESS_REQ, "プロセス停止通知（終了）" )
        };

        /// <summary>
        /// 初期化処理です。
        /// </summary>
        public FormConnectionProcess()
        {
            // Creates the controls and hooks the Load and FormClosing handlers, so
            // FormConnectionProcess_Load runs only after this.
            InitializeComponent();
        }

        /// <summary>
        /// ロード処理です。
        /// </summary>
        internal void FormConnectionProcess_Load(object sender, EventArgs e)
        {
            // 
            // バックグラウンドコンソール
            // 
            EventBox.Items.Add("");
            // A blank item goes first, then one item per DEF_EVENT_LIST entry in list order. This
            // keeps combo index n paired with list entry n - 1, so reordering the list reorders
            // the menu without breaking the mapping used in EventBox_SelectedIndexChanged.
            for (int count = 0; count < DEF_EVENT_LIST.Count(); count++)
            {
                StrEventData data = DEF_EVENT_LIST[count];
                // Only the label is stored in the combo. The ID is looked up again by index when
                // an item is picked.
                EventBox.Items.Add(data.name);
            }

            // Server connect thread create
            fCProcess = new ConnectionThread(this);

            // スレッド起動
            fCProcess.startThread();

            // Show LoginID
            setLoginIDConsole();

            // Show Card ReaderName
            setReaderNameConsole();
        }

        /// <summary>
        /// 機器ログインIDをコンソールに設定します。
        /// </summary>
        private void setLoginIDConsole()
        {
            //TextBox引数で渡された文字列を書き込み
            String workID = fCProcess.mLoginID;
            // Read right after startThread, so the box shows whatever mLoginID holds at that
            // moment. A null leaves the box empty, and nothing in this class fills it later.
            if (workID != null)
            {
                LoginID.Text = workID;    //テキストボックスに書き込み
            }
        }

        /// <summary>
        /// カードリーダ名をコンソールに設定します。
        /// </summary>
        private void setReaderNameConsole()
        {
            //TextBox引数で渡された文字列を書き込み
            String workName = fCProcess.mReaderName;
            // Same rule as the login ID: read once at load, and a null leaves the box empty.
            if (workName != null)
            {
                CardReaderName.Text = workName;    //テキストボックスに書き込み
            }
        }

        /// <summary>
        /// コンソールへの出力を行います。
        /// </summary>
        /// <param name="message">出力する文字列情報が格納されている文字列情報です。</param>
        private void setConsole(string message)
        {
            // Appends rather than replaces, so the console keeps every line since startup. It
            // touches a control, so it must run on the UI thread, and other callers go through
            // outputConsole.
            Console.Text += message + Environment.NewLine;
        }
        /// <summary>
        /// コンソールへの出力を行います。
        /// (非同期処理からの呼出し用)
        /// </summary>
        /// <param name="message">出力する文字列情報が格納されている文字列情報です。</param>
        internal void outputConsole(string message)
        {
            try
            {
                // Invoke runs setConsole on the thread that owns the form's handle and waits until
                // it has run. From the UI thread, as in event_execute, it runs at once. From a
                // worker thread, the caller blocks until the line is written.
                delegateConsole dele = new delegateConsole(setConsole);
                Invoke(dele, new object[] { message });
            }
            catch (InvalidOperationException ie)
            {
                // Once the handle is gone, as during shutdown, Invoke throws
                // InvalidOperationException or its subclass ObjectDisposedException. The line is
                // then dropped and only a warning is logged.
                ReaderLog.Warn("Skip Form Action. for Already Form Closed.", ie.ToString());
            }
            catch (Exception e)
            {
                // Any other failure gets the same warning text, so the log does not tell the two
                // cases apart.
                ReaderLog.Warn("Skip Form Action. for Already Form Closed.", e.ToString());
            }
        }
        /// <summary>
        /// フォームのウィンドウ最適化です。
        /// </summary>
        protected override CreateParams CreateParams
        {
            [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand,
            Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                // Starts from the base parameters and overwrites the extended style, the window
                // style and the initial width and height that Windows uses when the handle is
                // created.
                CreateParams param = base.CreateParams;
                param.ExStyle = 0x80;
                param.Style = unchecked((int)0x90090000); // WS_POPUP | WS_VISIBLE | WS_SYSMENU | WS_MAXIMIZEBOX
                param.Width = 0;
                param.Height = 0;
                return param;
            }
        }
        /// <summary>
        /// フォームを閉じます。
        /// (非同期処理からの呼出し用)
        /// </summary>
        internal void formClose()
        {
            // Must run on the UI thread. Worker threads reach it through closeForm.
            this.Close();
        }

        /// <summary>
        /// メインフォーム起動契機イベントの終了窓口となります。CLOSING （動作部品の終了）呼出です。
        /// </summary>
        internal void closeForm()
        {
            try
            {
                // Invoke runs formClose on the UI thread and waits for it. If the handle is
                // already gone, the exception goes to Trace and the form is left as it is.
                delegateClose dele = new delegateClose(formClose);
                Invoke(dele);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// フォームの終了処理です。
        /// </summary>
        private void FormConnectionProcess_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, whether it comes from the window itself or from closeForm.
            ReaderLog.Info("APExit Button Clicked.");

            try
            {
                // スレッド終了通知
                CommMessage msg = new CommMessage();
                // The exit request goes into the ConnectionThread's own queue, not over the pipe,
                // so the worker thread is told to stop even when no pipe was ever opened.
                msg.setMsgHead(CommMessage.DEF_MSGID_EXIT_PEOCESS_REQ);
                fCProcess.putQueueMsg(msg);

                // Clear
                if (mProcConnector != null)
                {
                    // mProcConnector exists only after the pipe entry was picked and the
                    // connection succeeded. The null check covers forms that never connected.
                    mProcConnector.closeConnectProcess();
                }

                // Clear
                if (mthisThreadEvent != null)
                {
                    // Closed after the connector, which was given this event when it was
                    // constructed.
                    mthisThreadEvent.Close();
                }
            }
            catch (Exception ex)
            {
                // Failures here are traced only. e.Cancel is never set, so the form still closes.
                Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// イベントチェンジ処理を処理を行います。
        /// </summary>
        private void EventBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the blank item and does nothing. Index n runs DEF_EVENT_LIST[n - 1]:
            // index 1 opens the pipe (ID 0), and index 2 sends the init request. Picking the item
            // that is already selected raises no event, so to repeat a request the user must pick
            // another item first.
            var selIdx = ((ComboBox)sender).SelectedIndex;
            if (selIdx != 0)
            {
                event_execute(DEF_EVENT_LIST[selIdx - 1]);
            }
        }
        /// <summary>
        /// 各イベントを実行します。
        /// </summary>
        /// <param name="evtData">イベントデータです。</param>
        private void event_execute(StrEventData evtData)
        {
            // Sets only the header ID. The switch adds a body for the requests that need one.
            CommMessage msg = new CommMessage();
            msg.head.messageID = evtData.id;

            switch (evtData.id)
            {
                case 0:
                    {
                        // An earlier connector is closed and dropped first, so picking the pipe
                        // entry again replaces the connection instead of adding a second one.
                        if (mProcConnector != null)
                        {
                            // Clear
                            mProcConnector.closeConnectProcess();
                            mProcConnector = null;
                        }
                        // The connector gets this form's event and receive queue. The reply loop
                        // further down waits on that event and reads that queue.
                        mProcConnector = new ProcessConnector(mthisThreadEvent, mthisThreadRcvQueue);
                        // A nonzero result means the pipe could not be set up. The connector is
                        // then closed and nulled, so later requests report that no pipe is
                        // connected.
                        if (0 != mProcConnector.createServerProcessComm(Configure.DEF_FAREADER_PIPE_BASE_NAME, true))
                        {
                            // Clear
                            mProcConnector.closeConnectProcess();
                            mProcConnector = null;

                            // コンソール出力
                            outputConsole("パイプ接続失敗");
                        }
                        else
                        {
                            // コンソール出力
                            outputConsole("パイプ接続成功");
                        }
                        // Returns without sending anything. This entry only sets up the pipe, and
                        // no reply is awaited.
                        return;
                    }
                case CommMessage.DEF_MSGID_GET_FACE_PICT_REQ:
                    {
                        //顔写真取得要求
                        msgGetFacePictMsgReq GetFacePictReq = new msgGetFacePictMsgReq();
                        // Each body below is filled with fixed values, so every request of one
                        // kind carries the same data.
                        GetFacePictReq.collationNumber = "0123456";
                        msg.setMsgBody(GetFacePictReq);
                        break;
                    }
                case CommMessage.DEF_MSGID_NOPIN_AUTH_REQ:
                    {
                        //PIN無認証通知
                        msgNoPINAuthMsgReq NoPINAuthReq = new msgNoPINAuthMsgReq();
                        NoPINAuthReq.prescriptionExecutionFlg = true;
                        msg.setMsgBody(NoPINAuthReq);
                        break;
                    }
                case CommMessage.DEF_MSGID_PIN_AUTH_REQ:
                    {
                        //PIN有認証通知
                        msgPINAuthMsgReq PINAuthReq = new msgPINAuthMsgReq();
                        PINAuthReq.inputPin = "0123456";
                        PINAuthReq.prescriptionExecutionFlg = true;
                        msg.setMsgBody(PINAuthReq);
                        break;
                    }
                case CommMessage.DEF_MSGID_STOP_MONITORING_CARD_REQ:
                    {
                        //カード監視停止要求
                        msgStopMonitoringMsgReq StopMonitoringReq = new msgStopMonitoringMsgReq();
                        StopMonitoringReq.healthConsFlg = false;
                        StopMonitoringReq.pharmConsFlg = false;
                        StopMonitoringReq.limitConsFlg = false;
                        StopMonitoringReq.diseasesConsFlg = false;
                        StopMonitoringReq.diagnosisConsFlg = false;
                        StopMonitoringReq.bioAuthResultFlg = false;
                        msg.setMsgBody(StopMonitoringReq);
                        break;
                    }
                case CommMessage.DEF_MSGID_VISUALLY_CHECK_REQ:
                    {
                        //目視確認要求
                        msgVisuallyCheckMsgReq VisuallyCheckReq = new msgVisuallyCheckMsgReq();
                        VisuallyCheckReq.prescriptionExecutionFlg = true;
                        VisuallyCheckReq.cisUsageFlg = false;
                        msg.setMsgBody(VisuallyCheckReq);
                        break;
                    }
                case CommMessage.DEF_MSGID_RECORD_INSURANCE_ASYNC_REQ:
                    {
                        //資格確認と証跡の出力要求
                        msgRecordInsuranceAsyncReq bodyRecordInsuranceAsyncReq = new msgRecordInsuranceAsyncReq();
                        bodyRecordInsuranceAsyncReq.healthConsFlg = false;
                        bodyRecordInsuranceAsyncReq.pharmConsFlg = false;
                        bodyRecordInsuranceAsyncReq.limitConsFlg = false;
                        bodyRecordInsuranceAsyncReq.diseasesConsFlg = false;
                        bodyRecordInsuranceAsyncReq.bioAuthResult = false;
                        bodyRecordInsuranceAsyncReq.diagnosisInfoConsFlg = false;
                        bodyRecordInsuranceAsyncReq.operationInfoConsFlg = false;
                        msg.setMsgBody(bodyRecordInsuranceAsyncReq);
                        break;
                    }
                case CommMessage.DEF_MSGID_SP_EXIST_REQ:
                    {
                        //スマホ存在確認要求
                        msgSPExistsMsgReq bodySPExistsReq = new msgSPExistsMsgReq();
                        bodySPExistsReq.authType = 1;
                        msg.setMsgBody(bodySPExistsReq);
                        break;
                    }
                case CommMessage.DEF_MSGID_SP_PIN_AUTH_REQ:
                    {
                        //スマホPIN認証要求
                        msgSPPINAuthMsgReq bodySPPINAuthReq = new msgSPPINAuthMsgReq();
                        bodySPPINAuthReq.inputPin = "0123456";
                        msg.setMsgBody(bodySPPINAuthReq);
                        break;
                    }
                case CommMessage.DEF_MSGID_SP_BIO_AUTH_REQ:
                    {
                        //スマホ生体認証要求
                        msgSPBioAuthMsgReq bodySPBioAuthReq = new msgSPBioAuthMsgReq();
                        bodySPBioAuthReq.prescriptionExecutionFlg = true;
                        bodySPBioAuthReq.cisUsageFlg = false;
                        msg.setMsgBody(bodySPBioAuthReq);
                        break;
                    }
                case CommMessage.DEF_MSGID_PASSCODE_VERIFY_REQ:
                    {
                        //パスコード検証
                        msgPasscodeVerificationMsgReq bodyPasscodeVerificationReq = new msgPasscodeVerificationMsgReq();
                        bodyPasscodeVerificationReq.inputPin = "0123456";
                        msg.setMsgBody(bodyPasscodeVerificationReq);
                        break;
                    }
                // Requests with no case here are sent with only the header ID. These include the
                // init, IC card check, mode check, first registration, card reader connection,
                // smartphone placement and exit requests.
                default:
                    {
                        break;
                    }
            }

            // メッセージ送信
            if (mProcConnector == null)
            {
                // コンソール出力
                outputConsole("パイプ未接続");
                // With no pipe, nothing is sent and nothing is awaited. The user must pick the
                // pipe entry first.
                return;
            }
            // After sending, this method waits up to 10000 ms for the connector to signal
            // mthisThreadEvent. The wait runs on the UI thread, so the window does not respond
            // until a reply is signaled or the wait times out. A timeout is only logged, and any
            // late reply stays queued.
            mProcConnector.sendProcessMsg(msg);

            // 戻りイベント待ち
            if (mthisThreadEvent.WaitOne(10000))
            {
                // 受信処理
                while (mthisThreadRcvQueue.Count() != 0)
                {
                    // メッセージ取出
                    CommMessage outWkMsg;
                    // The loop drains every message queued so far, not only the reply to this
                    // request, and prints each in arrival order. A message that arrives after the
                    // loop ends stays in the queue until a later request drains it.
                    if (mthisThreadRcvQueue.TryDequeue(out outWkMsg))
                    {
                        ReaderLog.Info("recv MessageID = {0}", outWkMsg.head.messageID);

                        // Each known ID decodes its body into the matching type with getMsgBody
                        // and prints selected fields. The console line is the only result, and
                        // nothing is returned to the caller.
                        switch (outWkMsg.head.messageID)
                        {
                            case CommMessage.DEF_MSGID_INIT_RES:
                                {
                                    msgInitMsgRes res = new msgInitMsgRes();
                                    outWkMsg.getMsgBody(ref res);

                                    // コンソール出力
                                    outputConsole(string.Format("初期化応答受信。応答メッセージ:{0} 特定疾病療養受療証情報閲覧同意の確認有無:{1} 特定健診情報閲覧同意の確認有無:{2} 薬剤情報閲覧同意の確認有無:{3} 診療情報閲覧同意の確認有無:{4}", res.msgBodyInitRsp.ToString(), res.diseasesDispFlg.ToString(), res.healthDispFlg.ToString(), res.pharmDispFlg.ToString(), res.diagnosisDispFlg.ToString()));
                                    break;
                                }
                            case CommMessage.DEF_MSGID_ICCARD_CHECK_RES:
                                {
                                    msgICCardCheckMsgRes res = new msgICCardCheckMsgRes();
                                    outWkMsg.getMsgBody(ref res);

                                    // コンソール出力
                                    outputConsole(string.Format("ICカード検知応答。カード存在有無:{0}, 復帰値:{1}, カードPIN残試行回数:{2}",
                                        res.cardExist.ToString(), res.retCode.ToString(), res.cardPINTrialCount.ToString()));
                                    break;
                                }
                            case CommMessage.DEF_MSGID_CHECK_MODE_RES:
                                {
                                    msgCheckModeMsgRes res = new msgCheckModeMsgRes();
                                    outWkMsg.getMsgBody(ref res);

                                    // コンソール出力
                                    outputConsole(string.Format("モード確認結果応答。エラーコード:{0}, モード:{1}",
                                         res.errorCode.ToString(), res.mode.ToString()));
                                    break;
                                }
                            case CommMessage.DEF_MSGID_GET_FACE_PICT_RES:
                                {
                                    msgGetFacePictMsgRes res = new msgGetFacePictMsgRes();
                                    outWkMsg.getMsgBody(ref res);

                                    // コンソール出力
                                    outputConsole(string.Format("顔写真取得応答受信。顔写真取得処理結果:{0}, 実行APIID:{1}", res.pictResult.ToString(), res.executionApiId.ToString()));
                                    break;
                                }
                            case CommMessage.DEF_MSGID_NOPIN_AUTH_RES:
                                {
                                    msgNoPINAuthMsgRes res = new msgNoPINAuthMsgRes();
                                    outWkMsg.getMsgBody(ref res);

                                    // コンソール出力
                                    outputConsole(string.Format("PIN無認証応答。復帰値:{0}, 資格情報の識別子:{1}, 氏名:{2}, 特定疾病療養受療証情報有無:{3}, 処方箋一覧取得:{4}",
                                        res.retCode.ToString(), res.identifier, res.name, res.specialInfoFlag.ToString(), res.prescriptions));
                                    break;
                                }
                            case CommMessage.DEF_MSGID_PIN_AUTH_RES:
                                {
                                    msgPINAuthMsgRes res = new msgPINAuthMsgRes();
                                    outWkMsg.getMsgBody(ref res);

                                    // コンソール出力
                                    outputConsole(string.Format("PIN有認証結果通知。復帰値:{0}, 資格情報の識別子:{1}, 氏名:{2}, 特定疾病療養受療証情報有無:{3}, 処方箋一覧取得:{4}",
                                        res.retCode.ToString(), res.identifier, res.name, res.specialInfoFlag.ToString(), res.prescriptions));
                                    break;
                                }
                            case CommMessage.DEF_MSGID_STOP_MONITORING_CARD_RES:
                                {
                                    msgStopMonitoringMsgRes res = new msgStopMonitoringMsgRes();
                                    outWkMsg.getMsgBody(ref res);

                                    // コンソール出力
                                    outputConsole(string.Format("カード監視停止応答。エラーコード:{0}", res.errorCode.ToString()));
                                    break;
                                }
                            case CommMessage.DEF_MSGID_VISUALLY_CHECK_RES:
                                {
                                    msgVisuallyCheckMsgRes res = new msgVisuallyCheckMsgRes();
                                    outWkMsg.getMsgBody(ref res);

                                    // コンソール出力
                                    outputConsole(string.Format("目視確認応答。復帰値:{0}, 資格情報の識別子:{1}, 氏名:{2}, 特定疾病療養受療証情報有無:{3}, 処方箋一覧取得:{4}",
                                        res.retCode.ToString(), res.identifier, res.name, res.specialInfoFlag.ToString(), res.prescriptions));
                                    break;
                                }
                            case CommMessage.DEF_MSGID_FIRST_REGISTRATION_RES:
                                {
                                    msgFirstRegistrationMsgRes res = new msgFirstRegistrationMsgRes();
                                    outWkMsg.getMsgBody(ref res);

                                    // コンソール出力
                                    outputConsole(string.Format("初回紐付け応答。復帰値:{0}", res.errorCode.ToString()));
                                    break;
                                }
                            // The exit request ID is also matched on the receive side. Its body is
                            // decoded as an exit response that carries a result and a thread ID.
                            case CommMessage.DEF_MSGID_EXIT_PEOCESS_REQ:
                                {
                                    msgExitAppMsgRes res = new msgExitAppMsgRes();
                                    outWkMsg.getMsgBody(ref res);

                                    // コンソール出力
                                    outputConsole(string.Format("終了通知の応答受信 結果:{0}, スレッドID:{1}", res.result.ToString(), res.threadID.ToString()));
                                    break;
                                }
                            // The eject notice is printed without decoding a body.
                            case CommMessage.DEF_MSGID_EJECT_REQ:
                                {
                                    // コンソール出力
                                    outputConsole("イジェクト通知 受信");
                                    break;
                                }
                            // An error notice is decoded and printed with all six of its fields:
                            // code, message code, type, thread ID, subtype and branch number.
                            case CommMessage.DEF_MSGID_ERROR_REQ:
                                {
                                    msgErrorMsgReq body = new msgErrorMsgReq();
                                    outWkMsg.getMsgBody(ref body);

                                    // コンソール出力
                                    outputConsole(
                                        string.Format("エラー通知。エラーコード:{0}, エラーメッセージ:{1}, エラータイプ:{2}, スレッドID:{3}, エラー発生箇所:{4}, エラー枝番:{5}",
                                        body.errorCode.ToString(),
                                        body.errorMessageCode.ToString(),
                                        body.errorType.ToString(),
                                        body.threadID.ToString(),
                                        body.errorSubtype.ToString(),
                                        body.errorBranchNo.ToString()));
                                    break;
                                }
                            case CommMessage.DEF_MSGID_RECORD_INSURANCE_ASYNC_RES:
                                {
                                    msgRecordInsuranceAsyncRes res = new msgRecordInsuranceAsyncRes();
                                    outWkMsg.getMsgBody(ref res);

                                    // コンソール出力
                                    outputConsole(string.Format("資格情報の証跡出力応答 結果:{0}", res.errorCode.ToString()));
                                    break;
                                }
                            case CommMessage.DEF_MSGID_SP_EXIST_RES:
                                {
                                    msgSPExistsMsgRes res = new msgSPExistsMsgRes();
                                    outWkMsg.getMsgBody(ref res);

                                    // コンソール出力
                                    outputConsole(string.Format("スマホ存在確認応答。復帰値:{0}", res.retCode.ToString()));
                                    break;
                                }
                            case CommMessage.DEF_MSGID_SP_PIN_AUTH_RES:
                                {
                                    msgSPInputPINMsgRes res = new msgSPInputPINMsgRes();
                                    outWkMsg.getMsgBody(ref res);

                                    // コンソール出力
                                    outputConsole(string.Format("スマホPIN認証応答。復帰値:{0}, 資格情報の識別子:{1}, 氏名:{2}, 特定疾病療養受療証情報有無:{3}, 処方箋一覧取得:{4}",
                                        res.retCode.ToString(), res.identifier, res.name, res.specialInfoFlag.ToString(), res.prescriptions));
                                    break;
                                }
                            case CommMessage.DEF_MSGID_SP_BIO_AUTH_RES:
                                {
                                    msgSPBioAuthMsgRes res = new msgSPBioAuthMsgRes();
                                    outWkMsg.getMsgBody(ref res);

                                    // コンソール出力
                                    outputConsole(string.Format("スマホ生体認証応答。復帰値:{0}, 資格情報の識別子:{1}, 氏名:{2}, 特定疾病療養受療証情報有無:{3}, 処方箋一覧取得:{4}",
                                        res.retCode.ToString(), res.identifier, res.name, res.specialInfoFlag.ToString(), res.prescriptions));
                                    break;
                                }
                            case CommMessage.DEF_MSGID_CARDREADER_CONNECT_RES:
                                {
                                    msgCardReaderListMsgRes res = new msgCardReaderListMsgRes();
                                    outWkMsg.getMsgBody(ref res);

                                    // コンソール出力
                                    outputConsole(string.Format("汎用カードリーダー接続確認応答。エラーコード:{0}, カードリーダー接続状態:{1}",
                                        res.retCode.ToString(), res.isConnect));
                                    break;
                                }
                            case CommMessage.DEF_MSGID_SP_LEFT_BEHIND_RES:
                                {
                                    msgSPLeftBehindMsgRes res = new msgSPLeftBehindMsgRes();
                                    outWkMsg.getMsgBody(ref res);

                                    // コンソール出力
                                    outputConsole(string.Format("スマホ設置確認応答。復帰値:{0}, スマホイジェクト有無フラグ:{1}",
                                        res.retCode.ToString(), res.isSPEject));
                                    break;
                                }
                            // Messages with these three IDs are dequeued and produce no console
                            // line.
                            case 30027:
                            case 30036:
                            case 30038:
                                {
                                    // 出力なし
                                    break;
                                }
                            // Any other ID is printed as unexpected. A new response type shows up
                            // this way until a case is added for it.
                            default:
                                {
                                    // 想定外のメッセージ
                                    outputConsole(string.Format("想定外の応答イベント msgID={0}", outWkMsg.head.messageID.ToString()));
                                    break;
                                }
                        }
                    }
                    else
                    {
                        // A failed TryDequeue ends the drain instead of retrying.
                        break;
                    }
                }
            }
            else
            {
                // メッセージタイムアウト発生
                ReaderLog.Info("mthisThreadEvent.WaitOne(10000) time out..");
            }

        }

        /// <summary>
        /// Dispose
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The event and the ConnectionThread are disposed whenever Dispose runs, whether
            // disposing is true or false. Only the designer components depend on disposing.
            if (mthisThreadEvent != null)
            {
                mthisThreadEvent.Dispose();
            }
            if (fCProcess != null)
            {
                fCProcess.Dispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// イベント選択コンボボックスです。
        /// </summary>
        private System.Windows.Forms.ComboBox EventBox;
        /// <summary>
        /// コンソールテキストボックスです。
        /// </summary>
        private System.Windows.Forms.RichTextBox Console;
        /// <summary>
        /// コンソール用ラベル文字列です。
        /// </summary>
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// コンソール用ラベル文字列です。
        /// </summary>
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// 機器ログインID
        /// </summary>
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// カードリーダ名
        /// </summary>
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Read-only box, filled once at load from the ConnectionThread's mLoginID.
        /// </summary>
        private System.Windows.Forms.TextBox LoginID;
        /// <summary>
        /// Read-only box, filled once at load from the ConnectionThread's mReaderName.
        /// </summary>
        private System.Windows.Forms.TextBox CardReaderName;

        /// <summary>
        /// デザイナーサポートに必要なメソッドは
        /// コードエディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.EventBox = new System.Windows.Forms.ComboBox();
            this.Console = new System.Windows.Forms.RichTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.LoginID = new System.Windows.Forms.TextBox();
            this.CardReaderName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // EventBox
            // 
            this.EventBox.FormattingEnabled = true;
            this.EventBox.Location = new System.Drawing.Point(99, 415);
            this.EventBox.Name = "EventBox";
            this.EventBox.Size = new System.Drawing.Size(195, 20);
            this.EventBox.TabIndex = 0;
            this.EventBox.SelectedIndexChanged += new System.EventHandler(this.EventBox_SelectedIndexChanged);
            // 
            // Console
            // 
            this.Console.Location = new System.Drawing.Point(23, 94);
            this.Console.Name = "Console";
            this.Console.ReadOnly = true;
            this.Console.Size = new System.Drawing.Size(278, 294);
            this.Console.TabIndex = 2;
            this.Console.Text = "";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 418);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "イベントトリガ：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(21, 82);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(95, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "応答イベント内容：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(21, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(82, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "機器ログインID：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(21, 51);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "カードリーダ名：";
            // 
            // LoginID
            // 
            this.LoginID.BackColor = System.Drawing.SystemColors.HighlightText;
            this.LoginID.ForeColor = System.Drawing.SystemColors.WindowText;
            this.LoginID.Location = new System.Drawing.Point(109, 23);
            this.LoginID.Name = "LoginID";
            this.LoginID.ReadOnly = true;
            this.LoginID.Size = new System.Drawing.Size(185, 19);
            this.LoginID.TabIndex = 7;
            // 
            // CardReaderName
            // 
            this.CardReaderName.BackColor = System.Drawing.SystemColors.HighlightText;
            this.CardReaderName.Location = new System.Drawing.Point(109, 51);
            this.CardReaderName.Name = "CardReaderName";
            this.CardReaderName.ReadOnly = true;
            this.CardReaderName.Size = new System.Drawing.Size(185, 19);
            this.CardReaderName.TabIndex = 8;
            // 
            // FormConnectionProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(336, 450);
            this.Controls.Add(this.CardReaderName);
            this.Controls.Add(this.LoginID);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Console);
            this.Controls.Add(this.EventBox);
            this.Name = "FormConnectionProcess";
            this.Text = "ConnectionProcess";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormConnectionProcess_FormClosing);
            this.Load += new EventHandler(FormConnectionProcess_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
