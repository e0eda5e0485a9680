/*
 * Runs the startup sequence for the connection thread and reports the outcome to the main thread
 * as a single init-response message. The sequence is: InitializeAsync, GetAccuracyFile (imported
 * into the registry through a temporary file), GetDispControlInfoAsync, point-table code,
 * certificate expiry, and finally the card-reader list used for pairing. The first three calls are
 * retried while they return the retry or cancel code, and all three share one time budget measured
 * by a single stopwatch. When mOnshiAuthDebugMode is on, most calls are replaced by Configure
 * values and a fixed sleep; the card-reader list is always fetched from the real API. Any hard
 * failure fills initRes with an error, sends it and returns early.
 */
using ConnectionProcess.DataModel;
using EvdeLio;
using OnshiAuth;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ConnectionProcess
{
    /// <summary>
    /// 連携処理 右スレッド処理
    /// </summary>
    partial class ConnectionThread : IDisposable
    {
        /// <summary>
        /// 初期化処理（InitializeAsync / 精度設定 / 表示制御情報 / 点数表コード / 証明書有効期限 / カードリーダー一覧）
        /// </summary>
        private async Task<OnshiAuthResult> OnshiAuthInitializeAsync()
        {
            // Only these two return codes keep a retry loop going; any other code, including 0,
            // ends the loop at once.
            const uint RetCodeRetry = 0x81000005u;
            const uint RetCodeCancel = 0x81000008u;

            try
            {
                // Creates and disposes an empty Mat so that OpenCvSharp is used once before
                // initialization. A failure here is only logged as a warning and never stops the
                // sequence.
                using (OpenCvSharp.Mat warmUpMat = new OpenCvSharp.Mat())
                {
                }
                ReaderLog.Info("OpenCvSharp warm-up completed.");
            }
            catch (Exception ex)
            {
                ReaderLog.Warn(string.Format("OpenCvSharp warm-up failed. messeage = {0}", ex));
            }

            // One message and one initRes are shared by every exit path, so error fields set in an
            // earlier step are still present when a later step sends the message.
            CommMessage message = new CommMessage();
            msgInitMsgRes initRes = default(msgInitMsgRes);
            initRes.threadID = CommConst.ThreadID.CONNECTION_THREAD;
            // 0 means success. Later steps only ever set this to 1 and never back to 0.
            initRes.msgBodyInitRsp = 0u;

            // Renewed again before each of the three retry phases.
            mCancelToken.RenewBlockingCancellationTokenSource();
            // Budget in milliseconds. The stopwatch is stopped and restarted between phases but
            // never reset, so this limit covers all three retry loops together, not each one
            // separately.
            int retryAllowedTime = Configure.DEF_API_RETRY_ALLOWED_TIME;
            Stopwatch stopwatch = new Stopwatch();
            ReaderLog.Info(string.Format("API retry allowed time = {0}ms", retryAllowedTime));
            int callCount = 0;
            // Progress lines are written at most once per 60000 ms, so a long retry phase does not
            // log every call.
            int logInterval = 60000;
            TimeSpan lastLogTime = default(TimeSpan);
            stopwatch.Start();

            // InitializeAsync
            uint retCode;
            // The body always runs at least once. Each pass makes one call, counts it, may log
            // progress, checks the time budget and only then checks the return code.
            while (true)
            {
                if (!mOnshiAuthDebugMode)
                {
                    Task<uint> initTask = OnshiAuthApi.InitializeAsync(mLoginID, mReaderName, mCancelToken.Token);
                    // The task is passed by ref to mCancelToken.RegisterTask, and its uint result
                    // becomes retCode.
                    retCode = await mCancelToken.RegisterTask<uint>(ref initTask);
                }
                else
                {
                    // In debug mode the return code comes from configuration. The combined-test
                    // value is the only case that still reaches the real API.
                    retCode = Configure.ONSHI_AUTH_DEBUG_INITIALIZEASYNC_RESULT;
                    ReaderLog.Info("OnshiAuthDebugMode ReturnCode : {0}", string.Format("0x{0}", retCode.ToString("x8")));
                    if (retCode == Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST)
                    {
                        ReaderLog.Debug("<!>Combined Test Mode. OnshiAuthApi.InitializeAsync() Call.");
                        Task<uint> testInitTask = OnshiAuthApi.InitializeAsync(mLoginID, mReaderName, mCancelToken.Token);
                        retCode = await mCancelToken.RegisterTask<uint>(ref testInitTask);
                    }
                    else
                    {
                        int delayTime = Configure.ONSHI_AUTH_DEBUG_INITIALIZEASYNC_DELAYTIME;
                        // The delay is forced to at least 1 ms, so a zero or negative setting
                        // still sleeps. The same clamp appears in every debug branch below.
                        if (delayTime <= 0)
                        {
                            delayTime = 1;
                        }
                        ReaderLog.Info("Wait Response of InitializeAsync... Delay Time:{0}ms", delayTime);
                        // Thread.Sleep blocks the current thread inside this async method instead
                        // of yielding.
                        Thread.Sleep(delayTime);
                    }
                }

                callCount++;
                // Example: if the previous progress log was at 0 s and a call finishes at 61 s, 61
                // s minus 0 s is at least 60 s, so the count is logged and the mark moves to 61 s.
                if (stopwatch.Elapsed - lastLogTime >= TimeSpan.FromMilliseconds(logInterval))
                {
                    ReaderLog.Info(string.Format("Retrying InitializeAsync: {0}th call.", callCount));
                    lastLogTime = stopwatch.Elapsed;
                }
                // The time check comes before the return-code check, so the loop can end on a
                // retry or cancel code. That leftover code is non-zero, so the step below treats
                // it as a failure.
                if (stopwatch.Elapsed >= TimeSpan.FromMilliseconds(retryAllowedTime))
                {
                    ReaderLog.Info("API retry allowed time is exceeded.");
                    break;
                }
                if (retCode != RetCodeRetry && retCode != RetCodeCancel)
                {
                    break;
                }
            }
            stopwatch.Stop();
            ReaderLog.Info(string.Format("InitializeAsync ends. Number of call = {0}", callCount));
            // ElapsedMilliseconds is cumulative, so the times logged for later phases include the
            // time spent in earlier ones.
            ReaderLog.Info(string.Format("Elapsed time at InitializeAsync = {0}ms", stopwatch.ElapsedMilliseconds));

            OnshiAuthResult onshiAuthResult = new OnshiAuthResult();
            // Only the InitializeAsync code is stored in the returned result. Failures in later
            // steps reach the main thread through the message instead.
            onshiAuthResult.RetCode = retCode;
            ReaderLog.Info("[OnshiAuth] InitializeAsync retCode = {0}", string.Format("0x{0}", retCode.ToString("x8")));
            if (RetCodeCancel == onshiAuthResult.RetCode)
            {
                ReaderLog.Info("[OnshiAuth] InitializeAsync cancel");
            }
            // Cancel also lands here because its code is non-zero. The numeric code is sent as
            // errorDetail.
            if (retCode != 0u)
            {
                ReaderLog.Info("[OnshiAuth] InitializeAsync Not Success. Thread ID = {0}", initRes.threadID);
                initRes.msgBodyInitRsp = 1u;
                initRes.errorDetail = string.Format("{0}", onshiAuthResult.RetCode);
                initRes.errorCode = CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR;
                message.setMsgBody(initRes);
                sendMsg4MainThread(message);
                return onshiAuthResult;
            }

            // GetAccuracyFile
            string venderId = Configure.DEF_REGISTRATION_VENDER_ID;
            // Starts the GetAccuracyFile phase. The progress-log mark is set to the current
            // cumulative time, so the first progress line comes 60 s after this phase begins.
            mCancelToken.RenewBlockingCancellationTokenSource();
            callCount = 0;
            lastLogTime = stopwatch.Elapsed;
            stopwatch.Start();

            OnshiAccurResult accurResult;
            while (true)
            {
                if (!mOnshiAuthDebugMode)
                {
                    Task<OnshiAccurResult> accurTask = OnshiAuthApi.GetAccuracyFile(mReaderName, venderId, mCancelToken.Token);
                    accurResult = await mCancelToken.RegisterTask<OnshiAccurResult>(ref accurTask);
                }
                else
                {
                    accurResult = new OnshiAccurResult();
                    accurResult.RetCode = Configure.ONSHI_AUTH_DEBUG_GETACCURACYFILE_RESULT;
                    // The debug accuracy data is the configured lines joined with CRLF and encoded
                    // as UTF-8, which matches how real data is decoded before it is written to the
                    // file.
                    accurResult.AccurData = Encoding.UTF8.GetBytes(string.Join("\r\n", Configure.ONSHI_AUTH_DEBUG_GETACCURACYFILE_ACCURDATA));
                    int delayTime = Configure.ONSHI_AUTH_DEBUG_GETACCURACYFILE_DELAYTIME;
                    if (delayTime <= 0)
                    {
                        delayTime = 1;
                    }
                    ReaderLog.Debug("Wait Response of GetAccuracyFile... DelayTime:{0}ms", delayTime);
                    Thread.Sleep(delayTime);
                }

                callCount++;
                if (stopwatch.Elapsed - lastLogTime >= TimeSpan.FromMilliseconds(logInterval))
                {
                    ReaderLog.Info(string.Format("Retrying GetAccuracyFile: {0}th call.", callCount));
                    lastLogTime = stopwatch.Elapsed;
                }
                if (stopwatch.Elapsed >= TimeSpan.FromMilliseconds(retryAllowedTime))
                {
                    ReaderLog.Info("API retry allowed time is exceeded.");
                    break;
                }
                // Same retry rule as InitializeAsync, checked against accurResult.RetCode.
                if (accurResult.RetCode != RetCodeRetry && accurResult.RetCode != RetCodeCancel)
                {
                    break;
                }
            }
            stopwatch.Stop();
            ReaderLog.Info(string.Format("GetAccuracyFile ends. Number of call = {0}", callCount));
            ReaderLog.Info(string.Format("Elapsed time at GetAccuracyFile = {0}ms", stopwatch.ElapsedMilliseconds));
            ReaderLog.Info("[OnshiAuth] GetAccuracyFile Retry retCode = {0}", string.Format("0x{0}", accurResult.RetCode.ToString("x8")));
            if (RetCodeCancel == accurResult.RetCode)
            {
                ReaderLog.Info("[OnshiAuth] GetAccuracyFile cancel");
            }
            // On failure the message carries the accuracy-file code, while the returned
            // onshiAuthResult still holds the InitializeAsync code, which is 0 at this point.
            if (accurResult.RetCode != 0u)
            {
                ReaderLog.Info("[OnshiAuth] GetAccuracyFile Not Success");
                initRes.msgBodyInitRsp = 1u;
                initRes.errorDetail = string.Format("{0}", accurResult.RetCode);
                initRes.errorCode = CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR;
                message.setMsgBody(initRes);
                sendMsg4MainThread(message);
                return onshiAuthResult;
            }

            // Null data is not an error. A warning is logged and the sequence continues to the
            // display-control step.
            if (accurResult.AccurData != null)
            {
                // GetTempFileName creates the file. The finally block below deletes it on every
                // path, including the early return from the catch.
                string tmpFile = Path.GetTempFileName();
                try
                {
                    try
                    {
                        // The bytes are decoded as UTF-8 and written back out as text, and that
                        // text file is what REG IMPORT reads.
                        File.WriteAllText(tmpFile, Encoding.UTF8.GetString(accurResult.AccurData));
                        ReaderLog.Info("Registry write start. Accuracy Data Save. TmpFile={0}", tmpFile);
                        int retryCounter = 0;
                        int waitForExitTime = Configure.REG_WRITE_ACCURACY_DATA_WAIT_FOR_EXIT_TIME;
                        int retryCountMax = Configure.REG_WRITE_ACCURACY_DATA_CHECK_RETRYCOUNT;
                        bool retryOver = false;
                        // Runs REG IMPORT through cmd.exe in the Sysnative folder with no window.
                        // From a 32-bit process, Sysnative reaches the 64-bit system directory.
                        using (Process process = Process.Start(new ProcessStartInfo
                        {
                            FileName = "C:\\Windows\\Sysnative\\cmd.exe",
                            Arguments = "/c REG IMPORT \"" + tmpFile + "\"",
                            CreateNoWindow = true,
                            UseShellExecute = false
                        }))
                        {
                            // The loop polls the process with a bounded wait. Example: with
                            // retryCountMax 3, the counter reaches 1, then 2 after the first
                            // timed-out wait, then 3 after the second, and the loop breaks with
                            // retryOver set. That is about two waits of waitForExitTime in total.
                            do
                            {
                                if (!process.HasExited)
                                {
                                    retryCounter++;
                                    if (retryCounter >= retryCountMax)
                                    {
                                        ReaderLog.Error("Registry write retoryCount over... {0}/{1}", retryCounter, retryCountMax);
                                        retryOver = true;
                                        break;
                                    }
                                    ReaderLog.Info("Registry write not end. wait RetryCounter={0}/{1}", retryCounter, retryCountMax);
                                }
                            } while (!process.WaitForExit(waitForExitTime));

                            ReaderLog.Info("Registry write end exitCode={0}", process.ExitCode);
                            // A non-zero exit code or a timeout marks initRes as failed but does
                            // not send or return. The remaining steps still run, and the final
                            // message carries msgBodyInitRsp 1 with this errorDetail unless a
                            // later step overwrites it.
                            if (process.ExitCode != 0 || retryOver)
                            {
                                string errorMessage = "精度設定情報レジストリ書き込み失敗";
                                ReaderLog.Error(errorMessage);
                                initRes.msgBodyInitRsp = 1u;
                                initRes.errorDetail = errorMessage;
                                initRes.errorCode = CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception while writing the file or running the process is reported
                        // at once with the exception text, and the method returns.
                        string errorMessage = string.Format("Accuracy Data Save or Write Error. messeage = {0}", ex.ToString());
                        ReaderLog.Error(errorMessage);
                        initRes.msgBodyInitRsp = 1u;
                        initRes.errorDetail = errorMessage;
                        initRes.errorCode = CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR;
                        message.setMsgBody(initRes);
                        sendMsg4MainThread(message);
                        return onshiAuthResult;
                    }
                }
                finally
                {
                    // The existence check covers the case where the file was already gone.
                    if (File.Exists(tmpFile))
                    {
                        File.Delete(tmpFile);
                    }
                }
            }
            else
            {
                // Registry import is skipped when no data was returned.
                ReaderLog.Warn("[OnshiAuth] GetAccuracyFile AccuracyData is null");
            }

            // GetDispControlInfoAsync
            OnshiAuthDispCtrlInfo dispCtrlInfo = new OnshiAuthDispCtrlInfo();
            // Starts the display-control phase, using the same budget carry-over and progress-log
            // reset as the accuracy phase.
            mCancelToken.RenewBlockingCancellationTokenSource();
            callCount = 0;
            lastLogTime = stopwatch.Elapsed;
            stopwatch.Start();

            while (true)
            {
                if (!mOnshiAuthDebugMode)
                {
                    Task<OnshiAuthDispCtrlInfo> dispTask = OnshiAuthApi.GetDispControlInfoAsync(mReaderName, mCancelToken.Token);
                    dispCtrlInfo = await mCancelToken.RegisterTask<OnshiAuthDispCtrlInfo>(ref dispTask);
                }
                else
                {
                    // In debug mode the same dispCtrlInfo object is filled again on each pass.
                    dispCtrlInfo.RetCode = Configure.ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_RESULT;
                    dispCtrlInfo.Info = Configure.ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_INFO;
                    // Setting 1 yields null Info and setting 2 yields empty Info, which lets both
                    // branches of the empty-Info check below be reached.
                    if (1u == Configure.ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_NULL)
                    {
                        dispCtrlInfo.Info = null;
                    }
                    if (2u == Configure.ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_NULL)
                    {
                        dispCtrlInfo.Info = "";
                    }
                    int delayTime = Configure.ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_DELAYTIME;
                    if (delayTime <= 0)
                    {
                        delayTime = 1;
                    }
                    ReaderLog.Debug("Wait Response of GetDispControlInfoAsync... DelayTime:{0}ms", delayTime);
                    Thread.Sleep(delayTime);
                }

                callCount++;
                if (stopwatch.Elapsed - lastLogTime >= TimeSpan.FromMilliseconds(logInterval))
                {
                    ReaderLog.Info(string.Format("Retrying GetDispControlInfoAsync: {0}th call.", callCount));
                    lastLogTime = stopwatch.Elapsed;
                }
                if (stopwatch.Elapsed >= TimeSpan.FromMilliseconds(retryAllowedTime))
                {
                    ReaderLog.Info("API retry allowed time is exceeded.");
                    break;
                }
                // Same retry rule, checked against dispCtrlInfo.RetCode.
                if (dispCtrlInfo.RetCode != RetCodeRetry && dispCtrlInfo.RetCode != RetCodeCancel)
                {
                    break;
                }
            }
            stopwatch.Stop();
            ReaderLog.Info(string.Format("GetDispControlInfoAsync ends. Number of call = {0}", callCount));
            ReaderLog.Info(string.Format("Elapsed time at GetDispControlInfoAsync = {0}ms", stopwatch.ElapsedMilliseconds));
            ReaderLog.Info("[OnshiAuth] GetDispControlInfoAsync retCode = {0}", string.Format("0x{0}", dispCtrlInfo.RetCode.ToString("x8")));
            if (RetCodeCancel == dispCtrlInfo.RetCode)
            {
                ReaderLog.Info("[OnshiAuth] GetDispControlInfoAsync cancel");
            }
            // Missing or empty Info is checked before RetCode, so a cancel or retry code with no
            // Info is reported through this branch. Both branches send the same RetCode as
            // errorDetail.
            if (dispCtrlInfo.Info == null || dispCtrlInfo.Info.Length == 0)
            {
                ReaderLog.Error("[OnshiAuth] GetDispControlInfoAsync Info is null or empty.");
                initRes.msgBodyInitRsp = 1u;
                initRes.errorDetail = string.Format("{0}", dispCtrlInfo.RetCode);
                initRes.errorCode = CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR;
                message.setMsgBody(initRes);
                sendMsg4MainThread(message);
                return onshiAuthResult;
            }
            ReaderLog.Info("[OnshiAuth] GetDispControlInfoAsync Info = {0}", dispCtrlInfo.Info);
            // A non-zero code with non-empty Info is still a failure.
            if (dispCtrlInfo.RetCode != 0u)
            {
                ReaderLog.Error("[OnshiAuth] GetDispControlInfoAsync Not Success");
                initRes.msgBodyInitRsp = 1u;
                initRes.errorDetail = string.Format("{0}", dispCtrlInfo.RetCode);
                initRes.errorCode = CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR;
                message.setMsgBody(initRes);
                sendMsg4MainThread(message);
                return onshiAuthResult;
            }

            // Info is parsed as JSON into the display-control response type. A null result is
            // reported as a separate error-request message with CODE906, not through initRes.
            OnshiAuthDispCtrlResponseFifth dispCtrlResponse = (OnshiAuthDispCtrlResponseFifth)CommConvert.GetObjectFromJson(dispCtrlInfo.Info, typeof(OnshiAuthDispCtrlResponseFifth));
            if (dispCtrlResponse == null)
            {
                ReaderLog.Error("JSONデータ不正。");
                CommMessage errorMessage = new CommMessage();
                msgErrorMsgReq errorReq = default(msgErrorMsgReq);
                errorReq.errorType = CommConst.DEF_ERROR_TYPE.GENERAL;
                errorReq.errorCode = CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR;
                errorReq.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODE906;
                errorReq.threadID = CommConst.ThreadID.CONNECTION_THREAD;
                errorMessage.setMsgBody(errorReq);
                sendMsg4MainThread(errorMessage);
                return onshiAuthResult;
            }

            // Both flags are set to true whenever the JSON parses, whatever the parsed flag values
            // are.
            mGetDiagnosisDispFlg = true;
            prescriptionExecutionFlg = true;
            ReaderLog.Info(string.Format("mGetDiagnosisDispFlg:{0}", mGetDiagnosisDispFlg));

            // The parsed display and usage flags are copied one by one into initRes for the main
            // thread.
            initRes.diagnosisDispFlg = dispCtrlResponse.DiagnosisDispFlg;
            initRes.diseasesDispFlg = dispCtrlResponse.DiseasesDispFlg;
            initRes.healthDispFlg = dispCtrlResponse.HealthDispFlg;
            initRes.pharmDispFlg = dispCtrlResponse.PharmDispFlg;
            initRes.issuanceFormDispFlg = dispCtrlResponse.IssuanceFormDispFlg;
            initRes.receptionDispFlg = dispCtrlResponse.ReceptionDispFlg;
            initRes.operationDispFlg = dispCtrlResponse.OperationDispFlg;
            initRes.cisUsageFlg = dispCtrlResponse.CISUsageFlg;
            initRes.spUsageFlg = dispCtrlResponse.SPUsageFlg;
            initRes.passcodeSetFlg = dispCtrlResponse.PasscodeSetFlg;
            ReaderLog.Info(
                string.Format("DiseasesDispFlg = {0}, HealthDispFlg = {1}, PharmDispFlg = {2}, DiagnosisDispFlg = {3}, IssuanceFormDispFlg = {4}, ",
                    initRes.diseasesDispFlg, initRes.healthDispFlg, initRes.pharmDispFlg, initRes.diagnosisDispFlg, initRes.issuanceFormDispFlg)
                + string.Format("ReceptionDispFlg = {0}, OperationDispFlg = {1}, CISUsageFlg = {2}, SPUsageFlg = {3}, PasscodeSetFlg = {4}",
                    initRes.receptionDispFlg, initRes.operationDispFlg, initRes.cisUsageFlg, initRes.spUsageFlg, initRes.passcodeSetFlg));

            // 点数表コード取得
            uint pointTableRetCode;
            // Starts as null so that an empty result from the call can be detected below.
            string pointTableCode = null;
            if (!mOnshiAuthDebugMode)
            {
                // The code is returned through the ref argument. There is no retry loop for this
                // call.
                pointTableRetCode = OnshiAuthApi.GetPointTableCode(mReaderName, ref pointTableCode);
            }
            else
            {
                // In debug mode both the return code and the point-table string come from
                // configuration.
                pointTableRetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETMEDICAL_CODE_RESULT;
                pointTableCode = Configure.DEF_GET_POINT_TABLE_CODE;
                int delayTime = Configure.DEF_ONSHI_AUTH_DEBUG_GETMEDICAL_CODE_RESPONSE_DELAYTIME;
                if (delayTime <= 0)
                {
                    delayTime = 1;
                }
                ReaderLog.Info(string.Format("点数表コード取得応答を待機する...遅延時間:{0}", delayTime));
                Thread.Sleep(delayTime);
            }
            ReaderLog.Info("[OnshiAuth] GetPointTableCode retCode = " + "0x" + pointTableRetCode.ToString("x8"));
            ReaderLog.Info("[OnshiAuth] GetPointTableCode = " + pointTableCode);
            if (pointTableRetCode != 0u)
            {
                ReaderLog.Error("[OnshiAuth] GetPointTableCode Not Success");
                initRes.msgBodyInitRsp = 1u;
                initRes.errorDetail = string.Format("{0}", pointTableRetCode);
                initRes.errorCode = CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR;
                message.setMsgBody(initRes);
                sendMsg4MainThread(message);
                return onshiAuthResult;
            }

            // 0 is the fallback value for null, empty or unparsable codes.
            initRes.medicalCode = 0u;
            if (string.IsNullOrEmpty(pointTableCode))
            {
                ReaderLog.Info("取得した点数表コードがNull。点数表コードを医療機関(医科・歯科)とする。");
            }
            else
            {
                // TryParse leaves 0 on failure. For example, "abc" and "-1" both end up as 0.
                if (!uint.TryParse(pointTableCode, out initRes.medicalCode))
                {
                    ReaderLog.Info("取得した点数表コードのunit変換に失敗。点数表コードを医療機関(医科・歯科)とする。");
                }
                // Only 0, 1, 3 and 4 are kept. For example, "2" parses to 2 and is then reset to
                // 0, while "3" stays 3.
                if (initRes.medicalCode != 0u && initRes.medicalCode != 1u && initRes.medicalCode != 3u && initRes.medicalCode != 4u)
                {
                    initRes.medicalCode = 0u;
                }
            }
            ReaderLog.Info(string.Format("pointTableCode={0}", initRes.medicalCode));

            // 機関認証用電子証明書の有効期限取得
            uint certRetCode;
            // Filled through the ref argument. In this method the value is only ever assigned,
            // never logged or sent.
            string certificateExpiry = null;
            if (!mOnshiAuthDebugMode)
            {
                certRetCode = OnshiAuthApi.GetCertificateExpiry(mReaderName, ref certificateExpiry);
            }
            else
            {
                certRetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETCERTIFICATE_EXPIRY_RESULT;
                certificateExpiry = Configure.DEF_GET_CERTIFICATE_EXPIRY;
                int delayTime = Configure.DEF_ONSHI_AUTH_DEBUG_GETCERTIFICATE_EXPIRY_RESPONSE_DELAYTIME;
                if (delayTime <= 0)
                {
                    delayTime = 1;
                }
                ReaderLog.Info(string.Format("機関認証用電子証明書の有効期限取得応答を待機する...遅延時間::{0}", delayTime));
                Thread.Sleep(delayTime);
            }
            ReaderLog.Info("[OnshiAuth] GetCertificateExpiry retCode = " + "0x" + certRetCode.ToString("x8"));
            // Code 4 is logged as the expiry date approaching. It only records 4 in errorDetail,
            // leaves msgBodyInitRsp unchanged and lets the sequence continue.
            if (4u == certRetCode)
            {
                ReaderLog.Warn("[OnshiAuth] GetCertificateExpiry : The expiration date is approaching.");
                initRes.errorDetail = string.Format("{0}", certRetCode);
            }
            // Any code other than 0 or 4 ends initialization with an error.
            if (certRetCode != 0u && 4u != certRetCode)
            {
                ReaderLog.Error("[OnshiAuth] GetCertificateExpiry Not Success");
                initRes.msgBodyInitRsp = 1u;
                initRes.errorDetail = string.Format("{0}", certRetCode);
                initRes.errorCode = CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR;
                message.setMsgBody(initRes);
                sendMsg4MainThread(message);
                return onshiAuthResult;
            }

            // カードリーダー一覧取得
            OnshiAuthCardReaderList cardReaderList = OnshiAuthApi.GetCardReaderList();
            // The card-reader list is requested in debug mode too. Only a 0 code lets the pairing
            // check run.
            if (cardReaderList.RetCode == 0u)
            {
                // A null parse result is not treated as an error. The pairing flag simply stays
                // false.
                OnshiAuthCardReaderListResponse cardReaderListResponse = (OnshiAuthCardReaderListResponse)CommConvert.GetObjectFromJson(cardReaderList.Info, typeof(OnshiAuthCardReaderListResponse));
                initRes.pairingSetFlg = false;
                if (cardReaderListResponse != null)
                {
                    ReaderLog.Info("mReaderName name:{0}", mReaderName);
                    // Every reader is visited. If several share the registered pair name, the last
                    // one sets mPairReaderName, and the flag stays true once any of them
                    // qualified.
                    foreach (OnshiAuthCardReaderData readerData in cardReaderListResponse.cardReaderList)
                    {
                        ReaderLog.Info("Reader id:{0}  name:{1}", readerData.id, readerData.name);
                        if (readerData.name == mPairReaderRegName)
                        {
                            mPairReaderName = readerData.name;
                            // A reader whose name matches the registered pair name only counts as
                            // a pair when it differs from this thread's own reader.
                            if (mPairReaderName != mReaderName)
                            {
                                ReaderLog.Info("Get PairReader Name Success. Name:{0}", mPairReaderName);
                                initRes.pairingSetFlg = true;
                            }
                            else
                            {
                                ReaderLog.Info("CardReader and PairReader have the same name.");
                            }
                        }
                    }
                }
                ReaderLog.Info("CardReader Pairing Flg : {0}", initRes.pairingSetFlg);
                if (initRes.pairingSetFlg)
                {
                    ReaderLog.Info("CardReaderName Matched. ID:{0}", mPairReaderRegName);
                }
                else
                {
                    ReaderLog.Info("CardReaderID No Match.");
                }
            }
            else
            {
                // A failed list request ends initialization, even though every earlier step
                // succeeded.
                ReaderLog.Error("[OnshiAuth] CardreaderList Not Success");
                initRes.msgBodyInitRsp = 1u;
                initRes.errorDetail = string.Format("{0}", cardReaderList.RetCode);
                initRes.errorCode = CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR;
                message.setMsgBody(initRes);
                sendMsg4MainThread(message);
                return onshiAuthResult;
            }

            // Sends the final response. It may still contain msgBodyInitRsp 1 from a failed
            // registry import, or errorDetail 4 from the certificate warning.
            message.setMsgBody(initRes);
            sendMsg4MainThread(message);
            return onshiAuthResult;
        }
    }
}
