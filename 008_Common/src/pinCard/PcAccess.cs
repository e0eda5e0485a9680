/*
 * PinCardAccess keeps one static wrapper instance, which Initialize creates (or Setf5frp replaces)
 * and which CheckCard and Sign need before they run. CheckCard polls the card every 200 ms for as
 * long as the library reports that no card is present. Sign packs the PIN into a small zero-filled
 * buffer, decodes the base64 challenge, calls the native signer and returns the signature and
 * certificate as base64. The constant classes hold the library flags, buffer sizes, protocol
 * strings and the error code layout: a category in the top byte, then 0x0023, a module nibble and
 * a call-site byte.
 */
namespace pinCard
{
    using global::Common;
    using System;

    public class PinCardAccess
    {
        /// <summary>
        /// Loop flag for CheckCard, static and so shared by every caller; it is set true on entry
        /// and cleared only when a status other than card-not-found arrives.
        /// </summary>
        private static bool cardcall = false;
        private static F5frpicb f5frp;

        public static void Initialize()
        {
            if (PinCardAccess.f5frp == null)
            {
                PinCardAccess.f5frp = new F5frpicb();
            }
            return;
        }

        public static UInt32 CheckCard()
        {
            UInt32 retval;

            // Without Initialize or Setf5frp this returns 0xF0000000 | 0x00232000 | 0x21 =
            // 0xF0232021 instead of polling.
            cardcall = true;
            if (f5frp == null) {
                Utility.ErrorLog("PinCardAccess Initialize no call.");
                return PinCardError.PINCARD_INTERNAL_ERROR | PinCardError.PINCARD_CARDACCESS | 0x21;
            }
            do {
                retval = f5frp.CheckCard();
                // Only card-not-found keeps the loop going, with a 200 ms sleep; any other status,
                // success or error, ends it and is returned as is.
                if ( retval == (uint)F5frStatus.E_CARD_NOT_FOUND) {
                    Utility.DebugLog("Card not found.");
                    SleepTask();
                }
                else {
                    cardcall = false;
                }
            } while (cardcall);

            return retval;
        }

        public static UInt32 GetRetryCount(string readerName, ref ushort retryCount)
        {
            // Forwards straight to the wrapper instance.
            return f5frp.GetRetryCount(readerName, ref retryCount);
        }

        public static UInt32 Sign(string readerName, string pin, string random, out string b64Certificate, out string b64Signature)
        {
            Utility.DebugLog("Sign() start. Random Data={0}", random);
            b64Certificate = null;
            b64Signature = null;

            if (f5frp == null) {
                Utility.ErrorLog("PinCardAccess Initialize no call.");
                return PinCardError.PINCARD_INTERNAL_ERROR | PinCardError.PINCARD_CARDACCESS | 0x31;
            }

            // The buffer is PINCARD_MAX_INPUTBUF (5) bytes. A 4-digit PIN encodes to 4 UTF-8 bytes
            // and leaves a zero byte after it. Input longer than 5 bytes would make Array.Copy
            // throw here, before the try block, so that exception reaches the caller.
            byte[] pinbuf = new byte[PinCardConstant.PINCARD_MAX_INPUTBUF];
            Array.Clear(pinbuf, 0, PinCardConstant.PINCARD_MAX_INPUTBUF);
            byte[] tmppin = new System.Text.UTF8Encoding().GetBytes(pin);
            Array.Copy(tmppin, pinbuf, tmppin.Length);

            // The challenge arrives as base64 and is signed as raw bytes; its decoded length is
            // what is passed as DataLen.
            byte[] data = Utility.Base64Decode(random);
            IntPtr certsize = new IntPtr(F5FRPICAConstant.PINCARD_CERTIFICATE_AREASIZE);
            byte[] de_cert = new byte[F5FRPICAConstant.PINCARD_CERTIFICATE_AREASIZE];
            IntPtr sigsize = new IntPtr(F5FRPICAConstant.PINCARD_SIGNATURE_AREASIZE);
            byte[] sig = new byte[F5FRPICAConstant.PINCARD_SIGNATURE_AREASIZE];
            uint flag = F5FRPICAConstant.PIC_CERT_AUTH;

            UInt32 rc;
            try {
                // The receiving buffers are 4096 bytes for the certificate and 1024 for the
                // signature.
                rc = f5frp.Sign(readerName, pinbuf, data, (uint)data.Length,
                                    de_cert, ref certsize, sig, ref sigsize, flag);
                if (rc == PinCardConstant.PINCARD_SUCCESS) {  
                    // Success from the library is accepted only when both reported lengths are
                    // positive; otherwise the code becomes 0xF0232032 and both outputs are empty
                    // strings.
                    if((uint)sigsize.ToInt32()>0 && (uint)certsize.ToInt32()>0) {
                        Utility.DebugLog("Signature Base64Encode SignatureLen={0}", (uint)sigsize.ToInt32());
                        // Only the reported number of bytes is encoded, not the whole buffer; a
                        // length larger than the buffer throws and ends in the 0xF0232033 branch.
                        b64Signature = Convert.ToBase64String(sig, 0, sigsize.ToInt32());
                        Utility.DebugLog("b64SignedRandom={0}", b64Signature);

                        Utility.DebugLog("Certificate Base64Encode CertificateLen={0}", (uint)certsize.ToInt32());
                        b64Certificate = Convert.ToBase64String(de_cert, 0, certsize.ToInt32());
                        Utility.DebugLog("b64Certificate={0}", b64Certificate);
                    } else {
                        Utility.ErrorLog("FJPIC_Sign() wrong signature or certificate data.");
                        Utility.DebugLog("SignatureLen={0}", (uint)sigsize.ToInt32());
                        Utility.DebugLog("CertificateLen={0}", (uint)certsize.ToInt32());
                        rc = PinCardError.PINCARD_INTERNAL_ERROR | PinCardError.PINCARD_CARDACCESS | 0x32;
                        b64Signature = "";
                        b64Certificate = "";
                    }
                }
                else {
                    // On a library error the native code is returned unchanged, for example a
                    // wrong-PIN status that PinPhase2 retries on, and the outputs are empty
                    // strings rather than null.
                    b64Signature = "";
                    b64Certificate = "";
                }
            }
            catch (Exception e) {
                Utility.ErrorLog("Sign catch exception. ", e);
                rc = PinCardError.PINCARD_INTERNAL_ERROR | PinCardError.PINCARD_CARDACCESS | 0x33;
                b64Signature = "";
                b64Certificate = "";
            }
            Utility.DebugLog("Sign() end.");
            return rc;

        }

        private static void SleepTask()
        {
            // Sets the polling interval of CheckCard.
            System.Threading.Thread.Sleep(200);
        }

        public static UInt32 Sign(string pin, string random, out string b64Certificate, out string b64Signature)
        {
            b64Certificate = string.Empty;
            b64Signature = string.Empty;
            return PinCardError.PINCARD_INTERNAL_ERROR | PinCardError.PINCARD_CARDACCESS | 0x34;
        }

        public static void Setf5frp(F5frpicb f5frpica)
        {
            // Replaces the shared instance, so an F5frpicb subclass that overrides the virtual
            // CheckCard and Sign can stand in for the native calls.
            f5frp = f5frpica;
        }
    }

    public class F5FRPICAConstant
    {
        // F5FRPICB_exports.h
        public const uint PIC_CERT_AUTH = (0x00000001);        // Certificate type: Authentication
        public const uint PIC_CERT_SIGN = (0x00000002);        // Certificate type: Signature
        public const uint PIC_HASH_SHA256 = (0x00000010);      // hash algorithm: SHA-256
        public const uint PIC_SIGN_ONLY = (0x00000100);        // Flag for signature only (not including hash calculation) 

        /// <summary>
        /// Fixed buffer sizes handed to the signer for the certificate and signature outputs.
        /// </summary>
        public const Int32 PINCARD_CERTIFICATE_AREASIZE = (4096);
        public const Int32 PINCARD_SIGNATURE_AREASIZE = (1024);
    }

    public class PinCardConstant
    {
        /// <summary>
        /// These strings are matched against the request's RequestType in EventLoop.
        /// </summary>
        public const string RequestTypePinPhase1 = "REQUEST_PIN_PHASE1";
        public const string RequestTypePinPhase2 = "REQUEST_PIN_PHASE2";
        public const string RequestTypePinCancel = "REQUEST_PIN_CANCEL";

        public const string ResponseTypePinPhase1 = "RESPONSE_PIN_PHASE1";
        public const string ResponseTypePinPhase2 = "RESPONSE_PIN_PHASE2";
        public const string ResponseTypePinCancel = "RESPONSE_PIN_CANCEL";

        public const string ResponseStatusSuccess = "success";

        public const string ResponseMessageNormalDefault = "no error";
        public const string ResponseErrorcodeNormalDefault = "00000000";

        public const uint PINCARD_SUCCESS = 0x00000000; // successful processing
        public const uint PINCARD_USER_CANCEL = 0x83000000;
        public const uint PINCARD_E_INTERNAL_ERROR = 0xF0000000;    // INT error 
        /// <summary>
        /// Codes below this value are library statuses passed through, and codes at or above it are
        /// composed categories; both GetResponse_Phase1Error and GetResponse_Phase2Error branch on
        /// it.
        /// </summary>
        public const uint PINCARD_INTERNAL_ERROR_BORDER = 0x80000000;    // INT error border

        public const Int32 PINCARD_MAX_INPUT = 4;
        /// <summary>
        /// One byte more than PINCARD_MAX_INPUT, giving room for the zero byte after a 4-digit PIN.
        /// </summary>
        public const Int32 PINCARD_MAX_INPUTBUF = 5;
    }

    public class PinCardError
    {
        public const string ResponseStatusFail = "fail";
        public const string ResponseMessageRequestError = "request error";
        public const string ResponseMessageSequenceError = "sequence error";
        public const string ResponseMessageInternalError = "internal error";

        // return value
        public const uint PINCARD_REQUEST_ERROR = 0x81000000;   // RequestError
        public const uint PINCARD_SEQUENCE_ERROR = 0x82000000;  // SequenceError
        public const uint PINCARD_USERCANCEL = 0x83000000;  // UserCancel
        public const uint PINCARD_INTERNAL_ERROR = 0xF0000000;    // INT error 

        // Internal error code
        private const uint PC_PINEXE = 0x00230000;
        /// <summary>
        /// Module values combine with a category and a site byte; for example
        /// PINCARD_INTERNAL_ERROR | PINCARD_CARDACCESS | 0x31 is 0xF0232031.
        /// </summary>
        public const uint PINCARD_MAIN = PC_PINEXE | 0x1000;
        public const uint PINCARD_CARDACCESS = PC_PINEXE | 0x2000;
        public const uint PINCARD_CARDJSONSEREALIZE = PC_PINEXE | 0x3000;
        public const uint PINCARD_CARDWRAPPER = PC_PINEXE | 0x4000;
        public const uint PINCARD_CARDFORM = PC_PINEXE | 0x5000;
    }
}
