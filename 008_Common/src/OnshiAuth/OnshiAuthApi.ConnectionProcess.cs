/*
 * Provides static wrappers that forward each request, with its reader name and arguments, to
 * MainTask and return the result. The async wrappers await MainTask and then check the token. If
 * cancellation was requested by then, the return code is replaced with E_REQUEST_WAS_CANCELLED,
 * even when the call itself completed, so callers see one cancel code. Synchronous calls that take
 * a token, such as CheckSP, pass it through without that override. The enums and the constant name
 * the pipe event bytes and the return codes that callers compare against.
 */
using System.Threading;
using System.Threading.Tasks;

namespace OnshiAuth
{
    /// <summary>
    /// Members of OnshiAuthApi that the connection process (013) calls: same form as the others,
    /// a static call into IOnshiAuthMainTask, with the cancellation override on async results.
    /// </summary>
    public partial class OnshiAuthApi
    {
        /// <summary>
        /// One-byte events on the delegate pipe (OnshiAuthMainTask.ReceiverCallBack).
        /// </summary>
        public enum PipeEvent : byte
        {
            /// <summary>
            /// The explicit 1 starts the sequence, so the later members are 2, 3, 4 and 5, each
            /// fitting in the single byte sent on the pipe.
            /// </summary>
            PIPE_SET_READ_NOTICE = 1,
            PIPE_LIBRARY_READY_SUCCESS,
            PIPE_SET_LINE_EVEND_NOTICE,
            PIPE_PATH_LINK_END_SUCCESS,
            PIPE_NOTICE_LINE_EVENT_END
        }

        /// <summary>
        /// CheckSP results.
        /// </summary>
        public enum DEF_RET_CODE : uint
        {
            /// <summary>
            /// Both members alias ReturnCode values, so a CheckSP result can be compared against
            /// either enum after a cast.
            /// </summary>
            SUCCESS_SP_SELECT = ReturnCode.E_SUCCESS,
            FAILED_ALREAY_CHECK = ReturnCode.E_REQUEST_WAS_CANCELLED
        }

        /// <summary>
        /// A uint copy of E_SUCCESS, so the uint results these wrappers return can be compared
        /// without a cast.
        /// </summary>
        public const uint RET_CODE_SUCCCESS = (uint)ReturnCode.E_SUCCESS;

        /// <summary>
        /// バージョン情報取得 (major * 1000000 + minor * 1000 + build, e.g. 5.0.0 -> 5000000)
        /// </summary>
        public static uint GetVersionInfo(string readerName, out uint version)
        {
            // As a worked example of the packing, 5.2.13 gives 5 * 1000000 + 2 * 1000 + 13 =
            // 5002013; minor and build each take three decimal digits.
            return MainTask.GetVersionInfo(readerName, out version);
        }

        /// <summary>
        /// 表示制御情報取得
        /// </summary>
        public static async Task<OnshiAuthDispCtrlInfo> GetDispControlInfoAsync(string readerName, CancellationToken token)
        {
            OnshiAuthDispCtrlInfo result = await MainTask.GetDispControlInfoAsync(readerName, token);
            // Cancellation is checked after the await, so a result that arrived just as the token
            // was cancelled is still reported as cancelled. The rest of the result object stays as
            // MainTask returned it.
            if (token.IsCancellationRequested)
            {
                result.RetCode = (uint)ReturnCode.E_REQUEST_WAS_CANCELLED;
            }
            return result;
        }

        /// <summary>
        /// 点数表コード取得
        /// </summary>
        public static uint GetPointTableCode(string readerName, ref string pointTableCode)
        {
            // pointTableCode is ref, so the caller's value goes in and MainTask may replace it.
            return MainTask.GetPointTableCode(readerName, ref pointTableCode);
        }

        /// <summary>
        /// 機関認証用電子証明書の有効期限取得 (yyyyMMdd)
        /// </summary>
        public static uint GetCertificateExpiry(string readerName, ref string certificateExpiry)
        {
            return MainTask.GetCertificateExpiry(readerName, ref certificateExpiry);
        }

        /// <summary>
        /// カードリーダー一覧取得 (the readers registered by InitializeAsync)
        /// </summary>
        public static OnshiAuthCardReaderList GetCardReaderList()
        {
            return MainTask.GetCardReaderList();
        }

        /// <summary>
        /// This is plain forwarding; the out flag is whatever MainTask sets.
        /// </summary>
        public static uint GetRefillPrescriptionInfo(string readerName, string insuranceId, out bool refillNoSupportedDispFlg)
        {
            return MainTask.GetRefillPrescriptionInfo(readerName, insuranceId, out refillNoSupportedDispFlg);
        }

        public static OnshiAuthPrescriptionList GetPrescriptionList(string readerName, string insuranceId)
        {
            return MainTask.GetPrescriptionList(readerName, insuranceId);
        }

        public static uint GetPublicExpenseInfoExists(string readerName, string insuranceId, out bool publicExpenseInfoDispFlg, out string publicExpenseInfo)
        {
            return MainTask.GetPublicExpenseInfoExists(readerName, insuranceId, out publicExpenseInfoDispFlg, out publicExpenseInfo);
        }

        public static uint GetVerificationNumberB(string readerName, string insuranceId, out string verificationNumberB)
        {
            return MainTask.GetVerificationNumberB(readerName, insuranceId, out verificationNumberB);
        }

        public static OnshiAuthReferralList GetReferralList(string readerName, string insuranceId)
        {
            return MainTask.GetReferralList(readerName, insuranceId);
        }

        public static OnshiAuthConsentRecordInfo GetConsentRecord(string readerName, string insuranceId)
        {
            return MainTask.GetConsentRecord(readerName, insuranceId);
        }

        /// <summary>
        /// スマートフォンの確認 (on the pair reader); ends with SUCCESS_SP_SELECT, or FAILED_ALREAY_CHECK when cancelled
        /// </summary>
        public static uint CheckSP(string readerName, string pairReaderName, int authType, CheckCardCallBack callBack, CancellationToken token)
        {
            // The token goes into MainTask, which decides how cancellation ends the check; this
            // wrapper does not rewrite the result.
            return MainTask.CheckSP(readerName, pairReaderName, authType, callBack, token);
        }

        public static uint CheckSPEject(string readerName, string pairReaderName)
        {
            return MainTask.CheckSPEject(readerName, pairReaderName);
        }

        public static uint EndCheckSP(string readerName, string pairReaderName)
        {
            return MainTask.EndCheckSP(readerName, pairReaderName);
        }

        public static async Task<OnshiAuthResult> PinAuthAsyncSP(string readerName, string pairReaderName, string pin, CancellationToken token)
        {
            // Applies the same post-await cancellation override as GetDispControlInfoAsync, here
            // to the smartphone PIN result.
            OnshiAuthResult result = await MainTask.PinAuthAsyncSP(readerName, pairReaderName, pin, token);
            if (token.IsCancellationRequested)
            {
                result.RetCode = (uint)ReturnCode.E_REQUEST_WAS_CANCELLED;
            }
            return result;
        }

        public static async Task<OnshiAuthResult> BioAuthAsyncSP(string readerName, string pairReaderName, CancellationToken token)
        {
            // Applies the same override to the smartphone biometric result.
            OnshiAuthResult result = await MainTask.BioAuthAsyncSP(readerName, pairReaderName, token);
            if (token.IsCancellationRequested)
            {
                result.RetCode = (uint)ReturnCode.E_REQUEST_WAS_CANCELLED;
            }
            return result;
        }

        /// <summary>
        /// 職員パスコード確認
        /// </summary>
        public static async Task<OnshiPasscodeVerificationInfo> PasscodeVerificationAsync(string readerName, string passcode, CancellationToken token)
        {
            // Applies the same override to the passcode check; the passcode itself is only passed
            // through.
            OnshiPasscodeVerificationInfo result = await MainTask.PasscodeVerificationAsync(readerName, passcode, token);
            if (token.IsCancellationRequested)
            {
                result.RetCode = (uint)ReturnCode.E_REQUEST_WAS_CANCELLED;
            }
            return result;
        }

        /// <summary>
        /// 利用規約更新
        /// </summary>
        public static uint UpdateTerms(int updateAfterPeriod, out string termsMessage)
        {
            return MainTask.UpdateTerms(updateAfterPeriod, out termsMessage);
        }

        /// <summary>
        /// 資格情報記録 (the authenticated session of the first registered reader), within timeout ms
        /// </summary>
        public static OnshiAuthResult RecordInsurance(bool limitConsFlg, bool diseasesConsFlg, bool healthConsFlg, bool pharmConsFlg, bool bioAuthResult,
            bool diagnosisInfoConsFlg, bool operationInfoConsFlg, string prescriptionIssuanceForm, bool publicExpenseInfoConsFlg, string verificationNumberB,
            bool inclusiveConsentFlg, bool consentInheritanceFlg, ref uint authType, int timeout)
        {
            // Unlike RecordInsuranceAsync, this takes no reader name or insurance ID and limits
            // the call with timeout instead of a token. authType is ref, so MainTask can update
            // the caller's value.
            return MainTask.RecordInsurance(limitConsFlg, diseasesConsFlg, healthConsFlg, pharmConsFlg, bioAuthResult, diagnosisInfoConsFlg, operationInfoConsFlg,
                prescriptionIssuanceForm, publicExpenseInfoConsFlg, verificationNumberB, inclusiveConsentFlg, consentInheritanceFlg, ref authType, timeout);
        }

        public static async Task<uint> RecordInsuranceAsync(string readerName, string insuranceId, bool limitConsFlg, bool diseasesConsFlg, bool healthConsFlg, bool pharmConsFlg, bool bioAuthResult, CancellationToken token,
            bool diagnosisInfoConsFlg, bool operationInfoConsFlg, string prescriptionIssuanceForm, string[] selectedPrescriptions, bool publicExpenseInfoConsFlg, string verificationNumberB,
            bool inclusiveConsentFlg, bool consentInheritanceFlg, string[] selectedReferrals, uint authType, string[] selectedSubsidies)
        {
            // All nineteen arguments are passed in declaration order, with the token in the middle
            // of the list, so positional callers must keep that order.
            uint int_ret = await MainTask.RecordInsuranceAsync(readerName, insuranceId, limitConsFlg, diseasesConsFlg, healthConsFlg, pharmConsFlg, bioAuthResult, token,
                diagnosisInfoConsFlg, operationInfoConsFlg, prescriptionIssuanceForm, selectedPrescriptions, publicExpenseInfoConsFlg, verificationNumberB,
                inclusiveConsentFlg, consentInheritanceFlg, selectedReferrals, authType, selectedSubsidies);
            // Here the override replaces the bare uint return code rather than a RetCode field.
            if (token.IsCancellationRequested)
            {
                int_ret = (uint)ReturnCode.E_REQUEST_WAS_CANCELLED;
            }
            return int_ret;
        }

        /// <summary>
        /// 認証終了: stops the card and smartphone checks still waiting (CheckCard, CheckSP)
        /// </summary>
        public static uint Close()
        {
            // Forwards straight through; MainTask decides what is stopped.
            return MainTask.Close();
        }
    }
}
