/*
 * Handles the main thread's window updates, timer expiries, buzzer timing and error display. Most
 * timer handlers stop their timer and pass a message to sendMessage, which the log lines describe
 * as going to the main thread, so a timeout is handled in the message flow rather than in the
 * timer callback. Window status changes go through setMainWindow, which compares the request with
 * mWindowState and can drop it. The error helpers build messages, branch numbers and return codes,
 * and write the same text to both _mWindow and _mSubWindow. initBuzzerOnTimer must run before
 * startBuzzerOnTimer, because it subscribes the buzzer and face-authentication handlers and loads
 * the interval fields that startBuzzerOnTimer uses.
 */
using System;
using System.Linq;
using System.Collections.Concurrent;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using System.Configuration;
using EvdeLio;
using FaceCamera;
using HardwareDriver;
using MNCCamera;
using FaceVerify;
using DisplayControl;
using CameraDAO;
using static EvdeLio.CommConst;
using static EvdeLio.CommMessage;

namespace FaceAuthReader
{
    public partial class MainThread : IDisposable
    {
        //////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// メイン画面のエラーメッセージとエラー詳細をクリアする関数
        /// </summary>
        private void ClearMainWindowMessage()
        {
            // Sets all four message fields to empty strings, so no earlier verification result,
            // error text or branch code stays on the main window. The sub window is cleared by its
            // own method.
            _mWindow.setFaceVerify("");
            _mWindow.setErrorMessage("");
            _mWindow.setErrorDetailMessage("");
            _mWindow.setErrorBranchNo("");

            ReaderLog.Info("MainWindow FaceVerifyResult and ErrorMessage clear");
        }
        //////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// サブ画面のエラーメッセージとエラー詳細をクリアする関数
        /// </summary>
        private void ClearSubWindowMessage()
        {
            // Logs the sub window's current values before they are cleared, so the overwritten
            // content can still be seen in the debug log.
            ReaderLog.Debug("変更前");
            ReaderLog.Debug("FaceVerify:" + _mSubWindow.getFaceVerify());
            ReaderLog.Debug("ErrorMessage:" + _mSubWindow.getErrorMessage());
            ReaderLog.Debug("ErrorDetailMessage:" + _mSubWindow.getErrorDetailMessage());
            ReaderLog.Debug("ErrorBranchNo:" + _mSubWindow.getErrorBranchNo());

            _mSubWindow.setFaceVerify("");
            _mSubWindow.setErrorMessage("");
            _mSubWindow.setErrorDetailMessage("");
            _mSubWindow.setErrorBranchNo("");

            ReaderLog.Info("SubWindow FaceVerifyResult and ErrorMessage clear");
        }

        //////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// リーダーの状態をWindowに設定する関数
        /// </summary>
        /// <param name="nextState">リーダーアプリの状態</param>
        private void setMainWindow(DEF_APP_STAUTS nextState)
        {
            // 前回と同じ状態が渡された場合は反映しない
            if(nextState == mWindowState)
            {
                // A repeated state returns before any logging, window update or end-button change.
                return;
            }
            // 異常終了の場合は反映しない
            // 障害発生時（間違ったカードを挿入した場合など）はステータス更新しない
            // 初期化に戻す必要があるため、S_13_STANDBY_FIXEDOPERATIONの場合のみ更新を行う。
            if(DEF_APP_STAUTS.ABNORMALITY_HEAVY== mWindowState && // 前回の状態＝重度の異常状態
            DEF_APP_STAUTS.STANDBY_SCREEN != nextState &&
            !recoverableFlag)
            {
                // While the last state is ABNORMALITY_HEAVY, only a STANDBY_SCREEN request or a
                // set recoverableFlag lets the change go through. Any other request returns here,
                // leaving mWindowState and the end button as they were.
                ReaderLog.Info("notUpdateStatus : Status is ABNORMALITY_HEAVY");
                return;
            }
            // 「障害発生時」 顔認証非活性時の異常はステータス更新ではなく表示切り替えを行う
            if (mWindowState == DEF_APP_STAUTS.ABNORMALITY_LIGHT && !FAEnabledFlag )
            {
                // In ABNORMALITY_LIGHT with FAEnabledFlag false, both standby requests are
                // dropped. Any other state is recorded in mWindowState while the windows keep the
                // light-abnormality display. For example, with LIGHT and nextState X, the windows
                // show LIGHT and mWindowState becomes X, so a later STANDBY_SCREEN call takes the
                // normal branch.
                if(nextState == DEF_APP_STAUTS.STANDBY_SCREEN || nextState == DEF_APP_STAUTS.STANDBY_SCREEN_OUTSIDE)
                {
                    ReaderLog.Info("異常(顔認証不可)のためステータスを更新しない");
                    return;
                }
                ReaderLog.Info("ChangeWindowState {0}->{1}", mWindowState, nextState);
                // Uses StateToMainWindow rather than setMainStatus, so the screen stays on the
                // abnormality display even though the stored state moves on.
                StateToMainWindow(DEF_APP_STAUTS.ABNORMALITY_LIGHT);
                mWindowState = nextState;
            }
            else
            {
                ReaderLog.Info("ChangeWindowState {0}->{1}", mWindowState, nextState);
                // The field is assigned before both windows are given the same status, so the
                // windows and mWindowState stay in step.
                mWindowState = nextState;
                _mWindow.setMainStatus(mWindowState);
                _mSubWindow.setMainStatus(mWindowState);
            }
            // The end button is disabled only for STANDBY_SCREEN_OUTSIDE. Every other state that
            // reaches this point, including the light-abnormality path, enables it.
            if (DEF_APP_STAUTS.STANDBY_SCREEN_OUTSIDE == nextState)
            {
                EndButtonToActiv(false);
            }
            else
            {
                EndButtonToActiv(true);
            }
                
        }
        //////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// リーダーのモード（有人・無人）をWindowに設定する関数
        /// </summary>
        /// <param name="mode">無人・有人のモード</param>
        private void ModeToMainWindow(DEF_PROCESS_MODE mode)
        {
            // The mode is pushed to both windows on every call, with no check against the previous
            // mode.
            _mWindow.setProcessMode(mode);
            _mSubWindow.setProcessMode(mode);
            ReaderLog.Info("setProcessMode Mode = {0}", mode);
        }
////////////////////////////////////////////////////////////////////////
/// <summary>
/// メインWindowの終了ボタンの活性可否を切り替え。
/// </summary>
	private void EndButtonToActiv(bool isEnable = true)
		{
            // With no argument the button is enabled. Both windows always get the same setting.
            _mWindow.enabledButton(isEnable);
            _mSubWindow.enabledButton(isEnable);
			ReaderLog.Info("EndBtnToActive({0})",isEnable);
		}

        //////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// 状態遷移のステータスを返す。
        /// </summary>
        private DEF_STATE State
        {
            get
            {
                return _state;
            }
            // Assigns _state only when the value differs. A same-value assignment is still logged
            // but otherwise does nothing, so setting State again is harmless.
            set
            {
                if (_state != value)
                {
                    ReaderLog.Info(string.Format("Change status:{0} -> {1}", Enum.GetName(typeof(DEF_STATE), _state), Enum.GetName(typeof(DEF_STATE), value)));
                    _state = value;
                }
                else
                {
                    ReaderLog.Info(string.Format("Same state. mstate = {0}", value));
                }
            }
        }

        // 接続成功通知待ちタイマ
        private void OnWaitingConnection_Timer(object sender, ElapsedEventArgs e)
        {
            // Stops the timer before posting, so it does not elapse again while the timeout
            // message is still pending.
            ReaderLog.Info("OnWaitingConnectionTimer TimeOut");
            WaitingConnectionTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionTimer Stop");
            // Only the message ID is set in the head. No body is attached for this timeout.
            CommMessage msg = new CommMessage();

            msg.setMsgHead(CommMessage.DEF_MSGID_WAITING_CONNECTION_TIMEOUT_REQ);
            sendMessage(msg);

            ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", msg.head.messageID);
        }
        // 初期化応答待ちタイマ
        private void OnWaitingInitResponse_Timer(object sender, ElapsedEventArgs e)
        {
            ReaderLog.Info("OnWaitingInitResponse_Timer TimerOut");
            // InitResTimers is indexed by the ThreadID integer value and has max entries. The
            // expired timer is found by comparing the sender. If nothing matches, no message is sent.
            for (int i = 0; i < Enum.GetValues(typeof(ThreadID)).Cast<int>().Max(); i++)
            {
                if (sender.Equals(InitResTimers[i]))
                {
                    // Turns the matching index back into a ThreadID, so the error names the thread
                    // whose initialization response did not arrive.
                    var tID = (ThreadID)Enum.ToObject(typeof(ThreadID), i);
                    ReaderLog.Info("InitResTimers TimeOut for {0}", tID.ToString());

                    CommMessage msg = new CommMessage();
                    msgErrorMsgReq obj = new msgErrorMsgReq();
                    obj.threadID = tID;
                    obj.errorCode = DEF_ERROR_CODE.NONE;
                    obj.errorType = DEF_ERROR_TYPE.GENERAL;
                    obj.errorSubtype = DEF_ERROR_SUBTYPE.AP;
                    // Branch number "011" marks an initialization-response timeout, apart from
                    // "012" for feature extraction and "001" for an undefined message.
                    obj.errorBranchNo = "011";
                    obj.errorMessageCode = DEF_ERROR_MESSAGE_CODE.CODExxx907;
                    msg.setMsgBody(obj);

                    sendMessage(msg);
                    ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", msg.head.messageID);
                    // Stops at the first matching timer, so at most one error message is sent per
                    // expiry.
                    break;
                }
            }
        }
        // Bluetooth接続通知待ちタイマタイムアウト
        private void OnWaitingConnectionProcess_Timer(object sender, ElapsedEventArgs e)
        {
            ReaderLog.Info("OnWaitingConnectionProcess_Timer TimeOut");
            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");
            // Scans a ToArray copy, so no queued message is removed. If a connection-thread
            // message is already waiting, its notification has arrived and the timeout is not
            // reported.
            foreach (var message in thisThreadRcvQueue.ToArray())
            {
                if (message.head.threadID == (int)ThreadID.CONNECTION_THREAD)
                {
                    ReaderLog.Info("Received message from Connection Thread. Do not send timeout notification.");
                    return;
                }
            }
            CommMessage msg = new CommMessage();

            msg.setMsgHead(CommMessage.DEF_MSGID_CONNECTIONPROCESS_TIMEOUT_REQ);
            sendMessage(msg);

            ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", msg.head.messageID);
        }
        // カードチェック監視画面クローズタイマ
        private void CardCheckNg_Timer(object sender, ElapsedEventArgs e)
        {
            ReaderLog.Info("CardCheckNg_Timer TimeOut");

            // Posts a stop-monitoring response body instead of a head-only request. The main
            // thread receives this as the card-check monitor screen's close signal.
            CardCheckNgTimer.Stop();
            ReaderLog.Info("CardCheckNg_Timer Stop");

            CommMessage msg = new CommMessage();
            msgStopMonitoringMsgRes resMsg = new msgStopMonitoringMsgRes();

            msg.setMsgBody(resMsg);
            sendMessage(msg);

            ReaderLog.Debug("sendMessage to Mainthread. MessageID:{0}", msg.head.messageID);
        }
        // アプリケーション終了タイマ
        private void AppExit_Timer(object sender, ElapsedEventArgs e)
        {
            ReaderLog.Info("AppExit_Timer TimeOut");

            AppExitTimer.Stop();
            ReaderLog.Info("AppExit_Timer Stop");

            CommMessage msg = new CommMessage();
            msgExitAppMsgRes resMsgHead = new msgExitAppMsgRes();

            // The exit response carries MAIN_THREAD as its sender thread.
            resMsgHead.threadID = ThreadID.MAIN_THREAD;
            msg.setMsgBody(resMsgHead);
            sendMessage(msg);

            ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", msg.head.messageID);
        }
        // 顔認証開始待ちタイマ（メイン側）
        private void FaceAuthentication_Timer(object sender, ElapsedEventArgs e)
        {
            ReaderLog.Info("FaceAuthenticationTimer TimeOut");

            // The handler for this timer is subscribed in initBuzzerOnTimer, which also loads
            // mFaceAuthenticationLimitTime.
            FaceAuthenticationTimer.Stop();
            ReaderLog.Info("FaceAuthenticationTimer Stop");

            CommMessage msg = new CommMessage();

            msg.setMsgHead(CommMessage.DEF_MSGID_FA_TIMEOUT_REQ);
            sendMessage(msg);

            ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", msg.head.messageID);
        }

        private void ExtractFeatureResponse_Timer(object sender, ElapsedEventArgs e)
        {
            ReaderLog.Info("ExtractFeatureResponse_Timer TimeOut");

            // Unlike most handlers here, this one posts an error body instead of a head-only
            // timeout request.
            ExtractFeatureResponseTimer.Stop();
            CommMessage msg = new CommMessage();

            msgErrorMsgReq obj = new msgErrorMsgReq();                                          // エラーメッセージ送信
            // The timeout is reported as a face-verify thread library error with branch "012",
            // even though it comes from the main thread's timer.
            obj.threadID = ThreadID.FACEVERIFY_THREAD;
            obj.errorCode = DEF_ERROR_CODE.FACE_VERIFY_1VS1_LIB_ERROR;
            obj.errorType = DEF_ERROR_TYPE.GENERAL;
            obj.errorMessageCode = DEF_ERROR_MESSAGE_CODE.CODExxx907;
            obj.errorSubtype = DEF_ERROR_SUBTYPE.AP;
            obj.errorBranchNo = "012";
            msg.setMsgBody(obj);

            sendMessage(msg);

            ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", msg.head.messageID);

        }

        // ブザーOFFタイマ
        private void BUZZER_TIMEOUT(Object sender, ElapsedEventArgs e)
        {
            ReaderLog.Info("BuzzerRingingTimer TimeOut");
            // The interval comes from the pattern chosen in startBuzzerOnTimer. The expiry is
            // posted as a buzzer-timeout request.
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer Stop.");

            CommMessage msg = new CommMessage();

            msg.setMsgHead(CommMessage.DEF_MSGID_BUZZER_TIMEOUT_REQ);
            sendMessage(msg);

            ReaderLog.Info("sendMessage to MainThread. MessageID:{0}", msg.head.messageID);
        }


        /////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// ブザー設定の初期化。
        /// </summary>
        private void initBuzzerOnTimer()
        {
            // Each call adds another Elapsed subscription, so a second call would make one expiry
            // post two timeout messages.
            BuzzerRingingTimer.Elapsed += new ElapsedEventHandler(BUZZER_TIMEOUT);
            // The three configured intervals are copied into fields, and startBuzzerOnTimer reads
            // these fields rather than Configure. The NONE pattern is stored as 0.
            mBuzzPatternDo              = Configure.DEF_TIMER_FOR_CARD_ALARM_DO;
            mBuzzPatternCare            = Configure.DEF_TIMER_FOR_CARD_ALARM_CARE;
            mBuzzPatternCancel          = Configure.DEF_TIMER_FOR_CARD_ALARM_CANCEL;
            mBuzzPattternNone			= 0;
            ReaderLog.Info("Setting Value TimerForCardAlarmDo = {0}", mBuzzPatternDo);
            ReaderLog.Info("Setting Value TimerForCardAlarmCare = {0}", mBuzzPatternCare);
            ReaderLog.Info("Setting Value TimerForCardAlarmCancel = {0}", mBuzzPatternCancel);
            ReaderLog.Info("Setting Value TimerForStartOcrCameraWait = {0}", mStartCameraWait);

            // 顔認証開始待ち画面（目視オペレーション）での挿入検出時のハンドラを登録
            FaceAuthenticationTimer.Elapsed += new ElapsedEventHandler(FaceAuthentication_Timer);
            // The face-authentication handler and its limit time are set up here too, so this one
            // call prepares both timers.
            mFaceAuthenticationLimitTime = Configure.DEF_TIMER4FACE_VERIFICATION_MAX;
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// ブザーの起動。
        /// </summary>
        private void startBuzzerOnTimer(BuzzTime buzzTimePattern)
        {
            // NONE returns without starting the timer. A value not listed in the switch keeps the
            // previous Interval and still starts the timer. For example, CARE sets Interval to
            // mBuzzPatternCare and then starts.
            switch (buzzTimePattern)
            {
                case BuzzTime.NONE:
                    return;                                             // なし（タイマを起動しない）
                case BuzzTime.DO:
                    BuzzerRingingTimer.Interval = mBuzzPatternDo;       // ブザ音
                    break;
                case BuzzTime.CARE:
                    BuzzerRingingTimer.Interval = mBuzzPatternCare;     // 音程注意
                    break;
                case BuzzTime.CANCEL:
                    BuzzerRingingTimer.Interval = mBuzzPatternCancel;   // 操作無効
                    break;
            }
            BuzzerRingingTimer.Start();
            ReaderLog.Info(string.Format("BuzzerRingingTimer Start (Interval : {0}, buzzTimePattern : {1})", BuzzerRingingTimer.Interval, buzzTimePattern));
        }


        // 表示回転タイマ
        private void RotationTimer_TimeOut(object sender, ElapsedEventArgs e)
        {
            // Both windows are switched back to the main display before the message is posted, so
            // the screen reverts even before the main thread handles the timeout.
            RotationTimer.Stop();
            _mWindow.ShowMainDisplay();
            _mSubWindow.ShowMainDisplay();

            CommMessage msg = new CommMessage();

            msg.setMsgHead(CommMessage.DEF_MSGID_ROTATION_TIMEOUT_REQ);
            sendMessage(msg);
            ReaderLog.Debug("sendMessage to Mainthread. MessageID:{0}", msg.head.messageID);
        }
        // 表示回転タイマ開始
        private void SetRotationTimer()
        {
            // Starts with whatever Interval the timer already has. No interval is set here.
            RotationTimer.Start();
        }

////////////////////////////////////////////////////////////////////////
/// <summary>
/// 拠点No.に結果コードとエラーコードをマッピングして、
/// エラー画面を表示させる。
/// </summary>
		private void BranchNgReason(TransactionData.NgReasonList ngReason)
		{
			// Maps each NG reason to an error screen and a buzzer action. OCR and retry cases use
			// a plain buzzer pattern, while card-error, reading-error, PIN-NG and unknown cases go
			// through BuzzAndStateForEject.
			ReaderLog.Info("BranchNgReason = {0}", ngReason);

			switch (ngReason)
			{
				// OCR拠点No.（被保険者証NG）
				case TransactionData.NgReasonList.CARD_LOCATION:
				// CARD_LOCATION and OCR share the OCR error screen and the CARE buzzer pattern.
				case TransactionData.NgReasonList.OCR:
					// エラーメッセージを画面に表示
					UpdateDisplay(CommMessage.DisplayID.OCRError, mDisplayMessageOCRNG);
					startBuzzerOnTimer(BuzzTime.CARE);

					break;
				// 顔特徴量抽出NG
				case TransactionData.NgReasonList.CARD_CANT_READ:
				// CARD_CANT_READ and FACE_FEATUREVALUE show the retry screen with mPasscodeSetFlg
				// as the last argument. ONSHIKAKUB uses the same screen with a different message.
				case TransactionData.NgReasonList.FACE_FEATUREVALUE:
					// エラーメッセージを画面に表示
					UpdateDisplay(CommMessage.DisplayID.FaceAuthNgRetry, Configure.DEF_FACE_AUTH_NG_MESSAGE2, null, null, false, null, null, false, false, mPasscodeSetFlg);
					startBuzzerOnTimer(BuzzTime.DO);

					break;
				// 照合結果NG（暗証番号へ遷移する）
				case TransactionData.NgReasonList.ONSHIKAKUB:
					// エラーメッセージを画面に表示
					UpdateDisplay(CommMessage.DisplayID.FaceAuthNgRetry, Configure.DEF_FACE_AUTH_PIN_CLOSE_MESSAGE, null, null, false, null, null, false, false, mPasscodeSetFlg);
					startBuzzerOnTimer(BuzzTime.DO);

					break;
				// カード取出し要求（挿入《異常》の処理へ遷移する）
				case TransactionData.NgReasonList.CARD_ERROR:
					// エラーメッセージを画面に表示
					UpdateDisplay(DisplayID.ReadingCardError, Configure.DEF_NAVIGATION_ERRMSG_006, null, null, false, null, null, false, false, false);
                    // Eject cases pass false as the last display argument and call
                    // BuzzAndStateForEject instead of startBuzzerOnTimer.
                    BuzzAndStateForEject();

                    break;
				// OCR解析エラー_01
				case TransactionData.NgReasonList.CARD_READING_ERROR:
					// エラーメッセージを画面に表示
					UpdateDisplay(DisplayID.ReadingCardError, Configure.DEF_NAVIGATION_ERRMSG_001, null, null, false, null, null, false, false, false);
                    BuzzAndStateForEject();

                    break;
				// OCR解析エラー_02
				case TransactionData.NgReasonList.CARD_CANT_READING_ERROR:
					// エラーメッセージを画面に表示
					UpdateDisplay(DisplayID.ReadingCardError, mDisplayMessageNavigationCode002, null, null, false, null, null, false, false, false);
                    BuzzAndStateForEject();

                    break;
/************************************************
 * 
 * PINロック考慮
 * 
 ************************************************/
                // PIN照合結果NG
                case TransactionData.NgReasonList.ONSHIKAKUB_NG:
                    // エラーメッセージを画面に表示
                    UpdateDisplay(DisplayID.OnShikakuBError, Configure.DEF_NAVIGATION_ERRMSG_014, null, null, false, null, null, false, false, false);
                    BuzzAndStateForEject();

                    break;

                default:

					ReaderLog.Debug("Unexpected Error. NgReason : {0}", mTransactionData.ngReason);
					// An unknown reason is also sent as a general error before the PIN-NG screen
					// is shown and the eject path runs.
					sendGeneralError(DEF_ERROR_TYPE.GENERAL);  //クラウド顔認証システム内エラー/タイムアウト

					UpdateDisplay(DisplayID.OnShikakuBError, Configure.DEF_NAVIGATION_ERRMSG_014, null, null, false, null, null, false, false, false);
                    BuzzAndStateForEject();
                    break;
            }
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// PIN認証失敗回数により表示メッセージを変更。
		/// </summary>
		private void ChangeDisplayOfPinTrialChance(int chance)
		{
			// A chance of -1 means the PIN is locked. The locked screen and eject buzzer are
			// shown, and only S_11 moves State to S_06_EJECT.
			if (chance == -1)
			{
				UpdateDisplay(DisplayID.PINLocked);
				BuzzAndStateForEject();
                if (State == DEF_STATE.S_11_STANDBY_PINFIXEDOPERATION)
                {
                    State = DEF_STATE.S_06_EJECT;
                }
			}
			else
			{
				// Any other value is shown as the remaining-attempt count. For example, chance 2
				// in S_02 shows 2, sounds the DO pattern and sets State to S_04. States other than
				// S_11 and S_02 keep State unchanged.
				UpdateDisplay(DisplayID.PINUnmatchInput, chance);
				startBuzzerOnTimer(BuzzTime.DO);

				if (State == DEF_STATE.S_11_STANDBY_PINFIXEDOPERATION)
                {
                    State = DEF_STATE.S_12_PINAUTH_PINFIXEDOPERATION;
                }
                else if (State == DEF_STATE.S_02_OCR_UNATTENDEDOPERATION)
				{
					State = DEF_STATE.S_04_PIN_UNATTENDEDOPERATION;
				}
			}
		}
		/// <summary>
		/// Writes an error to both windows: message text from messageCode, then the return-code
		/// detail and error-code branch line when the subtype or return code calls for them.
		/// </summary>
		private void ErrorToMainWindow(ReaderLog.LOG_LEVEL loglevel, DEF_ERROR_MESSAGE_CODE messageCode, DEF_CONNECTION_RESULT_CODE retCode = DEF_CONNECTION_RESULT_CODE.SUCCESS, DEF_ERROR_SUBTYPE subType = DEF_ERROR_SUBTYPE.NONE, string branchNo = "")
        {
            // The remapped code is what the Info log shows. The formatting switch and detail line
            // below use retCode.
            DEF_CONNECTION_RESULT_CODE newRetCode = retCode;

			// 改ざん検知
			if (messageCode == DEF_ERROR_MESSAGE_CODE.CODE904)
			{
				// メッセージコード21は自端末接続処理エラーとするが、カード読み取り操作のため改ざん検知に変更する。
				newRetCode = DEF_CONNECTION_RESULT_CODE.VER_MISMATCH_ERROR;
				ReaderLog.Debug(string.Format("{0}->{1}", retCode, newRetCode));
			}
			// 無人端末使用不可
			if (messageCode == DEF_ERROR_MESSAGE_CODE.CODE901)
			{
				// メッセージコード18はFAサーバ接続処理エラーとするが、無人端末使用不可に変更する。
				newRetCode = DEF_CONNECTION_RESULT_CODE.MODE_ERROR;
				ReaderLog.Debug(string.Format("{0}->{1}", retCode, newRetCode));
			}
			ReaderLog.Info("loglevel={0}, messageCode={1}, retCode={2}", loglevel, messageCode, newRetCode);	// 失敗論理番号のログが変わっているか
			// エラーメッセージを画面表示
			string message = CommConst.getErrorMessage(messageCode);
			// With no message defined for the code, a generic CODExxx907 error with branch "001"
			// is posted and nothing on the windows is changed.
			if ( message == null)
			{
				// Message未定義はエラーコードそのものを返して終了する
				CommMessage msg = new CommMessage();
				msgErrorMsgReq obj = new msgErrorMsgReq();                  // エラーメッセージ送信
				obj.threadID = ThreadID.MAIN_THREAD;
				obj.errorCode = DEF_ERROR_CODE.NONE;
				obj.errorType = DEF_ERROR_TYPE.GENERAL;
				obj.errorMessageCode = DEF_ERROR_MESSAGE_CODE.CODExxx907;
				obj.errorSubtype = DEF_ERROR_SUBTYPE.AP;
				obj.errorBranchNo = "001";
				msg.setMsgBody(obj);
				sendMessage(msg);
				ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", msg.head.messageID);

				return;
			}

			// Fills the {0} placeholder: MODE_ERROR gives "1" and SETTING_VALUE_ERROR gives "2".
			// Other codes leave the text as returned.
			switch ( retCode)
			{
				// 無人端末使用可否エラー
				case DEF_CONNECTION_RESULT_CODE.MODE_ERROR:
					message = string.Format(message, "1");
					break;
				// マスタファイル情報エラー
				case DEF_CONNECTION_RESULT_CODE.SETTING_VALUE_ERROR:
					message = string.Format(message, "2");
					break;
				default:
					break;
			}

			// ログ報を記録
			// ログのレベル設定
			switch (loglevel)
			{
				case ReaderLog.LOG_LEVEL.Info:
					ReaderLog.Info(message);
					break;
				case ReaderLog.LOG_LEVEL.Debug:
				// Debug and any level not listed go to the Debug log.
				default:
					ReaderLog.Debug(message);
					break;
				case ReaderLog.LOG_LEVEL.Error:
					ReaderLog.Error(message);
					break;
				case ReaderLog.LOG_LEVEL.Fatal:
					ReaderLog.Fatal(message);
					break;
			}

			//アプリ状態(ABNORMALITY_HEAVY)
			if ( mWindowState == DEF_APP_STAUTS.ABNORMALITY_HEAVY || (mWindowState == DEF_APP_STAUTS.ABNORMALITY_LIGHT && mode == DEF_PROCESS_MODE.MODE_UNMANNED))
			{
				// 起動中の異常であれば、上書きをしない
				ReaderLog.Info("error massage update cancell status:{0}",mWindowState);
			}
			else
			{
				// エラーメッセージをWINDOWに送信する
				_mWindow.setErrorMessage(message);
				// When the check above skips the update, neither window's message text changes,
				// but the detail and branch fields below are still written.
				_mSubWindow.setErrorMessage(message);
			}
			// 本体では、errorDetailMessage、errorBranchNoはnullが入ることがある。
			if (retCode != DEF_CONNECTION_RESULT_CODE.SUCCESS)
			{
				// Shows the return code as eight lowercase hex digits. For example, a value of 26
				// displays as 0x0000001a.
				_mWindow.setErrorDetailMessage("【復帰値】0x" + ((uint)retCode).ToString("x8"));
				_mSubWindow.setErrorDetailMessage("【復帰値】0x" + ((uint)retCode).ToString("x8"));
			}

			// The branch line is written for an HS subtype or any non-success return code.
			if ( subType == DEF_ERROR_SUBTYPE.HS || retCode != DEF_CONNECTION_RESULT_CODE.SUCCESS)
			{
				// An empty or whitespace branchNo is replaced by the branch looked up from
				// retCode.
				if (string.IsNullOrWhiteSpace(branchNo))
				{
					// 拠点No.の取得
					branchNo = CommConst.getOnshiAuthResCode2BranchNo(retCode);
				}
				// エラーコードの取得
				string errorCode;                           // エラー原因取得変数
				CommConst.MessageCode2ErrorCode.TryGetValue(messageCode, out errorCode);     // エラー原因取得

                // "XXX" in the error code is replaced by the configured vendor ID. Next, the
                // subtype name is prefixed to the branch unless it is NONE, so AP with "011"
                // becomes "AP011".
                errorCode = errorCode.Replace("XXX", Configure.DEF_REGISTRATION_VENDER_ID);

                // サブタイプ設定(No error の場合「DEF_NO_SUBTYPE」を渡す
                branchNo = subType != DEF_ERROR_SUBTYPE.NONE ? Enum.GetName(typeof(DEF_ERROR_SUBTYPE), subType) + branchNo : branchNo;

				// 低レイヤエラーメッセージ無しの場合
				if (string.IsNullOrEmpty(branchNo) && messageCode == DEF_ERROR_MESSAGE_CODE.CODExxx907)
				{
					// Reached only with subtype NONE and an empty branch, because a subtype prefix
					// always makes the branch non-empty.
					branchNo = "ON001";
				}
                // Both windows get the same line in the form error code, hyphen, branch number.
                _mWindow.setErrorBranchNo("【エラーコード-枝番】" + errorCode + "-" + branchNo);
                _mSubWindow.setErrorBranchNo("【エラーコード-枝番】" + errorCode + "-" + branchNo);
            }
        }
        /// <summary>
        /// 点滅する場合の表示
        /// </summary>
        private void InfoToMainWindow(DEF_CONNECTION_RESULT_CODE retCode, DEF_ERROR_MESSAGE_CODE messageCode, int trialChance)
		{
			//エラーメッセージを画面に通知
			string message = CommConst.getErrorMessage(messageCode);
			// Same fallback as ErrorToMainWindow: an undefined message posts CODExxx907 with
			// branch "001" and returns.
			if (message == null)
			{
				// Message未定義はエラーコードそのものを返して終了する
				CommMessage msg = new CommMessage();
				msgErrorMsgReq obj = new msgErrorMsgReq();                  // エラーメッセージ送信
				obj.threadID = ThreadID.MAIN_THREAD;
				obj.errorCode = DEF_ERROR_CODE.NONE;
				obj.errorType = DEF_ERROR_TYPE.GENERAL;
				obj.errorMessageCode = DEF_ERROR_MESSAGE_CODE.CODExxx907;
				obj.errorSubtype = DEF_ERROR_SUBTYPE.AP;
				obj.errorBranchNo = "001";
				msg.setMsgBody(obj);
				sendMessage(msg);
				ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", msg.head.messageID);

				return;
			}
			// 情報メッセージ
			string strMessage = setTrialNumToMessage(message, trialChance);
			// strMessage has already been formatted with trialChance, so formatting it again with
			// the same value leaves text without placeholders unchanged.
			ReaderLog.Info(strMessage, trialChance);

			_mWindow.setErrorMessage(string.Format(strMessage, trialChance));
			_mSubWindow.setErrorMessage(string.Format(strMessage, trialChance));
			// エラーコード
			string errorCode = "";                                    // エラー原因取得変数

			// 拠点No.の取得
			string branchNo = CommConst.getOnshiAuthResCode2BranchNo(retCode);

			// エラーコードの取得
			CommConst.MessageCode2ErrorCode.TryGetValue(messageCode, out errorCode);
            // Unlike ErrorToMainWindow, this always writes the branch and detail lines, even for
            // SUCCESS. It adds no subtype prefix and has no abnormal-state guard.
            errorCode = errorCode.Replace("XXX", Configure.DEF_REGISTRATION_VENDER_ID);

            _mWindow.setErrorBranchNo("【エラーコード-枝番】" + errorCode + "-" + branchNo);
            _mSubWindow.setErrorBranchNo("【エラーコード-枝番】" + errorCode + "-" + branchNo);

            _mWindow.setErrorDetailMessage("【復帰値】0x" + ((uint)retCode).ToString("x8"));
            _mSubWindow.setErrorDetailMessage("【復帰値】0x" + ((uint)retCode).ToString("x8"));
        }
        /// <summary>
        /// メッセージ数字設定
        /// </summary>
        private string setTrialNumToMessage(string message, int trialNum)
        {
            // A null or empty message is returned as it is, with an error logged. Otherwise {0} is
            // filled with trialNum, so "{0}" with 3 gives "3".
            string strData = message;
            if (!string.IsNullOrEmpty(message))
            {
                strData = string.Format(message, trialNum);
            }
            else
            {
                ReaderLog.Error("エラーメッセージが不正");
            }
            return  strData;
        }
        private void sendGeneralError()
        {
            // The error message code is derived from errorCode NONE. No subtype or branch number
            // is set.
            CommMessage msg = new CommMessage();
            msgErrorMsgReq errMsg = new msgErrorMsgReq();                  // エラーメッセージ送信
            errMsg.errorType = DEF_ERROR_TYPE.GENERAL;
            errMsg.errorCode = DEF_ERROR_CODE.NONE;
            errMsg.errorMessageCode = CommConst.getErrorCode2ErrorMsgCode(errMsg.errorCode);
            errMsg.threadID = ThreadID.MAIN_THREAD;
            msg.setMsgBody(errMsg);
            sendMessage(msg);
            ReaderLog.Info(string.Format("sendMessage to Mainthread. MessageID:{0}", msg.head.messageID));
        }
        private void sendGeneralError(DEF_ERROR_TYPE type)
        {
            // Same as the overload above except that the caller chooses the error type.
            CommMessage msg = new CommMessage();
            msgErrorMsgReq errMsg = new msgErrorMsgReq();                  // エラーメッセージ送信
            errMsg.errorType = type;
            errMsg.errorCode = DEF_ERROR_CODE.NONE;
            errMsg.errorMessageCode = CommConst.getErrorCode2ErrorMsgCode(errMsg.errorCode);
            errMsg.threadID = ThreadID.MAIN_THREAD;
            msg.setMsgBody(errMsg);
            sendMessage(msg);
            ReaderLog.Info(string.Format("sendMessage to Mainthread. MessageID:{0}", msg.head.messageID));
        }
        /// <summary>
        /// エラーをメインへ伝える。
        /// </summary>
        /// <param name="code">エラーコード</param>
        /// <param name="level">バッファの順番</param>
        /// <param name="messageCode">原因部位コード</param>
        private void Error2Main(DEF_ERROR_CODE code, int level, DEF_ERROR_MESSAGE_CODE messageCode)
        {
            // Unlike sendGeneralError, the error type is derived from the given code, and the
            // message code is taken directly from the caller.
            CommMessage msg = new CommMessage();

            msgErrorMsgReq obj = new msgErrorMsgReq();

            obj.threadID = ThreadID.MAIN_THREAD;
            obj.errorCode = code;
            obj.errorMessageCode = messageCode;
            obj.errorType = CommConst.getErrorCode2ErrorType(obj.errorCode);
			msg.setMsgBody(obj);
			sendMessage(msg);

			ReaderLog.Info(string.Format("sendMessage to Mainthread. MessageID:{0}", msg.head.messageID));
		}
		//////////////////////////////////////////////////////////////////////////////////////////
	}
}
