/*
 * Takes the PIN entered on screen and, for a four-character PIN, sends a PIN authentication
 * request through sendConnectionProcess. It then briefly polls this thread's receive queue for the
 * response. If the response shows up within the configured wait, it is left in the queue for its
 * handler; otherwise checkOnshiAuthResult runs at once. Any other PIN length counts as a cancel:
 * the display returns to standby, the buzzer timer restarts and State goes back to the OCR
 * unattended state.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Timers;
using EvdeLio;
using static EvdeLio.CommConst;

namespace FaceAuthReader
{
    public partial class MainThread : IDisposable
    {

        /// <summary>
        /// OCR待ち状態
        /// </summary>
        /// <param name="evt">受信したイベント</param>
        /// <param name="msg">メッセージ</param>
        /// <returns>遷移先状態</returns>
        internal int F0412(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0412 Execute");

            //画面から受け取ったデータをbodyに格納
            msgInputPINMsgReq body = new msgInputPINMsgReq();
            msg.getMsgBody(ref body);

            //送信メッセージ
            CommMessage sendmsg = new CommMessage();
            msgPINAuthMsgReq sendbody = new msgPINAuthMsgReq();
            // sendbody is filled from the same incoming message before its PIN and flags are
            // overwritten below.
            msg.getMsgBody(ref sendbody);

            //自動起動のタイマーをストップ
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer Stop.");

            //入力されたPINが4桁なら
            if (body.inputPin.Length == 4)
            {
                ReaderLog.Info("PIN4桁入力完了");

                mTransactionData.inputPin = body.inputPin;
                sendbody.inputPin = mTransactionData.inputPin;

                // prescriptionExecutionFlg is true only for PHARMACY_COMPATIBLE_EP; any other
                // institution code sends false.
                if (mPrescriptionExecutionFlg == DEF_INSTITUTION_CODE.PHARMACY_COMPATIBLE_EP)
                {
                    sendbody.prescriptionExecutionFlg = true;
                }
                else
                {
                    sendbody.prescriptionExecutionFlg = false;
                }

                sendbody.cisUsageFlg = mCISUsageFlg;

                //PIN認証要求メッセージ送信（Onshiに送信）
                sendmsg.setMsgBody(sendbody);
                sendConnectionProcess(sendmsg, true);


                //処理結果をTransactionDataに入れておく
                mTransactionData.authResult = TransactionData.AuthResultList.NONE;

                //PIN認証応答を受け取ったかどうかの区分を初期化
                mTransactionData.PINAuthResultResFlag = false;

                //処理結果待ち（PIN認証応答を受けられるかどうか確認する）
                bool onshiMessageReceived = false;
                // Resetting authResult to NONE and clearing PINAuthResultResFlag lets F0413
                // process the coming response instead of treating it as a repeat. A wait of 0 or
                // less skips polling, so the result is checked immediately.
                int waitTime = EvdeLio.Configure.DEF_WAIT_CONSTANT_TIME;

                if (waitTime > 0)              //値により処理自体を飛ばせるように
                {
                    ReaderLog.Info("メッセージの受信待ちをする。最大{0}ms待機する", waitTime);

                    // Each pass sleeps at most 5 ms. A wait of 3 gives 3 ms sleeps; a wait of 100
                    // gives 5 ms sleeps and about 20 checks before the elapsed-time test ends the
                    // loop.
                    int loopWaitTime = waitTime < 5 ? waitTime : 5; //待機しているループ内の待機時間
                    var continueLoop = true;
                    var stopWatch = new Stopwatch();
                    stopWatch.Start();
                    while (continueLoop)
                    {
                        Thread.Sleep(loopWaitTime);

                        //受信キューにPIN認証応答がないか確認する
                        if (thisThreadRcvQueue.Count() != 0)
                        {
                            // Only a message with DEF_MSGID_PIN_AUTH_RES ends the wait early.
                            // Nothing is removed, so the response is still processed later by its
                            // handler.
                            foreach (CommMessage tmpMsg in thisThreadRcvQueue.ToArray())   //キューからロックしない方法で取り出す。キューの中身はクリアしない。
                            {
                                if (tmpMsg.head.messageID == CommMessage.DEF_MSGID_PIN_AUTH_RES)
                                {
                                    //PIN認証応答があったら

                                    onshiMessageReceived = true;
                                    continueLoop = false;
                                    // This break leaves only the foreach; continueLoop = false is
                                    // what ends the while.
                                    break;
                                }
                            }
                        }

                        //待ち時間が設定値（waitTime）を超えている場合は、ループを終了する。
                        if (stopWatch.Elapsed >= TimeSpan.FromMilliseconds(waitTime))
                        {
                            break;
                        }
                    }

                    stopWatch.Stop();
                }

                // If the response did not arrive in time, the result is checked now, with
                // authResult still NONE.
                if (onshiMessageReceived == false)
                {
                    //受信できなかった場合は、ここで結果を確認する
                    checkOnshiAuthResult();
                }

            }
            else    //入力されたPINが4桁以外の時
            {
                //セレクタでキャンセル時
                ReaderLog.Info("Cancell Choiced  On PIN Authentication Process");

                // Any PIN length other than 4, including an empty one, is handled as a cancel;
                // State is assigned directly, and the method still returns 0.
                UpdateDisplay(CommMessage.DisplayID.StandBy);

                startBuzzerOnTimer(CommConst.BuzzTime.DO);

                //カード待ち状態に戻る
                State = DEF_STATE.S_02_OCR_UNATTENDEDOPERATION;

            } //if (body.inputPin.Length == 4)の終わり

            return 0;
        }
    }
}
