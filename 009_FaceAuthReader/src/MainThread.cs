/*
 * Runs the reader's main control thread and keeps the shared state that its timers, hardware
 * recovery actions and windows use. The constructor logs build details from the assembly metadata,
 * stores the main and sub windows, and fills the static error-recovery table. Only then does it
 * start a dedicated thread on the run method. Other code hands work to that thread through
 * sendMessage, which queues a CommMessage and signals an AutoResetEvent. The recovery lambdas
 * re-initialise hardware through the HardwareDriver singleton and set fields such as
 * FAEnabledFlag, mSPUsageFlg and mPairingSetFlg, so those flags can change whenever a recovery
 * entry runs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows;
using DisplayControl;
using EvdeLio;

namespace FaceAuthReader
{
    public partial class MainThread : IDisposable
    {
        // スレッド
        internal Thread mThisThread;
        // WMスレッドステータス
        private bool thisThreadStatus = true;
        // WMスレッドイベント
        internal AutoResetEvent thisThreadEvent = new AutoResetEvent(false);
        // WMスレッド受信キュー
        internal ConcurrentQueue<CommMessage> thisThreadRcvQueue = new ConcurrentQueue<CommMessage>();
        // 上下半身
        private CommConst.DEF_APP_STAUTS mWindowState = CommConst.DEF_APP_STAUTS.STATUS_NONE;
        private string mStrPipeName = Configure.DEF_FAREADER_PIPE_BASE_NAME;
        /// <summary>
        /// The null-forgiving initialiser only silences nullable warnings, so this field is null
        /// until something assigns it.
        /// </summary>
        internal IProcessConnector mConnectionProcess = null!;
        TransactionData mTransactionData = new TransactionData();
        /// <summary>
        /// Both window references are set in the constructor before the thread starts, so run can
        /// use them.
        /// </summary>
        private IMainWindow _mWindow = null!;
        private ISubWindow _mSubWindow = null!;
        internal DisplayThread mDisplayThread = null!;
        private FaceCamera.FaceCameraThread mFaceCameraThread = null!;
        private FaceVerify.FaceVerifyThread mFaceVerifyThread = null!;

        private MNCCamera.MNCCameraThread mMNCCameraThread = null!;

        public bool endFlag = false;
        public bool isEndProcessExecuted = false;
        public bool prescriptionExecutionFlg = false;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on thread-pool threads rather than on mThisThread, so
        /// handlers for these timers run at the same time as the main loop.
        /// </summary>
        private System.Timers.Timer BuzzerRingingTimer = new System.Timers.Timer();
        private System.Timers.Timer FaceAuthenticationTimer = new System.Timers.Timer();
        private System.Timers.Timer WaitingConnectionTimer = new System.Timers.Timer();
        private System.Timers.Timer RotationTimer = new System.Timers.Timer();
        private System.Timers.Timer ConnectionProcessSendTimer = new System.Timers.Timer();
        private System.Timers.Timer AdditionalTimers = new System.Timers.Timer();
        private System.Timers.Timer AppExitTimer = new System.Timers.Timer();
        private System.Timers.Timer CardCheckNgTimer = new System.Timers.Timer();
        private System.Timers.Timer[] InitResTimers = new System.Timers.Timer[Enum.GetValues(typeof(CommConst.ThreadID)).Cast<int>().Max()];
        private System.Timers.Timer ExtractFeatureResponseTimer = new System.Timers.Timer();



        private bool[] InitFlg = new bool[6];



        private bool[] InitResSuccessFlgs = new bool[5];

        /// <summary>
        /// FAEnabledFlag is set back to true by the CODExxx907 recovery entries "001", "003" and
        /// "004", but only when their power-on call succeeds.
        /// </summary>
        public bool recoverableFlag = true;
        public bool FAEnabledFlag = true;




        public CommConst.DEF_ERROR_CODE FADisableReaseon = CommConst.DEF_ERROR_CODE.NONE;
        private CommConst.DEF_PROCESS_MODE mode = CommConst.DEF_PROCESS_MODE.MODE_NONE;
        private int fSpoofingFlg = 1;

        /// <summary>
        /// These start from Configure constants when the instance is created.
        /// </summary>
        private int mStartCameraWait = Configure.DEF_TIMER_FOR_START_OCR_CAMERA_WAIT;
        private double mConnectionProcessSendTime = Configure.DEF_TIMER_FOR_CONNECTION_PROCESS;
        private double mConnectionProcessSendTimeVisually = Configure.DEF_TIMER_FOR_CONNECTION_PROCESS_VISUALLY;
        private double mAdditionalTimers = Configure.DEF_ONSHI_GETPRESCRIPTIONINFO_TIME;
        private double mInitializaAdditionalTimers = Configure.DEF_INITIALIZA_ADDITIONAL_TIME;
        /// <summary>
        /// Starts empty; the int key selects a float array of quality thresholds.
        /// </summary>
        Dictionary<int, float[]> fQualityThresholdList = new Dictionary<int, float[]>();
        private int timer4CameraImage = Configure.DEF_TIMER_4_CAMERA_IMAGE;
        /// <summary>
        /// Both are process-wide singletons; the recovery lambdas call HardwareDriver.Instance
        /// directly rather than going through this field.
        /// </summary>
        private AudioRoutingManager mAudioManager = AudioRoutingManager.Instance;
        HardwareDriver.HardwareDriver fAHardwareThread = HardwareDriver.HardwareDriver.Instance;
		private int fFAVerifyThresholdMax;
		private int fFAVerifyThresholdMin;
		private bool finalInputFlg = false;
		/// <summary>
		/// Static, so constructing a second MainThread replaces the table, and its lambdas then
		/// capture and update the newer instance's fields. Each key pairs a message code and
		/// subtype with a three-character detail string such as "001", and each value returns true
		/// when recovery succeeded.
		/// </summary>
		public static Dictionary<Tuple<CommConst.DEF_ERROR_MESSAGE_CODE, CommConst.DEF_ERROR_SUBTYPE, string>, Func<bool>> ErrorCode2HSReturnProcess = null!;

        public bool LED4OCRConnectFlag = false;

        private SoundController mSoundController = null!;
        private int mBuzzPatternDo;
        private int mBuzzPatternCare;
        private int mBuzzPatternCancel;
        private int mBuzzPattternNone;
        private int mFaceAuthenticationLimitTime;

        public MainThread(IMainWindow obj, ISubWindow objSub)
        {
            // バージョン情報
            ReaderLog.Info("****************************************************");
            // Each line reads one attribute of the executing assembly, so the log identifies which
            // build is running.
            ReaderLog.Info("*    Product             : {0}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Name);
            ReaderLog.Info("*    AssemblyVersion     : {0}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version);
            ReaderLog.Info("*    AssemblyFileVersion : {0}", ((AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyFileVersionAttribute))).Version);
            ReaderLog.Info("*    Description         : {0}", ((AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyDescriptionAttribute))).Description);
            ReaderLog.Info("*    Configuration       : {0}", ((AssemblyConfigurationAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyConfigurationAttribute))).Configuration);
            ReaderLog.Info("*    Company             : {0}", ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCompanyAttribute))).Company);
            ReaderLog.Info("*    Copyright           : {0}", ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCopyrightAttribute))).Copyright);
            ReaderLog.Info("****************************************************");

            _mWindow = obj;
            _mSubWindow = objSub;
            // Gives the admin window control a reference back to this instance.
            _mWindow.AdminWindowControlMain.Owner = this;
            mStrPipeName = Configure.DEF_FAREADER_PIPE_BASE_NAME;
            // The recovery table is built before the thread starts, so run can look up entries
            // from its first iteration.
            InitErrorCode2HSReturnProcess();

            // スレッドを起動
            mThisThread = new Thread(run);
            // The name makes this thread identifiable in logs and debuggers.
            mThisThread.Name = "MainThread";
            // Started last, after every field set in the constructor is assigned.
            mThisThread.Start();
        }
        /// <summary>
        /// 再起動時のエラー回復処理実行メソッド生成処理
        /// </summary>
        private void InitErrorCode2HSReturnProcess()
        {
            // A lookup with a tuple equal to a key runs that lambda. For example, (CODE101, HS,
            // "002") calls DevicePowerInit(3) and returns its result. Entry "007" calls
            // DevicePowerInit(5) only when IsSPUsage() is true and otherwise returns false without
            // touching hardware.
            ErrorCode2HSReturnProcess = new Dictionary<Tuple<CommConst.DEF_ERROR_MESSAGE_CODE, CommConst.DEF_ERROR_SUBTYPE, string>, Func<bool>>()
            {
                {
                    //電波時計部鯖接続NG リーダーリセット実行しない
                    Tuple.Create(CommConst.DEF_ERROR_MESSAGE_CODE.CODE101, CommConst.DEF_ERROR_SUBTYPE.HS, "001"),
                    () =>
                    {
						//20250617_指静脈導入対応_S
                        return HardwareDriver.HardwareDriver.Instance.DevicePowerInit(3);
						//20250617_指静脈導入対応_E
					}

                },
                {
                    //電波時計部接続NG リーダーリセット実行しない
                    Tuple.Create(CommConst.DEF_ERROR_MESSAGE_CODE.CODE101, CommConst.DEF_ERROR_SUBTYPE.HS, "002"),
                    () =>
                    {
						//20250617_指静脈導入対応_S
                        return HardwareDriver.HardwareDriver.Instance.DevicePowerInit(3);
						//20250617_指静脈導入対応_E
                    }
                },
                {
                    //指認証リーダー接続NG リーダーリセット実行する
                    Tuple.Create(CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, CommConst.DEF_ERROR_SUBTYPE.HS, "001"),
                    () =>
                    {
                        // The result stays false unless the power-on call succeeds, so a failure
                        // leaves FAEnabledFlag unchanged.
                        bool result = false;
                        //指認証リーダー電源On下処理
                        if (HardwareDriver.HardwareDriver.Instance.DevicePowerInit(2))
                        {
                            result = true;
                            //指認証リーダー認証可否フラグをTrueにしておく
							//20250617_指静脈導入対応_S
                            FAEnabledFlag = true;
							//20250617_指静脈導入対応_E
						}
                        return result;
                    }
                },
                {
                    //指認証リーダー接続断 リーダーリセットを実行する
                    Tuple.Create(CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, CommConst.DEF_ERROR_SUBTYPE.HS, "003"),
                    () =>
                    {
						// This is the same pattern as entry "001", but with argument 3 passed to
						// DevicePowerInit.
						bool result = false;
						//指認証リーダー電源On下処理
						if (HardwareDriver.HardwareDriver.Instance.DevicePowerInit(3))
							{
								result = true;
								//指認証リーダー認証可否フラグをTrueにしておく
								FAEnabledFlag = true;
							}
						return result;
                    }
                },
                {
                    //指認証リーダー接続断 リーダーリセットを実行する
                    Tuple.Create(CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, CommConst.DEF_ERROR_SUBTYPE.HS, "004"),
                    () =>
                    {
						//20250617_指静脈導入対応_S
						bool result = false;
						//指認証リーダー電源On下処理
						if (HardwareDriver.HardwareDriver.Instance.DevicePowerInit(2))
						{
							result = true;
							//指認証リーダー認証可否フラグをTrueにしておく
							FAEnabledFlag = true;
						}
						return result;
						//20250617_指静脈導入対応_E
					}
				},
                {
                    //指認証リーダー接続断 リーダーリセットを実行する
                    Tuple.Create(CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, CommConst.DEF_ERROR_SUBTYPE.HS, "005"),
                    () =>
                    {
						//20250617_指静脈導入対応_S
						return false;
						//20250617_指静脈導入対応_E
					}
                },
                {
                    //指認証リーダー接続断 リーダーリセットを実行する
                    Tuple.Create(CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, CommConst.DEF_ERROR_SUBTYPE.HS, "006"),
                    () =>
                    {
						// Entries "005" and "006" report failure without calling any hardware.
						return false;
					}
                },
                {
                    //指認証リーダー接続断 リーダーリセットを実行する
                    Tuple.Create(CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, CommConst.DEF_ERROR_SUBTYPE.HS, "007"),
                    () =>
                    {
						//指認証リーダー電源On下処理
						return IsSPUsage() ? HardwareDriver.HardwareDriver.Instance.DevicePowerInit(5) : false;
					}
				},
                {
                    //SP指認証リーダー接続断 リーダーリセットを実行する
                    Tuple.Create(CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, CommConst.DEF_ERROR_SUBTYPE.HS, "008"),
                    () =>
                    {
                        //指認証リーダー電源On下処理
                        mSPUsageFlg = false;
                        // mSPUsageFlg is cleared first, so a failed power-on leaves SP usage off.
                        // Only a successful call sets both pairing and SP usage back to true.
                        if (HardwareDriver.HardwareDriver.Instance.DevicePowerInit(4))
                        {
                            //指認証ペアリング設定フラグをTrueにしておく
                            mPairingSetFlg = true;
                            mSPUsageFlg = true;
                        }
                        // This entry returns true whether or not the power-on call succeeded; the
                        // outcome shows only in the two flags.
                        return true;
                    }
                },
                {
                    //SP指認証リーダー接続断 リーダーリセットを実行する
                    Tuple.Create(CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, CommConst.DEF_ERROR_SUBTYPE.HS, "022"),
                    () =>
                    {
                        // The result of NFCSetting(0, 0) is returned unchanged.
                        return HardwareDriver.HardwareDriver.Instance.NFCSetting(0, 0);
                    }
                },
                {
                    //音制御連携リーダー接続断 リーダーリセットを実行する
                    Tuple.Create(CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, CommConst.DEF_ERROR_SUBTYPE.HS, "010"),
                    () =>
                    {
                        // If power-on fails, the sound controller is not reopened and the entry
                        // fails at once.
                        if (!HardwareDriver.HardwareDriver.Instance.DevicePowerInit(6))
                        {//音制御連携リーダー接続on
                            return false;
                        }
                        // reopenAll is treated as successful only when it returns 0; any other
                        // value makes the entry return false.
                        if (mSoundController.reopenAll() == 0)
                        {
                            return true;
                        }
                        return false;
                    }
                },
                {
                    //GPIO初期化NG リーダーリセットを実行する
                    Tuple.Create(CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, CommConst.DEF_ERROR_SUBTYPE.HS, "011"),
                    () =>
                    {
                        // Entries "011", "012", "013" and "015" all re-initialise GPIO and PWM and
                        // return that result.
                        return HardwareDriver.HardwareDriver.Instance.InitGpioPwm();
                    }
                },
                {
                    //BUZZ鳴動：X線照射中_レッド LED制御中 リーダーリセットを実行する
                    Tuple.Create(CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, CommConst.DEF_ERROR_SUBTYPE.HS, "012"),
                    () =>
                    {
                        return HardwareDriver.HardwareDriver.Instance.InitGpioPwm();
                    }
                },
                {
                    //BUZZ鳴動：OCR電源状態下_透過光 LED制御中 リーダーリセットを実行する
                    Tuple.Create(CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, CommConst.DEF_ERROR_SUBTYPE.HS, "013"),
                    () =>
                    {
                        return HardwareDriver.HardwareDriver.Instance.InitGpioPwm();
                    }
                },
                {
                    //BUZZ鳴動 OCR電源状態下_落射光 LED初期化中 リーダーリセットを実行しない
                    Tuple.Create(CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, CommConst.DEF_ERROR_SUBTYPE.HS, "014"),
                    () =>
                    {
                        // Entry "014" performs no action and always reports success.
                        return true;
                    }
                },
                {
                    //BUZZ鳴動 透過LED照射：X線照射中 LED強度制御中 リーダーリセットを実行する
                    Tuple.Create(CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, CommConst.DEF_ERROR_SUBTYPE.HS, "015"),
                    () =>
                    {
                        return HardwareDriver.HardwareDriver.Instance.InitGpioPwm();
                    }
                },
				//20250617_指静脈導入対応_S
                {
	                //本人認証リーダー接続失敗
	                Tuple.Create(CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907, CommConst.DEF_ERROR_SUBTYPE.HS, "017"),
	                () =>
	                {
		                // Because && short-circuits, the COM port is opened only after
		                // DevicePowerInit(1) succeeds, and the entry needs both calls to succeed.
		                if (HardwareDriver.HardwareDriver.Instance.DevicePowerInit(1) &&
		                    HardwareDriver.HardwareDriver.Instance.ComPortOpenByDeviceID(Configure.DEF_HW_DEVICEID_10KEY, Configure.DEF_HW_COM_BAUD_RATE))
		                {
			                return true;
                        }
		                return false;
	                }
                },
				//20250617_指静脈導入対応_E
			};
        }
        /// <summary>
        /// This is the usual IDisposable guard that records whether disposal has already run.
        /// </summary>
        bool disposedValue = false;
        public void sendMessage(CommMessage msg)
        {
            // The message is queued before the event is signalled, so the woken thread finds it.
            // An AutoResetEvent releases only one wait for several Set calls made before the
            // thread wakes, so one wake can stand for several queued messages.
            thisThreadRcvQueue.Enqueue(msg);
            // WMスレッドイベント発生
            thisThreadEvent.Set();
        }
        /// <summary>
        /// These are Win32 imports for enumerating top-level windows, matching them to a process
        /// and checking visibility, and bringing one to the foreground.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "IsWindowVisible")]
        private static extern bool IsWindowVisible(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "EnumWindows")]
        private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);
        [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]
        private static extern int GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);
        /// <summary>
        /// This returns the native OS thread id, which differs from the managed
        /// Thread.ManagedThreadId.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "GetCurrentThreadId")]
        private static extern int GetCurrentThreadId();

		private CommConst.DEF_INSTITUTION_CODE mPrescriptionExecutionFlg = CommConst.DEF_INSTITUTION_CODE.NONE;
		private CommConst.DEF_LIST_OF_MEDICAL_CODES mMedicalCode = CommConst.DEF_LIST_OF_MEDICAL_CODES.MEDICAL_INSTITUTION;

		//SP利用設定
		private bool mSPUsageFlg = false;

		private bool mPasscodeSetFlg = false;

		/// <summary>
		/// mPairingSetFlg is set to true by recovery entry "008" when its power-on call succeeds.
		/// </summary>
		bool mPairingSetFlg = false;
		bool mTenkeyUseFlg = false;
		bool mFANPowerDownFlg = false;
		const int QUEUE_CHECK_INTERVAL_MAX = 5;
		private AppCloseOption closeOption = AppCloseOption.NONE;
		private int ocrOkThreshold;
		private int ocrNgThreshold;
		private string mDisplayMessageOCRNG;
		private string mDisplayMessageNavigationCode002;
		private string mDisplayMessageNavigationCode008;
		private int mOnShikakuBretryThreshold;
		/// <summary>
		/// Null until a task is assigned, so callers must check it before awaiting or inspecting
		/// it.
		/// </summary>
		System.Threading.Tasks.Task? tenkeyReopenTask = null;

		private float qualityThresholdMax;
		private float qualityThresholdMin;
		//薬剤表示
		private bool mPharmDispFlg = false;
		//健康情報表示
		private bool mHealthDispFlg = false;
		//病名情報表示
		private bool mDiseasesDispFlg = false;
		//診療行為情報表示
		private bool mDiagnosisDispFlg = false;
		//わかりやすい説明書表示
		private bool mIssuanceFormDispFlg = false;
        //受付情報表示
        private bool mReceptionDispFlg = false;
        //運手情報表示
        private bool mOperationDispFlg = false;
        //CIS利用設定
        private bool mCISUsageFlg = false;

        /// <summary>
        /// The state machine begins in S_00_WAITING_FORINIT for each new instance.
        /// </summary>
        private DEF_STATE _state = DEF_STATE.S_00_WAITING_FORINIT;
    }
}
