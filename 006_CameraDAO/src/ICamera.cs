using System;
using System.Drawing;
using System.Threading;
using CameraDAO.MFController;
using MediaFoundation;
using MediaFoundation.ReadWrite;

namespace CameraDAO
{
    /// <summary>
    /// Each image value pairs with an auto/manual flag. Most use VideoProcAmpFlags. Focus and
    /// exposure use CameraControlFlags, matching the two separate COM control interfaces.
    /// </summary>
    public interface ICamera : IDisposable
    {
        /// <summary>
        /// 画像モード解像度X
        /// </summary>
        int ImgResolutionX { get; set; }
        /// <summary>
        /// 画像モード解像度Y
        /// </summary>
        int ImgResolutionY { get; set; }
        /// <summary>
        /// 画像モード深度解像度X
        /// </summary>
        int DptResolutionX { get; set; }
        /// <summary>
        /// 画像モード解深度像度Y
        /// </summary>
        int DptResolutionY { get; set; }
        /// <summary>
        /// fps
        /// </summary>
        double Fps { get; set; }
        /// <summary>
        /// 明るさ
        /// </summary>
        int Brightness { get; set; }
        /// <summary>
        /// 明るさオートフラグ
        /// </summary>
        VideoProcAmpFlags BrightnessAmpFlag { get; set; }
        /// <summary>
        /// 彩度
        /// </summary>
        int Saturation { get; set; }
        /// <summary>
        /// 彩度オートフラグ
        /// </summary>
        VideoProcAmpFlags SaturationAmpFlag { get; set; }
        /// <summary>
        /// 色相
        /// </summary>
        int Hue { get; set; }
        /// <summary>
        /// 色相オートフラグ
        /// </summary>
        VideoProcAmpFlags HueAmpFlag { get; set; }
        /// <summary>
        /// コントラスト
        /// </summary>
        int Contrast { get; set; }
        /// <summary>
        /// コントラストオートフラグ
        /// </summary>
        VideoProcAmpFlags ContrastAmpFlag { get; set; }
        /// <summary>
        /// シャープネス
        /// </summary>
        int Sharpness { get; set; }
        /// <summary>
        /// シャープネスオートフラグ
        /// </summary>
        VideoProcAmpFlags SharpnessAmpFlag { get; set; }
        /// <summary>
        /// ガンマ値
        /// </summary>
        int Gamma { get; set; }
        /// <summary>
        /// ガンマオートフラグ
        /// </summary>
        VideoProcAmpFlags GammaAmpFlag { get; set; }
        /// <summary>
        /// ゲイン
        /// </summary>
        int Gain { get; set; }
        /// <summary>
        /// ゲインオートフラグ
        /// </summary>
        VideoProcAmpFlags GainAmpFlag { get; set; }
        /// <summary>
        /// フォーカス
        /// </summary>
        int Focus { get; set; }
        /// <summary>
        /// フォーカスオートフラグ
        /// </summary>
        CameraControlFlags FocusControlFlag { get; set; }
        /// <summary>
        /// 露出値
        /// </summary>
        int Exposure { get; set; }
        /// <summary>
        /// 露出オートフラグ
        /// </summary>
        CameraControlFlags ExposureControlFlag { get; set; }
        /// <summary>
        /// ホワイトバランス
        /// </summary>
        int WhiteBalance { get; set; }
        /// <summary>
        /// ホワイトバランスオートフラグ
        /// </summary>
        VideoProcAmpFlags WhiteBalanceAmpFlag { get; set; }
        /// <summary>
        /// USBカメラ接続状態
        /// </summary>
        bool IsConnected { get; }
        /// <summary>
        /// Both the event and the bitmap are settable. If the event object is replaced, waiters
        /// already holding the old instance are never signalled by the new one.
        /// </summary>
        ManualResetEventSlim updateFrameEvent { get; set; }
        Bitmap frame { get; set; }
        /// <summary>
        /// 固有情報の取得、格納用
        /// </summary>
        object Tag { get; set; }

        /// <summary>
        /// UIに映像を表示する上限数
        /// </summary>
        int ProcNumber { get; set; }

        /// <summary>
        /// 深度情報ON/OFF
        /// </summary>
        bool IsDepthOn { get; set; }

        /// <summary>
        /// カメラ名
        /// </summary>
        string CameraName { get; set; }

        /// <summary>
        /// Frames and errors are delivered as events, separately from the pull-style readImage.
        /// </summary>
        event EventHandler<CameraFrameEventArgs> FrameReadyEvent;
        event EventHandler<CameraErrorEventArgs> CameraErrorEvent;
        bool IsDisposed { get; }

        /// <summary>
        /// Each lifecycle step reports its result as an int instead of throwing.
        /// </summary>
        int initCamera();
        void resetFrameNumber();
        int startCamera();
        /// <summary>
        /// カメラプロパティの設定
        /// </summary>
        /// <param name="propName"></param>
        /// <param name="controlValue"></param>
        /// <returns></returns>
        int setCameraProperty(string propName, int controlValue);
        /// <summary>
        /// 1フレーム取得
        /// </summary>
        int readImage(out Bitmap bmp);
        void KeepAlive();
        int stopCamera();
        int exitCamera();

        string GetDeviceInfoMessage();

        /// <summary>
        /// CameraControlFlags is a Flags enum, so Auto and Manual can be passed together.
        /// </summary>
        int ApplyCameraSettings(CameraControlFlags flags);
    }
}
