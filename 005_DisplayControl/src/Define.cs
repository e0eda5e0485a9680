namespace DisplayControl
{
    /// <summary>
    /// 表示制御の定数
    /// </summary>
    internal static class Define
    {
        /// <summary>
        /// 忘れ物呼び鈴の待ち時間の初期値 (ms)。忘れ物画面 (PlayVoiceGuidance の Forget) に入るたびに
        /// 音声の長さ + Configure.DEF_FORGET_RINGING_WAIT_TIMER で置き換わる。
        /// </summary>
        public const int BUZZER_WAIT_TIME = 0;
    }
}
