/*
 * Configures FirmwareUpdate for the touch panel: install mode reads from the touchpanel folder
 * below the current directory, update mode from the fixed C:\FaceAuthReader3\temp\touchpanel, and
 * both use touchpanel as the unzip folder. Neither mode copies or backs up a folder, and each
 * factory returns this same object.
 */
using System.Collections.Generic;

namespace Setup
{
    public class TouchPanelFirmwareUpdate : FirmwareUpdate
    {
        public override string ZipFileName { get; set; } = "setup_driverpackage.zip";
        public override string Name { get; set; } = "タッチパネルファームウェア";

        protected override SetupBase CreateInstaller()
        {
            this.RootDirectoryName = @".\touchpanel";
            this.RegistryFileName = @"touchpanel_firmwareversion.reg";
            this.CurrentVersionFileName = @"TouchpanelFirmVersion.info";
            this.UnzipFolderName = @"touchpanel";

            // With no folder pairs, Run only registers touchpanel_firmwareversion.reg.
            this.CopyTargetDirectory = new List<(string source, string target)>();
            this.BackupTargetDirectory = new List<(string source, string target)>();

            this.IsUpdater = false;

            return this;
        }

        protected override SetupBase CreateUpdater()
        {
            this.RootDirectoryName = @"C:\FaceAuthReader3\temp\touchpanel";
            this.RegistryFileName = @"touchpanel_firmwareversion.reg";
            this.CurrentVersionFileName = @"TouchpanelFirmVersion.info";
            this.UnzipFolderName = @"touchpanel";

            // As in install mode, the update copies and backs up no folders.
            this.CopyTargetDirectory = new List<(string source, string target)>();
            this.BackupTargetDirectory = new List<(string source, string target)>();

            this.IsUpdater = true;

            return this;
        }
    }
}
