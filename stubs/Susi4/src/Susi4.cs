// Stand-in for the board vendor's Susi4 SDK (Susi4.APIs / Susi4.Libraries), which is not served.
// Only the members that 007_HardwareDriver and 015_FanWatchdogTool call. The board's values
// (backlight, GPIO levels, I2C registers, fan configuration) are kept in memory for the process.
// I2C registers never written read 0xFF (idle, pulled-up inputs).
// The fan speed can be given from outside: environment variable SUSI4_FAN_RPM holds either a
// number or the path of a file holding the number (read on every call, so a run can change it).
// Without it the speed follows the fan configuration. SUSI4_FAN_MODE (MANUAL or AUTO) gives the
// fan control mode that the board starts in.
using System;
using System.Collections.Generic;
using System.IO;

namespace Susi4.APIs
{
    /// <summary>
    /// Every call runs under Board.Sync, and all but SusiLibInitialize answer
    /// SUSI_STATUS_NOT_INITIALIZED until it has run. Unlike the SDK on a real board,
    /// SusiBoardGetValue reads nothing but fan speeds: it gives SUSI_STATUS_UNSUPPORTED for any id
    /// outside the 0x00022000 block, such as temperatures or voltages.
    /// </summary>
    public enum SUSI_STATUS : uint
    {
        SUSI_STATUS_SUCCESS = 0,
        SUSI_STATUS_INITIALIZED = 0xFFFFFFFE,
        SUSI_STATUS_NOT_INITIALIZED = 0xFFFFFFFF,
        SUSI_STATUS_UNSUPPORTED = 0xFFFFFCFF,
        SUSI_STATUS_INVALID_PARAMETER = 0xFFFFFEFF,
    }

    public enum GPIO_LEVEL : uint { Low = 0, High = 1 }

    public enum SUSI_FAN_CONTROL_MODE : uint
    {
        SUSI_FAN_CONTROL_MODE_OFF = 0,
        SUSI_FAN_CONTROL_MODE_FULL = 1,
        SUSI_FAN_CONTROL_MODE_MANUALLY = 2,
        SUSI_FAN_CONTROL_MODE_AUTO = 3,
    }

    public enum SUSI_FAN_OPERATION_MODE : uint { FAN_OP_MODE_LEVEL = 0, FAN_OP_MODE_RPM = 1 }

    /// <summary>In-memory board state shared by the API classes.</summary>
    static class Board
    {
        internal static readonly object Sync = new object();
        internal static bool Initialized;
        internal static readonly Dictionary<uint, uint> Backlight = new Dictionary<uint, uint>();
        internal static readonly Dictionary<ulong, uint> GpioLevels = new Dictionary<ulong, uint>();
        internal static readonly Dictionary<ulong, byte> I2CRegisters = new Dictionary<ulong, byte>();
        internal static readonly Dictionary<uint, SusiFan.SusiFanControl> Fans = new Dictionary<uint, SusiFan.SusiFanControl>();
        internal const uint FanIdBase = 0x00022000;
        internal const uint FanMaxRpm = 5000;

        internal static uint Check() => Initialized ? (uint)SUSI_STATUS.SUSI_STATUS_SUCCESS : (uint)SUSI_STATUS.SUSI_STATUS_NOT_INITIALIZED;

        internal static SusiFan.SusiFanControl Fan(uint id)
        {
            if (!Fans.TryGetValue(id, out SusiFan.SusiFanControl c))
            {
                bool manual = string.Equals(Environment.GetEnvironmentVariable("SUSI4_FAN_MODE"), "MANUAL", StringComparison.OrdinalIgnoreCase);
                c.Mode = (uint)(manual ? SUSI_FAN_CONTROL_MODE.SUSI_FAN_CONTROL_MODE_MANUALLY : SUSI_FAN_CONTROL_MODE.SUSI_FAN_CONTROL_MODE_AUTO);
                c.PWM = 50;
                c.AutoControl.OpMode = (uint)SUSI_FAN_OPERATION_MODE.FAN_OP_MODE_RPM;
                c.AutoControl.MinRPM = 1500;
                c.AutoControl.MaxRPM = 3500;
                Fans[id] = c;
            }
            return c;
        }

        /// <summary>The fan speed: from SUSI4_FAN_RPM when given, else from the configuration.</summary>
        internal static uint FanRpm(uint id)
        {
            string given = Environment.GetEnvironmentVariable("SUSI4_FAN_RPM");
            if (!string.IsNullOrWhiteSpace(given))
            {
                string text = File.Exists(given) ? File.ReadAllText(given) : given;
                return uint.Parse(text.Trim());
            }
            SusiFan.SusiFanControl c = Fan(id);
            // No tachometer is read here, where the SDK reports the measured speed. Manual mode
            // scales FanMaxRpm by the PWM, so PWM 50 reports 5000 * 50 / 100 = 2500 rpm, and AUTO
            // reports the configured MaxRPM.
            switch ((SUSI_FAN_CONTROL_MODE)c.Mode)
            {
                case SUSI_FAN_CONTROL_MODE.SUSI_FAN_CONTROL_MODE_OFF: return 0;
                case SUSI_FAN_CONTROL_MODE.SUSI_FAN_CONTROL_MODE_FULL: return FanMaxRpm;
                case SUSI_FAN_CONTROL_MODE.SUSI_FAN_CONTROL_MODE_MANUALLY: return FanMaxRpm * Math.Min(c.PWM, 100) / 100;
                default: return c.AutoControl.MaxRPM;
            }
        }
    }

    public static class SusiLib
    {
        public static uint SusiLibInitialize()
        {
            lock (Board.Sync)
            {
                if (Board.Initialized) return (uint)SUSI_STATUS.SUSI_STATUS_INITIALIZED;
                Board.Initialized = true;
                return (uint)SUSI_STATUS.SUSI_STATUS_SUCCESS;
            }
        }

        public static uint SusiLibUninitialize()
        {
            lock (Board.Sync)
            {
                uint s = Board.Check();
                Board.Initialized = false;
                return s;
            }
        }
    }

    public static class SusiVga
    {
        public static uint SusiVgaSetBacklightBrightness(uint Id, uint Brightness)
        {
            lock (Board.Sync)
            {
                if (!Board.Initialized) return Board.Check();
                if (Brightness > 255) return (uint)SUSI_STATUS.SUSI_STATUS_INVALID_PARAMETER;
                Board.Backlight[Id] = Brightness;
                return (uint)SUSI_STATUS.SUSI_STATUS_SUCCESS;
            }
        }
    }

    public static class SusiI2C
    {
        static ulong Key(uint id, uint addr, uint cmd) => ((ulong)id << 48) | ((ulong)(addr & 0xFFFF) << 32) | cmd;

        /// <summary>
        /// No bus is reached, so a transfer to any Id and address succeeds; the SDK reports an
        /// error when no device acknowledges.
        /// </summary>
        public static uint SusiI2CWriteTransfer(uint Id, uint Addr, uint Cmd, byte[] pBuffer, uint WriteLen)
        {
            lock (Board.Sync)
            {
                if (!Board.Initialized) return Board.Check();
                if (pBuffer == null || WriteLen > pBuffer.Length) return (uint)SUSI_STATUS.SUSI_STATUS_INVALID_PARAMETER;
                for (uint i = 0; i < WriteLen; i++) Board.I2CRegisters[Key(Id, Addr, Cmd + i)] = pBuffer[i];
                return (uint)SUSI_STATUS.SUSI_STATUS_SUCCESS;
            }
        }

        public static uint SusiI2CReadTransfer(uint Id, uint Addr, uint Cmd, byte[] pBuffer, uint ReadLen)
        {
            lock (Board.Sync)
            {
                if (!Board.Initialized) return Board.Check();
                if (pBuffer == null || ReadLen > pBuffer.Length) return (uint)SUSI_STATUS.SUSI_STATUS_INVALID_PARAMETER;
                for (uint i = 0; i < ReadLen; i++)
                {
                    // A register never written reads as its idle, pulled-up level.
                    pBuffer[i] = Board.I2CRegisters.TryGetValue(Key(Id, Addr, Cmd + i), out byte b) ? b : (byte)0xFF;
                }
                return (uint)SUSI_STATUS.SUSI_STATUS_SUCCESS;
            }
        }
    }

    public static class SusiGPIO
    {
        public static uint SusiGPIOSetLevel(uint Id, uint Bitmask, uint Level)
        {
            lock (Board.Sync)
            {
                if (!Board.Initialized) return Board.Check();
                Board.GpioLevels[((ulong)Id << 32) | Bitmask] = Level;
                return (uint)SUSI_STATUS.SUSI_STATUS_SUCCESS;
            }
        }
    }

    public static class SusiFan
    {
        public struct AutoFan
        {
            public uint OpMode;
            public uint MinRPM;
            public uint MaxRPM;
        }

        public struct SusiFanControl
        {
            public uint Mode;
            public uint PWM;
            public AutoFan AutoControl;
        }

        static bool IsFan(uint Id) => (Id & 0xFFFFF000) == Board.FanIdBase;

        public static uint SusiFanControlGetConfig(uint Id, ref SusiFanControl pConfig)
        {
            lock (Board.Sync)
            {
                if (!Board.Initialized) return Board.Check();
                if (!IsFan(Id)) return (uint)SUSI_STATUS.SUSI_STATUS_UNSUPPORTED;
                pConfig = Board.Fan(Id);
                return (uint)SUSI_STATUS.SUSI_STATUS_SUCCESS;
            }
        }

        public static uint SusiFanControlSetConfig(uint Id, ref SusiFanControl pConfig)
        {
            lock (Board.Sync)
            {
                if (!Board.Initialized) return Board.Check();
                if (!IsFan(Id)) return (uint)SUSI_STATUS.SUSI_STATUS_UNSUPPORTED;
                if (pConfig.Mode > (uint)SUSI_FAN_CONTROL_MODE.SUSI_FAN_CONTROL_MODE_AUTO || pConfig.PWM > 100
                    || pConfig.AutoControl.MinRPM > pConfig.AutoControl.MaxRPM)
                {
                    return (uint)SUSI_STATUS.SUSI_STATUS_INVALID_PARAMETER;
                }
                Board.Fans[Id] = pConfig;
                return (uint)SUSI_STATUS.SUSI_STATUS_SUCCESS;
            }
        }
    }

    public static class SusiBoard
    {
        public static uint SusiBoardGetValue(uint Id, ref uint pValue)
        {
            lock (Board.Sync)
            {
                if (!Board.Initialized) return Board.Check();
                if ((Id & 0xFFFFF000) != Board.FanIdBase) return (uint)SUSI_STATUS.SUSI_STATUS_UNSUPPORTED;
                pValue = Board.FanRpm(Id);
                return (uint)SUSI_STATUS.SUSI_STATUS_SUCCESS;
            }
        }
    }
}

namespace Susi4.Libraries
{
    // 007 imports this namespace; none of its members are called.
    internal static class Namespace { }
}
