/*
 * Shows a borderless, top-most, screen-centred form that counts down REBOOT_TIME seconds, one
 * timer tick per second. The count starts in the constructor, not when the form is shown. When the
 * count reaches zero, or "reboot now" is clicked, Reboot runs shutdown.exe with /g /f /t 0, calls
 * Application.Exit and closes the form with OK. "Reboot later" stops the timer and closes with
 * Cancel. timeLeft is the only state shared between the tick handler and the label.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Setup
{
    public class RebootMessageBox : Form
    {
        public RebootMessageBox()
        {
            InitializeComponent();
            // The countdown begins as soon as the form is constructed, so any delay before it is
            // shown uses up part of the countdown.
            RebootTimer.Start();
        }

        public const int REBOOT_TIME = 60;
        /// <summary>
        /// TimerLabel shows the designer text "60" until the first tick, so this value and that
        /// text must agree.
        /// </summary>
        int timeLeft = REBOOT_TIME;

        private void BtnRebootNow_Click(object sender, EventArgs e)
        {
            Reboot();
        }
        private void Reboot()
        {
            var psi = new ProcessStartInfo()
            {
                // コマンド
                FileName = "shutdown.exe",
                // オプション "/g": 再起動, "/f": 強制終了, "/t 0": 即座に
                // シャットダウンする場合は、"/s /t 0"
                // OSに通信エラーが通知されるため、/fを追加
                Arguments = "/g /f /t 0",
                // シェル機能を使用しない場合は「false」
                UseShellExecute = false,
                // コンソールを開かない場合は「true」
                CreateNoWindow = true
            };

            // コマンド実行
            Process.Start(psi);
            // アプリケーションを終了する
            Application.Exit();
            // 再起動ボタンを格納
            DialogResult = DialogResult.OK;
            // ウィンドウを閉じる
            Close();
        }

        private void BtnLaterReboot_Click(object sender, EventArgs e)
        {
            // ウィンドウを閉じる
            DialogResult = DialogResult.Cancel;
            // Close alone does not stop this timer. If the form is only hidden, as after
            // ShowDialog, it would keep ticking and still call Reboot when the count runs out.
            RebootTimer.Stop();
            Close();
        }

        private void RebootTimer_Tick(object sender, EventArgs e)
        {
            // With REBOOT_TIME at 60, the first tick shows 59. The 60th tick brings the count to 0
            // and reboots, so the label never shows 0.
            timeLeft--;
            if (timeLeft <= 0)
            {
                // Stopping the timer first means no later tick can call Reboot a second time while
                // the form closes.
                RebootTimer.Stop();
                Reboot();
                return;
            }
            TimerLabel.Text = timeLeft.ToString();
            // Refresh repaints the form at once instead of waiting for the next paint message.
            Refresh();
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
            components = new System.ComponentModel.Container();
            label1 = new Label();
            BtnRebootNow = new Button();
            BtnLaterReboot = new Button();
            RebootTimer = new System.Windows.Forms.Timer(components);
            TimerLabel = new Label();
            SuspendLayout();
            // 
            // label1
            // 
            label1.Font = new Font("MS UI Gothic", 12F, FontStyle.Regular, GraphicsUnit.Point, 128);
            label1.Location = new Point(12, 9);
            label1.Name = "label1";
            label1.Size = new Size(276, 72);
            label1.TabIndex = 0;
            label1.Text = "顔認証付きカードリーダアプリの起動には\r\nPCの再起動が必要です。\r\n（このまま操作が行われない場合には、\r\n     秒後に自動で再起動します）";
            // 
            // BtnRebootNow
            // 
            BtnRebootNow.Location = new System.Drawing.Point(15, 119);
            BtnRebootNow.Name = "BtnRebootNow";
            BtnRebootNow.Size = new System.Drawing.Size(121, 23);
            BtnRebootNow.TabIndex = 1;
            BtnRebootNow.Text = "今すぐ再起動";
            BtnRebootNow.UseVisualStyleBackColor = true;
            BtnRebootNow.Click += new System.EventHandler(BtnRebootNow_Click);
            // 
            // BtnLaterReboot
            // 
            BtnLaterReboot.Location = new System.Drawing.Point(167, 119);
            BtnLaterReboot.Name = "BtnLaterReboot";
            BtnLaterReboot.Size = new System.Drawing.Size(121, 23);
            BtnLaterReboot.TabIndex = 1;
            BtnLaterReboot.Text = "後で再起動";
            BtnLaterReboot.UseVisualStyleBackColor = true;
            BtnLaterReboot.Click += new System.EventHandler(BtnLaterReboot_Click);
            // 
            // RebootTimer
            // 
            RebootTimer.Interval = 1000;
            RebootTimer.Tick += new System.EventHandler(RebootTimer_Tick);
            // 
            // TimerLabel
            // 
            TimerLabel.BackColor = System.Drawing.Color.Transparent;
            TimerLabel.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            TimerLabel.Location = new System.Drawing.Point(13, 55);
            TimerLabel.Name = "TimerLabel";
            TimerLabel.Size = new System.Drawing.Size(26, 19);
            TimerLabel.TabIndex = 2;
            TimerLabel.Text = "60";
            TimerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // RebootMessageBox
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(300, 154);
            Controls.Add(TimerLabel);
            Controls.Add(BtnLaterReboot);
            Controls.Add(BtnRebootNow);
            Controls.Add(label1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Name = "RebootMessageBox";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "RebootMessageBox";
            TopMost = true;
            ResumeLayout(false);
        }

        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null!;

        Label label1 = null!;
        Button BtnRebootNow = null!;
        Button BtnLaterReboot = null!;
        /// <summary>
        /// The timer is created with the components container, so Dispose also disposes it.
        /// </summary>
        System.Windows.Forms.Timer RebootTimer = null!;
        Label TimerLabel = null!;
    }
}
