/*
 * Stands in for a real camera behind ICamera, and CameraFactory returns it for the DUMMY type.
 * Every lifecycle and control call returns 0 at once, and the image calls return a new bitmap at
 * the configured default resolution. It never raises its frame or error events and holds no state
 * beyond auto-properties.
 */
using CameraDAO.MFController;
using EvdeLio;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using System.Windows.Ink;
using MediaFoundation;

namespace CameraDAO
{
    class DummyCamera : ICamera, IDisposable
    {
        public Bitmap Bitmap { get; set; }
        public byte[] CurrentFrame { get; set; }
        public BitmapImage BitmapImage { get; set; }

        public event EventHandler<CameraFrameEventArgs> FrameReadyEvent;
        public event EventHandler<CameraErrorEventArgs> CameraErrorEvent;

        /// <summary>
        /// The name is discarded, so CameraName stays null until a caller sets it.
        /// </summary>
        public DummyCamera(string cameraName)
        {
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// This only sets the flag and releases nothing. The other methods never check IsDisposed,
        /// so they keep working after disposal.
        /// </summary>
        public void Dispose()
        {
            this.IsDisposed = true;
        }

        /// <summary>
        /// Returns 0 without touching any device, as initCamera, startCamera and stopCamera also
        /// do.
        /// </summary>
        public int exitCamera()
        {
            return 0;
        }

        public int initCamera()
        {
            return 0;
        }

        public void KeepAlive()
        {
        }

        public void resetFrameNumber()
        {
        }

        /// <summary>
        /// Allocates a new bitmap on each call, sized from Configure.DEF_CAMERA_RESOLUTION_X and Y,
        /// and hands it to the caller.
        /// </summary>
        public int shootBackgroundImage(out Bitmap bmp)
        {
            bmp = new Bitmap(Configure.DEF_CAMERA_RESOLUTION_X, Configure.DEF_CAMERA_RESOLUTION_Y);
            return 0;
        }

        public int startCamera()
        {
            return 0;
        }

        /// <summary>
        /// Works like shootBackgroundImage: nothing is captured, and ImgResolutionX and
        /// ImgResolutionY are not consulted.
        /// </summary>
        public int readImage(out Bitmap bitmap)
        {
            bitmap = new Bitmap(Configure.DEF_CAMERA_RESOLUTION_X, Configure.DEF_CAMERA_RESOLUTION_Y);
            return 0;
        }

        /// <summary>
        /// This is an explicit interface implementation, so it can be reached only through an
        /// ICamera reference.
        /// </summary>
        string ICamera.GetDeviceInfoMessage()
        {
           return "This is a dummy camera.";
        }

        /// <summary>
        /// Ignores both arguments and does not update ControlProperty or ControlValue.
        /// </summary>
        public int setCameraProperty(string propName, int controlValue)
        {
            return 0;
        }

        public int stopCamera()
        {
            return 0;
        }
        
        /// <summary>
        /// The flags are ignored, and none of the flag properties below are read or written.
        /// </summary>
        public int ApplyCameraSettings(CameraControlFlags flags)
        {
            return 0;
        }

        /// <summary>
        /// Plain auto-properties that only satisfy ICamera; no method in this class reads or writes
        /// them.
        /// </summary>
        public string IpAddr { get; set; }
        public string Uid { get; set; }
        public double FrameRate { get; set; }
        public object Tag { get; set; }
        public int ImgResolutionX { get; set; }
        public int ImgResolutionY { get; set; }
        public int DptResolutionX { get; set; }
        public int DptResolutionY { get; set; }
        public int DeviceNumber { get; set; }
        public string ControlProperty { get; set; }
        public int ControlValue { get; set; }
        public int ProcNumber { get; set; }
        public bool IsDepthOn { get; set; }
        public string CameraName { get; set; }
        public bool IsConnected { get; set; }
        public bool IsOpened { get; set; }
        public DeviceItem DeviceItem { get; set; }
        public IMFMediaSource MediaSource { get; set; }
        public MediaItem MediaItem { get; set; }
        public double Fps { get; set; }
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
        public int WhiteBalance { get; set; }
        public VideoProcAmpFlags WhiteBalanceAmpFlag { get; set; }
        public int Exposure { get; set; }
        public CameraControlFlags ExposureControlFlag { get; set; }
        public ManualResetEventSlim updateFrameEvent { get; set; }
        public Bitmap frame { get; set; }
    }
}
