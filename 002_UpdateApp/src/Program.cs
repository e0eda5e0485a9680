/*
 * Logs the start, runs the redistributable package once through the shared
 * MsRedistributablePackageExecution instance, and turns its success and reboot flag into the exit
 * code.
 */
namespace UpdateApp
{
    static class Program
    {
        /// <summary>
        /// 再頒布パッケージを実行し、結果を終了コードで返す (0: 成功, 3010: 成功・再起動が必要, 1: 失敗).
        /// </summary>
        static int Main()
        {
            Setup.Logger.WriteLog("アップデートアプリを開始します.", "Main");
            if (!MsRedistributablePackageExecution.Instance.Execution(out bool reboot))
            {
                return 1;
            }
            return reboot ? 3010 : 0;
        }
    }
}
