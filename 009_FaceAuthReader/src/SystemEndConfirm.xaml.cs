/*
 * Provides a fixed-size, draggable confirmation window for ending processing. Yes sets the shared
 * endFlag on the MainThread owner, No only hides, and a real close clears the main window's final
 * answer, so both fOwnerMain and fOwner must be set before use.
 */
using System;
using System.Windows;

namespace FaceAuthReader
{
    public partial class SystemEndConfirm : Window
    {
        public MainThread fOwnerMain { get; set; }

        public IMainWindow fOwner { get; set; }

        private void Window_StateChanged(object sender, EventArgs e) {
            if (WindowState == WindowState.Maximized) {
                WindowState = WindowState.Normal;
            }
        }

        public SystemEndConfirm() {
            InitializeComponent();
            this.MouseLeftButtonDown += (sender, e) => { DragMove(); };
            this.MaxWidth = this.Width;
            this.MinWidth = this.Width;
            this.MaxHeight = this.Height;
            this.MinHeight = this.Height;
        }

        private void btnYes_Click(object sender, RoutedEventArgs e) {
            //処理終了
            fOwnerMain.endFlag = true;
            // Hidden rather than closed after setting the flag, so Window_Closed does not run on
            // this path.
            this.Hide();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e) {
            this.Hide();
        }

        private void Window_Closed(object sender, EventArgs e) {
            // Runs only on a real close, never on Hide, and needs fOwner to be set.
            fOwner.fFinalAnswer = null;
        }
    }
}
