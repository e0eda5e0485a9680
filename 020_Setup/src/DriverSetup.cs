namespace Setup
{
    /// <summary>
    /// ドライバのセットアップ (ドライバパッケージ setup_driverpackage.zip に含まれる).
    /// </summary>
    public abstract class DriverSetup : SetupBase
    {
    }
}
