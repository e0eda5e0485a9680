/*
 * Exposes logging entries of the native CommonFlow.dll through P/Invoke with the cdecl calling
 * convention, plus two instance methods that forward to the file-opening and file-writing entries.
 * The file name crosses as a UTF-16 wide string. Every tag and text argument is marked LPStr and
 * so crosses as a single-byte ANSI string, because an explicit MarshalAs on a parameter takes
 * precedence over CharSet.Unicode.
 */
using System.Runtime.InteropServices;

namespace CommonExt
{
    public class CommonFlowLog
    {
        /// <summary>
        /// The int result is marshalled as a 4-byte integer, and its meaning is set by the native
        /// side.
        /// </summary>
        [DllImport("CommonFlow.dll", EntryPoint = "set_log_fopen", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int set_log_fopen([MarshalAs(UnmanagedType.LPWStr)] string filename);

        [DllImport("CommonFlow.dll", EntryPoint = "set_log_fwrite", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_log_fwrite([MarshalAs(UnmanagedType.LPStr)] string str);

        /// <summary>
        /// Each tp_ entry below has the same shape: a tag and a text, both passed as ANSI strings,
        /// and no return value.
        /// </summary>
        [DllImport("CommonFlow.dll", EntryPoint = "tp_err", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tp_err([MarshalAs(UnmanagedType.LPStr)] string tag, [MarshalAs(UnmanagedType.LPStr)] string str);

        [DllImport("CommonFlow.dll", EntryPoint = "tp_warn", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tp_warn([MarshalAs(UnmanagedType.LPStr)] string tag, [MarshalAs(UnmanagedType.LPStr)] string str);

        [DllImport("CommonFlow.dll", EntryPoint = "tp_tag", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tp_tag([MarshalAs(UnmanagedType.LPStr)] string tag, [MarshalAs(UnmanagedType.LPStr)] string str);

        [DllImport("CommonFlow.dll", EntryPoint = "tp_info", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tp_info([MarshalAs(UnmanagedType.LPStr)] string tag, [MarshalAs(UnmanagedType.LPStr)] string str);

        [DllImport("CommonFlow.dll", EntryPoint = "tp_msg", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tp_msg([MarshalAs(UnmanagedType.LPStr)] string tag, [MarshalAs(UnmanagedType.LPStr)] string str);

        [DllImport("CommonFlow.dll", EntryPoint = "tp_dbg", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tp_dbg([MarshalAs(UnmanagedType.LPStr)] string tag, [MarshalAs(UnmanagedType.LPStr)] string str);

        [DllImport("CommonFlow.dll", EntryPoint = "tp_pkt", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tp_pkt([MarshalAs(UnmanagedType.LPStr)] string tag, [MarshalAs(UnmanagedType.LPStr)] string str);

        /// <summary>
        /// Discards the int returned by set_log_fopen, so callers of this method never see the
        /// native result.
        /// </summary>
        public void OpenFile(string fileName)
        {
            CommonFlowLog.set_log_fopen(fileName);
        }

        /// <summary>
        /// Passes the text unchanged to set_log_fwrite; characters outside the system ANSI code
        /// page may not survive the LPStr conversion.
        /// </summary>
        public void WriteLog(string sContent)
        {
            CommonFlowLog.set_log_fwrite(sContent);
        }
    }
}
