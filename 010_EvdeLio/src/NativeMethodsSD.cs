/*
 * Declares the P/Invoke surface of the spoof-detection library named by DEF_FACESD_DLL_NAME: fixed
 * camera values, detection settings, a result-code table and the sequential structures passed by
 * value. FaceSDR_Init fills a handle through its ref IntPtr argument from camera info, a float
 * parameter array and an optional path. That handle is then passed to either FaceSDR_Detect
 * overload and finally to FaceSDR_Destroy. The first Detect overload takes an image, a depth map
 * and a face frame; the second takes only depth and a caller-supplied output pointer. Image and
 * depth structures carry only a size and a raw pointer, so the caller allocates, pins and frees
 * the buffers and keeps them alive across each call. Codes 0, 1 and 3 are outcomes and negative
 * codes are errors in FACESD_RESULT_CD_LIST, whose indexer throws for unlisted codes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Runtime.InteropServices;

namespace EvdeLio
{
    /// <summary>
    /// 外部ネイティブDLLラッパー
    /// Caller以外からは使用禁止！
    /// 使用するならCommonのTestsからだけ
    /// </summary>
    public static class NativeMethodsSD
    {
        #region 定数宣言

        /// <summary>
        /// FacesSDラッパーのファイル名
        /// </summary>
        public const string DEF_FACESD_DLL_NAME = "FaceSDR64.dll";

        /// <summary>
        /// 予期せぬエラー
        /// </summary>
        public const string FACESD_UNEXPECTED_ERROR = "FaceSDライブラリから予期せぬエラー";

        /// <summary>
        /// These camera values line up with the fields of SDStrCameraInfo. With a 2.6 mm by 1.8 mm
        /// sensor at 640 by 480 pixels, each pixel spans 2.6/640 ≈ 0.0041 mm across and 1.8/480 =
        /// 0.00375 mm down.
        /// </summary>
        public const float DEF_FACESD_CAMERAINFO_FOCAL_LENGTH = 1.88f;          // カメラレンズの焦点距離(mm)
        public const float DEF_FACESD_CAMERAINFO_ALPHA_ANGLE = 0;               // 設置角度(度) 平型の場合：チルト、直型の場合：ロール
        public const float DEF_FACESD_CAMERAINFO_BETA_ANGLE = 0;                // 設置角度(度) 平型の場合：パン、 直型の場合：ヨー
        public const ushort DEF_FACESD_CAMERAINFO_RESOLUTION_WIDTH = 640;       // 解像度 幅(pixel)
        public const ushort DEF_FACESD_CAMERAINFO_RESOLUTION_HEIGHT = 480;      // 解像度 高さ(pixel)
        public const float DEF_FACESD_CAMERAINFO_SENSOR_SIZE_WIDTH = 2.6f;      // イメージセンサーサイズ 幅(mm)
        public const float DEF_FACESD_CAMERAINFO_SENSOR_SIZE_HEIGHT = 1.8f;     // イメージセンサーサイズ 高さ(mm)

        // なりすまし判定のパラメータの個数
        public const int FACESD_SPOOFING_PARAM_SIZE = 13;

        //なりすまし検知設定値
        public const float DEF_FACESD_DEPTH_MISSING_RATE = 0.2f;	// [オフライン認証]検出領域内の欠損率（デプス有効性判定）
        /// <summary>
        /// Counting the depth missing rate above, the constants from there down to
        /// DEF_FACESD_PLANE_FACE_SCORE2 are thirteen floats, the same count as
        /// FACESD_SPOOFING_PARAM_SIZE.
        /// </summary>
        public const float DEF_FACESD_MIN_FACE_SIZE = 67.0f;		// [オフライン認証]顔サイズ（フレーム顔サイズ）の下限値(矩形サイズの何％以上)
        public const float DEF_FACESD_MAX_FACE_SIZE = 247.0f;		// [オフライン認証]顔サイズ（フレーム顔サイズ）の上限値(矩形サイズの何％以下)
        public const float DEF_FACESD_MIN_FACE_DIS_BG = -10000.0f;	// [オフライン認証]奥行方向の顔距離（背景面距離との距離）の下限値
        public const float DEF_FACESD_MIN_FACE_DIS_BODY = 10000.0f;	// [オフライン認証]奥行方向の顔距離（前景面距離の下限値（本体面との距離：カメラに近い方） 
        public const float DEF_FACESD_MAX_FACE_DIS_BODY = 900.0f;	// [オフライン認証]奥行方向の顔距離（前景面距離の上限値（本体面との距離：カメラに遠い方）
        public const float DEF_FACESD_FACE_DIVIDE_BODY_NUM = 2.0f;	// [オフライン認証]境界推定の分割数
        public const float DEF_FACESD_FACE_SLOPE_BODY_SIZE = 10.0f;	// [オフライン認証]境界推定の逆方向換算値
        public const float DEF_FACESD_FACE_LR_RANG_SIZE = 1.0f;		// [オフライン認証]左右頑健性値
        public const float DEF_FACESD_PLANE_FACE_SIZE = 0.8f;		// [平型なりすまし検知]検出領域内の顔面積の割合（１Fが利用）
        public const float DEF_FACESD_PLANE_DEPTH_MISSING_RATE = 0.1f;	// [平型なりすまし検知]検出領域内の欠損率（デプス有効性判定）
        public const float DEF_FACESD_PLANE_FACE_SCORE1 = 0.466f;	// [平型なりすまし検知]なりすまし判定用閾値(FAR0%用)
        public const float DEF_FACESD_PLANE_FACE_SCORE2 = 1.0f;		// [平型なりすまし検知]なりすまし判定用閾値(FRR5%用)
        #endregion

        #region 外部関数宣言

        /// <summary>
        /// 初期設定
        /// </summary>
        [DllImport(DEF_FACESD_DLL_NAME, CharSet = CharSet.Unicode)]
        internal static extern int FaceSDR_Init([In, Out]ref System.IntPtr handle, [In] NativeMethodsSD.SDStrCameraInfo caminfo, [In] float[] param, [In] StringBuilder path = null);

        /// <summary>
        /// 解放処理
        /// </summary>
        [DllImport(DEF_FACESD_DLL_NAME, CharSet = CharSet.Unicode)]
        internal static extern int FaceSDR_Destroy([In]System.IntPtr handle);

        /// １．なりすまし判定
        [DllImport(DEF_FACESD_DLL_NAME, CharSet = CharSet.Unicode)]
        internal static extern int FaceSDR_Detect([In]System.IntPtr handle, [In] NativeMethodsSD.SDStrImageData img, [In] NativeMethodsSD.SDStrDepthData depth, [In] NativeMethodsSD.SDStrFaceInfo fd_res);

        /// 1.平型なりすまし判定（D16+向け）
        [DllImport(DEF_FACESD_DLL_NAME, CharSet = CharSet.Unicode)]
        internal static extern int FaceSDR_Detect([In]System.IntPtr handle, [In] NativeMethodsSD.SDStrDepthData depth, [Out]System.IntPtr distance); //１Fから使用

        #endregion // 外部関数宣言

        #region 戻値コード 一覧

        /// <summary>
        /// FaceSD機能毎の戻り値メッセージ一覧
        /// </summary>
        public static readonly ReadOnlyDictionary<int, string> FACESD_RESULT_CD_LIST = new ReadOnlyDictionary<int, string>(
        new Dictionary<int, string>()
        {
{ 0, "正常" },
{ 1, "なりすまし顔" },
{ 3, "判定不可（顔枠が領域外）" },
{ -1, "NULLポインタ" },
{ -2, "データサイズ異常" },
{ -3, "カメラデバイスのイメージセンサーサイズ異常" },
{ -4, "なりすまし判定パラメータ異常" },
{ -5, "ハンドル生成異常" },
{ -6, "ハンドル異常" },
{ -900, "ライセンスファイル読み込み異常" },
{ -901, "内部向け 開発時のバグ(ライセンス復号エラー)を示すエラーコード" },
{ -902, "ライセンスデータ 取得異常(PC のMAC アドレス が取得できない)" },
{ -903, "ライセンスデータ不一致異常(MACアドレスの不一致)" }
        });

        #endregion


        #region 構造体の宣言

        /// <summary>
        /// 幅・高さ int最大32767
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct sSize_i
        {
            /// <summary>
            /// Auto-properties still get one hidden backing field each, laid out in declaration
            /// order under Sequential layout. The native side therefore sees two consecutive 16-bit
            /// unsigned values, width then height, each 0 to 65535.
            /// </summary>
            public ushort width { get; set; }
            public ushort height { get; set; }

            /// <summary>
            /// The constructor sets both properties; default(sSize_i) gives 0 by 0.
            /// </summary>
            public sSize_i(ushort width, ushort height)
            {
                this.width = width;
                this.height = height;
            }
        }

        /// <summary>
        /// 幅・高さ
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct sSize_f
        {
            /// <summary>
            /// This has the same two-field layout as sSize_i but with 32-bit floats, so it takes
            /// eight bytes instead of four.
            /// </summary>
            public float width { get; set; }
            public float height { get; set; }

            public sSize_f(float width, float height)
            {
                this.width = width;
                this.height = height;
            }
        }

        /// <summary>
        /// 顔画像（ラッパー用）
        /// 1Fは未使用
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SDStrImageDataCom
        {
            /// <summary>
            /// The size property only wraps this private field, so the layout is the size first,
            /// then the data array reference.
            /// </summary>
            private NativeMethodsSD.sSize_i _size;
            public NativeMethodsSD.sSize_i size
            {
                get { return _size; }
                set { _size = value; }
            }
            /// <summary>
            /// This managed-array variant mirrors SDStrImageData, which holds an IntPtr in the same
            /// position. The Detect overloads declared here take only the IntPtr forms.
            /// </summary>
            [MarshalAs(UnmanagedType.LPArray)]
            public byte[] data;                        //　画像データ
        }

        /// <summary>
        /// デプスデータ（ラッパー用）
        /// 1Fは未使用
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SDStrDepthDataCom
        {
            private NativeMethodsSD.sSize_i _size;
            public NativeMethodsSD.sSize_i size
            {
                get { return _size; }
                set { _size = value; }
            }
            /// <summary>
            /// Depth samples are 16-bit unsigned values. If a 640 by 480 size describes one sample
            /// per pixel, the array holds 307200 elements, 614400 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.LPArray)]
            public ushort[] data;   // デプスデータ
        }

        /// <summary>
        /// 顔画像
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SDStrImageData
        {
            /// <summary>
            /// 画像のサイズ
            /// </summary>
            public NativeMethodsSD.sSize_i size { get; set; }
            /// <summary>
            /// 画像バイナリ
            /// </summary>
            public System.IntPtr data { get; set; }

            /// <summary>
            /// Only the pointer value is stored, not the buffer it points to, so the caller keeps
            /// ownership of the pixels and must keep them valid while the library uses them.
            /// </summary>
            public SDStrImageData(NativeMethodsSD.sSize_i size, System.IntPtr data)
            {
                this.size = size;
                this.data = data;
            }
            /// <summary>
            /// Copies the size and the same pointer, so both structs refer to one buffer.
            /// </summary>
            public SDStrImageData(NativeMethodsSD.SDStrImageData imageData)
            {
                this.size = imageData.size;
                this.data = imageData.data;
            }
        }

        /// <summary>
        /// デプスデータ
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SDStrDepthData
        {
            /// <summary>
            /// 画像のサイズ
            /// </summary>
            public NativeMethodsSD.sSize_i size { get; set; }
            /// <summary>
            /// デプスバイナリ
            /// </summary>
            public System.IntPtr data { get; set; }

            /// <summary>
            /// As with SDStrImageData, only the address of the depth buffer is kept.
            /// </summary>
            public SDStrDepthData(NativeMethodsSD.sSize_i size, System.IntPtr data)
            {
                this.size = size;
                this.data = data;
            }
            /// <summary>
            /// Copies the size and the same pointer, not the depth samples.
            /// </summary>
            public SDStrDepthData(NativeMethodsSD.SDStrDepthData depthData)
            {
                this.size = depthData.size;
                this.data = depthData.data;
            }
        }

        /// <summary>
        /// 顔枠情報
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SDStrFaceInfo
        {
            /// <summary>
            /// x and y are signed 16-bit values, so a frame whose origin lies left of or above the
            /// image can be given with a negative value; w and h are unsigned, 0 to 65535.
            /// </summary>
            public short x { get; set; }
            public short y { get; set; }
            public ushort w { get; set; }
            public ushort h { get; set; }

            /// <summary>
            /// The order x, y, w, h is the order the native side receives, since FaceSDR_Detect
            /// takes this struct by value.
            /// </summary>
            public SDStrFaceInfo(short x, short y, ushort w, ushort h)
            {
                this.x = x;
                this.y = y;
                this.w = w;
                this.h = h;
            }
        }

        /// <summary>
        /// 解像度構造体
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StrResolution
        {
            /// <summary>
            /// 解像度（幅）
            /// </summary>
            public ushort width { get; set; }

            /// <summary>
            /// 解像度（高さ）
            /// </summary>
            public ushort height { get; set; }

            /// <summary>
            /// This has the same ushort pair layout as sSize_i; the resolution constants are typed
            /// ushort, so they pass here without casts.
            /// </summary>
            public StrResolution(ushort width, ushort height)
            {
                this.width = width;
                this.height = height;
            }
        }

        /// <summary>
        /// センサーサイズ構造体
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StrSensorSize
        {
            /// <summary>
            /// イメージセンサーサイズ（幅）(mm)
            /// </summary>
            public float width { get; set; }

            /// <summary>
            /// イメージセンサーサイズ（高さ）(mm)
            /// </summary>
            public float height { get; set; }

            /// <summary>
            /// Sensor dimensions are floats in millimetres, like the 2.6 and 1.8 camera constants.
            /// </summary>
            public StrSensorSize(float width, float height)
            {
                this.width = width;
                this.height = height;
            }
        }

        /// <summary>
        /// カメラ情報ファイル
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SDStrCameraInfo
        {
            /// <summary>
            /// The layout passed to FaceSDR_Init by value is resolution (two ushorts), then sensor
            /// size (two floats), then focal length, alpha and beta. The nested structs are
            /// embedded inline, not referenced.
            /// </summary>
            public NativeMethodsSD.StrResolution resolution { get; set; }
            public NativeMethodsSD.StrSensorSize sensor_size { get; set; }
            public float focal_length { get; set; }                     //カメラレンズの焦点距離(mm)
            public float alpha { get; set; }                            // 設置角度(度) 平型の場合：チルト、直型の場合：ロール
            public float beta { get; set; }                             // 設置角度(度) 平型の場合：パン、 直型の場合：ヨー

            /// <summary>
            /// Example: new SDStrCameraInfo(new StrResolution(640, 480), new StrSensorSize(2.6f,
            /// 1.8f), 1.88f, 0, 0) reproduces the DEF_FACESD_CAMERAINFO constants.
            /// </summary>
            public SDStrCameraInfo(NativeMethodsSD.StrResolution resolution, NativeMethodsSD.StrSensorSize sensor_size, float focal_length, float alpha, float beta)
            {
                this.resolution = resolution;
                this.sensor_size = sensor_size;
                this.focal_length = focal_length;
                this.alpha = alpha;
                this.beta = beta;
            }
        }

        #endregion // 構造体の宣言

    }
}
