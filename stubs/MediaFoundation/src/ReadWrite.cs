// Stand-in for the Media Foundation .NET wrapper's source reader types (namespace
// MediaFoundation.ReadWrite, Windows Media Foundation's IMFSourceReader).
using System;

namespace MediaFoundation.ReadWrite
{
    /// <summary>Special stream indexes; the code's own anyStreamIndex is -2.</summary>
    public enum MF_SOURCE_READER : int
    {
        AnyStream = -2,
        AllStreams = -2,
    }

    [Flags]
    public enum MF_SOURCE_READER_CONTROL_FLAG
    {
        None = 0,
    }

    [Flags]
    public enum MF_SOURCE_READER_FLAG
    {
        None = 0,
    }

    public interface IMFSourceReader
    {
        HResult ReadSample(int streamIndex, MF_SOURCE_READER_CONTROL_FLAG controlFlags, out int actualStreamIndex,
            out MF_SOURCE_READER_FLAG streamFlags, out long timestamp, out IMFSample sample);
        HResult Flush(int streamIndex);
    }

    public interface IMFSourceReaderCallback
    {
        HResult OnReadSample(HResult hrStatus, int streamIndex, MF_SOURCE_READER_FLAG streamFlags, long timestamp, IMFSample sample);
        HResult OnFlush(int streamIndex);
        HResult OnEvent(int streamIndex, IMFMediaEvent mediaEvent);
    }
}
