/*
 * Reads face-quality thresholds from configuration, checks scores against them, routes messages to
 * worker threads and the device control process, drives the face camera and handles two
 * prescription events. setQualityThreashold must run before ThresholdCheck, because ThresholdCheck
 * reads the max/min pair stored for each index in fQualityThresholdList. The four thread senders
 * drop a message silently or with a log when the message is null, the target thread object is
 * null, or thisThreadStatus is false. sendConnectionProcess restarts ConnectionProcessSendTimer
 * with an interval chosen by message ID. startCameraFrame polls flags on mFaceCameraThread that
 * stopFaceCamera also sets, while F0538 and F0540 update mTransactionData, choose a screen and
 * sound the buzzer.
 */
using System;
using System.Timers;
using System.Threading.Tasks;
using System.Threading;
using EvdeLio;

namespace FaceAuthReader
{
    /// <summary>
    /// メインスレッド
    /// </summary>
    public partial class MainThread : IDisposable
    {
        /// <summary>
        /// 閾値設定エラー通知
        /// </summary>
        private void ErrorChangeThreshold(int index)
        {
            // Reports a bad threshold pair by queuing an error message to this same thread through
            // sendMessage, so the error is handled in the normal message loop rather than thrown;
            // index is only written to the log and does not change the message.
            EvdeLio.ReaderLog.Error("Face Auth Threshold Value Error. index = {0}", index);

            // default() gives a zeroed struct, so any field not set below keeps its zero or null
            // value in the sent error.
            msgErrorMsgReq tMsgReqBuff = default(msgErrorMsgReq);
            tMsgReqBuff.errorType = EvdeLio.CommConst.DEF_ERROR_TYPE.GENERAL;
            tMsgReqBuff.errorCode = EvdeLio.CommConst.DEF_ERROR_CODE.SETTING_FILE_ERROR;
            tMsgReqBuff.errorMessageCode = EvdeLio.CommConst.getErrorCode2ErrorMsgCode(tMsgReqBuff.errorCode);
            tMsgReqBuff.threadID = EvdeLio.CommConst.ThreadID.MAIN_THREAD;
            tMsgReqBuff.errorSubtype = EvdeLio.CommConst.DEF_ERROR_SUBTYPE.AP;
            // The branch number is fixed, so every threshold failure produces the same error
            // identity whichever quality index failed.
            tMsgReqBuff.errorBranchNo = "010";

            EvdeLio.CommMessage tMessageBuff = new EvdeLio.CommMessage();
            tMessageBuff.setMsgBody(tMsgReqBuff);
            // sendMessage goes to this thread's own queue, which is why the log line names the
            // main thread as the target.
            this.sendMessage(tMessageBuff);
            EvdeLio.ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", tMessageBuff.head.messageID);
        }

        /// <summary>
        /// 顔品質閾値リスト作成メソッド
        /// </summary>
        private void setQualityThreashold()
        {
            // The count of 19 must match the case labels 0 through 18 below, because each loop
            // pass uses cnt both as the switch key and as the list key that ThresholdCheck later
            // looks up.
            int QualityNum = 19;
            EvdeLio.ReaderLog.Info("Set Face Quality Threshold, Face Quality Threshold Num = {0}", QualityNum);
            // 顔品質数分ループら
            for (int cnt = 0; cnt < QualityNum; cnt++)
            {
                // A fresh two-element array is made on every pass, so each list entry owns its own
                // buffer; slot 0 holds the maximum and slot 1 the minimum, matching
                // ThresholdCheck's reads.
                float[] thresholdBuf = new float[2]; //0:Max, 1:Min
                // Each case feeds one max/min configuration string pair into setThreshold; on
                // failure it queues an error but still falls through to logging and to the Add
                // below.
                switch (cnt)
                {
                    case 0:
                        // キャップ着用(0)
                        if (setThreshold(EvdeLio.Configure.DEF_FACE_QUALITY_CAP_MAX
                            , EvdeLio.Configure.DEF_FACE_QUALITY_CAP_MIN
                            , ref thresholdBuf) != 0)
                        {
                            // エラーメッセージセット
                            ErrorChangeThreshold(cnt);
                        }
                        // The logged values are whatever setThreshold left in the buffer, which is
                        // 0 for a slot that was not parsed.
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityCapMax = {0}", thresholdBuf[0]);
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityCapMin = {0}", thresholdBuf[1]);
                        break;
                    case 1:
                        // 前髪で目が隠れる(1)
                        if (setThreshold(EvdeLio.Configure.DEF_FACE_QUALITY_HAIR_MAX
                            , EvdeLio.Configure.DEF_FACE_QUALITY_HAIR_MIN
                            , ref thresholdBuf) != 0)
                        {
                            // エラーメッセージセット
                            ErrorChangeThreshold(cnt);
                        }
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityhairMax = {0}", thresholdBuf[0]);
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityhairMin = {0}", thresholdBuf[1]);
                        break;
                    case 2:
                        // サングラス着用(2)
                        if (setThreshold(EvdeLio.Configure.DEF_FACE_QUALITY_SUNGLASS_MAX
                            , EvdeLio.Configure.DEF_FACE_QUALITY_SUNGLASS_MIN
                            , ref thresholdBuf) != 0)
                        {
                            // エラーメッセージセット
                            ErrorChangeThreshold(cnt);
                        }
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuaritySunglassMax = {0}", thresholdBuf[0]);
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuaritySunglassMin = {0}", thresholdBuf[1]);
                        break;
                    case 3:
                        // 片目を閉じている(3)
                        if (setThreshold(EvdeLio.Configure.DEF_FACE_QUALITY_WINK_MAX
                            , EvdeLio.Configure.DEF_FACE_QUALITY_WINK_MIN
                            , ref thresholdBuf) != 0)
                        {
                            // エラーメッセージセット
                            ErrorChangeThreshold(cnt);
                        }
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityWinkMax = {0}", thresholdBuf[0]);
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityWinkMin = {0}", thresholdBuf[1]);
                        break;
                    case 4:
                        // 両目を閉じている(4)
                        if (setThreshold(EvdeLio.Configure.DEF_FACE_QUALITY_EYE_MAX
                            , EvdeLio.Configure.DEF_FACE_QUALITY_EYE_MIN
                            , ref thresholdBuf) != 0)
                        {
                            // エラーメッセージセット
                            ErrorChangeThreshold(cnt);
                        }
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityEyeMax = {0}", thresholdBuf[0]);
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityEyeMin = {0}", thresholdBuf[1]);
                        break;
                    case 5:
                        // マスク着用(5)
                        if (setThreshold(EvdeLio.Configure.DEF_FACE_QUALITY_MASK_MAX
                            , EvdeLio.Configure.DEF_FACE_QUALITY_MASK_MIN
                            , ref thresholdBuf) != 0)
                        {
                            // エラーメッセージセット
                            ErrorChangeThreshold(cnt);
                        }
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityMaskMax = {0}", thresholdBuf[0]);
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityMaskMin = {0}", thresholdBuf[1]);
                        break;
                    case 6:
                        // 口腔開閉(6)
                        if (setThreshold(EvdeLio.Configure.DEF_FACE_QUALITY_OPENMOUTH_MAX
                            , EvdeLio.Configure.DEF_FACE_QUALITY_OPENMOUTH_MIN
                            , ref thresholdBuf) != 0)
                        {
                            // エラーメッセージセット
                            ErrorChangeThreshold(cnt);
                        }
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityOpenMouthMax = {0}", thresholdBuf[0]);
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityOpenMouthMin = {0}", thresholdBuf[1]);
                        break;
                    case 7:
                        // 笑顔度(7)
                        if (setThreshold(EvdeLio.Configure.DEF_FACE_QUALITY_SMILE_MAX
                            , EvdeLio.Configure.DEF_FACE_QUALITY_SMILE_MIN
                            , ref thresholdBuf) != 0)
                        {
                            // エラーメッセージセット
                            ErrorChangeThreshold(cnt);
                        }
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuaritySmileMax = {0}", thresholdBuf[0]);
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuaritySmileMin = {0}", thresholdBuf[1]);
                        break;
                    case 8:
                        // マスク未着用対象顔内口確率(8) ※口腔開閉からのチェックになるので、未使用
                        if (setThreshold(EvdeLio.Configure.DEF_FACE_QUALITY_MOUTH_MAX
                            , EvdeLio.Configure.DEF_FACE_QUALITY_MOUTH_MIN
                            , ref thresholdBuf) != 0)
                        {
                            // エラーメッセージセット
                            ErrorChangeThreshold(cnt);
                        }
                        // Cases 8 and 10 store their pair without logging it; the list entry is
                        // added the same way as for the other cases.
                        break;
                    case 9:
                        // 顔の向き(左右)(9)
                        if (setThreshold(EvdeLio.Configure.DEF_FACE_QUALITY_YAW_MAX
                            , EvdeLio.Configure.DEF_FACE_QUALITY_YAW_MIN
                            , ref thresholdBuf) != 0)
                        {
                            // エラーメッセージセット
                            ErrorChangeThreshold(cnt);
                        }
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityYawMax = {0}", thresholdBuf[0]);
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityYawMin = {0}", thresholdBuf[1]);
                        break;
                    case 10:
                        // 顔の向き(上下)(10)
                        if (setThreshold(EvdeLio.Configure.DEF_FACE_QUALITY_PITCH_MAX
                            , EvdeLio.Configure.DEF_FACE_QUALITY_PITCH_MIN
                            , ref thresholdBuf) != 0)
                        {
                            // エラーメッセージセット
                            ErrorChangeThreshold(cnt);
                        }
                        break;
                    case 11:
                        // ぼかし度(11)
                        if (setThreshold(EvdeLio.Configure.DEF_FACE_QUALITY_BLUR_MAX
                            , EvdeLio.Configure.DEF_FACE_QUALITY_BLUR_MIN
                            , ref thresholdBuf) != 0)
                        {
                            // エラーメッセージセット
                            ErrorChangeThreshold(cnt);
                        }
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityBlurMax = {0}", thresholdBuf[0]);
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityBlurMin = {0}", thresholdBuf[1]);
                        break;
                    case 12:
                        // 顔尤度(12)
                        if (setThreshold(EvdeLio.Configure.DEF_FACE_QUALITY_FACE_MAX
                            , EvdeLio.Configure.DEF_FACE_QUALITY_FACE_MIN
                            , ref thresholdBuf) != 0)
                        {
                            // エラーメッセージセット
                            ErrorChangeThreshold(cnt);
                        }
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityFaceMax = {0}", thresholdBuf[0]);
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityFaceMin = {0}", thresholdBuf[1]);
                        break;
                    case 13:
                        // 照明の明るさ(上)(13)
                        if (setThreshold(EvdeLio.Configure.DEF_FACE_QUALITY_ILLUMINANCE_MAX
                            , EvdeLio.Configure.DEF_FACE_QUALITY_ILLUMINANCE_MIN
                            , ref thresholdBuf) != 0)
                        {
                            // エラーメッセージセット
                            ErrorChangeThreshold(cnt);
                        }
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityIlluminanceMax = {0}", thresholdBuf[0]);
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityIlluminanceMin = {0}", thresholdBuf[1]);
                        break;
                    case 14:
                        // 照明の均一性(14)
                        if (setThreshold(EvdeLio.Configure.DEF_FACE_QUALITY_ADAPT_MAX
                            , EvdeLio.Configure.DEF_FACE_QUALITY_ADAPT_MIN
                            , ref thresholdBuf) != 0)
                        {
                            // エラーメッセージセット
                            ErrorChangeThreshold(cnt);
                        }
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityAdaptMax = {0}", thresholdBuf[0]);
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityAdaptMin = {0}", thresholdBuf[1]);
                        break;
                    case 15:
                        // 小顔率(15)
                        if (setThreshold(EvdeLio.Configure.DEF_FACE_QUALITY_SIZE_S_MAX
                            , EvdeLio.Configure.DEF_FACE_QUALITY_SIZE_S_MIN
                            , ref thresholdBuf) != 0)
                        {
                            // エラーメッセージセット
                            ErrorChangeThreshold(cnt);
                        }
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuaritySizeSMax = {0}", thresholdBuf[0]);
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuaritySizeSMin = {0}", thresholdBuf[1]);
                        break;
                    case 16:
                        // 大顔率(16)
                        if (setThreshold(EvdeLio.Configure.DEF_FACE_QUALITY_SIZE_L_MAX
                            , EvdeLio.Configure.DEF_FACE_QUALITY_SIZE_L_MIN
                            , ref thresholdBuf) != 0)
                        {
                            // エラーメッセージセット
                            ErrorChangeThreshold(cnt);
                        }
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuaritySizeLMax = {0}", thresholdBuf[0]);
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuaritySizeLMin = {0}", thresholdBuf[1]);
                        break;
                    case 17:
                        // 欠け古(17)
                        if (setThreshold(EvdeLio.Configure.DEF_FACE_QUALITY_BREAK_MAX
                            , EvdeLio.Configure.DEF_FACE_QUALITY_BREAK_MIN
                            , ref thresholdBuf) != 0)
                        {
                            // エラーメッセージセット
                            ErrorChangeThreshold(cnt);
                        }
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityBreakMax = {0}", thresholdBuf[0]);
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityBreakMin = {0}", thresholdBuf[1]);
                        break;
                    case 18:
                        // 撮影難易度(18)
                        if (setThreshold(EvdeLio.Configure.DEF_FACE_QUALITY_DIFFICULTY_MAX
                            , EvdeLio.Configure.DEF_FACE_QUALITY_DIFFICULTY_MIN
                            , ref thresholdBuf) != 0)
                        {
                            // エラーメッセージセット
                            ErrorChangeThreshold(cnt);
                        }
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityDifficultyMax = {0}", thresholdBuf[0]);
                        EvdeLio.ReaderLog.Info("Setting Value FaceQuarityDifficultyMin = {0}", thresholdBuf[1]);
                        break;
                    default:
                        break;
                }
                // リストに追加
                this.fQualityThresholdList.Add(cnt, thresholdBuf);
            }
        }

        /// <summary>
        /// 品質閾値リスト作成メソッドの中身です
        /// </summary>
        private int setThreshold(string max, string min, ref float[] threshold)
        {
            // Returns 0 when both strings parse and -1 otherwise; the caller treats any nonzero
            // value as an error.
            int intRetCode = 0;
            try
            {
                // The || short-circuits, so when max fails to parse, min is never parsed and
                // threshold[1] keeps its prior value (0 for a new array); a failed max parse also
                // sets threshold[0] to 0 through the out argument.
                if (!float.TryParse(max, out threshold[0]) || !float.TryParse(min, out threshold[1]))
                {
                    intRetCode = -1;
                }
            }
            catch (Exception e)
            {
                // The catch covers exceptions such as an array shorter than two elements; the
                // message and stack trace are logged and the method returns -1 instead of
                // throwing.
                EvdeLio.ReaderLog.Error(e.Message);
                EvdeLio.ReaderLog.Error(e.StackTrace);
                intRetCode = -1;
            }
            return intRetCode;
        }

        /// <summary>
        /// 閾値計算メソッド
        /// </summary>
        private bool ThresholdCheck(int index, float score)
        {
            // index must be a key already added by setQualityThreashold, and the stored array must
            // hold at least two elements.
            float QualityMaxValue = fQualityThresholdList[index][0];  //最大値
            float QualityMinValue = fQualityThresholdList[index][1];  //最小値

            // Both bounds are inclusive: with max 1.0 and min 0.5, scores 0.5 and 1.0 pass while
            // 0.49 fails. A NaN score or bound makes both comparisons false, so the result is
            // false.
            if (QualityMaxValue >= score && score >= QualityMinValue)
            {
                // An in-range score is logged at Debug level and an out-of-range one at Info, so
                // only failures show at normal log levels. DEF_APP_QUALITY_LIST is indexed with
                // the same index and so must be at least as long.
                EvdeLio.ReaderLog.Debug("顔品質閾値範囲内 顔品質対象[{0}] QualityMaxValue = {1}, QualityMinValue = {2}, score = {3}",
                    EvdeLio.FaceVerify1vs1Caller.DEF_APP_QUALITY_LIST[index],
                    QualityMaxValue,
                    QualityMinValue,
                    score);
                return true;
            }
            else
            {
                EvdeLio.ReaderLog.Info("顔品質閾値範囲外 顔品質対象[{0}] QualityMaxValue = {1}, QualityMinValue = {2}, score = {3}",
                    EvdeLio.FaceVerify1vs1Caller.DEF_APP_QUALITY_LIST[index],
                    QualityMaxValue,
                    QualityMinValue,
                    score);
                return false;
            }
        }


        #region メッセージ送信処理

        /// <summary>
        /// ディスプレイスレッドへメッセージを送信
        /// </summary>
        /// <param name="msg">送信先メッセージ</param>
        private void sendDisplayThread(EvdeLio.CommMessage msg)
        {
            // The guards run in order: null message, then missing display thread, then a stopped
            // main thread; the last case returns without any log.
            if (msg == null)
            {
                EvdeLio.ReaderLog.Info("Not Found Send Message.");
                return;
            }
            if (this.mDisplayThread == null)
            {
                EvdeLio.ReaderLog.Info("Thread Not Active.");
                return;
            }
            // When thisThreadStatus is false, the message is dropped so nothing is queued to
            // workers after this thread has stopped running.
            if (this.thisThreadStatus == false)
            {
                return;
            }
            // setMessage hands the message to the display thread's queue; the log line after it
            // records only the attempt's message ID.
            this.mDisplayThread.setMessage(msg);
            EvdeLio.ReaderLog.Info("SendMessage To DisplayThread. MessageID = {0}", msg.head.messageID);
        }

        /// <summary>
        /// 顔カメラスレッドへメッセージを送信
        /// </summary>
        /// <param name="msg">送信先メッセージ</param>
        private void sendFaceCameraThread(EvdeLio.CommMessage msg)
        {
            // Uses the same three guards and order as sendDisplayThread; startCamera and
            // stopFaceCamera depend on these checks, so their requests can be dropped silently
            // when the main thread is inactive.
            if (msg == null)
            {
                EvdeLio.ReaderLog.Info("Not Found Send Message.");
                return;
            }
            if (this.mFaceCameraThread == null)
            {
                EvdeLio.ReaderLog.Info("Thread Not Active.");
                return;
            }
            if (this.thisThreadStatus == false)
            {
                return;
            }
            this.mFaceCameraThread.setMessage(msg);
            EvdeLio.ReaderLog.Info("SendMessage To FaceCameraThread. MessageID = {0}", msg.head.messageID);
        }

        /// <summary>
        /// 顔認証スレッドへメッセージを送信
        /// </summary>
        /// <param name="msg">送信先メッセージ</param>
        private void sendFaceVerifyThread(EvdeLio.CommMessage msg)
        {
            // Uses the same three guards as the other thread senders, targeting mFaceVerifyThread.
            if (msg == null)
            {
                EvdeLio.ReaderLog.Info("Not Found Send Message.");
                return;
            }
            if (this.mFaceVerifyThread == null)
            {
                EvdeLio.ReaderLog.Info("Thread Not Active.");
                return;
            }
            if (this.thisThreadStatus == false)
            {
                return;
            }
            this.mFaceVerifyThread.setMessage(msg);
            EvdeLio.ReaderLog.Info("SendMessage To FaceVerifyThread. MessageID = {0}", msg.head.messageID);
        }
        /// <summary>
        /// MNCカメラスレッドへメッセージを送信
        /// </summary>
        /// <param name="msg">送信先メッセージ</param>
        private void sendMNCCameraThread(EvdeLio.CommMessage msg)
        {
            // Uses the same three guards as the other thread senders; stopMncCamera reaches the
            // card camera only through this method.
            if (msg == null)
            {
                EvdeLio.ReaderLog.Info("Not Found Send Message.");
                return;
            }
            if (this.mMNCCameraThread == null)
            {
                EvdeLio.ReaderLog.Info("Thread Not Active.");
                return;
            }
            if (this.thisThreadStatus == false)
            {
                return;
            }
            this.mMNCCameraThread.setMessage(msg);
            EvdeLio.ReaderLog.Info("SendMessage To MNCCameraThread. MessageID = {0}", msg.head.messageID);
        }

        /// <summary>
        /// デバイス制御サーバーへメッセージを送信
        /// </summary>
        /// <param name="comMsg">送信先メッセージ</param>
        private void sendConnectionProcess(EvdeLio.CommMessage comMsg, bool bSetTimer = true)
        {
            // Unlike the thread senders, only the connection object is checked; comMsg is
            // dereferenced for its head after sending, and thisThreadStatus is not consulted.
            if (this.mConnectionProcess == null)
            {
                EvdeLio.ReaderLog.Info("Thread Not Active.");
                return;
            }
            // The message is sent before the timer is touched, so a timer restart always follows
            // an actual send attempt.
            this.mConnectionProcess.sendProcessMsg(comMsg);
            EvdeLio.ReaderLog.Info($"SendMessage To ConnectionProcess. MessageID = {comMsg.head.messageID}");
            
            // With bSetTimer false, the message is still sent but the running timer keeps its
            // current interval and countdown.
            if (bSetTimer)
            {
                // メッセージ送信成功後のためOFF
                ConnectionProcessSendTimer.Stop();

                EvdeLio.ReaderLog.Debug("OnWaitingConnectionProcess_Timer Stop");
                // The timer is stopped, given a new Interval and started again, which restarts the
                // full countdown. For example, if mConnectionProcessSendTime is 5000 and
                // mAdditionalTimers is 3000, message 30004 gets 8000 while an unlisted ID gets
                // 5000.
                if (10000u == comMsg.head.messageID)
                {
                    // 初期化プロセス間通信は、返答に時間かかるためタイマー再設定実施
                    ConnectionProcessSendTimer.Interval = mConnectionProcessSendTime + mInitializaAdditionalTimers;
                }
                else if (30004u == comMsg.head.messageID ||
                    30006u == comMsg.head.messageID)
                {
                    // 以下のProcess間通信メッセージは、返答に顔認証と電子証明書検証を伴うため、考慮の時間を設定 
                    // 顔長期認証要求、マイナンバーカードユーティリティ要求
                    ConnectionProcessSendTimer.Interval = mConnectionProcessSendTime + mAdditionalTimers;
                }
                else if (30013u == comMsg.head.messageID)
                {
                    // 目視連動機能起動要求はタイムアウトが他より長い
                    ConnectionProcessSendTimer.Interval = mConnectionProcessSendTimeVisually + mAdditionalTimers;
                }
                else
                {
                    // Any message ID not named above gets the base interval with no extra time
                    // added.
                    ConnectionProcessSendTimer.Interval = mConnectionProcessSendTime;
                }
                // Process間通信往復 タイマ起動
                ConnectionProcessSendTimer.Start();
                // Logs the interval actually applied, which confirms which branch was chosen for
                // this message ID.
                EvdeLio.ReaderLog.Info($"OnWaitingConnectionProcess_Timer Start Interval = {ConnectionProcessSendTimer.Interval}");
            }
        }

        #endregion メッセージ送信処理

        /// <summary>
        /// スレッド終了フラグの確認をするメソッド。
        /// 終了要求が出ていた場合はここで終了処理を行う
        /// </summary>
        private void CheckEndFlag()
        {
            // 認証終了済み
            if (this.isEndProcessExecuted == true)
            {
                // Once exit has been sent, later calls return at once, so the exit message goes
                // out only once per process run.
                return;
            }

            // 状態が作成直後、起動待機状態（無人運営）、異常状態、起動待機状態（目視運営）、起動待機状態（PIN読取固定モード運用）、初回登録の場合は終了処理可能
            if (State == DEF_STATE.S_00_WAITING_FORINIT
                || State == DEF_STATE.S_01_STANDBY_UNATTENDEDOPERATION
                || State == DEF_STATE.S_07_ERROR
                || State == DEF_STATE.S_08_STANDBY_VISUALLYOPERATION
                || State == DEF_STATE.S_11_STANDBY_PINFIXEDOPERATION
                || State == DEF_STATE.S_13_FIRSTREGISTRATION)
            {
                // A pending endFlag is acted on only in the listed states; in other states it
                // stays true and is honored on a later call made after the state reaches one of
                // them.
                if (this.endFlag == true)
                {
                    // The end-processing screen is requested before the exit message is queued, so
                    // the display changes first.
                    this.UpdateDisplay(EvdeLio.CommMessage.DisplayID.EndProcessing);
                    
                    // 終了処理を実行
                    EvdeLio.CommMessage tMessageBuff = new EvdeLio.CommMessage();
                    // The exit message carries a head only and is queued to this thread through
                    // sendMessage.
                    tMessageBuff.setMsgHead(EvdeLio.CommMessage.DEF_MSGID_EXIT_APP_RES);
                    this.sendMessage(tMessageBuff);

                    EvdeLio.ReaderLog.Info("sendMessage to MainThread messageID = {0}", tMessageBuff.head.messageID);
                    // Clearing endFlag and setting isEndProcessExecuted together makes this block
                    // one-shot: the early return above then blocks any repeat.
                    this.endFlag = false;        // 終了フラグを戻す
                    this.isEndProcessExecuted = true;       // 認証終了済みフラグを立てる
                }
            }
        }

        /// <summary>
        /// カード排出・閾値アラートON
        /// </summary>
        private void BuzzAndStateForEject()
        {
            // The buzzer is started before the state changes to card eject, so the alert begins as
            // the eject state is entered.
            this.startBuzzerOnTimer(EvdeLio.CommConst.BuzzTime.DO);

            // Setting State here changes which states CheckEndFlag accepts; S_06_EJECT is not one
            // of them, so a pending end request waits.
            State = DEF_STATE.S_06_EJECT;   // カード排出
        }

        #region カメラ制御

        /// <summary>
        /// カメラフレーム取得完了までブロック処理
        /// この関数呼び出し後fFaceCameraFrameReadyを参照してDEF_CAMRAERR_NOCAMERAまたはDEF_CAMRAERR_SUCCESSのカメラエラーを返送してください
        /// </summary>
        private void startCameraFrame()
        {
            // Blocks the caller until the face camera reports a ready frame with no change in
            // progress, or until timer4CameraImage milliseconds pass, whichever comes first. The
            // caller must then read fFaceCameraFrameReady for the outcome, since this method
            // returns nothing.
            EvdeLio.ReaderLog.Info("startCameraFrame Execute");
            // Declared outside the try so the finally block can cancel and dispose it whatever
            // path is taken.
            CancellationTokenSource cameraFrameCancel = null;
            try
            {
                // Clearing the skip flag resumes frame capture that stopCameraFrame suspended; the
                // wait below would otherwise see no new frames.
                mFaceCameraThread.fFaceCameraFrameSkip = false; // フレーム取得処理再開
                // スレッド生成前に取得したカメラ制御用の待機時間用変数保持
                int timeout = timer4CameraImage;
                // timeCount is shared with the background loop through the closure and counts
                // polling passes, so the logged time is roughly passes times 10 ms and excludes
                // time spent outside Sleep.
                int timeCount = 0;

                // カメラフレーム取得用スレッド生成までの間にキャンセルしている場合があるため、ここでnewする。
                cameraFrameCancel = new CancellationTokenSource();

                // カメラフレーム取得のキャンセルトークン
                System.Threading.CancellationToken cameraFrameToken = cameraFrameCancel.Token;

                // 別スレッドでカメラフレームの取得状態を確認する
                Task.Run(() => {
                    // Both the managed thread ID and the GetCurrentThreadId value are logged so
                    // this polling task can be matched to other log lines.
                    int ManagermentID = System.Threading.Thread.CurrentThread.ManagedThreadId;
                    int GlobalID = GetCurrentThreadId();

                    EvdeLio.ReaderLog.Info($"Wait for Start Camera({timeout}), ManagementID={ManagermentID}, GlobalID={GlobalID}");
                    EvdeLio.ReaderLog.Info($"mFaceCameraThread.fFaceCameraFrameReady = {mFaceCameraThread.fFaceCameraFrameReady}、fFaceCameraTryChange = {mFaceCameraThread.fFaceCameraTryChange}");

                    // The loop keeps waiting while the frame is not ready or a camera change is
                    // flagged as 1. stopFaceCamera sets that flag, so a wait begun during a stop
                    // does not finish early.
                    while (mFaceCameraThread.fFaceCameraFrameReady == false
                        || mFaceCameraThread.fFaceCameraTryChange == 1)
                    {
                        timeCount++;
                        // The token is checked once per pass; after Wait times out, the loop keeps
                        // running in the background until the finally block cancels it.
                        if (true == cameraFrameToken.IsCancellationRequested)
                        {
                            EvdeLio.ReaderLog.Info($"Cancel camera frame acquisition thread. ManagementID={ManagermentID}, GlobalID={GlobalID}");
                            return;
                        }
                        // Polling every 10 ms means a timeout of 3000 allows about 300 passes
                        // before Wait(timeout) stops blocking and returns.
                        System.Threading.Thread.Sleep(10);
                    }
                }, cameraFrameToken).Wait(timeout);
                
                // The log shows both flags after the wait, so a timeout can be told apart from
                // success by fFaceCameraFrameReady.
                EvdeLio.ReaderLog.Info($"startCameraSync Exit time = {timeCount * 10}ms");
                EvdeLio.ReaderLog.Info($"mFaceCameraThread.fFaceCameraFrameReady = {mFaceCameraThread.fFaceCameraFrameReady}、fFaceCameraTryChange = {mFaceCameraThread.fFaceCameraTryChange}");
            }
            catch (Exception e)
            {
                // エラー発生時はスレッド停止済みのため、ここで停止しても問題は無い
                EvdeLio.ReaderLog.Error($"startCameraFrameでエラーが発生しました。msg={e}");
            }
            finally
            {
                // スレッドがクリアしていないとスレッド制御例外になってしまう。
                if (null != cameraFrameCancel)
                {
                    // Cancel stops the polling task if Wait timed out; Dispose then frees the
                    // source, and setting it to null prevents a second cancel.
                    cameraFrameCancel.Cancel();
                    cameraFrameCancel.Dispose();
                    cameraFrameCancel = null;
                }
            }
        }

        /// <summary>
        /// カメラ起動
        /// </summary>
        private void startCamera()
        {
            // Only queues a start request to the face camera thread; it does not wait.
            // startCameraFrame is the separate blocking step that waits for frames.
            EvdeLio.ReaderLog.Info("startCamera Execute");
            EvdeLio.CommMessage msg = new EvdeLio.CommMessage();
            msg.setMsgHead(EvdeLio.CommMessage.DEF_MSGID_START_TAKE_FACE_REQ);
            this.sendFaceCameraThread(msg);
        }

        /// <summary>
        /// カメラ画像再取得停止
        /// </summary>
        private void stopCameraFrame()
        {
            // Sets the skip flag without a null check on mFaceCameraThread; stopFaceCamera checks
            // for null before calling it.
            EvdeLio.ReaderLog.Info("stopCameraFrame Execute");
            mFaceCameraThread.fFaceCameraFrameSkip = true;  //  フレーム取得処理をスキップさせる
        }

        /// <summary>
        /// カメラ停止
        /// </summary>
        private void stopFaceCamera()
        {
            // Sets the skip flag and marks a camera change as 1 before sending the stop request,
            // so a concurrent startCameraFrame wait keeps waiting instead of treating the camera
            // as ready.
            EvdeLio.ReaderLog.Info("stopCamera Execute");

            if (mFaceCameraThread == null)
            {
                EvdeLio.ReaderLog.Warn("FaceCameraThread is Null. Skip.");
                return;
            }

            // 撮影停止中フラグを立てる。
            stopCameraFrame();
            // This value is what the polling loop in startCameraFrame tests; it is not reset in
            // this method.
            mFaceCameraThread.fFaceCameraTryChange = 1;

            // 顔カメラ停止要求
            EvdeLio.CommMessage msg = new EvdeLio.CommMessage();
            // The stop request goes through sendFaceCameraThread, so it is dropped when the main
            // thread is inactive even though the flags above are already set.
            msg.setMsgHead(EvdeLio.CommMessage.DEF_MSGID_STOP_TAKE_FACE_REQ);
            this.sendFaceCameraThread(msg);
            EvdeLio.ReaderLog.Info("Request to stop taking face pict");
        }

        /// <summary>
        /// カメラ停止：MNCカメラ
        /// </summary>
        private void stopMncCamera()
        {
            // Sends only a stop request to the card camera thread; no flags are changed here,
            // unlike stopFaceCamera.
            EvdeLio.ReaderLog.Info("stopMncCamera Execute");

            // MNCカメラ停止要求
            EvdeLio.CommMessage msg = new EvdeLio.CommMessage();
            msg.setMsgHead(EvdeLio.CommMessage.DEF_MSGID_STOP_OCR_CAMERA_REQ);
            this.sendMNCCameraThread(msg);
            EvdeLio.ReaderLog.Info("Request to stop taking mnc pict");
        }

        #endregion

        #region イベントメソッド

        /// <summary>
        /// F:0538 処方箋発行形態情報受信時間
        /// </summary>
        /// <param name="evt">イベント</param>
        /// <param name="msg">メッセージ</param>
        private int F0538(in MainThread.DEF_MEVT evt, in EvdeLio.CommMessage msg)
        {
            // Handles the issuance-form message: records a form code in mTransactionData, then
            // picks a screen and buzzer length. Always returns 0, and evt is not read.
            EvdeLio.ReaderLog.Info("F0538 Execute.");

            //タイマ停止（念のため）
            EvdeLio.ReaderLog.Info("BuzzerRingingTimer stop");
            // The buzzer timer is stopped first so a buzz left from an earlier screen does not
            // overlap the one started below.
            BuzzerRingingTimer.Stop();

            // メッセージから構造体取得
            msgPrescriptionIssuanceFormMsg receMsg = new msgPrescriptionIssuanceFormMsg();
            // The body is copied into receMsg by ref; every decision below reads
            // receMsg.issuanceForm.
            msg.getMsgBody(ref receMsg);

            // Only when mPrescriptionExecutionFlg is PHARMACY_COMPATIBLE_EP is the form mapped:
            // ELECTRONIC gives 2, PAPER gives 1, and any other value gives 0.
            if(mPrescriptionExecutionFlg == EvdeLio.CommConst.DEF_INSTITUTION_CODE.PHARMACY_COMPATIBLE_EP)   //生体情報のみでは発行を行わない
            {
                if(receMsg.issuanceForm == EvdeLio.CommConst.DEF_ISSUANCE_FORM.ELECTRONIC)
                {
                    mTransactionData.prescriptionIssuanceForm = 2;
                }
                else if (receMsg.issuanceForm == EvdeLio.CommConst.DEF_ISSUANCE_FORM.PAPER)
                {
                    mTransactionData.prescriptionIssuanceForm = 1;
                }
                else
                {
                    mTransactionData.prescriptionIssuanceForm = 0;
                }
            }
            else
            {
                // For any other institution code the form is always 0, whatever the message says.
                mTransactionData.prescriptionIssuanceForm = 0;   //認証時はnullを渡す
            }

            // The same institution check splits the screen flow: this branch always ends here with
            // a short buzz and return, so the issuance-form screens below are reached only for
            // other codes.
            if(mPrescriptionExecutionFlg == EvdeLio.CommConst.DEF_INSTITUTION_CODE.PHARMACY_COMPATIBLE_EP) //生体情報のみでは発行を行わない
            {
                // 認証結果を生体認証(顔/指)成功に指定
                mTransactionData.bioAuthResultFlg = true;
                EvdeLio.ReaderLog.Info($"bioAuthResultFlg:{mTransactionData.bioAuthResultFlg}");

                // 顔認証IF#1 認証結果全角文字変換
                // 顔認証を利用しない場合はnullにするために認証結果をnullに指定
                if (mTransactionData.authResult == TransactionData.AuthResultList.INVALID_CREDENTIALS)
                {
                    // 有効なクレデンシャル情報無し です！
                    this.UpdateDisplay(EvdeLio.CommMessage.DisplayID.CertificateInvalidation_CredenialsValid);
                }
                else if(mTransactionData.userName != null)
                {
                    //　上記以外は本人確認：なし
                    this.UpdateDisplay(EvdeLio.CommMessage.DisplayID.ConfirmComplete,
                              null,
                              mTransactionData.userName,
                              null,
                              false,
                              null,
                              null,
                              false,
                              mTransactionData.isAuthtypeSP);

                }
                else
                {
                    this.UpdateDisplay(EvdeLio.CommMessage.DisplayID.ConfirmComplete,
                              null,
                               null,
                              null,
                              false,
                              null,
                              null,
                              false,
                              mTransactionData.isAuthtypeSP);

                    EvdeLio.ReaderLog.Warn("Name is NULL");
                }

                //アラート表示
                this.startBuzzerOnTimer(EvdeLio.CommConst.BuzzTime.DO);
                // Past this point the flag was not PHARMACY_COMPATIBLE_EP and
                // prescriptionIssuanceForm is 0. ELECTRONIC and UNKNOWN both lead to the
                // selected-complete screen, and every other form leads to the kind-selection
                // screen.
                return 0;
            }

            // 判定で受け取った処方箋発行種別によって画面遷移先が変わる
            if (receMsg.issuanceForm == EvdeLio.CommConst.DEF_ISSUANCE_FORM.ELECTRONIC
                || receMsg.issuanceForm == EvdeLio.CommConst.DEF_ISSUANCE_FORM.UNKNOWN)
            {
                // 電子のみか電子優先ペーパー併用の場合の認証成功
                // 認証結果を生体認証(顔/指)成功に指定
                mTransactionData.bioAuthResultFlg = true;

                // 顔認証IF#1 認証結果全角文字変換
                // バイオログイン青と赤に表示する文言は　バイオ認証OK!!（本人確認：あり）
                this.UpdateDisplay(EvdeLio.CommMessage.DisplayID.ConfirmComplete_PrescriptionSelected,
                              null,
                              mTransactionData.userName,
                              null,
                              false,
                              null,
                              null,
                              false,
                              mTransactionData.isAuthtypeSP);

                // This branch sets bioAuthResultFlg and uses the short DO buzz, unlike the
                // kind-selection branch, which leaves the flag unchanged.
                EvdeLio.ReaderLog.Info($"Choose a paper prescription");
                //アラート表示
                this.startBuzzerOnTimer(EvdeLio.CommConst.BuzzTime.DO);
                // Restarting the buzzer here replaces the one stopped at the start of the method.
                EvdeLio.ReaderLog.Info("BuzzerRingingTimer Reset.");
            }
            else
            {
                // 上記以外の状態で対面薬剤師様処方情報選択画面に遷移指令表示表示する
                this.UpdateDisplay(EvdeLio.CommMessage.DisplayID.SelectKindOfPrescription,
                              null,
                              mTransactionData.userName,
                              null,
                              false,
                              null,
                              null,
                              false,
                              mTransactionData.isAuthtypeSP);
                
                //アラート表示
                this.startBuzzerOnTimer(EvdeLio.CommConst.BuzzTime.CARE);
                // The kind-selection branch uses the longer CARE buzz and leaves bioAuthResultFlg
                // as it was, so success is recorded only after a later selection.
                EvdeLio.ReaderLog.Debug("BuzzerRingingTimer Reset.");
            }

            // Every path returns 0, so callers cannot tell the branches apart from the return
            // value.
            return 0;
        }

        /// <summary>
        /// F:0540 処方情報対面薬剤師様チェック情報受信時間
        /// </summary>
        /// <param name="evt">イベント</param>
        /// <param name="msg">メッセージ</param>
        private int F0540(in MainThread.DEF_MEVT evt, in EvdeLio.CommMessage msg)
        {
            // Handles the pharmacist's check message, always returns 0 and does not read evt.
            EvdeLio.ReaderLog.Info("F0540 Execute.");

            //タイマ停止（念のため）
            EvdeLio.ReaderLog.Info("BuzzerRingingTimer stop");
            // Stopping the buzzer first keeps the buzz chosen below from overlapping an earlier
            // one.
            BuzzerRingingTimer.Stop();

            // メッセージから構造体取得
            msgPrescriptionIndivisualSelectMsg receMsg = new msgPrescriptionIndivisualSelectMsg();
            // selectFlg decides the path. True marks every item and checks expiry. False passes
            // the list and the flag to the individual selection screen with a single buzz.
            msg.getMsgBody(ref receMsg);

            // 指定された選択状態
            bool buff = receMsg.selectFlg;

            // 本人確認：あり
            if (buff == true)
            {
                // With ?.Count, a null prescription list makes the comparison false, so the
                // marking loop is skipped.
                for (int i = 0; i < mTransactionData.prescription?.Count; i++)
                {
                    // 選択状態はすべて選択済みに指定
                    mTransactionData.prescription[i].selected = true;
                }

                // 処方情報に期限切れがないか確認
                // 一つでも期限切れがあったら本人確認エラー指定
                // 対面薬載シャッ様の判断によって選択の状態にかかわらないので全部確認
                foreach (var oneofprescription in mTransactionData.prescription)
                {
                    // The first item with expireKbn 1 ends the method, leaving bioAuthResultFlg
                    // unchanged; items were already marked selected above and stay marked.
                    if (oneofprescription.expireKbn == 1)
                    {
                        // 期限切れ 指令開示
                        this.UpdateDisplay(EvdeLio.CommMessage.DisplayID.PrescriptionExpired,
                                        null,
                                        mTransactionData.userName,
                                        null,
                                        false,
                                        null,
                                        null,
                                        false,
                                        mTransactionData.isAuthtypeSP);
                        //アラート表示
                        this.startBuzzerOnTimer(EvdeLio.CommConst.BuzzTime.CARE);
                        // Returning here skips the success screen, so an expired item always takes
                        // priority over confirmation.
                        return 0;
                    }
                }
                // 認証結果を生体認証(顔/指)成功に指定
                mTransactionData.bioAuthResultFlg = true;

                // This screen is reached only when no item has expireKbn 1, and bioAuthResultFlg
                // has just been set to true.
                this.UpdateDisplay(EvdeLio.CommMessage.DisplayID.ConfirmComplete_PrescriptionSelected,
                                       null,
                                       mTransactionData.userName,
                                       null,
                                       false,
                                       null,
                                       null,
                                       false,
                                       mTransactionData.isAuthtypeSP);
                //アラート表示
                this.startBuzzerOnTimer(EvdeLio.CommConst.BuzzTime.DO);
            }
            else
            {
                // 本人確認：なし
                this.UpdateDisplay(EvdeLio.CommMessage.DisplayID.IndividualSelectionPrescription,
                                   null,
                                   mTransactionData.userName,
                                   mTransactionData.prescription,
                                   buff,
                                   null,
                                   null,
                                   false,
                                   mTransactionData.isAuthtypeSP);
                //アラート表示
                this.startBuzzerOnTimer(EvdeLio.CommConst.BuzzTime.CARE);
            };
            // Both branches return 0; the chosen screen and buzzer length are the only visible
            // difference.
            return 0;
        }

        #endregion

    }
}
