/*
 * Configures the inherited FirmwareUpdate steps for the OCR camera firmware package. Each of the
 * two factory overrides fills in the same set of inherited settings on this object and then
 * returns the object itself. They differ only in the extraction root and the IsUpdater flag. Both
 * leave the copy list and the backup list empty. The package zip name and the display name come
 * from overridable properties, which default to the constant and the text below.
 */
using EvdeLio;
using System.Collections.Generic;

namespace Setup
{
    public class OcrCameraFirmwareUpdate : FirmwareUpdate
    {
        /// <summary>
        /// Supplies the default value of ZipFileName.
        /// </summary>
        const string CopyTargetFile = "setup_driverpackage.zip";

        /// <summary>
        /// インストーラ作成処理
        /// </summary>
        /// <returns></returns>
        protected override SetupBase CreateInstaller()
        {
            // This path is relative, so it resolves against the process's current working
            // directory.
            RootDirectoryName = @".\ocrcamera"; // 解凍場所
            RegistryFileName = @"ocrcamera_firmwareversion.reg"; // reg情報格納場所
            CurrentVersionFileName = "OcrcameraFirmVersion.info"; // カメラ基盤ファームウェアバージョン格納場所
            UnzipFolderName = "ocrcamera"; // インストーラへの解凍場所
            //すべて置き換え
            CopyTargetDirectory = new List<(string from, string to)> { };
            // バックアップ
            BackupTargetDirectory = new List<(string from, string to)> { };
            IsUpdater = false;
            // This returns the same object it just configured, so if both factory methods are
            // called on one instance, the later call's settings win.
            return this;
        }

        /// <summary>
        /// アップデータ作成処理
        /// </summary>
        /// <returns></returns>
        protected override SetupBase CreateUpdater()
        {
            // The updater uses a fixed absolute location instead of the installer's relative one.
            RootDirectoryName = @"C:\FaceAuthReader3\temp\ocrcamera"; // 解凍場所
            RegistryFileName = @"ocrcamera_firmwareversion.reg"; // reg情報格納場所
            CurrentVersionFileName = "OcrcameraFirmVersion.info"; // カメラ基盤ファームウェアバージョン格納場所
            UnzipFolderName = "ocrcamera"; // インストーラへの解凍場所
            //すべて置き換え
            CopyTargetDirectory = new List<(string from, string to)> { };
            // バックアップ
            BackupTargetDirectory = new List<(string from, string to)> { };
            IsUpdater = true;
            return this;
        }
        public override string ZipFileName { get; set; } = CopyTargetFile;
        public override string Name { get; set; } = "OCRカメラファームウェア";
    }
}
