/*
 * Frames one message for a named pipe: a fixed 548-byte header followed by an optional body of
 * head.msgSize bytes that holds a BinaryFormatter-serialized structure. A sender fills the header
 * with setMsgHead for ID-only messages, or with a typed setMsgBody overload that serializes the
 * body and records its length, then calls sndMsg to write both to ioStream. A receiver calls
 * rcvMsg, reads head.messageID and calls the matching getMsgBody overload. That overload
 * deserializes msgBody through a binder limited to the requested type and the types its fields
 * reach. Three body types are kept only in msgBodyObject on the same instance and are not written
 * to the pipe.
 */
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Text;
using System.Runtime.Serialization;
using System.Reflection;

namespace EvdeLio
{
    /// <summary>
    /// One instance carries a single message's header, body and optional stream, and callers reuse
    /// it across sends and receives. rcvMsg overwrites the header fields in place but assigns
    /// msgBody only when the incoming msgSize is non-zero. After an ID-only message, the previous
    /// body bytes therefore remain in msgBody, and a getMsgBody call would deserialize them. The
    /// serializing setMsgBody overloads likewise leave msgBodyObject untouched; only the three
    /// object-only setters change it.
    /// </summary>
    public class CommMessage
    {
        #region 公開定数

        // **************************************************************
        // 公開定数の定義
        // **************************************************************

        // MessageID
        public const uint DEF_MSGID_INIT_REQ = 10000;
        /// <summary>
        /// setMsgBody(msgInitMsgRes) is the only code in this class that assigns this reply ID.
        /// setMsgHead does not list it, so it cannot be prepared as an ID-only message.
        /// </summary>
        public const uint DEF_MSGID_INIT_RES = 10001;

        // プロセス終了要求
        public const uint DEF_MSGID_EXIT_PEOCESS_REQ = 99997;

        /// <summary>
        /// setMsgHead lists both application-exit IDs, so they go out as bare headers with msgSize
        /// 0. It also lists the process-exit request above, and setMsgBody(msgExitAppMsgRes) writes
        /// a body under that same request ID.
        /// </summary>
        public const uint DEF_MSGID_EXIT_APP_REQ = 99998;
        public const uint DEF_MSGID_EXIT_APP_RES = 99999;

        // 不正認証通知を追加
        public const uint DEF_MSGID_FACE_AUTH_FAILURE_REQ = 90001;

        // 保険資格情報OCR時の時間切れ、顔認証実行時の時間切れ、エラー画面自局発生通知の追加
        public const uint DEF_MSGID_OCR_TIMEOUT_REQ = 90002;
        /// <summary>
        /// Like the other timeout IDs in this group except the OCR one, setMsgHead accepts this as
        /// an ID-only notification. The OCR timeout ID is instead one of the three IDs that rcvMsg
        /// and sndMsg leave out of their Info log lines.
        /// </summary>
        public const uint DEF_MSGID_FA_TIMEOUT_REQ = 90003;
        public const uint DEF_MSGID_ERROR_OWN_REQ = 90004;

        // 2010.08.24 RQ734 add start
        public const uint DEF_MSGID_CONNECT_CHECK_REQ = 90005;

        /// <summary>
        /// The connection-check reply carries a serialized msgConnectCheckMsgRes, set by the
        /// matching setMsgBody overload. setMsgHead does not list the request ID.
        /// </summary>
        public const uint DEF_MSGID_CONNECT_CHECK_RES = 90006;
        // 2010.08.24 RQ734 add end

        //       Issue002。回転確認時間切れの追加
        public const uint DEF_MSGID_ROTATION_TIMEOUT_REQ = 90007;

        //       通信待ち時間切れの追加
        public const uint DEF_MSGID_WAITING_CONNECTION_TIMEOUT_REQ = 90008;
        //       ブザーアート再生時間切れの追加
        public const uint DEF_MSGID_BUZZER_TIMEOUT_REQ = 90009;

        public const uint DEF_MSGID_CHECK_CONNECTION_RES = 90010;
        public const uint DEF_MSGID_CONNECTIONPROCESS_TIMEOUT_REQ = 90011;

        /// <summary>
        /// setMsgHead accepts both this notification and the connection-process timeout above it,
        /// so each can be raised with a header alone.
        /// </summary>
        public const uint DEF_MSGID_PIPE_DISCONNECTED_NOTIFY = 90012;

        // End program Menu 30/Mar/2015 Add start
        public const uint DEF_MSGID_DISPLAY_UPDATE_REQ = 20001;
        /// <summary>
        /// The buzzer start ID can be sent two ways. setMsgHead prepares it with msgSize 0, while
        /// setMsgBody(msgBuzzerStartMsgReq) attaches a serialized body. A receiver sees msgSize 0
        /// for the first form. Buzzer stop, just below, has only the header-only form here.
        /// </summary>
        public const uint DEF_MSGID_BUZZER_START_REQ = 20002;
        public const uint DEF_MSGID_BUZZER_STOP_REQ = 20003;
        public const uint DEF_MSGID_OCR_LED_ON_REQ = 20004;
        public const uint DEF_MSGID_OCR_LED_OFF_REQ = 20005;
        /// <summary>
        /// Paired with a serialized msgChoiceAuthMsgRes by its setMsgBody overload.
        /// </summary>
        public const uint DEF_MSGID_CHOICE_AUTH_RES = 20006;

        // PINコードの入力要求を追加
        // ***** PINコードの入力要求 */
        public const uint DEF_MSGID_INPUT_PIN_REQ = 20007;

        // **********************************************************/
        // 3-4-3	PINコード認証要求

        public const uint DEF_MSGID_INPUT_PIN_AUTH_REQ = 20008;

        // **********************************************************/
        // 3-4-4	同意確認要求

        public const uint DEF_MSGID_CONSENT_PHARM_REQ = 20009;

        // **********************************************************/
        // 3-4-5	有効期限チェック要求

        public const uint DEF_MSGID_VALIDATED_DATE_REQ = 20010;

        // **********************************************************/
        // 3-4-2	同意確認要求

        public const uint DEF_MSGID_GET_CONSENT_REQ = 20011;

        // **********************************************************/
        // 3-4-5	オプション表選択要求

        public const uint DEF_MSGID_CHOICE_EXPENSIVE_REQ = 20012;

        // **********************************************************/
        // 3-12	初回登録窓口受付通知

        public const uint DEF_MSGID_FIRST_REGISTRATION_RECEPTION = 20013;

        // **********************************************************/
        // 3-13	初回登録要求

        public const uint DEF_MSGID_FIRST_REGISTRATION_REQ = 20014;

        // **********************************************************/
        // 3-14	初回登録終了要求

        public const uint DEF_MSGID_FIRST_REGISTRATION_EXIT = 20015;

        // **********************************************************/
        // 3-15	エラー要求

        public const uint DEF_MSGID_ERROR_REQ = 20017;

        // **********************************************************/
        // 3-16	キャンセルボタン押下
        public const uint DEF_MSGID_CANCELBUTTON_REQ = 20018;

        // **********************************************************/
        // 3-17	タッチパネルタップ禁止要求
        public const uint DEF_MSGID_PREVENT_TOUCH_REQ = 20019;

        // **********************************************************/
        // 4-4	同意確認要求								DEF_MSGID_GET_CONSENT_REQ
        // 20020 にIDを変更
        public const uint DEF_MSGID_CONSENT_HEALTH_REQ = 20020;

        // **********************************************************/
        // 5-7	受付突合
        public const uint DEF_MSGID_CONSENT_DIAGNOSIS_REQ = 20021;
        //	発行総合化

        // **********************************************************/
        // 5-8	発行様式
        public const uint DEF_MSGID_ISSUANCE_FORM = 20023;

        // **********************************************************/
        // 5-9	個別選択
        public const uint DEF_MSGID_INDIVISUAL_SELECT = 20024;

        // **********************************************************/
        // 5-17	選択処方箋
        public const uint DEF_MSGID_SELECT_PRESCRIPTION = 20025;

        // **********************************************************/
        // 5-10	同意確認(帳票発行)ボタン選択								DEF_MSGID_CONSENT_OPERATION_BUTTON_SELECT
        public const uint DEF_MSGID_CONSENT_OPERATION_BUTTON_SELECT = 20026;

        public const uint DEF_MSGID_REFILL_NO_SUPPORTED = 20027;

        // **********************************************************/
        // 5-15	提出選択
        public const uint DEF_MSGID_SUBMISSION_SELECT = 20028;

        // **********************************************************/
        // 5-16	個別公費パターン選択通知
        public const uint DEF_MSGID_DELIVERABLE_PUBLIC_REQ = 20029;

        // **********************************************************/
        // 5-22	来局者全員同意ボタン選択
        public const uint DEF_MSGID_INCLUSIVE_CONSENT_BUTTON_SELECT = 20030;

        // **********************************************************/
        // 5-23	代理人確認ボタン選択
        public const uint DEF_MSGID_INHERITANCE_CONFIMATION_BUTTON_SELECT = 20031;

        // **********************************************************/
        // 5-20	同意情報確認(内容承諾ボタン)ボタン選択
        public const uint DEF_MSGID_CONSENT_INFORMATION_CONFIRMATION_BUTTON_SELECT = 20032;

        // **********************************************************/
        // 5-20	同意情報確認(同意をとりやめるボタン)ボタン選択
        public const uint DEF_MSGID_CONSENT_INFORMATION_RETURN_BUTTON_SELECT = 20033;

        // **********************************************************/
        // 5-24	資格確認結果詳細(次へボタン)ボタン選択
        public const uint DEF_MSGID_CERTIFICATE_INVALIDATION_NEXT_BUTTON_SELECT = 20034;

        // **********************************************************/
        // 3-9	紹介状選択
        public const uint DEF_MSGID_SELECT_REFERRAL = 20035;

        // **********************************************************/
        // 5-25	紹介状選択(中止)ボタン
        public const uint DEF_MSGID_SELECT_REFERRAL_RETURN = 20036;

        // **********************************************************/
        // 5-18	処方箋選択(中止)ボタン	DEF_MSGID_SELECT_PRESCRIPTION_RETURN
        // 2020.06.08 IDを変更
        public const uint DEF_MSGID_SELECT_PRESCRIPTION_RETURN = 20037;

        // **********************************************************/
        // 6-2	携帯電話認証確認要求
        public const uint DEF_MSGID_SP_USAGE = 20038;

        // **********************************************************/
        // 6-3	従事者在席確認要求
        public const uint DEF_MSGID_STAFF_MODE = 20039;

        // **********************************************************/
        // 6-4	オペレーション中断要求
        public const uint DEF_MSGID_OPERATION_ABORT = 20040;

        // **********************************************************/
        // 6-6	携帯電話認証要求
        public const uint DEF_MSGID_SP_SELECT = 20041;

        // **********************************************************/
        // 6-9	携帯電話タイムアウト
        public const uint DEF_MSGID_SP_SCAN_RETRY = 20042;

        // **********************************************************/
        // 6-16	携帯電話暗証番号入力要求
        public const uint DEF_MSGID_SP_PIN_INPUT = 20043;

        // **********************************************************/
        // 6-16	携帯電話暗証番号確認要求
        public const uint DEF_MSGID_SP_PIN_RETRY = 20044;

        // **********************************************************/
        // 3-31	認定証番号入力要求
        public const uint DEF_CERTIFICATE_NUMBER_INPUT = 20045;
        //	公費確認総合化

        // **********************************************************/
        // 5-12	2-3公費情報用紙選択(六角目+一時負担上限額区分+症状詳記+特定疾患認定申請書)
        public const uint DEF_MSGID_SUBSIDY_LIST = 20047;

        // **********************************************************/
        // 5-13	公費情報用紙追加選択(高齢受給者+特定疾患医療受給者)
        public const uint DEF_MSGID_SUBSIDY_INFO_PROVIDE = 20048;

        // **********************************************************/
        // 5-14	公費情報選択
        public const uint DEF_MSGID_SUBSIDY_SELECT = 20049;

        // End program Menu 30/Mar/2015 Add end

        public const uint DEF_MSGID_OPERATION_END = 20050;

        // **********************************************************/
        // 5-14	公費情報選択パターン初期化
        public const uint DEF_MSGID_SELECT_SUBSIDY_RESET = 20051;

        // **********************************************************/
        // 3-32	従事者誘導要求
        public const uint DEF_MSGID_STAFF_VISUALLY_GUIDE = 20052;
        //	無資格者機能
        // **********************************************************/
        // 3-33	マイナンバーカード不正使用途中経過表示確認要求
        public const uint DEF_MSGID_MYNUMBER_USAGE = 20053;

        /// <summary>
        /// These three IDs and the three timeout IDs below them are all in setMsgHead's list, so
        /// they travel as header-only messages.
        /// </summary>
        public const uint DEF_MSGID_DISPLAY_CHANGE = 20054;
        public const uint DEF_MSGID_READER_POWER_OFF = 20055;
        public const uint DEF_MSGID_READER_REBOOT = 20056;

        public const uint DEF_MSGID_SCREENBRIGHTNESS_TIMEOUT = 20057;
        public const uint DEF_MSGID_CHANGEDISPLAY_TIMEOUT = 20058;
        public const uint DEF_MSGID_SOUNDLOOP_TIMEOUT = 20059;

        // add new message for APP login Buzzer 17/Feb/2021
        public const uint DEF_MSGID_BUZZER_EXTEND_REQ = 20060;

        /// <summary>
        /// The face-picture request and reply both go through setMsgBody with serialized bodies.
        /// Neither is in setMsgHead's list.
        /// </summary>
        public const uint DEF_MSGID_GET_FACE_PICT_REQ = 30000;
        public const uint DEF_MSGID_GET_FACE_PICT_RES = 30001;
        /// <summary>
        /// setMsgHead prepares the IC card check request header-only, while its reply carries a
        /// serialized msgICCardCheckMsgRes.
        /// </summary>
        public const uint DEF_MSGID_ICCARD_CHECK_REQ = 30002;
        public const uint DEF_MSGID_ICCARD_CHECK_RES = 30003;

        /// <summary>
        /// The PIN-less request has no setMsgHead entry and is sent with a serialized
        /// msgNoPINAuthMsgReq. Its reply uses msgNoPINAuthMsgRes.
        /// </summary>
        public const uint DEF_MSGID_NOPIN_AUTH_REQ = 30004;

        public const uint DEF_MSGID_NOPIN_AUTH_RES = 30005;
        /// <summary>
        /// The PIN authentication request is in setMsgHead's list and is also set by
        /// setMsgBody(msgPINAuthMsgReq), so it may arrive with or without a body. The eject request
        /// below is header-only.
        /// </summary>
        public const uint DEF_MSGID_PIN_AUTH_REQ = 30006;
        public const uint DEF_MSGID_PIN_AUTH_RES = 30007;
        public const uint DEF_MSGID_EJECT_REQ = 30008;
        /// <summary>
        /// The card-monitoring stop request also has both forms: header-only through setMsgHead, or
        /// with a serialized msgStopMonitoringMsgReq. The reply is set with
        /// msgStopMonitoringMsgRes.
        /// </summary>
        public const uint DEF_MSGID_STOP_MONITORING_CARD_REQ = 30009;
        public const uint DEF_MSGID_STOP_MONITORING_CARD_RES = 30010;
        /// <summary>
        /// Both visual-check IDs carry serialized bodies, msgVisuallyCheckMsgReq and
        /// msgVisuallyCheckMsgRes.
        /// </summary>
        public const uint DEF_MSGID_VISUALLY_CHECK_REQ = 30013;
        public const uint DEF_MSGID_VISUALLY_CHECK_RES = 30014;

        // 以下4つの定数は、どれかを利用するかはQ&A集結果次第
        public const uint DEF_MSGID_NO_PIN_AUTH_FIRST_REQ = 30015;

        public const uint DEF_MSGID_NO_PIN_AUTH_FIRST_RES = 30016;

        /// <summary>
        /// The first-registration reply carries msgFirstRegistrationMsgRes. The PIN-less-first
        /// request just above is in setMsgHead's list and goes out header-only.
        /// </summary>
        public const uint DEF_MSGID_FIRST_REGISTRATION_RES = 30017;

        // 確認モード要求と確認モード応答
        // 20/May/2009
        public const uint DEF_MSGID_CHECK_MODE_REQ = 30018;

        /// <summary>
        /// The check-mode request and reply, together with the OCR timeout ID, are the three IDs
        /// left out of Info logging in rcvMsg and sndMsg. setMsgHead lists the request; the reply
        /// is built with setMsgBody(msgCheckModeMsgRes).
        /// </summary>
        public const uint DEF_MSGID_CHECK_MODE_RES = 30019;
        public const uint DEF_MSGID_FIND_ICCARD_RES = 30021;
        public const uint DEF_MSGID_AUTHVISUALLY_RES = 30022;

        //PIN初回登録際の検索の成功/失敗時の通知を追加
        public const uint DEF_MSGID_PIN_FIRST_REGISTRATION_REQ = 30023;

        /* socket通信（ccOCR-RE間通信） */

        public const uint DEF_MSGID_RECORD_INSURANCE_ASYNC_REQ = 30024;
        /// <summary>
        /// The asynchronous insurance-record request can be sent header-only through setMsgHead or
        /// with a msgRecordInsuranceAsyncReq body. The reply uses msgRecordInsuranceAsyncRes.
        /// </summary>
        public const uint DEF_MSGID_RECORD_INSURANCE_ASYNC_RES = 30025;
        public const uint DEF_MSGID_GET_PRESCRIPTIONINFO_ASYNC_REQ = 30026;
        /// <summary>
        /// setMsgBody builds the prescription reply from msgGetPrescriptionMsgRes.
        /// </summary>
        public const uint DEF_MSGID_GET_PRESCRIPTIONINFO_ASYNC_RES = 30027;

        /// <summary>
        /// The SP existence request and reply carry msgSPExistsMsgReq and msgSPExistsMsgRes bodies.
        /// </summary>
        public const uint DEF_MSGID_SP_EXIST_REQ = 30028;

        public const uint DEF_MSGID_SP_EXIST_RES = 30029;
        public const uint DEF_MSGID_SP_PIN_AUTH_REQ = 30030;
        /// <summary>
        /// Two setMsgBody overloads write this reply ID, one with msgSPPINAuthMsgRes and one with
        /// msgSPInputPINMsgRes. The header alone does not tell which type the body holds. A
        /// getMsgBody call for the other type meets the binder's exception, which
        /// LoadFromBinaryMemory turns into a default value, unless that type is reachable from the
        /// requested one's fields.
        /// </summary>
        public const uint DEF_MSGID_SP_PIN_AUTH_RES = 30031;
        /// <summary>
        /// The biometric request and reply carry msgSPBioAuthMsgReq and msgSPBioAuthMsgRes. The SP
        /// eject ID below is header-only through setMsgHead.
        /// </summary>
        public const uint DEF_MSGID_SP_BIO_AUTH_REQ = 30032;
        public const uint DEF_MSGID_SP_BIO_AUTH_RES = 30033;
        public const uint DEF_MSGID_SP_EJECT = 30034;
        /// <summary>
        /// Both the SP monitoring stop request and its reply are in setMsgHead's list, so neither
        /// carries a body.
        /// </summary>
        public const uint DEF_MSGID_STOP_MONITORING_SP_REQ = 30035;
        public const uint DEF_MSGID_STOP_MONITORING_SP_RES = 30036;
        /// <summary>
        /// The passcode verification request and reply carry msgPasscodeVerificationMsgReq and
        /// msgPasscodeVerificationMsgRes bodies.
        /// </summary>
        public const uint DEF_MSGID_PASSCODE_VERIFY_REQ = 30037;

        public const uint DEF_MSGID_PASSCODE_VERIFY_RES = 30038;

        // Cのcf-ordor対応
        public const uint DEF_MSGID_CARDREADER_CONNECTION_REQ = 30039;   // 装置接続確認要求

        /// <summary>
        /// setMsgHead prepares the card reader connection request header-only. The reply carries
        /// msgCardReaderListMsgRes, and the abort request below is header-only too.
        /// </summary>
        public const uint DEF_MSGID_CARDREADER_CONNECT_RES = 30040;  // 接続完了応答

        // ICカード確認中断対応
        public const uint DEF_MSGID_ABORT_ICCARD_CHECK_REQ = 30041;   // 中断要求

        // 携帯電話置き忘れ対応
        public const uint DEF_MSGID_SP_LEFT_BEHIND_REQ = 30042;

        /// <summary>
        /// setMsgHead prepares the left-behind request header-only, and its reply carries
        /// msgSPLeftBehindMsgRes.
        /// </summary>
        public const uint DEF_MSGID_SP_LEFT_BEHIND_RES = 30043;

        // 利用規約文書取得通知
        public const uint DEF_MSGID_UPDATE_TERMS_REQ = 30044;

        public const uint DEF_MSGID_ICCARD_MONITORING_AND_MODE_CHECK = 3001;    // iCCard確認要求（モニタリング状態あるいは、確認モード服務）

        /// <summary>
        /// Of the OCR IDs, the camera start, OCR start and camera stop requests are header-only
        /// through setMsgHead. The result reply is the one that carries a body, msgOcrResultMsgRes.
        /// </summary>
        public const uint DEF_MSGID_START_OCR_CAMERA_REQ = 40000;
        public const uint DEF_MSGID_START_OCR_REQ = 40001;
        public const uint DEF_MSGID_OCR_RESULT_RES = 40002;
        public const uint DEF_MSGID_STOP_OCR_CAMERA_REQ = 40003;
        /// <summary>
        /// The face capture start, take and stop requests are header-only through setMsgHead. The
        /// take reply is set by setMsgBody(msgTakeFaceMsgRes), which keeps the body in
        /// msgBodyObject and writes no body bytes.
        /// </summary>
        public const uint DEF_MSGID_START_TAKE_FACE_REQ = 50000;
        public const uint DEF_MSGID_TAKE_FACE_REQ = 50001;
        public const uint DEF_MSGID_TAKE_FACE_RES = 50002;
        public const uint DEF_MSGID_STOP_TAKE_FACE_REQ = 50003;

        // **********************************************************/
        // # 特徴量抽出要求
        public const uint DEF_MSGID_FEATURE_EXTRACTION_REQ = 60000;

        // **********************************************************/
        // # 特徴量抽出応答
        public const uint DEF_MSGID_FEATURE_EXTRACTION_RES = 60001;

        // ***** OA認証要求 */

        // **********************************************************
        // # 認証要求
        public const uint DEF_MSGID_FACE_AUTH_REQ = 60002;
        /// <summary>
        /// The feature-extraction and authentication requests above are object-only, like the
        /// capture reply. This reply and the feature-extraction reply are serialized into msgBody.
        /// The stop request is header-only through setMsgHead.
        /// </summary>
        public const uint DEF_MSGID_FACE_AUTH_RES = 60003;
        public const uint DEF_MSGID_STOP_FACE_AUTH_REQ = 60004;

        // ハード制御モジュールとの通信を追加
        public const uint DEF_MSGID_DEVICE_POWER_ON_REQ = 70001;  // 装置電源ON要求
        /// <summary>
        /// Every hardware request ID from 70001 to 70037 is in setMsgHead's list, and every reply
        /// ID has a serializing setMsgBody overload. Power init, brightness, rear indicator, NFC
        /// status, NFC setting, light switch, draw init and NFC indicator requests also have a body
        /// setter, so they may arrive with or without a body.
        /// </summary>
        public const uint DEF_MSGID_DEVICE_POWER_ON_RES = 70002;  // 装置電源ON応答
        public const uint DEF_MSGID_DEVICE_POWER_OFF_REQ = 70003;  // 装置電源OFF要求
        public const uint DEF_MSGID_DEVICE_POWER_OFF_RES = 70004;  // 装置電源OFF応答
        public const uint DEF_MSGID_DEVICE_POWER_INIT_REQ = 70005;  // 装置電源起動通知
        public const uint DEF_MSGID_DEVICE_POWER_INIT_RES = 70006;  // 装置電源起動応答
        public const uint DEF_MSGID_WDT_RESET_REQ = 70007;  // WDTタイマリセット要求
        public const uint DEF_MSGID_WDT_RESET_RES = 70008;  // WDTタイマリセット応答
        public const uint DEF_MSGID_SET_SCREEN_BRIGHTNESS_REQ = 70009;  // スクリーンの輝度設定要求
        public const uint DEF_MSGID_SET_SCREEN_BRIGHTNESS_RES = 70010;  // スクリーンの輝度設定応答
        public const uint DEF_MSGID_SET_REAR_INDICATOR_REQ = 70011;  // 裏面インジケータ制御要求
        public const uint DEF_MSGID_SET_REAR_INDICATOR_RES = 70012;  // 裏面インジケータ制御応答
        public const uint DEF_MSGID_SET_NFC_STATUS_REQ = 70013;  // NFC機能ON/OFF要求
        public const uint DEF_MSGID_SET_NFC_STATUS_RES = 70014;  // NFC機能ON/OFF応答
        public const uint DEF_MSGID_NFC_SETTING_REQ = 70015;  // NFCリモート設定要求
        public const uint DEF_MSGID_NFC_SETTING_RES = 70016;  // NFCリモート設定応答
        public const uint DEF_MSGID_LIGHT_SWITCH_REQ = 70017;  // ライトON/OFF要求
        public const uint DEF_MSGID_LIGHT_SWITCH_RES = 70018;  // ライトON/OFF応答

        /// <summary>
        /// Drawing control follows the same split. The init, start, stop, resume and exit requests
        /// are in setMsgHead's list, and each reply has a setMsgBody overload. Of the requests,
        /// only the init request also has a body setter.
        /// </summary>
        public const uint DEF_MSGID_INIT_DRAW_REQ = 70019;
        public const uint DEF_MSGID_INIT_DRAW_RES = 70020;
        public const uint DEF_MSGID_START_DRAW_REQ = 70021;
        public const uint DEF_MSGID_START_DRAW_RES = 70022;
        public const uint DEF_MSGID_STOP_DRAW_REQ = 70023;
        public const uint DEF_MSGID_STOP_DRAW_RES = 70024;
        public const uint DEF_MSGID_RESUME_DRAW_REQ = 70025;

        public const uint DEF_MSGID_RESUME_DRAW_RES = 70026;
        public const uint DEF_MSGID_EXIT_DRAW_REQ = 70027;
        public const uint DEF_MSGID_EXIT_DRAW_RES = 70028;
        /// <summary>
        /// setMsgHead prepares the validity check request header-only; its reply carries
        /// msgDeviceValidCheckMsgRes.
        /// </summary>
        public const uint DEF_MSGID_DEVICE_VALID_CHECK_REQ = 70029;
        public const uint DEF_MSGID_DEVICE_VALID_CHECK_RES = 70030;

        // ==========φ =============================================
        // 18-17.2 NFCインジケータ制御要求/応答
        // ==========φ =============================================
        public const uint DEF_MSGID_SET_NFC_INDICATOR_REQ = 70031;  // NFCインジケータ制御要求

        /// <summary>
        /// The NFC indicator request can be header-only or carry msgSetNFCIndicatorMsgReq. Its
        /// reply carries msgSetNFCIndicatorMsgRes.
        /// </summary>
        public const uint DEF_MSGID_SET_NFC_INDICATOR_RES = 70032;  // NFCインジケータ制御応答

        // ==========φ =============================================
        // 18-17.3 ハードウェア制御スレッド終了通知要求/応答
        public const uint DEF_MSGID_HARDWARE_THREAD_END_REQ = 70033;  // ハードウェア制御スレッド終了通知要求

        /// <summary>
        /// The thread-end request is header-only through setMsgHead, and its reply carries
        /// msgHardwareThreadEndMsgRes.
        /// </summary>
        public const uint DEF_MSGID_HARDWARE_THREAD_END_RES = 70034;  // ハードウェア制御スレッド終了通知応答

        // ==========φ =============================================
        // 18-17.4 G-driver IO制御の初期化 要求/応答
        public const uint DEF_MSGID_INIT_GPIO_PWM_REQ = 70035;  // G-driver IO制御の初期化 要求

        /// <summary>
        /// The IO control init request is header-only through setMsgHead, and its reply carries
        /// msgInitGpioPwmMsgRes.
        /// </summary>
        public const uint DEF_MSGID_INIT_GPIO_PWM_RES = 70036;  // G-driver IO制御の初期化 応答

        // ==========φ ==============
        // 4.ブルーLED制御
        // ==========φ ==============

        // ==========φ =============================================
        // 4.1 ブルーLED制御要求
        public const uint DEF_MSGID_BLED_SWITCH_CONTROL_REQ = 70037;

        /// <summary>
        /// The blue LED request is in setMsgHead's list; its reply carries a serialized
        /// msgBLEDSwitchControlRes.
        /// </summary>
        public const uint DEF_MSGID_BLED_SWITCH_CONTROL_RES = 70038;  // ブルーLED制御応答

        #endregion 公開定数

        // === プロパティ ===
        public bool canPipeWrite
        {
            // Exposes the drain flag. An asynchronous sndMsg clears it before starting its drain
            // task and sets it again once WaitForPipeDrain returns. While it is false, further
            // asynchronous sends on this instance return -1 without writing.
            get
            {
                return _canPipeWrite;
            }
        }

        // === 公開メソッド ===

        public CommMessage Clone()
        {
            // The copy is built with the parameterless constructor, so it gets its own commLock,
            // _canPipeWrite true and the configured chunk size. It has no ioStream and no
            // msgBodyObject, so an object-only body is not carried over, and the copy needs a
            // stream before it can be sent.
            CommMessage req = new CommMessage();

            req.head = new msgHead();
            // Assigning the struct copies every header field by value, so later edits to the
            // copy's head leave this instance untouched. The string fields refer to the same
            // immutable strings.
            req.head = head;
            if (msgBody != null)
            {
                // The body is copied byte for byte into a new array, so changing either message's
                // msgBody contents afterwards does not affect the other. A null body stays null in
                // the copy.
                req.msgBody = new byte[msgBody.Length];
                msgBody.CopyTo(req.msgBody, 0);
            }

            return (req);
        }

        // === 非公開変数 ===

        private object commLock = new object();
        /// <summary>
        /// Starts true. An asynchronous send clears it under commLock, and the drain task resets it
        /// outside the lock.
        /// </summary>
        private bool _canPipeWrite = true;

        /// <summary>
        /// Set by the second constructor. rcvMsg closes it when the peer disconnects, so an
        /// instance that reported a disconnect cannot read again.
        /// </summary>
        internal System.IO.Stream ioStream;
        /// <summary>
        /// A mutable struct field, so the setters and rcvMsg write its members in place. Reading it
        /// into a local copies the whole struct, and changes to that copy do not reach the message.
        /// </summary>
        public msgHead head;

        /// <summary>
        /// Serialized body bytes. sndMsg writes head.msgSize bytes from this array, so a shorter
        /// array makes the write throw, and the send returns -1.
        /// </summary>
        public byte[] msgBody;
        /// <summary>
        /// In-memory body for the three object-only setters. sndMsg never writes it, so only code
        /// holding this same instance can read it back through getMsgBody.
        /// </summary>
        public object msgBodyObject;

        /// <summary>
        /// Header fields as held in memory. rcvMsg and sndMsg encode them by hand in their own
        /// fixed order, not in this declaration order. Reordering fields here does not change the
        /// wire format, but changing those encode or decode steps does.
        /// </summary>
        [Serializable]
        public struct msgHead
        {
            /// <summary>
            /// Chooses the body type on the receiving side; rcvMsg rejects a value of 0 as an
            /// invalid header.
            /// </summary>
            public UInt32 messageID;
            /// <summary>
            /// Carried at offset 12 exactly as the caller set it; sndMsg does not assign it.
            /// </summary>
            public UInt64 sequenceNo;    // 2016/12/20 P4#00054072対応
            /// <summary>
            /// Travels as ASCII in a 256-byte field. Encoding.ASCII turns non-ASCII characters into
            /// '?', and rcvMsg strips the trailing zero padding.
            /// </summary>
            public string transactionID;
            /// <summary>
            /// resCode and threadID are each sent as 4-byte signed values, at offsets 276 and 280,
            /// and pass through unchanged.
            /// </summary>
            public Int32 resCode;
            public Int32 threadID;
            /// <summary>
            /// sndMsg overwrites this with DateTime.Now on every send.
            /// </summary>
            public DateTime sendTime;
            /// <summary>
            /// Body length in bytes. The serializing setters set it to the serialized length;
            /// setMsgHead and the object-only setters set it to 0. rcvMsg reads exactly this many
            /// body bytes.
            /// </summary>
            public UInt64 msgSize;
            /// <summary>
            /// sndMsg overwrites this with its pipeName argument, so a received header names the
            /// sending side's pipe.
            /// </summary>
            public string pipeName;

            public Int32 buffLength()
            {
                // 548 = 8 (msgSize) + 4 (messageID) + 8 (sequenceNo) + 256 (transactionID) + 4
                // (resCode) + 4 (threadID) + 8 (sendTime) + 256 (pipeName). Both rcvMsg and sndMsg
                // size their header buffers from this value, so any field change needs this sum
                // changed too.
                return (548);
            }
        }

        /// <summary>
        /// Chunk size for body writes. Both constructors replace this initializer with
        /// Configure.DEF_NAME_PIPESENDSIZE, and it must be positive for the send loop to advance.
        /// </summary>
        internal int m_pipeSendSize = 1024;
        internal UInt64 m_sequenceNo = 0;    // 2016/12/20 P4#00054072対応

        /// <summary>
        /// Binder that ignores the assembly and type names recorded in the stream and answers every
        /// lookup with the single type it was built with. Nested objects of any other type are
        /// bound to that type as well.
        /// </summary>
        public class CopyDataObjectDataDeserializationBinder : SerializationBinder
        {
            private Type m_t;
            public CopyDataObjectDataDeserializationBinder(Type castToType)
            {
                m_t = castToType;
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                return m_t;
            }
        }

        // 受信したメッセージボディーから、ボディーの型とそのフィールドで辿れる型だけを復元する
        public class MsgBodyDeserializationBinder : SerializationBinder
        {
            /// <summary>
            /// Allowed types keyed by Type.FullName. BindToType compares this key with the typeName
            /// argument and does not look at the assembly name.
            /// </summary>
            private Dictionary<string, Type> m_types = new Dictionary<string, Type>();
            public MsgBodyDeserializationBinder(Type bodyType)
            {
                addType(bodyType);
            }

            /// <summary>
            /// Walks the body type's graph. It records the type, then follows the element type of
            /// arrays, or, for types that do not implement ISerializable, every instance field not
            /// marked NonSerialized. Example: a body with an int[] field adds the body type, then
            /// System.Int32[], then System.Int32. Int32's own instance field is an Int32, which is
            /// already recorded, so the walk stops there.
            /// </summary>
            private void addType(Type t)
            {
                // Types with no FullName, such as generic parameters, are skipped. The ContainsKey
                // test stops self-referencing or mutually referencing types from recursing
                // forever.
                if (t.FullName == null || m_types.ContainsKey(t.FullName))
                    return;
                m_types.Add(t.FullName, t);
                // ISerializable types are recorded but not walked, because their serialized
                // contents come from GetObjectData rather than from their fields. GetFields
                // without DeclaredOnly also leaves out private fields declared in base classes, so
                // types reached only through those are not added.
                if (t.HasElementType)
                    addType(t.GetElementType());
                else if (!typeof(ISerializable).IsAssignableFrom(t))
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsNotSerialized)
                            addType(f.FieldType);
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                Type t;
                // Any name recorded during construction binds to its registered Type, whatever
                // assembly name the stream gives.
                if (m_types.TryGetValue(typeName, out t))
                    return t;
                // Throwing here ends the whole Deserialize call. LoadFromBinaryMemory catches the
                // exception and returns default(T).
                throw new SerializationException("message body type not allowed: " + typeName);
            }
        }

        /// <summary>
        /// Screen identifiers with explicit, non-contiguous values. An int matching no member still
        /// casts to DisplayID without error, so code receiving one must cope with unnamed values.
        /// </summary>
        public enum DisplayID : int
        {
            StandBy = 1,
            SelectAuth = 2,
            FacePreview = 3,
            PINInput = 4,
            PINUnmatchInput = 5,
            PINFinalInput = 6,
            Consent_Pharm = 7,
            Consent_Health = 8,
            Update = 9,
            ConfirmComplete = 10,
            SelectProvision = 12,
            Expired = 15,
            PINLocked = 16,
            FaceAuthNgRetry = 17,
            Forget = 20,
            ConfirmError = 21,
            Cancellation = 22,
            FirstRegistration = 23,
            HealthInsuranceCardRegistration = 24,
            HealthInsuranceCardRegistComplete = 25,
            HealthInsuranceCardRegistError = 26,
            RegistEnd = 27,
            RegistExpired = 28,
            OCRError = 29,
            StandUp = 30,
            NoOperation = 31,
            EndProcessing = 32,
            ReadingCardError = 33,
            ModeError = 34,
            CheckingQualifications = 35,
            InvalidQualified = 36,
            HealthInsuranceCardRegistAccept = 37,
            OnShikakuBError = 38,
            InsurerInquiry = 40,
            InsurerInquiryNWS = 41,
            MNPMaintenance = 42,
            Consent_Diagnosis = 43,
            SelectIssuanceForm = 44,
            SelectKindOfPrescription = 45,
            SelectPrescription = 46,
            IndividualSelectionPrescription = 47,
            PrescriptionExpired = 48,
            ConfirmComplete_PrescriptionSelected = 50,
            ConfirmComplete_PrescriptionNoExist = 51,
            Consent_Operation = 54,
            RefillNoSupported = 55,
            SubmissionSelection = 56,
            SelectPublicExpenseInfo = 57,
            SelectPublicExpenseInfoFailure = 58,
            ConnectError = 59,
            Consent_Inclusive = 60,
            Consent_Inheritance = 61,
            ConsentInformation_Confirmation = 62,
            CertificateInvalidation_CredenialsValid = 63,
            SelectionReferral = 64,
            ReferralInformationFailure = 65,
            Consent_OperationInformations = 66,
            Consent_DiagnosisInformations = 67,
            PhoneCancel_SP = 68,
            PublicExpenseInformationList1 = 69,
            PublicExpenseInformationList2 = 70,
            PublicExpenseInformationConfirmation = 71,
            PublicExpenseInformationSelect = 72,
            ConfirmComplete_SP = 73,
            ConfirmationCompletePrescriptionSelected_SP = 74,
            ConfirmationCompleteNoPrescription_SP = 75,
            InvalidQualified_SP = 76,
            PhoneTimeout_SP = 77,
            PhoneDetect_SP = 78,
            HealthInsuranceCardUnregistered_SP = 79,
            ExpirationOfTerm_SP = 83,
            ConnectError_SP = 84,
            PublicExpenseInformationFalure_SP = 85,
            ReferralInformationFailure_SP = 86,
            PhoneSelect_SP = 87,
            ReaderNotConnectError_SP = 88,
            iPhoneGuide_SP = 89,
            PasswordAuth_SP = 90,
            AndroidGuide_SP = 91,
            PasswordError_SP = 92,
            ReadFailure_SP = 93,
            PasswordLock_SP = 94,
            StaffVisualGuide = 95,
            CertificationNumberAuth = 96,
            CertificationNumberError = 97,
            StaffVisual = 98,
            PasscodeVerificationError = 99,
            CallStaff = 100,
            ScreenAfterSelectMynumber = 101,
            ControlPanel = 102,
        }

        /// <summary>
        /// For messages built before a stream is attached. ioStream stays null, so rcvMsg returns
        /// -1, and sndMsg's CanWrite access throws inside its try and is reported as -1.
        /// </summary>
        public CommMessage()
        {
            // default送信バイト数セット
            m_pipeSendSize = Configure.DEF_NAME_PIPESENDSIZE;
        }

        /// <summary>
        /// rcvMsg casts this stream to NamedPipeServerStream, and an asynchronous sndMsg casts it
        /// to NamedPipeClientStream, so the stream's kind decides which of those calls can succeed.
        /// </summary>
        public CommMessage(System.IO.Stream ioStream)
        {
            // default送信バイト数セット
            m_pipeSendSize = Configure.DEF_NAME_PIPESENDSIZE;

            this.ioStream = ioStream;
        }

        // メッセージを受信する
        public int rcvMsg(string pipeName)
        {
            // Returns 0 on success. Returns -1 for a missing stream, a messageID of 0, or a
            // disconnect on a pipe whose name matches neither prefix. Returns -2 or -3 for a
            // disconnect when the name contains commServer_ or commClient_, and -4 when the body
            // read hits end of stream or anything throws. The call blocks until the whole header
            // and body have arrived, and unlike sndMsg it takes no lock.
            if (this.ioStream == null)
            {
                ReaderLog.Warn("comm.rcvMsg ioStream is null");
                return (-1);
            }
            try
            {
                // Sized from buffLength to hold exactly one 548-byte header. The body is read
                // separately once msgSize is known.
                byte[] headbuff = new byte[(this.head.buffLength())];      // 取得输入字符
                int buffReceiveLength = 0;
                int headWantLength = this.head.buffLength();

                // Loops until all 548 header bytes have arrived, because a pipe read may return
                // fewer bytes than requested. Each pass checks the connection first, then reads
                // into the unfilled tail of headbuff.
                while (true)
                {
                    // The cast needs ioStream to be a NamedPipeServerStream; any other stream
                    // makes it throw, and the catch below turns that into -4. On disconnect the
                    // stream is closed before the code is returned.
                    if (((NamedPipeServerStream)this.ioStream).IsConnected != true)
                    {
                        this.ioStream.Close();
                        // The code is chosen by a substring of the caller's pipeName argument, not
                        // from the stream. A name containing commServer_ yields -2, one containing
                        // commClient_ yields -3, and anything else yields -1. A name containing
                        // both gives -2, because that test runs first.
                        if (pipeName.IndexOf("commServer_") != -1)
                        {
                            return -2;
                        }
                        else if (pipeName.IndexOf("commClient_") != -1)
                        {
                            return -3;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    if (this.ioStream.CanRead == false)
                    {
                        break;
                    }
                    // Reads into headbuff at the count already received and asks only for the
                    // bytes still missing, so partial reads fill the buffer in order without
                    // overwriting earlier data.
                    int headReadSize = this.ioStream.Read(headbuff, buffReceiveLength, headWantLength);
                    // 0バイトは相手側の切断 (IsConnectedが落ちない環境では閉じて次の判定で切断とする)
                    if (headReadSize == 0) { this.ioStream.Close(); }
                    // Worked example: a first read of 300 bytes makes buffReceiveLength 300 and
                    // headWantLength 548 - 300 = 248. The next read writes at offset 300, and the
                    // loop breaks once the total reaches 548. While the total is still zero,
                    // headWantLength keeps its full value.
                    buffReceiveLength += headReadSize;
                    if (buffReceiveLength != 0)
                    {
                        if (buffReceiveLength >= this.head.buffLength())
                        {
                            break;
                        }
                        headWantLength = this.head.buffLength() - buffReceiveLength;
                    }
                }

                // Fields are decoded in wire order: msgSize at 0-7, messageID at 8-11, sequenceNo
                // at 12-19, transactionID at 20-275, resCode at 276-279, threadID at 280-283,
                // sendTime at 284-291 and pipeName at 292-547. BitConverter uses the machine's
                // byte order, and sndMsg writes the same layout.
                int offset = 0;
                //-----------------------------------------
                // メッセージサイズ
                //-----------------------------------------
                this.head.msgSize = BitConverter.ToUInt64(headbuff, offset);
                offset += sizeof(UInt64);

                //-----------------------------------------
                // メッセージID
                //-----------------------------------------
                this.head.messageID = BitConverter.ToUInt32(headbuff, offset);
                offset += sizeof(UInt32);
                //-----------------------------------------
                // シーケンス番号
                //-----------------------------------------
                this.head.sequenceNo = BitConverter.ToUInt64(headbuff, offset);
                offset += sizeof(UInt64);

                //-----------------------------------------
                // トランザクションID
                //-----------------------------------------
                this.head.transactionID = Encoding.ASCII.GetString(
                    headbuff, offset, 256);
                offset += 256;
                // The 256-byte field is zero-padded by the sender, so stripping trailing NULs
                // recovers the written string. An ID sent as empty comes back as an empty string.
                this.head.transactionID = this.head.transactionID.TrimEnd('\x00');

                //-----------------------------------------
                // 応答結果
                //-----------------------------------------
                this.head.resCode = BitConverter.ToInt32(headbuff, offset);
                offset += sizeof(UInt32);
                //-----------------------------------------
                // スレッドID
                //-----------------------------------------
                this.head.threadID = BitConverter.ToInt32(headbuff, offset);
                offset += sizeof(UInt32);
                //-----------------------------------------
                // 送信時の時間
                //-----------------------------------------
                this.head.sendTime = DateTime.FromBinary(BitConverter.ToInt64(headbuff, offset));
                // sendTime travels as the 64-bit DateTime.ToBinary value, which FromBinary turns
                // back into a DateTime with its Kind. The step is written as 8, the same width as
                // the Int64 just read.
                offset += 8;

                //-----------------------------------------
                // 送信元のパイプ名
                //-----------------------------------------
                this.head.pipeName = Encoding.ASCII.GetString(
                    headbuff, offset, 256);
                offset += 256;
                // The sender's pipe name replaces whatever pipeName this instance held, with its
                // padding stripped the same way as the transaction ID.
                this.head.pipeName = this.head.pipeName.TrimEnd('\x00');

                // A zero messageID counts as an invalid header and returns -1 before any body is
                // read. The log line reports msgSize even though the test is on the ID.
                if (this.head.messageID == 0)
                {
                    ReaderLog.Warn(
                                    "comm.rcvMsg invalid msg size=" + this.head.msgSize);
                    return (-1);
                }

                // Check-mode request and reply and the OCR timeout are left out of the Info log
                // here and in sndMsg. Every other ID logs the pipe, ID, size and transaction ID.
                if (this.head.messageID != DEF_MSGID_CHECK_MODE_REQ &&
                    this.head.messageID != DEF_MSGID_CHECK_MODE_RES &&
                    this.head.messageID != DEF_MSGID_OCR_TIMEOUT_REQ)
                {

                    ReaderLog.Info(
                        "comm.rcvMsg head rcv pipe=" + pipeName +
                         ", id=" + this.head.messageID +
                         ",head.msgSize=" + this.head.msgSize +
                         ",transactionID=" + ((this.head.transactionID != null) ? this.head.transactionID : ""));

                }

                // ***** 受信メッセージの解析 */

                //****************************************
                // メッセージ部
                //****************************************
                buffReceiveLength = 0;

                // A msgSize of 0 skips the body and leaves msgBody holding whatever it held
                // before. Callers must not read msgBody as the body of an ID-only message.
                if (this.head.msgSize != 0)
                {
                    this.msgBody = new byte[(int)this.head.msgSize];    // 取得输入字符

                    int getSize = 0;
                    // The 64-bit size is cast to int for the array length and the read counts.
                    // Reads repeat like the header loop: for msgSize 5000, reads of 4096 and then
                    // 904 bytes take two passes, and the second pass reads at offset 4096 and asks
                    // for 904.
                    int WantSize = (int)this.head.msgSize;

                    int ic = 0;
                    // 指定文字数が取得できるまでは繰り返し
                    while (true)
                    {
                        ic++;
                        // A zero-byte read returns -4 with msgBody only partly filled, while the
                        // head fields already hold the new header.
                        int readSize = this.ioStream.Read(this.msgBody, getSize, WantSize);
                        // 0バイトは相手側の切断: 次の受信で切断を検知する
                        if (readSize == 0) { return -4; }
                        getSize += readSize;
                        if (getSize != 0)
                        {
                            if (getSize >= (int)this.head.msgSize)
                            {
                                break;
                            }
                            // 次回の要求は残り size
                            WantSize = (int)this.head.msgSize - getSize;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from the cast, the reads or the decoding is logged and reported as
                // -4. That is the same code as an early end of the body, so the return value does
                // not tell the two apart.
                ReaderLog.Warn("comm.rcvMsg close pipe={0}", pipeName);
                System.Diagnostics.Trace.WriteLine(e.Message);
                return -4;

            }
            // Success means the header was decoded and, if msgSize was non-zero, exactly msgSize
            // body bytes were read into a fresh msgBody.
            return (0);
        }

        /// <summary>
        /// Writes head and, when msgSize is non-zero, msgBody to ioStream under commLock, so
        /// concurrent sends on one instance do not interleave their bytes. Returns 0 on success,
        /// and -1 when an asynchronous send is refused, the stream cannot be written, or a write
        /// throws. It also sets head.sendTime to now and head.pipeName to the argument, and
        /// replaces a null transactionID with an empty string.
        /// </summary>
        public int sndMsg(string pipeName, bool async = false)
        {
            lock (this.commLock)
            {
                // An asynchronous send is refused while the previous one's drain task is still
                // running. A synchronous send does not check the flag and writes regardless.
                if (async == true && this._canPipeWrite == false)
                {
                    return -1;
                }

                //----------------------------------
                // 送信バッファの生成
                //----------------------------------
                byte[] buff = new byte[(this.head.buffLength())];
                // pos must end at 548, matching the offsets rcvMsg decodes: 8 + 4 + 8 + 256 + 4 +
                // 4 + 8 + 256.
                int pos = 0;

                //-----------------------------------------
                // メッセージサイズ
                //-----------------------------------------
                byte[] src = BitConverter.GetBytes(this.head.msgSize);
                // BitConverter.GetBytes returns 8 bytes for UInt64 and 4 for UInt32 and Int32,
                // which is why each Array.Copy uses a fixed count.
                Array.Copy(src, 0, buff, pos, 8);
                pos += 8;

                //-----------------------------------------
                // メッセージID
                //-----------------------------------------
                src = BitConverter.GetBytes(this.head.messageID);
                Array.Copy(src, 0, buff, pos, 4);
                pos += 4;

                //-----------------------------------------
                // シーケンス番号
                //-----------------------------------------
                src = BitConverter.GetBytes(this.head.sequenceNo);
                Array.Copy(src, 0, buff, pos, 8);
                pos += 8;

                //-----------------------------------------
                // トランザクションID
                //-----------------------------------------
                if (this.head.transactionID == null)
                {
                    // Replacing null with an empty string lets GetBytes run and leaves the whole
                    // 256-byte field as zeros. rcvMsg decodes that back to an empty string.
                    this.head.transactionID = "";
                }
                src = new byte[256];
                src = Encoding.ASCII.GetBytes(this.head.transactionID);
                // Only the encoded bytes are copied. The rest of the 256-byte field keeps the
                // zeros of the fresh buffer, and rcvMsg trims them. The ID has to fit in 256 ASCII
                // bytes to stay inside its field.
                Array.Copy(src, 0, buff, pos, src.Length);
                pos += 256;

                //-----------------------------------------
                // 応答結果
                //-----------------------------------------
                src = BitConverter.GetBytes(this.head.resCode);
                Array.Copy(src, 0, buff, pos, 4);
                pos += 4;

                //-----------------------------------------
                // スレッドID
                //-----------------------------------------
                src = BitConverter.GetBytes(this.head.threadID);
                Array.Copy(src, 0, buff, pos, 4);
                pos += 4;

                //-----------------------------------------
                // 送信時の時間
                //-----------------------------------------
                this.head.sendTime = DateTime.Now;
                // The timestamp is taken when the message is sent, not when it was built, and is
                // stored back into head so the caller can read the value that went out.
                src = BitConverter.GetBytes(this.head.sendTime.ToBinary());
                Array.Copy(src, 0, buff, pos, 8);
                pos += 8;

                //-----------------------------------------
                // 送信元パイプ名
                //-----------------------------------------
                this.head.pipeName = pipeName;
                src = new byte[256];
                src = Encoding.ASCII.GetBytes(this.head.pipeName);
                // The pipe name is written like the transaction ID, zero-padded to 256 bytes. The
                // receiver stores it as head.pipeName, so this argument identifies the sender to
                // the other side.
                Array.Copy(src, 0, buff, pos, src.Length);
                pos += 256;

                //-----------------------------------------
                // ヘッダーの送信
                //-----------------------------------------
                // ***** メッセージ送信情報表示 */

                if (this.head.messageID != DEF_MSGID_CHECK_MODE_REQ &&
                    this.head.messageID != DEF_MSGID_CHECK_MODE_RES &&
                    this.head.messageID != DEF_MSGID_OCR_TIMEOUT_REQ)
                {
                    ReaderLog.Info(
                         "comm.sndMsg head pipe=" + pipeName +
                         ", id=" + this.head.messageID +
                         ",transactionID=" + ((this.head.transactionID != null) ? this.head.transactionID : "") +
                         ",size=" + this.head.msgSize);

                }

                // タイミングによるメッセージ以上対応:Readerとのお作法が異なることで、対応できなかった部分の修正2012.11.01
                try
                {
                    // The header goes out in one write of buffLength bytes. If the stream reports
                    // it cannot write, nothing is sent and -1 is returned.
                    if (this.ioStream.CanWrite)
                    {
                        this.ioStream.Write(buff, 0, this.head.buffLength());
                    }
                    else
                    {
                        return -1;
                    }

                    //-----------------------------------------
                    // メッセージ書き込み
                    //-----------------------------------------
                    if (this.head.msgSize != 0)
                    {
                        // The body is written in chunks of m_pipeSendSize bytes, with the last
                        // chunk cut to the bytes that remain.
                        int unitSize = this.m_pipeSendSize;
                        int offset = 0;

                        do
                        {
                            // メッセージ末尾の場合には、残バイト数を求める
                            if ((int)this.head.msgSize <
                                offset + unitSize)
                            {
                                // Worked example with msgSize 2500 and a chunk size of 1024: the
                                // writes at offsets 0 and 1024 are full. At offset 2048, 2048 +
                                // 1024 = 3072 exceeds 2500, so unitSize drops by 572 to 452, and
                                // the write ends at 2500 and stops the loop. A 100-byte body goes
                                // out in a single write of 100.
                                unitSize -= (offset + unitSize) - (int)this.head.msgSize;
                            }

                            // 送信処理
                            this.ioStream.Write(this.msgBody, offset, unitSize);
                            offset += unitSize;
                        } while (((int)this.head.msgSize) > offset);
                    }


                    // The flag is cleared before the drain task starts, so a second asynchronous
                    // send that arrives before the drain finishes is refused at the top of this
                    // method.
                    if (async)
                    {
                        // 非同期の場合はドレイン処理.
                        this._canPipeWrite = false;

                        // The drain waits on a pool thread, no longer holding commLock once this
                        // method returns, until the reader has taken the written bytes, then
                        // allows asynchronous sends again. The cast means the asynchronous path
                        // expects ioStream to be a NamedPipeClientStream.
                        System.Threading.Tasks.Task.Run(
                            () =>
                            {
                                ((NamedPipeClientStream)this.ioStream).WaitForPipeDrain();
                                this._canPipeWrite = true;
                            });

                    }

                }
                catch (Exception e)
                {
                    // Write failures, including a body array shorter than msgSize, are logged in
                    // full and reported as -1.
                    ReaderLog.Warn(e.ToString());
                    return -1;
                }
            }
            // A return of 0 means every header and body byte was handed to the stream; for an
            // asynchronous send the drain may still be pending.
            return (0);
        }

        /// <summary>
        /// Prepares an ID-only message. For an ID in the list below it sets head.messageID and a
        /// msgSize of 0, so sndMsg writes just the header, and returns 0. Any other ID is logged
        /// and returns -1 with head unchanged. msgBody and msgBodyObject are not cleared, but a
        /// zero msgSize keeps sndMsg from writing a body. The literals 10002, 10003 and 10004 are
        /// accepted alongside the named constants.
        /// </summary>
        public int setMsgHead(UInt32 msgId)
        {
            switch (msgId)
            {
                case DEF_MSGID_INIT_REQ:
                case 10002:
                case 10003:
                case 10004:
                case DEF_MSGID_EXIT_PEOCESS_REQ:
                case DEF_MSGID_EXIT_APP_REQ:
                case DEF_MSGID_FA_TIMEOUT_REQ:
                case DEF_MSGID_ROTATION_TIMEOUT_REQ:
                case DEF_MSGID_WAITING_CONNECTION_TIMEOUT_REQ:
                case DEF_MSGID_BUZZER_TIMEOUT_REQ:
                case DEF_MSGID_CONNECTIONPROCESS_TIMEOUT_REQ:
                case DEF_MSGID_PIPE_DISCONNECTED_NOTIFY:
                case DEF_MSGID_BUZZER_START_REQ:
                case DEF_MSGID_BUZZER_STOP_REQ:
                case DEF_MSGID_EXIT_APP_RES:
                case DEF_MSGID_PREVENT_TOUCH_REQ:
                case DEF_MSGID_OPERATION_END:
                case DEF_MSGID_DISPLAY_CHANGE:
                case DEF_MSGID_STOP_MONITORING_CARD_REQ:
                case DEF_MSGID_READER_POWER_OFF:   // add new message for APP login Buzzer 17/Feb/2021
                case DEF_MSGID_READER_REBOOT:   // add new message for APP login Buzzer 17/Feb/2021
                case DEF_MSGID_SCREENBRIGHTNESS_TIMEOUT:
                case DEF_MSGID_CHANGEDISPLAY_TIMEOUT:
                case DEF_MSGID_SOUNDLOOP_TIMEOUT:
                case DEF_MSGID_ICCARD_CHECK_REQ:
                case DEF_MSGID_PIN_AUTH_REQ:
                case DEF_MSGID_EJECT_REQ:
                case DEF_MSGID_NO_PIN_AUTH_FIRST_REQ:
                case DEF_MSGID_CHECK_MODE_REQ:
                case DEF_MSGID_RECORD_INSURANCE_ASYNC_REQ:
                case DEF_MSGID_SP_EJECT:
                case DEF_MSGID_STOP_MONITORING_SP_REQ:
                case DEF_MSGID_STOP_MONITORING_SP_RES:
                case DEF_MSGID_CARDREADER_CONNECTION_REQ:
                case DEF_MSGID_ABORT_ICCARD_CHECK_REQ:
                case DEF_MSGID_SP_LEFT_BEHIND_REQ:
                case DEF_MSGID_START_OCR_CAMERA_REQ:
                case DEF_MSGID_START_OCR_REQ:
                case DEF_MSGID_STOP_OCR_CAMERA_REQ:
                case DEF_MSGID_START_TAKE_FACE_REQ:
                case DEF_MSGID_TAKE_FACE_REQ:
                case DEF_MSGID_STOP_TAKE_FACE_REQ:
                case DEF_MSGID_STOP_FACE_AUTH_REQ:
                case DEF_MSGID_DEVICE_POWER_ON_REQ:
                case DEF_MSGID_DEVICE_POWER_OFF_REQ:
                case DEF_MSGID_DEVICE_POWER_INIT_REQ:
                case DEF_MSGID_WDT_RESET_REQ:
                case DEF_MSGID_SET_SCREEN_BRIGHTNESS_REQ:
                case DEF_MSGID_SET_REAR_INDICATOR_REQ:
                case DEF_MSGID_SET_NFC_STATUS_REQ:
                case DEF_MSGID_NFC_SETTING_REQ:
                case DEF_MSGID_LIGHT_SWITCH_REQ:
                case DEF_MSGID_INIT_DRAW_REQ:
                case DEF_MSGID_START_DRAW_REQ:
                case DEF_MSGID_STOP_DRAW_REQ:
                case DEF_MSGID_RESUME_DRAW_REQ:
                case DEF_MSGID_EXIT_DRAW_REQ:
                case DEF_MSGID_DEVICE_VALID_CHECK_REQ:
                case DEF_MSGID_SET_NFC_INDICATOR_REQ:
                case DEF_MSGID_HARDWARE_THREAD_END_REQ:
                case DEF_MSGID_INIT_GPIO_PWM_REQ:
                case DEF_MSGID_BLED_SWITCH_CONTROL_REQ:
                    {
                        head.messageID = msgId;
                        head.msgSize = 0;
                        break;
                    }
                default:
                    ReaderLog.Warn("setMsgHead error. msgId={0}", msgId);
                    return (-1);
            }

            return (0);
        }

        // メッセージボディー部をバイト列から構造化データに変換する
        public static T LoadFromBinaryMemory<T>(byte[] memory, bool useBinder = false)
        {
            // Deserializes a body with BinaryFormatter and casts it to T. A null array, a
            // deserialization failure, a binder rejection or a failed cast all return default(T):
            // null for class types and the zero value for structs. The result alone therefore does
            // not show whether a body was empty or bad.
            try
            {
                if (memory != null)
                {
                    // The MemoryStream wraps the given array without copying it and is opened
                    // read-only, so deserialization cannot alter the caller's bytes.
                    using (System.IO.MemoryStream ms = new System.IO.MemoryStream(memory, false))
                    {
                        var b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                        // With useBinder true, the binder resolves every type name in the stream
                        // to T itself. Otherwise the binder accepts only T and the types reachable
                        // from its fields, and throws for anything else; the catch below turns
                        // that into default(T).
                        if (useBinder)
                            b.Binder = new CopyDataObjectDataDeserializationBinder(typeof(T));
                        else
                            b.Binder = new MsgBodyDeserializationBinder(typeof(T));

                        return (T)b.Deserialize(ms);
                    }
                }
            }
            catch (System.Exception)
            {
            }

            return default(T);
        }

        // メッセージボディー部を構造化データからバイトコードに変換する
        public static void SaveToBinaryMemory<T>(T obj, out byte[] memory)
        {
            // Serializes obj with BinaryFormatter into a new array. The object graph must be
            // serializable, or Serialize throws; that exception is not caught here and propagates
            // out of the setMsgBody that called it.
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf =
                    new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                bf.Serialize(ms, obj);
                // ToArray returns exactly the bytes written, so memory.Length is the serialized
                // size that setMsgBody stores in head.msgSize.
                memory = ms.ToArray();
            }
        }

        #region MessageIDに対応したメッセージボディを取得するメソッド群

        //      MessageID : Reader→共通
        //=======================================================
        public int getMsgBody(ref msgInitMsgRes body)
        {
            // Every getMsgBody overload returns 0 no matter what happens; an empty or bad body
            // shows up only as a default value in body. None of them checks head.messageID against
            // the type requested.
            body = LoadFromBinaryMemory<msgInitMsgRes>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgInitMsgRes body)
        {
            // Each serializing setMsgBody sets the ID first, then replaces msgBody with the
            // serialized bytes and sets msgSize to their length, so head and body agree for
            // sndMsg. These overloads leave msgBodyObject as it was.
            head.messageID = DEF_MSGID_INIT_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgDisplayUpdateMsgReq body)
        {
            body = LoadFromBinaryMemory<msgDisplayUpdateMsgReq>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgDisplayUpdateMsgReq body)
        {
            // setMsgHead does not list the display update ID, so in this class this setter is the
            // way to prepare one, always with a msgDisplayUpdateMsgReq body.
            head.messageID = DEF_MSGID_DISPLAY_UPDATE_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        //      MessageID : READER→OCR
        //=========================================================
        public int getMsgBody(ref msgOcrResultMsgRes body)
        {
            body = LoadFromBinaryMemory<msgOcrResultMsgRes>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgOcrResultMsgRes body)
        {
            // The OCR result reply is the OCR ID in this class that carries a body; the other OCR
            // requests are header-only.
            head.messageID = DEF_MSGID_OCR_RESULT_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        //      MessageID : READER→FACEAUTH
        //=========================================================
        public int getMsgBody(ref msgTakeFaceMsgRes body)
        {
            msgTakeFaceMsgRes mb;
            // Checks msgBodyObject first. If it holds a msgTakeFaceMsgRes set by the object-only
            // setter, that object is returned without deserializing; otherwise the body is read
            // from msgBody. rcvMsg does not touch msgBodyObject, so on a reused instance an object
            // set earlier takes precedence over received bytes.
            switch (msgBodyObject)
            {
                case msgTakeFaceMsgRes obj:
                    mb = obj;
                    body = mb;
                    break;
                default:
                    body = LoadFromBinaryMemory<msgTakeFaceMsgRes>(this.msgBody);
                    break;
            }

            return (0);
        }

        public int setMsgBody(msgTakeFaceMsgRes body)
        {
            head.messageID = DEF_MSGID_TAKE_FACE_RES;
            // Object-only setter: the body is kept in msgBodyObject, msgBody is cleared and
            // msgSize is 0, so sndMsg writes just the header. A receiver on the other end of the
            // pipe gets no body bytes, and its getMsgBody falls back to whatever its msgBody
            // holds.
            this.msgBodyObject = body;
            this.msgBody = null;
            head.msgSize = 0;

            return (0);
        }

        public int getMsgBody(ref msgGetFacePictMsgReq body)
        {
            body = LoadFromBinaryMemory<msgGetFacePictMsgReq>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgGetFacePictMsgReq body)
        {
            head.messageID = DEF_MSGID_GET_FACE_PICT_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgGetFacePictMsgRes body)
        {
            body = LoadFromBinaryMemory<msgGetFacePictMsgRes>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgGetFacePictMsgRes body)
        {
            head.messageID = DEF_MSGID_GET_FACE_PICT_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgFeatureExtractionMsgReq body)
        {
            msgFeatureExtractionMsgReq mb;
            switch (msgBodyObject)
            {
                // Same object-first lookup as the capture reply, here for the feature-extraction
                // request.
                case msgFeatureExtractionMsgReq msg:
                    mb = msg;
                    body = mb;
                    break;
                default:
                    body = LoadFromBinaryMemory<msgFeatureExtractionMsgReq>(this.msgBody);
                    break;
            }
            return (0);
        }

        public int setMsgBody(msgFeatureExtractionMsgReq body)
        {
            head.messageID = DEF_MSGID_FEATURE_EXTRACTION_REQ;
            // Object-only like the capture reply; only the header reaches the pipe.
            this.msgBodyObject = body;
            this.msgBody = null;
            head.msgSize = 0;

            return (0);
        }

        public int getMsgBody(ref msgFeatureExtractionMsgRes body)
        {
            body = LoadFromBinaryMemory<msgFeatureExtractionMsgRes>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgFeatureExtractionMsgRes body)
        {
            head.messageID = DEF_MSGID_FEATURE_EXTRACTION_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgFaceAuthMsgReq body)
        {
            msgFaceAuthMsgReq mb;
            switch (msgBodyObject)
            {
                // Same object-first lookup, here for the authentication request.
                case msgFaceAuthMsgReq msg:
                    mb = msg;
                    body = mb;
                    break;
                default:
                    body = LoadFromBinaryMemory<msgFaceAuthMsgReq>(this.msgBody);
                    break;
            }

            return (0);
        }

        public int setMsgBody(msgFaceAuthMsgReq body)
        {
            head.messageID = DEF_MSGID_FACE_AUTH_REQ;
            // Object-only as well. The matching reply below is serialized into msgBody and does
            // travel over the pipe.
            this.msgBodyObject = body;
            this.msgBody = null;
            head.msgSize = 0;

            return (0);
        }

        public int getMsgBody(ref msgFaceAuthMsgRes body)
        {
            body = LoadFromBinaryMemory<msgFaceAuthMsgRes>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgFaceAuthMsgRes body)
        {
            head.messageID = DEF_MSGID_FACE_AUTH_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        //      MessageID : READER→READER
        //=========================================================
        public int getMsgBody(ref msgCheckModeMsgRes body)
        {
            body = LoadFromBinaryMemory<msgCheckModeMsgRes>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgCheckModeMsgRes body)
        {
            // Check-mode replies are built here. Their ID is one of the three that rcvMsg and
            // sndMsg do not log.
            head.messageID = DEF_MSGID_CHECK_MODE_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgChoiceAuthMsgRes body)
        {
            body = LoadFromBinaryMemory<msgChoiceAuthMsgRes>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgChoiceAuthMsgRes body)
        {
            head.messageID = DEF_MSGID_CHOICE_AUTH_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** PIN無し認証 */
        // **********************************************************
        // PIN無し認証応答
        public int getMsgBody(ref msgNoPINAuthMsgRes body)
        {
            body = LoadFromBinaryMemory<msgNoPINAuthMsgRes>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgNoPINAuthMsgRes body)
        {
            head.messageID = DEF_MSGID_NOPIN_AUTH_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        // PIN認証要求
        public int getMsgBody(ref msgPINAuthMsgReq body)
        {
            body = LoadFromBinaryMemory<msgPINAuthMsgReq>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgPINAuthMsgReq body)
        {
            // This overload and setMsgHead both produce the PIN authentication request ID. This
            // one adds a serialized msgPINAuthMsgReq body.
            head.messageID = DEF_MSGID_PIN_AUTH_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int setMsgBody(msgNoPINAuthMsgReq body)
        {
            // setMsgHead does not list the PIN-less request ID, so it goes out from here with its
            // body.
            head.messageID = DEF_MSGID_NOPIN_AUTH_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgNoPINAuthMsgReq body)
        {
            body = LoadFromBinaryMemory<msgNoPINAuthMsgReq>(this.msgBody);

            return (0);
        }


        public int setMsgBody(msgVisuallyCheckMsgReq body)
        {
            head.messageID = DEF_MSGID_VISUALLY_CHECK_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgVisuallyCheckMsgReq body)
        {
            body = LoadFromBinaryMemory<msgVisuallyCheckMsgReq>(this.msgBody);

            return (0);
        }

        // メッセージボディー
        // PINコードの入力要求
        public int getMsgBody(ref msgInputPINMsgReq body)
        {
            body = LoadFromBinaryMemory<msgInputPINMsgReq>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgInputPINMsgReq body)
        {
            // Uses the PIN authentication request ID 20008, not the PIN input request ID 20007
            // that precedes it among the constants.
            head.messageID = DEF_MSGID_INPUT_PIN_AUTH_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* **********************************************************/
        /* ***** PIN認証 */
        // **********************************************************
        // PIN認証応答
        public int getMsgBody(ref msgPINAuthMsgRes body)
        {
            body = LoadFromBinaryMemory<msgPINAuthMsgRes>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgPINAuthMsgRes body)
        {
            head.messageID = DEF_MSGID_PIN_AUTH_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day2 20090415 健康保険機能追加 */
        public int getMsgBody(ref msgConsentHealthMsgReq body)
        {
            body = LoadFromBinaryMemory<msgConsentHealthMsgReq>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgConsentHealthMsgReq body)
        {
            head.messageID = DEF_MSGID_CONSENT_HEALTH_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day2 20090415 健康保険機能追加 */
        public int getMsgBody(ref msgConsentPharmMsgReq body)
        {
            body = LoadFromBinaryMemory<msgConsentPharmMsgReq>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgConsentPharmMsgReq body)
        {
            head.messageID = DEF_MSGID_CONSENT_PHARM_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day2 20090415 健康保険機能追加 */
        public int getMsgBody(ref msgChoiceExpensiveMsgReq body)
        {
            body = LoadFromBinaryMemory<msgChoiceExpensiveMsgReq>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgChoiceExpensiveMsgReq body)
        {
            head.messageID = DEF_MSGID_CHOICE_EXPENSIVE_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day3 監視停止 */
        public int getMsgBody(ref msgStopMonitoringMsgReq body)
        {
            body = LoadFromBinaryMemory<msgStopMonitoringMsgReq>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgStopMonitoringMsgReq body)
        {
            // Sets the card-monitoring stop request ID that setMsgHead also accepts; here it
            // carries a msgStopMonitoringMsgReq body.
            head.messageID = DEF_MSGID_STOP_MONITORING_CARD_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgStopMonitoringMsgRes body)
        {
            body = LoadFromBinaryMemory<msgStopMonitoringMsgRes>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgStopMonitoringMsgRes body)
        {
            head.messageID = DEF_MSGID_STOP_MONITORING_CARD_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        // **********************************************************
        // 保険資格情報記録（非同期）
        public int getMsgBody(ref msgRecordInsuranceAsyncReq body)
        {
            body = LoadFromBinaryMemory<msgRecordInsuranceAsyncReq>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgRecordInsuranceAsyncReq body)
        {
            // The insurance-record request ID is also accepted by setMsgHead; this overload adds a
            // msgRecordInsuranceAsyncReq body.
            head.messageID = DEF_MSGID_RECORD_INSURANCE_ASYNC_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgRecordInsuranceAsyncRes body)
        {
            body = LoadFromBinaryMemory<msgRecordInsuranceAsyncRes>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgRecordInsuranceAsyncRes body)
        {
            head.messageID = DEF_MSGID_RECORD_INSURANCE_ASYNC_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgErrorMsgReq body)
        {
            body = LoadFromBinaryMemory<msgErrorMsgReq>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgErrorMsgReq body)
        {
            // setMsgHead does not list the error request ID, so it is prepared here with a
            // msgErrorMsgReq body.
            head.messageID = DEF_MSGID_ERROR_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgFaceAuthFailureMsgReq body)
        {
            body = LoadFromBinaryMemory<msgFaceAuthFailureMsgReq>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgFaceAuthFailureMsgReq body)
        {
            // The face-authentication failure notification is prepared here with a body;
            // setMsgHead does not list its ID.
            head.messageID = DEF_MSGID_FACE_AUTH_FAILURE_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** RQ734 */
        public int getMsgBody(ref msgConnectCheckMsgRes body)
        {
            body = LoadFromBinaryMemory<msgConnectCheckMsgRes>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgConnectCheckMsgRes body)
        {
            head.messageID = DEF_MSGID_CONNECT_CHECK_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgICCardCheckMsgRes body)
        {
            body = LoadFromBinaryMemory<msgICCardCheckMsgRes>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgICCardCheckMsgRes body)
        {
            head.messageID = DEF_MSGID_ICCARD_CHECK_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgVisuallyCheckMsgRes body)
        {
            body = LoadFromBinaryMemory<msgVisuallyCheckMsgRes>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgVisuallyCheckMsgRes body)
        {
            head.messageID = DEF_MSGID_VISUALLY_CHECK_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day2 20090423 窓口受付 */
        public int getMsgBody(ref msgFirstRegistrationReceptionMsg body)
        {
            body = LoadFromBinaryMemory<msgFirstRegistrationReceptionMsg>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgFirstRegistrationReceptionMsg body)
        {
            head.messageID = DEF_MSGID_FIRST_REGISTRATION_RECEPTION;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day2 20090423 窓口受付 */
        public int getMsgBody(ref msgFirstRegistrationMsgReq body)
        {
            body = LoadFromBinaryMemory<msgFirstRegistrationMsgReq>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgFirstRegistrationMsgReq body)
        {
            head.messageID = DEF_MSGID_FIRST_REGISTRATION_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day2 20090423 窓口受付 */
        public int getMsgBody(ref msgFirstRegistrationMsgRes body)
        {
            body = LoadFromBinaryMemory<msgFirstRegistrationMsgRes>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgFirstRegistrationMsgRes body)
        {
            head.messageID = DEF_MSGID_FIRST_REGISTRATION_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day3 アプリ自己終了 */
        public int getMsgBody(ref msgExitAppMsgRes body)
        {
            body = LoadFromBinaryMemory<msgExitAppMsgRes>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgExitAppMsgRes body)
        {
            // The exit reply body is sent under the process-exit request ID, which setMsgHead also
            // accepts without a body.
            head.messageID = DEF_MSGID_EXIT_PEOCESS_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgDeviceErrorRsp body)
        {
            body = LoadFromBinaryMemory<msgDeviceErrorRsp>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgDeviceErrorRsp body)
        {
            // Uses the literal ID 10003, which has no named constant here and is also in
            // setMsgHead's accepted list.
            head.messageID = 10003;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day2 20090526 表示総合化 */
        public int getMsgBody(ref msgConsentDiagnosisMsgReq body)
        {
            // The extra parentheses do not change the call; it behaves like the other getters.
            body = (LoadFromBinaryMemory<msgConsentDiagnosisMsgReq>(this.msgBody));

            return (0);
        }

        public int setMsgBody(msgConsentDiagnosisMsgReq body)
        {
            head.messageID = DEF_MSGID_CONSENT_DIAGNOSIS_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int setMsgBody(msgGetPrescriptionMsgRes body)
        {
            // The prescription reply is serialized like the other bodies, under the asynchronous
            // prescription reply ID.
            head.messageID = DEF_MSGID_GET_PRESCRIPTIONINFO_ASYNC_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day2 20090527 総合化暫定対応 */
        public int getMsgBody(ref msgPrescriptionSelectMsg body)
        {
            body = (LoadFromBinaryMemory<msgPrescriptionSelectMsg>(this.msgBody));

            return (0);
        }

        public int setMsgBody(msgPrescriptionSelectMsg body)
        {
            head.messageID = DEF_MSGID_SELECT_PRESCRIPTION;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day2 20090527 総合化暫定対応 */
        public int getMsgBody(ref msgPrescriptionIssuanceFormMsg body)
        {
            body = (LoadFromBinaryMemory<msgPrescriptionIssuanceFormMsg>(this.msgBody));

            return (0);
        }

        public int setMsgBody(msgPrescriptionIssuanceFormMsg body)
        {
            head.messageID = DEF_MSGID_ISSUANCE_FORM;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day2 20090527 総合化暫定対応 */
        public int getMsgBody(ref msgPrescriptionIndivisualSelectMsg body)
        {
            body = (LoadFromBinaryMemory<msgPrescriptionIndivisualSelectMsg>(this.msgBody));

            return (0);
        }

        public int setMsgBody(msgPrescriptionIndivisualSelectMsg body)
        {
            head.messageID = DEF_MSGID_INDIVISUAL_SELECT;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day2 20090527 総合化暫定対応 */
        public int getMsgBody(ref msgPrescriptionExpiredMsg body)
        {
            body = (LoadFromBinaryMemory<msgPrescriptionExpiredMsg>(this.msgBody));

            return (0);
        }

        public int setMsgBody(msgPrescriptionExpiredMsg body)
        {
            // An expired-prescription body is sent under the validated-date request ID.
            head.messageID = DEF_MSGID_VALIDATED_DATE_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day2 20090611 総合化対応 */
        public int getMsgBody(ref msgConsentOperationMsgReq body)
        {
            body = (LoadFromBinaryMemory<msgConsentOperationMsgReq>(this.msgBody));

            return (0);
        }

        public int setMsgBody(msgConsentOperationMsgReq body)
        {
            // Consent-operation bodies use the consent operation button-select ID.
            head.messageID = DEF_MSGID_CONSENT_OPERATION_BUTTON_SELECT;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day2 20090612 総合化暫定対応削除 */
        public int getMsgBody(ref msgSubmissionSelectionMsg body)
        {
            body = (LoadFromBinaryMemory<msgSubmissionSelectionMsg>(this.msgBody));

            return (0);
        }

        public int setMsgBody(msgSubmissionSelectionMsg body)
        {
            head.messageID = DEF_MSGID_SUBMISSION_SELECT;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day2 20090612 総合化対応 */
        public int getMsgBody(ref msgChoicePublicInformationReq body)
        {
            body = (LoadFromBinaryMemory<msgChoicePublicInformationReq>(this.msgBody));

            return (0);
        }

        public int setMsgBody(msgChoicePublicInformationReq body)
        {
            // Public-expense choice bodies are sent under the individual public pattern select ID.
            head.messageID = DEF_MSGID_DELIVERABLE_PUBLIC_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day2 20090612 総合化対応 */
        public int getMsgBody(ref msgInclusiveConsentMsgReq body)
        {
            body = (LoadFromBinaryMemory<msgInclusiveConsentMsgReq>(this.msgBody));

            return (0);
        }

        public int setMsgBody(msgInclusiveConsentMsgReq body)
        {
            head.messageID = DEF_MSGID_INCLUSIVE_CONSENT_BUTTON_SELECT;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day2 20090612 総合化対応 */
        public int getMsgBody(ref msgInheritanceConfirmationMsgReq body)
        {
            body = (LoadFromBinaryMemory<msgInheritanceConfirmationMsgReq>(this.msgBody));

            return (0);
        }

        public int setMsgBody(msgInheritanceConfirmationMsgReq body)
        {
            head.messageID = DEF_MSGID_INHERITANCE_CONFIMATION_BUTTON_SELECT;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day2 20090612 総合化対応 */
        public int setMsgBody(msgReferralSelectMsg body)
        {
            // Referral selection bodies use the referral select ID.
            head.messageID = DEF_MSGID_SELECT_REFERRAL;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        /* ***** day2 20090612 総合化対応 */
        public int getMsgBody(ref msgReferralSelectMsg body)
        {
            body = (LoadFromBinaryMemory<msgReferralSelectMsg>(this.msgBody));

            return (0);
        }

        public int setMsgBody(msgPasscodeVerificationMsgReq body)
        {
            head.messageID = DEF_MSGID_PASSCODE_VERIFY_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgPasscodeVerificationMsgReq body)
        {
            body = LoadFromBinaryMemory<msgPasscodeVerificationMsgReq>(this.msgBody);

            return (0);
        }

        public int setMsgBody(msgPasscodeVerificationMsgRes body)
        {
            head.messageID = DEF_MSGID_PASSCODE_VERIFY_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgPasscodeVerificationMsgRes body)
        {
            body = LoadFromBinaryMemory<msgPasscodeVerificationMsgRes>(this.msgBody);

            return (0);
        }

        /* ***** C の cf - ordor 対応 */

        public int setMsgBody(msgCardReaderListMsgRes body)
        {
            // The card reader list goes under the connect-complete reply ID; the matching request
            // is header-only through setMsgHead.
            head.messageID = DEF_MSGID_CARDREADER_CONNECT_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgCardReaderListMsgRes body)
        {
            body = LoadFromBinaryMemory<msgCardReaderListMsgRes>(this.msgBody);

            return (0);
        }

        public int getMsgBody(ref msgSPSelectMsgReq body)
        {
            body = LoadFromBinaryMemory<msgSPSelectMsgReq>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgSPSelectMsgReq body)
        {
            // SP selection bodies use the SP select ID.
            head.messageID = DEF_MSGID_SP_SELECT;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgSPPINAuthMsgReq body)
        {
            body = LoadFromBinaryMemory<msgSPPINAuthMsgReq>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgSPPINAuthMsgReq body)
        {
            head.messageID = DEF_MSGID_SP_PIN_AUTH_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgSPPINAuthMsgRes body)
        {
            body = LoadFromBinaryMemory<msgSPPINAuthMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgSPPINAuthMsgRes body)
        {
            head.messageID = DEF_MSGID_SP_PIN_AUTH_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgSPBioAuthMsgReq body)
        {
            body = LoadFromBinaryMemory<msgSPBioAuthMsgReq>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgSPBioAuthMsgReq body)
        {
            head.messageID = DEF_MSGID_SP_BIO_AUTH_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgSPBioAuthMsgRes body)
        {
            body = LoadFromBinaryMemory<msgSPBioAuthMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgSPBioAuthMsgRes body)
        {
            head.messageID = DEF_MSGID_SP_BIO_AUTH_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgSubsidyInfoProvideSelectMsg body)
        {
            body = (LoadFromBinaryMemory<msgSubsidyInfoProvideSelectMsg>(this.msgBody));

            return (0);
        }

        public int setMsgBody(msgSubsidyInfoProvideSelectMsg body)
        {
            head.messageID = DEF_MSGID_SUBSIDY_INFO_PROVIDE;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgSubsidyInfoSelectMsg body)
        {
            body = (LoadFromBinaryMemory<msgSubsidyInfoSelectMsg>(this.msgBody));

            return (0);
        }

        public int setMsgBody(msgSubsidyInfoSelectMsg body)
        {
            head.messageID = DEF_MSGID_SUBSIDY_SELECT;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgSPExistsMsgReq body)
        {
            body = (LoadFromBinaryMemory<msgSPExistsMsgReq>(this.msgBody));
            return (0);
        }

        public int setMsgBody(msgSPExistsMsgReq body)
        {
            head.messageID = DEF_MSGID_SP_EXIST_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgSPExistsMsgRes body)
        {
            body = (LoadFromBinaryMemory<msgSPExistsMsgRes>(this.msgBody));
            return (0);
        }

        public int setMsgBody(msgSPExistsMsgRes body)
        {
            head.messageID = DEF_MSGID_SP_EXIST_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgSPInputPINMsgRes body)
        {
            body = (LoadFromBinaryMemory<msgSPInputPINMsgRes>(this.msgBody));
            return (0);
        }

        public int setMsgBody(msgSPInputPINMsgRes body)
        {
            // Shares the SP PIN reply ID with setMsgBody(msgSPPINAuthMsgRes), so the receiver has
            // to know from context which getter matches the body.
            head.messageID = DEF_MSGID_SP_PIN_AUTH_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgSPInputPINMsgReq body)
        {
            body = (LoadFromBinaryMemory<msgSPInputPINMsgReq>(this.msgBody));
            return (0);
        }

        public int setMsgBody(msgSPInputPINMsgReq body)
        {
            // SP PIN input requests carry a msgSPInputPINMsgReq body under the SP PIN input ID.
            head.messageID = DEF_MSGID_SP_PIN_INPUT;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgCertificateNumberInputMsgReq body)
        {
            body = (LoadFromBinaryMemory<msgCertificateNumberInputMsgReq>(this.msgBody));
            return (0);
        }

        public int setMsgBody(msgCertificateNumberInputMsgReq body)
        {
            // Certificate number input uses the DEF_CERTIFICATE_NUMBER_INPUT constant, which lacks
            // the MSGID part of the other names but is used the same way.
            head.messageID = DEF_CERTIFICATE_NUMBER_INPUT;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        // 携帯電話置き忘れ対応
        public int getMsgBody(ref msgSPLeftBehindMsgRes body)
        {
            body = (LoadFromBinaryMemory<msgSPLeftBehindMsgRes>(this.msgBody));
            return (0);
        }

        public int setMsgBody(msgSPLeftBehindMsgRes body)
        {
            // The left-behind reply carries a body; the request is header-only through setMsgHead.
            head.messageID = DEF_MSGID_SP_LEFT_BEHIND_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        // 利用規約文書取得通知
        public int setMsgBody(msgTerms body)
        {
            // Terms bodies are serialized under the terms-update ID, which setMsgHead does not
            // list.
            head.messageID = DEF_MSGID_UPDATE_TERMS_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        // ハード制御モジュールとの通信を追加
        // ==========φ =======================================
        // Response message body definition
        // ==========φ =======================================
        public int getMsgBody(ref msgDevicePowerOnMsgRes body)
        {
            // From here each hardware reply and each hardware request with a body maps to one ID.
            // Requests without a setter here go out header-only through setMsgHead.
            body = LoadFromBinaryMemory<msgDevicePowerOnMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgDevicePowerOnMsgRes body)
        {
            head.messageID = DEF_MSGID_DEVICE_POWER_ON_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgDevicePowerOffMsgRes body)
        {
            body = LoadFromBinaryMemory<msgDevicePowerOffMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgDevicePowerOffMsgRes body)
        {
            head.messageID = DEF_MSGID_DEVICE_POWER_OFF_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgDevicePowerInitMsgReq body)
        {
            body = LoadFromBinaryMemory<msgDevicePowerInitMsgReq>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgDevicePowerInitMsgReq body)
        {
            // The power init request can also be sent header-only through setMsgHead; this
            // overload adds a msgDevicePowerInitMsgReq body.
            head.messageID = DEF_MSGID_DEVICE_POWER_INIT_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgDevicePowerInitMsgRes body)
        {
            body = LoadFromBinaryMemory<msgDevicePowerInitMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgDevicePowerInitMsgRes body)
        {
            head.messageID = DEF_MSGID_DEVICE_POWER_INIT_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgWDTResetMsgRes body)
        {
            body = LoadFromBinaryMemory<msgWDTResetMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgWDTResetMsgRes body)
        {
            head.messageID = DEF_MSGID_WDT_RESET_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgSetScreenBrightnessMsgReq body)
        {
            body = LoadFromBinaryMemory<msgSetScreenBrightnessMsgReq>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgSetScreenBrightnessMsgReq body)
        {
            // The brightness request likewise has both a header-only form and this body form.
            head.messageID = DEF_MSGID_SET_SCREEN_BRIGHTNESS_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgSetScreenBrightnessMsgRes body)
        {
            body = LoadFromBinaryMemory<msgSetScreenBrightnessMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgSetScreenBrightnessMsgRes body)
        {
            head.messageID = DEF_MSGID_SET_SCREEN_BRIGHTNESS_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgSetRearIndicatorMsgReq body)
        {
            body = LoadFromBinaryMemory<msgSetRearIndicatorMsgReq>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgSetRearIndicatorMsgReq body)
        {
            head.messageID = DEF_MSGID_SET_REAR_INDICATOR_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgSetRearIndicatorMsgRes body)
        {
            body = LoadFromBinaryMemory<msgSetRearIndicatorMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgSetRearIndicatorMsgRes body)
        {
            head.messageID = DEF_MSGID_SET_REAR_INDICATOR_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgSetNFCStatusMsgReq body)
        {
            body = LoadFromBinaryMemory<msgSetNFCStatusMsgReq>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgSetNFCStatusMsgReq body)
        {
            head.messageID = DEF_MSGID_SET_NFC_STATUS_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgSetNFCStatusMsgRes body)
        {
            body = LoadFromBinaryMemory<msgSetNFCStatusMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgSetNFCStatusMsgRes body)
        {
            head.messageID = DEF_MSGID_SET_NFC_STATUS_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgNFCSettingMsgReq body)
        {
            body = LoadFromBinaryMemory<msgNFCSettingMsgReq>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgNFCSettingMsgReq body)
        {
            head.messageID = DEF_MSGID_NFC_SETTING_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgNFCSettingMsgRes body)
        {
            body = LoadFromBinaryMemory<msgNFCSettingMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgNFCSettingMsgRes body)
        {
            head.messageID = DEF_MSGID_NFC_SETTING_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgLightSwitchMsgReq body)
        {
            body = LoadFromBinaryMemory<msgLightSwitchMsgReq>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgLightSwitchMsgReq body)
        {
            head.messageID = DEF_MSGID_LIGHT_SWITCH_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgLightSwitchMsgRes body)
        {
            body = LoadFromBinaryMemory<msgLightSwitchMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgLightSwitchMsgRes body)
        {
            head.messageID = DEF_MSGID_LIGHT_SWITCH_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgInitDrawMsgReq body)
        {
            body = LoadFromBinaryMemory<msgInitDrawMsgReq>(this.msgBody);
            return (0);
        }

        /// <summary>
        /// The draw init request is the drawing request that has a body setter; start, stop, resume
        /// and exit requests go out header-only.
        /// </summary>
        public int setMsgBody(msgInitDrawMsgReq body)
        {
            head.messageID = DEF_MSGID_INIT_DRAW_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgInitDrawMsgRes body)
        {
            body = LoadFromBinaryMemory<msgInitDrawMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgInitDrawMsgRes body)
        {
            head.messageID = DEF_MSGID_INIT_DRAW_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgStartDrawMsgRes body)
        {
            body = LoadFromBinaryMemory<msgStartDrawMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgStartDrawMsgRes body)
        {
            head.messageID = DEF_MSGID_START_DRAW_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgStopDrawMsgRes body)
        {
            body = LoadFromBinaryMemory<msgStopDrawMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgStopDrawMsgRes body)
        {
            head.messageID = DEF_MSGID_STOP_DRAW_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgResumeDrawMsgRes body)
        {
            body = LoadFromBinaryMemory<msgResumeDrawMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgResumeDrawMsgRes body)
        {
            head.messageID = DEF_MSGID_RESUME_DRAW_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgExitDrawMsgRes body)
        {
            body = LoadFromBinaryMemory<msgExitDrawMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgExitDrawMsgRes body)
        {
            head.messageID = DEF_MSGID_EXIT_DRAW_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgDeviceValidCheckMsgRes body)
        {
            body = LoadFromBinaryMemory<msgDeviceValidCheckMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgDeviceValidCheckMsgRes body)
        {
            head.messageID = DEF_MSGID_DEVICE_VALID_CHECK_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgSetNFCIndicatorMsgReq body)
        {
            body = LoadFromBinaryMemory<msgSetNFCIndicatorMsgReq>(this.msgBody);
            return (0);
        }

        /// <summary>
        /// The NFC indicator request can also be header-only through setMsgHead; here it carries
        /// msgSetNFCIndicatorMsgReq.
        /// </summary>
        public int setMsgBody(msgSetNFCIndicatorMsgReq body)
        {
            head.messageID = DEF_MSGID_SET_NFC_INDICATOR_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgSetNFCIndicatorMsgRes body)
        {
            body = LoadFromBinaryMemory<msgSetNFCIndicatorMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgSetNFCIndicatorMsgRes body)
        {
            head.messageID = DEF_MSGID_SET_NFC_INDICATOR_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgHardwareThreadEndMsgRes body)
        {
            body = LoadFromBinaryMemory<msgHardwareThreadEndMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgHardwareThreadEndMsgRes body)
        {
            head.messageID = DEF_MSGID_HARDWARE_THREAD_END_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgInitGpioPwmMsgRes body)
        {
            body = LoadFromBinaryMemory<msgInitGpioPwmMsgRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgInitGpioPwmMsgRes body)
        {
            head.messageID = DEF_MSGID_INIT_GPIO_PWM_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgBLEDSwitchControlRes body)
        {
            body = LoadFromBinaryMemory<msgBLEDSwitchControlRes>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgBLEDSwitchControlRes body)
        {
            // Blue LED replies carry msgBLEDSwitchControlRes, while the request goes out
            // header-only through setMsgHead.
            head.messageID = DEF_MSGID_BLED_SWITCH_CONTROL_RES;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        // add new message for APP login Buzzer 17/Feb/2021
        public int setMsgBody(msgBuzzerExtendMsgReq body)
        {
            // setMsgHead does not list the buzzer-extend ID, so this class prepares it only
            // through this setter, with a serialized msgBuzzerExtendMsgReq body.
            head.messageID = DEF_MSGID_BUZZER_EXTEND_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        // add new message for APP login Buzzer 17/Feb/2021
        public int getMsgBody(ref msgBuzzerExtendMsgReq body)
        {
            body = LoadFromBinaryMemory<msgBuzzerExtendMsgReq>(this.msgBody);
            return (0);
        }

        public int setMsgBody(msgBuzzerStartMsgReq body)
        {
            // Counterpart of the header-only buzzer start from setMsgHead: the same ID, but with a
            // serialized msgBuzzerStartMsgReq body.
            head.messageID = DEF_MSGID_BUZZER_START_REQ;
            SaveToBinaryMemory(body, out this.msgBody);
            head.msgSize = ((ulong)this.msgBody.Length);

            return (0);
        }

        public int getMsgBody(ref msgBuzzerStartMsgReq body)
        {
            // When the start request arrived header-only, rcvMsg does not refresh msgBody, so the
            // result depends on what this instance held before. A null body gives
            // default(msgBuzzerStartMsgReq).
            body = LoadFromBinaryMemory<msgBuzzerStartMsgReq>(this.msgBody);

            return (0);
        }

        #endregion MessageIDに対応したメッセージボディを取得するメソッド群
    }
}
