namespace FaceAuthReaderSettingTool
{
    partial class FaceAuthReaderSettingTool {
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
            this.gridMessageList = new System.Windows.Forms.DataGridView();
            this.btnRegistration = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridMessageList)).BeginInit();
            this.SuspendLayout();
            // 
            // gridMessageList
            // 
            this.gridMessageList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.gridMessageList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridMessageList.Location = new System.Drawing.Point(1, 35);
            this.gridMessageList.Name = "gridMessageList";
            this.gridMessageList.RowTemplate.Height = 21;
            this.gridMessageList.Size = new System.Drawing.Size(1087, 255);
            this.gridMessageList.TabIndex = 0;
            this.gridMessageList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridMessageList_CellContentClick_1);
            // 
            // btnRegistration
            // 
            this.btnRegistration.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRegistration.Location = new System.Drawing.Point(972, 296);
            this.btnRegistration.Name = "btnRegistration";
            this.btnRegistration.Size = new System.Drawing.Size(94, 38);
            this.btnRegistration.TabIndex = 1;
            this.btnRegistration.Text = "登録";
            this.btnRegistration.UseVisualStyleBackColor = true;
            this.btnRegistration.Click += new System.EventHandler(this.btnRegistration_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "画面メッセージ編集";
            // 
            // FaceAuthReaderSettingTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1089, 346);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnRegistration);
            this.Controls.Add(this.gridMessageList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "FaceAuthReaderSettingTool";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FaceAuthReaderSettingTool";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FaceAuthReaderSettingTool_FormClosing);
            this.Load += new System.EventHandler(this.frmMessageEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridMessageList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView gridMessageList;
        private System.Windows.Forms.Button btnRegistration;
        private System.Windows.Forms.Label label1;
    }
}
