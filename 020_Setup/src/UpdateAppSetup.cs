using System.Collections.Generic;
using System.IO;

namespace Setup
{
    public class UpdateAppSetup : SetupBase
    {
        public override string ZipFileName { get; set; } = "updater.zip";
        public override string Name { get; set; } = "アップデートアプリ";

        protected override SetupBase CreateInstaller()
        {
            // The relative root resolves against the current directory when the installer runs.
            this.RootDirectoryName = @".";
            // Found under the root before the copy, then under C:\FaceAuthReader3 after it. Paths below
            // the fixed folders are joined with Path.Combine, as Unzip and the folder copy build them.
            this.RegistryFileName = Path.Combine("updater", "updater_setting.reg");
            this.CurrentVersionFileName = @"UpdaterVersion.info";
            this.UnzipFolderName = @"updater";

            this.CopyTargetDirectory = new List<(string source, string target)>
            {
                (Path.Combine(RootDirectoryName, "updater"), Path.Combine(INSTALL_PATH, "updater")),
            };
            this.BackupTargetDirectory = new List<(string source, string target)>();

            this.IsUpdater = false;

            return this;
        }

        protected override SetupBase CreateUpdater()
        {
            // Unzip extracts the updater folder under the temp folder.
            this.RootDirectoryName = UPDATE_TEMP_PATH;
            this.RegistryFileName = Path.Combine("updater", "updater_setting.reg");
            this.CurrentVersionFileName = @"UpdaterVersion.info";
            this.UnzipFolderName = @"updater";

            this.CopyTargetDirectory = new List<(string source, string target)>
            {
                (Path.Combine(UPDATE_TEMP_PATH, "updater"), Path.Combine(INSTALL_PATH, "updater")),
            };
            this.BackupTargetDirectory = new List<(string source, string target)>
            {
                (Path.Combine(INSTALL_PATH, "updater"), Path.Combine(CurrentBackupRoot, "updater")),
            };

            this.IsUpdater = true;

            return this;
        }
    }
}
