/*
 * Watches a CPU fan's RPM through the SUSI library on a fixed cycle. When a reading falls to or
 * below a stop threshold, it forces manual PWM for a wait period and then returns the fan to
 * automatic RPM control. Run loads validated settings from AppSettings, initializes the library
 * and forces AUTO if the fan was left in MANUAL. It then loops: retry a pending AUTO restore, read
 * the RPM, log large changes, run recovery if needed, then wait one interval. Every wait goes
 * through the cancellation token's wait handle, so a stop request cuts it short. Fan control
 * failures are logged and returned as false, while cancellation checks throw
 * OperationCanceledException out of Run.
 */
using System;
using System.Threading;
using System.Configuration;
using NLog;
using Susi4.APIs;

namespace FanWatchdogTool
{
    /// <summary>
    /// FAN監視処理本体
    /// </summary>
    sealed class FanWatchdogRunner
    {
        /// <summary>SUSI戻り値: 成功</summary>
        const uint SusiStatusSuccess = 0u;
        /// <summary>SUSI戻り値: 初期化済み</summary>
        const uint SusiStatusInitialized = 0xFFFFFFFEu;
        /// <summary>CPU FANのSUSI ID</summary>
        const uint SusiIdCpuFan = 0x00022000u;
        /// <summary>FAN制御モード: MANUAL</summary>
        const uint FanControlModeManual = 2u;
        /// <summary>FAN制御モード: AUTO</summary>
        const uint FanControlModeAuto = 3u;
        /// <summary>AUTO制御動作モード: RPM</summary>
        const uint FanAutoOpModeRpm = 1u;

        /// <summary>
        /// 監視処理を開始します
        /// </summary>
        /// <param name="cancellationToken">停止要求</param>
        public void Run(CancellationToken cancellationToken)
        {
            // Load throws ConfigurationErrorsException for out-of-range values or a min greater
            // than max, before the library is initialized, so a bad configuration never reaches
            // the fan.
            WatchdogSettings settings = WatchdogSettings.Load();
            Log.Info("FAN死活監視開始 interval={0}ms stopThreshold={1} significantChangeThreshold={2}", settings.CheckIntervalMs, settings.StopRpmThreshold, settings.SignificantRpmChangeThreshold);

            // Initialization and the startup mode check run before the try block, so the finally's
            // uninitialize only covers the monitoring loop.
            InitializeSusi();
            EnsureAutoControlAtStartup(settings, cancellationToken);

            // hasPreviousRpm keeps the first sample from being compared against the initial 0.
            bool hasPreviousRpm = false;
            uint previousRpm = 0;
            // Set when a recovery's AUTO switch failed; it is cleared only by a successful retry
            // at the top of a later cycle.
            bool restoreAutoPending = false;

            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    // The retry runs before the RPM read, so a fan left in MANUAL gets another
                    // AUTO attempt every cycle until one succeeds.
                    if (restoreAutoPending)
                    {
                        if (TryRestoreAutoControl(settings, cancellationToken))
                        {
                            restoreAutoPending = false;
                            Log.Info("保留中のAUTO復帰に成功しました。");
                        }
                        else
                        {
                            Log.Warn("保留中のAUTO復帰に失敗しました。次周期で再試行します。");
                        }
                    }

                    uint currentRpm;
                    bool shouldBreak;
                    // On a failed read, TryReadCurrentRpm has already waited one interval, so
                    // continue skips the wait at the bottom; shouldBreak means a stop arrived
                    // during that wait.
                    if (!TryReadCurrentRpm(settings, cancellationToken, out currentRpm, out shouldBreak))
                    {
                        if (shouldBreak)
                        {
                            break;
                        }

                        continue;
                    }

                    Log.Debug("CPU FAN監視 rpm={0} stopThreshold={1}", currentRpm, settings.StopRpmThreshold);
                    LogSignificantRpmChangeIfNeeded(hasPreviousRpm, previousRpm, currentRpm, settings.SignificantRpmChangeThreshold);
                    // Failed reads do not update previousRpm, so a comparison can span them: 3000,
                    // then a failed read, then 2400 gives diff 600.
                    previousRpm = currentRpm;
                    hasPreviousRpm = true;

                    // With the default threshold 0, only an exact reading of 0 starts recovery.
                    if (IsFanStopped(currentRpm, settings.StopRpmThreshold))
                    {
                        // In the normal path, recovery takes RecoveryWaitMs and the interval wait
                        // below still follows, so with defaults such a cycle lasts about 5000 +
                        // 15000 = 20000 ms.
                        RecoveryFlowResult recoveryResult = ExecuteRecoverySequence(settings, cancellationToken);
                        if (recoveryResult == RecoveryFlowResult.StopRequested)
                        {
                            break;
                        }

                        // ContinueMonitoring leaves restoreAutoPending unchanged.
                        if (recoveryResult == RecoveryFlowResult.AutoRestorePending)
                        {
                            restoreAutoPending = true;
                        }
                    }

                    // WaitOne returns true as soon as the token is cancelled, and false when the
                    // full interval elapses.
                    if (WaitForCancellation(cancellationToken, settings.CheckIntervalMs))
                    {
                        break;
                    }
                }
            }
            finally
            {
                // Uninitialize logs and swallows its own exceptions, so it cannot replace an
                // exception already leaving the loop.
                UninitializeSusi();
            }
        }

        /// <summary>
        /// FAN回転数を取得します。
        /// </summary>
        /// <param name="settings">監視設定</param>
        /// <param name="cancellationToken">停止要求</param>
        /// <param name="rpm">取得したRPM</param>
        /// <param name="shouldBreak">終了判定</param>
        /// <returns>取得成功時はtrue</returns>
        static bool TryReadCurrentRpm(WatchdogSettings settings, CancellationToken cancellationToken, out uint rpm, out bool shouldBreak)
        {
            shouldBreak = false;
            rpm = 0;

            // Throws OperationCanceledException, which propagates out of Run instead of being
            // reported through shouldBreak.
            cancellationToken.ThrowIfCancellationRequested();

            try
            {
                rpm = GetCpuFanRpm();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "FAN回転数取得に失敗したため、次周期まで待機します。");
                // Waiting here keeps a failing sensor polled at the normal interval instead of
                // retrying immediately.
                shouldBreak = WaitForCancellation(cancellationToken, settings.CheckIntervalMs);
                return false;
            }
        }

        /// <summary>
        /// AUTO復帰を再試行します。
        /// </summary>
        /// <param name="settings">監視設定</param>
        /// <param name="cancellationToken">停止要求</param>
        /// <returns>設定成功時はtrue</returns>
        static bool TryRestoreAutoControl(WatchdogSettings settings, CancellationToken cancellationToken)
        {
            // Uses the same SetAutoRpm call as the recovery sequence; only the logged operation
            // name differs.
            return TryExecuteOnce(() => SetAutoRpm(settings.AutoMinRpm, settings.AutoMaxRpm), "FAN AUTO設定(保留再試行)", cancellationToken);
        }

        /// <summary>
        /// FAN停止時の回復シーケンスを実行します。
        /// </summary>
        /// <param name="settings">監視設定</param>
        /// <param name="cancellationToken">停止要求</param>
        /// <returns>処理結果</returns>
        static RecoveryFlowResult ExecuteRecoverySequence(WatchdogSettings settings, CancellationToken cancellationToken)
        {
            // The order is MANUAL, then a wait, then AUTO, so the fan runs at RecoveryPwm for
            // RecoveryWaitMs before automatic control resumes.
            Log.Warn("FAN停止判定: MANUAL制御へ切替 pwm={0}", settings.RecoveryPwm);

            // If the MANUAL switch fails, this code has written no new mode, so no AUTO restore is
            // scheduled and only a wait follows.
            if (!TryExecuteOnce(() => SetManualPwm(settings.RecoveryPwm), "FAN MANUAL設定", cancellationToken))
            {
                Log.Error("MANUAL制御への切替に失敗したため、次周期へスキップします。");
                if (WaitForCancellation(cancellationToken, settings.CheckIntervalMs))
                {
                    return RecoveryFlowResult.StopRequested;
                }

                return RecoveryFlowResult.ContinueMonitoring;
            }

            Log.Info("FAN制御実行: MANUAL適用 pwm={0}", settings.RecoveryPwm);

            // A stop request during the recovery wait ends the sequence early with StopRequested.
            // The token is already cancelled here, so the AUTO switch runs without it.
            if (WaitForCancellation(cancellationToken, settings.RecoveryWaitMs))
            {
                Log.Info("停止要求を受信したため、AUTO制御へ戻して終了します。");
                TryExecuteOnce(() => SetAutoRpm(settings.AutoMinRpm, settings.AutoMaxRpm), "FAN AUTO設定", CancellationToken.None);
                return RecoveryFlowResult.StopRequested;
            }

            // A failure here returns AutoRestorePending, and Run retries the AUTO switch at the
            // start of each later cycle.
            if (!TryExecuteOnce(() => SetAutoRpm(settings.AutoMinRpm, settings.AutoMaxRpm), "FAN AUTO設定", cancellationToken))
            {
                Log.Error("AUTO制御への復帰に失敗しました。保留状態にして次周期で再試行します。");
                return RecoveryFlowResult.AutoRestorePending;
            }

            Log.Info("FAN制御実行: AUTO復帰 min={0} max={1}", settings.AutoMinRpm, settings.AutoMaxRpm);

            return RecoveryFlowResult.ContinueMonitoring;
        }

        /// <summary>
        /// RPM急変時にログ出力します。
        /// </summary>
        /// <param name="hasPreviousRpm">前回値の有無</param>
        /// <param name="previousRpm">前回RPM</param>
        /// <param name="currentRpm">今回RPM</param>
        /// <param name="threshold">閾値</param>
        static void LogSignificantRpmChangeIfNeeded(bool hasPreviousRpm, uint previousRpm, uint currentRpm, uint threshold)
        {
            // The first successful sample has nothing to compare with, so it is never logged as a
            // change.
            if (!hasPreviousRpm)
            {
                return;
            }

            // Example: prev 3000, current 2400 gives diff 600, which is at least the default 500,
            // so it is logged; with threshold 0, every sample is logged, including equal ones.
            uint diff = GetAbsoluteDiff(previousRpm, currentRpm);
            if (diff >= threshold)
            {
                Log.Info("CPU FAN RPM急変 prev={0} current={1} diff={2}", previousRpm, currentRpm, diff);
            }
        }

        /// <summary>
        /// FAN停止判定を行います。
        /// </summary>
        /// <param name="rpm">現在RPM</param>
        /// <param name="stopThreshold">停止判定閾値</param>
        /// <returns>停止判定時はtrue</returns>
        static bool IsFanStopped(uint rpm, uint stopThreshold)
        {
            // The comparison is inclusive: threshold 100 treats readings 0 through 100 as stopped.
            return rpm <= stopThreshold;
        }

        /// <summary>
        /// 制御処理を1回だけ実行します（成功はbool、失敗は例外でログ出力）
        /// </summary>
        /// <param name="action">実行処理</param>
        /// <param name="operationName">処理名</param>
        /// <param name="cancellationToken">停止要求</param>
        /// <returns>成功時はtrue</returns>
        static bool TryExecuteOnce(Action action, string operationName, CancellationToken cancellationToken)
        {
            // The cancellation check sits outside the try, so cancellation propagates as
            // OperationCanceledException instead of returning false; CancellationToken.None never
            // throws here.
            cancellationToken.ThrowIfCancellationRequested();

            try
            {
                action();
                return true;
            }
            catch (Exception ex)
            {
                // Any exception from the action, including the InvalidOperationException that
                // EnsureSuccess raises for a non-zero SUSI status, becomes a false result.
                Log.Warn(ex, "{0}失敗", operationName);
                return false;
            }
        }

        /// <summary>
        /// 停止要求付きの待機を行います。
        /// </summary>
        /// <param name="cancellationToken">停止要求</param>
        /// <param name="millisecondsTimeout">待機時間</param>
        /// <returns>停止要求を受けた場合はtrue、待機満了ならfalse</returns>
        static bool WaitForCancellation(CancellationToken cancellationToken, int millisecondsTimeout)
        {
            // The token's wait handle is signalled on cancellation; Load keeps both timeouts at 1
            // ms or more, so the timeout is always a valid positive value.
            return cancellationToken.WaitHandle.WaitOne(millisecondsTimeout);
        }

        /// <summary>
        /// 正の整数設定を読み込みます（未設定/不正時はデフォルト値）
        /// </summary>
        /// <param name="key">設定キー</param>
        /// <param name="defaultValue">デフォルト値</param>
        /// <param name="min">最小値</param>
        /// <param name="max">最大値</param>
        /// <returns>設定値</returns>
        static int ReadPositiveInt(string key, int defaultValue, int min, int max)
        {
            // A missing or blank value, or non-numeric text, falls back to the default with a
            // warning, but a numeric value outside min..max throws: FanCheckIntervalMs "abc" gives
            // 15000, while "0" throws.
            string value = ConfigurationManager.AppSettings[key];
            if (string.IsNullOrWhiteSpace(value))
            {
                Log.Warn("設定 {0} が未設定のためデフォルト値 {1} を使用します。", key, defaultValue);
                return defaultValue;
            }

            int parsed;
            if (!int.TryParse(value, out parsed))
            {
                Log.Warn("設定 {0} の値 '{1}' は数値ではないためデフォルト値 {2} を使用します。", key, value, defaultValue);
                return defaultValue;
            }

            if (parsed < min || parsed > max)
            {
                throw new ConfigurationErrorsException(key + " は " + min + " 以上 " + max + " 以下である必要があります。");
            }

            return parsed;
        }

        /// <summary>
        /// UInt設定を読み込みます（未設定/不正時はデフォルト値）
        /// </summary>
        /// <param name="key">設定キー</param>
        /// <param name="defaultValue">デフォルト値</param>
        /// <param name="min">最小値</param>
        /// <param name="max">最大値</param>
        /// <returns>設定値</returns>
        static uint ReadUInt(string key, uint defaultValue, uint min, uint max)
        {
            string value = ConfigurationManager.AppSettings[key];
            if (string.IsNullOrWhiteSpace(value))
            {
                Log.Warn("設定 {0} が未設定のためデフォルト値 {1} を使用します。", key, defaultValue);
                return defaultValue;
            }

            // The text is parsed as int first so that a negative value gets its own error: "-1"
            // throws, and "50" is then range-checked as uint.
            int signed;
            if (!int.TryParse(value, out signed))
            {
                Log.Warn("設定 {0} の値 '{1}' は数値ではないためデフォルト値 {2} を使用します。", key, value, defaultValue);
                return defaultValue;
            }

            if (signed < 0)
            {
                throw new ConfigurationErrorsException(key + " に負数は設定できません。");
            }

            uint parsed = (uint)signed;
            if (parsed < min || parsed > max)
            {
                throw new ConfigurationErrorsException(key + " は " + min + " 以上 " + max + " 以下である必要があります。");
            }

            return parsed;
        }

        /// <summary>
        /// 文字列設定を読み込みます
        /// </summary>
        /// <param name="key">設定キー</param>
        /// <param name="defaultValue">デフォルト値</param>
        /// <returns>設定値</returns>
        static string ReadString(string key, string defaultValue)
        {
            string value = ConfigurationManager.AppSettings[key];
            // Only a missing or blank value writes to the GDC; a configured value is returned
            // unchanged.
            if (string.IsNullOrWhiteSpace(value))
            {
                // AppSettings is read-only: NLog.config takes the default from the GDC.
                GlobalDiagnosticsContext.Set(key, defaultValue);
                Log.Warn("設定 {0} が未設定のためデフォルト値 {1} を使用します。", key, defaultValue);
                return defaultValue;
            }

            return value;
        }

        /// <summary>
        /// SUSI初期化
        /// </summary>
        static void InitializeSusi()
        {
            uint status = SusiLib.SusiLibInitialize();
            // An already-initialized status is accepted like success, so initialization is not
            // repeated.
            if (status != SusiStatusSuccess && status != SusiStatusInitialized)
            {
                throw new InvalidOperationException("SUSI初期化失敗 status=" + status);
            }
        }

        /// <summary>
        /// SUSI終了処理
        /// </summary>
        static void UninitializeSusi()
        {
            try
            {
                SusiLib.SusiLibUninitialize();
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "SUSI終了処理で例外が発生しました。");
            }
        }

        /// <summary>
        /// CPU FAN回転数を取得
        /// </summary>
        /// <returns>回転数</returns>
        static uint GetCpuFanRpm()
        {
            uint rpm = 0;
            // rpm is filled by reference and returned only after EnsureSuccess accepts the status.
            uint status = Susi4.APIs.SusiBoard.SusiBoardGetValue(SusiIdCpuFan, ref rpm);
            EnsureSuccess(status, "FAN回転数取得");
            return rpm;
        }

        /// <summary>
        /// FAN制御をMANUAL設定
        /// </summary>
        /// <param name="pwm">PWM</param>
        static void SetManualPwm(uint pwm)
        {
            // The current configuration is read first so only Mode and PWM change and other fields
            // keep the device's values; a failed read throws before anything is written.
            Susi4.APIs.SusiFan.SusiFanControl config = new Susi4.APIs.SusiFan.SusiFanControl();
            EnsureSuccess(Susi4.APIs.SusiFan.SusiFanControlGetConfig(SusiIdCpuFan, ref config), "FAN設定取得");

            config.Mode = FanControlModeManual;
            config.PWM = pwm;

            EnsureSuccess(Susi4.APIs.SusiFan.SusiFanControlSetConfig(SusiIdCpuFan, ref config), "FAN MANUAL設定");
        }

        /// <summary>
        /// FAN制御をAUTO設定
        /// </summary>
        /// <param name="minRpm">最小RPM</param>
        /// <param name="maxRpm">最大RPM</param>
        static void SetAutoRpm(uint minRpm, uint maxRpm)
        {
            // As in SetManualPwm, the read-modify-write keeps unrelated fields; Load has already
            // guaranteed that minRpm is not greater than maxRpm.
            Susi4.APIs.SusiFan.SusiFanControl config = new Susi4.APIs.SusiFan.SusiFanControl();
            EnsureSuccess(Susi4.APIs.SusiFan.SusiFanControlGetConfig(SusiIdCpuFan, ref config), "FAN設定取得");

            config.Mode = FanControlModeAuto;
            config.AutoControl.OpMode = FanAutoOpModeRpm;
            config.AutoControl.MinRPM = minRpm;
            config.AutoControl.MaxRPM = maxRpm;

            EnsureSuccess(Susi4.APIs.SusiFan.SusiFanControlSetConfig(SusiIdCpuFan, ref config), "FAN AUTO設定");
        }

        /// <summary>
        /// SUSI戻り値を検証
        /// </summary>
        /// <param name="status">戻り値</param>
        /// <param name="operation">処理名</param>
        static void EnsureSuccess(uint status, string operation)
        {
            // Only status 0 passes here; the already-initialized status accepted by InitializeSusi
            // counts as a failure for every other call.
            if (status != SusiStatusSuccess)
            {
                throw new InvalidOperationException(operation + " 失敗 status=" + status);
            }
        }

        /// <summary>
        /// 差分を絶対値化
        /// </summary>
        /// <param name="value1">値1</param>
        /// <param name="value2">値2</param>
        /// <returns>絶対差分</returns>
        static uint GetAbsoluteDiff(uint value1, uint value2)
        {
            // Subtracting the smaller value from the larger avoids uint wraparound: (2400, 3000)
            // gives 600, not a value near 4294966696.
            return value1 > value2 ? value1 - value2 : value2 - value1;
        }

        /// <summary>
        /// 起動時にFAN制御モードを確認し、MANUAL残留状態なら即座にAUTOへ復帰します。
        /// </summary>
        /// <param name="settings">監視設定</param>
        /// <param name="cancellationToken">停止要求</param>
        static void EnsureAutoControlAtStartup(WatchdogSettings settings, CancellationToken cancellationToken)
        {
            bool isManual;
            // If the mode cannot be read, it is treated as MANUAL so that an AUTO switch is still
            // attempted.
            if (!TryIsCurrentModeManual(out isManual))
            {
                Log.Warn("起動時のFAN制御モード取得に失敗したため、安全のためAUTOへ強制復帰を試みます。");
                isManual = true;
            }

            if (!isManual)
            {
                return;
            }

            Log.Warn("起動時にFANがMANUAL残留状態でした。AUTOへ強制復帰します。");

            // A failure is only logged, and startup continues into the monitoring loop.
            if (TryExecuteOnce(() => SetAutoRpm(settings.AutoMinRpm, settings.AutoMaxRpm), "起動時AUTO強制復帰", cancellationToken))
            {
                Log.Info("起動時のAUTO強制復帰に成功しました。");
            }
            else
            {
                Log.Error("起動時のAUTO強制復帰に失敗しました。監視ループでの復旧に委ねます。");
            }
        }

        /// <summary>
        /// 現在のFAN制御モードがMANUALかどうかを返します。
        /// </summary>
        /// <param name="isManual">MANUAL残留状態の場合true</param>
        /// <returns>取得成功時はtrue</returns>
        static bool TryIsCurrentModeManual(out bool isManual)
        {
            // Assigned before the try because an out parameter must be set on the failure path
            // too.
            isManual = false;

            try
            {
                Susi4.APIs.SusiFan.SusiFanControl config = new Susi4.APIs.SusiFan.SusiFanControl();
                EnsureSuccess(Susi4.APIs.SusiFan.SusiFanControlGetConfig(SusiIdCpuFan, ref config), "FAN設定取得(起動時モード確認)");
                isManual = config.Mode == FanControlModeManual;
                return true;
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "起動時のFAN制御モード取得で例外が発生しました。");
                return false;
            }
        }

        /// <summary>
        /// ログ設定を正規化します（必要に応じて実行）
        /// </summary>
        internal static void NormalizeLogSettings()
        {
            // The return value is discarded; the call matters only for ReadString's GDC write when
            // LogDirectory is missing or blank.
            ReadString("LogDirectory", @"C:\FaceAuthReader3\application_log\FanWatchingTool");
        }

        /// <summary>
        /// FAN監視設定
        /// </summary>
        sealed class WatchdogSettings
        {
            /// <summary>監視周期(ms)</summary>
            public int CheckIntervalMs { get; private set; }
            /// <summary>停止判定閾値(RPM)</summary>
            public uint StopRpmThreshold { get; private set; }
            /// <summary>復旧PWM(%)</summary>
            public uint RecoveryPwm { get; private set; }
            /// <summary>復旧待機時間(ms)</summary>
            public int RecoveryWaitMs { get; private set; }
            /// <summary>AUTO最小RPM</summary>
            public uint AutoMinRpm { get; private set; }
            /// <summary>AUTO最大RPM</summary>
            public uint AutoMaxRpm { get; private set; }
            /// <summary>急変ログ閾値(RPM)</summary>
            public uint SignificantRpmChangeThreshold { get; private set; }

            /// <summary>
            /// 設定を読み込みます
            /// </summary>
            /// <returns>読み込んだ設定</returns>
            public static WatchdogSettings Load()
            {
                // Settings are read in this order, and the first out-of-range value throws and
                // stops the load; missing or non-numeric values take the defaults shown.
                WatchdogSettings settings = new WatchdogSettings
                {
                    CheckIntervalMs = ReadPositiveInt("FanCheckIntervalMs", 15000, 1, 600000), // デフォルト15秒周期
                    StopRpmThreshold = ReadUInt("FanStopRpmThreshold", 0, 0, 10000), // RPM=0はSUSIセンサー値0のみ停止、SUSI NULLは取得失敗で区別
                    RecoveryPwm = ReadUInt("FanRecoveryPwm", 30, 0, 100),
                    RecoveryWaitMs = ReadPositiveInt("FanRecoveryWaitMs", 5000, 1, 600000),
                    AutoMinRpm = ReadUInt("FanAutoMinRpm", 1500, 0, 10000),
                    AutoMaxRpm = ReadUInt("FanAutoMaxRpm", 3500, 0, 10000),
                    SignificantRpmChangeThreshold = ReadUInt("FanSignificantRpmChangeThreshold", 500, 0, 10000)
                };

                // The cross-field check runs after every value is read: min 4000 with max 3500
                // throws.
                if (settings.AutoMinRpm > settings.AutoMaxRpm)
                {
                    throw new ConfigurationErrorsException("FanAutoMinRpm は FanAutoMaxRpm 以下である必要があります。");
                }

                return settings;
            }
        }

        /// <summary>
        /// ログ出力（NLog）
        /// </summary>
        static readonly Logger Log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Run breaks on StopRequested, sets the pending flag on AutoRestorePending, and otherwise
        /// keeps its state.
        /// </summary>
        private enum RecoveryFlowResult
        {
            ContinueMonitoring,
            AutoRestorePending,
            StopRequested
        }
    }
}
