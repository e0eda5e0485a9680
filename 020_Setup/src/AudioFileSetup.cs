using System.Collections.Generic;
using System.IO;

namespace Setup
{
    public class AudioFileSetup : SetupBase
    {
        public override string ZipFileName { get; set; } = "audio.zip";
        public override string Name { get; set; } = "音声ファイル";

        protected override SetupBase CreateInstaller()
        {
            // The relative root resolves against the current directory when the installer runs.
            this.RootDirectoryName = @".";
            // Found under the root before the copy, then under C:\FaceAuthReader3 after it. Paths below
            // the fixed folders are joined with Path.Combine, as Unzip and the folder copy build them.
            this.RegistryFileName = Path.Combine("Audio", "audiofiles_setting.reg");
            this.CurrentVersionFileName = @"AudioFilesVersion.info";
            this.UnzipFolderName = @"Audio";

            this.CopyTargetDirectory = new List<(string source, string target)>
            {
                (Path.Combine(RootDirectoryName, "Audio"), Path.Combine(INSTALL_PATH, "Audio")),
            };
            this.BackupTargetDirectory = new List<(string source, string target)>();

            this.IsUpdater = false;

            return this;
        }

        protected override SetupBase CreateUpdater()
        {
            // Unzip extracts the Audio folder under the temp folder.
            this.RootDirectoryName = UPDATE_TEMP_PATH;
            this.RegistryFileName = Path.Combine("Audio", "audiofiles_setting.reg");
            this.CurrentVersionFileName = @"AudioFilesVersion.info";
            this.UnzipFolderName = @"Audio";

            this.CopyTargetDirectory = new List<(string source, string target)>
            {
                (Path.Combine(UPDATE_TEMP_PATH, "Audio"), Path.Combine(INSTALL_PATH, "Audio")),
            };
            this.BackupTargetDirectory = new List<(string source, string target)>
            {
                (Path.Combine(INSTALL_PATH, "Audio"), Path.Combine(CurrentBackupRoot, "Audio")),
            };

            this.IsUpdater = true;

            return this;
        }
    }
}
