namespace HardwareDriver
{
    /// <summary>
    /// 10キーのキー種別（FASerialKeyDecoderのKeyMap：'0'-'9', '*', '#', 0xFF=None）。
    /// </summary>
    public enum SerialKeyType
    {
        None,
        Key0,
        Key1,
        Key2,
        Key3,
        Key4,
        Key5,
        Key6,
        Key7,
        Key8,
        Key9,
        KeyAsterisk,
        KeyHash
    }

    /// <summary>
    /// 10キーの動作（0x00 押下、0x01 解放、0x02 なし）。
    /// </summary>
    public enum SerialKeyAction
    {
        None,
        Press,
        Release
    }
}
