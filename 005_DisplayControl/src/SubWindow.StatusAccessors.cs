/*
 * Gives the SubWindow partial class its cross-thread accessors for the admin status panel, window
 * placement on a display, and process shutdown. Each setter queues a label update on the window's
 * Dispatcher with BeginInvoke and returns at once. Each getter, except getMainStatus, uses the
 * synchronous Invoke so its local result is filled before it returns. ShowMainDisplay calls
 * ShowMainDisplayPointGet to choose a display, then either minimizes the window or moves it onto
 * that display. The three error-area setters share a rule: the first non-empty value stays until
 * an empty or null value clears the field.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EvdeLio;
using System.Windows.Media.Animation;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.Windows.Interop;
using Brushes = System.Windows.Media.Brushes;




namespace DisplayControl
{
    /// <summary>
    /// SubWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SubWindow : Window, ISubWindow
    {
        /// <summary>
        /// Queues the placement work on the UI thread and always returns 0, whatever the queued
        /// work later decides. The catch only sees exceptions raised while queuing. Exceptions
        /// thrown inside the lambda surface later on the dispatcher thread, not here.
        /// </summary>
        public int ShowMainDisplay()
        {
            try
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // These stay 0 if no display is found, because ShowMainDisplayPointGet only
                    // writes them on its success path.
                    int left = 0;
                    int top = 0;
                    int width = 0;
                    int height = 0;

                    // A result of 0 means a usable display was found and its bounds were written
                    // to the four refs. Any other result falls through to minimizing the window.
                    if (ShowMainDisplayPointGet(ref left, ref top, ref width, ref height) == 0) //メインディスプレイありの時
                    {
                        //メインディスプレイの大きさが本アプリケーションの大きさより小さい場合、本アプリケーションを最小化する
                        if (this.Width > width || this.Height > height)
                        {
                            // Minimizes when the window is wider or taller than the display in
                            // either dimension. For example, a 2000x800 window on a 1920x1080
                            // display is minimized even though its height fits.
                            this.WindowState = WindowState.Minimized;
                            ReaderLog.Info("Small Size Display. ShowMainDisplay is Minimized. Display w/h {0}/{1}. ShowSize w/h {2}/{3}", width, height, this.Width, this.Height);
                        }
                        else
                        {
                            // アプリの左上、本アプリの左上、アプリの大きさ、本アプリの矩形が重なっていない場合は、本アプリの左上を、アプリの左上に移動
                            Rectangle displayRect = new Rectangle(left,
                                                                                                           top,
                                                                                                           width,
                                                                                                           height);
                            // The window's double-valued position and size are rounded to whole
                            // numbers so they can be compared with the display's integer bounds.
                            Rectangle showWindowRect = new Rectangle((int)Math.Round(this.Left),
                                                                     (int)Math.Round(this.Top),
                                                                     (int)Math.Round(this.Width),
                                                                     (int)Math.Round(this.Height));

                            // System.Drawing's IntersectsWith uses strict comparisons, so
                            // rectangles that only share an edge do not intersect. A window at
                            // Left=1920 next to a display spanning 0 to 1920 is therefore moved.
                            // Only the top-left corner is reset; the size is kept.
                            if (!displayRect.IntersectsWith(showWindowRect))
                            {
                                ReaderLog.Info("ShowMainDisplay is Outside Area. Reset ShowMainDisplay.");
                                this.Top = top;
                                this.Left = left;
                            }
                        }
                    }
                    else //メインディスプレイなしの時
                    {
                        // Without a usable display the window is minimized rather than positioned,
                        // so it stays out of sight until a later call finds one.
                        this.WindowState = WindowState.Minimized;
                        ReaderLog.Info("ShowMainDisplay is Minimized");
                    }
                }));
            }
            catch (Exception e)
            {
                ReaderLog.Error("ShowMainDisplay Exception msg:{0}", e.ToString());
            }

            return 0;
        }

        /// <summary>
        /// ユニットの名前の設定
        /// </summary>
        /// <param name="devName"></param>
        public void setDeviceName(string devName)
        {
            ReaderLog.Debug("testLog：MainWindow.setDeviceName execute");
            try
            {
                // The label update is queued asynchronously, so a caller that reads the label
                // right after this call may still see the old value.
                this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        adminWindowUserControl.LblDeviceName.Content = devName;
                    }
                ));


            }
            catch (Exception e)
            {
                ReaderLog.Error("setDeviceName error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
        }
        /// <summary>
        /// 顔認証情報の設定
        /// </summary>
        /// <param name="faceResult"></param>
        public void setFaceVerify(string faceResult)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Writes the same label that getFaceVerify reads back.
                    adminWindowUserControl.LblFaceReify.Content = faceResult;
                }
                ));
            }
            catch (Exception e)
            {
                ReaderLog.Error("setFaceVerify error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
        }
        /// <summary>
        /// 顔認証情報の取得
        /// </summary>
        /// <returns></returns>
        public string getFaceVerify()
        {
            string res = "";
            try
            {
                // Invoke blocks until the lambda has run on the UI thread, which is why res holds
                // the label value when it is returned. The cast throws if Content is not a string.
                // Invoke rethrows that here, so the catch logs it and the method returns the empty
                // string. A null Content is returned as null.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    res = (string)adminWindowUserControl.LblFaceReify.Content;
                }
                ));
            }
            catch (Exception e)
            {
                ReaderLog.Error("getFaceVerify error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
            return res;
        }
        /// <summary>
        /// FAN取出機-ステータスの設定
        /// </summary>
        /// <param name="fanStatus"></param>
        public void setFANStatus(string fanStatus)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Same queued pattern as the other setters; this value has no matching getter
                    // in this class.
                    adminWindowUserControl.LblFANStatus.Content = fanStatus;
                }
                ));
            }
            catch (Exception e)
            {
                ReaderLog.Error("setFANStatus error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
        }
        /// <summary>
        /// アプリケーションバージョン表示エリアの設定 
        /// </summary>
        /// <param name="appVer"></param>
        public void setAppVer(string appVer)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    adminWindowUserControl.LblAppVer.Content = appVer;
                }
                ));
            }
            catch (Exception e)
            {
                ReaderLog.Error("setAppVer error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }

        }
        /// <summary>
        /// メッセージエリアの設定
        /// </summary>
        /// <param name="messaggeArea"></param>
        public void setErrorMessage(string messaggeArea)
        {
            try
            {
                // The check runs on the UI thread at dispatch time, so it compares against the
                // text current when the work runs, not when the method was called.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // A new message is written only if it is empty or null, which clears the area,
                    // or if the area is currently empty. For example, with "A" shown, setting "B"
                    // leaves "A"; setting "" clears it; setting "B" again then shows "B".
                    if (string.IsNullOrEmpty(messaggeArea)
                        || string.IsNullOrEmpty(adminWindowUserControl.LblMessageAreaText.Text))
                    {
                        adminWindowUserControl.LblMessageAreaText.Text = messaggeArea;
                    }
                }
                ));
            }
            catch (Exception e)
            {
                ReaderLog.Error("setErrorMessage error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
        }
        /// <summary>
        /// メッセージエリアの取得
        /// </summary>
        /// <returns></returns>
        public string getErrorMessage()
        {
            string res = "";
            try
            {
                // Reads the Text property, unlike the other error getters, which read Content.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    res = adminWindowUserControl.LblMessageAreaText.Text;
                }
                ));
            }
            catch (Exception e)
            {
                ReaderLog.Error("getErrorMessage error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
            return res;
        }
        /// <summary>
        /// エラー詳細エリアの設定
        /// </summary>
        /// <param name="retCode"></param>
        public void setErrorDetailMessage(string retCode)
        {
            try
            {
                // Applies the same first-message-wins rule as setErrorMessage to the error detail
                // label.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Content as string yields null for non-string content, so such content counts
                    // as empty and may be overwritten.
                    if (string.IsNullOrEmpty(retCode)
                        || string.IsNullOrEmpty(adminWindowUserControl.LblErrorDetailMessageArea.Content as string))
                    {
                        adminWindowUserControl.LblErrorDetailMessageArea.Content = retCode;
                    }
                }
                ));
            }
            catch (Exception e)
            {
                ReaderLog.Error("setErrorDetailMessage error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// エラー詳細エリアの取得
        /// </summary>
        /// <returns></returns>
        public string getErrorDetailMessage()
        {
            string res = "";
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // Unlike the setter's "as string", this hard cast throws on non-string
                    // content. That exception is caught below, and an empty string is returned.
                    res = (string)adminWindowUserControl.LblErrorDetailMessageArea.Content;
                }
                ));
            }
            catch (Exception e)
            {
                ReaderLog.Error("getErrorDetailMessage error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
            return res;
        }
        /// <summary>
        /// エラーコードエリアの設定
        /// </summary>
        /// <param name="branchNo"></param>
        public void setErrorBranchNo(string branchNo)
        {
            try
            {
                // Applies the same first-message-wins rule to the error code label, so the code
                // and detail labels can hold values from different calls if only one is cleared.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (string.IsNullOrEmpty(branchNo)
                        || string.IsNullOrEmpty(adminWindowUserControl.LblErrorCodeArea.Content as string))
                    {
                        adminWindowUserControl.LblErrorCodeArea.Content = branchNo;
                    }
                }
                ));
            }
            catch (Exception e)
            {
                ReaderLog.Error("setErrorBranchNo error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
        }
        /// <summary>
        /// エラーコードエリアの取得
        /// </summary>
        /// <returns></returns>
        public string getErrorBranchNo()
        {
            string res = "";
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // Returns the label content synchronously, with the same null and cast
                    // behaviour as getErrorDetailMessage.
                    res = (string)adminWindowUserControl.LblErrorCodeArea.Content;
                }
                ));
            }
            catch (Exception e)
            {
                ReaderLog.Error("getErrorBranchNo error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
            return res;
        }

        /// <summary>
        /// 運転モードの設定
        /// </summary>
        /// <param name="modeResult"></param>
        public void setProcessMode(CommConst.DEF_PROCESS_MODE modeResult)
        {
            try
            {
                // Logged before queuing, so the log shows the requested mode even if the label
                // update never runs.
                ReaderLog.Info("setProcessMode Execute. OperatonMode:{0}", modeResult);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Only the three listed modes change the label. Any other value leaves the
                    // previous mode text unchanged.
                    switch (modeResult)
                    {
                        case CommConst.DEF_PROCESS_MODE.MODE_UNMANNED:
                            adminWindowUserControl.LblProcessMode.Content = "無人運転";
                            break;
                        case CommConst.DEF_PROCESS_MODE.MODE_PIN:
                            adminWindowUserControl.LblProcessMode.Content = "暗証番号認証固定";
                            break;
                        case CommConst.DEF_PROCESS_MODE.MODE_VISUALLY:
                            adminWindowUserControl.LblProcessMode.Content = "目視確認";
                            break;
                    }
                }
                ));
            }
            catch (Exception e)
            {
                ReaderLog.Error("setProcessMode error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
        }
        /// <summary>
        /// アプリケーション状態の設定
        /// </summary>
        /// <param name="val"></param>
        public void setMainStatus(CommConst.DEF_APP_STAUTS val)
        {
            try
            {
                // Writes to adminUC, while the other accessors here write to
                // adminWindowUserControl.
                this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Each listed state sets the text, background and foreground together, so
                        // a state's colours never mix with the previous state's.
                        switch (val)
                        {
                            case CommConst.DEF_APP_STAUTS.STATUS_NONE:
                                adminUC.LblMainStatus.Content = "未起動";
                                adminUC.LblMainStatus.Background = Brushes.Gray;
                                adminUC.LblMainStatus.Foreground = Brushes.White;
                                break;
                            case CommConst.DEF_APP_STAUTS.STATUS_OK:
                                adminUC.LblMainStatus.Content = "起動中";
                                adminUC.LblMainStatus.Background = Brushes.Yellow;
                                adminUC.LblMainStatus.Foreground = Brushes.Black;
                                break;
                            case CommConst.DEF_APP_STAUTS.STANDBY_SCREEN:
                                adminUC.LblMainStatus.Content = "待機中";
                                adminUC.LblMainStatus.Background = Brushes.Blue;
                                adminUC.LblMainStatus.Foreground = Brushes.White;
                                break;
                            case CommConst.DEF_APP_STAUTS.STANDBY_SCREEN_OUTSIDE:
                                adminUC.LblMainStatus.Content = "使用中";
                                adminUC.LblMainStatus.Background = Brushes.Blue;
                                adminUC.LblMainStatus.Foreground = Brushes.White;
                                break;
                            case CommConst.DEF_APP_STAUTS.STATUS_NO:
                                adminUC.LblMainStatus.Content = "終了中";
                                adminUC.LblMainStatus.Background = Brushes.Yellow;
                                adminUC.LblMainStatus.Foreground = Brushes.Black;
                                break;
                            case CommConst.DEF_APP_STAUTS.ABNORMALITY_LIGHT:
                                adminUC.LblMainStatus.Content = "顔認証不可";
                                adminUC.LblMainStatus.Background = Brushes.Orange;
                                adminUC.LblMainStatus.Foreground = Brushes.White;
                                break;
                            case CommConst.DEF_APP_STAUTS.ABNORMALITY_HEAVY:
                                adminUC.LblMainStatus.Content = "システムエラー";
                                adminUC.LblMainStatus.Background = Brushes.Red;
                                adminUC.LblMainStatus.Foreground = Brushes.White;
                                break;
                            // For an unlisted value, only the background is reset to white. The
                            // previous text and foreground colour stay.
                            default:
                                adminUC.LblMainStatus.Background = Brushes.White;
                                break;
                        }
                    }
                ));
            }
            catch (Exception e)
            {
                ReaderLog.Error("setMainStatus error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
        }
        /// <summary>
        /// アプリケーション状態の取得
        /// </summary>
        /// <returns></returns>
        public string getMainStatus()
        {
            // Reads the label directly, without going through the Dispatcher, and casts its
            // content to string. It returns the Japanese status text set by setMainStatus, not the
            // enum value.
            return (string)adminWindowUserControl.LblMainStatus.Content;
        }
        /// <summary>
        /// ボタンの有効化
        /// </summary>
        /// <param name="bFlg"></param>
        public void enabledButton(bool bFlg)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Only the isBtnEndEnabled field is set, on the UI thread. What that field
                        // controls is handled elsewhere in the class.
                        this.isBtnEndEnabled = bFlg;
                    }
                ));
            }
            catch (Exception e)
            {
                ReaderLog.Error("enabledButton error. msg={0} stackTrace={1}", e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// システム　シャットダウン処理
        /// </summary>
        public void appEnd()
        {
            // The log is written and ended before Environment.Exit, because Exit ends the process
            // and no code after it runs.
            ReaderLog.Info("************   SubWindow Exit  ************");
            ReaderLog.endLog();
            Environment.Exit(0);
        }

        /// <summary>
        /// メインディスプレイの面積取得
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        private int ShowMainDisplayPointGet(ref int left, ref int top, ref int width, ref int height)
        {
            // Returns 0 after writing the chosen display's bounds into the four refs, or 1 when no
            // display qualifies, leaving the refs untouched.
            ReaderLog.Debug("execute");

            Screen[] screens = Screen.AllScreens;                                         // 接続されているスクリーン （化け文字）
            // A screen counts as usable only when an AllScreen entry has the same DeviceName and
            // at least one resolution.
            List<AllScreen> allScreenList = AllScreen.CreateDisplayList();  // 接続されているスクリーン（AllScreen型のリスト型）

            bool isNavigationDisplayOk = false;
            // The configured device string marks which display is the navigation display; a
            // primary screen with this string is passed over.
            string NavigationDisplayDeviceString = Configure.DEF_NAVIGATION_DISPLAY_NAME;
            //Navigation disply画面位置情報
            int screenIndexNavigationDisplay = 0;
            // These two indices record the screen and AllScreen entry of a primary navigation
            // display, so the second pass can skip exactly that pairing.
            int allscreenIndexNavigationDisplay = -1;
            int DisplayIndex = 0;

            // The first pass looks only at the primary screen. If it is usable and is not the
            // navigation display, its bounds are returned at once.
            foreach (Screen screen in screens)                                                     // 1つのスクリーンの処理
            {
                int allScreenIndex = -1;
                foreach (AllScreen allScreen in allScreenList)
                {
                    allScreenIndex++;

                    //スクリーンが"使用中&&Primary&&解像度有り"の場合
                    if (screen.DeviceName == allScreen.DeviceName && screen.Primary == true && allScreen.Resolutions.Count > 0)
                    {
                        //Navigation displayーでない場合、left, top, width, heightを設定して、関数を終了する
                        if (allScreen.DeviceString != NavigationDisplayDeviceString)
                        {
                            left = screen.Bounds.Left;
                            top = screen.Bounds.Top;
                            width = screen.Bounds.Width;
                            height = screen.Bounds.Height;
                            ReaderLog.Debug("ShowMainWindowPoint Left = {0}, Top = {1}", left, top);
                            return 0;
                        }
                        else
                        {
                            //primaryがナビゲーション表示の場合
                            isNavigationDisplayOk = true;
                            allscreenIndexNavigationDisplay = allScreenIndex;               //ナビゲーション表示インデックス
                            screenIndexNavigationDisplay = DisplayIndex;                    //全てのナビゲーション表示インデックスとの関係
                            ReaderLog.Info("NavigationDisplay isPlimary");
                            // This break leaves the inner loop; the flag check below then leaves
                            // the outer loop.
                            break;
                        }
                    }
                }

                // DisplayIndex counts the screens visited so far, so after a match it equals the
                // matching screen's position in screens.
                DisplayIndex++;

                if (isNavigationDisplayOk)
                {
                    break;
                }
            }


            ////////////////////////////////////////
            // メインディスプレイ以外の表示箇所を探す.
            // isNavigationDisplayOkがTrueは、primaryディスプレイがナビゲーションディスプレイですので、他ディスプレイ表示のみが表示される
            ////////////////////////////////////////
            if (isNavigationDisplayOk == true)
            {
                DisplayIndex = 0;
                // For example, with screens [A primary, B] and allScreenList [A as navigation, B],
                // the first pass records the pair (0,0). The second pass skips A with entry 0 and
                // returns B's bounds when it pairs with entry 1.
                foreach (Screen screen in screens)                                                     // 1つのスクリーンの処理
                {
                    int allScreenIndex = -1;
                    foreach (AllScreen allScreen in allScreenList)
                    {
                        allScreenIndex++;

                        //スクリーンに、primaryかつNavigation Displayのインデックスは、表示引数から除く（メインディスプレイで表示したい）
                        if ((allScreenIndex == allscreenIndexNavigationDisplay) && (DisplayIndex == screenIndexNavigationDisplay))
                        {
                            continue;
                        }
                        //スクリーンが"使用中&&解像度有り"の場合
                        if (screen.DeviceName == allScreen.DeviceName && 0 < allScreen.Resolutions.Count)
                        {
                            left = screen.Bounds.Left;
                            top = screen.Bounds.Top;
                            width = screen.Bounds.Width;
                            height = screen.Bounds.Height;

                            ReaderLog.Debug("ShowMainWindowPoint Left = {0}, Top = {1}", left, top);
                            return 0;
                        }
                    }
                    // Advanced after each screen so it stays aligned with the index recorded in
                    // the first pass.
                    DisplayIndex++;
                }
            }

            // Reached when no usable display exists, and ShowMainDisplay then minimizes the
            // window.
            return 1;
        }
    }

}
