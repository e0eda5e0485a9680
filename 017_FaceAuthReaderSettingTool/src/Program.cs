/*
 * Runs the settings form as the application's main window on an STA thread, after enabling visual
 * styles.
 */
using System;
using System.Windows.Forms;

namespace FaceAuthReaderSettingTool {
    internal static class Program {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FaceAuthReaderSettingTool());
        }
    }
}
