/*
 * Restarts the PIN-entry buzzer timer: F0411 stops BuzzerRingingTimer, starts it again through
 * startBuzzerOnTimer with the DO tone, and returns 0 without reading the event or message.
 */
using System;
using System.Timers;
using EvdeLio;

namespace FaceAuthReader
{
    public partial class MainThread : IDisposable
    {
        /// <summary>
        /// 0322自動起動生体認証は到来順処理状態
        /// </summary>
        /// <param name="evt">受信したイベント</param>
        /// <param name="msg">メッセージ</param>
        /// <returns>遷移先状態</returns>
        internal int F0411(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0411 Execute");

            // 暗証番号入力要請中のタイマー終了
            BuzzerRingingTimer.Stop();
            startBuzzerOnTimer(CommConst.BuzzTime.DO);
            ReaderLog.Info("BuzzerRingingTimer Reset.");

            return 0;
        }
    }
}
