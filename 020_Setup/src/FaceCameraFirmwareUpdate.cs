/*
 * Configures the face camera firmware step of setup_driverpackage.zip for install or update. Each
 * mode names a folder, a .reg file and a version file, keeps both folder lists empty, and returns
 * the same instance.
 */
using System.Collections.Generic;

namespace Setup
{
    public class FaceCameraFirmwareUpdate : FirmwareUpdate
    {
        public override string ZipFileName { get; set; } = "setup_driverpackage.zip";
        public override string Name { get; set; } = "顔カメラファームウェア";

        protected override SetupBase CreateInstaller()
        {
            // Relative to the current directory on install; the updater swaps in an absolute
            // literal path and keeps the other names unchanged.
            this.RootDirectoryName = @".\facecamera";
            this.RegistryFileName = @"facecamera_firmwareversion.reg";
            this.CurrentVersionFileName = @"FacecameraFirmVersion.info";
            this.UnzipFolderName = @"facecamera";

            // With no folder pairs, Run only registers facecamera_firmwareversion.reg.
            this.CopyTargetDirectory = new List<(string source, string target)>();
            this.BackupTargetDirectory = new List<(string source, string target)>();

            this.IsUpdater = false;

            return this;
        }

        protected override SetupBase CreateUpdater()
        {
            // Points at the facecamera folder that Unzip extracts under the temp folder.
            this.RootDirectoryName = @"C:\FaceAuthReader3\temp\facecamera";
            this.RegistryFileName = @"facecamera_firmwareversion.reg";
            this.CurrentVersionFileName = @"FacecameraFirmVersion.info";
            this.UnzipFolderName = @"facecamera";

            this.CopyTargetDirectory = new List<(string source, string target)>();
            // No backup pairs in update mode either, so nothing installed is saved for this step.
            this.BackupTargetDirectory = new List<(string source, string target)>();

            this.IsUpdater = true;

            return this;
        }
    }
}
