/*
 * Borderless, topmost 600 x 120 window showing one centred bold line of text, built only through
 * CreateInstance, which also stores it in the static Instance for other code to reach. Once the
 * window handle exists, SetText called from another thread forwards itself onto the window's own
 * thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Setup
{
    /// <summary>
    /// 処理中のメッセージを画面中央に表示するパネル (メインフォームを持たないツール用).
    /// CreateInstance で作ったものが Instance になり、SetText は別スレッドからも呼べる.
    /// </summary>
    public class MessagePanel : Form
    {
        public static MessagePanel Instance { get; private set; }

        private readonly Label label = new Label();

        private MessagePanel(string text)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(600, 120);
            label.Dock = DockStyle.Fill;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Font = new Font("メイリオ", 12F, FontStyle.Bold);
            label.Text = text;
            Controls.Add(label);
        }

        public static MessagePanel CreateInstance(string text)
        {
            // Each call replaces Instance; a panel made earlier is neither closed nor disposed
            // here.
            Instance = new MessagePanel(text);
            return Instance;
        }

        public void SetText(string text)
        {
            // Invoke needs a window handle, so before the handle exists the text is set directly
            // on the calling thread.
            if (IsHandleCreated && InvokeRequired)
            {
                Invoke(new Action(() => SetText(text)));
                return;
            }
            label.Text = text;
        }
    }
}
