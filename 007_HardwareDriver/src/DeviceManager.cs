/*
 * Takes a snapshot of the Plug and Play devices reported by WMI's Win32_PnPEntity class and
 * answers lookups against it. GetDeviceManagerList must run first. It fills three parallel lists
 * in which one index holds the name, device ID and status of the same device, and every lookup
 * walks them by that shared index. Before the snapshot exists, or after Dispose clears it, each
 * lookup finds nothing and returns false or an empty string. Matching is by ordinal substring, and
 * the first match decides the result.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace HardwareDriver
{
    public class DeviceManager : IDisposable
    {
        /// <summary>
        /// The name, ID and status lists stay the same length and aligned by index, because they
        /// are only appended together in GetDeviceManagerList.
        /// </summary>
        private List<string> deviceNameList;
        private List<string> deviceIDList;
        private List<string> deviceStatusList;

        private bool disposedValue;

        /// <summary>
        /// The Status value is upper-cased before it is compared with this, so a status of "ok"
        /// also counts as working.
        /// </summary>
        private const string StatusOK = "OK";

        /// <summary>
        /// Each call replaces any earlier snapshot with new lists, so calling it again refreshes
        /// the data rather than adding duplicates.
        /// </summary>
        public void GetDeviceManagerList()
        {
            this.deviceNameList = new List<string>();
            this.deviceIDList = new List<string>();
            this.deviceStatusList = new List<string>();

            var searcher = new ManagementClass("Win32_PnPEntity");
            foreach (ManagementObject QueryObj in searcher.GetInstances())
            {
                var deviceName = QueryObj.GetPropertyValue("Name");
                var deviceID = QueryObj.GetPropertyValue("DeviceID");
                var deviceStatus = QueryObj.GetPropertyValue("Status");
  
                // 差込まれていないのもあるのでnameがnullのときに格納しない。
                if (deviceName != null)
                {
                    string name = deviceName.ToString();
                    string deviceId = deviceID.ToString();
                    // A missing Status becomes an empty string, which then fails the OK check in
                    // GetDeviceValid and GetDeviceInstancePathValid.
                    string status = deviceStatus?.ToString() ?? string.Empty;
                    this.deviceNameList.Add(name);
                    this.deviceIDList.Add(deviceId);
                    this.deviceStatusList.Add(status);
                }
            }
        }

        /// <summary>
        /// Returns true when any stored device name contains searchString. For example, "USB
        /// Serial" matches "USB Serial Port (COM3)".
        /// </summary>
        public bool GetDeviceNames(string searchString)
        {
            bool ret = false;
            if (this.deviceNameList?.Count > 0)
            {
                for (int i = 0; i < this.deviceNameList.Count; i++)
                {
                    if (this.deviceNameList[i].Contains(searchString))
                    {
                        ret = true;
                        break;
                    }
                }

                return ret;
            }

            return ret;
        }

        /// <summary>
        /// Only the first name containing searchString counts. If that device's status is not OK,
        /// the loop stops and returns false, even when a later device with a matching name is OK.
        /// </summary>
        public bool GetDeviceValid(string searchString)
        {
            bool ret = false;
            if (deviceNameList?.Count > 0)
            {
                for (int i = 0; i < this.deviceNameList.Count; i++)
                {
                    if (this.deviceNameList[i].Contains(searchString))
                    {
                        if (this.deviceStatusList[i].ToUpperInvariant() != StatusOK) break;
                        ret = true;
                        break;
                    }
                }

                return ret;
            }

            return ret;
        }

        /// <summary>
        /// Works like GetDeviceNames, but matches against the stored device IDs instead of the
        /// names.
        /// </summary>
        public bool GetDeviceInstancePath(string searchString)
        {
            bool ret = false;
            if (this.deviceIDList?.Count > 0)
            {
                for (int i = 0; i < this.deviceIDList.Count; i++)
                {
                    if (this.deviceIDList[i].Contains(searchString))
                    {
                        ret = true;
                        break;

                    }
                }

                return ret;
            }

            return ret;
        }

        /// <summary>
        /// Works like GetDeviceValid, but the first device ID containing searchString decides the
        /// result. A status other than OK ends the search with false.
        /// </summary>
        public bool GetDeviceInstancePathValid(string searchString)
        {
            bool ret = false;
            if (this.deviceIDList?.Count > 0)
            {
                for (int i = 0; this.deviceIDList.Count > i; i++)
                {
                    if (this.deviceIDList[i].Contains(searchString))
                    {
                        if (this.deviceStatusList[i].ToUpperInvariant() != StatusOK) break;
                        ret = true;
                        break;

                    }
                }

                return ret;
            }

            return ret;
        }

        /// <summary>
        /// Finds devices by name and returns the ID of the first match whose ID differs from
        /// devInsString. With a null or empty devInsString, the first name match wins. For example,
        /// if two matching devices have IDs A and B and devInsString is A, the result is B. If no
        /// such device exists, the result is an empty string.
        /// </summary>
        public string GetDeviceInstancePathValue(string searchString, string devInsString)
        {
            string ret = string.Empty;
            if (this.deviceIDList?.Count > 0)
            {
                for (int i = 0; i < this.deviceIDList.Count; i++)
                {
                    // Indexing deviceNameList within the deviceIDList count works because both
                    // lists are always filled together.
                    if (this.deviceNameList[i].Contains(searchString))
                    {
                        if (string.IsNullOrEmpty(devInsString))
                        {
                            ret = deviceIDList[i];
                            break;
                        }

                        if (!string.Equals(devInsString, this.deviceIDList[i]))
                        {
                            ret = deviceIDList[i];
                            break;
                        }
                    }
                }

                return ret;
            }

            return ret;
        }
        /// <summary>
        /// Takes the first device whose ID contains searchString and pulls the port number from its
        /// name, so "USB Serial Port (COM7)" yields "COM7". If that first device's name has no
        /// "(COMn)" part, the search stops there and returns an empty string.
        /// </summary>
        public string GetCOMPortByDeviceID(string searchString)
        {
            if (this.deviceIDList?.Count > 0)
            {
                for (int i = 0; i < this.deviceIDList.Count; i++)
                {
                    if (this.deviceIDList[i].Contains(searchString))
                    {
                        var match = System.Text.RegularExpressions.Regex.Match(this.deviceNameList[i], @"\(COM(\d+)\)");
                        if (!match.Success) break;
                        {
                            return "COM" + match.Groups[1].Value;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Only the snapshot lists are released. Afterwards the lookups behave as they did before
        /// GetDeviceManagerList, and GetDeviceManagerList can still rebuild the lists because it
        /// does not check disposedValue.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.deviceNameList = null;
                    this.deviceIDList = null;
                    this.deviceStatusList = null;
                }

                this.disposedValue = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
