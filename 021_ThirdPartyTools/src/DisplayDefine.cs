/*
 * Managed forms of the Win32 display-settings types: DEVMODE and DISPLAY_DEVICE keep the native
 * field order so the marshaller can copy them to and from user32, and the enums name the native
 * numeric codes. As Win32 requires, callers set dmSize or cb to the structure size before passing
 * one in.
 */
using System;
using System.Runtime.InteropServices;

namespace ThirdPartyTools
{
    // Win32 declarations used by NativeMethods (user32 ChangeDisplaySettingsEx, EnumDisplayDevices,
    // EnumDisplaySettings). The imports take the ANSI entry points, so the structs are ANSI.

    /// <summary>DEVMODEA, display part of the union (156 bytes)</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct DEVMODE
    {
        /// <summary>
        /// ByValTStr with CharSet.Ansi marshals as an inline 32-byte char array; a longer string is
        /// cut to fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string dmDeviceName;
        public short dmSpecVersion;
        public short dmDriverVersion;
        public short dmSize;
        public short dmDriverExtra;
        public int dmFields;
        public int dmPositionX;
        public int dmPositionY;
        public int dmDisplayOrientation;
        public int dmDisplayFixedOutput;
        public short dmColor;
        public short dmDuplex;
        public short dmYResolution;
        public short dmTTOption;
        public short dmCollate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string dmFormName;
        public short dmLogPixels;
        /// <summary>
        /// No padding is needed anywhere: dmLogPixels ends at byte 104, already a multiple of 4,
        /// and the ints after it bring the total to 156.
        /// </summary>
        public int dmBitsPerPel;
        public int dmPelsWidth;
        public int dmPelsHeight;
        public int dmDisplayFlags;
        public int dmDisplayFrequency;
        public int dmICMMethod;
        public int dmICMIntent;
        public int dmMediaType;
        public int dmDitherType;
        public int dmReserved1;
        public int dmReserved2;
        public int dmPanningWidth;
        public int dmPanningHeight;
    }

    /// <summary>DISPLAY_DEVICEA (424 bytes)</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct DISPLAY_DEVICE
    {
        /// <summary>
        /// Set to 424 (4 + 32 + 128 + 4 + 128 + 128) before EnumDisplayDevices fills the structure.
        /// </summary>
        public int cb;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DeviceName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string DeviceString;
        public int StateFlags;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string DeviceID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string DeviceKey;
    }

    /// <summary>ChangeDisplaySettingsEx results (DISP_CHANGE_*)</summary>
    public enum DISP_CHANGE : int
    {
        /// <summary>
        /// Restart means the mode was accepted but needs a reboot; every failure code is negative.
        /// </summary>
        Successful = 0,
        Restart = 1,
        Failed = -1,
        BadMode = -2,
        NotUpdated = -3,
        BadFlags = -4,
        BadParam = -5,
        BadDualView = -6
    }

    /// <summary>CDS_* flags of ChangeDisplaySettingsEx</summary>
    [Flags]
    public enum ChangeDisplaySettingsFlags : uint
    {
        CDS_NONE = 0,
        CDS_UPDATEREGISTRY = 0x00000001,
        CDS_TEST = 0x00000002,
        CDS_FULLSCREEN = 0x00000004,
        CDS_GLOBAL = 0x00000008,
        CDS_SET_PRIMARY = 0x00000010,
        CDS_VIDEOPARAMETERS = 0x00000020,
        CDS_ENABLE_UNSAFE_MODES = 0x00000100,
        CDS_DISABLE_UNSAFE_MODES = 0x00000200,
        /// <summary>
        /// With CDS_UPDATEREGISTRY, this stores a mode in the registry without applying it.
        /// </summary>
        CDS_NORESET = 0x10000000,
        CDS_RESET_EX = 0x20000000,
        CDS_RESET = 0x40000000
    }

    /// <summary>DEVMODE.dmDisplayOrientation (DMDO_DEFAULT, DMDO_90, DMDO_180, DMDO_270)</summary>
    public enum Orientations
    {
        /// <summary>
        /// Quarter turns clockwise; going from 0 to 90 or 270 requires swapping dmPelsWidth and
        /// dmPelsHeight.
        /// </summary>
        DEGREES_CW_0 = 0,
        DEGREES_CW_90 = 1,
        DEGREES_CW_180 = 2,
        DEGREES_CW_270 = 3
    }
}
