/*
 * Plays a CachedSound by copying slices of its AudioData into the caller's buffer on each Read,
 * advancing a private position up to an end that SetFadeOutEndPosition may move. The Read that
 * first runs out of data records the time, whether it returns the final samples or zero. The
 * completion path then sets PlaybackCompletedEvent and raises PlaybackCompleted, once per
 * provider. Several providers can share one CachedSound because only this object's position and
 * end change. IsFinished and RemainingMilliseconds report on the same counters, and Dispose
 * releases the wait handle.
 */
using System;
using System.Threading;
using NAudio.Wave;

namespace EvdeLio
{
    /// <summary>
    /// キャッシュされた音声データを再生するサンプルプロバイダー。
    /// </summary>
    public class CachedSoundSampleProvider : ISampleProvider, IDisposable
    {
        /// <summary>
        /// The sound's array is only read here, so one CachedSound can back many providers.
        /// </summary>
        private readonly CachedSound cachedSound;
        /// <summary>
        /// Index of the next float to copy. It only moves forward, by the amount each Read returns.
        /// </summary>
        private long position;
        // 実際の終了位置（フェードアウトで短縮される場合がある）
        private long effectiveEndPosition;
        // このプロバイダー固有のデータ使い切り時刻
        private DateTime? dataExhaustedTime;
        /// <summary>
        /// Lets another thread block until playback ends instead of subscribing to the event.
        /// </summary>
        private readonly ManualResetEventSlim playbackCompletedEvent;
        private bool isDisposed;
        // 再生完了イベントを1回だけ発火するためのフラグ
        private bool hasRaisedCompletedEvent;
        /// <summary>
        /// Counts Read calls only for the log messages.
        /// </summary>
        private int readCallCount;
        private bool hasLoggedFirstRead;

        /// <summary>
        /// 再生が完了したときに発生します。
        /// </summary>
        public event EventHandler PlaybackCompleted;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CachedSoundSampleProvider(CachedSound cachedSound)
        {
            if (cachedSound == null)
            {
                throw new ArgumentNullException(nameof(cachedSound));
            }

            this.cachedSound = cachedSound;
            this.playbackCompletedEvent = new ManualResetEventSlim(false);
            // Playback runs to the end of the data until a fade-out moves the end.
            this.effectiveEndPosition = cachedSound.AudioData.Length;
        }

        /// <summary>
        /// 音声フォーマットを取得します。
        /// </summary>
        public WaveFormat WaveFormat
        {
            get { return this.cachedSound.WaveFormat; }
        }

        /// <summary>
        /// 再生完了イベントのManualResetEventSlim。
        /// </summary>
        public ManualResetEventSlim PlaybackCompletedEvent
        {
            get { return this.playbackCompletedEvent; }
        }

        /// <summary>
        /// 音声データを読み取ります。
        /// </summary>
        public int Read(float[] buffer, int offset, int count)
        {
            readCallCount++;
            if (!this.hasLoggedFirstRead)
            {
                ReaderLog.Debug($"CachedSoundSampleProvider.Read() 初回呼び出し。AudioDataLength={this.cachedSound.AudioData.Length}");
                this.hasLoggedFirstRead = true;
            }

            // The remainder is clamped at zero, so a position at or past the end yields 0 rather
            // than a negative count. For example, 100 floats left with count 88200 copies 100.
            int samplesAvailable = (int)Math.Min(
                Math.Max(this.effectiveEndPosition - this.position, 0),
                (long)count);

            if (samplesAvailable > 0)
            {
                Array.Copy(this.cachedSound.AudioData, this.position, buffer, offset, samplesAvailable);
                this.position += samplesAvailable;

                // このProviderに終末データを返した場合、「使い切った」と記録（最終データを返した場合でも記録）
                if (this.position >= this.effectiveEndPosition && !this.dataExhaustedTime.HasValue)
                {
                    this.dataExhaustedTime = DateTime.Now;
                    ReaderLog.Debug($"CachedSoundSampleProvider: データ使い切り（最終データ返却）。totalReadCalls={this.readCallCount}, position={this.position}, effectiveEndPosition={this.effectiveEndPosition}, returned={samplesAvailable}");
                }
            }
            else
            {
                // 完全にデータを使い切った状態（0サンプル返却）のみ記録
                if (!this.dataExhaustedTime.HasValue)
                {
                    this.dataExhaustedTime = DateTime.Now;
                    ReaderLog.Debug($"CachedSoundSampleProvider: データ使い切り（0サンプル返却）。totalReadCalls={this.readCallCount}, position={this.position}, effectiveEndPosition={this.effectiveEndPosition}");
                }
            }

            // データを使い切った状態になったら、再生完了を通知
            if (this.dataExhaustedTime.HasValue && !this.hasRaisedCompletedEvent)
            {
                // The stamp is taken in this call or an earlier one, so the event normally fires
                // on the exhausting Read itself. hasRaisedCompletedEvent stops later Reads from
                // firing it again.
                var elapsedSinceExhaustion = (DateTime.Now - this.dataExhaustedTime.Value).TotalMilliseconds;
                if (elapsedSinceExhaustion >= 0)
                {
                    this.hasRaisedCompletedEvent = true;
                    ReaderLog.Debug($"CachedSoundSampleProvider: 再生完了。PlaybackCompletedイベントを発火します。elapsedMs={elapsedSinceExhaustion:F1}");
                    this.OnPlaybackCompleted();
                }
            }

            return samplesAvailable;
        }

        /// <summary>
        /// PlaybackCompletedイベントを発生させます。
        /// </summary>
        protected virtual void OnPlaybackCompleted()
        {
            // After Dispose the wait handle is gone, so neither the handle nor the event is
            // touched.
            if (this.isDisposed)
            {
                return;
            }

            if (this.playbackCompletedEvent != null)
            {
                // The wait handle is set before handlers run, so waiting threads are released even
                // if a handler throws.
                this.playbackCompletedEvent.Set();
            }

            var handler = this.PlaybackCompleted;
            if (handler != null)
            {
                // Handler exceptions are logged and swallowed so they do not propagate out of
                // Read.
                try
                {
                    handler(this, EventArgs.Empty);
                }
                catch (Exception e)
                {
                    ReaderLog.Error($"CachedSoundSampleProvider: PlaybackCompletedイベントハンドラで例外が発生しました。msg={e}");
                }
            }
        }

        /// <summary>
        /// フェードアウト指定時刻に合わせて読み取り終端を短縮する。
        /// </summary>
        /// <param name="fadeDurationMs">フェードアウト開始からの残り時間（ミリ秒）</param>
        public void SetFadeOutEndPosition(double fadeDurationMs)
        {
            // ステレオ: 44100 * 2ch = 88200サンプルが1秒
            long fadeDurationSamples = (long)((fadeDurationMs / 1000.0) * 44100 * 2);
            // The end is measured from the current position, not from the old end. For example,
            // 500 ms = 44100 floats past the position. It never passes the end of the data.
            long newEndPosition = Math.Min(this.position + fadeDurationSamples, this.cachedSound.AudioData.Length);
            // The log shows the previous end, since the new one is assigned only afterwards.
            ReaderLog.Debug(
                $"CachedSoundSampleProvider: フェードアウトによる実効終端位置を設定。" +
                $"position={this.position}, fadeDurationMs={fadeDurationMs}, effectiveEndPosition={this.effectiveEndPosition}");
            // The new end may lie later than an earlier fade-out end, up to the data length. If it
            // lands at or before position, the next Read returns 0 and completes playback.
            this.effectiveEndPosition = newEndPosition;
        }

        /// <summary>
        /// 残り再生時間（ミリ秒）を取得。
        /// </summary>
        public double RemainingMilliseconds
        {
            get
            {
                // This counts to the end of the data, not to the shortened effectiveEndPosition,
                // so after a fade-out it can exceed what will actually play.
                long remaining = this.cachedSound.AudioData.Length - this.position;
                if (remaining <= 0)
                {
                    return 0;
                }
                // AudioDataはステレオ形式で44100Hz: 88200サンプル = 1秒
                return ((double)remaining / 88200) * 1000;
            }
        }

        /// <summary>
        /// 再生が完了しているかどうかを判定する。
        /// effectiveEndPosition到達 かつ データ使い切り時刻が記録済みの場合に true。
        /// </summary>
        public bool IsFinished
        {
            get
            {
                // A fade-out end moved to or behind the current position lets this check pass
                // before any Read has run out. The stamp check below keeps IsFinished false until
                // the next Read records exhaustion.
                if (this.position < this.effectiveEndPosition)
                {
                    return false;
                }

                if (!this.dataExhaustedTime.HasValue)
                {
                    return false;
                }

                // データ使い切り後の経過時間を確認
                var elapsed = (DateTime.Now - this.dataExhaustedTime.Value).TotalMilliseconds;
                return elapsed >= 0;
            }
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // Repeated calls do nothing more. The flag also stops OnPlaybackCompleted from using
            // the disposed handle.
            if (!this.isDisposed)
            {
                if (this.playbackCompletedEvent != null)
                {
                    this.playbackCompletedEvent.Dispose();
                }

                this.isDisposed = true;
            }
        }
    }
}
