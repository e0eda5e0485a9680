/*
 * Configures the application package apps.zip for either a fresh install or an update, filling in
 * the paths and file names that SetupBase works from and returning the same instance. Both modes
 * copy the bin and monitoring folders. Only the update mode also lists the installed folders as
 * backup pairs.
 */
using System.Collections.Generic;
using System.IO;

namespace Setup
{
    public class ApplicationSetup : SetupBase
    {
        public override string ZipFileName { get; set; } = "apps.zip";
        public override string Name { get; set; } = "アプリケーション";

        protected override SetupBase CreateInstaller()
        {
            // Relative to the current directory, and it must be assigned before the copy list
            // below, which is built from it: .\apps combined with bin gives .\apps\bin.
            this.RootDirectoryName = @".\apps";
            // apps\bin\apps_setting.reg: after the copy it is found under C:\FaceAuthReader3\bin.
            this.RegistryFileName = @"apps_setting.reg";
            this.CurrentVersionFileName = @"AppsVersion.info";
            this.UnzipFolderName = @"apps";

            this.CopyTargetDirectory = new List<(string source, string target)>
            {
                (Path.Combine(RootDirectoryName, "bin"), BIN_PATH),
                (Path.Combine(RootDirectoryName, "monitoring"), Path.Combine(INSTALL_PATH, "monitoring")),
            };
            // Empty on install, where nothing is installed yet to back up.
            this.BackupTargetDirectory = new List<(string source, string target)>();

            this.IsUpdater = false;

            return this;
        }

        protected override SetupBase CreateUpdater()
        {
            // Points at the apps folder that Unzip extracts under the temp folder.
            this.RootDirectoryName = Path.Combine(UPDATE_TEMP_PATH, "apps");
            this.RegistryFileName = @"apps_setting.reg";
            this.CurrentVersionFileName = @"AppsVersion.info";
            this.UnzipFolderName = @"apps";

            this.CopyTargetDirectory = new List<(string source, string target)>
            {
                (Path.Combine(RootDirectoryName, "bin"), BIN_PATH),
                (Path.Combine(RootDirectoryName, "monitoring"), Path.Combine(INSTALL_PATH, "monitoring")),
            };
            // Each pair sends an installed folder to the same-named folder under
            // CurrentBackupRoot, mirroring the two copy targets above.
            this.BackupTargetDirectory = new List<(string source, string target)>
            {
                (BIN_PATH, Path.Combine(CurrentBackupRoot, "bin")),
                (Path.Combine(INSTALL_PATH, "monitoring"), Path.Combine(CurrentBackupRoot, "monitoring")),
            };

            this.IsUpdater = true;

            return this;
        }
    }
}
