/*
 * Holds smart-card values passed to winscard calls: the system context scope, the success return
 * code, the disposition that leaves the card as it is on disconnect, and the NFC stop and restart
 * command values.
 */
namespace EvdeLio
{
    /// <summary>
    /// 共通定数（スマートカードのコンテキスト範囲）。HardwareDriverがwinscard呼び出しで使用する。
    /// </summary>
    public static class Commons
    {
        /// <summary>システムのドメインでアクセスコンテキストを設定する</summary>
        public const uint SCARD_SCOPE_SYSTEM = 0x00000002;
    }

    /// <summary>
    /// スマートカード(winscard)の戻り値と定数。
    /// </summary>
    public static class SmartGuard
    {
        /// <summary>winscard関数の戻り値</summary>
        public enum DEF_RTNVAL
        {
            /// <summary>
            /// Only zero means success; any other winscard result is an error code that has no
            /// member here.
            /// </summary>
            SCARD_S_SUCCESS = 0
        }

        /// <summary>SCardDisconnect時のカードの扱い</summary>
        public enum SCARD_DISPOSITION : uint
        {
            /// <summary>何もしない</summary>
            SCARD_LEAVE_CARD = 0
        }

        /// <summary>リーダーデバイスへの指令</summary>
        public static class Device
        {
            /// <summary>NFC電波の停止/再開（HardwareDriverのNFCTrgCmd_Stop/Resumeと同値）</summary>
            public enum DEF_NFC_COMMAND
            {
                STOP = 0,
                RESTART = 1
            }
        }
    }
}
