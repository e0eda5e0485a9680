// Stand-in for the Media Foundation .NET wrapper's COM interfaces (Windows Media Foundation). Only
// the members that 006, 018 and 019 call; nothing here implements them, as no device is found.
using System;
using MediaFoundation.Misc;

namespace MediaFoundation
{
    /// <summary>
    /// These are plain interfaces with only the members called; the wrapper's interfaces carry COM
    /// import attributes and more members.
    /// </summary>
    public interface IMFAttributes
    {
        HResult GetString(Guid key, out string value);
        HResult GetGUID(Guid key, out Guid value);
        HResult GetUINT32(Guid key, out uint value);
        HResult GetSize(Guid key, out uint width, out uint height);
        HResult SetGUID(Guid key, Guid value);
        HResult SetUINT32(Guid key, int value);
        HResult SetUnknown(Guid key, object value);
        HResult CopyAllItems(IMFAttributes dest);
        HResult UnlockStore();
    }

    public interface IMFActivate : IMFAttributes
    {
    }

    public interface IMFMediaType : IMFAttributes
    {
    }

    public interface IMFMediaSource
    {
        HResult CreatePresentationDescriptor(out IMFPresentationDescriptor descriptor);
        HResult Start(IMFPresentationDescriptor descriptor, Guid timeFormat, ConstPropVariant startPosition);
        HResult Stop();
        HResult Pause();
        HResult Shutdown();
    }

    public interface IMFPresentationDescriptor
    {
        HResult GetStreamDescriptorCount(out int count);
        HResult GetStreamDescriptorByIndex(int index, out bool selected, out IMFStreamDescriptor descriptor);
    }

    public interface IMFStreamDescriptor
    {
        HResult GetMediaTypeHandler(out IMFMediaTypeHandler handler);
    }

    public interface IMFMediaTypeHandler
    {
        HResult GetMediaTypeCount(out int count);
        HResult GetMediaTypeByIndex(int index, out IMFMediaType type);
        HResult SetCurrentMediaType(IMFMediaType type);
    }

    public interface IMFSample : IMFAttributes
    {
        HResult GetBufferByIndex(int index, out IMFMediaBuffer buffer);
        HResult AddBuffer(IMFMediaBuffer buffer);
        HResult RemoveAllBuffers();
    }

    public interface IMFMediaBuffer
    {
        HResult Lock(out IntPtr buffer, out int maxLength, out int currentLength);
        HResult Unlock();
    }

    /// <summary>
    /// Declares no members here, while the wrapper's IMFMediaEvent has getters for the event's
    /// type, status and value.
    /// </summary>
    public interface IMFMediaEvent
    {
    }
}
