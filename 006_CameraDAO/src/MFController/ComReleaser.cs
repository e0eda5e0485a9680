/*
 * Collects COM objects in one list and releases them together when disposed, newest first. Media
 * sources are stopped and shut down, and samples emptied, before their wrappers are finally
 * released. Each failure along the way is swallowed so one bad object does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MediaFoundation;

namespace CameraDAO.MFController
{
    /// <summary>
    /// COMオブジェクトをまとめて解放するためのヘルパー
    /// </summary>
    public class ComReleaser : IDisposable
    {
        private List<object> comList;

        public ComReleaser()
        {
            comList = new List<object>();
        }

        /// <summary>
        /// 管理対象となるオブジェクトを追加
        /// </summary>
        /// <param name="comObject"></param>
        public void Add(object comObject)
        {
            comList.Add(comObject);
        }

        /// <summary>
        /// オブジェクトを管理対象から除外
        /// </summary>
        /// <param name="comObject"></param>
        public void Remove(object comObject)
        {
            comList.Remove(comObject);
        }

        public void Dispose()
        {
            // A second Dispose finds the list nulled at the end of the first one and returns at
            // once.
            if (comList == null) return;
            // 後に追加したオブジェクトから解放（リファレンスの依存関係により）
            for (int i = comList.Count - 1; i >= 0; i--)
            {
                object comObject = comList[i];
                try
                {
                    // Stop comes before Shutdown because a media source cannot be used once it has
                    // been shut down.
                    if (comObject is IMFMediaSource ms)
                    {
                        // まず停止処理を呼ぶ（Stop）
                        try { ms.Stop(); } catch { }
                        try { ms.Shutdown(); } catch { }
                    }

                    if (comObject is IMFSample sample)
                    {
                        // Release前に確実にバッファを解放しておく。
                        try { sample.RemoveAllBuffers(); } catch { }
                        try { sample.UnlockStore(); } catch { }
                    }

                    // FinalReleaseComObject drops every reference the wrapper holds at once, so
                    // any other holder of the same wrapper loses it too.
                    Marshal.FinalReleaseComObject(comObject);
                }
                catch
                {
                }
            }

            comList.Clear();
            comList = null;
        }
    }
}
