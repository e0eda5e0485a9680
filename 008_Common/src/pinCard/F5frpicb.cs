/*
 * Wraps the native card library's exports for detecting a card, reading the PIN retry count and
 * signing data, through P/Invoke. Each public wrapper logs the call before and after with the
 * native return code, then passes that code back unchanged. An exception thrown during the call is
 * logged and turned into an error code. That code is built from the internal-error category, the
 * wrapper module value and a low byte unique to the call site, so a failure can be traced to the
 * wrapper that produced it.
 */
namespace pinCard
{
    using System;
    using System.Runtime.InteropServices;
    using System.Threading;

    /// <summary>
    /// パブリック型インターフェイスF5FRPICBクラス「F5FRPICB.dll」です。
    /// </summary>
    public class F5frpicb : IF5frpicb
    {
        private const string onshiAuthLibPath = @"C:\Program Files\OQS-Auth\OqsAuth\lib\";
        /// <summary>
        /// DllImport accepts only compile-time constants, so the full path to the DLL is a const,
        /// and the library is resolved from this fixed location when one of the externs is first
        /// called.
        /// </summary>
        private const string f5FrpicbPath = @"C:\Program Files\OQS-Auth\OqsAuth\lib\F5FRPICB.dll";

        /// <summary>
        /// The card check takes no reader name and no flags; it returns the library's status code
        /// directly.
        /// </summary>
        [DllImport(f5FrpicbPath, EntryPoint = "FJPIC_CheckCard",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern uint FJPIC_CheckCard();

        /// <summary>
        /// FJPIC_GetRetryCount()
        /// </summary>
        [DllImport(f5FrpicbPath, EntryPoint = "FJPIC_GetRetryCount",
            CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint FJPIC_GetRetryCount(string readerName, ref ushort retryCount, uint flags);

        /// <summary>
        /// FJPIC_Sign()
        /// </summary>
        [DllImport(f5FrpicbPath, EntryPoint = "FJPIC_Sign",
            CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint FJPIC_Sign(string readerName, byte[] Pin, byte[] Data, uint DataLen,
            byte[] Certificate, out nint CertificateLen, byte[] Signature, out nint SignatureLen, uint flags);


        /// <inheritdoc cref="IF5frpicb.CheckCard"/>
        public virtual uint CheckCard()
        {
            // Start and end are logged around the native call so each card poll leaves a timed
            // pair in the log, with the raw status in the end entry.
            try {
                Common.Utility.PerformLogStart("FJPIC_CheckCard()");
                uint retval = FJPIC_CheckCard();
                Common.Utility.PerformLogEnd("FJPIC_CheckCard()", retval);
                return retval;
            }
            catch (ThreadAbortException e) {
                // This handler must stay ahead of the general Exception handler, which would
                // otherwise take the abort. An abort is reported with the user-cancel category
                // rather than the internal-error category.
                Common.Utility.ErrorLog("FJPIC_CheckCard ThreadAbortException Error.", e);
                // Worked value: 0x83000000 | 0x00234000 | 0x1A gives 0x8323401A.
                return PinCardError.PINCARD_USERCANCEL | PinCardError.PINCARD_CARDWRAPPER | 0x1A;
            }
            catch (Exception e) {
                Common.Utility.ErrorLog("FJPIC_CheckCard Exception Error.", e);
                // Worked value: 0xF0000000 | 0x00234000 | 0x1B gives 0xF023401B, which callers
                // treat as an internal error because it is at or above 0x80000000.
                return PinCardError.PINCARD_INTERNAL_ERROR | PinCardError.PINCARD_CARDWRAPPER | 0x1B;
            }
        }

        /// <inheritdoc cref="IF5frpicb.GetRetryCount"/>
        public uint GetRetryCount(string readerName, ref ushort remainNumber)
        {
            uint retval = 0;
            try {
                Common.Utility.PerformLogStart("FJPIC_GetRetryCount()");
                // The flag passed is 1, the same value as F5FRPICAConstant.PIC_CERT_AUTH. The
                // native call writes the remaining count back through remainNumber.
                retval = FJPIC_GetRetryCount(readerName, ref remainNumber, 1);
                Common.Utility.PerformLogEnd("FJPIC_GetRetryCount()", retval);
                return retval;
            }
            catch (Exception e) {
                Common.Utility.ErrorLog("GetRetryCount Exception Error.", e);
                return PinCardError.PINCARD_INTERNAL_ERROR | PinCardError.PINCARD_CARDWRAPPER | 0x1C;
            }
        }

        /// <inheritdoc cref="IF5frpicb.Sign"/>
        public virtual uint Sign(string readerName, byte[] Pin, byte[] Data, uint DataLen, byte[] Certificate, ref nint CertificateLen,
            byte[] Signature, ref nint SignatureLen, uint flags)
        {
            try {
                Common.Utility.PerformLogStart("FJPIC_Sign()");
                // The length arguments are marshalled as out parameters, so after the call
                // CertificateLen and SignatureLen hold the byte counts the library reports for the
                // certificate and signature it wrote into the caller's buffers.
                uint retval = FJPIC_Sign(readerName, Pin, Data, DataLen, Certificate, out CertificateLen, Signature, out SignatureLen, flags);
                Common.Utility.PerformLogEnd("FJPIC_Sign()", retval);
                return retval;
            }
            catch (Exception e) {
                Common.Utility.ErrorLog("FJPIC_Sign Exception Error.", e);
                return PinCardError.PINCARD_INTERNAL_ERROR | PinCardError.PINCARD_CARDWRAPPER | 0x21;
            }
        }

        public virtual uint Sign(byte[] Pin, byte[] Data, uint DataLen, byte[] Certificate, ref nint CertificateLen,
            byte[] Signature, ref nint SignatureLen, uint flags)
        {
            return PinCardError.PINCARD_INTERNAL_ERROR | PinCardError.PINCARD_CARDWRAPPER | 0x1C;
        }
    }
}
