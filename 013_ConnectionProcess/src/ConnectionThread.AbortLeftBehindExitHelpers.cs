/*
 * Runs connection-thread events against the OnshiAuthApi library and sends each outcome to the
 * main thread. The events are the end-check request (F0017), the smartphone left-behind check
 * (F0218) and thread exit (F9999), plus polling checks for card and smartphone ejection. Event
 * work runs as a single background task held in mExecuteTask. Before that field is replaced, the
 * previous task is either cancelled and awaited or just awaited. When mOnshiAuthDebugMode is on,
 * each library call is replaced by a result taken from Configure, unless that result equals the
 * combined-test sentinel, in which case the real API is still called. Results go back as
 * CommMessage bodies through sendMsg4MainThread, and failures go out through sendErrorForMain or
 * sendGeneralErrorForMain.
 */
using System;
using System.Text;

using System.Runtime.InteropServices;       //DllImport
using System.IO;                            //FileIO
using System.Reflection;                    //MethodInfo, DynamicMethod
using System.Threading;

using System.Globalization;                 //CultureInfo
using System.Text.RegularExpressions;       //Regex

using OnshiAuth;
using EvdeLio;
using System.Threading.Tasks;
using static EvdeLio.Configure;

namespace ConnectionProcess
{
    partial class ConnectionThread : IDisposable
    {
        private static string GET_ACCURACY_FILE_API_PART_OF_VENDER_ID_FOR_UPDATE_DATE = "_MNP_INFO";
        private static string GET_ACCURACY_FILE_API_PART_OF_VENDER_ID_FOR_TERMS = "_MNP_MSG";

        #region event処理

        /// <summary>
        /// 読み取り機接続要求：読み取り機接続要求の受信
        /// </summary>
        /// <param name="evt">読み取り機接続要求</param>
        /// <param name="msg">空メッセージ</param>
        /// <returns>常に0</returns>
        internal int F0017(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0017 Execute");
            try
            {
                // Cancels the token and then blocks until any earlier event task ends, so only one
                // event task holds mExecuteTask at a time. F0017 itself returns as soon as the new
                // task is scheduled.
                CancelRunningTask();

                // Exceptions thrown inside this lambda are not caught by the surrounding
                // try/catch. They stay in the task and only show up when WaitRunningTask later
                // logs the AggregateException.
                mExecuteTask = Task.Run(() =>
                {
                    // Only S_01 and S_00 are handled. In any other state the task does nothing and
                    // no reply is sent.
                    if (state == DEF_STATE.S_01)
                    {
                        uint retCode = (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS;
                        ConnectionThread.DEF_STATE tmpState = DEF_STATE.S_00;
                        // The state is set to S_00 before EndCheck runs, so it is S_00 whatever
                        // EndCheck returns. A repeated F0017 then takes the S_00 branch and gets a
                        // plain success reply.
                        changeStatus(tmpState);

                        retCode = 0;
                        // In debug mode, the configured EndCheck result is used directly. The real
                        // EndCheck is still called when that result equals the combined-test
                        // sentinel.
                        if (false == mOnshiAuthDebugMode)
                        {
                            //Windows 所属性認証ライブラリー 認証終了APIを呼び出す
                            retCode = OnshiAuthApi.EndCheck(mReaderName);
                        }
                        else
                        {
                            retCode = Configure.ONSHI_AUTH_DEBUG_ENDCHECK_RESULT;
                            if (retCode == Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST)
                            {
                                ReaderLog.Debug("<!>Combined Test Mode. OnshiAuthApi.EndCheck() Call.");
                                retCode = OnshiAuthApi.EndCheck(mReaderName);
                            }
                            // The simulated delay is in milliseconds and is clamped to at least 1.
                            // For example, a configured 0 or -5 becomes Thread.Sleep(1).
                            int responseDelayTime = Configure.ONSHI_AUTH_DEBUG_END_CHECK_DELAYTIME;
                            if (responseDelayTime <= 0)
                            {
                                responseDelayTime = 1;
                            }
                            ReaderLog.Info("Wait Response of EndCheck... DelayTime:{0}", responseDelayTime);
                            Thread.Sleep(responseDelayTime);
                        }

                        // The "x8" format pads to eight lowercase hex digits. For example, retCode
                        // 3 is logged as "0x00000003".
                        ReaderLog.Info("[OnshiAuth] EndCheck retCode = {0}", string.Format("0x{0}", retCode.ToString("x8")));
                        // Both SUCCESS and SUCCESS_CARD_NOT_EJECT end the branch quietly. No reply
                        // message is sent to the main thread on these codes.
                        switch ((uint)retCode)
                        {
                            //0：認証処理成功
                            case (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS:
                            //3：メガネ装着検知失敗
                            case (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS_CARD_NOT_EJECT:
                                break;

                            // Any other code is cast to the result enum and mapped to a message
                            // code and a branch number, which are reported as ONSHI_LIB_ERROR.
                            default:
                                //0以外：handleに紐づく顔認証ライブラリから返却されたコード 
                                CommConst.DEF_CONNECTION_RESULT_CODE rtnCode = (CommConst.DEF_CONNECTION_RESULT_CODE)retCode;
                                sendErrorForMain(CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR, CommConst.getOnshiAuthNoPINResCode2MessageCode(rtnCode), rtnCode, CommConst.getOnshiAuthResCode2BranchNo(rtnCode));
                                break;
                        }
                    }
                    else if (state == DEF_STATE.S_00)
                    {
                        // S_00 未初期化状態。停止要求応答メッセージをメインスレッドに送信する。
                        CommMessage resMsg = new CommMessage();
                        // In S_00 the library is not called. The main thread gets a
                        // stop-monitoring response whose errorCode is always SUCCESS.
                        msgStopMonitoringMsgRes responseMsg = new msgStopMonitoringMsgRes();

                        responseMsg.errorCode = EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS;

                        resMsg.setMsgBody(responseMsg);
                        sendMsg4MainThread(resMsg);
                        ReaderLog.Info("[OnshiAuth] State S_00. No error notification to main thread.");
                    }
                });
            }
            catch (Exception e)
            {
                // Reached only if cancelling, waiting or scheduling fails on the calling thread.
                // Failures in the background work do not come here.
                ReaderLog.Error(string.Format("Error saving and writing PIN no authentication first time request processing. messeage = {0}", e));

                sendGeneralErrorForMain();  //JavaProcessに共通エラーを送信してException情報に関してエラー送信する
            }
            return 0;
        }

        /// <summary>
        /// 思考・判断情報読み取り機残置確認要求 の受信
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F0218(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0218 Execute");
            try
            {
                // This waits without cancelling, unlike F0017, so the previous task runs to
                // completion before the smartphone check starts.
                WaitRunningTask();

                mExecuteTask = Task.Run(() =>
                {
                    // This inner try reports failures of the background work itself. The outer
                    // catch cannot see them because it only wraps the scheduling.
                    try
                    {
                    msgSPLeftBehindMsgRes responseMsg = new msgSPLeftBehindMsgRes();
                    CommMessage resMsg = new CommMessage();

                    uint retCode = 0;
                    // The debug substitution follows the same rule as EndCheck: the configured
                    // value is used, and the real CheckSPEject is called only for the
                    // combined-test sentinel.
                    if (false == mOnshiAuthDebugMode)
                    {
                        retCode = OnshiAuthApi.CheckSPEject(mReaderName, mPairReaderName);
                    }
                    else
                    {
                        retCode = Configure.ONSHI_AUTH_DEBUG_CHECKSPEJECT_RESULT;
                        if (retCode == Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST)
                        {
                            ReaderLog.Debug("<!>Combined Test Mode. OnshiAuthApi.CheckSPEject() Call.");
                            retCode = OnshiAuthApi.CheckSPEject(mReaderName, mPairReaderName);
                        }
                    }

                    ReaderLog.Info("[OnshiAuth] CheckSPEject retCode = " + string.Format("0x" + retCode.ToString("x8")));

                    // On SUCCESS the reply says not ejected, and bEjectDetectSP is cleared. That
                    // lets SmartPhoneExistsCheck call the library again on its next poll.
                    if (retCode == (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS)
                    {
                        responseMsg.isSPEject = false;
                        responseMsg.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)retCode;
                        bEjectDetectSP = false;

                        ReaderLog.Info(string.Format("isSPEject = {0}, bEjectDetectSP = {1}", responseMsg.isSPEject, bEjectDetectSP));
                    }
                    else if((uint)CommConst.DEF_CONNECTION_RESULT_CODE.SP_EJECT == retCode)
                    {
                        responseMsg.isSPEject = true;
                        responseMsg.retCode = ((CommConst.DEF_CONNECTION_RESULT_CODE)retCode);
                        ReaderLog.Info(string.Format("isSPEject = {0}", responseMsg.isSPEject));
                    }
                    else
                    {
                        // For any other code only an error notice is sent. The
                        // msgSPLeftBehindMsgRes reply is not sent on this path.
                        ReaderLog.Error("[OnshiAuth] CheckSPEject is not Success");
                        CommConst.DEF_CONNECTION_RESULT_CODE rtnCode = (CommConst.DEF_CONNECTION_RESULT_CODE)retCode;
                        sendErrorForMain(CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR, CommConst.getOnshiAuthSPResCode2MessageCode(rtnCode), rtnCode, CommConst.getOnshiAuthResCode2BranchNo(rtnCode));
                        return 0;
                    }
                    // The reply is sent only for the SUCCESS and SP_EJECT outcomes.
                    resMsg.setMsgBody(responseMsg);
                    sendMsg4MainThread(resMsg);
                    return 0;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Error(string.Format("Error in smartphone left behind check processing. messeage = {0}", ex));

                        sendGeneralErrorForMain();  //JavaProcessに共通エラーを送信してException情報に関してエラー送信する
                        return 0;
                    }
                });
            }
            catch (Exception e)
            {
                ReaderLog.Error(string.Format("Error saving and writing PIN no authentication first time request processing. messeage = {0}", e));

                sendGeneralErrorForMain();  //JavaProcessに共通エラーを送信してException情報に関してエラー送信する
            }
            return 0;
        }

        /// <summary>
        /// スレッド終了要求
        /// <param name="evt">スレッド終了要求</param>
        /// <param name="msg">分泌するメッセージ（使わない）</param>
        /// <returns>常に０</returns>
        /// </summary>
        internal int F9999(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("execute.");
            try
            {
                // A false mThisThreadStatus means exit has already run, so a repeated exit request
                // returns at once without cancelling or closing again.
                if (!mThisThreadStatus)
                {
                    ReaderLog.Info("Already Exit mThisThreadStatus = {0}", mThisThreadStatus);
                    return 0;
                }

                // Cancelling first signals any background or waiting task that observes the token
                // before the close sequence starts.
                if (mCancelToken != null)
                {
                    // for background task or wait task
                    mCancelToken.Cancel();
                }

                // "認証サーバーに送信する同意履歴情報"を送る前に認証終了する必要があるため、ここでは非同期でOnshiAuthApi.Close()を呼び出さない。
                // 但し、時間のかかる認証終了処理をスレッド終了待ちで実施しているとスレッド0（メインスレッド）が応答不能となる可能性があるため呼出のみ実施する

                _ = Task.Run(async () =>
                {
                    // The main thread does not wait on this task. After Close, discon finalizes the
                    // library, sends the exit reply and ends this thread.
                    await CallOnshiAuthCloseAsync();
                    await discon();
                });
            }
            catch (Exception e)
            {
                ReaderLog.Error(string.Format("Error saving and writing the termination process. messeage = {0}", e));
                sendGeneralErrorForMain();  //JavaProcessに共通エラーを送信してException情報に関してエラー送信する
            }
            // The return happens right after scheduling, before Close and discon have finished.
            // The main thread's handler therefore returns without waiting.
            return 0;
        }

        #endregion

        #region 内部メソッド


        /// <summary>
        /// 所属性認証ライブラリーからバージョン情報を取得する
        /// </summary>
        /// <param name="version">バージョン情報 （参照渡し）</param>
        /// <returns>OnshiAuthAPIを呼出し結果　成功の場合0、それ以外失敗</returns>
        private uint getFaceAuthLibraryVersion(out uint version)
        {
            ReaderLog.Info("getFaceAuthLibraryVersion Start");
            // This nonzero starting value is what the catch returns if the exception occurs before
            // a library result has been stored in retCode.
            uint retCode = 0x82000000;

            try
            {
                CommMessage msg = new CommMessage();
                // The init response is sent only on failure, with msgBodyInitRsp set to 1. On
                // success nothing is sent and the caller acts on the returned code.
                msgInitMsgRes responseMsg = new msgInitMsgRes();

                //0:成功   0以外:失敗
                responseMsg.threadID = CommConst.ThreadID.CONNECTION_THREAD;
                responseMsg.msgBodyInitRsp = 0;

                if (false == mOnshiAuthDebugMode)
                {
                    //Windows 所属性認証ライブラリー バージョン情報参照APIを呼び出す
                    retCode = OnshiAuthApi.GetVersionInfo(mReaderName, out version);
                }
                else
                {
                    // Unlike the other debug paths, this one has no combined-test check. The
                    // configured result and version are always used.
                    retCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETVERSION_RESULT;

                    version = Configure.DEF_GET_FACEAUTH_VERSION;
                    int responseDelayTime = Configure.DEF_ONSHI_AUTH_DEBUG_GETVERSION_RESPONSE_DELAYTIME;
                    if (responseDelayTime <= 0)
                    {
                        responseDelayTime = 1;
                    }
                    ReaderLog.Info(string.Format("Wait Response of Get Version... Delay Time:{0}", responseDelayTime));
                    Thread.Sleep(responseDelayTime);
                }

                ReaderLog.Info("[OnshiAuth] GetVersionInfo retCode = {0}", string.Format("0x{0}", retCode.ToString("x8")));
                // errorDetail takes the decimal text of the code, while the log shows hex. For
                // example, 255 is logged as "0x000000ff" but sent as "255".
                if (0 != retCode)
                {
                    //0:成功 
                    //0以外：handleに紐づく顔認証ライブラリから返却されたコード 
                    ReaderLog.Error("[OnshiAuth] GetVersionInfo Not Success");

                    responseMsg.msgBodyInitRsp = 1;
                    responseMsg.errorDetail = retCode.ToString();
                    responseMsg.errorCode = CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR;

                    msg.setMsgBody(responseMsg);
                    sendMsg4MainThread(msg);
                }
                else
                {
                    ReaderLog.Info(string.Format("[OnshiAuth] GetVersionInfo version = {0}", version));
                }
                return retCode;
            }
            catch (Exception e)
            {
                ReaderLog.Error(string.Format("Version information acquisition error. messeage = {0}", e));

                sendGeneralErrorForMain();  //JavaProcessに共通エラーを送信してException情報に関してエラー送信する

                // An out parameter must be assigned on every path, so the catch sets version to 0
                // before returning.
                version = 0;
                return retCode;
            }
        }

        /// <summary>
        /// Threadのステータスの更新
        /// </summary>
        /// <param name="mstate">更新するThread状態</param>
        private void changeStatus(in DEF_STATE mstate)
        {
            // 同一ステータスの場合だけ、ステータスの上書
            if (state == mstate)
            {
                // When the new state equals the current one, the method only logs and returns, so
                // no change is logged.
                ReaderLog.Info("Same state. mstate = {0}", mstate);
                return;
            }

            string strOldState = Enum.GetName(typeof(DEF_STATE), state);
            string strNewState = Enum.GetName(typeof(DEF_STATE), mstate);
            ReaderLog.Info("Change status:{0} -> {1}", strOldState, strNewState);
            // state is a plain field written here and read by the event tasks. No lock is taken in
            // this method.
            state = mstate;
        }

        /// <summary>
        /// Polls for card ejection and always returns 0. Once bEjectDetectIC is set by an eject or
        /// an error, every later call returns before calling the library.
        /// </summary>
        internal int ICCardCheck()
        {
            try
            {
                // A running event task is only logged. The eject check goes ahead alongside it.
                if (mExecuteTask != null && mExecuteTask.IsCompleted == false)
                {
                    ReaderLog.Info("Event Task is still running.");
                }
                if ( bEjectDetectIC == true)
                {
                    return 0;
                }

                uint rc = 0;
                if (false == mOnshiAuthDebugMode)
                {
                    rc = OnshiAuthApi.CheckCardEject(mReaderName);
                }
                else
                {
                    rc = Configure.ONSHI_AUTH_DEBUG_CHECKCARDEJECT_RESULT;
                    if (rc == Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST)
                    {
                        rc = OnshiAuthApi.CheckCardEject(mReaderName);
                    }
                }

                string msgRet = string.Format("0x{0}", rc.ToString("x8"));

                ReaderLog.Info("CheckCardEject retCode = {0}", msgRet);

                //カード抜去検知メッセージ送信
                if ((uint)CommConst.DEF_CONNECTION_RESULT_CODE.CARD_EJECT == rc)
                {
                    CommMessage msg = new CommMessage();
                    msg.setMsgHead(CommMessage.DEF_MSGID_EJECT_REQ);
                    sendMsg4MainThread(msg);
                    bEjectDetectIC = true;

                    return 0;
                }
                // SUCCESS falls through, leaving the flag clear so polling continues. Any other
                // code is reported once and latched the same way as an eject.
                if (rc != (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS)
                {
                    //0:成功 
                    //0以外：handleに紐づく顔認証ライブラリから返却されたコード 
                    ReaderLog.Info("[OnshiAuth] CheckCardEject Not Success");

                    // The unsigned code is cast through int before becoming the enum, and the same
                    // converted value feeds the message code, the result code and the branch
                    // number.
                    sendErrorForMain(CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR, CommConst.getOnshiAuthNoPINResCode2MessageCode((CommConst.DEF_CONNECTION_RESULT_CODE)(int)rc), (CommConst.DEF_CONNECTION_RESULT_CODE)(int)rc, CommConst.getOnshiAuthResCode2BranchNo((CommConst.DEF_CONNECTION_RESULT_CODE)(int)rc));
                    bEjectDetectIC = true;
                    return 0;
                }
            }
            catch (Exception e)
            {
                ReaderLog.Error(string.Format("Error saving and writing IC card monitoring process. messeage = {0}", e));

                sendGeneralErrorForMain();  //JavaProcessに共通エラーを送信してException情報に関してエラー送信する
            }
            return 0;
        }

        /// <summary>
        /// Polls for smartphone ejection with the same latch pattern as ICCardCheck, using
        /// bEjectDetectSP. It always returns 0.
        /// </summary>
        internal int SmartPhoneExistsCheck()
        {
            try
            {
                if (mExecuteTask != null && mExecuteTask.IsCompleted == false)
                {
                    ReaderLog.Info("Event Task is still running.");
                }

                // F0218 clears this flag when its check returns SUCCESS. While it is set, each
                // poll here only logs and returns.
                if( bEjectDetectSP == true)
                {
                    ReaderLog.Info("SP Ejected.");
                    return 0;
                }
                uint rc = 0;
                if (false == mOnshiAuthDebugMode)
                {
                    rc = OnshiAuthApi.CheckSPEject(mReaderName, mPairReaderName);
                }
                else
                {
                    rc = Configure.ONSHI_AUTH_DEBUG_CHECKSPEJECT_RESULT;
                    if (rc == Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST)
                    {
                        ReaderLog.Debug("<!>Combined Test Mode. OnshiAuthApi.CheckSPEject() Call.");
                        rc = OnshiAuthApi.CheckSPEject(mReaderName, mPairReaderName);
                    }
                }

                string msgRet = string.Format("0x{0}", rc.ToString("x8"));

                ReaderLog.Info("CheckSPEject retCode = {0}", msgRet);

                //思考・判断情報読み取り機抜去検知メッセージ送信
                if ((uint)CommConst.DEF_CONNECTION_RESULT_CODE.SP_EJECT == rc)
                {
                    CommMessage msg = new CommMessage();
                    msg.setMsgHead(CommMessage.DEF_MSGID_SP_EJECT);
                    sendMsg4MainThread(msg);
                    bEjectDetectSP = true;
                    return 0;
                }
                // NOT_BEING_MONITORED is treated like SUCCESS: no error is sent and the flag stays
                // clear, so later polls call CheckSPEject again.
                if (rc != (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS && rc != (uint)CommConst.DEF_CONNECTION_RESULT_CODE.NOT_BEING_MONITORED)
                {
                    //0:成功
                    //0x01000004:カード未認証状態
                    //0以外：handleに紐づく顔認証ライブラリから返却されたコード 
                    ReaderLog.Info("[OnshiAuth] CheckSPEject Not Success");

                    sendErrorForMain(CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR, CommConst.getOnshiAuthNoPINResCode2MessageCode((CommConst.DEF_CONNECTION_RESULT_CODE)(int)rc), (CommConst.DEF_CONNECTION_RESULT_CODE)(int)rc, CommConst.getOnshiAuthResCode2BranchNo((CommConst.DEF_CONNECTION_RESULT_CODE)(int)rc));
                    bEjectDetectSP = true;
                    return 0;
                }
            }
            catch (Exception e)
            {
                ReaderLog.Error(string.Format("Error saving and writing IC card monitoring process. messeage = {0}", e));

                sendGeneralErrorForMain();  //JavaProcessに共通エラーを送信してException情報に関してエラー送信する
            }
            return 0;
        }

        /// <summary>
        /// 顔認証ライブラリで認証完了を実行
        /// </summary>
        private void RunOnshiEndCheck()
        {
            try
            {
                uint rc = 0;
                if (false == mOnshiAuthDebugMode)
                {
                    rc = OnshiAuthApi.EndCheck(mReaderName);
                }
                else
                {
                    rc = Configure.ONSHI_AUTH_DEBUG_ENDCHECK_RESULT;
                    if (rc == Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST)
                    {
                        ReaderLog.Debug("<!>Combined Test Mode. OnshiAuthApi.EndCheck() Call.");
                        rc = OnshiAuthApi.EndCheck(mReaderName);
                    }
                }

                ReaderLog.Info("[OnshiAuth] EndCheck retCode = {0}", string.Format("0x{0}", rc.ToString("x8")));
                // The same two codes as in F0017 count as acceptable. Any other code produces one
                // ONSHI_LIB_ERROR notice and nothing else.
                if (rc != (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS && rc != (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS_CARD_NOT_EJECT)
                {
                    //0:成功 
                    //3:メガネ装着検知失敗
                    //0以外：handleに紐づく顔認証ライブラリから返却されたコード 
                    ReaderLog.Info("[OnshiAuth] EndCheck Not Success");

                    sendErrorForMain(CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR, CommConst.getOnshiAuthNoPINResCode2MessageCode((CommConst.DEF_CONNECTION_RESULT_CODE)(int)rc), (CommConst.DEF_CONNECTION_RESULT_CODE)(int)rc, CommConst.getOnshiAuthResCode2BranchNo((CommConst.DEF_CONNECTION_RESULT_CODE)(int)rc));
                }
            }
            catch( Exception e2)
            {
                ReaderLog.Error(string.Format("Error saving and writing card monitoring stop. messeage = {0}", e2));

                sendGeneralErrorForMain();  //JavaProcessに共通エラーを送信してException情報に関してエラー送信する
            }
        }

        /// <summary>
        /// [OnshiAuth]RecordInsuranceをバックグラウンドで実行
        /// </summary>
        /// <param name="limitConsFlg">software認証関連情報.限度額情報の同意有無</param>
        /// <param name="diseasesConsFlg">software認証関連情報.傷病名情報の同意有無</param>
        /// <param name="healthConsFlg">software認証関連情報.健診情報の同意有無</param>
        /// <param name="pharmConsFlg">software認証関連情報.薬剤情報の同意有無</param>
        /// <param name="bioAuthResult">software認証関連情報.生体認証結果情報</param>
        /// <param name="diagnosisInfoConsFlg">ソフトウェア認証関連情報.診療情報の同意有無</param>
        /// <param name="operationInfoConsFlg">ソフトウェア認証関連情報.手術情報の同意有無</param>
        /// <param name="prescriptionIssuanceForm">ソフトウェア認証関連情報.処方箋発行形態</param>
        /// <param name="publicExpenseInfoConsFlg">ソフトウェア認証関連情報.公費情報の同意有無</param>
        /// <param name="verificationNumberB">software認証関連情報.疑似個人同一判定情報</param>
        /// <param name="inclusiveConsentFlg">ソフトウェア認証関連情報.包括同意フラグ</param>
        /// <param name="consentInheritanceFlg">ソフトウェア認証関連情報.同意踏襲フラグ</param>
        /// <param name="authType">認証種別</param>
        /// <returns>認証結果</returns>
        private async Task<OnshiAuthResult> CallRecordInsuranceAsync(
            bool limitConsFlg,
            bool diseasesConsFlg,
            bool healthConsFlg,
            bool pharmConsFlg,
            bool bioAuthResult,
            bool diagnosisInfoConsFlg,
            bool operationInfoConsFlg,
            string prescriptionIssuanceForm,
            bool publicExpenseInfoConsFlg,
            string verificationNumberB,
            bool inclusiveConsentFlg,
            bool consentInheritanceFlg,
            uint authType)
        {
            // retRecordInsCode receives the task's return value, but the method returns the whole
            // result object, whose RetCode holds the same value.
            var retRecordInsCode = (uint)CommConst.DEF_CONNECTION_RESULT_CODE.INTERNAL_ERROR;
            OnshiAuthResult recordInsResult = null;

            ReaderLog.Info("RecordInsuranceAsync Start.");

            // 認証終了 　（Onshi.NETのRecordInsuranceAsync()を呼び出し中は他のAPIをCallできないため）
            await CallOnshiAuthCloseAsync();

            // RecordInsurance
            retRecordInsCode = await Task.Run(() =>
            {
                // The library call is blocking, so it runs inside Task.Run. The awaiting caller is
                // resumed when it completes.
                if (false == mOnshiAuthDebugMode)
                {
                    // authType is passed by ref, but it is this method's own parameter captured by
                    // the lambda, so the caller's variable never sees the updated value.
                    recordInsResult = OnshiAuthApi.RecordInsurance(
                        limitConsFlg,
                        diseasesConsFlg,
                        healthConsFlg,
                        pharmConsFlg,
                        bioAuthResult,
                        diagnosisInfoConsFlg,
                        operationInfoConsFlg,
                        prescriptionIssuanceForm,
                        publicExpenseInfoConsFlg,
                        verificationNumberB,
                        inclusiveConsentFlg,
                        consentInheritanceFlg,
                        ref authType,
                        EvdeLio.Configure.ONSHI_AUTH_SERVICE_POST_TIMEOUT
                        );
                    return recordInsResult.RetCode;
                }
                else
                {
                    // In debug mode the result object has only RetCode set from Configure. Callers
                    // reading other members get their defaults.
                    recordInsResult = new OnshiAuthResult { RetCode = Configure.ONSHI_AUTH_DEBUG_RECORDINSURANCEASYNC_RESULT };
                    uint result = recordInsResult.RetCode;
                    // The same clamping applies as in the other debug delays: a value of 0 or less
                    // becomes a 1 ms sleep.
                    int responseDelayTime = Configure.ONSHI_AUTH_DEBUG_RECORDINSURANCEASYNC_DELAYTIME;
                    if (responseDelayTime <= 0)
                    {
                        responseDelayTime = 1;
                    }
                    ReaderLog.Info(string.Format("Wait Response of RecordInsurance... Delay Time: {0}", responseDelayTime));
                    Thread.Sleep(responseDelayTime);
                    return result;
                }
            });
            ReaderLog.Info("RecordInsuranceAsync End.");
            return recordInsResult;
        }

        /// <summary>
        /// [OnshiAuth]UpdateTermsをバックグラウンドで実行し、完了を待つ
        /// </summary>
        private void UpdateTerms()
        {
            // .Wait() blocks the calling thread until the whole terms update has finished. If the
            // work throws, the exception reaches the caller wrapped in an AggregateException.
            Task.Run(async () =>
            {
                ReaderLog.Info("UpdateTerms Start." +
                    "UpdateFrom:" + EvdeLio.Configure.ONSHI_AUTH_ACCEPT_UPDATEAFTER_CALCULATE_PERIOD_SUCCESS);

                var (retUpdateTermsCode, retUpdateTermsMessage) = await Task.Run(() =>
                {
                    // strTermsMessage starts as "" and is only replaced by the library's out
                    // value. In debug mode it stays empty, so no terms message is ever sent from
                    // that path.
                    string strTermsMessage = "";
                    uint retCode = 0;
                    if (false == mOnshiAuthDebugMode)
                    {
                        // The configured period is passed to UpdateTerms as a number. Any
                        // terms text comes back through strTermsMessage.
                        retCode = OnshiAuthApi.UpdateTerms(Convert.ToInt32(EvdeLio.Configure.ONSHI_AUTH_ACCEPT_UPDATEAFTER_CALCULATE_PERIOD_SUCCESS), out strTermsMessage);
                    }
                    else
                    {
                        // The debug result is an int from Configure, cast to uint. A negative
                        // configured value therefore becomes a large unsigned code rather than
                        // SUCCESS.
                        int result = Configure.ONSHI_AUTH_DEBUG_UPDATETERM_RESULT;
                        ReaderLog.Debug("Test Debug Mode. UpdateTerms Result:{0}", result);
                        retCode = (uint)result;

                    }
                    return (retCode, strTermsMessage);
                });
                ReaderLog.Info("[OnshiAuth] UpdateTerms retCode = " + retUpdateTermsCode + ", retUpdateTermsMessage = " + retUpdateTermsMessage);

                // CONNECT_ERROR is the only code that produces an error notice to the main thread.
                // Other failure codes are only logged by the check below.
                if (retUpdateTermsCode == (uint)CommConst.DEF_CONNECTION_RESULT_CODE.CONNECT_ERROR)
                {
                    ReaderLog.Info("[OnshiAuth] UpdateTerms Not Success.");
                    //分泌先はメインスレッド(エラー通知に結果コードを載せる)
                    CommConst.DEF_CONNECTION_RESULT_CODE rtnCode = (CommConst.DEF_CONNECTION_RESULT_CODE)retUpdateTermsCode;
                    sendErrorForMain(CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR, CommConst.getOnshiAuthNoPINResCode2MessageCode(rtnCode), rtnCode, CommConst.getOnshiAuthResCode2BranchNo(rtnCode));
                }

                // Any non-success code, including CONNECT_ERROR, skips sending terms. A success
                // with a null or empty message also sends nothing.
                if (retUpdateTermsCode != (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS)
                {
                    ReaderLog.Info("[OnshiAuth] only Send UpdateTerms Error to MainThread");
                }
                else if(!string.IsNullOrEmpty(retUpdateTermsMessage))
                {
                    ReaderLog.Info("[OnshiAuth] Update Terms and Conditions.");
                    //2-101 利用規約文書取得通知メッセージのオブジェクト(msgTerms)に
                    //戻り値を格納してメインスレッドに分泌する
                    msgTerms responseMsg = new msgTerms();
                    responseMsg.termsMessage = retUpdateTermsMessage;
                    CommMessage msg = new CommMessage();
                    msg.setMsgBody(responseMsg);
                    sendMsg4MainThread(msg);
                }
                ReaderLog.Info("UpdateTerms End.");

            }).Wait();
        }

        /// <summary>
        /// JavaProcessに共通エラーを送信
        /// </summary>
        private void sendGeneralErrorForMain()
        {
            // Sends a fixed error notice used for unexpected exceptions: GENERAL type,
            // ONSHI_LIB_ERROR, message CODE906, subtype AP and branch "008". No connection result
            // code is set.
            CommMessage msg = new CommMessage();
            msgErrorMsgReq responseMsg = new msgErrorMsgReq();
            //0:共通エラー 0以外:個別エラー  他の共通エラーは 1:システムエラー 2:DBエラー 3:パラメータエラー 4:その他 5:アプリケーション未初期化エラー 6:メッセージタイムアウトエラー 7:エラー通知エラー
            responseMsg.errorType = CommConst.DEF_ERROR_TYPE.GENERAL;
            responseMsg.errorCode = CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR;

            //認証関連エラーメッセージ設定	処理失敗しました。アプリケーション開始に失敗しました。管理者にお問い合わせください。(200)
            //2023.09.20 顔認証ライブラリから返却されたエラーではない場合のエラーメッセージを優先
            //システムエラーの場合は管理者に問い合わせメッセージを表示する
            responseMsg.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODE906;

            responseMsg.threadID = CommConst.ThreadID.CONNECTION_THREAD;
            responseMsg.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.AP;  //エラー通知種別  0:致命的なエラー（以降の処理を実行できない）  0以外:それ以外

            //xxxが表示されることを踏まえてxxxに入る値コードを設定する（共通）
            //「初期化に失敗しました。(008)」等
            responseMsg.errorBranchNo = "008";

            msg.setMsgBody(responseMsg);

            sendMsg4MainThread(msg);
        }

        /// <summary>
        /// JavaProcessにエラーを送信
        /// </summary>
        private void sendErrorForMain(CommConst.DEF_ERROR_CODE errorCode, CommConst.DEF_ERROR_MESSAGE_CODE errorMessageCode, CommConst.DEF_CONNECTION_RESULT_CODE resultCode, string branchNo)
        {
            CommMessage msg = new CommMessage();
            msgErrorMsgReq responseMsg = new msgErrorMsgReq();
            //0:共通エラー 0以外:個別エラー  他の共通エラーは 1:システムエラー 2:DBエラー 3:パラメータエラー 4:その他 5:アプリケーション未初期化エラー 6:メッセージタイムアウトエラー 7:エラー通知エラー
            responseMsg.errorType = CommConst.DEF_ERROR_TYPE.GENERAL;
            responseMsg.errorCode = errorCode;

            //認証関連エラーメッセージ設定	処理失敗しました。アプリケーション開始に失敗しました。管理者にお問い合わせください。(200)
            //2023.09.20 顔認証ライブラリから返却されたエラーではない場合のエラーメッセージを優先
            //システムエラーの場合は管理者に問い合わせメッセージを表示する
            responseMsg.errorMessageCode = errorMessageCode;    

            responseMsg.threadID = CommConst.ThreadID.CONNECTION_THREAD;

            // The raw library result is carried along so that the receiver can see which code
            // caused the error, besides the mapped message code.
            responseMsg.connectionResultCode = resultCode;

            responseMsg.errorBranchNo = branchNo;
            msg.setMsgBody(responseMsg);

            sendMsg4MainThread(msg);
        }

        /// <summary>
        /// Checks whether name survives a round trip through the named encoding. For example, with
        /// a code page that lacks some character in name, that character decodes as a replacement,
        /// the strings differ, and the result is false.
        /// </summary>
        private bool checkCharCode(string name, string charCode)
        {
            // Encoding.GetEncoding is called twice with the same name, once for encoding and once
            // for decoding. An unknown encoding name throws, and this method does not catch it.
            string encodName = Encoding.GetEncoding(charCode).GetString(Encoding.GetEncoding(charCode).GetBytes(name));
            if (name == encodName)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Returns name with leading and trailing whitespace removed, so " ABC " becomes "ABC". If
        /// Trim throws, for example on a null name, the error is logged and the input is returned
        /// unchanged.
        /// </summary>
        private string trimingName(in string name)
        {
            try
            {
                string retVal = name.Trim();
                ReaderLog.Debug("Trim Whitespace. \"{0}\" => \"{1}\" ", name, retVal);
                return retVal;
            }
            catch (Exception e)
            {
                ReaderLog.Error("mThisThread error. msg = {0}", e.Message);
                return name;
            }
        }
        /// <summary>
        /// Blocks the caller until the current event task ends. A faulted or cancelled task shows
        /// up as an AggregateException, whose inner exceptions are logged one by one and then
        /// swallowed.
        /// </summary>
        private void WaitRunningTask()
        {
            // ReSharper disable once MergeSequentialChecks
            if (mExecuteTask != null && !mExecuteTask.IsCompleted)
            {
                ReaderLog.Debug("Wait Running Task...");
                try
                {
                    // Wait is synchronous. If it is called from the task itself or from a thread
                    // the task depends on, the caller would not return.
                    mExecuteTask.Wait();
                }
                catch (AggregateException ex)
                {
                    foreach (var item in ex.InnerExceptions)
                    {
                        ReaderLog.Error(string.Format("Error waiting for ConnectionProcess Task to complete. messeage = {0}", item));
                    }
                }
                ReaderLog.Info("Running Task Completed.");
            }
            else
            {
                ReaderLog.Info("Execute Task is null or already completed.");
            }
        }

        /// <summary>
        /// Requests cancellation and then waits for the task. Cancelling only stops code that
        /// checks mCancelToken, so the wait may still last until the library call in progress
        /// returns.
        /// </summary>
        private void CancelRunningTask()
        {
            if (mCancelToken != null)
            {
                ReaderLog.Info("Cancel Running Task...");
                mCancelToken.Cancel();
            }
            WaitRunningTask();
        }

        #endregion

        #region Formに関する処理
        /// <summary>
        /// Does nothing when no form is attached. Otherwise it asks the form to close itself.
        /// </summary>
        private void closeForm()
        {
            if (m_form == null)
            {
                return;
            }
            m_form.closeForm();
        }
        #endregion
    }

}
