/*
 * Wraps one Media Foundation video capture device behind ICamera and keeps the newest captured
 * frame as a Bitmap for callers. initCamera picks the first device whose friendly name contains
 * the configured name and reads its current control values. startCamera, under m_lifecycleLock,
 * then creates the media source, writes those settings back, chooses a media type with
 * GetMediaItem, builds an asynchronous source reader in EnsureCaptureResources and starts
 * UpdateCapture on a background thread. Each delivered sample is decoded (MJPEG) or copied as
 * RGB24 into `frame` under _frameLock, and updateFrameEvent is set so readImage can take it. A
 * one-second watchdog timer raises CameraErrorEvent once when frames stop and drops the source so
 * the next startCamera rebuilds it; stopCamera, exitCamera and Dispose clear isOpened, join the
 * thread, and release the reader before the source.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;

using EvdeLio;

using System.Diagnostics;
using System.Security.Permissions;
using System.Diagnostics.Eventing.Reader;
using MediaFoundation.Misc;
using MediaFoundation;
using System.Drawing;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing.Imaging;
using System.Windows.Media.Media3D;
using CameraDAO.MFController;
using MediaFoundation.ReadWrite;
using System.Security.AccessControl;

namespace CameraDAO
{
    /// <summary>
    /// Shared state is guarded by three lock objects: m_lifecycleLock covers the source, reader and
    /// thread lifecycle, _frameLock covers the `frame` bitmap, and _fpsLock covers measuredFps.
    /// isOpened is read without a lock by the capture thread and its callbacks.
    /// </summary>
    internal class UVCCamera : ICamera, IDisposable
    {
        /// <summary>
        /// Matched as a case-sensitive substring of each device's friendly name in initCamera, so
        /// "Cam" also matches "USB Cam HD".
        /// </summary>
        private string cameraName;

        public string CameraName
        {
            get
            {
                return cameraName;
            }
            set
            {
                cameraName = value;
            }
        }

        /// <summary>
        /// Becomes true as soon as initCamera finds a name match, before the media source is
        /// created, so it stays true even if that creation fails.
        /// </summary>
        private bool isConnected = false;
        public bool IsConnected
        {
            get { return this.isConnected; }
        }

        /// <summary>
        /// Set only by initCamera on a name match. StartCameraCore, ApplySettings, GetMediaItem and
        /// EnsureCaptureResources dereference it, so starting without a successful match throws
        /// inside StartCameraCore's try and returns -1.
        /// </summary>
        private CameraDAO.MFController.DeviceItem deviceItem;
        public CameraDAO.MFController.DeviceItem DeviceItem
        {
            get
            {
                return deviceItem;
            }
        }

        /// <summary>
        /// Requested capture size, used only by GetMediaItem to rank media types. The choice is
        /// cached in cachedMediaItem, so a change takes effect only after the watchdog clears that
        /// cache.
        /// </summary>
        int imgResolutionX;
        int imgResolutionY;

        public int ImgResolutionX
        {
            get
            {
                return this.imgResolutionX;
            }
            set
            {
                this.imgResolutionX = value;
            }
        }

        public int ImgResolutionY
        {
            get
            {
                return this.imgResolutionY;
            }
            set
            {
                this.imgResolutionY = value;
            }
        }

        /// <summary>
        /// Depth does not apply here: both depth getters return -1 and both setters throw.
        /// </summary>
        public int DptResolutionX
        {
            get
            {
                return -1;
            }
            set
            {
                throw new NotImplementedException("UVCカメラはdepthを持たない");
            }
        }

        public int DptResolutionY
        {
            get
            {
                return -1;
            }
            set
            {
                throw new NotImplementedException("UVCカメラはdepthを持たない");
            }
        }

        /// <summary>
        /// Target frame rate for UpdateCapture, which drops samples that lag by more than 1/Fps
        /// seconds. If Fps is 0, the division gives positive infinity and no sample is ever
        /// dropped.
        /// </summary>
        public double Fps { get; set; }

        /// <summary>
        /// Guards measuredFps, which onUVCFrameEvent copies into its event arguments.
        /// </summary>
        private object _fpsLock = new object();

        public byte[] CurrentFrame { get; set; }

        public System.Windows.Media.Imaging.BitmapImage BitmapImage { get; set; }

        /// <summary>
        /// The control values below are filled from the device by GetCameraDefaultSetting and
        /// written back by ApplySettings at every start. Each flag goes with the value next to it,
        /// for example auto or manual mode.
        /// </summary>
        public int Brightness { get; set; }

        public VideoProcAmpFlags BrightnessAmpFlag { get; set; }

        public int Saturation { get; set; }

        public VideoProcAmpFlags SaturationAmpFlag { get; set; }

        public int Hue { get; set; }

        public VideoProcAmpFlags HueAmpFlag { get; set; }

        public int Contrast { get; set; }

        public VideoProcAmpFlags ContrastAmpFlag { get; set; }

        public int Sharpness { get; set; }

        public VideoProcAmpFlags SharpnessAmpFlag { get; set; }

        public int Gamma { get; set; }

        public VideoProcAmpFlags GammaAmpFlag { get; set; }

        public int Gain { get; set; }

        public VideoProcAmpFlags GainAmpFlag { get; set; }

        public int Focus { get; set; }

        public CameraControlFlags FocusControlFlag { get; set; }

        public int Exposure { get; set; }

        public CameraControlFlags ExposureControlFlag { get; set; }

        public int WhiteBalance { get; set; }

        public VideoProcAmpFlags WhiteBalanceAmpFlag { get; set; }

        /// <summary>
        /// Set after every stored frame, so readImage can wait for it. initCamera disposes and
        /// replaces it, and Dispose disposes it and sets it to null.
        /// </summary>
        public System.Threading.ManualResetEventSlim updateFrameEvent { get; set; }

        /// <summary>
        /// Latest frame, owned by this class. It is replaced and disposed under _frameLock by the
        /// consume methods, and readImage hands out a clone and then disposes it.
        /// </summary>
        public System.Drawing.Bitmap frame { get; set; }

        public event EventHandler<CameraFrameEventArgs> FrameReadyEvent;

        object _frameLock = new object();

        /// <summary>
        /// Watchdog timer. initCamera sets its interval to 1000 ms, StartCameraCore starts it, and
        /// stopCamera, exitCamera and Dispose stop it.
        /// </summary>
        private System.Timers.Timer fTimer = new System.Timers.Timer();

        /// <summary>
        /// Time the last frame was stored. DateTime.MinValue means the watchdog has not been armed
        /// yet; stopCamera resets it to that value.
        /// </summary>
        private DateTime fGetLastImageTime = DateTime.MinValue;

        public event EventHandler<CameraErrorEventArgs> CameraErrorEvent = null;

        /// <summary>
        /// Source the reader is built on. It is null after the watchdog teardown or exitCamera;
        /// StartCameraCore creates a fresh one whenever it is null and replaces any one left over.
        /// </summary>
        private MediaFoundation.IMFMediaSource mediaSource;

        /// <summary>
        /// Background thread running UpdateCapture. Every stop path joins it for at most 5 seconds
        /// and then sets it to null.
        /// </summary>
        private System.Threading.Thread updateTask;

        /// <summary>
        /// mediaItem is the format in use. cachedMediaItem keeps the GetMediaItem result across
        /// starts, and the watchdog sets it to null so the next start searches again.
        /// </summary>
        private CameraDAO.MFController.MediaItem mediaItem;
        private CameraDAO.MFController.MediaItem cachedMediaItem;

        private double measuredFps;

        public object Tag { get; set; }

        public int ProcNumber { get; set; }

        public bool IsDepthOn { get; set; }

        /// <summary>
        /// Only stores the name and creates the lifecycle lock. The device is not touched until
        /// initCamera.
        /// </summary>
        public UVCCamera(string deviceName)
        {
            cameraName = deviceName;
            this.m_lifecycleLock = new object();
        }

        //デストラクタ
        ~UVCCamera()
        {
            // The finalizer path skips the timer, frame and event cleanup, but it still takes the
            // lock, joins the thread and releases the COM objects.
            Dispose(false);
        }

        /// <summary>
        /// True from startCamera until stopCamera or exitCamera; onUVCFrameEvent does nothing while
        /// it is false.
        /// </summary>
        private bool fIsStartCamera = false;

        /// <summary>
        /// Set when the watchdog invokes CameraErrorEvent; cleared by start, stop and exit.
        /// </summary>
        private bool fSentErrorEvent = false;

        /// <summary>
        /// Limits the watchdog to one error report and one teardown per start; StartCameraCore
        /// clears it.
        /// </summary>
        private bool fErrorSent = false;

        /// <summary>
        /// The asynchronous reader and its callback. captureReleaser holds the reader's COM
        /// references together with the attributes, descriptors and media types used to build it,
        /// and ReleaseCaptureResources frees them as a group.
        /// </summary>
        private IMFSourceReader cachedSourceReader;
        private CameraDAO.MFController.ComReleaser captureReleaser;
        private UVCCameraReaderCallback sourceReaderCallback;

        /// <summary>
        /// Serializes start, stop, exit, the watchdog teardown, ApplyCameraSettings and Dispose, so
        /// the source and reader never change halfway through another of these operations.
        /// </summary>
        private readonly object m_lifecycleLock;

        /// <summary>
        /// Full teardown that returns 0 even when an exception is caught and logged. Unlike
        /// stopCamera, which only pauses the source, this also stops and shuts down the source, so
        /// the next startCamera creates a new one.
        /// </summary>
        public int exitCamera()
        {
            try
            {
                ReaderLog.Info("exitCamera cam={0}", this.ProcNumber);

                lock (m_lifecycleLock)
                {
                    this.fTimer.Stop();
                    this.fIsStartCamera = false;
                    this.fSentErrorEvent = false;
                    this.isOpened = false;

                    // isOpened is already false, so UpdateCapture leaves its polling loop and
                    // flushes the reader. The join returns when the flush finishes or after 5
                    // seconds.
                    if (this.updateTask != null)
                    {
                        this.updateTask.Join(5000);
                        this.updateTask = null;
                    }

                    // The reader is flushed and released before the source it reads from is
                    // stopped and shut down.
                    ReleaseCaptureResources();

                    if (this.mediaSource != null)
                    {
                        this.mediaSource.Stop();
                        this.mediaSource.Shutdown();
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.mediaSource);
                        this.mediaSource = null;
                    }
                }

                // The frame is disposed after the lifecycle lock is released, under _frameLock
                // alone, matching how the capture callbacks lock it.
                lock (_frameLock)
                {
                    frame?.Dispose();
                    frame = null;
                }

                ReaderLog.Info("WaitForStop cam={0}", this.ProcNumber);
                System.Threading.Thread.Sleep(100);
            }
            catch (Exception e)
            {
                ReaderLog.Error("exitCamera error. cam={0} msg={1}", this.ProcNumber, e.Message);
            }

            return 0;
        }

        private int fFrameNumber = 0;
        private bool disposedValue;

        //COPYDLL
        [DllImport("kernel32.dll")]
        public static extern void CopyMemory(
                    IntPtr dest, // 宛先メモリ ブロックの開始位置
                    IntPtr src, // コピー元メモリ ブロックの開始位置
                    uint count); // バイト単位のメモリ ブロックのサイズ

        /// <summary>
        /// Returns -1 only when no video capture device exists. Otherwise it returns 0, even when
        /// no name matches, and deviceItem and isConnected then stay unchanged. The source created
        /// here is used only to read the current control values: it is added to the releaser and
        /// released when the using block ends, and the mediaSource field is not set.
        /// </summary>
        public int initCamera()
        {
            ReaderLog.Info("Camera setup start UVC");

            // カメラ接続済み判定をfalseで初期化する。
            isConnected = false;

            // The previous event, if any, is disposed before being replaced, so a repeated
            // initCamera does not leave it undisposed.
            updateFrameEvent?.Dispose();

            updateFrameEvent = new System.Threading.ManualResetEventSlim();

            MediaFoundation.IMFActivate[] devices;

            //カメラ情報を取得する
            MediaFoundation.MF.EnumVideoDeviceSources(out devices);

            if (devices == null || devices.Length == 0)
            {
                ReaderLog.Error("カメラ初期化異常。異常詳細={0}", new String[] { "Camera not found. procNumber=" + this.ProcNumber.ToString() });
                return -1;
            }

            // Every enumerated activation object is added to the releaser, matched or not, so all
            // of them are released when the block ends.
            using (CameraDAO.MFController.ComReleaser c = new CameraDAO.MFController.ComReleaser())
            {
                foreach (MediaFoundation.IMFActivate device in devices)
                {
                    c.Add(device);

                    string friendlyName;
                    string symbolicLink;
                    Guid sourceType;
                    device.GetString(MediaFoundation.MFAttributesClsid.MF_DEVSOURCE_ATTRIBUTE_FRIENDLY_NAME, out friendlyName);
                    device.GetString(MediaFoundation.MFAttributesClsid.MF_DEVSOURCE_ATTRIBUTE_SOURCE_TYPE_VIDCAP_SYMBOLIC_LINK, out symbolicLink);
                    device.GetGUID(MediaFoundation.MFAttributesClsid.MF_DEVSOURCE_ATTRIBUTE_SOURCE_TYPE, out sourceType);

                    // The first match wins, because both outcomes below end with break.
                    if (friendlyName.Contains(cameraName))
                    {
                        deviceItem = new DeviceItem()
                        {
                            Name = friendlyName,
                            SymLink = symbolicLink,
                            Type = sourceType,
                        };

                        // カメラ接続済み判定をtrueに変更する。
                        isConnected = true;

                        MediaFoundation.IMFMediaSource mediaSource;
                        var hr = MediaFoundation.MF.CreateVideoDeviceSource(deviceItem.SymLink, out mediaSource);

                        // On failure the loop stops with deviceItem set and isConnected true, but
                        // the control properties keep their defaults of 0.
                        if (hr != MediaFoundation.HResult.S_OK)
                        {
                            break;
                        }

                        GetCameraDefaultSetting(mediaSource);

                        c.Add(mediaSource);

                        break;
                    }
                }
            }

            //タイマーインターバル秒セット
            fTimer.Interval = 1000;
            //繰り返し
            fTimer.AutoReset = true;
            //タイマーイベント
            fTimer.Elapsed += new ElapsedEventHandler(OnElapsed_TimersTimer);

            ReaderLog.Info("Camera setup end. UVC");
            return 0;
        }

        /// <summary>
        /// Nothing is needed for this camera type.
        /// </summary>
        void ICamera.KeepAlive()
        {
            // UVCカメラは不要な処理
        }

        /// <summary>
        /// Restarts the counter that onUVCFrameEvent writes into each event and then increments.
        /// </summary>
        void ICamera.resetFrameNumber()
        {
            ReaderLog.Info("resetFrameNumber");
            fFrameNumber = 1;
        }

        /// <summary>
        /// Waits up to 3 seconds and then checks the frame whether or not the wait timed out. The
        /// caller owns the returned clone, and the stored frame is disposed so each capture is
        /// handed out only once. The event is not reset here, so once set a later call does not
        /// wait and returns 1 at once unless a new frame has arrived.
        /// </summary>
        int ICamera.readImage(out Bitmap frame)
        {
            updateFrameEvent.Wait(3000);

            lock (_frameLock)
            {
                if (this.frame == null)
                {
                    frame = null;
                    return 1;
                }

                frame = (Bitmap)this.frame.Clone();
                this.frame.Dispose();
                this.frame = null;

            }

            return 0;
        }

        /// <summary>
        /// All lifecycle work happens under m_lifecycleLock; the core method expects the lock to be
        /// held already.
        /// </summary>
        int ICamera.startCamera()
        {
            lock (m_lifecycleLock)
            {
                return this.StartCameraCore();
            }
        }

        /// <summary>ロック保持中にのみ呼ぶこと（m_lifecycleLock）。内部アクセスによる多重ロックで UI スレッドとの競合が起き得るのを防ぐ。</summary>
        private int StartCameraCore()
        {
            try
            {
                // These flags are set even when the method returns early below because the camera
                // is already open.
                this.fIsStartCamera = true;
                this.fSentErrorEvent = false;

                // A second start while capture is running changes nothing and reports success.
                if (isOpened)
                {
                    ReaderLog.Info("Camera already started.");
                    return 0;
                }

                this.isOpened = false;

                // A source left over from an earlier start, for example one paused by stopCamera,
                // is discarded and recreated. Its reader is flushed and released first because it
                // was built on that source.
                if (this.mediaSource != null)
                {
                    ReaderLog.Info("startCamera: mediaSource を再生成します。 cam={0}", this.ProcNumber);
                    ReleaseCaptureResources();
                    try
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.mediaSource);
                    }
                    catch (Exception)
                    {
                        // 無視
                    }
                    this.mediaSource = null;
                }

                if (this.mediaSource == null)
                {
                    // Throws NullReferenceException when initCamera found no device; the catch
                    // below turns that into -1.
                    ReaderLog.Debug("Camera SymLink:{0}", deviceItem.SymLink);

                    //カメラデバイスストリーム生成
                    MediaFoundation.HResult hr;
                    MediaFoundation.IMFMediaSource mediaSource;
                    hr = MediaFoundation.MF.CreateVideoDeviceSource(deviceItem.SymLink, out mediaSource);

                    // A null source is checked before the HRESULT, so ReleaseComObject is called
                    // only on a non-null object.
                    if (mediaSource == null)
                    {
                        ReaderLog.Warn("Camera Source is Null.");
                        return -1;
                    }

                    if (hr != MediaFoundation.HResult.S_OK)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(mediaSource);
                        return -1;
                    }

                    this.mediaSource = mediaSource;

                    // 新規 mediaSource を作り直したので SourceReader も再生成が必要。
                    ReleaseCaptureResources();
                    ReaderLog.Info("startCamera: 新規 mediaSource のため SourceReader を再生成します。 cam={0}", this.ProcNumber);
                }

                // Drops any frame from before this start so readImage cannot return a stale image.
                lock (_frameLock)
                {
                    frame?.Dispose();
                    frame = null;
                }

                //キャプチャのフレーム
                updateFrameEvent.Reset();

                // Lets the watchdog report a stall again for this run.
                this.fErrorSent = false;

                // Writes the stored control values before the reader exists. A source without
                // these interfaces makes the `as` casts yield null, the Set calls throw, and the
                // catch returns -1.
                ApplySettings(mediaSource);

                // The format is searched once and reused across stop/start cycles until the
                // watchdog clears the cache.
                if (this.cachedMediaItem == null)
                {
                    this.cachedMediaItem = GetMediaItem(deviceItem);
                }
                mediaItem = this.cachedMediaItem;

                // With a reader still cached, the source is restarted at the current position
                // instead. If Start fails, the reader is rebuilt, and a missing reader throws,
                // which the catch below turns into -1.
                if (this.cachedSourceReader == null)
                {
                    EnsureCaptureResources();
                }
                else
                {
                    IMFPresentationDescriptor presentationDescriptor = null;
                    try
                    {
                        mediaSource.CreatePresentationDescriptor(out presentationDescriptor);
                        using (MediaFoundation.Misc.PropVariant pPosition = new MediaFoundation.Misc.PropVariant())
                        {
                            MediaFoundation.HResult restartHr = mediaSource.Start(presentationDescriptor, Guid.Empty,
                                (MediaFoundation.Misc.ConstPropVariant)pPosition);
                            if (restartHr != MediaFoundation.HResult.S_OK)
                            {
                                ReaderLog.Warn("mediaSource.Start failed. hr={0}", restartHr);
                                ReleaseCaptureResources();
                                EnsureCaptureResources();
                                if (this.cachedSourceReader == null)
                                {
                                    throw new InvalidOperationException(string.Format(
                                        "SourceReaderの再作成に失敗。 HResult: 0x{0:X8}", (int)restartHr));
                                }
                                ReaderLog.Info("SourceReaderの再作成に成功.");
                            }
                            else
                            {
                                ReaderLog.Info("mediaSourceの再開に成功.");
                            }
                        }
                    }
                    finally
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(presentationDescriptor);
                    }
                }

                // Set before the thread starts, because UpdateCapture's read chain and its polling
                // loop run only while this is true.
                isOpened = true;

                // A background thread does not keep the process alive. Above-normal priority gives
                // the thread that issues reads precedence over normal-priority work.
                updateTask = new Thread(UpdateCapture);
                updateTask.IsBackground = true;
                updateTask.Priority = ThreadPriority.AboveNormal;
                updateTask.Start();

                fTimer.Start();

                ReaderLog.Info("start camera");

                return 0;
            }
            catch (Exception e)
            {
                ReaderLog.Fatal("撮影開始処理でエラーが発生しました。msg={0}", e.Message);
                return -1;
            }
        }

        /// <summary>
        /// Writes each stored value with its flag, in a fixed order. Focus and exposure go through
        /// IAMCameraControl and the rest through IAMVideoProcAmp, and the returned results are not
        /// checked.
        /// </summary>
        private void ApplySettings(MediaFoundation.IMFMediaSource mediaSource)
        {
            var cameraControl = mediaSource as IAMCameraControl;
            var videoControl = mediaSource as IAMVideoProcAmp;

            ReaderLog.Info("ApplySettings Brightness={0} BrightnessAmpFlag={1} cameraName={2}", Brightness, BrightnessAmpFlag, deviceItem.Name);
            videoControl.Set(VideoProcAmpProperty.Brightness, Brightness, BrightnessAmpFlag);

            ReaderLog.Info("ApplySettings Saturation={0} SaturationAmpFlag={1} cameraName={2}", Saturation, SaturationAmpFlag, deviceItem.Name);
            videoControl.Set(VideoProcAmpProperty.Saturation, Saturation, SaturationAmpFlag);

            ReaderLog.Info("ApplySettings Hue={0} HueAmpFlag={1} cameraName={2}", Hue, HueAmpFlag, deviceItem.Name);
            videoControl.Set(VideoProcAmpProperty.Hue, Hue, HueAmpFlag);

            ReaderLog.Info("ApplySettings Contrast={0} ContrastAmpFlag={1} cameraName={2}", Contrast, ContrastAmpFlag, deviceItem.Name);
            videoControl.Set(VideoProcAmpProperty.Contrast, Contrast, ContrastAmpFlag);

            ReaderLog.Info("ApplySettings Sharpness={0} SharpnessAmpFlag={1} cameraName={2}", Sharpness, SharpnessAmpFlag, deviceItem.Name);
            videoControl.Set(VideoProcAmpProperty.Sharpness, Sharpness, SharpnessAmpFlag);

            ReaderLog.Info("ApplySettings Gamma={0} GammaAmpFlag={1} cameraName={2}", Gamma, GammaAmpFlag, deviceItem.Name);
            videoControl.Set(VideoProcAmpProperty.Gamma, Gamma, GammaAmpFlag);

            ReaderLog.Info("ApplySettings Gain={0} GainAmpFlag={1} cameraName={2}", Gain, GainAmpFlag, deviceItem.Name);
            videoControl.Set(VideoProcAmpProperty.Gain, Gain, GainAmpFlag);

            ReaderLog.Info("ApplySettings Focus={0} FocusControlFlag={1} cameraName={2}", Focus, FocusControlFlag, deviceItem.Name);
            cameraControl.Set(CameraControlProperty.Focus, Focus, FocusControlFlag);

            ReaderLog.Info("ApplySettings WhiteBalance={0} WhiteBalanceAmpFlag={1} cameraName={2}", WhiteBalance, WhiteBalanceAmpFlag, deviceItem.Name);
            videoControl.Set(VideoProcAmpProperty.WhiteBalance, WhiteBalance, WhiteBalanceAmpFlag);

            ReaderLog.Info("ApplySettings Exposure={0} ExposureControlFlag={1} cameraName={2}", Exposure, ExposureControlFlag, deviceItem.Name);
            cameraControl.Set(CameraControlProperty.Exposure, Exposure, ExposureControlFlag);
        }

        /// <summary>
        /// Opens a separate source on the same device only to list formats, and releases it at the
        /// end. Candidates fall into three groups: the first exact-size MJPEG type, the first
        /// exact-size type in another format, and a fallback. Example: for a 1280x720 request with
        /// 640x480 YUY2, 1280x960 MJPG and 1280x720 YUY2, the result is 1280x720 YUY2. Without that
        /// last entry, 640x480 fills the empty fallback and then 1280x960 MJPG replaces it, because
        /// its width matches and it is MJPEG.
        /// </summary>
        private CameraDAO.MFController.MediaItem GetMediaItem(CameraDAO.MFController.DeviceItem camera)
        {
            CameraDAO.MFController.MediaItem itemRes = null;
            CameraDAO.MFController.MediaItem itemMjpeg = null;
            CameraDAO.MFController.MediaItem itemNonMjpeg = null;

            using (CameraDAO.MFController.ComReleaser c = new CameraDAO.MFController.ComReleaser())
            {
                MediaFoundation.IMFMediaSource source;
                //カメラソースのクリエイト。
                MediaFoundation.MF.CreateVideoDeviceSource(deviceItem.SymLink, out source);
                c.Add(source);

                //画面表示に関する
                MediaFoundation.IMFPresentationDescriptor presentationDescriptor;
                source.CreatePresentationDescriptor(out presentationDescriptor);
                c.Add(presentationDescriptor);

                // Every stream of the device is searched, and DescIndex records which stream the
                // chosen type belongs to.
                int streamDescriptorCount;
                presentationDescriptor.GetStreamDescriptorCount(out streamDescriptorCount);
                for (int descIndex = 0; descIndex < streamDescriptorCount; descIndex++)
                {
                    bool selected;
                    IMFStreamDescriptor streamDescriptor;
                    presentationDescriptor.GetStreamDescriptorByIndex(descIndex, out selected, out streamDescriptor);
                    c.Add(streamDescriptor);

                    IMFMediaTypeHandler typeHandler;
                    streamDescriptor.GetMediaTypeHandler(out typeHandler);
                    c.Add(typeHandler);

                    int mediaTypeCount;
                    typeHandler.GetMediaTypeCount(out mediaTypeCount);
                    for (int typeIndex = 0; typeIndex < mediaTypeCount; typeIndex++)
                    {
                        MediaFoundation.IMFMediaType mediaType;
                        typeHandler.GetMediaTypeByIndex(typeIndex, out mediaType);
                        c.Add(mediaType);

                        // The stride is read as UINT32 and cast to int, which restores negative
                        // values for bottom-up layouts; for example, 4294965376 becomes -1920.
                        uint width, height;
                        mediaType.GetSize(MediaFoundation.MFAttributesClsid.MF_MT_FRAME_SIZE, out width, out height);
                        Guid subType;
                        mediaType.GetGUID(MediaFoundation.MFAttributesClsid.MF_MT_SUBTYPE, out subType);
                        uint stride;
                        mediaType.GetUINT32(MediaFoundation.MFAttributesClsid.MF_MT_DEFAULT_STRIDE, out stride);
                        uint sampleSize;
                        mediaType.GetUINT32(MediaFoundation.MFAttributesClsid.MF_MT_SAMPLE_SIZE, out sampleSize);

                        // The display name combines the indices, size, subtype name, stride and
                        // sample size, and it is written to the log when a type is selected.
                        CameraDAO.MFController.MediaItem item = new CameraDAO.MFController.MediaItem()
                        {
                            Name = $"#{descIndex}.{typeIndex}: {width}x{height}, {GetSubTypeName(subType)}, {(int)stride}, {sampleSize}",
                            DescIndex = descIndex,
                            TypeIndex = typeIndex,
                            Width = (int)width,
                            Height = (int)height,
                            Stride = (int)stride,
                            SampleSize = (int)sampleSize,
                            DeviceItem = camera,
                            SubType = subType,
                        };

                        if (imgResolutionX == width && imgResolutionY == height)
                        {
                            if (subType == MFMediaType.MJPG)
                            {
                                if (itemMjpeg == null) { itemMjpeg = item; }
                            }
                            else
                            {
                                if (itemNonMjpeg == null) { itemNonMjpeg = item; }
                            }
                        }
                        else if (imgResolutionX == width || imgResolutionY == height)
                        {
                            // 他の解像度なら候補にとっておきます。
                            if (itemRes == null || subType == MFMediaType.MJPG) { itemRes = item; }
                        }
                        else
                        {
                            // 使わないのでキープしておく
                            if (itemRes == null) { itemRes = item; }
                        }
                    }
                }
            }

            // The priority order is exact MJPEG, then exact other format, then the fallback. The
            // result is null only if the device lists no media types.
            if (itemMjpeg != null)
            {
                ReaderLog.Info("GetMediaItem: MJPEG format selected. {0}", itemMjpeg.Name);
                return itemMjpeg;
            }
            if (itemNonMjpeg != null)
            {
                ReaderLog.Info("GetMediaItem: Non-MJPEG format selected. {0}", itemNonMjpeg.Name);
                return itemNonMjpeg;
            }
            if (itemRes != null)
            {
                ReaderLog.Info("GetMediaItem: Fallback format selected. {0}", itemRes.Name);
            }
            return itemRes;
        }

        /// <summary>
        /// MFMediaTypeクラスの静的フィールドのうち、MF_MT_SUBTYPE の値に一致するフィールド名を返します。
        /// </summary>
        /// <param name="subType"></param>
        /// <returns></returns>
        private object GetSubTypeName(System.Guid subType)
        {
            // Scans MFMediaType's public static Guid fields by reflection on each call and returns
            // the first name whose value equals the subtype, or null if none does.
            var fields = typeof(MFMediaType).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            foreach (var f in fields)
                if (f.FieldType == typeof(Guid) && (Guid)f.GetValue(null) == subType)
                    return f.Name;
            return null;
        }

        /// <summary>
        /// SourceReader除とした再利用可能なリソースをキャッシュに生成する。 
        /// 呼び出し時に、キャッシュが確保済みなら新規の取得は行わず。既存のキャッシュを継続利用する。
        /// </summary>
        private void EnsureCaptureResources()
        {
            // The guard checks captureReleaser, not the reader, so after a failed reader creation
            // later calls return at once until ReleaseCaptureResources sets captureReleaser back
            // to null.
            if (captureReleaser != null)
            {
                return;
            }

            captureReleaser = new CameraDAO.MFController.ComReleaser();
            // OnFlushed sets flushCompletedEvent, which both flush sites wait on for up to 3
            // seconds.
            sourceReaderCallback = new UVCCameraReaderCallback();
            sourceReaderCallback.OnFlushed = () => flushCompletedEvent.Set();

            // The asynchronous callback attribute makes ReadSample return at once and deliver
            // samples through sourceReaderCallback.
            MediaFoundation.IMFAttributes readerAttributes = MediaFoundation.MF.CreateAttributes(1);
            captureReleaser.Add(readerAttributes);
            var cbResult = readerAttributes.SetUnknown(MFAttributesClsid.MF_SOURCE_READER_ASYNC_CALLBACK, sourceReaderCallback);
            if (cbResult != MediaFoundation.HResult.S_OK)
            {
                ReaderLog.Error("EnsureCaptureResources: MF_SOURCE_READER_ASYNC_CALLBACK の設定失敗 hr=0x{0:X8}", (uint)cbResult);
            }
            else
            {
                ReaderLog.Info("EnsureCaptureResources: MF_SOURCE_READER_ASYNC_CALLBACK 設定完了。");
            }

            // The HRESULTs from here to the media type lookup are only logged. A failure leaves a
            // null out value, and the next call on it throws to StartCameraCore's catch.
            MediaFoundation.HResult pdHr = mediaSource.CreatePresentationDescriptor(out IMFPresentationDescriptor presentationDescriptor);
            ReaderLog.Info("EnsureCaptureResources: CreatePresentationDescriptor hr=0x{0:X8}", (uint)pdHr);
            captureReleaser.Add(presentationDescriptor);

            // DescIndex and TypeIndex come from the separate source in GetMediaItem. They pick the
            // same type here only if this source lists streams and types in the same order.
            MediaFoundation.HResult sdHr = presentationDescriptor.GetStreamDescriptorByIndex(this.mediaItem.DescIndex, out bool selected, out IMFStreamDescriptor streamDescriptor);
            ReaderLog.Info("EnsureCaptureResources: GetStreamDescriptorByIndex descIndex={0} selected={1} hr=0x{2:X8}", this.mediaItem.DescIndex, selected, (uint)sdHr);
            captureReleaser.Add(streamDescriptor);

            MediaFoundation.HResult mhsHr = streamDescriptor.GetMediaTypeHandler(out IMFMediaTypeHandler mediaTypeHandler);
            ReaderLog.Info("EnsureCaptureResources: GetMediaTypeHandler hr=0x{0:X8}", (uint)mhsHr);
            captureReleaser.Add(mediaTypeHandler);

            MediaFoundation.HResult mtyHr = mediaTypeHandler.GetMediaTypeByIndex(this.mediaItem.TypeIndex, out IMFMediaType mediaType);
            ReaderLog.Info("EnsureCaptureResources: GetMediaTypeByIndex typeIndex={0} hr=0x{1:X8}", this.mediaItem.TypeIndex, (uint)mtyHr);
            captureReleaser.Add(mediaType);
            // The chosen media type is set on the stream before the reader is created, so the
            // reader reads that format (and, for toRgb24, delivers it as RGB24, set below). A
            // failure is logged and creation continues with the device's current type.
            MediaFoundation.HResult setHr = mediaTypeHandler.SetCurrentMediaType(mediaType);
            ReaderLog.Info("EnsureCaptureResources: SetCurrentMediaType hr=0x{0:X8}", (uint)setHr);
            if (setHr != MediaFoundation.HResult.S_OK)
            {
                ReaderLog.Error("EnsureCaptureResources: SetCurrentMediaType 失敗 hr=0x{0:X8}", (uint)setHr);
            }

            // A type other than MJPEG and RGB24 (YUY2, NV12, ...) is converted to RGB24 by the
            // reader's video processor, because ConsumeBuffer copies the bytes as 24 bpp RGB.
            bool toRgb24 = this.mediaItem.SubType != MFMediaType.MJPG && this.mediaItem.SubType != MFMediaType.RGB24;
            if (toRgb24)
            {
                readerAttributes.SetUINT32(MFAttributesClsid.MF_SOURCE_READER_ENABLE_ADVANCED_VIDEO_PROCESSING, 1);
            }

            MediaFoundation.HResult srHr = MediaFoundation.MF.CreateSourceReaderFromMediaSource(mediaSource, readerAttributes, out IMFSourceReader sourceReader);
            ReaderLog.Info("EnsureCaptureResources: CreateSourceReaderFromMediaSource hr=0x{0:X8} sourceReader={1}",
                (uint)srHr, sourceReader != null ? "OK" : "null");

            // Leaves cachedSourceReader null; UpdateCapture checks for that and exits, and no
            // frames arrive.
            if (srHr != MediaFoundation.HResult.S_OK || sourceReader == null)
            {
                ReaderLog.Error("EnsureCaptureResources: 非同期SourceReaderの生成に失敗しました。 hr=0x{0:X8}", (uint)srHr);
                this.cachedSourceReader = null;
                return;
            }

            // From here on the reader is released by captureReleaser.Dispose together with the
            // objects used to build it.
            captureReleaser.Add(sourceReader);

            if (toRgb24)
            {
                // The output keeps the chosen type's attributes, such as frame size, and changes
                // subtype, stride and sample size. The stride keeps the chosen type's direction,
                // so ConsumeBuffer's flip on item.Stride < 0 still holds.
                IMFMediaType rgbType = MediaFoundation.MF.CreateMediaType();
                captureReleaser.Add(rgbType);
                mediaType.CopyAllItems(rgbType);
                rgbType.SetGUID(MFAttributesClsid.MF_MT_SUBTYPE, MFMediaType.RGB24);
                // Example: a 640-wide YUY2 type with stride 1280 gets an RGB24 stride of 1920 and
                // a sample size of 3*640*480 = 921,600 bytes.
                rgbType.SetUINT32(MFAttributesClsid.MF_MT_DEFAULT_STRIDE, (this.mediaItem.Stride < 0 ? -3 : 3) * this.mediaItem.Width);
                rgbType.SetUINT32(MFAttributesClsid.MF_MT_SAMPLE_SIZE, 3 * this.mediaItem.Width * this.mediaItem.Height);
                // The result is only logged. If this fails, the reader keeps the native format,
                // and ConsumeBuffer copies those bytes as if they were RGB24.
                MediaFoundation.HResult rgbHr = ((CameraDAO.MFController.IMFSourceReaderAsync)sourceReader).SetCurrentMediaType(this.mediaItem.DescIndex, null, rgbType);
                ReaderLog.Info("EnsureCaptureResources: RGB24 出力設定 hr=0x{0:X8}", (uint)rgbHr);
            }

            this.cachedSourceReader = sourceReader;
            ReaderLog.Info("EnsureCaptureResources: 非同期SourceReader 生成完了。 mediaItem={0}", this.mediaItem.Name);
        }

        /// <summary>
        /// Flushes pending asynchronous reads and waits up to 3 seconds for the callback's
        /// OnFlushed. It then drops the callback and disposes the releaser, which releases the
        /// reader, attributes, descriptors and media types. Each part is null-checked, so a
        /// repeated call does nothing but log.
        /// </summary>
        private void ReleaseCaptureResources()
        {
            if (cachedSourceReader != null)
            {
                try
                {
                    flushCompletedEvent.Reset();
                    MediaFoundation.HResult flushHr = cachedSourceReader.Flush((int)MF_SOURCE_READER.AllStreams);
                    ReaderLog.Info("ReleaseCaptureResources: Flush hr=0x{0:X8}", (uint)flushHr);
                    if (!flushCompletedEvent.Wait(3000))
                    {
                        ReaderLog.Warn("ReleaseCaptureResources: Flush完了タイムアウト。");
                    }
                }
                catch (Exception e)
                {
                    ReaderLog.Warn("ReleaseCaptureResources: Flush中に例外発生。 msg={0}", e.Message);
                }
                cachedSourceReader = null;
            }

            // The callback is dropped before the releaser is disposed.
            sourceReaderCallback = null;

            if (captureReleaser != null)
            {
                captureReleaser.Dispose();
                captureReleaser = null;
            }

            ReaderLog.Info("ReleaseCaptureResources: SourceReader released.");
        }

        /// <summary>
        /// Runs on updateTask. It installs the sample callbacks and issues the first ReadSample,
        /// and each callback then requests the next read while isOpened is true, so the chain keeps
        /// one request outstanding. The thread only sleeps until isOpened turns false, then
        /// detaches the callbacks and flushes. It uses a local copy of the reader, so a later
        /// change to cachedSourceReader does not affect this run.
        /// </summary>
        private void UpdateCapture()
        {
            IMFSourceReader sourceReader = this.cachedSourceReader;
            if (sourceReader == null)
            {
                ReaderLog.Error("UpdateCapture: sourceReader is null. EnsureCaptureResourcesが失敗した可能性があります。");
                return;
            }

            if (sourceReaderCallback == null)
            {
                ReaderLog.Error("UpdateCapture: sourceReaderCallback is null. 非同期モードで動作できません。");
                return;
            }

            // Decides once per run whether samples are JPEG-decoded or copied as raw RGB24 rows.
            bool isMjpeg = mediaItem.SubType == MFMediaType.MJPG;
            ReaderLog.Info("UpdateCapture: 非同期モードで開始。 isMjpeg={0} fps={1}", isMjpeg, Fps);

            // captureStartMediaTime is -1 until the first sample arrives; that sample then anchors
            // the media clock to the Stopwatch.
            double frameDuration = 1.0 / Fps;
            long captureStartMediaTime = -1;
            long captureStartTimestamp = 0;

            // A callback that arrives without a sample must still request the next read, or the
            // chain would stop.
            sourceReaderCallback.OnNullSampleReceived = () =>
            {
                if (isOpened)
                {
                    try
                    {
                        MediaFoundation.HResult hr = ((CameraDAO.MFController.IMFSourceReaderAsync)sourceReader).ReadSample(
                            (int)MediaFoundation.ReadWrite.MF_SOURCE_READER.AnyStream,
                            MediaFoundation.ReadWrite.MF_SOURCE_READER_CONTROL_FLAG.None,
                            IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                        if (hr != MediaFoundation.HResult.S_OK)
                        {
                            ReaderLog.Error("UpdateCapture: OnNullSampleReceived 次回 ReadSample 失敗 hr=0x{0:X8}", (uint)hr);
                        }
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Error("UpdateCapture: OnNullSampleReceived 次回 ReadSample 例外発生。 {0}", e.Message);
                    }
                }
            };

            sourceReaderCallback.OnSampleReceived = (timeStamp, sample) =>
            {
                try
                {
                    if (captureStartMediaTime < 0)
                    {
                        captureStartMediaTime = timeStamp;
                        captureStartTimestamp = Stopwatch.GetTimestamp();
                    }

                    // Sample times are in 100-ns units, so multiplying by 1e-7 gives seconds.
                    // Example at Fps 30 (frameDuration 0.0333 s): a sample stamped 2.000 s that
                    // arrives 2.050 s after the start lags 0.050 s and is dropped, while one
                    // arriving at 2.020 s is kept.
                    double sampleTimeSec = (timeStamp - captureStartMediaTime) * 1e-7;
                    double elapsedSec = (double)(Stopwatch.GetTimestamp() - captureStartTimestamp) / Stopwatch.Frequency;
                    if (!(elapsedSec - sampleTimeSec > frameDuration))
                    {
                        MediaFoundation.IMFMediaBuffer buff;
                        if (isMjpeg)
                        {
                            // Only the first buffer of the sample is used, and it is released
                            // whether consuming it succeeds or throws.
                            sample.GetBufferByIndex(0, out buff);
                            try { ConsumeMjpegBuffer(buff); } finally { System.Runtime.InteropServices.Marshal.ReleaseComObject(buff); }
                        }
                        else
                        {
                            sample.GetBufferByIndex(0, out buff);
                            try { ConsumeBuffer(buff, mediaItem); } finally { System.Runtime.InteropServices.Marshal.ReleaseComObject(buff); }
                        }
                    }
                }
                catch (Exception e)
                {
                    ReaderLog.Error("UpdateCapture: サンプル処理中に例外発生。 {0}", e.Message);
                }
                finally
                {
                    // The sample is released whether it was processed, dropped or failed.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(sample);
                }

                // 次のサンプルを要求する
                if (isOpened)
                {
                    try
                    {
                        // The next read is requested only while isOpened is true, so clearing
                        // isOpened ends the chain after the current sample.
                        MediaFoundation.HResult hr = ((CameraDAO.MFController.IMFSourceReaderAsync)sourceReader).ReadSample(
                            (int)MediaFoundation.ReadWrite.MF_SOURCE_READER.AnyStream,
                            MediaFoundation.ReadWrite.MF_SOURCE_READER_CONTROL_FLAG.None,
                            IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                        if (hr != MediaFoundation.HResult.S_OK)
                        {
                            ReaderLog.Error("UpdateCapture: 次回 ReadSample 失敗 hr=0x{0:X8}", (uint)hr);
                        }
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Error("UpdateCapture: 次回 ReadSample 例外発生。 {0}", e.Message);
                    }
                }
            };

            // 最初のサンプル要求
            try
            {
                // If this first request fails, the thread ends with isOpened still true and no
                // frames arrive, and the watchdog later reports the stall.
                MediaFoundation.HResult firstReadHr = ((CameraDAO.MFController.IMFSourceReaderAsync)sourceReader).ReadSample(
                    (int)MediaFoundation.ReadWrite.MF_SOURCE_READER.AnyStream,
                    MediaFoundation.ReadWrite.MF_SOURCE_READER_CONTROL_FLAG.None,
                    IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                ReaderLog.Info("UpdateCapture: 初回 ReadSample hr=0x{0:X8}", (uint)firstReadHr);
                if (firstReadHr != MediaFoundation.HResult.S_OK)
                {
                    ReaderLog.Error("UpdateCapture: 初回 ReadSample 失敗。非同期モードが有効でない可能性があります。 hr=0x{0:X8}", (uint)firstReadHr);
                    return;
                }
            }
            catch (Exception e)
            {
                ReaderLog.Error("UpdateCapture: 初回 ReadSample 例外発生。 {0}", e.Message);
                return;
            }

            // isOpened が false になるまでスレッドを生かしておく
            while (isOpened)
            {
                // Polls every 50 ms; stopCamera, exitCamera, the watchdog and Dispose clear
                // isOpened and then join this thread.
                Thread.Sleep(50);
            }

            ReaderLog.Info("UpdateCapture: isOpened=false を検知。Flushを開始します。");

            // The callbacks are detached before the flush, so samples released by the flush are
            // not consumed.
            sourceReaderCallback.OnSampleReceived = null;
            sourceReaderCallback.OnNullSampleReceived = null;

            try
            {
                flushCompletedEvent.Reset();
                // Uses the same event as ReleaseCaptureResources and resets it first, so a signal
                // from an earlier flush is not mistaken for this one.
                MediaFoundation.HResult flushHr = sourceReader.Flush((int)MF_SOURCE_READER.AllStreams);
                ReaderLog.Info("UpdateCapture: Flush hr=0x{0:X8}", (uint)flushHr);
                if (!flushCompletedEvent.Wait(3000))
                {
                    ReaderLog.Warn("UpdateCapture: Flush完了タイムアウト。");
                }
                else
                {
                    ReaderLog.Info("UpdateCapture: Flush完了。");
                }
            }
            catch (Exception e)
            {
                ReaderLog.Warn("UpdateCapture: Flush中に例外発生。 msg={0}", e.Message);
            }
        }

        /// <summary>
        /// Set by the callback's OnFlushed and reset by each flush site before it calls Flush.
        /// </summary>
        private readonly ManualResetEventSlim flushCompletedEvent = new ManualResetEventSlim(false);

        /// <summary>
        /// Copies the l bytes currently in the buffer into a managed array and decodes them with
        /// GDI+. new Bitmap(bitmap) makes a copy that does not depend on the stream, which the
        /// using block then disposes. A decode failure throws to OnSampleReceived's catch, and only
        /// ObjectDisposedException returns false here.
        /// </summary>
        private bool ConsumeMjpegBuffer(MediaFoundation.IMFMediaBuffer buff)
        {
            IntPtr p;
            int m, l;
            // m is the buffer's maximum length; l, the current data length, is the byte count
            // copied.
            buff.Lock(out p, out m, out l);
            try
            {
                byte[] bytes = new byte[l];
                Marshal.Copy(p, bytes, 0, l);

                using (MemoryStream ms = new MemoryStream(bytes))
                using (Bitmap bitmap = new Bitmap(ms))
                {
                    try
                    {
                        // Reset, store, then Set means a waiter released by Set finds the new
                        // frame. The old frame is disposed only after the swap inside the lock, so
                        // code holding _frameLock never finds a disposed bitmap in `frame`.
                        updateFrameEvent.Reset();
                        fGetLastImageTime = DateTime.Now;
                        lock (_frameLock)
                        {
                            var wasFrame = this.frame;
                            this.frame = new Bitmap(bitmap);
                            if (wasFrame != null) { wasFrame.Dispose(); }
                        }
                        updateFrameEvent.Set();
                        return true;
                    }
                    catch (ObjectDisposedException)
                    {
                        // フレーム更新中にカメラサービスが停止した場合はスルー
                        return false;
                    }
                }
            }
            finally { buff.Unlock(); }
        }

        /// <summary>
        /// Assumes the buffer holds 24 bpp RGB rows in the bitmap's layout, which
        /// EnsureCaptureResources has the reader deliver for every non-MJPEG type. Only the smaller of
        /// buffer length and bitmap size is copied. Example: 640x480 gives stride 1920 and 921,600
        /// bytes, and a shorter buffer leaves the remaining rows black.
        /// </summary>
        private bool ConsumeBuffer(MediaFoundation.IMFMediaBuffer buff, CameraDAO.MFController.MediaItem item)
        {
            IntPtr p;
            int m, l;
            buff.Lock(out p, out m, out l);
            try
            {
                using (Bitmap bitmap = new Bitmap(item.Width, item.Height, PixelFormat.Format24bppRgb))
                {
                    BitmapData bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height)
                        , ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                    try
                    {
                        // Bitmap.LockBits may pad each row to a multiple of 4 bytes, so the bitmap
                        // size is used as the upper limit alongside the buffer length.
                        int sz = Math.Min(l, bitmapData.Stride * bitmapData.Height);
                        CopyMemory(bitmapData.Scan0, p, (uint)sz);
                    }
                    finally { bitmap.UnlockBits(bitmapData); }

                    // A negative stride means the rows arrive bottom-up. Rotate180FlipX is the
                    // same as a vertical flip, which puts the first row at the top.
                    if (item.Stride < 0)
                    {
                        bitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
                    }

                    try
                    {
                        updateFrameEvent.Reset();
                        fGetLastImageTime = DateTime.Now;
                        lock (_frameLock)
                        {
                            var wasFrame = this.frame;
                            // Cloned because `bitmap` is disposed when the using block ends.
                            this.frame = (Bitmap)bitmap.Clone();
                            if (wasFrame != null) { wasFrame.Dispose(); }
                        }
                        updateFrameEvent.Set();
                        return true;
                    }
                    catch (ObjectDisposedException)
                    {
                        // フレーム更新中にカメラサービスが停止した場合はスルー
                        return false;
                    }
                }
            }
            finally { buff.Unlock(); }
        }

        private void HR(MediaFoundation.HResult hr)
        {
        }

        int ICamera.setCameraProperty(string propName, int controlValue)
        {
            try
            {
                return 0;

            }
            catch (Exception e)
            {
                ReaderLog.Warn("カメラのプロパティ設定でエラーが発生しました。msg={0}", e.Message);
                return -1;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread every second. The first tick after a start or a stop only
        /// arms fGetLastImageTime; later ticks compare the time since the last frame with
        /// Configure.DEF_NOT_GET_IMAGE_SEC.
        /// </summary>
        private void OnElapsed_TimersTimer(Object sender, ElapsedEventArgs e)
        {
            if (!this.isOpened)
            {
                return;
            }

            if (this.fGetLastImageTime == DateTime.MinValue)
            {
                this.fGetLastImageTime = DateTime.Now;
                return;
            }

            TimeSpan span = DateTime.Now - this.fGetLastImageTime;
            if (span.TotalSeconds < Configure.DEF_NOT_GET_IMAGE_SEC)
            {
                return;
            }

            if (this.fErrorSent)
            {
                // 前回エラー送出済みの場合はエラーイベント送信済みとし、再接続（再生成）を再度試みない。
                return;
            }

            // Set before the handlers run, so a tick that overlaps them does not report the same
            // stall again.
            this.fErrorSent = true;

            if (this.CameraErrorEvent != null)
            {
                CameraErrorEventArgs args = new CameraErrorEventArgs();
                args.ErrorDetail = "カメラ撮影不良";
                this.fSentErrorEvent = true; //CommonLib.CameraControler側でApplication.DoEventsを使うとInvokeイベントが発生してしまいメッセージがずれて届いてしまうため
                this.CameraErrorEvent.Invoke(this, args);
            }

            ReaderLog.Warn("フレーム取得タイムアウト。次回 startCamera で mediaSource を再生成します。 cam={0}", ProcNumber);
            // Holding the lock while joining keeps start and stop out for up to 5 seconds. The
            // join runs on the timer thread, not the capture thread. The source reference is
            // released without Stop or Shutdown, and the still-cached reader is flushed and
            // released by the next StartCameraCore. Later ticks return early because isOpened is
            // now false.
            lock (m_lifecycleLock)
            {
                // startCamera 側の isOpened スキップを防ぐため、
                // ここで isOpened=false を設定して強制再起動サイクルを作る。
                this.isOpened = false;

                if (this.updateTask != null)
                {
                    this.updateTask.Join(5000);
                    this.updateTask = null;
                }

                try
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.mediaSource);
                }
                catch (Exception)
                {
                    // Do Nothing
                }
                this.mediaSource = null;

                // フォーマットが変わった可能性を排除し、次回の起動時に GetMediaItem からやり直す。
                this.cachedMediaItem = null;
            }
        }

        /// <summary>
        /// Unlike exitCamera, this only pauses the source and keeps it and the cached reader. The
        /// next startCamera then finds a non-null source and rebuilds both. Resetting
        /// fGetLastImageTime makes the watchdog arm again after a restart instead of measuring the
        /// idle gap.
        /// </summary>
        int ICamera.stopCamera()
        {
            lock (m_lifecycleLock)
            {
                this.fIsStartCamera = false;
                this.fSentErrorEvent = false;
                this.isOpened = false;

                this.fTimer.Stop();

                if (this.updateTask != null)
                {
                    this.updateTask.Join(5000);
                    this.updateTask = null;
                }

                if (this.mediaSource != null)
                {
                    this.mediaSource.Pause();
                }
            }

            lock (_frameLock)
            {
                frame?.Dispose();
                frame = null;
            }

            fGetLastImageTime = DateTime.MinValue;

            ReaderLog.Info("stop camera");

            return 0;
        }

        /// <summary>
        /// Braces in the name and symbolic link are replaced with square brackets; Type is the
        /// source-type GUID in its default format.
        /// </summary>
        string ICamera.GetDeviceInfoMessage()
        {
            if (this.deviceItem == null)
            {
                return "ocr camera is not connected.";
            }

            return "ocr camera information=["
                + "Name=" + this.deviceItem.Name.Replace("{", "[").Replace("}", "]") + ", "
                + "Type=" + this.deviceItem.Type.ToString() + ", "
                + "SymLink=" + this.deviceItem.SymLink.Replace("{", "[").Replace("}", "]") + "]";
        }

        /// <summary>
        /// Copies each control's current value and flag from the device into the properties, so a
        /// later ApplySettings writes them back unchanged unless a caller edits them first. The
        /// returned results are not checked.
        /// </summary>
        internal void GetCameraDefaultSetting(MediaFoundation.IMFMediaSource mediaSource)
        {
            var cameraControl = mediaSource as IAMCameraControl;
            var videoControl = mediaSource as IAMVideoProcAmp;
            videoControl.Get(VideoProcAmpProperty.Brightness, out int brightnessValue, out VideoProcAmpFlags brightnessFlags);
            this.Brightness = brightnessValue;
            this.BrightnessAmpFlag = brightnessFlags;

            videoControl.Get(VideoProcAmpProperty.Saturation, out int saturationValue, out VideoProcAmpFlags saturationFlags);
            this.Saturation = saturationValue;
            this.SaturationAmpFlag = saturationFlags;

            videoControl.Get(VideoProcAmpProperty.Hue, out int hueValue, out VideoProcAmpFlags hueFlags);
            this.Hue = hueValue;
            this.HueAmpFlag = hueFlags;

            videoControl.Get(VideoProcAmpProperty.Contrast, out int contrastValue, out VideoProcAmpFlags contrastFlags);
            this.Contrast = contrastValue;
            this.ContrastAmpFlag = contrastFlags;

            videoControl.Get(VideoProcAmpProperty.Sharpness, out int sharpnessValue, out VideoProcAmpFlags sharpnessFlags);
            this.Sharpness = sharpnessValue;
            this.SharpnessAmpFlag = sharpnessFlags;

            videoControl.Get(VideoProcAmpProperty.Gamma, out int gammaValue, out VideoProcAmpFlags gammaFlags);
            this.Gamma = gammaValue;
            this.GammaAmpFlag = gammaFlags;

            videoControl.Get(VideoProcAmpProperty.Gain, out int gainValue, out VideoProcAmpFlags gainFlags);
            this.Gain = gainValue;
            this.GainAmpFlag = gainFlags;

            cameraControl.Get(CameraControlProperty.Focus, out int focusValue, out CameraControlFlags focusFlags);
            this.Focus = focusValue;
            this.FocusControlFlag = focusFlags;

            videoControl.Get(VideoProcAmpProperty.WhiteBalance, out int whiteBalanceValue, out VideoProcAmpFlags whiteBalanceFlags);
            this.WhiteBalance = whiteBalanceValue;
            this.WhiteBalanceAmpFlag = whiteBalanceFlags;

            cameraControl.Get(CameraControlProperty.Exposure, out int exposureValue, out CameraControlFlags exposureFlags);
            this.Exposure = exposureValue;
            this.ExposureControlFlag = exposureFlags;
        }

        /// <summary>
        /// The same flags are stored for both focus and exposure and then written with the stored
        /// values; ApplySettings reuses them at later starts. Returns -1 when no source exists, as
        /// before the first start or after exitCamera or a watchdog teardown.
        /// </summary>
        int ICamera.ApplyCameraSettings(CameraControlFlags flags)
        {
            // MediaFoundation APIへの設定中に
            // DLLアクセスを無くす為にロックを設置
            lock (m_lifecycleLock)
            {
                // カメラ情報が取れていない場合は終了
                if (this.mediaSource == null)
                {
                    return -1;
                }

                var cameraControl = mediaSource as IAMCameraControl;
                FocusControlFlag = flags;
                ExposureControlFlag = flags;
                ReaderLog.Info("ApplyCameraSettings Focus={0} FocusControlFlag={1} cameraName={2}", Focus, FocusControlFlag, deviceItem.Name);
                cameraControl.Set(CameraControlProperty.Focus, Focus, FocusControlFlag);
                ReaderLog.Info("ApplyCameraSettings Exposure={0} ExposureControlFlag={1} cameraName={2}", Exposure, ExposureControlFlag, deviceItem.Name);
                cameraControl.Set(CameraControlProperty.Exposure, Exposure, ExposureControlFlag);
            }
            return 0;
        }

        /// <summary>
        /// True while the capture thread and its read chain should keep running.
        /// </summary>
        private bool isOpened = false;

        /// <summary>
        /// Passes the stored bitmap itself, not a copy, so handlers must not keep it: the next
        /// frame disposes it. The counter increases once per raised event, starting from the value
        /// set by resetFrameNumber.
        /// </summary>
        private void onUVCFrameEvent(object sender)
        {
            if (!this.fIsStartCamera)
            {
                return;
            }

            this.fGetLastImageTime = DateTime.Now;

            try
            {
                var currentFrameTime = DateTime.Now;
                var sw = new System.Diagnostics.Stopwatch();
                sw.Start();

                if (this.FrameReadyEvent != null)
                {
                    CameraFrameEventArgs args = new CameraFrameEventArgs();
                    args.FrameNumber = fFrameNumber;
                    lock (_frameLock) { args.FaceBitmap = frame; }
                    args.FrameTime = currentFrameTime;
                    args.MemoryID = 0;
                    lock (_fpsLock) { args.CurrentFPS = this.measuredFps; }
                    args.FrameNumber = fFrameNumber;
                    fFrameNumber++;
                    this.FrameReadyEvent.Invoke(this, args);
                }

                sw.Stop();
            }
            catch (Exception e)
            {
                ReaderLog.Warn("onUVCFrameEvent error. msg=" + e.Message);
            }
        }

        public bool IsDisposed
        {
            get
            {
                return disposedValue;
            }
        }

        /// <summary>
        /// disposedValue, checked under the lock, makes repeated calls do nothing. Managed parts
        /// are disposed only when disposing is true; the thread join, reader release and source
        /// shutdown run on both paths, and exceptions from the source are logged.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            lock (this.m_lifecycleLock)
            {
                if (this.disposedValue)
                {
                    return;
                }

                if (disposing)
                {
                    // 管理されているステートを (管理対象オブジェクトを) 破棄します
                    this.fTimer.Stop();
                    this.fTimer.Dispose();

                    lock (_frameLock)
                    {
                        frame?.Dispose();
                        frame = null;
                    }

                    updateFrameEvent?.Dispose();
                    updateFrameEvent = null;
                }

                // Clearing isOpened lets UpdateCapture leave its loop and flush before the join.
                this.isOpened = false;

                if (this.updateTask != null)
                {
                    this.updateTask.Join(5000);
                    this.updateTask = null;
                }

                ReleaseCaptureResources();

                if (this.mediaSource != null)
                {
                    try
                    {
                        this.mediaSource.Stop();
                        this.mediaSource.Shutdown();
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.mediaSource);
                    }
                    catch (Exception exception)
                    {
                        ReaderLog.Warn("Dispose mediaSource error. msg={0}", exception.Message);
                    }
                    finally
                    {
                        this.mediaSource = null;
                    }
                }

                this.disposedValue = true;
            }
        }

        /// <summary>
        /// Implemented explicitly, so the method is reached through an IDisposable reference or a
        /// using statement. SuppressFinalize stops the finalizer from running the teardown a second
        /// time.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
