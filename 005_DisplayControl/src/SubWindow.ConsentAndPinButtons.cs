/*
 * Handles touch input for the consent, fee-display, confirmation and PIN-entry screens of the sub
 * window, and turns each completed press into a CommMessage handed to the owner through
 * sendMsg4MainThread. Most buttons use a pair of handlers. MouseDown lights a pressed marker by
 * setting its Opacity to 1 and plays the touch sound, and MouseUp acts only if that marker is
 * still at 1, then sets it back to 0. Every handler first checks the shared isButtonMashingFlg,
 * and each MouseUp that sends a final choice or a complete PIN sets it; none of these handlers
 * clears it again, so one choice blocks every later press. PIN digits build up in fPin, are shown
 * as filled boxes by pinUpdate, and go out as a request once four digits are present.
 */
using EvdeLio;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace DisplayControl
{
    /// <summary>
    /// UWF画面(起動画面用)
    /// </summary>
    public partial class SubWindow : Window, ISubWindow
    {
        /// <summary>
        /// 同意確認操作画面。同意ボタン押下
        /// </summary>
        private void Operation_YesAgreeAuthButton_MouseUp(object sender, RoutedEventArgs e)// UWF-GUI-12
        {
            // The flag test comes before anything else, so once any final choice has been sent
            // this handler returns without logging or marking the event handled.
            if (this.isButtonMashingFlg == true) { return; }
            Button button = (Button)sender;
            // The release counts only if the sender button itself is at Opacity 1, which is the
            // state a MouseDown setting that button to 1 leaves behind; a release with the button
            // still at 0 is ignored.
            if (button.Opacity == 1)
            {
                // Marking the routed event handled stops it from bubbling up to handlers on parent
                // elements.
                e.Handled = true;
                ReaderLog.Info("Operation_YesAgreeAuthButton MouseUp");
                button.Opacity = 0;
                // The flag is raised before the message goes out, so any later press on any button
                // of this window returns at the first line of its handler.
                this.isButtonMashingFlg = true;
                CommMessage commMsg = new CommMessage();
                msgConsentOperationMsgReq req; // UWF-GUI-12
                // In this file the agree-type handlers put 0 in consentResult, and the not-agree
                // handlers put 1.
                req.consentResult = 0;
                commMsg.setMsgBody(req);
                this.owner.sendMsg4MainThread(commMsg);
            }
        }


        #region 診療費表示画面
        /// <summary>
        /// Lights NotProvideButton2_Pressed, the overlay that NotProvideButton_MouseUp tests, so a
        /// release only takes effect after a press on this button.
        /// </summary>
        private void NotProvideButton_MouseDown(object sender, MouseEventArgs e) //UWF-GUI-18持病_002
        {
            if (this.isButtonMashingFlg == true) { return; }
            e.Handled = true;
            ReaderLog.Info("NotProvideButton MouseDown");
            NotProvideButton2_Pressed.Opacity = 1;
            this.soundController.PlaySoundAns("touch"); //演出_01
        }

        private void NotProvideButton_MouseUp(object sender, RoutedEventArgs e)//UWF-GUI-18 
        {
            if (this.isButtonMashingFlg == true) { return; }
            // If the overlay is still at 0, for example because the press began elsewhere and the
            // pointer then moved onto this button, the release is ignored and the event is not
            // marked handled.
            if (NotProvideButton2_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("NotProvideButton MouseUp");
                // The overlay is hidden again before the send, so the button looks released even
                // though the flag now blocks it.
                NotProvideButton2_Pressed.Opacity = 0;
                this.isButtonMashingFlg = true;
                CommMessage commMsg = new CommMessage();
                msgChoiceExpensiveMsgReq req;
                // NOTPROVIDE and PROVIDEMEDICAL are the two offerInfo values this screen sends,
                // and both go in the same message type; the receiver tells the two buttons apart
                // only by this field.
                req.offerInfo = msgChoiceExpensiveMsgReq.InfoType.NOTPROVIDE;
                commMsg.setMsgBody(req);
                this.owner.sendMsg4MainThread(commMsg);


            }
        }

        private void ProvideMedicalButton_MouseDown(object sender, MouseEventArgs e) //UWF-GUI-18
        {
            if (this.isButtonMashingFlg == true) { return; }
            e.Handled = true;
            ReaderLog.Info("ProvideMedicalButton MouseDown");
            // ProvideMedicalButton_Pressed is the marker that ProvideMedicalButton_MouseUp checks.
            ProvideMedicalButton_Pressed.Opacity = 1;
            this.soundController.PlaySoundAns("touch"); //演出_01
        }

        private void ProvideMedicalButton_MouseUp(object sender, RoutedEventArgs e) //UWF-GUI-18
        {
            if (this.isButtonMashingFlg == true) { return; }
            // The same press-then-release rule applies as for the not-provide button, and the same
            // flag locks both buttons after either one is used.
            if (ProvideMedicalButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("ProvideMedicalButton MouseUp");
                ProvideMedicalButton_Pressed.Opacity = 0;
                this.isButtonMashingFlg = true;
                CommMessage commMsg = new CommMessage();
                msgChoiceExpensiveMsgReq req; //UWF-GUI-18
                req.offerInfo = msgChoiceExpensiveMsgReq.InfoType.PROVIDEMEDICAL;
                commMsg.setMsgBody(req);
                this.owner.sendMsg4MainThread(commMsg);


            }
        }

        /// <summary>
        /// 診療費表示画面  「キャンセル」ボタン
        /// </summary>
        private void CancelButton_MouseDown(object sender, MouseEventArgs e) //UWF-GUI-35,UWF-GUI-36,UWF-GUI-37 
        {
            // The cancel button has no separate overlay, so the sender is cast to Button and its
            // own Opacity serves as the pressed marker. This lets one handler pair be wired to
            // several cancel buttons.
            if (this.isButtonMashingFlg == true) { return; }
            e.Handled = true;
            ReaderLog.Info("CancelButton MouseDown");
            Button button = (Button)sender;
            button.Opacity = 1;
            this.soundController.PlaySoundAns("touch"); //演出_01

        }

        private void CancelButton_MouseUp(object sender, RoutedEventArgs e) //UWF-GUI-35,UWF-GUI-36,UWF-GUI-37
        {
            if (this.isButtonMashingFlg == true) { return; }
            Button button = (Button)sender;
            // Because the marker is the sender itself, a release on a different cancel button than
            // the one pressed finds Opacity 0 and does nothing.
            if (button.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("CancelButton MouseUp");
                button.Opacity = 0;
                this.isButtonMashingFlg = true;
                CommMessage commMsg = new CommMessage();
                // No body is set, so only the header ID tells the receiver that cancel was
                // pressed, unlike the choice buttons that call setMsgBody.
                commMsg.head.messageID = CommMessage.DEF_MSGID_CANCELBUTTON_REQ;
                this.owner.sendMsg4MainThread(commMsg);
            }
        }
        #endregion


        private void Inclusive_YesAgreeAuthButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.isButtonMashingFlg == true) { return; }
            e.Handled = true;
            ReaderLog.Info("Inclusive_YesAgreeAuthButton_MouseDown");
            // Inclusive_YesAgreeButton_Pressed is the marker that
            // Inclusive_YesAgreeAuthButton_MouseUp checks.
            Inclusive_YesAgreeButton_Pressed.Opacity = 1;
            this.soundController.PlaySoundAns("touch"); //演出_01
        }

        private void Inclusive_YesAgreeAuthButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (this.isButtonMashingFlg == true) { return; }
            if (Inclusive_YesAgreeButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("Inclusive_YesAgreeAuthButton_MouseUp");
                Inclusive_YesAgreeButton_Pressed.Opacity = 0;
                this.isButtonMashingFlg = true;
                CommMessage commMsg = new CommMessage();
                //保健者サバイバル「同意する」「同意しない」ボタンメッセージREQ
                msgInclusiveConsentMsgReq req;
                // 0 marks agreement here; Inclusive_NotAgreeAuthButton_MouseUp sends the same
                // message type with 1.
                req.consentResult = 0;
                commMsg.setMsgBody(req);
                this.owner.sendMsg4MainThread(commMsg);
            }
        }

        private void Inclusive_NotAgreeAuthButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.isButtonMashingFlg == true) { return; }
            e.Handled = true;
            ReaderLog.Info("Inclusive_NotAgreeAuthButton_MouseDown");
            // Inclusive_NotAgreeButton_Pressed is the marker that
            // Inclusive_NotAgreeAuthButton_MouseUp checks.
            Inclusive_NotAgreeButton_Pressed.Opacity = 1;
            this.soundController.PlaySoundAns("touch"); //演出_01
        }

        private void Inclusive_NotAgreeAuthButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (this.isButtonMashingFlg == true) { return; }
            if (Inclusive_NotAgreeButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("Inclusive_NotAgreeAuthButton_MouseUp");
                Inclusive_NotAgreeButton_Pressed.Opacity = 0;
                this.isButtonMashingFlg = true;
                CommMessage commMsg = new CommMessage();
                //保健者サバイバル「同意する」「同意しない」ボタンメッセージREQ
                msgInclusiveConsentMsgReq req;
                // 1 marks refusal. Since the message type is shared with the agree button, this
                // value is the only difference between the two requests.
                req.consentResult = 1;
                commMsg.setMsgBody(req);
                this.owner.sendMsg4MainThread(commMsg);
            }
        }

        //同意内容を見て進む（パスワードを設定して進む）ボタン
        private void ConsentInformation_ConfirmButton_MouseDown(object sender, MouseEventArgs e) // ボタン押下状態時の対応に変更
        {
            if (this.isButtonMashingFlg == true) { return; }
            e.Handled = true;
            ReaderLog.Info("ConsentInformation_ConfirmButton_MouseDown");
            // ConsentInformation_ConfirmButton_Pressed is the marker tested on release.
            ConsentInformation_ConfirmButton_Pressed.Opacity = 1;
            this.soundController.PlaySoundAns("touch"); //演出_01
        }

        private void ConsentInformation_ConfirmButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (this.isButtonMashingFlg == true) { return; }
            if (ConsentInformation_ConfirmButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("ConsentInformation_ConfirmButton_MouseUp");
                ConsentInformation_ConfirmButton_Pressed.Opacity = 0;
                this.isButtonMashingFlg = true;
                CommMessage commMsg = new CommMessage();
                // This is a header-only message; the message ID alone identifies the confirm
                // button, and no consent value is attached.
                commMsg.head.messageID = CommMessage.DEF_MSGID_CONSENT_INFORMATION_CONFIRMATION_BUTTON_SELECT;
                this.owner.sendMsg4MainThread(commMsg);
            }
        }

        private void Inheritance_YesAgreeAuthButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.isButtonMashingFlg == true) { return; }
            e.Handled = true;
            ReaderLog.Info("Inheritance_YesAgreeAuthButton_MouseDown");
            // Inheritance_YesAgreeButton_Pressed is the marker that
            // Inheritance_YesAgreeAuthButton_MouseUp checks.
            Inheritance_YesAgreeButton_Pressed.Opacity = 1;
            this.soundController.PlaySoundAns("touch"); //演出_01
        }

        private void Inheritance_YesAgreeAuthButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (this.isButtonMashingFlg == true) { return; }
            if (Inheritance_YesAgreeButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("Inheritance_YesAgreeAuthButton_MouseUp");
                Inheritance_YesAgreeButton_Pressed.Opacity = 0;
                this.isButtonMashingFlg = true;
                CommMessage commMsg = new CommMessage();
                msgInheritanceConfirmationMsgReq req;
                // This uses the same 0 for agree and 1 for not agree as the other consent pairs,
                // but in a msgInheritanceConfirmationMsgReq.
                req.consentResult = 0;
                commMsg.setMsgBody(req);
                this.owner.sendMsg4MainThread(commMsg);
            }
        }

        private void Inheritance_NotAgreeAuthButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.isButtonMashingFlg == true) { return; }
            e.Handled = true;
            ReaderLog.Info("Inheritance_NotAgreeAuthButton_MouseDown");
            // Inheritance_NotAgreeButton_Pressed is the marker that
            // Inheritance_NotAgreeAuthButton_MouseUp checks.
            Inheritance_NotAgreeButton_Pressed.Opacity = 1;
            this.soundController.PlaySoundAns("touch"); //演出_01
        }

        private void Inheritance_NotAgreeAuthButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (this.isButtonMashingFlg == true) { return; }
            if (Inheritance_NotAgreeButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("Inheritance_NotAgreeAuthButton_MouseUp");
                Inheritance_NotAgreeButton_Pressed.Opacity = 0;
                this.isButtonMashingFlg = true;
                CommMessage commMsg = new CommMessage();
                msgInheritanceConfirmationMsgReq req;
                // The value 1 is the only thing that separates this request from the one sent by
                // Inheritance_YesAgreeAuthButton_MouseUp.
                req.consentResult = 1;
                commMsg.setMsgBody(req);
                this.owner.sendMsg4MainThread(commMsg);
            }
        }

        //署名を見て戻る（同意しないで戻る）ボタン
        private void ConsentInformation_ReturnButton_MouseDown(object sender, MouseEventArgs e) // UWF-GUI-14
        {
            if (this.isButtonMashingFlg == true) { return; }
            e.Handled = true;
            ReaderLog.Info("ConsentInformation_ReturnButton_MouseDown");
            // ConsentInformation_ReturnButton_Pressed is the marker tested on release.
            ConsentInformation_ReturnButton_Pressed.Opacity = 1;
            this.soundController.PlaySoundAns("touch"); //演出_01
        }

        private void ConsentInformation_ReturnButton_MouseUp(object sender, RoutedEventArgs e) // UWF-GUI-14
        {
            if (this.isButtonMashingFlg == true) { return; }
            if (ConsentInformation_ReturnButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("ConsentInformation_ReturnButton_MouseUp");
                ConsentInformation_ReturnButton_Pressed.Opacity = 0;
                this.isButtonMashingFlg = true;
                CommMessage commMsg = new CommMessage();
                // Like the confirm button on the same screen, this return button sends only a
                // message ID, so the two differ just by the ID constant.
                commMsg.head.messageID = CommMessage.DEF_MSGID_CONSENT_INFORMATION_RETURN_BUTTON_SELECT;
                this.owner.sendMsg4MainThread(commMsg);
            }
        }

        //失効依頼状況表示
        private void CertificateInvalidation_NextButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.isButtonMashingFlg == true) { return; }
            e.Handled = true;
            ReaderLog.Info("CertificateInvalidation_NextButton_MouseDown");
            // CertificateInvalidation_NextButton_Pressed is the marker tested on release.
            CertificateInvalidation_NextButton_Pressed.Opacity = 1;
            this.soundController.PlaySoundAns("touch"); //演出_01
        }

        private void CertificateInvalidation_NextButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (this.isButtonMashingFlg == true) { return; }
            if (CertificateInvalidation_NextButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("CertificateInvalidation_NextButton_MouseUp");
                CertificateInvalidation_NextButton_Pressed.Opacity = 0;
                this.isButtonMashingFlg = true;
                CommMessage commMsg = new CommMessage();
                // This is a header-only message; after it is sent, the flag keeps this Next button
                // from sending again.
                commMsg.head.messageID = CommMessage.DEF_MSGID_CERTIFICATE_INVALIDATION_NEXT_BUTTON_SELECT;
                this.owner.sendMsg4MainThread(commMsg);
            }
        }

        //テンキー
        private void NumberButton_MouseDown(object sender, MouseEventArgs e)
        {
            // The flag is set by NumberButton_MouseUp when the fourth digit arrives, and also by
            // any final-choice button, so this debug line is written whenever the flag blocks the
            // keypad for either reason.
            if (this.isButtonMashingFlg == true)
            {
                ReaderLog.Debug("PIN入力の桁数が4桁を超えたため処理を中断");
                return;
            }
            e.Handled = true;
            ReaderLog.Info("NumberButton MouseDown");
            // Each new press clears PrevMouseUpButtonName, so the field holds a name only between
            // a completed release and the next press.
            PrevMouseUpButtonName = "";
            // The sender may be a Button from a touch or a string naming a button. The check
            // compares exact types, so a subclass of Button or any other object returns before the
            // sound plays. A string sender changes no opacity here.
            if (sender.GetType() == typeof(Button))
            {
                Button button = (Button)sender;
                button.Opacity = 1;
            }
            else if (sender.GetType() == typeof(string))
            {

            }
            else
            {
                return;
            }
            
            this.soundController.PlaySoundAns("touch"); //演出_01
            
        }

        private void NumberButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (this.isButtonMashingFlg == true)
            {
                ReaderLog.Debug("PIN入力の桁数が4桁を超えたため処理を中断");
                return;
            }

            //引数がButton型かstring型かで異なった処理をする
            Button button = new Button();
            // For a Button sender the release counts only if its MouseDown set Opacity to 1. A
            // string sender is looked up by name with FindChild and skips that check, so no
            // earlier MouseDown is needed for it.
            if (sender.GetType() == typeof(Button))
            {
                button = (Button)sender;
                if (button.Opacity != 1)
                {
                    return;
                }
            }
            else if (sender.GetType() == typeof(string))
            {
                button = FindChild<Button>(this, (string)sender);
            }
            else
            {
                return;
            }

            // The event is marked handled only after the sender type and pressed state have been
            // accepted.
            e.Handled = true;
            ReaderLog.Info("NumberButton MouseUp");

            // The name is kept in a local because it later decides which message type the
            // completed PIN is sent as.
            string name = button.Name;
            button.Opacity = 0;
            // The digit comes from the button's Content, not from its name. Concatenation turns
            // Content into text, so fPin "12" with Content "3" becomes "123".
            fPin += button.Content;
            PrevMouseUpButtonName = button.Name;
            // The digit itself is never written to the log; only a '*' or a run of '*' as long as
            // fPin appears.
            ReaderLog.Debug("button.content={0}", "*");
            // tab.SelectedIndex is cast directly to DisplayID, so the order of the tab pages must
            // match the enum values for pinUpdate to pick the right set of boxes.
            pinUpdate(fPin.Length, (CommMessage.DisplayID)tab.SelectedIndex);
            ReaderLog.Debug("NumberButton Name :{0}", name);
            ReaderLog.Debug("fPin={0}", new string('*', fPin.Length));
            // When fPin reaches exactly four characters, the PIN is submitted. With fewer, the
            // else branch sends a header-only request after each digit.
            if (fPin.Length == 4)
            {
                // Setting the flag here makes the fifth and later key presses return at the top of
                // both keypad handlers.
                this.isButtonMashingFlg = true;
                // When fPin is exactly four characters long, this Substring returns the same four
                // characters.
                fPin = fPin.Substring(0, 4); //4桁すべて入力されていたら4桁切り出し
                ReaderLog.Debug("PIN={0}", new string('*', fPin.Length));
                CommMessage commMsg = new CommMessage();

                // The message type follows the name of the button that entered the last digit.
                // "SP" is tested before "Staff", so a name containing both goes out as an SP PIN,
                // and a name with neither goes out as msgInputPINMsgReq.
                if (name.Contains("SP"))
                {
                    // SP keypad names such as SPnumeric_Button_1 and SPphone_Button_1 contain "SP"
                    // and end up here.
                    msgSPInputPINMsgReq req;
                    req.inputPin = fPin;
                    commMsg.setMsgBody(req);
                }
                else if (name.Contains("Staff"))
                {
                    // UWF-GUI-15
                    msgCertificateNumberInputMsgReq req;
                    // Staff keypad names such as Button_1_Staff contain "Staff" but not "SP", so
                    // they reach this branch.
                    req.inputPin = fPin;
                    commMsg.setMsgBody(req);
                }
                else
                {
                    // UWF-GUI-15
                    msgInputPINMsgReq req;
                    req.inputPin = fPin;
                    commMsg.setMsgBody(req);
                }
                // There is a single send for all three branches; each branch only chooses the
                // body.
                this.owner.sendMsg4MainThread(commMsg);
            }
            else
            {
                CommMessage commMsg = new CommMessage();
                // This is sent after each digit while fewer than four are present. It has no body,
                // so the receiver learns that input happened but not which digit.
                commMsg.head.messageID = CommMessage.DEF_MSGID_INPUT_PIN_REQ;
                this.owner.sendMsg4MainThread(commMsg);
            }
        }

        /// <summary>
        /// Like the cancel button, this uses the sender as its own pressed marker, and it also
        /// resets PrevMouseUpButtonName as a keypad press does.
        /// </summary>
        public void ClearButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.isButtonMashingFlg == true) { return; }
            e.Handled = true;
            ReaderLog.Info("ClearButton MouseDown");
            Button button = (Button)sender;
            button.Opacity = 1;
            PrevMouseUpButtonName = "";
            this.soundController.PlaySoundAns("touch"); //演出_01

        }
        private void ClearButton_MouseUp(object sender, RoutedEventArgs e)
        {
            // The clear key is blocked by the same flag, so a PIN cannot be edited after four
            // digits have been submitted.
            if (this.isButtonMashingFlg == true) { return; }
            Button button = (Button)sender;
            if (button.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("ClearButton MouseUp");
                button.Opacity = 0;
                // After a clear, PrevMouseUpButtonName holds the clear button's name rather than a
                // digit button's.
                PrevMouseUpButtonName = button.Name;
                // This removes only the last digit: fPin "123" becomes "12" and the display falls
                // to two filled boxes. With fPin empty, nothing changes and pinUpdate is not
                // called.
                if (fPin.Length > 0)
                {
                    fPin = fPin.Substring(0, fPin.Length - 1);
                    pinUpdate(fPin.Length, (CommMessage.DisplayID)tab.SelectedIndex);
                }

                // The header-only input request is sent even when there was no digit to remove.
                CommMessage commMsg = new CommMessage();
                commMsg.head.messageID = CommMessage.DEF_MSGID_INPUT_PIN_REQ;
                this.owner.sendMsg4MainThread(commMsg);
            }
        }

        /// <summary>
        /// Shows how many of the four PIN slots are filled. An empty slot shows its 'a' image and
        /// hides 'b', and a filled slot does the reverse. For example, num 2 shows box1b and box2b,
        /// and also box3a and box4a. The images are passed by ref, and only their Visibility is
        /// set.
        /// </summary>
        public void pinUpdate(int num, ref Image box1a, ref Image box1b, ref Image box2a, ref Image box2b, ref Image box3a, ref Image box3b, ref Image box4a, ref Image box4b)
        {
            // Each case sets all eight images, so the result depends only on num and not on what
            // was shown before.
            switch (num)
            {
                case 1:
                    box1a.Visibility = Visibility.Hidden;
                    box1b.Visibility = Visibility.Visible;

                    box2a.Visibility = Visibility.Visible;
                    box2b.Visibility = Visibility.Hidden;

                    box3a.Visibility = Visibility.Visible;
                    box3b.Visibility = Visibility.Hidden;

                    box4a.Visibility = Visibility.Visible;
                    box4b.Visibility = Visibility.Hidden;

                    break;

                case 2:

                    box1a.Visibility = Visibility.Hidden;
                    box1b.Visibility = Visibility.Visible;

                    box2a.Visibility = Visibility.Hidden;
                    box2b.Visibility = Visibility.Visible;

                    box3a.Visibility = Visibility.Visible;
                    box3b.Visibility = Visibility.Hidden;

                    box4a.Visibility = Visibility.Visible;
                    box4b.Visibility = Visibility.Hidden;

                    break;

                case 3:

                    box1a.Visibility = Visibility.Hidden;
                    box1b.Visibility = Visibility.Visible;

                    box2a.Visibility = Visibility.Hidden;
                    box2b.Visibility = Visibility.Visible;

                    box3a.Visibility = Visibility.Hidden;
                    box3b.Visibility = Visibility.Visible;

                    box4a.Visibility = Visibility.Visible;
                    box4b.Visibility = Visibility.Hidden;

                    break;

                // Four is the highest count with its own case, matching the four-digit length at
                // which NumberButton_MouseUp submits.
                case 4:

                    box1a.Visibility = Visibility.Hidden;
                    box1b.Visibility = Visibility.Visible;

                    box2a.Visibility = Visibility.Hidden;
                    box2b.Visibility = Visibility.Visible;

                    box3a.Visibility = Visibility.Hidden;
                    box3b.Visibility = Visibility.Visible;

                    box4a.Visibility = Visibility.Hidden;
                    box4b.Visibility = Visibility.Visible;

                    break;

                // The default branch covers 0, which is reached after the last digit is cleared,
                // and also any negative count or count above 4. In each of these cases all four
                // slots show as empty.
                default:

                    box1a.Visibility = Visibility.Visible;
                    box1b.Visibility = Visibility.Hidden;

                    box2a.Visibility = Visibility.Visible;
                    box2b.Visibility = Visibility.Hidden;

                    box3a.Visibility = Visibility.Visible;
                    box3b.Visibility = Visibility.Hidden;

                    box4a.Visibility = Visibility.Visible;
                    box4b.Visibility = Visibility.Hidden;

                    break;
            }


        }

        /// <summary>
        /// Chooses the set of eight box images to update from the screen ID. PINInput,
        /// PasswordAuth_SP, CertificationNumberAuth and CertificationNumberError each have their
        /// own images, and any other ID only logs the count.
        /// </summary>
        public void pinUpdate(int num, CommMessage.DisplayID displayId)
        {
            // Only the digit count is logged, never the digits.
            ReaderLog.Info("pin input Update = {0}",num);
            switch (displayId)
            {
                case CommMessage.DisplayID.PINInput:

                    pinUpdate(num, ref pinBox1a, ref pinBox1b, ref pinBox2a, ref pinBox2b, ref pinBox3a, ref pinBox3b, ref pinBox4a, ref pinBox4b);
                    break;

                case CommMessage.DisplayID.PasswordAuth_SP:

                    // The SP password screen has its own sppinBox images, so entering digits there
                    // leaves the ordinary PIN boxes unchanged.
                    pinUpdate(num, ref sppinBox1a, ref sppinBox1b, ref sppinBox2a, ref sppinBox2b, ref sppinBox3a, ref sppinBox3b, ref sppinBox4a, ref sppinBox4b);
                    break;

                case CommMessage.DisplayID.CertificationNumberAuth:

                    pinUpdate(num, ref pinBox1a_, ref pinBox1b_, ref pinBox2a_, ref pinBox2b_, ref pinBox3a_, ref pinBox3b_, ref pinBox4a_, ref pinBox4b_);
                    break;
                // CertificationNumberError uses the boxes numbered 5 to 8 with trailing
                // underscores, separate from the CertificationNumberAuth set, so the two screens
                // are updated independently.
                case CommMessage.DisplayID.CertificationNumberError:

                    pinUpdate(num, ref pinBox5a_, ref pinBox5b_, ref pinBox6a_, ref pinBox6b_, ref pinBox7a_, ref pinBox7b_, ref pinBox8a_, ref pinBox8b_);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Takes a control name and makes the matching base button fully opaque and its pressed
        /// overlay fully transparent. Matching is exact and case-sensitive, and a name that matches
        /// no case leaves every control unchanged.
        /// </summary>
        private void PinButtonPush(string name)
        {
            // The cases fall into five groups: Button1 to Button0, the doubled Button11 to
            // Button00, the SPnumeric keys, the SPphone keys and the Staff keys. Each case changes
            // exactly two controls.
            switch (name)
            {
                case "Button1_Pressed":
                    this.Button1.Opacity = 1;
                    this.Button1_Pressed.Opacity = 0;
                    break;
                case "Button2_Pressed":
                    this.Button2.Opacity = 1;
                    this.Button2_Pressed.Opacity = 0;
                    break;
                case "Button3_Pressed":
                    this.Button3.Opacity = 1;
                    this.Button3_Pressed.Opacity = 0;
                    break;
                case "Button4_Pressed":
                    this.Button4.Opacity = 1;
                    this.Button4_Pressed.Opacity = 0;
                    break;
                case "Button5_Pressed":
                    this.Button5.Opacity = 1;
                    this.Button5_Pressed.Opacity = 0;
                    break;
                case "Button6_Pressed":
                    this.Button6.Opacity = 1;
                    this.Button6_Pressed.Opacity = 0;
                    break;
                case "Button7_Pressed":
                    this.Button7.Opacity = 1;
                    this.Button7_Pressed.Opacity = 0;
                    break;
                case "Button8_Pressed":
                    this.Button8.Opacity = 1;
                    this.Button8_Pressed.Opacity = 0;
                    break;
                case "Button9_Pressed":
                // Button9 also accepts its base name, so either name gives the same reset.
                // Button0, Button99 and Button00 work the same way, while the other keys match
                // only their _Pressed name.
                case "Button9":
                    this.Button9.Opacity = 1;
                    this.Button9_Pressed.Opacity = 0;
                    break;
                case "Button0_Pressed":
                // Button0 shares its block with Button0_Pressed, and the two opacities are set in
                // the same order as in every other case.
                case "Button0":
                    this.Button0.Opacity = 1;
                    this.Button0_Pressed.Opacity = 0;
                    break;
                case "Button11_Pressed":
                    this.Button11.Opacity = 1;
                    this.Button11_Pressed.Opacity = 0;
                    break;
                case "Button22_Pressed":
                    this.Button22.Opacity = 1;
                    this.Button22_Pressed.Opacity = 0;
                    break;
                case "Button33_Pressed":
                    this.Button33.Opacity = 1;
                    this.Button33_Pressed.Opacity = 0;
                    break;
                case "Button44_Pressed":
                    this.Button44.Opacity = 1;
                    this.Button44_Pressed.Opacity = 0;
                    break;
                case "Button55_Pressed":
                    this.Button55.Opacity = 1;
                    this.Button55_Pressed.Opacity = 0;
                    break;
                case "Button66_Pressed":
                    this.Button66.Opacity = 1;
                    this.Button66_Pressed.Opacity = 0;
                    break;
                case "Button77_Pressed":
                    this.Button77.Opacity = 1;
                    this.Button77_Pressed.Opacity = 0;
                    break;
                case "Button88_Pressed":
                    this.Button88.Opacity = 1;
                    this.Button88_Pressed.Opacity = 0;
                    break;
                case "Button99_Pressed":
                // Button99 and Button00 repeat the dual-name rule of Button9 and Button0 for the
                // doubled set.
                case "Button99":
                    this.Button99.Opacity = 1;
                    this.Button99_Pressed.Opacity = 0;
                    break;
                case "Button00_Pressed":
                case "Button00":
                    this.Button00.Opacity = 1;
                    this.Button00_Pressed.Opacity = 0;
                    break;

                /////SP用/////
                case "SPnumeric_Button_1_Pressed":
                    // The SPnumeric keys follow the same pattern, named
                    // SPnumeric_Button_N_Pressed; only the _Pressed form is matched here.
                    this.SPnumeric_Button_1.Opacity = 1;
                    this.SPnumeric_Button_1_Pressed.Opacity = 0;
                    break;
                case "SPnumeric_Button_2_Pressed":
                    this.SPnumeric_Button_2.Opacity = 1;
                    this.SPnumeric_Button_2_Pressed.Opacity = 0;
                    break;
                case "SPnumeric_Button_3_Pressed":
                    this.SPnumeric_Button_3.Opacity = 1;
                    this.SPnumeric_Button_3_Pressed.Opacity = 0;
                    break;
                case "SPnumeric_Button_4_Pressed":
                    this.SPnumeric_Button_4.Opacity = 1;
                    this.SPnumeric_Button_4_Pressed.Opacity = 0;
                    break;
                case "SPnumeric_Button_5_Pressed":
                    this.SPnumeric_Button_5.Opacity = 1;
                    this.SPnumeric_Button_5_Pressed.Opacity = 0;
                    break;
                case "SPnumeric_Button_6_Pressed":
                    this.SPnumeric_Button_6.Opacity = 1;
                    this.SPnumeric_Button_6_Pressed.Opacity = 0;
                    break;
                case "SPnumeric_Button_7_Pressed":
                    this.SPnumeric_Button_7.Opacity = 1;
                    this.SPnumeric_Button_7_Pressed.Opacity = 0;
                    break;
                case "SPnumeric_Button_8_Pressed":
                    this.SPnumeric_Button_8.Opacity = 1;
                    this.SPnumeric_Button_8_Pressed.Opacity = 0;
                    break;
                case "SPnumeric_Button_9_Pressed":
                    this.SPnumeric_Button_9.Opacity = 1;
                    this.SPnumeric_Button_9_Pressed.Opacity = 0;
                    break;
                case "SPnumeric_Button_0_Pressed":
                    this.SPnumeric_Button_0.Opacity = 1;
                    this.SPnumeric_Button_0_Pressed.Opacity = 0;
                    break;

                case "SPphone_Button_1_Pressed":
                    // The SPphone keys form a second SP keypad with the same reset of the base
                    // button to 1 and the overlay to 0.
                    this.SPphone_Button_1.Opacity = 1;
                    this.SPphone_Button_1_Pressed.Opacity = 0;
                    break;
                case "SPphone_Button_2_Pressed":
                    this.SPphone_Button_2.Opacity = 1;
                    this.SPphone_Button_2_Pressed.Opacity = 0;
                    break;
                case "SPphone_Button_3_Pressed":
                    this.SPphone_Button_3.Opacity = 1;
                    this.SPphone_Button_3_Pressed.Opacity = 0;
                    break;
                case "SPphone_Button_4_Pressed":
                    this.SPphone_Button_4.Opacity = 1;
                    this.SPphone_Button_4_Pressed.Opacity = 0;
                    break;
                case "SPphone_Button_5_Pressed":
                    this.SPphone_Button_5.Opacity = 1;
                    this.SPphone_Button_5_Pressed.Opacity = 0;
                    break;
                case "SPphone_Button_6_Pressed":
                    this.SPphone_Button_6.Opacity = 1;
                    this.SPphone_Button_6_Pressed.Opacity = 0;
                    break;
                case "SPphone_Button_7_Pressed":
                    this.SPphone_Button_7.Opacity = 1;
                    this.SPphone_Button_7_Pressed.Opacity = 0;
                    break;
                case "SPphone_Button_8_Pressed":
                    this.SPphone_Button_8.Opacity = 1;
                    this.SPphone_Button_8_Pressed.Opacity = 0;
                    break;
                case "SPphone_Button_9_Pressed":
                    this.SPphone_Button_9.Opacity = 1;
                    this.SPphone_Button_9_Pressed.Opacity = 0;
                    break;
                case "SPphone_Button_0_Pressed":
                    this.SPphone_Button_0.Opacity = 1;
                    this.SPphone_Button_0_Pressed.Opacity = 0;
                    break;

                ////備・施・ボタン////
                case "Button_1_Pressed_Staff":
                    // Staff names put _Pressed before the _Staff suffix, so Button_1_Pressed_Staff
                    // resets Button_1_Staff; a name written as Button_1_Staff_Pressed matches
                    // nothing.
                    this.Button_1_Staff.Opacity = 1;
                    this.Button_1_Pressed_Staff.Opacity = 0;
                    break;
                case "Button_2_Pressed_Staff":
                    this.Button_2_Staff.Opacity = 1;
                    this.Button_2_Pressed_Staff.Opacity = 0;
                    break;
                case "Button_3_Pressed_Staff":
                    this.Button_3_Staff.Opacity = 1;
                    this.Button_3_Pressed_Staff.Opacity = 0;
                    break;
                case "Button_4_Pressed_Staff":
                    this.Button_4_Staff.Opacity = 1;
                    this.Button_4_Pressed_Staff.Opacity = 0;
                    break;
                case "Button_5_Pressed_Staff":
                    this.Button_5_Staff.Opacity = 1;
                    this.Button_5_Pressed_Staff.Opacity = 0;
                    break;
                case "Button_6_Pressed_Staff":
                    this.Button_6_Staff.Opacity = 1;
                    this.Button_6_Pressed_Staff.Opacity = 0;
                    break;
                case "Button_7_Pressed_Staff":
                    this.Button_7_Staff.Opacity = 1;
                    this.Button_7_Pressed_Staff.Opacity = 0;
                    break;
                case "Button_8_Pressed_Staff":
                    this.Button_8_Staff.Opacity = 1;
                    this.Button_8_Pressed_Staff.Opacity = 0;
                    break;
                case "Button_9_Pressed_Staff":
                    this.Button_9_Staff.Opacity = 1;
                    this.Button_9_Pressed_Staff.Opacity = 0;
                    break;
                case "Button_0_Pressed_Staff":
                    this.Button_0_Staff.Opacity = 1;
                    this.Button_0_Pressed_Staff.Opacity = 0;
                    break;
                // The doubled Staff keys, Button_11 to Button_00, follow the same suffix order as
                // the single-digit Staff keys.
                case "Button_11_Pressed_Staff":
                    this.Button_11_Staff.Opacity = 1;
                    this.Button_11_Pressed_Staff.Opacity = 0;
                    break;
                case "Button_22_Pressed_Staff":
                    this.Button_22_Staff.Opacity = 1;
                    this.Button_22_Pressed_Staff.Opacity = 0;
                    break;
                case "Button_33_Pressed_Staff":
                    this.Button_33_Staff.Opacity = 1;
                    this.Button_33_Pressed_Staff.Opacity = 0;
                    break;
                case "Button_44_Pressed_Staff":
                    this.Button_44_Staff.Opacity = 1;
                    this.Button_44_Pressed_Staff.Opacity = 0;
                    break;
                case "Button_55_Pressed_Staff":
                    this.Button_55_Staff.Opacity = 1;
                    this.Button_55_Pressed_Staff.Opacity = 0;
                    break;
                case "Button_66_Pressed_Staff":
                    this.Button_66_Staff.Opacity = 1;
                    this.Button_66_Pressed_Staff.Opacity = 0;
                    break;
                case "Button_77_Pressed_Staff":
                    this.Button_77_Staff.Opacity = 1;
                    this.Button_77_Pressed_Staff.Opacity = 0;
                    break;
                case "Button_88_Pressed_Staff":
                    this.Button_88_Staff.Opacity = 1;
                    this.Button_88_Pressed_Staff.Opacity = 0;
                    break;
                case "Button_99_Pressed_Staff":
                    this.Button_99_Staff.Opacity = 1;
                    this.Button_99_Pressed_Staff.Opacity = 0;
                    break;
                case "Button_00_Pressed_Staff":
                    // This is the last case. With no default branch, any name not listed above
                    // falls through the switch without changing a control.
                    this.Button_00_Staff.Opacity = 1;
                    this.Button_00_Pressed_Staff.Opacity = 0;
                    break;
            }
        }
    }

}
