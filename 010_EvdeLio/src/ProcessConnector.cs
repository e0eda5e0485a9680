/*
 * Wraps one ProcessComm pipe endpoint for a caller that owns an AutoResetEvent and a
 * ConcurrentQueue of CommMessage. createClientProcessComm or createServerProcessComm must succeed
 * before any send does anything. The caller's event and queue are handed by ref to the connect
 * call. When a send fails, a made-up error message is pushed into that same queue and the event is
 * signaled, so failures reach the waiting thread the same way as queued messages.
 */
using System;
using System.Threading;
using System.Collections.Concurrent;
using EvdeLio;
using System.Runtime.Serialization.Formatters.Binary;

namespace EvdeLio
{
    /// <summary>
    /// プロセス間通信クラス
    /// </summary>
    public class ProcessConnector : IProcessConnector
    {
        /// <summary>
        /// Stays null until a connect succeeds, and is reset to null on a failed connect; every
        /// send checks it and quietly does nothing while it is null.
        /// </summary>
        private ProcessComm processComm = null;

        /// <summary>
        /// Both fields come from the constructor and are shared with the caller, who waits on the
        /// event and drains the queue.
        /// </summary>
        private AutoResetEvent messageEvent = null;
        private ConcurrentQueue<CommMessage> messageRcvQueue = null;


        public ProcessConnector(AutoResetEvent thrEvent, ConcurrentQueue<CommMessage> queue)
        {
            messageEvent = thrEvent;
            messageRcvQueue = queue;
        }

        /// <summary>
        /// プロセスプロセス切断
        /// </summary>
        public void closeConnectProcess()
        {
            try
            {
                if (processComm != null)
                {
                    processComm.close();
                }
            }
            catch (Exception excp)
            {
                ReaderLog.Warn(excp.ToString());
            }
        }
        /// <summary>
        /// クライアント接続確認
        /// </summary>
        /// <param name="pipeName">プロセス名</param>
        /// <param name="isLocal">ローカル接続か</param>
        /// <returns>0:正常、-1:失敗</returns>
        public int createClientProcessComm(string pipeName, bool isLocal = true)
        {
            // An existing instance is reused, so calling connect again after a success connects
            // the same ProcessComm again.
            if (processComm == null) { processComm = new EvdeLio.ProcessComm(); }

            // Passed by ref, so clientConnect may replace the event or queue stored in these
            // fields.
            if (processComm.clientConnect(ref this.messageEvent, ref this.messageRcvQueue, pipeName) != 0)
            {
                // Dropping the instance after a failure means the next create call starts from a
                // fresh ProcessComm.
                processComm = null; return -1;
            }

            return 0;
        }
        /// <summary>
        /// サーバー接続確認
        /// </summary>
        /// <param name="pipeName">プロセス名</param>
        /// <param name="isLocal">ローカル接続か</param>
        /// <returns>0:正常、-1:失敗</returns>
        public int createServerProcessComm(string pipeName, bool isLocal = true)
        {
            if (processComm == null) { processComm = new EvdeLio.ProcessComm(); }

            if (processComm.serverConnect(ref this.messageEvent, ref this.messageRcvQueue, pipeName, isLocal) != 0)
            {
                processComm = null; return -1;
            }

            return 0;
        }
        /// <summary>
        /// プロセス送信
        /// </summary>
        /// <param name="msg"></param>
        public void sendProcessMsg(CommMessage msg)
        {
            // A null message or no connection is ignored without reporting any error.
            if (msg == null || processComm == null) { return; }

            //送信に失敗した場合は、AP異常発生メッセージをエンキュー後、messageEventで自スレッドに通知する
            if (processComm.sndMsg(msg) != 0)
            {
                this.sendAPError();
            }
        }

        /// <summary>
        /// プロセス送信
        /// </summary>
        /// <param name="msg"></param>
        public void sendProcessMsgPipeMonitoring(CommMessage msg)
        {
            if (msg == null || processComm == null) { return; }

            //送信に失敗した場合は、パイプ切断メッセージをエンキュー後、messageEventで自スレッドに通知する
            if (processComm.sndMsg(msg) != 0)
            {
                // The only difference from sendProcessMsg is which failure message is queued: here
                // it is the pipe-disconnection message with code 0 instead of code 1.
                this.sendPipeDisconnection();
            }
        }

        /// <summary>
        /// AP異常発生
        /// </summary>
        private void sendAPError()
        {
            // Without the caller's queue and event the failure cannot be reported, so it is
            // dropped.
            if (messageEvent == null || messageRcvQueue == null) { return; }
            CommMessage msg = new CommMessage();
            // Sets a sender name only when the new message has none, so the receiver can tell this
            // message was made locally.
            if (string.IsNullOrEmpty(msg.head.pipeName)) { msg.head.pipeName = "ProcessConnector"; }
            msgDeviceErrorRsp msgBody = new msgDeviceErrorRsp();
            // 0x00000001:種別不明エラー
            msgBody.msgBodyDeviceErrorRsp = 1;
            msgBody.errorDetail = "プロセス間通信異常";
            msg.setMsgBody(msgBody);
            // 送信キューにエンキュー
            messageRcvQueue.Enqueue(msg);
            // 送信キューにエンキューしたことを通知
            messageEvent.Set();
        }

        /// <summary>
        /// 死活監視
        /// </summary>
        private void sendPipeDisconnection()
        {
            if (messageEvent == null || messageRcvQueue == null) { return; }
            // Built the same way as in sendAPError, so the receiver tells the two cases apart by
            // msgBodyDeviceErrorRsp (0 here, 1 there) and by errorDetail.
            CommMessage msg = new CommMessage();
            if (string.IsNullOrEmpty(msg.head.pipeName)) { msg.head.pipeName = "ProcessConnector"; }
            msgDeviceErrorRsp msgBody = new msgDeviceErrorRsp();
            // プロセス内のパイプ接続の確認
            msgBody.msgBodyDeviceErrorRsp = 0;
            msgBody.errorDetail = "死活監視によりパイプ接続の切断を確認";
            msg.setMsgBody(msgBody);
            // 送信キューにエンキュー
            messageRcvQueue.Enqueue(msg);
            // 送信キューにエンキューしたことを通知
            messageEvent.Set();
        }
    }
}
