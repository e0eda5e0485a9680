/*
 * Drives a card reader through the native wrapper held in F5frInstance. CheckCard polls until a
 * card is reported. VerifyCertificate opens an authentication handle, checks a Base64
 * external-authentication blob split by ExhlParser, and returns a Base64 challenge. Authenticate
 * takes that same handle and exchanges a signature and a challenge for the card's certificate and
 * a second signature. Every failure in VerifyCertificate after the handle opens ends it, and
 * Authenticate ends it whatever its result, so the two must run in that order with one handle.
 * Fixed-size buffers filled by the library are cut to the reported length before Base64 encoding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Microsoft.Win32;
using Common;

namespace NoPinCard
{
    /// <summary>
    /// All members are static and share F5frInstance. That property is settable and the wrapper's
    /// methods are virtual, so a subclass can stand in for every native call.
    /// </summary>
    public class CardAccess
    {
        /// <summary>
        /// static instance
        /// </summary>
        public static F5Frsicb F5frInstance { get; set; } = new F5Frsicb();

        /// <summary>
        /// Check if card has been inserted
        /// </summary>
        /// 
        public static uint CheckCard()
        {
            // Returns 0 at once without touching the reader. NpMain.NopinPhase1 uses this
            // overload, so its reported status comes from this constant.
            return 0;
        }

        /// <summary>
        /// Check if card has been inserted
        /// </summary>
        /// <returns>Error code</returns>
        /// <param name="readerName">Reader name</param>
        /// <param name="token">cancellation token</param>
        public static uint CheckCard(
            string readerName,
            System.Threading.CancellationToken token)
        {
            uint resultCode;
            bool ContinueFlag = true;

            // パラメーター妥当性チェック
            if ( string.IsNullOrEmpty(readerName) )
            {
                Utility.ErrorLog("parameter error");
                // A null or empty reader name is rejected with the NotSupport detail before any
                // library call, so the poll loop never starts.
                return Utility.ErrorCode(
                    F5frStatus.INTERNAL_ERROR, ProgramId.NOPINAUTH, ComponentId.CARDACCESS, (uint)CardAccessErrorDetail.NotSupport);
            }
            Utility.InfoLog("Wait for Card to be set.");
            //カードがセットされた通知がきたらループが終わるようにする。
            //カードがはずされたら、再度カードセット通知を待つ
            do
            {
                // Polls every 200 ms while the library returns 0x03000002 and the token is not
                // cancelled. Any other code, success or failure, ends the loop and is returned
                // unchanged; a cancelled wait returns 0x03000002.
                resultCode = F5frInstance.CheckCard(readerName);

                // Cancellation is only seen here, after a library call returns. A cancel therefore
                // takes effect within at most one 200 ms sleep plus one more library call.
                if (resultCode != (uint)F5frStatus.E_CARD_NOT_FOUND || token.IsCancellationRequested) // FJSIC_CheckCard_OK
                {
                    ContinueFlag = false;
                }
                else
                {
                    // Thread.Sleep
                    SleepTask();
                }
            } while (ContinueFlag);
            return resultCode;
        }

        private static void SleepTask()
        {
            // Blocks the calling thread for 200 ms, which sets how often CheckCard polls the
            // library.
            Thread.Sleep(200); // onshi task が止まりにくい
        }

        /// <summary>
        /// Ends card authentication.
        /// </summary>
        /// <param name="readerName">Reader name</param>
        /// <returns>Error code.</returns>
        public static uint EndCheck(string readerName)
        {
            // Passes the reader name straight to the wrapper and returns its code unchanged; no
            // state here is touched.
            return F5frInstance.EndCheck(readerName);
        }

        /// <summary>
        /// Verifies certificate.
        /// </summary>
        /// <param name="extAuthNum">EXHL</param>
        /// <param name="b64Challenge1">Challenge1(Base64)</param>
        /// <returns>Error code</returns>
        public static uint VerifyCertificate(
            string extAuthNum, out string b64Challenge1)
        {
            // This overload never talks to the card: it clears the output and returns 0xFFFFFFFF,
            // the value of unchecked (uint)-1.
            b64Challenge1 = string.Empty;

            // For interface compatibility. Parameter4 is not support.
            return unchecked((uint)(-1));
        }

        /// <summary>
        /// Verifies certificate.
        /// </summary>
        /// <param name="extAuthNum">EXHL</param>
        /// <param name="b64Challenge1">Challenge1(Base64)</param>
        /// <returns>Error code</returns>
        public static uint VerifyCertificate(
            string readerName,
            string extAuthNum, out string b64Challenge1, out nint handle)
        {
            uint resultCode;

            // 戻り値チャレンジ1の最大長は255byte
            IntPtr challenge1Len = new IntPtr(255);

            // challenge1Len goes in as the buffer capacity (255). After the call it is read as the
            // number of challenge bytes returned.
            byte[] challenge1 = new byte[challenge1Len.ToInt32()];
            b64Challenge1 = null;

            //認証処理の開始
            resultCode = F5frInstance.StartAuthentication(readerName, out handle);
            // A failed start returns the library's code directly, and EndAuthentication is not
            // called.
            if (resultCode != 0)
            {
                return resultCode;
            }

            // EXHLから証明書と署名を取得
            byte[] certificate, signature;
            // extAuthNum is Base64-decoded and split into the certificate (Part1) and signature
            // (Part2) values. If the split fails, the handle is ended and the InvalidExtAuthNum
            // detail is reported instead of the parser's own code.
            if (NoPinCard.ExhlParser.DivideEXHL(
                Utility.Base64Decode(extAuthNum), out certificate, out signature) != 0)
            {
                F5frInstance.EndAuthentication(handle);
                return Utility.ErrorCode(
                    F5frStatus.INTERNAL_ERROR, ProgramId.NOPINAUTH, ComponentId.CARDACCESS, (uint)CardAccessErrorDetail.InvalidExtAuthNum);
            }

            //証明書検証
            resultCode = F5frInstance.VerifyCertificate(
                handle, certificate, (uint)certificate.Length,
                signature, (uint)signature.Length, challenge1, ref challenge1Len);
            //戻り値チェック
            if (resultCode == 0)
            {
                //Apに送信する為、Challenge1をBase64にencode
                if (0 < challenge1Len.ToInt32())
                {
                    // short length received
                    // delete blanc
                    // 0で初期化された後に値が入っている
                    if (255 - challenge1Len.ToInt32() > 0)
                    {
                        // Trims the zero-filled tail. With a reported length of 32, 255 - 32 = 223
                        // bytes are removed from index 32, leaving the 32 returned bytes. A
                        // reported length of 255 or more skips trimming, and the whole buffer is
                        // encoded.
                        List<byte> tmpList = new List<byte>(challenge1);
                        int debugRemoveLen = 255 - challenge1Len.ToInt32();
                        Common.Utility.DebugLog(
                            "Challenge1Len {0} removed {1}", challenge1Len.ToInt32(), debugRemoveLen);

                        tmpList.RemoveRange(challenge1Len.ToInt32(), 255 - challenge1Len.ToInt32());
                        challenge1 = tmpList.ToArray();
                    }


                    b64Challenge1 = Utility.Base64Encode(challenge1);
                }
                else
                {
                    // A zero or negative reported length counts as a failure even though the
                    // library returned 0. The handle is ended before returning.
                    resultCode = Utility.ErrorCode(
                        F5frStatus.INTERNAL_ERROR, ProgramId.NOPINAUTH, ComponentId.CARDACCESS, (uint)CardAccessErrorDetail.InvalidChallenge1);
                    Utility.ErrorLog(
                        "Invalid Challenge1",
                        new object[] { });
                    F5frInstance.EndAuthentication(handle);

                }
            }
            else
            {
                // A library failure ends the handle and returns the library's code unchanged.
                F5frInstance.EndAuthentication(handle);
            }
            // b64Challenge1 is set only on the success path; every error leaves it null.
            return resultCode;
        }



        /// <summary>
        /// Authenticates the client.
        /// </summary>
        /// <param name="b64Signature1">Signature1(Base64)</param>
        /// <param name="b64Challenge2">Challenge2(Base64)</param>
        /// <param name="b64Certificate">Certificate(Base64)</param>
        /// <param name="b64Signature2">Signature2(Base64)</param>
        /// <returns></returns>
        public static uint Authenticate(
            string b64Signature1, string b64Challenge2,
            out string b64Certificate, out string b64Signature2)
        {
            // Does nothing with the card: both outputs are empty strings and 0 is returned.
            b64Certificate = string.Empty;
            b64Signature2 = string.Empty;

            // For interface compatibility. Parameter4 is not support.
            return  0;
        }

        /// <summary>
        /// Authenticates the client.
        /// </summary>
        /// <param name="b64Signature1">Signature1(Base64)</param>
        /// <param name="b64Challenge2">Challenge2(Base64)</param>
        /// <param name="b64Certificate">Certificate(Base64)</param>
        /// <param name="b64Signature2">Signature2(Base64)</param>
        /// <returns></returns>
        public static uint Authenticate(
            nint handle, // 認証開始と終了はセットして処理する
            string b64Signature1, string b64Challenge2,
            out string b64Certificate, out string b64Signature2)
        {
            // The outputs start empty. They are replaced only when the library succeeds and
            // reports positive lengths for both the certificate and Signature2.
            b64Certificate = string.Empty;
            b64Signature2 = string.Empty;
            uint resultCode;

            // 戻り値証明書の最大長は4096byte
            byte[] certificate = new byte[4096] ;
            // certificateLen and signature2Len go in as the buffer capacities (4096 and 1024).
            // They come back as the byte counts the library filled.
            IntPtr certificateLen = new IntPtr(certificate.Length);

            // 戻り値署名２の最大長は1024byte
            byte[] signature2 = new byte[1024] ;
            IntPtr signature2Len = new IntPtr(signature2.Length);
            // 認証処理
            byte[] b_signature1 = Utility.Base64Decode(b64Signature1);
            byte[] b_challenge2 = Utility.Base64Decode(b64Challenge2);
            // handle must be the one left open by a successful VerifyCertificate. It is ended at
            // the end of this method on every path.
            resultCode = F5frInstance.Authenticate(
                handle,
                b_signature1, (uint)b_signature1.Length,
                b_challenge2, (uint)b_challenge2.Length,
                certificate, ref certificateLen, signature2, ref signature2Len);

            // 戻り値チェック
            if (resultCode == 0)
            {
                // APに送信する為、Base64で戻す

                // shiksakの最後がNULLなのでbase64化されたデータの最後に変な文字が入る

                // get certificate
                if (certificateLen.ToInt32() > 0 &&
                    signature2Len.ToInt32() > 0)
                {
                    // Trimming works as in VerifyCertificate. A 1200-byte certificate drops 4096 -
                    // 1200 = 2896 trailing bytes, while a length of 4096 or more keeps the whole
                    // buffer.
                    List<byte> tmpList = new List<byte>(certificate);
                    int howMany = 4096 - certificateLen.ToInt32();
                    if (howMany > 0)
                    {
                        tmpList.RemoveRange(certificateLen.ToInt32(), howMany);
                        Common.Utility.DebugLog(
                            "CertificateLen {0} removed {1}", certificateLen.ToInt32(), howMany);
                        certificate = tmpList.ToArray();
                    }

                    b64Certificate = Utility.Base64Encode(certificate);

                    int remove2Len = 1024 - signature2Len.ToInt32();
                    if (remove2Len > 0 )
                    {
                        List<byte> tmp2List = new List<byte>(signature2);
                        tmp2List.RemoveRange(signature2Len.ToInt32(), remove2Len);
                        Common.Utility.DebugLog(
                            "Signature2Len {0} removed {1}", signature2Len.ToInt32(), remove2Len);
                        signature2 = tmp2List.ToArray();
                    }
                    b64Signature2 = Utility.Base64Encode(signature2);
                }


                // These checks run after encoding. When either length is not positive, neither
                // output was set, so both stay empty. The result becomes an InvalidCertificate or
                // an InvalidSignature2 code, tested in that order.
                if (certificateLen.ToInt32() <= 0)
                {
                    resultCode = Utility.ErrorCode(
                        F5frStatus.INTERNAL_ERROR, ProgramId.NOPINAUTH, ComponentId.CARDACCESS, (uint)CardAccessErrorDetail.InvalidCertificate);
                    Utility.ErrorLog(
                        "Invalid Certificate",
                        new object[] { });
                }
                else if (signature2Len.ToInt32() <= 0)
                {
                    resultCode = Utility.ErrorCode(
                        F5frStatus.INTERNAL_ERROR, ProgramId.COMMON, ComponentId.CARDACCESS, (uint)CardAccessErrorDetail.InvalidSignature2);
                    Utility.ErrorLog(
                        "Invalid Signature2",
                        new object[] { });
                }

            }
            // Always ends the handle, success or failure, so any later Authenticate needs a new
            // handle from VerifyCertificate.
            F5frInstance.EndAuthentication(handle);
            return resultCode;
        }

        /// <summary>
        /// Reads the user certificate into a 4096-byte buffer and compares its NotAfter with the
        /// local clock. An expired certificate turns a success into 0xE0000000. Any library error
        /// is returned unchanged, and no parsing takes place.
        /// </summary>
        public static uint ValidateExpirationDate(string readerName)
        {
            uint resultCode;

            // 戻り値証明書の最大長は4096byte
            byte[] pCertificate = new byte[4096];
            IntPtr pCertificateLen = new IntPtr(pCertificate.Length);


            resultCode = F5frInstance.GetUserCertificate(
                readerName,
                ref pCertificate, ref pCertificateLen);
            if (resultCode == 0)
            {
                // NotAfter and DateTime.Now are both local times, so the comparison needs no
                // conversion.
                X509Certificate2 cert = new X509Certificate2( pCertificate );
                if (cert.NotAfter < DateTime.Now) //ExpiryDate < now
                {
                    resultCode = unchecked((uint)0xE0000000);

                }
            }
            return resultCode;
        }
        /// <summary>
        /// Detail numbers passed to Utility.ErrorCode follow declaration order, from
        /// InvalidExtAuthNum = 0 to NotSupport = 5, so inserting a member changes every later code.
        /// </summary>
        enum CardAccessErrorDetail : int
        {
            InvalidExtAuthNum,
            InvalidChallenge1,
            InvalidCertificate,
            InvalidSignature2,
            InvalidCertificateExpirationDate,
            NotSupport,
        }
    }
}
