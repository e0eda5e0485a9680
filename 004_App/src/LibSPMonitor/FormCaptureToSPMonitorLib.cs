/*
 * Mirrors a WPF Window's rendered content into the native LibSPMonitorCore library and feeds the
 * library's touch events back into that window. The constructor sets up the native library and a
 * shared SimulatorHost once for all instances. Config stores the user settings, and Start pushes
 * them to the native side. Start also wraps the window content in a fixed 600 by 1024 Canvas,
 * starts a background worker that drains a frame queue into SPMonitorUpdateFrame, and runs a
 * dispatcher loop that renders and enqueues a frame about every 41 ms. Static fields let only one
 * instance capture at a time, so calls must follow the order construct, Config, Start, then
 * Pause/Resume/Hide/Show, Stop and Dispose.
 */
using App.Windowing;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace LibSPMonitor
{
    /// <summary>
    /// Each instance wraps one target Window, but the native library, simulator host, capture slot
    /// and simulated mouse state are static and shared by every instance.
    /// </summary>
    public class FormCaptureToSPMonitorLib : IDisposable
    {
        /// <summary>
        /// Cast to int and passed as targetHide in the native configuration that Config builds.
        /// </summary>
        public enum HideMode
        {
            None = 0,
            Hide = 1,
            Force = 2
        };

        /// <summary>
        /// User-supplied log sink; logCoreCallback forwards native log messages to it.
        /// </summary>
        public delegate void LogMsgCallback(int level, string msg);
        /// <summary>
        /// Config always sends Always as touchTakeOverMode, whatever this enum holds.
        /// </summary>
        public enum TpTakeOverMode
        {
            Always,
            Auto,
        };

        /// <summary>
        /// Shared by all instances and by the worker thread. Each public operation overwrites it
        /// with either a native return code or a fixed code for a failed precondition, so read it
        /// right after the call that failed.
        /// </summary>
        public static int LastErrorCode = 0;

        public class SPMonitorConfig
        {
            public LogMsgCallback logMsgCb { get; set; } = null;
            public HideMode targetHide { get; set; } = HideMode.None;
        };

        /// <summary>
        /// Created once by the first instance with the same 600 by 1024 size used for capture, and
        /// assigned only while it is null.
        /// </summary>
        private static SimulatorHost? simulatorHost = null;
        /// <summary>
        /// Rises only after a constructor finishes without throwing. The first instance sets up the
        /// native library, and the Dispose that brings the count back to zero tears it down.
        /// </summary>
        private static int instanceCount = 0;
        private SPMonitorConfig? configUser = null;
        private volatile bool _isInitialized = false;
        private volatile bool _isStarted = false;
        private Visual? targetVis = null;
        /// <summary>
        /// Non-null while some instance is capturing. Start refuses to run while it is set, and
        /// Pause, Resume, Hide, Show and Stop compare it with targetVis so that only the capturing
        /// instance can control the session.
        /// </summary>
        private static Visual? captureVisual = null;
        /// <summary>
        /// State for simulated mouse presses, shared by every caller of SimulateMouse and cleared
        /// by ResetMouseState.
        /// </summary>
        private static bool _isMouseDown = false;
        private static Point? _lastMousePosition = null;
        private static UIElement? _capturedElement = null;
        /// <summary>
        /// Held in a field so the delegate handed to native code stays reachable for as long as the
        /// native side may call it.
        /// </summary>
        private LibSPMonitorCore.TouchEventCallback? touchEventCb = null;


        /// <summary>
        /// Passed to native code as the log callback. It forwards a message only when a
        /// configuration with a non-null logMsgCb has been stored.
        /// </summary>
        public void logCoreCallback(int level, string msg)
        {
            if (configUser != null)
            {
                configUser.logMsgCb?.Invoke(level, msg);
            }
        }

        private Window? wndCapture = null;
        /// <summary>
        /// Created in Start at 600 by 1024 and dropped in Stop. All render paths draw into this one
        /// bitmap.
        /// </summary>
        private RenderTargetBitmap? renderBitmap = null;
        /// <summary>
        /// Marks a render as in progress so a second render request returns early instead of
        /// drawing into renderBitmap at the same time.
        /// </summary>
        private volatile bool bufferInited = false;
        private DispatcherTimer? renderTimer;
        private Task? _refreshTask;
        private CancellationTokenSource? _cts;
        private Thread? _workerThread;
        /// <summary>
        /// The UI thread adds frames and the worker thread in FrameRenderingLoop takes them; a
        /// tuple keeps its byte array until the worker has sent it.
        /// </summary>
        private BlockingCollection<(int Width, int Height, byte[] Data, int Stride)>? _frameQueue;
        /// <summary>
        /// Replaced with a new array for every frame, because a queued tuple still refers to the
        /// previous array until the worker has consumed it.
        /// </summary>
        private byte[]? pixelBuffer;
        private readonly System.Diagnostics.Stopwatch _frameTimer = new();
        /// <summary>
        /// Minimum spacing used only by RenderToReadAndSend, about 60 frames per second.
        /// </summary>
        private readonly double _minFrameIntervalMs = 16.67;
        /// <summary>
        /// Stopwatch timestamp in ticks, not milliseconds; it is converted with Stopwatch.Frequency
        /// when compared.
        /// </summary>
        private long _lastFrameTime = 0;
        /// <summary>
        /// Gates every capture path. Start sets it, Pause and Stop clear it, and Resume sets it
        /// again.
        /// </summary>
        private volatile bool enableDraw = false;
        private volatile bool touchPressed = false;
        /// <summary>
        /// Set to 12 by a touch press and counted down once per capture loop iteration. While it is
        /// above zero, RunCaptureLoop allows a 5 ms minimum delay and OnCaptureRendered renders.
        /// </summary>
        private volatile int dirtyRedrawCount = 0;

        /// <summary>
        /// Makes the check-and-set of bufferInited and _lastFrameTime in RenderToReadAndSend
        /// atomic.
        /// </summary>
        private readonly object _frameLock = new();


        /// <summary>
        /// Writes lock and unlock notices to the console and changes no capture state.
        /// </summary>
        private void OnSessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            switch (e.Reason)
            {
                case SessionSwitchReason.SessionLock:
                    Console.WriteLine("屏幕已锁定");
                    break;
                case SessionSwitchReason.SessionUnlock:
                    Console.WriteLine("屏幕已解锁");
                    break;
            }
        }
        /// <summary>
        /// Writes suspend and resume notices to the console; other power modes are ignored.
        /// </summary>
        private void OnPowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode == PowerModes.Resume)
            {
                Console.WriteLine("屏幕已从休眠恢复");
            }
            else if (e.Mode == PowerModes.Suspend)
            {
                Console.WriteLine("屏幕已进入休眠");
            }
        }

        /// <summary>
        /// Needs a Window that has not yet been shown, because WPF rejects a change to
        /// AllowsTransparency after the window is shown. Any failure is rethrown as a plain
        /// Exception that carries only the message.
        /// </summary>
        public FormCaptureToSPMonitorLib(Visual target)
        {
            try
            {
                Window? wnd = target as Window;
                if(wnd == null)
                {
                    // The code is set before throwing so callers can read LastErrorCode after
                    // catching the exception.
                    FormCaptureToSPMonitorLib.LastErrorCode = unchecked((int)0x90000003);
                    throw new Exception(this.GetType().Name + " - target is not instance of window");
                }

                wnd.Visibility = Visibility.Visible;
                wnd.WindowStyle = WindowStyle.None; // make it frameless
                wnd.AllowsTransparency = true;
                // Only the first live instance starts the native library and touch input and
                // subscribes to system events; later instances reuse them.
                if (instanceCount == 0)
                {
                    LastErrorCode = LibSPMonitorCore.SPMonitorInit();
                    if (_isInitialized == false)
                    {
                        if (LastErrorCode != 0)
                        {
                            throw new Exception(this.GetType().Name + " - LibSPMonitorCore.SPMonitorInit failed");
                        }
                    }
                    // Cleared so a failed SPMonitorTouchStart is not confused with the earlier
                    // init result.
                    LastErrorCode = 0;
                    LastErrorCode = LibSPMonitorCore.SPMonitorTouchStart();
                    if (_isInitialized == false)
                    {
                        if (LastErrorCode != 0)
                        {
                            throw new Exception(this.GetType().Name + " - LibSPMonitorCore.SPMonitorTouchStart failed");
                        }
                    }
                    // Trigger on session lock / unlock
                    SystemEvents.SessionSwitch += OnSessionSwitch;

                    // Trigger for screen on / off
                    SystemEvents.PowerModeChanged += OnPowerModeChanged;
                    // The host is kept across instance counts, so it is built only when none
                    // exists.
                    if (simulatorHost == null)
                    {
                        simulatorHost = new SimulatorHost(600, 1024);
                    }
                }
                targetVis = target;
                _isInitialized = true;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            // Reached only when no exception was thrown, so a failed construction never counts
            // toward the teardown in Dispose.
            instanceCount++;
        }

        /// <summary>
        /// Stops capture if this instance is running, then releases the native library when the
        /// last instance goes away. Errors from native teardown are swallowed so Dispose itself
        /// does not throw.
        /// </summary>
        public void Dispose()
        {
            if (_isStarted)
            {
                Stop();
            }
            instanceCount--;
            if (instanceCount == 0)
            {
                try
                {
                    LibSPMonitorCore.SPMonitorTouchStop();
                    LibSPMonitorCore.SPMonitorDeinit();

                    // unregister
                    SystemEvents.SessionSwitch -= OnSessionSwitch;
                    SystemEvents.PowerModeChanged -= OnPowerModeChanged;
                }
                catch (Exception)
                {

                }
                // Cleared so that a later instance can Start.
                captureVisual = null;
            }

            _isInitialized = false;
        }

        ~FormCaptureToSPMonitorLib()
        {
        }

        /// <summary>
        /// Before Start this only stores the settings. When Start calls it, IsCalled and
        /// captureVisual are set, so it also builds the native configuration for the window handle
        /// and sends it. It returns false on a precondition failure and throws if the native call
        /// fails. Because it refuses while started, settings cannot change during capture.
        /// </summary>
        public bool Config(SPMonitorConfig config)
        {
            if (!_isInitialized)
            {
                LastErrorCode = unchecked((int)0x90000001);
                return false;
            }

            if (_isStarted)
            {
                LastErrorCode = 0x10000000;
                return false;
            }

            if (config == null)
            {
                LastErrorCode = unchecked((int)0x90000005);
                return false;
            }

            configUser = config;
            if (IsCalled && captureVisual != null)
            {
                Window? wnd = captureVisual as Window;
                // EnsureHandle creates the window's HWND if it does not exist yet, so a handle is
                // available even before Show.
                IntPtr hWnd = new WindowInteropHelper(wnd).EnsureHandle();

                if (touchEventCb != null)
                {
                    GC.SuppressFinalize(touchEventCb); // 允许回收
                    touchEventCb = null;
                }

                if (_logCoreCallback != null)
                {
                    GC.SuppressFinalize(_logCoreCallback); // 允许回收
                    _logCoreCallback = null;
                }

                // New delegates are stored in fields before being marshalled, since a function
                // pointer made from a delegate does not by itself keep that delegate alive.
                touchEventCb = this.OnTouchCallback;
                _logCoreCallback = logCoreCallback;

                // Screen and crop sizes are fixed at 600 by 1024, the same size as the capture
                // Canvas, renderBitmap and simulator host, so one captured pixel maps to one
                // native pixel.
                var struct_cfg = new LibSPMonitorCore.NativeSPMonitorConfig
                {
                    logMsgCb = _logCoreCallback,
                    touchEventCb = touchEventCb,
                    targetHwnd = hWnd,
                    targetHide = (int)configUser.targetHide,
                    touchTakeOverMode = (int)TpTakeOverMode.Always,

                    screen_w = 600,
                    screen_h = 1024,
                    crop_x = 0,
                    crop_y = 0,
                    crop_w = 600,
                    crop_h = 1024,
                };

                // The struct is copied into fresh unmanaged memory, so fDeleteOld is false. The
                // finally block frees it even when the native call fails and the method throws.
                IntPtr ptrConfig = Marshal.AllocHGlobal(Marshal.SizeOf<LibSPMonitorCore.NativeSPMonitorConfig>());
                try
                {
                    Marshal.StructureToPtr(struct_cfg, ptrConfig, fDeleteOld: false);
                    LastErrorCode = LibSPMonitorCore.SPMonitorConfig(ptrConfig);
                    if (LastErrorCode != 0)
                    {
                        throw new Exception(this.GetType().Name + " - LibSPMonitorCore.SPMonitorConfig failed");
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(ptrConfig);
                }

                GC.KeepAlive(touchEventCb); // 防止在调用过程中被回收
                GC.KeepAlive(_logCoreCallback); // 防止在调用过程中被回收
            }

            GC.KeepAlive(configUser); // 防止在调用过程中被回收
            return true;
        }

        public void ForceRefresh()
        {
        }

        /// <summary>
        /// Forces a full redraw. It invalidates render, measure and arrange, then runs an empty
        /// Invoke at Render priority so that pending layout and rendering run. For a Window it also
        /// resizes by one unit and back, for example 600 by 1024 to 601 by 1025 and then back,
        /// which forces another layout pass.
        /// </summary>
        private void ForceRefreshOld(UIElement uiElement)
        {
            uiElement.InvalidateVisual();
            uiElement.InvalidateMeasure();
            uiElement.InvalidateArrange();
            uiElement.Dispatcher.Invoke(() => { }, DispatcherPriority.Render);
            Window? wnd = uiElement as Window;
            if (wnd != null)
            {
                double originalWidth = wnd.Width;
                double originalHeight = wnd.Height;
                wnd.Width = originalWidth + 1;
                wnd.Height = originalHeight + 1;
                wnd.Dispatcher.Invoke(() => { }, DispatcherPriority.Render);
                wnd.Width = originalWidth;
                wnd.Height = originalHeight;
            }
        }
        /// <summary>
        /// Returns at once if a Canvas is already in place, so repeated calls do not wrap twice.
        /// Content that is not a FrameworkElement is left alone, and CanvasStop then has nothing to
        /// restore.
        /// </summary>
        public void CanvasStart(Window target, double targetWidth, double targetHeight)
        {
            if (captureCanvas != null)
            {
                return;
            }

            // 1. 修改元素原本的父类，放入Canvas中
            var elementRaw = target.Content as FrameworkElement;
            if (elementRaw != null)
            {
                resetElement = elementRaw;

                // The element is detached first because a WPF element can have only one logical
                // parent, so adding it to the Canvas while it is still the window content would
                // throw.
                target.Content = null;

                captureCanvas = new Canvas()
                {
                    Width = targetWidth,
                    Height = targetHeight,
                    Background = Brushes.Transparent
                };
                captureCanvas.Children.Add(resetElement);
                Canvas.SetLeft(resetElement, 0);
                Canvas.SetTop(resetElement, 0);

                target.Content = captureCanvas;
                // Layout is measured and arranged explicitly at the fixed size so the first
                // rendered frame already has the final dimensions.
                var size = new Size(targetWidth, targetHeight);
                if (captureCanvas != null)
                {
                    captureCanvas.Measure(size);
                    captureCanvas.Arrange(new Rect(0, 0, size.Width, size.Height));
                    // force update all child
                    captureCanvas.UpdateLayout();
                }
            }
        }
        /// <summary>
        /// Undoes CanvasStart. The Canvas.Left and Canvas.Top values are cleared so the restored
        /// element carries no positions from the Canvas.
        /// </summary>
        public void CanvasStop(Window target)
        {
            if (captureCanvas != null && resetElement != null)
            {
                captureCanvas.Children.Remove(resetElement);
                resetElement.ClearValue(Canvas.LeftProperty);
                resetElement.ClearValue(Canvas.TopProperty);

                target!.Content = resetElement;
                captureCanvas = null;
                resetElement = null;
            }
        }

        /// <summary>
        /// Config must have been called with a non-null configuration first; otherwise the inner
        /// Config(null) fails, Start returns false and LastErrorCode holds the config error. On any
        /// exception the catch block undoes the partial setup in reverse order and returns false.
        /// </summary>
        public bool Start()
        {
            if (!_isInitialized)
            {
                LastErrorCode = unchecked((int)0x90000001);
                return false;
            }
            else if (targetVis == null)
            {
                LastErrorCode = unchecked((int)0x90000003);
                return false;
            }
            else if (_isStarted || captureVisual != null)
            {
                LastErrorCode = 0x10000000;
                return false;
            }

            try
            {
                // Set before the call to Config because Config sends the native configuration only
                // when captureVisual is set.
                captureVisual = targetVis;
                Window? wnd = captureVisual as Window;
                if(wnd == null)
                {
                    FormCaptureToSPMonitorLib.LastErrorCode = unchecked((int)0x90000003);
                    throw new Exception(this.GetType().Name + " - target is not instance of window");
                }

                wnd.WindowStyle = WindowStyle.None; // make it frameless
                wnd.ShowInTaskbar = false;
                wnd.ResizeMode = ResizeMode.NoResize;
                IsCalled = true;

                if (!Config(configUser!))
                {
                    captureVisual = null;
                    throw new Exception(this.GetType().Name + " - Config failed");
                }
                // A nonzero result from the native check is returned to the caller through
                // LastErrorCode.
                LastErrorCode = LibSPMonitorCore.SPMonitorCheck();
                if (LastErrorCode != 0)
                {
                    captureVisual = null;
                    return false;
                }

                // A queue left over from an earlier run is completed and its worker joined before
                // new ones are created.
                if (_frameQueue != null)
                {
                    _frameQueue.CompleteAdding();
                    _workerThread?.Join();
                }

                CanvasStart((captureVisual as Window)!, 600, 1024);
                _frameQueue = new BlockingCollection<(int Width, int Height, byte[] Data, int Stride)>();
                // The worker is a background thread, so it does not keep the process alive, and it
                // is set to MTA before Start as the apartment state must be chosen before the
                // thread runs.
                _workerThread = new Thread(FrameRenderingLoop) { IsBackground = true };
                _workerThread.SetApartmentState(ApartmentState.MTA); // 避免 STA 导致 COM 问题
                _workerThread.Start();


                if (simulatorHost != null)
                {
                    simulatorHost.Attach((captureVisual as Window)!);
                }

                wndCapture = captureVisual as Window;
                wndCapture!.Show();

                // The window's first visual child is forced to 600 by 1024 to match the capture
                // size.
                if (VisualTreeHelper.GetChildrenCount(wndCapture) > 0)
                {
                    var child = VisualTreeHelper.GetChild(wndCapture, 0);

                    var element = child as FrameworkElement;
                    if (element != null)
                    {
                        // 强制设置元素宽高
                        element.Width = 600;
                        element.Height = 1024;

                        // 重新布局
                        element.UpdateLayout();
                    }
                }

                // At 96 DPI one device-independent unit is one pixel, so the bitmap is exactly 600
                // by 1024 pixels. Pbgra32 uses 4 bytes per pixel.
                renderBitmap = new RenderTargetBitmap(
                    600,
                    1024,
                    96, 96, PixelFormats.Pbgra32);
                bufferInited = false;


                enableDraw = true;
                _isStarted = true;

                // This is async void, so it returns at its first await while the loop keeps
                // running on the dispatcher, and Start carries on.
                RunCaptureLoop();

                staticThis = this;
            }
            catch (Exception)
            {
                enableDraw = false;
                StopCaptureTask();
                if (_frameQueue != null)
                {
                    _frameQueue.CompleteAdding();
                    _workerThread?.Join();
                    _frameQueue = null;
                }
                if (captureVisual is Window startedWnd)
                {
                    CanvasStop(startedWnd);
                }
                captureVisual = null;
                IsCalled = false;
                _isStarted = false;
                return false;
            }

            _isStarted = true;
            return true;
        }

        /// <summary>
        /// Fire-and-forget loop that invalidates the target on the application dispatcher every 200
        /// ms until Dispose clears _isInitialized.
        /// </summary>
        public void InitializeLifecycleLoop()
        {
            _ = Task.Run(async () => await RunLifecycleAsync());
        }

        private async Task RunLifecycleAsync()
        {
            while (this._isInitialized)
            {
                await Application.Current.Dispatcher.InvokeAsync(InvalidateTarget, DispatcherPriority.Normal);
                await Task.Delay(200);
            }
        }

        /// <summary>
        /// Only one loop runs at a time, guarded by _cts. Each pass renders a frame on the
        /// dispatcher at Render priority and then waits max(sleepMs, 41 - procTime). For example,
        /// 10 ms of work gives a 31 ms wait, 50 ms of work gives 0, and while touch redraws are
        /// pending 40 ms of work gives max(5, 1) = 5. The loop ends on cancellation or when
        /// _isStarted turns false.
        /// </summary>
        private async void RunCaptureLoop()
        {
            if (this._cts != null)
            {
                return;
            }

            var cts = new CancellationTokenSource();
            this._cts = cts;
            var stopwatch = new System.Diagnostics.Stopwatch();

            try
            {
                // 稳定循环
                while (!cts.Token.IsCancellationRequested && this._isStarted)
                {
                    stopwatch.Restart();

                    // 在渲染优先级下截取并发送一帧
                    await Application.Current.Dispatcher.InvokeAsync(CaptureFrame, DispatcherPriority.Render);

                    int procTime = (int)stopwatch.ElapsedMilliseconds;
                    int sleepMs = 0;

                    if (this.dirtyRedrawCount > 0)
                    {
                        this.dirtyRedrawCount--;
                        sleepMs = 5; // 快速执行脏区更新
                    }

                    // 补足帧时间 (约 41ms 一帧)
                    int delayMs = Math.Max(sleepMs, 41 - procTime);
                    // Cancelling the token makes this Delay throw OperationCanceledException,
                    // which ends the loop through the catch below.
                    await Task.Delay(delayMs, cts.Token);
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception) { }
            finally
            {
                cts.Dispose();
                // StopCaptureTask clears _cts at once, so a new Start may already have stored a
                // newer source here. Only this loop's own source is cleared.
                if (this._cts == cts)
                {
                    this._cts = null;
                }
            }
        }

        /// <summary>
        /// Cancels the running loop and clears _cts straight away, so RunCaptureLoop can start
        /// again without waiting for the old loop to reach its finally block.
        /// </summary>
        private void StopCaptureTask()
        {
            if (this._cts != null && !this._cts.IsCancellationRequested)
            {
                this._cts?.Cancel();
            }
            this._cts = null;
        }

        /// <summary>
        /// Setting Handled stops WPF from treating the dispatcher exception as unhandled.
        /// </summary>
        private void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Runs on the worker thread. It starts native output and then blocks on the queue until
        /// Stop or a failed Start completes it and all queued frames are sent. If the native start
        /// fails, the queue is completed so later Add calls throw and are caught by the render
        /// methods. SPMonitorStop runs only after the queue is drained, so joining this thread
        /// waits for it.
        /// </summary>
        private void FrameRenderingLoop()
        {
            LastErrorCode = LibSPMonitorCore.SPMonitorStart();
            if (LastErrorCode != 0)
            {
                _frameQueue!.CompleteAdding();
                return;
            }

            foreach (var (w, h, data, stride) in _frameQueue!.GetConsumingEnumerable())
            {
                try
                {
                    // The array is pinned so the garbage collector cannot move it while native
                    // code reads from the pointer, and it is released in the finally block.
                    var handle = GCHandle.Alloc(data, GCHandleType.Pinned);
                    try
                    {
                        IntPtr ptr = handle.AddrOfPinnedObject();
                        LibSPMonitorCore.SPMonitorUpdateFrame(w, h, ptr, stride);
                    }
                    finally
                    {
                        handle.Free();
                    }
                }
                catch (Exception)
                {

                }
            }

            LibSPMonitorCore.SPMonitorStop();
        }

        /// <summary>
        /// Timer handler that renders only while touch redraws are pending. The timer is stopped
        /// during the render so ticks cannot pile up behind a slow frame, and it is restarted
        /// afterward.
        /// </summary>
        private void OnCaptureRendered(object? sender, EventArgs e)
        {
            if (!enableDraw)
            {
                return;
            }

            if (dirtyRedrawCount == 0)
            {
                // 没有脏区要更新，直接跳过渲染
                return;
            }

            // stop timer for draw frame, let frame over time, and then start timer
            var timer = sender as DispatcherTimer;
            timer?.Stop();
            try
            {
                this.RenderToReadAndSend(1);
            }
            finally
            {
                timer!.IsEnabled = true;
                timer?.Start();
            }
        }

        /// <summary>
        /// Tick countdown for OnRenderTick. Starting at 24, ticks 1 to 24 only count down and tick
        /// 25 renders; after that the count resets to 60, so there is one render every 61 ticks.
        /// </summary>
        private volatile int forceReviseCount = 24;
        private void OnRenderTick(object? sender, EventArgs e)
        {
            if (!enableDraw)
            {
                return;
            }

            if (forceReviseCount > 0)
            {
                forceReviseCount--;
            }
            else
            {
                forceReviseCount = 60;
                RenderToReadAndSendNew();
            }
        }

        /// <summary>
        /// Only the check-and-set of bufferInited and the frame throttle are done under the lock;
        /// the slow render and copy happen outside it. For example, a call 10 ms after the last
        /// frame returns without rendering because 10 is less than 16.67.
        /// </summary>
        private void RenderToReadAndSend(int forceRefreshTimes)
        {
            lock (_frameLock)
            {
                if (bufferInited)
                {
                    return;
                }

                if (!enableDraw || renderBitmap == null || _frameQueue == null)
                {
                    return;
                }

                var now = Stopwatch.GetTimestamp();
                double elapsed = (now - _lastFrameTime) * 1000.0 / Stopwatch.Frequency;
                if (elapsed < _minFrameIntervalMs)
                {
                    return;
                }

                bufferInited = true;
                _lastFrameTime = now;
            }

            try
            {
                var target = this.wndCapture!.Content as FrameworkElement;
                if (target != null)
                {
                    renderBitmap!.Render(target);
                }
                else
                {
                    renderBitmap!.Render(wndCapture);
                }

                // 600 × 1024 × 4 = 2,457,600 bytes, with a stride of 600 × 4 = 2400 bytes per row.
                pixelBuffer = new byte[600 * 1024 * 4];
                // For 32bppPBGRA, stride = width * 4;
                renderBitmap.CopyPixels(new System.Windows.Int32Rect(0, 0, 600, 1024), pixelBuffer, 600 * 4, 0);
                _frameQueue!.Add((600, 1024, pixelBuffer, 600 * 4));
            }
            catch (Exception e)
            {
                Trace.WriteLine("tool fps error over seconds msg:" + e.Message);
            }

            bufferInited = false;
        }

        /// <summary>
        /// The unthrottled render path, used by CaptureFrame and OnRenderTick on the dispatcher
        /// thread. bufferInited only guards against re-entry, and the finally block always clears
        /// it.
        /// </summary>
        private void RenderToReadAndSendNew()
        {
            if (!enableDraw || renderBitmap == null || _frameQueue == null)
            {
                return;
            }

            if (bufferInited)
            {
                return;
            }

            bufferInited = true;
            try
            {
                // After CanvasStart the content is the fixed-size Canvas, so only that is drawn;
                // without a FrameworkElement content the whole window is rendered.
                var target = this.wndCapture!.Content as FrameworkElement;
                if (target != null)
                {
                    renderBitmap.Render(target);
                }
                else
                {
                    renderBitmap.Render(wndCapture);
                }

                pixelBuffer = new byte[600 * 1024 * 4];
                // For 32bppPBGRA, stride = width * 4;
                renderBitmap.CopyPixels(new System.Windows.Int32Rect(0, 0, 600, 1024), pixelBuffer, 600 * 4, 0);
                // After Stop or a failed native start the queue is completed, so this Add throws
                // InvalidOperationException, which is caught and traced below.
                _frameQueue.Add((600, 1024, pixelBuffer, 600 * 4));
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("tool fps error over seconds msg:" + e.Message);
            }
            finally
            {
                bufferInited = false;
            }
        }

        private void OnConfigSeconds(object? s, System.Timers.ElapsedEventArgs? e)
        {
        }

        /// <summary>
        /// Checks run in order: initialized, then this instance is the one capturing, then started.
        /// Local drawing is disabled only after the native pause succeeds, and the capture loop
        /// keeps running but CaptureFrame returns early.
        /// </summary>
        public bool Pause()
        {
            if (!this._isInitialized)
            {
                LastErrorCode = unchecked((int)0x90000001);
                return false;
            }
            if (this.targetVis != captureVisual)
            {
                LastErrorCode = unchecked((int)0x90000004);
                return false;
            }
            if (!_isStarted)
            {
                LastErrorCode = 0x10000005;
                return false;
            }

            LastErrorCode = LibSPMonitorCore.SPMonitorPause();
            if (LastErrorCode != 0)
            {
                return false;
            }

            enableDraw = false;
            return true;
        }

        /// <summary>
        /// Same checks as Pause. Drawing is re-enabled only after the native resume succeeds.
        /// </summary>
        public bool Resume()
        {
            if (!this._isInitialized)
            {
                LastErrorCode = unchecked((int)0x90000001);
                return false;
            }
            if (this.targetVis != captureVisual)
            {
                LastErrorCode = unchecked((int)0x90000004);
                return false;
            }
            if (!_isStarted)
            {
                LastErrorCode = 0x10000005;
                return false;
            }

            LastErrorCode = LibSPMonitorCore.SPMonitorResume();
            if (LastErrorCode != 0)
            {
                return false;
            }

            enableDraw = true;
            return true;
        }

        /// <summary>
        /// Only forwards to the native library; local capture and drawing carry on unchanged.
        /// </summary>
        public bool Hide()
        {
            if (!this._isInitialized)
            {
                LastErrorCode = unchecked((int)0x90000001);
                return false;
            }
            if (this.targetVis != captureVisual)
            {
                LastErrorCode = unchecked((int)0x90000004);
                return false;
            }
            if (!_isStarted)
            {
                LastErrorCode = 0x10000005;
                return false;
            }

            LastErrorCode = LibSPMonitorCore.SPMonitorHide();
            if (LastErrorCode != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only forwards to the native library; no local state changes.
        /// </summary>
        public bool Show()
        {
            if (!this._isInitialized)
            {
                LastErrorCode = unchecked((int)0x90000001);
                return false;
            }
            if (this.targetVis != captureVisual)
            {
                LastErrorCode = unchecked((int)0x90000004);
                return false;
            }
            if (!_isStarted)
            {
                LastErrorCode = 0x10000005;
                return false;
            }

            LastErrorCode = LibSPMonitorCore.SPMonitorShow();
            if (LastErrorCode != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The order matters. Touch injection is detached and drawing disabled first, then the
        /// capture loop is cancelled. The queue is completed and the worker joined, which also runs
        /// SPMonitorStop, and only then are the window content restored and the shared capture slot
        /// released.
        /// </summary>
        public bool Stop()
        {
            if (!this._isInitialized)
            {
                LastErrorCode = unchecked((int)0x90000001);
                return false;
            }
            if (this.targetVis != captureVisual)
            {
                LastErrorCode = unchecked((int)0x90000004);
                return false;
            }
            if (!_isStarted)
            {
                LastErrorCode = 0x10000005;
                return false;
            }

            if (simulatorHost != null)
            {
                simulatorHost.Detach();
            }

            enableDraw = false;
            StopCaptureTask();

            _frameQueue!.CompleteAdding();
            _workerThread?.Join();

            _frameQueue = null;
            renderBitmap = null;
            wndCapture = null;


            // Runs before captureVisual is cleared because it needs the window reference.
            CanvasStop((captureVisual as Window)!);

            captureVisual = null;

            IsCalled = false;
            _isStarted = false;

            return true;
        }

        /// <summary>
        /// rootVisual must be a Window, because its Dispatcher is reached through that cast, and
        /// the work runs synchronously on it. Action 0 raises MouseLeftButtonDown on the first
        /// press; later presses at a new point raise MouseMove on the element pressed first, not on
        /// the one now hit. Action 1 raises MouseLeftButtonUp and clears the state. Any other
        /// action does nothing.
        /// </summary>
        public static void SimulateMouse(Visual rootVisual, Point clickPoint, int action)
        {
            if (rootVisual == null)
            {
                throw new ArgumentNullException(nameof(rootVisual), "Root visual cannot be null");
            }

            Window wndOwner = rootVisual as Window;
            wndOwner!.Dispatcher.Invoke(() =>
            {
                var hitResult = VisualTreeHelper.HitTest(rootVisual, clickPoint);
                var hitElement = hitResult?.VisualHit as UIElement;
                if (hitElement == null)
                {
                    // This return also skips a release, so a release over a point with no
                    // UIElement leaves the pressed state until a later release or ResetMouseState.
                    return;
                }

                // 使用 switch 简化逻辑
                switch (action)
                {
                    case 0: // PRESS
                        if (!_isMouseDown)
                        {
                            // 首次按下：触发 MouseDown
                            var downEventArgs = new MouseButtonEventArgs(
                                Mouse.PrimaryDevice,
                                Environment.TickCount,
                                MouseButton.Left
                            )
                            {
                                RoutedEvent = UIElement.MouseLeftButtonDownEvent,
                                Source = hitElement
                            };
                            hitElement.RaiseEvent(downEventArgs);
                            _isMouseDown = true;
                            _lastMousePosition = clickPoint;
                            _capturedElement = hitElement;
                        }
                        else
                        {
                            // 检查是否仍在同一点或移动
                            if (_lastMousePosition.HasValue && _lastMousePosition.Value != clickPoint)
                            {
                                var moveEventArgs = new MouseEventArgs(
                                    Mouse.PrimaryDevice,
                                    Environment.TickCount
                                )
                                {
                                    RoutedEvent = UIElement.MouseMoveEvent,
                                    Source = _capturedElement // 使用捕获的元素
                                };
                                _capturedElement?.RaiseEvent(moveEventArgs);
                                _lastMousePosition = clickPoint;
                            }
                        }
                        break;

                    case 1: // RELEASE
                        if (_isMouseDown && _capturedElement != null)
                        {
                            // 触发 MouseUp
                            var upEventArgs = new MouseButtonEventArgs(
                                Mouse.PrimaryDevice,
                                Environment.TickCount,
                                MouseButton.Left
                            )
                            {
                                RoutedEvent = UIElement.MouseLeftButtonUpEvent,
                                Source = _capturedElement
                            };
                            _capturedElement.RaiseEvent(upEventArgs);
                            _isMouseDown = false;
                            _lastMousePosition = null;
                            _capturedElement = null;
                        }
                        break;
                }
            });
        }

        /// <summary>
        /// Clears the simulated press state so that the next action 0 is treated as a fresh press.
        /// </summary>
        public static void ResetMouseState()
        {
            _isMouseDown = false;
            _lastMousePosition = null;
            _capturedElement = null;
        }

        /// <summary>
        /// Depth-first search in pre-order that checks the object itself before its children, so
        /// calling it on a Button while searching for a Button returns that same Button.
        /// </summary>
        private T? FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            if (obj == null)
            {
                return null;
            }

            // 如果当前对象优先返回
            if (obj is T t)
            {
                return t;
            }

            // 遍历所有子元素
            int childrenCount = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                var result = FindVisualChild<T>(child);

                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Walks up the visual tree, skipping the starting object, and returns the nearest ancestor
        /// of type T, or null at the root.
        /// </summary>
        private T? FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            var parentObject = VisualTreeHelper.GetParent(child);
            if (parentObject == null)
            {
                return null;
            }

            if (parentObject is T parent)
            {
                return parent;
            }
            else
            {
                return FindVisualParent<T>(parentObject);
            }
        }

        /// <summary>
        /// Only logs a warning when the hit point lies inside a Button; no click is performed.
        /// </summary>
        private void SimulateMouseButtonClick(Visual visual, Point clickPoint)
        {
            // 获取UI元素
            Window wndOwner = visual as Window;
            wndOwner!.Dispatcher.Invoke(() =>
            {
                var hitResult = VisualTreeHelper.HitTest(visual, clickPoint);
                var hitElement = hitResult?.VisualHit;
                if (hitElement != null)
                {
                    // 查找元素 - 对应的Button类型
                    Button? button = FindVisualParent<Button>(hitElement);
                    if (button != null)
                    {
                        Console.WriteLine("Warn - FindVisualParent found [button], control should not be a button");
                    }
                }
            });
        }

        /// <summary>
        /// Invoked synchronously at Render priority, so result is set before it is returned. It
        /// returns true whenever a Button ancestor is found: the command runs if it can execute,
        /// and otherwise a Click event is raised.
        /// </summary>
        private bool SimulateMouseButtonClickWithResult(Visual visual, Point clickPoint)
        {
            var result = false;
            // 获取UI元素
            Window wndOwner = visual as Window;
            wndOwner!.Dispatcher.Invoke(() =>
            {
                var hitResult = VisualTreeHelper.HitTest(visual, clickPoint);
                var hitElement = hitResult?.VisualHit;
                if (hitElement != null)
                {
                    // 查找元素 - 对应的Button类型
                    Button? button = FindVisualParent<Button>(hitElement);
                    if (button != null)
                    {
                        // 执行-命令或事件
                        var command = button.Command;
                        if (command != null && command.CanExecute(button.CommandParameter))
                        {
                            command.Execute(button.CommandParameter);
                        }
                        else
                        {
                            // 无命令时触发Click事件
                            button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                        }
                        result = true;
                    }
                }
            }, DispatcherPriority.Render);

            return result;
        }

        private void ForceRefreshCapture() => ForceRefreshOld(captureVisual as UIElement);


        /// <summary>
        /// While capturing, resetElement holds the window's original content and captureCanvas
        /// holds the wrapper; both are null otherwise.
        /// </summary>
        private FrameworkElement? resetElement = null;
        private Canvas? captureCanvas = null;

        /// <summary>
        /// Exceptions are swallowed, including the one raised when targetVis is not a UIElement.
        /// </summary>
        private void InvalidateTarget()
        {
            try
            {
                if (targetVis != null)
                {
                    (targetVis as UIElement).InvalidateVisual();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Called by RunCaptureLoop through the dispatcher at Render priority.
        /// </summary>
        private void CaptureFrame()
        {
            if (!enableDraw)
            {
                return;
            }

            RenderToReadAndSendNew();
        }

        #region Feature if need
        private static FormCaptureToSPMonitorLib? staticThis;
        /// <summary>
        /// True only between a Start that got past its setup and the matching Stop or failure;
        /// Config sends the native configuration only while it is set.
        /// </summary>
        private volatile bool IsCalled = false;

        /// <summary>
        /// Holds the log delegate handed to native code so it stays reachable while configured.
        /// </summary>
        public LibSPMonitorCore.LogCoreMsgCallback? _logCoreCallback = null;

        /// <summary>
        /// Recursively invalidates every UIElement in the visual subtree.
        /// </summary>
        private static void UpdateContent(DependencyObject obj)
        {
            if (obj is UIElement uiElement)
            {
                uiElement.InvalidateVisual(); // 标记对象为无效，这样它将会被重绘
            }

            // 遍历所有子对象
            int childrenCount = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                UpdateContent(child);
            }
        }

        // new touch event handle  
        private void OnTouchCallback(int astate, int ax, int ay)
        {
            if (configUser != null && captureVisual != null)
            {
                if (simulatorHost != null)
                {
                    this.touchPressed = astate == 0;
                    simulatorHost.Inject(ax, ay, astate == 0 ? 1 : 0);
                    if (this.touchPressed)
                    {
                        this.dirtyRedrawCount = 12;
                    }
                }
            }
        }
        #endregion
    }
}
