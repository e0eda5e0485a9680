/*
 * Downmixes a source of three or more interleaved channels to stereo by keeping the first two
 * channels of every frame and discarding the rest. Each Read converts the requested stereo count
 * into a source count and reads that many floats into a reusable buffer. It then copies channels 0
 * and 1 of each whole frame into the output.
 */
using System;
using NAudio.Wave;

namespace EvdeLio
{
    /// <summary>
    /// マルチチャンネル音声をステレオに変換するサンプルプロバイダー。
    /// 3チャンネル以上の入力から先頭2チャンネルのみ抽出する。
    /// </summary>
    public class MultichannelToStereoSampleProvider : ISampleProvider
    {
        private readonly ISampleProvider source;
        private readonly int sourceChannels;
        private float[] sourceBuffer;
        private int readCallCount;
        private bool hasLoggedFirstRead;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="source">変換元のサンプルプロバイダー（3ch以上）。</param>
        public MultichannelToStereoSampleProvider(ISampleProvider source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (source.WaveFormat.Channels < 3)
            {
                throw new ArgumentException(
                    "Source must have 3 or more channels",
                    nameof(source));
            }

            this.source = source;
            this.sourceChannels = source.WaveFormat.Channels;
            // The output is IEEE float stereo at the source's sample rate.
            this.WaveFormat = WaveFormat.CreateIeeeFloatWaveFormat(
                source.WaveFormat.SampleRate,
                2);
            // Initial capacity is one second of source frames, and Read grows it when asked for
            // more.
            this.sourceBuffer = new float[source.WaveFormat.SampleRate * this.sourceChannels];

            ReaderLog.Info(
                $"MultichannelToStereoSampleProvider 作成: {this.sourceChannels}ch → 2ch, {source.WaveFormat.SampleRate}Hz");
        }

        /// <summary>
        /// ステレオ形式を取得します。
        /// </summary>
        public WaveFormat WaveFormat { get; private set; }

        /// <summary>
        /// 音声データを読み取ります。
        /// 3ch以上の入力から先頭2チャンネルのみを抽出します。
        /// </summary>
        public int Read(float[] buffer, int offset, int count)
        {
            readCallCount++;
            if (!this.hasLoggedFirstRead)
            {
                ReaderLog.Info(
                    $"MultichannelToStereoSampleProvider.Read() 初回呼び出し。count={count}");
                this.hasLoggedFirstRead = true;
            }

            // 出力サンプル数から必要なソースサンプル数を逆算
            // count / 2 * sourceChannels でソースサンプル数を計算
            int sourceCount = count / 2 * this.sourceChannels;

            // バッファが不足している場合はリサイズ
            if (this.sourceBuffer.Length < sourceCount)
            {
                int oldLength = this.sourceBuffer.Length;
                // The resized buffer is kept for later calls, so it only ever grows.
                Array.Resize(ref this.sourceBuffer, sourceCount);
                ReaderLog.Debug(
                    $"MultichannelToStereoSampleProvider: バッファリサイズ {oldLength} → {sourceCount}");
            }

            // Example: count 88200 from a 6-channel source asks for 88200 / 2 × 6 = 264600 floats.
            // An odd count loses its last sample to the integer division.
            int sourceSamples = this.source.Read(this.sourceBuffer, 0, sourceCount);
            // A short read ending inside a frame drops that partial frame, so the returned count
            // is always even and at most count.
            int sampleFrames = sourceSamples / this.sourceChannels;

            // 先頭2チャンネルのみ抽出
            for (int i = 0; i < sampleFrames; i++)
            {
                // Index of the frame's first channel in the source. The next index is its second
                // channel, and the remaining channels are skipped.
                int sourceIndex = i * this.sourceChannels;
                int destIndex = offset + (i * 2);

                buffer[destIndex] = this.sourceBuffer[sourceIndex];         // 左チャンネル
                buffer[destIndex + 1] = this.sourceBuffer[sourceIndex + 1]; // 右チャンネル
            }

            // 出力サンプル数（sampleFrames * 2）を返す
            return sampleFrames * 2;
        }
    }
}
