/*
 * Holds one grid row per editable message. Grid columns bind to these properties by name through
 * DataPropertyName, so renaming one leaves its column empty.
 */
namespace FaceAuthReaderSettingTool {
    /// <summary>
    /// 表示メッセージ情報
    /// </summary>
    public class MessageInfo {
        public bool IsUpdate { get; set; }                 // 更新対象 
        public string DisplayNumber { get; set; }          // 画面番号
        public string DisplayName { get; set; }            // 画面名
        public string MessageString { get; set; }          // メッセージ（改行する場所には\nを入力すること）
        public int MaxCharactorLine { get; set; }          // 一行当たりの最大文字数（半角）
        public int MaxLine { get; set; }                   // 入力可能行数
        /// <summary>
        /// Registry value name read and written for this row.
        /// </summary>
        public string hiddenKey { get; set; }              // Registryとのひも付けキー
    }
}
