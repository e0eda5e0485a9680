/*
 * Provides process-wide logging, INI-file settings access and length-framed messaging over the
 * standard handles. A static Utility instance reads its log path, hex level mask and size limit
 * from an INI file under the user's AppData through KernelApi, which reaches kernel32 through the
 * overridable WindowsApi wrappers. Each log method tests its bit in the level mask. Logging then
 * takes a named mutex, rotates an oversized file to a single backup, appends the line, echoes it
 * to standard error and passes it to an optional external logger. KernelApi exchanges messages as
 * a 4-byte length followed by the payload.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

        
namespace Common
{
    /// <summary>
    /// Keeps per-instance settings: log path, level mask and size limit. All static log methods
    /// read them from UtilityIns, so assigning a different instance (for example a subclass that
    /// overrides GetLogPath or GetLogLevel) redirects every log call in the process.
    /// </summary>
    public class Utility : IUtility
    {
        public const uint SUCCESS = 0;

        public virtual string GetLogPath()
        {
            return LogPath;
        }

        /// <summary>
        /// Walks the current call stack from the innermost frame outwards. Once it passes a frame
        /// named ErrorLog, it returns the next method name that is not MoveNext, InvokeMoveNext or
        /// Start, so async state-machine frames are skipped. For Base64Encode calling ErrorLog, the
        /// frames are GetFunctionName, Logging, ErrorLog and Base64Encode, so it returns
        /// "Base64Encode". If no ErrorLog frame exists, as when called through errErrorLog, it
        /// returns the outermost frame's name.
        /// </summary>
        public static string GetFunctionName()
        {
            string funcName = string.Empty;
            System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace();

            bool flag = false;
            for (int i = 0; i < trace.FrameCount; i++)
            {
                funcName = trace.GetFrame(i).GetMethod().Name;
                if (funcName.Equals("ErrorLog"))
                {
                    flag = true;
                }
                else if (flag)
                {

                    switch (funcName)
                    {
                        default:
                            return funcName;
                        case "MoveNext":
                        case "InvokeMoveNext":
                        case "Start":
                            break;
                    }
                }
            }
            return funcName;
        }

        /// <summary>
        /// Appends the already formatted line to the log file and then writes it to standard error
        /// with one more newline. If the append throws, the stderr echo is skipped too, and the
        /// exception is swallowed, so logging never fails the caller.
        /// </summary>
        public virtual void OutputToFile(string logText)
        {
            try
            {
                File.AppendAllText(GetLogPath(), logText);
                Kapi.WriteStdErr(logText+ "\n");
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Bit mask tested by every log method: 1 error, 2 info, 4 performance, 8 debug. For
        /// example 0x0B enables error, info and debug output but not performance timing.
        /// </summary>
        public virtual uint GetLogLevel()
        {
            return TraceLevel;
        }

        public const string PathName = "\\OQS-Auth";
        private const string ProjectName = "OqsAuth";
        private const string SettingFileName = ProjectName + ".ini";
        private const uint LevelError = 0x00000001;
        private const uint LevelInfo = 0x00000002;
        private const uint LevelPerform = 0x00000004;
        private const uint LevelDebug = 0x00000008;

        /// <summary>
        /// Parsed as hex in the constructor and set to 0 on any parse failure, which turns off all
        /// log output.
        /// </summary>
        private readonly uint TraceLevel;
        /// <summary>
        /// Rotation threshold in bytes: the INI value in kilobytes times 1024, never below
        /// TraceMinSize.
        /// </summary>
        private readonly int TraceSize;
        private const int TraceMinSize = 100000;
        private readonly string LogPath = String.Empty;
        /// <summary>
        /// A named system mutex, so it serialises log writes across every process on the machine
        /// that uses the same name, not only across threads.
        /// </summary>
        public static Mutex Mut { get; } = new Mutex(false, "UtilityLogMutex");

        private const string LogFileName = "OqsAuth.log";
        /// <summary>
        /// Declared before UtilityIns because static initialisers run in text order, and the
        /// Utility constructor needs kapi to read the INI file.
        /// </summary>
        private static KernelApi kapi = new KernelApi();
        public static Utility UtilityIns { get; set; } = new Utility();

        /// <summary>
        /// Reads the Logging section of the INI file. A missing key yields "none", which fails the
        /// directory check and both parses, so every setting falls back to its default.
        /// </summary>
        public Utility()
        {
            var settingPath = GetSettingInfoPath();
            LogPath = kapi.GetProfileString(settingPath, SectionLogging, KeyLogPath);

            // Applies when no path is configured or the directory does not exist: the log goes to
            // OqsAuth.log in the current working directory.
            if (Directory.Exists(LogPath) == false)
            { 
                LogPath = "./" + LogFileName;
            }
            else
            {
                if (LogPath.Last() == '\\')
                    LogPath = LogPath.Trim();

                LogPath = LogPath + "\\" + LogFileName;
            }

            try
            {
                string traceLevel = kapi.GetProfileString(settingPath, SectionLogging, KeyLogLevel);
                // Accepts the mask with or without a 0x prefix: "0x0f" becomes "0X0F", then "0F",
                // which parses to 15.
                traceLevel = traceLevel.ToUpper();
                traceLevel = traceLevel.Replace("0X", "");
                TraceLevel = uint.Parse(traceLevel, System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            catch (Exception)
            {
                TraceLevel = 0x00;
            }

            try
            {
                string traceSize = kapi.GetProfileString(settingPath, SectionLogging, KeyLogSize);
                TraceSize = int.Parse(traceSize, System.Globalization.NumberStyles.Integer);
                // Converts kilobytes to bytes. For example "50" gives 51200, which is raised to
                // 100000; "200" gives 204800 and is kept.
                TraceSize = TraceSize * 1024;
                if (TraceSize <= TraceMinSize)
                {
                    TraceSize = TraceMinSize;
                }
            }
            catch (Exception)
            {
                TraceSize = TraceMinSize;
            }
        }

        public static KernelApi Kapi
        {
            get
            {
                return kapi;
            }
        }

        private const string SectionLogging = "Logging";
        private const string KeyLogLevel = "TRACELEVEL";
        private const string KeyLogPath = "TRACEPATH";
        private const string KeyLogSize = "TRACESIZE";

        public static string GetSettingInfoPath()
        {
            // Builds <AppData>\OQS-Auth\OqsAuth.ini from the roaming application-data folder.
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Utility.PathName + "\\" + SettingFileName;
        }

        public enum LogLevel
        {
            ERROR,
            INFO,
            DEBUG
        }

        /// <summary>
        /// Receives each fully formatted log line after it has been written locally. Only one
        /// logger is held at a time.
        /// </summary>
        public delegate void ExternalLogger(string logText);
        private static ExternalLogger ExtLogger;

        /// <summary>
        /// Formats one comma-separated line: timestamp, level, calling function (errors only, "-"
        /// otherwise) and text. It then rotates, writes and forwards the line, all while holding
        /// Mut. The mutex is reentrant for the owning thread, but other threads and processes wait.
        /// </summary>
        private static void Logging(LogLevel logLevel, string logText)
        {
            Mut.WaitOne();
            var dateTime = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff");

            string format;
            if (logLevel.Equals(LogLevel.ERROR))
            {
                var functionName = Utility.GetFunctionName();
                format = string.Format("{0},{1},{2},{3}\n", dateTime, logLevel, functionName,logText);
            }
            else
            {
                format = string.Format("{0},{1},-,{2}\n", dateTime, logLevel, logText);
            }
            try
            {
                FileInfo fileInfo = new FileInfo(UtilityIns.GetLogPath());
                // Rotates once the file exceeds TraceSize plus the new text's length. The path
                // with ".log" stripped plus "_back.log" becomes the single backup, so OqsAuth.log
                // moves to OqsAuth_back.log and any older backup is deleted first. Rotation errors
                // are ignored and the line is still written.
                if (fileInfo.Exists && fileInfo.Length > UtilityIns.TraceSize + logText.Length)
                {
                    var backup = UtilityIns.GetLogPath();
                    backup = backup.Substring(0, backup.Length - ".log".Length);
                    backup += "_back.log";
                    if (File.Exists(backup))
                    {
                        File.Delete(backup);
                    }
                    File.Move(UtilityIns.GetLogPath(), backup);
                }
            }
            catch (Exception)
            {
            }

            UtilityIns.OutputToFile(format);

            try
            {
                // Gets the same line as the file, including the trailing newline.
                ExtLogger?.Invoke(format);
            }
            catch (Exception)
            {
                // skip... （テスト等でExtLoggerが設定されていないとか要求元APへのログ転送部で不都合発生しても何も困らない）
            }

            Mut.ReleaseMutex();
        }

        /// <summary>
        /// Logs the text, the exception message and the stack trace on separate lines when the
        /// error bit is set. No ErrorLog frame is on the stack here, so the function-name column
        /// comes from GetFunctionName's fallback.
        /// </summary>
        public static void errErrorLog(string logText, Exception ex)
        {
            if( ( UtilityIns.GetLogLevel() & LevelError ) == LevelError )
            {
                Logging( LogLevel.ERROR, logText + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace );
            }
        }

        public static void ErrorLog(uint retCode, string logText, Exception ex)
        {
            if ((UtilityIns.GetLogLevel() & LevelError) == LevelError)
            {
                // Braces are doubled because the text becomes part of a string that Logging passes
                // through string.Format. A literal "{id}" is written back out as "{id}".
                var outlog = logText.Replace("{", "{{").Replace("}", "}}");
                // The code is printed as eight uppercase hex digits, so 0x1F becomes "0000001F ".
                Logging(LogLevel.ERROR, string.Format("{0:X8} ", retCode) + outlog + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }
        public static void ErrorLog( Exception ex )
        {
            if( ( UtilityIns.GetLogLevel() & LevelError ) == LevelError )
            {
                Logging( LogLevel.ERROR, ex.Message + Environment.NewLine + ex.StackTrace );
            }
        }

        public static void ErrorLog( uint errorCode, string format, params object[] args )
        {
            if( ( UtilityIns.GetLogLevel() & LevelError ) == LevelError )
            {
                // With no arguments the text is treated as literal and its braces are escaped.
                // With arguments it must be a valid format string, or string.Format throws to the
                // caller.
                var outlog = args.Length == 0 ? format.Replace( "{", "{{" ).Replace( "}", "}}" ) : format;


                Logging( LogLevel.ERROR, string.Format( "{0:X8} ", errorCode ) + string.Format( outlog, args ) );
            }
        }
        
        public static void ErrorLog( string format, params object[] args )
        {
            if( ( UtilityIns.GetLogLevel() & LevelError ) == LevelError )
            {
                var outlog = args.Length == 0 ? format.Replace( "{", "{{" ).Replace( "}", "}}" ) : format;

                Logging( LogLevel.ERROR, string.Format( outlog, args ) );
            }
        }

        /// <summary>
        /// Follows the same brace rule as the ErrorLog format overloads, gated on the info bit 0x2.
        /// </summary>
        public static void InfoLog( string format, params object[] args )
        {
            if( ( UtilityIns.GetLogLevel() & LevelInfo ) == LevelInfo )
            {
                var outlog = args.Length == 0 ? format.Replace( "{", "{{" ).Replace( "}", "}}" ) : format;
                Logging( LogLevel.INFO,  string.Format( outlog, args ) );
            }
        }

        /// <summary>
        /// Maps each function name to the start time of its open measurement. It is not locked, so
        /// concurrent starts or ends can race on it.
        /// </summary>
        private static readonly Dictionary<string, DateTime> FuncTable = new Dictionary<string, DateTime>();
        /// <summary>
        /// Records the start time under the given name. Dictionary.Add throws if that name is still
        /// open, so each start must be closed by PerformLogEnd before the same name starts again.
        /// Times print as minutes.seconds.milliseconds.
        /// </summary>
        public static void PerformLogStart( string function )
        {
            if( ( UtilityIns.GetLogLevel() & LevelPerform ) == LevelPerform )
            {
                DateTime start = System.DateTime.Now;
                FuncTable.Add( function, System.DateTime.Now);
                Logging( LogLevel.INFO, string.Format( "{0} Start {1}", function, start.ToString( "mm.ss.fff" ) ) );
            }
        }

        /// <summary>
        /// Logs the end time, the status as eight lowercase hex digits and the elapsed seconds
        /// since the matching start, then closes the entry. Without a matching start, the lookup
        /// throws KeyNotFoundException and the line is written with "---" instead of a duration.
        /// </summary>
        public static void PerformLogEnd( string function, uint status )
        {
            if( ( UtilityIns.GetLogLevel() & LevelPerform ) == LevelPerform )
            {
                DateTime end = System.DateTime.Now;
                try
                {
                    DateTime start = FuncTable[function];
                    TimeSpan ts = end.Subtract(start);

                    Logging(LogLevel.INFO, string.Format("{0} End   {1} Status {2} Perform {3}", function, end.ToString("mm.ss.fff"), status.ToString("x8"), ts.TotalSeconds));
                    FuncTable.Remove( function );
                }
                catch( Exception )
                {
                    Logging( LogLevel.INFO, string.Format( "{0} End   {1} Status {2} Perform ---", function, end.ToString( "mm.ss.fff" ), status.ToString( "x8" )) );
                }
            }
        }

        /// <summary>
        /// Follows the same brace rule as the other format overloads, gated on the debug bit 0x8.
        /// </summary>
        public static void DebugLog( string format, params object[] args )
        {
            if( ( UtilityIns.GetLogLevel() & LevelDebug ) == LevelDebug )
            {
                var outlog = args.Length == 0 ? format.Replace( "{", "{{" ).Replace( "}", "}}" ) : format;
                Logging( LogLevel.DEBUG, string.Format( outlog, args ) );
            }
        }
        /// <summary>
        /// Returns an empty string instead of throwing, for example on null input.
        /// </summary>
        public static string Base64Encode( byte[] plainData )
        {
            try
            {
                return Convert.ToBase64String(plainData);
            }
            catch( Exception ex )
            {
                // The call binds to ErrorLog(string, params object[]) with ex as the only
                // argument. The text has no placeholder, so the name is logged and the exception
                // details are not. The same holds for the other converters below.
                ErrorLog("Base64Encode", ex );
                return String.Empty;
            }
        }

        /// <summary>
        /// Invalid Base64 or null input is logged and yields an empty array, so callers cannot tell
        /// it apart from an empty encoding.
        /// </summary>
        public static byte[] Base64Decode( string base64Data )
        {
            try
            {
                return Convert.FromBase64String(base64Data );
            }
            catch( Exception ex )
            {
                ErrorLog("Base64Decode", ex );
                return new byte[0];
            }
        }

        /// <summary>
        /// ASCII encoding replaces every character outside 0–127 with '?', so non-ASCII text does
        /// not survive a round trip.
        /// </summary>
        public static byte[] StringToByteArray( string text )
        {
            try
            {
                return Encoding.ASCII.GetBytes( text );
            }
            catch( Exception ex )
            {
                ErrorLog("StringToByteArray",ex );
                return new byte[0];
            }
        }

        /// <summary>
        /// Decodes as UTF-8. Bytes produced by StringToByteArray are ASCII and decode unchanged.
        /// </summary>
        public static string ByteArrayToString(byte[] byteArray)
        {
            try
            {
                return Encoding.UTF8.GetString(byteArray);
            }
            catch (Exception ex)
            {
                ErrorLog("ByteArrayToString", ex);
                return string.Empty;
            }
        }
        /// <summary>
        /// Combines the parts with bitwise OR. Parts that share bits merge and cannot be separated
        /// again from the result.
        /// </summary>
        public static uint ErrorCode( F5frStatus status, ProgramId programId, ComponentId componentId, uint detail )
        {
            return (uint)status | (uint)programId | (uint)componentId | detail ;
        }
        /// <summary>
        /// Replaces any earlier logger rather than adding a second one. Passing null stops
        /// forwarding.
        /// </summary>
        public static void AddExternalLogger(ExternalLogger logger)
        {
            ExtLogger = logger;
        }
        /// <summary>
        /// Truncates the array to dataLength bytes when it is longer. For example 10 bytes with
        /// dataLength 6 drops the last 4. When it is not longer, the same array instance is
        /// returned unchanged. A negative dataLength makes RemoveRange throw.
        /// </summary>
        public static byte[] ZeroSuppress( byte[] inputData, int dataLength )
        {
            var outputData = inputData;
            if( inputData.Length - dataLength > 0 )
            {
                var Buffer = new List<byte>(inputData);
                int removeLen = inputData.Length - dataLength;
                Utility.DebugLog($"dataLength {dataLength} removed {removeLen}");

                Buffer.RemoveRange(dataLength, removeLen);
                outputData = Buffer.ToArray();
            }

            return outputData;
        }
    }

    /// <summary>
    /// Wraps kernel32 imports in virtual methods, so a subclass handed to
    /// KernelApi.SetWindowsApiInstance can replace the native calls.
    /// </summary>
    public class WindowsApi : IWindowsApi
    {
        [ DllImport( "kernel32.dll" ) ]
        static extern IntPtr GetStdHandle( int handle );

        [ DllImport( "kernel32.dll", SetLastError = true ) ]
        static extern bool ReadFile( IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToRead, out uint lpNumberOfBytesRead, int lpOverlapped );

        [ DllImport( "kernel32.dll", SetLastError = true ) ]
        static extern bool WriteFile( IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToWrite, out uint lpNumberOfBytesWritten, int lpOverlapped );
        [ DllImport( "kernel32.dll", SetLastError = true ) ]
        static extern bool FlushFileBuffers( IntPtr hFile );

        [ DllImport( "kernel32.dll", SetLastError = true,CharSet = CharSet.Unicode )]
        static extern UInt32 GetPrivateProfileString(
          String lpAppName,
          String lpKeyName,
          String lpDefault,
          StringBuilder lpReturnedString,
          UInt32 nSize,
          String lpFileName
          );

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern UInt32 WritePrivateProfileString(
          String lpAppName,
          String lpKeyName,
          String lpString,
          String lpFileName
          );

        public  WindowsApi()
        {
        }

        public virtual IntPtr GetStdHandleWrapper(int handle)
        {
                return GetStdHandle(handle);
        }

        public virtual bool ReadFileWrapper(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToRead, out uint lpNumberOfBytesRead, int lpOverlapped)
        {

                return ReadFile( hFile, lpBuffer, nNumberOfBytesToRead, out lpNumberOfBytesRead, lpOverlapped );
        }

        public virtual bool WriteFileWrapper(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToWrite, out uint lpNumberOfBytesWritten, int lpOverlapped)
        {

            return WriteFile( hFile, lpBuffer, nNumberOfBytesToWrite, out lpNumberOfBytesWritten, lpOverlapped );
        }
        public virtual bool FlushFileBuffersWrapper(IntPtr hFile)
        {

            return FlushFileBuffers( hFile );
        }

        public virtual uint GetPrivateProfileStringWrapper(String lpAppName, String lpKeyName, String lpDefault, StringBuilder lpReturnedString, uint nSize, String lpFileName)
        {
            return GetPrivateProfileString(lpAppName, lpKeyName, lpDefault, lpReturnedString, nSize, lpFileName );
        }
        public virtual uint WritePrivateProfileStringWrapper(String lpAppName, String lpKeyName, String lpString,String lpFileName)
        {
            return WritePrivateProfileString(lpAppName, lpKeyName, lpString, lpFileName );
        }
    }

    /// <summary>
    /// Uses the Win32 standard-handle identifiers: -10 input, -11 output, -12 error. Every native
    /// call goes through WindowsApiInstance.
    /// </summary>
    public class KernelApi : IKernelApi
    {
        private const int StdIn = -10;
        private const int StdOut = -11;
        private const int StdErr = -12;
        private const int CapacitySize = 256;
        private WindowsApi WindowsApiInstance;

        public KernelApi()
        {
            WindowsApiInstance = new WindowsApi();
        }

        /// <summary>
        /// Swaps the native-call layer used by every later KernelApi call. Already-running calls
        /// keep the instance they read.
        /// </summary>
        public void SetWindowsApiInstance(
            WindowsApi instance
            )
        {
            WindowsApiInstance = instance;
        }

        /// <summary>
        /// 標準入力
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public virtual bool ReadStdIn( out byte[] buffer )
        {
            // Reads one framed message: a 4-byte length in machine byte order (little-endian on
            // Windows x86/x64), then exactly that many payload bytes. Bytes 05 00 00 00 announce a
            // 5-byte payload. It returns false, with buffer null or partly filled, on a failed or
            // zero-byte read or a zero length.
            buffer = null;

            var bufferSize = new byte[ 4 ];

            try
            {
                IntPtr handle = WindowsApiInstance.GetStdHandleWrapper(StdIn);

                bool readRet;
                uint readLength;

                readRet = WindowsApiInstance.ReadFileWrapper(handle, bufferSize, (uint)bufferSize.Length, out readLength, 0);
                if (readRet == false || readLength == 0)
                    return false;

                var length = BitConverter.ToUInt32(bufferSize, 0);
                Utility.DebugLog("readRet {0} received Length {1}", readRet, length.ToString());
                if (length == 0)
                {
                    Utility.DebugLog("ReadFile GetLasterror {0}", Marshal.GetLastWin32Error().ToString());
                    return false;
                }

                buffer = new byte[length];
                // A pipe may hand a large message over in several reads: read until all of it is in.
                for (uint total = 0; total < length; total += readLength)
                {
                    // Each pass asks only for the bytes still missing and copies what arrived to
                    // offset total. The loop ends when total reaches length.
                    var part = new byte[length - total];
                    readRet = WindowsApiInstance.ReadFileWrapper(handle, part, length - total, out readLength, 0);
                    if (readRet == false || readLength == 0)
                    {
                        return false;
                    }
                    Array.Copy(part, 0, buffer, total, readLength);
                }
                Utility.DebugLog($"received data {Encoding.ASCII.GetString(buffer)}");
                return true;
            }
            catch (Exception ex)
            {
                // This binds to the format overload with ex as the argument, so only the text is
                // logged.
                Utility.ErrorLog("ReadFile Exception ", ex);
                return false;
            }
        }

        public virtual bool WriteStdOut(string buffer)
        {
            try
            {
                return WriteStdFile(StdOut, buffer);
            }
            catch (Exception ){
                return false;
            }
        }
        public virtual bool WriteStdErr(string buffer)
        {
            try
            {
                return WriteStdFile(StdErr, buffer);
            }
            catch (Exception ){
                return false;
            }
        }

        /// <summary>
        /// Writes the same framing ReadStdIn expects: the ASCII byte count as 4 bytes, then the
        /// bytes, then a flush. OutputToFile sends every log line here through WriteStdErr, so
        /// failures on the error handle are not logged; logging them would call back into the
        /// logger.
        /// </summary>
        private bool WriteStdFile( int stdHandle, string outMessage )
        {
            IntPtr handle = WindowsApiInstance.GetStdHandleWrapper(stdHandle);

            byte[] target = Utility.StringToByteArray( outMessage );
            int length = target.Length;
            byte[] sendLen = BitConverter.GetBytes( length );

            bool writeRet;
            uint writeLength;
            writeRet = WindowsApiInstance.WriteFileWrapper( handle, sendLen, ( uint )4, out writeLength, 0 );
            if( writeRet == false || writeLength == 0 )
            {
                if(stdHandle != StdErr)
                    Utility.ErrorLog( "WriteFile Fail Ret {0} WriteByte {1}", writeRet, writeLength );
                return false;
            }

            // A short write is not detected here; only a false return fails the call.
            writeRet = WindowsApiInstance.WriteFileWrapper( handle, target, ( uint )length, out writeLength, 0 );
            if( writeRet == false )
            {
                if(stdHandle != StdErr)
                    Utility.ErrorLog( "WriteFile fail" );
                return false;
            }

            if(stdHandle != StdErr)
                Utility.DebugLog( "writeLen {0} Data {1} ret {2} written {3}", length, outMessage, writeRet.ToString(), writeLength );

            WindowsApiInstance.FlushFileBuffersWrapper( handle );
            return true;
        }

        /// <summary>
        /// Returns the INI value, or "none" when the key or file is missing. The buffer holds 256
        /// characters, so longer values come back truncated.
        /// </summary>
        public virtual string GetProfileString( string pathName, string sectionName, string keyName )
        {
            StringBuilder result = new StringBuilder(CapacitySize);

            WindowsApiInstance.GetPrivateProfileStringWrapper( sectionName, keyName, "none", result, Convert.ToUInt32(result.Capacity), pathName );

            return result.ToString();
        }

        /// <summary>
        /// Writes the value under the given section and key, ignoring the native result.
        /// </summary>
        public virtual void WriteProfileString( string pathName, string sectionName, string keyName, string value )
        {
            WindowsApiInstance.WritePrivateProfileStringWrapper( sectionName, keyName, value, pathName );
        }
    }
}
