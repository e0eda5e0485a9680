/*
 * Wraps a native one-to-one face verification library. init and exit bracket its use,
 * getFeatureSize reports how many bytes one feature vector takes, extractFeature turns a bitmap
 * into a feature vector plus face box and quality values, and calcScoreFromFeature compares a
 * stored vector with a new bitmap. Both image calls first copy the bitmap into unmanaged memory as
 * 24-bit rows padded to a width that is a multiple of 4 pixels, pass that padded width to the
 * library, and free every unmanaged buffer in finally. The structs mirror native layouts with Pack
 * = 1. In the methods that return a code, exceptions are logged as fatal and the code stays -9999.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Diagnostics.Eventing.Reader;

namespace EvdeLio
{
    /// <summary>
    /// 顔認証判定API
    /// </summary>
    public static class FaceVerify1vs1Caller
    {
        //==============================================================
        //定義
        [DllImport("kernel32.dll")]
        public static extern void CopyMemory(IntPtr dest, IntPtr src, uint count);

        /// <summary>
        /// 検出された顔情報
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Face
        {
            /// <summary>
            /// Pack = 1 keeps the fields byte-adjacent with no padding, so this layout is exactly
            /// four ints followed by one float.
            /// </summary>
            public int x;
            public int y;
            public int width;
            public int height;
            public float score;
        }

        /// <summary>
        /// 目、口及び鼻の座標
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Point
        {
            /// <summary>
            /// Two floats with no padding; five of these make up the point array of
            /// sFaceDataInfo_T.
            /// </summary>
            public float x;
            public float y;
        }

        /// <summary>
        /// データ位置及び類似度情報
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct sFaceDataInfo_T
        {
            /// <summary>
            /// 検出された顔情報
            /// </summary>
            public Face face;
            /// <summary>
            /// なりすまし(スプーフィング)検知率 ※無効要素
            /// </summary>
            public float scoreSpoofing;
            /// <summary>
            /// 目、口及び鼻の座標
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public Point[] point;
            /// <summary>
            /// 各要素の出力値
            /// 0		帽子 (異物優先度　高)
            /// 1		髪の毛
            /// 2 		サングラス(異物優先度　低)
            /// 3		瞬き(異物優先度　低)
            /// 4		目隠蔽
            /// 5		マスク(異物優先度　高)
            /// 6		開口
            /// 7		笑顔
            /// 8		口隠蔽
            /// 9		顔向き――yaw
            /// 10	顔向き――pitch
            /// 11	ブラー・ボケ(異物優先度　低) ※無効要素
            /// 12	顔隠蔽
            /// 13	照度
            /// 14	顔適合度 (異物優先度　低)
            /// 15	顔サイズ――小
            /// 16	顔サイズ――大
            /// 17	顔途切れ
            /// 18	顔認証難易度※無効要素
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 19)]
            public float[] quality;
            /// <summary>
            /// 類似度評価値
            /// ・-1	スプーフィング(なりすまし)検知
            /// ・0	類似している
            /// ・1	顔検出失敗
            /// ・2	類似していない
            /// </summary>
            public short scoreVerify;
        }

        /// <summary>
        /// 顔情報
        /// </summary>
        public struct sFaceInfo_T
        {
            /// <summary>
            /// Face box in ushort fields, filled from the extracted face by setFaceInfo and reset
            /// by clearFaceInfo.
            /// </summary>
            public ushort x;
            public ushort y;
            public ushort width;
            public ushort height;

            /// <summary>
            /// Expects at least four entries in x, y, width, height order; each int is cast to
            /// ushort.
            /// </summary>
            public void setFaceInfo(int[] aFace)
            {
                this.x = (ushort)aFace[0];
                this.y = (ushort)aFace[1];
                this.width = (ushort)aFace[2];
                this.height = (ushort)aFace[3];
            }
            /// <summary>
            /// Zeroes all four fields, the same state as a freshly constructed struct.
            /// </summary>
            public void clearFaceInfo()
            {
                this.x = 0;
                this.y = 0;
                this.width = 0;
                this.height = 0;
            }
        }
        /// <summary>要素名称</summary>
        public static readonly Dictionary<int, string> DEF_APP_QUALITY_LIST = new Dictionary<int, string>
        {
            { (int)DEF_API_QUALITY_ELEMENT.DEF_API_QUALITY_HAT, "帽子" },
            { (int)DEF_API_QUALITY_ELEMENT.DEF_API_QUALITY_HAIR, "髪の毛" },
            { (int)DEF_API_QUALITY_ELEMENT.DEF_API_QUALITY_SUNGLASS, "サングラス" },
            { (int)DEF_API_QUALITY_ELEMENT.DEF_API_QUALITY_BLINK, "瞬き" },
            { (int)DEF_API_QUALITY_ELEMENT.DEF_API_QUALITY_EYEHIDING, "目隠蔽" },
            { (int)DEF_API_QUALITY_ELEMENT.DEF_API_QUALITY_MASK, "マスク" },
            { (int)DEF_API_QUALITY_ELEMENT.DEF_API_QUALITY_OPENMOUSE, "開口" },
            { (int)DEF_API_QUALITY_ELEMENT.DEF_API_QUALITY_SMILE, "笑顔" },
            { (int)DEF_API_QUALITY_ELEMENT.DEF_API_QUALITY_MOUSEHIDING, "口隠蔽" },
            { (int)DEF_API_QUALITY_ELEMENT.DEF_API_QUALITY_FACEEYAW, "顔向き(yaw)" },
            { (int)DEF_API_QUALITY_ELEMENT.DEF_API_QUALITY_FACEEPITCH, "顔向き(pitch)" },
            { (int)DEF_API_QUALITY_ELEMENT.DEF_API_QUALITY_BLURBOKEH, "ブラー・ボケ" },
            { (int)DEF_API_QUALITY_ELEMENT.DEF_API_QUALITY_FACEHIDING, "顔隠蔽" },
            { (int)DEF_API_QUALITY_ELEMENT.DEF_API_QUALITY_FACEILLUMINANCE, "照度" },
            { (int)DEF_API_QUALITY_ELEMENT.DEF_API_QUALITY_FACEFIT, "顔適合度" },
            { (int)DEF_API_QUALITY_ELEMENT.DEF_API_QUALITY_FACESMALLSIZE, "顔サイズ(小)" },
            { (int)DEF_API_QUALITY_ELEMENT.DEF_API_QUALITY_FACEBIGSIZE, "顔サイズ(大)" },
            { (int)DEF_API_QUALITY_ELEMENT.DEF_API_QUALITY_FACEOUT, "顔途切れ" },
            { (int)DEF_API_QUALITY_ELEMENT.DEF_API_QUALITY_DIFFICULTY, "顔認証難易度" }
        };

        /// <summary>
        /// 要素は処理側から取得したqualityの列と一致する
        /// </summary>
        public enum DEF_API_QUALITY_ELEMENT : uint
        {
            /// <summary>
            /// Values run from 0 to 18 in declaration order and index the quality array, so
            /// inserting or reordering members shifts every later index.
            /// </summary>
            DEF_API_QUALITY_HAT, //帽子     (異物優先度　高)   
            DEF_API_QUALITY_HAIR, //髪の毛
            DEF_API_QUALITY_SUNGLASS, //  サングラス   (異物優先度　低)
            DEF_API_QUALITY_BLINK, //    瞬き        (異物優先度　低) 
            DEF_API_QUALITY_EYEHIDING, //目隠蔽
            DEF_API_QUALITY_MASK, //  マスク     (異物優先度　高) 
            DEF_API_QUALITY_OPENMOUSE, //開口
            DEF_API_QUALITY_SMILE,//      笑顔 
            DEF_API_QUALITY_MOUSEHIDING, //口隠蔽      
            DEF_API_QUALITY_FACEEYAW, //  顔向き――yaw   
            DEF_API_QUALITY_FACEEPITCH, //顔向き――pitch     
            DEF_API_QUALITY_BLURBOKEH,//  ブラー・ボケ   (異物優先度　低) ※無効要素
            DEF_API_QUALITY_FACEHIDING, //顔隠蔽
            DEF_API_QUALITY_FACEILLUMINANCE, //照度
            DEF_API_QUALITY_FACEFIT,//    顔適合度   (異物優先度　低) 
            DEF_API_QUALITY_FACESMALLSIZE, // 顔サイズ――小
            DEF_API_QUALITY_FACEBIGSIZE,//顔サイズ――大    
            DEF_API_QUALITY_FACEOUT, //  顔途切れ      
            DEF_API_QUALITY_DIFFICULTY, //顔認証難易度※無効要素
        }

        /// <summary>
        /// ヘッダの要素順
        /// </summary>
        public enum DEF_APP_QUALITY_ELEMENT : uint
        {
            /// <summary>
            /// Same 19 members in the same order, so each value matches the corresponding DEF_API
            /// member and quality index.
            /// </summary>
            DEF_APP_QUALITY_HAT, //帽子     (異物優先度　高)   
            DEF_APP_QUALITY_HAIR, //髪の毛
            DEF_APP_QUALITY_SUNGLASS, //  サングラス   (異物優先度　低)
            DEF_APP_QUALITY_BLINK, //    瞬き        (異物優先度　低) 
            DEF_APP_QUALITY_EYEHIDING, //目隠蔽
            DEF_APP_QUALITY_MASK, //  マスク     (異物優先度　高) 
            DEF_APP_QUALITY_OPENMOUSE, //開口
            DEF_APP_QUALITY_SMILE,//      笑顔 
            DEF_APP_QUALITY_MOUSEHIDING, //口隠蔽      
            DEF_APP_QUALITY_FACEEYAW, //  顔向き――yaw   
            DEF_APP_QUALITY_FACEEPITCH, //顔向き――pitch     
            DEF_APP_QUALITY_BLURBOKEH,//  ブラー・ボケ   (異物優先度　低) ※無効要素
            DEF_APP_QUALITY_FACEHIDING, //顔隠蔽
            DEF_APP_QUALITY_FACEILLUMINANCE, //照度
            DEF_APP_QUALITY_FACEFIT,//    顔適合度   (異物優先度　低) 
            DEF_APP_QUALITY_FACESMALLSIZE, // 顔サイズ――小
            DEF_APP_QUALITY_FACEBIGSIZE,//顔サイズ――大    
            DEF_APP_QUALITY_FACEOUT, //  顔途切れ      
            DEF_APP_QUALITY_DIFFICULTY, //顔認証難易度※無効要素
        }

        /// <summary>
        /// Forwards the device, thread and precision settings for the two engines unchanged; the
        /// result is the library's own code, or -9999 if the call throws.
        /// </summary>
        public static int init(
             int dfDevice,
             int dfNumOfThread,
             int dfPrecision,
             int sdrDevice,
             int sdrNumOfThread,
             int sdrPrecision,
             float sdrParamModelThresh,
             float sdrParamFaceMargin)
        {
            int ret = -9999;
            try
            {
                ret = NativeMethodsFaceVerify1vs1.DLLFaceVerify_Init(dfDevice,
                                                                    dfNumOfThread,
                                                                    dfPrecision,
                                                                    sdrDevice,
                                                                    sdrNumOfThread,
                                                                    sdrPrecision,
                                                                    sdrParamModelThresh,
                                                                    sdrParamFaceMargin);
                return ret;
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("DLLFaceVerify_Init error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
            }
            return ret;
        }

        /// <summary>
        /// Releases the library; a throw is only logged, so callers get no sign of failure.
        /// </summary>
        public static void exit(
            )
        {
            try
            {
                NativeMethodsFaceVerify1vs1.DLLFaceVerify_Exit();
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("DLLFaceVerify_Exit error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// 特徴量サイズ取得
        /// </summary>
        public static int getFeatureSize(
            )
        {
            // The value sizes the feature buffers in extractFeature and calcScoreFromFeature; in
            // extractFeature a -9999 here makes new byte[] throw, which is caught there and
            // returns -9999.
            int ret = -9999;
            try
            {
                ReaderLog.Info("getFeatureSize start.");
                ret = NativeMethodsFaceVerify1vs1.DLLFaceVerify_GetFeatureSize();
                ReaderLog.Info(string.Format("getFeatureSize end. ret={0}", ret));
                return ret;
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("DLLFaceVerify_GetFeatureSize error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
            }
            return ret;
        }

        /// <summary>
        /// 対象画像の特徴点と特徴量を抽出
        /// </summary>
        /// <param name="bmp">対象画像</param>
        /// <param name="featureData">特徴量</param>
        /// <param name="sFace">顔枠</param>
        /// <param name="aQuality">画質チェックの結果</param>
        /// <param name="qualityMode">画質チェックモード 0=認証用 1=登録用</param>
        /// <returns>実行結果（正常：0, 異常：-1）</returns>
        public static int extractFeature(
            Bitmap bmp
            , out byte[] featureData
            , out sFaceInfo_T sFace
            , out float[] aQuality
            , int qualityMode)
        {
            // -9999 is returned for a null bitmap or any exception; otherwise the library's result
            // is returned.
            int ret = -9999;
            featureData = null;

            IntPtr pFeatureData = IntPtr.Zero;
            IntPtr pImg = IntPtr.Zero;
            sFace = new sFaceInfo_T();
            aQuality = null;

            try
            {
                // Out values on this path: featureData null, sFace all zero, aQuality null.
                if (bmp == null)
                {
                    return ret;
                }

                //特徴量格納サイズの取得
                int feature_size = getFeatureSize();
                // Sized to the library's feature length so Marshal.Copy below fills it exactly.
                featureData = new byte[feature_size];
                int[] aiFace = new int[4];
                // This 19-entry array is replaced at the end by the array marshalled back from the
                // library.
                aQuality = new float[19];

                //画像データをIntPrt変換
                convertImageBGR(bmp, out pImg);

                ReaderLog.Info("DLLFaceVerify_ExtractFeature start.");
                //特徴量保存領域の確保
                pFeatureData = Marshal.AllocHGlobal(feature_size);

                // The point and quality arrays are sized from counts the library reports, so the
                // struct matches what it writes back.
                NativeMethodsFaceVerify1vs1.sFaceDataInfo sFaceOut = new NativeMethodsFaceVerify1vs1.sFaceDataInfo
                {
                    face = new NativeMethodsFaceVerify1vs1.sFace(),
                    scoreSpoofing = 0,
                    point = new NativeMethodsFaceVerify1vs1.sPoint[NativeMethodsFaceVerify1vs1.DLLFaceVerify_GetNumOfPoint()],
                    quality = new float[NativeMethodsFaceVerify1vs1.DLLFaceVerify_GetNumOfQuality()],
                    scoreVerify = 0
                };

                //特徴点、特徴量を抽出
                ret = NativeMethodsFaceVerify1vs1.WrapperFaceVerify1vs1_ExtractFeature(
                    pImg,
                    // convertImageBGR pads the rows to a width that is a multiple of 4.
                    (ushort)(bmp.Width % 4 == 0 ? bmp.Width : bmp.Width + (4 - bmp.Width % 4)),
                    (ushort)bmp.Height,
                    pFeatureData,
                    ref sFaceOut,
                    qualityMode
                );
                // The feature buffer is copied back and the face box converted whatever value ret
                // holds, so callers must check the return before trusting the outputs.
                ReaderLog.Info(string.Format("DLLFaceVerify_ExtractFeature end. ret={0}", ret));
                //特徴量をbyte[]に変換
                Marshal.Copy(pFeatureData, featureData, 0, feature_size);

                //検知された顔情報を変換
                aiFace[0] = sFaceOut.face.x;
                aiFace[1] = sFaceOut.face.y;
                aiFace[2] = sFaceOut.face.w;
                aiFace[3] = sFaceOut.face.h;

                //検知された顔情報を設定
                sFace.setFaceInfo(aiFace);

                // The quality output is the marshalled array itself, with as many entries as
                // DLLFaceVerify_GetNumOfQuality reported.
                aQuality=sFaceOut.quality;

                return ret;
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("DLLFaceVerify_ExtractFeature error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
            }
            finally
            {
                //確保したメモリ領域の解放
                Marshal.FreeHGlobal(pFeatureData);
                // FreeHGlobal does nothing for IntPtr.Zero, so both lines run correctly when an
                // allocation never happened; pImg is freed here because convertImageBGR hands its
                // buffer to the caller.
                Marshal.FreeHGlobal(pImg);
            }
            return ret;
        }

        /// <summary>
        /// 特徴量から対象画像の類似度を算出
        /// 類似度0.001未満の場合、一致しているものとして処理して下さい。
        /// </summary>
        /// <param name="featureData">特徴量</param>
        /// <param name="pImg">対象画像</param>
        /// <param name="mask_correction_value">マスク補正値</param>
        /// <param name="systemFlag">機能ON/OFF　0=OFF,1=２Dカメラ専用カメラを用いた照度測定する,2=２Dカメラ専用カメラを用いた照度測定しない,3=３Dカメラを使用する場合</param>
        /// <param name="faceSDR_Flag">0=2D,1=３Dカメラ</param>
        /// <param name="qualityCheck_Flag">画質チェック 0:しない、1:する</param>
        /// <param name="faceDataInfo">特徴データ</param>
        /// <returns>実行結果（正常：0,認証処理なし：1,異常：-1）</returns>
        public static int calcScoreFromFeature(
            byte[] featureData
            , Bitmap pImg
            , int mask_correction_value
            , int systemFlag
            , int faceSDR_Flag
            , int qualityCheck_Flag
            , out sFaceDataInfo_T faceDataInfo)
        {
            // -9999 is returned only if an exception is thrown inside the try; in every other case
            // the library's code is returned, including nonzero ones.
            int ret = -9999;

            // Assigned up front so the out parameter is defined on every path, then filled by the
            // library through ref.
            faceDataInfo = new sFaceDataInfo_T();
            //特徴量格納サイズの取得
            int feature_size = getFeatureSize();

            IntPtr pFeatureData = IntPtr.Zero;
            IntPtr pBmpData = IntPtr.Zero;
            try
            {
                //確保したメモリ領域へ予め特徴量をコピー処理
                pFeatureData = Marshal.AllocHGlobal(feature_size);
                // featureData must hold at least feature_size bytes; a shorter array makes
                // Marshal.Copy throw, which ends in the catch with -9999.
                Marshal.Copy(featureData, 0, pFeatureData, feature_size);

                //画像データをIntPrt変換
                convertImageBGR(pImg, out pBmpData);

                ReaderLog.Info("DLLFaceVerify_CalcScoreFromFeature start.");
                //類似度を算出
                ret = NativeMethodsFaceVerify1vs1.DLLFaceVerify_CalcScoreFromFeature(
                    pFeatureData,
                    pBmpData,
                    (ushort)(pImg.Width % 4 == 0 ? pImg.Width : pImg.Width + (4 - pImg.Width % 4)),
                    (ushort)pImg.Height,
                    mask_correction_value,
                    systemFlag,
                    faceSDR_Flag,
                    qualityCheck_Flag,
                    ref faceDataInfo
                );

                // A result of 1 is logged at debug level as spoofing and returned at once, with
                // faceDataInfo as the library left it.
                if (ret == 1)
                {
                    ReaderLog.Debug("DLLFaceVerify_CalcScoreFromFeature: Spoofing detected.");
                    return ret;
                }

                // Any other nonzero result is logged and returned without reading the score.
                if (ret != 0)
                {
                    ReaderLog.Info(string.Format("DLLFaceVerify_CalcScoreFromFeature end. ret={0}", ret));
                    return ret;
                }

                // Only when ret is 0 is scoreVerify logged; its values follow the codes documented
                // on sFaceDataInfo_T.
                ReaderLog.Debug("DLLFaceVerify_CalcScoreFromFeature:score = {0}", faceDataInfo.scoreVerify);

                return ret;
            }
            catch (Exception ex)
            {
                ReaderLog.Fatal("DLLFaceVerify_CalcScoreFromFeature error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
            }
            finally
            {
                //確保したメモリ領域の解放
                Marshal.FreeHGlobal(pBmpData);
                // Both unmanaged buffers are freed here on every path; the image buffer comes from
                // convertImageBGR and this method owns it.
                Marshal.FreeHGlobal(pFeatureData);
            }
            return ret;
        }
        /// <summary>
        /// Bitmapをitmap.Format24bppRgbのビットマップに変換し、Byte配列を戻す
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="intPtr"></param>
        private static byte[] convertImageBGR(Bitmap bmp, out IntPtr intPtr)
        {
            // On success intPtr owns a new HGlobal block with the 24-bit pixel rows, which the
            // caller must free with Marshal.FreeHGlobal, and the returned array holds the same
            // bytes. A null bitmap or a failed copy leaves intPtr at IntPtr.Zero and returns null.
            intPtr = IntPtr.Zero;
            if (bmp == null)
            {
                return null;
            }
           
            byte[] data = null;
            int width = bmp.Width;
            int height = bmp.Height;
            // Locking as Format24bppRgb gives three bytes per pixel in blue, green, red memory
            // order, and GDI+ pads each row to a multiple of 4 bytes.
            BitmapData bmpData = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            int stride = bmpData.Stride;
            // Stride equals width*3 only when width is a multiple of 4 (e.g. 640*3 = 1920), so
            // rows carry no padding and can be copied as they are.
            if (width * 3 == stride)
            {
                data = new byte[stride * height];
                try
                {
                    IntPtr ptr = bmpData.Scan0;
                    Marshal.Copy(ptr, data, 0, stride * height);

                    int size = stride * height;
                    intPtr = Marshal.AllocHGlobal(size);
                    // The unmanaged copy is taken straight from the locked bits, before UnlockBits
                    // runs in finally.
                    CopyMemory(intPtr, ptr, (uint)size);
                }
                catch (Exception ex)
                {
                    ReaderLog.Error("Marshal.Copy error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
                    if (intPtr!=IntPtr.Zero){
                        Marshal.FreeHGlobal(intPtr);
                        intPtr=IntPtr.Zero;
                    }
                    data = null;
                }
                finally
                {
                    if (bmpData != null)
                    {
                        bmp.UnlockBits(bmpData);
                    }
                }
            }
            else
            {
                // Reached when width % 4 is not 0, e.g. 641 pixels give 1923 bytes of pixels in a
                // 1924-byte stride; the bitmap is unlocked before it is redrawn.
                if (bmpData != null)
                {
                    bmp.UnlockBits(bmpData);
                }
                //構造体のサイズが4バイトの倍数になるように調整する
                int work_width = width + (4 - width % 4); ;
                int work_height = height;

                //新たにビットマップを作成
                using (Bitmap image = new Bitmap(work_width, work_height))
                {
                    using (Graphics graphics = Graphics.FromImage(image))
                    {
                        //Resize時のパラメータを指定
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        //新規WorkのImageへInputImageから画像を写す
                        using (Bitmap work_bmp = new Bitmap(bmp))
                        {
                            // Drawn at its original pixel size at the top-left, so the added
                            // columns on the right keep the new bitmap's initial content.
                            graphics.DrawImage(work_bmp, 0, 0, width, height);
                        }
                    }

                    // The widened copy is locked and copied as in the first branch, then unlocked
                    // in finally before the using block disposes it.
                    bmpData = image.LockBits(new Rectangle(0, 0, work_width, work_height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                    stride = bmpData.Stride;
                    data = new byte[stride * work_height];
                    try
                    {

                        IntPtr ptr = bmpData.Scan0;
                        Marshal.Copy(ptr, data, 0, stride * work_height);

                        int size = stride * work_height;
                        intPtr = Marshal.AllocHGlobal(size);
                        CopyMemory(intPtr, ptr, (uint)size);
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Error("Marshal.Copy error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
                        if (intPtr != IntPtr.Zero)
                        {
                            Marshal.FreeHGlobal(intPtr);
                            intPtr = IntPtr.Zero;
                        }
                        data = null;
                    }
                    finally
                    {
                        if (bmpData != null)
                        {
                            image.UnlockBits(bmpData);
                        }
                    }
                };
            }
            return data;
        }
    }
}
