/*
 * Owns one serial port at a time. Open creates it through the injected factory, configures it and
 * hooks its events, and Close detaches, closes and disposes it. Incoming bytes arrive on the
 * port's event thread in OnDataReceived, which reads them under portLock, records the receive time
 * and raises ComDataReceived with the raw bytes plus hex and ASCII forms. portLock guards the
 * serialPort reference and lastReceivedTicks, which are shared between callers and the receive
 * thread. A second Open on the same instance needs a Close first, because Open refuses while a
 * port is open.
 */
using System;
using System.Diagnostics;

namespace HardwareDriver
{
    /// <summary>
    /// シリアルポートの確保と受信を行うクラス。
    /// </summary>
    internal class FAComPortController : IComPortController, IDisposable
    {

        /// <summary>
        /// The default constructor wires in SerialPortWrapper, while the internal overload lets a
        /// different ISerialPortWrapper factory be supplied.
        /// </summary>
        public FAComPortController() : this(portName => new SerialPortWrapper(portName))
        {

        }

        /// <summary> ポート操作の排他用ロック。 </summary> 
        private readonly object portLock = new object();
        private ISerialPortWrapper serialPort;
        private bool disposed = false;

        /// <summary>
        /// Holds a Stopwatch timestamp, not DateTime ticks, so differences must be converted with
        /// Stopwatch.Frequency. It is set when Open succeeds and after every read.
        /// </summary>
        private long lastReceivedTicks;
        private readonly Func<string, ISerialPortWrapper> serialPortFactory;

        internal FAComPortController(Func<string, ISerialPortWrapper> serialPortFactory)
        {
            this.serialPortFactory = serialPortFactory ?? throw new ArgumentNullException(nameof(serialPortFactory));
        }

        /// <summary>
        /// 指定したポートをオープンする。
        /// </summary>
        /// <param name="portName">Name of the port.</param>
        /// <param name="baudRate">The baud rate.</param>
        /// <param name="parity">The parity.</param>
        /// <param name="dataBits">The data bits.</param>
        /// <param name="stopBits">The stop bits.</param>
        /// <returns>オープンに成功した場合はtrue、既にオープン済みまたは失敗した場合はfalse。</returns>
        public bool Open(string portName, int baudRate, System.IO.Ports.Parity parity = System.IO.Ports.Parity.None, int dataBits = 8, System.IO.Ports.StopBits stopBits = System.IO.Ports.StopBits.One)
        {
            // The whole open runs under portLock, so Close, IsOpen and the receive callback cannot
            // swap or read serialPort while it is half configured.
            lock (portLock)
            {
                try
                {
                    EvdeLio.ReaderLog.Info(string.Format("FAComPortController Open 開始 port={0} baud={1}", portName, baudRate));

                    // 既にポートが開かれている場合は使用中とする
                    if (this.serialPort != null && this.serialPort.IsOpen)
                    {
                        EvdeLio.ReaderLog.Warn(string.Format("FAComPortController Open 既にオープン済みです。port={0}", this.serialPort.PortName));
                        return false;
                    }

                    // シリアルポート設定
                    this.serialPort = this.serialPortFactory(portName);
                    this.serialPort.BaudRate = baudRate;
                    this.serialPort.DataBits = dataBits;
                    this.serialPort.Parity = parity;
                    this.serialPort.StopBits = stopBits;
                    this.serialPort.Handshake = System.IO.Ports.Handshake.None;
                    // Reads and writes give up after 500 ms. A ReceivedBytesThreshold of 1 makes
                    // DataReceived fire as soon as any byte is buffered.
                    this.serialPort.ReadTimeout = 500;
                    this.serialPort.WriteTimeout = 500;
                    this.serialPort.DtrEnable = true;
                    this.serialPort.RtsEnable = true;
                    this.serialPort.ReceivedBytesThreshold = 1;
                    this.serialPort.NewLine = "\r\n";

                    // The handlers are attached before Open, so bytes that arrive right after
                    // opening already reach OnDataReceived.
                    this.serialPort.DataReceived += this.OnDataReceived;
                    this.serialPort.ErrorReceived += this.OnErrorReceived;

                    // オープン
                    this.serialPort.Open();
                    EvdeLio.ReaderLog.Info(string.Format("FAComPortController Open 成功 port={0}", portName));
                    // Starting the receive clock at open time gives LastReceivedTicks a baseline
                    // before the first byte arrives.
                    this.lastReceivedTicks = Stopwatch.GetTimestamp();
                    return true;
                }
                catch (Exception e)
                {
                    EvdeLio.ReaderLog.Fatal(string.Format("FAComPortController Open error. msg={0}", e.Message));
                    // A failure at any step after creation disposes the half-built port and clears
                    // the field. IsOpen then reports false, and a later Open can try again.
                    this.serialPort?.Dispose();
                    this.serialPort = null;
                    return false;
                }
            }
        }

        /// <summary>
        /// ポートの確保の解除。
        /// </summary>
        /// <returns>ポートの確保を解除したらtrue。</returns>
        public bool Close()
        {
            // The port is detached from the field under the lock but closed outside it. Any
            // receive callback that takes the lock afterwards sees serialPort no longer equal to
            // its sender and returns without reading.
            ISerialPortWrapper portToClose = null;
            try
            {
                EvdeLio.ReaderLog.Info("FAComPortController Close 開始");
                lock (portLock)
                {
                    portToClose = this.serialPort;
                    this.serialPort = null;
                }

                if (portToClose == null)
                {
                    EvdeLio.ReaderLog.Warn("FAComPortController Close ポートは確保されていません。");
                    return false;
                }

                // Unhooking before Close stops further callbacks from the released port into this
                // instance.
                portToClose.DataReceived -= this.OnDataReceived;
                portToClose.ErrorReceived -= this.OnErrorReceived;

                // Even when this returns false, the finally block still disposes the detached
                // port.
                if (!portToClose.IsOpen)
                {
                    EvdeLio.ReaderLog.Warn("FAComPortController Close ポートはオープンされていません。");
                    return false;
                }

                portToClose.Close();
                EvdeLio.ReaderLog.Info("FAComPortController Close 成功");

                return true;
            }
            catch (Exception e)
            {
                EvdeLio.ReaderLog.Fatal(string.Format("FAComPortController Close error. msg={0}", e.Message));
                return false;
            }
            finally
            {
                if (portToClose != null)
                {
                    portToClose.Dispose();
                    portToClose = null;
                }
            }
        }

        /// <summary>受信イベント。</summary>
        public event ComDataReceivedHandler ComDataReceived;

        /// <summary>
        /// ポートがオープン状態かどうかを取得する。
        /// </summary>
        public bool IsOpen
        {
            // True only while this instance holds a port and that port reports open.
            get { lock (this.portLock) return serialPort != null && serialPort.IsOpen; }
        }

        /// <summary>
        /// 最後に受信した時刻（Stopwatch.GetTimestamp() の値）。受信なしは 0。ロックで保護する。
        /// </summary>
        public long LastReceivedTicks
        {
            get
            {
                lock (this.portLock)
                {
                    return lastReceivedTicks;
                }
            }
        }

        /// <summary>
        /// Runs on the port's event thread. Reading and bookkeeping happen under portLock, while
        /// ComDataReceived is raised after the lock is released. Subscribers therefore run without
        /// holding it, and other threads calling Open, Close or IsOpen are not kept waiting on
        /// them.
        /// </summary>
        private void OnDataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            try
            {
                byte[] buf;
                string hexString;
                string charString;

                lock (this.portLock)
                {
                    ISerialPortWrapper port = sender as ISerialPortWrapper;

                    // Ignores events from a port that Close has already detached, or from any port
                    // other than the current one.
                    if (port == null || !port.IsOpen || !ReferenceEquals(this.serialPort, port))
                    {
                        EvdeLio.ReaderLog.Warn("port is null or not opened.");
                        return;
                    }

                    int bytes = port.BytesToRead;
                    if (bytes <= 0)
                    {
                        EvdeLio.ReaderLog.Warn("No data to read.");
                        return;
                    }

                    buf = new byte[bytes];
                    // Read can return fewer bytes than BytesToRead reported. If 4 are expected and
                    // 3 are read, buf is trimmed to 3, so the event never carries unread zero
                    // bytes.
                    int read = port.Read(buf, 0, bytes);
                    if (read < bytes)
                    {
                        Array.Resize(ref buf, read);
                        bytes = read;
                    }
                    this.lastReceivedTicks = Stopwatch.GetTimestamp();

                    // The bytes {0x00, 0x31} become "00 31". ASCII decoding turns any byte above
                    // 0x7F into '?'.
                    hexString = BitConverter.ToString(buf).Replace("-", " ");
                    charString = System.Text.Encoding.ASCII.GetString(buf);

                    EvdeLio.ReaderLog.Debug(string.Format("FAComPortController OnDataReceived bytes={0} hex={1}", bytes, hexString));
                }

                ComDataReceived?.Invoke(buf, hexString, charString);
            }
            catch (Exception ex)
            {
                // Exceptions, including those thrown by ComDataReceived subscribers, are logged
                // and swallowed, so they do not escape onto the port's event thread.
                EvdeLio.ReaderLog.Fatal(string.Format("FAComPortController OnDataReceived error. msg={0}", ex.Message));
            }
        }

        /// <summary>
        /// Errors are only logged. The port stays open and subscribers are not notified.
        /// </summary>
        private void OnErrorReceived(object sender, System.IO.Ports.SerialErrorReceivedEventArgs e)
        {
            EvdeLio.ReaderLog.Warn(string.Format("FAComPortController OnErrorReceived eventType={0}", e.EventType));
        }

        #region IDisposable Support

        /// <summary> 重複する呼び出しを検出するための値。 </summary> 
        private bool disposedValue = false; // 重複する呼び出しを検出するには

        /// <summary>
        /// Becomes true after the first Dispose; calling Close alone does not set it.
        /// </summary>
        public bool IsDisposed => this.disposedValue;

        /// <summary>
        /// Repeated calls do nothing. Only the managed path closes the port, through Close, which
        /// also disposes it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.disposed = true;

                    if (this.serialPort != null)
                    {
                        this.Close();
                    }
                }

                this.disposedValue = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
