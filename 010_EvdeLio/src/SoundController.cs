/*
 * Loads a fixed set of guidance and staff-call audio clips once and plays them, several at a time,
 * through one WASAPI output whose only source is an NAudio MixingSampleProvider. The private
 * constructor behind Instance runs a fixed order: read the playback device id from
 * AudioRoutingManager, register a SoundInfo (path, volume, type) per key in GuidanceInit, cache
 * every file in ReadSoundFiles (whose first Open also builds the mixer and output), then start a
 * 200 ms timer. Each play wraps the cached clip in a volume stage and a fade stage, adds that
 * chain to the mixer and records it under an id of the form "key#N" in three dictionaries guarded
 * by m_playbackLock. Stop, StopAll and single-play mode start fade-outs, the timer's status sweep
 * removes instances whose clips have finished, reopenAll rebuilds the output on the current
 * device, and Dispose releases everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using NAudio.CoreAudioApi;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;

namespace EvdeLio
{
    /// <summary>
    /// 音声再生制御クラス (NAudio.Wasapi 実装 - ミキサー方式・マルチプレイ対応)
    /// </summary>
    /// <remarks>
    /// NAudio.Wasapi + ミキサー方式による多重再生をサポートします。
    /// MixingSampleProvider により複数の音声を1つのストリームに合成し、
    /// 1つの WasapiOut インスタンスで排他モード再生を実現します。
    /// </remarks>
    public class SoundController : IDisposable
    {
        // 定数定義
        /// <summary>status(mode)コマンド時：読み込まれていない</summary>
        public const int SOUND_CODE_NOT_READY = 4;
        /// <summary>status(mode)コマンド時：一時停止中</summary>
        public const int SOUND_CODE_PAUSED = 2;
        /// <summary>status(mode)コマンド時：再生中</summary>
        public const int SOUND_CODE_PLAYING = 3;
        /// <summary>status(mode)コマンド時：停止中</summary>
        public const int SOUND_CODE_STOPPED = 1;
        /// <summary>status(mode)コマンド時：不明</summary>
        public const int SOUND_CODE_NONE = 5;
        /// <summary>音声種別：音声案内</summary>
        public const string SOUND_TYPE_GUIDANCE = "Guidance";
        /// <summary>音声種別：職員呼び出し</summary>
        public const string SOUND_TYPE_CALLSTAFF = "CallStaff";

        /// <summary>破棄フラグ</summary>
        private bool m_disposedValue;

        /// <summary>選択された音声再生デバイス ID（AudioRoutingManager から取得）</summary>
        private string m_targetDeviceId;

        // NAudio.Wasapi 関連メンバ（ミキサー方式）
        /// <summary>NAudio WasapiOut プレイヤー（ミキサーからの合成音声を再生）- ミキサー方式で多重再生</summary>
        private WasapiOut m_audioPlayer;
        /// <summary>音声ミキサー（複数の WaveProvider を合成）</summary>
        private MixingSampleProvider m_mixer;
        /// <summary>インスタンスカウンター</summary>
        private int m_instanceCounter;

        // ステータスチェックタイマー関連メンバ
        /// <summary>定期的にサウンド状態をチェックするタイマー</summary>
        private System.Threading.Timer m_statusCheckTimer;
        /// <summary>ステータスチェック間隔（ミリ秒）</summary>
        private const int STATUS_CHECK_INTERVAL_MS = 200;
        /// <summary>サウンド再生完了待機の最大時間（ミリ秒）</summary>
        private const int PLAYBACK_WAIT_TIMEOUT_MS = 30000;
        /// <summary>非フェードアウト化の閾値時間（ミリ秒）</summary>
        private const int NON_FADEOUT_REMAINING_TIME_MS = 500;

        /// <summary>サウンド情報辞書（キー=サウンドキー, 値=サウンド情報）</summary>
        private readonly Dictionary<string, SoundInfo> m_soundInfoDic = new Dictionary<string, SoundInfo>();
        /// <summary>サウンド情報辞書の公開プロパティ</summary>
        public IReadOnlyDictionary<string, SoundInfo> SoundInfoDic { get { return m_soundInfoDic; } }

        // ========================================
        // 音声ガイド対象をラベル化
        // ========================================
        /// <summary>サウンドチェック辞書</summary>
        private readonly Dictionary<string, bool> m_soundCheckDic = new Dictionary<string, bool>();
        // 1.パネルタッチ
        /// <summary>タッチパネル音声ラベル</summary>
        public const string DEF_SOUND_KEY_PANEL_TOUCH = "touch";
        // 2.スタンバイ(マイナンバー時)
        /// <summary>スタンバイ音声ラベル</summary>
        public const string DEF_SOUND_KEY_STANDBY_GUIDANCE = "standby";
        /// <summary>スタンバイ（テンキー利用）音声ラベル</summary>
        public const string DEF_SOUND_KEY_STANDBY_TENKEY_GUIDANCE = "standby_TenKey";
        /// <summary>スタンバイ音声ラベル</summary>
        public const string DEF_SOUND_KEY_STANDBY_CARD_GUIDANCE = "standby_card";
        /// <summary>スタンバイ音声ラベル</summary>
        public const string DEF_SOUND_KEY_STANDBY_CARD_TENKEY_GUIDANCE = "standby_card_TenKey";
        /// <summary>スタンバイ音声ラベル</summary>
        public const string DEF_SOUND_KEY_STANDBY_RETURN_GUIDANCE = "standby_return";
        /// <summary>マイナンバー選択後画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_SCREENAFTERSELECTMYNUMBER_GUIDANCE = "screennafterelectMynumber";
        /// <summary>読み取り失敗画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_READINGCARDERROR1_GUIDANCE = "readingcardError1";
        /// <summary>読み取り失敗画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_READINGCARDERROR2_GUIDANCE = "readingcardError2";
        /// <summary>読み取り失敗画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_READINGCARDERROR3_GUIDANCE = "readingcardError3";
        //3.顔認証画面
        /// <summary>顔認証音声デフォルトラベル</summary>
        public const string DEF_SOUND_KEY_SELECTAUTH_GUIDANCE = "selectAuth";
        /// <summary>顔認証音声デフォルトラベル</summary>
        public const string DEF_SOUND_KEY_FACEPREVIEW_GUIDANCE = "facePreview";
        /// <summary>顔認証音声デフォルトラベル</summary>
        public const string DEF_SOUND_KEY_PININPUT1_GUIDANCE = "pinInput1";
        /// <summary>顔認証音声デフォルトラベル</summary>
        public const string DEF_SOUND_KEY_PININPUT2_GUIDANCE = "pinInput2";
        /// <summary>顔認証音声デフォルトラベル</summary>
        public const string DEF_SOUND_KEY_PINFINALINPUT_GUIDANCE = "pinfinalInput";
        /// <summary>顔認証音声デフォルトラベル</summary>
        public const string DEF_SOUND_KEY_FACEAUTHNG1_GUIDANCE = "faceauthNg1";
        /// <summary>顔認証音声デフォルトラベル</summary>
        public const string DEF_SOUND_KEY_FACEAUTHNG2_GUIDANCE = "faceauthNg2";
        /// <summary>顔認証音声デフォルトラベル</summary>
        public const string DEF_SOUND_KEY_FACEAUTHNG3_GUIDANCE = "faceauthNg3";
        /// <summary>顔認証音声デフォルトラベル</summary>
        public const string DEF_SOUND_KEY_FACEAUTHNG4_GUIDANCE = "faceauthNg4";
        /// <summary>顔認証音声デフォルトラベル</summary>
        public const string DEF_SOUND_KEY_FACEAUTHNG5_GUIDANCE = "faceauthNg5";
        /// <summary>顔認証音声デフォルトラベル</summary>
        public const string DEF_SOUND_KEY_FACEAUTHNGRETRY_GUIDANCE = "faceauthngRetry";
        /// <summary>顔認証音声デフォルトラベル</summary>
        public const string DEF_SOUND_KEY_STAFFVISUALGUIDE_GUIDANCE = "staffvisualGuide";
        //4.失効期限関連
        /// <summary>パスワードロック音声ラベル</summary>
        public const string DEF_SOUND_KEY_PINLOCKED_GUIDANCE = "pinLocked";
        /// <summary>失効エラー音声ラベル</summary>
        public const string DEF_SOUND_KEY_EXPIRED1_GUIDANCE = "expired1";
        /// <summary>失効エラー音声ラベル</summary>
        public const string DEF_SOUND_KEY_EXPIRED2_GUIDANCE = "expired2";
        /// <summary>失効エラー音声ラベル</summary>
        public const string DEF_SOUND_KEY_EXPIRATIONOFTERMSP_GUIDANCE = "expirationOftermSP";
        //5.ocr失敗
        /// <summary>OCR失敗音声ラベル</summary>
        public const string DEF_SOUND_KEY_OCRERROR_GUIDANCE = "ocrError";
        //6.確認関連
        /// <summary>薬剤同意確認音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONSENTPHARM_GUIDANCE = "consentPharm";
        /// <summary>薬剤同意確認／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONSENTPHARMSP_GUIDANCE = "consentPharmSP";
        /// <summary>健診同意確認音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONSENTHEALTH_GUIDANCE = "consentHealth";
        /// <summary>健診同意確認／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONSENTHEALTHSP_GUIDANCE = "consentHealthSP";
        /// <summary>更新通知音声ラベル</summary>
        public const string DEF_SOUND_KEY_UPDATE_GUIDANCE = "update";
        /// <summary>更新通知音声/SPラベル</summary>
        public const string DEF_SOUND_KEY_UPDATESP_GUIDANCE = "updateSP";
        /// <summary>有効期限切れ(資格情報のみ実施)音声ラベル</summary>
        public const string DEF_SOUND_KEY_CERTIFICATEINVALIDATIONCREDENIALSVALID_GUIDANCE = "certificateinvalidationCredenialsvalid";
        /// <summary>診療情報の提供に関する同意画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONSENTDIAGNOSIS_GUIDANCE = "consentDiagnosis";
        /// <summary>診療情報の提供に関する同意画面/SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONSENTDIAGNOSISSP_GUIDANCE = "consentDiagnosisSP";
        /// <summary>手術情報の提供に関する同意画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONSENTOPERATION_GUIDANCE = "consentOperation";
        /// <summary>手術情報の提供に関する同意画面/SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONSENTOPERATIONSP_GUIDANCE = "consentOperationSP";
        /// <summary>医療助成情報の提供同意確認音声ラベル</summary>
        public const string DEF_SOUND_KEY_SELECTPUBLICEXPENSEINFO_GUIDANCE = "selectpublicexpensInfo";
        /// <summary>医療助成情報の提供同意確認／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_SELECTPUBLICEXPENSEINFOSP_GUIDANCE = "selectpublicexpenseInfoSP";
        /// <summary>医療助成受給者証一覧提示(一件)音声ラベル</summary>
        public const string DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONLIST1_GUIDANCE = "publicexpenseinformationList1";
        /// <summary>医療助成受給者証一覧提示(一件)／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONLIST1SP_GUIDANCE = "publicexpenseinformationList1SP";
        /// <summary>医療助成受給者証一覧提示(複数件)音声ラベル</summary>
        public const string DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONLIST2_GUIDANCE = "publicexpenseinformationList2";
        /// <summary>医療助成受給者証一覧提示(複数件)／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONLIST2SP_GUIDANCE = "publicexpenseinformationList2SP";
        /// <summary>医療助成情報提供確認音声ラベル</summary>
        public const string DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONCONFIRMATION_GUIDANCE = "publicexpenseinformationConfirmation";
        /// <summary>医療助成情報提供確認／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONCONFIRMATIONSP_GUIDANCE = "publicexpenseinformationConfirmationSP";
        /// <summary>医療助成情報受領選択１音声ラベル</summary>
        public const string DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT1_GUIDANCE = "publicexpenseinformationSelect1";
        /// <summary>医療助成情報受領選択１／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT1SP_GUIDANCE = "publicexpenseinformationSelect1SP";
        /// <summary>医療助成情報受領選択２音声ラベル</summary>
        public const string DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT2_GUIDANCE = "publicexpenseinformationSelect2";
        /// <summary>医療助成情報受領選択２／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT2SP_GUIDANCE = "publicexpenseinformationSelect2SP";
        /// <summary>医療助成情報受領選択３音声ラベル</summary>
        public const string DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT3_GUIDANCE = "publicexpenseinformationSelect3";
        /// <summary>医療助成情報受領選択３／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT3SP_GUIDANCE = "publicexpenseinformationSelect3SP";
        /// <summary>医療助成情報受領選択４音声ラベル</summary>
        public const string DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT4_GUIDANCE = "publicexpenseinformationSelect4";
        /// <summary>医療助成情報受領選択４／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT4SP_GUIDANCE = "publicexpenseinformationSelect4SP";
        /// <summary>処方箋発行方法選択音声ラベル</summary>
        public const string DEF_SOUND_KEY_SELECTISSUANCEFORM_GUIDANCE = "selectissuanceForm";
        /// <summary>処方箋発行方法選択／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_SELECTISSUANCEFORMSP_GUIDANCE = "selectissuanceFormSP";
        /// <summary>処方箋種類選択音声ラベル</summary>
        public const string DEF_SOUND_KEY_SELECTKINDOFPRESCRIPTION_GUIDANCE = "selectkindofPrescription";
        /// <summary>処方箋種類選択／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_SELECTKINDOFPRESCRIPTIONSP_GUIDANCE = "selectkindofPrescriptionSP";
        /// <summary>提出電子処方箋選択音声ラベル</summary>
        public const string DEF_SOUND_KEY_SUBMISSIONSELECTION_GUIDANCE = "submissionSelection";
        /// <summary>提出電子処方箋選択／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_SUBMISSIONSELECTIONSP_GUIDANCE = "submissionSelectionSP";
        /// <summary>処方箋選択音声ラベル</summary>
        public const string DEF_SOUND_KEY_SELECTPRESCRIPTION_GUIDANCE = "selectPrescription";
        /// <summary>処方箋選択／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_SELECTPRESCRIPTIONSP_GUIDANCE = "selectPrescriptionSP";
        /// <summary>電子処方箋個別選択音声(１処方箋用)ラベル</summary>
        public const string DEF_SOUND_KEY_INDIVIDUALSELECTIONPRESCRIPTION1_GUIDANCE = "individualselectionPrescription1";
        /// <summary>電子処方箋個別選択(１処方箋用)／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_INDIVIDUALSELECTIONPRESCRIPTION1SP_GUIDANCE = "individualselectionPrescription1SP";
        /// <summary>電子処方箋個別選択音声(複数処方箋用)ラベル</summary>
        public const string DEF_SOUND_KEY_INDIVIDUALSELECTIONPRESCRIPTION2_GUIDANCE = "individualselectionPrescription2";
        /// <summary>電子処方箋個別選択(複数処方箋用)／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_INDIVIDUALSELECTIONPRESCRIPTION2SP_GUIDANCE = "individualselectionPrescription2SP";
        /// <summary>処方箋有効期限切れ音声ラベル</summary>
        public const string DEF_SOUND_KEY_PRESCRIPTIONEXPIRED_GUIDANCE = "prescriptionExpired";
        /// <summary>処方箋有効期限切れ／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_PRESCRIPTIONEXPIREDSP_GUIDANCE = "prescriptionExpiredSP";
        /// <summary>リフィル処方箋未対応音声ラベル</summary>
        public const string DEF_SOUND_KEY_REFILLNOSUPPORTED_GUIDANCE = "refillnoSupported";
        /// <summary>リフィル処方箋未対応／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_REFILLNOSUPPORTEDSP_GUIDANCE = "refillnoSupportedSP";
        /// <summary>包括同意確認音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONSENTINCLUSIVE_GUIDANCE = "consentInclusive";
        /// <summary>包括同意確認／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONSENTINCLUSIVESP_GUIDANCE = "consentInclusiveSP";
        /// <summary>同意情報継承確認音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONSENTINHERITANCE_GUIDANCE = "consentInheritance";
        /// <summary>同意情報継承確認／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONSENTINHERITANCESP_GUIDANCE = "consentInheritanceSP";
        /// <summary>診療情報提供書選択１音声ラベル</summary>
        public const string DEF_SOUND_KEY_SELECTIONREFERRAL1_GUIDANCE = "selectionReferral1";
        /// <summary>診療情報提供書選択１／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_SELECTIONREFERRAL1SP_GUIDANCE = "selectionReferral1SP";
        /// <summary>診療情報提供書選択２音声ラベル</summary>
        public const string DEF_SOUND_KEY_SELECTIONREFERRAL2_GUIDANCE = "selectionReferral2";
        /// <summary>診療情報提供書選択２／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_SELECTIONREFERRAL2SP_GUIDANCE = "selectionReferral2SP";
        /// <summary>診療情報提供書選択３音声ラベル</summary>
        public const string DEF_SOUND_KEY_SELECTIONREFERRAL3_GUIDANCE = "selectionReferral3";
        /// <summary>診療情報提供書選択３／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_SELECTIONREFERRAL3SP_GUIDANCE = "selectionReferral3SP";
        /// <summary>診療情報提供書選択４音声ラベル</summary>
        public const string DEF_SOUND_KEY_SELECTIONREFERRAL4_GUIDANCE = "selectionReferral4";
        /// <summary>診療情報提供書選択４／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_SELECTIONREFERRAL4SP_GUIDANCE = "selectionReferral4SP";
        /// <summary>同意状況画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONSENTINFORMATIONCONfIRMATION_GUIDANCE = "consentinformationConfirmation";
        /// <summary>同意状況画面／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONSENTINFORMATIONCONfIRMATIONSP_GUIDANCE = "consentinformationConfirmationSP";
        /// <summary>手術・傷病名・感染症の同意画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONSENTOPERATIONINFORMATIONS_GUIDANCE = "consentoperationInfomations";
        /// <summary>手術・傷病名・感染症／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONSENTOPERATIONINFORMATIONSSP_GUIDANCE = "consentoperationInfomationsSP";
        /// <summary>診療・アレルギー・薬剤禁忌・検査情報の同意画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONSENTDIAGNOSISINFORMATIONS_GUIDANCE = "consentdiagnosisInformations";
        /// <summary>診療・アレルギー・薬剤禁忌・検査情報／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONSENTDIAGNOSISINFORMATIONSSP_GUIDANCE = "consentdiagnosisInformationsSP";
        /// <summary>確認完了画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONFIRMCOMPLETE_GUIDANCE = "confirmComplete";
        /// <summary>確認完了画面／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONFIRMCOMPLETESP_GUIDANCE = "confirmCompleteSP";
        /// <summary>資格無効画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_INVALIDQUALIFIED_GUIDANCE = "invalidQualified";
        /// <summary>資格無効画面／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_INVALIDQUALIFIEDSP_GUIDANCE = "invalidQualifiedSP";
        /// <summary>確認失敗画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONFIRMERROR_GUIDANCE = "confirmError";
        /// <summary>初回登録画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_FIRSTREGISTRATION_GUIDANCE = "firstRegistration";
        /// <summary>保険証未登録画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_HEALTHINSURANCECARDUNREGISTEREDSP_GUIDANCE = "healthinsurancecardUnregisteredSP";
        /// <summary>確認完了（電子処方箋対応）画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONFIRMCOMPLETEPRESCRIPTIONSELECTED_GUIDANCE = "confirmcompleteprescriptionSelected";
        /// <summary>確認完了（電子処方箋対応）画面／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONFIRMATIONCOMPLETEPRESCRIPTIONSELECTEDSP_GUIDANCE = "confirmationcompleteprescriptionSelectedSP";
        /// <summary>確認完了（電子処方箋対応/0件）画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONFIRMCOMPLETEPRESCRIPTIONNOEXIST_GUIDANCE = "confirmcompleteprescriptionnoExist";
        /// <summary>確認完了（電子処方箋対応/0件）SP画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONFIRMATIONCOMPLETENOPRESCRIPTIONSP_GUIDANCE = "confirmationcompletenoPrescriptionSP";
        /// <summary>提供情報選択画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_SELECTPROVISION_GUIDANCE = "selectProvision";
        /// <summary>提供情報選択画面／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_SELECTPROVISIONSP_GUIDANCE = "selectProvisionSP";
        /// <summary>本人確認中止画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_CANCELLATION_GUIDANCE = "cancellation";
        /// <summary>カード取り忘れ画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_FORGET_GUIDANCE = "forget";
        /// <summary>保険証登録画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_HEALTHINSURANCECARDREGISTRATION_GUIDANCE = "healthinsurancecardRegistration";
        /// <summary>利用登録完了画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_REGISTEND_GUIDANCE = "registEnd";
        /// <summary>マイナポータル接続確認画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_MNPMAINTENANCE_GUIDANCE = "mnpMaintenance";
        /// <summary>保険証登録完了画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_HEALTHINSURANCECARDREGISTCOMPLETE_GUIDANCE = "healthinsurancecardregistComplete";
        /// <summary>保険証登録失敗画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_HEALTHINSURANCECARDREGISTERROR_GUIDANCE = "haelthinsurancecardregistError";
        /// <summary>保険証登録受付画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_HEALTHINSURANCECARDREGISTACCEPT_GUIDANCE = "healthinsurancecardregistAccept";
        /// <summary>保険者問い合わせ画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_INSURERINQUIRY_GUIDANCE = "insurerinquiry";
        /// <summary>モード異常画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_MODEERROR_GUIDANCE = "modeError";
        /// <summary>通信エラー画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONNECTERROR_GUIDANCE = "connectError";
        /// <summary>通信エラー画面／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_CONNECTERRORSP_GUIDANCE = "connectErrorSP";
        /// <summary>医療費助成失敗画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_SELECTPUBLICEXPENSEINFOFAILURE_GUIDANCE = "selectpublicexpenseinfoFailure";
        /// <summary>医療費助成情報失敗画面／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_PUBLICEXPENSEINFORMATINFALURESP_GUIDANCE = "publicexpenseinfoFailureSP";
        /// <summary>診療情報失敗画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_REFERRALINFORMATIONFAILURE_GUIDANCE = "referralinformationFailure";
        /// <summary>診療情報失敗画面／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_REFERRALINFORMATIONFAILURESP_GUIDANCE = "referralinformationFailureSP";
        /// <summary>照合番号B不正画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_ONSHIKAKUBERROR_GUIDANCE = "onshikakubError";
        /// <summary>スマホ選択画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_PHONESELECTSP_GUIDANCE = "phoneSelectSP";
        /// <summary>カードリーダ未接続画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_READERNOTCONNECTERRORSP_GUIDANCE = "readernotconnectErrorSP";
        /// <summary>iPhoneかざし案内画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_IPHONEGUIDESP_GUIDANCE = "iphoneGuidSP";
        /// <summary>暗証番号入力画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_PASSWORDAUTHSP_GUIDANCE = "passwordAuthSP";
        /// <summary>Androidかざし案内画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_ANDROIDGUIDESP_GUIDANCE = "androidGuidSP";
        /// <summary>暗証番号誤り（残回数あり）画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_PASSWORDERRORSP_GUIDANCE = "passwordErrorSp";
        /// <summary>スマホ読み取り不良画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_READFAILURESP_GUIDANCE = "readerFailureSP";
        /// <summary>暗証番号誤り（残回数なし）画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_PASSWORDLOCKSP_GUIDANCE = "passwordlockSP";
        /// <summary>スマホ検知画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_PHONEDETECTSP_GUIDANCE = "phoneDetectSP";
        /// <summary>職員呼び出し画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_CALLSTAFF_GUIDANCE = "callStaff";
        /// <summary>職員呼び出し画面／SP音声ラベル</summary>
        public const string DEF_SOUND_KEY_CALLSTAFFSP_GUIDANCE = "callStaffSP";
        /// <summary>スマホタイムアウト画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_SP_TIMEOUT_GUIDANCE = "SPtimeout";
        /// <summary>スマホキャンセル画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_SP_CANCEL_GUIDANCE = "SPcancel";
        /// <summary>準備中画面音声ラベル</summary>
        public const string DEF_SOUND_KEY_ERROR_GUIDANCE = "error";
        /// <summary>職員呼び出し音声のラベル</summary>
        public const string DEF_SOUND_KEY_CALLSTAFFSOUND = "callStaffSound";
        /// <summary>チェックオン音声のラベル</summary>
        public const string DEF_SOUND_KEY_CHECK_ON_SOUND = "checkOnSound";
        /// <summary>チェックオフ音声のラベル</summary>
        public const string DEF_SOUND_KEY_CHECK_OFF_SOUND = "checkOffSound";
        /// <summary>顔認証成功音声のラベル</summary>
        public const string DEF_SOUND_KEY_SUCCESS_SOUND = "successSound";
        /// <summary>職員呼び出し音声＋音声案内のラベル</summary>
        public const string DEF_SOUND_KEY_CALLSTAFFSOUND_GUIDANCE = "callStaffSoundGuidance";
        /// <summary>職員呼び出し音声＋音声案内(スマホ)のラベル</summary>
        public const string DEF_SOUND_KEY_CALLSTAFFSOUNDSP_GUIDANCE = "callStaffSoundSPGuidance";

        /// <summary>
        /// インスタンス
        /// </summary>
        private static SoundController m_instance;

        /// <summary>
        /// インスタンスプロパティ
        /// </summary>
        /// <value>
        /// シングルトンプロパティ
        /// </value>
        public static SoundController Instance
        {
            // Lazy creation on first read. The first caller runs the private constructor, so that
            // caller also pays for checking every configured file, decoding the clips and opening
            // the output device before it gets the object back. Every later read returns the
            // stored instance.
            get
            {
                if (m_instance == null)
                {
                    m_instance = new SoundController();
                }
                return m_instance;
            }
        }

        /// <summary>事前指定の音量設定値(0-1000)</summary>
        private int m_soundVolumeGuide = Configure.DEF_SOUND_VOLUME_GUIDE;
        /// <summary>事前指定の職員呼び出し音量設定値(0-1000)</summary>
        private int m_soundVolumeCallStaff = Configure.DEF_SOUND_VOLUME_CALL_STAFF;
        /// <summary>音声ファイルのベースパス</summary>
        private string m_soundBasePath = System.IO.Path.Combine(Configure.DEF_CURRENT_DIRECTORY_PATH, @"..\Audio");

        /// <summary>キャッシュされた音声データ辞書（キー=サウンドキー, 値=CachedSound）</summary>
        private readonly Dictionary<string, CachedSound> m_cachedSounds = new Dictionary<string, CachedSound>();
        /// <summary>再生中のサウンドプロバイダ辞書（キー=インスタンスID "sound#N", 値=CachedSoundSampleProvider）</summary>
        private readonly Dictionary<string, CachedSoundSampleProvider> m_activeSounds = new Dictionary<string, CachedSoundSampleProvider>();
        /// <summary>ミキサー入力辞書（キー=インスタンスID "sound#N", 値=FadeInOutSampleProvider, 生成=ミキサに追加した時点）</summary>
        private readonly Dictionary<string, ISampleProvider> m_mixerInputs = new Dictionary<string, ISampleProvider>();

        /// <summary>サウンドキー → 再生中のインスタンスID（"soundKey#N"形式）リストのマッピング</summary>
        private readonly Dictionary<string, List<string>> m_soundKeyToInstanceIds = new Dictionary<string, List<string>>();

        /// <summary>
        /// ロック用オブジェクト
        /// </summary>
        private readonly object m_playbackLock = new object();

        /// <summary>
        /// フェードアウト処理時間(ミリsec)。
        /// </summary>
        private double fadeoutProcessingTimeMs = Configure.DEF_FADEOUT_PROCESSING_TIME;

        /// <summary>
        /// サウンド制御のコンストラクタ
        /// </summary>
        /// <remarks>
        /// サウンド制御の初期化処理を行います。起動時に1度だけ実行して下さい。(NAudio.Wasapi 実装)
        /// </remarks>
        private SoundController()
        {
            // AudioRoutingManager から選択されたデバイス ID を取得
            try
            {
                // The routing manager is read once here to pick the device the output will be
                // opened on. If it yields null or an empty id, construction still goes on, but
                // Open refuses to create the output, so every play returns -1 until reopenAll
                // finds a usable id.
                AudioRoutingManager audioMgr = AudioRoutingManager.Instance;
                // A null manager is tolerated and leaves m_targetDeviceId null, which has the same
                // outcome as an unset id.
                if (audioMgr != null)
                {
                    m_targetDeviceId = audioMgr.AppPlaybackDeviceId;
                    ReaderLog.Info("SoundController: AudioRoutingManager から取得したデバイス ID = " + (m_targetDeviceId ?? "(未設定)"));
                }
            }
            catch (Exception ex)
            {
                // Any exception from the routing manager is logged and swallowed so that
                // construction, and therefore the Instance getter, still completes;
                // m_targetDeviceId then stays null.
                ReaderLog.Warn("SoundController: AudioRoutingManager からデバイス ID を取得できませんでした。msg=" + ex.Message);
            }

            // GuidanceInit has to run before ReadSoundFiles, because ReadSoundFiles only loads the
            // entries that GuidanceInit put into m_soundInfoDic. A -1 here only logs: keys that
            // did register stay playable, while the other keys make PlaySoundAns return -1.
            if (GuidanceInit() != 0)
            {
                ReaderLog.Warn("SoundController: GuidanceInitで失敗しました。サウンド再生に影響が出る可能性があります。");
            }
            // Both volumes are the Configure defaults held in the fields. Besides caching the
            // clips, ReadSoundFiles moves CallStaff entries from the guide volume that
            // saveSoundInfo gave them to the staff-call volume; when it fails before its last
            // step, that move is skipped and those entries keep the guide volume.
            if (ReadSoundFiles(m_soundVolumeGuide, m_soundVolumeCallStaff) != 0)
            {
                ReaderLog.Warn("SoundController: ReadSoundFilesで失敗しました。サウンド再生に影響が出る可能性があります。");
            }

            // ステータスチェックタイマーを開始（200ms間隔で定期的にサウンド状態を確認）
            StartStatusCheckTimer();
        }

        /// <summary>
        /// ステータスチェックタイマーを開始します
        /// </summary>
        /// <remarks>
        /// 200ms間隔で定期的にサウンドの再生状態をチェックし、
        /// 再生終了したサウンドの後処理を行います。
        /// </remarks>
        private void StartStatusCheckTimer()
        {
            try
            {
                // dueTime and period are both STATUS_CHECK_INTERVAL_MS, so the first sweep runs
                // 200 ms after construction and then every 200 ms on a thread-pool thread.
                // System.Threading.Timer does not wait for one callback to end before firing the
                // next, so sweeps may overlap; each per-key check takes m_playbackLock on its own,
                // so they run one key at a time.
                m_statusCheckTimer = new System.Threading.Timer(
                    StatusCheckTimerCallback,
                    null,
                    STATUS_CHECK_INTERVAL_MS,
                    STATUS_CHECK_INTERVAL_MS
                );
                ReaderLog.Info(string.Format("SoundController: ステータスチェックタイマーを開始しました。間隔={0}ms", STATUS_CHECK_INTERVAL_MS));
            }
            catch (Exception ex)
            {
                // A failed timer only logs. Finished instances are then cleaned up only when some
                // caller invokes getSoundStatus or getSoundStatusALL, and a PlaySound caller
                // depends on the 30 s timeout or on the stop and close paths to be released.
                ReaderLog.Error("SoundController: ステータスチェックタイマーの開始に失敗しました。msg=" + ex.Message);
            }
        }

        /// <summary>
        /// ステータスチェックタイマーのコールバック
        /// </summary>
        /// <param name="state">タイマー状態（未使用）</param>
        private void StatusCheckTimerCallback(object state)
        {
            try
            {
                // すべてのサウンドのステータスをチェック（終了したサウンドのクリーンアップは getSoundStatus で実行）
                Dictionary<string, int> statusDic = getSoundStatusALL();

                // 再生中のサウンド数を集計
                int playingCount = 0;
                // The per-key codes are counted only to decide whether to write the debug line
                // below; STOPPED, NOT_READY and NONE results are ignored, and the real work of the
                // sweep is the cleanup done inside getSoundStatus.
                foreach (int status in statusDic.Values)
                {
                    if (status == SOUND_CODE_PLAYING)
                    {
                        playingCount++;
                    }
                }

                // Logging only while something plays keeps an idle controller from writing a debug
                // line every 200 ms.
                if (playingCount > 0)
                {
                    // m_activeSounds.Count also includes instances that are fading or are no
                    // longer listed under any key, so it can be larger than playingCount.
                    ReaderLog.Debug(string.Format("SoundController: ステータスチェック完了。再生中={0}件, アクティブサウンド数={1}", playingCount, m_activeSounds.Count));
                }
            }
            catch (Exception ex)
            {
                // The callback runs on a thread-pool thread, where an unhandled exception would
                // end the process; catching everything keeps the timer alive and logs the full
                // exception text, including its stack.
                ReaderLog.Error(string.Format("SoundController: ステータスチェックタイマーコールバックでエラー。msg={0}", ex));
            }
        }

        /// <summary>
        /// ターゲットデバイス ID を動的に更新します
        /// </summary>
        /// <remarks>
        /// AudioRoutingManager から最新のデバイス ID を取得し、m_targetDeviceId を更新します。
        /// </remarks>
        private void UpdateTargetDeviceId()
        {
            // Only the field changes here; a WasapiOut that is already running stays bound to the
            // device it was opened on. A new id therefore reaches the speakers only through
            // reopenAll, or through Open when no output exists yet.
            try
            {
                AudioRoutingManager audioMgr = AudioRoutingManager.Instance;
                if (audioMgr != null)
                {
                    string newDeviceId = audioMgr.AppPlaybackDeviceId;
                    // String != compares contents ordinally, so the info line is written only when
                    // the id really changes, including a change from null to a value or back.
                    if (m_targetDeviceId != newDeviceId)
                    {
                        m_targetDeviceId = newDeviceId;
                        ReaderLog.Info("SoundController: ターゲットデバイス ID を更新しました。新しいデバイス ID = " + (m_targetDeviceId ?? "(未設定)"));
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the previous id is kept; PlaySoundAns calls this before every play
                // and carries on whatever happens here.
                ReaderLog.Warn("SoundController: デバイス ID の更新に失敗しました。msg=" + ex.Message);
            }
        }

        /// <summary>
        /// サウンド制御の初期化処理
        /// </summary>
        /// <remarks>
        /// サウンド制御の設定値を確認、サウンドファイルの有無を確認。
        /// </remarks>
        /// <returns> 初期化結果(正常:0,異常:-1)。</returns>
        private int GuidanceInit()
        {
            // ログ出力
            ReaderLog.Debug("音声案内Init start.");

            // All registrations run inside one try, so an exception from any step aborts the rest
            // and returns -1; keys registered before that point stay in m_soundInfoDic and are
            // loaded normally.
            try
            {
                // サウンド情報辞書をクリア
                m_soundInfoDic.Clear();

                // ローカル変数宣言
                bool ret = false;

                // Each block below repeats one pair: saveSoundInfo registers the key, or skips it
                // when its Configure value is empty, and its bool goes into m_soundCheckDic.
                // m_soundCheckDic is not cleared at the start, so Add throws ArgumentException if
                // a key is added twice, which ends in the catch with -1.
                ReaderLog.Debug("タッチの音声読み込み");
                // タッチパネル
                ret = saveSoundInfo(DEF_SOUND_KEY_PANEL_TOUCH, Configure.DEF_PANEL_TOUCH, SOUND_TYPE_GUIDANCE);
                // True is recorded even when the configured file name is empty, because
                // saveSoundInfo treats having no file as success. Such a key passes the final
                // check here, yet never enters m_soundInfoDic or the cache, so a later PlaySound
                // for it returns -1 with an "not loaded" error.
                m_soundCheckDic.Add(DEF_SOUND_KEY_PANEL_TOUCH, ret);
                ReaderLog.Debug("初期画面の音声読み込み");
                // MyNumberモード
                ret = saveSoundInfo(DEF_SOUND_KEY_STANDBY_GUIDANCE, Configure.DEF_STANDBY_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_STANDBY_GUIDANCE, ret);
                ReaderLog.Debug("初期画面（テンキー利用）の音声読み込み");
                // The ten-key standby prompt is a separate key with its own Configure entry;
                // nothing in this class links it to the plain standby key, so the caller chooses
                // which one to play.
                ret = saveSoundInfo(DEF_SOUND_KEY_STANDBY_TENKEY_GUIDANCE, Configure.DEF_STANDBY_TENKEY_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_STANDBY_TENKEY_GUIDANCE, ret);
                ReaderLog.Debug("初期画面（マイナンバー）の音声読み込み");
                // Cardモード
                ret = saveSoundInfo(DEF_SOUND_KEY_STANDBY_CARD_GUIDANCE, Configure.DEF_STANDBY_CARD_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_STANDBY_CARD_GUIDANCE, ret);
                ReaderLog.Debug("初期画面（マイナンバー/テンキー利用）の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_STANDBY_CARD_TENKEY_GUIDANCE, Configure.DEF_STANDBY_CARD_TENKEY_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_STANDBY_CARD_TENKEY_GUIDANCE, ret);
                ReaderLog.Debug("初期画面に戻ってきた際の音声読み込み");
                // 待機画面戻り
                ret = saveSoundInfo(DEF_SOUND_KEY_STANDBY_RETURN_GUIDANCE, Configure.DEF_STANDBY_RETURN_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_STANDBY_RETURN_GUIDANCE, ret);

                // Keys are compared with the dictionary's default comparer, which is ordinal and
                // case-sensitive, so callers must pass exactly the constant's value; a differently
                // cased string finds nothing and PlaySound returns -1.
                ReaderLog.Debug("マイナンバー選択後画面の音声読み込み");
                // マイナンバー選択後画面
                ret = saveSoundInfo(DEF_SOUND_KEY_SCREENAFTERSELECTMYNUMBER_GUIDANCE, Configure.DEF_SCREENAFTERSELECTMYNUMBER_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SCREENAFTERSELECTMYNUMBER_GUIDANCE, ret);
                ReaderLog.Debug("読み取り失敗画面(マイナンバーカード以外)の音声読み込み");
                // 読取り失敗画面（マイナンバーカード以外）
                ret = saveSoundInfo(DEF_SOUND_KEY_READINGCARDERROR1_GUIDANCE, Configure.DEF_READINGCARDERROR1_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_READINGCARDERROR1_GUIDANCE, ret);
                ReaderLog.Debug("マイナンバーカード再発行画面の音声読み込み");
                // マイナンバーカード再発行
                ret = saveSoundInfo(DEF_SOUND_KEY_READINGCARDERROR2_GUIDANCE, Configure.DEF_READINGCARDERROR2_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_READINGCARDERROR2_GUIDANCE, ret);
                ReaderLog.Debug("読み取り失敗画面(認識不可)の音声読み込み");
                // 読取り失敗画面（認識不可）
                ret = saveSoundInfo(DEF_SOUND_KEY_READINGCARDERROR3_GUIDANCE, Configure.DEF_READINGCARDERROR3_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_READINGCARDERROR3_GUIDANCE, ret);

                ReaderLog.Debug("確認方法選択画面の音声読み込み");
                // 確認方法の選択画面
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTAUTH_GUIDANCE, Configure.DEF_SELECTAUTH_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTAUTH_GUIDANCE, ret);
                ReaderLog.Debug("顔認証画面の音声読み込み");
                // 顔認証画面
                ret = saveSoundInfo(DEF_SOUND_KEY_FACEPREVIEW_GUIDANCE, Configure.DEF_FACEPREVIEW_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_FACEPREVIEW_GUIDANCE, ret);
                ReaderLog.Debug("パスワード入力画面の音声読み込み");
                // パスワード入力
                ret = saveSoundInfo(DEF_SOUND_KEY_PININPUT1_GUIDANCE, Configure.DEF_PININPUT1_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PININPUT1_GUIDANCE, ret);
                ReaderLog.Debug("パスワード不一致画面の音声1読み込み");
                // Every entry registered with SOUND_TYPE_GUIDANCE starts and stays at the guide
                // volume; only the entries registered with SOUND_TYPE_CALLSTAFF are later moved to
                // the staff-call volume.
                ret = saveSoundInfo(DEF_SOUND_KEY_PININPUT2_GUIDANCE, Configure.DEF_PININPUT2_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PININPUT2_GUIDANCE, ret);
                ReaderLog.Debug("パスワード不一致画面の音声2読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_PINFINALINPUT_GUIDANCE, Configure.DEF_PINFINALINPUT_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PINFINALINPUT_GUIDANCE, ret);

                // 顔認証失敗系の画面
                ReaderLog.Debug("顔認証失敗画面1の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_FACEAUTHNG1_GUIDANCE, Configure.DEF_FACEAUTHNG1_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_FACEAUTHNG1_GUIDANCE, ret);
                ReaderLog.Debug("顔認証失敗画面の音声2読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_FACEAUTHNG2_GUIDANCE, Configure.DEF_FACEAUTHNG2_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_FACEAUTHNG2_GUIDANCE, ret);
                ReaderLog.Debug("顔認証失敗画面の音声3読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_FACEAUTHNG3_GUIDANCE, Configure.DEF_FACEAUTHNG3_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_FACEAUTHNG3_GUIDANCE, ret);
                ReaderLog.Debug("顔認証失敗画面の音声4読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_FACEAUTHNG4_GUIDANCE, Configure.DEF_FACEAUTHNG4_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_FACEAUTHNG4_GUIDANCE, ret);
                ReaderLog.Debug("顔認証失敗画面の音声5読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_FACEAUTHNG5_GUIDANCE, Configure.DEF_FACEAUTHNG5_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_FACEAUTHNG5_GUIDANCE, ret);
                ReaderLog.Debug("顔認証失敗画面の音声6読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_FACEAUTHNGRETRY_GUIDANCE, Configure.DEF_FACEAUTHNGRETRY_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_FACEAUTHNGRETRY_GUIDANCE, ret);
                // 職員目視案内
                ReaderLog.Debug("職員目視案内画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_STAFFVISUALGUIDE_GUIDANCE, Configure.DEF_STAFFVISUALGUIDE_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_STAFFVISUALGUIDE_GUIDANCE, ret);
                ReaderLog.Debug("パスワードロック画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_PINLOCKED_GUIDANCE, Configure.DEF_PINLOCKED_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PINLOCKED_GUIDANCE, ret);

                ReaderLog.Debug("有効期限失効画面の音声1読み込み");
                // 有効期限失効画面1
                ret = saveSoundInfo(DEF_SOUND_KEY_EXPIRED1_GUIDANCE, Configure.DEF_EXPIRED1_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_EXPIRED1_GUIDANCE, ret);
                ReaderLog.Debug("有効期限失効画面の音声2読み込み");
                // 有効期限失効画面2
                ret = saveSoundInfo(DEF_SOUND_KEY_EXPIRED2_GUIDANCE, Configure.DEF_EXPIRED2_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_EXPIRED2_GUIDANCE, ret);
                ReaderLog.Debug("有効期限失効画面（スマホ）の音声読み込み");
                // 有効期限失効画面（スマホ）
                ret = saveSoundInfo(DEF_SOUND_KEY_EXPIRATIONOFTERMSP_GUIDANCE, Configure.DEF_EXPIRATIONOFTERMSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_EXPIRATIONOFTERMSP_GUIDANCE, ret);

                ReaderLog.Debug("読み取り失敗画面(OCR失敗)の音声読み込み");
                // 確認失敗画面(OCR失敗等)
                ret = saveSoundInfo(DEF_SOUND_KEY_OCRERROR_GUIDANCE, Configure.DEF_OCRERROR_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_OCRERROR_GUIDANCE, ret);

                // From here most prompts come as a pair: a base key and an SP key, each backed by
                // its own Configure setting. The two are independent entries, so a file configured
                // for one does not cover the other, and each pair member passes or fails the final
                // check on its own.
                ReaderLog.Debug("同意確認画面(薬剤情報)の音声読み込み");
                // 同意確認画面(薬剤情報)
                ret = saveSoundInfo(DEF_SOUND_KEY_CONSENTPHARM_GUIDANCE, Configure.DEF_CONSENTPHARM_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONSENTPHARM_GUIDANCE, ret);
                ReaderLog.Debug("同意確認画面(薬剤情報)（スマホ）の音声読み込み");
                // 同意確認画面(薬剤情報)SP
                ret = saveSoundInfo(DEF_SOUND_KEY_CONSENTPHARMSP_GUIDANCE, Configure.DEF_CONSENTPHARMSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONSENTPHARMSP_GUIDANCE, ret);
                ReaderLog.Debug("同意確認画面(特定健診情報)の音声読み込み");
                // 同意確認画面(特定健診情報)
                ret = saveSoundInfo(DEF_SOUND_KEY_CONSENTHEALTH_GUIDANCE, Configure.DEF_CONSENTHEALTH_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONSENTHEALTH_GUIDANCE, ret);
                ReaderLog.Debug("同意確認画面(特定健診情報)（スマホ）の音声読み込み");
                // 同意確認画面(特定健診情報)SP
                ret = saveSoundInfo(DEF_SOUND_KEY_CONSENTHEALTHSP_GUIDANCE, Configure.DEF_CONSENTHEALTHSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONSENTHEALTHSP_GUIDANCE, ret);
                ReaderLog.Debug("更新通知画面の音声読み込み");
                // 同意確認画面(更新通知)
                ret = saveSoundInfo(DEF_SOUND_KEY_UPDATE_GUIDANCE, Configure.DEF_UPDATE_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_UPDATE_GUIDANCE, ret);
                ReaderLog.Debug("更新通知画面（スマホ）の音声読み込み");
                // 同意確認画面(更新通知)SP
                ret = saveSoundInfo(DEF_SOUND_KEY_UPDATESP_GUIDANCE, Configure.DEF_UPDATESP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_UPDATESP_GUIDANCE, ret);
                ReaderLog.Debug("有効期限切れ(資格情報のみ実施)の音声読み込み");
                // The key value is used exactly as written,
                // "certificateinvalidationCredenialsvalid", both here and by any caller; lookups
                // compare the full string.
                ret = saveSoundInfo(DEF_SOUND_KEY_CERTIFICATEINVALIDATIONCREDENIALSVALID_GUIDANCE, Configure.DEF_CERTIFICATEINVALIDATIONCREDENIALSVALID_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CERTIFICATEINVALIDATIONCREDENIALSVALID_GUIDANCE, ret);

                ReaderLog.Debug("同意確認画面(診療情報)の音声読み込み");
                // 同意確認画面(診療情報)
                ret = saveSoundInfo(DEF_SOUND_KEY_CONSENTDIAGNOSIS_GUIDANCE, Configure.DEF_CONSENTDIAGNOSIS_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONSENTDIAGNOSIS_GUIDANCE, ret);
                ReaderLog.Debug("同意確認画面(診療情報（スマホ）)の音声読み込み");
                // 同意確認画面(診療情報)SP
                ret = saveSoundInfo(DEF_SOUND_KEY_CONSENTDIAGNOSISSP_GUIDANCE, Configure.DEF_CONSENTDIAGNOSISSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONSENTDIAGNOSISSP_GUIDANCE, ret);
                ReaderLog.Debug("同意確認画面(手術情報)の音声読み込み");
                // 同意確認画面(手術情報)
                ret = saveSoundInfo(DEF_SOUND_KEY_CONSENTOPERATION_GUIDANCE, Configure.DEF_CONSENTOPERATION_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONSENTOPERATION_GUIDANCE, ret);
                ReaderLog.Debug("同意確認画面(手術情報)（スマホ）の音声読み込み");
                // 同意確認画面(手術情報)SP
                ret = saveSoundInfo(DEF_SOUND_KEY_CONSENTOPERATIONSP_GUIDANCE, Configure.DEF_CONSENTOPERATIONSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONSENTOPERATIONSP_GUIDANCE, ret);
                ReaderLog.Debug("医療費助成情報利用確認画面の音声読み込み");
                // 医療費助成情報利用確認画面
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTPUBLICEXPENSEINFO_GUIDANCE, Configure.DEF_SELECTPUBLICEXPENSEINFO_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTPUBLICEXPENSEINFO_GUIDANCE, ret);
                ReaderLog.Debug("医療費助成情報利用確認画面（スマホ）の音声読み込み");
                // 医療費助成情報利用確認画面／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTPUBLICEXPENSEINFOSP_GUIDANCE, Configure.DEF_SELECTPUBLICEXPENSEINFOSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTPUBLICEXPENSEINFOSP_GUIDANCE, ret);
                ReaderLog.Debug("医療費助成受給者証一覧画面(１件)の音声読み込み");
                // 医療費助成受給者証一覧画面(１件)
                ret = saveSoundInfo(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONLIST1_GUIDANCE, Configure.DEF_PUBLICEXPENSEINFORMATIONLIST1_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONLIST1_GUIDANCE, ret);
                ReaderLog.Debug("医療費助成受給者証一覧画面(１件)（スマホ）の音声読み込み");
                // 医療費助成受給者証一覧画面(１件)／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONLIST1SP_GUIDANCE, Configure.DEF_PUBLICEXPENSEINFORMATIONLIST1SP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONLIST1SP_GUIDANCE, ret);
                ReaderLog.Debug("医療費助成受給者証一覧画面(2件以上)の音声読み込み");
                // 医療費助成受給者証一覧画面(2件以上)
                ret = saveSoundInfo(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONLIST2_GUIDANCE, Configure.DEF_PUBLICEXPENSEINFORMATIONLIST2_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONLIST2_GUIDANCE, ret);
                ReaderLog.Debug("医療費助成受給者証一覧画面(2件以上)（スマホ）の音声読み込み");
                // 医療費助成受給者証一覧画面(2件以上)／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONLIST2SP_GUIDANCE, Configure.DEF_PUBLICEXPENSEINFORMATIONLIST2SP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONLIST2SP_GUIDANCE, ret);
                ReaderLog.Debug("医療費助成情報提供確認画面の音声読み込み");
                // 医療費助成情報提供確認画面
                ret = saveSoundInfo(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONCONFIRMATION_GUIDANCE, Configure.DEF_PUBLICEXPENSEINFORMATIONCONFIRMATION_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONCONFIRMATION_GUIDANCE, ret);
                ReaderLog.Debug("医療費助成情報提供確認画面（スマホ）の音声読み込み");
                // 医療費助成情報提供確認画面／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONCONFIRMATIONSP_GUIDANCE, Configure.DEF_PUBLICEXPENSEINFORMATIONCONFIRMATIONSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONCONFIRMATIONSP_GUIDANCE, ret);

                ReaderLog.Debug("医療費助成受給者証個別利用選択画面の音声1読み込み");
                // 医療費助成受給者証個別利用選択画面１
                ret = saveSoundInfo(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT1_GUIDANCE, Configure.DEF_PUBLICEXPENSEINFORMATIONSELECT1_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT1_GUIDANCE, ret);
                ReaderLog.Debug("医療費助成受給者証個別利用選択画面（スマホ）の音声1読み込み");
                // 医療費助成受給者証個別利用選択画面１／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT1SP_GUIDANCE, Configure.DEF_PUBLICEXPENSEINFORMATIONSELECT1SP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT1SP_GUIDANCE, ret);
                ReaderLog.Debug("医療費助成受給者証個別利用選択画面の音声2読み込み");
                // 医療費助成受給者証個別利用選択画面２
                ret = saveSoundInfo(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT2_GUIDANCE, Configure.DEF_PUBLICEXPENSEINFORMATIONSELECT2_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT2_GUIDANCE, ret);
                ReaderLog.Debug("医療費助成受給者証個別利用選択画面（スマホ）の音声2読み込み");
                // 医療費助成受給者証個別利用選択画面２／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT2SP_GUIDANCE, Configure.DEF_PUBLICEXPENSEINFORMATIONSELECT2SP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT2SP_GUIDANCE, ret);
                ReaderLog.Debug("医療費助成受給者証個別利用選択画面の音声3読み込み");
                // 医療費助成受給者証個別利用選択画面３
                ret = saveSoundInfo(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT3_GUIDANCE, Configure.DEF_PUBLICEXPENSEINFORMATIONSELECT3_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT3_GUIDANCE, ret);
                ReaderLog.Debug("医療費助成受給者証個別利用選択画面（スマホ）の音声3読み込み");
                // 医療費助成受給者証個別利用選択画面３／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT3SP_GUIDANCE, Configure.DEF_PUBLICEXPENSEINFORMATIONSELECT3SP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT3SP_GUIDANCE, ret);
                ReaderLog.Debug("医療費助成受給者証個別利用選択画面の音声4読み込み");
                // 医療費助成受給者証個別利用選択画面４
                ret = saveSoundInfo(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT4_GUIDANCE, Configure.DEF_PUBLICEXPENSEINFORMATIONSELECT4_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT4_GUIDANCE, ret);
                ReaderLog.Debug("医療費助成受給者証個別利用選択画面（スマホ）の音声4読み込み");
                // 医療費助成受給者証個別利用選択画面４／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT4SP_GUIDANCE, Configure.DEF_PUBLICEXPENSEINFORMATIONSELECT4SP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATIONSELECT4SP_GUIDANCE, ret);

                ReaderLog.Debug("処方箋発行方法選択画面の音声読み込み");
                // 処方箋発行方法選択画面
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTISSUANCEFORM_GUIDANCE, Configure.DEF_SELECTISSUANCEFORM_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTISSUANCEFORM_GUIDANCE, ret);
                ReaderLog.Debug("処方箋発行方法選択画面（スマホ）の音声読み込み");
                // 処方箋発行方法選択画面／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTISSUANCEFORMSP_GUIDANCE, Configure.DEF_SELECTISSUANCEFORMSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTISSUANCEFORMSP_GUIDANCE, ret);
                ReaderLog.Debug("処方箋種類選択画面の音声読み込み");
                // 処方箋種類選択画面
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTKINDOFPRESCRIPTION_GUIDANCE, Configure.DEF_SELECTKINDOFPRESCRIPTION_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTKINDOFPRESCRIPTION_GUIDANCE, ret);
                ReaderLog.Debug("処方箋種類選択画面（スマホ）の音声読み込み");
                // 処方箋種類選択画面／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTKINDOFPRESCRIPTIONSP_GUIDANCE, Configure.DEF_SELECTKINDOFPRESCRIPTIONSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTKINDOFPRESCRIPTIONSP_GUIDANCE, ret);

                ReaderLog.Debug("提出電子処方箋選択画面の音声読み込み");
                // 提出電子処方箋選択画面
                ret = saveSoundInfo(DEF_SOUND_KEY_SUBMISSIONSELECTION_GUIDANCE, Configure.DEF_SUBMISSIONSELECTION_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SUBMISSIONSELECTION_GUIDANCE, ret);
                ReaderLog.Debug("提出電子処方箋選択画面（スマホ）の音声読み込み");
                // 提出電子処方箋選択画面／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_SUBMISSIONSELECTIONSP_GUIDANCE, Configure.DEF_SUBMISSIONSELECTIONSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SUBMISSIONSELECTIONSP_GUIDANCE, ret);

                ReaderLog.Debug("処方箋選択画面の音声読み込み");
                // 処方箋選択画面
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTPRESCRIPTION_GUIDANCE, Configure.DEF_SELECTPRESCRIPTION_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTPRESCRIPTION_GUIDANCE, ret);
                ReaderLog.Debug("処方箋選択画面（スマホ）の音声読み込み");
                // 処方箋選択画面／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTPRESCRIPTIONSP_GUIDANCE, Configure.DEF_SELECTPRESCRIPTIONSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTPRESCRIPTIONSP_GUIDANCE, ret);

                ReaderLog.Debug("電子処方箋個別選択画面の音声1読み込み");
                // 電子処方箋個別選択画面
                ret = saveSoundInfo(DEF_SOUND_KEY_INDIVIDUALSELECTIONPRESCRIPTION1_GUIDANCE, Configure.DEF_INDIVIDUALSELECTIONPRESCRIPTION1_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_INDIVIDUALSELECTIONPRESCRIPTION1_GUIDANCE, ret);
                ReaderLog.Debug("電子処方箋個別選択画面（スマホ）の音声1読み込み");
                // 電子処方箋個別選択画面／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_INDIVIDUALSELECTIONPRESCRIPTION1SP_GUIDANCE, Configure.DEF_INDIVIDUALSELECTIONPRESCRIPTION1SP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_INDIVIDUALSELECTIONPRESCRIPTION1SP_GUIDANCE, ret);
                ReaderLog.Debug("電子処方箋個別選択画面の音声2読み込み");
                // 電子処方箋個別選択画面
                ret = saveSoundInfo(DEF_SOUND_KEY_INDIVIDUALSELECTIONPRESCRIPTION2_GUIDANCE, Configure.DEF_INDIVIDUALSELECTIONPRESCRIPTION2_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_INDIVIDUALSELECTIONPRESCRIPTION2_GUIDANCE, ret);
                ReaderLog.Debug("電子処方箋個別選択画面（スマホ）の音声2読み込み");
                // 電子処方箋個別選択画面／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_INDIVIDUALSELECTIONPRESCRIPTION2SP_GUIDANCE, Configure.DEF_INDIVIDUALSELECTIONPRESCRIPTION2SP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_INDIVIDUALSELECTIONPRESCRIPTION2SP_GUIDANCE, ret);

                ReaderLog.Debug("処方箋有効期限切れ画面の音声読み込み");
                // 処方箋有効期限切れ画面
                ret = saveSoundInfo(DEF_SOUND_KEY_PRESCRIPTIONEXPIRED_GUIDANCE, Configure.DEF_PRESCRIPTIONEXPIRED_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PRESCRIPTIONEXPIRED_GUIDANCE, ret);
                ReaderLog.Debug("処方箋有効期限切れ画面（スマホ）の音声読み込み");
                // 処方箋有効期限切れ画面／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_PRESCRIPTIONEXPIREDSP_GUIDANCE, Configure.DEF_PRESCRIPTIONEXPIREDSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PRESCRIPTIONEXPIREDSP_GUIDANCE, ret);
                ReaderLog.Debug("リフィル処方箋未対応確認画面の音声読み込み");
                // リフィル処方箋対応情報画面
                ret = saveSoundInfo(DEF_SOUND_KEY_REFILLNOSUPPORTED_GUIDANCE, Configure.DEF_REFILLNOSUPPORTED_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_REFILLNOSUPPORTED_GUIDANCE, ret);
                ReaderLog.Debug("リフィル処方箋未対応確認画面（スマホ）の音声読み込み");
                // リフィル処方箋対応情報画面／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_REFILLNOSUPPORTEDSP_GUIDANCE, Configure.DEF_REFILLNOSUPPORTEDSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_REFILLNOSUPPORTEDSP_GUIDANCE, ret);

                ReaderLog.Debug("包括同意確認画面の音声読み込み");
                // 包括同意確認画面
                ret = saveSoundInfo(DEF_SOUND_KEY_CONSENTINCLUSIVE_GUIDANCE, Configure.DEF_CONSENTINCLUSIVE_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONSENTINCLUSIVE_GUIDANCE, ret);
                ReaderLog.Debug("包括同意確認画面（スマホ）の音声読み込み");
                // 包括同意確認画面／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_CONSENTINCLUSIVESP_GUIDANCE, Configure.DEF_CONSENTINCLUSIVESP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONSENTINCLUSIVESP_GUIDANCE, ret);
                ReaderLog.Debug("同意情報継承確認画面の音声読み込み");
                // 同意情報継承確認画面
                ret = saveSoundInfo(DEF_SOUND_KEY_CONSENTINHERITANCE_GUIDANCE, Configure.DEF_CONSENTINHERITANCE_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONSENTINHERITANCE_GUIDANCE, ret);
                ReaderLog.Debug("同意情報継承確認画面（スマホ）の音声読み込み");
                // 同意情報継承確認画面／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_CONSENTINHERITANCESP_GUIDANCE, Configure.DEF_CONSENTINHERITANCESP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONSENTINHERITANCESP_GUIDANCE, ret);

                ReaderLog.Debug("診療情報提供書選択画面の音声1読み込み");
                // 診療情報提供書選択画面１
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTIONREFERRAL1_GUIDANCE, Configure.DEF_SELECTIONREFERRAL1_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTIONREFERRAL1_GUIDANCE, ret);
                ReaderLog.Debug("診療情報提供書選択画面（スマホ）の音声1読み込み");
                // 診療情報提供書選択画面１／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTIONREFERRAL1SP_GUIDANCE, Configure.DEF_SELECTIONREFERRAL1SP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTIONREFERRAL1SP_GUIDANCE, ret);
                ReaderLog.Debug("診療情報提供書選択画面の音声2読み込み");
                // 診療情報提供書選択画面２
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTIONREFERRAL2_GUIDANCE, Configure.DEF_SELECTIONREFERRAL2_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTIONREFERRAL2_GUIDANCE, ret);
                ReaderLog.Debug("診療情報提供書選択画面（スマホ）の音声2読み込み");
                // 診療情報提供書選択画面２／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTIONREFERRAL2SP_GUIDANCE, Configure.DEF_SELECTIONREFERRAL2SP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTIONREFERRAL2SP_GUIDANCE, ret);
                ReaderLog.Debug("診療情報提供書選択画面の音声3読み込み");
                // 診療情報提供書選択画面３
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTIONREFERRAL3_GUIDANCE, Configure.DEF_SELECTIONREFERRAL3_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTIONREFERRAL3_GUIDANCE, ret);
                ReaderLog.Debug("診療情報提供書選択画面（スマホ）の音声3読み込み");
                // 診療情報提供書選択画面３／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTIONREFERRAL3SP_GUIDANCE, Configure.DEF_SELECTIONREFERRAL3SP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTIONREFERRAL3SP_GUIDANCE, ret);
                ReaderLog.Debug("診療情報提供書選択画面の音声4読み込み");
                // 診療情報提供書選択画面４
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTIONREFERRAL4_GUIDANCE, Configure.DEF_SELECTIONREFERRAL4_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTIONREFERRAL4_GUIDANCE, ret);
                ReaderLog.Debug("診療情報提供書選択画面（スマホ）の音声4読み込み");
                // 診療情報提供書選択画面４／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTIONREFERRAL4SP_GUIDANCE, Configure.DEF_SELECTIONREFERRAL4SP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTIONREFERRAL4SP_GUIDANCE, ret);

                ReaderLog.Debug("同意状況画面の音声読み込み");
                // 同意状況画面
                ret = saveSoundInfo(DEF_SOUND_KEY_CONSENTINFORMATIONCONfIRMATION_GUIDANCE, Configure.DEF_CONSENTINFORMATIONCONfIRMATION_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONSENTINFORMATIONCONfIRMATION_GUIDANCE, ret);
                ReaderLog.Debug("同意状況画面（スマホ）の音声読み込み");
                // 同意状況画面／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_CONSENTINFORMATIONCONfIRMATIONSP_GUIDANCE, Configure.DEF_CONSENTINFORMATIONCONfIRMATIONSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONSENTINFORMATIONCONfIRMATIONSP_GUIDANCE, ret);
                ReaderLog.Debug("同意確認画面(手術・傷病名・感染症情報)の音声読み込み");
                // 同意確認画面(手術,傷病名情報,感染症情報)
                ret = saveSoundInfo(DEF_SOUND_KEY_CONSENTOPERATIONINFORMATIONS_GUIDANCE, Configure.DEF_CONSENTOPERATIONINFORMATIONS_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONSENTOPERATIONINFORMATIONS_GUIDANCE, ret);
                ReaderLog.Debug("同意確認画面(手術・傷病名・感染症情報)（スマホ）の音声読み込み");
                // 同意確認画面(手術,傷病名情報,感染症情報)／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_CONSENTOPERATIONINFORMATIONSSP_GUIDANCE, Configure.DEF_CONSENTOPERATIONINFORMATIONSSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONSENTOPERATIONINFORMATIONSSP_GUIDANCE, ret);
                ReaderLog.Debug("同意確認画面(診療・アレルギー・薬剤禁忌・検査情報)の音声読み込み");
                // 同意確認画面(診療情報,アレルギー情報,薬剤禁忌情報,検査情報)
                ret = saveSoundInfo(DEF_SOUND_KEY_CONSENTDIAGNOSISINFORMATIONS_GUIDANCE, Configure.DEF_CONSENTDIAGNOSISINFORMATIONS_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONSENTDIAGNOSISINFORMATIONS_GUIDANCE, ret);
                ReaderLog.Debug("同意確認画面(診療・アレルギー・薬剤禁忌・検査情報)（スマホ）の音声読み込み");
                // 同意確認画面(診療情報,アレルギー情報,薬剤禁忌情報,検査情報)／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_CONSENTDIAGNOSISINFORMATIONSSP_GUIDANCE, Configure.DEF_CONSENTDIAGNOSISINFORMATIONSSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONSENTDIAGNOSISINFORMATIONSSP_GUIDANCE, ret);

                ReaderLog.Debug("確認完了画面の音声読み込み");
                // 確認完了画面
                ret = saveSoundInfo(DEF_SOUND_KEY_CONFIRMCOMPLETE_GUIDANCE, Configure.DEF_CONFIRMCOMPLETE_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONFIRMCOMPLETE_GUIDANCE, ret);
                ReaderLog.Debug("確認完了画面（スマホ）の音声読み込み");
                // 確認完了画面／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_CONFIRMCOMPLETESP_GUIDANCE, Configure.DEF_CONFIRMCOMPLETESP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONFIRMCOMPLETESP_GUIDANCE, ret);
                ReaderLog.Debug("資格無効画面の音声読み込み");
                // 資格無効画面
                ret = saveSoundInfo(DEF_SOUND_KEY_INVALIDQUALIFIED_GUIDANCE, Configure.DEF_INVALIDQUALIFIED_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_INVALIDQUALIFIED_GUIDANCE, ret);
                ReaderLog.Debug("資格無効画面（スマホ）の音声読み込み");
                // 資格無効画面／SP
                ret = saveSoundInfo(DEF_SOUND_KEY_INVALIDQUALIFIEDSP_GUIDANCE, Configure.DEF_INVALIDQUALIFIEDSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_INVALIDQUALIFIEDSP_GUIDANCE, ret);
                ReaderLog.Debug("確認失敗画面の音声読み込み");
                // 確認失敗画面
                ret = saveSoundInfo(DEF_SOUND_KEY_CONFIRMERROR_GUIDANCE, Configure.DEF_CONFIRMERROR_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONFIRMERROR_GUIDANCE, ret);

                // 初回登録画面
                ReaderLog.Debug("初回登録画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_FIRSTREGISTRATION_GUIDANCE, Configure.DEF_FIRSTREGISTRATION_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_FIRSTREGISTRATION_GUIDANCE, ret);
                // 保険証未登録画面
                ReaderLog.Debug("保険証未登録画面（スマホ）の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_HEALTHINSURANCECARDUNREGISTEREDSP_GUIDANCE, Configure.DEF_HEALTHINSURANCECARDUNREGISTEREDSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_HEALTHINSURANCECARDUNREGISTEREDSP_GUIDANCE, ret);
                // 確認完了（電子処方箋対応）画面
                ReaderLog.Debug("確認完了（電子処方箋対応）の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_CONFIRMCOMPLETEPRESCRIPTIONSELECTED_GUIDANCE, Configure.DEF_CONFIRMCOMPLETEPRESCRIPTIONSELECTED_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONFIRMCOMPLETEPRESCRIPTIONSELECTED_GUIDANCE, ret);
                // 確認完了（電子処方箋対応）画面／SP
                ReaderLog.Debug("確認完了（電子処方箋対応）画面（スマホ）の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_CONFIRMATIONCOMPLETEPRESCRIPTIONSELECTEDSP_GUIDANCE, Configure.DEF_CONFIRMATIONCOMPLETEPRESCRIPTIONSELECTEDSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONFIRMATIONCOMPLETEPRESCRIPTIONSELECTEDSP_GUIDANCE, ret);
                // 資格確認完了（電子処方箋対応/0件）画面
                ReaderLog.Debug("確認完了（電子処方箋対応/0件）画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_CONFIRMCOMPLETEPRESCRIPTIONNOEXIST_GUIDANCE, Configure.DEF_CONFIRMCOMPLETEPRESCRIPTIONNOEXIST_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONFIRMCOMPLETEPRESCRIPTIONNOEXIST_GUIDANCE, ret);
                // 資格確認完了（電子処方箋対応／0件）画面／SP
                ReaderLog.Debug("確認完了（電子処方箋対応/0件）画面（スマホ）の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_CONFIRMATIONCOMPLETENOPRESCRIPTIONSP_GUIDANCE, Configure.DEF_CONFIRMATIONCOMPLETENOPRESCRIPTIONSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONFIRMATIONCOMPLETENOPRESCRIPTIONSP_GUIDANCE, ret);
                // 提供情報選択画面
                ReaderLog.Debug("提供情報選択画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTPROVISION_GUIDANCE, Configure.DEF_SELECTPROVISION_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTPROVISION_GUIDANCE, ret);
                // 提供情報選択画面/SP
                ReaderLog.Debug("提供情報選択画面（スマホ）の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTPROVISIONSP_GUIDANCE, Configure.DEF_SELECTPROVISIONSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTPROVISIONSP_GUIDANCE, ret);
                // 本人確認中止画面
                ReaderLog.Debug("本人確認中止画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_CANCELLATION_GUIDANCE, Configure.DEF_CANCELLATION_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CANCELLATION_GUIDANCE, ret);
                // カード取り忘れ画面
                ReaderLog.Debug("カード取り忘れ画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_FORGET_GUIDANCE, Configure.DEF_FORGET_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_FORGET_GUIDANCE, ret);
                // 保険証登録画面
                ReaderLog.Debug("保険証登録画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_HEALTHINSURANCECARDREGISTRATION_GUIDANCE, Configure.DEF_HEALTHINSURANCECARDREGISTRATION_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_HEALTHINSURANCECARDREGISTRATION_GUIDANCE, ret);
                // 利用登録完了画面
                ReaderLog.Debug("利用登録完了画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_REGISTEND_GUIDANCE, Configure.DEF_REGISTEND_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_REGISTEND_GUIDANCE, ret);
                // マイナポータル接続確認画面
                ReaderLog.Debug("マイナポ停止画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_MNPMAINTENANCE_GUIDANCE, Configure.DEF_MNPMAINTENANCE_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_MNPMAINTENANCE_GUIDANCE, ret);
                // 保険証登録完了
                ReaderLog.Debug("保険証登録完了画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_HEALTHINSURANCECARDREGISTCOMPLETE_GUIDANCE, Configure.DEF_HEALTHINSURANCECARDREGISTCOMPLETE_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_HEALTHINSURANCECARDREGISTCOMPLETE_GUIDANCE, ret);
                // 保険証登録失敗
                ReaderLog.Debug("保険証登録失敗画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_HEALTHINSURANCECARDREGISTERROR_GUIDANCE, Configure.DEF_HEALTHINSURANCECARDREGISTERROR_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_HEALTHINSURANCECARDREGISTERROR_GUIDANCE, ret);
                // 保険証登録受付
                ReaderLog.Debug("初回登録受付画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_HEALTHINSURANCECARDREGISTACCEPT_GUIDANCE, Configure.DEF_HEALTHINSURANCECARDREGISTACCEPT_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_HEALTHINSURANCECARDREGISTACCEPT_GUIDANCE, ret);
                // 保険者問い合わせ画面
                ReaderLog.Debug("保険者問い合わせ画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_INSURERINQUIRY_GUIDANCE, Configure.DEF_INSURERINQUIRY_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_INSURERINQUIRY_GUIDANCE, ret);
                // モード異常画面
                ReaderLog.Debug("モード異常画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_MODEERROR_GUIDANCE, Configure.DEF_MODEERROR_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_MODEERROR_GUIDANCE, ret);
                // 通信エラー画面
                ReaderLog.Debug("通信エラー画面の音声読み込み");
                // Unlike its neighbours, the communication-error prompt is registered as
                // SOUND_TYPE_CALLSTAFF, so it plays at the staff-call volume and follows
                // setVolumeByType with the CallStaff type rather than the guidance setting.
                ret = saveSoundInfo(DEF_SOUND_KEY_CONNECTERROR_GUIDANCE, Configure.DEF_CONNECTERROR_GUIDANCE, SOUND_TYPE_CALLSTAFF);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONNECTERROR_GUIDANCE, ret);
                // 通信エラー画面／SP
                ReaderLog.Debug("通信エラー画面（スマホ）の音声読み込み");
                // The smartphone variant of the communication-error prompt uses the same type, so
                // both change volume together with the staff-call sounds.
                ret = saveSoundInfo(DEF_SOUND_KEY_CONNECTERRORSP_GUIDANCE, Configure.DEF_CONNECTERRORSP_GUIDANCE, SOUND_TYPE_CALLSTAFF);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CONNECTERRORSP_GUIDANCE, ret);
                // 医療費助成受給者証情報取得失敗
                ReaderLog.Debug("医療費助成情報取得失敗画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_SELECTPUBLICEXPENSEINFOFAILURE_GUIDANCE, Configure.DEF_SELECTPUBLICEXPENSEINFOFAILURE_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SELECTPUBLICEXPENSEINFOFAILURE_GUIDANCE, ret);
                // 医療費助成受給者証情報取得失敗／SP
                ReaderLog.Debug("医療費助成情報取得失敗画面（スマホ）の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATINFALURESP_GUIDANCE, Configure.DEF_PUBLICEXPENSEINFORMATINFALURESP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PUBLICEXPENSEINFORMATINFALURESP_GUIDANCE, ret);
                // 診療情報提供書情報取得失敗
                ReaderLog.Debug("診療情報提供書情報取得失敗画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_REFERRALINFORMATIONFAILURE_GUIDANCE, Configure.DEF_REFERRALINFORMATIONFAILURE_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_REFERRALINFORMATIONFAILURE_GUIDANCE, ret);
                // 診療情報提供書情報取得失敗／SP
                ReaderLog.Debug("診療情報提供書情報取得失敗画面（スマホ）の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_REFERRALINFORMATIONFAILURESP_GUIDANCE, Configure.DEF_REFERRALINFORMATIONFAILURESP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_REFERRALINFORMATIONFAILURESP_GUIDANCE, ret);

                // 照合番号が正しくない画面
                ReaderLog.Debug("読み取り失敗画面(照合番号Bが正しくない) の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_ONSHIKAKUBERROR_GUIDANCE, Configure.DEF_ONSHIKAKUBERROR_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_ONSHIKAKUBERROR_GUIDANCE, ret);
                // スマホ選択
                ReaderLog.Debug("スマホ選択画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_PHONESELECTSP_GUIDANCE, Configure.DEF_PHONESELECTSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PHONESELECTSP_GUIDANCE, ret);
                // カードリーダー未接続
                ReaderLog.Debug("カードリーダ未接続エラー画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_READERNOTCONNECTERRORSP_GUIDANCE, Configure.DEF_READERNOTCONNECTERRORSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_READERNOTCONNECTERRORSP_GUIDANCE, ret);
                // iPhoneかざし案内
                ReaderLog.Debug("Phoneかざし案内画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_IPHONEGUIDESP_GUIDANCE, Configure.DEF_IPHONEGUIDESP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_IPHONEGUIDESP_GUIDANCE, ret);
                // パスワード確認
                ReaderLog.Debug("暗証番号入力画面（スマホ）の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_PASSWORDAUTHSP_GUIDANCE, Configure.DEF_PASSWORDAUTHSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PASSWORDAUTHSP_GUIDANCE, ret);
                // Android待ち受け
                ReaderLog.Debug("Androidかざし案内画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_ANDROIDGUIDESP_GUIDANCE, Configure.DEF_ANDROIDGUIDESP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_ANDROIDGUIDESP_GUIDANCE, ret);
                // 暗誤ミス
                ReaderLog.Debug("暗証番号誤り（残回数あり）画面（スマホ）の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_PASSWORDERRORSP_GUIDANCE, Configure.DEF_PASSWORDERRORSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PASSWORDERRORSP_GUIDANCE, ret);
                // 読み取り不良
                ReaderLog.Debug("読み取り失敗画面（スマホ）の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_READFAILURESP_GUIDANCE, Configure.DEF_READFAILURESP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_READFAILURESP_GUIDANCE, ret);
                // 暗誤ロック
                ReaderLog.Debug("暗証番号ロック画面（スマホ）の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_PASSWORDLOCKSP_GUIDANCE, Configure.DEF_PASSWORDLOCKSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PASSWORDLOCKSP_GUIDANCE, ret);
                // スマホ検知
                ReaderLog.Debug("スマホ検知画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_PHONEDETECTSP_GUIDANCE, Configure.DEF_PHONEDETECTSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_PHONEDETECTSP_GUIDANCE, ret);
                // 職員呼び出し画面
                ReaderLog.Debug("職員呼び出し画面の音声読み込み");
                // The staff-call screen prompts under callStaff and callStaffSP are registered as
                // Guidance, so they follow the guide volume, not the staff-call volume.
                ret = saveSoundInfo(DEF_SOUND_KEY_CALLSTAFF_GUIDANCE, Configure.DEF_CALLSTAFF_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CALLSTAFF_GUIDANCE, ret);
                // 職員呼び出し画面／SP
                ReaderLog.Debug("職員呼び出し画面（スマホ）の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_CALLSTAFFSP_GUIDANCE, Configure.DEF_CALLSTAFFSP_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CALLSTAFFSP_GUIDANCE, ret);
                // タイムアウト
                ReaderLog.Debug("スマホタイムアウト画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_SP_TIMEOUT_GUIDANCE, Configure.DEF_SP_TIMEOUT_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SP_TIMEOUT_GUIDANCE, ret);
                // キャンセル
                ReaderLog.Debug("スマホキャンセル画面の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_SP_CANCEL_GUIDANCE, Configure.DEF_SP_CANCEL_GUIDANCE, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SP_CANCEL_GUIDANCE, ret);
                // 準備中
                ReaderLog.Debug("準備中画面の音声読み込み");
                // The key "error" is also a CallStaff entry; its volume therefore comes from
                // nowVolumeCallStaff when ReadSoundFiles finishes.
                ret = saveSoundInfo(DEF_SOUND_KEY_ERROR_GUIDANCE, Configure.DEF_ERROR_GUIDANCE, SOUND_TYPE_CALLSTAFF);
                m_soundCheckDic.Add(DEF_SOUND_KEY_ERROR_GUIDANCE, ret);
                // 職員呼び出し音声
                ReaderLog.Debug("職員呼び出し音声の音声読み込み");
                // With this chime, the two chime-plus-guidance keys below and the three error
                // prompts above, six entries in all are registered as CallStaff; every other key
                // is Guidance.
                ret = saveSoundInfo(DEF_SOUND_KEY_CALLSTAFFSOUND, Configure.DEF_CALLSTAFF_SOUND, SOUND_TYPE_CALLSTAFF);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CALLSTAFFSOUND, ret);
                // チェックオン音声
                ReaderLog.Debug("チェックオン音声の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_CHECK_ON_SOUND, Configure.DEF_CHECK_ON_SOUND, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CHECK_ON_SOUND, ret);
                // チェックオフ音声
                ReaderLog.Debug("チェックオフ音声の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_CHECK_OFF_SOUND, Configure.DEF_CHECK_OFF_SOUND, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CHECK_OFF_SOUND, ret);
                // 顔認証成功音声
                ReaderLog.Debug("顔認証成功音声の音声読み込み");
                // The key successSound is backed by Configure.DEF_AUTH_COMPLETE_SOUND; the key and
                // the setting name differ, so the setting has to be found by this line when the
                // file is changed.
                ret = saveSoundInfo(DEF_SOUND_KEY_SUCCESS_SOUND, Configure.DEF_AUTH_COMPLETE_SOUND, SOUND_TYPE_GUIDANCE);
                m_soundCheckDic.Add(DEF_SOUND_KEY_SUCCESS_SOUND, ret);
                // 職員呼び出し音声＋音声案内
                ReaderLog.Debug("職員呼び出し音声＋音声案内の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_CALLSTAFFSOUND_GUIDANCE, Configure.DEF_CALLSTAFFSOUND_GUIDANCE, SOUND_TYPE_CALLSTAFF);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CALLSTAFFSOUND_GUIDANCE, ret);
                // 職員呼び出し音声＋音声案内(スマホ)
                ReaderLog.Debug("職員呼び出し音声＋音声案内(スマホ)の音声読み込み");
                ret = saveSoundInfo(DEF_SOUND_KEY_CALLSTAFFSOUNDSP_GUIDANCE, Configure.DEF_CALLSTAFFSOUNDSP_GUIDANCE, SOUND_TYPE_CALLSTAFF);
                m_soundCheckDic.Add(DEF_SOUND_KEY_CALLSTAFFSOUNDSP_GUIDANCE, ret);

                // The final pass reads every recorded result instead of stopping at the first
                // false, so the log names each failing key; a single false is enough for -1.
                bool isSetting = true;
                foreach (var sound in m_soundCheckDic)
                {
                    if (sound.Value == false)
                    {
                        ReaderLog.Error("サウンド情報の設定に失敗しています。key=" + sound.Key);
                        isSetting = false;
                    }
                }

                if (isSetting == true)
                {
                    ReaderLog.Info("GuidanceInit success");
                    return 0;
                }
                else
                {
                    ReaderLog.Info("GuidanceInit not success");
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // ログ出力
                ReaderLog.Error(string.Format("サウンド制御の初期化処理でエラーが発生しました。msg={0}", ex));

                // Also reached by a duplicate Add into m_soundCheckDic; keys after the failing
                // step are then neither registered nor checked.
                return -1;
            }
        }

        /// <summary>
        /// サウンド情報保存
        /// </summary>
        /// <remarks>
        /// サウンドファイルの存在を確認し、
        /// サウンド情報をサウンド情報辞書に登録します。
        /// </remarks>
        /// <param name="soundKey">サウンドファイルキー番号。</param>
        /// <param name="config">サウンドファイル名。</param>
        /// <param name="type">音声種別。</param>
        /// <returns> 保存結果(正常:true, 異常:false)。</returns>
        private bool saveSoundInfo(string soundKey, string config, string type)
        {
            // Returns true both when it registers a clip and when config is empty and nothing is
            // registered; false means an empty key or type, an absent file, a key that was already
            // registered, or an exception.
            try
            {
                // 音声ガイドのサウンドキー検査
                if (string.IsNullOrEmpty(soundKey))
                {
                    ReaderLog.Error("サウンドキーが未設定です。soundKey=" + soundKey);
                    return false;
                }

                // 音声ガイドのサウンド種別検査
                if (string.IsNullOrEmpty(type))
                {
                    ReaderLog.Error("音声種別が未設定です。type=" + type);
                    return false;
                }

                // サウンド設定なしの場合は正常終了
                if (string.IsNullOrEmpty(config))
                {
                    return true;
                }

                // サウンドファイルのフルパス生成（ベースパス + ファイル名）
                string soundFile = System.IO.Path.Combine(m_soundBasePath, config);
                // soundFile is m_soundBasePath joined with config by Path.Combine, which returns
                // config unchanged when it is already rooted; a relative "a.wav" becomes the
                // current-directory setting followed by "..\Audio\a.wav", with the ".." left
                // unresolved.
                if (string.IsNullOrEmpty(soundFile))
                {
                    ReaderLog.Error("サウンドファイルが未指定です。");
                    return false;
                }
                // 音声ガイドのサウンドファイル存在チェック
                if (!System.IO.File.Exists(soundFile))
                {
                    // File.Exists also returns false for a directory and for a path the process
                    // cannot access, so those cases fail the key here rather than later when the
                    // clip is decoded.
                    ReaderLog.Error("サウンドファイルがありません。ファイル=" + soundFile);
                    return false;
                }

                // サウンド設定、値を取得
                int soundVolume = m_soundVolumeGuide;

                // サウンド情報を作成する
                SoundInfo createSound = new SoundInfo(soundFile, soundVolume, type);

                // サウンドキーの重複をチェックして、重複しないように作成したサウンド情報を設定
                if (m_soundInfoDic.ContainsKey(soundKey))
                {
                    // The first registration wins: the duplicate is refused and the existing
                    // SoundInfo keeps its file, volume and type.
                    ReaderLog.Error("サウンド情報が重複しています。key=" + soundKey);

                    return false;
                }

                // Every entry starts with m_soundVolumeGuide whatever its type; a CallStaff entry
                // receives its own volume only when ReadSoundFiles reaches setVolumeByType.
                m_soundInfoDic.Add(soundKey, createSound);
                ReaderLog.Debug(string.Format("Key={0}, Path={1}, 音量={2}, 音声種別={3}", soundKey, createSound.FileName, createSound.Volume, createSound.Type));

                return true;
            }
            catch (Exception ex)
            {
                // ログ出力
                ReaderLog.Error(string.Format("サウンド情報の作成でエラーが発生しました。msg={0}", ex));

                return false;
            }
        }

        /// <summary>
        /// サウンドファイル読み込み
        /// </summary>
        /// <remarks>
        /// サウンドファイルを読み込んでオブジェクト化し、
        /// 音量設定を行います。
        /// </remarks>
        /// <param name="nowVolumeGuide">音声案内の音量。</param>
        /// <param name="nowVolumeCallStaff">職員呼び出しの音量。</param>
        /// <returns> 読み込み結果(正常:0, 異常:-1)。</returns>
        private int ReadSoundFiles(int nowVolumeGuide, int nowVolumeCallStaff)
        {
            // ログ出力
            ReaderLog.Debug("ReadSoundFiles start.");

            try
            {
                // Only entries with a file name are loaded; saveSoundInfo registers only
                // non-empty, existing paths, so this normally keeps them all. ToList gives an
                // indexable snapshot for entries[0] and Skip(1).
                var entries = m_soundInfoDic.Where(item => !string.IsNullOrEmpty(item.Value.FileName)).ToList();
                if (entries.Count == 0)
                {
                    // サウンド情報がない場合は設定をして正常終了
                    setVolumeByType(SOUND_TYPE_GUIDANCE, nowVolumeGuide);
                    // With nothing to load, no mixer or WasapiOut is created; the volumes are
                    // still applied and success is reported, but no clip is cached, so any later
                    // play returns -1.
                    setVolumeByType(SOUND_TYPE_CALLSTAFF, nowVolumeCallStaff);
                    return 0;
                }

                // 1件目: Open() でデバイス初期化 + 音源読み込み
                var first = entries[0];
                // The first entry, whichever the dictionary enumerates first, goes through Open,
                // the only loader that creates the mixer and WasapiOut. Doing this before the
                // parallel loop means the loop only fills the cache and never builds the output.
                int openRet = Open(first.Key, first.Value.FileName);
                if (openRet != 0)
                {
                    ReaderLog.Error(string.Format("Open Error (first). ret={0}, FileName={1}", openRet, first.Value.FileName));
                    // After this failure no other clip is loaded and the type volumes are not
                    // applied; reopenAll can retry later and loads every registered entry that is
                    // not yet cached.
                    return -1;
                }

                // 2件目以降: デバイスは初期化済みのため音源読み込みのみを並列実行
                var rest = entries.Skip(1).ToList();
                if (rest.Count > 0)
                {
                    // スレッドセーフなエラー収集用
                    var errorLock = new object();
                    string errorKey = null;
                    string errorFile = null;
                    Exception errorEx = null;

                    // Decoding runs on up to ProcessorCount threads, each writing to
                    // m_cachedSounds through OpenCacheOnly, which holds m_playbackLock only for
                    // the dictionary write. Parallel.ForEach returns after every started iteration
                    // has ended, so errorKey is read below only once all writers are done.
                    Parallel.ForEach(rest,
                        new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount },
                        item =>
                        {
                            // Once any item has failed, items that start afterwards return at
                            // once; items already running still finish, and only the first failure
                            // recorded is reported.
                            lock (errorLock) { if (errorKey != null) return; }
                            try
                            {
                                // OpenCacheOnly catches its own exceptions and returns -1, so a
                                // failed load arrives here as a return value and leaves errorEx
                                // null.
                                if (OpenCacheOnly(item.Key, item.Value.FileName) != 0)
                                {
                                    lock (errorLock)
                                    {
                                        // Only the first failing item is kept; later failures are
                                        // dropped under the same lock.
                                        if (errorKey == null) { errorKey = item.Key; errorFile = item.Value.FileName; }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                lock (errorLock)
                                {
                                    if (errorKey == null) { errorKey = item.Key; errorFile = item.Value.FileName; errorEx = ex; }
                                }
                            }
                        });

                    if (errorKey != null)
                    {
                        if (errorEx != null)
                        {
                            ReaderLog.Error(string.Format("Open Error (parallel). key={0}, FileName={1}, msg={2}", errorKey, errorFile, errorEx));
                        }
                        else
                        {
                            ReaderLog.Error("Open Error (parallel). key=" + errorKey + ", FileName=" + errorFile);
                        }
                        // Any failure makes the whole call -1 and skips the volume step below, but
                        // the clips already cached stay in m_cachedSounds and remain playable.
                        return -1;
                    }
                }

                // デフォルトの音量設定
                setVolumeByType(SOUND_TYPE_GUIDANCE, nowVolumeGuide);
                // Applied last so it overrides the guide volume saveSoundInfo gave every entry:
                // with nowVolumeCallStaff 800, each CallStaff entry goes from m_soundVolumeGuide
                // to 800, while Guidance entries take nowVolumeGuide. Values outside 0–1000 are
                // replaced inside setVolumeByType.
                setVolumeByType(SOUND_TYPE_CALLSTAFF, nowVolumeCallStaff);

                ReaderLog.Info("ReadSoundFiles success.");
                return 0;
            }
            catch (Exception ex)
            {
                // ログ出力
                ReaderLog.Error(string.Format("サウンド情報読み込み処理でエラーが発生しました。 msg={0}", ex));

                return -1;
            }
        }

        /// <summary>
        /// 音源キャッシュのみ読み込み（デバイスは初期化済みの前提）
        /// </summary>
        /// <param name="soundKey">サウンドファイルキー番号。</param>
        /// <param name="soundFile">サウンドファイルのフルパス。</param>
        /// <returns> 読み込み結果(正常:0, 異常:-1)。</returns>
        private int OpenCacheOnly(string soundKey, string soundFile)
        {
            // Used for every entry after the first and by reopenAll. It never touches the mixer or
            // the output, so a clip loaded here can be played only once Open or reopenAll has
            // created them.
            try
            {
                // The CachedSound is built before taking the lock, so parallel loads neither wait
                // on each other nor hold up playback while it is constructed; only the shared
                // dictionary write is serialized.
                CachedSound cachedSound = new CachedSound(soundFile);
                lock (m_playbackLock)
                {
                    // The indexer overwrites an existing entry, so loading a key again replaces
                    // its clip; instances already playing keep the provider they were built from.
                    m_cachedSounds[soundKey] = cachedSound;
                }
                ReaderLog.Debug("OpenCacheOnly succeeded. soundKey=" + soundKey + ", file=" + soundFile);
                return 0;
            }
            catch (Exception ex)
            {
                ReaderLog.Error(string.Format("音源キャッシュ読み込みでエラーが発生しました。soundKey={0}, file={1}, msg={2}", soundKey, soundFile, ex));
                return -1;
            }
        }

        /// <summary>
        /// サウンドを再生（完了まで待機して返却）
        /// </summary>
        /// <remarks>
        /// サウンドキーと音量の設定値に従って再生を行い、同期的に完了を待機します。
        /// NAudio.Wasapiでは非同期再生になるため、ManualResetEventSlimで完了を待機し、
        /// 完了通知を受け取ってから返却します。内部で PlaySoundAns() に委譲し、
        /// 返却されたインスタンスIDを使って完了通知を待機します。
        /// </remarks>
        /// <param name="soundKey">サウンドキー。</param>
        /// <param name="isAllowMultiple">多重再生フラグ（既定値: False）。</param>
        /// <returns> 再生結果(正常:0, 異常:-1)。</returns>
        public int PlaySound(string soundKey, bool isAllowMultiple = false)
        {
            // Blocking wrapper: it starts the clip through PlaySoundAns and then waits for that
            // instance's completion event outside m_playbackLock, so the status sweep and the stop
            // paths can run and release it. It returns 0 once playback has started, even if the
            // wait times out or no event is found; only a failed start or an exception gives -1.
            try
            {
                // PlaySoundAns() で再生を開始し、インスタンスIDを取得
                string instanceId;
                // With isAllowMultiple false, everything already active is faded out, not only
                // earlier instances of soundKey, before this clip is added.
                int ret = PlaySoundAns(soundKey, isAllowMultiple, out instanceId);
                if (ret != 0)
                {
                    return ret;
                }

                // インスタンスIDが取得できなかった場合は異常
                if (string.IsNullOrEmpty(instanceId))
                {
                    ReaderLog.Error("インスタンスIDの取得に失敗しました。soundKey=" + soundKey);
                    return -1;
                }

                // インスタンスに対応する再生完了待機イベントを取得
                System.Threading.ManualResetEventSlim playbackCompletedEvent = null;
                // The event is looked up under the lock because the sweep may remove and dispose
                // the provider at any time; if that already happened, for example for a very short
                // clip, nothing is found and the call still returns 0 after a warning.
                lock (m_playbackLock)
                {
                    if (m_activeSounds.ContainsKey(instanceId))
                    {
                        playbackCompletedEvent = m_activeSounds[instanceId].PlaybackCompletedEvent;
                    }
                }

                // 完了イベントを待機（タイムアウトは30秒）
                if (playbackCompletedEvent != null)
                {
                    // Within this class the event is Set when getSoundStatus, CleanupAfterFadeOut,
                    // Close, reopenAll or Dispose removes the instance, so for an instance still
                    // listed under its key a normal end releases the wait at the first sweep after
                    // IsFinished; otherwise the wait gives up after 30000 ms.
                    if (!playbackCompletedEvent.Wait(PLAYBACK_WAIT_TIMEOUT_MS))
                    {
                        // A timeout only logs; the clip may still be sounding and the caller is
                        // told 0.
                        ReaderLog.Warn("再生完了の待機がタイムアウトしました。instanceId=" + instanceId);
                    }
                    else
                    {
                        ReaderLog.Debug("再生完了（イベント通知）。instanceId=" + instanceId);
                    }
                }
                else
                {
                    ReaderLog.Warn("再生完了イベントの取得に失敗しました。instanceId=" + instanceId);
                }

                return 0;
            }
            catch (Exception ex)
            {
                ReaderLog.Error("再生処理でエラーが発生しました。" + string.Format("soundKey={0}, msg={1}", soundKey, ex));
                return -1;
            }
        }
        
        /// <summary>
        /// サウンドを再生（完了まで待機しない）
        /// </summary>
        /// <remarks>
        /// サウンドキーと音量の設定値に従って再生を行います。内部で PlaySoundAns() に委譲し、
        /// 再生を開始した時点で終了します。
        /// </remarks>
        /// <param name="soundKey">サウンドキー。</param>
        /// <param name="isAllowMultiple">多重再生フラグ（既定値: False）。</param>
        /// <returns> 再生結果(正常:0, 異常:-1)。</returns>
        public int PlaySoundAns(string soundKey, bool isAllowMultiple = false)
        {
            // インスタンスIDは使用しない
            string dummyOutInstanceId;
            // Same as the three-argument overload with the id thrown away; callers that need to
            // wait for the end use PlaySound instead.
            return PlaySoundAns(soundKey, isAllowMultiple, out dummyOutInstanceId);
        }

        /// <summary>
        /// サウンドを再生（完了待機前のインスタンスID返却用）
        /// </summary>
        /// <remarks>
        /// サウンドキーと音量の設定値に従って再生を開始し、インスタンスIDを返却します。
        /// </remarks>
        /// <param name="soundKey">サウンドキー。</param>
        /// <param name="isAllowMultiple">多重再生フラグ（既定値: False）。</param>
        /// <param name="instanceId">再生開始したサウンドのインスタンスID（失敗時は null）。</param>
        /// <returns> 再生結果(正常:0, 異常:-1)。</returns>
        public int PlaySoundAns(string soundKey, bool isAllowMultiple, out string instanceId)
        {
            // Set first because an out parameter has to be assigned on every path, and so that
            // each failure return hands back null.
            instanceId = null; // 初期化（失敗時の値保証）
            // ログ出力
            ReaderLog.Debug("execute.");
            ReaderLog.Debug("soundKey = " + soundKey);
            ReaderLog.Debug(string.Format("isAllowMultiple = {0}", isAllowMultiple));

            try
            {
                // 再生前にデバイス割り当てを更新
                UpdateTargetDeviceId();

                // 多重再生不可の場合：再生中の既存サウンドをフェードアウト停止する
                if (!isAllowMultiple)
                {                    
                    // 現在のアクティブなインスタンスIDリストを捕捉
                    List<string> currentInstanceIds;
                    // The snapshot and the clearing of m_soundKeyToInstanceIds happen under the
                    // lock, while the fades run after it is released; FadeOutAndRemove takes the
                    // lock again for each instance. Once the map is cleared, getSoundStatus
                    // reports STOPPED for those keys and this clip starts a list of its own.
                    lock (m_playbackLock)
                    {
                        // With no mixer nothing can be playing, and with no active sound there is
                        // nothing to fade, so in both cases the key map is left as it is.
                        if (m_mixer == null || m_activeSounds.Count == 0)
                        {
                            currentInstanceIds = new List<string>();
                        }
                        else
                        {
                            currentInstanceIds = m_activeSounds.Keys.ToList();     // 捕捉
                            m_soundKeyToInstanceIds.Clear(); // 一括クリア：捕捉分は停止対象、以降の再生は影響を受けない
                        }
                    }

                    // 捕捉した過去のインスタンスをフェードアウト停止
                    foreach (string instId in currentInstanceIds)
                    {
                        ReaderLog.Debug("フェードアウト停止。instanceId=" + instId);
                        // Each fade is only started here; FadeOutAndRemove does not take the input
                        // out of the mixer or out of m_activeSounds, and instances with less than
                        // 500 ms left are not faded at all.
                        FadeOutAndRemove(instId);
                    }

                    if (currentInstanceIds.Count > 0)
                    {
                        ReaderLog.Info(string.Format("多重再生不可のため、{0}個のサウンドをフェードアウト停止しました。", currentInstanceIds.Count));
                    }
                }
                
                // 今回対象のサウンドとして登録
                lock (m_playbackLock)
                {
                    // ログ出力
                    if (m_soundInfoDic.ContainsKey(soundKey))
                    {
                        int volume = m_soundInfoDic[soundKey].Volume;
                        ReaderLog.Info(string.Format("Play start. key={0}, volume={1}, isAllowMultiple={2}, targetDevice={3}",
                            soundKey, volume, isAllowMultiple, m_targetDeviceId ?? "(default)"));
                    }

                    // サウンドキーと録音データの検査
                    if (!m_cachedSounds.ContainsKey(soundKey))
                    {
                        // Covers keys never configured, keys whose file failed to load and keys
                        // removed by Close; it is checked before the output, so an unknown key is
                        // reported even when no output exists.
                        ReaderLog.Error("音源が読み込まれていません。soundKey=" + soundKey);
                        return -1;
                    }

                    // ミキサーと audioPlayer の存在確認
                    if (m_audioPlayer == null || m_mixer == null)
                    {
                        // Reached when clips are cached but no output exists, for example after a
                        // reopenAll that found no device, which leaves m_audioPlayer and m_mixer
                        // unassigned while keeping the cache.
                        ReaderLog.Error("WasapiOutまたはミキサーが初期化されていません。");
                        return -1;
                    }

                    // インスタンスIDを生成（例: "soundKey#1", "soundKey#2"）
                    instanceId = string.Format("{0}#{1}", soundKey, m_instanceCounter++);

                    // CachedSoundSampleProvider を作成し、ミキサーに追加
                    CachedSoundSampleProvider sampleProvider = new CachedSoundSampleProvider(m_cachedSounds[soundKey]);
                    // The id takes the counter value before the increment, and one counter is
                    // shared by all keys: the first play ever of "touch" is "touch#0", and a later
                    // play of "standby" might be "standby#5". In the default unchecked context the
                    // counter wraps to negative values after int.MaxValue. The copy exists because
                    // a lambda cannot capture an out parameter such as instanceId.
                    string localInstanceId = instanceId; // クロージャ用にローカル変数に退避
                    // The handler only writes a debug line; removal on completion is done by the
                    // status sweep or the stop paths, not here.
                    sampleProvider.PlaybackCompleted += (sender, e) =>
                    {
                        ReaderLog.Debug("PlaybackCompletedイベント受信。instanceId=" + localInstanceId);
                    };

                    // 音量の設定（0.0〜1.0に変換して Volume サンプルプロバイダにかける）
                    float volumeFloat = 1.0f;
                    if (m_soundInfoDic.ContainsKey(soundKey))
                    {
                        // Volume is stored on a 0–1000 scale and becomes a gain of Volume/1000
                        // clamped to 0..1: 700 gives 0.7, 1000 gives 1.0, and a stored 1500 would
                        // still give 1.0. A key without a SoundInfo keeps the default gain 1.0.
                        volumeFloat = m_soundInfoDic[soundKey].Volume / 1000.0f;
                        volumeFloat = Math.Max(0.0f, Math.Min(1.0f, volumeFloat));
                    }
                    // The gain is fixed per instance when the chain is built, which is why
                    // setVolumeByType and setVolumeByKey take effect only from the next play on.
                    var volumeSampleProvider = new NAudio.Wave.SampleProviders.VolumeSampleProvider(sampleProvider) { Volume = volumeFloat };

                    // フェードアウト用のサンプルプロバイダを挟んでミキサーに追加
                    var fadeInOutSampleProvider = new NAudio.Wave.SampleProviders.FadeInOutSampleProvider(volumeSampleProvider, false);
                    // The chain is cached clip, then VolumeSampleProvider, then
                    // FadeInOutSampleProvider created not silent so it starts at full level, then
                    // the mixer, whose running output reads the new input on its next pass.
                    // AddMixerInput throws when the input's WaveFormat differs from the mixer's;
                    // that ends in the catch with -1 before any dictionary is written, because the
                    // dictionary writes come after it.
                    m_mixer.AddMixerInput(fadeInOutSampleProvider);
                    // Both dictionaries share the id: m_activeSounds keeps the clip provider for
                    // IsFinished, remaining time and the completion event, and m_mixerInputs keeps
                    // the exact object given to the mixer, which RemoveMixerInput needs to find
                    // it.
                    m_activeSounds[instanceId] = sampleProvider;
                    m_mixerInputs[instanceId] = fadeInOutSampleProvider;
                    
                    // サウンドキー → インスタンスIDリストのマッピングに登録
                    if (!m_soundKeyToInstanceIds.ContainsKey(soundKey))
                    {
                        m_soundKeyToInstanceIds[soundKey] = new List<string>();
                    }
                    // A key collects several ids when isAllowMultiple is true; in single-play mode
                    // with earlier instances active the map was just cleared, so the list starts
                    // fresh with this id.
                    m_soundKeyToInstanceIds[soundKey].Add(instanceId);

                    ReaderLog.Debug(string.Format("再生開始。key={0}, instanceId={1}, ミキサーに追加しました。アクティブサウンド数={2}", soundKey, instanceId, m_activeSounds.Count));
                }                                
                return 0;
            }
            catch (Exception ex)
            {
                ReaderLog.Error(string.Format("再生処理でエラーが発生しました。soundKey={0}, msg={1}", soundKey, ex));
                // instanceId is reset because a step after its assignment, such as AddMixerInput,
                // may have thrown; the counter has still advanced, so ids can skip numbers.
                instanceId = null;
                return -1;
            }
        }

        /// <summary>
        /// サウンドの状態を取得（ステータスチェック）
        /// </summary>
        /// <remarks>
        /// 再生終了したインスタンスを検出してミキサーから取り除き、
        /// アクティブ状態を更新する。
        /// </remarks>
        /// <param name="soundKey">サウンドキー。</param>
        /// <returns> ステータス(再生中:3, 停止中:1, 未準備:4, 不明:5)。</returns>
        public int getSoundStatus(string soundKey)
        {
            // Besides reporting, this is the cleanup point for finished instances that are still
            // listed under soundKey. The paused code 2 is never produced here.
            try
            {
                lock (m_playbackLock)
                {
                    // 録音データの検査
                    if (!m_cachedSounds.ContainsKey(soundKey))
                    {
                        // A key not in the cache was never loaded, failed to load or was closed;
                        // that result comes before any other state.
                        return SOUND_CODE_NOT_READY;
                    }

                    // ミキサーと audioPlayer の存在確認
                    if (m_audioPlayer == null || m_mixer == null)
                    {
                        return SOUND_CODE_NOT_READY;
                    }

                    // サウンドキーに対応するインスタンスIDが存在しない場合は停止中
                    if (!m_soundKeyToInstanceIds.ContainsKey(soundKey))
                    {
                        // No map entry means nothing has been started for the key since its list
                        // was last removed or the map cleared; instances still fading after Stop,
                        // StopAll or a single-play start are no longer listed, so a key can read
                        // STOPPED while its fade is still audible.
                        return SOUND_CODE_STOPPED;
                    }

                    // サウンドキーに対応する全インスタンスをチェック
                    List<string> instanceIds = m_soundKeyToInstanceIds[soundKey];
                    // Finished ids are collected here and removed in a second loop, because
                    // removing from instanceIds while the foreach below walks it would throw
                    // InvalidOperationException.
                    List<string> finishedInstIds = new List<string>();
                    bool isAnyPlaying = false;

                    foreach (string instId in instanceIds)
                    {
                        // An id whose provider is already gone from m_activeSounds counts as
                        // neither finished nor playing and stays in the list.
                        if (m_activeSounds.ContainsKey(instId))
                        {
                            bool isFinished = m_activeSounds[instId].IsFinished;
                            if (isFinished)
                            {
                                finishedInstIds.Add(instId);
                            }
                            else
                            {
                                isAnyPlaying = true;
                            }
                        }
                    }

                    // 終了したインスタンスをクリーンアップ
                    foreach (string finishedId in finishedInstIds)
                    {
                        // ミキサーから削除
                        if (m_mixerInputs.ContainsKey(finishedId))
                        {
                            // Once the input leaves the mixer, the mixer no longer reads it on
                            // later passes; the object is taken from m_mixerInputs because the
                            // mixer identifies inputs by reference.
                            m_mixer.RemoveMixerInput(m_mixerInputs[finishedId]);
                            m_mixerInputs.Remove(finishedId);
                        }

                        if (m_activeSounds.ContainsKey(finishedId))
                        {
                            CachedSoundSampleProvider provider = m_activeSounds[finishedId];
                            // PlaybackCompletedEvent を解放
                            if (provider.PlaybackCompletedEvent != null)
                            {
                                // Set releases a PlaySound caller waiting on this instance; it
                                // comes before Dispose so the waiter is woken before the provider
                                // is disposed.
                                provider.PlaybackCompletedEvent.Set(); // 念のためセット
                            }
                            provider.Dispose();
                        }
                        // Both removals run even when the provider was already gone, keeping
                        // m_activeSounds and the key's list in step.
                        m_activeSounds.Remove(finishedId);
                        instanceIds.Remove(finishedId); // インスタンスIDリストからも削除
                    }

                    // すべてのインスタンスが終了した場合は停止中を返す
                    if (instanceIds.Count == 0)
                    {
                        // Example: "touch" with [touch#0 finished, touch#4 playing] loses touch#0
                        // and returns PLAYING; when touch#4 finishes the list empties, the key
                        // leaves the map here, and later calls take the early STOPPED return and
                        // Stop finds nothing.
                        m_soundKeyToInstanceIds.Remove(soundKey);
                        return SOUND_CODE_STOPPED;
                    }

                    // いずれか1つでも再生中なら再生中
                    return isAnyPlaying ? SOUND_CODE_PLAYING : SOUND_CODE_STOPPED;
                }
            }
            catch (Exception ex)
            {
                ReaderLog.Error(string.Format("status取得でエラーが発生しました。soundKey={0}, msg={1}", soundKey, ex));

                // An exception inside the lock leaves whatever cleanup already happened in place;
                // the caller only sees code 5.
                return SOUND_CODE_NONE;
            }
        }

        /// <summary>
        /// 全サウンドの状態を取得
        /// </summary>
        /// <remarks>
        /// 管理しているすべてのサウンドの状態を取得する。
        /// </remarks>
        /// <returns> 対象サウンドの状態を格納しているDictionary。</returns>
        public Dictionary<string, int> getSoundStatusALL()
        {
            // The result holds one code per key in m_soundInfoDic, so keys registered with an
            // empty file name never appear; every call also performs the cleanup done by
            // getSoundStatus.
            Dictionary<string, int> soundStatusDic = new Dictionary<string, int>();

            try
            {
                // If the enumeration throws, for example because the dictionary changed during the
                // loop, the catch logs and the codes gathered so far are returned.
                foreach (KeyValuePair<string, SoundInfo> keyValuePair in m_soundInfoDic)
                {
                    int soundStatus = getSoundStatus(keyValuePair.Key);
                    soundStatusDic.Add(keyValuePair.Key, soundStatus);
                }
            }
            catch (Exception ex)
            {
                ReaderLog.Error("status(mode)コマンドでエラーが発生しました。" + string.Format("msg={0}", ex));
            }

            return soundStatusDic;
        }

        /// <summary>
        /// 音源読み込み
        /// </summary>
        /// <remarks>
        /// 対象の音声ファイルを読み込んで音源作成し、再生できる状態にします。(NAudio.Wasapi 実装・ミキサー方式)
        /// ミキサーと WasapiOut の初期化は未初期化の場合のみ行います。
        /// </remarks>
        /// <param name="soundKey">サウンドファイルキー番号。</param>
        /// <param name="soundFile">サウンドファイルのフルパス。</param>
        /// <returns> 読み込み結果(正常:0, 異常:-1)。</returns>
        private int Open(string soundKey, string soundFile)
        {
            // Called only for the first entry in ReadSoundFiles. Under m_playbackLock it caches
            // the clip and, when no output exists, builds the mixer and WasapiOut and starts them;
            // when an output already exists it only caches, like OpenCacheOnly.
            try
            {
                lock (m_playbackLock)
                {
                    // ★ 排他モード方針：AppPlaybackDeviceId が未設定の場合はエラー（システム既定にフォールバックしない）
                    if (string.IsNullOrEmpty(m_targetDeviceId))
                    {
                        ReaderLog.Error("AppPlaybackDeviceId が未設定です。SoundController はシステムデバイスを使用せず、AudioRoutingManager で指定されたデバイスのみを使用します。");
                        // An empty id stops here before anything is cached; there is no fallback
                        // to the system default device.
                        return -1;
                    }

                    // 音源ファイルの読み込み
                    CachedSound newCachedSound = new CachedSound(soundFile);
                    // 音源を辞書に保存
                    m_cachedSounds[soundKey] = newCachedSound;

                    // ミキサーと audioPlayer の初期化（1回のみ）
                    if (m_audioPlayer == null)
                    {
                        // 指定されたデバイス ID でデバイスを取得
                        MMDeviceEnumerator deviceEnum = new MMDeviceEnumerator();
                        // The id must equal the ID of one of the currently active render
                        // endpoints; a disabled or unplugged device is not enumerated and fails
                        // just like an unknown id.
                        MMDevice outputDevice = deviceEnum.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active)
                            .FirstOrDefault(d => d.ID == m_targetDeviceId);

                        if (outputDevice == null)
                        {
                            ReaderLog.Error("指定されたデバイス ID が見つかりません: " + m_targetDeviceId + "。システムデバイスは使用しません。");
                            // The clip cached a few lines above is dropped so that a failed open
                            // leaves no cache entry without an output.
                            m_cachedSounds.Remove(soundKey); // 音源読み込み失敗時は登録を取り消す
                            return -1;
                        }

                        ReaderLog.Info("音声再生デバイス (占有モード + ソフトウェアミキシング): " + outputDevice.FriendlyName + " (ID=" + m_targetDeviceId + ")");

                        // 音声ミキサーを初期化（マルチプレイ対応）
                        // 【アーキテクチャ】ミキサー方式：複数の音声を1つのストリームに合成
                        // → NAudio.Wasapiの排他モードではストリーム管理が1つだけ必要
                        // → C#層でマルチプレイを実現しつつ、排他モードの拒否を回避
                        WaveFormat mixerWaveFormat = AudioFormatConstants.StandardFormat;
                        m_mixer = new MixingSampleProvider(mixerWaveFormat);
                        // ReadFully makes the mixer always return the requested number of samples,
                        // padding with silence when it has no inputs; without it an empty mixer
                        // would report end of stream and WasapiOut would stop. Every cached clip
                        // must match this format for AddMixerInput to accept it.
                        m_mixer.ReadFully = true;
                        ReaderLog.Info(string.Format("ミキサー初期化完了。WaveFormat={0}Hz, {1}ch", mixerWaveFormat.SampleRate, mixerWaveFormat.Channels));

                        // 【マルチプレイ対応】WasapiOut を排他モードで初期化
                        // → ソフトウェアミキシングにより多重再生を実現
                        try
                        {
                            // 占有モードで初期化（1つのストリーム管理）
                            m_audioPlayer = new WasapiOut(outputDevice, AudioClientShareMode.Exclusive, true, 100);
                            // Exclusive mode with event-driven buffering and 100 ms latency; Init
                            // takes the mixer as the output's only source and throws if the device
                            // refuses exclusive use or the format, which leads to the shared-mode
                            // attempt.
                            m_audioPlayer.Init(m_mixer);
                            ReaderLog.Info("✓ WasapiOut created in EXCLUSIVE mode with device: " + outputDevice.FriendlyName);
                            ReaderLog.Info("  ソフトウェアミキシングにより多重再生が可能です。");
                        }
                        catch (Exception ex)
                        {
                            ReaderLog.Warn("占有モードでの初期化に失敗しました。共有モードにフォールバックします。msg=" + ex.Message);
                            // The failed exclusive player is disposed and cleared before the retry
                            // so the field never points at it.
                            m_audioPlayer?.Dispose();
                            m_audioPlayer = null;
                            // フォールバック：共有モードで初期化を試みる
                            try
                            {
                                m_audioPlayer = new WasapiOut(outputDevice, AudioClientShareMode.Shared, false, 100);
                                // Shared mode is tried with event sync off and the same 100 ms
                                // latency; in shared mode the stream goes through the system
                                // mixer, so other applications can use the device at the same
                                // time.
                                m_audioPlayer.Init(m_mixer);
                                ReaderLog.Info("✓ WasapiOut created in SHARED mode (fallback) with device: " + outputDevice.FriendlyName);
                            }
                            catch (Exception ex2)
                            {
                                ReaderLog.Error("共有モードでの初期化も失敗しました。msg=" + ex2.Message);
                                m_audioPlayer?.Dispose();
                                m_audioPlayer = null;
                                // With both modes failing, the cache entry is dropped and -1
                                // returned; m_mixer stays assigned, but PlaySoundAns and
                                // getSoundStatus test both fields and treat the output as absent.
                                m_cachedSounds.Remove(soundKey);
                                return -1;
                            }
                        }

                        // Init binds the mixer as the only source, and Play starts the output at
                        // once. The output keeps running on silence until reopenAll or Dispose,
                        // and clips start only by adding mixer inputs. An exception from Play
                        // ends in the outer catch.
                        m_audioPlayer.Play();
                        ReaderLog.Debug("WasapiOut初期化完了。ミキサーを起動しました。");
                    }

                    ReaderLog.Debug("Open succeeded. soundKey=" + soundKey + ", file=" + soundFile);
                }

                return 0;
            }
            catch (Exception ex)
            {
                ReaderLog.Error(string.Format("音源読み込みでエラーが発生しました。soundKey={0}, file={1}, msg={2}", soundKey, soundFile, ex));

                return -1;
            }
        }

        /// <summary>
        /// 音声ガイド音量を種別単位で設定
        /// </summary>
        /// <remarks>
        /// 指定された音声種別の全サウンドに対して、音量設定を行います。
        /// 設定した音量は次回の再生時に適用されます。
        /// </remarks>
        /// <param name="type">音声種別（"Guidance" または "CallStaff"）。</param>
        /// <param name="volume">音量（0〜1000）。</param>
        /// <returns> 音声ガイド音量設定の結果(正常:0, 異常:-1)。</returns>
        public int setVolumeByType(string type, int volume)
        {
            // Changes the stored volume of every SoundInfo of the given type; instances already
            // playing keep the gain they were built with. It returns 0 even when no entry has that
            // type.
            try
            {
                // 音声種別と音量値の検査
                if (string.IsNullOrEmpty(type))
                {
                    ReaderLog.Error("音声種別が未設定です。type=" + type);
                    return -1;
                }

                // Only the two type constants are accepted, compared as exact, case-sensitive
                // strings; "guidance" in lower case is rejected with -1.
                if (type != SOUND_TYPE_GUIDANCE && type != SOUND_TYPE_CALLSTAFF)
                {
                    ReaderLog.Error("音声種別が不正です。type=" + type);
                    return -1;
                }

                if (volume < 0 || volume > 1000)
                {
                    ReaderLog.Error(string.Format("音量値が範囲外です。volume={0}。規定値に変更します。", volume));

                    // Out-of-range values are replaced by the guidance default, also for the
                    // CallStaff type: setVolumeByType("CallStaff", 1200) stores
                    // Configure.DEF_SOUND_VOLUME_GUIDE in each CallStaff entry and returns 0.
                    volume = Configure.DEF_SOUND_VOLUME_GUIDE;
                }

                // 処理結果
                int ret = 0;

                lock (m_playbackLock)
                {
                    // 現在管理している情報の数分カウントして処理
                    foreach (KeyValuePair<string, SoundInfo> keyValuePair in m_soundInfoDic)
                    {
                        SoundInfo soundInfo = keyValuePair.Value;

                        // 指定された種別に属するサウンドの音量を更新
                        if (soundInfo.Type == type)
                        {
                            // Assigning through the local reaches the dictionary's object because
                            // SoundInfo has to be a reference type: setVolumeByKey assigns a
                            // property on the dictionary indexer's result, which the compiler
                            // rejects for structs.
                            soundInfo.Volume = volume;
                            ReaderLog.Debug(string.Format("音声ガイド音量を変更しました。key={0}, volume={1}", keyValuePair.Key, soundInfo.Volume));
                        }
                    }
                }

                return ret;
            }
            catch (Exception ex)
            {
                ReaderLog.Error(string.Format("音量設定でエラーが発生しました。msg={0}", ex));

                return -1;
            }
        }
        
        /// <summary>
        /// 音声ガイド音量を設定
        /// </summary>
        /// <remarks>
        /// 対象の音声ガイドの音量を設定します。
        /// 設定した音量は次回の再生時に適用されます。
        /// </remarks>
        /// <param name="soundKey">サウンドキー。</param>
        /// <param name="volume">音量（0〜1000）。</param>
        /// <returns> 音声ガイド音量設定の結果(正常:0, 異常:-1)。</returns>
        public int setVolumeByKey(string soundKey, int volume)
        {
            try
            {
                // サウンドキーによる対象サウンド情報の検査
                SoundInfo item;
                // soundKey must already be registered; a null key makes TryGetValue throw
                // ArgumentNullException, which the catch turns into -1.
                if (!m_soundInfoDic.TryGetValue(soundKey, out item))
                {
                    // 指定のサウンドキーの検査エラーの場合は処理終了
                    ReaderLog.Error("指定されたサウンドキーが存在しません。key=" + soundKey);

                    return -1;
                }

                // 音量値の検査
                if (volume < 0 || volume > 1000)
                {
                    // As in setVolumeByType, an out-of-range value is stored as the guidance
                    // default and the call still returns 0; for example -1 is saved as
                    // Configure.DEF_SOUND_VOLUME_GUIDE.
                    ReaderLog.Error(string.Format("音量値が範囲外です。volume={0}。規定値に変更します。", volume));

                    // 範囲外であれば規定値を設定
                    volume = Configure.DEF_SOUND_VOLUME_GUIDE;
                }
                                
                lock (m_playbackLock)
                {
                    // 音量を指定の値で変更する
                    if (m_soundInfoDic.ContainsKey(soundKey))
                    {
                        m_soundInfoDic[soundKey].Volume = volume;
                    }       
                }
                ReaderLog.Debug(string.Format("音声ガイド音量を変更しました。key={0}, volume={1}", soundKey, volume));

                return 0;
            }
            catch (Exception ex)
            {
                ReaderLog.Error(string.Format("音量設定でエラーが発生しました。soundKey={0}, msg={1}", soundKey, ex));

                return -1;
            }
        }        

        /// <summary>
        /// サウンド停止（対象をまとめて）
        /// </summary>
        /// <remarks>
        /// アクティブなすべてのサウンドのフェードアウト停止を実行します。
        /// </remarks>
        public void StopAll()
        {
            // Only starts fades: every active instance, whatever its key and whether or not it is
            // still listed under one, is handed to FadeOutAndRemove after the lock is released.
            try
            {
                // ミキサーの存在確認とアクティブサウンドのスナップショット取得
                List<string> instanceIds;
                lock (m_playbackLock)
                {
                    if (m_mixer == null)
                    {
                        // A null mixer means no output was ever created, so nothing can be active.
                        return;
                    }
                    // スナップショット: ロック保持中に取得（Dictionary走査中の変更を回避）
                    instanceIds = m_activeSounds.Keys.ToList();
                    // ロック中に一掃：停止対象のサウンドへの参照を残さない
                    m_soundKeyToInstanceIds.Clear();
                }


                // スナップショット全件を停止
                foreach (string instanceId in instanceIds)
                {
                    ReaderLog.Debug("フェードアウト停止　" + "instanceId = " + instanceId);
                    // Per instance, a finished clip is cleaned up at once, one with less than 500
                    // ms left plays out, and the rest fade over fadeoutProcessingTimeMs.
                    FadeOutAndRemove(instanceId);                    
                }

                // The count is the snapshot size and includes instances that were skipped or only
                // cleaned up rather than faded.
                ReaderLog.Info(string.Format("すべてのサウンドのフェードアウト停止が完了しました。対象数={0}", instanceIds.Count));
            }
            catch (Exception ex)
            {
                ReaderLog.Error(string.Format("stopコマンドでエラーが発生しました。msg={0}", ex));
            }
        }

        /// <summary>
        /// サウンド停止
        /// </summary>
        /// <remarks>
        /// 再生中の対象サウンドのフェードアウト停止を実行します。
        /// </remarks>
        /// <param name="soundKey">サウンドキー。</param>
        /// <returns> 停止処理結果(正常:0, 異常:-1)。</returns>
        public int Stop(string soundKey)
        {
            // Stops only the instances still listed under soundKey; an unknown or already cleared
            // key returns 0 without doing anything.
            try
            {
                // サウンドキーに対応する全インスタンスID取得
                List<string> instanceIds;
                lock (m_playbackLock)
                {
                    if (!m_soundKeyToInstanceIds.ContainsKey(soundKey))
                    {
                        return 0;
                    }

                    // サウンドキーからインスタンスIDリストのマッピングをクリア
                    instanceIds = m_soundKeyToInstanceIds[soundKey].ToList();
                    // The list is copied and the key removed inside the lock, so a play of the
                    // same key that starts right after gets a new list and is not faded by this
                    // call.
                    m_soundKeyToInstanceIds.Remove(soundKey);
                }

                // 対象の全インスタンスを停止
                foreach (string instanceId in instanceIds)
                {
                    ReaderLog.Debug("フェードアウト停止　" + "instanceId = " + instanceId);
                    FadeOutAndRemove(instanceId);
                }

                ReaderLog.Info(string.Format("Play stop. key={0}, stopped {1} instance(s).", soundKey, instanceIds.Count));

                return 0;
            }
            catch (Exception ex)
            {
                ReaderLog.Error(string.Format("停止処理でエラーが発生しました。soundKey={0}, msg={1}", soundKey, ex));

                return -1;
            }
        }

        /// <summary>
        /// 指定インスタンスのフェードアウト停止を指示
        /// </summary>
        /// <param name="instanceId">削除対象のインスタンスID。</param>
        private void FadeOutAndRemove(string instanceId)
        {
            // The key is the text before the first '#' of the id, so "touch#3" gives "touch", and
            // its clip length is logged; GetSoundDuration returns 0 if that key is no longer
            // cached.
            ReaderLog.Debug($"再生時間：{GetSoundDuration(instanceId.Split('#')[0])}ms, {instanceId}");
            // All checks and early removals happen under the lock inside
            // TryGetFadeProviderForFadeOut; false covers absent, already finished, malformed and
            // nearly finished instances alike.
            if (!TryGetFadeProviderForFadeOut(instanceId, out var fadeProvider, out var sampleProvider))
            {
                // すでに停止または未登録/不正状態のため処理なし
                return;
            }

            try
            {
                // フェードアウトの処理時間が負の値であれば例外にする
                if (fadeoutProcessingTimeMs < 0)
                {
                    // A negative duration is turned into an exception so the catch below removes
                    // the instance at once with no fade; fadeoutProcessingTimeMs of -1 cuts the
                    // clip off.
                    throw new Exception("フェードアウト処理時間が負の値です。");
                }
                // BeginFadeOut on NAudio's FadeInOutSampleProvider takes the span in milliseconds
                // and lowers the gain to silence over it; the same span is then passed to the clip
                // provider through SetFadeOutEndPosition.
                ReaderLog.Info("フェードアウト指示開始");

                // ロックの外側でフェードアウトを開始
                fadeProvider.BeginFadeOut(fadeoutProcessingTimeMs);

                // フェードアウトの終了位置を設定
                sampleProvider.SetFadeOutEndPosition(fadeoutProcessingTimeMs);

                ReaderLog.Info("フェードアウト指示完了");
            }
            catch (Exception ex)
            {
                // This catch is the only path in the method that removes the instance; after a
                // fade has started, its input stays in the mixer and in m_activeSounds.
                ReaderLog.Error(string.Format("フェードアウト開始指示処理でエラーが発生しました。instanceId={0}, msg={1}", instanceId, ex));

                // ミキサーおよびアクティブなサウンドのクリア
                CleanupAfterFadeOut(instanceId);
            }
        }

        /// <summary>
        /// フェードアウト対象の探索
        /// </summary>
        /// <param name="instanceId">対象インスタンスID。</param>
        /// <param name="fadeProvider">対象のFadeInOutSampleProvider。</param>
        /// <param name="sampleProvider">対象のCachedSoundSampleProvider。</param>
        /// <returns> フェードアウト対象が取得できた場合はtrue。</returns>
        private bool TryGetFadeProviderForFadeOut(string instanceId, out FadeInOutSampleProvider fadeProvider, out CachedSoundSampleProvider sampleProvider)
        {
            // Decides under m_playbackLock whether an instance should fade and hands out its two
            // providers, removing inconsistent or finished entries on the way; only a true result
            // leads to a fade.
            ReaderLog.Debug($"フェードアウト対象の取得。instanceId={instanceId}");
            fadeProvider = null;
            sampleProvider = null;

            lock (m_playbackLock)
            {                
                // ミキサー入力の存在チェック
                if (!m_mixerInputs.TryGetValue(instanceId, out ISampleProvider mixerInput))
                {
                    ReaderLog.Warn("ミキサー入力が存在しません。instanceId=" + instanceId);
                    // No mixer input means the instance was already removed, for example by the
                    // sweep or an earlier stop, so there is nothing to do.
                    return false;
                }
                // 型キャスト
                FadeInOutSampleProvider provider = mixerInput as FadeInOutSampleProvider;
                if (provider == null)
                {
                    // PlaySoundAns only adds FadeInOutSampleProvider inputs, so an input of
                    // another type cannot be faded; it is taken out of the mixer and the
                    // dictionary instead.
                    ReaderLog.Warn("ミキサー入力が期待値ではありません。instanceId=" + instanceId);
                    // 不正データはクリーンアップ
                    m_mixer.RemoveMixerInput(mixerInput);
                    m_mixerInputs.Remove(instanceId);
                    return false;
                }
                
                if (!m_activeSounds.TryGetValue(instanceId, out CachedSoundSampleProvider activeProvider))
                {
                    // An input without its clip provider cannot report remaining time or
                    // completion, so it is taken out of the mixer.
                    ReaderLog.Warn("アクティブな音声に存在しないためフェードアウトをスキップ。instanceId=" + instanceId);
                    // 不正データはクリーンアップ
                    if (m_mixerInputs.ContainsKey(instanceId))
                    {
                        m_mixer.RemoveMixerInput(m_mixerInputs[instanceId]);
                        m_mixerInputs.Remove(instanceId);
                    }
                    return false;
                }

                // 再生終了済みかを確認する
                bool isActiveFadeEnd = activeProvider.IsFinished;
                // Remaining time is read only for an unfinished clip; a finished one counts as 0.
                double remainingTime = isActiveFadeEnd ? 0 : activeProvider.RemainingMilliseconds;                

                if (isActiveFadeEnd)
                {
                    ReaderLog.Info("再生終了済み");

                    // CleanupAfterFadeOut takes m_playbackLock again; Monitor locks are
                    // re-entrant, so the nested lock on the same thread does not block.
                    CleanupAfterFadeOut(instanceId);
                    return false;
                }

                ReaderLog.Debug($"残り再生時間/総再生時間：{remainingTime}ms, instanceId = {instanceId}");
                // 残り再生時間が指定ms未満だったらフェードアウトせず終了する
                if (remainingTime < NON_FADEOUT_REMAINING_TIME_MS)
                {
                    // With NON_FADEOUT_REMAINING_TIME_MS at 500, a clip with 420 ms left is left
                    // to end on its own and nothing is removed here, while one with 800 ms left is
                    // faded.
                    ReaderLog.Info("フェードアウトせずに自然停止");
                    return false;
                }

                // The providers are handed out only after every check has passed; the caller then
                // starts the fade without holding the lock.
                fadeProvider = provider;
                sampleProvider = activeProvider;
            }

            return true;
        }

        /// <summary>
        /// フェードアウト処理終了後の後処理
        /// </summary>
        /// <param name="instanceId">対象インスタンスID。</param>
        private void CleanupAfterFadeOut(string instanceId)
        {
            // Removes one instance from the mixer and m_activeSounds, setting its completion event
            // before disposing it, and leaves m_soundKeyToInstanceIds untouched; it is reached for
            // finished instances and after a failed fade start.
            lock (m_playbackLock)
            {
                // ミキサーからの削除
                if (m_mixerInputs.ContainsKey(instanceId))
                {
                    m_mixer.RemoveMixerInput(m_mixerInputs[instanceId]);
                    m_mixerInputs.Remove(instanceId);
                }

                // アクティブなサウンドからの削除
                if (m_activeSounds.ContainsKey(instanceId))
                {
                    // PlaybackCompletedEvent を解放
                    m_activeSounds[instanceId].PlaybackCompletedEvent?.Set();
                    m_activeSounds[instanceId].Dispose();
                    m_activeSounds.Remove(instanceId);
                }
            }
        }

        /// <summary>
        /// 再生時間の取得
        /// </summary>
        /// <remarks>
        /// 指定されたサウンドキーの音声ファイルの再生時間（ミリ秒）を取得します。
        /// </remarks>
        /// <param name="soundKey">サウンドキー。</param>
        /// <returns> 再生時間（ミリ秒）。エラー時は0を返します。</returns>
        public double GetSoundDuration(string soundKey)
        {
            // Returns the clip length in milliseconds from the CachedSound, or 0.0 when the key is
            // not cached, its data or format is null, or an exception occurs; 0.0 therefore cannot
            // tell an empty clip from an unknown key.
            try
            {
                lock (m_playbackLock)
                {
                    if (!m_cachedSounds.ContainsKey(soundKey))
                    {
                        ReaderLog.Warn("GetSoundDuration: 指定されたサウンドキーが存在しません。soundKey=" + soundKey);
                        return 0.0;
                    }

                    CachedSound cachedSound = m_cachedSounds[soundKey];
                    if (cachedSound.AudioData == null || cachedSound.WaveFormat == null)
                    {
                        ReaderLog.Info("GetSoundDuration: 音声データが正しく読み込まれていません。soundKey=" + soundKey);
                        return 0.0;
                    }

                    // CachedSound から再生時間（ミリ秒単位の double）を取得
                    return cachedSound.DurationMilliseconds;
                }
            }
            catch (Exception ex)
            {
                ReaderLog.Error(string.Format("GetSoundDuration: 再生時間の取得でエラーが発生しました。soundKey={0}, msg={1}", soundKey, ex));
                return 0.0;
            }
        }

        /// <summary>
        /// サウンド開放(全対象)
        /// </summary>
        /// <remarks>
        /// サウンドファイルの開放処理を行います。
        /// </remarks>
        /// <returns> 開放処理結果(正常:0, 異常:-1)。</returns>
        private int CloseAll()
        {
            // Closes each key in m_soundInfoDic; Close leaves that dictionary unchanged, so the
            // enumeration is not disturbed. The results of Close are ignored, so this returns 0
            // unless the enumeration itself throws.
            try
            {
                foreach (KeyValuePair<string, SoundInfo> keyValuePair in m_soundInfoDic)
                {
                    Close(keyValuePair.Key);
                }

                return 0;
            }
            catch (Exception ex)
            {
                ReaderLog.Error("開放処理（CLOSEコマンド）でエラーが発生しました。" + string.Format("msg={0}", ex));

                return -1;
            }
        }

        /// <summary>
        /// サウンド開放(単体指定)
        /// </summary>
        /// <remarks>
        /// 指定したサウンドファイルの開放処理を行います。
        /// </remarks>
        /// <param name="soundKey">サウンドキー。</param>
        /// <returns> 開放処理結果(正常:0, 異常:-1)。</returns>
        private int Close(string soundKey)
        {
            // Under the lock, removes every instance still listed under soundKey from the mixer
            // and m_activeSounds, setting each completion event before disposal, then drops the
            // key's list and its cached clip; afterwards PlaySoundAns returns -1 for the key until
            // reopenAll reloads it. Instances no longer listed under the key are not touched.
            try
            {
                lock (m_playbackLock)
                {
                    // サウンドキーに対応するすべてのインスタンスをミキサーとアクティブリストから削除
                    if (m_soundKeyToInstanceIds.ContainsKey(soundKey))
                    {
                        foreach (string instanceId in m_soundKeyToInstanceIds[soundKey].ToList())
                        {
                            if (m_mixerInputs.ContainsKey(instanceId))
                            {
                                m_mixer.RemoveMixerInput(m_mixerInputs[instanceId]);
                                m_mixerInputs.Remove(instanceId);
                            }
                            if (m_activeSounds.ContainsKey(instanceId))
                            {
                                CachedSoundSampleProvider provider = m_activeSounds[instanceId];
                                // PlaybackCompletedEvent を解放（待機スレッドを解放してから Dispose）
                                if (provider.PlaybackCompletedEvent != null)
                                {
                                    provider.PlaybackCompletedEvent.Set();
                                }
                                provider.Dispose();
                                m_activeSounds.Remove(instanceId);
                            }
                        }
                        m_soundKeyToInstanceIds.Remove(soundKey);
                    }

                    // 音源が存在すれば解放
                    if (m_cachedSounds.ContainsKey(soundKey))
                    {
                        // WAV音源キャッシュを削除（メモリ解放）
                        m_cachedSounds.Remove(soundKey);
                    }

                    ReaderLog.Debug("Close. key=" + soundKey);
                }

                return 0;
            }
            catch (Exception ex)
            {
                ReaderLog.Error(string.Format("開放処理でエラーが発生しました。soundKey={0}, msg={1}", soundKey, ex));

                return -1;
            }
        }

        /// <summary>
        /// サウンドデバイスの再初期化
        /// </summary>
        /// <remarks>
        /// 再生中のサウンドを停止し、WasapiOut とミキサーを破棄してから、
        /// 選択中のデバイスで作り直します。
        /// 選択中のデバイスの取得は、AudioRoutingManagerから行います。
        /// </remarks>
        /// <returns> 対象デバイスの再初期化結果(正常:0, 異常:-1)。</returns>
        public int reopenAll()
        {
            // Rebuilds the output on the device AudioRoutingManager currently names. The whole
            // body holds m_playbackLock, so plays, sweeps and stops wait until it ends; cached
            // clips and all volumes are kept, and only playing instances, the mixer and WasapiOut
            // are replaced.
            ReaderLog.Info("reopenAll start. すべてのサウンドに対してm_audioPlayerインスタンスを再作成します。");

            try
            {
                lock (m_playbackLock)
                {
                    // 既存のアクティブサウンドをすべて停止・クリア
                    if (m_activeSounds.Count > 0)
                    {
                        ReaderLog.Info(string.Format("アクティブサウンド {0} 件を停止します。", m_activeSounds.Count));
                        // Every active instance is removed whether or not it is still listed under
                        // a key, and its completion event is set, so PlaySound callers return at
                        // once.
                        foreach (string instanceId in m_activeSounds.Keys.ToList())
                        {
                            if (m_mixerInputs.ContainsKey(instanceId))
                            {
                                m_mixer.RemoveMixerInput(m_mixerInputs[instanceId]);
                                m_mixerInputs.Remove(instanceId);
                            }
                            if (m_activeSounds.ContainsKey(instanceId))
                            {
                                CachedSoundSampleProvider provider = m_activeSounds[instanceId];
                                if (provider.PlaybackCompletedEvent != null)
                                {
                                    provider.PlaybackCompletedEvent.Set();
                                }
                                provider.Dispose();
                                m_activeSounds.Remove(instanceId);
                            }
                        }
                        // The key map is cleared only inside this branch; with no active
                        // instances, leftover ids stay listed, and getSoundStatus treats them as
                        // neither playing nor finished.
                        m_soundKeyToInstanceIds.Clear();
                    }

                    // 既存の WasapiOut とミキサーを停止・破棄
                    if (m_audioPlayer != null)
                    {
                        ReaderLog.Info("既存のWasapiOutを停止・破棄します。");
                        try
                        {
                            m_audioPlayer.Stop();
                            m_audioPlayer.Dispose();
                        }
                        catch (Exception ex)
                        {
                            // Errors while stopping or disposing the old player are logged and
                            // ignored so the rebuild goes on; the field is cleared either way.
                            ReaderLog.Warn("WasapiOutの破棄中にエラーが発生しましたが、処理を続行します。msg=" + ex.Message);
                        }
                        m_audioPlayer = null;
                    }
                    // If a later step returns -1, m_mixer stays null, or after a failed WasapiOut
                    // the new mixer stays without a player, and plays return -1 until a later
                    // reopenAll succeeds.
                    m_mixer = null;
                    ReaderLog.Info("WasapiOutとミキサーの破棄が完了しました。");

                    // 新しいミキサーと WasapiOut を初期化
                    UpdateTargetDeviceId();

                    // ★ 排他モード方針：AppPlaybackDeviceId が未設定の場合はエラー（システム既定にフォールバックしない）
                    if (string.IsNullOrEmpty(m_targetDeviceId))
                    {
                        ReaderLog.Error("AppPlaybackDeviceId が未設定です。SoundController はシステムデバイスを使用しません。");
                        return -1;
                    }

                    // Same lookup as in Open: only an active render endpoint whose ID equals the
                    // stored id qualifies.
                    MMDeviceEnumerator deviceEnum = new MMDeviceEnumerator();
                    MMDevice outputDevice = deviceEnum.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active)
                        .FirstOrDefault(d => d.ID == m_targetDeviceId);

                    if (outputDevice == null)
                    {
                        // Unlike Open, nothing is dropped from the cache here, since cached clips
                        // do not depend on the device.
                        ReaderLog.Error("指定されたデバイス ID が見つかりません: " + m_targetDeviceId);
                        return -1;
                    }

                    ReaderLog.Info("音声再生デバイス (占有モード + ソフトウェアミキシング): " + outputDevice.FriendlyName + " (ID=" + m_targetDeviceId + ")");

                    // 音声ミキサーを再初期化
                    WaveFormat mixerWaveFormat = AudioFormatConstants.StandardFormat;
                    // The new mixer matches the one built in Open: StandardFormat, with ReadFully
                    // so the output keeps running on silence.
                    m_mixer = new MixingSampleProvider(mixerWaveFormat);
                    m_mixer.ReadFully = true;
                    ReaderLog.Info(string.Format("ミキサー再初期化完了。WaveFormat={0}Hz, {1}ch", mixerWaveFormat.SampleRate, mixerWaveFormat.Channels));

                    // WasapiOut を排他モードで再初期化
                    try
                    {
                        m_audioPlayer = new WasapiOut(outputDevice, AudioClientShareMode.Exclusive, true, 100);
                        m_audioPlayer.Init(m_mixer);
                        ReaderLog.Info("✓ WasapiOut created in EXCLUSIVE mode with device: " + outputDevice.FriendlyName);
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn("占有モードでの初期化に失敗しました。共有モードにフォールバックします。msg=" + ex.Message);
                        m_audioPlayer?.Dispose();
                        m_audioPlayer = null;
                        try
                        {
                            m_audioPlayer = new WasapiOut(outputDevice, AudioClientShareMode.Shared, false, 100);
                            m_audioPlayer.Init(m_mixer);
                            ReaderLog.Info("✓ WasapiOut created in SHARED mode (fallback) with device: " + outputDevice.FriendlyName);
                        }
                        catch (Exception ex2)
                        {
                            ReaderLog.Error("共有モードでの初期化も失敗しました。msg=" + ex2.Message);
                            m_audioPlayer?.Dispose();
                            m_audioPlayer = null;
                            return -1;
                        }
                    }

                    // Output starts before the uncached clips are loaded; clips loaded below can
                    // be played right away, because a play only needs the clip cached and the
                    // output present.
                    m_audioPlayer.Play();
                    ReaderLog.Info("WasapiOut再初期化完了。ミキサーを起動しました。");

                    // 未読み込みの音源を読み込む
                    foreach (var item in m_soundInfoDic.Where(i => !string.IsNullOrEmpty(i.Value.FileName) && !m_cachedSounds.ContainsKey(i.Key)).ToList())
                    {
                        // Loads one by one, under the lock, every registered entry not in the
                        // cache, such as keys removed by Close or never loaded after a failed
                        // first Open; a failed load is logged inside OpenCacheOnly and does not
                        // change the 0 result.
                        OpenCacheOnly(item.Key, item.Value.FileName);
                    }

                    ReaderLog.Info(string.Format("reopenAll完了。キャッシュ済みサウンド数={0}, 音量設定は維持されています。", m_cachedSounds.Count));
                }

                return 0;
            }
            catch (Exception ex)
            {
                ReaderLog.Error(string.Format("reopenAllでエラーが発生しました。msg={0}", ex));
                return -1;
            }
        }

        /// <summary>
        /// リソースの破棄処理（NAudio.Wasapi 実装 - ミキサー方式）
        /// </summary>
        /// <param name="disposing">マネージドオブジェクト破棄フラグ。</param>
        protected virtual void Dispose(bool disposing)
        {
            // 破棄処理がされていなければ
            if (!this.m_disposedValue)
            {
                // 破棄対象がマネージドオブジェクトであれば
                if (disposing)
                {
                    // ステータスチェックタイマーを停止
                    if (m_statusCheckTimer != null)
                    {
                        // Change to Infinite stops further ticks before Dispose; Timer.Dispose()
                        // without a wait handle does not wait for a callback already running,
                        // which may still contend for m_playbackLock during the teardown below.
                        m_statusCheckTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                        m_statusCheckTimer.Dispose();
                        m_statusCheckTimer = null;
                        ReaderLog.Info("SoundController: ステータスチェックタイマーを停止しました。");
                    }

                    // 各種サウンドの開放処理
                    CloseAll();
                    // CloseAll has already released the instances still listed under keys and
                    // their cached clips; clearing m_soundInfoDic now means a later
                    // getSoundStatusALL finds no keys.
                    m_soundInfoDic.Clear();

                    // NAudio.Wasapi 関連リソースを破棄
                    lock (m_playbackLock)
                    {
                        // アクティブなサンプルプロバイダを破棄
                        foreach (CachedSoundSampleProvider sampleProvider in m_activeSounds.Values)
                        {
                            // This loop reaches the instances CloseAll could not, because they
                            // were no longer listed under a key, such as fading ones; Close
                            // removed the ones it disposed from m_activeSounds, so none is
                            // disposed twice.
                            if (sampleProvider != null)
                            {
                                // PlaybackCompletedEvent を解放
                                if (sampleProvider.PlaybackCompletedEvent != null)
                                {
                                    sampleProvider.PlaybackCompletedEvent.Set(); // 待機スレッドを解放してから Dispose
                                }
                                sampleProvider.Dispose();
                            }
                        }

                        if (m_audioPlayer != null)
                        {
                            // The output is stopped and disposed only after all inputs are
                            // released, and every dictionary is then emptied so the object keeps
                            // no audio data.
                            m_audioPlayer.Stop();
                            m_audioPlayer.Dispose();
                            m_audioPlayer = null;
                        }

                        m_mixer = null;
                        m_activeSounds.Clear();
                        m_mixerInputs.Clear();
                        m_soundKeyToInstanceIds.Clear();
                        m_cachedSounds.Clear();
                    }
                }
                // 破棄を示すフラグをON
                this.m_disposedValue = true;
            }
        }

        /// <summary>
        /// サウンド制御の終了処理（NAudio.Wasapi 実装 - ミキサー方式）
        /// </summary>
        /// <remarks>
        /// サウンド制御の終了処理を実行します。
        /// </remarks>
        public void Dispose()
        {
            // 実体がDispose(disposing: true)
            Dispose(true);
            // The flag set in Dispose(bool) makes repeated Dispose calls do nothing.
            GC.SuppressFinalize(this);
        }
    }
}
