using NAudio.Wave;

namespace EvdeLio
{
    /// <summary>
    /// 音声フォーマット定数
    /// </summary>
    public static class AudioFormatConstants
    {
        /// <summary>
        /// キャッシュ音声とミキサーの共通フォーマット（IEEE float, 44.1kHz, ステレオ）
        /// </summary>
        public static readonly WaveFormat StandardFormat = WaveFormat.CreateIeeeFloatWaveFormat(44100, 2);
    }
}
