/*
 * Holds what is known about a connected touch panel and its keys. Panel_Info gathers version
 * bytes, sensor sizes, resolution and pen support, and Key_Prototype pairs a key mode with its key
 * templates.
 */
using System.Collections.Generic;
using System.Linq;
using ThirdPartyTools;

namespace CommonExt
{
    /// <summary>
    /// Panel Information.
    /// </summary>
    public class Panel_Info
    {
        public List<byte> FirmwareVer;
        public List<byte> CoreVersion;
        public List<byte> TuningVersion;
        public int iDieNum = 1;
        public List<string> VerifyCode;
        public List<byte> M2V_FirmwareVer;
        public List<string> M2V_CheckSum;
        public int iReportFormatV6 = 0;
        public string ReportFormatV6 = "Default";
        public int iIC_Counts = 1;
        public int iAA_X = 0;
        public int iAA_Y = 0;
        public int iAA_Mutual_Points = 0;
        public int iSelf_Channel_X = 0;
        public int iSelf_Channel_Y = 0;
        public int iKeyAmounts = 0;
        public int iCModelDmsgType = 0;
        public string MCU;
        public List<byte> ModuleName;
        public double X_RES = 0;
        public double Y_RES = 0;
        public int iMaxTouchPoint = 10;

        public Pen_CDC_Format.enPenType SupportPenType = Pen_CDC_Format.enPenType.Disable;
        public Key_Prototype g_KeyInfo;

        /// <summary>
        /// Only the five byte lists and MCU are created here; VerifyCode, M2V_CheckSum and
        /// g_KeyInfo stay null until a caller assigns them.
        /// </summary>
        public Panel_Info()
        {
            FirmwareVer = new List<byte>();
            CoreVersion = new List<byte>();
            TuningVersion = new List<byte>();
            M2V_FirmwareVer = new List<byte>();
            MCU = "";
            ModuleName = new List<byte>();
        }
    }

    /// <summary>
    /// Key.
    /// </summary>
    public class Key_Prototype
    {
        public enKey_Mode Key_Mode;
        public KEY_TEMPLATE[] Key_Template;
        public KEY_TEMPLATE[] Key_ScreenPosition;

        /// <summary>
        /// inKey_Mode is unboxed, so it must hold an enKey_Mode or its underlying integer type. A
        /// non-null KeyArry must be a List&lt;KEY_TEMPLATE&gt;, which is copied into a new array.
        /// Key_ScreenPosition is never set here.
        /// </summary>
        public Key_Prototype(object inKey_Mode, object KeyArry)
        {
            Key_Mode = (enKey_Mode)inKey_Mode;
            if (KeyArry != null)
            Key_Template = ((List<KEY_TEMPLATE>)KeyArry).ToArray();
        }
    }
}
