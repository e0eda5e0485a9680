/*
 * Runs the administrator settings panel as a WPF tab control. Each settings tab loads its current
 * value from Configure into a tmp field and checks the matching radio button. Clicking a radio
 * button changes only that tmp field. OK writes the tmp field back to Configure, and for volume
 * and brightness also applies it to the hardware, sending an error message to the owner thread if
 * that fails. Cancel reloads the tab from Configure and returns to TOP. Owner and
 * SetSoundController must be set before OK, shutdown, restart or exit is pressed, because those
 * handlers call owner and soundController directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Media;
using EvdeLio;
using System.Linq;
using HardwareDriver;
using Image = System.Windows.Controls.Image;

namespace FaceAuthReader
{
    /// <summary>
    /// AdminWindowUserControlMain.xaml の相互作用ロジック
    /// </summary>
    public partial class AdminWindowUserControlMain : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Raised from tab_SelectionChanged with the newly selected tab, only when the index lies
        /// inside the TAB_INDEX range. It fires before that tab's radio buttons are reloaded from
        /// Configure.
        /// </summary>
        public event EventHandler<CommConst.TAB_INDEX> TabChanged;//タブ切り替え時に呼ばれるイベントハンドラ

        /// <summary>
        /// Default 0. Nothing in this class reads it; all tab switching below sets
        /// tab.SelectedIndex directly.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int),
                typeof(AdminWindowUserControlMain), new PropertyMetadata(0));

        /// <summary>
        /// An object-typed value with default null, exposed through the Tab1Content wrapper.
        /// </summary>
        public static readonly DependencyProperty Tab1ContentProperty =
            DependencyProperty.Register("Tab1Content", typeof(object), 
                typeof(AdminWindowUserControlMain), new PropertyMetadata(null));

        /// <summary>
        /// Assigned only through the write-only Owner setter. The volume and brightness error
        /// paths, shutdown, restart and exit all call it, so it must be set before any of those
        /// buttons is used.
        /// </summary>
        private MainThread owner;       //自身のオーナースレッド
        /// <summary>
        /// Assigned through SetSoundController and used by volBtnOK_Click to push both volumes to
        /// the audio side.
        /// </summary>
        private SoundController soundController;
        /// <summary>
        /// Holds at most four digit characters typed on the keypad. It is emptied on cancel and as
        /// soon as the fourth digit is saved.
        /// </summary>
        private string pinInput = "";  //暗証番号入力バッファ
        /// <summary>
        /// The tmp fields below hold the on-screen selection between a radio click and OK. OK
        /// copies them to Configure; Cancel overwrites them from Configure.
        /// </summary>
        private int tmpVoiceGuideVolume;
        private int tmpStaffCallVolume;
        private int tmpBrightness;
        /// <summary>
        /// Set once in SetInitValue. "ES1" selects the 100/75/50 brightness table; any other value
        /// selects 100/80/60.
        /// </summary>
        private string tmpBoardType;
        private int tmpRestoration;     //一時保存変数
        /// <summary>
        /// Same role as the other tmp fields, but public, so code outside this class can read or
        /// change the pending summary choice.
        /// </summary>
        public int tmpSummary;    //一時保存変数

        /// <summary>
        /// Pending key layout choice: 0 means fixed, 1 means random. It is copied to
        /// Configure.DEF_PIN_RANDOMIZE_FLAG on OK.
        /// </summary>
        private int tmpRandomize;       //一時保存変数

        //案内音量・呼出音量設定と音量値の対応
        private enum VOLUME
        {
            /// <summary>
            /// These numbers only identify radio positions. The actual volumes come from Configure
            /// through VolumeLevelToGuideValue or VolumeLevelToCallStaffValue.
            /// </summary>
            MAX = 0,
            HIGH = 1,
            MIDDLE = 2,
            LOW = 3,
            MUTE = 4
        }

        /// <summary>
        /// 輝度設定と輝度値の対応
        /// </summary>
        private enum BRIGHTNESS
        {
            /// <summary>
            /// Position numbers only; GetBrightnessValue turns them into percentages that depend on
            /// the board type.
            /// </summary>
            MAX = 0,
            HIGH = 1,
            MIDDLE = 2
        }

        /// <summary>
        /// PINランダム化設定
        /// </summary>
        enum PIN_RANDOMIZE
        {
            /// <summary>
            /// The enum value itself is what gets stored in Configure.DEF_PIN_RANDOMIZE_FLAG; for
            /// example, choosing random stores 1.
            /// </summary>
            NOT_RANDOMIZE = 0,  // 固定配置
            RANDOMIZE = 1  // ランダムに配置する
        }

        /// <summary>
        /// 再起動設定
        /// </summary>
        enum REBOOT_SETTING
        {
            /// <summary>
            /// Stored as-is in Configure.DEF_SELF_REBOOT_ALLOW_FLG.
            /// </summary>
            DO_NOT_REBOOT = 0,  // 再起動しない
            READER_REBOOT = 1  // 機器再起動する
        }

        /// <summary>
        /// パスワード入力サマリー表示設定
        /// </summary>
        public enum SUMMARY_SETTING
        {
            /// <summary>
            /// Stored as-is in Configure.DEF_SUBWINDOW_SUMMARY_DISPLAY_ALLOW_FLAG.
            /// </summary>
            DO_NOT_DISPLAY = 0,  // サマリーを表示しない
            DISPLAY = 1  // サマリーを表示する
        }

        /// <summary>
        /// オーナースレッド設定
        /// </summary>
        public MainThread Owner
        {
            set { this.owner = value; }
        }

        public AdminWindowUserControlMain()
        {
            // Must run first, because SetInitValue and ApplyBrightnessLabels touch elements
            // created by the XAML, such as InfoLbl and the brightness radio buttons.
            InitializeComponent();
            // Must come before ApplyBrightnessLabels, since the labels are chosen from
            // tmpBoardType, which is set here.
            SetInitValue();
            // Radio states are loaded on Loaded rather than in the constructor. WPF can raise
            // Loaded each time the control enters the visual tree, and each time the values are
            // re-read from Configure.
            this.Loaded += new RoutedEventHandler(AdminWindowUserControlMain_Loaded);
            tab.TabIndex = (int)CommConst.TAB_INDEX.TOP;
            // Writes the percentage captions on the three brightness radio buttons for the board
            // type.
            ApplyBrightnessLabels();
        }

        private void SetInitValue()
        {
            // Logs the Configure values this panel will present, which helps trace the warnings
            // raised later for unexpected values.
            ReaderLog.Debug("AdminWindowUserControlMain SetInitValue");
            ReaderLog.Debug($"初期値 音声案内音量={Configure.DEF_SOUND_VOLUME_GUIDE}, " +
                $"呼出音音量={Configure.DEF_SOUND_VOLUME_CALL_STAFF}, " +
                $"輝度={Configure.DEF_SCREEN_BRIGHTNESS_LEVEL}, " +
                $"PINランダム化設定={Configure.DEF_PIN_RANDOMIZE_FLAG}, " +
                $"再起動設定={Configure.DEF_SELF_REBOOT_ALLOW_FLG}, " +
                $"サマリー表示設定={Configure.DEF_SUBWINDOW_SUMMARY_DISPLAY_ALLOW_FLAG}");
            // The saved-PIN notice stays hidden until a fourth digit is entered.
            InfoLbl.Visibility = System.Windows.Visibility.Collapsed;
            //ボード種別設定
            tmpBoardType = Configure.DEF_HW_BOARDTYPE;
        }

        private void AdminWindowUserControlMain_Loaded(object sender, RoutedEventArgs e)
        {
            // Loads every settings tab from Configure and re-enables the confirmation buttons, so
            // each tab is already correct before the user opens it.
            ReaderLog.Debug("AdminWindowUserControlMain_Loaded");
            //音量設定反映
            SetVoiceGuideVolumeRadio();
            SetCallStaffVolumeRadio();
            //輝度設定反映
            SetBrightnessRadio();
            SetDisplaySummaryRadio();
            SetTenKeyRandomizeRadio();

            //再起動設定反映
            SetRestorationRadio();
            ReSetButtonParameter();
        }

        #region プロパティ
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public object Tab1Content
        {
            get { return GetValue(Tab1ContentProperty); }
            set { SetValue(Tab1ContentProperty, value); }
        }

        /// <summary>
        /// Unlike the other label properties, this setter does not replace the field. It puts the
        /// given Label object into the existing label's Content.
        /// </summary>
        public Label LblProcessMode
        {
            get { return lblProcessMode; }
            set { lblProcessMode.Content = value; }
        }

        /// <summary>
        /// This setter and the ones after it replace only the field reference that later reads
        /// return. The element already placed in the layout is not swapped.
        /// </summary>
        public Label LblMainStatus
        {
            get { return lblMainStatus; }
            set { lblMainStatus = value; }
        }

        public Label LblFaceReify
        {
            get { return lblFaceReify; }
            set { lblFaceReify = value; }
        }

        public Label LblFANStatus
        {
            get { return lblFANStatus; }
            set { lblFANStatus = value; }
        }

        public Label LblAppVer
        {
            get { return lblAppVer; }
            set { this.lblAppVer = value; }
        }

        public TextBlock LblMessageAreaText
        {
            get { return lblMessageAreaText; }
            set { lblMessageAreaText = value; }
        }

        public Label LblDeviceName
        {
            get { return lblDeviceName; }
            set { lblDeviceName = value; }
        }

        public Label LblErrorDetailMessageArea
        {
            get { return lblErrorDetailMessageArea; }
            set { lblErrorDetailMessageArea = value; }
        }

        public Label LblErrorCodeArea
        {
            get { return lblErrorCodeArea; }
            set { lblErrorCodeArea = value; }
        }
        #endregion //プロパティ

        #region メインページのイベント処理

        /// <summary>
        /// 音量調整
        /// </summary>
        private void settingVolGBtn_Click(object sender, RoutedEventArgs e)
        {
            // The navigation buttons only change tab.SelectedIndex. Reloading the destination
            // tab's radio buttons happens in tab_SelectionChanged.
            tab.SelectedIndex = (int)CommConst.TAB_INDEX.VOLUME;
        }

        /// <summary>
        /// 10キー表示管理
        /// </summary>
        private void settingTenKeyBtn_Click(object sender, RoutedEventArgs e)
        {
            tab.SelectedIndex = (int)CommConst.TAB_INDEX.TENKEY;
        }

        /// <summary>
        /// パスワード入力サマリー表示設定
        /// </summary>
        private void settingWatchSummaryBtn_Click(object sender, RoutedEventArgs e)
        {
            tab.SelectedIndex = (int)CommConst.TAB_INDEX.SUMMARY;
        }

        /// <summary>
        /// 暗証番号設定
        /// </summary>
        private void settingPINCodeBtn_Click(object sender, RoutedEventArgs e)
        {
            tab.SelectedIndex = (int)CommConst.TAB_INDEX.PINSET;
        }

        /// <summary>
        /// 輝度設定
        /// </summary>
        private void settingBrightnessBtn_Click(object sender, RoutedEventArgs e)
        {
            tab.SelectedIndex = (int)CommConst.TAB_INDEX.BRIGHTNESS;
        }

        /// <summary>
        /// 再起動設定
        /// </summary>
        private void settingRestorationBtn_Click(object sender, RoutedEventArgs e)
        {
            tab.SelectedIndex = (int)CommConst.TAB_INDEX.RESTORATION;
        }

        /// <summary>
        /// 管理者モードを終了
        /// </summary>
        private void settingCloseBtn_Click(object sender, RoutedEventArgs e)
        {
            // Going back to TOP also re-enables the shutdown, restart and exit confirmation
            // buttons through tab_SelectionChanged.
            tab.SelectedIndex = (int)CommConst.TAB_INDEX.TOP;
        }
        #endregion //メインページのイベント処理

        #region テンキーランダム化のイベント処理

        /// <summary>
        /// 固定配置を選択
        /// </summary>
        private void rbNotRandomize_Click(object sender, RoutedEventArgs e)
        {
            // Changes only the pending value; Configure stays untouched until OK.
            tmpRandomize = (int)PIN_RANDOMIZE.NOT_RANDOMIZE;
        }

        /// <summary>
        /// ランダムに配置するを選択
        /// </summary>
        private void rbRandomize_Click(object sender, RoutedEventArgs e)
        {
            tmpRandomize = (int)PIN_RANDOMIZE.RANDOMIZE;
        }

        /// <summary>
        /// テンキーランダム化設定 キャンセルボタン
        /// </summary>
        private void tenKeyRandomizeBtnCancel_Click(object sender, RoutedEventArgs e)
        {
            //画面を元の設定に戻して前画面に戻る
            SetTenKeyRandomizeRadio();
            // Reloading the radio buttons first drops any unsaved click, so reopening the tab
            // shows the stored value.
            tab.SelectedIndex = (int)CommConst.TAB_INDEX.TOP;
        }

        /// <summary>
        /// テンキーランダム化設定 OKボタン
        /// </summary>
        private void tenKeyRandomizeBtnOK_Click(object sender, RoutedEventArgs e)
        {
            //画面に設定されている値をコンフィグに反映
            Configure.DEF_PIN_RANDOMIZE_FLAG = tmpRandomize;
            // No device call is needed for this setting; storing the flag is the whole commit.
            tab.SelectedIndex = (int)CommConst.TAB_INDEX.TOP;
        }

        /// <summary>
        /// Reads the stored flag into tmpRandomize and checks the matching radio button. Any value
        /// other than 0 or 1 logs a warning and checks the fixed-layout button. Exceptions are
        /// reported in a message box and are not rethrown.
        /// </summary>
        private void SetTenKeyRandomizeRadio()
        {
            try
            {
                int randomize = Configure.DEF_PIN_RANDOMIZE_FLAG;
                tmpRandomize = randomize;

                //選択中のラジオボタンを選択状態にする
                switch (randomize)
                {
                    case (int)PIN_RANDOMIZE.NOT_RANDOMIZE:
                        rbNotRandomize.IsChecked = true;
                        break;
                    case (int)PIN_RANDOMIZE.RANDOMIZE:
                        rbRandomize.IsChecked = true;
                        break;
                    default:
                        ReaderLog.Warn($"テンキーランダム化設定値が想定外のため初期値を設定します。randomize={randomize}");
                        rbNotRandomize.IsChecked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("テンキーのランダム配置設定の反映に失敗しました。\n" + ex.Message, "エラー",
                  MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region 音量設定のイベント処理

        private void rbVoiceGuideMax_Click(object sender, RoutedEventArgs e)
        {
            // Stores the configured volume number for MAX, not the enum value 0. The other four
            // handlers do the same for their level.
            tmpVoiceGuideVolume = VolumeLevelToGuideValue(VOLUME.MAX);
        }

        private void rbVoiceGuideHigh_Click(object sender, RoutedEventArgs e)
        {
            tmpVoiceGuideVolume = VolumeLevelToGuideValue(VOLUME.HIGH);
        }

        private void rbVoiceGuideMiddle_Click(object sender, RoutedEventArgs e)
        {
            tmpVoiceGuideVolume = VolumeLevelToGuideValue(VOLUME.MIDDLE);
        }

        private void rbVoiceGuideLow_Click(object sender, RoutedEventArgs e)
        {
            tmpVoiceGuideVolume = VolumeLevelToGuideValue(VOLUME.LOW);
        }

        private void rbVoiceGuideMute_Click(object sender, RoutedEventArgs e)
        {
            tmpVoiceGuideVolume = VolumeLevelToGuideValue(VOLUME.MUTE);
        }

        /// <summary>
        /// Snaps the stored guide volume to the nearest of the five configured levels, checks that
        /// radio button, and replaces tmpVoiceGuideVolume with that level's exact value. A stored
        /// value between two levels is therefore normalized when OK is pressed.
        /// </summary>
        private void SetVoiceGuideVolumeRadio()
        {
            try
            {
                tmpVoiceGuideVolume = Configure.DEF_SOUND_VOLUME_GUIDE;
                // GuideValueToVolumeLevel always returns one of the five defined levels, because
                // it picks from a fixed non-empty list.
                switch (GuideValueToVolumeLevel(tmpVoiceGuideVolume))
                {
                    case VOLUME.MAX:
                        rbVoiceGuideMax.IsChecked = true;
                        tmpVoiceGuideVolume = VolumeLevelToGuideValue(VOLUME.MAX);
                        break;
                    case VOLUME.HIGH:
                        rbVoiceGuideHigh.IsChecked = true;
                        tmpVoiceGuideVolume = VolumeLevelToGuideValue(VOLUME.HIGH);
                        break;
                    case VOLUME.MIDDLE:
                        rbVoiceGuideMiddle.IsChecked = true;
                        tmpVoiceGuideVolume = VolumeLevelToGuideValue(VOLUME.MIDDLE);
                        break;
                    case VOLUME.LOW:
                        rbVoiceGuideLow.IsChecked = true;
                        tmpVoiceGuideVolume = VolumeLevelToGuideValue(VOLUME.LOW);
                        break;
                    case VOLUME.MUTE:
                        rbVoiceGuideMute.IsChecked = true;
                        tmpVoiceGuideVolume = VolumeLevelToGuideValue(VOLUME.MUTE);
                        break;
                    default:
                        // The message logs the raw stored value and the MIDDLE value it is
                        // replaced with.
                        ReaderLog.Warn($"音声案内の音量設定値が想定外のため初期値を設定します。[{tmpVoiceGuideVolume}] -> [{VolumeLevelToGuideValue(VOLUME.MIDDLE)}]");
                        rbVoiceGuideMiddle.IsChecked = true;
                        tmpVoiceGuideVolume = VolumeLevelToGuideValue(VOLUME.MIDDLE);
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("音量設定の反映に失敗しました。\n" + ex.Message, "エラー",
                  MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Each call-staff handler stores the configured call-staff volume for its level, using a
        /// separate table from the guide volumes.
        /// </summary>
        private void rbCallStaffVolMax_Click(object sender, RoutedEventArgs e)
        {
            tmpStaffCallVolume = VolumeLevelToCallStaffValue(VOLUME.MAX);
        }
        private void rbCallStaffVolHigh_Click(object sender, RoutedEventArgs e)
        {
            tmpStaffCallVolume = VolumeLevelToCallStaffValue(VOLUME.HIGH);
        }
        private void rbCallStaffVolMiddle_Click(object sender, RoutedEventArgs e)
        {
            tmpStaffCallVolume = VolumeLevelToCallStaffValue(VOLUME.MIDDLE);
        }
        private void rbCallStaffVolLow_Click(object sender, RoutedEventArgs e)
        {
            tmpStaffCallVolume = VolumeLevelToCallStaffValue(VOLUME.LOW);
        }
        private void rbCallStaffVolMute_Click(object sender, RoutedEventArgs e)
        {
            tmpStaffCallVolume = VolumeLevelToCallStaffValue(VOLUME.MUTE);
        }

        /// <summary>
        /// Mirrors SetVoiceGuideVolumeRadio but uses the call-staff tables and stored value,
        /// including the nearest-level snapping and normalization of tmpStaffCallVolume.
        /// </summary>
        private void SetCallStaffVolumeRadio()
        {
            try
            {
                tmpStaffCallVolume = Configure.DEF_SOUND_VOLUME_CALL_STAFF;
                switch (CallStaffValueToVolumeLevel(tmpStaffCallVolume))
                {
                    case VOLUME.MAX:
                        rbCallStaffVolMax.IsChecked = true;
                        tmpStaffCallVolume = VolumeLevelToCallStaffValue(VOLUME.MAX);
                        break;
                    case VOLUME.HIGH:
                        rbCallStaffVolHigh.IsChecked = true;
                        tmpStaffCallVolume = VolumeLevelToCallStaffValue(VOLUME.HIGH);
                        break;
                    case VOLUME.MIDDLE:
                        rbCallStaffVolMiddle.IsChecked = true;
                        tmpStaffCallVolume = VolumeLevelToCallStaffValue(VOLUME.MIDDLE);
                        break;
                    case VOLUME.LOW:
                        rbCallStaffVolLow.IsChecked = true;
                        tmpStaffCallVolume = VolumeLevelToCallStaffValue(VOLUME.LOW);
                        break;
                    case VOLUME.MUTE:
                        rbCallStaffVolMute.IsChecked = true;
                        tmpStaffCallVolume = VolumeLevelToCallStaffValue(VOLUME.MUTE);
                        break;
                    default:
                        ReaderLog.Warn($"職員呼び出しの音量設定値が想定外のため初期値を設定します。[{tmpStaffCallVolume}] -> [{VolumeLevelToCallStaffValue(VOLUME.MIDDLE)}]");
                        rbCallStaffVolMiddle.IsChecked = true;
                        tmpStaffCallVolume = VolumeLevelToCallStaffValue(VOLUME.MIDDLE);
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("音量設定の反映に失敗しました。\n" + ex.Message, "エラー",
                  MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Both volume groups are reloaded because one tab holds both and either may have unsaved
        /// clicks.
        /// </summary>
        private void volBtnCancel_Click(object sender, RoutedEventArgs e)
        {
            //画面を元の設定に戻して前画面に戻る
            SetCallStaffVolumeRadio();
            SetVoiceGuideVolumeRadio();
            tab.SelectedIndex = (int)CommConst.TAB_INDEX.TOP;
        }

        /// <summary>
        /// Applies both pending volumes through soundController and then stores them in Configure.
        /// Both set calls always run, even if the first one fails. Configure is written whether or
        /// not the hardware calls succeed.
        /// </summary>
        private void volBtnOK_Click(object sender, RoutedEventArgs e)
        {
            // "Guidance" and "CallStaff" select which output the volume applies to. A negative
            // return from either call counts as a failure.
            var retGuideVol = soundController.setVolumeByType("Guidance", tmpVoiceGuideVolume);
            var retStaffCallVol = soundController.setVolumeByType("CallStaff", tmpStaffCallVolume);
            if (retGuideVol < 0 || retStaffCallVol < 0)
            {
                //電文装置障害通知サービスを要求
                CommMessage senderMsg = new CommMessage();
                // The error is reported as SPEAKER_ERROR with message CODE906. Branch "010" tells
                // this volume failure apart from the brightness failure, which uses "005".
                msgErrorMsgReq msgErrorMessageRequest = new msgErrorMsgReq
                {
                    threadID = CommConst.ThreadID.MAIN_THREAD,
                    errorCode = CommConst.DEF_ERROR_CODE.SPEAKER_ERROR,
                    errorType = CommConst.DEF_ERROR_TYPE.NONE,
                    errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODE906,
                    errorSubtype = CommConst.DEF_ERROR_SUBTYPE.AP,
                    errorBranchNo = "010"
                };

                senderMsg.setMsgBody(msgErrorMessageRequest);
                // The request goes to the owner thread for handling; this control does not show
                // the error itself.
                owner.sendMessage(senderMsg);
            }

            Configure.DEF_SOUND_VOLUME_GUIDE = tmpVoiceGuideVolume;
            Configure.DEF_SOUND_VOLUME_CALL_STAFF = tmpStaffCallVolume;

            tab.SelectedIndex = (int)CommConst.TAB_INDEX.TOP;
        }
        #endregion //音量設定のイベント処理

        #region 輝度設定のイベント処理
        /// <summary>
        /// Stores the brightness percentage for the board type: 100 for MAX on any board. HIGH
        /// gives 75 on ES1 or 80 otherwise; MIDDLE gives 50 on ES1 or 60 otherwise.
        /// </summary>
        private void rbBrightnessMax_Click(object sender, RoutedEventArgs e)
        {
            // 輝度設定画面最大司令
            tmpBrightness = GetBrightnessValue(BRIGHTNESS.MAX);
        }

        private void rbBrightnessHigh_Click(object sender, RoutedEventArgs e)
        {
            // 輝度設定画面高司令
            tmpBrightness = GetBrightnessValue(BRIGHTNESS.HIGH);
        }

        private void rbBrightnessMiddle_Click(object sender, RoutedEventArgs e)
        {
            // 輝度設定画面中司令
            tmpBrightness = GetBrightnessValue(BRIGHTNESS.MIDDLE);
        }

        /// <summary>
        /// 輝度設定 キャンセルボタン
        /// </summary>
        private void brightnessBtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // 輝度設定画面キャンセル
            //画面を元の設定に戻して前画面に戻る
            SetBrightnessRadio();
            // Reloading from Configure discards the unsaved selection before leaving the tab.
            tab.SelectedIndex = (int)CommConst.TAB_INDEX.TOP;
        }

        /// <summary>
        /// 輝度設定 OKボタン
        /// </summary>
        private void brightnessBtnOK_Click(object sender, RoutedEventArgs e)
        {
            // 輝度設定画面OK
            if (!HardwareDriver.HardwareDriver.Instance.SetScreenBrightness(tmpBrightness))
            {
                //電文装置障害通知サービスを要求
                CommMessage msgDisplay = new CommMessage();
                // Uses the same error code and message code as the volume failure, with branch
                // "005".
                msgErrorMsgReq msgDisplayError = new msgErrorMsgReq
                {
                    threadID = CommConst.ThreadID.MAIN_THREAD,
                    errorCode = CommConst.DEF_ERROR_CODE.SPEAKER_ERROR,
                    errorType = CommConst.DEF_ERROR_TYPE.NONE,
                    errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODE906,
                    errorSubtype = CommConst.DEF_ERROR_SUBTYPE.AP,
                    errorBranchNo = "005"
                };
                msgDisplay.setMsgBody(msgDisplayError);
                owner.sendMessage(msgDisplay);
            }
            //画面に設定されている値をコンフィグに反映
            Configure.DEF_SCREEN_BRIGHTNESS_LEVEL = tmpBrightness;
            //輝度調整タイマー開始
            owner.mDisplayThread.StartScreenBrightnessChangeTimer();
            owner.mDisplayThread.CheckScreenBrightnessLow();


            tab.SelectedIndex = (int)CommConst.TAB_INDEX.TOP;
        }

        /// <summary>
        /// 輝度設定反映
        /// </summary>
        private void SetBrightnessRadio()
        {
            // Reads the stored level into tmpBrightness and checks the radio button for the level
            // GetBrightnessLevel maps it to. tmpBrightness keeps the value exactly as read.
            // GetBrightnessLevel always returns one of the three levels.
            try
            {
                tmpBrightness = Configure.DEF_SCREEN_BRIGHTNESS_LEVEL;

                //選択中のラジオボタンを選択状態にする
                switch (GetBrightnessLevel(tmpBrightness))
                {
                    case BRIGHTNESS.MAX:
                        rbBrightnessMax.IsChecked = true;
                        break;
                    case BRIGHTNESS.HIGH:
                        rbBrightnessHigh.IsChecked = true;
                        break;
                    case BRIGHTNESS.MIDDLE:
                        rbBrightnessMiddle.IsChecked = true;
                        break;
                    default:
                        ReaderLog.Warn($"輝度設定値が想定外のため初期値を設定します。brightness={tmpBrightness}");
                        rbBrightnessMiddle.IsChecked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("輝度設定の反映に失敗しました。\n" + ex.Message, "エラー",
                  MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion //輝度設定のイベント処理

        #region 再起動設定のイベント処理

        /// <summary>
        /// 再起動しない選択
        /// </summary>
        private void rbNotRestoration_Click(object sender, RoutedEventArgs e)
        {
            // The pending value is the enum number itself, 0 or 1, and is stored unchanged on OK.
            tmpRestoration = (int)REBOOT_SETTING.DO_NOT_REBOOT;
        }

        /// <summary>
        /// 機器再起動する選択
        /// </summary>
        private void rbRestoration_Click(object sender, RoutedEventArgs e)
        {
            tmpRestoration = (int)REBOOT_SETTING.READER_REBOOT;
        }
       
        /// <summary>
        /// 再起動設定 キャンセルボタン
        /// </summary>
        private void restorationBtnCancel_Click(object sender, RoutedEventArgs e)
        {
            //画面を元の設定に戻して前画面に戻る
            SetRestorationRadio();
            // Reloads the stored reboot flag so an unsaved click is forgotten.
            tab.SelectedIndex = (int)CommConst.TAB_INDEX.TOP;
        }

        /// <summary>
        /// 再起動設定 OKボタン
        /// </summary>
        private void restorationBtnOK_Click(object sender, RoutedEventArgs e)
        {
            //画面に設定されている値をコンフィグに反映
            Configure.DEF_SELF_REBOOT_ALLOW_FLG = tmpRestoration;
            tab.SelectedIndex = (int)CommConst.TAB_INDEX.TOP;
        }

        /// <summary>
        /// 再起動設定反映
        /// </summary>
        private void SetRestorationRadio()
        {
            // Reads DEF_SELF_REBOOT_ALLOW_FLG and checks the matching radio button. Any value
            // other than 0 or 1 logs a warning and checks "do not reboot". tmpRestoration keeps
            // the value read.
            try
            {
                tmpRestoration = Configure.DEF_SELF_REBOOT_ALLOW_FLG;

                //選択中のラジオボタンを選択状態にする
                switch (tmpRestoration)
                {
                    case (int)REBOOT_SETTING.DO_NOT_REBOOT:
                        rbNotRestoration.IsChecked = true;
                        break;
                    case (int)REBOOT_SETTING.READER_REBOOT:
                        rbRestoration.IsChecked = true;
                        break;
                    default:
                        ReaderLog.Warn($"再起動設定値が想定外のため初期値を設定します。restoration={tmpRestoration}");
                        rbNotRestoration.IsChecked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("再起動設定の反映に失敗しました。\n" + ex.Message, "エラー",
                  MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region サマリー表示設定のイベント処理

        private void rbNotDisplaySummary_Click(object sender, RoutedEventArgs e)
        {
            // Only the public tmpSummary changes here; OK commits it.
            tmpSummary = (int)SUMMARY_SETTING.DO_NOT_DISPLAY;
        }

        private void rbDisplaySummary_Click(object sender, RoutedEventArgs e)
        {
            tmpSummary = (int)SUMMARY_SETTING.DISPLAY;
        }

        /// <summary>
        /// サマリー表示設定 キャンセルボタン
        /// </summary>
        private void summaryBtnCancel_Click(object sender, RoutedEventArgs e)
        {
            //画面を元の設定に戻して前画面に戻る
            SetDisplaySummaryRadio();
            // Cancel restores the radio button from Configure before returning to TOP.
            tab.SelectedIndex = (int)CommConst.TAB_INDEX.TOP;
        }

        /// <summary>
        /// サマリー表示設定 OKボタン
        /// </summary>
        private void summaryBtnOK_Click(object sender, RoutedEventArgs e)
        {
            //画面に設定されている値をコンフィグに反映
            Configure.DEF_SUBWINDOW_SUMMARY_DISPLAY_ALLOW_FLAG = tmpSummary;
            tab.SelectedIndex = (int)CommConst.TAB_INDEX.TOP;
        }

        /// <summary>
        /// サマリー表示設定反映
        /// </summary>
        private void SetDisplaySummaryRadio()
        {
            // Reads the summary flag into tmpSummary and checks the matching radio button. Values
            // other than 0 or 1 log a warning and show "do not display".
            try
            {
                tmpSummary = Configure.DEF_SUBWINDOW_SUMMARY_DISPLAY_ALLOW_FLAG;

                //選択中のラジオボタンを選択状態にする
                switch (tmpSummary)
                {
                    case (int)SUMMARY_SETTING.DO_NOT_DISPLAY:
                        rbNotDisplaySummary.IsChecked = true;
                        break;
                    case (int)SUMMARY_SETTING.DISPLAY:
                        rbDisplaySummary.IsChecked = true;
                        break;
                    default:
                        ReaderLog.Warn($"サマリー表示設定値が想定外のため初期値を設定します。summary={tmpSummary}");
                        rbNotDisplaySummary.IsChecked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("サマリー表示設定の反映に失敗しました。\n" + ex.Message, "エラー",
                  MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region シャットダウンのイベント処理

        /// <summary>
        /// シャットダウンはいボタン
        /// </summary>
        private void shutdownBtnYes_Click(object sender, RoutedEventArgs e)
        {
            // Both buttons are disabled before the message is sent so a second press cannot send
            // another power-off request. They are enabled again only by ReSetButtonParameter, when
            // TOP is selected or the control loads.
            shutdownBtnYes.IsEnabled = false;
            shutdownBtnNo.IsEnabled = false;

            CommMessage senderMessage = new CommMessage();
            // The message carries only the power-off header and no body; the owner thread decides
            // what to do with it.
            senderMessage.setMsgHead(CommMessage.DEF_MSGID_READER_POWER_OFF);
            owner.sendMessage(senderMessage);
        }

        /// <summary>
        /// シャットダウンいいえボタン
        /// </summary>
        private void shutdownBtnNo_Click(object sender, RoutedEventArgs e)
        {
            tab.SelectedIndex = (int)CommConst.TAB_INDEX.TOP;//TOP画面へ
        }
        #endregion//シャットダウンのイベント処理

        #region 再起動のイベント処理

        /// <summary>
        /// 再起動はいボタン
        /// </summary>
        private void restartBtnYes_Click(object sender, RoutedEventArgs e)
        {
            // Disabled for the same reason as the shutdown buttons, and re-enabled the same way.
            restartBtnYes.IsEnabled = false;
            restartBtnNo.IsEnabled = false;

            CommMessage senderMessage = new CommMessage();
            // Sends only the reboot header to the owner thread, with no body.
            senderMessage.setMsgHead(CommMessage.DEF_MSGID_READER_REBOOT);
            owner.sendMessage(senderMessage);
        }

        /// <summary>
        /// 再起動いいえボタン
        /// </summary>
        private void restartBtnNo_Click(object sender, RoutedEventArgs e)
        {
            tab.SelectedIndex = (int)CommConst.TAB_INDEX.TOP;//TOP画面へ
        }
        #endregion//再起動（再起動する、再起動しない）のイベント処理

        #region 閉じるのイベント処理
        /// <summary>
        /// 終了ボタン
        /// </summary>
        private void EndBtnYes_Click(object sender, RoutedEventArgs e)
        {
            // Both exit buttons are disabled so the exit request cannot be repeated.
            EndBtnYes.IsEnabled = false;
            EndBtnNo.IsEnabled = false;

            // No message is sent here. Exiting relies on the owner thread reacting to endFlag.
            owner.endFlag = true;
        }

        /// <summary>
        /// 終了いいえボタン
        /// </summary>
        private void EndBtnNo_Click(object sender, RoutedEventArgs e)
        {
            tab.SelectedIndex = (int)CommConst.TAB_INDEX.TOP;//TOP画面へ
        }
        #endregion //閉じる

        #region 暗証番号入力イベント処理

        /// <summary>
        /// 暗証番号入力画面キャンセル
        /// </summary>
        private void PINInputBtnCancel_Click(object sender, RoutedEventArgs e)
        {
            //入力画面を元の状態にして前画面に戻る
            InfoLbl.Visibility = System.Windows.Visibility.Collapsed;
            // Discards a partly typed PIN so the next visit starts with four empty boxes.
            pinInput = "";
            PINDisplayUpdate();
            tab.SelectedIndex = (int)CommConst.TAB_INDEX.TOP;
        }

        /// <summary>
        /// クリアボタン
        /// </summary>
        private void ClearBtn_Click(object sender, RoutedEventArgs e)
        {
            //入力した暗証番号を抹消する
            if (pinInput.Length == 0)
            {
                // Nothing to delete on an empty buffer, so it returns without touching the
                // display.
                return;
            }

            //直前に入力した番号を抹消
            pinInput = pinInput.Substring(0, pinInput.Length - 1);
            PINDisplayUpdate();
        }

        /// <summary>
        /// 数字ボタン
        /// </summary>
        private void NunberButton_Click(object sender, RoutedEventArgs e)
        {
            string btnNum = "";
            //押されたボタンの番号を取得
            Button button = sender as Button;
            if (button != null)
            {
                // If the sender is not a Button, btnNum stays empty, so appending adds nothing and
                // the length does not change.
                btnNum = button.Content.ToString();
            }

            //入力された番号をバッファに保持する
            if (pinInput.Length < 4)
            {
                pinInput += btnNum;
                InfoLbl.Visibility = System.Windows.Visibility.Collapsed;
            }

           //四桁入力された場合は、暗証番号を保存する
            if (pinInput.Length == 4)
            {
                // Example: pressing 1, 2, 3, 4 leaves "1234" (full- or half-width). It is
                // converted to "1234", encrypted, and written to Configure.
                Configure.DEF_STAFF_SCREEN_CREDENTIALS = CryptUtil.EncryptString(ConversionFullToHalf(pinInput));

                pinInput = "";
                // The buffer is reset before PINDisplayUpdate runs, so after a save all four boxes
                // show white while the notice is visible.
                InfoLbl.Visibility = System.Windows.Visibility.Visible;

            }
            PINDisplayUpdate();
        }

        /// <summary>
        /// 暗証番号表示を更新する
        /// </summary>
        private void PINDisplayUpdate()
        {
            // Box n is filled black when at least n characters have been entered; for example, a
            // length of 2 gives two black boxes and two white ones.
            if (pinInput.Length >= 1 )
            {
                pinBox1.Fill = new SolidColorBrush(Colors.Black);
            }
            else
            {
                pinBox1.Fill = new SolidColorBrush(Colors.White);
            }

            if (pinInput.Length >= 2)
            {
                pinBox2.Fill = new SolidColorBrush(Colors.Black);
            }
            else
            {
                pinBox2.Fill = new SolidColorBrush(Colors.White);
            }

            if (pinInput.Length >= 3)
            {
                pinBox3.Fill = new SolidColorBrush(Colors.Black);
            }
            else
            {
                pinBox3.Fill = new SolidColorBrush(Colors.White);
            }

            if (pinInput.Length >= 4)
            {
                pinBox4.Fill = new SolidColorBrush(Colors.Black);
            }
            else
            {
                pinBox4.Fill = new SolidColorBrush(Colors.White);
            }
        }

        /// <summary>
        /// 全角数字を半角数字へ変換
        /// </summary>
        private string ConversionFullToHalf(string fullWidth)
        {
            // Builds the result from char.GetNumericValue for each character, so the full-width
            // "１" and the ASCII "1" both become "1". A character with no numeric value gives -1
            // and appends "-1".
            string halfWidth = "";

            string str = fullWidth;
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                // GetNumericValue returns a double, and ToString of a whole-number double has no
                // decimal point, so 3.0 appends "3".
                halfWidth += char.GetNumericValue(c).ToString();
            }

            return halfWidth;
        }
        #endregion//暗証番号入力イベント処理

        #region ボタンを初期化
        /// <summary>
        /// 管理者ボタン、電源ボタンのパラメータを初期化する
        /// </summary>
        private void ReSetButtonParameter()
        {
            // Re-enables all six confirmation buttons that the shutdown, restart and exit Yes
            // handlers disable.
            ReaderLog.Debug("ReSetButtonParameter");
            restartBtnNo.IsEnabled = true;
            restartBtnYes.IsEnabled = true;
            shutdownBtnNo.IsEnabled = true;
            shutdownBtnYes.IsEnabled = true;
            EndBtnNo.IsEnabled = true;
            EndBtnYes.IsEnabled = true;
        }
        #endregion //ボタンを初期化

        #region タブ切替イベント

        /// <summary>
        /// タブ切替イベント
        /// </summary>
        private void tab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //CommConst.TAB_INDEXに定義する最大数と最小数の取得
            int maxIndex = Enum.GetValues(typeof(CommConst.TAB_INDEX)).Cast<int>().Max();
            // The valid range is the minimum to maximum TAB_INDEX value, recomputed on every
            // selection change. Indexes outside it only log a warning, and TabChanged is not
            // raised.
            int minIndex = Enum.GetValues(typeof(CommConst.TAB_INDEX)).Cast<int>().Min();
            //tabSelectedIndex が上記で取得したenumの最大数と最小数までなら正常とする→※閾値を変えたいなら enum CommConst.TAB_INDEXを変更してください。
            if (tab.SelectedIndex >= minIndex && tab.SelectedIndex <= maxIndex){
                //TabChangedイベントに、選択されたタブのインデックスを渡し、処理を委譲する。
                TabChanged?.Invoke(this, (CommConst.TAB_INDEX)tab.SelectedIndex);

                switch (tab.SelectedIndex)
                {
                    // Entering TOP re-enables the confirmation buttons, so a pressed Yes can be
                    // retried after returning to the top tab.
                    case (int)CommConst.TAB_INDEX.TOP:
                        //ボタンを初期化
                        ReSetButtonParameter();
                        break;
                    // Entering a settings tab reloads its radio buttons from Configure, which
                    // discards anything left pending from an earlier visit.
                    case (int)CommConst.TAB_INDEX.TENKEY:
                        SetTenKeyRandomizeRadio();
                        break;
                    case (int)CommConst.TAB_INDEX.VOLUME:
                        //音量値更新
                        SetVoiceGuideVolumeRadio();
                        SetCallStaffVolumeRadio();
                        break;
                    case (int)CommConst.TAB_INDEX.BRIGHTNESS:
                        //輝度：Set
                        SetBrightnessRadio();
                        break;
                    case (int)CommConst.TAB_INDEX.RESTORATION:
                        //再起動：Set
                        SetRestorationRadio();
                        break;
                    case (int)CommConst.TAB_INDEX.SUMMARY:
                        SetDisplaySummaryRadio();
                        break;
                    // No reload happens for the PIN tab; its buffer is cleared only by Cancel or
                    // after a fourth digit.
                    case (int)CommConst.TAB_INDEX.PINSET:
                        break;
                    default:
                        break;
                }
            } else {
                ReaderLog.Warn($"選択されたタブが設定されているタブに存在しません。selectedIndex={tab.SelectedIndex}");
            }
        }
        #endregion //タブ切替イベント

        #region 音量設定メソッド

        /// <summary>
        /// 管理者システム宣言：案内音量設定
        /// </summary>
        /// <param name="level">指定された音量設定</param>
        /// <returns>設定された音量</returns>
        private int VolumeLevelToGuideValue(VOLUME level)
        {
            // Maps a level to the configured guide volume. Undefined level values fall back to the
            // MIDDLE volume.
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

        /// <summary>
        /// 音量設定を列挙型に変換する
        /// </summary>
        private VOLUME GuideValueToVolumeLevel(int value)
        {
            // Reads the five configured guide volumes and returns the level whose value is closest
            // to the given value.
            int max = Configure.DEF_SOUND_VOLUME_GUIDE_MAX;
            int high = Configure.DEF_SOUND_VOLUME_GUIDE_HIGH;
            int midle = Configure.DEF_SOUND_VOLUME_GUIDE_MIDDLE;
            int low = Configure.DEF_SOUND_VOLUME_GUIDE_LOW;
            int mute = Configure.DEF_SOUND_VOLUME_GUIDE_MUTE;

            // OrderBy is a stable sort, so on equal distance the entry listed first wins; MAX
            // beats HIGH, HIGH beats MIDDLE, and so on. For example, with levels of 100, 75, 50,
            // 25 and 0, a value of 60 is 10 from 50 and 15 from 75, so MIDDLE is returned.
            var ThresholdValue = (new[] {
                (level: VOLUME.MAX,   value: max),
                (level: VOLUME.HIGH,  value: high),
                (level: VOLUME.MIDDLE,value: midle),
                (level: VOLUME.LOW,   value: low),
                (level: VOLUME.MUTE,  value: mute),
            }).OrderBy(lev=>Math.Abs(lev.value-value)).FirstOrDefault();
            // The array is never empty, so FirstOrDefault always returns a real entry and never
            // the default tuple.
            return ThresholdValue.level;
        }

        /// <summary>
        /// 管理者システム宣言：職員呼び出し音量設定
        /// </summary>
        /// <param name="level">指定された音量設定</param>
        /// <returns>設定された音量</returns>
        private int VolumeLevelToCallStaffValue(VOLUME level)
        {
            // Call-staff counterpart of VolumeLevelToGuideValue. It reads the CALL_STAFF volume
            // set, and undefined levels also fall back to MIDDLE.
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

        /// <summary>
        /// 音量設定を列挙型に変換する
        /// </summary>
        private VOLUME CallStaffValueToVolumeLevel(int value)
        {
            // Same nearest-value search as GuideValueToVolumeLevel, over the call-staff volumes.
            // Ties go to the entry listed first.
            int max = Configure.DEF_SOUND_VOLUME_CALL_STAFF_MAX;
            int high = Configure.DEF_SOUND_VOLUME_CALL_STAFF_HIGH;
            int midle = Configure.DEF_SOUND_VOLUME_CALL_STAFF_MIDDLE;
            int low = Configure.DEF_SOUND_VOLUME_CALL_STAFF_LOW;
            int mute = Configure.DEF_SOUND_VOLUME_CALL_STAFF_MUTE;

            var ThresholdValue = (new[] {
                (level: VOLUME.MAX,   value: max),
                (level: VOLUME.HIGH,  value: high),
                (level: VOLUME.MIDDLE,value: midle),
                (level: VOLUME.LOW,   value: low),
                (level: VOLUME.MUTE,  value: mute),
            }).OrderBy(lev => Math.Abs(lev.value - value)).FirstOrDefault();
            return ThresholdValue.level;
        }

        #endregion //音量設定メソッド

        #region 輝度メソッド

        /// <summary>
        /// 指定された輝度設定値から変換
        /// </summary>
        private int GetBrightnessValue(BRIGHTNESS level)
        {
            // ES1 uses 100, 75 and 50. Every other board type falls through to 100, 80 and 60. The
            // default branches return 50 only for undefined level values.
            if (tmpBoardType == "ES1")
            {
                // ES1
                switch (level)
                {
                    case BRIGHTNESS.MAX:
                        return 100;
                    case BRIGHTNESS.HIGH:
                        return 75;
                    case BRIGHTNESS.MIDDLE:
                        return 50;
                    default:
                        return 50;
                }
            }
            // ES2/ES3
            switch (level)
            {
                case BRIGHTNESS.MAX:
                    return 100;
                case BRIGHTNESS.HIGH:
                    return 80;
                case BRIGHTNESS.MIDDLE:
                    return 60;
                default:
                    return 50;
            }
        }

        /// <summary>
        /// 指定された輝度値から変換
        /// </summary>
        private BRIGHTNESS GetBrightnessLevel(int value)
        {
            // An exact match against the current board's table is tried first, so 75 on ES1 is
            // HIGH and 80 on other boards is HIGH. Values that match nothing fall through to the
            // thresholds below.
            if (tmpBoardType == "ES1")
            {
                // ES1
                switch (value)
                {
                    case 75:
                        return BRIGHTNESS.HIGH;
                    case 50:
                        return BRIGHTNESS.MIDDLE;
                    default:
                        break;
                }

                if (value == 100)
                {
                    return BRIGHTNESS.MAX;
                }
            }
            else
            {
                // ES2/ES3
                switch (value)
                {
                    case 80:
                        return BRIGHTNESS.HIGH;
                    case 60:
                        return BRIGHTNESS.MIDDLE;
                    default:
                        break;
                }

                if (value == 100)
                {
                    return BRIGHTNESS.MAX;
                }
            }

            // ES1の旧設定値かつ、ES2/3の旧設定値以外であれば
            // 何かしらの設定とみなす。
            if (value >= 90) {
                return BRIGHTNESS.MAX;
            }
            if (value >= 65) {
                return BRIGHTNESS.HIGH;
            }

            return BRIGHTNESS.MIDDLE;
        }

        private void ApplyBrightnessLabels()
        {
            // Uses the same board test as GetBrightnessValue, so each caption matches the
            // percentage its button stores. The captions are written once, from the constructor.
            if (tmpBoardType == "ES1")
            {
                rbBrightnessMax.Content = "１００％";
                rbBrightnessHigh.Content = "７５％";
                rbBrightnessMiddle.Content = "５０％(初期設定)";
            }
            else
            {
                rbBrightnessMax.Content = "１００％";
                rbBrightnessHigh.Content = "８０％";
                rbBrightnessMiddle.Content = "６０％(初期設定)";
            }
        }
        #endregion //輝度メソッド

        internal void SetSoundController(SoundController controller)
        {
            // Must be called before the volume OK button is used, since volBtnOK_Click calls
            // soundController directly.
            ReaderLog.Info("AdminWindow SetSoundController Start");
            this.soundController = controller;
        }
    }
}
