/*
 * Enumerates attached HID devices through SetupAPI and the HID driver, keeps those that pass the
 * vendor-ID filter and expose a 64-byte vendor-defined interface, and reconciles them with the
 * device table held in StaticVar. EnumDevice runs the scan on a BackgroundWorker and, holding a
 * mutex, polls a shared completion flag until the scan ends. The scan fills m_New_USBDevInfo and
 * tags each device with an interface type, a HID-over-I2C flag resolved through ACPI hardware IDs,
 * and a USB port binding. JudgeEnumDeviceResult compares that list with
 * StaticVar.lsMain_USBDevInfo by device path, and SyncMaiDevInfoBuff then applies the matching add
 * or remove update. That update keeps each slot's UI index across replugs by matching port chains,
 * and the mode flags come from the HID_OVER_I2C section of the settings INI, which is read at the
 * start of every enumeration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Threading;

using CommonExt;
using ErrorMessage;
using ThirdPartyTools;
using HID_ErrCodes = ErrorMessage.ErrMsg.HID_ErrCodes;


namespace CyveNex
{
    /// <summary>
    /// Every member is static, so the scan buffer, the completion flag and the worker are shared by
    /// all callers in the process.
    /// </summary>
    public static class Static_HID
    {
        #region Variable Declaration

        /// <summary>
        /// Marks an unassigned UI index in device records; it also equals the -1 that
        /// List.FindIndex returns for not found, so index checks compare against it.
        /// </summary>
        public const int INVALID_VALUE = -1;

        /// <summary>
        /// Upper bound on the interface indexes tried per scan; interfaces at index 128 or above in
        /// the HID set are never examined.
        /// </summary>
        private const int HID_ENUM_COUNT = 128;

        /// <summary>
        /// 紀錄Report的信息
        /// </summary>
        public static Dictionary<CommonExt.REPORT_ID, CommonExt.DEV_FEATURE_DESCRIPT> m_Report_ID;

        /// <summary>
        /// Results of the most recent scan; the worker clears it before filling it, and both
        /// EnumDevice's return count and the sync methods read it.
        /// </summary>
        public static List<CommonExt.USBHID_DATA> m_New_USBDevInfo = new List<CommonExt.USBHID_DATA>();

        /// <summary>
        /// The -1 handle that CreateFile and SetupDiGetClassDevs return on failure.
        /// </summary>
        public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        /// <summary>
        /// Serializes EnumDevice so two callers cannot run workers that clear and fill
        /// m_New_USBDevInfo at the same time; it is acquired and released on the calling thread.
        /// </summary>
        public static Mutex muEnumDevice_2 = new Mutex();

        /// <summary>
        /// Completion flag that the worker's finally block sets and EnumDevice polls; it is reset
        /// to false before each worker starts.
        /// </summary>
        private static bool ReadPortOver = false;

        private static DynamicTool MyTool = new DynamicTool();

        /// <summary>
        /// Replaced with a new worker on every EnumDevice call, so DoWork handlers are never
        /// stacked on one instance.
        /// </summary>
        private static BackgroundWorker ThreadGetDevPort = new BackgroundWorker();

        #endregion Variable Declaration


        #region Definition for HID Device

        /// <summary>
        /// Frees a device information set returned by SetupDiGetClassDevs; both scan paths call it
        /// once they are done with the set.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern Int32 SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern Int32 CloseHandle(IntPtr hFile);

        /// <summary>
        /// The path is marshaled as an ANSI string; the scan opens each interface path with this
        /// call and closes the handle before moving to the next index.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr CreateFile(
            [MarshalAs(UnmanagedType.LPStr)] string strName,
            enFILE nAccess,
            enFILE nShareMode,
            IntPtr lpSecurity,
            enFILE nCreationFlags,
            enFILE nAttributes,
            IntPtr lpTemplate
        );

        [DllImport("kernel32.dll")]
        public static extern UInt32 GetLastError();

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool GetOverlappedResult(IntPtr hFile, ref OVERLAPPED lpOverlapped, out Int32 lpNumberOfBytesTransferred, bool bWait);

        [DllImport("HID.dll", SetLastError = true)]
        public static extern bool HidD_FlushQueue(IntPtr HidDeviceObject);

        /// <summary>
        /// Releases the buffer obtained from HidD_GetPreparsedData; GetDeviceCapabilities pairs the
        /// two calls.
        /// </summary>
        [DllImport("HID.dll", CharSet = CharSet.Auto)]
        public static extern bool HidD_FreePreparsedData(ref IntPtr PreparsedData);

        [DllImport("HID.dll", CharSet = CharSet.Auto)]
        public static extern bool HidD_GetAttributes(
            IntPtr HidDeviceObject,
            out HIDD_ATTRIBUTES Attributes
        );

        [DllImport("HID.dll", SetLastError = true)]
        public static extern bool HidD_GetFeature(
            IntPtr HidDeviceObject,
            [Out] byte[] ReportBuffer,
            Int32 ReportBufferLength
        );

        [DllImport("HID.dll", CharSet = CharSet.Auto)]
        public static extern void HidD_GetHidGuid(ref Guid HID_GUID);

        [DllImport("HID.dll", CharSet = CharSet.Auto)]
        public static extern void HidD_GetPreparsedData(
            IntPtr HidDeviceObject,
            ref IntPtr PreparsedData
        );

        [DllImport("HID.dll", SetLastError = true)]
        public static extern bool HidD_GetProductString(IntPtr hFile, byte[] lpBuffer, Int32 bufferLength);

        [DllImport("HID.dll", SetLastError = true)]
        public static extern bool HidD_SetFeature(
            IntPtr HidDeviceObject,
            byte[] ReportBuffer,
            Int32 ReportBufferLength
        );

        [DllImport("HID.dll", SetLastError = true)]
        public static extern bool HidD_SetOutputReport(
            IntPtr HidDeviceObject,
            byte[] ReportBuffer,
            Int32 ReportBufferLength
        );

        /// <summary>
        /// Fills HidCaps from preparsed data; the report lengths and usage fields it returns decide
        /// whether the scan keeps a device.
        /// </summary>
        [DllImport("HID.dll", CharSet = CharSet.Auto)]
        public static extern Int32 HidP_GetCaps(
            IntPtr PreparsedData,
            out HidCaps Capabilities
        );

        /// <summary>
        /// Raw-pointer overload, so the detail call can pass IntPtr.Zero to learn the required
        /// size; the next overload fills a DeviceInterfaceDetailData structure directly.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool SetupDiGetDeviceInterfaceDetail(
            IntPtr lpDeviceInfoSet,
            ref DeviceInterfaceData oInterfaceData,
            IntPtr lpDeviceInterfaceDetailData,
            UInt32 nDeviceInterfaceDetailDataSize,
            ref UInt32 nRequiredSize,
            IntPtr lpDeviceInfoData
        );

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool SetupDiGetDeviceInterfaceDetail(
            IntPtr lpDeviceInfoSet,
            ref DeviceInterfaceData oInterfaceData,
            ref DeviceInterfaceDetailData oDetailData,
            UInt32 nDeviceInterfaceDetailDataSize,
            ref UInt32 nRequiredSize,
            IntPtr lpDeviceInfoData
        );

        [DllImport("Kernel32.dll", SetLastError = false)]
        public static extern bool ReadFile(
            IntPtr HidDeviceObject,
            [Out] byte[] buffer,
            Int32 numberOfBytesToRead,
            out Int32 numberOfBytesRead,
            ref OVERLAPPED flag
        );

        /// <summary>
        /// Second binding to the same ReadFile entry point under another name, with an identical
        /// signature.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "ReadFile", SetLastError = false)]
        public static extern bool thReadFile(
            IntPtr HidDeviceObject,
            [Out] byte[] buffer,
            Int32 numberOfBytesToRead,
            out Int32 numberOfBytesRead,
            ref OVERLAPPED flag
        );

        [DllImport("kernel32.dll", SetLastError = false)]
        public static extern bool WriteFile(
            IntPtr HidDeviceObject,
            byte[] lpBuffer,
            Int32 nNumberOfBytesToWrite,
            out Int32 lpNumberOfBytesWritten,
            IntPtr lpOverlapped
        );

        //--------------------------------------------------------------------------
        [DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern bool CancelIoEx(IntPtr hFile, IntPtr lpOverlapped);

        #endregion Definition for HID Device


        #region Function of DevicePort

        /// <summary>
        /// 逐一確認裝置狀態，比對當前裝置與上次裝置路徑是否相同，區分出當前狀態.
        /// </summary>
        public static DevEnumResult JudgeEnumDeviceResult()
        {
            // Paths of table slots that hold a device; placeholder slots left by the remove
            // updates have empty paths and are excluded, so they never count as present.
            List<string> lsMainBuffDevPath =

                new List<string>(from x in StaticVar.lsMain_USBDevInfo
                                 where (!string.IsNullOrEmpty(x.strDevPath))
                                 select x.strDevPath);

            List<string> lsTempBuffDevPath =

                new List<string>(from x in m_New_USBDevInfo
                                 select (x.strDevPath));

            DevEnumResult tmpResult = DevEnumResult.DefaultValue;

            // Decision order: a longer new list means Add, otherwise any old path missing from the
            // new list means Remove, otherwise BothAddRemove. Example: old {A,B} and new {A,B,C}
            // give Add; old {A,B} and new {A,C} have equal counts but B is missing, so Remove; old
            // {A} and new {A} give BothAddRemove. Because count is tested first, a scan that gains
            // one device and loses another still returns Add.
            if (lsTempBuffDevPath.Count > lsMainBuffDevPath.Count)
            {
                tmpResult = DevEnumResult.Add;
            }
            else if ((from x in lsMainBuffDevPath.Except(lsTempBuffDevPath) select x).Count() > 0)
            {
                tmpResult = DevEnumResult.Remove;
            }
            else
            {
                tmpResult = DevEnumResult.BothAddRemove;
            }

            return tmpResult;
        }

        /// <summary>
        /// Writes the properties of every monitor PnP entity to the console.
        /// </summary>
        public static void GetScreenInfoFunc_2()
        {
            #region NEW TEST
            // WMI query listing PnP entities whose service is the monitor driver; every property
            // of every match is printed.
            string query = "SELECT * FROM Win32_PnPEntity WHERE Service = 'monitor'";
            ManagementObjectSearcher searcher2 = new ManagementObjectSearcher(query);

            foreach (System.Management.ManagementObject envVar in searcher2.Get())
            {
                foreach (System.Management.PropertyData Item in envVar.Properties)
                {
                    // String-array properties are not expanded, and a fixed marker line is printed
                    // in place of their values; a null value prints as the name with empty text.
                    bool bStatus = Item.Value != null && Item.Value.GetType().Equals(typeof(string[]));
                    if (bStatus)
                    {
                        Console.WriteLine("pause");
                    }
                    else
                    {
                        Console.WriteLine(Item.Name + ": " + Item.Value);
                    }
                }
            }


            #endregion
        }

        /// <summary>
        /// 搜尋硬體裝置路徑.
        /// 
        /// Enumerate device function to check the USB devices connected to the machine. 
        /// It will check if the device is what we look for, and get its index. 
        /// Notice the rule of HID, the Report of device must be 64 byte, 
        /// so if you find some non-64 byte devices such as mouse, keyboard or any HID devices, 
        /// just neglect it.
        /// </summary>
        public static int EnumDevice(int iDelay)
        {
            #region ReadFromINI
            // Default set before the read, so a missing file or a failing read leaves the flag at
            // "False"; exceptions are only logged.
            StaticVar.Manual_Assignment_HidOverI2c = bool.FalseString;
            try
            {
                INI_Tool IniTool = new INI_Tool(ITS_Directory.Setting_INI);
                string szTemp = IniTool.IniReadValue("HID_OVER_I2C", "Manual_Assignment", bool.FalseString);
                // All spaces are stripped and the value is later compared case-sensitively: "True"
                // forces HID-over-I2C, "False" enables port-chain matching in AddDev, and any
                // other text is compared with a device's full hardware ID in Find_HidOverI2C_Dev.
                StaticVar.Manual_Assignment_HidOverI2c = szTemp.Trim().Replace(" ", "");
            }
            catch (Exception ex)
            {
                CommonFlowLog.tp_dbg("HID-DLL", ex.Message);
            }
            #endregion ReadFromINI

            // Held until the worker reports completion, so concurrent callers wait here and each
            // one sees a complete scan.
            muEnumDevice_2.WaitOne();

            if (iDelay > 0)
            {
                // Optional settle delay, taken while the mutex is held.
                MyTool.Delay_ms(iDelay);
            }

            // Must be cleared before the worker starts; otherwise the poll below could see the
            // previous run's true and return before this scan has run.
            ReadPortOver = false;

            ThreadGetDevPort = new BackgroundWorker();
            ThreadGetDevPort.DoWork += new DoWorkEventHandler(ThreadGetDevPort_DoWork);
            ThreadGetDevPort.RunWorkerAsync();

            // The calling thread blocks in 1 ms sleeps until the worker's finally block sets the
            // flag, which happens whether the scan completes or throws.
            while (ReadPortOver != true)
            {
                Thread.Sleep(1);
            }

            muEnumDevice_2.ReleaseMutex();

            // Number of devices that passed every filter in this scan; it can differ from
            // StaticVar.lsMain_USBDevInfo until a sync method runs.
            return m_New_USBDevInfo.Count;
        }

        /// <summary>
        /// Worker body: runs the USB port search, then walks the HID interfaces and builds
        /// m_New_USBDevInfo; the try/finally is there to signal EnumDevice.
        /// </summary>
        private static void ThreadGetDevPort_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
            #region USB Port

            /// <summary>
            /// 取出裝置的信息並填充至陣列.
            /// </summary>
            List<DevLocationInfo> lsDevLocInfo = USB_Port.FindDevLocationInfo();

            // The port search runs before the interface loop, which reads
            // USB_Port.m_DeviceBinding_List when it binds non-I2C devices to ports.
            USB_Port.SearchDevicePort(lsDevLocInfo, StaticVar.m_VID_Filter.ToArray(), StaticVar.AssignedPortInfo);
            #endregion USB Port

            IntPtr hidHandle = INVALID_HANDLE_VALUE;

            HIDD_ATTRIBUTES Attributes = new HIDD_ATTRIBUTES();

            HidCaps Capabilities = new HidCaps();

            // Both the suspicious-path list and the result list are emptied first, so no entries
            // from earlier scans survive.
            StaticVar.lsTouchDevInfo.Clear();

            m_New_USBDevInfo.Clear();

            Guid HidGuid = new Guid();
            HidD_GetHidGuid(ref HidGuid);

            // The set holds only devices that are present and expose the HID interface class GUID
            // obtained above.
            IntPtr hInfoSet = DefineFunc.SetupDiGetClassDevs(
                    ref HidGuid,
                    0,
                    IntPtr.Zero,
                    DIGCF.DIGCF_PRESENT |
                        DIGCF.DIGCF_DEVICEINTERFACE
            );

            if (hInfoSet == INVALID_HANDLE_VALUE)
            {
                // Thrown inside the try, so the finally still releases EnumDevice; the exception
                // stays with the BackgroundWorker, and EnumDevice returns zero because the list
                // was just cleared.
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            /// <summary>
            /// 2014/05/07,2014/05/09 過濾疑似非觸控設備！
            /// 閃退或當機之macbook pro2015機種，
            /// 有時會搜尋到BT mouse 阿！mouse 阿！
            /// </summary>
            for (int nIdx = 0; nIdx < HID_ENUM_COUNT; nIdx++)
            {
                // A fresh structure with Size set is created for each index, as
                // SetupDiEnumDeviceInterfaces requires. An index past the last interface makes the
                // call fail and that index is skipped, yet the loop still runs through all 128
                // indexes.
                DeviceInterfaceData Data = new DeviceInterfaceData();

                Data.Size = Marshal.SizeOf(Data);

                if (DefineFunc.SetupDiEnumDeviceInterfaces(
                        hInfoSet,
                        0,
                        ref HidGuid,
                        (UInt32)nIdx,
                        ref Data
                    ))
                {
                    // Every later filter and key is derived from this path string.
                    string strDevicePath = DeviceInfoClass.GetDevicePath(
                                    hInfoSet,
                                    ref Data
                    );

                    #region NEW: 2017021-15 用來處理  IK7540s 這顆被操到居然會進入 RAW Device Mode 的實體.
                    // ========================================================================================
                    // [suspect not touch device]
                    // ========================================================================================
                    // [2014/05/07, 2014/05/09 filter the suspect non-touch devices]
                    // Some PCs will have some true devices driver such as Mouses (Mac model) and Vmware virtual mouse whose ID will be 046E...etc
                    // The true PC-touch device data will put to 'm_USBDevInfo'.
                    // ========================================================================================
                    hidHandle = CreateFile(
                        strDevicePath,
                        (enFILE.GENERIC_READ | enFILE.FILE_FLAG_OVERLAPPED),
                        enFILE.OPEN_EXISTING,
                        IntPtr.Zero,
                        enFILE.OPEN_EXISTING,
                        (enFILE.FILE_ATTRIBUTE_NORMAL | enFILE.FILE_FLAG_OVERLAPPED),
                        IntPtr.Zero
                    );

                    // On an open failure, the path is recorded once in StaticVar.lsTouchDevInfo if
                    // it contains a filtered vendor ID as four lowercase hex digits (VID 0x222A
                    // gives "222a"), and then the device is skipped.
                    if (hidHandle == INVALID_HANDLE_VALUE)
                    {
                        #region IK7540s 被操到居然會進入 RAW Device Mode.
                        // ------------------------------------------------------------------------------------
                        // Instead of dealing with [error 5 : "Access Denied"], store the suspicious touch devices.
                        // ------------------------------------------------------------------------------------
                        bool check_rawDevMode = StaticVar.m_VID_Filter.Any(
                            keyword => strDevicePath.Contains(keyword.ToString("X4").ToLower()));

                        if (check_rawDevMode)
                        {
                            if (!StaticVar.lsTouchDevInfo.Contains(strDevicePath))
                            {
                                StaticVar.lsTouchDevInfo.Add(strDevicePath);
                            }
                        }
                        #endregion IK7540s 被操到居然會進入 RAW Device Mode.

                        CloseHandle(hidHandle);
                        continue; ///< if is not touch device.
                    }
                    #endregion NEW: 2017021-15 用來處理  IK7540s 這顆被操到居然會進入 RAW Device Mode 的實體.

                    // Devices whose attributes cannot be read are dropped.
                    if (!HidD_GetAttributes(hidHandle, out Attributes))
                    {
                        CloseHandle(hidHandle);
                        continue; ///< if is not touch device.
                    }

                    #region this code is for Showing
                    CommonFlowLog.tp_msg(
                            null,
                            string.Format("[DevicePath] {0}\n", strDevicePath)
                    );

                    CommonFlowLog.tp_msg(
                            null,
                            string.Format("VID = {0:X4}\n", Attributes.VendorID)
                    );

                    CommonFlowLog.tp_msg(
                            null,
                            string.Format("PID = {0:X4}\n", Attributes.ProductID)
                    );

                    CommonFlowLog.tp_msg(
                            null,
                            string.Format("REV = {0:X4}\n", Attributes.VersionNumber)
                    );
                    #endregion this code is for Showing

                    // Keeps only vendor IDs present in StaticVar.m_VID_Filter; FirstOrDefault
                    // yields 0 when nothing matches, and that is what this test detects.
                    if (StaticVar.m_VID_Filter.FirstOrDefault(x => x.Equals(Attributes.VendorID)) == 0)
                    {
                        CloseHandle(hidHandle);
                        continue;
                    }

                    // Capabilities are read through the open handle, so it must still be valid
                    // here.
                    GetDeviceCapabilities(hidHandle, ref Capabilities);

                    // A device is kept only if its input and output reports are both 64 bytes and
                    // it has usage 0x0001 on page 0xFF00, the start of the HID vendor-defined
                    // range; mice and keyboards with other pages or report sizes are dropped.
                    bool isTouchDevice = Capabilities.OutputReportByteLength == 64;
                    isTouchDevice &= Capabilities.InputReportByteLength == 64;
                    isTouchDevice &= Capabilities.Usage == 0x0001;
                    isTouchDevice &= Capabilities.UsagePage == 0xFF00;
                    if (!isTouchDevice)
                    {
                        CloseHandle(hidHandle);
                        continue;
                    }

                    /// <summary>
                    /// 暫存產品名稱
                    /// </summary>
                    StringBuilder sProductName = new StringBuilder("");
                    sProductName.Capacity = 1000;

                    USBHID_DATA tmpData = new USBHID_DATA();
                    // The UI index starts invalid; AddDev or HID_SwitchMode_Add assigns the real
                    // index when the record enters the main table.
                    tmpData.UI_Idx = INVALID_VALUE;
                    tmpData.strDevPath = strDevicePath;              ///< 裝置路徑
                    tmpData.usVID = Attributes.VendorID; ///< 廠商 ID
                    tmpData.usPID = Attributes.ProductID;             ///< 產品 ID
                    // Each device gets its own copy of the report table, so edits to one device's
                    // Dev_Item_Tag do not reach m_Report_ID; m_Report_ID must be set before a scan
                    // because the copy constructor rejects null.
                    tmpData.Dev_Item_Tag = new Dictionary<REPORT_ID, DEV_FEATURE_DESCRIPT>(m_Report_ID);
                    tmpData.bIsHID_Over_I2C = false;
                    #region 寫入產品姓名(Modify:2017/11/17)
                    //產品PID
                    switch (Attributes.ProductID)
                    {
                        // PID 0x0003 is typed as a bridge and is never checked for HID-over-I2C.
                        case 0x0003:
                            {
                                tmpData.stuDeviceType = DEV_INTERFACE_TYPE.HID_BRIDGE;
                                break;
                            }
                        // PID 0x0006 is typed HID_USB and counts as HID-over-I2C when the path
                        // contains ILTK0001 or the ACPI lookup finds a match.
                        case 0x0006:
                            {
                                tmpData.stuDeviceType = DEV_INTERFACE_TYPE.HID_USB;
                                tmpData.bIsHID_Over_I2C = (strDevicePath.ToUpper().Contains("ILTK0001") || Win10_Judge_HIDoverI2C_Dev (strDevicePath));
                                break;
                            }
                        default:
                            {
                                // Any PID whose high byte is 0xFF is HID_USB (0xFF12 & 0xFF00 =
                                // 0xFF00), and others such as 0x0101 are NON_HID; both kinds go
                                // through the same I2C test.
                                if ((Attributes.ProductID & 0xFF00) == 0xFF00)
                                {
                                    tmpData.stuDeviceType = DEV_INTERFACE_TYPE.HID_USB;
                                }
                                else
                                {
                                    tmpData.stuDeviceType = DEV_INTERFACE_TYPE.NON_HID;
                                }
                                tmpData.bIsHID_Over_I2C = (strDevicePath.ToUpper().Contains("ILTK0001") || Win10_Judge_HIDoverI2C_Dev (strDevicePath));
                                break;
                            }
                    }
                    #endregion

                    tmpData.NowDevStatus = DevStatus.Add;


                    // An INI value of exactly "True" overrides detection and marks every kept
                    // device as HID-over-I2C, which also skips the port binding below.
                    if (StaticVar.Manual_Assignment_HidOverI2c == bool.TrueString)
                    {
                        tmpData.bIsHID_Over_I2C = true;
                    }

                    if (tmpData.bIsHID_Over_I2C == false)
                    {
                        // Get Device Port.
                        string[] pathSpilt = strDevicePath.Split('#');
                        // The second-to-last '#' segment is the instance part; for the sample
                        // paths it becomes "7&1F9D97E9&0&0005" after upper-casing. Contains is
                        // case-sensitive, so binding paths must hold it in upper case to match.
                        string KeyWord = pathSpilt[pathSpilt.Length - 2].ToUpper();
                        //\\?\hid#vid_222a&pid_0006&mi_00&col06#7&1f9d97e9&0&0005#{4d1e55b2-f16f-11cf-88cb-001111000030}
                        //\\?\hid#vid_222a&pid_0006&col06#7&1f9d97e9&0&0005#{4d1e55b2-f16f-11cf-88cb-001111000030}
                        foreach (Device_Port_Binding Item in USB_Port.m_DeviceBinding_List)
                        {
                            // There is no break, so when several bindings contain the key, the
                            // last one in the list wins.
                            if (Item.lsDevice_Path.FindAll(x => x.Contains(KeyWord)).Count > 0)
                            {
                                tmpData.Port_Info = new Device_Port_Binding(Item.Port_Chain,Item.Port_ID, Item.Device_ID, Item.lsDevice_Path);
                            }
                        }
                        // Non-I2C devices without a bound port chain are dropped, since the sync
                        // methods key table slots by Port_Chain.
                        if (string.IsNullOrEmpty(tmpData.Port_Info.Port_Chain))
                        {
                            CloseHandle(hidHandle);
                            continue;
                        }
                    }

                    // The record keeps only the path; the handle is closed here, as it is on each
                    // skip above.
                    m_New_USBDevInfo.Add(tmpData);
                    CloseHandle(hidHandle);
                }
            }

            /// <summary>
            ///
            /// Dispose of the device information set and free the memory allocated to it
            /// in a call to the SetupDiGetClassDevs function.
            ///
            /// Input
            ///   hInfoSet
            ///     The handle of the device information set to delete.
            ///
            /// Return Value
            ///   Returns TRUE if the device information set is deleted, else FALSE.
            /// </summary>
            SetupDiDestroyDeviceInfoList(hInfoSet);

            }
            finally
            {
                // Set in finally so that EnumDevice stops waiting even after an exception.
                ReadPortOver = true;
            }
        }

        #endregion Function of DevicePort
        #region Function of Get HID OVER I2C Device Info

        /// <summary>
        /// 找 HID Over I2C 設備是否有相同路徑, 若有相同路徑則執行設備操作.
        /// </summary>
        public static HID_ErrCodes Find_HidOverI2C_Dev(int DeviceIndex, string dev_path_str)
        {
            //Get ACPI
            uint NumOfClasses = 0;
            // SetupDiClassGuidsFromName is first called with a zero-size buffer to learn how many
            // GUIDs the class name maps to. If that call fails because the buffer is too small,
            // the array is resized to the reported count and the call is retried.
            Guid[] guids = new Guid[1];

            string acpiClassName = "HIDClass";

            bool bRes = DefineFunc.SetupDiClassGuidsFromName(acpiClassName, ref guids[0], NumOfClasses, out NumOfClasses);

            // Zero GUIDs is reported as the class-name error, not as the end-of-list code that
            // stops Win10_Judge_HIDoverI2C_Dev.
            if (NumOfClasses == 0)
                return (HID_ErrCodes)SetupDiApiErrCode.SetupDiClassGuidsFromName_Err;
            else if (!bRes)
            {
                guids = new Guid[NumOfClasses];

                bRes = DefineFunc.SetupDiClassGuidsFromName(acpiClassName, ref guids[0], NumOfClasses, out NumOfClasses);
                if (!bRes || NumOfClasses == 0)
                {
                    return (HID_ErrCodes)SetupDiApiErrCode.SetupDiClassGuidsFromName_Err;
                }
            }


            // Only the first HIDClass GUID is used, and without DIGCF_DEVICEINTERFACE, so the set
            // is enumerated by device rather than by interface.
            IntPtr deviceInfoSet = DefineFunc.SetupDiGetClassDevs (ref guids [0], 0, IntPtr.Zero, DIGCF.DIGCF_PRESENT);
            if (deviceInfoSet == INVALID_HANDLE_VALUE)
                return (HID_ErrCodes)SetupDiApiErrCode.SetupDiGetClassDevs_Err;

            // Every return made after the set is created passes through the finally, which
            // destroys the set.
            try
            {
                SP_DEVINFO_DATA_2 dinfo = new SP_DEVINFO_DATA_2();
                // cbSize must equal the native SP_DEVINFO_DATA size. In a 32-bit process that is
                // 4+16+4+4 = 28 bytes; in a 64-bit process it is 4+16+4 padded to 24, plus an
                // 8-byte pointer-sized field, for 32.
                dinfo.cbSize = (IntPtr.Size == 8) ? 32 : 28;
                dinfo.DevInst = 0;
                dinfo.ClassGuid = Guid.Empty;
                dinfo.Reserved = 0;

                // Failure here means DeviceIndex is past the last device, and the caller treats
                // this specific code as the end of its search.
                bRes = DefineFunc.SetupDiEnumDeviceInfo (deviceInfoSet, DeviceIndex, dinfo);
                if (!bRes)
                {
                    return (HID_ErrCodes)SetupDiApiErrCode.SetupDiEnumDeviceInfo_Err;
                }

                StringBuilder sDevInstID = new StringBuilder("");
                sDevInstID.Capacity = 1000;
                // Compatible IDs are read as ANSI into a 1000-character buffer; if this read
                // fails, the method falls through to default(HID_ErrCodes).
                if (DefineFunc.SetupDiGetDeviceRegistryPropertyA(deviceInfoSet, dinfo, (uint)DefineFunc.SetupDiGetDeviceRegistryProperty.SPDRP_COMPATIBLEIDS, 0, sDevInstID, 1000, IntPtr.Zero))
                {

                    // Debug logging runs whenever the setting is anything other than "False".
                    if (StaticVar.Manual_Assignment_HidOverI2c != bool.FalseString)
                    { CommonFlowLog.tp_dbg("[HID over I2C]", string.Format("CID = {0}\n", sDevInstID.ToString())); }

                    //What are you looking for? - "*PNP0C50*"
                    if (!sDevInstID.ToString().Contains(DefineFunc.CompatibleID.PNP0C50.ToString() ) && !sDevInstID.ToString().Contains("ACPI"))
                    {
                        // A device is rejected when its compatible ID contains neither PNP0C50,
                        // the ACPI compatible ID for HID over I2C, nor ACPI.
                        return (HID_ErrCodes)SetupDiApiErrCode.SetupDiGetDeviceRegistryPropertyA_Err;
                    }

                    //Get [VEN_]  [DEV_]
                    StringBuilder sHardwareID = new StringBuilder("");
                    sHardwareID.Capacity = 1000;
                    if (StaticVar.Manual_Assignment_HidOverI2c != bool.FalseString)
                    { CommonFlowLog.tp_dbg("[HID over I2C]", string.Format("HWID = {0}\n", sHardwareID.ToString())); }

                    if (DefineFunc.SetupDiGetDeviceRegistryPropertyA(deviceInfoSet, dinfo, (uint)DefineFunc.SetupDiGetDeviceRegistryProperty.SPDRP_HARDWAREID, 0, sHardwareID, 1000, IntPtr.Zero))
                    {
                        Match Match1;
                        string HardwareID1st; //HWID_1st

                        // The vendor part lies between "ACPI\VEN_" and "&DEV_"; a hardware ID of
                        // "ACPI\VEN_ABCD&DEV_1234" gives "ABCD", and with no match the group is
                        // empty and the method fails.
                        Match1 = Regex.Match(sHardwareID.ToString(), @"(?<=ACPI\\VEN_)(\w*)(?=&DEV_)");
                        HardwareID1st = Match1.Groups[0].ToString();
                        if (StaticVar.Manual_Assignment_HidOverI2c != bool.FalseString)
                        { CommonFlowLog.tp_dbg("[HID over I2C]", string.Format("HWID_1st = {0}\n", HardwareID1st)); }

                        if (HardwareID1st == "")
                        {
                            return (HID_ErrCodes)SetupDiApiErrCode.SetupDiGetDeviceRegistryPropertyA_Err;
                        }

                        Match Match2; ///< HWID_2nd,
                        string HardwareID2nd;
                        // The device part is the run of word characters after the first "DEV_"; in
                        // the same example it is "1234".
                        Match2 = Regex.Match(sHardwareID.ToString(), @"(?<=DEV_)(\w*)");
                        HardwareID2nd = Match2.Groups[0].ToString();
                        if (StaticVar.Manual_Assignment_HidOverI2c != bool.FalseString)
                        { CommonFlowLog.tp_dbg("[HID over I2C]", string.Format("HWID_2nd = {0}\n", HardwareID2nd)); }

                        if (HardwareID2nd == "")
                        {
                            return (HID_ErrCodes)SetupDiApiErrCode.SetupDiGetDeviceRegistryPropertyA_Err;
                        }

                        // Both parts are lowercased and joined, giving "abcd1234" in the example,
                        // and then compared exactly and case-sensitively with the token cut from
                        // the HID device path.
                        string tmpPath = string.Format("{0}{1}", HardwareID1st.ToLower(), HardwareID2nd.ToLower());

                        if (StaticVar.Manual_Assignment_HidOverI2c != bool.FalseString)
                        { CommonFlowLog.tp_dbg("[HID over I2C]", string.Format("HWID_1st+2nd = {0} path_str = {1}\n", tmpPath, dev_path_str)); }

                        if (tmpPath == dev_path_str)
                        {
                            return (HID_ErrCodes)DevState.ATTATCH_SUCCESSS;
                        }
                        else
                        {
                            // Fallback match: when the INI setting holds a device's full hardware
                            // ID string, that device counts as attached even if the derived token
                            // differs.
                            if (StaticVar.Manual_Assignment_HidOverI2c == sHardwareID.ToString())
                            {
                                return (HID_ErrCodes)DevState.ATTATCH_SUCCESSS;
                            }
                            else
                            {
                                return (HID_ErrCodes)SetupDiApiErrCode.SetupDiGetDeviceRegistryPropertyA_Err;
                            }
                        }
                    }
                }

                // Reached only when one of the two registry reads fails.
                return default(HID_ErrCodes);
            }
            finally
            {
                SetupDiDestroyDeviceInfoList(deviceInfoSet);
            }
        }

        /// <summary>
        /// 以 ACPI 方式判別是否為 HID Over I2C 設備
        /// </summary>
        public static bool Win10_Judge_HIDoverI2C_Dev(string strDevicePath)
        {
            string strPath_Part = strDevicePath;

            if (StaticVar.Manual_Assignment_HidOverI2c != bool.FalseString)
            { CommonFlowLog.tp_dbg("[HID over I2C]", string.Format("DevicePath={0}\n", strDevicePath)); }

            // Takes the token after "\hid#" up to the first '&'; for "\\?\hid#abcd1234&col01#..."
            // it yields "abcd1234", the same form Find_HidOverI2C_Dev builds from VEN_ and DEV_.
            Match matched = Regex.Match(strDevicePath, @"(?<=\\?\\hid#)(\w*)(?=&)");

            strPath_Part = matched.Groups[0].ToString();

            // Fallbacks for paths without a '&' right after the token: first the token up to '#',
            // then the eight characters after a '#' that follows a word character. For example,
            // "x#abcd1234&col01#y" gives "abcd1234", and at least nine characters from that '#'
            // are required.
            if (strPath_Part == "")  ///< 省略 '&' ??!
            {
                matched = Regex.Match(strDevicePath, @"(?<=\\?\\hid#)(\w*)(?=#)");
                strPath_Part = matched.Groups[0].ToString();

                if (strPath_Part == "")
                {
                    matched = Regex.Match(strDevicePath, @"\b#\S*#\b");
                    strPath_Part = matched.Groups[0].ToString().Trim();
                    strPath_Part = (strPath_Part.Length >= 9) ? strPath_Part.Substring(1, 8) : "";
                }

                // With no token at all, the path is treated as not being a HID-over-I2C device.
                if (strPath_Part == "")
                {
                    return false;
                }
            }

            int hudDevIdx = 0;
            // Walks HIDClass devices by index from 0: a match returns true, the end-of-list code
            // stops with false, and any other error moves on to the next index. Each call rebuilds
            // the class device set, so the cost grows with the number of devices.
            do
            {
                HID_ErrCodes hidEC = Find_HidOverI2C_Dev(hudDevIdx, strPath_Part);

                hudDevIdx++;

                if (hidEC == (HID_ErrCodes)SetupDiApiErrCode.SetupDiEnumDeviceInfo_Err)
                {
                    break;
                }

                if (hidEC == (HID_ErrCodes)DevState.ATTATCH_SUCCESSS)
                {
                    return true;
                }
            }
            while (1 == 1);

            return false;
        }

        #endregion Function of Get HID OVER I2C Device Info
        #region Function of Get Device Capabilities

        public static void GetDeviceCapabilities(
            IntPtr DeviceHandle,
            ref HidCaps Capabilities
        )
        {
            /// <summary>
            /// fill capabilities structure with info about device
            /// </summary>
            IntPtr HidPreparseData = IntPtr.Zero;
            // The HID driver allocates preparsed data for the open handle, HidP_GetCaps reads it
            // into the ref parameter, and it is freed right after.
            HidD_GetPreparsedData(
                    DeviceHandle,
                    ref HidPreparseData
            );
            HidP_GetCaps(
                    HidPreparseData,
                    out Capabilities
            );
            HidD_FreePreparsedData(ref HidPreparseData);
        }

        #endregion Function of Get Device Capabilities
        #region Update Local Info

        /// <summary>
        /// Add 模式下，更新 lsMain_USBDevinfo 資訊。
        /// </summary>
        private static bool HID_SwitchMode_Add()
        {
            bool bResult = false;
            // The reference slot is the first table entry marked RemoveAfterAddMode; every new
            // device is compared with its port chain and inherits its UI index. If no slot is
            // marked, the loop below changes nothing.
            USBHID_DATA AddDevObj = StaticVar.lsMain_USBDevInfo.FirstOrDefault(x => x.NowDevStatus == DevStatus.RemoveAfterAddMode);
            foreach (USBHID_DATA _NewDetectedItem in m_New_USBDevInfo)
            {
                USBHID_DATA NewDetectedDev = _NewDetectedItem;
                for (int MainItemCounter = 0; MainItemCounter < StaticVar.lsMain_USBDevInfo.Length; MainItemCounter++)
                {
                    if (StaticVar.lsMain_USBDevInfo[MainItemCounter].NowDevStatus == DevStatus.RemoveAfterAddMode)
                    {
                        // The comparison uses the reference slot's chain, not the current slot's.
                        // On a match the new record is copied in and the reference UI index is
                        // restored, so the device keeps its on-screen position.
                        if (NewDetectedDev.Port_Info.Port_Chain == AddDevObj.Port_Info.Port_Chain)
                        {
                            StaticVar.lsMain_USBDevInfo[MainItemCounter] = NewDetectedDev;
                            StaticVar.lsMain_USBDevInfo[MainItemCounter].UI_Idx = AddDevObj.UI_Idx;
                            bResult = true;
                            // Only the inner scan stops; later new devices can still fill other
                            // marked slots.
                            break;
                        }
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// Remove 模式下，更新 lsMain_USBDevinfo 資訊。
        /// </summary>
        private static bool HID_SwitchMode_Remove()
        {
            List<USBHID_DATA> lsBuffDevInfo = new List<USBHID_DATA>();
            // Snapshot of the marked slots, taken before the table is edited.
            lsBuffDevInfo = (from x in StaticVar.lsMain_USBDevInfo where x.NowDevStatus == DevStatus.RemoveAfterAddMode select (x)).ToList();

            bool bResult = false;
            foreach (var Item in lsBuffDevInfo)
            {
                var matchKey_stuPath = Item;
                // Finds the first slot with the same port chain; FindIndex's -1 for not found
                // equals INVALID_VALUE.
                int MainKeyIndex = StaticVar.lsMain_USBDevInfo.ToList().FindIndex(x => x.Port_Info.Port_Chain == matchKey_stuPath.Port_Info.Port_Chain);

                if (MainKeyIndex != INVALID_VALUE)
                {
                    // The placeholder keeps status, port chain, UI index, I2C flag and VID, but
                    // clears path, report tags and type. The empty path hides it from
                    // JudgeEnumDeviceResult, and the null Dev_Item_Tag lets AddDev refill the slot
                    // when the same port reappears.
                    var BuffVar = new USBHID_DATA();
                    BuffVar.NowDevStatus = Item.NowDevStatus;
                    BuffVar.Port_Info.Port_Chain = Item.Port_Info.Port_Chain;
                    BuffVar.UI_Idx = Item.UI_Idx;
                    BuffVar.bIsHID_Over_I2C = Item.bIsHID_Over_I2C;
                    BuffVar.usVID = Item.usVID;
                    BuffVar.strDevPath = string.Empty;
                    BuffVar.Dev_Item_Tag = null;
                    BuffVar.stuDeviceType = DEV_INTERFACE_TYPE.Default;

                    StaticVar.lsMain_USBDevInfo[MainKeyIndex] = BuffVar;
                    bResult = true;
                }
            }

            return bResult;
        }

        /// <summary>
        /// Add 模式下，更新 lsMain_USBDevinfo 資訊。
        /// </summary>
        private static bool AddDev()
        {
            bool bResult = false;

            // With exactly two new devices, the table is rebuilt at StaticVar.iMaxSupportDev
            // slots, each marked free with UI index -1, so earlier slot assignments are discarded;
            // with any other count the table is kept.
            if (m_New_USBDevInfo.Count == 2)
            {
                StaticVar.bisTwoDevice = true;
                StaticVar.lsMain_USBDevInfo = new USBHID_DATA[StaticVar.iMaxSupportDev];
                for (int TempMainItemCounter = 0; TempMainItemCounter < StaticVar.iMaxSupportDev; TempMainItemCounter++)
                {
                    StaticVar.lsMain_USBDevInfo[TempMainItemCounter].UI_Idx = INVALID_VALUE;
                }

                // If the first device is the PID 0x0003 bridge and the other is not, the two are
                // swapped so the non-bridge device is placed and numbered first.
                if (m_New_USBDevInfo.Where(x => x.usPID != 0x0003).ToList().Count > 0 && m_New_USBDevInfo[0].usPID == 0x0003)
                {
                    USBHID_DATA tmp = m_New_USBDevInfo[0];
                    m_New_USBDevInfo[0] = m_New_USBDevInfo[1];
                    m_New_USBDevInfo[1] = tmp;
                }
            }
            else
            {
                StaticVar.bisTwoDevice = false;
            }

            foreach (var NewDetectedDev in m_New_USBDevInfo)
            {
                int nMainDevKeyIndex = INVALID_VALUE;

                // Port-chain reuse applies only when the setting is exactly "False"; with "True"
                // or a hardware ID, every device goes into a free slot.
                if (StaticVar.Manual_Assignment_HidOverI2c == bool.FalseString)
                {
                    nMainDevKeyIndex = StaticVar.lsMain_USBDevInfo.ToList().FindIndex(x => x.Port_Info.Port_Chain == NewDetectedDev.Port_Info.Port_Chain);
                }

                if (nMainDevKeyIndex == INVALID_VALUE)
                {
                    // A free slot must exist: with none, FindIndex returns -1 and the indexed
                    // write throws.
                    int nFirstInvalidCounter = StaticVar.lsMain_USBDevInfo.ToList().FindIndex(x => x.UI_Idx == INVALID_VALUE);

                    StaticVar.lsMain_USBDevInfo[nFirstInvalidCounter] = NewDetectedDev;

                    // The maximum is taken after the write, while the new entry's UI index is
                    // still -1; slots {0, -1, -1} give 1, and an all-free table gives 0.
                    int Max = StaticVar.lsMain_USBDevInfo.ToList().Max(x => x.UI_Idx);
                    StaticVar.lsMain_USBDevInfo[nFirstInvalidCounter].UI_Idx = Max + 1;
                    StaticVar.lsMain_USBDevInfo[nFirstInvalidCounter].IsFirstPlug = enFirstPlug.NewAndFound;
                }
                else
                {
                    StaticVar.lsMain_USBDevInfo[nMainDevKeyIndex].IsFirstPlug = enFirstPlug.OldAndFound;

                    // A null report table marks a placeholder left by the remove updates; it is
                    // refilled with the new record but keeps its old UI index, while a live slot
                    // is left as is and does not set the result.
                    if (StaticVar.lsMain_USBDevInfo[nMainDevKeyIndex].Dev_Item_Tag == null)
                    {
                        int PreUIIdx = StaticVar.lsMain_USBDevInfo[nMainDevKeyIndex].UI_Idx;
                        StaticVar.lsMain_USBDevInfo[nMainDevKeyIndex] = NewDetectedDev;
                        StaticVar.lsMain_USBDevInfo[nMainDevKeyIndex].UI_Idx = PreUIIdx;
                    }
                    else
                    {
                        continue;
                    }
                }

                bResult = true;
            }

            return bResult;
        }

        /// <summary>
        /// Remove 模式下，更新 lsMain_USBDevinfo 資訊。
        /// </summary>
        private static bool RemoveDev()
        {
            bool bResult = false;
            List<string> lsMainBuffDevPath =

                new List<string>(from x in StaticVar.lsMain_USBDevInfo.ToList()
                                 where (!string.IsNullOrEmpty(x.strDevPath))
                                 select x.strDevPath);

            List<USBHID_DATA> lsMismatchedItems = new List<USBHID_DATA>();

            List<string> lsTempBuffDevPath = new List<string>(from x in m_New_USBDevInfo
                                                              select (x.strDevPath));

            // When no devices are found and the current tool is not HID_Detect, every slot is
            // overwritten with an empty record (status None, UI index -1), which discards
            // numbering. lsMismatchedItems is only a copy used to walk the slot count.
            if ((lsTempBuffDevPath.Count == 0) && (StaticVar.NowExecuteTool != enToolName.HID_Detect))
            {
                lsMismatchedItems.AddRange(StaticVar.lsMain_USBDevInfo);

                int nCounter = 0;
                foreach (USBHID_DATA Item in lsMismatchedItems)
                {
                    USBHID_DATA BuffVar = new USBHID_DATA();
                    BuffVar.NowDevStatus = DevStatus.None;
                    BuffVar.UI_Idx = INVALID_VALUE;
                    StaticVar.lsMain_USBDevInfo[nCounter++] = BuffVar;
                }
                bResult = true;
            }
            else
            {
                // Otherwise, only paths that are in the table but absent from the scan are
                // removed; each entry is found by path, and then its slot is found by port chain.
                IEnumerable<string> Mismatched = lsMainBuffDevPath.Except(lsTempBuffDevPath);
                foreach (var oldMainItem in Mismatched)
                {
                    USBHID_DATA tmpInfo = StaticVar.lsMain_USBDevInfo.ToList().Find(x => x.strDevPath == oldMainItem);
                    lsMismatchedItems.Add(tmpInfo);
                }

                foreach (USBHID_DATA NotExistedItem in lsMismatchedItems)
                {
                    int MainIndex = StaticVar.lsMain_USBDevInfo.ToList().FindIndex(x => x.Port_Info.Port_Chain == NotExistedItem.Port_Info.Port_Chain);

                    if (MainIndex != INVALID_VALUE)
                    {
                        // The placeholder keeps its UI index and port binding so that a replug on
                        // the same port returns to the same index; it is marked OldAndFound, and
                        // its path and report tags stay default.
                        var BuffVar = new USBHID_DATA();
                        BuffVar.NowDevStatus = DevStatus.None;
                        BuffVar.UI_Idx = NotExistedItem.UI_Idx;
                        BuffVar.IsFirstPlug = enFirstPlug.OldAndFound;
                        BuffVar.Port_Info = NotExistedItem.Port_Info;

                        StaticVar.lsMain_USBDevInfo[MainIndex] = BuffVar;
                    }
                }
                // Both branches return true, so the result does not show whether anything changed.
                bResult = true;
            }
            return bResult;
        }

        /// <summary>
        /// 依照不同的模式， 更新 lsMain_USBDevinfo 資訊。
        /// </summary>
        public static bool SyncMaiDevInfoBuff(DevSyncStatus _DevStatus)
        {
            bool bResult = false;
            // Dispatches to one updater that edits StaticVar.lsMain_USBDevInfo from
            // m_New_USBDevInfo, so EnumDevice must have run first; any status without a case
            // returns false.
            switch (_DevStatus)
            {
                case DevSyncStatus.AddDev:
                    bResult= AddDev();
                    break;
                case DevSyncStatus.RemoveDev:
                    bResult= RemoveDev();
                    break;
                case DevSyncStatus.HID_SwitchMode_Add:
                    bResult= HID_SwitchMode_Add();
                    break;
                case DevSyncStatus.HID_SwitchMode_Remove:
                    bResult = HID_SwitchMode_Remove();
                    break;
            }
            return bResult;
        }
        #endregion
    }
}
