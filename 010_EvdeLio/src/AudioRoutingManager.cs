/*
 * Keeps one process-wide record of the chosen playback device ID, which is set through
 * UpdateSelectedDevice and read from AppPlaybackDeviceId. Start only lists the active render
 * endpoints in the log.
 */
using System;
using NAudio.CoreAudioApi;

namespace EvdeLio
{
    /// <summary>
    /// アプリの音声再生先デバイスの管理。
    /// MainThread が音声コーデックのデバイス ID を選択し、SoundController はその ID の
    /// デバイスにだけ再生する（システムの既定デバイスは使わない）。
    /// </summary>
    public class AudioRoutingManager
    {
        /// <summary>
        /// Built once by the static initializer; the private constructor prevents any other
        /// instance.
        /// </summary>
        private static readonly AudioRoutingManager instance = new AudioRoutingManager();

        private AudioRoutingManager()
        {
        }

        /// <summary>シングルトンインスタンス</summary>
        public static AudioRoutingManager Instance { get { return instance; } }

        /// <summary>アプリの再生先デバイス ID（MMDevice.ID 形式、未選択なら null）</summary>
        public string AppPlaybackDeviceId { get; private set; }

        /// <summary>
        /// 起動。現在有効な再生デバイスをログに出す。
        /// </summary>
        public void Start()
        {
            try
            {
                // The enumerator is disposed after the loop. Any failure to enumerate is only
                // logged as a warning, so Start does not stop the caller.
                using (var enumerator = new MMDeviceEnumerator())
                {
                    // Only active render endpoints are listed; disabled, unplugged and capture
                    // devices are skipped.
                    foreach (MMDevice device in enumerator.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active))
                    {
                        ReaderLog.Info("AudioRoutingManager: 再生デバイス " + device.FriendlyName + " (ID=" + device.ID + ")");
                    }
                }
            }
            catch (Exception ex)
            {
                ReaderLog.Warn("AudioRoutingManager: 再生デバイスを列挙できませんでした。msg=" + ex.Message);
            }
        }

        /// <summary>
        /// 再生先デバイスを選択する。
        /// </summary>
        /// <param name="deviceId">MMDevice.ID（例: "{0.0.0.00000000}.{xxxxxxxx-...}"）</param>
        public void UpdateSelectedDevice(string deviceId)
        {
            // The ID is stored as given, null included, without being checked against the
            // enumerated devices. The setter is private, so only this method changes the value.
            AppPlaybackDeviceId = deviceId;
            ReaderLog.Info("AudioRoutingManager: 再生先デバイスを選択しました。ID=" + deviceId);
        }
    }
}
