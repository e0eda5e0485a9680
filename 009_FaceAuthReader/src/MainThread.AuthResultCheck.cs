/*
 * Turns smartphone connection result codes into the transaction's auth result, then sends that
 * result to the reader's next screen, buzzer and state. CheckResCode_SP writes
 * mTransactionData.authResult and the trial-chance count, and clears PINAuthResultResFlag for the
 * retry codes. checkOnshiAuthResult reads those same fields. For the success-like results it sets
 * State and the camera and light hardware, then branches by auth type (IC card, or smartphone PIN
 * or biometric) to an error screen or to confirmation. DisplayUsageConfirmation shows one pending
 * confirmation screen per call, clearing the flag it used, and ends at DisplayConsent once nothing
 * else is pending.
 */
using System;
using System.Windows;

using static EvdeLio.CommConst;
using static EvdeLio.CommMessage;
using static EvdeLio.ReaderLog;

using ReaderLog = EvdeLio.ReaderLog;
using CommMessage = EvdeLio.CommMessage;
using Config = EvdeLio.Configure;
using HardwareDriver;
using FaceVerify;

namespace FaceAuthReader
{
    public partial class MainThread : IDisposable
    {
        #region onshi

        // <summary>
        /// スマホ認証結果コード判定
        /// </summary>
        /// <param name="resCode"></param>
        /// <returns></returns>
        private bool CheckResCode_SP(DEF_CONNECTION_RESULT_CODE resCode)
        {
            // errFlg starts true, so every listed case returns true when it reaches the return.
            // Only the default clears it, which tells the caller that a recognised error code was
            // consumed.
            bool errFlg = true;

            switch (resCode)
            {
                // A missing reader becomes READERWRITER_NOT_EXIST. The smartphone branch of
                // checkOnshiAuthResult turns that into ReaderNotConnectError_SP followed by
                // BuzzAndStateForEject.
                case DEF_CONNECTION_RESULT_CODE.SP_READER_NOT_FOUND:
                    mTransactionData.authResult = TransactionData.AuthResultList.READERWRITER_NOT_EXIST;
                    ReaderLog.Info("SP_PinAuthResult = {0}", mTransactionData.authResult);
                    ErrorToMainWindow(LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE024, resCode);
                    break;

                // SP_ERROR and SP_NOT_FOUND share both the result and CODE019. The two unsupported
                // codes below also use CODE019 but keep their own results. In checkOnshiAuthResult
                // all three results end on ReadFailure_SP with state S_14 instead of an eject.
                case DEF_CONNECTION_RESULT_CODE.SP_ERROR:
                case DEF_CONNECTION_RESULT_CODE.SP_NOT_FOUND:     // スマホ認証失敗(原因不明)
                    mTransactionData.authResult = TransactionData.AuthResultList.SP_FAIL_AUTH_ERROR;
                    ReaderLog.Info("SP_PinAuthResult = {0}", mTransactionData.authResult);
                    ErrorToMainWindow(LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE019, resCode);
                    break;

                case DEF_CONNECTION_RESULT_CODE.SP_UNSUPPORTED:     // スマホ認証失敗(スマートフォン固有)
                    mTransactionData.authResult = TransactionData.AuthResultList.SP_FAIL_EXCEPT_SMARTPHONE;
                    ReaderLog.Info("SP_PinAuthResult = {0}", mTransactionData.authResult);
                    ErrorToMainWindow(LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE019, resCode);
                    break;

                case DEF_CONNECTION_RESULT_CODE.SP_UNSUPPORTED_VERSION:     // スマホバージョン差異
                    mTransactionData.authResult = TransactionData.AuthResultList.SP_VERSION_DIFFERENT;
                    ReaderLog.Info("SP_PinAuthResult = {0}", mTransactionData.authResult);
                    ErrorToMainWindow(LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE019, resCode);
                    break;

                // The blocked code stores -1 as the remaining chance. Unlike the one- and
                // two-tries cases, it leaves PINAuthResultResFlag as it was, so
                // checkOnshiAuthResult still goes on into its result switch.
                case DEF_CONNECTION_RESULT_CODE.SP_VERIFICATION_NUMBER_BLOCKED:
                    mTransactionData.authResult = TransactionData.AuthResultList.FAILURE;
                    ReaderLog.Info("SP_PinAuthResult = {0}", mTransactionData.authResult);
                    mTransactionData.SPtrialChance = -1;
                    ErrorToMainWindow(LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE020, resCode);
                    break;

                // SPtrialChance holds the tries left (1 here, 2 in the next case), and both cases
                // report CODE022. Clearing PINAuthResultResFlag makes checkOnshiAuthResult show
                // CertificationNumberAuth and return before it looks at authResult.
                case DEF_CONNECTION_RESULT_CODE.SP_VERIFICATION_NUMBER_1_MORE_TIME:
                    mTransactionData.authResult = TransactionData.AuthResultList.FAILURE;
                    ReaderLog.Info("SP_PinAuthResult = {0}", mTransactionData.authResult);
                    mTransactionData.SPtrialChance = 1;
                    ErrorToMainWindow(LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE022, resCode);
                    mTransactionData.PINAuthResultResFlag = false;
                    break;

                case DEF_CONNECTION_RESULT_CODE.SP_VERIFICATION_NUMBER_2_MORE_TIME:
                    mTransactionData.authResult = TransactionData.AuthResultList.FAILURE;
                    ReaderLog.Info("SP_PinAuthResult = {0}", mTransactionData.authResult);
                    mTransactionData.SPtrialChance = 2;
                    ErrorToMainWindow(LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE022, resCode);
                    mTransactionData.PINAuthResultResFlag = false;
                    break;

                // This code and SP_USER_CERTIFICATE_INVALIDATION below both map to SP_REVOCATION,
                // so both reach the same PhoneCancel_SP screen and eject. Only the message code
                // sent to the main window differs: CODE005 here, CODE023 there.
                case DEF_CONNECTION_RESULT_CODE.SP_EXCLUSIVE_VIOLATION:
                    mTransactionData.authResult = TransactionData.AuthResultList.SP_REVOCATION;
                    ReaderLog.Info("SP_PinAuthResult = {0}", mTransactionData.authResult);
                    ErrorToMainWindow(LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE005, resCode);
                    break;

                case DEF_CONNECTION_RESULT_CODE.CONNECT_ERROR:
                    mTransactionData.authResult = TransactionData.AuthResultList.CONNECT_ERROR;
                    ReaderLog.Info("SP_PinAuthResult = {0}", mTransactionData.authResult);
                    ErrorToMainWindow(LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE010, resCode);
                    break;

                // This is the only listed case with no ErrorToMainWindow call. Its NOEXISTUSERINFO
                // result is in the success group of checkOnshiAuthResult, so State is changed
                // first. The smartphone branch then shows HealthInsuranceCardUnregistered_SP and
                // ejects.
                case DEF_CONNECTION_RESULT_CODE.CREDENTIALS_NOT_EXIST:
                    mTransactionData.authResult = TransactionData.AuthResultList.NOEXISTUSERINFO;
                    ReaderLog.Info("SP_PinAuthResult = {0}", mTransactionData.authResult);
                    break;

                // CANCEL reports the same CODE010 as CONNECT_ERROR and keeps its own result.
                // checkOnshiAuthResult treats the two results alike in both auth-type branches.
                case DEF_CONNECTION_RESULT_CODE.CANCEL:
                    mTransactionData.authResult = TransactionData.AuthResultList.CANCEL;
                    ReaderLog.Info("SP_PinAuthResult = {0}", mTransactionData.authResult);
                    ErrorToMainWindow(LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE010, resCode);
                    break;

                case DEF_CONNECTION_RESULT_CODE.LINK_NOT_EXIST:
                    mTransactionData.authResult = TransactionData.AuthResultList.LINK_NOT_EXIST;
                    ReaderLog.Info("SP_PinAuthResult = {0}", mTransactionData.authResult);
                    ErrorToMainWindow(LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE016, resCode);
                    break;

                // The two information-failure codes keep results of the same name, reported as
                // CODE951 and CODE952. Each later gets its own failure screen and an eject.
                case DEF_CONNECTION_RESULT_CODE.PUBLIC_EXPENSE_INFO_FAILURE:
                    mTransactionData.authResult = TransactionData.AuthResultList.PUBLIC_EXPENSE_INFO_FAILURE;
                    ReaderLog.Info("SP_PinAuthResult = {0}", mTransactionData.authResult);
                    ErrorToMainWindow(LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE951, resCode);
                    break;

                case DEF_CONNECTION_RESULT_CODE.REFERRAL_INFO_FAILURE:
                    mTransactionData.authResult = TransactionData.AuthResultList.REFERRAL_INFO_FAILURE;
                    ReaderLog.Info("SP_PinAuthResult = {0}", mTransactionData.authResult);
                    ErrorToMainWindow(LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE952, resCode);
                    break;

                case DEF_CONNECTION_RESULT_CODE.SP_USER_CERTIFICATE_INVALIDATION:
                    mTransactionData.authResult = TransactionData.AuthResultList.SP_REVOCATION;
                    ReaderLog.Info("SP_PinAuthResult = {0}", mTransactionData.authResult);
                    ErrorToMainWindow(LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE023, resCode);
                    break;

                // Any other code, success included, leaves mTransactionData untouched and sends
                // nothing to the main window. authResult then keeps whatever value it had before
                // this call.
                default:
                    errFlg = false;
                    break;
            }
            return errFlg;
        }

        /// <summary>
        /// PIN有無認証結果確認処理
        /// </summary>
        private void checkOnshiAuthResult()
        {
            ReaderLog.Info("PIN有無認証結果確認処理実行");
            // While this flag is false the result is not acted on yet. CheckResCode_SP clears it
            // for the one- and two-tries-left codes, which leads to the PIN entry screen.
            if (!mTransactionData.PINAuthResultResFlag)
            {
                UpdateDisplay(DisplayID.CertificationNumberAuth);
                return;
            }

            // NOEXISTUSERINFO and NOEXISTUSERINFO_VISUALLY are in this group, so they also change
            // State, stop the cameras and switch the light off. The switch below sends them to the
            // first-registration prompt (card) or an error screen (smartphone), not to
            // DisplayUsageConfirmation.
            if ((mTransactionData.authResult == TransactionData.AuthResultList.SUCCESS) ||
                (mTransactionData.authResult == TransactionData.AuthResultList.SUCCESS_3MONTHS) ||
                (mTransactionData.authResult == TransactionData.AuthResultList.CERTIFICATE_INVALIDATION_CREDENTIALS_VALID) ||
                (mTransactionData.authResult == TransactionData.AuthResultList.INVALID_CREDENTIALS) ||
                (mTransactionData.authResult == TransactionData.AuthResultList.NOEXISTUSERINFO) ||
                (mTransactionData.authResult == TransactionData.AuthResultList.NOEXISTUSERINFO_VISUALLY))
            {
                // In visual mode only State changes, and this method leaves the cameras and light
                // alone. In unattended mode State becomes S_05, then both cameras are stopped and
                // the light is switched off.
                if (DEF_PROCESS_MODE.MODE_VISUALLY == mode)
                {
                    State = DEF_STATE.S_10_SUCCESS_VISUALLYOPERATION;
                }
                else
                {
                    State = DEF_STATE.S_05_SUCCESS_UNATTENDEDOPERATION_AND_PIN;

                    //PIN有カメラOFF
                    stopFaceCamera();
                    stopMncCamera();

                    ReaderLog.Info("[OCR] LightSwitch Off");
                    // LightSwitch(0) returning false is reported through Error2Main, but the
                    // method does not return. The switch below still updates the screen.
                    if (!fAHardwareThread.LightSwitch(0))
                    {
                        Error2Main(DEF_ERROR_CODE.OCR_LED_CONNECTION_ERROR, 2, getErrorCode2ErrorMsgCode(DEF_ERROR_CODE.OCR_LED_CONNECTION_ERROR));
                    }
                }
            }

            // The first four results all go to DisplayUsageConfirmation. Every other result is
            // split by authType. An authType other than icCard, spPIN or spBio falls through the
            // default with no screen change and no log.
            switch (mTransactionData.authResult)
            {
                case TransactionData.AuthResultList.SUCCESS:
                    DisplayUsageConfirmation();
                    break;
                case TransactionData.AuthResultList.SUCCESS_3MONTHS:
                    DisplayUsageConfirmation();
                    break;
                case TransactionData.AuthResultList.CERTIFICATE_INVALIDATION_CREDENTIALS_VALID:
                    DisplayUsageConfirmation();
                    break;
                case TransactionData.AuthResultList.INVALID_CREDENTIALS:
                    DisplayUsageConfirmation();
                    break;
                default:
                    if (TransactionData.AuthType.icCard == mTransactionData.authType)
                    {
                        switch (mTransactionData.authResult)
                        {
                            // For most card errors, BuzzAndStateForEject handles both the buzzer
                            // and the state after the screen update. The card stays on an eject
                            // path rather than returning to authentication.
                            case TransactionData.AuthResultList.REVOCATION:
                                UpdateDisplay(DisplayID.InvalidQualified);
                                BuzzAndStateForEject();
                                break;
                            case TransactionData.AuthResultList.EXPIRED:
                                // The expiry screen takes its text from the configured term
                                // message, passed by in reference like the other explicit-message
                                // screens below.
                                DisplayID dsp = DisplayID.Expired;
                                string disp=Config.DEF_EXPORATION_OF_TERM_MESSAGE_1;
                                UpdateDisplay(dsp, in disp);
                                BuzzAndStateForEject();
                                break;
                            case TransactionData.AuthResultList.NOEXISTUSERINFO:
                            case TransactionData.AuthResultList.NOEXISTUSERINFO_VISUALLY:
                                UpdateDisplay(DisplayID.FirstRegistration);
                                // Unlike the card errors, there is no eject here and only a
                                // 1-second buzzer. State stays at the success state set above,
                                // whose E22 (F0522) takes the answer of the prompt.
                                startBuzzerOnTimer(BuzzTime.DO);
                                break;
                            case TransactionData.AuthResultList.CARD_ERROR:
                                UpdateDisplay(DisplayID.ReadingCardError, Config.DEF_NAVIGATION_ERRMSG_006);
                                BuzzAndStateForEject();
                                break;
                            case TransactionData.AuthResultList.CARD_READING_ERROR:
                                UpdateDisplay(DisplayID.ReadingCardError, Config.DEF_NAVIGATION_ERRMSG_001);
                                BuzzAndStateForEject();
                                break;
                            case TransactionData.AuthResultList.CARD_CANNOT_USE_ERROR:
                                DisplayID dsp_00013 = DisplayID.ReadingCardError;
                                string disp_00013 = mDisplayMessageNavigationCode002;
                                UpdateDisplay(dsp_00013, in disp_00013);
                                BuzzAndStateForEject();
                                break;
                            case TransactionData.AuthResultList.MODE_ERROR:
                                DisplayID dsp_00012 = DisplayID.ModeError;
                                string disp_00012 = mDisplayMessageNavigationCode008;
                                UpdateDisplay(dsp_00012, in disp_00012);
                                BuzzAndStateForEject();
                                break;
                            // bioAuthResultFlg is set and logged before the Forget dialog is
                            // shown, so code reacting to that dialog can see it.
                            case TransactionData.AuthResultList.LINK_NOT_EXIST:
                                mTransactionData.bioAuthResultFlg = true;
                                ReaderLog.Info("bioAuthResultFlg:{0}", mTransactionData.bioAuthResultFlg);
                                UpdateDisplay(DisplayID.Forget);    // PINコードの有無を確認するためのダイアログ表示(リンク未発行)

                                BuzzAndStateForEject();
                                break;
                            case TransactionData.AuthResultList.PUBLIC_EXPENSE_INFO_FAILURE:
                                UpdateDisplay(DisplayID.SelectPublicExpenseInfoFailure);    // 公費情報取得失敗
                                BuzzAndStateForEject();
                                break;
                            case TransactionData.AuthResultList.REFERRAL_INFO_FAILURE:
                                UpdateDisplay(DisplayID.ReferralInformationFailure);    // 紹介状情報取得失敗
                                BuzzAndStateForEject();
                                break;
                            // Connection errors and cancels set the CANCEL buzzer and State
                            // S_06_EJECT directly instead of calling BuzzAndStateForEject. The
                            // card and smartphone branches do this alike.
                            case TransactionData.AuthResultList.CONNECT_ERROR:
                            case TransactionData.AuthResultList.CANCEL:
                                UpdateDisplay(DisplayID.ConnectError);
                                startBuzzerOnTimer(BuzzTime.CANCEL);
                                State = DEF_STATE.S_06_EJECT;
                                break;
                            // An unlisted card result only logs a warning. The screen stays as it
                            // was, and State keeps whatever the success group above set, if
                            // anything.
                            default:
                                ReaderLog.Warn("Unexpected Error AuthResult:{0}", mTransactionData.authResult);
                                break;
                        }
                    }
                    else if ((TransactionData.AuthType.spPIN == mTransactionData.authType) || (TransactionData.AuthType.spBio == mTransactionData.authType))
                    {
                        // The smartphone branch covers both PIN and biometric. Most of its results
                        // come from CheckResCode_SP mapping a connection code.
                        ReaderLog.Info(string.Format("認証結果={0}", mTransactionData.authResult));
                        switch (mTransactionData.authResult)
                        {
                            // Reached from SP_READER_NOT_FOUND in CheckResCode_SP. The reader is
                            // reported missing and the transaction ejects.
                            case TransactionData.AuthResultList.READERWRITER_NOT_EXIST:
                            {
                                UpdateDisplay(DisplayID.ReaderNotConnectError_SP);
                                BuzzAndStateForEject();
                            }
                                break;

                            // Both auth types end on ReadFailure_SP. After the DO buzzer, State
                            // becomes S_14, so the flow goes back to smartphone authentication
                            // instead of ejecting, as in the next two cases.
                            case TransactionData.AuthResultList.SP_FAIL_AUTH_ERROR:
                            {
                                switch (mTransactionData.authType)
                                {
                                    case TransactionData.AuthType.spBio:
                                    {
                                        UpdateDisplay(DisplayID.ReadFailure_SP);    // スマートフォン認証画面への誘導(生体)
                                    }
                                        break;
                                    default:
                                    {
                                        UpdateDisplay(DisplayID.ReadFailure_SP);    // スマートフォン認証画面への誘導(PIN)
                                    }
                                        break;
                                }
                                startBuzzerOnTimer(BuzzTime.DO);
                                State = DEF_STATE.S_14_SMARTPHONE_AUTHENTICATION_BEFORE_DETECT;
                            }
                                break;

                            case TransactionData.AuthResultList.SP_FAIL_EXCEPT_SMARTPHONE:
                            {
                                switch (mTransactionData.authType)
                                {
                                    case TransactionData.AuthType.spBio:
                                    {
                                        UpdateDisplay(DisplayID.ReadFailure_SP);    // スマートフォン認証画面への誘導(生体)
                                    }
                                        break;
                                    default:
                                    {
                                        UpdateDisplay(DisplayID.ReadFailure_SP);    // スマートフォン認証画面への誘導(PIN)
                                    }
                                        break;
                                }
                                startBuzzerOnTimer(BuzzTime.DO);
                                State = DEF_STATE.S_14_SMARTPHONE_AUTHENTICATION_BEFORE_DETECT;
                            }
                                break;

                            // A version mismatch is handled like the other smartphone read
                            // failures: same screen, DO buzzer and return to S_14.
                            case TransactionData.AuthResultList.SP_VERSION_DIFFERENT:
                            {
                                UpdateDisplay(DisplayID.ReadFailure_SP);    // スマートフォン固有認証画面への誘導
                                startBuzzerOnTimer(BuzzTime.DO);
                                State = DEF_STATE.S_14_SMARTPHONE_AUTHENTICATION_BEFORE_DETECT;
                            }
                                break;

                            // Covers both SP_EXCLUSIVE_VIOLATION and
                            // SP_USER_CERTIFICATE_INVALIDATION from CheckResCode_SP.
                            case TransactionData.AuthResultList.SP_REVOCATION:
                            {
                                UpdateDisplay(DisplayID.PhoneCancel_SP);
                                BuzzAndStateForEject();
                            }
                                break;

                            // Same handling as the card CONNECT_ERROR, except that the smartphone
                            // variant of the connect-error screen is shown.
                            case TransactionData.AuthResultList.CONNECT_ERROR:
                            {
                                UpdateDisplay(DisplayID.ConnectError_SP);
                                startBuzzerOnTimer(BuzzTime.CANCEL);
                                State = DEF_STATE.S_06_EJECT;
                            }
                                break;

                            // Unlike the card path, which offers first registration, a smartphone
                            // with no user information gets the unregistered screen and an eject.
                            // This happens after the success group has already changed State and,
                            // in unattended mode, stopped the cameras.
                            case TransactionData.AuthResultList.NOEXISTUSERINFO:
                            {
                                UpdateDisplay(DisplayID.HealthInsuranceCardUnregistered_SP);
                                BuzzAndStateForEject();
                            }
                                break;

                            case TransactionData.AuthResultList.CANCEL:
                            {
                                UpdateDisplay(DisplayID.ConnectError_SP);
                                startBuzzerOnTimer(BuzzTime.CANCEL);
                                State = DEF_STATE.S_06_EJECT;
                            }
                                break;

                            // A missing link on a smartphone shows InvalidQualified_SP and ejects.
                            // The card path shows the Forget dialog and sets bioAuthResultFlg
                            // instead.
                            case TransactionData.AuthResultList.LINK_NOT_EXIST:
                            {
                                UpdateDisplay(DisplayID.InvalidQualified_SP);
                                BuzzAndStateForEject();
                            }
                                break;

                            case TransactionData.AuthResultList.PUBLIC_EXPENSE_INFO_FAILURE:
                            {
                                UpdateDisplay(DisplayID.PublicExpenseInformationFalure_SP);
                                BuzzAndStateForEject();
                            }
                                break;

                            case TransactionData.AuthResultList.REFERRAL_INFO_FAILURE:
                            {
                                UpdateDisplay(DisplayID.ReferralInformationFailure_SP);
                                BuzzAndStateForEject();
                            }
                                break;

                            // Any other smartphone result, FAILURE included, only logs a warning.
                            // The screen and state are left unchanged.
                            default:
                                ReaderLog.Warn("Unexpected Error AuthResult:{0}", mTransactionData.authResult);
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 利用確認表示処理
        /// </summary>
        private void DisplayUsageConfirmation()
        {
            // The checks below run in a fixed priority: the diseases selection first, then public
            // expense information, then the certificate-invalidation and three-month screens, and
            // finally consent. Each call shows exactly one screen.
            ReaderLog.Info(string.Format("利用確認表示処理 diseasesDispFlg:{0}, publicExpenseInfoDispFlg:{1}, ", mTransactionData.diseasesDispFlg, mTransactionData.publicExpenseInfoDispFlg) +
                           string.Format("authResult:{0}", mTransactionData.authResult));
            if (mTransactionData.diseasesDispFlg)
            {
                UpdateDisplay(DisplayID.SelectProvision, "", mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP);
                // The flag is cleared after showing, so the next call moves on. For example, with
                // both flags true, the first call shows SelectProvision, the second the public
                // expense screen, and the third the result screen or consent.
                mTransactionData.diseasesDispFlg = false;
                startBuzzerOnTimer(BuzzTime.DO);

                // consentConfirmationFlg is set only by these two flag-driven screens. The
                // result-specific screens below leave it untouched.
                mTransactionData.consentConfirmationFlg = true;
            }
            else if (mTransactionData.publicExpenseInfoDispFlg)
            {
                // The entry count picks the screen. With 0 entries, SelectPublicExpenseInfo is
                // shown with no list. With 1, PublicExpenseInformationList1 is shown, and with 2
                // or more, PublicExpenseInformationList2; each of these is passed the list itself.
                int i = mTransactionData.MedicalExpenseSubsidyListInfo.Count;
                if (i == 0)
                {
                    UpdateDisplay(DisplayID.SelectPublicExpenseInfo, "", mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP);
                }
                else if (i == 1)
                {
                    UpdateDisplay(DisplayID.PublicExpenseInformationList1, "", mTransactionData.userName, null, false, null, mTransactionData.MedicalExpenseSubsidyListInfo, false, mTransactionData.isAuthtypeSP);
                }
                else if (i >= 2)
                {
                    UpdateDisplay(DisplayID.PublicExpenseInformationList2, "", mTransactionData.userName, null, false, null, mTransactionData.MedicalExpenseSubsidyListInfo, false, mTransactionData.isAuthtypeSP);
                }
                // The buzzer, the flag clear and the consent flag apply whichever of the three
                // list screens was chosen.
                startBuzzerOnTimer(BuzzTime.DO);
                mTransactionData.publicExpenseInfoDispFlg = false;
                mTransactionData.consentConfirmationFlg = true;
            }
            else if (mTransactionData.authResult == TransactionData.AuthResultList.CERTIFICATE_INVALIDATION_CREDENTIALS_VALID)
            {
                // This branch and the three-month one below clear no flag. Once the flags are
                // spent, every later call for these results shows the same screen again rather
                // than reaching DisplayConsent.
                UpdateDisplay(DisplayID.CertificateInvalidation_CredenialsValid, "", mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP);
                startBuzzerOnTimer(BuzzTime.DO);
            }
            else if (mTransactionData.authResult == TransactionData.AuthResultList.SUCCESS_3MONTHS)
            {
                // SUCCESS_3MONTHS gets the Update screen with the DO buzzer, using the same user
                // name and smartphone flag as the other screens.
                UpdateDisplay(DisplayID.Update, "", mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP);
                startBuzzerOnTimer(BuzzTime.DO);
            }
            else
            {
                // Only SUCCESS and INVALID_CREDENTIALS reach consent directly, once both display
                // flags are false. The other two success results are caught by the branches above.
                DisplayConsent();
            }
        }
        #endregion
    }
}
