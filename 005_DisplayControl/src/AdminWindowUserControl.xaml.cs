/*
 * Drives the administrator settings screen of a tabbed WPF control. Hub buttons switch between
 * tabs. On each settings tab, radio buttons stage a pending value in a tmp field. OK writes that
 * value to the static Configure settings, and for volume and brightness also pushes it to the
 * sound controller or the hardware driver. Cancel, or entering the tab again, reloads the radios
 * from Configure. A four-digit keypad either stores a new encrypted PIN or checks an entered PIN
 * against the stored one. Shutdown, restart and failed volume or brightness changes are sent as
 * messages to the main thread through the DisplayThread set via Owner. Most buttons act on Click
 * only after a MouseEnter has armed them, either by halving their opacity or by setting a shared
 * flag.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DisplayControl;
using EvdeLio;
using HardwareDriver;
namespace DisplayControl
{
    /// <summary>
    /// AdminWindowUserControl.xaml の相互作用ロジック
    /// </summary>
    public partial class AdminWindowUserControl : UserControl
    {
        /// <summary>
        /// Bindable selected-page index, registered with a default of 0 and read and written
        /// through the SelectedIndex wrapper.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register(nameof(SelectedIndex), typeof(int), typeof(AdminWindowUserControl), new PropertyMetadata(0));
        /// <summary>
        /// Bindable content object, registered with a default of null and exposed through the
        /// Tab1Content wrapper.
        /// </summary>
        public static readonly DependencyProperty Tab1ContentProperty =
            DependencyProperty.Register(nameof(Tab1Content), typeof(object), typeof(AdminWindowUserControl), new PropertyMetadata(null));

        /// <summary>
        /// Tab that the close button, both "No" buttons on shutdown and restart, and a successful
        /// PIN check return to. It is a plain constant rather than a TAB_INDEX member.
        /// </summary>
        private const int MAIN_TAB_INDEX = 0;

        /// <summary>
        /// Receives the speaker and display error messages, power-off, reboot and the
        /// PIN-authentication cancel message through sendMsg4MainThread. It is assigned only
        /// through the Owner setter, so Owner must be set before any of those buttons is pressed.
        /// </summary>
        private DisplayThread owner;                                 // display制御スレッド(管理者操作画面返却・データ要求用)
        /// <summary>
        /// Write-only; the control never hands the thread back to callers.
        /// </summary>
        public DisplayThread Owner
        {
            set { owner = value; }
        }
        /// <summary>
        /// Digits typed so far. The PIN-setting keypad and the PIN-authentication keypad share this
        /// field. Each path clears it on cancel or right after the fourth digit, so it never holds
        /// more than four characters.
        /// </summary>
        private String pinInput = "";                       // 入力されたPIN番号
        private readonly Random rand = new Random();

        // サウンド制御
        private SoundController soundController;

        // 管理者操作画面に表示する設定情報
        private int tmpVoiceGuideVolume;                    // 音声案内音量
        /// <summary>
        /// The tmp fields hold the value staged on each settings tab. They are copied from
        /// Configure when that tab's radios are initialised, changed by radio clicks, and written
        /// back to Configure only by that tab's OK button.
        /// </summary>
        private int tmpStaffCallVolume;                     // 職員呼出音量
        private int tmpBrightness;                          // 輝度情報
        /// <summary>
        /// Read from Configure once, in SetInitValue. It picks between the two brightness tables
        /// used by GetBrightnessValue, GetBrightnessLevel and ApplyBrightnessLabels.
        /// </summary>
        private String tmpBoardType;                        // ボード情報
        private int tmpRestoration;                         // 再起動情報
        private int tmpRandomize;                           // ランダム化情報
        /// <summary>
        /// Shared by every radio button on every tab. Any radio's MouseEnter sets it, and the next
        /// radio Click that finds it set applies its choice and clears it. A Click with no
        /// MouseEnter since the last accepted Click is ignored.
        /// </summary>
        private bool PrevButtonPressedFlg;                  // ボタン画面遷移フラグ

        public AdminWindowUserControl()
        {
            // Must run first so that the named XAML elements such as tab, InfoLbl and the radio
            // buttons exist before anything below touches them.
            this.InitializeComponent();

            // Loads tmpBoardType and hides the PIN messages; the radio buttons are not filled here
            // but in the Loaded handler.
            SetInitValue();
            this.Loaded += this.AdminWindowUserControl_Loaded;
            this.tab.TabIndex = 0;
            // Must come after SetInitValue, because the label set depends on tmpBoardType, which
            // is still null before that call.
            ApplyBrightnessLabels();
        }

        /// <summary>
        /// 初期処理
        /// </summary>
        private void SetInitValue()
        {
            ReaderLog.Debug("AdminWindowUserControl SetInitValue");

            // Logs the starting Configure values of all five admin settings for diagnosis; nothing
            // here changes them.
            ReaderLog.Debug($"初期値 音声案内音量={Configure.DEF_SOUND_VOLUME_GUIDE}, " +
                            $"呼出音音量={Configure.DEF_SOUND_VOLUME_CALL_STAFF}, " +
                            $"輝度={Configure.DEF_SCREEN_BRIGHTNESS_LEVEL}, " +
                            $"PINランダム化設定={Configure.DEF_PIN_RANDOMIZE_FLAG}, " +
                            $"再起動設定={Configure.DEF_SELF_REBOOT_ALLOW_FLG}"
                            );
            // Both PIN messages start hidden. InfoLbl is shown after a new PIN is stored, and
            // ErrorLbl after a rejected authentication.
            this.InfoLbl.Visibility = Visibility.Hidden;
            this.ErrorLbl.Visibility = Visibility.Hidden;
            tmpBoardType = Configure.DEF_HW_BOARDTYPE;
        }

        private void AdminWindowUserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ReaderLog.Debug("AdminWindowUserControl_Loaded");
            // Runs on every Loaded event. Each time the control enters the visual tree, all radio
            // groups are resynced to Configure and the PIN-authentication button is enabled again.
            SetVoiceGuideVolumeRadio();     // 音声案内音量ラジオボタン初期化処理
            SetCallStaffVolumeRadio();      // 職員呼出音量ラジオボタン初期化処理
            SetBrightnessRadio();           // 輝度設定ラジオボタン初期化処理
            SetTenKeyRandomizeRadio();      // テンキーランダム配置設定ラジオボタン初期化処理
            SetRestorationRadio();          // 再起動設定ラジオボタン初期化処理
            PINAuthBtnSetting(0);           // PIN入力の認証ボタンの有効化設定
        }

        /// <summary>
        /// 選択タブの設定プロパティ
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)this.GetValue(SelectedIndexProperty); }
            set { this.SetValue(SelectedIndexProperty, value); }
        }

        public object Tab1Content
        {
            get { return this.GetValue(Tab1ContentProperty); }
            set { this.SetValue(Tab1ContentProperty, value); }
        }

        //プロパティ
        public Label LblProcessMode
        {
            get { return this.lblProcessMode; }
            set { this.lblProcessMode.Content = value; }

        }
        /// <summary>
        /// Getters return the live XAML elements, so a caller changes what is displayed by setting
        /// properties such as Content on the returned label.
        /// </summary>
        public Label LblMainStatus
        {
            get { return this.lblMainStatus; }
            set { this.lblMainStatus = value; }
        }

        public Label LblFaceReify
        {
            get { return this.lblFaceReify; }
            set { this.lblFaceReify = value; }
        }

        public Label LblFANStatus
        {
            get { return this.lblFANStatus; }
            set { this.lblFANStatus = value; }
        }

        public Label LblAppVer
        {
            get { return this.lblAppVer; }
            set { this.lblAppVer = value; }
        }
        public TextBlock LblMessageAreaText
        {
            get { return this.lblMessageAreaText; }
            set { this.lblMessageAreaText = value; }
        }

        public Label LblDeviceName
        {
            get { return this.lblDeviceName; }
            set { this.lblDeviceName = value; }
        }

        public Label LblErrorDetailMessageArea
        {
            get { return this.lblErrorDetailMessageArea; }
            set { this.lblErrorDetailMessageArea = value; }
        }

        public Label LblErrorCodeArea
        {
            get { return this.lblErrorCodeArea; }
            set { this.lblErrorCodeArea = value; }
        }

        // 音量設定画面
        private void settingVolGBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            // Arms the button by halving its opacity. The matching Click handler acts only when it
            // finds exactly 0.5.
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void settingVolGBtn_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            // Opacity doubles as an armed flag. The action runs only after a MouseEnter, and
            // restoring 1.0 disarms the button, so a second Click without the pointer entering
            // again does nothing.
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;

                // Changing the tab raises tab_SelectionChanged, which reloads both volume radio
                // groups from Configure before the page is used.
                this.tab.SelectedIndex = (int)CommConst.TAB_INDEX.VOLUME;
            }
        }

        // テンキーランダム配置設定画面
        private void settingTenKeyBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void settingTenKeyBtn_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;

                // Entering this tab makes tab_SelectionChanged reset the randomisation radios from
                // Configure.
                this.tab.SelectedIndex = (int)CommConst.TAB_INDEX.TENKEY;
            }
        }

        // PIN番号設定画面
        private void settingPINCodeBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void settingPINCodeBtn_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;
                // The PIN-setting tab gets no reload in tab_SelectionChanged; it shows whatever
                // pinInput already holds.
                this.tab.SelectedIndex = (int)CommConst.TAB_INDEX.PINSET;
            }
        }

        // 輝度設定画面
        private void settingBrightnessBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void settingBrightnessBtn_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;

                // Entering this tab reloads the brightness radios from Configure through
                // tab_SelectionChanged.
                this.tab.SelectedIndex = (int)CommConst.TAB_INDEX.BRIGHTNESS;
            }
        }

        // 再起動設定画面
        private void settingRestorationBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void settingRestorationBtn_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;

                // Entering this tab reloads the reboot-setting radios from Configure through
                // tab_SelectionChanged.
                this.tab.SelectedIndex = (int)CommConst.TAB_INDEX.RESTORATION;
            }
        }

        // 管理者操作画面を閉じる処理
        private void settingCloseBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void settingCloseBtn_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;

                // Closes the settings hub by returning to the main tab. No staged value is saved
                // here.
                this.tab.SelectedIndex = MAIN_TAB_INDEX;
            }
        }

        /*
         *  テンキーランダム配置の設定選択
         */
        private void rbRandomize_MouseEnter(object sender, MouseEventArgs e)
        {
            // Arms the shared radio flag; see PrevButtonPressedFlg for the rule.
            this.PrevButtonPressedFlg = true;
        }
        private void rbRandomize_Click(object sender, RoutedEventArgs e)
        {
            if(this.PrevButtonPressedFlg)
            {
                this.PrevButtonPressedFlg = false;
                // IsChecked is set explicitly so the radio matches the staged value. tmpRandomize
                // is persisted only when the tab's OK button is pressed.
                this.rbRandomize.IsChecked = true;
                tmpRandomize = (int)PIN_RANDOMIZE.RANDOMIZE;
            }
        }
        private void rbNotRandomize_MouseEnter(object sender, MouseEventArgs e)
        {
            this.PrevButtonPressedFlg = true;
        }
        private void rbNotRandomize_Click(object sender, RoutedEventArgs e)
        {
            if(this.PrevButtonPressedFlg)
            {
                this.PrevButtonPressedFlg = false;
                this.rbNotRandomize.IsChecked = true;
                // Value 0 of PIN_RANDOMIZE is staged; the number itself is later stored in
                // Configure.
                tmpRandomize = (int)PIN_RANDOMIZE.NOT_RANDOMIZE;
            }
        }

        /*
         *  テンキーランダム化設定画面ボタン押下
         */
        private void tenKeyRandomizeBtnCancel_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void tenKeyRandomizeBtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;

                // ランダム化ラジオボタンを反映前の状態に戻す
                SetTenKeyRandomizeRadio();

                // Because SetTenKeyRandomizeRadio just overwrote tmpRandomize from Configure, a
                // later OK on this tab without a new radio click saves the unchanged setting.
                this.tab.SelectedIndex = (int)CommConst.TAB_INDEX.SETTING;
            }
        }
        private void tenKeyRandomizeBtnOK_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void tenKeyRandomizeBtnOK_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;

                // テンキーランダム配置設定を反映
                Configure.DEF_PIN_RANDOMIZE_FLAG = tmpRandomize;

                // Only Configure is updated here. No message goes to the main thread for this
                // setting.
                this.tab.SelectedIndex = (int)CommConst.TAB_INDEX.SETTING;
            }
        }

        // テンキーランダム化設定ラジオボタン初期化処理
        private void SetTenKeyRandomizeRadio()
        {
            try
            {

                int readValue = Configure.DEF_PIN_RANDOMIZE_FLAG;
                // The pending value starts as the raw stored flag. In the fallback case below it
                // keeps that raw value even though "not randomize" is checked, until a radio is
                // clicked.
                this.tmpRandomize = readValue;
                switch(readValue)
                {
                    case (int)PIN_RANDOMIZE.NOT_RANDOMIZE:
                        this.rbNotRandomize.IsChecked = true;
                        break;
                    case (int)PIN_RANDOMIZE.RANDOMIZE:
                        this.rbRandomize.IsChecked = true;
                        break;
                    default:
                        // Any stored value other than 0 or 1 is logged and shown as "not
                        // randomize".
                        ReaderLog.Warn($"テンキーランダム化設定値が想定外のため初期値を設定します。" +
                                               $"randomize={readValue}");
                        this.rbNotRandomize.IsChecked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                // A failure is shown to the operator in a dialog instead of escaping from the
                // Loaded or tab-change handler that called this.
                MessageBox.Show("テンキーのランダム配置設定の反映に失敗しました。\n" + ex.Message, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // 音声案内ボリューム設定
        private void rbVoiceGuideMax_MouseEnter(object sender, MouseEventArgs e)
        {
            this.PrevButtonPressedFlg = true;
        }
        private void rbVoiceGuideMax_Click(object sender, RoutedEventArgs e)
        {
            if(this.PrevButtonPressedFlg)
            {
                this.PrevButtonPressedFlg = false;
                this.rbVoiceGuideMax.IsChecked = true;
                // A radio stores the configured guide volume for its level, not the enum number.
                // So tmpVoiceGuideVolume takes its value from Configure's guide table.
                tmpVoiceGuideVolume = VolumeLevelToGuideValue(VOLUME.MAX);
            }
        }
        private void rbVoiceGuideHigh_MouseEnter(object sender, MouseEventArgs e)
        {
            this.PrevButtonPressedFlg = true;
        }
        private void rbVoiceGuideHigh_Click(object sender, RoutedEventArgs e)
        {
            if (this.PrevButtonPressedFlg)
            {
                this.PrevButtonPressedFlg = false;
                this.rbVoiceGuideHigh.IsChecked = true;
                tmpVoiceGuideVolume = VolumeLevelToGuideValue(VOLUME.HIGH);
            }
        }
        private void rbVoiceGuideMiddle_MouseEnter(object sender, MouseEventArgs e)
        {
            this.PrevButtonPressedFlg = true;
        }
        private void rbVoiceGuideMiddle_Click(object sender, RoutedEventArgs e)
        {
            if(this.PrevButtonPressedFlg)
            {
                this.PrevButtonPressedFlg = false;
                this.rbVoiceGuideMiddle.IsChecked = true;
                tmpVoiceGuideVolume = VolumeLevelToGuideValue(VOLUME.MIDDLE);
            }
        }
        private void rbVoiceGuideLow_MouseEnter(object sender, MouseEventArgs e)
        {
            this.PrevButtonPressedFlg = true;
        }
        private void rbVoiceGuideLow_Click(object sender, RoutedEventArgs e)
        {
            if (this.PrevButtonPressedFlg)
            {
                this.PrevButtonPressedFlg = false;
                this.rbVoiceGuideLow.IsChecked = true;
                tmpVoiceGuideVolume = VolumeLevelToGuideValue(VOLUME.LOW);
            }
        }
        private void rbVoiceGuideMute_MouseEnter(object sender, MouseEventArgs e)
        {
            this.PrevButtonPressedFlg = true;
        }
        private void rbVoiceGuideMute_Click(object sender, RoutedEventArgs e)
        {
            if (this.PrevButtonPressedFlg)
            {
                this.PrevButtonPressedFlg = false;
                this.rbVoiceGuideMute.IsChecked = true;
                tmpVoiceGuideVolume = VolumeLevelToGuideValue(VOLUME.MUTE);
            }
        }

        //  音声案内ボリュームラジオボタン初期化処理
        private void SetVoiceGuideVolumeRadio()
        {
            try
            {

                int readValue = Configure.DEF_SOUND_VOLUME_GUIDE;
                this.tmpVoiceGuideVolume = readValue;
                // The stored volume need not equal any table entry. GuideValueToVolumeLevel snaps
                // it to the nearest level for display, while tmpVoiceGuideVolume keeps the raw
                // number until a radio is clicked.
                switch (GuideValueToVolumeLevel(readValue))
                {
                    case VOLUME.MAX:
                        this.rbVoiceGuideMax.IsChecked = true;
                        break;
                    case VOLUME.HIGH:
                        this.rbVoiceGuideHigh.IsChecked = true;
                        break;
                    case VOLUME.MIDDLE:
                        this.rbVoiceGuideMiddle.IsChecked = true;
                        break;
                    case VOLUME.LOW:
                        this.rbVoiceGuideLow.IsChecked = true;
                        break;
                    case VOLUME.MUTE:
                        this.rbVoiceGuideMute.IsChecked = true;
                        break;
                    default:
                        ReaderLog.Warn($"音声案内の音量設定値が想定外のため初期値を設定します。" +
                        $"[{tmpVoiceGuideVolume}] -> [{VolumeLevelToGuideValue(VOLUME.MIDDLE)}]");
                        this.rbVoiceGuideMiddle.IsChecked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("音量設定の反映に失敗しました。\n" + ex.Message, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // 呼出音ボリューム設定
        private void rbCallStaffVolMax_MouseEnter(object sender, MouseEventArgs e)
        {
            this.PrevButtonPressedFlg = true;
        }
        private void rbCallStaffVolMax_Click(object sender, RoutedEventArgs e)
        {
            if(this.PrevButtonPressedFlg)
            {
                this.PrevButtonPressedFlg = false;
                this.rbCallStaffVolMax.IsChecked = true;
                // Staff-call volume uses its own table in Configure, separate from the guide
                // table, although both use the same VOLUME levels.
                tmpStaffCallVolume = VolumeLevelToCallStaffValue(VOLUME.MAX);
            }
        }
        private void rbCallStaffVolHigh_MouseEnter(object sender, MouseEventArgs e)
        {
            this.PrevButtonPressedFlg = true;
        }
        private void rbCallStaffVolHigh_Click(object sender, RoutedEventArgs e)
        {
            if (this.PrevButtonPressedFlg)
            {
                this.PrevButtonPressedFlg = false;
                this.rbCallStaffVolHigh.IsChecked = true;
                tmpStaffCallVolume = VolumeLevelToCallStaffValue(VOLUME.HIGH);
            }
        }
        private void rbCallStaffVolMiddle_MouseEnter(object sender, MouseEventArgs e)
        {
            this.PrevButtonPressedFlg = true;
        }
        private void rbCallStaffVolMiddle_Click(object sender, RoutedEventArgs e)
        {
            if(this.PrevButtonPressedFlg)
            {
                this.PrevButtonPressedFlg = false;
                this.rbCallStaffVolMiddle.IsChecked = true;
                tmpStaffCallVolume = VolumeLevelToCallStaffValue(VOLUME.MIDDLE);
            }
        }
        private void rbCallStaffVolLow_MouseEnter(object sender, MouseEventArgs e)
        {
            this.PrevButtonPressedFlg = true;
        }
        private void rbCallStaffVolLow_Click(object sender, RoutedEventArgs e)
        {
            if (this.PrevButtonPressedFlg)
            {
                this.PrevButtonPressedFlg = false;
                this.rbCallStaffVolLow.IsChecked = true;
                tmpStaffCallVolume = VolumeLevelToCallStaffValue(VOLUME.LOW);
            }
        }
        private void rbCallStaffVolMute_MouseEnter(object sender, MouseEventArgs e)
        {
            this.PrevButtonPressedFlg = true;
        }
        private void rbCallStaffVolMute_Click(object sender, RoutedEventArgs e)
        {
            if (this.PrevButtonPressedFlg)
            {
                this.PrevButtonPressedFlg = false;
                this.rbCallStaffVolMute.IsChecked = true;
                tmpStaffCallVolume = VolumeLevelToCallStaffValue(VOLUME.MUTE);
            }
        }

        // 通知音ラジオボタン初期化処理
        private void SetCallStaffVolumeRadio()
        {
            try
            {
                int readValue = Configure.DEF_SOUND_VOLUME_CALL_STAFF;
                this.tmpStaffCallVolume = readValue;
                // Same nearest-level mapping as the guide volume, but against the staff-call
                // table.
                switch (CallStaffValueToVolumeLevel(readValue))
                {
                    case VOLUME.MAX:
                        this.rbCallStaffVolMax.IsChecked = true;
                        break;
                    case VOLUME.HIGH:
                        this.rbCallStaffVolHigh.IsChecked = true;
                        break;
                    case VOLUME.MIDDLE:
                        this.rbCallStaffVolMiddle.IsChecked = true;
                        break;
                    case VOLUME.LOW:
                        this.rbCallStaffVolLow.IsChecked = true;
                        break;
                    case VOLUME.MUTE:
                        this.rbCallStaffVolMute.IsChecked = true;
                        break;
                    default:
                        ReaderLog.Warn($"職員呼び出しの音量設定値が想定外のため初期値を設定します。" +
                        $"[{tmpStaffCallVolume}] -> [{VolumeLevelToCallStaffValue(VOLUME.MIDDLE)}]");
                        this.rbCallStaffVolMiddle.IsChecked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("音量設定の反映に失敗しました。\n" + ex.Message, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 音量設定画面ボタン押下
        /// </summary>
        private void volBtnCancel_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void volBtnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;

                // ラジオボタンを反映前の状態に戻す
                SetCallStaffVolumeRadio();
                // Both groups are reset because this tab shows the two volumes together and one OK
                // applies both.
                SetVoiceGuideVolumeRadio();

                this.tab.SelectedIndex = (int)CommConst.TAB_INDEX.SETTING;
            }
        }
        private void volBtnOK_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void volBtnOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;

                // 選択されている音量設定を有効にする
                int ret = soundController.setVolumeByType("Guidance", tmpVoiceGuideVolume);
                // Both volumes are sent even when the first call fails. A negative return from
                // either call counts as failure.
                int ret_CallStaff = soundController.setVolumeByType("CallStaff", tmpStaffCallVolume);
                // One speaker-error message covers a failure of either call or both. It reaches
                // the main thread through owner, which must already be set.
                if (ret < 0 || ret_CallStaff < 0)
                {
                    // システム制御への通知
                    CommMessage msg = new CommMessage();
                    msgErrorMsgReq msgBody = new msgErrorMsgReq();
                    msgBody.threadID = CommConst.ThreadID.DISPLAY_THREAD;
                    msgBody.errorCode = CommConst.DEF_ERROR_CODE.SPEAKER_ERROR;
                    msgBody.errorType = CommConst.DEF_ERROR_TYPE.NONE;
                    msgBody.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907;
                    msgBody.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.AP;
                    msgBody.errorBranchNo = "005";
                    msg.setMsgBody(msgBody);
                    owner.sendMsg4MainThread(msg);
                }

                // 設定を保存
                Configure.DEF_SOUND_VOLUME_GUIDE = tmpVoiceGuideVolume;
                // The staged volumes are saved even when a setVolumeByType call failed above, so
                // Configure can hold a value the sound controller did not accept.
                Configure.DEF_SOUND_VOLUME_CALL_STAFF = tmpStaffCallVolume;

                this.tab.SelectedIndex = (int)CommConst.TAB_INDEX.SETTING;
            }
        }

        private void rbBrightnessMax_MouseEnter(object sender, MouseEventArgs e)
        {
            this.PrevButtonPressedFlg = true;
        }
        private void rbBrightnessMax_Click(object sender, RoutedEventArgs e)
        {
            if(this.PrevButtonPressedFlg) 
            {
                this.PrevButtonPressedFlg = false;
                this.rbBrightnessMax.IsChecked = true;
                // GetBrightnessValue turns the level into a percentage that depends on the board.
                // For example, HIGH gives 75 on ES1 and 80 on any other board.
                tmpBrightness = GetBrightnessValue(BRIGHTNESS.MAX);
            }
        }
        private void rbBrightnessHigh_MouseEnter(object sender, MouseEventArgs e)
        {
            this.PrevButtonPressedFlg = true;
        }
        private void rbBrightnessHigh_Click(object sender, RoutedEventArgs e)
        {
            if (this.PrevButtonPressedFlg)
            {
                this.PrevButtonPressedFlg = false;
                this.rbBrightnessHigh.IsChecked = true;
                tmpBrightness = GetBrightnessValue(BRIGHTNESS.HIGH);
            }
        }
        private void rbBrightnessMiddle_MouseEnter(object sender, MouseEventArgs e)
        {
            this.PrevButtonPressedFlg = true;
        }
        private void rbBrightnessMiddle_Click(object sender, RoutedEventArgs e)
        {
            if(this.PrevButtonPressedFlg)
            {
                this.PrevButtonPressedFlg = false;
                this.rbBrightnessMiddle.IsChecked = true;
                tmpBrightness = GetBrightnessValue(BRIGHTNESS.MIDDLE);
            }
        }

        private void brightnessBtnCancel_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void brightnessBtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;

                // ラジオボタンを反映前の状態に戻す
                SetBrightnessRadio();

                this.tab.SelectedIndex = (int)CommConst.TAB_INDEX.SETTING;
            }
        }
        private void brightnessBtnOK_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void brightnessBtnOK_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;
                // 輝度設定値をハードウェアドライバに送信
                bool brightnessFlg = HardwareDriver.HardwareDriver.Instance.SetScreenBrightness(tmpBrightness);
                // A false return from the driver's singleton counts as failure and is reported to
                // the main thread as a display error.
                if (!brightnessFlg)
                {
                    // システム制御への通知
                    CommMessage msg = new CommMessage();
                    msgErrorMsgReq msgBody = new msgErrorMsgReq();
                    msgBody.threadID = CommConst.ThreadID.DISPLAY_THREAD;
                    msgBody.errorCode = CommConst.DEF_ERROR_CODE.DISPLAY_ERROR;
                    msgBody.errorType = CommConst.DEF_ERROR_TYPE.NONE;
                    msgBody.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODE103;
                    msgBody.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.AP;
                    msgBody.errorBranchNo = "005";
                    msg.setMsgBody(msgBody);
                    owner.sendMsg4MainThread(msg);
                }
                // As with volume, the level is saved to Configure whether or not the driver call
                // succeeded.
                Configure.DEF_SCREEN_BRIGHTNESS_LEVEL = tmpBrightness;

                this.tab.SelectedIndex = (int)CommConst.TAB_INDEX.SETTING;
            }
        }

        // 輝度設定ラジオボタン初期化処理
        private void SetBrightnessRadio()
        {
            try
            {
                int readValue = Configure.DEF_SCREEN_BRIGHTNESS_LEVEL;
                this.tmpBrightness = readValue;
                // The stored percentage is mapped to a radio by exact table match first and by
                // thresholds otherwise, so an off-table value still selects a radio.
                switch (GetBrightnessLevel(readValue))
                {
                    case BRIGHTNESS.MAX:
                        this.rbBrightnessMax.IsChecked = true;
                        break;
                    case BRIGHTNESS.HIGH:
                        this.rbBrightnessHigh.IsChecked = true;
                        break;
                    case BRIGHTNESS.MIDDLE:
                        this.rbBrightnessMiddle.IsChecked = true;
                        break;
                    default:
                        ReaderLog.Warn($"輝度設定値が想定外のため初期値を設定します。" +
                                       $"brightness={readValue}");
                        this.rbBrightnessMiddle.IsChecked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("輝度設定の反映に失敗しました。\n" + ex.Message, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /*
         *  再起動設定画面ボタン押下
         */
        private void rbNotRestoration_MouseEnter(object sender, MouseEventArgs e)
        {
            this.PrevButtonPressedFlg = true;
        }
        private void rbNotRestoration_Click(object sender, RoutedEventArgs e)
        {
            if(this.PrevButtonPressedFlg)
            {
                this.PrevButtonPressedFlg = false;
                this.rbNotRestoration.IsChecked = true;
                // The staged value is the REBOOT_SETTING number itself, and restorationBtnOK_Click
                // copies it straight into Configure.
                tmpRestoration = (int)REBOOT_SETTING.DO_NOT_REBOOT;
            }

        }
        private void rbRestoration_MouseEnter(object sender, MouseEventArgs e)
        {
            this.PrevButtonPressedFlg = true;
        }
        private void rbRestoration_Click(object sender, RoutedEventArgs e)
        {
            if(this.PrevButtonPressedFlg)
            {
                this.PrevButtonPressedFlg = false;
                this.rbRestoration.IsChecked = true;
                tmpRestoration = (int)REBOOT_SETTING.READER_REBOOT;
            }
        }
        private void restorationBtnCancel_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void restorationBtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;

                // ラジオボタンを反映前の状態に戻す
                SetRestorationRadio();

                this.tab.SelectedIndex = (int)CommConst.TAB_INDEX.SETTING;
            }
        }
        private void restorationBtnOK_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void restorationBtnOK_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;

                // 再起動設定を反映
                Configure.DEF_SELF_REBOOT_ALLOW_FLG = tmpRestoration;

                this.tab.SelectedIndex = (int)CommConst.TAB_INDEX.SETTING;
            }
        }

        // 再起動設定ラジオボタン初期化処理
        private void SetRestorationRadio()
        {
            try
            {
                int readValue = Configure.DEF_SELF_REBOOT_ALLOW_FLG;
                this.tmpRestoration = readValue;
                // tmpRestoration was just set from readValue, so this switches on the stored
                // value. Anything other than 0 or 1 is logged and shown as "do not reboot".
                switch (tmpRestoration)
                {
                    case (int)REBOOT_SETTING.DO_NOT_REBOOT:
                        this.rbNotRestoration.IsChecked = true;
                        break;
                    case (int)REBOOT_SETTING.READER_REBOOT:
                        this.rbRestoration.IsChecked = true;
                        break;
                    default:
                        ReaderLog.Warn($"再起動設定値が想定外のため初期値を設定します。" +
                                       $"restoration={readValue}");
                        this.rbNotRestoration.IsChecked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("再起動設定の反映に失敗しました。\n" + ex.Message, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // シャットダウン実行
        private void shutdownBtnYes_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void shutdownBtnYes_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;

                CommMessage msg = new CommMessage();
                // Only a message ID is set, with no body, and the tab is not changed here.
                msg.setMsgHead(CommMessage.DEF_MSGID_READER_POWER_OFF);
                owner.sendMsg4MainThread(msg);
            }
        }
        private void shutdownBtnNo_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void shutdownBtnNo_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;

                this.tab.SelectedIndex = MAIN_TAB_INDEX;
            }
        }

        // 再起動実行
        private void restartBtnYes_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void restartBtnYes_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;

                CommMessage msg = new CommMessage();
                // Same pattern as shutdown: a head-only reboot request goes to the main thread
                // through owner, and the tab stays as it is.
                msg.setMsgHead(CommMessage.DEF_MSGID_READER_REBOOT);
                owner.sendMsg4MainThread(msg);
            }
        }
        private void restartBtnNo_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void restartBtnNo_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;

                this.tab.SelectedIndex = MAIN_TAB_INDEX;
            }
        }

        /*
         *  PIN番号設定
         */

        // PIN番号の照合
        private int ComparePIN(String inputPin)
        {
            // 保存されているPIN番号を取得
            var savedPinCode = Configure.DEF_STAFF_SCREEN_CREDENTIALS;
            // Returns 0 for accepted and 1 for rejected. When no PIN is stored, any four digits
            // are accepted and a warning is logged.
            if (String.IsNullOrEmpty(savedPinCode))
            {
                ReaderLog.Warn("【注意】管理者用PIN番号が設定されていません。");
                return 0;
            }

            // 保存されているPIN番号を復号
            String decryptedPinCode;
            try
            {
                // The stored value is the string encrypted by NunberButton_Click. A decryption
                // exception is logged with its stack trace and treated as a rejection.
                decryptedPinCode = CryptUtil.DecryptString(savedPinCode);
            }
            catch (Exception ex)
            {
                ReaderLog.Error("DecryptString failed. " +
                    "Exception: " +
                    $"message={ex.Message}, " +
                    $"stacktrace={ex.StackTrace}");
                return 1;
            }

            // PIN番号が一致しているかチェック
            if (inputPin == decryptedPinCode){
                ReaderLog.Debug("認証成功");
                return 0;
            }
            ReaderLog.Debug("認証失敗");
            return 1;
        }

        // ボタン処理
        private void PINInputBtnCancel_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }

        private void PINInputBtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;
                this.InfoLbl.Visibility = Visibility.Hidden;
                // Clearing before leaving stops a partial PIN from carrying over to the
                // authentication keypad, which shares pinInput.
                pinInput = "";
                PINDisplayUpdate();
                this.tab.SelectedIndex = (int)CommConst.TAB_INDEX.SETTING;
            }
        }
        private void ClearBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void ClearBtn_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;
                // Works as backspace: it removes the last digit. On empty input nothing happens
                // and the boxes are not redrawn.
                if (pinInput.Length != 0)
                {
                    pinInput = pinInput.Substring(0, pinInput.Length - 1);
                    PINDisplayUpdate();
                }
            }
        }
        private void NunberButton_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }

        private void NunberButton_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;
                String inputValue = "";
                // The digit is taken from the button's content, so each keypad button's caption is
                // its value.
                inputValue = btn.Content.ToString();

                // 4桁入力されたら文字列格納を停止
                if (pinInput.Length < 4)
                {
                    pinInput += inputValue;
                    // A new digit hides the "PIN stored" notice left over from a previous entry.
                    this.InfoLbl.Visibility = Visibility.Hidden;
                }

                // 暗号化して保存
                if (pinInput.Length == 4)
                {
                    // On the fourth digit the PIN is converted to half-width, encrypted with
                    // CryptUtil and written to Configure at once, with no confirmation entry.
                    Configure.DEF_STAFF_SCREEN_CREDENTIALS 
                        = EvdeLio.CryptUtil.EncryptString(ConversionFullToHalf(pinInput));
                    pinInput = "";
                    // Input is cleared and the notice shown, so the boxes redraw empty and a fifth
                    // press starts a new PIN.
                    this.InfoLbl.Visibility = Visibility.Visible;
                }

                PINDisplayUpdate();
                return;
            }
        }

        // 入力完了状況を表示に反映
        private void PINDisplayUpdate()
        {
            // Fills one box per entered digit. For example, with "12" boxes 1 and 2 are black and
            // boxes 3 and 4 are white. After the fourth digit pinInput is already cleared, so all
            // four show white.
            if (pinInput.Length >= 1)
            {
                this.pinBox1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            }
            else
            {
                this.pinBox1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            }
            if (pinInput.Length >= 2)
            {
                this.pinBox2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            }
            else
            {
                this.pinBox2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            }
            if (pinInput.Length >= 3)
            {
                this.pinBox3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            }
            else
            {
                this.pinBox3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            }
            if (pinInput.Length >= 4)
            {
                this.pinBox4.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            }
            else
            {
                this.pinBox4.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            }
        }


        private void PINAuthBtnCancel_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }

        private void PINAuthBtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;
                // Disables authentication, hides any error and clears partial input before telling
                // the main thread through owner.
                PINAuthBtnSetting(1);   // PIN入力の認証ボタンを無効にする
                ErrorLbl.Visibility = Visibility.Hidden;
                pinInput = "";
                PINAuthDisplayUpdate();

                CommMessage msg = new CommMessage();
                // The message ID is set directly on the head as a number, unlike the setMsgHead
                // calls used for shutdown and restart.
                msg.head.messageID = 20054;
                owner.sendMsg4MainThread(msg);
            }
        }

        private void Auth_ClearBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }
        private void Auth_ClearBtn_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;
                if (pinInput.Length != 0)
                {
                    // Same backspace rule as the PIN-setting keypad, redrawing the authentication
                    // boxes instead.
                    pinInput = pinInput.Substring(0, pinInput.Length - 1);
                    PINAuthDisplayUpdate();
                }
            }
        }

        private void Auth_NunberButton_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            btn.Opacity = 0.5;
        }

        private void Auth_NunberButton_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity == 0.5)
            {
                btn.Opacity = 1.0;
                String inputValue = "";
                // -1 means fewer than four digits so far and no check was made. 0 and 1 are the
                // accepted and rejected codes from ComparePIN.
                int checkPinValue = -1;
                inputValue = btn.Content.ToString();

                // 4桁入力されたら文字列格納を停止
                if (pinInput.Length < 4)
                {
                    pinInput += inputValue;
                    // A new digit hides the error left over from a previous rejected attempt.
                    ErrorLbl.Visibility = Visibility.Hidden;
                }

                // PIN番号の照合
                if (pinInput.Length == 4)
                {
                    // pinInput is cleared right after the check, so a rejected attempt starts
                    // again from an empty entry.
                    checkPinValue = ComparePIN(ConversionFullToHalf(pinInput));
                    pinInput = "";
                }


                // Redrawing before the branch makes all four boxes show white once a check has
                // cleared the input.
                PINAuthDisplayUpdate();

                // On rejection the user stays on this tab with the error visible; on acceptance
                // the main tab is selected.
                if (checkPinValue == 1) // PIN番号が一致しなかった場合
                {
                    // エラー表示
                    ErrorLbl.Visibility = Visibility.Visible;
                    return;
                }
                else if (checkPinValue == 0) // PIN番号が一致した場合
                {
                    PINAuthBtnSetting(1);   // PIN入力の認証ボタンを無効にする
                    // エラーがない場合、実機設定操作画面に戻る
                    this.tab.SelectedIndex = MAIN_TAB_INDEX;
                }
            }
        }

        // 入力完了状況を表示に反映
        private void PINAuthDisplayUpdate()
        {
            // Same one-box-per-digit fill as PINDisplayUpdate, applied to the authentication
            // boxes.
            if (pinInput.Length >= 1)
            {
                this.pinBox1_auth.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            }
            else
            {
                this.pinBox1_auth.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            }
            if (pinInput.Length >= 2)
            {
                this.pinBox2_auth.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            }
            else
            {
                this.pinBox2_auth.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            }
            if (pinInput.Length >= 3)
            {
                this.pinBox3_auth.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            }
            else
            {
                this.pinBox3_auth.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            }
            if (pinInput.Length >= 4)
            {
                this.pinBox4_auth.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            }
            else
            {
                this.pinBox4_auth.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            }
        }

        private void PINAuthBtnSetting(int zIndex)
        {
            // The argument is a z-order, not a flag. Callers pass 0 to make authentication
            // available and 1 to block it, relying on where AuthDummyGrid sits relative to its
            // siblings.
            Panel.SetZIndex(this.AuthDummyGrid, zIndex);
        }

        /// <summary>
        /// 全角を半角に変換する
        /// </summary>
        /// <param name="fullWidth">全角文字列</param>
        /// <returns>半角文字列</returns>
        private String ConversionFullToHalf(String fullWidth)
        {
            // Builds the result by appending char.GetNumericValue of each character, formatted as
            // a number. For example, full-width "１２３４" gives "1234", and a half-width digit maps
            // to itself.
            String halfWidth = "";

            foreach (char value in fullWidth)
            {
                // A character with no numeric value yields -1, which appears as "-1" in the
                // result.
                halfWidth += char.GetNumericValue(value);
            }
            
            return halfWidth;
        }

        private void tab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ReaderLog.Debug($"タブ切り替え: selectedIndex={(CommConst.TAB_INDEX)tab.SelectedIndex}");

            // The valid range runs from the smallest to the largest TAB_INDEX value. An index
            // outside it, such as -1 when no tab is selected, is only logged and then falls to the
            // default branch below.
            int maxIndex = Enum.GetValues(typeof(CommConst.TAB_INDEX)).Cast<int>().Max();
            int minIndex = Enum.GetValues(typeof(CommConst.TAB_INDEX)).Cast<int>().Min();
            if (tab.SelectedIndex < minIndex || tab.SelectedIndex > maxIndex)
            {
                ReaderLog.Warn("選択されたタブが設定されているタブに存在しません。" + 
                               $"selectedIndex={tab.SelectedIndex}");
            }

            // Entering a settings tab reloads its radios from Configure, which drops any value
            // staged on an earlier visit. Entering PINAUTH enables the authentication button
            // again.
            switch (tab.SelectedIndex)
            {
                case (int)CommConst.TAB_INDEX.SETTING:
                    break;

                case (int)CommConst.TAB_INDEX.TENKEY:
                    SetTenKeyRandomizeRadio();
                    break;

                case (int)CommConst.TAB_INDEX.VOLUME:
                    SetVoiceGuideVolumeRadio();
                    SetCallStaffVolumeRadio();
                    break;

                case (int)CommConst.TAB_INDEX.BRIGHTNESS:
                    SetBrightnessRadio();
                    break;

                case (int)CommConst.TAB_INDEX.RESTORATION:
                    SetRestorationRadio();
                    break;

                case (int)CommConst.TAB_INDEX.SHUTDOWN:
                    break;

                case (int)CommConst.TAB_INDEX.REBOOT:
                    break;

                case (int)CommConst.TAB_INDEX.PINAUTH:
                    PINAuthBtnSetting(0);   // PIN入力の認証ボタンを有効にする
                    break;

                case (int)CommConst.TAB_INDEX.PINSET:
                default:
                    break;
            }
        }

        // ボリュームレベルを値に変換
        private int VolumeLevelToGuideValue(VOLUME level)
        {
            // Maps a level to the configured guide volume. An unlisted level falls back to the
            // middle value.
            switch (level)
            {
                case VOLUME.MAX:
                    return Configure.DEF_SOUND_VOLUME_GUIDE_MAX;
                case VOLUME.HIGH:
                    return Configure.DEF_SOUND_VOLUME_GUIDE_HIGH;
                case VOLUME.MIDDLE:
                    return Configure.DEF_SOUND_VOLUME_GUIDE_MIDDLE;
                case VOLUME.LOW:
                    return Configure.DEF_SOUND_VOLUME_GUIDE_LOW;
                case VOLUME.MUTE:
                    return Configure.DEF_SOUND_VOLUME_GUIDE_MUTE;
                default:
                    return Configure.DEF_SOUND_VOLUME_GUIDE_MIDDLE;
            }
        }

        // 値をレベルに変換
        private VOLUME GuideValueToVolumeLevel(int value)
        {
            // Picks the level whose configured value is closest to the given one. OrderBy is
            // stable, so on a tie the earlier entry in the MAX-to-MUTE list wins. For example,
            // with a table of 100, 80, 60, 40, 0, a stored 70 is 10 from both 80 and 60 and gives
            // HIGH, while 55 gives MIDDLE.
            int maxVol = Configure.DEF_SOUND_VOLUME_GUIDE_MAX;
            int highVol = Configure.DEF_SOUND_VOLUME_GUIDE_HIGH;
            int middleVol = Configure.DEF_SOUND_VOLUME_GUIDE_MIDDLE;
            int lowVol = Configure.DEF_SOUND_VOLUME_GUIDE_LOW;
            int muteVol = Configure.DEF_SOUND_VOLUME_GUIDE_MUTE;

            // 設定値が最も近いボリュームを返す
            return new List<(VOLUME lev, int val)>
            {
                (VOLUME.MAX, maxVol),
                (VOLUME.HIGH, highVol),
                (VOLUME.MIDDLE, middleVol),
                (VOLUME.LOW, lowVol),
                (VOLUME.MUTE, muteVol),
            }.OrderBy(lev => Math.Abs(lev.val - value)).FirstOrDefault().lev;
        }

        // ボリュームレベルを値に変換
        private int VolumeLevelToCallStaffValue(VOLUME level)
        {
            // Staff-call counterpart of VolumeLevelToGuideValue, also falling back to the middle
            // value.
            switch (level)
            {
                case VOLUME.MAX:
                    return Configure.DEF_SOUND_VOLUME_CALL_STAFF_MAX;
                case VOLUME.HIGH:
                    return Configure.DEF_SOUND_VOLUME_CALL_STAFF_HIGH;
                case VOLUME.MIDDLE:
                    return Configure.DEF_SOUND_VOLUME_CALL_STAFF_MIDDLE;
                case VOLUME.LOW:
                    return Configure.DEF_SOUND_VOLUME_CALL_STAFF_LOW;
                case VOLUME.MUTE:
                    return Configure.DEF_SOUND_VOLUME_CALL_STAFF_MUTE;
                default:
                    return Configure.DEF_SOUND_VOLUME_CALL_STAFF_MIDDLE;
            }
        }

        // 値をレベルに変換
        private VOLUME CallStaffValueToVolumeLevel(int value)
        {
            // Same nearest-value rule and tie order as GuideValueToVolumeLevel, applied to the
            // staff-call table.
            int maxVol = Configure.DEF_SOUND_VOLUME_CALL_STAFF_MAX;
            int highVol = Configure.DEF_SOUND_VOLUME_CALL_STAFF_HIGH;
            int middleVol = Configure.DEF_SOUND_VOLUME_CALL_STAFF_MIDDLE;
            int lowVol = Configure.DEF_SOUND_VOLUME_CALL_STAFF_LOW;
            int muteVol = Configure.DEF_SOUND_VOLUME_CALL_STAFF_MUTE;

            // 設定値が最も近いボリュームを返す
            return new List<(VOLUME lev, int val)>
            {
                (VOLUME.MAX, maxVol),
                (VOLUME.HIGH, highVol),
                (VOLUME.MIDDLE, middleVol),
                (VOLUME.LOW, lowVol),
                (VOLUME.MUTE, muteVol),
            }.OrderBy(lev => Math.Abs(lev.val - value)).FirstOrDefault().lev;
        }

        // 輝度設定レベルを値に変換
        private int GetBrightnessValue(BRIGHTNESS level)
        {
            // Board type is compared case-sensitively to "ES1". Any other value, including null,
            // uses the 100/80/60 table instead of 100/75/50.
            if (tmpBoardType == "ES1") {
                switch (level)
                {
                    case BRIGHTNESS.MAX:
                        return 100;
                    case BRIGHTNESS.HIGH:
                        return 75;
                    case BRIGHTNESS.MIDDLE:
                        return 50;
                }
            }
            else
            {
                switch (level)
                {
                    case BRIGHTNESS.MAX:
                        return 100;
                    case BRIGHTNESS.HIGH:
                        return 80;
                    case BRIGHTNESS.MIDDLE:
                        return 60;
                }
            }
            // Reached only for a level other than MAX, HIGH or MIDDLE, and it returns 50 on every
            // board.
            return 50;
        }

        // 値を輝度設定レベルに変換
        private BRIGHTNESS GetBrightnessLevel(int value)
        {
            // Exact table values are matched first. Any other value goes through thresholds shared
            // by both boards. For example, on ES1 a stored 70 is not 100, 75 or 50, and since 70 ≥
            // 65 it gives HIGH. A stored 0 or a negative value gives MIDDLE.
            if (tmpBoardType == "ES1")
            {
                switch (value)
                {
                    case 75:
                        return BRIGHTNESS.HIGH;
                    case 50:
                        return BRIGHTNESS.MIDDLE;
                }
                if (value == 100)
                {
                    return BRIGHTNESS.MAX;
                }
            }
            else {
                switch (value)
                {
                    case 80:
                        return BRIGHTNESS.HIGH;
                    case 60:
                        return BRIGHTNESS.MIDDLE;
                }
                if (value == 100)
                {
                    return BRIGHTNESS.MAX;
                }
            }
            // These thresholds are the same for both boards, so an off-table value maps to the
            // same level on either board.
            if (value >= 90) 
            {
                return BRIGHTNESS.MAX;
            }
            if (value >= 65) 
            {
                return BRIGHTNESS.HIGH;
            }
            return BRIGHTNESS.MIDDLE;
        }

        private void ApplyBrightnessLabels()
        {
            // Captions are full-width text that must match GetBrightnessValue's table for the same
            // board. Otherwise a radio's caption and the percentage actually applied disagree.
            if (tmpBoardType == "ES1")
            {
                this.rbBrightnessMax.Content = "１００％";
                this.rbBrightnessHigh.Content = "７５％";
                this.rbBrightnessMiddle.Content = "５０％(初期設定)";
            }
            else
            {
                this.rbBrightnessMax.Content = "１００％";
                this.rbBrightnessHigh.Content = "８０％";
                this.rbBrightnessMiddle.Content = "６０％(初期設定)";
            }
        }

        //ボリュームレベル
        private enum VOLUME 
        {
        //---　変　更　禁　止　---//
            MAX = 0,
            /// <summary>
            /// VOLUME members serve only as switch and list keys here. The numbers written to
            /// Configure come from the level tables.
            /// </summary>
            HIGH = 1,
            MIDDLE = 2,
            LOW = 3,
            MUTE = 4,
        //---　変　更　禁　止　---//
        };

        //輝度
        private enum BRIGHTNESS
        {
            //---　変　更　禁　止　---//
            MAX = 0,
            /// <summary>
            /// BRIGHTNESS levels likewise never reach Configure directly; GetBrightnessValue
            /// converts them to percentages first.
            /// </summary>
            HIGH = 1,
            MIDDLE = 2,
            //---　変　更　禁　止　---//
        };

        //テンキーランダム化
        private enum PIN_RANDOMIZE
        {
        //---　変　更　禁　止　---//
            NOT_RANDOMIZE = 0,
            /// <summary>
            /// These numbers are copied straight into Configure.DEF_PIN_RANDOMIZE_FLAG and matched
            /// back in SetTenKeyRandomizeRadio, so renumbering changes the meaning of stored
            /// settings.
            /// </summary>
            RANDOMIZE = 1,
        //---　変　更　禁　止　---//
        };

        //再起動
        private enum REBOOT_SETTING
        {
            //---　変　更　禁　止　---//
            DO_NOT_REBOOT = 0,
            /// <summary>
            /// These numbers go straight into Configure.DEF_SELF_REBOOT_ALLOW_FLG and are matched
            /// back in SetRestorationRadio, so their values must stay fixed.
            /// </summary>
            READER_REBOOT = 1,
            //---　変　更　禁　止　---//
        };

        /// <summary>
        /// 音声制御のインスタンスを作成する
        /// </summary>
        internal void SetSoundController(SoundController controller)
        {
            // The controller is only stored here. volBtnOK_Click calls it, so this must run before
            // the volume OK button is pressed.
            ReaderLog.Info("AdminWindowMain SetSoundController Start");
            this.soundController = controller;
        }
    }
}
