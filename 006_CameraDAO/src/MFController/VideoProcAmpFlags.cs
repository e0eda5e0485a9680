/*
 * Auto and manual bits passed as int through IAMVideoProcAmp calls.
 */
using System;

namespace CameraDAO.MFController
{
    /// <summary>
    /// 映像調整の自動／手動フラグ
    /// </summary>
    [Flags]
    public enum VideoProcAmpFlags : int
    {
        None = 0,
        Auto = 1,
        Manual = 2,
    }
}
