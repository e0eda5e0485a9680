// Stand-in for the Media Foundation .NET wrapper's transform types (namespace
// MediaFoundation.Transform, Windows Media Foundation's video processor MFT).
using System;

namespace MediaFoundation.Transform
{
    public enum MFTProcessOutputFlags
    {
        None = 0,
    }

    public enum ProcessOutputStatus
    {
        None = 0,
    }

    public struct MFTOutputDataBuffer
    {
        public int dwStreamID;
        public IntPtr pSample;
        public int dwStatus;
        public IntPtr pEvents;
    }

    public interface IMFTransform
    {
        HResult SetInputType(int streamId, IMFMediaType type, int flags);
        HResult SetOutputType(int streamId, IMFMediaType type, int flags);
        HResult ProcessInput(int streamId, IMFSample sample, int flags);
        HResult ProcessOutput(MFTProcessOutputFlags flags, int bufferCount, MFTOutputDataBuffer[] buffers, out ProcessOutputStatus status);
    }

    /// <summary>The host's video processor; only reached once a device source exists.</summary>
    public class VideoProcessorMFT
    {
        public VideoProcessorMFT()
        {
            throw new NotSupportedException("Media Foundation is not present on this host.");
        }
    }
}
