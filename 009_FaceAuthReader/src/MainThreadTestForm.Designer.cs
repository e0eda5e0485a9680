namespace FaceAuthReader
{
    partial class MainThreadTestForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.cmbMainEvents = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.mainConsole = new System.Windows.Forms.RichTextBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.DiseasesDispFlg = new System.Windows.Forms.CheckBox();
            this.HealthDispFlg = new System.Windows.Forms.CheckBox();
            this.PharmDispFlg = new System.Windows.Forms.CheckBox();
            this.specificDiseasesCertificateInfo = new System.Windows.Forms.CheckBox();
            this.onShikakuComboBox = new System.Windows.Forms.ComboBox();
            this.onShikakuLabel = new System.Windows.Forms.Label();
            this.nameLabel = new System.Windows.Forms.Label();
            this.identifierLabel = new System.Windows.Forms.Label();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.identifierTextBox = new System.Windows.Forms.TextBox();
            this.autoModeCheckBox = new System.Windows.Forms.CheckBox();
            this.modeComboBox = new System.Windows.Forms.ComboBox();
            this.EjectButton = new System.Windows.Forms.Button();
            this.DiagnosisDispFlg = new System.Windows.Forms.CheckBox();
            this.groupBox6.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbMainEvents
            // 
            this.cmbMainEvents.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMainEvents.FormattingEnabled = true;
            this.cmbMainEvents.Location = new System.Drawing.Point(98, 301);
            this.cmbMainEvents.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.cmbMainEvents.Name = "cmbMainEvents";
            this.cmbMainEvents.Size = new System.Drawing.Size(454, 20);
            this.cmbMainEvents.TabIndex = 61;
            this.cmbMainEvents.SelectedIndexChanged += new System.EventHandler(this.cmbMainEvents_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(18, 304);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 12);
            this.label4.TabIndex = 60;
            this.label4.Text = "イベントトリガ：";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(16, 334);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(54, 12);
            this.label11.TabIndex = 60;
            this.label11.Text = "確認エリア";
            // 
            // mainConsole
            // 
            this.mainConsole.Location = new System.Drawing.Point(18, 354);
            this.mainConsole.Name = "mainConsole";
            this.mainConsole.ReadOnly = true;
            this.mainConsole.Size = new System.Drawing.Size(680, 95);
            this.mainConsole.TabIndex = 59;
            this.mainConsole.Text = "";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.label6);
            this.groupBox6.Location = new System.Drawing.Point(18, 12);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(680, 120);
            this.groupBox6.TabIndex = 61;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "電源制御";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(9, 26);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(179, 12);
            this.label6.TabIndex = 0;
            this.label6.Text = "電源制御で準備必要ならここで用意";
            // 
            // DiseasesDispFlg
            // 
            this.DiseasesDispFlg.AutoSize = true;
            this.DiseasesDispFlg.Location = new System.Drawing.Point(20, 137);
            this.DiseasesDispFlg.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.DiseasesDispFlg.Name = "DiseasesDispFlg";
            this.DiseasesDispFlg.Size = new System.Drawing.Size(364, 16);
            this.DiseasesDispFlg.TabIndex = 62;
            this.DiseasesDispFlg.Text = "特定疾病療養受療証情報閲覧同意の確認有無(初期化応答で適用)";
            this.DiseasesDispFlg.UseVisualStyleBackColor = true;
            // 
            // HealthDispFlg
            // 
            this.HealthDispFlg.AutoSize = true;
            this.HealthDispFlg.Location = new System.Drawing.Point(20, 155);
            this.HealthDispFlg.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.HealthDispFlg.Name = "HealthDispFlg";
            this.HealthDispFlg.Size = new System.Drawing.Size(304, 16);
            this.HealthDispFlg.TabIndex = 63;
            this.HealthDispFlg.Text = "特定健診情報閲覧同意の確認有無(初期化応答で適用)";
            this.HealthDispFlg.UseVisualStyleBackColor = true;
            // 
            // PharmDispFlg
            // 
            this.PharmDispFlg.AutoSize = true;
            this.PharmDispFlg.Location = new System.Drawing.Point(20, 174);
            this.PharmDispFlg.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.PharmDispFlg.Name = "PharmDispFlg";
            this.PharmDispFlg.Size = new System.Drawing.Size(280, 16);
            this.PharmDispFlg.TabIndex = 64;
            this.PharmDispFlg.Text = "薬剤情報閲覧同意の確認有無(初期化応答で適用)";
            this.PharmDispFlg.UseVisualStyleBackColor = true;
            // 
            // specificDiseasesCertificateInfo
            // 
            this.specificDiseasesCertificateInfo.AutoSize = true;
            this.specificDiseasesCertificateInfo.Location = new System.Drawing.Point(20, 210);
            this.specificDiseasesCertificateInfo.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.specificDiseasesCertificateInfo.Name = "specificDiseasesCertificateInfo";
            this.specificDiseasesCertificateInfo.Size = new System.Drawing.Size(452, 16);
            this.specificDiseasesCertificateInfo.TabIndex = 65;
            this.specificDiseasesCertificateInfo.Text = "特定疾病療養受療証情報の設定状況有無(PIN無認証、PIN有認証、目視確認で適用)";
            this.specificDiseasesCertificateInfo.UseVisualStyleBackColor = true;
            // 
            // onShikakuComboBox
            // 
            this.onShikakuComboBox.FormattingEnabled = true;
            this.onShikakuComboBox.Location = new System.Drawing.Point(76, 279);
            this.onShikakuComboBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.onShikakuComboBox.Name = "onShikakuComboBox";
            this.onShikakuComboBox.Size = new System.Drawing.Size(476, 20);
            this.onShikakuComboBox.TabIndex = 66;
            // 
            // onShikakuLabel
            // 
            this.onShikakuLabel.AutoSize = true;
            this.onShikakuLabel.Location = new System.Drawing.Point(18, 284);
            this.onShikakuLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.onShikakuLabel.Name = "onShikakuLabel";
            this.onShikakuLabel.Size = new System.Drawing.Size(41, 12);
            this.onShikakuLabel.TabIndex = 67;
            this.onShikakuLabel.Text = "復帰値";
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(83, 233);
            this.nameLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(243, 12);
            this.nameLabel.TabIndex = 68;
            this.nameLabel.Text = "氏名(PIN無認証、PIN有認証、目視確認で適用)";
            // 
            // identifierLabel
            // 
            this.identifierLabel.AutoSize = true;
            this.identifierLabel.Location = new System.Drawing.Point(83, 254);
            this.identifierLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.identifierLabel.Name = "identifierLabel";
            this.identifierLabel.Size = new System.Drawing.Size(337, 12);
            this.identifierLabel.TabIndex = 69;
            this.identifierLabel.Text = "資格確認情報の識別子(PIN無認証、PIN有認証、目視確認で適用)";
            // 
            // nameTextBox
            // 
            this.nameTextBox.Location = new System.Drawing.Point(20, 228);
            this.nameTextBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(62, 19);
            this.nameTextBox.TabIndex = 70;
            this.nameTextBox.Text = "タナカ ハナコ";
            // 
            // identifierTextBox
            // 
            this.identifierTextBox.Location = new System.Drawing.Point(20, 249);
            this.identifierTextBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.identifierTextBox.Name = "identifierTextBox";
            this.identifierTextBox.Size = new System.Drawing.Size(62, 19);
            this.identifierTextBox.TabIndex = 71;
            this.identifierTextBox.Text = "identifier";
            // 
            // autoModeCheckBox
            // 
            this.autoModeCheckBox.AutoSize = true;
            this.autoModeCheckBox.Checked = true;
            this.autoModeCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.autoModeCheckBox.Location = new System.Drawing.Point(91, 331);
            this.autoModeCheckBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.autoModeCheckBox.Name = "autoModeCheckBox";
            this.autoModeCheckBox.Size = new System.Drawing.Size(248, 16);
            this.autoModeCheckBox.TabIndex = 72;
            this.autoModeCheckBox.Text = "受信したメッセージに対する応答を自動的に行う";
            this.autoModeCheckBox.UseVisualStyleBackColor = true;
            // 
            // modeComboBox
            // 
            this.modeComboBox.FormattingEnabled = true;
            this.modeComboBox.Items.AddRange(new object[] {
            "無人運転モード",
            "暗証番号認証固定モード",
            "目視確認モード"});
            this.modeComboBox.Location = new System.Drawing.Point(551, 325);
            this.modeComboBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.modeComboBox.Name = "modeComboBox";
            this.modeComboBox.Size = new System.Drawing.Size(147, 20);
            this.modeComboBox.TabIndex = 73;
            this.modeComboBox.SelectedIndexChanged += new System.EventHandler(this.modeComboBox_SelectedIndexChanged);
            // 
            // EjectButton
            // 
            this.EjectButton.Location = new System.Drawing.Point(557, 301);
            this.EjectButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.EjectButton.Name = "EjectButton";
            this.EjectButton.Size = new System.Drawing.Size(140, 19);
            this.EjectButton.TabIndex = 74;
            this.EjectButton.Text = "イジェクト通知";
            this.EjectButton.UseVisualStyleBackColor = true;
            this.EjectButton.Click += new System.EventHandler(this.EjectButton_Click);
            // 
            // DiagnosisDispFlg
            // 
            this.DiagnosisDispFlg.AutoSize = true;
            this.DiagnosisDispFlg.Location = new System.Drawing.Point(20, 192);
            this.DiagnosisDispFlg.Margin = new System.Windows.Forms.Padding(2);
            this.DiagnosisDispFlg.Name = "DiagnosisDispFlg";
            this.DiagnosisDispFlg.Size = new System.Drawing.Size(280, 16);
            this.DiagnosisDispFlg.TabIndex = 75;
            this.DiagnosisDispFlg.Text = "受診情報閲覧同意の確認有無(初期化応答で適用)";
            this.DiagnosisDispFlg.UseVisualStyleBackColor = true;
            // 
            // MainThreadTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(715, 470);
            this.Controls.Add(this.DiagnosisDispFlg);
            this.Controls.Add(this.EjectButton);
            this.Controls.Add(this.modeComboBox);
            this.Controls.Add(this.autoModeCheckBox);
            this.Controls.Add(this.identifierTextBox);
            this.Controls.Add(this.nameTextBox);
            this.Controls.Add(this.identifierLabel);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.onShikakuLabel);
            this.Controls.Add(this.onShikakuComboBox);
            this.Controls.Add(this.specificDiseasesCertificateInfo);
            this.Controls.Add(this.PharmDispFlg);
            this.Controls.Add(this.HealthDispFlg);
            this.Controls.Add(this.DiseasesDispFlg);
            this.Controls.Add(this.cmbMainEvents);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.mainConsole);
            this.Name = "MainThreadTestForm";
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbMainEvents;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.RichTextBox mainConsole;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox DiseasesDispFlg;
        private System.Windows.Forms.CheckBox HealthDispFlg;
        private System.Windows.Forms.CheckBox PharmDispFlg;
        private System.Windows.Forms.CheckBox specificDiseasesCertificateInfo;
        private System.Windows.Forms.ComboBox onShikakuComboBox;
        private System.Windows.Forms.Label onShikakuLabel;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.Label identifierLabel;
        private System.Windows.Forms.TextBox nameTextBox;
        private System.Windows.Forms.TextBox identifierTextBox;
        private System.Windows.Forms.CheckBox autoModeCheckBox;
        private System.Windows.Forms.ComboBox modeComboBox;
        private System.Windows.Forms.Button EjectButton;
        private System.Windows.Forms.CheckBox DiagnosisDispFlg;
    }
}
