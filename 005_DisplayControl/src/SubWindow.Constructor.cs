/*
 * Declares the numbering enums for photo buttons, finger borders and biometric guidance, then
 * builds the SubWindow. The constructor binds a placeholder view model, sets up four System.Timers
 * timers and connects the screen-capture monitor library. It also fills two 12-column handler
 * tables, one for key presses and one for key releases. The field defaults here are the state the
 * rest of the partial class starts from. The constructor needs InitializeComponent to run first,
 * because later steps read generated elements such as adminUC. Each of its two setup blocks has
 * its own try/catch that only logs, so a monitor failure does not stop the key tables from being
 * built.
 */
using EvdeLio;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DisplayControl
{
	/// <summary>
	/// Only TakePhotoButton has an explicit value, so the rest count up from 0: BackButton is 1,
	/// NextButton 2, PhotoRetryButton 3, Restart 4 and EndButton 5. Inserting a member in the
	/// middle shifts every later value, which matters wherever these are stored or compared as
	/// plain ints.
	/// </summary>
	public enum PhotoButtonNumber
	{
		/// <summary>
		/// Explicit 0 anchors the count for every member below.
		/// </summary>
		TakePhotoButton = 0,
		BackButton,
		NextButton,
		PhotoRetryButton,
		Restart,
		EndButton,
	}
    /// <summary>
    /// Numbered from 1, so the twenty members take 1 to 20 and no member is 0;
    /// default(FingerFormBorderNum) therefore names no finger. The SF left group runs from little
    /// finger to thumb (1 to 5) and the FH left group the same way (6 to 10). The FH right group
    /// runs from thumb to little finger (11 to 15), and the SF right group likewise (16 to 20).
    /// </summary>
    public enum FingerFormBorderNum
	{
        /// <summary>
        /// Example: SFLeftLittleFinger is 1 here but 5 in FingerFormBorderNumMyNumberV2, so the
        /// same int names different fingers in the two enums.
        /// </summary>
        SFLeftLittleFinger = 1,
        SFLeftRingFinger,
        SFLeftMiddleFinger,
        SFLeftPointingFinger,
        SFLeftThumbFinger,
        /// <summary>
        /// FH left group starts at 6; FHLeftThumbFinger below is 10.
        /// </summary>
        FHLeftLittleFinger,
        FHLeftRingFinger,
        FHLeftMiddleFinger,
        FHLeftPointingFinger,
        FHLeftThumbFinger,
        /// <summary>
        /// From here to SFRightLittleFinger (20) the values match FingerFormBorderNumMyNumberV2
        /// member for member; FHRightThumbFinger is 11 in both.
        /// </summary>
        FHRightThumbFinger,
        FHRightPointingFinger,
        FHRightMiddleFinger,
        FHRightRingFinger,
        FHRightLittleFinger,
        /// <summary>
        /// SF right group, 16 to 20, in the same thumb-to-little order as the FH right group.
        /// </summary>
        SFRightThumbFinger,
        SFRightPointingFinger,
        SFRightMiddleFinger,
        SFRightRingFinger,
        SFRightLittleFinger,
	};
	/// <summary>
	/// Same twenty names and the same 1 to 20 range as FingerFormBorderNum, but both left-hand
	/// groups run from thumb to little finger. When converting between the two enums for values 1
	/// to 10, go by member name rather than number; values 11 to 20 coincide.
	/// </summary>
	public enum FingerFormBorderNumMyNumberV2
	{
		/// <summary>
		/// Value 1, while the same name is 5 in FingerFormBorderNum.
		/// </summary>
		SFLeftThumbFinger = 1,
		SFLeftPointingFinger,
		SFLeftMiddleFinger,
		SFLeftRingFinger,
		SFLeftLittleFinger,
		/// <summary>
		/// FH left group starts at 6 here with the thumb; in FingerFormBorderNum the value 6 is
		/// FHLeftLittleFinger.
		/// </summary>
		FHLeftThumbFinger,
		FHLeftPointingFinger,
		FHLeftMiddleFinger,
		FHLeftRingFinger,
		FHLeftLittleFinger,
		/// <summary>
		/// Right-hand members from here on carry the same values as in FingerFormBorderNum.
		/// </summary>
		FHRightThumbFinger,
		FHRightPointingFinger,
		FHRightMiddleFinger,
		FHRightRingFinger,
		FHRightLittleFinger,
		SFRightThumbFinger,
		SFRightPointingFinger,
		SFRightMiddleFinger,
		SFRightRingFinger,
		SFRightLittleFinger,
	};
    /// <summary>
    /// Twenty values, 0 to 19, in four blocks of five: Asc with Back/Cancel (0 to 4), Desc with
    /// Back/Retry/End (5 to 9), Asc judgment (10 to 14) and Desc judgment (15 to 19). Within a
    /// block the digit in the name is the offset, so a value is block × 5 + digit. For example,
    /// Guidance3DescJudgment is 3 × 5 + 3 = 18.
    /// </summary>
    public enum BiometricAuthenticationGuidanceNumberV2
	{
        /// <summary>
        /// Explicit 0 starts block 0; all later members count up from here.
        /// </summary>
        Guidance0AscBackCancel = 0,
        Guidance1AscBackCancel,
        Guidance2AscBackCancel,
        Guidance3AscBackCancel,
        Guidance4AscBackCancel,
        /// <summary>
        /// Block 1 starts at 5; Guidance4DescBackRetryEnd is 9.
        /// </summary>
        Guidance0DescBackRetryEnd,
        Guidance1DescBackRetryEnd,
        Guidance2DescBackRetryEnd,
        Guidance3DescBackRetryEnd,
        Guidance4DescBackRetryEnd,
        /// <summary>
        /// Block 2 starts at 10; Guidance2AscJudgment is 12.
        /// </summary>
        Guidance0AscJudgment,
        Guidance1AscJudgment,
        Guidance2AscJudgment,
        Guidance3AscJudgment,
        Guidance4AscJudgment,
        /// <summary>
        /// Block 3 starts at 15 and ends with Guidance4DescJudgment at 19.
        /// </summary>
        Guidance0DescJudgment,
        Guidance1DescJudgment,
        Guidance2DescJudgment,
        Guidance3DescJudgment,
        Guidance4DescJudgment,
    }
    /// <summary>
    /// No explicit values, so Guidance23 is 0 and so on through Guidance28 at 5. The number in each
    /// name is not its value; an int value of 2, for example, is Guidance25.
    /// </summary>
    public enum BiometricAuthenticationGuidanceNumberV1
    {
        Guidance23,
        Guidance24,
        Guidance25,
        Guidance26,
        Guidance27,
        Guidance28,
    }
    /// <summary>
    /// Same four-block layout and 0 to 19 range as BiometricAuthenticationGuidanceNumberV2, but the
    /// name numbers run from 9 to 13, so the offset inside a block is the name number minus 9.
    /// Example: Guidance12DescJudgment is 15 + (12 − 9) = 18, the same value as
    /// Guidance3DescJudgment in the V2 enum.
    /// </summary>
    public enum HidaBiometricAuthenticationGuidanceNumber
    {
        /// <summary>
        /// Explicit 0 anchors the count; the blank lines between blocks do not affect numbering.
        /// </summary>
        Guidance9AscBackRetryCancel = 0,
        Guidance10AscBackRetryCancel,
        Guidance11AscBackRetryCancel,
        Guidance12AscBackRetryCancel,
        Guidance13AscBackRetryCancel,

        /// <summary>
        /// Block 1 starts at 5, directly after Guidance13AscBackRetryCancel at 4.
        /// </summary>
        Guidance9DescBackRetryCancel,
        Guidance10DescBackRetryCancel,
        Guidance11DescBackRetryCancel,
        Guidance12DescBackRetryCancel,
        Guidance13DescBackRetryCancel,

        /// <summary>
        /// Block 2 starts at 10; Guidance13AscJudgment is 14.
        /// </summary>
        Guidance9AscJudgment,
        Guidance10AscJudgment,
        Guidance11AscJudgment,
        Guidance12AscJudgment,
        Guidance13AscJudgment,

        /// <summary>
        /// Block 3 starts at 15 and ends with Guidance13DescJudgment at 19.
        /// </summary>
        Guidance9DescJudgment,
        Guidance10DescJudgment,
        Guidance11DescJudgment,
        Guidance12DescJudgment,
        Guidance13DescJudgment,
    }
	/// <summary>
	/// SubWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class SubWindow : Window, ISubWindow
	{
		/// <summary>
		/// These five public strings start empty rather than null, so reading them before any
		/// assignment gives an empty string. They are members of the window itself and are separate
		/// from the view model's fTitle, fText1 and fText2 set in the constructor.
		/// </summary>
		public string fTitle { get; set; } = "";
		public string fText1 { get; set; } = "";
		public string fText2 { get; set; } = "";
		public string fPinMsg { get; set; } = "";
		public string fName { get; set; } = "";

		/// <summary>
		/// The starting scroll offset comes from Configure rather than a literal.
		/// </summary>
		private int fScrollOffset = Configure.DEF_HEALTH_INSURANCE_CARD_REGISTRATION_SCROLL_OFFSET;
		/// <summary>
		/// Set up in the constructor as one-shot (AutoReset false), with no Elapsed handler
		/// attached there. Like every System.Timers.Timer here, its Elapsed events arrive on a
		/// thread-pool thread, so any handler that touches WPF elements has to go through the
		/// Dispatcher.
		/// </summary>
		private System.Timers.Timer PanelTouchTimer = new System.Timers.Timer();
		/// <summary>
		/// Repeating timer, started at the end of the monitor setup only if that setup does not
		/// throw.
		/// </summary>
		private System.Timers.Timer WPFLibraryMonitoringTimer = new System.Timers.Timer();
		/// <summary>
		/// Starts as StandBy.
		/// </summary>
		private EvdeLio.CommMessage.DisplayID prevDisplayID = EvdeLio.CommMessage.DisplayID.StandBy;
		private int mPrevreferralDispCount = 1;
		/// <summary>
		/// Repeating timer wired to IndicatorBlinking_Timer; the constructor configures it but does
		/// not start it.
		/// </summary>
		private System.Timers.Timer IndicatorBlinkingTimer = new System.Timers.Timer();
		private bool isIndicatorLightingFlg = true;
		/// <summary>
		/// Starts as an empty string, so comparing it with any real button name fails until a name
		/// has been stored.
		/// </summary>
		private string PrevMouseUpButtonName = "";
		/// <summary>
		/// One instance is kept in a field and reused for every draw instead of being created per
		/// use.
		/// </summary>
		private Random rand = new Random();
		private int mDispCount = 1;
		private int mReferralDispCount = 1;
		private int mSubsidyDispCount = 1;
		private int mInputTenkeyType = -1;
		/// <summary>
		/// Eight fixed names; adding a header button means extending this initializer.
		/// </summary>
		private string[] headerButtons = new string[] { "VoiceGuidanceToggleONPressed", "VoiceGuidanceToggleOFFPressed", "StaffPressedButton", "ReadingPressedButton", "PINReadingPressedButton", "PressedCancelButton", "PINPressedCancelButton", "HeaderCallStaffPressedButton" };
		/// <summary>
		/// One-shot timer: after each Start it calls TenKeyInputLimitTimer_Timeout once, after the
		/// allowed release time from Configure.
		/// </summary>
		private System.Timers.Timer TenKeyInputLimitTimer = new System.Timers.Timer();
		public string fPin = "";
		/// <summary>
		/// Prescription, referral and subsidy each pair a maximum of 2 with two counters, mCount…1
		/// and mCount…2, both starting at -1; the maximum equals the number of counters in each
		/// group.
		/// </summary>
		private int mPrescriptionMax = 2;
		private int mCountPr1 = -1;
		private int mCountPr2 = -1;
		/// <summary>
		/// Referral group, same shape as the prescription fields above.
		/// </summary>
		private int mReferralMax = 2;
		private int mCountRf1 = -1;
		private int mCountRf2 = -1;
		/// <summary>
		/// Subsidy group, same shape as the prescription and referral fields.
		/// </summary>
		private int mSubsidyMax = 2;
		private int mCountSu1 = -1;
		private int mCountSu2 = -1;
		private bool _isBtnEndEnabled = true;

		/// <summary>
		/// The constructor runs in a fixed order: it logs, builds the XAML tree, binds the view
		/// model, hooks Closing and Loaded, and configures the timers. It then sets up the monitor
		/// library and fills the key tables. Only the monitoring timer is started here; the others
		/// wait for code elsewhere to call Start.
		/// </summary>
		public SubWindow()
		{
			// Logged before InitializeComponent, so it appears even if building the element tree
			// fails.
			ReaderLog.Info("************   SubWindow Start  ************");
			// Must come first: adminUC and the other generated element fields are null until this
			// has run.
			InitializeComponent();
			// Placeholder texts "Title" and "Text1" with an empty second line, which bindings show
			// until real values are set.
			_viewModel = new SubWindowViewModel() { fTitle = "Title", fText1 = "Text1", fText2 = "" };
			// XAML bindings resolve against this view model from here on; any binding evaluated
			// before this line has no data context.
			this.DataContext = _viewModel;
			// Every close request now passes through CancelClosing before the window can close.
			Closing += CancelClosing;
			// The shown version string is "Ver." followed by the result of getAppVer(false).
			m_AppVer = "Ver." + MainUtil.getAppVer(false);
			// Copies the generated adminUC element into a second field; this is valid only because
			// InitializeComponent has already run.
			adminWindowUserControl = adminUC;

			// System.Timers.Timer takes its interval in milliseconds; the value comes from
			// Configure.
			PanelTouchTimer.Interval = Configure.DEF_PANELTOUCHTIMERINTERVAL_VALUE;
			// One-shot: it fires once after each Start and must be started again to fire again.
			PanelTouchTimer.AutoReset = false;

			IndicatorBlinkingTimer.Interval = Configure.DEF_INDICATORBLINKINGTIMERINTERVAL_VALUE;
			// Repeating: raises Elapsed at every interval until stopped.
			IndicatorBlinkingTimer.AutoReset = true;
			// Nothing is raised before Start is called, so setting the interval, AutoReset and the
			// handler can happen in any order.
			IndicatorBlinkingTimer.Elapsed += IndicatorBlinking_Timer;

			// Interval is the allowed release time read from Configure.
			TenKeyInputLimitTimer.Interval = Configure.DEF_HW_10KEY_RELEASE_ALLOWTIME;
			TenKeyInputLimitTimer.AutoReset = false;
			// The handler runs on a thread-pool thread once per Start.
			TenKeyInputLimitTimer.Elapsed += TenKeyInputLimitTimer_Timeout;

			// Interval for polling the monitor library, read from Configure.
			WPFLibraryMonitoringTimer.Interval = Configure.DEF_WPFLIBRARY_MONITORING_TIMER_INTERVAL;
			WPFLibraryMonitoringTimer.AutoReset = true;
			// With AutoReset true this handler keeps firing until the timer is stopped.
			WPFLibraryMonitoringTimer.Elapsed += WPFLibraryMonitoringTimer_Timeout;

			// Deferred to Loaded, which WPF raises once the window's element tree is loaded,
			// rather than run during construction.
			this.Loaded += SubWindow_Loaded_AttachTabSelectionChanged;

			// Monitor setup is guarded on its own. If any step throws, the error is logged, the
			// monitoring timer is not started, and construction goes on to the key tables.
			try
			{
				ReaderLog.Info("描画初期化開始");
				// The library is given this window as its target.
				libSPMonitor = new LibSPMonitor.FormCaptureToSPMonitorLib(this);
				// The callback delegate is held in a field as well as passed in the config, so it
				// stays referenced for as long as the window is.
				logMsgCallback = new LibSPMonitor.FormCaptureToSPMonitorLib.LogMsgCallback(WPFLibrary_LogCallback);
				ReaderLog.Info("libSPMonitorに引数セット");
				// Config carries the log callback and the hide mode.
				LibSPMonitor.FormCaptureToSPMonitorLib.SPMonitorConfig config = new LibSPMonitor.FormCaptureToSPMonitorLib.SPMonitorConfig()
				{
					logMsgCb = logMsgCallback,
					targetHide = LibSPMonitor.FormCaptureToSPMonitorLib.HideMode.Hide
				};
				// Config is applied before the timer starts, so timer callbacks only run after the
				// library has been configured.
				libSPMonitor.Config(config);
				ReaderLog.Info("libSPMonitorコンフィグ設定");
				// Started last, only after Config has returned; from then on
				// WPFLibraryMonitoringTimer_Timeout runs on a thread-pool thread at each interval.
				WPFLibraryMonitoringTimer.Start();
			}
			catch (Exception ex)
			{
				// Only logs: libSPMonitor may already be assigned even though Config failed, and
				// the monitoring timer stays stopped.
				ReaderLog.Error("LibSPMonitor Setting Error = {0} ,StackTrace = {1}", ex.Message, ex.StackTrace);
			}

			// The key tables get their own try, so they are still built when the monitor setup has
			// failed.
			try
			{
				// Logged before either table is built, so a following error entry points at the
				// table assignments.
				ReaderLog.Info("テンキーイベント初期化開始");
				// Press table. Each row holds 12 handlers, one per key position, and a rectangular
				// array will not compile if any row has a different length. Unused positions hold
				// PressedDummy rather than null, so looking up any cell always yields a callable
				// delegate. In the PIN rows, positions 0-9 all go to NumberButton_Pressed and
				// position 10 goes to PIN_CancelButton_Pressed. Position 11 goes to
				// PIN_ReadingButton_Pressed, except in the two PIN rows near the end, where it is
				// a dummy. In most other rows, position 0 is ReadingButton_Pressed and position 9,
				// where used, is OperationAbortButton_Pressed. Position 8 holds the CallStaff
				// handlers where present. Rows made entirely of dummies, such as row 0, react to
				// no key.
				// Row n is the screen with DisplayID n (0 to 102); row 0 and the unused ids hold dummies.
				matrixPressedFunctions = new MatrixPressedFunctions[,]
				{
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ VoiceGuidanceToggle_Pressed, UseSmartPhone_Pressed, Standby_UseMynumberButton_MouseDown, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, FaceAuthButton_Pressed, PinAuthButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, CancelButton_Pressed, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, PIN_CancelButton_Pressed, PIN_ReadingButton_Pressed },
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, CancelButton_Pressed, PinAuthButton_Pressed },
					{ ReadingButton_Pressed, Pharm_YesAgreeAuthButton_MouseDown, Pharm_NotAgreeAuthButton_MouseDown, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, Health_YesAgreeAuthButton_MouseDown, Health_NotAgreeAuthButton_MouseDown, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, PressedDummy, NextButton_MouseDown },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, ProvideMedicalButton_MouseDown, NotProvideButton_MouseDown, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, PressedDummy, PressedDummy },
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, FaceAuthNGRetry_Pressed, FaceAuthNGRetry_Pressed, FaceAuthNGRetry_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, NotRegistButton_MouseDown, RegistButton_MouseDown },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, RegistCancelButton_MouseDown, RegistStartButton_MouseDown },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, RegistEndButton_MouseDown },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, Diagnosis_YesAgreeAuthButton_Pressed, Diagnosis_NotAgreeAuthButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, ElectronicForm_Pressed, PaperForm_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, ElectronicForm_Pressed, PaperForm_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, PressedDummy, DoNotKnowButton_MouseDown },
					{ ReadingButton_Pressed, YesAllButton_MouseDown, IndivisualButton_MouseDown, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, CallStaffButton_Pressed, OperationAbortButton_Pressed, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, Prescription_1_Pressed_Click, Prescription_2_Button_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, BackSelectFormButton_MouseDown, PrescriptionHashButton_Pressed },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, PressedDummy, ExpiredPreButton_MouseDown },
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, Operation_YesAgreeAuthButton_Pressed, Operation_NotAgreeAuthButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, PressedDummy, ConfirmedButton_MouseDown },
					{ ReadingButton_Pressed, ContactedButton_MouseDown, NoContactedButton_MouseDown, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, PressedDummy, BothButton_MouseDown },
					{ ReadingButton_Pressed, YesPublicExpenseButton_MouseDown, NotPublicExpenseButton_MouseDown, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, Inclusive_YesAgreeAuthButton_MouseDown, Inclusive_NotAgreeAuthButton_MouseDown, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, Inheritance_YesAgreeAuthButton_MouseDown, Inheritance_NotAgreeAuthButton_MouseDown, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, CallStaffButton_Pressed, OperationAbortButton_Pressed, PressedDummy, ConsentInformation_ConfirmButton_MouseDown },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, ConsentInformation_ReturnButton_MouseDown, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, PressedDummy, CertificateInvalidation_NextButton_MouseDown },
					{ ReadingButton_Pressed, Referral_1_Pressed_Click, Referral_2_Button_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, CallStaffButton_Pressed, OperationAbortButton_Pressed, ReferralBackSelectFormButton_Pressed, ReferralHashButton_Pressed },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, Operation_YesAgreeAuthButton_Pressed, Operation_NotAgreeAuthButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, Diagnosis_YesAgreeAuthButton_Pressed, Diagnosis_NotAgreeAuthButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed },
					{ ReadingButton_Pressed, ProvideSubsidyButton_Pressed, NotProvideSubsidyButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, CallStaffButton_Pressed, OperationAbortButton_Pressed, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, CallStaffButton_Pressed, OperationAbortButton_Pressed, PressedDummy, NextProvideSubsidyButton_MouseDown },
					{ ReadingButton_Pressed, IndividualProvideSubsidyButton_MouseDown, NotProvideSubsidyButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, PressedDummy, ProvideSubsidyButton_Pressed },
					{ ReadingButton_Pressed, Subsidy_1_Pressed_Click, Subsidy_2_Button_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationAbortButton_Pressed, SubsidyBackSelectFormButton_Pressed, SubsidyHashButton_Pressed },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed },
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed },
					{ ReadingButton_Pressed, SelectiPhoneButton_MouseDown, SelectAndroidButton_MouseDown, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed, PressedDummy },
					{ NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, PIN_CancelButton_Pressed, PIN_ReadingButton_Pressed },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed, SP_PINInputRetryButton_MouseDown },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed, SP_ScanRetryButton_MouseDown },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy },
					{ NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, PIN_CancelButton_Pressed, PressedDummy },
					{ NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, NumberButton_Pressed, PIN_CancelButton_Pressed, PressedDummy },
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed, PressedDummy },
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, CallStaff_ReCallButton_MouseDown, OperationAbortButton_Pressed, CallStaff_GoBackButton_MouseDown, PressedDummy },
					{ ReadingButton_Pressed, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, OperationEndButton_Pressed, PressedDummy },
					{ PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy, PressedDummy }
				};
				// Release table with the same 12-column layout as the press table, and a row for
				// each press row. Most rows mirror the press row with the matching released
				// handler, but not all. Row 1 sends positions 3 to 11 to StandbyArea_MouseUp where
				// the press row has dummies, so those keys act only on release. Keeping both
				// tables the same size keeps any row and position valid in each.
				matrixReleasedFunctions = new MatrixReleasedFunctions[,]
				{
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ VoiceGuidanceToggle_Released, UseSmartPhone_Released, Standby_UseMynumberButton_MouseUp, StandbyArea_MouseUp, StandbyArea_MouseUp, StandbyArea_MouseUp, StandbyArea_MouseUp, StandbyArea_MouseUp, StandbyArea_MouseUp, StandbyArea_MouseUp, StandbyArea_MouseUp, StandbyArea_MouseUp },
					{ ReadingButton_Released, FaceAuthButton_Released, PinAuthButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, CancelButton_Released, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, PIN_CancelButton_Released, PIN_ReadingButton_Released },
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, CancelButton_Released, PinAuthButton_Released },
					{ ReadingButton_Released, Pharm_YesAgreeAuthButton_MouseUp, Pharm_NotAgreeAuthButton_MouseUp, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, Health_YesAgreeAuthButton_MouseUp, Health_NotAgreeAuthButton_MouseUp, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, ReleasedDummy, NextButton_MouseUp },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ProvideMedicalButton_MouseUp, NotProvideButton_MouseUp, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, ReleasedDummy, ReleasedDummy },
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, FaceAuthNGRetry_Released, FaceAuthNGRetry_Released, FaceAuthNGRetry_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, NotRegistButton_MouseUp, RegistButton_MouseUp },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, RegistCancelButton_MouseUp, RegistStartButton_MouseUp },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, RegistEndButton_MouseUp },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, Diagnosis_YesAgreeAuthButton_Released, Diagnosis_NotAgreeAuthButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ElectronicForm_Released, PaperForm_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ElectronicForm_Released, PaperForm_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, ReleasedDummy, DoNotKnowButton_MouseUp },
					{ ReadingButton_Released, YesAllButton_MouseUp, IndivisualButton_MouseUp, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, CallStaffButton_Released, OperationAbortButton_Released, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, Prescription_1_Click, Prescription_2_Button_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, BackSelectFormButton_MouseUp, PrescriptionHashButton_Released },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, ReleasedDummy, ExpiredPreButton_MouseUp },
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, Operation_YesAgreeAuthButton_Released, Operation_NotAgreeAuthButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, ReleasedDummy, ConfirmedButton_MouseUp },
					{ ReadingButton_Released, ContactedButton_MouseUp, NoContactedButton_MouseUp, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, ReleasedDummy, BothButton_MouseUp },
					{ ReadingButton_Released, YesPublicExpenseButton_MouseUp, NotPublicExpenseButton_MouseUp, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, Inclusive_YesAgreeAuthButton_MouseUp, Inclusive_NotAgreeAuthButton_MouseUp, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, Inheritance_YesAgreeAuthButton_MouseUp, Inheritance_NotAgreeAuthButton_MouseUp, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, CallStaffButton_Released, OperationAbortButton_Released, ReleasedDummy, ConsentInformation_ConfirmButton_MouseUp },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, ConsentInformation_ReturnButton_MouseUp, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, ReleasedDummy, CertificateInvalidation_NextButton_MouseUp },
					{ ReadingButton_Released, Referral_1_Click, Referral_2_Button_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, CallStaffButton_Released, OperationAbortButton_Released, ReferralBackSelectFormButton_Released, ReferralHashButton_Released },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, Operation_YesAgreeAuthButton_Released, Operation_NotAgreeAuthButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, Diagnosis_YesAgreeAuthButton_Released, Diagnosis_NotAgreeAuthButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released },
					{ ReadingButton_Released, ProvideSubsidyButton_Released, NotProvideSubsidyButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, CallStaffButton_Released, OperationAbortButton_Released, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, CallStaffButton_Released, OperationAbortButton_Released, ReleasedDummy, NextProvideSubsidyButton_MouseUp },
					{ ReadingButton_Released, IndividualProvideSubsidyButton_MouseUp, NotProvideSubsidyButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, ReleasedDummy, ProvideSubsidyButton_Released },
					{ ReadingButton_Released, Subsidy_1_Click, Subsidy_2_Button_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationAbortButton_Released, SubsidyBackSelectFormButton_Released, SubsidyHashButton_Released },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released },
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released },
					{ ReadingButton_Released, SelectiPhoneButton_MouseUp, SelectAndroidButton_MouseUp, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released, ReleasedDummy },
					{ NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, PIN_CancelButton_Released, PIN_ReadingButton_Released },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released, SP_PINInputRetryButton_MouseUp },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released, SP_ScanRetryButton_MouseUp },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy },
					{ NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, PIN_CancelButton_Released, ReleasedDummy },
					{ NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, NumberButton_Released, PIN_CancelButton_Released, ReleasedDummy },
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released, ReleasedDummy },
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, CallStaff_ReCallButton_MouseUp, OperationAbortButton_Released, CallStaff_GoBackButton_MouseUp, ReleasedDummy },
					{ ReadingButton_Released, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, OperationEndButton_Released, ReleasedDummy },
					{ ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy, ReleasedDummy }
				};
			}
			catch (Exception ex)
			{
				// Only logs, and the constructor returns normally. If the release table's
				// initializer throws after the press table was assigned, only the press table is
				// set.
				ReaderLog.Error("TenKey Event Matrix Load Error = {0} ,StackTrace = {1}", ex.Message, ex.StackTrace);
			}
		}
	}
}
