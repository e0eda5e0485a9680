/*
 * Runs the standby screen's part of the window. It sets the voice guidance toggle buttons and
 * their on/off text, and handles the admin buttons, which dim on mouse enter and act on click only
 * while dimmed. It counts a left-right-left-right tap pattern on two hidden touch points within
 * PanelTouchTimer's run and then sends message 20054 to the owner's main thread. It also shows or
 * hides the standby button by the owner's brightness state, blinks the rear indicator, releases
 * tenkey input on timeout and logs changes of the monitoring library's error code. The shared
 * state is adminPanelTouchCount, PrevMouseUpButtonName and isIndicatorLightingFlg, each read and
 * written by several handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using EvdeLio;

using System.Windows.Interop;

using HardwareDriver;
using System.Timers;
using LibSPMonitor;

namespace DisplayControl
{
	/// <summary>
	/// Standby.xaml の相互作用ロジック
	/// </summary>
	public partial class SubWindow : Window, ISubWindow
    {
        #region public method

        private void SetVoiceGuidanceToggleStatus(bool voiceGuidanceFlg)
        {
            ReaderLog.Info(string.Format("SetVoiceGuidanceToggleStatus => {0}", voiceGuidanceFlg));
            // The flag is stored before any null check, so the requested state is kept even when
            // the footer or its buttons cannot be found and nothing on screen changes.
            mVoiceGuidanceFlg = voiceGuidanceFlg;

            if (StandbyFooter == null)
            {
                ReaderLog.Warn("SetVoiceGuidanceToggleStatus: StandbyFooter is null.");
                return;
            }

			var toggleOn = FindChild<Button>(StandbyFooter, "VoiceGuidanceToggleON");
			var toggleOnPressed = FindChild<Button>(StandbyFooter, "VoiceGuidanceToggleONPressed");
			var toggleOff = FindChild<Button>(StandbyFooter, "VoiceGuidanceToggleOFF");
			var toggleOffPressed = FindChild<Button>(StandbyFooter, "VoiceGuidanceToggleOFFPressed");
			var statusText = FindChild<TextBlock>(StandbyFooter, "VoiceGuidanceStatus");

			// All five controls must be found; if any is missing, none is touched, so the buttons
			// never show half of one state and half of the other.
			if (toggleOn == null || toggleOnPressed == null || toggleOff == null || toggleOffPressed == null || statusText == null)
			{
				ReaderLog.Warn("SetVoiceGuidanceToggleStatus: one or more controls not found. ");
				return;
			}

			// Each state raises its own pair to Z index 1 and hides the other pair at 0. The
			// pressed variant stays Visible but at opacity 0, so it takes part in layout and hit
			// testing without being seen.
			if (voiceGuidanceFlg)
			{
				toggleOn.Visibility = Visibility.Visible;
				toggleOn.Opacity = 1d;
				ChangeZIndex(toggleOn, 1);

				toggleOnPressed.Visibility = Visibility.Visible;
				toggleOnPressed.Opacity = 0d;
				ChangeZIndex(toggleOnPressed, 1);

				toggleOff.Visibility = Visibility.Hidden;
				ChangeZIndex(toggleOff, 0);

				toggleOffPressed.Visibility = Visibility.Hidden;
				ChangeZIndex(toggleOffPressed, 0);

				statusText.Text = "オン";
			}
			else
			{
				toggleOn.Visibility = Visibility.Hidden;
				ChangeZIndex(toggleOn, 0);

				toggleOnPressed.Visibility = Visibility.Hidden;
				ChangeZIndex(toggleOnPressed, 0);

				toggleOff.Visibility = Visibility.Visible;
				toggleOff.Opacity = 1d;
				ChangeZIndex(toggleOff, 1);

				toggleOffPressed.Visibility = Visibility.Visible;
                toggleOffPressed.Opacity = 0d;
                ChangeZIndex(toggleOffPressed, 1);

				statusText.Text = "オフ";
			}
		}

        #endregion

        #region コントロールイベントハンドラ

        /// <summary>
        /// [クリックイベント]患者リスタートボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void patientRestartBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            // Dimming to 0.5 is the marker that the matching Click handler checks before it acts.
            Button button = (Button)sender;
            button.Opacity = 0.5;
        }

        private void patientRestartBtn_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            // The exact compare with 0.5 means a click counts only after MouseEnter has dimmed
            // this button. Resetting to 1 means a second click needs a new MouseEnter.
            if (button.Opacity == 0.5)
            {
                button.Opacity = 1;

                // Switches adminUC to page index 7. The settings and shutdown handlers use the
                // same pattern with indexes 1 and 6.
                adminUC.SelectedIndex = 7;
            }
        }

        /// <summary>
        /// [クリックイベント]設定ツールボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void settingToolBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            Button button = (Button)sender;
            button.Opacity = 0.5;
        }

        private void settingToolBtn_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            if (button.Opacity == 0.5)
            {
                button.Opacity = 1;

                adminUC.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// [クリックイベント]閉じるボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_MouseEnter(object sender, MouseEventArgs e)
        {
            Button button = (Button)sender;
            button.Opacity = 0.5;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            if (button.Opacity == 0.5)
            {
                button.Opacity = 1;

                // Sends the same message ID, 20054, that the completed hidden tap pattern sends.
                CommMessage msg = new CommMessage();
                msg.head.messageID = 20054u;
                owner.sendMsg4MainThread(msg);
            }
        }

        /// <summary>
        /// [クリックイベント]シャットダウンボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void shutdownBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            Button button = (Button)sender;
            button.Opacity = 0.5;
        }

        private void shutdownBtn_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            if (button.Opacity == 0.5)
            {
                button.Opacity = 1;

                adminUC.SelectedIndex = 6;
            }
        }

        /// <summary>
        /// [タッチイベント]左側の隠しタッチポイント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void adminLeft_MouseDown(object sender, MouseEventArgs e)
        {
            e.Handled = true;
            // Clearing the name lets a following MouseLeave count as a tap when no MouseUp came
            // between them.
            PrevMouseUpButtonName = "";
            ReaderLog.Info("Standby_adminLeft_MouseDown");
        }

        private void adminLeft_MouseUp(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            ReaderLog.Info("adminLeft_MouseUp");
            Button button = (Button)sender;
            // Remembering this button lets its MouseLeave, which may follow the MouseUp, skip
            // counting the same tap twice.
            PrevMouseUpButtonName = button.Name;
            // If the timer is not running, the pattern window has passed, so counting starts again
            // from zero.
            if (!PanelTouchTimer.Enabled)
            {
                ReaderLog.Info("5秒経過のためリセット");
                adminPanelTouchCount = 0;
            }
            ReaderLog.Debug(string.Format("adminPanelTouchCount={0}", adminPanelTouchCount));
            // Left taps are valid only as the first or third step (count 0 or 2). Trace: left at 0
            // starts the timer and gives 1, right gives 2, left gives 3, right gives 4. A left tap
            // at count 1 or 3 resets to 0.
            if (adminPanelTouchCount == 0 || adminPanelTouchCount == 2)
            {
                if (adminPanelTouchCount == 0)
                {
                    ReaderLog.Info("イベント起動");
                    // Stop and then Start restarts the interval from this first tap, even if the
                    // timer was already running.
                    PanelTouchTimer.Stop();
                    PanelTouchTimer.Start();
                }
                owner.StartScreenSwitchingTimer();
                adminPanelTouchCount++;
            }
            else
            {
                ReaderLog.Info("隠しボタン押下回数リセット");
                adminPanelTouchCount = 0;
            }
            // Every tap restarts the brightness timer, whether or not it moves the pattern on.
            owner.StartScreenBrightnessChangeTimer();
        }

        private void adminLeft_MouseLeave(object sender, MouseEventArgs e)
        {
            e.Handled = true;

            Button button = (Button)sender;
            // Skips the leave that follows this button's own MouseUp. The rest repeats
            // adminLeft_MouseUp so a drag off the point still counts as one tap.
            if (button.Name.Equals(PrevMouseUpButtonName)) return;

            ReaderLog.Info("adminLeft_MouseUp");
            if (!PanelTouchTimer.Enabled)
            {
                ReaderLog.Info("5秒経過のためリセット");
                adminPanelTouchCount = 0;
            }
            ReaderLog.Debug(string.Format("adminPanelTouchCount={0}", adminPanelTouchCount));
            if (adminPanelTouchCount == 0 || adminPanelTouchCount == 2)
            {
                if (adminPanelTouchCount == 0)
                {
                    ReaderLog.Info("イベント起動");
                    PanelTouchTimer.Stop();
                    PanelTouchTimer.Start();
                }
                owner.StartScreenSwitchingTimer();
                adminPanelTouchCount++;
            }
            else
            {
                ReaderLog.Info("隠しボタン押下回数リセット");
                adminPanelTouchCount = 0;
            }
            owner.StartScreenBrightnessChangeTimer();
        }

        /// <summary>
        /// [タッチイベント]右側の隠しタッチポイント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void adminRight_MouseDown(object sender, MouseEventArgs e)
        {
            e.Handled = true;
            PrevMouseUpButtonName = "";
            ReaderLog.Info("Standby_adminRight_MouseDown");
        }

        private void adminRight_MouseUp(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            ReaderLog.Info("Standby_adminRight_MouseDown");
            Button button = (Button)sender;
            PrevMouseUpButtonName = button.Name;
            if (!PanelTouchTimer.Enabled)
            {
                ReaderLog.Info("5秒経過のためリセット");
                adminPanelTouchCount = 0;
            }
            ReaderLog.Debug(string.Format("adminPanelTouchCount={0}", adminPanelTouchCount));
            // Right taps are valid only as the second or fourth step (count 1 or 3). Reaching 4
            // completes the pattern; any other count resets to 0.
            if (adminPanelTouchCount == 1 || adminPanelTouchCount == 3)
            {
                adminPanelTouchCount++;
                if (adminPanelTouchCount == 4)
                {
                    ReaderLog.Info("管理画面表示");

                    CommMessage msg = new CommMessage();
                    msg.head.messageID = 20054u;
                    owner.sendMsg4MainThread(msg);
                    // Resetting the count and stopping the timer after sending means the next
                    // pattern must begin again with a left tap.
                    adminPanelTouchCount = 0;

                    PanelTouchTimer.Stop();
                }
            }
            else
            {
                ReaderLog.Info("隠しボタン押下回数リセット");
                adminPanelTouchCount = 0;
            }
            owner.StartScreenBrightnessChangeTimer();
        }

        private void adminRight_MouseLeave(object sender, MouseEventArgs e)
        {
            e.Handled = true;

            Button button = (Button)sender;
            // Same double-count guard as on the left point. The counting below repeats
            // adminRight_MouseUp.
            if (button.Name.Equals(PrevMouseUpButtonName)) return;

            ReaderLog.Info("Standby_adminRight_MouseDown");
            if (!PanelTouchTimer.Enabled)
            {
                ReaderLog.Info("5秒経過のためリセット");
                adminPanelTouchCount = 0;
            }
            ReaderLog.Debug(string.Format("adminPanelTouchCount={0}", adminPanelTouchCount));
            if (adminPanelTouchCount == 1 || adminPanelTouchCount == 3)
            {
                adminPanelTouchCount++;
                if (adminPanelTouchCount == 4)
                {
                    ReaderLog.Info("管理画面表示");

                    CommMessage msg = new CommMessage();
                    msg.head.messageID = 20054u;
                    owner.sendMsg4MainThread(msg);
                    adminPanelTouchCount = 0;

                    PanelTouchTimer.Stop();
                }
            }
            else
            {
                ReaderLog.Info("隠しボタン押下回数リセット");
                adminPanelTouchCount = 0;
            }
            owner.StartScreenBrightnessChangeTimer();
        }

        /// <summary>
        /// [クリックイベント]Standbyエリア
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StandbyArea_MouseUp(object sender, RoutedEventArgs e)
        {
            // The brightness timer is restarted before the low-brightness check runs.
            owner.StartScreenBrightnessChangeTimer();
            owner.CheckScreenBrightnessLow();
        }

        internal void StandbyBrightnessChange()
        {
            // While the owner reports low brightness, standbyButton is shown at Z index 0.
            // Otherwise it is hidden and pushed to -1 behind the other content.
            if (owner.ScreenBrightnessLow)
            {
                standbyButton.Visibility = Visibility.Visible;
                ChangeZIndex(standbyButton, 0);
            }
            else
            {
                standbyButton.Visibility = Visibility.Hidden;
                ChangeZIndex(standbyButton, -1);
            }
        }

        private void StartIndicatorBlinkingTimer()
        {
            // Stopping first makes Start restart the full interval instead of keeping the running
            // one.
            IndicatorBlinkingTimer.Stop();
            ReaderLog.Info("IndicatorBlinkingTimer Stop");
            IndicatorBlinkingTimer.Start();
            ReaderLog.Info("IndicatorBlinkingTimer Start");
        }
        public void StopIndicatorBlinkingTimer()
        {
            IndicatorBlinkingTimer.Stop();
            ReaderLog.Info("IndicatorBlinkingTimer Stop");
            // Leaves the indicator lit in the idle color after blinking stops. Setting
            // isIndicatorLightingFlg to true means a later blink cycle starts by turning it off.
            HardwareDriver.HardwareDriver.Instance.SetRearIndicator(
                Configure.DEF_BACKLIGHT_IDLE_B,
                Configure.DEF_BACKLIGHT_IDLE_G,
                Configure.DEF_BACKLIGHT_IDLE_R);
            HardwareDriver.HardwareDriver.Instance.WDTReset();
            isIndicatorLightingFlg = true;
        }

        /// <summary>
        /// Runs on a System.Timers callback. Each tick resets the watchdog and flips the indicator
        /// between off (0, 0, 0) and the idle color, using isIndicatorLightingFlg to know the
        /// current state.
        /// </summary>
        void IndicatorBlinking_Timer(object sender, ElapsedEventArgs e)
        {
            ReaderLog.Info("IndicatorBlinkingTimer TimeOut");
            HardwareDriver.HardwareDriver.Instance.WDTReset();
            if (isIndicatorLightingFlg)
            {
                HardwareDriver.HardwareDriver.Instance.SetRearIndicator(
                    0, 0, 0);
                isIndicatorLightingFlg = false;
            }
            else
            {
                HardwareDriver.HardwareDriver.Instance.SetRearIndicator(
                    Configure.DEF_BACKLIGHT_IDLE_B,
                    Configure.DEF_BACKLIGHT_IDLE_G,
                    Configure.DEF_BACKLIGHT_IDLE_R);
                isIndicatorLightingFlg = true;
            }
        }

        void TenKeyInputLimitTimer_Timeout(object sender, ElapsedEventArgs e)
        {
            ReaderLog.Info("TenkeyInputTimer TimeOut");

            // A System.Timers Elapsed event is not raised on the UI thread by default, so access
            // to tab, its template and its controls is passed to the window's Dispatcher.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Releases the key for the current tab page and tenkey type, then lowers the
                // template's MaskButton to Z index -1.
                this.SerialKeyReleased(tab.SelectedIndex, this.mInputTenkeyType);
                ChangeZIndex(
                (Button)tab.Template.FindName("MaskButton", tab),
                -1);
            }
            ));
        }

        /// <summary>
        /// WPFLibraryMonitoringTimer_Timeout
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void WPFLibraryMonitoringTimer_Timeout(object sender, ElapsedEventArgs e)
        {
            // Logs only when the library's LastErrorCode differs from the last value seen, so
            // repeated ticks with the same code write nothing.
            if (mLastErrorCode != FormCaptureToSPMonitorLib.LastErrorCode)
            {
                mLastErrorCode = FormCaptureToSPMonitorLib.LastErrorCode;
                ReaderLog.WpfLibraryInfo(string.Format("WPFLibrary LastErrorCode={0}", mLastErrorCode));
            }
        }
        #endregion

    }
}
