/*
 * Defines fixed CDC test-mode codes and their labels, bit values, pen slot layouts, and text
 * templates for decoding frames. CDC_Contain is the only type with behaviour: it bundles one
 * mode's command codes, display style and data width/sign settings from a positional argument
 * list. The enums hold no logic, and their Description strings can be read through
 * System.ComponentModel.DescriptionAttribute. Each DecodeFormat class pairs a Format line with one
 * pattern per field. A Format line is a colon-separated list of NAME,value fields ending in a
 * semicolon, and each pattern's parenthesized groups pick out that field's values.
 */
using System;
using System.Windows.Forms;

namespace CommonExt
{
  public class V3_CDC_MODE_Define
  {
    /// <summary>
    /// Holds one CDC mode entry. The first seven properties can only be set by the constructor. The
    /// two resolution and the two sign properties have public setters, so callers may change the
    /// data width or signedness after construction.
    /// </summary>
    public class CDC_Contain
    {
      public int Mutual_CDC_Command { get; private set; }
      public int Self_CDC_Command { get; private set; }
      public int MutualKey_CDC_Command { get; private set; }

      public enCDCSMStyle iCDC_Data_Style { get; private set; }
      public int index { get; private set; }
      public CDC_Type_Mutual Mutual_CDC_Name { get; private set; }
      public string strCDCFormatText { get; private set; }

      /// <summary>
      /// These four settings are kept separately for the mutual and self data of the same entry, so
      /// one mode can read 16-bit signed mutual values alongside 8-bit unsigned self values.
      /// </summary>
      public _DATA_Resolution DATA_Resolution_Mutual { get; set; }
      public _CDC_Signed CDC_Signed_Mutual { get; set; }
      public _DATA_Resolution DATA_Resolution_Self { get; set; }
      public _CDC_Signed CDC_Signed_Self { get; set; }

      /// <summary>
      /// The arguments are positional and must arrive in exactly this order, with at least 11
      /// elements. Elements past index 10 are ignored. Fewer than 11 elements throws
      /// IndexOutOfRangeException. A null element at a value-type position throws
      /// NullReferenceException, and a boxed value of the wrong type throws InvalidCastException.
      /// For example, a long passed at index 3 fails the (int) unboxing.
      /// </summary>
      public CDC_Contain(params object[] inVars)
      {
        index = (int)inVars[0];
        strCDCFormatText = (string)inVars[1];

        Mutual_CDC_Name = (V3_CDC_MODE_Define.CDC_Type_Mutual)inVars[2];
        Mutual_CDC_Command = (int)inVars[3];
        Self_CDC_Command = (int)inVars[4];
        MutualKey_CDC_Command = (int)inVars[5];

        iCDC_Data_Style = (enCDCSMStyle)inVars[6];
        DATA_Resolution_Mutual = (_DATA_Resolution)inVars[7];
        CDC_Signed_Mutual = (_CDC_Signed)inVars[8];
        DATA_Resolution_Self = (_DATA_Resolution)inVars[9];
        CDC_Signed_Self = (_CDC_Signed)inVars[10];
      }
    }

    /// <summary>
    /// Each member's numeric value is the mode code, and its Description is the display label.
    /// CDC_Contain stores one of these members as Mutual_CDC_Name.
    /// </summary>
    public enum CDC_Type_Mutual {
      [System.ComponentModel.Description("Mutual All Node")]
      TEST_MODE_ALL_NODE = 184608256,

      [System.ComponentModel.Description("Mutual All Node(No BK)")]
      TEST_MODE_ALL_NODE_NBK = 184608257,

      [System.ComponentModel.Description("Mutual Open Data")]
      TEST_MODE_OPEN         = 201385472,

      [System.ComponentModel.Description("Short data")]
      TEST_MODE_SHORT        = 201385473,

      [System.ComponentModel.Description("Mutual Raw Data")]
      TEST_MODE_RAW_BK       = 65766,

      [System.ComponentModel.Description("Mutual BG Data")]
      TEST_MODE_BG           = 131302,

      [System.ComponentModel.Description("Mutual SignalEnd Data(BG - RAW)")]
      TEST_MODE_SE           = 196838,

      [System.ComponentModel.Description("Calibration Data(DAC_P)")]
      TEST_MODE_DAC_P        = 2097382,

      [System.ComponentModel.Description("Calibration Data(DAC_N)")]
      TEST_MODE_DAC_N        = 2162918,
    }
    /// <summary>
    /// NONE = 0 is the member a default-initialized value takes, and it is also what the field
    /// holds when no key mode applies.
    /// </summary>
    public enum CDC_Type_Key
    {
      [System.ComponentModel.Description("None")]
      NONE = 0,

      [System.ComponentModel.Description("Key, Mutual Raw Data(BK)")]
      TEST_MODE_RAW_BK_KEY = 1179880,

      [System.ComponentModel.Description("Key, Mutual BG Data")]
      TEST_MODE_BG_KEY = 1245416,

      [System.ComponentModel.Description("Key, Mutual SignalEnd Data(BG - RAW)")]
      TEST_MODE_SE_KEY = 1310952,
    }
    public enum CDC_Type_Self
    {
      [System.ComponentModel.Description("None")]
      NONE = 0,

      [System.ComponentModel.Description("Self_TxRx, Calibration Data(DAC_P)")]
      TEST_MODE_DAC_P_SELF = 2228454,

      [System.ComponentModel.Description("Self_TxRx, Calibration Data(DAC_N)")]
      TEST_MODE_DAC_N_SELF = 2293990,

      [System.ComponentModel.Description("Self_TxRx, Mutual BG Data")]
      TEST_MODE_BG_SELF = 327910,

      [System.ComponentModel.Description("Self_TxRx, Mutual SignalEnd Data(BG - RAW)")]
      TEST_MODE_SE_SELF = 393446,

      [System.ComponentModel.Description("Self_TxRx, Mutual Raw Data(BK)")]
      TEST_MODE_RAW_BK_SELF = 262374,
    }

    public enum _CDC_Signed
    {
      _Signed,
      _Unsigned
    }
    public enum _DATA_Resolution
    {
      _8_Bits,
      _16_Bits
    }

    /// <summary>
    /// All three thresholds carry the same Description text, "7", and the member values run 0, 1, 2
    /// because only the first is set explicitly.
    /// </summary>
    public enum ShortTestDefaultSpec
    {
      [System.ComponentModel.Description("7")]
      _V3IC_Threshold = 0,

      [System.ComponentModel.Description("7")]
      _V3IC_KeyTX_Threshold,

      [System.ComponentModel.Description("7")]
      _V3IC_KeyRX_Threshold,
    }

    /// <summary>
    /// The values 16, 32, 64 and 128 use bits 4 to 7 of a byte, while DAC_DataLengthIndex below
    /// uses 1, 2, 4 and 8 in bits 0 to 3. A member of each therefore occupies separate bits of the
    /// same byte.
    /// </summary>
    public enum DAC_Data_SIGN
    {
      TEST_MODE_DAC_N_SELF = 16,
      TEST_MODE_DAC_N = 32,
      TEST_MODE_DAC_P_SELF = 64,
      TEST_MODE_DAC_P = 128,
    }
    public enum DAC_DataLengthIndex
    {
      notSupport = 0,
      TEST_MODE_DAC_N_SELF = 1,
      TEST_MODE_DAC_N = 2,
      TEST_MODE_DAC_P_SELF = 4,
      TEST_MODE_DAC_P = 8,
    }
    /// <summary>
    /// Each member is a distinct power of two, so members can be OR-ed into one mask. For example,
    /// TEST_MODE_RAW_BK | TEST_MODE_SE gives 5. The type lacks [Flags], so ToString on a combined
    /// value prints the number rather than member names.
    /// </summary>
    public enum DataLengthIndex
    {
      notSupport = 0,
      TEST_MODE_RAW_BK = 1,
      TEST_MODE_BG = 2,
      TEST_MODE_SE = 4,
      TEST_MODE_RAW_BK_SELF = 8,
      TEST_MODE_BG_SELF = 16,
      TEST_MODE_SE_SELF = 32,
      Touch_Key = 64,
      Tuning_Support = 128,
    }
    /// <summary>
    /// Members and values match DataLengthIndex one for one, so a bit set in one mask refers to the
    /// same mode in the other.
    /// </summary>
    public enum Data_SIGN
    {
      notSupport = 0,
      TEST_MODE_RAW_BK = 1,
      TEST_MODE_BG = 2,
      TEST_MODE_SE = 4,
      TEST_MODE_RAW_BK_SELF = 8,
      TEST_MODE_BG_SELF = 16,
      TEST_MODE_SE_SELF = 32,
      Touch_Key = 64,
      Tuning_Support = 128,
    }

    /// <summary>
    /// This nested enum type is separate from the CDC_Type_Mutual.TEST_MODE_SHORT member that has
    /// the same name.
    /// </summary>
    public enum TEST_MODE_SHORT
    {
      [System.ComponentModel.Description("Short data,X_LK")]
      TEST_MODE_SHORT_X_LK = 590048,

      [System.ComponentModel.Description("Short data,X_SLK")]
      TEST_MODE_SHORT_X_SLK = 655584,

      [System.ComponentModel.Description("Short data,Y_LK")]
      TEST_MODE_SHORT_Y_LK = 590049,

      [System.ComponentModel.Description("Short data,Y_SLK")]
      TEST_MODE_SHORT_Y_SLK = 655585,
    }

    /// <summary>
    /// The nested types are reached through the class name, so an instance of this class carries no
    /// data.
    /// </summary>
    public V3_CDC_MODE_Define()
    {

    }
  }


  public class Pen_CDC_Format
  {
    public enum TEST_MODE_PEN_X
    {
      TipRing_X = 8,
    }
    public enum TEST_MODE_PEN_Y
    {
      TipRing_Y = 8,
    }

    public enum TEST_MODE_PEN_WGP
    {
      TipRing0 = 0,
      TipRing1 = 1,
      TipRing2 = 2,
      TipRing3 = 3,
      ST = 4,
    }
    /// <summary>
    /// In each Description, Range gives inclusive start and end slots and Size gives their count.
    /// For example, 0~11 gives 12 slots. The X ranges follow one another from 0 to 49.
    /// </summary>
    public enum TEST_MODE_PEN_WGP_X
    {
      [System.ComponentModel.Description("Name:TipRing0,Range:0~11,Size:12")]
      TipRing0_X = 0,
      [System.ComponentModel.Description("Name:TipRing1,Range:12~23,Size:12")]
      TipRing1_X = 1,
      [System.ComponentModel.Description("Name:TipRing2,Range:24~35,Size:12")]
      TipRing2_X = 2,
      [System.ComponentModel.Description("Name:TipRing3,Range:36~47,Size:12")]
      TipRing3_X = 3,
      [System.ComponentModel.Description("Name:ST,Range:48~49,Size:2")]
      ST = 4,
    }
    /// <summary>
    /// This enum has no ST member, unlike the X layout, so its Y slots end at 47.
    /// </summary>
    public enum TEST_MODE_PEN_WGP_Y
    {
      [System.ComponentModel.Description("Name:TipRing0,Range:0~11,Size:12")]
      TipRing0_Y = 0,
      [System.ComponentModel.Description("Name:TipRing1,Range:12~23,Size:12")]
      TipRing1_Y = 1,
      [System.ComponentModel.Description("Name:TipRing2,Range:24~35,Size:12")]
      TipRing2_Y = 2,
      [System.ComponentModel.Description("Name:TipRing3,Range:36~47,Size:12")]
      TipRing3_Y = 3,
    }

    public enum TEST_MODE_PEN_MPP
    {
      BeaconLF = 0,
      DigitalLF = 1,
      PortTypeHF = 2,
      DigitalHF = 3,
      Presure = 4,
      BeaconHF = 5,
      SingleTone = 6,
    }
    /// <summary>
    /// The X ranges are contiguous from 0 to 91. For example, DigitalHF runs from 24 to 55, which
    /// is 32 slots and matches its Size.
    /// </summary>
    public enum TEST_MODE_PEN_MPP_X
    {
      [System.ComponentModel.Description("Name:BeaconLF,Range:0~7,Size:8")]
      BeaconLF_TipRing_X = 0,
      [System.ComponentModel.Description("Name:DigitalLF,Range:8~15,Size:8")]
      DigitalLF_Tip_X = 1,
      [System.ComponentModel.Description("Name:PortTypeHF,Range:16~23,Size:8")]
      PortTypeHF_TipRing_X = 2,
      [System.ComponentModel.Description("Name:DigitalHF,Range:24~55,Size:32")]
      DigitalHF_TipRing_X = 3,
      [System.ComponentModel.Description("Name:Presure,Range:56~75,Size:20")]
      Presure_TipRing_X = 4,
      [System.ComponentModel.Description("Name:BeaconHF,Range:76~83,Size:8")]
      BeaconHF_TipRing_X = 5,
      [System.ComponentModel.Description("Name:SingleTone,Range:84~91,Size:8")]
      SingleTone_ST_X = 6,
    }
    public enum TEST_MODE_PEN_MPP_Y
    {
      [System.ComponentModel.Description("Name:BeaconLF,Range:0~7,Size:8")]
      BeaconLF_TipRing_Y = 0,
      [System.ComponentModel.Description("Name:DigitalLF,Range:8~8,Size:0")]
      DigitalLF_Tip_Y = 1,
      [System.ComponentModel.Description("Name:PortTypeHF,Range:8~11,Size:4")]
      PortTypeHF_TipRing_Y = 2,
      [System.ComponentModel.Description("Name:DigitalHF,Range:12~43,Size:32")]
      DigitalHF_TipRing_Y = 3,
      [System.ComponentModel.Description("Name:Presure,Range:44~47,Size:4")]
      Presure_Tip_Y = 4,
      [System.ComponentModel.Description("Name:BeaconHF,Range:48~51,Size:4")]
      BeaconHF_TipRing_Y = 5,
      [System.ComponentModel.Description("Name:SingleTone,Range:52~59,Size:8")]
      SingleTone_ST_Y = 6,
    }

    public enum TEST_MODE_PEN_USI
    {
      ACK = 0,
      Pos = 1,
      Data = 2,
      SingleTone = 3,
    }
    /// <summary>
    /// X and Y share one layout: 42 + 12 + 42 + 8 slots, contiguous from 0 to 103.
    /// </summary>
    public enum TEST_MODE_PEN_USI_X
    {
      [System.ComponentModel.Description("Name:ACK,Range:0~41,Size:42")]
      ACK_X = 0,
      [System.ComponentModel.Description("Name:Pos_0,Range:42~53,Size:12")]
      Pos_X = 1,
      [System.ComponentModel.Description("Name:Data,Range:54~95,Size:42")]
      Data_X = 2,
      [System.ComponentModel.Description("Name:SingleTone,Range:96~103,Size:8")]
      SingleTone_X = 3,
    }
    public enum TEST_MODE_PEN_USI_Y
    {
      [System.ComponentModel.Description("Name:ACK,Range:0~41,Size:42")]
      ACK_Y = 0,
      [System.ComponentModel.Description("Name:Pos_0,Range:42~53,Size:12")]
      Pos_Y = 1,
      [System.ComponentModel.Description("Name:Data,Range:54~95,Size:42")]
      Data_Y = 2,
      [System.ComponentModel.Description("Name:SingleTone,Range:96~103,Size:8")]
      SingleTone_Y = 3,
    }

    /// <summary>
    /// Because the type has [Flags], its members combine. WGP | MPP equals 5 and prints as "WGP,
    /// MPP", while Disable (0) means no pen type is set.
    /// </summary>
    [Flags]
    public enum enPenType //0.不支援,1.WGP,2.USI,4.MPP
    {
      [System.ComponentModel.Description("V6.0.7")]
      Disable = 0,
      WGP = 1,
      USI = 2,
      MPP = 4,
    }
  }

  public class DecodeFormat
  {
    public static class V3CDC_RawData
    {
      /// <summary>
      /// No placeholders, so this line is used as is. ADDR_Y comes before ADDR_X, and each takes a
      /// single position instead of an L~H pair. DATA_START gives the data start alone, with no ~end.
      /// </summary>
      public static string Format = "SIZE,3:ADDR_Y,4:ADDR_X,5:DATA_START,6;";
      public static string ADDR_Y = "ADDR_Y,(.*)";
      public static string ADDR_X = "ADDR_X,(.*)";
      public static string DATA_RANGE = "DATA_START,(.*)";
    }
    public static class CDC_RawData
    {
      /// <summary>
      /// The two placeholders are filled with string.Format. For example, string.Format(Format, 85,
      /// 86) yields "ADDR_X,L2~H3:ADDR_Y,L4~H5:DATA_START,6~85:CHECKSUM,86;".
      /// </summary>
      public static string Format = "ADDR_X,L2~H3:ADDR_Y,L4~H5:DATA_START,6~{0}:CHECKSUM,{1};";
      /// <summary>
      /// Read as regular expressions, these (.*) groups are greedy. Run against a whole Format
      /// line, the first group would extend past the first ~H. Run against the single segment
      /// "ADDR_X,L2~H3", they capture 2 and 3.
      /// </summary>
      public static string ADDR_X = "ADDR_X,L(.*)~H(.*)";
      public static string ADDR_Y = "ADDR_Y,L(.*)~H(.*)";
      /// <summary>
      /// On the segment "DATA_START,6~85", this pattern captures the start 6 and the end 85.
      /// </summary>
      public static string DATA_RANGE = "DATA_START,(.*)~(.*)";
    }
    public static class CDC_ShortRawData
    {
      /// <summary>
      /// This layout matches CDC_RawData, except that the last field is CHANNELTYPE instead of
      /// CHECKSUM and has its own pattern.
      /// </summary>
      public static string Format = "ADDR_X,L2~H3:ADDR_Y,L4~H5:DATA_START,6~{0}:CHANNELTYPE,{1};";
      public static string ADDR_X = "ADDR_X,L(.*)~H(.*)";
      public static string ADDR_Y = "ADDR_Y,L(.*)~H(.*)";
      public static string DATA_RANGE = "DATA_START,(.*)~(.*)";
      public static string CHANNELTYPE = "CHANNELTYPE,(.*)";
    }
    public static class CDC_KeyRawData
    {
      /// <summary>
      /// This template takes three placeholders: {0} is the data end, {1} the CDC type and {2} the
      /// CDC name. It has no checksum field.
      /// </summary>
      public static string Format = "ADDR_X,L2~H3:ADDR_Y,L4~H5:DATA_START,6~{0}:CDC_TYPE,{1}:CDC_NAME,{2};";
      public static string ADDR_X = "ADDR_X,L(.*)~H(.*)";
      public static string ADDR_Y = "ADDR_Y,L(.*)~H(.*)";
      public static string DATA_RANGE = "DATA_START,(.*)~(.*)";
      public static string CDC_Type = "CDC_TYPE,(.*)";
      public static string CDC_Name = "CDC_NAME,(.*)";
    }
    public static class CDC_PenRawData
    {
      /// <summary>
      /// Here the data field is named DATA_RANGE, not DATA_START, and SIZE takes two values from
      /// {2} and {3}. A SIZE segment such as "SIZE,12,2" gives the SIZE pattern the groups 12 and
      /// 2.
      /// </summary>
      public static string Format = "ADDR_X,L2~H3:ADDR_Y,L4~H5:DATA_RANGE,6~{0}:CHECKSUM,{1}:SIZE,{2},{3};";
      public static string ADDR_X = "ADDR_X,L(.*)~H(.*)";
      public static string ADDR_Y = "ADDR_Y,L(.*)~H(.*)";
      public static string DATA_RANGE = "DATA_RANGE,(.*)~(.*)";
      public static string SIZE = "SIZE,(.*),(.*)";
    }
    public static class Debug_RawData
    {
      /// <summary>
      /// Unlike the other templates, the data range here starts at position 1 rather than 6.
      /// </summary>
      public static string Format = "ADDR_X,L2~H3:ADDR_Y,L4~H5:DATA_START,1~{0}:CHECKSUM,{1};";
      public static string ADDR_X = "ADDR_X,L(.*)~H(.*)";
      public static string ADDR_Y = "ADDR_Y,L(.*)~H(.*)";
      public static string DATA_RANGE = "DATA_START,(.*)~(.*)";
    }
  }

}
