/*
 * Reads a monitor's EDID bytes from the registry under the HKLM Enum\DISPLAY branch and derives a
 * size, a diagonal and a resolution from fixed byte positions. LoadEDID must run first, because
 * each getter returns an empty or NaN value while no data is loaded.
 */
using System;
using System.Text;
using System.Management;

using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
namespace ThirdPartyTools
{
    public static class REGValue
    {
        private const string DISPLAY = @"SYSTEM\CurrentControlSet\Enum\DISPLAY";
        /// <summary>
        /// Get regiest Display name
        /// </summary>
        public static string[] GetRegDisplayNames()
        {
            

            // OpenSubKey returns null when the key is missing, and calling GetSubKeyNames on that
            // null then throws.
            RegistryKey keyHKLMSoftware = Registry.LocalMachine.OpenSubKey(DISPLAY);
            string[] names = keyHKLMSoftware.GetSubKeyNames();

            return names;      

        }      

    }

    //http://www.codeproject.com/Articles/43776/Use-EDID-to-detect-a-Displays-native-resolution-a
    public class EDID
    {
        private string _sDisplayPath = @"SYSTEM\CurrentControlSet\Enum\DISPLAY";
        private byte[] mEDID;
        public byte[] Edid_Data
        {
            get { return mEDID; }
        }

        /// <summary>
        /// registry path
        /// <HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\DISPLAY>
        /// </summary>
        /// <param name="DisplayName"></param>
        public void LoadEDID(string DisplayName)
        {
            try
            {
                StringBuilder modelPath = new StringBuilder(_sDisplayPath);
                modelPath.Append(@"\").Append(DisplayName);

                RegistryKey keyHKLMSoftware = Registry.LocalMachine.OpenSubKey(modelPath.ToString());
                string[] names = keyHKLMSoftware.GetSubKeyNames();

                // Only the first instance subkey under the model is read.
                modelPath.Append(@"\").Append(names[0]).Append(@"\Device Parameters");
                keyHKLMSoftware = Registry.LocalMachine.OpenSubKey(modelPath.ToString());

                mEDID = (byte[])keyHKLMSoftware.GetValue("EDID");
            }
            catch (Exception ex)
            {
                // Any failure along the path, such as a missing key, a model with no instance
                // subkeys, or an EDID value that is not a byte array, leaves no data loaded.
                mEDID = null;
            }

        }

        /// <summary>
        /// 取得螢幕尺寸由螢幕本身取得
        /// </summary>
        /// <returns></returns>
        public System.Drawing.Size GetMonitorSize()
        {
            if (mEDID == null)
                return System.Drawing.Size.Empty;

            // Bytes 21 and 22 are returned unchanged as the width and height.
            return new System.Drawing.Size(mEDID[21], mEDID[22]);
        }

        /// <summary>
        /// 取得螢幕最佳解析度
        /// </summary>
        /// <returns></returns>
        public Size GetBestResolution()
        {
            if (mEDID == null)
                return Size.Empty;

            // The high nibble of byte 58 becomes bits 8 to 11 above byte 56, so 0x70 and 0x80 give
            // 0x700 + 0x80 = 1920. The y value is built the same way from bytes 61 and 59.
            int x = ((mEDID[58] & 0xF0) << 4) + mEDID[56];
            int y = ((mEDID[61] & 0xF0) << 4) + mEDID[59];
            return new Size(x, y);

        }

        /// <summary>
        /// 取得螢幕吋數
        /// </summary>
        /// <returns></returns>
        public double GetInch()
        {
            if (mEDID == null)
                return double.NaN;

            // The diagonal of bytes 21 and 22 is divided by 2.54 to turn centimetres into inches:
            // 60 and 34 give about 68.96 / 2.54 ≈ 27.15.
            var d = Math.Sqrt(mEDID[21] * mEDID[21] + mEDID[22] * mEDID[22]) / 2.54;
            return d;
        }

        /// <summary>
        /// 是否有設置最佳解析度
        /// </summary>
        /// <returns></returns>
        public bool IsBestResoliton()
        {
            // Compares against the primary screen's bounds, whichever display was loaded. With no
            // data loaded, Size.Empty is what gets compared.
            var vCurrent = Screen.PrimaryScreen.Bounds.Size;
            var vBest = GetBestResolution();
            return vBest.Equals(vCurrent);
        }
    }
}
