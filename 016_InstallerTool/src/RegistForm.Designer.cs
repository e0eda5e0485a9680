namespace InstallerTool
{
    partial class RegistForm
    {
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ddlDeviceName = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.BtnShowPasswd = new System.Windows.Forms.Button();
            this.TxtPassword = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.TxtLoginId = new System.Windows.Forms.TextBox();
            this.BtnRegist = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ddlDeviceName);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.BtnShowPasswd);
            this.groupBox1.Controls.Add(this.TxtPassword);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.TxtLoginId);
            this.groupBox1.Location = new System.Drawing.Point(10, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(376, 110);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "オンライン資格確認等連携ライブラリ 入力情報";
            // 
            // ddlDeviceName
            // 
            this.ddlDeviceName.Enabled = false;
            this.ddlDeviceName.Location = new System.Drawing.Point(74, 30);
            this.ddlDeviceName.Name = "ddlDeviceName";
            this.ddlDeviceName.Size = new System.Drawing.Size(245, 17);
            this.ddlDeviceName.TabIndex = 100;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 33);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(55, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "デバイス名";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "デバイスID";
            // 
            // BtnShowPasswd
            // 
            this.BtnShowPasswd.Location = new System.Drawing.Point(324, 81);
            this.BtnShowPasswd.Name = "BtnShowPasswd";
            this.BtnShowPasswd.Size = new System.Drawing.Size(46, 19);
            this.BtnShowPasswd.TabIndex = 4;
            this.BtnShowPasswd.Text = "表示";
            this.BtnShowPasswd.UseVisualStyleBackColor = true;
            this.BtnShowPasswd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BtnShowPassw_KeyDown);
            this.BtnShowPasswd.KeyUp += new System.Windows.Forms.KeyEventHandler(this.BtnShowPassw_KeyUp);
            this.BtnShowPasswd.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BtnShowPassw_MouseDown);
            this.BtnShowPasswd.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BtnShowPassw_MouseUp);
            // 
            // TxtPassword
            // 
            this.TxtPassword.Location = new System.Drawing.Point(74, 81);
            this.TxtPassword.Name = "TxtPassword";
            this.TxtPassword.Size = new System.Drawing.Size(245, 19);
            this.TxtPassword.TabIndex = 3;
            this.TxtPassword.UseSystemPasswordChar = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 84);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "パスワード";
            // 
            // TxtLoginId
            // 
            this.TxtLoginId.Location = new System.Drawing.Point(74, 56);
            this.TxtLoginId.Name = "TxtLoginId";
            this.TxtLoginId.Size = new System.Drawing.Size(245, 19);
            this.TxtLoginId.TabIndex = 2;
            // 
            // BtnRegist
            // 
            this.BtnRegist.Location = new System.Drawing.Point(311, 126);
            this.BtnRegist.Name = "BtnRegist";
            this.BtnRegist.Size = new System.Drawing.Size(75, 23);
            this.BtnRegist.TabIndex = 99;
            this.BtnRegist.Text = "登録";
            this.BtnRegist.UseVisualStyleBackColor = true;
            this.BtnRegist.Click += new System.EventHandler(this.BtnRegist_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Location = new System.Drawing.Point(230, 126);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(75, 23);
            this.BtnCancel.TabIndex = 99;
            this.BtnCancel.Text = "キャンセル";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // RegistForm
            // 
            this.AcceptButton = this.BtnRegist;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(399, 161);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnRegist);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximumSize = new System.Drawing.Size(415, 200);
            this.MinimumSize = new System.Drawing.Size(415, 200);
            this.Name = "RegistForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ログインID登録画面";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RegistForm_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox TxtPassword;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox TxtLoginId;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button BtnRegist;
        private System.Windows.Forms.Button BtnShowPasswd;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button BtnCancel;
        private readonly string VBUSCONTROL_EXE_PATH = @"C:\FaceAuthReader3\monitoring\VbusControl.exe";
        private readonly string VBUS_ON_COMMAND = "0";
        private readonly string VBUS_OFF_COMMAND = "1";
        private readonly uint SCARD_PARAMERROR_CODE = 0x81760001; //引数エラーのコード
        
        /// <summary>
        /// Vbusオン後の待ち時間(ミリ秒) App.configのWaitTime
        /// </summary>
        private readonly int VBUS_ON_WAITTIME = int.Parse(System.Configuration.ConfigurationManager.AppSettings["WaitTime"]);
        private System.Windows.Forms.Label ddlDeviceName;
    }
}
