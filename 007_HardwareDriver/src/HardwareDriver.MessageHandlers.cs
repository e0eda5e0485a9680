/*
 * Handles request messages for the hardware thread. Each *_Proc handler reads a typed request out
 * of a CommMessage, drives one piece of hardware and posts a typed response carrying resultFlg
 * through sendMsg4HardwareThreadAPI. The hardware covered is device power cycling, backlight
 * brightness through the SUSI4 VGA API, I2C command tables for the rear indicator and card
 * lighting, NFC wave switching, and the drawing monitor. Hardware calls that fail are retried up
 * to hw_DeviceCheckMaxRetryCount times, sleeping hw_DeviceCheckWaitTime after each failure. The
 * NFC handlers share the mNfcCardStatus and mNfcPhoneStatus fields, and every handler returns 0,
 * so the outcome travels only in the response.
 */
using System;
using Susi4.APIs;
using FASPMonitor;
using System.Threading;
using EvdeLio;
using System.Windows;
using Susi4;
using HardwareDriverAPI;
using System.Management;

namespace HardwareDriver
{
    public partial class HardwareDriver
    {
        /// <summary>
        /// Power-cycles the one device named by the request and reports whether it came back. Each
        /// generic device goes through DevicePowerInit_Devices with its own channel, wait times,
        /// identifier, power-state flag and before-off setting; the two NFC devices use dedicated
        /// routines.
        /// </summary>
        internal int DevicePowerInit_Proc(in DEF_MEVT evt, in CommMessage msg)
        {
            CommMessage sendMsg = new CommMessage();
            msgDevicePowerInitMsgRes resMsg = new msgDevicePowerInitMsgRes();
            int val;
            try
            {
                ReaderLog.Info("HardwareThread DevicePowerInit_Proc 開始");

                msgDevicePowerInitMsgReq reqMsg = new msgDevicePowerInitMsgReq();
                // getMsgBody fills the request object passed by ref, so reqMsg must be created
                // before this call.
                msg.getMsgBody(ref reqMsg);

                // The device type arrives as a plain int and is matched against enumDeviceType
                // values cast to int; any value outside those cases falls to default.
                val = reqMsg.trgDeviceType;
                switch (val)
                {
                    case (int)enumDeviceType.DEVICE_TYPE_TENKEY:
                        // The ten-key is power-cycled only when it is recorded as connected;
                        // otherwise resultFlg keeps whatever value the new response object was
                        // built with, and no power call is made.
                        if (tenkeyConnectStat)//10キー有？
                        {
                            ReaderLog.Info("DevicePowerInit_Proc 10キー 存在確認");
                            // The ten-key is located by device ID, while the cameras and the audio
                            // codec below are located by name; tenkeyPwOn is passed by ref, so
                            // DevicePowerInit_Devices can update the stored power state.
                            resMsg.resultFlg = DevicePowerInit_Devices(hw_ChannelNo_10Key, hw_PowerOnWaitTime_10Key, hw_DeviceID_10Key, ref tenkeyPwOn, hw_DeviceCheckWaitTime_10Key, hw_BeforeOff_10Key, DeviceSearchType.ByDeviceId);
                        }
                        break;
                    case (int)enumDeviceType.DEVICE_TYPE_FACE_CAMERA:
                        ReaderLog.Info("DevicePowerInit_Proc 顔カメラ 電源再投入");
                        // Same call shape as the ten-key, but with the face camera's channel,
                        // timings and name, and with faceCamOn as the ref power-state flag.
                        resMsg.resultFlg = DevicePowerInit_Devices(hw_ChannelNo_FaceCam, hw_PowerOnWaitTime_FaceCamera, hw_DeviceNameFaceCamera, ref faceCamOn, hw_DeviceCheckWaitTime_FaceCamera, hw_BeforeOff_FaceCamera, DeviceSearchType.ByName);
                        break;
                    case (int)enumDeviceType.DEVICE_TYPE_OCR_CAMERA:
                        ReaderLog.Info("DevicePowerInit_Proc OCRカメラ 電源再投入");
                        resMsg.resultFlg = DevicePowerInit_Devices(hw_ChannelNo_OcrCam, hw_PowerOnWaitTime_OcrCamera, hw_DeviceNameOcrCamera, ref ocrCamOn, hw_DeviceCheckWaitTime_OcrCamera, hw_BeforeOff_OcrCamera, DeviceSearchType.ByName);
                        break;
                    case (int)enumDeviceType.DEVICE_TYPE_NFC_2:
                        ReaderLog.Info("DevicePowerInit_Proc NFC2 電源再投入");
                        // The NFC units do not use the generic DevicePowerInit_Devices path; each
                        // has its own parameterless routine.
                        resMsg.resultFlg = DevicePowerInit_NFC_2();
                        break;
                    case (int)enumDeviceType.DEVICE_TYPE_NFC_1:
                        ReaderLog.Info("DevicePowerInit_Proc NFC1 電源再投入");
                        resMsg.resultFlg = DevicePowerInit_NFC_1();
                        break;
                    case (int)enumDeviceType.DEVICE_TYPE_AUDIO_CODEC:
                        ReaderLog.Info("DevicePowerInit_Proc AudioCodec 電源再投入");
                        resMsg.resultFlg = DevicePowerInit_Devices(hw_ChannelNo_Audio, hw_PowerOnWaitTime_AudioCodec, hw_DeviceNameAudioCodec, ref audioOn, hw_DeviceCheckWaitTime_AudioCodec, hw_BeforeOff_AudioCodec, DeviceSearchType.ByName);
                        break;
                    // An unknown device type is logged with its value and answered with false.
                    default:
                        ReaderLog.Error("DevicePowerInit_Proc 引数エラー val={0}", val);
                        resMsg.resultFlg = false;
                        break;
                }
                sendMsg.setMsgBody(resMsg);
                ReaderLog.Info("HardwareThread DevicePowerInit_Proc 処理結果：" + resMsg.resultFlg.ToString());
                // The response is sent before the refresh below, so the requester gets its result
                // without waiting for the device check to be refreshed.
                sendMsg4HardwareThreadAPI(sendMsg);
                if (resMsg.resultFlg)
                {
                    // The stored device check result is refreshed only after a successful power
                    // cycle, and only when it is not already deviceValidCheckSuccess; a failed
                    // cycle leaves it as it was.
                    if (mLastDeviceValidCheckResult != deviceValidCheckSuccess)
                    {
                        RefreshLastDeviceValidCheckResult();
                    }
                }
                // The return value is 0 on success, failure and exception alike; callers must read
                // resultFlg in the response.
                return 0;
            }
            catch (Exception ex1)
            {
                // Any exception, including one from getMsgBody or the power routines, still
                // produces a false response, so the requester always gets an answer from this
                // path.
                ReaderLog.Fatal("HardwareThread DevicePowerInit_Proc error. msg={0}", ex1.Message);
                resMsg.resultFlg = false;
                sendMsg.setMsgBody(resMsg);
                sendMsg4HardwareThreadAPI(sendMsg);
                return 0;
            }
            finally
            {
                // The exit log runs on every path, including the early returns and the catch
                // block.
                ReaderLog.Debug("HardwareThread DevicePowerInit_Proc Exit.");
            }
        }

        /// <summary>
        /// 監視リセット処理
        /// </summary>
        internal int WDTReset_Proc(in DEF_MEVT evt, in CommMessage msg)
        {
            CommMessage sendMsg = new CommMessage();
            msgWDTResetMsgRes resMsg = new msgWDTResetMsgRes();
            try
            {
                ReaderLog.Debug("HardwareThread WDTReset_Proc 開始");
                // No request body is read; the result of WDTReset_ProcBody becomes the response
                // directly. The retry loops elsewhere in this file call the same body before each
                // retry, so the reset keeps happening while those loops sleep and retry.
                resMsg.resultFlg = WDTReset_ProcBody();
                ReaderLog.Debug("HardwareThread WDTReset_Proc 処理結果：" + resMsg.resultFlg.ToString());

                sendMsg.setMsgBody(resMsg);
                sendMsg4HardwareThreadAPI(sendMsg);
                return 0;
            }
            catch (Exception ex1)
            {
                // A throw from WDTReset_ProcBody still yields a false response, so the requester
                // is not left waiting.
                ReaderLog.Fatal("HardwareThread WDTReset_Proc error. msg={0}", ex1.Message);
                resMsg.resultFlg = false;
                sendMsg.setMsgBody(resMsg);
                sendMsg4HardwareThreadAPI(sendMsg);
                return 0;
            }
            finally
            {
                ReaderLog.Debug("HardwareThread WDTReset_Proc Exit.");
            }
        }

        /// <summary>
        /// 画面輝度設定処理
        /// </summary>
        internal int SetScreenBrightness_Proc(in DEF_MEVT evt, in CommMessage msg)
        {
            int i;
            bool baseRet = false;
            int val;
            Int32 val2;
            UInt32 res;
            CommMessage sendMsg = new CommMessage();
            msgSetScreenBrightnessMsgRes resMsg = new msgSetScreenBrightnessMsgRes();
            try
            {
                // The do/while(false) runs exactly once; the break on a bad argument jumps
                // straight to the shared response code with baseRet still false.
                do
                {
                    msgSetScreenBrightnessMsgReq reqMsg = new msgSetScreenBrightnessMsgReq();
                    msg.getMsgBody(ref reqMsg);

                    val = reqMsg.brightnessValue;
                    // The accepted range is 0 through DEF_HW_BRIGHTNESS_MAX inclusive; a value
                    // outside it is logged and answered with false, and no hardware call is made.
                    if (val < 0 || val > DEF_HW_BRIGHTNESS_MAX)
                    {
                        ReaderLog.Error("SetScreenBrightness_Proc 引数エラー val={0}", val);
                        break;
                    }
                    // A request of 0 is not sent as 0; it is replaced with
                    // Configure.DEF_HW_BRIGHTNESS_LOWVALUE. For example, a request of 0 sends that
                    // low value, while a request of 50 sends 50 unchanged.
                    if (val == 0)
                    {
                        val2 = (Int32)Configure.DEF_HW_BRIGHTNESS_LOWVALUE;
                    } 
                    else
                    {
                        val2 = reqMsg.brightnessValue;
                    }

                    ReaderLog.Info("SetScreenBrightness_Proc 画面輝度設定");
                    
                    // The SUSI4 call reports success with a return of 0; any nonzero code is
                    // treated as failure and triggers the retry loop.
                    res = SusiVga.SusiVgaSetBacklightBrightness(0, (UInt32)val2);

                    if (res != 0)
                    {
                        // The first attempt sits outside the loop, so the worst case is 1 +
                        // hw_DeviceCheckMaxRetryCount calls. With a count of 3, that is 4 calls,
                        // each retry preceded by a reset and each failed retry followed by a
                        // sleep.
                        for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                        {
                            WDTReset_ProcBody();
                            ReaderLog.Info("SetScreenBrightness_Proc 画面輝度設定 リトライ");

                            res = SusiVga.SusiVgaSetBacklightBrightness(0, (UInt32)val2);
                            if (res == 0)
                            {
                                ReaderLog.Info("HardwareThread SetScreenBrightness_Proc 成功：Value={0}", val2);
                                baseRet = true;
                                break;
                            }
                            else
                            {
                                // The sleep follows every failed retry, including the last one, so
                                // a complete failure costs hw_DeviceCheckMaxRetryCount waits
                                // before the response goes out.
                                Thread.Sleep(hw_DeviceCheckWaitTime);
                            }
                        }
                    }
                    else
                    {
                        ReaderLog.Info("HardwareThread SetScreenBrightness_Proc 成功：Value={0}", val2);
                        baseRet = true;
                    }
                }
                while (false);
                // One error log covers both the bad-argument case and the case where all retries
                // were used up.
                if (!baseRet)
                {
                    ReaderLog.Error("SetScreenBrightness_Proc 画面輝度設定が失敗しました。");
                }
                resMsg.resultFlg = baseRet;
                sendMsg.setMsgBody(resMsg);
                sendMsg4HardwareThreadAPI(sendMsg);
                return 0;
            }
            catch (Exception ex1)
            {
                ReaderLog.Fatal("HardwareThread SetScreenBrightness_Proc error. msg={0}", ex1.Message);
                resMsg.resultFlg = false;
                sendMsg.setMsgBody(resMsg);
                sendMsg4HardwareThreadAPI(sendMsg);
                return 0;
            }
            finally
            {
                ReaderLog.Debug("HardwareThread SetScreenBrightness_Proc Exit.");
            }
        }

        /// <summary>
        /// 背面インジケーター表示処理
        /// </summary>
        internal int SetRearIndicator_Proc(in DEF_MEVT evt, in CommMessage msg)
        {
            int i;
            bool ret = false;
            int B;
            int G;
            int R;
            // I2C command table, one row per write with three strings. Column 0 is fixed. For the
            // first three rows, columns 1 and 2 are replaced below by a PWM command and a hex
            // intensity. The fourth row is fixed and always written after the three color rows.
            String[,] wkCommand = new String[,]
            {
                { "0xD8" ,"x" ,"x" },
                { "0xD8" ,"x","x" },
                { "0xD8" ,"x","x" },
                { "0xD8" ,"0x13","0x00" },
            };
            CommMessage sendMsg = new CommMessage();
            msgSetRearIndicatorMsgRes resMsg = new msgSetRearIndicatorMsgRes();
            try
            {
                msgSetRearIndicatorMsgReq reqMsg = new msgSetRearIndicatorMsgReq();
                msg.getMsgBody(ref reqMsg);

                // If any channel is outside 0..255, nothing is written, ret stays false and the
                // response is false.
                if (reqMsg.colorBlue < 0 || reqMsg.colorBlue > 255 ||
                    reqMsg.colorGreen < 0 || reqMsg.colorGreen > 255 ||
                    reqMsg.colorRed < 0 || reqMsg.colorRed > 255)
                {
                    ReaderLog.Error("SetRearIndicator_Proc 引数エラー B={0} G={1} R={2}",
                        reqMsg.colorBlue, reqMsg.colorGreen, reqMsg.colorRed);
                }
                else
                {
                    /* 光強度を組み立て */
                    if (hw_BoardType == BordType_ES1)
                    {//ES1は論理反転
                        // On ES1 boards each intensity is inverted before it is written. For
                        // example, blue 200 becomes 255 - 200 = 55, written as "37", and a request
                        // of 0 becomes 255, written as "FF".
                        B = 255 - reqMsg.colorBlue;
                        G = 255 - reqMsg.colorGreen;
                        R = 255 - reqMsg.colorRed;
                        // ToString("X") gives uppercase hex with no prefix and no padding: 10
                        // becomes "A", 255 becomes "FF" and 0 becomes "0".
                        wkCommand[0, 2] = B.ToString("X");
                        wkCommand[1, 2] = G.ToString("X");
                        wkCommand[2, 2] = R.ToString("X");
                        wkCommand[0, 1] = hw_PWMGenCommand_BLED_B;
                        wkCommand[1, 1] = hw_PWMGenCommand_BLED_G;
                        wkCommand[2, 1] = hw_PWMGenCommand_BLED_R;
                    }
                    else
                    {
                        // On non-ES1 boards the values are not inverted, and rows 1 and 2 hold red
                        // then green, whereas ES1 uses green then red. In each row the value and
                        // its PWM command are changed together, so a row always pairs a color with
                        // its own command.
                        B = reqMsg.colorBlue;
                        G = reqMsg.colorGreen;
                        R = reqMsg.colorRed;
                        wkCommand[0, 2] = B.ToString("X");
                        wkCommand[1, 2] = R.ToString("X");
                        wkCommand[2, 2] = G.ToString("X");
                        wkCommand[0, 1] = hw_PWMGenCommand_BLED_B;
                        wkCommand[1, 1] = hw_PWMGenCommand_BLED_R;
                        wkCommand[2, 1] = hw_PWMGenCommand_BLED_G;
                    }
                    // There is no attempt outside this loop, so the table is written at most
                    // hw_DeviceCheckMaxRetryCount times. A count of 0 means no write at all and a
                    // false result.
                    for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                    {
                        // The reset runs before every attempt, including the first one.
                        WDTReset_ProcBody();
                        ReaderLog.Info("SetRearIndicator_Proc 背面インジケーター設定");
                        // The whole table is handed over on each attempt, so a retry resends every
                        // row, not only the row that failed.
                        if (SusiI2CWriter(wkCommand))
                        {
                            ret = true;
                            break;
                        }
                        else
                        {
                            Thread.Sleep(hw_DeviceCheckWaitTime);
                        }
                    }
                }

                // This log covers both rejected colors and exhausted retries.
                if (!ret)
                {
                    ReaderLog.Error("SetRearIndicator_Proc 背面インジケーター表示処理失敗しました。");
                }

                resMsg.resultFlg = ret;
                sendMsg.setMsgBody(resMsg);
                sendMsg4HardwareThreadAPI(sendMsg);
                return 0;
            }
            catch (Exception ex1)
            {
                ReaderLog.Fatal("HardwareThread SetRearIndicator_Proc error. msg={0}", ex1.Message);
                resMsg.resultFlg = false;
                sendMsg.setMsgBody(resMsg);
                sendMsg4HardwareThreadAPI(sendMsg);
                return 0;
            }
            finally
            {
                ReaderLog.Debug("HardwareThread SetRearIndicator_Proc Exit.");
            }
        }

        /// <summary>
        /// NFCステータス切替処理
        /// </summary>
        internal int SetNFCStatus_Proc(in DEF_MEVT evt, in CommMessage msg)
        {
            // ch/level hold the channel to stop and ch2/level2 the channel to resume; each branch
            // below sets them before use.
            int i;
            int changeType;
            int nfcType;
            uint ch;
            String level;
            uint ch2;
            String level2;
            bool ret = false;
            CommMessage sendMsg = new CommMessage();
            msgSetNFCStatusMsgRes resMsg = new msgSetNFCStatusMsgRes();
            try
            {
                msgSetNFCStatusMsgReq reqMsg = new msgSetNFCStatusMsgReq();
                msg.getMsgBody(ref reqMsg);

                changeType = reqMsg.changeType;
                nfcType = reqMsg.nfcType;

                // changeType is accepted in 0..2 and nfcType in 1..2; anything else gets an
                // immediate false response and touches no hardware.
                if (changeType < 0 || changeType > 2 ||
                    nfcType < 1 || nfcType > 2)
                {
                    ReaderLog.Error("SetNFCStatus_Proc 引数エラー 切り替え種別={0} 対象NFC={1}",
                        changeType, nfcType);
                    resMsg.resultFlg= false;
                    sendMsg.setMsgBody(resMsg);
                    sendMsg4HardwareThreadAPI(sendMsg);
                    return 0;
                }

                // Initialization power-cycles NFC through DevicePowerInit_NFC. When the target is
                // the card side, that power result alone becomes the answer.
                if (changeType == (int)NfcStatus.INITIAL)
                {
                    ReaderLog.Info("SetNFCStatus_Proc 切り替え種別：初期化 NFC電源再投入"); 
                    ret = DevicePowerInit_NFC();
                    // Only a phone-side initialization goes on to switch waves, and only if the
                    // power cycle succeeded: NFC1 is stopped first, then NFC2 is resumed.
                    if (ret && nfcType == (int)NfcWaveSettingTarget.NFCPHONE)
                    {
                        /*NFC２側初期化の場合のみ、NFC１側の停波をかける*/
                        ch = hw_ChannelNo_Nfc1Card;
                        // Throughout this file NFC1 (card) is always driven with level "1" and
                        // NFC2 (phone) with level "0"; the third argument is 0 when stopping waves
                        // and 1 when resuming them.
                        level = "1";
                        ch2 = hw_ChannelNo_Nfc2Phone;
                        level2 = "0";
                        ReaderLog.Info("SetNFCStatus_Proc 切り替え種別：初期化 NFC1 停波");
                        // ret is cleared so that it now reflects only the stop step; the earlier
                        // power result is already known to be true here.
                        ret = false;
                        // One direct attempt, then up to hw_DeviceCheckMaxRetryCount retries, each
                        // preceded by a reset and followed by a sleep on failure. With a count of
                        // 2, the worst case is 3 calls.
                        if (NFCWavesSetting(ch, level, 0) == false)
                        {
                            for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                            {
                                /* リトライ  */
                                WDTReset_ProcBody();
                                ReaderLog.Info("SetNFCStatus_Proc 切り替え種別：初期化 NFC1 停波 リトライ");
                                if (NFCWavesSetting(ch, level, 0))
                                {
                                    ret = true;
                                    break;
                                }
                                else
                                {
                                    Thread.Sleep(hw_DeviceCheckWaitTime);
                                }
                            }
                        }
                        else
                        {
                            ret = true;
                        }

                        // NFC2 is resumed only if NFC1 was stopped. If stopping fails, ret stays
                        // false and NFC2 is left untouched.
                        if (ret)
                        {
                            ReaderLog.Info("SetNFCStatus_Proc 切り替え種別：初期化 NFC2 再開");
                            ret = false;
                            if (NFCWavesSetting(ch2, level2, 1) == false)
                            {
                                for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                                {
                                    /* リトライ  */
                                    WDTReset_ProcBody();
                                    ReaderLog.Info("SetNFCStatus_Proc 切り替え種別：初期化 NFC2 再開 リトライ");
                                    if (NFCWavesSetting(ch2, level2, 1))
                                    {
                                        ret = true;
                                        break;
                                    }
                                    else
                                    {
                                        Thread.Sleep(hw_DeviceCheckWaitTime);
                                    }
                                }
                            }
                            else
                            {
                                ret = true;
                            }
                        }
                    }
                }
                // wkTargetName is used only to label log lines.
                String wkTargetName;
                // Recovery always stops the opposite side first and resumes the requested side
                // second. For a card target, NFC2 is stopped with "0" and then NFC1 is resumed
                // with "1".
                if (changeType == (int)NfcStatus.RECOVERY)
                {
                    if (nfcType == (int)NfcWaveSettingTarget.NFCCARD)
                    {
                        /*NFC１側再開の場合、NFC２側の停波をかける*/
                        ch = hw_ChannelNo_Nfc2Phone;
                        level = "0";
                        ch2 = hw_ChannelNo_Nfc1Card;
                        level2 = "1";
                        wkTargetName = "NFC1 再開：NFC2 停波";
                    }
                    else
                    {
                        /*NFC２側再開の場合、NFC１側の停波をかける*/
                        ch = hw_ChannelNo_Nfc1Card;
                        level = "1";
                        ch2 = hw_ChannelNo_Nfc2Phone;
                        level2 = "0";
                        wkTargetName = "NFC2 再開：NFC1 停波";
                    }
                    ReaderLog.Info("SetNFCStatus_Proc 切り替え種別：再開 停波実行　" + wkTargetName);
                    // ret is cleared so that this stop step decides whether the resume step runs.
                    ret = false;
                    if (NFCWavesSetting(ch, level, 0) == false)
                    {
                        for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                        {
                            /* リトライ  */
                            WDTReset_ProcBody();
                            ReaderLog.Info("SetNFCStatus_Proc 切り替え種別：再開 停波リトライ　" + wkTargetName);
                            if (NFCWavesSetting(ch, level, 0))
                            {
                                ret = true;
                                break;
                            }
                            else
                            {
                                Thread.Sleep(hw_DeviceCheckWaitTime);
                            }
                        }
                    }
                    else
                    {
                        ret = true;
                    }

                    // The requested side is resumed only after the opposite side was stopped
                    // successfully.
                    if (ret)
                    {
                        ReaderLog.Info("SetNFCStatus_Proc 切り替え種別：再開 再開実行　" + wkTargetName);
                        ret = false;
                        if (NFCWavesSetting(ch2, level2, 1) == false)
                        {
                            for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                            {
                                /* リトライ  */
                                WDTReset_ProcBody();
                                ReaderLog.Info("SetNFCStatus_Proc 切り替え種別：再開 再開リトライ　" + wkTargetName);
                                if (NFCWavesSetting(ch2, level2, 1))
                                {
                                    ret = true;
                                    break;
                                }
                                else
                                {
                                    Thread.Sleep(hw_DeviceCheckWaitTime);
                                }
                            }
                        }
                        else
                        {
                            ret = true;
                        }
                    }
                }

                // Stopping affects only the requested side; the other side's waves are left as
                // they are.
                if (changeType == (int)NfcStatus.OFF)
                {
                    if (nfcType == (int)NfcWaveSettingTarget.NFCCARD)
                    {
                        /*NFC１側停波*/
                        ch = hw_ChannelNo_Nfc1Card;
                        level = "1";
                        wkTargetName = "NFC1 停波";
                    }
                    else
                    {
                        /*NFC２側停波*/
                        ch = hw_ChannelNo_Nfc2Phone;
                        level = "0";
                        wkTargetName = "NFC2 停波";
                    }
                    ReaderLog.Info("SetNFCStatus_Proc 切り替え種別：停波　停波実行" + wkTargetName);
                    ret = false;
                    if (NFCWavesSetting(ch, level, 0) == false)
                    {
                        for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                        {
                            /* リトライ  */
                            WDTReset_ProcBody();
                            ReaderLog.Info("SetNFCStatus_Proc 切り替え種別：停波　停波リトライ" + wkTargetName);
                            if (NFCWavesSetting(ch, level, 0))
                            {
                                ret = true;
                                break;
                            }
                            else
                            {
                                Thread.Sleep(hw_DeviceCheckWaitTime);
                            }
                        }
                    }
                    else
                    {
                        ret = true;
                    }
                }

                // The three change-type blocks are checked one after another rather than as
                // else-if. If changeType matches none of those NfcStatus values, ret stays false
                // and the request fails.
                if (!ret)
                {
                    ReaderLog.Error("SetNFCStatus_Proc NFC切り替え処理失敗しました。");
                }

                resMsg.resultFlg = ret;
                sendMsg.setMsgBody(resMsg);
                sendMsg4HardwareThreadAPI(sendMsg);
                // As in DevicePowerInit_Proc, the device check result is refreshed only after
                // success, and only when it is not already deviceValidCheckSuccess.
                if (resMsg.resultFlg)
                {
                    if (mLastDeviceValidCheckResult != deviceValidCheckSuccess)
                    {
                        RefreshLastDeviceValidCheckResult();
                    }
                }
                return 0;
            }
            catch (Exception ex1)
            {
                ReaderLog.Fatal("HardwareThread SetNFCStatus_Proc error. msg={0}", ex1.Message);
                resMsg.resultFlg = false;
                sendMsg.setMsgBody(resMsg);
                sendMsg4HardwareThreadAPI(sendMsg);
                return 0;
            }
            finally
            {
                ReaderLog.Debug("HardwareThread SetNFCStatus_Proc Exit.");
            }
        }

        /// <summary>
        /// NFC設定処理
        /// </summary>
        internal int NFCSetting_Proc(in DEF_MEVT evt, in CommMessage msg)
        {
            // Applies a separate requested state to each NFC side in one request, and tracks the
            // last applied states in mNfcCardStatus and mNfcPhoneStatus. NFC1Ret covers the
            // initialization stage, NFC2Ret the card-side operation and NFC3Ret the phone-side
            // operation.
            int i;
            int changeTypeNFC1;
            int changeTypeNFC2;
            uint ch;
            String level;
            uint ch2;
            String level2;
            bool NFC1Ret;
            bool NFC2Ret;
            bool NFC3Ret;
            CommMessage sendMsg = new CommMessage();
            msgNFCSettingMsgRes resMsg = new msgNFCSettingMsgRes();
            try
            {
                msgNFCSettingMsgReq reqMsg = new msgNFCSettingMsgReq();
                msg.getMsgBody(ref reqMsg);

                changeTypeNFC1 = reqMsg.changeTypeNFC1;
                changeTypeNFC2 = reqMsg.changeTypeNFC2;

                // Each side's change type must be in 0..2; otherwise the handler answers false at
                // once and changes no state.
                if (changeTypeNFC1 < 0 || changeTypeNFC1 > 2 ||
                    changeTypeNFC2 < 0 || changeTypeNFC2 > 2)
                {
                    ReaderLog.Error("NFCSetting_Proc 引数エラー NFC1への処理={0} NFC2への処理={1}",
                        changeTypeNFC1, changeTypeNFC2);
                    resMsg.resultFlg = false;
                    sendMsg.setMsgBody(resMsg);
                    sendMsg4HardwareThreadAPI(sendMsg);
                    return 0;
                }

                // If both requested states equal the stored ones, the handler answers true without
                // touching hardware. For example, stored card 1 and phone 2 with a request of 1
                // and 2 returns immediately; a request of 1 and 0 does not.
                if (mNfcCardStatus == changeTypeNFC1 &&//NFC1側もNFC2側も同じ処理の場合、処理をせずここでOK応答
                    mNfcPhoneStatus == changeTypeNFC2)
                {
                    ReaderLog.Info("HardwareDriver NFCSetting NFC1,2ともに同一の状態のため、処理なし");
                    resMsg.resultFlg = true;
                    sendMsg.setMsgBody(resMsg);
                    sendMsg4HardwareThreadAPI(sendMsg);
                    return 0;
                }

                // NFC1Ret starts true, so a request without initialization passes this stage.
                NFC1Ret = true;
                if (changeTypeNFC1 == (int)NfcStatus.INITIAL ||
                    changeTypeNFC2 == (int)NfcStatus.INITIAL)
                {
                    ReaderLog.Info("NFCSetting_Proc 処理種別：初期化 NFC電源再投入");
                    // The NFC power cycle runs once, even when both sides ask for initialization.
                    NFC1Ret = DevicePowerInit_NFC();
                    
                    // Wave switching follows the power cycle only when the phone side asked for
                    // initialization: NFC1 is stopped and NFC2 is resumed, with the same level
                    // pairing as SetNFCStatus_Proc.
                    if (NFC1Ret && changeTypeNFC2 == (int)NfcStatus.INITIAL)
                    {
                        /*NFC２側初期化の場合のみ、NFC１側の停波をかける*/
                        ch = hw_ChannelNo_Nfc1Card;
                        level = "1";
                        ch2 = hw_ChannelNo_Nfc2Phone;
                        level2 = "0";
                        ReaderLog.Info("NFCSetting_Proc 処理種別：初期化 NFC1 停波");
                        NFC1Ret = false;
                        if (NFCWavesSetting(ch, level, 0) == false)
                        {
                            for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                            {
                                /* リトライ  */
                                WDTReset_ProcBody();
                                ReaderLog.Info("NFCSetting_Proc 処理種別：初期化 NFC1 停波 リトライ");
                                if (NFCWavesSetting(ch, level, 0))
                                {
                                    NFC1Ret = true;
                                    // A stored status changes only at the moment its hardware call
                                    // succeeds, so a failed step leaves the previous status in
                                    // place for the next equality check.
                                    mNfcCardStatus = changeTypeNFC1;
                                    break;
                                }
                                else
                                {
                                    /* 指定時間待つ  */
                                    Thread.Sleep(hw_DeviceCheckWaitTime);
                                }
                            }
                        }
                        else
                        {
                            NFC1Ret = true;
                            mNfcCardStatus = changeTypeNFC1;
                        }

                        // NFC2 is resumed only after NFC1 stopped; the flag is cleared first so
                        // that only this resume step decides the stage result.
                        if (NFC1Ret)
                        {
                            ReaderLog.Info("NFCSetting_Proc 処理種別：初期化 NFC2 再開");
                            NFC1Ret = false;
                            if (NFCWavesSetting(ch2, level2, 1) == false)
                            {
                                for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                                {
                                    /* リトライ  */
                                    WDTReset_ProcBody();
                                    ReaderLog.Info("NFCSetting_Proc 処理種別：初期化 NFC2 再開 リトライ");
                                    if (NFCWavesSetting(ch2, level2, 1))
                                    {
                                        NFC1Ret = true;
                                        mNfcPhoneStatus = changeTypeNFC2;
                                        break;
                                    }
                                    else
                                    {
                                        /* 指定時間待つ  */
                                        Thread.Sleep(hw_DeviceCheckWaitTime);
                                    }
                                }
                            }
                            else
                            {
                                NFC1Ret = true;
                                mNfcPhoneStatus = changeTypeNFC2;
                            }
                        }
                    }
                }

                // Both flags start true, so a side whose change type matches neither RECOVERY nor
                // OFF contributes success.
                NFC2Ret = true;
                NFC3Ret = true;
                // Unlike SetNFCStatus_Proc, resuming NFC1 here does not stop NFC2 first; each side
                // is driven only by its own change type.
                if (changeTypeNFC1 == (int)NfcStatus.RECOVERY)
                {
                    /*NFC１側再開*/
                    ch2 = hw_ChannelNo_Nfc1Card;
                    level2 = "1";
                    ReaderLog.Info("NFCSetting_Proc 処理種別：NFC1 再開");
                    if (NFCWavesSetting(ch2, level2, 1) == false)
                    {
                        // The flag is cleared before retrying, so it stays false if every retry
                        // fails.
                        NFC2Ret = false;
                        for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                        {
                            /* リトライ  */
                            WDTReset_ProcBody();
                            ReaderLog.Info("NFCSetting_Proc 処理種別：NFC1 再開 リトライ");
                            if (NFCWavesSetting(ch2, level2, 1))
                            {
                                NFC2Ret = true;
                                // The card status is recorded only after this resume call
                                // succeeds.
                                mNfcCardStatus = changeTypeNFC1;
                                break;
                            }
                            else
                            {
                                /* 指定時間待つ  */
                                Thread.Sleep(hw_DeviceCheckWaitTime);
                            }
                        }
                    }
                    else
                    {
                        NFC2Ret = true;
                        mNfcCardStatus = changeTypeNFC1;
                    }
                }

                // Stopping NFC1 uses the same flag as resuming it; only one of the two blocks can
                // match a given change type.
                if (changeTypeNFC1 == (int)NfcStatus.OFF)
                {
                    /*NFC１側停波*/
                    ch = hw_ChannelNo_Nfc1Card;
                    level = "1";
                    ReaderLog.Info("NFCSetting_Proc 処理種別：NFC1 停波");
                    // Same pattern as above: one direct attempt, then up to
                    // hw_DeviceCheckMaxRetryCount retries with a reset before and a sleep after
                    // each failed one.
                    if (NFCWavesSetting(ch, level, 0) == false)
                    {
                        NFC2Ret = false;
                        for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                        {
                            /* リトライ  */
                            WDTReset_ProcBody();
                            ReaderLog.Info("NFCSetting_Proc 処理種別：NFC1 停波 リトライ");
                            if (NFCWavesSetting(ch, level, 0))
                            {
                                NFC2Ret = true;
                                mNfcCardStatus = changeTypeNFC1;
                                break;
                            }
                            else
                            {
                                /* 指定時間待つ  */
                                Thread.Sleep(hw_DeviceCheckWaitTime);
                            }
                        }
                    }
                    else
                    {
                        NFC2Ret = true;
                        mNfcCardStatus = changeTypeNFC1;
                    }
                }

                // Phone-side recovery resumes NFC2 with level "0", independent of what was done to
                // NFC1 above.
                if (changeTypeNFC2 == (int)NfcStatus.RECOVERY)
                {
                    /*NFC２側再開*/
                    ch2 = hw_ChannelNo_Nfc2Phone;
                    level2 = "0";
                    ReaderLog.Info("NFCSetting_Proc 処理種別：NFC2 再開");
                    if (NFCWavesSetting(ch2, level2, 1) == false)
                    {
                        // NFC3Ret holds the phone-side outcome and is cleared before the retries.
                        NFC3Ret = false;
                        for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                        {
                            /* リトライ  */
                            WDTReset_ProcBody();
                            ReaderLog.Info("NFCSetting_Proc 処理種別：NFC2 再開 リトライ");
                            if (NFCWavesSetting(ch2, level2, 1))
                            {
                                NFC3Ret = true;
                                mNfcPhoneStatus = changeTypeNFC2;
                                break;
                            }
                            else
                            {
                                /* 指定時間待つ  */
                                Thread.Sleep(hw_DeviceCheckWaitTime);
                            }
                        }
                    }
                    else
                    {
                        NFC3Ret = true;
                        mNfcPhoneStatus = changeTypeNFC2;
                    }
                }

                // Phone-side stop targets NFC2 with level "0" and flag 0.
                if (changeTypeNFC2 == (int)NfcStatus.OFF)
                {
                    /*NFC２側停波*/
                    ch = hw_ChannelNo_Nfc2Phone;
                    level = "0";
                    ReaderLog.Info("NFCSetting_Proc 処理種別：NFC2 停波");
                    if (NFCWavesSetting(ch, level, 0) == false)
                    {
                        NFC3Ret = false;
                        for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                        {
                            /* リトライ  */
                            WDTReset_ProcBody();
                            ReaderLog.Info("NFCSetting_Proc 処理種別：NFC2 停波 リトライ");
                            if (NFCWavesSetting(ch, level, 0))
                            {
                                NFC3Ret = true;
                                mNfcPhoneStatus = changeTypeNFC2;
                                break;
                            }
                            else
                            {
                                /* 指定時間待つ  */
                                Thread.Sleep(hw_DeviceCheckWaitTime);
                            }
                        }
                    }
                    else
                    {
                        NFC3Ret = true;
                        mNfcPhoneStatus = changeTypeNFC2;
                    }
                }

                // All three stages must succeed. For example, NFC1 RECOVERY with NFC2 OFF skips
                // initialization (NFC1Ret true); if the NFC1 resume succeeds but the NFC2 stop
                // fails every retry, NFC3Ret is false and the response is false, even though
                // mNfcCardStatus was already updated.
                if (NFC1Ret && NFC2Ret && NFC3Ret)
                {
                    resMsg.resultFlg = true;
                    ReaderLog.Info("HardwareThread NFCSetting_Proc 成功");
                }
                else
                {
                    resMsg.resultFlg = false;
                    ReaderLog.Error("NFCSetting_Proc NFC設定失敗しました。");
                }

                sendMsg.setMsgBody(resMsg);
                sendMsg4HardwareThreadAPI(sendMsg);
                // The device check refresh follows the same rule as in the other NFC and power
                // handlers.
                if (resMsg.resultFlg)
                {
                    if (mLastDeviceValidCheckResult != deviceValidCheckSuccess)
                    {
                        RefreshLastDeviceValidCheckResult();
                    }
                }
                return 0;
            }
            catch (Exception ex1)
            {
                ReaderLog.Fatal("HardwareThread NFCSetting_Proc error. msg={0}", ex1.Message);
                resMsg.resultFlg = false;
                sendMsg.setMsgBody(resMsg);
                sendMsg4HardwareThreadAPI(sendMsg);
                return 0;
            }
            finally
            {
                ReaderLog.Debug("HardwareThread NFCSetting_Proc Exit.");
            }
        }

        /// <summary>
        /// 券面照明点灯消灯処理
        /// </summary>
        internal int LightSwitch_Proc(in DEF_MEVT evt, in CommMessage msg)
        {
            int i;
            int val;
            bool ret = false;
            // Two-row I2C table: row 0 gets the OCR LED PWM command and the intensity, and row 1
            // is fixed and written after it.
            String[,] wkCommand = new String[,]
            {
                { "D8" ,"x" ,"x" },
                { "D8" ,"0x13","0x00" }
            };
            CommMessage sendMsg = new CommMessage();
            msgLightSwitchMsgRes resMsg = new msgLightSwitchMsgRes();
            try
            {
                msgLightSwitchMsgReq reqMsg = new msgLightSwitchMsgReq();
                msg.getMsgBody(ref reqMsg);

                val = reqMsg.brightnessValue;
                // Intensity must be in 0..255; anything else is answered with false and no write.
                if (val < 0 || val > 255)
                {
                    ReaderLog.Error("LightSwitch_Proc 引数エラー val={0}", val);
                    resMsg.resultFlg = false;
                    sendMsg.setMsgBody(resMsg);
                    sendMsg4HardwareThreadAPI(sendMsg);
                    return 0;
                }
                /* 光強度を組み立て */
                wkCommand[0, 2] = val.ToString("X");

                // Row 0 now holds the OCR LED command plus the hex intensity set just above; for
                // example, 128 is written as "80" and 0 as "0".
                wkCommand[0, 1] = hw_PWMGenCommand_OcrLED;

                // As with the rear indicator, every write happens inside the loop, so the table is
                // written at most hw_DeviceCheckMaxRetryCount times, with a reset before each
                // write.
                for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                {
                    WDTReset_ProcBody();
                    ReaderLog.Info("LightSwitch_Proc 券面照明設定");
                    if (SusiI2CWriter(wkCommand))
                    {
                        ret = true;
                        break;
                    }
                    else
                    {
                        // The sleep follows each failed write, including the last one.
                        Thread.Sleep(hw_DeviceCheckWaitTime);
                    }
                }

                if (!ret)
                {
                    ReaderLog.Error("LightSwitch_Proc 券面照明点灯消灯 失敗しました。");
                }

                resMsg.resultFlg = ret;
                sendMsg.setMsgBody(resMsg);
                sendMsg4HardwareThreadAPI(sendMsg);
                return 0;
            }
            catch (Exception ex1)
            {
                ReaderLog.Fatal("HardwareThread LightSwitch_Proc error. msg={0}", ex1.Message);
                resMsg.resultFlg = false;
                sendMsg.setMsgBody(resMsg);
                sendMsg4HardwareThreadAPI(sendMsg);
                return 0;
            }
            finally
            {
                ReaderLog.Debug("HardwareThread LightSwitch_Proc Exit.");
            }
        }

        /// <summary>
        /// Log callback that ignores the level argument and writes every message at Info, prefixed
        /// with "WPFLibrary ".
        /// </summary>
        private void WPFLibrary_LogCallback(int level, string msg)
        {
            ReaderLog.Info("WPFLibrary " + msg);
        }

        /// <summary>
        /// 描画前初期化
        /// </summary>
        internal int InitDraw_Proc(in DEF_MEVT evt, in CommMessage msg)
        {
            CommMessage sendMsg = new CommMessage();
            msgInitDrawMsgRes resMsg = new msgInitDrawMsgRes();
            try
            {
                ReaderLog.Debug("HardwareThread InitDraw_Proc 開始");
                msgInitDrawMsgReq reqMsg = new msgInitDrawMsgReq();
                msg.getMsgBody(ref reqMsg);

                // The target window is stored before the null check, so a request carrying null
                // clears DrawingTargetWindow. An object that is not a Window makes the cast throw,
                // and the catch block answers false.
                DrawingTargetWindow = (Window)reqMsg.trgWindow;
                // A null window is answered with false right away.
                if (DrawingTargetWindow == null)
                {
                    resMsg.resultFlg = false;
                    ReaderLog.Error("HardwareThread InitDraw_Proc ArgumentOutofRange error.");
                    sendMsg.setMsgBody(resMsg);
                    sendMsg4HardwareThreadAPI(sendMsg);
                    return 0;
                }

                return 0;
            }
            catch (Exception ex1)
            {
                // A failed cast or a failed body read ends up here and produces a false response.
                ReaderLog.Fatal("HardwareThread InitDraw_Proc error. msg={0}", ex1.Message);
                resMsg.resultFlg = false;
                sendMsg.setMsgBody(resMsg);
                sendMsg4HardwareThreadAPI(sendMsg);
                return 0;
            }
            finally
            {
                ReaderLog.Debug("HardwareThread InitDraw_Proc Exit.");
            }
        }

        /// <summary>
        /// 描画開始
        /// </summary>
        internal int StartDraw_Proc(in DEF_MEVT evt, in CommMessage msg)
        {
            int i;
            bool ret = false;
            CommMessage sendMsg = new CommMessage();
            msgStartDrawMsgRes resMsg = new msgStartDrawMsgRes();
            try
            {
                ReaderLog.Info("StartDraw_Proc 描画開始");
                // libSPMonitor.Start is tried up to hw_DeviceCheckMaxRetryCount times, with no
                // reset between tries. A count of 0 means Start is never called, and the response
                // is false.
                for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                {
                    if (libSPMonitor.Start())
                    {
                        ret = true;
                        break;
                    }
                    else
                    {
                        // The wait runs after each failed Start, including the last one, before
                        // the response is sent.
                        Thread.Sleep(hw_DeviceCheckWaitTime);
                    }
                }

                if (!ret)
                {
                    ReaderLog.Error("StartDraw_Proc 描画開始 失敗しました。");
                }

                // The response carries true only if some Start call returned true within the
                // allowed attempts.
                resMsg.resultFlg = ret;
                sendMsg.setMsgBody(resMsg);
                sendMsg4HardwareThreadAPI(sendMsg);
                return 0;
            }
            catch (Exception ex1)
            {
                ReaderLog.Fatal("HardwareThread StartDraw_Proc error. msg={0}", ex1.Message);
                resMsg.resultFlg = false;
                sendMsg.setMsgBody(resMsg);
                sendMsg4HardwareThreadAPI(sendMsg);
                return 0;
            }
            finally
            {
                ReaderLog.Debug("HardwareThread StartDraw_Proc Exit.");
            }
        }
    }
}
