using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Xunit;

namespace Program.Tests
{
    // The tenkey path of HardwareDriver: serial bytes go through FASerialKeyDecoder and then
    // FASerialKeyFilter before ComKeyEventReceived, as HardwareDriver.OnComDataReceived joins them.
    // HardwareDriver itself cannot be loaded under Mono (its Window field needs
    // PresentationFramework), so the two classes are driven here the same way.
    public class HardwareTests
    {
        static readonly Assembly Driver = Assembly.Load("HardwareDriver");
        readonly object decoder = Activator.CreateInstance(Driver.GetType("HardwareDriver.FASerialKeyDecoder"), true);
        readonly object filter = Activator.CreateInstance(Driver.GetType("HardwareDriver.FASerialKeyFilter"), true);
        readonly List<string> received = new List<string>();

        public HardwareTests()
        {
            EvdeLio.ReaderLog.startLog();   // as HardwareDriver's constructors do
        }

        void Receive(params byte[] data)
        {
            object[] args = { data, null };
            if (!(bool)decoder.GetType().GetMethod("TryDecode").Invoke(decoder, args)) return;
            foreach (object keyEvent in (IEnumerable)args[1])
                if ((bool)filter.GetType().GetMethod("TryFilter").Invoke(filter, new[] { keyEvent }))
                    received.Add(keyEvent.ToString());
        }

        [Fact]
        public void KeyPressAndReleasePass()
        {
            Receive(0x00);          // a frame split over two reads
            Receive(0x35, 0x01, 0x35);
            Assert.Equal(new[] { "Action=Press Key=Key5", "Action=Release Key=Key5" }, received);
        }

        [Fact]
        public void ReleaseWithoutItsPressIsDropped()
        {
            Receive(0x01, 0x23);                 // lone release
            Receive(0x00, 0x31, 0x01, 0x32);     // release of another key than the one held
            Receive(0x00, 0x2A, 0x01, 0x31, 0x01, 0x31);
            Assert.Equal(new[] { "Action=Press Key=Key1", "Action=Release Key=Key1" }, received);
        }

        // A port that reports 4 bytes waiting but hands over only the 2 it has yet (one frame).
        class ShortReadPort : RealProxy
        {
            public Delegate DataReceived;
            public ShortReadPort(Type type) : base(type) { }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object ret = null;
                switch (call.MethodName)
                {
                    case "get_IsOpen": ret = true; break;
                    case "get_BytesToRead": ret = 4; break;
                    case "add_DataReceived": DataReceived = (Delegate)call.Args[0]; break;
                    case "Read":
                        var buffer = (byte[])call.Args[0];
                        buffer[0] = 0x00;
                        buffer[1] = 0x35;
                        ret = 2;
                        break;
                }
                return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void ShortSerialReadPassesOnlyTheBytesRead()
        {
            Type wrapper = Driver.GetType("HardwareDriver.ISerialPortWrapper");
            var fake = new ShortReadPort(wrapper);
            object port = fake.GetTransparentProxy();
            Type factoryType = typeof(Func<,>).MakeGenericType(typeof(string), wrapper);
            Delegate factory = Delegate.CreateDelegate(factoryType, port,
                typeof(ShortReadPortFactory).GetMethod("Same").MakeGenericMethod(wrapper));
            object controller = Activator.CreateInstance(Driver.GetType("HardwareDriver.FAComPortController"),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { factory }, null);
            byte[] data = null;
            controller.GetType().GetEvent("ComDataReceived").AddEventHandler(controller,
                new HardwareDriver.ComDataReceivedHandler((d, hex, chars) => data = d));
            Assert.True((bool)controller.GetType().GetMethod("Open").Invoke(controller,
                new object[] { "COM1", 9600, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One }));

            fake.DataReceived.DynamicInvoke(port, null);

            Assert.Equal(new byte[] { 0x00, 0x35 }, data);
        }
    }

    static class ShortReadPortFactory
    {
        // The factory FAComPortController takes: it hands back the one fake port.
        public static T Same<T>(object port, string name) => (T)port;
    }
}
