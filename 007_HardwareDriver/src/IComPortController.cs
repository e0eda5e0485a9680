/*
 * Puts the serial port behind two interfaces. IComPortController is what the driver opens, closes
 * and listens to. ISerialPortWrapper lists the SerialPort members the controller needs, so another
 * implementation can stand in for the real port. SerialPortWrapper meets that interface by
 * inheriting SerialPort and adds only a constructor.
 */
using System;
using System.IO.Ports;

namespace HardwareDriver
{
    /// <summary>
    /// 受信データ通知（生データ、16進文字列、ASCII文字列）。
    /// </summary>
    public delegate void ComDataReceivedHandler(byte[] data, string hex, string chars);

    /// <summary>
    /// シリアルポートの確保と受信を行うコントローラー（FAComPortController）。
    /// </summary>
    internal interface IComPortController : IDisposable
    {
        /// <summary>
        /// The defaults give 8 data bits, no parity and one stop bit, so ComPortOpenByDeviceID
        /// passes only the port name and baud rate.
        /// </summary>
        bool Open(string portName, int baudRate, Parity parity = Parity.None, int dataBits = 8, StopBits stopBits = StopBits.One);
        bool Close();
        event ComDataReceivedHandler ComDataReceived;
        bool IsOpen { get; }
        long LastReceivedTicks { get; }
    }

    /// <summary>
    /// FAComPortControllerが使うシリアルポートの操作。
    /// </summary>
    internal interface ISerialPortWrapper : IDisposable
    {
        string PortName { get; }
        bool IsOpen { get; }
        int BaudRate { get; set; }
        int DataBits { get; set; }
        Parity Parity { get; set; }
        StopBits StopBits { get; set; }
        Handshake Handshake { get; set; }
        int ReadTimeout { get; set; }
        int WriteTimeout { get; set; }
        bool DtrEnable { get; set; }
        bool RtsEnable { get; set; }
        int ReceivedBytesThreshold { get; set; }
        string NewLine { get; set; }
        int BytesToRead { get; }
        event SerialDataReceivedEventHandler DataReceived;
        event SerialErrorReceivedEventHandler ErrorReceived;
        void Open();
        void Close();
        int Read(byte[] buffer, int offset, int count);
    }

    /// <summary>
    /// System.IO.Ports.SerialPortそのもの。イベントの送信元(sender)はこのラッパーになる。
    /// </summary>
    internal class SerialPortWrapper : SerialPort, ISerialPortWrapper
    {
        /// <summary>
        /// SerialPort's own properties, events and methods satisfy every member of
        /// ISerialPortWrapper.
        /// </summary>
        public SerialPortWrapper(string portName) : base(portName)
        {
        }
    }
}
