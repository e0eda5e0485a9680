/*
 * Module1 gathers native entry points (C runtime, Winsock, kernel32 and device routines) together
 * with the managed side of a mixed native/managed module. The managed code does four things. It
 * stores managed objects behind 8-byte slots in native memory by writing a GCHandle's IntPtr into
 * the slot. It adapts device transport callbacks. It manages a reference-counted global lock and
 * the exit-callback tables. It also runs module startup and teardown. Initialize raises the shared
 * counter gf, and DomainUnload or Cleanup lowers it again. Whichever of those two brings gf to
 * zero also calls kv. The message slot in LanguageSupport must be allocated before Initialize and
 * freed after, because every failure path reads it.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using b;
using msclr.interop.details;
using std;

internal partial class Module1 {

    /// <summary>
    /// Set to 1 by DomainUnload with Interlocked.Exchange, so the unload body runs at most once
    /// until ResetAppDomainUninitialized puts it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int appDomainUninitialized;

    /// <summary>
    /// One of four startup markers; each has a Reset method below that returns it to
    /// Progress.NotStarted.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress startupProgress1;

    [FixedAddressValueType]
    internal static Progress startupProgress2;

    /// <summary>
    /// While this stays 0, DomainUnload skips all of its work.
    /// </summary>
    [FixedAddressValueType]
    internal static int appDomainInitialized;

    [FixedAddressValueType]
    internal static bool isDefaultDomain;

    [FixedAddressValueType]
    internal static Progress startupProgress3;

    [FixedAddressValueType]
    internal static Progress startupProgress4;

    /// <summary>
    /// _initatexit_app_domain sets this equal to __onexitbegin_app_domain, and equal begin and end
    /// pointers mark an empty table.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Holds a GCHandle as a raw pointer; GetLockHandle converts a non-null value back with
    /// GCHandle.FromIntPtr, and SetLockObject nulls it before passing the new object to lh.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* lockHandle;

    /// <summary>
    /// Counts AllocGlobalLock calls; AddLockRef resets it to 0 whenever it creates a fresh lock
    /// object, and RemoveLockRef calls lj when it falls to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int lockRefCount;

    /// <summary>
    /// Capacity of the app-domain exit table in entries: the 256 bytes allocated hold 256 / 8 = 32
    /// function pointers on a 64-bit process.
    /// </summary>
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;

    /// <summary>
    /// Stored in encoded form from EncodePointer, so it must go through DecodePointer before being
    /// dereferenced.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Reverses EncodePointer; only a value encoded in the same process decodes to the original
    /// pointer.
    /// </summary>
    [DllImport("KERNEL32.dll")]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static unsafe extern void* DecodePointer(void* _Ptr);

    /// <summary>
    /// Both _initatexit methods pass their fresh table address through this before storing it in a
    /// static.
    /// </summary>
    [DllImport("KERNEL32.dll")]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static unsafe extern void* EncodePointer(void* _Ptr);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* malloc(ulong p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int write_then_read(void* p0, byte* p1, int p2, byte* p3, int p4);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo_noreturn();

    /// <summary>
    /// The bool arguments marshal as single bytes to match the native bool layout. The same applies
    /// to api_set_ctrl_mode and welrovik_update_init.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* welrovik_dev_init(
        byte _interface,
        sbyte* path,
        [MarshalAs(UnmanagedType.U1)] bool non_blocking,
        welrovik_ts_callback* callback,
        void* user);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void welrovik_dev_exit(void* _handle);

    /// <summary>
    /// The firmware path here is a UTF-16 char*, while welrovik_dev_init takes a narrow sbyte*
    /// path, so callers need a different string conversion for each.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int welrovik_update_load_fw(void* handle, char* path);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int welrovik_update_start(void* handle);

    /// <summary>
    /// Standard C fread: element size, element count and stream; it returns the number of whole
    /// elements read, which is less than the count at end of file or on error.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ulong fread(void* p0, ulong p1, ulong p2, _iobuf* p3);

    /// <summary>
    /// Win32 UTF-16 to multibyte conversion; passing 0 as the output size makes it return the byte
    /// count needed, so it is usually called once to size the buffer and once to fill it.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void free(void* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int api_update_ts_info(void* handle);

    /// <summary>
    /// Returns seconds since the epoch and also stores them through the pointer when it is
    /// non-null; _localtime64_s then splits such a value into local calendar fields.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long _time64(long* p0);

    /// <summary>
    /// Raises a native C++ exception described by the throw-info block, so managed callers see it
    /// as an SEH-based exception rather than a CLR one.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* lv(ulong p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void Get_Report_Name(void* _handle, char* name, int size);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int api_set_ctrl_mode(
        void* _handle,
        byte mode,
        [MarshalAs(UnmanagedType.U1)] bool toggle,
        [MarshalAs(UnmanagedType.U1)] bool sync);

    /// <summary>
    /// Writes the time through the uint out parameter and reports status in the int return value.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int get_time_ms(uint* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CloseHandle(void* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void WritePaintData(void* p0, uint p1, sbyte* p2, byte* p3, int p4);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* CreatePaintHandle(char* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int WriteReport(void* p0, char* p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void UpdatePaintLogInfo(void* p0, sbyte* p1, int p2);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void api_print_ts_info(void* handle);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0, ulong p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

    /// <summary>
    /// Offsets are int, as are ftell results, so file positions above 2,147,483,647 bytes cannot be
    /// represented through these two declarations.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fseek(_iobuf* p0, int p1, int p2);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void welrovik_dev_set_quirks(void* p0, uint p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void welrovik_update_exit(void* handle);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void lw(sbyte* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void lx(sbyte* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void WritePaintHeader(void* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int welrovik_report_update(void* handle, welrovik_report* rep);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fclose(_iobuf* p0);

    /// <summary>
    /// Allocate uses this for requests of 1 to 4095 bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* @new(ulong p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fflush(_iobuf* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _localtime64_s(tm* p0, long* p1);

    /// <summary>
    /// In the Universal CRT, indices 0, 1 and 2 select the stdin, stdout and stderr streams.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe _iobuf* __acrt_iob_func(uint p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe welrovik_common_info* welrovik_info_ptr(void* _handle);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void RemovePaintHandle(void* p0);

    /// <summary>
    /// Opens a file with UTF-16 path and mode strings plus a share flag; it returns null when the
    /// open fails.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe _iobuf* _wfsopen(char* p0, char* p1, int p2);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* welrovik_update_init(
        void* _handle,
        [MarshalAs(UnmanagedType.U1)] bool incell,
        welrovik_update_callback* callback,
        void* user);

    /// <summary>
    /// Unlike memcpy, memmove gives correct results when source and destination overlap.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* memmove(void* p0, void* p1, ulong p2);

    /// <summary>
    /// Allocates count × size bytes and zero-fills them.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* calloc(ulong p0, ulong p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void add_format_str(int _fd, sbyte* path, sbyte* mode, uint attr);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void set_log_level(int log_level);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void welrovik_update_setting(void* handle, welrovik_fw_settings* set);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ly(void* p0, ulong p1);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ly(void* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_destroy(__std_exception_data* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int ftell(_iobuf* p0);

    /// <summary>
    /// Each successful WSAStartup must be balanced by one WSACleanup call before Winsock is fully
    /// released.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int WSACleanup();

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int queue_init(queue* p0, uint p1, uint p2);

    /// <summary>
    /// Socket values are 64-bit SOCKET handles; socket and accept return all-bits-set
    /// (INVALID_SOCKET) on failure.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ulong accept(ulong p0, sockaddr* p1, int* p2);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int bind(ulong p0, sockaddr* p1, int p2);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int closesocket(ulong p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int listen(ulong p0, int p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int* _errno();

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int WSAStartup(ushort p0, WSAData* p1);

    /// <summary>
    /// send and recv return a byte count or -1 (SOCKET_ERROR); a recv result of 0 means the peer
    /// closed the connection.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int send(ulong p0, sbyte* p1, int p2, int p3);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern ulong socket(int p0, int p1, int p2);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void queue_pop(queue* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void queue_push(queue* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int recv(ulong p0, sbyte* p1, int p2, int p3);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int getsockopt(ulong p0, int p1, int p2, sbyte* p3, int* p4);

    /// <summary>
    /// Swaps a 16-bit port into network byte order; on little-endian hosts 8080 (0x1F90) becomes
    /// 0x901F.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern ushort htons(ushort p0);

    /// <summary>
    /// The option value travels as a byte pointer plus its length, so an int option is passed as
    /// its address with length 4.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int setsockopt(ulong p0, int p1, int p2, sbyte* p3, int p4);

    /// <summary>
    /// Elapsed seconds equal the counter difference divided by the frequency; for example,
    /// 20,000,000 ticks at 10,000,000 per second is 2 seconds.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern long _Query_perf_counter();

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern long _Query_perf_frequency();

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void** __current_exception_context();

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void** __current_exception();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();

    /// <summary>
    /// Runs C runtime exit processing without ending the process; UninitializeDefaultDomainCallback
    /// depends on exactly that.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void abort();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    /// <summary>
    /// Reads the first 8 bytes at t as a pointer and hands that value to ly; the slot itself is
    /// left as it was.
    /// </summary>
    internal static unsafe void FreeHeldPointer(ai* t)
    {
        ly((void*)*(long*)t);
    }

    internal static unsafe ah* AssignString(ah* t, ah* _Right)
    {
        // Self-assignment returns at once, so the two helper calls below never run with t and
        // _Right pointing at the same object.
        if (t == _Right)
        {
            return t;
        }
        // id runs on t before ig copies from _Right; t is then returned to allow chained
        // assignment.
        id(t);
        ig(t, _Right);
        return t;
    }

    /// <summary>
    /// The body is empty, so calling this has no effect.
    /// </summary>
    internal static unsafe void ReleaseAllocator(al* t)
    {
    }

    /// <summary>
    /// Also empty; nothing is released here.
    /// </summary>
    internal static unsafe void ReleaseBuffer(am._Bxty* t)
    {
    }

    /// <summary>
    /// Returns 2^63 − 1 (long.MaxValue) whatever t holds.
    /// </summary>
    internal static unsafe ulong MaxSize(ah* t)
    {
        return 9223372036854775807L;
    }

    internal static unsafe sbyte* Allocate(an* t, ulong _Count)
    {
        void* ptr;
        if (_Count == 0L)
        {
            ptr = null;
        }
        else if (_Count >= 4096L)
        {
            ptr = jc(_Count);
        }
        else
        {
            ptr = @new(_Count);
        }
        return (sbyte*)ptr;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool is_wifi(byte _interface) => _interface == 4;

    /// <summary>
    /// Runs a write phase only when _wlen &gt; 0 and a read phase only when _rlen &gt; 0, returning
    /// the first negative result unchanged. A failed write therefore skips the read. With _wlen 0
    /// and _rlen 8 only jm runs; with both 0 it returns 0 without calling anything.
    /// </summary>
    internal static unsafe int os_write_then_read(byte* _wbuf, int _wlen, byte* _rbuf, int _rlen, void* _private)
    {
        if (_wlen > 0)
        {
            // The read length is also passed to the write helper, alongside the write buffer and
            // its length.
            int num = jl(_wbuf, _wlen, _rlen, _private);
            if (num < 0)
            {
                return num;
            }
        }
        if (_rlen > 0)
        {
            int ret = jm(_rbuf, _rlen, _private);
            if (ret < 0)
            {
                return ret;
            }
        }
        return 0;
    }

    internal static unsafe int os_read_ctrl_in(byte* rbuf, int rlen, uint timeout_ms, void* _private)
    {
        // timeout_ms is ignored; the read goes straight to jm with the buffer, length and private
        // pointer.
        return jm(rbuf, rlen, _private);
    }

    internal static unsafe void os_init_ack(uint timeout_ms, void* _private)
    {
        // _private must point at a handle whose first byte is the interface code; for any code
        // other than 4 nothing happens.
        if (is_wifi(*(byte*)_private))
        {
            welrovik_wifi_init_ack((solvefen_handle*)_private, timeout_ms);
        }
    }

    internal static unsafe void os_welrovik_disconnect(solvefen_handle* handle)
    {
        // Same first-byte test as os_init_ack, so disconnect work is done only for interface code
        // 4.
        if (is_wifi(*(byte*)handle))
        {
            welrovik_wifi_disconnect(handle);
        }
    }

    [SecuritySafeCritical]
    internal static unsafe CyveNex.HID_API GetHidApi(bl* t)
    {
        // The first 8 bytes at t hold a GCHandle's IntPtr from AllocHidApiHandle. After
        // FreeHidApiHandle zeroes them, converting IntPtr.Zero back to a GCHandle throws
        // InvalidOperationException. A target of another type fails the cast with
        // InvalidCastException.
        GCHandle gCHandle = (GCHandle)(IntPtr)(*(long*)t);
        return (CyveNex.HID_API)gCHandle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe bl* SetHidApi(bl* handle, CyveNex.HID_API t)
    {
        // Replaces the target inside the existing GCHandle instead of allocating a new one; the
        // handle pointer is returned for chaining.
        GCHandle gCHandle = (GCHandle)(IntPtr)(*(long*)handle);
        gCHandle.Target = t;
        return handle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeHidApiHandle(bl* t)
    {
        // Frees the GCHandle and then zeroes the slot, so any later Get or Set on this slot fails
        // at the IntPtr conversion.
        GCHandle gCHandle = (GCHandle)(IntPtr)(*(long*)t);
        gCHandle.Free();
        *(long*)t = 0L;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe bl* AllocHidApiHandle(bl* t)
    {
        // Allocates a normal handle with a null target and overwrites the slot with it; a handle
        // already stored there is not freed first.
        GCHandle gCHandle = GCHandle.Alloc(null);
        *(long*)t = (long)((IntPtr)gCHandle);
        return t;
    }

    internal static unsafe std.chrono.ak* AddMilliseconds(std.chrono.ak* t, std.chrono.ak* _Left, std.chrono.ap* _Right)
    {
        // The right operand is scaled by 1,000,000 into the left operand's units; left 500 plus
        // right 2 gives 500 + 2,000,000 = 2,000,500. Values beyond long range wrap silently,
        // because this code runs unchecked.
        long num = *(long*)_Right * 1000000L;
        *(long*)t = *(long*)_Left + num;
        return t;
    }

    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        // Always throws; both the original load failure and the later exception travel in the new
        // exception so neither is lost.
        throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }

    internal static void RegisterModuleUninitializer(EventHandler handler)
    {
        // InitializeUninitializer registers DomainUnload through this call.
        ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        uint num = __scrt_native_dllmain_reason;
        uint num2 = num;
        // Returns false only for reason values 0 and 1; any other value, such as 2, returns true.
        if (num2 != 0 && num2 != 1)
        {
            return true;
        }
        return false;
    }

    [SecuritySafeCritical]
    internal static unsafe int DoNothing(void* cookie)
    {
        // The cookie is ignored and no state changes; the method always returns 0.
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization() => ((ka() && !ge) || (kb() && !gk && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized)) ? true : false;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsUninitialization() => gc;

    internal static void ResetAppDomainInitialized()
    {
        // These Reset methods only write the field back to its starting value; they free nothing
        // and take no lock.
        appDomainInitialized = 0;
    }

    internal static void ResetAppDomainUninitialized()
    {
        appDomainUninitialized = 0;
    }

    internal static void ResetIsDefaultDomain()
    {
        isDefaultDomain = false;
    }

    internal static void ResetStartupProgress3()
    {
        startupProgress3 = Progress.NotStarted;
    }

    internal static void ResetStartupProgress1()
    {
        startupProgress1 = Progress.NotStarted;
    }

    internal static void ResetStartupProgress4()
    {
        startupProgress4 = Progress.NotStarted;
    }

    internal static void ResetStartupProgress2()
    {
        startupProgress2 = Progress.NotStarted;
    }

    [SecuritySafeCritical]
    internal static unsafe void InitializeDefaultAppDomain(LanguageSupport* t)
    {
        // The message is set before ke runs, so an exception from ke that reaches Initialize's
        // handler with the same t is reported with this text.
        SetMessage((bm*)t, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        ke();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void InitializeUninitializer(LanguageSupport* t)
    {
        // Same pattern: the message names the registration step before RegisterModuleUninitializer
        // is called.
        SetMessage((bm*)t, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(DomainUnload);
    }

    [SecurityCritical]
    internal static void UninitializeAppDomain()
    { _app_exit_callback(); }

    [SecurityCritical]
    internal static unsafe int UninitializeDefaultDomainCallback(void* cookie)
    {
        // Ordering matters: _exit_callback runs first, and _cexit runs only while gh is set. The
        // native state goes back to uninitialized only after _cexit, and gh is cleared so a second
        // call skips _cexit.
        _exit_callback();
        ge = false;
        if (gh)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            gh = false;
        }
        gk = false;
        return 0;
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [PrePrepareMethod]
    internal static void DomainUnload(object A_0, EventArgs A_1)
    {
        // Interlocked.Exchange returns 0 only to the first caller, so with appDomainInitialized
        // set the body runs once even if unload is raised twice.
        if (appDomainInitialized != 0 && Interlocked.Exchange(ref appDomainUninitialized, 1) == 0)
        {
            // The decrement is taken before uninitializing, but kv waits until after; with gf at 2
            // this leaves 1 and skips kv, and the next domain's unload brings it to 0 and runs kv.
            bool flag = Interlocked.Decrement(ref gf) == 0;
            UninitializeAppDomain();
            if (flag)
            {
                kv();
            }
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Cleanup(LanguageSupport* t, Exception innerException)
    {
        try
        {
            // Undoes the gf increment made in Initialize, with the same zero test as DomainUnload.
            bool flag = Interlocked.Decrement(ref gf) == 0;
            UninitializeAppDomain();
            if (flag)
            {
                kv();
            }
        }
        catch (Exception ex)
        {
            // A failure during cleanup never hides the load failure: both go into
            // ModuleLoadExceptionHandlerException.
            ThrowNestedModuleLoadException(innerException, ex);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [SecurityCritical]
    internal static unsafe LanguageSupport* CreateLanguageSupport(LanguageSupport* t)
    {
        // LanguageSupport starts with the message slot, which is why t is cast to bm*; it must be
        // allocated here before Initialize or any SetMessage decodes it.
        AllocMessageHandle((bm*)t);
        return t;
    }

    [SecurityCritical]
    internal static unsafe void DestroyLanguageSupport(LanguageSupport* t)
    {
        // Frees the message handle and zeroes the slot; GetMessage afterwards fails at the IntPtr
        // conversion.
        FreeMessageHandle((bm*)t);
    }

    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal static unsafe void Initialize(LanguageSupport* t)
    {
        // flag records whether gf was incremented, so Cleanup decrements only when an increment
        // actually happened.
        bool flag = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetMessage((bm*)t, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            // Inside a constrained region the finally block cannot be cut short by a thread abort,
            // so the increment and flag = true happen together.
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref gf);
                flag = true;
            }
            // Any step run from here may change the message, and the catch blocks report whichever
            // text is current when the failure happens.
            ks(t);
        }
        catch (Exception val)
        {
            if (flag)
            {
                // If Cleanup itself throws, its nested exception propagates instead of the
                // ModuleLoadException below.
                Cleanup(t, val);
            }
            ThrowModuleLoadException(GetMessage((bm*)t), val);
        }
        catch
        {
            if (flag)
            {
                Cleanup(t, null);
            }
            ThrowModuleLoadException(GetMessage((bm*)t), null);
        }
    }

    [SecuritySafeCritical]
    internal static unsafe string GetMessage(bm* t)
    {
        // Uses the same 8-byte GCHandle slot layout as the HID_API helpers above.
        GCHandle gCHandle = (GCHandle)(IntPtr)(*(long*)t);
        return (string)gCHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe bm* SetMessage(bm* handle, string t)
    {
        // Only the target string changes; the handle value in the slot stays the same.
        GCHandle gCHandle = (GCHandle)(IntPtr)(*(long*)handle);
        gCHandle.Target = t;
        return handle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeMessageHandle(bm* t)
    {
        GCHandle gCHandle = (GCHandle)(IntPtr)(*(long*)t);
        gCHandle.Free();
        *(long*)t = 0L;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe bm* AllocMessageHandle(bm* t)
    {
        // Allocates a handle with a null target; GetMessage returns null until SetMessage is
        // called.
        GCHandle gCHandle = GCHandle.Alloc(null);
        *(long*)t = (long)((IntPtr)gCHandle);
        return t;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ValueType GetLockHandle()
    {
        // Returns the handle boxed as a ValueType, so a null lockHandle can come back as null.
        if (lockHandle != null)
        {
            IntPtr ptr = (IntPtr)lockHandle;
            return (ValueType)GCHandle.FromIntPtr(ptr);
        }
        return null;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void SetLockObject(object value)
    {
        // lockHandle is cleared before lh is called with the new object.
        lockHandle = null;
        lh(value);
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized() => (li() == null) ? false : true;

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void AddLockRef()
    {
        // The first reference creates the lock object and resets the count, so a fresh start goes
        // from 0 to 1, then 2 on the next call; the method takes no lock itself.
        if (!IsLockInitialized())
        {
            SetLockObject(new object());
            lockRefCount = 0;
        }
        lockRefCount++;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void RemoveLockRef()
    {
        // lj runs only on the call that brings the count to exactly 0.
        lockRefCount--;
        if (lockRefCount == 0)
        {
            lj();
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnterLock()
    {
        // Monitor on the object from li(); the thread that enters must also be the one that exits,
        // or Monitor.Exit throws SynchronizationLockException.
        Monitor.Enter(li());
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitLock()
    {
        Monitor.Exit(li());
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterGlobalLock()
    {
        // If the lock is not initialized it returns false without blocking, and callers should
        // then skip the matching exit.
        bool result = false;
        if (IsLockInitialized())
        {
            EnterLock();
            result = true;
        }
        return result;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitGlobalLock()
    {
        // Mirrors TryEnterGlobalLock; without an initialized lock it does nothing and returns
        // false.
        bool result = false;
        if (IsLockInitialized())
        {
            ExitLock();
            result = true;
        }
        return result;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AllocGlobalLock()
    {
        // Every call adds one reference, and the result says whether a lock object now exists.
        AddLockRef();
        return IsLockInitialized();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void DeallocGlobalLock()
    {
        RemoveLockRef();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        // Returns 1 only when the lock exists. The 256-byte table holds 32 eight-byte entries, and
        // gw and ha both get the same encoded address so the table starts out empty.
        int result = 0;
        if (AllocGlobalLock())
        {
            IntPtr intPtr = Marshal.AllocHGlobal(256);
            gw = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
            ha = gw;
            gx = 32uL;
            result = 1;
        }
        return result;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        // Unlike _initatexit_m, this returns 1 even when no lock exists; in that case the three
        // app-domain table fields are left untouched.
        if (AllocGlobalLock())
        {
            IntPtr intPtr = Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32uL;
        }
        return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        // Takes the handle from the module that defines ThisModule, so ResolveMethod resolves
        // tokens against that module's metadata.
        return typeof(ThisModule).Module.ModuleHandle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethod(delegate*<void*> methodToken)
    {
        // The pointer value is used as a metadata token, and the (int) cast keeps only its low 32
        // bits. The result is the resolved method's native entry point as a function pointer.
        return (delegate*<void*>)GetThisModuleHandle().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer().ToPointer();
    }
}
