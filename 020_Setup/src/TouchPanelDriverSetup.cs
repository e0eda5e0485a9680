/*
 * Configures the touch panel driver step. The installer form reads from the relative folder
 * .\touchpanel, and the updater form reads from the touchpanel folder under the temp path and sets
 * IsUpdater. Both forms leave the folder lists empty, so Run only registers
 * touchpanel_driverversion.reg.
 */
using System.Collections.Generic;

namespace Setup
{
    public class TouchPanelDriverSetup : DriverSetup
    {
        public override string ZipFileName { get; set; } = "setup_driverpackage.zip";
        public override string Name { get; set; } = "タッチパネルドライバ";

        protected override SetupBase CreateInstaller()
        {
            this.RootDirectoryName = @".\touchpanel";
            this.RegistryFileName = @"touchpanel_driverversion.reg";
            this.CurrentVersionFileName = @"TouchpanelVersion.info";
            this.UnzipFolderName = @"touchpanel";

            // Because these lists are empty, Run's folder loop, Backup and Rollback do nothing for
            // this step.
            this.CopyTargetDirectory = new List<(string source, string target)>();
            this.BackupTargetDirectory = new List<(string source, string target)>();

            this.IsUpdater = false;

            return this;
        }

        protected override SetupBase CreateUpdater()
        {
            this.RootDirectoryName = @"C:\FaceAuthReader3\temp\touchpanel";
            this.RegistryFileName = @"touchpanel_driverversion.reg";
            this.CurrentVersionFileName = @"TouchpanelVersion.info";
            this.UnzipFolderName = @"touchpanel";

            this.CopyTargetDirectory = new List<(string source, string target)>();
            this.BackupTargetDirectory = new List<(string source, string target)>();

            this.IsUpdater = true;

            return this;
        }
    }
}
