/*
 * Provides a fixed-size, draggable settings window for an XML file's Timeout value and a button
 * that restarts an external application. readConfig loads the file into fXDoc and shows the first
 * Timeout element's text in the text box. btnApply_Click writes an integer from that box back into
 * the same fXDoc and saves it, so readConfig must succeed before Apply can work. btnToolExec_Click
 * kills running copies of the app at fAppFilePath and then starts it again.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using System.Diagnostics;

namespace FaceAuthReader
{
    public partial class ClearScreenSetting : Window
    {
        public MainThread fOwnerMain { get; set; }

        public MainWindow fOwner { get; set; }

        /// <summary>
        /// Holds the document loaded by readConfig; btnApply_Click edits and saves this same
        /// instance, so if it was never loaded Apply fails with an error that is only logged.
        /// </summary>
        public XDocument fXDoc { get; set; }

        private string fAppFilePath = "";
        private string fConfFilePath = "";

        /// <summary>
        /// Undoes any maximize so the window keeps the fixed size set in the constructor.
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e) {
            if (WindowState == WindowState.Maximized) {
                WindowState = WindowState.Normal;
            }
        }

        public ClearScreenSetting() {
            EvdeLio.ReaderLog.Debug("fAppFilePath={0}, fConfFilePath={1}", fAppFilePath, fConfFilePath);
            InitializeComponent();
            // Any left-button press on the window starts a drag, so the whole surface acts as a
            // move handle.
            this.MouseLeftButtonDown += (sender, e) => { DragMove(); };
            // Setting min and max to the designed size makes the window non-resizable.
            this.MaxWidth = this.Width;
            this.MinWidth = this.Width;
            this.MaxHeight = this.Height;
            this.MinHeight = this.Height;
        }

        public void setValue(string strVal) {
            try {
                // Queues the update on the window's dispatcher without waiting, so callers can be
                // on any thread; the catch only sees failures in queuing, not in the assignment
                // itself.
                this.Dispatcher.BeginInvoke(new Action(() => {
                    txtTimuout.Text = strVal;
                }));
            }
            catch (Exception ex) {
                EvdeLio.ReaderLog.Error("setValue Failed. msg=" + ex.ToString());
            }
        }

        public bool readConfig() {
            try {
                if (!File.Exists(fConfFilePath)) {
                    EvdeLio.ReaderLog.Warn("ClearScreen Config File Not Exists.");
                    return false;
                }

                fXDoc = XDocument.Load(fConfFilePath);
                // Descendants searches the whole tree; First throws when no Timeout element
                // exists, and the catch turns that into a false result.
                var eTime = fXDoc.Descendants("Timeout");
                setValue(eTime.First().Value);
                EvdeLio.ReaderLog.Info("Timeout value = " + txtTimuout.Text);
            }
            catch (Exception ex) {
                EvdeLio.ReaderLog.Warn("readConfig Failed. msg=" + ex.ToString());
                return false;
            }
            return true;
        }

        private void btnApply_Click(object sender, RoutedEventArgs e) {
            try {
                int iTime = 0;
                // Text that is not a whole number, e.g. "abc", leaves the file untouched, while
                // "30" is written back as 30.
                if (!Int32.TryParse(txtTimuout.Text, out iTime)) {
                    EvdeLio.ReaderLog.Warn("Ignored because not a numerical value. value=" + txtTimuout.Text);
                    return;
                }
                fXDoc.Root.Descendants("Timeout").First().SetValue(iTime);
                fXDoc.Save(fConfFilePath);
                EvdeLio.ReaderLog.Info("Timeout value = " + iTime);
            }
            catch (Exception ex) {
                EvdeLio.ReaderLog.Warn("btnApply_Click Failed. msg=" + ex.ToString());
            }
        }

        private void btnToolExec_Click(object sender, RoutedEventArgs e) {
            try {
                // The process name is the path's file name without extension, e.g. App.exe gives
                // App.
                String FaceAuth = Path.GetFileNameWithoutExtension(fAppFilePath);
                // Every matching process is killed and waited on, up to the configured time each,
                // before a new one is started; an exception anywhere skips the rest, including the
                // start.
                foreach (var p in Process.GetProcessesByName(FaceAuth)) {
                    EvdeLio.ReaderLog.Info("success to Kill start " + FaceAuth + " App.");
                    p.Kill();
                    p.WaitForExit(EvdeLio.Configure.DEF_PROCESS_EXIT_WAIT_TIME);
                    EvdeLio.ReaderLog.Info("success to stop " + FaceAuth + " App.");
                }
                // Process.Start returns null when it starts no new process, which is logged as a
                // failure rather than thrown.
                Process retProc = Process.Start(fAppFilePath);
                if (retProc == null) {
                    EvdeLio.ReaderLog.Warn("failed to start " + FaceAuth + " App.");
                }
                else {
                    EvdeLio.ReaderLog.Info("success to start " + FaceAuth + " App.");
                }
            }
            catch (Exception ex) {
                EvdeLio.ReaderLog.Warn("btnToolExec_Click Filed. msg=" + ex.ToString());
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e) {
            // Hides instead of closing so the same instance can be shown again.
            this.Hide();
        }

        private void Window_Closed(object sender, EventArgs e) { }
    }
}
