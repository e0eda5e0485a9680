/*
 * Configures the card reader firmware step of setup_driverpackage.zip for install or update. It
 * sets only the folder, registry file and version file names, keeps both folder lists empty, and
 * returns the same instance.
 */
using System.Collections.Generic;

namespace Setup
{
    public class CardReaderFirmwareUpdate : FirmwareUpdate
    {
        public override string ZipFileName { get; set; } = "setup_driverpackage.zip";
        public override string Name { get; set; } = "カードリーダーファームウェア";

        protected override SetupBase CreateInstaller()
        {
            this.RootDirectoryName = @".\cardreader";
            // Differs from the card reader driver step only in this .reg file and the version file
            // name; both unzip to the same cardreader folder.
            this.RegistryFileName = @"cardreader_firmwareversion.reg";
            this.CurrentVersionFileName = @"CardreaderFirmVersion.info";
            this.UnzipFolderName = @"cardreader";

            // With no folder pairs, Run only registers cardreader_firmwareversion.reg.
            this.CopyTargetDirectory = new List<(string source, string target)>();
            this.BackupTargetDirectory = new List<(string source, string target)>();

            this.IsUpdater = false;

            return this;
        }

        protected override SetupBase CreateUpdater()
        {
            // Points at the cardreader folder that Unzip extracts under the temp folder.
            this.RootDirectoryName = @"C:\FaceAuthReader3\temp\cardreader";
            this.RegistryFileName = @"cardreader_firmwareversion.reg";
            this.CurrentVersionFileName = @"CardreaderFirmVersion.info";
            this.UnzipFolderName = @"cardreader";

            this.CopyTargetDirectory = new List<(string source, string target)>();
            this.BackupTargetDirectory = new List<(string source, string target)>();

            // Besides the root path, this flag is the only setting that differs from the install
            // mode.
            this.IsUpdater = true;

            return this;
        }
    }
}
