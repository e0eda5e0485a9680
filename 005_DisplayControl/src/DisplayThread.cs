/*
 * Runs a dedicated display worker thread that receives CommMessage requests through its own
 * concurrent queue and wake event. It maps each message ID to an event and dispatches it through a
 * state-by-event table of handler methods. Handlers drive the SubWindow through its WPF
 * Dispatcher, switch the OCR light and screen brightness through HardwareDriver, and report
 * replies or errors to the main thread by enqueueing on the main queue and signalling its event.
 * Three one-shot timers post timeout messages into the same queue, so their work also runs on the
 * display thread. A second thread moves the latest face bitmap, shared under fLockLastFace, into
 * the preview about every 33 ms. The init message moves the state from S_00 to S_01, and buzzer
 * start and stop messages do nothing until then.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Diagnostics;
using EvdeLio;
using CommConst = EvdeLio.CommConst;
using CommMessage = EvdeLio.CommMessage;
using HardwareDriver;
using System.Threading.Tasks;
using System.Windows.Interop;
using Timer = System.Timers.Timer;

namespace DisplayControl
{
    /// <summary>
    /// Owns the display worker thread, its three timers and the preview thread; other threads reach
    /// it through setMessage, the public timer methods and the fLastFace/fLockLastFace pair.
    /// </summary>
    public class DisplayThread : IDisposable, IDisplayFacePreview
    {
        // 画面イベント
        public enum DEF_MEVT : uint {
            /// <summary>
            /// Event values start at 0 and double as column indexes into the Matrix built in run,
            /// so member order must match the table's column order, and a new member needs a new
            /// column in both rows.
            /// </summary>
            E00_THREAD_CREATE = 0x00000000,     // 初期化通知
            E01_DISPLAY_UPDATE_NOTICE,          // 表示更新通知
            E02_BUZZER_RINGING_START_NOTICE,    // ブザー鳴動開始通知
            E03_BUZZER_RINGING_STOP_NOTICE,     // ブザー鳴動終了通知
            EXIT_NOTICE,                        // 終了通知
            E05_SCREEN_BRIGHTNESS_NOTICE,       // 画面輝度通知
            E06_CHANGE_DISPLAY_NOTICE,          // 画面表示切替通知
            E07_SOUND_LOOP_NOTICE,
        };

        // 状態
        enum DEF_STATE : uint {
            /// <summary>
            /// State values are row indexes into the Matrix: S_00 until F0000 passes both hardware
            /// checks, then S_01.
            /// </summary>
            S_00 = 0x000000000,     // 未初期化
            S_01,                   // 初期化済
        };

        // マトリックスで使用する処理
        private delegate int MatrixFunctions(in DEF_MEVT evt, in CommMessage msg);

        /// <summary>
        /// Runs run; setMessage drops every message while this is null, which happens only with the
        /// parameterless constructor.
        /// </summary>
        public Thread mThisThread;
        /// <summary>
        /// Main thread's wake event and inbox; sendMsg4MainThread enqueues into fMainRcvQueue first
        /// and then sets this event.
        /// </summary>
        internal AutoResetEvent fMainThrEvent;
        internal ConcurrentQueue<CommMessage> fMainRcvQueue;
        /// <summary>
        /// Every UI call goes through its Dispatcher.Invoke, which blocks the calling thread until
        /// the UI thread has run the delegate.
        /// </summary>
        internal SubWindow mSubWindow;

        // fLastFace, fFrameNumberはLockするときにfLockLastFaceを使用
        public Bitmap fLastFace {
            get {
                return _lastFace;
            }
            set {
                _lastFace = value;
            }
        }
        /// <summary>
        /// Latest frame waiting for the preview; LastFaceThreadProc clones it, disposes it and sets
        /// it to null under fLockLastFace, so a writer must hold that lock and hand over a bitmap
        /// it no longer uses.
        /// </summary>
        private Bitmap _lastFace = null;
        public int fFrameNumber { get; set; }
        // 固定の方向に変換
        private RotateFlipType fCameraRotateDisp = RotateFlipType.RotateNoneFlipNone;
        /// <summary>
        /// Exposes the private lock so frame producers share it with LastFaceThreadProc and
        /// Dispose.
        /// </summary>
        public object fLockLastFace {
            get {
                return _lockLastFace;
            }
        }
        private readonly object _lockLastFace = new object();

        /// <summary>
        /// Created once by F0000; its loop runs while mPreviewLastFaceGetThreadStatus is true, and
        /// F9999, Dispose and the dequeue-failure path in run clear that flag and then wait for the
        /// loop to notice it.
        /// </summary>
        private Thread mPreviewLastFaceGetThread = null;
        private bool mPreviewLastFaceGetThreadStatus = true;

        /// <summary>
        /// Loop flag for run; once false, run exits within about one second because of the WaitOne
        /// timeout, and sendMsg4MainThread drops every further message.
        /// </summary>
        private bool mThisThreadStatus = true;           // 状態
        /// <summary>
        /// Inbox for this thread, filled by setMessage from any thread, including the timer
        /// callbacks.
        /// </summary>
        internal AutoResetEvent mThisThreadEvent = new AutoResetEvent(false);
        internal ConcurrentQueue<CommMessage> mThisThreadRcvQueue = new ConcurrentQueue<CommMessage>();

        internal Rectangle mSubWindowBounds = new Rectangle(0, 0, 0, 0);

        /// <summary>
        /// BuzzerRingingFlg is set by F0102 and cleared by F0103, F0000 and F9999; OCRLEDToggleFlg
        /// picks whether the next audio tick turns the light on (true) or off (false).
        /// </summary>
        bool BuzzerRingingFlg = false;
        bool OCRLEDToggleFlg = false;
        /// <summary>
        /// Set by F0105 when it dims the screen; CheckScreenBrightnessLow restores the configured
        /// level and clears it.
        /// </summary>
        internal bool ScreenBrightnessLow = false;

        /// <summary>
        /// Light level used to turn the OCR light on; mTurnOffLuminance (0) is passed to turn it
        /// off.
        /// </summary>
        private int mIlluminationBrightness = Configure.DEF_OCR_LIGHT_BRIGHTNESS;          // 照明輝度
        private int mTurnOffLuminance = 0;                                 // 消灯
        /// <summary>
        /// Passed to BuzzerRinging on each ringing tick; when it is 0, F0102 does not start
        /// ringing.
        /// </summary>
        private int mBuzzerTime = Configure.DEF_TIMER_FOR_ADD_BUZZER;
        private int mBuzzerCount = 0;

        /// <summary>
        /// All three run with AutoReset off after F0000, so each fires once per Start; Elapsed runs
        /// on a thread-pool thread.
        /// </summary>
        private Timer ScreenBrightnessChangeTimer = new Timer();
        private Timer ScreenSwitchingTimer = new Timer();
        private Timer AudioLoopTimer = new Timer();

        /// <summary>
        /// Pending delayed SelectAuth display; swapped out with Interlocked.Exchange in
        /// CancelSelectAuthDelay so only one caller cancels and disposes a given source.
        /// </summary>
        private volatile CancellationTokenSource _selectAuthDelayCts;

        // 受理番号通知用変数
        internal List<Prescription> mPrescriptionList = null;
        /// <summary>
        /// Count of the last prescription list received; F0001 replaces list and count only when a
        /// new list is present.
        /// </summary>
        internal int mCountOfPrescriptions = 0;
        internal bool mSelectedAllFlg = false;

        // 回数券照合通知用変数
        internal List<Referral> mReferralList = null;
        internal int mCountOfReferrals = 0;
        /// <summary>
        /// Reset to 0 whenever F0001 receives a new referral list.
        /// </summary>
        internal int mReferralPageMax = 0;

        // 公費一覧通知用変数
        internal List<MedicalExpenseSubsidy> mSubsidyList = null;
        internal int mCountOfSubsidies = 0;
        /// <summary>
        /// Reset to 0 whenever F0001 receives a new subsidy list.
        /// </summary>
        internal int mSubsidyPageMax = 0;

        /* ---------- 定義セクション ---------- */

        //メッセージ送受信領域
        public DisplayThread(ConcurrentQueue<CommMessage> queue, AutoResetEvent events, SubWindow subWindow)
        {
            // The worker starts before the constructor returns; a message set before run reaches
            // WaitOne is still processed, because the AutoResetEvent stays signalled until a wait
            // consumes it.
            fMainRcvQueue = queue;
            fMainThrEvent = events;
            mSubWindow = subWindow;
            mThisThread = new Thread(run);
            mThisThread.Name = "DisplayControlThread";

            ReaderLog.Info("DisplayThread Start.");
            mThisThread.Start();
        }

        //編集オブジェクト作ったのでそれを渡す
        public DisplayThread(ConcurrentQueue<CommMessage> queue, AutoResetEvent events, ISubWindow subWindow)
        {
            fMainRcvQueue = queue;
            fMainThrEvent = events;
            // The cast throws InvalidCastException when the ISubWindow object is not a SubWindow.
            mSubWindow = (SubWindow)subWindow;
            mThisThread = new Thread(run);
            mThisThread.Name = "DisplayControlThread";

            ReaderLog.Info("DisplayThread Start.");
            mThisThread.Start();
        }

        //テスト用
        internal DisplayThread(ConcurrentQueue<CommMessage> queue, AutoResetEvent events)
        {
            // Creates the thread without starting it and leaves mSubWindow null; setMessage still
            // enqueues, but nothing is processed until mThisThread is started.
            fMainRcvQueue = queue;
            fMainThrEvent = events;
            mThisThread = new Thread(run);
            mThisThread.Name = "DisplayControlThread";

            ReaderLog.Info("DisplayThread Start.");
        }

        //実行オブジェクト用
        internal DisplayThread()
        {
            // Leaves mThisThread null and the loop flag false, so setMessage ignores messages,
            // sendMsg4MainThread drops them, and run returns at once.
            mThisThreadStatus = false;
        }

        /* ---------- 公開メソッドセクション  ---------- */

        internal void sendMsg4MainThread(CommMessage msg)
        {
            // Checks run in order: missing message, missing main queue or event, then a stopped
            // display thread; each makes the call a no-op, and only the first two are logged.
            if (null == msg)
            {
                ReaderLog.Warn("Not Found Send Message.");
                return;
            }

            if (null == fMainRcvQueue || null == fMainThrEvent)
            {
                ReaderLog.Warn("Thread Not Active.");
                return;
            }
            if (mThisThreadStatus == false)
            {
                return;
            }

            // データをメインスレッドに転送
            fMainRcvQueue.Enqueue(msg);
            // Signalled after Enqueue so the main thread always finds the message when it wakes.
            fMainThrEvent.Set();

            ReaderLog.Info("Send Message for Main. Message ID = {0}, body = {1}", msg.head.messageID, msg.msgBody);
        }

        // Queueにセットしてイベントを有効にする
        public void setMessage(CommMessage msg)
        {
            if (null == mThisThread)
            {
                return;
            }
            // Enqueued before Set so the worker, once woken, sees this message in its drain loop.
            mThisThreadRcvQueue.Enqueue(msg);

            // データのセットイベント
            if (false == mThisThreadEvent.Set())
            {
                ReaderLog.Error("Not set Message for DisplayThread. Message ID = {0}", msg.head.messageID);
            }
        }

        /// <summary>
        /// Dispatch loop: wait up to 1 s for a signal, drain the queue, map each message ID to a
        /// DEF_MEVT and call Matrix[state, event]; the table is rebuilt per call but handlers read
        /// state at call time.
        /// </summary>
        public void run()
        {
            // マトリックス定義
            // 未使用部に_FNOPを設定
            MatrixFunctions[,] Matrix = {
                //                初期化通知,　   表示更新通知            ブザー鳴動開始通知         ブザー鳴動終了通知       終了通知       画面輝度通知        画面表示切替通知    音声ループ通知
                /* 状態01 S_00 */ { F0000,           F0001,               _FNOP,                 _FNOP,                 F9999,          F0105,            F0106,             F0107 },
                /* 状態02 S_01 */ { _FNOP,           F0001,               F0102,                 F0103,                 F9999,          F0105,            F0106,             F0107 }
            };

            // An exception thrown by any handler ends the whole loop and the thread, logged as
            // Fatal.
            try
            {
                while (mThisThreadStatus == true)
                {
                    // The 1 s timeout lets the outer loop re-check mThisThreadStatus when no
                    // signal arrives.
                    if (mThisThreadEvent.WaitOne(1000))
                    {
                        // データ取得
                        while (0 != mThisThreadRcvQueue.Count() && mThisThreadStatus == true)
                        {
                            // A failed dequeue is treated as shutdown: the preview thread is
                            // stopped and joined for up to 10 s before this thread's flag is
                            // cleared.
                            if (mThisThreadRcvQueue.TryDequeue(out CommMessage rcv_msg) == false)
                            {
                                ReaderLog.Warn("Not exist rcvmsg");
                                // LastFaceThreadの終了
                                mPreviewLastFaceGetThreadStatus = false;
                                // 終了を待つ
                                mPreviewLastFaceGetThread.Join(10000);
                                // 自スレッド終了
                                mThisThreadStatus = false;
                                break;
                            }
                            // 処理判定
                            String mms = " 受信メッセージID=" + rcv_msg.head.messageID.ToString() + Environment.NewLine;
                            DEF_MEVT evt_number;
                            // Example: DEF_MSGID_BUZZER_START_REQ becomes E02, which calls _FNOP
                            // in S_00 and F0102 in S_01.
                            switch (rcv_msg.head.messageID)
                            {
                            //初期化通知
                            case CommMessage.DEF_MSGID_INIT_REQ:
                                evt_number = DEF_MEVT.E00_THREAD_CREATE;
                                break;
                            //表示更新通知
                            case CommMessage.DEF_MSGID_DISPLAY_UPDATE_REQ:
                                evt_number = DEF_MEVT.E01_DISPLAY_UPDATE_NOTICE;
                                break;
                            //ブザー鳴動開始通知
                            case CommMessage.DEF_MSGID_BUZZER_START_REQ:
                                evt_number = DEF_MEVT.E02_BUZZER_RINGING_START_NOTICE;
                                break;
                            //ブザー鳴動終了通知
                            case CommMessage.DEF_MSGID_BUZZER_STOP_REQ:
                                evt_number = DEF_MEVT.E03_BUZZER_RINGING_STOP_NOTICE;
                                break;
                            //終了通知
                            case CommMessage.DEF_MSGID_EXIT_APP_REQ:
                                evt_number = DEF_MEVT.EXIT_NOTICE;
                                break;
                            //画面輝度通知
                            case CommMessage.DEF_MSGID_SCREENBRIGHTNESS_TIMEOUT:
                                evt_number = DEF_MEVT.E05_SCREEN_BRIGHTNESS_NOTICE;
                                break;
                            //画面切替通知
                            case CommMessage.DEF_MSGID_CHANGEDISPLAY_TIMEOUT:
                                evt_number = DEF_MEVT.E06_CHANGE_DISPLAY_NOTICE;
                                break;
                            case CommMessage.DEF_MSGID_SOUNDLOOP_TIMEOUT:
                                evt_number = DEF_MEVT.E07_SOUND_LOOP_NOTICE;
                                break;
                            // Unknown IDs are logged and skipped, and draining continues with the
                            // next message.
                            default:
                                //ただし引き続き処理は続ける
                                ReaderLog.Warn("Invalid messageID={0}", rcv_msg.head.messageID);
                                continue; //DisplayMessageIDの値が不正 ステータス
                            }
                            // Sound loop events are left out of this log because the audio timer
                            // produces one on every tick.
                            if(evt_number != DEF_MEVT.E07_SOUND_LOOP_NOTICE)
                            {
                                ReaderLog.Info("In mstate ={0}({0:d}), evt={1}({1:d})",
                                    this.mThisThreadStatus,
                                    evt_number
                                );
                            }
                            // Row is the current state and column the event; a negative return is
                            // only logged, and every handler shown returns 0.
                            if (Matrix[(uint)state, (uint)evt_number](evt_number, rcv_msg) < 0)
                            {
                                ReaderLog.Warn("Matrix Anomaly");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("mThisThread error. msg={0}", ex.Message);
            }
            finally
            {
                ReaderLog.Info("DisplayThread Exit.");
            }
        }

        /* ---------- 内部メソッドセクション  ---------- */

        //_FNOP
        // マトリックス内の未使用領域で登録する、行き止まり防止用の処理
        internal int _FNOP(in DEF_MEVT evt, in CommMessage msg)
        {
            // 未定事象：対i)_FNOP
            ReaderLog.Warn("_FNOP.sts={0}({0:d}),evt={1}({1:d})",
                this.state,
                evt);
            // Returns 0 so an ignored event is logged as _FNOP and not also as a Matrix anomaly.
            return 0;
        }

        //併発なし NP
        /* 初期化処理 */
        internal int F0000(in DEF_MEVT evt, in CommMessage msg)        //A+a+b+c+d
        {
            // 初期化OK時のメッセージ
            ReaderLog.Info("F0000 execute.");

            // メッセージ作成
            CommMessage rspmsg = new CommMessage();
            // Reply to the main thread, tagged with the display thread ID so the receiver knows
            // which thread finished initializing.
            msgInitMsgRes rspbody;
            rspbody = new msgInitMsgRes();
            rspbody.threadID = CommConst.ThreadID.DISPLAY_THREAD;
            rspbody.msgBodyInitRsp = 1;

            // 画面オーナーを設定
            mSubWindow.Dispatcher.Invoke(() =>
            {
                mSubWindow.setOwner(this);
                mSubWindow.adminUC.Owner = this;
            });

            // Defaults to true so the LCD check below passes when screen transfer is disabled.
            bool lcdDrawflg = true;

            // 画面表示処理
            mSubWindow.Dispatcher.Invoke(() =>
            {
                // Places the window at the screen origin and shows the StandUp screen before any
                // hardware is touched.
                mSubWindow.Left = 0;
                mSubWindow.Top = 0;
                ReaderLog.Debug("SubWindow Show Top = {0}, Left = {1}", mSubWindow.Top, mSubWindow.Left);
                ReaderLog.Info("ChangeDisplay displayID = {0}, displayMessage = {1}", CommMessage.DisplayID.StandUp, "");
                mSubWindow.ChangeDisplay(CommMessage.DisplayID.StandUp, "", "", false, false, false, "", CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS);

                ReaderLog.Info("画面再表示");
            });

            // BuzzerRingingFlgOCRLEDToggleFlg初期化
            BuzzerRingingFlg = false;
            // Starts true so the first audio tick of a ringing period turns the OCR light on.
            OCRLEDToggleFlg = true;
            ReaderLog.Trace("OCRLEDToggleFlg = {0}, BuzzerRingingFlg = {1}", OCRLEDToggleFlg, BuzzerRingingFlg);

            // 回転補正
            fCameraRotateDisp = (RotateFlipType)Configure.DEF_CAMERA_ROTATE_DISP;

            // AudioLoopTimer
            AudioLoopTimer.Interval = Configure.DEF_AUDIOLOOPTIMERINTERVAL_VALUE;
            // One-shot: AudioLoop_Timer stops it and F0107 restarts it after each tick, so ticks
            // never overlap.
            AudioLoopTimer.AutoReset = false;
            // Removing before adding keeps exactly one handler when F0000 runs again, which can
            // happen because a failed init leaves the state in S_00.
            AudioLoopTimer.Elapsed -= new ElapsedEventHandler(AudioLoop_Timer);
            AudioLoopTimer.Elapsed += new ElapsedEventHandler(AudioLoop_Timer);

            // ScreenBrightnessChangeTimer
            ScreenBrightnessChangeTimer.Interval = Configure.DEF_SCREENBRIGHTNESSCHANGETIMERINTERVAL_VALUE;
            ScreenBrightnessChangeTimer.AutoReset = false;
            ScreenBrightnessChangeTimer.Elapsed -= new ElapsedEventHandler(ScreenBrightnessChange_Timer);
            ScreenBrightnessChangeTimer.Elapsed += new ElapsedEventHandler(ScreenBrightnessChange_Timer);

            // ScreenSwitchingTimer
            ScreenSwitchingTimer.Interval = Configure.DEF_SCREENSWITCHINGTIMERINTERVAL_VALUE;
            ScreenSwitchingTimer.AutoReset = false;
            ScreenSwitchingTimer.Elapsed -= new ElapsedEventHandler(ScreenSwitching_Timer);
            ScreenSwitchingTimer.Elapsed += new ElapsedEventHandler(ScreenSwitching_Timer);

            //タイマ生成・開始
            AudioLoopTimer.Start();
            ReaderLog.Debug("AudioLoopTimer Start");

            ScreenBrightnessChangeTimer.Start();
            ReaderLog.Debug("ScreenBrightnessChangeTimer Start");

            // 顔認証プレビュー用画像処理スレッド生成
            int diplayWidth = 0;
            int diplayHeight = 0;
            // The preview size is read on the UI thread and the values are captured by the preview
            // thread's lambda.
            mSubWindow.Dispatcher.Invoke(() =>
            {
                mSubWindow.getPreviewWidth_Height(ref diplayWidth, ref diplayHeight);
            });

            // Created only once, so a repeated init does not start a second preview thread.
            if (mPreviewLastFaceGetThread == null)
            {
                mPreviewLastFaceGetThread = new Thread(() => LastFaceThreadProc(diplayWidth, diplayHeight));
                mPreviewLastFaceGetThread.Name = "PreviewLastFaceGetThread";
                mPreviewLastFaceGetThread.Priority = ThreadPriority.Normal;
                mPreviewLastFaceGetThread.Start();
            }

            // From here on a reply carries msgBodyInitRsp 0 (success) unless a step below fails,
            // in which case it carries 1 and the failure in errorCode.
            rspbody.msgBodyInitRsp = 0;

            // LCD描画開始
            if (Configure.DEF_HW_USE_SCREENTRANSFER != 0)
            {
                mSubWindow.Dispatcher.Invoke(() =>
                {
                    ReaderLog.Info("描画開始処理 呼び出し");
                    lcdDrawflg = mSubWindow.SPMonitorStartDraw();
                });
            }

            // On failure the reply carries DISPLAY_ERROR and the state stays S_00, which allows
            // another init message to retry.
            if (!lcdDrawflg)
            {
                ReaderLog.Warn("LCD描画に失敗しました。");
                rspbody.msgBodyInitRsp = 1;
                rspbody.errorCode = CommConst.DEF_ERROR_CODE.DISPLAY_ERROR;
                rspmsg.setMsgBody(rspbody);
                sendMsg4MainThread(rspmsg);
                return 0;
            }

            // 画面輝度の設定
            if (!HardwareDriver.HardwareDriver.Instance.SetScreenBrightness(Configure.DEF_SCREEN_BRIGHTNESS_LEVEL))
            {
                ReaderLog.Warn("画面輝度の設定に失敗しました。");
                rspbody.msgBodyInitRsp = 1;
                rspbody.errorCode = CommConst.DEF_ERROR_CODE.DISPLAY_ERROR;
                rspmsg.setMsgBody(rspbody);
                sendMsg4MainThread(rspmsg);
                return 0;
            }


            // メッセージ送信
            rspmsg.setMsgBody(rspbody);
            sendMsg4MainThread(rspmsg);

            // 状態遷移
            state = DEF_STATE.S_01;
            return 0;
        }

        //併発なし NP
        /* 表示更新通知 */
        internal int F0001(in DEF_MEVT evt, in CommMessage msg)        //A+a+b+c+f+g
        {
            // 表示更新通知の処理
            ReaderLog.Info("F0001 execute.");

            // メッセージ取得
            msgDisplayUpdateMsgReq body = new msgDisplayUpdateMsgReq();
            // Fills the request body from the message; required fields are copied into locals so
            // the delayed task below captures fixed values.
            msg.getMsgBody(ref body);

            // Body必須各項目取得
            CommMessage.DisplayID displayID = body.displayID;
            // Null strings become empty so ChangeDisplay and the log never receive null.
            string displayMessage = body.displayMessage ?? "";
            string name = body.name ?? "";

            // 受付番号リスト
            if (body.list != null)
            {
                mPrescriptionList = body.list;
                mCountOfPrescriptions = mPrescriptionList.Count;
            }

            // 回数券一覧通知
            if (null != body.referralList)
            {
                mReferralList = body.referralList;
                mCountOfReferrals = mReferralList.Count;
                mReferralPageMax = 0;
            }

            // 全員手続完了前提か
            mSelectedAllFlg = body.selectedAllFlg;

            // 公費一覧通知
            if (null != body.subsidyList)
            {
                mSubsidyList = body.subsidyList;
                mCountOfSubsidies = mSubsidyList.Count;
                mSubsidyPageMax = 0;
            }

            // 保留中のWPF表示遅延を取消す
            CancelSelectAuthDelay();

            int selectedIndex = 0;
            mSubWindow.Dispatcher.Invoke(() =>
            {
                // Read on the UI thread because the tab control belongs to it; the value selects
                // between delayed and immediate display.
                selectedIndex = mSubWindow.tab.SelectedIndex;
            });

            // 表示処理 SelectAuth表示時は遅延後に認証結果表示
            if (displayID == CommMessage.DisplayID.SelectAuth && (selectedIndex == 1 || selectedIndex == 101))
            {
                // SelectAuth arriving while tab 1 or 101 is shown is displayed after
                // DEF_TIMER_FOR_UPDATE_DISPLAY ms on a thread-pool task; every other case changes
                // the screen immediately below.
                var cts = new CancellationTokenSource();
                _selectAuthDelayCts = cts;
                var token = cts.Token;

                mSubWindow.Dispatcher.Invoke(() =>
                {
                    // Set before the delay starts, on the UI thread.
                    mSubWindow.isButtonMashingFlg = true;
                });

                // Not awaited, so the display thread returns at once and keeps processing messages
                // during the delay.
                _ = Task.Run(async () =>
                {
                    try
                    {
                        // Task.Delay throws when the token is cancelled, so a cancel during the
                        // wait ends the task without a screen change.
                        await Task.Delay(Configure.DEF_TIMER_FOR_UPDATE_DISPLAY, token);
                    }
                    catch (OperationCanceledException)
                    {
                        ReaderLog.Info("SelectAuth遅延表示がキャンセルされました。");
                        return;
                    }

                    // Also covers a cancel that arrives just as the delay completes.
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    mSubWindow.Dispatcher.Invoke(() =>
                    {
                        ReaderLog.Info("ChangeDisplay displayID = {0}, displayMessage = {1}", displayID, displayMessage);
                        mSubWindow.ChangeDisplay(displayID, displayMessage, name, body.spAuthTypeFlg, body.spUsageFlg, body.passcodeUsageFlg, body.errorCode, body.connectionResultCode);
                    });

                    CancelSelectAuthDelay();
                });
            }
            else
            {
                // 受信内容で表示切り替え
                mSubWindow.Dispatcher.Invoke(() =>
                    {
                        ReaderLog.Info("ChangeDisplay displayID = {0}, displayMessage = {1}", displayID, displayMessage);
                        mSubWindow.ChangeDisplay(displayID, displayMessage, name, body.spAuthTypeFlg, body.spUsageFlg, body.passcodeUsageFlg, body.errorCode, body.connectionResultCode);
                    });
            }

            return 0;
        }

        //併発なし NP
        /* ブザー鳴動開始通知 */
        internal int F0102(in DEF_MEVT evt, in CommMessage msg)        //A+a+b+c+k+l+m
        {
            // ブザー鳴動開始通知の処理
            ReaderLog.Info("F0102 execute.");

            // With mBuzzerTime 0 the start request is only logged: the flag stays false, so F0107
            // neither rings nor toggles the light.
            if (mBuzzerTime == 0)
            {
                ReaderLog.Info("Buzzer run once = {0}", mBuzzerCount);
            }
            else
            {
                mBuzzerCount = 0;
                // From now on each audio tick in F0107 rings the buzzer and flips the light until
                // F0103 or F9999 clears this.
                BuzzerRingingFlg = true;
                ReaderLog.Info("BuzzerRingingFlg = {0}, mBuzzerCount = {1}", BuzzerRingingFlg, mBuzzerCount);
            }

            return 0;
        }

        //併発なし NP
        /* ブザー鳴動終了通知 */
        internal int F0103(in DEF_MEVT evt, in CommMessage msg)        //A+a+b+c+n+o+p
        {
            // ブザー鳴動終了通知の処理
            ReaderLog.Info("F0103 execute.");

            BuzzerRingingFlg = false;
            ReaderLog.Info("BuzzerRingingFlg = {0}", BuzzerRingingFlg);

            // Forces the light off whatever the toggle left it at; a failed switch is reported to
            // the main thread as an OCR LED connection error.
            if (!HardwareDriver.HardwareDriver.Instance.LightSwitch(mTurnOffLuminance))
            {
                CommMessage objCommMessage = new CommMessage();

                msgErrorMsgReq pBody;
                pBody = new msgErrorMsgReq();

                pBody.threadID = CommConst.ThreadID.DISPLAY_THREAD;
                pBody.errorCode = CommConst.DEF_ERROR_CODE.OCR_LED_CONNECTION_ERROR;
                pBody.errorType = CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG;
                pBody.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907;
                pBody.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.AP;
                pBody.errorBranchNo = "011";

                objCommMessage.setMsgBody(pBody);

                sendMsg4MainThread(objCommMessage);
            }

            // Logged whether or not the switch succeeded.
            ReaderLog.Debug("LightSwitch BrightnessValue = {0}", mTurnOffLuminance);

            return 0;
        }

        //併発なし NP
        /* 画面輝度通知 */
        internal int F0105(in DEF_MEVT evt, in CommMessage msg)        //A+a+b+c+t
        {
            // 画面輝度通知の処理
            ReaderLog.Info("F0105 execute.");

            // ScreenBrightnessChangeTimer
            ScreenBrightnessChangeTimer.Stop();
            // Stopped so the one-shot timer is idle until StartScreenBrightnessChangeTimer
            // restarts it.
            ReaderLog.Info("ScreenBrightnessChangeTimer Stop");

            int displayID = 0;
            mSubWindow.Dispatcher.Invoke(() =>
            {
                // Tab index read on the UI thread; only tab 1 is dimmed.
                displayID = mSubWindow.tab.SelectedIndex;
            });

            // 現在の画面輝度変更処理
            if (displayID == 1)
            {
                // Dims to the low level and records it in ScreenBrightnessLow so
                // CheckScreenBrightnessLow can restore the normal level later.
                HardwareDriver.HardwareDriver.Instance.SetScreenBrightness(Configure.DEF_SCREENBRIGHTNESSLOW_VALUE);
                ReaderLog.Debug("BrightnessValue = {0}", Configure.DEF_SCREENBRIGHTNESSLOW_VALUE);
                ScreenBrightnessLow = true;
                mSubWindow.Dispatcher.Invoke(() =>
                {
                    mSubWindow.StandbyBrightnessChange();
                });
            }

            return 0;
        }

        //併発なし NP
        /* 画面表示切替通知 */
        internal int F0106(in DEF_MEVT evt, in CommMessage msg)        //A+a+b+c+u
        {
            // 画面表示切替通知の処理
            ReaderLog.Info("F0106 execute.");

            // ScreenSwitchingTimer
            ScreenSwitchingTimer.Stop();
            // Only stops the timer; this handler makes no screen change.
            ReaderLog.Info("ScreenSwitchingTimer Stop");
            return 0;
        }

        //事象7に+aの後処理
        /* 音声ループ通知 */
        internal int F0107(in DEF_MEVT evt, in CommMessage msg)        //A+a+b+c+v
        {
            // Stopped first and restarted at the end on every path, so the tick chain continues in
            // every state even when nothing rings.
            AudioLoopTimer.Stop();
            ReaderLog.Debug("AudioLoopTimer Stop");
            ReaderLog.Debug(string.Format("TestLog state = {0}", state));

            // Example while ringing: tick 1 sets the light to mIlluminationBrightness and the
            // toggle to false, tick 2 sets it to 0 and the toggle back to true, and so on, with
            // the buzzer sounding on every tick.
            if (state == DEF_STATE.S_01 && BuzzerRingingFlg)
            {
                ReaderLog.Info("F0107 execute.");

                mSubWindow.Dispatcher.Invoke(() =>
                {
                    mSubWindow.BuzzerRinging(mBuzzerTime);
                });

                bool vRetvalue;
                if (OCRLEDToggleFlg)
                {
                    vRetvalue = HardwareDriver.HardwareDriver.Instance.LightSwitch(mIlluminationBrightness);
                    ReaderLog.Debug("LightSwitch BrightnessValue = {0}", (mIlluminationBrightness));
                    OCRLEDToggleFlg = false;
                }
                else
                {
                    vRetvalue = HardwareDriver.HardwareDriver.Instance.LightSwitch(mTurnOffLuminance);
                    ReaderLog.Debug("LightSwitch BrightnessValue = {0}", mTurnOffLuminance);
                    OCRLEDToggleFlg = true;
                }

                // Either switch direction failing sends the same OCR LED connection error to the
                // main thread; the toggle has already flipped, so the next tick tries the other
                // level.
                if (!vRetvalue)
                {
                    CommMessage objCommMessage = new CommMessage();
                    msgErrorMsgReq pBody;
                    pBody = new msgErrorMsgReq();

                    pBody.threadID = CommConst.ThreadID.DISPLAY_THREAD;
                    pBody.errorCode = CommConst.DEF_ERROR_CODE.OCR_LED_CONNECTION_ERROR;
                    pBody.errorType = CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG;
                    pBody.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907;
                    pBody.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.AP;
                    pBody.errorBranchNo = "011";

                    objCommMessage.setMsgBody(pBody);

                    sendMsg4MainThread(objCommMessage);

                }
            }
            AudioLoopTimer.Start();
            ReaderLog.Debug("AudioLoopTimer Start");
            return 0;
        }

        //終了処理
        internal int F9999(in DEF_MEVT evt, in CommMessage msg)
        {
            // 終了通知の処理
            ReaderLog.Info("F9999 execute.");
            // Cancelled first so a pending delayed SelectAuth cannot replace the ControlPanel
            // screen shown next.
            CancelSelectAuthDelay();

            // 終了時の画面表示
            mSubWindow.Dispatcher.Invoke(() =>
            {
                ReaderLog.Info("ChangeDisplay displayID = {0}, displayMessage = {1}", CommMessage.DisplayID.ControlPanel, "");
                // The ControlPanel screen is shown even when the thread has already stopped.
                mSubWindow.ChangeDisplay(CommMessage.DisplayID.ControlPanel, "", "", false, false, false, "", CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS);
            });

            // A repeated exit request stops here, after the screen change, without touching the
            // preview thread again.
            if (!mThisThreadStatus)
            {
                ReaderLog.Info("Already Exit mThisThreadStatus = {0}", mThisThreadStatus);
                return 0;
            }

            // BuzzerRingingFlgOCRLEDToggleFlg初期化
            BuzzerRingingFlg = false;
            OCRLEDToggleFlg = true;
            ReaderLog.Info("OCRLEDToggleFlg = {0}, BuzzerRingingFlg = {1}", OCRLEDToggleFlg, BuzzerRingingFlg);

            // LastFaceThreadの終了
            mPreviewLastFaceGetThreadStatus = false;
            // 終了を待つ
            if (mPreviewLastFaceGetThread != null)
            {
                mPreviewLastFaceGetThread.Join(10000);
            }


            // 自スレッド終了
            mThisThreadStatus = false;
            if (mThisThreadEvent != null)
            {
                mThisThreadEvent.Set();
            }



            return 0;
        }

        /* ---------- 状態関連メソッドセクション  ---------- */
        private DEF_STATE _state = DEF_STATE.S_00;
        private DEF_STATE state {
            get {
                return _state;
            }
            set {
                // Assigning the current state only logs, so repeated transitions leave no change
                // record.
                if (_state == value) {
                    ReaderLog.Info("Same state. state = {0}", value);
                    return;
                }
                ReaderLog.Info(
                    "Change status:{0} -> {1}",
                    Enum.GetName(typeof(DEF_STATE), _state),
                    Enum.GetName(typeof(DEF_STATE), value)
                    );
                _state = value;
            }
        }
        /// <summary>
        /// Makes Dispose(bool) run its cleanup only once.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Stop then Start restarts the countdown from the full interval, so each call postpones
        /// the switching timeout.
        /// </summary>
        public void StartScreenSwitchingTimer()
        {
            ReaderLog.Info("execute.");
            // ScreenSwitchingTimer
            ScreenSwitchingTimer.Stop();
            ReaderLog.Debug("ScreenSwitchingTimer Stop");
            ScreenSwitchingTimer.Start();
            ReaderLog.Debug("ScreenSwitchingTimer Start");
        }

        /// <summary>
        /// Stop then Start restarts the dimming countdown, so each call postpones F0105.
        /// </summary>
        public void StartScreenBrightnessChangeTimer()
        {
            ReaderLog.Info("execute.");
            // ScreenBrightnessChangeTimer
            ScreenBrightnessChangeTimer.Stop();
            ReaderLog.Debug("ScreenBrightnessChangeTimer Stop");
            ScreenBrightnessChangeTimer.Start();
            ReaderLog.Debug("ScreenBrightnessChangeTimer Start");
        }

        /// <summary>
        /// Stops the countdown without restarting it, so no dimming message is posted until it is
        /// started again.
        /// </summary>
        public void StopScreenBrightnessChangeTimer()
        {
            ReaderLog.Info("execute.");
            // ScreenBrightnessChangeTimer
            ScreenBrightnessChangeTimer.Stop();
            ReaderLog.Debug("ScreenBrightnessChangeTimer Stop");
        }

        /// <summary>
        /// Restores the configured brightness only when F0105 has dimmed the screen; otherwise it
        /// only logs.
        /// </summary>
        public void CheckScreenBrightnessLow()
        {
            ReaderLog.Info("execute.");
            if (ScreenBrightnessLow == true)
            {
                HardwareDriver.HardwareDriver.Instance.SetScreenBrightness(Configure.DEF_SCREEN_BRIGHTNESS_LEVEL);
                ReaderLog.Info("BrightnessValue = {0}", Configure.DEF_SCREEN_BRIGHTNESS_LEVEL);
                ScreenBrightnessLow = false;
                mSubWindow.Dispatcher.Invoke(() =>
                {
                    mSubWindow.StandbyBrightnessChange();
                });
            }
        }

        /* ---------- コールバックイベントセクション  ---------- */

        //ScreenBrightnessChangeTimer処理
        private void ScreenBrightnessChange_Timer(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread; the work is handed to the display thread as a message
            // so brightness changes happen in order with other messages.
            ReaderLog.Info("ScreenBrightnessChangeTimer TimeOut");
            // ScreenBrightnessChangeTimer
            ScreenBrightnessChangeTimer.Stop();
            ReaderLog.Debug("ScreenBrightnessChangeTimer Stop");

            // 画面輝度変更通知をセットイベント
            CommMessage objCommMessage = new CommMessage();
            objCommMessage.setMsgHead(CommMessage.DEF_MSGID_SCREENBRIGHTNESS_TIMEOUT);
            // setMessage returns without queuing when mThisThread is null.
            setMessage(objCommMessage);
            ReaderLog.Info("sendMessage to Displaythread. MessageID:{0}", objCommMessage.head.messageID);
        }

        //AudioLoopTimer処理
        private void AudioLoop_Timer(object sender, ElapsedEventArgs e)
        {
            // Logged at Debug because this fires on every audio interval.
            ReaderLog.Debug("AudioLoopTimer TimeOut");
            // AudioLoopTimer
            AudioLoopTimer.Stop();
            ReaderLog.Debug("AudioLoopTimer Stop");

            // 音声ループ通知をセットイベント
            CommMessage objCommMessage = new CommMessage();
            // Becomes E07 in run, which calls F0107 in both states.
            objCommMessage.setMsgHead(CommMessage.DEF_MSGID_SOUNDLOOP_TIMEOUT);
            setMessage(objCommMessage);
            ReaderLog.Debug("sendMessage to Displaythread. MessageID:{0}", objCommMessage.head.messageID);
        }

        //ScreenSwitchingTimer処理
        private void ScreenSwitching_Timer(object sender, ElapsedEventArgs e)
        {
            ReaderLog.Info("StartScreenSwitchingTimer TimeOut");
            // ScreenSwitchingTimer
            ScreenSwitchingTimer.Stop();
            ReaderLog.Debug("StartScreenSwitchingTimer Stop");

            // 表示切替通知をセットイベント
            CommMessage objCommMessage = new CommMessage();
            // Becomes E06 in run, which calls F0106 to leave the timer stopped.
            objCommMessage.setMsgHead(CommMessage.DEF_MSGID_CHANGEDISPLAY_TIMEOUT);
            setMessage(objCommMessage);
            ReaderLog.Info("sendMessage to Displaythread. MessageID:{0}", objCommMessage.head.messageID);
        }

        private void LastFaceThreadProc(int diplayWidth, int diplayHeight)
        {
            ReaderLog.Info("LastFaceThreadProc Start.");

            // Holds the sleep left in the 33 ms period after each iteration's work.
            int waitTime = 0;

            while (mPreviewLastFaceGetThreadStatus == true)
            {
                try
                {
                    long start_tick = Stopwatch.GetTimestamp();

                    // 取得した画像をコピー
                    Bitmap NewFace = null;
                    // 取得した画像をセット
                    {
                        // The lock is held only to clone and release the shared frame, so
                        // producers are not blocked while the UI updates.
                        lock (fLockLastFace)
                        {
                            if (fLastFace != null)
                            {
                                try
                                {
                                    NewFace = (Bitmap)fLastFace.Clone();
                                }
                                finally
                                {
                                    // The shared frame is disposed and cleared even if Clone
                                    // throws, so a frame that fails to copy is dropped, not
                                    // retried.
                                    fLastFace.Dispose();
                                    fLastFace = null;
                                }
                            }
                        }
                        // ここまで
                    }
                    if (NewFace != null)
                    {
                        try
                        {
                            // SetLastFace takes the clone; clearing the local keeps the catch
                            // below from disposing a bitmap now in the window's hands.
                            mSubWindow.SetLastFace(NewFace);
                            NewFace = null;
                        }
                        catch
                        {
                            // Disposes the clone when SetLastFace fails, then rethrows to the
                            // outer catch, which only traces the message and keeps looping.
                            NewFace?.Dispose();
                            throw;
                        }
                    }
                    long delta_tick = Stopwatch.GetTimestamp() - start_tick;
                    // Converts Stopwatch ticks to milliseconds; for example, 100000 ticks at a
                    // frequency of 10000000 give 10 ms.
                    long delta_ms = (delta_tick * 1000L) / Stopwatch.Frequency;

                    // Paces the loop to about 30 iterations per second: 10 ms of work leaves a 23
                    // ms sleep, and 40 ms of work gives a negative value and no sleep.
                    waitTime = 33 - (int)delta_ms;

                    //1回のMonitor.Enter+更新時間が処理時間より早ければ、ウェイト
                    if (waitTime > 0)
                    {
                        Thread.Sleep(waitTime);
                    }


                }
                catch (Exception ex)
                {
                    ReaderLog.Trace(ex.Message);
                }
            }

            ReaderLog.Info("LastFaceThreadProc Exit.");
        }

        /* ---------- 画面分岐関連メソッドセクション  ---------- */

        private void CancelSelectAuthDelay()
        {
            // Exchange hands the pending source to exactly one caller, so a source is never
            // cancelled or disposed twice.
            var cts = Interlocked.Exchange(ref _selectAuthDelayCts, null);
            if (cts != null)
            {
                ReaderLog.Info("保留中のSelectAuth遅延表示をキャンセルします。");
                cts.Cancel();
                cts.Dispose();
            }
        }

        /* ---------- デストラクタ  ---------- */

        protected virtual void Dispose(bool disposing)
        {
            // Later calls do nothing, so Dispose can be called more than once.
            if (!disposedValue)
            {
                if (disposing)
                {
                    CancelSelectAuthDelay();

                    // Clears both loop flags and wakes run so the worker leaves its wait without
                    // the 1 s timeout.
                    mPreviewLastFaceGetThreadStatus = false;
                    mThisThreadStatus = false;
                    mThisThreadEvent.Set();
                    mThisThreadEvent.Dispose();

                    // Taken so a producer or the preview thread is not using the shared frame
                    // while it is disposed.
                    lock (_lockLastFace)
                    {
                        _lastFace?.Dispose();
                        _lastFace = null;
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            // Dispose(bool) has already cleaned up, so no finalizer call is needed.
            GC.SuppressFinalize(this);
        }
    }
}
