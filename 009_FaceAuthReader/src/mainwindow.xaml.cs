/*
 * Runs the admin window of the reader and builds the rest of the UI around it. The constructor
 * places the window on a main display chosen from the connected screens, skipping the one named as
 * the navigation display. It then creates the SubWindow, the MainThread (given this window and the
 * SubWindow) and the SystemEndConfirm dialog, and hooks the tab events of both windows. The public
 * set* methods queue their label updates on the window's Dispatcher with BeginInvoke, so they
 * return before the UI changes. getFaceVerify and ShowPatientScreen use Invoke and wait for the UI
 * thread. Window width switches between 424 and 663 depending on a configuration flag and the
 * selected admin tab.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using EvdeLio;
using DisplayControl;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace FaceAuthReader
{
    public partial class MainWindow : Window, IMainWindow
    {
        //メインスレッドのポインタ
        MainThread fMainThread;

        //顔認証画面のポインタ
        DisplayControl.SubWindow fSubWindow;

        //最終確認のポインタ
        public SystemEndConfirm _fFinalAnswer;
        public SystemEndConfirm fFinalAnswer
        {
            get { return _fFinalAnswer; }
            set { _fFinalAnswer = value; }
        }

        //AdminWindowのユーザーコントロールのポインタ
        private AdminWindowUserControlMain adminWindowUserControlMain;
        /// <summary>
        /// The constructor points this at adminUCMain. setProcessMode, getMainStatus and the face,
        /// fan, version, error and device setters go through this field. setMainStatus,
        /// enabledButton and the tab buttons use adminUCMain directly, so replacing it through the
        /// setter redirects only the first group.
        /// </summary>
        public AdminWindowUserControlMain AdminWindowControlMain
        {
            get { return adminWindowUserControlMain; }
            set
            {
                adminWindowUserControlMain = value;
            }
        }

        private ImageSource _summaryImage;
        /// <summary>
        /// Unlike the button flags below, this setter never calls OnPropertyChanged, so a change is
        /// not announced to bindings; it only skips the store when the value is the same.
        /// </summary>
        public ImageSource SummaryImage
        {
            get => _summaryImage;
            set
            {
                if (_summaryImage != value)
                {
                    _summaryImage = value;
                }
            }
        }

        /// <summary>
        /// The whole body is inside one try, so an exception is logged and swallowed and the window
        /// still exists. Later steps may not have run, leaving for example fSubWindow, fMainThread
        /// or fFinalAnswer null.
        /// </summary>
        public MainWindow()
        {
            try
            {
                ReaderLog.Info("************   FaceAuthReader Start  ************");

                // メインウィンドウ生成
                this.InitializeComponent();
                // Binding the window to itself lets element bindings read isBtnEndEnabled and the
                // other flags, whose changes arrive through OnPropertyChanged.
                this.DataContext = this;
                this.Activate();

                //ドラッグ処理
                this.MouseLeftButtonDown += (sender, e) => DragMove();

                // メインディスプレイ設定
                int top = 0, left = 0, width = 0, height = 0;
                // Only the position is taken from the chosen display; width and height are read
                // here but not used. When no usable display is found (return 1), the window keeps
                // the position it had after InitializeComponent.
                if (ShowMainDisplayPointGet(ref left, ref top, ref width, ref height) == 0)
                {
                    this.Top = top;
                    this.Left = left;
                }
                else
                {
                    ReaderLog.Info("get MainDisplayPoint Failed");
                }

                // 画面サイズ設定
                this.MaxWidth = 663;  // 表示のみ画面付は663
                // Height is pinned by making min and max equal to it. Width may range from 424 (no
                // display-only pane) to 663 (with it), the two values SetSummaryDisplay switches
                // between.
                this.MaxHeight = Height;  // 画面高さは固定
                this.MinWidth = 424;  // 表示のみ画面なしは424
                this.MinHeight = Height;  // 画面高さは固定

                // Every method that goes through adminWindowUserControlMain depends on this
                // assignment, so it has to come before anything that can call them, including the
                // MainThread created next.
                this.adminWindowUserControlMain = this.adminUCMain;

                //サブディスプレイ生成
                fSubWindow = new DisplayControl.SubWindow();
                //メインスレッド生成
                fMainThread = new MainThread(this, fSubWindow);

                //最終確認を生成
                fFinalAnswer = new SystemEndConfirm();
                // The dialog gets both the main thread and this window as owners before it is
                // placed.
                fFinalAnswer.fOwnerMain = fMainThread;
                fFinalAnswer.fOwner = this;
                // The dialog is offset by 30% of the window size from the window's top-left, using
                // the position already moved onto the main display. For example, Left 100 and
                // Width 424 give a dialog Left of 100 + 127.2 = 227.2.
                fFinalAnswer.Top = this.Top + (this.Height * 0.3);
                fFinalAnswer.Left = this.Left + (this.Width * 0.3);

                // Index 0 is ignored. For other indexes, the width follows the admin control's
                // current tab, not the sub window's, and the patient image "{index}.png" is shown.
                // Errors are logged here so they do not leave the handler.
                fSubWindow.TabSelectionChanged += (index, header) =>
                {
                    if (index > 0)
                    {
                        try
                        {
                            ReaderLog.Info("SubWindow TabSelectionChanged index={0} header={1}", index, header);
                            SetSummaryDisplay((CommConst.TAB_INDEX)adminUCMain.SelectedIndex);
                            ShowPatientScreen(index);
                        }
                        catch (Exception ex)
                        {
                            ReaderLog.Error("SubWindow TabSelectionChanged error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
                        }
                    }
                };
                // Tab changes in the admin control resize the window directly through
                // SetSummaryDisplay.
                adminUCMain.TabChanged += AdminUC_TabChanged;
            }
            catch (Exception ex)
            {
                ReaderLog.Error("MainWindow error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// プロパティ変更イベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティ変更を通知
        /// </summary>
        /// <param name="name">プロパティ名</param>
        protected void OnPropertyChanged(string name)
        {
            // With no subscriber, PropertyChanged is null and nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// 終了ボタン(フラグ)
        /// </summary>
        private bool _isBtnEndEnabled = true;
        public bool isBtnEndEnabled
        {
            get { return this._isBtnEndEnabled; }
            set
            {
                // The value is only stored and announced when it differs, so setting the same
                // value again raises no event. The reboot and shutdown flags below follow the same
                // rule and also write a log line.
                if (_isBtnEndEnabled != value)
                {
                    _isBtnEndEnabled = value;
                    this.OnPropertyChanged("isBtnEndEnabled");
                }
            }
        }

        /// <summary>
        /// 再起動ボタン(フラグ)
        /// </summary>
        private bool _isBtnRebootEnabled = true;
        public bool isBtnRebootEnabled
        {
            get { return this._isBtnRebootEnabled; }
            set
            {
                if (_isBtnRebootEnabled != value)
                {
                    _isBtnRebootEnabled = value;
                    ReaderLog.Info("isBtnRebootEnabled");
                    this.OnPropertyChanged("isBtnRebootEnabled");
                }
            }
        }

        /// <summary>
        /// シャットダウンボタン(フラグ)
        /// </summary>
        private bool _isBtnShutdownEnabled = true;
        public bool isBtnShutdownEnabled
        {
            get { return this._isBtnShutdownEnabled; }
            set
            {
                if (_isBtnShutdownEnabled != value)
                {
                    _isBtnShutdownEnabled = value;
                    ReaderLog.Info("isBtnShutdownEnabled");
                    this.OnPropertyChanged("isBtnShutdownEnabled");
                }
            }
        }

        /// <summary>
        /// 指定されたパスの画像を患者画面イメージに表示します。
        /// </summary>
        private void SetImage(string path)
        {
            // 画像の準備
            BitmapImage image = new BitmapImage(new Uri(path, UriKind.Absolute));
            // ビットマップをイメージコントロールにセットする
            PatientScreenImage.Source = image;
        }

        //ウィンドウステータスの変更
        private void Window_StateChanged(object sender, EventArgs e)
        {
            // Any state other than Minimized, in practice Maximized, is forced back to Normal, so
            // the window can be minimized but never maximized. Setting Normal raises this event
            // again, and that second pass changes nothing.
            ReaderLog.Info("[Info] Window_StateChanged this.WindowState={0}", WindowState);

            //最小化以外は通常に戻す
            if (!(WindowState == WindowState.Minimized))
            {
                //通常戻し
                WindowState = WindowState.Normal;
            }
        }

        //アプリ終了処理
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // e.Cancel is left false, so the close goes ahead; the window's only part is setting
            // endFlag on the main thread object.
            ReaderLog.Info("MainWindow Closing called");

            //メインスレッドに終了を伝える
            fMainThread.endFlag = true;
        }

        /// <summary>
        /// メインディスプレイ表示関数 
        /// </summary>
        public int ShowMainDisplay()
        {
            // The work is only queued on the Dispatcher, so the method returns 0 at once whatever
            // happens. The catch covers only the queuing; exceptions inside the queued action are
            // not caught here.
            try
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    int left = 0, top = 0, width = 0, height = 0;
                    // A placeholder that GetShowSubDisplayPointGet overwrites with the navigation
                    // display bounds when it finds that display.
                    var rect = new System.Drawing.Rectangle(0, 0, 0, 0);
                    // メインディスプレイ取得
                    if (ShowMainDisplayPointGet(ref left, ref top, ref width, ref height) == 0)
                    {
                        // If the window is taller or wider than the chosen display, it is
                        // minimized and left where it is. For example, a Height of 800 on a
                        // 1280x720 display minimizes it.
                        if (Width > width || Height > height)
                        {
                            WindowState = WindowState.Minimized;
                            ReaderLog.Info("Small Size Display. ShowMainDisplay is Minimized. Display w/h {0}/{1}. ShowSize w/h {2}/{3}", width, height, Width, Height);
                            return;
                        }
                        var mainDispRect = new System.Drawing.Rectangle(left, top, width, height);
                        // Window coordinates are doubles, so they are rounded to build a
                        // System.Drawing.Rectangle comparable with the display bounds.
                        var mainRect = new System.Drawing.Rectangle(
                            (int)Math.Round(Left),
                            (int)Math.Round(Top),
                            (int)Math.Round(Width),
                            (int)Math.Round(Height)
                        );
                        // メインディスプレイとの重なりチェック
                        if (!mainDispRect.IntersectsWith(mainRect))
                        {
                            // The window lies entirely off the main display, so it is moved back
                            // to that display's top-left corner.
                            ReaderLog.Info("ShowMainDisplay is Outside Area. Reset ShowMainDisplay.");
                            // 初期値で表示
                            Top = top;
                            Left = left;
                            return;
                        }
                        // ナビゲーションディスプレイ表示領域取得
                        if (GetShowSubDisplayPointGet(ref rect) == 0)
                        {
                            // Even a partial overlap with the navigation display resets the
                            // window. If that display is not found (return 1), this check is
                            // skipped and the current position is kept.
                            if (mainRect.IntersectsWith(rect))
                            {
                                ReaderLog.Info("MainDisplay Overlap With NavigationDisplay. Reset ShowMainDisplay.");
                                // 初期値で表示
                                Top = top;
                                Left = left;
                                return;
                            }
                        }
                    }
                    else
                    {
                        // No usable main display was found, so the window is minimized instead of
                        // moved.
                        WindowState = WindowState.Minimized;
                        ReaderLog.Info("ShowMainDisplay is Minimized");
                    }
                }));
            }
            catch (Exception ex)
            {
                ReaderLog.Error("ShowMainDisplay Exception msg:{0}", ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// メインディスプレイ情報取得関数 
        /// </summary>
        /// <param name="left">表示座標X</param>
        /// <param name="top">表示座標Y</param>
        /// <param name="width">表示幅</param>
        /// <param name="height">表示高さ</param>
        private int ShowMainDisplayPointGet(ref int left, ref int top, ref int width, ref int height)
        {
            // Returns 0 with the bounds of the chosen display in the ref arguments, or 1 with them
            // unchanged. If the primary screen is not the navigation display, the primary is
            // chosen. Otherwise the first other connected screen with at least one resolution is
            // chosen.
            ReaderLog.Debug("execute");
            // プライマリディスプレイ取得
            // 全ディスプレイ情報取得
            var displays = System.Windows.Forms.Screen.AllScreens;
            // System screens are matched to the connection list by DeviceName. An entry with an
            // empty Resolutions list is treated as not connected.
            List<AllScreen> nowConnectDisplay = AllScreen.CreateDisplayList();
            bool isPrimary = false;
            // The configured navigation display name is compared with DeviceString, not with
            // DeviceName.
            string primaryDeviceName = Configure.DEF_NAVIGATION_DISPLAY_NAME;
            int i = 0;
            int primaryIndex = -1;
            int primaryDeviceIndex = 0;
            foreach (var display in displays)
            {
                // ディスプレイの接続情報を取得
                int index = -1;
                foreach (AllScreen f_nowChkScreens in nowConnectDisplay)
                {
                    // index counts positions in nowConnectDisplay, so the exact entry matched for
                    // the primary can be skipped in the second pass.
                    index++;
                    // デバイス名が一致する
                    if (display.DeviceName == f_nowChkScreens.DeviceName && display.Primary
                            && f_nowChkScreens.Resolutions.Count != 0)
                    {
                        // プライマリの接続情報を取得
                        if (primaryDeviceName != f_nowChkScreens.DeviceString)
                        {
                            // 呼ばれた側に画面情報渡す
                            left = display.Bounds.Left;
                            top = display.Bounds.Top;
                            width = display.Bounds.Width;
                            height = display.Bounds.Height;
                            // プライマリの情報取得
                            ReaderLog.Debug("ShowMainWindowPoint Left = {0}, Top = {1}", left, top);
                            return 0;
                        }
                        // The primary is the navigation display. Its screen position i and list
                        // position index are remembered, and both loops stop.
                        isPrimary = true;
                        primaryIndex = index;
                        primaryDeviceIndex = i;
                        ReaderLog.Info("NavigationDisplay isPlimary");
                        break;
                    }
                }
                i++;
                // i has already been advanced, so primaryDeviceIndex keeps the position of the
                // primary screen itself. If no primary with resolutions was found at all,
                // isPrimary stays false and the method returns 1.
                if (isPrimary)
                {
                    break;
                }
            }
            // プライマリがナビゲーションに指定した場合は次のディスプレイを使用
            if (isPrimary)
            {
                // Trace with screens [A primary, navigation; B] and list [A, B]: pass one records
                // 0/0. Here, screen A skips entry 0 and entry 1 does not match its name. Screen B
                // matches entry 1, so B's bounds are returned.
                i = 0;
                foreach (var display in displays)
                {
                    int index = -1;
                    foreach (AllScreen f_nowChkScreens in nowConnectDisplay)
                    {
                        index++;
                        // Only the exact screen/entry pair of the primary is skipped; every other
                        // pair is still tested.
                        if (index != primaryIndex || i != primaryDeviceIndex)
                        {
                            // デバイス名が一致する
                            if (display.DeviceName == f_nowChkScreens.DeviceName
                                && f_nowChkScreens.Resolutions.Count != 0)
                            {
                                // 呼ばれた側に画面情報渡す
                                left = display.Bounds.Left;
                                top = display.Bounds.Top;
                                width = display.Bounds.Width;
                                height = display.Bounds.Height;
                                ReaderLog.Debug("ShowMainWindowPoint Left = {0}, Top = {1}", left, top);
                                return 0;
                            }
                        }
                    }
                    i++;
                }
            }
            // Reached when no screen matched, either in the first pass or after the primary was
            // excluded.
            return 1;
        }

        // ナビゲーションディスプレイ表示領域取得関数
        private int GetShowSubDisplayPointGet(ref System.Drawing.Rectangle rect)
        {
            // 物理ディスプレイ情報を取得
            var System_Displays = System.Windows.Forms.Screen.AllScreens;
            // Unlike ShowMainDisplayPointGet, primacy is ignored: the first connected screen whose
            // DeviceString equals the navigation display name wins.
            List<AllScreen> nowConnectDisplay = AllScreen.CreateDisplayList();
            string primaryDeviceName = Configure.DEF_NAVIGATION_DISPLAY_NAME;

            int i = 0, j = 0;
            foreach (var System_Display in System_Displays)
            {
                // ディスプレイの接続情報を取得
                j = -1;
                foreach (AllScreen f_nowChkScreens in nowConnectDisplay)
                {
                    j++;
                    // デバイス名が一致する
                    if (System_Display.DeviceName == f_nowChkScreens.DeviceName
                        && f_nowChkScreens.DeviceString == primaryDeviceName
                        && f_nowChkScreens.Resolutions.Count != 0)
                    {
                        // 呼ばれた側に画面情報渡す
                        rect = System_Display.Bounds;
                        return 0;
                    }
                }
                i += 1;
            }

            // No navigation display found; rect keeps whatever the caller passed in.
            return 1;
        }

        /// <summary>
        /// The indexes set by these buttons (10 here, and 1, 7 and 6 below) select tabs in
        /// AdminWindowUserControlMain and must follow its tab order.
        /// </summary>
        private void btnEnd_Click(object sender, RoutedEventArgs e)
        {
            //終了画面へ移動
            this.adminUCMain.SelectedIndex = 10;
        }

        /// <summary>
        /// アプリケーションを終了させる
        /// </summary>
        public void appEnd()
        {
            // The log is ended before Environment.Exit, because Exit ends the process with code 0
            // and no code after it in this method runs.
            ReaderLog.Info("************   FaceAuthReader Exit  ************");
            ReaderLog.endLog();
            System.Environment.Exit(0);
        }

        /// <summary>
        /// 最小化ボタン押下時イベント
        /// </summary>
        /// <param name="sender">センダーイベント</param>
        /// <param name="e">ルーテッドイベント </param>
        private void btnMinimum_Click(object sender, RoutedEventArgs e)
        {
            //最小化する
            this.WindowState = WindowState.Minimized;
        }

        // 設定ツール起動処理
        private void settingMessageToolBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The tool path is relative to the application's startup folder; a missing file is
                // only logged.
                var exePath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, Configure.DEF_SETTING_TOOL_FILE_PATH);
                if (!System.IO.File.Exists(exePath))
                {
                    ReaderLog.Error("FaceAuthReaderSettingTool Module not found.");
                    return;
                }

                // Process.Start may return null when no new process is started; that case is
                // logged as a failure below.
                var isProcessRunning = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
                {
                    FileName = exePath,
                    UseShellExecute = true,
                    CreateNoWindow = true,
                });
                ReaderLog.Info("start SettingTool");
                ReaderLog.Debug("path:{0}", exePath);
                if (isProcessRunning == null)
                {
                    ReaderLog.Error("Failed to start SettingTool.");
                    return;
                }
            }
            catch (Exception ex)
            {
                ReaderLog.Error("btnSettingTool_Click error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
            }
        }

        //設定画面へ移動する処理
        private void settingToolBtn_Click(object sender, RoutedEventArgs e)
        {
            //設定ツール画面へ移動
            this.adminUCMain.SelectedIndex = 1;
        }

        private void adminRebootBtn_Click(object sender, RoutedEventArgs e)
        {
            //再起動画面へ移動
            this.adminUCMain.SelectedIndex = 7;
        }

        private void adminShutdownBtn_Click(object sender, RoutedEventArgs e)
        {
            //シャットダウン画面へ移動
            this.adminUCMain.SelectedIndex = 6;
        }

        //操作モード設定
        public void setProcessMode(CommConst.DEF_PROCESS_MODE modeResult)
        {
            try
            {
                // The log line is written at once, while the label change is queued on the
                // Dispatcher. A mode not listed in the switch leaves the label as it was.
                ReaderLog.Info("setProcessMode Execute. OperatonMode:{0}", modeResult);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    switch (modeResult)
                    {
                        case CommConst.DEF_PROCESS_MODE.MODE_UNMANNED:
                            adminWindowUserControlMain.LblProcessMode.Content = "無人運転";
                            break;

                        case CommConst.DEF_PROCESS_MODE.MODE_PIN:
                            adminWindowUserControlMain.LblProcessMode.Content = "暗証番号認証固定";
                            break;

                        case CommConst.DEF_PROCESS_MODE.MODE_VISUALLY:
                            adminWindowUserControlMain.LblProcessMode.Content = "目視確認";
                            break;

                        default:
                            break;
                    }
                }));
            }
            catch (Exception dr)
            {
                ReaderLog.Error("setProcessMode error. msg={0} stackTrace={1}", dr.Message, dr.StackTrace);

            }
        }

        public void setMainStatus(CommConst.DEF_APP_STAUTS val)
        {
            try
            {
                // Each status sets text, background and foreground together; STANDBY_SCREEN and
                // STANDBY_SCREEN_OUTSIDE share the blue scheme. The default branch changes only
                // the background to white and keeps the previous text and foreground.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    switch (val)
                    {
                        case CommConst.DEF_APP_STAUTS.STATUS_NONE:
                            adminUCMain.LblMainStatus.Content = "未起動";
                            adminUCMain.LblMainStatus.Background = System.Windows.Media.Brushes.Gray;
                            adminUCMain.LblMainStatus.Foreground = System.Windows.Media.Brushes.White;
                            break;
                        case CommConst.DEF_APP_STAUTS.STATUS_OK:
                            adminUCMain.LblMainStatus.Content = "起動中";
                            adminUCMain.LblMainStatus.Background = System.Windows.Media.Brushes.Yellow;
                            adminUCMain.LblMainStatus.Foreground = System.Windows.Media.Brushes.Black;
                            break;
                        case CommConst.DEF_APP_STAUTS.STANDBY_SCREEN:
                            adminUCMain.LblMainStatus.Content = "待機中";
                            adminUCMain.LblMainStatus.Background = System.Windows.Media.Brushes.Blue;
                            adminUCMain.LblMainStatus.Foreground = System.Windows.Media.Brushes.White;
                            break;
                        case CommConst.DEF_APP_STAUTS.STANDBY_SCREEN_OUTSIDE:
                            adminUCMain.LblMainStatus.Content = "使用中";
                            adminUCMain.LblMainStatus.Background = System.Windows.Media.Brushes.Blue;
                            adminUCMain.LblMainStatus.Foreground = System.Windows.Media.Brushes.White;
                            break;
                        case CommConst.DEF_APP_STAUTS.STATUS_NO:
                            adminUCMain.LblMainStatus.Content = "終了中";
                            adminUCMain.LblMainStatus.Background = System.Windows.Media.Brushes.Yellow;
                            adminUCMain.LblMainStatus.Foreground = System.Windows.Media.Brushes.Black;
                            break;
                        case CommConst.DEF_APP_STAUTS.ABNORMALITY_LIGHT:
                            adminUCMain.LblMainStatus.Content = "顔認証不可";
                            adminUCMain.LblMainStatus.Background = System.Windows.Media.Brushes.Orange;
                            adminUCMain.LblMainStatus.Foreground = System.Windows.Media.Brushes.White;
                            break;
                        case CommConst.DEF_APP_STAUTS.ABNORMALITY_HEAVY:
                            adminUCMain.LblMainStatus.Content = "システムエラー";
                            adminUCMain.LblMainStatus.Background = System.Windows.Media.Brushes.Red;
                            adminUCMain.LblMainStatus.Foreground = System.Windows.Media.Brushes.White;
                            break;
                        default:
                            adminUCMain.LblMainStatus.Background = System.Windows.Media.Brushes.White;
                            break;
                    }
                }));
            }
            catch (Exception e)
            {
                ReaderLog.Error("setMainStatus error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// メインステータスを取得する
        /// </summary>
        /// <returns></returns>
        public string getMainStatus()
        {
            // Reads the label without the Dispatcher, so the caller must be on the UI thread. The
            // cast gives null when Content is null and throws when Content is not a string.
            return (string)this.adminWindowUserControlMain.LblMainStatus.Content;
        }

        /// <summary>
        /// 顔照合結果を設定する
        /// </summary>
        /// <param name="faceResult">顔照合結果</param>
        public void setFaceVerify(string faceResult)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    adminWindowUserControlMain.LblFaceReify.Content = faceResult;
                })
                );
            }
            catch (Exception e)
            {
                ReaderLog.Error("setFaceVerify error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// 顔照合結果を取得する
        /// </summary>
        /// <returns></returns>
        public string getFaceVerify()
        {
            string res = "";
            try
            {
                // Invoke blocks the calling thread until the UI thread has read the label. The
                // result stays "" if Invoke throws, and is null if the label content is null.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    res = (string)adminWindowUserControlMain.LblFaceReify.Content;
                })
                );
            }
            catch (Exception f_e)
            {
                ReaderLog.Error("getFaceVerify error. msg={0} stackTrace={1}", f_e.Message, f_e.StackTrace);
            }
            return res;
        }

        /// <summary>
        /// FANステータスを設定する
        /// </summary>
        /// <param name="fanStatus">FANステータス</param>
        public void setFANStatus(string fanStatus)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    adminWindowUserControlMain.LblFANStatus.Content = fanStatus;
                })
                );
            }
            catch (Exception e)
            {
                ReaderLog.Error("setFANStatus error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// アプリバージョンを設定する
        /// </summary>
        /// <param name="appVer">アプリバージョン</param>
        public void setAppVer(string appVer)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    adminWindowUserControlMain.LblAppVer.Content = appVer;
                }));
            }
            catch (Exception e)
            {
                ReaderLog.Error("setAppVer error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
        }

        // エラー情報　メッセージエリア
        public void setErrorMessage(string messaggeArea)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // A message is written only when it clears the area (null or empty) or the
                    // area is empty, so the first error stays shown until cleared. For example,
                    // "A" then "B" leaves "A", while "A", "" and then "B" leaves "B".
                    if (string.IsNullOrEmpty(messaggeArea) || string.IsNullOrEmpty(adminWindowUserControlMain.LblMessageAreaText.Text))
                    {
                        adminWindowUserControlMain.LblMessageAreaText.Text = messaggeArea;
                    }
                }));
            }
            catch (Exception e)
            {
                ReaderLog.Error("setErrorMessage error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
        }

        // サーバー返却　エラー情報　メッセージエリア
        public void setErrorDetailMessage(string retCode)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The detail area follows the same write-only-when-empty-or-clearing rule.
                    // Because of "as string", content that is not a string counts as empty and is
                    // overwritten.
                    if (string.IsNullOrEmpty(retCode) || string.IsNullOrEmpty(adminWindowUserControlMain.LblErrorDetailMessageArea.Content as string))
                    {
                        adminWindowUserControlMain.LblErrorDetailMessageArea.Content = retCode;
                    }
                }));
            }
            catch (Exception e)
            {
                ReaderLog.Error("setErrorDetailMessage error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
        }

        public void setErrorBranchNo(string branchNo)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The branch-number area also follows the write-only-when-empty-or-clearing
                    // rule.
                    if (string.IsNullOrEmpty(branchNo) || string.IsNullOrEmpty(adminWindowUserControlMain.LblErrorCodeArea.Content as string))
                    {
                        adminWindowUserControlMain.LblErrorCodeArea.Content = branchNo;
                    }
                }));
            }
            catch (Exception e)
            {
                ReaderLog.Error("setErrorBranchNo error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
        }

        public void setDeviceName(string devName)
        {
            ReaderLog.Debug("testLog：MainWindow.setDeviceName execute");
            try
            {
                // The device name is always overwritten, unlike the error areas.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    adminWindowUserControlMain.LblDeviceName.Content = devName;
                }));
            }
            catch (Exception e) {
                ReaderLog.Error("setDeviceName error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
        }

        public void enabledButton(bool bFlg)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The three flag setters raise PropertyChanged for bound buttons. The two Yes
                    // buttons in the admin control are switched directly, so all five follow bFlg
                    // together.
                    this.isBtnEndEnabled = bFlg;
                    this.isBtnRebootEnabled = bFlg;
                    this.isBtnShutdownEnabled = bFlg;
                    this.adminUCMain.shutdownBtnYes.IsEnabled = bFlg;
                    this.adminUCMain.restartBtnYes.IsEnabled = bFlg;
                }));
            }
            catch (Exception e)
            {
                ReaderLog.Error("enabledButton error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// 患者画面イメージを表示する
        /// </summary>
        /// <param name="displayID">画面ID</param>
        public void ShowPatientScreen(int displayID)
        {
            try
            {
                // The image is looked up as a resource named after the screen ID in the
                // FaceAuthReader assembly, for example ".../patientScreen/3.png" for 3.
                string uriString = string.Format("pack://application:,,,/FaceAuthReader;component/Resource/patientScreen/{0}.png", displayID);
                ReaderLog.Debug("uriString=" + uriString);
                // Invoke waits for the UI thread, and exceptions thrown by SetImage come back
                // through Invoke to the catch below.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    SetImage(uriString);
                }));
            }
            catch (Exception e)
            {
                ReaderLog.Error("Error = {0} ,StackTrace = {1}", e.Message, e.StackTrace);
            }
        }

        // タブ切替時のイベント
        private void AdminUC_TabChanged(object sender, CommConst.TAB_INDEX tabIndex)
        {
            // Any tab change in the admin control goes straight to the width rule in
            // SetSummaryDisplay.
            SetSummaryDisplay(tabIndex);
        }

        // 選択タブに応じたメイン画面サイズ設定
        private void SetSummaryDisplay(CommConst.TAB_INDEX selectedTabIndex)
        {
            // Flag 0 always uses the narrow width. Flag 1 uses the wide width only on the TOP tab
            // and narrow otherwise. Any other value leaves the width unchanged. MainGrid is
            // resized together with the window.
            int allowFlag = Configure.DEF_SUBWINDOW_SUMMARY_DISPLAY_ALLOW_FLAG;
            if (allowFlag == 0)
            {
                this.Width = this.MinWidth;
                MainGrid.Width = this.MinWidth;
                return;
            }
            if (allowFlag == 1)
            {
                if (selectedTabIndex == CommConst.TAB_INDEX.TOP)
                {
                    this.Width = this.MaxWidth;
                    MainGrid.Width = this.MaxWidth;
                    return;
                }
                this.Width = this.MinWidth;
                MainGrid.Width = this.MinWidth;
            }
        }

        /// <summary>
        /// サウンドコントローラを設定する
        /// </summary>
        /// <param name="controller">サウンドコントローラ</param>
        public void SetSoundController(SoundController controller)
        {
            ReaderLog.Info("SetSoundController Execute.");
            // The same controller is shared by the sub window and the admin control, and
            // fSubWindow must already have been created by the constructor.
            fSubWindow.SetSoundController(controller);
            adminUCMain.SetSoundController(controller);
        }
    }
}
