/*
 * Wraps a native 3D face check library behind three static calls that share one handle. init
 * builds camera info and a 13-value parameter array from configuration strings and opens the
 * handle. Detect turns a colour bitmap and a depth map into pinned unmanaged buffers and passes
 * them, with a face box, to the library. destroy releases the handle. init must run before Detect,
 * and destroy after the last Detect, because all three use the same fHandle. Each public call logs
 * any managed exception as fatal and returns -9999; otherwise the native return value is passed
 * through.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.IO;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Media;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace EvdeLio
{
    /// <summary>
    /// 3Dカメラを使う顔認証判定API
    /// </summary>
    public static class FaceSDCaller
    {
        /// <summary>
        /// Native handle written by FaceSDR_Init through ref and read by Detect and destroy; it
        /// starts as IntPtr.Zero, and nothing here resets it after destroy.
        /// </summary>
        private static IntPtr fHandle = IntPtr.Zero;

        /// <summary>
        /// 画像サイズ　横
        /// </summary>
        private static int fResolutionWidth;

        /// <summary>
        /// 画像サイズ　縦
        /// </summary>
        private static int fResolutionHeight;
        /// <summary>
        /// Read once when the class is first used; Detect scales depth values by 0.1 when this name
        /// contains "SR305", so changing the configured name changes the depth values sent to the
        /// library.
        /// </summary>
        private static string CameraDeviceName = EvdeLio.Configure.DEF_FACE_CAMERA_DEVICE_NAME;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <returns>FALSE=失敗。True=成功</returns>
        public static int init([In] StringBuilder path)
        {
            // -9999 is returned only if setInitData or the native call throws; any value the
            // library returns, including its own error codes, is passed through unchanged.
            var ret = -9999;
            try
            {
                NativeMethodsSD.SDStrCameraInfo caminfo;
                float[] param;
                // setInitData must run first: it also stores the configured resolution in
                // fResolutionWidth and fResolutionHeight before the camera info is built from
                // them.
                setInitData(out caminfo, out param);
                ret = NativeMethodsSD.FaceSDR_Init(ref fHandle, caminfo, param, path);
                return ret;
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("FaceSD_Init error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
            }
            return ret;
        }

        /// <summary>
        /// 後処理
        /// </summary>
        /// <returns>FALSE=失敗。True=成功</returns>
        public static int destroy()
        {
            var ret = -9999;
            try
            {
                // Uses the handle from init, which is IntPtr.Zero unless FaceSDR_Init wrote to it.
                ret = NativeMethodsSD.FaceSDR_Destroy(fHandle);
                return ret;
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("FaceSD_Destroy error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
            }
            return ret;
        }

        /// <summary>
        /// カメラの入力値から3Dカメラの使用判定
        /// </summary>
        public static int Detect(Bitmap bmp, NativeMethodsSD.SDStrFaceInfo faceFrame, NativeMethodsSD.SDStrImageDataCom imgData, NativeMethodsSD.SDStrDepthDataCom depthData)
        {
            // Detect takes ownership of bmp: it is disposed in the finally block whatever the
            // outcome, so callers must not use the bitmap afterwards. The result stays -9999 if
            // any step before the native call throws.
            int result = -9999;
            NativeMethodsSD.SDStrImageData stImgData = new NativeMethodsSD.SDStrImageData();
            NativeMethodsSD.SDStrDepthData stDepthData = new NativeMethodsSD.SDStrDepthData();
            // Default, unallocated handles, so the finally block can test IsAllocated and free
            // only the buffers that were actually pinned.
            GCHandle gcDepth = new GCHandle();
            GCHandle gcImg = new GCHandle();
            try
            {
                // 顔情報の取得
                NativeMethodsSD.SDStrFaceInfo stFace = new NativeMethodsSD.SDStrFaceInfo(faceFrame.x, faceFrame.y, faceFrame.w, faceFrame.h);

                #region BRGに変換
                var bmpSrc = default(BitmapSource);
                // The GDI+ bitmap is round-tripped through an in-memory BMP stream into a WPF
                // BitmapSource; OnLoad decodes all pixels before the stream is disposed at the end
                // of the using block.
                using (var memory = new WrappingStream(new MemoryStream())) {
                    bmp.Save(memory, System.Drawing.Imaging.ImageFormat.Bmp);
                    memory.Seek(0, SeekOrigin.Begin);
                    bmpSrc = BitmapFrame.Create(memory, 
                        BitmapCreateOptions.None, 
                        BitmapCacheOption.OnLoad); 
                }
                // Forces three bytes per pixel in blue, green, red order whatever the source
                // format, so the buffer size below is exact.
                var bmpConv = new FormatConvertedBitmap(bmpSrc, System.Windows.Media.PixelFormats.Bgr24, null, 0); 
                // sSize_i takes ushort, so dimensions above 65535 are outside the supported range.
                var width = (ushort)bmpConv.PixelWidth; // Width of image
                var height = (ushort)bmpConv.PixelHeight; // Height of image 
                // The stride passed to CopyPixels is exactly width*3 with no row padding, e.g.
                // 640x480 gives 1920 bytes per row and 921600 bytes in total, filled row by row
                // from the top.
                byte[] pixels = new byte[width * height * 3]; // 3 bytes per pixel for a BGR24
                bmpConv.CopyPixels(pixels, width * 3, 0); 

                // Pinned so the garbage collector cannot move the array while the native call
                // reads it through the raw address; it is unpinned in finally.
                gcImg = GCHandle.Alloc(pixels, GCHandleType.Pinned); 
                stImgData.data = gcImg.AddrOfPinnedObject();
                
                stImgData.size = new NativeMethodsSD.sSize_i(width, height);
                #endregion

                #region depth情報の取得
                // The depth map is rebuilt column by column into a new array with width and height
                // exchanged, so the library receives it turned a quarter turn relative to the
                // input.
                ushort reverseDepthWidth = depthData.size.width;
                ushort reverseDepthHeight = depthData.size.height;
                ushort[] reverseDepth = new ushort[reverseDepthWidth * reverseDepthHeight];

                int pixCnt = 0;
                // Depth values are multiplied by this factor and truncated to ushort: 1 by
                // default, 0.1 when the device name contains "SR305", so 1234 becomes 123.
                double coefficient = 1;
                ReaderLog.Info("CameraDevaceName is {0}", CameraDeviceName);
                if (CameraDeviceName.Contains( "SR305" ))
                {
                    coefficient = 0.1;
                }
                ReaderLog.Info("深度情報を{0}倍",coefficient);

                // Outer loop over source columns, inner loop over source rows from bottom to top,
                // writing the output in order, so pixCnt equals x*height + y.
                for (int x = 0; x < depthData.size.width; x++)
                {
                    for (int y = 0; y < depthData.size.height; y++)
                    {
                        // Trace for a 640x480 depth map: x=0,y=0 reads source index 479*640+0, the
                        // bottom-left pixel, into output index 0; x=0,y=479 reads index 0, the
                        // top-left pixel, into output index 479. Each source column, read upward,
                        // becomes one output row.
                        reverseDepth[pixCnt] = (ushort)(depthData.data[(depthData.size.height - y - 1) * depthData.size.width + x] * coefficient);
                        pixCnt++;
                    }
                }
                // Pinned for the same reason as the image buffer and freed in finally.
                gcDepth = GCHandle.Alloc(reverseDepth, GCHandleType.Pinned);
                stDepthData.data = gcDepth.AddrOfPinnedObject();
                NativeMethodsSD.sSize_i ssizereverseDepth = new NativeMethodsSD.sSize_i();
                // Width and height are swapped to describe the rotated layout: each output row
                // holds one source column, e.g. 640x480 in becomes 480 wide and 640 high.
                ssizereverseDepth.width = depthData.size.height;
                ssizereverseDepth.height = depthData.size.width;
                stDepthData.size = ssizereverseDepth;
                #endregion

                // ３Dカメラ使用判断[3Dカメラ使用判断]
                ReaderLog.Info("FaceSD_Detect");
                // The colour image is passed unrotated with its own size while the depth map is
                // rotated; stFace is a copy of faceFrame's x, y, w and h.
                result = NativeMethodsSD.FaceSDR_Detect(fHandle, stImgData, stDepthData, stFace);

            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("FaceSD_Detect error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
            }
            finally
            {
                // Disposed here even on success; setting the parameter to null affects only this
                // method's local reference.
                bmp.Dispose();
                bmp=null;
                // IsAllocated is false if conversion threw before Alloc, so only handles that were
                // pinned are freed.
                if (gcImg.IsAllocated)
                {
                    gcImg.Free();
                }
                if (gcDepth.IsAllocated)
                {
                    gcDepth.Free();
                }
            }
            return result;
        }

        /// <summary>
        /// Scales a face box by integer ratios derived from the source size, then maps it into the
        /// frame of a 90, 180 or 270 degree rotation, writing into dest. Integer division drops
        /// fractions, and width and height keep the unswapped srcW and srcH.
        /// </summary>
        private static void rotateFaceFrameInfo
        (
            NativeMethodsSD.SDStrFaceInfo faceinfo
            , int srcW
            , int srcH
            , System.Drawing.RotateFlipType rotateType
            , ref NativeMethodsSD.SDStrFaceInfo dest
        )
        {
            int width = srcW;
            int height = srcH;
            // After this swap srcW holds the larger side and srcH the smaller, while width and
            // height keep the original values.
            if (srcW < srcH)
            {
                int swap = srcW;
                srcW = srcH;
                srcH = swap;
            }

            // Integer ratios; for a landscape 640x480 source nothing is swapped and both are 1, so
            // the box keeps its values.
            int resizePagerY = (int)srcW / width;
            int resizePagerX = (int)srcH / height;

            //表示してる物をはみ出さないように
            dest.x = (short)((int)faceinfo.x / resizePagerY);
            dest.w = (ushort)((int)faceinfo.w / resizePagerY);
            dest.y = (short)((int)faceinfo.y / resizePagerX);
            dest.h = (ushort)((int)faceinfo.h / resizePagerX);

            int work;
            switch (rotateType)
            {
                // Quarter turn: new x = width - (y + h) and new y = old x, with w and h exchanged;
                // e.g. width 640, x=30, y=100, h=50 gives x=490, y=30.
                case RotateFlipType.Rotate90FlipNone:

                    //rotation 90
                    work = width - (dest.y + dest.h);
                    ushort wkW, wkH;
                    wkW = dest.h;
                    int work2 = dest.x;
                    wkH = dest.w;

                    dest.x = (short)work;
                    dest.w = (ushort)wkW;
                    dest.y = (short)work2;
                    dest.h = (ushort)wkH;
                    break;
                // Half turn mirrors both axes inside width by height, e.g. width 640, x=100, w=50
                // gives x=490; the box size is unchanged.
                case RotateFlipType.Rotate180FlipNone:
                    //rotation 180
                    work = width - (dest.x + dest.w);
                    wkW = dest.w;

                    work2 = height - (dest.y + dest.h);
                    wkH = dest.h;

                    dest.x = (short)work;
                    dest.w = (ushort)wkW;
                    dest.y = (short)work2;
                    dest.h = (ushort)wkH;
                    break;
                // Three-quarter turn: new x = old y and new y = height - (x + w), with w and h
                // exchanged.
                case RotateFlipType.Rotate270FlipNone:
                    //rotation 270
                    work = dest.y;
                    wkW = dest.h;

                    work2 = height - (dest.x + dest.w);
                    wkH = dest.w;

                    dest.x = (short)work;
                    dest.w = (ushort)wkW;
                    dest.y = (short)work2;
                    dest.h = (ushort)wkH;
                    break;
                case RotateFlipType.RotateNoneFlipNone:
                    break;
                // Any other RotateFlipType, including flips, is logged as a bad cameraRotate
                // setting, and dest keeps the scaled, unrotated box.
                default:
                    ReaderLog.Error("レジストリcameraRotate設定値異常。異常詳細={0}", "rotateType="+rotateType.ToString() );
                    break;
            }

        }
        /// <summary>
        /// Builds the camera description and the 13-entry parameter array for FaceSDR_Init from
        /// configuration strings, substituting a fixed default for any value that fails
        /// float.TryParse. Parsing uses the current culture, so decimal separators in configuration
        /// must match it.
        /// </summary>
        private static void setInitData(out NativeMethodsSD.SDStrCameraInfo caminfo, out float[] param)
        {
            fResolutionWidth = EvdeLio.Configure.DEF_3D_CAMERA_IMG_RES_X;
            fResolutionHeight = EvdeLio.Configure.DEF_3D_CAMERA_IMG_RES_Y;

            var sFocalLengthRate = EvdeLio.Configure.DEF_3DCAMERA_FOCAL_LENGTH;
            var sAlphaAngle = EvdeLio.Configure.DEF_3DCAMERA_ALPHA_ANGLE; ;
            var sBetaAngle = EvdeLio.Configure.DEF_3DCAMERA_BETA_ANGLE;
            var sSensorSizeW = EvdeLio.Configure.DEF_3DCAMERA_SENSOR_SIZE_W;
            var sSensorSizeH = EvdeLio.Configure.DEF_3DCAMERA_SENSOR_SIZE_H;

            // Resolution is cut to ushort for StrResolution.
            var rs_width = (ushort)fResolutionWidth;
            var rs_height = (ushort)fResolutionHeight;

            float r_width = 0;
            float r_height = 0;
            // On a failed parse TryParse sets the target to 0, so each fallback has to be assigned
            // explicitly, as here.
            if (!float.TryParse(sSensorSizeW, out r_width))
            {
                r_width = 2.6f;
            }
            if (!float.TryParse(sSensorSizeH, out r_height))
            {
                r_height = 1.8f;
            }
            float normalizeFocalLength = 0;
            if (!float.TryParse(sFocalLengthRate, out normalizeFocalLength))
            {
                normalizeFocalLength = 1.88f;
            }
            float alphaAngle = 0;
            if (!float.TryParse(sAlphaAngle, out alphaAngle))
            {
                alphaAngle = 0;
            }

            float betaAngle = 0;
            if (!float.TryParse(sBetaAngle, out betaAngle))
            {
                betaAngle = 0; ;
            }

            NativeMethodsSD.StrResolution _res = new NativeMethodsSD.StrResolution(rs_width, rs_height);
            NativeMethodsSD.StrSensorSize _sensorsize = new NativeMethodsSD.StrSensorSize(r_width, r_height);
            caminfo = new NativeMethodsSD.SDStrCameraInfo(_res, _sensorsize, normalizeFocalLength, alphaAngle, betaAngle);

            // The array is handed to FaceSDR_Init by position, so each index below is fixed and
            // the order and the count of 13 must be kept.
            param = new float[13];

            var sSpoofingParam_depthMissingRate = EvdeLio.Configure.DEF_SPOOFING_PARAM_DEPTH_MISSING_RATE;
            var sSpoofingParam_minFaceSize = EvdeLio.Configure.DEF_SPOOFING_PARAM_MIN_FACE_SIZE;
            var sSpoofingParam_maxFaceSize = EvdeLio.Configure.DEF_SPOOFING_PARAM_MAX_FACE_SIZE;
            var sDef_minFaceDisBG = EvdeLio.Configure.DEF_FACESD_MIN_FACE_DIS_BG;
            var sDef_minFaceDisBody = EvdeLio.Configure.DEF_FACESD_MIN_FACE_DIS_BODY;
            var sDef_maxFaceDisBody = EvdeLio.Configure.DEF_FACESD_MAX_FACE_DIS_BODY;
            var sDef_faceDivideBodyNum = EvdeLio.Configure.DEF_FACESD_FACE_DIVIDE_BODY_NUM;
            var sDef_faceSlopeBodySize = EvdeLio.Configure.DEF_FACESD_FACE_SLOPE_BODY_SIZE;
            var sDef_faceLRRangSize = EvdeLio.Configure.DEF_FACESD_FACE_LR_RANG_SIZE;
            var sDef_paramPlaneFaceSize = EvdeLio.Configure.DEF_FACESD_PLANE_FACE_SIZE;

            var sSpoofingPlaneParam_depthMissingRate = EvdeLio.Configure.DEF_SPOOFING_PARAM_PLANE_DEPTH_MISSING_RATE;
            var sDef_planeFaceScore1 = EvdeLio.Configure.DEF_FACESD_PLANE_FACE_SCORE1;
            var sDef_planeFaceScore2 = EvdeLio.Configure.DEF_FACESD_PLANE_FACE_SCORE2;

            param[0] = 0;
            if (!float.TryParse(sSpoofingParam_depthMissingRate, out param[0]))
            {
                param[0] = 0.2f;
            }
            param[1] = 0;
            if (!float.TryParse(sSpoofingParam_minFaceSize, out param[1]))
            {
                param[1] = 67;
            }
            param[2] = 0;
            if (!float.TryParse(sSpoofingParam_maxFaceSize, out param[2]))
            {
                param[2] = 247;
            }
            param[3] = 0;
            if (!float.TryParse(sDef_minFaceDisBG, out param[3]))
            {
                param[3] = -10000;
            }
            param[4] = 0;
            // The fallback 10000 is commented as 10 metres, and 900 below as 0.9 metres, so these
            // distance entries are in millimetres.
            if (!float.TryParse(sDef_minFaceDisBody, out param[4]))
            {
                param[4] = 10000;     //　10メートル
            }
            param[5] = 0;
            if (!float.TryParse(sDef_maxFaceDisBody, out param[5]))
            {
                param[5] = 900;     //　0.9メートル
            }
            param[6] = 0;
            if (!float.TryParse(sDef_faceDivideBodyNum, out param[6]))
            {
                param[6] = 2;
            }
            param[7] = 0;
            if (!float.TryParse(sDef_faceSlopeBodySize, out param[7]))
            {
                param[7] = 10;
            }
            param[8] = 0;
            if (!float.TryParse(sDef_faceLRRangSize, out param[8]))
            {
                param[8] = 1;
            }
            param[9] = 0;
            if (!float.TryParse(sDef_paramPlaneFaceSize, out param[9]))
            {
                param[9] = 0.8f;
            }
            param[10] = 0;
            if (!float.TryParse(sSpoofingPlaneParam_depthMissingRate, out param[10]))
            {
                param[10] = 0.1f;
            }
            param[11] = 0;
            if (!float.TryParse(sDef_planeFaceScore1, out param[11]))
            {
                param[11] = 0.466f;      //参考資料: 5Frameショット真贋判定VerDB_v2.050.xlsx
            }
            param[12] = 0;
            if (!float.TryParse(sDef_planeFaceScore2, out param[12]))
            {
                param[12] = 1;      //参考資料: 5Frameショット真贋判定VerDB_v2.050.xlsx
            }
        }
    }
}
