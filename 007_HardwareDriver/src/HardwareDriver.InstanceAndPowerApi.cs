/*
 * Builds the hardware driver and gives callers a blocking API on top of a separate worker thread.
 * The private constructor starts the log, launches run_HardwareThread, loads the hw_ settings from
 * EvdeLio.Configure and initializes the Susi library. Each public API method takes _lockobj, posts
 * a CommMessage with sendMsg4HardwareThread, waits up to hw_ReceiveWaitTime on
 * mThisHardwareThreadAPIEvent, dequeues one reply from mThisHardwareThreadAPIRcvQueue and accepts
 * it only if its message ID matches the request. On a timeout the method clears
 * mThisHardwareThreadStatus, wakes the worker, then joins or aborts it. GetDeviceStatus is a
 * polling helper that waits for a device to appear, resetting the watchdog and watching both NFC
 * over-current flags on every pass.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Diagnostics;
using EvdeLio;

namespace HardwareDriver
{
    public partial class HardwareDriver
    {
        /// <summary>
        /// Runs DeviceValidCheck and stores its result as the last-known result.
        /// </summary>
        private int RefreshLastDeviceValidCheckResult()
        {
            // The check is called directly and no lock is taken here, so the two fields below are
            // written by whichever thread calls this method.
            int result = DeviceValidCheck_ProcBody();
            mLastDeviceValidCheckResult = result;
            // The flag is raised after the result is stored, marking that
            // mLastDeviceValidCheckResult now holds a value produced by a real check rather than
            // its initial value.
            mDeviceValidCheckInitialized = true;
            return result;
        }

        #region Shared Functions
        /// <summary>
        /// Polls until the device is found or deviceWaitTime milliseconds of sleep have been
        /// counted, and returns true only on success. deviceInstancePath selects the mode: a real
        /// path is only checked for validity, while the dummy path triggers a lookup by deviceName,
        /// and a found path is written back through the ref parameter. Returns false on timeout,
        /// when either NFC over-current flag is 0, or when deviceWaitTime is 0 or negative, because
        /// the loop then never runs.
        /// </summary>
        private bool GetDeviceStatus(string deviceName,int deviceWaitTime,ref string deviceInstancePath)
        {
            bool retStatus = false;
            // Example: with a poll interval of 100 and a deviceWaitTime of 350, checks run at
            // counted times 0, 100, 200 and 300, the total then reaches 400 and the loop ends
            // after four checks. Only sleep time is counted, so time spent inside the checks makes
            // the real wait longer.
            int procWaitTime = hw_DeviceCheckPollInterval;
            int totalWaitTime = 0;
            // One DeviceManager is reused for every pass, and GetDeviceManagerList is called again
            // at the start of each pass before the path is checked.
            DeviceManager devMgr = new DeviceManager();
            while (totalWaitTime < deviceWaitTime)
            {
                // Called on every pass before any early exit, so a long wait keeps resetting the
                // watchdog. This calls WDTReset_ProcBody directly rather than the queued WDTReset
                // API below, so no request goes through the worker queue here.
                WDTReset_ProcBody();
                // An over-current result of 0 means recovery is not possible, so polling stops at
                // once and false is returned without looking at the device. NFC2 is tested before
                // NFC1, so when both are 0 only the NFC2 warning is logged.
                if (Nfc2_OcCheckRes == 0)
                {
                    EvdeLio.ReaderLog.Warn("NFC2 過電流検知", new object[0]);
                    break;
                }
                if (Nfc1_OcCheckRes == 0)
                {
                    EvdeLio.ReaderLog.Warn("NFC1 過電流検知", new object[0]);
                    break;
                }
                devMgr.GetDeviceManagerList();
                // A path that differs from hw_DummyDeviceInstancePath is treated as already known
                // and is only checked for validity; the caller's path is left unchanged in this
                // branch.
                if (deviceInstancePath != hw_DummyDeviceInstancePath)
                {
                    if (devMgr.GetDeviceInstancePathValid(deviceInstancePath))
                    {
                        retStatus = true;
                        break;
                    }
                }
                else
                {
                    // With the dummy path the device is looked up by deviceName; a null or empty
                    // result means it is not there yet, so the loop sleeps and tries again.
                    string instancePath = devMgr.GetDeviceInstancePathValue(deviceName, string.Empty);
                    if (string.IsNullOrEmpty(instancePath) == false)
                    {
                        // Writing back through ref replaces the dummy value, so a later call with
                        // this same variable takes the validity-check branch instead of the name
                        // lookup.
                        deviceInstancePath = instancePath;
                        EvdeLio.ReaderLog.Info("再取得デバイスインスタンスパス：" + deviceInstancePath, new object[0]);
                        retStatus = true;
                        break;
                    }
                }
                // The sleep uses the poll interval copied at method entry, so changing
                // hw_DeviceCheckPollInterval while this call is polling has no effect on it.
                Thread.Sleep(procWaitTime);
                totalWaitTime += procWaitTime;
            }
            return retStatus;
        }
        /// <summary>
        /// True until an API call times out; the timeout paths of the API methods below set it to
        /// false while stopping the worker thread.
        /// </summary>
        public bool HWThreadStatus { get { return mThisHardwareThreadStatus; } }

        /// <summary>
        /// Remaining NFC1 over-current power-init retry count. Every change is logged.
        /// </summary>
        private int HW_OCNfc1_PowerInit_RemainRetryCount
        {
            get { return m_hw_OCNfc1_PowerInit_RemainRetryCount; }
            set
            {
                m_hw_OCNfc1_PowerInit_RemainRetryCount = value;
                // Logged on every assignment, including the two made by getRegVal when both counts
                // are reset to hw_OCNfc_PowerInit_MaxRetryCount.
                EvdeLio.ReaderLog.Debug("HW_OCNfc1_PowerInit_RemainRetryCount = {0}", new object[] { m_hw_OCNfc1_PowerInit_RemainRetryCount });
            }
        }

        /// <summary>See HW_OCNfc1_PowerInit_RemainRetryCount — same contract for NFC2.</summary>
        private int HW_OCNfc2_PowerInit_RemainRetryCount
        {
            get { return m_hw_OCNfc2_PowerInit_RemainRetryCount; }
            set
            {
                m_hw_OCNfc2_PowerInit_RemainRetryCount = value;
                EvdeLio.ReaderLog.Debug("HW_OCNfc2_PowerInit_RemainRetryCount = {0}", new object[] { m_hw_OCNfc2_PowerInit_RemainRetryCount });
            }
        }
        #endregion

        #region Members

        /// <summary>
        ///  Store Thread
        /// </summary>
        internal AutoResetEvent mThisHardwareThreadEvent = new AutoResetEvent(false);

        /// <summary>
        ///  Store transmission from thread
        /// </summary>
        internal System.Collections.Concurrent.ConcurrentQueue<CommMessage> mThisHardwareThreadRcvQueue = new System.Collections.Concurrent.ConcurrentQueue<CommMessage>();

        /// <summary>
        /// Readonly, so every lock on it uses the same object for the life of the driver.
        /// </summary>
        private readonly object mSCardContextLock = new object();

        /// <summary>
        /// NFC1過電流回復可否結果(1:回復可能、0：回復不可)
        /// </summary>
        private int Nfc1_OcCheckRes = 1;

        /// <summary>
        /// NFC2過電流回復可否結果(1:回復可能、0：回復不可)
        /// </summary>
        private int Nfc2_OcCheckRes = 1;

        private IntPtr mSCardContext = IntPtr.Zero;

        private readonly object mDeviceValidCheckTimerLock = new object();

        // Store devicepath
        private String hwStart_DeviceIFDInstancePath_Nfc2 = string.Empty;

        /// <summary>
        /// Both NFC paths start as placeholder text. GetDeviceStatus looks a device up by name only
        /// when given a path equal to hw_DummyDeviceInstancePath; any other value is only checked
        /// for validity.
        /// </summary>
        public string hw_DeviceInstancePath_Nfc1 = "DummyDeviceInstancePath";
        public string hw_DeviceInstancePath_Nfc2 = "DummyDeviceInstancePath";

        /// <summary>
        /// CommMessage send-and-wait. A single re-entrant lock serializes HardwareDriver event-driven messaging.
        /// </summary>
        private object _lockobj = new object();
        #endregion

        #region Singlton

        /// <summary>
        /// Status flag for HardwareThread
        /// </summary>
        private bool mThisHardwareThreadStatus = true;

        /// <summary>
        /// Status flag for HardwareThreadAPI
        /// </summary>
        private bool mThisHardwareThreadAPIStatus = true;

        /// <summary>
        /// The API methods wait on this event after posting a request and then dequeue one reply.
        /// As an AutoResetEvent it resets after releasing one waiter, and the API methods below all
        /// wait on it while holding _lockobj, so only one of them waits at a time.
        /// </summary>
        internal AutoResetEvent mThisHardwareThreadAPIEvent = new AutoResetEvent(false);

        /// <summary>
        /// Store transmission from HardwareThreadAPI
        /// </summary>
        internal System.Collections.Concurrent.ConcurrentQueue<CommMessage> mThisHardwareThreadAPIRcvQueue = new System.Collections.Concurrent.ConcurrentQueue<CommMessage>();
        #endregion Singlton

        /// <summary>
        /// Starts logging, launches run_HardwareThread as the named worker thread, then loads the
        /// settings and initializes Susi. The worker is started before getRegVal runs, so it is
        /// already running while the hw_ settings are being filled in.
        /// </summary>
        private HardwareDriver()
        {
            //Start log
            ReaderLog.startLog();
            //Start thread
            mThisHardwareThread = new Thread(new ThreadStart(run_HardwareThread));
            mThisHardwareThread.Name = "HardwareThread"; //Specify thread name
            mThisHardwareThread.Start();
            //Register setting file in member field
            getRegVal();
            // A Susi initialization failure does not stop construction, because SusiLibInit
            // catches and logs every error itself.
            SusiLibInit();
        }

        /// <summary>
        /// Takes an IComPortController and only starts logging. It does not start the worker
        /// thread, load the hw_ settings or initialize Susi; field initializers such as the events,
        /// queues, key filter and decoder still run.
        /// </summary>
        internal HardwareDriver(IComPortController comPortController)
        {
            _comPortController = comPortController;
            EvdeLio.ReaderLog.startLog();
        }

        /// <summary>
        /// Every hw_ setting is assigned from a member of EvdeLio.Configure; the channel numbers
        /// and fan speeds are cast to UInt32 for their fields. Calling it again reassigns every
        /// value and also resets both remaining retry counts.
        /// </summary>
        private void getRegVal()
        {
            hw_DeviceCheckMaxRetryCount = EvdeLio.Configure.DEF_HW_DEVICECHECK_MAX_RETRY_COUNT;
            hw_DeviceCheckWaitTime = EvdeLio.Configure.DEF_HW_DEVICECHECK_WAITTIME;

            hw_DeviceName10Key = EvdeLio.Configure.DEF_HW_DEVICENAME_10KEY;
            hw_DeviceNameFaceCamera = EvdeLio.Configure.DEF_HW_DEVICENAME_FACECAMERA;
            hw_DeviceNameOcrCamera = EvdeLio.Configure.DEF_HW_DEVICENAME_OCRCAMERA;
            hw_DeviceNameNfc1 = EvdeLio.Configure.DEF_HW_DEVICENAME_NFC1;
            hw_DeviceNameNfc2 = EvdeLio.Configure.DEF_HW_DEVICENAME_NFC2;
            hw_DeviceNameAudioCodec = EvdeLio.Configure.DEF_HW_DEVICENAME_AUDIOCODEC;
            hw_ReceiveWaitTime = EvdeLio.Configure.DEF_HW_RECEIVE_WAITTIME;
            hw_ProcessWaitTime = EvdeLio.Configure.DEF_HW_PROCESS_WAITTIME;
            hw_DeviceNameLCD = EvdeLio.Configure.DEF_HW_DEVICENAME_LCD;

            hw_BeforeOff_10Key = EvdeLio.Configure.DEF_HW_BEFORE_OFF_10KEY;
            hw_BeforeOff_FaceCamera = EvdeLio.Configure.DEF_HW_BEFORE_OFF_FACECAMERA;
            hw_BeforeOff_OcrCamera = EvdeLio.Configure.DEF_HW_BEFORE_OFF_OCRCAMERA;
            hw_BeforeOff_Nfc1 = EvdeLio.Configure.DEF_HW_BEFORE_OFF_NFC1;
            hw_BeforeOff_Nfc2 = EvdeLio.Configure.DEF_HW_BEFORE_OFF_NFC2;
            hw_BeforeOff_AudioCodec = EvdeLio.Configure.DEF_HW_BEFORE_OFF_AUDIOCODEC;
            hw_PowerOnWaitTime_10Key = EvdeLio.Configure.DEF_HW_POWERON_WAITTIME_10KEY;
            hw_PowerOnWaitTime_FaceCamera = EvdeLio.Configure.DEF_HW_POWERON_WAITTIME_FACECAMERA;
            hw_PowerOnWaitTime_OcrCamera = EvdeLio.Configure.DEF_HW_POWERON_WAITTIME_OCRCAMERA;
            hw_PowerOnWaitTime_Nfc1 = EvdeLio.Configure.DEF_HW_POWERON_WAITTIME_NFC1;
            hw_PowerOnWaitTime_Nfc2 = EvdeLio.Configure.DEF_HW_POWERON_WAITTIME_NFC2;
            hw_PowerOnWaitTime_AudioCodec = EvdeLio.Configure.DEF_HW_POWERON_WAITTIME_AUDIOCODEC;
            hw_ChannelNo_Audio = (UInt32)EvdeLio.Configure.DEF_HW_CHANNELNO_AUDIO;
            hw_ChannelNo_OcrCam = (UInt32)EvdeLio.Configure.DEF_HW_CHANNELNO_OCRCAM;
            hw_ChannelNo_FaceCam = (UInt32)EvdeLio.Configure.DEF_HW_CHANNELNO_FACECAM;
            hw_ChannelNo_Nfc1Card = (UInt32)EvdeLio.Configure.DEF_HW_CHANNELNO_NFC1CARD;
            hw_ChannelNo_Nfc2Phone = (UInt32)EvdeLio.Configure.DEF_HW_CHANNELNO_NFC2PHONE;
            hw_ChannelNo_10Key = (UInt32)EvdeLio.Configure.DEF_HW_CHANNELNO_10KEY;
            hw_PWMGenCommand_NLED_B = EvdeLio.Configure.DEF_HW_PWMGENCOMMAND_NLED_B;
            hw_PWMGenCommand_NLED_R = EvdeLio.Configure.DEF_HW_PWMGENCOMMAND_NLED_R;
            hw_PWMGenCommand_NLED_G = EvdeLio.Configure.DEF_HW_PWMGENCOMMAND_NLED_G;
            hw_PWMGenCommand_BLED_B = EvdeLio.Configure.DEF_HW_PWMGENCOMMAND_BLED_B;
            hw_PWMGenCommand_BLED_R = EvdeLio.Configure.DEF_HW_PWMGENCOMMAND_BLED_R;
            hw_PWMGenCommand_BLED_G = EvdeLio.Configure.DEF_HW_PWMGENCOMMAND_BLED_G;
            hw_PWMGenCommand_OcrLED = EvdeLio.Configure.DEF_HW_PWMGENCOMMAND_OCRLED;
            hw_BoardType = EvdeLio.Configure.DEF_HW_BOARDTYPE;
            hw_DeviceCheckWaitTime_10Key = EvdeLio.Configure.DEF_HW_DEVICECHECKWAITTIME_10KEY;
            hw_DeviceCheckWaitTime_FaceCamera = EvdeLio.Configure.DEF_HW_DEVICECHECKWAITTIME_FACECAMERA;
            hw_DeviceCheckWaitTime_OcrCamera = EvdeLio.Configure.DEF_HW_DEVICECHECKWAITTIME_OCRCAMERA;
            hw_DeviceCheckWaitTime_Nfc1 = EvdeLio.Configure.DEF_HW_DEVICECHECKWAITTIME_NFC1;
            hw_DeviceCheckWaitTime_Nfc2 = EvdeLio.Configure.DEF_HW_DEVICECHECKWAITTIME_NFC2;
            hw_DeviceCheckWaitTime_AudioCodec = EvdeLio.Configure.DEF_HW_DEVICECHECKWAITTIME_AUDIOCODEC;
            hw_Susi_i2c_Id = EvdeLio.Configure.DEF_HW_SUSII2C_ID;
            hw_FanSpeed_high = (UInt32)EvdeLio.Configure.DEF_HW_FANSPEED_HIGH;
            hw_FanSpeed_low = (UInt32)EvdeLio.Configure.DEF_HW_FANSPEED_LOW;
            hw_Fan_FaultPwm = EvdeLio.Configure.DEF_HW_FAN_FAULTPWM;
            hw_Fan_FaultRotation = EvdeLio.Configure.DEF_HW_FAN_FAULTROTATION;
            hw_Fancheck_Pwm1 = EvdeLio.Configure.DEF_HW_FANCHECK_PWM1;
            hw_Fancheck_Interval = EvdeLio.Configure.DEF_HW_FANCHECK_INTERVAL;
            hw_Fancheck_Maxtime = EvdeLio.Configure.DEF_HW_FANCHECK_MAXTIME;
            hw_FancheckMaxRetryCount = EvdeLio.Configure.DEF_HW_FANCHECKMAXRETRYCOUNT;
            hw_FancheckWaittime = EvdeLio.Configure.DEF_HW_FANCHECKWAITTIME;
            hw_PowerOnWaitTime_BeforeOn = EvdeLio.Configure.DEF_HW_POWERON_WAITTIME_BEFORE_ON;
            hw_DeviceID_10Key = EvdeLio.Configure.DEF_HW_DEVICEID_10KEY;
            // The maximum must be assigned first because the next two lines copy it into the
            // per-NFC remaining counts; swapping the order would copy the previous maximum.
            hw_OCNfc_PowerInit_MaxRetryCount = EvdeLio.Configure.DEF_HW_OC_NFC_POWERINIT_MAX_RETRY_COUNT;
            // Assigned through the properties rather than the backing fields, so each reset is
            // logged.
            HW_OCNfc1_PowerInit_RemainRetryCount = hw_OCNfc_PowerInit_MaxRetryCount;
            HW_OCNfc2_PowerInit_RemainRetryCount = hw_OCNfc_PowerInit_MaxRetryCount;
        }

        /// <summary>
        /// SusiLibInitialize result accepted besides 0
        /// </summary>
        private const uint SUSI_STATUS_ALREADY_INITIALIZED = 0xFFFFFFFEu;

		/// <summary>
        /// Initialize calls Susi
        /// </summary>
        private void SusiLibInit()
        {
            // Every exception is caught and logged as Fatal, so this method never throws back to
            // the constructor.
            try
            {
                EvdeLio.ReaderLog.Info("HardwareDriver SusiLibInit 開始", new object[0]);
                uint Ret_SusiLibInit = Susi4.APIs.SusiLib.SusiLibInitialize();
                // Both 0 and SUSI_STATUS_ALREADY_INITIALIZED count as success, so initializing a
                // second time is not reported as a failure; any other status is logged as Fatal
                // and the driver carries on.
                if ((Ret_SusiLibInit != 0 && Ret_SusiLibInit != SUSI_STATUS_ALREADY_INITIALIZED))
                {
                    EvdeLio.ReaderLog.Fatal("HardwareDriver SusiLibInitializeが失敗しました。", new object[0]);
                }
                else
                {
                    EvdeLio.ReaderLog.Info("HardwareDriver SusiLibInitialize 成功", new object[0]);
                }
            }
            catch (Exception ex)
            {
                EvdeLio.ReaderLog.Fatal("HardwareDriver SusiLibInitialize error. msg={0}", new object[] { ex.Message });
            }
        }
        #region API
        /// <summary>
        /// Returns the stored _instance as it is; the getter itself creates nothing.
        /// </summary>
        public static HardwareDriver Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Activation
        /// </summary>
        /// <returns>Bit mask of the devices powered on (0x1 tenkey, 0x2 face camera, 0x4 OCR camera,
        /// 0x8 NFC2, 0x10 NFC1, 0x20 audio, 0x40 fan, 0x80 PWM); 0 when the request fails</returns>
        public int DevicePowerOn()
        {
            // Starts at 0, the value meaning no device was powered on, which is also what every
            // failure path returns.
            int returnResultCode = 0;
            // All the API methods hold _lockobj for the whole send-and-wait, so their requests and
            // replies on the shared queues never interleave. A call waiting on a slow reply blocks
            // the others for up to hw_ReceiveWaitTime.
            lock (_lockobj)
            {
                try
                {
                    EvdeLio.ReaderLog.Info("HardwareDriver DevicePowerOn 開始", new object[0]);
                    EvdeLio.ReaderLog.Info("Note:DevicePowerOn Start", new object[0]);
                    //Message Inclusion
                    EvdeLio.CommMessage reqMsg = new EvdeLio.CommMessage();
                    reqMsg.setMsgHead(CommMessage.DEF_MSGID_DEVICE_POWER_ON_REQ);
                    // A non-zero status means the request was not posted, so there is nothing to
                    // wait for and 0 is returned at once; the finally block still logs the exit.
                    if (sendMsg4HardwareThread(reqMsg) != 0)
                    {
                        EvdeLio.ReaderLog.Warn("HardwareDriver DevicePowerOn sendMsg4HardwareThread Error", new object[0]);
                        return 0;
                    }
                    EvdeLio.ReaderLog.Info("HardwareDriver DevicePowerOn スレッドへメッセージ送信開始", new object[0]);
                    EvdeLio.ReaderLog.Info("応答待機時間 hw_ReceiveWaitTime：" + hw_ReceiveWaitTime.ToString(), new object[0]);
                    //Response waiting
                    bool isGoodReceive = mThisHardwareThreadAPIEvent.WaitOne(hw_ReceiveWaitTime);
                    if (isGoodReceive)
                    {
                        // Message receptions
                        CommMessage rcvMsg;
                        // If the event was set but the queue is empty, the call fails at once
                        // instead of waiting again.
                        if (!mThisHardwareThreadAPIRcvQueue.TryDequeue(out rcvMsg))
                        {
                            EvdeLio.ReaderLog.Warn("Not exist rcvmsg", new object[0]);
                            return 0;
                        }
                        // The reply queue is shared by every API call, so the message ID is
                        // checked to confirm this is a power-on reply; any other reply has already
                        // been dequeued, is dropped, and the call returns 0.
                        if (rcvMsg.head.messageID == CommMessage.DEF_MSGID_DEVICE_POWER_ON_RES)
                        {
                            EvdeLio.ReaderLog.Info("HardwareDriver DevicePowerOn スレッドからメッセージ受信", new object[0]);
                            msgDevicePowerOnMsgRes devicePowerOnMsgRes = new msgDevicePowerOnMsgRes();
                            rcvMsg.getMsgBody(ref devicePowerOnMsgRes);
                            // The worker's result code is passed through unchanged: a bit mask of
                            // the devices that came up. Every failure here returns 0 (no device).
                            returnResultCode = devicePowerOnMsgRes.resultCode;
                            EvdeLio.ReaderLog.Info("HardwareDriver DevicePowerOn スレッド実行結果：" + returnResultCode.ToString(), new object[0]);
                        }
                        else
                        {
                            EvdeLio.ReaderLog.Warn("Invalid messageID={0}", new object[] { rcvMsg.head.messageID });
                            returnResultCode = 0;
                        }
                    }
                    else
                    {
                        EvdeLio.ReaderLog.Info("HardwareDriver DevicePowerOn 応答待ちタイムアウト", new object[0]);
                        //Stop hardware thread
                        mThisHardwareThreadStatus = false;
                        // The status flag is cleared before the event is set, so the worker sees
                        // false when it wakes. The thread is not restarted here.
                        mThisHardwareThreadEvent.Set();
                        // Join waits at most 1000 ms; Abort is used only when the worker is still
                        // alive after that.
                        if (!mThisHardwareThread.Join(1000))
                        {
                            mThisHardwareThread.Abort();
                        }
                        returnResultCode = 0;
                    }
                    // Reached on the success, wrong-ID and timeout paths; the finally block runs
                    // and then the lock is released on the way out.
                    return returnResultCode;
                }
                catch (Exception ex)
                {
                    // Any exception, including one thrown by getMsgBody, is logged as Fatal and
                    // reported as 0.
                    EvdeLio.ReaderLog.Fatal("HardwareDriver DevicePowerOn error. msg={0}", new object[] { ex.Message });
                    return 0;
                }
                finally
                {
                    EvdeLio.ReaderLog.Debug("HardwareDriver DevicePowerOn Exit.", new object[0]);
                    EvdeLio.ReaderLog.Info("Note:DevicePowerOn End", new object[0]);
                }
            }
        }

        /// <summary>
        /// Power off
        /// </summary>
        /// <returns>Device power-off results
        /// Normal：0
        /// Abnormal：-1</returns>
        public int DevicePowerOff()
        {
            // Failures are reported two ways: -1 for a send failure, an empty queue or an
            // exception, and hwDef.Return_Def.HW_RESULT_NG for a wrong reply ID or a timeout. On
            // success the worker's resultCode is passed through unchanged.
            int returnResultCode = 0;
            lock (_lockobj)
            {
                try
                {
                    EvdeLio.ReaderLog.Info("HardwareDriver DevicePowerOff 開始", new object[0]);
                    EvdeLio.ReaderLog.Info("Note:DevicePowerOff Start", new object[0]);
                    //Message Inclusion
                    EvdeLio.CommMessage reqMsg = new EvdeLio.CommMessage();
                    reqMsg.setMsgHead(CommMessage.DEF_MSGID_DEVICE_POWER_OFF_REQ);
                    if (sendMsg4HardwareThread(reqMsg) != 0)
                    {
                        EvdeLio.ReaderLog.Warn("HardwareDriver DevicePowerOff sendMsg4HardwareThread Error", new object[0]);
                        return -1;
                    }
                    EvdeLio.ReaderLog.Info("HardwareDriver DevicePowerOff スレッドへメッセージ送信開始", new object[0]);
                    EvdeLio.ReaderLog.Info("応答待機時間 hw_ReceiveWaitTime：" + hw_ReceiveWaitTime.ToString(), new object[0]);
                    //Response waiting
                    bool isGoodReceive = mThisHardwareThreadAPIEvent.WaitOne(hw_ReceiveWaitTime);
                    if (isGoodReceive)
                    {
                        // Message receptions
                        CommMessage rcvMsg;
                        if (!mThisHardwareThreadAPIRcvQueue.TryDequeue(out rcvMsg))
                        {
                            EvdeLio.ReaderLog.Warn("Not exist rcvmsg", new object[0]);
                            return -1;
                        }
                        // Checked against the power-off reply ID because the queue is shared with
                        // the other API calls.
                        if (rcvMsg.head.messageID == CommMessage.DEF_MSGID_DEVICE_POWER_OFF_RES)
                        {
                            EvdeLio.ReaderLog.Info("HardwareDriver DevicePowerOff スレッドからメッセージ受信", new object[0]);
                            msgDevicePowerOffMsgRes devicePowerOffMsgRes = new msgDevicePowerOffMsgRes();
                            rcvMsg.getMsgBody(ref devicePowerOffMsgRes);
                            returnResultCode = devicePowerOffMsgRes.resultCode;
                            EvdeLio.ReaderLog.Info("HardwareDriver DevicePowerOff スレッド結果：" + returnResultCode.ToString(), new object[0]);
                        }
                        else
                        {
                            EvdeLio.ReaderLog.Warn("Invalid messageID={0}", new object[] { rcvMsg.head.messageID });
                            returnResultCode = (int)hwDef.Return_Def.HW_RESULT_NG;
                        }
                    }
                    else
                    {
                        EvdeLio.ReaderLog.Info("HardwareDriver DevicePowerOff 応答待ちタイムアウト", new object[0]);
                        //Stop hardware thread
                        mThisHardwareThreadStatus = false;
                        // Same stop sequence as DevicePowerOn: the flag is cleared first, the
                        // worker is woken, joined for up to 1000 ms, and aborted if it is still
                        // alive.
                        mThisHardwareThreadEvent.Set();
                        if (!mThisHardwareThread.Join(1000))
                        {
                            mThisHardwareThread.Abort();
                        }
                        returnResultCode = (int)hwDef.Return_Def.HW_RESULT_NG;
                    }
                    return returnResultCode;
                }
                catch (Exception ex)
                {
                    EvdeLio.ReaderLog.Fatal("HardwareDriver DevicePowerOff error. msg={0}", new object[] { ex.Message });
                    return -1;
                }
                finally
                {
                    EvdeLio.ReaderLog.Debug("HardwareDriver DevicePowerOff Exit.", new object[0]);
                    EvdeLio.ReaderLog.Info("Note:DevicePowerOff End", new object[0]);
                }
            }
        }
        /// <summary>
        /// Device Power Init
        /// </summary>
        /// <param name="trgDeviceType">target device
        /// hwDef.Device_Def
        ///    HW_DEVICETYPE_10KEY = 1,       //10  key
        ///    HW_DEVICETYPE_FACECAMERA = 2,  //Face authentication camera
        ///    HW_DEVICETYPE_OCRCAMERA = 3,   // OCR camera
        ///    HW_DEVICETYPE_NFC2 = 4,        //NFC phone sensor
        ///    HW_DEVICETYPE_NFC1 = 5,        //NFC card sensor
        ///    HW_DEVICETYPE_SPEAKER = 6      //speaker
        /// </param>
        /// <returns>Device initialize
        /// Normal：true
        /// Abnormal：false</returns>
        public bool DevicePowerInit(int trgDeviceType)
        {
            // Stays false unless a matching reply supplies resultFlg; every failure path returns
            // false.
            bool returnResultCode = false;
            lock (_lockobj)
            {
                try
                {
                    EvdeLio.ReaderLog.Info("HardwareDriver DevicePowerInit 開始", new object[0]);
                    // Verify the value
                    if (trgDeviceType < (int)hwDef.Device_Def.HW_DEVICETYPE_10KEY ||
                        trgDeviceType > (int)hwDef.Device_Def.HW_DEVICETYPE_SPEAKER)
                    {
                        // The accepted range is HW_DEVICETYPE_10KEY through HW_DEVICETYPE_SPEAKER
                        // inclusive; with the values listed above, 0 or 7 is rejected here before
                        // any message is built, while 5 (NFC1) passes.
                        EvdeLio.ReaderLog.Warn("HardwareDriver DevicePowerInit ArgumentOutofRange Error", new object[0]);
                        return false;
                    }
                    //Message Inclusion
                    EvdeLio.CommMessage reqMsg = new EvdeLio.CommMessage();
                    msgDevicePowerInitMsgReq msgBody = new msgDevicePowerInitMsgReq();
                    // The target device type travels in the request body.
                    msgBody.trgDeviceType = trgDeviceType;
                    reqMsg.setMsgBody(msgBody);
                    if (sendMsg4HardwareThread(reqMsg) != 0)
                    {
                        EvdeLio.ReaderLog.Warn("HardwareDriver DevicePowerInit sendMsg4HardwareThread Error", new object[0]);
                        return false;
                    }
                    EvdeLio.ReaderLog.Info("HardwareDriver DevicePowerInit スレッドへメッセージ送信開始", new object[0]);
                    EvdeLio.ReaderLog.Info("応答待機時間 hw_ReceiveWaitTime：" + hw_ReceiveWaitTime.ToString(), new object[0]);
                    //Response waiting
                    bool isGoodReceive = mThisHardwareThreadAPIEvent.WaitOne(hw_ReceiveWaitTime);
                    if (isGoodReceive)
                    {
                        // Message receptions
                        CommMessage rcvMsg;
                        if (!mThisHardwareThreadAPIRcvQueue.TryDequeue(out rcvMsg))
                        {
                            EvdeLio.ReaderLog.Warn("Not exist rcvmsg", new object[0]);
                            return false;
                        }
                        // Only a power-init reply is accepted, and its resultFlg becomes the
                        // return value.
                        if (rcvMsg.head.messageID == CommMessage.DEF_MSGID_DEVICE_POWER_INIT_RES)
                        {
                            EvdeLio.ReaderLog.Info("HardwareDriver DevicePowerInit メッセージ受信", new object[0]);
                            msgDevicePowerInitMsgRes sresultCodeCharge = new msgDevicePowerInitMsgRes();
                            rcvMsg.getMsgBody(ref sresultCodeCharge);
                            returnResultCode = sresultCodeCharge.resultFlg;
                            EvdeLio.ReaderLog.Info("HardwareDriver DevicePowerInit スレッド実行結果：" + returnResultCode.ToString(), new object[0]);
                        }
                        else
                        {
                            EvdeLio.ReaderLog.Warn("Invalid messageID={0}", new object[] { rcvMsg.head.messageID });
                            returnResultCode = false;
                        }
                    }
                    else
                    {
                        EvdeLio.ReaderLog.Info("HardwareDriver DevicePowerInit 応答待ちタイムアウト", new object[0]);
                        //Stop hardware thread
                        mThisHardwareThreadStatus = false;
                        // A timed-out init stops the worker the same way as the power methods:
                        // flag cleared, event set, then join or abort.
                        mThisHardwareThreadEvent.Set();
                        if (!mThisHardwareThread.Join(1000))
                        {
                            mThisHardwareThread.Abort();
                        }
                        returnResultCode = false;
                    }
                    return returnResultCode;
                }
                catch (Exception ex)
                {
                    EvdeLio.ReaderLog.Fatal("HardwareDriver DevicePowerInit error. msg={0}", new object[] { ex.Message });
                    return false;
                }
                finally
                {
                    EvdeLio.ReaderLog.Debug("HardwareDriver DevicePowerInit Exit.", new object[0]);
                }
            }
        }

        /// <summary>
        /// Watchdog Reset
        /// </summary>
        /// <returns>WDT reset processing results
        /// Normal：true
        /// Abnormal：false</returns>
        public bool WDTReset()
        {
            // Most logging here is at Debug level rather than Info; only warnings, the timeout and
            // errors are logged higher.
            bool returnResultCode = false;
            lock (_lockobj)
            {
                try
                {
                    EvdeLio.ReaderLog.Debug("HardwareDriver WDTReset 開始", new object[0]);
                    //Message Inclusion
                    EvdeLio.CommMessage reqMsg = new EvdeLio.CommMessage();
                    // This is the queued form of the watchdog reset, which goes through the worker
                    // thread and _lockobj; GetDeviceStatus calls WDTReset_ProcBody directly
                    // instead.
                    reqMsg.setMsgHead(CommMessage.DEF_MSGID_WDT_RESET_REQ);
                    if (sendMsg4HardwareThread(reqMsg) != 0)
                    {
                        EvdeLio.ReaderLog.Warn("HardwareDriver WDTReset sendMsg4HardwareThread Error", new object[0]);
                        return false;
                    }
                    EvdeLio.ReaderLog.Debug("HardwareDriver WDTReset スレッドへメッセージ送信開始", new object[0]);
                    EvdeLio.ReaderLog.Debug("応答待機時間 hw_ReceiveWaitTime：" + hw_ReceiveWaitTime.ToString(), new object[0]);
                    //Response waiting
                    bool isGoodReceive = mThisHardwareThreadAPIEvent.WaitOne(hw_ReceiveWaitTime);
                    if (isGoodReceive)
                    {
                        // Message receptions
                        CommMessage rcvMsg;
                        if (!mThisHardwareThreadAPIRcvQueue.TryDequeue(out rcvMsg))
                        {
                            EvdeLio.ReaderLog.Warn("Not exist rcvmsg", new object[0]);
                            return false;
                        }
                        // Only a watchdog-reset reply is accepted; a reply for another request has
                        // been dequeued and is dropped.
                        if (rcvMsg.head.messageID == CommMessage.DEF_MSGID_WDT_RESET_RES)
                        {
                            EvdeLio.ReaderLog.Debug("HardwareDriver WDTReset メッセージ受信", new object[0]);
                            msgWDTResetMsgRes msgBodyWdt = new msgWDTResetMsgRes();
                            rcvMsg.getMsgBody(ref msgBodyWdt);
                            returnResultCode = msgBodyWdt.resultFlg;
                            EvdeLio.ReaderLog.Debug("HardwareDriver WDTReset スレッド処理結果：" + returnResultCode.ToString(), new object[0]);
                        }
                        else
                        {
                            EvdeLio.ReaderLog.Warn("Invalid messageID={0}", new object[] { rcvMsg.head.messageID });
                            returnResultCode = false;
                        }
                    }
                    else
                    {
                        EvdeLio.ReaderLog.Info("HardwareDriver WDTReset 応答待ちタイムアウト", new object[0]);
                        //Stop hardware thread
                        mThisHardwareThreadStatus = false;
                        // A timed-out watchdog reset stops the worker just as a timed-out power
                        // request does.
                        mThisHardwareThreadEvent.Set();
                        if (!mThisHardwareThread.Join(1000))
                        {
                            mThisHardwareThread.Abort();
                        }
                        returnResultCode = false;
                    }
                    return returnResultCode;
                }
                catch (Exception ex)
                {
                    EvdeLio.ReaderLog.Fatal("HardwareDriver WDTReset error. msg={0}", new object[] { ex.Message });
                    return false;
                }
                finally
                {
                    EvdeLio.ReaderLog.Debug("HardwareDriver WDTReset Exit.", new object[0]);
                }
            }
        }

        /// <summary>
        ///  Brightness of the main surface
        /// </summary>
        /// <param name="BrightnessValue">Brightness
        /// Specified value range 0 to DEF_HW_BRIGHTNESS_MAX</param>
        /// <returns>Status
        /// Normal：true
        /// Abnormal：false</returns>
        public bool SetScreenBrightness(int BrightnessValue)
        {
            // Stays false unless the range check passes and a matching reply supplies resultFlg.
            bool returnResultCode = false;
            lock (_lockobj)
            {
                try
                {
                    EvdeLio.ReaderLog.Debug("HardwareDriver SetScreenBrightness 開始", new object[0]);
                    // Verify the value
                    if (BrightnessValue < 0 || BrightnessValue > DEF_HW_BRIGHTNESS_MAX)
                    {
                        // Bounds are inclusive: 0 and DEF_HW_BRIGHTNESS_MAX are both accepted,
                        // while -1 or DEF_HW_BRIGHTNESS_MAX + 1 is rejected before any message is
                        // built.
                        EvdeLio.ReaderLog.Warn("HardwareDriver SetScreenBrightness ArgumentOutofRange Error", new object[0]);
                        return false;
                    }
                    //Message Inclusion
                    EvdeLio.CommMessage reqMsg = new EvdeLio.CommMessage();
                    msgSetScreenBrightnessMsgReq msgBody = new msgSetScreenBrightnessMsgReq();
                    // The value is sent as given; no scaling is done on this side.
                    msgBody.brightnessValue = BrightnessValue;
                    reqMsg.setMsgBody(msgBody);
                    if (sendMsg4HardwareThread(reqMsg) != 0)
                    {
                        EvdeLio.ReaderLog.Warn("HardwareDriver SetScreenBrightness sendMsg4HardwareThread Error", new object[0]);
                        return false;
                    }
                    EvdeLio.ReaderLog.Info("HardwareDriver SetScreenBrightness スレッドへメッセージ送信開始", new object[0]);
                    EvdeLio.ReaderLog.Info("応答待機時間 hw_ReceiveWaitTime：" + hw_ReceiveWaitTime.ToString(), new object[0]);
                    //Response waiting
                    bool isGoodReceive = mThisHardwareThreadAPIEvent.WaitOne(hw_ReceiveWaitTime);
                    if (isGoodReceive)
                    {
                        // Message receptions
                        CommMessage rcvMsg;
                        if (!mThisHardwareThreadAPIRcvQueue.TryDequeue(out rcvMsg))
                        {
                            EvdeLio.ReaderLog.Warn("Not exist rcvmsg", new object[0]);
                            return false;
                        }
                        // Only a screen-brightness reply is accepted; its resultFlg becomes the
                        // return value.
                        if (rcvMsg.head.messageID == CommMessage.DEF_MSGID_SET_SCREEN_BRIGHTNESS_RES)
                        {
                            EvdeLio.ReaderLog.Debug("HardwareDriver SetScreenBrightness メッセージ受信", new object[0]);
                            msgSetScreenBrightnessMsgRes msgBodyBrightnessRes = new msgSetScreenBrightnessMsgRes();
                            rcvMsg.getMsgBody(ref msgBodyBrightnessRes);
                            returnResultCode = msgBodyBrightnessRes.resultFlg;
                            EvdeLio.ReaderLog.Info("HardwareDriver SetScreenBrightness スレッド処理結果：" + returnResultCode.ToString(), new object[0]);
                        }
                        else
                        {
                            EvdeLio.ReaderLog.Warn("Invalid messageID={0}", new object[] { rcvMsg.head.messageID });
                            returnResultCode = false;
                        }
                    }
                    else
                    {
                        EvdeLio.ReaderLog.Info("HardwareDriver SetScreenBrightness 応答待ちタイムアウト", new object[0]);
                        //Stop hardware thread
                        mThisHardwareThreadStatus = false;
                        // Same stop sequence on timeout: flag cleared, worker woken, joined for up
                        // to 1000 ms, then aborted if still alive.
                        mThisHardwareThreadEvent.Set();
                        if (!mThisHardwareThread.Join(1000))
                        {
                            mThisHardwareThread.Abort();
                        }
                        returnResultCode = false;
                    }
                    return returnResultCode;
                }
                catch (Exception ex)
                {
                    EvdeLio.ReaderLog.Fatal("HardwareDriver SetScreenBrightness error. msg={0}", new object[] { ex.Message });
                    return false;
                }
                finally
                {
                    EvdeLio.ReaderLog.Debug("HardwareDriver SetScreenBrightness Exit.", new object[0]);
                }
            }
        }

        /// <summary>
        /// Rear color
        /// </summary>
        /// <param name="colorBlue">B color
        /// Color code 0 to 255</param>
        /// <param name="colorGreen">G color
        /// Color code 0 to 255</param>
        /// <param name="colorRed">R color
        /// Color code 0 to 255</param>
        /// <returns>Status
        /// Normal：true
        /// Abnormal：false</returns>
        public bool SetRearIndicator(int colorBlue, int colorGreen, int colorRed)
        {
            // Stays false unless all three channels pass the range check and a matching reply
            // supplies resultFlg.
            bool returnResultCode = false;
            lock (_lockobj)
            {
                try
                {
                    EvdeLio.ReaderLog.Info("HardwareDriver SetRearIndicator 開始", new object[0]);
                    // Verify the value
                    if ((colorBlue < 0 || colorBlue > 255)
                        || (colorGreen < 0 || colorGreen > 255)
                        || (colorRed < 0 || colorRed > 255))
                    {
                        // Each channel must lie in 0..255 inclusive; for example colorBlue 0,
                        // colorGreen 128, colorRed 255 passes, while colorBlue 256 or colorRed -1
                        // fails and no message is sent.
                        EvdeLio.ReaderLog.Warn("HardwareDriver SetRearIndicator ArgumentOutofRange Error", new object[0]);
                        return false;
                    }
                    // The log lists the colors as R, G, B although the parameters arrive as blue,
                    // green, red; the message fields are set by name, so the different order does
                    // not swap channels.
                    EvdeLio.ReaderLog.Info(string.Format("背面インジケーター色情報 R={0}, G={1}, B={2}", colorRed, colorGreen, colorBlue), new object[0]);
                    //Message Inclusion
                    EvdeLio.CommMessage reqMsg = new EvdeLio.CommMessage();
                    msgSetRearIndicatorMsgReq msgBody = new msgSetRearIndicatorMsgReq();
                    msgBody.colorBlue = colorBlue;
                    msgBody.colorGreen = colorGreen;
                    msgBody.colorRed = colorRed;
                    reqMsg.setMsgBody(msgBody);
                    if (sendMsg4HardwareThread(reqMsg) != 0)
                    {
                        EvdeLio.ReaderLog.Warn("HardwareDriver SetRearIndicator sendMsg4HardwareThread Error", new object[0]);
                        return false;
                    }
                    EvdeLio.ReaderLog.Info("HardwareDriver SetRearIndicator スレッドへメッセージ送信開始", new object[0]);
                    EvdeLio.ReaderLog.Info("応答待機時間 hw_ReceiveWaitTime：" + hw_ReceiveWaitTime.ToString(), new object[0]);
                    //Response waiting
                    bool isGoodReceive = mThisHardwareThreadAPIEvent.WaitOne(hw_ReceiveWaitTime);
                    if (isGoodReceive)
                    {
                        // Message receptions
                        CommMessage rcvMsg;
                        if (!mThisHardwareThreadAPIRcvQueue.TryDequeue(out rcvMsg))
                        {
                            EvdeLio.ReaderLog.Warn("Not exist rcvmsg", new object[0]);
                            return false;
                        }
                        // Only a rear-indicator reply is accepted; its resultFlg becomes the
                        // return value.
                        if (rcvMsg.head.messageID == CommMessage.DEF_MSGID_SET_REAR_INDICATOR_RES)
                        {
                            EvdeLio.ReaderLog.Info("HardwareDriver SetRearIndicator メッセージ受信", new object[0]);
                            msgSetRearIndicatorMsgRes msgBodyIndRes = new msgSetRearIndicatorMsgRes();
                            rcvMsg.getMsgBody(ref msgBodyIndRes);
                            returnResultCode = msgBodyIndRes.resultFlg;
                            EvdeLio.ReaderLog.Info("HardwareDriver SetRearIndicator スレッド処理結果：" + returnResultCode.ToString(), new object[0]);
                        }
                        else
                        {
                            EvdeLio.ReaderLog.Warn("Invalid messageID={0}", new object[] { rcvMsg.head.messageID });
                            returnResultCode = false;
                        }
                    }
                    else
                    {
                        EvdeLio.ReaderLog.Info("HardwareDriver SetRearIndicator 応答待ちタイムアウト", new object[0]);
                        //Stop hardware thread
                        mThisHardwareThreadStatus = false;
                        // Same stop sequence on timeout as the other API methods, so after this
                        // the worker thread is stopped.
                        mThisHardwareThreadEvent.Set();
                        if (!mThisHardwareThread.Join(1000))
                        {
                            mThisHardwareThread.Abort();
                        }
                        returnResultCode = false;
                    }
                    return returnResultCode;
                }
                catch (Exception ex)
                {
                    EvdeLio.ReaderLog.Fatal("HardwareDriver SetRearIndicator error. msg={0}", new object[] { ex.Message });
                    return false;
                }
                finally
                {
                    EvdeLio.ReaderLog.Debug("HardwareDriver SetRearIndicator Exit.", new object[0]);
                }
            }
        }
        #endregion
        /// <summary>
        /// Both are created by field initializers, which run for either constructor, so each
        /// instance gets its own filter and decoder however it was built.
        /// </summary>
        private readonly FASerialKeyFilter _comKeyFilter = new FASerialKeyFilter();
        private readonly FASerialKeyDecoder _serialKeyDecoder = new FASerialKeyDecoder();
    }
}
