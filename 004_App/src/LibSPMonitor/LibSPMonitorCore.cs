/*
 * Declares the native LibSPMonitorCore entry points through P/Invoke, the two callback delegate
 * types the library calls back into, and the sequential configuration struct. The static
 * constructor runs before the first use of any member. It loads the DLL from a "32" or "64" folder
 * beside this assembly, chosen by process bitness, so the name-only imports below can bind to the
 * module already in the process. The exported functions return int status codes, except
 * SPMonitorForceRefreshWindow.
 */
using App.Windowing;
using System.Runtime.InteropServices;
using System.Windows;
using System;

namespace LibSPMonitor
{
    public static class LibSPMonitorCore
    {
        /// <summary>
        /// Used only by the static constructor to load the DLL explicitly from a chosen path.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr LoadLibrary(string dllToLoad);
        /// <summary>
        /// The bare file name is shared by every import and by the path built in the static
        /// constructor.
        /// </summary>
        private const string dllName = "LibSPMonitorCore.dll";

        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int SPMonitorInit();

        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int SPMonitorDeinit();

        [DllImport(dllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int SPMonitorConfig(IntPtr conf);

        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int SPMonitorCheck();

        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int SPMonitorStart();

        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int SPMonitorStop();

        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int SPMonitorTouchStart();

        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int SPMonitorTouchStop();

        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int SPMonitorPause();

        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int SPMonitorResume();

        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void SPMonitorForceRefreshWindow();

        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int SPMonitorHide();

        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int SPMonitorShow();

        /// <summary>
        /// The frame is passed as a raw pixel pointer with width, height and a row stride. The
        /// buffer must stay valid and unmoved until the call returns.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int SPMonitorUpdateFrame(int width, int height, IntPtr pPixels, int stride);



        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void LogCoreMsgCallback(int level, [MarshalAs(UnmanagedType.LPWStr)] string msg);

        /// <summary>
        /// Native code calls this with an event type and a pair of coordinates.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void TouchEventCallback(int type, int x, int y);
        static LibSPMonitorCore()
        {
            // CodeBase is a file URI, so it is turned into a local path before its folder is
            // taken.
            string directoryPath =
                System.IO.Path.GetDirectoryName(
                new Uri(typeof(LibSPMonitorCore).Assembly.CodeBase).LocalPath
                );
            // For example, a 64-bit process has IntPtr.Size 8, which gives the path <assembly
            // folder>/64/LibSPMonitorCore.dll.
            bool is64 = (IntPtr.Size == 8);
            string bit = is64 ? "64" : "32";
            try
            {
                IntPtr objLib = LoadLibrary(directoryPath + "/" + bit + "/" + dllName);
            }
            catch
            {
                
                // If loading throws, the user is told which build failed, and the running WPF
                // application is asked to shut down.
                MessageBox.Show("Load " + bit + "/" + dllName + " error !");
                System.Windows.Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Sequential layout keeps the native field order. The two delegates are marshalled as
        /// function pointers, so the managed delegate instances must stay referenced for as long as
        /// native code may call them, or the garbage collector can free them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NativeSPMonitorConfig
        {
            public LogCoreMsgCallback logMsgCb;
            public TouchEventCallback touchEventCb;
            public IntPtr targetHwnd;
            /// <summary>
            /// This field and touchTakeOverMode are plain ints passed through to native code as
            /// they are.
            /// </summary>
            public int targetHide;
            public int touchTakeOverMode;
            public int screen_w;
            public int screen_h;
            /// <summary>
            /// The four crop fields are passed beside screen_w and screen_h with no checks on the
            /// managed side.
            /// </summary>
            public int crop_x;
            public int crop_y;
            public int crop_w;
            public int crop_h;
        }


    }

}
