using System;
using System.Runtime.InteropServices;
using System.Security;
using MediaFoundation;
namespace CameraDAO.MFController
{
    /// <summary>
    /// カメラ動作を制御するインターフェイス
    /// </summary>
    [Guid("C6E13370-30AC-11d0-A18C-00A0C9118956"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), SuppressUnmanagedCodeSecurity]
    [ComImportAttribute]
    public interface IAMCameraControl
    {
        /// <param name="Property"></param>
        /// <param name="pMin">
        /// MinValue
        /// </param>
        /// <param name="pMax">
        /// MaxValue
        /// </param>
        /// <param name="pSteppingDelta"></param>
        /// <param name="pDefault"></param>
        /// <param name="pCapsFlags"></param>
        /// <returns></returns>
        [PreserveSig]
        HResult GetRange(
                [In] CameraControlProperty Property,
                out int pMin,
                out int pMax,
                out int pSteppingDelta,
                out int pDefault,
                out CameraControlFlags pCapsFlags);

        /// <param name="Property"></param>
        /// <param name="lValue"></param>
        /// <param name="Flags"></param>
        /// <returns></returns>
        [PreserveSig]
        HResult Set(
            [In] CameraControlProperty Property,
            [In] int lValue,
            [In] CameraControlFlags Flags);

        /// <param name="Property"></param>
        /// <param name="lValue"></param>
        /// <param name="Flags"></param>
        /// <returns></returns>
        [PreserveSig]
        HResult Get(
                [In] CameraControlProperty Property,
                out int lValue,
                out CameraControlFlags Flags);
    }
}
