/*
 * Hosts a device over WiFi: the code listens for one TCP client, then runs a blocking
 * request/reply protocol with it, and also holds small per-tool variable holders. Connect binds,
 * accepts a single client, queries device info through Get_WifiInfo and rebuilds the report-ID
 * table. After that, every exchange is a send through AsyncSend followed by a receive through
 * AsyncReceive or ReceiveAck. Both directions share the static sockets, the status field, the two
 * reset events and the receive-buffer fields, so exchanges must not overlap. A receive only
 * proceeds after a completed send has set status to Sent_waitReceiving.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ThirdPartyTools;
using System.IO;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.ComponentModel;
using System.Text;

namespace CommonExt
{
    #region Wifi_Var
    /// <summary>
    /// Static connection state and packet routines; nothing is instantiated, so all callers share
    /// one socket pair and one exchange state.
    /// </summary>
    public class Wifi_Var
    {
        public enum enum_Wifi_IrqHandleType : byte
        {
            Type_Irq_Normal = 0x0,
            Type_Irq_Debug,
            Type_Irq_C_Model,
        };
        /// <summary>
        /// Value written in the first byte of an outgoing packet; members up to
        /// Type_Update_PanelInfo count up from 0, while Ack and Disconnect have fixed byte values.
        /// </summary>
        public enum enum_Wifi_PacketSendType
        {
            Type_Normal = 0x0,
            Type_WriteAndWaitAck,
            Type_GetFeatureData,
            Type_CDC,
            Type_SendFwFile,
            Type_FWUpgrade,
            Type_FWUpgrade_QueryProgress,
            Type_FWUpgrade_Stop,
            Type_BigDataTx,
            Type_Info,
            Type_Paint,
            Type_Paint_Query,
            Type_Paint_Stop,
            Type_SetTimeout,
            Type_C_Model,
            Type_C_Model_Query,
            Type_C_Model_Stop,
            Type_Read_Interrupt_In_Prepare,
            Type_Update_PanelInfo,
            Type_Ack = 0Xac,
            Type_Disconnect = 0xdc,
        };
        /// <summary>
        /// First byte of an incoming reply: 0 means success, Type_BigDataRx (1) means a length
        /// header follows, and AsyncReceive treats any other nonzero byte as a remote error code.
        /// </summary>
        public enum enum_Wifi_PacketRecvType
        {
            Type_Fail = -1,
            Type_Success = 0,   
            Type_BigDataRx,
        };
        public static bool useWifi = false;
        public static bool use_queue = true;
        public static int timeout_ms = 0;

        /// <summary>
        /// When serverIP is null or empty, Connect listens on IPAddress.Any; otherwise it must
        /// parse as an IP address or Connect throws before its try block.
        /// </summary>
        public static string serverIP;
        public static int serverPort;
        public enum enum_Wifi_Status
        {
            idle = 0,
            Sending = 1,
            Sent_waitReceiving = 2,
            Receiving = 3,
        };
        /// <summary>
        /// Send/receive state machine: _AsyncSend moves it to Sending and then Sent_waitReceiving,
        /// and _AsyncReceive requires Sent_waitReceiving, moves to Receiving, and returns to idle
        /// only on success.
        /// </summary>
        public static enum_Wifi_Status status = enum_Wifi_Status.idle;
        /// <summary>
        /// SendCallback resets this field to Type_Normal after each completed send; it is separate
        /// from the packetType parameter of AsyncSend.
        /// </summary>
        public static byte packetType = (byte)enum_Wifi_PacketSendType.Type_Normal;
        static Socket serverSocket = null, clientSocket = null;
        /// <summary>
        /// Signalled by ReceiveCallback only once the full requested length has arrived;
        /// _AsyncReceive waits on it.
        /// </summary>
        static ManualResetEvent wifiRecvWait = new ManualResetEvent(false);
        static ManualResetEvent wifiSendWait = new ManualResetEvent(false);
        /// <summary>
        /// Target buffer and progress of the single outstanding receive, set by _AsyncReceive and
        /// advanced by ReceiveCallback across partial reads.
        /// </summary>
        private static byte[] recvBuf = null;
        private static int recvOffset = 0, recvSize = 0;
        public static Boolean connected = false;


        public static BackgroundWorker accept_BGwork = null;
        public static BackgroundWorker monitor_BGwork = null;
        public static BackgroundWorker paint_BGwork = null;

        public static ManualResetEvent paint_waitHandle = new ManualResetEvent(false);
        public static bool INT_ack = false;
        public static uint paint_supported_driver_ver = 0;
        public static bool support_wifi_paint = true;
        public static uint supported_daemon_ver = 0;
        private static INI_Tool wifi_ini = new INI_Tool(ITS_Directory.WiFi);
        /// <summary>
        /// Returns true only when buf[1] is 0xA3 and a nonzero count byte is present: buf[3] when
        /// buf[0] is 0x03, otherwise buf[4] or buf[5]. Example: {0x05,0xA3,0,0,0,0x02} gives true.
        /// The buffer needs at least six bytes on the default path.
        /// </summary>
        public static bool needRead(ref byte[] buf)
        {
            if (buf[1] == 0xA3)
            {
                switch (buf[0])
                {
                    case 0x03:
                        {
                            if (buf[3] != 0)
                                return true;
                        }
                        break;

                    default:
                        if (buf[4] != 0 || buf[5] != 0)
                            return true;
                        break;
                }
            }
            return false;
        }

        public enum WIFI_INTERFACE : byte
        {
            wifi_I2C = 0,
            wifi_HID = 1,
            wifi_I2C_HID = 2,
            wifi_SPI = 3,
            wifi_SPI_HID = 4
        };

        /// <summary>
        /// Builds the 12-byte argument for IOControlCode.KeepAliveValues: three Int32 values
        /// (on/off, idle time ms, probe interval ms) at offsets 0, 4 and 8 in machine byte order.
        /// </summary>
        private static byte[] GetKeepAliveSetting(Int32 onOff, Int32 keepAliveTime, Int32 keepAliveInterval)
        {
            byte[] bytes = new byte[12];
            BitConverter.GetBytes(onOff).CopyTo(bytes, 0);
            BitConverter.GetBytes(keepAliveTime).CopyTo(bytes, 4);
            BitConverter.GetBytes(keepAliveInterval).CopyTo(bytes, 8);
            return bytes;
        }

        /// <summary>
        /// Blocks in Accept until a client connects, with a backlog of 1. Any exception, including
        /// a failed Get_WifiInfo, closes and nulls both sockets and returns false. On success,
        /// keep-alive is set to 1000 ms idle and 100 ms interval, and connected becomes true.
        /// </summary>
        public static bool Connect()
        {
            //====================== Tcp setting ======================
            IPAddress serverAddress = IPAddress.Any;
            if (!string.IsNullOrEmpty(serverIP))
                serverAddress = IPAddress.Parse(serverIP);
            IPEndPoint Server = new IPEndPoint(serverAddress, serverPort);
            serverSocket = new Socket(serverAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

            #region - Display -

            Console.WriteLine("serverHostName: " + Dns.GetHostName());
            Console.WriteLine("serverIP: " + serverAddress);
            Console.WriteLine("serverPort: " + serverPort);
            #endregion
            try
            {
                serverSocket.Bind(Server);
                serverSocket.Listen(1);
                clientSocket = serverSocket.Accept();
                // 256 KB receive buffer, so large BigDataRx payloads can queue up in the socket
                // between partial reads.
                clientSocket.ReceiveBufferSize = 256 * 1024;

                //====================== Update REPORT_ID ======================
                if (!Get_WifiInfo(ref StaticVar.lsMain_USBDevInfo[0]))
                    throw new OperationCanceledException("Get_WifiInfo failed");

                // Rebuilds the feature table for every REPORT_ID. The key name has underscores
                // removed. Each comma-separated entry from DescArr that contains "I2C" sets
                // I2C_Buff_Size and one containing "HID" sets HID_Buff_Size, parsing the part
                // after ':'. For example, "I2C:64" gives 64, and a failed TryParse leaves 0.
                StaticVar.lsMain_USBDevInfo[0].Dev_Item_Tag = new Dictionary<REPORT_ID, DEV_FEATURE_DESCRIPT>();
                foreach (REPORT_ID eReportID in Enum.GetValues(typeof(REPORT_ID)))
                {
                    DEV_FEATURE_DESCRIPT stuFeatureDescript = new DEV_FEATURE_DESCRIPT();

                    stuFeatureDescript.strReport_ID = Enum.GetName(typeof(REPORT_ID), eReportID).Replace("_", "");
                    String[] strFeatureDescript = eReportID.DescArr(',');
                    foreach (String strKeyData in strFeatureDescript)
                    {
                        // I2C is tested first, so an entry containing both substrings only sets
                        // the I2C size.
                        if (strKeyData.Contains("I2C"))
                            Int32.TryParse(strKeyData.Split(':')[1], out stuFeatureDescript.I2C_Buff_Size);
                        else if (strKeyData.Contains("HID"))
                            Int32.TryParse(strKeyData.Split(':')[1], out stuFeatureDescript.HID_Buff_Size);
                    }
                    StaticVar.lsMain_USBDevInfo[0].Dev_Item_Tag.Add(eReportID, stuFeatureDescript);

                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                if (clientSocket != null) clientSocket.Close();
                clientSocket = null;
                if (serverSocket != null) serverSocket.Close();
                serverSocket = null;
                return false;
            }

            //Adjust the socket keep alive settings
            clientSocket.IOControl(IOControlCode.KeepAliveValues, GetKeepAliveSetting(1, 1000, 100), null);
            connected = true;
            return true;
        }
        /// <summary>
        /// Sends a 65-byte packet whose first byte is Type_Disconnect and ignores the result, then
        /// closes both sockets whether or not the send worked.
        /// </summary>
        public static void Disconnect()
        {
            byte[] buf = new byte[64 + 1];
            buf[0] = (byte)enum_Wifi_PacketSendType.Type_Disconnect;
            AsyncSend(ref buf, 64 + 1);
            if (clientSocket != null) clientSocket.Close();
            clientSocket = null;
            if (serverSocket != null) serverSocket.Close();
            serverSocket = null;
            connected = false;

        }
        
        /// <summary>
        /// Probes the client socket without blocking: Poll(0) reporting readable while a Peek
        /// returns 0 bytes means the peer closed. A SocketException also counts as lost. When the
        /// result is false, a message box is shown and connected is set to false.
        /// </summary>
        public static bool isConnected()
        {
            byte[] b = new byte[1];
            bool bStatus = true;
            int nRetry = 10;
            do
            {
                try
                {
                    if (clientSocket.Poll(0, SelectMode.SelectRead) && (clientSocket.Receive(b, SocketFlags.Peek) == 0))
                        bStatus = false;
                    if (!clientSocket.Connected)
                        bStatus = false;
                }
                catch (SocketException e)
                {
                    CommonFlowLog.tp_err("[WiFi]", String.Format("isConnected failed: {0}\n", e.ToString()));
                    bStatus = false;
                }
                // The 100 ms sleep runs on every pass, including a healthy one, so each call takes
                // at least 100 ms.
                Thread.Sleep(10 * 10);
            } while (!bStatus && --nRetry >= 0);
            if (!bStatus)
            {
                MessageBox.Show(String.Format("[Error] Wifi connection is unstable, disconnect forcely."), ""
                                                           , MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            connected = bStatus;
            return bStatus;
        }



        /// <summary>
        /// Returns -200 unless a send just completed. On a timeout it closes both sockets, clears
        /// connected and shows a message box. After any failure, status is left as Receiving, so
        /// the next receive needs a new send first.
        /// </summary>
        private static int _AsyncReceive(ref byte[] buf, int rlen, int timeout_ms)
        {
            if (status != enum_Wifi_Status.Sent_waitReceiving)
                return -200;
            status = enum_Wifi_Status.Receiving;
            wifiRecvWait.Reset();
            recvBuf = buf;
            recvOffset = 0;
            recvSize = rlen;
            try
            {
                // Only the first chunk is requested here; ReceiveCallback keeps re-issuing reads
                // until recvSize bytes are in buf.
                clientSocket.BeginReceive(buf, 0, rlen, SocketFlags.Partial, new AsyncCallback(ReceiveCallback), clientSocket);
            }
            catch (Exception e)
            {
                CommonFlowLog.tp_err("[WiFi]", String.Format("_AsyncReceive failed: {0}\n", e.ToString()));
                return -200;
            }
            
            if (!wifiRecvWait.WaitOne(timeout_ms))
            {
                CommonFlowLog.tp_err("[WiFi]", "receive timeout, please check\n");


                clientSocket.Close();
                serverSocket.Close();
                connected = false;
                MessageBox.Show("Wifi receive timeout, please check", ""
                   , MessageBoxButtons.OK, MessageBoxIcon.Information);
                return -200;
            }
            status = enum_Wifi_Status.idle;
            return 0;
        }
        /// <summary>
        /// Reads rlen+1 bytes, where byte 0 is the reply status and the rest is copied into buf.
        /// Any timeout below 10 s is raised to 10 s. The static error_code is set for each reply
        /// that is not BigDataRx.
        /// </summary>
        public static int AsyncReceive(out byte[] buf, int rlen, int timeout_ms)
        {
            buf = new byte[rlen];
            byte[] _buf = new byte[rlen + 1]; // 1byte more for more data
            int err;

            if (timeout_ms < 10 * 1000)
                timeout_ms = 10 * 1000; // 10sec
            if ((err = _AsyncReceive(ref _buf, rlen + 1, timeout_ms)) < 0)
                return err;

            //If has more read , and recive the whole data
            if (_buf[0] == (byte)Wifi_Var.enum_Wifi_PacketRecvType.Type_BigDataRx)
            {
                // Bytes 1..4 hold the little-endian total length of the coming transfer, status
                // byte included. Example: 1025 leads to an ack and then a recursive read of 1024
                // payload bytes plus the status byte.
                int packet_len = _buf[1] | (_buf[2] << 8) | (_buf[3] << 16) | (_buf[4] << 24);
                if (packet_len < 1 || packet_len == int.MaxValue)
                {
                    CommonFlowLog.tp_err("[WiFi]", String.Format("Invalid packet length: {0}\n", packet_len));
                    return -200;
                }
                // The recursive read works only because SendAck's completed send sets status back
                // to Sent_waitReceiving.
                if ((err = SendAck()) < 0)
                    return err;
                return AsyncReceive(out buf, packet_len - 1, timeout_ms);
            }
            error_code = 0;
            if (_buf[0] != 0) //Error
            {
                // Maps a status byte b to -256 + b, for example 0x03 gives -253. For -203 (status
                // byte 0x35), the payload is still copied and -203 is returned; any other error
                // returns before the copy.
                error_code = (-0x100) | _buf[0];
                CommonFlowLog.tp_err("[WiFi]", String.Format("Remote device operation failed, err: {0}\n", error_code));
                if (error_code != -203)
                    return error_code;
            }
            Array.Copy(_buf, 1, buf, 0, rlen);
            return error_code;
        }
        /// <summary>
        /// Adds each chunk to recvOffset and requests the remainder until recvSize is reached, then
        /// sets wifiRecvWait. A zero-byte read (peer closed) or an exception before that point
        /// leaves the event unset, so the waiter ends by timeout.
        /// </summary>
        private static void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                Socket handler = (Socket)(ar.AsyncState);
                int receivedSize = handler.EndReceive(ar);
                recvOffset += receivedSize;
                if (receivedSize > 0 && recvOffset < recvSize)
                {
                    handler.BeginReceive(recvBuf, recvOffset, recvSize - recvOffset, SocketFlags.Partial, new AsyncCallback(ReceiveCallback), handler);
                    return;
                }
                if (recvOffset >= recvSize)
                    wifiRecvWait.Set();
            }
            catch (Exception e)
            {
                CommonFlowLog.tp_err("[WiFi]", String.Format("Recv Callback failed: {0}\n", e.ToString()));
            }
        }
        /// <summary>
        /// Sends txSize bytes from buf and waits up to 5 s for SendCallback. Only a completed send
        /// moves status to Sent_waitReceiving; on failure status stays Sending, so a following
        /// receive returns -200.
        /// </summary>
        private static int _AsyncSend(ref byte[] buf, int txSize)
        {
            
            status = enum_Wifi_Status.Sending;
            //Send
            wifiSendWait.Reset();
            
            try
            {
                clientSocket.BeginSend(buf, 0, txSize, SocketFlags.None, new AsyncCallback(SendCallback), clientSocket);
            }
            catch (Exception e)
            { 
                CommonFlowLog.tp_err("[WiFi]", String.Format("_AsyncSend failed: {0}\n",e.ToString()));
                return -200;
            }
                if (!wifiSendWait.WaitOne(5000))
                {
                    CommonFlowLog.tp_err("[WiFi]", "send timeout, please check\n");

                    MessageBox.Show("Wifi send timeout, please check", ""
                       , MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return -200;
                }
            

            status = enum_Wifi_Status.Sent_waitReceiving;
            
            // The logged hex covers the whole buf array, not only the txSize bytes that were sent.
            CommonFlowLog.tp_pkt("[WiFi]", String.Format("Send {0} bytes: {1} to client\n", txSize, BitConverter.ToString(buf)));
            return 0;
        }
        private static void SendCallback(IAsyncResult ar)
        {
            try
            {
                Socket handler = (Socket)ar.AsyncState;
                int bytesSent = handler.EndSend(ar);
                packetType = (byte)enum_Wifi_PacketSendType.Type_Normal;
                wifiSendWait.Set();
            }
            catch (Exception e)
            {
                Console.WriteLine("Wifi Send Callback failed: " + e.ToString());
            }
        }
        /// <summary>
        /// Raw send: no type byte is added, so callers put the packet type in buf[0] themselves, as
        /// SendAck and Set_Timeout do.
        /// </summary>
        public static int AsyncSend(ref byte[] buf, int txSize)
        {
            return _AsyncSend(ref buf, txSize);
        }

        /// <summary>
        /// Prepends packetType to txSize bytes of buf. For txSize ≤ 64, only that packet is sent,
        /// so txSize 0 sends the type byte alone. For larger payloads, a length header goes first
        /// and must be acked. Example: txSize 100 sends {BigDataTx,101,0,0,0}, waits for the ack,
        /// then sends 101 bytes.
        /// </summary>
        public static int AsyncSend(byte packetType ,ref byte[] buf , int txSize)
        {
            int err;
            byte[] pkt = new byte[txSize + 1];
            pkt[0] = packetType;
            Array.Copy(buf, 0, pkt, 1, txSize);
            //Send data_size first, when data_size > 64 bytes
            if (txSize > 64)
            {
                byte[] length = new byte[64 + 1];
                int i = 0;
                length[i++] = Convert.ToByte((Convert.ToUInt32(txSize + 1) >> 0) & 0xFF);
                length[i++] = Convert.ToByte((Convert.ToUInt32(txSize + 1) >> 8) & 0xFF);
                length[i++] = Convert.ToByte((Convert.ToUInt32(txSize + 1) >> 16) & 0xFF);
                length[i++] = Convert.ToByte((Convert.ToUInt32(txSize + 1) >> 24) & 0xFF);
                // Recursive call with i = 4, so the header packet is 5 bytes and itself stays
                // under the 64-byte threshold.
                if ((err = AsyncSend((byte)enum_Wifi_PacketSendType.Type_BigDataTx, ref length,i)) < 0)
                    return err;
                if ((err = ReceiveAck()) < 0)
                    return err;
            }
            return _AsyncSend(ref pkt, txSize+1);
        }

        /// <summary>
        /// Ack packet: 65 bytes with Type_Ack first and zeros after, sent raw.
        /// </summary>
        public static int SendAck()
        {
            //Prepare Send ACK packet
            byte[] buf = new byte[64 + 1];
            buf[0] = (byte)enum_Wifi_PacketSendType.Type_Ack;
            return AsyncSend(ref buf, 64 + 1);
        }
        /// <summary>
        /// Expects a successful reply whose first payload byte, after the status byte, is Type_Ack
        /// (0xAC). The 10000 ms timeout matches the 10 s minimum that AsyncReceive applies anyway.
        /// </summary>
        public static int ReceiveAck()
        {
            int err;
            byte[] buf;
            //wait AP return Ack.	
            if ((err = AsyncReceive(out buf, 64, 10000)) < 0)
                return err;

            if (buf[0] != (byte)enum_Wifi_PacketSendType.Type_Ack)
            {
                CommonFlowLog.tp_err("[WiFi]", String.Format("ReceiveAck failed\n"));
                
                return -200;
            }
            CommonFlowLog.tp_dbg("[WiFi]", String.Format("ReceiveAck success\n"));
            
            return 0;
        }
        /// <summary>
        /// Sends a bare Type_Info byte and reads a 64-byte reply. The requested 5000 ms timeout is
        /// raised to 10 s by AsyncReceive. The reply layout is: byte 0 interface, bytes 2–3 PID,
        /// bytes 4–7 daemon version, and, for I2C/SPI only, bytes 8–11 driver version, all
        /// little-endian.
        /// </summary>
        private static bool Get_WifiInfo(ref USBHID_DATA wifiDev)
        {
            byte[] buf = new byte[64];
            byte[] rcv_pkt;
            int err;
            try
            {
                if ((err = AsyncSend((byte)enum_Wifi_PacketSendType.Type_Info, ref buf, 0)) < 0)
                    throw new OperationCanceledException("AsyncSend failed");
                if ((err = AsyncReceive(out rcv_pkt, 64, 5000)) < 0)
                    throw new OperationCanceledException("AsyncReceive failed");
            }
            catch (Exception e)
            {
                CommonFlowLog.tp_err("[WiFi]", String.Format("UpdateWifiInfo failed: {0}\n", e.ToString()));
                return false;
            }
            
            // Expected versions come from the WiFi ini file as hex; a value that fails to parse
            // sets the version to 0.
            string tmp_str = wifi_ini.IniReadValue("ConnectionInfo", "Supported_Daemon_Ver", "");
            try
            {
                supported_daemon_ver = Convert.ToUInt32(tmp_str, 16);
            }
            catch ( Exception e)
            {
                Console.WriteLine("Parse Wifi.ini daemon version err: {0}", e );
                supported_daemon_ver = 0;
            }
            tmp_str = wifi_ini.IniReadValue("ConnectionInfo", "Paint_Supported_Driver_Ver", "");
            try
            {
                paint_supported_driver_ver = Convert.ToUInt32(tmp_str, 16);
            }
            catch (Exception e)
            {
                Console.WriteLine("Parse Wifi.ini driver version err: {0}", e);
                paint_supported_driver_ver = 0;
            }
            
            WIFI_INTERFACE wifiInterface = (WIFI_INTERFACE)rcv_pkt[0];
            wifiDev.usPID = Convert.ToUInt16(rcv_pkt[2]);
            wifiDev.usPID |= Convert.ToUInt16(rcv_pkt[3] << 8);
            wifiDev.daemon_ver = rcv_pkt[4];
            wifiDev.daemon_ver |= (uint)rcv_pkt[5] << 8;
            wifiDev.daemon_ver |= (uint)rcv_pkt[6] << 16;
            wifiDev.daemon_ver |= (uint)rcv_pkt[7] << 24;


            // A daemon version mismatch only warns; the connection still proceeds.
            if (wifiDev.daemon_ver != supported_daemon_ver)
                MessageBox.Show(String.Format("[Warning] Remote Linux_Daemon_ITS Version: 0x{0:X8} not match with default version: 0x{1:X8}"
                                       , wifiDev.daemon_ver,supported_daemon_ver), "", MessageBoxButtons.OK, MessageBoxIcon.Information);

            if (wifiInterface == WIFI_INTERFACE.wifi_I2C
             || wifiInterface == WIFI_INTERFACE.wifi_SPI)
            {
                wifiDev.stuDeviceType = wifiInterface == WIFI_INTERFACE.wifi_I2C ? DEV_INTERFACE_TYPE.WIFI : DEV_INTERFACE_TYPE.WIFI_OVER_SPI;
                wifiDev.driver_ver = rcv_pkt[8];
                wifiDev.driver_ver |= (uint)rcv_pkt[9] << 8;
                wifiDev.driver_ver |= (uint)rcv_pkt[10] << 16;
                wifiDev.driver_ver |= (uint)rcv_pkt[11] << 24;
                support_wifi_paint = true;
                // Paint support is disabled when the reported driver version is older than the ini
                // value. The warning only appears when INT_ack is set.
                if (wifiDev.driver_ver<paint_supported_driver_ver )
                {
                    support_wifi_paint = false;

                    if ( INT_ack )
                    MessageBox.Show("[Warning] Remote Device's I2C Driver Version should not support INT ack", ""
                               , MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {//HID-Over-I2C
                // Any interface value other than I2C or SPI, including undefined ones, takes this
                // HID path. The flag is written to lsMain_USBDevInfo[0] directly, which is the
                // element Connect passes in by ref.
                StaticVar.lsMain_USBDevInfo[0].bIsHID_Over_I2C = false;
                if (wifiInterface == WIFI_INTERFACE.wifi_I2C_HID) StaticVar.lsMain_USBDevInfo[0].bIsHID_Over_I2C = true;
                wifiDev.stuDeviceType = DEV_INTERFACE_TYPE.WIFI_HID;
            }
            return true;
        }
        /// <summary>
        /// Raw 65-byte packet: type byte, then t_ms little-endian in bytes 1–4. Returns true only
        /// if the remote side acks. A negative t_ms throws OverflowException from Convert.ToUInt32
        /// instead of returning false.
        /// </summary>
        public static bool Set_Timeout(int t_ms)
        {
            const int XFER_DATA_SIZE = 64;
            byte[] buf = new byte[XFER_DATA_SIZE + 1];
            buf[0] = (byte)enum_Wifi_PacketSendType.Type_SetTimeout;
            buf[1] = Convert.ToByte((Convert.ToUInt32(t_ms) >> 0) & 0xFF);
            buf[2] = Convert.ToByte((Convert.ToUInt32(t_ms) >> 8) & 0xFF);
            buf[3] = Convert.ToByte((Convert.ToUInt32(t_ms) >> 16) & 0xFF);
            buf[4] = Convert.ToByte((Convert.ToUInt32(t_ms) >> 24) & 0xFF);
            int err;
            if ((err = AsyncSend(ref buf, XFER_DATA_SIZE + 1)) < 0)
                return false;
            return ((err = ReceiveAck()) < 0) ? false : true;
		}

        /// <summary>
        /// Sends a bare Type_Update_PanelInfo byte (the buffer goes out with size 0) and returns 0
        /// only if an ack follows, otherwise the negative error.
        /// </summary>
        public static int Update_Panelinfo()
        {
            const int XFER_DATA_SIZE = 64;
            byte[] recv_buf = new byte[XFER_DATA_SIZE];
            int err;
            if ((err = AsyncSend((byte)enum_Wifi_PacketSendType.Type_Update_PanelInfo, ref recv_buf, 0)) < 0)
                return err;
            if ((err = ReceiveAck()) < 0)
                return err;
            return 0;
        }
  
        /// <summary>
        /// Last reply status mapped by AsyncReceive: 0 on success, -256 + status byte on a remote
        /// error.
        /// </summary>
        public static int error_code = 0;
		public static string adb_socket_ip = "adb socket";
    };
    #endregion
    public class Console_Var
    {
        public bool bRunningStatus = false;
        public List<byte> byReceiverData = new List<byte>();
        /// <summary>
        /// Write buffer fixed at 64 bytes at construction.
        /// </summary>
        public byte[] byWriteData = new byte[64];
    }
    public class PlayBar_Var
    {
        public List<PLAYBAR_FRAME_STRUCT> PlayBar_Frame;

        /// <summary>
        /// The frame list is created here, so it is never null right after construction.
        /// </summary>
        public PlayBar_Var()
        {
            this.PlayBar_Frame = new List<PLAYBAR_FRAME_STRUCT>();
        }
    }
    public class CDCTool_Var
    {
        public object CDCDataType;

        public string strTChartTitle;
        public int inTChartSelfYIndex;

        /// <summary>
        /// Defaults: original CDC data format, chart title "CDC", self Y index 1.
        /// </summary>
        public CDCTool_Var()
        {
            this.CDCDataType = enCDCDataFormat.inOriginal;
            this.strTChartTitle = "CDC";
            this.inTChartSelfYIndex = 1;
        }
    }
}
