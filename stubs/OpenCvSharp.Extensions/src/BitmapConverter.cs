// Stand-in for BitmapConverter of the OpenCvSharp4.Extensions package (not served here): only the two
// members that 013 ConnectionThread.cs (F0102, Mat -> Bitmap) and 022 FaceCamera.cs (frameReady,
// Bitmap -> Mat -> Bitmap) call, for 8-bit 3-channel BGR images (GDI+ Format24bppRgb).
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace OpenCvSharp.Extensions
{
    public static class BitmapConverter
    {
        /// <summary>Copies a Bitmap into a new 8-bit 3-channel Mat (LockBits converts other formats to 24bpp).</summary>
        public static Mat ToMat(this Bitmap src)
        {
            BitmapData data = src.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                using (Mat wrap = Mat.FromPixelData(src.Height, src.Width, MatType.CV_8UC3, data.Scan0, data.Stride))
                {
                    return wrap.Clone();
                }
            }
            finally
            {
                src.UnlockBits(data);
            }
        }

        /// <summary>Copies an 8-bit 3-channel Mat into a new 24bpp Bitmap.</summary>
        public static Bitmap ToBitmap(this Mat src)
        {
            Bitmap dst = new Bitmap(src.Width, src.Height, PixelFormat.Format24bppRgb);
            BitmapData data = dst.LockBits(new Rectangle(0, 0, dst.Width, dst.Height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            try
            {
                byte[] row = new byte[src.Width * 3];
                for (int y = 0; y < src.Height; y++)
                {
                    Marshal.Copy(src.Ptr(y), row, 0, row.Length);
                    Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
                }
            }
            finally
            {
                dst.UnlockBits(data);
            }
            return dst;
        }
    }
}
