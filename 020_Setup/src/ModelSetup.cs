/*
 * Configures SetupBase for the model folder in two modes: CreateInstaller takes it from the
 * current directory and copies it to INSTALL_PATH\model with no backup, while CreateUpdater takes
 * it from UPDATE_TEMP_PATH\model and also lists the installed folder for backup under
 * CurrentBackupRoot. Each factory sets the shared properties and returns this same object.
 * UnzipForSplittedZipFile joins split archive parts in the temp model folder, extracts them there
 * and then deletes the joined archive and its parts.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Setup
{
    public class ModelSetup : SetupBase
    {
        public override string ZipFileName { get; set; } = "model.zip";
        public override string Name { get; set; } = "モデルファイル";

        protected override SetupBase CreateInstaller()
        {
            this.RootDirectoryName = @".";
            // Found under the root before the copy, then under C:\FaceAuthReader3 after it. Paths below
            // the fixed folders are joined with Path.Combine, as Unzip and the folder copy build them.
            this.RegistryFileName = Path.Combine("model", "model_setting.reg");
            this.CurrentVersionFileName = @"ModelVersion.info";
            this.UnzipFolderName = @"model";

            this.CopyTargetDirectory = new List<(string source, string target)>
            {
                (Path.Combine(RootDirectoryName, "model"), Path.Combine(INSTALL_PATH, "model")),
            };
            this.BackupTargetDirectory = new List<(string source, string target)>();

            this.IsUpdater = false;

            return this;
        }

        protected override SetupBase CreateUpdater()
        {
            // Unzip extracts the model folder under the temp folder.
            this.RootDirectoryName = UPDATE_TEMP_PATH;
            this.RegistryFileName = Path.Combine("model", "model_setting.reg");
            this.CurrentVersionFileName = @"ModelVersion.info";
            this.UnzipFolderName = @"model";

            this.CopyTargetDirectory = new List<(string source, string target)>
            {
                (Path.Combine(UPDATE_TEMP_PATH, "model"), Path.Combine(INSTALL_PATH, "model")),
            };
            this.BackupTargetDirectory = new List<(string source, string target)>
            {
                (Path.Combine(INSTALL_PATH, "model"), Path.Combine(CurrentBackupRoot, "model")),
            };

            this.IsUpdater = true;

            return this;
        }
            /// <summary>
        /// 分割されたZIPファイル (例: model.zip.001, model.zip.002) を解凍後のフォルダで結合し、展開する.
        /// SplitZipFileNames が未設定の場合は解凍先フォルダの *.zip.* を名前順に使う.
        /// </summary>
        public void UnzipForSplittedZipFile()
        {
            // Always works under UPDATE_TEMP_PATH whatever the mode; if that folder is missing
            // nothing is done.
            string unzipPath = Path.Combine(UPDATE_TEMP_PATH, UnzipFolderName);
            if (!Directory.Exists(unzipPath))
            {
                return;
            }

            // When unset, parts such as model.zip.001 are found and sorted by name so .001
            // precedes .002; ??= keeps the list, so a later call does not scan again.
            SplitZipFileNames ??= Directory.GetFiles(unzipPath, "*.zip.*").Select(Path.GetFileName).OrderBy(f => f).ToArray();

            // Grouping drops only the last extension: model.zip.001 and model.zip.002 both give
            // model.zip, the joined file, and parts are appended in list order.
            foreach (var group in SplitZipFileNames.GroupBy(f => Path.GetFileNameWithoutExtension(f)))
            {
                string joined = Path.Combine(unzipPath, group.Key);
                Logger.WriteLog($"分割ファイルを結合します.[{string.Join(",", group)} => {joined}]", nameof(UnzipForSplittedZipFile));
                using (var output = File.Create(joined))
                {
                    foreach (var part in group)
                    {
                        using var input = File.OpenRead(Path.Combine(unzipPath, part));
                        input.CopyTo(output);
                    }
                }

                using (var zip = ZipFile.OpenRead(joined))
                {
                    // The trailing separator makes the prefix test exact; without it a sibling
                    // folder such as model2 would pass a check against model.
                    string baseFullPath = Path.GetFullPath(unzipPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    // Entries with an empty Name are folder entries; folders are created as files
                    // below them are extracted.
                    foreach (var entry in zip.Entries.Where(e => !string.IsNullOrEmpty(e.Name)))
                    {
                        // GetFullPath collapses '..' segments, so an entry such as ../x.dll
                        // resolves outside the folder and is refused below.
                        string outputPath = Path.GetFullPath(Path.Combine(unzipPath, entry.FullName));
                        if (!outputPath.StartsWith(baseFullPath, System.StringComparison.OrdinalIgnoreCase))
                        {
                            throw new IOException($"Zip entry is outside of the extraction folder. entry=[{entry.FullName}] base=[{baseFullPath}]");
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(outputPath));
                        entry.ExtractToFile(outputPath, true);
                    }
                }

                // Deletion happens only after every entry is extracted; if extraction throws, the
                // joined archive and the parts stay on disk.
                File.Delete(joined);
                foreach (var part in group)
                {
                    File.Delete(Path.Combine(unzipPath, part));
                }
            }
        }
    }
}
