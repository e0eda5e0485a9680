// Stand-in for the Media Foundation .NET wrapper's helper class MF and MFExtern (Windows Media
// Foundation, the host's camera stack). It is plain: it lists no capture device and creates no
// device source or reader, so the camera code of 006, 018 and 019 runs and reports "no camera".
using System;
using MediaFoundation.ReadWrite;

namespace MediaFoundation
{
    public static class MF
    {
        /// <summary>No video capture device exists here: an empty list.</summary>
        public static HResult EnumVideoDeviceSources(out IMFActivate[] devices)
        {
            devices = new IMFActivate[0];
            return HResult.S_OK;
        }

        /// <summary>No symbolic link names a device here.</summary>
        public static HResult CreateVideoDeviceSource(string symLink, out IMFMediaSource source)
        {
            source = null;
            return HResult.E_FAIL;
        }

        public static HResult CreateSourceReaderFromMediaSource(IMFMediaSource source, IMFAttributes attributes, out IMFSourceReader reader)
        {
            reader = null;
            return HResult.E_FAIL;
        }

        public static HResult CreateSourceReaderFromMediaSource(IMFMediaSource source, out IMFSourceReader reader)
        {
            return CreateSourceReaderFromMediaSource(source, null, out reader);
        }

        // The objects below come from the host's Media Foundation; they are only asked for once a
        // device source exists, which never happens here.
        public static IMFAttributes CreateAttributes(int initialSize)
        {
            throw new NotSupportedException("Media Foundation is not present on this host.");
        }

        public static IMFMediaType CreateMediaType()
        {
            throw new NotSupportedException("Media Foundation is not present on this host.");
        }

        public static IMFSample CreateSample()
        {
            throw new NotSupportedException("Media Foundation is not present on this host.");
        }

        public static IMFMediaBuffer CreateMemoryBuffer(int maxLength)
        {
            throw new NotSupportedException("Media Foundation is not present on this host.");
        }
    }

    /// <summary>How much of Media Foundation a start-up brings up.</summary>
    public enum MFStartup
    {
        Full = 0
    }

    public static class MFExtern
    {
        /// <summary>Nothing to bring up here.</summary>
        public static HResult MFStartup(int version, MFStartup flags)
        {
            return HResult.S_OK;
        }

        public static HResult MFShutdown()
        {
            return HResult.S_OK;
        }
    }
}
