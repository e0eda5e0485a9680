using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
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
    }
}
