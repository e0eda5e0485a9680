/*
 * Request/response API for the hardware worker thread: switching the NFC readers, setting the
 * indicator lamp brightness and NFC indicator colour, controlling drawing, checking device
 * validity, initialising GPIO/PWM and ending the worker itself. Each call takes _lockobj, builds a
 * CommMessage (either with a typed body or with only a message ID) and posts it with
 * sendMsg4HardwareThread. It then blocks on mThisHardwareThreadAPIEvent for up to
 * hw_ReceiveWaitTime and dequeues one reply from mThisHardwareThreadAPIRcvQueue. A reply counts
 * only if its message ID matches the expected response ID, and its result flag or value becomes
 * the return value. On timeout the caller clears mThisHardwareThreadStatus, signals
 * mThisHardwareThreadEvent, and joins the worker for 1000 ms before aborting it. InitDraw does not
 * message the worker; it configures a screen-capture library in a local retry loop.
 */
using EvdeLio;
using LibSPMonitor;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows;

namespace HardwareDriver
{
    public partial class HardwareDriver
    {
        /***************************************/
        /*                                     */
        /* API実装部開始                       */
        /*                                     */
        /***************************************/

        //ic卡感应区点灯/指示ランプ点灯/指示ランプ制御

        /// <summary>
        /// NFC1,2のオン、点灯、感度が同時の場合は個別処理となる
        /// </summary>
        /// <param name="ChangeType">0：No change（処理無し）、1：Turn on、2：Turn off</param>
        /// <param name="NFCType">1：NFC（ICCARD）、2：NFC（携帯）</param>
        /// <returns>true：success、false：failed</returns>
        public bool SetNFCStatus(int ChangeType, int NFCType)
        {
            bool ret = false;
            // Holding _lockobj for the whole round trip keeps at most one of these requests
            // outstanding at a time. This matters because every API in this class waits on the
            // same reply event and reads the same reply queue. A second caller blocks here until
            // the first caller's reply has been read or its timeout has been handled.
            lock (_lockobj)
            {
                try
                {
                    ReaderLog.Info("HardwareDriver SetNFCStatus 開始");

                    /* パラメータチェック */
                    if (ChangeType < 0 || ChangeType > 2 || NFCType < 1 || NFCType > 2)
                    {
                        // Reached when ChangeType is outside 0..2 or NFCType is outside 1..2. For
                        // example, (3, 1) or (1, 0) ends here with false and no message is posted,
                        // so the worker thread only ever receives in-range values from this
                        // method.
                        ReaderLog.Warn("HardwareDriver SetNFCStatus ArgumentOutofRange Error");
                        return false;
                    }

                    /* メッセージパケット作成・デバイス状態確認スレッドへ通知 */
                    CommMessage sendMsg = new CommMessage();
                    // The body carries both arguments unchanged, and setMsgBody packs it into
                    // sendMsg. One call changes one NFC device, selected by NFCType. The reply is
                    // later accepted only if it carries DEF_MSGID_SET_NFC_STATUS_RES.
                    msgSetNFCStatusMsgReq msgBody = new msgSetNFCStatusMsgReq();
                    msgBody.changeType = ChangeType;
                    msgBody.nfcType = NFCType;
                    sendMsg.setMsgBody(msgBody);
                    // A result other than SUCCESS means the request was not handed to the worker
                    // thread. There is then no reply to wait for, so the method returns false at
                    // once without touching the event or queue.
                    if (sendMsg4HardwareThread(sendMsg) != ResultCode.SUCCESS)
                    {
                        ReaderLog.Warn("HardwareDriver SetNFCStatus sendMsg4HardwareThread Error");
                        return false;
                    }

                    ReaderLog.Info("HardwareDriver SetNFCStatus スレッドへメッセージ送信開始");
                    ReaderLog.Info("応答待機時間 hw_ReceiveWaitTime：" + hw_ReceiveWaitTime.ToString());

                    /* 応答待ち・受信判定、処理結果取得 */
                    if (mThisHardwareThreadAPIEvent.WaitOne(hw_ReceiveWaitTime))
                    {
                        // WaitOne returned true, meaning the reply event was signalled. TryDequeue
                        // can still find the queue empty; that case is treated as failure and the
                        // method does not wait again.
                        CommMessage rcvMessage;
                        bool res = mThisHardwareThreadAPIRcvQueue.TryDequeue(out rcvMessage);
                        if (res == false)
                        {
                            ReaderLog.Warn("Not exist rcvmsg");
                            return false;
                        }

                        /* 処理結果取得からの設定 */
                        if (rcvMessage.head.messageID == CommMessage.DEF_MSGID_SET_NFC_STATUS_RES)
                        {
                            ReaderLog.Info("HardwareDriver SetNFCStatus メッセージ受信");
                            // The reply's ID matches this request, so its body is unpacked into a
                            // msgSetNFCStatusMsgRes and resultFlg becomes the return value. A
                            // false here is a failure reported by the worker, not a communication
                            // failure.
                            msgSetNFCStatusMsgRes resBody = new msgSetNFCStatusMsgRes();
                            rcvMessage.getMsgBody(ref resBody);
                            ret = resBody.resultFlg;
                            ReaderLog.Info("HardwareDriver SetNFCStatus スレッド処理結果：" + ret.ToString());
                        }
                        else
                        {
                            // A reply with any other ID has already been removed from the queue by
                            // TryDequeue. It is therefore consumed and discarded, and this call
                            // reports false.
                            ReaderLog.Warn("Invalid messageID={0}", rcvMessage.head.messageID);
                            ret = false;
                        }
                    }
                    else
                    {
                        // No reply arrived within hw_ReceiveWaitTime. The flag
                        // mThisHardwareThreadStatus is cleared and mThisHardwareThreadEvent is set
                        // before joining, so the worker has both a signal and a flag to act on. If
                        // the thread has not exited within 1000 ms, it is aborted. In every case
                        // this call returns false.
                        ReaderLog.Info("HardwareDriver SetNFCStatus 応答待ちタイムアウト");
                        /* タイムアウト発生の為、処理スレッド強制終了 */
                        mThisHardwareThreadStatus = false;
                        mThisHardwareThreadEvent.Set();
                        if (!mThisHardwareThread.Join(1000))
                        {
                            mThisHardwareThread.Abort();
                        }

                        ret = false;
                    }

                    return ret;
                }
                catch (Exception e)
                {
                    // Any exception raised inside the try is logged as fatal and mapped to false.
                    // This includes exceptions from building or sending the message, waiting,
                    // dequeuing, or unpacking the reply. Leaving the lock block releases _lockobj
                    // on this path as well.
                    ReaderLog.Fatal("HardwareDriver SetNFCStatus error. msg={0}", e.Message);
                    return false;
                }
                finally
                {
                    // The finally runs on every exit from the try, including the early
                    // argument-check returns, so each call writes exactly one Exit debug line.
                    ReaderLog.Debug("HardwareDriver SetNFCStatus Exit.");
                }
            }
        }

        /// <summary>
        /// NFC1、NFC2の状態変更
        /// </summary>
        /// <param name="ChangeTypeNFC1">0：No change（処理無し）、1：Turn on、2：Turn off</param>
        /// <param name="ChangeTypeNFC2">0：No change（処理無し）、1：Turn on、2：Turn off</param>
        /// <returns>0：success1：failed（例外エラー）</returns>
        public bool NFCSetting(int ChangeTypeNFC1, int ChangeTypeNFC2)
        {
            bool ret = false;
            lock (_lockobj)
            {
                try
                {
                    // Both target values are logged before validation, so rejected calls still
                    // leave a record of what was asked for.
                    ReaderLog.Info("HardwareDriver NFCSetting 開始 NFC1 Change To {0}, NFC2 Change To {1}", ChangeTypeNFC1, ChangeTypeNFC2);

                    /* パラメータチェック */
                    if (ChangeTypeNFC1 < 0 || ChangeTypeNFC1 > 2
                        || ChangeTypeNFC2 < 0 || ChangeTypeNFC2 > 2)
                    {
                        // Each value must lie in 0..2. One bad value rejects the whole call, so
                        // neither NFC change is sent. For example, (1, 3) returns false here even
                        // though 1 is valid.
                        ReaderLog.Warn("HardwareDriver NFCSetting ArgumentOutofRange Error");
                        return false;
                    }

                    /* 状態が同一なら処理を行わない */
                    if (mNfcCardStatus == ChangeTypeNFC1 && mNfcPhoneStatus == ChangeTypeNFC2)
                    {
                        // Short-circuit: when the requested values equal mNfcCardStatus and
                        // mNfcPhoneStatus, the method returns true without sending a message.
                        // Example: with cached values (1, 2), NFCSetting(1, 2) ends here.
                        // NFCSetting(1, 0) does not end here, because 0 differs from the cached 2,
                        // even though 0 means no change. This method only reads the two cached
                        // fields.
                        ReaderLog.Info("HardwareDriver NFCSetting NFC1,2ともに同一の状態のため、処理なし");
                        return true;
                    }

                    /* メッセージパケット作成・デバイス状態確認スレッドへ通知 */
                    CommMessage sendMsg = new CommMessage();
                    // A single request carries both NFC changes, so the worker receives them
                    // together rather than as two SetNFCStatus round trips.
                    msgNFCSettingMsgReq msgBody = new msgNFCSettingMsgReq();
                    msgBody.changeTypeNFC1 = ChangeTypeNFC1;
                    msgBody.changeTypeNFC2 = ChangeTypeNFC2;
                    sendMsg.setMsgBody(msgBody);
                    if (sendMsg4HardwareThread(sendMsg) != ResultCode.SUCCESS)
                    {
                        // If sending fails, neither change is requested, and the cached statuses
                        // checked above are left as they were by this method.
                        ReaderLog.Warn("HardwareDriver NFCSetting sendMsg4HardwareThread Error");
                        return false;
                    }

                    ReaderLog.Info("HardwareDriver NFCSetting スレッドへメッセージ送信開始");
                    ReaderLog.Info("応答待機時間 hw_ReceiveWaitTime：" + hw_ReceiveWaitTime.ToString());

                    /* 応答待ち・受信判定、処理結果取得 */
                    if (mThisHardwareThreadAPIEvent.WaitOne(hw_ReceiveWaitTime))
                    {
                        CommMessage rcvMessage;
                        bool res = mThisHardwareThreadAPIRcvQueue.TryDequeue(out rcvMessage);
                        if (res == false)
                        {
                            ReaderLog.Warn("Not exist rcvmsg");
                            return false;
                        }

                        /* 処理結果取得からの設定 */
                        if (rcvMessage.head.messageID == CommMessage.DEF_MSGID_NFC_SETTING_RES)
                        {
                            ReaderLog.Info("HardwareDriver NFCSetting メッセージ受信");
                            msgNFCSettingMsgRes resBody = new msgNFCSettingMsgRes();
                            rcvMessage.getMsgBody(ref resBody);
                            // resultFlg is the only outcome returned for both readers. A caller
                            // cannot tell from this value which of the two changes, if any,
                            // failed.
                            ret = resBody.resultFlg;
                            ReaderLog.Info("HardwareDriver NFCSetting スレッド処理結果：" + ret.ToString());
                        }
                        else
                        {
                            ReaderLog.Warn("Invalid messageID={0}", rcvMessage.head.messageID);
                            ret = false;
                        }
                    }
                    else
                    {
                        // Same timeout handling as SetNFCStatus: the worker is flagged, signalled,
                        // joined for 1000 ms and aborted if it is still running, and the call
                        // returns false.
                        ReaderLog.Info("HardwareDriver NFCSetting 応答待ちタイムアウト");
                        /* タイムアウト発生の為、処理スレッド強制終了 */
                        mThisHardwareThreadStatus = false;
                        mThisHardwareThreadEvent.Set();
                        if (!mThisHardwareThread.Join(1000))
                        {
                            mThisHardwareThread.Abort();
                        }

                        ret = false;
                    }

                    return ret;
                }
                catch (Exception e)
                {
                    // Exceptions are logged as fatal and become false, so a caller sees the same
                    // result for a thrown error as for a rejected argument or a timeout.
                    ReaderLog.Fatal("HardwareDriver NFCSetting error. msg={0}", e.Message);
                    return false;
                }
                finally
                {
                    ReaderLog.Debug("HardwareDriver NFCSetting Exit.");
                }
            }
        }

        /// <summary>
        /// 指示ランプ(DL)状態変更
        /// </summary>
        /// <param name="BrightnessValue">
        /// 輝度値0～255
        /// 0未満または255超：エラー</param>
        /// <returns>true：success、false：failed</returns>
        public bool LightSwitch(int BrightnessValue)
        {
            bool ret = false;
            lock (_lockobj)
            {
                try
                {
                    ReaderLog.Info("HardwareDriver LightSwitch 開始");

                    /* パラメータチェック */
                    if (BrightnessValue < 0 || BrightnessValue > 255)
                    {
                        // Brightness outside 0..255 is refused before any message is built. The
                        // bounds 0 and 255 themselves are accepted.
                        ReaderLog.Warn("HardwareDriver LightSwitch ArgumentOutofRange Error");
                        return false;
                    }

                    /* メッセージパケット作成・デバイス状態確認スレッドへ通知 */
                    CommMessage sendMsg = new CommMessage();
                    msgLightSwitchMsgReq msgBody = new msgLightSwitchMsgReq();
                    // The value is forwarded unchanged. This method does no scaling or rounding;
                    // 128 is sent as 128.
                    msgBody.brightnessValue = BrightnessValue;
                    sendMsg.setMsgBody(msgBody);
                    if (sendMsg4HardwareThread(sendMsg) != ResultCode.SUCCESS)
                    {
                        ReaderLog.Warn("HardwareDriver LightSwitch sendMsg4HardwareThread Error");
                        return false;
                    }

                    ReaderLog.Info("HardwareDriver LightSwitch スレッドへメッセージ送信開始");
                    ReaderLog.Info("応答待機時間 hw_ReceiveWaitTime：" + hw_ReceiveWaitTime.ToString());
                    
                    /* 応答待ち・受信判定、処理結果取得 */
                    if (mThisHardwareThreadAPIEvent.WaitOne(hw_ReceiveWaitTime))
                    {
                        CommMessage rcvMessage;
                        bool res = mThisHardwareThreadAPIRcvQueue.TryDequeue(out rcvMessage);
                        if (res == false)
                        {
                            ReaderLog.Warn("Not exist rcvmsg");
                            return false;
                        }

                        /* 処理結果取得からの設定 */
                        if (rcvMessage.head.messageID == CommMessage.DEF_MSGID_LIGHT_SWITCH_RES)
                        {
                            ReaderLog.Info("HardwareDriver LightSwitch メッセージ受信");
                            msgLightSwitchMsgRes resBody = new msgLightSwitchMsgRes();
                            rcvMessage.getMsgBody(ref resBody);
                            // Only a reply carrying DEF_MSGID_LIGHT_SWITCH_RES reaches this point.
                            // Its resultFlg is both logged and returned.
                            ret = resBody.resultFlg;
                            ReaderLog.Info("HardwareDriver LightSwitch スレッド処理結果：" + ret.ToString());
                        }
                        else
                        {
                            ReaderLog.Warn("Invalid messageID={0}", rcvMessage.head.messageID);
                            ret = false;
                        }
                    }
                    else
                    {
                        // On timeout the worker is stopped in the same way as in the NFC APIs, so
                        // any later request depends on a worker being available again.
                        ReaderLog.Info("HardwareDriver LightSwitch 応答待ちタイムアウト");
                        /* タイムアウト発生の為、処理スレッド強制終了 */
                        mThisHardwareThreadStatus = false;
                        mThisHardwareThreadEvent.Set();
                        if (!mThisHardwareThread.Join(1000))
                        {
                            mThisHardwareThread.Abort();
                        }

                        ret = false;
                    }

                    return ret;
                }
                catch (Exception e)
                {
                    ReaderLog.Fatal("HardwareDriver LightSwitch error. msg={0}", e.Message);
                    return false;
                }
                finally
                {
                    ReaderLog.Debug("HardwareDriver LightSwitch Exit.");
                }
            }
        }

        /// <summary>
        /// 描画初期化
        /// </summary>
        /// <returns>0：success1：failed（例外エラー）</returns>
        [Obsolete("Windowがシリアル化対象でないため処理間の受け渡しができないので、描画処理はハードウェア制御から画面側に移動しました。")]
        public bool InitDraw(System.Windows.Window window)
        {
            // This method never posts a message to the worker thread. The lock only serialises it
            // with the other APIs, and because Thread.Sleep runs inside the lock, every other API
            // call waits through all the retries.
            lock (_lockobj)
            {
                try
                {
                    ReaderLog.Info("HardwareDriver InitDraw 開始");
                    /* パラメータチェック */
                    if (window == null)
                    {
                        // Only a null window is rejected here. The log line reuses the generic
                        // out-of-range wording even though the check is a null check.
                        ReaderLog.Warn("HardwareDriver InitDraw ArgumentOutofRange Error");
                        return false;
                    }

                    Boolean sts = false;

                    ReaderLog.Info("InitDraw 描画初期化");

                    // Calls Config up to hw_DeviceCheckMaxRetryCount times, and each attempt
                    // replaces libSPMonitor with a fresh instance built for the window. If the
                    // count is 0 or negative, no attempt runs and sts stays false. Example: with a
                    // count of 3 and every Config failing, three instances are built and three
                    // sleeps of hw_DeviceCheckWaitTime run before false is returned. One of those
                    // sleeps follows the last attempt.
                    for (int i = 0; i < hw_DeviceCheckMaxRetryCount; i++)
                    {
                        libSPMonitor = new FormCaptureToSPMonitorLib(window);
                        // The callback is assigned to a field and also placed into the config
                        // below, so the capture library logs through WPFLibrary_LogCallback.
                        logMsgCallback = WPFLibrary_LogCallback;

                        //SP連携設定を作成して編集
                        ReaderLog.Info("HardwareThread InitDraw libSPMonitorに引数セット");
                        FormCaptureToSPMonitorLib.SPMonitorConfig config = new FormCaptureToSPMonitorLib.SPMonitorConfig()
                        {
                            logMsgCb = logMsgCallback,
                            targetHide = FormCaptureToSPMonitorLib.HideMode.None  // DRAW: 描画のみ（隠さない）
                        };

                        //コンフィグ設定
                        ReaderLog.Info("HardwareThread InitDraw libSPMonitorコンフィグ設定");
                        // A true result from Config ends the loop immediately, skipping the sleep.
                        // libSPMonitor then holds the instance that was configured successfully.
                        if (libSPMonitor.Config(config))
                        {
                            ReaderLog.Info("HardwareThread InitDraw コンフィグ設定成功");
                            sts = true;
                            break;
                        }

                        Thread.Sleep(hw_DeviceCheckWaitTime);
                    }

                    if (!sts)
                    {
                        // Failure is only logged and reported as false. libSPMonitor still refers
                        // to the instance from the last attempt, whose Config call did not
                        // succeed.
                        ReaderLog.Error("InitDraw 描画初期化 失敗しました。");
                    }

                    return sts;
                }
                catch (Exception e)
                {
                    // Exceptions are logged as fatal, including any thrown by the library
                    // constructor or by Config, and the method returns false with no further
                    // retries.
                    ReaderLog.Fatal("HardwareDriver InitDraw error. msg={0}", e.Message);
                    return false;
                }
                finally
                {
                    ReaderLog.Debug("HardwareDriver InitDraw Exit.");
                }
            }
        }


        //OSD描画開始
        /// <summary>
        /// OSD描画開始
        /// </summary>
        /// <returns>0：success1：failed（例外エラー）</returns>
        [Obsolete("Windowがシリアル化対象でないため処理間の受け渡しができないので、描画処理はハードウェア制御から画面側に移動しました。")]
        public bool StartDraw()
        {
            bool ret = false;
            lock (_lockobj)
            {
                /* メッセージパケット作成・デバイス状態確認スレッドへ通知 */
                CommMessage sendMsg = new CommMessage();
                // Only the header is set. The request has no body, so the message ID alone selects
                // the operation on the worker side.
                sendMsg.setMsgHead(CommMessage.DEF_MSGID_START_DRAW_REQ);

                // Here the send happens before the try. An exception from sendMsg4HardwareThread
                // therefore leaves this method without passing through its catch, and a failed
                // send returns without writing the finally's Exit log.
                if (sendMsg4HardwareThread(sendMsg) != ResultCode.SUCCESS)
                {
                    ReaderLog.Warn("HardwareDriver StartDraw sendMsg4HardwareThread Error");
                    return false;
                }
                try
                {
                    /* 応答待ち・受信判定、処理結果取得 */
                    if (mThisHardwareThreadAPIEvent.WaitOne(hw_ReceiveWaitTime))
                    {
                        CommMessage rcvMessage;
                        // Past the wait, the logic matches the NFC APIs: dequeue one reply, check
                        // its ID, and read resultFlg.
                        bool res = mThisHardwareThreadAPIRcvQueue.TryDequeue(out rcvMessage);
                        if (res == false)
                        {
                            ReaderLog.Warn("Not exist rcvmsg");
                            return false;
                        }

                        /* 処理結果取得からの設定 */
                        if (rcvMessage.head.messageID == CommMessage.DEF_MSGID_START_DRAW_RES)
                        {
                            // The result is returned without the receive and result logging that
                            // the NFC and lamp APIs write.
                            msgStartDrawMsgRes msgBody = new msgStartDrawMsgRes();
                            rcvMessage.getMsgBody(ref msgBody);
                            ret = msgBody.resultFlg;
                        }
                        else
                        {
                            ReaderLog.Warn("Invalid messageID={0}", rcvMessage.head.messageID);
                            ret = false;
                        }
                    }
                    else
                    {
                        /* タイムアウト発生の為、処理スレッド強制終了 */
                        mThisHardwareThreadStatus = false;
                        // Timeout handling: the flag has been cleared, and the event is set so the
                        // worker can observe it. The worker is then joined for up to 1000 ms and
                        // aborted if it is still alive.
                        mThisHardwareThreadEvent.Set();
                        if (!mThisHardwareThread.Join(1000))
                        {
                            mThisHardwareThread.Abort();
                        }

                        ret = false;
                    }

                    return ret;
                }
                catch (Exception e)
                {
                    ReaderLog.Fatal("HardwareDriver StartDraw error. msg={0}", e.Message);
                    return false;
                }
                finally
                {
                    ReaderLog.Debug("HardwareDriver StartDraw Exit.");
                }
            }
        }

        /// <summary>
        /// OSD描画停止
        /// </summary>
        /// <returns>0：success1：failed（例外エラー）</returns>
        [Obsolete("Windowがシリアル化対象でないため処理間の受け渡しができないので、描画処理はハードウェア制御から画面側に移動しました。")]
        public bool StopDraw()
        {
            bool ret = false;
            lock (_lockobj)
            {
                /* メッセージパケット作成・デバイス状態確認スレッドへ通知 */
                CommMessage sendMsg = new CommMessage();
                // Same shape as StartDraw. Only the request ID, the expected
                // DEF_MSGID_STOP_DRAW_RES reply and the response body type differ.
                sendMsg.setMsgHead(CommMessage.DEF_MSGID_STOP_DRAW_REQ);

                // A failed send returns before the try, so no Exit debug line is written on this
                // path.
                if (sendMsg4HardwareThread(sendMsg) != ResultCode.SUCCESS)
                {
                    ReaderLog.Warn("HardwareDriver StopDraw sendMsg4HardwareThread Error");
                    return false;
                }
                try
                {
                    /* 応答待ち・受信判定、処理結果取得 */
                    if (mThisHardwareThreadAPIEvent.WaitOne(hw_ReceiveWaitTime))
                    {
                        CommMessage rcvMessage;
                        bool res = mThisHardwareThreadAPIRcvQueue.TryDequeue(out rcvMessage);
                        if (res == false)
                        {
                            ReaderLog.Warn("Not exist rcvmsg");
                            return false;
                        }

                        /* 処理結果取得からの設定 */
                        if (rcvMessage.head.messageID == CommMessage.DEF_MSGID_STOP_DRAW_RES)
                        {
                            // Only a DEF_MSGID_STOP_DRAW_RES reply is unpacked. Any other ID
                            // yields false and the dequeued message is dropped.
                            msgStopDrawMsgRes msgBody = new msgStopDrawMsgRes();
                            rcvMessage.getMsgBody(ref msgBody);
                            ret = msgBody.resultFlg;
                        }
                        else
                        {
                            ReaderLog.Warn("Invalid messageID={0}", rcvMessage.head.messageID);
                            ret = false;
                        }
                    }
                    else
                    {
                        /* タイムアウト発生の為、処理スレッド強制終了 */
                        mThisHardwareThreadStatus = false;
                        // The worker is signalled and joined for up to 1000 ms, then aborted if
                        // still running. StopDraw returns false.
                        mThisHardwareThreadEvent.Set();
                        if (!mThisHardwareThread.Join(1000))
                        {
                            mThisHardwareThread.Abort();
                        }

                        ret = false;
                    }

                    return ret;
                }
                catch (Exception e)
                {
                    ReaderLog.Fatal("HardwareDriver StopDraw error. msg={0}", e.Message);
                    return false;
                }
                finally
                {
                    ReaderLog.Debug("HardwareDriver StopDraw Exit.");
                }
            }
        }

        /// <summary>
        /// 描画再開
        /// </summary>
        /// <returns>0：success1：failed（例外エラー）</returns>
        [Obsolete("Windowがシリアル化対象でないため処理間の受け渡しができないので、描画処理はハードウェア制御から画面側に移動しました。")]
        public bool ResumeDraw()
        {
            bool ret = false;
            lock (_lockobj)
            {
                /* メッセージパケット作成・デバイス状態確認スレッドへ通知 */
                CommMessage sendMsg = new CommMessage();
                // Same pattern as StartDraw and StopDraw, using the resume request and response
                // IDs.
                sendMsg.setMsgHead(CommMessage.DEF_MSGID_RESUME_DRAW_REQ);

                if (sendMsg4HardwareThread(sendMsg) != ResultCode.SUCCESS)
                {
                    ReaderLog.Warn("HardwareDriver ResumeDraw sendMsg4HardwareThread Error");
                    return false;
                }
                try
                {
                    /* 応答待ち・受信判定、処理結果取得 */
                    if (mThisHardwareThreadAPIEvent.WaitOne(hw_ReceiveWaitTime))
                    {
                        CommMessage rcvMessage;
                        bool res = mThisHardwareThreadAPIRcvQueue.TryDequeue(out rcvMessage);
                        if (res == false)
                        {
                            ReaderLog.Warn("Not exist rcvmsg");
                            return false;
                        }

                        /* 処理結果取得からの設定 */
                        if (rcvMessage.head.messageID == CommMessage.DEF_MSGID_RESUME_DRAW_RES)
                        {
                            // resultFlg from the matching reply is the method's result.
                            msgResumeDrawMsgRes msgBody = new msgResumeDrawMsgRes();
                            rcvMessage.getMsgBody(ref msgBody);
                            ret = msgBody.resultFlg;
                        }
                        else
                        {
                            ReaderLog.Warn("Invalid messageID={0}", rcvMessage.head.messageID);
                            ret = false;
                        }
                    }
                    else
                    {
                        /* タイムアウト発生の為、処理スレッド強制終了 */
                        mThisHardwareThreadStatus = false;
                        // On timeout the worker is stopped here as in the other drawing calls, and
                        // false is returned.
                        mThisHardwareThreadEvent.Set();
                        if (!mThisHardwareThread.Join(1000))
                        {
                            mThisHardwareThread.Abort();
                        }

                        ret = false;
                    }

                    return ret;
                }
                catch (Exception e)
                {
                    ReaderLog.Fatal("HardwareDriver ResumeDraw error. msg={0}", e.Message);
                    return false;
                }
                finally
                {
                    ReaderLog.Debug("HardwareDriver ResumeDraw Exit.");
                }
            }
        }

        /// <summary>
        /// 描画終了
        /// </summary>
        /// <returns>0：success1：failed（例外エラー）</returns>
        [Obsolete("Windowがシリアル化対象でないため処理間の受け渡しができないので、描画処理はハードウェア制御から画面側に移動しました。")]
        public bool ExitDraw()
        {
            bool ret = false;
            lock (_lockobj)
            {
                /* メッセージパケット作成・デバイス状態確認スレッドへ通知 */
                CommMessage sendMsg = new CommMessage();
                // Same pattern as the other drawing calls, using the exit request and response
                // IDs. Only the message ID is sent.
                sendMsg.setMsgHead(CommMessage.DEF_MSGID_EXIT_DRAW_REQ);

                if (sendMsg4HardwareThread(sendMsg) != ResultCode.SUCCESS)
                {
                    ReaderLog.Warn("HardwareDriver ExitDraw sendMsg4HardwareThread Error");
                    return false;
                }
                try
                {
                    /* 応答待ち・受信判定、処理結果取得 */
                    if (mThisHardwareThreadAPIEvent.WaitOne(hw_ReceiveWaitTime))
                    {
                        CommMessage rcvMessage;
                        bool res = mThisHardwareThreadAPIRcvQueue.TryDequeue(out rcvMessage);
                        if (res == false)
                        {
                            ReaderLog.Warn("Not exist rcvmsg");
                            return false;
                        }

                        /* 処理結果取得からの設定 */
                        if (rcvMessage.head.messageID == CommMessage.DEF_MSGID_EXIT_DRAW_RES)
                        {
                            // The matching reply's resultFlg is returned directly.
                            msgExitDrawMsgRes msgBody = new msgExitDrawMsgRes();
                            rcvMessage.getMsgBody(ref msgBody);
                            ret = msgBody.resultFlg;
                        }
                        else
                        {
                            ReaderLog.Warn("Invalid messageID={0}", rcvMessage.head.messageID);
                            ret = false;
                        }
                    }
                    else
                    {
                        /* タイムアウト発生の為、処理スレッド強制終了 */
                        mThisHardwareThreadStatus = false;
                        // Timeout path: the worker is signalled, given 1000 ms to exit, and
                        // aborted otherwise.
                        mThisHardwareThreadEvent.Set();
                        if (!mThisHardwareThread.Join(1000))
                        {
                            mThisHardwareThread.Abort();
                        }

                        ret = false;
                    }

                    return ret;
                }
                catch (Exception e)
                {
                    ReaderLog.Fatal("HardwareDriver ExitDraw error. msg={0}", e.Message);
                    return false;
                }
                finally
                {
                    ReaderLog.Debug("HardwareDriver ExitDraw Exit.");
                }
            }
        }

        /// <summary>
        /// デバイスの有効判定（電源状態確認？）
        /// </summary>
        /// <returns>resultValue0：success、その他エラー</returns>
        public int DeviceValidCheck()
        {
            // Every local failure returns -1: a failed send, an empty queue, a wrong reply ID, a
            // timeout, or an exception. Only a matching reply returns the worker's resultValue
            // unchanged, so a -1 sent by the worker cannot be told apart from a local failure.
            int ret = 0;
            lock (_lockobj)
            {
                try
                {
                    // This API logs its progress at Debug level, while the NFC and lamp APIs log
                    // at Info level.
                    ReaderLog.Debug("HardwareDriver DeviceValidCheck 開始");

                    /* メッセージパケット作成・デバイス状態確認スレッドへ通知 */
                    CommMessage sendMsg = new CommMessage();
                    // Header-only request. Like the drawing calls, it has no body.
                    sendMsg.setMsgHead(CommMessage.DEF_MSGID_DEVICE_VALID_CHECK_REQ);

                    if (sendMsg4HardwareThread(sendMsg) != ResultCode.SUCCESS)
                    {
                        ReaderLog.Warn("HardwareDriver DeviceValidCheck sendMsg4HardwareThread Error");
                        return -1;
                    }

                    ReaderLog.Debug("HardwareDriver DeviceValidCheck スレッドへメッセージ送信開始");
                    ReaderLog.Debug("応答待機時間 hw_ReceiveWaitTime：" + hw_ReceiveWaitTime.ToString());
                    
                    /* 応答待ち・受信判定、処理結果取得 */
                    if (mThisHardwareThreadAPIEvent.WaitOne(hw_ReceiveWaitTime))
                    {
                        CommMessage rcvMessage;
                        bool res = mThisHardwareThreadAPIRcvQueue.TryDequeue(out rcvMessage);
                        if (res == false)
                        {
                            ReaderLog.Warn("Not exist rcvmsg");
                            return -1;
                        }

                        /* 処理結果取得からの設定 */
                        if (rcvMessage.head.messageID == CommMessage.DEF_MSGID_DEVICE_VALID_CHECK_RES)
                        {
                            ReaderLog.Debug("HardwareDriver DeviceValidCheck メッセージ受信");
                            msgDeviceValidCheckMsgRes msgBody = new msgDeviceValidCheckMsgRes();
                            rcvMessage.getMsgBody(ref msgBody);
                            // resultValue is an int copied straight from the reply body, so values
                            // other than 0 pass through to the caller unchanged.
                            ret = msgBody.resultValue;
                            ReaderLog.Debug("HardwareDriver DeviceValidCheck スレッド処理結果：" + ret.ToString());
                        }
                        else
                        {
                            ReaderLog.Warn("Invalid messageID={0}", rcvMessage.head.messageID);
                            ret = -1;
                        }
                    }
                    else
                    {
                        // The timeout itself is logged at Info level even though the rest of this
                        // method logs at Debug level. The worker is then stopped and -1 returned.
                        ReaderLog.Info("HardwareDriver DeviceValidCheck 応答待ちタイムアウト");
                        /* タイムアウト発生の為、処理スレッド強制終了 */
                        mThisHardwareThreadStatus = false;
                        mThisHardwareThreadEvent.Set();
                        if (!mThisHardwareThread.Join(1000))
                        {
                            mThisHardwareThread.Abort();
                        }

                        ret = -1;
                    }

                    return ret;
                }
                catch (Exception e)
                {
                    ReaderLog.Fatal("HardwareDriver DeviceValidCheck error. msg={0}", e.Message);
                    return -1;
                }
                finally
                {
                    ReaderLog.Debug("HardwareDriver DeviceValidCheck Exit.");
                }
            }
        }
        /***************************************/
        /*                                     */
        /* API実装部終了                       */
        /*                                     */
        /***************************************/


        /***************************************/
        /*                                     */
        /* WorkArounds用API                    */
        /*                                     */
        /***************************************/
        public bool SetNFCIndicator(int colorBlue, int colorGreen, int colorRed)
        {
            // Sets the NFC indicator colour from three channels passed in blue, green, red order.
            // Each channel must lie in 0..255, and any one channel out of range rejects the whole
            // call. For example, (0, 256, 0) returns false without sending anything.
            bool ret = false;
            lock (_lockobj)
            {
                try
                {
                    ReaderLog.Info("HardwareDriver SetNFCIndicator 開始");

                    /* パラメータチェック */
                    if ((colorBlue < 0 || colorBlue > 255) || (colorGreen < 0 || colorGreen > 255) || (colorRed < 0 || colorRed > 255))
                    {
                        ReaderLog.Warn("HardwareDriver SetNFCIndicator ArgumentOutofRange Error");
                        return false;
                    }

                    /* メッセージパケット作成・デバイス状態確認スレッドへ通知 */
                    CommMessage sendMsg = new CommMessage();
                    
                    // The channels are copied into the body by name, so their order matters only
                    // at the call site.
                    msgSetNFCIndicatorMsgReq msgBody = new msgSetNFCIndicatorMsgReq();
                    msgBody.colorBlue = colorBlue;
                    msgBody.colorGreen = colorGreen;
                    msgBody.colorRed = colorRed;
                    sendMsg.setMsgBody(msgBody);
                    // If sending fails, no reply is awaited and false is returned.
                    if (sendMsg4HardwareThread(sendMsg) != ResultCode.SUCCESS)
                    {
                        ReaderLog.Warn("HardwareDriver SetNFCIndicator sendMsg4HardwareThread Error");
                        return false;
                    }

                    ReaderLog.Info("HardwareDriver SetNFCIndicator スレッドへメッセージ送信開始");
                    ReaderLog.Info("応答待機時間 hw_ReceiveWaitTime：" + hw_ReceiveWaitTime.ToString());

                    /* 応答待ち・受信判定、処理結果取得 */
                    if (mThisHardwareThreadAPIEvent.WaitOne(hw_ReceiveWaitTime))
                    {
                        CommMessage rcvMessage;
                        bool res = mThisHardwareThreadAPIRcvQueue.TryDequeue(out rcvMessage);
                        if (res == false)
                        {
                            ReaderLog.Warn("Not exist rcvmsg");
                            return false;
                        }

                        /* 処理結果取得からの設定 */
                        if (rcvMessage.head.messageID == CommMessage.DEF_MSGID_SET_NFC_INDICATOR_RES)
                        {
                            ReaderLog.Info("HardwareDriver SetNFCIndicator メッセージ受信");
                            msgSetNFCIndicatorMsgRes resBody = new msgSetNFCIndicatorMsgRes();
                            rcvMessage.getMsgBody(ref resBody);
                            // resultFlg from the DEF_MSGID_SET_NFC_INDICATOR_RES reply is the
                            // single result for all three channels.
                            ret = resBody.resultFlg;
                            ReaderLog.Info("HardwareDriver SetNFCIndicator スレッド処理結果：" + ret.ToString());
                        }
                        else
                        {
                            ReaderLog.Warn("Invalid messageID={0}", rcvMessage.head.messageID);
                            ret = false;
                        }
                    }
                    else
                    {
                        // On timeout the worker is stopped in the same way as elsewhere, and the
                        // colour request's outcome is reported as false.
                        ReaderLog.Info("HardwareDriver SetNFCIndicator 応答待ちタイムアウト");
                        /* タイムアウト発生の為、処理スレッド強制終了 */
                        mThisHardwareThreadStatus = false;
                        mThisHardwareThreadEvent.Set();
                        if (!mThisHardwareThread.Join(1000))
                        {
                            mThisHardwareThread.Abort();
                        }

                        ret = false;
                    }

                    return ret;
                }
                catch (Exception e)
                {
                    ReaderLog.Fatal("HardwareDriver SetNFCIndicator error. msg={0}", e.Message);
                    return false;
                }
                finally
                {
                    ReaderLog.Debug("HardwareDriver SetNFCIndicator Exit.");
                }
            }
        }

        /// <summary>
        /// Asks the worker thread to end by sending a header-only request, and returns the
        /// resultFlg from its reply. If no reply arrives in time, the same forced stop used by
        /// every other API here is applied instead, and the method returns false.
        /// </summary>
        public bool HardwareThreadEnd()
        {
            bool ret = false;
            lock (_lockobj)
            {
                try
                {
                    ReaderLog.Info("HardwareDriver HardwareThreadEnd 開始");
                    /* メッセージパケット作成・デバイス状態確認スレッドへ通知 */
                    CommMessage sendMsg = new CommMessage();
                    // The request has no body. DEF_MSGID_HARDWARE_THREAD_END_REQ alone carries the
                    // request.
                    sendMsg.setMsgHead(CommMessage.DEF_MSGID_HARDWARE_THREAD_END_REQ);

                    if (sendMsg4HardwareThread(sendMsg) != ResultCode.SUCCESS)
                    {
                        ReaderLog.Warn("HardwareDriver HardwareThreadEnd sendMsg4HardwareThread Error");
                        return false;
                    }

                    ReaderLog.Info("HardwareDriver HardwareThreadEnd スレッドへメッセージ送信開始");
                    ReaderLog.Info("応答待機時間 hw_ReceiveWaitTime：" + hw_ReceiveWaitTime.ToString());

                    /* 応答待ち・受信判定、処理結果取得 */
                    if (mThisHardwareThreadAPIEvent.WaitOne(hw_ReceiveWaitTime))
                    {
                        CommMessage rcvMessage;
                        bool res = mThisHardwareThreadAPIRcvQueue.TryDequeue(out rcvMessage);
                        if (res == false)
                        {
                            ReaderLog.Warn("Not exist rcvmsg");
                            return false;
                        }

                        /* 処理結果取得からの設定 */
                        if (rcvMessage.head.messageID == CommMessage.DEF_MSGID_HARDWARE_THREAD_END_RES)
                        {
                            ReaderLog.Info("HardwareDriver HardwareThreadEnd メッセージ受信");
                            msgHardwareThreadEndMsgRes msgBody = new msgHardwareThreadEndMsgRes();
                            rcvMessage.getMsgBody(ref msgBody);
                            // The reply's resultFlg is returned. This method does not itself join
                            // or check the worker thread on this path.
                            ret = msgBody.resultFlg;
                            ReaderLog.Info("HardwareDriver HardwareThreadEnd スレッド処理結果：" + ret.ToString());
                        }
                        else
                        {
                            ReaderLog.Warn("Invalid messageID={0}", rcvMessage.head.messageID);
                            ret = false;
                        }
                    }
                    else
                    {
                        // The timeout path ends in the forced stop that the request asked for, yet
                        // the method still returns false. A false result from this method
                        // therefore does not show whether the thread is still running.
                        ReaderLog.Info("HardwareDriver HardwareThreadEnd 応答待ちタイムアウト");
                        /* タイムアウト発生の為、処理スレッド強制終了 */
                        mThisHardwareThreadStatus = false;
                        mThisHardwareThreadEvent.Set();
                        if (!mThisHardwareThread.Join(1000))
                        {
                            mThisHardwareThread.Abort();
                        }

                        ret = false;
                    }

                    return ret;
                }
                catch (Exception e)
                {
                    ReaderLog.Fatal("HardwareDriver HardwareThreadEnd error. msg={0}", e.Message);
                    return false;
                }
                finally
                {
                    ReaderLog.Debug("HardwareDriver HardwareThreadEnd Exit.");
                }
            }
        }

        /// <summary>
        /// GPIO3Dev GPIO1Dev の初期化
        /// </summary>
        public bool InitGpioPwm()
        {
            // Header-only request to initialise GPIO and PWM on the worker thread. It has no
            // parameters, so nothing is validated before sending.
            bool ret = false;
            lock (_lockobj)
            {
                try
                {
                    ReaderLog.Info("HardwareDriver InitGpioPwm 開始");
                    /* メッセージパケット作成・デバイス状態確認スレッドへ通知 */
                    CommMessage sendMsg = new CommMessage();
                    // The response must carry DEF_MSGID_INIT_GPIO_PWM_RES to be accepted.
                    sendMsg.setMsgHead(CommMessage.DEF_MSGID_INIT_GPIO_PWM_REQ);

                    if (sendMsg4HardwareThread(sendMsg) != ResultCode.SUCCESS)
                    {
                        ReaderLog.Warn("HardwareDriver InitPwm sendMsg4HardwareThread Error");
                        return false;
                    }

                    ReaderLog.Info("HardwareDriver InitGpioPwm スレッドへメッセージ送信開始");
                    ReaderLog.Info("応答待機時間 hw_ReceiveWaitTime：" + hw_ReceiveWaitTime.ToString());

                    /* 応答待ち・受信判定、処理結果取得 */
                    if (mThisHardwareThreadAPIEvent.WaitOne(hw_ReceiveWaitTime))
                    {
                        CommMessage rcvMessage;
                        bool res = mThisHardwareThreadAPIRcvQueue.TryDequeue(out rcvMessage);
                        if (res == false)
                        {
                            ReaderLog.Warn("Not exist rcvmsg");
                            return false;
                        }

                        /* 処理結果取得からの設定 */
                        if (rcvMessage.head.messageID == CommMessage.DEF_MSGID_INIT_GPIO_PWM_RES)
                        {
                            ReaderLog.Info("HardwareDriver InitGpioPwm メッセージ受信");
                            msgInitGpioPwmMsgRes msgBody = new msgInitGpioPwmMsgRes();
                            rcvMessage.getMsgBody(ref msgBody);
                            // resultFlg from the matching reply is logged and returned.
                            ret = msgBody.resultFlg;
                            ReaderLog.Info("HardwareDriver InitGpioPwm スレッド処理結果：" + ret.ToString());
                        }
                        else
                        {
                            ReaderLog.Warn("Invalid messageID={0}", rcvMessage.head.messageID);
                            ret = false;
                        }
                    }
                    else
                    {
                        // No reply within hw_ReceiveWaitTime: the worker is flagged, signalled,
                        // joined for 1000 ms and aborted if still running, and false is returned.
                        ReaderLog.Info("HardwareDriver InitGpioPwm 応答待ちタイムアウト");
                        /* タイムアウト発生の為、処理スレッド強制終了 */
                        mThisHardwareThreadStatus = false;
                        mThisHardwareThreadEvent.Set();
                        if (!mThisHardwareThread.Join(1000))
                        {
                            mThisHardwareThread.Abort();
                        }

                        ret = false;
                    }

                    return ret;
                }
                catch (Exception e)
                {
                    // Any exception inside the try is logged as fatal and becomes false. The
                    // finally still writes the Exit debug line.
                    ReaderLog.Fatal("HardwareDriver InitGpioPwm error. msg={0}", e.Message);
                    return false;
                }
                finally
                {
                    ReaderLog.Debug("HardwareDriver InitGpioPwm Exit.");
                }
            }
        }
    }
}
