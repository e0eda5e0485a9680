/*
 * Configures the tenkey driver step. The installer form copies from the relative folder .\Tenkey.
 * The updater form moves from the tenkey folder extracted under the temp path. Both forms leave
 * the copy and backup lists empty, so Run only registers tenkey_driverversion.reg, located through
 * the base class lookup.
 */
using System.Collections.Generic;

namespace Setup
{
    public class TenkeyDriverSetup : DriverSetup
    {
        public override string ZipFileName { get; set; } = "setup_driverpackage.zip";
        public override string Name { get; set; } = "テンキードライバ";

        protected override SetupBase CreateInstaller()
        {
            this.RootDirectoryName = @".\Tenkey";
            this.RegistryFileName = @"tenkey_driverversion.reg";
            this.CurrentVersionFileName = @"TenkeyVersion.info";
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
            this.RegistryFileName = @"tenkey_driverversion.reg";
            this.CurrentVersionFileName = @"TenkeyVersion.info";
            this.UnzipFolderName = @"tenkey";

            this.CopyTargetDirectory = new List<(string source, string target)>();

            this.BackupTargetDirectory = new List<(string source, string target)>();


            this.IsUpdater = true;

            return this;
        }
    }
}
