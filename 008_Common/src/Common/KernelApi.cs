/*
 * Declares two interfaces for console and profile-file access. IKernelApi offers byte reads from
 * standard input, string writes to standard output and standard error, and reads and writes of
 * INI-style profile values. IWindowsApi lists wrappers whose parameters follow the Win32 functions
 * with the same base names.
 */
using System;
using System.Text;

namespace Common
{
    public interface IKernelApi
    {
        bool ReadStdIn(out byte[] buffer);
        bool WriteStdOut(string buffer);
        bool WriteStdErr(string buffer);
        String GetProfileString( String pathName, String sectionName, String keyName );
        void WriteProfileString( String pathName, String sectionName, String keyName, String value );
    }
    public interface IWindowsApi
    {
        IntPtr GetStdHandleWrapper(int handle);
        bool ReadFileWrapper(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToRead, out uint lpNumberOfBytesRead, int lpOverlapped);
        bool WriteFileWrapper(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToWrite, out uint lpNumberOfBytesWritten, int lpOverlapped);
        bool FlushFileBuffersWrapper(IntPtr hFile);
        /// <summary>
        /// As in the Win32 call, ReturnedString receives the value and nSize gives its capacity in
        /// characters.
        /// </summary>
        uint GetPrivateProfileStringWrapper(String lpAppName, String lpKeyName, String lpDefault, StringBuilder ReturnedString, uint nSize, String lpFileName);
        uint WritePrivateProfileStringWrapper(String lpAppName, String lpKeyName, String lpString, String lpFileName);
    }

}
