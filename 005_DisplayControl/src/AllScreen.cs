/*
 * Builds one AllScreen per display adapter that EnumDisplayDevices reports. Each entry gets the
 * first attached monitor's name and the distinct resolutions that EnumDisplaySettings lists for
 * that adapter. The list keeps the adapters' enumeration order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using ThirdPartyTools;

namespace DisplayControl
{
    /// <summary>
    /// 接続されているディスプレイの一覧（SubWindow と 009 メイン画面の表示先選択で使用）。
    /// DeviceName はアダプタ名（Screen.DeviceName と同じ "\\.\DISPLAYn"）、DeviceString はそこにつながる
    /// モニタ名、Resolutions はそのアダプタが取れる解像度。
    /// </summary>
    public class AllScreen
    {
        public string DeviceName;
        public string DeviceString;
        public List<Size> Resolutions = new List<Size>();

        /// <summary>
        /// EnumDisplayDevices でアダプタを順に取り、モニタ名と EnumDisplaySettings の解像度を集める
        /// </summary>
        public static List<AllScreen> CreateDisplayList()
        {
            List<AllScreen> list = new List<AllScreen>();
            DISPLAY_DEVICE adapter = new DISPLAY_DEVICE();
            adapter.cb = Marshal.SizeOf(adapter);
            // Adapter indices are walked from 0 until the call returns false, so with no adapters
            // the list comes back empty.
            for (uint devNum = 0; NativeMethods.EnumDisplayDevices(null, devNum, ref adapter, 0); devNum++)
            {
                AllScreen screen = new AllScreen();
                screen.DeviceName = adapter.DeviceName;

                DISPLAY_DEVICE monitor = new DISPLAY_DEVICE();
                monitor.cb = Marshal.SizeOf(monitor);
                // Index 0 under the adapter name asks for its first monitor; when none answers,
                // the adapter's own description is used instead.
                screen.DeviceString = NativeMethods.EnumDisplayDevices(adapter.DeviceName, 0, ref monitor, 0)
                    ? monitor.DeviceString : adapter.DeviceString;

                DEVMODE mode = new DEVMODE();
                mode.dmSize = (short)Marshal.SizeOf(mode);
                for (int modeNum = 0; NativeMethods.EnumDisplaySettings(adapter.DeviceName, modeNum, ref mode); modeNum++)
                {
                    Size size = new Size(mode.dmPelsWidth, mode.dmPelsHeight);
                    // Modes that differ only in color depth or refresh rate repeat a width and
                    // height, so duplicates are skipped; for example, 1920x1080 at 60 Hz and at 59
                    // Hz yields one entry.
                    if (!screen.Resolutions.Contains(size))
                    {
                        screen.Resolutions.Add(size);
                    }
                }

                list.Add(screen);
                // cb is reassigned before the next adapter query, so the size field holds the
                // struct size on every call.
                adapter.cb = Marshal.SizeOf(adapter);
            }
            return list;
        }
    }
}
