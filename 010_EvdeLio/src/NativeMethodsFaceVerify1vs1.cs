/*
 * Declares P/Invoke entry points into the face verification wrapper DLL named by
 * DEF_FACEVERIFY1VS1_DLL_NAME, together with its constants, a code-to-message table and the
 * structures exchanged with it. Scores come either from two raw images or from an image checked
 * against a feature vector extracted earlier. For both of those paths one export is bound twice:
 * once with managed byte arrays the marshaler pins for the call, and once with raw pointers the
 * caller must keep valid. Init's optional arguments are filled in at each call site when left out,
 * so a bare call passes the defaults shown. Calls return integer codes that map to messages in
 * FACE_VERIFY_RESULT_CD_LIST. Its indexer throws KeyNotFoundException for an unlisted code, while
 * TryGetValue does not.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace EvdeLio
{
    /// <summary>
    /// 外部ネイティブDLLラッパー
    /// Caller以外からは使用禁止！
    /// 使用するならCommonのTestsからだけ
    /// 
    /// netframework2.0の場合はWinとLinuxでのDataImportが異なる
    ///
    /// NativeMethodsはC#のルールから外れるためこちらで対応
    /// </summary>
    public static class NativeMethodsFaceVerify1vs1
    {
        #region 外部関数宣言

        #region FaceVerify1vs1本体関数

        /// <summary>
        /// 起動時に一度だけ呼び出す
        /// </summary>
        /// <param name="dfDevice"></param>
        /// <param name="dfNumOfThread"></param>
        /// <param name="dfPrecision"></param>
        /// <param name="sdrDevice"></param>
        /// <param name="sdrNumOfThread"></param>
        /// <param name="sdrPrecision"></param>
        /// <param name="sdrParamModelThresh"></param>
        /// <param name="sdrParamFaceMargin"></param>
        /// <returns>成功：０、失敗：マイナス</returns>
        [DllImport(NativeMethodsFaceVerify1vs1.DEF_FACEVERIFY1VS1_DLL_NAME, EntryPoint = "WrapperFaceVerify1vs1_Init")]
        internal static extern int DLLFaceVerify_Init(
            int dfDevice = 1,
            int dfNumOfThread = 0,
            int dfPrecision = 1,
            int sdrDevice = 1,
            int sdrNumOfThread = 0,
            int sdrPrecision = 1,
            float sdrParamModelThresh = 0.0169f,
            float sdrParamFaceMargin = 1f);

        /// <summary>
        /// 終了時に一度呼び出す
        /// </summary>
        [DllImport(NativeMethodsFaceVerify1vs1.DEF_FACEVERIFY1VS1_DLL_NAME, EntryPoint = "WrapperFaceVerify1vs1_Exit")]
        internal static extern void DLLFaceVerify_Exit();

        /// <summary>
        /// グッドをする際は必ず初期化関数から呼び出す
        /// </summary>
        /// <returns></returns>
        [DllImport(NativeMethodsFaceVerify1vs1.DEF_FACEVERIFY1VS1_DLL_NAME, EntryPoint = "WrapperFaceVerify1vs1_GetNUM_OF_POINT")]
        internal static extern int DLLFaceVerify_GetNumOfPoint();

        /// <summary>
        /// グッドをする際は必ず初期化関数から呼び出す
        /// </summary>
        /// <returns></returns>
        [DllImport(NativeMethodsFaceVerify1vs1.DEF_FACEVERIFY1VS1_DLL_NAME, EntryPoint = "WrapperFaceVerify1vs1_GetM_NUM_OF_QUALITY")]
        internal static extern int DLLFaceVerify_GetNumOfQuality();

        /// <summary>
        /// メインの機能 照合スコア計算
        /// </summary>
        /// <param name="pImg0"></param>
        /// <param name="img0Width"></param>
        /// <param name="img0Height"></param>
        /// <param name="pImg1"></param>
        /// <param name="img1Width"></param>
        /// <param name="img1Height"></param>
        /// <param name="pScore"></param>
        /// <returns>照合結果コード。FACE_VERIFY_RESULT_CD_LIST参照</returns>
        [DllImport(NativeMethodsFaceVerify1vs1.DEF_FACEVERIFY1VS1_DLL_NAME, EntryPoint = "WrapperFaceVerify1vs1_CalcScore")]
        internal static extern int DLLFaceVerify_CalcScore(System.IntPtr pImg0, ushort img0Width, ushort img0Height, System.IntPtr pImg1, ushort img1Width, ushort img1Height, System.IntPtr pScore);

        /// <summary>
        /// フェイスベクトルデータサイズ取得
        /// </summary>
        /// <returns>フェイスベクトルデータサイズ</returns>
        [DllImport(NativeMethodsFaceVerify1vs1.DEF_FACEVERIFY1VS1_DLL_NAME, EntryPoint = "WrapperFaceVerify1vs1_GetFeatureSize")]
        internal static extern int DLLFaceVerify_GetFeatureSize();

        /// <summary>
        /// フェイスベクトル抽出
        /// </summary>
        /// <param name="pImg"></param>
        /// <param name="imgWidth"></param>
        /// <param name="imgHeight"></param>
        /// <param name="pFeatureData"></param>
        /// <param name="pFaceDataInfo"></param>
        /// <param name="qualityMode"></param>
        /// <returns>実行結果コード。ゼロ以外はエラー</returns>
        [DllImport(NativeMethodsFaceVerify1vs1.DEF_FACEVERIFY1VS1_DLL_NAME, EntryPoint = "WrapperFaceVerify1vs1_ExtractFeature")]
        internal static extern int DLLFaceVerify_ExtractFeature([MarshalAs(UnmanagedType.LPArray)] byte[] pImg, ushort imgWidth, ushort imgHeight, [Out] byte[] pFeatureData, ref NativeMethodsFaceVerify1vs1.sFaceDataInfo pFaceDataInfo, int qualityMode);
        /// <summary>
        /// This is a second binding of the same ExtractFeature export. Here the image and feature
        /// buffers are raw pointers, so the caller supplies memory that stays fixed for the whole
        /// call. It also names Cdecl explicitly, while the byte[] overload above uses the default
        /// convention. Both fill pFaceDataInfo by reference.
        /// </summary>
        [DllImport(NativeMethodsFaceVerify1vs1.DEF_FACEVERIFY1VS1_DLL_NAME, EntryPoint = "WrapperFaceVerify1vs1_ExtractFeature", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal extern static int WrapperFaceVerify1vs1_ExtractFeature(IntPtr pImg, ushort imgWidth, ushort imgHeight, IntPtr pFeatureData, ref NativeMethodsFaceVerify1vs1.sFaceDataInfo pFaceDataInfo, int qualityCheck_Flag);


        /// <summary>
        /// スコア算出
        /// </summary>
        /// <param name="pFeatureData"></param>
        /// <param name="pImg"></param>
        /// <param name="imgWidth"></param>
        /// <param name="imgHeight"></param>
        /// <param name="maskCorrectionValue"></param>
        /// <param name="systemFlag"></param>
        /// <param name="faceSDR_Flag"></param>
        /// <param name="qualityCheck_Flag"></param>
        /// <param name="pFaceDataInfo"></param>
        /// <returns>照合結果コード。FACE_VERIFY_RESULT_CD_LIST参照</returns>
        [DllImport(NativeMethodsFaceVerify1vs1.DEF_FACEVERIFY1VS1_DLL_NAME, EntryPoint = "WrapperFaceVerify1vs1_CalcScoreFromFeature")]
        internal static extern int DLLFaceVerify_CalcScoreFromFeature(Byte[] pFeatureData, [MarshalAs(UnmanagedType.LPArray)] Byte[] pImg, ushort imgWidth, ushort imgHeight, int maskCorrectionValue, int systemFlag, int faceSDR_Flag, int qualityCheck_Flag, [Out] byte[] pFaceDataInfo);

        /// <summary>
        /// This is a pointer-based binding of the same CalcScoreFromFeature export as the byte[]
        /// overload above. It writes the face data into a FaceVerify1vs1Caller.sFaceDataInfo_T by
        /// reference instead of into an output byte array. Passing IntPtr arguments selects this
        /// overload, and the buffers behind them must stay valid until it returns.
        /// </summary>
        [DllImport(NativeMethodsFaceVerify1vs1.DEF_FACEVERIFY1VS1_DLL_NAME, EntryPoint = "WrapperFaceVerify1vs1_CalcScoreFromFeature")]
        internal static extern int DLLFaceVerify_CalcScoreFromFeature(IntPtr pFeatureData, IntPtr pImg, ushort imgWidth, ushort imgHeight, int maskCorrectionValue, int systemFlag, int faceSDR_Flag, int qualityCheck_Flag, ref FaceVerify1vs1Caller.sFaceDataInfo_T pFaceDataInfo);
        #endregion


        #endregion // 外部関数宣言

        #region 定数宣言
        /// <summary>
        /// FaceVerify1vs1ラッパーのファイル名
        /// </summary>
        public const string DEF_FACEVERIFY1VS1_DLL_NAME = "WrapperFaceVerify1vs1_64.dll";

        /// <summary>
        /// 顔枠情報の構造体のサイズ（４項目）
        /// </summary>
        public const int DEF_FACEVERIFY1VS1_FRAME_SIZE = 4;

        /// <summary>
        /// 顔品質の構造体のサイズ（1＋18項目）
        /// </summary>
        public const int DEF_FACEVERIFY1VS1_QUALITY_SIZE = 19;

        /// <summary>
        /// スコア最大値
        /// </summary>
        public const int DEF_FACEVERIFY1VS1_SCORE_MAX = 1000;

        /// <summary>
        /// スコア最小値
        /// </summary>
        public const int DEF_FACEVERIFY1VS1_SCORE_MIN = -1000;

        /// <summary>
        /// 予期せぬエラー
        /// </summary>
        public const string FACE_VERIFY_DLL_WRAPPERE_UNEXPECTED_ERROR = "FaceVerify1vs1ライブラリから予期せぬエラー";
        #endregion

        #region 戻値コード 一覧

        /// <summary>
        /// FaceVerify1vs1機能毎の戻り値メッセージ一覧
        /// </summary>
        public static readonly ReadOnlyDictionary<int, string> FACE_VERIFY_RESULT_CD_LIST = new ReadOnlyDictionary<int, string>(
        new Dictionary<int, string>()
        {
{ 0, "成功" },
{ 1, "なりすまし検知" },
{ 3, "顔枠領域外" },
{ -1, "メモリ確保に失敗" },
{ -2, "メモリ領域がNULL" },
{ -10, "ユーザ設定パラメータが異常" },
{ -11, "システム設定パラメータが異常" },
{ -12, "アクセサリ設定パラメータが異常" },
{ -30, "顔検出モジュールのワークメモリ確保・初期化に失敗" },
{ -32, "顔検出モジュールの顔検出処理に失敗" },
{ -60, "ワークメモリが既に確保済み" },
{ -61, "指定workIDが異常" },
{ -62, "指定workIDが未初期化" },
{ -63, "ワークメモリが使用/確保済み " },
{ -64, "ワークメモリが未確保 " },
{ -200, "入力画像サイズが異常" },
{ -400, "資源確保/初期化が既に実施済" },
{ -401, "顔特徴点検出コア内部エラー" },
{ -402, "顔照合コア内部エラー" },
{ -403, "資源確保/初期化が未実施" },
{ -404, "最大バッチサイズを超えたサムネイルを追加" },
{ -405, "【警告】バッチ情報が最大バッチサイズに到達" },
{ -506, "顔検出領域確保/初期化/顔検出処理失敗" },
{ -800, "顔特徴量情報領域異常 " },
{ -860, "顔品質判定初期化失敗 " },
{ -900, "ライセンスファイル読み込み失敗 " },
{ -901, "ライセンスファイル復号化失敗" },
{ -902, "ライセンス(=MACアドレス)取得失敗 " },
{ -903, "ライセンス(=MACアドレス)とライセンスファイルの不一致 " },
{ -2000, "顔検出スレッドの生成失敗 " },
{ -2001, "顔検出スレッド内部のエラー[例外発生] " },
{ -2002, "顔サムネールの生成失敗 " },
{ -2003, "WrapperFaceVerify1vs1_CalcScore()内部エラー[例外発生] " },
{ -2004, "WrapperFaceVerify1vs1_ExtractFeature()内部エラー[例外発生] " }
        });

        #endregion // 戻値コード 一覧


        #region 構造体の宣言

        /// <summary>
        /// 顔特徴の構造体
        /// </summary>
        public struct sFace
        {
            /// <summary>
            /// x, y, w and h are the four face-frame values that DEF_FACEVERIFY1VS1_FRAME_SIZE
            /// counts, passed as 32-bit ints.
            /// </summary>
            public int x;
            public int y;
            public int w;
            public int h;
            /// <summary>
            /// The detection score follows the four ints directly, so the struct is five 4-byte
            /// values in this order.
            /// </summary>
            public float score;    // 検出スコア
        }

        /// <summary>
        /// 顔データの構造体
        /// </summary>
        public struct sFaceDataInfo
        {
            /// <summary>
            /// The struct has no StructLayout attribute, but C# structs default to sequential
            /// layout, so this declaration order is the byte order native code sees: frame,
            /// spoofing score, points, quality, verify score.
            /// </summary>
            public sFace face;// 顔枠情報
            public float scoreSpoofing;   // なりすまし検知のスコア値(開発用。業務に使ってはいけない！)
            /// <summary>
            /// ByValArray embeds exactly five sPoint pairs, ten floats, inline rather than a
            /// pointer, in the order listed in the field comment.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public sPoint[] point;  // 顔特徴点 右目、左目、鼻、右口角、左口角
            /// <summary>
            /// Nineteen floats are embedded inline, the same count as
            /// DEF_FACEVERIFY1VS1_QUALITY_SIZE.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 19)]
            public float[] quality;	// 顔品質（1＋18パラメータ）
            /// <summary>
            /// A short holds -32768 to 32767, so the whole DEF_FACEVERIFY1VS1_SCORE_MIN to
            /// DEF_FACEVERIFY1VS1_SCORE_MAX range of -1000 to 1000 fits.
            /// </summary>
            public short scoreVerify;	// 照合スコア(1vs1実行後に入力される)
        }

        /// <summary>
        /// 顔特徴点の構造体
        /// </summary>
        public struct sPoint
        {
            /// <summary>
            /// Feature point coordinates are floats, so sub-pixel positions pass through without
            /// rounding.
            /// </summary>
            public float x;
            public float y;
        }

        #endregion // 構造体の宣言

    }
}
