/*
 * Connects the device's hardware keys to the on-screen controls of SubWindow, so a key acts like a
 * touch on the matching screen button. Serial ten-key events from the HardwareDriver singleton are
 * moved onto the WPF dispatcher and mapped to a key index from 0 to 11. They are then checked
 * against the render, touch and pending-press state and sent through the delegate matrices
 * matrixPressedFunctions and matrixReleasedFunctions, indexed by the selected tab and the key
 * index. The per-button handlers in the regions below then choose the concrete screen button from
 * the current tab, cast to CommMessage.DisplayID, and forward to the same mouse-down and mouse-up
 * handlers that touch input uses. A press and its release must pair up through mInputTenkeyType
 * and TenKeyInputLimitTimer: a press records the key and starts the timer, and only a release of
 * that same key stops the timer and clears the key.
 */
using EvdeLio;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using HardwareDriver;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace DisplayControl
{
    /// <summary>
    /// SubWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SubWindow : Window ,ISubWindow
    {
        /// <summary>
        /// Adds the prefix "WPFLibrary " to the message and writes it to the WPF library channel of
        /// ReaderLog.
        /// </summary>
        private void WPFLibrary_LogCallback(int level, string msg)
        {
            // C#からのコールバック先
            ReaderLog.WpfLibraryInfo("WPFLibrary " + msg);
        }

        /// <summary>
        /// 描画開始処理
        /// </summary>
        /// <returns>true(成功)/false(失敗)</returns>
        public bool SPMonitorStartDraw()
        {
            // Any exception from libSPMonitor.Start is caught here and turned into false, so
            // callers only ever get a boolean and never an exception.
            try
            {
                ReaderLog.Info("描画開始処理");
                //描画開始
                if (libSPMonitor.Start()) 
                {
                    ReaderLog.Info("SPMonitorStartDraw 成功");
                    return true;
                }
                
                else
                {
                    ReaderLog.Info("SPMonitorStartDraw 失敗");
                    return false;
                }
            }

            catch (Exception e)
            {
                ReaderLog.Error("SPMonitorStartDraw Error = {0} ,StackTrace = {1}", e.Message, e.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// When attached to a window's Closing event, this refuses every close request by setting
        /// Cancel, so the window stays open and only a log entry is written.
        /// </summary>
        private void CancelClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ReaderLog.Info("SubWindow Close Canceled.");
            e.Cancel = true;
        }

        /// <summary>
        /// メインウィンドウ参照セッター
        /// </summary>
        /// <param name="obj"></param>
        public void setOwner(DisplayThread obj)
        {
            // Each call adds one more subscription to the driver event, so calling this more than
            // once would make every key event run the handler that many times.
            this.owner = obj;
            // 10キーイベント受信
            HardwareDriver.HardwareDriver.Instance.ComKeyEventReceived += new HardwareDriver.HardwareDriver.ComKeyEventReceivedHandler(OnSerialKeyEventReceived);
        }

        // 10キー押下・リリースイベント
        private void OnSerialKeyEventReceived(HardwareDriver.SerialKeyEvent keyEvent)
        {
            // BeginInvoke queues the work on the window's dispatcher and returns at once, because
            // the body reads tab and changes WPF elements, which must be done on the dispatcher
            // thread.
            this.Dispatcher.BeginInvoke(new System.Action(delegate ()
            {
                ReaderLog.Info(string.Format("TenKey Event Received. Action={0}", keyEvent.Action));

                // The selected tab index serves as the row of both delegate matrices and as the
                // displayId in the logs.
                int displayId = tab.SelectedIndex;
                int keyType;

                // Digits map to their own values and the asterisk and hash keys map to 10 and 11.
                // The result is the matrix column and the value stored in mInputTenkeyType. Any
                // other key is logged and dropped before any state changes.
                switch (keyEvent.Key)
                {
                    case HardwareDriver.SerialKeyType.Key0:
                        keyType = 0;
                        break;
                    case HardwareDriver.SerialKeyType.Key1:
                        keyType = 1;
                        break;
                    case HardwareDriver.SerialKeyType.Key2:
                        keyType = 2;
                        break;
                    case HardwareDriver.SerialKeyType.Key3:
                        keyType = 3;
                        break;
                    case HardwareDriver.SerialKeyType.Key4:
                        keyType = 4;
                        break;
                    case HardwareDriver.SerialKeyType.Key5:
                        keyType = 5;
                        break;
                    case HardwareDriver.SerialKeyType.Key6:
                        keyType = 6;
                        break;
                    case HardwareDriver.SerialKeyType.Key7:
                        keyType = 7;
                        break;
                    case HardwareDriver.SerialKeyType.Key8:
                        keyType = 8;
                        break;
                    case HardwareDriver.SerialKeyType.Key9:
                        keyType = 9;
                        break;
                    case HardwareDriver.SerialKeyType.KeyAsterisk:
                        keyType = 10;
                        break;
                    case HardwareDriver.SerialKeyType.KeyHash:
                        keyType = 11;
                        break;
                    default:
                        ReaderLog.Warn("想定外のキー種別を受信");
                        return;
                }

                // The mask button is found by name inside the tab control's template. ChangeZIndex
                // gets 1 after a handled press and -1 after a handled release or a reset.
                Button maskButton = (Button)tab.Template.FindName("MaskButton", tab);
                
                // 押下イベント
                if (keyEvent.Action == SerialKeyAction.Press)
                {
                    // Presses that arrive before the screen has finished rendering are dropped and
                    // no state is recorded, so the matching release will later hit the
                    // pending-release reset path.
                    if (!isDisplayRenderCompleted)
                    {
                        ReaderLog.Warn(string.Format("画面描画完了前に押下イベントを受信。displayId={0}", displayId));
                        return;
                    }

                    // 画面タッチ中はテンキー無効
                    if (isTouchInputActive)
                    {
                        ReaderLog.Info("画面押下中");
                        return;
                    }

                    // リリースイベント未実施
                    if (mInputTenkeyType != -1)
                    {
                        ReaderLog.Info("リリースイベント未実施");
                        return;
                    }

                    // Only one key can be held at a time. For example, press 5 sets
                    // mInputTenkeyType to 5, a press of 3 before release is ignored, a release of
                    // 3 is ignored as a mismatch, and only the release of 5 runs the release
                    // handler.
                    SerialKeyPressed(displayId, keyType);
                    ChangeZIndex(maskButton, 1);
                }
                // リリースイベント
                else if (keyEvent.Action == SerialKeyAction.Release)
                {
                    // Unlike a press, a release before rendering is complete resets all ten-key
                    // state without calling a release handler. A key recorded on an earlier screen
                    // therefore cannot leave mInputTenkeyType set and block every later press.
                    if (!isDisplayRenderCompleted)
                    {
                        ReaderLog.Warn(string.Format("画面描画完了前にリリースイベントを受信。displayId={0}", displayId));
                        TenKeyInputLimitTimer.Stop();
                        mInputTenkeyType = -1;
                        isTenKeyInputActive = false;
                        ChangeZIndex(maskButton, -1);
                        return;
                    }

                    // 画面タッチ中はテンキー無効
                    if (isTouchInputActive)
                    {
                        ReaderLog.Info("画面押下中");
                        return;
                    }

                    // リリースイベント実施済
                    if (mInputTenkeyType == -1)
                    {
                        ReaderLog.Info("リリースイベント実施済");
                        return;
                    }

                    // リリースキーと押下キーが異なる
                    if (keyType != mInputTenkeyType)
                    {
                        ReaderLog.Info("リリースキーと押下キーが異なります");
                        return;
                    }

                    // The release is handled only after all checks pass: rendering complete, no
                    // touch in progress, a press pending, and the same key as that press.
                    SerialKeyReleased(displayId, keyType);
                    ChangeZIndex(maskButton, -1);
                }
                // 想定外のキーアクション種別受信
                else
                {
                    // Reached when the action is neither Press nor Release. The event is logged
                    // and dropped without touching state.
                    ReaderLog.Warn("想定外のキーアクションを受信");
                    return;
                }
            }));
        }

        // テンキー押下イベント
        private void SerialKeyPressed(int displayId, int keyType)
        {
            // Starts the input-limit timer, calls the press delegate for this screen and key, and
            // then records the key as pending until the matching release.
            ReaderLog.Info(string.Format("テンキー押下イベント受信。displayId = {0}", displayId));

            // 入力制限時間を監視
            TenKeyInputLimitTimer.Start();

            // A synthetic MouseEnter event on the primary mouse device with timestamp 0. It lets
            // handlers with the MouseEventArgs signature used for touch also serve the ten-key.
            MouseEventArgs args = new MouseEventArgs(Mouse.PrimaryDevice, 0);
            args.RoutedEvent = UIElement.MouseEnterEvent;

            // The key index is passed boxed as the sender, which is why NumberButton_Pressed and
            // NumberButton_Released cast sender to int. The state is set only after the delegate
            // returns.
            matrixPressedFunctions[displayId, keyType](keyType, args);
            mInputTenkeyType = keyType;
            isTenKeyInputActive = true;
        }

        // テンキーリリースイベント
        private void SerialKeyReleased(int displayId, int keyType)
        {
            // The mirror of SerialKeyPressed: it stops the timer, calls the release delegate with
            // a synthetic Button.ClickEvent, and then clears the pending key so the next press is
            // accepted.
            ReaderLog.Info(string.Format("テンキーリリースイベント受信。displayId = {0}", displayId));
            
            // 入力制限時間の監視終了
            TenKeyInputLimitTimer.Stop();

            // For example, releasing key 7 on tab 3 calls matrixReleasedFunctions[3, 7] with a
            // sender of boxed 7.
            matrixReleasedFunctions[displayId, keyType](keyType, new RoutedEventArgs(Button.ClickEvent));
            mInputTenkeyType = -1;
            isTenKeyInputActive = false;
        }

        #region テンキー押下・押下解除時に処理を呼び出すダミー

        /// <summary>
        /// Filler for matrix cells with no assigned action. It only logs, but SerialKeyPressed
        /// still records the key and starts the timer, so the matching release is still required.
        /// </summary>
        private void PressedDummy(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ReaderLog.Warn("テンキー押下イベントが定義されていないキーが押されました。");
        }
        /// <summary>
        /// Release-side filler for unassigned matrix cells. It only logs, and SerialKeyReleased
        /// then clears the pending key and stops the timer as usual.
        /// </summary>
        private void ReleasedDummy(object sender, RoutedEventArgs e)
        {
            ReaderLog.Warn("テンキーリリースイベントが定義されていないキーが離されました。");
        }
        #endregion


        #region ハードウェアボタンの読上げボタン押下処理

        /// <summary>
        /// Finds the read-aloud button in the header by name. If GetHeaderButton returns null, it
        /// logs and does nothing; otherwise it forwards to the same mouse-down handler a touch
        /// would use.
        /// </summary>
        private void ReadingButton_Pressed(object sender, System.Windows.Input.MouseEventArgs e)
        {

            Button button = GetHeaderButton("ReadingPressedButton");

            if (button is null)
            {
                ReaderLog.Warn("読上げボタンが見つかりません。");
                return;
            }

            ReadingButton_MouseDown(button, e);
        }

        /// <summary>
        /// Release counterpart. It looks up the same named header button again rather than reusing
        /// one from the press.
        /// </summary>
        private void ReadingButton_Released(object sender, System.Windows.RoutedEventArgs e)
        {

            Button button = GetHeaderButton("ReadingPressedButton");

            if (button is null)
            {
                ReaderLog.Warn("読上げボタンが見つかりません。");
                return;
            }

            ReadingButton_MouseUp(button, e);
        }

        /// <summary>
        /// Same as ReadingButton_Pressed, but for the read-aloud header button shown on the PIN
        /// screens, looked up under its own name.
        /// </summary>
        private void PIN_ReadingButton_Pressed(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Button button = GetHeaderButton("PINReadingPressedButton");

            if (button is null)
            {
                ReaderLog.Warn("読上げボタンが見つかりません。");
                return;
            }

            PIN_ReadingButton_MouseDown(button, e);
        }

        /// <summary>
        /// Release counterpart for the PIN read-aloud header button, with the same null check and
        /// log.
        /// </summary>
        private void PIN_ReadingButton_Released(object sender, System.Windows.RoutedEventArgs e)
        {
            Button button = GetHeaderButton("PINReadingPressedButton");

            if (button is null)
            {
                ReaderLog.Warn("読上げボタンが見つかりません。");
                return;
            }

            PIN_ReadingButton_MouseUp(button, e);
        }
        #endregion

        #region ハードウェアボタンの中止ボタン押下処理

        /// <summary>
        /// Press and release each check SPAuthFlg when they run. If the flag changes between the
        /// two, only one half of the down/up pair reaches the abort button.
        /// </summary>
        private void OperationAbortButton_Pressed(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // SPの認証フラグが立っていない場合の認証画面中の中止ボタンはAuthenticationAbortButton_statePressedの為、処理しない
            if (_viewModel.SPAuthFlg)
            {
                Button button = GetHeaderButton("PressedCancelButton");
                if (button is null)
                {
                    ReaderLog.Warn("中止ボタンが見つかりません。");
                    return;
                }

                OperationAbortButton_MouseDown(button, e);
            }
        }

        /// <summary>
        /// Release counterpart. It looks up the same header button and forwards to the abort
        /// mouse-up handler only while SPAuthFlg is set.
        /// </summary>
        private void OperationAbortButton_Released(object sender, System.Windows.RoutedEventArgs e)
        {
            // SPの認証フラグが立っていない場合の認証画面中の中止ボタンはAuthenticationAbortButton_statePressedの為、処理しない
            if (_viewModel.SPAuthFlg)
            {
                Button button = GetHeaderButton("PressedCancelButton");
                if (button is null)
                {
                    ReaderLog.Warn("中止ボタンが見つかりません。");
                    return;
                }

                OperationAbortButton_MouseUp(button, e);
            }
        }

        /// <summary>
        /// Cancel on the PIN screens uses its own header button name and does not depend on
        /// SPAuthFlg.
        /// </summary>
        private void PIN_CancelButton_Pressed(object sender, System.Windows.Input.MouseEventArgs e)
        {

            Button button = GetHeaderButton("PINPressedCancelButton");

            if (button is null)
            {
                ReaderLog.Warn("中止ボタンが見つかりません。");
                return;
            }

            PIN_CancelButton_MouseDown(button, e);
        }

        /// <summary>
        /// Release counterpart for the PIN cancel header button, with the same null check and log.
        /// </summary>
        private void PIN_CancelButton_Released(object sender, System.Windows.RoutedEventArgs e)
        {

            Button button = GetHeaderButton("PINPressedCancelButton");

            if (button is null)
            {
                ReaderLog.Warn("中止ボタンが見つかりません。");
                return;
            }

            PIN_CancelButton_MouseUp(button, e);
        }
        #endregion

        #region ハードウェアボタンの職員を呼ぶボタン押下処理

        /// <summary>
        /// Finds the call-staff header button by name and forwards to its mouse-down handler, or
        /// logs and stops if the button is missing.
        /// </summary>
        private void CallStaffButton_Pressed(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Button button = GetHeaderButton("HeaderCallStaffPressedButton");

            if (button is null)
            {
                ReaderLog.Warn("職員を呼ぶボタンが見つかりません。");
                return;
            }

            CallStaffButton_MouseDown(button, e);
        }

        /// <summary>
        /// The release goes to CallStaffPressedButton_MouseUp, a differently named handler from the
        /// CallStaffButton_MouseDown used on press.
        /// </summary>
        private void CallStaffButton_Released(object sender, System.Windows.RoutedEventArgs e)
        {
            Button button = GetHeaderButton("HeaderCallStaffPressedButton");

            if (button is null)
            {
                ReaderLog.Warn("職員を呼ぶボタンが見つかりません。");
                return;
            }

            CallStaffPressedButton_MouseUp(button, e);
        }
        #endregion

        #region ハードウェアボタンの取消ボタン押下処理

        /// <summary>
        /// Only the SelectAuth and PINFinalInput screens have a cancel target. On any other tab the
        /// key does nothing, because the switch has no default.
        /// </summary>
        private void CancelButton_Pressed(object sender, System.Windows.Input.MouseEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {
                case CommMessage.DisplayID.SelectAuth:
                    CancelButton_MouseDown(CancelPressed_SelectButton, e);
                    break;
                case CommMessage.DisplayID.PINFinalInput:
                    CancelButton_MouseDown(PinRemaining_AbortButton_Pressed, e);
                    break;
            }
        }

        /// <summary>
        /// Must list the same screens and buttons as CancelButton_Pressed, so the mouse-up reaches
        /// the same button as the mouse-down.
        /// </summary>
        private void CancelButton_Released(object sender, System.Windows.RoutedEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {
                case CommMessage.DisplayID.SelectAuth:
                    CancelButton_MouseUp(CancelPressed_SelectButton, e);
                    break;
                case CommMessage.DisplayID.PINFinalInput:
                    CancelButton_MouseUp(PinRemaining_AbortButton_Pressed, e);
                    break;
            }
        }
        #endregion

        #region ハードウェアボタンの終了ボタン押下処理
        /// <summary>
        /// Each listed screen has its own end or abort button. For example, on ConfirmComplete_SP
        /// the key acts on SPConfirm_EndButton_Pressed, and on StaffVisual it acts on that screen's
        /// cancel button. Screens not listed ignore the key.
        /// </summary>
        private void OperationEndButton_Pressed(object sender, System.Windows.Input.MouseEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {

                case CommMessage.DisplayID.PhoneCancel_SP:
                    OperationEndButton_MouseDown(Cancel_SP_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.ConfirmComplete_SP:
                    OperationEndButton_MouseDown(SPConfirm_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.ConfirmationCompletePrescriptionSelected_SP:
                    OperationEndButton_MouseDown(SPConfirmPrescription_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.ConfirmationCompleteNoPrescription_SP:
                    OperationEndButton_MouseDown(SPKarteZero_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.InvalidQualified_SP:
                    OperationEndButton_MouseDown(CredentialAbort_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.PhoneTimeout_SP:
                    OperationEndButton_MouseDown(SPNoOperationAbort_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.HealthInsuranceCardUnregistered_SP:
                    OperationEndButton_MouseDown(Unregistered_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.ExpirationOfTerm_SP:
                    OperationEndButton_MouseDown(SPExpired_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.ConnectError_SP:
                    OperationEndButton_MouseDown(SPConnectionError_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.PublicExpenseInformationFalure_SP:
                    OperationEndButton_MouseDown(SPPublicExpenseError_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.ReferralInformationFailure_SP:
                    OperationEndButton_MouseDown(SPReferralInformationError_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.PhoneSelect_SP:
                    OperationEndButton_MouseDown(SelectSPType_AbortButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.ReaderNotConnectError_SP:
                    OperationEndButton_MouseDown(SPReaderNotConnect_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.iPhoneGuide_SP:
                    OperationEndButton_MouseDown(iPhoneTouch_AbortButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.AndroidGuide_SP:
                    OperationEndButton_MouseDown(AndroidTouch_AbortButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.PasswordError_SP:
                    OperationEndButton_MouseDown(SPPinAuthError_AbortButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.ReadFailure_SP:
                    OperationEndButton_MouseDown(SPLoadFail_AbortButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.PasswordLock_SP:
                    OperationEndButton_MouseDown(SPPinUnavailable_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.StaffVisual:
                    OperationEndButton_MouseDown(VisuallyAuth_CancelButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.PasscodeVerificationError:
                    OperationEndButton_MouseDown(SPMiscError_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.ScreenAfterSelectMynumber:
                    OperationEndButton_MouseDown(PinReaining_AbortButton_Pressed, e);
                    break;

            }
        }

        /// <summary>
        /// A case-by-case mirror of OperationEndButton_Pressed. When a screen is added or changed,
        /// both switches need the same edit, or press and release will reach different buttons.
        /// </summary>
        private void OperationEndButton_Released(object sender, System.Windows.RoutedEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {

                case CommMessage.DisplayID.PhoneCancel_SP:
                    OperationEndButton_MouseUp(Cancel_SP_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.ConfirmComplete_SP:
                    OperationEndButton_MouseUp(SPConfirm_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.ConfirmationCompletePrescriptionSelected_SP:
                    OperationEndButton_MouseUp(SPConfirmPrescription_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.ConfirmationCompleteNoPrescription_SP:
                    OperationEndButton_MouseUp(SPKarteZero_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.InvalidQualified_SP:
                    OperationEndButton_MouseUp(CredentialAbort_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.PhoneTimeout_SP:
                    OperationEndButton_MouseUp(SPNoOperationAbort_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.HealthInsuranceCardUnregistered_SP:
                    OperationEndButton_MouseUp(Unregistered_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.ExpirationOfTerm_SP:
                    OperationEndButton_MouseUp(SPExpired_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.ConnectError_SP:
                    OperationEndButton_MouseUp(SPConnectionError_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.PublicExpenseInformationFalure_SP:
                    OperationEndButton_MouseUp(SPPublicExpenseError_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.ReferralInformationFailure_SP:
                    OperationEndButton_MouseUp(SPReferralInformationError_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.PhoneSelect_SP:
                    OperationEndButton_MouseUp(SelectSPType_AbortButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.ReaderNotConnectError_SP:
                    OperationEndButton_MouseUp(SPReaderNotConnect_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.iPhoneGuide_SP:
                    OperationEndButton_MouseUp(iPhoneTouch_AbortButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.AndroidGuide_SP:
                    OperationEndButton_MouseUp(AndroidTouch_AbortButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.PasswordError_SP:
                    OperationEndButton_MouseUp(SPPinAuthError_AbortButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.ReadFailure_SP:
                    OperationEndButton_MouseUp(SPLoadFail_AbortButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.PasswordLock_SP:
                    OperationEndButton_MouseUp(SPPinUnavailable_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.StaffVisual:
                    OperationEndButton_MouseUp(VisuallyAuth_CancelButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.PasscodeVerificationError:
                    OperationEndButton_MouseUp(SPMiscError_EndButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.ScreenAfterSelectMynumber:
                    OperationEndButton_MouseUp(PinReaining_AbortButton_Pressed, e);
                    break;
            }
        }
        #endregion

        #region ハードウェアボタンの本人認証の顔認証ボタン押下処理
        /// <summary>
        /// Face authentication is offered on the authentication-choice screen and again on the
        /// retry screen after a failed face check. Each has its own button.
        /// </summary>
        private void FaceAuthButton_Pressed(object sender, System.Windows.Input.MouseEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {

                case CommMessage.DisplayID.SelectAuth:
                    FaceAuthButton_MouseDown(FacePressedButton, e);
                    break;
                case CommMessage.DisplayID.FaceAuthNgRetry:
                    FaceAuthButton_MouseDown(FaceAuthSelectPressed, e);
                    break;
            }
        }
        /// <summary>
        /// Release counterpart. It must map the same two screens to the same buttons as the press.
        /// </summary>
        private void FaceAuthButton_Released(object sender, System.Windows.RoutedEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {

                case CommMessage.DisplayID.SelectAuth:
                    FaceAuthButton_MouseUp(FacePressedButton, e);
                    break;
                case CommMessage.DisplayID.FaceAuthNgRetry:
                    FaceAuthButton_MouseUp(FaceAuthSelectPressed, e);
                    break;
            }
        }
        #endregion

        #region ハードウェアボタンの本人認証の暗証番号ボタン押下処理

        /// <summary>
        /// On FaceAuthNgRetry, two PIN buttons can exist. The visible PinAuthSelectPressed is used,
        /// and if it is hidden or collapsed, PinAuthSelect2Pressed is used instead.
        /// </summary>
        private void PinAuthButton_Pressed(object sender, System.Windows.Input.MouseEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {

                case CommMessage.DisplayID.SelectAuth:
                    PinAuthButton_MouseDown(PinPressedButton, e);
                    break;
                case CommMessage.DisplayID.PINFinalInput:
                    PinAuthButton_MouseDown(PinRemaining_NextButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.FaceAuthNgRetry:
                    PinAuthButton_MouseDown(PinAuthSelectPressed.Visibility == Visibility.Visible ? PinAuthSelectPressed : PinAuthSelect2Pressed, e);
                    break;
            }
        }
        /// <summary>
        /// Visibility is checked again at release. If it changed since the press, the mouse-up goes
        /// to the other PIN button than the mouse-down.
        /// </summary>
        private void PinAuthButton_Released(object sender, System.Windows.RoutedEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {

                case CommMessage.DisplayID.SelectAuth:
                    PinAuthButton_MouseUp(PinPressedButton, e);
                    break;
                case CommMessage.DisplayID.PINFinalInput:
                    PinAuthButton_MouseUp(PinRemaining_NextButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.FaceAuthNgRetry:
                    PinAuthButton_MouseUp(PinAuthSelectPressed.Visibility == Visibility.Visible ? PinAuthSelectPressed : PinAuthSelect2Pressed, e);
                    break;
            }
        }
        #endregion

        #region 数字ボタン押下処理

        /// <summary>
        /// The sender must be the boxed int key index supplied by SerialKeyPressed, or the cast
        /// throws. The index is formatted into a button name that differs by screen. For key 3 the
        /// names are "Button3_Pressed", "SPphone_Button_3_Pressed", "Button_3_Pressed_Staff", and
        /// for CertificationNumberError "Button_33_Pressed_Staff", where the digit appears twice.
        /// </summary>
        private void NumberButton_Pressed(object sender, System.Windows.Input.MouseEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {
                case CommMessage.DisplayID.PINInput:
                    NumberButton_MouseDown(string.Format("Button{0}_Pressed", (int)sender), e); break;
                case CommMessage.DisplayID.PasswordAuth_SP:
                    NumberButton_MouseDown(string.Format("SPphone_Button_{0}_Pressed", (int)sender), e); break;
                case CommMessage.DisplayID.CertificationNumberAuth:
                    NumberButton_MouseDown(string.Format("Button_{0}_Pressed_Staff", (int)sender), e);break;
                case CommMessage.DisplayID.CertificationNumberError:
                    NumberButton_MouseDown(string.Format("Button_{0}{1}_Pressed_Staff", (int)sender, (int)sender), e);break;
            }
        }
        /// <summary>
        /// Builds exactly the same names as NumberButton_Pressed, so the release reaches the button
        /// that received the press.
        /// </summary>
        private void NumberButton_Released(object sender, System.Windows.RoutedEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {
                case CommMessage.DisplayID.PINInput:
                    NumberButton_MouseUp(string.Format("Button{0}_Pressed", (int)sender), e);break;
                case CommMessage.DisplayID.PasswordAuth_SP:
                    NumberButton_MouseUp(string.Format("SPphone_Button_{0}_Pressed", (int)sender), e); break;
                case CommMessage.DisplayID.CertificationNumberAuth:
                    NumberButton_MouseUp(string.Format("Button_{0}_Pressed_Staff", (int)sender), e);break;
                case CommMessage.DisplayID.CertificationNumberError:
                    NumberButton_MouseUp(string.Format("Button_{0}{1}_Pressed_Staff", (int)sender, (int)sender), e);break;
                    
            }
        }
        #endregion

        #region 診療情報利用可否確認画面 ハードウェアボタンの内容に同意するボタン処理
        /// <summary>
        /// Agree on the usage-consent screens. The single-item and multi-item variants each have
        /// their own agree button.
        /// </summary>
        private void Diagnosis_YesAgreeAuthButton_Pressed(object sender, System.Windows.Input.MouseEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {

                case CommMessage.DisplayID.Consent_Diagnosis:
                    Diagnosis_YesAgreeAuthButton_MouseDown(Diagnosis_YesAgreeButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.Consent_DiagnosisInformations:
                    Diagnosis_YesAgreeAuthButton_MouseDown(DiagnosisInfo_YesAgreeButton_Pressed, e);
                    break;
            }
        }

        /// <summary>
        /// Release counterpart that maps the same two consent screens to the same agree buttons.
        /// </summary>
        private void Diagnosis_YesAgreeAuthButton_Released(object sender, System.Windows.RoutedEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {

                case CommMessage.DisplayID.Consent_Diagnosis:
                    Diagnosis_YesAgreeAuthButton_MouseUp(Diagnosis_YesAgreeButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.Consent_DiagnosisInformations:
                    Diagnosis_YesAgreeAuthButton_MouseUp(DiagnosisInfo_YesAgreeButton_Pressed, e);
                    break;
            }
        }
        #endregion

        #region  診療情報利用可否確認画面 ハードウェアボタンの内容に同意しないボタン処理
        /// <summary>
        /// Decline on the usage-consent screens, chosen in the same way as the agree key.
        /// </summary>
        private void Diagnosis_NotAgreeAuthButton_Pressed(object sender, System.Windows.Input.MouseEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {

                case CommMessage.DisplayID.Consent_Diagnosis:
                    Diagnosis_NotAgreeAuthButton_MouseDown(Diagnosis_NotAgreeButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.Consent_DiagnosisInformations:
                    Diagnosis_NotAgreeAuthButton_MouseDown(DiagnosisInfo_NotAgreeButton_Pressed, e);
                    break;
            }
        }
        /// <summary>
        /// Release counterpart that maps the same two consent screens to the same decline buttons.
        /// </summary>
        private void Diagnosis_NotAgreeAuthButton_Released(object sender, System.Windows.RoutedEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {

                case CommMessage.DisplayID.Consent_Diagnosis:
                    Diagnosis_NotAgreeAuthButton_MouseUp(Diagnosis_NotAgreeButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.Consent_DiagnosisInformations:
                    Diagnosis_NotAgreeAuthButton_MouseUp(DiagnosisInfo_NotAgreeButton_Pressed, e);
                    break;
            }
        }
        #endregion

        #region 資格情報受領確認画面 ハードウェアボタンの電子フォームボタン押下処理
        /// <summary>
        /// Electronic-form choice. The issuance-form screen and the prescription-kind screen each
        /// have their own button, and other screens ignore the key.
        /// </summary>
        private void ElectronicForm_Pressed(object sender, System.Windows.Input.MouseEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {

                case CommMessage.DisplayID.SelectIssuanceForm:
                    ElectronicFormButton_MouseDown(ElectronicFormButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.SelectKindOfPrescription:
                    ElectronicFormButton_MouseDown(ElectronicButton_Pressed, e);
                    break;
            }
        }
        /// <summary>
        /// Release counterpart with the same two screens and buttons as the press.
        /// </summary>
        private void ElectronicForm_Released(object sender, System.Windows.RoutedEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {

                case CommMessage.DisplayID.SelectIssuanceForm:
                    ElectronicFormButton_MouseUp(ElectronicFormButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.SelectKindOfPrescription:
                    ElectronicFormButton_MouseUp(ElectronicButton_Pressed, e);
                    break;
            }
        }
        #endregion

        #region 資格情報受領確認画面 ハードウェアボタンの紙形式で受け取るボタン押下処理
        /// <summary>
        /// Paper-form choice, chosen per screen in the same way as the electronic-form key.
        /// </summary>
        private void PaperForm_Pressed(object sender, System.Windows.Input.MouseEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {

                case CommMessage.DisplayID.SelectIssuanceForm:
                    PaperFormButton_MouseDown(PaperFormButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.SelectKindOfPrescription:
                    PaperFormButton_MouseDown(PaperButton_Pressed, e);
                    break;
            }
        }
        /// <summary>
        /// Release counterpart with the same two screens and buttons as the press.
        /// </summary>
        private void PaperForm_Released(object sender, System.Windows.RoutedEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {

                case CommMessage.DisplayID.SelectIssuanceForm:
                    PaperFormButton_MouseUp(PaperFormButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.SelectKindOfPrescription:
                    PaperFormButton_MouseUp(PaperButton_Pressed, e);
                    break;
            }
        }
        #endregion

        #region 利用可能画面 ハードウェアボタンの内容に同意するボタン処理
        /// <summary>
        /// Agree on the operation-consent screens. The single-item and multi-item variants each
        /// have their own button.
        /// </summary>
        private void Operation_YesAgreeAuthButton_Pressed(object sender, System.Windows.Input.MouseEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {

                case CommMessage.DisplayID.Consent_Operation:
                    Operation_YesAgreeAuthButton_MouseDown(Operation_YesAgreeButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.Consent_OperationInformations:
                    Operation_YesAgreeAuthButton_MouseDown(OperationInfo_YesAgreeButton_Pressed, e);
                    break;
            }
        }
        /// <summary>
        /// Release counterpart that maps the same two screens to the same agree buttons.
        /// </summary>
        private void Operation_YesAgreeAuthButton_Released(object sender, System.Windows.RoutedEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {

                case CommMessage.DisplayID.Consent_Operation:
                    Operation_YesAgreeAuthButton_MouseUp(Operation_YesAgreeButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.Consent_OperationInformations:
                    Operation_YesAgreeAuthButton_MouseUp(OperationInfo_YesAgreeButton_Pressed, e);
                    break;
            }
        }
        #endregion

        #region 利用可能画面 ハードウェアボタンの内容に同意しないボタン処理
        /// <summary>
        /// Decline on the operation-consent screens, with one button per variant.
        /// </summary>
        private void Operation_NotAgreeAuthButton_Pressed(object sender, System.Windows.Input.MouseEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {

                case CommMessage.DisplayID.Consent_Operation:
                    Operation_NotAgreeAuthButton_MouseDown(Operation_NotAgreeButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.Consent_OperationInformations:
                    Operation_NotAgreeAuthButton_MouseDown(OperationInfo_NotAgreeButton_Pressed, e);
                    break;
            }
        }
        /// <summary>
        /// Release counterpart that maps the same two screens to the same decline buttons.
        /// </summary>
        private void Operation_NotAgreeAuthButton_Released(object sender, System.Windows.RoutedEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {

                case CommMessage.DisplayID.Consent_Operation:
                    Operation_NotAgreeAuthButton_MouseUp(Operation_NotAgreeButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.Consent_OperationInformations:
                    Operation_NotAgreeAuthButton_MouseUp(OperationInfo_NotAgreeButton_Pressed, e);
                    break;
            }
        }

        #endregion

        #region SP資格確認処理 療養費支給ボタン処理
        /// <summary>
        /// On the first public-expense list screen the key acts on the medical-provision button,
        /// and on the public-expense confirmation screen it acts on the provide-all button. Other
        /// screens ignore it.
        /// </summary>
        private void ProvideSubsidyButton_Pressed(object sender, System.Windows.Input.MouseEventArgs e)
        {
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {

                case CommMessage.DisplayID.PublicExpenseInformationList1:
                    ProvideSubsidyButton_MouseDown(SP_ProvideMedicalButton_Pressed, e);
                    break;
                case CommMessage.DisplayID.PublicExpenseInformationConfirmation:
                    ProvideSubsidyButton_MouseDown(SP_AllProvideButton_Pressed, e);
                    break;
            }
        }
        #endregion

    }
}
