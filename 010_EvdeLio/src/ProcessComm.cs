/*
 * Sets up a two-way link between two processes, on one machine or across machines, out of a pair
 * of named pipes, and hands incoming messages to an owner thread. One side calls serverConnect and
 * the other calls clientConnect. Both go through connect, which builds the pipes with createServer
 * or createClient and then starts rcvThreadProc. Each side receives on its own
 * NamedPipeServerStream and sends on a NamedPipeClientStream joined to the peer's server pipe. On
 * remote links the client first sends its IP address, so the server knows where to connect back.
 * The receive thread queues copies of messages for the owner and signals its event, and it
 * rebuilds the pipes after some disconnect results. sndMsg sends from the caller's thread under a
 * lock, and close tears everything down and releases a pending wait.
 */
using System;
using System.Threading;
using System.IO.Pipes;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Diagnostics;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Net.NetworkInformation;
using System.Net;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Runtime.Serialization;

namespace EvdeLio
{
    /// <summary>
    /// プロセス間通信クラス
    /// </summary>
    public class ProcessComm : IDisposable
    {
        // メッセージID共通
        public const string DEF_PIPENAME_PC_KPAS_REGISTER = "PC_Server_Register";
        public const string DEF_PIPENAME_PC_KPAS_CHECKER = "PC_Server_Checker";
        public const uint DEF_MSGID_INITREQ = 10000;//initialize要求通知ID
        public const uint DEF_MSGID_INITRSP = 10002;//initialize応答通知ID
        public const uint DEF_MSGID_DEVERROR = 10003;//端末異常発生通知ID
        public const uint DEF_MSGID_APERROR = 10004;//AP異常発生通知ID
        public const uint DEF_MSGID_PROSESSSTOP = 10006;//処理中止通知ID
        public const uint DEF_MSGID_TIMEOUT = 10007;//タイムアウト発生通知ID
        public const uint DEF_MSGID_EXIT = 10008;//程序退出通知ID
        /// <summary>
        /// Message ID of the handshake that createClient sends on remote links. The sender's IP
        /// address travels in head.transactionID, and createServer reads that field from the first
        /// message it gets.
        /// </summary>
        public const uint DEF_MSGID_INTERNAL_IP_ADDR = 90001;
        /// <summary>
        /// Messages with this ID, like IDs 30018 and 30019, are still queued by rcvThreadProc but
        /// are left out of its log line.
        /// </summary>
        public const uint DEF_MSGID_PIPE_MONITORING = 90002;
        /// <summary>
        /// デバイスIDは「00」固定
        /// </summary>
        public const int DEF_DEVICE_ID_00 = 0;/**< 振込むは「00」固定.   */
        public const int DEF_DEVICE_ID_01 = 1;/**< refund.   */

        public const int COMM_INFOSIZE = 256;

        /// <summary>
        /// Set once by Dispose(bool), so the pipe streams are disposed at most once however often
        /// Dispose is called.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// 受信スレッドから要求、応答、イベントの送信先へのメッセージキュー
        /// </summary>
        internal ConcurrentQueue<CommMessage> m_ownerRcvQueue = null;
        /// <summary>
        /// 受信スレッドから要求、応答、イベントの送信先への通知オブジェクト
        /// </summary>
        internal AutoResetEvent m_ownerRcvEvent = null;

        /// <summary>
        /// Receiving end: the local server pipe the peer connects to. m_rcvMsg wraps it and
        /// rcvThreadProc reads from it.
        /// </summary>
        internal NamedPipeServerStream m_pipeServer = null;
        /// <summary>
        /// Sending end: connected to the peer's server pipe and wrapped by m_sndMsg, which sndMsg
        /// writes through.
        /// </summary>
        internal NamedPipeClientStream m_pipeClient = null;

        /// <summary>
        /// サーバー受信メッセージ用
        /// </summary>
        internal CommMessage m_rcvMsg = null;
        /// <summary>
        /// サーバー送信メッセージ用
        /// </summary>
        internal CommMessage m_sndMsg = null;

        /// <summary>
        /// True only after both pipes of this side are connected, and connect, createServer and
        /// createClient do nothing while it is set. It is cleared by a failed send, by a rebuild
        /// after a disconnect and by close, and that is what lets the next connect or rebuild start
        /// over.
        /// </summary>
        internal bool m_created = false;
        /// <summary>
        /// Loop flag of rcvThreadProc. close clears it, and the loop clears it itself on a -1
        /// result or an exception.
        /// </summary>
        internal bool m_rcvThreadStatus = false;
        internal bool m_sndThreadStatus = false;

        static private int fDataResizeFlg = Configure.DEF_DATA_RESIZE_FLG;
        /// <summary>
        /// Cap on attempts in sendPing. Each failed attempt costs a 100 ms pause plus up to a 2000
        /// ms ping, so the worst case is about 20 × 2100 ms = 42 s.
        /// </summary>
        static int SNDMSG_PING_RETRY_MAX = 20;

        /// <summary>
        /// The two names swap roles by side. On the server side serverPipeName is commServer_ plus
        /// the name and clientPipeName is commClient_ plus the name. On the client side it is the
        /// other way round, so each field names the pipe used by the local stream of that kind.
        /// </summary>
        internal string serverPipeName = null;//server pipe name
        internal string clientPipeName = null;//client pipe name
        public string m_pipeName = null;//pipe name

        /// <summary>
        /// Runs rcvThreadProc. close aborts it and sets the field back to null.
        /// </summary>
        internal Thread m_rcvThread = null;

        /// <summary>
        /// destructor
        /// </summary>
        ~ProcessComm()
        {
            // The finalizer passes false, so only the disposed flag is set and the pipe streams
            // are not touched from the finalizer thread.
            this.Dispose(false);
        }

        /// <summary>
        /// "Dispose method"
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes both pipe streams only on the explicit path, and the disposed flag makes later
        /// calls no-ops. It does not stop the receive thread; close does that.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (this.disposed)
                return;

            if (isDisposing)
            {
                if (m_pipeClient != null)
                { m_pipeClient.Dispose(); }

                if (m_pipeServer != null)
                { m_pipeServer.Dispose(); }
            }
            disposed = true;
        }

        // ロック
        private object commLock = new object();
        /// <summary>
        /// Set by close and never cleared in this class. Once the object is closed, any
        /// createServer whose wait ends afterwards returns -1.
        /// </summary>
        private bool isClosed = false;
        /// <summary>
        /// クローズ処理のため
        /// true時
        /// 　サーバー側はスレッド停止後を待機
        /// false時
        /// 　クライアント側から接続待機
        ///  slientConnectの待機用
        /// </summary>
        private bool isConnectWaiting = false;
        /// <summary>
        /// 通信切断
        /// </summary>
        public void close()
        {
            // isClosed is set before the server pipe is touched, so that a createServer blocked in
            // WaitForConnection sees it and returns -1 once it is woken below.
            isClosed = true;
            m_rcvThreadStatus = false;
            try
            {
                if (m_pipeClient != null)
                {
                    m_pipeClient.Close();
                    m_pipeClient.Dispose();
                }
            }
            catch (Exception excp)
            {
                Trace.WriteLine(excp.ToString());
            }

            try
            {
                if (m_pipeServer != null)
                {
                    // =============================
                    // 受信スレッドに待機のパイプクライアントから接続
                    // =============================
                    try
                    {
                        // WaitForConnection in createServer blocks with no timeout. A throwaway
                        // client therefore connects to serverPipeName to release it, and the
                        // connection is dropped as soon as the using block ends.
                        if (isConnectWaiting)
                        {
                            using (NamedPipeClientStream close_client = new NamedPipeClientStream(".",
                                                                    serverPipeName,
                                                                    PipeDirection.InOut,
                                                                    PipeOptions.None,
                                                                    TokenImpersonationLevel.Impersonation))
                            {
                                // Waits up to 3000 ms. A failure is caught and logged, and close
                                // then goes on to close the server pipe anyway.
                                close_client.Connect(3000);
                            }
                        }
                    }
                    catch (Exception excp)
                    {
                        Trace.WriteLine(excp.ToString());
                    }
                    m_pipeServer.Close();
                    m_pipeServer.Dispose();
                }
            }
            catch (Exception excp)
            {
                Trace.WriteLine(excp.ToString());
            }

            try
            {
                // Cleared before the abort so that a later connect builds new pipes instead of
                // returning 0 at once.
                m_created = false;
                if (m_rcvThread != null)
                {
                    // Thread.Abort raises ThreadAbortException on the receive thread. The handler
                    // in rcvThreadProc catches it and clears m_rcvThreadStatus.
                    m_rcvThread.Abort();
                }
            }
            catch (ThreadAbortException excp)
            {
                Trace.WriteLine(excp.ToString());
                ReaderLog.Info("rcvThread stop.");
            }
            catch (Exception excp)
            {
                Trace.WriteLine(excp.ToString());
            }
            finally { m_rcvThread = null; }
        }

        /// <summary>
        /// 接続信号セット
        /// </summary>
        /// <param name="evt">オーナースレッドの通知イベント</param>
        /// <param name="queue">オーナースレッドが受信したメッセージのため、キュー</param>
        /// <param name="name">プロセス名</param>
        /// <param name="isLocal">Local接続</param>
        /// <returns>0:接続成功;-1:接続失敗</returns>
        public int serverConnect(ref AutoResetEvent evt, ref ConcurrentQueue<CommMessage> queue, String name, bool isLocal = true)
        {
            // Builds the server side. createServer waits for the peer to connect, then connects
            // back to the peer's own receiving pipe.
            return this.connect(ref evt, ref queue, name, true, isLocal);
        }

        /// <summary>
        /// 接続信号セット
        /// </summary>
        /// <param name="evt">オーナースレッドの通知イベント</param>
        /// <param name="queue">オーナースレッドが受信したメッセージのため、キュー</param>
        /// <param name="name">プロセス名</param>
        /// <returns>0:接続成功;-1:接続失敗</returns>
        public int clientConnect(ref AutoResetEvent evt, ref ConcurrentQueue<CommMessage> queue, String name)
        {
            // A call with exactly three arguments binds to this overload rather than to the ones
            // below, because those would need default values filled in. The link is then always
            // local.
            return this.connect(ref evt, ref queue, name, false, true);
        }

        /// <summary>
        /// A four-argument call ending in a bool binds here rather than to the next overload, which
        /// would need serverNumber defaulted.
        /// </summary>
        public int clientConnect(ref AutoResetEvent evt, ref ConcurrentQueue<CommMessage> queue, String name, bool isLocal = true)
        {
            return this.connect(ref evt, ref queue, name, false, isLocal);
        }

        /// <summary>
        /// For remote links, serverNumber picks one entry of Configure.DEF_SERVER_IP_ADDRESS_LIST.
        /// With -1, createClient tries every entry in turn.
        /// </summary>
        public int clientConnect(ref AutoResetEvent evt, ref ConcurrentQueue<CommMessage> queue, String name, bool isLocal = true, int serverNumber = -1)
        {
            return this.connect(ref evt, ref queue, name, false, isLocal, serverNumber);
        }

        /// <summary>
        /// 通信接続
        /// </summary>
        /// <param name="evt">オーナースレッドの通知イベント</param>
        /// <param name="queue">オーナースレッドが受信したメッセージのため、キュー</param>
        /// <param name="name">プロセス名</param>
        /// <param name="server">false:client、true:server</param>
        /// <param name="isLocal">Local接続</param>
        /// <returns>0:接続成功;-1:接続失敗</returns>
        public int connect(ref AutoResetEvent evt, ref ConcurrentQueue<CommMessage> queue, String name, bool server, bool isLocal)
        {
            // Passes -1, so no single server entry is fixed and the whole configured list is
            // tried.
            return this.connect(ref evt, ref queue, name, server, isLocal, -1);
        }

        /// <summary>
        /// Returns 0 whenever m_created is already true, without touching the stored arguments or
        /// starting a thread. Otherwise it stores the owner's event and queue, builds the pipes,
        /// and returns -1 if that fails, in which case no thread is started.
        /// </summary>
        internal int connect(ref AutoResetEvent evt, ref ConcurrentQueue<CommMessage> queue, String name, bool server, bool isLocal, int serverNumber = -1)
        {
            if (!m_created)
            {
                // 引数保存
                m_pipeName = name;
                m_ownerRcvEvent = evt;
                m_ownerRcvQueue = queue;
                // isLocalConnection and connectServerNumber are read inside createServer and
                // createClient, including when rcvThreadProc rebuilds the pipes, so they must be
                // set before either method runs.
                isLocalConnection = isLocal;
                connectServerNumber = serverNumber;

                int rtn;

                // パイプ作成
                // サーバ側は引数(server)true
                if (server)
                {
                    // サーバー
                    rtn = this.createServer(name, isLocal);
                }
                else
                {
                    // クライアント
                    rtn = this.createClient(name, isLocal);
                }

                // A successful create has already set m_created, so this createClient call returns
                // 0 straight away and leaves the pipes as they are. Its result is not checked.
                if (rtn == 0)
                {
                    rtn = this.createClient(name, isLocal);
                }
                else
                {
                    return -1;
                }

                // スレッド生成　受信
                m_rcvThread = new Thread(this.rcvThreadProc);
                m_rcvThread.Name = name + "RcvThread";
                // isLocal is passed boxed as the thread argument, and rcvThreadProc unboxes it
                // whenever it has to recreate pipes.
                m_rcvThread.Start(isLocal);
            }
            return 0;
        }

        /// <summary>
        /// Start as a local link with no fixed server until connect sets them from its arguments.
        /// </summary>
        internal bool isLocalConnection = true;
        internal int connectServerNumber = -1;

        /// <summary>
        /// Runs on m_rcvThread until m_rcvThreadStatus is cleared, blocking in rcvMsg for each
        /// message. Results -1 to -4 are control codes, and any other result counts as a received
        /// message stored in m_rcvMsg.
        /// </summary>
        internal void rcvThreadProc(object isLocal)
        {
            this.m_rcvThreadStatus = true;

            try
            {
                while (m_rcvThreadStatus)
                {
                    // rcvMsg also returns -1 while m_rcvMsg is null, and that ends the loop.
                    int rcv_rtn = this.rcvMsg();
                    #region Disconnect Process
                    // On -1 the flag is cleared and the thread ends with the pipes left as they
                    // are.
                    if (rcv_rtn == -1)
                    {
                        m_rcvThreadStatus = false;
                        break;
                    }
                    else if (rcv_rtn == -2)
                    {
                        // server disconnect
                        ReaderLog.Info("Pipe Server rcvThread wait.");
                        // For -2 this side is rebuilt as a server. m_created is cleared so that
                        // createServer acts, both streams are closed, and createServer blocks
                        // until a peer connects again. If it fails, the loop ends.
                        m_created = false;
                        if (m_pipeClient != null){ m_pipeClient.Close(); }
                        if (m_pipeServer != null) { m_pipeServer.Close(); }
                        if (this.createServer(m_pipeName, (bool)isLocal) == -1)
                        { break; }
                        continue;
                    }
                    else if (rcv_rtn == -3)
                    {
                        // client disconnect
                        ReaderLog.Info("Pipe Client rcvThread wait.");
                        // Both create methods set clientPipeName, so after setup this test comes
                        // down to the link type. A local link ends the loop, and a remote link is
                        // rebuilt through createClient, which reconnects to a server and redoes
                        // the IP handshake.
                        if (!string.IsNullOrEmpty(clientPipeName) && (bool)isLocal)
                        {
                            // clientの場合は切断時は log出力のみ        
                            break;
                        }
                        else
                        {
                            // Same reset as for -2, but the rebuild goes through createClient
                            // whichever side this object began as.
                            m_created = false;
                            if (m_pipeClient != null) { m_pipeClient.Close(); }
                            if (m_pipeServer != null) { m_pipeServer.Close(); }
                            if (this.createClient(m_pipeName, (bool)isLocal) == -1)
                            { break; }
                            continue;
                        }
                    }
                    else if (rcv_rtn == -4)
                    { continue; } // time out
                    #endregion
                    // Messages are handed over only when there is an owner queue. A clone is
                    // queued because m_rcvMsg is reused for the next read. If m_ownerRcvEvent is
                    // null, Set throws, the general catch logs it and the thread ends.
                    if (this.m_ownerRcvQueue != null)
                    {
                        // オーナーのメッセージキューにメッセージを登録
                        this.m_ownerRcvQueue.Enqueue(m_rcvMsg.Clone());
                        // The message ID picks whether the hand-over is logged. Frequent traffic
                        // with IDs 30018, 30019 and DEF_MSGID_PIPE_MONITORING is queued without a
                        // log line.
                        uint messageType = m_rcvMsg.head.messageID;
                        if (messageType != 30018 && messageType != 30019 && messageType != ProcessComm.DEF_MSGID_PIPE_MONITORING)
                        {
                            ReaderLog.Info("comm.rcvMsg setEvt id={0}", (m_rcvMsg.head.messageID.ToString() + ",head.msgSize=" + m_rcvMsg.head.msgSize.ToString() + ",transactionID=" + (null != m_rcvMsg.head.transactionID ? m_rcvMsg.head.transactionID.ToString() : "")));
                        }
                        // オーナーに通知
                        this.m_ownerRcvEvent.Set();
                    }
                }
            }
            catch (ThreadAbortException excp)
            {
                Trace.WriteLine(excp.ToString());
                m_rcvThreadStatus = false;
            }
            catch (Exception e)
            {
                ReaderLog.Fatal(e.ToString());
                m_rcvThreadStatus = false;
            }

        }
        /// <summary>
        /// Sends m_sndMsg over and over, with no pause, until m_sndThreadStatus is cleared.
        /// </summary>
        internal void sndThreadProc()
        {
            this.m_sndThreadStatus = true;
            while (m_sndThreadStatus)
            {
                this.sndMsg(this.m_sndMsg);
            }
        }

        /// <summary>
        /// IPアドレスの接続確認用
        /// </summary>
        /// <param name="serverIp"></param>
        /// <returns></returns>
        private static bool sendPing(string serverIp)
        {
            // Returns true only when a ping gets a Success reply. A TimedOut reply stops the loop
            // at once with false. No network, or any other status, uses up one of the
            // SNDMSG_PING_RETRY_MAX attempts plus a 100 ms pause. Exceptions, such as a host name
            // that cannot be resolved, are logged and yield false.
            bool isSuccess = false;
            try
            {
                var ping = new Ping();
                PingReply pingReply = null;
                int count = 0;
                // Only attempts that fail and are retried raise the counter, so the loop always
                // ends after at most 20 of them.
                while (count < SNDMSG_PING_RETRY_MAX)
                {
                    // ネットワークが一つも生きていなかったら、ネットワークの疎通を確認する。
                    if (!NetworkInterface.GetIsNetworkAvailable())
                    {
                        ReaderLog.Info("ネットワークに接続されていません。");
                        System.Threading.Thread.Sleep(100);
                        count++;
                        continue;
                    }

                    // Each ping waits up to 2000 ms for a reply.
                    pingReply = ping.Send(serverIp, 2000);
                    // IP Statusを確認し、Success:しない、RequestTimeOut:する
                    if (pingReply.Status != IPStatus.Success && pingReply.Status != IPStatus.TimedOut)
                    {
                        System.Threading.Thread.Sleep(100);
                        count++;
                        continue;
                    }
                    // TimedOut情報は返り値に設定する。
                    if (pingReply.Status == IPStatus.TimedOut)
                    {
                        // A timeout ends the loop with isSuccess still false, so it is logged
                        // below and no further attempts are made.
                        break;
                    }
                    else
                    {
                        isSuccess = true;
                        break;
                    }
                }

                // Logs the last reply status, or "-" when no ping was sent at all, as when the
                // network stayed down for all 20 tries, which takes about 2 s.
                if (!isSuccess)
                {
                    ReaderLog.Info("Ping failed serverIP={0}. reply status={1}",serverIp,null != pingReply ? pingReply.Status.ToString() : "-");
                }
            }
            catch (Exception ex)
            {
                ReaderLog.Warn("Ping failed. message={0}", ex.Message);
            }

            return isSuccess;
        }

        /// <summary>
        /// 通信メッセージ送信
        /// </summary>
        /// <param name="msg">送信メッセージ</param>
        /// <param name="async">1:同期通信、false:非同期通信</param>
        /// <returns>0:正常、-1:異常</returns>
        public int sndMsg(CommMessage msg, bool async = false)
        {
            // m_sndMsg exists only once a create method has reached the sending stream, so sending
            // before connect returns -1.
            if (m_sndMsg == null)
            {
                return -1;
            }

            int rtn = -1;
            try
            {
                // Each stream that exists must still be connected. A broken pipe is reported as -1
                // here without clearing m_created.
                if (m_pipeClient != null && m_pipeClient.IsConnected != true)
                {
                    return -1;
                }
                if (m_pipeServer != null && m_pipeServer.IsConnected != true)
                {
                    return -1;
                }

                // 送信queueに入れる
                // スレッドではなく自分で送信処理を行う
                // 送信
                lock (commLock)
                {
                    // m_sndMsg is the one shared send buffer, so filling it and sending both
                    // happen under commLock to keep concurrent callers from mixing one header with
                    // another body. The header and body objects are assigned, not copied.
                    m_sndMsg.head = msg.head;
                    m_sndMsg.msgBody = msg.msgBody;
                    rtn = m_sndMsg.sndMsg(this.m_pipeName, async);
                    // A failed send clears m_created, so the next connect or rebuild creates the
                    // pipes again.
                    if (rtn != 0)
                    {
                        m_created = false;
                    }
                }
            }
            catch (Exception e)
            {
                ReaderLog.Error("名前付きパイプ通知時にエラー発生。message={0}", e.Message);
                return -1;
            }

            return rtn;
        }
        /// <summary>
        /// 受信・内部処理用
        /// </summary>
        /// <returns></returns>
        public int rcvMsg()
        {
            // Stays -1 when there is nothing to read from, which rcvThreadProc treats as a stop.
            int rtn = -1;
            if (m_rcvMsg != null)
            {
                // serverPipeName is the name of the local receiving pipe. The result codes that
                // rcvThreadProc acts on come from CommMessage.rcvMsg.
                rtn = m_rcvMsg.rcvMsg(this.serverPipeName);
            }
            return rtn;
        }

        /// <summary>
        /// Waits for a peer on commServer_ plus the name, learns where the peer is, and then
        /// connects back to the peer's commClient_ pipe. It returns 0 on success or when m_created
        /// is already set, and -1 otherwise. It blocks with no timeout until a peer connects or
        /// close releases it.
        /// </summary>
        internal int createServer(string name, bool isLocal)
        {
            if (!m_created)
            {
                // commServer_ plus the name is the pipe that createClient on the peer side
                // connects to first.
                serverPipeName = "commServer_" + name;
                // -1 equals NamedPipeServerStream.MaxAllowedServerInstances, so several instances
                // with the same name may exist at once.
                int maxThreads = -1;

                // Local links use the default access rules. Each in and out buffer is 0xA00000 =
                // 10,485,760 bytes.
                if (isLocal)
                {
                    this.m_pipeServer = new NamedPipeServerStream(serverPipeName,
                                                                  PipeDirection.InOut,
                                                                  maxThreads,
                                                                  PipeTransmissionMode.Byte,
                                                                  System.IO.Pipes.PipeOptions.None,
                                                                  0xA00000,  // 10MB
                                                                  0xA00000); // 10MB
                }
                else
                {
                    // For remote links a temporary instance is opened only to read the default
                    // access rules. A rule granting the Everyone group read and write is then
                    // added, and the real pipe is created with those rules.
                    PipeSecurity pipeSecurity = null;
                    using (NamedPipeServerStream server = new NamedPipeServerStream(serverPipeName,
                                                                  PipeDirection.InOut,
                                                                  maxThreads,
                                                                  PipeTransmissionMode.Byte,
                                                                  System.IO.Pipes.PipeOptions.None,
                                                                  0xA00000,  // 10MB
                                                                  0xA00000)) // 10MB
                    {
                        // 既存のセキュリティ記述子を取得
                        pipeSecurity = server.GetAccessControl();
                    }

                    // パイプにセキュリティ記述子を追加
                    var securityIdentifier = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                    // WorldSid is the Everyone group, so any account that can reach this machine
                    // may read and write this pipe.
                    pipeSecurity.AddAccessRule(new PipeAccessRule(
                                                securityIdentifier,
                                                PipeAccessRights.ReadWrite,
                                                AccessControlType.Allow
                    ));
                    // セキュリティ記述子を設定した新たにパイプを作成
                    this.m_pipeServer = new NamedPipeServerStream(serverPipeName,
                                                                  PipeDirection.InOut,
                                                                  maxThreads,
                                                                  PipeTransmissionMode.Byte,
                                                                  System.IO.Pipes.PipeOptions.None,
                                                                  0xA00000,  // 10MB
                                                                  0xA00000,  // 10MB
                                                                  pipeSecurity
                    );
                }
                // Every failure of the wait returns -1 and leaves m_created false.
                try
                {
                    ReaderLog.Info("Waiting for createServer connection from createClient. Server pipe name is [{0}]", serverPipeName);
                    // Tells close that this thread is blocked here and must be woken by a
                    // throwaway connection.
                    isConnectWaiting = true;
                    this.m_pipeServer.WaitForConnection();// クライアント相手先を待つ
                    // A connection made by close only serves to wake this thread and is never
                    // used.
                    if (isClosed)
                    {
                        return -1;
                    }
                    ReaderLog.Info("completed client for server connection. pipe is [{0}]", serverPipeName);
                }
                catch (ObjectDisposedException ex)
                {
                    Trace.WriteLine(ex.ToString());
                    return -1;
                }
                catch (ThreadAbortException ex)
                {
                    Trace.WriteLine(ex.ToString());
                    return -1;
                }
                catch (Exception e)
                {
                    ReaderLog.Warn(e.ToString());
                    return -1;
                }
                finally
                {
                    // Cleared on every path, so close does not try to release a wait that has
                    // already ended.
                    isConnectWaiting = false;
                }

                // serverIp is where this side connects back to: "." for local links, or otherwise
                // the address sent by the peer's createClient.
                string serverIp = "";
                // プロセスが違うPCにある場合、IP addressを受信する必要があります。
                if (isLocalConnection)
                {
                    serverIp = ".";
                    m_rcvMsg = new CommMessage(this.m_pipeServer);
                }
                else
                {
                    // Up to 30 reads, each on a new CommMessage over the server pipe. The first
                    // read that succeeds with a non-empty transactionID gives the peer's IP. A
                    // failed read is retried at once, without a pause.
                    for (int count = 0; count < 30; count++)
                    {
                        // 送信先IP Addressを受信
                        lock (commLock)
                        {
                            m_rcvMsg = new CommMessage(this.m_pipeServer);
                            if (m_rcvMsg == null) { Thread.Sleep(1000); continue; }
                            if (m_rcvMsg.rcvMsg(serverPipeName) == 0)
                            {
                                serverIp = m_rcvMsg.head.transactionID;
                                // A successful read with an empty transactionID uses up one of the
                                // 30 tries.
                                if (string.IsNullOrEmpty(serverIp)) { continue; }
                                else { break; }
                            }
                        }
                    }
                    // After 30 misses the server pipe is closed and set to null, so connect
                    // reports -1.
                    if (string.IsNullOrEmpty(serverIp))
                    {
                        ReaderLog.Warn("client IPAddress none.");
                        this.m_pipeServer.Close();
                        this.m_pipeServer = null;
                        return -1;
                    }
                    ReaderLog.Info("client IPAddress received ip={0}", serverIp);
                }

                // The peer's receiving pipe, which createClient creates after its handshake.
                clientPipeName = "commClient_" + name;

                // Up to 10 connect attempts of 3000 ms each. A timeout retries at once and an
                // IOException waits 3 s first, so the worst case is about 10 × 6 s = 60 s.
                for (int count = 0; count < 10; count++)
                {
                    // 受信側のNamedPipClientStreamを作成
                    try
                    {
                        // Identification lets the peer identify this process but not impersonate
                        // it on this connection.
                        this.m_pipeClient = new NamedPipeClientStream(serverIp,
                                                                     clientPipeName,
                                                                     PipeDirection.InOut,
                                                                     System.IO.Pipes.PipeOptions.None,
                                                                     System.Security.Principal.TokenImpersonationLevel.Identification);

                        ReaderLog.Info("wait for client connection. pipe is [{0}] server is [{1}]", clientPipeName, serverIp);
                        // Succeeds only once the peer's createClient has created its commClient_
                        // pipe and is waiting on it.
                        this.m_pipeClient.Connect(3000);
                        ReaderLog.Info("completed client connection. pipe is [{0}] server is [{1}]", clientPipeName, serverIp);
                    }
                    catch (TimeoutException)
                    {
                        ReaderLog.Warn("timeout is client connection. pipe is [{0}]. server is [{1}]", clientPipeName, serverIp);
                        this.m_pipeClient = null;
                        continue;
                    }
                    catch (IOException excp)
                    {
                        // An IOException comes with a 3 s pause before the retry, because
                        // connecting again right after a timeout fails at once.
                        ReaderLog.Warn("IOException is client connection. pipe is [{0}]. server is [{1}]", clientPipeName, serverIp);
                        ReaderLog.Warn(excp.Message);
                        // タイムアウトになると、連続実行に接続はエラーになるので、3秒待つ
                        System.Threading.Thread.Sleep(3000);
                        this.m_pipeClient = null;
                        continue;
                    }
                    catch (Exception err)
                    {
                        ReaderLog.Warn(err.Message);
                        ReaderLog.Error("pipe={0} , server={1}", clientPipeName, serverIp);
                        this.m_pipeClient = null;
                        continue;
                    }

                    // 送信スレッドは起動せず、自分の処理で送信
                    // 送信queueなしで作成
                    this.m_sndMsg = new CommMessage(this.m_pipeClient);

                    // m_created is set only here, once both directions are connected.
                    this.m_created = true;
                    break;
                }

                // All 10 attempts failed. The server pipe stays connected, but connect reports -1.
                if (!this.m_created)
                {
                    return -1;
                }
            }

            return 0;
        }
        /// <summary>
        /// クライアント側接続
        /// </summary>
        /// <param name="name"></param>
        /// <param name="isLocal"></param>
        /// <returns></returns>
        internal int createClient(string name, bool isLocal)
        {
            // Connects to the peer's commServer_ pipe and, on remote links, sends this machine's
            // IP so the peer can connect back. It then opens commClient_ plus the name and waits
            // up to Configure.DEF_NAMED_PIPE_CLIENT_CONNECTION_WAIT_TIMER for the peer. It returns
            // 0 on success or when m_created is already set, and -1 otherwise.
            if (!m_created)
            {
                // Candidate hosts: "." for local links, or the one configured entry when
                // serverNumber is set. An index past the end adds "", so the loop below fails with
                // "ServerName is Empty"; with a list of 2 entries, serverNumber 2 gives -1.
                // Otherwise the whole configured list is tried in order.
                List<string> serverIPList = new List<string>();


                if (isLocalConnection)
                {
                    // Local接続
                    serverIPList.Add(".");
                }
                else if (connectServerNumber != -1)
                {
                    ReaderLog.Info("serverNumber is [{0}]", this.connectServerNumber );
                    if (connectServerNumber < Configure.DEF_SERVER_IP_ADDRESS_LIST.Count)
                    {
                        serverIPList.Add(Configure.DEF_SERVER_IP_ADDRESS_LIST[connectServerNumber]);
                    }
                    else { serverIPList.Add(""); }
                }
                else
                {
                    // サーバーIPリスト
                    serverIPList = Configure.DEF_SERVER_IP_ADDRESS_LIST;
                }

                // Here clientPipeName names the peer's server pipe, the one createServer waits on.
                clientPipeName = "commServer_" + name;
                bool isConnected = false;

                // The first host that accepts ends the loop. A blank entry returns -1 straight
                // away, even if later entries remain.
                foreach (string serverIp in serverIPList)
                {
                    try
                    {
                        if (!isLocalConnection)
                        {
                            ReaderLog.Info("serverName is [{0}]", serverIp);
                        }

                        if(string.IsNullOrWhiteSpace(serverIp))
                        {
                            ReaderLog.Error("ServerName is Empty");
                            return -1;
                        }

                        ReaderLog.Info("clientPipeName={0}", clientPipeName);

                        // サーバー側の受信パイプの作成
                        this.m_pipeClient = new NamedPipeClientStream(serverIp,
                                                                     clientPipeName,
                                                                     PipeDirection.InOut,
                                                                     System.IO.Pipes.PipeOptions.None,
                                                                     System.Security.Principal.TokenImpersonationLevel.Impersonation);

                        ReaderLog.Info("wait for createClient to createServer connection. pipe is [{0}] server is [{1}]", clientPipeName, serverIp) ;

                        // ConnectPing
                        if (!isLocalConnection)
                        {
                            // The ping result is only logged inside sendPing. The connect below is
                            // tried whatever it returns, so a bad link can add up to about 42 s
                            // before it.
                            sendPing(serverIp);
                        }

                        // 受信パイプに接続
                        ReaderLog.Info("connect start!!!");
                        // The connect timeout comes from configuration and is the same wait used
                        // below for the peer's connection.
                        this.m_pipeClient.Connect(Configure.DEF_NAMED_PIPE_CLIENT_CONNECTION_WAIT_TIMER);
                        isConnected = true;
                        break;
                    }
                    catch (Exception e)
                    {
                        // A TimeoutException, a ThreadAbortException and any other error are
                        // logged, and the loop moves to the next host. An ArgumentException moves
                        // on without a log.
                        if (e is TimeoutException)
                        {
                            ReaderLog.Warn("timeout is createClient to createServer connection. pipe is [{0}]. server is [{1}], msg={2}", clientPipeName, serverIp, e.Message);
                        }
                        else if (e is ArgumentException) // HOSTの名前が取得できない
                        {
                            continue;
                        }
                        else if (e is ThreadAbortException)
                        {
                            ReaderLog.Info("pipe={0} , server={1}", clientPipeName, serverIp);
                        }
                        else
                        {
                            ReaderLog.Warn(e.ToString());
                            ReaderLog.Info("pipe={0} , server={1}", clientPipeName, serverIp);
                        }
                    }
                }

                // No host accepted the connection.
                if (!isConnected)
                {
                    ReaderLog.Fatal("client to server connect error.");
                    return -1;
                }

                // Local以外の場合、サーバ側にIPアドレスを送信
                if (!isLocalConnection)
                {
                    // The handshake is needed only off the local machine, because createServer on
                    // the peer blocks reading this address before it connects back.
                    bool isSended = false;
                    try
                    {
                        // Up to 10 tries, each after a 1 s pause, waiting for the pipe to report
                        // connected. The first send ends the loop whether it worked or not, so at
                        // most one address message goes out.
                        for (int count = 0; count < 10; count++)
                        {
                            Thread.Sleep(1000);
                            if (m_pipeClient.IsConnected)
                            {
                                m_sndMsg = new CommMessage(this.m_pipeClient);
                                // createServer does not check the ID; it takes the transactionID
                                // of the first message it reads successfully.
                                m_sndMsg.head.messageID = ProcessComm.DEF_MSGID_INTERNAL_IP_ADDR;
                                m_sndMsg.head.pipeName = clientPipeName;
                                // The address comes from getIPAddress, and createServer on the
                                // peer reads exactly this field.
                                m_sndMsg.head.transactionID = getIPAddress();
                                int rtn = m_sndMsg.sndMsg(clientPipeName);
                                if (rtn != 0)
                                {
                                    break;
                                }
                                else
                                {
                                    isSended = true;
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Error("send IP error. msg={0}", e.Message);
                    }
                    // If nothing was sent within about 10 s, or the send failed, the client stream
                    // is closed and -1 is returned.
                    if (!isSended)
                    {
                        ReaderLog.Fatal("send IP address, from client to server failed.");
                        if (m_pipeClient != null)
                        {
                            m_pipeClient.Close();
                            m_pipeClient = null;
                        }
                        return -1;
                    }
                }
                else
                {
                    // Local links skip the handshake, and m_sndMsg wraps the client stream
                    // directly.
                    m_sndMsg = new CommMessage(this.m_pipeClient);
                }

                // The receiving pipe is named commClient_ plus the name, which is the name the
                // peer's createServer connects back to.
                serverPipeName = "commClient_" + name;

                int maxThreads = -1;
                // Asynchronous is required here so that BeginWaitForConnection can be waited on
                // with a timeout. Remote links grant Everyone full control, not only the read and
                // write that createServer grants.
                if (isLocal)
                {
                    this.m_pipeServer = new NamedPipeServerStream(serverPipeName,
                                                                  PipeDirection.InOut,
                                                                  maxThreads,
                                                                  PipeTransmissionMode.Byte,
                                                                  System.IO.Pipes.PipeOptions.Asynchronous,
                                                                  0xA00000,  // 10MB
                                                                  0xA00000); // 10MB
                }
                else
                {
                    PipeSecurity pipeSecurity = null;
                    using (NamedPipeServerStream server = new NamedPipeServerStream(serverPipeName,
                                                                 PipeDirection.InOut,
                                                                 maxThreads,
                                                                 PipeTransmissionMode.Byte,
                                                                 System.IO.Pipes.PipeOptions.Asynchronous,
                                                                  0xA00000,  // 10MB
                                                                  0xA00000)) // 10MB
                    {
                        // 既存のセキュリティ記述子を取得
                        pipeSecurity = server.GetAccessControl();
                    }

                    // パイプにセキュリティ記述子を追加
                    var securityIdentifier = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                    pipeSecurity.AddAccessRule(new PipeAccessRule(
                                                securityIdentifier,
                                                PipeAccessRights.FullControl,
                                                AccessControlType.Allow
                    ));
                    // セキュリティ記述子を設定した新たにパイプを作成
                    this.m_pipeServer = new NamedPipeServerStream(serverPipeName,
                                                                  PipeDirection.InOut,
                                                                  maxThreads,
                                                                  PipeTransmissionMode.Byte,
                                                                  System.IO.Pipes.PipeOptions.Asynchronous,
                                                                  0xA00000,  // 10MB
                                                                  0xA00000,  // 10MB
                                                                  pipeSecurity
                    );
                }

                //クライアントの接続受付
                try
                {
                    ReaderLog.Info("wait client for server connection. pipe is [{0}]", serverPipeName);

                    // No callback is used; the wait handle below bounds the wait instead.
                    IAsyncResult result = this.m_pipeServer.BeginWaitForConnection(null, null);
                    // On timeout this returns -1 with m_created still false, and the client stream
                    // opened above stays as it is.
                    if (!result.AsyncWaitHandle.WaitOne(Configure.DEF_NAMED_PIPE_CLIENT_CONNECTION_WAIT_TIMER))
                    {
                        ReaderLog.Warn("timeout is client for server connection. pipe is [{0}]", serverPipeName);
                        return -1;
                    }

                    // Completes the wait and raises any error from it, which the catch turns into
                    // -1.
                    m_pipeServer.EndWaitForConnection(result);

                    ReaderLog.Info("completed client for server connection. pipe is [{0}]", serverPipeName);
                }
                catch (Exception e)
                {
                    ReaderLog.Error("client receive pipe error. msg={0}",e.Message);
                    return -1;
                }

                // Only now, with both directions connected, does this side become usable.
                this.m_rcvMsg = new CommMessage(this.m_pipeServer);
                this.m_created = true;
            }

            return 0;
        }
        /// <summary>
        /// ipアドレスの取得
        /// </summary>
        /// <returns></returns>
        public static string getIPAddress()
        {
            // A non-empty configured address always takes precedence over one looked up from the
            // host.
            string retIpAdress = Configure.DEF_REGISTER_MY_INTRA_IP_ADDRESS;

            if (string.IsNullOrEmpty(retIpAdress))
            {
                // ローカルホストのIPアドレスを取得
                foreach (IPAddress a in Dns.GetHostAddresses(Dns.GetHostName()))
                {
                    // Takes the first host address whose text has a dot past its first character
                    // and does not start with 127. Plain IPv6 text uses colons and so is passed
                    // over, as is IPv4 loopback.
                    if (a.ToString().IndexOf(".") > 0 && !a.ToString().StartsWith("127."))
                    {
                        //IPアドレス取得
                        retIpAdress = a.ToString();
                        break;
                    }
                }
            }

            // If no address matches, the configured value is returned as it is, null or empty.
            return retIpAdress;
        }

        /// <summary>
        /// Serialazed用のバインダ
        /// </summary>
        public class CopyDataObjectDataDeserializationBinder : SerializationBinder
        {
            /// <summary>
            /// The one type every deserialized object is bound to, fixed at construction.
            /// </summary>
            private Type m_t;
            public CopyDataObjectDataDeserializationBinder(Type castToType)
            {
                this.m_t = castToType;
            }
            /// <summary>
            /// Ignores both the assembly name and the type name carried in the serialized stream,
            /// so deserialization with this binder always builds the constructor's type.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                return this.m_t;
            }
        }

    }
}
