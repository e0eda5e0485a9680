using System.Windows.Forms;

namespace InstallerTool
{
    /// <summary>
    /// 親フォームを指定したメッセージボックス (親の前面に表示する).
    /// </summary>
    public static class MessageBoxEx
    {
        /// <summary>
        /// Shows an empty caption and only an OK button.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text)
        {
            return MessageBox.Show(owner, text);
        }
    }
}
