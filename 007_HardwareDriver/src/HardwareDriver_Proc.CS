using EvdeLio;
using Susi4.APIs;
using Susi4.Libraries;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using static EvdeLio.Commons;
using static EvdeLio.SmartGuard;
using static EvdeLio.SmartGuard.Device;

namespace HardwareDriver
{
    /// <summary>
    /// ハードウェア制御クラス
    /// </summary>
    public partial class HardwareDriver
    {
        #region HardwareThread内部メソッド（メッセージ受信時処理）

        /// <summary>
        /// 描画停止
        /// </summary>
        /// <param name="evt">  イベント種別 </param>
        /// <param name="msg">     受信メッセージ </param>
        /// <returns>
        /// 0固定
        /// </returns>
        internal int StopDraw_Proc(in DEF_MEVT evt, in EvdeLio.CommMessage msg)
        {
            bool ret = false;
            EvdeLio.CommMessage sendMsg = new EvdeLio.CommMessage();
            EvdeLio.msgStopDrawMsgRes body = new EvdeLio.msgStopDrawMsgRes();

            try
            {
                EvdeLio.ReaderLog.Info("StopDraw_Proc 描画停止");

                // DEEPエンジン通信スレッド停止要求を投げる
                for (int i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                {
                    if (this.libSPMonitor.Stop() == true)
                    {
                        ret = true;
                        break;
                    }
                    System.Threading.Thread.Sleep(hw_DeviceCheckWaitTime);
                }

                if (ret == false)
                {
                    EvdeLio.ReaderLog.Info("StopDraw_Proc 描画停止 失敗しました。");
                }

                // 戻り値設定
                body.resultFlg = ret;

                // 応答メッセージ作成
                sendMsg.setMsgBody(body);

                // HardwareThreadAPI応答メッセージ 送信
                this.sendMsg4HardwareThreadAPI(sendMsg);

            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Fatal("HardwareThread StopDraw_Proc error. msg={0}", e.Message);

                // 戻り値設定
                body.resultFlg = false;

                // 応答メッセージ作成
                sendMsg.setMsgBody(body);

                // HardwareThreadAPI応答メッセージ 送信
                this.sendMsg4HardwareThreadAPI(sendMsg);
            }
            finally
            {
                EvdeLio.ReaderLog.Debug("HardwareThread StopDraw_Proc Exit.");
            }

            return 0;
        }

        /// <summary>
        /// 描画再開
        /// </summary>
        /// <param name="evt">  イベント種別 </param>
        /// <param name="msg">     受信メッセージ </param>
        /// <returns>
        /// 0固定
        /// </returns>
        internal int ResumeDraw_Proc(in DEF_MEVT evt, in EvdeLio.CommMessage msg)
        {
            bool ret = false;
            EvdeLio.CommMessage sendMsg = new EvdeLio.CommMessage();
            EvdeLio.msgResumeDrawMsgRes body = new EvdeLio.msgResumeDrawMsgRes();

            try
            {
                EvdeLio.ReaderLog.Info("ResumeDraw_Proc 描画再開");

                // DEEPエンジン通信スレッド再開要求を投げる
                for (int i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                {
                    if (this.libSPMonitor.Resume() == true)
                    {
                        ret = true;
                        break;
                    }
                    System.Threading.Thread.Sleep(hw_DeviceCheckWaitTime);
                }

                if (ret == false)
                {
                    EvdeLio.ReaderLog.Error("ResumeDraw_Proc 描画再開 失敗しました。");
                }

                // 戻り値設定
                body.resultFlg = ret;

                // 応答メッセージ作成
                sendMsg.setMsgBody(body);

                // HardwareThreadAPI応答メッセージ 送信
                this.sendMsg4HardwareThreadAPI(sendMsg);

            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Fatal("HardwareThread ResumeDraw_Proc error. msg={0}", e.Message);

                // 戻り値設定
                body.resultFlg = false;

                // 応答メッセージ作成
                sendMsg.setMsgBody(body);

                // HardwareThreadAPI応答メッセージ 送信
                this.sendMsg4HardwareThreadAPI(sendMsg);
            }
            finally
            {
                EvdeLio.ReaderLog.Debug("HardwareThread ResumeDraw_Proc Exit.");
            }

            return 0;
        }

        /// <summary>
        /// 描画終了
        /// </summary>
        /// <param name="evt">  イベント種別 </param>
        /// <param name="msg">     受信メッセージ </param>
        /// <returns>
        /// 0固定
        /// </returns>
        internal int ExitDraw_Proc(in DEF_MEVT evt, in EvdeLio.CommMessage msg)
        {
            bool ret = false;
            EvdeLio.CommMessage sendMsg = new EvdeLio.CommMessage();
            EvdeLio.msgExitDrawMsgRes body = new EvdeLio.msgExitDrawMsgRes();

            try
            {
                EvdeLio.ReaderLog.Info("ExitDraw_Proc 描画終了");
                
                // DEEPエンジン通信スレッド停止要求を投げ、停止できたら解放する
                for (int i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                {
                    if (this.libSPMonitor.Stop() == true)
                    {
                        this.libSPMonitor.Dispose();
                        this.libSPMonitor = null;
                        ret = true;
                        break;
                    }
                    System.Threading.Thread.Sleep(hw_DeviceCheckWaitTime);
                }

                if (ret == false)
                {
                    EvdeLio.ReaderLog.Error("ExitDraw_Proc 描画終了 失敗しました。");
                }

                // 戻り値設定
                body.resultFlg = ret;

                // 応答メッセージ作成
                sendMsg.setMsgBody(body);

                // HardwareThreadAPI応答メッセージ 送信
                this.sendMsg4HardwareThreadAPI(sendMsg);

            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Fatal("HardwareThread ExitDraw_Proc error. msg={0}", e.Message);

                // 戻り値設定
                body.resultFlg = false;

                // 応答メッセージ作成
                sendMsg.setMsgBody(body);

                // HardwareThreadAPI応答メッセージ 送信
                this.sendMsg4HardwareThreadAPI(sendMsg);
            }
            finally
            {
                EvdeLio.ReaderLog.Debug("HardwareThread ExitDraw_Proc Exit.");
            }

            return 0;
        }

        /// <summary>
        /// デバイス接続確認
        /// </summary>
        /// <param name="evt">  イベント種別 </param>
        /// <param name="msg">     受信メッセージ </param>
        /// <returns>
        /// 0固定
        /// </returns>
        internal int DeviceValidCheck_Proc(in DEF_MEVT evt, in EvdeLio.CommMessage msg)
        {
            EvdeLio.CommMessage sendMsg = new EvdeLio.CommMessage();
            EvdeLio.msgDeviceValidCheckMsgRes body = new EvdeLio.msgDeviceValidCheckMsgRes();

            try
            {
                if (!mDeviceValidCheckInitialized && !mDeviceValidCheckTimerRunning)
                {
                    RefreshLastDeviceValidCheckResult();
                }

                int result = mLastDeviceValidCheckResult;

                // 戻り値設定
                body.resultValue = result;

                // 応答メッセージ作成
                sendMsg.setMsgBody(body);

                // HardwareThreadAPI応答メッセージ 送信
                this.sendMsg4HardwareThreadAPI(sendMsg);

            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Fatal("HardwareThread DeviceValidCheck_Proc error. msg={0}", e.Message);

                // 戻り値設定
                body.resultValue = 0;

                // 応答メッセージ作成
                sendMsg.setMsgBody(body);

                // HardwareThreadAPI応答メッセージ 送信
                this.sendMsg4HardwareThreadAPI(sendMsg);
            }
            finally
            {
                EvdeLio.ReaderLog.Debug("HardwareThread DeviceValidCheck_Proc Exit.");
            }

            return 0;
        }

        /// <summary>
        /// デバイス接続確認本体
        /// </summary>
        /// <returns>
        /// 接続確認結果（各デバイスのビットの論理和）
        /// </returns>
        internal int DeviceValidCheck_ProcBody()
        {
            try
            {
                // デバイスマネージャーのリスト取得
                EvdeLio.ReaderLog.Debug("DeviceValidCheck_Proc デバイスマネージャーのリスト取得");
                var devMan = new DeviceManager();
                devMan.GetDeviceManagerList();

                // LCD接続確認
                int lcdResult = CheckDeviceStatus(devMan, hw_DeviceNameLCD, 1, DeviceSearchType.ByName);

                // 安価カメラ接続確認
                int faceResult = CheckDeviceStatus(devMan, hw_DeviceNameFaceCamera, 2, DeviceSearchType.ByName);

                // 高価カメラ接続確認
                int ocrResult = CheckDeviceStatus(devMan, hw_DeviceNameOcrCamera, 4, DeviceSearchType.ByName);

                // NFCリーダー1接続確認
                int nfc1Result = CheckDeviceByInstancePath(devMan, hw_DeviceInstancePath_Nfc1, 8);

                // NFCリーダー2接続確認
                int nfc2Result = CheckDeviceByInstancePath(devMan, hw_DeviceInstancePath_Nfc2, (int)VALID_CHECK_NFC2_SUCCESS);

                // 音声デバイス接続確認
                int audioResult = CheckDeviceStatus(devMan, hw_DeviceNameAudioCodec, (int)VALID_CHECK_AUDIO_SUCCESS, DeviceSearchType.ByName);

                // テンキー
                int tenkeyResult = 0;
                if (tenkeyConnectStat == true)
                {
                    tenkeyResult = CheckDeviceStatus(devMan, hw_DeviceID_10Key, (int)VALID_CHECK_TENKEY_SUCCESS, DeviceSearchType.ByDeviceId);
                }

                return lcdResult | faceResult | ocrResult | nfc1Result | nfc2Result | audioResult | tenkeyResult;
            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Fatal("HardwareThread DeviceValidCheck_Proc error. msg={0}", e.Message);
                return 0;
            }
            finally
            {
                EvdeLio.ReaderLog.Debug("HardwareThread DeviceValidCheck_ProcBody Exit.");
            }

        }

        /// <summary>
        /// NFC接続インジケータ制御
        /// </summary>
        /// <param name="evt">  イベント種別 </param>
        /// <param name="msg">     受信メッセージ </param>
        /// <returns>
        /// 0固定
        /// </returns>
        internal int SetNFCIndicator_Proc(in DEF_MEVT evt, in EvdeLio.CommMessage msg)
        {
            bool ret = false;
            int blue = 0, green = 0, red = 0;
            string[,] cmdData = new string[,] { { "0xD8", "x", "x" }, { "0xD8", "x", "x" }, { "0xD8", "x", "x" }, { "0xD8", "0x13", "0x00" } };

            EvdeLio.CommMessage sendMsg = new EvdeLio.CommMessage();
            EvdeLio.msgSetNFCIndicatorMsgRes body = new EvdeLio.msgSetNFCIndicatorMsgRes();

            try
            {
                // 引数を構造体に変換
                msgSetNFCIndicatorMsgReq req = new msgSetNFCIndicatorMsgReq();
                msg.getMsgBody(ref req);

                // 引数範囲チェック
                if (!(req.colorBlue >= 0 && req.colorBlue <= 255 &&
                     req.colorGreen >= 0 && req.colorGreen <= 255 &&
                     req.colorRed >= 0 && req.colorRed <= 255))
                {
                    EvdeLio.ReaderLog.Error("SetNFCIndicator_Proc 引数エラー B={0} G={1} R={2}", req.colorBlue, req.colorGreen, req.colorRed);
                }
                else
                {
                    // 値変換
                    if (hw_BoardType == BordType_ES1)
                    {
                        // ES1
                        blue = 0xFF - req.colorBlue;
                        green = 0xFF - req.colorGreen;
                        red = 0xFF - req.colorRed;
                    }
                    else 
                    {
                        // ESV3
                        blue = req.colorBlue;
                        green = req.colorGreen;
                        red = req.colorRed;
                    }


                    // I2Cコマンド・データ作成
                    cmdData[0, 2] = blue.ToString("X");
                    cmdData[1, 2] = red.ToString("X");
                    cmdData[2, 2] = green.ToString("X");
                    cmdData[0, 1] = hw_PWMGenCommand_NLED_B;
                    cmdData[1, 1] = hw_PWMGenCommand_NLED_R;
                    cmdData[2, 1] = hw_PWMGenCommand_NLED_G;

                    for (int i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                    {
                        // WDTリセット（個別処理でPWM出力したらやめるので邪魔されないよい）
                        WDTReset_ProcBody();

                        EvdeLio.ReaderLog.Info("SetNFCIndicator_Proc NFCインジケーター設定");
                        if (SusiI2CWriter(cmdData) == true)
                        {
                            ret = true;
                            break;
                        }
                        System.Threading.Thread.Sleep(hw_DeviceCheckWaitTime);
                    }

                    if (ret == false)
                    {
                        EvdeLio.ReaderLog.Error("SetNFCIndicator_Proc NFCインジケーター表示処理失敗しました。");
                    }
                }


                // 戻り値設定
                body.resultFlg = ret;

                // 応答メッセージ作成
                sendMsg.setMsgBody(body);

                // HardwareThreadAPI応答メッセージ 送信
                this.sendMsg4HardwareThreadAPI(sendMsg);

            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Fatal("HardwareThread SetNFCIndicator_Proc error. msg={0}", e.Message);

                // 戻り値設定
                body.resultFlg = false;

                // 応答メッセージ作成
                sendMsg.setMsgBody(body);

                // HardwareThreadAPI応答メッセージ 送信
                this.sendMsg4HardwareThreadAPI(sendMsg);
            }
            finally
            {
                EvdeLio.ReaderLog.Debug("HardwareThread SetNFCIndicator_Proc Exit.");
            }

            return 0;
        }

        /// <summary>
        /// ハードウェア制御スレッド終了
        /// </summary>
        /// <param name="evt">  イベント種別 </param>
        /// <param name="msg">     受信メッセージ </param>
        /// <returns>
        /// 0固定
        /// </returns>
        internal int HardwareThreadEnd_Proc(in DEF_MEVT evt, in EvdeLio.CommMessage msg)
        {
            EvdeLio.CommMessage sendMsg = new EvdeLio.CommMessage();
            EvdeLio.msgHardwareThreadEndMsgRes body = new EvdeLio.msgHardwareThreadEndMsgRes();

            try
            {
                // 終了処理開始
                EvdeLio.ReaderLog.Info("HardwareThreadEnd_Proc SCardコンテキスト解放");
                ReleaseSCardContext();
                EvdeLio.ReaderLog.Info("HardwareThreadEnd_Proc ハードウェア制御スレッド終了");

                // 内部状態設定
                mThisHardwareThreadStatus = false;
                mThisHardwareThreadEvent.Set();

                // 戻り値設定
                body.resultFlg = true;

                // 応答メッセージ作成
                sendMsg.setMsgBody(body);

                // HardwareThreadAPI応答メッセージ 送信
                this.sendMsg4HardwareThreadAPI(sendMsg);

            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Fatal("HardwareThread HardwareThreadEnd_Proc error. msg={0}", e.Message);

                // 戻り値設定
                body.resultFlg = false;

                // 応答メッセージ作成
                sendMsg.setMsgBody(body);

                // HardwareThreadAPI応答メッセージ 送信
                this.sendMsg4HardwareThreadAPI(sendMsg);
            }
            finally
            {
                EvdeLio.ReaderLog.Debug("HardwareThread HardwareThreadEnd_Proc Exit.");
            }

            return 0;
        }

        /// <summary>
        /// GPIO_PWM初期化
        /// </summary>
        /// <param name="evt">  イベント種別 </param>
        /// <param name="msg">     受信メッセージ </param>
        /// <returns>
        /// 0固定
        /// </returns>
        internal int Init_GPIO_PWM_Proc(in DEF_MEVT evt, in EvdeLio.CommMessage msg)
        {
            EvdeLio.CommMessage sendMsg = new EvdeLio.CommMessage();
            EvdeLio.msgInitGpioPwmMsgRes body = new EvdeLio.msgInitGpioPwmMsgRes();

            try
            {
                EvdeLio.ReaderLog.Info("Init_GPIO_PWM_Proc GPIO_PWM初期化");

                // 戻り値設定
                body.resultFlg = PWMInit();

                // 応答メッセージ作成
                sendMsg.setMsgBody(body);

                // HardwareThreadAPI応答メッセージ 送信
                this.sendMsg4HardwareThreadAPI(sendMsg);

            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Fatal("HardwareThread Init_GPIO_PWM_Proc error. msg={0}", e.Message);

                // 戻り値設定
                body.resultFlg = false;

                // 応答メッセージ作成
                sendMsg.setMsgBody(body);

                // HardwareThreadAPI応答メッセージ 送信
                this.sendMsg4HardwareThreadAPI(sendMsg);
            }
            finally
            {
                EvdeLio.ReaderLog.Debug("HardwareThread Init_GPIO_PWM_Proc Exit.");
            }

            return 0;
        }

        /// <summary>
        /// BLEDスイッチ制御
        /// </summary>
        /// <param name="evt">  イベント種別 </param>
        /// <param name="msg">     受信メッセージ </param>
        /// <returns>
        /// 0固定
        /// </returns>
        internal int BLEDSwitchControl_Proc(in DEF_MEVT evt, in EvdeLio.CommMessage msg)
        {
            EvdeLio.CommMessage sendMsg = new EvdeLio.CommMessage();
            EvdeLio.msgBLEDSwitchControlRes body = new EvdeLio.msgBLEDSwitchControlRes();

            try
            {
                EvdeLio.ReaderLog.Info("BLEDSwitchControl_ProcBody 開始");

                // 戻り値設定
                body.resultFlg = BLEDSwitchControl_ProcBody();

                // 応答メッセージ作成
                sendMsg.setMsgBody(body);

                // HardwareThreadAPI応答メッセージ 送信
                this.sendMsg4HardwareThreadAPI(sendMsg);

            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Fatal("HardwareThread BLEDSwitchControl_Proc error. msg={0}", e.Message);

                // 戻り値設定
                body.resultFlg = false;

                // 応答メッセージ作成
                sendMsg.setMsgBody(body);

                // HardwareThreadAPI応答メッセージ 送信
                this.sendMsg4HardwareThreadAPI(sendMsg);
            }
            finally
            {
                EvdeLio.ReaderLog.Debug("HardwareThread BLEDSwitchControl_Proc Exit.");
            }

            return 0;
        }

        /// <summary>
        /// Vbus電圧供給ONメソッド
        /// </summary>
        /// <param name="argBus">Bus情報</param>
        /// <returns>true:成功、false:失敗</returns>
        private bool VbusOn(UInt32 argBus)
        {
            try
            {
                UInt32 trgtBus = argBus;
                UInt32 trgtPin = 1;                                     // VBUSピン番号
                UInt32 trgtLevel = (uint)Susi4.APIs.GPIO_LEVEL.High;    // オン
                if (SusiGPIO.SusiGPIOSetLevel(trgtBus, trgtPin, trgtLevel) == (uint)Susi4.APIs.SUSI_STATUS.SUSI_STATUS_SUCCESS)
                {
                    //ログ処理は冗長するため、しない
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Fatal("HWCtrl VbusOn error. msg={0}", e.Message);
                return false;

            }

        }

        /// <summary>
        /// Vbus電圧供給OFFメソッド
        /// </summary>
        /// <param name="argBus">Bus情報</param>
        /// <returns>true:成功、false:失敗</returns>
        private bool VbusOff(UInt32 argBus)
        {
            try
            {
                UInt32 trgtBus = argBus;
                UInt32 trgtPin = 1;                                      // VBUSピン番号
                UInt32 trgtLevel = (uint)Susi4.APIs.GPIO_LEVEL.Low;      // オフ
                if (SusiGPIO.SusiGPIOSetLevel(trgtBus, trgtPin, trgtLevel) == (uint)Susi4.APIs.SUSI_STATUS.SUSI_STATUS_SUCCESS)
                {
                    //ログ処理は冗長するため、しない
                    return true;
                }
                else
                {
                    return false;

                }
            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Fatal("HWCtrl VbusOff error. msg={0}", e.Message);
                return false;

            }
        }

        /// <summary>
        /// Vbus電圧供給ONメソッド リトライ付き
        /// </summary>
        /// <param name="argBus">Bus情報</param>
        /// <returns>true:成功、false:失敗</returns>
        private bool VbusOnRetry(UInt32 argBus)
        {
            try
            {
                int i;
                bool ret = false;
                for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                {
                    // WDTリセット（個別処理でVbusOnしたらやめるので邪魔されないよい）
                    WDTReset_ProcBody();

                    EvdeLio.ReaderLog.Info("VbusOnRetry リトライ {0}回目", i + 1);

                    // I2C接続NFCのVBUSに電源供給
                    if (VbusOn(argBus) == true)
                    {
                        ret = true;
                        break;
                    }
                    System.Threading.Thread.Sleep(hw_DeviceCheckWaitTime);
                }

                return ret;
            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Fatal("HWCtrl VbusOnRetry error. msg={0}", e.Message);
                return false;
            }

        }

        /// <summary>
        /// Vbus電圧供給OFFメソッド リトライ付き
        /// </summary>
        /// <param name="argBus">Bus情報</param>
        /// <returns>true:成功、false:失敗</returns>
        private bool VbusOffRetry(UInt32 argBus)
        {
            try
            {
                int i;
                bool ret = false;
                for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                {
                    // WDTリセット（個別処理でVbusOffしたらやめるので邪魔されないよい）
                    WDTReset_ProcBody();

                    EvdeLio.ReaderLog.Info("VbusOffRetry リトライ {0}回目", i + 1);

                    // I2C接続NFCのVBUSへの電源供給停止
                    if (VbusOff(argBus) == true)
                    {
                        EvdeLio.ReaderLog.Info("VbusOffRetry 成功");
                        ret = true;
                        break;
                    }
                    System.Threading.Thread.Sleep(hw_DeviceCheckWaitTime);
                }

                return ret;
            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Fatal("HWCtrl VbusOffRetry error. msg={0}", e.Message);
                return false;
            }

        }

        private bool EnsureSCardContext()
        {
            lock (mSCardContextLock)
            {
                if (mSCardContext != IntPtr.Zero)
                {
                    UInt32 readerLen = 0;
                    SCardListReaders(mSCardContext, null, null, ref readerLen);
                    if (readerLen == 0)
                    {
                        EvdeLio.ReaderLog.Debug("NFCリーダー一覧を取得できませんでした。コンテキストを解放して再確立します。");
                        ReleaseSCardContext();
                    }
                    else
                    {
                        EvdeLio.ReaderLog.Debug("NFCリーダー一覧を取得できたのでコンテキストは有効です。");
                        return true;
                    }
                }

                int result = SCardEstablishContext(SCARD_SCOPE_SYSTEM, IntPtr.Zero, IntPtr.Zero, out mSCardContext);
                if (result != (int)DEF_RTNVAL.SCARD_S_SUCCESS)
                {
                    mSCardContext = IntPtr.Zero;
                    EvdeLio.ReaderLog.Warn("SCardEstablishContext failed: 0x{0:X}", result);
                    return false;
                }

                EvdeLio.ReaderLog.Info("SCardEstablishContext succeeded.");
                return true;
            }
        }

        internal void ReleaseSCardContext()
        {
            lock (mSCardContextLock)
            {
                if (mSCardContext != IntPtr.Zero)
                {
                    int result = SCardReleaseContext(mSCardContext);
                    if (result == (int)DEF_RTNVAL.SCARD_S_SUCCESS)
                    {
                        EvdeLio.ReaderLog.Info("SCardReleaseContext succeeded.");
                    }
                    else
                    {
                        EvdeLio.ReaderLog.Warn("SCardReleaseContext failed: 0x{0:X}", result);
                    }

                    mSCardContext = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// NFC通信停止・再開
        /// </summary>
        /// <param name="trgNfc">対象NFC</param>
        /// <param name="trgEndNum">対象NFCの番号</param>
        /// <param name="trgCmd">実行コマンド</param>
        /// <returns>true:成功、false:失敗</returns>
        private bool NFCWavesSetting(UInt32 trgNfc, string trgEndNum, int trgCmd)
        {
            IntPtr hCard = IntPtr.Zero;

            try
            {
                if (!EnsureSCardContext())
                {
                    return false;
                }

                UInt32 readerLen = 0;
                SCardListReaders(mSCardContext, null, null, ref readerLen);
                byte[] mszReaders = new byte[readerLen];
                SCardListReaders(mSCardContext, null, mszReaders, ref readerLen);
                string[] aReaders = System.Text.Encoding.ASCII.GetString(mszReaders).Split(new char[] { (char)0 }, StringSplitOptions.RemoveEmptyEntries);

                int idx = -1;
                if (aReaders.Length == 0)
                {
                    return false;
                }
                else
                {
                    bool getFlg = false;
                    foreach (string aName in aReaders)
                    {
                        //PORT（NFC読取り部の#1（PORT1）か#2（PORT2））の判定はUSBポートI/Fは末尾の1文字（1か2で判定する）
                        string endString = aName.ToString().Substring(aName.Length - 1);
                        idx++;
                        if (endString == trgEndNum)
                        {
                            getFlg = true;
                            break;
                        }
                    }

                    if (getFlg == false)
                    {
                        return false;
                    }
                }

                //2.	カードリーダとの接続確立（ダイレクト接続、プロトコル指定なし）
                UInt32 acPro;
                if (SCardConnect(mSCardContext, aReaders[idx], 3u, 0u, out hCard, out acPro) != (int)DEF_RTNVAL.SCARD_S_SUCCESS)
                {
                    hCard = IntPtr.Zero;
                    ReleaseSCardContext();
                    return false;
                }

                //3.	実行コマンドを設定する
                string actionString = string.Empty;
                switch (trgCmd)
                {
                    case (int)DEF_NFC_COMMAND.STOP:
                        actionString = CMD_NFCStopWaves;
                        break;
                    case (int)DEF_NFC_COMMAND.RESTART:
                        actionString = CMD_NFCReStartWaves;
                        break;
                    default:
                        EvdeLio.ReaderLog.Error("NFCWavesSetting 引数エラー：実行コマンド trgCmd={0}", trgCmd);
                        return false;
                }

                int cmdLen = actionString.Length / 2;
                byte[] sendBuffer = new byte[cmdLen];
                for (int i = 0; i < cmdLen; i++)
                {
                    sendBuffer[i] = System.Convert.ToByte(actionString.Substring(i * 2, 2), hw_PWMGenSpecifiedBase_I2CWriter);
                }

                byte[] receiveBuffer = new byte[256];
                UInt32 dataLength = 0;
                UInt32 controlCode = SCARD_CTL_CODE_3500;

                // SCardControl関数を使用して、ドライバにコマンドを送信
                if (SCardControl(hCard, controlCode, sendBuffer, (UInt32)sendBuffer.Length, receiveBuffer, (UInt32)receiveBuffer.Length, out dataLength) != (int)DEF_RTNVAL.SCARD_S_SUCCESS)
                {
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Fatal("HWCtrl NFCWavesSetting error. msg={0}", e.Message);
                ReleaseSCardContext();
                return false;
            }
            finally
            {
                if (hCard != IntPtr.Zero)
                {
                    int result = SCardDisconnect(hCard, (UInt32)SCARD_DISPOSITION.SCARD_LEAVE_CARD);
                    if (result == (int)DEF_RTNVAL.SCARD_S_SUCCESS)
                    {
                        EvdeLio.ReaderLog.Info("SCardDisconnect succeeded.");
                    }
                    else
                    {
                        EvdeLio.ReaderLog.Warn("SCardDisconnect failed: 0x{0:X}", result);
                    }
                }
            }
        }
        /// <summary>
        /// CPUファンチェック処理
        /// </summary>
        /// <returns>true:成功、false:失敗</returns>
        private bool CPUFanCheck()
        {
            UInt32 currentRpm = 0;

            try
            {
                //ファン仕様を取得し、現在の設定内容を把握する
                EvdeLio.ReaderLog.Info("CPUFanCheck 現在の設定を取得開始");

                // ファンの設定情報を取得
                if (SusiFan.SusiFanControlGetConfig((uint)hw_FanID, ref FanConfig) != (uint)SUSI_STATUS.SUSI_STATUS_SUCCESS)
                {
                    for (int i = 0; i < hw_FancheckMaxRetryCount; i++)
                    {
                        if (SusiFan.SusiFanControlGetConfig((uint)hw_FanID, ref FanConfig) == (uint)SUSI_STATUS.SUSI_STATUS_SUCCESS)
                        {
                            cpufanstat = true;
                            break;
                        }
                        System.Threading.Thread.Sleep(hw_FancheckWaittime);
                    }

                    if (cpufanstat != true)
                    {
                        EvdeLio.ReaderLog.Fatal("CPUFanが異常です。現在の回転設定を取得できません。");
                        return false;
                    }
                }

                cpufanstat = false;
                
                //チェック回数によってPWM指定値を変更する
                int checkCnt = 1;
                uint setPwm = 0;
                do
                {
                    if(checkCnt == 1)
                    {
                        //1回目のチェックは正常値とのチェック
                        setPwm = (uint)hw_Fancheck_Pwm1;
                    }
                    else
                    {
                        //2回目はFAN異常値でチェック
                        setPwm = (uint)hw_Fan_FaultPwm;
                    }

                    EvdeLio.ReaderLog.Debug(string.Concat("対象PWM：", setPwm.ToString()));

                    //回転数を上げてみて回転数の取得が出来るか確認する
                    EvdeLio.ReaderLog.Info("CPUFanCheck 回転数上昇開始");
                    FanConfig.Mode = (uint)SUSI_FAN_CONTROL_MODE.SUSI_FAN_CONTROL_MODE_MANUALLY;
                    FanConfig.PWM = setPwm;
                    if (SusiFan.SusiFanControlSetConfig((uint)hw_FanID, ref FanConfig) != (uint)SUSI_STATUS.SUSI_STATUS_SUCCESS)
                    {
                        for (int i = 0; i < hw_FancheckMaxRetryCount; i++)
                        {
                            if (SusiFan.SusiFanControlSetConfig((uint)hw_FanID, ref FanConfig) == (uint)SUSI_STATUS.SUSI_STATUS_SUCCESS)
                            {
                                cpufanstat = true;
                                break;
                            }
                            System.Threading.Thread.Sleep(hw_FancheckWaittime);
                        }

                        if (cpufanstat != true)
                        {
                            EvdeLio.ReaderLog.Fatal("CPUFanが異常です。回転数を上昇させられませんでした。");
                            return false;
                        }
                    }
                    cpufanstat = false;

                    EvdeLio.ReaderLog.Info("CPUFanCheck 回転数確認開始");
                    uint maxRotation = (uint)hw_Fan_FaultRotation;

                    for (int i = 0; i < hw_Fancheck_Maxtime; i += hw_Fancheck_Interval)
                    {
                        if (SusiBoard.SusiBoardGetValue((uint)hw_FanID, ref currentRpm) == (uint)SUSI_STATUS.SUSI_STATUS_SUCCESS)
                        {
                            EvdeLio.ReaderLog.Info(string.Concat("CPUFan取得回転数：", currentRpm.ToString(),
                                                            "、期待回転閾値：", maxRotation.ToString()));
                            if (currentRpm >= maxRotation)
                            {
                                cpufanstat = true;
                                break;
                            }
                        }
                        System.Threading.Thread.Sleep(hw_Fancheck_Interval);
                    }

                    //正常に取得できていたら、ループ終了する
                    if(cpufanstat == true)
                    {
                        break;
                    }
                    else
                    {
                        checkCnt++;
                        EvdeLio.ReaderLog.Debug(string.Concat("チェックcnt：", checkCnt.ToString()));
                    }
                }
                while(checkCnt <= hw_FancheckCheckCount);   //つまり、2回目でも失敗したら終了する


                //最大の回転数ではない場合、NGとする（回転設定は戻す）
                if (cpufanstat != true)
                {
                    EvdeLio.ReaderLog.Fatal("CPUFanが異常です。最大回転数ではありません。");
                }

                EvdeLio.ReaderLog.Info("CPUFanCheck 確認後回転数設定開始");
                bool cpufanConfigstat = false;
                FanConfig.Mode = (uint)SUSI_FAN_CONTROL_MODE.SUSI_FAN_CONTROL_MODE_AUTO;
                if (FanConfig.AutoControl.OpMode != (uint)SUSI_FAN_OPERATION_MODE.FAN_OP_MODE_LEVEL
                    || FanConfig.AutoControl.MaxRPM != hw_FanSpeed_high
                    || FanConfig.AutoControl.MinRPM != hw_FanSpeed_low)
                {
                    FanConfig.AutoControl.OpMode = (uint)SUSI_FAN_OPERATION_MODE.FAN_OP_MODE_LEVEL;
                    FanConfig.AutoControl.MaxRPM = hw_FanSpeed_high;
                    FanConfig.AutoControl.MinRPM = hw_FanSpeed_low;
                }

                if (SusiFan.SusiFanControlSetConfig((uint)hw_FanID, ref FanConfig) != (uint)SUSI_STATUS.SUSI_STATUS_SUCCESS)
                {
                    for (int i = 0; i < hw_FancheckMaxRetryCount; i++)
                    {
                        if (SusiFan.SusiFanControlSetConfig((uint)hw_FanID, ref FanConfig) == (uint)SUSI_STATUS.SUSI_STATUS_SUCCESS)
                        {
                            cpufanConfigstat = true;
                            break;
                        }
                        System.Threading.Thread.Sleep(hw_FancheckWaittime);
                    }

                    if (cpufanConfigstat != true)
                    {
                        EvdeLio.ReaderLog.Fatal("CPUFanが異常です。回転設定を戻せませんでした。");
                        return false;
                    }
                }
                else
                {
                    cpufanConfigstat = true;
                }




                if (cpufanstat && cpufanConfigstat)
                {
                    EvdeLio.ReaderLog.Info("CPUFanCheck 正常終了");
                    return true;
                }
                else
                {
                    EvdeLio.ReaderLog.Info("CPUFanCheck 異常終了_回転異常か設定が戻らない");
                    return false;
                }

            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Fatal("HWCtrl CPUFanCheck error. msg={0}", e.Message);
                return false;
            }
        }


        /// <summary>
        /// PWM初期化
        /// </summary>
        /// <returns>true:成功、false:失敗</returns>
        private bool PWMInit()
        {
            //ES1仕様の場合、LANポートを有効にするならGPIO拡張チップ（I2C）経由でWakeUpピン（WOL有効化）をHigh設定する必要がある
            string[,] cmdDataES1 = new string[,]{
                { "0x42", "0x02", "0x38" },             //I2Cアドレス : 16進数 2バイト（マイコン向け出力指定）
                { "0x42", "0x03", "0x05" } };           //ONアドレス : WakeUpをData4（bit4）に設定し出力モードで出力

            //ESV3仕様の場合、System制御ビットは、DResetピン制御ビットと、BLEDピン制御ビットに別れているので、処理を変更する
            string[,] cmdDataESv3 = new string[,] {
                { "0x42", "0x02", "0x38" },             //I2Cアドレス : 16進数 2バイト（マイコン向け出力指定）
                { "0x42", "0x02", "0x3A" } };           //ONアドレス : DReset（bit7）、BLED（bit4）に設定し出力モードで出力
                
            //使用する仕様の処理に切り替え
            string[,] cmdData = (hw_BoardType == BordType_ES1) ? cmdDataES1 : cmdDataESv3;


            try
            {
                int i;
                bool ret = false;
                
                //ドライババグ対策により、一発でI2C制御がうまくいかないので、
                //GPIO拡張有効化、FACOM MCU無効化完了品の場合、NFC BOCチェックで、各種１回だけNFCの通信の状態を見る
                if (I2C_GPIO_PWM_Settiing())
                {
                    I2CReset_NfcOC_Check();
                    if (GPIO_Reset_CheckRes == false)
                    {
                        //NFC BOCチェックが行われないかNG判定の場合はやり直し
                        for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                        {
                            if (I2C_GPIO_PWM_Settiing())
                            {
                                I2CReset_NfcOC_Check();
                                if (GPIO_Reset_CheckRes == true)
                                {
                                    ret = true;
                                    break;
                                }
                            }
                        }
                        //リトライも失敗した場合もけっきょくエラー
                        if (!ret)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }

                //BLEDの点灯切り替え
                EvdeLio.ReaderLog.Info("PWMInit BLEDの点灯切り替え開始");
                ret = BLEDSwitchControl_ProcBody();
                if (ret != true)
                {
                    return false;
                }
                
                //WDTの有効かをここで実施
                EvdeLio.ReaderLog.Info("PWMInit WDT有効化開始");
                ret = false;
                
                //WDTであるPWM0のバグ対策として、リトライ処理する
                for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                {
                    if (SusiI2CWriter(cmdData) == true)
                    {
                        ret = true;
                        break;
                    }
                    System.Threading.Thread.Sleep(hw_DeviceCheckWaitTime);
                }

                if (ret != true)
                {
                    return false;
                }
                //最後に、AudioAmpゲイン設定
                EvdeLio.ReaderLog.Info("PWMInit AudioAmp ゲイン設定（最大）開始");
                ret = AudioAmpGainSettiing(true);
                if (ret != true)
                {
                    return false;
                }

                EvdeLio.ReaderLog.Info("PWMInit 終了");

                return true;
            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Fatal("HWCtrl PWMInit error. msg={0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// BLEDスイッチ制御
        /// </summary>
        /// <returns>true:成功、false:失敗</returns>
        private bool BLEDSwitchControl_ProcBody()
        {
            //ES1仕様の場合
            string[,] cmdDataES1 = new string[,]{
                { "0x42", "0x02", "0x38" },             //I2Cアドレス : 16進数 2バイト（マイコン向け出力指定）
                { "0x42", "0x03", "0x05" },             //ONアドレス : DReset-Lo、BLED-Lo、BUZZER-Lo
                { "0x42", "0x02", "0x39" },             //I2Cアドレス : 16進数 2バイト（マイコン向け出力指定）
                { "0x42", "0x03", "0x05" },             //ONアドレス : DReset-Lo、BLED-Lo、BUZZER-Lo
                { "0x42", "0x02", "0x38" },             //I2Cアドレス : 16進数 2バイト（マイコン向け出力指定）
                { "0x42", "0x03", "0x05" } };           //ONアドレス : DReset-Lo、BLED-Lo、BUZZER-Lo

            //ESV3仕様の場合、System制御ビットは、DResetピン制御ビットと、BLEDピン制御ビットに別れているので、処理を変更する
            //DRESETビットをLoにする
            //BLEDビットをHighにする
            //DRESETビットをLoに戻す
            string[,] cmdDataESv3 = new string[,] {
                { "0x42", "0x02", "0x38" },             //DReset-Lo
                { "0x42", "0x02", "0x39" },             //DReset-Hi、BLED-HI
                { "0x42", "0x02", "0x38" }              //DReset-Lo
                };

            //各仕様の処理を使用するように切り替え
            string[,] cmdData = (hw_BoardType == BordType_ES1) ? cmdDataES1 : cmdDataESv3;

            try
            {
                EvdeLio.ReaderLog.Info("BLEDSwitchControl_ProcBody BLEDの点灯切り替え開始");

                int i;
                bool ret = false;

                //WDT有効化で失敗している場合もあるため、リトライ処理
                for (i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                {
                    if (SusiI2CWriter(cmdData) == true)
                    {
                        ret = true;
                        break;
                    }
                    System.Threading.Thread.Sleep(hw_DeviceCheckWaitTime);
                }

                if (ret != true)
                {
                    return false;
                }

                EvdeLio.ReaderLog.Info("BLEDSwitchControl_ProcBody 終了");

                return true;
            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Fatal("HWCtrl BLEDSwitchControl_ProcBody error. msg={0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// I2C書込みメソッド
        /// </summary>
        /// <param name="trgCmdDat">アドレス・コマンド・書込みデータの組</param>
        /// <returns>true:成功、false:失敗</returns>
        private bool SusiI2CWriter(string[,] trgCmdDat)
        {
            int trgCnt;
            UInt32 result;
            UInt32 trgAddr = 0;
            UInt32 trgCmd = 0;
            UInt32 trgDatLen = 0;
            //Byte型にしているため2桁固定
            byte[] trgDat = new byte[1];

            bool ret = true;

            trgCnt = trgCmdDat.GetLength(0);

            try
            {
                EvdeLio.ReaderLog.Debug("HWCtrl SusiI2CWriter 開始");

                UInt32 trgBusNum;
                //拡張I2Cと通常I2Cを切り替える
                if (hw_Susi_i2c_Id == hw_SUSII2C_ID_EXT)
                {
                    //拡張I2Cバス
                    trgBusNum = 0;
                }
                else
                {
                    //通常バス
                    trgBusNum = 1;
                }

                for (int i = 0; i < trgCnt; i++)
                {
                    trgAddr = System.Convert.ToUInt32(trgCmdDat[i, 0], hw_PWMGenSpecifiedBase_I2CWriter);      //対象I2Cアドレス：0x42を想定
                    trgCmd = System.Convert.ToUInt32(trgCmdDat[i, 1], hw_PWMGenSpecifiedBase_I2CWriter);        //対象I2Ccmd：0x02を想定
                    trgDat = Common.StringToByteArray(trgCmdDat[i, 2]);
                    trgDatLen = 1;
                    result = SusiI2C.SusiI2CWriteTransfer(trgBusNum, trgAddr, trgCmd, trgDat, trgDatLen);
                    if (result != (uint)Susi4.APIs.SUSI_STATUS.SUSI_STATUS_SUCCESS)
                    {
                        EvdeLio.ReaderLog.Debug("HWCtrl SusiI2CWriter 書込み失敗：addr=0x" + Convert.ToString(trgAddr, hw_PWMGenSpecifiedBase_I2CWriter) +
                            ", cmd=0x" + Convert.ToString(trgCmd, hw_PWMGenSpecifiedBase_I2CWriter) + ", data=" + trgCmdDat[i, 2]);
                        EvdeLio.ReaderLog.Debug("結果コード：" + result.ToString());
                        ret = false;
                        break;
                    }
                    
                    EvdeLio.ReaderLog.Debug("HWCtrl SusiI2CWriter 書込み成功：addr=0x" + Convert.ToString(trgAddr, hw_PWMGenSpecifiedBase_I2CWriter) +
                                                ", cmd=0x" + Convert.ToString(trgCmd, hw_PWMGenSpecifiedBase_I2CWriter) + ", data=" + trgCmdDat[i, 2]);
                    EvdeLio.ReaderLog.Debug("結果コード：" + result.ToString());
                }


                EvdeLio.ReaderLog.Debug("HWCtrl SusiI2CWriter 書込み終了：" + ret.ToString());
                return ret;
            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Fatal("HWCtrl SusiI2CWriter error. msg={0}", e.Message);
                return false;
            }
        }

        #endregion
    }

}
