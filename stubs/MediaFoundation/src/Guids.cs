// Stand-in for the Media Foundation .NET wrapper's attribute keys (MFAttributesClsid) and video
// subtypes (MFMediaType). The keys only need to be distinct here; the subtypes follow the FOURCC
// pattern of video format GUIDs.
using System;

namespace MediaFoundation
{
    public static class MFAttributesClsid
    {
        public static readonly Guid MF_DEVSOURCE_ATTRIBUTE_FRIENDLY_NAME = new Guid("3f0a1c01-6b8e-4d52-9c1e-000000000001");
        public static readonly Guid MF_DEVSOURCE_ATTRIBUTE_SOURCE_TYPE = new Guid("3f0a1c01-6b8e-4d52-9c1e-000000000002");
        public static readonly Guid MF_DEVSOURCE_ATTRIBUTE_SOURCE_TYPE_VIDCAP_SYMBOLIC_LINK = new Guid("3f0a1c01-6b8e-4d52-9c1e-000000000003");
        public static readonly Guid MF_MT_FRAME_SIZE = new Guid("3f0a1c01-6b8e-4d52-9c1e-000000000004");
        public static readonly Guid MF_MT_SUBTYPE = new Guid("3f0a1c01-6b8e-4d52-9c1e-000000000005");
        public static readonly Guid MF_MT_DEFAULT_STRIDE = new Guid("3f0a1c01-6b8e-4d52-9c1e-000000000006");
        public static readonly Guid MF_MT_SAMPLE_SIZE = new Guid("3f0a1c01-6b8e-4d52-9c1e-000000000007");
        public static readonly Guid MF_SOURCE_READER_ASYNC_CALLBACK = new Guid("3f0a1c01-6b8e-4d52-9c1e-000000000008");
        public static readonly Guid MF_SOURCE_READER_ENABLE_ADVANCED_VIDEO_PROCESSING = new Guid("3f0a1c01-6b8e-4d52-9c1e-000000000009");
    }

    public static class MFMediaType
    {
        // FOURCC 'MJPG' and D3D format 20 (24-bit RGB) in the video subtype base GUID.
        public static readonly Guid MJPG = new Guid("47504A4D-0000-0010-8000-00AA00389B71");
        public static readonly Guid RGB24 = new Guid("00000014-0000-0010-8000-00AA00389B71");
    }
}
