/*
 * Handles the touch buttons of the standby, authentication-retry and consent screens, and the name
 * and last-face display of SubWindow. FaceAuthNgRetryButtonChange rearranges the retry buttons
 * from the view model's PasscodeUsageFlg and the failure message. SetName fits a patient name into
 * a Shift-JIS byte budget, and SetLastFace copies a GDI+ bitmap into a WPF WriteableBitmap on the
 * dispatcher. Every touch handler here uses the same two steps: MouseDown shows a pressed overlay
 * and plays a sound, and MouseUp acts only if that overlay is still shown. MouseUp then sets the
 * shared isButtonMashingFlg, which makes every handler in this file ignore input, and passes a
 * CommMessage to owner.
 */
using EvdeLio;
using LibSPMonitor;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;




 namespace DisplayControl
 {
    public partial class SubWindow : Window
    {
        /// <summary>
        /// Resets all ten retry-button images, then shows a subset chosen by PasscodeUsageFlg and
        /// message. With the flag on, the NG message gives Face at 480, Pin at 616 and Staff check
        /// at 752. The close message and NG message 2 give the PIN-only pair at 616 and 752. With
        /// the flag off, the NG message gives Face at 616 and Pin at 752, and the other two
        /// messages give only PinAuthSelect2 at 752.
        /// </summary>
        private void FaceAuthNgRetryButtonChange(string message)
        {
            // Canvas top coordinates of the three stacked button positions, each 136 apart; the
            // lowest slot is used both as the parking spot and as the last visible position.
            var topSlot = 480;
            var middleSlot = 616;
            var bottomSlot = 752;

            //Faceマークのボタン
            this.FaceAuthSelect.Visibility = Visibility.Hidden;
            this.FaceAuthSelectPressed.Visibility = Visibility.Hidden;

            //Pinコードマークのボタン
            this.PinAuthSelect.Visibility = Visibility.Hidden;
            this.PinAuthSelectPressed.Visibility = Visibility.Hidden;

            //スタッフ確認マークのボタン
            this.PinAuthSelect_StaffCheck.Visibility = Visibility.Hidden;
            this.PinAuthSelect_StaffCheckPressed.Visibility = Visibility.Hidden;

            //Pinコードマークのボタン（PinCode限定）
            this.PinAuthSelect2.Visibility = Visibility.Hidden;
            this.PinAuthSelect2Pressed.Visibility = Visibility.Hidden;

            //スタッフ確認マークのボタン（PinCode限定）
            this.PinAuthSelect2_StaffCheck.Visibility = Visibility.Hidden;
            this.PinAuthSelect2_StaffCheckPressed.Visibility = Visibility.Hidden;

            //Faceマークのボタン
            Canvas.SetTop(FaceAuthSelect,bottomSlot);
            Canvas.SetTop(FaceAuthSelectPressed, bottomSlot);

            //Pinコードマークのボタン
            Canvas.SetTop(PinAuthSelect, bottomSlot);
            Canvas.SetTop(PinAuthSelectPressed, bottomSlot);

            //スタッフ確認マークのボタン
            Canvas.SetTop(PinAuthSelect_StaffCheck, bottomSlot);
            Canvas.SetTop(PinAuthSelect_StaffCheckPressed,bottomSlot);

            //Pinコードマークのボタン（PinCode限定）
            Canvas.SetTop(PinAuthSelect2, bottomSlot);
            Canvas.SetTop(PinAuthSelect2Pressed, bottomSlot);

            //スタッフ確認マークのボタン（PinCode限定）
            Canvas.SetTop(PinAuthSelect2_StaffCheck, bottomSlot);
            Canvas.SetTop(PinAuthSelect2_StaffCheckPressed, bottomSlot);

            //Faceマークのボタン
            ChangeZIndex(this.FaceAuthSelect, 0);
            ChangeZIndex(this.FaceAuthSelectPressed, 0);

            //Pinコードマークのボタン
            ChangeZIndex(this.PinAuthSelect, 0);
            ChangeZIndex(this.PinAuthSelectPressed, 0);

            //スタッフ確認マークのボタン
            ChangeZIndex(this.PinAuthSelect_StaffCheck, 0);
            ChangeZIndex(this.PinAuthSelect_StaffCheckPressed, 0);

            //Pinコードマークのボタン（PinCode限定）
            ChangeZIndex(this.PinAuthSelect2, 0);
            ChangeZIndex(this.PinAuthSelect2Pressed, 0);

            //スタッフ確認マークのボタン（PinCode限定）
            ChangeZIndex(this.PinAuthSelect2_StaffCheck, 0);
            ChangeZIndex(this.PinAuthSelect2_StaffCheckPressed, 0);

            // The flag decides whether a staff-check button is offered; with it on, every layout
            // gains the staff button in the bottom slot and the other buttons move up one slot.
            if (_viewModel.PasscodeUsageFlg)
            {
                ReaderLog.Info($"PasscodeUsageFlg={_viewModel.PasscodeUsageFlg}");

                // Messages are matched by string equality against Configure constants, so a null
                // or any other text falls through to the error branch.
                if (message == Configure.DEF_FACE_AUTH_NG_MESSAGE)
                {
                    // The fText1 binding is cleared only in this branch, the one with passcode on
                    // and the NG message; the other five layouts leave it unchanged.
                    _viewModel.fText1 = "";

                    // Each branch logs its own tag string, so the log records which of the six
                    // layouts was applied.
                    ReaderLog.Info("紐づけ番号={3-5-2}");

                    //Faceマークのボタン
                    this.FaceAuthSelect.Visibility = Visibility.Visible;
                    this.FaceAuthSelectPressed.Visibility = Visibility.Visible;

                    Canvas.SetTop(FaceAuthSelect, topSlot);
                    Canvas.SetTop(FaceAuthSelectPressed, topSlot);

                    ChangeZIndex(this.FaceAuthSelect, 1);
                    ChangeZIndex(this.FaceAuthSelectPressed, 1);

                    //Pinコードマークのボタン
                    this.PinAuthSelect.Visibility = Visibility.Visible;
                    this.PinAuthSelectPressed.Visibility = Visibility.Visible;

                    Canvas.SetTop(PinAuthSelect, middleSlot);
                    Canvas.SetTop(PinAuthSelectPressed, middleSlot);

                    ChangeZIndex(this.PinAuthSelect, 1);
                    ChangeZIndex(this.PinAuthSelectPressed, 1);

                    //スタッフ確認マークのボタン
                    this.PinAuthSelect_StaffCheck.Visibility = Visibility.Visible;
                    this.PinAuthSelect_StaffCheckPressed.Visibility = Visibility.Visible;

                    Canvas.SetTop(PinAuthSelect_StaffCheck, bottomSlot);
                    Canvas.SetTop(PinAuthSelect_StaffCheckPressed, bottomSlot);

                    ChangeZIndex(this.PinAuthSelect_StaffCheck, 1);
                    ChangeZIndex(this.PinAuthSelect_StaffCheckPressed, 1);

                }
                else if (message == Configure.DEF_FACE_AUTH_PIN_CLOSE_MESSAGE)
                {
                    // The close message shows the PIN-only button pair, not the ordinary Pin
                    // button, with no face button.
                    ReaderLog.Info("紐づけ番号={3-5-3}");

                    //Pinコードマークのボタン（PinCode限定）
                    this.PinAuthSelect2.Visibility = Visibility.Visible;
                    this.PinAuthSelect2Pressed.Visibility = Visibility.Visible;

                    Canvas.SetTop(PinAuthSelect2, middleSlot);
                    Canvas.SetTop(PinAuthSelect2Pressed, middleSlot);

                    ChangeZIndex(this.PinAuthSelect2, 1);
                    ChangeZIndex(this.PinAuthSelect2Pressed, 1);

                    //スタッフ確認マークのボタン（PinCode限定）
                    this.PinAuthSelect2_StaffCheck.Visibility = Visibility.Visible;
                    this.PinAuthSelect2_StaffCheckPressed.Visibility = Visibility.Visible;
                    
                    Canvas.SetTop(PinAuthSelect2_StaffCheck, bottomSlot);
                    Canvas.SetTop(PinAuthSelect2_StaffCheckPressed, bottomSlot);

                    ChangeZIndex(this.PinAuthSelect2_StaffCheck, 1);
                    ChangeZIndex(this.PinAuthSelect2_StaffCheckPressed, 1);
                }
                else if (message == Configure.DEF_FACE_AUTH_NG_MESSAGE2)
                {
                    // Gives the same layout as the close-message branch just above, with only the
                    // logged tag different.
                    ReaderLog.Info("紐づけ番号={3-5b-2}");

                    //Pinコードマークのボタン（PinCode限定）
                    this.PinAuthSelect2.Visibility = Visibility.Visible;
                    this.PinAuthSelect2Pressed.Visibility = Visibility.Visible;

                    Canvas.SetTop(PinAuthSelect2, middleSlot);
                    Canvas.SetTop(PinAuthSelect2Pressed, middleSlot);

                    ChangeZIndex(this.PinAuthSelect2, 1);
                    ChangeZIndex(this.PinAuthSelect2Pressed, 1);

                    //スタッフ確認マークのボタン（PinCode限定）
                    this.PinAuthSelect2_StaffCheck.Visibility = Visibility.Visible;
                    this.PinAuthSelect2_StaffCheckPressed.Visibility = Visibility.Visible;

                    Canvas.SetTop(PinAuthSelect2_StaffCheck, bottomSlot);
                    Canvas.SetTop(PinAuthSelect2_StaffCheckPressed, bottomSlot);

                    ChangeZIndex(this.PinAuthSelect2_StaffCheck, 1);
                    ChangeZIndex(this.PinAuthSelect2_StaffCheckPressed, 1);
                }
                else
                {
                    // An unknown message leaves the screen with every retry button hidden, parked
                    // in the bottom slot and at Z-index 0, because the reset above has already
                    // run.
                    ReaderLog.Error("想定外のメッセージを検知しました。");
                    ReaderLog.Error($"message = {message}, PasscodeUsageFlg = {_viewModel.PasscodeUsageFlg}");
                    return;
                }
            }
            else
            {
                // Without passcode use the staff-check buttons stay hidden, so the remaining
                // buttons sit one slot lower than in the branch above.
                ReaderLog.Info($"PasscodeUsageFlg={_viewModel.PasscodeUsageFlg}");

                // Face goes in the middle slot and Pin in the bottom slot; the top slot stays
                // empty.
                if (message == Configure.DEF_FACE_AUTH_NG_MESSAGE)
                {
                    ReaderLog.Info("紐づけ番号={3-5}");

                    //Faceマークのボタン
                    this.FaceAuthSelect.Visibility = Visibility.Visible;
                    this.FaceAuthSelectPressed.Visibility = Visibility.Visible;

                    Canvas.SetTop(FaceAuthSelect, middleSlot);
                    Canvas.SetTop(FaceAuthSelectPressed, middleSlot);

                    ChangeZIndex(this.FaceAuthSelect, 1);
                    ChangeZIndex(this.FaceAuthSelectPressed, 1);

                    //Pinコードマークのボタン
                    this.PinAuthSelect.Visibility = Visibility.Visible;
                    this.PinAuthSelectPressed.Visibility = Visibility.Visible;

                    Canvas.SetTop(PinAuthSelect, bottomSlot);
                    Canvas.SetTop(PinAuthSelectPressed, bottomSlot);

                    ChangeZIndex(this.PinAuthSelect, 1);
                    ChangeZIndex(this.PinAuthSelectPressed, 1);

                }
                else if (message == Configure.DEF_FACE_AUTH_PIN_CLOSE_MESSAGE)
                {
                    // Only the PIN-only button is shown, placed in the bottom slot.
                    ReaderLog.Info("紐づけ番号={3-5-1}");

                    //Pinコードマークのボタン（PinCode限定）
                    this.PinAuthSelect2.Visibility = Visibility.Visible;
                    this.PinAuthSelect2Pressed.Visibility = Visibility.Visible;

                    Canvas.SetTop(PinAuthSelect2, bottomSlot);
                    Canvas.SetTop(PinAuthSelect2Pressed, bottomSlot);

                    ChangeZIndex(this.PinAuthSelect2, 1);
                    ChangeZIndex(this.PinAuthSelect2Pressed, 1);
                }
                else if (message == Configure.DEF_FACE_AUTH_NG_MESSAGE2)
                {
                    // Same result as the close-message branch above: the PIN-only button alone in
                    // the bottom slot.
                    ReaderLog.Info("紐づけ番号={3-5b}");

                    //Pinコードマークのボタン（PinCode限定）
                    this.PinAuthSelect2.Visibility = Visibility.Visible;
                    this.PinAuthSelect2Pressed.Visibility = Visibility.Visible;

                    Canvas.SetTop(PinAuthSelect2, bottomSlot);
                    Canvas.SetTop(PinAuthSelect2Pressed, bottomSlot);

                    ChangeZIndex(this.PinAuthSelect2, 1);
                    ChangeZIndex(this.PinAuthSelect2Pressed, 1);
                }
                else
                {
                    // As in the other branch, an unmatched message returns with all buttons reset
                    // and hidden.
                    ReaderLog.Error("想定外のメッセージを検知しました。");
                    ReaderLog.Error($"message = {message}, PasscodeUsageFlg = {_viewModel.PasscodeUsageFlg}");
                    return;
                }
            }



        }

        /// <summary>
        /// 氏名を表示用に設定（全角スペースを半角に置換し、長すぎる場合は省略して「様」を付与）
        /// </summary>
        private void SetName(string name)
        {
            // The limit is compared with the Shift-JIS byte count, not the character count;
            // full-width characters usually take 2 bytes and ASCII takes 1.
            int maxLength = Configure.DEF_NAME_LENGTH;

            // A null name blanks the display and logs a warning instead of throwing.
            if (name == null)
            {
                _viewModel.fName = "";
                ReaderLog.Warn("name is null");
                return;
            }

            if (name.Contains("\u3000"))
            {
                name = name.Replace("\u3000", " ");
                ReaderLog.Info("name replace 「\u3000」->「 」");
            }

            // The byte count is logged after the space replacement, so it matches the value tested
            // below.
            ReaderLog.Debug("Name Length = {0}/{1}", Encoding.GetEncoding("Shift-jis").GetBytes(name).Length, maxLength);

            // An empty name is shown as empty, without the honorific; a name of only spaces is not
            // empty and gets the honorific.
            if ("".Equals(name))
            {
                _viewModel.fName = name;
                return;
            }

            // The honorific is added after this check, so a name at exactly maxLength bytes is
            // shown maxLength + 2 bytes long, since 様 is a double-byte character.
            if (Encoding.GetEncoding("Shift-jis").GetBytes(name).Length > maxLength)
            {
                string adaptedName = AdaptName(name, maxLength);
                // An empty result from AdaptName counts as failure and blanks the name, rather
                // than showing a lone honorific.
                if ("" == adaptedName)
                {
                    ReaderLog.Debug("名前省略失敗");
                    _viewModel.fName = "";
                    return;
                }
                // A shortened name still gets the honorific appended.
                _viewModel.fName = adaptedName + "様";
                return;
            }

            _viewModel.fName = name + "様";
        }

        /// <summary>
        /// 末尾の敬称「様」を取り除いた氏名を返す
        /// </summary>
        private string GetRemoveHonorificName(string name)
        {
            // Removes at most one trailing 様, so "様様" becomes "様"; a null name throws a
            // NullReferenceException at EndsWith.
            if (name.EndsWith("様"))
            {
                name = name.Substring(0, name.Length - 1);
            }
            return name;
        }

        /// <summary>
        /// スマートフォン利用フラグの値を設定
        /// </summary>
        public void SetSPButton(bool isSPUsage)
        {
            // Exactly one state is visible: the active button with its pressed overlay, or the
            // inactive image. The Z-indexes are swapped the same way so the visible one is on top.
            if (isSPUsage)
            {
                this.Standby_UseSmartphonButton.Visibility = Visibility.Visible;
                this.Standby_UseSmartphonButton_Pressed.Visibility = Visibility.Visible;
                this.Standby_UseSmartphonInvalidButton.Visibility = Visibility.Hidden;

                ChangeZIndex(this.Standby_UseSmartphonButton, 1);
                ChangeZIndex(this.Standby_UseSmartphonButton_Pressed, 1);
                ChangeZIndex(this.Standby_UseSmartphonInvalidButton, 0);
            }
            else
            {
                this.Standby_UseSmartphonButton.Visibility = Visibility.Hidden;
                this.Standby_UseSmartphonButton_Pressed.Visibility = Visibility.Hidden;
                this.Standby_UseSmartphonInvalidButton.Visibility = Visibility.Visible;

                ChangeZIndex(this.Standby_UseSmartphonButton, 0);
                ChangeZIndex(this.Standby_UseSmartphonButton_Pressed, 0);
                ChangeZIndex(this.Standby_UseSmartphonInvalidButton, 1);
            }
        }

        /// <summary>
        /// PINコードユースフラグの値を設定
        /// </summary>
        public void SetStaffButton(bool isPasscodeUsage)
        {
            // Swaps the footer's template instead of toggling controls. FindResource throws if
            // either template key is missing from the resources in scope.
            if (isPasscodeUsage)
            {
                // Standby移行時、005-20: PINコードユースフラグが1の場合は、「スタッフ用」という親指シールを表示
                this.StandbyFooter.ContentTemplate = (DataTemplate)FindResource("StandbyHeaderTemplate");
            }
            else
            {
                // Standby移行時、005-20: PINコードユースフラグが0の場合は、「スタッフ用」という親指シールは表示しない
                this.StandbyFooter.ContentTemplate = (DataTemplate)FindResource("StandbyHeaderTemplate2");
            }
        }

        /// <summary>
        /// 最後に撮影した顔画像を表示（渡されたBitmapは表示後に破棄する）
        /// </summary>
        public void SetLastFace(Bitmap bmp)
        {
            // A null bitmap returns at once and leaves the previous face image in place.
            if (bmp == null)
            {
                return;
            }

            try
            {
                // BeginInvoke returns before the copy runs, so the method takes ownership of bmp:
                // the caller must not use or dispose it after this call.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Locking as Format32bppArgb yields bytes in B, G, R, A order, which is
                        // the layout PixelFormats.Bgra32 expects, so no per-pixel conversion is
                        // needed.
                        BitmapData bitmapData = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        try
                        {
                            WriteableBitmap writeableBitmap = LastFace.Source as WriteableBitmap;
                            // The existing WriteableBitmap is reused when the size matches,
                            // avoiding a new allocation per frame; a cleared Source or a new size
                            // makes a new one.
                            if (writeableBitmap == null || writeableBitmap.PixelWidth != bmp.Width || writeableBitmap.PixelHeight != bmp.Height)
                            {
                                writeableBitmap = new WriteableBitmap(bmp.Width, bmp.Height, bmp.HorizontalResolution, bmp.VerticalResolution, PixelFormats.Bgra32, null);
                                LastFace.Source = writeableBitmap;
                            }

                            // Lock and Unlock bracket all back-buffer access; the finally makes
                            // sure Unlock runs even if the copy throws.
                            writeableBitmap.Lock();
                            try
                            {
                                // A single block copy of Stride*Height bytes fills the back
                                // buffer. A 640x480 image copies 2560*480 = 1,228,800 bytes, as
                                // both buffers use 4 bytes per pixel.
                                CopyMemory(writeableBitmap.BackBuffer, bitmapData.Scan0, (uint)(bitmapData.Stride * bitmapData.Height));
                                // Marking the whole image dirty makes WPF redraw it after Unlock;
                                // without it the copied pixels would not appear.
                                writeableBitmap.AddDirtyRect(new Int32Rect(0, 0, bmp.Width, bmp.Height));
                            }
                            finally
                            {
                                writeableBitmap.Unlock();
                            }
                        }
                        finally
                        {
                            bmp.UnlockBits(bitmapData);
                        }
                    }
                    finally
                    {
                        // The nested finally blocks run in order: release the WriteableBitmap,
                        // unlock the GDI+ bits, then dispose bmp. An exception inside the action
                        // still disposes bmp, but it reaches the dispatcher, not the catch below.
                        bmp.Dispose();
                    }
                }));
            }
            catch (Exception ex)
            {
                // This catch sees only failures to schedule the action, so it disposes bmp here,
                // because the action will never run.
                bmp.Dispose();
                ReaderLog.Warn("SetLastFace error. {0}", ex.ToString());
            }
        }

        /// <summary>
        /// 最後に撮影した顔画像の表示をクリア
        /// </summary>
        public void clearLastFace()
        {
            try
            {
                // Clears asynchronously on the UI thread. Because Source becomes null, the next
                // SetLastFace call creates a new WriteableBitmap.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    LastFace.Source = null;
                }));
            }
            catch (Exception ex)
            {
                ReaderLog.Warn("clearLastFace error. {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Starts a press: ignored while isButtonMashingFlg is set, otherwise shows the pressed
        /// overlay as the press marker and plays the touch sound.
        /// </summary>
        private void Standby_UseMynumberButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            // Marking the event handled stops it from routing to ancestor elements.
            e.Handled = true;
            ReaderLog.Info("Standby_UseMynumberButton_MouseDown");
            this.Standby_UseMynumberButton_Pressed.Opacity = 1;
            soundController.PlaySoundAns("touch", true);
        }

        private void Standby_UseMynumberButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            // Opacity 1 on the overlay means a MouseDown on this button came first. A release that
            // did not start here, or a second release, does nothing.
            if (this.Standby_UseMynumberButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("Standby_UseMynumberButton_MouseUp");
                // The standby buttons reset adminPanelTouchCount on every accepted press; the
                // authentication and consent buttons below leave it unchanged.
                adminPanelTouchCount = 0;
                this.Standby_UseMynumberButton_Pressed.Opacity = 0;
                // Setting the flag before sending means any later touch is ignored by all handlers
                // in this file; no method here clears it.
                isButtonMashingFlg = true;

                // Builds a display-update request for the screen after choosing the My Number
                // card, copying the three usage flags from the view model.
                CommMessage displayMessage = new CommMessage();
                msgDisplayUpdateMsgReq displayBody = default(msgDisplayUpdateMsgReq);
                displayBody.displayID = CommMessage.DisplayID.ScreenAfterSelectMynumber;
                displayBody.spUsageFlg = _viewModel.SPUsageFlg;
                displayBody.spAuthTypeFlg = _viewModel.SPAuthFlg;
                displayBody.passcodeUsageFlg = _viewModel.PasscodeUsageFlg;
                displayMessage.setMsgBody(displayBody);
                // The display update goes through owner.setMessage, while the buzzer message below
                // goes through owner.sendMsg4MainThread; the two requests use different owner
                // calls.
                owner.setMessage(displayMessage);

                CommMessage buzzerMessage = new CommMessage();
                msgBuzzerStartMsgReq buzzerBody = default(msgBuzzerStartMsgReq);
                buzzerBody.buzzTime = CommConst.BuzzTime.DO;
                buzzerMessage.setMsgBody(buzzerBody);
                // Sounds the buzzer for the duration given by CommConst.BuzzTime.DO as audible
                // confirmation of the accepted touch.
                owner.sendMsg4MainThread(buzzerMessage);
            }
        }

        private void Standby_UseSmartphonButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            e.Handled = true;
            ReaderLog.Info("Standby_UseSmartphonButton MouseDown");
            this.Standby_UseSmartphonButton_Pressed.Opacity = 1;
            soundController.PlaySoundAns("touch", true);
        }

        private void Standby_UseSmartphonButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            // Only the active smartphone button has this overlay; when SetSPButton shows the
            // inactive image instead, that image's handler does nothing.
            if (this.Standby_UseSmartphonButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("Standby_UseSmartphonButton MouseUp");
                adminPanelTouchCount = 0;
                this.Standby_UseSmartphonButton_Pressed.Opacity = 0;
                isButtonMashingFlg = true;

                CommMessage message = new CommMessage();
                // Sends a message with only its header ID set to 20038 and no body attached.
                message.head.messageID = 20038u;
                owner.sendMsg4MainThread(message);
            }
        }

        /// <summary>
        /// Leaves the event unhandled, so touching the inactive smartphone image plays no sound and
        /// sends nothing.
        /// </summary>
        private void Standby_UseSmartphonInvalidButton_MouseUp(object sender, RoutedEventArgs e)
        {
        }

        private void Standby_StaffButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            e.Handled = true;
            ReaderLog.Info("Standby_StaffButton MouseDown");
            // The staff button handlers act on the sender itself, so one handler pair can serve
            // several buttons; a sender that is not a Button throws InvalidCastException.
            Button button = (Button)sender;
            button.Opacity = 1;
            // Remembers which button is mid-press; MouseUp clears it when the press is accepted.
            currentPressedButton = button;
            soundController.PlaySoundAns("touch", true);
        }

        private void Standby_StaffButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            // Checks the opacity of the released button itself, so releasing on a different staff
            // button than the pressed one does nothing.
            Button button = (Button)sender;
            if (button.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("Standby_StaffButton MouseUp");
                adminPanelTouchCount = 0;
                button.Opacity = 0;
                currentPressedButton = null;
                isButtonMashingFlg = true;

                CommMessage message = new CommMessage();
                // Sends a message with only the header ID 20039 set and no body.
                message.head.messageID = 20039u;
                owner.sendMsg4MainThread(message);
            }
        }

        private void FaceAuthButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            e.Handled = true;
            ReaderLog.Info("FaceAuthButton MouseDown");
            ((Button)sender).Opacity = 1;
            soundController.PlaySoundAns("touch", true);
        }

        public void FaceAuthButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            // The face, PIN and staff authentication handlers use the sender's own opacity as the
            // pressed marker, unlike the standby buttons, which use separate overlay controls.
            Button button = (Button)sender;
            if (button.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("FaceAuthButton MouseUp");
                button.Opacity = 0;
                isButtonMashingFlg = true;
                Console.WriteLine("FaceAuthButton_Click");

                CommMessage message = new CommMessage();
                msgChoiceAuthMsgRes body = default(msgChoiceAuthMsgRes);
                // The body sends authenticMethod 0 for the face button and 1 for the PIN button,
                // and both buttons use the same response type.
                body.authenticMethod = 0;
                message.setMsgBody(body);
                owner.sendMsg4MainThread(message);
            }
        }

        private void PinAuthButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            e.Handled = true;
            ReaderLog.Info("PinAuthButton MouseDown");
            ((Button)sender).Opacity = 1;
            soundController.PlaySoundAns("touch", true);
        }

        private void PinAuthButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            Button button = (Button)sender;
            if (button.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("PinAuthButton MouseUp");
                button.Opacity = 0;
                isButtonMashingFlg = true;

                CommMessage message = new CommMessage();
                msgChoiceAuthMsgRes body = default(msgChoiceAuthMsgRes);
                // The PIN choice sends the same response type as the face button, with
                // authenticMethod 1.
                body.authenticMethod = 1;
                message.setMsgBody(body);
                owner.sendMsg4MainThread(message);
            }
        }

        private void StaffAuthButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            e.Handled = true;
            ReaderLog.Info("StaffAuthButton MouseDown");
            ((Button)sender).Opacity = 1;
            soundController.PlaySoundAns("touch", true);
        }

        private void StaffAuthButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            Button button = (Button)sender;
            if (button.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("StaffAuthButton MouseUp");
                button.Opacity = 0;
                isButtonMashingFlg = true;

                CommMessage message = new CommMessage();
                // The staff-check choice sends no body, only the header ID 20052, unlike the face
                // and PIN choices.
                message.head.messageID = 20052u;
                owner.sendMsg4MainThread(message);
            }
        }

        /// <summary>
        /// Does nothing and leaves the event unhandled, so it keeps routing.
        /// </summary>
        private void DummyButton_MouseUp(object sender, RoutedEventArgs e)
        {
        }

        private void Pharm_NotAgreeAuthButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            e.Handled = true;
            ReaderLog.Info("Pharm_NotAgreeAuthButton MouseDown");
            this.Pharm_NotAgreeButton_Pressed.Opacity = 1;
            soundController.PlaySoundAns("touch", true);
        }

        private void Pharm_NotAgreeAuthButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            if (this.Pharm_NotAgreeButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("Pharm_NotAgreeAuthButton MouseUp");
                this.Pharm_NotAgreeButton_Pressed.Opacity = 0;
                isButtonMashingFlg = true;

                CommMessage message = new CommMessage();
                msgConsentPharmMsgReq body = default(msgConsentPharmMsgReq);
                // Each consent pair uses consentResult 1 for the decline button and 0 for the
                // agree button; the pharmacy, health and operation pairs all follow this.
                body.consentResult = 1;
                message.setMsgBody(body);
                owner.sendMsg4MainThread(message);
            }
        }

        private void Pharm_YesAgreeAuthButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            e.Handled = true;
            ReaderLog.Info("Pharm_YesAgreeAuthButton MouseDown");
            this.Pharm_YesAgreeButton_Pressed.Opacity = 1;
            soundController.PlaySoundAns("touch", true);
        }

        private void Pharm_YesAgreeAuthButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            if (this.Pharm_YesAgreeButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("Pharm_YesAgreeAuthButton MouseUp");
                this.Pharm_YesAgreeButton_Pressed.Opacity = 0;
                isButtonMashingFlg = true;

                CommMessage message = new CommMessage();
                msgConsentPharmMsgReq body = default(msgConsentPharmMsgReq);
                // The pharmacy agree button sends consentResult 0 in the same request type as the
                // decline button.
                body.consentResult = 0;
                message.setMsgBody(body);
                owner.sendMsg4MainThread(message);
            }
        }

        private void Health_NotAgreeAuthButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            e.Handled = true;
            ReaderLog.Info("Health_NotAgreeAuthButton MouseDown");
            this.Health_NotAgreeButton_Pressed.Opacity = 1;
            soundController.PlaySoundAns("touch", true);
        }

        private void Health_NotAgreeAuthButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            if (this.Health_NotAgreeButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("Health_NotAgreeAuthButton MouseUp");
                this.Health_NotAgreeButton_Pressed.Opacity = 0;
                isButtonMashingFlg = true;

                CommMessage message = new CommMessage();
                msgConsentHealthMsgReq body = default(msgConsentHealthMsgReq);
                // The health consent request uses the same coding: 1 for decline here.
                body.consentResult = 1;
                message.setMsgBody(body);
                owner.sendMsg4MainThread(message);
            }
        }

        private void Health_YesAgreeAuthButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            e.Handled = true;
            ReaderLog.Info("Health_YesAgreeAuthButton MouseDown");
            this.Health_YesAgreeButton_Pressed.Opacity = 1;
            soundController.PlaySoundAns("touch", true);
        }

        private void Health_YesAgreeAuthButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            if (this.Health_YesAgreeButton_Pressed.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("Health_YesAgreeAuthButton MouseUp");
                this.Health_YesAgreeButton_Pressed.Opacity = 0;
                isButtonMashingFlg = true;

                CommMessage message = new CommMessage();
                msgConsentHealthMsgReq body = default(msgConsentHealthMsgReq);
                // The health agree button sends 0.
                body.consentResult = 0;
                message.setMsgBody(body);
                owner.sendMsg4MainThread(message);
            }
        }

        private void Operation_NotAgreeAuthButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            e.Handled = true;
            ReaderLog.Info("Operation_NotAgreeAuthButton MouseDown");
            ((Button)sender).Opacity = 1;
            soundController.PlaySoundAns("touch", true);
        }

        /// <summary>
        /// Like the authentication buttons, the operation consent handlers use the sender's own
        /// opacity as the pressed marker.
        /// </summary>
        private void Operation_NotAgreeAuthButton_MouseUp(object sender, RoutedEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            Button button = (Button)sender;
            if (button.Opacity == 1)
            {
                e.Handled = true;
                ReaderLog.Info("Operation_NotAgreeAuthButton MouseUp");
                button.Opacity = 0;
                isButtonMashingFlg = true;

                CommMessage message = new CommMessage();
                msgConsentOperationMsgReq body = default(msgConsentOperationMsgReq);
                // The operation decline button sends consentResult 1, the same coding as the
                // pharmacy and health pairs.
                body.consentResult = 1;
                message.setMsgBody(body);
                owner.sendMsg4MainThread(message);
            }
        }

        /// <summary>
        /// Starts a press on the operation agree button: ignored while isButtonMashingFlg is set,
        /// otherwise marks the sender pressed and plays the touch sound.
        /// </summary>
        private void Operation_YesAgreeAuthButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (isButtonMashingFlg)
            {
                return;
            }

            e.Handled = true;
            ReaderLog.Info("Operation_YesAgreeAuthButton MouseDown");
            ((Button)sender).Opacity = 1;
            soundController.PlaySoundAns("touch", true);
        }
        
    }
}
