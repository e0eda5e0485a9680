namespace FaceAuthReaderSettingTool
{
    partial class CustomMessageBox {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.btnOSReboot = new System.Windows.Forms.Button();
            this.btnAppExi = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnOSReboot
            // 
            this.btnOSReboot.Location = new System.Drawing.Point(13, 26);
            this.btnOSReboot.Name = "btnOSReboot";
            this.btnOSReboot.Size = new System.Drawing.Size(86, 42);
            this.btnOSReboot.TabIndex = 1;
            this.btnOSReboot.Text = "端末再起動";
            this.btnOSReboot.UseVisualStyleBackColor = true;
            this.btnOSReboot.Click += new System.EventHandler(this.btnOSReboot_Click);
            // 
            // btnAppExi
            // 
            this.btnAppExi.Location = new System.Drawing.Point(121, 26);
            this.btnAppExi.Name = "btnAppExi";
            this.btnAppExi.Size = new System.Drawing.Size(86, 42);
            this.btnAppExi.TabIndex = 2;
            this.btnAppExi.Text = "ツール終了";
            this.btnAppExi.UseVisualStyleBackColor = true;
            this.btnAppExi.Click += new System.EventHandler(this.btnAppExit_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(227, 26);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(86, 42);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // CustomMessageBox
            // 
            this.AcceptButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(326, 98);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAppExi);
            this.Controls.Add(this.btnOSReboot);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomMessageBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "終了確認";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnOSReboot;
        private System.Windows.Forms.Button btnAppExi;
        private System.Windows.Forms.Button btnCancel;
    }
}
