/*
 * Holds a fixed program folder path shared across the camera code.
 */
namespace CameraDAO
{
    public static class CameraConst
    {
        public const string DEF_SYSTEM_PROGRAM = @"C:\FaceAuthReader\";
    }
}
