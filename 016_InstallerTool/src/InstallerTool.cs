/*
 * Runs the installation on a thread-pool thread. It rebuilds the install folder tree, runs the
 * setup list with per-step progress through SetMessage, records three version values in the
 * registry and in files, registers a logon task, creates desktop shortcuts, extends the machine
 * PATH, clears read-only flags and optionally runs a firmware list. An exception that escapes
 * these steps uninstalls the setup list, zeroes the version registry keys, marks completed steps
 * as rolled back and calls callback2. Otherwise callback1 is called. Shortcut and attribute
 * failures are only logged, but a task registration failure is rethrown and so leads to rollback.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Runtime.InteropServices;

using Setup;

namespace InstallerTool
{
  /// <summary>
  /// タスクの優先度
  /// </summary>
  public enum TaskPriority
  {
    /// <summary>
    /// The values follow the Task Scheduler priority scale from 0, the highest, to 10, the lowest.
    /// RegisterTaskDefinition stores Normal2, which is 5.
    /// </summary>
    RealTime = 0,
    High = 1,
    AboveNormal1 = 2,
    AboveNormal2 = 3,
    Normal1 = 4,
    Normal2 = 5,
    Normal3 = 6,
    BelowNormal1 = 7,
    BelowNormal2 = 8,
    BelowNormal3 = 9,
    Idle = 10
  }

  public class MyInstaller
  {
    /// <summary>
    /// This is the single shared instance. The private constructor and private setter mean that
    /// nothing outside the class can create or replace it.
    /// </summary>
    public static MyInstaller Instance { get; private set; } = new MyInstaller();

    /// <summary>
    /// The no-op default lets Run call SetMessage without a null check. Run passes a message, a
    /// step index and always 1 as the third argument. The call happens on the worker thread, so a
    /// handler that updates controls must marshal to the UI thread itself.
    /// </summary>
    public Action<string, int, int> SetMessage { get; set; } = (a, b, c) => { };

    /// <summary>
    /// ｺﾝｽﾄﾗｸﾀ
    /// </summary>
    private MyInstaller() { }

    /// <summary>
    /// ﾒｲﾝの処理を実行する
    /// </summary>
    /// <param name="setupList">ｾｯﾄｱｯﾌﾟのﾘｽﾄ</param>
    /// <param name="callback1">正常終了時の処理</param>
    /// <param name="callback2">エラー発生時の処理</param>
    public async Task Run(SetupList setupList, SetupList firmupdateList, Action callback1, Action callback2)
    {
      // Install-step exceptions are caught inside this lambda, so they reach the caller only
      // through callback2. The awaited task completes after one of the two callbacks has returned.
      await Task.Run(() =>
      {
        // Counts the setup steps that have completed. Only the success hook advances it, and the
        // catch block marks that many steps as rolled back.
        int rnum = 0;

        try
        {
          // The existing folder is deleted recursively so that the tree is rebuilt from scratch.
          // If the delete fails, the failure is logged and the run continues with whatever is
          // left. The Exists test that follows creates the root only when it is now absent.
          if (Directory.Exists("C:\\FaceAuthReader3"))
          {
            Logger.WriteLog($"Delete:[C:\\FaceAuthReader3]", nameof(Run));
            try
            {
              Directory.Delete("C:\\FaceAuthReader3", true);
            }
            catch (Exception ex)
            {
              Logger.WriteLog($"Delete:[C:\\FaceAuthReader3]でエラーが発生しました。", nameof(Run), ex);
            }
          }


          if (!Directory.Exists("C:\\FaceAuthReader3"))
          {
            Logger.WriteLog($"Create:[C:\\FaceAuthReader3]", nameof(Run));
            Directory.CreateDirectory("C:\\FaceAuthReader3");
          }

          // The Exists test means that only folders actually created are logged. Folders that are
          // already present are left as they are.
          Array.ForEach(new[] {"application_log", "backup", "share"}, f =>
          {
            var wfolder = $@"C:\FaceAuthReader3\{f}";
            if (!Directory.Exists(wfolder))
            {
              Logger.WriteLog($"Create:[{wfolder}]", nameof(Run));
              Directory.CreateDirectory(wfolder);
            }
          });

          Array.ForEach(new[] {"current_version", "download"}, f =>
          {
            var wfolder = $@"C:\FaceAuthReader3\share\{f}";
            if (!Directory.Exists(wfolder))
            {
              Logger.WriteLog($"Create:[{wfolder}]", nameof(Run));
              Directory.CreateDirectory(wfolder);
            }
          });


          // The before hook reads rnum, and the success hook post-increments it, so both messages
          // for a step carry the same index. For example, the first step reports 0 and then rnum
          // becomes 1. A failed step keeps its index, so rnum stays the count of completed steps.
          setupList.RunAll(
            // 事前に実施しておく処理
            () => { SetMessage("インストール中...", rnum, 1); },
            // 正常終了
            () => { SetMessage("最新版インストール済み", rnum++, 1); },
            // 異常終了
            () => { SetMessage("エラーが発生しました。", rnum, 1); }
            );

          //-----------------------------------------------------
          // ここから先はロールバック対象外
          //-----------------------------------------------------

          // インストールバージョン情報の出力＆表示
          VersionInfoAccess.SaveCurrentVersionInfo();

          // ここから先は全て最新バージョンが入ったものとしてバージョンアップをする
          var hardwareVersion = VersionInfoAccess.GetLatestVersion(RegistryEdit.VersionKey.HardwareVersion, AppDomain.CurrentDomain.BaseDirectory);
          // All three version kinds use the same order: take the value GetLatestVersion returns
          // for the application base directory, write it to the registry, then save it through
          // VersionInfoAccess.
          RegistryEdit.RegistVersion(RegistryEdit.VersionKey.HardwareVersion, hardwareVersion); // 顔認証リーダーver
          VersionInfoAccess.SaveHardwareVersion(hardwareVersion);

          var latestVersion = VersionInfoAccess.GetLatestVersion(RegistryEdit.VersionKey.LatestVersion, AppDomain.CurrentDomain.BaseDirectory);
          RegistryEdit.RegistVersion(RegistryEdit.VersionKey.LatestVersion, latestVersion); // 認証ｲﾒｰｼﾞ証明書最養成ver
          VersionInfoAccess.SaveLatestVersion(latestVersion);

          var version_driver = VersionInfoAccess.GetLatestVersion(RegistryEdit.VersionKey.DriverPackageVersion, AppDomain.CurrentDomain.BaseDirectory);
          RegistryEdit.RegistVersion(RegistryEdit.VersionKey.DriverPackageVersion, version_driver); // ﾄﾞﾗｲﾊﾞﾊﾟｯｹｰｼﾞver
          VersionInfoAccess.SaveDriverPackageVersion(version_driver);

          // Unlike the shortcut and attribute steps, this failure is rethrown. It reaches the
          // outer catch and starts the rollback.
          try
          {
            // ﾀｽｸｽｹｼﾞｭｰﾗの登録
            Logger.WriteLog("タスクスケジューラの登録", "RegiserTaskDefinition");
            RegisterTaskDefinition();
          }
          catch (Exception ex)
          {
            Logger.WriteLog("タスクスケジューラの登録でエラーが発生しました.", "RegiserTaskDefinition", ex);
            throw;
          }

          // ショートカットの作成
          try
          {
            Logger.WriteLog("デスクトップにアプリケーションのショートカットを作成.", nameof(MakeShortcut));

            var appPath = @"C:\FaceAuthReader3\monitoring\monitoring.exe";
            // Both shortcuts share one try block, so a failure on the first one skips the second.
            // Either failure is only logged.
            MakeShortcut(appPath, "顔認証付きカードリーダアプリ.lnk", true);

            appPath = @"C:\FaceAuthReader3\FaceAuthReaderAuthenticateSettingTool\FaceAuthReaderAuthenticateSettingTool.exe";
            MakeShortcut(appPath, "認証情報設定ツール.lnk", true);
          }
          catch (Exception ex)
          {
            Logger.WriteLog("ショートカットの作成でエラーが発生しました.", nameof(MakeShortcut), ex);
          }

          // パスを通す
          AddEnvironmentPath(@"C:\FaceAuthReader3\faceauthlib");
          // Each call appends its folder to the machine PATH only when the folder is not already
          // there. The two calls add two separate entries.
          AddEnvironmentPath(@"C:\FaceAuthReader3\model");

          // 属性変更
          try
          {
            // Clears the read-only flag on the whole tree. If this throws part-way, the remaining
            // files keep their flag and the run still continues.
            ChangeAttribute(new(@"C:\FaceAuthReader3"));
          }
          catch (Exception ex)
          {
            Logger.WriteLog("ファイルの属性変更処理でエラーが発生しました.", nameof(ChangeAttribute), ex);
          }

          // The firmware list runs only when it is present and non-empty. An exception from it
          // still falls into the catch below, which runs the uninstall and resets the registry.
          if (firmupdateList != null && firmupdateList.Count > 0)
          {
            //ロールバック期間外におこなうファームアップデート
            firmupdateList.RunAll();
          }



          // This is reached only when no earlier step, including the firmware list, has thrown.
          callback1();
        }
        catch (Exception ex)
        {
          //-----------------------------------------------------
          //206136 No.17 通信モジュールドライバのファームアップ失敗後の自動ロールバックで問題あり
          // インストール（Uninstallにインストールの自動ロールバックから移動）
          Logger.WriteLog("自動ロールバックを開始", nameof(Run), ex);
          //-----------------------------------------------------


          // 自動ロールバック
          setupList?.Uninstall();

          // Every listed key is set to 0, including the three written above, no matter how far the
          // run got before the failure.
          RegistryEdit.RegistVersion(RegistryEdit.VersionKey.T3_CURRENT_VER, 0);
          RegistryEdit.RegistVersion(RegistryEdit.VersionKey.T3_LATEST_VER, 0);
          RegistryEdit.RegistVersion(RegistryEdit.VersionKey.T3_CHANGE_IMG_VER, 0);
          RegistryEdit.RegistVersion(RegistryEdit.VersionKey.T3_DRIVER_VER, 0);
          RegistryEdit.RegistVersion(RegistryEdit.VersionKey.T3_DELAY, 0);
          RegistryEdit.RegistVersion(RegistryEdit.VersionKey.T3_DELAY_HOUR, 0);
          RegistryEdit.RegistVersion(RegistryEdit.VersionKey.T3_PLACEMENT, 0);
          RegistryEdit.RegistVersion(RegistryEdit.VersionKey.T3_UPDATE, 0);
          RegistryEdit.RegistVersion(RegistryEdit.VersionKey.T3_REBOOT, 0);
          RegistryEdit.RegistVersion(RegistryEdit.VersionKey.HardwareVersion, 0);
          RegistryEdit.RegistVersion(RegistryEdit.VersionKey.LatestVersion, 0);
          RegistryEdit.RegistVersion(RegistryEdit.VersionKey.DriverPackageVersion, 0);

          // ｽﾃｯﾌﾟ数に合わせてﾛｰﾙﾊﾞｯｸ
          for (var i = 0; i < rnum; i++)
          {
            // Marks every completed step: rnum 3 shows indices 0 to 2, rnum 0 shows none.
            SetMessage("ロールバック済み", i, 1);
          }

          // 異常終了
          callback2();
        }
      });
    }

    /// <summary>
    /// Reads the machine-level PATH, treats null as empty and adds a ";" separator only when the
    /// value is non-empty and lacks one. For example, "C:\x" with addPath "C:\y" becomes
    /// "C:\x;C:\y", and an empty PATH becomes just "C:\y". Presence is checked with a
    /// case-sensitive substring test on the whole string. When the test matches, nothing is
    /// written.
    /// </summary>
    private static void AddEnvironmentPath(string addPath)
    {
      var environmentPath = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Machine) ?? string.Empty;
      if (!string.IsNullOrEmpty(environmentPath) && !environmentPath.EndsWith(";"))
      {
        environmentPath += ";";
      }

      if (!environmentPath.Contains(addPath))
      {
        environmentPath += addPath;
        Environment.SetEnvironmentVariable("PATH", environmentPath, EnvironmentVariableTarget.Machine);
      }
    }

    /// <summary>
    /// タスク定義情報を登録する
    /// </summary>
    public void RegisterTaskDefinition()
    {
      // Connects to the local Task Scheduler with the current credentials. It registers a task
      // that starts the monitoring executable at every logon at the highest run level, then runs a
      // batch file elevated. The COM objects are released in nested finally blocks in reverse
      // order of acquisition, so they are released even when registration throws.
      TaskScheduler.ITaskService? service = null;
      try
      {
        service = new TaskScheduler.TaskScheduler();
        service.Connect(null, null, null, null);

        TaskScheduler.ITaskFolder? win_legacy_folder = null;
        try
        {
          win_legacy_folder = service.GetFolder(@"\");

          // 登録するフォルダのパス
          var folder_path = @"\Lorvolin\FaceAuthReader";
          // タスク定義
          var task_def = service.NewTask(0);

          // folder_path is the task's full path from the root folder, so its last segment is the
          // task name.
          var registrationInfo = task_def.RegistrationInfo;
          // 優先度 - 既定
          task_def.Settings.Priority = (int)TaskPriority.Normal2;

          // ログオン時にタスクを開始するようにする
          task_def.Triggers.Create(TaskScheduler._TASK_TRIGGER_TYPE2.TASK_TRIGGER_LOGON);

          // 作成者
          registrationInfo.Author = "Lorvolin";
          // セキュリティオプション
          task_def.Principal.RunLevel = TaskScheduler._TASK_RUNLEVEL.TASK_RUNLEVEL_HIGHEST;

          //-----------------------------------------------------
          // アクションの設定
          //-----------------------------------------------------
          var action = (TaskScheduler.IExecAction)task_def.Actions.Create(TaskScheduler._TASK_ACTION_TYPE.TASK_ACTION_EXEC);
          // The action starts the same executable as the first desktop shortcut, with empty
          // arguments and an empty working directory.
          action.Path = @"C:\FaceAuthReader3\monitoring\monitoring.exe";
          action.Arguments = "";
          action.WorkingDirectory = "";

          // タスクの登録
          try
          {
            // TASK_CREATE_OR_UPDATE lets a repeat install replace the task instead of failing.
            // Group logon for BUILTIN\Users with a null password activates the task for any member
            // of that group.
            win_legacy_folder.RegisterTaskDefinition(
                folder_path,              // フォルダパス
                task_def,                 // タスク定義情報
                (int)TaskScheduler._TASK_CREATION.TASK_CREATE_OR_UPDATE,// 登録の方法
                "BUILTIN\\Users", // ユーザー
                null,             // パスワード
                TaskScheduler._TASK_LOGON_TYPE.TASK_LOGON_GROUP, // ログオン動作
                null);          // セキュリティディスクリプタ
          }
          catch (UnauthorizedAccessException ex) { throw ex; }
          catch (Exception ex) { throw ex; }
        }
        finally
        {
          if (win_legacy_folder != null)
          {
            Marshal.ReleaseComObject(win_legacy_folder);
          }
        }
      }
      finally
      {
        if (service != null)
        {
          Marshal.ReleaseComObject(service);
        }
      }

      // BATﾌｧｲﾙ実行
      var batFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"installer_Task_ResetGraphics\InstallResetGraphics.bat");
      // A missing batch file is logged and ends the method normally, so Run does not roll back for
      // it.
      if (!File.Exists(batFilePath))
      {
        Logger.WriteLog($"batファイルが見つかりません。path={batFilePath}", nameof(RegisterTaskDefinition));
        return;
      }

      // BATﾌｧｲﾙ実行のためのﾌﾟﾛｾｽ情報設定
      ProcessStartInfo processStartInfo = new()
      {
        FileName = "cmd.exe",                                         // 実行するﾌｧｲﾙ名
        Arguments = $"/c \"{batFilePath}\"",                          // 実行ﾌｧｲﾙに渡す引数
        Verb = "runas",                                               // 管理者として実行
        UseShellExecute = true,                                       // HACK:UseShellExecuteがFalseの場合に管理者として実行できない為Trueを設定.
        WindowStyle = ProcessWindowStyle.Hidden,                      // 起動するｳｨﾝﾄﾞｳの状態
      };
      // The runas verb raises an elevation prompt. If the user declines it, Process.Start throws,
      // and the exception is logged and rethrown into Run's rollback. WaitForExit blocks until cmd
      // ends, and the exit code is not examined.
      try
      {
        // 情報を設定してBATﾌｧｲﾙ実行.
        using Process? process = Process.Start(processStartInfo);
        // 終了まで待つ
        process?.WaitForExit();
        Logger.WriteLog($"batファイル実行完了。path={batFilePath}", nameof(RegisterTaskDefinition));

      }
      catch (Exception ex)
      {
        Logger.WriteLog($"batファイルの実行でエラーが発生しました。path={batFilePath}", nameof(RegisterTaskDefinition), ex);
        throw;
      }
    }

    /// <summary>
    /// ショートカットを作成する。
    /// </summary>
    /// <param name="shortcutTarget">参照先</param>
    /// <param name="lnkFileName">ショートカット名</param>
    /// <param name="allUsers">全ユーザーのﾃﾞｽｸﾄｯﾌﾟに配置する場合true</param>
    public void MakeShortcut(string shortcutTarget, string lnkFileName, bool allUsers = true)
    {
      // Chooses the all-users desktop or the current user's desktop and joins the .lnk name to it.
      var lnkPath = Path.Combine(allUsers ?
          Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory) :
          Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), lnkFileName);
      Logger.WriteLog($"ショートカット先[{lnkPath}] allUsers=[{allUsers}]", nameof(MakeShortcut));

      IWshRuntimeLibrary.WshShell? wsh = null;
      try
      {
        wsh = new IWshRuntimeLibrary.WshShell();

        IWshRuntimeLibrary.IWshShortcut? shortcut = null;
        try
        {
          // CreateShortcut only builds the shortcut object. The file appears when Save is called,
          // and an existing file at lnkPath is overwritten by Save.
          shortcut = (IWshRuntimeLibrary.IWshShortcut)wsh.CreateShortcut(lnkPath);
          shortcut.TargetPath = shortcutTarget;
          shortcut.Arguments = "";
          // The working directory and the description below are fixed values, so both shortcuts
          // get the same ones whatever their target.
          shortcut.WorkingDirectory = @"C:\FaceAuthReader3\bin";
          shortcut.WindowStyle = 1;
          shortcut.Description = "顔認証付きカードリーダアプリ";
          // The ",0" suffix selects the first icon embedded in the target executable.
          shortcut.IconLocation = shortcutTarget + ",0";
          shortcut.Save();
        }
        finally
        {
          if (shortcut != null)
          {
            // FinalReleaseComObject drops every runtime reference at once. The shortcut is
            // released before the shell object that created it.
            Marshal.FinalReleaseComObject(shortcut);
          }
        }
      }
      finally
      {
        if (wsh != null)
        {
          Marshal.FinalReleaseComObject(wsh);
        }
      }
    }

    /// <summary>
    /// ディレクトリ以下のファイル全ての属性を変更する
    /// </summary>
    /// <param name="dirInfo">ディレクトリ(操作対象のフォルダ)</param>
    private static void ChangeAttribute(DirectoryInfo dirInfo)
    {
      // 自身の属性を変更
      if ((dirInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
      {
        // Only the ReadOnly bit is cleared, and every other attribute bit is kept. The directory
        // itself is handled first, then its files, then each subdirectory recursively in
        // depth-first order. Any exception stops the walk and propagates to the caller.
        dirInfo.Attributes &= ~FileAttributes.ReadOnly;
      }

      // フォルダ直下のファイルを変更
      var fileInfos = dirInfo.GetFiles();
      foreach (var fileInfo in fileInfos)
      {
        if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
        {
          fileInfo.Attributes &= ~FileAttributes.ReadOnly;
        }
      }

      // フォルダ直下のフォルダを変更
      var dirInfos = dirInfo.GetDirectories();
      foreach (var dir in dirInfos)
      {
        // 再帰呼び出し
        ChangeAttribute(dir);
      }
    }
  }
}
