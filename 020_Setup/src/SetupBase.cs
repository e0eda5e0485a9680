/*
 * Installs and updates a set of components, one step per SetupBase subclass. Each subclass sets
 * its folder pairs, registry file and zip name in CreateInstaller or CreateUpdater, and SetupList
 * runs the collected steps in list order. Run copies or moves each step's folders into place and
 * then imports that step's .reg file. Backup moves the current folders aside after exporting the
 * registry, and Rollback moves them back and re-imports the export. The export path is dated when
 * the list is built, so Rollback finds it only on the SetupList instance that ran Backup. Deleting
 * a target folder goes through a retry helper that clears file attributes and ends listed
 * processes between attempts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Setup
{
    /// <summary>
    /// CopyTargetDirectory and BackupTargetDirectory stay null until a hook assigns them, so Run,
    /// Backup and Rollback need an instance returned by CreateInstaller&lt;T&gt; or
    /// CreateUpdater&lt;T&gt;.
    /// </summary>
    public abstract class SetupBase
    {
        /// <summary>
        /// Fixed folder layout under the install root. The backup, share and temp paths all nest
        /// inside it, and Unzip and FindZipFile look for archives in UPDATE_TEMP_PATH.
        /// </summary>
        public const string INSTALL_PATH = @"C:\FaceAuthReader3";
        public const string BIN_PATH = @"C:\FaceAuthReader3\bin";
        public const string BACKUP_BASE_PATH = @"C:\FaceAuthReader3\backup";
        public const string SHARE_PATH = @"C:\FaceAuthReader3\share";
        public const string DOWNLOAD_PATH = @"C:\FaceAuthReader3\share\download";
        public const string CURRENT_VERSION_PATH = @"C:\FaceAuthReader3\share\current_version";
        public const string UPDATE_TEMP_PATH = @"C:\FaceAuthReader3\temp";
        public const string COMPLETE_FILE_NAME = "complete";
        public const string CURRENT_VERSION_FILE_NAME = "current_version.info";
        public const string LATEST_VERSION_FILE_NAME = "latest_version.info";
        public const string UPDAPP_FAILED_FLAG_FILE_NAME = "updapp_failed.flag";
        public const string FANWATCHINGTOOL_STOP_FAILED_FLAG_FILE_NAME = "fanwatchingtool_stop_failed.flag";
        public const string SETUP_ZIPFILE_NAME = "setup_driverpackage.zip";

        /// <summary>
        /// Backup uses these values. With 4 attempts and 5000 ms between them, a move that keeps
        /// failing is retried after 5 s, 10 s and 15 s of total waiting, and the fourth failure is
        /// rethrown.
        /// </summary>
        public const int BACKUP_RETRY_DELAY_MS = 5000;
        public const int BACKUP_MAX_ATTEMPT_COUNT = 4;

        // ★ バックアップの一時保存先（例: ...\backup\20260217）を保持
        public string CurrentBackupRoot { get; private set; } = $@"{BACKUP_BASE_PATH}\{DateTime.Now:yyyyMMdd}";

        //共通
        public abstract string ZipFileName { get; set; }
        /// <summary>
        /// Appears in SetupList's start, finish and error log lines for each step.
        /// </summary>
        public abstract string Name { get; set; }       //can't delete because to use SetupList's Run<T>

        /// <summary>
        /// These hooks fill in the folders, registry file and IsUpdater flag. The static factories
        /// below call them on a fresh instance and return whatever they return; the shown
        /// subclasses return the same instance.
        /// </summary>
        protected abstract SetupBase CreateInstaller();
        protected abstract SetupBase CreateUpdater();

        //Each Setup
        public string RootDirectoryName { get; set; }
        /// <summary>
        /// Run walks these pairs in list order. Any existing target is deleted first, and then the
        /// source is moved (IsUpdater) or copied.
        /// </summary>
        public List<(string source, string target)> CopyTargetDirectory { get; set; }
        /// <summary>
        /// Backup moves each source into its target, and Rollback later moves the target back over
        /// the source.
        /// </summary>
        public List<(string source, string target)> BackupTargetDirectory { get; set; }

        public string[] SplitZipFileNames { get; set; }
        public string RegistryFileName { get; set; }
        /// <summary>
        /// Picks move (true) or copy (false) in Run.
        /// </summary>
        public bool IsUpdater { get; set; }
        public string CurrentVersionFileName { get; set; }
        /// <summary>
        /// This folder under UPDATE_TEMP_PATH is deleted by Unzip before the step's archive is
        /// extracted.
        /// </summary>
        public string UnzipFolderName { get; set; }

        /// <summary>
        /// Activator needs a public parameterless constructor. The shared registry file name is set
        /// before the subclass hook runs, so a hook that assigns its own RegistryFileName replaces
        /// it, as the tenkey and touch panel steps do.
        /// </summary>
        public static SetupBase CreateInstaller<T>() where T : SetupBase
        {
            var setup = Activator.CreateInstance<T>();

            //共通のレジストリファイル名
            setup.RegistryFileName = @"model\model_setting.reg";

            return setup.CreateInstaller();
        }

        /// <summary>
        /// Works like CreateInstaller&lt;T&gt; but goes through the updater hook. In the shown
        /// subclasses that hook points RootDirectoryName into the temp folder and sets IsUpdater.
        /// </summary>
        public static SetupBase CreateUpdater<T>() where T : SetupBase
        {
            var setup = Activator.CreateInstance<T>();

            //共通のレジストリファイル名
            setup.RegistryFileName = @"model\model_setting.reg";

            return setup.CreateUpdater();
        }

        /// <summary>
        /// A relative name such as .\tenkey is checked against the current directory.
        /// </summary>
        public virtual bool FindRootPath()
        {
            return Directory.Exists(RootDirectoryName);
        }

        /// <summary>
        /// Returns true when every source folder exists. An empty list also yields true, because
        /// All finds nothing to reject.
        /// </summary>
        public virtual bool FindTargetDirectory()
        {
            return CopyTargetDirectory.All(d => Directory.Exists(d.source));
        }

        /// <summary>
        /// Checks only the temp folder, which is also where Unzip reads the archive from.
        /// </summary>
        public virtual bool FindZipFile()
        {
            return File.Exists(Path.Combine(UPDATE_TEMP_PATH, ZipFileName));
        }
        /// <summary>
        /// Copies or moves every CopyTargetDirectory pair, then registers the step's .reg file. An
        /// exception from any pair or from SaveRegistry propagates to the caller, so later pairs
        /// and the registry step are skipped.
        /// </summary>
        public virtual void Run()
        {
            Logger.WriteLog(
                $"Run(Start): setup=[{GetType().FullName}] name=[{Name}] " +
                $"IsUpdater=[{IsUpdater}] RootDirectoryName=[{RootDirectoryName}] " +
                $"CurrentDirectory=[{Environment.CurrentDirectory}] " +
                $"BaseDirectory=[{AppDomain.CurrentDomain.BaseDirectory}]"
            );
            // The dump has its own try so that a logging failure cannot stop the setup itself.
            try
            {
                if (CopyTargetDirectory == null)
                {
                    Logger.WriteLog("Run: CopyTargetDirectory is null");
                }
                else
                {
                    for (int i = 0; i < CopyTargetDirectory.Count; i++)
                    {
                        var x = CopyTargetDirectory[i];
                        string src = x.source;
                        string dst = x.target;
                        Logger.WriteLog($"Run: CopyTargetDirectory[{i}] From=[{src}] To=[{dst}]");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Run: CopyTargetDirectory dump failed.", "Run", ex);
            }

            //runでコピーなど実行する
            CopyTargetDirectory.ForEach(d =>
            {
                // Full paths are logged next to the raw ones because a relative source resolves
                // against the current directory, which the start log also records.
                string srcFull = TryGetFullPath(d.source);
                string dstFull = TryGetFullPath(d.target);

                Logger.WriteLog(
                    $"Run Move/Copy: setup=[{GetType().Name}] name=[{Name}] " +
                    $"From=[{d.source}] (Full=[{srcFull}]) To=[{d.target}] (Full=[{dstFull}]) IsUpdater=[{IsUpdater}]"
                );

                // 追加：アプリ内ならどこからでも呼ばれるので、絶対パスも確認する
                Logger.WriteLog(
                    $"Run Move/Copy(存在確認・前): FromExists=[{Directory.Exists(d.source)}] FromExistsFull=[{Directory.Exists(srcFull)}] " +
                    $"ToExists=[{Directory.Exists(d.target)}] ToExistsFull=[{Directory.Exists(dstFull)}]"
                );

                // The source counts as present if either the raw or the resolved path exists. The
                // move or copy below still uses the raw path.
                if (!Directory.Exists(d.source) && !Directory.Exists(srcFull))
                {
                    Logger.WriteLog($"Run: Source directory not found. Cancel copy/move. From=[{d.source}] (Full=[{srcFull}]) To=[{d.target}]");
                    throw new DirectoryNotFoundException($"Source directory not found. From=[{d.source}] (Full=[{srcFull}]) To=[{d.target}]");
                }

                // Clearing the target first means the result holds only the source's contents, not
                // a merge with the old folder. The retry helper handles deletes that fail because
                // files are in use.
                if (Directory.Exists(d.target))
                {
                    Logger.WriteLog($"Delete:[{d.target}]");
                    TryForceDeleteDirectory(d.target);
                    Logger.WriteLog("Delete: 完了.");
                }

                // A move empties the source, so the updater uses up its temp extraction. The
                // installer copies instead and leaves its source in place.
                if (IsUpdater)
                {
                    Logger.WriteLog($"Move:[{d.source} => {d.target}]");
                    Microsoft.VisualBasic.FileIO.FileSystem.MoveDirectory(d.source, d.target, overwrite: true);
                    Logger.WriteLog("Move: 完了.");
                }
                else
                {
                    Logger.WriteLog($"Copy:[{d.source} => {d.target}]");
                    Microsoft.VisualBasic.FileIO.FileSystem.CopyDirectory(d.source, d.target, overwrite: true);
                    Logger.WriteLog("Copy: 完了.");
                }

                // 追加：アプリ内ならどこからでも呼ばれるので、絶対パスも確認する
                Logger.WriteLog(
                    $"Run Move/Copy(存在確認・後): FromExists=[{Directory.Exists(d.source)}] FromExistsFull=[{Directory.Exists(srcFull)}] " +
                    $"ToExists=[{Directory.Exists(d.target)}] ToExistsFull=[{Directory.Exists(dstFull)}]"
                );

                // This check only writes log lines. Its own catch swallows errors, so it cannot
                // interrupt the loop.
                LogUnexpectedBinChildrenIfAny(dstFull, "after-copy");
            });

            // This runs even when CopyTargetDirectory is empty, so steps with no folders still
            // register their .reg file. It throws when no candidate file exists.
            SaveRegistry();
            LogUnexpectedBinChildrenIfAny(SetupBase.BIN_PATH, "after-setup-run");

            Logger.WriteLog(
                $"Run(End): setup=[{GetType().FullName}] name=[{Name}]"
            );
        }
        /// <summary>
        /// Never throws. It returns a placeholder or an error description instead, so it can be
        /// used safely inside log strings.
        /// </summary>
        private static string TryGetFullPath(string path)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(path)) return "(empty)";
                // FullPath は Directory.Exists と違って失敗する可能性があるので、ここで必ず try してログを残す
                return Path.GetFullPath(path);
            }
            catch (Exception ex)
            {
                return $"(FullPathError: {ex.GetType().Name}: {ex.Message}) path=[{path}]";
            }
        }

        /// <summary>
        /// Diagnostic only. It reports listed folder names found directly under baseDir and logs,
        /// rather than throws, on any error.
        /// </summary>
        private static void LogUnexpectedBinChildrenIfAny(string baseDir, string reason)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(baseDir)) return;
                if (!Directory.Exists(baseDir))
                {
                    Logger.WriteLog($"UnexpectedCheck({reason}): baseDir not exists. dir=[{baseDir}]", "Run");
                    return;
                }

                // 「binの直下にあるはずがないもの」を列挙
                string[] unexpectedDirs = new[]
                {
                    "faceauthlib",
                    "model",
                    "updater",
                };

                foreach (var name in unexpectedDirs)
                {
                    var p = Path.Combine(baseDir, name);
                    if (Directory.Exists(p))
                    {
                        Logger.WriteLog($"UnexpectedCheck({reason}): FOUND dir=[{p}]", "Run");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog($"UnexpectedCheck({reason}) failed. baseDir=[{baseDir}]", "Run", ex);
            }
        }

        /// <summary>
        /// Imports the resolved registry file directly. Unlike SaveRegistry, it does not first
        /// check that the file exists.
        /// </summary>
        public void RegistVersion()
        {
            RegistryEdit.RegistByRegFile(GetRegistryFileName());
        }

        protected void SaveRegistry()
        {
            var registryFileName = GetRegistryFileName();

            // GetRegistryFileName may return a path that does not exist (its last fallback), and
            // this check turns that into a FileNotFoundException.
            if (string.IsNullOrWhiteSpace(registryFileName) || !File.Exists(registryFileName))
            {
                throw new FileNotFoundException($@"レジストリファイルが見つかりませんでした。[{registryFileName}]");
            }

            Logger.WriteLog($@"レジストリに設定ファイルを登録します。[{registryFileName}]");

            RegistryEdit.RegistByRegFile(registryFileName);

            Logger.WriteLog($@"レジストリに設定ファイルを登録が完了しました。[{registryFileName}]");
        }

        /// <summary>
        /// Tries three locations in order and returns the first that exists; otherwise it returns
        /// the bin candidate without checking it. Example: RootDirectoryName .\touchpanel and
        /// RegistryFileName touchpanel_driverversion.reg give
        /// .\touchpanel\touchpanel_driverversion.reg first, then the same name under INSTALL_PATH,
        /// then under BIN_PATH. Null parts are replaced by empty strings so Path.Combine does not
        /// throw.
        /// </summary>
        private string GetRegistryFileName()
        {
            var registryFileName = Path.Combine(RootDirectoryName ?? string.Empty, RegistryFileName ?? string.Empty);

            if (File.Exists(registryFileName))
            {
                Logger.WriteLog(
                    $@"レジストリファイルを見つけました。[{registryFileName}] (RootDirectoryName 配下)");
                return registryFileName;
            }
            else
            {
                Logger.WriteLog(
                    $@"レジストリファイルが見つかりませんでした。[{registryFileName}] (RootDirectoryName 配下)");

                string registryFileName2 = Path.Combine(INSTALL_PATH, RegistryFileName ?? string.Empty);
                if (File.Exists(registryFileName2))
                {
                    Logger.WriteLog($@"レジストリファイルを見つけました。[{registryFileName2}] (INSTALL_PATH 配下)");
                    return registryFileName2;
                }
                else
                {
                    Logger.WriteLog(
                        $@"レジストリファイルが見つかりませんでした。[{registryFileName2}] (INSTALL_PATH 配下)");

                    string registryFileName3 = Path.Combine(BIN_PATH, RegistryFileName ?? string.Empty);

                    Logger.WriteLog($@"レジストリファイルの候補を確認します...[{registryFileName3}] (bin 配下)");

                    return registryFileName3;
                }
            }
        }

        /// <summary>
        /// Moves each existing source folder into its backup target, creating the target first. A
        /// missing source is skipped without logging. If the last retry fails, the rethrow stops
        /// the remaining pairs.
        /// </summary>
        public void Backup()
        {
            foreach (var (source, target) in BackupTargetDirectory)
            {
                if (Directory.Exists(source))
                {
                    Logger.WriteLog($@"現行バージョンのバックアップをします.");

                    if (!Directory.Exists(target))
                    {
                        Logger.WriteLog($"Create:[{target}]");
                        Directory.CreateDirectory(target);
                        Logger.WriteLog("Create: 完了.");
                    }

                    Logger.WriteLog($"Move:[{source} => {target}]");

                    for (int i = 1; i <= BACKUP_MAX_ATTEMPT_COUNT; i++)
                    {
                        try
                        {
                            // With overwrite: true the move can merge into a target that already
                            // holds files, replacing those with the same names.
                            Microsoft.VisualBasic.FileIO.FileSystem.MoveDirectory(source, target, overwrite: true);
                            Logger.WriteLog("Move: 完了.");
                            break;
                        }
                        catch (Exception ex)
                        {
                            // Only the final attempt rethrows. Earlier failures are logged and
                            // followed by the fixed delay.
                            if (i == BACKUP_MAX_ATTEMPT_COUNT)
                            {
                                Logger.WriteLog(
                                    $"Backup: 例外が解消されないため再スローします。From=[{source}] To=[{target}] Attempt=[{i}/{BACKUP_MAX_ATTEMPT_COUNT}]",
                                    "Backup",
                                    ex);
                                throw;
                            }

                            Logger.WriteLog(
                                $"Backup: 例外が発生しました。{BACKUP_RETRY_DELAY_MS / 1000}秒待機後に再試行します。Attempt=[{i}/{BACKUP_MAX_ATTEMPT_COUNT}] From=[{source}] To=[{target}]",
                                "Backup",
                                ex);
                            System.Threading.Thread.Sleep(BACKUP_RETRY_DELAY_MS);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Restores each pair whose backup folder exists. The current source is deleted first, and
        /// a failed delete is only logged; then the backup is moved back over it. A failure of that
        /// move propagates and stops the remaining pairs.
        /// </summary>
        public virtual void Rollback()
        {
            foreach (var (source, target) in BackupTargetDirectory)
            {
                if (Directory.Exists(target))
                {
                    if (Directory.Exists(source))
                    {
                        try
                        {
                            Logger.WriteLog($"Delete:[{source}]");
                            Directory.Delete(source, true);
                        }
                        catch (Exception e)
                        {
                            Logger.WriteLog($@"ロールバック", "Rollback", e);
                        }
                    }
                    else
                    {
                        Logger.WriteLog($"Rollback: Updated directory not found. Skip delete. From=[{source}]");
                    }

                    Logger.WriteLog($"Move:[{target} => {source}]");
                    // With overwrite: true the move still completes when the earlier delete
                    // failed, replacing files that remain in the source.
                    Microsoft.VisualBasic.FileIO.FileSystem.MoveDirectory(target, source, overwrite: true);
                    Logger.WriteLog($"Move: 完了.");
                }
                else
                {
                    Logger.WriteLog($"Rollback: Backup not found. Skip. From=[{source}] To=[{target}]");
                }
            }
        }
        /// <summary>
        /// Sets Normal on the folder, every file and every subfolder so that read-only entries do
        /// not block Directory.Delete. Errors are only logged, so the caller's delete still goes
        /// ahead.
        /// </summary>
        private static void NormalizeAttributes(string path)
        {
            try
            {
                if (!Directory.Exists(path)) return;

                // ディレクトリ自体
                var di = new DirectoryInfo(path);

                // ReadOnly / Hidden / System を解除（Normal にすると全部消えて削除しやすい）
                di.Attributes = FileAttributes.Normal;

                // 配下の全ファイルの属性も解除
                foreach (var file in di.EnumerateFiles("*", SearchOption.AllDirectories))
                    file.Attributes = FileAttributes.Normal;

                // サブディレクトリの属性解除
                foreach (var subDir in di.EnumerateDirectories("*", SearchOption.AllDirectories))
                    subDir.Attributes = FileAttributes.Normal;
            }
            catch (Exception ex)
            {
                Logger.WriteLog($"属性の正規化に失敗しました. path=[{path}]", "NormalizeAttributes", ex);
            }
        }

        /// <summary>
        /// Logs each running process with one of the listed names, plus its executable path when it
        /// can be read. This lets delete failures be matched to the processes that were running at
        /// the time.
        /// </summary>
        private static void LogProcessSnapshot(string reason)
        {
            try
            {
                // 「バイナリを握る可能性」があるプロセス名（集中設定プロジェクト前提）
                string[] procs = new[]
                {
            "FaceAuthReader",
            "ConnectionProcess",
            "monitoring",
            "ConnectionThread",
            "AppWindowMove",
        };

                // Names are compared case-insensitively, so a duplicate entry differing only in
                // case is queried once.
                foreach (var p in procs.Distinct(StringComparer.OrdinalIgnoreCase))
                {
                    var list = Process.GetProcessesByName(p);
                    if (list.Length == 0)
                    {
                        Logger.WriteLog($"ProcSnapshot({reason}): name=[{p}] count=0");
                        continue;
                    }

                    foreach (var proc in list)
                    {
                        string path = "(unknown)";
                        try { path = proc.MainModule?.FileName ?? "(unknown)"; } catch { /* 権限で取れない場合あり */ }

                        Logger.WriteLog(
                            $"ProcSnapshot({reason}): name=[{p}] pid=[{proc.Id}] path=[{path}]");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog($"ProcSnapshot 失敗: reason=[{reason}]", "LogProcessSnapshot", ex);
            }
        }

        /// <summary>
        /// Ends every process with the given name and waits up to waitMs (default 3000 ms) for each
        /// one to exit. Failures, whether per process or in the lookup, are logged and never
        /// thrown.
        /// </summary>
        private static void TryKillProcessByName(string processName, int waitMs = 3000)
        {
            try
            {
                foreach (var proc in Process.GetProcessesByName(processName))
                {
                    try
                    {
                        Logger.WriteLog($"Kill: name=[{processName}] pid=[{proc.Id}] ");
                        proc.Kill();
                        proc.WaitForExit(waitMs);
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteLog($"Kill 失敗: name=[{processName}] pid=[{proc.Id}]", "TryKillProcessByName", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog($"Process.GetProcessesByName 失敗: name=[{processName}]", "TryKillProcessByName", ex);
            }
        }

        // フォルダ削除に失敗する事があるため、属性解除・プロセス終了・リトライを行う
        private static void TryForceDeleteDirectory(string path, int retryCount = 10, int retryDelayMs = 300)
        {
            Exception last = null;

            // i runs from 0 to retryCount inclusive, so the default of 10 gives 11 attempts and at
            // most 11 pauses of 300 ms, plus kill waits. Only access and IO exceptions are
            // retried; any other exception propagates at once.
            for (int i = 0; i <= retryCount; i++)
            {
                try
                {
                    // If the folder is gone, for example because a killed process released it or
                    // another caller removed it, this counts as success.
                    if (!Directory.Exists(path)) return;

                    NormalizeAttributes(path);
                    Directory.Delete(path, recursive: true);
                    Logger.WriteLog($"Delete 成功: path=[{path}] try=[{i + 1}/{retryCount + 1}]");
                    return;
                }
                catch (UnauthorizedAccessException ex)
                {
                    last = ex;
                    Logger.WriteLog($"Delete リトライ(Unauthorized): path=[{path}] try=[{i + 1}/{retryCount + 1}]", "TryForceDeleteDirectory", ex);
                }
                catch (IOException ex)
                {
                    last = ex;
                    Logger.WriteLog($"Delete リトライ(IOException): path=[{path}] try=[{i + 1}/{retryCount + 1}]", "TryForceDeleteDirectory", ex);
                }

                // 失敗時だけ「掃除」と「待ち」を入れる
                LogProcessSnapshot($"before-kill try={i + 1}");
                // Only three of the five snapshot names are ended here. The snapshots before and
                // after record which processes were still running.
                TryKillProcessByName("FaceAuthReader");
                TryKillProcessByName("ConnectionProcess");
                TryKillProcessByName("monitoring");
                LogProcessSnapshot($"after-kill try={i + 1}");

                System.Threading.Thread.Sleep(retryDelayMs);
            }

            LogProcessSnapshot("final");
            // Reached only when every attempt failed. The last caught exception becomes the inner
            // exception.
            throw new IOException($"Directory delete failed. path=[{path}]", last);
        }
    }

    // フォルダ内のSetup一覧
    public class SetupList : List<SetupBase>
    {
        /// <summary>
        /// Runs each step in list order with no callbacks. The first step that throws stops the
        /// rest, because Run rethrows.
        /// </summary>
        public void RunAll()
        {
            this.ForEach(s => { Run(s); });
        }

        public void RunAll(Action pre = null, Action success = null, Action error = null)
        {
            this.ForEach(s => { Run(s, pre, success, error); });
        }

        /// <summary>
        /// Runs only the first step that is T or derives from it. When none matches, it logs the
        /// list contents and returns without error.
        /// </summary>
        public void Run<T>(Action pre = null, Action success = null, Action error = null) where T : SetupBase
        {
            var s = this.FirstOrDefault(s => s is T);
            if (s != null)
            {
                Run(s, pre, success, error);
                return;
            }

            Logger.WriteLog(
                $"Run<{typeof(T).Name}>: 対象が見つからないためスキップします. items=[{string.Join(",", this.Select(d => d.GetType().Name))}]"
            );
        }

        /// <summary>
        /// Returns true only when a matching step ran to completion. A missing step or any
        /// exception gives false, including one rethrown after the error callback.
        /// </summary>
        public bool RunIgnoreError<T>(Action pre = null, Action success = null, Action error = null)
            where T : SetupBase
        {
            try
            {
                var s = this.FirstOrDefault(s => s is T);
                if (s == null)
                {
                    Logger.WriteLog(
                        $"RunIgnoreError<{typeof(T).Name}>: 対象が見つからないためスキップします. items=[{string.Join(",", this.Select(d => d.GetType().Name))}]"
                    );
                    return false;
                }

                Logger.WriteLog(
                    $"RunIgnoreError<{typeof(T).Name}>: 対象が見つかりました. items=[{string.Join(",", this.Select(d => d.GetType().Name))}]"
                );

                Run(s, pre, success, error);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Null callbacks are replaced by no-ops so they can be called unconditionally. An
        /// exception from pre, the step or success is logged, then error is invoked and the
        /// exception is rethrown.
        /// </summary>
        private void Run(SetupBase setup, Action pre = null, Action success = null, Action error = null)
        {
            pre ??= () => { };
            success ??= () => { };
            error ??= () => { };

            try
            {
                pre();

                Logger.WriteLog($@"{setup.Name}のインストールを開始します.");
                setup.Run();

                success();
                Logger.WriteLog($@"{setup.Name}のインストールが完了しました.");
            }
            catch (Exception e)
            {
                Logger.WriteLog($@"{setup.Name}のインストール中にエラーが発生しました.", "Run", e);
                error();
                throw;
            }
        }

        /// <summary>
        /// Unlike Run&lt;T&gt;, this matches the exact runtime type only, so an instance of a
        /// subclass of T is not returned.
        /// </summary>
        public bool TryGet<T>(out T t) where T : SetupBase
        {
            foreach (var s in this)
            {
                if (s.GetType() == typeof(T))
                {
                    t = s as T;
                    return true;
                }
            }

            t = default(T);
            return false;
        }

        /// <summary>
        /// Exports the registry before any folder is moved, then backs up each step in order. A
        /// rethrown move failure in one step stops the later steps.
        /// </summary>
        public void Backup()
        {
            Logger.WriteLog($@"レジストリのバックアップを開始します.");
            RegistryEdit.ExportRegFile(registryBackupFilePath);

            this.ForEach(s => { s.Backup(); });
        }
        /// <summary>
        /// Folders are restored before the registry. If a step's Rollback throws, neither the
        /// registry import nor the deletion of the export file happens.
        /// </summary>
        public void Rollback()
        {
            this.ForEach(s => { s.Rollback(); });

            if (!File.Exists(registryBackupFilePath))
            {
                Logger.WriteLog($@"レジストリのバックアップファイルが存在しないため、レジストリの復元をスキップします.");
                return;
            }

            Logger.WriteLog($@"レジストリの復元を開始します.");
            RegistryEdit.RegistByRegFile(registryBackupFilePath);

            // Runs only after a successful import, so the export file is kept when the import
            // throws.
            DeleteBackup();
        }

        /// <summary>
        /// Extracts each step's archive from UPDATE_TEMP_PATH into that same folder, once per
        /// distinct ZipFileName. Steps that share setup_driverpackage.zip, such as the tenkey and
        /// touch panel steps, cause one extraction. Any failure is logged and rethrown, which stops
        /// the later steps.
        /// </summary>
        public void Unzip()
        {
            List<string> unzippedfilename = new List<string>();
            this.ForEach(s =>
            {
                string zipFullName = Path.Combine(SetupBase.UPDATE_TEMP_PATH, s.ZipFileName);

                // 既に解凍済みのZIPファイルは解凍せずにスキップする
                if (unzippedfilename.Contains(s.ZipFileName))
                {
                    Logger.WriteLog(
                        $@"{s.Name} のZIPファイル [{s.ZipFileName}] は既に解凍済みのためスキップします.");
                    return;
                }

                Logger.WriteLog($@"{s.Name} のZIPファイルを解凍します.");

                string currentPath = $"{SetupBase.UPDATE_TEMP_PATH}";
                string unzipPath = Path.Combine(SetupBase.UPDATE_TEMP_PATH, s.UnzipFolderName);
                // Only the first step sharing an archive reaches this delete. Later ones return at
                // the check above.
                if (Directory.Exists(unzipPath))
                {
                    Directory.Delete(unzipPath, true);
                }

                Logger.WriteLog($"Unzip:[{zipFullName} => {currentPath}]");

                try
                {
                    // 展開先の基準フォルダ（エントリはこの配下にのみ展開する）
                    string baseFullPath = System.IO.Path.GetFullPath(currentPath);
                    // The trailing separator makes the prefix check exact. Without it, a base of
                    // ...\temp would also accept ...\temp2\file.
                    if (!baseFullPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    {
                        baseFullPath += System.IO.Path.DirectorySeparatorChar;
                    }

                    // ZipArchive で展開（ロック回避）
                    using (var stream = System.IO.File.OpenRead(zipFullName))
                    using (var zip = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Read))
                    {
                        foreach (var entry in zip.Entries)
                        {
                            // スキップ: フォルダエントリ
                            if (string.IsNullOrEmpty(entry.Name)) continue;

                            // ディレクトリは作る
                            string outputPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(currentPath, entry.FullName));
                            // An entry whose resolved path leaves the base folder, for example a
                            // name starting with ..\, throws and aborts the whole extraction.
                            if (!outputPath.StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase))
                            {
                                throw new IOException($"Zip entry is outside of the extraction folder. entry=[{entry.FullName}] base=[{baseFullPath}]");
                            }
                            string parentDir = System.IO.Path.GetDirectoryName(outputPath);
                            if (!string.IsNullOrEmpty(parentDir) && !Directory.Exists(parentDir))
                            {
                                Directory.CreateDirectory(parentDir);
                            }

                            // 既存ファイルは上書きして常に最新にする
                            if (System.IO.File.Exists(outputPath))
                            {
                                System.IO.File.Delete(outputPath);
                            }

                            using (var dest = entry.Open())
                            using (var fs = System.IO.File.Create(outputPath))
                            {
                                dest.CopyTo(fs);
                            }
                        }
                    }
                    Logger.WriteLog("Unzip: 完了.");
                }
                catch (Exception ex)
                {
                    Logger.WriteLog($"Unzip 中にエラーが発生しました.[{zipFullName}]", "Unzip", ex);
                    throw;
                }

                //分割ファイルの場合解凍後に結合する
                if (s is ModelSetup modelSetup)
                {
                    modelSetup.UnzipForSplittedZipFile();
                }
                // Recorded only after a successful extraction, because a failure has already
                // rethrown above.
                unzippedfilename.Add(s.ZipFileName);
            });
            unzippedfilename.Clear();
        }

        /// <summary>
        /// Deletes only the listed top-level folders of the install root, matched by exact,
        /// case-sensitive name. Anything else there, and the root itself, is left in place. A
        /// folder that cannot be deleted is logged and skipped.
        /// </summary>
        public void Uninstall()
        {
            //アンインストール対象は基本的にフォルダを削除する
            DirectoryInfo installed = new DirectoryInfo(@"C:\FaceAuthReader3");
            string[] deleteTarget = new string[]{"bin","monitoring", "config", "model", "updater","faceauthlib","backup","temp","share","Audio"};
            installed.GetDirectories()
                .Where(d => deleteTarget.Contains(d.Name))
                .ToList()
                .ForEach(d =>
                {
                    try
                    {
                        Logger.WriteLog($"Delete:[{d.FullName}]");
                        d.Delete(recursive: true);
                        Logger.WriteLog("Delete: 完了.");
                    }
                    catch (Exception e)
                    {
                        Logger.WriteLog($@"{d.FullName} の削除ができませんでした.", "Uninstall", e);
                    }
                });
        }

        /// <summary>
        /// The date is fixed when the list is created, so Backup, Rollback and DeleteBackup on the
        /// same instance use one path.
        /// </summary>
        private string registryBackupFilePath = $@"{SetupBase.BACKUP_BASE_PATH}\{DateTime.Now:yyyyMMdd}\Backup_apps_setting.reg";

        /// <summary>
        /// A missing file and a failed delete are both only logged, never thrown.
        /// </summary>
        public void DeleteBackup()
        {
            try
            {
                if (!File.Exists(registryBackupFilePath))
                {
                    Logger.WriteLog($@"レジストリのバックアップファイルが存在しないため、削除をスキップします.");
                    return;
                }

                File.Delete(registryBackupFilePath);
                Logger.WriteLog($@"レジストリのバックアップファイルを削除しました.");
            }
            catch (Exception e)
            {
                Logger.WriteLog($@"レジストリのバックアップファイルの削除に失敗しました.", "DeleteBackup", e);
            }
        }
    }
}
