/*
 * Provides a manual test form that pushes values into the owning MainWindow. A user picks a mode
 * or status from a combo box, or types a face verification result, version or error message, then
 * presses the matching button to call the MainWindow setter. On Load the combo boxes are bound to
 * fixed key/text arrays, and each button handler maps the selected Key back to an
 * EvdeLio.CommConst value. fOwner must be assigned before any button is pressed, because every
 * handler calls through it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FaceAuthReader
{
    public partial class MainWindowTestForm : Form
    {
        public MainWindowTestForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Target of every button handler; whoever creates the form sets it.
        /// </summary>
        public MainWindow fOwner { get; set; }

        /// <summary>
        /// Key is what button1_Click switches on; entry 0 with empty text is a do-nothing choice.
        /// </summary>
        KeyValuePair<int, string>[] kMode = {
            new KeyValuePair<int, string>(0,""),
            new KeyValuePair<int, string>(1,"PROCESS_MODE_UNMANNED"),
            new KeyValuePair<int, string>(2,"PROCESS_MODE_PIN"),
            new KeyValuePair<int, string>(3,"PROCESS_MODE_VISUALLY")
        };

        /// <summary>
        /// Keys 1 to 7 map one-to-one onto DEF_APP_STAUTS values in button2_Click; key 0 does
        /// nothing.
        /// </summary>
        KeyValuePair<int, string>[] kStatus = {
            new KeyValuePair<int, string>(0,""),
            new KeyValuePair<int, string>(1,"STATUS_NONE"),
            new KeyValuePair<int, string>(2,"STATUS_OK"),
            new KeyValuePair<int, string>(3,"STANDBY_SCREEN"),
            new KeyValuePair<int, string>(4,"STANDBY_SCREEN_OUTSIDE"),
            new KeyValuePair<int, string>(5,"STATUS_NO"),
            new KeyValuePair<int, string>(6,"ABNORMALITY_LIGHT"),
            new KeyValuePair<int, string>(7,"ABNORMALITY_HEAVY")
        };

        private void button1_Click(object sender, EventArgs e) {
            // SelectedItem is the bound KeyValuePair itself, so the switch uses its Key rather
            // than the display text.
            var mode = (KeyValuePair<int, string>)cmbMode.SelectedItem;
            switch (mode.Key) {
                case  0: //""
                    break;
                case  1: //"PROCESS_MODE_UNMANNED"
                    fOwner.setProcessMode(EvdeLio.CommConst.DEF_PROCESS_MODE.MODE_UNMANNED);
                    break;
                case  2: //"PROCESS_MODE_PIN"
                    fOwner.setProcessMode(EvdeLio.CommConst.DEF_PROCESS_MODE.MODE_PIN);
                    break;
                case  3: //"PROCESS_MODE_VISUALLY"
                    fOwner.setProcessMode(EvdeLio.CommConst.DEF_PROCESS_MODE.MODE_VISUALLY);
                    break;
            }
        }

        private void button2_Click(object sender, EventArgs e) {
            // For example, choosing STANDBY_SCREEN gives Key 3, which sends
            // DEF_APP_STAUTS.STANDBY_SCREEN.
            var status = (KeyValuePair<int, string>)cmbCondition.SelectedItem;
            switch (status.Key) {
                case  0: //""
                    break;
                case  1: //"STATUS_NONE"
                    fOwner.setMainStatus(EvdeLio.CommConst.DEF_APP_STAUTS.STATUS_NONE);
                    break;
                case  2: //"STATUS_OK"
                    fOwner.setMainStatus(EvdeLio.CommConst.DEF_APP_STAUTS.STATUS_OK);
                    break;
                case  3: //"STANDBY_SCREEN"
                    fOwner.setMainStatus(EvdeLio.CommConst.DEF_APP_STAUTS.STANDBY_SCREEN);
                    break;
                case  4: //"STANDBY_SCREEN_OUTSIDE"
                    fOwner.setMainStatus(EvdeLio.CommConst.DEF_APP_STAUTS.STANDBY_SCREEN_OUTSIDE);
                    break;
                case  5: //"STATUS_NO"
                    fOwner.setMainStatus(EvdeLio.CommConst.DEF_APP_STAUTS.STATUS_NO);
                    break;
                case  6: //"ABNORMALITY_LIGHT"
                    fOwner.setMainStatus(EvdeLio.CommConst.DEF_APP_STAUTS.ABNORMALITY_LIGHT);
                    break;
                case  7: //"ABNORMALITY_HEAVY"
                    fOwner.setMainStatus(EvdeLio.CommConst.DEF_APP_STAUTS.ABNORMALITY_HEAVY);
                    break;
            }
        }

        private void button3_Click(object sender, EventArgs e) {
            // Passes the typed text through as it is; nothing is checked here.
            fOwner.setFaceVerify(txtAnswer.Text);
        }

        private void button4_Click(object sender, EventArgs e) {
            fOwner.setAppVer(txtVer.Text);
        }

        private void button5_Click(object sender, EventArgs e) {
            fOwner.setErrorMessage(txtArea.Text);
        }

        private void MainWindowTestForm_Load(object sender, EventArgs e) {
            // Binding shows each Value as text and exposes Key as SelectedValue; the designer also
            // wires this handler to cmbCondition's SelectedIndexChanged, so these bindings are
            // reapplied whenever that selection changes.
            cmbMode.DataSource = kMode;
            cmbMode.DisplayMember = "Value";
            cmbMode.ValueMember = "Key";

            cmbCondition.DataSource = kStatus;
            cmbCondition.DisplayMember = "Value";
            cmbCondition.ValueMember = "Key";
        }
    }
}
