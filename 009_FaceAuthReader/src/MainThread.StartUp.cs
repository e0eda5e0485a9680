/*
 * Runs the reader's start-up when the wait state receives its start event. It also supplies a
 * no-op handler for state and event pairs that have nothing to do. F0000 fills both windows,
 * powers on the hardware and opens the ten-key port when one is present. It then reads the
 * power-on bitmask and, for the first failing NFC, PWM or audio device, shows the
 * heavy-abnormality screen and moves to S_07_ERROR. Next it launches the fan monitor and the
 * ConnectionProcess helper, initialises sound when audio came up, and registers handlers on the
 * timers. startConnectionProcess replaces any running helper and retries until the named-pipe
 * server opens, keeping the connector in mConnectionProcess.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using FaceVerify;
using EvdeLio;
using CameraDAO.MFController;
using FaceCamera;
using System.Linq.Expressions;
using System.Windows.Automation;
using System.Windows.Ink;
using HardwareDriver;
using DeviceManager = HardwareDriver.DeviceManager;

namespace FaceAuthReader
{
    /// <summary>
    /// 事前処理　管理クラス
    /// </summary>
    /// <remarks>デバイス接続時の処理。
    /// </remarks>
    public partial class MainThread : IDisposable
    {
        #region メソッド
        /* ---------------------------------------------------
         * 関数名	: _FNOP
         * 処理概要 : 状態に対する処理の重複しない処理。未実装処理。
         * 引数		: evt:受信イベント、msg:受信メッセージ
         * 戻り値	: 0:正常, -1:異常
         * ------------------------------------------------- */
        internal int _FNOP(in DEF_MEVT evt, in CommMessage msg)
        {
            // The state and the event are each logged as a name and as a number ({0:d}), and 0 is
            // returned, so a pair with no real handler is recorded without being reported as a
            // failure.
            ReaderLog.Warn("_FNOP.sts={0}({0:d}),evt={1}({1:d})", State, evt);
            return 0;
        }

        /* ---------------------------------------------------
        * 関数名	: F0000
        * 処理概要 : 待機状態　起動処理。
        * 引数		: evt:受信イベント、msg:受信メッセージ
        * 戻り値	: 0:正常, -1:異常
        * ------------------------------------------------- */
        internal int F0000(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0000 Execute");
            CommConst.constInit();
            // レジストリの初期化
            readRegistryInit();
            // 終了時処理の設定
            AppExitTimer.Interval = 100;
            // This 100 ms interval is overwritten near the end of F0000 with
            // DEF_TIMER_FOR_WAITING_CONNECTION. It survives only when startConnectionProcess fails
            // and F0000 returns early.
            AppExitTimer.Elapsed += AppExit_Timer;

            // 画面表示を初期化する
            ClearMainWindowMessage();
            // The same version helper is called with true for the main window and false for the
            // sub window, so the two windows can show different version text.
            _mWindow.setAppVer(MainUtil.getAppVer(true));
            _mSubWindow.setAppVer(MainUtil.getAppVer(false));
            _mWindow.setDeviceName("XC-STFR3J-MN");
            _mSubWindow.setDeviceName("XC-STFR3J-MN");
            _mWindow.setMainStatus(CommConst.DEF_APP_STAUTS.STATUS_OK);
            _mSubWindow.setMainStatus(CommConst.DEF_APP_STAUTS.STATUS_OK);

            // ハードウェアデバイスパワーオン
            int sts = fAHardwareThread.DevicePowerOn();
            // The COM port is opened by device ID only when a ten-key pad was detected, and
            // mTenkeyUseFlg is set only when that open succeeds. The log lines print the
            // configured device name rather than the ID.
            if (HardwareDriver.HardwareDriver.Instance.TenkeyConnected)
            {
                //TENKEY_COM_PORTが改変された場合の対応
                if (!HardwareDriver.HardwareDriver.Instance.ComPortOpenByDeviceID(Configure.DEF_HW_DEVICEID_10KEY, Configure.DEF_HW_COM_BAUD_RATE))
                {
                    ReaderLog.Warn("MainThread F0000 COMポートオープン失敗。port={0} baud={1}", Configure.DEF_HW_DEVICENAME_10KEY, Configure.DEF_HW_COM_BAUD_RATE);
                }
                else
                {
                    ReaderLog.Info("MainThread F0000 COMポートオープン成功。port={0} baud={1}", Configure.DEF_HW_DEVICENAME_10KEY, Configure.DEF_HW_COM_BAUD_RATE);
                    mTenkeyUseFlg = true;
                }
            }

            //結果取得
            bool displayResult = (sts & 1) == 0;
            // Each set bit in sts marks a device that powered on (DevicePowerOn returns 0 when the
            // request itself fails), so every flag here is true on failure. For example, sts = 215
            // (all but 8 and 32) makes nfcSmartphoneResult and audioResult true. Bit 8 is
            // smartphone NFC and bit 16 is card NFC.
            bool faceCameraResult = (sts & 2) == 0;
            bool cardCameraResult = (sts & 4) == 0;
            bool nfcCardResult = (sts & 16) == 0;
            bool nfcSmartphoneResult = (sts & 8) == 0;
            bool audioResult = (sts & 32) == 0;
            bool pwmResult = (sts & 128) == 0;
            bool fanResult = (sts & 64) == 0;
            ReaderLog.Debug("DevicePowerOn res={0}, displayResult={1}, faceCameraResult={2}, cardCameraResult={3}, NFC(card)Result={4}, NFC(smartphone)Result={5}, AudioResult={6}, PWMResult={7}, CPUFANResult={8}",
                sts, displayResult, faceCameraResult, cardCameraResult, nfcCardResult, nfcSmartphoneResult, audioResult, pwmResult, fanResult);

            // This is an else-if chain, so only the first failure in the order card NFC,
            // smartphone NFC, PWM, audio is shown. For example, with bits 16 and 8 both clear only
            // branch 007 appears. The display and camera flags are only logged. The fan is checked
            // separately below and can add a warning on top of any of these.
            if (nfcCardResult)
            {
                // Unlike the branches after it, the card NFC path leaves recoverableFlag unchanged
                // and sends no error message; it only updates the display and the state.
                ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, 0, CommConst.DEF_ERROR_SUBTYPE.HS, branchNo: "007");
                // システムエラー中のトップ画面を表示する
                setMainWindow(CommConst.DEF_APP_STAUTS.ABNORMALITY_HEAVY);
                EndButtonToActiv(true);
                State = DEF_STATE.S_07_ERROR;
            }
            else if (nfcSmartphoneResult)
            {
                ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, 0, CommConst.DEF_ERROR_SUBTYPE.HS, branchNo: "008");
                // システムエラー中のトップ画面を表示する
                setMainWindow(CommConst.DEF_APP_STAUTS.ABNORMALITY_HEAVY);
                EndButtonToActiv(true);
                State = DEF_STATE.S_07_ERROR;
                // ハードウェアの重大な異常を検知
                CommMessage commMsgToMain = new CommMessage();
                msgErrorMsgReq msgBody = new msgErrorMsgReq();
                msgBody.threadID = CommConst.ThreadID.MAIN_THREAD;
                msgBody.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907;
                msgBody.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.HS;
                msgBody.errorType = CommConst.DEF_ERROR_TYPE.GENERAL;
                msgBody.errorCode = CommConst.DEF_ERROR_CODE.NFC_SP_ERROR;
                msgBody.errorBranchNo = "008";
                commMsgToMain.setMsgBody(msgBody);

                recoverableFlag = false;
                sendMessage(commMsgToMain);
                ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", commMsgToMain.head.messageID);
            }
            else if (pwmResult)
            {
                recoverableFlag = false;
                ReaderLog.Info($"recoverableFlag:{recoverableFlag}");
                // A PWM failure uses CODE102 with subtype 0 and an empty branch number, instead of
                // the CODExxx907/HS pair used by the other device failures.
                ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, CommConst.DEF_ERROR_MESSAGE_CODE.CODE102, 0, subType: 0, branchNo: "");
                setMainWindow(CommConst.DEF_APP_STAUTS.ABNORMALITY_HEAVY);
                EndButtonToActiv(true);
                State = DEF_STATE.S_07_ERROR;
            }
            else if (audioResult)
            {
                recoverableFlag = false;
                ReaderLog.Info($"recoverableFlag:{recoverableFlag}");
                // Branch "010" here matches the branch number SoundInitialize sends when the audio
                // codec cannot be found.
                ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, 0, CommConst.DEF_ERROR_SUBTYPE.HS, branchNo: "010");
                setMainWindow(CommConst.DEF_APP_STAUTS.ABNORMALITY_HEAVY);
                EndButtonToActiv(true);
                State = DEF_STATE.S_07_ERROR;
            }

            //FAN停止判定
            if (fanResult)
            {
                // A stopped fan only sets mFANPowerDownFlg and shows a warning; State is not
                // changed, so start-up carries on.
                mFANPowerDownFlg = true;
                DisplayWarningMessage();
            }

            // The fan monitor's return code is ignored, so a missing tool or a failed launch only
            // leaves a warning in the log.
            ReaderLog.Info("Power On");

            //FAN回転数監視ツール起動
            StartFANMonitoringProcess(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, Configure.DEF_FANWATCHING_TOOL_FILE_PATH));

            //Sound初期化
            if (!audioResult)
            {
                // Sound is set up only when the audio bit came back set. A negative result leaves
                // the volume button disabled; SoundInitialize returns only 0 or -1.
                int errorResult = SoundInitialize();
                if (errorResult < 0)
                {
                    ReaderLog.Warn("SoundInitialize 失敗");
                }
                else if (errorResult == 0)
                {
                    ReaderLog.Info("SoundInitialize 成功");
                    // WPF controls may only be changed on the thread that owns them, so enabling
                    // the volume button is passed to the admin control's dispatcher.
                    _mWindow.AdminWindowControlMain.Dispatcher.Invoke(() =>
                    {
                        _mWindow.AdminWindowControlMain.settingVolGBtn.IsEnabled = true;
                    });
                }
            }

            // On failure F0000 still returns 0 but skips every timer setup below.
            // WaitingConnectionTimer never starts and AppExitTimer keeps 100 ms. The error screen
            // for a missing or unstarted executable is shown inside startConnectionProcess; an
            // exception there is only logged.
            if (startConnectionProcess(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, Configure.DEF_CONNECTION_PROCESS_FILE_PATH)) != 0)
            {
                ReaderLog.Error("startConnectionProcess. Error.");
                return 0;
            }

            WaitingConnectionTimer.Interval = Configure.DEF_TIMER_FOR_WAITING_CONNECTION;
            WaitingConnectionTimer.Elapsed += OnWaitingConnection_Timer;
            // WaitingConnectionTimer is the only timer started here. The rotation, card-check and
            // feature-response timers get an interval and a handler but stay stopped.
            WaitingConnectionTimer.Start();
            ReaderLog.Info("Set WaitingConnectionTimer. Interval:{0} ", Configure.DEF_TIMER_FOR_WAITING_CONNECTION);


            RotationTimer.Interval = Configure.DEF_TIMER_FOR_CHECK_MODE;
            RotationTimer.Elapsed += new ElapsedEventHandler(RotationTimer_TimeOut);
            ReaderLog.Info("Set RotationTimer. Interval:{0} ", Configure.DEF_TIMER_FOR_CHECK_MODE);

            CardCheckNgTimer.Interval = Configure.DEF_TIMER_FOR_CARD_CHECK_NG;
            CardCheckNgTimer.Elapsed += CardCheckNg_Timer;

            ExtractFeatureResponseTimer.Interval = Configure.DEF_TIMER_FOR_EXTRACT_FEATURE_RESPONSE;
            ExtractFeatureResponseTimer.Elapsed += ExtractFeatureResponse_Timer;
            ReaderLog.Info("Set ExtractFeatureResponseTimer. Interval:{0} ", Configure.DEF_TIMER_FOR_EXTRACT_FEATURE_RESPONSE);

            // AppExitTimer reuses the connection-wait interval, replacing the 100 ms set at the
            // start of F0000.
            AppExitTimer.Interval = Configure.DEF_TIMER_FOR_WAITING_CONNECTION;

            return 0;
        }

        /// <summary>
        /// FAN回転数監視ツールを起動する
        /// </summary>
        private int StartFANMonitoringProcess(string fanMonitorToolFullPath)
        {
            // Returns 0 when the tool is already running or was started. Returns -1 when the file
            // is missing, when no process was started, or when an exception is thrown.
            try
            {
                //ファイルの存在確認
                if (!System.IO.File.Exists(fanMonitorToolFullPath))
                {
                    ReaderLog.Warn("FAN監視ツールが存在しません。パス={0}", fanMonitorToolFullPath);
                    return -1;
                }

                //FAN監視ツールの2重起動確認
                if (System.Diagnostics.Process.GetProcessesByName(System.IO.Path.GetFileNameWithoutExtension(fanMonitorToolFullPath.Split('\\').Last())).Length != 0)
                {
                    //2重起動のため、正常として処理終了する
                    ReaderLog.Warn("FAN監視ツールは既に起動しています。");
                    // GetProcessesByName expects a name without path or extension, so the path is
                    // split at '\' and the extension dropped; a\b\Fan.exe is looked up as Fan. Any
                    // running match counts as success, so no second copy is started.
                    return 0;
                }

                //FAN監視ツール起動
                if (System.Diagnostics.Process.Start(fanMonitorToolFullPath) == null)
                {
                    // Process.Start can return null when no new process resource is started; that
                    // is treated as a launch failure.
                    ReaderLog.Warn("FAN監視ツールの起動に失敗しました。");
                    return -1;
                }
                //正常終了
                return 0;
            }
            catch (Exception ex)
            {
                ReaderLog.Warn("FAN監視ツールの起動に失敗しました。パス={0} エラー={1}", fanMonitorToolFullPath, ex.Message);
            }

            //異常終了
            return -1;
        }

        /// <summary>
        /// 初期化音再生処理
        /// </summary>
        private int SoundInitialize()
        {
            ReaderLog.Info("SoundInitialize Execute");

            DeviceManager deviceManager = new DeviceManager();
            var deviceInstancePath = Configure.DEF_HW_DEVICEID_AUDIOCODEC;

            // The device list is loaded before GetDeviceInstancePathValid and
            // GetDeviceInstancePathValue query the same DeviceManager instance. The audio manager
            // is started before the check, so it is already running even when -1 is returned.
            deviceManager.GetDeviceManagerList();

            // ① AudioRoutingManager 起動
            this.mAudioManager.Start();
            // インスタンス確認
            if (!deviceManager.GetDeviceInstancePathValid(deviceInstancePath))
            {
                ReaderLog.Info("指定されたインスタンスパスが無効のため、再取得しました。 deviceInstancePath=" + deviceInstancePath);
                // When the configured instance path is not valid, a path is looked up again by the
                // codec's device name with an empty second argument.
                deviceInstancePath = deviceManager.GetDeviceInstancePathValue(Configure.DEF_HW_DEVICENAME_AUDIOCODEC, "");

                //取得したインスタンスパスが空の場合はシステムエラー
                if (string.IsNullOrEmpty(deviceInstancePath))
                {
                    // No matching device sends a DISPLAY_ERROR request with branch "010" and
                    // returns -1. F0000 then only logs a warning and leaves the volume button
                    // disabled.
                    ReaderLog.Error("指定されたデバイス名に該当するインスタンスパスが見つかりませんでした。 deviceName=" + Configure.DEF_HW_DEVICENAME_AUDIOCODEC);

                    //サブスレッドへ処理中断「システムエラー」送信
                    CommMessage commMsgToMain = new CommMessage();
                    msgErrorMsgReq msgBody = new msgErrorMsgReq();
                    msgBody.threadID = CommConst.ThreadID.MAIN_THREAD;
                    msgBody.errorCode = CommConst.DEF_ERROR_CODE.DISPLAY_ERROR;
                    msgBody.errorType = CommConst.DEF_ERROR_TYPE.GENERAL;
                    msgBody.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.HS;
                    msgBody.errorBranchNo = "010";
                    msgBody.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907;

                    commMsgToMain.setMsgBody(msgBody);
                    sendMessage(commMsgToMain);
                    ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", commMsgToMain.head.messageID);
                    return -1;
                }

                ReaderLog.Info("再取得したインスタンスパス deviceInstancePath=" + deviceInstancePath);
                // The new path is written back into Configure, so later readers of
                // DEF_HW_DEVICEID_AUDIOCODEC get the path found here.
                Configure.DEF_HW_DEVICEID_AUDIOCODEC = deviceInstancePath;
            }

            // SoundController を確保（どのスレッドからも取得可能シングルトン）
            ReaderLog.Info("設定するデバイス情報=" + deviceInstancePath.Substring(deviceInstancePath.IndexOf("{")).ToLower());
            // The device key is the instance path from its first '{' onward, in lower case; a path
            // ending in {AB}.{Cd} gives {ab}.{cd}. A path without '{' makes IndexOf return -1, and
            // Substring(-1) throws ArgumentOutOfRangeException.
            this.mAudioManager.UpdateSelectedDevice(deviceInstancePath.Substring(deviceInstancePath.IndexOf("{")).ToLower());
            // The SoundController singleton is kept in mSoundController, and in this method only
            // the main window is given it.
            this.mSoundController = SoundController.Instance;
            ReaderLog.Info($"SoundControllerインスタンス生成完了");


            // ② 各窓にインスタンス設定
            this._mWindow.SetSoundController(mSoundController);
            ReaderLog.Info($"インスタンス設定完了");

            return 0;
        }

        /// <summary>
        /// ウィンドウを最前面に持ってくる関数
        /// </summary>
        private void SetForegroundWindowByProcessId(uint targetProcessId)
        {
            // Every visible top-level window of the process is brought forward in enumeration
            // order. The "no window" log fires only for a zero handle; a process with no visible
            // window gives an empty list and nothing is logged.
            foreach (var windowHandle in GetWindowHandleByProcessId(targetProcessId))
            {
                if (windowHandle != IntPtr.Zero)
                    SetForegroundWindow(windowHandle);
                else
                {
                    ReaderLog.Info("該当Windowなし");
                }
            }
        }
        /// <summary>
        /// PIDからウィンドウハンドルを取得(複数窓あることも考慮してリスト型で返す)
        /// </summary>
        private static List<IntPtr> GetWindowHandleByProcessId(uint processId)
        {
            List<IntPtr> windowHandles = new List<IntPtr>();
            // EnumWindows calls the callback once per top-level window before it returns, so the
            // list is complete when returned. Returning true from the callback keeps the
            // enumeration going.
            EnumWindows((hWnd, lParam) =>
            {
                GetWindowThreadProcessId(hWnd, out var windowProcessId);

                if (windowProcessId == processId && IsWindowVisible(hWnd))
                {
                    windowHandles.Add(hWnd);
                }
                return true;
            }, IntPtr.Zero);

            return windowHandles;
        }

        /* ---------------------------------------------------
        * 関数名	: checkCamera
        * 処理概要 : 顔カメラ接続チェック処理
        * 引数		:
        * 戻り値	:
        * ------------------------------------------------- */
        private void checkCamera()
        {
            ReaderLog.Info("checkCamera Execute");

            int cameraCnt = 0;
            bool checkFlg = false;

            string faceCameraDeviceName = Configure.DEF_FACE_CAMERA_DEVICE_NAME;

            _mWindow.setDeviceName("XC-STFR3J-MN");
            _mSubWindow.setDeviceName("XC-STFR3J-MN");

            // カメラ情報を取得
            List<string> cameraNameList = DeviceEnumerator.GetCameraDeviceList();
            // An empty camera list and a list without the configured camera produce the same
            // unmatch message. Finding the camera leaves any existing message on the windows as it
            // is.
            if (cameraNameList.Count == 0)
            {
                ReaderLog.Info("Camera not found. DeviceName=" + faceCameraDeviceName);

                _mWindow.setErrorDetailMessage(Configure.DEF_ERRMSG_FACE_CAMERA_UNMATCH);
                _mSubWindow.setErrorDetailMessage(Configure.DEF_ERRMSG_FACE_CAMERA_UNMATCH);
                return;
            }

            // カメラ設定されているカメラ存在チェック
            cameraCnt = 0;
            while (cameraCnt < cameraNameList.Count)
            {
                ReaderLog.Info($"cameraName:{cameraNameList[cameraCnt]}");
                // The match is a case-sensitive substring test, so a device whose listed name
                // merely contains the configured name is accepted.
                if (cameraNameList[cameraCnt].Contains(faceCameraDeviceName))
                {
                    // カメラが見つかった場合
                    checkFlg = true;
                    break;
                }

                cameraCnt++;
            }

            if (!checkFlg)
            {
                ReaderLog.Info("Camera not found. DeviceName=" + faceCameraDeviceName);

                _mWindow.setErrorDetailMessage(Configure.DEF_ERRMSG_FACE_CAMERA_UNMATCH);
                _mSubWindow.setErrorDetailMessage(Configure.DEF_ERRMSG_FACE_CAMERA_UNMATCH);
            }
        }

        /* ---------------------------------------------------
        * 関数名	: startConnectionProcess
        * 処理概要 : 通信処理プロセス起動
        * 引数		: connectionProcessPath:プロセスパス
        * 戻り値	: 0:正常, -1:異常
        * ------------------------------------------------- */
        private int startConnectionProcess(string connectionProcessPath)
        {
            try
            {
                //--- CDプロセスが存在するかチェック（存在したらkillの処理）
                System.Diagnostics.Process[] cdProcess = System.Diagnostics.Process.GetProcessesByName("ConnectionProcess");

                //指定プロセス数分ループ
                for (int i = 0; i < cdProcess.Length; i++)
                {
                    System.Diagnostics.Process crrCdPS = cdProcess[i];

                    //CDプロセスの削除を行う
                    ReaderLog.Info("old ConnectionProcess Kill start");
                    // Every running ConnectionProcess is killed and waited on for up to
                    // DEF_PROCESS_EXIT_WAIT_TIME ms. The result of WaitForExit is not checked, so
                    // a process still exiting after the timeout does not stop the launch.
                    crrCdPS.Kill();

                    //プロセスが停止するまで待ち合わせ
                    crrCdPS.WaitForExit(Configure.DEF_PROCESS_EXIT_WAIT_TIME);

                    ReaderLog.Info("old ConnectionProcess Kill end");
                }

                //実行ファイルの存在確認
                if (!System.IO.File.Exists(connectionProcessPath))
                {
                    // A missing executable gives the heavy-abnormality screen, sets S_07_ERROR and
                    // attempts a device reboot before returning -1.
                    ReaderLog.Error("ConnectionProcess Module not found.");
                    recoverableFlag = false;
                    ReaderLog.Info($"recoverableFlag:{recoverableFlag}");
                    setMainWindow(CommConst.DEF_APP_STAUTS.ABNORMALITY_HEAVY);
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, 0, subType: 0, branchNo: "");

                    EndButtonToActiv(true);
                    State = DEF_STATE.S_07_ERROR;
                    TryRebootDevice();

                    return -1;
                }

                //--- ConnectionProcess.exeを起動する。起動に失敗時は、終了処理を行う。
                System.Diagnostics.Process gProcess = System.Diagnostics.Process.Start(connectionProcessPath);
                ReaderLog.Info("start ConnectionProcess. path:{0}", connectionProcessPath);

                //起動に失敗
                if (gProcess == null)
                {
                    ReaderLog.Error("Failed to start ConnectionProcess.");
                    recoverableFlag = false;
                    ReaderLog.Info($"recoverableFlag:{recoverableFlag}");
                    setMainWindow(CommConst.DEF_APP_STAUTS.ABNORMALITY_HEAVY);
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, 0, subType: 0, branchNo: "");

                    EndButtonToActiv(true);
                    State = DEF_STATE.S_07_ERROR;
                    TryRebootDevice();

                    return -1;
                }
                else
                {
                    // The helper's priority is raised to the real-time class before the pipe wait
                    // begins.
                    gProcess.PriorityClass = System.Diagnostics.ProcessPriorityClass.RealTime;
                    int iRet = -1;
                    ReaderLog.Info("Wait for ConnectionProcess. ");

                    //--- パイプが生成された事を確認する為、ループ内で接続を試みる
                    do
                    {
                        //サーバー側の通信ハンドルのクローズ
                        if (this.mConnectionProcess != null)
                        {
                            // Each pass closes any earlier connector, so the null check below
                            // always holds and every attempt uses a new ProcessConnector. That
                            // connector is bound to this thread's event and receive queue.
                            this.mConnectionProcess.closeConnectProcess();
                            this.mConnectionProcess = null;
                            ReaderLog.Info("mConnectionProcess closed.");
                        }

                        //プロセス通信インスタンス生成
                        if (this.mConnectionProcess == null)
                        {
                            ReaderLog.Info("mConnectionProcess is null.");
                            this.mConnectionProcess = new ProcessConnector(this.thisThreadEvent, this.thisThreadRcvQueue);
                        }

                        //プロセス間通信スレッド起動
                        iRet = this.mConnectionProcess.createServerProcessComm(this.mStrPipeName, true);

                        //パイプ作成エラーの場合、プロセス通信インスタンス破棄(再作成の準備)
                        if (iRet != 0)
                        {
                            // A failed pipe creation discards the connector and the loop retries
                            // at once, with no delay and no retry limit. It stops when creation
                            // succeeds or thisThreadStatus becomes false; the latter still logs
                            // Connected and returns 0.
                            this.mConnectionProcess.closeConnectProcess();
                            this.mConnectionProcess = null;
                            ReaderLog.Info("Pipe Connect retry.");
                        }
                    } while ((iRet != 0) && (thisThreadStatus == true));
                    ReaderLog.Info("Connected ConnectionProcess. ");
                }
            }
            catch (Exception e)
            {
                // An exception returns -1 without the error screen or the S_07_ERROR state set by
                // the two failure paths above.
                ReaderLog.Error(e.Message);
                ReaderLog.Error(e.StackTrace);
                return -1;
            }

            //運用設定ファイルから動作画面へ遷移までの時間を取得
            ConnectionProcessSendTimer.Interval = this.mConnectionProcessSendTime;
            // Removing the handler before adding it keeps exactly one subscription even when this
            // method runs more than once. The timer is configured here but not started, and the
            // "visually" value is only logged.
            ConnectionProcessSendTimer.Elapsed -= OnWaitingConnectionProcess_Timer;
            ConnectionProcessSendTimer.Elapsed += OnWaitingConnectionProcess_Timer;

            ReaderLog.Info("Setting Value TimerForConnectionProcess = {0}", this.mConnectionProcessSendTime);
            ReaderLog.Info("Setting Value TimerForConnectionProcessVisually = {0}", this.mConnectionProcessSendTimeVisually);

            return 0;
        }
        #endregion

    }
}
