/*
 * Holds one decoded pair of action and key as a value type; ToString formats both for the
 * decoder's debug logs.
 */
namespace HardwareDriver
{
    /// <summary>
    /// シリアルポートから受信したキーイベント。
    /// </summary>
    public struct SerialKeyEvent
    {
        /// <summary>押下・解放などの動作。</summary>
        public SerialKeyAction Action;

        /// <summary>対象のキー。</summary>
        public SerialKeyType Key;

        public override string ToString()
        {
            return string.Format("Action={0} Key={1}", (object)Action, (object)Key);
        }
    }
}
