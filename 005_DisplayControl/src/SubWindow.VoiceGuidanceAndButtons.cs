/*
 * Picks a voice clip for each screen the window shows, replays a lost-item reminder, and tracks
 * whether buttons are being used by touch or by the ten-key pad. PlayVoiceGuidanceReaderButton
 * handles the standby and staff-call screens itself and passes every other screen ID to
 * PlayVoiceGuidance. That method's switch builds a sound key from the screen ID, the spAuthFlg
 * flag, the extra message text and, on some list screens, which navigation buttons are visible.
 * The Forget case seeds ringingBuzzerWaitTime, which BuzzerRinging counts down on each call and
 * uses to replay the reminder while the Forget tab stays selected. Reflection helpers read WPF's
 * internal routed-event handler store so a handler can be moved to the front of an element's list,
 * or buttons that already carry handlers can be found; the mouse and click handlers update
 * isTouchInputActive unless ten-key input is active.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using EvdeLio;
using LibSPMonitor;
using HardwareDriver;
using System.Windows.Media.Effects;


namespace DisplayControl
{
    /// <summary>
    /// SubWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SubWindow : System.Windows.Window, ISubWindow
    {
        /// <summary>
        /// ボイスガイダンス再生
        /// </summary>
        /// <param name="displayID">画面ID</param>
        /// <param name="spAuthFlg">本人認証フラグ</param>
        /// <param name="message">音声ガイダンス付加情報</param>
        private void PlayVoiceGuidance(EvdeLio.CommMessage.DisplayID displayID, bool spAuthFlg, string message)
        {
            EvdeLio.ReaderLog.Debug("execute.");
            EvdeLio.ReaderLog.Debug($"PlayVoiceDisplayID = {displayID}");

            // Every call in this switch passes false as PlaySoundAns's second argument, so cases
            // differ only in the key chosen. A screen ID with no case falls to default, which
            // stops all playback rather than leaving the previous screen's clip running.
            switch (displayID)
            {
                // mVoiceGuidanceFlg is read before SetVoiceGuidanceToggleStatus(false) runs, so
                // the return-to-standby clip depends on the toggle state from before standby. The
                // toggle is then set off whether or not a clip played.
                case EvdeLio.CommMessage.DisplayID.StandBy:
                    //スタンバイに戻ったときのみボイスガイダンス再生
                    if (mVoiceGuidanceFlg == true)
                    {
                        soundController.PlaySoundAns("standby_return", false);
                    }
                    SetVoiceGuidanceToggleStatus(false);
                    break;
                case EvdeLio.CommMessage.DisplayID.SelectAuth:
                    soundController.PlaySoundAns("selectAuth", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.FacePreview:
                    soundController.PlaySoundAns("facePreview", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.PINInput:
                    // IsNullOrEmpty treats null and "" alike: either plays pinInput1. Any other
                    // text, even a single space, plays pinInput2.
                    if(string.IsNullOrEmpty(message))
                    {
                        soundController.PlaySoundAns("pinInput1", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("pinInput2", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.PINFinalInput:
                    soundController.PlaySoundAns("pinfinalInput", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.Consent_Pharm:
                    // Here and in the many cases that follow, spAuthFlg == true selects the key
                    // ending in "SP" and false selects the plain key. Both keys belong to the same
                    // screen.
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("consentPharmSP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("consentPharm", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.Consent_Health:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("consentHealthSP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("consentHealth", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.Update:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("updateSP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("update", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.ConfirmComplete:
                    soundController.PlaySoundAns("confirmComplete", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.SelectProvision:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("selectProvisionSP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("selectProvision", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.Expired:
                    soundController.PlaySoundAns("expired1", false);
                    break;   
                case EvdeLio.CommMessage.DisplayID.PINLocked:
                    soundController.PlaySoundAns("pinLocked", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.FaceAuthNgRetry:
                    // The clip depends first on the view model's PasscodeUsageFlg and then on an
                    // exact match of the message text. The two branches map the same configured
                    // messages to different keys: for example, DEF_FACE_AUTH_PIN_CLOSE_MESSAGE
                    // plays faceauthNg4 when the passcode flag is set and faceauthNg2 when it is
                    // not.
                    if (_viewModel.PasscodeUsageFlg)
                    {
                        // With the passcode flag set, an empty message plays faceauthNg3. A null
                        // message does not equal "" and falls to the final else, so it plays
                        // nothing.
                        if (message == "")
                        {
                            soundController.PlaySoundAns("faceauthNg3", false);
                        }
                        else if (message == EvdeLio.Configure.DEF_FACE_AUTH_PIN_CLOSE_MESSAGE)
                        {
                            soundController.PlaySoundAns("faceauthNg4", false);
                        }
                        else if (message == EvdeLio.Configure.DEF_FACE_AUTH_NG_MESSAGE2)
                        {
                            soundController.PlaySoundAns("faceauthNg5", false);
                        }
                        else
                        {
                            // This break leaves the whole switch with no sound, just as the outer
                            // break at the end of the case would. An unrecognised message
                            // therefore keeps silent rather than playing a default clip.
                            break;
                        }
                    }
                    else
                    {
                        // Without the passcode flag, only the three listed configured messages
                        // produce a sound. An empty or null message matches none of them and plays
                        // nothing.
                        if (message == EvdeLio.Configure.DEF_FACE_AUTH_NG_MESSAGE)
                        {
                            soundController.PlaySoundAns("faceauthNg1", false);
                        }
                        else if (message == EvdeLio.Configure.DEF_FACE_AUTH_PIN_CLOSE_MESSAGE)
                        {
                            soundController.PlaySoundAns("faceauthNg2", false);
                        }
                        else if (message == EvdeLio.Configure.DEF_FACE_AUTH_NG_MESSAGE2)
                        {
                            soundController.PlaySoundAns("faceauthngRetry", false);
                        }
                        else
                        {
                            break;
                        }
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.Forget:
                    soundController.PlaySoundAns("forget", false);
                    // Playing the reminder also loads the countdown that BuzzerRinging reduces on
                    // later calls. The wait equals the clip's duration plus the configured
                    // reminder interval, so the next replay cannot start until the first playback
                    // plus that gap has elapsed.
                    ringingBuzzerWaitTime = SettingWaitTime("forget");
                    break;
                case EvdeLio.CommMessage.DisplayID.ConfirmError:
                    soundController.PlaySoundAns("confirmError", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.Cancellation:
                    soundController.PlaySoundAns("cancellation", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.FirstRegistration:
                    soundController.PlaySoundAns("firstRegistration", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.HealthInsuranceCardRegistration:
                    soundController.PlaySoundAns("healthinsurancecardRegistration", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.HealthInsuranceCardRegistComplete:
                    soundController.PlaySoundAns("healthinsurancecardregistComplete", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.HealthInsuranceCardRegistError:
                    soundController.PlaySoundAns("haelthinsurancecardregistError", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.RegistEnd:
                    soundController.PlaySoundAns("registEnd", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.OCRError:
                    soundController.PlaySoundAns("ocrError", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.NoOperation:
                    soundController.PlaySoundAns("error", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.ReadingCardError:
                    // The three configured navigation messages are compared by exact string
                    // equality. Only those three texts produce a clip; anything else just writes
                    // the "no link number" log line.
                    string errmsg1 = EvdeLio.Configure.DEF_NAVIGATION_ERRMSG_001;
                    string errmsg3 = EvdeLio.Configure.DEF_NAVIGATION_ERRMSG_002;
                    string errmsg5 = EvdeLio.Configure.DEF_NAVIGATION_ERRMSG_006;
                    // Each real line break in the message is turned into the two characters
                    // backslash and n before comparison, so the match is made against that escaped
                    // form. For example, "A\nB" with a real newline becomes the five-character
                    // text A, backslash, n, B.
                    message = message.Replace("\n", "\\n");
                    // The order of the tests decides which clip plays if two configured messages
                    // ever hold the same text. errmsg1 wins first, then errmsg5, then errmsg3.
                    // Each match also writes its own Info log line before playing.
                    if (message == errmsg1)
                    {
                        EvdeLio.ReaderLog.Info("紐づけ番号={P2-3}");
                        soundController.PlaySoundAns("readingcardError3", false);
                    }
                    else if (message == errmsg5)
                    {
                        EvdeLio.ReaderLog.Info("紐づけ番号={P2-1}");
                        soundController.PlaySoundAns("readingcardError2", false);
                    }
                    else if (message == errmsg3)
                    {
                        EvdeLio.ReaderLog.Info("紐づけ番号={1-2}");
                        soundController.PlaySoundAns("readingcardError1", false);
                    }
                    else
                    {
                        EvdeLio.ReaderLog.Info("紐づけ番号なし");
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.ModeError:
                    soundController.PlaySoundAns("modeError", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.CheckingQualifications:
                    // While qualifications are being checked, every sound is stopped instead of a
                    // clip being played. Nothing from the previous screen carries over during the
                    // wait.
                    soundController.StopAll();
                    break;
                case EvdeLio.CommMessage.DisplayID.InvalidQualified:
                    soundController.PlaySoundAns("invalidQualified", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.HealthInsuranceCardRegistAccept:
                    soundController.PlaySoundAns("healthinsurancecardregistAccept", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.OnShikakuBError:
                    soundController.PlaySoundAns("onshikakubError", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.InsurerInquiry:
                // Both insurer-inquiry screen IDs fall through to the same case and play one
                // shared clip.
                case EvdeLio.CommMessage.DisplayID.InsurerInquiryNWS:
                    soundController.PlaySoundAns("insurerinquiry", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.MNPMaintenance:
                    soundController.PlaySoundAns("mnpMaintenance", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.Consent_Diagnosis:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("consentDiagnosisSP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("consentDiagnosis", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.SelectIssuanceForm:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("selectissuanceFormSP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("selectissuanceForm", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.SelectKindOfPrescription:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("selectkindofPrescriptionSP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("selectkindofPrescription", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.SelectPrescription:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("selectPrescriptionSP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("selectPrescription", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.IndividualSelectionPrescription:
                    // The clip follows the buttons the screen currently shows, so this call must
                    // come after their Visibility has been set. If both buttons are visible, the
                    // Next button wins and the "1" clip plays. If neither is visible, no sound
                    // plays.
                    if (Prescription_NextButton.Visibility == Visibility.Visible)
                    {
                        if (spAuthFlg == true)
                        {
                            soundController.PlaySoundAns("individualselectionPrescription1SP", false);
                        }
                        else
                        {
                            soundController.PlaySoundAns("individualselectionPrescription1", false);
                        }
                    }
                    else if(Prescription_SelectCompleteButton.Visibility == Visibility.Visible)
                    {
                        if (spAuthFlg == true)
                        {
                            soundController.PlaySoundAns("individualselectionPrescription2SP", false);
                        }
                        else
                        {
                            soundController.PlaySoundAns("individualselectionPrescription2", false);
                        }
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.PrescriptionExpired:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("prescriptionExpiredSP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("prescriptionExpired", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.ConfirmComplete_PrescriptionSelected:
                    soundController.PlaySoundAns("confirmcompleteprescriptionSelected", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.ConfirmComplete_PrescriptionNoExist:
                    soundController.PlaySoundAns("confirmcompleteprescriptionnoExist", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.Consent_Operation:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("consentOperationSP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("consentOperation", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.RefillNoSupported:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("refillnoSupportedSP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("refillnoSupported", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.SubmissionSelection:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("submissionSelectionSP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("submissionSelection", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.SelectPublicExpenseInfo:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("selectpublicexpenseInfoSP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("selectpublicexpensInfo", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.SelectPublicExpenseInfoFailure:
                    soundController.PlaySoundAns("selectpublicexpenseinfoFailure", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.ConnectError:
                    soundController.PlaySoundAns("connectError", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.Consent_Inclusive:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("consentInclusiveSP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("consentInclusive", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.Consent_Inheritance:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("consentInheritanceSP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("consentInheritance", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.ConsentInformation_Confirmation:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("consentinformationConfirmationSP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("consentinformationConfirmation", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.CertificateInvalidation_CredenialsValid:
                    soundController.PlaySoundAns("certificateinvalidationCredenialsvalid", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.SelectionReferral:
                    // Four combinations of Next/SelectComplete with the Back button pick clips 1
                    // to 4. For example, Next visible with Back collapsed plays
                    // selectionReferral1, and SelectComplete visible with Back visible plays
                    // selectionReferral2. A Back button that is Hidden rather than Collapsed
                    // matches no test.
                    if (Referral_NextButton.Visibility == Visibility.Visible && Referral_BackButton.Visibility == Visibility.Collapsed)
                    {
                        if (spAuthFlg == true)
                        {
                            soundController.PlaySoundAns("selectionReferral1SP", false);
                        }
                        else
                        {
                            soundController.PlaySoundAns("selectionReferral1", false);
                        }
                    }
                    else if (Referral_SelectCompleteButton.Visibility == Visibility.Visible && Referral_BackButton.Visibility == Visibility.Visible)
                    {
                        if (spAuthFlg == true)
                        {
                            soundController.PlaySoundAns("selectionReferral2SP", false);
                        }
                        else
                        {
                            soundController.PlaySoundAns("selectionReferral2", false);
                        }
                    }
                    else if (Referral_NextButton.Visibility == Visibility.Visible && Referral_BackButton.Visibility == Visibility.Visible)
                    {
                        if (spAuthFlg == true)
                        {
                            soundController.PlaySoundAns("selectionReferral3SP", false);
                        }
                        else
                        {
                            soundController.PlaySoundAns("selectionReferral3", false);
                        }
                    }
                    else if (Referral_SelectCompleteButton.Visibility == Visibility.Visible && Referral_BackButton.Visibility == Visibility.Collapsed)
                    {
                        if (spAuthFlg == true)
                        {
                            soundController.PlaySoundAns("selectionReferral4SP", false);
                        }
                        else
                        {
                            soundController.PlaySoundAns("selectionReferral4", false);
                        }
                    }
                    else
                    {
                        // When no visibility combination matches, this break leaves the switch and
                        // no clip plays.
                        break;
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.ReferralInformationFailure:
                    soundController.PlaySoundAns("referralinformationFailure", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.Consent_OperationInformations:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("consentoperationInfomationsSP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("consentoperationInfomations", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.Consent_DiagnosisInformations:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("consentdiagnosisInformationsSP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("consentdiagnosisInformations", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.PhoneCancel_SP:
                    soundController.PlaySoundAns("SPcancel", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.PublicExpenseInformationList1:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("publicexpenseinformationList1SP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("publicexpenseinformationList1", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.PublicExpenseInformationList2:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("publicexpenseinformationList2SP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("publicexpenseinformationList2", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.PublicExpenseInformationConfirmation:
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("publicexpenseinformationConfirmationSP", false);
                    }
                    else
                    {
                        soundController.PlaySoundAns("publicexpenseinformationConfirmation", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.PublicExpenseInformationSelect:
                    // The clip numbers are assigned differently here than on the referral screen.
                    // Clip 1 is Next with Back visible and clip 3 is Next with Back collapsed, so
                    // changes to one screen's mapping cannot be copied blindly to the other. No
                    // match means no sound.
                    if (Subsidy_NextButton.Visibility == Visibility.Visible && Subsidy_BackButton.Visibility == Visibility.Visible)
                    {
                        if (spAuthFlg == true)
                        {
                            soundController.PlaySoundAns("publicexpenseinformationSelect1SP", false);
                        }
                        else
                        {
                            soundController.PlaySoundAns("publicexpenseinformationSelect1", false);
                        }
                    }
                    else if (Subsidy_SelectCompleteButton.Visibility == Visibility.Visible && Subsidy_BackButton.Visibility == Visibility.Visible)
                    {
                        if (spAuthFlg == true)
                        {
                            soundController.PlaySoundAns("publicexpenseinformationSelect2SP", false);
                        }
                        else
                        {
                            soundController.PlaySoundAns("publicexpenseinformationSelect2", false);
                        }
                    }
                    else if (Subsidy_NextButton.Visibility == Visibility.Visible && Subsidy_BackButton.Visibility == Visibility.Collapsed)
                    {
                        if (spAuthFlg == true)
                        {
                            soundController.PlaySoundAns("publicexpenseinformationSelect3SP", false);
                        }
                        else
                        {
                            soundController.PlaySoundAns("publicexpenseinformationSelect3", false);
                        }
                    }
                    else if (Subsidy_SelectCompleteButton.Visibility == Visibility.Visible && Subsidy_BackButton.Visibility == Visibility.Collapsed)
                    {
                        if (spAuthFlg == true)
                        {
                            soundController.PlaySoundAns("publicexpenseinformationSelect4SP", false);
                        }
                        else
                        {
                            soundController.PlaySoundAns("publicexpenseinformationSelect4", false);
                        }
                    }
                    else
                    {
                        break;
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.ConfirmComplete_SP:
                    soundController.PlaySoundAns("confirmCompleteSP", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.ConfirmationCompletePrescriptionSelected_SP:
                    soundController.PlaySoundAns("confirmationcompleteprescriptionSelectedSP", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.ConfirmationCompleteNoPrescription_SP:
                    soundController.PlaySoundAns("confirmationcompletenoPrescriptionSP", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.InvalidQualified_SP:
                    soundController.PlaySoundAns("invalidQualifiedSP", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.PhoneTimeout_SP:
                    soundController.PlaySoundAns("SPtimeout", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.PhoneDetect_SP:
                    soundController.PlaySoundAns("phoneDetectSP", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.HealthInsuranceCardUnregistered_SP:
                    soundController.PlaySoundAns("healthinsurancecardUnregisteredSP", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.ExpirationOfTerm_SP:
                    soundController.PlaySoundAns("expirationOftermSP", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.ConnectError_SP:
                    soundController.PlaySoundAns("connectErrorSP", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.PublicExpenseInformationFalure_SP:
                    soundController.PlaySoundAns("publicexpenseinfoFailureSP", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.ReferralInformationFailure_SP:
                    soundController.PlaySoundAns("referralinformationFailureSP", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.PhoneSelect_SP:
                    soundController.PlaySoundAns("phoneSelectSP", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.ReaderNotConnectError_SP:
                    soundController.PlaySoundAns("readernotconnectErrorSP", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.iPhoneGuide_SP:
                    soundController.PlaySoundAns("iphoneGuidSP", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.PasswordAuth_SP:
                    soundController.PlaySoundAns("passwordAuthSP", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.AndroidGuide_SP:
                    soundController.PlaySoundAns("androidGuidSP", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.PasswordError_SP:
                    soundController.PlaySoundAns("passwordErrorSp", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.ReadFailure_SP:
                    soundController.PlaySoundAns("readerFailureSP", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.PasswordLock_SP:
                    soundController.PlaySoundAns("passwordlockSP", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.StaffVisualGuide:
                    soundController.PlaySoundAns("staffvisualGuide", false);
                    break;
                case EvdeLio.CommMessage.DisplayID.CallStaff:
                    // Both conditions must hold before a spoken guidance variant is used: the
                    // guidance toggle must be on and the guide volume must not equal its
                    // configured mute value. Otherwise the else branch plays callStaffSound and
                    // ignores spAuthFlg.
                    if (mVoiceGuidanceFlg == true && EvdeLio.Configure.DEF_SOUND_VOLUME_GUIDE != EvdeLio.Configure.DEF_SOUND_VOLUME_GUIDE_MUTE)
                    {
                        // If the staff-call volume is not muted, the key containing "Sound" plus
                        // guidance is used; if it is muted, the plain callStaff key is used. For
                        // example, with the toggle on, the guide unmuted, the staff-call volume
                        // muted and spAuthFlg true, callStaffSP plays.
                        if (EvdeLio.Configure.DEF_SOUND_VOLUME_CALL_STAFF != EvdeLio.Configure.DEF_SOUND_VOLUME_CALL_STAFF_MUTE)
                        {
                            if (spAuthFlg == true)
                            {
                                soundController.PlaySoundAns("callStaffSoundSPGuidance", false);
                            }
                            else
                            {
                                soundController.PlaySoundAns("callStaffSoundGuidance", false);
                            }
                        }
                        else
                        {
                            if (spAuthFlg == true)
                            {
                                soundController.PlaySoundAns("callStaffSP", false);
                            }
                            else
                            {
                                soundController.PlaySoundAns("callStaff", false);
                            }                            
                        }
                    }
                    else
                    {
                        soundController.PlaySoundAns("callStaffSound", false);
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.ScreenAfterSelectMynumber:
                    soundController.PlaySoundAns("screennafterelectMynumber", false);
                    break;
                default:
                    // Any screen ID without its own case stops all playback. Adding a new screen
                    // therefore needs a case here, or it stays silent.
                    soundController.StopAll();
                    break;
            }
        }
        /// <summary>
        /// Entry point for guidance that overrides two screens. Standby and staff-call get their
        /// own keys here; every other ID, including StandBy's toggle reset, is delegated unchanged
        /// to PlayVoiceGuidance. Because StandBy and CallStaff are handled here,
        /// PlayVoiceGuidance's own StandBy and CallStaff branches are not reached through this
        /// method.
        /// </summary>
        private void PlayVoiceGuidanceReaderButton(EvdeLio.CommMessage.DisplayID displayID, bool spAuthFlg, string message)
        {
            switch (displayID)
            {
                case EvdeLio.CommMessage.DisplayID.StandBy:
                    // The standby clip is one of four keys chosen by two flags. SPUsageFlg picks
                    // the plain or "card" variant, and GetComportAvailable picks whether the
                    // "TenKey" suffix is added. For example, SPUsageFlg false with a serial port
                    // available plays standby_card_TenKey. Unlike PlayVoiceGuidance, this path
                    // does not check mVoiceGuidanceFlg or reset the toggle.
                    if (_viewModel.SPUsageFlg == true)
                    {
                        if (HardwareDriver.HardwareDriver.Instance.GetComportAvailable() == true)
                        {
                            soundController.PlaySoundAns("standby_TenKey", false);
                        }
                        else
                        {
                            soundController.PlaySoundAns("standby", false);
                        }
                    }
                    else
                    {
                        if (HardwareDriver.HardwareDriver.Instance.GetComportAvailable() == true)
                        {
                            soundController.PlaySoundAns("standby_card_TenKey", false);
                        }
                        else
                        {
                            soundController.PlaySoundAns("standby_card", false);
                        }
                    }
                    break;
                case EvdeLio.CommMessage.DisplayID.CallStaff:
                    // The staff-call clip here depends only on spAuthFlg. None of the
                    // guidance-toggle or volume checks made in PlayVoiceGuidance's CallStaff case
                    // apply.
                    if (spAuthFlg == true)
                    {
                        soundController.PlaySoundAns("callStaffSP", false);

                    }
                    else
                    {
                        soundController.PlaySoundAns("callStaff", false);
                    }
                    break;
                default:
                    // All remaining screens go through the full mapping, with the same three
                    // arguments passed on unchanged.
                    PlayVoiceGuidance(displayID, spAuthFlg, message);
                    break;
            }
        }

        /// <summary>
        /// Property that exposes adminWindowUserControl, readable and writable from outside.
        /// </summary>
        public AdminWindowUserControl AdminWindowControl
        {
            get { return adminWindowUserControl; }
            set { adminWindowUserControl = value; }
        }

        #region 画面Zオーダー変更
        /// <summary>
        /// 画面Zオーダー変更
        /// </summary>
        /// <param name="element">Window</param>
        /// <param name="zIndex">Zオーダー</param>
        private void ChangeZIndex(UIElement element, int zIndex)
        {
            // Sets the Panel.ZIndex attached property. Among children of the same Panel, a higher
            // value is drawn above a lower one, so this changes stacking only when the element
            // sits directly inside a Panel.
            Panel.SetZIndex(element, zIndex);
        }
        #endregion

        /// <summary>
        /// 忘れ物通知呼び鈴の再生
        /// </summary>
        /// <param name="buzzerInterval">処理時間</param>
        internal void BuzzerRinging(int buzzerInterval)
        {
            EvdeLio.ReaderLog.Info("BuzzerRinging execute.");
            // Each call subtracts the elapsed interval from the countdown set by SettingWaitTime.
            // For example, a wait of 5000 called with 1000 returns early four times, and the fifth
            // call brings it to 0 and goes on to the checks below.
            ringingBuzzerWaitTime -= buzzerInterval;

            if(ringingBuzzerWaitTime > 0)
            {
                EvdeLio.ReaderLog.Info("ringingBuzzerWaitTime is not 0");
                return;
            }

            var key = "forget";
            // The tab's SelectedIndex is compared with the Forget enum value cast to int, so this
            // test relies on the tab order matching the DisplayID numbering. Leaving the screen
            // stops the reminder, and the countdown stays at or below zero.
            if(tab.SelectedIndex != (int)EvdeLio.CommMessage.DisplayID.Forget)
            {
                soundController.Stop(key);
                EvdeLio.ReaderLog.Info("Stop Sound and Return.");
                return;
            }

            // A replay starts only once the previous playback has stopped. The countdown is then
            // reset to clip duration plus the interval.
            if(soundController.getSoundStatus(key) == SoundController.SOUND_CODE_STOPPED)
            {
                EvdeLio.ReaderLog.Info("PlaySound");
                soundController.PlaySoundAns(key, false);
                ringingBuzzerWaitTime = SettingWaitTime(key);
            }
            else
            {
                // While the clip is still playing the countdown is not reset. It stays at or below
                // zero, so the next call checks the playback status again straight away.
                EvdeLio.ReaderLog.Info("Not PlaySound");
            }
        }

        /// <summary>
        /// 処理系の再生処理
        /// </summary>
        /// <param name="soundkey">soundkey</param>
        /// <returns>wait時間</returns>
        private int SettingWaitTime(string soundkey)
        {
            // The duration is cast to int before the configured interval is added, so any fraction
            // is truncated toward zero. For example, a duration of 3200.7 and an interval of 2000
            // give 5200, in whatever unit GetSoundDuration reports.
            return (int)soundController.GetSoundDuration(soundkey) + EvdeLio.Configure.DEF_FORGET_RINGING_WAIT_TIMER;
        }

        #region ボタンON/OFF処理

        /// <summary>
        /// Reorders the element's MouseEnter handlers so newHandler is registered first. It reads
        /// the current handlers, removes them all, adds newHandler, then adds the others back in
        /// their original order. If the reflection lookup yields nothing, only newHandler is added.
        /// </summary>
        static void InsertMouseEnterHandlerFirst(UIElement element, System.Windows.Input.MouseEventHandler newHandler)
        {
            // 既存の MouseEnter ハンドラを取得
            var handlers = GetRoutedEventHandlers(element, UIElement.MouseEnterEvent);

            // 一旦削除
            foreach (var handler in handlers)
            {
                element.RemoveHandler(UIElement.MouseEnterEvent, handler.Handler);
            }

            // 最初に実行させたいハンドラを追加
            element.AddHandler(UIElement.MouseEnterEvent, newHandler);

            // 元のハンドラを再登録
            foreach (var handler in handlers)
            {
                // Delegate equality compares target and method. A copy of newHandler that was
                // already registered is therefore not added a second time, and newHandler appears
                // once, at the front.
                if (!Equals(handler.Handler, newHandler))
                    element.AddHandler(UIElement.MouseEnterEvent, handler.Handler);
            }
        }
        /// <summary>
        /// Same reordering as the MouseEnter version, applied to MouseLeave. newHandler runs before
        /// the handlers that were already attached.
        /// </summary>
        static void InsertMouseLeaveHandlerFirst(UIElement element, System.Windows.Input.MouseEventHandler newHandler)
        {
            // 既存の MouseLeave ハンドラを取得
            var handlers = GetRoutedEventHandlers(element, UIElement.MouseLeaveEvent);

            // 一旦削除
            foreach (var handler in handlers)
            {
                element.RemoveHandler(UIElement.MouseLeaveEvent, handler.Handler);
            }

            // 最初に実行させたいハンドラを追加
            element.AddHandler(UIElement.MouseLeaveEvent, newHandler);

            // 元のハンドラを再登録
            foreach (var handler in handlers)
            {
                if (!Equals(handler.Handler, newHandler))
                    element.AddHandler(UIElement.MouseLeaveEvent, handler.Handler);
            }
        }

        /// <summary>
        /// Same reordering for Button.ClickEvent, so newHandler runs before the existing click
        /// handlers.
        /// </summary>
        static void InsertClickHandlerFirst(UIElement element, System.Windows.RoutedEventHandler newHandler)
        {
            // 既存の Click ハンドラを取得
            var handlers = GetRoutedEventHandlers(element, Button.ClickEvent);

            // 一旦削除
            foreach (var handler in handlers)
            {
                element.RemoveHandler(Button.ClickEvent, handler.Handler);
            }

            // 最初に実行させたいハンドラを追加
            element.AddHandler(Button.ClickEvent, newHandler);

            // 元のハンドラを再登録
            foreach (var handler in handlers)
            {
                if (!Equals(handler.Handler, newHandler))
                    element.AddHandler(Button.ClickEvent, handler.Handler);
            }
        }

        /// <summary>
        /// The three handlers below share one rule. While isTenKeyInputActive is set, they log and
        /// leave isTouchInputActive untouched, so pointer movement cannot switch the mode during
        /// ten-key input. Otherwise MouseEnter sets the flag to true, and MouseLeave and Click set
        /// it to false.
        /// </summary>
        private void Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            EvdeLio.ReaderLog.Info("Button_MouseEnter Start");
            if (isTenKeyInputActive)
            {
                EvdeLio.ReaderLog.Info("テンキー入力中");
                return;
            }
            isTouchInputActive = true;
        }

        private void Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            EvdeLio.ReaderLog.Info("Button_MouseLeave Start");
            if (isTenKeyInputActive)
            {
                EvdeLio.ReaderLog.Info("テンキー入力中");
                return;
            }
            isTouchInputActive = false;
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            EvdeLio.ReaderLog.Info("Button_Click Start");
            if (isTenKeyInputActive)
            {
                EvdeLio.ReaderLog.Info("テンキー入力中");
                return;
            }
            // A completed click ends touch input just as leaving the button does. The flag is
            // false after any click made outside ten-key mode.
            isTouchInputActive = false;
        }

        /// <summary>
        /// Reads the element's internal handler store through the reflected member in
        /// _eventHandlersStoreProperty, then calls its public GetRoutedEventHandlers method by
        /// reflection. Each step that yields null returns an empty array, so callers can loop
        /// without a null check.
        /// </summary>
        private static System.Windows.RoutedEventHandlerInfo[] GetRoutedEventHandlers(UIElement element, RoutedEvent routedEvent)
        {
            if (_eventHandlersStoreProperty == null)
                return new System.Windows.RoutedEventHandlerInfo[0];

            // An element that has never had a handler added has no store yet. That case returns an
            // empty array rather than failing.
            object eventHandlersStore = _eventHandlersStoreProperty.GetValue(element);
            if (eventHandlersStore == null)
                return new System.Windows.RoutedEventHandlerInfo[0];

            // The method is looked up on the store's runtime type because that type is not public.
            // A failed lookup makes the ?. below return null, which ?? turns into an empty array.
            var getRoutedEventHandlers = eventHandlersStore
                .GetType()
                .GetMethod("GetRoutedEventHandlers", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

            return getRoutedEventHandlers?.Invoke(eventHandlersStore, new object[] { routedEvent })
                   as System.Windows.RoutedEventHandlerInfo[] ?? new System.Windows.RoutedEventHandlerInfo[0];
        }

        /// <summary>
        /// Walks the logical tree under root and yields each Button with at least one MouseEnter,
        /// MouseLeave or Click handler. The query is deferred, so the tree is read each time the
        /// result is enumerated, not when this method is called.
        /// </summary>
        public static IEnumerable<Button> FindButtonsWithEventHandlers(DependencyObject root)
        {
            return FindLogicalChildren<Button>(root)
                .Where(btn => HasAnyRoutedEventHandler(btn,
                    UIElement.MouseEnterEvent,
                    UIElement.MouseLeaveEvent,
                    Button.ClickEvent));
        }

        /// <summary>
        /// Uses the same reflection path as GetRoutedEventHandlers but answers yes or no. Each
        /// failed step returns false, and so does an empty events array.
        /// </summary>
        private static bool HasAnyRoutedEventHandler(UIElement element, params RoutedEvent[] events)
        {
            if (_eventHandlersStoreProperty == null) return false;

            object store = _eventHandlersStoreProperty.GetValue(element);
            if (store == null) return false;

            // EventHandlersStore も internal のため、リフレクションで GetRoutedEventHandlers を呼び出し
            var getHandlersMethod = store.GetType()
                .GetMethod("GetRoutedEventHandlers", BindingFlags.Instance | BindingFlags.Public);

            if (getHandlersMethod == null) return false;

            // Any stops at the first event that has handlers, so later events are not queried once
            // a match is found.
            return events.Any(routedEvent =>
            {
                var handlers = getHandlersMethod.Invoke(store, new object[] { routedEvent }) as RoutedEventHandlerInfo[];
                return handlers != null && handlers.Length > 0;
            });
        }

        /// <summary>
        /// Yields every logical descendant of type T in depth-first pre-order: a match comes before
        /// its own descendants. parent itself is never yielded, and a null parent yields nothing.
        /// </summary>
        public static IEnumerable<T> FindLogicalChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null) yield break;

            foreach (var child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is T t)
                    yield return t;

                // Logical children can be plain objects such as strings. Only DependencyObject
                // children are searched further, and the rest are skipped after the type test.
                if (child is DependencyObject childDO)
                {
                    foreach (var descendant in FindLogicalChildren<T>(childDO))
                        yield return descendant;
                }
            }
        }
        /// <summary>
        /// Same depth-first pre-order search, over the visual tree. Template parts appear here but
        /// not in the logical search. An element whose template has not been applied yet has no
        /// visual children to find.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null) yield break;

            int childCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if (child is T t)
                    yield return t;

                // Every child is searched recursively, matched or not. A T nested inside another T
                // is therefore also yielded.
                foreach (var descendant in FindVisualChildren<T>(child))
                    yield return descendant;
            }
        }




        #region 共通ボタンの表示制御
        /// <summary>
        /// Bindable flag that notifies listeners when it changes.
        /// </summary>
        public bool isBtnEndEnabled
        {
            get
            {
                return _isBtnEndEnabled;
            }
            set
            {
                // Setting the same value again raises no notification, so bindings refresh only on
                // a real change. The name passed must match the property name for bindings to
                // update.
                if (_isBtnEndEnabled != value)
                {
                    _isBtnEndEnabled = value;
                    OnPropertyChanged("isBtnEndEnabled");
                }
            }
        }



        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // With no subscribers the event is null, and the null-conditional call skips raising
            // it rather than throwing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs
                (name));
        }

        #endregion



        #endregion


    }
}
