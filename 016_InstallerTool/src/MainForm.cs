/*
 * Drives the installer window. At construction it asks RegistryEdit.HasVersion, for each
 * component, whether its latest version is already recorded. From the answer it sets a
 * per-component install flag and status text, puts each out-of-date firmware item into
 * firmupdateList, and fills one grid row per component whose Tag holds a setup object. Clicking
 * install gathers, in grid order, the Tags of rows whose flag is true into installingList. It
 * hands that list and the firmware list to MyInstaller.Run, which reports progress through
 * SetMessage and ends in either the finish callback or the rollback callback. Finish sets Executed
 * and opens login ID registration; an OK there either closes the form or widens file rights and
 * shows the reboot dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Setup;
using EvdeLio;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Diagnostics;

namespace InstallerTool
{
    public partial class MainForm : Form
    {
        // 1) インストール対象フラグ
        private bool applicationInstallFlg;
        /// <summary>
        /// Like applicationInstallFlg above, each flag is true when the constructor's HasVersion
        /// check returned false. BtnInstall_Click adds a row's setup only when its flag is true.
        /// applicationInstallFlg also decides whether the default staff credential is written after
        /// a successful run.
        /// </summary>
        private bool modelInstallFlg;
        private bool applibInstallFlg;
        private bool audiofileInstallFlg;
        private bool updateappInstallFlg;
        private bool touchpanelInstallFlg;
        private bool cardreaderInstallFlg;
        private bool tenkeyInstallFlg;
        private bool kibanInstallFlg;
        /// <summary>
        /// Holds the firmware updates that the constructor found not current. They have no grid row
        /// and no flag, and are passed unfiltered to MyInstaller.Run as its second argument.
        /// </summary>
        SetupList firmupdateList = new SetupList();

        // 2) MyInstallerインスタンス
        public MyInstaller MyInstaller { get; } = MyInstaller.Instance;

        /// <summary>
        /// Set to true only inside the finish callback of a run. BtnRegistLoginId_Click reads it to
        /// choose between closing the form and the rights change plus reboot prompt.
        /// </summary>
        public bool Executed { get; set; }

        /// <summary>
        /// File whose access rights are widened after a completed install followed by an accepted
        /// login ID registration.
        /// </summary>
        private const string ReaderInfoPath = @"C:\ProgramData\OQS-Auth\ReaderInfo.ini";

        /// <summary>
        /// Each component's flag becomes the negation of HasVersion, so any component whose check
        /// returns false is queued. All checks finish before the grid is filled, so each row is
        /// created with its final status text.
        /// </summary>
        public MainForm()
        {
            // レジストリの書き込み権限を変更する
            RegistryEdit.GrantFullControl();

            // 3) フォーム初期化
            InitializeComponent();

            // These defaults are replaced only in the branches where HasVersion returns true.
            string app_msg = "未インストール";
            string mode_msg = "未インストール";
            string applib_msg = "未インストール";
            string updateapp_msg = "未インストール";
            string touchpanel_msg = "未インストール";
            string cardreader_msg = "未インストール";
            string tenkey_msg = "未インストール";
            string kiban_msg = "未インストール";
            string sound_msg = "未インストール";
            // Install stays enabled even when every component is current. A click then runs with
            // an empty setup list plus any firmware items.
            BtnInstall.Text = "インストール";
            BtnInstall.Enabled = true;

            // 5) 各接続機器ドライバのインストール状態を判定
            SetupBase setupApp = SetupBase.CreateInstaller<ApplicationSetup>();
            SetupBase setupModel = SetupBase.CreateInstaller<ModelSetup>();
            SetupBase setupAppLib = SetupBase.CreateInstaller<AppLibSetup>();
            SetupBase setupSound = SetupBase.CreateInstaller<AudioFileSetup>();
            SetupBase setupUpdateApp = SetupBase.CreateInstaller<UpdateAppSetup>();
            SetupBase setupTouchPanel = SetupBase.CreateInstaller<TouchPanelDriverSetup>();
            SetupBase setupCardReader = SetupBase.CreateInstaller<CardReaderDriverSetup>();
            SetupBase setupTenkey = SetupBase.CreateInstaller<TenkeyDriverSetup>();
            SetupBase setupKiban = SetupBase.CreateInstaller<KibanDriverSetup>();
            SetupBase setupTouchPanelFirm = SetupBase.CreateInstaller<TouchPanelFirmwareUpdate>();
            SetupBase setupCardReaderFirm = SetupBase.CreateInstaller<CardReaderFirmwareUpdate>();
            SetupBase setupTenkeyFirm = SetupBase.CreateInstaller<TenkeyFirmwareUpdate>();
            SetupBase setupKibanFirm = SetupBase.CreateInstaller<KibanFirmwareUpdate>();
            SetupBase setupOcrFirm = SetupBase.CreateInstaller<OcrCameraFirmwareUpdate>();
            SetupBase setupFaceFirm = SetupBase.CreateInstaller<FaceCameraFirmwareUpdate>();
            SetupBase setupAudioFirm = SetupBase.CreateInstaller<AudiocodecFirmwareUpdate>();
            // The application's registry file is looked up under a bin subfolder of its root. The
            // other component checks combine the root with RegistryFileName directly.
            string appRegPath = Path.Combine(setupApp.RootDirectoryName, "bin", setupApp.RegistryFileName);
            if (RegistryEdit.HasVersion(RegistryEdit.VersionKey.AppsVersion, appRegPath))
            {
                Logger.WriteLog("すでにアプリケーションの最新版はインストール済みです。", nameof(MainForm), null);
                app_msg = "最新版インストール済み";
                // Login ID registration is offered at start only when the application is already
                // current. Otherwise it stays disabled until the finish callback of a run enables
                // it.
                BtnRegistLoginId.Enabled = true;
                applicationInstallFlg = false;
            }
            else
            {
                BtnRegistLoginId.Enabled = false;
                applicationInstallFlg = true;
            }
            if (RegistryEdit.HasVersion(RegistryEdit.VersionKey.ModelVersion, Path.Combine(setupModel.RootDirectoryName, setupModel.RegistryFileName)))
            {
                Logger.WriteLog("すでにモデルファイルの最新版はインストール済みです。", nameof(MainForm), null);
                mode_msg = "最新版インストール済み";
                modelInstallFlg = false;
            }
            else { modelInstallFlg = true; }
            if (RegistryEdit.HasVersion(RegistryEdit.VersionKey.FaceAuthLibVersion, Path.Combine(setupAppLib.RootDirectoryName, setupAppLib.RegistryFileName)))
            {
                Logger.WriteLog("すでにライブラリの最新版はインストール済みです。", nameof(MainForm), null);
                applib_msg = "最新版インストール済み";
                applibInstallFlg = false;
            }
            else { applibInstallFlg = true; }

            // 音声ファイルの Registry チェック（Audio フォルダ配下のファイルを指定）
            string audioFileRegPath = Path.Combine(setupSound.RootDirectoryName, "Audio", Path.GetFileName(setupSound.RegistryFileName));
            // Only the file name part of RegistryFileName is kept, so any folder part it carries
            // is replaced by the Audio folder.
            if (RegistryEdit.HasVersion(RegistryEdit.VersionKey.AudioFilesVersion, audioFileRegPath))
            {
                Logger.WriteLog("すでに音声ファイルの最新版はインストール済みです。", nameof(MainForm), null);
                sound_msg = "最新版インストール済み";
                audiofileInstallFlg = false;
            }
            else { audiofileInstallFlg = true; }

            if (RegistryEdit.HasVersion(RegistryEdit.VersionKey.UpdaterVersion, Path.Combine(setupUpdateApp.RootDirectoryName, setupUpdateApp.RegistryFileName)))
            {
                Logger.WriteLog("すでにアップデートアプリの最新版はインストール済みです。", nameof(MainForm), null);
                updateapp_msg = "最新版インストール済み";
                updateappInstallFlg = false;
            }
            else { updateappInstallFlg = true; }
            if (RegistryEdit.HasVersion(RegistryEdit.VersionKey.MonitorVersion, Path.Combine(setupTouchPanel.RootDirectoryName, setupTouchPanel.RegistryFileName)))
            {
                Logger.WriteLog("すでにタッチパネルドライバの最新版はインストール済みです。", nameof(MainForm), null);
                touchpanel_msg = "最新版インストール済み";
                touchpanelInstallFlg = false;
            }
            else { touchpanelInstallFlg = true; }
            // Firmware checks set no flag and no row text. An out-of-date item is only logged and
            // appended to firmupdateList, in this order: setupTouchPanelFirm, setupCardReaderFirm,
            // setupTenkeyFirm, setupKibanFirm, setupFaceFirm, setupOcrFirm, setupAudioFirm.
            if (RegistryEdit.HasVersion(RegistryEdit.VersionKey.Monitor_FirmwareVersion, Path.Combine(setupTouchPanelFirm.RootDirectoryName, setupTouchPanelFirm.RegistryFileName)))
            {
                Logger.WriteLog("すでにタッチパネルファームウェアの最新版はインストール済みです。", nameof(MainForm), null);
            }
            else 
            {
                Logger.WriteLog("タッチパネルファームウェアの最新版が未インストールです。", nameof(MainForm), null);
                firmupdateList.Add(setupTouchPanelFirm);
            }

            if (RegistryEdit.HasVersion(RegistryEdit.VersionKey.CardreaderDriverVersion, Path.Combine(setupCardReader.RootDirectoryName, setupCardReader.RegistryFileName)))
            {
                Logger.WriteLog("すでにカードリーダードライバの最新版はインストール済みです。", nameof(MainForm), null);
                cardreader_msg = "最新版インストール済み";
                cardreaderInstallFlg = false;
            }
            else { cardreaderInstallFlg = true; }
            if (RegistryEdit.HasVersion(RegistryEdit.VersionKey.Cardreader_FirmwareVersion, Path.Combine(setupCardReaderFirm.RootDirectoryName, setupCardReaderFirm.RegistryFileName)))
            {
                Logger.WriteLog("すでにカードリーダーファームウェアの最新版はインストール済みです。", nameof(MainForm), null);
            }
            else
            {
                Logger.WriteLog("カードリーダーファームウェアの最新版が未インストールです。", nameof(MainForm), null);
                firmupdateList.Add(setupCardReaderFirm);
            }

            if (RegistryEdit.HasVersion(RegistryEdit.VersionKey.TenkeyVersion, Path.Combine(setupTenkey.RootDirectoryName, setupTenkey.RegistryFileName)))
            {
                Logger.WriteLog("すでに10キードライバの最新版はインストール済みです。", nameof(MainForm), null);
                tenkey_msg = "最新版インストール済み";
                tenkeyInstallFlg = false;
            }
            else { tenkeyInstallFlg = true; }
            if (RegistryEdit.HasVersion(RegistryEdit.VersionKey.Tenkey_FirmwareVersion, Path.Combine(setupTenkeyFirm.RootDirectoryName, setupTenkeyFirm.RegistryFileName)))
            {
                Logger.WriteLog("すでに10キーファームウェアの最新版はインストール済みです。", nameof(MainForm), null);
            }
            else
            {
                Logger.WriteLog("10キーファームウェアの最新版が未インストールです。", nameof(MainForm), null);
                firmupdateList.Add(setupTenkeyFirm);
            }

            if (RegistryEdit.HasVersion(RegistryEdit.VersionKey.KibanVersion, Path.Combine(setupKiban.RootDirectoryName, setupKiban.RegistryFileName)))
            {
                Logger.WriteLog("すでに基盤ドライバの最新版はインストール済みです。", nameof(MainForm), null);
                kiban_msg = "最新版インストール済み";
                kibanInstallFlg = false;
            }
            else { kibanInstallFlg = true; }
            if (RegistryEdit.HasVersion(RegistryEdit.VersionKey.Kiban_FirmwareVersion, Path.Combine(setupKibanFirm.RootDirectoryName, setupKibanFirm.RegistryFileName)))
            {
                Logger.WriteLog("すでに基盤ファームウェアの最新版はインストール済みです。", nameof(MainForm), null);
            }
            else
            {
                Logger.WriteLog("基盤ファームウェアの最新版が未インストールです。", nameof(MainForm), null);
                firmupdateList.Add(setupKibanFirm);
            }
            if (RegistryEdit.HasVersion(RegistryEdit.VersionKey.FaceCamera_FirmwareVersion, Path.Combine(setupFaceFirm.RootDirectoryName, setupFaceFirm.RegistryFileName)))
            {
                Logger.WriteLog("すでに顔カメラファームウェアの最新版はインストール済みです。", nameof(MainForm), null);
            }
            else
            {
                Logger.WriteLog("顔カメラファームウェアの最新版が未インストールです。", nameof(MainForm), null);
                firmupdateList.Add(setupFaceFirm);
            }
            if (RegistryEdit.HasVersion(RegistryEdit.VersionKey.OcrCamera_FirmwareVersion, Path.Combine(setupOcrFirm.RootDirectoryName, setupOcrFirm.RegistryFileName)))
            {
                Logger.WriteLog("すでにOCRカメラファームウェアの最新版はインストール済みです。", nameof(MainForm), null);
            }
            else
            {
                Logger.WriteLog("OCRカメラファームウェアの最新版が未インストールです。", nameof(MainForm), null);
                firmupdateList.Add(setupOcrFirm);
            }
            if (RegistryEdit.HasVersion(RegistryEdit.VersionKey.AudioCodec_FirmwareVersion, Path.Combine(setupAudioFirm.RootDirectoryName, setupAudioFirm.RegistryFileName))) 
            {
                Logger.WriteLog("すでにAudioCodecファームウェアの最新版はインストール済みです。", nameof(MainForm), null);
            }
            else 
            {
                Logger.WriteLog("AudioCodecファームウェアの最新版が未インストールです。", nameof(MainForm), null);
                firmupdateList.Add(setupAudioFirm);
            }

            // 6) DataGridView にアイテム追加
            this.InstallTargetView.Rows.Add(this.CreateRow<ApplicationSetup>("アプリケーション", app_msg));
            // These nine calls fix row indexes 0 to 8, and BtnInstall_Click walks the rows top to
            // bottom, so this order is also the install order.
            this.InstallTargetView.Rows.Add(this.CreateRow<ModelSetup>("モデルファイル", mode_msg));
            this.InstallTargetView.Rows.Add(this.CreateRow<AppLibSetup>("ライブラリ", applib_msg));
            this.InstallTargetView.Rows.Add(this.CreateRow<UpdateAppSetup>("アップデートアプリ", updateapp_msg));
            this.InstallTargetView.Rows.Add(this.CreateRow<TouchPanelDriverSetup>("タッチパネルドライバ", touchpanel_msg));
            this.InstallTargetView.Rows.Add(this.CreateRow<CardReaderDriverSetup>("カードリーダードライバ", cardreader_msg));
            this.InstallTargetView.Rows.Add(this.CreateRow<TenkeyDriverSetup>("10キードライバ", tenkey_msg));
            this.InstallTargetView.Rows.Add(this.CreateRow<KibanDriverSetup>("基盤ドライバ", kiban_msg));
            // The audio file row comes last, so although its check runs fourth above, its setup is
            // installed after the Kiban driver.
            this.InstallTargetView.Rows.Add(this.CreateRow<AudioFileSetup>("音声ファイル", sound_msg));

            // 7) MyInstaller からのメッセージ表示用 delegate を格納
            this.MyInstaller.SetMessage = new Action<string, int, int>(SetMessage);
        }
        /// <summary>
        /// The setups of the running install. MyInstaller reports a step by its index in this list.
        /// </summary>
        private SetupList installingList;

        /// <summary>
        /// 指定 title とメッセージから DataGridViewRow を生成
        /// </summary>
        private DataGridViewRow CreateRow<T>(string title, string msg)
            where T : SetupBase
        {
            // CreateCells builds one cell per grid column, so the two values in SetValues land in
            // the target and status columns in that order.
            DataGridViewRow row = new DataGridViewRow();
            row.CreateCells(this.InstallTargetView);
            row.SetValues(new object[] { title, msg });
            // BtnInstall_Click tests the runtime type of this Tag to pick the matching flag.
            // SetMessage matches this same reference against installingList entries.
            row.Tag = SetupBase.CreateInstaller<T>();
            return row;
        }

        /// <summary>
        /// [インストール] ボタンクリック。
        /// 新しいMyInstallerの各セットアップを非同期で順次実行する。
        /// </summary>
        private async void BtnInstall_Click(object sender, EventArgs e)
        {
            Logger.WriteLog(" [インストール] ボタンが押下されました。", nameof(BtnInstall_Click), null);

            // Only the finish callback re-enables login ID and close, and only rollback re-enables
            // install, so after a successful run install cannot be started again from this form.
            this.BtnInstall.Enabled = false;
            this.BtnClose.Enabled = false;
            this.BtnRegistLoginId.Enabled = false;
            // The cursor is saved so either callback can restore it on the UI thread.
            var bkCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            SetupList setuplist = new SetupList();
            // installingList is assigned before Run, so SetMessage maps step indexes against this
            // list. The same list object is filled by the loop below.
            installingList = setuplist;
            foreach (DataGridViewRow row in InstallTargetView.Rows)
            {
                // Each row's Tag is tested against the setup types in turn, and a matched setup is
                // added only when its flag is true. For example, if only the application and the
                // audio files need installing, the list becomes [ApplicationSetup,
                // AudioFileSetup], and steps 0 and 1 map to rows 0 and 8.
                if (row.Tag as ApplicationSetup != null)
                {
                    if (applicationInstallFlg)
                    {
                        setuplist.Add(row.Tag as ApplicationSetup);
                    }
                }
                else if (row.Tag as ModelSetup != null)
                {
                    if (modelInstallFlg)
                    {
                        setuplist.Add(row.Tag as ModelSetup);
                    }
                }
                else if (row.Tag as AppLibSetup != null)
                {
                    if (applibInstallFlg)
                    {
                        setuplist.Add(row.Tag as AppLibSetup);
                    }
                }
                else if (row.Tag as AudioFileSetup != null)
                {
                    if (audiofileInstallFlg)
                    {
                        setuplist.Add(row.Tag as AudioFileSetup);
                    }
                }
                else if (row.Tag as UpdateAppSetup != null)
                {
                    if (updateappInstallFlg)
                    {
                        setuplist.Add(row.Tag as UpdateAppSetup);
                    }
                }
                else if (row.Tag as TouchPanelDriverSetup != null)
                {
                    if (touchpanelInstallFlg)
                    {
                        setuplist.Add(row.Tag as TouchPanelDriverSetup);
                    }
                }
                else if (row.Tag as CardReaderDriverSetup != null)
                {
                    if (cardreaderInstallFlg)
                    {
                        setuplist.Add(row.Tag as CardReaderDriverSetup);
                    }
                }
                else if (row.Tag as TenkeyDriverSetup != null)
                {
                    if (tenkeyInstallFlg)
                    {
                        setuplist.Add(row.Tag as TenkeyDriverSetup);
                    }
                }
                else if (row.Tag as KibanDriverSetup != null)
                {
                    if (kibanInstallFlg)
                    {
                        setuplist.Add(row.Tag as KibanDriverSetup);
                    }
                }
            }
            // The Unblock-File step below starts only after the task returned by Run completes.
            // The first callback reports completion and opens login ID registration; the second
            // shows the rollback message and re-enables install and close.
            await MyInstaller.Run(setuplist, firmupdateList,
//                finish
                async () =>
                {
                    try
                    {
                        // Invoke runs the UI work on the form's thread and blocks the calling
                        // thread until it returns. The surrounding catch logs whatever it throws,
                        // for example when the form is already disposed.
                        this.Invoke(new Action(() =>
                        {
                            MessageBoxEx.Show(this, "インストールが完了しました。");
                            // The staff credential is reset only when the application itself was
                            // part of this run, so a run for drivers alone leaves any stored value
                            // as it is. The value is stored encrypted through CryptUtil.
                            if (this.applicationInstallFlg)
                            {
                                // スタッフ画面のログインパスワードを初期値にする
                                RegistryEdit.Regist(new System.Collections.Generic.List<Data>()
                                {
                                    new Data("StaffScreenCredentials", EvdeLio.CryptUtil.EncryptString("0000"), true)
                                });
                            }

                            Logger.WriteLog("すべてのインストール及びファームウェアの最新化が正常に完了しました。", nameof(BtnInstall_Click), null);
                            // Executed must be set before the registration dialog can open,
                            // because that dialog's OK path reads it to decide between closing and
                            // the reboot prompt.
                            Executed = true;
                            this.BtnRegistLoginId.Enabled = true;
                            this.BtnClose.Enabled = true;
                            this.Cursor = bkCursor;
                            try
                            {
                                // BeginInvoke queues registration to run after this Invoke
                                // callback returns, so the modal dialog does not keep the thread
                                // that called Invoke waiting. The inner catch covers exceptions
                                // from the dialog; the outer catch only covers queuing.
                                this.BeginInvoke(new Action(() =>
                                {
                                    try
                                    {
                                        this.BtnRegistLoginId_Click(this.BtnRegistLoginId, EventArgs.Empty);
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.WriteLog("自動ログインID登録画面起動時に例外が発生しました。", nameof(BtnInstall_Click), ex);
                                    }
                                }));
                            }
                            catch (Exception ex)
                            {
                                Logger.WriteLog("自動ログインID登録画面起動の BeginInvoke で例外が発生しました。", nameof(BtnInstall_Click), ex);
                            }
                        }));
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteLog("インストール正常終了時の処理で例外が発生しました。", nameof(BtnInstall_Click), ex);
                    }
                },
//                rollback
                () =>
                {
                    try
                    {
                        // Rollback leaves login ID registration disabled and Executed unchanged,
                        // and re-enables install so the user can retry.
                        this.Invoke(new Action(() =>
                        {
                            MessageBoxEx.Show(this, "エラーが発生したため自動ロールバックしました。");
                            this.BtnInstall.Enabled = true;
                            this.BtnClose.Enabled = true;
                            this.Cursor = bkCursor;
                        }));
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteLog("インストール失敗時の Invoke で例外が発生しました。", nameof(BtnInstall_Click), ex);
                    }
                });

            // タッチパネルドライバもPluseVoiceドライバも、Install.batによるインストールでは署名エラーで動作できずにいてPowerShellを起動したタイミングで動作するようになったため
            try
            {
                // This step runs after Run completes, whichever callback was used. Any failure is
                // only logged.
                Logger.WriteLog("Unblock-File 実行開始.", "UnblockFiles");
                // PowerShell runs hidden with both output streams captured for the log.
                using (var process = new Process())
                {
                    process.StartInfo.FileName = "powershell.exe";
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    // The root is fixed here rather than taken from a setup's RootDirectoryName.
                    // Any double quote in it is escaped with a backslash before being placed
                    // inside the double-quoted -Command argument.
                    string rootDirectoryName = @"C:\FaceAuthReader3";
                    string escapedPath = rootDirectoryName.Replace("\"", "\\\"");
                    // Doubled braces in the interpolated string become literal braces for the
                    // ForEach-Object script block. $_ is left for PowerShell, so each file's full
                    // path reaches Unblock-File.
                    string script = $"Get-ChildItem -Path \"{escapedPath}\" -File -Recurse | ForEach-Object {{Unblock-File -Path $_.FullName}}";
                    process.StartInfo.Arguments = $"-NoProfile -ExecutionPolicy Bypass -Command \"{script}\"";
                    process.Start();
                    // Standard error is drained asynchronously while standard output is read to
                    // its end, so a full error pipe cannot stall the child while output is being
                    // read.
                    var errorTask = process.StandardError.ReadToEndAsync();
                    string output = process.StandardOutput.ReadToEnd();
                    string error = errorTask.Result;
                    // Waiting for exit after both reads makes ExitCode valid for the log line.
                    process.WaitForExit();
                    Logger.WriteLog($"Unblock-File ExitCode=[{process.ExitCode}] StdOut=[{output}] StdErr=[{error}]", "UnblockFiles");
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Unblock-File 実行でエラーが発生しました.", "UnblockFiles", ex);
            }
        }

        /// <summary>
        /// [ログインID登録]
        /// </summary>
        private void BtnRegistLoginId_Click(object sender, EventArgs e)
        {
            Logger.WriteLog(" [ログインID登録] ボタンが押下されました。", nameof(BtnRegistLoginId_Click), null);
            // RegistForm is disposed when the using block ends, including on the early returns.
            using (RegistForm f = new RegistForm())
            {
                var bkCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                // CardReaderOn runs synchronously before the dialog is shown, so the wait cursor
                // covers only that call.
                f.CardReaderOn();
                this.Cursor = bkCursor;
                // Only an OK result continues. The dialog is shown modally with this form as
                // owner.
                if (DialogResult.OK == f.ShowDialog(this))
                {
                    // インストール未実行の場合は再起動せず終了する
                    if (this.Executed == false)
                    {
                        this.Close();
                        return;
                    }

                    // ReaderInfo.iniの権限変更
                    GrantFullControlToUsersGroup(ReaderInfoPath);

                    // 再起動確認ダイアログを表示する
                    this.Reboot();
                    // The reboot dialog's result is not used, and the form stays open after it
                    // closes.
                    return;
                }
                else
                {
                    // When the dialog is not accepted and BtnInstall.Tag does not hold true, only
                    // the close button's caption changes. Its click still just closes the form.
                    if ((this.BtnInstall.Tag as bool?) != true)
                    {
                        BtnClose.Text = "中断";
                    }
                }
            }
        }

        /// <summary>
        /// Adds an allow rule that gives the well-known built-in Users SID full control, merged
        /// into the ACL read from the file. A missing file or any exception is logged and the
        /// method returns normally, so the caller goes on to the reboot prompt either way.
        /// </summary>
        private void GrantFullControlToUsersGroup(string filePath)
        {
            if (!File.Exists(filePath))
            {
                Logger.WriteLog($"権限変更対象のファイルが見つかりません: Path={filePath}", nameof(GrantFullControlToUsersGroup));
                return;
            }
            try
            {
                // サーバー環境やユーザー言語に依存しない形で取得するため
                // SIDからWell-Known Security Identifierの BuiltinUsersSid を生成してNTAccountに変換する
                var usersSid = new SecurityIdentifier(
                    WellKnownSidType.BuiltinUsersSid
                    , null);
                var fileSecurity = File.GetAccessControl(filePath);
                var accessRule = new FileSystemAccessRule(
                    usersSid
                    , FileSystemRights.FullControl
                    , AccessControlType.Allow);
                fileSecurity.AddAccessRule(accessRule);
                File.SetAccessControl(filePath, fileSecurity);
                // 実際に採用されたアカウント名を取得してログ出力
                string ntAccount = usersSid.Translate(typeof(NTAccount)).ToString();
                Logger.WriteLog($"ファイル権限を変更しました: Path={filePath}, Group={ntAccount}", nameof(GrantFullControlToUsersGroup));
            }
            catch (Exception ex)
            {
                Logger.WriteLog($"ファイル権限の変更中にエラーが発生しました: Path={filePath}", nameof(GrantFullControlToUsersGroup), ex);
            }
        }

        /// <summary>
        /// MyInstaller からのメッセージを DataGridView の指定セルへ表示する
        /// （rnum で行、cnum で列を指定）
        /// </summary>
        private void SetMessage(string msg, int rnum, int cnum)
        {
            // Invoke runs the cell update on the UI thread and blocks MyInstaller's caller until
            // it finishes.
            try
            {
                this.Invoke(new Action(() =>
                {
                    // rnum is the step's index in the install list; its row holds that setup.
                    if (installingList != null && rnum >= 0 && rnum < installingList.Count)
                    {
                        // Example: with the model already current, installingList is [Application,
                        // AppLib, UpdateApp, …]. rnum 1 finds the row whose Tag is that
                        // AppLibSetup instance, so rnum becomes 2. The match is by reference.
                        rnum = this.InstallTargetView.Rows.Cast<DataGridViewRow>().First(r => r.Tag == installingList[rnum]).Index;
                    }
                    // Before any install, or when rnum is outside the list, rnum is used unchanged
                    // as a grid row index and only checked against the grid bounds here.
                    if (rnum < 0 || rnum >= this.InstallTargetView.Rows.Count)
                    {
                        Logger.WriteLog($"SetMessage: 不正な行番号 rnum={rnum}, cnum={cnum} (Rows.Count={this.InstallTargetView.Rows.Count})", nameof(MainForm));
                        return;
                    }
                    if (cnum < 0 || cnum >= this.InstallTargetView.Columns.Count)
                    {
                        Logger.WriteLog($"SetMessage: 不正な列番号 rnum={rnum}, cnum={cnum} (Columns.Count={this.InstallTargetView.Columns.Count})", nameof(MainForm));
                        return;
                    }

                    this.InstallTargetView.Rows[rnum].Cells[cnum].Value = msg;
                }));
            }
            catch (ObjectDisposedException ex)
            {
                // Logged rather than passed back to MyInstaller, so a callback that arrives after
                // the form is gone does not break the install run.
                Logger.WriteLog("SetMessage で ObjectDisposedException 発生。フォーム破棄後に呼び出されました。", nameof(MainForm), ex);
            }
            catch (InvalidOperationException ex)
            {
                // Invoke throws this when the form has no window handle. A First call that finds
                // no row with a matching Tag also lands here.
                Logger.WriteLog("SetMessage で InvalidOperationException 発生。Invoke 実行に失敗しました。", nameof(MainForm), ex);
            }
        }

        /// <summary>
        /// [閉じる]
        /// </summary>
        private void BtnClose_Click(object sender, EventArgs e)
        {
            // Also reached through the registration dialog's OK path when no install ran in this
            // session.
            this.Close();
        }

        /// <summary>
        /// Shows RebootMessageBox modally, centred on screen with no owner, and returns its dialog
        /// result.
        /// </summary>
        private DialogResult Reboot()
        {
            // 再起動しますメッセージダイアログ
            Form dialog = new RebootMessageBox();
            dialog.StartPosition = FormStartPosition.CenterScreen;
            return dialog.ShowDialog();
        }
    }
}
