/*
 * Property indices handed to IAMCameraControl as int, so each value must keep its number.
 */
namespace CameraDAO.MFController
{
    /// <summary>
    /// カメラ制御プロパティ
    /// </summary>
    public enum CameraControlProperty : int
    {
        Pan = 0,
        Tilt = 1,
        Roll = 2,
        Zoom = 3,
        Exposure = 4,
        Iris = 5,
        Focus = 6,
    }
}
