/*
 * Describes one media type of a device stream: frame size, stride, sample size and subtype. It
 * also keeps the stream and type indexes that select this type again, and ToString shows Name.
 */
using System;

namespace MNCCamera.MFController
{
    class MediaItem
    {
        public string Name { get; internal set; }
        public int Width { get; internal set; }
        public int Height { get; internal set; }
        public int Stride { get; internal set; }
        public int SampleSize { get; internal set; }
        public DeviceItem DeviceItem { get; internal set; }
        public int DescIndex { get; internal set; }
        public int TypeIndex { get; internal set; }
        public Guid SubType { get; internal set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
