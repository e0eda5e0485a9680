/*
 * Decodes a whole audio file into one float array in memory, converted to 44100 Hz interleaved
 * stereo as fixed by AudioFormatConstants.StandardFormat. The constructor runs LoadAudioFile,
 * which opens the file and chains a resampler and a channel converter onto the reader. It then
 * sizes a buffer from an estimate, drains the chain into it and trims the buffer to the exact
 * length. Any failure during loading is logged with the file name and rethrown, so a CachedSound
 * object exists only once its AudioData is filled. DurationMilliseconds and the playback providers
 * read that array assuming two channels at 44100 Hz.
 */
using System;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;

namespace EvdeLio
{
    /// <summary>
    /// 音声ファイルをメモリ内にキャッシュするクラス。
    /// </summary>
    public class CachedSound
    {
        /// <summary>
        /// 音声データを取得します。
        /// </summary>
        public float[] AudioData { get; private set; }

        /// <summary>
        /// 音声フォーマットを取得します。
        /// </summary>
        public WaveFormat WaveFormat { get; private set; }

        /// <summary>
        /// コンストラクタ。音声ファイルを読み込みます。
        /// </summary>
        public CachedSound(string audioFileName)
        {
            // Null and empty paths both raise ArgumentNullException before any file access.
            if (string.IsNullOrEmpty(audioFileName))
            {
                throw new ArgumentNullException(nameof(audioFileName));
            }

            try
            {
                this.LoadAudioFile(audioFileName);
            }
            catch (Exception e)
            {
                // The bare throw rethrows the original exception after logging, keeping its type
                // and stack trace for the caller.
                ReaderLog.Error($"CachedSound: 音声ファイル読み込みエラー。file={audioFileName}, msg={e.Message}");
                throw;
            }
        }

        /// <summary>
        /// 音声ファイルを読み込み、必要に応じてサンプリングレート変換とチャンネル変換を行います。
        /// </summary>
        private void LoadAudioFile(string audioFileName)
        {
            // The reader is disposed when this block exits, so every sample must be copied out
            // before then.
            using (var audioFileReader = new AudioFileReader(audioFileName))
            {
                // The format is set to the fixed target before any conversion, and the pipeline
                // built below is what makes the data match it.
                this.WaveFormat = AudioFormatConstants.StandardFormat;

                ReaderLog.Debug($"CachedSound: ファイル読み込み開始。file={audioFileName}");
                ReaderLog.Debug($"  元のフォーマット: {audioFileReader.WaveFormat.SampleRate}Hz, {audioFileReader.WaveFormat.Channels}ch");
                ReaderLog.Debug($"  目標フォーマット: {44100}Hz, {2}ch");

                // サンプルプロバイダーチェーンを構築
                var sampleProvider = this.BuildConversionPipeline(audioFileReader);

                // 推定サンプル数を計算して配列を事前確保
                long estimatedSamples = this.EstimateTotalSamples(audioFileReader);

                // サンプルを読み込み
                this.LoadSamplesIntoMemory(sampleProvider, audioFileName, estimatedSamples);
            }
        }

        /// <summary>
        /// 変換後の推定サンプル数を計算します（バッファ確保用、ステレオ前提）。
        /// </summary>
        private long EstimateTotalSamples(AudioFileReader audioFileReader)
        {
            // Length divided by bytes per sample gives the source's sample count across all its
            // channels.
            long fileLength = audioFileReader.Length;
            int bytesPerSample = audioFileReader.WaveFormat.BitsPerSample / 8;
            long originalSamples = fileLength / bytesPerSample;

            double sampleRateRatio = 44100d / audioFileReader.WaveFormat.SampleRate;
            // Channels are clamped to the range 1 to 2. Mono doubles the count, while stereo and
            // any wider layout keep a ratio of 1. For three or more channels the estimate is
            // therefore larger than the real output, and the final trim removes the slack.
            double channelRatio = 2d / Math.Max(1, Math.Min(audioFileReader.WaveFormat.Channels, 2));

            // Example: one second of 48000 Hz stereo gives 96000 samples, times 0.91875 is 88200,
            // times 1 for channels, and 10% headroom yields 97020. One second of 22050 Hz mono
            // gives 22050 × 2 × 2 = 88200, which also becomes 97020.
            long estimatedSamples = (long)((long)(originalSamples * sampleRateRatio * channelRatio) * 1.1);

            return estimatedSamples;
        }

        /// <summary>
        /// サンプリングレート変換とチャンネル変換のパイプラインを構築します。
        /// </summary>
        private ISampleProvider BuildConversionPipeline(AudioFileReader audioFileReader)
        {
            // Each stage wraps the previous provider, so reading the returned provider pulls data
            // from the reader through the resampler and the channel converter.
            ISampleProvider sampleProvider = audioFileReader;

            // サンプリングレート変換
            sampleProvider = this.ApplySampleRateConversion(sampleProvider, audioFileReader.WaveFormat);

            // チャンネル変換
            sampleProvider = this.ApplyChannelConversion(sampleProvider);

            return sampleProvider;
        }

        /// <summary>
        /// 必要に応じてサンプリングレート変換を適用します。
        /// </summary>
        private ISampleProvider ApplySampleRateConversion(ISampleProvider sampleProvider, WaveFormat sourceFormat)
        {
            // Resampling comes before channel conversion, so the channel step receives 44100 Hz
            // input and its output keeps that rate.
            if (sourceFormat.SampleRate != 44100)
            {
                ReaderLog.Debug($"  サンプルレート変換: {sourceFormat.SampleRate}Hz → {44100}Hz");
                sampleProvider = new WdlResamplingSampleProvider(sampleProvider, 44100);
            }
            return sampleProvider;
        }

        /// <summary>
        /// 必要に応じてチャンネル変換を適用します。
        /// </summary>
        private ISampleProvider ApplyChannelConversion(ISampleProvider sampleProvider)
        {
            int sourceChannels = sampleProvider.WaveFormat.Channels;

            // Two-channel input matches neither branch and is returned unchanged.
            if (sourceChannels == 1)
            {
                // モノラルの場合
                ReaderLog.Debug("  チャンネル変換: モノラル → ステレオ");
                sampleProvider = new MonoToStereoSampleProvider(sampleProvider);
            }
            else if (sourceChannels > 2)
            {
                // マルチチャンネル(3ch以上)の場合
                // カスタムMultichannelToStereoSampleProviderを使用
                ReaderLog.Debug($"  チャンネル変換: {sourceChannels}ch → 2ch (ステレオ)");
                // Sources with three or more channels keep only their first two channels.
                sampleProvider = new MultichannelToStereoSampleProvider(sampleProvider);
            }

            return sampleProvider;
        }

        /// <summary>
        /// サンプルを読み込んでメモリに格納します。
        /// </summary>
        private void LoadSamplesIntoMemory(
            ISampleProvider sampleProvider,
            string audioFileName,
            long estimatedSamples)
        {
            // 推定サンプル数で配列を事前確保
            int maxBufferSize = (int)Math.Min(estimatedSamples, int.MaxValue - 1000);
            // The estimate is capped just below int.MaxValue because arrays are indexed by int. An
            // estimate of zero gives an empty array, which the loop grows on the first read.
            float[] tempArray = new float[maxBufferSize];

            // Read用の一時バッファ: 1秒分（44100Hz × 2ch = 88200 floats ≈ 352 KB）
            var readBuffer = new float[88200];

            int totalSamples = 0;
            int readSamples;

            // Read returns 0 at the end of the chain, and each pass appends at most 88200 floats,
            // which is one second of output.
            while ((readSamples = sampleProvider.Read(readBuffer, 0, readBuffer.Length)) > 0)
            {
                // 推定サイズを超えた場合は配列を拡張
                if (totalSamples + readSamples > tempArray.Length)
                {
                    int oldLength = tempArray.Length;
                    // Growth doubles the array, or jumps straight to the needed size when doubling
                    // is not enough. For example, a full array of 97020 with 88200 more pending
                    // becomes 194040.
                    int newSize = Math.Max(tempArray.Length * 2, totalSamples + readSamples);
                    Array.Resize(ref tempArray, newSize);
                    ReaderLog.Debug($"CachedSound: 配列を拡張しました。{oldLength} → {newSize}");
                }

                Array.Copy(readBuffer, 0, tempArray, totalSamples, readSamples);
                totalSamples += readSamples;
            }

            // 実際のサイズに合わせて配列をリサイズ
            if (totalSamples < tempArray.Length)
            {
                // Trimming makes AudioData.Length the exact sample count, which the duration
                // figures and the playback provider's end position rely on.
                Array.Resize(ref tempArray, totalSamples);
            }

            this.AudioData = tempArray;
            double duration = (double)this.AudioData.Length / 88200;
            ReaderLog.Debug($"CachedSound: ロード完了。totalSamples={totalSamples}, duration={duration:F2}秒");
        }

        /// <summary>
        /// 音声の再生時間（ミリ秒）を取得します（ステレオ前提）。
        /// </summary>
        public double DurationMilliseconds
        {
            get
            {
                // A null array would throw on Length, so it is checked first. An empty array gives
                // 0 either way.
                if (this.AudioData == null || this.AudioData.Length == 0)
                {
                    return 0;
                }

                // AudioDataは常にステレオ形式、サンプリングレート44100Hz
                // 88200 = 44100 * 2 (ステレオチャンネル数)
                return TimeSpan.FromSeconds((double)this.AudioData.Length / 88200).TotalMilliseconds;
            }
        }
    }
}
