/*
 * Runs the device-side update step in the background and then launches the updater. Run clears
 * leftover backup folders and checks for a completion marker in the download folder. If the marker
 * is present, it moves the downloaded content into a temp folder and stops the fan-watching tool.
 * It then installs the update app only when its latest version differs from the installed one, and
 * rolls back on any exception. Two success flags record the install and the tool stop;
 * StartUpdateApp turns them into empty flag files before it starts updater.exe, and
 * Application.Exit then ends the message loop. The USB connection checks, which power-cycle the
 * bus and compare registry names with present devices, are not called from Run.
 */
using EvdeLio.Util;
using HardwareDriver;
using MediaFoundation;
using Microsoft.Win32;
using Setup;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MonitoringTool
{
    /// <summary>
    /// Each instance reads its settings once, when its field initializers run, so settings changed
    /// after construction are not seen by that instance.
    /// </summary>
    public class Monitoring
    {
        #region Fields
        /// <summary>
        /// Number of bus power cycles ConnectCheck tries; a value of 0 or less makes it try none.
        /// </summary>
        private int MAX_RETRY = Properties.Settings.Default.MaxRetry;
        /// <summary>
        /// Only this exact exit code is logged as a bus-control failure; any other non-zero code
        /// counts as a normal return.
        /// </summary>
        private static int VBUSCONTROL_EXE_ERROR = -1;  // VbusControlの戻り値 = 実行中の致命的なエラー

        /// <summary>
        /// The bus-control executable is run with one of the two command strings below as its only
        /// argument.
        /// </summary>
        private string VBUSCONTROL_EXE_PATH = "C:\\FaceAuthReader3\\monitoring\\VbusControl.exe";
        private string VBUS_ON_COMMAND = "0";
        private int VBUS_ON_WAITTIME = Properties.Settings.Default.VbusOnWaitTime;
        private string VBUS_OFF_COMMAND = "1";
        private int VBUS_OFF_WAITTIME = Properties.Settings.Default.VbusOffWaitTime;
        private int USBRESET_WAITTIME = Properties.Settings.Default.ResetWaitTime;
        /// <summary>
        /// Each flag turns one device check in UsbDeviceCheck on or off; a disabled check leaves
        /// the result untouched.
        /// </summary>
        private bool FACE_CAMERA_CHECK_FLAG = Properties.Settings.Default.FaceCameraCheck;
        private bool OCR_CAMERA_CHECK_FLAG = Properties.Settings.Default.OCRCameraCheck;
        private bool NFC1_CHECK_FLAG = Properties.Settings.Default.NFC1Check;
        private bool NFC2_CHECK_FLAG = Properties.Settings.Default.NFC2Check;
        private bool TENKEY_CHECK_FLAG = Properties.Settings.Default.TenkeyCheck;
        private bool AUDIOCODEC_CHECK_FLAG = Properties.Settings.Default.AudioCodecCheck;

        /// <summary>
        /// Value names read under SUBKEY in the 64-bit HKLM view by GetValue; each should hold the
        /// name of one device.
        /// </summary>
        private static string FACE_CAMERA_NAME_KEY = "HW_DeviceNameFaceCamera";    // レジストリの「顔認証カメラのデバイス名」のキー」
        private static string OCR_CAMERA_NAME_KEY = "HW_DeviceNameOcrCamera";      // レジストリの「OCRカメラのデバイス名」のキー」
        private static string NFC1_NAME_KEY = "HW_DeviceNameNfc1";                 // レジストリの「Deviceのパス名NFC1」のキー」
        private static string NFC2_NAME_KEY = "HW_DeviceNameNfc2";                 // レジストリの「Deviceのパス名NFC2」のキー」
        private static string TENKEY_NAME_KEY = "HW_DeviceName10Key";              // レジストリの「テンキーのデバイス名」のキー」
        private static string AUDIOCODEC_NAME_KEY = "HW_DeviceNameAudioCodec";     // レジストリの「オーディオコーデックのデバイス名」のキー」

        /// <summary>
        /// Shared by all device checks; UsbDeviceCheck refreshes its list before any lookup runs.
        /// </summary>
        private DeviceManager _deviceManager = new DeviceManager();     // Deviceクラスのインスタンス作成
        /// <summary>
        /// Registry path under HKLM that holds the device-name values.
        /// </summary>
        private static string SUBKEY = "Software\\Lorvolin\\FaceAuthReader\\Settings";

        /// <summary>
        /// If this batch file is missing, StopFANWatchingProcess returns 0 and the update goes
        /// ahead.
        /// </summary>
        private const string STOP_FAN_WATCHING_TOOL_FILE_NAME = @"C:\FaceAuthReader3\bin\Tools\FanWatchingTool\StopFanWatchingTool.bat";   // FAN監視ツールのプロセス停止バッチファイル名
        #endregion

        /// <summary>
        /// Returns at once; the work runs on a thread-pool task, while Main's Application.Run keeps
        /// the message loop going until the task calls Application.Exit.
        /// </summary>
        public void Run()
        {
            // Running off the UI thread keeps the message panel responsive during the long file
            // and process work below.
            Task.Run(() =>
            {
                Logger.WriteLog("!!! Monitoring Run Start !!!", "Run");

                // Any exception before StartUpdateApp, for example from CopyUpdateFolder, is
                // caught by the outer handler, so the updater is then not started at all.
                try
                {
                    MessagePanel.Instance.SetText("顔認証付きカードリーダーのアップデート確認中" + Environment.NewLine +
                        "PCや顔認証付きカードリーダーの終了・再起動等をしないでください");

                    //主にバックアップが失敗して、バックアップフォルダが不要に残留してしまった際のフォルダ削除処理
                    CleaningBackupFolder();
                    // アップデートアプリの更新処理は成功しているか
                    bool isUpdAppUpdated = true;
                    // FAN監視ツールの停止処理は成功しているか
                    bool isFanWatchingToolStopped = true;
                    //Completeが存在していれば、アップデートを実行する
                    if (ExistsComplete())
                    {
                        // From here on, the content of the download folder is moved into temp,
                        // except for the completion marker file.
                        Logger.WriteLog($"共有(配信) [share/download] フォルダ内のファイルを、更新用の一時フォルダ [temp] に移動します", "CopyUpdateFolder");
                        //updateファイルを一時フォルダに移動
                        CopyUpdateFolder();

                        #region アップデート前に、FAN監視ツールのプロセスを停止する
                        // A non-zero result skips the whole install and sets the fan-tool flag to
                        // false; a missing batch file counts as 0.
                        if (StopFANWatchingProcess(STOP_FAN_WATCHING_TOOL_FILE_NAME) == 0)
                        {
                            //インストールファイルを探す
                            SetupBase wipe = SetupBase.CreateUpdater<UpdateAppSetup>();
                            // When no zip is found, nothing is installed, but both flags stay true
                            // and the updater is still started.
                            if (wipe.FindZipFile())
                            {
                                Logger.WriteLog("アップデートアプリの ZIP ファイルが見つかりました.", "Run");

                                //インストール予定のセットアップを取得
                                SetupList setups = new SetupList()
                                {
                                    wipe
                                };

                                //インストールを実行
                                try
                                {
                                    // The install runs only if the current version can be read and
                                    // differs from the latest one. If the current version cannot
                                    // be read, nothing is installed and no failure flag is set.
                                    Logger.WriteLog("アップデートアプリのバージョンを確認します.", "Run");
                                    // The version key enum is cast between two enum types, so the
                                    // two enums must share the same underlying value for this key.
                                    var latestVersion = VersionInfoAccess.GetLatestVersion((RegistryEdit.VersionKey)Constant.VersionKey.FaceAuthUpdapp);
                                    Logger.WriteLog($"最新バージョン:{latestVersion}.", "Run");

                                    if (RegistryEdit.TryGetCurrentVersion((RegistryEdit.VersionKey)Constant.VersionKey.FaceAuthUpdapp, out uint verCurrenUpdApp))
                                    {
                                        Logger.WriteLog($"現行バージョン:{verCurrenUpdApp}.", "Run");

                                        // Any difference triggers the install, including a latest
                                        // version that is lower than the current one; the order
                                        // backup, unzip, run, delete backup lets Rollback restore
                                        // from the backup if a later step throws.
                                        if (latestVersion != verCurrenUpdApp)
                                        {
                                            // The panel text switches from the checking message to
                                            // the updating message only when an install really
                                            // starts.
                                            MessagePanel.Instance.SetText("顔認証付きカードリーダーのアップデート中" + Environment.NewLine +
                                                "PCや顔認証付きカードリーダーの終了・再起動等をしないでください");

                                            //バックアップ
                                            setups.Backup();

                                            //インストールファイルを展開
                                            setups.Unzip();

                                            //インストールを実行
                                            setups.RunAll();

                                            //バックアップ先を削除
                                            setups.DeleteBackup();
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    //ログ
                                    Logger.WriteLog("エラーが発生しました。", "Run", e);

                                    //インストール失敗のロールバック処理を行う
                                    setups.Rollback();

                                    // アップデートアプリの更新処理に失敗した.
                                    isUpdAppUpdated = false;
                                }
                            }
                            else
                            {
                                // A missing zip is logged only and does not count as a failure.
                                Logger.WriteLog("アップデートアプリの ZIP ファイルが見つかりませんでした.", "Run");
                            }
                        }
                        else
                        {
                            // Both the install and the version check are skipped here, so the
                            // updater starts with the fan-tool failure flag set.
                            Logger.WriteLog($"FAN監視ツールのプロセス終了用batファイルの実行に失敗したため、アップデート処理を中断します。", "Run");
                            // FAN監視ツールの停止処理に失敗した
                            isFanWatchingToolStopped = false;
                        }
                        #endregion
                    }

                    //アップデートアプリを起動
                    StartUpdateApp(isUpdAppUpdated,    // アップデートアプリの更新処理は成功しているか
                        isFanWatchingToolStopped);      // FAN監視ツールの停止処理は成功しているか
                }
                catch (Exception e)
                {
                    //ログ
                    Logger.WriteLog("エラーが発生しました。", "Run", e);
                }
                // Reached on both the success path and the error path, so the process always ends
                // after one pass.
                Application.Exit();
            });
        }

        #region メソッド

        /// <summary> FAN監視ツールのプロセスを停止する </summary>
        /// <param name="fanWatchingToolFullPath">FAN監視ツールのプロセス停止バッチファイルのフルパス</param>
        /// <returns>正常終了時は0、異常終了時は0以外</returns>
        private int StopFANWatchingProcess(string fanWatchingToolFullPath)
        {
            // Returns the batch file's exit code, 0 for a missing file, or -1 on timeout or
            // exception.
            Logger.WriteLog($"FAN監視ツールのプロセスを終了します. batファイル=[{fanWatchingToolFullPath}]", nameof(StopFANWatchingProcess));

            // FAN監視ツールのプロセス停止バッチファイルの存在チェック
            if (File.Exists(fanWatchingToolFullPath) == false)
            {
                Logger.WriteLog($"FAN監視ツールのプロセスを終了するためのbatファイルが見つかりませんでした. batファイル=[{fanWatchingToolFullPath}]", nameof(StopFANWatchingProcess));
                // A missing file is treated as already stopped, so Run carries on with the
                // install.
                return 0;
            }

            // Any exception from starting the process or reading its output ends in -1, which Run
            // handles as a failed stop.
            try
            {
                Logger.WriteLog($"FAN監視ツールのプロセス終了用batファイルを実行します.", nameof(StopFANWatchingProcess));

                // プロセスのバッチファイルを実行
                using (var process = new Process())
                {
                    process.StartInfo.FileName = fanWatchingToolFullPath;
                    // Shell execute must be off for output redirection to work.
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    process.Start();

                    // バッチ実行で何かブロッキングされた場合でも、先に進められるように、60秒でタイムアウトする.
                    Task<string> stdoutTask = process.StandardOutput.ReadToEndAsync();
                    // Both streams are read asynchronously before the wait; if the batch filled an
                    // unread pipe buffer, it would block and the wait would only end by timeout.
                    Task<string> stderrTask = process.StandardError.ReadToEndAsync();
                    // Waits at most 60000 ms, that is 60 seconds.
                    bool exited = process.WaitForExit(60000);
                    if (exited == false)
                    {
                        Logger.WriteLog($"FAN監視ツールのプロセス終了用batファイルの実行がタイムアウトしました. batファイル=[{fanWatchingToolFullPath}]", nameof(StopFANWatchingProcess));
                        // The batch process is left running; only -1 is reported to the caller.
                        return -1;
                    }
                    // The process has exited, so these reads finish once the redirected streams
                    // are fully drained.
                    string stdout = stdoutTask.Result;
                    string stderr = stderrTask.Result;
                    Logger.WriteLog($"FAN監視ツールのプロセス終了用batファイルの実行結果: ExitCode=[{process.ExitCode}] StdOut=[{stdout}] StdErr=[{stderr}]", nameof(StopFANWatchingProcess));
                    // The batch file's own exit code is passed through unchanged, so any non-zero
                    // value stops the update in Run.
                    return process.ExitCode;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog($"FAN監視ツールのプロセスを終了するためのbatファイルの実行中にエラーが発生しました. batファイル=[{fanWatchingToolFullPath}]", nameof(StopFANWatchingProcess), ex);
                // Same result as a timeout, so Run treats any exception here as a failed stop.
                return -1;
            }
        }

        /// <summary> 接続チェック </summary>
        private void ConnectCheck()
        {
            // Each pass switches bus power on, checks the devices, and switches it off again. For
            // example, with MAX_RETRY = 3 and every check failing, this makes three full cycles
            // and then returns with no signal to the caller.
            for (int i = 1; i <= MAX_RETRY; i++)
            {
                // VbusをONにする  
                if (ExecApp(VBUSCONTROL_EXE_PATH, VBUS_ON_COMMAND) == VBUSCONTROL_EXE_ERROR)
                {
                    // A bus-control error is only logged; the wait and device check still follow.
                    Logger.WriteLog("Vbusオン実行時に異常が発生", "ExecApp");
                }

                //VbusをONにしたあとの起動待ち
                Logger.WriteLog("Vbusオン後の待ち設定時間 = " + VBUS_ON_WAITTIME.ToString(), "UsbDeviceCheck");
                // Waits are in milliseconds, taken from settings; devices need this time to
                // enumerate before UsbDeviceCheck looks for them.
                Thread.Sleep(VBUS_ON_WAITTIME);

                // USBカメラ、NFC、テンキー、オーディオコーデックの接続チェック
                bool busCheck = UsbDeviceCheck();

                // VbusをOFFにする  
                if (ExecApp(VBUSCONTROL_EXE_PATH, VBUS_OFF_COMMAND) == VBUSCONTROL_EXE_ERROR)
                {
                    Logger.WriteLog("Vbusオフ実行時に異常が発生", "ExecApp");
                }

                //VbusをOFFにしたあとの待ち設定
                Logger.WriteLog("Vbusオフ後の待ち設定時間 = " + VBUS_OFF_WAITTIME.ToString(), "UsbDeviceCheck");
                Thread.Sleep(VBUS_OFF_WAITTIME);

                // The result was taken before power-off, so success still switches the bus off and
                // waits before returning.
                if (busCheck == true)
                {
                    Logger.WriteLog(i.ToString() + "/" + MAX_RETRY.ToString() + "回目の接続チェック：成功" + " 端末接続確認処理を終了します", "ConnectCheck");
                    return;
                }
                else
                {
                    Logger.WriteLog(i.ToString() + "/" + MAX_RETRY.ToString() + "回目の接続チェック：失敗", "ConnectCheck");
                }

                //(やり直しの際)処理中で待っているアプリのためのWait
                Logger.WriteLog("端末の再起動待ち設定時間 = " + USBRESET_WAITTIME.ToString(), "ConnectCheck");
                // This extra wait runs only after a failed pass, including after the last one.
                Thread.Sleep(USBRESET_WAITTIME);
            }
        }

        #region USBデバイスチェック
        /// <summary> 端末のUSB_デバイスチェック </summary>   
        private bool UsbDeviceCheck()
        {
            // Starts true, and each enabled check can only set it to false. Every enabled check
            // runs even after an earlier one fails, so each failure is logged; with all flags off,
            // the result is true.
            bool result = true;

            // デバイスマネージャから情報をリストにいれる。
            _deviceManager.GetDeviceManagerList();

            // 各デバイスの存在チェック
            if (FACE_CAMERA_CHECK_FLAG == true)
            {
                // The list was refreshed just above, so the NFC, ten-key and codec lookups see the
                // devices present now; the camera checks instead query Media Foundation directly.
                FaceCameraCheck(ref result);    // 顔認証用Webカメラ
            }
            if (OCR_CAMERA_CHECK_FLAG == true)
            {
                OcrCameraCheck(ref result); // OCR用Webカメラ
            }
            if (NFC1_CHECK_FLAG == true)
            {
                NFC1Check(ref result);   // 第1NFCモジュール　　
            }
            if (NFC2_CHECK_FLAG == true)
            {
                NFC2Check(ref result);  // 第2NFCモジュール
            }
            if (TENKEY_CHECK_FLAG == true)
            {
                TenkeyCheck(ref result);    // テンキー
            }
            if (AUDIOCODEC_CHECK_FLAG == true)
            {
                AudioCodecCheck(ref result);    // オーディオコーデック
            }

            // 処理結果
            return result;

        }
        #endregion

        #region プロセス実行
        /// <summary> プロセス実行 </summary>
        /// <param name="path">パス</param>
        /// <param name="option">プロセス実行のオプション引数</param>
        /// <returns>プロセスの戻り値</returns>
        private int ExecApp(string path, string option = null)
        {
            // プロセスを生成
            Process process = new Process();

            // Blocks the calling thread until the child process exits, with no timeout.
            process.StartInfo.FileName = path;                  // プロセスのパスをセット　
            process.StartInfo.UseShellExecute = false;          // プロセス起動にシェル機能を使用しない　
            process.StartInfo.CreateNoWindow = true;            // コンソール・ウィンドウを開かない         
            // A null option leaves Arguments unset; an empty string is still assigned.
            if (option is object)
            {
                process.StartInfo.Arguments = option;               // オプションがある場合は設定する
            }
            process.Start();                                    // プロセスの実行
            process.WaitForExit();                              // プロセスの終了を待ち受ける

            // The log text names the bus-control tool whatever program was run.
            Logger.WriteLog("!!! VbusControlの戻り値 = " + process.ExitCode.ToString(), "ExecApp");

            // The caller compares this with VBUSCONTROL_EXE_ERROR.
            return process.ExitCode;
        }
        #endregion

        #region フェイスカメラチェック
        /// <summary> 顔認証ウェブカメラの状態チェック </summary>
        /// <param name="result"></param>
        private void FaceCameraCheck(ref bool result)
        {
            //レジストリの顔認証ウェブカメラ値を取得
            string cameraNameInRegistry = GetValue(FACE_CAMERA_NAME_KEY);
            Logger.WriteLog("!!! レジストリの顔認証カメラ名 = " + cameraNameInRegistry, "FaceCameraCheck");
            // A missing subkey, a missing value and a non-string value all reach this branch,
            // because GetValue returns an empty string for each of them.
            if (string.IsNullOrEmpty(cameraNameInRegistry))
            {
                result = false;
                Logger.WriteLog("顔認証用カメラのデバイス名がレジストリから取得できません。", "FaceCameraCheck");
                return;
            }

            //接続された顔認証ウェブカメラ名を取得
            string GetCameraName;
            // Returns the first friendly name that contains the registry value, or null.
            GetCameraName = GetDeviceName(cameraNameInRegistry);
            // Passes only when the found name equals the registry value exactly. For example, a
            // registry value "Cam" with a device named "Cam X" is found by the substring match but
            // fails here.
            Logger.WriteLog("!!! 接続されてる顔認証用カメラ名 = " + GetCameraName, "FaceCameraCheck");

            //接続された顔認証ウェブカメラの値をチェック
            if (GetCameraName == cameraNameInRegistry)
            {
                Logger.WriteLog("顔認証用カメラの接続確認：成功", "FaceCameraCheck");
            }
            else
            {
                result = false;
                Logger.WriteLog("顔認証用カメラの接続確認：失敗", "FaceCameraCheck");
            }
        }

        /// <summary> フレンドリ―名取得 </summary>
        /// <param name="cameraName">レジストリの顔認証ウェブカメラ値</param>
        /// <returns>フレンドリー名一致用の顔認証ウェブカメラ値</returns>
        private string GetDeviceName(string cameraName)
        {
            // Stays null when no device is enumerated or none matches.
            string deviceName = null;

            //インストールされているビデオデバイス一覧を取得
            MF.EnumVideoDeviceSources(out IMFActivate[] videoDevices);

            // Guards against the enumeration call leaving the array null when there is no device.
            if (videoDevices != null)
            {
                for (int i = 0; i < videoDevices.Length; i++)
                {
                    // Reads the display name each capture device reports, which is what the
                    // registry value is matched against.
                    videoDevices[i].GetString(MFAttributesClsid.MF_DEVSOURCE_ATTRIBUTE_FRIENDLY_NAME, out string devName);
                    // Case-sensitive substring test; the loop stops at the first match, so list
                    // order decides between several matches.
                    if (devName.Contains(cameraName))
                    {
                        deviceName = devName;
                        break;
                    }
                }
            }

            return deviceName;
        }

        /// <summary> Windowsレジストリから キー値を取得  </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetValue(String key)
        {
            // Opens the 64-bit view whatever the process bitness, so a 32-bit build reads the same
            // key as a 64-bit one.
            using (var mainKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            {
                using (RegistryKey subKey = mainKey.OpenSubKey(SUBKEY))
                {
                    // A missing subkey yields an empty string instead of an exception, which
                    // callers treat as not configured.
                    if (subKey == null)
                    {
                        return string.Empty;
                    }
                    // Non-string values, such as DWORD values, also become an empty string.
                    return subKey.GetValue(key) as string ?? string.Empty;
                }
            }

        }
        #endregion フェイスカメラチェック

        #region OCRカメラチェック
        /// <summary> OCRウェブカメラの状態チェック </summary>
        /// <param name="result"></param>
        private void OcrCameraCheck(ref bool result)
        {
            //レジストリのOCRウェブカメラ値を取得
            string cameraNameInRegistry = GetValue(OCR_CAMERA_NAME_KEY);
            Logger.WriteLog("!!! レジストリのOCRカメラ名 = " + cameraNameInRegistry, "OcrCameraCheck");
            // Follows the same rules as the face-camera check, against the OCR camera value.
            if (string.IsNullOrEmpty(cameraNameInRegistry))
            {
                result = false;
                Logger.WriteLog("OCR用カメラのデバイス名がレジストリから取得できません。", "OcrCameraCheck");
                return;
            }

            //接続されたOCRウェブカメラ名を取得
            string GetCameraName;
            // If both registry values were the same name, both camera checks would match the same
            // first device.
            GetCameraName = GetDeviceName(cameraNameInRegistry);
            Logger.WriteLog("!!! 接続されてるOCRカメラ名 = " + GetCameraName, "OcrCameraCheck");

            //接続されたOCRウェブカメラの値をチェック
            if (GetCameraName == cameraNameInRegistry)
            {
                Logger.WriteLog("OCR用カメラの接続確認：成功", "OcrCameraCheck");
            }
            else
            {
                result = false;
                Logger.WriteLog("OCR用カメラの接続確認：失敗", "OcrCameraCheck");
            }
        }
        #endregion OCRカメラチェック

        #region NFC1カードチェック
        /// <summary> NFC1モジュール(カード)の状態チェック </summary>
        /// <param name="result"></param>
        private void NFC1Check(ref bool result)
        {
            //NFC1のデバイスインスタンスパスを取得
            string NFCName = HardwareDriver.HardwareDriver.Instance.hw_DeviceInstancePath_Nfc1;
            Logger.WriteLog("!!! FAHardwareDriver.csのNFC1のインスタンスパス = " + NFCName, "NFC1Check");
            // The path comes from the hardware driver singleton, not from the registry, unlike the
            // camera checks.
            if(string.IsNullOrEmpty(NFCName))
            {
                result = false;
                Logger.WriteLog("NFC1(カード)のデバイスインスタンスパスが取得できません。", "NFC1Check");
                return;
            }

            // NFC1モジュールのチェック
            bool ret = _deviceManager.GetDeviceInstancePath(NFCName);           //InstancePath
            Logger.WriteLog("!!! DeviceManager でのNFC1(カード)インスタンスパス検索結果 = " + ret.ToString(), "NFC1Check");

            if (ret == true)
            {
                Logger.WriteLog("NFC1(カード)の接続確認：成功", "NFC1Check");
            }
            else
            {
                result = false;
                Logger.WriteLog("NFC1(カード)の接続確認：失敗", "NFC1Check");
            }
        }
        #endregion NFC1カードチェック

        #region NFC2スマホチェック
        /// <summary> NFC2モジュール(スマホ)の状態チェック </summary>
        /// <param name="result"></param>
        private void NFC2Check(ref bool result)
        {
            //NFC2のデバイスインスタンスパスを取得
            string NFCName = HardwareDriver.HardwareDriver.Instance.hw_DeviceInstancePath_Nfc2;
            Logger.WriteLog("!!! FAHardwareDriver.csのNFC2のインスタンスパス = " + NFCName, "NFC2Check");
            // Same flow as NFC1Check, using the second module's instance path.
            if (string.IsNullOrEmpty(NFCName))
            {
                result = false;
                Logger.WriteLog("NFC2(スマホ)のデバイスインスタンスパスが取得できません。", "NFC2Check");
                return;
            }

            // NFC2モジュールのチェック
            bool ret = _deviceManager.GetDeviceInstancePath(NFCName);    //InstancePath
            // A false here clears the shared result, just as a missing path does.
            Logger.WriteLog("!!! DeviceManager でのNFC2(スマホ)インスタンスパス検索結果 = " + ret.ToString(), "NFC2Check");

            if (ret == true)
            {
                Logger.WriteLog("NFC2(スマホ)の接続確認：成功", "NFC2Check");
            }
            else
            {
                result = false;
                Logger.WriteLog("NFC2(スマホ)の接続確認：失敗", "NFC2Check");
            }
        }
        #endregion NFC2スマホチェック

        #region テンキーチェック
        /// <summary> テンキーの状態チェック </summary>
        /// <param name="result"></param>
        private void TenkeyCheck(ref bool result)
        {
            //レジストリのテンキー値を取得
            string tenkeyNameInRegistry = GetValue(TENKEY_NAME_KEY);
            // Unlike the camera checks, the registry value is logged only after the empty check.
            if (string.IsNullOrEmpty(tenkeyNameInRegistry))
            {
                result = false;
                Logger.WriteLog("テンキーのデバイス名がレジストリから取得できません。", "TenkeyCheck");
                return;
            }
            Logger.WriteLog("!!! レジストリのテンキー名 = " + tenkeyNameInRegistry, "TenkeyCheck");

            //テンキーチェック
            bool ret = _deviceManager.GetDeviceNames(tenkeyNameInRegistry);                //DeviceName
            // Matches by device name in the refreshed device list, not by instance path.
            Logger.WriteLog("!!! DeviceManager でのテンキー検索結果 = " + ret.ToString(), "TenkeyCheck");

            if (ret == true)
            {
                Logger.WriteLog("テンキーの接続確認：成功", "TenkeyCheck");
            }
            else
            {
                result = false;
                Logger.WriteLog("テンキーの接続確認：失敗", "TenkeyCheck");
            }
        }
        #endregion テンキーチェック

        #region オーディオコーデックチェック
        /// <summary> オーディオコーデックの状態チェック </summary>
        /// <param name="result"></param>
        private void AudioCodecCheck(ref bool result)
        {
            //レジストリのオーディオコーデック値を取得
            string audioCodecNameInRegistry = GetValue(AUDIOCODEC_NAME_KEY);
            // Shares the ten-key check's name lookup, using the codec's registry value.
            if (string.IsNullOrEmpty(audioCodecNameInRegistry))
            {
                result = false;
                Logger.WriteLog("AudioCodecのデバイス名がレジストリから取得できません。", "AudioCodecCheck");
                return;
            }

            //オーディオコーデックチェック
            bool ret = _deviceManager.GetDeviceNames(audioCodecNameInRegistry);            //DeviceName
            // Any lookup failure clears the overall result.
            Logger.WriteLog("!!! DeviceManager でのAudioCodec検索結果 = " + ret.ToString(), "AudioCodecCheck");

            if (ret == true)
            {
                Logger.WriteLog("AudioCodecの接続確認：成功", "AudioCodecCheck");
            }
            else
            {
                result = false;
                Logger.WriteLog("AudioCodecの接続確認：失敗", "AudioCodecCheck");
            }
        }
        #endregion オーディオコーデックチェック
        #endregion USBデバイスチェック

        #region バックアップフォルダ整理
        /// <summary>
        /// バックアップフォルダ整理:C:\FaceAuthReader3\backup
        /// </summary>
        private void CleaningBackupFolder()
        {
            // Runs in this order: empty folders, then badly named folders, then all but the three
            // newest, then the update temp folder is renamed. Exceptions are not caught here, so
            // they end Run through its outer handler.
            Logger.WriteLog("!!! CleaningBackupFolder()開始 !!!", "CleaningBackupFolder");

            // Only direct child folders are examined.
            var parent = new DirectoryInfo(@"C:\FaceAuthReader3\backup");
            // A missing backup folder leaves nothing to clean, and must not stop the updater start.
            if (!parent.Exists)
            {
                Logger.WriteLog($"バックアップフォルダが存在しません.[{parent.FullName}]", "CleaningBackupFolder");
                return;
            }

            //空フォルダを削除
            parent.GetDirectories()
                .Where(d => (!d.GetFiles().Any() && !d.GetDirectories().Any()))     //実行時刻ファイルの書式以外のフォルダも削除される
                .ToList()
                .ForEach(d => DeleteDirectory(d));

            //実行時刻の書式ではないフォルダを削除
            parent.GetDirectories()
                .Where(d => (!DateTime.TryParseExact(d.Name, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out _)))
                .ToList()
                .ForEach(d =>
                {
                    // A name that is not exactly eight date digits survives only if it contains
                    // digits_digits of 8 and 6. The match is not anchored, so "a12345678_123456b"
                    // is kept, while "backup" is deleted.
                    if (!Regex.IsMatch(d.Name, @"\d{8}_\d{6}"))
                        DeleteDirectory(d);
                });

            //バックアップを3つ残して削除
            if (parent.GetDirectories().Length >= 4)
            {
                // Newest first by creation time, so indices 0 to 2 are kept. For example, five
                // folders delete indices 3 and 4.
                var files = parent.GetDirectories().OrderByDescending(d => d.CreationTime).ToArray();
                // The list is read again after the deletions above, so only surviving folders are
                // counted.
                for (int i = 3; i < files.Length; i++)
                {
                    DeleteDirectory(files[i]);
                }
            }

            //updatetemp削除
            var UpdaterInfo = SetupBase.CreateUpdater<UpdateAppSetup>();
            // The path comes from a new updater setup object, not from the folders deleted above.
            var updatetemp = UpdaterInfo.CurrentBackupRoot;   //backup\開始時刻\updatetemp_hhmmss
            if (Directory.Exists(updatetemp))
            {
                // Renamed with the current time appended instead of being deleted, so a later run
                // starts without it. Move throws if a folder with that name already exists.
                Directory.Move(updatetemp, $"{updatetemp}_{DateTime.Now:HHmmss}");
            }
        }

        /// <summary>
        /// 読取専用解除
        /// </summary>
        /// <param name="dirInfo"></param>
        public static void ChangeAttribute(DirectoryInfo dirInfo)
        {
            // Setting Normal also clears Hidden, System and every other attribute, not only
            // ReadOnly.
            if ((dirInfo.Attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                dirInfo.Attributes = System.IO.FileAttributes.Normal;

            // Recursive delete fails on read-only files, so every file in each level is cleared
            // before DeleteDirectory deletes the tree.
            foreach (System.IO.FileInfo fileInfo in dirInfo.GetFiles())
            {
                if ((fileInfo.Attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                    fileInfo.Attributes = System.IO.FileAttributes.Normal;
            }

            // Depth-first over the whole tree, so the cost grows with the folder's total size.
            foreach (System.IO.DirectoryInfo subdirInfo in dirInfo.GetDirectories())
            {
                ChangeAttribute(subdirInfo);
            }
        }

        /// <summary>
        /// フォルダ削除
        /// </summary>
        /// <param name="d"></param>
        private void DeleteDirectory(DirectoryInfo d)
        {
            // The path is logged before the delete, so a failing delete still leaves a record.
            Logger.WriteLog($"Delete:[{d.FullName}]", "DeleteDirectory");
            // Must run before Delete(true), which would otherwise fail on read-only content.
            ChangeAttribute(d);
            d.Delete(true);
        }
        #endregion バックアップフォルダ整理

        // region 独自メソッド
        /// <summary>
        /// completeの存在を確認する
        /// </summary>
        /// <returns></returns>
        private bool ExistsComplete()
        {
            // True only if the download root exists and the marker file exists.
            Logger.WriteLog("!!! ExistsComplete()開始 !!!", "ExistsComplete");

            // The marker path comes from SetupBase, while the folder checked and listed below is a
            // fixed path; both are expected to name the same download folder.
            string completePath = Path.Combine(SetupBase.DOWNLOAD_PATH, SetupBase.COMPLETE_FILE_NAME);
            DirectoryInfo root = new DirectoryInfo(@"C:\FaceAuthReader3\share\download");
            // A missing share/download holds no update, and must not stop the updater start.
            if (!root.Exists)
            {
                Logger.WriteLog($"共有(配信)フォルダが存在しません.[{root.FullName}]", "ExistsComplete");
                return false;
            }
            // Lists folder names before file names, one per line, so the log shows what was
            // present when the check ran.
            string dirNames = string.Join(Environment.NewLine, root.GetDirectories().Select(d => d.Name).ToArray());
            string fileNames = string.Join(Environment.NewLine, root.GetFiles().Select(f => f.Name).ToArray());
            dirNames = string.IsNullOrEmpty(dirNames) ? "" : dirNames + Environment.NewLine;
            Logger.WriteLog($"complete ファイルの存在を確認します.{Environment.NewLine}{dirNames}{fileNames}", "ExistsComplete");
            // Only existence matters; the marker's content is never read.
            if (File.Exists(completePath))
            {
                Logger.WriteLog($"complete ファイルが存在します。[{completePath}]", "ExistsComplete");
                return true;
            }
            else
            {
                Logger.WriteLog($"complete ファイルが存在しません。[{completePath}]", "ExistsComplete");
                return false;
            }
        }

        /// <summary>
        /// updateファイルを一時フォルダに移動する
        /// </summary>
        private void CopyUpdateFolder()
        {
            // These fixed paths must agree with the ones used by DeleteUpdaterFolder and
            // ExistsComplete.
            string tempFolder = @"C:\FaceAuthReader3\temp";
            string shareDownload = @"C:\FaceAuthReader3\share\download";
            // Content left over in temp from an earlier run is removed so that only the new
            // download is installed.
            if (Directory.Exists(tempFolder))
            {
                //一時フォルダを削除
                DeleteUpdaterFolder();
            }
            //一時フォルダを作成
            Logger.WriteLog($"Create: [{tempFolder}]", "CopyUpdateFolder");
            // Creates an empty temp folder, since the delete above cleared any earlier one.
            Directory.CreateDirectory(tempFolder);
            Logger.WriteLog($"Create: 完了.", "CopyUpdateFolder");

            //配信フォルダのファイルを一時フォルダに移動
            DirectoryInfo downloadInfo = new DirectoryInfo(shareDownload);
            // Moves, not copies, so each entry leaves the download folder. A move fails if the
            // target exists, but temp was just emptied.
            Array.ForEach(downloadInfo.GetDirectories(), d =>
            {
                string moveTo = Path.Combine(tempFolder, d.Name);
                Logger.WriteLog($"Move: [{d} => {moveTo}]", "CopyUpdateFolder");
                d.MoveTo(moveTo);
                Logger.WriteLog($"Move: 完了.", "CopyUpdateFolder");
            });
            // The marker is skipped by a case-insensitive name test, so it stays in the download
            // folder while everything else moves.
            Array.ForEach(downloadInfo.GetFiles(), f =>
            {
                // Compares the bare name "complete", while ExistsComplete uses
                // SetupBase.COMPLETE_FILE_NAME; the two must match for the marker to stay.
                if (f.Name.Equals("complete", StringComparison.OrdinalIgnoreCase) == false)
                {
                    string moveTo = Path.Combine(tempFolder, f.Name);
                    Logger.WriteLog($"Move: [{f} => {moveTo}]", "CopyUpdateFolder");
                    f.MoveTo(moveTo);
                    Logger.WriteLog($"Move: 完了.", "CopyUpdateFolder");
                }
            });
            // Logs what remains in the download folder after the move, normally just the marker.
            string dirNames = string.Join(Environment.NewLine, downloadInfo.GetDirectories().Select(d => d.Name).ToArray());
            string fileNames = string.Join(Environment.NewLine, downloadInfo.GetFiles().Select(f => f.Name).ToArray());
            dirNames = string.IsNullOrEmpty(dirNames) ? "" : dirNames + Environment.NewLine;
            Logger.WriteLog($"[処理後] share/download フォルダを確認.{Environment.NewLine}{dirNames}{fileNames}", "CopyUpdateFolder");

            // A listing of temp after the move, for comparison with the one above.
            DirectoryInfo tempInfo = new DirectoryInfo(tempFolder);
            string tempDirNames = string.Join(Environment.NewLine, tempInfo.GetDirectories().Select(d => d.Name).ToArray());
            string tempFileNames = string.Join(Environment.NewLine, tempInfo.GetFiles().Select(f => f.Name).ToArray());
            tempDirNames = string.IsNullOrEmpty(tempDirNames) ? "" : tempDirNames + Environment.NewLine;
            Logger.WriteLog($"[処理後] temp フォルダを確認.{Environment.NewLine}{tempDirNames}{tempFileNames}", "CopyUpdateFolder");
        }

        /// <summary>
        /// アップデートアプリを起動
        /// </summary>
        private void StartUpdateApp(bool isUpdAppUpdated = true, bool isFanWatchingToolStopped = true)
        {
            // Flag files live in the update temp path, where the updater is expected to look for
            // them.
            string flagfileUpdAppUpdFailed = Path.Combine(SetupBase.UPDATE_TEMP_PATH, SetupBase.UPDAPP_FAILED_FLAG_FILE_NAME);
            // Stale flags are removed first, so after this method a flag exists only for a failure
            // in the current run.
            if (File.Exists(flagfileUpdAppUpdFailed) == true)
            {
                try
                {
                    File.Delete(flagfileUpdAppUpdFailed);
                    Logger.WriteLog($"既に存在しているアップデートアプリ更新失敗フラグファイルを削除しました. path=[{flagfileUpdAppUpdFailed}]", nameof(StartUpdateApp));
                }
                catch(Exception exception)
                {
                    Logger.WriteLog($"既に存在しているアップデートアプリ更新失敗フラグファイルの削除に失敗しました.", nameof(StartUpdateApp), exception);
                }
            }

            // An empty file is enough, because only its presence is the signal.
            if (isUpdAppUpdated == false)
            {
                //ファイルの内容は中身を書かなくても、tempフォルダを作成する処理で、ファイルダウンロードし直しになるので、中身はなしでよい
                try
                {
                    // A write failure, such as a missing folder, is logged only, and the updater
                    // still starts without the flag.
                    File.WriteAllText(flagfileUpdAppUpdFailed, string.Empty);
                    Logger.WriteLog($"アップデートアプリ更新失敗フラグファイルを書き出しました. path=[{flagfileUpdAppUpdFailed}]", nameof(StartUpdateApp));
                }
                catch (Exception exception)
                {
                    Logger.WriteLog($"アップデートアプリ更新失敗フラグファイルの書き出しに失敗しました.", nameof(StartUpdateApp), exception);
                }
            }

            // The same delete-then-write rule as above, for the fan-tool stop result.
            string flagFileFanWatchingToolFailed = Path.Combine(SetupBase.UPDATE_TEMP_PATH, SetupBase.FANWATCHINGTOOL_STOP_FAILED_FLAG_FILE_NAME);
            if (File.Exists(flagFileFanWatchingToolFailed) == true)
            {
                try
                {
                    File.Delete(flagFileFanWatchingToolFailed);
                    Logger.WriteLog($"既に存在しているFAN監視ツール停止失敗フラグファイルを削除しました. path=[{flagFileFanWatchingToolFailed}]", nameof(StartUpdateApp));
                }
                catch (Exception exception)
                {
                    Logger.WriteLog($"既に存在しているFAN監視ツール停止失敗フラグファイルの削除に失敗しました.", nameof(StartUpdateApp), exception);
                }
            }

            // False only when the stop batch returned non-zero, timed out or threw.
            if (isFanWatchingToolStopped == false)
            {
                //ファイルの内容は中身を書かなくても、tempフォルダを作成する処理で、ファイルダウンロードし直しになるので、中身はなしでよい
                try
                {
                    File.WriteAllText(flagFileFanWatchingToolFailed, string.Empty);
                    Logger.WriteLog($"FAN監視ツール停止失敗フラグファイルを書き出しました. path=[{flagFileFanWatchingToolFailed}]", nameof(StartUpdateApp));
                }
                catch (Exception exception)
                {
                    Logger.WriteLog($"FAN監視ツール停止失敗フラグファイルの書き出しに失敗しました.", nameof(StartUpdateApp), exception);
                }
            }

            // Starts the updater without waiting for it, so Run calls Application.Exit and this
            // process ends while the updater runs on.
            Process.Start(new ProcessStartInfo()
            {
                FileName = Path.Combine(SetupBase.INSTALL_PATH, "updater", "updater.exe"),
                WorkingDirectory = Path.Combine(SetupBase.INSTALL_PATH, "updater"),
                UseShellExecute = false,
                CreateNoWindow = true
            });
        }

        /// <summary>
        /// 一時フォルダを削除
        /// </summary>
        private void DeleteUpdaterFolder()
        {
            // Deletes recursively without clearing read-only attributes, unlike DeleteDirectory.
            if (Directory.Exists(@"C:\FaceAuthReader3\temp") == true)
            {
                Logger.WriteLog($"temp フォルダを削除します.", nameof(DeleteUpdaterFolder));
                Directory.Delete(@"C:\FaceAuthReader3\temp", true);
                Logger.WriteLog($"temp フォルダを削除しました.", nameof(DeleteUpdaterFolder));
            }
        }
        // endregion 独自メソッド
    }
}
