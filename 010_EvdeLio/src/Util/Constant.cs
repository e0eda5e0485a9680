namespace EvdeLio.Util
{
    public static class Constant
    {
        /// <summary>
        /// バージョンの種類. Setup.RegistryEdit.VersionKey (レジストリ値名) にキャストして使うため、値をそろえる.
        /// </summary>
        public enum VersionKey
        {
            FaceAuthUpdapp = 3,     // UpdaterVersion
        }
    }
}
