/*
 * Holds the reader application's shared constants and enums, and turns device and library result
 * codes into message codes, branch numbers and display text. constInit must run before most
 * lookups. It builds four result-code tables (no-PIN, PIN, image and smartphone), the
 * branch-number table, two message-text tables and MessageCode2ErrorCode. It reads the texts from
 * Configure and puts the first three characters of the vendor ID into the XXX907 message. A
 * library result code is first folded by ConvertResultCode, which maps the 0xF… ranges onto two
 * representative codes, and is then looked up in the table its getter names; a code with no entry
 * there becomes CODExxx907. That message code then selects text from ErrorMessage or
 * NoOperationMessage and a displayed number from MessageCode2ErrorCode. The getters log misses and
 * caught exceptions and return a default instead of throwing, with the one exception noted at the
 * branch-number getter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace EvdeLio
{
    /// <summary>
    /// 共通定数部
    /// </summary>
    public class CommConst
    {
        /// <summary>起動状態表示 未起動<summary>
        public const string STATUS_NONE = "未起動";
        /// <summary>起動状態表示 起動中<summary>
        public const string STATUS_OK = "起動中";
        /// <summary>処理状態表示 待機中<summary>
        public const string STANDBY_SCREEN = "待機中";
        /// <summary>処理状態表示 使用中<summary>
        public const string STANDBY_SCREEN_OUTSIDE = "使用中";
        /// <summary>処理状態表示 終了中<summary>
        public const string STATUS_NO = "終了中";
        /// <summary>処理状態表示 顔認証不可<summary>
        public const string ABNORMALITY_LIGHT = "顔認証不可";
        /// <summary>処理状態表示 システムエラー<summary>
        public const string ABNORMALITY_HEAVY = "システムエラー";
        /// <summary>処理状態表示 無人運転<summary>
        public const string PROCESS_MODE_UNMANNED = "無人運転";
        /// <summary>処理状態表示 暗証番号認証固定<summary>
        public const string PROCESS_MODE_PIN = "暗証番号認証固定";
        /// <summary>処理状態表示 目視確認<summary>
        public const string PROCESS_MODE_VISUALLY = "目視確認";

        /// <summary>エラー検出時 復帰値<summary>
        public const string DEF_STRING_RETURN_CODE = "【復帰値】0x";

        /// <summary>エラー検出時 エラーコード-枝番<summary>
        public const string DEF_STRING_BRANCH_NO = "【エラーコード-枝番】";

        /// <summary>リーダー対象機器名称<summary>
        public const string DEF_DEVICE_NAME_FACEREADER = "XC-STFR3J-MN";

        /// <summary>利用規約ファイルパス</summary>
        public static readonly string TERMS_SAVE_FILE_PATH = Path.Combine(Application.StartupPath, "resource\\text\\Terms.rtf");

        /// <summary>起動状態表示</summary>
        public  enum DEF_APP_STAUTS
        {
            /// <summary>未起動</summary>
            STATUS_NONE = 0,
            /// <summary>起動中</summary>
            STATUS_OK,
            /// <summary>待機中</summary>
            STANDBY_SCREEN,
            /// <summary>使用中</summary>
            STANDBY_SCREEN_OUTSIDE,
            /// <summary>終了中</summary>
            STATUS_NO,
            /// <summary>顔認証不可</summary>
            ABNORMALITY_LIGHT,
            /// <summary>重度なエラー</summary>
            ABNORMALITY_HEAVY,
        }

        /// <summary>
        /// 情報共有サーバから受信する認証結果結果<summary>
        /// </summary>
        public enum DEF_CONNECTION_RESULT_CODE : uint
        {
            /// <summary>(00000000)正常終了(システム繁忙なし)<summary>
            SUCCESS = 0x00000000,
            /// <summary>(00000001)正常終了(システム繁忙あり、情報共有PFが出す)<summary>
            SUCCESS_WITHIN_3_MONTHS = 0x00000001,
            /// <summary>(00000002)正常終了(読み取り成功後、処理成功しハードウェアトークンを排出したとき)<summary>
            CARD_EJECT = 0x00000002,
            /// <summary>(00000003)正常終了(ハードウェアトークンを排出できなかったとき)<summary>
            SUCCESS_CARD_NOT_EJECT = 0x00000003,
            /// <summary>(00000004)正常終了(有効期限が切れている場合)<summary>
            SUCCES_ABOUT_TO_EXPIRE = 0x00000004,
            /// <summary>(00000005)<summary>
            USER_CERTIFICATE_INVALIDATION_CREDENTIALS_VALID = 0x00000005,
            /// <summary>(00000006)正常終了(読み取り成功後、処理成功しスマートフォン保険証データを削除したとき)<summary>
            SP_EJECT = 0x00000006,
            /// <summary>(00000007)正常終了(スマートフォン保険証データを削除できなかったとき)<summary>
            SP_NOT_EJECT = 0x00000007,
            /// <summary>(00000008)<summary>
            SUCCESS_NOT_PASSCODE_VERIFY = 0x00000008,
            /// <summary>初期化応答(msgBodyInitRsp)の失敗 1</summary>
            NG = 0x00000001,

            /// <summary>(01000001)引数エラー<summary>
            INVALID_PARAMETER = 0x01000001,
            /// <summary>(01000003)メモリ不足<summary>
            LACK_OF_MEMORY = 0x01000003,
            /// <summary>(01000004)監視中でない<summary>
            NOT_BEING_MONITORED = 0x01000004,
            /// <summary>(0100000F)その他のエラー<summary>
            T_INTERNAL_ERROR = 0x0100000F,
            /// <summary>(02000001)対象の機器がない、対象の機器が対応していないまたは指定ファイルがない<summary>
            READER_NOT_FOUND = 0x02000001,
            /// <summary>(02000002)リソースマネージャが開始していない<summary>
            RESOURCE_MANAGER_NOT_AVAILABLE = 0x02000002,
            /// <summary>(02000003)リーダライタからカードを排出できない<summary>
            LEADER_WRITER_NOT_OPEN = 0x02000003,
            /// <summary>(02100001)SPリーダへのアクセスエラーが発生<summary>
            SP_READER_NOT_FOUND = 0x02100001,
            /// <summary>(03000001)カードアクセステラー発生<summary>
            CARD_ACCESS_ERROR = 0x03000001,
            /// <summary>(03000002)サポートしていないICカードまたはチケットカード読み取り確認ＡＰを見つけられない<summary>
            CARD_NOT_FOUND = 0x03000002,
            /// <summary>(03000003)<summary>
            UNSURPPORTED_IC_CARD_OR_TICKET_CONFIRMATION_AP_NOT_FOUND = 0x03000003,
            /// <summary>(03000004)サポート外のカードバージョン<summary>
            UNSURPPORTED_IC_CARD_OR_TICKET_CONFIRMATION_AP_NOT_CARD_VERSION = 0x03000004,
            /// <summary>(03000006)<summary>
            EXCLUSIVE_VIOLATION = 0x03000006,
            /// <summary>(03000007)カードフォーマットエラー<summary>
            CARD_FORMAT_ERROR = 0x03000007,
            /// <summary>(03100001)SPフォーマットエラー<summary>
            SP_ERROR = 0x03100001,
            /// <summary>(03100002)SPがない<summary>
            SP_NOT_FOUND = 0x03100002,
            /// <summary>(03100003)SPの認証オブジェクトからオンライン支援保険証のバージョンが対応外<summary>
            SP_UNSUPPORTED = 0x03100003,
            /// <summary>(03100004)SPの署名オブジェクトの公開鍵暗号アルゴリズムが違う、または本ＡＰが未対応のプロトコルバージョンであった。<summary>
            SP_UNSUPPORTED_VERSION = 0x03100004,
            /// <summary>(03100006)排他制御違反。<summary>
            SP_EXCLUSIVE_VIOLATION = 0x03100006,
            /// <summary>(04000001)暗証番号認証がブロックされています<summary>
            VERIFICATION_NUMBER_BLOCKED = 0x04000001,
            /// <summary>(04000002)証明書失効を確認した場合<summary>
            CERTIFICATE_FAILED = 0x04000002,
            /// <summary>(04000010)暗証番号認証がブロックされています<summary>
            VERIFICATION_NUMBERB_BLOCKED = 0x04000010,
            /// <summary>(04000011)暗証番号誤り1回目  もう一度だけ間違えると以降暗証番号認証ブロック状態となります<summary>
            VERIFICATION_NUMBER_BLOCKED_1_MORE_TIME = 0x04000011,
            /// <summary>(04000012)暗証番号誤り2回目  もう一度だけ間違えると以降暗証番号認証ブロック状態となります<summary>
            VERIFICATION_NUMBER_BLOCKED_2_MORE_TIME = 0x04000012,
            /// <summary>(04000013)暗証番号不正3回目  もう一度だけ間違えると以降暗証番号認証ブロック状態となります<summary>
            VERIFICATION_NUMBER_BLOCKED_3_MORE_TIME = 0x04000013,
            /// <summary>(04000014)暗証番号誤り4回目  もう一度だけ間違えると以降暗証番号認証ブロック状態となります<summary>
            VERIFICATION_NUMBER_BLOCKED_4_MORE_TIME = 0x04000014,
            /// <summary>(04000015)暗証番号誤り5回目  もう一度だけ間違えると以降暗証番号認証ブロック状態となります<summary>
            VERIFICATION_NUMBER_BLOCKED_5_MORE_TIME = 0x04000015,
            /// <summary>(04000016)暗証番号誤り6回目  もう一度だけ間違えると以降暗証番号認証ブロック状態となります<summary>
            VERIFICATION_NUMBER_BLOCKED_6_MORE_TIME = 0x04000016,
            /// <summary>(04000017)暗証番号誤り7回目  もう一度だけ間違えると以降暗証番号認証ブロック状態となります<summary>
            VERIFICATION_NUMBER_BLOCKED_7_MORE_TIME = 0x04000017,
            /// <summary>(04000018)暗証番号誤り8回目  もう一度だけ間違えると以降暗証番号認証ブロック状態となります<summary>
            VERIFICATION_NUMBER_BLOCKED_8_MORE_TIME = 0x04000018,
            /// <summary>(04000019)暗証番号誤り9回目  もう一度だけ間違えると以降暗証番号認証ブロック状態となります<summary>
            VERIFICATION_NUMBER_BLOCKED_9_MORE_TIME = 0x04000019,
            /// <summary>(04000020)暗証番号不正10回以上  暗証番号認証がブロックされています  公的個人認証Webで初期化を行ってください<summary>
            VERIFICATION_NUMBER_BLOCKED_MORE_TIME = 0x04000020,
            /// <summary>(04100001)暗証番号認証がブロックされています<summary>
            SP_VERIFICATION_NUMBER_BLOCKED = 0x04100001,
            /// <summary>(04100011)暗証番号誤り1回目  もう一度だけ間違えると以降暗証番号認証ブロックとなります<summary>
            SP_VERIFICATION_NUMBER_1_MORE_TIME = 0x04100011,
            /// <summary>(04100012)暗証番号誤り2回目  もう一度だけ間違えると以降暗証番号認証ブロックとなります<summary>
            SP_VERIFICATION_NUMBER_2_MORE_TIME = 0x04100012,
            /// <summary>(05000001)SWファイル未検出あるいはEFアクセスエラー<summary>
            SW_FILE_NOT_FOUND = 0x05000001,
            /// <summary>(05000002)SWファイル不正<summary>
            SW_FILE_IS_INCORRECT = 0x05000002,
            /// <summary>(05000003)SWファイル暗号鍵なし<summary>
            SW_FILE_NO_KEY = 0x05000003,
            /// <summary>(05000004)用意した鍵で復号できない<summary>
            CRYPTOGRAPHIC_PROCESSING_ERROR = 0x05000004,
            /// <summary>(06000001)利用者証明用Ｅ－ＴＯＫＥＮ署名検証エラー<summary>
            K_SIGNATURE_VERIFIVATION_FAILED = 0x06000001,
            /// <summary>(06000002)利用者証明用Ｅ－ＴＯＫＥＮ公開鍵暗号アルゴリズム不一致<summary>
            PUBLIC_KEY_FAILED = 0x06000002,
            /// <summary>(06000003)利用者証明用E-TOKEN証券記載事項アルゴリズム不一致<summary>
            VOUCHER_MATTERS_FAILED = 0x06000003,
            /// <summary>(06000004)共有鍵認証失敗<summary>
            AUTHENTICATION_FAILED = 0x06000004,
            /// <summary>(81000000)オンライン資格確認等PFの認証証明書の有効期限が切れている<summary>
            USER_CERTIFICATE_EXPIRED = 0x81000000,
            /// <summary>(81000001)パラメタエラー<summary>
            PARAMETER_ERROR = 0x81000001,
            /// <summary>(81000002)指定した端末IDが本人以外の利用者によって使用されている<summary>
            OTHER_USED = 0x81000002,
            /// <summary>(81000003)本人に発行した端末ID・パスワードがオンライン資格確認等PF に登録されていない<summary>
            DEVICE_UNREGISTERED = 0x81000003,
            /// <summary>(81000004)端末IDのパスワードが違う<summary>
            LOGIN_FAILURE = 0x81000004,
            /// <summary>(81000005)情報共有PFやライブラリが立ち上がっていないか、更新待機中<summary>
            CONNECT_ERROR = 0x81000005,
            /// <summary>(81000006)初期化メソッドが実行されていない<summary>
            NOT_INIT = 0x81000006,
            /// <summary>(81000007)紐付け対象データが存在しない<summary>
            NO_LINKING_INFO = 0x81000007,
            /// <summary>(81000008)処理がキャンセルされた<summary>
            CANCEL = 0x81000008,
            /// <summary>(81000009)紐つけ対象データが存在しない<summary>
            CREDENTIALS_NOT_EXIST = 0x81000009,
            /// <summary>(8100000A)初回紐づけ完了後、確認コードモードで確認してください<summary>
            LINK_NOT_EXIST = 0x8100000A,
            /// <summary>(8100000B)初回紐づけ完了後、確認コードモードで確認出来る  端末IDとパスワードが存在しない <summary>
            FIRST_LINK_FAILED = 0x8100000B,
            /// <summary>(8100000C)端末IDまたはパスワードが無効  端末IDまたはパスワードが初回紐づけ対象のものでない <summary>
            INVALID_CREDENTIALS = 0x8100000C,
            /// <summary>(8100000D)そのまま資格情報記載の保険医療機関に問い合わせてください<summary>
            INSURER_INQUIRY = 0x8100000D,
            /// <summary>(8100000E)「紐づけ確認ができません」とする。  タイムアウト、処理失敗、レスポンス不備いずれかの場合。<summary>
            INSURER_INQUIRY_NWS = 0x8100000E,
            /// <summary>(8100000F)「顔認証付きカードリーダーの管理者にお問い合わせください」とする。<summary>
            MNP_MAINTENANC = 0x8100000F,
            /// <summary>(81000012)自動読取からの手動読取への切替（情報共有PFが出す）<summary>
            MODE_CHANGE = 0x81000012,
            /// <summary>(81000013)資格確認端末プレ動作確認(entry_tool側起因のエラー)<summary>
            MODE_ERROR = 0x81000013,
            /// <summary>(81000015)機関識別用対象証明書の有効期間切れ<summary>
            INSTITUTIONAL_CERTIFICATION_EXPIRED = 0x81000015,
            /// <summary>(81000016)機関識別用対象証明書失効済み<summary>
            INSTITUTIONAL_CERTIFICATION_INVALIDATION = 0x81000016,
            /// <summary>(81000017)機関識別用証明書を取得時点で失効もしくは有効期限切れと判定した場合にセット<summary>
            INSTITUTIONAL_CERTIFICATION_NOT_OBTAINED = 0x81000017,
            /// <summary>(81000019)機関識別用証明書の失効チェック時に通信エラーが発生し、失効もしくは有効期限切れと判定した場合にセット<summary>
            INSTITUTIONAL_CERTIFICATION_VALIDATION_ERROR = 0x81000019,
            /// <summary>(81000024)不適切な機関識別用証明書であると判定した時にセット<summary>
            INSTITUTIONAL_CERTIFICATION_NOT_RELEVANT = 0x81000024,
            /// <summary>(81000023)カードリーダーが接続されていない。 初回署名のタイミングで、後から取り付けた等が理由でリーダーが見つからない時にセットする。<summary>
            CARD_READER_NOT_CONNECTED = 0x81000023,
            /// <summary>(81000026)端末情報が登録されていないとき<summary>
            TERMINAL_INFO_NOT_REGIST = 0x81000026,
            /// <summary>(81000027)機関識別用証明書解析中に認証処理でエラーが発生した時にセット  処理失敗はやめる。「オンライン資格確認等PF機関アクセス証明書で認証エラー」とする。 要件定義書の２．１顔認証付きカードリーダ資格お問い合わせ＞ 機関アクセス証明書参考<summary>
            INSTITUTIONAL_CERTIFICATION_FAILED = 0x81000027,
            /// <summary>(81000029)処方期間内の処方データなし<summary>
            PRESCRIPTION_INFO_NOT_EXISTS = 0x81000029,
            /// <summary>(81000030)処方取得API（1回目のAPI）が失敗して、表示用データがなかった時にセット。<summary>
            GET_PRESCRIPTION_LIST_FAILED = 0x81000030,
            /// <summary>(81000032)“公費レスポンス上のステータス” = “NK399: 処理失敗（医療費助成情報処理失敗）” の場合にセット<summary>
            GET_MEDICAL_SUBSIDY_INFO_FAILED = 0x81000032,
            /// <summary>(81000034)“診療情報の要求/提供レスポンス上のステータス” = “NK399: 処理失敗（診療情報取得失敗）” の場合にセット<summary>
            GET_PROVISION_MEDICAL_INFO_FAILED = 0x81000034,
            /// <summary>(81000035)「顔認証付きカードリーダー/オンライン端末の設定に〈顔情報に紐づけられたアクセストークン〉が登録されていることをご確認ください。」<summary>
            GENERIC_CARD_READER_NOT_CONNECTED = 0x81000035, 
            /// <summary>(81999999)認証用電子証明書失効（失効リストに登録されている）<summary>
            USER_CERTIFICATE_INVALIDATION = 0x81999999,
            /// <summary>(8199999A)実在性証明書の失効を確認した。<summary>
            SP_USER_CERTIFICATE_INVALIDATION = 0x8199999A,
            /// <summary>(82000002)FM/IM/PMH（版数１）リストの従来ライブラリの展開先ディレクトリ出力エラー<summary>
            DIRECTORY_OUTPUT_ERROR = 0x82000002,
            /// <summary>(82000003)設定値異常<summary>
            SETTING_VALUE_ERROR = 0x82000003,
            /// <summary>(82000004)資格情報管理部 DLL内で発生する内部エラー<summary>
            CREDENTIAL_MANAGER_CONFIG_ERROR = 0x82000004,
            /// <summary>(82000005)ファイル書き込みエラー<summary>
            FILE_WRITE_ERROR = 0x82000005,
            /// <summary>(82000006)ファイル読み込みエラー<summary>
            FILE_READ_ERROR = 0x82000006,
            /// <summary>(82000007)処方情報を出力するディレクトリへのファイルの出力失敗<summary>
            PRESCRIPTION_DIRECTORY_OUTPUT_ERROR = 0x82000007,
            /// <summary>(82000008)機能制御情報を出力するディレクトリへのファイルの出力失敗<summary>
            PMH_OUTPUT_ERROR = 0x82000008,
            /// <summary>(F0000000)オンライン資格確認等PF or 情報共有PF応答異常レスポンス<summary>
            Q_INTERNAL_ERROR = 0xF0000000,
            /// <summary>(F0000001)予期せぬエラー<summary>
            Q_UNKNOWN_ERROR = 0xF0000001,
            /// <summary>(0F800000)情報共有PF応答待ちタイムアウト<summary>
            INTERNAL_ERROR = 0x0F800000,
            /// <summary>(0F000001)不明なエラー<summary>
            UNKNOWN_ERROR = 0x0F000001,

            /// <summary>紹介状取得エラー</summary>
            PRESCRIPTION_LIST_ERROR = 0x81000030,
            /// <summary>以前の処理と異なるバージョンのモジュールが検知された場合</summary>
            VER_MISMATCH_ERROR,
            /// <summary>資格確認配信</summary>
            PUBLIC_EXPENSE_INFO_FAILURE,
            /// <summary>紹介状情報なし</summary>
            REFERRAL_INFO_NOT_EXIST,
            /// <summary>紹介状情報不正</summary>
            REFERRAL_INFO_FAILURE,
            /// <summary>公費情報なし</summary>
            SUBSIDY_INFO_NOT_EXIST = 0x81000036,
            /// <summary>紹介状情報：従来ライブラリの展開先ディレクトリ出力エラー</summary>
            REFERRAL_INFO_OUTPUT_ERROR = 0x82000009,
            /// <summary>起動バージョンのハードを認識し、初期化自体はできた場合</summary>
            VER_ACQUISITION_NOT_SUPPORTED = 0x82000200,
            // 顔写真取得(F5FRKJNH FJKJNH_GetPortraitR)の照合番号誤り (008 の E_PIN_WRONG_1..9 と E_PIN_WRONG、VERIFICATION_NUMBER_BLOCKED_* と同じ値)。
            // 013 が pictResult でそのまま返し、009 MainThread F0205 がリトライし、013 F0103 が照合番号Bを取得する10コード
            RES_PICT_SPOOFING_ERROR_NG = 0x04000011,
            /// <summary>
            /// Has the value 0x04000012, the same as VERIFICATION_NUMBER_BLOCKED_2_MORE_TIME. Enum
            /// members with equal values compare equal and hash alike, so every table treats the
            /// two names as one key. The no-PIN table gives CODE903, the PIN table CODE003 and the
            /// image table CODE014. The smartphone table has no entry, so it gives CODExxx907, and
            /// the branch table gives "012". ConvertResultCode leaves the value unchanged because
            /// it is below 0xF0000000. Enum.ToString on a shared value may print either name, so
            /// logs can show the other one.
            /// </summary>
            RES_PICT_SPOOFING_ERROR = 0x04000012,
            /// <summary>
            /// Shares 0x04000013 with VERIFICATION_NUMBER_BLOCKED_3_MORE_TIME. The no-PIN table
            /// gives CODE903 and the image table CODE014 (displayed as "015"). The PIN table lists
            /// only the first and second wrong-PIN codes, so this value falls back to CODExxx907
            /// there, as it does in the smartphone table. The branch number is "013".
            /// </summary>
            RES_PICT_FACE_QUALITY_ERROR = 0x04000013,
            /// <summary>
            /// Shares 0x04000014 with VERIFICATION_NUMBER_BLOCKED_4_MORE_TIME. It resolves to
            /// CODE903 (no-PIN) and CODE014 (image), to CODExxx907 in the PIN and smartphone
            /// tables, and to branch "014".
            /// </summary>
            RES_PICT_FACE_DETECTION_ERROR = 0x04000014,
            /// <summary>
            /// Shares 0x04000015 with VERIFICATION_NUMBER_BLOCKED_5_MORE_TIME. The lookup results
            /// match the member above except for the branch number, which here is "015".
            /// </summary>
            RES_PICT_DETECTION_COUNTER_ERROR = 0x04000015,
            /// <summary>
            /// Shares 0x04000016 with VERIFICATION_NUMBER_BLOCKED_6_MORE_TIME. It gives CODE903 in
            /// the no-PIN table, CODE014 in the image table, CODExxx907 in the PIN and smartphone
            /// tables, and branch "016".
            /// </summary>
            RES_PICT_FACE_POSE_ERROR = 0x04000016,
            /// <summary>
            /// Shares 0x04000017 with VERIFICATION_NUMBER_BLOCKED_7_MORE_TIME and gives branch
            /// "017"; the message-code results match the neighbouring members.
            /// </summary>
            RES_PICT_FACE_SIZE_ERROR = 0x04000017,
            /// <summary>
            /// Shares 0x04000018 with VERIFICATION_NUMBER_BLOCKED_8_MORE_TIME and gives branch
            /// "018"; the message-code results match the neighbouring members.
            /// </summary>
            RES_PICT_FACE_POSITION_ERROR = 0x04000018,
            /// <summary>
            /// Shares 0x04000019 with VERIFICATION_NUMBER_BLOCKED_9_MORE_TIME and gives branch
            /// "019"; the message-code results match the neighbouring members.
            /// </summary>
            RES_PICT_BRIGHTNESS_ERROR = 0x04000019,
            /// <summary>
            /// Shares 0x04000020 with VERIFICATION_NUMBER_BLOCKED_MORE_TIME, the 10-or-more code.
            /// The no-PIN table gives CODE903 and the image table CODE014. The PIN and smartphone
            /// tables have no entry, so both give CODExxx907. The branch number is "020".
            /// </summary>
            RES_NO_FACE_AUTH_CARD = 0x04000020,
            // 顔照合不一致 (009 MainThread F0309 が checkFaceAuthNG に渡すだけで、どのプロセスも送らない)
            RES_FACE_AUTH_MISMATCH = 0x0700000B,
        }

        /// <summary>エラーコード</summary>
        public enum DEF_ERROR_CODE
        {
            /// <summary>NONE</summary>
            NONE = 0,
            /// <summary>設定ファイル異常</summary>
            SETTING_FILE_ERROR,
            /// <summary>顔イメージカメラエラー</summary>
            FACE_CAMERA_ERROR,
            /// <summary>マイナンバーカメラエラー</summary>
            MY_NUMBER_CAMERA_ERROR,
            /// <summary>資格ライブラリエラー</summary>
            ONSHI_LIB_ERROR,
            /// <summary>チケットAPライブラリエラー</summary>
            TICKETAP_LIB_ERROR,
            /// <summary>有効性照合OCR用光源ＬＥＤ装置エラー</summary>
            OCR_LED_CONNECTION_ERROR,
            /// <summary>表示装置エラー</summary>
            DISPLAY_ERROR,
            /// <summary>顔イメージ判定ライブラリエラー</summary>
            FACE_SD_LIB_ERROR,
            /// <summary>1:1 顔照合ライブラリエラー</summary>
            FACE_VERIFY_1VS1_LIB_ERROR,
            /// <summary>OCRライブラリエラー</summary>
            OCR_LIB_ERROR,
            /// <summary>タッチパネルエラー</summary>
            TOUCH_PANEL_ERROR,
            /// <summary>マイナンバーNFCICカード検出エラー</summary>
            /// Apdu:共通リターンコードを検出
            NFC_CARD_ERROR,
            /// <summary>マイナンバーNFC（スマートフォン）検出</summary>
            NFC_SP_ERROR,
            /// <summary>スピーカーエラー (音量設定の失敗、005 管理者画面)</summary>
            SPEAKER_ERROR,
        };

        /// <summary>エラー種別</summary>
        public enum DEF_ERROR_TYPE
        {
            /// <summary>NONE</summary>
            NONE = 0,
            /// <summary>一般</summary>
            GENERAL,
            /// <summary>顔認証不可</summary>
            FACE_AUTH_NG,
        }

        /// <summary>エラー分類種別</summary>
        public enum DEF_ERROR_SUBTYPE
        {
            /// <summary>NONE</summary>
            NONE = 0,
            /// <summary>AP起因</summary>
            AP,
            /// <summary>ON起因</summary>
            ON,
            /// <summary>HS起因</summary>
            HS,
        }

        /// <summary>処理時に表示するメッセージの分類種別</summary>
        public enum DEF_PROCESS_MODE
        {
            /// <summary>無人運転</summary>
            MODE_UNMANNED = 0,
            /// <summary>暗証番号認証固定</summary>
            MODE_PIN,
            /// <summary>目視確認</summary>
            MODE_VISUALLY,
            /// <summary>不明</summary>
            MODE_NONE,
        }

        /// <summary>音声ファイルのステータス</summary>
        public static class DEF_SOUND_STATE
        {
            /// <summary>NON</summary>
            public const string NON = "";
            /// <summary>未作成(MEDIA_PREPARING)</summary>
            public const string NOT_READY = "not ready";
            /// <summary>停止中(PAUSED)</summary>
            public const string PAUSED = "paused";
            /// <summary>再生中(PLAYING)</summary>
            public const string PLAYING = "playing";
            /// <summary>停止中(STOPPED)</summary>
            public const string STOPPED = "stopped";
        }

        /// <summary>メッセージ一覧 種別<summary>
        public enum DEF_ERROR_MESSAGE_CODE
        {
            /// <summary>NON<summary>
            NON = 0,
            /// <summary>001<summary>
            CODE001,
            /// <summary>002<summary>
            CODE002,
            /// <summary>003<summary>
            CODE003,
            /// <summary>004<summary>
            CODE004,
            /// <summary>005<summary>
            CODE005,
            /// <summary>006<summary>
            CODE006,
            /// <summary>007<summary>
            CODE007,
            /// <summary>008<summary>
            CODE008,
            /// <summary>009<summary>
            CODE009,
            /// <summary>010<summary>
            CODE010,
            /// <summary>011<summary>
            CODE011,
            /// <summary>012<summary>
            CODE012,
            /// <summary>013<summary>
            CODE013,
            /// <summary>014<summary>
            CODE014,
            /// <summary>101<summary>
            CODE101,
            /// <summary>102<summary>
            CODE102,
            /// <summary>103<summary>
            CODE103,
            /// <summary>901<summary>
            CODE901,
            /// <summary>902<summary>
            CODE902,
            /// <summary>903<summary>
            CODE903,
            /// <summary>904<summary>
            CODE904,
            /// <summary>905<summary>
            CODE905,
            /// <summary>906<summary>
            CODE906,
            /// <summary>950<summary>
            CODE950,
            /// <summary>XXX907<summary>
            CODExxx907,
            /// <summary>004_b<summary>
            CODE004_b,
            /// <summary>015<summary>
            CODE015,
            /// <summary>016<summary>
            CODE016,
            /// <summary>017<summary>
            CODE017,
            /// <summary>018<summary>
            CODE018,
            /// <summary>900<summary>
            CODE900,
            /// <summary>951<summary>
            CODE951,
            /// <summary>952<summary>
            CODE952,

            //情共殿仕様変更対応
            /// <summary>019<summary>
            CODE019,
            /// <summary>020<summary>
            CODE020,
            /// <summary>021<summary>
            CODE021,
            /// <summary>022<summary>
            CODE022,
            /// <summary>023<summary>
            CODE023,
            /// <summary>024<summary>
            CODE024,
        }

        /// <summary>機関コード<summary>
        /// 0:院内処方、1:院外・薬局(処方期間内にダイナミック二次元コード有効かつ機関コード1)、2:院外・接骨院、3.ダイナミック二次元コード無効
        public enum  DEF_INSTITUTION_CODE
        {
            /// <summary>NONE<summary>
            NONE = 0,
            /// <summary>NO_E_PRESCRIPTION_EP<summary>
            NO_E_PRESCRIPTION_EP = 1,
            /// <summary>NO_E_PRESCRIPTION_PH<summary>
            NO_E_PRESCRIPTION_PH =2,
            /// <summary>MEDICAL_COMPATIBLE_EP<summary>
            MEDICAL_COMPATIBLE_EP=3,
            /// <summary>PHARMACY_COMPATIBLE_EP<summary>
            PHARMACY_COMPATIBLE_EP=4,
        }

        /// <summary>提出選択種別<summary>
        /// 0:実施、1:処方無(保留または病院受診なし)あり、2:形式種別が型番Dない　3:処方無の同意なし
        public enum  DEF_SUBMISSION_SELECTION
        {
            /// <summary>NONE<summary>
            NONE = 0,
            /// <summary>CONTACTED<summary>
            CONTACTED = 1,
            /// <summary>NO_CONTACTED<summary>
            NO_CONTACTED = 2,
            /// <summary>BOTH<summary>
            BOTH = 3,
        }

        /// <summary>リストの家族コード種別<summary>
        /// 医療機関種別の家族コード(0),医科の家族コード(1),歯科の家族コード(3),調剤の家族コード(4)
        public enum DEF_LIST_OF_MEDICAL_CODES
        {
            /// <summary>MEDICAL_INSTITUTION<summary>
            MEDICAL_INSTITUTION = 0,
            /// <summary>MEDICAL<summary>
            MEDICAL = 1,
            /// <summary>DENTISTRY<summary>
            DENTISTRY = 3,
            /// <summary>DISPENSING<summary>
            DISPENSING = 4,
        }

        /// <summary>形式種別<summary>
        /// 電子版の提示は、型番Dの1, それ以外が2
        public enum DEF_ISSUANCE_FORM
        {
            /// <summary>NONE<summary>
            NONE = 0,
            /// <summary>ELECTRONIC<summary>
            ELECTRONIC = 1,
            /// <summary>PAPER<summary>
            PAPER = 2,
            /// <summary>UNKNOWN<summary>
            UNKNOWN = 3,
        }

        /// <summary>
        /// 資格ライブラリバージョン種別<summary>
        /// </summary>
        public enum DEF_LIBRARY_VERSION : uint
        {
            /// <summary>
            /// 3.1リリース資格ライブラリ
            /// </summary>
            VERIFICATIONNUMBERB_AWS = 3001000,
            /// <summary>
            /// 4.0リリース資格ライブラリ
            /// </summary>
            ELECTRONIC_MEDICAL_RECORD_AWS = 4000000,
            /// <summary>
            /// 5.0リリース資格ライブラリ
            /// </summary>
            SMARTPHONE_AWS = 5000000,

        }

        /// <summary>0x8101006リターン値区分<summary>
        public enum DEF_OCRPROCESS_RES
        {
            /// <summary>成功<summary>
            SUCCESS,                 // 成功
            /// <summary>有効性照合エラー（利用者氏名）<summary>
            ERROR_LOCATION,          // 有効性照合エラー&利用者氏名
            /// <summary>有効性照合エラー（生年月日）<summary>
            FAILURE_BIRTHDAY,        // 有効性照合エラー（生年月日）
            /// <summary>有効性照合エラー（ 有効期限）<summary>
            FAILURE_EXPIRATIONDATE,  // 有効性照合エラー（ 有効期限）
            /// <summary>有効性照合エラー（セキュリティコード）<summary>
            FAILURE_SECURITYCODE,    // 有効性照合エラー（セキュリティコード）空欄 or EF 以外
            /// <summary>有効性照合エラー（ ＡＢＣＤＥ以外）<summary>
            FAILURE_SPECIALCHAR,     // 有効性照合エラー（ ＡＢＣＤＥ以外
            /// <summary>有効性照合エラー（その他）<summary>
            FAILURE_OTHERS,          // 有効性照合エラー（その他)
            /// <summary>OCRライブラリ由来の予期せぬエラー<summary>
            ERROR,                   // OCRライブラリ由来の予期せぬエラー
            /// <summary>アプリ側由来のエラー<summary>
            ERROR_OTHERTHAN_LIB,     // アプリ側由来のエラー      
            /// <summary>引数エラー等<summary>
            ERROR_FATAL,             // 引数エラー等  
        }

        /// <summary>スレッドハンドル<summary>
        public enum ThreadID
        {
            /// <summary>メインスレッド<summary>
            MAIN_THREAD,
            /// <summary>画面制御スレッド<summary>
            DISPLAY_THREAD,
            /// <summary>顔カメラ制御スレッド<summary>
            FACECAMERA_THREAD,
            /// <summary>顔照合スレッド<summary>
            FACEVERIFY_THREAD,
            /// <summary>OCRカメラ制御スレッド<summary>
            OCRCAMERA_THREAD,
            /// <summary>情報共有PF接続スレッド<summary>
            CONNECTION_THREAD,
        }

        /// <summary>
        /// UI 出力元定義<summary>
        /// </summary>
        public enum TAB_INDEX
        {
            /// <summary>トップ画面</summary>
            TOP = 0,
            /// <summary>設定メニュー</summary>
            SETTING,
            /// <summary>暗証番号入力</summary>
            TENKEY,
            /// <summary>音量調整 </summary>
            VOLUME,
            /// <summary>明るさ調整</summary>
            BRIGHTNESS,
            /// <summary>入力情報をグラフに戻す</summary>
            RESTORATION,
            /// <summary>シャットダウン</summary>
            SHUTDOWN,
            /// <summary>再起動</summary>
            REBOOT,
            /// <summary>個別ＰＩＮ設定状況照回</summary>
            PINSET,
            /// <summary>結果確認・照会</summary>
            SUMMARY,
            /// <summary>暗証番号入力認証</summary>
            PINAUTH,
            /// <summary>
            /// Takes the implicit value 11, one past PINAUTH (10), which equals the count of
            /// members declared before it. Inserting a member above it shifts this value and every
            /// value after the insertion point, so any stored or compared numbers shift with it.
            /// </summary>
            APEND
        }

        // buzz_chageを用いたbuzzタイミング定義<summary>
        public enum BuzzTime
        {
            /// <summary>
            /// Every member has an explicit value, so NONE stays 0 and DO, CARE and CANCEL stay 1
            /// to 3 whatever order they are written in. 0 is also what an unset BuzzTime field or
            /// default(BuzzTime) holds, and that reads as NONE.
            /// </summary>
            NONE   =0,
            DO     =1,
            CARE   =2,
            CANCEL =3,
        }
        /// <summary>
        /// エラーコード分類定義
        /// </summary>
        public enum DEF_DEVICE_ERROR_TYPE
        {
            /// <summary>
            /// SUCCESS is pinned to 0, the default of an unset field. The members after it are
            /// numbered implicitly, from APP_ERROR as 1 to MYNUMBER_CAMERA_DEVICE_ERROR as 5, so
            /// inserting a member in the middle renumbers every later one.
            /// </summary>
            SUCCESS = 0,
            APP_ERROR,
            NETWORK_ERROR,
            CARD_DEVICE_ERROR,
            FACE_CAMERA_DEVICE_ERROR,
            MYNUMBER_CAMERA_DEVICE_ERROR
        }
        /// <summary>
        /// 顔照合機能で発生した特異なエラーコードを分類
        /// </summary>
        public enum DEF_FACEVERIFY_ERROR_TYPE
        {
            /// <summary>
            /// 成功
            /// </summary>
            SUCCESS = 0,
            /// <summary>
            /// 画像品質が悪いエラー
            /// </summary>
            FACEVERIFY_IMAGE_NG,
            /// <summary>
            /// 顔領域が検出できないエラー
            /// </summary>
            FACEVERIFY_NO_FACE,
            /// <summary>
            /// 成りすましを検出
            /// </summary>
            FACESD_SPOOFING,
            /// <summary>
            /// 認証失敗(利用者のパターン外)
            /// </summary>
            FACESD_UNKNOWN,
            /// <summary>
            /// その他
            /// </summary>
            OTHER_ERROR,
        }

        /// <summary>
        /// 例外エラーコード-枝番リスト
        /// </summary>
        private static Dictionary<CommConst.DEF_CONNECTION_RESULT_CODE, CommConst.DEF_ERROR_MESSAGE_CODE> OnshiAuthNoPINResCode2MessageCode;

        /// <summary>
        /// 例外エラーコード-枝番リスト
        /// </summary>
        private static Dictionary<CommConst.DEF_CONNECTION_RESULT_CODE, CommConst.DEF_ERROR_MESSAGE_CODE> OnshiAuthPinResCode2MessageCode;

        /// <summary>
        /// 例外エラーコード-枝番リスト
        /// </summary>
        private static Dictionary<CommConst.DEF_CONNECTION_RESULT_CODE, CommConst.DEF_ERROR_MESSAGE_CODE> GetImageResCode2MessageCode;

        /// <summary>
        /// 例外エラーコード-枝番リスト
        /// </summary>
        private static Dictionary<CommConst.DEF_CONNECTION_RESULT_CODE, CommConst.DEF_ERROR_MESSAGE_CODE> OnshiAuthSPResCode2MessageCode;

        /// <summary>
        /// ログ用エラーメッセージ 制限事項があり、画面と共用する。
        /// </summary>
        private static Dictionary<CommConst.DEF_ERROR_MESSAGE_CODE, string> ErrorMessage;

        /// <summary>
        /// 処理中表示エラーメッセージ
        /// </summary>
        private static Dictionary<CommConst.DEF_ERROR_MESSAGE_CODE, string> NoOperationMessage;

        /// <summary>
        /// 実在性強制ログ用プロパティ
        /// </summary>
        private static Dictionary<CommConst.DEF_CONNECTION_RESULT_CODE, string> ErrorCode2BranchNo;

        /// <summary>
        /// メッセージと枝番リスト
        /// </summary>
        public static Dictionary<CommConst.DEF_ERROR_MESSAGE_CODE, string> MessageCode2ErrorCode;

        /// <summary>
        /// エラーコードとエラー分類のリスト
        /// </summary>
        private static Dictionary<CommConst.DEF_ERROR_CODE, CommConst.DEF_ERROR_TYPE> ErrorCode2ErrorType
            = new Dictionary<CommConst.DEF_ERROR_CODE, CommConst.DEF_ERROR_TYPE>
                {
                    { CommConst.DEF_ERROR_CODE.NONE                                                    ,CommConst.DEF_ERROR_TYPE.GENERAL     }, // Error Code 00 NONE
                    { CommConst.DEF_ERROR_CODE.SETTING_FILE_ERROR                                      ,CommConst.DEF_ERROR_TYPE.GENERAL     }, // Error Code 01 設定ファイル異常
                    { CommConst.DEF_ERROR_CODE.FACE_CAMERA_ERROR                                       ,CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG}, // Error Code 02 顔イメージカメラエラー
                    { CommConst.DEF_ERROR_CODE.MY_NUMBER_CAMERA_ERROR                                  ,CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG}, // Error Code 03 マイナンバーカメラエラー
                    { CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR                                         ,CommConst.DEF_ERROR_TYPE.GENERAL     }, // Error Code 04 資格ライブラリエラー
                    { CommConst.DEF_ERROR_CODE.TICKETAP_LIB_ERROR                                      ,CommConst.DEF_ERROR_TYPE.GENERAL     }, // Error Code 05(チケットAPライブラリエラー
                    { CommConst.DEF_ERROR_CODE.OCR_LED_CONNECTION_ERROR                                ,CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG}, // Error Code 06 有効性照合OCR用光源ＬＥＤ装置エラー
                    { CommConst.DEF_ERROR_CODE.DISPLAY_ERROR                                           ,CommConst.DEF_ERROR_TYPE.GENERAL     }, // Error Code 07 表示装置エラー
                    { CommConst.DEF_ERROR_CODE.FACE_SD_LIB_ERROR                                       ,CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG}, // Error Code 08 顔イメージ判定ライブラリエラー
                    { CommConst.DEF_ERROR_CODE.FACE_VERIFY_1VS1_LIB_ERROR                              ,CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG}, // Error Code 09 1:1 顔照合ライブラリエラー
                    { CommConst.DEF_ERROR_CODE.OCR_LIB_ERROR                                           ,CommConst.DEF_ERROR_TYPE.GENERAL     }, // Error Code 10 OCRライブラリエラー
                };

        /// <summary>
        /// エラーコードとエラー表示エラーメッセージコードリスト
        /// </summary>
        private static Dictionary<CommConst.DEF_ERROR_CODE, CommConst.DEF_ERROR_MESSAGE_CODE> ErrorCode2ErrorMsgCode
            = new Dictionary<CommConst.DEF_ERROR_CODE, CommConst.DEF_ERROR_MESSAGE_CODE>
                {
                    { CommConst.DEF_ERROR_CODE.NONE                                                    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907}, // Error Code 00 NONE
                    { CommConst.DEF_ERROR_CODE.SETTING_FILE_ERROR                                      ,CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907}, // Error Code 01 設定ファイル異常
                    { CommConst.DEF_ERROR_CODE.FACE_CAMERA_ERROR                                       ,CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907}, // Error Code 02 顔イメージカメラエラー
                    { CommConst.DEF_ERROR_CODE.MY_NUMBER_CAMERA_ERROR                                  ,CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907}, // Error Code 03 マイナンバーカメラエラー
                    { CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR                                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906  }, // Error Code 04 資格ライブラリエラー
                    { CommConst.DEF_ERROR_CODE.TICKETAP_LIB_ERROR                                      ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906  }, // Error Code 05 チケットAPライブラリエラー
                    { CommConst.DEF_ERROR_CODE.OCR_LED_CONNECTION_ERROR                                ,CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907}, // Error Code 06 有効性照合OCR用光源ＬＥＤ装置エラー
                    { CommConst.DEF_ERROR_CODE.DISPLAY_ERROR                                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE103  }, // Error Code 07 表示装置エラー
                    { CommConst.DEF_ERROR_CODE.FACE_SD_LIB_ERROR                                       ,CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907}, // Error Code 08 顔イメージ判定ライブラリエラー
                    { CommConst.DEF_ERROR_CODE.FACE_VERIFY_1VS1_LIB_ERROR                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907}, // Error Code 09 1:1 顔照合ライブラリエラー
                    { CommConst.DEF_ERROR_CODE.OCR_LIB_ERROR                                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907}, // Error Code 10 OCRライブラリエラー
                    { CommConst.DEF_ERROR_CODE.NFC_SP_ERROR                                            ,CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907}, // Error Code 13 NFC接続エラー（可能性あり）
                };

        /// <summary>
        /// 変換テーブルの初期化
        /// </summary>
        public static void constInit()
        {
            // Marks the start of table construction in the debug log; the catch below writes to
            // the same log, so any construction failure appears after this entry.
            ReaderLog.Debug("CommConst Init");
            // All table construction shares one try block, and the catch only logs. If an
            // exception is thrown, the tables already assigned keep their new contents. The later
            // ones keep their previous value, which is null if constInit has never completed. The
            // method still returns normally either way.
            try
            {
                // Result-code to message-code table read by getOnshiAuthNoPINResCode2MessageCode.
                // Here every wrong-PIN count from 1 to 9 and the 10-or-more code map to CODE903,
                // unlike in the PIN and image tables. A key listed twice would make the
                // initializer's Add throw ArgumentException and end construction at this point;
                // this includes two enum names with the same value, such as
                // GET_PRESCRIPTION_LIST_FAILED and PRESCRIPTION_LIST_ERROR. Example:
                // CARD_NOT_FOUND (0x03000002) gives CODE001, which MessageCode2ErrorCode turns
                // into "001".
                OnshiAuthNoPINResCode2MessageCode
                    = new Dictionary<CommConst.DEF_CONNECTION_RESULT_CODE, CommConst.DEF_ERROR_MESSAGE_CODE>
                        {
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CARD_ACCESS_ERROR                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE001},// カードアクセスエラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CARD_NOT_FOUND                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE001},// 利用者証明用Ｅ－ＴＯＫＥＮが検出できない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.UNSURPPORTED_IC_CARD_OR_TICKET_CONFIRMATION_AP_NOT_FOUND
                                                                                                               ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE002},// サポートしていないICカードまたはチケットカード読み取り確認ＡＰを見つけられない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_EXPIRED                    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE005},// 署名用証明書有効期限切れ状態、利用者証明用証明書有効期限切れ状態
                            { CommConst.DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_INVALIDATION               ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE005},// 認証用電子証明書失効（失効リストに登録されている）
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CARD_FORMAT_ERROR                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE006},// 利用者証明用Ｅ－ＴＯＫＥＮフォーマット異常
                            { CommConst.DEF_CONNECTION_RESULT_CODE.UNSURPPORTED_IC_CARD_OR_TICKET_CONFIRMATION_AP_NOT_CARD_VERSION
                                                                                                               ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE006},// 利用者証明用Ｅ－ＴＯＫＥＮのカードバージョンのアプリケーションバージョンチェックがNG（認証用審査結果がB等）
                            { CommConst.DEF_CONNECTION_RESULT_CODE.K_SIGNATURE_VERIFIVATION_FAILED            ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE006},// 利用者証明用E-TOKEN署名検証エラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.PUBLIC_KEY_FAILED                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE006},// 利用者証明用E-TOKEN公開鍵暗号アルゴリズム不一致
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VOUCHER_MATTERS_FAILED                      ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE006},// 利用者証明用E-TOKEN証券記載事項一致
                            { CommConst.DEF_CONNECTION_RESULT_CODE.AUTHENTICATION_FAILED                       ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE006},// 共有鍵認証失敗
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CARD_READER_NOT_CONNECTED                   ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE007},// 接続チェックE　カードリーダが接続されていない。
                            { CommConst.DEF_CONNECTION_RESULT_CODE.LEADER_WRITER_NOT_OPEN                      ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE007},// 接続チェックA　リーダライタの使用権が取られていない。
                            { CommConst.DEF_CONNECTION_RESULT_CODE.MODE_CHANGE                                 ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE008},// 自動読取辺りから手動読取への切替（情報共有PF）
                            { CommConst.DEF_CONNECTION_RESULT_CODE.FIRST_LINK_FAILED                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE009},// 初回紐づけ完了後、確認コードモードで確認出来る  端末IDとパスワードが存在しない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSURER_INQUIRY                             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE017},// そのまま資格情報記載の保険医療機関に問い合わせてください
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSURER_INQUIRY_NWS                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE017},// 「紐づけ確認ができません」とする。  タイムアウト２、処理失敗２、レスポンス不備
                            { CommConst.DEF_CONNECTION_RESULT_CODE.MNP_MAINTENANC                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE018},// 「顔認証付きカードリーダーの管理者にお問い合わせください」とする。
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CONNECT_ERROR                               ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE010},// 資格製造端末プレ動作確認(entry_tool側起因のエラー)
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CANCEL                                      ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE010},// 処理がキャンセルされた
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_EXPIRED         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE011},// 機関識別用対象証明書の有効期間切れ
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_INVALIDATION    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE011},// 機関識別用対象証明書失効済み
                            { CommConst.DEF_CONNECTION_RESULT_CODE.DIRECTORY_OUTPUT_ERROR                      ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE012},// FM/IM/PMH（版数１）リストの従来ライブラリの展開先ディレクトリ出力エラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.REFERRAL_INFO_OUTPUT_ERROR                  ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE012},// 紹介状情報：従来ライブラリの展開先ディレクトリ出力エラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.LACK_OF_MEMORY                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE013},// メモリ不足
                            { CommConst.DEF_CONNECTION_RESULT_CODE.RESOURCE_MANAGER_NOT_AVAILABLE              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE013},// リソースマネージャが動作していない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.LINK_NOT_EXIST                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE016},// 紐つけ対象データが存在しない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INVALID_CREDENTIALS                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE016},// 端末IDまたはパスワードが無効  端末IDまたはパスワードが初回紐づけ対象のものでない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.PRESCRIPTION_INFO_NOT_EXISTS                ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 処方期間内の処方データなし
                            { CommConst.DEF_CONNECTION_RESULT_CODE.NO_LINKING_INFO                             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE016},// 紐付対象データが存在しない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.Q_INTERNAL_ERROR                            ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE901},// オンライン資格確認等PF or 情報共有PF応答異常レスポンス
                            { CommConst.DEF_CONNECTION_RESULT_CODE.GET_PRESCRIPTION_LIST_FAILED                ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE950},// 処理失敗（情報共有PF処理失敗）
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED                 ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE902},// 暗証番号認証がブロックされています
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CERTIFICATE_FAILED                          ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE902},// ASN1処理などで発生
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_NOT_OBTAINED    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE903},// 機関識別用証明書の取得失敗
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_VALIDATION_ERROR,CommConst.DEF_ERROR_MESSAGE_CODE.CODE903},// 機関識別用証明書の失効チェック時に通信エラーが発生
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_NOT_RELEVANT    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE903},// 不適切な機関識別用証明書であると判定した時にセット
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_1_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE903},// 暗証番号誤り1回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_2_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE903},// 暗証番号誤り2回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_3_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE903},// 暗証番号誤り3回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_4_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE903},// 暗証番号誤り4回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_5_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE903},// 暗証番号誤り5回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_6_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE903},// 暗証番号誤り6回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_7_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE903},// 暗証番号誤り7回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_8_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE903},// 暗証番号誤り8回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_9_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE903},// 暗証番号誤り9回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_MORE_TIME       ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE903},// 暗証番号不正10回以上  暗証番号認証がブロックされています  公的個人認証Webで初期化を行ってください
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INTERNAL_ERROR                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE904},// 情報共有PF応答待ちタイムアウト
                            { CommConst.DEF_CONNECTION_RESULT_CODE.FILE_WRITE_ERROR                            ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},// ファイル書き込みエラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.FILE_READ_ERROR                             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},// ファイル読み込みエラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.LOGIN_FAILURE                               ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},// ログイン失敗
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SETTING_VALUE_ERROR                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},// 設定値異常
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CREDENTIAL_MANAGER_CONFIG_ERROR             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},// 資格情報管理部 DLL内で発生する内部エラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.T_INTERNAL_ERROR                            ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},// その他のエラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SW_FILE_NOT_FOUND                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},// SWファイル未検出
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SW_FILE_IS_INCORRECT                        ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},// SWファイル不正
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SW_FILE_NO_KEY                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},// SWファイル暗号鍵なし
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CRYPTOGRAPHIC_PROCESSING_ERROR              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},// 暗号処理エラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.Q_UNKNOWN_ERROR                             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},// 情報共有PF応答エラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.PARAMETER_ERROR                             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// パラメータが不正 オンライン共通
                            { CommConst.DEF_CONNECTION_RESULT_CODE.OTHER_USED                                  ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 指定した端末IDが本人以外の利用者によって使用されている JPKI署名ライブラリ独自
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_FAILED          ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 機関識別用証明書解析中に認証処理でエラーが発生した時にセット
                            { CommConst.DEF_CONNECTION_RESULT_CODE.DEVICE_UNREGISTERED                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 本人に発行した端末ID・パスワードがオンライン資格確認等PF に登録されていない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.NOT_INIT                                    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 初期化メソッドが実行されていない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.TERMINAL_INFO_NOT_REGIST                    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 端末情報が登録されていないとき
                            { CommConst.DEF_CONNECTION_RESULT_CODE.READER_NOT_FOUND                            ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 見つからない場合
                            { CommConst.DEF_CONNECTION_RESULT_CODE.MODE_ERROR                                  ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 資格確認端末プレ動作確認(entry_tool側起因のエラー)
                            { CommConst.DEF_CONNECTION_RESULT_CODE.NOT_BEING_MONITORED                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// カードリーダ監視中でない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CREDENTIALS_NOT_EXIST                       ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 紐つけ対象データが存在しない かつ 利用者証明用PIN入力前でEF未検出
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INVALID_PARAMETER                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 引数エラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.EXCLUSIVE_VIOLATION                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 排他制御違反。
                            { CommConst.DEF_CONNECTION_RESULT_CODE.REFERRAL_INFO_NOT_EXIST                     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 紹介状情報なし
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SUBSIDY_INFO_NOT_EXIST                      ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 公費情報なし
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VER_MISMATCH_ERROR                          ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE900},// 以前の処理と異なるバージョンのモジュールが検知された場合 マッチングエラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VER_ACQUISITION_NOT_SUPPORTED               ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE900},// 起動バージョンのハードを認識し、初期化自体はできた場合
                            { CommConst.DEF_CONNECTION_RESULT_CODE.GET_MEDICAL_SUBSIDY_INFO_FAILED             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE951},// 处理失败（医療費助成情報処理失败）
                            { CommConst.DEF_CONNECTION_RESULT_CODE.GET_PROVISION_MEDICAL_INFO_FAILED           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE952},// 处理失败（診療情報取得失败）
                        };//一般（形式種別型番D：電子）

                // Table read by getOnshiAuthPinResCode2MessageCode. It differs from the no-PIN
                // table on the PIN codes: the first and second wrong-PIN codes give CODE003,
                // VERIFICATION_NUMBER_BLOCKED gives CODE004, and VERIFICATION_NUMBERB_BLOCKED
                // gives CODE004_b. The third to ninth wrong-PIN codes, the 10-or-more code,
                // CERTIFICATE_FAILED, VER_MISMATCH_ERROR and VER_ACQUISITION_NOT_SUPPORTED have no
                // entry, so they resolve to CODExxx907. Example:
                // VERIFICATION_NUMBER_BLOCKED_1_MORE_TIME (0x04000011) gives CODE003, shown as
                // "003".
                OnshiAuthPinResCode2MessageCode
                    = new Dictionary<CommConst.DEF_CONNECTION_RESULT_CODE, CommConst.DEF_ERROR_MESSAGE_CODE>
                        {
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CARD_ACCESS_ERROR                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE001},//カードアクセスエラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CARD_NOT_FOUND                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE001},//利用者証明用Ｅ－ＴＯＫＥＮが検出できない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.UNSURPPORTED_IC_CARD_OR_TICKET_CONFIRMATION_AP_NOT_FOUND
                                                                                                               ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE002},// サポートしていないICカードまたはチケットカード読み取り確認ＡＰを見つけられない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_1_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE003},//①	暗証番号誤り1回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_2_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE003},// 暗証番号確認用 　　　　「暗証番号が違います。再度入力してください」（誤記ではありません）
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED                 ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE004},// 暗証番号認証がブロックされています
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBERB_BLOCKED                ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE004_b},// 暗証番号認証がブロックされています
                            { CommConst.DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_EXPIRED                    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE005},//署名用証明書有効期限切れ状態、利用者証明用証明書有効期限切れ状態
                            { CommConst.DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_INVALIDATION               ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE005},//認証用電子証明書失効（失効リストに登録されている）
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CARD_FORMAT_ERROR                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE006},//利用者証明用Ｅ－ＴＯＫＥＮフォーマット異常
                            { CommConst.DEF_CONNECTION_RESULT_CODE.UNSURPPORTED_IC_CARD_OR_TICKET_CONFIRMATION_AP_NOT_CARD_VERSION
                                                                                                               ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE006},// 利用者証明用Ｅ－ＴＯＫＥＮのカードバージョンのアプリケーションバージョンチェックがNG（認証用審査結果がB等）
                            { CommConst.DEF_CONNECTION_RESULT_CODE.K_SIGNATURE_VERIFIVATION_FAILED            ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE006},//利用者証明用E-TOKEN署名検証エラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.PUBLIC_KEY_FAILED                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE006},//利用者証明用E-TOKEN公開鍵暗号アルゴリズム不一致
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VOUCHER_MATTERS_FAILED                      ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE006},//利用者証明用E-TOKEN証券記載事項アルゴリズム不一致
                            { CommConst.DEF_CONNECTION_RESULT_CODE.AUTHENTICATION_FAILED                       ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE006},//共有鍵認証失敗
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CARD_READER_NOT_CONNECTED                   ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE007},// 接続チェックE　カードリーダが接続されていない。
                            { CommConst.DEF_CONNECTION_RESULT_CODE.LEADER_WRITER_NOT_OPEN                      ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE007},// 接続チェックA　リーダライタの使用権が取られていない。
                            { CommConst.DEF_CONNECTION_RESULT_CODE.MODE_CHANGE                                 ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE008},// 自動読取辺りから手動読取への切替（情報共有PF）
                            { CommConst.DEF_CONNECTION_RESULT_CODE.FIRST_LINK_FAILED                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE009},// 初回紐づけ完了後、確認コードモードで確認出来る  端末IDとパスワードが存在しない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSURER_INQUIRY                             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE017},// そのまま資格情報記載の保険医療機関に問い合わせてください
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSURER_INQUIRY_NWS                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE017},// 「紐づけ確認ができません」とする。  タイムアウト２、処理失敗２、レスポンス不備
                            { CommConst.DEF_CONNECTION_RESULT_CODE.MNP_MAINTENANC                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE018},// 「顔認証付きカードリーダーの管理者にお問い合わせください」とする。
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CONNECT_ERROR                               ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE010},// （拡張分）内出のみ
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CANCEL                                      ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE010},// 処理がキャンセルされた
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_EXPIRED         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE011},// 機関識別用対象証明書の有効期間切れ
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_INVALIDATION    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE011},// 機関識別用対象証明書失効済み
                            { CommConst.DEF_CONNECTION_RESULT_CODE.DIRECTORY_OUTPUT_ERROR                      ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE012},//FM/IM/PMH（版数１）リストの従来ライブラリの展開先ディレクトリ出力エラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.REFERRAL_INFO_OUTPUT_ERROR                  ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE012},// 紹介状情報：従来ライブラリの展開先ディレクトリ出力エラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.LACK_OF_MEMORY                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE013},// メモリ不足
                            { CommConst.DEF_CONNECTION_RESULT_CODE.RESOURCE_MANAGER_NOT_AVAILABLE              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE013},//リソースマネージャが動作していない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.LINK_NOT_EXIST                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE016},// 紐つけ対象データが存在しない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INVALID_CREDENTIALS                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE016},// 端末IDまたはパスワードが無効  端末IDまたはパスワードが初回紐づけ対象のものでない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.PRESCRIPTION_INFO_NOT_EXISTS                ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 処方期間内の処方データなし
                            { CommConst.DEF_CONNECTION_RESULT_CODE.NO_LINKING_INFO                             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE016},// 紐付対象データが存在しない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.Q_INTERNAL_ERROR                            ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE901},//  オンライン資格確認等PF or 情報共有PF応答異常レスポンス
                            { CommConst.DEF_CONNECTION_RESULT_CODE.GET_PRESCRIPTION_LIST_FAILED                ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE950},// 処理失敗（情報共有PF処理失敗）
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_NOT_OBTAINED    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE903},// 機関識別用証明書の取得失敗
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_VALIDATION_ERROR,CommConst.DEF_ERROR_MESSAGE_CODE.CODE903},// 機関識別用証明書の失効チェック時に通信エラーが発生
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_NOT_RELEVANT    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE903},// 不適切な機関識別用証明書であると判定した時にセット
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INTERNAL_ERROR                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE904},// 応答待ちタイムアウト
                            { CommConst.DEF_CONNECTION_RESULT_CODE.FILE_WRITE_ERROR                            ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},
                            { CommConst.DEF_CONNECTION_RESULT_CODE.FILE_READ_ERROR                             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},
                            { CommConst.DEF_CONNECTION_RESULT_CODE.LOGIN_FAILURE                               ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SETTING_VALUE_ERROR                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CREDENTIAL_MANAGER_CONFIG_ERROR             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},// 資格情報管理部 DLL内で発生する内部エラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.T_INTERNAL_ERROR                            ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SW_FILE_NOT_FOUND                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},// SWファイル未検出あるいはEFアクセスエラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SW_FILE_IS_INCORRECT                        ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},// SWファイル不正
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SW_FILE_NO_KEY                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CRYPTOGRAPHIC_PROCESSING_ERROR              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},
                            { CommConst.DEF_CONNECTION_RESULT_CODE.Q_UNKNOWN_ERROR                             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},// 予期せぬエラー 対象は情報共有PF応答待ちタイムアウト、接続エラーなど
                            { CommConst.DEF_CONNECTION_RESULT_CODE.PARAMETER_ERROR                             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// パラメータが不正 オンライン共通
                            { CommConst.DEF_CONNECTION_RESULT_CODE.OTHER_USED                                  ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 指定した端末IDが本人以外の利用者によって使用されている JPKI署名ライブラリ独自
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_FAILED          ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 機関識別用証明書解析中に認証処理でエラーが発生した時にセット
                            { CommConst.DEF_CONNECTION_RESULT_CODE.DEVICE_UNREGISTERED                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 本人に発行した端末ID・パスワードがオンライン資格確認等PF に登録されていない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.NOT_INIT                                    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 初期化メソッドが実行されていない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.TERMINAL_INFO_NOT_REGIST                    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 端末情報が登録されていないとき
                            { CommConst.DEF_CONNECTION_RESULT_CODE.READER_NOT_FOUND                            ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 見つからない場合
                            { CommConst.DEF_CONNECTION_RESULT_CODE.MODE_ERROR                                  ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 資格確認端末プレ動作確認(entry_tool側起因のエラー)
                            { CommConst.DEF_CONNECTION_RESULT_CODE.NOT_BEING_MONITORED                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// カードリーダ監視中でない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CREDENTIALS_NOT_EXIST                       ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 紐つけ対象データが存在しない かつ 利用者証明用PIN入力前でEF未検出
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INVALID_PARAMETER                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 引数エラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.EXCLUSIVE_VIOLATION                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 排他制御違反。
                            { CommConst.DEF_CONNECTION_RESULT_CODE.REFERRAL_INFO_NOT_EXIST                     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 紹介状情報なし
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SUBSIDY_INFO_NOT_EXIST                      ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 公費情報なし
                            { CommConst.DEF_CONNECTION_RESULT_CODE.GET_MEDICAL_SUBSIDY_INFO_FAILED             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE951},// 处理失败（医療費助成情報処理失败）
                            { CommConst.DEF_CONNECTION_RESULT_CODE.GET_PROVISION_MEDICAL_INFO_FAILED           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE952},// 处理失败（診療情報取得失败）
                        };//個人リーダ_個別ＰＩＮ認証(型式種別型番C：紙)

                // Table read by getGetImageResCode2MessageCode. Both PIN-block codes give
                // CODE004_b, and every wrong-PIN code from the first through the 10-or-more one
                // gives CODE014; the RES_PICT_* members share those values, so they land on
                // CODE014 too. CANCEL, CERTIFICATE_FAILED, SUBSIDY_INFO_NOT_EXIST, the two NK399
                // failure codes and the two version codes have no entry here and resolve to
                // CODExxx907. Example: RES_PICT_FACE_POSE_ERROR (0x04000016) gives CODE014, whose
                // number in MessageCode2ErrorCode is "015".
                GetImageResCode2MessageCode
                    = new Dictionary<CommConst.DEF_CONNECTION_RESULT_CODE, CommConst.DEF_ERROR_MESSAGE_CODE>
                        {
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CARD_ACCESS_ERROR                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE001},//カードアクセスエラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CARD_NOT_FOUND                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE001},//利用者証明用Ｅ－ＴＯＫＥＮが検出できない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.UNSURPPORTED_IC_CARD_OR_TICKET_CONFIRMATION_AP_NOT_FOUND
                                                                                                               ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE002},// サポートしていないICカードまたはチケットカード読み取り確認ＡＰを見つけられない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED                 ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE004_b},// 暗証番号認証がブロックされています
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBERB_BLOCKED                ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE004_b},// 暗証番号認証がブロックされています
                            { CommConst.DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_EXPIRED                    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE005},//署名用証明書有効期限切れ状態、利用者証明用証明書有効期限切れ状態
                            { CommConst.DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_INVALIDATION               ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE005},//認証用電子証明書失効（失効リストに登録されている）
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CARD_FORMAT_ERROR                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE006},//利用者証明用Ｅ－ＴＯＫＥＮフォーマット異常
                            { CommConst.DEF_CONNECTION_RESULT_CODE.UNSURPPORTED_IC_CARD_OR_TICKET_CONFIRMATION_AP_NOT_CARD_VERSION
                                                                                                               ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE006},// 利用者証明用Ｅ－ＴＯＫＥＮのカードバージョンのアプリケーションバージョンチェックがNG（認証用審査結果がB等）
                            { CommConst.DEF_CONNECTION_RESULT_CODE.K_SIGNATURE_VERIFIVATION_FAILED            ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE006},//利用者証明用E-TOKEN署名検証エラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.PUBLIC_KEY_FAILED                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE006},//利用者証明用E-TOKEN公開鍵暗号アルゴリズム不一致
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VOUCHER_MATTERS_FAILED                      ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE006},//利用者証明用E-TOKEN証券記載事項アルゴリズム不一致
                            { CommConst.DEF_CONNECTION_RESULT_CODE.AUTHENTICATION_FAILED                       ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE006},//共有鍵認証失敗
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CARD_READER_NOT_CONNECTED                   ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE007},// 接続チェックE　カードリーダが接続されていない。
                            { CommConst.DEF_CONNECTION_RESULT_CODE.LEADER_WRITER_NOT_OPEN                      ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE007},// 接続チェックA　リーダライタの使用権が取られていない。
                            { CommConst.DEF_CONNECTION_RESULT_CODE.MODE_CHANGE                                 ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE008},// 自動読取辺りから手動読取への切替（情報共有PF）
                            { CommConst.DEF_CONNECTION_RESULT_CODE.FIRST_LINK_FAILED                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE009},// 初回紐づけ完了後、確認コードモードで確認出来る  端末IDとパスワードが存在しない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSURER_INQUIRY                             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE017},// そのまま資格情報記載の保険医療機関に問い合わせてください
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSURER_INQUIRY_NWS                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE017},// 「紐づけ確認ができません」とする。  タイムアウト２、処理失敗２、レスポンス不備
                            { CommConst.DEF_CONNECTION_RESULT_CODE.MNP_MAINTENANC                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE018},// 「顔認証付きカードリーダーの管理者にお問い合わせください」とする。
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CONNECT_ERROR                               ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE010},// （拡張分）内出のみ
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_EXPIRED         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE011},// 機関識別用対象証明書の有効期間切れ
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_INVALIDATION    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE011},// 機関識別用対象証明書失効済み
                            { CommConst.DEF_CONNECTION_RESULT_CODE.DIRECTORY_OUTPUT_ERROR                      ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE012},//FM/IM/PMH（版数１）リストの従来ライブラリの展開先ディレクトリ出力エラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.REFERRAL_INFO_OUTPUT_ERROR                  ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE012},// 紹介状情報：従来ライブラリの展開先ディレクトリ出力エラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.LACK_OF_MEMORY                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE013},// メモリ不足
                            { CommConst.DEF_CONNECTION_RESULT_CODE.RESOURCE_MANAGER_NOT_AVAILABLE              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE013},//リソースマネージャが動作していない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_1_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE014},//①	暗証番号誤り1回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_2_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE014},// 暗証番号確認用 　　　　「暗証番号が違います。再度入力してください」（誤記ではありません）
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_3_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE014},//③　暗証番号誤り3回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_4_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE014},//④　暗証番号誤り4回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_5_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE014},//⑤　暗証番号誤り5回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_6_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE014},//⑥　暗証番号誤り6回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_7_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE014},//⑦　暗証番号誤り7回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_8_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE014},//⑧　暗証番号誤り8回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_9_MORE_TIME     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE014},//⑨　暗証番号誤り9回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_MORE_TIME       ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE014},//⑩　暗証番号不正10回以上  暗証番号認証がブロックされています  公的個人認証Webで初期化を行ってください
                            { CommConst.DEF_CONNECTION_RESULT_CODE.LINK_NOT_EXIST                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE016},//⑩　紐つけ対象データが存在しない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INVALID_CREDENTIALS                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE016},//端末IDまたはパスワードが無効  端末IDまたはパスワードが初回紐づけ対象のものでない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.PRESCRIPTION_INFO_NOT_EXISTS                ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 処方期間内の処方データなし
                            { CommConst.DEF_CONNECTION_RESULT_CODE.NO_LINKING_INFO                             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE016},//⑩　紐付対象データが存在しない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.Q_INTERNAL_ERROR                            ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE901},//⑩　オンライン資格確認等PF or 情報共有PF応答異常レスポンス
                            { CommConst.DEF_CONNECTION_RESULT_CODE.GET_PRESCRIPTION_LIST_FAILED                ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE950},//⑩　処理失敗（情報共有PF処理失敗）
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_NOT_OBTAINED    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE903},//⑩　機関識別用証明書の取得失敗
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_VALIDATION_ERROR,CommConst.DEF_ERROR_MESSAGE_CODE.CODE903},//⑩　機関識別用証明書の失効チェック時に通信エラーが発生
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_NOT_RELEVANT    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE903},//⑩　不適切な機関識別用証明書であると判定した時にセット
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INTERNAL_ERROR                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE904},//⑩　情報共有PF応答待ちタイムアウト
                            { CommConst.DEF_CONNECTION_RESULT_CODE.FILE_WRITE_ERROR                            ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},
                            { CommConst.DEF_CONNECTION_RESULT_CODE.FILE_READ_ERROR                             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},
                            { CommConst.DEF_CONNECTION_RESULT_CODE.LOGIN_FAILURE                               ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SETTING_VALUE_ERROR                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CREDENTIAL_MANAGER_CONFIG_ERROR             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},// 資格情報管理部 DLL内で発生する内部エラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.T_INTERNAL_ERROR                            ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SW_FILE_NOT_FOUND                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},// SWファイル未検出あるいはEFアクセスエラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SW_FILE_IS_INCORRECT                        ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},// SWファイル不正
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SW_FILE_NO_KEY                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CRYPTOGRAPHIC_PROCESSING_ERROR              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},
                            { CommConst.DEF_CONNECTION_RESULT_CODE.Q_UNKNOWN_ERROR                             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905},// 予期せぬエラー 対象は情報共有PF応答待ちタイムアウト、接続エラーなど
                            { CommConst.DEF_CONNECTION_RESULT_CODE.PARAMETER_ERROR                             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// パラメータが不正 オンライン共通
                            { CommConst.DEF_CONNECTION_RESULT_CODE.OTHER_USED                                  ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 指定した端末IDが本人以外の利用者によって使用されている JPKI署名ライブラリ独自
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_FAILED          ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 機関識別用証明書解析中に認証処理でエラーが発生した時にセット
                            { CommConst.DEF_CONNECTION_RESULT_CODE.DEVICE_UNREGISTERED                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 本人に発行した端末ID・パスワードがオンライン資格確認等PF に登録されていない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.NOT_INIT                                    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 初期化メソッドが実行されていない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.TERMINAL_INFO_NOT_REGIST                    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 端末情報が登録されていないとき
                            { CommConst.DEF_CONNECTION_RESULT_CODE.READER_NOT_FOUND                            ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 見つからない場合
                            { CommConst.DEF_CONNECTION_RESULT_CODE.MODE_ERROR                                  ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 資格確認端末プレ動作確認(entry_tool側起因のエラー)
                            { CommConst.DEF_CONNECTION_RESULT_CODE.NOT_BEING_MONITORED                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// カードリーダ監視中でない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CREDENTIALS_NOT_EXIST                       ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 紐つけ対象データが存在しない かつ 利用者証明用PIN入力前でEF未検出
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INVALID_PARAMETER                           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 引数エラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.EXCLUSIVE_VIOLATION                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},// 排他制御違反。
                            { CommConst.DEF_CONNECTION_RESULT_CODE.REFERRAL_INFO_NOT_EXIST                     ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906}// 紹介状情報なし
                     };//個人リーダ_個別ＰＩＮ認証(型式種別型番C：紙)

                // Table read by getOnshiAuthSPResCode2MessageCode. It covers the SP-prefixed
                // codes, the platform and output codes and a few shared ones, and the SP codes use
                // message codes 019 to 024. Card codes such as CARD_ACCESS_ERROR and every
                // VERIFICATION_NUMBER_* code have no entry, so they resolve to CODExxx907.
                // Example: SP_VERIFICATION_NUMBER_2_MORE_TIME (0x04100012) gives CODE022,
                // displayed as "022", with branch "002".
                OnshiAuthSPResCode2MessageCode
                    = new Dictionary<CommConst.DEF_CONNECTION_RESULT_CODE, CommConst.DEF_ERROR_MESSAGE_CODE>
                        {
                            { CommConst.DEF_CONNECTION_RESULT_CODE.LACK_OF_MEMORY                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE013},//  (01000003)メモリ不足
                            { CommConst.DEF_CONNECTION_RESULT_CODE.NOT_BEING_MONITORED                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},//  (01000004)監視中でない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SP_READER_NOT_FOUND                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE024},//  02100001	SPリーダへのアクセスエラーが発生する。
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SP_ERROR                                    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE021},//  03100001	SPフォーマットエラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SP_NOT_FOUND                                ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE021},//  03100002	SPがない。
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SP_UNSUPPORTED                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE020},//  03100003	SPの認証オブジェクトからオンライン支援保険証のバージョンが対応外だと判明した場合
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SP_UNSUPPORTED_VERSION                      ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE020},//  03100004	SPの署名オブジェクトの公開鍵暗号アルゴリズムが違う、または本ＡＰが未対応のプロトコルバージョンであった。
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SP_EXCLUSIVE_VIOLATION                      ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},//  03100006	スマートフォン保険証制御でSPアクセス時に排他違反が発生した場合。
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SP_VERIFICATION_NUMBER_BLOCKED              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE019},//  04100001	暗証番号ブロック状態であることを認識した場合。 暗証番号認証がブロックされています
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SP_VERIFICATION_NUMBER_1_MORE_TIME          ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE022},//  04100011	暗証番号誤り1回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SP_VERIFICATION_NUMBER_2_MORE_TIME          ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE022},//　 04100012	暗証番号誤り2回目　であと１回間違えるとブロック
                            { CommConst.DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_EXPIRED                    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE005},//  署名用証明書有効期限切れ状態、利用者証明用証明書有効期限切れ状態
                            { CommConst.DEF_CONNECTION_RESULT_CODE.PARAMETER_ERROR                             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},//  (81000001)パラメタエラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CONNECT_ERROR                               ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE010},//  (81000005)情報共有PFやライブラリが立ち上がっていないか、更新待機中 ※内出のみ
                            { CommConst.DEF_CONNECTION_RESULT_CODE.NOT_INIT                                    ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},//  (81000006)初期化メソッドが実行されていない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CANCEL                                      ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE010},//  (81000008)処理がキャンセルされた
                            { CommConst.DEF_CONNECTION_RESULT_CODE.CREDENTIALS_NOT_EXIST                       ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},//  81000009	スマートフォン保険証制御のSP制御機能から紐つけ対象データが存在しないと通知された場合。
                            { CommConst.DEF_CONNECTION_RESULT_CODE.LINK_NOT_EXIST                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE016},//  (8100000A)初回紐づけ完了後、確認コードモードで確認してください
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INVALID_CREDENTIALS                         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE016},//  (8100000C)端末IDまたはパスワードが無効  端末IDまたはパスワードが初回紐づけ対象のものでない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.PRESCRIPTION_INFO_NOT_EXISTS                ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE906},//  (81000029)処方期間内の処方データなし
                            { CommConst.DEF_CONNECTION_RESULT_CODE.GET_PRESCRIPTION_LIST_FAILED                ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE950},//  (81000030)処方取得API（1回目のAPI）が失敗して、表示用データがなかった時にセット。
                            { CommConst.DEF_CONNECTION_RESULT_CODE.GET_MEDICAL_SUBSIDY_INFO_FAILED             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE951},//  (81000032)"公費レスポンス上のステータス" =" NK399: 処理失敗（医療費助成情報処理失敗）"の場合にセット"
                            { CommConst.DEF_CONNECTION_RESULT_CODE.GET_PROVISION_MEDICAL_INFO_FAILED           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE952},//  (81000034)"診療情報の要求/提供レスポンス上のステータス" = "NK399: 処理失敗（診療情報取得失敗）（診療情報参照同意の取得失敗を含む）"の場合にセット
                            { CommConst.DEF_CONNECTION_RESULT_CODE.GENERIC_CARD_READER_NOT_CONNECTED           ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE024},//リーダがNFCデバイスに見つからない
                            { CommConst.DEF_CONNECTION_RESULT_CODE.SP_USER_CERTIFICATE_INVALIDATION            ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE023},//  8199999A	実在性証明書の失効を確認した。
                            { CommConst.DEF_CONNECTION_RESULT_CODE.DIRECTORY_OUTPUT_ERROR                      ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE012},//  FM/IM/PMH（版数１）リストの従来ライブラリの展開先ディレクトリ出力エラー
                            { CommConst.DEF_CONNECTION_RESULT_CODE.PRESCRIPTION_DIRECTORY_OUTPUT_ERROR         ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE012},//  引数で受け取った文字列（処方情報を出力するディレクトリパス）の指すパスにファイルの出力失敗
                            { CommConst.DEF_CONNECTION_RESULT_CODE.PMH_OUTPUT_ERROR                            ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE012},//  引数で受け取った文字列（機能制御情報を出力するディレクトリパス）の指すパスにファイルの出力失敗
                            { CommConst.DEF_CONNECTION_RESULT_CODE.REFERRAL_INFO_OUTPUT_ERROR                  ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE012},//  引数で受け取った文字列（紹介状を出力するディレクトリパス）の指すパスにファイルの出力失敗
                            { CommConst.DEF_CONNECTION_RESULT_CODE.Q_INTERNAL_ERROR                            ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE901},//  (F0000000)予期せぬエラー 対象はオンライン資格確認等ＰＦ応答エラー＊１
                            { CommConst.DEF_CONNECTION_RESULT_CODE.INTERNAL_ERROR                              ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE904},//  (0F800000)予期せぬエラー 対象は情報共有ＰＦ応答待ちタイムアウト＊１、接続エラーなど＊１※内出のみ
                            { CommConst.DEF_CONNECTION_RESULT_CODE.Q_UNKNOWN_ERROR                             ,CommConst.DEF_ERROR_MESSAGE_CODE.CODE905}//  (F0000001) 予期せぬエラー　対象は不明なエラー＊１、OCRライブラリ内のエラー＊１
                    };//スマホリーダー

                // Rebuilds ErrorCode2ErrorType with the same eleven pairs its field initializer
                // already holds, so getErrorCode2ErrorType gives the same answers before and after
                // constInit. TOUCH_PANEL_ERROR, NFC_CARD_ERROR, NFC_SP_ERROR and SPEAKER_ERROR
                // appear in neither copy, so they read as DEF_ERROR_TYPE.NONE.
                ErrorCode2ErrorType
                    = new Dictionary<CommConst.DEF_ERROR_CODE, CommConst.DEF_ERROR_TYPE>
                        {
                            { CommConst.DEF_ERROR_CODE.NONE                                            ,CommConst.DEF_ERROR_TYPE.GENERAL     }, // Error Code 00 NONE
                            { CommConst.DEF_ERROR_CODE.SETTING_FILE_ERROR                              ,CommConst.DEF_ERROR_TYPE.GENERAL     }, // Error Code 01 設定ファイル異常
                            { CommConst.DEF_ERROR_CODE.FACE_CAMERA_ERROR                               ,CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG}, // Error Code 02 顔イメージカメラエラー
                            { CommConst.DEF_ERROR_CODE.MY_NUMBER_CAMERA_ERROR                          ,CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG}, // Error Code 03 マイナンバーカメラエラー
                            { CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR                                 ,CommConst.DEF_ERROR_TYPE.GENERAL     }, // Error Code 04 資格ライブラリエラー
                            { CommConst.DEF_ERROR_CODE.TICKETAP_LIB_ERROR                              ,CommConst.DEF_ERROR_TYPE.GENERAL     }, // Error Code 05 チケットAPライブラリエラー
                            { CommConst.DEF_ERROR_CODE.OCR_LED_CONNECTION_ERROR                        ,CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG}, // Error Code 06 有効性照合OCR用光源ＬＥＤ装置エラー
                            { CommConst.DEF_ERROR_CODE.DISPLAY_ERROR                                   ,CommConst.DEF_ERROR_TYPE.GENERAL     }, // Error Code 07 表示装置エラー
                            { CommConst.DEF_ERROR_CODE.FACE_SD_LIB_ERROR                               ,CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG}, // Error Code 08 顔イメージ判定ライブラリエラー
                            { CommConst.DEF_ERROR_CODE.FACE_VERIFY_1VS1_LIB_ERROR                      ,CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG}, // Error Code 09 1:1 顔照合ライブラリエラー
                            { CommConst.DEF_ERROR_CODE.OCR_LIB_ERROR                                   ,CommConst.DEF_ERROR_TYPE.GENERAL     }, // Error Code 10 OCRライブラリエラー
                        };

                // ベンダIDの先頭3桁で XXX907 を置き換える
                string vendorPrefix = Configure.DEF_REGISTRATION_VENDER_ID;
                // Keeps the first three characters of the vendor ID. An ID shorter than three
                // characters throws ArgumentOutOfRangeException, and a null one throws
                // NullReferenceException; both are caught below. In that case ErrorMessage,
                // NoOperationMessage, ErrorCode2BranchNo and MessageCode2ErrorCode are not built,
                // while the tables assigned above are. Example: an ID of "ABC12" yields "ABC".
                vendorPrefix = vendorPrefix.Substring(0, 3);
                // Working on a local copy means the substitution below produces a new string, and
                // Configure.DEF_ERRMSG_XXX907 itself keeps its placeholder.
                string errorMessageXxx907 = Configure.DEF_ERRMSG_XXX907;
                // Replace does an ordinal, case-sensitive match and swaps every occurrence of
                // "XXX907". With prefix "ABC", a text containing "XXX907" now contains "ABC907". A
                // text without that exact placeholder, such as one spelled "xxx907", passes
                // through unchanged.
                errorMessageXxx907 = errorMessageXxx907.Replace("XXX907", vendorPrefix + "907");

                // Log and screen text for each message code, read from Configure when constInit
                // runs. The strings are taken at that moment, so later changes to the Configure
                // values are not seen until constInit runs again. NON and CODE015 have no entry,
                // so getErrorMessage returns null for them. CODExxx907 carries the
                // vendor-substituted text, not the configured placeholder.
                ErrorMessage
                    = new Dictionary<CommConst.DEF_ERROR_MESSAGE_CODE, string>
                        {
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE001                         ,Configure.DEF_ERRMSG_001   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE002                         ,Configure.DEF_ERRMSG_002   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE003                         ,Configure.DEF_ERRMSG_003   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE004                         ,Configure.DEF_ERRMSG_004   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE005                         ,Configure.DEF_ERRMSG_005   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE006                         ,Configure.DEF_ERRMSG_006   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE007                         ,Configure.DEF_ERRMSG_007   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE008                         ,Configure.DEF_ERRMSG_008   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE009                         ,Configure.DEF_ERRMSG_009   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE010                         ,Configure.DEF_ERRMSG_010   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE011                         ,Configure.DEF_ERRMSG_011   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE012                         ,Configure.DEF_ERRMSG_012   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE013                         ,Configure.DEF_ERRMSG_013   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE014                         ,Configure.DEF_ERRMSG_014   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE101                         ,Configure.DEF_ERRMSG_101   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE102                         ,Configure.DEF_ERRMSG_102   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE103                         ,Configure.DEF_ERRMSG_103   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE901                         ,Configure.DEF_ERRMSG_901   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE902                         ,Configure.DEF_ERRMSG_902   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE903                         ,Configure.DEF_ERRMSG_903   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE904                         ,Configure.DEF_ERRMSG_904   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE905                         ,Configure.DEF_ERRMSG_905   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE906                         ,Configure.DEF_ERRMSG_906   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE950                         ,Configure.DEF_ERRMSG_950   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907                      ,errorMessageXxx907         },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE004_b                       ,Configure.DEF_ERRMSG_004_b },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE016                         ,Configure.DEF_ERRMSG_016   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE017                         ,Configure.DEF_ERRMSG_017   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE018                         ,Configure.DEF_ERRMSG_018   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE900                         ,Configure.DEF_ERRMSG_900   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE951                         ,Configure.DEF_ERRMSG_951   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE952                         ,Configure.DEF_ERRMSG_952   },

                            //情共殿仕様変更対応
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE019                         ,Configure.DEF_ERRMSG_019   },// 019
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE020                         ,Configure.DEF_ERRMSG_020   },// 020
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE021                         ,Configure.DEF_ERRMSG_021   },// 021
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE022                         ,Configure.DEF_ERRMSG_022   },// 022
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE023                         ,Configure.DEF_ERRMSG_023   },// 023
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE024                         ,Configure.DEF_ERRMSG_024   },// 024
                        };

                // Applies the same vendor substitution to the no-operation variant of the XXX907
                // message, reusing the three-character vendorPrefix cut above rather than reading
                // the ID again.
                string noOperationMessageXxx907 = Configure.DEF_NOOPERATION_MESSAGE_XXX907;
                noOperationMessageXxx907 = noOperationMessageXxx907.Replace("XXX907", vendorPrefix + "907");

                // Text shown during processing, held for only 18 message codes: 007, 010 to 014,
                // 101 to 103, 900, 901 to 906, 950 and XXX907. Any other code has no entry, such
                // as CODE001 for a card access error, CODE004_b or the SP codes 019 to 024.
                // getErrorMsgCode2NoOperationMessage returns null for those, so callers need a
                // path for null.
                NoOperationMessage
                    = new Dictionary<CommConst.DEF_ERROR_MESSAGE_CODE, string>
                        {
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE007                         ,Configure.DEF_NOOPERATION_MESSAGE_007   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE010                         ,Configure.DEF_NOOPERATION_MESSAGE_010   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE011                         ,Configure.DEF_NOOPERATION_MESSAGE_011   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE012                         ,Configure.DEF_NOOPERATION_MESSAGE_012   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE013                         ,Configure.DEF_NOOPERATION_MESSAGE_013   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE014                         ,Configure.DEF_NOOPERATION_MESSAGE_014   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE101                         ,Configure.DEF_NOOPERATION_MESSAGE_101   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE102                         ,Configure.DEF_NOOPERATION_MESSAGE_102   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE103                         ,Configure.DEF_NOOPERATION_MESSAGE_103   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE901                         ,Configure.DEF_NOOPERATION_MESSAGE_901   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE902                         ,Configure.DEF_NOOPERATION_MESSAGE_902   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE903                         ,Configure.DEF_NOOPERATION_MESSAGE_903   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE904                         ,Configure.DEF_NOOPERATION_MESSAGE_904   }, 
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE905                         ,Configure.DEF_NOOPERATION_MESSAGE_905   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE906                         ,Configure.DEF_NOOPERATION_MESSAGE_906   },          
                            {CommConst.DEF_ERROR_MESSAGE_CODE.CODE950                          ,Configure.DEF_NOOPERATION_MESSAGE_950   },
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE900                         ,Configure.DEF_NOOPERATION_MESSAGE_900   },
                            {CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907                       ,noOperationMessageXxx907                },
                        };

                // Three-digit branch numbers per result code, read by
                // getOnshiAuthResCode2BranchNo. The numbers repeat across codes ("001" belongs to
                // many of them), so a branch number identifies an error only together with its
                // result code. UNKNOWN_ERROR's "011" is also the fallback the getter preloads.
                // Every code at or above 0xF0000000 reaches this table already folded to
                // Q_INTERNAL_ERROR or INTERNAL_ERROR, and both give "001". Example: SW_FILE_NO_KEY
                // (0x05000003) gives "009".
                ErrorCode2BranchNo
                    = new Dictionary<CommConst.DEF_CONNECTION_RESULT_CODE, string>
                        {
                            { DEF_CONNECTION_RESULT_CODE.SUCCESS                               ,"000" },// 処理が成功した場合
                            { DEF_CONNECTION_RESULT_CODE.INVALID_PARAMETER                     ,"010" },// 引数エラー
                            { DEF_CONNECTION_RESULT_CODE.LACK_OF_MEMORY                        ,"001" },// 下記、読込中のエラー 詳細設計文書(実在：社外公開用)V.1.1.1/API別戻り値一覧(LIB)	
                            { DEF_CONNECTION_RESULT_CODE.NOT_BEING_MONITORED                   ,"008" },// 監視中でない
                            { DEF_CONNECTION_RESULT_CODE.T_INTERNAL_ERROR                      ,"006" },//　その他のエラー＊１)
                            { DEF_CONNECTION_RESULT_CODE.READER_NOT_FOUND                      ,"006" },//　その他のエラー＊１)
                            { DEF_CONNECTION_RESULT_CODE.RESOURCE_MANAGER_NOT_AVAILABLE        ,"002" },//　リソースマネージャが動作していない
                            { DEF_CONNECTION_RESULT_CODE.LEADER_WRITER_NOT_OPEN                ,"002" },//　カード排出エラー
                            { DEF_CONNECTION_RESULT_CODE.SP_READER_NOT_FOUND                   ,"002" },//　02100001	SPリーダへのアクセスエラー
                            { DEF_CONNECTION_RESULT_CODE.CARD_ACCESS_ERROR                     ,"001" },//　IS026 021回答、詳細設計文書(実在：社外公開用)V.1.1.1/API別戻り値一覧(LIB)
                            { DEF_CONNECTION_RESULT_CODE.CARD_NOT_FOUND                        ,"002" },// 下記、読込中のエラー 詳細設計文書(実在：社外公開用)V.1.1.1/API別戻り値一覧(LIB)	
                            { DEF_CONNECTION_RESULT_CODE.UNSURPPORTED_IC_CARD_OR_TICKET_CONFIRMATION_AP_NOT_FOUND
                                                                                               ,"001" },//　サポートしていないＩＣカードまた読み取り確認ＡＰを見つけられない
                            { DEF_CONNECTION_RESULT_CODE.UNSURPPORTED_IC_CARD_OR_TICKET_CONFIRMATION_AP_NOT_CARD_VERSION
                                                                                               ,"002" },//　サポートしていないカードバージョン
                            { DEF_CONNECTION_RESULT_CODE.EXCLUSIVE_VIOLATION                   ,"011" },//　03000006		
                            { DEF_CONNECTION_RESULT_CODE.CARD_FORMAT_ERROR                     ,"001" },//　フォーマットエラー 下記、読込中のエラー 詳細設計文書(実在：社外公開用)V.1.1.1/API別戻り値一覧(LIB)	
                            { DEF_CONNECTION_RESULT_CODE.SP_ERROR                              ,"001" },//　SPフォーマットエラー
                            { DEF_CONNECTION_RESULT_CODE.SP_NOT_FOUND                          ,"002" },//　SPがない
                            { DEF_CONNECTION_RESULT_CODE.SP_UNSUPPORTED                        ,"001" },//　SPの認証オブジェクトからオンライン支援保険証のバージョンが対応外
                            { DEF_CONNECTION_RESULT_CODE.SP_UNSUPPORTED_VERSION                ,"002" },//　未対応のプロトコルバージョンであった。
                            { DEF_CONNECTION_RESULT_CODE.SP_EXCLUSIVE_VIOLATION                ,"012" },//　03100006 SP発番管理保持でSPアクセス時に排他違反が発生した場合。
                            { DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED           ,"001" },//　暗証番号認証がブロックされています
                            { DEF_CONNECTION_RESULT_CODE.CERTIFICATE_FAILED                    ,"002" },//　証明書失効を確認した場合
                            { DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBERB_BLOCKED          ,"002" },//　暗証番号認証がブロックされています
                            { DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_1_MORE_TIME
                                                                                               ,"011" },//　暗証番号誤り1回目　であと１回間違えるとブロック
                            { DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_2_MORE_TIME
                                                                                               ,"012" },//　暗証番号誤り2回目　であと１回間違えるとブロック
                            { DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_3_MORE_TIME
                                                                                               ,"013" },//　暗証番号誤り3回目　であと１回間違えるとブロック
                            { DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_4_MORE_TIME
                                                                                               ,"014" },//　暗証番号誤り4回目　であと１回間違えるとブロック
                            { DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_5_MORE_TIME
                                                                                               ,"015" },//　暗証番号誤り5回目　であと１回間違えるとブロック
                            { DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_6_MORE_TIME
                                                                                               ,"016" },//　暗証番号誤り6回目　であと１回間違えるとブロック
                            { DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_7_MORE_TIME
                                                                                               ,"017" },//　暗証番号誤り7回目　であと１回間違えるとブロック
                            { DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_8_MORE_TIME
                                                                                               ,"018" },//　暗証番号誤り8回目　であと１回間違えるとブロック
                            { DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_9_MORE_TIME
                                                                                               ,"019" },//　暗証番号誤り9回目　であと１回間違えるとブロック
                            { DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_MORE_TIME ,"020" },//　暗証番号不正10回以上  暗証番号認証がブロックされています  公的個人認証Webで初期化を行ってください
                            { DEF_CONNECTION_RESULT_CODE.SP_VERIFICATION_NUMBER_BLOCKED        ,"001" },//　暗証番号認証がブロックされています
                            { DEF_CONNECTION_RESULT_CODE.SP_VERIFICATION_NUMBER_1_MORE_TIME    ,"001" },//　暗証番号誤り1回目　であと１回間違えるとブロック
                            { DEF_CONNECTION_RESULT_CODE.SP_VERIFICATION_NUMBER_2_MORE_TIME    ,"002" },//　暗証番号誤り2回目　であと１回間違えるとブロック
                            { DEF_CONNECTION_RESULT_CODE.SW_FILE_NOT_FOUND                     ,"007" },//　SWファイル未検出
                            { DEF_CONNECTION_RESULT_CODE.SW_FILE_IS_INCORRECT                  ,"008" },//　SWファイル不正
                            { DEF_CONNECTION_RESULT_CODE.SW_FILE_NO_KEY                        ,"009" },//　SWファイル暗号鍵なし
                            { DEF_CONNECTION_RESULT_CODE.CRYPTOGRAPHIC_PROCESSING_ERROR        ,"010" },//　暗号処理エラー
                            { DEF_CONNECTION_RESULT_CODE.K_SIGNATURE_VERIFIVATION_FAILED       ,"003" },//　06000001	利用者証明用Ｅ－ＴＯＫＥＮ署名検証エラー
                            { DEF_CONNECTION_RESULT_CODE.PUBLIC_KEY_FAILED                     ,"004" },//　06000002	利用者証明用Ｅ－ＴＯＫＥＮ公開鍵暗号アルゴリズム不一致
                            { DEF_CONNECTION_RESULT_CODE.VOUCHER_MATTERS_FAILED                ,"005" },//　06000003	利用者証明用E-TOKEN証券記載事項アルゴリズム不一致
                            { DEF_CONNECTION_RESULT_CODE.AUTHENTICATION_FAILED                 ,"006" },//　06000004	共有鍵認証失敗
                            { DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_EXPIRED              ,"001" },//　実在：社外公開 V.1.1.1
                            { DEF_CONNECTION_RESULT_CODE.PARAMETER_ERROR                       ,"001" },//　パラメータが不正 オンライン共通
                            { DEF_CONNECTION_RESULT_CODE.OTHER_USED                            ,"002" },//　指定した端末IDが本人以外の利用者によって使用されている JPKI署名ライブラリ独自
                            { DEF_CONNECTION_RESULT_CODE.DEVICE_UNREGISTERED                   ,"004" },//　004	TermUserPwdが誤り。
                            { DEF_CONNECTION_RESULT_CODE.LOGIN_FAILURE                         ,"003" },//　ログイン失敗
                            { DEF_CONNECTION_RESULT_CODE.CONNECT_ERROR                         ,"002" },//　接続エラー
                            { DEF_CONNECTION_RESULT_CODE.NOT_INIT                              ,"005" },
                            { DEF_CONNECTION_RESULT_CODE.NO_LINKING_INFO                       ,"001" },//　紐付対象データが存在しない
                            { DEF_CONNECTION_RESULT_CODE.CANCEL                                ,"001" },//　ユーザのOK/NG(MessageBox上でのChoice)や、スマートフォンの資格確認時のOK/NG
                            { DEF_CONNECTION_RESULT_CODE.CREDENTIALS_NOT_EXIST                 ,"009" },//　紐つけ対象データが存在しない
                            { DEF_CONNECTION_RESULT_CODE.LINK_NOT_EXIST                        ,"001" },//　初回紐づけ前であり以下の情報が未セットの場合
                            { DEF_CONNECTION_RESULT_CODE.FIRST_LINK_FAILED                     ,"001" },
                            { DEF_CONNECTION_RESULT_CODE.INVALID_CREDENTIALS                   ,"002" },//　端末IDまたはパスワードが無効 端末IDまたはパスワードが初回紐づけ対象のものでない
                            { DEF_CONNECTION_RESULT_CODE.INSURER_INQUIRY                       ,"001" },//　求貞レスポンス上のステータス = "NK100"?保険資格の確認・登録結果 = "1" そのまま資格情報記載の保険医療機関に問い合わせてください
                            { DEF_CONNECTION_RESULT_CODE.INSURER_INQUIRY_NWS                   ,"002" },//　求貞で"NK104"
                            { DEF_CONNECTION_RESULT_CODE.MNP_MAINTENANC                        ,"001" },//　求貞で"NK500"
                            { DEF_CONNECTION_RESULT_CODE.MODE_CHANGE                           ,"001" },//　自動読取辺りから手動読取への切替（情報共有PF）
                            { DEF_CONNECTION_RESULT_CODE.MODE_ERROR                            ,"007" },//    資格確認端末プレ動作確認(entry_tool側起因のエラー)
                            { DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_EXPIRED   ,"001" },
                            { DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_INVALIDATION
                                                                                               ,"002" },
                            { DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_NOT_OBTAINED
                                                                                               ,"001" },
                            { DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_VALIDATION_ERROR
                                                                                               ,"002" },
                            { DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_NOT_RELEVANT
                                                                                               ,"003" },
                            { DEF_CONNECTION_RESULT_CODE.CARD_READER_NOT_CONNECTED             ,"001" },//　カードリーダが接続されていない。
                            { DEF_CONNECTION_RESULT_CODE.TERMINAL_INFO_NOT_REGIST              ,"002" },//　端末情報が登録されていないとき
                            { DEF_CONNECTION_RESULT_CODE.INSTITUTIONAL_CERTIFICATION_FAILED    ,"003" },//　機関識別用証明書解析中に認証処理でエラーが発生した時にセット
                            { DEF_CONNECTION_RESULT_CODE.PRESCRIPTION_INFO_NOT_EXISTS          ,"013" },//　処方期間内の処方データなし
                            { DEF_CONNECTION_RESULT_CODE.GET_PRESCRIPTION_LIST_FAILED          ,"001" },//　処方取得API（1回目のAPI）が失敗して、表示用データがなかった時にセット。
                            { DEF_CONNECTION_RESULT_CODE.GET_MEDICAL_SUBSIDY_INFO_FAILED       ,"001" },//　公費レスポンス上のステータス = "NK399: 処理失敗（医療費助成情報処理失敗）" の場合にセット
                            { DEF_CONNECTION_RESULT_CODE.GET_PROVISION_MEDICAL_INFO_FAILED     ,"001" },//　診療情報の要求/提供レスポンス上のステータス = "NK399: 処理失敗（診療情報取得失敗）"
                            { DEF_CONNECTION_RESULT_CODE.GENERIC_CARD_READER_NOT_CONNECTED     ,"001" },//　リーダがNFCデバイスに見つからない
                            { DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_INVALIDATION         ,"002" },//　認証用電子証明書失効（失効リストに登録されている）
                            { DEF_CONNECTION_RESULT_CODE.SP_USER_CERTIFICATE_INVALIDATION      ,"001" },//　実在性証明書の失効を確認した。
                            { DEF_CONNECTION_RESULT_CODE.DIRECTORY_OUTPUT_ERROR                ,"001" },//　FM/IM/PMH（版数１）リストの従来ライブラリの展開先ディレクトリ出力エラー
                            { DEF_CONNECTION_RESULT_CODE.SETTING_VALUE_ERROR                   ,"004" },//　設定値異常
                            { DEF_CONNECTION_RESULT_CODE.CREDENTIAL_MANAGER_CONFIG_ERROR       ,"005" },
                            { DEF_CONNECTION_RESULT_CODE.FILE_WRITE_ERROR                      ,"001" },//　ファイル書き込みエラー
                            { DEF_CONNECTION_RESULT_CODE.FILE_READ_ERROR                       ,"002" },//　ファイル読み込みエラー
                            { DEF_CONNECTION_RESULT_CODE.PRESCRIPTION_DIRECTORY_OUTPUT_ERROR   ,"002" },//　FM/IM/PMH（版数１）リストの従来ライブラリの展開先ディレクトリ出力エラー
                            { DEF_CONNECTION_RESULT_CODE.PMH_OUTPUT_ERROR                      ,"003" },//　FM/IM/PMH（版数１）リストの従来ライブラリの展開先ディレクトリ出力エラー
                            { DEF_CONNECTION_RESULT_CODE.Q_INTERNAL_ERROR                      ,"001" },
                            { DEF_CONNECTION_RESULT_CODE.Q_UNKNOWN_ERROR                       ,"011" },
                            { DEF_CONNECTION_RESULT_CODE.INTERNAL_ERROR                        ,"001" },
                            { DEF_CONNECTION_RESULT_CODE.UNKNOWN_ERROR                         ,"011" },
                            { DEF_CONNECTION_RESULT_CODE.VER_MISMATCH_ERROR                    ,"001" },//　ライブラリのバージョン不一致
                            { DEF_CONNECTION_RESULT_CODE.REFERRAL_INFO_NOT_EXIST               ,"014" },//　紹介状情報なし
                            { DEF_CONNECTION_RESULT_CODE.SUBSIDY_INFO_NOT_EXIST                ,"015" },//　公費情報なし
                            { DEF_CONNECTION_RESULT_CODE.REFERRAL_INFO_OUTPUT_ERROR            ,"004" },//　紹介状情報：従来ライブラリの展開先ディレクトリ出力エラー
                            { DEF_CONNECTION_RESULT_CODE.VER_ACQUISITION_NOT_SUPPORTED         ,"002" },//　起動バージョンのハードを認識し、初期化自体はできた場合
                        };

                // Maps each message code to its displayed error number; it is public and has no
                // getter with a fallback. It covers every DEF_ERROR_MESSAGE_CODE member, but the
                // numbers do not follow the names. CODE005 gives "006", CODE006 to CODE014 each
                // give the next number up, CODE004_b gives "005", and CODE015 gives "014", the
                // same as CODE013. CODExxx907 gives the literal "XXX907", not the
                // vendor-substituted form used in the text tables. Example: any wrong-PIN code in
                // the image table gives CODE014 and so "015".
                MessageCode2ErrorCode
                    = new Dictionary<CommConst.DEF_ERROR_MESSAGE_CODE, string>
                        {
                            { CommConst.DEF_ERROR_MESSAGE_CODE.NON                             ,"NON"   },//---
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE001                         ,"001"   },// 001
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE002                         ,"002"   },// 002
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE003                         ,"003"   },// 003
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE004                         ,"004"   },// 004
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE005                         ,"006"   },// 005  IS026 014回答，M658
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE006                         ,"007"   },// 006  IS026 014, 041回答(0000242)エラーコード変更戻し
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE007                         ,"008"   },// 007
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE008                         ,"009"   },// 008
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE009                         ,"010"   },// 009
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE010                         ,"011"   },// 010
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE011                         ,"012"   },// 011
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE012                         ,"013"   },// 012
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE013                         ,"014"   },// 013
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE014                         ,"015"   },// 014
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE101                         ,"101"   },// 101
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE102                         ,"102"   },// 102
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE103                         ,"103"   },// 103
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE901                         ,"901"   },// 901
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE902                         ,"902"   },// 902
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE903                         ,"903"   },// 903
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE904                         ,"904"   },// 904
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE905                         ,"905"   },// 905
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE906                         ,"906"   },// 906
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE950                         ,"950"   },// 950
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907                      ,"XXX907"},// XXX907
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE004_b                       ,"005"   },// 004_b
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE015                         ,"014"   },// 015
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE016                         ,"016"   },// 016
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE017                         ,"017"   },// 017
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE018                         ,"018"   },// 018
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE900                         ,"900"   },// 900
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE951                         ,"951"   },// 951
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE952                         ,"952"   },// 952

                            //情共殿仕様変更対応
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE019                         ,"019"   },// 019
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE020                         ,"020"   },// 020 
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE021                         ,"021"   },// 021
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE022                         ,"022"   },// 022
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE023                         ,"023"   },// 023
                            { CommConst.DEF_ERROR_MESSAGE_CODE.CODE024                         ,"024"   },// 024
                    };
            }
            catch (Exception ex)
            {
                // Only the message and stack trace are logged, and the exception is not rethrown,
                // so constInit returns normally even when some tables were not built. A getter
                // whose table access sits inside its try block then catches the resulting
                // NullReferenceException and returns its default.
                ReaderLog.Error(ex.Message);
                // Writes the stack trace as its own entry, so a construction failure, such as the
                // vendor-ID cut or a duplicate key, can be traced to the initializer that threw.
                ReaderLog.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// 想定外の上位コードを代表コードに寄せる
        /// </summary>
        private static DEF_CONNECTION_RESULT_CODE ConvertResultCode(DEF_CONNECTION_RESULT_CODE key)
        {
            // DEF_CONNECTION_RESULT_CODE has uint as its underlying type, so the cast keeps codes
            // such as 0xF0000001 positive and the range tests below compare unsigned values.
            uint value = (uint)key;
            // Codes outside both ranges are returned unchanged. Example: CARD_ACCESS_ERROR
            // (0x03000001) comes back as is.
            DEF_CONNECTION_RESULT_CODE converted = key;
            // Values from 0xF0000000 to 0xF7FFFFFF fold onto Q_INTERNAL_ERROR. Q_UNKNOWN_ERROR
            // (0xF0000001) lies in this range, so it is looked up as Q_INTERNAL_ERROR. Every
            // message table then yields CODE901 for it and the branch table "001", not the CODE905
            // and "011" listed under its own name. Example: 0xF3000005 becomes 0xF0000000.
            if (value >= 0xF0000000u && value <= 0xF7FFFFFFu)
            {
                // The target value 0xF0000000 lies inside the range just tested, so converting a
                // code twice gives the same result as converting it once.
                converted = DEF_CONNECTION_RESULT_CODE.Q_INTERNAL_ERROR;
                // Logs both the incoming and the replacement code in hex, so the original value
                // survives in the log after folding.
                ReaderLog.Debug("convert ResultCode 0x{0:x} => 0x{1:x}", value, converted);
            }
            else if (value >= 0xF8000000u)
            {
                // Every value from 0xF8000000 up to 0xFFFFFFFF becomes INTERNAL_ERROR, whose value
                // 0x0F800000 is below both ranges. Example: 0xF8000001 becomes 0x0F800000, which
                // all four message tables map to CODE904 and the branch table to "001".
                converted = DEF_CONNECTION_RESULT_CODE.INTERNAL_ERROR;
                // Written only when a value was actually folded, so unchanged codes leave no debug
                // entry.
                ReaderLog.Debug("convert ResultCode 0x{0:x} => 0x{1:x}", value, converted);
            }
            // Returns either the input unchanged or one of the two representative codes; callers
            // still log the original key when the lookup misses.
            return converted;
        }

        /// <summary>
        /// 結果コードからメッセージコードを取得する（未登録時はXXX907）
        /// </summary>
        private static DEF_ERROR_MESSAGE_CODE lookupMessageCode(Dictionary<DEF_CONNECTION_RESULT_CODE, DEF_ERROR_MESSAGE_CODE> table, DEF_CONNECTION_RESULT_CODE key)
        {
            // NON is returned only when an exception escapes the lookup, for example when the
            // table is null because constInit has not completed. An ordinary miss is turned into
            // CODExxx907 below.
            DEF_ERROR_MESSAGE_CODE messageCode = DEF_ERROR_MESSAGE_CODE.NON;
            // Shared by the four result-code getters, so any change to folding or fallback here
            // changes all four at once.
            try
            {
                // Folding happens before the lookup, so codes in the 0xF… ranges are searched
                // under their representative key rather than their own.
                DEF_CONNECTION_RESULT_CODE converted = ConvertResultCode(key);
                // On a miss TryGetValue writes NON into messageCode, and the next step replaces
                // it.
                if (!table.TryGetValue(converted, out messageCode))
                {
                    // Logs the original key rather than the folded one, so the log shows the value
                    // the library returned.
                    ReaderLog.Error("getMessageFailed 0x{0:x}", key);
                    // Unmapped codes fall back to the generic vendor-numbered message. Example:
                    // SUCCESS (0) and SUCCESS_CARD_NOT_EJECT (3) appear in none of the tables, so
                    // they give CODExxx907, whose displayed number is "XXX907".
                    messageCode = DEF_ERROR_MESSAGE_CODE.CODExxx907;
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged here, without the stack trace, and the method then
                // returns NON.
                ReaderLog.Error(ex.Message);
            }
            // The result is NON after an exception, CODExxx907 after a miss, and the table value
            // otherwise.
            return messageCode;
        }

        /// <summary>
        /// No-PIN lookup. Examples: CARD_ACCESS_ERROR gives CODE001,
        /// VERIFICATION_NUMBER_BLOCKED_5_MORE_TIME gives CODE903, and CERTIFICATE_FAILED gives
        /// CODE902. An unmapped code gives CODExxx907, and NON appears only after an exception.
        /// </summary>
        public static DEF_ERROR_MESSAGE_CODE getOnshiAuthNoPINResCode2MessageCode(DEF_CONNECTION_RESULT_CODE key)
        {
            // Needs constInit to have built OnshiAuthNoPINResCode2MessageCode; before that the
            // null table makes lookupMessageCode catch the exception and return NON.
            return lookupMessageCode(OnshiAuthNoPINResCode2MessageCode, key);
        }

        /// <summary>
        /// PIN lookup. Examples: VERIFICATION_NUMBER_BLOCKED gives CODE004,
        /// VERIFICATION_NUMBERB_BLOCKED gives CODE004_b, and the second wrong-PIN code gives
        /// CODE003. The third wrong-PIN code has no entry here and gives CODExxx907.
        /// </summary>
        public static DEF_ERROR_MESSAGE_CODE getOnshiAuthPinResCode2MessageCode(DEF_CONNECTION_RESULT_CODE key)
        {
            // Passes the PIN table by reference; an unbuilt table returns NON in the same way as
            // the no-PIN getter.
            return lookupMessageCode(OnshiAuthPinResCode2MessageCode, key);
        }

        /// <summary>
        /// Image lookup. Examples: VERIFICATION_NUMBER_BLOCKED gives CODE004_b,
        /// RES_PICT_BRIGHTNESS_ERROR (0x04000019) gives CODE014, and CANCEL, which has no entry
        /// here, gives CODExxx907.
        /// </summary>
        public static DEF_ERROR_MESSAGE_CODE getGetImageResCode2MessageCode(DEF_CONNECTION_RESULT_CODE key)
        {
            // Passes the image table to the shared lookup, which handles folding, fallback and
            // exceptions.
            return lookupMessageCode(GetImageResCode2MessageCode, key);
        }

        /// <summary>
        /// Smartphone lookup. Examples: SP_ERROR gives CODE021, SP_USER_CERTIFICATE_INVALIDATION
        /// gives CODE023, and a card code such as CARD_ACCESS_ERROR, which has no entry here, gives
        /// CODExxx907.
        /// </summary>
        public static DEF_ERROR_MESSAGE_CODE getOnshiAuthSPResCode2MessageCode(DEF_CONNECTION_RESULT_CODE key)
        {
            // Passes the smartphone table to the shared lookup.
            return lookupMessageCode(OnshiAuthSPResCode2MessageCode, key);
        }

        /// <summary>
        /// Returns the three-digit branch number for a result code, after the same folding as the
        /// message lookups. Examples: LOGIN_FAILURE (0x81000004) gives "003", and 0xF2000000 folds
        /// to Q_INTERNAL_ERROR and gives "001". An unmapped code such as SUCCESS_WITHIN_3_MONTHS
        /// (1) gives the "011" fallback.
        /// </summary>
        public static string getOnshiAuthResCode2BranchNo(DEF_CONNECTION_RESULT_CODE key)
        {
            string branchNo;
            // Preloads the fallback "011" from UNKNOWN_ERROR's entry. This read sits before the
            // try, so it needs ErrorCode2BranchNo to have been built by constInit; while the table
            // is null, the exception here reaches the caller.
            ErrorCode2BranchNo.TryGetValue(DEF_CONNECTION_RESULT_CODE.UNKNOWN_ERROR, out branchNo);
            // Only the folding and the keyed lookup are guarded; any exception inside leaves
            // branchNo at the preloaded fallback.
            try
            {
                // Same folding as lookupMessageCode, so a code's branch number and its message
                // code are always found under the same key.
                DEF_CONNECTION_RESULT_CODE converted = ConvertResultCode(key);
                string found;
                // A hit overwrites the fallback; a miss leaves "011" in place.
                if (ErrorCode2BranchNo.TryGetValue(converted, out found))
                {
                    branchNo = found;
                }
                else
                {
                    // Logs the unfolded key with the same "getMessageFailed" text the message
                    // getters use, so only the surrounding log context tells the two kinds of miss
                    // apart.
                    ReaderLog.Error("getMessageFailed 0x{0:x}", key);
                }
            }
            catch (Exception ex)
            {
                // After an exception the method still returns the preloaded fallback rather than
                // null.
                ReaderLog.Error(ex.Message);
            }
            // The result is the table value, or "011" on a miss or caught exception.
            return branchNo;
        }

        /// <summary>
        /// Classifies a device-level error code as GENERAL or FACE_AUTH_NG. Its table has a field
        /// initializer, so this works even before constInit. Examples: OCR_LED_CONNECTION_ERROR
        /// gives FACE_AUTH_NG and OCR_LIB_ERROR gives GENERAL. TOUCH_PANEL_ERROR has no entry, so
        /// it gives NONE.
        /// </summary>
        public static DEF_ERROR_TYPE getErrorCode2ErrorType(DEF_ERROR_CODE key)
        {
            // NONE is what callers receive for any code absent from the table; no separate
            // fallback is substituted.
            DEF_ERROR_TYPE errorType = DEF_ERROR_TYPE.NONE;
            try
            {
                // No folding step here, because the key is a DEF_ERROR_CODE rather than a library
                // result code.
                if (!ErrorCode2ErrorType.TryGetValue(key, out errorType))
                {
                    // Logs the unmatched key; the caller still gets NONE, since TryGetValue wrote
                    // the default on the miss.
                    ReaderLog.Error("getMessageFailed 0x{0:x}", key);
                }
            }
            catch (Exception ex)
            {
                // Reached only if the lookup itself throws; errorType then keeps NONE.
                ReaderLog.Error(ex.Message);
            }
            // The result is the table value, or NONE on a miss or caught exception.
            return errorType;
        }

        /// <summary>
        /// Maps a device-level error code straight to a message code through
        /// ErrorCode2ErrorMsgCode, which only its field initializer fills; constInit never touches
        /// it. Examples: ONSHI_LIB_ERROR and TICKETAP_LIB_ERROR give CODE906, DISPLAY_ERROR gives
        /// CODE103, and the camera and OCR codes give CODExxx907. NFC_CARD_ERROR, TOUCH_PANEL_ERROR
        /// and SPEAKER_ERROR have no entry and give NON.
        /// </summary>
        public static DEF_ERROR_MESSAGE_CODE getErrorCode2ErrorMsgCode(DEF_ERROR_CODE key)
        {
            // NON is the miss result here, unlike lookupMessageCode, which substitutes CODExxx907
            // for a miss.
            DEF_ERROR_MESSAGE_CODE messageCode = DEF_ERROR_MESSAGE_CODE.NON;
            try
            {
                // Looks the key up directly, with no folding, since device error codes never fall
                // in the 0xF… ranges.
                if (!ErrorCode2ErrorMsgCode.TryGetValue(key, out messageCode))
                {
                    // Logs the unmatched code; messageCode already holds NON from TryGetValue.
                    ReaderLog.Error("getMessageFailed 0x{0:x}", key);
                }
            }
            catch (Exception ex)
            {
                // Reached only if the lookup throws; the method then returns NON.
                ReaderLog.Error(ex.Message);
            }
            // The result is a message code for the text tables, or NON, which has no entry in
            // ErrorMessage or NoOperationMessage.
            return messageCode;
        }

        /// <summary>
        /// Returns the log and screen text for a message code, already vendor-substituted for
        /// CODExxx907. It returns null when the code has no entry, as for NON and CODE015. It also
        /// returns null when ErrorMessage was never built, because the resulting exception is
        /// caught and message keeps its null.
        /// </summary>
        public static string getErrorMessage(DEF_ERROR_MESSAGE_CODE code)
        {
            // Null is the value callers see for every failure case, so they need to handle it
            // before displaying or logging the text.
            string message = null;
            try
            {
                // TryGetValue sets message to null on a miss, so null is the only miss signal.
                if (!ErrorMessage.TryGetValue(code, out message))
                {
                    // Logs the missing message code; the return value stays null.
                    ReaderLog.Error("getMessageFailed 0x{0:x}", code);
                }
            }
            catch (Exception ex)
            {
                // Covers ErrorMessage still being null when constInit has not completed.
                ReaderLog.Error(ex.Message);
            }
            // The result is the configured text, the vendor-substituted XXX907 text, or null.
            return message;
        }

        /// <summary>
        /// Returns the processing-screen text for a message code. Examples: CODE903 gives the
        /// configured no-operation 903 text and CODExxx907 the vendor-substituted one. CODE001,
        /// CODE004_b and CODE019 to CODE024 have no entry and give null.
        /// </summary>
        public static string getErrorMsgCode2NoOperationMessage(DEF_ERROR_MESSAGE_CODE code)
        {
            // Null again serves for both a miss and a caught exception.
            string message = null;
            try
            {
                // Looks up NoOperationMessage, which holds fewer codes than ErrorMessage, so a
                // code with error text can still lack processing text.
                if (!NoOperationMessage.TryGetValue(code, out message))
                {
                    // Uses its own log text, getNoOperationMessageFailed, which separates these
                    // misses from those of the other getters.
                    ReaderLog.Error("getNoOperationMessageFailed 0x{0:x}", code);
                }
            }
            catch (Exception ex)
            {
                // Covers NoOperationMessage still being null when constInit has not completed.
                ReaderLog.Error(ex.Message);
            }
            // The result is the configured no-operation text, the vendor-substituted XXX907 text,
            // or null.
            return message;
        }
    }
}
