/*
 * Turns raw uint result codes from the setup API into message text. GetMessage first folds two
 * high ranges into single members: anything from 0xF8000000 up becomes Error904, and 0xF0000000
 * through 0xF7FFFFFF becomes Error901. Every other value is cast straight to ResultCode, and the
 * member is handed to the GetMessage extension in ResultCodeExt. ResultCode ties each known code
 * to one ErrMsgKey constant through its ResultMessage attribute. Several codes share a key, such
 * as Expired and Lapse both pointing at ErrMsg011. The ErrMsgKey strings are the names the
 * extension resolves to text.
 */
using System;
using Setup;

namespace InstallerTool
{
    /// <summary>
    /// RegistForm calls GetMessage after each Setup call, and ResultCodeExt reads the nested
    /// ErrMsgKey constants and ResultCode attributes.
    /// </summary>
    public static class EnvironmentSetup
    {
        /// <summary>
        /// ResultCode:904「予期せぬエラー」の範囲
        /// </summary>
        private const uint ERROR_904_MIN = 0xF8000000;
        /// <summary>
        /// Equal to uint.MaxValue, so the upper test in GetMessage holds for every input, and the
        /// 904 range is in effect every code at or above ERROR_904_MIN.
        /// </summary>
        private const uint ERROR_904_MAX = 0xFFFFFFFF;

        /// <summary>
        /// ResultCode:901「SE.SCC.RE.FAILURE」の範囲
        /// </summary>
        private const uint ERROR_901_MIN = 0xF0000000;
        /// <summary>
        /// This range ends one below ERROR_904_MIN, so the two ranges meet with no gap or overlap
        /// and together cover 0xF0000000 through 0xFFFFFFFF.
        /// </summary>
        private const uint ERROR_901_MAX = 0xF7FFFFFF;

        /// <summary>
        /// 結果コードから結果メッセージを取得します。
        /// </summary>
        /// <param name="resultCode"></param>
        /// <returns></returns>
        public static string GetMessage(uint resultCode)
        {
            // Starts as Error904 so that, if anything inside the try throws, the catch falls
            // through and the 904 message is returned.
            var code = ResultCode.Error904;
            try
            {
                // Example: 0xF8000001 gives Error904, 0xF0000010 gives Error901, and 0x81760005
                // matches neither range and falls to the cast.
                if (resultCode >= ERROR_904_MIN && resultCode <= ERROR_904_MAX)
                {
                    code = ResultCode.Error904;
                }
                else if (resultCode >= ERROR_901_MIN && resultCode <= ERROR_901_MAX)
                {
                    // Error901 is declared as 0xF7FFFFFF, the top of this range, so every code in
                    // the range gets that member's message.
                    code = ResultCode.Error901;
                }
                else
                {
                    // The cast accepts any value, named or not. A defined value such as 0x81760005
                    // becomes ConnectionError. An undefined one such as 0x81760002 keeps its
                    // number and its ToString is plain digits. GetField then finds no field, and
                    // the extension's catch returns its fixed 901 text.
                    code = (ResultCode)resultCode;
                }
            }
            catch (Exception ex)
            {
                // The raw code is logged, and code keeps its Error904 default.
                Logger.WriteLog($"ResultCodeへの変換で例外が発生しました。[resultCode={resultCode}]", "GetMessage", ex);
            }
            // Resolution from member to text, including the Success and Cancel special cases,
            // happens in ResultCodeExt.GetMessage.
            return code.GetMessage();
        }

        /// <summary>
        /// リソースキー
        /// </summary>
        public static class ErrMsgKey
        {
            /// <summary>
            /// 001: 資格情報の書き込みを中止しました。
            /// </summary>
            public const string ErrMsg001 = "ErrorMessage001";

            /// <summary>
            /// 002: カードリードでタイムアウトしました。
            /// </summary>
            public const string ErrMsg002 = "ErrorMessage002";

            /// <summary>
            /// 003: カード切り替えを実施してください。
            /// </summary>
            public const string ErrMsg003 = "ErrorMessage003";

            /// <summary>
            /// 004: カード切り替えでタイムアウトしました。
            /// </summary>
            public const string ErrMsg004 = "ErrorMessage004";

            /// <summary>
            /// 005: カード切り替えが行われていません。
            /// </summary>
            public const string ErrMsg005 = "ErrorMessage005";

            /// <summary>
            /// 006: カードを再度読み取りしてください。
            /// </summary>
            public const string ErrMsg006 = "ErrorMessage006";

            /// <summary>
            /// 007: カードリーダが動作しなかったので、すみやかにカードを抜いてください。
            /// </summary>
            public const string ErrMsg007 = "ErrorMessage007";

            /// <summary>
            /// 008: 資格情報の削除を中止しました。
            /// </summary>
            public const string ErrMsg008 = "ErrorMessage008";

            /// <summary>
            /// 009: ただいま他の端末で参照、更新処理をしています。
            /// </summary>
            public const string ErrMsg009 = "ErrorMessage009";

            /// <summary>
            /// 010: オンライン資格確認ネットワークへの接続エラー。
            /// </summary>
            public const string ErrMsg010 = "ErrorMessage010";

            /// <summary>
            /// 011: 【資格情報の期限切れ】資格確認アプリで資格情報一式取得し直し
            /// </summary>
            public const string ErrMsg011 = "ErrorMessage011";

            /// <summary>
            /// Like every key here, the value is the name ResultCodeExt passes to
            /// RegistryEdit.GetValue to read the message text.
            /// </summary>
            public const string ErrMsg012 = "ErrorMessage012";

            public const string ErrMsg013 = "ErrorMessage013";

            public const string ErrMsg014 = "ErrorMessage014";

            /// <summary>
            /// 101: 資格取得APIで接続文字列の取得に失敗しました。
            /// </summary>
            public const string ErrMsg101 = "ErrorMessage101";

            /// <summary>
            /// 102: 資格取得APIでデータベース書換に失敗しました。
            /// </summary>
            public const string ErrMsg102 = "ErrorMessage102";

            /// <summary>
            /// 103: 顔認証付きカードリーダから「処理結果：その他のエラー（ビジー）」を受け取りました。
            /// </summary>
            public const string ErrMsg103 = "ErrorMessage103";

            /// <summary>
            /// 901: オンライン資格確認等連携ライブラリの障害発生
            /// </summary>
            public const string ErrMsg901 = "ErrorMessage901";

            /// <summary>
            /// 902: 顔認証装置のアクセス経路に障害発生。
            /// </summary>
            public const string ErrMsg902 = "ErrorMessage902";

            /// <summary>
            /// 903: 資格情報の取得でリトライオーバー。
            /// </summary>
            public const string ErrMsg903 = "ErrorMessage903";

            /// <summary>
            /// 904: 資格確認端末の予期せぬエラー。
            /// </summary>
            public const string ErrMsg904 = "ErrorMessage904";

            /// <summary>
            /// 905: 資格確認端末と顔認証付きカードリーダで認証エラー。
            /// </summary>
            public const string ErrMsg905 = "ErrorMessage905";

            /// <summary>
            /// 906: 顔認証装置の予期せぬ設定処理エラー。
            /// </summary>
            public const string ErrMsg906 = "ErrorMessage906";

            /// <summary>
            /// 907: オンライン資格確認等システムの障害発生。
            /// </summary>
            public const string ErrMsgXXX907 = "ErrorMessageXXX907";

            /// <summary>
            /// 成功メッセージ
            /// </summary>
            public const string Success = "Success";

            /// <summary>
            /// キャンセル
            /// </summary>
            public const string Cancel = "Cancel";
        }

        /// <summary>
        /// 結果コードEnum
        /// </summary>
        public enum ResultCode : UInt32
        {
            /// <summary>
            /// 正常終了
            /// </summary>
            [ResultMessage(ErrMsgKey.Success)]
            Success = 0x00000000,

            /// <summary>
            /// 引数エラー
            /// </summary>
            [ResultMessage(ErrMsgKey.ErrMsg906)]
            ParameterError = 0x81760001,

            /// <summary>
            /// 認証エラー
            /// </summary>
            [ResultMessage(ErrMsgKey.ErrMsg905)]
            LoginError = 0x81760004,

            /// <summary>
            /// 接続エラー
            /// </summary>
            [ResultMessage(ErrMsgKey.ErrMsg010)]
            ConnectionError = 0x81760005,

            /// <summary>
            /// オンライン確認等システムで区分「期限切れ」が返却された場合
            /// </summary>
            [ResultMessage(ErrMsgKey.ErrMsg011)]
            Expired = 0x81760015,

            /// <summary>
            /// オンライン確認等システムで区分「期限切れ(猶予期間内)」が返却された場合
            /// </summary>
            [ResultMessage(ErrMsgKey.ErrMsg011)]
            Lapse = 0x81760016,


            /// <summary>
            /// 上記以外のオンライン資格確認等システムエラー(保険証登録番号なし or 保険証記号番号なし)
            /// </summary>
            [ResultMessage(ErrMsgKey.ErrMsg903)]
            CanNotGet = 0x81760017,

            /// <summary>
            /// キャンセル
            /// </summary>
            [ResultMessage(ErrMsgKey.Cancel)]
            Cancel = 0x81760008,


            /// <summary>
            /// コネクトできませんでした
            /// </summary>
            [ResultMessage(ErrMsgKey.ErrMsg007)]
            ReaderNotFound = 0x81760023,

            /// <summary>
            /// 異常終了「証明書紐付けエラー」
            /// </summary>
            [ResultMessage(ErrMsgKey.ErrMsg903)]
            CertificateIsNotRelated = 0x81760024,

            /// <summary>
            /// 登録不可
            /// </summary>
            [ResultMessage(ErrMsgKey.ErrMsg901)]
            CanNotRegister = 0x81760026,

            /// <summary>
            /// 書き込みエラー
            /// </summary>
            [ResultMessage(ErrMsgKey.ErrMsg905)]
            WriteError = 0x82000005,

            /// <summary>
            /// 読み取りエラー
            /// </summary>
            [ResultMessage(ErrMsgKey.ErrMsg905)]
            ReadError = 0x82000006,

            /// <summary>
            /// 904の範囲 SE.SC.RE.FATAL
            /// </summary>
            [ResultMessage(ErrMsgKey.ErrMsg904)]
            Error904 = 0xFFFFFFFF,

            /// <summary>
            /// 901の範囲 SE.SCC.RE.FAILURE
            /// </summary>
            [ResultMessage(ErrMsgKey.ErrMsg901)]
            Error901 = 0xF7FFFFFF,
        }
    }
}
