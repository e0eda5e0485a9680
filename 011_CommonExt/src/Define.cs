using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CommonExt
{
    // Types that the CommonExt / CyveNex files use and that no file of the first commit holds.
    // Members are the ones the callers name; values are the ones the callers fix.

    #region Packet decoding
    /// <summary>Which decoder PacketCore hands a received packet to.</summary>
    public enum enDECODE_TYPE
    {
        InterruptIn_Other,
        DECODE_NORMALDATA,
        DECODE_CDC_MUTUAL_RAW_DATA,
        DECODE_CDC_SELF_RAW_DATA,
        DECODE_CDC_KEY_RAW_DATA,
        DECODE_CDC_PEN_RAW_DATA,
        DECODE_CDC_SHORTDATA,
        DECODE_CDC_OPEN,
        DECODE_CDC_FREE,
        DECODE_CDC_NOISE_FRE,
        DECODE_CDC_CHARGE_CURVE,
        DECODE_TUNING_TRANS_DATA,
        DECODE_TUNING_REINIT_DATA,
        DECODE_TUNING_FIXED_DATA,
    }

    /// <summary>The CDC_TYPE field of a V6 key format and the Wi-Fi key command.</summary>
    public enum enCDC_DecodeType
    {
        Mutual,
        Self,
    }

    /// <summary>Self-capacitance axis.</summary>
    public enum enSelf
    {
        X,
        Y,
    }

    /// <summary>Pen CDC lists; none gets no list.</summary>
    public enum enPenCDC
    {
        none,
        Pen_TX,
        Pen_RX,
    }

    /// <summary>Short-test result lists (DATANAME of a V3 short format, parsed ignoring case).</summary>
    public enum SHORT_NAME
    {
        Key,
        Max_D,
        Max_RX,
        Max_TX,
    }

    public struct SHORT_STRUCT
    {
        public List<int> ListArray;
    }

    /// <summary>SW_KEY is a software key; the HW_Key modes are the hardware keys of IsHW_Key.</summary>
    public enum enKey_Mode
    {
        SW_KEY,
        HW_Key_1,
        HW_Key_2,
    }

    public class KEY_TEMPLATE { }

    public enum enCDCSMStyle
    {
        None,
    }

    /// <summary>Bootloader read sizes; the value is the packet length in bytes.</summary>
    public enum PacketSz
    {
        PacketSz_1024_ = 1024,
    }

    /// <summary>
    /// On the pattern of V3_CDC_MODE_Define: the V6 CDC mode selected for a read.
    /// </summary>
    public class V6_CDC_MODE_Define
    {
        public class CDC_Contain
        {
            public int index { get; private set; }
            public string strCDCFormatText { get; private set; }
            public CDC_Type_Mutual Mutual_CDC_Name { get; private set; }

            /// <summary>Positional, as in V3: index, format text, mutual mode.</summary>
            public CDC_Contain(params object[] inVars)
            {
                index = (int)inVars[0];
                strCDCFormatText = (string)inVars[1];
                Mutual_CDC_Name = (CDC_Type_Mutual)inVars[2];
            }
        }

        /// <summary>CDC_NAME of a V6 key format.</summary>
        public enum CDC_Type_Mutual
        {
            [System.ComponentModel.Description("Key CDC")]
            Key_CDC,
        }
    }
    #endregion

    #region Device and script
    /// <summary>Report IDs. The description gives the report size as "I2C:n,HID:n".</summary>
    public enum REPORT_ID
    {
        /// <summary>command / response report (Wi-Fi needRead and the ACK wait test 0x03)</summary>
        [Description("I2C:64,HID:64")]
        Command_Response_R = 0x03,
        [Description("I2C:34,HID:34")]
        REPORT_ID_2 = 0x04,
        [Description("I2C:140,HID:140")]
        REPORT_ID_3 = 0x05,
        [Description("I2C:1090,HID:1090")]
        REPORT_ID_4 = 0x06,
        [Description("I2C:2178,HID:2178")]
        REPORT_ID_5 = 0x07,
        [Description("I2C:274,HID:274")]
        REPORT_ID_6 = 0x08,
        [Description("I2C:264,HID:264")]
        REPORT_ID_7 = 0x09,
        [Description("I2C:4096,HID:1032")]
        REPORT_ID_8 = 0x0A,
        [Description("I2C:2056,HID:2056")]
        REPORT_ID_9 = 0x0B,
        [Description("I2C:4104,HID:4104")]
        REPORT_ID_10 = 0x0C,
    }

    /// <summary>How a touch device is attached.</summary>
    public enum DEV_INTERFACE_TYPE
    {
        Default,
        HID_USB,
        HID_BRIDGE,
        HID_CDC,
        NON_HID,
        I2C,
        DEV_INTERFACE_I2C,
        WIFI,
        WIFI_OVER_SPI,
        WIFI_HID,
    }

    public enum DevStatus
    {
        None,
        Add,
        RemoveAfterAddMode,
    }

    public enum enFirstPlug
    {
        NewAndFound,
        OldAndFound,
    }

    /// <summary>Where a HID device sits on the USB tree (USB_Port.FindDevLocationInfo).</summary>
    public struct Device_Port_Binding
    {
        public string Port_Chain;
        public string Port_ID;
        public string Device_ID;
        public List<string> lsDevice_Path;

        public Device_Port_Binding(string port_Chain, string port_ID, string device_ID, List<string> ls_Device_Path)
        {
            Port_Chain = port_Chain;
            Port_ID = port_ID;
            Device_ID = device_ID;
            lsDevice_Path = ls_Device_Path;
        }
    }

    /// <summary>One touch device found by Static_HID.EnumDevice or over Wi-Fi.</summary>
    public struct USBHID_DATA
    {
        public int UI_Idx;
        public string strDevPath;
        public ushort usVID;
        public ushort usPID;
        public uint daemon_ver;
        public uint driver_ver;
        public bool bIsHID_Over_I2C;
        public DEV_INTERFACE_TYPE stuDeviceType;
        public DevStatus NowDevStatus;
        public enFirstPlug IsFirstPlug;
        public Device_Port_Binding Port_Info;
        public Dictionary<REPORT_ID, DEV_FEATURE_DESCRIPT> Dev_Item_Tag;
    }

    public struct DEV_FEATURE_DESCRIPT
    {
        public string strReport_ID;
        public int I2C_Buff_Size;
        public int HID_Buff_Size;
    }

    /// <summary>Script keywords (vbDecode parses the command column with Enum.TryParse).</summary>
    public enum CMD_Type
    {
        W_HID,
        W_HID_V5,
        OnceData,
        Single_DataType_Start,
        Long_DataType_Start,
        Continue_DataType_Start,
        Continue_DataType_Format,
        Delay,
        Delay_Query,
    }

    /// <summary>Columns of the script table: command, then its value.</summary>
    public enum COLUMN
    {
        COL_CMD = 0,
        COL_VALUE = 1,
    }

    public enum AnalysisType
    {
        Buffer,
    }

    /// <summary>The reply format that follows a OnceData command in RunScript.</summary>
    public struct QUERY_RES_FORMAT
    {
        public byte CMD;
        /// <summary>int, byte[] or int[] (id, length)</summary>
        public object DataLength;
        /// <summary>"name,offset" entries</summary>
        public string[] DataFormat;
        public AnalysisType AnalysisMethod;
    }
    #endregion

    #region Log
    public enum ConsoleLogType
    {
        Msg,
        Error,
        Warning,
        Dbg,
    }
    #endregion
}
