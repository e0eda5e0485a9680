/*
 * Holds the settings, timers and results of a panel test: judgement criteria, pattern settings,
 * descriptive panel strings, active-area and resolution numbers, LCM and offset values, a golden
 * bitmap and an AutoResetEvent. Every string starts empty and most numbers start at 0.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;

namespace CommonExt
{
    public class PanelTest_Var
    {
        /// <summary>
        /// Not created here, unlike the pattern and format settings objects.
        /// </summary>
        public Judgemant_Criteria judgementCriteria;
        public PatternSetting PatternSettingVar = new PatternSetting();
        /// <summary>
        /// Both Stopwatches are created stopped; Elapsed stays zero until Start is called.
        /// </summary>
        public Stopwatch timeCount = new Stopwatch();
        public System.DateTime StartTime;
        public int iPointNum = 1;
        public Setting_Format SettingVar = new Setting_Format();
        public List<PointF> lsSettingPoint = new List<PointF>();
        public string sScaleResultMsg = string.Empty;
        public string sTouchSensorStructure = string.Empty;
        public string sCoverLensMaterial = string.Empty;
        public string sModuleManufacture = string.Empty;
        public string sSensorLineX = string.Empty;
        public string sSensorLineY = string.Empty;
        public string sPenLoad = string.Empty;
        public string sInterface = string.Empty;
        public string sI2CAddress = string.Empty;
        public string sActiveModeReportRate = string.Empty;
        public string sPowerTime = string.Empty;
        public string sActiveModeCurrent = string.Empty;
        public string sIdleModeCurrent = string.Empty;
        public string sSleepModeCurrent = string.Empty;
        public string sNumberOfTouchButton = string.Empty;
        public string sFirmwareVersion = string.Empty;
        public string sMachineSpeed_Linearity = string.Empty;
        public string sMachineSpeed_Dots = string.Empty;
        public string sHoldingTime = string.Empty;
        public string sTestCount = string.Empty;
        public string sCopperSize = string.Empty;
        /// <summary>
        /// Check AutoPanelTest Calc Paint Result back.
        /// </summary>
        public string AutoPanelTestPathName = string.Empty;
        /// <summary>
        /// for Gen offset program path
        /// </summary>
        public string AutoPanelTestGenOffsetDir = string.Empty;
        public List<string> AutoPanelTestGenOffsetData = new List<string>();
        public Stopwatch Delta_T_Counter = new Stopwatch();
        public long tmpDelta_T = 0;
        public bool bPenTestLoad = false;
        public bool bIsTesting = false;

        //for only GenOffset Use
        public bool bIsOnlyGenOffset = false;
        /// <summary>
        /// Defaults to 200; this class gives no unit.
        /// </summary>
        public int iIDPlusIntervalTime = 200;
        public double dBorderX = 0;
        public double dBorderY = 0;
        public double dAA_Width = 0;
        public double dAA_Height = 0;
        public double dAA_X = 0;
        public double dAA_Y = 0;
        public double dActualResX = 0;
        public double dActualResY = 0;
        public double StDevPValue = 0;
        /// <summary>
        /// The four LCM values and the two offsets all start at 0xFFFF (65535) rather than 0.
        /// </summary>
        public int iLCM_VA_X = 0xFFFF;
        public int iLCM_VA_Y = 0xFFFF;
        public int iLCM_SCALE_X = 0xFFFF;
        public int iLCM_SCALE_Y = 0xFFFF;
        //for Multi Touch
        public int iOffset_X = 0xFFFF;
        public int iOffset_Y = 0xFFFF;
        /// <summary>
        /// Starts unsignaled; each Set releases one waiting thread and then resets automatically.
        /// </summary>
        public AutoResetEvent PanelTesting = new AutoResetEvent(false);
        /// <summary>
        /// Null until a bitmap is assigned.
        /// </summary>
        public Bitmap bitGolden = null;
    }
}
