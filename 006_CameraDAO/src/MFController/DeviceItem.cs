using System;

namespace CameraDAO.MFController
{
    /// <summary>
    /// メディアデバイスの情報を保持します。
    /// </summary>
    public class DeviceItem
    {
        /// <summary>
        /// デバイス名を取得します。
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// デバイスの種類を取得します。
        /// </summary>
        public Guid Type { get; internal set; }

        /// <summary>
        /// デバイスのシンボリックリンクを取得します。
        /// </summary>
        public string SymLink { get; internal set; }

        /// <summary>
        /// デバイス名を返します。
        /// </summary>
        /// <returns>デバイス名</returns>
        public override string ToString()
        {
            // Returns Name so that list controls show the device name. Returns null if Name was
            // never set.
            return Name;
        }
    }
}
