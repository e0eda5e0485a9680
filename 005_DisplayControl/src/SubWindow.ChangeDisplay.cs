/*
 * Switches the kiosk's sub window from one screen to the next for a given DisplayID, with optional
 * caller text, flags, an error code and a result code. Screen text goes out through the _viewModel
 * fields fTitle, fText1, fText2, fText3 and fNumeroMsg, mostly wrapped by SetMessage, and the
 * visible page is picked by a tab index. The method also reaches into the owner for the brightness
 * timer, the subsidy list and its count, and the selected-all flag. It sets list counters such as
 * mDispCount, mSubsidyDispCount, mReferralDispCount, mPrevIndex and mPageMax, and hands sound to
 * PlayVoiceGuidance or soundController.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using EvdeLio;
using System.Windows.Threading;
using System.Timers;
using LibSPMonitor;

namespace DisplayControl
{
    public partial class SubWindow : System.Windows.Window, ISubWindow
    {
        /// <summary>
        /// 表示部を切り替える
        /// </summary>
		/// <param name="displayID">画面DID</param>
		/// <param name="message">表示メッセージ</param>
		/// <param name="name">氏名</param>
		/// <param name="spAuthFlg">セキュリティワンイメージ</param>
        public void ChangeDisplay(CommMessage.DisplayID displayID, string message, string name = "", bool spAuthFlg = false, bool spUsageFlg = false, bool passcodeUsageFlg = false, string errorCode = "", CommConst.DEF_CONNECTION_RESULT_CODE connectionResultCode = default(CommConst.DEF_CONNECTION_RESULT_CODE))
        {
            // Switches the kiosk to the screen for displayID. It fills the title and text fields
            // for that screen, resets PIN entry where the screen takes one, selects the matching
            // tab page, and then either plays voice guidance or stops all sound. The current
            // screen is read from tab.SelectedIndex before it is changed, so the leave-screen
            // steps must stay ahead of the tab assignment near the end. Four paths return early
            // and skip the tab selection, the isButtonMashingFlg reset and the sound handling: a
            // repeated NoOperation, IndividualSelectionPrescription, SelectionReferral
            // and PublicExpenseInformationSelect.
            ReaderLog.Debug("execute.");
            // voiceMessage1 is assigned in the Cancellation, OCRError, ModeError and
            // OnShikakuBError cases, where it carries the text that becomes fText1.
            string voiceMessage1 = "";
            string voiceMessage2 = "";
            string voiceMessage3 = "";

            //待機画面から抜ける際は、
            //スクリーンブライトネス調整用モニタ値参照タイマーを停止させ、画面の明るさチェックを行う
            if (tab.SelectedIndex == (int)CommMessage.DisplayID.StandBy)
            {
                // Only tab.SelectedIndex is tested here, so this depends on the tab index still
                // matching the last screen shown. A StandBy to StandBy call runs this stop and
                // check, and then the StandBy case starts the timer and checks again. The
                // brightness is therefore checked twice, and the timer is left running.
                owner.StopScreenBrightnessChangeTimer();
                owner.CheckScreenBrightnessLow();
            }

            //スタッフ呼び出し画面だった場合はインジケーター点滅停止
            if (tab.SelectedIndex == (int)CommMessage.DisplayID.CallStaff)
            {
                // Leaving the staff-call screen always stops the blinking, even when that same
                // screen is shown again. The CallStaff case starts it again, so
                // the indicator blinks only while that screen is up.
                StopIndicatorBlinkingTimer();
            }

            //現在の画面が準備中画面の場合に、移動先の画面も準備中画面の場合は画面遷移を行わない
            if (tab.SelectedIndex == (int)CommMessage.DisplayID.NoOperation &&
                displayID == CommMessage.DisplayID.NoOperation)
            {
                // Only a NoOperation to NoOperation switch is dropped; any other screen shown again is
                // rebuilt in full. This returns before anything is stored, so the new message,
                // errorCode and connectionResultCode are not shown and the voice guidance is not
                // replayed. The flags and name passed in are not kept either.
                ReaderLog.Warn("現在の画面IDと移動先の画面IDがともに準備中画面のため、画面遷移を行いません。");
                return;
            }

            //セキュリティワンによる認証完了/完了通知の場合は、独自表示へ変更
            if (spAuthFlg)
            {
                // Only these four IDs are remapped. Every other displayID keeps its value when
                // spAuthFlg is true, including the PIN screens and IDs that are already SP. The
                // remap sits before the switch, so the text, the tab page and the voice guidance
                // all use the SP ID. Example: ConfirmComplete with spAuthFlg true lands in the
                // ConfirmComplete_SP case. It shows DEF_CONFIRMATION_COMPLETE_TITLE with
                // DEF_CONFIRMATION_COMPLETE_SP_MESSAGE on page (int)ConfirmComplete_SP.
                switch (displayID)
                {
                    case CommMessage.DisplayID.ConfirmComplete:
                        displayID = CommMessage.DisplayID.ConfirmComplete_SP;
                        break;
                    case CommMessage.DisplayID.InvalidQualified:
                        displayID = CommMessage.DisplayID.InvalidQualified_SP;
                        break;
                    case CommMessage.DisplayID.ConfirmComplete_PrescriptionSelected:
                        displayID = CommMessage.DisplayID.ConfirmationCompletePrescriptionSelected_SP;
                        break;
                    case CommMessage.DisplayID.ConfirmComplete_PrescriptionNoExist:
                        displayID = CommMessage.DisplayID.ConfirmationCompleteNoPrescription_SP;
                        break;
                }
            }

            // The flags are stored on every call that gets past the NoOperation check, including the
            // paged cases that return early.
            this._viewModel.SPAuthFlg = spAuthFlg;
            this._viewModel.SPUsageFlg = spUsageFlg;
            this._viewModel.PasscodeUsageFlg = passcodeUsageFlg;
            // name defaults to an empty string, so a caller that leaves it out still passes "" to
            // SetName.
            this.SetName(name);
            // This logs the ID after the SP remap, so the value written can differ from the one
            // the caller passed in.
            ReaderLog.Debug(String.Format("TestLog displayID = {0}", displayID));
            // Button_Clear runs once before the switch, so the case-specific button calls below
            // run after it within the same call. These are SetSPButton, SetStaffButton and
            // FaceAuthNgRetryButtonChange.
            this.Button_Clear();

            // Each case sets only the fields it names. Any of fTitle, fText1, fText2, fText3 or
            // fNumeroMsg that a case leaves alone keeps the text of an earlier screen. A displayID
            // with no case here changes no text, but it still reaches the tab selection and sound
            // handling below.
            switch (displayID)
            {
                case CommMessage.DisplayID.StandBy:
                    // StandBy is the only case here that restarts the brightness timer, applies
                    // the SP and staff buttons and resets the list and admin-tab state. Each
                    // return to standby therefore restores all of these together.
                    string standbyTitle = Configure.DEF_STANDBY_TITLE;
                    // The standby page gets the version by writing to fAppVersion.Text on the
                    // control. The NoOperation case sets _viewModel.fAppVersion instead.
                    fAppVersion.Text = m_AppVer;
                    _viewModel.fTitle = SetMessage(standbyTitle);
                    string standbyMessage = Configure.DEF_STANDBY_MESSAGE;
                    _viewModel.fText1 = SetMessage(standbyMessage);
                    // Many cases repeat the pair fPin = "" then pinUpdate(fPin.Length, displayID).
                    // It empties the entered digits and reports a length of 0 together with this
                    // screen's ID. Cases without the pair, such as SelectProvision or FacePreview,
                    // leave fPin as it was.
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    // spUsageFlg and passcodeUsageFlg reach the two button setters only in this
                    // case. On other screens the flags are stored in the view model but not
                    // applied to buttons here.
                    ReaderLog.Info(String.Format("SPUsage = {0}", spUsageFlg));
                    SetSPButton(spUsageFlg);
                    ReaderLog.Info(String.Format("PasscodeUsage = {0}", passcodeUsageFlg));
                    SetStaffButton(passcodeUsageFlg);

                    //待機画面に戻って来た段階で、一旦、スクリーンブライトネス調整用モニタ値参照タイマーを起動し、画面の明るさチェックを行う
                    owner.StartScreenBrightnessChangeTimer();
                    owner.CheckScreenBrightnessLow();

                    //待機画面に戻って来た段階で今までの薬剤情報照会や保険者情報照会の使用状況をクリアする
                    mPageMax = 0;
                    // These reset values are what later screens resume from. The
                    // SelectionReferral case copies mPrevreferralDispCount (1)
                    // into mReferralDispCount and passes mPrevIndex (0) as its index. Entering
                    // standby is the only place this method resets them.
                    mPrevreferralDispCount = 1;
                    mPrevIndex = 0;
                    // The admin tab goes back to page 0 here. The ControlPanel case moves it
                    // to page 10, and nothing else in this method resets it.
                    adminUC.tab.SelectedIndex = 0;
                    break;
                case CommMessage.DisplayID.SelectAuth:
                    // SelectAuth clears the PIN like most entry screens, so digits typed on an
                    // earlier screen do not remain in fPin here.
                    string selectAuthProcessTitle = Configure.DEF_SELECT_AUTH_PROCESS_TITLE;
                    _viewModel.fTitle = SetMessage(selectAuthProcessTitle);
                    string selectAuthProcessMessage = Configure.DEF_SELECT_AUTH_MESSAGE;
                    _viewModel.fText1 = SetMessage(selectAuthProcessMessage);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.FacePreview:
                    // FacePreview sets only the title and calls clearLastFace. It does not touch
                    // fPin or the text lines.
                    string faceAuthProcessTitle = Configure.DEF_FACE_AUTH_PROCESS_TITLE;
                    _viewModel.fTitle = SetMessage(faceAuthProcessTitle);
                    this.clearLastFace();
                    ReaderLog.Info("SetLastFace Init");
                    break;
                case CommMessage.DisplayID.PINInput:
                case CommMessage.DisplayID.PINUnmatchInput:
                    // Both PIN variants share this title, and RandomDisplay runs for both before
                    // the text and the red error title are set.
                    string passwordAuthProcessTitle = Configure.DEF_PASSWORD_AUTH_PROCESS_TITLE;
                    this._viewModel.fTitle = this.SetMessage(passwordAuthProcessTitle);
                    this.RandomDisplay();

                    if (displayID == CommMessage.DisplayID.PINInput)
                    {
                        this._viewModel.fText1 = "";
                        // RedErrorMessageTitleBlock is changed only in this case. It is collapsed
                        // for PINInput and made visible for PINUnmatchInput, so each entry to the
                        // shared PIN page sets it one way or the other.
                        this.RedErrorMessageTitleBlock.Visibility = Visibility.Collapsed;
                    }
                    else if (displayID == CommMessage.DisplayID.PINUnmatchInput)
                    {
                        // DEF_PASSWORD_NG_MESSAGE is used as a format string with message as its
                        // first argument. Whatever text the caller sends for the NG case is
                        // inserted where {0} stands, and PINInput does not use message at all.
                        this._viewModel.fText1 = this.SetMessage(string.Format(Configure.DEF_PASSWORD_NG_MESSAGE, message));
                        this.RedErrorMessageTitleBlock.Visibility = Visibility.Visible;
                        // The NG variant is rewritten to PINInput after its error text is
                        // set, because both variants share one tab page. pinUpdate, the tab
                        // selection and the voice guidance therefore all see the plain PIN screen
                        // ID.
                        displayID = CommMessage.DisplayID.PINInput;
                    }

                    // pinUpdate runs after the NG rewrite, so both PIN variants report
                    // PINInput.
                    this.fPin = "";
                    this.pinUpdate(this.fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.PINFinalInput:
                    // PINFinalInput has its own fixed title and message and, like the other PIN
                    // screens, starts with fPin empty.
                    string pharmacyConsentTitle = Configure.DEF_PASSWORD_FINAL_INPUT_TITLE;
                    string pharmacyConsentMessage = Configure.DEF_PASSWORD_FINAL_INPUT_MESSAGE;
                    _viewModel.fTitle = SetMessage(pharmacyConsentTitle);
                    _viewModel.fText1 = SetMessage(pharmacyConsentMessage);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.Consent_Pharm:
                    // Every Consent_ case in this switch clears the PIN after setting its text, so
                    // a consent page never opens with digits left from a previous screen.
                    string phraemacyConsentCommonTitle = Configure.DEF_PHARMCONSENTCONFIRMATION_TITLE;
                    _viewModel.fTitle = SetMessage(phraemacyConsentCommonTitle);
                    string healthCommonMessage = Configure.DEF_PHARMCONSENTCONFIRMATION_MESSAGE;
                    _viewModel.fText1 = SetMessage(healthCommonMessage);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.Consent_Health:
                    string healthCommonTitle = Configure.DEF_HEALTHCONSENTCONFIRMATION_TITLE;
                    _viewModel.fTitle = SetMessage(healthCommonTitle);
                    string phraemacyConsentCommonMessage = Configure.DEF_HEALTHCONSENTCONFIRMATION_MESSAGE;
                    _viewModel.fText1 = SetMessage(phraemacyConsentCommonMessage);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.Update:
                    // The update notice shows two fixed lines and clears the PIN.
                    string updateNotificationTitle = Configure.DEF_UPDATE_NOTIFICATION_TITLE;
                    _viewModel.fTitle = SetMessage(updateNotificationTitle);
                    string updateNotificationMessage = Configure.DEF_UPDATE_NOTIFICATION_MESSAGE;
                    _viewModel.fText1 = SetMessage(updateNotificationMessage);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.ConfirmComplete:
                    // ConfirmComplete is reached only when spAuthFlg is false; with the flag set,
                    // the remap above sends it to ConfirmComplete_SP.
                    string confirmationCompleteTitle = Configure.DEF_CONFIRMATION_COMPLETE_TITLE;
                    _viewModel.fTitle = SetMessage(confirmationCompleteTitle);
                    string confirmationCompleteMessage = Configure.DEF_CONFIRMATION_COMPLETE_MESSAGE;
                    _viewModel.fText1 = SetMessage(confirmationCompleteMessage);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.SelectProvision:
                    // SelectProvision sets its two lines but does not clear fPin.
                    string selectInformationTitle = Configure.DEF_SELECT_INFORMATION_TITLE;
                    string selectInformationMessage = Configure.DEF_SELECT_INFORMATION_MESSAGE;
                    _viewModel.fTitle = SetMessage(selectInformationTitle);
                    _viewModel.fText1 = SetMessage(selectInformationMessage);
                    break;
                case CommMessage.DisplayID.Expired:
                    string expirationOfTermTitle = Configure.DEF_EXPIRATION_OF_TERM_TITLE;
                    this._viewModel.fTitle = this.SetMessage(expirationOfTermTitle);
                    // This screen shows the caller's message as its first line. RegistExpired uses
                    // the same title with the fixed DEF_EXPORATION_OF_TERM_MESSAGE_1 text instead.
                    string expirationOfTermMessage = message;
                    this._viewModel.fText1 = this.SetMessage(expirationOfTermMessage);
                    string expirationOfTermMessage2 = Configure.DEF_EXPORATION_OF_TERM_MESSAGE_2;
                    this._viewModel.fText2 = this.SetMessage(expirationOfTermMessage2);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.PINLocked:
                    // PINLocked uses DEF_NAVIGATION_ERRMSG_004 for its first line and fills fText2
                    // as well, then clears the PIN like the entry screens.
                    string passwordLockTitle = Configure.DEF_PASSWORD_LOCK_TITLE;
                    this._viewModel.fTitle = this.SetMessage(passwordLockTitle);
                    string passwordLockMessage = Configure.DEF_NAVIGATION_ERRMSG_004;
                    this._viewModel.fText1 = this.SetMessage(passwordLockMessage);
                    string passwordLockMessage2 = Configure.DEF_PASSWORD_LOCK_MESSAGE_2;
                    this._viewModel.fText2 = this.SetMessage(passwordLockMessage2);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.FaceAuthNgRetry:
                    string faceAuthPermissionNgTitle = Configure.DEF_FACE_AUTH_NG_TITLE;
                    _viewModel.fTitle = SetMessage(faceAuthPermissionNgTitle);
                    // message is used twice here. It is shown as fText1 and also passed to
                    // FaceAuthNgRetryButtonChange.
                    _viewModel.fText1 = SetMessage(message);
                    FaceAuthNgRetryButtonChange(message);
                    break;
                case CommMessage.DisplayID.Forget:
                    string forgetCardTitle = Configure.DEF_FORGET_CARD_TITLE;
                    _viewModel.fTitle = SetMessage(forgetCardTitle);
                    string forgetCardMessage = Configure.DEF_FORGET_CARD_MESSAGE;
                    _viewModel.fText1 = SetMessage(forgetCardMessage);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.ConfirmError:
                    // ConfirmError fills two fixed text lines and clears the PIN.
                    string confirmationNgTitle = Configure.DEF_CONFIRMATION_NG_TITLE;
                    _viewModel.fTitle = SetMessage(confirmationNgTitle);
                    string confirmationNgMessage1 = Configure.DEF_CONFIRMATION_NG_MESSAGE_1;
                    _viewModel.fText1 = SetMessage(confirmationNgMessage1);
                    string confirmationNgMessage2 = Configure.DEF_CONFIRMATION_NG_MESSAGE_2;
                    _viewModel.fText2 = SetMessage(confirmationNgMessage2);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.Cancellation:
                    string cancelTitle = Configure.DEF_CANCEL_TITLE;
                    // The cancel text goes through voiceMessage1 on its way to SetMessage.
                    // ModeError below uses the same DEF_CANCEL_TITLE with DEF_MODE_ERROR_MESSAGE.
                    voiceMessage1 = Configure.DEF_CANCEL_MESSAGE;
                    _viewModel.fTitle = SetMessage(cancelTitle);
                    _viewModel.fText1 = SetMessage(voiceMessage1);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.FirstRegistration:
                    // FirstRegistration shows fixed text and clears the PIN.
                    string firstRegistrationTitle = Configure.DEF_FIRST_REGISTRATION_TITLE;
                    _viewModel.fTitle = SetMessage(firstRegistrationTitle);
                    string firstRegistrationMessage = Configure.DEF_FIRST_REGISTRATION_MESSAGE;
                    _viewModel.fText1 = SetMessage(firstRegistrationMessage);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.HealthInsuranceCardRegistration:
                    // readRitchText runs before the title is set. The terms view is then scrolled
                    // home, so each entry to this screen starts at the top.
                    // ScrollButtonStateChange(0) comes after the scroll, and no fText1 is set
                    // here.
                    readRitchText();
                    string healthInsuranceCardRegistrationTitle = Configure.DEF_HEALTH_INSURANCE_CARD_REGISTRATION_TITLE;
                    _viewModel.fTitle = SetMessage(healthInsuranceCardRegistrationTitle);
                    Terms.ScrollToHome();
                    ScrollButtonStateChange(0);
                    break;
                case CommMessage.DisplayID.HealthInsuranceCardRegistComplete:
                    // The three registration result screens (complete, error and end) set only a
                    // title and one line and leave fPin alone.
                    string healthInsuranceCardRegistrationCompleteTitle = Configure.DEF_HEALTH_INSURANCE_CARD_REGISTRATION_COMPLETE_TITLE;
                    _viewModel.fTitle = SetMessage(healthInsuranceCardRegistrationCompleteTitle);
                    string healthInsuranceCardRegistrationCompleteMessage = Configure.DEF_HEALTH_INSURANCE_CARD_REGISTRATION_COMPLETE_MESSAGE;
                    _viewModel.fText1 = SetMessage(healthInsuranceCardRegistrationCompleteMessage);
                    break;
                case CommMessage.DisplayID.HealthInsuranceCardRegistError:
                    // The registration error line comes from DEF_NAVIGATION_ERRMSG_009 rather than
                    // from the caller's message.
                    string registrationNgTitle = Configure.DEF_REGISTRATION_NG_TITLE;
                    _viewModel.fTitle = SetMessage(registrationNgTitle);
                    string registrationNgMessage = Configure.DEF_NAVIGATION_ERRMSG_009;
                    _viewModel.fText1 = SetMessage(registrationNgMessage);
                    break;
                case CommMessage.DisplayID.RegistEnd:
                    string registrationCompleteTitle = Configure.DEF_REGISTRATION_CONPLETE_TITLE;
                    _viewModel.fTitle = SetMessage(registrationCompleteTitle);
                    string registrationCompleteMessage = Configure.DEF_REGISTRATION_CONPLETE_MESSAGE;
                    _viewModel.fText1 = SetMessage(registrationCompleteMessage);
                    break;
                case CommMessage.DisplayID.RegistExpired:
                    // RegistExpired also clears the PIN, the same as Expired.
                    string term_expirationOfTermTitle = Configure.DEF_EXPIRATION_OF_TERM_TITLE;
                    _viewModel.fTitle = SetMessage(term_expirationOfTermTitle);
                    string term_expirationOfTermMessage = Configure.DEF_EXPORATION_OF_TERM_MESSAGE_1;
                    _viewModel.fText1 = SetMessage(term_expirationOfTermMessage);
                    string term_expirationOfTermMessage2 = Configure.DEF_EXPORATION_OF_TERM_MESSAGE_2;
                    _viewModel.fText2 = SetMessage(term_expirationOfTermMessage2);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.OCRError:
                    // OCRError shows fixed text. ReadingCardError and OnShikakuBError reuse
                    // DEF_OCR_NG_TITLE but take their text from message.
                    string ocrNgTitle = Configure.DEF_OCR_NG_TITLE;
                    voiceMessage1 = Configure.DEF_OCR_NG_MESSAGE;
                    _viewModel.fTitle = SetMessage(ocrNgTitle);
                    _viewModel.fText1 = SetMessage(voiceMessage1);
                    break;
                case CommMessage.DisplayID.StandUp:
                    // The start-up screen sets a fixed title and line and does not clear the PIN.
                    string start_upTitle = Configure.DEF_STANDUP_TITLE;
                    _viewModel.fTitle = SetMessage(start_upTitle);
                    string start_upMessage = Configure.DEF_STANDUP_MESSAGE;
                    _viewModel.fText1 = SetMessage(start_upMessage);
                    break;
                case CommMessage.DisplayID.NoOperation:
                    string NoOperationTitle = Configure.DEF_NOOPERATION_TITLE;
                    // errorCode is used as given, except that each "XXX" in it is replaced by
                    // DEF_REGISTRATION_VENDER_ID before it is formatted into
                    // DEF_NOOPERATION_TITLE. Example: errorCode "E-XXX-12" with a vendor ID of
                    // "AB" gives "E-AB-12". With the default "", the title gets an empty code.
                    // errorCode must not be null, because Replace is called on it directly.
                    _viewModel.fTitle = SetMessage(string.Format(NoOperationTitle, errorCode.Replace("XXX", Configure.DEF_REGISTRATION_VENDER_ID)));
                    _viewModel.fText1 = SetMessage(message);
                    // The result code is cast to uint and written as eight lowercase hex digits
                    // after "0x". A code of 5 shows 復帰値:0x00000005, and the default parameter
                    // value 0 shows 復帰値:0x00000000.
                    _viewModel.fText2 = SetMessage("復帰値:0x" + ((uint)connectionResultCode).ToString("x8"));
                    _viewModel.fAppVersion = m_AppVer;
                    break;
                case CommMessage.DisplayID.EndProcessing:
                    // EndProcessing uses DEF_ENDPROCESSING_MESSAGE as its title and sets no text
                    // line.
                    string endprocessingTitle = Configure.DEF_ENDPROCESSING_MESSAGE;
                    _viewModel.fTitle = SetMessage(endprocessingTitle);
                    break;
                case CommMessage.DisplayID.ReadingCardError:
                    // Unlike OCRError and OnShikakuBError, which share this title,
                    // ReadingCardError also clears the PIN.
                    _viewModel.fTitle = SetMessage(Configure.DEF_OCR_NG_TITLE);
                    _viewModel.fText1 = SetMessage(message);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.ModeError:
                    string err_cancelTitle = Configure.DEF_CANCEL_TITLE;
                    // ModeError keeps its text in voiceMessage1 on the way to fText1, just as
                    // Cancellation does.
                    voiceMessage1 = Configure.DEF_MODE_ERROR_MESSAGE;
                    _viewModel.fTitle = SetMessage(err_cancelTitle);
                    _viewModel.fText1 = SetMessage(voiceMessage1);
                    break;
                case CommMessage.DisplayID.CheckingQualifications:
                    // CheckingQualifications shows fixed text and clears the PIN.
                    string checkingQualificationsTitle = Configure.DEF_CHECKINGQUALIFICATIONS_TITLE;
                    string checkingQualificationsMessage = Configure.DEF_CHECKINGQUALIFICATIONS_MESSAGE;
                    _viewModel.fTitle = SetMessage(checkingQualificationsTitle);
                    _viewModel.fText1 = SetMessage(checkingQualificationsMessage);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.InvalidQualified:
                    // InvalidQualified is reached only without spAuthFlg; with the flag set, it
                    // becomes InvalidQualified_SP.
                    string invalidQualifiedTitle = Configure.DEF_INVALIDQUALIFIED_TITLE;
                    string invalidQualifiedMessage = Configure.DEF_INVALIDQUALIFIED_MESSAGE;
                    _viewModel.fTitle = SetMessage(invalidQualifiedTitle);
                    _viewModel.fText1 = SetMessage(invalidQualifiedMessage);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.HealthInsuranceCardRegistAccept:
                    // The registration-accept screen sets two fixed lines and leaves fPin alone.
                    string healthInsuranceCardRegistTitle = Configure.DEF_HEALTHINSURANCECARDREGISTACCEPT_TITLE;
                    string healthInsuranceCardRegistMessage = Configure.DEF_HEALTHINSURANCECARDREGISTACCEPT_MESSAGE;
                    _viewModel.fTitle = SetMessage(healthInsuranceCardRegistTitle);
                    _viewModel.fText1 = SetMessage(healthInsuranceCardRegistMessage);
                    break;
                case CommMessage.DisplayID.OnShikakuBError:
                    string ocrNgTitle2 = Configure.DEF_OCR_NG_TITLE;
                    // OnShikakuBError shows the caller's message as fText1 under the OCR error
                    // title.
                    voiceMessage1 = message;
                    _viewModel.fTitle = SetMessage(ocrNgTitle2);
                    _viewModel.fText1 = SetMessage(voiceMessage1);
                    break;
                case CommMessage.DisplayID.InsurerInquiry:
                    //保険者情報表示
                    string insurerInquiryTitle = Configure.DEF_INSURER_INQUIRY_TITLE;
                    this._viewModel.fTitle = this.SetMessage(insurerInquiryTitle);
                    string insurerInquiryErrorMessage = Configure.DEF_INSURER_INQUIRY_NAVIGATION_ERROR_MESSAGE;
                    this._viewModel.fText1 = this.SetMessage(insurerInquiryErrorMessage);
                    string insurerInquiryMessage = Configure.DEF_INSURER_INQUIRY_MESSAGE;
                    this._viewModel.fText2 = this.SetMessage(insurerInquiryMessage);
                    break;
                case CommMessage.DisplayID.InsurerInquiryNWS:
                    //保険者情報表示（セキュリティワン支持エラー時）
                    string insurerInquiryNwsTitle = Configure.DEF_INSURER_INQUIRY_NWS_TITLE;
                    this._viewModel.fTitle = this.SetMessage(insurerInquiryNwsTitle);
                    string insurerInquiryNwsErrorMessage = Configure.DEF_INSURER_INQUIRY_NWS_NAVIGATION_ERROR_MESSAGE;
                    this._viewModel.fText1 = this.SetMessage(insurerInquiryNwsErrorMessage);
                    string insurerInquiryNwsMessage = Configure.DEF_INSURER_INQUIRY_NWS_MESSAGE;
                    this._viewModel.fText2 = this.SetMessage(insurerInquiryNwsMessage);
                    break;
                case CommMessage.DisplayID.MNPMaintenance:
                    //個人番号カードメンテナンス
                    string mnpMaintenanceTitle = Configure.DEF_MNP_MAINTENANCE_TITLE;
                    this._viewModel.fTitle = this.SetMessage(mnpMaintenanceTitle);
                    string mnpMaintenanceErrorMessage = Configure.DEF_MNP_MAINTENANCE_NAVIGATION_ERROR_MESSAGE;
                    this._viewModel.fText1 = this.SetMessage(mnpMaintenanceErrorMessage);
                    break;
                case CommMessage.DisplayID.Consent_Diagnosis:
                    //内容確認・同意画面
                    string diagnosisConsentconfirmationTitle = Configure.DEF_DIAGNOSIS_CONSENT_CONFIRMATION_TITLE;
                    this._viewModel.fTitle = this.SetMessage(diagnosisConsentconfirmationTitle);
                    string diagnosisConsentconfirmationMessage = Configure.DEF_DIAGNOSIS_CONSENT_CONFIRMATION_MESSAGE;
                    this._viewModel.fText1 = this.SetMessage(diagnosisConsentconfirmationMessage);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.SelectIssuanceForm:
                    //発行書面確認
                    string issuanceFormTitle = Configure.DEF_ISSUANCE_FORM_TITLE;
                    this._viewModel.fTitle = this.SetMessage(issuanceFormTitle);
                    string issuanceFormMessage = Configure.DEF_ISSUANCE_FORM_MESSAGE;
                    this._viewModel.fText1 = this.SetMessage(issuanceFormMessage);
                    break;
                case CommMessage.DisplayID.SelectKindOfPrescription:
                    //発行書面選択
                    string kindOfFormTitle = Configure.DEF_KIND_OF_FORM_TITLE;
                    this._viewModel.fTitle = this.SetMessage(kindOfFormTitle);
                    string kindOfFormMessage = Configure.DEF_KIND_OF_FORM_MESSAGE;
                    this._viewModel.fText1 = this.SetMessage(kindOfFormMessage);
                    break;
                case CommMessage.DisplayID.SelectPrescription:
                    string select_prescriptionTitle = Configure.DEF_SELECT_PRESCRIPTION_TITLE;
                    this._viewModel.fTitle = this.SetMessage(select_prescriptionTitle);
                    string select_prescriptionMessage = Configure.DEF_SELECT_PRESCRIPTION_MESSAGE;
                    // message is used twice. It is formatted into DEF_SELECT_PRESCRIPTION_MESSAGE
                    // for fText1 and stored as given in fNumeroMsg, which does not pass through
                    // SetMessage.
                    this._viewModel.fText1 = this.SetMessage(string.Format(select_prescriptionMessage, message));
                    this._viewModel.fNumeroMsg = message;
                    break;
                case CommMessage.DisplayID.IndividualSelectionPrescription:
                    // mDispCount is set to 1 before the hand-off, so each entry through this case
                    // starts that count at 1. The overload is called with index 0 and the owner's
                    // mSelectedAllFlg.
                    this.mDispCount = 1;
                    ChangeDisplay(CommMessage.DisplayID.IndividualSelectionPrescription,0, owner.mSelectedAllFlg);
                    return;
                case CommMessage.DisplayID.PrescriptionExpired:
                    // PrescriptionExpired shows fixed text and does not clear the PIN.
                    string prescriptionExpiredTitle = Configure.DEF_PRESCRIPTION_EXPIRED_TITLE;
                    this._viewModel.fTitle = this.SetMessage(prescriptionExpiredTitle);
                    string prescriptionExpiredMessage = Configure.DEF_PRESCRIPTION_EXPIRED_MESSAGE;
                    this._viewModel.fText1 = this.SetMessage(prescriptionExpiredMessage);
                    break;
                case CommMessage.DisplayID.ConfirmComplete_PrescriptionSelected:
                    // This case pairs the reception-complete title with its own message and clears
                    // the PIN. With spAuthFlg set, it is remapped to
                    // ConfirmationCompletePrescriptionSelected_SP instead.
                    string receptionCompleteTitle = Configure.DEF_RECEPTION_COMPLETE_TITLE;
                    this._viewModel.fTitle = this.SetMessage(receptionCompleteTitle);
                    string receptionCompleteMessage = Configure.DEF_CONFIRMATION_COMPLETE_PRESCRIPTION_MESSAGE;
                    this._viewModel.fText1 = this.SetMessage(receptionCompleteMessage);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.ConfirmComplete_PrescriptionNoExist:
                    // No title is set here, so fTitle keeps the title of the screen shown before;
                    // the SP counterpart below does the same.
                    string confirmationCompleteNoprescriptionMessage = Configure.DEF_CONFIRMATION_COMPLETE_NO_PRESCRIPTION_MESSAGE;
                    this._viewModel.fText1 = this.SetMessage(confirmationCompleteNoprescriptionMessage);
                    break;
                case CommMessage.DisplayID.Consent_Operation:
                    //操作同意画面
                    string operationConsentConfirmationTitle = Configure.DEF_OPERATION_CONSENT_CONFIRMATION_TITLE;
                    this._viewModel.fTitle = this.SetMessage(operationConsentConfirmationTitle);
                    string operationConsentConfirmationMessage = Configure.DEF_OPERATION_CONSENT_CONFIRMATION_MESSAGE;
                    this._viewModel.fText1 = this.SetMessage(operationConsentConfirmationMessage);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.RefillNoSupported:
                    //リフィル非対応画面
                    string refillNoSupportedTitle = Configure.DEF_REFILL_NO_SUPPORTED_TITLE;
                    this._viewModel.fTitle = this.SetMessage(refillNoSupportedTitle);
                    string refillNoSupportedMessage = Configure.DEF_REFILL_NO_SUPPORTED_MESSAGE;
                    this._viewModel.fText1 = this.SetMessage(refillNoSupportedMessage);
                    break;
                case CommMessage.DisplayID.SubmissionSelection:
                    //内容確認・提出方法選択画面
                    string submissionSelectionTitle = Configure.DEF_SUBMISSION_SELECTION_TITLE;
                    this._viewModel.fTitle = this.SetMessage(submissionSelectionTitle);
                    string submissionSelectionMessage = Configure.DEF_SUBMISSION_SELECTION_MESSAGE;
                    this._viewModel.fText1 = this.SetMessage(submissionSelectionMessage);
                    break;
                case CommMessage.DisplayID.SelectPublicExpenseInfo:
                    //公費情報取得
                    string pulbicInfoTitle = Configure.DEF_PUBLIC_EXPENSE_INFORMATION_TITLE;
                    string publicInfoBeginingMessage = Configure.DEF_PUBLIC_EXPENSE_INFORMATION_MESSAGE;
                    this._viewModel.fTitle = this.SetMessage(pulbicInfoTitle);
                    this._viewModel.fText1 = this.SetMessage(publicInfoBeginingMessage);
                    break;
                case CommMessage.DisplayID.SelectPublicExpenseInfoFailure:
                    //公費情報取得不能
                    string publicInfoFailerTitle = Configure.DEF_PUBLIC_EXPENSE_INFORMATION_FAILURE_TITLE;
                    string publicInfoFailerMessage = Configure.DEF_PUBLIC_EXPENSE_INFORMATION_FAILURE_MESSAGE;
                    this._viewModel.fTitle = this.SetMessage(publicInfoFailerTitle);
                    this._viewModel.fText1 = this.SetMessage(publicInfoFailerMessage);
                    break;
                case CommMessage.DisplayID.ConnectError:
                    //接続失敗
                    string connectErrorTitle = Configure.DEF_CONNECT_ERROR_TITLE;
                    string publicInfoErrorMessage = Configure.DEF_CONNECTION_PROCESS_TIMEOUT_NAVIGATION_ERRMSG;
                    this._viewModel.fTitle = this.SetMessage(connectErrorTitle);
                    this._viewModel.fText1 = this.SetMessage(publicInfoErrorMessage);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.Consent_Inclusive:
                    //患者情報等引継同意書照会
                    string comprehensiveConsentTitle = Configure.DEF_COMPREHENSIVE_CONSENT_TITLE;
                    string comprehensiveConsentBeginingMessage = Configure.DEF_COMPREHENSIVE_CONSENT_MESSAGE;
                    this._viewModel.fTitle = this.SetMessage(comprehensiveConsentTitle);
                    this._viewModel.fText1 = this.SetMessage(comprehensiveConsentBeginingMessage);
                    // The caller's message goes to fText2 here, under the fixed title and first
                    // line.
                    this._viewModel.fText2 = this.SetMessage(message);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.Consent_Inheritance:
                    //共有先確認
                    string consentInheritanceTitle = Configure.DEF_CONSENT_INFO_INHERITANCE_TITLE;
                    string consentInheritanceMessage = Configure.DEF_CONSENT_INFO_INHERITANCE_MESSAGE;
                    this._viewModel.fTitle = this.SetMessage(consentInheritanceTitle);
                    this._viewModel.fText1 = this.SetMessage(consentInheritanceMessage);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.ConsentInformation_Confirmation:
                    //患者情報等引継同意の状態確認
                    string consentStatusCheckTitle = Configure.DEF_CONSENT_STATUS_CHECK_TITLE;
                    this._viewModel.fTitle = this.SetMessage(consentStatusCheckTitle);
                    this._viewModel.fText1 = this.SetMessage(message);
                    break;
                case CommMessage.DisplayID.CertificateInvalidation_CredenialsValid:
                    //患者情報等引継同意書有効期限切れ
                    string expirationOfValidityTitle = Configure.DEF_EXPIRATION_OF_VALIDITY_TITLE;
                    this._viewModel.fTitle = this.SetMessage(expirationOfValidityTitle);
                    string expirationOfValidityMessage = Configure.DEF_EXPIRATION_OF_VALIDITY_MESSAGE;
                    this._viewModel.fText1 = this.SetMessage(expirationOfValidityMessage);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.SelectionReferral:
                    // The prescription and subsidy lists restart from count 1 and index 0. This
                    // hand-off instead resumes from mPrevreferralDispCount and mPrevIndex.
                    this.mReferralDispCount = mPrevreferralDispCount;
                    ReferralChangeDisplay(CommMessage.DisplayID.SelectionReferral, mPrevIndex);
                    return;
                case CommMessage.DisplayID.ReferralInformationFailure:
                    // ReferralInformationFailure shows fixed text; ReferralInformationFailure_SP
                    // below reuses this title with an SP message.
                    string referralInfoFailerTitle = Configure.DEF_REFERRAL_INFORMATION_FAILURE_TITLE;
                    string referralInfoFailerMessage = Configure.DEF_REFERRAL_INFORMATION_FAILURE_MESSAGE;
                    this._viewModel.fTitle = this.SetMessage(referralInfoFailerTitle);
                    this._viewModel.fText1 = this.SetMessage(referralInfoFailerMessage);
                    break;
                case CommMessage.DisplayID.Consent_OperationInformations:
                    //施術記録文情報同意画面
                    string operationInformationsConsentConfirmationTitle = Configure.DEF_OPERATION_INFORMATIONS_CONSENT_CONFIRMATION_TITLE;
                    this._viewModel.fTitle = this.SetMessage(operationInformationsConsentConfirmationTitle);
                    string operationInformationsConsentConfirmationMessage = Configure.DEF_OPERATION_INFORMATIONS_CONSENT_CONFIRMATION_MESSAGE;
                    this._viewModel.fText1 = this.SetMessage(operationInformationsConsentConfirmationMessage);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.Consent_DiagnosisInformations:
                    //傷病記録文情報同意画面
                    string diagnosisInformationsConsentConfirmationTitle = Configure.DEF_DIAGNOSIS_INFORMATIONS_CONSENT_CONFIRMATION_TITLE;
                    this._viewModel.fTitle = this.SetMessage(diagnosisInformationsConsentConfirmationTitle);
                    string diagnosisInformationsConsentConfirmationMessage = Configure.DEF_DIAGNOSIS_INFORMATIONS_CONSENT_CONFIRMATION_MESSAGE;
                    this._viewModel.fText1 = this.SetMessage(diagnosisInformationsConsentConfirmationMessage);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.PhoneCancel_SP:
                    // PhoneCancel_SP is not a remap target, so it is shown only when the caller
                    // passes it directly.
                    string phoneCancelTitle = Configure.DEF_PHONE_CANCEL_SP_TITLE;
                    string phoneCancelMessage = Configure.DEF_PHONE_CANCEL_SP_MESSAGE;
                    _viewModel.fTitle = SetMessage(phoneCancelTitle);
                    _viewModel.fText1 = SetMessage(phoneCancelMessage);
                    break;
                case CommMessage.DisplayID.PublicExpenseInformationList1:
                    string expenceInfoListBasicTitle = Configure.DEF_PUBLIC_EXPENCE_INFORMATION_LIST_1_TITLE;
                    string expenceInfoListBasicMessage = Configure.DEF_PUBLIC_EXPENCE_INFORMATION_LIST_1_MESSAGE;
                    _viewModel.fTitle = SetMessage(expenceInfoListBasicTitle);
                    _viewModel.fText1 = SetMessage(expenceInfoListBasicMessage);
                    // owner.mSubsidyList must hold at least one entry, because First() throws
                    // InvalidOperationException on an empty list. Only the first entry's
                    // abbreviation is shown, passed with 39 and "…" to AbbriviateString. The
                    // result goes to fText2 without SetMessage.
                    _viewModel.fText2 = AbbriviateString(owner.mSubsidyList.First().abbreviation, 39, "…");
                    break;
                case CommMessage.DisplayID.PublicExpenseInformationList2:
                    string expenceInfoListTitle = Configure.DEF_PUBLIC_EXPENCE_INFORMATION_LIST_2_TITLE;
                    string expenceInfoListMessage = Configure.DEF_PUBLIC_EXPENCE_INFORMATION_LIST_2_MESSAGE;
                    _viewModel.fTitle = this.SetMessage(expenceInfoListTitle);
                    // The count shown comes from owner.mCountOfSubsidies as the first format
                    // argument, not from the length of mSubsidyList.
                    _viewModel.fText1 = SetMessage(string.Format(expenceInfoListMessage, owner.mCountOfSubsidies));
                    // GetAbbriviateSubsidyList gets 4 as its last argument and returns the fText2
                    // text, with omittedCount through the out parameter. fText3 joins 他, the count
                    // and 件 with no check, so omittedCount 3 gives 他3件 and 0 gives 他0件.
                    _viewModel.fText2 = GetAbbriviateSubsidyList(owner.mSubsidyList, out var omittedCount, 4);
                    _viewModel.fText3 = SetMessage("他" + omittedCount + "件");
                    break;
                case CommMessage.DisplayID.PublicExpenseInformationConfirmation:
                    string expenceInfoConfirmationTitle = Configure.DEF_PUBLIC_EXPENCE_INFORMATION_CONFIRMATION_TITLE;
                    string expenceInfoConfirmationMessage = Configure.DEF_PUBLIC_EXPENCE_INFORMATION_CONFIRMATION_MESSAGE;
                    _viewModel.fTitle = SetMessage(expenceInfoConfirmationTitle);
                    // The confirmation screen formats the same owner.mCountOfSubsidies into its
                    // message.
                    _viewModel.fText1 = SetMessage(string.Format(expenceInfoConfirmationMessage, owner.mCountOfSubsidies));
                    break;
                case CommMessage.DisplayID.PublicExpenseInformationSelect:
                    // mSubsidyDispCount is set to 1 and SubsidyChangeDisplay gets index 0 on each
                    // entry through this case, unlike the referral list, which resumes.
                    mSubsidyDispCount = 1;
                    SubsidyChangeDisplay(displayID, 0);
                    return;
                case CommMessage.DisplayID.ConfirmComplete_SP:
                    // Many of the SP cases from here on reuse a base screen's title constant with
                    // an SP message constant. PasswordAuth_SP is the only one of them that clears
                    // the PIN.
                    string spConfirmationCompleteTitle = Configure.DEF_CONFIRMATION_COMPLETE_TITLE;
                    string spConfirmationCompleteMessage = Configure.DEF_CONFIRMATION_COMPLETE_SP_MESSAGE;
                    _viewModel.fTitle = SetMessage(spConfirmationCompleteTitle);
                    _viewModel.fText1 = SetMessage(spConfirmationCompleteMessage);
                    break;
                case CommMessage.DisplayID.ConfirmationCompletePrescriptionSelected_SP:
                    string spReceptionCompleteTitle = Configure.DEF_RECEPTION_COMPLETE_TITLE;
                    string spReceptionCompleteMessage = Configure.DEF_CONFIRMATION_COMPLETE_PRESCRIPTION_SP_MESSAGE;
                    _viewModel.fTitle = SetMessage(spReceptionCompleteTitle);
                    _viewModel.fText1 = SetMessage(spReceptionCompleteMessage);
                    break;
                case CommMessage.DisplayID.ConfirmationCompleteNoPrescription_SP:
                    // As with its base case, no title is set, so fTitle carries over from the
                    // previous screen.
                    string spConfirmationCompleteNoPrescriptionMessage = Configure.DEF_CONFIRMATION_COMPLETE_NO_PRESCRIPTION_SP_MESSAGE;
                    _viewModel.fText1 = SetMessage(spConfirmationCompleteNoPrescriptionMessage);
                    break;
                case CommMessage.DisplayID.InvalidQualified_SP:
                    string spInvalidQualifiedTitle = Configure.DEF_INVALIDQUALIFIED_TITLE;
                    _viewModel.fTitle = SetMessage(spInvalidQualifiedTitle);
                    string spInvalidQualifiedMessage = Configure.DEF_INVALID_QUALIFIED_SP_MESSAGE;
                    _viewModel.fText1 = SetMessage(spInvalidQualifiedMessage);
                    break;
                case CommMessage.DisplayID.PhoneTimeout_SP:
                    string spPhoneTimeoutTitle = Configure.DEF_PHONE_TIMEOUT_SP_TITLE;
                    _viewModel.fTitle = SetMessage(spPhoneTimeoutTitle);
                    string spPhoneTimeoutMessage = Configure.DEF_PHONE_TIMEOUT_SP_MESSAGE;
                    _viewModel.fText1 = SetMessage(spPhoneTimeoutMessage);
                    break;
                case CommMessage.DisplayID.PhoneDetect_SP:
                    string spPhoneDetectTitle = Configure.DEF_PHONE_DETECT_SP_TITLE;
                    _viewModel.fTitle = SetMessage(spPhoneDetectTitle);
                    string spPhoneDetectMessage = Configure.DEF_PHONE_DETECT_SP_MESSAGE;
                    _viewModel.fText1 = SetMessage(spPhoneDetectMessage);
                    break;
                case CommMessage.DisplayID.HealthInsuranceCardUnregistered_SP:
                    string spHealthInsuranceCardRegistrationUnregisteredTitle = Configure.DEF_INSURANCE_CARD_UNREGISTERED_SP_TITLE;
                    _viewModel.fTitle = SetMessage(spHealthInsuranceCardRegistrationUnregisteredTitle);
                    string spHealthInsuranceCardRegistrationUnregisteredMessage = Configure.DEF_INSURANCE_CARD_UNREGISTERED_SP_MESSAGE;
                    _viewModel.fText1 = SetMessage(spHealthInsuranceCardRegistrationUnregisteredMessage);
                    break;
                case CommMessage.DisplayID.ExpirationOfTerm_SP:
                    string spExpirationOfTermTitle = Configure.DEF_EXPIRATION_OF_TERM_TITLE;
                    _viewModel.fTitle = SetMessage(spExpirationOfTermTitle);
                    string spExpirationOfTermMessage = Configure.DEF_CREDENTIAL_EXPIRED_SP_MESSAGE;
                    _viewModel.fText1 = SetMessage(spExpirationOfTermMessage);
                    break;
                case CommMessage.DisplayID.ConnectError_SP:
                    // ConnectError_SP is one of the screens that get voice guidance below even
                    // when mVoiceGuidanceFlg is off.
                    string spConnectErrorTitle = Configure.DEF_CONNECT_ERROR_TITLE;
                    _viewModel.fTitle = SetMessage(spConnectErrorTitle);
                    string spConnectErrorMessage = Configure.DEF_CONNECTION_ERROR_SP_MESSAGE;
                    _viewModel.fText1 = SetMessage(spConnectErrorMessage);
                    break;
                case CommMessage.DisplayID.PublicExpenseInformationFalure_SP:
                    string spExpenceInfoFailureTitle = Configure.DEF_PUBLIC_EXPENSE_INFORMATION_FAILURE_TITLE;
                    _viewModel.fTitle = SetMessage(spExpenceInfoFailureTitle);
                    string spExpenceInfoFailureMessage = Configure.DEF_EXPENSE_INFORMATION_FAILURE_MESSAGE;
                    _viewModel.fText1 = SetMessage(spExpenceInfoFailureMessage);
                    break;
                case CommMessage.DisplayID.ReferralInformationFailure_SP:
                    string spReferralInformationFailureTitle = Configure.DEF_REFERRAL_INFORMATION_FAILURE_TITLE;
                    _viewModel.fTitle = SetMessage(spReferralInformationFailureTitle);
                    string spReferralInformationFailureMessage = Configure.DEF_REFERRAL_INFORMATION_FAILURE_SP_MESSAGE;
                    _viewModel.fText1 = SetMessage(spReferralInformationFailureMessage);
                    break;
                case CommMessage.DisplayID.PhoneSelect_SP:
                    string croppedPortraitTitle = Configure.DEF_PHONE_SELECT_TITLE;
                    _viewModel.fTitle = SetMessage(croppedPortraitTitle);
                    string croppedPortraitMessage = Configure.DEF_PHONE_SELECT_MESSAGE;
                    _viewModel.fText1 = SetMessage(croppedPortraitMessage);
                    break;
                case CommMessage.DisplayID.ReaderNotConnectError_SP:
                    string noCommunicateTitle = Configure.DEF_READER_NOT_CONNECT_SP_TITLE;
                    _viewModel.fTitle = SetMessage(noCommunicateTitle);
                    string noCommunicateMessage = Configure.DEF_READER_NOT_CONNECT_SP_MESSAGE;
                    _viewModel.fText1 = SetMessage(noCommunicateMessage);
                    break;
                case CommMessage.DisplayID.iPhoneGuide_SP:
                    string voliumeupTitle = Configure.DEF_IPHONE_GUIDE_SP_TITLE;
                    _viewModel.fTitle = SetMessage(voliumeupTitle);
                    string voliumeupMessage = Configure.DEF_IPHONE_GUIDE_SP_MESSAGE;
                    _viewModel.fText1 = SetMessage(voliumeupMessage);
                    break;
                case CommMessage.DisplayID.PasswordAuth_SP:
                    string securityonepassTitle = Configure.DEF_PASSWORD_AUTH_SP_TITLE;
                    _viewModel.fTitle = SetMessage(securityonepassTitle);
                    // RandomDisplaySP runs before the PIN is cleared, in the same order the
                    // regular PIN screens use with RandomDisplay.
                    this.RandomDisplaySP();
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.AndroidGuide_SP:
                    string androidVoliumeupTitle = Configure.DEF_ANDROID_GUIDE_SP_TITLE;
                    _viewModel.fTitle = SetMessage(androidVoliumeupTitle);
                    string androidVoliumeupMessage = Configure.DEF_ANDROID_GUIDE_SP_MESSAGE;
                    _viewModel.fText1 = SetMessage(androidVoliumeupMessage);
                    break;
                case CommMessage.DisplayID.PasswordError_SP:
                    string securityonepassErrorTitle = Configure.DEF_PASSWORD_ERROR_SP_TITLE;
                    // Here message is formatted into the title rather than into a text line, while
                    // fText1 gets the fixed DEF_PASSWORD_ERROR_SP_MESSAGE.
                    _viewModel.fTitle = SetMessage(string.Format(securityonepassErrorTitle, message));
                    string securityonepassErrorMessage = Configure.DEF_PASSWORD_ERROR_SP_MESSAGE;
                    _viewModel.fText1 = SetMessage(securityonepassErrorMessage);
                    break;
                case CommMessage.DisplayID.ReadFailure_SP:
                    string spError1Title = Configure.DEF_READ_FAILURE_SP_TITLE;
                    _viewModel.fTitle = SetMessage(spError1Title);
                    string spError1Message = Configure.DEF_READ_FAILURE_SP_MESSAGE;
                    _viewModel.fText1 = SetMessage(spError1Message);
                    break;
                case CommMessage.DisplayID.PasswordLock_SP:
                    // PasswordLock_SP shows fixed text and, unlike PINLocked, leaves fPin as it
                    // was.
                    string spPasswordLockTitle = Configure.DEF_PASSWORD_LOCK_SP_TITLE;
                    _viewModel.fTitle = this.SetMessage(spPasswordLockTitle);
                    string spPasswordLockMessage = Configure.DEF_PASSWORD_LOCK_SP_MESSAGE;
                    _viewModel.fText1 = this.SetMessage(spPasswordLockMessage);
                    break;
                case CommMessage.DisplayID.StaffVisualGuide:
                    string StaffVisualGuideTitle = Configure.DEF_STAFF_VISUAL_GUIDE_TITLE;
                    _viewModel.fTitle = SetMessage(StaffVisualGuideTitle);
                    string StaffVisualGuideMessage = Configure.DEF_STAFF_VISUAL_GUIDE_MESSAGE;
                    _viewModel.fText1 = SetMessage(StaffVisualGuideMessage);
                    break;
                case CommMessage.DisplayID.CertificationNumberAuth:                    
                    string CertificationNumberTitle = Configure.DEF_CERTIFICATION_NUMBER_AUTH_TITLE;
                    _viewModel.fTitle = SetMessage(CertificationNumberTitle);
                    // Both certification-number cases show DEF_CERTIFICATION_NUMBER_ERROR_MESSAGE
                    // as fText1 and differ only in their title.
                    string CertificationNumberTitleMessage = Configure.DEF_CERTIFICATION_NUMBER_ERROR_MESSAGE;
                    _viewModel.fText1 = SetMessage(CertificationNumberTitleMessage);
                    // displayID is passed by ref, so RandomDisplayStaff may replace it. The
                    // pinUpdate call after it gets whatever value comes back.
                    RandomDisplayStaff(ref displayID);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;                
                case CommMessage.DisplayID.CertificationNumberError:
                    string CertificationNumberErrTitle = Configure.DEF_CERTIFICATION_NUMBER_ERROR_TITLE;
                    _viewModel.fTitle = SetMessage(CertificationNumberErrTitle);
                    string CertificationNumberErrTitleMessage = Configure.DEF_CERTIFICATION_NUMBER_ERROR_MESSAGE;
                    _viewModel.fText1 = SetMessage(CertificationNumberErrTitleMessage);
                    // The error variant calls RandomDisplayStaff and clears the PIN in the same
                    // order, so its pinUpdate also sees the ID returned by the ref call.
                    RandomDisplayStaff(ref displayID);
                    fPin = "";
                    pinUpdate(fPin.Length, displayID);
                    break;
                case CommMessage.DisplayID.StaffVisual:
                    // StaffVisual and StaffVisualGuide set a fixed title and line only.
                    string StaffVisualTitle = Configure.DEF_STAFF_VISUAL_TITLE;
                    _viewModel.fTitle = SetMessage(StaffVisualTitle);
                    string StaffVisualMessage = Configure.DEF_STAFF_VISUAL_MESSAGE;
                    _viewModel.fText1 = SetMessage(StaffVisualMessage);
                    break;
                case CommMessage.DisplayID.PasscodeVerificationError:
                    // PasscodeVerificationError shows fixed text and does not clear the PIN.
                    string passcodeVerificationErrorTitle = Configure.DEF_PASSCODE_VERIFICATION_ERROR_TITLE;
                    _viewModel.fTitle = SetMessage(passcodeVerificationErrorTitle);
                    string passcodeVerificationErrorMessage = Configure.DEF_PASSCODE_VERIFICATION_ERROR_MESSAGE;
                    _viewModel.fText1 = SetMessage(passcodeVerificationErrorMessage);
                    break;
                case CommMessage.DisplayID.CallStaff:
                    // CallStaff fills three lines and then starts the blinking timer, after its
                    // text is in place.
                    string passcodecallstaffTitle = Configure.DEF_PASSCODE_CALLSTAFF_TITLE;
                    _viewModel.fTitle = SetMessage(passcodecallstaffTitle);
                    string passcodecallstaffMessage1 = Configure.DEF_CALLSTAFF_MESSAGE1;
                    _viewModel.fText1 = SetMessage(passcodecallstaffMessage1);
                    string passcodecallstaffMessage2 = Configure.DEF_CALLSTAFF_MESSAGE2;
                    _viewModel.fText2 = SetMessage(passcodecallstaffMessage2);
                    StartIndicatorBlinkingTimer();
                    break;
                case CommMessage.DisplayID.ScreenAfterSelectMynumber:
                    // ScreenAfterSelectMynumber sets only the title; every text line keeps its
                    // earlier value.
                    string myNumberKeepsTitle = Configure.DEF_PASSCODE_SCREEN_AFTER_SELECT_MYNUMBER_TITLE;
                    _viewModel.fTitle = SetMessage(myNumberKeepsTitle);
                    break;
                //管理者カードによる情報変更
                case CommMessage.DisplayID.ControlPanel:
                    // Only the admin sub-tab is moved here. No title or text is set, and the main
                    // tab switches to (int)ControlPanel below.
                    adminUC.tab.SelectedIndex = 10;
                    break;
            }

            // The tab page is picked by casting the DisplayID to an int, and the leave-screen
            // checks at the top compare tab.SelectedIndex against the same casts. The page order
            // in the tab control must therefore match the enum values exactly. This line runs
            // after every rewrite of displayID (the spAuthFlg remap, the PINUnmatchInput
            // rewrite and RandomDisplayStaff), so the page shown is for the rewritten ID.
            this.tab.SelectedIndex = (int)displayID;
            // This logs after the tab change, so the record shows the ID whose page is now
            // selected, after all rewrites.
            ReaderLog.Info(String.Format("DisplayID = {0}", displayID));
            // The flag is cleared only after the new page has been selected.
            this.isButtonMashingFlg = false;
            // Five screens bypass mVoiceGuidanceFlg and always get guidance: Forget,
            // NoOperation, ConnectError, ConnectError_SP and CallStaff.
            // displayID here is the final value after all rewrites, so a remapped SP screen is
            // matched by its SP ID.
            if (this.mVoiceGuidanceFlg || displayID == CommMessage.DisplayID.Forget || displayID == CommMessage.DisplayID.NoOperation || displayID == CommMessage.DisplayID.ConnectError || displayID == CommMessage.DisplayID.ConnectError_SP || displayID == CommMessage.DisplayID.CallStaff)
            {
                // The current fText1 is passed in. For screens whose case does not set fText1 (for
                // example FacePreview, EndProcessing, HealthInsuranceCardRegistration
                // and ControlPanel), it still holds the text left by an earlier screen. The
                // return skips the StopAll below.
                PlayVoiceGuidance(displayID, spAuthFlg, this._viewModel.fText1);
                return;
            }
            // This is reached only when no guidance was played, so switching to a screen without
            // guidance calls StopAll instead of playing anything.
            soundController.StopAll();
        }
    }
}
