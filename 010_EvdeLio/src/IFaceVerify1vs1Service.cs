using System.Drawing;

namespace EvdeLio
{
	/// <summary>
	/// 顔認証サービスのインターフェース
	/// </summary>
	public interface IFaceVerify1vs1Service
	{
        /// <summary>
        /// 対象画像の特徴点と特徴量を抽出
        /// </summary>
        /// <param name="bmp">対象画像</param>
        /// <param name="featureData">特徴量</param>
        /// <param name="faceFrame">顔枠</param>
        /// <param name="quality">画質チェックの結果</param>
        /// <param name="qualityMode">画質チェックモード 0=認証用 1=登録用</param>
        /// <returns>実行結果（正常：0, 異常：-1）</returns>
        int ExtractFeature(
            Bitmap bmp
            , out byte[] featureData
            , out FaceVerify1vs1Caller.sFaceInfo_T faceFrame
            , out float[] quality
            ,int qualityMode
        );


        /// <summary>
        /// 特徴量から対象画像の類似度を算出
        /// 類似度0.001未満の場合、一致しているものとして処理して下さい。
        /// </summary>
        /// <param name="pFeatureData">特徴量</param>
        /// <param name="pImg">対象画像</param>
        /// <param name="mask_correction_value">マスク補正値</param>
        /// <param name="systemFlag">機能ON/OFF　0=OFF,1=１：３Dカメラを使用しない設定,3=３Dカメラを使用する設定</param>
        /// <param name="faceSDR_Flag">0=2D,1=３Dカメラ</param>
        /// <param name="qualityCheck_Flag">画質チェック 0:しない、1:する</param>
        /// <param name="faceDataInfo">特徴データ</param>
        /// <returns>実行結果（正常：0, 異常：-1）</returns>
        int CalcScoreFromFeature(
            byte[] pFeatureData
            , Bitmap pImg
            , int mask_correction_value
            , int systemFlag
            , int faceSDR_Flag
            , int qualityCheck_Flag
            , out FaceVerify1vs1Caller.sFaceDataInfo_T faceDataInfo
        );
	}
}
