/*
 * Numeric identifiers of camera control properties, from pan to focus.
 */
namespace MNCCamera.MFController
{
    public enum CameraControlProperty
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
