/*
 * Exposes the connection-check settings through one shared, synchronized instance. Each property
 * looks up its value by name in the settings store. When the config file has no entry, the store
 * falls back to the attribute's default string and converts it to int or bool.
 */
namespace MonitoringTool.Properties
{
    /// <summary>
    /// 接続チェックの設定 (monitoring.exe.config の applicationSettings で変更できる).
    /// 待ち時間はミリ秒.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that reads from several threads are serialized;
        /// callers use Default instead of building their own Settings.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Application-scoped, so the value is read-only at runtime; nameof keeps the lookup key
        /// equal to the property name, and the cast unboxes the converted value, so with no config
        /// entry MaxRetry is 3.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSetting, global::System.Configuration.DefaultSettingValue("3")]
        public int MaxRetry => (int)this[nameof(MaxRetry)];

        [global::System.Configuration.ApplicationScopedSetting, global::System.Configuration.DefaultSettingValue("5000")]
        public int VbusOnWaitTime => (int)this[nameof(VbusOnWaitTime)];

        [global::System.Configuration.ApplicationScopedSetting, global::System.Configuration.DefaultSettingValue("3000")]
        public int VbusOffWaitTime => (int)this[nameof(VbusOffWaitTime)];

        [global::System.Configuration.ApplicationScopedSetting, global::System.Configuration.DefaultSettingValue("10000")]
        public int ResetWaitTime => (int)this[nameof(ResetWaitTime)];

        /// <summary>
        /// Each check flag defaults to True, parsed from the string "True".
        /// </summary>
        [global::System.Configuration.ApplicationScopedSetting, global::System.Configuration.DefaultSettingValue("True")]
        public bool FaceCameraCheck => (bool)this[nameof(FaceCameraCheck)];

        [global::System.Configuration.ApplicationScopedSetting, global::System.Configuration.DefaultSettingValue("True")]
        public bool OCRCameraCheck => (bool)this[nameof(OCRCameraCheck)];

        [global::System.Configuration.ApplicationScopedSetting, global::System.Configuration.DefaultSettingValue("True")]
        public bool NFC1Check => (bool)this[nameof(NFC1Check)];

        [global::System.Configuration.ApplicationScopedSetting, global::System.Configuration.DefaultSettingValue("True")]
        public bool NFC2Check => (bool)this[nameof(NFC2Check)];

        [global::System.Configuration.ApplicationScopedSetting, global::System.Configuration.DefaultSettingValue("True")]
        public bool TenkeyCheck => (bool)this[nameof(TenkeyCheck)];

        [global::System.Configuration.ApplicationScopedSetting, global::System.Configuration.DefaultSettingValue("True")]
        public bool AudioCodecCheck => (bool)this[nameof(AudioCodecCheck)];
    }
}
