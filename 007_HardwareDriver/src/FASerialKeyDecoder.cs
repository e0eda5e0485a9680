/*
 * Turns received serial bytes into key events. Each event is a two-byte pair made of an action
 * byte followed by a key byte, and both bytes are looked up in fixed maps. A pair may be split
 * across two received chunks, so an action byte that ends one chunk is kept in pendingActionByte
 * and joined with the first byte of the next call. One decoder instance must therefore be fed the
 * chunks in arrival order. Bytes that fit no pair are logged and dropped, and decoding resumes at
 * the next byte.
 */
using System.Collections.Generic;

namespace HardwareDriver
{
    /// <summary>
    /// シリアルポートから受信したキー情報をデコードするクラス。
    /// 受信データから SerialKeyEvent のリストを生成する。
    /// </summary>
    internal class FASerialKeyDecoder
    {
        /// <summary>SerialKeyActionバイトを受信後に次バイトを待つ際のSerialKeyAction保持。</summary>
        private byte? pendingActionByte = null;

        /// <summary>受信バイトをSerialKeyEventのリストにデコードする。</summary>
        /// <param name="data">受信バイト列。</param>
        /// <param name="events">デコード結果のリスト。</param>
        /// <returns>1件以上のイベントが取得できていればtrue。</returns>
        public bool TryDecode(byte[] data, out List<SerialKeyEvent> events)
        {
            // events is always non-null, even when the method returns false.
            events = new List<SerialKeyEvent>();

            EvdeLio.ReaderLog.Debug(
                "FASerialKeyDecoder TryDecode 開始 dataLength={0} pendingActionByte={1}",
                data != null ? data.Length : 0,
                pendingActionByte.HasValue ? string.Format("0x{0:X2}", pendingActionByte.Value) : "null");

            // Returning here leaves pendingActionByte untouched, so a split pair still completes
            // on the next non-empty call.
            if (data == null || data.Length == 0)
            {
                EvdeLio.ReaderLog.Warn("FASerialKeyDecoder TryDecode dataがnullまたは空です。");
                return false;
            }

            int index = 0;

            // 前回受信したSerialKeyActionが完結していない場合は、ここで結合する。
            if (pendingActionByte.HasValue)
            {
                // Completes a pair that was split at the previous chunk boundary. For example, a
                // chunk ending in 0x00 followed by a chunk starting with 0x31 gives Press Key1,
                // and decoding continues at index 1.
                byte pendingActionByte = this.pendingActionByte.Value;
                byte keyByte = data[0];

                if (KeyMap.TryGetValue(keyByte, out SerialKeyType key) &&
                    ActionMap.TryGetValue(pendingActionByte, out SerialKeyAction action))
                {
                    SerialKeyEvent completedEvent = new SerialKeyEvent
                    {
                        Action = action,
                        Key = key
                    };

                    events.Add(completedEvent);
                    EvdeLio.ReaderLog.Debug(
                        "FASerialKeyDecoder TryDecode pending成立 actionByte=0x{0:X2} keyByte=0x{1:X2} => {2}",
                        pendingActionByte,
                        keyByte,
                        completedEvent);

                    index = 1;
                }
                else
                {
                    // When the first byte is not a key, the pending action is discarded but index
                    // stays 0, so that byte is still decoded below as a possible action byte.
                    EvdeLio.ReaderLog.Warn(
                        "FASerialKeyDecoder TryDecode pendingを破棄 actionByte=0x{0:X2} nextByte=0x{1:X2}",
                        pendingActionByte,
                        keyByte);
                }

                // The pending byte is cleared in both outcomes. The loop below may set it again if
                // this chunk also ends in an action byte.
                this.pendingActionByte = null;
            }

            // Trace for {0x00, 0x31, 0x05, 0x01}: the first pair gives Press Key1, 0x05 is not an
            // action and is skipped, and 0x01 at the end becomes pending.
            while (index < data.Length)
            {
                byte receivedActionByte = data[index];

                // 0x02 maps to SerialKeyAction.None, so it still forms a pair and yields an event.
                // FASerialKeyFilter then drops that event.
                if (ActionMap.TryGetValue(receivedActionByte, out SerialKeyAction receivedAction))
                {
                    if (index + 1 < data.Length)
                    {
                        byte receivedKeyByte = data[index + 1];

                        if (KeyMap.TryGetValue(receivedKeyByte, out SerialKeyType receivedKey))
                        {
                            SerialKeyEvent keyEvent = new SerialKeyEvent
                            {
                                Action = receivedAction,
                                Key = receivedKey
                            };

                            events.Add(keyEvent);
                            EvdeLio.ReaderLog.Debug(
                                "FASerialKeyDecoder TryDecode イベント成立 index={0}-{1} actionByte=0x{2:X2} keyByte=0x{3:X2} => {4}",
                                index,
                                index + 1,
                                receivedActionByte,
                                receivedKeyByte,
                                keyEvent);

                            index += 2;
                            continue;
                        }

                        EvdeLio.ReaderLog.Warn(
                            "FASerialKeyDecoder TryDecode SerialKeyActionの次がSerialKeyTypeではありません。破棄 index={0} actionByte=0x{1:X2} nextByte=0x{2:X2}",
                            index,
                            receivedActionByte,
                            receivedKeyByte);

                        // Only the action byte is dropped. The following byte is tried again as an
                        // action, so {0x00, 0x01, 0x31} still yields Release Key1.
                        index++;
                        continue;
                    }

                    // 最後のバイトがSerialKeyActionの場合は、次受信時に継続する。
                    pendingActionByte = receivedActionByte;
                    EvdeLio.ReaderLog.Debug(
                        "FASerialKeyDecoder TryDecode SerialKeyActionをpendingに保存 index={0} actionByte=0x{1:X2}",
                        index,
                        receivedActionByte);

                    // Only the last byte of the chunk reaches this point, so the loop ends after
                    // this increment.
                    index++;
                    continue;
                }

                EvdeLio.ReaderLog.Warn(
                    "FASerialKeyDecoder TryDecode SerialKeyActionではないバイトを破棄 index={0} byte=0x{1:X2}",
                    index,
                    receivedActionByte);

                index++;
            }

            EvdeLio.ReaderLog.Debug(
                "FASerialKeyDecoder TryDecode 完了 イベント数={0} 新pending={1}",
                events.Count,
                pendingActionByte.HasValue ? string.Format("0x{0:X2}", pendingActionByte.Value) : "null");

            // A call that only stores a pending action returns false with an empty list.
            return events.Count > 0;
        }

        /// <summary>SerialKeyActionのデコードマップ。</summary>
        private static readonly Dictionary<byte, SerialKeyAction> ActionMap = new Dictionary<byte, SerialKeyAction>
        {
            { 0x00, SerialKeyAction.Press },
            { 0x01, SerialKeyAction.Release },
            { 0x02, SerialKeyAction.None }
        };

        /// <summary>SerialKeyTypeのデコードマップ。</summary>
        private static readonly Dictionary<byte, SerialKeyType> KeyMap = new Dictionary<byte, SerialKeyType>
        {
            { 0x30, SerialKeyType.Key0 },
            { 0x31, SerialKeyType.Key1 },
            { 0x32, SerialKeyType.Key2 },
            { 0x33, SerialKeyType.Key3 },
            { 0x34, SerialKeyType.Key4 },
            { 0x35, SerialKeyType.Key5 },
            { 0x36, SerialKeyType.Key6 },
            { 0x37, SerialKeyType.Key7 },
            { 0x38, SerialKeyType.Key8 },
            { 0x39, SerialKeyType.Key9 },
            { 0x2A, SerialKeyType.KeyAsterisk },
            { 0x23, SerialKeyType.KeyHash },
            { 0xFF, SerialKeyType.None }
        };
    }
}
