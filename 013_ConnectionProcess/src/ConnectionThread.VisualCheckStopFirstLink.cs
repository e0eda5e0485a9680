/*
 * Handles three requests on the connection thread. F0105 waits for the no-PIN delegated check,
 * then runs a chain of OnshiAuthApi lookups (name, specific-disease certificate, refill and
 * prescriptions, public expense, referrals, consent) and builds one msgVisuallyCheckMsgRes. F0106
 * records the insurance check with the request's selections, ends the check and picks which code
 * to report. F0107 only starts ExecuteFirstIssuanceAsync. Each handler puts its work in
 * mExecuteTask and returns at once, and replies go to the main thread through sendMsg4MainThread
 * or sendGeneralErrorForMain. Under mOnshiAuthDebugMode, Configure values or test files stand in
 * for each API result.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Linq;
using System.IO;
using System.Text;

using OnshiAuth;

using ConnectionProcess.DataModel;

using EvdeLio;
using static EvdeLio.CommConst;
using OpenCvSharp.Extensions;

using OpenCvSharp;

namespace ConnectionProcess
{
    /// <summary>
    /// ConnectionServer通信スレッドに関する処理
    /// </summary>
    partial class ConnectionThread : IDisposable
    {
        // ******************************
        // * メンバ関数
        // ******************************
        /// <summary>
        /// (1060)目視確認要求
        /// </summary>
        /// <param name="evt">イベント</param>
        /// <param name="msg">電文</param>
        internal int F0105(in DEF_MEVT evt, in CommMessage msg)
        {
            // F0105 checks the in-progress flag, waits on the running task, reads the request body
            // on the calling thread and only then starts the lookup chain in mExecuteTask. It
            // returns before any OnshiAuth call completes, so the reply to the request arrives
            // later from inside the task or from its faulted continuation.
            ReaderLog.Info("execute.");
            try
            {
                // (9-1) IC監視中のときはキューに登録
                if (icCardCheckFlg)
                {
                    ReaderLog.Info("Event Wait. icCardCheckFlg = {0}", icCardCheckFlg);
                    // -1 is the only non-zero result. Started work and a caught setup exception
                    // both return 0 at the end of the method.
                    return -1;
                }

                // (9-2) 実行中タスクを待機
                WaitRunningTask();

                // 電文振分け
                msgVisuallyCheckMsgReq reqBody = new msgVisuallyCheckMsgReq();
                // The body is read before the task starts, and the lambda captures reqBody. Its
                // prescriptionExecutionFlg and cisUsageFlg later decide whether the refill,
                // prescription-list and referral lookups run at all.
                msg.getMsgBody(ref reqBody);

                // Each step inside follows one pattern. It calls an OnshiAuthApi method, or in
                // debug mode takes the result from Configure. It logs the code in hex, and on
                // failure it sends a reply and returns the NoPinDelegateAsync result as the task's
                // value, so no later step runs.
                mExecuteTask = Task.Run(async () =>
                {
                    // The token passed to NoPinDelegateAsync comes from the source renewed here,
                    // so each visual confirmation request gets its own blocking cancellation
                    // source.
                    mCancelToken.RenewBlockingCancellationTokenSource();

                    // icCardCheckFlg is set only around the NoPinDelegateAsync wait. While it is
                    // true, F0105 and F0107 return -1 instead of starting work. It is cleared
                    // right after the wait, and by the faulted continuation if the task throws.
                    icCardCheckFlg = true;
                    OnshiAuthResult noPinDelegateAsyncResult;
                    {
                        // mOnshiAuthDebugMode is tested again before every step, so each call in
                        // the chain switches between the real API and Configure values in the same
                        // way.
                        if (!mOnshiAuthDebugMode)
                        {
                            // オンライン資格確認等システムAPI 連携
                            Task<OnshiAuthResult> noPinDelegateTask = OnshiAuthApi.NoPinDelegateAsync(mCancelToken.Token);
                            // The awaited value is what RegisterTask gives back for the registered
                            // API task; noPinDelegateTask is not awaited directly.
                            noPinDelegateAsyncResult = await mCancelToken.RegisterTask(ref noPinDelegateTask);
                        }
                        else
                        {
                            // In debug mode the result is built from Configure values, so every
                            // branch below can be driven without the real API, including the
                            // cancel, error and null-identifier paths.
                            noPinDelegateAsyncResult = new OnshiAuthResult();
                            noPinDelegateAsyncResult.RetCode =
                                Configure.ONSHI_AUTH_DEBUG_NOPINDELEGATEASYNC_RESULT;
                            noPinDelegateAsyncResult.InsuranceId =
                                Configure.ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_INSURANCEID;

                            // ID == "" の処理テスト
                            if (Configure.ONSHI_AUTH_DEBUG_AUTHASYNC_NULL_FLG != 0)
                            {
                                // A nonzero test flag forces InsuranceId to null, which sends the
                                // run into the null-identifier check further down, and that check
                                // replies with a general error.
                                noPinDelegateAsyncResult.InsuranceId = null;
                            }

                            int tmpDelayTime = Configure.ONSHI_AUTH_DEBUG_NOPINDELEGATEASYNC_DELAYTIME;
                            if (tmpDelayTime <= 0)
                            {
                                // Delays at or below zero are raised to one, so a configured 0 or
                                // -5 still sleeps for 1 ms. Thread.Sleep takes milliseconds and
                                // blocks the task's worker thread rather than yielding. The later
                                // debug delays follow the same rule.
                                tmpDelayTime = 1;
                            }
                            ReaderLog.Info("Wait Response of NoPinDelegateAsync... DelayTime:{0}", tmpDelayTime);
                            Thread.Sleep(tmpDelayTime);
                        }
                    }
                    icCardCheckFlg = false;

                    // The x8 format pads to eight hex digits, so code 5 logs as 0x00000005 and
                    // 0x81000008 logs as 0x81000008.
                    string retCode = ($"0x{noPinDelegateAsyncResult.RetCode:x8}");
                    ReaderLog.Info($"[OnshiAuth] NoPinDelegateAsync retCode = {retCode}");
                    // On this code the reply is a fresh message holding only retCode and no
                    // patient data, and none of the later lookups run.
                    if (0x81000008u == noPinDelegateAsyncResult.RetCode)
                    {
                        // キャンセル
                        ReaderLog.Info("[OnshiAuth] NoPinDelegateAsync cancel");
                        msgVisuallyCheckMsgRes sendMsgVisuallyCheckMsgRes = new msgVisuallyCheckMsgRes();
                        // The uint code is cast straight into DEF_CONNECTION_RESULT_CODE, so the
                        // API's code reaches the main thread unchanged. Every coded failure reply
                        // in this file does the same.
                        sendMsgVisuallyCheckMsgRes.retCode = (DEF_CONNECTION_RESULT_CODE)(noPinDelegateAsyncResult.RetCode);
                        CommMessage sendMsg = new CommMessage();
                        sendMsg.setMsgBody(sendMsgVisuallyCheckMsgRes);

                        // メインスレッドに送信
                        sendMsg4MainThread(sendMsg);

                        // 返却
                        return noPinDelegateAsyncResult;
                    }

                    // 規約未同意
                    if (0x81000007u == noPinDelegateAsyncResult.RetCode)
                    {
                        // UpdateTerms runs, but 0x81000007 is not among the continuable codes
                        // tested next, so the request still ends with an error reply carrying
                        // 0x81000007.
                        UpdateTerms();
                    }

                    // 継続可能なコード以外はエラー
                    if (OnshiAuthApi.RET_CODE_SUCCCESS != noPinDelegateAsyncResult.RetCode
                        && 1u != noPinDelegateAsyncResult.RetCode
                        && 5u != noPinDelegateAsyncResult.RetCode
                        && 0x8100000Cu != noPinDelegateAsyncResult.RetCode)
                    {
                        // Reached for any code other than RET_CODE_SUCCCESS, 1, 5 and 0x8100000C.
                        // For example, 5 passes the test and is later copied into the final
                        // reply's retCode, while 0x81000002 ends the run here.
                        ReaderLog.Error("[OnshiAuth] NoPinDelegateAsync Not Success");
                        msgVisuallyCheckMsgRes sendMsgVisuallyCheckMsgRes = new msgVisuallyCheckMsgRes();
                        sendMsgVisuallyCheckMsgRes.retCode = (DEF_CONNECTION_RESULT_CODE)(noPinDelegateAsyncResult.RetCode);
                        CommMessage sendMsg = new CommMessage();
                        sendMsg.setMsgBody(sendMsgVisuallyCheckMsgRes);

                        // メインスレッドに送信
                        sendMsg4MainThread(sendMsg);

                        return noPinDelegateAsyncResult;
                    }
                    // 照会番号が未取得の場合
                    if (noPinDelegateAsyncResult.InsuranceId == null)
                    {
                        // InsuranceId is passed to every later lookup, so without it the run stops
                        // with a general error rather than a reply carrying an API code.
                        ReaderLog.Error("[OnshiAuth] NoPinDelegateAsync InsuranceId is null");
                        sendGeneralErrorForMain();
                        return noPinDelegateAsyncResult;
                    }
                    // body collects the results of every later step. Failure replies from here on
                    // send this same body, so a reply with a failing code may already hold the
                    // identifier, the name and earlier flags.
                    msgVisuallyCheckMsgRes body = new msgVisuallyCheckMsgRes();
                    body.identifier = noPinDelegateAsyncResult.InsuranceId;
                    // mIdentifier keeps the identifier beyond this task. The refill,
                    // public-expense and consent failure paths reset it to empty, while the other
                    // failure paths below leave it set. F0106 clears it after RecordInsurance.
                    mIdentifier = noPinDelegateAsyncResult.InsuranceId;
                    ReaderLog.Info($"[OnshiAuth] execute GetInsuredPersonName InsuranceId = {noPinDelegateAsyncResult.InsuranceId}");

                    // 被保険者氏名情報取得
                    string name = null;
                    uint getInsuredPersonNameRetCode ;
                    if(!mOnshiAuthDebugMode){
                    // Unlike NoPinDelegateAsync, this lookup and the ones after it are synchronous
                    // calls made on the task's thread with the reader name and the identifier.
                    getInsuredPersonNameRetCode = OnshiAuthApi.GetInsuredPersonName(mReaderName, noPinDelegateAsyncResult.InsuranceId, out name);
                    } 
                    else
                    {
                        getInsuredPersonNameRetCode =
                            Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_RESULT;
                        name = Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NAME;

                        // Name == "" の処理テスト
                        if (Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NULL != 0)
                        {
                            name = null;
                        }
                    }
                    string retCode2 = $"0x{getInsuredPersonNameRetCode:x8}";
                    ReaderLog.Info("[OnshiAuth] GetInsuredPersonName retCode = {0}", retCode2);
                    // The name is checked before its return code. A null name (a card whose
                    // kanji-name field is blank) is made empty, and the name is trimmed and sent
                    // in the reply, with a failing code too.
                    if (name == null)
                    {
                        name = string.Empty;
                    }
                    if (name != null)
                    {
                        // trimingName shapes the name before it goes into body.name, and the empty
                        // string made from a null name passes through it the same way.
                        string nameString = trimingName(name);
                        body.name = nameString;
                    }
                    else
                    {
                        ReaderLog.Error("[OnshiAuth] GetInsuredPersonName name is null");
                        sendGeneralErrorForMain();
                        return noPinDelegateAsyncResult;
                    }

                    if (getInsuredPersonNameRetCode != OnshiAuthApi.RET_CODE_SUCCCESS)
                    {
                        ReaderLog.Error("[OnshiAuth] GetInsuredPersonName Not Success");
                        body.retCode = (DEF_CONNECTION_RESULT_CODE)(getInsuredPersonNameRetCode);
                        CommMessage sendMsg = new CommMessage();
                        sendMsg.setMsgBody(body);

                        // メインスレッドに送信
                        sendMsg4MainThread(sendMsg);
                        return noPinDelegateAsyncResult;
                    }

                    // 特定疾病療養証等情報存在取得
                    bool specificDiseasesCertificateInfoFlg = false;
                    // The existence of a specific-disease certificate is reported as
                    // specialInfoFlag, 1 for true and 0 for false. A failing code ends the run
                    // before the flag is set.
                    ReaderLog.Info("[OnshiAuth] execute GetSpecificDiseasesCertificateInfoExists InsuranceId = {0}", noPinDelegateAsyncResult.InsuranceId);
                    uint specificDiseasesCertificateInfocode;
                    if (!mOnshiAuthDebugMode)
                    {
                        specificDiseasesCertificateInfocode = 
                            OnshiAuthApi.GetSpecificDiseasesCertificateInfoExists(mReaderName, noPinDelegateAsyncResult.InsuranceId, out specificDiseasesCertificateInfoFlg);
                    }
                    else
                    {
                        specificDiseasesCertificateInfocode =
                            Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_RESULT;
                        specificDiseasesCertificateInfoFlg =
                            Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_SPECIFICDISEASESCERTIFICATEINFO);
                    }
                    ReaderLog.Info("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists retCode = {0}", $"0x{specificDiseasesCertificateInfocode:x8}");
                    ReaderLog.Debug("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists specificDiseasesCertificateInfo = {0}", specificDiseasesCertificateInfoFlg);
                    if (specificDiseasesCertificateInfocode != OnshiAuthApi.RET_CODE_SUCCCESS)
                    {
                        ReaderLog.Info("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists Not Success");
                        body.retCode = (DEF_CONNECTION_RESULT_CODE)(specificDiseasesCertificateInfocode);
                        CommMessage sendMsg = new CommMessage();
                        sendMsg.setMsgBody(body);

                        // メインスレッドに送信
                        sendMsg4MainThread(sendMsg);
                        return noPinDelegateAsyncResult;
                    }
                    body.specialInfoFlag = (specificDiseasesCertificateInfoFlg == true) ? 1 : 0;

                    // 処方箋の確認がONの場合
                    if (reqBody.prescriptionExecutionFlg)
                    {
                        // リフィル処方箋確認存在取得
                        bool isRefillPrescriptionInfo = false;
                        // The refill and prescription lookups run only when
                        // prescriptionExecutionFlg is set. Otherwise body.prescriptions and
                        // refillNoSupportedDispFlg are not assigned in this method.
                        uint refillInfocode;
                        if (!mOnshiAuthDebugMode)
                        {
                            refillInfocode = OnshiAuthApi.GetRefillPrescriptionInfo(mReaderName, noPinDelegateAsyncResult.InsuranceId, out isRefillPrescriptionInfo);
                        }
                        else
                        {
                            refillInfocode = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_RESULT;
                            isRefillPrescriptionInfo =
                                Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO);
                            int tmpDelayTime = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_DELAYTIME;
                            if (tmpDelayTime <= 0)
                            {
                                tmpDelayTime = 1;
                            }
                            ReaderLog.Info($"Wait Response of Get Refill Prescription.. Delay Time:{tmpDelayTime}");
                            Thread.Sleep(tmpDelayTime);
                        }
                        ReaderLog.Info("[OnshiAuth] GetRefillPrescriptionInfo retCode = " + ($"0x{refillInfocode:x8}"));
                        ReaderLog.Debug($"[OnshiAuth] GetRefillPrescriptionInfo specificDiseasesCertificateInfo = {isRefillPrescriptionInfo}");

                        if (refillInfocode != OnshiAuthApi.RET_CODE_SUCCCESS)
                        {
                            ReaderLog.Error("[OnshiAuth] GetRefillPrescriptionInfo Not Success");
                            mIdentifier = "";
                            body.retCode = (DEF_CONNECTION_RESULT_CODE)(refillInfocode);
                            CommMessage sendMsg = new CommMessage();
                            sendMsg.setMsgBody(body);

                            // メインスレッドに送信
                            sendMsg4MainThread(sendMsg);
                            return noPinDelegateAsyncResult;
                        }
                        // The refill lookup's out flag becomes refillNoSupportedDispFlg only after
                        // its return code has passed.
                        body.refillNoSupportedDispFlg = isRefillPrescriptionInfo;

                        OnshiAuthPrescriptionList prescriptionListResult = new OnshiAuthPrescriptionList();

                        msgGetPrescriptionMsgRes sendMsgGetPrescriptionMsgRes = new msgGetPrescriptionMsgRes();

                        // Only the real call's RetCode is tested. In debug mode the list comes
                        // from a file, and no return code is checked before parsing.
                        if (!mOnshiAuthDebugMode)
                        {
                            prescriptionListResult =
                                OnshiAuthApi.GetPrescriptionList(mReaderName, noPinDelegateAsyncResult.InsuranceId);
                            if (prescriptionListResult.RetCode != OnshiAuthApi.RET_CODE_SUCCCESS)
                            {
                                ReaderLog.Info("[OnshiAuth] GetPrescriptionList Not Success");
                                body.retCode = (DEF_CONNECTION_RESULT_CODE)(prescriptionListResult.RetCode);
                                CommMessage sendMsg = new CommMessage();
                                sendMsg.setMsgBody(body);

                                // メインスレッドに送信
                                sendMsg4MainThread(sendMsg);
                                return noPinDelegateAsyncResult;
                            }
                        }
                        else
                        {
                            string infoTestFile = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_INFO_PATH;
                            // When the debug file is missing, Info keeps the value the new
                            // OnshiAuthPrescriptionList was created with and no delay is applied.
                            // The parse below then decides the outcome.
                            if (File.Exists(infoTestFile))
                            {
                                ReaderLog.Debug($"[debug] Json変換します");
                                StreamReader strmReader =
                                    new StreamReader(infoTestFile, Encoding.GetEncoding("utf-8"));
                                // The whole file is read as UTF-8 text into Info, the same field
                                // the real call fills with JSON.
                                prescriptionListResult.Info = strmReader.ReadToEnd();
                                strmReader.Close();

                                int tmpDelayTime = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
                                if (tmpDelayTime <= 0)
                                {
                                    tmpDelayTime = 1;
                                }
                                ReaderLog.Debug($"Wait Response of RecordInsuranceAsync... DelayTime:{tmpDelayTime}");
                                Thread.Sleep(tmpDelayTime);
                            }
                        }
                        // A null parse result is treated as illegal data and answered with a
                        // general error, not with a coded reply.
                        OnshiAuthPrescriptionResponse parsedPrescriptionList =
                            (OnshiAuthPrescriptionResponse)CommConvert.GetObjectFromJson(
                                prescriptionListResult.Info, typeof(OnshiAuthPrescriptionResponse));
                        if (parsedPrescriptionList == null)
                        {
                            sendGeneralErrorForMain();
                            ReaderLog.Error($"[OnshiAuth] GetPrescriptionList is Illegal data. retCode={body.retCode}");
                            return noPinDelegateAsyncResult;
                        }
                        // Each entry is copied field by field into a Prescription with selected
                        // set to false, so every listed prescription reaches the main thread
                        // unselected.
                        foreach (OnshiAuthPrescriptionData prescriptionData in parsedPrescriptionList.prescriptionList)
                        {
                            Prescription tmpPrescription = new Prescription();
                            tmpPrescription.id = prescriptionData.id;
                            tmpPrescription.date = prescriptionData.date;
                            tmpPrescription.medicalInstitutionName = prescriptionData.medicalInstitutionName;
                            tmpPrescription.subject = prescriptionData.subject;
                            tmpPrescription.expireKbn = prescriptionData.expireKbn;
                            tmpPrescription.selected = false;
                            sendMsgGetPrescriptionMsgRes.prescriptions.Add(tmpPrescription);
                            ReaderLog.Info("getPresccriptionList: id=" + tmpPrescription.id + ", date=" + tmpPrescription.date + ", medicalInstitutionName=" + tmpPrescription.medicalInstitutionName + ", subject=" + tmpPrescription.subject + ", " +
                                $"expireKbn={tmpPrescription.expireKbn}, selected={tmpPrescription.selected}");
                        }
                        // The list built inside the local msgGetPrescriptionMsgRes is moved into
                        // body, and that local message itself is not sent.
                        body.prescriptions = sendMsgGetPrescriptionMsgRes.prescriptions;
                    }

                    // 公費負担医療助成取得
                    bool publicExpenseInfoFlg = false;
                    // This lookup runs whatever the request flags say. It returns both a display
                    // flag and a JSON string of subsidies, and the string is parsed only on
                    // success.
                    string publicExpenseInfo2 = "";
                    ReaderLog.Info("[OnshiAuth] execute GetPublicExpenseInfoExists InsuranceId = " + noPinDelegateAsyncResult.InsuranceId);
                    uint medicalExpenseSubsidyRetCode;
                    if (!mOnshiAuthDebugMode)
                    {
                        medicalExpenseSubsidyRetCode =
                            OnshiAuthApi.GetPublicExpenseInfoExists(mReaderName, noPinDelegateAsyncResult.InsuranceId, out publicExpenseInfoFlg, out publicExpenseInfo2);
                    }
                    else
                    {
                        medicalExpenseSubsidyRetCode =
                            Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_RESULT;
                        publicExpenseInfoFlg =Convert.ToBoolean(
                            Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO);
                        // In debug mode the JSON comes from a file. Without the file,
                        // publicExpenseInfo2 stays the empty string and only a debug line is
                        // logged.
                        string infoTestFile = Configure.DEF_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO2_PATH;
                        if (File.Exists(infoTestFile))
                        {
                            ReaderLog.Debug($"[debug] Json変換します");
                            StreamReader strmReader =
                                new StreamReader(infoTestFile, Encoding.GetEncoding("utf-8"));
                            publicExpenseInfo2 = strmReader.ReadToEnd();
                            strmReader.Close();


                            int tmpDelayTime = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
                            if (tmpDelayTime <= 0)
                            {
                                tmpDelayTime = 1;
                            }
                            ReaderLog.Debug($"Wait Response of RecordInsuranceAsync... DelayTime:{tmpDelayTime}");
                            Thread.Sleep(tmpDelayTime);
                        }
                        else
                        {
                            ReaderLog.Debug($"[debug] テストデータがありません。 : {infoTestFile}");
                        }
                    }
                    ReaderLog.Info($"[OnshiAuth] GetPublicExpenseInfoExists retCode = {$"0x{medicalExpenseSubsidyRetCode:x8}"}, publicExpenseInfo = {publicExpenseInfoFlg}");
                    // Here success is tested first, the reverse order of the other steps. A
                    // failing code takes the else branch at the end and sends body with that code.
                    if (medicalExpenseSubsidyRetCode == OnshiAuthApi.RET_CODE_SUCCCESS)
                    {
                        body.publicExpenseInfoDispFlg = publicExpenseInfoFlg;
                        OnshiAuthSubsidyResponse medicalExpenseSubsidyInfo = (OnshiAuthSubsidyResponse)CommConvert.GetObjectFromJson(
                                publicExpenseInfo2, typeof(OnshiAuthSubsidyResponse));
                        // A null parse result gives a general error, even though the lookup's code
                        // was success.
                        if (medicalExpenseSubsidyInfo == null)
                        {
                            sendGeneralErrorForMain();
                            ReaderLog.Error($"[OnshiAuth] GetPublicExpenseInfoExists is Illegal data. retCode={body.retCode}");
                            return noPinDelegateAsyncResult;
                        }
                        // The subsidy list is replaced with a new list on every run, then filled
                        // with the id, name and shortened name of each parsed entry.
                        body.medicalExpenseSubsidyList = new List<MedicalExpenseSubsidy>();
                        foreach (OnshiAuthSubsidyData medicalExpenseSubsidyData in medicalExpenseSubsidyInfo.medicalExpenseSubsidyList)
                        {
                            MedicalExpenseSubsidy tmpMedicalExpenseSubsidy = new MedicalExpenseSubsidy();
                            tmpMedicalExpenseSubsidy.subsidyID = medicalExpenseSubsidyData.id;
                            tmpMedicalExpenseSubsidy.medicalExpenseSubsidyName = medicalExpenseSubsidyData.name;
                            tmpMedicalExpenseSubsidy.abbreviation = medicalExpenseSubsidyData.shortenedName;
                            body.medicalExpenseSubsidyList.Add(tmpMedicalExpenseSubsidy);
                            ReaderLog.Info("getPublicExpenseInfoList: id=" + tmpMedicalExpenseSubsidy.subsidyID + ", name=" + tmpMedicalExpenseSubsidy.medicalExpenseSubsidyName + ", abbreviation=" + tmpMedicalExpenseSubsidy.abbreviation);
                        }
                    }
                    else
                    {
                        ReaderLog.Error("[OnshiAuth] GetPublicExpenseInfoExists Not Success");
                        mIdentifier = "";
                        body.retCode = (DEF_CONNECTION_RESULT_CODE)(medicalExpenseSubsidyRetCode);
                        CommMessage sendMsg = new CommMessage();
                        sendMsg.setMsgBody(body);

                        // メインスレッドに送信
                        sendMsg4MainThread(sendMsg);
                        return noPinDelegateAsyncResult;
                    }

                    // Both objects are created even when cisUsageFlg is false. body.referrals is
                    // then still assigned below from sendMsgGetReferralMsgRes.referrals, which has
                    // no entries added.
                    OnshiAuthReferralList referralInfoResult = new OnshiAuthReferralList();
                    msgGetReferralMsgRes sendMsgGetReferralMsgRes = new msgGetReferralMsgRes();
                    if (reqBody.cisUsageFlg)
                    {

                        // 紹介状番号リスト取得
                        if (!mOnshiAuthDebugMode)
                        {
                            referralInfoResult =
                                OnshiAuthApi.GetReferralList(mReaderName, noPinDelegateAsyncResult.InsuranceId);
                        }
                        else
                        {
                            // In debug mode RetCode is set from Configure before the file check. A
                            // missing file therefore still leaves a code to test, while Info is
                            // set only when the file exists.
                            string infoTestFile = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_INFO;
                            referralInfoResult.RetCode =
                                Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_RESULT;
                            if (File.Exists(infoTestFile))
                            {
                                ReaderLog.Debug($"[debug] Json変換します");
                                StreamReader strmReader =
                                    new StreamReader(infoTestFile, Encoding.GetEncoding("utf-8"));
                                string info = strmReader.ReadToEnd();
                                referralInfoResult.Info = info;
                                strmReader.Close();
                                int tmpDelayTime = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_DELAYTIME;
                                if (tmpDelayTime <= 0)
                                {
                                    tmpDelayTime = 1;
                                }
                                ReaderLog.Debug($"Wait Response of RecordInsuranceAsync... DelayTime:{tmpDelayTime}");
                                Thread.Sleep(tmpDelayTime);
                            }
                        }

                        string retCode3 = $"0x{referralInfoResult.RetCode:x8}";
                        ReaderLog.Info("[OnshiAuth] GetReferralList retCode = {0}", retCode3);

                        // On failure the reply is sent before the error is logged, and mIdentifier
                        // is left as it is.
                        if (referralInfoResult.RetCode != OnshiAuthApi.RET_CODE_SUCCCESS)
                        {
                            body.retCode = (DEF_CONNECTION_RESULT_CODE)(referralInfoResult.RetCode);
                            CommMessage sendMsg = new CommMessage();
                            sendMsg.setMsgBody(body);

                            // メインスレッドに送信
                            sendMsg4MainThread(sendMsg);
                            ReaderLog.Error($"[OnshiAuth] GetReferralList Not Success retCode={body.retCode}");
                            return noPinDelegateAsyncResult;
                        }

                        OnshiAuthReferralResponse parsedReferralList = (OnshiAuthReferralResponse)CommConvert.GetObjectFromJson(
                                referralInfoResult.Info, typeof(OnshiAuthReferralResponse));
                        // A null parse result ends the run with a general error, like the
                        // prescription and subsidy parses.
                        if (parsedReferralList == null)
                        {
                            sendGeneralErrorForMain();
                            ReaderLog.Error($"[OnshiAuth] GetReferralList is Illegal data. retCode={body.retCode}");
                            return noPinDelegateAsyncResult;
                        }
                        // Each referral is copied with its id, date, institution name and subject.
                        // Nothing marks it as selected.
                        foreach (OnshiAuthReferralData referralData in parsedReferralList.referralList)
                        {
                            Referral tmpReferral = new Referral();
                            tmpReferral.id = referralData.id;
                            tmpReferral.date = referralData.date;
                            tmpReferral.medicalInstitutionName = referralData.medicalInstitutionName;
                            tmpReferral.subject = referralData.subject;
                            sendMsgGetReferralMsgRes.referrals.Add(tmpReferral);
                            ReaderLog.Info("getReferralList: id=" + tmpReferral.id + ", date=" + tmpReferral.date + ", medicalInstitutionName=" + tmpReferral.medicalInstitutionName + ", subject=" + tmpReferral.subject);
                        }
                    }
                    else
                    {
                        ReaderLog.Info("CISUsageFlg is false, GetReferralList is not executed.");
                    }
                    body.referrals = sendMsgGetReferralMsgRes.referrals;

                    // 同意情報取得
                    OnshiAuthConsentRecordInfo getConsentRecordResult = new OnshiAuthConsentRecordInfo();
                    // Every run that gets this far reaches the consent lookup, and its JSON
                    // supplies the five consent flags copied into body.
                    ReaderLog.Info("[OnshiAuth] execute GetConsentRecord InsuranceId = " + noPinDelegateAsyncResult.InsuranceId);
                    if (!mOnshiAuthDebugMode)
                    {
                        getConsentRecordResult = OnshiAuthApi.GetConsentRecord(mReaderName, noPinDelegateAsyncResult.InsuranceId);
                    }
                    else
                    {
                        getConsentRecordResult.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_RESULT;
                        // In debug mode the consent JSON text itself comes from a Configure value
                        // rather than from a file.
                        getConsentRecordResult.Info = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_INFO;
                        int tmpDelayTime = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_DELAYTIME;
                        if (tmpDelayTime <= 0)
                        {
                            tmpDelayTime = 1;
                        }
                        ReaderLog.Info("Wait Response of GetConsentRecord... DelayTime:{0}", tmpDelayTime);
                        Thread.Sleep(tmpDelayTime);
                    }
                    ReaderLog.Info("[OnshiAuth] GetConsentRecord retCode = " + ($"0x{getConsentRecordResult.RetCode:x8}"));
                    if (getConsentRecordResult.RetCode != OnshiAuthApi.RET_CODE_SUCCCESS)
                    {
                        mIdentifier = "";
                        body.retCode = (DEF_CONNECTION_RESULT_CODE)(getConsentRecordResult.RetCode);
                        CommMessage sendMsg = new CommMessage();
                        sendMsg.setMsgBody(body);

                        // メインスレッドに送信
                        sendMsg4MainThread(sendMsg);
                        ReaderLog.Error($"[OnshiAuth] GetConsentRecord Not Success retCode={body.retCode}");
                        return noPinDelegateAsyncResult;
                    }
                    OnshiAuthConsentRecordResponse parsedConsentRecord = (OnshiAuthConsentRecordResponse)CommConvert.GetObjectFromJson(
                                getConsentRecordResult.Info, typeof(OnshiAuthConsentRecordResponse));
                    if (parsedConsentRecord == null)
                    {
                        sendGeneralErrorForMain();
                        ReaderLog.Error($"[OnshiAuth] GetConsentRecord is Illegal data. retCode={body.retCode}");
                        return noPinDelegateAsyncResult;
                    }
                    // These flags come only from the parsed consent record. The request's own
                    // fields are not consulted here.
                    body.inheritanceFlg = parsedConsentRecord.inheritanceFlg;
                    body.operationInfoConsFlg = parsedConsentRecord.operationInfoConsFlg;
                    body.diagnosisInfoConsFlg = parsedConsentRecord.diagnosisInfoConsFlg;
                    body.pharmConsFlg = parsedConsentRecord.pharmConsFlg;
                    body.healthConsFlg = parsedConsentRecord.healthConsFlg;
                    ReaderLog.Info($"inheritanceFlg = {body.inheritanceFlg}, operationInfoConsFlg = {body.operationInfoConsFlg}, " +
                        $"diagnosisInfoConsFlg = {body.diagnosisInfoConsFlg}, pharmConsFlg = {body.pharmConsFlg}, healthConsFlg = {body.healthConsFlg}");
                    // The final retCode is the NoPinDelegateAsync code. A continuable code such as
                    // 1, 5 or 0x8100000C therefore reaches the main thread together with the full
                    // body.
                    body.retCode = (DEF_CONNECTION_RESULT_CODE)(noPinDelegateAsyncResult.RetCode);

                    CommMessage resMsg = new CommMessage();
                    resMsg.setMsgBody(body);

                    // メインスレッドに送信
                    sendMsg4MainThread(resMsg);

                    return noPinDelegateAsyncResult;
                });
                // OnlyOnFaulted runs this only when the task throws, and a cancelled task does not
                // trigger it. It clears icCardCheckFlg, which is still set if the exception came
                // during the NoPinDelegateAsync wait, and sends a general error.
                mExecuteTask.ContinueWith(t =>
                {
                    icCardCheckFlg = false;
                    ReaderLog.Error($"Error in visual confirmation request processing task. messeage = {t.Exception}");
                    sendGeneralErrorForMain();
                }, TaskContinuationOptions.OnlyOnFaulted);

            }
            catch (Exception e)
            {
                // This catch covers only the work done before the task starts. Exceptions thrown
                // inside the task body are held by mExecuteTask and reach the continuation above.
                ReaderLog.Error($"Error saving and writing visual confirmation request processing. messeage = {e}");
                sendGeneralErrorForMain();
            }

            return 0;
        }

        /// <summary>
        /// (1030)最終カード監視停止要求
        /// </summary>
        /// <param name="evt">イベント</param>
        /// <param name="msg">電文</param>
        internal int F0106(in DEF_MEVT evt, in CommMessage msg)
        {
            // F0106 does not test icCardCheckFlg. It cancels whatever is running, sets state S_00,
            // then starts a task that records the insurance check, ends it and sends one
            // msgStopMonitoringMsgRes.
            ReaderLog.Info("execute.");
            try
            {
                // 処理タスクのキャンセル
                CancelRunningTask();
                // An argument passed with in at the call site must be a variable, so the enum
                // value is put in a local first.
                DEF_STATE S_00 = DEF_STATE.S_00;
                changeStatus(in S_00);

                // 電文振分け
                msgStopMonitoringMsgReq reqBody = new msgStopMonitoringMsgReq();
                msg.getMsgBody(ref reqBody);

                mExecuteTask = Task.Run(async () =>
                {
                    // ret holds the RecordInsurance code for the error choice below.
                    // recordInsuranceResult is the task's value, but by the end it carries the
                    // EndCheck code.
                    CommMessage sendMsg = new CommMessage();
                    msgStopMonitoringMsgRes resMsgStopMonitoringMsg = new msgStopMonitoringMsgRes();
                    OnshiAuthResult recordInsuranceResult = new OnshiAuthResult();
                    uint ret = 0;

                    string tmpPrescriptionIssuanceForm = reqBody.prescriptionIssuanceForm;
                    // A null or empty issuance form is sent as "0". Any other string is passed
                    // through unchanged.
                    if ((tmpPrescriptionIssuanceForm == null) || (tmpPrescriptionIssuanceForm.Length <= 0))
                    {
                        tmpPrescriptionIssuanceForm = "0";
                    }

                    // The three selection fields are reset to empty arrays on every request, so
                    // values from an earlier request never carry over. A null or empty list in the
                    // request also leaves an empty array.
                    mSelectedPrescriptions = System.Array.Empty<string>();
                    if (reqBody.selectedPrescriptions != null
                        && reqBody.selectedPrescriptions.Count > 0)
                    {
                        mSelectedPrescriptions = reqBody.selectedPrescriptions.ToArray();
                    }
                    mSelectedReferral = System.Array.Empty<string>();
                    if (reqBody.selectedReferral != null
                        && reqBody.selectedReferral.Count > 0)
                    {
                        mSelectedReferral = reqBody.selectedReferral.ToArray();
                    }
                    mSelectedMedicalExpenseSubsidy = System.Array.Empty<string>();
                    if (reqBody.selectedSubsidyIDs != null
                        && reqBody.selectedSubsidyIDs.Count > 0)
                    {
                        mSelectedMedicalExpenseSubsidy = reqBody.selectedSubsidyIDs.ToArray();
                    }

                    // オンライン資格確認等システムA
                    recordInsuranceResult = await CallRecordInsuranceAsync(reqBody.limitConsFlg, reqBody.diseasesConsFlg, reqBody.healthConsFlg,
                                                            reqBody.pharmConsFlg, reqBody.bioAuthResultFlg,
                                                            reqBody.diagnosisConsFlg, reqBody.operationInfoConsFlg, tmpPrescriptionIssuanceForm,
                                                            reqBody.publicExpenseInfoConsFlg, reqBody.verificationNumberB,
                                                            reqBody.inclusiveConsentFlg, reqBody.consentInheritanceFlg, (uint)reqBody.authType);
                    // The consent flags, issuance form, verification number and authType (cast to
                    // uint) go straight from the request into CallRecordInsuranceAsync, and only
                    // its RetCode is kept.
                    ret = recordInsuranceResult.RetCode;
                    if (ret != OnshiAuthApi.RET_CODE_SUCCCESS)
                    {
                        // A RecordInsurance failure clears bEjectDetectIC. It is cleared again
                        // after EndCheck in every case.
                        bEjectDetectIC = false;
                    }
                    // The identifier and the staff ID are cleared before EndCheck runs, whatever
                    // RecordInsurance returned. The log line therefore prints the empty value.
                    mIdentifier = "";
                    ReaderLog.Info("[OnshiAuth] RecordInsuranceAsync InsuranceId Clear. InsuranceId:{0}", mIdentifier);
                    mStaffID = "";
                    ReaderLog.Info("[OnshiAuth] RecordInsuranceAsync StaffId Clear.");
                    // オンライン資格確認等システムB
                    uint endcode;
                    if (!mOnshiAuthDebugMode)
                    {
                        // EndCheck runs even when RecordInsurance failed, so the reader's check is
                        // ended in both cases.
                        endcode = OnshiAuthApi.EndCheck(mReaderName);
                    }
                    else
                    {
                        // EndCheckは実施
                        endcode = Configure.ONSHI_AUTH_DEBUG_ENDCHECK_RESULT;

                        // Setting the debug end-check result equal to
                        // ONSHI_AUTH_DEBUG_COMBINED_TEST calls the real EndCheck and uses its code
                        // instead.
                        if (endcode == Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST)
                        {
                            ReaderLog.Debug("<!>Combined Test Mode. OnshiAuthApi.EndCheck() Call.");
                            endcode = OnshiAuthApi.EndCheck(mReaderName);
                        }

                        // EndCheck デバッグ
                        int tmpDelayTime = Configure.ONSHI_AUTH_DEBUG_END_CHECK_DELAYTIME;
                        if (tmpDelayTime <= 0)
                        {
                            tmpDelayTime = 1;
                        }
                        ReaderLog.Info("Wait Response of EndCheck... DelayTime:{0}", tmpDelayTime);
                        Thread.Sleep(tmpDelayTime);
                    }
                    ReaderLog.Info("[OnshiAuth] EndCheck retCode = {0}", $"0x{endcode:x8}");
                    // From here the task's result holds the EndCheck code, and the RecordInsurance
                    // code survives only in ret.
                    recordInsuranceResult.RetCode = endcode;
                    // EndCheck後はIC取出し判定無効
                    bEjectDetectIC = false;
                    // errorCode starts as the EndCheck code and may be overwritten below, and 3
                    // counts like success here. With ret 0x81000008 and endcode 0x82000001 the
                    // endcode is reported. With ret 0x82000003 and endcode 3, ret is reported.
                    // With ret success and endcode 3, 3 is reported.
                    resMsgStopMonitoringMsg.errorCode = (DEF_CONNECTION_RESULT_CODE)(endcode);
                    if (endcode != OnshiAuthApi.RET_CODE_SUCCCESS && 3u != endcode)
                    {
                        if (ret != OnshiAuthApi.RET_CODE_SUCCCESS)
                        {
                            // 以下のRecordInsuranceエラーの場合は、EndCheckのエラーを返す
                            if ((ret == 0x81000005u) ||
                               (ret == 0x81000008u) ||
                               (ret == 0x82000002u) ||
                               (ret == 0x82000007u) ||
                               (ret == 0x82000008u) ||
                               (ret == 0x82000009u))
                            {
                                // For the six listed RecordInsurance codes the EndCheck failure is
                                // reported. Any other RecordInsurance failure is reported in its
                                // place.
                                ReaderLog.Info("[OnshiAuth] EndCheck Not Success");
                                resMsgStopMonitoringMsg.errorCode = (DEF_CONNECTION_RESULT_CODE)(endcode);
                            }
                            else
                            {
                                ReaderLog.Info("[OnshiAuth] RecordInsurance Not Success");
                                resMsgStopMonitoringMsg.errorCode = (DEF_CONNECTION_RESULT_CODE)(ret);
                            }
                        }
                        else
                        {
                            ReaderLog.Info("[OnshiAuth] EndCheck Not Success");
                            resMsgStopMonitoringMsg.errorCode = (DEF_CONNECTION_RESULT_CODE)(endcode);
                        }
                    }
                    else
                    {
                        if (ret != OnshiAuthApi.RET_CODE_SUCCCESS)
                        {
                            // With EndCheck at success or 3, a RecordInsurance failure is what the
                            // reply carries.
                            resMsgStopMonitoringMsg.errorCode = (DEF_CONNECTION_RESULT_CODE)(ret);
                            ReaderLog.Info("[OnshiAuth] RecordInsurance Not Success");
                        }
                    }
                    // One reply is sent per request, after both calls, whether they passed or
                    // failed.
                    sendMsg.setMsgBody(resMsgStopMonitoringMsg);

                    // メインスレッドに送信
                    sendMsg4MainThread(sendMsg);
                    return recordInsuranceResult;
                });

              }
              catch (Exception e)
            {
                // No OnlyOnFaulted continuation is attached in F0106, so this catch covers only
                // the cancel, the state change and the body parsing before the task starts.
                ReaderLog.Error($"Error saving and writing card monitoring stop request processing. messeage = {e}");
                sendGeneralErrorForMain();
            }

            return 0;
        }

        /// <summary>
        /// 0x0107 IC薬剤情報初回発行(PIN没なし)処理要求
        /// </summary>
        /// <param name="evt">イベント</param>
        /// <param name="msg">電文</param>
        internal int F0107(in DEF_MEVT evt, in CommMessage msg)
        {
            // F0107 uses the same guard and wait as F0105, but it reads no request body and hands
            // all its work to ExecuteFirstIssuanceAsync.
            ReaderLog.Info("execute.");
            try
            {
                // (9-1) IC監視中のときはキューに登録
                if (icCardCheckFlg)
                {
                    ReaderLog.Info("Event Wait. icCardCheckFlg = {0}", icCardCheckFlg);
                    return -1;
                }

                // (9-2) 実行中タスクを待機
                WaitRunningTask();

                // Wrapping the method in Func<Task<OnshiAuthResult>> selects the Task.Run overload
                // for asynchronous delegates. mExecuteTask therefore completes when
                // ExecuteFirstIssuanceAsync finishes, not at its first await.
                mExecuteTask = Task.Run(new Func<Task<OnshiAuthResult>>(ExecuteFirstIssuanceAsync));
                // This continuation matches F0105's: on a faulted task it clears icCardCheckFlg
                // and sends a general error to the main thread.
                mExecuteTask.ContinueWith(t =>
                {
                    icCardCheckFlg = false;
                    ReaderLog.Error($"Error in PIN no authentication first time request processing task. messeage = {t.Exception}");
                    sendGeneralErrorForMain();
                }, TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception e)
            {
                ReaderLog.Error($"Error saving and writing PIN no authentication first time request processing. messeage = {e}");
                sendGeneralErrorForMain();
            }

            // As in F0105, -1 comes only from the in-progress guard, and both started work and a
            // caught setup error return 0.
            return 0;
        }
    }
}
