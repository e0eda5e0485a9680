/*
 * Declares two contracts for the display layer. IDisplayFacePreview exposes the latest face
 * bitmap, a lock object beside it and a frame counter. ISubWindow is what a sub window offers once
 * an owning DisplayThread is passed through setOwner: switching screens by DisplayID, get/set
 * pairs for status and error text, enabling buttons, and shutdown.
 */
using EvdeLio;
using System;
using System.Windows.Forms;
using System.Windows;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Threading;
using System.Windows.Interop;
using HardwareDriver;
using System.Windows.Media;
using System.Security.Cryptography;

namespace DisplayControl
{
    public interface IDisplayFacePreview
    {
        Bitmap fLastFace { get; set; }
        object fLockLastFace { get; }
        int fFrameNumber { get; set; }
    }

    public interface ISubWindow
    {
        event Action<int /*currentIndex*/, string /*currentName*/> TabSelectionChanged;
        void setOwner(DisplayThread obj);
        /// <summary>
        /// Results come back through the two ref arguments rather than a return value, so callers
        /// must pass variables that are already assigned.
        /// </summary>
        void getPreviewWidth_Height(ref int width, ref int Height);
        /// <summary>
        /// Only displayID and message are required. Omitted arguments default to empty strings,
        /// false flags and the zero value of the connectionResultCode enum.
        /// </summary>
        void ChangeDisplay(EvdeLio.CommMessage.DisplayID displayID, string message, string name = "", bool spAuthFlg = false, bool spUsageFlg = false, bool passcodeUsageFlg = false, string errorCode = "", EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE connectionResultCode = default(EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE));
        void SetLastFace(System.Drawing.Bitmap bmp);
        void SetSoundController(EvdeLio.SoundController controller);
        AdminWindowUserControl AdminWindowControl { get; set; }
        bool isBtnEndEnabled { get; set; }
        int ShowMainDisplay();
        void setProcessMode(EvdeLio.CommConst.DEF_PROCESS_MODE modeResult);
        void setMainStatus(EvdeLio.CommConst.DEF_APP_STAUTS val);
        string getMainStatus();
        void setFaceVerify(string faceResult);
        string getFaceVerify();
        void setFANStatus(string fanResult);
        void setAppVer(string appVer);
        void setErrorMessage(string messaggeArea);
        string getErrorMessage();
        void setErrorDetailMessage(string retCode);
        string getErrorDetailMessage();
        void setErrorBranchNo(string branchNo);
        string getErrorBranchNo();
        void setDeviceName(string devName);
        void enabledButton(bool bFlg);
        void appEnd();
    }

}
