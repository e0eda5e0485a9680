using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;
using ThirdPartyTools;


namespace CommonExt
{
    /// <summary>Use for StaticVar Vars in Main, q, FW Upgrade, Playback Form.</summary>
    public static class StaticVar
    {
        /// <summary>
        /// Backed by tmpNowExecuteTool, which starts as enToolName.Main.
        /// </summary>
        public static enToolName NowExecuteTool { get { return tmpNowExecuteTool; } set { tmpNowExecuteTool = value; } }
        

        public static Form MainFormParent;
        public static IntPtr PlayBarFormHandle;
        public static IntPtr MainFormHandle;
        public static IntPtr FirmwareUpgradeFormHandle;

        public static IntPtr AutoScanFormHandle;
        public static IntPtr CDCToolformHandle;
        public static IntPtr CModelToolReplayFromHandle;

        public static IntPtr PaintToolFormHandle;
        public static IntPtr PanelTestFormHandle;
        public static IntPtr MonitorFormHandle;
        public static IntPtr TuningFormHandle;
        public static IntPtr SensorTest_D_FormHandle;
        public static IntPtr C_Model_FormHandle;
        public static IntPtr NoiseFre_FormHandle;

        public static IntPtr AutoScan_WaitUIPanelHandle;
        public static IntPtr Program_WaitUIPanelHandle;

        public static List<KeyValuePair<String, String>> lsScreenNames;

        public static List<ScreenInfomation> lsAllScreenInfo;

        private static bool? _console_present;
        public static bool bIsConsole_present
        {
            get
            {
                // Checked once and then cached for the life of the process.
                if (!_console_present.HasValue)
                {
                    // Assume a console, then clear the flag if probing it throws.
                    _console_present = true;
                    // Reading the window height fails when the process has no console.
                    try { _ = Console.WindowHeight; }
                    catch (IOException) { _console_present = false; }
                }
                return _console_present.Value;
            }
        }

        public static USBHID_DATA[] lsMain_USBDevInfo;
        /// <summary>
        /// Reads the INI on every access, with no caching. A 32-bit process always gets 32 and
        /// ignores the INI. In a 64-bit process the INI value is capped at 32: 40 gives 32, 8 gives
        /// 8. Values at or below 32, including zero or negative ones, pass through unchanged.
        /// </summary>
        public static int iMaxSupportDev
        {
            get
            {
                int iI2C_Max_Support_Cnts = 32;
                // IntPtr.Size is 8 only in a 64-bit process.
                if (IntPtr.Size != 8)
                    return iI2C_Max_Support_Cnts;
                if (File.Exists(ITS_Directory.Setting_INI))
                {
                    INI_Tool _ref_main_ini_tool = new INI_Tool(ITS_Directory.Setting_INI);
                    int iMaxSupportDeviceCnts = _ref_main_ini_tool.IniReadInt("Main", "MaxSupportDev", iI2C_Max_Support_Cnts);
                    //限制MaxSupportDev最高不能超過PC支援的數量
                    iMaxSupportDeviceCnts = iMaxSupportDeviceCnts > iI2C_Max_Support_Cnts ? iI2C_Max_Support_Cnts : iMaxSupportDeviceCnts;
                    return iMaxSupportDeviceCnts;
                }
                else return iI2C_Max_Support_Cnts;
            }
        }

        public static bool bCDC_Record;
        public static bool bCDC_Recording;
        public static bool bPaint_Record;

        /// <summary>Load the bridge settings from the setting ini file, if it exists.</summary>
        public static bool InitBridgeSettings()
        {
            // When the file is missing, returns false and leaves bridgeSetting as it was, which is
            // null if it has never been loaded.
            FileInfo settingFile = new FileInfo(ITS_Directory.Setting_INI);
            if (!settingFile.Exists)
                return false;
            INI_Tool settingIni = new INI_Tool(ITS_Directory.Setting_INI);
            // The constructor reads every bridge key at once. A bad value in the INI throws from
            // here.
            bridgeSetting = new Read_BridgeSetting(settingIni);
            return true;
        }

        /// <summary>Prepare the log folder and open the log file.</summary>
        public static void SetLogCtrl(bool log, string log_path, bool log_time)
        {
            string strLogFile = "";
            CommonFlowLog flowLog = new CommonFlowLog();
            // This folder is the tool folder plus log_path, or log_path itself when it is rooted.
            string strLogFolder = Path.IsPathRooted(log_path) ? log_path : string.Format("{0}{1}", ITS_Directory.Tool_CurrentDirectory, log_path);
            if (!Directory.Exists(strLogFolder))
                Directory.CreateDirectory(strLogFolder);

            string strTime = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");
            // Without the timestamp the file name is always ITS_Log.txt, so every run targets the
            // same file.
            if (!log_time)
                strTime = "";

            // An empty log_path puts the log file directly in the tool folder.
            if (log_path == "")
                strLogFile = string.Format("{0}ITS_Log{1}.txt", ITS_Directory.Tool_CurrentDirectory, strTime);
            else if (!Path.IsPathRooted(log_path))
                strLogFile = string.Format("{0}{1}\\ITS_Log{2}.txt", ITS_Directory.Tool_CurrentDirectory, log_path, strTime);
            else
                strLogFile = string.Format("{0}\\ITS_Log{1}.txt", log_path, strTime);

            string strEntryLocation = Assembly.GetEntryAssembly().Location;
            // Location is the path of the entry assembly file. The log file is opened only when
            // none of these four paths exists as a directory.
            if (!Directory.Exists(strEntryLocation + "\\CommonFlowMsg")
                && !Directory.Exists(strEntryLocation + "\\CommonFlowDbg")
                && !Directory.Exists(strEntryLocation + "\\CommonFlowErr")
                && !Directory.Exists(strEntryLocation + "\\CommonFlowPkt"))
                flowLog.OpenFile(strLogFile);
        }

        /// <summary>Write a log message with its type prefix.</summary>
        public static void LogWrite(ConsoleLogType type, string format, params object[] arg)
        {
            string strLog = "";
            // A type not listed here gets no prefix.
            if (type == ConsoleLogType.Msg) strLog = "[Console][Msg] ";
            else if (type == ConsoleLogType.Error) strLog = "[Console][Err] ";
            else if (type == ConsoleLogType.Warning) strLog = "[Console][Warning] ";
            else if (type == ConsoleLogType.Dbg) strLog = "[Console][Dbg] ";

            // With no arguments the text is used as is. This way braces in a plain message do not
            // make string.Format throw FormatException.
            if (arg.Length == 0) strLog += format;
            else strLog += string.Format(format, arg);

            CommonFlowLog flowLog = new CommonFlowLog();
            flowLog.WriteLog(strLog);
            // Debug lines go only to the flow log, never to the console. Any other type, or a type
            // with no prefix, is also echoed.
            if (!strLog.Contains("[Console][Dbg]"))
                Console.Write(strLog);
        }

        /// <summary>Write a log line with its type prefix.</summary>
        public static void LogWriteLine(ConsoleLogType type, string format, params object[] arg)
        {
            string strLog = "";
            // Same prefixes and console rule as LogWrite. The two methods must be kept in step.
            if (type == ConsoleLogType.Msg) strLog = "[Console][Msg] ";
            else if (type == ConsoleLogType.Error) strLog = "[Console][Err] ";
            else if (type == ConsoleLogType.Warning) strLog = "[Console][Warning] ";
            else if (type == ConsoleLogType.Dbg) strLog = "[Console][Dbg] ";

            if (arg.Length == 0) strLog += format;
            else strLog += string.Format(format, arg);
            // CRLF is added after formatting, so it is never subject to format arguments.
            strLog += "\r\n";

            CommonFlowLog flowLog = new CommonFlowLog();
            flowLog.WriteLog(strLog);
            if (!strLog.Contains("[Console][Dbg]"))
                Console.Write(strLog);
        }

        /// <summary>
        /// Backing field for NowExecuteTool. Starts at Main until a form changes it.
        /// </summary>
        private static enToolName tmpNowExecuteTool = enToolName.Main;

        public static Boolean IsPlayback_Mode = false;
        public static enITS_WakeUpMode EnClientMode = enITS_WakeUpMode.NONE;
        public static enCDC_Data CDC_DataType = enCDC_Data.None;

        public static int iNowDeviceCnts = 0;
        /// <summary>
        /// Only iNowDeviceCnts is used as the device total. This list is not.
        /// </summary>
        public static List<string> lsTouchDevInfo = new List<String>() { };//Record Touch Device info, but now do not use only use "iNowDeviceCnts" as device total counts

        public static Read_BridgeSetting bridgeSetting;//for ITS Tool when connect to update

        //卡USB用mutex & bHidconnected via deviceinfochange
        public static Mutex _ManualEnumUSB = new Mutex();

        public static enMode _ITSTool_Var = enMode.RDMode;
        public static String ITS_ToolVer = "";//ITS_Tool Version
        public static String ITS_ToolVer_Customer = "";//ITS_Tool Version Suffix for Client
        public static CustomID vendorID = CustomID.Welrovik;
        public static List<ushort> m_VID_Filter = new List<ushort>(); //ex: vid2144

        public static _AssignedPortInfo AssignedPortInfo = new _AssignedPortInfo();
        public struct _AssignedPortInfo
        {
            public string AssignedPort_Chain;
        }
        // Client setting ini
        public static Dictionary<string, List<MultiSenTest_VAR.MainSetting>> INI_Contents = new Dictionary<string, List<MultiSenTest_VAR.MainSetting>>();

        public static string INI_SensorTestStation = "";
        /*---------------------------------------------------main sttting--------------------------------------------*/
        public static int iRectFingerNum = 0;//default : raw data view should show 2(finger) line, this value can be changed via one ini setting
        public static int iRect3FingerNum = 0;//default : raw data view should show 3(finger) line,under level access default can be changed
        public static int iLineGap = 0;//default : raw data view x-line gap by finger, usually : 2 fingers is 3, 3 fingers is 2....
        public static int iDetect_FingerNum = 0;//where finger num has been detect, use when running play back mode
        public static int iAtuoTestTimerInterval = 1000;

        public static int iCheckFuxtureGPIOCountNumber = 0;
        public static int iNoisePatternCountDownNumber = 0;
        
        /// <summary>
        /// Starts with all eight bits set.
        /// </summary>
        public static byte bitMask = 0xFF;
        public static Boolean bQueueTestAnyFailStop = false;//when "Quene", failed when first bad item
        public static Boolean bTestReport_CategoryArchives = false;//test report, report summary use categorized archives distribute failed and nofail items
        public static Boolean bStartTimerOnTouch = false;//use for playback mode "Fail stop", where want press qq to go to next file when captured one of pattern
        public static Boolean bFull_Screen = false;//window is full screen
        public static Boolean bAutoRotationAngle = false;
        public static Boolean bDrawingTestFailStop = false;
        public static Boolean bToolStart_AutoTest = false;//when tool start to Auto Test must be lock OP's setting
        public static Boolean bI2CDetect = false;
        public static Boolean bOPModeShowMPResult = false;//OP Mode : test result no judgement
        public static Boolean bSensorTestShowTestDetail = false;
        public static Boolean bSensorTestInfoViewerVisible = false;
        public static Boolean bShowTestErrorCode = false;
        public static Boolean bShowBarCodeScanWaterMark = true;
        public static Boolean bShowLogWithSpace = true;
        public static Boolean bTestAllDone_FailStop = false;//when All Testitems pass if mode is fail stop and then display “all pass”  
        public static Boolean bTestAllDone_FailClose = false;//command to close tool if MO is fail and testitem all has been well-done 
        public static Boolean bTestAllDone_PassClose = false;//command to close tool if MO is pass and testitem all has been well-done 
        public static Boolean bTestFinishPwrDown = false;//調AC power DOWN
        public static Boolean bI2CByPassINT = false;//I2C enable / disable ByPass INT
        public static Boolean bReportShowResistance = false;
        public static Boolean bContainsKey = false;//temp usage
        public static Boolean bDrawingShowPass = false;//when test item failed but for new gen composed include over Error value full with Error Color do not show failed line
        public static Boolean bShowWarningBox = false;
        public static string strInterface = "";

        public static Boolean bIsCmodelPage = false;//temp flag
        public static Boolean bisEnterPressed = false;// [OP-GPIO counter] It is used to record whether Enter is pressed.
        public static Boolean bisTwoDevice = false;// [OP-GPIO counter] It recording connect two chip at the same time.
        public static Boolean bIsCheckLCMFixtureEachTestItem = true;//if true,check fixture when every test item begin.
        public static Boolean bIsNoisePatternCountDown = true;//[OP-GPIO counter] If true, show counting down messages before start noise pattern test.

        public static Boolean bIsCheckGPIO = false;//[OP-GPIO counter] It is used to determine whether to read gpio phase and gpio power off phase.
        public static Boolean bIsFixtureOn = false;//[OP-GPIO counter] It is used to determine whether the test fixture is ON or OFF.
        public static Boolean bIsPatternAlreadyChange = false;//[OP-GPIO counter] It is used to determine the phase of FW.
        public static Boolean bISCheckNoisePatternGPIO = false;//Determine whether to check gpio when testing noise pattern.
        public static Boolean bISNeedPatternChange = false;//If true , change noise pattern after testing noise pattern.

        public static Boolean bIsChangeToNormalMode = true;//if true, change to normal mode when test item start test.

        public static Boolean bReTrigger = false;//if true, force retrigger for Touch DLL's new function
        public static Dictionary<enBridge_Pin, Tuple<enBridgeGpioUsage, GPIO_PIN_TYPE>> gpio_check_list = new Dictionary<enBridge_Pin, Tuple<enBridgeGpioUsage, GPIO_PIN_TYPE>>();

        /// <summary>
        /// Holds the text form of a bool: "False" until changed.
        /// </summary>
        public static String Manual_Assignment_HidOverI2c = bool.FalseString;
        public static List<String> lsBuf = new List<string>();
        public static List<string> lsFPC_Warning = new List<string>();
        public static Version INI_ProtocolVersion = new Version();
        public static Dictionary<TestItemNameDefine, MultiSenTest_VAR.TestStatus> ArrTestResult = new Dictionary<TestItemNameDefine, MultiSenTest_VAR.TestStatus>();

        public static Boolean bIsMP_StressTest = false;
        public static Boolean bIsVerifyTest = false;
        public static enLangTable g_Lang = enLangTable.LANG_ENGLISH;

        /// <summary>
        /// Auto-reset: each Set releases a single waiting thread, then the event returns to
        /// unsignaled.
        /// </summary>
        public static AutoResetEvent report_WaitHandle = new AutoResetEvent(false);
        public static Mutex mutex = new Mutex();
        /// <summary>
        /// A non-generic Queue is not thread-safe by itself.
        /// </summary>
        public static Queue report_q = new Queue();
    }

    public static class ITS_Directory
    {
        /// <summary>
        /// Ends with a directory separator. Every path below, and the relative log path in
        /// SetLogCtrl, appends to it without adding one.
        /// </summary>
        public static readonly String Tool_CurrentDirectory = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        public static readonly String CDCTool_INI = (File.Exists(Tool_CurrentDirectory + "Config\\CDCTool.ini")) ? Tool_CurrentDirectory + "Config\\CDCTool.ini" : Directory.GetParent(Path.GetDirectoryName(Tool_CurrentDirectory)) + "\\Config\\CDCTool.ini";
        public static readonly String FWUpgrade_INI = (File.Exists(Tool_CurrentDirectory + "Config\\FWUpgrade.ini")) ? Tool_CurrentDirectory + "Config\\FWUpgrade.ini" : Directory.GetParent(Path.GetDirectoryName(Tool_CurrentDirectory)) + "\\Config\\FWUpgrade.ini";

        //Panel Test
        public static readonly String History_INI = (File.Exists(Tool_CurrentDirectory + "Config\\History.ini")) ? Tool_CurrentDirectory + "Config\\History.ini" : Directory.GetParent(Path.GetDirectoryName(Tool_CurrentDirectory)) + "\\Config\\History.ini";
        public static readonly String PaintTool_INI = (File.Exists(Tool_CurrentDirectory + "Config\\PaintTool.ini")) ? Tool_CurrentDirectory + "Config\\PaintTool.ini" : Directory.GetParent(Path.GetDirectoryName(Tool_CurrentDirectory)) + "\\Config\\PaintTool.ini";
        /// <summary>
        /// Resolved once, at first use of the class. A Config\Setting.ini created later under the
        /// tool folder is not seen until restart. ApplicationBase ends with a backslash, so plain
        /// concatenation forms the path. GetDirectoryName only strips that backslash, so GetParent
        /// goes one level up: base "X:\A\B\" falls back to "X:\A\Config\Setting.ini".
        /// </summary>
        public static readonly String Setting_INI = (File.Exists(Tool_CurrentDirectory + "Config\\Setting.ini")) ? Tool_CurrentDirectory + "Config\\Setting.ini" : Directory.GetParent(Path.GetDirectoryName(Tool_CurrentDirectory)) + "\\Config\\Setting.ini";
        public static readonly String ChargeCurveSetting = (File.Exists(Tool_CurrentDirectory + "Config\\ChargeCurve.xml")) ? Tool_CurrentDirectory + "Config\\ChargeCurve.xml" : Directory.GetParent(Path.GetDirectoryName(Tool_CurrentDirectory)) + "\\Config\\ChargeCurve.xml";
        public static readonly String FuncGenSetting = (File.Exists(Tool_CurrentDirectory + "Config\\FuncGen.xml")) ? Tool_CurrentDirectory + "Config\\FuncGen.xml" : Directory.GetParent(Path.GetDirectoryName(Tool_CurrentDirectory)) + "\\Config\\FuncGen.xml";
        public static readonly String WiFi = (File.Exists(Tool_CurrentDirectory + "Config\\WiFi.ini")) ? Tool_CurrentDirectory + "Config\\WiFi.ini" : Directory.GetParent(Path.GetDirectoryName(Tool_CurrentDirectory)) + "\\Config\\WiFi.ini";

        public static readonly String SensorTestDefaultSpec = (File.Exists(Tool_CurrentDirectory + "Config\\SensorTestDefaultSpec.ini")) ? Tool_CurrentDirectory + "Config\\SensorTestDefaultSpec.ini" : Directory.GetParent(Path.GetDirectoryName(Tool_CurrentDirectory)) + "\\Config\\SensorTestDefaultSpec.ini";
        public static readonly String AssignedPort_INI = (Directory.Exists(Tool_CurrentDirectory + "AssignedPort")) ? Tool_CurrentDirectory + "AssignedPort" : Directory.GetParent(Path.GetDirectoryName(Tool_CurrentDirectory)) + "\\AssignedPort";//新增指定port底下字眼
        public static readonly String FrequencyScanSetting = (File.Exists(Tool_CurrentDirectory + "Config\\FrequencyScan.xml")) ? Tool_CurrentDirectory + "Config\\FrequencyScan.xml" : Directory.GetParent(Path.GetDirectoryName(Tool_CurrentDirectory)) + "\\Config\\FrequencyScan.xml";
        public static readonly String RecordPath = (Directory.Exists(Tool_CurrentDirectory + "RecordFile\\")) ? Tool_CurrentDirectory + "RecordFile\\" : Directory.GetParent(Path.GetDirectoryName(Tool_CurrentDirectory)) + "\\RecordFile\\";

        //Switch Mode
        public static readonly String AnalyzerSetting_path = (File.Exists(Tool_CurrentDirectory + "Config\\AnalyzerSetting.ini")) ? Tool_CurrentDirectory + "Config\\AnalyzerSetting.ini" : Directory.GetParent(Path.GetDirectoryName(Tool_CurrentDirectory)) + "\\Config\\AnalyzerSetting.ini";
        public static readonly String IDPinSettingPath = (File.Exists(Tool_CurrentDirectory + "Config\\IDPinSetting.ini")) ? Tool_CurrentDirectory + "Config\\IDPinSetting.ini" : Directory.GetParent(Path.GetDirectoryName(Tool_CurrentDirectory)) + "\\Config\\IDPinSetting.ini";
        /// <summary>
        /// Resolved once when the class is first touched, like every path here.
        /// </summary>
        public static readonly String DefaultProfile = (File.Exists(Tool_CurrentDirectory + "Config\\Default.ini")) ? Tool_CurrentDirectory + "Config\\Default.ini" : Directory.GetParent(Path.GetDirectoryName(Tool_CurrentDirectory)) + "\\Config\\Default.ini";
        public static readonly String CsvSetting = (File.Exists(Tool_CurrentDirectory + "Config\\CsvSetting.ini")) ? Tool_CurrentDirectory + "Config\\CsvSetting.ini" : Directory.GetParent(Path.GetDirectoryName(Tool_CurrentDirectory)) + "\\Config\\CsvSetting.ini";

        /// <summary>
        /// These three have no parent-folder fallback and are always under the tool folder.
        /// </summary>
        public static readonly String Online_MultiProfileFolder = Tool_CurrentDirectory + "Profile\\StressTestProfile";
        public static readonly String StressTestReport = Tool_CurrentDirectory + "StressTestLog";
        public static readonly String VerifyTestFolder = Tool_CurrentDirectory + "VerifyTestLog";
    }


    /// <summary> Store Enable,Control, and Device Pin become Readly Info from setting ini file. </summary>
    public class Read_BridgeSetting
    {

        INI_Tool m_ini_tool;
        public MultiBridge_VAR m_bridge_var;
        /// <summary>
        /// All values are loaded into m_bridge_var during construction. Later edits to the INI are
        /// not reflected.
        /// </summary>
        public Read_BridgeSetting(INI_Tool ini_tool)
        {
            m_ini_tool = ini_tool;
            m_bridge_var = new MultiBridge_VAR();
            LoadBridgeSettings();
        }

        //讓INI工具物件變成全域性，在這個Class裡面，後面要用就不用再傳入物件
        /// <summary> Use to Bridge_Setting from respectively value and data type. </summary>
        private void LoadBridgeSettings()
        {
            // Every key below is read from this one section.
            String INI_SESSION = "Setting_Bridge";

            // i2c clk
            string strI2CClock = m_ini_tool.IniReadValue(INI_SESSION, "I2C_Clock",
                Bridge_CLK.C400KHz.Desc());
            // The third argument to IniReadValue is the description used when the key is absent.
            // The string is then mapped back to the enum by description, not by member name.
            m_bridge_var.byI2CClock_CM = (byte)strI2CClock.GetValueFromDescription<Bridge_CLK>();

            // spi clk
            string strSPIClock = m_ini_tool.IniReadValue(INI_SESSION, "SPI_Clock",
                Bridge_SPI_CLK.C10MHz.Desc());
            m_bridge_var.bySPIClock_CM = (byte)strSPIClock.GetValueFromDescription<Bridge_SPI_CLK>();

            // bridge interface
            string strInterface = m_ini_tool.IniReadValue(INI_SESSION, "NowInterface",
                enBridgeInterface.I2C.Desc());
            m_bridge_var.byInterface = (byte)strInterface.GetValueFromDescription<enBridgeInterface>();

            // spi phase & polarity
            string str_spi_phapol = m_ini_tool.IniReadValue(INI_SESSION, "SPI_PHAPOL",
                enSPIPhaPol.Mode00.Desc());
            m_bridge_var.bySPIPhaPol = (byte)str_spi_phapol.GetValueFromDescription<enSPIPhaPol>();

            // i2c device pin
            string str_device_pin = m_ini_tool.IniReadValue(INI_SESSION, "I2C_Addr", "41").Trim();
            // Read as hexadecimal: the default "41" gives 0x41 = 65. A value that is not hex
            // throws FormatException, which escapes the constructor and InitBridgeSettings.
            m_bridge_var.iI2CAddress = Convert.ToInt32(str_device_pin, 16);

            // spi header
            str_device_pin = m_ini_tool.IniReadValue(INI_SESSION, "SPI_Header", "AA").Trim();
            // Also hexadecimal: the default "AA" gives 170.
            m_bridge_var.iSPIHeader = Convert.ToInt32(str_device_pin, 16);

            // VDD
            str_device_pin = m_ini_tool.IniReadValue(INI_SESSION, "VDD", "V330");
            // Matched against the enum member names, case-sensitively. An unknown name throws
            // ArgumentException. VDD_CMD holds the member's numeric value, not the digits in its
            // name.
            Bridge_Volt voltVdd = (Bridge_Volt)Enum.Parse(typeof(Bridge_Volt), str_device_pin);
            m_bridge_var.VDD_CMD = (int)voltVdd;

            // VDDIO
            str_device_pin = m_ini_tool.IniReadValue(INI_SESSION, "VDDIO", "V330");
            // Unlike VDD, this keeps only the digits of the name: "V330" gives 330. If parsing
            // fails, TryParse leaves VDDIO_CMD at 0 and no error is raised.
            int.TryParse(str_device_pin.Replace("V", ""), out m_bridge_var.VDDIO_CMD);

            // power on & reset
            m_bridge_var.bBridges_Pwr_Reset = m_ini_tool.IniReadBool(INI_SESSION, "POWERON_RESET", false);

            // i2c gap time
            m_bridge_var.HostDelay = m_ini_tool.IniReadInt(INI_SESSION, "I2C_W_R_GapTime", 1);

            // i2c repeat start
            m_bridge_var.bRepeatStart = m_ini_tool.IniReadBool(INI_SESSION, "I2C_RepeatStart", false);

            // spi gap time
            m_bridge_var.HostSPIDelay = m_ini_tool.IniReadInt(INI_SESSION, "SPI_W_R_GapTime", 50);

            // spi repeat start
            m_bridge_var.bSPIRepeatStart = m_ini_tool.IniReadBool(INI_SESSION, "SPI_RepeatStart", false);

            // i2c clk visible
            m_bridge_var.bI2CClkVisible = m_ini_tool.IniReadBool(INI_SESSION, "I2C_Clock_Visible", false);

            // i2c read length
            m_bridge_var.I2CReadLength = m_ini_tool.IniReadInt(INI_SESSION, "I2C_Read_Length", 64);

            // spi clk visible
            m_bridge_var.bSPIClkVisible = m_ini_tool.IniReadBool(INI_SESSION, "SPI_Clock_Visible", false);

            // spi phase & polarity visible
            m_bridge_var.bSPIPhaPolVisible = m_ini_tool.IniReadBool(INI_SESSION, "SPI_PhaPol_Visible", false);

            // interface visible
            m_bridge_var.bInterfaceSelectVisible = m_ini_tool.IniReadBool(INI_SESSION, "Interface_Select_Visible", false);

            // power on delay time
            m_bridge_var.iPower_On_DelayTime = m_ini_tool.IniReadInt(INI_SESSION, "Power_On_DelayTime", 1000);
            
            // current detect
            m_bridge_var.bCurrentDetectEn = m_ini_tool.IniReadBool(INI_SESSION, "Current_Detect", false);
            // Both default to 200 when absent.
            m_bridge_var.iCurrentDetectTimes = m_ini_tool.IniReadInt(INI_SESSION, "Current_Detect_Times", 200);
            m_bridge_var.iCurrentDetectWait = m_ini_tool.IniReadInt(INI_SESSION, "Current_Detect_Wait", 200);
        }

    }

    /// <summary> constructor all non static Vars in program. </summary>
    public class NotStaticVar
    {

        public MultiCommon_VAR Var_Multi;

        public PaintTool_Var  PaintTool_Var;
        public PanelTest_Var PanelTestTool_Var;
        public Console_Var _Console_VAR;
        public CDCTool_Var _CDCTool_VAR;
        public PlayBar_Var _PlayBar_VAR;
        public MultiBridge_VAR BriSettings_Var;//Main Form Bridge Vars
        public MultiCDCTool_VAR VarCDCTool_Multi;//for CDC
        public MultiPaintTool_VAR VarPaint_Multi;//Var for PaintTool
        public MultiPanelTest_VAR VarPanelTest_Multi;//Var for PanelTest
        public MultiFirmwareTool_VAR VarUpgrade_Multi;
        public MultiThread_VAR VarThread_Multi;
        public MultiSenTest_VAR VarSenTest_Multi;//Var for SensorTest
        public MultiPaintTool_VAR.ReportIndex stuReportIndex;
        public MultiPaintTool_VAR.Pressure stuPressure;//display pressure
        public MultiCModel_VAR VarCModel_Multi;//C_Model Test setting , unconnected to Main_VARs
        public TuningVariable TuningVar;//Parameters Tuning
        public NoiseFrqVariable NoiseFrqVar;//the parameters of Noise Frequence


        public welrovik_tpdev tpdev = new welrovik_tpdev();
        public _IC_STATUS_ FW_Upgrade_DevStatus;
        public ChargeCurveTool_VAR ChargeCurveVar;
        public String strName = "";
        
        public PacketSz iFW_PrePacketSize = PacketSz.PacketSz_1024_;
        public enShortChannel ShortChannelType = enShortChannel._Dual;
        /// <summary>constructor all element in Var class. </summary>
        public NotStaticVar()
        {
            Var_Multi = new MultiCommon_VAR();
            VarThread_Multi = new MultiThread_VAR();
            BriSettings_Var = new MultiBridge_VAR();//Main Form Bridge Vars
            VarCDCTool_Multi = new MultiCDCTool_VAR();
            VarPaint_Multi = new MultiPaintTool_VAR();
            VarPanelTest_Multi = new MultiPanelTest_VAR();
            VarSenTest_Multi = new MultiSenTest_VAR();
            VarUpgrade_Multi = new MultiFirmwareTool_VAR();
            VarCModel_Multi = new MultiCModel_VAR();

            TuningVar = new TuningVariable();
            NoiseFrqVar = new NoiseFrqVariable();

            PaintTool_Var = new PaintTool_Var();
            PanelTestTool_Var = new PanelTest_Var();
            FW_Upgrade_DevStatus = new _IC_STATUS_();
            ChargeCurveVar = new ChargeCurveTool_VAR();

            _Console_VAR = new Console_Var();
            _CDCTool_VAR = new CDCTool_Var();
            _PlayBar_VAR = new PlayBar_Var();

            stuReportIndex = new MultiPaintTool_VAR.ReportIndex();
            stuPressure = new MultiPaintTool_VAR.Pressure();
        }

        //for MP Test Result file
        public class welrovik_tpdev
        {
            /// <summary>
            /// All handles start as IntPtr.Zero until something assigns them.
            /// </summary>
            public IntPtr dev = IntPtr.Zero;
            public IntPtr update = IntPtr.Zero;
            public IntPtr cdc = IntPtr.Zero;
            public IntPtr st = IntPtr.Zero;
            public IntPtr tuning = IntPtr.Zero;
        }


    }

}
