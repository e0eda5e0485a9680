/*
 * Handles the touch buttons of a WPF window for several screens: public-expense subsidy selection
 * and paging, smartphone type choice, retry, abort, end and cancel, staff call, read-aloud and the
 * standby voice guidance toggle. Most buttons work in two steps: a MouseDown handler sets the
 * matching "_Pressed" overlay's Opacity to 1 and plays the touch sound, and the MouseUp handler
 * acts only if that Opacity is still 1, then sets it back to 0. The MouseUp handlers then build a
 * CommMessage, either a bare header ID or a typed body, and pass it to owner.sendMsg4MainThread.
 * Most handlers return at once while isButtonMashingFlg is set, and most release handlers set it,
 * so one tap triggers one action. Several handlers also share PrevMouseUpButtonName,
 * currentPressedButton, mSubsidyDispCount, mVoiceGuidanceFlg and owner.mSubsidyList.
 */
using System;
using System.Collections.Generic;
using System.Windows.Interop;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using System.Media;
using System.Timers;


using System.Net.NetworkInformation;
using EvdeLio;
using static EvdeLio.CommConst;
using static EvdeLio.CommMessage;
using HardwareDriver;
namespace DisplayControl
{
    public partial class SubWindow : Window
    {
        /// <summary>
        /// Release on the button that goes back to the subsidy selection form. Its Opacity must be
        /// 1 when the release arrives, which marks a press that started on it. It then clears every
        /// entry's selected flag in owner.mSubsidyList, resets the check icons of both rows,
        /// returns paging to page 1 and sends message ID 20051.
        /// </summary>
        private void SubsidyBackSelectFormButton_MouseUp(object sender, RoutedEventArgs e)
        {
            // A release that arrives while input is blocked is ignored and the event is left
            // unhandled.
            if (isButtonMashingFlg)
            {
                return;
            }

            // The sender must be a Button, or the cast throws InvalidCastException.
            Button b = (Button)sender;

            // 押されているかどうか
            if (b.Opacity == 1)
            {
                // Marking the event handled keeps it from reaching further handlers on its route.
                e.Handled = true;

                ReaderLog.Info(b.Name + " MouseUp");

                // 押したボタンを非表示にする
                b.Opacity = 0;

                // 押したボタンを記録しておく
                PrevMouseUpButtonName = b.Name;

                // 連打禁止
                isButtonMashingFlg = true;

                // 選択フラグを落とす
                foreach (MedicalExpenseSubsidy m in owner.mSubsidyList)
                {
                    // Each entry's flag is cleared, including entries on pages not shown; an empty
                    // list skips the loop.
                    m.selected = false;
                }

                // 「どちらもチェックなし」のみ表示
                subsidyCheck1a.Visibility = Visibility.Hidden;
                // Row 1 uses the subsidyCheck1/subsidyNoCheck1 icons and row 2 the
                // subsidyCheck2/subsidyNoCheck2 icons, matching the two rows that
                // SubsidySelectedOrNot switches by tag parity.
                subsidyCheck1b.Visibility = Visibility.Visible;

                subsidyNoCheck1a.Visibility = Visibility.Visible;
                subsidyNoCheck1b.Visibility = Visibility.Visible;

                subsidyCheck2a.Visibility = Visibility.Hidden;
                subsidyCheck2b.Visibility = Visibility.Visible;

                subsidyNoCheck2a.Visibility = Visibility.Visible;
                subsidyNoCheck2b.Visibility = Visibility.Visible;

                // 表示件数を１ページ目に変更
                mSubsidyDispCount = 1;

                // リーサポ送信
                CommMessage msg = new CommMessage();
                // The message carries only a header ID and has no body.
                msg.head.messageID = 20051;

                owner.sendMsg4MainThread(msg);
            }
        }

        // [MouseUp - NEXTボタン]
        private void Subsidy_NextButton_Click(object sender, MouseEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // While isButtonMashingFlg is set, the press is ignored, so no overlay is shown
                // and no sound plays.
                return;
            }

            // イベント停止
            e.Handled = true;

            // This is the press half of the NEXT button. It only lights the overlay and plays the
            // sound; the page change waits for the release in Subsidy_NextButton_Pressed_Click.
            ReaderLog.Info("[Info]Subsidy_NextButton Click.");

            // ボタンの切り替え
            Subsidy_NextButton_Pressed.Opacity = 1;

            // 押したボタンを記録しておく
            PrevMouseUpButtonName = "";

            // 効果音
            soundController.PlaySoundAns("touch", true);
        }

        // [MouseDown - NEXTボタン_Pressed]
        private void Subsidy_NextButton_Pressed_Click(object sender, RoutedEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // A release that arrives while input is blocked changes no page and sends nothing.
                return;
            }

            // The sender is cast to Button so that its Opacity and Name can be read.
            Button button = (Button)sender;

            // 押されているかどうか
            if (button.Opacity == 1)
            {
                // The handler acts only when the overlay is at Opacity 1, so a release without a
                // matching press on this control does nothing.
                e.Handled = true;

                ReaderLog.Info("[Info]Subsidy_NextButton_Pressed Click.");

                // 押したボタンを記録しておく
                PrevMouseUpButtonName = button.Name;

                // 押したボタンを非表示にする
                Subsidy_NextButton_Pressed.Opacity = 0;

                // 連打禁止
                isButtonMashingFlg = true;
                // tagcount receives the numeric part of Subsidy_2's Tag, the tag of the second row
                // on the current page.
                Int32 tagcount;
                // TryParse leaves tagcount at 0 when the text after the first four characters is
                // not a number, so the next page then starts from tag 1. Tag must be a string of
                // at least four characters, or Substring throws. For example, if the text after the
                // first four characters is "3", tagcount is 3 and tag 4 is passed on.
                int.TryParse(((String)Subsidy_2.Tag).Substring(4), out tagcount);

                // Both the raw Tag and the parsed number are logged, so a tag that failed to parse
                // shows up as count 0.
                ReaderLog.Info(String.Format("[Info]Subsidy_2 Tag:{0} count:{1}", Subsidy_2.Tag, tagcount));

                // One past the second row's tag becomes the first tag of the next page, while
                // mSubsidyDispCount counts the page number. For example, page 1 becomes page 2.
                tagcount = tagcount + 1;
                mSubsidyDispCount++;
                // calculateSubsidyIndex turns the new tag into the index handed to
                // SubsidyChangeDisplay, and the same helper is used by SubsidySelectedOrNot.
                int index = calculateSubsidyIndex(tagcount);

                ReaderLog.Info(String.Format("[Info]index:{0}", index));
                // 画面切替
                ReaderLog.Info("[Info] next Display show!");

                // Mainに送るときに使いたいので画面を切り替えるだけにする
                SubsidyChangeDisplay(DisplayID.PublicExpenseInformationSelect, index);

                // The buzzer-extend message is built after the screen switch, so it reports
                // whatever tab is selected once SubsidyChangeDisplay has run.
                CommMessage msg = new CommMessage();

                msgBuzzerExtendMsgReq reqMsg = new msgBuzzerExtendMsgReq();
                // tab.SelectedIndex is cast straight to DisplayID; elsewhere it is compared with
                // (int)DisplayID values, so tab order and DisplayID numbering are the same.
                reqMsg.displayID = (DisplayID)tab.SelectedIndex;
                msg.setMsgBody(reqMsg);
                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// This is the press half of the selection-complete button. It shows the pressed overlay,
        /// clears PrevMouseUpButtonName and plays the touch sound; nothing is sent until
        /// Subsidy_SelectCompleteButton_Pressed_Click runs.
        /// </summary>
        private void Subsidy_SelectCompleteButton_Click(object sender, MouseEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // Presses are dropped while input is blocked.
                return;
            }

            // イベント停止
            e.Handled = true;

            // The log line is written only for presses that pass the block check.
            ReaderLog.Info("[Info]Subsidy_SelectCompleteButton_Click.");

            // ボタンの切り替え
            Subsidy_SelectCompleteButton_Pressed.Opacity = 1;

            // 押したボタンを記録しておく
            PrevMouseUpButtonName = "";

            // 効果音
            soundController.PlaySoundAns("touch", true);

        }

        /// <summary>
        /// Sends the subsidy choice to the main thread. Unlike the other release handlers, it does
        /// not test the overlay's Opacity, so any release not blocked by isButtonMashingFlg
        /// proceeds. Afterwards mSubsidyDispCount is back at 1 and owner.mSubsidyPageMax at 0,
        /// ready for the next customer.
        /// </summary>
        private void Subsidy_SelectCompleteButton_Pressed_Click(object sender, RoutedEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // A release that arrives while input is blocked sends nothing.
                return;
            }

            // イベント停止
            e.Handled = true;

            // The log line is written only for releases that pass the block check.
            ReaderLog.Info("[Info]Subsidy_SelectCompleteButton_Pressed_Click.");

            // ボタンの切り替え
            Subsidy_SelectCompleteButton_Pressed.Opacity = 0;

            // The sender must be a Button; its Name is stored as the last released button.
            Button b = (Button)sender;

            // 押したボタンを記録しておく
            PrevMouseUpButtonName = b.Name;

            // 連打禁止
            isButtonMashingFlg = true;

            // リーサポ送信
            CommMessage msg = new CommMessage();

            // The typed body determines what the receiver gets, here the list of subsidies.
            msgSubsidyInfoSelectMsg subsidyMsg = new msgSubsidyInfoSelectMsg();

            // A new list is built instead of handing over owner.mSubsidyList itself. The loop adds
            // every entry, selected or not, so the receiver must tell the choices apart by each
            // entry's selected flag.
            subsidyMsg.subsidies = new List<MedicalExpenseSubsidy>();

            // 選択した公費情報を設定
            foreach (MedicalExpenseSubsidy m in owner.mSubsidyList)
            {
                subsidyMsg.subsidies.Add(m);
            }

            // Every entry is logged with its ID, name, abbreviation and selected flag.
            foreach (MedicalExpenseSubsidy m in subsidyMsg.subsidies)
            {
                // The ID, name and abbreviation are written as one log line per entry.
                ReaderLog.Info(
                    String.Format("[Info] ID:{0}, medicalExpenseSubsidyName:{1}, abbreviation:{2}",
                    m.subsidyID,
                    m.medicalExpenseSubsidyName,
                    m.abbreviation
                    ));

                // The selected flag gets its own line right after its entry.
                ReaderLog.Info(String.Format("[Info] selected:{0}", m.selected));
            }

            // msg.head.messageID is not set here but is logged at the end, so its value comes from
            // the CommMessage or from setMsgBody.
            msg.setMsgBody(subsidyMsg);

            // リーサポ送信
            owner.sendMsg4MainThread(msg);

            // 表示件数を１ページ目に変更
            mSubsidyDispCount = 1;

            // ページ数を０にリセット
            owner.mSubsidyPageMax = 0;

            // The message ID is logged after sending, which shows which ID setMsgBody produced.
            ReaderLog.Info(String.Format("[Info] Send Message To Main. messageID:{0}", msg.head.messageID));
        }

        private void Subssidy_DummyButton_MouseDown(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Applies one tap on a subsidy row: touchCount parity picks the state, and tag parity
        /// picks the row. An even count selects and an odd count unselects. An even tag drives the
        /// row-1 widgets and an odd tag the row-2 widgets. For example, tag 3 with touchCount 0
        /// sets selected on the entry at calculateSubsidyIndex(3) and lights Subsidy_2_Pressed.
        /// </summary>
        private void SubsidySelectedOrNot(int tag, int touchCount)
        {
            // The computed index must be valid for owner.mSubsidyList, because it is used directly
            // as an index in both branches and in the final log line.
            int index = calculateSubsidyIndex(tag);

            // 偶数回数押されているなら点灯させる
            if ((touchCount % 2) == 0)
            {
                // An even count, including 0, means the row becomes checked.
                ReaderLog.Info("[Info] Selected!!!");

                // チェックを付けたので選択フラグを立てる
                owner.mSubsidyList[index].selected = true;

                // Even tags belong to row 1: its check icons are enabled, its no-check icons
                // disabled, and its pressed overlay shown.
                if (tag % 2 == 0)
                {
                    subsidyCheck1a.IsEnabled = true;
                    subsidyCheck1b.IsEnabled = true;

                    subsidyNoCheck1a.IsEnabled = false;
                    subsidyNoCheck1b.IsEnabled = false;
                    Subsidy_1_Pressed.Opacity = 1;
                }
                else
                {
                    // Odd tags belong to row 2 and get the same treatment with the row-2 icons and
                    // Subsidy_2_Pressed.
                    subsidyCheck2a.IsEnabled = true;
                    subsidyCheck2b.IsEnabled = true;

                    subsidyNoCheck2a.IsEnabled = false;
                    subsidyNoCheck2b.IsEnabled = false;
                    Subsidy_2_Pressed.Opacity = 1;
                }

                // The check-on sound plays only while voice guidance is on.
                if (mVoiceGuidanceFlg)
                {
                    // 公費選択ON効果音
                    soundController.PlaySoundAns("checkOnSound", false);
                }
            } // 奇数回なら非表示にする
            else
            {
                // An odd count means the row becomes unchecked.
                ReaderLog.Info("[Info] UnSelected!!!");

                // チェックを付けなかったので選択フラグを落とす
                owner.mSubsidyList[index].selected = false;

                // The icon states are the reverse of the selected branch, and the row's pressed
                // overlay goes back to Opacity 0.
                if (tag % 2 == 0)
                {
                    subsidyCheck1a.IsEnabled = false;
                    subsidyCheck1b.IsEnabled = false;

                    subsidyNoCheck1a.IsEnabled = true;
                    subsidyNoCheck1b.IsEnabled = true;

                    Subsidy_1_Pressed.Opacity = 0;
                }
                else
                {
                    // Row 2's check icons are disabled and its no-check icons enabled.
                    subsidyCheck2a.IsEnabled = false;
                    subsidyCheck2b.IsEnabled = false;

                    subsidyNoCheck2a.IsEnabled = true;
                    subsidyNoCheck2b.IsEnabled = true;

                    Subsidy_2_Pressed.Opacity = 0;
                }

                // The check-off sound plays only while voice guidance is on.
                if (mVoiceGuidanceFlg)
                {
                    // 公費選択OFF効果音
                    soundController.PlaySoundAns("checkOffSound", false);
                }
            }

            // The flag is read back from the list after it is written, so the log shows the stored
            // state.
            ReaderLog.Info(String.Format("[Info] selected => {0}", owner.mSubsidyList[index].selected));
        }

        /// <summary>
        /// This is the press half of the Android choice. It shows
        /// SelectSPType_AndroidButton_Pressed and plays the touch sound.
        /// </summary>
        private void SelectAndroidButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Presses are ignored while input is blocked.
            if (isButtonMashingFlg)
            {
                return;
            }

            // Marking the event handled keeps the press from travelling further.
            e.Handled = true;
            // The overlay's Name is logged rather than the sender's name.
            ReaderLog.Info(SelectSPType_AndroidButton_Pressed.Name + " MouseDown");

            // ボタンの切り替え
            SelectSPType_AndroidButton_Pressed.Opacity = 1;

            // 効果音
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// On release after a press, it sends msgSPSelectMsgReq with category 1 and blocks further
        /// input.
        /// </summary>
        private void SelectAndroidButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            // 押されているかどうか
            if (SelectSPType_AndroidButton_Pressed.Opacity == 1)
            {
                // The handler acts only when the Android overlay was lit by the matching
                // MouseDown.
                e.Handled = true;
                ReaderLog.Info(SelectSPType_AndroidButton_Pressed.Name + " MouseUp");

                // 押したボタンを非表示にする
                SelectSPType_AndroidButton_Pressed.Opacity = 0;

                // 連打禁止
                isButtonMashingFlg = true;

                // リーサポ送信
                CommMessage msg = new CommMessage();

                // The same body type is used for both phone choices; only category differs.
                msgSPSelectMsgReq spMsg = new msgSPSelectMsgReq();

                // 0:UNSELECTED　1:ANDROID　2:IPHONE
                spMsg.category = 1;

                // The body is attached before the message is sent.
                msg.setMsgBody(spMsg);

                // The message is handed to the owner for the main thread.
                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// This is the press half of the iPhone choice. It mirrors the Android handler but uses
        /// SelectSPType_iPhoneButton_Pressed.
        /// </summary>
        private void SelectiPhoneButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Presses are ignored while input is blocked.
            if (isButtonMashingFlg)
            {
                return;
            }

            // Marking the event handled keeps the press from travelling further.
            e.Handled = true;
            // The overlay's Name is logged.
            ReaderLog.Info(SelectSPType_iPhoneButton_Pressed.Name + " MouseDown");

            // ボタンの切り替え
            SelectSPType_iPhoneButton_Pressed.Opacity = 1;

            // 効果音
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// On release after a press, it sends msgSPSelectMsgReq with category 2 and blocks further
        /// input.
        /// </summary>
        private void SelectiPhoneButton_MouseUp(object sender, RoutedEventArgs e)
        {
            // Releases are ignored while input is blocked.
            if (isButtonMashingFlg)
            {
                return;
            }

            // 押されているかどうか
            if (SelectSPType_iPhoneButton_Pressed.Opacity == 1)
            {
                // The handler acts only when the iPhone overlay is lit.
                e.Handled = true;
                ReaderLog.Info(SelectSPType_iPhoneButton_Pressed.Name + " MouseUp");

                // 押したボタンを非表示にする
                SelectSPType_iPhoneButton_Pressed.Opacity = 0;

                // 連打禁止
                isButtonMashingFlg = true;

                // リーサポ送信
                CommMessage msg = new CommMessage();

                // The body type is shared with the Android handler.
                msgSPSelectMsgReq spMsg = new msgSPSelectMsgReq();

                // 0:UNSELECTED　1:ANDROID　2:IPHONE
                spMsg.category = 2;

                // The body is attached before the message is sent.
                msg.setMsgBody(spMsg);

                // The message is handed to the owner for the main thread.
                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// This is the press half of the retry button on the PIN authentication error screen. It
        /// lights SPPinAuthError_ResetButton_Pressed.
        /// </summary>
        private void SP_PINInputRetryButton_MouseDown(object sender, MouseEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // Presses are ignored while input is blocked.
                return;
            }

            // Marking the event handled keeps the press from travelling further.
            e.Handled = true;
            // The overlay's Name is logged.
            ReaderLog.Info(SPPinAuthError_ResetButton_Pressed.Name + " MouseDown");

            // ボタンの切り替え
            SPPinAuthError_ResetButton_Pressed.Opacity = 1;

            // 効果音
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// On release after a press, it hides the overlay, blocks input and sends the bare header
        /// ID 20044.
        /// </summary>
        private void SP_PINInputRetryButton_MouseUp(object sender, RoutedEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // Releases are ignored while input is blocked.
                return;
            }

            // 押されているかどうか
            if (SPPinAuthError_ResetButton_Pressed.Opacity == 1)
            {
                // The handler acts only when the overlay was lit by the matching press.
                e.Handled = true;

                // The log uses a fixed text, not the control name.
                ReaderLog.Info("SP_PINInputRetryButton MouseUp");

                // 押したボタンを非表示にする
                SPPinAuthError_ResetButton_Pressed.Opacity = 0;

                // 連打禁止
                isButtonMashingFlg = true;

                // リーサポ送信
                CommMessage msg = new CommMessage();
                // The message has a header ID only and no body.
                msg.head.messageID = 20044;

                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// This is the press half of the retry button on the load-failure screen. It lights
        /// SPLoadFail_ResetButton_Pressed.
        /// </summary>
        private void SP_ScanRetryButton_MouseDown(object sender, MouseEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // Presses are ignored while input is blocked.
                return;
            }

            // Marking the event handled keeps the press from travelling further.
            e.Handled = true;
            // The overlay's Name is logged.
            ReaderLog.Info(SPLoadFail_ResetButton_Pressed.Name + " MouseDown");

            // ボタンの切り替え
            SPLoadFail_ResetButton_Pressed.Opacity = 1;

            // 効果音
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// On release after a press, it hides the overlay, blocks input and sends the bare header
        /// ID 20042.
        /// </summary>
        private void SP_ScanRetryButton_MouseUp(object sender, RoutedEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // Releases are ignored while input is blocked.
                return;
            }

            // 押されているかどうか
            if (SPLoadFail_ResetButton_Pressed.Opacity == 1)
            {
                // The handler acts only when the overlay was lit by the matching press.
                e.Handled = true;

                // The log uses a fixed text, not the control name.
                ReaderLog.Info("SP_ScanRetryButton MouseUp");

                // 押したボタンを非表示にする
                SPLoadFail_ResetButton_Pressed.Opacity = 0;

                // 連打禁止
                isButtonMashingFlg = true;

                // リーサポ送信
                CommMessage msg = new CommMessage();
                // The message has a header ID only and no body.
                msg.head.messageID = 20042;

                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// This is the press half of the abort button. The sender itself acts as the overlay and is
        /// stored in currentPressedButton while held.
        /// </summary>
        private void OperationAbortButton_MouseDown(object sender, MouseEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // Presses are ignored while input is blocked.
                return;
            }

            // Marking the event handled keeps the press from travelling further.
            e.Handled = true;
            // The log uses a fixed text.
            ReaderLog.Info("OperationAbortButton MouseDown");

            // The sender must be a Button, or the cast throws.
            System.Windows.Controls.Button t = (System.Windows.Controls.Button)sender;
            // Setting Opacity to 1 on the sender both shows the pressed look and arms the check in
            // the MouseUp handler.
            t.Opacity = 1;
            // currentPressedButton holds the held button until its release clears it.
            currentPressedButton = t;

            // 効果音
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// On release of the same button after a press, it clears currentPressedButton, blocks
        /// input and sends the bare header ID 20040.
        /// </summary>
        private void OperationAbortButton_MouseUp(object sender, RoutedEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // Releases are ignored while input is blocked.
                return;
            }

            // The sender must be a Button, or the cast throws.
            Button b = (Button)sender;

            // 押されているかどうか
            if (b.Opacity == 1)
            {
                // The handler acts only when this sender was lit by its own MouseDown.
                e.Handled = true;
                // The log uses a fixed text.
                ReaderLog.Info("OperationAbortButton MouseUp");

                // 押したボタンを非表示にする
                b.Opacity = 0;
                // The held-button reference is dropped once the release is handled.
                currentPressedButton = null;

                // 連打禁止
                isButtonMashingFlg = true;

                // リーサポ送信
                CommMessage msg = new CommMessage();
                // The message has a header ID only and no body.
                msg.head.messageID = 20040;

                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// This is the press half of the end button. It lights the sender but, unlike abort, does
        /// not set currentPressedButton.
        /// </summary>
        private void OperationEndButton_MouseDown(object sender, MouseEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // Presses are ignored while input is blocked.
                return;
            }

            // Marking the event handled keeps the press from travelling further.
            e.Handled = true;
            // The log uses a fixed text.
            ReaderLog.Info("OperationEndButton MouseDown");

            // The sender must be a Button, or the cast throws.
            Button b = (Button)sender;

            // ボタンの切り替え
            b.Opacity = 1;

            // 効果音
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// On release after a press, it blocks input and sends the bare header ID 20050.
        /// </summary>
        private void OperationEndButton_MouseUp(object sender, RoutedEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // Releases are ignored while input is blocked.
                return;
            }

            // The sender must be a Button, or the cast throws.
            Button b = (Button)sender;

            // 押されているかどうか
            if (b.Opacity == 1)
            {
                // The handler acts only when this sender was lit by its own MouseDown.
                e.Handled = true;
                // The log uses a fixed text.
                ReaderLog.Info("OperationEndButton MouseUp");

                // 押したボタンを非表示にする
                b.Opacity = 0;

                // 連打禁止
                isButtonMashingFlg = true;

                // リーサポ送信
                CommMessage msg = new CommMessage();
                // The message has a header ID only and no body.
                msg.head.messageID = 20050;

                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// This is the press half of the PIN cancel button. It lights the sender and stores it in
        /// currentPressedButton.
        /// </summary>
        private void PIN_CancelButton_MouseDown(object sender, MouseEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // Presses are ignored while input is blocked.
                return;
            }

            // Marking the event handled keeps the press from travelling further.
            e.Handled = true;
            // The log uses a fixed text.
            ReaderLog.Info("PIN_CancelButton MouseDown");

            // The sender must be a Button, or the cast throws.
            System.Windows.Controls.Button t = (System.Windows.Controls.Button)sender;
            // Setting Opacity to 1 arms the check in the MouseUp handler.
            t.Opacity = 1;
            // The reference is cleared again on release.
            currentPressedButton = t;

            // 効果音
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// On release after a press, it sends one of two header IDs depending on the screen now
        /// shown.
        /// </summary>
        private void PIN_CancelButton_MouseUp(object sender, RoutedEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // Releases are ignored while input is blocked.
                return;
            }

            // The sender must be a Button, or the cast throws.
            Button b = (Button)sender;

            // 押されているかどうか
            if (b.Opacity == 1)
            {
                // The handler acts only when this sender was lit by its own MouseDown.
                e.Handled = true;
                // The log uses a fixed text.
                ReaderLog.Info("PIN_CancelButton MouseUp");

                // 押したボタンを非表示にする
                b.Opacity = 0;
                // The held-button reference is dropped once the release is handled.
                currentPressedButton = null;

                // 連打禁止
                isButtonMashingFlg = true;

                // リーサポ送信
                CommMessage msg = new CommMessage();
                // On the PINInput and PINUnmatchInput screens the ID is 20018. On any other screen
                // it is 20050, the same ID the end button sends.
                if ((tab.SelectedIndex == (int)DisplayID.PINInput) ||
                    (tab.SelectedIndex == (int)DisplayID.PINUnmatchInput))
                {
                    msg.head.messageID = 20018;
                }
                else
                {
                    msg.head.messageID = 20050;
                }

                // Either ID is sent without a body.
                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// This is the press half of the staff-call button. It lights the sender and stores it in
        /// currentPressedButton.
        /// </summary>
        private void CallStaffButton_MouseDown(object sender, MouseEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // Presses are ignored while input is blocked.
                return;
            }

            // Marking the event handled keeps the press from travelling further.
            e.Handled = true;
            // The log uses a fixed text.
            ReaderLog.Info("CallStaffButton MouseDown");

            // The sender must be a Button, or the cast throws.
            System.Windows.Controls.Button t = (System.Windows.Controls.Button)sender;
            // Setting Opacity to 1 arms the check in the release handler.
            t.Opacity = 1;
            // The reference is cleared again on release.
            currentPressedButton = t;

            // 効果音
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// On release after a press, it stores the current screen in prevDisplayID, switches to the
        /// CallStaff screen and sends a buzzer-extend message. The stored ID is what
        /// CallStaff_GoBackButton_MouseUp later returns to, so it must be saved before
        /// ChangeDisplay runs.
        /// </summary>
        private void CallStaffPressedButton_MouseUp(object sender, RoutedEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // Releases are ignored while input is blocked.
                return;
            }

            // The sender must be a Button, or the cast throws.
            Button b = (Button)sender;

            // 押されているかどうか
            if (b.Opacity == 1)
            {
                // The handler acts only when this sender was lit by its own MouseDown.
                e.Handled = true;
                // The log uses a fixed text.
                ReaderLog.Info("CallStaffButton MouseUp");

                // 押したボタンを非表示にする
                b.Opacity = 0;
                // The held-button reference is dropped once the release is handled.
                currentPressedButton = null;

                // 連打禁止
                isButtonMashingFlg = true;

                // 前に表示していた画面のDisplayIDを記録しておく
                prevDisplayID = (DisplayID)tab.SelectedIndex;
                // 画面切替
                ChangeDisplay(DisplayID.CallStaff,
                              "",
                              GetRemoveHonorificName(_viewModel.fName),
                              _viewModel.SPAuthFlg,
                              _viewModel.SPUsageFlg,
                              _viewModel.PasscodeUsageFlg, "", DEF_CONNECTION_RESULT_CODE.SUCCESS);

                // リーサポ送信
                CommMessage msg = new CommMessage();

                // tab.SelectedIndex is read after ChangeDisplay, so the message reports the screen
                // selected after the switch.
                msgBuzzerExtendMsgReq reqMsg = new msgBuzzerExtendMsgReq();
                reqMsg.displayID = (DisplayID)tab.SelectedIndex;
                msg.setMsgBody(reqMsg);
                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// This is the press half of the re-call button on the staff-call screen. It does not check
        /// isButtonMashingFlg, so it still responds after the staff-call release has set that flag.
        /// </summary>
        private void CallStaff_ReCallButton_MouseDown(object sender, MouseEventArgs e)
        {
            // The event is marked handled even though no block check is made.
            e.Handled = true;
            // The log uses a fixed text.
            ReaderLog.Info("CallStaff_ReCallButton MouseDown");

            // ボタンの切り替え
            CallStaff_ReCallButton_Pressed.Opacity = 1;

            // 効果音
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// On release after a press, it replays callStaffSound and sends another buzzer-extend
        /// message. It neither checks nor sets isButtonMashingFlg, so the call can be repeated.
        /// </summary>
        private void CallStaff_ReCallButton_MouseUp(object sender, RoutedEventArgs e)
        {
            // 押されているかどうか
            if (CallStaff_ReCallButton_Pressed.Opacity == 1)
            {
                // The handler acts only when the re-call overlay is lit.
                e.Handled = true;
                // The log uses a fixed text.
                ReaderLog.Info("CallStaff_ReCallButton MouseUp");

                // 押したボタンを非表示にする
                CallStaff_ReCallButton_Pressed.Opacity = 0;

                // The false argument is passed here and for the check sounds, while taps use true.
                soundController.PlaySoundAns("callStaffSound", false);

                // リーサポ送信
                CommMessage msg = new CommMessage();

                // The message reports the screen currently selected in tab.
                msgBuzzerExtendMsgReq reqMsg = new msgBuzzerExtendMsgReq();
                reqMsg.displayID = (DisplayID)tab.SelectedIndex;
                msg.setMsgBody(reqMsg);
                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// This is the press half of the back button on the staff-call screen. It lights
        /// CallStaff_GoBackButton_Pressed.
        /// </summary>
        private void CallStaff_GoBackButton_MouseDown(object sender, MouseEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // Presses are ignored while input is blocked.
                return;
            }

            // Marking the event handled keeps the press from travelling further.
            e.Handled = true;
            // The log uses a fixed text.
            ReaderLog.Info("CallStaff_GoBackButton MouseDown");

            // ボタンの切り替え
            CallStaff_GoBackButton_Pressed.Opacity = 1;

            // 効果音
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// On release after a press, it returns to the screen saved in prevDisplayID and reports
        /// the new screen in a buzzer-extend message.
        /// </summary>
        private void CallStaff_GoBackButton_MouseUp(object sender, RoutedEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // Releases are ignored while input is blocked.
                return;
            }

            // 押されているかどうか
            if (CallStaff_GoBackButton_Pressed.Opacity == 1)
            {
                // The handler acts only when the back overlay is lit.
                e.Handled = true;
                // The log uses a fixed text.
                ReaderLog.Info("CallStaff_GoBackButton MouseUp");

                // 押したボタンを非表示にする
                CallStaff_GoBackButton_Pressed.Opacity = 0;

                // 連打禁止
                isButtonMashingFlg = true;

                // 読み上げ番号
                string numeroMsg = "";

                // Only a return to SelectPrescription passes _viewModel.fNumeroMsg; every other
                // screen gets an empty string.
                switch (prevDisplayID)
                {
                    case DisplayID.SelectPrescription:
                        numeroMsg = _viewModel.fNumeroMsg;
                        break;
                    default:
                        break;
                }

                // 画面切替
                ChangeDisplay(prevDisplayID,
                              numeroMsg,
                              GetRemoveHonorificName(_viewModel.fName),
                              _viewModel.SPAuthFlg,
                              _viewModel.SPUsageFlg,
                              _viewModel.PasscodeUsageFlg, "", DEF_CONNECTION_RESULT_CODE.SUCCESS);

                // リーサポ送信
                CommMessage msg = new CommMessage();

                // The message is built after ChangeDisplay, so it reports the screen just
                // restored.
                msgBuzzerExtendMsgReq reqMsg = new msgBuzzerExtendMsgReq();
                reqMsg.displayID = (DisplayID)tab.SelectedIndex;
                msg.setMsgBody(reqMsg);
                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// This is the press half of the read-aloud button. It lights the sender, stores it in
        /// currentPressedButton and clears PrevMouseUpButtonName.
        /// </summary>
        private void ReadingButton_MouseDown(object sender, MouseEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // Presses are ignored while input is blocked.
                return;
            }

            // Marking the event handled keeps the press from travelling further.
            e.Handled = true;
            // The log uses a fixed text.
            ReaderLog.Info("ReadingButton MouseDown");

            // The sender must be a Button, or the cast throws.
            System.Windows.Controls.Button t = (System.Windows.Controls.Button)sender;
            t.Opacity = 1;
            // The reference is cleared again on release.
            currentPressedButton = t;

            // Clearing PrevMouseUpButtonName on press means it holds a name only after a completed
            // release.
            PrevMouseUpButtonName = "";

            // 効果音
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// On release after a press, it reads the current screen aloud and sends a buzzer-extend
        /// message. It does not check or set isButtonMashingFlg, so it also works while other input
        /// is blocked.
        /// </summary>
        private void ReadingButton_MouseUp(object sender, RoutedEventArgs e)
        {
            // The sender must be a Button, or the cast throws.
            Button b = (Button)sender;

            // 押されているかどうか
            if (b.Opacity == 1)
            {
                // The handler acts only when this sender was lit by its own MouseDown.
                e.Handled = true;
                // The log uses a fixed text.
                ReaderLog.Info("ReadingButton MouseUp");

                // 押したボタンを非表示にする
                b.Opacity = 0;
                // The held-button reference is dropped once the release is handled.
                currentPressedButton = null;

                // 押したボタンを記録しておく
                PrevMouseUpButtonName = b.Name;

                // 音声読み上げ
                PlayVoiceGuidanceReaderButton((DisplayID)tab.SelectedIndex, _viewModel.SPAuthFlg, _viewModel.fText1);

                // リーサポ送信
                CommMessage msg = new CommMessage();

                // The message reports the screen that was read aloud.
                msgBuzzerExtendMsgReq reqMsg = new msgBuzzerExtendMsgReq();
                reqMsg.displayID = (DisplayID)tab.SelectedIndex;
                msg.setMsgBody(reqMsg);
                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// This is the PIN-screen version of the read-aloud press. It behaves the same as
        /// ReadingButton_MouseDown and writes the same log text.
        /// </summary>
        private void PIN_ReadingButton_MouseDown(object sender, MouseEventArgs e)
        {
            // 再生状態確認中
            if (isButtonMashingFlg)
            {
                // Presses are ignored while input is blocked.
                return;
            }

            // Marking the event handled keeps the press from travelling further.
            e.Handled = true;
            ReaderLog.Info("ReadingButton MouseDown");

            // The sender must be a Button, or the cast throws.
            Button b = (Button)sender;
            b.Opacity = 1;
            currentPressedButton = b;

            PrevMouseUpButtonName = "";

            // 効果音
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// This is the PIN-screen version of the read-aloud release. It behaves the same as
        /// ReadingButton_MouseUp, including skipping the block check.
        /// </summary>
        private void PIN_ReadingButton_MouseUp(object sender, RoutedEventArgs e)
        {
            // The sender must be a Button, or the cast throws.
            Button b = (Button)sender;

            // 押されているかどうか
            if (b.Opacity == 1)
            {
                // The handler acts only when this sender was lit by its own MouseDown.
                e.Handled = true;
                // The log text matches ReadingButton_MouseUp.
                ReaderLog.Info("ReadingButton MouseUp");

                // 押したボタンを非表示にする
                b.Opacity = 0;
                // The held-button reference is dropped once the release is handled.
                currentPressedButton = null;

                // 押したボタンを記録しておく
                PrevMouseUpButtonName = b.Name;

                // 音声読み上げ
                PlayVoiceGuidanceReaderButton((DisplayID)tab.SelectedIndex, _viewModel.SPAuthFlg, _viewModel.fText1);

                // リーサポ送信
                CommMessage msg = new CommMessage();

                // The message reports the screen that was read aloud.
                msgBuzzerExtendMsgReq reqMsg = new msgBuzzerExtendMsgReq();
                reqMsg.displayID = (DisplayID)tab.SelectedIndex;
                msg.setMsgBody(reqMsg);
                owner.sendMsg4MainThread(msg);
            }
        }


        /// <summary>
        /// Searches the visual tree below parent depth-first, in child order, and returns the first
        /// element whose Name equals childName. If that element is not a T, the result is null and
        /// the search stops, without looking further. A null parent or no match also gives null.
        /// Only the visual tree is searched, so elements that are not yet part of it are not found.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName)
           where T : DependencyObject
        {
            // Confirm parent is valid.
            if (parent == null) return null;

            // Each child is checked before its own subtree, so a match higher in a branch wins
            // over a deeper one.
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                // Children that are not FrameworkElement have no Name to compare, but their
                // subtrees are still searched.
                var child = VisualTreeHelper.GetChild(parent, i);
                var childElement = child as FrameworkElement;
                if (childElement != null && childElement.Name == childName)
                {
                    // The `as` cast yields null when the named element is of another type.
                    return child as T;
                }

                // The recursion goes into this child's subtree before moving on to the next
                // sibling.
                T foundChild = SubWindow.FindChild<T>(child, childName);
                if (foundChild != null) return foundChild;
            }

            // No match anywhere below parent gives null.
            return null;
        }

        /// <summary>
        /// 「ボイス案内オフ」ボタンが押された時の処理
        /// </summary>
        private void Standby_VoiceGuidanceToggleOFF_MouseDown(object sender, MouseEventArgs e)
        {
            // The voice toggle presses do not check isButtonMashingFlg. StandbyFooter must contain
            // the named buttons, because each FindChild result is used without a null check.
            e.Handled = true;
            ReaderLog.Info("Standby_VoiceGuidanceToggleOFF_MouseDown");

            // フッターの「ボイス案内オフ」ボタン検索
            Button btn_VoiceGuidanceToggleOFF = FindChild<Button>(StandbyFooter, "VoiceGuidanceToggleOFF");
            // The plain "off" button is made transparent and its pressed twin opaque, so the pair
            // shows the pressed look.
            btn_VoiceGuidanceToggleOFF.Opacity = 0;

            // フッターの「ボイス案内オフ押下」ボタン検索
            Button btn_VoiceGuidanceToggleOFFPressed = FindChild<Button>(StandbyFooter, "VoiceGuidanceToggleOFFPressed");
            btn_VoiceGuidanceToggleOFFPressed.Opacity = 1;

            // 押したボタンを記録
            PrevMouseUpButtonName = "";

            // 効果音
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// 「ボイス案内オフ」ボタンが離された時の処理
        /// </summary>
        private void Standby_VoiceGuidanceToggleOFF_MouseUp(object sender, RoutedEventArgs e)
        {
            // フッターの「ボイス案内オフ押下」ボタン検索
            Button pressedButton = FindChild<Button>(StandbyFooter, "VoiceGuidanceToggleOFFPressed");

            // 押されているかどうか
            if (pressedButton.Opacity == 1)
            {
                // Tapping the "off" toggle turns voice guidance on. The off pair is hidden with
                // ChangeZIndex 0, and the on pair is shown with ChangeZIndex 1, with the plain
                // button opaque and its pressed twin transparent. The status text becomes オン, and
                // the standby guidance is read aloud.
                e.Handled = true;
                ReaderLog.Info("Standby_VoiceGuidanceToggleOFF_MouseUp");

                // ボイスガイダンスオン
                mVoiceGuidanceFlg = true;

                // 押したボタンを非表示にする
                pressedButton.Opacity = 0;

                // 押したボタンを記録しておく
                PrevMouseUpButtonName = pressedButton.Name;

                // ボタンの表示を切り替える
                pressedButton.Visibility = Visibility.Hidden;
                // ChangeZIndex receives 0 for each button being hidden and 1 for each button being
                // shown.
                ChangeZIndex(pressedButton, 0);
                // The Visibility values are logged after each change.
                ReaderLog.Debug(String.Format("button.Visibility={0}", pressedButton.Visibility));

                // 「ボイス案内オフ」ボタンを非表示
                Button btn_VoiceGuidanceToggleOFF = FindChild<Button>(StandbyFooter, "VoiceGuidanceToggleOFF");
                btn_VoiceGuidanceToggleOFF.Visibility = Visibility.Hidden;
                ChangeZIndex(btn_VoiceGuidanceToggleOFF, 0);
                ReaderLog.Debug(String.Format("voiceGuidanceToggleOFF.Visibility={0}", btn_VoiceGuidanceToggleOFF.Visibility));

                // 「ボイス案内オン」ボタンを表示
                Button btn_VoiceGuidanceToggleON = FindChild<Button>(StandbyFooter, "VoiceGuidanceToggleON");
                // Both buttons of the on pair are made visible. Only Opacity decides which one
                // shows, so the next press can swap them.
                btn_VoiceGuidanceToggleON.Visibility = Visibility.Visible;
                btn_VoiceGuidanceToggleON.Opacity = 1;
                ChangeZIndex(btn_VoiceGuidanceToggleON, 1);
                ReaderLog.Debug(String.Format("voiceGuidanceToggleON.Visibility={0}", btn_VoiceGuidanceToggleON.Visibility));

                // 「ボイス案内オン押下」ボタンを表示
                Button btn_VoiceGuidanceToggleONPressed = FindChild<Button>(StandbyFooter, "VoiceGuidanceToggleONPressed");
                btn_VoiceGuidanceToggleONPressed.Visibility = Visibility.Visible;
                btn_VoiceGuidanceToggleONPressed.Opacity = 0;
                ChangeZIndex(btn_VoiceGuidanceToggleONPressed, 1);
                ReaderLog.Debug(String.Format("voiceGuidanceToggleONPressed.Visibility={0}", btn_VoiceGuidanceToggleONPressed.Visibility));

                // 表示文字の切り替え
                TextBlock voiceGuidanceStatus = FindChild<TextBlock>(StandbyFooter, "VoiceGuidanceStatus");
                // The status label comes from the same footer, found by name.
                voiceGuidanceStatus.Text = "オン";

                // 読み上げ
                PlayVoiceGuidanceReaderButton(DisplayID.StandBy, _viewModel.SPAuthFlg, _viewModel.fText1);

                // 画面蓄光停止用タイマーを起動
                owner.StartScreenBrightnessChangeTimer();
            }
        }

        /// <summary>
        /// 「ボイス案内オン」ボタンが押された時の処理
        /// </summary>
        private void Standby_VoiceGuidanceToggleON_MouseDown(object sender, MouseEventArgs e)
        {
            // This is the press half of the "on" toggle. It mirrors the "off" press with the on
            // pair.
            e.Handled = true;
            ReaderLog.Info("Standby_VoiceGuidanceToggleON_MouseDown");

            // フッターの「ボイス案内オン」ボタン検索
            Button btn_VoiceGuidanceToggleON = FindChild<Button>(StandbyFooter, "VoiceGuidanceToggleON");
            // The plain "on" button is made transparent.
            btn_VoiceGuidanceToggleON.Opacity = 0;

            // 押したボタンを記録しておく
            PrevMouseUpButtonName = "";

            // フッターの「ボイス案内オン押下」ボタン検索
            Button btn_VoiceGuidanceToggleONPressed = FindChild<Button>(StandbyFooter, "VoiceGuidanceToggleONPressed");
            // Its pressed twin is made opaque, which arms the check in the MouseUp handler.
            btn_VoiceGuidanceToggleONPressed.Opacity = 1;

            // 効果音
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// 「ボイス案内オン」ボタンが離された時の処理
        /// </summary>
        private void Standby_VoiceGuidanceToggleON_MouseUp(object sender, RoutedEventArgs e)
        {
            // フッターの「ボイス案内オン押下」ボタン検索
            Button pressedButton = FindChild<Button>(StandbyFooter, "VoiceGuidanceToggleONPressed");

            // 押されているかどうか
            if (pressedButton.Opacity == 1)
            {
                // Tapping the "on" toggle turns voice guidance off. It swaps the visible pairs the
                // other way, sets the status text to オフ and stops all sounds instead of reading
                // aloud.
                e.Handled = true;
                ReaderLog.Info("Standby_VoiceGuidanceToggleON_MouseUp");

                // ボイスガイダンスオフ
                mVoiceGuidanceFlg = false;

                // 押したボタンを非表示にする
                pressedButton.Opacity = 0;

                // 押したボタンを記録しておく
                PrevMouseUpButtonName = pressedButton.Name;

                // ボタンの表示を切り替える
                pressedButton.Visibility = Visibility.Hidden;
                // ChangeZIndex receives 0 for each button being hidden and 1 for each button being
                // shown.
                ChangeZIndex(pressedButton, 0);
                ReaderLog.Debug(String.Format("button.Visibility={0}", pressedButton.Visibility));

                // 「ボイス案内オン」ボタンを非表示
                Button btn_VoiceGuidanceToggleON = FindChild<Button>(StandbyFooter, "VoiceGuidanceToggleON");
                // The plain "on" button is hidden and moved to z-order value 0.
                btn_VoiceGuidanceToggleON.Visibility = Visibility.Hidden;
                ChangeZIndex(btn_VoiceGuidanceToggleON, 0);
                ReaderLog.Debug(String.Format("voiceGuidanceToggleON.Visibility={0}", btn_VoiceGuidanceToggleON.Visibility));

                // 「ボイス案内オフ」ボタンを表示
                Button btn_VoiceGuidanceToggleOFF = FindChild<Button>(StandbyFooter, "VoiceGuidanceToggleOFF");
                // The plain "off" button is made visible, opaque and raised to z-order value 1.
                btn_VoiceGuidanceToggleOFF.Visibility = Visibility.Visible;
                btn_VoiceGuidanceToggleOFF.Opacity = 1;
                ChangeZIndex(btn_VoiceGuidanceToggleOFF, 1);
                ReaderLog.Debug(String.Format("voiceGuidanceToggleOFF.Visibility={0}", btn_VoiceGuidanceToggleOFF.Visibility));

                // 「ボイス案内オフ押下」ボタンを表示
                Button btn_VoiceGuidanceToggleOFFPressed = FindChild<Button>(StandbyFooter, "VoiceGuidanceToggleOFFPressed");
                // The pressed "off" twin is visible but transparent, so the next press only has to
                // change Opacity.
                btn_VoiceGuidanceToggleOFFPressed.Visibility = Visibility.Visible;
                btn_VoiceGuidanceToggleOFFPressed.Opacity = 0;
                ChangeZIndex(btn_VoiceGuidanceToggleOFFPressed, 1);
                ReaderLog.Debug(String.Format("voiceGuidanceToggleOFFPressed.Visibility={0}", btn_VoiceGuidanceToggleOFFPressed.Visibility));

                // 表示文字の切り替え
                TextBlock voiceGuidanceStatus = FindChild<TextBlock>(StandbyFooter, "VoiceGuidanceStatus");
                // The label text mirrors the new state of mVoiceGuidanceFlg.
                voiceGuidanceStatus.Text = "オフ";

                // ボイスガイダンスを停止する
                soundController.StopAll();

                // 画面蓄光停止用タイマーを起動
                owner.StartScreenBrightnessChangeTimer();
            }
        }
    }
}
