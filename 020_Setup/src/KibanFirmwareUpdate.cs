/*
 * Configures the board firmware step of setup_driverpackage.zip for install or update. Each mode
 * names a folder, a .reg file and a version file, keeps both folder lists empty, and returns the
 * same instance.
 */
using System.Collections.Generic;

namespace Setup
{
    public class KibanFirmwareUpdate : FirmwareUpdate
    {
        public override string ZipFileName { get; set; } = "setup_driverpackage.zip";
        public override string Name { get; set; } = "基盤ファームウェア";

        protected override SetupBase CreateInstaller()
        {
            this.RootDirectoryName = @".\kiban";
            // Differs from KibanDriverSetup only in this .reg file and the version file name; both
            // use the kiban folder.
            this.RegistryFileName = @"kiban_firmwareversion.reg";
            this.CurrentVersionFileName = @"KibanFirmVersion.info";
            this.UnzipFolderName = @"kiban";

            // With no folder pairs, Run only registers kiban_firmwareversion.reg.
            this.CopyTargetDirectory = new List<(string source, string target)>();
            this.BackupTargetDirectory = new List<(string source, string target)>();

            this.IsUpdater = false;

            return this;
        }

        protected override SetupBase CreateUpdater()
        {
            // Points at the kiban folder that Unzip extracts under the temp folder.
            this.RootDirectoryName = @"C:\FaceAuthReader3\temp\kiban";
            this.RegistryFileName = @"kiban_firmwareversion.reg";
            this.CurrentVersionFileName = @"KibanFirmVersion.info";
            this.UnzipFolderName = @"kiban";

            this.CopyTargetDirectory = new List<(string source, string target)>();
            this.BackupTargetDirectory = new List<(string source, string target)>();

            // Apart from the root path, this flag is the only setting that differs from install
            // mode.
            this.IsUpdater = true;

            return this;
        }
    }
}
