/*
 * Routes hardware key presses and releases on the sub-window to the same handlers that touch input
 * uses. Each key handler passes the matching pressed-state overlay element as the sender, and
 * picks its target from the selected tab, the auth message now shown, or page and count fields.
 * The Loaded handler attaches once to the tab control, reports the first tab, and adds shared
 * enter, leave and click handlers to every button the search finds. Each later tab change reports
 * the new tab, wires the header buttons after layout, and clears and then sets
 * isDisplayRenderCompleted around that work. Text helpers shorten names by a Shift-JIS style byte
 * width, and readRitchText loads the terms RTF and reports failures to the main thread as error
 * messages.
 */
namespace DisplayControl {

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;

    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Forms;
    using System.Windows.Input;
    using System.Windows.Threading;

    using EvdeLio;

    using Button = System.Windows.Controls.Button;
    using MouseEventArgs = System.Windows.Input.MouseEventArgs;
    using Size = System.Drawing.Size;
    using TabControl = System.Windows.Controls.TabControl;


    /// <summary>
    /// SubWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SubWindow : Window, ISubWindow {

        /// <summary>
        /// SPゴールドボタン押下時の処理
        /// </summary>
        private void ProvideSubsidyButton_Released(object sender, RoutedEventArgs e)
        {
            // The selected tab index is cast straight to DisplayID, so the order of the tab items
            // must match the enum values. On list 1 the release goes to the medical provide
            // overlay, and on the confirmation screen it goes to the provide-all overlay. On any
            // other screen the key release is ignored.
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {
                case CommMessage.DisplayID.PublicExpenseInformationList1:
                    ProvideSubsidyButton_MouseUp(SP_ProvideMedicalButton_Pressed, e);
                    break;

                case CommMessage.DisplayID.PublicExpenseInformationConfirmation:
                    ProvideSubsidyButton_MouseUp(SP_AllProvideButton_Pressed, e);
                    break;
            }

        }
        /// <summary>
        /// SPゴールドボタン押下時の処理
        /// </summary>
        private void NotProvideSubsidyButton_Pressed(object sender, MouseEventArgs e)
        {            
            // List 1 uses the second not-provide overlay and the confirmation screen uses the
            // third. The release handler below picks the same overlay for each screen, so the
            // mouse-down and mouse-up handlers reach one element as long as the tab does not
            // change in between.
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {
                case CommMessage.DisplayID.PublicExpenseInformationList1:
                    NotProvideSubsidyButton_MouseDown(SP_NotProvideButton2_Pressed, e);
                    break;

                case CommMessage.DisplayID.PublicExpenseInformationConfirmation:
                    NotProvideSubsidyButton_MouseDown(SP_NotProvideButton3_Pressed, e);
                    break;
            }

        }
        /// <summary>
        /// SPゴールドボタン押下時の処理
        /// </summary>
        private void NotProvideSubsidyButton_Released(object sender, RoutedEventArgs e)
        {
            // Mirrors the press handler above with the same screen-to-overlay table, calling the
            // mouse-up side instead of the mouse-down side.
            switch ((CommMessage.DisplayID)tab.SelectedIndex)
            {
                case CommMessage.DisplayID.PublicExpenseInformationList1:
                    NotProvideSubsidyButton_MouseUp(SP_NotProvideButton2_Pressed, e);
                    break;

                case CommMessage.DisplayID.PublicExpenseInformationConfirmation:
                    NotProvideSubsidyButton_MouseUp(SP_NotProvideButton3_Pressed, e);
                    break;
            }

        }

        /// <summary>
        /// 音声案内トグルボタン押下の処理
        /// </summary>
        /// <param name="sender"></param>        
        private void VoiceGuidanceToggle_Pressed(object sender, MouseEventArgs e)
        {

            // mVoiceGuidanceFlg decides whether the ON or the OFF pressed overlay is used. The
            // lookup searches only the content of the currently selected tab, so each tab must
            // hold its own overlays. If the overlay is missing, a warning is logged and the key
            // press is ignored.
            if (mVoiceGuidanceFlg)
            {
                var toggleButton = GetHeaderButton("VoiceGuidanceToggleONPressed");
                if (toggleButton == null)
                {
                    EvdeLio.ReaderLog.Warn("音声案内トグルボタンが見つかりません。");
                    return;
                }
                Standby_VoiceGuidanceToggleON_MouseDown(toggleButton, e);
            }
            else
            {
                var toggleButton = GetHeaderButton("VoiceGuidanceToggleOFFPressed");
                if (toggleButton == null)
                {
                    EvdeLio.ReaderLog.Warn("音声案内トグルボタンが見つかりません。");
                    return;
                }
                Standby_VoiceGuidanceToggleOFF_MouseDown(toggleButton, e);
            }            

        }


        /// <summary>
        /// 音声案内トグルボタン押下の処理
        /// </summary>
        /// <param name="sender"></param>        
        private void VoiceGuidanceToggle_Released(object sender, RoutedEventArgs e)
        {
            // The brightness timer restart and the low-brightness check run before the overlay
            // lookup. They therefore happen even when the lookup fails and the method returns
            // early.
            owner.StartScreenBrightnessChangeTimer();
            owner.CheckScreenBrightnessLow();

            if (mVoiceGuidanceFlg)
            {
                var toggleButton = GetHeaderButton("VoiceGuidanceToggleONPressed");
                if (toggleButton == null)
                {
                    EvdeLio.ReaderLog.Warn("音声案内トグルボタンが見つかりません。");
                    return;
                }
                // This uses the same flag and overlay choice as VoiceGuidanceToggle_Pressed. If
                // mVoiceGuidanceFlg changes between press and release, the release goes to the
                // other overlay.
                Standby_VoiceGuidanceToggleON_MouseUp(toggleButton, e);
            }
            else
            {
                var toggleButton = GetHeaderButton("VoiceGuidanceToggleOFFPressed");
                if (toggleButton == null)
                {
                    EvdeLio.ReaderLog.Warn("音声案内トグルボタンが見つかりません。");
                    return;
                }
                Standby_VoiceGuidanceToggleOFF_MouseUp(toggleButton, e);
            }
        }
        /// <summary>
        /// スマホ利用ボタン押下時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UseSmartPhone_Pressed(object sender, MouseEventArgs e)
        {
            // While SPUsageFlg is false, both the press and the release are dropped. The
            // smartphone button reacts to the key only when that usage is enabled.
            if (_viewModel.SPUsageFlg)
            {
                Standby_UseSmartphonButton_MouseDown(Standby_UseSmartphonButton_Pressed, e);
            }
        }
        /// <summary>
        /// スマホ利用ボタン押下時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UseSmartPhone_Released(object sender, RoutedEventArgs e)
        {
            if (_viewModel.SPUsageFlg)
            {
                Standby_UseSmartphonButton_MouseUp(Standby_UseSmartphonButton_Pressed, e);
            }
        }

        /// <summary>
        /// 顔認証NG押下処理(United/Reties面)
        /// </summary>
        /// <param name="sender">パスコード情報</param>
        /// <param name="e"></param>
        private void FaceAuthNGRetry_Pressed(object sender, MouseEventArgs e)
        {
            // Here sender is an int choice number, not a control, and any other sender type does
            // nothing. With passcode usage on, an empty fText1 maps 1 to face, 2 to PIN and 3 to
            // staff check. The PIN-close message and the second NG message map 1 to the second PIN
            // overlay and 2 to the second staff overlay. For example, sender 3 with an empty
            // fText1 calls StaffAuthButton_MouseDown with PinAuthSelect_StaffCheckPressed.
            if (_viewModel.PasscodeUsageFlg)
            {
                // Each branch compares fText1 with the text SetMessage returns for a message
                // constant, so the branch follows the message shown right now. A text that matches
                // none of the branches leaves the key unhandled.
                if (_viewModel.fText1 == "")
                {
                    // 顔認証NG文言を構築する。                    
                    if (sender is int int1)
                    {
                        switch (int1)
                        {
                            case 1:
                                FaceAuthButton_Pressed(FaceAuthSelectPressed, e);
                                break;
                            case 2:
                                PinAuthButton_Pressed(PinAuthSelectPressed, e);
                                break;
                            case 3:
                                StaffAuthButton_MouseDown(PinAuthSelect_StaffCheckPressed, e);
                                break;
                        }
                    }
                    return;                    
                }
                else if (_viewModel.fText1 == SetMessage(Configure.DEF_FACE_AUTH_PIN_CLOSE_MESSAGE))
                {
                    // ※パスコードインジケータ表示中
                    if (sender is int int1)
                    {
                        switch (int1)
                        {
                            case 1:
                                PinAuthButton_Pressed(PinAuthSelect2Pressed, e);
                                break;
                            case 2:
                                StaffAuthButton_MouseDown(PinAuthSelect2_StaffCheckPressed, e);
                                break;
                        }
                    }
                    return;
                }
                else if (_viewModel.fText1 == SetMessage(Configure.DEF_FACE_AUTH_NG_MESSAGE2))
                {
                    // ※パスコードインジケータ表示中
                    if (sender is int int1)
                    {
                        switch (int1)
                        {
                            case 1:
                                PinAuthButton_Pressed(PinAuthSelect2Pressed, e);
                                break;
                            case 2:
                                StaffAuthButton_MouseDown(PinAuthSelect2_StaffCheckPressed, e);
                                break;
                        }
                    }
                    return;                    
                }
            }
            else
            {
                // Without passcode usage there is no staff choice. The first NG message maps 1 to
                // face and 2 to PIN, while the PIN-close message and the second NG message map
                // only 1, to the second PIN overlay. An empty fText1 has no branch on this side.
                if (_viewModel.fText1 == SetMessage(Configure.DEF_FACE_AUTH_NG_MESSAGE))
                {
                    // 顔認証NG文言を構築する。                    
                    if (sender is int int1)
                    {
                        switch (int1)
                        {
                            case 1:
                                FaceAuthButton_Pressed(FaceAuthSelectPressed, e);
                                break;
                            case 2:
                                PinAuthButton_Pressed(PinAuthSelectPressed, e);
                                break;
                        }
                    }
                    return;
                }
                else if (_viewModel.fText1 == SetMessage(Configure.DEF_FACE_AUTH_PIN_CLOSE_MESSAGE))
                {
                    // ※パスコードインジケータ表示中
                    if (sender is int int1)
                    {
                        switch (int1)
                        {
                            case 1:
                                PinAuthButton_Pressed(PinAuthSelect2Pressed, e);
                                break;
                        }
                    }
                    return;
                }
                else if (_viewModel.fText1 == SetMessage(Configure.DEF_FACE_AUTH_NG_MESSAGE2))
                {
                    // ※パスコードインジケータ表示中
                    if (sender is int int1)
                    {
                        switch (int1)
                        {
                            case 1:
                                PinAuthButton_Pressed(PinAuthSelect2Pressed, e);
                                break;
                        }
                    }
                    return;
                }
            }
        }
        /// <summary>
        /// 顔認証NG押下処理(United/Reties面)
        /// </summary>
        /// <param name="sender">パスコード情報</param>
        /// <param name="e"></param>
        private void FaceAuthNGRetry_Released(object sender, RoutedEventArgs e)
        {
            // Mirrors FaceAuthNGRetry_Pressed with the same message and number table, calling the
            // release-side handlers instead. A press and its release reach the same overlay only
            // if fText1 and PasscodeUsageFlg stay the same in between.
            if (_viewModel.PasscodeUsageFlg)
            {
                if (_viewModel.fText1 == "")
                {
                    
                    // 顔認証NG文言を構築する。                    
                    if (sender is int int1)
                    {
                        switch (int1)
                        {
                            case 1:                                
                                FaceAuthButton_Released(FaceAuthSelectPressed, e);
                                break;
                            case 2:                                
                                PinAuthButton_Released(PinAuthSelectPressed, e);
                                break;
                            case 3:
                                StaffAuthButton_MouseUp(PinAuthSelect_StaffCheckPressed, e);
                                break;
                        }
                    }
                    return;                    
                }
                else if (_viewModel.fText1 == SetMessage(Configure.DEF_FACE_AUTH_PIN_CLOSE_MESSAGE))
                {
                    // ※パスコードインジケータ表示中
                    if (sender is int int1)
                    {
                        switch (int1)
                        {
                            case 1:                                
                                PinAuthButton_Released(PinAuthSelect2Pressed, e);
                                break;
                            case 2:
                                StaffAuthButton_MouseUp(PinAuthSelect2_StaffCheckPressed, e);
                                break;
                        }
                    }
                    return;
                }
                else if (_viewModel.fText1 == SetMessage(Configure.DEF_FACE_AUTH_NG_MESSAGE2))
                {
                    // ※パスコードインジケータ表示中
                    if (sender is int int1)
                    {
                        switch (int1)
                        {
                            case 1:                                
                                PinAuthButton_Released(PinAuthSelect2Pressed, e);
                                break;
                            case 2:
                                StaffAuthButton_MouseUp(PinAuthSelect2_StaffCheckPressed, e);
                                break;
                        }
                    }
                    return;                    
                }
            }
            else
            {
                // As in the press handler, without passcode usage only the face and PIN choices
                // exist, and the staff overlays are never released from this side.
                if (_viewModel.fText1 == SetMessage(Configure.DEF_FACE_AUTH_NG_MESSAGE))
                {
                    // 顔認証NG文言を構築する。                    
                    if (sender is int int1)
                    {
                        switch (int1)
                        {
                            case 1:
                                FaceAuthButton_Released(FaceAuthSelectPressed, e);
                                break;
                            case 2:
                                PinAuthButton_Released(PinAuthSelectPressed, e);
                                break;
                        }
                    }
                    return;
                }
                else if (_viewModel.fText1 == SetMessage(Configure.DEF_FACE_AUTH_PIN_CLOSE_MESSAGE))
                {
                    // ※パスコードインジケータ表示中
                    if (sender is int int1)
                    {
                        switch (int1)
                        {
                            case 1:
                                PinAuthButton_Released(PinAuthSelect2Pressed, e);
                                break;
                        }
                    }
                    return;
                }
                else if (_viewModel.fText1 == SetMessage(Configure.DEF_FACE_AUTH_NG_MESSAGE2))
                {
                    // ※パスコードインジケータ表示中
                    if (sender is int int1)
                    {
                        switch (int1)
                        {
                            case 1:
                                PinAuthButton_Released(PinAuthSelect2Pressed, e);
                                break;
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// 医療券裏面の２～チェックボックスを押下した際の押下処理
        /// </summary>
        /// <param name="sender"></param>        
        private void Prescription_2_Button_Pressed(object sender, MouseEventArgs e)
        {
            // mSecondCheckBoxExists gates the key, so nothing happens when the second check box is
            // absent. The press goes to Prescription_2_Pressed_Click and the release to
            // Prescription_2_Click, both with the same overlay as sender.
            if (this.mSecondCheckBoxExists)
            {
                Prescription_2_Pressed_Click(Prescription_2_Pressed, e);
            }
        }
        /// <summary>
        /// 医療券裏面の２～チェックボックスを押下した際の押下処理
        /// </summary>
        /// <param name="sender"></param>        
        private void Prescription_2_Button_Released(object sender, RoutedEventArgs e)
        {
            if (this.mSecondCheckBoxExists)
            {
                Prescription_2_Click(Prescription_2_Pressed, e);
            }
        }
        /// <summary>
        /// 医療券裏面にある#ButtonのPressed処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrescriptionHashButton_Pressed(object sender, MouseEventArgs e)
        {
            // mLastPageFlg picks select-complete on the last page and next-page on the others. The
            // press calls the plain Click handlers, and the release below calls the Pressed_Click
            // handlers of the same two buttons.
            if (this.mLastPageFlg)
            {
                Prescription_SelectCompleteButton_Click(Prescription_SelectCompleteButton_Pressed, e);
            }
            else
            {
                // 次へ押された時のパターンを作る                
                Prescription_NextButton_Click(Prescription_NextButton_Pressed, e);
            }
        }        

        private void PrescriptionHashButton_Released(object sender, RoutedEventArgs e)
        {
            // This makes the same mLastPageFlg choice as the press. If the flag changes between
            // press and release, the release reaches the other button.
            if (this.mLastPageFlg)
            {
                // 次へ押された時のパターンを作る
                Prescription_SelectCompleteButton_Pressed_Click(Prescription_SelectCompleteButton_Pressed, e);
            }
            else
            {
                // 次へ押された時のパターンを作る
                Prescription_NextButton_Pressed_Click(Prescription_NextButton_Pressed, e);
            }
        }        
        /// <summary>
        /// 医療券裏面の２～チェックボックスを押下した際の押下処理
        /// </summary>
        /// <param name="sender"></param>        
        private void Referral_2_Button_Pressed(object sender, MouseEventArgs e)
        {
            // This follows the prescription key pattern for the referral screen: it is gated on
            // mSecondCheckBoxExists, and Referral_2_Pressed is the sender for both halves.
            if (this.mSecondCheckBoxExists)
            {
                Referral_2_Pressed_Click(Referral_2_Pressed, e);
            }
        }
        /// <summary>
        /// 医療券裏面の２～のチェックボックスを押下した際の離した処理
        /// </summary>
        /// <param name="sender"></param>        
        private void Referral_2_Button_Released(object sender, RoutedEventArgs e)
        {
            if (this.mSecondCheckBoxExists)
            {
                Referral_2_Click(Referral_2_Pressed, e);
            }
        }
        /// <summary>
        /// 医療券裏面にある#ButtonのPressed処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReferralHashButton_Pressed(object sender, MouseEventArgs e)
        {
            // On the referral screen, mLastPageFlg chooses between select-complete and next-page,
            // with the press and the release calling different handler pairs of the same buttons.
            if (this.mLastPageFlg)
            {
                Referral_SelectCompleteButton_Click(Referral_SelectCompleteButton_Pressed, e);
            }
            else
            {
                // 次へ押された時のパターンを作る                
                Referral_NextButton_Click(Referral_NextButton_Pressed, e);
            }
        }
        private void ReferralHashButton_Released(object sender, RoutedEventArgs e)
        {
            // This makes the same mLastPageFlg choice as ReferralHashButton_Pressed, so press and
            // release match only if the flag stays the same in between.
            if (this.mLastPageFlg)
            {
                // 次へ押された時のパターンを作る
                Referral_SelectCompleteButton_Pressed_Click(Referral_SelectCompleteButton_Pressed, e);
            }
            else
            {
                // 次へ押された時のパターンを作る
                Referral_NextButton_Pressed_Click(Referral_NextButton_Pressed, e);
            }
        }
        /// <summary>
        /// １枚目ならボタン押下を有効
        /// </summary>
        private void ReferralBackSelectFormButton_Pressed(object sender, MouseEventArgs e)
        {
            // The back key is ignored only while mReferralDispCount is 1. Any other count,
            // including 0, forwards the key with Referral_BackButton_Pressed as sender.
            if (this.mReferralDispCount != 1)
            {
                ReferralBackSelectFormButton_MouseDown(Referral_BackButton_Pressed, e);
            }
        }
        /// <summary>
        /// １枚目ならボタン離し有効
        /// </summary>
        private void ReferralBackSelectFormButton_Released(object sender, RoutedEventArgs e)
        {
            // This applies the same count test as the press, so a press that was ignored is also
            // ignored on release unless the count changed in between.
            if (this.mReferralDispCount != 1)
            {
                ReferralBackSelectFormButton_MouseUp(Referral_BackButton_Pressed, e);

            }
        }

        /// <summary>
        /// 医療券裏面の２～のチェックボックスを押下した際の押下処理
        /// </summary>
        /// <param name="sender"></param>        
        private void Subsidy_2_Button_Pressed(object sender, MouseEventArgs e)
        {
            // This applies the prescription pattern to the subsidy screen: nothing is forwarded
            // unless mSecondCheckBoxExists is set.
            if (this.mSecondCheckBoxExists)
            {
                Subsidy_2_Pressed_Click(Subsidy_2_Pressed, e);
            }
        }
        /// <summary>
        /// 医療券裏面の２～のチェックボックスを押下した際の離した処理
        /// </summary>
        /// <param name="sender"></param>        
        private void Subsidy_2_Button_Released(object sender, RoutedEventArgs e)
        {
            if (this.mSecondCheckBoxExists)
            {
                Subsidy_2_Click(Subsidy_2_Pressed, e);
            }
        }
        /// <summary>
        /// 公費医療券代用券裏面にある#ButtonのPressed処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SubsidyHashButton_Pressed(object sender, MouseEventArgs e)
        {
            // On the subsidy screen, mLastPageFlg picks select-complete on the last page and
            // next-page otherwise, mirroring the prescription and referral keys.
            if (this.mLastPageFlg)
            {
                Subsidy_SelectCompleteButton_Click(Subsidy_SelectCompleteButton_Pressed, e);
            }
            else
            {
                // 次へ押された時のパターンを作る                
                Subsidy_NextButton_Click(Subsidy_NextButton_Pressed, e);
            }
        }
        /// <summary>
        /// 公費医療券代用券裏面にある#ButtonのPressed処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SubsidyHashButton_Released(object sender, RoutedEventArgs e)
        {
            // This makes the same last-page choice as the press, sending the release to the
            // Pressed_Click handlers.
            if (this.mLastPageFlg)
            {
                // 次へ押された時のパターンを作る
                Subsidy_SelectCompleteButton_Pressed_Click(Subsidy_SelectCompleteButton_Pressed, e);
            }
            else
            {
                // 次へ押された時のパターンを作る
                Subsidy_NextButton_Pressed_Click(Subsidy_NextButton_Pressed, e);
            }
        }
        /// <summary>
        /// (公費用)一枚目なら有効
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SubsidyBackSelectFormButton_Pressed(object sender, MouseEventArgs e)
        {
            // The key is ignored only while mSubsidyDispCount is 1, and it is forwarded on every
            // other count.
            if (this.mSubsidyDispCount != 1)
            {
                SubsidyBackSelectFormButton_MouseDown(Subsidy_BackButton_Pressed, e);
            }
        }
        /// <summary>
        /// (公費用)一枚目なら有効
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SubsidyBackSelectFormButton_Released(object sender, RoutedEventArgs e)
        {
            // This uses the same count test as SubsidyBackSelectFormButton_Pressed.
            if (this.mSubsidyDispCount != 1)
            {
                SubsidyBackSelectFormButton_MouseUp(Subsidy_BackButton_Pressed, e);
            }
        }

        /// <summary>
        /// Searches only the content of the currently selected TabItem, so a header button is found
        /// only on the tab shown now. It returns null when no tab is selected, when the content is
        /// not a DependencyObject, or when FindChild finds no Button with that name. Only the last
        /// case is logged, at debug level.
        /// </summary>
        private Button GetHeaderButton(string buttonName)
        {
            var tabItem = tab.SelectedItem as TabItem;
            if (tabItem == null) return null;

            var element = tabItem.Content as DependencyObject;
            if (element == null) return null;

            var toggleButton = FindChild<Button>(element, buttonName);
            if (toggleButton == null)
            {
                EvdeLio.ReaderLog.Debug($"button={buttonName} Is null");
                return null;
            }

            return toggleButton;
        }

        /// <summary>
        /// UserControlの縦横指定メソッド
        /// </summary>
        /// <param name="width"></param>
        /// <param name="Height"></param>
        public void getPreviewWidth_Height(ref int width, ref int Height)
        {
            // These are the Width and Height set on LastFace, not its rendered size, and the cast
            // truncates them. For example, 320.7 becomes 320.
            width = (int)LastFace.Width;
            Height = (int)LastFace.Height;
        }
        /// <summary>
        /// Reads Cancell.png from the working directory, re-encodes it as BMP into a memory stream,
        /// and adds that stream as resource "Cancell" to Resources.resx in the working directory.
        /// Generate writes the file, and Close releases the writer.
        /// </summary>
        public static void Test()
        {
            Bitmap bitmap = new Bitmap(@".\Cancell.png");
            System.IO.MemoryStream memStream = new System.IO.MemoryStream();
            bitmap.Save(memStream, System.Drawing.Imaging.ImageFormat.Bmp);
            System.Resources.ResXResourceWriter resxw = new System.Resources.ResXResourceWriter("Resources.resx");
            resxw.AddResource("Cancell", memStream);
            resxw.Generate();
            resxw.Close();
        }

        public static void Test_Form()
        {
            // Reads the "Cancell" stream from the AppResources manifest resources of this assembly
            // and decodes it into a bitmap.
            System.Resources.ResourceManager res = new System.Resources.ResourceManager("AppResources", typeof(SubWindow).Assembly);
            System.Drawing.Bitmap _bitmap = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(res.GetStream("Cancell"));

            // Shows the bitmap in a 300 by 300 WinForms dialog. ShowDialog blocks the calling
            // thread until the form is closed.
            Form form = new Form();
            form.Size = new Size(300, 300);
            PictureBox pb = new PictureBox();
            pb.Bounds = form.RestoreBounds;
            pb.BorderStyle = BorderStyle.Fixed3D;
            pb.Image = _bitmap;
            pb.SizeMode = PictureBoxSizeMode.StretchImage;
            form.Controls.Add(pb);
            // Anchoring all four sides makes the stretched picture box resize along with the form.
            pb.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            form.ShowDialog();
        }

        
        private void SubWindow_ContentRendered_StartDraw(object sender, EventArgs e)
        {
            EvdeLio.ReaderLog.Debug("SubWindow_ContentRendered_StartDraw Start");

            // The handler detaches itself first, so only the first ContentRendered hides the
            // window. Later renders after Show leave the window visible.
            this.ContentRendered -= SubWindow_ContentRendered_StartDraw;
            EvdeLio.ReaderLog.Info("画面一時非表示");
            this.Hide();
        }

        public void SetSoundController(EvdeLio.SoundController controller) {
            EvdeLio.ReaderLog.Info("SubWindow SetSoundController Start");
            soundController = controller;
            // The same controller is stored here and also handed to adminUC, so both use one
            // instance.
            adminUC.SetSoundController(controller);
        }

        #region 15

        /// <summary>
        /// RoutedEvent：Loaded
        /// - TabControl を見つけて SelectionChanged をフックする
        /// - 初期状態を通知する
        /// - ボタンのイベントハンドリングを追加する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SubWindow_Loaded_AttachTabSelectionChanged(object sender, RoutedEventArgs e)
        {
            EvdeLio.ReaderLog.Debug("SubWindow_Loaded_AttachTabSelectionChanged Start");

            e.Handled = true;
            try
            {
                // Loaded のたびに呼ばれる可能性があるので二重登録を防ぐ
                if (_attachedTabControl != null)
                {
                    EvdeLio.ReaderLog.Warn("_attachedTabControl Is Not null");
                    // This return leaves the whole method, so the button handler wiring below also
                    // runs only on the first Loaded. If tab was null, the field stays null and a
                    // later Loaded retries both steps.
                    return;
                }

                _attachedTabControl = tab;

                if (_attachedTabControl != null)
                {
                    _attachedTabControl.SelectionChanged += TabControl_SelectionChanged;

                    // 起動時の初期表示も通知（まず Resource をセットしたい）
                    var selected = _attachedTabControl.SelectedItem as TabItem;

                    EvdeLio.ReaderLog.Debug($"selected={selected}");

                    // The starting selection existed before this handler was attached, so no
                    // SelectionChanged reports it, and it is raised here by hand.
                    RaiseTabSelectionChanged(selected);
                }
                else
                {
                    EvdeLio.ReaderLog.Warn("SubWindow: TabControl が見つかりませんでした。");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the button wiring below still runs.
                EvdeLio.ReaderLog.Error("SubWindow_Loaded_AttachTabSelectionChanged Error = {0} ,StackTrace = {1}", ex.Message, ex.StackTrace);
            }

            // 該当イベントのボタンを取得
            var buttonsWithHandlers = FindButtonsWithEventHandlers(this).ToList();
            // ToList fixes the set of buttons before any handler is added, so the logged count
            // matches the buttons processed.
            EvdeLio.ReaderLog.Info($"buttonsWithHandlers={buttonsWithHandlers.Count}");

            // 見つかったボタンを処理
            foreach (var button in buttonsWithHandlers)
            {
                // Mouse 系はまだ widget 側に残っているので、そのまま Click / Enter / Leave を登録
                InsertMouseEnterHandlerFirst(button, Button_MouseEnter);
                // Each found button gets the shared Button_MouseEnter, Button_MouseLeave and
                // Button_Click through the Insert helpers. Header buttons on other tabs are wired
                // later, in TabControl_SelectionChanged.
                InsertMouseLeaveHandlerFirst(button, Button_MouseLeave);
                InsertClickHandlerFirst(button, Button_Click);

                EvdeLio.ReaderLog.Debug($"Button with handlers: Name={button.Name}, Content={button.Content}");
            }
        }

        /// <summary>
        /// タブが切り替わったときのハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            EvdeLio.ReaderLog.Debug("TabControl_SelectionChanged Start");

            // The flag is cleared first, so any check of isDisplayRenderCompleted treats the
            // screen as not ready until the branches below set it again.
            isDisplayRenderCompleted = false;
            if (currentPressedButton != null)
            {
                // A pressed overlay still shown from the old screen is hidden with Opacity 0 and
                // forgotten, so it does not stay lit after the switch.
                currentPressedButton.Opacity = 0;
                currentPressedButton = null;
            }
            // SelectionChanged bubbles, so this handler also sees selection changes from list or
            // combo controls inside a tab. Events whose Source is not a TabControl, or that have
            // no added items, only set the ready flag.
            if (e.Source is TabControl tabControl && e.AddedItems != null && e.AddedItems.Count > 0)
            {
                // AddedItems[0] is the newly chosen item, and SelectedItem is the fallback when
                // that item is not a TabItem.
                var selected = e.AddedItems[0] as TabItem ?? tabControl.SelectedItem as TabItem;
                EvdeLio.ReaderLog.Debug($"selected={selected}");

                RaiseTabSelectionChanged(selected);

                // The header buttons sit inside the new tab's content, which is not yet loaded
                // when this event fires. Queuing the work at DispatcherPriority.Loaded runs the
                // lookup after layout and loading, and only then sets the ready flag.
                if (selected != null)
                {
                    // タブの開始通知済み

                    // Tabの表示が完了したことを示す為、Dispatcher.BeginInvokeでコールバック処理
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // ヘッダーボタンのイベントハンドリングを追加(共通)
                        foreach (var buttonName in headerButtons)
                        {
                            // Each name in headerButtons is looked up on the new tab. Names that
                            // are not on this tab are skipped, apart from the debug log in
                            // GetHeaderButton.
                            var toggleButton = GetHeaderButton(buttonName);
                            if (toggleButton != null)
                            {
                                InsertMouseEnterHandlerFirst(toggleButton, Button_MouseEnter);
                                InsertMouseLeaveHandlerFirst(toggleButton, Button_MouseLeave);
                                // トグルを含むMousePressedのイベントハンドラーは追加しない。
                                InsertClickHandlerFirst(toggleButton, Button_Click);

                                EvdeLio.ReaderLog.Debug($"Header Button with handlers: Name={toggleButton.Name}, Content={toggleButton.Content}");
                            }
                        }

                        EvdeLio.ReaderLog.Debug($"TabControl_SelectionChanged 画面描画完了");

                        // 表示が完了したフラグを立てる。
                        isDisplayRenderCompleted = true;
                    }), DispatcherPriority.Loaded);
                }
                else
                {
                    // タブの開始通知がされていない為、画面表示完了とする。
                    isDisplayRenderCompleted = true;
                }
            }
            else
            {
                // This is a bubbled or empty selection change, with no tab switch to wait for.
                isDisplayRenderCompleted = true;
            }

            EvdeLio.ReaderLog.Debug($"TabControl_SelectionChanged End");
        }

        /// <summary>
        /// 現在の SelectedItem を ViewModel/WidgetGroup に通知する
        /// </summary>
        /// <param name="selected"></param>
        private void RaiseTabSelectionChanged(TabItem selected)
        {
            EvdeLio.ReaderLog.Debug("RaiseTabSelectionChanged Start");

            // No selection is still reported, as index -1 with an empty header, so listeners
            // always get a call.
            if (selected == null)
            {
                TabSelectionChanged?.Invoke(-1, string.Empty);
                return;
            }

            // index = TabItem の並び順
            int index = _attachedTabControl?.Items.IndexOf(selected) ?? -1;

            // headerText = 表示名
            string headerText = selected.Header?.ToString() ?? string.Empty;

            // index is -1 when no tab control is attached or the item is not among its Items. For
            // example, the third tab gives 2 along with its header's ToString text.
            EvdeLio.ReaderLog.Debug($"index={index}, headerText={headerText}");

            // With no subscribers, the null-conditional call does nothing.
            TabSelectionChanged?.Invoke(index, headerText);
        }
        #endregion

        public void readRitchText()
        {
            try
            {
                string path = CommConst.TERMS_SAVE_FILE_PATH;

                // Both failure paths send a SETTING_FILE_ERROR request from the display thread to
                // the main thread. Branch 011 marks a missing file and branch 002 marks an
                // exception while loading.
                if (!File.Exists(path))
                {
                    EvdeLio.ReaderLog.Error("マイナポータル　利用規約読み込み 失敗 ファイルが存在しない path:{0}",path);
                    CommMessage message = new CommMessage();
                    msgErrorMsgReq msgErrorMsjreq = new msgErrorMsgReq
                    {
                        threadID = CommConst.ThreadID.DISPLAY_THREAD,
                        errorCode = CommConst.DEF_ERROR_CODE.SETTING_FILE_ERROR,
                        errorType = CommConst.DEF_ERROR_TYPE.NONE,
                        errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.NON,
                        errorSubtype = CommConst.DEF_ERROR_SUBTYPE.NONE,
                        errorBranchNo = "011"
                    };
                    message.setMsgBody(msgErrorMsjreq);
                    // 警告表示メッセージ送信
                    owner.sendMsg4MainThread(message);
                }
                else
                {
                    // The TextRange spans the whole Terms document, so loading with the Rtf format
                    // replaces its current content with the file's.
                    TextRange textrange = new TextRange(Terms.Document.ContentStart, Terms.Document.ContentEnd);

                    using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate))
                    {
                        // The using block closes the file right after loading. An RTF parse
                        // failure falls through to the catch below.
                        textrange.Load(fs, System.Windows.DataFormats.Rtf);
                    }

                    EvdeLio.ReaderLog.Info( "マイナポータル　利用規約読み込み path={0}",path);
                }
            }
            catch (Exception ex)
            {
                // Any exception in this method, including a failed load, is logged and reported as
                // branch 002 rather than thrown.
                EvdeLio.ReaderLog.Error("Error = {0} ,StackTrace = {1}", ex.Message, ex.StackTrace);
                CommMessage message = new CommMessage();
                msgErrorMsgReq msgErrorMsjreq = new msgErrorMsgReq
                {
                    threadID = CommConst.ThreadID.DISPLAY_THREAD,
                    errorCode = CommConst.DEF_ERROR_CODE.SETTING_FILE_ERROR,
                    errorType = CommConst.DEF_ERROR_TYPE.NONE,
                    errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.NON,
                    errorSubtype = CommConst.DEF_ERROR_SUBTYPE.NONE,
                    errorBranchNo = "002"
                };
                message.setMsgBody(msgErrorMsjreq);
                // 警告表示メッセージ送信
                owner.sendMsg4MainThread(message);
            }
        }

        /// <summary>
        /// 表示限定情報配列の名前をListViewの受け取り情報から取得
        /// </summary>
        /// <returns></returns>
        private string AdaptName(string name, int stringLength)
        {            
            // A negative width gives an empty string at once.
            if (stringLength < 0)
            {
                return "";
            }

            // 名前が文字数より大きい場合は調整する。
            try
            {
                // The name loses one trailing char at a time until its Shift-JIS byte count fits
                // in stringLength minus 4, which is the width of the " ..." added at the end. That
                // suffix is added even when nothing was cut. For example, ABCDEFGH with
                // stringLength 8 becomes "ABCD ...". With stringLength 3 the limit is -1, the name
                // shrinks to nothing and "" is returned.
                while (Encoding.GetEncoding("Shift-jis").GetBytes(name).Length > stringLength - 4)
                {
                    name = name.Substring(0, name.Length - 1);
                    if (Encoding.GetEncoding("Shift-jis").GetBytes(name).Length == 0)
                    {
                        return "";
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, such as a null name or an encoding the runtime cannot supply,
                // gives an empty string.
                return "";
            }
            return name + " ...";
        }

        /// <summary>
        /// 文字数制限による文字列の調整
        /// </summary>
        /// <param name="str"></param>
        /// <param name="maxCount"></param>
        /// <param name="substituteStr"></param>
        /// <returns></returns>
        private string AbbriviateString(string str, int maxCount, string substituteStr)
        {
            if (str.Length < 0)
            {
                return "";
            }

            // Widths are counted in half-width units. maxCount is in full-width characters, so a
            // value of 13 allows 26 units.
            var allowableCount = maxCount * 2;
            var specialCharacterCount = 0;
            // The substitute's own width is reserved out of the allowance. PERIODS counts as its
            // length and "…" counts as 2. Any other substitute makes the method return an empty
            // string.
            if (substituteStr.Equals(PERIODS))
            {
                specialCharacterCount = substituteStr.Length;
            }
            else if (substituteStr.Equals("…"))
            {
                specialCharacterCount = 2;
            }
            else
            {
                return "";
            }

            var inputChars = new List<Char>(str.ToCharArray());
            var charBytesList = new List<int>();
            var totalCharBytes = 0;
            foreach (var character in inputChars)
            {
                // ASCII up to 0x7F and the half-width range 0xFF60 to 0xFF9F count as one unit,
                // and every other UTF-16 char counts as two.
                if ((character <= 0x7f) || (0xff60 <= character && character <= 0xff9f))
                {
                    charBytesList.Add(1);
                    totalCharBytes += 1;
                }
                else
                {
                    charBytesList.Add(2);
                    totalCharBytes += 2;
                }
            }

            if (totalCharBytes <= allowableCount)
            {
                // 許容以下なら省略しない
                return str;
            }

            // Characters are kept while the running total stays within the allowance minus the
            // reserve. With maxCount 13 and "…", fourteen full-width characters total 28, which is
            // over 26, so the limit is 24 and 12 characters are kept before "…". Thirteen
            // full-width characters total exactly 26 and are returned unchanged.
            var result = new StringBuilder();
            var currentCount = 0;
            var chrIndex = 0;
            foreach (var chrByte in charBytesList)
            {
                currentCount += chrByte;
                // The loop stops at the first character that would pass the limit. A two-unit
                // character at the edge is dropped even when one unit is still free.
                if (currentCount > (allowableCount - specialCharacterCount))
                {
                    // … or ... を除いて残り文字数が0になった。
                    break;
                }

                result.Append(inputChars[chrIndex]);
                chrIndex++;
            }

            result.Append(substituteStr);
            return result.ToString();
        }
        /// <summary>
        /// 公費の省略表示テキスト作成
        /// </summary>
        /// <param name="subsidyList"></param>
        /// <param name="remainCount">残件数</param>
        /// <param name="lowCount"></param>
        /// <returns></returns>
        public string GetAbbriviateSubsidyList(in List<MedicalExpenseSubsidy> subsidyList, out int remainCount, int lowCount = 4)
        {
            // remainCount is 0 for a null or empty list. Otherwise it starts at the list count and
            // drops by one for each line produced, so it ends as the number of subsidies not
            // shown.
            remainCount = 0;
            if (subsidyList == null)
            {
                EvdeLio.ReaderLog.Info("SubsidyList is null.");
                return "";
            }

            remainCount = subsidyList.Count();
            if (remainCount <= 0)
            {
                EvdeLio.ReaderLog.Info("SubsidyList is Empty.");
                return "";
            }

            var subsidyListAbbView = new List<string>();
            foreach (var subsidy in subsidyList)
            {
                // Each abbreviation is cut to 13 full-width characters with "…". lowCount is
                // checked only after a line is added, so a non-empty list yields at least one line
                // even when lowCount is 0 or less. For example, 6 subsidies with the default 4
                // give four lines and remainCount 2.
                subsidyListAbbView.Add(AbbriviateString(subsidy.abbreviation, maxCount: 13, substituteStr: "…"));
                remainCount--;
                lowCount--;
                if (lowCount <= 0)
                {
                    break;
                }
            }

            // The shown lines are joined with "\n", so the caller receives one abbreviated subsidy
            // per line.
            return String.Join("\n", subsidyListAbbView);
        }
    }
}
