/*
 * Declares a COM video adjustment interface by its GUID so a camera's brightness, contrast and
 * similar settings can be read and set.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using MediaFoundation;

namespace CameraDAO.MFController
{
    /// <summary>
    /// メディアデータを操作するインターフェイス
    /// </summary>
    [Guid("C6E13360-30AC-11D0-A18C-00A0C9118956"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), SuppressUnmanagedCodeSecurity]
    [ComImportAttribute]
    public interface IAMVideoProcAmp
    {
        /// <summary>
        /// PreserveSig makes each method return its HResult instead of throwing. The methods must
        /// stay in this order to match the native vtable.
        /// </summary>
        [PreserveSig]
        HResult GetRange(
                [In] VideoProcAmpProperty Property,
                out int pMin,
                out int pMax,
                out int pSteppingDelta,
                out int pDefault,
                out VideoProcAmpFlags pCapsFlags);

        [PreserveSig]
        HResult Set(
            [In] VideoProcAmpProperty Property,
            [In] int lValue,
            [In] VideoProcAmpFlags Flags);

        [PreserveSig]
        HResult Get(
                [In] VideoProcAmpProperty Property,
                out int lValue,
                out VideoProcAmpFlags Flags);
    }
}
