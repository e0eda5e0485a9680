/*
 * Handles the reader's replies and timeouts for PIN entry, visual-check results, first-time
 * registration, smartphone output-end and the smartphone result-request timer. Each handler copies
 * the incoming message body into a typed struct and stops the timer that was waiting for that
 * reply. It then updates mTransactionData, sends display, connection-process or self messages, and
 * often moves State to S_06_EJECT. Requests go out through sendConnectionProcess with bSetTimer
 * true, and the response handlers (F0921, F1224, F0027) begin by stopping
 * ConnectionProcessSendTimer. Flags in mTransactionData connect the handlers: PINAuthResultResFlag
 * is cleared when a PIN request is sent, set when the result arrives, and read by F0027.
 */
#define READER_LOG // 本ファイルは、リーダーログ出力で使用する
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using EvdeLio;
using Timer = System.Timers.Timer;
namespace FaceAuthReader
{
    public partial class MainThread : IDisposable
    {
        /*
            PIN暗証返却タイマー
        */
        internal int F0921(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0921 Execute");

            // The reply has arrived, so the wait timer for the connection process is stopped
            // before the body is read.
            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");
            CommMessage mMessage = new CommMessage();

            msgVisuallyCheckMsgRes msgVisuallyCheckMsgRes = new msgVisuallyCheckMsgRes();
            msg.getMsgBody(ref msgVisuallyCheckMsgRes);
            CommConst.DEF_CONNECTION_RESULT_CODE returnCode = msgVisuallyCheckMsgRes.retCode;
            // Set before the result code is checked, so the response counts as received even when
            // CheckResCode reports an error and the switch below is skipped.
            mTransactionData.PINAuthResultResFlag = true;
            //異常チェック
            if (!CheckResCode(msgVisuallyCheckMsgRes.retCode, mTransactionData.operationMode))                //異常以外
            {
                // Four codes copy the whole response into the transaction through
                // CopyAuthResultToTransactionData. The other named codes only set authResult, and
                // some of them also notify the main window.
                switch (returnCode)
                {
                    case CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS:
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.SUCCESS, msgVisuallyCheckMsgRes);
                        break;
                    case CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS_WITHIN_3_MONTHS:
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.SUCCESS_3MONTHS, msgVisuallyCheckMsgRes);
                        break;
                    case CommConst.DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_INVALIDATION_CREDENTIALS_VALID:
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.CERTIFICATE_INVALIDATION_CREDENTIALS_VALID, msgVisuallyCheckMsgRes);
                        break;
                    case CommConst.DEF_CONNECTION_RESULT_CODE.NO_LINKING_INFO:
                        // No linking info stores a visual-check-specific result and logs it, but
                        // sends nothing to the main window.
                        mTransactionData.authResult = TransactionData.AuthResultList.NOEXISTUSERINFO_VISUALLY;
                        ReaderLog.Info(string.Format("authResult = {0}", mTransactionData.authResult));
                        break;
                    case CommConst.DEF_CONNECTION_RESULT_CODE.MODE_ERROR:
                        mTransactionData.authResult = TransactionData.AuthResultList.MODE_ERROR;
                        ReaderLog.Info("authResult = {0}", mTransactionData.authResult);
                        //エラー時のメインウィンドウ通知を行う
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, CommConst.getOnshiAuthNoPINResCode2MessageCode(returnCode), returnCode);
                        break;
                    case CommConst.DEF_CONNECTION_RESULT_CODE.INVALID_CREDENTIALS:
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.INVALID_CREDENTIALS, msgVisuallyCheckMsgRes);
                        break;
                    case CommConst.DEF_CONNECTION_RESULT_CODE.PUBLIC_EXPENSE_INFO_FAILURE:
                        mTransactionData.authResult = TransactionData.AuthResultList.PUBLIC_EXPENSE_INFO_FAILURE;
                        ReaderLog.Info("authResult = {0}", mTransactionData.authResult);
                        // Public-expense and referral failures each use a fixed message code
                        // (CODE951 and CODE952) at Warn level.
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Warn, CommConst.DEF_ERROR_MESSAGE_CODE.CODE951, returnCode);
                        break;
                    case CommConst.DEF_CONNECTION_RESULT_CODE.REFERRAL_INFO_FAILURE:
                        mTransactionData.authResult = TransactionData.AuthResultList.REFERRAL_INFO_FAILURE;
                        ReaderLog.Info("authResult = {0}", mTransactionData.authResult);
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Warn, CommConst.DEF_ERROR_MESSAGE_CODE.CODE952, returnCode);
                        break;
                    default:
                        // Any code not named above goes to the shared no-PIN error path.
                        sendErrorMessageFromOnshiLibNoPin(returnCode);
                        break;
                }
            }
            // 一時保存最終処理時は、checkOnshiAuthResult呼び出さない
            if (mTransactionData.consentConfirmationFlg == false)
            {
                // Runs whether or not the switch ran, so an abnormal code still reaches the result
                // check unless consent confirmation is in progress.
                checkOnshiAuthResult();
            }
            return 0;
        }

        /*
            Case I-b:暗証入力完了
        */
        internal int F1212(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F1212 Execute");

            // SP操作開始が帰ってきたらタイマーは止める
            BuzzerRingingTimer.Stop();
            // Stopping the buzzer timer first keeps the pending prompt buzzer from firing while
            // the PIN is processed.
            ReaderLog.Info("BuzzerRingingTimer Stop.");

            msgInputPINMsgReq msgInputPINMsgReq = new msgInputPINMsgReq();
            // The same incoming body is read into two struct types: the PIN-input request supplies
            // inputPin, and the PIN-auth request starts from the same contents.
            msg.getMsgBody(ref msgInputPINMsgReq);

            CommMessage mMessage = new CommMessage();
            msgPINAuthMsgReq mCommPINAuthMsgReq = new msgPINAuthMsgReq();
            // Only the fields assigned below are changed on the outgoing PIN-auth body before it
            // is sent.
            msg.getMsgBody(ref mCommPINAuthMsgReq);

            // Only a length of exactly four counts as complete entry. Any other length, such as
            // "123" or an empty string, takes the cancel path.
            if (msgInputPINMsgReq.inputPin.Length == 4)
            {
                ReaderLog.Info("PIN4桁入力完了");

                // PIN4桁入力完了
                mMessage.setMsgHead(CommMessage.DEF_MSGID_PREVENT_TOUCH_REQ);
                // Touch input is blocked on the display thread before the authentication request
                // goes out.
                sendDisplayThread(mMessage);

                // prescriptionExecutionFlg is true only for one institution code (as in the unattended requests).
                if (mPrescriptionExecutionFlg == CommConst.DEF_INSTITUTION_CODE.MEDICAL_COMPATIBLE_EP)
                {
                    mCommPINAuthMsgReq.prescriptionExecutionFlg = true;
                }
                else
                {
                    mCommPINAuthMsgReq.prescriptionExecutionFlg = false;
                }
                mCommPINAuthMsgReq.cisUsageFlg = mCISUsageFlg;
                // The PIN is kept in the transaction data and then copied from there into the
                // request.
                mTransactionData.inputPin = msgInputPINMsgReq.inputPin;
                mCommPINAuthMsgReq.inputPin = mTransactionData.inputPin;
                mMessage.setMsgBody(mCommPINAuthMsgReq);

                // The request goes out with bSetTimer true. The result flags are cleared only
                // after this call.
                sendConnectionProcess(mMessage, bSetTimer: true);

                // リトライ処理の為に前回の結果フラグをクリア
                mTransactionData.authResult = TransactionData.AuthResultList.NONE;
                // After this line the flag is false until a new PIN result response sets it, as
                // F0921 does.
                mTransactionData.PINAuthResultResFlag = false;

                // isTimeout becomes true only when a DEF_MSGID_PIN_AUTH_RES message is seen in the queue. In
                // that case checkOnshiAuthResult is skipped. If the wait runs out, isTimeout stays
                // false and the check runs.
                var isTimeout = false;
                // If the configured wait is zero or negative, the loop is skipped, isTimeout stays
                // false, and the result check runs at once.
                var timeout = Configure.DEF_WAIT_CONSTANT_TIME;
                if (timeout > 0)
                {
                    ReaderLog.Info("メッセージの受信待ちをする。最大{0}ms待機する", timeout);
                    // The poll interval is the smaller of the timeout and 5 ms. With a 3 ms
                    // timeout it sleeps 3 ms. With 1000 ms it sleeps 5 ms, about 200 polls.
                    var sleepTimes = timeout < 5 ? timeout : 5;
                    var isLow = true;
                    var sw = new Stopwatch();
                    sw.Start();
                    while (isLow)
                    {
                        Thread.Sleep(sleepTimes);
                        // The queue is scanned only when it holds something. Other message types
                        // are ignored, and polling goes on until the PIN-auth reply appears or
                        // time runs out.
                        if (thisThreadRcvQueue.Count() != 0)
                        {
                            // Looks at a snapshot of the queue without dequeuing, so DEF_MSGID_PIN_AUTH_RES
                            // is still there for its normal handler.
                            var recvs = thisThreadRcvQueue.ToArray();
                            foreach (var recv in recvs)
                            {
                                if (recv.head.messageID == CommMessage.DEF_MSGID_PIN_AUTH_RES)
                                {
                                    isTimeout = true;
                                    isLow = false;
                                    break;
                                }
                            }
                        }

                        // The limit is checked after each sleep, so the wait can overrun by up to
                        // one interval. With a 1000 ms limit the loop exits on the first check at
                        // or past 1000 ms.
                        if (sw.Elapsed >= TimeSpan.FromMilliseconds(timeout))
                        {
                            //規定時間を超えた場合はタイムアウトとみなす
                            break;
                        }
                    }
                    sw.Stop();
                }

                // When the reply was already seen in the queue, the result check is left to the
                // processing of that queued message.
                if (isTimeout == false)
                {
                    checkOnshiAuthResult();
                }
            }
            else
            {
                // A PIN of any length other than four is treated as a cancel: the cancel message
                // is shown, the cancel buzzer starts, and the state moves to eject.
                ReaderLog.Info("Cancell Choiced  On PIN Authentication Process");
                // 「4桁の暗証番号が入力されませんでした　カードを取り出してください」
                UpdateDisplay(CommMessage.DisplayID.Cancellation, Configure.DEF_CANCEL_MESSAGE);
                startBuzzerOnTimer(CommConst.BuzzTime.CANCEL);
                State = DEF_STATE.S_06_EJECT;
            }
            return 0;
        }

        /*
            Case I-b：4桁確認確認
        */
        internal int F0522(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0522 Execute.");

            // SP操作開始が帰ってきたらタイマーは止める
            BuzzerRingingTimer.Stop();
            // Any pending buzzer is stopped before the choice is acted on, even when the choice is
            // not recognised.
            ReaderLog.Info("BuzzerRingingTimer Stop.");

            msgFirstRegistrationReceptionMsg msgFirstRegistrationReceptionMsg = new msgFirstRegistrationReceptionMsg();
            msg.getMsgBody(ref msgFirstRegistrationReceptionMsg);
            ReaderLog.Info("FirstRegistration select = {0}", msgFirstRegistrationReceptionMsg.choice);
            // Choice 0 opens the registration screen and moves to S_13_FIRSTREGISTRATION. Choice 1
            // shows the cancel message and moves to eject. Any other value changes neither the
            // display nor the state.
            switch (msgFirstRegistrationReceptionMsg.choice)
            {
                //「3桁の純正数字と4桁の暗証番号を入力」　選択1(主資格者)
                case 0:
                    UpdateDisplay(CommMessage.DisplayID.HealthInsuranceCardRegistration);
                    startBuzzerOnTimer(CommConst.BuzzTime.DO);
                    State = DEF_STATE.S_13_FIRSTREGISTRATION;
                    break;
                //「3桁の純正数字と4桁の暗証番号を入力」　取消選択
                case 1:
                    UpdateDisplay(CommMessage.DisplayID.Cancellation, Configure.DEF_CANCEL_MESSAGE);
                    startBuzzerOnTimer(CommConst.BuzzTime.CANCEL);
                    State = DEF_STATE.S_06_EJECT;
                    break;
                default:
                    break;
            }
            return 0;
        }

        /*
            初回認証登録操作終了
        */
        internal int F1223(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F1223 Execute");
            CommMessage mCommMessage = new CommMessage();
            msgFirstRegistrationMsgReq msgFirstRegistrationMsgReq = new msgFirstRegistrationMsgReq();
            // The body is read before the buzzer timer is stopped. Only choice values 0 and 1 are
            // acted on.
            msg.getMsgBody(ref msgFirstRegistrationMsgReq);
            // SP操作開始が帰ってきたらタイマーは止める
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer Stop.");

            ReaderLog.Info("Registration select = {0}", msgFirstRegistrationMsgReq.choice);
            switch (msgFirstRegistrationMsgReq.choice)
            {
                case 0:
                    // Only a header is set: the first-registration request carries no body. Its
                    // reply is handled in F1224, which stops ConnectionProcessSendTimer.
                    mCommMessage.setMsgHead(CommMessage.DEF_MSGID_NO_PIN_AUTH_FIRST_REQ);
                    sendConnectionProcess(mCommMessage, bSetTimer: true);
                    // The qualification-check screen stays up while the registration reply is
                    // awaited. State is not changed on this path.
                    UpdateDisplay(CommMessage.DisplayID.CheckingQualifications);
                    break;
                case 1:
                    // Declining registration shows the end screen and goes to eject through
                    // BuzzAndStateForEject.
                    UpdateDisplay(CommMessage.DisplayID.RegistEnd);
                    BuzzAndStateForEject();
                    break;
            }
            return 0;
        }

        /*
            初回認証登録完了
         */
        internal int F1224(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F1224 Execute");
            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");
            CommMessage mMessage = new CommMessage();
            msgFirstRegistrationMsgRes msgFirstRegistrationMsgRes = new msgFirstRegistrationMsgRes();
            msg.getMsgBody(ref msgFirstRegistrationMsgRes);

            // Here the result code comes from the errorCode field, not from retCode as in F0921.
            CommConst.DEF_CONNECTION_RESULT_CODE returnCode = msgFirstRegistrationMsgRes.errorCode;
            //初回認証チェック登録処理結果:0:成功
            switch (returnCode)
            {
                case CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS:
                    // Both success cases show a screen and sound the DO buzzer but leave State
                    // unchanged.
                    UpdateDisplay(CommMessage.DisplayID.HealthInsuranceCardRegistComplete);
                    startBuzzerOnTimer(CommConst.BuzzTime.DO);
                    ReaderLog.Info("First Registration : Success");
                    break;
                case CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS_WITHIN_3_MONTHS:
                    UpdateDisplay(CommMessage.DisplayID.Update);
                    startBuzzerOnTimer(CommConst.BuzzTime.DO);
                    ReaderLog.Info("First Registration : Success(3 months)");
                    break;
                case CommConst.DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_INVALIDATION:
                    // Most failure cases below show a screen, notify the main window at Warn level
                    // with the mapped message code, and eject through BuzzAndStateForEject. The
                    // order of the notify and eject calls varies between cases.
                    UpdateDisplay(CommMessage.DisplayID.ConfirmError);
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Warn, CommConst.getOnshiAuthNoPINResCode2MessageCode(returnCode), returnCode);
                    BuzzAndStateForEject();
                    ReaderLog.Info("First Registration : Failure");
                    break;
                case CommConst.DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_EXPIRED:
                    UpdateDisplay(CommMessage.DisplayID.Expired, Configure.DEF_EXPORATION_OF_TERM_MESSAGE_INITIAL_REGI_1);
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Warn, CommConst.getOnshiAuthNoPINResCode2MessageCode(returnCode), returnCode);
                    BuzzAndStateForEject();
                    ReaderLog.Info("First Registration : Failure");
                    break;
                case CommConst.DEF_CONNECTION_RESULT_CODE.CARD_ACCESS_ERROR:
                    UpdateDisplay(CommMessage.DisplayID.ReadingCardError, Configure.DEF_NAVIGATION_ERRMSG_006);
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Warn, CommConst.getOnshiAuthNoPINResCode2MessageCode(returnCode), returnCode);
                    BuzzAndStateForEject();
                    ReaderLog.Info("First Registration : Failure");
                    break;
                case CommConst.DEF_CONNECTION_RESULT_CODE.CARD_NOT_FOUND:
                // A missing card and a card format error share the same screen and message.
                case CommConst.DEF_CONNECTION_RESULT_CODE.CARD_FORMAT_ERROR:
                    UpdateDisplay(CommMessage.DisplayID.ReadingCardError, Configure.DEF_NAVIGATION_ERRMSG_001);
                    BuzzAndStateForEject();
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Warn, CommConst.getOnshiAuthNoPINResCode2MessageCode(returnCode), returnCode);
                    ReaderLog.Info("First Registration : Failure");
                    break;
                case CommConst.DEF_CONNECTION_RESULT_CODE.UNSURPPORTED_IC_CARD_OR_TICKET_CONFIRMATION_AP_NOT_FOUND:
                    // This case takes its navigation message from the
                    // mDisplayMessageNavigationCode002 field, while the other card errors use
                    // Configure constants.
                    UpdateDisplay(CommMessage.DisplayID.ReadingCardError, mDisplayMessageNavigationCode002);
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Warn, CommConst.getOnshiAuthNoPINResCode2MessageCode(returnCode), returnCode);
                    BuzzAndStateForEject();
                    ReaderLog.Info("First Registration : Failure");
                    break;
                //処方箋認証機能失効
                case CommConst.DEF_CONNECTION_RESULT_CODE.FIRST_LINK_FAILED:
                    //無資格者チェック登録拒否を表示
                    UpdateDisplay(CommMessage.DisplayID.HealthInsuranceCardRegistError);
                    // A failed first link uses the CARE buzzer and does not change State, unlike
                    // the other failures.
                    startBuzzerOnTimer(CommConst.BuzzTime.CARE);
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Warn, CommConst.getOnshiAuthNoPINResCode2MessageCode(returnCode), returnCode);
                    ReaderLog.Info("First Registration : Failure");
                    break;
                case CommConst.DEF_CONNECTION_RESULT_CODE.INVALID_CREDENTIALS:
                    // Invalid credentials show the registration-accept screen and eject without
                    // notifying the main window.
                    UpdateDisplay(CommMessage.DisplayID.HealthInsuranceCardRegistAccept);
                    BuzzAndStateForEject();
                    ReaderLog.Info("First Registration : Failure");
                    break;
                case CommConst.DEF_CONNECTION_RESULT_CODE.INSURER_INQUIRY:
                    UpdateDisplay(CommMessage.DisplayID.InsurerInquiry);
                    BuzzAndStateForEject();
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Warn, CommConst.getOnshiAuthNoPINResCode2MessageCode(returnCode), returnCode);
                    ReaderLog.Info("First Registration : Failure");
                    break;
                case CommConst.DEF_CONNECTION_RESULT_CODE.INSURER_INQUIRY_NWS:
                    UpdateDisplay(CommMessage.DisplayID.InsurerInquiryNWS);
                    BuzzAndStateForEject();
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Warn, CommConst.getOnshiAuthNoPINResCode2MessageCode(returnCode), returnCode);
                    ReaderLog.Info("First Registration : Failure");
                    break;
                case CommConst.DEF_CONNECTION_RESULT_CODE.MNP_MAINTENANC:
                    UpdateDisplay(CommMessage.DisplayID.MNPMaintenance);
                    BuzzAndStateForEject();
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Warn, CommConst.getOnshiAuthNoPINResCode2MessageCode(returnCode), returnCode);
                    ReaderLog.Info("First Registration : Failure");
                    break;
                case CommConst.DEF_CONNECTION_RESULT_CODE.CONNECT_ERROR:
                    UpdateDisplay(CommMessage.DisplayID.ConnectError);
                    startBuzzerOnTimer(CommConst.BuzzTime.CANCEL);
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Warn, CommConst.getOnshiAuthNoPINResCode2MessageCode(returnCode), returnCode);
                    ReaderLog.Info("First Registration : Failure");
                    // A connection error sets State to S_06_EJECT directly and uses the CANCEL
                    // buzzer instead of BuzzAndStateForEject.
                    State = DEF_STATE.S_06_EJECT;
                    break;
                default:
                    // Codes not listed fall through to the shared no-PIN error handling, with no
                    // display update here.
                    sendErrorMessageFromOnshiLibNoPin(returnCode);
                    break;
            }
            return 0;
        }

        /*
            Case I－a:無人払い出し型P_PIN
        */
        internal int F1225(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Debug("F1225 Execute");
            // SP操作開始が帰ってきたらタイマーは止める
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer Stop.");

            ReaderLog.Info(string.Format("authMethod:{0}", mTransactionData.authMethod));
            ReaderLog.Debug(string.Format("trialChance:{0}", mTransactionData.trialChance));
            // onShikakuBList is logged only when it is empty, through the secret log.
            if (mTransactionData.onShikakuBList.Count == 0)
            {
                ReaderLog.SecretLog("onShikakuB:null");
            }
            ReaderLog.Info(string.Format("readiness4FAFlag:{0}", mTransactionData.readiness4FAFlag));
            ReaderLog.Info(string.Format("FARetryCount:{0}", mTransactionData.FARetryCount));
            ReaderLog.Info(string.Format("faceQualityNgCount:{0}", mTransactionData.faceQualityNgCount));
            ReaderLog.Info(string.Format("FAFrameCount:{0}", mTransactionData.FAFrameCount));
            ReaderLog.Info(string.Format("ngReason:{0}", mTransactionData.ngReason));
            ReaderLog.Info(string.Format("PINAuthResultResFlag:{0}", mTransactionData.PINAuthResultResFlag));
            ReaderLog.Info(string.Format("FAResult:{0}", mTransactionData.FAResult));
            ReaderLog.Info(string.Format("authResult:{0}", mTransactionData.authResult));
            ReaderLog.Info(string.Format("healthConsFlg:{0}", mTransactionData.healthConsFlg));
            ReaderLog.Info(string.Format("pharmConsFlg:{0}", mTransactionData.pharmConsFlg));
            ReaderLog.Info(string.Format("limitConsFlg:{0}", mTransactionData.limitConsFlg));
            ReaderLog.Info(string.Format("diseasesConsFlg:{0}", mTransactionData.diseasesConsFlg));
            ReaderLog.Info(string.Format("diagnosisConsFlg:{0}", mTransactionData.diagnosisConsFlg));
            // 20180628対応
            ReaderLog.Info(string.Format("selectFlg:{0}", mTransactionData.prescriptionIssuanceForm));
            ReaderLog.Info(string.Format("operationInfoConsFlg:{0}", mTransactionData.operationInfoConsFlg));//手術情報同意(窓口確認)
            ReaderLog.Info(string.Format("publicExpenseInfoConsFlg:{0}", mTransactionData.publicExpenseInfoConsFlg));//公費情報同意(窓口確認)
            // Both the PIN and face-authentication response flags are cleared before the no-PIN
            // request is sent, so results from an earlier attempt are not read as current.
            mTransactionData.PINAuthResultResFlag = false;
            mTransactionData.faResultResFlag = false;

            CommMessage CommMessage = new CommMessage();
            msgNoPINAuthMsgReq msgNoPINAuthMsgReq = new msgNoPINAuthMsgReq();

            // prescriptionExecutionFlg is true only for one institution code (as in the unattended requests).
            if (mPrescriptionExecutionFlg == CommConst.DEF_INSTITUTION_CODE.MEDICAL_COMPATIBLE_EP)
            {
                msgNoPINAuthMsgReq.prescriptionExecutionFlg = true;
            }
            else
            {
                msgNoPINAuthMsgReq.prescriptionExecutionFlg = false;
            }
            msgNoPINAuthMsgReq.cisUsageFlg = mCISUsageFlg;
            // Only the body is set on this message before it is sent.
            CommMessage.setMsgBody(msgNoPINAuthMsgReq);
            sendConnectionProcess(CommMessage, bSetTimer: true);
            // The result check runs right after sending, with none of the queue polling that F1212
            // does.
            checkOnshiAuthResult();

            return 0;
        }

        /*
            出力時認証サーバー処理結果応答
        */
        internal int F0027(in DEF_MEVT evt, in CommMessage msg)
        {
            // Handles the output-processing result. The action depends on authType and the current
            // State. Auth types other than icCard, spPIN and spBio do nothing after the timer
            // stop.
            ReaderLog.Info("F0027 Execute");
            // The connection-process wait timer is stopped for every auth type, including those
            // that take no other action.
            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");
            if (mTransactionData.authType == TransactionData.AuthType.icCard)
            {
                if (State == DEF_STATE.S_14_SMARTPHONE_AUTHENTICATION_BEFORE_DETECT
                        || State == DEF_STATE.S_15_STAFF_MODE_BEFORE_DETECT)
                {
                    //SP認証？スタッフモードで検知前であれば何もしない
                    CommMessage mMessage = new CommMessage();
                    mMessage.setMsgHead(CommMessage.DEF_MSGID_OPERATION_END);
                    sendMessage(mMessage);
                }
                else if (State == DEF_STATE.S_01_STANDBY_UNATTENDEDOPERATION
                    || State == DEF_STATE.S_08_STANDBY_VISUALLYOPERATION
                    || State == DEF_STATE.S_11_STANDBY_PINFIXEDOPERATION)
                {
                    // 検知待機中無人払い出し・目視確認・PIN部分応答      // DCM対応 GET_STATEを外出し
                    UpdateDisplay(CommMessage.DisplayID.StandBy);
                    // Only the buzzer interval is reset on this path. No buzzer start or state
                    // change is requested here.
                    BuzzerRingingTimer.Interval = mBuzzPatternDo;
                    CommMessage mMessage = new CommMessage();
                    mMessage.setMsgHead(CommMessage.DEF_MSGID_OPERATION_END);
                    sendMessage(mMessage);
                }
                else
                {
                    // Any icCard state not matched above is treated as an IC card session: the
                    // card is sent out and the state moves to eject.
                    ReaderLog.Info("Authentication Type : ICCard");
                    // The forget screen is shown, a buzzer start request goes to the display
                    // thread, and the state moves to eject.
                    UpdateDisplay(CommMessage.DisplayID.Forget);
                    // 払い出し
                    CommMessage mMessage = new CommMessage();
                    mMessage.setMsgHead(CommMessage.DEF_MSGID_BUZZER_START_REQ);
                    sendDisplayThread(mMessage);
                    State = DEF_STATE.S_06_EJECT;
                }
            }
            else if (mTransactionData.authType == TransactionData.AuthType.spPIN || mTransactionData.authType == TransactionData.AuthType.spBio)
            {
                ReaderLog.Info("Authentication Type : SmartPhone");
                // The smartphone branches are tested in order: eject state first, then S_16 with a
                // PIN result, then S_14 or a received biometric result, and otherwise a timeout.
                if (State == DEF_STATE.S_06_EJECT)
                {
                    // 試行回数制限のクリア
                    RequestCredentialAndTrailOutput();
                    // RequestCredentialAndTrailOutput is called before Clear, so it runs while the
                    // transaction's data is still held. The cleared data is then logged.
                    mTransactionData.Clear();
                    ReaderLog.Debug("保持している情報(クリア後)");
                    mTransactionData.logTransactionData();
                }
                else if (State == DEF_STATE.S_16_SMARTPHONE_AUTHENTICATION_AFTER_DETECT
                        && mTransactionData.PINAuthResultResFlag == true)
                {
                    // State moves to eject before the stop-monitoring request is sent.
                    // processingEndCheckSPFlg is set before the send.
                    State = DEF_STATE.S_06_EJECT;
                    CommMessage message = new CommMessage();
                    message.setMsgHead(CommMessage.DEF_MSGID_STOP_MONITORING_SP_REQ);
                    mTransactionData.processingEndCheckSPFlg = true;
                    sendConnectionProcess(message, bSetTimer: true);
                }
                else if (State == DEF_STATE.S_14_SMARTPHONE_AUTHENTICATION_BEFORE_DETECT
                        || mTransactionData.bioAuthResultFlg == true)
                {
                    //スマートフォン操作待ち時または生体認証結果受け取り済みであれば出力終了を送る
                    CommMessage mMessage = new CommMessage();
                    mMessage.setMsgHead(CommMessage.DEF_MSGID_OPERATION_END);
                    sendMessage(mMessage);
                }
                else
                {
                    // DCM対応
                    UpdateDisplay(CommMessage.DisplayID.PhoneTimeout_SP);
                    State = DEF_STATE.S_06_EJECT;
                    startBuzzerOnTimer(CommConst.BuzzTime.CARE);
                }
            }
            return 0;
        }

        /*
            Case II-a：SP処理結果取得要求タイマータイムアウト 
        */
        internal int F0028(in DEF_MEVT evt, in CommMessage msg)
        {
            // 20190218 立位顔認証
            SetRotationTimer();
            // The only action on this timeout is re-arming the rotation timer.
            return 0;
        }

        /*
           Case I－b：SP処理結果取得要求タイマータイムアウト 
        */
        internal int F0128(in DEF_MEVT evt, in CommMessage msg)
        {
            CommMessage mMessag = new CommMessage();
            mMessag.setMsgHead(CommMessage.DEF_MSGID_CHECK_MODE_REQ);
            // A header-only mode-check request goes out with bSetTimer true before the rotation
            // timer is re-armed.
            sendConnectionProcess(mMessag, bSetTimer: true);

            SetRotationTimer();
            return 0;
        }

        /// <summary>
        /// Builds an OCR result response whose resultDetail is ERROR_OTHERTHAN_LIB and sends it
        /// through sendMessage. The log describes it as a message to this thread, so the OCR error
        /// is then processed like any other received result.
        /// </summary>
        internal int F0220(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0220 Execute");

            CommMessage mCommMessage = new CommMessage();
            msgOcrResultMsgRes msgOcrResultMsgRes = new msgOcrResultMsgRes();
            msgOcrResultMsgRes.resultDetail = CommConst.DEF_OCRPROCESS_RES.ERROR_OTHERTHAN_LIB;
            // Only the body is set on this message. The message ID logged below is read from its
            // head after the send.
            mCommMessage.setMsgBody(msgOcrResultMsgRes);

            sendMessage(mCommMessage);
            ReaderLog.Info(string.Format("F0220.Send self message. Message ID = {0}", mCommMessage.head.messageID));
            return 0;
        }
    }
}
