/*
 * Holds every control of the window's screens as a field built when the window object is
 * constructed, grouped by screen, with each screen mostly a footer ContentControl plus its images,
 * text blocks and buttons. InitializeComponent hooks ContentRendered and then attaches handlers,
 * almost all through AttachPressedHandlers, which puts one handler each on MouseEnter, MouseLeave
 * and Click of one button. Most buttons come as a plain button and a pressed twin, and the
 * handlers go on the twin. AttachNumberHandlers gives every digit key one NumberButton pair, and
 * AttachOperationEndHandlers gives end and abort buttons one OperationEndButton pair, so many
 * screens share a single set of handlers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DisplayControl
{
    /// <summary>
    /// ウィンドウクラス
    /// </summary>
    public partial class SubWindow : Window, ISubWindow
    {
#region 画面部品
        //待機画面
        internal TabControl tab = new TabControl();
        /// <summary>
        /// InitializeComponent attaches nothing to this grid or to the tab control above it.
        /// </summary>
        internal Grid standbyGrid = new Grid();
        /// <summary>
        /// StandbyFooter is the first of many footer ContentControl fields, each named for a
        /// screen, and InitializeComponent attaches a handler to none of them.
        /// </summary>
        internal ContentControl StandbyFooter = new ContentControl();
        /// <summary>
        /// Like every TextBlock field in this class, fAppVersion is never wired to an event, and
        /// InitializeComponent neither reads nor writes its text.
        /// </summary>
        internal TextBlock fAppVersion = new TextBlock();
        /// <summary>
        /// These controls are created when the window is constructed, before InitializeComponent
        /// attaches handlers to these exact instances. If a field is replaced with a new control
        /// afterwards, the new control has no handlers.
        /// </summary>
        internal Button Standby_UseMynumberInvalidButton = new Button();
        /// <summary>
        /// Standby_UseMynumberInvalidButton above receives no handler at all, unlike the smartphone
        /// invalid button, so a touch on it runs nothing attached in InitializeComponent.
        /// </summary>
        internal Button Standby_UseMynumberButton = new Button();
        /// <summary>
        /// Handlers are attached only to the _Pressed twin, and the plain button beside it gets
        /// none here. The same holds for most pairs below.
        /// </summary>
        internal Button Standby_UseMynumberButton_Pressed = new Button();
        /// <summary>
        /// Gets only a Click handler, with no enter or leave handler, unlike the smartphone button
        /// below it.
        /// </summary>
        internal Button Standby_UseSmartphonInvalidButton = new Button();
        internal Button Standby_UseSmartphonButton = new Button();
        /// <summary>
        /// Wired with Standby_UseSmartphonButton_MouseDown on enter and
        /// Standby_UseSmartphonButton_MouseUp on both leave and click, so sliding off this button
        /// without clicking also runs the MouseUp handler.
        /// </summary>
        internal Button Standby_UseSmartphonButton_Pressed = new Button();
        /// <summary>
        /// The two admin buttons are wired directly and have no _Pressed twin. Unlike most buttons
        /// here, their leave handler is different from their click handler.
        /// </summary>
        internal Button adminLeft = new Button();
        /// <summary>
        /// adminRight has its own trio, adminRight_MouseDown, adminRight_MouseLeave and
        /// adminRight_MouseUp, and shares none of them with adminLeft, so a change to one of these
        /// handlers does not reach the other button.
        /// </summary>
        internal Button adminRight = new Button();
        /// <summary>
        /// Gets only a Click handler.
        /// </summary>
        internal Button standbyButton = new Button();

        //認証方法選択
        internal ContentControl SelectAuthFooter = new ContentControl();
        /// <summary>
        /// FaceButton gets no handler, and face selection reacts through FacePressedButton, which
        /// runs FaceAuthButton_MouseDown on enter and FaceAuthButton_MouseUp on leave and click.
        /// </summary>
        internal Button FaceButton = new Button();
        /// <summary>
        /// Shares the FaceAuthButton pair with FaceAuthSelectPressed on the retry screen.
        /// </summary>
        internal Button FacePressedButton = new Button();
        /// <summary>
        /// PinButton gets no handler, and choosing PIN entry on this screen is handled entirely by
        /// PinPressedButton.
        /// </summary>
        internal Button PinButton = new Button();
        /// <summary>
        /// Its PinAuthButton pair is shared with PinRemaining_NextButton_Pressed,
        /// PinAuthSelectPressed and PinAuthSelect2Pressed, so a change there affects all four
        /// screens.
        /// </summary>
        internal Button PinPressedButton = new Button();
        /// <summary>
        /// Cancel_SelectButton is left unwired. The cancel runs through CancelPressed_SelectButton,
        /// whose CancelButton_MouseUp also fires when the pointer only leaves it.
        /// </summary>
        internal Button Cancel_SelectButton = new Button();
        /// <summary>
        /// Shares the CancelButton pair with PinRemaining_AbortButton_Pressed.
        /// </summary>
        internal Button CancelPressed_SelectButton = new Button();

        //顔認証プレビュー
        internal ContentControl FacePreviewFooter = new ContentControl();
        /// <summary>
        /// LastFace is an Image with no handler, and InitializeComponent does not set its source.
        /// </summary>
        internal Image LastFace = new Image();

        //暗証番号入力
        internal ContentControl PINInputFooter = new ContentControl();
        /// <summary>
        /// BlueTitleBlock and RedErrorMessageTitleBlock further down are the only text fields on
        /// the card PIN screen, and neither is wired.
        /// </summary>
        internal TextBlock BlueTitleBlock = new TextBlock();
        /// <summary>
        /// The PIN boxes come in four positions, each declared as a b image followed by an a image.
        /// The same four-by-two layout repeats for the smartphone PIN screen and twice for the
        /// staff-number screens.
        /// </summary>
        internal Image pinBox1b = new Image();
        internal Image pinBox1a = new Image();
        internal Image pinBox2b = new Image();
        internal Image pinBox2a = new Image();
        internal Image pinBox3b = new Image();
        internal Image pinBox3a = new Image();
        internal Image pinBox4b = new Image();
        internal Image pinBox4a = new Image();
        /// <summary>
        /// ClearButton0 is the unwired half of the card PIN clear key. Its twin runs
        /// ClearButton_MouseDown on enter and ClearButton_MouseUp on leave and click.
        /// </summary>
        internal Button ClearButton0 = new Button();
        /// <summary>
        /// The ClearButton pair is shared with the clear keys of the smartphone PIN screen and of
        /// both staff-number screens.
        /// </summary>
        internal Button ClearButton0_Pressed = new Button();
        internal TextBlock RedErrorMessageTitleBlock = new TextBlock();
        /// <summary>
        /// The digit keys of this pad and of NumericKeypad below are all wired to the same
        /// NumberButton pair.
        /// </summary>
        internal Grid PhoneKeypad = new Grid();
        /// <summary>
        /// Keys 1 to 9 and then 0 are declared in that order, each plain key followed by its
        /// _Pressed twin, and the ten twins go to AttachNumberHandlers in the same order.
        /// </summary>
        internal Button Button1 = new Button();
        /// <summary>
        /// Button1_Pressed is the first argument of the first AttachNumberHandlers call, while the
        /// plain Button1 beside it is never wired.
        /// </summary>
        internal Button Button1_Pressed = new Button();
        internal Button Button2 = new Button();
        internal Button Button2_Pressed = new Button();
        internal Button Button3 = new Button();
        internal Button Button3_Pressed = new Button();
        internal Button Button4 = new Button();
        internal Button Button4_Pressed = new Button();
        internal Button Button5 = new Button();
        internal Button Button5_Pressed = new Button();
        internal Button Button6 = new Button();
        internal Button Button6_Pressed = new Button();
        internal Button Button7 = new Button();
        internal Button Button7_Pressed = new Button();
        internal Button Button8 = new Button();
        internal Button Button8_Pressed = new Button();
        internal Button Button9 = new Button();
        internal Button Button9_Pressed = new Button();
        /// <summary>
        /// Button0 and its twin come last, after 9, both here and in the AttachNumberHandlers
        /// argument list.
        /// </summary>
        internal Button Button0 = new Button();
        internal Button Button0_Pressed = new Button();
        /// <summary>
        /// NumericKeypad is the second digit pad on the card PIN screen, and the twins of its keys
        /// make up the second AttachNumberHandlers call.
        /// </summary>
        internal Grid NumericKeypad = new Grid();
        /// <summary>
        /// Button11_Pressed gets exactly the handlers that Button1_Pressed gets, so
        /// NumberButton_MouseDown and NumberButton_MouseUp can tell the two pads apart only by the
        /// sender.
        /// </summary>
        internal Button Button11 = new Button();
        internal Button Button11_Pressed = new Button();
        internal Button Button22 = new Button();
        internal Button Button22_Pressed = new Button();
        internal Button Button33 = new Button();
        internal Button Button33_Pressed = new Button();
        internal Button Button44 = new Button();
        internal Button Button44_Pressed = new Button();
        internal Button Button55 = new Button();
        internal Button Button55_Pressed = new Button();
        internal Button Button66 = new Button();
        internal Button Button66_Pressed = new Button();
        internal Button Button77 = new Button();
        internal Button Button77_Pressed = new Button();
        internal Button Button88 = new Button();
        internal Button Button88_Pressed = new Button();
        internal Button Button99 = new Button();
        internal Button Button99_Pressed = new Button();
        internal Button Button00 = new Button();
        /// <summary>
        /// Button00_Pressed is passed last, in the slot that Button0_Pressed holds in the first
        /// call.
        /// </summary>
        internal Button Button00_Pressed = new Button();

        //暗証番号残り回数
        internal ContentControl PINFinalInputFooter = new ContentControl();
        internal Button PinRemaining_NextButton = new Button();
        /// <summary>
        /// Wired with the PinAuthButton pair, the same pair used by the PIN choice on the
        /// method-selection screen.
        /// </summary>
        internal Button PinRemaining_NextButton_Pressed = new Button();
        /// <summary>
        /// PinRemaining_AbortButton is unwired. The cancel on this screen runs the same
        /// CancelButton_MouseUp as the method-selection cancel, including when the pointer only
        /// leaves the button.
        /// </summary>
        internal Button PinRemaining_AbortButton = new Button();
        /// <summary>
        /// Wired with the CancelButton pair, while PinReaining_AbortButton_Pressed further down
        /// uses the operation-end pair.
        /// </summary>
        internal Button PinRemaining_AbortButton_Pressed = new Button();

        //同意（薬剤・健診）
        internal ContentControl Consent_PharmFooter = new ContentControl();
        /// <summary>
        /// Each consent choice here has a handler pair of its own, named with an AuthButton infix
        /// that the field names lack, such as Pharm_YesAgreeAuthButton_MouseDown for this button's
        /// twin.
        /// </summary>
        internal Button Pharm_YesAgreeButton = new Button();
        internal Button Pharm_YesAgreeButton_Pressed = new Button();
        /// <summary>
        /// Pharm_NotAgreeButton_Pressed gets Pharm_NotAgreeAuthButton_MouseUp on leave as well as
        /// on click, so the disagree handler can run without a click.
        /// </summary>
        internal Button Pharm_NotAgreeButton = new Button();
        internal Button Pharm_NotAgreeButton_Pressed = new Button();
        /// <summary>
        /// The Health footer mirrors the Pharm one, with two choices, each a plain button and a
        /// wired _Pressed twin using the Health_ AuthButton handlers.
        /// </summary>
        internal ContentControl Consent_HealthFooter = new ContentControl();
        internal Button Health_YesAgreeButton = new Button();
        internal Button Health_YesAgreeButton_Pressed = new Button();
        internal Button Health_NotAgreeButton = new Button();
        internal Button Health_NotAgreeButton_Pressed = new Button();

        //更新
        internal ContentControl UpdateFooter = new ContentControl();
        /// <summary>
        /// The NextButton_MouseDown and NextButton_MouseUp pair is attached to NextButton_Pressed
        /// only, and to no other field in this class.
        /// </summary>
        internal Button NextButton = new Button();
        internal Button NextButton_Pressed = new Button();

        //確認完了
        internal ContentControl ConfirmCompleteFooter = new ContentControl();
        /// <summary>
        /// confirmationcompleteanime is an Image with no handler, and confirmationcompleteanime2
        /// and 3 further down follow the same pattern.
        /// </summary>
        internal Image confirmationcompleteanime = new Image();

        //提供選択
        internal ContentControl SelectProvisionFooter = new ContentControl();
        /// <summary>
        /// ProvideMedicalButton_Pressed uses the ProvideMedicalButton pair. The smartphone
        /// SP_ProvideMedicalButton_Pressed does not share it and takes the ProvideSubsidyButton
        /// pair.
        /// </summary>
        internal Button ProvideMedicalButton = new Button();
        internal Button ProvideMedicalButton_Pressed = new Button();
        /// <summary>
        /// NotProvideButton2_Pressed is wired to NotProvideButton_MouseDown and
        /// NotProvideButton_MouseUp, whose names drop the 2.
        /// </summary>
        internal Button NotProvideButton2 = new Button();
        internal Button NotProvideButton2_Pressed = new Button();

        //エラー・状態表示
        internal ContentControl ExpiredFooter = new ContentControl();
        /// <summary>
        /// pboExpiration, like every pbo image field in this class, gets no handler in
        /// InitializeComponent.
        /// </summary>
        internal Image pboExpiration = new Image();
        /// <summary>
        /// PINLockedFooter has only an image field declared for it and no button.
        /// </summary>
        internal ContentControl PINLockedFooter = new ContentControl();
        internal Image pboPassLocked = new Image();

        //顔認証失敗再試行
        internal ContentControl FaceAuthNgRetryFooter = new ContentControl();
        /// <summary>
        /// FaceAuthSelect and the other plain buttons of the retry screen stay unwired.
        /// </summary>
        internal Button FaceAuthSelect = new Button();
        internal Button FaceAuthSelectPressed = new Button();
        /// <summary>
        /// The twins of PinAuthSelect and PinAuthSelect2 share the PinAuthButton pair, so choosing
        /// either one runs the same handlers.
        /// </summary>
        internal Button PinAuthSelect = new Button();
        internal Button PinAuthSelectPressed = new Button();
        internal Button PinAuthSelect_StaffCheck = new Button();
        /// <summary>
        /// Both staff-check twins on this screen share the StaffAuthButton pair.
        /// </summary>
        internal Button PinAuthSelect_StaffCheckPressed = new Button();
        /// <summary>
        /// PinAuthSelect2 and its staff-check sibling repeat the first pair of choices with the
        /// same handler pairs, so nothing in the wiring tells the first set from the second.
        /// </summary>
        internal Button PinAuthSelect2 = new Button();
        internal Button PinAuthSelect2Pressed = new Button();
        internal Button PinAuthSelect2_StaffCheck = new Button();
        internal Button PinAuthSelect2_StaffCheckPressed = new Button();
        /// <summary>
        /// Both dummy buttons get only a Click handler, and they share DummyButton_MouseUp.
        /// </summary>
        internal Button DummyButton3 = new Button();
        /// <summary>
        /// DummyButton2 gets DummyButton_MouseUp on Click only. With no enter or leave handler, it
        /// reacts only to a completed click.
        /// </summary>
        internal Button DummyButton2 = new Button();

        /// <summary>
        /// ForgetFooter and its pboCardForgeet image have no button and no handler.
        /// </summary>
        internal ContentControl ForgetFooter = new ContentControl();
        internal Image pboCardForgeet = new Image();
        /// <summary>
        /// ConfirmErrorFooter and CancellationFooter below follow the same pattern, each with one
        /// unwired image.
        /// </summary>
        internal ContentControl ConfirmErrorFooter = new ContentControl();
        internal Image pboAuthNg = new Image();
        internal ContentControl CancellationFooter = new ContentControl();
        internal Image pboCancell = new Image();

        //初回登録
        internal ContentControl FirstRegistrationFooter = new ContentControl();
        /// <summary>
        /// RegistButton is unwired. Its twin is named RegistPresedButton instead of taking the
        /// _Pressed suffix, so a search for _Pressed misses it.
        /// </summary>
        internal Button RegistButton = new Button();
        internal Button RegistPresedButton = new Button();
        /// <summary>
        /// NotRegistButtonPressed also lacks the underscore, and it carries the NotRegistButton
        /// pair.
        /// </summary>
        internal Button NotRegistButton = new Button();
        internal Button NotRegistButtonPressed = new Button();

        //保険証登録
        internal ContentControl HealthInsuranceCardRegistrationFooter = new ContentControl();
        /// <summary>
        /// Only a MouseDown handler, TermsTextBox_scroll, is attached to this box.
        /// </summary>
        internal RichTextBox Terms = new RichTextBox();
        /// <summary>
        /// TermsScrollUpButton is unwired, and TermsScrollUpPressedButton carries the
        /// TermsScrollUpButton pair.
        /// </summary>
        internal Button TermsScrollUpButton = new Button();
        internal Button TermsScrollUpPressedButton = new Button();
        /// <summary>
        /// TermsScrollUpEndButton and TermsScrollDownEndButton get no handler at all in
        /// InitializeComponent.
        /// </summary>
        internal Button TermsScrollUpEndButton = new Button();
        /// <summary>
        /// TermsScrollDownButton is unwired, and its pressed twin carries the TermsScrollDownButton
        /// pair.
        /// </summary>
        internal Button TermsScrollDownButton = new Button();
        internal Button TermsScrollDownPressedButton = new Button();
        internal Button TermsScrollDownEndButton = new Button();
        /// <summary>
        /// RegistStartPressedButton runs RegistStartButton_MouseUp on leave as well as on click, so
        /// the start handler can run when the pointer slides off without a click.
        /// </summary>
        internal Button RegistStartButton = new Button();
        internal Button RegistStartPressedButton = new Button();
        /// <summary>
        /// RegistCancelPressedButton is wired the same way with the RegistCancelButton pair, so a
        /// leave also runs the cancel handler.
        /// </summary>
        internal Button RegistCancelButton = new Button();
        internal Button RegistCancelPressedButton = new Button();
        /// <summary>
        /// RegistEndPressedButton is the only control on this completion footer that gets handlers.
        /// </summary>
        internal ContentControl HealthInsuranceCardRegistCompleteFooter = new ContentControl();
        internal Button RegistEndButton = new Button();
        internal Button RegistEndPressedButton = new Button();
        /// <summary>
        /// From this footer down to MNPMaintenanceFooter, every footer is declared with image
        /// fields only, and none of them is wired.
        /// </summary>
        internal ContentControl HealthInsuranceCardRegistErrorFooter = new ContentControl();
        internal Image pboRegisNg = new Image();
        internal ContentControl RegistEndFooter = new ContentControl();
        internal Image pboRegisOk = new Image();
        internal ContentControl RegistExpiredFooter = new ContentControl();
        internal Image pboExpirationFirst = new Image();
        internal ContentControl OCRErrorFooter = new ContentControl();
        internal Image pboReadNg = new Image();
        /// <summary>
        /// loader_darkbackground_anime is declared under OCRErrorFooter and the second dark loader
        /// under NoOperationFooter, and neither gets a handler.
        /// </summary>
        internal Image loader_darkbackground_anime = new Image();
        internal ContentControl NoOperationFooter = new ContentControl();
        internal Image loader_darkbackground2_anime = new Image();
        internal ContentControl ReadingCardErrorFooter = new ContentControl();
        internal Image pboReIssue = new Image();
        internal ContentControl ModeErrorFooter = new ContentControl();
        internal Image pboModeError = new Image();
        /// <summary>
        /// loader_bluebackground_anime sits after the mode-error image, and like the other loaders
        /// it is an unwired Image.
        /// </summary>
        internal Image loader_bluebackground_anime = new Image();
        internal ContentControl InvalidQualifiedFooter = new ContentControl();
        internal Image pboInvalidQualififed = new Image();
        internal ContentControl HealthInsuranceCardRegistAcceptFooter = new ContentControl();
        internal Image pboRegAccept = new Image();
        internal ContentControl OnShikakuBErrorFooter = new ContentControl();
        internal Image pboOnShikakuBError = new Image();
        internal ContentControl InsurerInquiryFooter = new ContentControl();
        internal Image pboInsurerInquiry = new Image();
        internal ContentControl InsurerInquiryNWSFooter = new ContentControl();
        internal Image pboInsurerInquiryNWS = new Image();
        internal ContentControl MNPMaintenanceFooter = new ContentControl();
        internal Image pboMNPMaintenance = new Image();

        //同意（診療）
        internal ContentControl Consent_DiagnosisFooter = new ContentControl();
        /// <summary>
        /// Diagnosis_YesAgreeButton is unwired, and its twin carries
        /// Diagnosis_YesAgreeAuthButton_MouseDown and Diagnosis_YesAgreeAuthButton_MouseUp.
        /// </summary>
        internal Button Diagnosis_YesAgreeButton = new Button();
        /// <summary>
        /// The Diagnosis agree and disagree pairs are also wired to the DiagnosisInfo twins further
        /// down, so both screens react the same way.
        /// </summary>
        internal Button Diagnosis_YesAgreeButton_Pressed = new Button();
        internal Button Diagnosis_NotAgreeButton = new Button();
        internal Button Diagnosis_NotAgreeButton_Pressed = new Button();

        //処方箋
        internal ContentControl SelectIssuanceFormFooter = new ContentControl();
        internal Button ElectronicFormButton = new Button();
        /// <summary>
        /// Shares the ElectronicFormButton pair with ElectronicButton_Pressed on the
        /// prescription-kind screen.
        /// </summary>
        internal Button ElectronicFormButton_Pressed = new Button();
        internal Button PaperFormButton = new Button();
        /// <summary>
        /// Shares the PaperFormButton pair with PaperButton_Pressed on the prescription-kind
        /// screen.
        /// </summary>
        internal Button PaperFormButton_Pressed = new Button();
        /// <summary>
        /// SelectKindOfPrescriptionFooter offers three choices. Only DoNotKnowButton_Pressed has
        /// handlers of its own, because the other two borrow the issuance-form pairs.
        /// </summary>
        internal ContentControl SelectKindOfPrescriptionFooter = new ContentControl();
        internal Button ElectronicButton = new Button();
        internal Button ElectronicButton_Pressed = new Button();
        /// <summary>
        /// The plain paper button here is named Paper_Button, with an underscore, while its twin is
        /// PaperButton_Pressed without one.
        /// </summary>
        internal Button Paper_Button = new Button();
        internal Button PaperButton_Pressed = new Button();
        internal Button DoNotKnowButton = new Button();
        internal Button DoNotKnowButton_Pressed = new Button();
        /// <summary>
        /// YesAllButton_Pressed and IndivisualButton_Pressed each carry their own pair named after
        /// the field, including the Indivisual spelling.
        /// </summary>
        internal ContentControl SelectPrescriptionFooter = new ContentControl();
        internal Button YesAllButton = new Button();
        internal Button YesAllButton_Pressed = new Button();
        internal Button IndivisualButton = new Button();
        internal Button IndivisualButton_Pressed = new Button();
        /// <summary>
        /// The individual-selection footer lists two prescription items. Each has a plain button, a
        /// _Pressed twin, and noCheck and check images in an a and a b variant.
        /// </summary>
        internal ContentControl IndividualSelectionPrescriptionFooter = new ContentControl();
        internal Button Prescription_1 = new Button();
        /// <summary>
        /// noCheck1a and check1a are unwired images, and InitializeComponent does not toggle which
        /// one shows.
        /// </summary>
        internal Image noCheck1a = new Image();
        internal Image check1a = new Image();
        /// <summary>
        /// Unlike most pairs, the leave handler here is different from the click handler, so
        /// leaving the button does not run Prescription_1_Click. The second item and the referral
        /// and subsidy items are wired the same way.
        /// </summary>
        internal Button Prescription_1_Pressed = new Button();
        /// <summary>
        /// noCheck1b and check1b repeat the noCheck and check pair for the b variant.
        /// </summary>
        internal Image noCheck1b = new Image();
        internal Image check1b = new Image();
        /// <summary>
        /// Prescription_2_Pressed is wired like the first item, with Prescription_2_Pressed_Click
        /// on enter, Prescription_2_MouseLeave on leave and Prescription_2_Click on click.
        /// </summary>
        internal Button Prescription_2 = new Button();
        internal Image noCheck2a = new Image();
        internal Image check2a = new Image();
        internal Button Prescription_2_Pressed = new Button();
        internal Image noCheck2b = new Image();
        internal Image check2b = new Image();
        /// <summary>
        /// Gets only a MouseEnter handler.
        /// </summary>
        internal Button Prescription_Dummy = new Button();
        internal Button Prescription_NextButton = new Button();
        /// <summary>
        /// The handler named Prescription_NextButton_Click runs on enter, and the one named
        /// Prescription_NextButton_Pressed_Click runs on leave and on click. The select-complete
        /// twin and the referral and subsidy counterparts follow the same pattern.
        /// </summary>
        internal Button Prescription_NextButton_Pressed = new Button();
        internal Button Prescription_SelectCompleteButton = new Button();
        internal Button Prescription_SelectCompleteButton_Pressed = new Button();
        /// <summary>
        /// Prescription_BackButton_Pressed uses BackSelectFormButton_MouseDown and
        /// BackSelectFormButton_MouseUp, so leaving the back button without a click also runs the
        /// back handler.
        /// </summary>
        internal Button Prescription_BackButton = new Button();
        internal Button Prescription_BackButton_Pressed = new Button();
        internal ContentControl PrescriptionExpiredFooter = new ContentControl();
        /// <summary>
        /// ExpiredPreButton_Pressed carries the ExpiredPreButton pair, which no other field shares.
        /// </summary>
        internal Button ExpiredPreButton = new Button();
        internal Button ExpiredPreButton_Pressed = new Button();
        /// <summary>
        /// Both prescription confirm-complete footers hold only an unwired image.
        /// </summary>
        internal ContentControl ConfirmComplete_PrescriptionSelectedFooter = new ContentControl();
        internal Image confirmationcompleteanime2 = new Image();
        internal ContentControl ConfirmComplete_PrescriptionNoExistFooter = new ContentControl();
        internal Image confirmationcompleteanime3 = new Image();

        //同意（手術）
        internal ContentControl Consent_OperationFooter = new ContentControl();
        internal Button Operation_YesAgreeButton = new Button();
        /// <summary>
        /// The Operation agree and disagree pairs are also wired to the OperationInfo twins further
        /// down.
        /// </summary>
        internal Button Operation_YesAgreeButton_Pressed = new Button();
        internal Button Operation_NotAgreeButton = new Button();
        internal Button Operation_NotAgreeButton_Pressed = new Button();

        /// <summary>
        /// RefillNoSupportedFooter has one choice, ConfirmedButton, whose twin carries the
        /// ConfirmedButton pair.
        /// </summary>
        internal ContentControl RefillNoSupportedFooter = new ContentControl();
        internal Button ConfirmedButton = new Button();
        internal Button ConfirmedButton_Pressed = new Button();

        /// <summary>
        /// SubmissionSelectionFooter offers three choices. Each twin has a pair of its own, named
        /// ContactedButton, NoContactedButton and BothButton.
        /// </summary>
        internal ContentControl SubmissionSelectionFooter = new ContentControl();
        internal Button ContactedButton = new Button();
        internal Button ContactedButton_Pressed = new Button();
        internal Button NoContactedButton = new Button();
        internal Button NoContactedButton_Pressed = new Button();
        internal Button BothButton = new Button();
        internal Button BothButton_Pressed = new Button();

        //公費情報
        internal ContentControl SelectPublicExpenseInfoFooter = new ContentControl();
        /// <summary>
        /// YesPublicExpenseButton_Pressed and NotPublicExpenseButton_Pressed each carry a pair
        /// named after the field.
        /// </summary>
        internal Button YesPublicExpenseButton = new Button();
        internal Button YesPublicExpenseButton_Pressed = new Button();
        internal Button NotPublicExpenseButton = new Button();
        internal Button NotPublicExpenseButton_Pressed = new Button();
        /// <summary>
        /// The failure and connect-error footers that follow hold only unwired images.
        /// </summary>
        internal ContentControl SelectPublicExpenseInfoFailureFooter = new ContentControl();
        internal Image pboPublicFailure = new Image();
        internal ContentControl ConnectErrorFooter = new ContentControl();
        internal Image pboConnectError = new Image();

        //同意（包括・継承）
        internal ContentControl Consent_InclusiveFooter = new ContentControl();
        /// <summary>
        /// Inclusive and Inheritance choices each carry their own AuthButton pair, so the two
        /// consent screens do not share handlers the way the OperationInfo and DiagnosisInfo
        /// screens do.
        /// </summary>
        internal Button Inclusive_YesAgreeButton = new Button();
        internal Button Inclusive_YesAgreeButton_Pressed = new Button();
        internal Button Inclusive_NotAgreeButton = new Button();
        internal Button Inclusive_NotAgreeButton_Pressed = new Button();
        internal ContentControl Consent_InheritanceFooter = new ContentControl();
        internal Button Inheritance_YesAgreeButton = new Button();
        internal Button Inheritance_YesAgreeButton_Pressed = new Button();
        internal Button Inheritance_NotAgreeButton = new Button();
        internal Button Inheritance_NotAgreeButton_Pressed = new Button();
        /// <summary>
        /// ConsentInformation_ConfirmButton is declared before
        /// ConsentInformation_ConfirmationFooter. Field order has no effect on wiring, which refers
        /// to each field by name.
        /// </summary>
        internal Button ConsentInformation_ConfirmButton = new Button();
        internal Button ConsentInformation_ConfirmButton_Pressed = new Button();
        internal ContentControl ConsentInformation_ConfirmationFooter = new ContentControl();
        internal Button ConsentInformation_ReturnButton = new Button();
        internal Button ConsentInformation_ReturnButton_Pressed = new Button();

        /// <summary>
        /// CertificateInvalidation_NextButton_Pressed carries its own pair and shares nothing with
        /// the other next buttons.
        /// </summary>
        internal ContentControl CertificateInvalidation_CredenialsValidFooter = new ContentControl();
        internal Button CertificateInvalidation_NextButton = new Button();
        internal Button CertificateInvalidation_NextButton_Pressed = new Button();

        //紹介状
        internal ContentControl SelectionReferralFooter = new ContentControl();
        /// <summary>
        /// The referral list copies the prescription list layout: two items, each with a plain
        /// button, a twin and a and b check images.
        /// </summary>
        internal Button Referral_1 = new Button();
        internal Image referralNoCheck1a = new Image();
        internal Image referralCheck1a = new Image();
        internal Button Referral_1_Pressed = new Button();
        internal Image referralNoCheck1b = new Image();
        internal Image referralCheck1b = new Image();
        internal Button Referral_2 = new Button();
        internal Image referralNoCheck2a = new Image();
        internal Image referralCheck2a = new Image();
        internal Button Referral_2_Pressed = new Button();
        internal Image referralNoCheck2b = new Image();
        internal Image referralCheck2b = new Image();
        /// <summary>
        /// Referral_Dummy gets only Referral_Dummy_MouseEnter, in the same way that
        /// Prescription_Dummy gets only its own enter handler.
        /// </summary>
        internal Button Referral_Dummy = new Button();
        internal Button Referral_NextButton = new Button();
        internal Button Referral_NextButton_Pressed = new Button();
        internal Button Referral_SelectCompleteButton = new Button();
        internal Button Referral_SelectCompleteButton_Pressed = new Button();
        /// <summary>
        /// Referral_BackButton_Pressed uses the ReferralBackSelectFormButton pair, not the
        /// BackSelectFormButton pair of the prescription screen.
        /// </summary>
        internal Button Referral_BackButton = new Button();
        internal Button Referral_BackButton_Pressed = new Button();
        /// <summary>
        /// Gets only a Click handler.
        /// </summary>
        internal Button Referral_DummyButton = new Button();
        internal ContentControl ReferralInformationFailureFooter = new ContentControl();
        internal Image referralInformationFailure = new Image();

        /// <summary>
        /// Because the OperationInfo twins share the Operation_ pairs, a handler that needs to know
        /// which footer was used must look at the sender.
        /// </summary>
        internal ContentControl Consent_OperationInformationsFooter = new ContentControl();
        internal Button OperationInfo_YesAgreeButton = new Button();
        internal Button OperationInfo_YesAgreeButton_Pressed = new Button();
        internal Button OperationInfo_NotAgreeButton = new Button();
        internal Button OperationInfo_NotAgreeButton_Pressed = new Button();
        /// <summary>
        /// The DiagnosisInfo twins likewise have no handlers named after them, so the sender is the
        /// only thing that tells them apart.
        /// </summary>
        internal ContentControl Consent_DiagnosisInformationsFooter = new ContentControl();
        internal Button DiagnosisInfo_YesAgreeButton = new Button();
        internal Button DiagnosisInfo_YesAgreeButton_Pressed = new Button();
        internal Button DiagnosisInfo_NotAgreeButton = new Button();
        internal Button DiagnosisInfo_NotAgreeButton_Pressed = new Button();

        //スマートフォン
        internal ContentControl PhoneCancel_SPFooter = new ContentControl();
        /// <summary>
        /// Cancel_SP_EndButton_Pressed goes through AttachOperationEndHandlers, the first of many
        /// smartphone buttons that end the operation through the shared OperationEndButton pair.
        /// </summary>
        internal Button Cancel_SP_EndButton = new Button();
        internal Button Cancel_SP_EndButton_Pressed = new Button();
        /// <summary>
        /// PublicExpenseInformationList1Footer offers provide and not-provide choices backed by the
        /// subsidy pairs and not by the card-screen provide pairs.
        /// </summary>
        internal ContentControl PublicExpenseInformationList1Footer = new ContentControl();
        internal Button SP_ProvideMedicalButton = new Button();
        /// <summary>
        /// Shares the ProvideSubsidyButton pair with SP_AllProvideButton_Pressed.
        /// </summary>
        internal Button SP_ProvideMedicalButton_Pressed = new Button();
        internal Button SP_NotProvideButton2 = new Button();
        /// <summary>
        /// Shares the NotProvideSubsidyButton pair with SP_NotProvideButton3_Pressed.
        /// </summary>
        internal Button SP_NotProvideButton2_Pressed = new Button();
        internal ContentControl PublicExpenseInformationList2Footer = new ContentControl();
        /// <summary>
        /// SPUseGrantRecipient_NextButton_Pressed carries the NextProvideSubsidyButton pair, whose
        /// name does not follow the field name.
        /// </summary>
        internal Button SPUseGrantRecipient_NextButton = new Button();
        internal Button SPUseGrantRecipient_NextButton_Pressed = new Button();
        internal ContentControl PublicExpenseInformationConfirmationFooter = new ContentControl();
        internal Button SP_AllProvideButton = new Button();
        internal Button SP_AllProvideButton_Pressed = new Button();
        /// <summary>
        /// SP_IndividualProvideButton_Pressed is the only button wired to the
        /// IndividualProvideSubsidyButton pair.
        /// </summary>
        internal Button SP_IndividualProvideButton = new Button();
        internal Button SP_IndividualProvideButton_Pressed = new Button();
        internal Button SP_NotProvideButton3 = new Button();
        internal Button SP_NotProvideButton3_Pressed = new Button();
        /// <summary>
        /// The subsidy selection footer follows the prescription and referral layout, with two
        /// items and their a and b check images.
        /// </summary>
        internal ContentControl PublicExpenseInformationSelectFooter = new ContentControl();
        internal Button Subsidy_1 = new Button();
        internal Image subsidyNoCheck1a = new Image();
        internal Image subsidyCheck1a = new Image();
        /// <summary>
        /// Subsidy_1_Pressed runs Subsidy_1_Pressed_Click on enter, Subsidy_1_MouseLeave on leave
        /// and Subsidy_1_Click on click, so leaving does not run the click handler.
        /// </summary>
        internal Button Subsidy_1_Pressed = new Button();
        internal Image subsidyNoCheck1b = new Image();
        internal Image subsidyCheck1b = new Image();
        internal Button Subsidy_2 = new Button();
        internal Image subsidyNoCheck2a = new Image();
        internal Image subsidyCheck2a = new Image();
        internal Button Subsidy_2_Pressed = new Button();
        internal Image subsidyNoCheck2b = new Image();
        internal Image subsidyCheck2b = new Image();
        /// <summary>
        /// Gets only a MouseEnter handler, Subsidy_Pressed_MouseEnter.
        /// </summary>
        internal Button Subsidy_Dummy = new Button();
        internal Button Subsidy_NextButton = new Button();
        internal Button Subsidy_NextButton_Pressed = new Button();
        internal Button Subsidy_SelectCompleteButton = new Button();
        internal Button Subsidy_SelectCompleteButton_Pressed = new Button();
        /// <summary>
        /// Subsidy_BackButton_Pressed uses the SubsidyBackSelectFormButton pair, which is separate
        /// from the prescription and referral back pairs.
        /// </summary>
        internal Button Subsidy_BackButton = new Button();
        internal Button Subsidy_BackButton_Pressed = new Button();
        /// <summary>
        /// Gets only a Click handler, the one named Subssidy_DummyButton_MouseDown.
        /// </summary>
        internal Button Subsidy_DummyButton = new Button();
        /// <summary>
        /// Each of the three smartphone confirm-complete footers has one end button, whose twin
        /// ends the operation through the shared pair.
        /// </summary>
        internal ContentControl ConfirmComplete_SPFooter = new ContentControl();
        internal Button SPConfirm_EndButton = new Button();
        internal Button SPConfirm_EndButton_Pressed = new Button();
        internal ContentControl ConfirmationCompletePrescriptionSelected_SPFooter = new ContentControl();
        internal Button SPConfirmPrescription_EndButton = new Button();
        internal Button SPConfirmPrescription_EndButton_Pressed = new Button();
        internal ContentControl ConfirmationCompleteNoPrescription_SPFooter = new ContentControl();
        internal Button SPKarteZero_EndButton = new Button();
        internal Button SPKarteZero_EndButton_Pressed = new Button();
        internal ContentControl InvalidQualified_SPFooter = new ContentControl();
        internal Button CredentialError_EndButton = new Button();
        /// <summary>
        /// This is the twin of CredentialError_EndButton even though the name differs. Only this
        /// one is wired, and it goes to the operation-end pair.
        /// </summary>
        internal Button CredentialAbort_EndButton_Pressed = new Button();
        /// <summary>
        /// The timeout footer's end button twin is wired through AttachOperationEndHandlers, so its
        /// handlers match every other smartphone end button.
        /// </summary>
        internal ContentControl PhoneTimeout_SPFooter = new ContentControl();
        internal Button SPNoOperationAbort_EndButton = new Button();
        internal Button SPNoOperationAbort_EndButton_Pressed = new Button();
        /// <summary>
        /// No button on this footer is wired here.
        /// </summary>
        internal ContentControl PhoneDetect_SPFooter = new ContentControl();
        internal ContentControl HealthInsuranceCardUnregistered_SPFooter = new ContentControl();
        internal Button Unregistered_EndButton = new Button();
        internal Button Unregistered_EndButton_Pressed = new Button();
        /// <summary>
        /// The expired, connect-error, public-expense-error and referral-error footers below each
        /// hold one end button wired the same way.
        /// </summary>
        internal ContentControl ExpirationOfTerm_SPFooter = new ContentControl();
        internal Button SPExpired_EndButton = new Button();
        internal Button SPExpired_EndButton_Pressed = new Button();
        internal ContentControl ConnectError_SPFooter = new ContentControl();
        internal Button SPConnectionError_EndButton = new Button();
        internal Button SPConnectionError_EndButton_Pressed = new Button();
        internal ContentControl PublicExpenseInformationFalure_SPFooter = new ContentControl();
        internal Button SPPublicExpenseError_EndButton = new Button();
        internal Button SPPublicExpenseError_EndButton_Pressed = new Button();
        internal ContentControl ReferralInformationFailure_SPFooter = new ContentControl();
        internal Button SPReferralInformationError_EndButton = new Button();
        internal Button SPReferralInformationError_EndButton_Pressed = new Button();
        internal ContentControl PhoneSelect_SPFooter = new ContentControl();
        /// <summary>
        /// The iPhone and Android choices have pairs of their own, SelectiPhoneButton and
        /// SelectAndroidButton, while the abort choice ends the operation.
        /// </summary>
        internal Button SelectSPType_iPhoneButton = new Button();
        internal Button SelectSPType_iPhoneButton_Pressed = new Button();
        internal Button SelectSPType_AndroidButton = new Button();
        internal Button SelectSPType_AndroidButton_Pressed = new Button();
        internal Button SelectSPType_AbortButton = new Button();
        internal Button SelectSPType_AbortButton_Pressed = new Button();
        internal ContentControl ReaderNotConnectError_SPFooter = new ContentControl();
        internal Button SPReaderNotConnect_EndButton = new Button();
        internal Button SPReaderNotConnect_EndButton_Pressed = new Button();
        internal ContentControl iPhoneGuide_SPFooter = new ContentControl();
        /// <summary>
        /// iphonetouchanime is an unwired image, and the abort button beside it ends the operation.
        /// </summary>
        internal Image iphonetouchanime = new Image();
        internal Button iPhoneTouch_AbortButton = new Button();
        internal Button iPhoneTouch_AbortButton_Pressed = new Button();

        //スマートフォン暗証番号入力
        internal ContentControl PasswordAuth_SPFooter = new ContentControl();
        /// <summary>
        /// PinTitleBlock is declared on the smartphone PIN footer, while PinTitleBlock_ with a
        /// trailing underscore belongs to the staff-number error footer.
        /// </summary>
        internal TextBlock PinTitleBlock = new TextBlock();
        internal Image sppinBox1b = new Image();
        internal Image sppinBox1a = new Image();
        internal Image sppinBox2b = new Image();
        internal Image sppinBox2a = new Image();
        internal Image sppinBox3b = new Image();
        internal Image sppinBox3a = new Image();
        internal Image sppinBox4b = new Image();
        internal Image sppinBox4a = new Image();
        internal Button SPphone_ClearButton_0 = new Button();
        /// <summary>
        /// SPphone_ClearButton_0_Pressed shares the ClearButton pair with the card PIN clear key.
        /// </summary>
        internal Button SPphone_ClearButton_0_Pressed = new Button();
        /// <summary>
        /// The smartphone PIN screen also has two digit pads, and their keys use the NumberButton
        /// pair shared with the card PIN pads.
        /// </summary>
        internal Grid SPPhoneKeypad = new Grid();
        /// <summary>
        /// SPphone_Button_1 to SPphone_Button_0 follow the card pad order, 1 to 9 and then 0, in
        /// both the declarations and the AttachNumberHandlers call.
        /// </summary>
        internal Button SPphone_Button_1 = new Button();
        internal Button SPphone_Button_1_Pressed = new Button();
        internal Button SPphone_Button_2 = new Button();
        internal Button SPphone_Button_2_Pressed = new Button();
        internal Button SPphone_Button_3 = new Button();
        internal Button SPphone_Button_3_Pressed = new Button();
        internal Button SPphone_Button_4 = new Button();
        internal Button SPphone_Button_4_Pressed = new Button();
        internal Button SPphone_Button_5 = new Button();
        internal Button SPphone_Button_5_Pressed = new Button();
        internal Button SPphone_Button_6 = new Button();
        internal Button SPphone_Button_6_Pressed = new Button();
        internal Button SPphone_Button_7 = new Button();
        internal Button SPphone_Button_7_Pressed = new Button();
        internal Button SPphone_Button_8 = new Button();
        internal Button SPphone_Button_8_Pressed = new Button();
        internal Button SPphone_Button_9 = new Button();
        internal Button SPphone_Button_9_Pressed = new Button();
        internal Button SPphone_Button_0 = new Button();
        internal Button SPphone_Button_0_Pressed = new Button();
        /// <summary>
        /// SPNumericKeypad is the second smartphone pad, and its ten twins form their own
        /// AttachNumberHandlers call.
        /// </summary>
        internal Grid SPNumericKeypad = new Grid();
        internal Button SPnumeric_Button_1 = new Button();
        internal Button SPnumeric_Button_1_Pressed = new Button();
        internal Button SPnumeric_Button_2 = new Button();
        internal Button SPnumeric_Button_2_Pressed = new Button();
        internal Button SPnumeric_Button_3 = new Button();
        internal Button SPnumeric_Button_3_Pressed = new Button();
        internal Button SPnumeric_Button_4 = new Button();
        internal Button SPnumeric_Button_4_Pressed = new Button();
        internal Button SPnumeric_Button_5 = new Button();
        internal Button SPnumeric_Button_5_Pressed = new Button();
        internal Button SPnumeric_Button_6 = new Button();
        internal Button SPnumeric_Button_6_Pressed = new Button();
        internal Button SPnumeric_Button_7 = new Button();
        internal Button SPnumeric_Button_7_Pressed = new Button();
        internal Button SPnumeric_Button_8 = new Button();
        internal Button SPnumeric_Button_8_Pressed = new Button();
        internal Button SPnumeric_Button_9 = new Button();
        internal Button SPnumeric_Button_9_Pressed = new Button();
        internal Button SPnumeric_Button_0 = new Button();
        internal Button SPnumeric_Button_0_Pressed = new Button();
        /// <summary>
        /// AndroidTouch_AbortButton_Pressed is wired in the smartphone PIN block of
        /// InitializeComponent, not beside iPhoneTouch_AbortButton_Pressed, though both end the
        /// operation the same way.
        /// </summary>
        internal ContentControl AndroidGuide_SPFooter = new ContentControl();
        internal Image androidtouchanime = new Image();
        internal Button AndroidTouch_AbortButton = new Button();
        internal Button AndroidTouch_AbortButton_Pressed = new Button();
        internal ContentControl PasswordError_SPFooter = new ContentControl();
        /// <summary>
        /// Retry goes to the SP_PINInputRetryButton pair, while the abort button beside it ends the
        /// operation.
        /// </summary>
        internal Button SPPinAuthError_ResetButton = new Button();
        /// <summary>
        /// SPPinAuthError_ResetButton_Pressed is the only button wired to the
        /// SP_PINInputRetryButton pair.
        /// </summary>
        internal Button SPPinAuthError_ResetButton_Pressed = new Button();
        internal Button SPPinAuthError_AbortButton = new Button();
        internal Button SPPinAuthError_AbortButton_Pressed = new Button();
        internal ContentControl ReadFailure_SPFooter = new ContentControl();
        /// <summary>
        /// Retry goes to the SP_ScanRetryButton pair, while the abort button beside it ends the
        /// operation.
        /// </summary>
        internal Button SPLoadFail_ResetButton = new Button();
        /// <summary>
        /// SPLoadFail_ResetButton_Pressed is the only button wired to the SP_ScanRetryButton pair.
        /// </summary>
        internal Button SPLoadFail_ResetButton_Pressed = new Button();
        internal Button SPLoadFail_AbortButton = new Button();
        internal Button SPLoadFail_AbortButton_Pressed = new Button();
        internal ContentControl PasswordLock_SPFooter = new ContentControl();
        /// <summary>
        /// The end button of the password-lock footer also ends the operation through the shared
        /// pair.
        /// </summary>
        internal Button SPPinUnavailable_EndButton = new Button();
        internal Button SPPinUnavailable_EndButton_Pressed = new Button();
        /// <summary>
        /// StaffVisualGuideFooter holds only the unwired needStaffCheck image.
        /// </summary>
        internal ContentControl StaffVisualGuideFooter = new ContentControl();
        internal Image needStaffCheck = new Image();

        //認証番号入力
        internal ContentControl CertificationNumberAuthFooter = new ContentControl();
        /// <summary>
        /// SPPinTitleBlock is declared on the staff-number entry footer despite its SP prefix, and
        /// GrayMessageBlock beside it is also unwired.
        /// </summary>
        internal TextBlock SPPinTitleBlock = new TextBlock();
        internal TextBlock GrayMessageBlock = new TextBlock();
        internal Image pinBox1b_ = new Image();
        internal Image pinBox1a_ = new Image();
        internal Image pinBox2b_ = new Image();
        internal Image pinBox2a_ = new Image();
        internal Image pinBox3b_ = new Image();
        internal Image pinBox3a_ = new Image();
        internal Image pinBox4b_ = new Image();
        internal Image pinBox4a_ = new Image();
        /// <summary>
        /// This clear key and ClearButton_00_Pressed both use the ClearButton pair shared with the
        /// card PIN screen.
        /// </summary>
        internal Button ClearButton_0 = new Button();
        internal Button ClearButton_0_Pressed = new Button();
        /// <summary>
        /// The staff pads put Pressed before Staff in the twin names, as in Button_1_Pressed_Staff,
        /// unlike the card and smartphone pads.
        /// </summary>
        internal Button Button_1_Staff = new Button();
        internal Button Button_1_Pressed_Staff = new Button();
        internal Button Button_2_Staff = new Button();
        internal Button Button_2_Pressed_Staff = new Button();
        internal Button Button_3_Staff = new Button();
        internal Button Button_3_Pressed_Staff = new Button();
        internal Button Button_4_Staff = new Button();
        internal Button Button_4_Pressed_Staff = new Button();
        internal Button Button_5_Staff = new Button();
        internal Button Button_5_Pressed_Staff = new Button();
        internal Button Button_6_Staff = new Button();
        internal Button Button_6_Pressed_Staff = new Button();
        internal Button Button_7_Staff = new Button();
        internal Button Button_7_Pressed_Staff = new Button();
        internal Button Button_8_Staff = new Button();
        internal Button Button_8_Pressed_Staff = new Button();
        internal Button Button_9_Staff = new Button();
        internal Button Button_9_Pressed_Staff = new Button();
        internal Button Button_0_Staff = new Button();
        internal Button Button_0_Pressed_Staff = new Button();
        /// <summary>
        /// CertificationNumberErrorFooter repeats the entry layout with its own title, message,
        /// boxes, clear key and pad.
        /// </summary>
        internal ContentControl CertificationNumberErrorFooter = new ContentControl();
        internal TextBlock PinTitleBlock_ = new TextBlock();
        internal TextBlock GrayMessageBlock_ = new TextBlock();
        /// <summary>
        /// These boxes are numbered 5 to 8, and the entry screen above uses 1 to 4 with the same
        /// trailing underscore.
        /// </summary>
        internal Image pinBox5b_ = new Image();
        internal Image pinBox5a_ = new Image();
        internal Image pinBox6b_ = new Image();
        internal Image pinBox6a_ = new Image();
        internal Image pinBox7b_ = new Image();
        internal Image pinBox7a_ = new Image();
        internal Image pinBox8b_ = new Image();
        internal Image pinBox8a_ = new Image();
        internal Button ClearButton_00 = new Button();
        /// <summary>
        /// ClearButton_00_Pressed is the fourth twin given the ClearButton pair.
        /// </summary>
        internal Button ClearButton_00_Pressed = new Button();
        /// <summary>
        /// Button_11_Staff to Button_00_Staff form the second staff pad, and their twins go to a
        /// separate AttachNumberHandlers call.
        /// </summary>
        internal Button Button_11_Staff = new Button();
        internal Button Button_11_Pressed_Staff = new Button();
        internal Button Button_22_Staff = new Button();
        internal Button Button_22_Pressed_Staff = new Button();
        internal Button Button_33_Staff = new Button();
        internal Button Button_33_Pressed_Staff = new Button();
        internal Button Button_44_Staff = new Button();
        internal Button Button_44_Pressed_Staff = new Button();
        internal Button Button_55_Staff = new Button();
        internal Button Button_55_Pressed_Staff = new Button();
        internal Button Button_66_Staff = new Button();
        internal Button Button_66_Pressed_Staff = new Button();
        internal Button Button_77_Staff = new Button();
        internal Button Button_77_Pressed_Staff = new Button();
        internal Button Button_88_Staff = new Button();
        internal Button Button_88_Pressed_Staff = new Button();
        internal Button Button_99_Staff = new Button();
        internal Button Button_99_Pressed_Staff = new Button();
        internal Button Button_00_Staff = new Button();
        internal Button Button_00_Pressed_Staff = new Button();
        /// <summary>
        /// Wired to the operation-end pair, the same as the smartphone end buttons.
        /// </summary>
        internal Button VisuallyAuth_CancelButton = new Button();
        internal Button VisuallyAuth_CancelButton_Pressed = new Button();
        /// <summary>
        /// SPMiscError_EndButton is declared in the staff-number group and ends the operation like
        /// the smartphone end buttons.
        /// </summary>
        internal Button SPMiscError_EndButton = new Button();
        internal Button SPMiscError_EndButton_Pressed = new Button();

        //スタッフ呼出
        internal ContentControl CallStaffFooter = new ContentControl();
        /// <summary>
        /// CallStaff_ReCallButton_Pressed and CallStaff_GoBackButton_Pressed each carry a pair
        /// named after the field.
        /// </summary>
        internal Button CallStaff_ReCallButton = new Button();
        internal Button CallStaff_ReCallButton_Pressed = new Button();
        internal Button CallStaff_GoBackButton = new Button();
        internal Button CallStaff_GoBackButton_Pressed = new Button();

        /// <summary>
        /// ScreenAfterSelectMynumberFooter holds the unwired pboxProcessing image together with the
        /// abort button declared after it.
        /// </summary>
        internal ContentControl ScreenAfterSelectMynumberFooter = new ContentControl();
        internal Image pboxProcessing = new Image();
        /// <summary>
        /// Takes the OperationEndButton pair, not the CancelButton pair used by
        /// PinRemaining_AbortButton_Pressed.
        /// </summary>
        internal Button PinReaining_AbortButton = new Button();
        /// <summary>
        /// PinReaining_AbortButton_Pressed is wired in the staff-call block of InitializeComponent,
        /// after the staff-call buttons.
        /// </summary>
        internal Button PinReaining_AbortButton_Pressed = new Button();

        //管理者ツール
        internal AdminWindowUserControl adminUC = new AdminWindowUserControl();
        /// <summary>
        /// patientRestartButton is wired directly and has no twin: patientRestartBtn_MouseEnter
        /// runs on enter and patientRestartBtn_Click on both leave and click, so the restart
        /// handler also runs when the pointer leaves without clicking.
        /// </summary>
        internal Button patientRestartButton = new Button();
        /// <summary>
        /// settingToolButton follows the same scheme, so settingToolBtn_Click runs on leave as well
        /// as on click.
        /// </summary>
        internal Button settingToolButton = new Button();
        /// <summary>
        /// closeButton's handlers are named btnClose_MouseEnter and btnClose_Click, not after the
        /// field, and the click handler also runs on leave.
        /// </summary>
        internal Button closeButton = new Button();
        /// <summary>
        /// shutdownButton gets shutdownBtn_Click on leave as well as on click, so leaving the
        /// button after entering it runs the shutdown handler without a click.
        /// </summary>
        internal Button shutdownButton = new Button();
#endregion

#region 画面部品のイベント設定
        /// <summary>
        /// 画面部品のイベントを設定する
        /// </summary>
        private void InitializeComponent()
        {
            ContentRendered += SubWindow_ContentRendered_StartDraw;

            //待機画面
            AttachPressedHandlers(Standby_UseMynumberButton_Pressed, Standby_UseMynumberButton_MouseDown, Standby_UseMynumberButton_MouseUp, Standby_UseMynumberButton_MouseUp);
            Standby_UseSmartphonInvalidButton.Click += Standby_UseSmartphonInvalidButton_MouseUp;
            AttachPressedHandlers(Standby_UseSmartphonButton_Pressed, Standby_UseSmartphonButton_MouseDown, Standby_UseSmartphonButton_MouseUp, Standby_UseSmartphonButton_MouseUp);
            AttachPressedHandlers(adminLeft, adminLeft_MouseDown, adminLeft_MouseLeave, adminLeft_MouseUp);
            AttachPressedHandlers(adminRight, adminRight_MouseDown, adminRight_MouseLeave, adminRight_MouseUp);
            standbyButton.Click += StandbyArea_MouseUp;

            //認証方法選択
            AttachPressedHandlers(FacePressedButton, FaceAuthButton_MouseDown, FaceAuthButton_MouseUp, FaceAuthButton_MouseUp);
            AttachPressedHandlers(PinPressedButton, PinAuthButton_MouseDown, PinAuthButton_MouseUp, PinAuthButton_MouseUp);
            AttachPressedHandlers(CancelPressed_SelectButton, CancelButton_MouseDown, CancelButton_MouseUp, CancelButton_MouseUp);

            //暗証番号入力
            AttachPressedHandlers(ClearButton0_Pressed, ClearButton_MouseDown, ClearButton_MouseUp, ClearButton_MouseUp);
            AttachNumberHandlers(Button1_Pressed, Button2_Pressed, Button3_Pressed, Button4_Pressed, Button5_Pressed,
                Button6_Pressed, Button7_Pressed, Button8_Pressed, Button9_Pressed, Button0_Pressed);
            AttachNumberHandlers(Button11_Pressed, Button22_Pressed, Button33_Pressed, Button44_Pressed, Button55_Pressed,
                Button66_Pressed, Button77_Pressed, Button88_Pressed, Button99_Pressed, Button00_Pressed);

            //暗証番号残り回数
            AttachPressedHandlers(PinRemaining_NextButton_Pressed, PinAuthButton_MouseDown, PinAuthButton_MouseUp, PinAuthButton_MouseUp);
            AttachPressedHandlers(PinRemaining_AbortButton_Pressed, CancelButton_MouseDown, CancelButton_MouseUp, CancelButton_MouseUp);

            //同意（薬剤・健診）
            AttachPressedHandlers(Pharm_YesAgreeButton_Pressed, Pharm_YesAgreeAuthButton_MouseDown, Pharm_YesAgreeAuthButton_MouseUp, Pharm_YesAgreeAuthButton_MouseUp);
            AttachPressedHandlers(Pharm_NotAgreeButton_Pressed, Pharm_NotAgreeAuthButton_MouseDown, Pharm_NotAgreeAuthButton_MouseUp, Pharm_NotAgreeAuthButton_MouseUp);
            AttachPressedHandlers(Health_YesAgreeButton_Pressed, Health_YesAgreeAuthButton_MouseDown, Health_YesAgreeAuthButton_MouseUp, Health_YesAgreeAuthButton_MouseUp);
            AttachPressedHandlers(Health_NotAgreeButton_Pressed, Health_NotAgreeAuthButton_MouseDown, Health_NotAgreeAuthButton_MouseUp, Health_NotAgreeAuthButton_MouseUp);

            //更新
            AttachPressedHandlers(NextButton_Pressed, NextButton_MouseDown, NextButton_MouseUp, NextButton_MouseUp);

            //提供選択
            AttachPressedHandlers(ProvideMedicalButton_Pressed, ProvideMedicalButton_MouseDown, ProvideMedicalButton_MouseUp, ProvideMedicalButton_MouseUp);
            AttachPressedHandlers(NotProvideButton2_Pressed, NotProvideButton_MouseDown, NotProvideButton_MouseUp, NotProvideButton_MouseUp);

            //顔認証失敗再試行
            AttachPressedHandlers(FaceAuthSelectPressed, FaceAuthButton_MouseDown, FaceAuthButton_MouseUp, FaceAuthButton_MouseUp);
            AttachPressedHandlers(PinAuthSelectPressed, PinAuthButton_MouseDown, PinAuthButton_MouseUp, PinAuthButton_MouseUp);
            AttachPressedHandlers(PinAuthSelect_StaffCheckPressed, StaffAuthButton_MouseDown, StaffAuthButton_MouseUp, StaffAuthButton_MouseUp);
            AttachPressedHandlers(PinAuthSelect2Pressed, PinAuthButton_MouseDown, PinAuthButton_MouseUp, PinAuthButton_MouseUp);
            AttachPressedHandlers(PinAuthSelect2_StaffCheckPressed, StaffAuthButton_MouseDown, StaffAuthButton_MouseUp, StaffAuthButton_MouseUp);
            DummyButton3.Click += DummyButton_MouseUp;
            DummyButton2.Click += DummyButton_MouseUp;

            //初回登録
            AttachPressedHandlers(RegistPresedButton, RegistButton_MouseDown, RegistButton_MouseUp, RegistButton_MouseUp);
            AttachPressedHandlers(NotRegistButtonPressed, NotRegistButton_MouseDown, NotRegistButton_MouseUp, NotRegistButton_MouseUp);

            //保険証登録
            Terms.AddHandler(UIElement.MouseDownEvent, new MouseButtonEventHandler(TermsTextBox_scroll), true);
            AttachPressedHandlers(TermsScrollUpPressedButton, TermsScrollUpButton_MouseDown, TermsScrollUpButton_MouseUp, TermsScrollUpButton_MouseUp);
            AttachPressedHandlers(TermsScrollDownPressedButton, TermsScrollDownButton_MouseDown, TermsScrollDownButton_MouseUp, TermsScrollDownButton_MouseUp);
            AttachPressedHandlers(RegistStartPressedButton, RegistStartButton_MouseDown, RegistStartButton_MouseUp, RegistStartButton_MouseUp);
            AttachPressedHandlers(RegistCancelPressedButton, RegistCancelButton_MouseDown, RegistCancelButton_MouseUp, RegistCancelButton_MouseUp);
            AttachPressedHandlers(RegistEndPressedButton, RegistEndButton_MouseDown, RegistEndButton_MouseUp, RegistEndButton_MouseUp);

            //同意（診療）
            AttachPressedHandlers(Diagnosis_YesAgreeButton_Pressed, Diagnosis_YesAgreeAuthButton_MouseDown, Diagnosis_YesAgreeAuthButton_MouseUp, Diagnosis_YesAgreeAuthButton_MouseUp);
            AttachPressedHandlers(Diagnosis_NotAgreeButton_Pressed, Diagnosis_NotAgreeAuthButton_MouseDown, Diagnosis_NotAgreeAuthButton_MouseUp, Diagnosis_NotAgreeAuthButton_MouseUp);

            //処方箋
            AttachPressedHandlers(ElectronicFormButton_Pressed, ElectronicFormButton_MouseDown, ElectronicFormButton_MouseUp, ElectronicFormButton_MouseUp);
            AttachPressedHandlers(PaperFormButton_Pressed, PaperFormButton_MouseDown, PaperFormButton_MouseUp, PaperFormButton_MouseUp);
            AttachPressedHandlers(ElectronicButton_Pressed, ElectronicFormButton_MouseDown, ElectronicFormButton_MouseUp, ElectronicFormButton_MouseUp);
            AttachPressedHandlers(PaperButton_Pressed, PaperFormButton_MouseDown, PaperFormButton_MouseUp, PaperFormButton_MouseUp);
            AttachPressedHandlers(DoNotKnowButton_Pressed, DoNotKnowButton_MouseDown, DoNotKnowButton_MouseUp, DoNotKnowButton_MouseUp);
            AttachPressedHandlers(YesAllButton_Pressed, YesAllButton_MouseDown, YesAllButton_MouseUp, YesAllButton_MouseUp);
            AttachPressedHandlers(IndivisualButton_Pressed, IndivisualButton_MouseDown, IndivisualButton_MouseUp, IndivisualButton_MouseUp);
            AttachPressedHandlers(Prescription_1_Pressed, Prescription_1_Pressed_Click, Prescription_1_MouseLeave, Prescription_1_Click);
            AttachPressedHandlers(Prescription_2_Pressed, Prescription_2_Pressed_Click, Prescription_2_MouseLeave, Prescription_2_Click);
            Prescription_Dummy.MouseEnter += Prescription_Dummy_MouseEnter;
            AttachPressedHandlers(Prescription_NextButton_Pressed, Prescription_NextButton_Click, Prescription_NextButton_Pressed_Click, Prescription_NextButton_Pressed_Click);
            AttachPressedHandlers(Prescription_SelectCompleteButton_Pressed, Prescription_SelectCompleteButton_Click, Prescription_SelectCompleteButton_Pressed_Click, Prescription_SelectCompleteButton_Pressed_Click);
            AttachPressedHandlers(Prescription_BackButton_Pressed, BackSelectFormButton_MouseDown, BackSelectFormButton_MouseUp, BackSelectFormButton_MouseUp);
            AttachPressedHandlers(ExpiredPreButton_Pressed, ExpiredPreButton_MouseDown, ExpiredPreButton_MouseUp, ExpiredPreButton_MouseUp);

            //同意（手術）
            AttachPressedHandlers(Operation_YesAgreeButton_Pressed, Operation_YesAgreeAuthButton_MouseDown, Operation_YesAgreeAuthButton_MouseUp, Operation_YesAgreeAuthButton_MouseUp);
            AttachPressedHandlers(Operation_NotAgreeButton_Pressed, Operation_NotAgreeAuthButton_MouseDown, Operation_NotAgreeAuthButton_MouseUp, Operation_NotAgreeAuthButton_MouseUp);
            AttachPressedHandlers(ConfirmedButton_Pressed, ConfirmedButton_MouseDown, ConfirmedButton_MouseUp, ConfirmedButton_MouseUp);
            AttachPressedHandlers(ContactedButton_Pressed, ContactedButton_MouseDown, ContactedButton_MouseUp, ContactedButton_MouseUp);
            AttachPressedHandlers(NoContactedButton_Pressed, NoContactedButton_MouseDown, NoContactedButton_MouseUp, NoContactedButton_MouseUp);
            AttachPressedHandlers(BothButton_Pressed, BothButton_MouseDown, BothButton_MouseUp, BothButton_MouseUp);

            //公費情報
            AttachPressedHandlers(YesPublicExpenseButton_Pressed, YesPublicExpenseButton_MouseDown, YesPublicExpenseButton_MouseUp, YesPublicExpenseButton_MouseUp);
            AttachPressedHandlers(NotPublicExpenseButton_Pressed, NotPublicExpenseButton_MouseDown, NotPublicExpenseButton_MouseUp, NotPublicExpenseButton_MouseUp);

            //同意（包括・継承）
            AttachPressedHandlers(Inclusive_YesAgreeButton_Pressed, Inclusive_YesAgreeAuthButton_MouseDown, Inclusive_YesAgreeAuthButton_MouseUp, Inclusive_YesAgreeAuthButton_MouseUp);
            AttachPressedHandlers(Inclusive_NotAgreeButton_Pressed, Inclusive_NotAgreeAuthButton_MouseDown, Inclusive_NotAgreeAuthButton_MouseUp, Inclusive_NotAgreeAuthButton_MouseUp);
            AttachPressedHandlers(Inheritance_YesAgreeButton_Pressed, Inheritance_YesAgreeAuthButton_MouseDown, Inheritance_YesAgreeAuthButton_MouseUp, Inheritance_YesAgreeAuthButton_MouseUp);
            AttachPressedHandlers(Inheritance_NotAgreeButton_Pressed, Inheritance_NotAgreeAuthButton_MouseDown, Inheritance_NotAgreeAuthButton_MouseUp, Inheritance_NotAgreeAuthButton_MouseUp);
            AttachPressedHandlers(ConsentInformation_ConfirmButton_Pressed, ConsentInformation_ConfirmButton_MouseDown, ConsentInformation_ConfirmButton_MouseUp, ConsentInformation_ConfirmButton_MouseUp);
            AttachPressedHandlers(ConsentInformation_ReturnButton_Pressed, ConsentInformation_ReturnButton_MouseDown, ConsentInformation_ReturnButton_MouseUp, ConsentInformation_ReturnButton_MouseUp);
            AttachPressedHandlers(CertificateInvalidation_NextButton_Pressed, CertificateInvalidation_NextButton_MouseDown, CertificateInvalidation_NextButton_MouseUp, CertificateInvalidation_NextButton_MouseUp);

            //紹介状
            AttachPressedHandlers(Referral_1_Pressed, Referral_1_Pressed_Click, Referral_1_MouseLeave, Referral_1_Click);
            AttachPressedHandlers(Referral_2_Pressed, Referral_2_Pressed_Click, Referral_2_MouseLeave, Referral_2_Click);
            Referral_Dummy.MouseEnter += Referral_Dummy_MouseEnter;
            AttachPressedHandlers(Referral_NextButton_Pressed, Referral_NextButton_Click, Referral_NextButton_Pressed_Click, Referral_NextButton_Pressed_Click);
            AttachPressedHandlers(Referral_SelectCompleteButton_Pressed, Referral_SelectCompleteButton_Click, Referral_SelectCompleteButton_Pressed_Click, Referral_SelectCompleteButton_Pressed_Click);
            AttachPressedHandlers(Referral_BackButton_Pressed, ReferralBackSelectFormButton_MouseDown, ReferralBackSelectFormButton_MouseUp, ReferralBackSelectFormButton_MouseUp);
            Referral_DummyButton.Click += Referral_DummyButton_MouseUp;

            AttachPressedHandlers(OperationInfo_YesAgreeButton_Pressed, Operation_YesAgreeAuthButton_MouseDown, Operation_YesAgreeAuthButton_MouseUp, Operation_YesAgreeAuthButton_MouseUp);
            AttachPressedHandlers(OperationInfo_NotAgreeButton_Pressed, Operation_NotAgreeAuthButton_MouseDown, Operation_NotAgreeAuthButton_MouseUp, Operation_NotAgreeAuthButton_MouseUp);
            AttachPressedHandlers(DiagnosisInfo_YesAgreeButton_Pressed, Diagnosis_YesAgreeAuthButton_MouseDown, Diagnosis_YesAgreeAuthButton_MouseUp, Diagnosis_YesAgreeAuthButton_MouseUp);
            AttachPressedHandlers(DiagnosisInfo_NotAgreeButton_Pressed, Diagnosis_NotAgreeAuthButton_MouseDown, Diagnosis_NotAgreeAuthButton_MouseUp, Diagnosis_NotAgreeAuthButton_MouseUp);

            //スマートフォン
            AttachOperationEndHandlers(Cancel_SP_EndButton_Pressed);
            AttachPressedHandlers(SP_ProvideMedicalButton_Pressed, ProvideSubsidyButton_MouseDown, ProvideSubsidyButton_MouseUp, ProvideSubsidyButton_MouseUp);
            AttachPressedHandlers(SP_NotProvideButton2_Pressed, NotProvideSubsidyButton_MouseDown, NotProvideSubsidyButton_MouseUp, NotProvideSubsidyButton_MouseUp);
            AttachPressedHandlers(SPUseGrantRecipient_NextButton_Pressed, NextProvideSubsidyButton_MouseDown, NextProvideSubsidyButton_MouseUp, NextProvideSubsidyButton_MouseUp);
            AttachPressedHandlers(SP_AllProvideButton_Pressed, ProvideSubsidyButton_MouseDown, ProvideSubsidyButton_MouseUp, ProvideSubsidyButton_MouseUp);
            AttachPressedHandlers(SP_IndividualProvideButton_Pressed, IndividualProvideSubsidyButton_MouseDown, IndividualProvideSubsidyButton_MouseUp, IndividualProvideSubsidyButton_MouseUp);
            AttachPressedHandlers(SP_NotProvideButton3_Pressed, NotProvideSubsidyButton_MouseDown, NotProvideSubsidyButton_MouseUp, NotProvideSubsidyButton_MouseUp);
            AttachPressedHandlers(Subsidy_1_Pressed, Subsidy_1_Pressed_Click, Subsidy_1_MouseLeave, Subsidy_1_Click);
            AttachPressedHandlers(Subsidy_2_Pressed, Subsidy_2_Pressed_Click, Subsidy_2_MouseLeave, Subsidy_2_Click);
            Subsidy_Dummy.MouseEnter += Subsidy_Pressed_MouseEnter;
            AttachPressedHandlers(Subsidy_NextButton_Pressed, Subsidy_NextButton_Click, Subsidy_NextButton_Pressed_Click, Subsidy_NextButton_Pressed_Click);
            AttachPressedHandlers(Subsidy_SelectCompleteButton_Pressed, Subsidy_SelectCompleteButton_Click, Subsidy_SelectCompleteButton_Pressed_Click, Subsidy_SelectCompleteButton_Pressed_Click);
            AttachPressedHandlers(Subsidy_BackButton_Pressed, SubsidyBackSelectFormButton_MouseDown, SubsidyBackSelectFormButton_MouseUp, SubsidyBackSelectFormButton_MouseUp);
            Subsidy_DummyButton.Click += Subssidy_DummyButton_MouseDown;
            AttachOperationEndHandlers(SPConfirm_EndButton_Pressed);
            AttachOperationEndHandlers(SPConfirmPrescription_EndButton_Pressed);
            AttachOperationEndHandlers(SPKarteZero_EndButton_Pressed);
            AttachOperationEndHandlers(CredentialAbort_EndButton_Pressed);
            AttachOperationEndHandlers(SPNoOperationAbort_EndButton_Pressed);
            AttachOperationEndHandlers(Unregistered_EndButton_Pressed);
            AttachOperationEndHandlers(SPExpired_EndButton_Pressed);
            AttachOperationEndHandlers(SPConnectionError_EndButton_Pressed);
            AttachOperationEndHandlers(SPPublicExpenseError_EndButton_Pressed);
            AttachOperationEndHandlers(SPReferralInformationError_EndButton_Pressed);
            AttachPressedHandlers(SelectSPType_iPhoneButton_Pressed, SelectiPhoneButton_MouseDown, SelectiPhoneButton_MouseUp, SelectiPhoneButton_MouseUp);
            AttachPressedHandlers(SelectSPType_AndroidButton_Pressed, SelectAndroidButton_MouseDown, SelectAndroidButton_MouseUp, SelectAndroidButton_MouseUp);
            AttachOperationEndHandlers(SelectSPType_AbortButton_Pressed);
            AttachOperationEndHandlers(SPReaderNotConnect_EndButton_Pressed);
            AttachOperationEndHandlers(iPhoneTouch_AbortButton_Pressed);

            //スマートフォン暗証番号入力
            AttachPressedHandlers(SPphone_ClearButton_0_Pressed, ClearButton_MouseDown, ClearButton_MouseUp, ClearButton_MouseUp);
            AttachNumberHandlers(SPphone_Button_1_Pressed, SPphone_Button_2_Pressed, SPphone_Button_3_Pressed, SPphone_Button_4_Pressed, SPphone_Button_5_Pressed,
                SPphone_Button_6_Pressed, SPphone_Button_7_Pressed, SPphone_Button_8_Pressed, SPphone_Button_9_Pressed, SPphone_Button_0_Pressed);
            AttachNumberHandlers(SPnumeric_Button_1_Pressed, SPnumeric_Button_2_Pressed, SPnumeric_Button_3_Pressed, SPnumeric_Button_4_Pressed, SPnumeric_Button_5_Pressed,
                SPnumeric_Button_6_Pressed, SPnumeric_Button_7_Pressed, SPnumeric_Button_8_Pressed, SPnumeric_Button_9_Pressed, SPnumeric_Button_0_Pressed);
            AttachOperationEndHandlers(AndroidTouch_AbortButton_Pressed);
            AttachPressedHandlers(SPPinAuthError_ResetButton_Pressed, SP_PINInputRetryButton_MouseDown, SP_PINInputRetryButton_MouseUp, SP_PINInputRetryButton_MouseUp);
            AttachOperationEndHandlers(SPPinAuthError_AbortButton_Pressed);
            AttachPressedHandlers(SPLoadFail_ResetButton_Pressed, SP_ScanRetryButton_MouseDown, SP_ScanRetryButton_MouseUp, SP_ScanRetryButton_MouseUp);
            AttachOperationEndHandlers(SPLoadFail_AbortButton_Pressed);
            AttachOperationEndHandlers(SPPinUnavailable_EndButton_Pressed);

            //認証番号入力
            AttachPressedHandlers(ClearButton_0_Pressed, ClearButton_MouseDown, ClearButton_MouseUp, ClearButton_MouseUp);
            AttachNumberHandlers(Button_1_Pressed_Staff, Button_2_Pressed_Staff, Button_3_Pressed_Staff, Button_4_Pressed_Staff, Button_5_Pressed_Staff,
                Button_6_Pressed_Staff, Button_7_Pressed_Staff, Button_8_Pressed_Staff, Button_9_Pressed_Staff, Button_0_Pressed_Staff);
            AttachPressedHandlers(ClearButton_00_Pressed, ClearButton_MouseDown, ClearButton_MouseUp, ClearButton_MouseUp);
            AttachNumberHandlers(Button_11_Pressed_Staff, Button_22_Pressed_Staff, Button_33_Pressed_Staff, Button_44_Pressed_Staff, Button_55_Pressed_Staff,
                Button_66_Pressed_Staff, Button_77_Pressed_Staff, Button_88_Pressed_Staff, Button_99_Pressed_Staff, Button_00_Pressed_Staff);
            AttachOperationEndHandlers(VisuallyAuth_CancelButton_Pressed);
            AttachOperationEndHandlers(SPMiscError_EndButton_Pressed);

            //スタッフ呼出
            AttachPressedHandlers(CallStaff_ReCallButton_Pressed, CallStaff_ReCallButton_MouseDown, CallStaff_ReCallButton_MouseUp, CallStaff_ReCallButton_MouseUp);
            AttachPressedHandlers(CallStaff_GoBackButton_Pressed, CallStaff_GoBackButton_MouseDown, CallStaff_GoBackButton_MouseUp, CallStaff_GoBackButton_MouseUp);
            AttachOperationEndHandlers(PinReaining_AbortButton_Pressed);

            //管理者ツール
            AttachPressedHandlers(patientRestartButton, patientRestartBtn_MouseEnter, patientRestartBtn_Click, patientRestartBtn_Click);
            AttachPressedHandlers(settingToolButton, settingToolBtn_MouseEnter, settingToolBtn_Click, settingToolBtn_Click);
            AttachPressedHandlers(closeButton, btnClose_MouseEnter, btnClose_Click, btnClose_Click);
            AttachPressedHandlers(shutdownButton, shutdownBtn_MouseEnter, shutdownBtn_Click, shutdownBtn_Click);
        }

        /// <summary>
        /// 押下用ボタンにマウス進入・離脱・クリックのイベントを設定
        /// </summary>
        private static void AttachPressedHandlers(Button button, MouseEventHandler mouseEnter, MouseEventHandler mouseLeave, RoutedEventHandler click)
        {
            // Callers pass their *_MouseDown handlers as mouseEnter, so those run when the pointer
            // enters the button, not when it is pressed. Every call adds with +=, and nothing in
            // this file removes a handler, so running InitializeComponent twice would fire each
            // handler twice.
            button.MouseEnter += mouseEnter;
            // In most calls the handler given here is the caller's *_MouseUp, the same one given
            // for click. It then runs when the pointer leaves without a click, and again on the
            // leave that follows a click, so it has to cope with running more than once per touch.
            button.MouseLeave += mouseLeave;
            // The click parameter is a RoutedEventHandler, while most callers pass the same method
            // for mouseLeave, which is a MouseEventHandler. One method can bind to both only if
            // its second parameter is RoutedEventArgs or a base of it. Keep that signature when
            // editing a shared handler.
            button.Click += click;
        }

        /// <summary>
        /// 数字ボタンにイベントを設定
        /// </summary>
        private void AttachNumberHandlers(params Button[] buttons)
        {
            // Each call passes ten buttons, 1 to 9 and then 0. The order has no effect because
            // every button gets identical handlers, and an empty list attaches nothing.
            foreach (Button button in buttons)
            {
                // Every digit key on every pad gets this same NumberButton pair, so the handlers
                // have to work out the key and the pad from the sender. To add a key, add it to a
                // call here instead of writing a new handler.
                AttachPressedHandlers(button, NumberButton_MouseDown, NumberButton_MouseUp, NumberButton_MouseUp);
            }
        }

        /// <summary>
        /// 操作終了ボタンにイベントを設定
        /// </summary>
        private void AttachOperationEndHandlers(Button button)
        {
            // All end and abort buttons on the smartphone, staff-number and staff-call screens
            // share the OperationEndButton pair, so a change there changes all of them at once.
            AttachPressedHandlers(button, OperationEndButton_MouseDown, OperationEndButton_MouseUp, OperationEndButton_MouseUp);
        }
#endregion
    }
}
