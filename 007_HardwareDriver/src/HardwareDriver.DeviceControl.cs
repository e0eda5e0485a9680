/*
 * Powers devices down and back up through numbered power channels, programs and reads I2C
 * registers through the Susi4 I2C API, finds smart-card reader instance paths through the PC/SC
 * API, and runs a periodic liveness-check timer. The on-flags (audioOn, nfc1CardOn, nfc2PhoneOn,
 * ocrCamOn, faceCamOn) record whether each device is considered powered. Nfc1_OcCheckRes and
 * Nfc2_OcCheckRes hold 0 for overcurrent and 1 for none; GetNfcOcCheckResult writes them from an
 * I2C read. The NFC power-init methods read these flags and the
 * HW_OCNfc*_PowerInit_RemainRetryCount budgets to decide how many power cycles to try. Most
 * hardware steps retry up to hw_DeviceCheckMaxRetryCount times.
 */
using EvdeLio;
using System;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;

namespace HardwareDriver
{
    public partial class HardwareDriver
    {
        #region Class Method Region
        /// <summary>
        /// Powers off the audio codec, NFC card reader, NFC phone reader, OCR camera and face
        /// camera, in that order. Each on-flag is cleared only when its power-off reports success,
        /// so a device whose power-off fails keeps its previous flag.
        /// </summary>
        private void FirstPowerOff()
        {
            // One try block covers all five devices, so an exception from any power-off skips
            // every device after it; the finally block still logs the exit.
            try
            {
                // 音声----------------------
                ReaderLog.Info($"HardwareThread FirstPowerOff AudioCodec 開始");
                if (DevicePowerOff_ProcBody(hw_ChannelNo_Audio, hw_DeviceNameAudioCodec))
                {
                    ReaderLog.Info($"HardwareThread FirstPowerOff AudioCodecオフ 正常終了");
                    audioOn = false;
                }

                // NFCカード----------------------
                ReaderLog.Info($"HardwareThread FirstPowerOff NFC1カード 開始");
                if (DevicePowerOff_ProcBody(hw_ChannelNo_Nfc1Card, hw_DeviceNameNfc1 + "1"))
                {
                    ReaderLog.Info($"HardwareThread FirstPowerOff NFC1カード オフ 正常終了");
                    nfc1CardOn = false;
                }

                // NFCスマホ----------------------
                ReaderLog.Info($"HardwareThread FirstPowerOff NFC2スマホ 開始");
                if (DevicePowerOff_ProcBody(hw_ChannelNo_Nfc2Phone, hw_DeviceNameNfc2 + "0"))
                {
                    ReaderLog.Info($"HardwareThread FirstPowerOff NFC2スマホ オフ 正常終了");
                    nfc2PhoneOn = false;
                }

                // OCRカメラ----------------------
                ReaderLog.Info($"HardwareThread FirstPowerOff OCRカメラ 開始");
                if (DevicePowerOff_ProcBody(hw_ChannelNo_OcrCam, hw_DeviceNameOcrCamera))
                {
                    ReaderLog.Info($"HardwareThread FirstPowerOff OCRカメラ オフ 正常終了");
                    ocrCamOn = false;
                }

                // 顔カメラ------------------
                ReaderLog.Info($"HardwareThread FirstPowerOff 顔カメラ 開始");
                if (DevicePowerOff_ProcBody(hw_ChannelNo_FaceCam, hw_DeviceNameFaceCamera))
                {
                    ReaderLog.Info($"HardwareThread FirstPowerOff 顔カメラ オフ 正常終了");
                    faceCamOn = false;
                }
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("HWCtrl FirstPowerOff error. msg={0}", ex.Message);
            }
            finally
            {
                ReaderLog.Debug($"HardwareThread FirstPowerOff Exit.");
            }
            return;
        }
        /// <summary>
        /// Starts the liveness timer. Calling it again while the timer runs does nothing, because
        /// the running flag is tested and set under mDeviceValidCheckTimerLock.
        /// </summary>
        internal void StartDeviceValidCheckTimer()
        {
            ReaderLog.Debug($"StartDeviceValidCheckTimer 開始");

            try
            {
                lock (mDeviceValidCheckTimerLock)
                {
                    if (mDeviceValidCheckTimerRunning)
                    {
                        return;
                    }

                    // The first callback fires 5000 ms after creation and then every 5000 ms on a
                    // thread-pool thread; the Timer object is kept in a field so it can be
                    // disposed later.
                    mDeviceValidCheckTimer = new Timer(DeviceValidCheckTimerCallback, null, 5000, 5000);
                    mDeviceValidCheckTimerRunning = true;
                }
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("StartDeviceValidCheckTimer error. msg={0}", ex.Message);
            }
        }

        /// <summary>
        /// Stops the liveness timer. It is safe to call when no timer exists, since the Timer is
        /// disposed only when the field is non-null, and the running flag is cleared in either
        /// case.
        /// </summary>
        internal void StopDeviceValidCheckTimer()
        {
            ReaderLog.Debug($"StopDeviceValidCheckTimer 終了");

            try
            {
                lock (mDeviceValidCheckTimerLock)
                {
                    // The flag is cleared under the same lock the callback takes, so a callback
                    // that reaches its lock after this point returns without doing the check.
                    mDeviceValidCheckTimerRunning = false;
                    if (mDeviceValidCheckTimer != null)
                    {
                        // Timer.Dispose() without a wait handle does not wait for a callback that
                        // is already running, so one in-flight check may still finish after Stop
                        // returns.
                        mDeviceValidCheckTimer.Dispose();
                        mDeviceValidCheckTimer = null;
                    }
                }
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("StopDeviceValidCheckTimer error. msg={0}", ex.Message);
            }
        }

        /// <summary>
        /// Runs each timer tick. It returns early when the hardware thread status is false, when
        /// the timer has been stopped, or when the hardware thread is busy
        /// (mThreadFunctionInProgress). Otherwise it refreshes the last device check result and
        /// logs the returned code.
        /// </summary>
        private void DeviceValidCheckTimerCallback(object state)
        {
            ReaderLog.Debug("死活監視コールバック開始");

            try
            {
                // This flag is read outside the lock; only the running flag is checked under
                // mDeviceValidCheckTimerLock.
                if (!mThisHardwareThreadStatus)
                {
                    return;
                }

                lock (mDeviceValidCheckTimerLock)
                {
                    if (!mDeviceValidCheckTimerRunning)
                    {
                        return;
                    }
                }
                // Skipping the tick while the hardware thread is busy stops the check from running
                // at the same time as that thread's device work. The next tick, 5000 ms later,
                // tries again.
                if(mThreadFunctionInProgress)
                {
                    ReaderLog.Debug($"DeviceValidCheckTimerCallback スレッド処理中のため処理しない");
                    return;
                }

                int result = RefreshLastDeviceValidCheckResult();
                ReaderLog.Debug("DeviceValidCheckTimerCallback result={0}", result);
            }
            catch (Exception ex)
            {
                // Every exception is caught and logged here. An exception left unhandled on a
                // timer thread-pool thread would end the process.
                ReaderLog.Error("DeviceValidCheckTimerCallback error. msg={0}", ex.Message);
            }
        }

        /// <summary>
        /// Power-cycles the NFC phone reader channel and returns true only when the device is
        /// detected, its instance path checks as valid, and the radio-stop command succeeds. When
        /// overcurrent is flagged, the number of power cycles is limited by
        /// HW_OCNfc2_PowerInit_RemainRetryCount, which falls by one after each cycle done under
        /// overcurrent. Success clears the overcurrent flag and restores that budget to
        /// hw_OCNfc_PowerInit_MaxRetryCount.
        /// </summary>
        private bool DevicePowerInit_NFC_2()
        {
            try
            {
                bool DevicePowerInit_NFC2_Session = false;
                int retryCount;
                int retryCount2;
                int preOcState;
                bool isNoTimeOC;
                DeviceManager devMgr = new DeviceManager();
                DevicePowerInit_NFC2_Session = false;
                retryCount = hw_DeviceCheckMaxRetryCount;

                // 電源オフ
                ReaderLog.Info($"DevicePowerInit_NFC_2 NFC2スマホ 電源オフ");
                // The channel is switched off before any decision, so the early return below
                // leaves it unpowered.
                VbusOff(hw_ChannelNo_Nfc2Phone);

                // With overcurrent flagged and no budget left, the device is left off and no
                // further power-on is attempted. The budget is refilled only when a later call
                // succeeds.
                if ((Nfc2_OcCheckRes == 0) && (HW_OCNfc2_PowerInit_RemainRetryCount <= 0))
                {
                    nfc2PhoneOn = false;
                    ReaderLog.Info($"NFC復旧残回数が0のため、電源再投入を行いません。");
                    return false;
                }

                // Under overcurrent, the device is treated as not detected and the initial
                // power-on below is skipped. Every attempt then goes through the retry loop, which
                // charges each power cycle against the overcurrent budget.
                if(Nfc2_OcCheckRes == 0)
                {
                    isNoTimeOC = true;
                    nfc2PhoneOn = false; // 過電流検知を行っていた場合は、true（正常）が返ってきているので強制false（異常）にする。
                    retryCount = HW_OCNfc2_PowerInit_RemainRetryCount;
                }
                else
                {
                    isNoTimeOC = false;
                    retryCount = hw_DeviceCheckMaxRetryCount; 
                }
                // preOcState lets the loop notice when overcurrent changes from absent to present
                // between passes.
                preOcState = Nfc2_OcCheckRes;
                if (!isNoTimeOC)
                {
                    System.Threading.Thread.Sleep(hw_PowerOnWaitTime_Nfc2);

                    // 再投入
                    ReaderLog.Info($"DevicePowerInit_NFC_2 NFC2スマホ 再投入_電源オン");
                    VbusOn(hw_ChannelNo_Nfc2Phone);
                    nfc2PhoneOn = false;
                    ReaderLog.Debug("現在のNFC2デバイスインスタンスパス：" + hw_DeviceInstancePath_Nfc2);
                    // GetDeviceStatus receives the instance path by ref, so the stored
                    // hw_DeviceInstancePath_Nfc2 can change here before it is validated below.
                    nfc2PhoneOn = GetDeviceStatus(hw_DeviceNameNfc2, hw_DeviceCheckWaitTime_Nfc2, ref hw_DeviceInstancePath_Nfc2);
                }

                if (!nfc2PhoneOn)
                {
                    retryCount2 = 0;
                    // リトライ
                    do
                    {
                        // WDTReset_ProcBody is called on every pass because each pass sleeps and
                        // waits for the device.
                        WDTReset_ProcBody();
                        if (Nfc2_OcCheckRes == 0)
                        {
                            // Nfc2_OcCheckRes is read again on each pass. When overcurrent first
                            // appears mid-loop, the limit switches from the normal retry count to
                            // the remaining overcurrent budget.
                            if (preOcState != 0)
                            {
                                // 今回回線が「0（異常）」で、前回は「1（正常）」だった場合
                                retryCount = HW_OCNfc2_PowerInit_RemainRetryCount;
                            }
                            // Example: normal limit 5, no overcurrent for two passes (retryCount2
                            // = 2), then overcurrent appears with a budget of 1. retryCount
                            // becomes 1 and 2 ≥ 1, so the budget is set to 0 and the loop stops
                            // with no further power cycle.
                            if(retryCount2 >= retryCount)
                            {
                                HW_OCNfc2_PowerInit_RemainRetryCount = 0;
                                break;
                            }
                        }
                        else
                        {
                            // While there is no overcurrent, the normal retry limit applies again,
                            // even if an earlier pass used the overcurrent budget.
                            retryCount = hw_DeviceCheckMaxRetryCount;
                        }
                        preOcState = Nfc2_OcCheckRes;

                        ReaderLog.Info($"DevicePowerInit_NFC_2 {"NFC2スマホ"}_電源再投入のリトライ");

                        // 電源オフ
                        ReaderLog.Info($"DevicePowerInit_NFC_2 {"NFC2スマホ"}_電源オフ");
                        VbusOff(hw_ChannelNo_Nfc2Phone);

                        System.Threading.Thread.Sleep(hw_PowerOnWaitTime_Nfc2);

                        // 電源オン
                        ReaderLog.Info($"DevicePowerInit_NFC_2 NFC2スマホ 再投入_電源オン（リトライ）");
                        VbusOn(hw_ChannelNo_Nfc2Phone);

                        nfc2PhoneOn = GetDeviceStatus(hw_DeviceNameNfc2, hw_DeviceCheckWaitTime_Nfc2, ref hw_DeviceInstancePath_Nfc2);

                        // Only cycles done while overcurrent is flagged reduce the budget;
                        // ordinary retries do not.
                        if (Nfc2_OcCheckRes == 0)
                        {
                            HW_OCNfc2_PowerInit_RemainRetryCount--;
                        }

                        if (nfc2PhoneOn)
                        {
                            break;
                        }
                        retryCount2++;

                    } while (retryCount2 < retryCount);

                }


                // Detection alone is not enough: the instance path returned by GetDeviceStatus
                // must also appear in a fresh device list, or the device is treated as not
                // recovered.
                if (nfc2PhoneOn)
                {
                    // 復旧後はデバイスインスタンス検証
                    devMgr.GetDeviceManagerList();
                    if(!devMgr.GetDeviceInstancePathValid(hw_DeviceInstancePath_Nfc2))
                    {
                        nfc2PhoneOn = false;
                    }
                }

                if (nfc2PhoneOn)
                {
                    // 該当IF通知への電波停止（IDxL使用時は0のみ）
                    ReaderLog.Info($"DevicePowerInit_NFC_2 NFC2スマホ 電波停波");

                    // One attempt, then up to hw_DeviceCheckMaxRetryCount retries with a watchdog
                    // reset before each try and a wait after each failure. If every retry fails,
                    // nfc2PhoneOn ends false and the method fails.
                    if (!NFCWavesSetting(hw_ChannelNo_Nfc2Phone, "0", 0))
                    {
                        // 電波停止指示失敗リトライ
                        for (retryCount2 = 0; retryCount2 < hw_DeviceCheckMaxRetryCount; retryCount2++)
                        {
                            // WDT
                            WDTReset_ProcBody();
                            ReaderLog.Info($"DevicePowerInit_NFC_2 NFC2スマホ 電波停波 リトライ");
                            if (!NFCWavesSetting(hw_ChannelNo_Nfc2Phone, "0", 0))
                            {
                                nfc2PhoneOn = false;
                            }
                            else
                            {
                                nfc2PhoneOn = true;
                                break;
                            }

                            // 死活監視インターバル待機
                            System.Threading.Thread.Sleep(hw_DeviceCheckWaitTime);
                        }
                    }
                }

                // On success the overcurrent flag is forced to 1 (none) and the budget is
                // refilled, so a later overcurrent starts again with the full allowance.
                if (nfc2PhoneOn)
                {
                    DevicePowerInit_NFC2_Session = true;
                    Nfc2_OcCheckRes = 1; // 過電流検知=正常
                    HW_OCNfc2_PowerInit_RemainRetryCount = hw_OCNfc_PowerInit_MaxRetryCount;
                }
                else
                {
                    // The retry loop ends with power switched on, so under overcurrent the channel
                    // is switched off again before reporting failure.
                    if(Nfc2_OcCheckRes == 0)
                    {
                        VbusOff(hw_ChannelNo_Nfc2Phone);
                    }
                    ReaderLog.Fatal("DevicePowerInit_NFC_2 NFC2 スマホの電源再投入ができませんでした。");
                    DevicePowerInit_NFC2_Session = false;
                }

                return DevicePowerInit_NFC2_Session;
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("HWCtrl DevicePowerInit_NFC_2 error. msg={0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Follows the same power-cycle, overcurrent-budget and instance-path checks as
        /// DevicePowerInit_NFC_2, using the NFC card channel, Nfc1_OcCheckRes and
        /// HW_OCNfc1_PowerInit_RemainRetryCount, with extra logging. It has no radio-stop step, so
        /// success depends only on detection and a valid instance path.
        /// </summary>
        private bool DevicePowerInit_NFC_1()
        {
            try
            {
                bool DevicePowerInit_NFC1_Session = false;
                int retryCount;
                int retryCount2;
                int preOcState;
                bool isNoTimeOC;
                DeviceManager devMgr = new DeviceManager();
                DevicePowerInit_NFC1_Session = false;
                retryCount = hw_DeviceCheckMaxRetryCount;

                // 電源オフ
                ReaderLog.Info($"DevicePowerInit_NFC_1 NFC1カード 電源オフ");
                VbusOff(hw_ChannelNo_Nfc1Card);

                // Same guard as the phone path: with overcurrent flagged and no budget left, the
                // channel stays off and false is returned.
                if ((Nfc1_OcCheckRes == 0) && (HW_OCNfc1_PowerInit_RemainRetryCount <= 0))
                {
                    nfc1CardOn = false;
                    ReaderLog.Info($"NFC復旧残回数が0のため、電源再投入を行いません。");
                    return false;
                }

                // Under overcurrent the first direct power-on is skipped, so every cycle is
                // counted against the remaining budget.
                if (Nfc1_OcCheckRes == 0)
                {
                    isNoTimeOC = true;
                    nfc1CardOn = false; // 過電流検知を行っていた場合は、true（正常）が返ってきているので強制false（異常）にする。
                    retryCount = HW_OCNfc1_PowerInit_RemainRetryCount;
                }
                else
                {
                    isNoTimeOC = false;
                    retryCount = hw_DeviceCheckMaxRetryCount;
                }
                preOcState = Nfc1_OcCheckRes;
                if (!isNoTimeOC)
                {

                    System.Threading.Thread.Sleep(hw_PowerOnWaitTime_Nfc1);
                
                    // 再投入
                    ReaderLog.Info($"DevicePowerInit_NFC_1 NFC1カード 再投入_電源オン");
                    VbusOn(hw_ChannelNo_Nfc1Card);
                    nfc1CardOn = false;
                    ReaderLog.Debug("現在のNFC1デバイスインスタンスパス：" + hw_DeviceInstancePath_Nfc1);
                    nfc1CardOn = GetDeviceStatus(hw_DeviceNameNfc1, hw_DeviceCheckWaitTime_Nfc1, ref hw_DeviceInstancePath_Nfc1);
                }

                if (!nfc1CardOn)
                {
                    retryCount2 = 0;
                    // リトライ
                    do
                    {
                        WDTReset_ProcBody();
                        // As in the phone path, an overcurrent that appears mid-loop replaces the
                        // limit with the remaining budget, and reaching it zeroes the budget and
                        // stops.
                        if (Nfc1_OcCheckRes == 0)
                        {
                            if (preOcState != 0)
                            {
                                // 今回回線が「0（異常）」で、前回は「1（正常）」だった場合
                                retryCount = HW_OCNfc1_PowerInit_RemainRetryCount;
                            }
                            if (retryCount2 >= retryCount)
                            {
                                HW_OCNfc1_PowerInit_RemainRetryCount = 0;
                                break;
                            }
                        }
                        else
                        {
                            retryCount = hw_DeviceCheckMaxRetryCount;
                        }
                        preOcState = Nfc1_OcCheckRes;

                        ReaderLog.Info($"DevicePowerInit_NFC_1 {"NFC1カード"}_電源再投入のリトライ");

                        // 電源オフ
                        ReaderLog.Info($"DevicePowerInit_NFC_1 {"NFC1カード"}_電源オフ");
                        VbusOff(hw_ChannelNo_Nfc1Card);

                        System.Threading.Thread.Sleep(hw_PowerOnWaitTime_Nfc1);

                        // 電源オン
                        ReaderLog.Info($"DevicePowerInit_NFC_1 NFC1カード 再投入_電源オン（リトライ）");
                        VbusOn(hw_ChannelNo_Nfc1Card);
                        nfc1CardOn = GetDeviceStatus(hw_DeviceNameNfc1, hw_DeviceCheckWaitTime_Nfc1, ref hw_DeviceInstancePath_Nfc1);

                        if (Nfc1_OcCheckRes == 0)
                        {
                            // The logged value is the budget before this cycle's decrement.
                            ReaderLog.Info($"DevicePowerInit_NFC_1 NFC1カード 復旧後過電流検知 残りリトライ回数={HW_OCNfc1_PowerInit_RemainRetryCount}");
                            HW_OCNfc1_PowerInit_RemainRetryCount--;
                        }

                        if (nfc1CardOn)
                        {
                            ReaderLog.Info($"DevicePowerInit_NFC_1 NFC1カード 電源再投入成功");
                            break;
                        }
                        retryCount2++;

                    } while (retryCount2 < retryCount);

                }


                if (nfc1CardOn)
                {
                    // 復旧後はデバイスインスタンス検証
                    devMgr.GetDeviceManagerList();
                    // A stale or missing instance path turns an apparent recovery into failure.
                    if (!devMgr.GetDeviceInstancePathValid(hw_DeviceInstancePath_Nfc1))
                    {
                        nfc1CardOn = false;
                    }
                }

                if (nfc1CardOn)
                {
                    DevicePowerInit_NFC1_Session = true;
                    Nfc1_OcCheckRes = 1; // 過電流なし
                    HW_OCNfc1_PowerInit_RemainRetryCount = hw_OCNfc_PowerInit_MaxRetryCount;
                }
                else
                {
                    // Powers the channel down again after a failed recovery under overcurrent,
                    // because the last retry left it on.
                    if (Nfc1_OcCheckRes == 0)
                    {
                        VbusOff(hw_ChannelNo_Nfc1Card);
                    }
                    ReaderLog.Fatal("DevicePowerInit_NFC_1 NFC1 カードの電源再投入ができませんでした。");
                    DevicePowerInit_NFC1_Session = false;
                }

                return DevicePowerInit_NFC1_Session;
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("HWCtrl DevicePowerInit_NFC_1 error. msg={0}", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Writes one single-row I2C command table, chosen by setMax, and retries the whole write
        /// up to hw_DeviceCheckMaxRetryCount times. Returns false if every attempt fails, and also
        /// when the retry count is 0, since no write is then made.
        /// </summary>
        private bool AudioAmpGainSettiing(bool setMax)
        {
            try
            {
                // 最小ゲイン
                string[,] i2cGainMinCmd = new string[1, 3]
                {
                        { "0x42", "0x02", "0x08"},
                };

                // 最大ゲイン
                string[,] i2cGainMaxCmd = new string[1, 3]
                {
                        { "0x42", "0x02", "0x38"}
                    ,
                };

                // setMax true selects the max-gain row and false selects the min-gain row; the two
                // differ only in the third column.
                string[,] i2cGainCmd = setMax ? i2cGainMaxCmd : i2cGainMinCmd;

                ReaderLog.Debug($"AudioAmpGainSettiing ゲイン設定 開始");
                bool success = false;
                for (int i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                {
                    if (SusiI2CWriter(i2cGainCmd))
                    {
                        success = true;
                        break;
                    }
                    // The wait also runs after the final failed attempt, so a total failure takes
                    // the full retry count of waits.
                    Thread.Sleep(hw_DeviceCheckWaitTime);
                }
                if (success)
                {
                    ReaderLog.Debug($"AudioAmpGainSettiing ゲイン設定 成功");
                    return true;
                }
                ReaderLog.Debug($"AudioAmpGainSettiing ゲイン設定 失敗");
                return false;
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("HWCtrl AudioAmpGainSettiing error. msg={0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the four-row reset table as one unit through SusiI2CWriter and retries the whole
        /// table on failure, with the same retry and wait rules as the gain setting.
        /// </summary>
        private bool ICRegisterReset()
        {
            try
            {
                // I2Cレジスタリセットコマンド
                string[,] i2cResetCmd = new string[4, 3]
                {
                        { "0x42", "0x02", "0x02"},
                        { "0x42", "0x03", "0x01"},
                        { "0x42", "0x03", "0x05"},
                        { "0xD8", "0x2F", "0x00"}
                };
                ReaderLog.Debug($"ICRegisterReset レジスタリセット 開始");
                bool success = false;
                for (int i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                {
                    if (SusiI2CWriter(i2cResetCmd))
                    {
                        success = true;
                        break;
                    }
                    Thread.Sleep(hw_DeviceCheckWaitTime);
                }
                if (success)
                {
                    ReaderLog.Debug($"ICRegisterReset レジスタリセット 成功");
                    return true;
                }
                ReaderLog.Debug($"ICRegisterReset レジスタリセット 失敗");
                return false;
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("HWCtrl ICRegisterReset error. msg={0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads one byte over I2C from the device and register given in row 0 of the table; any
        /// further rows and the third column are ignored. Returns the one-byte array, or null when
        /// the transfer returns a non-zero code or throws.
        /// </summary>
        private byte[] SusiI2CRead(string[,] trgCmdDat)
        {
            uint ret;
            uint addr = 0x00;
            uint data = 0x00;
            uint rdLen = 0x00;

            try
            {
                ReaderLog.Debug("HWCtrl SusiI2CRead 開始");

                uint masterId;

                // The bus is chosen by comparing hw_Susi_i2c_Id with hw_SUSII2C_ID_EXT: a match
                // uses master 0, and any other value uses master 1.
                if (hw_Susi_i2c_Id == hw_SUSII2C_ID_EXT)
                {
                    masterId = 0;
                }
                else
                {
                    masterId = 1;

                }
                // Convert.ToUInt32 with base 16 accepts an optional "0x" prefix; for example
                // "0x1A" parses to 26, which the log below prints in decimal.
                addr = Convert.ToUInt32(trgCmdDat[0, 0], 16);
                data = Convert.ToUInt32(trgCmdDat[0, 1], 16);
                rdLen = 0x01;
                byte[] rData = new byte[rdLen];
                ret = Susi4.APIs.SusiI2C.SusiI2CReadTransfer(masterId, addr, data, rData, rdLen);
                if (ret != 0)
                {
                    ReaderLog.Debug("HWCtrl SusiI2CRead 読み込み失敗：addr=" + addr.ToString() + ", cmd=" + data.ToString() + ", length=" + rdLen.ToString());
                    ReaderLog.Debug("結果コード：" + ret.ToString());
                    return null;
                }
                else
                {
                    ReaderLog.Debug("HWCtrl SusiI2CRead 読み込み成功：addr=" + addr.ToString() + ", cmd=" + data.ToString() + ", length=" + rdLen.ToString());
                    ReaderLog.Debug("結果コード：" + ret.ToString());
                    return rData;
                }

            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("HWCtrl SusiI2CRead error. msg={0}", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Reads the GPIO status register and sets GPIO_Reset_CheckRes true only when the read
        /// succeeds and bit 0x08 is set. It then refreshes the NFC overcurrent flags whatever the
        /// GPIO result.
        /// </summary>
        private void I2CReset_NfcOC_Check()
        {
            try
            {
                GPIO_Reset_CheckRes = false;
                byte[] binaryDataGp = SusiI2CRead(GPIO_PWMG_SD_ReadCmd);
                uint readValueGp = 0;

                if (binaryDataGp != null)
                {
                    readValueGp = binaryDataGp[0];
                    ReaderLog.Debug("GPIO_PWMG_SD_ReadCmd 読み込み成功データ：" + readValueGp.ToString());
                    GPIO_Reset_CheckRes = true;
                }
                else
                {
                    ReaderLog.Debug("GPIO_PWMG_SD_ReadCmd 読み込み失敗");
                    GPIO_Reset_CheckRes = false;
                    // Retries follow the first failure immediately, with no wait between reads,
                    // for up to hw_DeviceCheckMaxRetryCount more attempts.
                    for (int i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                    {
                        binaryDataGp = SusiI2CRead(GPIO_PWMG_SD_ReadCmd);
                        if (binaryDataGp != null)
                        {
                            readValueGp = binaryDataGp[0];
                            ReaderLog.Debug("GPIO_PWMG_SD_ReadCmd リトライで読み込み成功データ：" + readValueGp.ToString());
                            GPIO_Reset_CheckRes = true;
                            break;
                        }
                        else
                        {
                            ReaderLog.Debug("GPIO_PWMG_SD_ReadCmd 読み込み失敗 リトライ回数：" + (i + 1).ToString());
                            GPIO_Reset_CheckRes = false;
                        }
                    }
                }
                if (GPIO_Reset_CheckRes)
                {
                    // WDT OUT FIRST 解除確認
                    if ((readValueGp & 0x08) != 0x00)
                    {
                        ReaderLog.Debug("GPIOチップ稼働中");
                        GPIO_Reset_CheckRes = true;
                    }
                    else
                    {
                        ReaderLog.Debug("GPIOチップリセット");
                        GPIO_Reset_CheckRes = false;
                    }
                }
                // The out values are discarded here; the call matters for its updates to
                // Nfc1_OcCheckRes and Nfc2_OcCheckRes.
                GetNfcOcCheckResult(out bool isNfc1OC, out bool isNfc2OC);
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("HWCtrl SusiI2CRegisterCheck error. msg={0}", ex.Message);
            }
            return;
        }

        /// <summary>
        /// Reads the NFC overcurrent register, retrying like the GPIO read, and updates both
        /// overcurrent flags from its bits. If every read fails, the flags keep their previous
        /// values and the outputs report those old values.
        /// </summary>
        private void GetNfcOcCheckResult(out bool isNfc1OC, out bool isNfc2OC)
        {
            isNfc1OC = false;
            isNfc2OC = false;
            bool getSucccess = false;
            uint readValueNfc = 0;
            byte[] binaryDataNfc = SusiI2CRead(NFC_OC_ReadCmd);

            if (binaryDataNfc != null)
            {
                readValueNfc = binaryDataNfc[0];
                ReaderLog.Debug("NFC_OC_ReadCmd 読み込み成功データ：" + readValueNfc.ToString());
                getSucccess = true;
            }
            else
            {
                ReaderLog.Debug("NFC_OC_ReadCmd 読み込み失敗");
                getSucccess = false;
                for (int i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                {
                    binaryDataNfc = SusiI2CRead(NFC_OC_ReadCmd);
                    if (binaryDataNfc != null)
                    {
                        readValueNfc = binaryDataNfc[0];
                        ReaderLog.Debug("NFC_OC_ReadCmd リトライで読み込み成功データ：" + readValueNfc.ToString());
                        getSucccess = true;
                        break;
                    }
                    else
                    {
                        ReaderLog.Debug("NFC_OC_ReadCmd 読み込み失敗 リトライ回数：" + (i + 1).ToString());
                        getSucccess = false;
                    }
                }
            }
            if (getSucccess)
            {
                // 過電流発生ビット
                if ((readValueNfc & 0x08) == 0x00)
                {
                    ReaderLog.Error("NFC1で過電流を検知しました。");
                    Nfc1_OcCheckRes = 0;
                }
                else
                {
                    ReaderLog.Debug("NFC1過電流なし");
                    Nfc1_OcCheckRes = 1;
                }

                if ((readValueNfc & 0x02) == 0x00)
                {
                    ReaderLog.Error("NFC2で過電流を検知しました。");
                    Nfc2_OcCheckRes = 0;
                }
                else
                {
                    ReaderLog.Debug("NFC2過電流なし");
                    Nfc2_OcCheckRes = 1;
                }
            }

            // The outputs come from the fields, not from this read, so they are meaningful even
            // when the read failed.
            isNfc1OC = Nfc1_OcCheckRes == 0;
            isNfc2OC = Nfc2_OcCheckRes == 0;
        }

        /// <summary>
        /// Writes the GPIO initialization table and then the PWM initialization table for the board
        /// type, each retried as a whole. Returns false as soon as either table fails all retries;
        /// a GPIO failure means the PWM table is never written.
        /// </summary>
        private bool I2C_GPIO_PWM_Settiing()
        {
            // GPIO初期化コマンド
            string[,] I2C_GPIO_Init = new string[9, 3]
            {
                    { "0x42", "0x4F", "0x00"},
                    { "0x42", "0x02", "0x38"},
                    { "0x42", "0x03", "0x05"},
                    { "0x42", "0x48", "0x00"},
                    { "0x42", "0x49", "0x00"},
                    { "0x42", "0x46", "0x00"},
                    { "0x42", "0x47", "0x00"},
                    { "0x42", "0x06", "0x00"},
                    // 0x42:0x07の指定は250ms単位 250*0xFA=62500=62.5sレジスタ消去まで
                    { "0x42", "0x07", "0xFA"}
            };

            // PWM初期化コマンド
            // 電源投入時はレジスタの電源切にしておく
            // ユニットサイクル0x00=1.0μ秒
            string[,] I2C_PWM_Init_ESVer1 = new string[41, 3]
            {
                    { "0xD8", "0x2F", "0x00"}, //　全レジスタの消去
                    { "0xD8", "0x00", "0x01"}, // プリスカラー1
                    { "0xD8", "0x26", "0x00"}, // PWM制御方式
                    { "0xD8", "0x27", "0x00"}, // ユニットパルス幅（ユニット==1.0μ秒）
                                             // チャンネル0
                    { "0xD8", "0x14", "0x10"}, // １周期は16x1.0=16.0μ秒
                    { "0xD8", "0x15", "0x10"},
                    { "0xD8", "0x16", "0x10"}, // 連続パルス数
                    { "0xD8", "0x17", "0x00"}, // 出力反転設定
                    // チャンネル1
                    { "0xD8", "0x18", "0x10"}, // １周期は16x1.0=16.0μ秒
                    { "0xD8", "0x19", "0x00"}, // 連続ではない
                    { "0xD8", "0x1A", "0x00"}, // 
                    { "0xD8", "0x1B", "0x00"}, //　
                    // チャンネル2
                    { "0xD8", "0x1D", "0x00"}, // カウンター指定なし
                    { "0xD8", "0x1E", "0x00"}, // 反応1
                    { "0xD8", "0x1F", "0x00"}, // 反応2
                    { "0xD8", "0x1C", "0x00"}, // カウンター時間
                    // チャンネル3
                    { "0xD8", "0x20", "0x00"}, // カウンター指定なし
                    { "0xD8", "0x21", "0x00"}, // 反応1
                    { "0xD8", "0x22", "0x00"}, // 反応2
                    { "0xD8", "0x23", "0x10"}, // 
                    // チャンネル4
                    { "0xD8", "0x24", "0x10"}, // 
                    { "0xD8", "0x25", "0x10"}, // 
                    // 全ポート出力控え
                    { "0xD8", "0x01", "0x00"}, //
                    { "0xD8", "0x02", "0x00"}, //
                    { "0xD8", "0x03", "0x00"}, // 出力反転設定
                    { "0xD8", "0x04", "0x00"}, // GPIO1-8
                    { "0xD8", "0x05", "0x00"}, // GPIO9-16
                    { "0xD8", "0x06", "0x00"}, //
                    { "0xD8", "0x07", "0x00"}, //
                    { "0xD8", "0x08", "0x00"}, //
                    { "0xD8", "0x09", "0x00"}, //
                    { "0xD8", "0x0A", "0x00"}, //
                    { "0xD8", "0x0B", "0x00"}, //
                    { "0xD8", "0x0C", "0x00"}, //
                    { "0xD8", "0x0D", "0x00"}, //
                    { "0xD8", "0x0E", "0x00"}, //
                    { "0xD8", "0x0F", "0x00"}, //
                    { "0xD8", "0x10", "0x00"}, //
                    { "0xD8", "0x11", "0x00"}, //
                    { "0xD8", "0x12", "0x00"}, //
                    { "0xD8", "0x13", "0x00"}, //
            };

            // PWM初期化コマンド ES2対応
            // 電源投入時はレジスタの電源切にしておく
            // ユニットサイクル0x00=1.0μ秒
            string[,] I2C_PWM_Init_ESVer2 = new string[44, 3]
            {
                    { "0xD8", "0x2F", "0x00"}, //　全レジスタの消去
                    { "0xD8", "0x00", "0x01"}, // プリスカラー1
                    { "0xD8", "0x26", "0x00"}, // PWM制御方式
                    { "0xD8", "0x27", "0x00"}, // ユニットパルス幅（ユニット==1.0μ秒）
                                             // チャンネル0
                    { "0xD8", "0x14", "0x00"},
                    { "0xD8", "0x15", "0x00"},
                    { "0xD8", "0x16", "0x00"}, // 連続パルス数
                    { "0xD8", "0x17", "0x13"}, // 出力反転設定
                    // チャンネル1
                    { "0xD8", "0x18", "0x13"},
                    { "0xD8", "0x19", "0x13"},
                    { "0xD8", "0x1A", "0x00"}, // 
                    { "0xD8", "0x1B", "0x00"}, //　
                    // チャンネル2
                    { "0xD8", "0x1D", "0x00"}, // カウンター指定なし
                    { "0xD8", "0x1E", "0x00"}, // 反応1
                    { "0xD8", "0x1F", "0x00"}, // 反応2
                    { "0xD8", "0x1C", "0x00"}, // カウンター時間
                    // チャンネル3
                    { "0xD8", "0x20", "0x00"}, // カウンター指定なし
                    { "0xD8", "0x21", "0x13"}, // 反応1
                    { "0xD8", "0x22", "0x00"}, // 反応2
                    { "0xD8", "0x23", "0x13"}, // 
                    // チャンネル4
                    { "0xD8", "0x24", "0x13"}, // 
                    { "0xD8", "0x25", "0x13"}, // 
                    // 全ポート出力控え
                    { "0xD8", "0x01", "0x00"}, //
                    { "0xD8", "0x02", "0x00"}, //
                    { "0xD8", "0x03", "0x00"}, // 出力反転設定
                    { "0xD8", "0x04", "0x00"}, // GPIO1-8
                    { "0xD8", "0x05", "0x00"}, // GPIO9-16
                    { "0xD8", "0x06", "0x00"}, // GPIO9-16
                    { "0xD8", "0x04", "0xFF"}, // GPIO1-8
                    { "0xD8", "0x05", "0x00"}, // GPIO9-16
                    { "0xD8", "0x06", "0x00"}, // GPIO9-16
                    // ここから残りの後処理
                    { "0xD8", "0x07", "0x00"}, // GPIO15,16の方式変更
                    { "0xD8", "0x08", "0x00"}, //
                    { "0xD8", "0x09", "0x00"}, //
                    { "0xD8", "0x0A", "0x00"}, //
                    { "0xD8", "0x0B", "0x00"}, //
                    { "0xD8", "0x0C", "0x00"}, //
                    { "0xD8", "0x0D", "0x00"}, //
                    { "0xD8", "0x0E", "0x00"}, //
                    { "0xD8", "0x0F", "0x00"}, //
                    { "0xD8", "0x10", "0x00"}, //
                    { "0xD8", "0x11", "0x00"}, //
                    { "0xD8", "0x12", "0x00"}, //
                    { "0xD8", "0x13", "0x00"}, //
            };

            // Only an exact match with BordType_ES1 selects the first PWM table; every other board
            // type value gets the ES2 table. This selection runs outside the try block.
            string[,] I2C_PWM_Init = hw_BoardType == BordType_ES1 ? I2C_PWM_Init_ESVer1 : I2C_PWM_Init_ESVer2;

            try
            {
                ReaderLog.Info($"PWMInit GPIO初期化開始");

                int retryCount;
                bool success = false;
                
                // SusiI2CWriter receives the full table each time, so a retry writes every row
                // again from the first row.
                for (retryCount = 0; retryCount < hw_DeviceCheckMaxRetryCount; retryCount++)
                {
                    if (SusiI2CWriter(I2C_GPIO_Init))
                    {
                        success = true;
                        break;
                    }
                    // 死活監視インターバル待機
                    Thread.Sleep(hw_DeviceCheckWaitTime);
                }
                if (!success)
                {
                    return false;
                }

                ReaderLog.Info($"PWMInit PWM初期化開始");
                success = false;
                for (retryCount = 0; retryCount < hw_DeviceCheckMaxRetryCount; retryCount++)
                {
                    if (SusiI2CWriter(I2C_PWM_Init))
                    {
                        success = true;
                        break;
                    }
                    // 死活監視インターバル待機
                    Thread.Sleep(hw_DeviceCheckWaitTime);
                }
                if (!success)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("HWCtrl I2C_ICRegisterSet error. msg={0}", ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Finds the first PC/SC reader whose name ends with trgEndNum and returns its device
        /// instance ID. Every failure leaves deviceInstancePath empty and returns false. Only an
        /// exception also releases the shared card context; other failures keep it.
        /// </summary>
        private bool GetNFCReaderAttributes(string trgEndNum, out string deviceInstancePath)
        {
            deviceInstancePath = string.Empty;
            try
            {
                if (!EnsureSCardContext())
                {
                    return false;
                }

                uint readersLen = 0;
                // Two-call pattern: the first call, with a null buffer, only reports the needed
                // length. Its return code is not checked; if readersLen stays 0, the buffer is
                // empty, no names are found and the method returns false.
                SCardListReaders(mSCardContext, null, null, ref readersLen);

                var readersBuf = new byte[readersLen];
                SCardListReaders(mSCardContext, null, readersBuf, ref readersLen);

                var allReaderStrings = System.Text.Encoding.ASCII.GetString(readersBuf);
                // The reader list is NUL-separated and ends with an extra NUL; RemoveEmptyEntries
                // drops the empty pieces those NULs produce.
                var readerStrings = allReaderStrings.Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                if (readerStrings.Length == 0)
                {
                    // NFCリーダなし
                    return false;
                }

                // Matching is by suffix and the first match in list order wins. For example, with
                // trgEndNum "1", both "Reader 1" and "Reader 11" match, and whichever the API
                // lists first is used.
                var trgReader = readerStrings.FirstOrDefault(r => r.EndsWith(trgEndNum));
                if (trgReader == null)
                {
                    // NFCリーダエラー
                    return false;
                }

                // 必要なバッファサイズを取得
                uint bufferVarLen = 0;
                // The first call asks only for the required length of the instance ID; the second
                // fills a StringBuilder created with that capacity.
                var result = SCardGetReaderDeviceInstanceId(
                    mSCardContext,
                    trgReader,
                    null,
                    ref bufferVarLen);

                if (result != 0)
                {
                    ReaderLog.Error("HWCtrl GetNFCReaderInfo error. SCardGetReaderDeviceInstanceId failed with code={0}", result);
                    return false;
                }

                var buf = new StringBuilder((int)bufferVarLen);
                result = SCardGetReaderDeviceInstanceId(mSCardContext, trgReader, buf, ref bufferVarLen);
                ReaderLog.Debug("SCardGetReaderDeviceInstanceId: Result={0}, RequiredLength={1}, Capacity={2}, ValueLength={3}", result, bufferVarLen, buf.Capacity, buf.Length);
                if (result != 0)
                {
                    ReaderLog.Error("HWCtrl GetNFCReaderInfo2 error. SCardGetReaderDeviceInstanceId failed with code={0}", result);
                    return false;
                }
                deviceInstancePath = buf.ToString();
                ReaderLog.Debug("HWCtrl GetNFCReaderInfo success. deviceInstancePath={0}", deviceInstancePath);
                return true;
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("HWCtrl GetNFCReaderInfo error. msg={0}", ex.Message);
                // Releasing the context on exception means a later call has to obtain one again
                // through EnsureSCardContext.
                ReleaseSCardContext();
                return false;
            }
        }

        /// <summary>
        /// Reads one reader attribute from a connected card handle as ASCII text with trailing NULs
        /// removed. Returns an empty string on any error or an empty value, and never returns null.
        /// </summary>
        private string GetReaderAttribute(IntPtr hCard, uint attrId)
        {
            try
            {
                byte[] attr = new byte[512];
                uint attrLen = (uint)attr.Length;
                // A 512-byte buffer is tried first; only when the API reports an insufficient
                // buffer and a larger length is the read repeated, once, with a buffer of exactly
                // that length.
                int rv = SCardGetAttrib(hCard, attrId, attr, ref attrLen);
                // SCARD_E_INSUFFICIENT_BUFFER
                if (rv == unchecked((int)0x80100008) && attrLen > (uint)attr.Length)
                {
                    // バッファが少ないので再取得
                    attr = new byte[(int)attrLen];
                    rv = SCardGetAttrib(hCard, attrId, attr, ref attrLen);
                }
                // SCARD_S_SUCCESS
                if (rv == 0 && attrLen > 0)
                {
                    // Only the attrLen bytes the API filled are decoded, and trailing NULs are
                    // trimmed. ASCII decoding turns any byte above 0x7F into '?'.
                    string s = System.Text.Encoding.ASCII.GetString(attr, 0, (int)attrLen).TrimEnd('\0');
                    return string.IsNullOrEmpty(s) ? string.Empty : s;
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                ReaderLog.Error("GetReaderAttribute error: {0}", ex.Message);
                return string.Empty;
            }
        }


        #endregion
    }
}
