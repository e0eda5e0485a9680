/*
 * Holds one sound entry: file path, volume and sound type. Path and type are fixed by the
 * constructor, while Volume can be changed afterwards.
 */
namespace EvdeLio
{
    /// <summary>
    /// サウンド情報（SoundController のサウンドキーごとの登録内容）
    /// </summary>
    public class SoundInfo
    {
        /// <summary>サウンドファイルのフルパス</summary>
        public string FileName { get; private set; }

        /// <summary>音量（0～1000、1000 で等倍）</summary>
        public int Volume { get; set; }

        /// <summary>音声種別（SoundController.SOUND_TYPE_*）</summary>
        public string Type { get; private set; }

        /// <summary>
        /// The arguments are stored as given; the volume is not checked against its 0–1000 range.
        /// </summary>
        public SoundInfo(string fileName, int volume, string type)
        {
            this.FileName = fileName;
            this.Volume = volume;
            this.Type = type;
        }
    }
}
