using System.Collections.Generic;
using System.IO;

namespace Setup
{
    public class AppLibSetup : SetupBase
    {
        public override string ZipFileName { get; set; } = "faceauthlib.zip";
        public override string Name { get; set; } = "ライブラリ";

        protected override SetupBase CreateInstaller()
        {
            // The relative root resolves against the current directory when the installer runs.
            this.RootDirectoryName = @".";
            // Found under the root before the copy, then under C:\FaceAuthReader3 after it. Paths below
            // the fixed folders are joined with Path.Combine, as Unzip and the folder copy build them.
            this.RegistryFileName = Path.Combine("faceauthlib", "faceauthlib_setting.reg");
            this.CurrentVersionFileName = @"FaceAuthLibVersion.info";
            this.UnzipFolderName = @"faceauthlib";

            this.CopyTargetDirectory = new List<(string source, string target)>
            {
                (Path.Combine(RootDirectoryName, "faceauthlib"), Path.Combine(INSTALL_PATH, "faceauthlib")),
            };
            this.BackupTargetDirectory = new List<(string source, string target)>();

            this.IsUpdater = false;

            return this;
        }

        protected override SetupBase CreateUpdater()
        {
            // Unzip extracts the faceauthlib folder under the temp folder.
            this.RootDirectoryName = UPDATE_TEMP_PATH;
            this.RegistryFileName = Path.Combine("faceauthlib", "faceauthlib_setting.reg");
            this.CurrentVersionFileName = @"FaceAuthLibVersion.info";
            this.UnzipFolderName = @"faceauthlib";

            this.CopyTargetDirectory = new List<(string source, string target)>
            {
                (Path.Combine(UPDATE_TEMP_PATH, "faceauthlib"), Path.Combine(INSTALL_PATH, "faceauthlib")),
            };
            this.BackupTargetDirectory = new List<(string source, string target)>
            {
                (Path.Combine(INSTALL_PATH, "faceauthlib"), Path.Combine(CurrentBackupRoot, "faceauthlib")),
            };

            this.IsUpdater = true;

            return this;
        }
    }
}
