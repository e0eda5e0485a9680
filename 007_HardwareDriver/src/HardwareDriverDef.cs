/*
 * Defines the hardware thread's event IDs and the signature of the matrix handlers. It also
 * defines public enums whose numbers mirror the driver's internal constants, so callers can pass
 * them across.
 */
using EvdeLio;

namespace HardwareDriver
{
    public partial class HardwareDriver
    {
        /// <summary>
        /// HardwareThreadのイベント。run_HardwareThreadのMatrixの列順（E00～E18）。
        /// </summary>
        internal enum DEF_MEVT
        {
            /// <summary>
            /// Values run from 0 to 18 in declaration order and index the matrix columns, so
            /// inserting or reordering a member shifts every later column.
            /// </summary>
            E00_DEVICE_POWERON,
            E01_DEVICE_POWEROFF,
            E02_DEVICE_POWERINIT,
            E03_WDT_RESET,
            E04_SET_SCREEN_BRIGHTNESS,
            E05_SET_REAR_INDICATOR,
            E06_SET_NFC_STATUS,
            E07_NFC_SETTING,
            E08_LIGHTSWITCH,
            E09_INIT_DRAW,
            E10_START_DRAW,
            E11_STOP_DRAW,
            E12_RESUME_DRAW,
            E13_EXIT_DRAW,
            E14_DEVICE_VALIDCHECK,
            E15_SET_NFC_INDICATOR,
            E16_HARDWARE_THREAD_END,
            E17_INIT_GPIO_PWM,
            E18_BLED_SWITCH_CONTROL
        }

        /// <summary>
        /// Matrixから呼び出す処理。
        /// </summary>
        internal delegate int MatrixFunctions(in DEF_MEVT evt, in CommMessage msg);
    }
}

namespace HardwareDriverAPI
{
    /// <summary>
    /// DevicePowerInitの対象デバイス（HardwareDriver.DEF_HW_DEVICE_*と同値）。
    /// </summary>
    public enum enumDeviceType
    {
        /// <summary>
        /// Uses the same numbers as hwDef.Device_Def, where 6 is named HW_DEVICETYPE_SPEAKER
        /// instead.
        /// </summary>
        DEVICE_TYPE_TENKEY = 1,
        DEVICE_TYPE_FACE_CAMERA = 2,
        DEVICE_TYPE_OCR_CAMERA = 3,
        DEVICE_TYPE_NFC_2 = 4,
        DEVICE_TYPE_NFC_1 = 5,
        DEVICE_TYPE_AUDIO_CODEC = 6
    }
}

namespace FASPMonitor
{

    /// <summary>
    /// NFC送受信変更種別（HardwareDriver.DEF_NFC_CHANGETYPE_*と同値）。
    /// </summary>
    public enum NfcStatus
    {
        INITIAL = 0,
        RECOVERY = 1,
        OFF = 2
    }

    /// <summary>
    /// NFC種別（HardwareDriver.DEF_NFCTYPE_*と同値）。
    /// </summary>
    public enum NfcWaveSettingTarget
    {
        /// <summary>
        /// Card is 1 and phone 2 here, while the device types put NFC2 (phone) at 4 and NFC1 (card)
        /// at 5.
        /// </summary>
        NFCCARD = 1,
        NFCPHONE = 2
    }
}
