/*
 * Declares the shape of a card-reader wrapper: size constants, plus an interface whose methods all
 * return uint codes. StartAuthentication hands out a handle that VerifyCertificate, Authenticate
 * and EndAuthentication take back in. Their ref IntPtr arguments let the implementation write
 * lengths back to the caller.
 */
using System;

namespace NoPinCard
{
    /// <summary>
    /// 一般情報取得
    /// </summary>
    public static class F5FrStatusOld
    {
        /// <summary>
        /// Because this is const, 4096 is copied into callers at compile time, so a change needs
        /// them rebuilt.
        /// </summary>
        public const int NOPINCARD_CERTIFICATE_AREASIZE = 4096;

        public const int NOPINCARD_SIGNATURE_AREASIZE = 1024;

        public const int NOPINCARD_CHALLENGE_AREASIZE = 255;
    }

    /// <summary>
    /// F5FRSICB.dll インターフェース
    /// </summary>
    public interface IF5FrSicb
    {
        /// <summary>
        /// 利用可能な装置が接続されているか、確認する（全てのリーダ）
        /// </summary>
        /// <returns>0:接続されている 11102102：接続されていない</returns>
        uint CheckCard();

        /// <summary>
        /// 利用可能な装置が接続されているか、確認する
        /// </summary>
        /// <param name="readerName">リーダ名</param>
        /// <returns>0:接続されている 11102102：接続されていない</returns>
        uint CheckCard(string readerName);

        /// <summary>
        /// AP終了：終了要求を通知する。
        /// </summary>
        /// <returns>0:接続されている 11102102：接続されていない</returns>
        uint EndCheck(string readerName);

        uint StartAuthentication(string readerName, out IntPtr handle);

        uint EndAuthentication(IntPtr Handle);

        uint VerifyCertificate(IntPtr handle, byte[] vcCert, uint vcCertLen, byte[] vcSign, uint vcSignLen, byte[] challenge1, ref IntPtr challengeLen);

        /// <summary>
        /// Input arrays come with explicit lengths; the certificate and signature2 lengths are ref,
        /// so they can come back changed.
        /// </summary>
        uint Authenticate(IntPtr handle, byte[] signature1, uint signature1Len, byte[] challenge2, uint chellenge2Len,
            byte[] certificate, ref IntPtr certificateLen, byte[] signature2, ref IntPtr signature2Len);

        uint GetUserCertificate(string readerName, ref byte[] certificate, ref IntPtr certificateLen);
    }
}
