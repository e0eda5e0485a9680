/*
 * Declares the internal operations of a card-reader task: setup, card checks, PIN and no-PIN
 * authentication, insurance recording, and queries for insured, prescription, referral and consent
 * data. Many members return a uint status and pass data back through out or ref parameters; others
 * return result objects. Every Task-returning member takes a CancellationToken. Members with an SP
 * suffix also take a paired reader name.
 */
using System.Threading;
using System.Threading.Tasks;

namespace OnshiAuth
{
    internal interface IOnshiAuthMainTask
    {
        Task<uint> InitializeAsync(string deviceId, string readerName, CancellationToken cancellationToken);

        Task<uint> FinalizeAsync(string deviceId, CancellationToken cancellationToken);

        Task<OnshiAuthResult> NoPinAuthAsync(string readerName, bool linkInfoFlag, CancellationToken cancellationToken);

        Task<OnshiAuthResult> NoPinDelegateAsync(CancellationToken cancellationToken);

        Task<OnshiAuthResult> PinAuthAsync(string readerName, string pin, bool linkInfoFlag, CancellationToken cancellationToken);

        /// <summary>
        /// mode is out, so the implementation must assign it before any normal return, whatever
        /// status comes back.
        /// </summary>
        uint ModeInquiry(out uint mode);

        /// <summary>
        /// Overload without a token; the next overload adds a CancellationToken to the same
        /// readerName and callback pair.
        /// </summary>
        uint CheckCard(string readerName, OnshiAuthApi.CheckCardCallBack callBack);

        uint CheckCard(string readerName, OnshiAuthApi.CheckCardCallBack callBack, CancellationToken cancellationToken);

        uint EndCheck(string readerName);

        uint CheckCardEject(string readerName); //枚数チェック

        /// <summary>
        /// Short form of the later RecordInsuranceAsync overload, which adds further consent flags,
        /// selections and authType after the token.
        /// </summary>
        Task<uint> RecordInsuranceAsync(string readerName, string insuranceId, bool limitConsFlg, bool diseasesConsFlg, bool healthConsFlg, bool pharmConsFlg, bool bioAuthResult, CancellationToken cancellationToken);

        uint GetInsuredPersonName(string readerName, string insuranceId, out string name);

        /// <summary>
        /// The null default lives in this declaration, so calls made through the interface type may
        /// omit callBack and pass null.
        /// </summary>
        OnshiAuthDeviceInfo SearchCardReader(string readerName, string deviceId, OnshiAuthMainTask.SearchCallBack callBack = null);

        OnshiAuthInfo GetInsuredInfo(string readerName, string insuranceId, string insuranceKeyList);

        Task<uint> Setup(string deviceId, string password, string readerName, string action, CancellationToken token);

        Task<OnshiAccurResult> GetAccuracyFileAsync(string readerName, string vendorId, CancellationToken token);

        /// <summary>
        /// [共通]PIN残回数取得
        /// </summary>
        uint GetPinRemainNumber(string readerName, out uint remainNumber);

        /// <summary>
        /// [共通] 難病公費存在確認
        /// </summary>
        uint GetSpecificDiseasesCertificateInfoExists(string readerName, string insuranceId, out bool specificDiseasesDiseaseCategoryExists);

        uint GetVersionInfo(string readerName, out uint version);
        Task<OnshiAuthDispCtrlInfo> GetDispControlInfoAsync(string readerName, CancellationToken token);
        /// <summary>
        /// ref, not out: the caller must assign pointTableCode before the call, and the
        /// implementation may replace it.
        /// </summary>
        uint GetPointTableCode(string readerName, ref string pointTableCode);
        /// <summary>
        /// Same ref contract as GetPointTableCode, here for certificateExpiry.
        /// </summary>
        uint GetCertificateExpiry(string readerName, ref string certificateExpiry);
        OnshiAuthCardReaderList GetCardReaderList();
        uint GetRefillPrescriptionInfo(string readerName, string insuranceId, out bool refillNoSupportedDispFlg);
        OnshiAuthPrescriptionList GetPrescriptionList(string readerName, string insuranceId);
        uint GetPublicExpenseInfoExists(string readerName, string insuranceId, out bool publicExpenseInfoDispFlg, out string publicExpenseInfo);
        uint GetVerificationNumberB(string readerName, string insuranceId, out string verificationNumberB);
        OnshiAuthReferralList GetReferralList(string readerName, string insuranceId);
        OnshiAuthConsentRecordInfo GetConsentRecord(string readerName, string insuranceId);
        /// <summary>
        /// Paired-reader check; the callback type is the same OnshiAuthApi delegate that CheckCard
        /// uses.
        /// </summary>
        uint CheckSP(string readerName, string pairReaderName, int authType, OnshiAuthApi.CheckCardCallBack callBack, CancellationToken token);
        uint CheckSPEject(string readerName, string pairReaderName);
        uint EndCheckSP(string readerName, string pairReaderName);
        Task<OnshiAuthResult> PinAuthAsyncSP(string readerName, string pairReaderName, string pin, CancellationToken token);
        Task<OnshiAuthResult> BioAuthAsyncSP(string readerName, string pairReaderName, CancellationToken token);
        Task<OnshiPasscodeVerificationInfo> PasscodeVerificationAsync(string readerName, string passcode, CancellationToken token);
        uint UpdateTerms(int updateAfterPeriod, out string termsMessage);
        /// <summary>
        /// Synchronous variant that takes no reader or insurance id; authType is ref so the
        /// implementation can report it back, and timeout is an int.
        /// </summary>
        OnshiAuthResult RecordInsurance(bool limitConsFlg, bool diseasesConsFlg, bool healthConsFlg, bool pharmConsFlg, bool bioAuthResult,
            bool diagnosisInfoConsFlg, bool operationInfoConsFlg, string prescriptionIssuanceForm, bool publicExpenseInfoConsFlg, string verificationNumberB,
            bool inclusiveConsentFlg, bool consentInheritanceFlg, ref uint authType, int timeout);
        /// <summary>
        /// Unlike the other async members, the CancellationToken is not last here; the arguments
        /// after it extend the short overload with selections given as string arrays.
        /// </summary>
        Task<uint> RecordInsuranceAsync(string readerName, string insuranceId, bool limitConsFlg, bool diseasesConsFlg, bool healthConsFlg, bool pharmConsFlg, bool bioAuthResult, CancellationToken token,
            bool diagnosisInfoConsFlg, bool operationInfoConsFlg, string prescriptionIssuanceForm, string[] selectedPrescriptions, bool publicExpenseInfoConsFlg, string verificationNumberB,
            bool inclusiveConsentFlg, bool consentInheritanceFlg, string[] selectedReferrals, uint authType, string[] selectedSubsidies);
        uint Close();
    }
}
