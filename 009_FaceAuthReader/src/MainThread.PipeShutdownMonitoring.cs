/*
 * Handles a set of MainThread messages: subsidy selection and consent, credential confirmation,
 * forced session end, connection-process restart, admin mode, shared-mode end, shutdown, reboot
 * and buzzer requests. It also builds consent text and runs periodic upkeep: watchdog reset,
 * device health check, numeric-keypad reconnection and a guarded self-reboot. The F handlers share
 * mTransactionData, State, BuzzerRingingTimer and ConnectionProcessSendTimer, and each of them
 * returns 0. Several handlers stop the buzzer first, change transaction flags, then pick the next
 * screen and state. isEndProcessExecuted, set by TryRebootDevice, stops later restarts and device
 * checks once a self-reboot is under way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;
using System.Text;
using EvdeLio;
using FaceVerify;
using FaceCamera;
using HardwareDriver;
using MNCCamera;
using System.Diagnostics;

namespace FaceAuthReader
{
    public partial class MainThread : IDisposable
    {
        //公費助成対応 Start
#region 公費助成利用確認

        internal int F0568(in DEF_MEVT evt, in CommMessage msg)
        {
            // F0568 stops the buzzer and resets consentConfirmationFlg, then branches on
            // provideType. Values 0 and 1 go to usage confirmation with the public-expense consent
            // flag false or true. Value 2 redraws the selection screen and sounds the CANCEL
            // buzzer. Any other value leaves the screen and state as they were, apart from the
            // buzzer stop and flag reset already done.
            ReaderLog.Info("F0568 Execute");
            // ブザー鳴動を停止
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer stop");

            // 同意確認済フラグをfalseにする
            mTransactionData.consentConfirmationFlg = false;

            // 対象汎用メッセージに型変換
            msgSubsidyInfoProvideSelectMsg msgObj = new msgSubsidyInfoProvideSelectMsg();
            msg.getMsgBody(ref msgObj);

            int messageType = msgObj.provideType;
            switch (messageType)
            {
                case 0:
                    // 公費同意フラグはfalse
                    mTransactionData.publicExpenseInfoConsFlg = false;
                    // 利用確認画面へ遷移
                    DisplayUsageConfirmation();
                    break;
                case 1:
                    // 公費同意フラグはtrue
                    mTransactionData.publicExpenseInfoConsFlg = true;

                    // 医療費助成受給者証をすべて選択済にする
                    for (int i = 0; i < mTransactionData.MedicalExpenseSubsidyListInfo.Count; i++)
                    { 
                        // With an empty subsidy list the loop does nothing, yet
                        // publicExpenseInfoConsFlg is still true when confirmation is shown.
                        mTransactionData.MedicalExpenseSubsidyListInfo[i].selected = true;
                        ReaderLog.Info($"医療費助成受給者証[{i}].selected : true");
                    }
                    DisplayUsageConfirmation();

                    break;
                // Case 2 changes neither the consent flag nor any selection, and leaves State as
                // it is, so the user stays on the selection screen.
                case 2:
                    // 画面更新
                    UpdateDisplay(CommMessage.DisplayID.PublicExpenseInformationSelect, "", mTransactionData.userName, null, false, null,mTransactionData.MedicalExpenseSubsidyListInfo, false, mTransactionData.isAuthtypeSP);
                    startBuzzerOnTimer(CommConst.BuzzTime.CANCEL);
                    break;
                default:
                    break;
            }

            return 0;
        }

        internal int F0569(in DEF_MEVT evt, in CommMessage msg)
        {
            // F0569 gives consent only if at least one subsidy in the message is selected.
            // Example: three entries with one selected sets the flag true and replaces the held
            // list with the message's list. With none selected the flag becomes false and the
            // previously held list is kept unchanged. Both paths end in DisplayUsageConfirmation.
            ReaderLog.Info("F0569 Execute");
            // ブザー鳴動を停止
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer stop");

            // 同意確認済フラグをfalseにする
            mTransactionData.consentConfirmationFlg = false;

            // 対象汎用メッセージに型変換
            msgSubsidyInfoSelectMsg msgObj = new msgSubsidyInfoSelectMsg();
            msg.getMsgBody(ref msgObj);

            //トランザクション公費情報格納
            if (msgObj.subsidies.Where(x => x.selected).Count() >= 1)
            {
                mTransactionData.publicExpenseInfoConsFlg = true;
                // The whole list reference is replaced, so selections set earlier, such as by
                // F0568 case 1, are superseded by those in this message.
                mTransactionData.MedicalExpenseSubsidyListInfo = msgObj.subsidies;
            }
            else
            { 
                mTransactionData.publicExpenseInfoConsFlg = false;
            }
            DisplayUsageConfirmation();

            return 0;
        }
#endregion
        //公費助成対応 End

        #region 資格確認
        /// <summary>
        /// 同意確認完了
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F0570(in DEF_MEVT evt, in CommMessage msg)
        {
            // F0570 stops the buzzer, sends the credential request, then clears the transaction,
            // starts the send timer and moves to S_06_EJECT. Clear runs only after
            // RequestCredentialAndTrailOutput has returned.
            ReaderLog.Info("F0570 Execute");
            // ブザー鳴動を停止
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer stop");

            // 資格確認要求を送信
            RequestCredentialAndTrailOutput();

            // トランザクション情報クリア
            mTransactionData.Clear();
            ReaderLog.Debug("保持している情報(操作終了)");
            mTransactionData.logTransactionData();

            // The timer keeps whatever Interval was last set; F0175 is where it is set back to
            // mConnectionProcessSendTime.
            ConnectionProcessSendTimer.Start();
            ReaderLog.Info($"OnWaitingConnectionProcess_Timer Start Interval = {ConnectionProcessSendTimer.Interval}");
            State = DEF_STATE.S_06_EJECT;

            return 0;
        }
        #endregion

        #region 同意済み患者の矯正終了G

        /// <summary>
        /// マイナ電源起動完了通知応答
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F1470(in DEF_MEVT evt, in CommMessage msg)
        {
            // F1470 sends a stop-monitoring request and clears the transaction without buzzer,
            // display or ticket, then turns the NFC indicator off. Like F0570, it then starts the
            // send timer and moves to S_06_EJECT. The message-ID choice below reads State before
            // the handler overwrites it at the end, so it sees the state the handler was entered
            // in.
            ReaderLog.Info("F1470 Execute");

            // ブザー鳴動を停止
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer stop");

            //取引記録送信を送信
            CommMessage sendMsgObj = new CommMessage();
            // Before smartphone detection ConnectionProcess is in its smartphone state, which
            // answers only the smartphone stop (30035 -> 30036, F0664), not the card stop 30009.
            sendMsgObj.setMsgHead(State == DEF_STATE.S_14_SMARTPHONE_AUTHENTICATION_BEFORE_DETECT ? CommMessage.DEF_MSGID_STOP_MONITORING_SP_REQ : CommMessage.DEF_MSGID_STOP_MONITORING_CARD_REQ);
            sendConnectionProcess(sendMsgObj,true);


            //ブザー音・表示・出票等はしない
            //トランザクション情報クリア
            mTransactionData.Clear();
            ReaderLog.Debug("保持している情報(操作終了)");
            mTransactionData.logTransactionData();

            // A failed SetNFCIndicator(0, 0, 0) does not end the handler. An error request with
            // subtype HS and branch "013" is posted to the main thread's own queue, and the timer
            // start and eject transition still follow.
            if (!fAHardwareThread.SetNFCIndicator(0, 0, 0))
            {
                ReaderLog.Warn("SetNFCIndicator Failed.");
                CommMessage send_msgObj1 = new CommMessage();
                msgErrorMsgReq msg1 = new msgErrorMsgReq();
                msg1.threadID = CommConst.ThreadID.MAIN_THREAD;
                msg1.errorCode = CommConst.DEF_ERROR_CODE.NONE;
                msg1.errorType = CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG;
                msg1.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.HS;
                msg1.errorBranchNo = "013";
                msg1.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907;
                send_msgObj1.setMsgBody(msg1);
                sendMessage(send_msgObj1);
                ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", send_msgObj1.head.messageID);
            }


            // 通信プロセス送信タイマ開始
            ConnectionProcessSendTimer.Start();
            ReaderLog.Info($"OnWaitingConnectionProcess_Timer Start Interval = {ConnectionProcessSendTimer.Interval}");
            State = DEF_STATE.S_06_EJECT;
            return 0;
        }

        #endregion

        #region 同意済み患者の矯正終了H

        /// <summary>
        /// カードリーダー在席状態応答
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F1471(in DEF_MEVT evt, in CommMessage msg)
        {
            // Stopping the send timer first means it cannot time out while this reply is being
            // handled. authType is set to spBio before retCode is checked, so it is set even when
            // the reply reports failure.
            ReaderLog.Info("F1471 Execute");
            // 送信タイマOFF
            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");
            mTransactionData.authType = TransactionData.AuthType.spBio;
            msgCardReaderListMsgRes resMsg;
            resMsg = new msgCardReaderListMsgRes();
            msg.getMsgBody(ref resMsg);
            if (resMsg.retCode == CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS)
            {
                // Only the not-connected case moves to S_06_EJECT. The connected case shows the
                // smartphone phone-select screen with the CANCEL buzzer and keeps the current
                // state.
                if (resMsg.isConnect == true)
                {
                    // 在席状態の場合
                    // 画面更新
                    UpdateDisplay(CommMessage.DisplayID.PhoneSelect_SP);
                    // ブザー鳴動
                    startBuzzerOnTimer(CommConst.BuzzTime.CANCEL);
                }
                else
                {
                    // 離席状態の場合
                    // 画面更新
                    UpdateDisplay(CommMessage.DisplayID.ReaderNotConnectError_SP);
                    // ブザー鳴動
                    startBuzzerOnTimer(CommConst.BuzzTime.DO);
                    // 状態遷移
                    State = DEF_STATE.S_06_EJECT;
                }
            }
            else
            {
                // A non-success retCode goes to sendErrorMessageFromOnshiLibNoPin; neither the
                // display nor State is changed here.
                sendErrorMessageFromOnshiLibNoPin(resMsg.retCode);
            }
            return 0;
        }

        #endregion


        /// <summary>
        /// 通信プロセス再起動要求
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F0175(in DEF_MEVT evt, in CommMessage msg)
        {
            // F0175 restarts the connection process unless an end process is already running.
            // TryRebootDevice sets isEndProcessExecuted before its delayed reboot, so once a
            // self-reboot is scheduled no restart is attempted.
            ReaderLog.Info("F0175 Execute");
            if (isEndProcessExecuted)
            {
                ReaderLog.Info("再起動処理実施中のため通信プロセスの再起動を中止");
                return 0;
            }

            // 通信プロセスを再起動
            int ret = startConnectionProcess(Path.Combine(System.Windows.Forms.Application.StartupPath, Configure.DEF_CONNECTION_PROCESS_FILE_PATH));
            ReaderLog.Info("通信プロセスの再起動処理を実行。結果：{0}", ret);
            // On 0 the handler sends a head-only init request, moves to S_00_WAITING_FORINIT,
            // restarts the send timer and clears the transaction. Return values other than 0 and
            // -1 are only logged.
            if (ret == 0)
            {
                CommMessage send_msgObj = new CommMessage();
                send_msgObj.setMsgHead(CommMessage.DEF_MSGID_INIT_REQ);
                sendConnectionProcess(send_msgObj, false);

                State = DEF_STATE.S_00_WAITING_FORINIT;

                // Stop, then setting Interval, then Start makes the countdown begin again from the
                // full mConnectionProcessSendTime. It neither continues an earlier countdown nor
                // keeps an interval changed elsewhere.
                ConnectionProcessSendTimer.Stop();
                ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");
                ConnectionProcessSendTimer.Interval = mConnectionProcessSendTime;
                ConnectionProcessSendTimer.Start();
                ReaderLog.Info($"OnWaitingConnectionProcess_Timer Start Interval = {ConnectionProcessSendTimer.Interval}");
                //トランザクション情報を初期化
                mTransactionData.Clear();
            }
            else if (ret == -1)
            {
                // On -1 an error request with subtype AP and branch "001" is posted; State and the
                // send timer are left untouched.
                CommMessage send_msgObj = new CommMessage();
                msgErrorMsgReq msg1 = new msgErrorMsgReq();
                msg1.threadID = CommConst.ThreadID.MAIN_THREAD;
                msg1.errorCode = CommConst.DEF_ERROR_CODE.NONE;
                msg1.errorType = CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG;
                msg1.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.AP;
                msg1.errorBranchNo = "001";
                msg1.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907;
                send_msgObj.setMsgBody(msg1);
                sendMessage(send_msgObj);
                ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", send_msgObj.head.messageID);
            }
            return 0;
        }
        /// <summary>
        /// 保守管理者モード起動要求
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F0176(in DEF_MEVT evt, in CommMessage msg)
        {
            // State becomes S_18_ADMIN_WINDOW_DISPLAY before anything is sent, and
            // MonitoringDeviceStatus skips its device check in that state. The stop request here
            // carries a msgStopMonitoringMsgReq body, whereas F1470 sets only the header ID.
            ReaderLog.Info("F0176 Execute");
            State = DEF_STATE.S_18_ADMIN_WINDOW_DISPLAY;
            //通信切断
            CommMessage send_msgObj = new CommMessage();
            msgStopMonitoringMsgReq msg1 = new msgStopMonitoringMsgReq();
            send_msgObj.setMsgBody(msg1);
            sendConnectionProcess(send_msgObj, false);

            //メンテナンス画面(管理者メニュー画面)へ画面遷移
            UpdateDisplay(CommMessage.DisplayID.ControlPanel, "", this.mTransactionData.userName, null, false, null, this.mTransactionData.MedicalExpenseSubsidyListInfo, false, mTransactionData.isAuthtypeSP);

            return 0;
        }
        /// <summary>
        /// 共用モード終了通知
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F1876(in DEF_MEVT evt, in CommMessage msg)
        {
            // F1876 returns to S_00_WAITING_FORINIT and sends the check-mode request. It then
            // restores BuzzerRingingTimer.Interval to mBuzzPatternDo; the timer itself is neither
            // started nor stopped here.
            ReaderLog.Info("F1876 Execute");
            State = DEF_STATE.S_00_WAITING_FORINIT;
            //業務終了通知
            CommMessage send_msgObj = new CommMessage();
            send_msgObj.setMsgHead(CommMessage.DEF_MSGID_CHECK_MODE_REQ);
            sendConnectionProcess(send_msgObj, true);

            //疑似ブザー設定を戻す
            BuzzerRingingTimer.Interval = mBuzzPatternDo;

            return 0;
        }

        /// <summary>
        /// シャットダウン指示通知
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F1877(in DEF_MEVT evt, in CommMessage msg)
        {
            // F1877 and F1878 differ only in the closeOption value and the log text. closeOption
            // is assigned before EXIT_APP_RES is posted, so the value is in place by the time the
            // posted message is handled.
            ReaderLog.Info("F1877 Execute");
            ReaderLog.Info("端末をシャットダウンします。");
            //update display reboot画面
            UpdateDisplay(CommMessage.DisplayID.EndProcessing);
            closeOption = AppCloseOption.SHUTDOWN;
            CommMessage send_msgObj = new CommMessage();
            send_msgObj.setMsgHead(CommMessage.DEF_MSGID_EXIT_APP_RES); // MainThreadに投げて終了処理。
            sendMessage(send_msgObj);
            ReaderLog.Info("sendMessage to MainThread messageID = {0}", send_msgObj.head.messageID);

            return 0;
        }
        /// <summary>
        /// 再起動指示通知
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F1878(in DEF_MEVT evt, in CommMessage msg)
        {
            // Same sequence as F1877, with closeOption set to REBOOT instead of SHUTDOWN.
            ReaderLog.Info("F1878 Execute");
            ReaderLog.Info("再起動を実行します。");
            //update display reboot画面
            UpdateDisplay(CommMessage.DisplayID.EndProcessing);
            closeOption = AppCloseOption.REBOOT;
            CommMessage send_msgObj = new CommMessage();
            send_msgObj.setMsgHead(CommMessage.DEF_MSGID_EXIT_APP_RES);
            sendMessage(send_msgObj);
            ReaderLog.Info("sendMessage to MainThread messageID = {0}", send_msgObj.head.messageID);
            return 0;
        }

        /// <summary>
        /// 顔認証・暗証番号照合失敗
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F0572(in DEF_MEVT evt, in CommMessage msg)
        {
            // Unlike F0568 and F0569, F0572 leaves consentConfirmationFlg and the subsidy
            // selections as they are. It only redraws the selection screen with the current list
            // and sounds the CANCEL buzzer.
            ReaderLog.Info("F0572 Execute");
            // ブザー鳴動を停止
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer stop");

            // 画面更新
            UpdateDisplay(CommMessage.DisplayID.PublicExpenseInformationSelect, "", this.mTransactionData.userName, null, false, null, this.mTransactionData.MedicalExpenseSubsidyListInfo, false, mTransactionData.isAuthtypeSP);
            // ブザー鳴動
            startBuzzerOnTimer(CommConst.BuzzTime.CANCEL);

            return 0;
        }
        /// <summary>
        /// ブザー鳴動延長時間設定要求・取消要求
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F0179(in DEF_MEVT evt, in CommMessage msg)
        {
            // F0179 extends the buzzer only while its timer is running; Stop followed by Start
            // restarts the countdown from the full Interval. Example: with Interval 30000 ms and
            // 5000 ms left, 30000 ms remain after this call.
            ReaderLog.Info("F0179 Execute");

            msgBuzzerExtendMsgReq msgObj = new msgBuzzerExtendMsgReq();
            msg.getMsgBody(ref msgObj);
            CommMessage.DisplayID dispId = msgObj.displayID;

            if (BuzzerRingingTimer.Enabled)
            {
                // ブザー鳴動を停止して延長
                BuzzerRingingTimer.Stop();
                ReaderLog.Info("BuzzerRingingTimer Stop");

                // 画面ID020以外の場合は、ブザー鳴動を再開する
                if (dispId != CommMessage.DisplayID.Forget)
                {
                    // ブザー鳴動を延長
                    BuzzerRingingTimer.Start();
                    ReaderLog.Info("BuzzerRingingTimer Start (Interval : {0})", BuzzerRingingTimer.Interval);
                }

                // CardCheckNgTimer gets the same restart, but only if it is already running, and
                // only when the buzzer timer was running. If the buzzer timer is stopped, neither
                // timer is touched.
                if (CardCheckNgTimer.Enabled)
                {
                    // カードチェックNGタイマを停止
                    CardCheckNgTimer.Stop();
                    ReaderLog.Info("CardCheckNgTimer Stop");

                    // カードチェックNGタイマを開始
                    CardCheckNgTimer.Start();
                    ReaderLog.Info("CardCheckNgTimer Start (Interval : {0})", CardCheckNgTimer.Interval);
                }
            }
            else
            {
                ReaderLog.Info("ブザー鳴動タイマが停止しているため延長通知を無視。");
            }

            return 0;
        }
        /// <summary>
        /// ブザー鳴動指示
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F0180(in DEF_MEVT evt, in CommMessage msg)
        {
            // F0180 passes the requested BuzzTime straight to startBuzzerOnTimer, with no check
            // against State or a buzzer already sounding.
            ReaderLog.Info("F0180 Execute");

            msgBuzzerStartMsgReq msgObj = new msgBuzzerStartMsgReq();
            msg.getMsgBody(ref msgObj);
            CommConst.BuzzTime setBuzzTime = msgObj.buzzTime;
            startBuzzerOnTimer(setBuzzTime);  // 指示時間のブザーを鳴動

            return 0;
        }

        /// <summary>
        /// 同意を受けて検索した「同意状況」の区分名リストを取得する。
        /// </summary>
        /// <returns>同意状況表示用のメッセージ</returns>
        private string ConsentStatusMessage()
        {
            // ConsentStatusMessage builds one "・label：mark" line per shown category. The mark is ○
            // when the inherited consent flag is set and － otherwise. mCISUsageFlg switches the
            // label set only for the operation and diagnosis lines; the pharm and health labels
            // are the same in both branches.
            string ok = "○";
            string ng = "－";
            string nakaguro = "・";
            string koron = "：";
            // Because this is a verbatim string, yenn is two characters, a backslash and an n,
            // rather than a newline. The text carries that literal sequence, which is why the trim
            // below removes two characters.
            string yenn = @"\n";
            StringBuilder disp_message = new StringBuilder();

            if (this.mCISUsageFlg)
            {
                if (this.mOperationDispFlg)
                {
                    disp_message.Append(nakaguro + Configure.DEF_CONSENT_STATUS_CHECK_MESSAGE_OPERATION_INFORMATIONS + koron
                        );
                    if (this.mTransactionData.inheritedOperationInfoConsFlg)
                    {
                        disp_message.Append(ok);
                    }
                    else
                    {
                        disp_message.Append(ng);
                    }
                    disp_message.Append(yenn);
                }
                // Diagnosis and pharm are exclusive: the pharm line appears only when the
                // diagnosis flag is off. With all four flags set, the result has operation,
                // diagnosis and health lines and no pharm line.
                if (this.mDiagnosisDispFlg)
                {
                    disp_message.Append(nakaguro + Configure.DEF_CONSENT_STATUS_CHECK_MESSAGE_DIAGNOSIS_INFORMATIONS + koron
                        );
                    if (this.mTransactionData.inheritedDiagnosisInfoConsFlg)
                    {
                        disp_message.Append(ok);
                    }
                    else
                    {
                        disp_message.Append(ng);
                    }
                    disp_message.Append(yenn);
                }
                else if (this.mPharmDispFlg)
                {
                    disp_message.Append(nakaguro + Configure.DEF_CONSENT_STATUS_CHECK_MESSAGE_PHARM + koron
                        );
                    if (this.mTransactionData.inheritedPharmConsFlg)
                    {
                        disp_message.Append(ok);
                    }
                    else
                    {
                        disp_message.Append(ng);
                    }
                    disp_message.Append(yenn);
                }
            }
            else
            {
                if (this.mOperationDispFlg)
                {
                    disp_message.Append(nakaguro + Configure.DEF_CONSENT_STATUS_CHECK_MESSAGE_OPERATION + koron);
                    if (this.mTransactionData.inheritedOperationInfoConsFlg)
                    {
                        disp_message.Append(ok);
                    }
                    else
                    {
                        disp_message.Append(ng);
                    }
                    disp_message.Append(yenn);
                }
                if (this.mDiagnosisDispFlg)
                {
                    disp_message.Append(nakaguro + Configure.DEF_CONSENT_STATUS_CHECK_MESSAGE_DIAGNOSIS + koron);
                    if (this.mTransactionData.inheritedDiagnosisInfoConsFlg)
                    {
                        disp_message.Append(ok);
                    }
                    else
                    {
                        disp_message.Append(ng);
                    }
                    disp_message.Append(yenn);
                }
                else if (this.mPharmDispFlg)
                {
                    disp_message.Append(nakaguro + Configure.DEF_CONSENT_STATUS_CHECK_MESSAGE_PHARM + koron);
                    if (this.mTransactionData.inheritedPharmConsFlg)
                    {
                        disp_message.Append(ok);
                    }
                    else
                    {
                        disp_message.Append(ng);
                    }
                    disp_message.Append(yenn);
                }
            }

            if (this.mHealthDispFlg)
            {
                disp_message.Append(nakaguro + Configure.DEF_CONSENT_STATUS_CHECK_MESSAGE_HEALTH + koron);
                if (this.mTransactionData.inheritedHealthConsFlg)
                {
                    disp_message.Append(ok);
                }
                else
                {
                    disp_message.Append(ng);
                }
                disp_message.Append(yenn);
            }

            // Example: operation and health shown, with operation consent true and health false,
            // gives "・op：○\n・health：－\n", and the final "\n" is cut. With no flags the builder is
            // empty, and the length check keeps ToString from receiving index -2, so "" is
            // returned.
            if (disp_message.Length >= 2 && disp_message.ToString(disp_message.Length - 2, 2).Equals(yenn))
            {
                // 末尾の改行コードを削る。
                disp_message.Remove(disp_message.Length - 2, 2);
            }

            ReaderLog.Info("同意状況画面メッセージ " + disp_message.ToString());

            return disp_message.ToString();
        }

        /// <summary>
        /// 包括同意確認画面のメッセージを作成する。
        /// </summary>
        /// <returns>包括同意確認画面メッセージ</returns>
        private string ComprehensiveConsentMessage()
        {
            // ComprehensiveConsentMessage joins the labels of the shown categories with ／ inside
            // 【】. It keeps the same diagnosis-or-pharm exclusivity, and health is appended last
            // without a slash.
            string comple_k = "】";
            string koma_k = "【";
            string slash = "／";
            StringBuilder disp_message = new StringBuilder();

            disp_message.Append(koma_k);

            if (this.mCISUsageFlg)
            {
                if (this.mOperationDispFlg)
                {
                    disp_message.Append(Configure.DEF_COMPREHENSIVE_CONSENT_MESSAGE_OPERATION_INFORMATIONS + slash
                        );
                }
            }
            else if (this.mOperationDispFlg)
            {
                disp_message.Append(Configure.DEF_COMPREHENSIVE_CONSENT_MESSAGE_OPERATION + slash);
            }

            if (this.mDiagnosisDispFlg)
            {
                disp_message.Append(Configure.DEF_COMPREHENSIVE_CONSENT_MESSAGE_DIAGNOSIS + slash);
            }
            else if (this.mPharmDispFlg)
            {
                disp_message.Append(Configure.DEF_COMPREHENSIVE_CONSENT_MESSAGE_PHARM + slash);
            }
            if (this.mHealthDispFlg)
            {
                disp_message.Append(Configure.DEF_COMPREHENSIVE_CONSENT_MESSAGE_HEALTH);
            }

            // 末尾の"／"を消す
            if (disp_message[disp_message.Length - 1] == Char.Parse(slash))
            {
                disp_message.Remove(disp_message.Length - 1, 1);
            }

            disp_message.Append(comple_k);

            ReaderLog.Info("包括同意確認画面メッセージ " + disp_message.ToString());

            return disp_message.ToString();
        }

        /// <summary>
        /// スマートフォン利用が有効か
        /// </summary>
        /// <returns></returns>
        private bool IsSPUsage()
        {
            // IsSPUsage is true only when smartphone use is enabled, pairing is set and the mode
            // is not MODE_PIN. MonitoringDeviceStatus uses it to decide whether a smartphone NFC
            // fault is reported.
            ReaderLog.Debug($"mSPUsageFlg={this.mSPUsageFlg}, mPairingSetFlg={this.mPairingSetFlg}, mode={this.mode}");
            return this.mSPUsageFlg && this.mPairingSetFlg && (this.mode != CommConst.DEF_PROCESS_MODE.MODE_PIN);
        }

        /// <summary>
        ///   デバッグ調査用メソッド.
        /// </summary>
        private void CheckDebuggerAttach()
        {
            // A flag value of 1 skips detection, and any other value runs it. When a debugger is
            // attached, sendGeneralError is called; otherwise nothing happens.
            if (Configure.DEF_SELF_CHECK_DEBUGGER_FLAG == 1)
            {
                ReaderLog.Debug("デバッガアタッチ調査フラグが無効のため、検知処理を中止します。");
                return;
            }

            if (Debugger.IsAttached)
            {
                ReaderLog.Warn("デバッガのアタッチを検知しました.");
                sendGeneralError();
            }
        }

        /// <summary>
        /// WDTリセット・死活監視
        /// </summary>
        private void WatchdogAndDeviceMonitoring()
        {
            // The watchdog is reset only while the hardware thread reports its status as true. The
            // device and keypad checks are skipped once endFlag or isEndProcessExecuted is set, so
            // no error requests or reconnect tasks start during shutdown or a scheduled reboot.
            if (fAHardwareThread.HWThreadStatus)
            {
                ResetWatchdogTimer();
            }

            ReaderLog.Debug($"死活監視実行判断フラグ確認 endFlag={this.endFlag},isEndProcessExecuted={this.isEndProcessExecuted}");
            if (!(this.endFlag || isEndProcessExecuted))
            {
                MonitoringDeviceStatus();
                MaintainTenkeyConnection();
            }
        }

        /// <summary>
        ///     WDTをリセットする
        /// </summary>
        /// <returns></returns>
        private bool ResetWatchdogTimer()
        {
            // ResetWatchdogTimer returns false after posting an error request with subtype HS and
            // branch "015" when WDTReset fails, and returns true otherwise.
            ReaderLog.Debug("WDTリセットを実行します。");
            if (!HardwareDriver.HardwareDriver.Instance.WDTReset())
            {
                ReaderLog.Warn("WDTReset Failed.");
                CommMessage send_msgObj = new CommMessage();
                msgErrorMsgReq msg = new msgErrorMsgReq();
                msg.threadID = CommConst.ThreadID.MAIN_THREAD;
                msg.errorCode = CommConst.DEF_ERROR_CODE.NONE;
                msg.errorType = CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG;
                msg.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.HS;
                msg.errorBranchNo = "015";
                msg.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907;
                send_msgObj.setMsgBody(msg);

                sendMessage(send_msgObj);
                ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", send_msgObj.head.messageID);

                return false;
            }

            return true;
        }

        /// <summary>
        ///     デバイスが生きているか判定する
        /// </summary>
        /// <returns>DeviceValidCheck()の返却値</returns>
        private int MonitoringDeviceStatus()
        {
            // MonitoringDeviceStatus returns 0 when the check is skipped, when all seven bits are
            // set, or when nothing is reported. It returns -1 when DeviceValidCheck is negative,
            // and the raw hsValid in every other case.
            int hsValid = 0;

            // In any of these states, no device check runs and 0 is returned.
            if (this.State == DEF_STATE.S_00_WAITING_FORINIT
                || this.State == DEF_STATE.S_05_SUCCESS_UNATTENDEDOPERATION_AND_PIN
                || this.State == DEF_STATE.S_06_EJECT
                || this.State == DEF_STATE.S_10_SUCCESS_VISUALLYOPERATION
                || this.State == DEF_STATE.S_13_FIRSTREGISTRATION
                || this.State == DEF_STATE.S_16_SMARTPHONE_AUTHENTICATION_AFTER_DETECT
                || this.State == DEF_STATE.S_17_STAFF_MODE_AFTER_DETECT
                || this.State == DEF_STATE.S_18_ADMIN_WINDOW_DISPLAY
                )
            {
                return 0;
            }

            if (!fAHardwareThread.HWThreadStatus)
            {
                return 0;
            }

            ReaderLog.Debug("デバイス死活監視を実行します。State={0}", this.State);
            hsValid = fAHardwareThread.DeviceValidCheck();
            ReaderLog.Debug("hsValid = {0}", Convert.ToString(hsValid, 2));

            if (hsValid < 0)
            {
                return -1;
            }
            else if (hsValid == 0x7F)
            {
                // 全デバイスのビットが立っている場合は正常
                return 0;
            }

            // A set bit means the device passed, so each *Result variable is true when its bit is
            // clear, that is, when that device is flagged. Example: hsValid 0x7B has only 0x04
            // clear, so only cardCameraResult is true.
            bool displayResult = (hsValid & 0x01) == 0;
            bool faceCameraResult = (hsValid & 0x02) == 0;
            bool cardCameraResult = (hsValid & 0x04) == 0;
            bool nfcCardResult = (hsValid & 0x08) == 0;
            bool nfcSmartphoneResult = (hsValid & 0x10) == 0;
            bool audioResult = (hsValid & 0x20) == 0;
            bool tenkeyResult = (hsValid & 0x40) == 0;

            ReaderLog.Debug("DeviceValidCheck res={0}, displayResult={1}, faceCameraResult={2}, cardCameraResult={3}, NFC(card)Result={4}, NFC(smartphone)Result={5}, AudioResult={6}, TenKeyResult={7}"
                    , hsValid
                    , displayResult
                    , faceCameraResult
                    , cardCameraResult
                    , nfcCardResult
                    , nfcSmartphoneResult
                    , audioResult
                    , tenkeyResult);

            // スマートフォン未使用時のスマートフォン用NFC異常のみの場合はエラーとしない。テンキー異常は判定に含めない。
            if (nfcSmartphoneResult == true && IsSPUsage() == false
                && displayResult == false
                && faceCameraResult == false
                && cardCameraResult == false
                && nfcCardResult == false
                && audioResult == false)
            {
                // Example: 0x6F, with only 0x10 clear and IsSPUsage false, returns 0x6F here and
                // sends nothing. The keypad bit 0x40 is not part of this test, so a clear keypad
                // bit does not block this early return.
                ReaderLog.Debug($"ret={(byte)hsValid}, IsSPUsage={IsSPUsage()}");
                return hsValid;
            }

            // Branch "999" marks that nothing has been found yet. Each later check overwrites
            // type, code and branch, so when several devices are flagged the last matching check
            // wins. Example: display plus NFC card reports "007", and any flag plus audio reports
            // "010".
            CommMessage msgObj = new CommMessage();
            msgErrorMsgReq msg = new msgErrorMsgReq();
            msg.threadID = CommConst.ThreadID.MAIN_THREAD;
            msg.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907;
            msg.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.HS;
            msg.errorBranchNo = "999";

            if (displayResult)
            {
                msg.errorType = CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG;
                msg.errorCode = CommConst.DEF_ERROR_CODE.DISPLAY_ERROR;
                msg.errorBranchNo = "005";
            }

            if (faceCameraResult)
            {
                msg.errorCode = CommConst.DEF_ERROR_CODE.FACE_CAMERA_ERROR;
                msg.errorType = CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG;
                msg.errorBranchNo = "004";

                // In MODE_VISUALLY or MODE_PIN, a face-camera flag returns hsValid at once without
                // sending anything, even if the display was flagged first. The checks below are
                // not reached, and the card-camera check follows the same rule.
                if (mode == CommConst.DEF_PROCESS_MODE.MODE_VISUALLY || mode == CommConst.DEF_PROCESS_MODE.MODE_PIN)
                {
                    return hsValid;
                }
            }

            if (cardCameraResult)
            {
                msg.errorCode = CommConst.DEF_ERROR_CODE.MY_NUMBER_CAMERA_ERROR;
                msg.errorType = CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG;
                msg.errorBranchNo = "003";

                if (mode == CommConst.DEF_PROCESS_MODE.MODE_VISUALLY || mode == CommConst.DEF_PROCESS_MODE.MODE_PIN)
                {
                    return hsValid;
                }
            }

            if (nfcCardResult)
            {
                msg.errorType = CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG;
                msg.errorCode = CommConst.DEF_ERROR_CODE.NFC_CARD_ERROR;
                msg.errorBranchNo = "007";
            }

            if (nfcSmartphoneResult && IsSPUsage())
            {
                msg.errorType = CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG;
                msg.errorCode = CommConst.DEF_ERROR_CODE.NFC_SP_ERROR;
                msg.errorBranchNo = "008";
            }

            // When both NFC readers are flagged with smartphone use on, this replaces the "008"
            // set just above with NFC_CARD_ERROR and branch "022".
            if (nfcCardResult && nfcSmartphoneResult && IsSPUsage())
            {
                // カード用とスマートフォン用のNFCがともに異常の場合
                msg.errorType = CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG;
                msg.errorCode = CommConst.DEF_ERROR_CODE.NFC_CARD_ERROR;
                msg.errorBranchNo = "022";
            }

            if (audioResult)
            {
                msg.errorType = CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG;
                msg.errorCode = CommConst.DEF_ERROR_CODE.SPEAKER_ERROR;
                msg.errorBranchNo = "010";
            }

            msgObj.setMsgBody(msg);
            // A branch still at "999" means no check matched, for example when only the 0x40
            // keypad bit is clear. In that case 0 is returned and no message is sent.
            if (msg.errorBranchNo == "999")
            {
                // 通知対象のエラーがない場合は送信しない。
                return 0;
            }
            else
            {
                sendMessage(msgObj);
            }
            ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", msgObj.head.messageID);

            return hsValid;
        }

        /// <summary>
        ///     10キーの接続確認&復旧処理
        /// </summary>
        private void MaintainTenkeyConnection()
        {
            // The keypad check runs only when mTenkeyUseFlg is set. At most one reopen task is
            // kept, and while an earlier one is still running, this cycle does nothing more.
            ReaderLog.Debug($"MaintainTenkeyConnection start. mTenkeyUseFlg={mTenkeyUseFlg}");

            if (mTenkeyUseFlg)
            {
                if (tenkeyReopenTask != null && tenkeyReopenTask.IsCompleted == false)
                {
                    // 前回のテンキー接続確認&復旧処理が完了していない場合は今回の処理を行わない。
                    ReaderLog.Debug("前回のテンキー接続確認&復旧処理が完了していないため、今回の処理を中止します。");
                    return;
                }

                // ポートが切断されていた場合、画面に警告表示を出す
                DisplayWarningMessage();

                // ポートが切断されていなかったら早期リターンしてしまう
                if (HardwareDriver.HardwareDriver.Instance.GetComportAvailable())
                {
                    return;
                }

                // 前回のタスクを破棄する
                if (tenkeyReopenTask != null)
                {
                    // Task.Dispose accepts only a completed task; the guard above has already
                    // returned for an unfinished one, so this task has completed.
                    tenkeyReopenTask.Dispose();
                    tenkeyReopenTask = null;
                }
                // The reopen runs on the thread pool, so the port open and the wait do not block
                // this caller. After a failed open, the task waits DEF_HW_10KEY_REOPEN_INTERVAL
                // before completing. During that wait the guard above skips later cycles, so
                // attempts are spaced at least that far apart. Exceptions are caught and logged,
                // so the task completes normally.
                tenkeyReopenTask = System.Threading.Tasks.Task.Run(() =>
                {
                    try
                    {
                        if (HardwareDriver.HardwareDriver.Instance.ComPortOpenByDeviceID(Configure.DEF_HW_DEVICEID_10KEY, Configure.DEF_HW_COM_BAUD_RATE))
                        {
                            DisplayWarningMessage(); // 通信確立できた場合は警告表示を消す
                            return;
                        }

                        // 再接続に失敗した場合は一定時間待機する。
                        System.Threading.Tasks.Task.Delay(Configure.DEF_HW_10KEY_REOPEN_INTERVAL).Wait();
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn("テンキー接続確認&復旧処理で例外が発生しました。", ex);
                    }
                });
            }
        }

        /// <summary>
        ///    本体再起動を"試行"します。
        /// </summary>
        private void TryRebootDevice()
        {
            int waitTimer;
            // TryRebootDevice needs the allow flag at 1 and a remaining count above 0.
            // isEndProcessExecuted makes it run once per process: a second call returns early. The
            // flag is set synchronously before the task starts, so F0175 and
            // WatchdogAndDeviceMonitoring see it throughout the wait.
            ReaderLog.Info("本体再起動を試行します。");

            if (Configure.DEF_SELF_REBOOT_ALLOW_FLG == 1)
            {
                if (Configure.DEF_SELF_REBOOT_REMAIN_TIMES > 0)
                {
                    // 1回目判定
                    if (isEndProcessExecuted)
                    {
                        ReaderLog.Info("すでに実施済です。再起動処理を中断します。");
                        return;
                    }
                    // 1回目確定
                    isEndProcessExecuted = true;

                    // 待機後に非同期で再起動をかける。
                    waitTimer = Configure.DEF_SELF_REBOOT_WAIT_TIMER;
                    // Task.Delay reads waitTimer as milliseconds. After the wait the task shows
                    // the end screen, lowers the remaining count and runs the Windows shutdown
                    // command. The arguments are /g for a full restart that also restarts
                    // registered applications, /f to force applications closed, and /t 0 for no
                    // delay.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        System.Threading.Tasks.Task.Delay(waitTimer).Wait();

                        ReaderLog.Info("再起動を実行します。");
                        //update display reboot画面
                        UpdateDisplay(CommMessage.DisplayID.EndProcessing);
                        // 再起動可能な残り回数をデクリメントする。
                        Configure.DEF_SELF_REBOOT_REMAIN_TIMES--;
                        ProcessStartInfo processStartInfo = new ProcessStartInfo
                        {
                            FileName = "shutdown",
                            Arguments = @"/g /f /t 0",
                            CreateNoWindow = true,
                            UseShellExecute = false
                        };
                        System.Diagnostics.Process.Start(processStartInfo);
                    });
                }
                else
                {
                    // 再起動ループにハマるのを回避するための判定です。
                    ReaderLog.Info("再起動の設定回数を超えました。再起動を中断します。");
                }
            }
            else
            {
                ReaderLog.Info("再起動は許可されていません。");
            }
        }

        /// <summary>
        /// 成功音を再生します。
        /// </summary>
        /// <returns></returns>
        private int PlaySuccessSound()
        {
            // PlaySuccessSound resets the watchdog both before and after PlaySound, so the time
            // spent in that call starts from a fresh watchdog count. The PlaySound result is
            // returned, and -1 is only logged.
            ResetWatchdogTimer();
            int ret = this.mSoundController.PlaySound("successSound", false);

            if (ret == -1)
            {
                ReaderLog.Info("音声再生に失敗");
            }
            ResetWatchdogTimer();

            return ret;
        }
    }
}
