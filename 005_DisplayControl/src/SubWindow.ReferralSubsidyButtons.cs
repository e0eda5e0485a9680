/*
 * Handles touch input for several screens of this sub-window: a public-expense "yes" button,
 * random choice of keypad layout, a referral list shown two rows per page with paging, choices
 * about providing subsidy information, and a two-row subsidy selection list. Most buttons are a
 * press/release pair. The press handler sets a "Pressed" overlay's Opacity to 1 and plays the
 * touch sound. The release handler acts only while that opacity is still 1, then hides the overlay
 * and sets isButtonMashingFlg, which every guarded handler checks first and which this file only
 * ever sets. Row toggles count touches per row; an even count marks the row selected in
 * owner.mReferralList. Results go to the main thread as CommMessage objects through
 * owner.sendMsg4MainThread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Resources;
using System.Net.Sockets;
using System.Windows.Threading;
using System.Xml.Schema;

using LibSPMonitor;
using EvdeLio;
using System.Windows.Controls.Primitives;

namespace DisplayControl
{
    /// <summary>
    /// SubWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SubWindow : Window, ISubWindow
    {
        /// <summary>
        /// Release half of the public-expense "yes" button: it sends the choice only when the press
        /// began on this button's overlay, which left the overlay's Opacity at 1.
        /// </summary>
        private void YesPublicExpenseButton_MouseUp(object sender, RoutedEventArgs e)
        {
            // Once any guarded button has fired, isButtonMashingFlg stays set, so this and every
            // other guarded handler ignores input until something else clears the flag.
            if (isButtonMashingFlg)
            {
                return;
            }
            // A release with Opacity 0 means the press did not start here, for example when a
            // finger slid onto the button, so it is ignored.
            if (this.YesPublicExpenseButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("YesPublicExpenseButton MouseUp");
                YesPublicExpenseButton_Pressed.Opacity = 0;
                // The flag is set before the message is built and sent, so a second release
                // arriving during the send is already blocked.
                isButtonMashingFlg = true;
                CommMessage msg = new CommMessage();
                msgChoicePublicInformationReq reqBody = new msgChoicePublicInformationReq();
                reqBody.deliverableResult = 0; // 券利用実施
                msg.setMsgBody(reqBody);
                owner.sendMsg4MainThread(msg);
            }
        }

        //========================================================================
        /// <summary>
        /// メッセージ設定
        /// </summary>
        //========================================================================
        private string SetMessage(string message)
        {
            // Returns "" for null or empty input. Otherwise it turns each two-character sequence
            // of a backslash followed by n into a real newline, so "A\\nB" from configuration
            // shows as two lines.
            string setmessage = "";
            if (!string.IsNullOrEmpty(message))
            {
                if (message.Contains("\\n"))
                {
                    setmessage = message.Replace("\\n", "\n");
                }
                else
                {
                    setmessage = message;
                }
            }
            return setmessage;
        }

        /// <summary>
        /// Chooses the main screen's PIN keypad layout and clears the PIN typed so far, so the new
        /// layout always starts with empty input.
        /// </summary>
        private void RandomDisplay()
        {
            fPin = "";
            // With randomizing off (flag 0), the calculator-style NumericKeypad is always shown.
            // Any other flag value picks a layout at random.
            if (Configure.DEF_PIN_RANDOMIZE_FLAG == 0)
            {
                ReaderLog.Info("ランダム表示設定OFF");
                // The hidden keypad gets Z-index 0 and the shown one gets 1, so the visible keypad
                // is also the one on top for hit testing.
                this.PhoneKeypad.Visibility = Visibility.Collapsed;
                this.ChangeZIndex(this.PhoneKeypad, 0);
                this.NumericKeypad.Visibility = Visibility.Visible;
                this.ChangeZIndex(this.NumericKeypad, 1);
                ReaderLog.Info("電卓表示のテンキー");
            }
            else
            {
                // Random.Next(1, 3) returns 1 or 2 because the upper bound is exclusive, so each
                // layout comes up about half the time.
                if (rand.Next(1, 3) == 1)
                {
                    this.PhoneKeypad.Visibility = Visibility.Visible;
                    this.ChangeZIndex(this.PhoneKeypad, 1);
                    this.NumericKeypad.Visibility = Visibility.Collapsed;
                    this.ChangeZIndex(this.NumericKeypad, 0);
                    ReaderLog.Info("電話表示のテンキー");
                }
                else
                {
                    this.PhoneKeypad.Visibility = Visibility.Collapsed;
                    this.ChangeZIndex(this.PhoneKeypad, 0);
                    this.NumericKeypad.Visibility = Visibility.Visible;
                    this.ChangeZIndex(this.NumericKeypad, 1);
                    ReaderLog.Info("電卓表示のテンキー");
                }
            }
        }

        /// <summary>
        /// Same layout choice as RandomDisplay, applied to the SP keypad pair, with the same
        /// Z-index order and the same clearing of fPin.
        /// </summary>
        private void RandomDisplaySP()
        {
            fPin = "";
            if (Configure.DEF_PIN_RANDOMIZE_FLAG == 0)
            {
                this.SPNumericKeypad.Visibility = Visibility.Visible;
                this.ChangeZIndex(this.SPNumericKeypad, 1);
                this.SPPhoneKeypad.Visibility = Visibility.Collapsed;
                this.ChangeZIndex(this.SPPhoneKeypad, 0);
                ReaderLog.Info("電卓表示のテンキー");
            }
            else
            {
                if (rand.Next(1, 3) == 1)
                {
                    this.SPPhoneKeypad.Visibility = Visibility.Visible;
                    this.ChangeZIndex(this.SPPhoneKeypad, 1);
                    this.SPNumericKeypad.Visibility = Visibility.Collapsed;
                    this.ChangeZIndex(this.SPNumericKeypad, 0);
                    ReaderLog.Info("電話表示のテンキー");
                }
                else
                {
                    this.SPNumericKeypad.Visibility = Visibility.Visible;
                    this.ChangeZIndex(this.SPNumericKeypad, 1);
                    this.SPPhoneKeypad.Visibility = Visibility.Collapsed;
                    this.ChangeZIndex(this.SPPhoneKeypad, 0);
                    ReaderLog.Info("電卓表示のテンキー");
                }
            }
        }
        /// <summary>
        /// Picks the staff certification screen variant and writes it back through the ref
        /// parameter, then sets the gray message overlay that belongs to that variant.
        /// </summary>
        private void RandomDisplayStaff(ref CommMessage.DisplayID outputdisplayID)
        {
            fPin = "";
            // The incoming display ID is copied before outputdisplayID is overwritten. The
            // switches below must test the screen the caller came from, not the one just chosen.
            CommMessage.DisplayID currentDisplayID = outputdisplayID;
            if (Configure.DEF_PIN_RANDOMIZE_FLAG == 0)
            {
                // With randomizing off, the result is always CertificationNumberError. The overlay
                // is GrayMessageBlock_, shown only when the caller came from
                // CertificationNumberError and hidden otherwise.
                outputdisplayID = CommMessage.DisplayID.CertificationNumberError;
                switch (currentDisplayID)
                {
                    case CommMessage.DisplayID.CertificationNumberAuth:
                        this.GrayMessageBlock_.Visibility = Visibility.Collapsed;
                        break;
                    case CommMessage.DisplayID.CertificationNumberError:
                        this.GrayMessageBlock_.Visibility = Visibility.Visible;
                        break;
                    default:
                        this.GrayMessageBlock_.Visibility = Visibility.Collapsed;
                        break;
                }
            }
            else
            {
                // A result of 1 picks the Auth variant, which uses GrayMessageBlock. A result of 2
                // picks the Error variant, which uses GrayMessageBlock_. In both, the overlay is
                // visible only if the previous ID was CertificationNumberError.
                if (rand.Next(1, 3) == 1)
                {
                    outputdisplayID = CommMessage.DisplayID.CertificationNumberAuth;
                    switch (currentDisplayID)
                    {
                        case CommMessage.DisplayID.CertificationNumberAuth:
                            this.GrayMessageBlock.Visibility = Visibility.Collapsed;
                            break;
                        case CommMessage.DisplayID.CertificationNumberError:
                            this.GrayMessageBlock.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.GrayMessageBlock.Visibility = Visibility.Collapsed;
                            break;
                    }

                }
                else
                {
                    outputdisplayID = CommMessage.DisplayID.CertificationNumberError;
                    switch (currentDisplayID)
                    {
                        case CommMessage.DisplayID.CertificationNumberAuth:
                            this.GrayMessageBlock_.Visibility = Visibility.Collapsed;
                            break;
                        case CommMessage.DisplayID.CertificationNumberError:
                            this.GrayMessageBlock_.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.GrayMessageBlock_.Visibility = Visibility.Collapsed;
                            break;
                    }
                }
            }
        }

        //====================================================
        /// <summary>
        /// 全画面前に表示させる
        /// </summary>
        //====================================================
        public void showFormActive()
        {
            // Brings this window to the front.
            ReaderLog.Info("Show Subwindow Active.");

            this.Activate();
            // Setting Topmost to true and then back to false raises the window above others once
            // without leaving it pinned on top.
            this.Topmost = true;
            this.Topmost = false;
        }



        //========================================================================
        /// <summary>
        /// 状態
        /// </summary>
        //========================================================================
       private CommMessage.DisplayID DisplayID
        {
            get
            {
                return this._display;
            }
            set
            {
                // Assigning the current value only logs "Same state". A new value is stored and
                // its old and new enum names are logged. Enum.GetName returns null for a value
                // with no name, which string.Format prints as empty.
                if (this._display == value)
                {
                    ReaderLog.Info(string.Format("Same state. mstate = {0}", value));
                }
                else
                {
                    ReaderLog.Info(string.Format("Change status:{0} -> {1}", System.Enum.GetName(typeof(CommMessage.DisplayID), this._display), System.Enum.GetName(typeof(CommMessage.DisplayID), value)));
                    this._display = value;
                }

            }
        }

        #region　処方医薬品情報送信方法選択画面
        /// <summary>
        /// 処方情報を取得するインデックス
        /// </summary>
        public int calculatePrescriptionIndex(int tagNum)
        {
            // Converts a row's tag number into an index in the prescription list: mPrescriptionMax
            // rows per page times the current page count, minus the tag. For example, with 2 rows
            // per page on page 1, tag 2 gives 0 and tag 1 gives 1.
            int result = this.mPrescriptionMax * mDispCount - tagNum;
            ReaderLog.Info(string.Format("[Info] tag:{0}, result:{1}, dispCount:{2}", tagNum, result, mDispCount));
            return result;
        }

        /// <summary>
        /// 処方医薬品情報送信方法選択画面
        /// 製剤取扱い
        /// </summary>
        public int calculateReferralIndex(int tagNum)
        {
            // Same formula for the referral list. With mReferralMax 2 and mReferralDispCount 2,
            // tag 2 gives 2 and tag 1 gives 3. A tag larger than the product gives a negative
            // index.
            int result = this.mReferralMax * mReferralDispCount - tagNum;
            ReaderLog.Info(string.Format("[Info] tag:{0}, result:{1}, referralDispCount:{2}", tagNum, result, mReferralDispCount));
            return result;
        }
        /// <summary>
        /// 処方医薬品情報送信方法選択画面
        /// 公費
        /// </summary>
        public int calculateSubsidyIndex(int tagNum)
        {
            // Same formula for the subsidy list, using mSubsidyMax and mSubsidyDispCount.
            int result = this.mSubsidyMax * mSubsidyDispCount - tagNum;
            ReaderLog.Info(string.Format("[Info] tag:{0}, result:{1}, subsidyDispCount:{2}", tagNum, result, mSubsidyDispCount));
            return result;
        }
        #endregion 処方医薬品情報送信方法選択画面

        #region　処方医薬品情報送信方法選択画面
        /// <summary>
        /// 製剤取扱い
        /// tag1押下
        /// </summary>
        private void Referral_1_Pressed_Click(object sender, MouseEventArgs e)
        {
            // Press half of referral row 1. It only clears PrevMouseUpButtonName, so the next
            // MouseLeave on this row is free to toggle, and plays the touch sound.
            e.Handled = true;
            PrevMouseUpButtonName = "";
            //画面押下時効果音が有効の場合のみ「touch.mp3」音を再生する
            soundController.PlaySoundAns("touch", true);

            ReaderLog.Info("[Info] Referral_1_Pressed Click.");
        }

        /// <summary>
        /// 製剤取扱い
        /// tag1
        /// </summary>
        private void Referral_1_Click(object sender, RoutedEventArgs e)
        {
            // Release on referral row 1 toggles the row once and asks the main thread to extend
            // the buzzer timeout for the current screen.
            e.Handled = true;
            ReaderLog.Info("[Info] Referral_1 Click.");
            // Recording the overlay's name lets the MouseLeave handler that follows this click
            // skip a second toggle, which would undo this one.
            PrevMouseUpButtonName = Referral_1_Pressed.Name;

            // The tag text must be at least four characters long, or Substring(4) throws. The
            // remainder is parsed as the row number, and a non-numeric remainder leaves
            // coefficient at 0.
            string tag = Referral_1.Tag.ToString();
            tag = tag.Substring(4);
            int coefficient;
            int.TryParse(tag, out coefficient);
            ReaderLog.Info("[Info] tag:" + tag);
            // Each touch bumps the row's own counter, and ReferralSelectedOrNot reads its parity:
            // even selects the row, odd clears it.
            mCountRf1++;
            // 選択をして、表示を変える
            ReferralSelectedOrNot(coefficient, mCountRf1);

            CommMessage msg = new CommMessage();
            msgBuzzerExtendMsgReq reqBody = new msgBuzzerExtendMsgReq();
            // The tab control's selected index is cast directly to DisplayID, so the tab pages
            // must stay in the same order as the enum's values.
            reqBody.displayID = (CommMessage.DisplayID)tab.SelectedIndex;
            msg.setMsgBody(reqBody);
            owner.sendMsg4MainThread(msg);
        }
        /// <summary>
        /// 製剤取扱い
        /// tag1 押下中
        /// </summary>
        private void Referral_1_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving referral row 1 counts as a touch too, so a press that slides off still
            // toggles the row. It repeats Click's work unless this button just handled the click.
            e.Handled = true;

            Button btn = (Button)sender;
            // A match means Click already toggled the row for this gesture, so returning here
            // keeps the toggle from being applied twice.
            if (btn.Name.Equals(PrevMouseUpButtonName))
            {
                return;
            }

            ReaderLog.Info("[Info] Referral_1 Click.");

            string tag = Referral_1.Tag.ToString();
            tag = tag.Substring(4);
            int coefficient;
            int.TryParse(tag, out coefficient);
            ReaderLog.Info("[Info] tag:" + tag);
            mCountRf1++;
            // 選択をして、表示を変える
            ReferralSelectedOrNot(coefficient, mCountRf1);

            CommMessage msg = new CommMessage();
            msgBuzzerExtendMsgReq reqBody = new msgBuzzerExtendMsgReq();
            reqBody.displayID = (CommMessage.DisplayID)tab.SelectedIndex;
            msg.setMsgBody(reqBody);
            owner.sendMsg4MainThread(msg);
        }
        /// <summary>
        /// 製剤取扱い
        /// tag2 押下
        /// </summary>
        private void Referral_2_Pressed_Click(object sender, MouseEventArgs e)
        {
            // Press half of referral row 2. Like row 1, it clears PrevMouseUpButtonName and plays
            // the touch sound.
            e.Handled = true;

            //画面押下時効果音が有効の場合のみ「touch.mp3」音を再生する
            soundController.PlaySoundAns("touch", true);

            PrevMouseUpButtonName = "";

            ReaderLog.Info("[Info]Referral_2_Pressed Click.");
        }
        /// <summary>
        /// 製剤取扱い
        /// tag2
        /// </summary>
        private void Referral_2_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            ReaderLog.Info("[Info]Referral_2 Click.");
            Button btn = (Button)sender;
            // Row 2 records the sender's own name, while row 1 records its Pressed overlay's name.
            // The MouseLeave skip works only when the name stored here matches the button that
            // raises MouseLeave.
            PrevMouseUpButtonName = btn.Name;
            string tag = Referral_2.Tag.ToString();
            tag = tag.Substring(4);
            int coefficient;
            int.TryParse(tag, out coefficient);
            ReaderLog.Info("[Info] tag:" + tag);
            mCountRf2++;
            // 選択をして、表示を変える
            ReferralSelectedOrNot(coefficient, mCountRf2);

            CommMessage msg = new CommMessage();
            msgBuzzerExtendMsgReq reqBody = new msgBuzzerExtendMsgReq();
            reqBody.displayID = (CommMessage.DisplayID)tab.SelectedIndex;
            msg.setMsgBody(reqBody);
            owner.sendMsg4MainThread(msg);
        }
        /// <summary>
        /// 製剤取扱い
        /// tag2 押下中
        /// </summary>
        private void Referral_2_MouseLeave(object sender, MouseEventArgs e)
        {
            // Slide-off toggle for referral row 2, guarded the same way as row 1 by
            // PrevMouseUpButtonName. It uses the separate mCountRf2 counter.
            e.Handled = true;

            Button btn = (Button)sender;
            if (btn.Name.Equals(PrevMouseUpButtonName))
            {
                return;
            }
            ReaderLog.Info("[Info]Referral_2 Click.");
            string tag = Referral_2.Tag.ToString();
            tag = tag.Substring(4);
            int coefficient;
            int.TryParse(tag, out coefficient);
            ReaderLog.Info("[Info] tag:" + tag);
            mCountRf2++;
            // 選択をして、表示を変える
            ReferralSelectedOrNot(coefficient, mCountRf2);

            CommMessage msg = new CommMessage();
            msgBuzzerExtendMsgReq reqBody = new msgBuzzerExtendMsgReq();
            reqBody.displayID = (CommMessage.DisplayID)tab.SelectedIndex;
            msg.setMsgBody(reqBody);
            owner.sendMsg4MainThread(msg);
        }
        /// <summary>
        /// 製剤取扱い
        /// 次ボタン(dummy)
        /// </summary>
        private void Referral_Dummy_MouseEnter(object sender, MouseEventArgs e)
        {

        }
        /// <summary>
        /// 製剤取扱い
        /// 次ボタン
        /// </summary>
        private void Referral_NextButton_Click(object sender, MouseEventArgs e)
        {
            //連打防止
            if (isButtonMashingFlg)
            {
                return;
            }
            // Press half of the referral "next" button: it shows the pressed overlay so the
            // release handler will act, and plays the touch sound.
            e.Handled = true;
            ReaderLog.Info("[Info]Referral_NextButton Click.");
            Referral_NextButton_Pressed.Opacity = 1;
            PrevMouseUpButtonName = "";
            //画面押下時効果音が有効の場合のみ「touch.mp3」音を再生する
            soundController.PlaySoundAns("touch", true);
        }
        /// <summary>
        /// 製剤取扱い
        /// 次ボタン押下中
        /// </summary>
        private void Referral_NextButton_Pressed_Click(object sender, RoutedEventArgs e)
        {
            //連打防止
            if (isButtonMashingFlg)
            {
                return;
            }
            Button btn = (Button)sender;
            // Only a release on the visible overlay pages forward, and the mashing flag then
            // blocks further buttons.
            if (btn.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("[Info]Referral_NextButton_Pressed Click.");
                PrevMouseUpButtonName = btn.Name;
                Referral_NextButton_Pressed.Opacity = 0;
                isButtonMashingFlg = true;

                int coefficient;
                // Substring(4) throws if the tag is shorter than four characters. If the rest is
                // not a number, TryParse leaves coefficient at 0.
                int.TryParse(((string)Referral_2.Tag).Substring(4), out coefficient);
                ReaderLog.Info(string.Format("[Info]Referral_2 Tag:{0} count:{1}", Referral_2.Tag, coefficient));

                //インデックスを求める
                coefficient++;
                // The page counter is advanced before the index is computed. For example, with 2
                // rows per page and Referral_2 tagged as row 1, coefficient becomes 2, the page
                // becomes 2, and the index is 2*2-2 = 2, the first row of the new page.
                mReferralDispCount++;
                int index = calculateReferralIndex(coefficient);
                ReaderLog.Info(string.Format("[Info]index:{0}", index));

                //表示の変更
                ReaderLog.Info("[Info] next Display show!");
                // ReferralChangeDisplay receives this index to fill the rows of the next page.
                ReferralChangeDisplay(CommMessage.DisplayID.SelectionReferral, index);

                //送信処理
                CommMessage msg = new CommMessage();
                msgBuzzerExtendMsgReq reqBody = new msgBuzzerExtendMsgReq();
                // Paging also sends a buzzer-extend request, using the same tab-index-to-DisplayID
                // cast as the row toggles.
                reqBody.displayID = (CommMessage.DisplayID)tab.SelectedIndex;
                msg.setMsgBody(reqBody);
                owner.sendMsg4MainThread(msg); ;
            }
        }
        /// <summary>
        /// 製剤取扱い
        /// 選択完了ボタン
        /// </summary>
        private void Referral_SelectCompleteButton_Click(object sender, MouseEventArgs e)
        {
            //連打防止
            if (isButtonMashingFlg)
            {
                return;
            }
            // Press half of the referral "selection complete" button.
            e.Handled = true;
            ReaderLog.Info("[Info]Referral_SelectCompleteButton_Click.");
            Referral_SelectCompleteButton_Pressed.Opacity = 1;
            PrevMouseUpButtonName = "";
            //画面押下時効果音が有効の場合のみ「touch.mp3」音を再生する
            soundController.PlaySoundAns("touch", true);
        }
        /// <summary>
        /// 製剤取扱い
        /// 選択完了ボタン押下中
        /// </summary>
        private void Referral_SelectCompleteButton_Pressed_Click(object sender, RoutedEventArgs e)
        {
            //連打防止
            if (isButtonMashingFlg)
            {
                return;
            }
            e.Handled = true;
            ReaderLog.Info("[Info]Referral_SelectCompleteButton_Pressed_Click.");
            // Unlike the "next" release, this handler does not check the overlay's opacity, so any
            // release that passes the mashing guard sends the selection.
            Button btn = (Button)sender;
            PrevMouseUpButtonName = btn.Name;
            Referral_SelectCompleteButton_Pressed.Opacity = 0;
            isButtonMashingFlg = true;

            // 選択完了情報を送信する
            CommMessage msg = new CommMessage();
            msgReferralSelectMsg reqBody = new msgReferralSelectMsg();
            // The message carries a new list filled with the same Referral objects as
            // owner.mReferralList, including each one's selected flag.
            reqBody.referrals = new List<Referral>();
            foreach (Referral referral in owner.mReferralList)
            {
                reqBody.referrals.Add(referral);
            }

            foreach (Referral referral in reqBody.referrals)
            {
                ReaderLog.Info(string.Format("[Info] date:{0},  medicalInstitutionName:{1}, subject:{2}", 0, 1, 2), referral.date, referral.medicalInstitutionName, referral.subject);
                ReaderLog.Info(string.Format("[Info] selected:{0}", referral.selected));
            }

            // After sending, the paging state goes back to page 1 with no previous index, and the
            // owner's page maximum drops to 0, so the next referral screen starts fresh.
            msg.setMsgBody(reqBody);
            owner.sendMsg4MainThread(msg);
            mReferralDispCount = 1;
            mPrevreferralDispCount = 1;
            mPrevIndex = 0;
            owner.mReferralPageMax = 0;
            ReaderLog.Info(string.Format("[Info] Send Message To Main. messageID:{0}", msg.head.messageID));
        }
        /// <summary>
        /// 戻るボタン
        /// 戻るボタン押下
        /// </summary>
        private void ReferralBackSelectFormButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Press half of the referral back button. It works on whichever button raised the
            // event.
            if (isButtonMashingFlg)
            {
                return;
            }
            // Clearing PrevMouseUpButtonName here means the release below is the one that records
            // a name.
            e.Handled = true;
            Button btn = (Button)sender;
            ReaderLog.Info(btn.Name + " MouseDown");
            btn.Opacity = 1;
            PrevMouseUpButtonName = "";
            //画面押下時効果音が有効の場合のみ「touch.mp3」音を再生する
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// 戻るボタン
        /// 戻るボタン
        /// </summary>
        private void ReferralBackSelectFormButton_MouseUp(object sender, RoutedEventArgs e)
        {
            // Release half of the referral back button: it abandons the referral choices and tells
            // the main thread to return to the previous form.
            if (isButtonMashingFlg)
            {
                return;
            }
            Button btn = (Button)sender;
            if (btn.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info(btn.Name + " MouseUp");
                btn.Opacity = 0;
                PrevMouseUpButtonName = btn.Name;
                isButtonMashingFlg = true;

                // Every referral loses its selection, so reopening the list starts with nothing
                // chosen.
                foreach (Referral tmp in owner.mReferralList)
                {
                    tmp.selected = false;
                }

                // For both rows, the "a" check image is hidden, and the "b" check image and both
                // no-check images are shown. The per-row touch counters are left as they are.
                referralCheck1a.Visibility = Visibility.Hidden;
                referralCheck1b.Visibility = Visibility.Visible;
                referralNoCheck1a.Visibility = Visibility.Visible;
                referralNoCheck1b.Visibility = Visibility.Visible;
                referralCheck2a.Visibility = Visibility.Hidden;
                referralCheck2b.Visibility = Visibility.Visible;
                referralNoCheck2a.Visibility = Visibility.Visible;
                referralNoCheck2b.Visibility = Visibility.Visible;

                // Paging goes back to page 1 with no previous index, the same as after "selection
                // complete".
                mReferralDispCount = 1;
                mPrevreferralDispCount = 1;
                mPrevIndex = 0;

                //メイン画面へ通知する
                EvdeLio.CommMessage msg = new EvdeLio.CommMessage();
                // The message has only a header message ID and no body.
                msg.head.messageID = EvdeLio.CommMessage.DEF_MSGID_SELECT_REFERRAL_RETURN;
                owner.sendMsg4MainThread(msg);
            }
        }
        private void ReferralSelectedOrNot(int tag, int touchCount)
        {
            // Toggles one referral row: it maps the tag to a list index, writes the selected flag
            // and swaps the row's check and no-check images by enabling one pair and disabling the
            // other.
            int index = calculateReferralIndex(tag);
            // An even touch count selects the row and an odd one clears it. Whether the first
            // touch selects therefore depends on the counter's starting value.
            if ((touchCount % 2) == 0)
            {
                ReaderLog.Info("[Info] Selected!!!");
                owner.mReferralList[index].selected = true;
                // An even tag drives the row-1 widgets and an odd tag drives the row-2 widgets, so
                // each page's tags must keep that parity pairing.
                if (tag % 2 == 0)
                {
                    this.referralCheck1a.IsEnabled = true; this.referralCheck1b.IsEnabled = true;
                    this.referralNoCheck1a.IsEnabled = false; this.referralNoCheck1b.IsEnabled = false;
                    Referral_1_Pressed.Opacity = 1;
                }
                else
                {
                    this.referralCheck2a.IsEnabled = true; this.referralCheck2b.IsEnabled = true;
                    this.referralNoCheck2a.IsEnabled = false; this.referralNoCheck2b.IsEnabled = false;
                    Referral_2_Pressed.Opacity = 1;
                }
                //check.mp3再生
                if (mVoiceGuidanceFlg)
                {
                    // The check-on sound plays only when voice guidance is on, separate from the
                    // touch sound, which the sound controller gates itself.
                    soundController.PlaySoundAns("checkOnSound", false);
                }
            }
            else
            {
                ReaderLog.Info("[Info] UnSelected!!!");
                // A tag that maps outside owner.mReferralList throws on this index, just as it
                // would on the selected path.
                owner.mReferralList[index].selected = false;
                if (tag % 2 == 0)
                {
                    this.referralCheck1a.IsEnabled = false; this.referralCheck1b.IsEnabled = false;
                    this.referralNoCheck1a.IsEnabled = true; this.referralNoCheck1b.IsEnabled = true;
                    Referral_1_Pressed.Opacity = 0;
                }
                else
                {
                    this.referralCheck2a.IsEnabled = false; this.referralCheck2b.IsEnabled = false;
                    this.referralNoCheck2a.IsEnabled = true; this.referralNoCheck2b.IsEnabled = true;
                    Referral_2_Pressed.Opacity = 0;
                }
                //check.mp3再生
                if (mVoiceGuidanceFlg)
                {
                    soundController.PlaySoundAns("checkOffSound", false);
                }
            }
            ReaderLog.Info(string.Format("[Info] selected => {0}", owner.mReferralList[index].selected));
        }
        private void Referral_DummyButton_MouseUp(object sender, RoutedEventArgs e)
        {

        }
        #endregion 処方医薬品情報送信方法選択画面



        // 情報提供選択
        private void NotProvideSubsidyButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Press half of the "do not provide" subsidy information button. It highlights the
            // sender itself, not a separate overlay.
            if (isButtonMashingFlg)
            {
                return;
            }
            e.Handled = true;
            Button btn = (Button)sender;
            ReaderLog.Info(btn.Name + " MouseDown");
            btn.Opacity = 1;
            //画面押下時効果音が有効の場合のみ「touch.mp3」音を再生する
            soundController.PlaySoundAns("touch", true);
        }
        private void NotProvideSubsidyButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }
            // Only a release on the highlighted button sends the choice, and the mashing flag then
            // blocks any second choice.
            Button btn = (Button)sender;
            if (btn.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info(btn.Name + " MouseUp");
                btn.Opacity = 0;
                isButtonMashingFlg = true;

                //情報提供選択を送信
                CommMessage msg = new CommMessage();
                msgSubsidyInfoProvideSelectMsg reqBody = new msgSubsidyInfoProvideSelectMsg();
                // provideType 0 means "do not provide". The provide button sends 1 and the
                // individual-confirmation button sends 2.
                reqBody.provideType = 0;
                msg.setMsgBody(reqBody);
                owner.sendMsg4MainThread(msg);
            }
        }

        // 情報提供選択
        private void ProvideSubsidyButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }
            e.Handled = true;
            Button btn = (Button)sender;
            ReaderLog.Info(btn.Name + " MouseDown");
            btn.Opacity = 1;
            //画面押下時効果音が有効の場合のみ「touch.mp3」音を再生する
            soundController.PlaySoundAns("touch", true);
        }
        private void ProvideSubsidyButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }
            Button btn = (Button)sender;
            if (btn.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info(btn.Name + " MouseUp");
                btn.Opacity = 0;
                isButtonMashingFlg = true;

                //情報提供選択を送信
                CommMessage msg = new CommMessage();
                msgSubsidyInfoProvideSelectMsg reqBody = new msgSubsidyInfoProvideSelectMsg();
                // provideType 1 is sent by the provide button. Otherwise it follows the same
                // press, release and mashing-flag pattern as the "do not provide" button.
                reqBody.provideType = 1;
                msg.setMsgBody(reqBody);
                owner.sendMsg4MainThread(msg);
            }
        }
        // 情報提供選択スタッフ
        private void NextProvideSubsidyButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }
            // Press half of the staff "next" button. It always highlights
            // SPUseGrantRecipient_NextButton_Pressed, whatever the sender is.
            e.Handled = true;
            ReaderLog.Info(SPUseGrantRecipient_NextButton_Pressed.Name + " MouseDown");
            SPUseGrantRecipient_NextButton_Pressed.Opacity = 1;
            //画面押下時効果音が有効の場合のみ「touch.mp3」音を再生する
            soundController.PlaySoundAns("touch", true);
        }
        private void NextProvideSubsidyButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }
            // Release is accepted only while that fixed overlay is visible, then it asks for the
            // subsidy list.
            if (SPUseGrantRecipient_NextButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info(SPUseGrantRecipient_NextButton_Pressed.Name + " MouseUp");
                SPUseGrantRecipient_NextButton_Pressed.Opacity = 0;
                isButtonMashingFlg = true;

                CommMessage msg = new CommMessage();
                // The request has only a header message ID and no body.
                msg.head.messageID = CommMessage.DEF_MSGID_SUBSIDY_LIST;
                owner.sendMsg4MainThread(msg);
            }
        }

        // 個人情報提供を確認スタッフ
        private void IndividualProvideSubsidyButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }
            e.Handled = true;
            ReaderLog.Info(SP_IndividualProvideButton_Pressed.Name + " MouseDown");
            SP_IndividualProvideButton_Pressed.Opacity = 1;
            //画面押下時効果音が有効の場合のみ「touch.mp3」音を再生する
            soundController.PlaySoundAns("touch", true);
        }
        private void IndividualProvideSubsidyButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }
            // Release of the staff individual-confirmation button. Before sending provideType 2,
            // it resets both subsidy rows' check images the same way the referral back button
            // resets the referral rows.
            if (SP_IndividualProvideButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info(SP_IndividualProvideButton_Pressed.Name + " MouseUp");
                SP_IndividualProvideButton_Pressed.Opacity = 0;
                isButtonMashingFlg = true;

                // For both subsidy rows, the "a" check image is hidden, and the "b" check image
                // and both no-check images are shown.
                subsidyCheck1a.Visibility = Visibility.Hidden;
                subsidyCheck1b.Visibility = Visibility.Visible;
                subsidyNoCheck1a.Visibility = Visibility.Visible;
                subsidyNoCheck1b.Visibility = Visibility.Visible;
                subsidyCheck2a.Visibility = Visibility.Hidden;
                subsidyCheck2b.Visibility = Visibility.Visible;
                subsidyNoCheck2a.Visibility = Visibility.Visible;
                subsidyNoCheck2b.Visibility = Visibility.Visible;

                //情報提供選択を送信
                CommMessage msg = new CommMessage();
                msgSubsidyInfoProvideSelectMsg reqBody = new msgSubsidyInfoProvideSelectMsg();
                reqBody.provideType = 2;
                msg.setMsgBody(reqBody);
                owner.sendMsg4MainThread(msg);
            }
        }

        // 公費選択画面
        private void Subsidy_1_Pressed_Click(object sender, MouseEventArgs e)
        {
            // Press half of subsidy row 1. It only clears PrevMouseUpButtonName and plays the
            // touch sound.
            e.Handled = true;
            PrevMouseUpButtonName = "";
            //画面押下時効果音が有効の場合のみ「touch.mp3」音を再生する
            soundController.PlaySoundAns("touch", true);

            ReaderLog.Info("[Info] Subsidy_1_Pressed Click.");
        }
        private void Subsidy_1_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            ReaderLog.Info("[Info]Subsidy_1 Click.");
            // As with referral row 1, the overlay's name is stored so the MouseLeave that follows
            // does not toggle this row a second time.
            PrevMouseUpButtonName = Subsidy_1_Pressed.Name;

            // The tag must be at least four characters long. The part after the first four is the
            // row number, which goes with the parity of mCountSu1 to SubsidySelectedOrNot.
            string tag = Subsidy_1.Tag.ToString();
            tag = tag.Substring(4);
            int coefficient;
            int.TryParse(tag, out coefficient);
            ReaderLog.Info("[Info] tag:" + tag);
            mCountSu1++;
            // 選択をして、表示を変える
            SubsidySelectedOrNot(coefficient, mCountSu1);

            CommMessage msg = new CommMessage();
            msgBuzzerExtendMsgReq reqBody = new msgBuzzerExtendMsgReq();
            reqBody.displayID = (CommMessage.DisplayID)tab.SelectedIndex;
            msg.setMsgBody(reqBody);
            owner.sendMsg4MainThread(msg);
        }
        private void Subsidy_1_MouseLeave(object sender, MouseEventArgs e)
        {
            e.Handled = true;
            Button btn = (Button)sender;
            // Slide-off toggle for subsidy row 1. It runs unless this button's name is the one the
            // click just recorded.
            if (btn.Name.Equals(PrevMouseUpButtonName))
            {
                return;
            }
            
            ReaderLog.Info("[Info]Subsidy_1 MouseLeave.");

            string tag = Subsidy_1.Tag.ToString();
            tag = tag.Substring(4);
            int coefficient;
            int.TryParse(tag, out coefficient);
            ReaderLog.Info("[Info] tag:" + tag);
            mCountSu1++;
            // 選択をして、表示を変える
            SubsidySelectedOrNot(coefficient, mCountSu1);

            CommMessage msg = new CommMessage();
            msgBuzzerExtendMsgReq reqBody = new msgBuzzerExtendMsgReq();
            reqBody.displayID = (CommMessage.DisplayID)tab.SelectedIndex;
            msg.setMsgBody(reqBody);
            owner.sendMsg4MainThread(msg);
        }
        /// <summary>
        /// Press half of subsidy row 2. It clears the recorded name so the next MouseLeave can
        /// toggle.
        /// </summary>
        private void Subsidy_2_Pressed_Click(object sender, MouseEventArgs e)
        {
            e.Handled = true;
            PrevMouseUpButtonName = "";
            //画面押下時効果音が有効の場合のみ「touch.mp3」音を再生する
            soundController.PlaySoundAns("touch", true);

            ReaderLog.Info("[Info]Subsidy_2_Pressed Click.");
        }
        private void Subsidy_2_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            ReaderLog.Info("[Info]Subsidy_2 Click.");
            Button btn = (Button)sender;
            // Row 2 records the sender's own name, the same pairing as referral row 2.
            PrevMouseUpButtonName = btn.Name;

            string tag = Subsidy_2.Tag.ToString();
            tag = tag.Substring(4);
            int coefficient;
            int.TryParse(tag, out coefficient);
            ReaderLog.Info("[Info] tag:" + tag);
            mCountSu2++;
            // 選択をして、表示を変える
            SubsidySelectedOrNot(coefficient, mCountSu2);

            CommMessage msg = new CommMessage();
            msgBuzzerExtendMsgReq reqBody = new msgBuzzerExtendMsgReq();
            reqBody.displayID = (CommMessage.DisplayID)tab.SelectedIndex;
            msg.setMsgBody(reqBody);
            owner.sendMsg4MainThread(msg);
        }
        private void Subsidy_2_MouseLeave(object sender, MouseEventArgs e)
        {
            e.Handled = true;

            Button btn = (Button)sender;
            // Skips the toggle when Click already handled this gesture. Otherwise it counts a
            // touch on mCountSu2 and sends a buzzer extend.
            if (btn.Name.Equals(PrevMouseUpButtonName))
            {
                return;
            }

            ReaderLog.Info("[Info]Subsidy_2 Click.");

            string tag = Subsidy_2.Tag.ToString();
            tag = tag.Substring(4);
            int coefficient;
            int.TryParse(tag, out coefficient);
            ReaderLog.Info("[Info] tag:" + tag);
            mCountSu2++;
            // 選択をして、表示を変える
            SubsidySelectedOrNot(coefficient, mCountSu2);

            CommMessage msg = new CommMessage();
            msgBuzzerExtendMsgReq reqBody = new msgBuzzerExtendMsgReq();
            reqBody.displayID = (CommMessage.DisplayID)tab.SelectedIndex;
            msg.setMsgBody(reqBody);
            owner.sendMsg4MainThread(msg);
        }
        private void Subsidy_Pressed_MouseEnter(object sender, MouseEventArgs e)
        {

        }
        /// <summary>
        /// 戻るボタン
        /// 戻るボタン押下
        /// </summary>
        private void SubsidyBackSelectFormButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }
            // Press half of the subsidy back button. It highlights the sender, clears the recorded
            // name and plays the touch sound.
            e.Handled = true;
            Button btn = (Button)sender;
            ReaderLog.Info(btn.Name + " MouseDown");
            btn.Opacity = 1;
            PrevMouseUpButtonName = "";
            //画面押下時効果音が有効の場合のみ「touch.mp3」音を再生する
            soundController.PlaySoundAns("touch", true);
        }
    }
}
