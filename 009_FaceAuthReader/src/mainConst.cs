/*
 * Shared constants for the reader application: an overall status code set, the numbered states of
 * the operating flow, three operation modes, and Japanese display labels for each state. Every
 * member is a nested enum or a static table.
 */
using System.Collections.Generic;

namespace FaceAuthReader
{
    class MainConst
    {
        /// <summary>
        /// Nothing to set up; the nested types and the static field are used without an instance.
        /// </summary>
        public MainConst()
        { }

        // 全般判定
        public enum DEF_APP_STAUTS : int
        {
            /// <summary>
            /// Later members count up from this 0 in declaration order, so DEF_APP_STATUS_OK is 1,
            /// DEF_ABNORMALITY_ is 5 and DEF_ABNORMALITY_HEAVY is 7.
            /// </summary>
            DEF_APP_STATUS_NONE = 0,
            DEF_APP_STATUS_OK,
            DEF_STANDBY_SCREEN,
            DEF_STANDBY_SCREEN_OUTSIDE,
            DEF_APP_STATUS_NO,

            DEF_ABNORMALITY_,
            DEF_ABNORMALITY_LIGHT,                 // エラー（軽度）
            DEF_ABNORMALITY_HEAVY,                 // エラー（重度）
        };

        // システム状態
        internal enum DEF_STATE : uint
        {
            /// <summary>
            /// Values run 0 to 13 by position, and the S_ prefixes match them only while this order
            /// is kept.
            /// </summary>
            S_00_WAITING_FORINIT = 0,//(初期化完了待ち)
            S_01_STANDBY_UNATTENDEDOPERATION,//(無人運転モード待機)
            S_02_OCR_UNATTENDEDOPERATION,//(カードの情報を認識中)
            S_03_FA_UNATTENDEDOPERATION,//(顔認証中)
            S_04_PIN_UNATTENDEDOPERATION,//(４桁暗証番号の入力待ち)
            S_05_SUCCESS_UNATTENDEDOPERATION_AND_PIN,//(本人確認成功)
            S_06_EJECT,//(カードをリーダー外部に排出中)
            S_07_EROR,//(異常判定状態)
            S_08_STANDBY_VISUALLYOPERATION,//(目視モード待機中)
            S_09_WAITINGAUTH_VISUALLYOPERATION,//(本人確認待ち（目視）)
            S_10_SUCCESS_VISUALLYOPERATION,//(本人確認完了（目視）)
            S_11_STANDBY_PINFIXEDOPERATION,//(PIN固定モード待機中)
            S_12_PINAUTH_PINFIXEDOPERATION,//(PIN固定モード　 ４桁暗証番号の入力待ち)
            S_13_FIRSTREGISTRATION,//(初回紐づけ)
        };

        // 運用モード
        public enum OperationMode : int
        {
            /// <summary>
            /// Explicit values keep each mode's number fixed if members are reordered.
            /// </summary>
            UnattendedOperation = 0,
            PinFixed = 1,
            Visually = 2,
        }

        /// <summary>
        /// Has one row per DEF_STATE member, 14 in all; the indexer throws KeyNotFoundException for
        /// a state without a row.
        /// </summary>
        internal static readonly Dictionary<DEF_STATE, string> DEF_STATE_STRING = new Dictionary<DEF_STATE, string>()
        {
            {DEF_STATE.S_00_WAITING_FORINIT,"初期化完了待ち"},
            {DEF_STATE.S_01_STANDBY_UNATTENDEDOPERATION,"無人運転モード・待機"},
            {DEF_STATE.S_02_OCR_UNATTENDEDOPERATION,"運用中（無人運転モード・OCR"},
            {DEF_STATE.S_03_FA_UNATTENDEDOPERATION,"運用中（無人運転モード・顔認証）"},
            {DEF_STATE.S_04_PIN_UNATTENDEDOPERATION,"運用中（無人運転モード・PIN認証）"},
            {DEF_STATE.S_05_SUCCESS_UNATTENDEDOPERATION_AND_PIN,"運用中（無人運転モード・本人確認成功）"},
            {DEF_STATE.S_06_EJECT,"カードイジェクト"},
            {DEF_STATE.S_07_EROR,"エラー状態"},
            {DEF_STATE.S_08_STANDBY_VISUALLYOPERATION,"待機（目視確認モード）"},
            {DEF_STATE.S_09_WAITINGAUTH_VISUALLYOPERATION,"本人確認待ち（目視確認モード）"},
            {DEF_STATE.S_10_SUCCESS_VISUALLYOPERATION,"本人確認成功（目視確認モード）"},
            {DEF_STATE.S_11_STANDBY_PINFIXEDOPERATION,"待機（PIN固定モード）"},
            {DEF_STATE.S_12_PINAUTH_PINFIXEDOPERATION,"PIN認証（PIN固定モード）"},
            {DEF_STATE.S_13_FIRSTREGISTRATION,"初回紐づけ"},

        };
    }
}
