using System;

namespace CommonExt
{
    /// <summary>
    /// These are mutable static fields, not constants, so any code can replace them at run time.
    /// </summary>
    public static class VersionInfo
    {
        public static Version ProfileVersion = new Version(1, 0, 4, 0);
        public static Version Compatible_BridgeVersion = new Version(3, 1, 0, 0);
        public static Version CurrentDetect_BridgeVersion = new Version(3, 1, 1, 0);// 電流顯示
        public static Version Pen_BridgeVersion = new Version(3, 1, 4, 0);
        public static Version SupportPaintReplay = new Version(0, 0, 1, 0);
        public static Version SupportCDCReplay = new Version(0, 0, 1, 0);
    }
}
