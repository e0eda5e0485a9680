/*
 * Runs the main thread's handlers for cancelling, suspending and resuming a transaction, handling
 * errors, and shutting the application down. Each F-handler receives an event and a message, acts
 * on TransactionData, the display, the hardware thread and the worker threads, and returns 0. A
 * cancel completes only after every outstanding OCR, face-image and face-verification request has
 * answered; each response handler clears its own flag and calls selectSuspend. Errors either go
 * through a table-driven hardware recovery or leave the reader in the error state. Exit is
 * two-phase: FEXIT sends the exit request to every worker, and F9999 finishes the shutdown once
 * the main thread's own exit response arrives.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using EvdeLio;
using DisplayControl;
using FaceCamera;
using FaceVerify;
using HardwareDriver;
using MNCCamera;
using System.Windows;
using static EvdeLio.CommConst;
using static EvdeLio.Configure;
using static EvdeLio.ReaderLog;
using static HardwareDriver.HardwareDriver;

namespace FaceAuthReader
{
    public partial class MainThread : IDisposable
    {
        // AppCloseOption: the fuller copy in MainThread.Definitions.cs is built; this one stays out of the build.
        ///// <summary>
        ///// Chosen action after the hardware thread ends in F9999.
        ///// </summary>
        //enum AppCloseOption
        //{
        //    NONE,       //なにもしない
        //    SHUTDOWN,   //シャットダウン
        //    REBOOT,     //リブート
        //}

        internal int F0232(in DEF_MEVT evt, in CommMessage msg)
        {
            // Stops the repeating ringing timer before the cancellation screen and cancel buzz are
            // started, then moves to the eject stage.
            ReaderLog.Info("F0232 Execute");
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer Stop.");

            UpdateDisplay(CommMessage.DisplayID.Cancellation,
                displayMessage : DEF_CANCEL_MESSAGE);
            startBuzzerOnTimer(CommConst.BuzzTime.CANCEL);

            // Only the state changes here; this handler sends no eject request itself.
            State = DEF_STATE.S_06_EJECT;
            
            return 0;
        }

        /// <summary>
        /// Completes a pending cancel only when the cancel was requested and no OCR, face-image or
        /// face-verification request is still outstanding. F0432 sets the request flag, and F0404,
        /// F0405 and F0406 each clear their own flag and call this again, so whichever call finds
        /// all flags clear does the reset. Example: cancel with OCR and face image pending: F0432
        /// does nothing yet, F0404 still finds the face-image flag set, and F0405 finally runs the
        /// reset.
        /// </summary>
        private void selectSuspend()
        {
            ReaderLog.Info(
                $"selectSuspendFlg = {mTransactionData.selectSuspendFlg}、 sendGetOcrFlg= {mTransactionData.sendGetOcrFlg}、sendGetFaceImageFlg = {mTransactionData.sendGetFaceImageFlg}、sendGetFaceVerificationFlg = {mTransactionData.sendGetFaceVerificationFlg}");
            if (mTransactionData.selectSuspendFlg == true && mTransactionData.sendGetOcrFlg == false &&
                mTransactionData.sendGetFaceImageFlg == false && mTransactionData.sendGetFaceVerificationFlg == false)
            {
                ReaderLog.Info("取消処理実行");
                // Cleared first so that later responses calling this method find no cancel pending
                // and do nothing.
                mTransactionData.selectSuspendFlg = false;
                UpdateDisplay(CommMessage.DisplayID.SelectAuth);
                mTransactionData.ClearOcrInfo();
                mTransactionData.authResult = TransactionData.AuthResultList.NONE;
                ReaderLog.Info("readiness4FAFlag:{0}", mTransactionData.readiness4FAFlag);
                // readiness4FAFlag decides how scanning restarts: face camera frames when it is
                // set, otherwise a fresh OCR camera start and capture.
                if (mTransactionData.readiness4FAFlag)
                {
                    startCameraFrame();
                    ReaderLog.Info("Request to start taking face pict");
                }
                else
                {
                    CommMessage startMNCMsg = new CommMessage();
            
                    // The OCR camera start goes out before the LED is switched on and before the
                    // capture request.
                    startMNCMsg.setMsgHead(CommMessage.DEF_MSGID_START_OCR_CAMERA_REQ);
                    sendMNCCameraThread(startMNCMsg);
                    ReaderLog.Info("[OCR] OcrLedOn. Execute");
                    // If the LED fails, an error goes to the main thread, but the capture request
                    // below is still sent.
                    if (!this.fAHardwareThread.LightSwitch(Configure.DEF_OCR_LIGHT_BRIGHTNESS))
                    {
                        Error2Main(DEF_ERROR_CODE.OCR_LED_CONNECTION_ERROR, 2, CommConst.getErrorCode2ErrorMsgCode(DEF_ERROR_CODE.OCR_LED_CONNECTION_ERROR));
                    }
        
                    ReaderLog.Info("OcrGetCapture Execute");
                    CommMessage ocrGetCaptureMsg = new CommMessage();
            
                    ocrGetCaptureMsg.setMsgHead(CommMessage.DEF_MSGID_START_OCR_REQ);
                    sendMNCCameraThread(ocrGetCaptureMsg);
            
                    // Marks OCR as outstanding, so a later cancel waits for F0404 before
                    // resetting.
                    mTransactionData.sendGetOcrFlg = true;
                }

                // Both restart paths end with the prompt buzz and the OCR unattended state.
                startBuzzerOnTimer(CommConst.BuzzTime.DO);
                State = DEF_STATE.S_02_OCR_UNATTENDEDOPERATION;
            }
        }

        internal int F0432(in DEF_MEVT evt, in CommMessage msg)

        {
            // Cancel request: the ringing timer is stopped, and the cancel is recorded and tried
            // at once. If nothing is outstanding, the reset happens in this call; otherwise it
            // waits for the outstanding responses.
            ReaderLog.Info("F0432 Execute");
            
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer Stop.");
            mTransactionData.selectSuspendFlg = true;
            selectSuspend();
            

            return 0;
        }

        internal int F0404(in DEF_MEVT evt, in CommMessage msg)
        {
            // OCR response: clears the OCR outstanding flag, which may complete a pending cancel.
            ReaderLog.Info("F0404 Execute");
            mTransactionData.sendGetOcrFlg = false;
            selectSuspend();
            return 0;
        }
        
        internal int F0405(in DEF_MEVT evt, in CommMessage msg)
        {
            // Face-image response: clears its outstanding flag, which may complete a pending
            // cancel.
            ReaderLog.Info("F0405 Execute");
            mTransactionData.sendGetFaceImageFlg = false;

            selectSuspend();
            return 0;
        }

        internal int F0406(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0406 Execute");
            // The timer is stopped before the transaction check, so a response for a different
            // transaction also stops it.
            ExtractFeatureResponseTimer.Stop();
            ReaderLog.Debug("ExtractFeatureResponse_Timer Stop");

            // 他人のDATAのため、スキップする
            if (!msg.head.transactionID.Equals(mTransactionData.ocrResult))
            {
                // Returns without clearing sendGetFaceVerificationFlg, so a pending cancel keeps
                // waiting for the response whose transactionID matches ocrResult.
                ReaderLog.Warn("別人の顔写真特徴量抽出応答を受信したため処理をスキップします");
                return 0;
            }

            CommMessage faceVerifyReqMsg = new CommMessage();
            // Face authentication is stopped before the outstanding flag is cleared and the cancel
            // check runs.
            faceVerifyReqMsg.setMsgHead(CommMessage.DEF_MSGID_STOP_FACE_AUTH_REQ);
            sendFaceVerifyThread(faceVerifyReqMsg);

            mTransactionData.sendGetFaceVerificationFlg = false;
            selectSuspend();
            return 0;
        }

        internal int F0506(in DEF_MEVT evt, in CommMessage msg)
        {
            // Same transaction check and face-auth stop as F0406, but no outstanding flag is
            // cleared and selectSuspend is not called.
            ReaderLog.Info("F0506 Execute");
            ExtractFeatureResponseTimer.Stop();
            ReaderLog.Debug("ExtractFeatureResponse_Timer Stop");

            // 他人のDATAのため、スキップする
            if (!msg.head.transactionID.Equals(mTransactionData.ocrResult))
            {
                ReaderLog.Warn("別人の顔写真特徴量抽出応答を受信したため処理をスキップします");
                return 0;
            }

            CommMessage faceVerifyReqMsg = new CommMessage();
            faceVerifyReqMsg.setMsgHead(CommMessage.DEF_MSGID_STOP_FACE_AUTH_REQ);
            sendFaceVerifyThread(faceVerifyReqMsg);
            return 0;
        }

        internal int F0034(in DEF_MEVT evt, in CommMessage msg)
        {
            // Queues two messages to this thread: first a general CODE103 error, then the
            // pipe-disconnected notification. The error is therefore handled before the
            // disconnect.
            ReaderLog.Info("F0034 Execute");

            CommMessage displayStatusErrorMsg = new CommMessage();
            msgErrorMsgReq errorReq = new msgErrorMsgReq();
            errorReq.errorType = CommConst.DEF_ERROR_TYPE.GENERAL;
            errorReq.errorCode = DEF_ERROR_CODE.NONE;
            errorReq.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODE103;
            errorReq.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.AP;
            // Branch "002" tells this CODE103 report apart from the "011" one that F0234 sends.
            errorReq.errorBranchNo = "002";
            displayStatusErrorMsg.setMsgBody(errorReq);
            sendMessage(displayStatusErrorMsg);
            ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", displayStatusErrorMsg.head.messageID);

            CommMessage startAppExitMsg = new CommMessage();
            startAppExitMsg.setMsgHead(CommMessage.DEF_MSGID_PIPE_DISCONNECTED_NOTIFY);
            sendMessage(startAppExitMsg);
            ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", startAppExitMsg.head.messageID);
            

            return 0;

        }
        
        internal int F0234(in DEF_MEVT evt, in CommMessage msg)
        {
            // Has three outcomes. In staff mode it shows an error without ejecting. During a
            // smartphone end check it only reports an error. Otherwise it ejects, notifies
            // disconnect and moves to S_06_EJECT.
            ReaderLog.Info("F0234 Execute");

            // In staff mode the passcode-verifying flag is cleared and the state is left
            // unchanged; no eject or disconnect is sent.
            if (State == DEF_STATE.S_15_STAFF_MODE_BEFORE_DETECT)
            {
                UpdateDisplay(CommMessage.DisplayID.ConfirmError);
                ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE103, DEF_CONNECTION_RESULT_CODE.SUCCESS, DEF_ERROR_SUBTYPE.NONE, "");
                startBuzzerOnTimer(CommConst.BuzzTime.CANCEL);
                mTransactionData.mPasscodeVerifyingFlag = false;
                return 0;
            }
            
            if (TransactionData.AuthType.icCard == mTransactionData.authType)
            {
                UpdateDisplay(CommMessage.DisplayID.CallStaff);
            }
            else
            {
                // With both end-check flags set, only a CODE103 error with branch "011" is queued,
                // and the method returns before the eject, the disconnect and any state change.
                if (mTransactionData.needEndCheckSPFlg == true && mTransactionData.processingEndCheckSPFlg == true)
                {
                    CommMessage displayStatusErrorMsg = new CommMessage();
                    msgErrorMsgReq errorReq = new msgErrorMsgReq();
                    errorReq.errorType = CommConst.DEF_ERROR_TYPE.GENERAL;
                    errorReq.errorCode = DEF_ERROR_CODE.NONE;
                    errorReq.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODE103;
                    errorReq.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.AP;
                    errorReq.errorBranchNo = "011";
                    displayStatusErrorMsg.setMsgBody(errorReq);
                    sendMessage(displayStatusErrorMsg);

                    ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", displayStatusErrorMsg.head.messageID);
                    return 0;
                }

                UpdateDisplay(CommMessage.DisplayID.CallStaff);
            }
            
            // The eject request is queued ahead of the pipe-disconnected notification, so it is
            // handled first.
            CommMessage setDisplayStatusMsg = new CommMessage();
            setDisplayStatusMsg.setMsgHead(CommMessage.DEF_MSGID_EJECT_REQ);
            sendMessage(setDisplayStatusMsg);
            ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", setDisplayStatusMsg.head.messageID);

            CommMessage startAppExitMsg = new CommMessage();
            startAppExitMsg.setMsgHead(CommMessage.DEF_MSGID_PIPE_DISCONNECTED_NOTIFY);
            sendMessage(startAppExitMsg);
            ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", startAppExitMsg.head.messageID);

            ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE103, DEF_CONNECTION_RESULT_CODE.SUCCESS, DEF_ERROR_SUBTYPE.NONE, "");
            startBuzzerOnTimer(CommConst.BuzzTime.CANCEL);
            State = DEF_STATE.S_06_EJECT;

            return 0;
        }


        internal int F0235(in DEF_MEVT evt, in CommMessage msg)
        {
            // Handles the record-insurance response on the PIN path. The connection timer is
            // stopped first, so a response that arrives does not also trigger its timeout.
            ReaderLog.Info("F0235 Execute");

            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");

            msgRecordInsuranceAsyncRes resMsg;
            resMsg = new msgRecordInsuranceAsyncRes();
            msg.getMsgBody(ref resMsg);
            switch (resMsg.errorCode)
            {
                case DEF_CONNECTION_RESULT_CODE.SUCCESS:
                {
                    // The identifier is cleared on success and on the two failure codes below; the
                    // default path leaves it as it is.
                    mTransactionData.identifier = "";
                    ReaderLog.Info("Identifier Reset.");

                    // The next step is chosen from the operation mode and the remaining PIN trial
                    // count.
                    BranchOfPinTrialChance(mTransactionData.operationMode, mTransactionData.trialChance);
                    break;
                }
                case DEF_CONNECTION_RESULT_CODE.CERTIFICATE_FAILED:
                case DEF_CONNECTION_RESULT_CODE.SUCCESS_NOT_PASSCODE_VERIFY:
                {
                    mTransactionData.identifier = "";
                    ReaderLog.Info("Identifier Reset.");
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error,
                        CommConst.getOnshiAuthPinResCode2MessageCode(resMsg.errorCode), resMsg.errorCode, DEF_ERROR_SUBTYPE.NONE, "");
                    UpdateDisplay(CommMessage.DisplayID.CallStaff);
                    startBuzzerOnTimer(CommConst.BuzzTime.CANCEL);
                    State = DEF_STATE.S_06_EJECT;
                    break;
                }
                default:
                {
                    // Any other result code goes to the generic error sender, and the state is
                    // left unchanged here.
                    sendErrorMessageFromOnshiLibNoPin(resMsg.errorCode);
                    break;
                }
            }

            return 0;

        }



        internal int F0635(in DEF_MEVT evt, in CommMessage msg)
        {
            // Same response shape as F0235, but with the SP message-code mapping. Success goes
            // back to S_00 and asks for a mode check. The known failures show a screen, start
            // CardCheckNgTimer and leave the state unchanged.
            ReaderLog.Info("F0635 Execute");

            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");

            msgRecordInsuranceAsyncRes resMsg;
            resMsg = new msgRecordInsuranceAsyncRes();
            msg.getMsgBody(ref resMsg);

            switch (resMsg.errorCode)
            {
                case DEF_CONNECTION_RESULT_CODE.SUCCESS:
                {
                    CommMessage startMssageMsg = new CommMessage();
                    startMssageMsg.setMsgHead(CommMessage.DEF_MSGID_CHECK_MODE_REQ);
                    // The mode check is requested after the state change is decided; S_00 waits
                    // for its answer.
                    sendConnectionProcess(startMssageMsg, true);

                    State = DEF_STATE.S_00_WAITING_FORINIT;
                    break;
                }
                case DEF_CONNECTION_RESULT_CODE.CERTIFICATE_FAILED:
                case DEF_CONNECTION_RESULT_CODE.SUCCESS_NOT_PASSCODE_VERIFY:
                {
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error,
                        CommConst.getOnshiAuthSPResCode2MessageCode(resMsg.errorCode), resMsg.errorCode, DEF_ERROR_SUBTYPE.NONE, "");
                    UpdateDisplay(CommMessage.DisplayID.CallStaff);
                    CardCheckNgTimer.Start();
                    break;
                }

                case DEF_CONNECTION_RESULT_CODE.CARD_ACCESS_ERROR:
                case DEF_CONNECTION_RESULT_CODE.CARD_NOT_FOUND:
                {
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error,
                        CommConst.getOnshiAuthSPResCode2MessageCode(resMsg.errorCode), resMsg.errorCode, DEF_ERROR_SUBTYPE.NONE, "");
                    // Card access or card-not-found errors use the confirm-error screen instead of
                    // call-staff.
                    UpdateDisplay(CommMessage.DisplayID.ConfirmError);
                    CardCheckNgTimer.Start();
                    break;
                }

                default:
                {
                    sendErrorMessageFromOnshiLibNoPin(resMsg.errorCode);
                    break;
                }
            }

            return 0;
        }

        /// <summary>
        /// Puts every device into a stopped state, then moves to S_07_ERROR. In order it stops face
        /// authentication, stops the OCR camera, switches the LED off, stops the buzzer, activates
        /// the end button and queues an eject. A failure to switch the LED off is only logged.
        /// </summary>
        private void changeErrorStatus()
        {
            CommMessage faceCamerastopMsg = new CommMessage();
            faceCamerastopMsg.setMsgHead(CommMessage.DEF_MSGID_STOP_FACE_AUTH_REQ);
            sendFaceVerifyThread(faceCamerastopMsg);

            ReaderLog.Info("[OCR] OcrCamera Stop Execute");
            CommMessage ocrCameraStopMsg = new CommMessage();
            ocrCameraStopMsg.setMsgHead(CommMessage.DEF_MSGID_STOP_OCR_CAMERA_REQ);
            sendMNCCameraThread(ocrCameraStopMsg);
            
            ReaderLog.Info("[OCR] AddOcrLedOff Execute.");
            if(! this.fAHardwareThread.LightSwitch(0))
            {
                ReaderLog.Warn("AddOcrLedOff error occurred.");
            }

            CommMessage DisplayErrorMsg = new CommMessage();
            DisplayErrorMsg.setMsgHead(CommMessage.DEF_MSGID_BUZZER_STOP_REQ);
            sendDisplayThread(DisplayErrorMsg);

            EndButtonToActiv(true);

            CommMessage responseClearMsg = new CommMessage();
            // IC-card transactions get the card eject request; every other auth type gets the
            // smartphone eject.
            if (TransactionData.AuthType.icCard == mTransactionData.authType)
            {
                responseClearMsg.setMsgHead(CommMessage.DEF_MSGID_EJECT_REQ);
            }
            else
            {
                responseClearMsg.setMsgHead(CommMessage.DEF_MSGID_SP_EJECT);
            }
            sendMessage(responseClearMsg);
            ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", responseClearMsg.head.messageID);

            State = DEF_STATE.S_07_ERROR;
        }

        internal int F0030(in DEF_MEVT evt, in CommMessage msg)
        {
            // The central error handler. It logs the error and passes it to the main window, tries
            // hardware recovery when allowed, and otherwise handles the error by its type.
            ReaderLog.Info("F0030 Execute");

            msgErrorMsgReq errorMsg;
            errorMsg = new msgErrorMsgReq();
            msg.getMsgBody(ref errorMsg);
            
            ReaderLog.Error("Error Message From {0}", errorMsg.threadID);
            ReaderLog.Error("errorType:{0} errorCode:{1} errorMessageCode:{2} errorBranchNo:{3}", errorMsg.errorType, errorMsg.errorCode, errorMsg.errorMessageCode, errorMsg.errorBranchNo);

            ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, errorMsg.errorMessageCode, errorMsg.connectionResultCode, errorMsg.errorSubtype, errorMsg.errorBranchNo);

            // Recovery is tried only for the HS subtype while recoverableFlag is set. Once a
            // GENERAL error clears the flag, no later error tries recovery.
            if ((errorMsg.errorSubtype == DEF_ERROR_SUBTYPE.HS) && recoverableFlag == true)
            {
                if (DEF_STATE.S_14_SMARTPHONE_AUTHENTICATION_BEFORE_DETECT == State)
                {
                    // In the smartphone-auth state, the credential request and trail output run
                    // before the error screen.
                    RequestCredentialAndTrailOutput();
                }
                
                ReaderLog.Info("Try Hardware Recovery.");
                UpdateDisplay(CommMessage.DisplayID.NoOperation, displayMessage : CommConst.getErrorMsgCode2NoOperationMessage(
                    errorMsg.errorMessageCode),
                    errorMessageCode: errorMsg.errorMessageCode,
                    connectinResultCode: errorMsg.connectionResultCode);

                // This sets S_07_ERROR; a successful recovery below overwrites it with S_00.
                changeErrorStatus();
                if (!this.fAHardwareThread.SetRearIndicator(Configure.DEF_BACKLIGHT_ERROR_B, Configure.DEF_BACKLIGHT_ERROR_G, Configure.DEF_BACKLIGHT_ERROR_R))
                {
                    ReaderLog.Warn("SetRearIndicator error occurred.");
                }

                // The window is made non-operable before recovery starts. An unknown error type is
                // only logged.
                switch (errorMsg.errorType)
                {
                    case CommConst.DEF_ERROR_TYPE.GENERAL:
                        {
                            // 重故障以外は以降の診療で状態を更新しないが、回復処理に入る際はリストボタンを選択不可状態にする
                            setMainWindow(DEF_APP_STAUTS.ABNORMALITY_HEAVY);
                            break;
                        }
                    case CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG:
                        {
                            setMainWindow(DEF_APP_STAUTS.ABNORMALITY_LIGHT);     // 固まってしまう場合もあるので、操作できない画面にしておく
                            break;
                        }
                    default:
                        {
                            ReaderLog.Error("Error Type Error = {0}", errorMsg.errorType);
                            break;
                        }
                }
                
                // On success the state, window and backlight go back to idle, the transaction is
                // cleared and a mode check is requested. The return then skips the error-type
                // handling below.
                if (TryHardwareRecovery(
                    errorMsg.errorMessageCode,
                    errorMsg.errorSubtype,
                    errorMsg.errorBranchNo))
                {
                    ReaderLog.Info("TryHardwareRecovery success");
                    State = DEF_STATE.S_00_WAITING_FORINIT;
                    setMainWindow(DEF_APP_STAUTS.STANDBY_SCREEN);     // メインウィンドウの表示上の状態を最前相当に戻す
                    if (!this.fAHardwareThread.SetRearIndicator(Configure.DEF_BACKLIGHT_IDLE_B, Configure.DEF_BACKLIGHT_IDLE_G, Configure.DEF_BACKLIGHT_IDLE_R))
                    {
                        ReaderLog.Warn("SetRearIndicator error occurred.");
                    }
                    mTransactionData.Clear();
                    CommMessage startMssageMsg = new CommMessage();
                    startMssageMsg.setMsgHead(CommMessage.DEF_MSGID_CHECK_MODE_REQ);
                    sendConnectionProcess(startMssageMsg, true);
                    return 0;
                }
                else
                {
                    // A failed recovery falls through to the switch below, which shows the error
                    // screen again and runs changeErrorStatus again.
                    ReaderLog.Error("Hardware Recovery Failed.");
                }
            }
            
            // Reached when recovery was not allowed, had no entry, or failed.
            switch (errorMsg.errorType)
            {
                case CommConst.DEF_ERROR_TYPE.GENERAL:
                {
                    // Clearing this stops every later error from trying hardware recovery.
                    recoverableFlag = false;
                    ReaderLog.Info("recoverableFlag:{0}", recoverableFlag);

                    UpdateDisplay(CommMessage.DisplayID.NoOperation,
                        displayMessage : (CommConst.getErrorMsgCode2NoOperationMessage(errorMsg.errorMessageCode)),
                        errorMessageCode: errorMsg.errorMessageCode,
                        connectinResultCode: errorMsg.connectionResultCode);

                    changeErrorStatus();
                    setMainWindow(DEF_APP_STAUTS.ABNORMALITY_HEAVY);
                    if (!this.fAHardwareThread.SetRearIndicator(Configure.DEF_BACKLIGHT_ERROR_B, Configure.DEF_BACKLIGHT_ERROR_G, Configure.DEF_BACKLIGHT_ERROR_R))
                    {
                        ReaderLog.Warn("SetRearIndicator error occurred.");
                    }
                    
                    // A GENERAL error always ends with a heavy-abnormality window, the error
                    // backlight and a reboot attempt.
                    TryRebootDevice();
                    break;
                }

                case CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG:
                {
                    // Face authentication is disabled and the error code is kept as the reason;
                    // recoverableFlag is left as it is.
                    FAEnabledFlag = false;
                    FADisableReaseon = errorMsg.errorCode;
                    LED4OCRConnectFlag = false;
                    // Only the listed states get the full error screen, device stop and reboot
                    // attempt. In every other state the window is only marked as a light
                    // abnormality.
                    switch (State)
                    {
                        case DEF_STATE.S_01_STANDBY_UNATTENDEDOPERATION:
                        case DEF_STATE.S_02_OCR_UNATTENDEDOPERATION:
                        case DEF_STATE.S_03_FA_UNATTENDEDOPERATION:
                        case DEF_STATE.S_13_FIRSTREGISTRATION:
                        case DEF_STATE.S_15_STAFF_MODE_BEFORE_DETECT:
                        {
                            UpdateDisplay(CommMessage.DisplayID.NoOperation,
                                displayMessage: (CommConst.getErrorMsgCode2NoOperationMessage(
                                    errorMsg.errorMessageCode)),
                                errorMessageCode: errorMsg.errorMessageCode, 
                                connectinResultCode: errorMsg.connectionResultCode);

                            changeErrorStatus();
                            setMainWindow(DEF_APP_STAUTS.ABNORMALITY_LIGHT);     // 固まってしまう場合もあるので、操作できない画面にしておく
                            TryRebootDevice();
                            break;
                        }

                        // スピナー回っている画面がいくつかあるので、そちらでディスパッチ
                        default:
                        {
                            setMainWindow(DEF_APP_STAUTS.ABNORMALITY_LIGHT);
                            break;
                        }
                    }

                    break;
                }

                default:
                {
                    ReaderLog.Error("Error Type Error = {0}", errorMsg.errorType);
                    break;
                }
            }

            return 0;
        }

        /// <summary>
        /// Looks up a recovery routine by the exact triple of message code, subtype and branch
        /// number. Tuple equality compares the three values, so ("X", HS, "002") matches only an
        /// entry with the same branch string. A missing entry or an exception from the lookup or
        /// routine returns false.
        /// </summary>
        private bool TryHardwareRecovery(DEF_ERROR_MESSAGE_CODE errorCode, DEF_ERROR_SUBTYPE subtype, string branchNo)
        {
            try
            {
                Tuple<DEF_ERROR_MESSAGE_CODE, DEF_ERROR_SUBTYPE, string> recoveryKey = Tuple.Create(errorCode, subtype, branchNo);

                Func<bool> recoveryProcess;
                if (ErrorCode2HSReturnProcess.TryGetValue(recoveryKey, out recoveryProcess))
                {
                    return recoveryProcess();
                }

                ReaderLog.Warn("No Hardware Recovery Process. errorCode={0}, subtype={1}, branchNo={2}", errorCode, subtype, branchNo);
                return false;
            }
            catch (Exception ex)
            {
                ReaderLog.Error("Exception occurred in TryHardwareRecovery: {0}", ex.Message);
                return false;
            }
        }
     
        internal int FEXIT(in DEF_MEVT evt, in CommMessage msg)
        {
            // Phase one of exit. It sends the same exit request to all five workers, then waits
            // for each thread that exists. The connection process is not waited for.
            ReaderLog.Info("FEXIT Execute");
            CommMessage exitMsg = new CommMessage();
            exitMsg.setMsgHead(CommMessage.DEF_MSGID_EXIT_APP_REQ);

            sendDisplayThread(exitMsg);
            sendFaceCameraThread(exitMsg);
            sendFaceVerifyThread(exitMsg);
            sendMNCCameraThread(exitMsg);
            sendConnectionProcess(exitMsg,true);
            
            setMainWindow(DEF_APP_STAUTS.STATUS_NO);
            if (mDisplayThread != null)
            {
                // Join with a timeout returns once DEF_TIMER_FOR_WAITING_EXIT passes, even if the
                // thread is still running. Up to four such waits can run in sequence.
                mDisplayThread.mThisThread.Join(Configure.DEF_TIMER_FOR_WAITING_EXIT);
            }

            if (mFaceCameraThread != null)
            {
                mFaceCameraThread.fThisThread.Join(Configure.DEF_TIMER_FOR_WAITING_EXIT);
            }

            if (mFaceVerifyThread != null)
            {
                mFaceVerifyThread.fThisThread.Join(Configure.DEF_TIMER_FOR_WAITING_EXIT);
            }

            if (mMNCCameraThread != null)
            {
                mMNCCameraThread.fThisThread.Join(Configure.DEF_TIMER_FOR_WAITING_EXIT);
            }

            // AppExitTimer covers the wait for the main thread's exit response; F9999 stops it
            // when that response arrives.
            AppExitTimer.Start();
            ReaderLog.Info("AppExitTimer Start");

            return 0;
        }

        internal int F9999(in DEF_MEVT evt, in CommMessage msg)
        {
            // Phase two of exit. Responses from worker threads are only logged, and the shutdown
            // goes on only for the MAIN_THREAD response.
            ReaderLog.Info("F9999 Execute");

            msgExitAppMsgRes resMsg;
            resMsg = new msgExitAppMsgRes();
            msg.getMsgBody(ref resMsg);
            ReaderLog.Info("APP Exit Res. threadID={0}", resMsg.threadID.ToString());
            switch(resMsg.threadID)
            {
                case CommConst.ThreadID.MAIN_THREAD:
                    AppExitTimer.Stop();
                    ReaderLog.Info("AppExitTimer Stop");
                    break;
                case CommConst.ThreadID.OCRCAMERA_THREAD:
                {
                    break;
                }
                case CommConst.ThreadID.FACECAMERA_THREAD:
                {
                    break;
                }
                case CommConst.ThreadID.FACEVERIFY_THREAD:
                {
                    break;
                }
                case CommConst.ThreadID.CONNECTION_THREAD:
                {
                    break;
                }
                case CommConst.ThreadID.DISPLAY_THREAD:
                {
                    break;
                }
                default:
                {
                    ReaderLog.Warn("unkown threadID ={0}", resMsg.threadID);
                    break;
                }
            }

            // Returning here leaves the hardware, the timer and the thread event untouched until
            // the main thread answers.
            if (resMsg.threadID != CommConst.ThreadID.MAIN_THREAD)
            {
                return 0;
            }

            // テンキー制御終了処理
            if (HardwareDriver.HardwareDriver.Instance.TenkeyConnected) {
                HardwareDriver.HardwareDriver.Instance.ComPortClose();
            }
            fAHardwareThread.DevicePowerOff();
            fAHardwareThread.HardwareThreadEnd();
            ReaderLog.Info("Hardware Thread 終了");
            
            // Windows shutdown.exe: /sg shuts down and restarts registered applications on next
            // boot, /g does a full shutdown and restart with registered applications, /f forces
            // running programs closed and /t 0 removes the delay. The process is started without a
            // window and not waited on.
            switch (closeOption)
            {
                case AppCloseOption.SHUTDOWN:
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                    {
                        FileName = "shutdown",
                        Arguments = $"/sg /f /t 0",
                        CreateNoWindow = true, UseShellExecute = false
                    });
                    break;
                case AppCloseOption.REBOOT:
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                    {
                        FileName = "shutdown",
                        Arguments = $"/g /f /t 0",
                        CreateNoWindow = true, UseShellExecute = false
                    });
                    break;
                case AppCloseOption.NONE:
                    break;
            }
            
            // Last step: the loop flag is cleared and the thread event is set, if there is one.
            thisThreadStatus = false;
            if(thisThreadEvent != null)
            {
                thisThreadEvent.Set();
            }

            return 0;

        }

        /// <summary>
        /// Copies the OCR NG message, two navigation error messages and the retry threshold from
        /// Configure into instance fields.
        /// </summary>
        private void readRegistryInit()
        {

            //Registryキーから、OCR NG Messageを読み込む
            mDisplayMessageOCRNG = Configure.DEF_OCR_NG_MESSAGE;

            mDisplayMessageNavigationCode002 = Configure.DEF_NAVIGATION_ERRMSG_002;


            mDisplayMessageNavigationCode008 = Configure.DEF_NAVIGATION_ERRMSG_008;

            mOnShikakuBretryThreshold = Configure.DEF_ONSHIKAKUB_RETRY_THRESHOLD;

        }

        private void UpdateDisplay(CommMessage.DisplayID ID)
        {
            // finalInputFlg is cleared even when the update is skipped; neither of the other
            // overloads touches it.
            finalInputFlg = false;
            if (DEF_APP_STAUTS.ABNORMALITY_HEAVY == mWindowState)
            {
                ReaderLog.Info("Display Update Cancell status:{0}", mWindowState);
                return;
            }

            CommMessage displayMsg = new CommMessage();
            msgDisplayUpdateMsgReq displayReq;
            displayReq = new msgDisplayUpdateMsgReq();
            displayReq.displayID = ID;
            displayMsg.setMsgBody(displayReq);
            sendDisplayThread(displayMsg);
            ReaderLog.Info("UpdateDisplay to DisplayID:{0}",ID);
        }

        /// <summary>
        /// Sends the remaining trial count as text in displayMessage, for example 3 becomes "3".
        /// </summary>
        private void UpdateDisplay(CommMessage.DisplayID ID, int trialChance)
        {

            if (DEF_APP_STAUTS.ABNORMALITY_HEAVY == mWindowState)
            {
                ReaderLog.Info("Display Update Cancell status:{0}", mWindowState);
                return;
            }

            CommMessage displayMsg = new CommMessage();
            msgDisplayUpdateMsgReq displayReq;
            displayReq = new msgDisplayUpdateMsgReq();
            displayReq.displayID = ID;
            displayReq.displayMessage = trialChance.ToString();
            displayMsg.setMsgBody(displayReq);
            sendDisplayThread(displayMsg);

            ReaderLog.Info("UpdateDisplay to DisplayID:{0}", ID);
        }

        /// <summary>
        /// Full display request. Every optional field is copied into the request, and the error
        /// message code is turned into an error-code string first. Like the other overloads, it
        /// sends nothing while the window is in heavy abnormality.
        /// </summary>
        private void UpdateDisplay(CommMessage.DisplayID ID, in string displayMessage = "",
            in string name = null, in List<Prescription> prescriptionList = null,
            in bool selectedAllFlg = false, in List<Referral> referralList = null,
            in List<MedicalExpenseSubsidy> subsidyList = null,
            in bool spUsageFlg = false, in bool spAuthTypeFlg = false,
            in bool passcodeUsageFlg = false,
            in DEF_ERROR_MESSAGE_CODE errorMessageCode = DEF_ERROR_MESSAGE_CODE.NON,
            in DEF_CONNECTION_RESULT_CODE connectinResultCode = DEF_CONNECTION_RESULT_CODE.SUCCESS
        )
        {

            if (DEF_APP_STAUTS.ABNORMALITY_HEAVY == mWindowState)
            {
                ReaderLog.Info("Display Update Cancell status:{0}", mWindowState);
                return;
            }
            string enErrorCode = "";
            // If the code is not in the table, TryGetValue sets enErrorCode to null, not "".
            CommConst.MessageCode2ErrorCode.TryGetValue(errorMessageCode, out enErrorCode);
            CommMessage displayMsg = new CommMessage();
            msgDisplayUpdateMsgReq displayReq;
            displayReq = new msgDisplayUpdateMsgReq();
            displayReq.displayID = ID;
            displayReq.displayMessage = displayMessage;
            displayReq.name = name;
            displayReq.list = prescriptionList;
            displayReq.selectedAllFlg = selectedAllFlg;
            displayReq.referralList = referralList;
            displayReq.subsidyList = subsidyList;
            displayReq.spUsageFlg = spUsageFlg;
            displayReq.spAuthTypeFlg = spAuthTypeFlg;
            displayReq.passcodeUsageFlg = passcodeUsageFlg;
            displayReq.errorCode = enErrorCode;
            displayReq.connectionResultCode = connectinResultCode;

            displayMsg.setMsgBody(displayReq);
            sendDisplayThread(displayMsg);

            ReaderLog.Info("UpdateDisplay to DisplayID:{0}", ID);
        }


        private void StateToMainWindow(DEF_APP_STAUTS status)
        {
            // The status reaches both windows only when readiness4FAFlag is set; otherwise the
            // call does nothing.
            if (mTransactionData.readiness4FAFlag)
            {
                _mWindow.setMainStatus(status);
                _mSubWindow.setMainStatus(status);
                ReaderLog.Info("setMainStatus status = {0}", status);
            }
        }
    }
}
