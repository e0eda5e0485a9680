/*
 * Handles the connection thread's operation-mode check replies on the main thread and starts the
 * next step after a successful IC card check. F0020 handles the reply at the start of a cycle: it
 * stops the response timer, buzzer and indicators, applies the reported mode, and shows either
 * standby or an error screen. It then asks the connection thread for an IC card check. F0120 only
 * redraws and changes State when the reply's mode differs from the current one.
 * checkICcardResultSuccess then branches to staff-mode, OCR, PIN or visual authentication. The
 * handlers share the fields mode, State, mTransactionData and FAEnabledFlag, and they report
 * failures by building msgErrorMsgReq messages that go to the main thread through sendMessage.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Controls;
using System.Windows;
using EvdeLio;
using static EvdeLio.CommConst;

namespace FaceAuthReader
{
    public partial class MainThread : IDisposable
    {
        #region Method

        //顔照合閾値初期化処理
        private void FaceVerificationThreshodInit()
        {
            // Loads the face-verification settings from Configure in this order: spoofing flag,
            // maximum and minimum thresholds, the quality threshold list (built only while it is
            // empty), and the NG thresholds.
            fSpoofingFlg = Configure.DEF_SPOOFING_DETECT_FLAG;
            ReaderLog.Info("Setting Value SpoofingDetectFlag = {0}", fSpoofingFlg);

            // When parsing fails, int.TryParse stores 0 in fFAVerifyThresholdMax. For example, a
            // setting of "abc" queues an error and the log line below then shows 0. Initialization
            // is not aborted.
            if (!int.TryParse(Configure.DEF_FACE_VERIFY_THRESHOLD_MAX, out fFAVerifyThresholdMax)) {
                ReaderLog.Error("Face Auth Threshold Value Error. FaceVerifyThresholdMax");
                // The failure is reported as a queued GENERAL setting-file error with AP subtype,
                // not thrown. The message code is derived from the error code, so the two always
                // match.
                msgErrorMsgReq msgData = new msgErrorMsgReq();
                msgData.errorType = DEF_ERROR_TYPE.GENERAL;
                msgData.errorCode = DEF_ERROR_CODE.SETTING_FILE_ERROR;
                msgData.errorMessageCode = CommConst.getErrorCode2ErrorMsgCode(msgData.errorCode);
                msgData.threadID = ThreadID.MAIN_THREAD;
                msgData.errorSubtype = DEF_ERROR_SUBTYPE.AP;
                msgData.errorBranchNo = "010";
                CommMessage cmsg = new CommMessage();
                cmsg.setMsgBody(msgData);
                sendMessage(cmsg);
                ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", cmsg.head.messageID);
            }
            ReaderLog.Info("Setting Value FaceVerifyThresholdMax = {0}", fFAVerifyThresholdMax);

            // On a parse failure fFAVerifyThresholdMin becomes 0 in the same way as the maximum,
            // and the method carries on.
            if (!int.TryParse(Configure.DEF_FACE_VERIFY_THRESHOLD_MIN, out fFAVerifyThresholdMin)) {
                ReaderLog.Error("Face Auth Threshold Value Error. FaceVerifyThresholdMin");
                // Unlike the maximum branch, this message sets no errorSubtype and no
                // errorBranchNo.
                msgErrorMsgReq msgData = new msgErrorMsgReq();
                msgData.errorType = DEF_ERROR_TYPE.GENERAL;
                msgData.errorCode = DEF_ERROR_CODE.SETTING_FILE_ERROR;
                msgData.errorMessageCode = CommConst.getErrorCode2ErrorMsgCode(msgData.errorCode);
                msgData.threadID = ThreadID.MAIN_THREAD;
                CommMessage cmsg = new CommMessage();
                cmsg.setMsgBody(msgData);
                sendMessage(cmsg);
                ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", cmsg.head.messageID);
            }
            ReaderLog.Info("Setting Value FaceVerifyThresholdMin = {0}", fFAVerifyThresholdMin);

            //PGID=ACSRDF1H, PROC=ThreadStart
            if (fQualityThresholdList.Count == 0) {
                //画質の閾値のリストを生成する
                setQualityThreashold();
            }

            //顔照合NG閾値初期化
            initFaceAuthNgThreashold();
        }

        /// <summary>
        /// Reports an ONSHI_LIB_ERROR as if raised by the connection thread. The screen message
        /// code comes from the no-PIN result-code mapping, and the raw result code travels along in
        /// connectionResultCode.
        /// </summary>
        private void sendErrorMessageFromOnshiLibNoPin(DEF_CONNECTION_RESULT_CODE ResultCode)
        {
            //メインスレッドに音声再生要求、メッセージ表示要求
            CommMessage msg = new CommMessage();
            msgErrorMsgReq msgData = new msgErrorMsgReq();
            msgData.threadID = ThreadID.CONNECTION_THREAD;
            msgData.errorCode = DEF_ERROR_CODE.ONSHI_LIB_ERROR;
            msgData.errorType = DEF_ERROR_TYPE.GENERAL;
            msgData.errorMessageCode = CommConst.getOnshiAuthNoPINResCode2MessageCode(ResultCode);
            msgData.connectionResultCode = ResultCode;
            msg.setMsgBody(msgData);
            sendMessage(msg);
            ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", msg.head.messageID);
        }

        /// <summary>
        /// Same as the no-PIN sender except that the message code is looked up through the SP
        /// result-code mapping.
        /// </summary>
        private void sendErrorMessageFromOnshiLibSP(DEF_CONNECTION_RESULT_CODE ResultCode)
        {
            //メインスレッドに音声再生要求、メッセージ表示要求
            CommMessage msg = new CommMessage();
            msgErrorMsgReq msgData = new msgErrorMsgReq();
            msgData.threadID = ThreadID.CONNECTION_THREAD;
            msgData.errorCode = DEF_ERROR_CODE.ONSHI_LIB_ERROR;
            msgData.errorType = DEF_ERROR_TYPE.GENERAL;
            msgData.errorMessageCode = CommConst.getOnshiAuthSPResCode2MessageCode(ResultCode);
            msgData.connectionResultCode = ResultCode;
            msg.setMsgBody(msgData);
            sendMessage(msg);
            ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", msg.head.messageID);
        }

        /// <summary>
        /// Same as the no-PIN sender except that the message code is looked up through the PIN
        /// result-code mapping.
        /// </summary>
        private void sendErrorMessageFromOnshiLibPin(DEF_CONNECTION_RESULT_CODE ResultCode)
        {
            //メインスレッドに音声再生要求、メッセージ表示要求
            CommMessage msg = new CommMessage();
            msgErrorMsgReq msgData = new msgErrorMsgReq();
            msgData.threadID = ThreadID.CONNECTION_THREAD;
            msgData.errorCode = DEF_ERROR_CODE.ONSHI_LIB_ERROR;
            msgData.errorType = DEF_ERROR_TYPE.GENERAL;
            msgData.errorMessageCode = CommConst.getOnshiAuthPinResCode2MessageCode(ResultCode);
            msgData.connectionResultCode = ResultCode;
            msg.setMsgBody(msgData);
            sendMessage(msg);
            ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", msg.head.messageID);
        }

        /// <summary>
        /// Uses the get-image result-code mapping for the message code, but the errorCode is still
        /// ONSHI_LIB_ERROR.
        /// </summary>
        private void sendErrorMessageFromGetFace(DEF_CONNECTION_RESULT_CODE ResultCode)
        {
            //メインスレッドに音声再生要求、メッセージ表示要求
            CommMessage msg = new CommMessage();
            msgErrorMsgReq msgData = new msgErrorMsgReq();
            msgData.threadID = ThreadID.CONNECTION_THREAD;
            msgData.errorCode = DEF_ERROR_CODE.ONSHI_LIB_ERROR;
            msgData.errorType = DEF_ERROR_TYPE.GENERAL;
            msgData.errorMessageCode = CommConst.getGetImageResCode2MessageCode(ResultCode);
            msgData.connectionResultCode = ResultCode;
            msg.setMsgBody(msgData);
            sendMessage(msg);
            ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", msg.head.messageID);
        }

        /// <summary>
        /// Sends an error on behalf of the given thread and picks the error type from that thread.
        /// MAIN and CONNECTION give GENERAL; DISPLAY, OCRCAMERA and FACECAMERA give FACE_AUTH_NG.
        /// </summary>
        private void sendErrorMessageFromThread(DEF_ERROR_CODE ErrorCode, ThreadID ThreadID)
        {
            //メインスレッドにエラーメッセージ通知
            CommMessage msg = new CommMessage();
            msgErrorMsgReq msgData = new msgErrorMsgReq();
            msgData.threadID = ThreadID;
            msgData.errorCode = ErrorCode;
            switch (msgData.threadID)
            {
                case ThreadID.MAIN_THREAD:
                    msgData.errorType = DEF_ERROR_TYPE.GENERAL;
                    break;
                case ThreadID.CONNECTION_THREAD:
                    msgData.errorType = DEF_ERROR_TYPE.GENERAL;
                    break;
                case ThreadID.DISPLAY_THREAD:
                    msgData.errorType = DEF_ERROR_TYPE.FACE_AUTH_NG;
                    break;
                case ThreadID.OCRCAMERA_THREAD:
                    msgData.errorType = DEF_ERROR_TYPE.FACE_AUTH_NG;
                    break;
                case ThreadID.FACECAMERA_THREAD:
                    msgData.errorType = DEF_ERROR_TYPE.FACE_AUTH_NG;
                    break;
                // An unknown thread ID is only logged. errorType is left unassigned, and the
                // message is still built and sent below.
                default:
                    ReaderLog.Info("UnExpected ThreadID = {0}", ThreadID);
                    break;
            }

            // The message code always comes from the error code, whatever branch set the type.
            msgData.errorMessageCode = CommConst.getErrorCode2ErrorMsgCode(ErrorCode);
            msg.setMsgBody(msgData);
            sendMessage(msg);
            ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", msg.head.messageID);
        }

        /// <summary>
        /// Processes the mode-check reply that begins a standby cycle. On SUCCESS it stores the
        /// mode, draws standby or the error screen, sets State, and then requests an IC card check.
        /// Every path returns 0.
        /// </summary>
        internal int F0020(in DEF_MEVT evt, in CommMessage msg)
        {
            // The response-watch timer is stopped before the early-exit checks, so a reply that
            // arrives during shutdown still cancels the timeout.
            ReaderLog.Info("F0020 Execute");
            //接続処理応答監視タイマー停止
            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");

            // After the end process has run, or while recoverableFlag is false, the reply is
            // dropped without touching the buzzer, LEDs, display or State.
            if (isEndProcessExecuted) {
                ReaderLog.Info("isEndProcessExecuted is true. skip ModeCheck Response");
                return 0;
            }

            if (!recoverableFlag) {
                ReaderLog.Warn("recoverableFlag is false. skip ModeCheck Response.");
                return 0;
            }

            //ディスプレイスレッドに待ち受け中表示要求
            CommMessage _msgA = new CommMessage();
            // Only a header is set: a buzzer-stop request to the display thread.
            _msgA.setMsgHead(CommMessage.DEF_MSGID_BUZZER_STOP_REQ);
            sendDisplayThread(_msgA);

            //バッファ問い合わせタイマー停止
            ReaderLog.Info("BuzzerRingingTimer stop");
            // The timer stays stopped here. The success branches below only reassign its Interval.
            BuzzerRingingTimer.Stop();

            //ステータスLEDOFF処理
            //OCR用LEDOFF
            ReaderLog.Info("[OCR] AddOcrLedOff Execute");
            // A false return is reported to the main thread as an OCR LED connection error of type
            // FACE_AUTH_NG, and processing continues.
            if (!fAHardwareThread.LightSwitch(0)) // ライト消灯状態
            {
                Error2Main(DEF_ERROR_CODE.OCR_LED_CONNECTION_ERROR, (int)DEF_ERROR_TYPE.FACE_AUTH_NG, CommConst.getErrorCode2ErrorMsgCode(DEF_ERROR_CODE.OCR_LED_CONNECTION_ERROR));
            }

            // NFCステータス表示OFF
            byte paramN = 0;
            // All three NFC indicator arguments are 0. A failure is reported as NFC_CARD_ERROR and
            // does not stop the handler.
            if (!fAHardwareThread.SetNFCIndicator(paramN, paramN, paramN))
            {
                Error2Main(DEF_ERROR_CODE.NFC_CARD_ERROR, (int)DEF_ERROR_TYPE.FACE_AUTH_NG, CommConst.getErrorCode2ErrorMsgCode(DEF_ERROR_CODE.NFC_CARD_ERROR));
            }
            
            // This message is used only on the success path, for the IC card check request sent at
            // the end.
            CommMessage _msg = new CommMessage() ;
            msgCheckModeMsgRes msgCheckModeMsgRes = new msgCheckModeMsgRes();
            // The received body is copied into msgCheckModeMsgRes. Its errorCode decides the
            // success and failure split below.
            msg.getMsgBody(ref msgCheckModeMsgRes);

            DEF_CONNECTION_RESULT_CODE errCode = msgCheckModeMsgRes.errorCode;
            // Face-verify text is cleared on both windows before the result is checked, so the
            // error path also leaves no stale text.
            _mWindow.setFaceVerify("");
            _mSubWindow.setFaceVerify("");

            // On any non-SUCCESS result, mode and State stay as they were. Only the no-PIN error
            // message is sent.
            if (DEF_CONNECTION_RESULT_CODE.SUCCESS == errCode)
            {
                // The transaction data and the mode field both take the reply's mode. The log line
                // is written only when the mode actually changes.
                mTransactionData.operationMode = msgCheckModeMsgRes.mode;
                if (mode != msgCheckModeMsgRes.mode)
                {
                    ReaderLog.Info(string.Format("OperationMode : {0} -> {1}", mode, msgCheckModeMsgRes.mode));
                }
                mode = mTransactionData.operationMode;

                switch (msgCheckModeMsgRes.mode)
                {
                    // In unmanned mode, a disabled face verification ends the cycle on an error
                    // screen. Otherwise the handler goes to unattended standby.
                    case DEF_PROCESS_MODE.MODE_UNMANNED:
                        ModeToMainWindow(DEF_PROCESS_MODE.MODE_UNMANNED);

                        ReaderLog.Info("顔照合可能フラグ(FAEnabledFlag):{0}", FAEnabledFlag);
                        // In this branch the method returns before NFCSetting and the IC card
                        // check request, so no card check is started while face verification is
                        // unavailable.
                        if (!FAEnabledFlag) //顔照合可能フラグが有効になっているか
                        {
                            DEF_ERROR_MESSAGE_CODE msgcode;
                            // Each of the four branches assigns CODExxx907, so msgcode is the same
                            // whatever FADisableReaseon holds. The reason only shows up in the log
                            // line.
                            if (DEF_ERROR_CODE.FACE_VERIFY_1VS1_LIB_ERROR == FADisableReaseon)
                            {
                                msgcode = DEF_ERROR_MESSAGE_CODE.CODExxx907;
                            }
                            else if (DEF_ERROR_CODE.FACE_VERIFY_1VS1_LIB_ERROR == FADisableReaseon)
                            {
                                msgcode = DEF_ERROR_MESSAGE_CODE.CODExxx907;
                            }
                            else if (DEF_ERROR_CODE.FACE_VERIFY_1VS1_LIB_ERROR == FADisableReaseon)
                            {
                                msgcode = DEF_ERROR_MESSAGE_CODE.CODExxx907;
                            }
                            else
                            {
                                msgcode = DEF_ERROR_MESSAGE_CODE.CODExxx907;
                            }
                            ReaderLog.Error("エラー理由(FADisableReaseon):{0},code = {1}", FADisableReaseon, msgcode);

                            // This is a NoOperation screen whose text is looked up from msgcode.
                            // All list arguments are null, and SP, staff and passcode flags are
                            // false.
                            CommMessage.DisplayID dsp = CommMessage.DisplayID.NoOperation;
                            string no_opemessage = EvdeLio.CommConst.getErrorMsgCode2NoOperationMessage(msgcode);
                            string face_Verify = null;
                            List<Prescription> prescriptions = null;
                            bool isNoPrescriptionDispFlg = false;
                            List<Referral> referralDatas = null;
                            List<MedicalExpenseSubsidy> medicalExpenseSubsidyDatas = null;
                            bool isSPUsage = false;
                            bool isStaffModeChange = false;
                            bool isPasscodeMode = false;
                            //シーケンス定義書（FT ver7.4.1）2.5.2.10　画面更新処理 引数：表示内容：31 エラー表示
                            UpdateDisplay(dsp, no_opemessage, face_Verify, prescriptions, isNoPrescriptionDispFlg,
                                referralDatas, medicalExpenseSubsidyDatas, isSPUsage, isStaffModeChange, isPasscodeMode,
                                msgcode, errCode);

                            // The error status and S_07_ERROR are set before the reboot attempt.
                            setMainWindow(DEF_APP_STAUTS.ABNORMALITY_LIGHT);
                            State = DEF_STATE.S_07_ERROR;

                            // TryRebootDevice is called after State is set to S_07_ERROR and the
                            // app status is set to ABNORMALITY_LIGHT.
                            TryRebootDevice();
                            // Returning here skips NFCSetting and DEF_MSGID_ICCARD_CHECK_REQ.
                            return 0;
                        }

                        //シーケンス定義書（FT ver7.4.1）2.5.2.10　画面更新処理 引数：表示内容：1 待ち受け中表示
                        State = DEF_STATE.S_01_STANDBY_UNATTENDEDOPERATION;
                        // Standby screen with no message. SP usage comes from IsSPUsage() and
                        // passcode mode from mPasscodeSetFlg.
                        CommMessage.DisplayID dsp0 = CommMessage.DisplayID.StandBy;
                        string no_opemessage0 = "";
                        string face_Verify0 = null;
                        List<Prescription> prescriptions0 = null;
                        bool isNoPrescriptionDispFlg0 = false;
                        List<Referral> referralDatas0 = null;
                        List<MedicalExpenseSubsidy> medicalExpenseSubsidyDatas0 = null;
                        bool isSPUsage0 = IsSPUsage();
                        bool isStaffModeChange0 = false;
                        bool isPasscodeMode0 = mPasscodeSetFlg;
                        DEF_ERROR_MESSAGE_CODE msgcode0 = DEF_ERROR_MESSAGE_CODE.NON;
                        DEF_CONNECTION_RESULT_CODE errCode0 = DEF_CONNECTION_RESULT_CODE.SUCCESS;
                        UpdateDisplay(dsp0, no_opemessage0, face_Verify0, prescriptions0, isNoPrescriptionDispFlg0,
                            referralDatas0, medicalExpenseSubsidyDatas0, isSPUsage0, isStaffModeChange0, isPasscodeMode0,
                            msgcode0, errCode0);
                        
                        //ブザー起動
                        BuzzerRingingTimer.Interval = mBuzzPatternDo;

                        //シーケンス定義書（FT ver7.4.1）2.5.2.13　アプリ状態変更処理 引数：アプリ状態種別：待ち受け中
                        setMainWindow(DEF_APP_STAUTS.STANDBY_SCREEN);
                        // Execution continues to NFCSetting and the IC card check request after
                        // the switch.
                        break;

                    // Unlike unmanned mode, a disabled face verification here only sets
                    // ABNORMALITY_LIGHT. Standby is still drawn, and STANDBY_SCREEN is the last
                    // setMainWindow call in this branch.
                    case DEF_PROCESS_MODE.MODE_VISUALLY:
                        //運用モードの処理要求時に認証不可なら処理を軌道に乗せない
                        if (!FAEnabledFlag) //顔照合可能フラグが有効になっているか
                        {
                            setMainWindow(DEF_APP_STAUTS.ABNORMALITY_LIGHT);
                        }

                        ModeToMainWindow(DEF_PROCESS_MODE.MODE_VISUALLY);
                        State = DEF_STATE.S_08_STANDBY_VISUALLYOPERATION;

                        //シーケンス定義書（FT ver7.4.1）2.5.2.10　画面更新処理 引数：表示内容：1 待ち受け中表示
                        CommMessage.DisplayID dsp1 = CommMessage.DisplayID.StandBy;
                        string no_opemessage1 = "";
                        string face_Verify1 = null;
                        List<Prescription> prescriptions1 = null;
                        bool isNoPrescriptionDispFlg1 = false;
                        List<Referral> referralDatas1 = null;
                        List<MedicalExpenseSubsidy> medicalExpenseSubsidyDatas1 = null;
                        bool isSPUsage1 = IsSPUsage();
                        bool isStaffModeChange1 = false;
                        // In visual mode passcode mode is always false, whatever mPasscodeSetFlg
                        // holds.
                        bool isPasscodeMode1 = false;
                        DEF_ERROR_MESSAGE_CODE msgcode1 = DEF_ERROR_MESSAGE_CODE.NON;
                        DEF_CONNECTION_RESULT_CODE errCode1 = DEF_CONNECTION_RESULT_CODE.SUCCESS;
                        UpdateDisplay(dsp1, no_opemessage1, face_Verify1, prescriptions1, isNoPrescriptionDispFlg1,
                            referralDatas1, medicalExpenseSubsidyDatas1, isSPUsage1, isStaffModeChange1, isPasscodeMode1,
                            msgcode1, errCode1);
                        
                        //ブザー起動
                        BuzzerRingingTimer.Interval = mBuzzPatternDo;

                        //シーケンス定義書（FT ver7.4.1）2.5.2.13　アプリ状態変更処理 引数：アプリ状態種別：待ち受け中
                        setMainWindow(DEF_APP_STAUTS.STANDBY_SCREEN);
                        break;
                    // The PIN branch runs the same sequence as the visual one, but with State S_11
                    // and passcode mode taken from mPasscodeSetFlg.
                    case DEF_PROCESS_MODE.MODE_PIN:
                        //運用モードの処理要求時に認証不可なら処理を軌道に乗せない
                        if (!FAEnabledFlag) //顔照合可能フラグが有効になっているか
                        {
                            setMainWindow(DEF_APP_STAUTS.ABNORMALITY_LIGHT);
                        }

                        ModeToMainWindow(DEF_PROCESS_MODE.MODE_PIN);
                        State = DEF_STATE.S_11_STANDBY_PINFIXEDOPERATION;

                        //シーケンス定義書（FT ver7.4.1）2.5.2.10　画面更新処理 引数：表示内容：1 待ち受け中表示
                        CommMessage.DisplayID dsp2 = CommMessage.DisplayID.StandBy;
                        string no_opemessage2 = "";
                        string face_Verify2 = null;
                        List<Prescription> prescriptions2 = null;
                        bool isNoPrescriptionDispFlg2 = false;
                        List<Referral> referralDatas2 = null;
                        List<MedicalExpenseSubsidy> medicalExpenseSubsidyDatas2 = null;
                        bool isSPUsage2 = IsSPUsage();
                        bool isStaffModeChange2 = false;
                        bool isPasscodeMode2 = mPasscodeSetFlg;
                        DEF_ERROR_MESSAGE_CODE msgcode2 = DEF_ERROR_MESSAGE_CODE.NON;
                        DEF_CONNECTION_RESULT_CODE errCode2 = DEF_CONNECTION_RESULT_CODE.SUCCESS;
                        UpdateDisplay(dsp2, no_opemessage2, face_Verify2, prescriptions2, isNoPrescriptionDispFlg2,
                            referralDatas2, medicalExpenseSubsidyDatas2, isSPUsage2, isStaffModeChange2, isPasscodeMode2,
                            msgcode2, errCode2);
                        
                        //ブザー起動
                        BuzzerRingingTimer.Interval = mBuzzPatternDo;

                        //シーケンス定義書（FT ver7.4.1）2.5.2.13　アプリ状態変更処理 引数：アプリ状態種別：待ち受け中
                        setMainWindow(DEF_APP_STAUTS.STANDBY_SCREEN);                        
                        break;

                    // An unknown mode only logs a warning. State and display are left unchanged,
                    // yet NFCSetting and the card check request below still run.
                    default:
                        ReaderLog.Warn("Unexpected Error OperationMode:{0}", mode);
                        break;
                }

                // This runs for every SUCCESS reply that reaches this point, including the default
                // branch.
                fAHardwareThread.NFCSetting(1, 2);

                //接続処理スレッドに認証処理実行要求送信
                _msg.setMsgHead(CommMessage.DEF_MSGID_ICCARD_CHECK_REQ);
                // The card check request goes to the connection thread in the header-only message
                // created earlier.
                sendConnectionProcess(_msg, false);
            }
            else
            {
                // The failure is shown through the no-PIN result-code mapping.
                sendErrorMessageFromOnshiLibNoPin(errCode);
            }

            return 0;
        }

        /// <summary>
        /// Processes a mode-check reply while in standby. It acts only when the reported mode
        /// differs from the mode field. It does not check recoverableFlag, does not touch the
        /// buzzer timer state or LEDs, and sends no card check request. It always returns 0.
        /// </summary>
        internal int F0120(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0120 Execute");
            //接続処理応答監視タイマー停止
            ConnectionProcessSendTimer.Stop();

            ReaderLog.Debug("OnWaitingConnectionProcess_Timer Stop");
            if(isEndProcessExecuted){
                ReaderLog.Info("isEndProcessExecuted is true. skip ModeCheck Response");
                return 0;
            }
            // Unlike F0020, no recoverableFlag check comes before the body is read.
            msgCheckModeMsgRes msgCheckModeMsgRes = new msgCheckModeMsgRes();
            msg.getMsgBody(ref msgCheckModeMsgRes);

            DEF_CONNECTION_RESULT_CODE errCode = msgCheckModeMsgRes.errorCode;

            if (DEF_CONNECTION_RESULT_CODE.SUCCESS == errCode)
            {
                // The transaction data takes the reply's mode even when it matches. The mode field
                // is updated only inside the change branch.
                mTransactionData.operationMode = msgCheckModeMsgRes.mode;
                ReaderLog.Debug("OperationMode:{0}", mode);
                ReaderLog.Debug("OperationMode From ConnectionThread = {0}", msgCheckModeMsgRes.mode);
                if (msgCheckModeMsgRes.mode != mode)
                {
                    ReaderLog.Debug(string.Format("OperationMode : {0} -> {1}", mode, msgCheckModeMsgRes.mode));
                    // Just below, isStaffMode is true for any mode other than VISUALLY when
                    // mPasscodeSetFlg is set. For example, PIN with a passcode gives true, and
                    // VISUALLY always gives false.
                    mode = mTransactionData.operationMode;

                    //スタッフモードか否か
                    bool isStaffMode = msgCheckModeMsgRes.mode != DEF_PROCESS_MODE.MODE_VISUALLY && mPasscodeSetFlg;

                    //画面表示可能な状態まで遷移させる
                    //シーケンス定義書（FT ver7.4.1）2.5.2.10　画面更新処理 引数：表示内容：1 待ち受け中表示
                    CommMessage.DisplayID dsp = CommMessage.DisplayID.StandBy;
                    string no_opemessage = "";
                    string face_Verify = null;
                    List<Prescription> prescriptions = null;
                    bool isNoPrescriptionDispFlg = false;
                    List<Referral> referralDatas = null;
                    List<MedicalExpenseSubsidy> medicalExpenseSubsidyDatas = null;
                    bool isSPUsage = IsSPUsage();
                    bool isStaffModeChange = false;
                    DEF_ERROR_MESSAGE_CODE msgcode = DEF_ERROR_MESSAGE_CODE.NON;
                    DEF_CONNECTION_RESULT_CODE errCode1 = DEF_CONNECTION_RESULT_CODE.SUCCESS;

                    // isStaffMode is passed in the position where F0020 passes its passcode flag.
                    UpdateDisplay(dsp, no_opemessage, face_Verify, prescriptions, isNoPrescriptionDispFlg,
                        referralDatas, medicalExpenseSubsidyDatas, isSPUsage, isStaffModeChange, isStaffMode,
                        msgcode, errCode1);
                    
                    //ブザー起動
                    BuzzerRingingTimer.Interval = mBuzzPatternDo;

                    // Standby status and cleared face-verify text are applied before the mode
                    // switch. The branches below may then override the status with
                    // ABNORMALITY_LIGHT.
                    setMainWindow(DEF_APP_STAUTS.STANDBY_SCREEN);

                    _mWindow.setFaceVerify("");
                    _mSubWindow.setFaceVerify("");

                    switch (msgCheckModeMsgRes.mode)
                    {
                        case DEF_PROCESS_MODE.MODE_UNMANNED:
                            ModeToMainWindow(DEF_PROCESS_MODE.MODE_UNMANNED);

                            // In unmanned mode with face verification disabled, the handler shows
                            // the error screen and S_07_ERROR. Unlike F0020, it makes no reboot
                            // attempt.
                            if (!FAEnabledFlag) //顔照合可能フラグが有効になっているか
                            {
                                // The message code is chosen for the face-verification disable
                                // reason, as in F0020.
                                DEF_ERROR_MESSAGE_CODE msgcode2 = DEF_ERROR_MESSAGE_CODE.CODExxx907;
                                ReaderLog.Error("エラー理由(FADisableReaseon):{0},code = {1}", FADisableReaseon, msgcode2);
                                //シーケンス定義書（FT ver7.4.1）2.5.2.10　画面更新処理 引数：表示内容：31 エラー表示
                                CommMessage.DisplayID dsp2 = CommMessage.DisplayID.NoOperation;
                                // The standby locals are reused for the error screen. errCode is
                                // SUCCESS at this point because the outer branch required it.
                                no_opemessage = EvdeLio.CommConst.getErrorMsgCode2NoOperationMessage(msgcode2);
                                face_Verify = null;
                                prescriptions = null;
                                isNoPrescriptionDispFlg = false;
                                referralDatas = null;
                                medicalExpenseSubsidyDatas = null;
                                isSPUsage = false;
                                isStaffModeChange = false;
                                bool isPasscodeMode = false;
                                UpdateDisplay(dsp2, no_opemessage, face_Verify, prescriptions, isNoPrescriptionDispFlg,
                                    referralDatas, medicalExpenseSubsidyDatas, isSPUsage, isStaffModeChange, isPasscodeMode,
                                    msgcode2, errCode);
                                setMainWindow(DEF_APP_STAUTS.ABNORMALITY_LIGHT);
                                State = DEF_STATE.S_07_ERROR;
                                // Breaking here skips the S_01 assignment, so State stays
                                // S_07_ERROR.
                                break;
                            }

                            State = DEF_STATE.S_01_STANDBY_UNATTENDEDOPERATION;

                            break;

                        // Here ABNORMALITY_LIGHT comes after the STANDBY_SCREEN call above, so it
                        // is the later status call when face verification is disabled.
                        case DEF_PROCESS_MODE.MODE_VISUALLY:
                            //運用モードの処理要求時に認証不可なら処理を軌道に乗せない
                            if (!FAEnabledFlag) //顔照合可能フラグが有効になっているか
                            {
                                setMainWindow(DEF_APP_STAUTS.ABNORMALITY_LIGHT);
                            }

                            ModeToMainWindow(DEF_PROCESS_MODE.MODE_VISUALLY);
                            State = DEF_STATE.S_08_STANDBY_VISUALLYOPERATION;
                            break;

                        // The PIN branch matches the visual one apart from the mode sent to the
                        // window and State S_11.
                        case DEF_PROCESS_MODE.MODE_PIN:
                            //運用モードの処理要求時に認証不可なら処理を軌道に乗せない
                            if (!FAEnabledFlag) //顔照合可能フラグが有効になっているか
                            {
                                setMainWindow(DEF_APP_STAUTS.ABNORMALITY_LIGHT);
                            }

                            ModeToMainWindow(DEF_PROCESS_MODE.MODE_PIN);
                            State = DEF_STATE.S_11_STANDBY_PINFIXEDOPERATION;
                            break;

                        // For an unknown mode, the mode field has already been updated and standby
                        // drawn, but State is left unchanged.
                        default:
                            ReaderLog.Warn("Unexpected Error OperationMod{0}", msgCheckModeMsgRes.mode);
                            break;
                    }
                }
            }
            else
            {
                // A failed reply changes nothing but sends the no-PIN error message.
                sendErrorMessageFromOnshiLibNoPin(errCode);
            }

            return 0;
        }

        /// <summary>
        /// Continues after a successful IC card check. It copies display flags into the transaction
        /// data, then either sends a staff-mode no-PIN authentication or branches on the mode
        /// parameter. That parameter hides the mode field inside this method.
        /// </summary>
        private void checkICcardResultSuccess(DEF_PROCESS_MODE mode, int cardPINTrialCount, CommMessage msg, bool isStaffmode = false)
        {
            ReaderLog.Info($"checkICcardResultSuccess mode = {mode}");
            // The log also prints diseasesDispFlg, which this method does not set.
            mTransactionData.pharmDispFlg = mPharmDispFlg;
            mTransactionData.healthDispFlg = mHealthDispFlg;
            mTransactionData.diagnosisDispFlg = mDiagnosisDispFlg;
            mTransactionData.operationDispFlg = mOperationDispFlg;
            ReaderLog.Info(
                $"pharmDispFlg:{mTransactionData.pharmDispFlg}, healthDispFlg:{mTransactionData.healthDispFlg}, " +
                $"diagnosisDispFlg:{mTransactionData.diagnosisDispFlg}, operationDispFlg:{mTransactionData.operationDispFlg}," +
                $"diseasesDispFlg:{mTransactionData.diseasesDispFlg}");

            //照合要求をConnectionThreadにおろす
            //モードに応じて認証処理を分岐するため、モードは変更されても良いものを指定する
            if (isStaffmode)
            {
                // Staff mode takes precedence over the mode parameter and does not store
                // cardPINTrialCount.
                msgNoPINAuthMsgReq msgData = new msgNoPINAuthMsgReq();
                // prescriptionExecutionFlg is true only for DEF_INSTITUTION_CODE.MEDICAL_COMPATIBLE_EP. Every
                // other value gives false.
                if (mPrescriptionExecutionFlg == DEF_INSTITUTION_CODE.MEDICAL_COMPATIBLE_EP)
                {
                    msgData.prescriptionExecutionFlg = true;
                }
                else
                {
                    msgData.prescriptionExecutionFlg = false;
                }
                msgData.cisUsageFlg = mCISUsageFlg;
                CommMessage _msg = new CommMessage();
                _msg.setMsgBody(msgData);
                // The request is sent first, then checkOnshiAuthResult runs. State S_17 is set
                // only after that call returns.
                sendConnectionProcess(_msg, true);

                //結果受信会場の処理
                checkOnshiAuthResult();

                State = DEF_STATE.S_17_STAFF_MODE_AFTER_DETECT;
                return;
            }

            switch (mode)
            {
                // The unmanned path starts OCR in this order: light on, SelectAuth screen, camera
                // start, OCR camera start request, optional wait, OCR request, then buzzer and
                // State S_02.
                case DEF_PROCESS_MODE.MODE_UNMANNED:
                    mTransactionData.trialChance = cardPINTrialCount;
                    ReaderLog.Debug("Last Pin Trial Chance:{0}", cardPINTrialCount);
                    setMainWindow(DEF_APP_STAUTS.STANDBY_SCREEN_OUTSIDE);
                    
                    //ステータスLED ON処理
                    //OCR用LED ON処理
                    ReaderLog.Info("[OCR] OcrLedOn. Execute");
                    // Brightness comes from Configure. A failure is reported as an OCR LED error
                    // and the OCR start continues.
                    if (!fAHardwareThread.LightSwitch(Configure.DEF_OCR_LIGHT_BRIGHTNESS)) // ライト点灯状態
                    {
                        Error2Main(DEF_ERROR_CODE.OCR_LED_CONNECTION_ERROR, (int)DEF_ERROR_TYPE.FACE_AUTH_NG, CommConst.getErrorCode2ErrorMsgCode(DEF_ERROR_CODE.OCR_LED_CONNECTION_ERROR));
                    }

                    UpdateDisplay(CommMessage.DisplayID.SelectAuth);

                    startCamera();

                    //OCR照合要求送信
                    CommMessage _msg1 = new CommMessage();
                    _msg1.setMsgHead(CommMessage.DEF_MSGID_START_OCR_CAMERA_REQ);
                    sendMNCCameraThread(_msg1);     // OCR撮影開始要求
                    // The wait blocks this thread for mStartCameraWait milliseconds between the
                    // two camera-thread requests. A value of 0 sends them back to back.
                    if (mStartCameraWait != 0) {
                        Thread.Sleep(mStartCameraWait);
                    }

                    ReaderLog.Info("[OCR] OCR Request sending.");
                    CommMessage _msg = new CommMessage();
                    _msg.setMsgHead(CommMessage.DEF_MSGID_START_OCR_REQ);
                    sendMNCCameraThread(_msg);

                    //カメラからのOCR結果要求
                    mTransactionData.sendGetOcrFlg = true;

                    //ブザー音再生
                    startBuzzerOnTimer(BuzzTime.DO);

                    State = DEF_STATE.S_02_OCR_UNATTENDEDOPERATION;
                    break;

                // The PIN path stops the face camera and hands off to BranchOfPinTrialChance. That
                // call gets the transaction's operationMode rather than the mode parameter,
                // together with the stored trial count.
                case DEF_PROCESS_MODE.MODE_PIN:
                    mTransactionData.trialChance = cardPINTrialCount;
                    ReaderLog.Debug("Last Pin Trial Chance:{0}", cardPINTrialCount);

                    setMainWindow(DEF_APP_STAUTS.STANDBY_SCREEN_OUTSIDE);
                    mTransactionData.authMethod = TransactionData.SelectedAuthMethod.PinAuth;
                    ReaderLog.Info("Method Of Authentication:{0}", mTransactionData.authMethod);

                    // Feliica/Pin認証の場合はCamera停止
                    stopFaceCamera();
                    BranchOfPinTrialChance(mTransactionData.operationMode, mTransactionData.trialChance);
                    break;

                // The visual path stores the trial count and switches the auth method to Visually.
                // It then sends a visual-check request and waits in S_09.
                case DEF_PROCESS_MODE.MODE_VISUALLY:
                    mTransactionData.trialChance = cardPINTrialCount;
                    ReaderLog.Debug("Last Pin Trial Chance:{0}", cardPINTrialCount);

                    setMainWindow(DEF_APP_STAUTS.STANDBY_SCREEN_OUTSIDE);
                    mTransactionData.authMethod = TransactionData.SelectedAuthMethod.Visually;

                    msgVisuallyCheckMsgReq msgData1 = new msgVisuallyCheckMsgReq();
                    // The incoming message's body becomes the request. Fields other than the two
                    // set below keep their values from the received message.
                    msg.getMsgBody(ref msgData1);

                    // FeliCa/Pin認証の場合はCamera停止
                    stopMncCamera();
                    // prescriptionExecutionFlg is true only for MEDICAL_COMPATIBLE_EP, the same
                    // rule as in the staff-mode path.
                    if (mPrescriptionExecutionFlg == DEF_INSTITUTION_CODE.MEDICAL_COMPATIBLE_EP)
                    {
                        msgData1.prescriptionExecutionFlg = true;
                    }
                    else
                    {
                        msgData1.prescriptionExecutionFlg = false;
                    }
                    msgData1.cisUsageFlg = mCISUsageFlg;
                    // Both the MNC camera and the face camera are stopped before the request goes
                    // out.
                    stopFaceCamera();
                    CommMessage _msg2 = new CommMessage();
                    _msg2.setMsgBody(msgData1);
                    sendConnectionProcess(_msg2, true);

                    //結果受信会場の処理
                    checkOnshiAuthResult();
                    // State is set after checkOnshiAuthResult returns, as in the staff-mode path.
                    State = DEF_STATE.S_09_WAITINGAUTH_VISUALLYOPERATION;
                    break;

                // Any other mode is treated as a GENERAL setting-file error. State, cameras and
                // LEDs are left unchanged.
                default:
                    Error2Main(DEF_ERROR_CODE.SETTING_FILE_ERROR, (int)DEF_ERROR_TYPE.GENERAL, CommConst.getErrorCode2ErrorMsgCode(DEF_ERROR_CODE.SETTING_FILE_ERROR));
                    ReaderLog.Error("UnExpected Operation mode = {0}", mode);
                    break;
            }
        }
        #endregion Method
    }
}
