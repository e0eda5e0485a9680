using System;

namespace pinCard
{
    /// <summary>
    /// F5FRPICB.dll インターフェース
    /// </summary>
    public interface IF5frpicb
    {
        /// <summary>
        /// 利用可能な装置が接続されているか、確認する
        /// </summary>
        /// <returns>0:接続されている 11102102：接続されていない</returns>
        uint CheckCard();

        /// <summary>
        /// 残回数取得
        /// </summary>
        /// <param name="readerName">リーダ名</param>
        /// <param name="remainNumber">残回数</param>
        uint GetRetryCount(string readerName, ref UInt16 remainNumber);

        /// <summary>
        /// 署名処理
        /// </summary>
        /// <param name="readerName">リーダ名</param>
        /// <param name="Pin">PIN</param>
        /// <param name="Data">署名対象データ</param>
        /// <param name="DataLen">署名対象データ長</param>
        /// <param name="Certificate">(出力)証明書データ</param>
        /// <param name="CertificateLen">証明書データ長</param>
        /// <param name="Signature">署名</param>
        /// <param name="SignatureLen">署名長</param>
        /// <param name="flags">フラグ</param>
        /// <returns>uint戻り値</returns>
        uint Sign(string readerName, byte[] Pin, byte[] Data, uint DataLen, byte[] Certificate, ref IntPtr CertificateLen, byte[] Signature, ref IntPtr SignatureLen, uint flags);

        /// <summary>
        /// 署名処理(旧仕様)
        /// </summary>
        /// <param name="Pin">PIN</param>
        /// <param name="Data">署名対象データ</param>
        /// <param name="DataLen">署名対象データ長</param>
        /// <param name="Certificate">(出力)証明書データ</param>
        /// <param name="CertificateLen">証明書データ長</param>
        /// <param name="Signature">署名</param>
        /// <param name="SignatureLen">署名長</param>
        /// <param name="flags">フラグ</param>
        /// <returns>uint戻り値</returns>
        uint Sign(byte[] Pin, byte[] Data, uint DataLen, byte[] Certificate, ref IntPtr CertificateLen, byte[] Signature, ref IntPtr SignatureLen, uint flags);
    }
}
