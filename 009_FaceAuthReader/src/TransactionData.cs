/*
 * Keeps the state of one reader transaction in a single mutable object. That state covers the
 * chosen authentication method and type, remaining trial counts, flags for requests sent and
 * responses received, consent and display-confirmation results, face, PIN and OCR counters and
 * results, and the prescription, referral and subsidy lists taken from responses. Almost every
 * property is a plain field behind a setter that writes the new value to ReaderLog before storing
 * it; userName, mGetVerificationNumberB and inputPin store without logging. Clear returns a used
 * instance to its starting values through those same setters, so each reset is logged, while
 * ClearOcrInfo resets only the OCR-related part before an OCR retry. The class takes no locks.
 */
using EvdeLio;
using System;
using System.Collections.Generic;

namespace FaceAuthReader
{
    /// <summary>
    /// トランザクション情報クラス
    /// アプリの操作中に取得できる情報が記録される
    /// </summary>
    class TransactionData
    {
        /// <summary>SP認証の残り試行回数 (SPtrialChance): なし / 1回 / 2回</summary>
        public const int NO_TRIAL_CHANCE = -1;
        /// <summary>
        /// Together with NO_TRIAL_CHANCE these name the SPtrialChance values. trialChance and
        /// SPtrialChance both start at -2, and Clear sets them back to -2, a value none of the
        /// three constants use, so a fresh or cleared instance is told apart from every named
        /// state.
        /// </summary>
        public const int FIRST_TRIAL_CHANCE = 1;
        public const int SECOND_TRIAL_CHANCE = 2;

        /// <summary>画面で選択された認証方法</summary>
        private SelectedAuthMethod _authMethod;
        public SelectedAuthMethod authMethod
        {
            get { return _authMethod; }
            set
            {
                // Logs before storing, and logs even when the new value equals the current one, so
                // the log records every assignment rather than only changes; nearly all setters
                // below follow this same pattern.
                ReaderLog.Info($"Change authMethod:{value}");
                _authMethod = value;
            }
        }

        /// <summary>照合番号B認証試行可能回数</summary>
        private int _trialChance = -2;
        /// <summary>
        /// The setter stores any int without a range check, so keeping the count meaningful is up
        /// to the caller; the -2 start and reset value lies outside the named trial-chance
        /// constants.
        /// </summary>
        public int trialChance
        {
            get { return _trialChance; }
            set
            {
                ReaderLog.Info($"Change trialChance:{value}");
                _trialChance = value;
            }
        }

        /// <summary>認証に使用した照合番号B格納リスト</summary>
        public List<String> onShikakuBList = new List<String>();

        /// <summary>
        /// Appends without checking for duplicates or null and without a log entry. The list only
        /// empties through Clear or ClearOcrInfo, and since it is a public field, callers can also
        /// change it directly without going through this method.
        /// </summary>
        public void setOnShikakuBList(String ocrResOnShikakuB) {
            onShikakuBList.Add(ocrResOnShikakuB);
        }

        /// <summary>
        /// FA認証の利用準備要求を送付したかどうかのフラグ
        /// true：送付済み
        /// false：未送付（初期値）
        /// </summary>
        private bool _readiness4FAFlag;
        /// <summary>
        /// Starts false and is set back to false only by Clear; ClearOcrInfo leaves it unchanged.
        /// </summary>
        public bool readiness4FAFlag
        {
            get { return _readiness4FAFlag; }
            set
            {
                ReaderLog.Info($"Change readiness4FAFlag:{value}");
                _readiness4FAFlag = value;
            }
        }

        /// <summary>
        /// FA認証結果照合要求レスポンスが受信済みフラグ
        /// true:送付済み
        /// false:未送付（初期値）
        /// </summary>
        private bool _faResultResFlag;
        public bool faResultResFlag
        {
            get { return _faResultResFlag; }
            set
            {
                ReaderLog.Info($"Change faResultResFlag:{value}");
                _faResultResFlag = value;
            }
        }

        /// <summary>
        /// PIN認証結果照合要求レスポンスが受信済みフラグ
        /// true:送付済み
        /// false:未送付（初期値）
        /// </summary>
        private bool _PINAuthResultResFlag;
        public bool PINAuthResultResFlag
        {
            get { return _PINAuthResultResFlag; }
            set
            {
                ReaderLog.Info($"Change PINAuthResultResFlag:{value}");
                _PINAuthResultResFlag = value;
            }
        }


        /// <summary>取得した氏名</summary>
        private string _userName = "";
        /// <summary>
        /// Unlike most setters this one writes nothing to the log, so the name never appears there
        /// through this property; Clear resets it to an empty string and logs only a fixed message.
        /// </summary>
        public string userName
        {
            get { return _userName; }
            set
            {
                _userName = value;
            }
        }

        /// <summary>
        /// 特定疾病療養受療証有無
        /// </summary>
        private int _existSpecifiedDeseases;
        /// <summary>
        /// Logs at Debug rather than Info like most setters; any int is stored unchecked, and Clear
        /// resets it to 0.
        /// </summary>
        public int existSpecifiedDeseases
        {
            get { return _existSpecifiedDeseases; }
            set
            {
                ReaderLog.Debug($"Change existSpecifiedDeseases:{value}");
                _existSpecifiedDeseases = value;
            }
        }

        /// <summary>FA認証結果</summary>
        private bool _FAResult;
        /// <summary>
        /// Clear sets this back to false; ClearOcrInfo does not touch it.
        /// </summary>
        public bool FAResult
        {
            get { return _FAResult; }
            set
            {
                ReaderLog.Info($"Change FAResult:{value}");
                _FAResult = value;
            }
        }

        /// <summary>顔認証で使用する資格情報の識別子</summary>
        private string _identifier = "";
        /// <summary>
        /// Starts as an empty string and Clear restores the empty string, so a new or cleared
        /// instance returns null here only if a caller has assigned null.
        /// </summary>
        public string identifier
        {
            get { return _identifier; }
            set
            {
                ReaderLog.Info($"Change identifier:{value}");
                _identifier = value;
            }
        }

        #region 同意確認結果
        /// <summary>特定健診情報の同意確認結果</summary>
        private bool _healthConsFlg;
        /// <summary>
        /// This and the other properties ending in ConsFlg, including the inherited ones further
        /// down, start false; Clear resets all of them and ClearOcrInfo resets none.
        /// </summary>
        public bool healthConsFlg
        {
            get { return _healthConsFlg; }
            set
            {
                ReaderLog.Info($"Change healthConsFlg:{value}");
                _healthConsFlg = value;
            }
        }

        /// <summary>薬剤情報の同意確認結果</summary>
        private bool _pharmConsFlg;
        public bool pharmConsFlg
        {
            get { return _pharmConsFlg; }
            set
            {
                ReaderLog.Info($"Change pharmConsFlg:{value}");
                _pharmConsFlg = value;
            }
        }

        /// <summary>手術情報の同意確認結果</summary>
        private bool _operationInfoConsFlg;
        public bool operationInfoConsFlg
        {
            get { return _operationInfoConsFlg; }
            set
            {
                ReaderLog.Info($"Change operationInfoConsFlg:{value}");
                _operationInfoConsFlg = value;
            }
        }

        /// <summary>診療情報の同意確認結果</summary>
        private bool _diagnosisConsFlg;
        public bool diagnosisConsFlg
        {
            get { return _diagnosisConsFlg; }
            set
            {
                ReaderLog.Info($"Change diagnosisConsFlg:{value}");
                _diagnosisConsFlg = value;
            }
        }

        /// <summary>限度額情報の同意確認結果</summary>
        private bool _limitConsFlg;
        public bool limitConsFlg
        {
            get { return _limitConsFlg; }
            set
            {
                ReaderLog.Info($"Change limitConsFlg:{value}");
                _limitConsFlg = value;
            }
        }

        /// <summary>特定疾病療養受療証情報の同意確認結果</summary>
        private bool _diseasesConsFlg;
        public bool diseasesConsFlg
        {
            get { return _diseasesConsFlg; }
            set
            {
                ReaderLog.Info($"Change diseasesConsFlg:{value}");
                _diseasesConsFlg = value;
            }
        }

        /// <summary>本人確認結果フラグ</summary>
        private bool _bioAuthResultFlg;
        /// <summary>
        /// Clear resets it separately, followed by its own log message.
        /// </summary>
        public bool bioAuthResultFlg
        {
            get { return _bioAuthResultFlg; }
            set
            {
                ReaderLog.Info($"Change bioAuthResultFlg:{value}");
                _bioAuthResultFlg = value;
            }
        }

        /// <summary>薬剤情報の表示確認の結果</summary>
        private bool _pharmDispFlg;
        /// <summary>
        /// The DispFlg properties are stored independently of the matching ConsFlg properties;
        /// nothing in this class keeps a display flag in step with its consent flag.
        /// </summary>
        public bool pharmDispFlg
        {
            get { return _pharmDispFlg; }
            set
            {
                ReaderLog.Info($"Change pharmDispFlg:{value}");
                _pharmDispFlg = value;
            }
        }

        /// <summary>診療情報の表示確認の結果</summary>
        private bool _healthDispFlg;
        public bool healthDispFlg
        {
            get { return _healthDispFlg; }
            set
            {
                ReaderLog.Info($"Change healthDispFlg:{value}");
                _healthDispFlg = value;
            }
        }

        /// <summary>特定健診情報の表示確認の結果</summary>
        private bool _diagnosisDispFlg;
        public bool diagnosisDispFlg
        {
            get { return _diagnosisDispFlg; }
            set
            {
                ReaderLog.Info($"Change diagnosisDispFlg:{value}");
                _diagnosisDispFlg = value;
            }
        }

        /// <summary>手術情報の表示確認の結果</summary>
        private bool _operationDispFlg;

        /// <summary>公費情報の利用確認の結果</summary>
        private bool _publicExpenseInfoConsFlg;
        /// <summary>
        /// Clear resets this and publicExpenseInfoDispFlg just before logging the grouped
        /// consent-reset message.
        /// </summary>
        public bool publicExpenseInfoConsFlg
        {
            get { return _publicExpenseInfoConsFlg; }
            set
            {
                ReaderLog.Info($"Change publicExpenseInfoConsFlg:{value}");
                _publicExpenseInfoConsFlg = value;
            }
        }

        /// <summary>公費情報の表示確認の結果</summary>
        private bool _publicExpenseInfoDispFlg;
        public bool publicExpenseInfoDispFlg
        {
            get { return _publicExpenseInfoDispFlg; }
            set
            {
                ReaderLog.Info($"Change publicExpenseInfoDispFlg:{value}");
                _publicExpenseInfoDispFlg = value;
            }
        }

        /// <summary>顔認証からの各情報取得結果（レスポンスで返却された情報）</summary>
            private int _featureValue;
        /// <summary>
        /// Neither Clear nor ClearOcrInfo assigns this property, so a value set in one transaction
        /// is still present after Clear.
        /// </summary>
        public int featureValue
        {
            get { return _featureValue; }
            set
            {
                ReaderLog.Info($"Change featureValue:{value}");
                _featureValue = value;
            }
        }

        /// <summary>本人同意確認結果（中止選択フラグ）</summary>

        private bool _selectSuspendFlg;
        /// <summary>
        /// Reset to false by Clear only.
        /// </summary>
        public bool selectSuspendFlg
        {
            get { return _selectSuspendFlg; }
            set
            {
                ReaderLog.Info($"Change selectSuspendFlg:{value}");
                _selectSuspendFlg = value;
            }
        }

        /// <summary>
        /// ビジュアルチェック情報照合要求（取得系）を送付したかどうかのフラグ
        /// true：送付済み
        /// false：未送付（初期値）
        /// </summary>
        private bool _sendGetOcrFlg;
        /// <summary>
        /// ClearOcrInfo does not reset this flag even though it clears the OCR counters and result;
        /// only Clear sets it back to false.
        /// </summary>
        public bool sendGetOcrFlg
        {
            get { return _sendGetOcrFlg; }
            set
            {
                ReaderLog.Info($"Change sendGetOcrFlg:{value}");
                _sendGetOcrFlg = value;
            }
        }
        /// <summary>
        /// 顔認証用顔画像取得要求を送付したかどうかのフラグ
        /// true：送付済み
        /// false：未送付（初期値）
        /// </summary>
        private bool _sendGetFaceImageFlg;
        /// <summary>
        /// This and sendGetFaceVerificationFlg start false and are reset together by Clear only.
        /// </summary>
        public bool sendGetFaceImageFlg
        {
            get { return _sendGetFaceImageFlg; }
            set
            {
                ReaderLog.Info($"Change sendGetFaceImageFlg:{value}");
                _sendGetFaceImageFlg = value;
            }
        }

        /// <summary>
        /// 顔照合要求を送付したかどうかのフラグ
        /// true：送付済み
        /// false：未送付（初期値）
        /// </summary>
        private bool _sendGetFaceVerificationFlg;
        public bool sendGetFaceVerificationFlg
        {
            get { return _sendGetFaceVerificationFlg; }
            set
            {
                ReaderLog.Info($"Change sendGetFaceVerificationFlg:{value}");
                _sendGetFaceVerificationFlg = value;
            }
        }

        /// <summary>
        /// モード情報
        /// </summary>
        private CommConst.DEF_PROCESS_MODE _operationMode = CommConst.DEF_PROCESS_MODE.MODE_NONE;
        /// <summary>
        /// The only setter that logs both the old and the new value, which works because
        /// _operationMode is read into the message before the assignment. It starts at MODE_NONE
        /// and is not reset by Clear or ClearOcrInfo, so the mode carries over between transactions
        /// on the same instance.
        /// </summary>
        public CommConst.DEF_PROCESS_MODE operationMode
        {
            get { return _operationMode; }
            set
            {
                ReaderLog.Info($"OperationMode : {_operationMode} -> {value}");
                _operationMode = value;
            }
        }

        /// <summary>本人確認NG理由</summary>
        private NgReasonList _ngReason;
        /// <summary>
        /// NONE is 0 in NgReasonList, so a new instance already holds NONE; Clear assigns NONE
        /// explicitly.
        /// </summary>
        public NgReasonList ngReason
        {
            get { return _ngReason; }
            set
            {
                ReaderLog.Info($"Change ngReason:{value}");
                _ngReason = value;
            }
        }

        /// <summary>処理結果状態</summary>
        private AuthResultList _authResult;
        public AuthResultList authResult
        {
            get { return _authResult; }
            set
            {
                ReaderLog.Info($"Change authResult:{value}");
                _authResult = value;
            }
        }

        /// <summary>FA認証の画像上限回数カウンタ</summary>
        private int _FAFrameCount;
        /// <summary>
        /// FAFrameCount, faceQualityNgCount, FARetryCount and onShikakuBRetryCount are plain ints
        /// with no upper limit or overflow check in their setters, and Clear resets all four to 0.
        /// </summary>
        public int FAFrameCount
        {
            get { return _FAFrameCount; }
            set
            {
                ReaderLog.Info($"Change FAFrameCount:{value}");
                _FAFrameCount = value;
            }
        }

        /// <summary>FA認証におけるFace Qualityの判定結果がNGの場合にカウントをインクリメント</summary>
        private int _faceQualityNgCount;
        public int faceQualityNgCount
        {
            get { return _faceQualityNgCount; }
            set
            {
                ReaderLog.Info($"Change faceQualityNgCount:{value}");
                _faceQualityNgCount = value;
            }
        }

        /// <summary>FA認証の処理回数カウンタ</summary>
        private int _FARetryCount;
        public int FARetryCount
        {
            get { return _FARetryCount; }
            set
            {
                ReaderLog.Info($"Change FARetryCount:{value}");
                _FARetryCount = value;
            }
        }

        /// <summary>照合番号B（券面txtファイルから取得した800～899）認証回数</summary>
        private int _onShikakuBRetryCount;
        /// <summary>
        /// Not reset by ClearOcrInfo, so attempts counted before an OCR retry still count
        /// afterwards.
        /// </summary>
        public int onShikakuBRetryCount
        {
            get { return _onShikakuBRetryCount; }
            set
            {
                ReaderLog.Info($"Change onShikakuBRetryCount:{value}");
                _onShikakuBRetryCount = value;
            }
        }

        private string _mGetVerificationNumberB = "";
        /// <summary>
        /// No logging in this setter; it starts as an empty string and Clear resets it to an empty
        /// string. String here is the same type as string.
        /// </summary>
        public String mGetVerificationNumberB
        {
            get { return _mGetVerificationNumberB; }
            set
            {
                _mGetVerificationNumberB = value;
            }
        }

        /// <summary>
        /// 入力された暗証番号（券面txtファイルから取得した900～999）
        /// </summary>
        private string _inputPin = string.Empty;
        /// <summary>
        /// Stored without logging, unlike the counters around it; Clear resets it to string.Empty,
        /// the same value as the initializer.
        /// </summary>
        public string inputPin
        {
            get { return _inputPin; }
            set
            {
                _inputPin = value;
            }
        }

        /// <summary>ビジュアルチェック失敗回数</summary>
        private int _ocrNgCount;
        /// <summary>
        /// Both Clear and ClearOcrInfo reset ocrNgCount and ocrOkCount to 0.
        /// </summary>
        public int ocrNgCount
        {
            get { return _ocrNgCount; }
            set
            {
                ReaderLog.Info($"Change ocrNgCount:{value}");
                _ocrNgCount = value;
            }
        }

        /// <summary>
        /// ビジュアルチェック成功回数
        /// </summary>
        private int _ocrOkCount;
        public int ocrOkCount
        {
            get { return _ocrOkCount; }
            set
            {
                ReaderLog.Info($"Change ocrOkCount:{value}");
                _ocrOkCount = value;
            }
        }

        /// <summary>
        /// OCR結果
        /// </summary>
        private string _ocrResult;
        public string ocrResult
        {
            get { return _ocrResult; }
            set
            {
                // The null branch exists because interpolating null yields an empty string:
                // without it, assigning null would log "Change ocrResult:" with nothing after the
                // colon instead of the word null.
                if (value != null)
                {
                    ReaderLog.Debug($"Change ocrResult:{value}");
                }
                else
                {
                    ReaderLog.Debug("Change ocrResult:null");
                }
                _ocrResult = value;
            }
        }

        /// <summary>PIN認証結果</summary>
        private int _pinAuthResult;
        public int pinAuthResult
        {
            get { return _pinAuthResult; }
            set
            {
                ReaderLog.Info($"Change pinAuthResult:{value}");
                _pinAuthResult = value;
            }
        }

        /// <summary>
        /// 処方箋一覧
        /// （照会結果電文の処方箋リストから構成している）
        /// </summary>
        private List<Prescription> _prescription;
        public List<Prescription> prescription
        {
            get { return _prescription; }
            set
            {
                // The else branch writes one log line per element, so an empty list logs nothing
                // and a three-element list logs three lines; a null element would throw on
                // prescr.id before _prescription is assigned, leaving the previous list in place.
                if (value == null)
                {
                    ReaderLog.Info("Change prescription:null");
                }
                else
                {
                    foreach (Prescription prescr in value)
                    {
                        ReaderLog.Info(
                              "Change prescription: id=" + prescr.id
                            + ", date=" + prescr.date
                            + ", medicalInstitutionName=" + prescr.medicalInstitutionName
                            + ", subject=" + prescr.subject
                            + ", " +
                            string.Format("expireKbn={0}, selected={1}",
                                prescr.expireKbn,
                                prescr.selected
                            )
                        );
                    }
                }
                // Stores the caller's list reference, so later changes made through that list show
                // here without passing through this setter or being logged.
                _prescription = value;
            }
        }

        /// <summary>OTC医薬品（リフィル）の有無</summary>
        private bool _refillSupportedDispFlg;
        public bool refillSupportedDispFlg
        {
            get { return _refillSupportedDispFlg; }
            set
            {
                ReaderLog.Info($"Change refillSupportedDispFlg:{value}");
                _refillSupportedDispFlg = value;
            }
        }

        /// <summary>
        /// 電子処方箋提出の有無
        /// User選択された特定の薬局への提出の有無
        /// 1:あり
        /// 0:なし
        /// </summary>
        private int _submissionSelection;
        /// <summary>
        /// Any int is stored; 0 is both the default and the value Clear restores.
        /// </summary>
        public int submissionSelection
        {
            get { return _submissionSelection; }
            set
            {
                ReaderLog.Info($"Change submissionSelection:{value}");
                _submissionSelection = value;
            }
        }

        /// <summary>
        /// 処方箋交付様式
        /// 0: 紙での交付（紙に印刷し交付）
        /// 1: 電子媒体による交付
        /// 2: 印刷出力
        /// </summary>
        private int _prescriptionIssuanceForm;
        /// <summary>
        /// The default and the value Clear restores is 0, the first form listed above; other ints
        /// are stored unchecked.
        /// </summary>
        public int prescriptionIssuanceForm
        {
            get { return _prescriptionIssuanceForm; }
            set
            {
                ReaderLog.Info($"Change prescriptionIssuanceForm:{value}");
                _prescriptionIssuanceForm = value;
            }

        }

        /// <summary>
        /// 重複確認正常終了フラグ
        /// </summary>
        private bool _duplicateFlag;
        /// <summary>
        /// The property name differs from its backing field, and the log message uses the field's
        /// name, so changes to this property appear in the log as duplicateFlag.
        /// </summary>
        public bool consentConfirmationFlg
        {
            get { return _duplicateFlag; }
            set
            {
                ReaderLog.Info($"Change duplicateFlag:{value}");
                _duplicateFlag = value;
            }
        }

        /// <summary>手術情報の表示確認の結果</summary>
        public bool operationDispFlg
        {
            // The backing field _operationDispFlg is declared earlier, among the other
            // display-confirmation fields.
            get { return _operationDispFlg; }
            set
            {
                ReaderLog.Info($"Change operationDispFlg:{value}");
                _operationDispFlg = value;
            }
        }

        /// <summary>処方箋情報の有無</summary>
        private bool _mSelectPrescriptionFormFlg;

        public bool mSelectPrescriptionFormFlg
        {
            get { return _mSelectPrescriptionFormFlg; }
            set
            {
                ReaderLog.Info($"Change mSelectPrescriptionFormFlg:{value}");
                _mSelectPrescriptionFormFlg = value;
            }
        }

        /// <summary>
        /// 照合番号B取得フラグ
        /// true：取得済み
        /// false：未取得（初期値）
        /// </summary>
        private bool _mSendVerificationNumberBFlg;
        /// <summary>
        /// Clear resets it; ClearOcrInfo does not, even though it empties onShikakuBList.
        /// </summary>
        public bool mSendVerificationNumberBFlg
        {
            get { return _mSendVerificationNumberBFlg; }
            set
            {
                ReaderLog.Info($"Change mSendVerificationNumberBFlg:{value}");
                _mSendVerificationNumberBFlg = value;
            }
        }

        /// <summary>
        /// 顔認証用の顔画像取得要求の処理結果
        /// </summary>
        private EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE _mGetFaceImageResultCode;
        /// <summary>
        /// Starts at the enum's zero value, which Clear assigns again through the literal 0.
        /// </summary>
        public EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE mGetFaceImageResultCode
        {
            get { return _mGetFaceImageResultCode; }
            set
            {
                ReaderLog.Info($"Change mGetFaceImageResultCode:{value}");
                _mGetFaceImageResultCode = value;
            }
        }

        #endregion

        #region 確認状態

        /// <summary>特定疾病療養受療証情報表示可能有無</summary>
        private bool _diseasesDispFlg;
        /// <summary>
        /// Starts false and is reset by Clear only.
        /// </summary>
        public bool diseasesDispFlg
        {
            get { return _diseasesDispFlg; }
            set
            {
                ReaderLog.Info($"Change diseasesDispFlg:{value}");
                _diseasesDispFlg = value;
            }
        }

        #endregion

        #region 24.11.18 診療情報提供書一覧対応

        /// <summary>包括的同意状態</summary>
        private bool _inclusiveConsentFlg;
        /// <summary>
        /// This flag and the inheritance and comprehensive-display flags below start false and are
        /// reset by Clear only.
        /// </summary>
        public bool inclusiveConsentFlg
        {
            get { return _inclusiveConsentFlg; }
            set
            {
                ReaderLog.Info($"Change inclusiveConsentFlg:{value}");
                _inclusiveConsentFlg = value;
            }

        }

        /// <summary>継承有無確認結果</summary>
        private bool _consentInheritanceFlg;

        public bool consentInheritanceFlg
        {
            get { return _consentInheritanceFlg; }
            set
            {
                ReaderLog.Info($"Change consentInheritanceFlg:{value}");
                _consentInheritanceFlg = value;

            }
        }

        /// <summary>継承情報有無</summary>
        private bool _inheritanceFlg;
        public bool inheritanceFlg
        {
            get { return _inheritanceFlg; }
            set
            {
                ReaderLog.Info($"Change inheritanceFlg:{value}");
                _inheritanceFlg = value;
            }
        }

        /// <summary>継承情報の表示確認の結果</summary>
        private bool _inheritanceDispFlg;
        public bool inheritanceDispFlg
        {
            get { return _inheritanceDispFlg; }
            set
            {
                ReaderLog.Info($"Change inheritanceDispFlg:{value}");
                _inheritanceDispFlg = value;
            }
        }

        /// <summary>包括的同意状態表示可能フラグ</summary>
        private bool _comprehensiveDispFlg;
        public bool comprehensiveDispFlg
        {
            get { return _comprehensiveDispFlg; }
            set
            {
                ReaderLog.Info($"Change comprehensiveDispFlg:{value}");
                _comprehensiveDispFlg = value;
            }
        }

        #endregion

        #region 診療情報提供書一覧の追加情報(一覧表示時の参照情報)

        /// <summary>診療情報提供書リスト情報</summary>
        private List<Referral> _referral;
        public List<Referral> referral
        {
            get { return _referral; }
            set
            {
                // Logs the same way as prescription: an explicit message for null, one line per
                // element, nothing for an empty list, and the caller's list reference is stored as
                // is.
                if (value == null)
                {
                    ReaderLog.Info("Change referral:null");
                }
                else
                {
                    foreach (Referral refer in value)
                    {
                        ReaderLog.Info(
                              "Change referral: id=" + refer.id
                            + ", date=" + refer.date
                            + ", medicalInstitutionName=" + refer.medicalInstitutionName
                            + ", subject=" + refer.subject
                            + ", " +
                            string.Format("selected={0}",
                                refer.selected
                            )
                        );
                    }
                }
                _referral = value;
            }
        }

        #endregion

        #region 相対参照

        /// <summary>手術情報の閲覧同意(相対参照)</summary>
        private bool _inheritedOperationInfoConsFlg;
        public bool inheritedOperationInfoConsFlg
        {
            get { return _inheritedOperationInfoConsFlg; }
            set
            {
                ReaderLog.Info($"Change inheritedOperationInfoConsFlg:{value}");
                _inheritedOperationInfoConsFlg = value;
            }
        }

        /// <summary>診療情報の閲覧同意(相対参照)</summary>
        private bool _inheritedDiagnosisInfoConsFlg;
        public bool inheritedDiagnosisInfoConsFlg
        {
            get { return _inheritedDiagnosisInfoConsFlg; }
            set
            {
                ReaderLog.Info($"Change inheritedDiagnosisInfoConsFlg:{value}");
                _inheritedDiagnosisInfoConsFlg = value;
            }
        }

        /// <summary>薬剤情報の閲覧確認結果(相対参照)</summary>
        private bool _inheritedPharmConsFlg;
        public bool inheritedPharmConsFlg
        {
            get { return _inheritedPharmConsFlg; }
            set
            {
                ReaderLog.Info($"Change inheritedPharmConsFlg:{value}");
                _inheritedPharmConsFlg = value;
            }
        }

        /// <summary>健診情報の閲覧確認結果(相対参照)</summary>
        private bool _inheritedHealthConsFlg;
        public bool inheritedHealthConsFlg
        {
            get { return _inheritedHealthConsFlg; }
            set
            {
                ReaderLog.Info($"Change inheritedHealthConsFlg:{value}");
                _inheritedHealthConsFlg = value;
            }
        }

        #endregion

        #region SP対応追加

        /// <summary>認証方式</summary>
        private AuthType _authenticationType;
        /// <summary>
        /// The backing field and the log message use the name authenticationType, so changes to
        /// authType appear in the log under that name.
        /// </summary>
        public AuthType authType
        {
            get { return _authenticationType; }
            set
            {
                ReaderLog.Info($"Change authenticationType:{value}");
                _authenticationType = value;
            }
        }
        /// <summary>認証方式 SP判定</summary>
        public bool isAuthtypeSP
        {
            get
            {
                // Any value other than icCard counts as SP: spPIN or spBio give true, and so would
                // an undefined value cast to AuthType. A new or cleared instance holds icCard (0),
                // so it reports false.
                return !(_authenticationType == AuthType.icCard);

            }
        }

        /// <summary>医療費助成情報の有無</summary>
        private List<MedicalExpenseSubsidy> _MedicalExpenseSubsidyListInfo;
        public List<MedicalExpenseSubsidy> MedicalExpenseSubsidyListInfo
        {
            get {
                return _MedicalExpenseSubsidyListInfo;
            }
            set {
                // Same handling as prescription, but each element is logged under the label
                // medicalExpenseInfoSubsidy with its subsidyID, name, abbreviation and selected
                // state.
                if (value == null)
                {
                    ReaderLog.Info($"Change medicalExpenseSubsidyListInfo:null");
                }
                else
                {
                    foreach (MedicalExpenseSubsidy medExp in value)
                    {
                        ReaderLog.Info(
                              "Change medicalExpenseInfoSubsidy: id=" + medExp.subsidyID
                            + ", name=" + medExp.medicalExpenseSubsidyName
                            + ", " +
                            string.Format("abbreviate={0}, selected={1}",
                                medExp.abbreviation,
                                medExp.selected
                            )
                        );
                    }
                }
                _MedicalExpenseSubsidyListInfo = value;
            }
        }

        /// <summary>
        /// SP認証試行回数
        /// </summary>
        private int _SPtrialChance = -2;
        /// <summary>
        /// Starts at -2 and Clear restores -2; the setter accepts any int, not only
        /// NO_TRIAL_CHANCE, FIRST_TRIAL_CHANCE or SECOND_TRIAL_CHANCE.
        /// </summary>
        public int SPtrialChance
        {
            get { return _SPtrialChance; }
            set
            {
                ReaderLog.Info($"Change SPTrialChance:{value}");
                _SPtrialChance = value;
            }
        }

        /// <summary>
        /// SP認証の取得系終了確認要求を送付するかどうかのフラグ
        /// true：送付する
        /// false：送付しない（初期値）
        /// </summary>
        private bool _needEndCheckSPFlg;
        /// <summary>
        /// This flag and processingEndCheckSPFlg start false and are reset by Clear only.
        /// </summary>
        public bool needEndCheckSPFlg
        {
            get { return _needEndCheckSPFlg; }
            set
            {
                ReaderLog.Info($"Change needEndCheckSPFlg:{value}");
                _needEndCheckSPFlg = value;
            }
        }

        /// <summary>
        /// SP認証の取得系が処理中かどうかのフラグ
        /// 終了確認要求の処理可能判断に使う為設定
        /// true：処理中
        /// false：処理終了した（初期値）
        /// </summary>
        private bool _processingEndCheckSPFlg;
        public bool processingEndCheckSPFlg
        {
            get { return _processingEndCheckSPFlg; }
            set
            {
                ReaderLog.Info($"Change processingEndCheckSPFlg:{value}");
                _processingEndCheckSPFlg = value;
            }
        }

        /// <summary>券面PIN照合要求フラグ</summary>
        private EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE _passcodeVerifiedFlg = EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS;
        /// <summary>
        /// Initialized to SUCCESS explicitly; the log message names it passcodeVerifiedFlg, after
        /// the backing field rather than the property.
        /// </summary>
        public EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE mPasscodeVerifiedResultCode
        {
            get { return _passcodeVerifiedFlg; }
            set
            {
                ReaderLog.Info($"Change passcodeVerifiedFlg:{value}");
                _passcodeVerifiedFlg = value;
            }
        }

        /// <summary>券面PIN照合要求処理中フラグ</summary>
        private bool _passcodeVerifyingFlag;
        /// <summary>
        /// The log label passcodeVerifyingFlg matches neither the property name nor the field name
        /// exactly.
        /// </summary>
        public bool mPasscodeVerifyingFlag
        {
            get { return _passcodeVerifyingFlag; }
            set
            {
                ReaderLog.Info($"Change passcodeVerifyingFlg:{value}");
                _passcodeVerifyingFlag = value;
            }
        }

        /// <summary>
        /// 理由リスト
        /// </summary>
        public enum NgReasonList
        {
            /// <summary>
            /// Values are set explicitly, so each reason keeps its number if members are reordered;
            /// NONE is 0, which is what ngReason holds on a new instance.
            /// </summary>
            NONE = 0,
            CARD_LOCATION = 1,
            CARD_CANT_READ = 2,
            FACE_FEATUREVALUE = 3,
            OCR = 4,
            ONSHIKAKUB = 5,
            CARD_ERROR = 6,
            CARD_READING_ERROR = 7,
            CARD_CANT_READING_ERROR = 8,
            ONSHIKAKUB_NG = 9     //照合番号B回数超過（照合番号B800番台を空を送り足掛け3回試行したが失敗）
        }

        /// <summary>
        /// 認証結果リスト
        /// </summary>
        public enum AuthResultList
        {
            /// <summary>
            /// Numbered from 0 to 24 with no gaps; NONE is 0 and is both the default and the value
            /// Clear assigns to authResult.
            /// </summary>
            NONE = 0,
            SUCCESS = 1,
            SUCCESS_3MONTHS = 2,
            REVOCATION = 3,
            EXPIRED = 4,
            NOEXISTUSERINFO = 5, /* 照合対象の資格情報が存在しない */
            NOEXISTUSERINFO_VISUALLY = 6, /* 照合対象の資格情報が存在しない 目視確認可能 */
            FAILURE = 7,
            CARD_ERROR = 8,
            CARD_READING_ERROR = 9,
            CARD_CANNOT_USE_ERROR = 10,
            MODE_ERROR = 11,
            INVALID_CREDENTIALS = 12,
            PRESCRIPTION_LIST_ERROR = 13,
            PUBLIC_EXPENSE_INFO_FAILURE = 14, /* 公費情報の設定なし*/

            /* 診療情報提供書一覧情報の設定なし */
            REFERRAL_INFO_FAILURE = 15,
            CONNECT_ERROR = 16,
            CANCEL = 17, /* キャンセルボタン押下 */
            CERTIFICATE_INVALIDATION_CREDENTIALS_VALID = 18,
            LINK_NOT_EXIST = 19,
            READERWRITER_NOT_EXIST = 20,
            SP_FAIL_AUTH_ERROR = 21,    //SP認証失敗（認証端末リーダライタ）
            SP_FAIL_EXCEPT_SMARTPHONE = 22,    //SP認証失敗（スマートフォンを除く）
            SP_VERSION_DIFFERENT = 23,  //SP認証失敗（不正なスマートフォンアプリ系統）
            SP_REVOCATION = 24,    //SP認証キャンセル

        }

        public enum SelectedAuthMethod
        {
            /// <summary>
            /// Only None has an explicit value; FaceAuth, PinAuth and Visually get 1, 2 and 3 in
            /// declaration order, so inserting a member before them renumbers them.
            /// </summary>
            None = 0,
            FaceAuth,
            PinAuth,
            Visually
        }

        /// <summary>
        /// 認証方式
        /// </summary>
        public enum AuthType
        {
            /// <summary>
            /// icCard is 0, so an authType that was never assigned is icCard and isAuthtypeSP
            /// starts false.
            /// </summary>
            icCard = 0,
            spPIN = 1,
            spBio = 2
        }
        #endregion

        /// <summary>
        /// クリア処理
        /// </summary>
        public void Clear()
        {
            // Clear resets through the public setters rather than the fields, so every reset
            // writes its own log line, with Japanese summary messages between groups.
            // operationMode and featureValue are not assigned here and keep their values.
            authMethod = SelectedAuthMethod.None;
            trialChance = -2;
            ReaderLog.Info("カードPIN残試行回数初期化");
            // Clears the existing list in place instead of replacing it, so any other reference to
            // onShikakuBList sees it empty as well.
            onShikakuBList.Clear();
            ReaderLog.Info("認証に使用した照合番号B初期化");
            readiness4FAFlag = false;
            faResultResFlag = false;
            PINAuthResultResFlag = false;
            userName = "";
            ReaderLog.Info("氏名初期化");
            existSpecifiedDeseases = 0;
            ReaderLog.Info("特定疾病療養受療証有無初期化");
            FAResult = false;
            identifier = "";
            ReaderLog.Info("資格情報の識別子初期化");
            operationInfoConsFlg = false;
            diagnosisConsFlg = false;
            healthConsFlg = false;
            pharmConsFlg = false;
            limitConsFlg = false;
            diseasesConsFlg = false;
            publicExpenseInfoDispFlg = false;
            publicExpenseInfoConsFlg = false;

            ReaderLog.Info("同意情報(手術情報の閲覧同意、診療情報の閲覧同意、特定検診情報の閲覧同意、薬剤情報の閲覧同意、限度額情報の閲覧同意、特定疾病療養受療証情報の閲覧同意、医療費助成情報の利用確認)初期化");
            bioAuthResultFlg = false;
            ReaderLog.Info("本人確認結果フラグ初期化");

            ngReason = NgReasonList.NONE;
            authResult = AuthResultList.NONE;
            FAFrameCount = 0;
            faceQualityNgCount = 0;
            FARetryCount = 0;
            // Resets the count of verification-number attempts that ClearOcrInfo leaves in place.
            onShikakuBRetryCount = 0;
            inputPin = string.Empty;
            ReaderLog.Info("暗証番号初期化");
            ocrNgCount = 0;
            ocrOkCount = 0;
            // Takes the setter's null branch and logs the word null.
            ocrResult = null;
            pinAuthResult = 0;
            selectSuspendFlg = false;
            sendGetOcrFlg = false;
            sendGetFaceImageFlg = false;
            sendGetFaceVerificationFlg = false;
            pharmDispFlg = false;
            healthDispFlg = false;
            diagnosisDispFlg = false;
            operationDispFlg = false;
            // Takes the setter's null branch, so one null message is logged instead of per-element
            // lines.
            prescription = null;
            ReaderLog.Info("処方箋情報初期化");
            prescriptionIssuanceForm = 0;
            submissionSelection = 0;
            mSelectPrescriptionFormFlg = false;
            refillSupportedDispFlg = false;
            mSendVerificationNumberBFlg = false;
            mGetVerificationNumberB = "";
            // The literal 0 converts to the enum member whose value is 0, which is also what a new
            // instance holds, as for mPasscodeVerifiedResultCode, which is reset to SUCCESS
            // below.
            mGetFaceImageResultCode = 0;
            diseasesDispFlg = false;
            inclusiveConsentFlg = false;
            consentInheritanceFlg = false;
            inheritanceFlg = false;
            referral = null;
            ReaderLog.Info("診療情報提供書一覧情報初期化");
            inheritanceDispFlg = false;
            comprehensiveDispFlg = false;
            consentConfirmationFlg = false;
            inheritedOperationInfoConsFlg = false;
            inheritedDiagnosisInfoConsFlg = false;
            inheritedPharmConsFlg = false;
            inheritedHealthConsFlg = false;

            #region SP対応追加
            // Makes isAuthtypeSP false again.
            authType = AuthType.icCard;
            MedicalExpenseSubsidyListInfo = null;
            // Back to -2, outside the three named SP trial-chance constants, as on a new instance.
            SPtrialChance = -2;
            needEndCheckSPFlg = false;
            processingEndCheckSPFlg = false;
            // Restores the initializer SUCCESS, which keeps a cleared instance equal to a new
            // one.
            mPasscodeVerifiedResultCode = CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS;
            mPasscodeVerifyingFlag = false;
            #endregion

            ReaderLog.Info("Personal Information Cleared");
        }

        /// <summary>
        /// OCR再試行時のクリア処理
        /// </summary>
        public void ClearOcrInfo()
        {
            // ClearOcrInfo resets only the selected method, the list of numbers used so far, and
            // the OCR counters and result. Trial counts, retry counters, send flags and consent
            // results stay as they were.
            authMethod = SelectedAuthMethod.None;
            // Cleared in place, as in Clear, so other references to the list see it empty too.
            onShikakuBList.Clear();
            ReaderLog.Info("認証に使用した照合番号B初期化");

            ocrNgCount = 0;
            ocrOkCount = 0;
            ocrResult = null;
            ReaderLog.Info("Ocr Information Clear");
        }

        public void logTransactionData()
        {

        }
    }
}
