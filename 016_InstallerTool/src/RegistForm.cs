/*
 * Dialog that registers this terminal's card reader with the setup API. CardReaderOn is not called
 * inside the form. It runs VbusControl.exe with the on argument, sleeps for the WaitTime setting,
 * lists readers through ScardAccess and writes the chosen name into the ddlDeviceName label.
 * BtnRegist_Click sends that name with the typed device ID and password to ScardAccess.Setup. On
 * success it stores deviceId and readerName through RegistryEdit and closes with OK. Every close,
 * by either button or the window frame, passes through RegistForm_FormClosing, which runs
 * VbusControl.exe with the off argument.
 */
using Setup;
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;

namespace InstallerTool
{
    public partial class RegistForm : Form
    {
        /// <summary>
        /// VbusControl.exeがエラーなった場合
        /// </summary>
        private const int VBUSCONTROL_EXE_ERROR = -1;

        /// <summary>
        /// Field initializers run before this body, so a missing or non-numeric WaitTime app
        /// setting makes int.Parse throw when the form is constructed.
        /// </summary>
        public RegistForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// カードリーダの接続確認を行い
        /// 接続済みならVbusをオンにしてから
        /// 接続できるカードリーダを探し
        /// カードリーダの名前にセットする
        /// </summary>
        public void CardReaderOn()
        {
            // Vbus操作exeが存在しない場合
            if (!File.Exists(VBUSCONTROL_EXE_PATH))
            {
                Logger.WriteLog($"{Path.GetFileName(VBUSCONTROL_EXE_PATH)} が見つかりません. path=[{VBUSCONTROL_EXE_PATH}]");
                ddlDeviceName.Text = string.Empty;
                return;
            }
            
            // Vbusオン
            if (ExecApp(VBUSCONTROL_EXE_PATH, VBUS_ON_COMMAND) == VBUSCONTROL_EXE_ERROR)
            {
                // A failed power-on is only logged, and the wait and reader lookup still run. Only
                // an exit code of -1 counts as failure.
                Logger.WriteLog($"Vbusオン実行時に異常が発生", "ExecApp", null);
            }
            
            Logger.WriteLog($"Vbusオン後の待ち設定時間 = {VBUS_ON_WAITTIME}", "UsbDeviceCheck", null);
            // Blocks the calling thread for the whole WaitTime, and no reader lookup happens
            // before it ends.
            Thread.Sleep(VBUS_ON_WAITTIME);
            
            // リーダ情報取得
            var readerList = ScardAccess.GetReaderList();
            // A null or empty list leaves the device name empty, which is what BtnRegist_Click
            // would then send.
            if(readerList == null || !readerList.Any())
            {
                Logger.WriteLog("カードリーダ接続なし");
                ddlDeviceName.Text = string.Empty;
                return;
            }

            readerList.ForEach(r =>
            {
                Logger.WriteLog($"カードリーダ名[{r}].");
            });

            // （VID ・PID の順で取得した場合）２番目のカードリーダを取得する
            // （PID ・VID の順で取得した場合）１番目のカードリーダを取得する
            var reader = readerList.Count >= 2 ? readerList[1] : readerList[0];
            // Example: readers [A, B, C] give B, and a single reader [A] gives A.
            ddlDeviceName.Text = reader;
            Logger.WriteLog($"デバイス名に設定: [{reader}]");
        }

        /// <summary>
        /// Only TimeoutException is caught here, and the device ID check runs before any API call.
        /// </summary>
        private async void BtnRegist_Click(object sender, EventArgs e)
        {
            // ID,PSSWを取得
            var deviceId = TxtLoginId.Text;
            var password = TxtPassword.Text;

            // リーダ名を取得
            var deviceName = ddlDeviceName.Text;

            // 実施しているAPI名を設定
            var method = "regist";

            // デバイスIDの形式チェック
            if (!IsValidF0DeviceId(deviceId))
            {
                MessageBoxEx.Show(this, "デバイスIDの先頭2文字は「F0」である必要があります。");
                return;
            }
            Logger.WriteLog($"環境設定APIのSetupを実施します. [deviceId:{deviceId}][password:***][deviceName:{deviceName}][action:{method}]");
            try
            {
                (var ret, var rawCode) = await ScardAccess.Setup(deviceName, deviceId, password, method);

                // 環境設定APIのSetupの結果により本画面の結果を更新する
                var msg = EnvironmentSetup.GetMessage(rawCode);
                if (ret)
                {
                    // Registryへの登録
                    RegistryEdit.Regist(new List<Data>()
                    {
                        new Data("deviceId", deviceId, true),
                        new Data("readerName", deviceName, true),
                    });

                    MessageBoxEx.Show(this, "登録に成功しました。");

                    // 成功した場合はダイアログを閉じて終了する
                    this.DialogResult = DialogResult.OK;
                    // DialogResult is set first so the caller sees OK; Close also raises
                    // FormClosing, which powers the reader off.
                    this.Close();
                }
                else
                {
                    // The x4 format pads to at least four hex digits, so a full code such as
                    // 0x81760001 prints all eight.
                    Logger.WriteLog($"環境設定APIのSetupに失敗しました。{msg}ReturnCode:[0x{rawCode:x4}]", "Setup", null);
                    // The parameter-error code gets its own wording instead of msg, which for
                    // ParameterError would come from the ErrMsg906 key.
                    if(rawCode == SCARD_PARAMERROR_CODE)
                    {
                        MessageBoxEx.Show(this, $"既に登録されているデバイスIDです。【906：顔認証装置の予期せぬ設定処理エラー】【0x{rawCode:x4}】");
                    }
                    else
                    {
                        MessageBoxEx.Show(this, $"{msg}【0x{rawCode:x4}】");
                    }
                }
            }
            catch (TimeoutException toex)
            {
                Logger.WriteLog("環境設定APIのSetupでタイムアウトが発生しました。", "Setup", toex);
                MessageBoxEx.Show(this, "環境設定APIのSetupでタイムアウトが発生しました。");
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            // Same close path as on success, so the reader is powered off here too.
            this.Close();
        }


        /// <summary>
        /// Mouse down shows the password and mouse up masks it again. The key handlers do the same,
        /// so the text is visible only while the button is held.
        /// </summary>
        private void BtnShowPassw_MouseDown(object sender, MouseEventArgs e)
        {
            this.TxtPassword.UseSystemPasswordChar = false;
        }

        private void BtnShowPassw_MouseUp(object sender, MouseEventArgs e)
        {
            this.TxtPassword.UseSystemPasswordChar = true;
        }

        private void BtnShowPassw_KeyDown(object sender, KeyEventArgs e)
        {
            this.TxtPassword.UseSystemPasswordChar = false;
        }


        /// <summary>
        /// KeyUpイベント
        /// パスワードを再び伏せ字にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnShowPassw_KeyUp(object sender, KeyEventArgs e)
        {
            this.TxtPassword.UseSystemPasswordChar = true;
        }
        /// <summary>
        /// 画面終了時にリーダーの電源を切る
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RegistForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Vbus操作exeが存在しない場合
            if (!File.Exists(VBUSCONTROL_EXE_PATH))
            {
                // Without the exe nothing is done and the close goes ahead.
                return;
            }

            // Vbusオフ
            if (ExecApp(VBUSCONTROL_EXE_PATH, VBUS_OFF_COMMAND) == VBUSCONTROL_EXE_ERROR)
            {
                Logger.WriteLog($"Vbusオフ実行時に異常が発生", "ExecApp", null);
            }
        }

        private static bool IsValidF0DeviceId(string deviceId)
        {
            // Case-sensitive prefix test: F012 and F0 pass, while f012, F, an empty string and
            // null fail.
            return !string.IsNullOrEmpty(deviceId)
                && deviceId.Length >= 2
                && deviceId.StartsWith("F0");
        }

        /// <summary>
        /// VbusControl.exeを呼び出して
        /// カードリーダーの電源を操作する
        /// </summary>
        /// <param name="option">VbusControl.exe 0(オン) or 1(オフ) </param>
        /// <returns></returns>
        private int ExecApp(string path, string option = null)
        {
            // Starts the exe with no window and no shell, blocks until it exits and returns its
            // exit code.
            var process = new Process();
            process.StartInfo.FileName = path;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;

            // オプションがある場合はセットする
            if (option != null) process.StartInfo.Arguments = option;

            process.Start();

            // There is no timeout: if the exe never exits, the caller waits with it, and so does
            // the UI when this is called from a handler.
            process.WaitForExit();

            return process.ExitCode;
        }
    }
}
