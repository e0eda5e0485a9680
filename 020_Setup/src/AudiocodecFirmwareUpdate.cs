/*
 * Configures the audio codec firmware step of the shared driver package setup_driverpackage.zip
 * for install or update. Both modes set only a folder, a .reg file and a version file name, leave
 * the copy and backup lists empty, and return the same instance.
 */
using System.Collections.Generic;

namespace Setup
{
    public class AudiocodecFirmwareUpdate : FirmwareUpdate
    {
        public override string ZipFileName { get; set; } = "setup_driverpackage.zip";
        public override string Name { get; set; } = "AudioCodecファームウェア";

        protected override SetupBase CreateInstaller()
        {
            // Relative to the current directory on install, while the updater uses an absolute
            // literal path, so only the install location depends on where the program is started.
            this.RootDirectoryName = @".\audiocodec";
            this.RegistryFileName = @"audiocodec_firmwareversion.reg";
            this.CurrentVersionFileName = @"AudiocodecFirmVersion.info";
            this.UnzipFolderName = @"audiocodec";

            // With no folder pairs, Run only registers audiocodec_firmwareversion.reg.
            this.CopyTargetDirectory = new List<(string source, string target)>();
            this.BackupTargetDirectory = new List<(string source, string target)>();

            this.IsUpdater = false;

            return this;
        }

        protected override SetupBase CreateUpdater()
        {
            // Points at the audiocodec folder that Unzip extracts under the temp folder.
            this.RootDirectoryName = @"C:\FaceAuthReader3\temp\audiocodec";
            this.RegistryFileName = @"audiocodec_firmwareversion.reg";
            this.CurrentVersionFileName = @"AudiocodecFirmVersion.info";
            this.UnzipFolderName = @"audiocodec";

            this.CopyTargetDirectory = new List<(string source, string target)>();
            this.BackupTargetDirectory = new List<(string source, string target)>();

            this.IsUpdater = true;

            return this;
        }
    }
}
