/*
 * Silently runs the bundled VC++ 2013 and 2015 redistributable installers from the "updater"
 * folder under the install path, then reports overall success and whether a reboot is needed.
 * Execution calls ExeMsPakg for each package in turn. ExeMsPakg checks that the file exists, logs
 * its version, launches it through DoProcess and maps the exit code to a result. A missing file
 * counts as success, and so do exit codes 0, 1638 and 3010. Any other code or any exception counts
 * as failure.
 */
namespace UpdateApp
{
    public class MsRedistributablePackageExecution
    {
        #region singleton
        /// <summary>
        /// Lazy builds the single instance through the parameterless constructor on first access to
        /// Instance, and the default Lazy mode makes that creation thread-safe.
        /// </summary>
        private static System.Lazy<MsRedistributablePackageExecution> instance = new System.Lazy<MsRedistributablePackageExecution>();

        public static MsRedistributablePackageExecution Instance
        {
            get
            {
                return instance.Value;
            }
        }
        #endregion

        #region const
        /// <summary>
        /// These names are joined with INSTALL_PATH when the instance is built, so the package
        /// paths are fixed from then on.
        /// </summary>
        private const string MSRPE2013 = "vcredist_x64.exe";
        private const string MSRPE2015 = "VC_redist.x64.exe";

        // vc++ 2013 再頒布可能パッケージのパス
        public string Ms2013PkgFile { get; private set; } = System.IO.Path.Combine(Setup.SetupBase.INSTALL_PATH, "updater", MSRPE2013);

        // vc++ 2015 再頒布可能パッケージのパス
        public string Ms2015PkgFile { get; private set; } = System.IO.Path.Combine(Setup.SetupBase.INSTALL_PATH, "updater", MSRPE2015);
        #endregion

        /// <summary>
        /// 再起動が必要かどうかのbool変数を準備する
        /// </summary>
        public bool Execution(out bool reboot)
        {
            // VC++ 2013 再頒布パッケージの実行する
            var ret01 = ExeMsPakg(this.Ms2013PkgFile, "2013", out bool reboot01);

            // VC++ 2015 再頒布パッケージの実行する
            var ret02 = ExeMsPakg(this.Ms2015PkgFile, "2015", out bool reboot02);
            // Both packages are always attempted, because both calls run before their results are
            // combined. A reboot is reported if either installer returned 3010.
            reboot = reboot01 | reboot02; // 再起動が必要かどうか
            return ret01 && ret02; // 成功判別
        }

        /// <summary>
        /// 各処理
        /// </summary>
        private bool ExeMsPakg(string path, string year, out bool reboot)
        {
            try
            {
                // If the package file is absent, the package is skipped and counted as success
                // (see the else branch).
                if (System.IO.File.Exists(path))
                {
                    // ファイルが存在しているなら
                    var ver = System.Diagnostics.FileVersionInfo.GetVersionInfo(path); // バージョンを取得
                    Setup.Logger.WriteLog($"MS VC++ {year} 再頒布パッケージの実行します.[{path}][バージョン:{ver.FileVersion}]", "ExeMsPakg", null);
                    int code = DoProcess(path);

                    // 3010 is the only exit code that sets reboot to true.
                    if (code == 3010)
                    {
                        // OK(再起動が必要)
                        Setup.Logger.WriteLog($"MS VC++ {year} 再頒布パッケージの実行が完了しました.[実行結果:{code}:再起動が必要です.]", "ExeMsPakg", null);
                        reboot = true;
                        return true; // OK(再起動が必要)
                    }

                    // The out parameter must be assigned on every return path, including the
                    // failure paths below.
                    reboot = false;
                    if (code == 0)
                    {
                        // OK
                        Setup.Logger.WriteLog($"MS VC++ {year} 再頒布パッケージの実行が完了しました.[実行結果:{code}]", "ExeMsPakg", null);
                        return true; // OK
                    }

                    if (code == 1638)
                    {
                        // 新しいバージョンがインストール済みの場合も成功扱い
                        Setup.Logger.WriteLog($"MS VC++ {year} 再頒布パッケージの実行が完了しました.[実行結果:{code}:新しいバージョンがインストール済みです.]", "ExeMsPakg", null);
                        return true; // OK
                    }

                    Setup.Logger.WriteLog($"MS VC++ {year} 再頒布パッケージの実行で失敗しました.[実行したファイル:{path}][バージョン:{ver.FileVersion}][実行結果:{code}]", "ExeMsPakg", null);
                    return false; // NG
                }
                else
                {
                    // ファイルが存在していないなら
                    Setup.Logger.WriteLog($"MS VC++ {year} 再頒布パッケージファイルはありません.[{path}]", "ExeMsPakg", null);
                    reboot = false;
                    return true; // OK
                }
            }
            catch (System.Exception e)
            {
                // A failure while reading the version or starting the process also lands here,
                // giving false with no reboot.
                Setup.Logger.WriteLog($"MS VC++ {year} 再頒布パッケージの実行で失敗しました.[実行したファイル:{path}]", "ExeMsPakg", e);
                reboot = false;
                return false; // NG
            }
        }

        /// <summary>
        /// 再頒布パッケージの実行
        /// </summary>
        /// <param name="path">実行ファイルのパス</param>
        /// <returns>実施結果を戻す</returns>
        private int DoProcess(string path)
        {
            // Installs quietly and suppresses the installer's own restart, so a needed reboot is
            // signalled only by the exit code.
            var arg = $"/install /quiet /norestart";
            var pro = new System.Diagnostics.Process()
            {
                StartInfo = new System.Diagnostics.ProcessStartInfo()
                {
                    FileName = path,
                    Arguments = arg
                }
            };

            pro.Start();
            // Blocks with no timeout until the installer exits, which ExitCode requires before it
            // can be read.
            pro.WaitForExit();

            return pro.ExitCode;
        }

    }
}
