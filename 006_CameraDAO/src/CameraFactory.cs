using EvdeLio;
using System;

namespace CameraDAO
{
     public class CameraErrorEventArgs : EventArgs
    {
        public CommConst.ThreadID ErrorMessageID;    // error code
        public string ErrorDetail;  // error detail
    }

    public static class CameraFactory
    {
        public enum ECameraType : uint
        {
            IP=0,
            UEYE,
            UVC,
            U3D,
            DUMMY,
            HAWKEYE_CAM,
            HAWKEYE_CAM_SI400
        }
        /// <summary>
        /// GetCameraInstance does not read this; the type is always passed in explicitly.
        /// </summary>
        public static ECameraType CameraType { get; set; }


        /// <summary>
        /// Only UVC (with the HAWKEYE face cameras, which are UVC devices) and DUMMY yield a camera;
        /// IP, UEYE, U3D and any other value return null, so callers must check the result.
        /// </summary>
        public static ICamera GetCameraInstance(ECameraType cameraType, string cameraName)
        {
            switch (cameraType)
            {
                case ECameraType.UVC:
                case ECameraType.HAWKEYE_CAM:
                case ECameraType.HAWKEYE_CAM_SI400:
                    return new UVCCamera(cameraName);
                case ECameraType.DUMMY:
                    return new DummyCamera(cameraName);    
                default:
                    return null;
            }
        }
    }
}
