/*
 * Holds a capture device's friendly name, source-type GUID and symbolic link; ToString gives the
 * name.
 */
using System;

namespace MNCCamera.MFController
{
    public class DeviceItem
    {
        public string Name { get; internal set; }
        public Guid Type { get; internal set; }
        public string SymLink { get; internal set; }

        public override string ToString()
        {
            return Name;
        }
}
}
