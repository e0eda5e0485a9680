/*
 * Configures the tenkey firmware step. The installer form reads from the relative folder .\tenkey,
 * and the updater form reads from the tenkey folder under the temp path and sets IsUpdater. Both
 * forms leave the folder lists empty, so Run only registers tenkey_firmwareversion.reg.
 */
using System.Collections.Generic;

namespace Setup
{
    public class TenkeyFirmwareUpdate : FirmwareUpdate
    {
        public override string ZipFileName { get; set; } = "setup_driverpackage.zip";
        public override string Name { get; set; } = "テンキーファームウェア";

        protected override SetupBase CreateInstaller()
        {
            this.RootDirectoryName = @".\tenkey";
            this.RegistryFileName = @"tenkey_firmwareversion.reg";
            this.CurrentVersionFileName = @"TenkeyFirmVersion.info";
            this.UnzipFolderName = @"tenkey";

            // Because these lists are empty, Run's folder loop, Backup and Rollback do nothing for
            // this step.
            this.CopyTargetDirectory = new List<(string source, string target)>();

            this.BackupTargetDirectory = new List<(string source, string target)>();

            this.IsUpdater = false;

            return this;
        }

        protected override SetupBase CreateUpdater()
        {
            this.RootDirectoryName = @"C:\FaceAuthReader3\temp\tenkey";
            this.RegistryFileName = @"tenkey_firmwareversion.reg";
            this.CurrentVersionFileName = @"TenkeyFirmVersion.info";
            this.UnzipFolderName = @"tenkey";

            this.CopyTargetDirectory = new List<(string source, string target)>();

            this.BackupTargetDirectory = new List<(string source, string target)>();

            this.IsUpdater = true;

            return this;
        }
    }
}
