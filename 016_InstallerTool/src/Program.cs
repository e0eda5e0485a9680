/*
 * Entry point. It logs startup, installs a handler that logs unhandled exceptions and shows a
 * message box, and uses a named mutex so that only one instance shows the main form.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Setup;

namespace InstallerTool
{
  static class Program
  {
    /// <summary>
    /// アプリケーションのメイン エントリ ポイントです。
    /// </summary>
    [STAThread]
    static void Main()
    {
      AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExceptionHandler);
      Logger.WriteLog($"インストーラを起動します。", nameof(Main));

      string mtx_name = @"mutexInstallerTool.exe";
      // result is true only when this process created the mutex and so owns it. The owner releases
      // and closes it in the finally block after the form closes. A second instance gets false,
      // logs and only closes its handle.
      Mutex mtx = new(true, mtx_name, out bool result);
      if (result)
      {
        try
        {
          Application.EnableVisualStyles();
          Application.SetCompatibleTextRenderingDefault(false);
          Application.Run(new MainForm());
          return;
        }
        finally
        {
          Logger.WriteLog($"インストーラを終了します。", nameof(Main));
          mtx.ReleaseMutex();
          mtx.Close();
        }
      }

      Logger.WriteLog($"すでに起動中であるため、処理を終了します。", nameof(Main));
      mtx.Close();
    }

    /// <summary>
    /// 未処理のエラー発生時の処理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private static void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs args)
    {
      Logger.WriteLog("不明なエラーが発生しました.", nameof(UnhandledExceptionHandler), (Exception)args.ExceptionObject);
      // The handler does not exit the process or rethrow. It only logs and shows the message.
      MessageBox.Show("致命的なエラー");
      // インストーラーは停止させず使用者に判断に委ねる
    }
  }
}
