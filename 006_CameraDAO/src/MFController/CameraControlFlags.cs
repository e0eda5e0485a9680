/*
 * Auto and manual bit values passed as int through IAMCameraControl Get, Set and GetRange.
 */
using System;

namespace CameraDAO.MFController
{
    /// <summary>
    /// カメラ制御の自動／手動フラグ
    /// </summary>
    [Flags]
    public enum CameraControlFlags : int
    {
        None = 0,
        Auto = 1,
        Manual = 2,
    }
}
