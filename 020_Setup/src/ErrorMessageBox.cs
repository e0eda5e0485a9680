/*
 * Shows a caller-supplied message in a borderless, screen-centred form with a single OK button.
 * The constructor replaces the designer's default label text with the given message. Pressing OK
 * closes the form with DialogResult.OK. When the form is first shown, TopMost is switched off and
 * on again to bring the window to the front.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Setup
{
    public class ErrorMessageBox: Form
    {
        public ErrorMessageBox(string message)
        {
            InitializeComponent();
            // This must follow InitializeComponent, because label1 is only created there and is
            // null before it.
            label1.Text = message;
        }
        private void BtnOK_Click(object sender, EventArgs e)
        {
            // A caller using ShowDialog receives OK as its return value.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        private void ErrorMessageBox_Shown(object sender, EventArgs e)
        {
            // Clearing TopMost first makes the next assignment an actual change, so the topmost
            // state is applied again even if it was already set.
            TopMost = false;

            // TopMostをtrueにして最前面に表示する
            TopMost = true;
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new Label();
            BtnOk = new Button();
            SuspendLayout();

            label1.Font = new("メイリオ", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 128);
            label1.Location = new(12, 9);
            label1.Name = "label1";
            label1.Size = new(714, 65);
            label1.TabIndex = 0;
            label1.Text = "画面監視ツールのインストールで異常が発生したため、顔認証付きカードリーダーの起動を中止しました。\r\n「OK」ボタンを押し、しばらく時間を空けてから顔認証付きカードリーダーアプリを再度起動してください。";

            BtnOk.Location = new(309, 72);
            BtnOk.Name = "BtnOk";
            BtnOk.Size = new(121, 23);
            BtnOk.TabIndex = 1;
            BtnOk.Text = "OK";
            BtnOk.UseVisualStyleBackColor = true;
            BtnOk.Click += new EventHandler(BtnOK_Click);
            AutoScaleDimensions = new(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new(738, 107);
            Controls.Add(BtnOk);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.None;
            Name = "ErrorMessageBox";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "ErrorMessageBox";
            Shown += new EventHandler(ErrorMessageBox_Shown);
            ResumeLayout(false);

        }

        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        System.ComponentModel.IContainer components = null!;

        Label label1 = null!;
        Button BtnOk = null!;
    }
}
