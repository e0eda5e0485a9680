/*
 * Turns touch-panel presses on the consent, prescription-selection, delivery,
 * issuance-confirmation, contact-method and public-expense screens of SubWindow into CommMessage
 * requests, which owner.sendMsg4MainThread hands to the main thread. Most buttons work in two
 * phases. The MouseDown handler shows a pressed overlay by setting its Opacity to 1 and plays the
 * touch sound. The MouseUp handler acts only while that overlay is still at 1: it hides the
 * overlay, sets isButtonMashingFlg and sends one message. Every handler that sets
 * isButtonMashingFlg first returns early when it is already set, and none here clears it, so only
 * one such send can happen until the flag is reset. The two prescription slots toggle selection
 * through their own touch counters, write the result into owner.mPrescriptionList and swap check
 * controls, while PrevMouseUpButtonName decides whether a MouseLeave also counts as a toggle.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Diagnostics;
using System.Windows.Media.Animation;
using System.Timers;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

using System.Xaml;
using System.Windows.Markup;

using EvdeLio;
using HardwareDriver;
using LibSPMonitor;

namespace DisplayControl
{
    /// <summary>
    /// Window1.xaml の相互作用ロジック
    /// </summary>
    public partial class SubWindow : Window, ISubWindow
    {
        #region event(Diagnosis)
        /// <summary>
        /// 問診画面_許諾しないボタンマウスダウンイベントハンドラ
        /// </summary>
        private void Diagnosis_NotAgreeAuthButton_MouseDown(object sender, MouseEventArgs e)
        {
            // While isButtonMashingFlg is set, a press is ignored completely, with no overlay, no
            // sound and no Handled flag, so after one answer has been sent the button stays inert
            // until the flag is cleared again.
            if(isButtonMashingFlg)
            {
                return;
            }
            // 黎明対応 画面遷移せずボタン押下音を鳴らす
            e.Handled = true;
            // Setting this button's Opacity to 1 is the marker that the matching MouseUp handler
            // checks, so a release is acted on only when the press also began on this button.
            ReaderLog.Info("Diagnosis_NotAgreeAuthButton MouseDown");
            (sender as Button).Opacity = 1;

            // The touch sound plays on the press itself, before any message exists, so the user
            // hears feedback even if the finger is later released somewhere else and nothing is
            // sent.
            this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_PANEL_TOUCH, true);
        }

        /// <summary>
        /// 問診画面_許諾しないボタンマウスアップイベントハンドラ
        /// </summary>
        private void Diagnosis_NotAgreeAuthButton_MouseUp(object sender, RoutedEventArgs e)
        {
            // Same guard as the press handler: once any guarded handler has sent its message, this
            // release does nothing.
            if(isButtonMashingFlg)
            {
                return;
            }

            // The as cast yields null for a sender that isn't a Button, so this handler must only
            // be attached to Button elements or the Opacity read throws.
            Button button = (sender as Button);
            // Opacity is only ever set to exactly 1 by the press handler and back to 0 here, so
            // the exact comparison is reliable; otherwise the event is left unhandled and keeps
            // routing.
            if(button.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("Diagnosis_NotAgreeAuthButton MouseUp");
                button.Opacity = 0;

                // The flag is set before the message is built and sent, so a quick second tap on
                // this or any other guarded button cannot send a second answer.
                isButtonMashingFlg = true;

                CommMessage msg = new CommMessage();
                msgConsentDiagnosisMsgReq	body = new msgConsentDiagnosisMsgReq();

                // Declining sends consentResult 1; the accepting handler below sends 0 in the same
                // message type.
                body.consentResult = 1;
                msg.setMsgBody(body);
                owner.sendMsg4MainThread(msg);
            }

        }
        #endregion

        #region event(Diagnosis)
        /// <summary>
        /// 質問画面_許諾するボタンマウスダウンイベントハンドラ
        /// </summary>
        private void Diagnosis_YesAgreeAuthButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Same guard, overlay and touch sound as the declining button's press handler, applied
            // to the accepting button.
            if (isButtonMashingFlg)
            {
                return;
            }
            // 黎明対応 画面遷移せずボタン押下音を鳴らす
            e.Handled = true;
            ReaderLog.Info("Diagnosis_YesAgreeAuthButton MouseDown");
            (sender as Button).Opacity = 1;

            this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_PANEL_TOUCH, true);
        }
        /// <summary>
        /// 質問画面_許諾するボタンマウスアップイベントハンドラ
        /// </summary>
        private void Diagnosis_YesAgreeAuthButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            Button button = (sender as Button);
            // Acts only if this button's own press handler raised the overlay to 1; a release
            // without that press passes through untouched.
            if(button.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("Diagnosis_YesAgreeAuthButton MouseUp");
                button.Opacity = 0;

                // From here on, every guarded handler ignores input, which blocks a double answer.
                isButtonMashingFlg = true;

                CommMessage msg = new CommMessage();
                msgConsentDiagnosisMsgReq body = new msgConsentDiagnosisMsgReq();

                // Accepting sends consentResult 0, the reverse of the declining handler's 1.
                body.consentResult = 0;
                msg.setMsgBody(body);
                owner.sendMsg4MainThread(msg);
            }

        }
        #endregion

        #region event(Prescription)
        /// <summary>
        /// 処方箋選択画面_処方箋ボタン押下中(チェックマーク無し)イベントハンドラ
        /// </summary>
        private void Prescription_1_Pressed_Click(object sender, MouseEventArgs e)
        {
            // Clearing PrevMouseUpButtonName when a slot is pressed means that a MouseLeave
            // arriving before the next Click does not match the recorded name and therefore
            // toggles the selection. These slot handlers don't consult isButtonMashingFlg.
            e.Handled = true;
            this.PrevMouseUpButtonName = "";

            this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_PANEL_TOUCH, true);

            ReaderLog.Info("[Info]Prescription_1_Pressed Click.");
        }

        /// <summary>
        /// 処方箋選択画面_トグルボタン１イベントハンドラ
        /// </summary>
        private void Prescription_1_Click(object sender, RoutedEventArgs e)
        {
            // Marking the event handled stops it from routing further up the element tree.
            e.Handled = true;

            ReaderLog.Info("[Info]Prescription_1 Click.");
            // Records Prescription_1_Pressed's name rather than the sender's, so
            // Prescription_1_MouseLeave skips its toggle only when it fires for an element with
            // that name.
            this.PrevMouseUpButtonName = Prescription_1_Pressed.Name;

            // Tag is read as text and the part after its first four characters is taken as the
            // slot's tag number. ToString throws if Tag is null, and Substring throws if the text
            // is shorter than four characters.
            string tag = Prescription_1.Tag.ToString();
            tag = tag.Substring(4);

            int i_tag;
            // A remainder that isn't an integer leaves i_tag at 0, which is even and so drives the
            // first slot's controls.
            int.TryParse(tag, out i_tag);
            ReaderLog.Info("[Info] tag:" + tag);

            // Each toggle bumps this slot's own counter, and PrescriptionSelectedOrNot treats an
            // even count as selected. With the counter at 1, the next touch makes it 2 and
            // selects; the one after makes it 3 and deselects.
            this.mCountPr1++;
            this.PrescriptionSelectedOrNot(i_tag, this.mCountPr1);

            // Every toggle also sends a buzzer-extend request tagged with the current tab index
            // cast to CommMessage.DisplayID, so the tab order must line up with that enum's
            // values.
            CommMessage msg = new CommMessage();
            msgBuzzerExtendMsgReq body = new msgBuzzerExtendMsgReq();
            body.displayID = (CommMessage.DisplayID)this.tab.SelectedIndex;
            msg.setMsgBody(body);
            owner.sendMsg4MainThread(msg);
        }

        /// <summary>
        /// 処方箋選択画面_トグルボタン１イベントハンドラ
        /// </summary>
        private void Prescription_1_MouseLeave(object sender, MouseEventArgs e)
        {
            // Handled is set before the name check, so even a skipped leave stops routing here.
            e.Handled = true;

            //１．マウスPRESS中にキャンセルする
            if (((Button)sender).Name.Equals(this.PrevMouseUpButtonName))
            {
                // 現在、MouseUp中(隠しボタン押下状態)の場合、何もしない。
                return;
            }
            //２．１以外
            ReaderLog.Info("[Info]Prescription_1 Click.");

            // From here the body repeats Prescription_1_Click's toggle without recording a name. A
            // leave that isn't skipped therefore increments mCountPr1 and flips the selection
            // exactly as a click would, including the buzzer request.
            string tag = Prescription_1.Tag.ToString();
            tag = tag.Substring(4);

            int i_tag;
            int.TryParse(tag, out i_tag);
            ReaderLog.Info("[Info] tag:" + tag);

            this.mCountPr1++;
            this.PrescriptionSelectedOrNot(i_tag, this.mCountPr1);

            CommMessage msg = new CommMessage();
            msgBuzzerExtendMsgReq body = new msgBuzzerExtendMsgReq();
            body.displayID = (CommMessage.DisplayID)this.tab.SelectedIndex;
            msg.setMsgBody(body);
            owner.sendMsg4MainThread(msg);
        }

        /// <summary>
        /// 処方箋選択画面_処方箋ボタン押下中(チェックマーク無し)イベントハンドラ
        /// </summary>
        private void Prescription_2_Pressed_Click(object sender, MouseEventArgs e)
        {
            // Same as the first slot's press handler: clears the recorded name so the next leave
            // can toggle, and plays the touch sound.
            e.Handled = true;
            this.PrevMouseUpButtonName = "";

            this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_PANEL_TOUCH, true);

            ReaderLog.Info("[Info]Prescription_2_Pressed Click.");
        }

        /// <summary>
        /// 処方箋選択画面_トグルボタン２イベントハンドラ
        /// </summary>
        private void Prescription_2_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            ReaderLog.Info("[Info]Prescription_2 Click.");

            Button btn = (sender as Button);
            // Unlike the first slot, this records the sender's own name, so
            // Prescription_2_MouseLeave skips only when it fires on the very button that was
            // clicked.
            this.PrevMouseUpButtonName = btn.Name;

            // Same Tag parsing as the first slot: text after the first four characters, with 0
            // when parsing fails.
            string tag = Prescription_2.Tag.ToString();
            tag = tag.Substring(4);

            int i_tag;
            int.TryParse(tag, out i_tag);
            ReaderLog.Info("[Info] tag:" + tag);

            // mCountPr2 is independent of mCountPr1, so each slot keeps its own parity and
            // toggling one never flips the other.
            this.mCountPr2++;
            this.PrescriptionSelectedOrNot(i_tag, this.mCountPr2);

            CommMessage msg = new CommMessage();
            msgBuzzerExtendMsgReq body = new msgBuzzerExtendMsgReq();
            body.displayID = (CommMessage.DisplayID)this.tab.SelectedIndex;
            msg.setMsgBody(body);
            owner.sendMsg4MainThread(msg);
        }

        /// <summary>
        /// 処方箋選択画面_トグルボタン２イベントハンドラ
        /// </summary>
        private void Prescription_2_MouseLeave(object sender, MouseEventArgs e)
        {
            e.Handled = true;

            //１．マウスPRESS中にキャンセルする
            if (((Button)sender).Name.Equals(this.PrevMouseUpButtonName))
            {
                // 現在、MouseUp中(隠しボタン押下状態)の場合、何もしない。
                return;
            }
            //２．１以外
            ReaderLog.Info("[Info]Prescription_2 Click.");

            // Same toggle as Prescription_2_Click minus the name recording, so an unskipped leave
            // counts as one more touch on the second slot.
            string tag = Prescription_2.Tag.ToString();
            tag = tag.Substring(4);

            int i_tag;
            int.TryParse(tag, out i_tag);
            ReaderLog.Info("[Info] tag:" + tag);

            this.mCountPr2++;
            this.PrescriptionSelectedOrNot(i_tag, this.mCountPr2);

            CommMessage msg = new CommMessage();
            msgBuzzerExtendMsgReq body = new msgBuzzerExtendMsgReq();
            body.displayID = (CommMessage.DisplayID)this.tab.SelectedIndex;
            msg.setMsgBody(body);
            owner.sendMsg4MainThread(msg);
        }

        /// <summary>
        /// 処方箋選択画面_処方箋ダミーボタンイベントハンドラ
        /// </summary>
        private void Prescription_Dummy_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Applies one toggle. It maps the tag to a list index with calculatePrescriptionIndex,
        /// stores the selected state in owner.mPrescriptionList at that index, and updates one
        /// slot's check controls and pressed overlay. The index must fall inside mPrescriptionList
        /// or the indexer throws. The tag's parity, not the caller, picks the slot: an even tag
        /// drives the first slot's controls and an odd tag the second.
        /// </summary>
        private void PrescriptionSelectedOrNot(int tag, int touchCount)
        {
            int i_index = calculatePrescriptionIndex(tag);

            // Even count means selected: a count of 4 selects and a count of 5 deselects.
            if ((touchCount % 2) == 0)
            {
                ReaderLog.Info("[Info] Selected!!!");
                //処方箋リストを選択済みへ変更
                this.owner.mPrescriptionList[i_index].selected = true;

                // In the selected state both check controls are enabled and both no-check controls
                // disabled. Only IsEnabled changes here; Visibility is left as the back handler or
                // the markup set it.
                if (tag % 2 == 0)
                {
                    check1a.IsEnabled = true;
                    check1b.IsEnabled = true;
                    noCheck1a.IsEnabled = false;
                    noCheck1b.IsEnabled = false;

                    // The pressed overlay mirrors the selection: it stays at 1 while selected and
                    // returns to 0 when deselected.
                    Prescription_1_Pressed.Opacity = 1;
                }
                else
                {
                    check2a.IsEnabled = true;
                    check2b.IsEnabled = true;
                    noCheck2a.IsEnabled = false;
                    noCheck2b.IsEnabled = false;
                    Prescription_2_Pressed.Opacity = 1;
                }

                // The check-on sound plays only with voice guidance enabled, on top of the touch
                // sound already played by the press handler.
                if (this.mVoiceGuidanceFlg)
                {
                    this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_CHECK_ON_SOUND, false);
                }
            }
            else
            {
                ReaderLog.Info("[Info] UnSelected!!!");
                //処方箋リストを非選択へ変更
                this.owner.mPrescriptionList[i_index].selected = false;

                // Deselection is the mirror image: the check controls are disabled, the no-check
                // controls enabled, and the overlay is hidden.
                if (tag % 2 == 0)
                {
                    check1a.IsEnabled = false;
                    check1b.IsEnabled = false;
                    noCheck1a.IsEnabled = true;
                    noCheck1b.IsEnabled = true;

                    Prescription_1_Pressed.Opacity = 0;
                }
                else
                {
                    check2a.IsEnabled = false;
                    check2b.IsEnabled = false;
                    noCheck2a.IsEnabled = true;
                    noCheck2b.IsEnabled = true;
                    Prescription_2_Pressed.Opacity = 0;
                }
                // The check-off sound is likewise limited to voice guidance.
                if (this.mVoiceGuidanceFlg)
                {
                    this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_CHECK_OFF_SOUND, false);
                }
            }

            // The log reads the value back from the list, confirming what was stored at i_index.
            ReaderLog.Info(String.Format("[Info] selected => {0}", owner.mPrescriptionList[i_index].selected));
        }

        /// <summary>
        /// Takes the month from characters 4–5 and the day from 6–7, which fits an eight-character
        /// year-month-day string with no separators. It returns the month and day with the 月 and 日
        /// suffixes and a space between them. There is no length check, so a shorter string makes
        /// Substring throw, and a null string throws as well.
        /// </summary>
        public string changeDateForPrescription(string dateStr)
        {
            string month = dateStr.Substring(4, 2);
            ReaderLog.Debug("[Debug] Month:" + month);

            string day = dateStr.Substring(6, 2);
            ReaderLog.Debug("[Debug] Day:" + day);

            // Leading zeros are kept exactly as they appear in the input; nothing is parsed or
            // trimmed.
            string retunDate = String.Format(month + "月 " + day + "日");

            ReaderLog.Info("[Info] retunDate:" + retunDate);
            return retunDate;
        }

        /// <summary>
        /// Accepts only a ten-character string, with the month at characters 5–6 and the day at
        /// 8–9. That fits a four-digit year followed by one-character separators, whose characters
        /// are not checked. Any other length returns String.Empty instead of throwing.
        /// </summary>
        public string changeDateForReferral(string dateStr)
        {
            // A null string throws at this Length read; only non-null input reaches the length
            // test.
            if (dateStr.Length != 10)
            {
                return String.Empty;
            }

            string month = dateStr.Substring(5, 2);
            ReaderLog.Debug("[Debug] Month:" + month);

            string day = dateStr.Substring(8, 2);
            ReaderLog.Debug("[Debug] Day:" + day);

            string retunDate = String.Format(month + "月 " + day + "日");

            ReaderLog.Info("[Info] retunDate:" + retunDate);
            return retunDate;
        }

        /// <summary>
        /// 処方箋選択画面_次ボタンイベントハンドラ
        /// </summary>
        private void Prescription_NextButton_Click(object sender, MouseEventArgs e)
        {
            // Besides the usual guard, overlay and sound, this press clears PrevMouseUpButtonName,
            // so a slot MouseLeave that follows is not skipped.
            if(isButtonMashingFlg)
            {
                return;
            }
            e.Handled = true;
            ReaderLog.Info("[Info]Prescription_NextButton Click.");
            (sender as Button).Opacity = 1;
            this.PrevMouseUpButtonName = "";

            this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_PANEL_TOUCH, true);
        }

        /// <summary>
        /// 処方箋選択画面_次ボタン押下中(次へ無し)イベントハンドラ
        /// </summary>
        private void Prescription_NextButton_Pressed_Click(object sender, RoutedEventArgs e)
        {
            if(isButtonMashingFlg)
            {
                return;
            }

            // As with the other release handlers, a non-Button sender makes this throw, and
            // nothing happens unless the press raised Opacity to 1.
            Button button = (sender as Button);
            if(button.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("[Info]Prescription_NextButton_Pressed Click.");
                button.Opacity = 0;

                // Blocks every guarded handler before the page change, so a repeated tap cannot
                // advance two pages.
                isButtonMashingFlg = true;

                int i_tag;
                // This Tag is cast to string and parsed from its fifth character on. A non-string
                // Tag throws, and a failed parse leaves 0. Adding one gives the tag passed to
                // calculatePrescriptionIndex for the next page.
                int.TryParse(((string)this.Prescription_2.Tag).Substring(4), out i_tag);
                ReaderLog.Info(String.Format("[Info]Prescription_2 Tag:{0} count:{1}", this.Prescription_2.Tag, i_tag));

                // The new tag is one past the second slot's tag. For example, with Prescription_2
                // tagged 3 this gives 4, which is even, the parity PrescriptionSelectedOrNot uses
                // for the first slot.
                i_tag++;
                // mDispCount counts the pages shown; both the select-complete and back handlers
                // put it back to 1.
                this.mDispCount++;

                int index = 1;
                // The initial value of 1 is always replaced by the value that
                // calculatePrescriptionIndex returns for the new tag.
                index = calculatePrescriptionIndex(i_tag);
                ReaderLog.Info(String.Format("[Info]index:{0}", index));

                ReaderLog.Info("[Info] next Display show!");
                // Shows the prescription-selection display again, starting at the computed index.
                ChangeDisplay(CommMessage.DisplayID.IndividualSelectionPrescription, index, false);

                // tab.SelectedIndex is read after ChangeDisplay, so the buzzer request carries
                // whatever tab is selected once the display change has run.
                CommMessage msg = new CommMessage();
                msgBuzzerExtendMsgReq body = new msgBuzzerExtendMsgReq();
                body.displayID = (CommMessage.DisplayID)this.tab.SelectedIndex;
                msg.setMsgBody(body);
                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// 処方箋選択画面_選択完了ボタンイベントハンドラ
        /// </summary>
        private void Prescription_SelectCompleteButton_Click(object sender, MouseEventArgs e)
        {
            // Same press handling as the next button: guard, overlay at 1, cleared name and touch
            // sound.
            if(isButtonMashingFlg)
            {
                return;
            }
            e.Handled = true;
            ReaderLog.Info("[Info]Prescription_SelectCompleteButton_Click");
            (sender as Button).Opacity = 1;
            this.PrevMouseUpButtonName = "";

            this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_PANEL_TOUCH, true);
        }
        
        /// <summary>
        /// 処方箋選択画面_選択完了ボタン押下中(選択完了無し)イベントハンドラ
        /// </summary>
        private void Prescription_SelectCompleteButton_Pressed_Click(object sender, RoutedEventArgs e)
        {
            if(isButtonMashingFlg)
            {
                return;
            }

            // The release counts only if this button's own press set the overlay to 1.
            Button button = (sender as Button);
            if(button.Opacity == 1)
            {
                e.Handled = true;
                this.PrevMouseUpButtonName = button.Name;
                ReaderLog.Info("[Info]Prescription_SelectCompleteButton_Pressed_Click");
                button.Opacity = 0;

                isButtonMashingFlg = true;

                CommMessage msg = new CommMessage();
                msgPrescriptionSelectMsg 	body = new msgPrescriptionSelectMsg();

                // A new list is built, but it holds the same Prescription objects as
                // owner.mPrescriptionList. Prescription is a reference type, because the back
                // handler sets selected through a foreach variable, which C# forbids for structs.
                body.prescriptions = new List<Prescription>();

                // Every prescription is copied, selected or not; each item carries its own
                // selected flag for the receiver.
                foreach (Prescription item in this.owner.mPrescriptionList)
                {
                    body.prescriptions.Add(item);
                }

                // Logs each item's details and selection state exactly as they are sent.
                foreach (Prescription item in body.prescriptions)
                {
                    ReaderLog.Info(String.Format("[Info] date:{0}, medicalInstitutionName:{1}, subject:{2}, expired:{3}",item.date, item.medicalInstitutionName, item.subject, item.expireKbn));
                    ReaderLog.Info(string.Format("[Info] selected:{0}", item.selected));
                }

                msg.setMsgBody(body);
                owner.sendMsg4MainThread(msg);
                
                // Paging state is reset after sending: mDispCount returns to 1, the same starting
                // value the back handler restores, and mPageMax to 0.
                this.mDispCount = 1;
                this.mPageMax = 0;

                ReaderLog.Info(String.Format("[Info] Send Message To Main. messageID:{0}", msg.head.messageID));
            }
        }

        /// <summary>
        /// 後送画面_戻るボタンイベントハンドラ
        /// </summary>
        private void BackSelectFormButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Unlike the sender-based handlers, this one always drives the
            // Prescription_BackButton_Pressed overlay, whichever element raised the event.
            if (isButtonMashingFlg)
            {
                return;
            }
            // 黎明対応 画面遷移せずボタン押下音を鳴らす
            e.Handled = true;
            ReaderLog.Info(this.Prescription_BackButton_Pressed.Name + " MouseDown");
            this.Prescription_BackButton_Pressed.Opacity = 1;
            // Clearing the recorded name here lets a later slot MouseLeave toggle again.
            this.PrevMouseUpButtonName = "";

            this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_PANEL_TOUCH, true);
        }
        // 黎明対応 マウスアップに変更
        private void BackSelectFormButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }
            // Checks the named overlay rather than the sender, so a release counts only if this
            // screen's back press raised it.
            if (Prescription_BackButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info(this.Prescription_BackButton_Pressed.Name + " MouseUp");
                this.Prescription_BackButton_Pressed.Opacity = 0;
                this.PrevMouseUpButtonName = this.Prescription_BackButton_Pressed.Name;

                isButtonMashingFlg = true;

                // Every prescription in the list is deselected, not only those on the current
                // page.
                foreach (Prescription item in owner.mPrescriptionList)
                {
                    item.selected = false;
                }

                // Check marks are reset through Visibility: each slot's 'a' check control is
                // hidden and the rest are shown. PrescriptionSelectedOrNot changes only IsEnabled,
                // so the two properties are set independently.
                check1a.Visibility = System.Windows.Visibility.Hidden;
                check1b.Visibility = System.Windows.Visibility.Visible;
                noCheck1a.Visibility = System.Windows.Visibility.Visible;
                noCheck1b.Visibility = System.Windows.Visibility.Visible;

                check2a.Visibility = System.Windows.Visibility.Hidden;
                check2b.Visibility = System.Windows.Visibility.Visible;
                noCheck2a.Visibility = System.Windows.Visibility.Visible;
                noCheck2b.Visibility = System.Windows.Visibility.Visible;

                // Returns the page count to 1, matching the reset done after select-complete.
                this.mDispCount = 1;

                // No body is attached; the message is identified only by head.messageID, set to
                // 20037.
                CommMessage msg = new CommMessage();
                msg.head.messageID = 20037;
                owner.sendMsg4MainThread(msg);
            }

        }

        /// <summary>
        /// 後送画面_期限切れ処方箋ボタンイベントハンドラ
        /// </summary>
        private void ExpiredPreButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Drives the ExpiredPreButton_Pressed overlay by name, whichever element raised the
            // press.
            if (isButtonMashingFlg)
            {
                return;
            }
            // 黎明対応 画面遷移せずボタン押下音を鳴らす
            e.Handled = true;
            ReaderLog.Info(this.ExpiredPreButton_Pressed.Name + " MouseDown");
            this.ExpiredPreButton_Pressed.Opacity = 1;

            this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_PANEL_TOUCH, true);
        }
        // 黎明対応 マウスアップに変更
        private void ExpiredPreButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }
            // The release acts only if the named overlay was raised by the press handler above.
            if (ExpiredPreButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info(this.ExpiredPreButton_Pressed.Name + " MouseUp");
                this.ExpiredPreButton_Pressed.Opacity = 0;

                isButtonMashingFlg = true;

                CommMessage msg = new CommMessage();
                msgPrescriptionExpiredMsg body = new msgPrescriptionExpiredMsg();
                // expiredFlg is always true here; this handler never sends false.
                body.expiredFlg = true;

                // This message gets both an explicit messageID of 20010 and a body, whereas the
                // issuance-form handlers set only a body through setMsgBody.
                msg.head.messageID = 20010;
                msg.setMsgBody(body);

                owner.sendMsg4MainThread(msg);
            }
        }
        /// <summary>
        /// 後送画面_紙の処方箋ボタンイベントハンドラ
        /// </summary>
        private void PaperFormButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Uses the sender itself as the overlay, so this handler must be attached to the
            // Button whose Opacity marks the press.
            if(isButtonMashingFlg)
            {
                return;
            }
            // 黎明対応 画面遷移せずボタン押下音を鳴らす
            e.Handled = true;
            System.Windows.Controls.Button btn = (sender as Button);

            ReaderLog.Info(btn.Name + " MouseDown");
            btn.Opacity = 1;

            this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_PANEL_TOUCH, true);
        }
        // 黎明対応 マウスアップに変更
        private void PaperFormButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if(isButtonMashingFlg)
            {
                return;
            }
            // A non-Button sender makes the Opacity read throw; otherwise a release counts only
            // after this button's own press.
            Button button = (sender as Button);
            if(button.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info(button.Name + " MouseUp");
                button.Opacity = 0;

                isButtonMashingFlg = true;

                CommMessage commMsg = new CommMessage();
                msgPrescriptionIssuanceFormMsg body = new msgPrescriptionIssuanceFormMsg();
                // The paper, electronic and don't-know buttons send the same message type and
                // differ only in the issuanceForm value.
                body.issuanceForm = CommConst.DEF_ISSUANCE_FORM.PAPER;
                commMsg.setMsgBody(body);

                owner.sendMsg4MainThread(commMsg);
                // The form is logged only after the message has been handed over.
                ReaderLog.Info("[Info] issuanceForm:" + body.issuanceForm.ToString());
            }
        }
        /// <summary>
        /// 後送画面_電子処方箋ボタンイベントハンドラ
        /// </summary>
        private void ElectronicFormButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Same sender-based press handling as the paper button.
            if(isButtonMashingFlg)
            {
                return;
            }
            // 黎明対応 画面遷移せずボタン押下音を鳴らす
            e.Handled = true;
            System.Windows.Controls.Button btn = (sender as Button);

            ReaderLog.Info(btn.Name + " MouseDown");
            btn.Opacity = 1;

            this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_PANEL_TOUCH, true);
        }
        // 黎明対応 マウスアップに変更
        private void ElectronicFormButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if(isButtonMashingFlg)
            {
                return;
            }
            Button button = (sender as Button);
            // The release counts only if this button's own press raised the overlay.
            if(button.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info(button.Name + " MouseUp");
                button.Opacity = 0;

                isButtonMashingFlg = true;

                CommMessage commMsg = new CommMessage();
                msgPrescriptionIssuanceFormMsg body = new msgPrescriptionIssuanceFormMsg();
                // Electronic choice, sent in the same message type as the paper button.
                body.issuanceForm = CommConst.DEF_ISSUANCE_FORM.ELECTRONIC;
                commMsg.setMsgBody(body);

                owner.sendMsg4MainThread(commMsg);

                ReaderLog.Info(String.Format("[Info] issuanceForm:{0}", body.issuanceForm));
            }
        }


        /// <summary>
        /// 後送画面_よく分からないボタンイベントハンドラ
        /// </summary>
        private void DoNotKnowButton_MouseDown(object sender, MouseEventArgs e)
        { 
            // Drives the DoNotKnowButton_Pressed overlay by name, whichever element raised the
            // press.
            if(isButtonMashingFlg)
            {
                return;
            }
            // 黎明対応 画面遷移せずボタン押下音を鳴らす
            e.Handled = true;
            ReaderLog.Info(this.DoNotKnowButton_Pressed.Name + " MouseDown");
            this.DoNotKnowButton_Pressed.Opacity = 1;

            this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_PANEL_TOUCH, true);
        }
        // 黎明対応 マウスアップに変更
        private void DoNotKnowButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if(isButtonMashingFlg)
            {
                return;
            }
            if (DoNotKnowButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info(this.DoNotKnowButton_Pressed.Name + " MouseUp");
                this.DoNotKnowButton_Pressed.Opacity = 0;

                isButtonMashingFlg = true;

                CommMessage msg = new CommMessage();
                msgPrescriptionIssuanceFormMsg body = new msgPrescriptionIssuanceFormMsg();
                // The don't-know choice is sent as the UNKNOWN issuance form.
                body.issuanceForm = CommConst.DEF_ISSUANCE_FORM.UNKNOWN;
                msg.setMsgBody(body);
                owner.sendMsg4MainThread(msg);

                ReaderLog.Info(String.Format("[Info] issuanceForm:{0}", body.issuanceForm));
            }
        }

        /// <summary>
        /// 後送画面_全て後送希望ボタンイベントハンドラ
        /// </summary>
        private void YesAllButton_MouseDown(object sender, MouseEventArgs e)
        { 
            // Drives the YesAllButton_Pressed overlay by name.
            if(isButtonMashingFlg)
            {
                return;
            }
            // 黎明対応 画面遷移せずボタン押下音を鳴らす
            e.Handled = true;
            ReaderLog.Info(this.YesAllButton_Pressed.Name + " MouseDown");
            this.YesAllButton_Pressed.Opacity = 1;

            this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_PANEL_TOUCH, true);
        }

        // 黎明対応 マウスアップに変更
        private void YesAllButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if(isButtonMashingFlg)
            {
                return;
            }
            if (YesAllButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info(this.YesAllButton_Pressed.Name + " MouseUp");
                this.YesAllButton_Pressed.Opacity = 0;

                isButtonMashingFlg = true;

                CommMessage msg = new CommMessage();
                msgPrescriptionIndivisualSelectMsg body = new msgPrescriptionIndivisualSelectMsg();
                // true comes from this 'all' button and false from the individual-selection
                // button; both use the same message type.
                body.selectFlg = true;
                msg.setMsgBody(body);
                owner.sendMsg4MainThread(msg);
                ReaderLog.Info(String.Format("[Info] selectFlg:{0}", body.selectFlg));
            }
        }

        /// <summary>
        /// 後送画面_個別に選択するボタンイベントハンドラ
        /// </summary>
        private void IndivisualButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Drives the IndivisualButton_Pressed overlay by name.
            if(isButtonMashingFlg)
            {
                return;
            }
            // 黎明対応 画面遷移せずボタン押下音を鳴らす
            e.Handled = true;
            ReaderLog.Info(this.IndivisualButton_Pressed.Name + " MouseDown");
            this.IndivisualButton_Pressed.Opacity = 1;

            this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_PANEL_TOUCH, true);
        }

        // 黎明対応 マウスアップに変更
        private void IndivisualButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if(isButtonMashingFlg)
            {
                return;
            }
            if (IndivisualButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info(this.IndivisualButton_Pressed.Name + " MouseUp");
                this.IndivisualButton_Pressed.Opacity = 0;

                isButtonMashingFlg = true;

                CommMessage msg = new CommMessage();
                msgPrescriptionIndivisualSelectMsg body = new msgPrescriptionIndivisualSelectMsg();
                // false asks for individual selection, the reverse of the 'all' button's true.
                body.selectFlg = false;
                msg.setMsgBody(body);
                owner.sendMsg4MainThread(msg);
                ReaderLog.Info(String.Format("[Info] selectFlg:{0}", body.selectFlg));
            }
        }
        #endregion
        #region event(PrescriptionProcessing)
        /// <summary>
        /// 処方箋発行中画面_確定ボタンイベントハンドラ
        /// </summary>
        private void ConfirmedButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Drives the ConfirmedButton_Pressed overlay by name.
            if(isButtonMashingFlg)
            {
                return;
            }
            // 黎明対応 画面遷移せずボタン押下音を鳴らす
            e.Handled = true;
            ReaderLog.Info(this.ConfirmedButton_Pressed.Name + " MouseDown");
            this.ConfirmedButton_Pressed.Opacity = 1;

            this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_PANEL_TOUCH, true);
        }

        // 黎明対応 マウスアップに変更
        private void ConfirmedButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if(isButtonMashingFlg)
            {
                return;
            }
            if (ConfirmedButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info(this.ConfirmedButton_Pressed.Name + " MouseUp");
                this.ConfirmedButton_Pressed.Opacity = 0;

                isButtonMashingFlg = true;

                // As in the back handler, only a header ID is set, 20027, with no body.
                CommMessage msg = new CommMessage();

                msg.head.messageID = 20027;
                owner.sendMsg4MainThread(msg);
            }
        }

        #endregion

        #region event(ContactMethod)
        /// <summary>
        /// 連絡方法選択画面_連絡希望ボタンイベントハンドラ
        /// </summary>
        private void ContactedButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Drives the ContactedButton_Pressed overlay by name.
            if(isButtonMashingFlg)
            {
                return;
            }
            // 黎明対応 画面遷移せずボタン押下音を鳴らす
            e.Handled = true;
            ReaderLog.Info(this.ContactedButton_Pressed.Name + " MouseDown");
            this.ContactedButton_Pressed.Opacity = 1;

            this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_PANEL_TOUCH, true);
        }

        // 黎明対応 マウスアップに変更
        private void ContactedButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if(isButtonMashingFlg)
            {
                return;
            }
            if (ContactedButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info(this.ContactedButton_Pressed.Name + " MouseUp");
                this.ContactedButton_Pressed.Opacity = 0;

                isButtonMashingFlg = true;

                CommMessage msg = new CommMessage();
                msgSubmissionSelectionMsg body = new msgSubmissionSelectionMsg();
                // The three contact-method buttons send the same message type and differ only in
                // this SubmissionSelection value.
                body.SubmissionSelection = CommConst.DEF_SUBMISSION_SELECTION.CONTACTED;
                msg.setMsgBody(body);
                owner.sendMsg4MainThread(msg);

                ReaderLog.Info(String.Format("[Info] SubmissionSelection:{0}", body.SubmissionSelection));
            }
        }

        /// <summary>
        /// 連絡方法選択画面_連絡不要ボタンイベントハンドラ
        /// </summary>
        private void NoContactedButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Drives the NoContactedButton_Pressed overlay by name.
            if(isButtonMashingFlg)
            {
                return;
            }
            // 黎明対応 画面遷移せずボタン押下音を鳴らす
            e.Handled = true;
            ReaderLog.Info(this.NoContactedButton_Pressed.Name + " MouseDown");
            this.NoContactedButton_Pressed.Opacity = 1;

            this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_PANEL_TOUCH, true);
        }
        /// <summary>
        /// Release handler for the no-contact button: it acts only after its own press raised
        /// NoContactedButton_Pressed to 1, and then blocks further guarded input.
        /// </summary>
        private void NoContactedButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if(isButtonMashingFlg)
            {
                return;
            }
            if (NoContactedButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info(this.NoContactedButton_Pressed.Name + " MouseUp");
                this.NoContactedButton_Pressed.Opacity = 0;

                isButtonMashingFlg = true;

                CommMessage msg = new CommMessage();
                msgSubmissionSelectionMsg body = new msgSubmissionSelectionMsg();
                // The no-contact choice is sent as NO_CONTACTED.
                body.SubmissionSelection = CommConst.DEF_SUBMISSION_SELECTION.NO_CONTACTED;
                msg.setMsgBody(body);
                owner.sendMsg4MainThread(msg);

                ReaderLog.Info(String.Format("[Info] SubmissionSelection:{0}", body.SubmissionSelection));
            }
        }
        /// <summary>
        /// 連絡方法選択画面_両方ボタンイベントハンドラ
        /// </summary>
        private void BothButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Drives the BothButton_Pressed overlay by name.
            if(isButtonMashingFlg)
            {
                return;
            }
            // 黎明対応 画面遷移せずボタン押下音を鳴らす
            e.Handled = true;
            ReaderLog.Info(this.BothButton_Pressed.Name + " MouseDown");
            this.BothButton_Pressed.Opacity = 1;

            this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_PANEL_TOUCH, true);
        }

        // 黎明対応 マウスアップに変更
        private void BothButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if(isButtonMashingFlg)
            {
                return;
            }
            if (BothButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info(this.BothButton_Pressed.Name + " MouseUp");
                this.BothButton_Pressed.Opacity = 0;

                isButtonMashingFlg = true;

                CommMessage msg = new CommMessage();
                msgSubmissionSelectionMsg body = new msgSubmissionSelectionMsg();
                // The combined choice is sent as BOTH.
                body.SubmissionSelection = CommConst.DEF_SUBMISSION_SELECTION.BOTH;
                msg.setMsgBody(body);
                owner.sendMsg4MainThread(msg);

                ReaderLog.Info(String.Format("[Info] SubmissionSelection:{0}", body.SubmissionSelection));
            }
        }

        #endregion


        #region event(PublicExpense)

        //パフォーマンス対応START

        /// <summary>
        /// 公費画面＿公費対象外ボタンイベントハンドラ
        /// </summary>
        private void NotPublicExpenseButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Drives the NotPublicExpenseButton_Pressed overlay by name, whichever element raised
            // the press.
            if(isButtonMashingFlg)
            {
                return;
            }
            // 黎明対応 画面遷移せずボタン押下音を鳴らす
            e.Handled = true;
            //AR021 add
            ReaderLog.Info("NotPublicExpenseButton MouseDown");
            this.NotPublicExpenseButton_Pressed.Opacity = 1;

            this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_PANEL_TOUCH, true);
        }

        // 黎明対応 マウスアップに変更
        private void NotPublicExpenseButton_MouseUp(object sender, RoutedEventArgs e)
        {
            // Same guard as every other release handler: nothing happens after another answer has
            // set the flag.
            if(isButtonMashingFlg)
            {
                return;
            }

            //AR008 mod
            if (NotPublicExpenseButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                //AR021 add
                ReaderLog.Info("NotPublicExpenseButton MouseUp");
                this.NotPublicExpenseButton_Pressed.Opacity = 0;
                isButtonMashingFlg = true;

                CommMessage msg = new CommMessage();
                msgChoicePublicInformationReq body = new msgChoicePublicInformationReq();
                // The not-covered button sends deliverableResult 1 in
                // msgChoicePublicInformationReq.
                body.deliverableResult = 1;	//AR008
                msg.setMsgBody(body);
                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// 公費画面＿公費対象ボタンイベントハンドラ
        /// </summary>
        private void YesPublicExpenseButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Marks the press in the same way as the not-covered button, through
            // YesPublicExpenseButton_Pressed's Opacity and the touch sound.
            if(isButtonMashingFlg)
            {
                return;
            }
            // 黎明対応 画面遷移せずボタン押下音を鳴らす
            e.Handled = true;
            //AR021 add
            ReaderLog.Info("YesPublicExpenseButton MouseDown");
            this.YesPublicExpenseButton_Pressed.Opacity = 1;

            this.soundController.PlaySoundAns(SoundController.DEF_SOUND_KEY_PANEL_TOUCH, true);
        }
        //パフォーマンス対応END
        #endregion
    }

}
