/*
 * Drives the kiosk's peripherals: the 10-key pad, the face and OCR cameras, two NFC readers, the
 * audio codec, the CPU fan and the PWM unit. Callers put a CommMessage on a queue through
 * setMessage and signal an event. run_HardwareThread wakes on that event, drains the queue, maps
 * each message ID to a DEF_MEVT event and calls the matching handler from a function table.
 * DevicePowerOn_Proc powers devices one at a time and replies with a bitmask of the ones that came
 * up. DevicePowerOff_Proc powers them down in a fixed order and stops at the first failure.
 * Replies go through sendMsg4HardwareThreadAPI to a second queue read by the API thread. The power
 * flags and the volatile mThreadFunctionInProgress flag are state shared with the rest of the
 * class.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Text;
using System.Threading;
using System.Management;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Ink;
using Susi4.APIs;
using System.Security.Cryptography;
using EvdeLio;
using LibSPMonitor;
using System.Diagnostics;


namespace HardwareDriver
{
    /// <summary>
    /// 顔認証サンプル用デバイス制御ドライバー。
    /// 以下の様なUSBデバイスを想定している。
    /// １．顔認証用LED　（説明：USB-GPIO→セレクタ用ＩＣ→ＬＥＤ）ＧＰＩＯ　１ＢＩＴ分を想定。
    /// ２．顔認証カメラ　（説明：USB-カメラ→USB-ハブ→認証カメラ）１ＣＨ分を想定。
    /// ３．OCRカメラ　（説明：USB-カメラ→USB-ハブ→OCRカメラ）１ＣＨ分を想定。
    /// ４．顔認証ＬＥＤ
    /// ５．10キー
    /// ６．CPUファン
    /// ７．充電／予約ボタン
    /// ８．WDT
    /// </summary>
    public partial class HardwareDriver
    {
        #region #0 定義
        #region 定数
        // 電源オフ前処理
        private const Int32 hw_BeforeOff_False = 0;     // 前処理不要
        private const Int32 hw_BeforeOff_True = 1;      // 前処理必要

        // 電源オン/オフ制御
        private const Int32 hw_PowerOn = 1;        // 電源オン
        private const Int32 hw_PowerOff = 0;       // 電源オフ

        // NFCリーダー名称末尾
        private const String NFCNameEnd_NFC1 = "1";          // NFC1
        /// <summary>
        /// Appended to an NFC reader name, or passed to NFCWavesSetting and GetNFCReaderAttributes
        /// to pick a reader; NFC2 uses the suffix "0", not "2".
        /// </summary>
        private const String NFCNameEnd_NFC2 = "0";            // NFC2

        /// <summary>
        /// Passed as the last argument of NFCWavesSetting in DevicePowerOn_Proc to stop the NFC2
        /// reader's radio field right after it powers on.
        /// </summary>
        private const Int32 NFCTrgCmd_Stop = 0;     // NFC送信停止
        private const Int32 NFCTrgCmd_Resume = 1;  // NFC送信開始
        #endregion

        /// <summary>
        /// 基板種別：ES1
        /// </summary>
        public const string BordType_ES1 = "ES1";

        // 10キーUSB接続状態初期化フラグ
        private bool tenkeyConnectStat = false;

        /// <summary>
        /// 10キーUSB接続有無フラグ
        /// </summary>
        public bool TenkeyConnected
        {
            // Read-only outside the class; DevicePowerOn_Proc sets it from whether the 10-key was
            // found by device ID.
            get { return tenkeyConnectStat; }
        }

        // 10キー電源状態初期化フラグ
        private bool tenkeyPwOn = false;
        // 顔カメラ電源状態初期化フラグ
        private bool faceCamOn = false;
        // OCRカメラ電源状態初期化フラグ
        private bool ocrCamOn = false;
        // NFCスマホ電源状態初期化フラグ
        private bool nfc2PhoneOn = false;
        // NFCカード電源状態初期化フラグ
        private bool nfc1CardOn = false;
        // オーディオ電源状態初期化フラグ
        private bool audioOn = false;
        // CPUファン状態初期化フラグ
        private bool cpufanstat = false;
        // Susiファン制御フラグ
        private Susi4.APIs.SusiFan.SusiFanControl FanConfig;
        // コマンド（OCNFC停波）
        private const string CMD_NFCStopWaves = "FFC20000028100";
        // コマンド（OCNFC電波開始）
        private const string CMD_NFCReStartWaves = "FFC20000028200";

        // SCARD_CTL_CODE(3500)のコード
        private const uint SCARD_CTL_CODE_3500 = 0x003136B0;

        #region #6 描画制御 の宣言
        /// <summary>
        /// 画面描画ウィンドウ
        /// </summary>
        private Window DrawingTargetWindow;

        /// <summary>
        /// LibSPMonitor.FormCaptureToSPMonitorLib型 libSPMonitorフィールド
        /// </summary>
        private FormCaptureToSPMonitorLib libSPMonitor = null;

        private FormCaptureToSPMonitorLib.LogMsgCallback logMsgCallback = null;

        #endregion
        #endregion

        #region #1 初期化制御

        // Susii2C通信おまじない
        private const string hw_DummyDeviceInstancePath = "DummyDeviceInstancePath";

        // Susii2CID文字列定義
        private const string hw_SUSII2C_ID_EXT = "EXT";

        // NFCの識別フラグ
        /// <summary>
        /// OC
        /// </summary>
        private const int NFC_OC = 0;
        /// <summary>
        /// Not OC
        /// </summary>
        private const int NFC_NotOC = 1;

        // GPIOのリセット成否
        private bool GPIO_Reset_CheckRes;

        /// <summary>
        /// マルチスレッド対応
        /// クラス内から宣言
        /// </summary>
        private volatile int mLastDeviceValidCheckResult = (int)ProtoTypeEnum.DeviceValidCheck_Result.USB_IN;

        /// <summary>
        /// デバイス死活チェックタイマー初期化状態を示すオブジェクト。
        /// 再起動直後のデバイス死活監視タイマーの処理でタイマーが初期化中かどうかを判定
        /// 初期化完了時に初期化状態を設定する</summary>
        private volatile bool mDeviceValidCheckInitialized = false;

        /// <summary>デバイス死活チェックタイマー用のタイマーオブジェクト。
        /// </summary>
        private System.Threading.Timer mDeviceValidCheckTimer = null;

        /// <summary>デバイス死活チェックタイマーの動作中フラグ。
        /// </summary>
        private bool mDeviceValidCheckTimerRunning = false;

        /// <summary>デバイス死活チェックの状態を管理するオブジェクト
        /// 監視中の処理をタイマー処理でチェック</summary>
        private volatile bool mThreadFunctionInProgress = false;

        // 死活チェック結果の各フラグ
        private const int VALID_CHECK_LCD_SUCCESS = 0x1;
        /// <summary>
        /// Each flag is a distinct power of two so results can be ORed together; the seven flags
        /// span bits 0x1 to 0x40, which gives 127 when all are set.
        /// </summary>
        private const int VALID_CHECK_FACECAM_SUCCESS = 0x2;
        private const int VALID_CHECK_OCRCAM_SUCCESS = 0x4;
        private const int VALID_CHECK_NFC1_SUCCESS = 0x8;
        private const int VALID_CHECK_NFC2_SUCCESS = 0x10;
        private const int VALID_CHECK_AUDIO_SUCCESS = 0x20;
        /// <summary>
        /// DevicePowerOn_Proc also uses this 0x40 value as the bit for a passing CPU fan check in
        /// its reply.
        /// </summary>
        private const int VALID_CHECK_TENKEY_SUCCESS = 0x40;

        // 死活チェック結果ビット群
        private int deviceValidCheckSuccess = 0;


        // ドライバー層で使用するカード属性番号を宣言

        /// <summary>SCARD_ATTR_VENDOR_IFD_SERIAL_NO
        /// </summary>
        private const uint SCARD_ATTR_VENDOR_IFD_SERIAL_NO = (uint)0x00010103;
        /// <summary>SCARD_ATTR_DEVICE_FRIENDLY_NAME_A
        /// </summary>
        private const uint SCARD_ATTR_DEVICE_FRIENDLY_NAME_A = (uint)0x7FFF0003;
        #endregion

        #region #0 メンバ変数
        // HardwareDriverのスレッド
        private System.Threading.Thread mThisHardwareThread;
        // HardwareDriverのAPIスレッド
        private System.Threading.Thread mThisHardwareThreadAPI;

        // NFCカード状態
        private int mNfcCardStatus;
        // NFCスマホ状態
        private int mNfcPhoneStatus;

        // デバイスチェック最大リトライ回数
        private int hw_DeviceCheckMaxRetryCount;
        // デバイスチェック待機時間
        private int hw_DeviceCheckWaitTime;

        // デバイス名称
        private string hw_DeviceName10Key;
        /// <summary>
        /// Device names are the search keys for DeviceSearchType.ByName during power-on and for
        /// DevicePowerOff_ProcBody; the NFC names get a suffix before use.
        /// </summary>
        private string hw_DeviceNameFaceCamera;
        private string hw_DeviceNameOcrCamera;
        private string hw_DeviceNameNfc1;
        private string hw_DeviceNameNfc2;
        private string hw_DeviceNameAudioCodec;

        // 受信待機時間
        private int hw_ReceiveWaitTime;
        // 処理間の待機時間
        private int hw_ProcessWaitTime;

        // LCDデバイス名称
        private string hw_DeviceNameLCD;

        // 電源オフ前処理の要否
        private int hw_BeforeOff_10Key;
        /// <summary>
        /// One int per device, paired with the hw_BeforeOff_False and hw_BeforeOff_True constants
        /// above.
        /// </summary>
        private int hw_BeforeOff_FaceCamera;
        private int hw_BeforeOff_OcrCamera;
        private int hw_BeforeOff_Nfc1;
        private int hw_BeforeOff_Nfc2;
        private int hw_BeforeOff_AudioCodec;

        // 電源オン後の待機時間
        private int hw_PowerOnWaitTime_10Key;
        /// <summary>
        /// Per-device wait passed to the power-on helpers; DevicePowerOn_Proc also sleeps
        /// hw_PowerOnWaitTime_Nfc2 once before it calls the NFC2 power-on helper.
        /// </summary>
        private int hw_PowerOnWaitTime_FaceCamera;
        private int hw_PowerOnWaitTime_OcrCamera;
        private int hw_PowerOnWaitTime_Nfc1;
        private int hw_PowerOnWaitTime_Nfc2;
        private int hw_PowerOnWaitTime_AudioCodec;

        // 電源制御チャンネル番号
        private uint hw_ChannelNo_Audio;
        /// <summary>
        /// Power channel numbers passed to VbusOff and to the power-on and power-off helpers; each
        /// device has its own channel.
        /// </summary>
        private uint hw_ChannelNo_OcrCam;
        private uint hw_ChannelNo_FaceCam;
        private uint hw_ChannelNo_Nfc1Card;
        private uint hw_ChannelNo_Nfc2Phone;
        private uint hw_ChannelNo_10Key;

        // PWM生成コマンド
        private string hw_PWMGenCommand_NLED_B;
        private string hw_PWMGenCommand_NLED_R;
        private string hw_PWMGenCommand_NLED_G;
        private string hw_PWMGenCommand_BLED_B;
        private string hw_PWMGenCommand_BLED_R;
        private string hw_PWMGenCommand_BLED_G;
        private string hw_PWMGenCommand_OcrLED;

        // 基板種別
        private string hw_BoardType;
        // Susii2CID
        private string hw_Susi_i2c_Id;

        // デバイス認識確認の待機時間
        private int hw_DeviceCheckWaitTime_10Key;
        /// <summary>
        /// Passed as the wait argument to the power-on helpers while they look for the device after
        /// switching it on.
        /// </summary>
        private int hw_DeviceCheckWaitTime_FaceCamera;
        private int hw_DeviceCheckWaitTime_OcrCamera;
        private int hw_DeviceCheckWaitTime_Nfc1;
        private int hw_DeviceCheckWaitTime_Nfc2;
        private int hw_DeviceCheckWaitTime_AudioCodec;

        // ファン回転数
        private uint hw_FanSpeed_high;
        private uint hw_FanSpeed_low;

        // メッセージ送信結果
        private const int hw_SendMsgStatOk = 0;
        private const int hw_SendMsgErr_MsgNull = 1;
        private const int hw_SendMsgErr_NotActive = 2;
        private const int hw_SendMsgErr_ThreadStop = 3;

        // CPUファンチェック設定
        private int hw_Fan_FaultPwm;
        private int hw_Fan_FaultRotation;
        private int hw_Fancheck_Pwm1;
        private int hw_Fancheck_Interval;
        private int hw_Fancheck_Maxtime;
        private int hw_FancheckMaxRetryCount;
        private int hw_FancheckWaittime;

        // 電源オン前の待機時間
        private int hw_PowerOnWaitTime_BeforeOn;

        // 10キーのデバイスID
        private string hw_DeviceID_10Key;

        // OCNFC電源初期化リトライ回数
        private int hw_OCNfc_PowerInit_MaxRetryCount;
        /// <summary>
        /// The remaining counts are kept separately for each NFC reader and share one maximum,
        /// hw_OCNfc_PowerInit_MaxRetryCount.
        /// </summary>
        private int m_hw_OCNfc1_PowerInit_RemainRetryCount;
        private int m_hw_OCNfc2_PowerInit_RemainRetryCount;
        #endregion

        #region #see ファームインターフェース仕様書Rev.0.35（1）.xlsx
        #region coreからドライバー呼出し時の返却値定義
        /// <summary>合否判定結果OK(コア層で使用)
        /// </summary>
        public const int DEF_HW_DEVICE_PROC_RESULT_OK = 0;
        /// <summary>合否判定結果NG(コア層で使用)
        /// </summary>
        public const int DEF_HW_DEVICE_PROC_RESULT_NG = -1;
        #endregion
        #region メッセージIDのデバイス種別定義と合否判定(コア層で使用)
        /// <summary>１０キー
        /// </summary>
        public const int DEF_HW_DEVICE_10KEY = 0x1;
        /// <summary>顔カメラ
        /// </summary>
        public const int DEF_HW_DEVICE_FACECAMERA = 0x2;
        /// <summary>OCRカメラ
        /// </summary>
        public const int DEF_HW_DEVICE_OCRCAMERA = 0x3;
        /// <summary>NFC2 スマホ
        /// </summary>
        public const int DEF_HW_DEVICE_NFC2_PHONE = 0x4;
        /// <summary>NFC1 カード
        /// </summary>
        public const int DEF_HW_DEVICE_NFC1_CARD = 0x5;
        /// <summary>オーディオコーデック
        /// </summary>
        public const int DEF_HW_DEVICE_AUDIOCODEC = 0x6;
        /// <summary>CPUファン
        /// </summary>
        public const int DEF_HW_DEVICE_CPUFAN = 0x7;
        #endregion
        #region lcd輝度定義(コア層で使用)
        /// <summary>輝度：Max　100%
        /// </summary>
        public const int DEF_HW_BRIGHTNESS_MAX = 100;
        /// <summary>輝度：High　75%(大)
        /// </summary>
        public const int DEF_HW_BRIGHTNESS_HIGH = 75;
        /// <summary>輝度：Medium　50%(中)
        /// </summary>
        public const int DEF_HW_BRIGHTNESS_MEDIUM = 50;
        /// <summary>輝度：Low　0%(小)
        /// </summary>
        public const int DEF_HW_BRIGHTNESS_LOW = 0;
        #endregion
        #region NFC送受信設定定義
        #region NFC送受信変更種別(コア層で使用)
        /// <summary>NFC初期設定
        /// </summary>
        public const int DEF_NFC_CHANGETYPE_INIT = 0x0;
        /// <summary>NFC送受信再開
        /// </summary>
        public const int DEF_NFC_CHANGETYPE_RESUME = 0x1;
        /// <summary>NFC送受信停止
        /// </summary>
        public const int DEF_NFC_CHANGETYPE_STOP = 0x2;
        #endregion
        #region NFC種別(コア層で使用)
        /// <summary>NFC インダクタ（カード）種別コード</summary>
        public const int DEF_NFCTYPE_CARD = 0x1;
        /// <summary>NFC インダクタ（スマホ）種別コード</summary>
        public const int DEF_NFCTYPE_PHONE = 0x2;
        #endregion
        #endregion
        /// <summary>ライト消灯 LED G/B
        /// </summary>
        public const int DEF_HW_LIGHTS_OUT = 0x0;

        #endregion

        #region 呼び出し
        #region #Main部のハードウエアドライバIF定義 
        // ハードウエアドライバ
        // HardwareDriver
        private IComPortController _comPortController;
        #endregion
        #region 【WindowsAPI】■ICカードアクセス用 Pinvoke.SCardスレッド
        /// <summary>
        /// With no CharSet given, DllImport uses ANSI and binds to the A exports of winscard. The
        /// byte[] buffer receives the reader names as ANSI text, each ending in a null, with one
        /// more null after the last name.
        /// </summary>
        [DllImport("winscard.dll")]
        private static extern int SCardListReaders(IntPtr hContext, string mszGroups, byte[] mszReaders, ref uint pcchReaders);

        /// <summary>
        /// The instance ID is written into the StringBuilder; pcchDeviceInstanceId carries the
        /// buffer size in and the length used out.
        /// </summary>
        [DllImport("winscard.dll")]
        private static extern int SCardGetReaderDeviceInstanceId(IntPtr hContext, string szReaderName, StringBuilder szDeviceInstanceId, ref uint pcchDeviceInstanceId);

        /// <summary>
        /// A handle returned in phCard must later be given back with SCardDisconnect;
        /// pdwActiveProtocol reports which protocol was agreed.
        /// </summary>
        [DllImport("winscard.dll")]
        private static extern int SCardConnect(IntPtr hContext, string szReader, uint dwShareMode, uint dwPreferredProtocols, out IntPtr phCard, out uint pdwActiveProtocol);

        /// <summary>
        /// A context from SCardEstablishContext is required by SCardListReaders and SCardConnect,
        /// and must be freed with SCardReleaseContext.
        /// </summary>
        [DllImport("winscard.dll")]
        private static extern int SCardEstablishContext(uint dwScope, IntPtr pvReserved1, IntPtr pvReserved2, out IntPtr phContext);

        /// <summary>
        /// Winscard returns its error code directly (0 on success), so the Win32 last error is not
        /// captured.
        /// </summary>
        [DllImport("winscard.dll", SetLastError = false)]  // エラー情報
        private static extern int SCardReleaseContext(IntPtr hContext);

        /// <summary>
        /// SCARD_CTL_CODE_3500 is built the usual way: (0x31 &lt;&lt; 16) | (3500 &lt;&lt; 2) =
        /// 0x310000 + 0x36B0 = 0x003136B0. The reply is copied into pbRecvBuffer, and
        /// lpBytesReturned holds how many bytes were written.
        /// </summary>
        [DllImport("winscard.dll", SetLastError = false)]  // エラー情報
        private static extern int SCardControl(IntPtr hCard, uint dwControlCode, byte[] pbSendBuffer, uint cbSendLength, byte[] pbRecvBuffer, uint cbRecvLength, out uint lpBytesReturned);
        #endregion

        #region #SCardスレッド
        /// <summary>
        /// dwDisposition tells the reader what to do with the card when the handle is closed.
        /// </summary>
        [DllImport("winscard.dll")]
        private static extern int SCardDisconnect(IntPtr hCard, uint dwDisposition);

        /// <summary>
        /// pcbAttrLen passes the buffer size in and returns the attribute length; the SCARD_ATTR_*
        /// constants above are the IDs used.
        /// </summary>
        [DllImport("winscard.dll")]
        private static extern int SCardGetAttrib(IntPtr hCard, uint dwAttrId, byte[] pbAttr, ref uint pcbAttrLen);
        #endregion
        #endregion

        #region #3 HardwareDriver Susiスレッド
        /// <summary>子のスレッドに命令メッセージを送信
        /// </summary>
        public void setMessage(CommMessage msg)
        {
            // The message is queued before the event is set, so the woken thread always finds it.
            // Unlike sendMsg4HardwareThreadAPI, this does not check whether the thread is still
            // running.
            mThisHardwareThreadRcvQueue.Enqueue(msg);
            // If Set fails, only a log entry is written. The message stays queued and is handled
            // the next time the event is signalled.
            if (mThisHardwareThreadEvent.Set() == false)
            {
                ReaderLog.Error("Not set Message for HardwareDriver. Message ID = {0}", msg.head.messageID);
            }
        }

        /// <summary>APIのスレッドからSusiスレッドに指令を送信
        /// </summary>
        internal void sendMsg4HardwareThreadAPI(CommMessage msg)
        {
            // A null message is rejected with a warning and nothing is queued.
            if(msg == null)
            {
                ReaderLog.Warn("Not Found Send Message.");
                return;
            }
            // A null queue or event means the API thread's objects do not exist yet, so the reply
            // is dropped.
            if (mThisHardwareThreadAPIRcvQueue == null || mThisHardwareThreadAPIEvent == null)
            {
                ReaderLog.Warn("Thread Not Active.");
                return;
            }
            if (mThisHardwareThreadAPIStatus == false)  // スレッド終了依頼後は、キュー登録、イベント登録は行わない
            {
                return;
            }
            // Enqueue comes before Set, so the API thread sees the message as soon as it wakes.
            mThisHardwareThreadAPIRcvQueue.Enqueue(msg);
            mThisHardwareThreadAPIEvent.Set();
            // The ID goes to the Debug log and the full body only to the Trace log, so bodies show
            // up only at the most detailed log level.
            ReaderLog.Debug("Send Message for Main. Message ID = {0}", msg.head.messageID);
            ReaderLog.Trace(" Message body = {0}", msg.msgBody);
        }
        #region FaceDiveiceDriver HardwareDriver用Susi4のスレッド)
        /// <summary>HardwareDriver用のスレッドの本体  thread main
        /// </summary>
        public void run_HardwareThread()
        {
            // A one-row table of 19 handlers, indexed as Matrix[0, (int)mEvt]. The column order
            // must match the numbers of DEF_MEVT E00 to E18, the same order as the switch below,
            // or messages reach the wrong handler.
            MatrixFunctions[,] Matrix = {
                            {DevicePowerOn_Proc,        DevicePowerOff_Proc,    DevicePowerInit_Proc,	WDTReset_Proc,					SetScreenBrightness_Proc,       SetRearIndicator_Proc,  SetNFCStatus_Proc,              NFCSetting_Proc,                LightSwitch_Proc,				InitDraw_Proc,			StartDraw_Proc,	StopDraw_Proc,		ResumeDraw_Proc,		ExitDraw_Proc,		DeviceValidCheck_Proc,	SetNFCIndicator_Proc,           HardwareThreadEnd_Proc, Init_GPIO_PWM_Proc, BLEDSwitchControl_Proc  },
                        };

            // The try wraps the whole loop, so an exception from any handler ends the thread; the
            // finally block then logs the exit.
            try
            {
                // The loop runs until mThreadStatus is false; that flag is also checked between
                // queued messages.
                while (mThisHardwareThreadStatus)  //スレッドはキューイングされるメッセージを処理するための待機状態である
                {
                    // The wait times out after 1000 ms, so a stop request is noticed within about
                    // a second even when no messages arrive.
                    if (mThisHardwareThreadEvent.WaitOne(1000))
                    {
                        // All queued messages are drained on each wake, because one Set can cover
                        // several Enqueue calls made before the thread woke.
                        while (mThisHardwareThreadRcvQueue.Count() != 0 && mThisHardwareThreadStatus)
                        {
                            CommMessage rcvmsg;
                            // A failed dequeue ends this drain pass and goes back to waiting on
                            // the event.
                            if (mThisHardwareThreadRcvQueue.TryDequeue(out rcvmsg) == false)
                            {
                                ReaderLog.Warn("Not exist rcvmsg");
                                break;
                            }
                            ReaderLog.Debug("HardwareThread 受信メッセージID=" + rcvmsg.head.messageID.ToString());

                            DEF_MEVT mEvt;
                            // Every supported request ID maps to exactly one DEF_MEVT; that event
                            // then picks the table column.
                            switch (rcvmsg.head.messageID)
                            {
                                case CommMessage.DEF_MSGID_DEVICE_POWER_ON_REQ:
                                    mEvt = DEF_MEVT.E00_DEVICE_POWERON;
                                    break;
                                case CommMessage.DEF_MSGID_DEVICE_POWER_OFF_REQ:
                                    mEvt = DEF_MEVT.E01_DEVICE_POWEROFF;
                                    break;
                                case CommMessage.DEF_MSGID_DEVICE_POWER_INIT_REQ:
                                    mEvt = DEF_MEVT.E02_DEVICE_POWERINIT;
                                    break;
                                case CommMessage.DEF_MSGID_WDT_RESET_REQ:
                                    mEvt = DEF_MEVT.E03_WDT_RESET;
                                    break;
                                case CommMessage.DEF_MSGID_SET_SCREEN_BRIGHTNESS_REQ:
                                    mEvt = DEF_MEVT.E04_SET_SCREEN_BRIGHTNESS;
                                    break;
                                case CommMessage.DEF_MSGID_SET_REAR_INDICATOR_REQ:
                                    mEvt = DEF_MEVT.E05_SET_REAR_INDICATOR;
                                    break;
                                case CommMessage.DEF_MSGID_SET_NFC_STATUS_REQ:
                                    mEvt = DEF_MEVT.E06_SET_NFC_STATUS;
                                    break;
                                case CommMessage.DEF_MSGID_NFC_SETTING_REQ:
                                    mEvt = DEF_MEVT.E07_NFC_SETTING;
                                    break;
                                case CommMessage.DEF_MSGID_LIGHT_SWITCH_REQ:
                                    mEvt = DEF_MEVT.E08_LIGHTSWITCH;
                                    break;
                                case CommMessage.DEF_MSGID_INIT_DRAW_REQ:
                                    mEvt = DEF_MEVT.E09_INIT_DRAW;
                                    break;
                                case CommMessage.DEF_MSGID_START_DRAW_REQ:
                                    mEvt = DEF_MEVT.E10_START_DRAW;
                                    break;
                                case CommMessage.DEF_MSGID_STOP_DRAW_REQ:
                                    mEvt = DEF_MEVT.E11_STOP_DRAW;
                                    break;
                                case CommMessage.DEF_MSGID_RESUME_DRAW_REQ:
                                    mEvt = DEF_MEVT.E12_RESUME_DRAW;
                                    break;
                                case CommMessage.DEF_MSGID_EXIT_DRAW_REQ:
                                    mEvt = DEF_MEVT.E13_EXIT_DRAW;
                                    break;
                                case CommMessage.DEF_MSGID_DEVICE_VALID_CHECK_REQ:
                                    mEvt = DEF_MEVT.E14_DEVICE_VALIDCHECK;
                                    break;
                                case CommMessage.DEF_MSGID_SET_NFC_INDICATOR_REQ:
                                    mEvt = DEF_MEVT.E15_SET_NFC_INDICATOR;
                                    break;
                                case CommMessage.DEF_MSGID_HARDWARE_THREAD_END_REQ:
                                    mEvt = DEF_MEVT.E16_HARDWARE_THREAD_END;
                                    break;
                                case CommMessage.DEF_MSGID_INIT_GPIO_PWM_REQ:
                                    mEvt = DEF_MEVT.E17_INIT_GPIO_PWM;
                                    break;
                                case CommMessage.DEF_MSGID_BLED_SWITCH_CONTROL_REQ:
                                    mEvt = DEF_MEVT.E18_BLED_SWITCH_CONTROL;
                                    break;
                                default:
                                    ReaderLog.Warn("Invalid messageID={0}", rcvmsg.head.messageID);
                                    // continue applies to the drain loop, so an unknown ID is
                                    // logged and skipped and the next queued message is handled.
                                    continue;
                            }
                            // Only WDT resets and validity checks are left out of the Info log;
                            // every other event is logged with its name and number.
                            switch (mEvt)
                            {
                                case DEF_MEVT.E03_WDT_RESET:
                                    // WDTリセットと死活チェックは頻繁に来てノイジーになるので、ここではログ出力しない
                                    break;
                                case DEF_MEVT.E14_DEVICE_VALIDCHECK:
                                    break;
                                default:
                                    ReaderLog.Info("受信メッセージID = {0}, evt={1}({1:d})", rcvmsg.head.messageID, mEvt);
                                    break;
                            }
                            // HardwareDriverのスレッドがEnqueueされたメッセージを処理している状態
                            // デバイス死活チェックのタイマーは処理の途中で割り込まないように
                            // 関数内でファンクション実行中にする
                            mThreadFunctionInProgress = true;
                            // メッセージキューの処理 スレッド内で行う
                            int funcRes = Matrix[0, (int)mEvt].Invoke(in mEvt, in rcvmsg);
                            // Cleared only after the handler returns. DevicePowerOn_Proc sleeps
                            // between devices, so the flag can stay set for a long time.
                            mThreadFunctionInProgress = false;
                            // The handlers here always return Function_Result.OK cast to int, so
                            // this warning fires only for handlers that return a negative value.
                            // Nothing is retried.
                            if (funcRes < 0)
                            {
                                ReaderLog.Warn("Matrix Anomaly");
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ReaderLog.Fatal("HardwareThread error. msg={0}", e.Message);
            }
            finally
            {
                ReaderLog.Debug("HardwareThread Exit.");
            }
        }
        #region 0 RCVQ にメッセージがEnqueueされたときのイベントを受け取る処理（matrix呼び出し）
        #region 0-0 device poweron 電源供給を入れる+WDT監視のメモのみ、WDTは行わない
        /// <summary>matrix呼び出し
        /// </summary>
        internal int DevicePowerOn_Proc(in DEF_MEVT evt, in CommMessage msg)
        {
            // The reply objects are created before the try block, so the catch block can still
            // send a reply.
            CommMessage sendMsg = new CommMessage();
            msgDevicePowerOnMsgRes sendBody = new msgDevicePowerOnMsgRes();
            try
            {
                // 戻り値フラグ（レスポンスメッセージが多いため、フラグ使用）
                int temp_10key = 0;
                // Each temp_* holds one bit of the reply, or 0 on failure; all of them are ORed
                // into resultCode at the end.
                int temp_FaceCam = 0;
                int temp_OcrCam = 0;
                int temp_Nfc2 = 0;
                int temp_Nfc1 = 0;
                int temp_Audio = 0;
                int temp_FanCheck = 0;
                int temp_PwmUnit = 0;

                ReaderLog.Info("HardwareThread DevicePowerOn_Proc FirstPowerOff 呼出し");
                // Runs before any device is switched on, followed by an optional settle wait.
                FirstPowerOff();

                // The check skips the sleep when the wait is 0 or negative; Thread.Sleep throws
                // for negative values other than -1.
                if (hw_PowerOnWaitTime_BeforeOn > 0)
                {
                    ReaderLog.Debug("HardwareThread DevicePowerOn_Proc FirstPowerOff 後の待機時間 {0}ms", hw_PowerOnWaitTime_BeforeOn);
                    System.Threading.Thread.Sleep(hw_PowerOnWaitTime_BeforeOn);
                }

                ReaderLog.Info("HardwareThread DevicePowerOn_Proc 開始");

                #region 10キー
                // One DeviceManager instance is reused for every device search in this pass.
                DeviceManager dm = new DeviceManager();
                // POSキーボード
                if (DevicePowerOn_ProcBody_Devices(dm, hw_ChannelNo_10Key, hw_DeviceID_10Key, hw_PowerOnWaitTime_10Key, hw_DeviceCheckWaitTime_10Key, DeviceSearchType.ByDeviceId) == false)
                {
                    ReaderLog.Warn("DevicePowerOn_Proc 10キー未接続です。");
                    tenkeyConnectStat = false;
                    tenkeyPwOn = false;
                    // 63 is 0x3F, the flags from LCD (0x1) through AUDIO (0x20); 127 is 0x7F,
                    // which also includes TENKEY (0x40). This records whether the 10-key is
                    // counted in later validity checks.
                    deviceValidCheckSuccess = 63; // 6bit分
                }
                else
                {
                    tenkeyConnectStat = true;
                    tenkeyPwOn = true;
                    // This bit has the value 1, the same as VALID_CHECK_LCD_SUCCESS.
                    temp_10key = 1;
                    deviceValidCheckSuccess = 127; // 7bit分
                }
                #endregion
                // A fixed gap between devices; a value of -1 would block the thread forever, since
                // Thread.Sleep treats -1 as infinite.
                Thread.Sleep(hw_ProcessWaitTime);
                #region 顔カメラ
                // 顔カメラの電源オン
                faceCamOn = DevicePowerOn_ProcBody_Devices(dm, hw_ChannelNo_FaceCam, hw_DeviceNameFaceCamera, hw_PowerOnWaitTime_FaceCamera, hw_DeviceCheckWaitTime_FaceCamera, DeviceSearchType.ByName);
                // A failure is logged as Fatal but does not stop the sequence; the camera's bit
                // simply stays 0.
                if (!faceCamOn)
                {
                    ReaderLog.Fatal("DevicePowerOn_Proc 顔カメラの電源オンができませんでした。");
                }
                else
                {
                    temp_FaceCam = VALID_CHECK_FACECAM_SUCCESS;
                }
                #endregion
                Thread.Sleep(hw_ProcessWaitTime);
                #region OCRカメラ
                // OCRカメラの電源オン
                ocrCamOn = DevicePowerOn_ProcBody_Devices(dm, hw_ChannelNo_OcrCam, hw_DeviceNameOcrCamera, hw_PowerOnWaitTime_OcrCamera, hw_DeviceCheckWaitTime_OcrCamera, DeviceSearchType.ByName);
                if (!ocrCamOn)
                {
                    ReaderLog.Fatal("DevicePowerOn_Proc OCRカメラの電源オンができませんでした。");
                }
                else
                {
                    temp_OcrCam = VALID_CHECK_OCRCAM_SUCCESS;
                }
                #endregion
                Thread.Sleep(hw_ProcessWaitTime);
                #region NFC2
                // VBUSをいったん切る（NFC2 スマホ）
                ReaderLog.Info("DevicePowerOn_Proc NFC2スマホ 電源オフ");
                // Both NFC power lines are switched off before NFC2 comes up, so NFC1 stays off
                // while NFC2 is powered and found.
                VbusOff(hw_ChannelNo_Nfc2Phone);
                ReaderLog.Info("DevicePowerOn_Proc NFC1カード 電源オフ");
                VbusOff(hw_ChannelNo_Nfc1Card);

                // NFC2 スマホ
                System.Threading.Thread.Sleep(hw_PowerOnWaitTime_Nfc2);
                // NFC2 is searched as name + " 2" and gets an empty string where NFC1 later
                // receives NFC2's instance path.
                nfc2PhoneOn = DevicePowerOn_ProcBody_NFC(dm, hw_ChannelNo_Nfc2Phone, hw_DeviceNameNfc2 + " 2", hw_PowerOnWaitTime_Nfc2, "", hw_DeviceCheckWaitTime_Nfc2);
                if (nfc2PhoneOn)
                {
                    ReaderLog.Info("DevicePowerOn_Proc NFC2スマホ 電波停波");
                    // If stopping the field fails, it is retried up to hw_DeviceCheckMaxRetryCount
                    // more times, with hw_DeviceCheckWaitTime between tries. With a maximum of 3
                    // that is up to 4 attempts. With a maximum of 0 the loop body never runs and
                    // nfc2PhoneOn keeps its power-on value.
                    if (!NFCWavesSetting(hw_ChannelNo_Nfc2Phone, NFCNameEnd_NFC2, NFCTrgCmd_Stop))
                    {
                        int i;
                        for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                        {
                            ReaderLog.Info("DevicePowerOn_Proc NFC2スマホ 電波停波リトライ");
                            if (!NFCWavesSetting(hw_ChannelNo_Nfc2Phone, NFCNameEnd_NFC2, NFCTrgCmd_Stop))
                            {
                                // 電波停波NG
                                nfc2PhoneOn = false;
                            }
                            else
                            {
                                // 電波停波OK
                                nfc2PhoneOn = true;
                                break;
                            }
                            System.Threading.Thread.Sleep(hw_DeviceCheckWaitTime);
                        }
                    }
                }
                if (!nfc2PhoneOn)
                {
                    ReaderLog.Fatal("DevicePowerOn_Proc NFC2 スマホの電源オンもしくは停波ができませんでした。");
                    // The dummy path replaces NFC2's instance path; that path is then passed to
                    // the NFC1 power-on call below.
                    hw_DeviceInstancePath_Nfc2 = hw_DummyDeviceInstancePath;
                }
                else
                {
                    // 8 is the 0x8 bit, the same value as VALID_CHECK_NFC1_SUCCESS; NFC1 uses 16
                    // below.
                    temp_Nfc2 = 8;
                }
                #endregion
                Thread.Sleep(hw_ProcessWaitTime);
                #region NFC1
                // NFC1 カード
                nfc1CardOn = DevicePowerOn_ProcBody_NFC(dm, hw_ChannelNo_Nfc1Card, hw_DeviceNameNfc1 + " 1", hw_PowerOnWaitTime_Nfc1, hw_DeviceInstancePath_Nfc2, hw_DeviceCheckWaitTime_Nfc1);
                if (!nfc1CardOn)
                {
                    ReaderLog.Fatal("DevicePowerOn_Proc NFC1 カードの電源オンができませんでした。");
                }
                else
                {
                    // 16 is the 0x10 bit.
                    temp_Nfc1 = 16;
                }

                // NFC2 カード（OCNFC Susi用ワークへ待避）
                // NFC2 カードがUSBで認識しているかを確認する
                // 上記で取得できているため、取得失敗の場合は起動に失敗している
                // Susii2Cが起動失敗したら、USBにも刺さっていない想定のため、
                // ここで見つからなかった場合は空にする。
                string resultDevIFDString = string.Empty;
                // The reader with suffix "0" is looked up again after both NFC power-ons; an empty
                // string is stored when it is not found.
                if (GetNFCReaderAttributes(NFCNameEnd_NFC2, out resultDevIFDString))
                {
                    hwStart_DeviceIFDInstancePath_Nfc2 = resultDevIFDString;
                }
                else
                {
                    hwStart_DeviceIFDInstancePath_Nfc2 = string.Empty;
                }

                #endregion
                Thread.Sleep(hw_ProcessWaitTime);
                #region オーディオ

                // Audio Codec
                audioOn = DevicePowerOn_ProcBody_Devices(dm, hw_ChannelNo_Audio, hw_DeviceNameAudioCodec, hw_PowerOnWaitTime_AudioCodec, hw_DeviceCheckWaitTime_AudioCodec, DeviceSearchType.ByName);
                if (!audioOn)
                {
                    ReaderLog.Fatal("DevicePowerOn_Proc AudioCodecの電源オンができませんでした。");
                }
                else
                {
                    // 0x20 bit.
                    temp_Audio = VALID_CHECK_AUDIO_SUCCESS;
                }

                #endregion
                Thread.Sleep(hw_ProcessWaitTime);
                #region CPUファン
                // CPUファン
                ReaderLog.Info("DevicePowerOn_Proc CPUファンチェック");
                // A passing fan check sets the 0x40 bit; a failure is not logged here.
                if (CPUFanCheck())
                {
                    temp_FanCheck = VALID_CHECK_TENKEY_SUCCESS;
                }
                #endregion
                Thread.Sleep(hw_ProcessWaitTime);
                #region PWM
                // PWM生成ユニット初期設定
                ReaderLog.Info("DevicePowerOn_Proc PWM初期設定");
                if (!PWMInit())
                {
                    ReaderLog.Fatal("DevicePowerOn_Proc GPIOまたはPWM初期設定に失敗しました。");
                }
                else
                {
                    // 0x10 * 8 = 128 = 0x80, a bit above all the VALID_CHECK_* flags.
                    temp_PwmUnit = VALID_CHECK_NFC2_SUCCESS * 8;  // 16をシフトして、128
                }
                #endregion
                ReaderLog.Info("DevicePowerOn_Proc デバイス死活監視タイマー起動");
                #region デバイス死活監視開始


                // The timer starts after the whole sequence, even if some devices failed.
                StartDeviceValidCheckTimer();

                #endregion
                // When everything succeeds, 1|2|4|8|16|32|64|128 = 255. If only the two cameras
                // fail, 255 - 2 - 4 = 249.
                int res = temp_10key | temp_FaceCam | temp_OcrCam | temp_Nfc2 | temp_Nfc1 | temp_Audio | temp_FanCheck | temp_PwmUnit;
                sendBody.resultCode = res;
                sendMsg.setMsgBody(sendBody);
                // The reply is dropped without any error if the API thread has already been asked
                // to end.
                sendMsg4HardwareThreadAPI(sendMsg);

                // The return value does not depend on device results; the outcome travels only in
                // resultCode.
                return (int)ProtoTypeEnum.Function_Result.OK;
            }
            catch (Exception e)
            {
                ReaderLog.Fatal("HardwareThread DevicePowerOn_Proc error. msg={0}", e.Message);
                // A reply is still sent when an exception occurs, with resultCode set to
                // Function_Result.OK cast to int instead of a device bitmask.
                sendBody.resultCode = (int)ProtoTypeEnum.Function_Result.OK;
                sendMsg.setMsgBody(sendBody);
                sendMsg4HardwareThreadAPI(sendMsg);
                return (int)ProtoTypeEnum.Function_Result.OK;
            }
            finally
            {
                ReaderLog.Debug("HardwareThread DevicePowerOn_Proc Exit.");
            }
        }

        #endregion
        #region 0-1 device poweroff
        /// <summary>matrix呼び出し
        /// </summary>
        internal int DevicePowerOff_Proc(in DEF_MEVT evt, in CommMessage msg)
        {
            // Uses the same reply pattern as power-on: the objects are made before the try block
            // so every path can send a reply.
            CommMessage sendMsg = new CommMessage();
            msgDevicePowerOffMsgRes sendBody = new msgDevicePowerOffMsgRes();
            try
            {

                ReaderLog.Info("HardwareThread DevicePowerOff_Proc 開始");

                #region デバイス死活監視終了
                // デバイス死活監視タイマー停止
                ReaderLog.Info("HardwareThread DevicePowerOff_Proc デバイス死活監視タイマー停止");
                // The validity-check timer is stopped before any device loses power.
                StopDeviceValidCheckTimer();

                #endregion
                #region ゲイン設定
                //ゲイン設定（最小）
                ReaderLog.Info("HardwareThread DevicePowerOff_Proc ゲイン設定（最小）開始");
                // Passing false asks for the minimum gain before the codec is switched off. A
                // failure is only logged, and the wait after it is skipped.
                if (!AudioAmpGainSettiing(false))
                {
                    ReaderLog.Info("HardwareThread DevicePowerOff_Proc ゲイン設定（最小）失敗");
                }
                else
                {
                    ReaderLog.Info("HardwareThread DevicePowerOff_Proc ゲイン設定（最小）成功");
                    System.Threading.Thread.Sleep(hw_ProcessWaitTime);
                }
                #endregion
                #region オーディオ電源オフ
                // Audio Codec
                ReaderLog.Info("HardwareThread DevicePowerOff_Proc AudioCodec 開始");
                // The order is audio, NFC1, NFC2, OCR camera, then face camera; the 10-key is not
                // switched off here. At the first failure the reply carries that device's
                // DEF_HW_DEVICE_* code and the method returns at once. For example, if NFC2 fails,
                // resultCode is 4, audio and NFC1 are already off, and both cameras keep their
                // state and flags.
                if (!DevicePowerOff_ProcBody(hw_ChannelNo_Audio, hw_DeviceNameAudioCodec))
                {
                    ReaderLog.Info("DevicePowerOff_Proc AudioCodec 電源オフができませんでした。");
                    // 1：10キー, 2：顔カメラ, 3：OCRカメラ, 4：NFCスマホNFC2, 5：NFCカードNFC1, 6：オーディオコーデック
                    sendBody.resultCode = DEF_HW_DEVICE_AUDIOCODEC;
                    sendMsg.setMsgBody(sendBody);
                    sendMsg4HardwareThreadAPI(sendMsg);
                    return (int)ProtoTypeEnum.Function_Result.OK;
                }
                else
                {
                    ReaderLog.Info("HardwareThread DevicePowerOff_Proc AudioCodecオフ成功");
                    audioOn = false;
                    System.Threading.Thread.Sleep(hw_ProcessWaitTime);
                }
                #endregion
                #region NFC1 カード 電源オフ
                // NFCカード
                ReaderLog.Info("HardwareThread DevicePowerOff_Proc NFC1カード 開始");
                // Its on-flag is cleared only after a successful power-off, so the flags still
                // show which devices remain powered.
                if (!DevicePowerOff_ProcBody(hw_ChannelNo_Nfc1Card, hw_DeviceNameNfc1 + NFCNameEnd_NFC1))
                {
                    ReaderLog.Info("DevicePowerOff_Proc NFC1カード 電源オフできませんでした。");
                    // 1：10キー, 2：顔カメラ, 3：OCRカメラ, 4：NFCスマホNFC2, 5：NFC1,6：オーディオコーデック
                    sendBody.resultCode = DEF_HW_DEVICE_NFC1_CARD;
                    sendMsg.setMsgBody(sendBody);
                    sendMsg4HardwareThreadAPI(sendMsg);
                    return (int)ProtoTypeEnum.Function_Result.OK;
                }
                else
                {
                    ReaderLog.Info("HardwareThread DevicePowerOff_Proc NFC1カード オフ成功");
                    nfc1CardOn = false;
                    System.Threading.Thread.Sleep(hw_ProcessWaitTime);
                }
                #endregion
                #region NFC2 スマホ 電源オフ
                // NFCスマホ
                ReaderLog.Info("HardwareThread DevicePowerOff_Proc NFC2スマホ 開始");
                // Searched as hw_DeviceNameNfc2 followed by "0".
                if (!DevicePowerOff_ProcBody(hw_ChannelNo_Nfc2Phone, hw_DeviceNameNfc2 + NFCNameEnd_NFC2))
                {
                    ReaderLog.Info("DevicePowerOff_Proc NFC2スマホ 電源オフできませんでした。");
                    // 1：10キー, 2：顔カメラ, 3：OCRカメラ, 4：NFC NFC2, 6：オーディオコーデック
                    sendBody.resultCode = DEF_HW_DEVICE_NFC2_PHONE;
                    sendMsg.setMsgBody(sendBody);
                    sendMsg4HardwareThreadAPI(sendMsg);
                    return (int)ProtoTypeEnum.Function_Result.OK;
                }
                else
                {
                    ReaderLog.Info("HardwareThread DevicePowerOff_Proc NFC2スマホ オフ成功");
                    nfc2PhoneOn = false;                    
                    System.Threading.Thread.Sleep(hw_ProcessWaitTime);
                }
                #endregion
                #region OCRカメラ 電源オフ
                // OCRカメラ
                ReaderLog.Info("HardwareThread DevicePowerOff_Proc OCRカメラ 開始");
                // If this fails, the reply is DEF_HW_DEVICE_OCRCAMERA (3) and the face camera is
                // left untouched.
                if (!DevicePowerOff_ProcBody(hw_ChannelNo_OcrCam, hw_DeviceNameOcrCamera))
                {
                    ReaderLog.Info("DevicePowerOff_Proc OCRカメラ 電源オフできませんでした。");
                    // 1：10キー, 2：顔カメラ, 3：OCRカメラ,
                    sendBody.resultCode = DEF_HW_DEVICE_OCRCAMERA;
                    sendMsg.setMsgBody(sendBody);
                    sendMsg4HardwareThreadAPI(sendMsg);
                    return (int)ProtoTypeEnum.Function_Result.OK;
                }
                else
                {
                    ReaderLog.Info("HardwareThread DevicePowerOff_Proc OCRカメラ オフ成功");
                    ocrCamOn = false;
                    System.Threading.Thread.Sleep(hw_ProcessWaitTime);
                }

                #endregion
                #region 顔カメラ 電源オフ
                // 顔カメラ
                ReaderLog.Info("HardwareThread DevicePowerOff_Proc 顔カメラ 開始");
                // This is the last device; if it fails, the reply is 2 and every other device in
                // the sequence is already off.
                if (!DevicePowerOff_ProcBody(hw_ChannelNo_FaceCam, hw_DeviceNameFaceCamera))
                {
                    ReaderLog.Info("DevicePowerOff_Proc 顔カメラ 電源オフできませんでした。");
                    // 1：10キー, 2：顔カメラ, 3：OCRカメラ,
                    sendBody.resultCode = DEF_HW_DEVICE_FACECAMERA;
                    sendMsg.setMsgBody(sendBody);
                    sendMsg4HardwareThreadAPI(sendMsg);
                    return (int)ProtoTypeEnum.Function_Result.OK;
                }
                else
                {
                    ReaderLog.Info("HardwareThread DevicePowerOff_Proc 顔カメラ オフ成功");
                    faceCamOn = false;
                    System.Threading.Thread.Sleep(hw_ProcessWaitTime);
                }
                #endregion
                #region IC Registerリセット
                // IC Registリセット
                ReaderLog.Info("HardwareThread DevicePowerOff_Proc ICレジスタリセット 開始");
                // The register reset's result is only logged and does not change resultCode.
                if (ICRegisterReset())
                {
                    ReaderLog.Info("HardwareThread DevicePowerOff_Proc ICレジスタリセット 成功");
                }
                else
                {
                    ReaderLog.Info("HardwareThread DevicePowerOff_Proc ICレジスタリセット 失敗");
                }
                #endregion

                ReaderLog.Info("HardwareThread DevicePowerOff_Proc 終了");
                // A full success replies with Function_Result.OK. Failures reply with a
                // DEF_HW_DEVICE_* code of 2 to 6, or with DEF_HW_DEVICE_PROC_RESULT_NG from the
                // catch block.
                sendBody.resultCode = (int)ProtoTypeEnum.Function_Result.OK;
                sendMsg.setMsgBody(sendBody);
                sendMsg4HardwareThreadAPI(sendMsg);
                return (int)ProtoTypeEnum.Function_Result.OK;
            }
            catch (Exception e)
            {
                ReaderLog.Fatal("HardwareThread DevicePowerOff_Proc error. msg={0}", e.Message);
                // -1 marks an exception, as opposed to a named device that failed to power off.
                sendBody.resultCode = DEF_HW_DEVICE_PROC_RESULT_NG;
                sendMsg.setMsgBody(sendBody);
                sendMsg4HardwareThreadAPI(sendMsg);
                return (int)ProtoTypeEnum.Function_Result.OK;
            }
            finally
            {
                ReaderLog.Debug("HardwareThread DevicePowerOff_Proc Exit.");
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion
    }
}
