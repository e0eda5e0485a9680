/*
 * Drives the sub screen's touch buttons. Each button is a pair of images: a normal one and a
 * pressed overlay whose Opacity also records that a press is in progress. A MouseDown handler
 * shows the overlay and plays the touch sound. The matching MouseUp handler acts only if the
 * overlay is still shown: it hides the overlay, raises the shared isButtonMashingFlg and posts a
 * CommMessage through owner.sendMsg4MainThread. Button_Clear returns every pair to the unpressed
 * look, while the terms scroll buttons use the same press pattern without the flag, move the Terms
 * viewer by fScrollOffset and switch their images through ScrollButtonStateChange.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Serialization;
using EvdeLio;

namespace DisplayControl
{
    /// <summary>
    /// サブ画面
    /// </summary>
    public partial class SubWindow : Window, ISubWindow
    {
        /// <summary>
        /// ボタン状態を初期化(IsEnableをfalse→trueにする時、画像が変わらない場合があるため、IsEnable制御ボタンを全てPress表示でない状態にする)
        /// </summary>
        private void Button_Clear()
        {
            // スタッフ呼出_マイナ番号カードなど、1個でもOpacity変更されているならすべてクリア
            Standby_UseMynumberInvalidButton.Opacity     = 1.0;
            // Every pair is reset the same way: the pressed overlay goes to 0 and the normal image
            // to 1. The MouseUp handlers below act only when their overlay is exactly 1, so
            // clearing it here also voids any press whose release has not arrived yet. A finger
            // lifted after this reset therefore sends no message.
            Standby_UseMynumberButton_Pressed.Opacity    = 0.0;
            Standby_UseMynumberButton.Opacity            = 1.0;
            // Only Opacity is changed in this method. Visibility, IsEnabled and ZIndex of every
            // element keep whatever values they had, so an invalid image and its valid counterpart
            // both end up at 1 here.
            Standby_UseSmartphonInvalidButton.Opacity    = 1.0;
            Standby_UseSmartphonButton_Pressed.Opacity   = 0.0;
            Standby_UseSmartphonButton.Opacity           = 1.0;
            // The voice guidance toggle is not forced to a fixed look. It is redrawn from
            // mVoiceGuidanceFlg, so the current on or off setting survives the reset while
            // everything around it is cleared.
            SetVoiceGuidanceToggleStatus(mVoiceGuidanceFlg);
            // From here on every line pair keeps the normal 1, pressed 0 rule. A button added to a
            // screen needs both of its elements listed here; otherwise an overlay left at 1 would
            // still pass that button's MouseUp check after the reset.
            Cancel_SelectButton.Opacity                  = 1.0;
            CancelPressed_SelectButton.Opacity           = 0.0;
            PinButton.Opacity                            = 1.0;
            PinPressedButton.Opacity                     = 0.0;
            FaceButton.Opacity                           = 1.0;
            FacePressedButton.Opacity                    = 0.0;
            // The keypad sets are reset key by key, including their clear keys, so a digit that
            // was held down when the screen changed cannot count as pressed on the next input
            // screen.
            Button1.Opacity                              = 1.0;
            Button1_Pressed.Opacity                      = 0.0;
            Button2.Opacity                              = 1.0;
            Button2_Pressed.Opacity                      = 0.0;
            Button3.Opacity                              = 1.0;
            Button3_Pressed.Opacity                      = 0.0;
            Button4.Opacity                              = 1.0;
            Button4_Pressed.Opacity                      = 0.0;
            Button5.Opacity                              = 1.0;
            Button5_Pressed.Opacity                      = 0.0;
            Button6.Opacity                              = 1.0;
            Button6_Pressed.Opacity                      = 0.0;
            Button7.Opacity                              = 1.0;
            Button7_Pressed.Opacity                      = 0.0;
            Button8.Opacity                              = 1.0;
            Button8_Pressed.Opacity                      = 0.0;
            Button9.Opacity                              = 1.0;
            Button9_Pressed.Opacity                      = 0.0;
            Button0.Opacity                              = 1.0;
            Button0_Pressed.Opacity                      = 0.0;
            ClearButton0.Opacity                         = 1.0;
            ClearButton0_Pressed.Opacity                 = 0.0;
            Button11.Opacity                             = 1.0;
            Button11_Pressed.Opacity                     = 0.0;
            Button22.Opacity                             = 1.0;
            Button22_Pressed.Opacity                     = 0.0;
            Button33.Opacity                             = 1.0;
            Button33_Pressed.Opacity                     = 0.0;
            Button44.Opacity                             = 1.0;
            Button44_Pressed.Opacity                     = 0.0;
            Button55.Opacity                             = 1.0;
            Button55_Pressed.Opacity                     = 0.0;
            Button66.Opacity                             = 1.0;
            Button66_Pressed.Opacity                     = 0.0;
            Button77.Opacity                             = 1.0;
            Button77_Pressed.Opacity                     = 0.0;
            Button88.Opacity                             = 1.0;
            Button88_Pressed.Opacity                     = 0.0;
            Button99.Opacity                             = 1.0;
            Button99_Pressed.Opacity                     = 0.0;
            Button00.Opacity                             = 1.0;
            Button00_Pressed.Opacity                     = 0.0;
            SPphone_Button_1.Opacity                     = 1.0;
            SPphone_Button_1_Pressed.Opacity             = 0.0;
            SPphone_Button_2.Opacity                     = 1.0;
            SPphone_Button_2_Pressed.Opacity             = 0.0;
            SPphone_Button_3.Opacity                     = 1.0;
            SPphone_Button_3_Pressed.Opacity             = 0.0;
            SPphone_Button_4.Opacity                     = 1.0;
            SPphone_Button_4_Pressed.Opacity             = 0.0;
            SPphone_Button_5.Opacity                     = 1.0;
            SPphone_Button_5_Pressed.Opacity             = 0.0;
            SPphone_Button_6.Opacity                     = 1.0;
            SPphone_Button_6_Pressed.Opacity             = 0.0;
            SPphone_Button_7.Opacity                     = 1.0;
            SPphone_Button_7_Pressed.Opacity             = 0.0;
            SPphone_Button_8.Opacity                     = 1.0;
            SPphone_Button_8_Pressed.Opacity             = 0.0;
            SPphone_Button_9.Opacity                     = 1.0;
            SPphone_Button_9_Pressed.Opacity             = 0.0;
            SPphone_Button_0.Opacity                     = 1.0;
            SPphone_Button_0_Pressed.Opacity             = 0.0;
            SPphone_ClearButton_0.Opacity                = 1.0;
            SPphone_ClearButton_0_Pressed.Opacity        = 0.0;
            SPnumeric_Button_1.Opacity                   = 1.0;
            SPnumeric_Button_1_Pressed.Opacity           = 0.0;
            SPnumeric_Button_2.Opacity                   = 1.0;
            SPnumeric_Button_2_Pressed.Opacity           = 0.0;
            SPnumeric_Button_3.Opacity                   = 1.0;
            SPnumeric_Button_3_Pressed.Opacity           = 0.0;
            SPnumeric_Button_4.Opacity                   = 1.0;
            SPnumeric_Button_4_Pressed.Opacity           = 0.0;
            SPnumeric_Button_5.Opacity                   = 1.0;
            SPnumeric_Button_5_Pressed.Opacity           = 0.0;
            SPnumeric_Button_6.Opacity                   = 1.0;
            SPnumeric_Button_6_Pressed.Opacity           = 0.0;
            SPnumeric_Button_7.Opacity                   = 1.0;
            SPnumeric_Button_7_Pressed.Opacity           = 0.0;
            SPnumeric_Button_8.Opacity                   = 1.0;
            SPnumeric_Button_8_Pressed.Opacity           = 0.0;
            SPnumeric_Button_9.Opacity                   = 1.0;
            SPnumeric_Button_9_Pressed.Opacity           = 0.0;
            SPnumeric_Button_0.Opacity                   = 1.0;
            SPnumeric_Button_0_Pressed.Opacity           = 0.0;
            Button_11_Staff.Opacity                      = 1.0;
            Button_11_Pressed_Staff.Opacity              = 0.0;
            Button_22_Staff.Opacity                      = 1.0;
            Button_22_Pressed_Staff.Opacity              = 0.0;
            Button_33_Staff.Opacity                      = 1.0;
            Button_33_Pressed_Staff.Opacity              = 0.0;
            Button_44_Staff.Opacity                      = 1.0;
            Button_44_Pressed_Staff.Opacity              = 0.0;
            Button_55_Staff.Opacity                      = 1.0;
            Button_55_Pressed_Staff.Opacity              = 0.0;
            Button_66_Staff.Opacity                      = 1.0;
            Button_66_Pressed_Staff.Opacity              = 0.0;
            Button_77_Staff.Opacity                      = 1.0;
            Button_77_Pressed_Staff.Opacity              = 0.0;
            Button_88_Staff.Opacity                      = 1.0;
            Button_88_Pressed_Staff.Opacity              = 0.0;
            Button_99_Staff.Opacity                      = 1.0;
            Button_99_Pressed_Staff.Opacity              = 0.0;
            Button_00_Staff.Opacity                      = 1.0;
            Button_00_Pressed_Staff.Opacity              = 0.0;
            Button_1_Staff.Opacity                       = 1.0;
            Button_1_Pressed_Staff.Opacity               = 0.0;
            Button_2_Staff.Opacity                       = 1.0;
            Button_2_Pressed_Staff.Opacity               = 0.0;
            Button_3_Staff.Opacity                       = 1.0;
            Button_3_Pressed_Staff.Opacity               = 0.0;
            Button_4_Staff.Opacity                       = 1.0;
            Button_4_Pressed_Staff.Opacity               = 0.0;
            Button_5_Staff.Opacity                       = 1.0;
            Button_5_Pressed_Staff.Opacity               = 0.0;
            Button_6_Staff.Opacity                       = 1.0;
            Button_6_Pressed_Staff.Opacity               = 0.0;
            Button_7_Staff.Opacity                       = 1.0;
            Button_7_Pressed_Staff.Opacity               = 0.0;
            Button_8_Staff.Opacity                       = 1.0;
            Button_8_Pressed_Staff.Opacity               = 0.0;
            Button_9_Staff.Opacity                       = 1.0;
            Button_9_Pressed_Staff.Opacity               = 0.0;
            Button_0_Staff.Opacity                       = 1.0;
            Button_0_Pressed_Staff.Opacity               = 0.0;
            ClearButton_0.Opacity                        = 1.0;
            ClearButton_0_Pressed.Opacity                = 0.0;
            ClearButton_00.Opacity                       = 1.0;
            ClearButton_00_Pressed.Opacity               = 0.0;
            // In these two pairs the overlay is assigned before the normal image. The order inside
            // a pair makes no difference, because nothing reads either value between the two
            // assignments.
            PinRemaining_NextButton_Pressed.Opacity      = 0.0;
            PinRemaining_NextButton.Opacity              = 1.0;
            PinRemaining_AbortButton_Pressed.Opacity     = 0.0;
            PinRemaining_AbortButton.Opacity             = 1.0;
            Pharm_NotAgreeButton.Opacity                 = 1.0;
            Pharm_NotAgreeButton_Pressed.Opacity         = 0.0;
            Pharm_YesAgreeButton.Opacity                 = 1.0;
            Pharm_YesAgreeButton_Pressed.Opacity         = 0.0;
            Health_NotAgreeButton.Opacity                = 1.0;
            Health_NotAgreeButton_Pressed.Opacity        = 0.0;
            Health_YesAgreeButton.Opacity                = 1.0;
            Health_YesAgreeButton_Pressed.Opacity        = 0.0;
            NextButton.Opacity                           = 1.0;
            NextButton_Pressed.Opacity                   = 0.0;
            NotProvideButton2.Opacity                    = 1.0;
            NotProvideButton2_Pressed.Opacity            = 0.0;
            ProvideMedicalButton.Opacity                 = 1.0;
            ProvideMedicalButton_Pressed.Opacity         = 0.0;
            PinAuthSelect.Opacity                        = 1.0;
            PinAuthSelectPressed.Opacity                 = 0.0;
            FaceAuthSelect.Opacity                       = 1.0;
            FaceAuthSelectPressed.Opacity                = 0.0;
            PinAuthSelect_StaffCheck.Opacity             = 1.0;
            PinAuthSelect_StaffCheckPressed.Opacity      = 0.0;
            PinAuthSelect2.Opacity                       = 1.0;
            PinAuthSelect2Pressed.Opacity                = 0.0;
            PinAuthSelect2_StaffCheck.Opacity            = 1.0;
            PinAuthSelect2_StaffCheckPressed.Opacity     = 0.0;
            // The registration pairs reset here are the ones the handlers below press and release.
            // RegistButton's overlay is RegistPresedButton, the same element that
            // RegistButton_MouseDown and RegistButton_MouseUp use.
            NotRegistButton.Opacity                      = 1.0;
            NotRegistButtonPressed.Opacity               = 0.0;
            RegistButton.Opacity                         = 1.0;
            RegistPresedButton.Opacity                   = 0.0;
            RegistCancelButton.Opacity                   = 1.0;
            RegistCancelPressedButton.Opacity            = 0.0;
            RegistStartButton.Opacity                    = 1.0;
            RegistStartPressedButton.Opacity             = 0.0;
            RegistEndButton.Opacity                      = 1.0;
            RegistEndPressedButton.Opacity               = 0.0;
            Diagnosis_YesAgreeButton.Opacity             = 1.0;
            Diagnosis_YesAgreeButton_Pressed.Opacity     = 0.0;
            Diagnosis_NotAgreeButton.Opacity             = 1.0;
            Diagnosis_NotAgreeButton_Pressed.Opacity     = 0.0;
            PaperFormButton.Opacity                      = 1.0;
            PaperFormButton_Pressed.Opacity              = 0.0;
            ElectronicFormButton.Opacity                 = 1.0;
            ElectronicFormButton_Pressed.Opacity         = 0.0;
            Paper_Button.Opacity                         = 1.0;
            PaperButton_Pressed.Opacity                  = 0.0;
            ElectronicButton.Opacity                     = 1.0;
            ElectronicButton_Pressed.Opacity             = 0.0;
            DoNotKnowButton.Opacity                      = 1.0;
            DoNotKnowButton_Pressed.Opacity              = 0.0;
            YesAllButton.Opacity                         = 1.0;
            YesAllButton_Pressed.Opacity                 = 0.0;
            IndivisualButton.Opacity                     = 1.0;
            IndivisualButton_Pressed.Opacity             = 0.0;
            Prescription_BackButton.Opacity              = 1.0;
            Prescription_BackButton_Pressed.Opacity      = 0.0;
            Prescription_NextButton.Opacity              = 1.0;
            Prescription_NextButton_Pressed.Opacity      = 0.0;
            Prescription_1.Opacity                       = 1.0;
            Prescription_1_Pressed.Opacity               = 0.0;
            Prescription_SelectCompleteButton.Opacity    = 1.0;
            Prescription_SelectCompleteButton_Pressed.Opacity = 0.0;
            Prescription_2.Opacity                       = 1.0;
            Prescription_2_Pressed.Opacity               = 0.0;
            ExpiredPreButton.Opacity                     = 1.0;
            ExpiredPreButton_Pressed.Opacity             = 0.0;
            Operation_NotAgreeButton.Opacity             = 1.0;
            Operation_NotAgreeButton_Pressed.Opacity     = 0.0;
            Operation_YesAgreeButton.Opacity             = 1.0;
            Operation_YesAgreeButton_Pressed.Opacity     = 0.0;
            ConfirmedButton.Opacity                      = 1.0;
            ConfirmedButton_Pressed.Opacity              = 0.0;
            ContactedButton.Opacity                      = 1.0;
            ContactedButton_Pressed.Opacity              = 0.0;
            NoContactedButton.Opacity                    = 1.0;
            NoContactedButton_Pressed.Opacity            = 0.0;
            BothButton.Opacity                           = 1.0;
            BothButton_Pressed.Opacity                   = 0.0;
            NotPublicExpenseButton.Opacity               = 1.0;
            NotPublicExpenseButton_Pressed.Opacity       = 0.0;
            YesPublicExpenseButton.Opacity               = 1.0;
            YesPublicExpenseButton_Pressed.Opacity       = 0.0;
            Inclusive_YesAgreeButton.Opacity             = 1.0;
            Inclusive_YesAgreeButton_Pressed.Opacity     = 0.0;
            Inclusive_NotAgreeButton.Opacity             = 1.0;
            Inclusive_NotAgreeButton_Pressed.Opacity     = 0.0;
            ConsentInformation_ConfirmButton.Opacity     = 1.0;
            ConsentInformation_ConfirmButton_Pressed.Opacity  = 0.0;
            Inheritance_YesAgreeButton.Opacity           = 1.0;
            Inheritance_YesAgreeButton_Pressed.Opacity   = 0.0;
            Inheritance_NotAgreeButton.Opacity           = 1.0;
            Inheritance_NotAgreeButton_Pressed.Opacity   = 0.0;
            ConsentInformation_ReturnButton.Opacity      = 1.0;
            ConsentInformation_ReturnButton_Pressed.Opacity   = 0.0;
            CertificateInvalidation_NextButton.Opacity    = 1.0;
            CertificateInvalidation_NextButton_Pressed.Opacity = 0.0;
            Referral_BackButton.Opacity                  = 1.0;
            Referral_BackButton_Pressed.Opacity          = 0.0;
            Referral_NextButton.Opacity                  = 1.0;
            Referral_NextButton_Pressed.Opacity          = 0.0;
            Referral_SelectCompleteButton.Opacity        = 1.0;
            Referral_SelectCompleteButton_Pressed.Opacity = 0.0;
            Referral_1.Opacity                           = 1.0;
            Referral_1_Pressed.Opacity                   = 0.0;
            Referral_2.Opacity                           = 1.0;
            Referral_2_Pressed.Opacity                   = 0.0;
            OperationInfo_NotAgreeButton.Opacity         = 1.0;
            OperationInfo_NotAgreeButton_Pressed.Opacity = 0.0;
            OperationInfo_YesAgreeButton.Opacity         = 1.0;
            OperationInfo_YesAgreeButton_Pressed.Opacity = 0.0;
            DiagnosisInfo_YesAgreeButton.Opacity         = 1.0;
            DiagnosisInfo_YesAgreeButton_Pressed.Opacity = 0.0;
            DiagnosisInfo_NotAgreeButton.Opacity         = 1.0;
            DiagnosisInfo_NotAgreeButton_Pressed.Opacity = 0.0;
            Cancel_SP_EndButton.Opacity                  = 1.0;
            Cancel_SP_EndButton_Pressed.Opacity          = 0.0;
            SP_NotProvideButton2.Opacity                 = 1.0;
            SP_NotProvideButton2_Pressed.Opacity         = 0.0;
            SP_ProvideMedicalButton.Opacity              = 1.0;
            SP_ProvideMedicalButton_Pressed.Opacity      = 0.0;
            SPUseGrantRecipient_NextButton.Opacity       = 1.0;
            SPUseGrantRecipient_NextButton_Pressed.Opacity  = 0.0;
            SP_NotProvideButton3.Opacity                 = 1.0;
            SP_NotProvideButton3_Pressed.Opacity         = 0.0;
            SP_IndividualProvideButton.Opacity           = 1.0;
            SP_IndividualProvideButton_Pressed.Opacity   = 0.0;
            SP_AllProvideButton.Opacity                  = 1.0;
            SP_AllProvideButton_Pressed.Opacity          = 0.0;
            Subsidy_BackButton.Opacity                   = 1.0;
            Subsidy_BackButton_Pressed.Opacity           = 0.0;
            Subsidy_NextButton.Opacity                   = 1.0;
            Subsidy_NextButton_Pressed.Opacity           = 0.0;
            Subsidy_1.Opacity                            = 1.0;
            Subsidy_1_Pressed.Opacity                    = 0.0;
            Subsidy_2.Opacity                            = 1.0;
            Subsidy_2_Pressed.Opacity                    = 0.0;
            Subsidy_SelectCompleteButton.Opacity         = 1.0;
            Subsidy_SelectCompleteButton_Pressed.Opacity = 0.0;
            SPConfirm_EndButton.Opacity                  = 1.0;
            SPConfirm_EndButton_Pressed.Opacity          = 0.0;
            SPConfirmPrescription_EndButton.Opacity      = 1.0;
            SPConfirmPrescription_EndButton_Pressed.Opacity   = 0.0;
            SPKarteZero_EndButton.Opacity                = 1.0;
            SPKarteZero_EndButton_Pressed.Opacity        = 0.0;
            CredentialError_EndButton.Opacity            = 1.0;
            CredentialAbort_EndButton_Pressed.Opacity    = 0.0;
            SPNoOperationAbort_EndButton.Opacity         = 1.0;
            SPNoOperationAbort_EndButton_Pressed.Opacity = 0.0;
            Unregistered_EndButton.Opacity               = 1.0;
            Unregistered_EndButton_Pressed.Opacity       = 0.0;
            SPExpired_EndButton.Opacity                  = 1.0;
            SPExpired_EndButton_Pressed.Opacity          = 0.0;
            SPConnectionError_EndButton.Opacity          = 1.0;
            SPConnectionError_EndButton_Pressed.Opacity  = 0.0;
            SPPublicExpenseError_EndButton.Opacity       = 1.0;
            SPPublicExpenseError_EndButton_Pressed.Opacity    = 0.0;
            SPReferralInformationError_EndButton.Opacity = 1.0;
            SPReferralInformationError_EndButton_Pressed.Opacity  = 0.0;
            SelectSPType_AbortButton.Opacity             = 1.0;
            SelectSPType_AbortButton_Pressed.Opacity     = 0.0;
            SelectSPType_AndroidButton.Opacity           = 1.0;
            SelectSPType_AndroidButton_Pressed.Opacity   = 0.0;
            SelectSPType_iPhoneButton.Opacity            = 1.0;
            SelectSPType_iPhoneButton_Pressed.Opacity    = 0.0;
            SPReaderNotConnect_EndButton.Opacity         = 1.0;
            SPReaderNotConnect_EndButton_Pressed.Opacity = 0.0;
            iPhoneTouch_AbortButton.Opacity              = 1.0;
            iPhoneTouch_AbortButton_Pressed.Opacity      = 0.0;
            AndroidTouch_AbortButton.Opacity             = 1.0;
            AndroidTouch_AbortButton_Pressed.Opacity     = 0.0;
            SPPinAuthError_AbortButton.Opacity           = 1.0;
            SPPinAuthError_AbortButton_Pressed.Opacity   = 0.0;
            SPPinAuthError_ResetButton.Opacity           = 1.0;
            SPPinAuthError_ResetButton_Pressed.Opacity   = 0.0;
            SPLoadFail_AbortButton.Opacity               = 1.0;
            SPLoadFail_AbortButton_Pressed.Opacity       = 0.0;
            SPLoadFail_ResetButton.Opacity               = 1.0;
            SPLoadFail_ResetButton_Pressed.Opacity       = 0.0;
            SPPinUnavailable_EndButton.Opacity           = 1.0;
            SPPinUnavailable_EndButton_Pressed.Opacity   = 0.0;
            VisuallyAuth_CancelButton.Opacity            = 1.0;
            VisuallyAuth_CancelButton_Pressed.Opacity    = 0.0;
            SPMiscError_EndButton.Opacity                = 1.0;
            SPMiscError_EndButton_Pressed.Opacity        = 0.0;
            CallStaff_ReCallButton.Opacity               = 1.0;
            CallStaff_ReCallButton_Pressed.Opacity       = 0.0;
            CallStaff_GoBackButton.Opacity               = 1.0;
            CallStaff_GoBackButton_Pressed.Opacity       = 0.0;
            PinReaining_AbortButton.Opacity              = 1.0;
            PinReaining_AbortButton_Pressed.Opacity      = 0.0;
        }

        /// <summary>
        /// 「新規加入しない」ボタン押下時
        /// </summary>
        private void NotRegistButton_MouseDown(object sender, MouseEventArgs e)
        {
            // While the mashing flag is up, the press is ignored. Because e.Handled is left unset
            // in that case, the event keeps routing to other handlers.
            if (isButtonMashingFlg) return;
            // Marking the event handled stops it from bubbling to parent elements, so only this
            // button reacts to the touch.
            e.Handled = true;
            ReaderLog.Info("NotRegistButton MouseDown");

            // The overlay at 1 is both the pressed look and the mark that a press started on this
            // button. NotRegistButton_MouseUp checks for exactly this value.
            NotRegistButtonPressed.Opacity = 1;
            // The touch sound plays on press, not on release, so it is heard even if the release
            // later fails its check.
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// Sends the registration reception answer with choice 1u. RegistButton_MouseUp sends the
        /// same message type with choice 0u, so choice is the only field in what is sent that tells
        /// the two buttons apart.
        /// </summary>
        private void NotRegistButton_MouseUp(object sender, System.Windows.RoutedEventArgs e)
        {
            if (isButtonMashingFlg) return;
            // A release counts only if the overlay is still at exactly 1. That means this button's
            // MouseDown ran and neither Button_Clear nor an earlier release has reset it since. A
            // press that began on another element sends nothing here.
            if (NotRegistButtonPressed.Opacity == 1) // 誤動作防止
            {
                e.Handled = true;
                ReaderLog.Info("NotRegistButton MouseUp");
                
                // Hiding the overlay consumes the press. A second MouseUp for the same touch then
                // fails the check above.
                NotRegistButtonPressed.Opacity = 0;

                // ボタンマッシング対策
                isButtonMashingFlg = true;
                
                // The flag is raised before the message is built and sent. From then on every
                // guarded handler in this file ignores input. No handler here lowers the flag, and
                // Button_Clear leaves it untouched as well.
                CommMessage msg = new CommMessage();
                // The body is a msgFirstRegistrationReceptionMsg whose only set field is choice.
                // setMsgBody attaches it to the envelope before dispatch.
                msgFirstRegistrationReceptionMsg msgFirstRegistrationReceptionMsg = new msgFirstRegistrationReceptionMsg()
                {
                    choice = 1u
                };

                msg.setMsgBody(msgFirstRegistrationReceptionMsg);
    
                // The handler changes no screen itself. After this call the only local effects are
                // the hidden overlay and the raised flag.
                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// 「新規加入的について」ボタン押下時
        /// </summary>
        private void RegistButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Same guard as NotRegistButton_MouseDown: while the flag is up, this press neither
            // shows the overlay nor plays the sound.
            if (isButtonMashingFlg) return;
            e.Handled = true;
            ReaderLog.Info("RegistButton MouseDown");

            // RegistPresedButton is this button's overlay, and RegistButton_MouseUp tests this
            // same element.
            RegistPresedButton.Opacity = 1;
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// 「新規加入的について」ボタン押下時
        /// </summary>
        private void RegistButton_MouseUp(object sender, System.Windows.RoutedEventArgs e)
        {
            // The flag is checked before the overlay. A press that began before another button
            // raised the flag still shows the overlay, but its release does nothing.
            if (isButtonMashingFlg) return;
            if (RegistPresedButton.Opacity == 1) // 誤動作防止
            {
                e.Handled = true;
                ReaderLog.Info("RegistButton MouseUp");
                
                // Resetting the overlay before sending means a repeated release event cannot send
                // the message twice.
                RegistPresedButton.Opacity = 0;

                // ボタンマッシング対策
                isButtonMashingFlg = true;
                
                // Same message type as NotRegistButton_MouseUp, but with choice 0u.
                CommMessage msg = new CommMessage();
                msgFirstRegistrationReceptionMsg msgFirstRegistrationReceptionMsg = new msgFirstRegistrationReceptionMsg()
                {
                    choice = 0u
                };

                msg.setMsgBody(msgFirstRegistrationReceptionMsg);
    
                // After this send, all flag-guarded buttons in this file stay inert.
                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// テキスト操作時
        /// </summary>
        private void TermsTextBox_scroll(object sender, MouseEventArgs e)
        {
            // Runs on each of the terms text's scroll mouse events. It has no mashing guard and
            // does not set e.Handled, so it also runs after a registration button has raised the
            // flag, and the event keeps routing.
            ReaderLog.Info("TermsTextBox scroll");
            
            // The touch sound plays for each event, so continuous scrolling repeats it.
            soundController.PlaySoundAns("touch", true);
            
            // Each event sends a msgBuzzerExtendMsgReq. Its displayID is the selected tab index
            // cast straight to CommMessage.DisplayID, so the tab order must line up with that
            // enum's values. For example, with the third tab selected the index is 2, and the
            // member with value 2 is what gets sent.
            CommMessage msg = new CommMessage();
            msgBuzzerExtendMsgReq msgBuzzerExtendMsgReq = new msgBuzzerExtendMsgReq();
            msgBuzzerExtendMsgReq.displayID = (CommMessage.DisplayID)tab.SelectedIndex;
            msg.setMsgBody(msgBuzzerExtendMsgReq);
    
            owner.sendMsg4MainThread(msg);
        }

        /// <summary>
        /// (文読み上げ用)規約書面位置調整ボタン（上）
        /// </summary>
        private void TermsScrollUpButton_MouseDown(object sender, MouseEventArgs e)
        {
            // The scroll buttons skip the mashing guard, so the terms can still be moved while
            // that flag is up.
            e.Handled = true;
            ReaderLog.Info("TermsScrollUpButton_MouseDown");

            ((Button)sender).Opacity = 1;
            // Here the sender's own Opacity is the pressed state: 1 while held, 0 otherwise, and
            // the MouseUp handler reads the same element. Clearing PrevMouseUpButtonName marks
            // that no release has completed for the current press.
            PrevMouseUpButtonName = "";
            // As with the other buttons, the sound plays on press.
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// Moves the terms up by one fScrollOffset step per completed press and records the
        /// released button's name.
        /// </summary>
        private void TermsScrollUpButton_MouseUp(object sender, System.Windows.RoutedEventArgs e)
        {
            // The cast requires this handler to be attached only to Button elements; any other
            // sender throws InvalidCastException here.
            Button button = (Button)sender;
            // Same press check as the registration buttons, applied to the sender. A release with
            // no matching press leaves the text where it is.
            if (button.Opacity == 1) // 誤動作防止
            {
                e.Handled = true;
                ReaderLog.Info("TermsScrollUpButton_MouseUp");

                button.Opacity = 0;
                // The name is stored only on a completed release. PrevMouseUpButtonName therefore
                // holds either the last scroll button released or an empty string while a press is
                // in progress.
                PrevMouseUpButtonName = button.Name;
                
                // Each step also sends a msgBuzzerExtendMsgReq for the current tab, the same
                // request a direct scroll of the text sends.
                CommMessage msg = new CommMessage();
                msgBuzzerExtendMsgReq msgBuzzerExtendMsgReq = new msgBuzzerExtendMsgReq();
                msgBuzzerExtendMsgReq.displayID = (CommMessage.DisplayID)tab.SelectedIndex;
                msg.setMsgBody(msgBuzzerExtendMsgReq);
                owner.sendMsg4MainThread(msg);
                
                // The target is computed from the current offset and is not clamped here. With
                // VerticalOffset 100 and fScrollOffset 40 the target is 60. From 30 it is -10,
                // which ScrollButtonStateChange treats as the top.
                double scrollYPos = Terms.VerticalOffset - fScrollOffset;
                // The button images are switched from the requested target before the viewer is
                // asked to move. Their state therefore depends on the computed value rather than
                // on reading Terms.VerticalOffset back.
                ScrollButtonStateChange(scrollYPos);
                // The viewer is moved last, after the message and the image switch.
                Terms.ScrollToVerticalOffset(scrollYPos);
            }
        }

        /// <summary>
        /// (文読み上げ用)規約書面位置調整ボタン（下）
        /// </summary>
        private void TermsScrollDownButton_MouseDown(object sender, MouseEventArgs e)
        {
            e.Handled = true;
            ReaderLog.Info("TermsScrollDownButton_MouseDown");

            ((Button)sender).Opacity = 1;
            PrevMouseUpButtonName = "";
            soundController.PlaySoundAns("touch", true);
        }
        
        /// <summary>
        /// Mirror of TermsScrollUpButton_MouseUp, except that it steps down by adding fScrollOffset
        /// instead of subtracting it.
        /// </summary>
        private void TermsScrollDownButton_MouseUp(object sender, System.Windows.RoutedEventArgs e)
        {
            Button button = (Button)sender;
            // Same press check on the sender as in the up handler.
            if (button.Opacity == 1) // 誤動作防止
            {
                e.Handled = true;
                ReaderLog.Info("TermsScrollDownButton_MouseUp");

                button.Opacity = 0;
                PrevMouseUpButtonName = button.Name;
                
                CommMessage msg = new CommMessage();
                msgBuzzerExtendMsgReq msgBuzzerExtendMsgReq = new msgBuzzerExtendMsgReq();
                msgBuzzerExtendMsgReq.displayID = (CommMessage.DisplayID)tab.SelectedIndex;
                msg.setMsgBody(msgBuzzerExtendMsgReq);
                owner.sendMsg4MainThread(msg);
                
                // With VerticalOffset 500, fScrollOffset 40 and a maximum offset of 520, the
                // target is 540. That is at or past the end, so the down button switches to its
                // end image.
                double scrollYPos = Terms.VerticalOffset + fScrollOffset;
                ScrollButtonStateChange(scrollYPos);
                Terms.ScrollToVerticalOffset(scrollYPos);
            }
        }

        /// <summary>
        /// 規約書面位置調整ボタン状態遷移処理（文読み上げ用）
        /// </summary>
        /// <param name="offset">スクロールオフセット</param>
        private void ScrollButtonStateChange(double offset)
        {
            // maxOffset is how far the text can move. With ExtentHeight 1000 and ViewportHeight
            // 400 it is 600. When the whole text fits in the view, the value is 0 or less.
            double maxOffset = Terms.ExtentHeight - Terms.ViewportHeight;
            // The top case is tested first. When the text fits (maxOffset at or below 0), an
            // offset of 0 lands here: up shows its end image and down stays active, even though
            // there is nothing to scroll.
            if (offset <= 0)
            {
                // 文スクロール上・下
                TermsScrollUpButton.Visibility = Visibility.Hidden;
                TermsScrollUpPressedButton.Visibility = Visibility.Hidden;
                TermsScrollUpEndButton.Visibility = Visibility.Visible;
                TermsScrollDownButton.Visibility = Visibility.Visible;
                TermsScrollDownPressedButton.Visibility = Visibility.Visible;
                TermsScrollDownEndButton.Visibility = Visibility.Hidden;
                // Visible elements get ZIndex 1 and hidden ones 0, so the element meant for the
                // current state also sits on top of its hidden counterpart.
                ChangeZIndex(TermsScrollUpButton, 0);
                ChangeZIndex(TermsScrollUpPressedButton, 0);
                ChangeZIndex(TermsScrollUpEndButton, 1);
                ChangeZIndex(TermsScrollDownButton, 1);
                ChangeZIndex(TermsScrollDownPressedButton, 1);
                ChangeZIndex(TermsScrollDownEndButton, 0);
            }
            else if (offset >= maxOffset)
            {
                // 文スクロール下・終端
                TermsScrollUpButton.Visibility = Visibility.Visible;
                // At or past the end, the up pair becomes active and the down pair is replaced by
                // its end image.
                TermsScrollUpPressedButton.Visibility = Visibility.Visible;
                TermsScrollUpEndButton.Visibility = Visibility.Hidden;
                ChangeZIndex(TermsScrollUpButton, 1);
                ChangeZIndex(TermsScrollUpPressedButton, 1);
                ChangeZIndex(TermsScrollUpEndButton, 0);
                TermsScrollDownButton.Visibility = Visibility.Hidden;
                TermsScrollDownPressedButton.Visibility = Visibility.Hidden;
                TermsScrollDownEndButton.Visibility = Visibility.Visible;
                ChangeZIndex(TermsScrollDownButton, 0);
                ChangeZIndex(TermsScrollDownPressedButton, 0);
                ChangeZIndex(TermsScrollDownEndButton, 1);
            }
            else
            {
                // 文スクロール可能
                TermsScrollUpButton.Visibility = Visibility.Visible;
                // Strictly between the ends, both directions are active and both end images are
                // hidden.
                TermsScrollUpPressedButton.Visibility = Visibility.Visible;
                TermsScrollUpEndButton.Visibility = Visibility.Hidden;
                TermsScrollDownButton.Visibility = Visibility.Visible;
                TermsScrollDownPressedButton.Visibility = Visibility.Visible;
                TermsScrollDownEndButton.Visibility = Visibility.Hidden;
                ChangeZIndex(TermsScrollUpButton, 1);
                ChangeZIndex(TermsScrollUpPressedButton, 1);
                ChangeZIndex(TermsScrollUpEndButton, 0);
                ChangeZIndex(TermsScrollDownButton, 1);
                ChangeZIndex(TermsScrollDownPressedButton, 1);
                ChangeZIndex(TermsScrollDownEndButton, 0);
            }
        }

        /// <summary>
        /// 規約をご確認頂いた方は「規約内容に同意する」をご押下ください押下
        /// </summary>
        private void RegistCancelButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Same flag guard as the other registration buttons: while it is up, the press is
            // neither shown nor sounded.
            if (isButtonMashingFlg) return;
            e.Handled = true;
            ReaderLog.Info("RegistCancelButton MouseDown");

            // RegistCancelPressedButton is the overlay that RegistCancelButton_MouseUp checks and
            // resets.
            RegistCancelPressedButton.Opacity = 1;
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// Sends msgFirstRegistrationMsgReq with choice 1u. RegistStartButton_MouseUp sends the
        /// same type with choice 0u, so only choice separates the two.
        /// </summary>
        private void RegistCancelButton_MouseUp(object sender, System.Windows.RoutedEventArgs e)
        {
            if (isButtonMashingFlg) return;
            // The flag is tested first, then the overlay, so only a press that began here while
            // the flag was down can send.
            if (RegistCancelPressedButton.Opacity == 1) // 誤動作防止
            {
                e.Handled = true;
                ReaderLog.Info("RegistCancelButton MouseUp");
                
                RegistCancelPressedButton.Opacity = 0;

                // ボタンマッシング対策
                isButtonMashingFlg = true;
                
                // The flag is already raised at this point, so any other guarded button touched
                // during dispatch is ignored.
                CommMessage msg = new CommMessage();
                msgFirstRegistrationMsgReq msgFirstRegistrationMsgReq = new msgFirstRegistrationMsgReq()
                {
                    choice = 1u
                };

                msg.setMsgBody(msgFirstRegistrationMsgReq);
    
                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// 規約をご確認頂いた方は「規約内容に同意する」をご押下ください押下
        /// </summary>
        private void RegistStartButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Same guard and press pattern as RegistCancelButton_MouseDown.
            if (isButtonMashingFlg) return;
            e.Handled = true;
            ReaderLog.Info("RegistStartButton MouseDown");

            // RegistStartPressedButton is the overlay that RegistStartButton_MouseUp checks and
            // resets.
            RegistStartPressedButton.Opacity = 1;
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// 規約をご確認頂いた方は「規約内容に同意する」をご押下ください押下
        /// </summary>
        private void RegistStartButton_MouseUp(object sender, System.Windows.RoutedEventArgs e)
        {
            if (isButtonMashingFlg) return;
            // A release only counts when RegistStartPressedButton is still at 1 from this button's
            // own MouseDown.
            if (RegistStartPressedButton.Opacity == 1) // 誤動作防止
            {
                e.Handled = true;
                ReaderLog.Info("RegistStartButton MouseUp");
                
                RegistStartPressedButton.Opacity = 0;

                // ボタンマッシング対策
                isButtonMashingFlg = true;
                
                // Same message type as RegistCancelButton_MouseUp, but with choice 0u.
                CommMessage msg = new CommMessage();
                msgFirstRegistrationMsgReq msgFirstRegistrationMsgReq = new msgFirstRegistrationMsgReq()
                {
                    choice = 0u
                };

                msg.setMsgBody(msgFirstRegistrationMsgReq);
    
                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// 新規加入が完了しました。「終了」ボタンを押して通常画面へお戻りください。押下
        /// </summary>
        private void RegistEndButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Same guard and press pattern as the other registration buttons.
            if (isButtonMashingFlg) return;
            e.Handled = true;
            ReaderLog.Info("RegistEndButton MouseDown");

            RegistEndPressedButton.Opacity = 1;
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// 新規加入が完了しました。「終了」ボタンを押して通常画面へお戻りください。押下
        /// </summary>
        private void RegistEndButton_MouseUp(object sender, System.Windows.RoutedEventArgs e)
        {
            if (isButtonMashingFlg) return;
            // Only a press that started on this button and was not cleared by Button_Clear passes
            // this check.
            if (RegistEndPressedButton.Opacity == 1) // 誤動作防止
            {
                e.Handled = true;
                ReaderLog.Info("RegistEndButton MouseUp");
                
                RegistEndPressedButton.Opacity = 0;

                // ボタンマッシング対策
                isButtonMashingFlg = true;
                
                // Unlike the other registration buttons, this one attaches no body; only the
                // header's messageID is set, to 20015u, before sending.
                CommMessage msg = new CommMessage();
                msg.head.messageID = 20015u;
                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// 汎用画面「次へ」押下時
        /// </summary>
        private void NextButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Same flag guard as the registration buttons.
            if (isButtonMashingFlg) return;
            e.Handled = true;
            // The log entry uses the overlay's Name, so it shows NextButton_Pressed's name rather
            // than NextButton's.
            ReaderLog.Info("{0} MouseDown", NextButton_Pressed.Name);

            NextButton_Pressed.Opacity = 1;
            soundController.PlaySoundAns("touch", true);
        }

        private void NextButton_MouseUp(object sender, System.Windows.RoutedEventArgs e)
        {
            if (isButtonMashingFlg) return;
            // A release only counts while NextButton_Pressed is still at 1 from this button's
            // MouseDown.
            if (NextButton_Pressed.Opacity == 1) // 誤動作防止
            {
                e.Handled = true;
                ReaderLog.Info("{0} MouseUp", NextButton_Pressed.Name);
                
                NextButton_Pressed.Opacity = 0;

                // ボタンマッシング対策
                isButtonMashingFlg = true;

                CommMessage msg = new CommMessage();
                // The header id is set to 20010u and a msgPrescriptionExpiredMsg body is attached
                // with expiredFlg false. This Next button therefore always reports not expired.
                msg.head.messageID = 20010u;
                msgPrescriptionExpiredMsg msgPrescriptionExpiredMsg = new msgPrescriptionExpiredMsg()
                {
                    expiredFlg = false
                };
                msg.setMsgBody(msgPrescriptionExpiredMsg);
                owner.sendMsg4MainThread(msg);
            }
        }
        
    }
}
