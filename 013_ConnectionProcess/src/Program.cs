/*
 * Starts one instance of the FormConnectionProcess window. A named system mutex, taken by the Main
 * thread when it is created, makes a second copy exit at once. Both Main's own catch and a
 * process-wide unhandled-exception handler log or swallow the failure and release that mutex.
 */
using System;
using System.Windows.Forms;

using EvdeLio;

using System.Threading;

namespace ConnectionProcess
{
    static class Program
    {
        /// <summary>
        /// Static, so the crash handler can tell whether the form and its ConnectionThread were
        /// created before the failure.
        /// </summary>
        private static FormConnectionProcess form;

        /// <summary>
        /// Held in a static field, so the mutex stays referenced for the whole run.
        /// </summary>
        private static Mutex m_sysMutex;

        /// <summary>
        /// メインメソッドです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            string strMutexName = "_CONNECTION_SERVER_FORM_MUTEX_";
            bool createdNew = false;
            // With initiallyOwned true, the Main thread owns the mutex when createdNew comes back
            // true. When createdNew is false, another process already holds the name and this
            // thread gets no ownership.
            m_sysMutex = new System.Threading.Mutex(true, strMutexName, out createdNew);
            if (createdNew == false)
            {
                //既に起動中なら終了する
                m_sysMutex.Close();
                // The second instance exits without showing a window.
                return;
            }
            try
            {
                //補足されない例外でクラッシュしたときに呼ばれるイベントハンドラを設定する
                AppDomain.CurrentDomain.UnhandledException +=
                    new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                form = new FormConnectionProcess();

                Application.Run(form);
            }
            catch
            {
                // Runs on the Main thread that owns the mutex, so ReleaseMutex can succeed here.
                // The exception itself is swallowed.
                m_sysMutex.ReleaseMutex();
                m_sysMutex.Close();
            }
        }

        /// <summary>
        /// プロセスの起動タスクを登録時の例外処理をサポートします。
        /// 対応する例外処理は以下のとおりです。
        /// すべての参照はすべて書き込みが完了できているかを確認する。
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="args">例外引数</param>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            try
            {
                Exception e = (Exception)args.ExceptionObject;
                ReaderLog.Fatal("想定外異常発生");
                ReaderLog.Fatal(e.ToString());

                // Both checks log the same message. It marks a crash that happened before the form
                // or its ConnectionThread existed.
                if (form == null)
                {
                    ReaderLog.Fatal("プロセス初期化前の想定外異常");
                }
                else if (form.fCProcess == null)
                {
                    ReaderLog.Fatal("プロセス初期化前の想定外異常");
                }

                // Released after the log: off the Main thread, which owns the mutex, ReleaseMutex
                // throws.
                m_sysMutex.ReleaseMutex();
                m_sysMutex.Close();
            }
            catch (Exception ue)
            {
                // A failure while releasing the mutex or logging is logged instead of being
                // rethrown.
                ReaderLog.Fatal(ue.ToString());
            }
        }
    }
}
