/*
 * Handles the main thread's replies from the connection process and the OCR camera thread while a
 * card is being checked and the holder authenticated. F0102, F0802, F1102 and F1502 unpack an IC
 * card check reply and pass its result code, tagged with a process mode, to checkICCardResultCode.
 * That method either goes on to success handling or shows an error and heads for eject. F0203 acts
 * on the chosen authentication method: face auth starts the preview and face capture, and PIN auth
 * requests credentials or branches on the PIN trial count. F0204 gathers OCR readings until enough
 * agree, then requests a face picture for the collation number. The handlers share state through
 * mTransactionData, the State property and several timers.
 */
using System;
using System.Windows.Forms;
using FaceCamera;
using EvdeLio;
using HardwareDriver;

namespace FaceAuthReader
{
    public partial class MainThread : IDisposable
    {
        /// <summary>
        /// Clears both window messages and logs the transaction data, then dispatches on
        /// resultCode. SUCCESS and SUCCES_ABOUT_TO_EXPIRE both end in checkICcardResultSuccess. The
        /// four card error codes show a display, report an error, start CardCheckNgTimer and call
        /// BuzzAndStateForEject. CARD_READER_NOT_CONNECTED and any code not listed go to
        /// sendErrorMessageFromOnshiLibNoPin. mode, cardPINTrialCount, msg and isStaffmode are used
        /// only on the success paths.
        /// </summary>
        private void checkICCardResultCode(CommConst.DEF_PROCESS_MODE mode, CommConst.DEF_CONNECTION_RESULT_CODE resultCode, int cardPINTrialCount, CommMessage msg, bool isStaffmode = false)
        {
            // Cleared before dispatch so that text from an earlier card does not stay on screen
            // beside this result.
            this.ClearMainWindowMessage();
            this.ClearSubWindowMessage();
            ReaderLog.Info("MyNumberCard detect", Array.Empty<object>());
            this.mTransactionData.logTransactionData();
            switch (resultCode)
            {
                case CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS:
                    this.checkICcardResultSuccess(mode, cardPINTrialCount, msg, isStaffmode);
                    return;
                case CommConst.DEF_CONNECTION_RESULT_CODE.CARD_READER_NOT_CONNECTED:
                    // The not-connected error is sent only when the bit with value 8 is set in
                    // DeviceValidCheck's result; otherwise the method returns and shows nothing.
                    if ((HardwareDriver.HardwareDriver.Instance.DeviceValidCheck() & 8) != 8)
                    {
                        return;
                    }
                    this.sendErrorMessageFromOnshiLibNoPin(resultCode);
                    return;
                case CommConst.DEF_CONNECTION_RESULT_CODE.SUCCES_ABOUT_TO_EXPIRE:
                    // There is no return after the error report, so the CODE003 message is shown
                    // and the card is still processed exactly as on SUCCESS.
                    this.ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, CommConst.DEF_ERROR_MESSAGE_CODE.CODE003, resultCode, CommConst.DEF_ERROR_SUBTYPE.ON);
                    this.checkICcardResultSuccess(mode, cardPINTrialCount, msg, isStaffmode);
                    return;
                case CommConst.DEF_CONNECTION_RESULT_CODE.CARD_ACCESS_ERROR:
                case CommConst.DEF_CONNECTION_RESULT_CODE.CARD_NOT_FOUND:
                    // Access errors and a missing card share one display message and the fixed
                    // CODE001.
                    this.UpdateDisplay(CommMessage.DisplayID.ReadingCardError, Configure.DEF_NAVIGATION_ERRMSG_001);
                    this.ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, CommConst.DEF_ERROR_MESSAGE_CODE.CODE001, resultCode, CommConst.DEF_ERROR_SUBTYPE.ON);
                    // Every error branch below ends with this same log, timer start and eject
                    // call; only the display ID, the message and the error code lookup differ.
                    ReaderLog.Info("CardCheckNg_Timer Start", Array.Empty<object>());
                    this.CardCheckNgTimer.Start();
                    this.BuzzAndStateForEject();
                    return;
                case CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED:
                    this.UpdateDisplay(CommMessage.DisplayID.ReadingCardError, this.mDisplayMessageNavigationCode002);
                    // The message code is derived from the result code through the PIN auth
                    // mapping rather than fixed.
                    this.ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, CommConst.getOnshiAuthPinResCode2MessageCode(resultCode), resultCode, CommConst.DEF_ERROR_SUBTYPE.ON);
                    ReaderLog.Info("CardCheckNg_Timer Start", Array.Empty<object>());
                    this.CardCheckNgTimer.Start();
                    this.BuzzAndStateForEject();
                    return;
                case CommConst.DEF_CONNECTION_RESULT_CODE.CARD_FORMAT_ERROR:
                    this.UpdateDisplay(CommMessage.DisplayID.ReadingCardError, Configure.DEF_NAVIGATION_ERRMSG_006);
                    // A format error takes its message code from the image result mapping.
                    this.ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, CommConst.getGetImageResCode2MessageCode(resultCode), resultCode, CommConst.DEF_ERROR_SUBTYPE.ON);
                    ReaderLog.Info("CardCheckNg_Timer Start", Array.Empty<object>());
                    this.CardCheckNgTimer.Start();
                    this.BuzzAndStateForEject();
                    return;
                case CommConst.DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_EXPIRED:
                    // An expired certificate uses the Expired display ID instead of
                    // ReadingCardError.
                    this.UpdateDisplay(CommMessage.DisplayID.Expired, Configure.DEF_EXPORATION_OF_TERM_MESSAGE_1);
                    this.ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, CommConst.getOnshiAuthPinResCode2MessageCode(resultCode), resultCode, CommConst.DEF_ERROR_SUBTYPE.ON);
                    ReaderLog.Info("CardCheckNg_Timer Start", Array.Empty<object>());
                    this.CardCheckNgTimer.Start();
                    this.BuzzAndStateForEject();
                    return;
                default:
                    this.sendErrorMessageFromOnshiLibNoPin(resultCode);
                    return;
            }
        }

        /// <summary>
        /// Handles an IC card check reply in unmanned mode. It stops the buzzer and send timers
        /// because the awaited reply has arrived, reads the body, and hands the result to
        /// checkICCardResultCode. It always returns 0.
        /// </summary>
        internal int F0102(in MainThread.DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0102 Execute", Array.Empty<object>());
            this.BuzzerRingingTimer.Stop();
            this.ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop", Array.Empty<object>());
            CommMessage commMessage = new CommMessage();
            msgICCardCheckMsgRes msgICCardCheckMsgRes = default(msgICCardCheckMsgRes);
            // getMsgBody fills the default-initialised struct through ref; retCode and
            // cardPINTrialCount are read from it afterwards.
            msg.getMsgBody(ref msgICCardCheckMsgRes);
            CommConst.DEF_CONNECTION_RESULT_CODE retCode = msgICCardCheckMsgRes.retCode;
            this.checkICCardResultCode(CommConst.DEF_PROCESS_MODE.MODE_UNMANNED, retCode, msgICCardCheckMsgRes.cardPINTrialCount, msg, false);
            return 0;
        }

        /// <summary>
        /// Sends a stop-monitoring request with a default body to the connection process, passing
        /// false as the second argument where the face and OCR requests pass true. It always
        /// returns 0.
        /// </summary>
        internal int F0602(in MainThread.DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0602 Execute", Array.Empty<object>());
            CommMessage commMessage = new CommMessage();
            msgStopMonitoringMsgReq body = default(msgStopMonitoringMsgReq);
            commMessage.setMsgBody(body);
            this.sendConnectionProcess(commMessage, false);
            return 0;
        }

        /// <summary>
        /// Same flow as F0102, but the result is checked in MODE_VISUALLY.
        /// </summary>
        internal int F0802(in MainThread.DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0802 Execute", Array.Empty<object>());
            this.BuzzerRingingTimer.Stop();
            this.ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop", Array.Empty<object>());
            msgICCardCheckMsgRes msgICCardCheckMsgRes = default(msgICCardCheckMsgRes);
            msg.getMsgBody(ref msgICCardCheckMsgRes);
            CommConst.DEF_CONNECTION_RESULT_CODE retCode = msgICCardCheckMsgRes.retCode;
            this.checkICCardResultCode(CommConst.DEF_PROCESS_MODE.MODE_VISUALLY, retCode, msgICCardCheckMsgRes.cardPINTrialCount, msg, false);
            return 0;
        }

        /// <summary>
        /// Same flow as F0102, except that it stops the send timer before the buzzer, logs the raw
        /// retCode, and checks in MODE_PIN.
        /// </summary>
        internal int F1102(in MainThread.DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F1102 Execute", Array.Empty<object>());
            this.ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop", Array.Empty<object>());
            this.BuzzerRingingTimer.Stop();
            CommMessage commMessage = new CommMessage();
            msgICCardCheckMsgRes msgICCardCheckMsgRes = default(msgICCardCheckMsgRes);
            msg.getMsgBody(ref msgICCardCheckMsgRes);
            ReaderLog.Info(string.Format("ErrorCode : {0}", msgICCardCheckMsgRes.retCode), Array.Empty<object>());
            CommConst.DEF_CONNECTION_RESULT_CODE retCode = msgICCardCheckMsgRes.retCode;
            this.checkICCardResultCode(CommConst.DEF_PROCESS_MODE.MODE_PIN, retCode, msgICCardCheckMsgRes.cardPINTrialCount, msg, false);
            return 0;
        }

        /// <summary>
        /// Handles a card check reply in staff mode: checkICCardResultCode gets MODE_UNMANNED with
        /// isStaffmode true. It stops only the buzzer timer, not ConnectionProcessSendTimer.
        /// </summary>
        internal int F1502(in MainThread.DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F1502 Execute", Array.Empty<object>());
            // A reply that arrives before a successful passcode verification is dropped; nothing
            // is shown and no timer is stopped.
            if (this.mTransactionData.mPasscodeVerifiedResultCode != CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS)
            {
                return 0;
            }
            this.BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRinging_Timer Stop", Array.Empty<object>());
            CommMessage commMessage = new CommMessage();
            msgICCardCheckMsgRes msgICCardCheckMsgRes = default(msgICCardCheckMsgRes);
            msg.getMsgBody(ref msgICCardCheckMsgRes);
            ReaderLog.Info(string.Format("ErrorCode : {0}", msgICCardCheckMsgRes.retCode), Array.Empty<object>());
            CommConst.DEF_CONNECTION_RESULT_CODE retCode = msgICCardCheckMsgRes.retCode;
            this.checkICCardResultCode(CommConst.DEF_PROCESS_MODE.MODE_UNMANNED, retCode, msgICCardCheckMsgRes.cardPINTrialCount, msg, true);
            return 0;
        }

        /// <summary>
        /// Acts on the authentication method chosen by the holder. An authenticMethod of 0 selects
        /// face auth. Any other value, including negative ones, selects PIN auth. It always returns
        /// 0.
        /// </summary>
        internal int F0203(in MainThread.DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0203 Execute", Array.Empty<object>());
            this.BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer Stop.", Array.Empty<object>());
            msgChoiceAuthMsgRes msgChoiceAuthMsgRes = default(msgChoiceAuthMsgRes);
            msg.getMsgBody(ref msgChoiceAuthMsgRes);
            int authenticMethod = msgChoiceAuthMsgRes.authenticMethod;
            CommMessage commMessage = new CommMessage();
            ReaderLog.Info("Auth method select = {0}", new object[] { authenticMethod });
            if (authenticMethod == 0)
            {
                // A failure reason already recorded, for example by F0204's OCR handling, takes
                // priority: the holder is sent down that NG branch and the camera preview is not
                // started.
                if (TransactionData.NgReasonList.NONE != this.mTransactionData.ngReason)
                {
                    this.BranchNgReason(this.mTransactionData.ngReason);
                }
                else
                {
                    this.startCameraFrame();
                    this.UpdateDisplay(CommMessage.DisplayID.FacePreview);
                    this.mTransactionData.authMethod = TransactionData.SelectedAuthMethod.FaceAuth;
                    ReaderLog.Info("Method Of Authentication:{0}, readiness4FAFlag={1}", new object[]
                    {
                        this.mTransactionData.authMethod,
                        this.mTransactionData.readiness4FAFlag
                    });
                    // No face picture request may be outstanding (sendGetFaceImageFlg false), and
                    // the last face image result must be one of the listed picture errors or
                    // RES_NO_FACE_AUTH_CARD. Only then is a no-PIN auth request sent, carrying
                    // that result code. It is skipped if a no-PIN result has already arrived.
                    if (!this.mTransactionData.sendGetFaceImageFlg && (this.mTransactionData.mGetFaceImageResultCode == CommConst.DEF_CONNECTION_RESULT_CODE.RES_PICT_FACE_DETECTION_ERROR || this.mTransactionData.mGetFaceImageResultCode == CommConst.DEF_CONNECTION_RESULT_CODE.RES_PICT_DETECTION_COUNTER_ERROR || this.mTransactionData.mGetFaceImageResultCode == CommConst.DEF_CONNECTION_RESULT_CODE.RES_PICT_FACE_POSITION_ERROR || this.mTransactionData.mGetFaceImageResultCode == CommConst.DEF_CONNECTION_RESULT_CODE.RES_PICT_SPOOFING_ERROR_NG || this.mTransactionData.mGetFaceImageResultCode == CommConst.DEF_CONNECTION_RESULT_CODE.RES_PICT_SPOOFING_ERROR || this.mTransactionData.mGetFaceImageResultCode == CommConst.DEF_CONNECTION_RESULT_CODE.RES_PICT_FACE_POSE_ERROR || this.mTransactionData.mGetFaceImageResultCode == CommConst.DEF_CONNECTION_RESULT_CODE.RES_NO_FACE_AUTH_CARD || this.mTransactionData.mGetFaceImageResultCode == CommConst.DEF_CONNECTION_RESULT_CODE.RES_PICT_FACE_SIZE_ERROR || this.mTransactionData.mGetFaceImageResultCode == CommConst.DEF_CONNECTION_RESULT_CODE.RES_PICT_BRIGHTNESS_ERROR || this.mTransactionData.mGetFaceImageResultCode == CommConst.DEF_CONNECTION_RESULT_CODE.RES_PICT_FACE_QUALITY_ERROR || this.mTransactionData.mGetFaceImageResultCode == CommConst.DEF_CONNECTION_RESULT_CODE.RES_PICT_FACE_QUALITY_ERROR))
                    {
                        ReaderLog.Info("PINAuthResultResFlag = {0}", new object[]
                        {
                            this.mTransactionData.PINAuthResultResFlag
                        });
                        if (!this.mTransactionData.PINAuthResultResFlag)
                        {
                            // prescriptionExecutionFlg is true only when mPrescriptionExecutionFlg
                            // equals MEDICAL_COMPATIBLE_EP; the same rule is repeated for body2
                            // below.
                            msgNoPINAuthMsgReq body = new msgNoPINAuthMsgReq
                            {
                                prescriptionExecutionFlg = ((this.mPrescriptionExecutionFlg == CommConst.DEF_INSTITUTION_CODE.MEDICAL_COMPATIBLE_EP) ? true : false),
                                cisUsageFlg = this.mCISUsageFlg,
                                resultCode = this.mTransactionData.mGetFaceImageResultCode
                            };
                            ReaderLog.LogNoPin(body);

                            commMessage.setMsgBody(body);
                            this.sendConnectionProcess(commMessage, true);
                        }
                        else
                        {
                            ReaderLog.Info("get NoPINAuthResult already", Array.Empty<object>());
                        }
                    }
                    // authMethod was just set to FaceAuth, so in practice this depends only on
                    // readiness4FAFlag. When that flag is false, the preview stays up but no
                    // picture is requested, no timer is armed and the state does not change. This
                    // block can run in the same call as the one above, and its request leaves
                    // resultCode unset.
                    if (this.mTransactionData.authMethod == TransactionData.SelectedAuthMethod.FaceAuth && this.mTransactionData.readiness4FAFlag)
                    {
                        ReaderLog.Info("PINAuthResultResFlag = {0}", new object[]
                        {
                            this.mTransactionData.PINAuthResultResFlag
                        });
                        if (!this.mTransactionData.PINAuthResultResFlag)
                        {
                            msgNoPINAuthMsgReq body2 = new msgNoPINAuthMsgReq
                            {
                                prescriptionExecutionFlg = ((this.mPrescriptionExecutionFlg == CommConst.DEF_INSTITUTION_CODE.MEDICAL_COMPATIBLE_EP) ? true : false),
                                cisUsageFlg = this.mCISUsageFlg
                            };
                            commMessage.setMsgBody(body2);
                            this.sendConnectionProcess(commMessage, true);
                        }
                        else
                        {
                            ReaderLog.Info("get NoPINAuthResult already", Array.Empty<object>());
                        }
                        // A header-only message, 50001U, is sent to the face camera thread; the
                        // log line after it records it as the face picture request.
                        CommMessage commMessage2 = new CommMessage();
                        commMessage2.setMsgHead(50001U);
                        this.sendFaceCameraThread(commMessage2);
                        ReaderLog.Info("Request to take face pict", Array.Empty<object>());
                        // The timeout is re-read from mFaceAuthenticationLimitTime on every
                        // selection, so a changed limit takes effect on the next face attempt.
                        this.FaceAuthenticationTimer.Interval = (double)this.mFaceAuthenticationLimitTime;
                        this.FaceAuthenticationTimer.Start();
                        ReaderLog.Info("FaceAuthentiCationTimer Start. Interval = {0}", new object[]
                        {
                            this.FaceAuthenticationTimer.Interval
                        });
                        // The result flags are cleared before the state changes to S_03, so an
                        // earlier attempt's face auth result is not read as this attempt's.
                        this.mTransactionData.FAResult = false;
                        this.mTransactionData.faResultResFlag = false;

                        this.State = MainThread.DEF_STATE.S_03_FA_UNATTENDEDOPERATION;
                    }
                }
            }
            else
            {
                // PIN path: the send timer is stopped and the camera preview is shut down at the
                // end, whichever branch runs.
                this.mTransactionData.authMethod = TransactionData.SelectedAuthMethod.PinAuth;
                ReaderLog.Info("Method Of Authentication:{0}, PINAuthResultResFlag={1}", new object[]
                {
                    this.mTransactionData.authMethod,
                    this.mTransactionData.PINAuthResultResFlag
                });

                this.ConnectionProcessSendTimer.Stop();
                ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop", Array.Empty<object>());
                // If a no-PIN auth result has already arrived, credentials are requested at once
                // and the flag is cleared so a later selection cannot reuse it. Otherwise the PIN
                // screen is chosen from the stored trial count.
                if (this.mTransactionData.PINAuthResultResFlag)
                {
                    this.RequestCredentialAndTrailOutput();
                    this.mTransactionData.PINAuthResultResFlag = false;
                }
                else
                {
                    this.BranchOfPinTrialChance(this.mTransactionData.operationMode, this.mTransactionData.trialChance);
                }
                this.stopCameraFrame();
            }
            return 0;
        }

        /// <summary>
        /// Picks the PIN screen from trialChance. A value of -1 means locked and heads for eject. A
        /// value of 1, the first time finalInputFlg is unset, shows the final-input screen. A value
        /// of 0 or more otherwise shows the normal input screen, and anything below -1 is an
        /// ONSHI_LIB_ERROR. The state changes only when it is not already S_04: MODE_UNMANNED leads
        /// to S_04, or S_06 when locked, and MODE_PIN leads to S_12, or S_06. Any other mode is
        /// reported as an error.
        /// </summary>
        private void BranchOfPinTrialChance(CommConst.DEF_PROCESS_MODE mode, int trialChance)
        {
            if (-1 == trialChance)
            {
                this.UpdateDisplay(CommMessage.DisplayID.PINLocked);
                this.BuzzAndStateForEject();
                // When the state is already S_04, the display and buzzer still run but the state
                // is left unchanged.
                if (MainThread.DEF_STATE.S_04_PIN_UNATTENDEDOPERATION != this.State)
                {
                    if (mode == CommConst.DEF_PROCESS_MODE.MODE_UNMANNED)
                    {
                        this.State = MainThread.DEF_STATE.S_06_EJECT;
                        return;
                    }
                    if (CommConst.DEF_PROCESS_MODE.MODE_PIN == mode)
                    {
                        this.State = MainThread.DEF_STATE.S_06_EJECT;
                        return;
                    }
                    this.Error2Main(CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR, 1, CommConst.getErrorCode2ErrorMsgCode(CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR));
                    ReaderLog.Error("UnExpected mode = {0}", new object[] { mode });
                    return;
                }
            }
            else if (1 == trialChance && !this.finalInputFlg)
            {
                // Because the flag is set here and not cleared in this method, a later call with
                // trialChance 1 skips this branch and shows the ordinary PINInput screen with 1.
                this.finalInputFlg = true;
                this.UpdateDisplay(CommMessage.DisplayID.PINFinalInput, this.mTransactionData.trialChance);
                this.startBuzzerOnTimer(CommConst.BuzzTime.DO);

                if (MainThread.DEF_STATE.S_04_PIN_UNATTENDEDOPERATION != this.State)
                {
                    if (mode == CommConst.DEF_PROCESS_MODE.MODE_UNMANNED)
                    {
                        this.State = MainThread.DEF_STATE.S_04_PIN_UNATTENDEDOPERATION;
                        return;
                    }
                    if (CommConst.DEF_PROCESS_MODE.MODE_PIN == mode)
                    {
                        this.State = MainThread.DEF_STATE.S_12_PINAUTH_PINFIXEDOPERATION;
                        return;
                    }
                    this.Error2Main(CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR, 1, CommConst.getErrorCode2ErrorMsgCode(CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR));
                    ReaderLog.Error("UnExpected mode = {0}", new object[] { mode });
                    return;
                }
            }
            else if (trialChance == 0 || 1 <= trialChance)
            {
                this.UpdateDisplay(CommMessage.DisplayID.PINInput, trialChance);
                this.startBuzzerOnTimer(CommConst.BuzzTime.DO);

                if (MainThread.DEF_STATE.S_04_PIN_UNATTENDEDOPERATION != this.State)
                {
                    if (mode == CommConst.DEF_PROCESS_MODE.MODE_UNMANNED)
                    {
                        this.State = MainThread.DEF_STATE.S_04_PIN_UNATTENDEDOPERATION;
                        return;
                    }
                    if (CommConst.DEF_PROCESS_MODE.MODE_PIN == mode)
                    {
                        this.State = MainThread.DEF_STATE.S_12_PINAUTH_PINFIXEDOPERATION;
                        return;
                    }
                    this.Error2Main(CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR, 1, CommConst.getErrorCode2ErrorMsgCode(CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR));
                    ReaderLog.Error("UnExpected mode = {0}", new object[] { mode });
                    return;
                }
            }
            else
            {
                // Reached only for trialChance below -1, for example -2.
                this.Error2Main(CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR, 1, CommConst.getErrorCode2ErrorMsgCode(CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR));
                ReaderLog.Error("UnExpected PinTrialChance = {0}", new object[] { trialChance });
            }
        }

        /// <summary>
        /// Handles an OCR reply from the card camera. On SUCCESS a first reading is stored with
        /// ocrOkCount 1, and a matching reading raises ocrOkCount. A differing reading counts as NG
        /// and becomes the new reading to match. Worked example with ocrOkThreshold 3 and the
        /// readings A, A, B, B, B: the OK counts run 1, 2, then 1 (NG 1), 2, 3, and B is accepted.
        /// Accepted numbers lead to a face picture request; otherwise another OCR is requested or
        /// an NG reason is set.
        /// </summary>
        internal int F0204(in MainThread.DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0204 Execute", Array.Empty<object>());
            // Cleared first because this reply answers the outstanding OCR request; it is set
            // again only where a new request goes out.
            this.mTransactionData.sendGetOcrFlg = false;
            CommMessage commMessage = new CommMessage();
            msgOcrResultMsgRes msgOcrResultMsgRes = default(msgOcrResultMsgRes);
            msg.getMsgBody(ref msgOcrResultMsgRes);
            ReaderLog.Info("body.resultDetail = {0}", new object[] { msgOcrResultMsgRes.resultDetail });
            CommConst.DEF_OCRPROCESS_RES resultDetail = msgOcrResultMsgRes.resultDetail;
            switch (resultDetail)
            {
                case CommConst.DEF_OCRPROCESS_RES.SUCCESS:
                    // A null ocrResult means no reading has been kept yet for this transaction.
                    if (this.mTransactionData.ocrResult == null)
                    {
                        this.mTransactionData.ocrResult = msgOcrResultMsgRes.collationNumber;
                        this.mTransactionData.ocrOkCount = 1;
                        ReaderLog.Debug("mTransactionData.ocrResult = {0}", new object[] { this.mTransactionData.ocrResult });
                    }
                    else if (this.mTransactionData.ocrResult.Equals(msgOcrResultMsgRes.collationNumber))
                    {
                        ReaderLog.Debug("mTransactionData.ocrResult = {0}", new object[] { this.mTransactionData.ocrResult });
                        this.mTransactionData.ocrOkCount++;
                        ReaderLog.Info("ocrOkCount = {0}", new object[] { this.mTransactionData.ocrOkCount });
                    }
                    else
                    {
                        ReaderLog.Debug("mTransactionData.ocrResult = {0}->{1}", new object[]
                        {
                            this.mTransactionData.ocrResult,
                            msgOcrResultMsgRes.collationNumber
                        });
                        this.mTransactionData.ocrNgCount++;
                        ReaderLog.Info("ocrNgCount = {0}", new object[] { this.mTransactionData.ocrNgCount });
                        // The test is strictly greater than: with a threshold of 2, the third
                        // mismatch sets the OCR reason.
                        if (this.mTransactionData.ocrNgCount > this.ocrNgThreshold)
                        {
                            this.mTransactionData.ngReason = TransactionData.NgReasonList.OCR;
                        }
                        // The count restarts at 1, not 0, because the new differing reading itself
                        // counts as the first match.
                        this.mTransactionData.ocrOkCount = 1;
                        ReaderLog.Info("ocrOkCount = {0}", new object[] { this.mTransactionData.ocrOkCount });
                        this.mTransactionData.ocrResult = msgOcrResultMsgRes.collationNumber;
                        ReaderLog.Debug("mTransactionData.ocrResult = {0}", new object[] { this.mTransactionData.ocrResult });
                    }
                    break;
                // ERROR leaves ngReason untouched, so the steps after the switch still run on
                // whatever value it held.
                case CommConst.DEF_OCRPROCESS_RES.ERROR:
                    ReaderLog.Error("OCR実行に失敗", Array.Empty<object>());
                    this.Error2Main(CommConst.DEF_ERROR_CODE.OCR_LIB_ERROR, 2, CommConst.getErrorCode2ErrorMsgCode(CommConst.DEF_ERROR_CODE.OCR_LIB_ERROR));
                    break;
                default:
                    this.mTransactionData.ocrNgCount++;
                    ReaderLog.Info("OCR Retry Count = {0}, Threshold = {1}", new object[] { this.mTransactionData.ocrNgCount, this.ocrNgThreshold });
                    // While retries remain, ngReason is reset to NONE, which also clears any
                    // reason set earlier. With threshold 2, the first two failures retry and the
                    // third picks a reason.
                    if (this.mTransactionData.ocrNgCount <= this.ocrNgThreshold)
                    {
                        this.mTransactionData.ngReason = TransactionData.NgReasonList.NONE;
                        ReaderLog.Info("OCR Retry. ocrNgCount = {0}", new object[] { this.mTransactionData.ocrNgCount });
                    }
                    else
                    {
                        // Once retries run out, the same detail code is examined again to choose a
                        // specific reason; any unlisted detail falls back to OCR.
                        switch (msgOcrResultMsgRes.resultDetail)
                        {
                            case CommConst.DEF_OCRPROCESS_RES.ERROR_LOCATION:
                                ReaderLog.Debug("RESULTDETAIL_RESULTDETAIL_OCR_LINE_EXISTENCE", Array.Empty<object>());
                                this.mTransactionData.ngReason = TransactionData.NgReasonList.CARD_LOCATION;
                                break;
                            case CommConst.DEF_OCRPROCESS_RES.FAILURE_OTHERS:
                                ReaderLog.Debug("RESULTDETAIL_RESULTDETAIL_OCR_CANTID", Array.Empty<object>());
                                this.mTransactionData.ngReason = TransactionData.NgReasonList.CARD_CANT_READ;
                                break;
                            default://RESULTDETAIL_RESULTDETAIL_OCR_UNKNOWN
                                ReaderLog.Debug("RESULTDETAIL_RESULTDETAIL_OCR_UNKNOWN", Array.Empty<object>());
                                this.mTransactionData.ngReason = TransactionData.NgReasonList.OCR;
                                break;
                        }
                    }
                    break;
            }
            if (TransactionData.NgReasonList.NONE == this.mTransactionData.ngReason)
            {
                ReaderLog.Info("OCR OK Count : {0}", new object[] { this.mTransactionData.ocrOkCount });
                // More agreeing readings are needed. With ocrOkThreshold 2, a first reading (count
                // 1) requests another OCR, and a second matching one (count 2) goes on.
                if (this.ocrOkThreshold > this.mTransactionData.ocrOkCount)
                {
                    this.mTransactionData.sendGetOcrFlg = true;
                    CommMessage commMessage2 = new CommMessage();
                    // The header-only message 40001U, sent to the card camera thread, is the same
                    // one used for the retry below.
                    commMessage2.setMsgHead(40001U);
                    ReaderLog.Info("OCR Retry. ocrOkCount = {0}", new object[] { this.mTransactionData.ocrOkCount });
                    this.sendMNCCameraThread(commMessage2);
                }
                else
                {
                    // Both counters are reset before the collation number is checked, so any
                    // further OCR round starts from zero.
                    this.mTransactionData.ocrOkCount = 0;
                    this.mTransactionData.ocrNgCount = 0;
                    // checkOnShikakuB returns true when this collation number is already in
                    // onShikakuBList, meaning it has already been used in this transaction.
                    if (this.checkOnShikakuB(msgOcrResultMsgRes.collationNumber))
                    {
                        // With a threshold of 2, the OCR is repeated at retry counts 0 and 1, and
                        // the third repeat sets ONSHIKAKUB_NG. The error shown is built from the
                        // stored face image result code, not from an OCR code.
                        if (this.mTransactionData.onShikakuBRetryCount >= this.mOnShikakuBretryThreshold)
                        {
                            this.mTransactionData.ngReason = TransactionData.NgReasonList.ONSHIKAKUB_NG;
                            this.ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, CommConst.getGetImageResCode2MessageCode(this.mTransactionData.mGetFaceImageResultCode), this.mTransactionData.mGetFaceImageResultCode, CommConst.DEF_ERROR_SUBTYPE.ON);
                        }
                        else
                        {
                            ReaderLog.Info("onShikakuBRetryCount = {0} retryThreshold = {1} ,", new object[] { this.mTransactionData.onShikakuBRetryCount, this.mOnShikakuBretryThreshold });
                            this.mTransactionData.onShikakuBRetryCount++;
                            this.mTransactionData.sendGetOcrFlg = true;
                            CommMessage commMessage3 = new CommMessage();
                            commMessage3.setMsgHead(40001U);
                            this.sendMNCCameraThread(commMessage3);
                        }
                    }
                    else
                    {
                        ReaderLog.Info("照合番号B生成", Array.Empty<object>());
                        // The number is recorded before the request goes out, so the same number
                        // read again later is caught by checkOnShikakuB.
                        this.mTransactionData.setOnShikakuBList(msgOcrResultMsgRes.collationNumber);
                        msgGetFacePictMsgReq body = default(msgGetFacePictMsgReq);
                        body.collationNumber = msgOcrResultMsgRes.collationNumber;

                        commMessage.setMsgBody(body);
                        // This flag stops F0203 from sending a no-PIN request based on an older
                        // face image result while this picture request is outstanding.
                        this.mTransactionData.sendGetFaceImageFlg = true;
                        this.sendConnectionProcess(commMessage, true);
                    }
                }
            }
            // An NG reason is acted on here only during face auth. Under PIN auth it stays
            // recorded, and F0203 branches on it if face auth is chosen later.
            if (TransactionData.NgReasonList.NONE != this.mTransactionData.ngReason && TransactionData.SelectedAuthMethod.FaceAuth == this.mTransactionData.authMethod)
            {
                this.BranchNgReason(this.mTransactionData.ngReason);
            }
            return 0;
        }

        /// <summary>
        /// Returns whether the given OCR collation number is already in the transaction's
        /// onShikakuBList.
        /// </summary>
        private bool checkOnShikakuB(string ocrRes)
        {
            return this.mTransactionData.onShikakuBList.Contains(ocrRes);
        }
    }
}
