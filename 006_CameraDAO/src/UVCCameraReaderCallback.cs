/*
 * Receives Media Foundation's asynchronous source reader notifications and forwards them to
 * delegates the owner assigns: a delivered sample, a missing sample, or a completed flush. Each
 * handler returns S_OK, and exceptions from the handlers are logged rather than passed back to
 * Media Foundation.
 */
using MediaFoundation;
using MediaFoundation.ReadWrite;
using System;
using EvdeLio;

namespace CameraDAO
{
    internal class UVCCameraReaderCallback : IMFSourceReaderCallback
    {
        // サンプル読み取り時のコールバック（タイムスタンプ付き）
        public Action<long, IMFSample> OnSampleReceived;

        //frameが欠損しているときに次のReadSampleを呼び出すためのコールバック
        public Action OnNullSampleReceived;

        // フラッシュ完了時のコールバック
        public Action OnFlushed;

        HResult IMFSourceReaderCallback.OnReadSample(
            HResult hrStatus, int dwStreamIndex, MF_SOURCE_READER_FLAG dwStreamFlags, long llTimestamp, IMFSample pSample)
        {
            try
            {
                // On a failed read neither delegate runs, so no further read is triggered from
                // here.
                if (hrStatus.Failed())
                {
                    ReaderLog.Error("UVCCameraReaderCallback.OnReadSample: hrStatus失敗. hr=0x{0:X8} streamIndex={1} flags={2}", (uint)hrStatus, dwStreamIndex, dwStreamFlags);
                    return HResult.S_OK;
                }
                // Nonzero stream flags are only logged; processing continues with whatever sample
                // came with them.
                if (dwStreamFlags != 0)
                {
                    ReaderLog.Info("UVCCameraReaderCallback.OnReadSample: streamFlags={0} streamIndex={1} timestamp={2}", dwStreamFlags, dwStreamIndex, llTimestamp);
                }

                // The timestamp is passed along unchanged with the sample; unassigned delegates
                // are skipped by the null-conditional call.
                if (pSample != null)
                {
                    // 正常な場合、pSampleがnullでないならサンプル受信
                    OnSampleReceived?.Invoke(llTimestamp, pSample);
                }
                else
                {
                    // pSampleがnullの場合は、次のサンプルを読み取るためのコールバックを呼ぶ
                    ReaderLog.Info("UVCCameraReaderCallback.OnReadSample: pSampleはnull。次回ReadSampleをリクエストします。 streamIndex={0} flags={1}", dwStreamIndex, dwStreamFlags);
                    OnNullSampleReceived?.Invoke();
                }
            }
            catch (Exception e)
            {
                // Exceptions thrown by the owner's delegates end up here too.
                ReaderLog.Error("UVCCameraReaderCallback.OnReadSample error. {0}", e.Message);
            }
            return HResult.S_OK;
        }
        HResult IMFSourceReaderCallback.OnFlush(int dwStreamIndex)
        {
            try
            {

                // フラッシュ完了通知
                OnFlushed?.Invoke();
            }
            catch (Exception e)
            {
                ReaderLog.Info("UVCCameraReaderCallback.OnFlush error. {0}", e.Message);
            }
            return HResult.S_OK;
        }

        /// <summary>
        /// Events are accepted and ignored.
        /// </summary>
        HResult IMFSourceReaderCallback.OnEvent(int dwStreamIndex, IMFMediaEvent pEvent)
        {
            return HResult.S_OK;
        }

    }
}
