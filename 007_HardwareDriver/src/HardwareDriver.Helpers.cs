/*
 * Gathers the hardware driver's helpers: the message hand-off to the hardware thread, USB power
 * control of devices by channel, the BLED switch request that waits for the thread's reply, and
 * the 10-key serial port whose bytes become key events. Each power-on helper turns VBUS on,
 * retrying once through the matching *Retry call, optionally sleeps, then polls the device list
 * while rearming the GPIO chip's timer. Power-init turns the channel off first and repeats the on
 * step. API requests go out through sendMsg4HardwareThread, and replies are read from a separate
 * API queue that an event signals.
 */
using System;
using System.Collections.Generic;
using EvdeLio;

namespace HardwareDriver
{
    /// <summary>
    /// デバイス検索の種別（デバイス名／デバイスID(インスタンスパス)）。
    /// </summary>
    internal enum DeviceSearchType
    {
        /// <summary>
        /// ByName checks validity with GetDeviceValid on a device name; ByDeviceId uses
        /// GetDeviceInstancePathValid on an instance path.
        /// </summary>
        ByName,
        ByDeviceId
    }

    /// <summary>
    /// sendMsg4HardwareThreadの戻り値。
    /// </summary>
    internal static class ResultCode
    {
        /// <summary>
        /// Results of sendMsg4HardwareThread are compared against this value; any other value means
        /// the message was not handed over.
        /// </summary>
        public const int SUCCESS = 0;
    }

    /// <summary>
    /// API戻り値とDevicePowerInitの対象デバイス。
    /// </summary>
    internal static class hwDef
    {
        internal enum Return_Def
        {
            HW_RESULT_NG = -1
        }

        /// <summary>DEF_HW_DEVICE_*と同値（4：NFC2スマホ、5：NFC1カード）。</summary>
        internal enum Device_Def
        {
            /// <summary>
            /// Values 1 to 6 match enumDeviceType in HardwareDriverAPI one for one, so a value can
            /// be cast from one enum to the other.
            /// </summary>
            HW_DEVICETYPE_10KEY = 1,
            HW_DEVICETYPE_FACECAMERA = 2,
            HW_DEVICETYPE_OCRCAMERA = 3,
            HW_DEVICETYPE_NFC2 = 4,
            HW_DEVICETYPE_NFC1 = 5,
            HW_DEVICETYPE_SPEAKER = 6
        }
    }

    /// <summary>
    /// Matrix処理の戻り値と死活チェック結果。
    /// </summary>
    internal static class ProtoTypeEnum
    {
        internal enum Function_Result
        {
            OK = 0
        }

        internal enum DeviceValidCheck_Result
        {
            /// <summary>全デバイス接続（LCD～テンキーの7ビット）。初回チェック前の値。</summary>
            USB_IN = 0x7F
        }
    }

    /// <summary>
    /// I2Cコマンド表の文字列変換。
    /// </summary>
    internal static class Common
    {
        /// <summary>
        /// 16進文字列をバイト配列にする。"0x"は省略可、奇数桁は先頭に0を補う（"0x38"→0x38、"A"→0x0A）。
        /// </summary>
        internal static byte[] StringToByteArray(string hex)
        {
            // The prefix check ignores case, so "0X38" parses the same as "0x38"; a null string
            // throws here.
            if (hex.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                hex = hex.Substring(2);
            }
            // Padding goes on the front: "0x1A2" becomes "01A2" and yields {0x01, 0xA2}. An empty
            // string or a bare "0x" yields an empty array.
            if (hex.Length % 2 != 0)
            {
                hex = "0" + hex;
            }
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each two-character pair is parsed in base 16; a non-hex character makes
                // Convert.ToByte throw FormatException.
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }
    }

    public partial class HardwareDriver
    {
        /// <summary>
        /// A single shared instance is created when the type is first used.
        /// </summary>
        private static readonly HardwareDriver _instance = new HardwareDriver();

        // CPUファンのSUSI ID
        private const int hw_FanID = 0x00022000;
        // CPUファンチェック回数（正常値、異常値の2回）
        private const int hw_FancheckCheckCount = 2;
        // I2Cコマンド表の基数（16進）
        private const int hw_PWMGenSpecifiedBase_I2CWriter = 16;
        // デバイス認識待ちの確認間隔（ミリ秒）
        private const int hw_DeviceCheckPollInterval = 100;

        // GPIO拡張チップの入力ポート0（bit 0x08：GPIOチップ稼働中）
        private readonly string[,] GPIO_PWMG_SD_ReadCmd = new string[1, 3] { { "0x42", "0x00", "0x00" } };
        // GPIO拡張チップの入力ポート1（bit 0x08：NFC1、bit 0x02：NFC2 過電流なし）
        private readonly string[,] NFC_OC_ReadCmd = new string[1, 3] { { "0x42", "0x01", "0x00" } };
        // GPIO拡張チップの0x07レジスタ（250ms単位、0xFA=62.5秒でレジスタ消去）の再設定
        private readonly string[,] WDTResetCmd = new string[1, 3] { { "0x42", "0x07", "0xFA" } };

        /// <summary>
        /// HardwareThreadへメッセージを送信する。
        /// </summary>
        /// <returns>hw_SendMsgStatOk(0)：送信、hw_SendMsgErr_*：未送信</returns>
        internal int sendMsg4HardwareThread(CommMessage msg)
        {
            // Checks run from the message, to the thread objects, to the thread's running flag, so
            // the first failing condition decides which error code comes back.
            if (msg == null)
            {
                ReaderLog.Warn("Not Found Send Message.");
                return hw_SendMsgErr_MsgNull;
            }
            if (mThisHardwareThreadRcvQueue == null || mThisHardwareThreadEvent == null)
            {
                ReaderLog.Warn("Thread Not Active.");
                return hw_SendMsgErr_NotActive;
            }
            if (mThisHardwareThreadStatus == false)
            {
                ReaderLog.Warn("HardwareThread Stopped.");
                return hw_SendMsgErr_ThreadStop;
            }
            // The ok code only means the message was passed to setMessage, not that the thread has
            // processed it.
            setMessage(msg);
            return hw_SendMsgStatOk;
        }

        /// <summary>
        /// WDTリセット：GPIO拡張チップのレジスタ消去タイマーを再設定する。
        /// </summary>
        private bool WDTReset_ProcBody()
        {
            // WaitDevice calls this on every poll, so the chip's register-clear timer keeps being
            // rearmed during long device waits.
            return SusiI2CWriter(WDTResetCmd);
        }

        /// <summary>
        /// 指定チャンネルのVBUSをオンにし、デバイスが認識されるまで待つ。
        /// </summary>
        private bool DevicePowerOn_ProcBody_Devices(DeviceManager dm, uint channel, string device, int powerOnWaitTime, int deviceCheckWaitTime, DeviceSearchType searchType)
        {
            ReaderLog.Info("DevicePowerOn_ProcBody_Devices 電源オン ch={0} device={1}", channel, device);
            // The retry call runs only when the first VbusOn returns false; if both fail, power-on
            // ends before any wait.
            if (!VbusOn(channel) && !VbusOnRetry(channel))
            {
                return false;
            }
            if (powerOnWaitTime > 0)
            {
                System.Threading.Thread.Sleep(powerOnWaitTime);
            }
            // A resultBit of 1 turns CheckDeviceStatus into a yes/no test, where nonzero means the
            // device is present.
            return WaitDevice(dm, deviceCheckWaitTime, () => CheckDeviceStatus(dm, device, 1, searchType) != 0);
        }

        /// <summary>
        /// NFCリーダーのVBUSをオンにし、excludeInstancePath以外の同名リーダーのインスタンスパスを記録する。
        /// </summary>
        private bool DevicePowerOn_ProcBody_NFC(DeviceManager dm, uint channel, string device, int powerOnWaitTime, string excludeInstancePath, int deviceCheckWaitTime)
        {
            ReaderLog.Info("DevicePowerOn_ProcBody_NFC 電源オン ch={0} device={1}", channel, device);
            if (!VbusOn(channel) && !VbusOnRetry(channel))
            {
                return false;
            }
            if (powerOnWaitTime > 0)
            {
                System.Threading.Thread.Sleep(powerOnWaitTime);
            }
            string instancePath = string.Empty;
            // The lambda stores each lookup into instancePath, so after a successful wait it holds
            // the path that passed the check. excludeInstancePath lets a second reader with the
            // same name be told apart from the one passed in.
            if (!WaitDevice(dm, deviceCheckWaitTime, () => !string.IsNullOrEmpty(instancePath = dm.GetDeviceInstancePathValue(device, excludeInstancePath))))
            {
                return false;
            }
            ReaderLog.Info("DevicePowerOn_ProcBody_NFC デバイスインスタンスパス：" + instancePath);
            // Only the NFC2 phone channel writes hw_DeviceInstancePath_Nfc2; any other channel
            // number is recorded as NFC1.
            if (channel == hw_ChannelNo_Nfc2Phone)
            {
                hw_DeviceInstancePath_Nfc2 = instancePath;
            }
            else
            {
                hw_DeviceInstancePath_Nfc1 = instancePath;
            }
            return true;
        }

        /// <summary>
        /// デバイス一覧を取り直しながら、found が真になるか待機時間が尽きるまで待つ。
        /// </summary>
        private bool WaitDevice(DeviceManager dm, int deviceCheckWaitTime, Func<bool> found)
        {
            int waited = 0;
            while (true)
            {
                // The timer reset and the device-list refresh run before every check, including
                // the first, so found always sees a fresh list.
                WDTReset_ProcBody();
                dm.GetDeviceManagerList();
                if (found())
                {
                    return true;
                }
                // The limit is tested after a check, so a wait of 0 still checks once. A wait of
                // 250 ms checks at 0, 100, 200 and 300 and sleeps 300 ms in all before returning
                // false.
                if (waited >= deviceCheckWaitTime)
                {
                    return false;
                }
                // GetDeviceStatusと同じ確認間隔
                System.Threading.Thread.Sleep(hw_DeviceCheckPollInterval);
                waited += hw_DeviceCheckPollInterval;
            }
        }

        /// <summary>
        /// 指定チャンネルのVBUSをオフにする。
        /// </summary>
        private bool DevicePowerOff_ProcBody(uint channel, string device)
        {
            ReaderLog.Info("DevicePowerOff_ProcBody 電源オフ ch={0} device={1}", channel, device);
            // VbusOffRetry runs only when VbusOff fails; the result is true if either call
            // succeeds.
            return VbusOff(channel) || VbusOffRetry(channel);
        }

        /// <summary>
        /// デバイスの電源を再投入し、認識されるまで待つ。beforeOffは電源オフ前のウェイト時間(ミリ秒、
        /// Configure.DEF_HW_BEFORE_OFF_*)。
        /// </summary>
        private bool DevicePowerInit_Devices(uint channel, int powerOnWaitTime, string device, ref bool powerOn, int deviceCheckWaitTime, int beforeOff, DeviceSearchType searchType)
        {
            // The order is: an optional pause, then power off, then each attempt waits
            // powerOnWaitTime with the power off before turning it on.
            if (beforeOff > 0)
            {
                System.Threading.Thread.Sleep(beforeOff);
            }
            DevicePowerOff_ProcBody(channel, device);
            powerOn = false;
            DeviceManager dm = new DeviceManager();
            // Up to hw_DeviceCheckMaxRetryCount + 1 attempts run, stopping at the first success;
            // because powerOn is ref, the caller's flag follows each attempt.
            for (int i = 0; i <= hw_DeviceCheckMaxRetryCount && !powerOn; i++)
            {
                if (i > 0)
                {
                    ReaderLog.Info("DevicePowerInit_Devices 電源再投入のリトライ device={0}", device);
                    // A retry turns the channel off again, so every attempt starts from an
                    // unpowered device.
                    DevicePowerOff_ProcBody(channel, device);
                }
                if (powerOnWaitTime > 0)
                {
                    System.Threading.Thread.Sleep(powerOnWaitTime);
                }
                // 0 is passed as the on-wait because the pause between off and on already happened
                // above; the single DeviceManager made before the loop serves every attempt.
                powerOn = DevicePowerOn_ProcBody_Devices(dm, channel, device, 0, deviceCheckWaitTime, searchType);
            }
            if (!powerOn)
            {
                ReaderLog.Fatal("DevicePowerInit_Devices 電源再投入ができませんでした。device={0}", device);
            }
            return powerOn;
        }

        /// <summary>
        /// NFC2（スマホ）、NFC1（カード）の順に電源を再投入する。
        /// </summary>
        private bool DevicePowerInit_NFC()
        {
            // Both calls run before the results are combined, so NFC1 is still re-powered when
            // NFC2 fails.
            bool nfc2 = DevicePowerInit_NFC_2();
            bool nfc1 = DevicePowerInit_NFC_1();
            return nfc2 && nfc1;
        }

        /// <summary>
        /// デバイス（名前またはデバイスID）が正常に認識されていれば resultBit、なければ0。
        /// </summary>
        private int CheckDeviceStatus(DeviceManager devMan, string device, int resultBit, DeviceSearchType searchType)
        {
            // The search type chooses the lookup: validity by name or validity by instance path.
            bool valid = searchType == DeviceSearchType.ByName ? devMan.GetDeviceValid(device) : devMan.GetDeviceInstancePathValid(device);
            return valid ? resultBit : 0;
        }

        /// <summary>
        /// インスタンスパスのデバイスが正常に認識されていれば resultBit、なければ0。
        /// </summary>
        private int CheckDeviceByInstancePath(DeviceManager devMan, string instancePath, int resultBit)
        {
            // Uses the same bit convention as CheckDeviceStatus, with the instance path looked up
            // directly.
            return devMan.GetDeviceInstancePathValid(instancePath) ? resultBit : 0;
        }

        /// <summary>
        /// BLEDの点灯切り替え
        /// </summary>
        public bool BLEDSwitchControl()
        {
            bool ret = false;
            // _lockobj serializes these calls, so only one request at a time waits on the shared
            // API event and reply queue.
            lock (_lockobj)
            {
                try
                {
                    ReaderLog.Info("HardwareDriver BLEDSwitchControl 開始");
                    CommMessage sendMsg = new CommMessage();
                    sendMsg.setMsgHead(CommMessage.DEF_MSGID_BLED_SWITCH_CONTROL_REQ);
                    if (sendMsg4HardwareThread(sendMsg) != ResultCode.SUCCESS)
                    {
                        ReaderLog.Warn("HardwareDriver BLEDSwitchControl sendMsg4HardwareThread Error");
                        return false;
                    }
                    // Waits up to hw_ReceiveWaitTime for the thread to signal that a reply is in
                    // the API queue.
                    if (mThisHardwareThreadAPIEvent.WaitOne(hw_ReceiveWaitTime))
                    {
                        CommMessage rcvMessage;
                        if (!mThisHardwareThreadAPIRcvQueue.TryDequeue(out rcvMessage))
                        {
                            ReaderLog.Warn("Not exist rcvmsg");
                            return false;
                        }
                        // A reply with any other message ID is logged and leaves ret false.
                        if (rcvMessage.head.messageID == CommMessage.DEF_MSGID_BLED_SWITCH_CONTROL_RES)
                        {
                            msgBLEDSwitchControlRes msgBody = new msgBLEDSwitchControlRes();
                            rcvMessage.getMsgBody(ref msgBody);
                            ret = msgBody.resultFlg;
                            ReaderLog.Info("HardwareDriver BLEDSwitchControl スレッド処理結果：" + ret.ToString());
                        }
                        else
                        {
                            ReaderLog.Warn("Invalid messageID={0}", rcvMessage.head.messageID);
                        }
                    }
                    else
                    {
                        ReaderLog.Info("HardwareDriver BLEDSwitchControl 応答待ちタイムアウト");
                        // On timeout the running flag is cleared, the thread is woken so it can
                        // see that, given one second to exit, then aborted. Later sends return the
                        // thread-stopped error.
                        mThisHardwareThreadStatus = false;
                        mThisHardwareThreadEvent.Set();
                        if (!mThisHardwareThread.Join(1000))
                        {
                            mThisHardwareThread.Abort();
                        }
                    }
                    return ret;
                }
                catch (Exception e)
                {
                    // Any exception is logged and reported as false.
                    ReaderLog.Fatal("HardwareDriver BLEDSwitchControl error. msg={0}", e.Message);
                    return false;
                }
            }
        }

        #region 10キー（シリアルポート）
        /// <summary>10キーのキーイベント通知</summary>
        public delegate void ComKeyEventReceivedHandler(SerialKeyEvent keyEvent);

        /// <summary>
        /// 10キーの押下・解放イベント（デコードとPress/Releaseフィルター通過後）。シリアルポートの受信スレッドで通知する。
        /// </summary>
        public event ComKeyEventReceivedHandler ComKeyEventReceived;

        /// <summary>
        /// デバイスIDからCOMポートを探してオープンする。
        /// </summary>
        public bool ComPortOpenByDeviceID(string deviceId, int baudRate)
        {
            try
            {
                string portName;
                // The device list is refreshed and the port name resolved inside the using block,
                // so the DeviceManager is disposed before the port opens.
                using (DeviceManager dm = new DeviceManager())
                {
                    dm.GetDeviceManagerList();
                    portName = dm.GetCOMPortByDeviceID(deviceId);
                }
                if (string.IsNullOrEmpty(portName))
                {
                    ReaderLog.Warn("ComPortOpenByDeviceID COMポートが見つかりません。deviceId={0}", deviceId);
                    return false;
                }
                // The controller is created once and reused when the port is opened again.
                if (_comPortController == null)
                {
                    _comPortController = new FAComPortController();
                }
                // Removing the handler before adding it keeps repeated opens from attaching
                // OnComDataReceived more than once.
                _comPortController.ComDataReceived -= OnComDataReceived;
                _comPortController.ComDataReceived += OnComDataReceived;
                return _comPortController.Open(portName, baudRate);
            }
            catch (Exception e)
            {
                ReaderLog.Fatal("HardwareDriver ComPortOpenByDeviceID error. msg={0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// COMポートをクローズする。
        /// </summary>
        public bool ComPortClose()
        {
            // Returns false when no controller was ever created; otherwise returns the
            // controller's own Close result.
            return _comPortController != null && _comPortController.Close();
        }

        /// <summary>
        /// COMポートがオープン状態かどうか。
        /// </summary>
        public bool GetComportAvailable()
        {
            return _comPortController != null && _comPortController.IsOpen;
        }

        /// <summary>
        /// 受信データをキーイベントにデコードし、フィルターを通過したものを通知する。
        /// </summary>
        private void OnComDataReceived(byte[] data, string hex, string chars)
        {
            // One read may decode into several events; when decoding fails, the data is dropped.
            if (!_serialKeyDecoder.TryDecode(data, out List<SerialKeyEvent> events))
            {
                return;
            }
            foreach (SerialKeyEvent keyEvent in events)
            {
                // Events the filter rejects are dropped; the rest go to subscribers on the
                // receiving thread.
                if (_comKeyFilter.TryFilter(keyEvent))
                {
                    ComKeyEventReceived?.Invoke(keyEvent);
                }
            }
        }
        #endregion
    }
}
