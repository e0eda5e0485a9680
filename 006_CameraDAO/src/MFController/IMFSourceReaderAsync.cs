/*
 * Redeclares a Media Foundation source reader interface for internal use, with ReadSample taking
 * raw pointers so it can be called while results arrive through a callback. Every method returns
 * its HResult rather than throwing, and the declared order must match the native vtable.
 */
using MediaFoundation;
using MediaFoundation.Misc;
using MediaFoundation.ReadWrite;
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace CameraDAO.MFController
{
    /// <summary>
    /// メディアデータを取得するインターフェイス
    /// </summary>
    [Guid("70ae66f2-c809-4e4f-8915-bdcb406b7993"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), SuppressUnmanagedCodeSecurity]
    [ComImport]
    internal interface IMFSourceReaderAsync
    {
        [PreserveSig]
        HResult GetStreamSelection(
          int dwStreamIndex,
          [MarshalAs(UnmanagedType.Bool)] out bool pfSelected
        );

        [PreserveSig]
        HResult SetStreamSelection(
          int dwStreamIndex,
          [MarshalAs(UnmanagedType.Bool)] bool fSelected
        );

        [PreserveSig]
        HResult GetNativeMediaType(
          int dwStreamIndex,
          int dwMediaTypeIndex,
          out IMFMediaType ppMediaType
        );

        [PreserveSig]
        HResult GetCurrentMediaType(
          int dwStreamIndex,
          out IMFMediaType ppMediaType
        );

        /// <summary>
        /// pdwReserved is marshalled in and out as an MFInt wrapper rather than a plain int.
        /// </summary>
        [PreserveSig]
        HResult SetCurrentMediaType(
          int dwStreamIndex,
          [In, Out] MFInt pdwReserved,
          IMFMediaType pMediaType
        );

        [PreserveSig]
        HResult SetCurrentPosition(
          [In, MarshalAs(UnmanagedType.LPStruct)] Guid guidTimeFormat,
          [In, MarshalAs(UnmanagedType.LPStruct)] ConstPropVariant varPosition
        );

        /// <summary>
        /// The IntPtr parameters let callers pass IntPtr.Zero for all four outputs, which Media
        /// Foundation requires when the reader has a callback. The sample is then delivered through
        /// IMFSourceReaderCallback.OnReadSample.
        /// </summary>
        [PreserveSig]
        HResult ReadSample(
          int dwStreamIndex,
          MF_SOURCE_READER_CONTROL_FLAG dwControlFlags,
          IntPtr pdwActualStreamIndex,
          IntPtr pdwStreamFlags,
          IntPtr pllTimestamp,
          IntPtr ppSample
        );

        [PreserveSig]
        HResult Flush(
          int dwStreamIndex
        );

        /// <summary>
        /// The service comes back as a raw IUnknown in object form, and the caller casts it to the
        /// requested interface.
        /// </summary>
        [PreserveSig]
        HResult GetServiceForStream(
          int dwStreamIndex,
          [In, MarshalAs(UnmanagedType.LPStruct)] Guid guidService,
          [In, MarshalAs(UnmanagedType.LPStruct)] Guid riid,
          [Out, MarshalAs(UnmanagedType.IUnknown)] out object ppvObject
        );

        /// <summary>
        /// The custom PVMarshaler carries pvarAttribute both ways so the reader can fill it in
        /// place.
        /// </summary>
        [PreserveSig]
        HResult GetPresentationAttribute(
          int dwStreamIndex,
          [In, MarshalAs(UnmanagedType.LPStruct)] Guid guidAttribute,
          [In, Out, MarshalAs(UnmanagedType.CustomMarshaler,
                              MarshalTypeRef = typeof(PVMarshaler),
                              MarshalCookie = "IMFSourceReader.GetPresentationAttribute")] PropVariant pvarAttribute
        );
    }
}
