/*
 * Serves as the process entry point and has two modes. With "--stop" it signals a running
 * instance; otherwise it runs the fan watchdog as a single instance guarded by a named global
 * mutex. A named auto-reset event, openable by everyone, carries stop requests, and a thread-pool
 * wait on it cancels the runner's token, as does process exit. Exit codes are 0 for a normal end,
 * an instance that is already running or a stop that was sent, 1 for failures, and 2 when no
 * running instance is found. NLog is shut down in the outer finally on every path.
 */
using System;
using System.Threading;
using System.Security.Principal;
using System.Security.AccessControl;
using NLog;

namespace FanWatchdogTool
{
    internal static class Program
    {
        /// <summary>
        /// The Global\ prefix puts both names in the global kernel namespace, so processes in
        /// different sessions find the same objects.
        /// </summary>
        const string SingleInstanceMutexName = "Global\\FanWatchdogTool.SingleInstance";
        const string StopRequestEventName = "Global\\FanWatchdogTool.StopRequest";
        const string StopArgument = "--stop";

        /// <summary>
        /// ログ出力（NLog）
        /// </summary>
        static readonly Logger Log = LogManager.GetCurrentClassLogger();

        static int Main(string[] args)
        {
            // Runs first, so a missing LogDirectory default is in the GDC before Main writes any
            // log.
            FanWatchdogRunner.NormalizeLogSettings();

            bool createdNew = false;
            try
            {
                // The stop mode is checked before the mutex is created, so a stopping process
                // never competes with the running instance for it.
                if (IsStopCommand(args))
                {
                    return SendStopRequest();
                }

                // Ownership is requested at creation; createdNew is false when another process
                // already holds the name, and then this launch exits with 0.
                using (Mutex mutex = new Mutex(true, SingleInstanceMutexName, out createdNew))
                {
                    if (!createdNew)
                    {
                        Log.Warn("既に起動済みのため、今回の起動は終了します。");
                        return 0;
                    }

                    try
                    {
                        using (EventWaitHandle stopRequestEvent = CreateStopRequestEvent())
                        using (CancellationTokenSource cancellationTokenSource = new CancellationTokenSource())
                        {
                            // Cancelling on ProcessExit ends the runner's waits when the process
                            // is shutting down.
                            EventHandler onProcessExit = (sender, e) => cancellationTokenSource.Cancel();
                            RegisteredWaitHandle stopWaitHandle = null;
                            AppDomain.CurrentDomain.ProcessExit += onProcessExit;

                            try
                            {
                                // With Timeout.Infinite the callback fires only when the event is
                                // signalled, and executeOnlyOnce false keeps the registration
                                // active; a repeated Cancel has no further effect.
                                stopWaitHandle = ThreadPool.RegisterWaitForSingleObject(stopRequestEvent, (state, timedOut) =>
                                {
                                    Log.Info("停止要求イベントを受信したため終了します。");
                                    cancellationTokenSource.Cancel();
                                }, null, Timeout.Infinite, false);

                                FanWatchdogRunner runner = new FanWatchdogRunner();
                                runner.Run(cancellationTokenSource.Token);
                                return 0;
                            }
                            catch (OperationCanceledException)
                            {
                                Log.Info("終了要求により終了しました。");
                                return 0;
                            }
                            catch (Exception ex)
                            {
                                Log.Fatal(ex, "異常終了");
                                return 1;
                            }
                            finally
                            {
                                // The wait is unregistered here, before the using blocks dispose
                                // the event and the token source it uses.
                                if (stopWaitHandle != null)
                                {
                                    stopWaitHandle.Unregister(null);
                                }

                                // The handler is removed so a later process exit does not call
                                // Cancel on a disposed token source.
                                AppDomain.CurrentDomain.ProcessExit -= onProcessExit;
                            }
                        }
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        Log.Fatal(ex, "停止要求イベントの生成に失敗しました（権限不足）");
                        return 1;
                    }
                    catch (Exception ex)
                    {
                        Log.Fatal(ex, "停止要求イベントの生成に失敗しました。");
                        return 1;
                    }
                    finally
                    {
                        if (createdNew)
                        {
                            mutex.ReleaseMutex();
                        }
                    }
                }
            }
            finally
            {
                // Flushes and closes NLog targets on every path, including the stop mode and early
                // returns.
                LogManager.Shutdown();
            }
        }

        /// <summary>
        /// 停止引数の指定有無を判定します。
        /// </summary>
        /// <param name="args">起動引数</param>
        /// <returns>停止要求モードの場合はtrue</returns>
        static bool IsStopCommand(string[] args)
        {
            if (args == null || args.Length == 0)
            {
                return false;
            }

            foreach (string arg in args)
            {
                // The match is case-insensitive and may appear at any position, so "app.exe x
                // --STOP" counts as a stop command.
                if (string.Equals(arg, StopArgument, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 稼働中プロセスへ停止要求イベントを送信します。
        /// </summary>
        /// <returns>終了コード</returns>
        static int SendStopRequest()
        {
            try
            {
                // Only Modify and Synchronize are requested, matching what CreateStopRequestEvent
                // grants to everyone.
                using (EventWaitHandle stopRequestEvent = EventWaitHandle.OpenExisting(StopRequestEventName, EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize))
                {
                    // The event is auto-reset, so one Set wakes the registered wait once and the
                    // event resets itself.
                    stopRequestEvent.Set();
                    Log.Info("停止要求を送信しました。");
                    return 0;
                }
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                Log.Warn("停止対象プロセスが見つかりませんでした。");
                return 2;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "停止要求の送信に失敗しました。");
                return 1;
            }
        }

        /// <summary>
        /// 停止要求イベントを生成します。
        /// </summary>
        /// <returns>イベント</returns>
        static EventWaitHandle CreateStopRequestEvent()
        {
            bool createdNew;
            EventWaitHandleSecurity eventSecurity = new EventWaitHandleSecurity();
            // The world SID grants every account Modify and Synchronize, so a --stop process under
            // another user can open and set the event.
            SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            eventSecurity.AddAccessRule(new EventWaitHandleAccessRule(
                everyone,
                EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize,
                AccessControlType.Allow));

            // The event starts unsignalled; the access rule applies when the event is created, and
            // if the name already exists the existing event is returned.
            return new EventWaitHandle(
                false,
                EventResetMode.AutoReset,
                StopRequestEventName,
                out createdNew,
                eventSecurity);
        }
    }
}
