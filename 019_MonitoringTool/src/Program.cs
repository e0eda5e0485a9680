/*
 * Entry point: it starts logging, shows the message panel, and uses a named mutex so that only one
 * instance runs. The first instance starts Monitoring.Run on a background task and runs the
 * message loop until that task calls Application.Exit; a second instance logs a message and
 * returns at once.
 */
using EvdeLio;
using Setup;
using System;
using System.Threading;
using System.Windows.Forms;

namespace MonitoringTool
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            //ログファイル読み込み開始
            ReaderLog.startLog();

            // The panel is shown before the single-instance check, so a second instance briefly
            // shows it too, and using disposes it on exit.
            using (var wnd = MessagePanel.CreateInstance(""))
            {
                wnd.Show();
                string mutexName = "monitoring.exe";
                // Requests initial ownership; result is true only if this call created the mutex,
                // which decides whether this process is the first instance.
                Mutex mutex = new Mutex(true, mutexName, out var result);

                if (result)
                {
                    try
                    {
                        // The handler does nothing, so exit relies on the finally block below.
                        Application.ApplicationExit += new EventHandler(ExitHandler);

                        //監視および処置開始
                        var watch = new Monitoring();
                        // Returns at once, because the work runs on a task, so the message loop
                        // below must keep the process alive.
                        watch.Run();
                        // Blocks until Monitoring.Run calls Application.Exit.
                        Application.Run();
                    }
                    catch
                    {
                        // 終了処理
                        return;
                    }
                    finally
                    {
                        //Mutexの解放
                        mutex.ReleaseMutex();
                        // Runs on success and after the swallowing catch alike; the mutex must be
                        // released by the thread that owns it, which is this one.
                        mutex.Close();
                    }
                }
                else        //多重起動
                {
                    // This branch never owned the mutex, so it only closes the handle.
                    Logger.WriteLog("すでに起動中であるため、処理を終了します。", nameof(Main));
                    mutex.Close();
                }
            }
        }

        public static void ExitHandler(object sender, EventArgs e)
        {
        }
    }
}
