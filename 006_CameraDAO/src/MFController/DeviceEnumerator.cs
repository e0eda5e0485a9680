/*
 * Lists the friendly names of video capture devices. It starts Media Foundation for the call and
 * shuts it down again before returning.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MediaFoundation;
using EvdeLio;

namespace CameraDAO.MFController
{
    /// <summary>
    /// このアプリケーションで使うデバイスの列挙を行うクラス
    /// </summary>
    public static class DeviceEnumerator
    {

        /// <summary>
        /// カメラデバイスのリストを返します。
        /// </summary>
        /// <returns></returns>
        public static List<string> GetCameraDeviceList()
        {
            List<string> list = new List<string>();
            IMFAttributes pAttributes = null;
            IMFActivate[] ppDevices = null;

            // The finally block below calls MFShutdown, which pairs with this startup even when
            // enumeration throws.
            MediaFoundation.MFExtern.MFStartup(0x00020070, MFStartup.Full);
            try
            {
                MediaFoundation.MF.EnumVideoDeviceSources(out ppDevices);

                // List positions follow the order of the device array.
                for (int i = 0; i < ppDevices.Length; i++)
                {
                    string value;
                    ppDevices[i].GetString(MFAttributesClsid.MF_DEVSOURCE_ATTRIBUTE_FRIENDLY_NAME, out value);
                    list.Add(value);
                    ReaderLog.Info("Found camera device: {0}", value);
                }
            }
            finally
            {
                if (ppDevices != null)
                {
                    // Each activation object is released here whether or not reading its name
                    // succeeded, so none is still held after return.
                    foreach (var obj in ppDevices)
                    {
                        if (obj != null)
                        {
                            Marshal.ReleaseComObject(obj);
                        }
                    }
                }
                if (pAttributes != null)
                {
                    Marshal.ReleaseComObject(pAttributes);
                }
                MediaFoundation.MFExtern.MFShutdown();
            }
            // An empty list means no device was enumerated.
            return list;
        }
    }
}
