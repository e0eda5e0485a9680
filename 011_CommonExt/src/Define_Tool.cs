using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CommonExt
{
    // State types of the touch tool's forms that the CommonExt files hold as fields. No file of
    // the first commit holds them; they carry only the members the files name.

    #region Tool
    public enum enToolName
    {
        Main,
        HID_Detect,
    }

    public enum enMode
    {
        RDMode,
    }

    public enum enITS_WakeUpMode
    {
        NONE,
    }

    public enum enCDC_Data
    {
        None,
    }

    public enum CustomID
    {
        Welrovik,
    }

    public enum enLangTable
    {
        LANG_ENGLISH,
    }

    public enum enInt_InDataType
    {
        OTHER_MODE,
    }

    public enum enPROTOCOL
    {
        none,
    }

    public enum enShortChannel
    {
        _Dual,
    }

    /// <summary>Window messages posted to the tool's forms.</summary>
    public enum enWM_MSG : uint
    {
        WM_USER = 0x0400,
    }

    /// <summary>Protocol versions from which the kernel info and the new frequency scan are used.</summary>
    public static class Ver
    {
        public static readonly Version BL_183 = new Version(1, 8, 3);
        public static readonly Version AP_609 = new Version(6, 0, 9);
    }

    public struct _IC_STATUS_ { }

    public enum TestItemNameDefine { }

    public class MultiSenTest_VAR
    {
        public class MainSetting { }
        public enum TestStatus { }
    }

    public class ChargeCurveTool_VAR
    {
        /// <summary>Charge-curve steps as received, 18 bytes a step.</summary>
        public List<byte> FW_MaxSteps_OriData = new List<byte>();
    }

    public enum enFrqDataType { }

    public enum ValueFormat { }

    public enum ShowType { }

    public struct PLAYBAR_FRAME_STRUCT { }

    public enum enCDCDataFormat
    {
        inOriginal,
    }

    /// <summary>
    /// Messages and progress of a tool run without its window (MultiCommon_VAR's console mode),
    /// written to the console.
    /// </summary>
    public static class _ITS_Console_
    {
        public enum MsgType
        {
            Message,
            RefreshProgressbar,
        }

        public enum BarEmployee
        {
            Main,
        }

        public static void _Message(MsgType type, string str)
        {
            Console.WriteLine(str);
        }

        public static void _Message(MsgType type, BarEmployee bar, int iValue)
        {
            Console.Write("\r[{0}] {1}%", bar, iValue);
        }
    }
    #endregion

    #region Bridge
    public enum Bridge_CLK : byte
    {
        [Description("400KHz")]
        C400KHz = 1,
    }

    public enum Bridge_SPI_CLK : byte
    {
        [Description("10MHz")]
        C10MHz = 1,
    }

    public enum enBridgeInterface : byte
    {
        [Description("I2C")]
        I2C = 0,
    }

    public enum enSPIPhaPol : byte
    {
        [Description("Mode00")]
        Mode00 = 0,
    }

    public enum Bridge_Volt : byte
    {
        V330 = 1,
    }

    public enum enBridge_Pin { }

    public enum enBridgeGpioUsage { }

    public enum GPIO_PIN_TYPE { }
    #endregion

    #region Paint and panel test
    public enum enPaintTestPattern
    {
        Paint_PaintRectangle,
        Paint_PaintCross,
        Paint_PenRectangle,
        Paint_PenCross,
    }

    public enum enPaintTestObj
    {
        none,
    }

    public enum enPaintingCount { }

    public enum enSpinDirection
    {
        Normal,
    }

    public enum enBackGroundPattern
    {
        None,
        Straight_Line,
    }

    public enum enBackGroundColor
    {
        White,
    }

    public enum enPenPressureEffect
    {
        None,
    }

    public enum enPenTiltType
    {
        XY_Tilt,
    }

    public enum enTouchStatus
    {
        Release,
    }

    public enum DataDisplayMode
    {
        ListMode,
    }

    public enum ScreenList
    {
        Fill_Form,
    }

    public class ComponentColor { }

    public class TrajectoryTemplate { }

    public class LineSetting_Rectangle { }

    public class LineSetting_Rectangle3 { }

    public class LineSetting_Cross { }

    public class PatternSetting { }

    public class Setting_Format { }

    public class Judgemant_Criteria { }

    public class Pattern_Format { }

    public enum Pattern_Style { }

    public class StatisticsData { }
    #endregion

    #region Log replay
    /// <summary>A recorded log and the offsets of its frame tags (ParseLog.Capture_All_TagID).</summary>
    public struct _FileEmployee
    {
        public string FileName;
        public Dictionary<long, List<ID_Position>> ID_Table;
    }

    /// <summary>Character offset of a "#frame@timems" tag line and the line itself.</summary>
    public struct ID_Position
    {
        public long Position;
        public string Tag;

        public ID_Position(long position, string tag)
        {
            Position = position;
            Tag = tag;
        }
    }
    #endregion
}
