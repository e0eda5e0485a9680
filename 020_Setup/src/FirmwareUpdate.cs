namespace Setup
{
    /// <summary>
    /// ファームウェアの更新 (ドライバパッケージ setup_driverpackage.zip に含まれる).
    /// </summary>
    public abstract class FirmwareUpdate : SetupBase
    {
    }
}
