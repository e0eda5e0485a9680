/*
 * Each method forwards to one entry point of ocr_mynumber.dll. GetVersion and MynumberRead pin
 * managed arrays so the library can use raw pointers, and they free the handles in finally blocks
 * even when the native call throws.
 */
using EvdeLio;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MNCCamera
{
    public class OcrMynumber
    {
        public static int Init()
        {
            // Logs the working directory before calling into the library; the DLL is loaded by
            // whichever NativeMethods call runs first.
            ReaderLog.Debug("CurrentDirectory:{0}", System.IO.Directory.GetCurrentDirectory());
            return NativeMethods.Init();
        }

        public static int Exit()
        {
            return NativeMethods.Exit();
        }

        public static int GetVersion(out int major, out int minor, out int patch)
        {
            // Single-element arrays, pinned so their addresses stay fixed while the library writes
            // one int through each pointer.
            int[] majorBuffer = new int[1];
            int[] minorBuffer = new int[1];
            int[] patchBuffer = new int[1];
            GCHandle majorHandle = GCHandle.Alloc(majorBuffer, GCHandleType.Pinned);
            GCHandle minorHandle = GCHandle.Alloc(minorBuffer, GCHandleType.Pinned);
            GCHandle patchHandle = GCHandle.Alloc(patchBuffer, GCHandleType.Pinned);
            try
            {
                int ret = NativeMethods.GetVersion(majorHandle.AddrOfPinnedObject(),
                    minorHandle.AddrOfPinnedObject(), patchHandle.AddrOfPinnedObject());
                major = majorBuffer[0];
                minor = minorBuffer[0];
                patch = patchBuffer[0];
                return ret;
            }
            finally
            {
                majorHandle.Free();
                minorHandle.Free();
                patchHandle.Free();
            }
        }

        public static int SetParameter(int key, string value)
        {
            // Capacity equals value.Length, so a null value throws here before any native call.
            StringBuilder sb = new StringBuilder(value, value.Length);
            return NativeMethods.SetParameter(key, sb);
        }

        public static int GetParameter(int key, ref string value)
        {
            // The library gets a buffer sized from this capacity of 6 characters, and value
            // becomes whatever it wrote.
            StringBuilder sb = new StringBuilder(6);

            int ret = NativeMethods.GetParameter(key, sb);
            value = sb.ToString();

            return ret;
        }


        public static int MynumberRead(byte[] image, int width, int height, ref string birth, ref string expiration, ref string security)
        {
            // Pinned for the whole native call so the library can read the image through a raw
            // pointer.
            GCHandle imageHandle = GCHandle.Alloc(image, GCHandleType.Pinned);
            // Output capacities are 6 characters for birth and 4 each for expiration and security.
            // The ref strings are replaced only when the native call returns.
            StringBuilder sbBirth = new StringBuilder(6);
            StringBuilder sbExpiration = new StringBuilder(4);
            StringBuilder sbSecurity = new StringBuilder(4);
            int ret = 0;

            try
            {
                ret = NativeMethods.MynumberRead(imageHandle.AddrOfPinnedObject(),
                    width, height, sbBirth, sbExpiration, sbSecurity);

                birth = sbBirth.ToString();
                expiration = sbExpiration.ToString();
                security = sbSecurity.ToString();

                return ret;
            }
            finally
            {
                imageHandle.Free();
            }
        }


        /// <summary>
        /// Entry points of ocr_mynumber.dll. With no CharSet given, StringBuilder arguments marshal
        /// as ANSI buffers that the library can write into.
        /// </summary>
        private static class NativeMethods
        {
            [DllImport("ocr_mynumber.dll", EntryPoint = "OcrMynumberInit")]
            internal static extern int Init();

            [DllImport("ocr_mynumber.dll", EntryPoint = "OcrMynumberExit")]
            internal static extern int Exit();

            [DllImport("ocr_mynumber.dll", EntryPoint = "OcrMynumberGetVersion")]
            internal static extern int GetVersion(IntPtr major, IntPtr minor, IntPtr patch);

            [DllImport("ocr_mynumber.dll", EntryPoint = "SetMynumberParameter")]
            internal static extern int SetParameter(int key, StringBuilder value);

            [DllImport("ocr_mynumber.dll", EntryPoint = "GetMynumberParameter")]
            internal static extern int GetParameter(int key, StringBuilder value);


            [DllImport("ocr_mynumber.dll", EntryPoint = "OcrMynumberRead")]
            internal static extern int MynumberRead(
            IntPtr image,
            int width,
            int height,
            StringBuilder birth,
            StringBuilder expiration,
            StringBuilder security);
        }
    }
}
