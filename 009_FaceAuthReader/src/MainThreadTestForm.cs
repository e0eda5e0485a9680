/*
 * Lets an operator act as the peer of a MainThread owner by hand. An event is picked from
 * cmbMainEvents, and event_execute builds the matching CommMessage, fills its body from fixed
 * values and from the form's controls, and passes it to fOwner.sendMessage. Alongside, makePipe
 * connects a ProcessConnector over a named pipe on a pool task and starts a worker thread running
 * run. That thread drains the shared ConcurrentQueue each time the AutoResetEvent fires, shows
 * each message ID and, in auto mode, answers init, mode-check and card-monitoring-stop requests
 * through the same event_execute path. setComment moves every console write onto the UI thread.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
using System.Collections.Generic;
using EvdeLio;
using HardwareDriver;

using System.Linq;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace FaceAuthReader
{
    public partial class MainThreadTestForm : Form
    {
        #region 定義
        //ｺﾝｿｰﾙへの出力用
        private delegate void setCommentCallback(string text);
        #endregion
        #region フィールド変数
        //スレッドイベント用AutoResetEventオブジェクト
        internal AutoResetEvent mThisThreadEvent = new AutoResetEvent(false);
        //受信ﾒｯｾｰｼﾞｷｭｰ取り出し処理ループ(自スレッド実施)
        internal ConcurrentQueue<CommMessage> mThisThreadRcvQueue = new ConcurrentQueue<CommMessage>();
        //プロセス間通信クラス
        private ProcessConnector mProcConnector;
        //自スレッドの処理状態
        internal bool thisThreadStatus = true;
        // 制御中のモードの番号
        int selectMode;
        #endregion

        #region 定義リスト・定数

        /// <summary>
        /// 資格確認 復帰値リスト
        /// </summary>
        private static readonly ReadOnlyCollection<KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>> DEF_MAIN_ON_SHIKAKU_LIST =
            Array.AsReadOnly(new[] {
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS, "正常終了/成功"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.SUCCES_ABOUT_TO_EXPIRE, "成功。証明書有効期限 3 か月以内"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_INVALIDATION, "利用者証明用電子証明書失効"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_EXPIRED, "利用者証明用電子証明書有効期限切れ"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.UNSURPPORTED_IC_CARD_OR_TICKET_CONFIRMATION_AP_NOT_CARD_VERSION, "対応しているカードバージョンではない"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.CARD_ACCESS_ERROR, "カードアクセスでエラーが発生した"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.CARD_NOT_FOUND, "カードが見つからない"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.CARD_FORMAT_ERROR, "カード書式エラー"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.UNSURPPORTED_IC_CARD_OR_TICKET_CONFIRMATION_AP_NOT_FOUND, "対応しているICカードではない"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED, "暗証番号が閉塞したか、既に閉塞していた"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBERB_BLOCKED, "照合番号Bが正しくない(閉塞)"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.INSURER_INQUIRY, "資格確認情報の取得に失敗"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.INSURER_INQUIRY_NWS, "資格が無効"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.NO_LINKING_INFO, "紐付け情報が存在しない"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.FIRST_LINK_FAILED, "登録に失敗"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.LINK_NOT_EXIST, "登録する保険情報が取得できない"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.CREDENTIALS_NOT_EXIST, "登録する保険情報が取得できない(NWS)"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.MNP_MAINTENANC, "マイナポータルが計画停止中"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.CANCEL, "キャンセルにより処理を中断"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_1_MORE_TIME, "暗証番号、外部認証、照合番号Bが正しくない(あと1回で閉塞)"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_2_MORE_TIME, "暗証番号、外部認証、照合番号Bが正しくない(あと2回で閉塞)"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_3_MORE_TIME, "暗証番号、外部認証、照合番号Bが正しくない(あと3回で閉塞)"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_4_MORE_TIME, "暗証番号、外部認証、照合番号Bが正しくない(あと4回で閉塞)"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_5_MORE_TIME, "暗証番号、外部認証、照合番号Bが正しくない(あと5回で閉塞)"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_6_MORE_TIME, "暗証番号、外部認証、照合番号Bが正しくない(あと6回で閉塞)"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_7_MORE_TIME, "暗証番号、外部認証、照合番号Bが正しくない(あと7回で閉塞)"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_8_MORE_TIME, "暗証番号、外部認証、照合番号Bが正しくない(あと8回で閉塞)"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_9_MORE_TIME, "暗証番号、外部認証、照合番号Bが正しくない(あと9回で閉塞)"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_MORE_TIME, "暗証番号、外部認証、照合番号Bが正しくない(再試行可能)"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.K_SIGNATURE_VERIFIVATION_FAILED, "券面事項確認公開鍵証明書_Kの署名検証に失敗した"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.PUBLIC_KEY_FAILED, "内部認証用公開鍵の署名検証に失敗した"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.VOUCHER_MATTERS_FAILED, "券面事項情報署名の署名検証に失敗した"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.AUTHENTICATION_FAILED, "内部認証結果の署名検証に失敗した"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.T_INTERNAL_ERROR, "内部エラー"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.PARAMETER_ERROR, "パラメータエラー"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.CONNECT_ERROR, "通信エラー"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.NOT_INIT, "初期化が未"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.MODE_CHANGE, "処理中に無人運転モードまたは暗証番号認証固定モードに変更されたため処理を終了する"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.DIRECTORY_OUTPUT_ERROR, "ディレクトリへの出力エラー"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.Q_UNKNOWN_ERROR, "資格確認端末予期せぬエラー"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_INVALIDATION, "機関認証用電子証明書失効"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.LACK_OF_MEMORY, "メモリが不足している"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.CERTIFICATE_FAILED, "証明書認証に失敗した"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_EXPIRED, "機関認証用電子証明書が取得できない"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.LOGIN_FAILURE, "ログイン失敗"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.READER_NOT_FOUND, "リーダライタが見つからない"),
                new KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string>(CommConst.DEF_CONNECTION_RESULT_CODE.GET_PRESCRIPTION_LIST_FAILED, "処方箋一覧取得失敗"),
            });

        /// <summary>
        /// 認証スレッド 入力信号名リスト
        /// </summary>
        private static readonly ReadOnlyCollection<KeyValuePair<MainThread.DEF_MEVT, string>> DEF_MAIN_MEVT_LIST =
            Array.AsReadOnly(new[] {
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E00_START_UP, "AP起動"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E01_SETUP_RES, "初期化応答 通信スレッド 正常"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E01_SETUP_RES, "初期化応答 通信スレッド 異常"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E02_FIND_ICCARD_RES, "ICカード検知応答 残試行回数 2回"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E02_FIND_ICCARD_RES, "ICカード検知応答 残試行回数 1回"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E02_FIND_ICCARD_RES, "ICカード検知応答 残試行回数 0回"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E03_AUTH_SYS, "認証方式選択通知 正常 顔認証"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E03_AUTH_SYS, "認証方式選択通知 正常 PIN認証"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E04_OCR_RES, "OCR処理応答 正常"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E05_GET_FACE_RES, "顔写真取得応答"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E06_FEATURE_QUANTITY_RES, "顔写真特徴量抽出応答 成功(品質値：OK)"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E08_FA_RES, "顔照合応答 成功(顔照合スコア：OK 品質値：OK)"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E10_AUTH_NOPIN_RES, "PIN無認証応答"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E12_PIN_INPUT, "PIN認証入力通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E13_AUTH_PIN_RES, "PIN有認証結果通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E14_CONF_AGREE, "同意確認通知(特定健診情報) 同意する"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E14_CONF_AGREE, "同意確認通知(特定健診情報) 同意しない"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E15_CONF_VARIDITY, "有効期限確認通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E16_GET_AGREE, "同意取得通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E17_EXPENSIVE, "高額療養費制度利用選択通知 限度額情報"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E17_EXPENSIVE, "高額療養費制度利用選択通知 特定疾病療養受療証"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E17_EXPENSIVE, "高額療養費制度利用選択通知 提供しない"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E18_EJECT, "イジェクト通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E19_STOP_MONITORING_CARD_RES, "カード監視停止応答 正常"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E19_STOP_MONITORING_CARD_RES, "カード監視停止応答"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E20_CHECK_MODE_RES, "モード確認応答 正常 無人運転モード"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E20_CHECK_MODE_RES, "モード確認応答 正常 PIN認証固定モード"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E20_CHECK_MODE_RES, "モード確認応答 正常 目視確認モード"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E20_CHECK_MODE_RES, "モード確認応答 異常(内部エラー)"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E21_VISUALLYAUTH_RES, "目視確認応答"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E22_FIRST_REGIST_RECEPTION, "初回紐付け受付通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E23_FIRST_REGIST_RES, "初回紐付け通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E24_FIRST_REGIST_COMPLLETE_RES, "初回紐付け応答"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E25_FIRST_REGIST_EXIT_RES, "利用登録完了通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E26_FA_TIMEOUT, "顔認証タイマタイムアウト"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E27_BUZZER_TIMEOUT, "ブザー鳴動タイマタイムアウト"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E28_ROTATION_TIMEOUT, "ローテーションタイマタイムアウト"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E29_WAITING_CONNECT_TIMEOUT, "接続待ちタイマタイムアウト"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E30_ERROR_NOTIFICATION, "エラー通知 タイプ1"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E30_ERROR_NOTIFICATION, "エラー通知 タイプ2"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E31_CANCELLATION, "中止ボタン選択通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E32_EXIT_APP, "プロセス停止通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E34_CONF_AGREE_PHARM, "同意確認通知(薬剤情報） 同意する"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E34_CONF_AGREE_PHARM, "同意確認通知(薬剤情報） 同意しない"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E35_CONNECTION_PROCESS_TIMEOUT, "通信プロセスタイマタイムアウト"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E36_RECORD_INSURANCE_ASYNC_RES, "資格確認と証跡の出力応答 "),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E36_RECORD_INSURANCE_ASYNC_RES, "資格確認と証跡の出力応答 ディレクトリへの出力エラー"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E37_CONF_AGREE_DIAGNOSIS, "同意確認通知(診療情報) 同意する"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E37_CONF_AGREE_DIAGNOSIS, "同意確認通知(診療情報) 同意しない"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E38_PRESCRIPTION_ISSUANCE_FORM, "電子処方箋発行方式選択通知　紙"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E38_PRESCRIPTION_ISSUANCE_FORM, "電子処方箋発行方式選択通知　電子"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E39_SELECT_KIND_OF_PRESCRIPTION, "電子処方箋取得応答　成功　複数"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E39_SELECT_KIND_OF_PRESCRIPTION, "電子処方箋取得応答　成功　1件"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E39_SELECT_KIND_OF_PRESCRIPTION, "電子処方箋取得応答　成功　0件"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E40_SELECT_ALL_OR_NOT, "電子処方箋個別選択通知　個別選択"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E40_SELECT_ALL_OR_NOT, "電子処方箋個別選択通知　全件選択"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E41_SELECT_PRESCRIPTIONT, "電子処方箋選択通知　0件"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E41_SELECT_PRESCRIPTIONT, "電子処方箋選択通知　1件"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E41_SELECT_PRESCRIPTIONT, "電子処方箋選択通知　複数件　有効期限切れあり"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E42_CONF_AGREE_OPERATION, "同意確認通知(手術情報) 同意する"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E42_CONF_AGREE_OPERATION, "同意確認通知(手術情報) 同意しない"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E43_REFILL_NO_SUPPORTED, "リフィル処方箋確認通知 対応"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E43_REFILL_NO_SUPPORTED, "リフィル処方箋確認通知 未対応"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E44_PUBLICLY_FUNDED, "医療費助成情報利用確認通知 利用する"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E44_PUBLICLY_FUNDED, "医療費助成情報利用確認通知 利用しない"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E45_INCLUSIVE_CONSENT, "包括同意確認通知 同意する"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E45_INCLUSIVE_CONSENT, "包括同意確認通知 同意しない"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E46_INHERITANCE_CONFIMATION, "同意情報継承確認通知 継承する"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E46_INHERITANCE_CONFIMATION, "同意情報継承確認通知 継承しない"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E47_CONSENT_INFORMATION_CONFIRMATION, "同意状況確認通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E48_CONSENT_INFORMATION_RETURN, "同意状況確認完了通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E49_CERTIFICATE_INVALIDATION_NEXT, "電子証明書有効期限切れ(資格有効)通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E50_SELECT_REFERRAL, "診療情報提供書選択通知 0件"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E50_SELECT_REFERRAL, "診療情報提供書選択通知 1件"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E50_SELECT_REFERRAL, "診療情報提供書選択通知 複数件"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E51_SELECT_REFERRAL_RETURN, "診療情報提供書一覧選択やり直し通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E52_SELECT_KIND_OF_PRESCRIPTION_RETURN, "処方箋個別選択画面やり直し通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E53_SP_USAGE, "スマホ利用通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E54_STAFF_MODE, "職員モード通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E55_OPERATION_ABORT, "操作中止通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E56_SP_SELECT, "スマホ選択通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E57_SP_SCAN_RETRY, "スマホ読み取りやり直し通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E58_SP_PIN_INPUT, "スマホPIN認証入力通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E59_SP_PIN_RETRY, "スマホPIN入力やり直し通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E60_SP_EXISTS_RES, "スマホ存在確認応答 成功"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E60_SP_EXISTS_RES, "スマホ存在確認応答 失敗"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E61_SP_PIN_INPUT_RES, "スマホPIN認証応答 成功"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E61_SP_PIN_INPUT_RES, "スマホPIN認証応答 失敗"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E62_SP_FACE_AUTH_RES, "スマホ生体認証応答 成功"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E62_SP_FACE_AUTH_RES, "スマホ生体認証応答 失敗"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E63_SP_EJECT, "スマホイジェクト通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E64_SP_MONITORING_STOP_RES, "スマホ監視停止応答 正常"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E64_SP_MONITORING_STOP_RES, "スマホ監視停止応答 異常"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E65_CERTIFICATE_NUMBER_INPUT, "認証番号入力通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E66_PASSCODE_VERIFY_RES, "パスコード検証応答 成功"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E66_PASSCODE_VERIFY_RES, "パスコード検証応答 失敗"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E67_SUBSIDY_LIST, "医療費助成受給者証一覧確認通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E68_SUBSIDY_INFO_PROVIDE, "医療費助成受給者証情報提供確認通知 提供する"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E68_SUBSIDY_INFO_PROVIDE, "医療費助成受給者証情報提供確認通知 提供しない"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E69_SUBSIDY_SELECT, "医療費助成受給者証選択通知 0件"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E69_SUBSIDY_SELECT, "医療費助成受給者証選択通知 1件"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E69_SUBSIDY_SELECT, "医療費助成受給者証選択通知 複数件"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E70_OPERATION_END, "操作終了通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E71_CARDREADER_CONNECT_RES, "汎用カードリーダー接続確認応答 接続"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E71_CARDREADER_CONNECT_RES, "汎用カードリーダー接続確認応答 未接続"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E72_SUBSIDY_SELECT_RESET, "医療費助成受給者証選択やり直し通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E73_STAFF_VISUALLY_GUIDE, "職員目視案内通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E74_SP_LEFT_BEHIND_RES, "スマホ設置確認応答 設置あり"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E74_SP_LEFT_BEHIND_RES, "スマホ設置確認応答 設置なし"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E75_PIPE_DISCONNECTED_NOTIFY, "通信プロセス異常応答"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E76_DISPLAY_CHANGE, "画面切り替え通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E77_READER_POWER_OFF, "端末電源オフ通知"),
                new KeyValuePair<MainThread.DEF_MEVT, string>(MainThread.DEF_MEVT.E78_READER_REBOOT, "端末再起動通知"),
            });
        #endregion

        /// <summary>
        /// 情報表示文字設定
        /// </summary>
        /// <param name="text">設定文字</param>
        public void setComment(string text)
        { 
            // Console updates arrive both from the UI thread (event handlers) and from the run
            // worker thread. Any exception thrown while marshalling or setting the text is caught
            // here and logged as a warning, so a failed display never breaks out of run's message
            // loop or out of a button or combo handler.
            try
            {
                // InvokeRequired is true when the caller is not the thread that created the
                // console, for example run on the worker thread. Invoke then calls setComment
                // again on the UI thread with the same text and blocks the caller until that
                // second call returns, so only the else branch ever touches the control.
                if (mainConsole.InvokeRequired)
                {
                    // 非同期用のデリゲートを生成する
                    setCommentCallback d = new setCommentCallback(setComment);
                    // 作成したデリゲートを使用して、処理を実行する
                    this.Invoke(d, new object[] { text });
                }
                else { 
                    // Null or empty text leaves both the console and Comment untouched, so
                    // setComment("") does nothing; it never clears the console.
                    if (!string.IsNullOrEmpty(text))
                    {
                        // Assigning Text replaces the whole console content instead of appending
                        // to it, so only the latest line is visible and each call overwrites what
                        // the previous message or event wrote. The Environment.NewLine that
                        // event_execute adds only leaves a trailing line break. Comment is reset
                        // to empty after every shown text.
                        mainConsole.Text = text;
                        //テキストをﾘｾｯﾄ
                        Comment = "";
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the text that failed to show is not
                // written to the log.
                ReaderLog.Warn("control setting error. msg={0}", ex.Message);
            }
        }

        /// <summary>
        /// Message表示文字設定
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Every message built by event_execute and EjectButton_Click is handed to sendMessage on
        /// this owner. Nothing in this form assigns it, so the code that creates the form has to
        /// set it before the operator picks an event and before run can answer a request in auto
        /// mode; until then sendMessage would be called on null.
        /// </summary>
        public MainThread fOwner { get; set; }

        /// <summary>
        /// Order in the constructor matters: the controls must exist before the lists are copied
        /// into them, and both combo boxes get their first selection before makePipe starts the
        /// worker thread, because run reads autoModeCheckBox and selectMode as soon as the first
        /// request is queued.
        /// </summary>
        public MainThreadTestForm()
        {
            InitializeComponent();

            // The blank first item lets cmbMainEvents sit at index 0 with no event chosen.
            // cmbMainEvents_SelectedIndexChanged therefore ignores index 0 and subtracts one from
            // every other index to reach DEF_MAIN_MEVT_LIST; without this item every selection
            // would map to the next event in the list.
            this.cmbMainEvents.Items.Add("");
            // Items are added in DEF_MAIN_MEVT_LIST order. Several entries share one DEF_MEVT key,
            // for example E01_SETUP_RES twice and E02_FIND_ICCARD_RES three times, so the display
            // text and not the key is what event_execute uses to choose which variant of a message
            // to build. Each text must therefore match its case label in event_execute exactly.
            foreach (KeyValuePair<MainThread.DEF_MEVT, string> kvp in DEF_MAIN_MEVT_LIST)
            {
                this.cmbMainEvents.Items.Add(kvp.Value);
            }

            // The return-code descriptions go in DEF_MAIN_ON_SHIKAKU_LIST order with no blank
            // item, so onShikakuComboBox.SelectedIndex is used directly as an index into that list
            // wherever a response carries retCode, errorCode, errorDetail or pictResult.
            // Reordering either the list or these items would make every such response report a
            // different code than the one shown.
            foreach (KeyValuePair<CommConst.DEF_CONNECTION_RESULT_CODE, string> kvp in DEF_MAIN_ON_SHIKAKU_LIST)
            {
                this.onShikakuComboBox.Items.Add(kvp.Value);
            }

            // Index 0 is the first list entry, SUCCESS, so every response built before the
            // operator changes this combo reports success.
            this.onShikakuComboBox.SelectedIndex = 0;
            // Index 0 is the first of the three designer items, unmanned mode; selectMode also
            // starts at 0, so run answers a mode check with the unmanned mode until the operator
            // picks another item.
            this.modeComboBox.SelectedIndex = 0;

            // makePipe returns at once: the pipe connection continues on a pool task and message
            // handling on its own thread, both sharing thisThreadStatus with this form.
            makePipe();

            // Runs after makePipe, so the pipe task and the worker thread are already started when
            // these calls are made.
            readRegistry();
        }

        /// <summary>
        /// 呼び出しプロセスとのNamedPipeを生成する
        /// </summary>
        private void makePipe()
        {
            // Every running process named ConnectionProcess is killed before a new pipe client is
            // created, so the connection attempt below does not meet a process left over from an
            // earlier session. Each kill is logged before and after.
            foreach (System.Diagnostics.Process connectedProcess in System.Diagnostics.Process.GetProcessesByName("ConnectionProcess"))
            {
                ReaderLog.Info("old ConnectionProcess Kill start");
                // WaitForExit with an int argument waits at most that many milliseconds, so a
                // process that does not exit in time cannot hold up construction; the loop moves
                // on to the next process either way.
                connectedProcess.Kill();
                //終了する
                connectedProcess.WaitForExit(Configure.DEF_PROCESS_EXIT_WAIT_TIME);
                ReaderLog.Info("old ConnectionProcess Kill end");
            }

            // The same Configure member is also passed to tempRegistry in readRegistry; here its
            // value names the pipe the client connects to.
            string mStrPipeName = Configure.DEF_FAREADER_PIPE_BASE_NAME;

            //定数類の初期化
            EvdeLio.CommConst.constInit();

            // Logged before the connection task starts, so this line appears even if the
            // connection never succeeds.
            ReaderLog.Info("Form Pipe Connect start.Pipe={0}", mStrPipeName);
            // Connecting runs on a pool task so the constructor, and so the window, is not held up
            // while the pipe is retried. The task shares thisThreadStatus with run: once run
            // clears that flag, the retry loop also stops after its current attempt.
            Task.Run(() =>
            {
                // -1 marks "not yet connected"; only a return of 0 from createClientProcessComm
                // counts as success, and any other value leads to another attempt.
                int iRetCode = -1;
                do
                {
                    //クラスが生成されていなかったらnewしておく
                    if (mProcConnector == null)
                    {
                        // The connector is given the same AutoResetEvent and ConcurrentQueue that
                        // run waits on and drains. run reads messages only from this queue and
                        // only after this event fires, so these two objects are the channel
                        // through which the connector can hand messages to this form.
                        mProcConnector = new ProcessConnector(mThisThreadEvent, mThisThreadRcvQueue);
                    }
                    // The call is made with the pipe name read from Configure; its result alone
                    // decides whether the loop repeats.
                    iRetCode = mProcConnector.createClientProcessComm(mStrPipeName, true);

                    // On failure the connector is closed in case it connected partway, then
                    // dropped, so each retry starts with a freshly constructed ProcessConnector
                    // rather than reusing a half-open one.
                    if (iRetCode != 0)
                    {
                        //プロセスを閉じる(もし接続できていたら)
                        mProcConnector.closeConnectProcess();
                        // Setting the field to null makes the null check above create a new
                        // connector on the next pass, and lets run skip closeConnectProcess if the
                        // loop ends without a connection.
                        mProcConnector = null;
                        // One log line per failed attempt; with no delay between attempts, a pipe
                        // that stays unavailable produces one line per retry.
                        ReaderLog.Info("Pipe Connect retry.");
                    }
                } while (iRetCode != 0 && thisThreadStatus == true);

                // After the loop iRetCode is 0 unless thisThreadStatus was cleared first, so the
                // success line is logged only when a connection was made while the form was still
                // running.
                if (iRetCode == 0 && thisThreadStatus == true)
                {
                    ReaderLog.Info("Pipe Connect ok.");
                }
            });

            // The message loop gets its own named thread instead of a pool task. IsBackground is
            // left at its default of false, so this thread keeps the process alive until run
            // returns, which happens only once thisThreadStatus is false.
            Thread tmpThLocal = new Thread(new ThreadStart(this.run))
            {
                Name = "MaiThreadTestForm"
            };
            tmpThLocal.Start();

        }
        
        /// <summary>
        /// Looks an event up by its display text, which is how run's automatic replies reuse
        /// exactly the code path of a manual choice in cmbMainEvents. Every DEF_MAIN_MEVT_LIST
        /// entry whose Value equals selectEvent is passed to event_execute; a text with no match
        /// sends nothing and writes nothing to the console, so the strings passed from run must
        /// match the list text character for character.
        /// </summary>
        private void executeEvent(string selectEvent)
        {
            foreach (KeyValuePair<MainThread.DEF_MEVT, string> kvp in DEF_MAIN_MEVT_LIST)
            {
                if (kvp.Value == selectEvent)
                {
                    event_execute(kvp);
                }
            }
        }

        /// <summary>
        /// スレッド実行処理(Run)
        /// </summary>
        private void run()
        {
            //起動要因待ち
            while (thisThreadStatus == true)
            {
                //スレッドイベントを待つ。待てるならここを通る。
                if (mThisThreadEvent.WaitOne(1000) == true)
                {
                    //キューが空になるまで回す
                    while (mThisThreadRcvQueue.Count() != 0)
                    {
                        // All queued messages are drained per wake-up because an AutoResetEvent
                        // that is Set several times before WaitOne returns releases the waiter
                        // only once; handling a single message per signal would leave the rest in
                        // the queue until some later Set.
                        CommMessage data;
                        // Count was non-zero, so a failed TryDequeue ends the worker: clearing
                        // thisThreadStatus stops this loop and the outer wait loop, and also ends
                        // the pipe retry task if it is still running. The connector is then closed
                        // after the loop.
                        if (!mThisThreadRcvQueue.TryDequeue(out data))
                        {
                            //データを引っこ抜けない異常
                            thisThreadStatus = false;
                            break;
                        }
                        
                        // Each message is logged and shown before any reply, so it appears in the
                        // console even when auto mode is off.
                        ReaderLog.Info("Message Peek. MessageID = {0}", data.head.messageID);

                        outputComment(data.head.messageID);

                        // With auto mode off, received messages are only displayed and the
                        // operator answers them by choosing events in cmbMainEvents. The check box
                        // is read per message, so toggling it takes effect for the next message.
                        if (autoModeCheckBox.Checked)
                        {
                            // Only three request IDs are answered automatically; every other
                            // message ID passes through this switch without a reply.
                            switch (data.head.messageID)
                            {
                                // 初期化要求受信
                                case CommMessage.DEF_MSGID_INIT_REQ:
                                    // Answers an init request with the connection-thread success
                                    // variant, which carries the four DispFlg check box states;
                                    // for example, ticking DiseasesDispFlg before the request
                                    // arrives makes the reply carry diseasesDispFlg true.
                                    executeEvent("初期化応答 通信スレッド 正常");
                                    break;
                                // モード確認要求受信
                                case CommMessage.DEF_MSGID_CHECK_MODE_REQ:
                                    // selectMode holds the raw index of modeComboBox, whose items
                                    // are unmanned, PIN-fixed and visual check in that order.
                                    // Choosing the second item gives 1, so the reply carries
                                    // MODE_PIN.
                                    switch (this.selectMode)
                                    {
                                        // 無人運転モード
                                        case 0:
                                            executeEvent("モード確認応答 正常 無人運転モード");
                                            break;
                                        // 暗証番号認証固定モード
                                        case 1:
                                            executeEvent("モード確認応答 正常 PIN認証固定モード");
                                            break;
                                        // 目視確認モード
                                        case 2:
                                            executeEvent("モード確認応答 正常 目視確認モード");
                                            break;
                                        // A selectMode outside 0 to 2, such as -1 from text typed
                                        // into the editable mode combo, sends no mode reply and
                                        // only shows this message.
                                        default:
                                            setComment("想定外のモード");
                                            break;
                                    }
                                    break;
                                //カード監視停止要求
                                case CommMessage.DEF_MSGID_STOP_MONITORING_CARD_REQ:
                                    // Always replies with the SUCCESS variant; the list's plain
                                    // card-monitoring-stop entry is never used here.
                                    executeEvent("カード監視停止応答 正常");
                                    break;
                            }
                        }
                    }
                }

            }

            // Reached only after thisThreadStatus becomes false, either through a failed dequeue
            // or from elsewhere. mProcConnector is null here if the retry task never connected or
            // had just discarded a failed connector, and in that case nothing is closed.
            if (mProcConnector != null)
            {
                //プロセスを閉じる
                mProcConnector.closeConnectProcess();
            }
        }

        /// <summary>送受信メッセージをｺﾒﾝﾄに出力
        /// 送受信メッセージをｺﾒﾝﾄに出力
        /// </summary>
        /// <param name="messageID">メッセージID</param>
        private void outputComment(UInt32 messageID)
        {
            // Maps a received message ID to a fixed label and shows it through setComment, which
            // also lets it run from the worker thread. IDs not listed below, including any
            // response ID, get the default label, so every received message produces a console
            // line.
            String strComment = "";

            //ﾒｯｾｰｼﾞIDで分岐
            switch (messageID)
            {
                // 初期化要求受信
                case CommMessage.DEF_MSGID_INIT_REQ:
                    // Labels follow the request IDs that run answers automatically and the other
                    // requests the connection thread can send.
                    strComment = "初期化要求";
                    break;
                // ICカード検知要求受信
                case CommMessage.DEF_MSGID_ICCARD_CHECK_REQ:
                    strComment = "ICカード検知要求";
                    break;
                // 顔写真取得要求受信
                case CommMessage.DEF_MSGID_GET_FACE_PICT_REQ:
                    strComment = "顔写真取得要求";
                    break;
                // PIN無認証要求受信
                case CommMessage.DEF_MSGID_NOPIN_AUTH_REQ:
                    strComment = "PIN無認証要求";
                    break;
                // PIN有認証要求受信
                case CommMessage.DEF_MSGID_PIN_AUTH_REQ:
                    strComment = "PIN有認証要求";
                    break;
                // 目視確認要求受信
                case CommMessage.DEF_MSGID_VISUALLY_CHECK_REQ:
                    strComment = "目視確認要求";
                    break;
                // カード監視停止要求受信
                case CommMessage.DEF_MSGID_STOP_MONITORING_CARD_REQ:
                    strComment = "カード監視停止要求";
                    break;
                // PIN無認証初回紐付け要求受信
                case CommMessage.DEF_MSGID_NO_PIN_AUTH_FIRST_REQ:
                    strComment = "PIN無認証初回紐付け要求";
                    break;
                // モード確認要求受信
                case CommMessage.DEF_MSGID_CHECK_MODE_REQ:
                    strComment = "モード確認要求";
                    break;
                // AP異常通知受信
                case CommMessage.DEF_MSGID_PIPE_DISCONNECTED_NOTIFY:
                    strComment = "AP異常通知";
                    break;
                // 終了通知受信
                case CommMessage.DEF_MSGID_EXIT_APP_REQ:
                    strComment = "終了通知";
                    break;
                // An unrecognised ID still produces a line, so unexpected traffic shows up in the
                // console instead of being dropped silently.
                default:
                    strComment = "意図しないメッセージID";
                    break;
            }

            // The same prefix is used for every ID. Because setComment replaces the console text,
            // this line overwrites whatever the previous message or event wrote, and the reply
            // written by event_execute right after an automatic answer overwrites this line in
            // turn.
            setComment(string.Format("send Message For ConnectionThread. {0}", strComment));
        }

        /// <summary>
        /// ｽﾚｯﾄﾞ内ﾒｯｾｰｼﾞﾊﾟｯｸにﾒｯｾｰｼﾞｾｯﾄ
        /// </summary>
        /// <param name="msg">処理ﾒｯｾｰｼﾞﾊﾟｯｸ</param>
        public void putQueueMsg(CommMessage msg)
        {
            //ﾒｯｾｰｼﾞｷｭｰに投入
            mThisThreadRcvQueue.Enqueue(msg);
            //ｽﾚｯﾄﾞｲﾍﾞﾝﾄ発火
            mThisThreadEvent.Set();
        }

        /// <summary>
        /// Each call hands one Configure member to a tempRegistry overload, which C# chooses at
        /// compile time from the member's static type: int members bind to one overload and string
        /// members to the other. The calls run once, from the constructor.
        /// </summary>
        private void readRegistry()
        {
            // Login, card reader name and institution code come first, then the screen titles and
            // messages. A Configure member that is renamed or removed stops this method compiling,
            // which keeps this sequence in step with the settings class.
            tempRegistry(Configure.DEF_LOGIN_ID);
            tempRegistry(Configure.DEF_CARD_READER_NAME);
            tempRegistry(Configure.DEF_MEDICAL_INSTITUTION_CODE);
            tempRegistry(Configure.DEF_NAME_LENGTH);
            tempRegistry(Configure.DEF_TIMER_FOR_CARD_ALARM_CARE);
            tempRegistry(Configure.DEF_TIMER_FOR_CARD_ALARM_DO);
            tempRegistry(Configure.DEF_TIMER_FOR_CARD_ALARM_CANCEL);
            tempRegistry(Configure.DEF_TIMER_FOR_ADD_BUZZER);
            tempRegistry(Configure.DEF_OCR_KEY_MATCH_THRESHOLD);
            tempRegistry(Configure.DEF_OCR_NG_THRESHOLD);
            tempRegistry(Configure.DEF_STANDBY_TITLE);
            tempRegistry(Configure.DEF_SELECT_AUTH_PROCESS_TITLE);
            tempRegistry(Configure.DEF_SELECT_AUTH_MESSAGE);
            tempRegistry(Configure.DEF_FACE_AUTH_PROCESS_TITLE);
            tempRegistry(Configure.DEF_FACE_AUTH_NG_TITLE); 
            tempRegistry(Configure.DEF_FACE_AUTH_NG_MESSAGE);
            tempRegistry(Configure.DEF_FACE_AUTH_PIN_CLOSE_MESSAGE);
            tempRegistry(Configure.DEF_PASSWORD_AUTH_PROCESS_TITLE);
            tempRegistry(Configure.DEF_PASSWORD_NG_TITLE);
            tempRegistry(Configure.DEF_PASSWORD_FINAL_INPUT_TITLE);
            tempRegistry(Configure.DEF_PASSWORD_LOCK_TITLE);
            tempRegistry(Configure.DEF_PASSWORD_LOCK_MESSAGE_1);
            tempRegistry(Configure.DEF_PASSWORD_LOCK_MESSAGE_2);
            tempRegistry(Configure.DEF_CONFIRMATION_COMPLETE_TITLE);
            tempRegistry(Configure.DEF_CONFIRMATION_COMPLETE_MESSAGE);
            tempRegistry(Configure.DEF_PROVIDING_LIMIT_INFORMATION_TITLE);
            tempRegistry(Configure.DEF_PROVIDING_LIMIT_INFORMATION_MESSAGE);
            tempRegistry(Configure.DEF_SELECT_INFORMATION_TITLE);
            tempRegistry(Configure.DEF_SELECT_INFORMATION_MESSAGE);
            tempRegistry(Configure.DEF_PROVISION_COMPLETE_TITLE);
            tempRegistry(Configure.DEF_PROVISION_COMPLETE_MESSAGE);
            tempRegistry(Configure.DEF_END_TITLE);
            tempRegistry(Configure.DEF_END_MESSAGE);
            tempRegistry(Configure.DEF_CONFIRMATION_NG_TITLE);
            tempRegistry(Configure.DEF_CONFIRMATION_NG_MESSAGE_1);
            tempRegistry(Configure.DEF_CONFIRMATION_NG_MESSAGE_2);
            tempRegistry(Configure.DEF_EXPIRATION_OF_TERM_TITLE);
            tempRegistry(Configure.DEF_EXPORATION_OF_TERM_MESSAGE_1);
            tempRegistry(Configure.DEF_EXPORATION_OF_TERM_MESSAGE_2);
            tempRegistry(Configure.DEF_OCR_NG_TITLE);
            tempRegistry(Configure.DEF_OCR_NG_MESSAGE);
            tempRegistry(Configure.DEF_UPDATE_NOTIFICATION_TITLE);
            tempRegistry(Configure.DEF_UPDATE_NOTIFICATION_MESSAGE);
            tempRegistry(Configure.DEF_CANCEL_TITLE);
            tempRegistry(Configure.DEF_CANCEL_MESSAGE);
            tempRegistry(Configure.DEF_FORGET_CARD_TITLE);
            tempRegistry(Configure.DEF_FORGET_CARD_MESSAGE);
            tempRegistry(Configure.DEF_FIRST_REGISTRATION_TITLE);
            tempRegistry(Configure.DEF_FIRST_REGISTRATION_MESSAGE);
            tempRegistry(Configure.DEF_HEALTH_INSURANCE_CARD_REGISTRATION_TITLE);
            tempRegistry(Configure.DEF_HEALTH_INSURANCE_CARD_REGISTRATION_MESSAGE);
            tempRegistry(Configure.DEF_HEALTH_INSURANCE_CARD_REGISTRATION_COMPLETE_TITLE);
            tempRegistry(Configure.DEF_HEALTH_INSURANCE_CARD_REGISTRATION_COMPLETE_MESSAGE);
            tempRegistry(Configure.DEF_REGISTRATION_CONPLETE_TITLE);
            tempRegistry(Configure.DEF_REGISTRATION_CONPLETE_MESSAGE);
            tempRegistry(Configure.DEF_REGISTRATION_NG_TITLE);
            tempRegistry(Configure.DEF_REGISTRATION_NG_MESSAGE);
            tempRegistry(Configure.DEF_CARD_RELOCSTION_TITLE);
            tempRegistry(Configure.DEF_STANDUP_MESSAGE);
            tempRegistry(Configure.DEF_NOOPERATION_TITLE);
            tempRegistry(Configure.DEF_NOOPERATION_MESSAGE);
            tempRegistry(Configure.DEF_ENDPROCESSING_MESSAGE);
            tempRegistry(Configure.DEF_REISSUE_MESSAGE);
            tempRegistry(Configure.DEF_MODE_CHANGE_ERROR_MESSAGE);
           
            // Consent-screen, qualification-check and insurance-card registration titles and
            // messages form their own group, each as a title and message pair.
            tempRegistry(Configure.DEF_PHARMCONSENTCONFIRMATION_TITLE);
            tempRegistry(Configure.DEF_PHARMCONSENTCONFIRMATION_MESSAGE);
            tempRegistry(Configure.DEF_HEALTHCONSENTCONFIRMATION_TITLE);
            tempRegistry(Configure.DEF_HEALTHCONSENTCONFIRMATION_MESSAGE);
            tempRegistry(Configure.DEF_CHECKINGQUALIFICATIONS_TITLE);
            tempRegistry(Configure.DEF_CHECKINGQUALIFICATIONS_MESSAGE);
            tempRegistry(Configure.DEF_INVALIDQUALIFIED_TITLE);
            tempRegistry(Configure.DEF_INVALIDQUALIFIED_MESSAGE);
            tempRegistry(Configure.DEF_HEALTHINSURANCECARDREGISTACCEPT_TITLE);
            tempRegistry(Configure.DEF_HEALTHINSURANCECARDREGISTACCEPT_MESSAGE);
           

            // Display size, timers, registration identity and retry settings follow the screen
            // texts.
            tempRegistry(Configure.DEF_DISPLAY_WIDTH);
            tempRegistry(Configure.DEF_DISPLAY_HEIGHT);
            tempRegistry(Configure.DEF_TIMER_FOR_CHECK_MODE);
            tempRegistry(Configure.DEF_TIMER_FOR_WAITING_CONNECTION);
            tempRegistry(Configure.DEF_TIMER_FOR_OPERATION_ALARM);
            tempRegistry(Configure.DEF_TIMER_FOR_CONNECTION_PROCESS);
            tempRegistry(Configure.DEF_TIMER_FOR_CONNECTION_PROCESS_VISUALLY);
            tempRegistry(Configure.DEF_TIMER_FOR_CARD_CHECK_NG);
            tempRegistry(Configure.DEF_REGISTRATION_VENDER_ID);
            tempRegistry(Configure.DEF_REGISTRATION_CLIENT_IPADRESS);
            tempRegistry(Configure.DEF_TIMER_FOR_TOUCH_TIME);

            tempRegistry(Configure.DEF_PERSONAL_INFORMATION);
            tempRegistry(Configure.REG_WRITE_ACCURACY_DATA_WAIT_FOR_EXIT_TIME);
            tempRegistry(Configure.REG_WRITE_ACCURACY_DATA_CHECK_RETRYCOUNT);
            tempRegistry(Configure.DEF_CHECK_CARD_RETRY_MAX_COUNT);
           
            tempRegistry(Configure.DEF_DATA_RESIZE_FLG);
            // Pipe send size and pipe connection wait sit next to the server addresses; the pipe
            // base name below is the same member makePipe uses for the connection.
            tempRegistry(Configure.DEF_NAME_PIPESENDSIZE);
            tempRegistry(Configure.DEF_NAMED_PIPE_CLIENT_CONNECTION_WAIT_TIMER);
            tempRegistry(Configure.DEF_REGISTER_MY_INTRA_IP_ADDRESS);
            tempRegistry(Configure.DEF_SERVER_IP_ADDRESS);
            tempRegistry(Configure.DEF_SERVER_IP_ADDRESS2);
            
            
            tempRegistry(Configure.DEF_FAREADER_PIPE_BASE_NAME); 
            
            tempRegistry(Configure.DEF_ONSHIKAKUB_RETRY_THRESHOLD);
             
            // Camera resolution, device name, type and image timing for the face camera.
            tempRegistry(Configure.DEF_CAMERA_RESOLUTION_X);
            tempRegistry(Configure.DEF_CAMERA_RESOLUTION_Y);
            tempRegistry(Configure.DEF_FACE_CAMERA_DEVICE_NAME);
            tempRegistry(Configure.DEF_TIMER_4_CAMERA_IMAGE);
            tempRegistry(Configure.DEF_NOT_GET_IMAGE_SEC);
            tempRegistry(Configure.DEF_FACE_CAMERA_TYPE);

            //20200207 三次元顔認証対応　INS START 
            tempRegistry(Configure.DEF_3D_CAMERA_IMG_RES_X);
            // Image and depth resolutions, sensor and lens values, and the spoofing-detection
            // parameters, ending with the member that enables detection.
            tempRegistry(Configure.DEF_3D_CAMERA_IMG_RES_Y);
            tempRegistry(Configure.DEF_3D_CAMERA_DPT_RES_X);
            tempRegistry(Configure.DEF_3D_CAMERA_DPT_RES_Y);
            tempRegistry(Configure.DEF_3DCAMERA_SENSOR_SIZE_W);
            tempRegistry(Configure.DEF_3DCAMERA_SENSOR_SIZE_H);
            tempRegistry(Configure.DEF_3DCAMERA_FOCAL_LENGTH);
            tempRegistry(Configure.DEF_3DCAMERA_ALPHA_ANGLE);
            tempRegistry(Configure.DEF_3DCAMERA_BETA_ANGLE);
            tempRegistry(Configure.DEF_SPOOFING_PARAM_DEPTH_MISSING_RATE);
            tempRegistry(Configure.DEF_SPOOFING_PARAM_MIN_FACE_SIZE);
            tempRegistry(Configure.DEF_SPOOFING_PARAM_MAX_FACE_SIZE);
            tempRegistry(Configure.DEF_FACESD_MIN_FACE_DIS_BG);
            tempRegistry(Configure.DEF_FACESD_MIN_FACE_DIS_BODY);
            tempRegistry(Configure.DEF_FACESD_MAX_FACE_DIS_BODY);
            tempRegistry(Configure.DEF_FACESD_FACE_DIVIDE_BODY_NUM);
            tempRegistry(Configure.DEF_FACESD_FACE_SLOPE_BODY_SIZE);
            tempRegistry(Configure.DEF_FACESD_FACE_LR_RANG_SIZE);
            tempRegistry(Configure.DEF_FACESD_PLANE_FACE_SIZE);
            tempRegistry(Configure.DEF_SPOOFING_PARAM_PLANE_DEPTH_MISSING_RATE);
            tempRegistry(Configure.DEF_FACESD_PLANE_FACE_SCORE1);
            tempRegistry(Configure.DEF_FACESD_PLANE_FACE_SCORE2);
            tempRegistry(Configure.DEF_SPOOFING_DETECT_FLAG);
            //20200207 三次元顔認証対応　INS END

            tempRegistry(Configure.DEF_ERRMSG_001);
            // Error message codes; the navigation messages and the no-operation messages that
            // follow reuse many of the same numeric suffixes, so a code such as 001 has both an
            // ERRMSG and a NAVIGATION_ERRMSG member.
            tempRegistry(Configure.DEF_ERRMSG_002);
            tempRegistry(Configure.DEF_ERRMSG_003);
            tempRegistry(Configure.DEF_ERRMSG_004);
            tempRegistry(Configure.DEF_ERRMSG_005);
            tempRegistry(Configure.DEF_ERRMSG_006);
            tempRegistry(Configure.DEF_ERRMSG_007);
            tempRegistry(Configure.DEF_ERRMSG_008);
            tempRegistry(Configure.DEF_ERRMSG_009);
            tempRegistry(Configure.DEF_ERRMSG_010);
            tempRegistry(Configure.DEF_ERRMSG_011);
            tempRegistry(Configure.DEF_ERRMSG_012);
            tempRegistry(Configure.DEF_ERRMSG_013);
            tempRegistry(Configure.DEF_ERRMSG_014);
            tempRegistry(Configure.DEF_ERRMSG_101);
            tempRegistry(Configure.DEF_ERRMSG_102);
            tempRegistry(Configure.DEF_ERRMSG_103);
            tempRegistry(Configure.DEF_ERRMSG_901);
            tempRegistry(Configure.DEF_ERRMSG_902);
            tempRegistry(Configure.DEF_ERRMSG_903);
            tempRegistry(Configure.DEF_ERRMSG_904);
            tempRegistry(Configure.DEF_ERRMSG_900);
            tempRegistry(Configure.DEF_ERRMSG_905);
            tempRegistry(Configure.DEF_ERRMSG_906);
            tempRegistry(Configure.DEF_ERRMSG_XXX907);
            tempRegistry(Configure.DEF_ERRMSG_004_b);
            tempRegistry(Configure.DEF_ERRMSG_016);
            tempRegistry(Configure.DEF_ERRMSG_950);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_001);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_002);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_003);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_004);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_005);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_006);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_007);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_008);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_009);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_010);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_011);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_012);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_013);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_014);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_101);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_102);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_103);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_901);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_902);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_903);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_904);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_905);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_906);
            tempRegistry(Configure.DEF_NAVIGATION_ERRMSG_907);

            tempRegistry(Configure.DEF_NOOPERATION_MESSAGE_007);
            tempRegistry(Configure.DEF_NOOPERATION_MESSAGE_010);
            tempRegistry(Configure.DEF_NOOPERATION_MESSAGE_011);
            tempRegistry(Configure.DEF_NOOPERATION_MESSAGE_012);
            tempRegistry(Configure.DEF_NOOPERATION_MESSAGE_013);
            tempRegistry(Configure.DEF_NOOPERATION_MESSAGE_014);
            tempRegistry(Configure.DEF_NOOPERATION_MESSAGE_101);
            tempRegistry(Configure.DEF_NOOPERATION_MESSAGE_102);
            tempRegistry(Configure.DEF_NOOPERATION_MESSAGE_103);
            tempRegistry(Configure.DEF_NOOPERATION_MESSAGE_901);
            tempRegistry(Configure.DEF_NOOPERATION_MESSAGE_902);
            tempRegistry(Configure.DEF_NOOPERATION_MESSAGE_903);
            tempRegistry(Configure.DEF_NOOPERATION_MESSAGE_904);
            tempRegistry(Configure.DEF_NOOPERATION_MESSAGE_905);
            tempRegistry(Configure.DEF_NOOPERATION_MESSAGE_906);
            tempRegistry(Configure.DEF_NOOPERATION_MESSAGE_XXX907);

            // Face verification thresholds and a timer come first, then face-quality limits in MAX
            // and MIN pairs, one pair for each quality attribute.
            tempRegistry(Configure.DEF_FACE_VERIFY_THRESHOLD_MAX);
            tempRegistry(Configure.DEF_FACE_VERIFY_THRESHOLD_MIN); 
            tempRegistry(Configure.DEF_TIMER4FACE_VERIFICATION_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_CAP_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_CAP_MIN);
            tempRegistry(Configure.DEF_FACE_QUALITY_HAIR_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_HAIR_MIN);

            tempRegistry(Configure.DEF_FACE_QUALITY_SUNGLASS_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_SUNGLASS_MIN);

            tempRegistry(Configure.DEF_FACE_QUALITY_WINK_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_WINK_MIN);

            tempRegistry(Configure.DEF_FACE_QUALITY_EYE_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_EYE_MIN);

            tempRegistry(Configure.DEF_FACE_QUALITY_MASK_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_MASK_MIN);
            tempRegistry(Configure.DEF_FACE_QUALITY_OPENMOUTH_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_OPENMOUTH_MIN);

            tempRegistry(Configure.DEF_FACE_QUALITY_SMILE_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_SMILE_MIN);
            tempRegistry(Configure.DEF_FACE_QUALITY_MOUTH_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_MOUTH_MIN);
            tempRegistry(Configure.DEF_FACE_QUALITY_YAW_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_YAW_MIN);
            tempRegistry(Configure.DEF_FACE_QUALITY_PITCH_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_PITCH_MIN);
            tempRegistry(Configure.DEF_FACE_QUALITY_BLUR_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_BLUR_MIN);
            tempRegistry(Configure.DEF_FACE_QUALITY_FACE_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_FACE_MIN);

            tempRegistry(Configure.DEF_FACE_QUALITY_ILLUMINANCE_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_ILLUMINANCE_MIN);
            tempRegistry(Configure.DEF_FACE_QUALITY_ADAPT_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_ADAPT_MIN);

            tempRegistry(Configure.DEF_FACE_QUALITY_SIZE_S_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_SIZE_S_MIN);
            tempRegistry(Configure.DEF_FACE_QUALITY_SIZE_L_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_SIZE_L_MIN);
            tempRegistry(Configure.DEF_FACE_QUALITY_BREAK_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_BREAK_MIN);
            tempRegistry(Configure.DEF_FACE_QUALITY_THRESHOLD_MAX);
            tempRegistry(Configure.DEF_FACE_QUALITY_THRESHOLD_MIN);

            tempRegistry(Configure.DEF_TIMER_FOR_WAITING_EXIT);

            // Version strings for the application, updater, model, card reader, monitor and face
            // library.
            tempRegistry(Configure.DEF_APPS_VERSION);
            tempRegistry(Configure.DEF_UPDATER_VERSION);
            tempRegistry(Configure.DEF_MODEL_VERSION);
            tempRegistry(Configure.DEF_CARDREADER_VERSION);

            tempRegistry(Configure.DEF_MONITOR_VERSION);
            tempRegistry(Configure.DEF_FA_LIB_VERSION);

            tempRegistry(Configure.DEF_NAVIGATION_DISPLAY_NAME);

            tempRegistry(Configure.DEF_PREVIEW_LOCATION_X);
            tempRegistry(Configure.DEF_PREVIEW_LOCATION_Y);

            tempRegistry(Configure.DEF_TIMER_FOR_START_OCR_CAMERA_WAIT);
            tempRegistry(Configure.DEF_FACE_AUTH_PIN_CLOSE_TITLE);

            tempRegistry(Configure.DEF_CURRENT_DIRECTORY_PATH);


            tempRegistry(Configure.DEF_FACE_MASK_CORRECTON_VALUE);


            //Task2243 被保険者印象を未然に防ぐ同意画面対応 INS START
            tempRegistry(Configure.DEF_INSURER_INQUIRY_TITLE);
            // Insurer-inquiry screens come in two sets, plain and NWS, each with a title, a
            // navigation error message and a message.
            tempRegistry(Configure.DEF_INSURER_INQUIRY_NAVIGATION_ERROR_MESSAGE);
            tempRegistry(Configure.DEF_INSURER_INQUIRY_MESSAGE);
            tempRegistry(Configure.DEF_INSURER_INQUIRY_NWS_TITLE);
            tempRegistry(Configure.DEF_INSURER_INQUIRY_NWS_NAVIGATION_ERROR_MESSAGE);
            tempRegistry(Configure.DEF_INSURER_INQUIRY_NWS_MESSAGE);
            //Task2243 被保険者印象を未然に防ぐ同意画面対応 INS END

            //Task2311 MNPメンテ対応 INS START
            tempRegistry(Configure.DEF_MNP_MAINTENANCE_TITLE);
            tempRegistry(Configure.DEF_MNP_MAINTENANCE_NAVIGATION_ERROR_MESSAGE);
            //Task2311 MNPメンテ対応 INS END

            tempRegistry(Configure.DEF_ERRMSG_017);
            tempRegistry(Configure.DEF_ERRMSG_018);
            // Connection-process timeout has its own navigation error message member, separate
            // from the numbered navigation messages above.
            tempRegistry(Configure.DEF_CONNECTION_PROCESS_TIMEOUT_NAVIGATION_ERRMSG);

            //2020/09/18 Task2658 プレビューサイズを認証用カメラクラスに保持を可能とする INS START
            tempRegistry(Configure.DEF_PREVIEW_HEIGHT_SIZE);
            tempRegistry(Configure.DEF_PREVIEW_WIDTH_SIZE);
            //2020/09/18 Task2658 プレビューサイズを認証用カメラクラスに保持を可能とする INS END
            //2020/10/21 Task2683 顔登録カメラ画像表示と顔照合カメラ画像表示のカメラフレームレート INS START
            tempRegistry(Configure.DEF_FACECAMERA_FRAME_RATE);

            tempRegistry(Configure.DEF_ERRMSG_FACE_CAMERA_UNMATCH);
            //2020/10/21 Task2683 顔登録カメラ画像表示と顔照合カメラ画像表示のカメラフレームレート INS END


            tempRegistry(Configure.DEF_HEALTH_INSURANCE_CARD_REGISTRATION_SCROLL_OFFSET);//20201020 追加: 利用登録画面スクロールし終わり後の待機時間

            //電子処方箋対応(同意確認画面表示追記) 20210708 START
            tempRegistry(Configure.DEF_DIAGNOSIS_CONSENT_CONFIRMATION_TITLE);
            // Diagnosis and operation consent screens each get a title and a message, matching the
            // E37 and E42 consent events that event_execute sends.
            tempRegistry(Configure.DEF_DIAGNOSIS_CONSENT_CONFIRMATION_MESSAGE);
            tempRegistry(Configure.DEF_OPERATION_CONSENT_CONFIRMATION_TITLE);
            tempRegistry(Configure.DEF_OPERATION_CONSENT_CONFIRMATION_MESSAGE);
            //電子処方箋対応(同意確認画面表示追記) 20210708 END

            tempRegistry(Configure.DEF_CONNECT_ERROR_TITLE);

        }
        /// <summary>
        /// Chosen for int-valued Configure members; a member of any type other than int or string
        /// would fail to compile against this pair of overloads.
        /// </summary>
        private void tempRegistry(int value)
        {
        }
        /// <summary>
        /// Chosen for string-valued Configure members, which include the titles, messages and
        /// version strings above.
        /// </summary>
        private void tempRegistry(string value)
        {
        }

        #region イベントハンドラ
        /// <summary>
        /// 選択イベント変更処理
        /// </summary>
        private void cmbMainEvents_SelectedIndexChanged(object sender, EventArgs e)
        {
            int aIndex;

            // The cast holds because InitializeComponent wires this handler only to cmbMainEvents.
            ComboBox tmpCtl = (ComboBox)sender;
            //選択済みのｲﾍﾞﾝﾄを選択した 
            aIndex = tmpCtl.SelectedIndex;

            //空欄のままなら何もしない
            if (aIndex != 0)
            {
                // Index 0 is the blank item, so index n maps to list entry n-1: index 1 gives
                // "AP起動" and index 3 gives "初期化応答 通信スレッド 異常". SelectedIndexChanged does not fire
                // when the same item is chosen again, so to resend an event the operator must pick
                // another item first.
                event_execute(DEF_MAIN_MEVT_LIST[aIndex-1]);
            }
            //あとでメインコンソールにフォーカスを変えておく＆スクロールさせる
            mainConsole.Focus();
        }

        /// <summary>
        /// 画面上のリストで選択されたイベントから、応答メッセージを送信する
        /// </summary>
        /// <param name="kvp">選択されたイベント</param>
        private void event_execute(KeyValuePair<MainThread.DEF_MEVT, string> kvp)
        {
            // One new CommMessage per call. Each case sets head.messageID, fills a body when the
            // message has one, and passes it to fOwner.sendMessage. Within a case the display text
            // in kvp.Value picks the variant, so a key reached with a text that no inner case or
            // if matches sends nothing.
            CommMessage rcvMsg = new CommMessage();


            // Keys with no case below, such as E26_FA_TIMEOUT, E27_BUZZER_TIMEOUT and
            // E28_ROTATION_TIMEOUT from DEF_MAIN_MEVT_LIST, fall to default, which only writes and
            // logs the event name and sends no message.
            switch (kvp.Key)
            {
                #region event
                // Application start-up has no message to send and writes no console text, so
                // choosing it has no visible effect.
                case MainThread.DEF_MEVT.E00_START_UP:
                    {
                        break;
                    }
                case MainThread.DEF_MEVT.E01_SETUP_RES:
                    {
                        // The init response ID is set once for the whole case; the variants below
                        // differ only in the body's threadID, result, error fields and flags.
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_INIT_RES;
                        msgInitMsgRes initBody = new msgInitMsgRes();
                        switch (kvp.Value)
                        {
                            case "初期化応答 通信スレッド 正常":
                                // Connection-thread success: msgBodyInitRsp 0 and the four consent
                                // check boxes copied as flags. This is the same variant run sends
                                // automatically for an init request.
                                initBody.threadID = CommConst.ThreadID.CONNECTION_THREAD;
                                initBody.msgBodyInitRsp = 0;
                                initBody.diseasesDispFlg = this.DiseasesDispFlg.Checked;
                                initBody.healthDispFlg = this.HealthDispFlg.Checked;
                                initBody.pharmDispFlg = this.PharmDispFlg.Checked;
                                initBody.diagnosisDispFlg = this.DiagnosisDispFlg.Checked;
                                rcvMsg.setMsgBody(initBody);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "初期化応答 顔照合スレッド 正常":
                                initBody.threadID = CommConst.ThreadID.FACEVERIFY_THREAD;
                                initBody.msgBodyInitRsp = 0;
                                rcvMsg.setMsgBody(initBody);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "初期化応答 顔照合スレッド 異常":
                                initBody.threadID = CommConst.ThreadID.FACEVERIFY_THREAD;
                                initBody.msgBodyInitRsp = 1;
                                initBody.errorCode = CommConst.DEF_ERROR_CODE.FACE_VERIFY_1VS1_LIB_ERROR;
                                rcvMsg.setMsgBody(initBody);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "初期化応答 画面制御スレッド 正常":
                                initBody.threadID = CommConst.ThreadID.MAIN_THREAD;
                                initBody.msgBodyInitRsp = 0;
                                rcvMsg.setMsgBody(initBody);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "初期化応答 顔用カメラスレッド 正常":
                                initBody.threadID = CommConst.ThreadID.FACECAMERA_THREAD;
                                initBody.msgBodyInitRsp = 0;
                                rcvMsg.setMsgBody(initBody);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "初期化応答 マイナンバー用カメラスレッド 正常":
                                initBody.threadID = CommConst.ThreadID.OCRCAMERA_THREAD;
                                initBody.msgBodyInitRsp = 0;
                                rcvMsg.setMsgBody(initBody);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "初期化応答 通信スレッド 異常":
                                // Connection-thread failure: msgBodyInitRsp 1 and errorCode
                                // ONSHI_LIB_ERROR, with errorDetail set to the decimal text of the
                                // numeric value of the return code chosen in onShikakuComboBox.
                                // Changing that combo changes only errorDetail.
                                initBody.threadID = CommConst.ThreadID.CONNECTION_THREAD;
                                initBody.msgBodyInitRsp = 1;
                                initBody.errorDetail = string.Format("{0}", (uint)DEF_MAIN_ON_SHIKAKU_LIST[this.onShikakuComboBox.SelectedIndex].Key);
                                initBody.errorCode = CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR;
                                rcvMsg.setMsgBody(initBody);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "初期化応答 全スレッド 正常":
                                initBody.threadID = CommConst.ThreadID.MAIN_THREAD;
                                initBody.msgBodyInitRsp = 0;
                                rcvMsg.setMsgBody(initBody);
                                fOwner.sendMessage(rcvMsg);
                                initBody.threadID = CommConst.ThreadID.FACECAMERA_THREAD;
                                initBody.msgBodyInitRsp = 0;
                                rcvMsg.setMsgBody(initBody);
                                fOwner.sendMessage(rcvMsg);
                                initBody.threadID = CommConst.ThreadID.FACEVERIFY_THREAD;
                                initBody.msgBodyInitRsp = 0;
                                rcvMsg.setMsgBody(initBody);
                                fOwner.sendMessage(rcvMsg);
                                initBody.threadID = CommConst.ThreadID.OCRCAMERA_THREAD;
                                initBody.msgBodyInitRsp = 0;
                                rcvMsg.setMsgBody(initBody);
                                fOwner.sendMessage(rcvMsg);
                                initBody.threadID = CommConst.ThreadID.CONNECTION_THREAD;
                                initBody.msgBodyInitRsp = 0;
                                initBody.diseasesDispFlg = this.DiseasesDispFlg.Checked;
                                initBody.healthDispFlg = this.HealthDispFlg.Checked;
                                initBody.pharmDispFlg = this.PharmDispFlg.Checked;
                                rcvMsg.setMsgBody(initBody);
                                fOwner.sendMessage(rcvMsg);
                                break;
                        }
                        // Sits after the inner switch, so this line is written for every E01 text,
                        // including a text that sent nothing.
                        setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        break;
                    }
                case MainThread.DEF_MEVT.E02_FIND_ICCARD_RES:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_ICCARD_CHECK_RES;
                        msgICCardCheckMsgRes body = new msgICCardCheckMsgRes();

                        switch (kvp.Value)
                        {
                            case "ICカード検知応答 残試行回数 2回":
                                // cardExist is 1 in every variant; cardPINTrialCount is the count
                                // named in the text (2, 1 or 0), and retCode comes from
                                // onShikakuComboBox, so a failing card check is built by choosing
                                // the error code there first.
                                body.cardExist = 1;
                                body.cardPINTrialCount = 2;
                                body.retCode = DEF_MAIN_ON_SHIKAKU_LIST[this.onShikakuComboBox.SelectedIndex].Key;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                            case "ICカード検知応答 残試行回数 1回":
                                body.cardExist = 1;
                                body.cardPINTrialCount = 1;
                                body.retCode = DEF_MAIN_ON_SHIKAKU_LIST[this.onShikakuComboBox.SelectedIndex].Key; ;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                            case "ICカード検知応答 残試行回数 0回":
                                body.cardExist = 1;
                                body.cardPINTrialCount = 0;
                                body.retCode = DEF_MAIN_ON_SHIKAKU_LIST[this.onShikakuComboBox.SelectedIndex].Key; ;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                            // Any other E02 text sends nothing and writes this notice instead.
                            default:
                                setComment("未定義のイベントを通知しました" + Environment.NewLine);
                                break;
                        }
                        break;
                    }


                case MainThread.DEF_MEVT.E03_AUTH_SYS:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_CHOICE_AUTH_RES;
                        msgChoiceAuthMsgRes body = new msgChoiceAuthMsgRes();

                        switch (kvp.Value)
                        {
                            case "認証方式選択通知 正常 顔認証":
                                // authenticMethod 0 answers with face authentication and 1 with
                                // PIN authentication, as the two list texts name.
                                body.authenticMethod = 0;
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "認証方式選択通知 正常 PIN認証":
                                body.authenticMethod = 1;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                        }
                        break;
                    }
                case MainThread.DEF_MEVT.E04_OCR_RES:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_OCR_RESULT_RES;
                        msgOcrResultMsgRes body = new msgOcrResultMsgRes();

                        switch (kvp.Value)
                        {
                            case "OCR処理応答 正常":
                                // Success carries resultDetail SUCCESS and a fixed collation
                                // number string; result is not assigned in this variant.
                                body.resultDetail = CommConst.DEF_OCRPROCESS_RES.SUCCESS;
                                body.collationNumber = "123456789120";
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                            case "OCR処理応答 運用不可エラー":
                                body.resultDetail = CommConst.DEF_OCRPROCESS_RES.FAILURE_OTHERS;
                                body.result = 9;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                        }

                        break;
                    }
                case MainThread.DEF_MEVT.E05_GET_FACE_RES:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_GET_FACE_PICT_RES;
                        msgGetFacePictMsgRes body = new msgGetFacePictMsgRes();

                        if (kvp.Value == "顔写真取得応答")
                        {
                            // The chosen return code is converted through uint to int. Unless the
                            // build turns on overflow checking, a code above int.MaxValue wraps to
                            // a negative number, for example 0x80000000 becomes -2147483648.
                            // facePict is null, so the response carries a result without an image.
                            body.pictResult = (int)(uint)DEF_MAIN_ON_SHIKAKU_LIST[this.onShikakuComboBox.SelectedIndex].Key;
                            body.facePict = null;
                            rcvMsg.setMsgBody(body);
                            fOwner.sendMessage(rcvMsg);
                        }
                        // Written even when the text does not match and nothing was sent.
                        setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        break;
                    }
                case MainThread.DEF_MEVT.E06_FEATURE_QUANTITY_RES:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_FEATURE_EXTRACTION_RES;
                        msgFeatureExtractionMsgRes body = new msgFeatureExtractionMsgRes();

                        switch (kvp.Value)
                        {
                            case "顔写真特徴量抽出応答 成功(品質値：OK)":
                                // Success sends result 0 with a faceQuality array of 19 fixed
                                // floats; every array built in this case and in E08 has that same
                                // length, including the new float[19] used for failures there.
                                body.result = 0;
                                body.faceQuality = new float[] { 23.1323f, 1.156249f, 1.412667f, 2.6491f, 9.735812f, 1.0006548f, 0.2745076f, 0.2280682f, 0.04800684f, -18.12006f, 2.394726f, 7.234447f, 36.85178f, 32.72335f, 87.66751f, 114f, 114f, 0f, 4f };
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "顔写真特徴量抽出応答 成功 品質値：NG(帽子)":
                                body.result = 0;
                                body.faceQuality = new float[] { 90f, 1.156249f, 1.412667f, 2.6491f, 9.735812f, 1.0006548f, 0.2745076f, 0.2280682f, 0.04800684f, -18.12006f, 2.394726f, 7.234447f, 36.85178f, 32.72335f, 87.66751f, 114f, 114f, 0f, 4f };
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "顔写真特徴量抽出応答 成功 品質値：NG(髪の毛)":
                                body.result = 0;
                                body.faceQuality = new float[] { 23.1323f, 90f, 1.412667f, 2.6491f, 9.735812f, 1.0006548f, 0.2745076f, 0.2280682f, 0.04800684f, -18.12006f, 2.394726f, 7.234447f, 36.85178f, 32.72335f, 87.66751f, 114f, 114f, 0f, 4f };
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "顔写真特徴量抽出応答 成功 品質値：NG(サングラス・瞬き)":
                                body.result = 0;
                                body.faceQuality = new float[] { 23.1323f, 1.156249f, 100f, 90f, 9.735812f, 1.0006548f, 0.2745076f, 0.2280682f, 0.04800684f, -18.12006f, 2.394726f, 7.234447f, 36.85178f, 32.72335f, 87.66751f, 114f, 114f, 0f, 4f };
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "顔写真特徴量抽出応答 失敗":
                                body.result = 1;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                        }
                        // Written after the switch, so it appears for every E06 text.
                        setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        break;
                    }
                case MainThread.DEF_MEVT.E07_TAKE_FACE_RES:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_TAKE_FACE_RES;
                        msgTakeFaceMsgRes body = new msgTakeFaceMsgRes();

                        switch (kvp.Value)
                        {
                            case "顔撮影応答 成功":
                                body.face = new System.Drawing.Bitmap(@"C:\workspaces\MyNumber\配置用\FaceAuthReader3\testdata\test1.bmp");
                                body.rgb = new EvdeLio.NativeMethodsSD.SDStrImageDataCom();
                                body.depth = new EvdeLio.NativeMethodsSD.SDStrDepthDataCom();
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "顔撮影応答 失敗":
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                        }
                        setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        break;
                    }
                case MainThread.DEF_MEVT.E08_FA_RES:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_FACE_AUTH_RES;
                        msgFaceAuthMsgRes body = new msgFaceAuthMsgRes();

                        switch (kvp.Value)
                        {
                            case "顔照合応答 成功(顔照合スコア：OK 品質値：OK)":
                                // Success with a passing score: result 0, faceScore 600 and a
                                // fixed 19-element quality array.
                                body.result = 0;
                                body.faceScore = 600;
                                body.faceQuality = new float[] { 23.1323f, 1.156249f, 1.412667f, 2.6491f, 9.735812f, 1.0006548f, 0.2745076f, 0.2280682f, 0.04800684f, -38.12006f, 2.394726f, 7.234447f, 83.85178f, 32.72335f, 87.66751f, 114f, 114f, 0f, 4f };
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "顔照合応答 成功(顔照合スコア：OK 品質値：NG)":
                                body.result = 0;
                                body.faceScore = 600;
                                body.faceQuality = new float[] { 23.1323f, 1.156249f, 1.412667f, 2.6491f, 9.735812f, 1.0006548f, 0.2745076f, 0.2280682f, 0.04800684f, -38.12006f, 2.394726f, 7.234447f, 83.85178f, 32.72335f, 87.66751f, 114f, 114f, 0f, 4f };
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "顔照合応答 成功(顔照合スコア：NG 品質値：OK)":
                                body.result = 0;
                                body.faceScore = -100000;
                                body.faceQuality = new float[] { 23.1323f, 1.156249f, 1.412667f, 2.6491f, 9.735812f, 1.0006548f, 0.2745076f, 0.2280682f, 0.04800684f, -18.12006f, 2.394726f, 7.234447f, 23.85178f, 32.72335f, 87.66751f, 114f, 114f, 0f, 4f };
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "顔照合応答 成功(顔照合スコア：NG 品質値：NG(帽子))":
                                body.result = 0;
                                body.faceScore = -100000;
                                body.faceQuality = new float[] { 90f, 1.156249f, 1.412667f, 2.6491f, 9.735812f, 1.0006548f, 0.2745076f, 0.2280682f, 0.04800684f, -18.12006f, 2.394726f, 7.234447f, 36.85178f, 32.72335f, 87.66751f, 114f, 114f, 0f, 4f };
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "顔照合応答 成功(顔照合スコア：NG 品質値：NG(髪の毛))":
                                body.result = 0;
                                body.faceScore = -100000;
                                body.faceQuality = new float[] { 23.1323f, 90f, 1.412667f, 2.6491f, 9.735812f, 1.0006548f, 0.2745076f, 0.2280682f, 0.04800684f, -18.12006f, 2.394726f, 7.234447f, 36.85178f, 32.72335f, 87.66751f, 114f, 114f, 0f, 4f };
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "顔照合応答 成功(顔照合スコア：NG 品質値：NG(サングラス・瞬き))":
                                body.result = 0;
                                body.faceScore = -100000;
                                body.faceQuality = new float[] { 23.1323f, 1.156249f, 100f, 90f, 9.735812f, 1.0006548f, 0.2745076f, 0.2280682f, 0.04800684f, -18.12006f, 2.394726f, 7.234447f, 36.85178f, 32.72335f, 87.66751f, 114f, 114f, 0f, 4f };
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "顔照合応答 成功(なりすまし検知：なりすまし顔)":
                                body.result = 0;
                                body.faceScore = 0;
                                body.faceQuality = new float[19];
                                body.NGReason = 3;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "顔照合応答 成功(なりすまし検知：判定不可)":
                                body.result = 0;
                                body.faceScore = 0;
                                body.faceQuality = new float[19];
                                body.NGReason = 4;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "顔照合応答 失敗":
                                body.result = 1;
                                body.faceScore = 0;
                                body.faceQuality = new float[19];
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                        }
                        // Written after the switch, so it appears for every E08 text.
                        setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        break;
                    }
                case MainThread.DEF_MEVT.E09_FA_NG:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_FACE_AUTH_FAILURE_REQ;

                        if (kvp.Value == "顔照合失敗通知")
                        {
                            fOwner.sendMessage(rcvMsg);
                            setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        }
                        break;
                    }
                case MainThread.DEF_MEVT.E10_AUTH_NOPIN_RES:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_NOPIN_AUTH_RES;
                        msgNoPINAuthMsgRes body = new msgNoPINAuthMsgRes();

                        string selectNP = kvp.Value;

                        switch (selectNP)
                        {
                            case "PIN無認証応答":
                                // retCode comes from onShikakuComboBox, specialInfoFlag is 1 when
                                // specificDiseasesCertificateInfo is ticked and 0 otherwise, and
                                // name and identifier are the current text box contents. The
                                // operator sets these controls before choosing the event; they are
                                // read only at this moment.
                                body.retCode = DEF_MAIN_ON_SHIKAKU_LIST[this.onShikakuComboBox.SelectedIndex].Key;
                                body.specialInfoFlag = this.specificDiseasesCertificateInfo.Checked ? 1 : 0;
                                body.name = nameTextBox.Text;
                                body.identifier = identifierTextBox.Text;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                            case "PIN無認証応答 その他のエラー":
                                body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)0x01000001u;
                                body.specialInfoFlag = 0;
                                body.name = "山田太郎";
                                body.identifier = "失効";
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                        }
                        break;
                    }

                case MainThread.DEF_MEVT.E11_START_INPUT_PIN:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_INPUT_PIN_REQ;

                        if (kvp.Value == "PIIN入力通知")
                        {
                            fOwner.sendMessage(rcvMsg);
                            setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        }
                        break;
                    }
                case MainThread.DEF_MEVT.E12_PIN_INPUT:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_INPUT_PIN_AUTH_REQ;
                        msgInputPINMsgReq body = new msgInputPINMsgReq();

                        switch (kvp.Value)
                        {
                            case "PIN認証入力通知":
                                // A fixed PIN string is sent; no control on the form changes this
                                // message.
                                body.inputPin = "1111";
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                            case "PIN認証入力通知 取消":
                                body.inputPin = "111";
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                        }
                        break;
                    }
                case MainThread.DEF_MEVT.E13_AUTH_PIN_RES:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_PIN_AUTH_RES;
                        msgPINAuthMsgRes body = new msgPINAuthMsgRes();

                        if (kvp.Value == "PIN有認証結果通知")
                        {
                            // Same fields as the no-PIN response, read from the same controls, but
                            // sent under the PIN authentication result ID.
                            body.retCode = DEF_MAIN_ON_SHIKAKU_LIST[this.onShikakuComboBox.SelectedIndex].Key;
                            body.specialInfoFlag = this.specificDiseasesCertificateInfo.Checked ? 1 : 0;
                            body.name = nameTextBox.Text;
                            body.identifier = identifierTextBox.Text;
                            rcvMsg.setMsgBody(body);
                            fOwner.sendMessage(rcvMsg);
                            setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        }
                        break;
                    }
                case MainThread.DEF_MEVT.E14_CONF_AGREE:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_CONSENT_HEALTH_REQ;
                        msgConsentHealthMsgReq body = new msgConsentHealthMsgReq();

                        switch (kvp.Value)
                        {
                            case "同意確認通知(特定健診情報) 同意する":
                                // consentResult 0 means agree and 1 means do not agree, matching
                                // the two list texts; the medication, diagnosis and operation
                                // consent events below use the same 0/1 values.
                                body.consentResult = 0;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                            case "同意確認通知(特定健診情報) 同意しない":
                                body.consentResult = 1;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                        }
                        break;
                    }
                case MainThread.DEF_MEVT.E15_CONF_VARIDITY:
                    {
                        // A header-only notification: no body is set, so the message ID alone
                        // tells the receiver what happened. The validity, consent-acquired, eject,
                        // registration-complete, timeout, cancel and stop events below work the
                        // same way.
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_VALIDATED_DATE_REQ;

                        if (kvp.Value == "有効期限確認通知")
                        {
                            fOwner.sendMessage(rcvMsg);
                            setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        }
                        break;
                    }
                case MainThread.DEF_MEVT.E16_GET_AGREE:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_GET_CONSENT_REQ;

                        if (kvp.Value == "同意取得通知")
                        {
                            fOwner.sendMessage(rcvMsg);
                            setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        }
                        break;
                    }
                case MainThread.DEF_MEVT.E17_EXPENSIVE:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_CHOICE_EXPENSIVE_REQ;
                        msgChoiceExpensiveMsgReq body = new msgChoiceExpensiveMsgReq();

                        switch (kvp.Value)
                        {
                            case "高額療養費制度利用選択通知 限度額情報":
                                // offerInfo carries what the patient chose to provide; NOTPROVIDE
                                // is the refusal variant.
                                body.offerInfo = msgChoiceExpensiveMsgReq.InfoType.PROVIDEMEDICAL;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                            case "高額療養費制度利用選択通知 特定疾病療養受療証":
                                body.offerInfo = msgChoiceExpensiveMsgReq.InfoType.PROVIDEMEDICAL;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                            case "高額療養費制度利用選択通知 提供しない":
                                body.offerInfo = msgChoiceExpensiveMsgReq.InfoType.NOTPROVIDE;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                        }

                        break;
                    }

                case MainThread.DEF_MEVT.E18_EJECT:
                    {
                        // The same header-only eject message that EjectButton_Click sends directly
                        // without going through the list.
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_EJECT_REQ;

                        if (kvp.Value == "イジェクト通知")
                        {
                            fOwner.sendMessage(rcvMsg);
                            setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        }
                        break;
                    }
                case MainThread.DEF_MEVT.E19_STOP_MONITORING_CARD_RES:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_STOP_MONITORING_CARD_RES;
                        var body = new msgStopMonitoringMsgRes();
                        // Only the normal text sends; the list's plain "カード監視停止応答" entry reaches
                        // this case, matches nothing, and neither sends nor writes to the console.
                        if (kvp.Value == "カード監視停止応答 正常")
                        {
                            body.errorCode = CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS;
                            rcvMsg.setMsgBody(body);
                            fOwner.sendMessage(rcvMsg);
                            setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        }
                        break;
                    }
                case MainThread.DEF_MEVT.E20_CHECK_MODE_RES:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_CHECK_MODE_RES;
                        var body = new msgCheckModeMsgRes();

                        switch (kvp.Value)
                        {
                            case "モード確認応答 正常 無人運転モード":
                                // Each success variant pairs errorCode SUCCESS with one
                                // DEF_PROCESS_MODE; run chooses among these three through
                                // selectMode when answering automatically.
                                body.errorCode = CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS;
                                body.mode = CommConst.DEF_PROCESS_MODE.MODE_UNMANNED;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "モード確認応答 正常 PIN認証固定モード":
                                body.errorCode = CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS;
                                body.mode = CommConst.DEF_PROCESS_MODE.MODE_PIN;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "モード確認応答 正常 目視確認モード":
                                body.errorCode = CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS;
                                body.mode = CommConst.DEF_PROCESS_MODE.MODE_VISUALLY;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "モード確認応答 異常(内部エラー)":
                                // The internal-error variant sends a numeric error code cast to
                                // DEF_CONNECTION_RESULT_CODE and still sets a mode, so the
                                // receiver gets a mode together with a failure code.
                                body.errorCode = (CommConst.DEF_CONNECTION_RESULT_CODE)0x0F000001u;
                                body.mode = CommConst.DEF_PROCESS_MODE.MODE_VISUALLY;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "モード確認応答 異常":
                                body.errorCode = (CommConst.DEF_CONNECTION_RESULT_CODE)0x81000023u;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;

                        }
                        // Written after the switch, so it appears for every E20 text, including
                        // the automatic replies from run.
                        setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        break;
                    }
                case MainThread.DEF_MEVT.E21_VISUALLYAUTH_RES:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_VISUALLY_CHECK_RES;
                        var body = new msgVisuallyCheckMsgRes();
                        if (kvp.Value == "目視確認応答")
                        {
                            // Same return code, name, identifier and special-info flag as the PIN
                            // responses, read from the same controls, under the visual-check
                            // response ID.
                            body.retCode = DEF_MAIN_ON_SHIKAKU_LIST[this.onShikakuComboBox.SelectedIndex].Key;
                            body.name = nameTextBox.Text;
                            body.specialInfoFlag = this.specificDiseasesCertificateInfo.Checked ? 1 : 0;
                            body.identifier = identifierTextBox.Text;
                            rcvMsg.setMsgBody(body);
                            fOwner.sendMessage(rcvMsg);
                            setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        }
                        break;
                    }
                case MainThread.DEF_MEVT.E22_FIRST_REGIST_RECEPTION:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_FIRST_REGISTRATION_RECEPTION;
                        var body = new msgFirstRegistrationReceptionMsg();
                        if (kvp.Value == "初回紐付け受付通知")
                        {
                            // choice is fixed at 0 in both first-link messages; nothing on the
                            // form changes it.
                            body.choice = 0;
                            rcvMsg.setMsgBody(body);
                            fOwner.sendMessage(rcvMsg);
                            setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        }
                        break;
                    }
                case MainThread.DEF_MEVT.E23_FIRST_REGIST_RES:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_FIRST_REGISTRATION_REQ;
                        var body = new msgFirstRegistrationMsgReq();
                        if (kvp.Value == "初回紐付け通知")
                        {
                            body.choice = 0;
                            rcvMsg.setMsgBody(body);
                            fOwner.sendMessage(rcvMsg);
                            setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        }
                        break;
                    }
                case MainThread.DEF_MEVT.E24_FIRST_REGIST_COMPLLETE_RES:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_FIRST_REGISTRATION_RES;
                        var body = new msgFirstRegistrationMsgRes();
                        if (kvp.Value == "初回紐付け応答")
                        {
                            // The first-link response's errorCode comes from onShikakuComboBox, so
                            // a failure such as FIRST_LINK_FAILED is sent by choosing that entry
                            // there first.
                            body.errorCode = DEF_MAIN_ON_SHIKAKU_LIST[this.onShikakuComboBox.SelectedIndex].Key;
                            rcvMsg.setMsgBody(body);
                            fOwner.sendMessage(rcvMsg);
                            setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        }
                        break;
                    }
                case MainThread.DEF_MEVT.E25_FIRST_REGIST_EXIT_RES:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_FIRST_REGISTRATION_EXIT;
                        
                        if (kvp.Value == "利用登録完了通知")
                        {
                            fOwner.sendMessage(rcvMsg);
                        }
                        // Written even when the text does not match and nothing was sent; the
                        // cancel, stop and timeout events below do the same.
                        setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        break;
                    }
                //!<接続待ちタイマタイムアウト
                case MainThread.DEF_MEVT.E29_WAITING_CONNECT_TIMEOUT:
                    {
                        if (kvp.Value == "接続待ちタイマタイムアウト")
                        {
                            // Here the message ID is set only inside the branch that sends, so a
                            // non-matching text leaves the local message unused.
                            rcvMsg.head.messageID = CommMessage.DEF_MSGID_WAITING_CONNECTION_TIMEOUT_REQ;
                            fOwner.sendMessage(rcvMsg);
                        }
                        setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        break;
                    }
                case MainThread.DEF_MEVT.E30_ERROR_NOTIFICATION:
                    {
                        // Both variants share errorMessageCode, errorSubtype and errorBranchNo,
                        // and differ in errorCode, threadID and errorType: type 1 reports a
                        // settings-file error from the main thread, type 2 a face-camera error
                        // from the camera thread.
                        rcvMsg.head.messageID = 20017;

                        msgErrorMsgReq body = new msgErrorMsgReq();
                        switch (kvp.Value)
                        {
                            case "エラー通知 タイプ2":
                                body.errorCode = CommConst.DEF_ERROR_CODE.FACE_CAMERA_ERROR;
                                body.threadID = CommConst.ThreadID.FACECAMERA_THREAD;
                                body.errorType = CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG;
                                body.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907;
                                body.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.HS;
                                body.errorBranchNo = "001";
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                            case "エラー通知 タイプ1":
                                body.errorCode = CommConst.DEF_ERROR_CODE.SETTING_FILE_ERROR;
                                body.threadID = CommConst.ThreadID.MAIN_THREAD;
                                body.errorType = CommConst.DEF_ERROR_TYPE.GENERAL;
                                body.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907;
                                body.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.HS;
                                body.errorBranchNo = "001";
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                break;
                        }
                        // No console line is written in this case, so after an error notification
                        // the console still shows the previous text.
                        break;
                    }
                case MainThread.DEF_MEVT.E31_CANCELLATION:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_CANCELBUTTON_REQ;
                        if (kvp.Value == "中止ボタン選択通知")
                        {
                            fOwner.sendMessage(rcvMsg);
                        }
                        setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        break;
                    }
                case MainThread.DEF_MEVT.E32_EXIT_APP:
                    {
                        // Header-only; the console line below is written whatever the text.
                        rcvMsg.head.messageID = 99997;
                        if (kvp.Value == "プロセス停止通知")
                        {
                            fOwner.sendMessage(rcvMsg);
                        }
                        setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        break;
                    }
                case MainThread.DEF_MEVT.E34_CONF_AGREE_PHARM:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_CONSENT_HEALTH_REQ;
                        msgConsentPharmMsgReq body = new msgConsentPharmMsgReq();

                        switch (kvp.Value)
                        {
                            case "同意確認通知(薬剤情報） 同意する":
                                // consentResult 0 means agree and 1 means do not agree, as for the
                                // other consent events.
                                body.consentResult = 0;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                            case "同意確認通知(薬剤情報） 同意しない":
                                body.consentResult = 1;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                        }
                        break;
                    }
                case MainThread.DEF_MEVT.E35_CONNECTION_PROCESS_TIMEOUT:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_CONNECTIONPROCESS_TIMEOUT_REQ;
                        // Header-only timeout notification; the console line is written even when
                        // nothing was sent.
                        if (kvp.Value == "通信プロセスタイマタイムアウト")
                        {
                            fOwner.sendMessage(rcvMsg);
                        }
                        setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                        break;
                    }
                case MainThread.DEF_MEVT.E36_RECORD_INSURANCE_ASYNC_RES:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_RECORD_INSURANCE_ASYNC_RES;
                        msgRecordInsuranceAsyncRes body = new msgRecordInsuranceAsyncRes();


                        switch (kvp.Value)
                        {
                            // The success text ends with a space, exactly like its list entry;
                            // trimming either string would stop this case matching and the event
                            // would send nothing.
                            case "資格確認と証跡の出力応答 ":
                                body.errorCode = CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                            case "資格確認と証跡の出力応答 ディレクトリへの出力エラー":
                                // The error variant differs only in errorCode
                                // DIRECTORY_OUTPUT_ERROR, the same code that appears in
                                // onShikakuComboBox.
                                body.errorCode = CommConst.DEF_CONNECTION_RESULT_CODE.DIRECTORY_OUTPUT_ERROR;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                        }

                        break;
                    }

                case MainThread.DEF_MEVT.E42_CONF_AGREE_OPERATION:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_CONSENT_OPERATION_BUTTON_SELECT;
                        msgConsentOperationMsgReq body = new msgConsentOperationMsgReq();
                        switch (kvp.Value)
                        {
                            case "同意確認通知(手術情報) 同意する":
                                // consentResult 0 agrees and 1 declines, as for the other consent
                                // events.
                                body.consentResult = 0;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                            case "同意確認通知(手術情報) 同意しない":
                                body.consentResult = 1;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                        }
                        break;
                    }


                case MainThread.DEF_MEVT.E37_CONF_AGREE_DIAGNOSIS:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_CONSENT_DIAGNOSIS_REQ;

                        msgConsentDiagnosisMsgReq body = new msgConsentDiagnosisMsgReq();
                        switch (kvp.Value)
                        {
                            case "同意確認通知(診療情報) 同意する":
                                // consentResult 0 agrees and 1 declines; the DiagnosisDispFlg
                                // check box is sent separately, in the init response.
                                body.consentResult = 0;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                            case "同意確認通知(診療情報) 同意しない":
                                body.consentResult = 1;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                        }
                        break;
                    }
                case MainThread.DEF_MEVT.E38_PRESCRIPTION_ISSUANCE_FORM:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_ISSUANCE_FORM;
                        msgPrescriptionIssuanceFormMsg body = new msgPrescriptionIssuanceFormMsg();

                        switch (kvp.Value)
                        {
                            case "電子処方箋発行方式選択通知　紙":
                                // issuanceForm carries PAPER or ELECTRONIC, matching the two list
                                // texts.
                                body.issuanceForm = CommConst.DEF_ISSUANCE_FORM.PAPER;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                            case "電子処方箋発行方式選択通知　電子":
                                body.issuanceForm = CommConst.DEF_ISSUANCE_FORM.ELECTRONIC;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                        }
                        break;
                    }
                case MainThread.DEF_MEVT.E39_SELECT_KIND_OF_PRESCRIPTION:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_GET_PRESCRIPTIONINFO_ASYNC_RES;
                        msgPrescriptionSelectMsg body = new msgPrescriptionSelectMsg();
                        // This instance serves the one-item variant; the multi-item variant
                        // replaces it with new objects and the zero-item variant adds none. Add is
                        // called directly on body.prescriptions, so msgPrescriptionSelectMsg has
                        // to create that list itself.
                        Prescription prescription = new Prescription(); ;

                        switch (kvp.Value)
                        {
                            case "電子処方箋取得応答　成功　複数":
                                // A new Prescription per entry matters: reusing one object and
                                // changing its fields would leave both list entries referring to
                                // the same instance with the last values.
                                prescription = new Prescription();
                                prescription.id = "XXXXXXXX";
                                prescription.date = "20991231120000";
                                prescription.expireKbn = 0;
                                prescription.medicalInstitutionName = "〇〇〇〇病院";
                                prescription.subject = "△△科";
                                body.prescriptions.Add(prescription);

                                prescription = new Prescription();
                                prescription.id = "YYYYYYYY";
                                prescription.date = "20991231120000";
                                prescription.expireKbn = 0;
                                prescription.medicalInstitutionName = "見本クリニック";
                                prescription.subject = "内科";
                                body.prescriptions.Add(prescription);

                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                            case "電子処方箋取得応答　成功　1件":
                                prescription.id = "XXXXXXXX";
                                prescription.date = "20991231120000";
                                prescription.expireKbn = 0;
                                prescription.medicalInstitutionName = "〇〇〇〇病院";
                                prescription.subject = "△△科";
                                body.prescriptions.Add(prescription);

                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                            case "電子処方箋取得応答　成功　0件":
                                // Zero prescriptions: the body is sent with an empty list.
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                        }
                        break;
                    }
                case MainThread.DEF_MEVT.E40_SELECT_ALL_OR_NOT:
                    {
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_INDIVISUAL_SELECT;
                        msgPrescriptionIndivisualSelectMsg body = new msgPrescriptionIndivisualSelectMsg();

                        switch (kvp.Value)
                        {
                            case "電子処方箋個別選択通知　個別選択":
                                // selectFlg false asks for individual selection and true selects
                                // all, as the two list texts state.
                                body.selectFlg = false;
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                            case "電子処方箋個別選択通知　全件選択":
                                body.selectFlg = true;  
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                        }
                        break;
                    }
                case MainThread.DEF_MEVT.E41_SELECT_PRESCRIPTIONT:
                    {
                        // Reuses E39's response ID and body type; only the entries put in the list
                        // differ.
                        rcvMsg.head.messageID = CommMessage.DEF_MSGID_GET_PRESCRIPTIONINFO_ASYNC_RES;
                        msgPrescriptionSelectMsg body = new msgPrescriptionSelectMsg();
                        switch (kvp.Value)
                        {
                            case "電子処方箋選択通知　0件":
                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                            case "電子処方箋選択通知　1件":
                                Prescription prescription = new Prescription();
                                prescription.id = "XXXXXXXX";
                                prescription.date = "123412341234";
                                prescription.expireKbn = 0;
                                prescription.medicalInstitutionName = "〇〇〇〇病院";
                                prescription.subject = "△△科";
                                body.prescriptions.Add(prescription);

                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                            case "電子処方箋選択通知　複数件　有効期限切れあり":
                                Prescription prescription1 = new Prescription();
                                prescription1.id = "YYYYYYYY";
                                prescription1.date = "19730403444444";
                                // In the variant with an expired entry, the first prescription has
                                // expireKbn 1 and the second 0, so the receiver gets one expired
                                // and one valid prescription.
                                prescription1.expireKbn = 1;
                                prescription1.medicalInstitutionName = "見本クリニック";
                                prescription1.subject = "外科";
                                body.prescriptions.Add(prescription1);

                                Prescription prescription2 = new Prescription();
                                prescription2.id = "ZZZZZZZZ";
                                prescription2.date = "19731208222222";
                                prescription2.expireKbn = 0;
                                prescription2.medicalInstitutionName = "見本記念病院";
                                prescription2.subject = "外科";
                                body.prescriptions.Add(prescription2);

                                rcvMsg.setMsgBody(body);
                                fOwner.sendMessage(rcvMsg);
                                setComment(string.Format("{0}を通知しました。", kvp.Value) + Environment.NewLine);
                                break;
                        }
                        break;
                    }
                // ---------------------------------------------
                // 未実装イベント群
                // ---------------------------------------------
                case MainThread.DEF_MEVT.E43_REFILL_NO_SUPPORTED:
                    {
                        // 備考: リフィル処方箋確認通知
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E44_PUBLICLY_FUNDED:
                    {
                        // 備考: 医療費助成情報利用確認通知
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E45_INCLUSIVE_CONSENT:
                    {
                        // 備考: 包括同意確認通知
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E46_INHERITANCE_CONFIMATION:
                    {
                        // 備考: 同意情報継承確認通知
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E47_CONSENT_INFORMATION_CONFIRMATION:
                    {
                        // 備考: 同意状況確認通知（処理未実装）
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E48_CONSENT_INFORMATION_RETURN:
                    {
                        // 備考: 同意状況確認完了通知（処理未実装）
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E49_CERTIFICATE_INVALIDATION_NEXT:
                    {
                        // 備考: 電子証明書有効期限切れ(資格有効)通知（処理未実装）
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E50_SELECT_REFERRAL:
                    {
                        // 備考: 診療情報提供書選択通知
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E51_SELECT_REFERRAL_RETURN:
                    {
                        // 備考: 診療情報提供書一覧選択やり直し通知（処理未実装）
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E52_SELECT_KIND_OF_PRESCRIPTION_RETURN:
                    {
                        // 備考: 処方箋個別選択画面やり直し通知（処理未実装）
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E53_SP_USAGE:
                    {
                        // 備考: スマホ利用通知
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E54_STAFF_MODE:
                    {
                        // 備考: 職員モード通知
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E55_OPERATION_ABORT:
                    {
                        // 備考: 操作中止通知（処理未実装）
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E56_SP_SELECT:
                    {
                        // 備考: スマホ選択通知
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E57_SP_SCAN_RETRY:
                    {
                        // 備考: スマホ読み取りやり直し通知（処理未実装）
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E58_SP_PIN_INPUT:
                    {
                        // 備考: スマホPIN認証入力通知
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E59_SP_PIN_RETRY:
                    {
                        // 備考: スマホPIN入力やり直し通知（処理未実装）
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E60_SP_EXISTS_RES:
                    {
                        // 備考: スマホ存在確認応答 成功/失敗
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E61_SP_PIN_INPUT_RES:
                    {
                        // 備考: スマホPIN認証応答 成功/失敗
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E62_SP_FACE_AUTH_RES:
                    {
                        // 備考: スマホ生体認証応答 成功/失敗
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E63_SP_EJECT:
                    {
                        // 備考: スマホイジェクト通知
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E64_SP_MONITORING_STOP_RES:
                    {
                        // 備考: スマホ監視停止応答 正常/異常
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E65_CERTIFICATE_NUMBER_INPUT:
                    {
                        // 備考: 認証番号入力通知
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E66_PASSCODE_VERIFY_RES:
                    {
                        // 備考: パスコード検証応答 成功/失敗
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E67_SUBSIDY_LIST:
                    {
                        // 備考: 医療費助成受給者証一覧確認通知
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E68_SUBSIDY_INFO_PROVIDE:
                    {
                        // 備考: 医療費助成受給者証情報提供確認通知
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E69_SUBSIDY_SELECT:
                    {
                        // 備考: 医療費助成受給者証選択通知
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E70_OPERATION_END:
                    {
                        // 備考: 操作終了通知
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E71_CARDREADER_CONNECT_RES:
                    {
                        // 備考: 汎用カードリーダー接続確認応答 接続/未接続
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E72_SUBSIDY_SELECT_RESET:
                    {
                        // 備考: 医療費助成受給者証選択やり直し通知（処理未実装）
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E73_STAFF_VISUALLY_GUIDE:
                    {
                        // 備考: 職員目視案内通知（処理未実装）
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E74_SP_LEFT_BEHIND_RES:
                    {
                        // 備考: スマホ設置確認応答 設置あり/なし
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E75_PIPE_DISCONNECTED_NOTIFY:
                    {
                        // 備考: 通信プロセス異常応答
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E76_DISPLAY_CHANGE:
                    {
                        // 備考: 画面切り替え通知
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E77_READER_POWER_OFF:
                    {
                        // 備考: 端末電源オフ通知
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                case MainThread.DEF_MEVT.E78_READER_REBOOT:
                    {
                        // 備考: 端末再起動通知
                        setComment(string.Format("{0}を通知しました。(未実装)", kvp.Value) + Environment.NewLine);
                        ReaderLog.Info("Event {0} not yet implemented: {1}", kvp.Key, kvp.Value);
                        break;
                    }
                #endregion
                // Reached by keys with no case above, such as the timeout entries E26 to E28; the
                // event name is written to the console and logged as a warning, and no message is
                // sent.
                default:
                    //未定義のイベントがきたらエラーで！
                    setComment(string.Format("未定義のイベント: {0}", kvp.Value) + Environment.NewLine);
                    ReaderLog.Warn("Undefined event: {0} - {1}", kvp.Key, kvp.Value);
                    break;
            }
        }

        private void modeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Written on the UI thread and read by run on the worker thread when a mode check
            // request arrives. The raw SelectedIndex is stored, so -1 is possible and sends run to
            // its default branch.
            selectMode = modeComboBox.SelectedIndex;
        }

        private void EjectButton_Click(object sender, EventArgs e)
        {
            // Sends the eject notification directly, without a lookup in DEF_MAIN_MEVT_LIST, so
            // the button works whatever cmbMainEvents shows and can be pressed repeatedly. Like
            // event_execute it needs fOwner to be set.
            CommMessage rcvMsg = new CommMessage();
            rcvMsg.head.messageID = CommMessage.DEF_MSGID_EJECT_REQ;

            fOwner.sendMessage(rcvMsg);
            setComment("イジェクト通知を通知しました。" + Environment.NewLine);
        }
        #endregion
    }
}
