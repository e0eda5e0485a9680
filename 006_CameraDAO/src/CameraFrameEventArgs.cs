/*
 * Carries one captured frame and its metadata to frame-ready handlers, and clear() releases what
 * it holds.
 */
using System;
using System.Drawing;

namespace CameraDAO
{
    public class CameraFrameEventArgs : EventArgs
    {
        public int FrameNumber;
        public int MemoryID;
        public Bitmap FaceBitmap;
        public DateTime FrameTime;
        public double CurrentFPS;
        public object FaceInfo;
        public object SdImageData;

        /// <summary>
        /// Only the bitmap is disposed, and the payloads are just set to null. A second call has no
        /// effect.
        /// </summary>
        public void clear()
        {
            if (FaceBitmap != null)
            {
                FaceBitmap.Dispose();
                FaceBitmap = null;
            }
            if (FaceInfo != null)
            {
                FaceInfo = null;
            }
            if (SdImageData != null)
            {
                SdImageData = null;
            }
        }
    }
}
