/*
 * Property indices handed to IAMVideoProcAmp as int; each number must stay as it is to select the
 * intended setting.
 */
namespace CameraDAO.MFController
{
    /// <summary>
    /// 映像調整プロパティ
    /// </summary>
    public enum VideoProcAmpProperty : int
    {
        Brightness = 0,
        Contrast = 1,
        Hue = 2,
        Saturation = 3,
        Sharpness = 4,
        Gamma = 5,
        ColorEnable = 6,
        WhiteBalance = 7,
        BacklightCompensation = 8,
        Gain = 9,
    }
}
