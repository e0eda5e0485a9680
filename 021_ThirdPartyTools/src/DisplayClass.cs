/*
 * Discovers attached monitors and pairs each one with a Windows Forms screen. GetDeviceManagerID
 * queries WMI for Plug and Play entities served by the monitor service and yields a model segment
 * together with the full device ID. PairingScreenInfo takes that list, asks user32 which monitor
 * sits on each screen's adapter, and for each match fills a ScreenInfomation with the EDID size,
 * bounds, primary flag and rotation. A single EDID reader is reused for every match, so each
 * LoadEDID must be followed by GetMonitorSize before the next load.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ThirdPartyTools
{
    public class NativeMethods
    {
        /// <summary>
        /// Passed to EnumDisplaySettings as the mode number so that it reads the mode currently in
        /// use rather than a numbered mode.
        /// </summary>
        public const int ENUM_CURRENT_SETTINGS = -1;
        /// <summary>
        /// user32.dll 工具在開放原始碼軟體(OSS)專案中的作用
        /// http://www.revulytics.com/blog/role-user32-dll-open-source-software-projects
        /// </summary>
        /// <param name="lpszDeviceName"></param>
        /// <param name="lpDevMode"></param>
        /// <param name="hwnd"></param>
        /// <param name="dwflags"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public static extern DISP_CHANGE ChangeDisplaySettingsEx(string lpszDeviceName, ref DEVMODE lpDevMode, System.IntPtr hwnd, ChangeDisplaySettingsFlags dwflags, System.IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern DISP_CHANGE ChangeDisplaySettingsEx(string lpszDeviceName, System.IntPtr lpDevMode, System.IntPtr hwnd, ChangeDisplaySettingsFlags dwflags, System.IntPtr lParam);

        [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool EnumDisplayDevices(string lpDevice, uint iDevNum, ref DISPLAY_DEVICE lpDisplayDevice, uint dwFlags);

        [DllImport("user32.dll")]
        public static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);        
    }

    public class ScreenInfomation
    {
        public int ScreenNumber;
        public string ScreenName;
        public string PNPDeviceID;
        public string DeviceName;
        /// <summary>
        /// 螢幕實際大小
        /// </summary>
        public System.Drawing.Size ActualSize;
        public System.Drawing.Size Resolution;
        public bool isPrimaryScreen;
        public System.Windows.Forms.Screen ScreenInfo;
        public Orientations RotationAngle;
    }

    public class DisplayClass
    {
        private EDID _EDID;
        /// <summary>
        /// Upper-cased and wrapped in braces, this is appended to the device path that
        /// PairingScreenInfo builds.
        /// </summary>
        private Guid GUID_DEVINTERFACE_MONITOR = new Guid("E6F07B5F-EE97-4A90-B076-33F57BF4EAA7");
        public DisplayClass()
        {
            _EDID = new EDID();
        }

        /// <summary>
        /// 取得DeviceManager DisplayID(ModelName, PNPDeviceID)
        /// </summary>
        /// <returns></returns>
        /// 
        public IEnumerable<KeyValuePair<string, string>> GetDeviceManagerID()
        {
            // Both iterator methods run this query only when enumeration begins, and run it again
            // on each new enumeration.
            string query = "SELECT * FROM Win32_PnPEntity WHERE Service = 'monitor'";
            var searcher = new ManagementObjectSearcher(query);
            var queryCollection = searcher.Get().Cast<ManagementBaseObject>().ToList();

            // Head-Mounted Device 不會出現, [PNP Device ID] VideoOutput -> (NM File ServiceName)
            //VDTC_VDD.sys * Adds 1 display(s) when enabled
            //IddSampleDriver.sys * Adds 2 display(s) when enabled
            //VDD by MTT * Adds 1 display(s) when enabled
            string pattern = @"DISPLAY\\([^\\]+)\\";
            foreach (ManagementObject item in queryCollection)
            {
                var DeviceID = item["DeviceID"] as string;
                // IDs containing DISPLAY are kept unless they also contain ROOT. The regex then
                // takes the segment after DISPLAY\, so "DISPLAY\ABC1234\5&1&UID1" yields the key
                // "ABC1234".
                if(DeviceID.Contains("DISPLAY") && !DeviceID.Contains("ROOT"))
                {                                       
                    Match match = Regex.Match(DeviceID, pattern);                    
                    yield return new KeyValuePair<string, string>(match.Groups[1].Value, DeviceID);
                }
            }
        }

        public IEnumerable<string> GetDeviceManagerInfo()
        {
            string query = "SELECT * FROM Win32_PnPEntity WHERE Service = 'monitor'";
            var searcher = new ManagementObjectSearcher(query);
            var queryCollection = searcher.Get().Cast<ManagementBaseObject>().ToList();
            foreach (ManagementObject item in queryCollection)
            {
                var DeviceID = item["DeviceID"] as string;
                // Applies the same filter as GetDeviceManagerID but yields only the full ID.
                if (DeviceID.Contains("DISPLAY") && !DeviceID.Contains("ROOT"))
                {
                    yield return DeviceID;
                }
            }
        }

        /// <summary>
        /// 取得螢幕旋轉角度 (90, 180, 270)
        /// </summary>
        /// <param name="DeviceName"></param>
        /// <returns></returns>
        public Orientations GetScreenRotation(string DeviceName)
        {            
            foreach(Screen s in System.Windows.Forms.Screen.AllScreens)
            {
                if(s.DeviceName == DeviceName)
                {
                    DEVMODE vDevMode = new DEVMODE();
                    // EnumDisplaySettings needs dmSize set to the structure size before the call.
                    vDevMode.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
                    NativeMethods.EnumDisplaySettings(s.DeviceName, NativeMethods.ENUM_CURRENT_SETTINGS, ref vDevMode);                    
                    return (Orientations)vDevMode.dmDisplayOrientation;
                }
            }

            // A name that matches no current screen falls back to the 0-degree value.
            return Orientations.DEGREES_CW_0;
        }

        /// <summary>
        /// 取得螢幕資訊
        /// </summary>
        /// <param name="lsScreens"></param>
        /// <returns></returns>
        public List<ScreenInfomation> PairingScreenInfo(List<KeyValuePair<string, string>> lsScreens)
        {
            var ListScreens = new List<ScreenInfomation>();

            DISPLAY_DEVICE d = new DISPLAY_DEVICE();
            // EnumDisplayDevices needs cb to hold the structure size. The same struct is refilled
            // for every screen.
            d.cb = Marshal.SizeOf(d);

            int idx = 1;
            foreach (var s in System.Windows.Forms.Screen.AllScreens)
            {
                // With a screen's adapter name and index 0, this fills d with the first monitor on
                // that adapter, and its DeviceID is then matched against the model keys.
                NativeMethods.EnumDisplayDevices(s.DeviceName, 0, ref d, 0);
                foreach (var m in lsScreens)
                {
                    if (d.DeviceID.Contains(m.Key))
                    {
                        _EDID.LoadEDID(m.Key);                        
                        ScreenInfomation _Info = new ScreenInfomation();
                        // Numbers count only paired screens, starting at 1, in Screen.AllScreens
                        // order.
                        _Info.ScreenNumber = idx++;
                        _Info.ScreenName = m.Key;                        
                        // Turns the PnP ID into an interface path. Backslashes become '#', and the
                        // doubled braces in the format string produce literal braces, giving
                        // \\?\DISPLAY#ABC1234#5&1&UID1#{GUID}.
                        _Info.PNPDeviceID = string.Format(@"\\?\{0}#{{{1}}}", m.Value.Replace('\\', '#'), GUID_DEVINTERFACE_MONITOR.ToString().ToUpper());
                        _Info.DeviceName = s.DeviceName;
                        _Info.ActualSize = _EDID.GetMonitorSize();
                        _Info.Resolution = new System.Drawing.Size(s.Bounds.Width, s.Bounds.Height);
                        _Info.isPrimaryScreen = s.Primary;
                        _Info.ScreenInfo = s;
                        _Info.RotationAngle = GetScreenRotation(s.DeviceName);

                        ListScreens.Add(_Info);
                        // Only the first matching key is paired with a screen, and screens with no
                        // match are left out of the result.
                        break;
                    }
                        
                }
                
            }

            return ListScreens;
        }
    }
}
