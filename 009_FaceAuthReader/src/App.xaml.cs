/*
 * Entry point of a WPF application that starts logging, may switch the working directory, and then
 * ends every other process with the same name that has a main window before it opens MainWindow.
 * The shared retry constants and the Win32 calls serve only the instance check, which restores a
 * minimized window before killing the process and retries the kill. If any such process survives,
 * or checking one fails, startup stops with exit code 1. Unhandled exceptions are logged and also
 * end the process with code 1.
 */
namespace FaceAuthReader
{
    using Configure = EvdeLio.Configure;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows;
    
    public partial class App : Application
    {
        private const string DEF_APP_NAME = "FaceAuthReader";
        private const int SW_RESTORE = 9;
        /// <summary>
        /// Five attempts with a 200 ms sleep after each, including the last, so a process that
        /// never exits delays startup by at least one second plus the configured wait time for
        /// every attempt.
        /// </summary>
        private const int KILL_RETRY_COUNT = 5;
        private const int KILL_RETRY_INTERVAL_MS = 200;
        
        [DllImport("user32.dll", SetLastError=true)]
        private static extern bool IsIconic(IntPtr hWnd);
        
        [DllImport("user32.dll", SetLastError=true)]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// アプリケーションエントリポイント
        /// </summary>
        [STAThread()]
        public static void Main()
        {
            // Registered first, so that exceptions thrown by every later startup step reach the
            // logging handler.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            // ロギング開始
            EvdeLio.ReaderLog.startLog();

            // カレントディレクトリのセット
            string currentDirectoryPath = Configure.DEF_CURRENT_DIRECTORY_PATH;
            EvdeLio.ReaderLog.Info("Setting Value CurrentDirectoryPath = {0}", currentDirectoryPath);
            // The directory changes only when the configured path is non-null, exists and differs
            // as an exact string from the current one. A path that differs only in case or a
            // trailing separator still counts as different.
            if (currentDirectoryPath != null && Directory.Exists(currentDirectoryPath) && !currentDirectoryPath.Equals(Environment.CurrentDirectory))
            {
                EvdeLio.ReaderLog.Info("Change CurrentDirectory [{0}]->[{1}]", Environment.CurrentDirectory, currentDirectoryPath);
                Environment.CurrentDirectory = currentDirectoryPath;
            }

            // 既存インスタンスの確認
            if (!HandleExistingInstances())
            {
                EvdeLio.ReaderLog.Warn("Existing process is still alive. Cancel starting new instance.");
                // Exit happens before the App object is created, so no window is shown.
                Environment.Exit(1);
            }
            
            // アプリケーション起動
            App app = new App();
            // The startup window must be set before InitializeComponent and Run, because Run opens
            // whatever StartupUri names.
            app.StartupUri = new Uri("MainWindow.xaml", UriKind.Relative);
            app.InitializeComponent();
            app.Run();
        }
        
        static bool HandleExistingInstances()
        {
            Process currentProcess = Process.GetCurrentProcess();
            // The name lookup also returns this process, so it is skipped by comparing Ids.
            foreach (Process target in Process.GetProcessesByName(DEF_APP_NAME))
            {
                if (target.Id != currentProcess.Id)
                {
                    try
                    {
                        IntPtr preWindowHandle = target.MainWindowHandle;
                        // A process without a main window handle stays running and does not block
                        // startup.
                        if (preWindowHandle == IntPtr.Zero)
                        {
                            EvdeLio.ReaderLog.Debug("Existing {0} process found but MainWindowHandle is IntPtr.Zero. Do not kill and continue.", DEF_APP_NAME);
                            continue;
                        }
                        
                        EvdeLio.ReaderLog.Debug("Existing {0} process found with MainWindowHandle != IntPtr.Zero. Try to kill.", DEF_APP_NAME);

                        // 最小化されている場合は復元してから Kill
                        try
                        {
                            // A failed restore is only logged and does not stop the kill.
                            if (IsIconic(preWindowHandle))
                            {
                                ShowWindow(preWindowHandle, SW_RESTORE);
                            }
                        }
                        catch (Exception ex)
                        {
                            EvdeLio.ReaderLog.Warn("ShowWindow before kill failed: {0}", ex);
                        }

                        // Retry Kill for a few times to ensure existing process is gone
                        if (!TryKillWithRetry(target))
                        {
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception while handling a process counts as failure and cancels
                        // startup.
                        EvdeLio.ReaderLog.Warn("HandleExistingInstances error for process: {0}", ex);
                        return false;
                    }
                }
            }
            return true;
        }

        static bool TryKillWithRetry(Process target)
        {
            for (int attempt = 0; attempt < KILL_RETRY_COUNT; attempt++)
            {
                try
                {
                    if (SafeHasExited(target))
                    {
                        EvdeLio.ReaderLog.Info("Target process has already exited before kill. (Try={0})", attempt + 1);
                        return true;
                    }

                    EvdeLio.ReaderLog.Info("Old {0} kill start. (Try={1})", DEF_APP_NAME, attempt + 1);
                    // If the process exits between the check and this call, Kill can throw. That
                    // attempt is logged as failed, and the next attempt's check then returns true.
                    target.Kill();
                    try
                    {
                        // WaitForExit failing is only logged, and the exit check below still
                        // decides the outcome.
                        target.WaitForExit(Configure.DEF_PROCESS_EXIT_WAIT_TIME);
                    }
                    catch (Exception ex)
                    {
                        EvdeLio.ReaderLog.Info("WaitForExit failed (Try={0}): {1}", attempt + 1, ex);
                    }

                    if (SafeHasExited(target))
                    {
                        EvdeLio.ReaderLog.Info("Existing {0} killed successfully.", DEF_APP_NAME);
                        return true;
                    }

                    EvdeLio.ReaderLog.Warn("Kill issued but process still alive. (Try={0})", attempt + 1);
                }
                catch (Exception ex)
                {
                    EvdeLio.ReaderLog.Warn("Failed to kill existing {0} (Try={1}): {2}", DEF_APP_NAME, attempt + 1, ex);
                }

                try { System.Threading.Thread.Sleep(KILL_RETRY_INTERVAL_MS); } catch { }
            }

            try
            {
                // This final check covers a process that exited during the last sleep. It still
                // counts as success.
                if (!SafeHasExited(target))
                {
                    EvdeLio.ReaderLog.Warn("Existing {0} process is still alive after {1} kill attempts.", DEF_APP_NAME, KILL_RETRY_COUNT);
                    return false;
                }
                else
                {
                    EvdeLio.ReaderLog.Info("Target process exited after retries.");
                    return true;
                }
            }
            catch (Exception ex)
            {
                EvdeLio.ReaderLog.Warn("Failed to check process state after kill retries: {0}", ex);
                return false;
            }
        }

        static bool SafeHasExited(Process target)
        {
            try
            {
                return target.HasExited;
            }
            catch
            {
                // If we cannot query HasExited reliably, assume process has exited to avoid blocking startup
                return true;
            }
        }

        /// <summary>キャッチされないExceptionを処理するハンドラ</summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject can be something other than an Exception. In that case only the
            // fatal line is written and the process exits at once.
            Exception excep = e.ExceptionObject as Exception;
            if (excep == null)
            {
                EvdeLio.ReaderLog.Fatal("プログラム終了(System.Exceptionとして扱えない例外発生)");
                System.Environment.Exit(1);
            }

            // The full ToString output, with the stack trace, is written before the short summary
            // line.
            EvdeLio.ReaderLog.Error(e.ExceptionObject.ToString());

            EvdeLio.ReaderLog.Error("例外が{0}で発生。プログラム終了。エラーメッセージ：{1}", excep.TargetSite.Name, excep.Message);

            // Uses the same exit code 1 as a refused start, so callers cannot tell the two cases
            // apart by exit code.
            System.Environment.Exit(1);
        }
    }
}
