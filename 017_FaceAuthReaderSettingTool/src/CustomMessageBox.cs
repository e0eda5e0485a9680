/*
 * Asks how to leave the tool. Each of the three buttons logs its press, sets DialogResult (Yes for
 * reboot, No for tool exit, Cancel to stay) and closes the dialog, so the caller reads the choice
 * from ShowDialog.
 */
namespace FaceAuthReaderSettingTool
{
    public partial class CustomMessageBox:System.Windows.Forms.Form
    {
        /// <summary>
        /// 終了確認画面
        /// </summary>
        public CustomMessageBox()
        {
            this.InitializeComponent();

            // サイズを固定
            MaximumSize = this.Size;
            // Setting both bounds to the size after layout stops any resizing of the dialog.
            MinimumSize = this.Size;

            // 最大化、最小化ボタンを無効
            this.MaximizeBox = false;
            this.MinimizeBox = false;
        }

        private void btnOSReboot_Click(object sender, System.EventArgs e)
        {
            EvdeLio.ReaderLog.Info("PC再起動ボタン押下");
            this.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.Close();
        }

        private void btnAppExit_Click(object sender, System.EventArgs e)
        {
            EvdeLio.ReaderLog.Info("APP終了ボタン押下");
            this.DialogResult = System.Windows.Forms.DialogResult.No;
            this.Close();
        }


        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            EvdeLio.ReaderLog.Info("キャンセルボタン押下");
            // Cancel is also the form's AcceptButton, so pressing Enter lands here.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
    }
}
