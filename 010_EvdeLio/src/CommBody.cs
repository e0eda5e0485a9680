/*
 * Holds the payload types that CommMessage carries between the screen, main and connection
 * processes, grouped by which pair of processes exchanges them. The three classes at the top are
 * list elements nested in many bodies, so changing their fields changes the serialized form of
 * every body that holds them. Most bodies are structs: a fresh one has null strings, lists, arrays
 * and bitmaps, zero numbers and enums, and false flags. Both sides must share these exact type and
 * field names, because serialization writes fields by name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace EvdeLio
{
    // ==========================================================================
    // CommMessageのメッセージボディ定義 (BinaryFormatterでパイプを渡る)
    // 構造体: 呼出し元は default(msgX) や未初期化のローカル変数にフィールドを設定して送る。
    // ==========================================================================

    // ----- 処方箋・紹介状・公費 (プロセス間で受け渡すデータ) -----

    /// <summary>処方箋情報</summary>
    [Serializable]
    public class Prescription
    {
        /// <summary>
        /// These are public fields rather than properties, since the formatter serializes fields.
        /// Renaming one stops bodies written under the old name from reading back into it.
        /// </summary>
        public string id;                       // 処方箋ID
        public string date;                     // 処方箋発行日付
        public string subject;                  // 件名
        public string medicalInstitutionName;   // 医療機関名
        /// <summary>
        /// A freshly created entry has 0 here and so reads as usable until the sender sets another
        /// value. No other code is given meaning in this type.
        /// </summary>
        public int expireKbn;                   // 処方箋使用可否 (0:使用可)
        /// <summary>
        /// Starts false. The flag travels with the entry whenever a list of these is sent, such as
        /// inside msgPrescriptionSelectMsg.
        /// </summary>
        public bool selected;                   // 選択状態
    }

    /// <summary>紹介状情報</summary>
    [Serializable]
    public class Referral
    {
        public string id;                       // 紹介状ID
        public string date;                     // 紹介状発行日付
        public string subject;                  // 紹介状件名
        public string medicalInstitutionName;   // 医療機関名
        /// <summary>
        /// As with Prescription.selected, this is false until set and is carried inside
        /// msgReferralSelectMsg lists.
        /// </summary>
        public bool selected;                   // 選択状態
    }

    /// <summary>公費(医療費助成)情報</summary>
    [Serializable]
    public class MedicalExpenseSubsidy
    {
        public string subsidyID;                    // 公費ID
        public string medicalExpenseSubsidyName;    // 名称
        public string abbreviation;                 // 略称
        /// <summary>
        /// False until set. It travels with each entry in msgSubsidyInfoSelectMsg and in the
        /// subsidy lists of the authentication results.
        /// </summary>
        public bool selected;                       // 選択状態
    }

    // ----- 共通 -----

    [Serializable]
    public struct msgInitMsgRes
    {
        /// <summary>
        /// A default body holds 0 here and therefore reads as success, so a failure response must
        /// set a non-zero value explicitly.
        /// </summary>
        public UInt32 msgBodyInitRsp;           // 0:成功
        public CommConst.ThreadID threadID;
        public CommConst.DEF_ERROR_CODE errorCode;
        public string errorDetail;
        public UInt32 medicalCode;              // 点数表コード
        /// <summary>
        /// Every flag from here down is false in a default body, so each reads as off unless the
        /// sender turns it on.
        /// </summary>
        public bool diseasesDispFlg;
        public bool healthDispFlg;
        public bool pharmDispFlg;
        public bool diagnosisDispFlg;
        public bool operationDispFlg;
        public bool receptionDispFlg;
        public bool issuanceFormDispFlg;
        public bool cisUsageFlg;
        public bool spUsageFlg;
        public bool passcodeSetFlg;
        public bool pairingSetFlg;
    }

    [Serializable]
    public struct msgErrorMsgReq
    {
        /// <summary>
        /// Five fields here are CommConst enums. Left unset, each holds the underlying value 0,
        /// whether or not that enum names a 0 member.
        /// </summary>
        public CommConst.ThreadID threadID;
        public CommConst.DEF_ERROR_CODE errorCode;
        public CommConst.DEF_ERROR_TYPE errorType;
        public CommConst.DEF_ERROR_SUBTYPE errorSubtype;
        public CommConst.DEF_ERROR_MESSAGE_CODE errorMessageCode;
        /// <summary>
        /// The branch number travels as a string, null when unset, not as a number.
        /// </summary>
        public string errorBranchNo;
        public CommConst.DEF_CONNECTION_RESULT_CODE connectionResultCode;
    }

    /// <summary>端末異常発生通知 (ProcessConnectorの送信失敗時)</summary>
    [Serializable]
    public struct msgDeviceErrorRsp
    {
        public UInt32 msgBodyDeviceErrorRsp;
        /// <summary>
        /// Only a detail string accompanies the code, and it is null unless the sender fills it.
        /// </summary>
        public string errorDetail;
    }

    [Serializable]
    public struct msgExitAppMsgRes
    {
        public int result;
        public CommConst.ThreadID threadID;
    }

    [Serializable]
    public struct msgConnectCheckMsgRes
    {
        public int result;
    }

    [Serializable]
    public struct msgCheckModeMsgRes
    {
        /// <summary>
        /// Here errorCode has the connection result type, whereas msgInitMsgRes.errorCode is
        /// DEF_ERROR_CODE. The same field name holds different enums in different bodies.
        /// </summary>
        public CommConst.DEF_CONNECTION_RESULT_CODE errorCode;
        public CommConst.DEF_PROCESS_MODE mode;
    }

    [Serializable]
    public struct msgCardReaderListMsgRes
    {
        public CommConst.DEF_CONNECTION_RESULT_CODE retCode;
        public bool isConnect;
    }

    // ----- 画面 ⇔ メイン -----

    [Serializable]
    public struct msgDisplayUpdateMsgReq
    {
        /// <summary>
        /// One body serves every screen update, with displayID selecting the screen. The three list
        /// fields are null unless assigned, so a reader must check each one before iterating.
        /// </summary>
        public CommMessage.DisplayID displayID;
        public string displayMessage;
        public string name;
        public List<Prescription> list;
        public bool selectedAllFlg;
        public List<Referral> referralList;
        public List<MedicalExpenseSubsidy> subsidyList;
        public bool spUsageFlg;
        public bool spAuthTypeFlg;
        public bool passcodeUsageFlg;
        /// <summary>
        /// This errorCode is a string, while the enum form of the result travels separately in
        /// connectionResultCode.
        /// </summary>
        public string errorCode;
        public CommConst.DEF_CONNECTION_RESULT_CODE connectionResultCode;
    }

    [Serializable]
    public struct msgBuzzerStartMsgReq
    {
        public CommConst.BuzzTime buzzTime;
    }

    [Serializable]
    public struct msgBuzzerExtendMsgReq
    {
        public CommMessage.DisplayID displayID;
    }

    [Serializable]
    public struct msgChoiceAuthMsgRes
    {
        /// <summary>
        /// Only 0 and 1 are given meaning, and the int is not range-checked by this type.
        /// </summary>
        public int authenticMethod;             // 0:顔認証 1:暗証番号
    }

    [Serializable]
    public struct msgChoiceExpensiveMsgReq
    {
        /// <summary>高額療養費制度の利用選択 1:不使用 2:使用</summary>
        public enum InfoType
        {
            /// <summary>
            /// No member has the value 0, so a default body's offerInfo matches neither member
            /// until the sender assigns one.
            /// </summary>
            NOTPROVIDE = 1,
            PROVIDEMEDICAL = 2,
        }
        public InfoType offerInfo;
    }

    [Serializable]
    public struct msgChoicePublicInformationReq
    {
        public int deliverableResult;
    }

    /// <summary>
    /// Each consent screen has its own one-field struct of identical shape, so only the body's type
    /// tells which consent an answer belongs to.
    /// </summary>
    [Serializable]
    public struct msgConsentPharmMsgReq { public int consentResult; }
    [Serializable]
    public struct msgConsentHealthMsgReq { public int consentResult; }
    [Serializable]
    public struct msgConsentDiagnosisMsgReq { public int consentResult; }
    [Serializable]
    public struct msgConsentOperationMsgReq { public int consentResult; }
    [Serializable]
    public struct msgInclusiveConsentMsgReq { public int consentResult; }
    [Serializable]
    public struct msgInheritanceConfirmationMsgReq { public int consentResult; }

    /// <summary>
    /// Three request types share a lone inputPin string. As with the consent bodies, the type
    /// rather than a field tells which input was entered.
    /// </summary>
    [Serializable]
    public struct msgInputPINMsgReq { public string inputPin; }
    [Serializable]
    public struct msgSPInputPINMsgReq { public string inputPin; }
    [Serializable]
    public struct msgCertificateNumberInputMsgReq { public string inputPin; }

    [Serializable]
    public struct msgFirstRegistrationReceptionMsg { public UInt32 choice; }
    [Serializable]
    public struct msgFirstRegistrationMsgReq { public UInt32 choice; }

    [Serializable]
    public struct msgPrescriptionIssuanceFormMsg { public CommConst.DEF_ISSUANCE_FORM issuanceForm; }
    [Serializable]
    public struct msgPrescriptionIndivisualSelectMsg { public bool selectFlg; }
    [Serializable]
    public struct msgPrescriptionExpiredMsg { public bool expiredFlg; }
    /// <summary>
    /// These lists carry whole Prescription, Referral and subsidy objects, including each entry's
    /// selected flag, and are null unless assigned.
    /// </summary>
    [Serializable]
    public struct msgPrescriptionSelectMsg { public List<Prescription> prescriptions; }
    [Serializable]
    public struct msgReferralSelectMsg { public List<Referral> referrals; }
    [Serializable]
    public struct msgSubmissionSelectionMsg { public CommConst.DEF_SUBMISSION_SELECTION SubmissionSelection; }
    [Serializable]
    public struct msgSubsidyInfoProvideSelectMsg { public int provideType; }
    [Serializable]
    public struct msgSubsidyInfoSelectMsg { public List<MedicalExpenseSubsidy> subsidies; }
    [Serializable]
    public struct msgSPSelectMsgReq { public int category; }   // 1:暗証番号 2:生体認証

    // ----- 顔カメラ・顔照合 (TakeFace/FeatureExtraction/FaceAuth要求はプロセス内のみ) -----

    [Serializable]
    public struct msgTakeFaceMsgRes
    {
        /// <summary>
        /// Bitmap is a reference type, so copying this struct shares the same image rather than
        /// cloning it. Disposing it through one copy affects every copy.
        /// </summary>
        public Bitmap face;
        public NativeMethodsSD.SDStrImageDataCom rgb;
        public NativeMethodsSD.SDStrDepthDataCom depth;
    }

    [Serializable]
    public struct msgFeatureExtractionMsgReq
    {
        public Bitmap facePict;
    }

    [Serializable]
    public struct msgFeatureExtractionMsgRes
    {
        public int result;
        public int NGReason;
        /// <summary>
        /// The array is null unless set, and its length is not fixed by this type.
        /// </summary>
        public float[] faceQuality;
    }

    [Serializable]
    public struct msgFaceAuthMsgReq
    {
        public Bitmap facePict;
        public NativeMethodsSD.SDStrImageDataCom rgb;
        public NativeMethodsSD.SDStrDepthDataCom depth;
        /// <summary>
        /// spoofFlag is a plain int, and no values are defined for it in this type.
        /// </summary>
        public int spoofFlag;
    }

    [Serializable]
    public struct msgFaceAuthMsgRes
    {
        public int result;
        /// <summary>NG理由 (3:なりすまし 4:枠外)</summary>
        public int NGReason;
        /// <summary>
        /// faceScore and faceQuality accompany result and NGReason. faceQuality is null unless the
        /// sender assigns an array.
        /// </summary>
        public int faceScore;
        public float[] faceQuality;
    }

    [Serializable]
    public struct msgFaceAuthFailureMsgReq
    {
        public string failureReason;
    }

    [Serializable]
    public struct msgOcrResultMsgRes
    {
        public int result;
        public CommConst.DEF_OCRPROCESS_RES resultDetail;
        /// <summary>
        /// Shares its name and string type with msgGetFacePictMsgReq.collationNumber.
        /// </summary>
        public string collationNumber;
    }

    // ----- メイン ⇔ 接続プロセス -----

    [Serializable]
    public struct msgGetFacePictMsgReq
    {
        public string collationNumber;
    }

    [Serializable]
    public struct msgGetFacePictMsgRes
    {
        public int pictResult;
        public int executionApiId;
        /// <summary>
        /// facePict is null when unset. As with the other Bitmap fields, copies of the struct share
        /// one image.
        /// </summary>
        public Bitmap facePict;
    }

    [Serializable]
    public struct msgICCardCheckMsgRes
    {
        public CommConst.DEF_CONNECTION_RESULT_CODE retCode;
        /// <summary>
        /// cardExist and cardPINTrialCount are plain ints rather than flags or enums.
        /// </summary>
        public int cardExist;
        public int cardPINTrialCount;
    }

    [Serializable]
    public struct msgNoPINAuthMsgReq
    {
        public bool prescriptionExecutionFlg;
        public bool cisUsageFlg;
        /// <summary>
        /// Unlike the PIN request bodies below, this one also carries a connection result code next
        /// to the two flags.
        /// </summary>
        public CommConst.DEF_CONNECTION_RESULT_CODE resultCode;
    }

    [Serializable]
    public struct msgPINAuthMsgReq
    {
        public string inputPin;
        public bool prescriptionExecutionFlg;
        public bool cisUsageFlg;
    }

    [Serializable]
    public struct msgSPPINAuthMsgReq
    {
        public string inputPin;
        public bool prescriptionExecutionFlg;
        public bool cisUsageFlg;
    }

    [Serializable]
    public struct msgVisuallyCheckMsgReq
    {
        public bool prescriptionExecutionFlg;
        public bool cisUsageFlg;
    }

    [Serializable]
    public struct msgSPBioAuthMsgReq
    {
        public bool prescriptionExecutionFlg;
        public bool cisUsageFlg;
    }

    [Serializable]
    public struct msgNoPINAuthMsgRes
    {
        /// <summary>
        /// The field list matches msgPINAuthMsgRes, msgVisuallyCheckMsgRes, msgSPBioAuthMsgRes and
        /// msgSPInputPINMsgRes one for one. The exception is verificationNumberB, which only this
        /// body among the five has.
        /// </summary>
        public CommConst.DEF_CONNECTION_RESULT_CODE retCode;
        public string identifier;
        public string name;
        public string verificationNumberB;
        public int specialInfoFlag;
        public bool refillNoSupportedDispFlg;
        /// <summary>
        /// Prescriptions, subsidies and referrals arrive here as full objects, while
        /// msgStopMonitoringMsgReq and msgRecordInsuranceAsyncReq hold selections as lists of
        /// strings.
        /// </summary>
        public List<Prescription> prescriptions;
        public bool publicExpenseInfoDispFlg;
        public List<MedicalExpenseSubsidy> medicalExpenseSubsidyList;
        public List<Referral> referrals;
        public bool operationInfoConsFlg;
        public bool diagnosisInfoConsFlg;
        public bool pharmConsFlg;
        public bool healthConsFlg;
        public bool inheritanceFlg;
    }

    [Serializable]
    public struct msgPINAuthMsgRes
    {
        /// <summary>
        /// Same fields as msgNoPINAuthMsgRes, without verificationNumberB.
        /// </summary>
        public CommConst.DEF_CONNECTION_RESULT_CODE retCode;
        public string identifier;
        public string name;
        public int specialInfoFlag;
        public bool refillNoSupportedDispFlg;
        public List<Prescription> prescriptions;
        public bool publicExpenseInfoDispFlg;
        public List<MedicalExpenseSubsidy> medicalExpenseSubsidyList;
        public List<Referral> referrals;
        public bool operationInfoConsFlg;
        public bool diagnosisInfoConsFlg;
        public bool pharmConsFlg;
        public bool healthConsFlg;
        public bool inheritanceFlg;
    }

    [Serializable]
    public struct msgVisuallyCheckMsgRes
    {
        public CommConst.DEF_CONNECTION_RESULT_CODE retCode;
        public string identifier;
        public string name;
        public int specialInfoFlag;
        public bool refillNoSupportedDispFlg;
        public List<Prescription> prescriptions;
        public bool publicExpenseInfoDispFlg;
        public List<MedicalExpenseSubsidy> medicalExpenseSubsidyList;
        public List<Referral> referrals;
        public bool operationInfoConsFlg;
        public bool diagnosisInfoConsFlg;
        public bool pharmConsFlg;
        public bool healthConsFlg;
        public bool inheritanceFlg;
    }

    [Serializable]
    public struct msgSPBioAuthMsgRes
    {
        public CommConst.DEF_CONNECTION_RESULT_CODE retCode;
        public string identifier;
        public string name;
        public int specialInfoFlag;
        public bool refillNoSupportedDispFlg;
        public List<Prescription> prescriptions;
        public bool publicExpenseInfoDispFlg;
        public List<MedicalExpenseSubsidy> medicalExpenseSubsidyList;
        public List<Referral> referrals;
        public bool operationInfoConsFlg;
        public bool diagnosisInfoConsFlg;
        public bool pharmConsFlg;
        public bool healthConsFlg;
        public bool inheritanceFlg;
    }

    [Serializable]
    public struct msgSPInputPINMsgRes
    {
        public CommConst.DEF_CONNECTION_RESULT_CODE retCode;
        public string identifier;
        public string name;
        public int specialInfoFlag;
        public bool refillNoSupportedDispFlg;
        public List<Prescription> prescriptions;
        public bool publicExpenseInfoDispFlg;
        public List<MedicalExpenseSubsidy> medicalExpenseSubsidyList;
        public List<Referral> referrals;
        public bool operationInfoConsFlg;
        public bool diagnosisInfoConsFlg;
        public bool pharmConsFlg;
        public bool healthConsFlg;
        public bool inheritanceFlg;
    }

    /// <summary>
    /// 30031の本文は接続プロセスが送りメインが読む msgSPInputPINMsgRes。
    /// この型は CommMessage の get/set の組のためだけに残る。
    /// </summary>
    [Serializable]
    public struct msgSPPINAuthMsgRes
    {
        /// <summary>
        /// Holds only retCode, identifier, name, specialInfoFlag and prescriptions. It has no field
        /// for the subsidy, referral or consent data that msgSPInputPINMsgRes carries.
        /// </summary>
        public CommConst.DEF_CONNECTION_RESULT_CODE retCode;
        public string identifier;
        public string name;
        public int specialInfoFlag;
        public List<Prescription> prescriptions;
    }

    /// <summary>処方箋一覧の取得結果 (生成時に空の一覧を持つ)</summary>
    [Serializable]
    public class msgGetPrescriptionMsgRes
    {
        /// <summary>
        /// An instance made with new starts with an empty, non-null list, unlike the struct bodies,
        /// whose lists start null.
        /// </summary>
        public List<Prescription> prescriptions = new List<Prescription>();
    }

    /// <summary>紹介状一覧の取得結果 (生成時に空の一覧を持つ)</summary>
    [Serializable]
    public class msgGetReferralMsgRes
    {
        /// <summary>
        /// Same rule as msgGetPrescriptionMsgRes: an instance made with new starts with an empty
        /// list.
        /// </summary>
        public List<Referral> referrals = new List<Referral>();
    }

    [Serializable]
    public struct msgStopMonitoringMsgReq
    {
        /// <summary>
        /// msgRecordInsuranceAsyncReq below carries the same data under partly different names
        /// (bioAuthResultFlg vs bioAuthResult, diagnosisConsFlg vs diagnosisInfoConsFlg) and adds
        /// needEndCheckSPFlg. Copying values between the two must map these by hand.
        /// </summary>
        public string identifier;
        public int authType;
        public bool limitConsFlg;
        public bool diseasesConsFlg;
        public bool healthConsFlg;
        public bool pharmConsFlg;
        public bool bioAuthResultFlg;
        public bool diagnosisConsFlg;
        public bool operationInfoConsFlg;
        public bool publicExpenseInfoConsFlg;
        public bool inclusiveConsentFlg;
        public bool consentInheritanceFlg;
        /// <summary>
        /// prescriptionIssuanceForm is a string here, while msgPrescriptionIssuanceFormMsg carries
        /// the DEF_ISSUANCE_FORM enum.
        /// </summary>
        public string prescriptionIssuanceForm;
        public string verificationNumberB;
        /// <summary>
        /// Selections are lists of strings, not the entry objects, and are null unless assigned.
        /// </summary>
        public List<string> selectedPrescriptions;
        public List<string> selectedReferral;
        public List<string> selectedSubsidyIDs;
    }

    [Serializable]
    public struct msgStopMonitoringMsgRes
    {
        public CommConst.DEF_CONNECTION_RESULT_CODE errorCode;
    }

    [Serializable]
    public struct msgRecordInsuranceAsyncReq
    {
        public string identifier;
        public int authType;
        public bool limitConsFlg;
        public bool diseasesConsFlg;
        public bool healthConsFlg;
        public bool pharmConsFlg;
        public bool bioAuthResult;
        public bool diagnosisInfoConsFlg;
        public bool operationInfoConsFlg;
        public bool publicExpenseInfoConsFlg;
        public bool inclusiveConsentFlg;
        public bool consentInheritanceFlg;
        /// <summary>
        /// This flag exists only in this body, not in msgStopMonitoringMsgReq.
        /// </summary>
        public bool needEndCheckSPFlg;
        public string prescriptionIssuanceForm;
        public string verificationNumberB;
        public List<string> selectedPrescriptions;
        public List<string> selectedReferral;
        public List<string> selectedSubsidyIDs;
    }

    [Serializable]
    public struct msgRecordInsuranceAsyncRes
    {
        public CommConst.DEF_CONNECTION_RESULT_CODE errorCode;
    }

    [Serializable]
    public struct msgFirstRegistrationMsgRes
    {
        public CommConst.DEF_CONNECTION_RESULT_CODE errorCode;
    }

    [Serializable]
    public struct msgSPExistsMsgReq
    {
        public int authType;                    // 1:暗証番号 2:生体認証
    }

    [Serializable]
    public struct msgSPExistsMsgRes
    {
        public CommConst.DEF_CONNECTION_RESULT_CODE retCode;
    }

    [Serializable]
    public struct msgSPLeftBehindMsgRes
    {
        public CommConst.DEF_CONNECTION_RESULT_CODE retCode;
        public bool isSPEject;
    }

    [Serializable]
    public struct msgPasscodeVerificationMsgReq
    {
        public string inputPin;
    }

    [Serializable]
    public struct msgPasscodeVerificationMsgRes
    {
        /// <summary>
        /// Spelled retcode, not retCode as elsewhere, so code reading this body must use this exact
        /// name.
        /// </summary>
        public CommConst.DEF_CONNECTION_RESULT_CODE retcode;
    }

    /// <summary>利用規約文書取得通知</summary>
    [Serializable]
    public struct msgTerms
    {
        public string termsMessage;
    }
}
