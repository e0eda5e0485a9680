/*
 * Appends one timestamped line per call, with the thread id, an optional method tag and any
 * exception text on the lines after it, to a log file named by process and day under the
 * install_log folder. A lock keeps writes from this process's threads apart, and any failure while
 * building or writing the entry is swallowed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Setup
{
    /// <summary>
    /// インストール・アップデートのログ出力.
    /// C:\FaceAuthReader3\install_log\(プロセス名)_yyyyMMdd.log に追記する (FaceLogTool が application_log と共に収集する).
    /// </summary>
    public static class Logger
    {
        public const string LOG_PATH = @"C:\FaceAuthReader3\install_log";

        private static readonly object lockObj = new object();

        public static void WriteLog(string msg, string method = null, Exception ex = null)
        {
            try
            {
                var sb = new StringBuilder();
                sb.Append($"{DateTime.Now:yyyy/MM/dd HH:mm:ss.fff} [{Environment.CurrentManagedThreadId}]");
                if (!string.IsNullOrEmpty(method)) sb.Append($" [{method}]");
                sb.Append(' ').Append(msg);
                if (ex != null) sb.AppendLine().Append(ex);

                lock (lockObj)
                {
                    // インストーラはインストールフォルダを削除して作り直すため、毎回作成する
                    Directory.CreateDirectory(LOG_PATH);
                    // The date is read again here, so entries made after midnight go to the next
                    // day's file.
                    File.AppendAllText(Path.Combine(LOG_PATH, $"{Process.GetCurrentProcess().ProcessName}_{DateTime.Now:yyyyMMdd}.log"),
                        sb.AppendLine().ToString(), Encoding.UTF8);
                }
            }
            catch
            {
                // ログ出力の失敗で処理を止めない
            }
        }
    }
}
