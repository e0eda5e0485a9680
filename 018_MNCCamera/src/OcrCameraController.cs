/*
 * Finds the Media Foundation capture device whose friendly name contains a given text, records its
 * image and focus settings, and streams its frames into a shared Bitmap. Open reapplies the stored
 * settings, picks a media type near the requested size and starts a background task. That task
 * reads samples, converts non-RGB24 ones to RGB24 with a video processor transform, and swaps each
 * frame in under frameLock while signalling updateFrameEvent. Read hands out clones, and Release
 * stops the task before shutting the source down. Set the frame size and fps before calling Open.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using MediaFoundation;
using MediaFoundation.ReadWrite;
using MediaFoundation.Transform;
using CameraDAO.MFController;
using EvdeLio;

namespace MNCCamera
{
    public class OcrCameraController
    {
        private string cameraName;

        /// <summary>
        /// Set by ConnectCamera as soon as a device name matches, whether or not its media source
        /// could be created.
        /// </summary>
        private bool isConnected;
        /// <summary>
        /// True between a successful Open and Release. The capture loop runs only while it stays
        /// true, so Release clearing it is what ends the task.
        /// </summary>
        private bool isOpend;

        DeviceItem deviceItem;
        /// <summary>
        /// Source created by Open and used by the capture task and the property getters; Release
        /// shuts it down and sets it to null.
        /// </summary>
        IMFMediaSource mediaSource;
        /// <summary>
        /// Manual-reset event, reset when a new frame is being stored and set afterwards. It stays
        /// set between frames, so after the first frame Read waits only while a swap is in
        /// progress.
        /// </summary>
        private ManualResetEventSlim updateFrameEvent = new ManualResetEventSlim();
        private Task updateTask;
        /// <summary>
        /// Requested frame size, which GetMediaItem compares media types against. At the default 0
        /// no type matches, so the first type found is used.
        /// </summary>
        private int frameWidth;
        private int frameHeight;
        private MediaItem mediaItem = null;
        /// <summary>
        /// Frames per second, used for the capture loop's pause between reads; 30 gives 33 ms. It
        /// must be positive before Open.
        /// </summary>
        private double fps;

        /// <summary>
        /// Settings and their auto/manual flags are read from the device by GetCameraDefaultSetting
        /// and overwritten by the Set* methods. ApplySettings writes them back on each Open.
        /// </summary>
        private int brightness;
        private VideoProcAmpFlags brightnessAmpFlag;
        private int saturation;
        private VideoProcAmpFlags saturationAmpFlag;
        private int hue;
        private VideoProcAmpFlags hueAmpFlag;
        private int contrast;
        private VideoProcAmpFlags contrastAmpFlag;
        private int sharpness;
        private VideoProcAmpFlags sharpnessAmpFlag;
        private int gamma;
        private VideoProcAmpFlags gammaAmpFlag;
        private int gain;
        private VideoProcAmpFlags gainAmpFlag;
        private int focus;
        private CameraControlFlags focusControlFlag;
        private int whiteBalance;
        private VideoProcAmpFlags whiteBalanceAmpFlag;

        /// <summary>
        /// Latest captured frame, owned by this class. ConsumeBuffer replaces and disposes it under
        /// frameLock, and callers only receive clones.
        /// </summary>
        private Bitmap frame = null;
        private readonly object frameLock = new object();

        /// <summary>
        /// Searches for the device at once. A search with no match leaves IsConnected false rather
        /// than throwing.
        /// </summary>
        public OcrCameraController(string cameraName)
        {
            this.cameraName = cameraName;

            ConnectCamera(this.cameraName);
        }

        public string GetDeviceInfoMessage()
        {
            if (deviceItem == null) return "ocr camera is not connected.";
            // Each { and } in the name and symbolic link becomes [ or ], so the text holds no
            // braces that a composite format string would read as placeholders.
            return "ocr camera information=[" +
                "Name=" + deviceItem.Name.Replace("{", "[").Replace("}", "]") +
                ", Type=" + deviceItem.Type.ToString() +
                ", SymLink=" + deviceItem.SymLink.Replace("{", "[").Replace("}", "]") + "]";
        }

        public string GetMediaInfoMessage()
        {
            if (mediaItem == null) return "ocr media source is empty";
            return "ocr media source information=[" +
                "Name=" + mediaItem.Name.Replace("{", "[").Replace("}", "]") + "]";
        }

        /// <summary>
        /// Enumerates the video capture devices and takes the first whose friendly name contains
        /// cameraName as an ordinal, case-sensitive substring. An empty cameraName therefore
        /// matches the first device.
        /// </summary>
        private bool ConnectCamera(string cameraName)
        {
            isConnected = false;

            // カメラ一覧を取得
            IMFActivate[] devices;
            MF.EnumVideoDeviceSources(out devices);

            // Each device examined, up to and including the match, is added here and released when
            // the block ends.
            using (var comList = new ComReleaser())
            {
                foreach (var device in devices)
                {
                    comList.Add(device);

                    string name;
                    device.GetString(MFAttributesClsid.MF_DEVSOURCE_ATTRIBUTE_FRIENDLY_NAME, out name);
                    string symLink;
                    device.GetString(MFAttributesClsid.MF_DEVSOURCE_ATTRIBUTE_SOURCE_TYPE_VIDCAP_SYMBOLIC_LINK, out symLink);
                    Guid type;
                    device.GetGUID(
                        MFAttributesClsid.MF_DEVSOURCE_ATTRIBUTE_SOURCE_TYPE,
                        out type);

                    if (!name.Contains(cameraName))
                    {
                        continue;
                    }

                    deviceItem = new DeviceItem()
                    {
                        Name = name,
                        Type = type,
                        SymLink = symLink
                    };

                    // カメラ接続確認
                    HResult hr;
                    // This local shadows the field, so the source created for this check is not
                    // the one Open later uses.
                    IMFMediaSource mediaSource;
                    hr = MF.CreateVideoDeviceSource(deviceItem.SymLink, out mediaSource);
                    // The name match alone marks the camera connected; the creation result only
                    // decides whether default settings are read.
                    isConnected = true;

                    if (hr != HResult.S_OK)
                    {
                        break;
                    }

                    // Captures the device's current values and flags, so an Open with no prior
                    // Set* call writes back what the device already had.
                    GetCameraDefaultSetting(mediaSource);

                    break;
                }
            }

            return isConnected;
        }

        public bool IsConnected()
        {
            return isConnected;
        }

        /// <summary>
        /// Requires a matched device, because deviceItem.SymLink is read directly. If creating the
        /// source fails, isOpend stays false and nothing else changes, so Open can be called again.
        /// </summary>
        public void Open()
        {
            if (isOpend)
            { return; }

            HResult hr;
            IMFMediaSource mediaSource;
            hr = MF.CreateVideoDeviceSource(deviceItem.SymLink, out mediaSource);
            this.mediaSource = mediaSource;
            isOpend = (hr == HResult.S_OK);

            if (isOpend)
            {
                // Each session starts without a frame, so Read returns false until the new task
                // stores one.
                frame = null;

                // Settings reach the device before the media type is chosen and before any sample
                // is read.
                ApplySettings(this.mediaSource);

                // Must come before the task starts, because UpdateCapture reads mediaItem's
                // indexes, size and subtype.
                mediaItem = GetMediaItem(deviceItem);

                updateTask = Task.Factory.StartNew(UpdateCapture);
            }
        }

        /// <summary>
        /// Reads the live value and auto/manual flag of eight proc-amp properties and of focus into
        /// the fields.
        /// </summary>
        private void GetCameraDefaultSetting(IMFMediaSource mediaSource)
        {
            IAMCameraControl cameraControl = mediaSource as IAMCameraControl;
            IAMVideoProcAmp videoProcAmp = mediaSource as IAMVideoProcAmp;

            videoProcAmp.Get(VideoProcAmpProperty.Brightness, out brightness, out brightnessAmpFlag);
            videoProcAmp.Get(VideoProcAmpProperty.Saturation, out saturation, out saturationAmpFlag);
            videoProcAmp.Get(VideoProcAmpProperty.Hue, out hue, out hueAmpFlag);
            videoProcAmp.Get(VideoProcAmpProperty.Contrast, out contrast, out contrastAmpFlag);
            videoProcAmp.Get(VideoProcAmpProperty.Sharpness, out sharpness, out sharpnessAmpFlag);
            videoProcAmp.Get(VideoProcAmpProperty.Gamma, out gamma, out gammaAmpFlag);
            videoProcAmp.Get(VideoProcAmpProperty.Gain, out gain, out gainAmpFlag);
            cameraControl.Get(CameraControlProperty.Focus, out focus, out focusControlFlag);
            videoProcAmp.Get(VideoProcAmpProperty.WhiteBalance, out whiteBalance, out whiteBalanceAmpFlag);
        }

        /// <summary>
        /// Writes the nine stored values back with their flags. A property still carrying the
        /// device's Auto flag is handed back as Auto.
        /// </summary>
        private void ApplySettings(IMFMediaSource mediaSource)
        {
            IAMCameraControl cameraControl = mediaSource as IAMCameraControl;
            IAMVideoProcAmp videoProcAmp = mediaSource as IAMVideoProcAmp;

            videoProcAmp.Set(VideoProcAmpProperty.Brightness, brightness, brightnessAmpFlag);
            videoProcAmp.Set(VideoProcAmpProperty.Saturation, saturation, saturationAmpFlag);
            videoProcAmp.Set(VideoProcAmpProperty.Hue, hue, hueAmpFlag);
            videoProcAmp.Set(VideoProcAmpProperty.Contrast, contrast, contrastAmpFlag);
            videoProcAmp.Set(VideoProcAmpProperty.Sharpness, sharpness, sharpnessAmpFlag);
            videoProcAmp.Set(VideoProcAmpProperty.Gamma, gamma, gammaAmpFlag);
            videoProcAmp.Set(VideoProcAmpProperty.Gain, gain, gainAmpFlag);
            cameraControl.Set(CameraControlProperty.Focus, focus, focusControlFlag);
            videoProcAmp.Set(VideoProcAmpProperty.WhiteBalance, whiteBalance, whiteBalanceAmpFlag);
        }

        /// <summary>
        /// Scans every stream and media type of a fresh source and picks one. An exact
        /// width-and-height match returns at once; otherwise the last type matching either
        /// dimension wins, and failing that, the first type seen. For a 1280x720 request over
        /// 640x480, 1280x960 and 1920x1080, the result is 1280x960: 640x480 is taken first, then
        /// replaced by the width match, and 1920x1080 matches neither dimension.
        /// </summary>
        private MediaItem GetMediaItem(DeviceItem camera)
        {
            uint width;
            uint height;
            uint stride;
            uint sampleSize;
            MediaItem mediaItem = null;

            // This source is separate from this.mediaSource. Disposing the releaser stops, shuts
            // down and releases it, also on the early return.
            using (ComReleaser comList = new ComReleaser())
            {
                IMFMediaSource mediaSource;
                MF.CreateVideoDeviceSource(deviceItem.SymLink, out mediaSource);
                comList.Add(mediaSource);

                IMFPresentationDescriptor presentationDescriptor;
                mediaSource.CreatePresentationDescriptor(out presentationDescriptor);
                comList.Add(presentationDescriptor);

                int numberOfStreams;
                presentationDescriptor.GetStreamDescriptorCount(out numberOfStreams);
                for (int descIndex = 0; descIndex < numberOfStreams; ++descIndex)
                {
                    bool selected;
                    IMFStreamDescriptor streamDescriptor;
                    presentationDescriptor.GetStreamDescriptorByIndex(descIndex, out selected, out streamDescriptor);
                    comList.Add(streamDescriptor);

                    IMFMediaTypeHandler mediaTypeHandler;
                    streamDescriptor.GetMediaTypeHandler(out mediaTypeHandler);
                    comList.Add(mediaTypeHandler);

                    // enumerate an item type
                    int numberMediaTypes;
                    mediaTypeHandler.GetMediaTypeCount(out numberMediaTypes);
                    for (int typeIndex = 0; typeIndex < numberMediaTypes; ++typeIndex)
                    {
                        IMFMediaType mediaType;
                        mediaTypeHandler.GetMediaTypeByIndex(typeIndex, out mediaType);
                        comList.Add(mediaType);

                        mediaType.GetSize(MFAttributesClsid.MF_MT_FRAME_SIZE, out width, out height);
                        Guid subtype;
                        mediaType.GetGUID(MFAttributesClsid.MF_MT_SUBTYPE, out subtype);
                        // The stride is read as unsigned but cast to int below. A bottom-up
                        // format's negative stride therefore stays negative, and ConsumeBuffer
                        // flips the image on that sign.
                        mediaType.GetUINT32(MFAttributesClsid.MF_MT_DEFAULT_STRIDE, out stride);
                        mediaType.GetUINT32(MFAttributesClsid.MF_MT_SAMPLE_SIZE, out sampleSize);

                        if (frameWidth == width && frameHeight == height)
                        {
                            // Name reads like "#0.3: 1280x720, <subtype field name>, 2560,
                            // 1843200"; the subtype part is empty when GetSubTypeName finds no
                            // match.
                            return mediaItem = new MediaItem()
                            {
                                Name = $"#{descIndex}.{typeIndex}: {width}x{height}, {GetSubTypeName(subtype)}, {(int)stride}, {sampleSize}",
                                DescIndex = descIndex,
                                TypeIndex = typeIndex,
                                Width = (int)width,
                                Height = (int)height,
                                Stride = (int)stride,
                                SampleSize = (int)sampleSize,
                                DeviceItem = camera,
                                SubType = subtype
                        };
                        }

                        // A type matching only one dimension replaces any earlier pick, including
                        // an earlier partial match.
                        if (frameWidth == width || frameHeight == height)
                        {
                            mediaItem = new MediaItem()
                            {
                                Name = $"#{descIndex}.{typeIndex}: {width}x{height}, {GetSubTypeName(subtype)}, {(int)stride}, {sampleSize}",
                                DescIndex = descIndex,
                                TypeIndex = typeIndex,
                                Width = (int)width,
                                Height = (int)height,
                                Stride = (int)stride,
                                SampleSize = (int)sampleSize,
                                DeviceItem = camera,
                                SubType = subtype
                            };
                        }
                        else if (mediaItem == null)
                        {
                            // Fallback, kept only while nothing better has been seen.
                            mediaItem = new MediaItem()
                            {
                                Name = $"#{descIndex}.{typeIndex}: {width}x{height}, {GetSubTypeName(subtype)}, {(int)stride}, {sampleSize}",
                                DescIndex = descIndex,
                                TypeIndex = typeIndex,
                                Width = (int)width,
                                Height = (int)height,
                                Stride = (int)stride,
                                SampleSize = (int)sampleSize,
                                DeviceItem = camera,
                                SubType = subtype
                            };
                        }
                    }
                }
            }
            return mediaItem;
        }

        /// <summary>
        /// Uses reflection to find the public static Guid field of MFMediaType that equals subType
        /// and returns its name, or null when none matches.
        /// </summary>
        private object GetSubTypeName(Guid subType)
        {
            var fields = typeof(MFMediaType).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            foreach (var field in fields)
            {
                if (field.FieldType == typeof(Guid) && subType == (Guid)field.GetValue(null))
                {
                    return field.Name;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs on the background task until isOpend turns false. It selects the chosen stream and
        /// media type on this.mediaSource and wraps the source in a synchronous source reader. Each
        /// sample is then either copied as RGB24 into the frame or first passed through the video
        /// processor transform. If no reader can be created, the task ends at once while isOpend
        /// stays true.
        /// </summary>
        private void UpdateCapture()
        {
            using (var comReleaser = new ComReleaser())
            {
                IMFPresentationDescriptor pdesc;
                mediaSource.CreatePresentationDescriptor(out pdesc);
                comReleaser.Add(pdesc);

                bool selected;
                IMFStreamDescriptor sdesc;
                pdesc.GetStreamDescriptorByIndex(mediaItem.DescIndex, out selected, out sdesc);
                comReleaser.Add(sdesc);

                IMFMediaTypeHandler handler;
                sdesc.GetMediaTypeHandler(out handler);
                comReleaser.Add(handler);

                IMFMediaType type;
                handler.GetMediaTypeByIndex(mediaItem.TypeIndex, out type);
                comReleaser.Add(type);

                // Makes the device deliver the media type that GetMediaItem picked, and the reader
                // created next works from this current type.
                handler.SetCurrentMediaType(type);

                // Create source reader
                IMFSourceReader reader;
                MF.CreateSourceReaderFromMediaSource(mediaSource, out reader);
                if (reader == null)
                {
                    return;
                }
                comReleaser.Add(reader);

                IMFTransform transform = null;
                MFTOutputDataBuffer[] outputBuffers = null;
                IMFSample sample = null;
                IMFMediaBuffer buffer = null;

                // RGB24 size at 3 bytes per pixel, so 1280x720 gives 2,764,800 bytes.
                int bufferSize = mediaItem.Width * mediaItem.Height * 3;
                bool needTransform = (mediaItem.SubType != MFMediaType.RGB24);

                // Non-RGB24 input goes through the video processor MFT. Its output type copies the
                // input type but sets subtype RGB24, stride 3*width and sample size bufferSize.
                if (needTransform)
                {
                    VideoProcessorMFT videoProcessor = new VideoProcessorMFT();
                    comReleaser.Add(videoProcessor);
                    
                    transform = (IMFTransform)videoProcessor;
                    HR(transform.SetInputType(0, type, 0));

                    IMFMediaType outputType;
                    outputType = MF.CreateMediaType();
                    comReleaser.Add(outputType);

                    HR(type.CopyAllItems(outputType));
                    HR(outputType.SetGUID(MFAttributesClsid.MF_MT_SUBTYPE, MFMediaType.RGB24));
                    HR(outputType.SetUINT32(MFAttributesClsid.MF_MT_DEFAULT_STRIDE, 3 * mediaItem.Width));
                    HR(outputType.SetUINT32(MFAttributesClsid.MF_MT_SAMPLE_SIZE, bufferSize));

                    HR(transform.SetOutputType(0, outputType, 0));

                    // One output slot backed by a sample and buffer that are allocated here and
                    // reused for every frame. pSample holds the sample's IUnknown pointer, so each
                    // output lands in buffer.
                    outputBuffers = new MFTOutputDataBuffer[1];
                    outputBuffers[0] = new MFTOutputDataBuffer();
                    
                    sample = MF.CreateSample();
                    comReleaser.Add(sample);
                    
                    buffer = MF.CreateMemoryBuffer(bufferSize);
                    comReleaser.Add(buffer);

                    sample.AddBuffer(buffer);
                    
                    outputBuffers[0].pSample = Marshal.GetIUnknownForObject(sample);
                }

                // MF_SOURCE_READER_ANY_STREAM: reads from whichever stream has data.
                const int anyStreamIndex = -2;
                // Pause between reads in ms, computed as 1000/fps; 15 fps gives 66.
                int interval = (int)(1000.0 / fps);

                while (isOpend)
                {
                    try
                    {
                        int actualStreamIndex;
                        MF_SOURCE_READER_FLAG readerFlags;
                        long timestamp;
                        IMFSample readerSample;
                        // Flags 0 make this a blocking read. readerSample can come back null, and
                        // such a read is skipped.
                        HResult hr = reader.ReadSample(
                            anyStreamIndex,
                            0,
                            out actualStreamIndex,
                            out readerFlags,
                            out timestamp,
                            out readerSample);

                        if (readerSample != null)
                        {
                            try
                            {
                                IMFSample useSample = readerSample;
                                if (transform != null)
                                {
                                    ProcessOutputStatus status;
                                    // Drains every frame the transform has ready before feeding it
                                    // the new sample, so the frame from one sample is stored on a
                                    // later read. Each successful output overwrites buffer, which
                                    // ConsumeBuffer then copies.
                                    while (HResultExtensions.Succeeded(transform.ProcessOutput(
                                        MFTProcessOutputFlags.None, 1, outputBuffers, out status)))
                                    {
                                        ConsumeBuffer(buffer, mediaItem);
                                    }

                                    HResult hr2 = transform.ProcessInput(0, readerSample, 0);
                                    // continue skips the Thread.Sleep below, so only the RGB24
                                    // path and null reads are paced by interval. The finally block
                                    // still releases readerSample.
                                    continue;
                                }
                                else
                                {
                                    IMFMediaBuffer sampleBuffer;
                                    // RGB24 samples are copied straight from their first buffer,
                                    // which is released right after.
                                    useSample.GetBufferByIndex(0, out sampleBuffer);

                                    try
                                    {
                                        ConsumeBuffer(sampleBuffer, mediaItem);
                                    }
                                    finally
                                    {
                                        if (sampleBuffer != null)
                                        {
                                            Marshal.ReleaseComObject(sampleBuffer);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex2)
                            {
                            }
                            finally
                            {
                                // Runs on every path, including the transform path's continue.
                                Marshal.ReleaseComObject(readerSample);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                    // Also reached after an error, since both catch blocks swallow exceptions; the
                    // loop ends only when isOpend turns false.
                    Thread.Sleep(interval);
                }
            }
        }

        /// <summary>
        /// Copies one locked media buffer into a new 24bpp Bitmap, flips it when the stride is
        /// negative, and stores a clone as the shared frame. It returns false only when storing
        /// hits ObjectDisposedException, and the buffer is unlocked on every path.
        /// </summary>
        bool ConsumeBuffer(IMFMediaBuffer buff, MediaItem item)
        {
            IntPtr ptr;
            int cbBuffer, cbMaxLength;
            buff.Lock(out ptr, out cbBuffer, out cbMaxLength);
            try
            {
                using (var bitmap = new System.Drawing.Bitmap(item.Width, item.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                {
                    var data = bitmap.LockBits(
                        new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height),
                        System.Drawing.Imaging.ImageLockMode.WriteOnly,
                        System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    try
                    {
                        // Copies all cbMaxLength bytes, then passes on at most the bitmap's
                        // Stride*Height; for 1280x720 that cap is 3840*720 = 2,764,800 bytes.
                        byte[] buffer = new byte[cbMaxLength];
                        Marshal.Copy(ptr, buffer, 0, buffer.Length);

                        Marshal.Copy(buffer, 0, data.Scan0, Math.Min(buffer.Length, data.Stride * data.Height));
                    }
                    finally
                    {
                        bitmap.UnlockBits(data);
                    }

                    // ミラーリング
                    if (item.Stride < 0)
                    {
                        // Rotate180FlipX is a vertical flip, which puts bottom-up rows (negative
                        // default stride) in top-down order.
                        bitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipX);
                    }

                    try
                    {
                        // A Read that arrives during the swap waits until Set is called.
                        updateFrameEvent.Reset();

                        lock (frameLock)
                        {
                            var oldFrame = frame;
                            if (oldFrame != null)
                            {
                                oldFrame.Dispose();
                                oldFrame = null;
                            }
                            // A clone is stored because bitmap is disposed when its using block
                            // ends.
                            frame = (Bitmap)bitmap.Clone();
                        }

                        updateFrameEvent.Set();

                        return true;
                    }
                    catch (ObjectDisposedException)
                    {
                        return false;
                    }
                }
            }
            finally
            {
                buff.Unlock();
            }
        }

        /// <summary>
        /// Receives the HRESULTs from the transform setup and ignores them, so setup failures do
        /// not stop UpdateCapture.
        /// </summary>
        private void HR(MediaFoundation.HResult hr)
        {
            // Place a breakpoint here to observe the failures.
        }

        public bool IsOpened()
        {
            return isOpend;
        }

        /// <summary>
        /// Requires a successful Open, because updateTask and mediaSource are used without checks.
        /// Clearing isOpend and yielding until the task completes means the source is shut down
        /// only after the loop has stopped reading from it.
        /// </summary>
        public void Release()
        {
            isOpend = false;
            while (!updateTask.IsCompleted)
            {
                Thread.Sleep(0);
            }

            mediaSource.Stop();
            mediaSource.Shutdown();
            Marshal.ReleaseComObject(mediaSource);
            mediaSource = null;

            updateTask.Dispose();
            updateTask = null;

            // The task has finished at this point, so no ConsumeBuffer call can be touching frame.
            frame?.Dispose();
            frame = null;
        }

        /// <summary>
        /// Waits up to 3 s for a frame but reads the shared frame whether or not the wait timed
        /// out. It returns false only when no frame has been stored yet, and the returned Bitmap is
        /// a clone the caller owns and should dispose.
        /// </summary>
        public bool Read(out Bitmap frame)
        {
            updateFrameEvent.Wait(3000);  //3sec timeout

            lock (frameLock)
            {
                if (this.frame == null)
                {
                    frame = null;
                    return false;
                }

                frame = (Bitmap)this.frame.Clone();
            }

            return true;
        }

        /// <summary>
        /// Takes effect on the next Open, when UpdateCapture computes its interval.
        /// </summary>
        public void SetFps(double fps)
        {
            this.fps = fps;
        }

        public double GetFps()
        {
            return fps;
        }

        /// <summary>
        /// Frame size is read by GetMediaItem, so it must be set before Open.
        /// </summary>
        public void SetFrameHeight(int frameHeight)
        {
            this.frameHeight = frameHeight;
        }

        public void SetFrameWidth(int frameWidth)
        {
            this.frameWidth = frameWidth;
        }

        /// <summary>
        /// 明るさを設定
        /// </summary>
        /// <param name="brightness">明るさの設定値</param>
        public void SetBrightness(int brightness)
        {
            // Set* methods only store a value and mark it Manual. Nothing reaches the device until
            // ApplySettings runs in the next Open.
            brightnessAmpFlag = VideoProcAmpFlags.Manual;
            this.brightness = brightness;
        }

        /// <summary>
        /// 明るさを取得します
        /// </summary>
        /// <returns>明るさの設定値</returns>
        public int GetBrightness()
        {
            IAMVideoProcAmp videoProcAmp = mediaSource as IAMVideoProcAmp;
            // Get* methods query the open device and overwrite the stored value and flag, so a
            // value set since the last Open is replaced. They need an open source.
            videoProcAmp.Get(VideoProcAmpProperty.Brightness, out brightness, out brightnessAmpFlag);
            return brightness;
        }

        /// <summary>
        /// 彩度を設定
        /// </summary>
        /// <param name="saturation">彩度の設定値</param>
        public void SetSaturation(int saturation)
        {
            saturationAmpFlag = VideoProcAmpFlags.Manual;
            this.saturation = saturation;
        }

        /// <summary>
        /// 彩度を取得します
        /// </summary>
        /// <returns>彩度の設定値</returns>
        public int GetSaturation()
        {
            IAMVideoProcAmp videoProcAmp = mediaSource as IAMVideoProcAmp;
            videoProcAmp.Get(VideoProcAmpProperty.Saturation, out saturation, out saturationAmpFlag);
            return saturation;
        }

        /// <summary>
        /// 色相を設定
        /// </summary>
        /// <param name="hue">色相の設定値</param>
        public void SetHue(int hue)
        {
            hueAmpFlag = VideoProcAmpFlags.Manual;
            this.hue = hue;
        }

        /// <summary>
        /// 色相を取得します
        /// </summary>
        /// <returns>色相の設定値</returns>
        public int GetHue()
        {
            IAMVideoProcAmp videoProcAmp = mediaSource as IAMVideoProcAmp;
            videoProcAmp.Get(VideoProcAmpProperty.Hue, out hue, out hueAmpFlag);
            return hue;
        }

        /// <summary>
        /// コントラストを設定
        /// </summary>
        /// <param name="contrast">コントラストの設定値</param>
        public void SetContrast(int contrast)
        {
            contrastAmpFlag = VideoProcAmpFlags.Manual;
            this.contrast = contrast;
        }

        /// <summary>
        /// コントラストを取得します
        /// </summary>
        /// <returns>コントラストの設定値</returns>
        public int GetContrast()
        {
            IAMVideoProcAmp videoProcAmp = mediaSource as IAMVideoProcAmp;
            videoProcAmp.Get(VideoProcAmpProperty.Contrast, out contrast, out contrastAmpFlag);
            return contrast;
        }

        /// <summary>
        /// シャープネスを設定
        /// </summary>
        /// <param name="sharpness">シャープネスの設定値</param>
        public void SetSharpness(int sharpness)
        {
            sharpnessAmpFlag = VideoProcAmpFlags.Manual;
            this.sharpness = sharpness;
        }

        /// <summary>
        /// シャープネスを取得します
        /// </summary>
        /// <returns>シャープネスの設定値</returns>
        public int GetSharpness()
        {
            IAMVideoProcAmp videoProcAmp = mediaSource as IAMVideoProcAmp;
            videoProcAmp.Get(VideoProcAmpProperty.Sharpness, out sharpness, out sharpnessAmpFlag);
            return sharpness;
        }

        /// <summary>
        /// ガンマを設定
        /// </summary>
        /// <param name="gamma">ガンマの設定値</param>
        public void SetGamma(int gamma)
        {
            gammaAmpFlag = VideoProcAmpFlags.Manual;
            this.gamma = gamma;
        }

        /// <summary>
        /// ガンマを取得します
        /// </summary>
        /// <returns>ガンマの設定値</returns>
        public int GetGamma()
        {
            IAMVideoProcAmp videoProcAmp = mediaSource as IAMVideoProcAmp;
            videoProcAmp.Get(VideoProcAmpProperty.Gamma, out gamma, out gammaAmpFlag);
            return gamma;
        }

        /// <summary>
        /// ゲインを設定
        /// </summary>
        /// <param name="gain">ゲインの設定値</param>
        public void SetGain(int gain)
        {
            gainAmpFlag = VideoProcAmpFlags.Manual;
            this.gain = gain;
        }

        /// <summary>
        /// ゲインを取得します
        /// </summary>
        /// <returns>ゲインの設定値</returns>
        public int GetGain()
        {
            IAMVideoProcAmp videoProcAmp = mediaSource as IAMVideoProcAmp;
            videoProcAmp.Get(VideoProcAmpProperty.Gain, out gain, out gainAmpFlag);
            return gain;
        }

        /// <summary>
        /// フォーカスを設定
        /// </summary>
        /// <param name="focus">フォーカスの設定値</param>
        public void SetFocus(int focus)
        {
            // Focus uses the camera-control flag type rather than the proc-amp one.
            focusControlFlag = CameraControlFlags.Manual;
            this.focus = focus;
        }

        /// <summary>
        /// フォーカスを取得します
        /// </summary>
        /// <returns>フォーカスの設定値</returns>
        public int GetFocus()
        {
            IAMCameraControl cameraControl = mediaSource as IAMCameraControl;
            // Read through IAMCameraControl, the same way GetCameraDefaultSetting reads focus.
            cameraControl.Get(CameraControlProperty.Focus, out focus, out focusControlFlag);
            return focus;
        }

        /// <summary>
        /// ホワイトバランスを設定
        /// </summary>
        /// <param name="whiteBalance">ホワイトバランスの設定値</param>
        public void SetWhiteBalance(int whiteBalance)
        {
            whiteBalanceAmpFlag = VideoProcAmpFlags.Manual;
            this.whiteBalance = whiteBalance;
        }

        /// <summary>
        /// ホワイトバランスを取得します
        /// </summary>
        /// <returns>ホワイトバランスの設定値</returns>
        public int GetWhiteBalance()
        {
            IAMVideoProcAmp videoProcAmp = mediaSource as IAMVideoProcAmp;
            // Like the other getters, this needs mediaSource, which is null before Open and after
            // Release.
            videoProcAmp.Get(VideoProcAmpProperty.WhiteBalance, out whiteBalance, out whiteBalanceAmpFlag);
            return whiteBalance;
        }
    }
}
