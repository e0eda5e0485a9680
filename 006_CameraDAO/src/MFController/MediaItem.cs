using System;

namespace CameraDAO.MFController
{
    /// <summary>
    /// メディアデータの情報を保持します。
    /// </summary>
    public class MediaItem
    {
        /// <summary>
        /// メディアデータ名。（画像サイズの文字列）
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// メディアデータの幅。
        /// </summary>
        public int Width { get; internal set; }

        /// <summary>
        /// メディアデータの高さ。
        /// </summary>
        public int Height { get; internal set; }

        /// <summary>
        /// メディアデータのスキャンバイト累算数。
        /// </summary>
        public int Stride { get; internal set; }

        /// <summary>
        /// メディアデータのバッファーサイズ。
        /// </summary>
        public int SampleSize { get; internal set; }

        /// <summary>
        /// メディアデータのデバイス情報。
        /// </summary>
        public DeviceItem DeviceItem { get; internal set; }

        /// <summary>
        /// メディアデータのディスクリプターインデックス。
        /// </summary>
        public int DescIndex { get; internal set; }

        /// <summary>
        /// メディアデータのタイプインデックス。
        /// </summary>
        public int TypeIndex { get; internal set; }

        /// <summary>
        /// メディアデータの形式。
        /// </summary>
        public Guid SubType { get; internal set; }

        /// <summary>
        /// メディアデータ名を返します。
        /// </summary>
        /// <returns>メディアデータ名</returns>
        public override string ToString()
        {
            // Returns Name, which is the size string, so a list of media items shows resolutions.
            // Returns null if Name was never set.
            return Name;
        }
    }
}
