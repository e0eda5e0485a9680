/*
 * Lets a key event through only when it forms a consistent press and release of one key. A Press
 * records the held key and passes, a matching Release passes and clears it, and everything else is
 * dropped. The state lives in _pressedKey and _pressedTime and is guarded by _lock, so events from
 * different threads are checked one at a time against the same held key.
 */
using System;

namespace HardwareDriver
{
    // =========================================================================
    // FASerialKeyFilter - Press/Releaseフィルターロジック
    //
    // デコーダーから受け取ったSerialKeyEventを受け取り、
    // 「おした、はなした」を1つの正しいキーイベントとして通過させるかを判定する。
    // =========================================================================
    internal class FASerialKeyFilter
    {
        /// <summary>現在押下中のキー。Noneは未押下中を意味する。</summary>
        private SerialKeyType _pressedKey = SerialKeyType.None;

        /// <summary>Pressを受信した時刻。Release受信時に押下時間の計算に使用する。</summary>
        private System.DateTime _pressedTime = System.DateTime.MinValue;

        /// <summary>スレッドセーフ用ロック。</summary>
        private readonly object _lock = new object();

        /// <summary>
        /// SerialKeyEventを受け取り、OnPress/OnReleaseが通過させたPress/Releaseのイベントならtrueを返す。
        /// trueの場合のみOnKeyReceivedへ通知すること。
        /// </summary>
        /// <param name="keyEvent">デコーダーが返したSerialKeyEvent。</param>
        /// <returns>このイベントを通過させる場合はtrue。</returns>
        public bool TryFilter(SerialKeyEvent keyEvent)
        {
            lock (_lock)
            {
                switch (keyEvent.Action)
                {
                    case SerialKeyAction.Press:
                        return OnPress(keyEvent);
                    case SerialKeyAction.Release:
                        return OnRelease(keyEvent);
                    case SerialKeyAction.None:
                        return false;
                    // Any action value outside the three named ones is dropped and also clears the
                    // held key, whereas None is dropped and leaves the state as it is.
                    default:
                        Reset();
                        return false;
                }
            }
        }

        /// <summary>
        /// Pressイベントを受けたときのフィルター処理。
        /// 既に他のキーが押下中の場合は破棄し、そうでなければ押下を記録して通過させる。
        /// </summary>
        /// <param name="keyEvent">Pressイベント。</param>
        /// <returns>通過させる場合はtrue。</returns>
        private bool OnPress(SerialKeyEvent keyEvent)
        {
            // A repeated Press of the key already held passes again and restarts the timer. For
            // example, with Press Key1, Press Key2, Release Key1, the first and third pass and
            // Press Key2 is dropped.
            if (_pressedKey != SerialKeyType.None && _pressedKey != keyEvent.Key)
            {
                EvdeLio.ReaderLog.Warn(string.Format("FASerialKeyFilter OnPress 別キー押下中のため破棄。pressedKey={0} newKey={1}",  (object)_pressedKey, (object)keyEvent.Key));
                return false;
            }

            _pressedKey = keyEvent.Key;
            _pressedTime = System.DateTime.Now;
            EvdeLio.ReaderLog.Debug("FASerialKeyFilter OnPress 押下記録。key={0} time={1:HH:mm:ss.fff}", _pressedKey, _pressedTime);
            return true;
        }

        /// <summary>
        /// Releaseイベントを受けたときのフィルター処理。
        /// 対応するPressがある場合のみ押下時間を計算して通過させ、フラグをリセットする。
        /// </summary>
        /// <param name="keyEvent">Releaseイベント。</param>
        /// <returns>通過させる場合はtrue。</returns>
        private bool OnRelease(SerialKeyEvent keyEvent)
        {
            // A Release for a key other than the held one is dropped, and the held key stays
            // recorded.
            if (_pressedKey == SerialKeyType.None || _pressedKey != keyEvent.Key)
            {
                EvdeLio.ReaderLog.Warn(string.Format("FASerialKeyFilter OnRelease 対応するPressなしのため破棄。pressedKey={0} releaseKey={1}", (object)_pressedKey, (object)keyEvent.Key));
                return false;
            }

            // The duration is only logged and does not affect whether the Release passes.
            double elapsedMs = (System.DateTime.Now - _pressedTime).TotalMilliseconds;
            EvdeLio.ReaderLog.Debug(string.Format("FASerialKeyFilter OnRelease 有効。key={0} elapsed={1:F0}ms", (object)keyEvent.Key, (object)elapsedMs));

            Reset();
            return true;
        }

        /// <summary>フィルター状態を初期化する。</summary>
        private void Reset()
        {
            _pressedKey = SerialKeyType.None;
            _pressedTime = System.DateTime.MinValue;
        }
    }
}
