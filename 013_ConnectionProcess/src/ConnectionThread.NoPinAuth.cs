/*
 * Handles a no-PIN authentication request by starting one background task that authenticates
 * through OnshiAuthApi.NoPinAuthAsync and then, for the returned insurance ID, runs a fixed chain
 * of lookups: name, specific-diseases flag, optional refill and prescription list, public-expense
 * list, optional verification number B, optional referral list and consent record. Every lookup
 * fills fields of a single msgNoPINAuthMsgRes body. A non-zero return code at any step ends the
 * chain with that code in body.retCode and the body sent through sendMsg4MainThread. A null ID or
 * unparseable JSON ends it through sendGeneralErrorForMain instead. When mOnshiAuthDebugMode is
 * set, each API call is replaced by values, delays or JSON files named in Configure. The
 * icCardCheckFlg field stays set while authentication is pending and blocks new requests, and
 * mIdentifier holds the authenticated ID for other code in the class.
 */
using EvdeLio;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using OnshiAuth;
using ConnectionProcess.DataModel;

namespace ConnectionProcess
{
    internal partial class ConnectionThread : IDisposable
    {
        /// <summary>
        /// Returns -1 without starting anything while icCardCheckFlg is set, and 0 otherwise, even
        /// if the background task later fails, because the real outcome reaches the main thread
        /// only as a message. The evt argument is not read here.
        /// </summary>
        internal int F0103(in DEF_MEVT evt, in CommMessage msg)
        {
            msgNoPINAuthMsgRes body;
            CommMessage sendMsg;
            // reqBody holds the parsed request; its prescriptionExecutionFlg, resultCode and
            // cisUsageFlg decide which optional steps the task runs.
            msgNoPINAuthMsgReq reqBody;

            ReaderLog.Info("execute.");
            try
            {
                // A previous request is still inside NoPinAuthAsync (the flag is set in the task
                // below), so this request is turned away rather than queued.
                if (icCardCheckFlg)
                {
                    ReaderLog.Info("Event Wait. icCardCheckFlg = {0}", icCardCheckFlg);
                    return -1;
                }

                // Runs before mExecuteTask is reassigned below, so whatever WaitRunningTask does
                // with the current task happens before it is replaced.
                WaitRunningTask();
                sendMsg = new CommMessage();
                // One body object is shared by every exit of the task, so fields filled by earlier
                // steps, such as identifier and name, are still present when a later step fails
                // and the body is sent with its error code.
                body = new msgNoPINAuthMsgRes();

                reqBody = new msgNoPINAuthMsgReq();
                // msg is an in parameter and cannot be captured by the lambda below, so its body
                // is parsed here on the calling thread and the task uses reqBody instead.
                msg.getMsgBody(ref reqBody);

                // The task's result is always the NoPinAuthAsync result rtn, whichever path ends
                // it; the response for the main thread is sent from inside the task.
                mExecuteTask = Task.Run(async () =>
                {
                    OnshiAuthResult rtn;
                    string rtnChar;
                    uint ret2;
                    string name = "";
                    uint ret3;
                    // Receives the flag from GetSpecificDiseasesCertificateInfoExists and later
                    // becomes body.specialInfoFlag.
                    Boolean failureSpecificDiseases = false;
                    uint ret4;
                    uint ret5;

                    uint ret6;

                    // rspBody is created before any branch so that body.referrals is assigned
                    // rspBody's list at the end even when the referral step is skipped.
                    OnshiAuthReferralList resultReferralList = new OnshiAuthReferralList();
                    msgGetReferralMsgRes rspBody = new msgGetReferralMsgRes();

                    // Set before authentication starts so that any F0103 call arriving during the
                    // wait returns -1.
                    icCardCheckFlg = true;
                    // The token source is renewed before each authentication so the call below
                    // gets its token from the new source.
                    mCancelToken.RenewBlockingCancellationTokenSource();
                    ReaderLog.Debug("StaffID : {0}", mStaffID);
                    if (!mOnshiAuthDebugMode)
                    {
                        // The real call gets the reader name, the token and mStaffID, and is
                        // awaited through mCancelToken.RegisterTask rather than directly.
                        Task<OnshiAuthResult> noPinAuthTask = OnshiAuthApi.NoPinAuthAsync(mReaderName, mCancelToken.Token, mStaffID);
                        rtn = await mCancelToken.RegisterTask(ref noPinAuthTask);
                    }
                    else
                    {
                        // The debug path builds the result from Configure; a non-zero
                        // ONSHI_AUTH_DEBUG_AUTHASYNC_NULL_FLG forces InsuranceId to null so the
                        // null check below can be exercised.
                        rtn = new OnshiAuthResult();
                        rtn.RetCode = Configure.ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_RESULT;
                        rtn.InsuranceId = Configure.ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_INSURANCEID;
                        if(Configure.ONSHI_AUTH_DEBUG_AUTHASYNC_NULL_FLG != 0) rtn.InsuranceId = null;

                        int dalayTime1 = Configure.ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_DELAYTIME;
                        // The configured delay is clamped to at least 1 ms, e.g. 0 or -5 becomes
                        // 1, and Thread.Sleep then blocks the pool thread for that long.
                        if (dalayTime1 <= 0) dalayTime1 = 1;
                        ReaderLog.Info("Wait Response of NoPinAuthAsync... DelayTime:{0}", dalayTime1);
                        Thread.Sleep(dalayTime1);
                    }
                    // Cleared once the call returns normally, before any return code is examined;
                    // if the await throws, the OnlyOnFaulted continuation clears it instead.
                    icCardCheckFlg = false;

                    // "x8" gives eight lowercase hex digits, so a code of 26 is logged as
                    // 0x0000001a.
                    rtnChar = string.Format("0x{0}", rtn.RetCode.ToString("x8"));
                    ReaderLog.Info("[OnshiAuth] NoPinAuthAsync retCode = {0}", rtnChar);

                    // 2021/11/10 戻り値が"認証に失敗しました"のときにAPIエラーとして返す No.134 start
                    if (rtn.RetCode == (uint)CommConst.DEF_CONNECTION_RESULT_CODE.CANCEL)
                    {
                        // A cancelled authentication sends a body holding only the cancel code and
                        // stops before mIdentifier is touched.
                        ReaderLog.Info("[OnshiAuth] NoPinAuthAsync cancel");
                        body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)rtn.RetCode;
                        sendMsg.setMsgBody(body);
                        sendMsg4MainThread(sendMsg);
                        return rtn;
                    }
                    // For NO_LINKING_INFO, UpdateTerms runs first, and the code then goes on to
                    // the check below like any other code.
                    if (rtn.RetCode == (uint)CommConst.DEF_CONNECTION_RESULT_CODE.NO_LINKING_INFO) UpdateTerms();
                    // Only 0, 1, 5 and INVALID_CREDENTIALS carry on; any other code is sent back
                    // as body.retCode. A passing non-zero code is kept in rtn and becomes the
                    // final retCode if every later step succeeds.
                    if (rtn.RetCode != 0 && rtn.RetCode != 1 && rtn.RetCode != 5 && rtn.RetCode != (uint)CommConst.DEF_CONNECTION_RESULT_CODE.INVALID_CREDENTIALS)
                    {
                        ReaderLog.Error("[OnshiAuth] NoPinAuthAsync Not Success");
                        body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)rtn.RetCode;
                        sendMsg.setMsgBody(body);
                        sendMsg4MainThread(sendMsg);
                        return rtn;
                    }
                    // 2021/11/10 戻り値が"認証に失敗しました"のときにAPIエラーとして返す No.134 end

                    if (rtn.InsuranceId == null)
                    {
                        // Without an ID no lookup can run, and no specific code is set, so a
                        // general error is sent instead.
                        ReaderLog.Error("[OnshiAuth] NoPinAuthAsync InsuranceId is null");
                        sendGeneralErrorForMain();
                        return rtn;
                    }

                    // The ID goes both into the response and into mIdentifier. mIdentifier is
                    // reset to "" by later failures of the refill, public-expense,
                    // verification-number-B and consent steps, but not by the other failure exits.
                    body.identifier = rtn.InsuranceId;

                    mIdentifier = rtn.InsuranceId;

                    ReaderLog.Info("[OnshiAuth] execute GetInsuredPersonName InsuranceId = {0}", rtn.InsuranceId);
                    if (!mOnshiAuthDebugMode)
                    {
                        // The name arrives through the out parameter; name stays "" if the call
                        // leaves it unset only in the sense that it was initialised above.
                        ret2 = OnshiAuthApi.GetInsuredPersonName(mReaderName, rtn.InsuranceId, out name);
                    }
                    else
                    {
                        ret2 = Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_RESULT;
                        name = Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NAME;
                        if (Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NULL != 0) name = null;
                    }

                    ReaderLog.Info("[OnshiAuth] GetInsuredPersonName retCode = {0}", string.Format("0x{0}", ret2.ToString("x8")));
                    // A null or empty name is turned into "" before the return code is checked, so
                    // a failed call may first log the name as null. In debug mode a non-zero
                    // GETINSUREDPERSONNAME_NULL forces this path.
                    if (string.IsNullOrEmpty(name))
                    {
                        ReaderLog.Debug("[OnshiAuth] GetInsuredPersonName name is null");
                        name = string.Empty;
                    }

                    // A failing name lookup returns its own code; body.identifier is already set
                    // at this point and is sent with it.
                    if (ret2 != 0)
                    {
                        ReaderLog.Error("[OnshiAuth] GetInsuredPersonName Not Success");
                        body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)ret2;
                        sendMsg.setMsgBody(body);
                        sendMsg4MainThread(sendMsg);
                        return rtn;
                    }
                    // A null name was made empty above, so it is trimmed and sent like any other.
                    if (name != null)
                    {
                        // body.name receives the trimmingName result, not the raw name from the
                        // API.
                        string trimingedName = trimingName(name); // 2021/07/15 姓名上限チェック処理移送
                        body.name = trimingedName; // 2021/07/15 姓名上限チェック処理移送

                    }
                    else
                    {
                        ReaderLog.Error("[OnshiAuth] GetInsuredPersonName name is null");
                        sendGeneralErrorForMain();
                        return rtn;
                    }

                    ReaderLog.Info("[OnshiAuth] execute GetSpecificDiseasesCertificateInfoExists InsuranceId = {0}", rtn.InsuranceId);
                    if (!mOnshiAuthDebugMode)
                    {
                         // The existence flag comes back through the out parameter; in debug mode
                         // it is converted from a Configure value with Convert.ToBoolean.
                         ret3 = OnshiAuthApi.GetSpecificDiseasesCertificateInfoExists(mReaderName, rtn.InsuranceId, out failureSpecificDiseases);
                    }
                    else
                    {
                        ret3 = Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_RESULT;
                        failureSpecificDiseases = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_SPECIFICDISEASESCERTIFICATEINFO);
                    }

                    ReaderLog.Info("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists retCode = {0}", string.Format("0x{0}", ret3.ToString("x8")));
                    ReaderLog.Debug("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists specificDiseasesCertificateInfo = {0}", failureSpecificDiseases);

                    // On failure the code is returned as is, and specialInfoFlag is not yet set in
                    // the body.
                    if (ret3 != 0)
                    {
                        ReaderLog.Error("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists Not Success");
                        body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)ret3;
                        sendMsg.setMsgBody(body);
                        sendMsg4MainThread(sendMsg);
                        return rtn;
                    }
                    // The boolean becomes an int flag: true gives 1, false gives 0.
                    body.specialInfoFlag = failureSpecificDiseases == true ? 1 : 0;

                    // 処方内容参照の実行可否
                    if (reqBody.prescriptionExecutionFlg)
                    {
                        // The whole refill and prescription block runs only when the request asks
                        // for it; otherwise body.refillNoSupportedDispFlg and body.prescriptions
                        // keep the values the body was constructed with.
                        bool refillNoSupportedDispFlg = false;
                        if (!mOnshiAuthDebugMode)
                        {
                            // Refill information is fetched before the prescription list, and its
                            // failure ends the chain before the list is requested.
                            ret4 = OnshiAuthApi.GetRefillPrescriptionInfo(mReaderName, rtn.InsuranceId, out refillNoSupportedDispFlg);
                        }
                        else
                        {
                            ret4 = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_RESULT;
                            refillNoSupportedDispFlg = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO);

                            int dalayTime1 = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_DELAYTIME;
                            if (dalayTime1 <= 0) dalayTime1 = 1;
                            ReaderLog.Info(string.Format("Wait Response of Get Refill Prescription.. Delay Time:{0}", dalayTime1));
                            Thread.Sleep(dalayTime1);
                        }
                        ReaderLog.Info("[OnshiAuth] GetRefillPrescriptionInfo retCode = " + string.Format("0x{0}", ret4.ToString("x8")));
                        ReaderLog.Debug(string.Format("[OnshiAuth] GetRefillPrescriptionInfo specificDiseasesCertificateInfo = {0}", refillNoSupportedDispFlg));
                        // A refill failure clears mIdentifier as well as sending the code.
                        if (ret4 != 0)
                        {
                            ReaderLog.Error("[OnshiAuth] GetRefillPrescriptionInfo Not Success");
                            mIdentifier = "";
                            body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)ret4;
                            sendMsg.setMsgBody(body);
                            sendMsg4MainThread(sendMsg);
                            return rtn;
                        }
                        // Set only after the refill call succeeds.
                        body.refillNoSupportedDispFlg = refillNoSupportedDispFlg;

                        // In the real path the list's RetCode is checked. In the debug path no
                        // return code is checked, and Info is filled only when the configured file
                        // exists.
                        OnshiAuthPrescriptionList resultPrescriptionList = new OnshiAuthPrescriptionList();
                        msgGetPrescriptionMsgRes rspBodyPCN = new msgGetPrescriptionMsgRes();

                        if (!mOnshiAuthDebugMode)
                        {
                            // A failing prescription list returns its code without clearing
                            // mIdentifier.
                            resultPrescriptionList = OnshiAuthApi.GetPrescriptionList(mReaderName, rtn.InsuranceId);
                            if (resultPrescriptionList.RetCode != 0)
                            {
                                ReaderLog.Error("[OnshiAuth] GetPrescriptionList Not Success");
                                body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)resultPrescriptionList.RetCode;
                                sendMsg.setMsgBody(body);
                                sendMsg4MainThread(sendMsg);
                                return rtn;
                                
                            }
                        }
                        else
                        {
                            string filePath = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_INFO_PATH;
                            if (File.Exists(filePath))
                            {
                                ReaderLog.Debug("[debug] Json変換します");
                                // The debug file is read whole as UTF-8 into Info, and the
                                // configured delay, clamped to at least 1 ms, applies only when
                                // the file exists.
                                StreamReader sr = new StreamReader(filePath, Encoding.GetEncoding("utf-8"));
                                //ファイルを最後まで取得する
                                resultPrescriptionList.Info = sr.ReadToEnd();
                                sr.Close();

                                int dalayTime1 = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
                                if (dalayTime1 <= 0) dalayTime1 = 1;
                                ReaderLog.Debug(string.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", dalayTime1));
                                Thread.Sleep(dalayTime1);
                            }
                        }

                        // The Info text is parsed as JSON; a null result sends a general error.
                        // The logged retCode is whatever body already holds, since this path
                        // assigns no code.
                        var jsonPCN = (OnshiAuthPrescriptionResponse)CommConvert.GetObjectFromJson(resultPrescriptionList.Info, typeof(OnshiAuthPrescriptionResponse));
                        if (jsonPCN == null)
                        {
                            sendGeneralErrorForMain();
                            ReaderLog.Error(string.Format("[OnshiAuth] GetPrescriptionList is Illegal data. retCode={0}", body.retCode));
                            return rtn;
                        }
                        // Each entry is copied into a Prescription with selected set to false.
                        // rspBodyPCN serves only to collect the list that is then handed to
                        // body.prescriptions.
                        foreach (OnshiAuthPrescriptionData item in jsonPCN.prescriptionList)
                        {
                            var data = new Prescription();
                            data.id = item.id;
                            data.date = item.date;
                            data.medicalInstitutionName = item.medicalInstitutionName;
                            data.subject = item.subject;
                            data.expireKbn = item.expireKbn;
                            data.selected = false;

                            rspBodyPCN.prescriptions.Add(data);
                            ReaderLog.Info("getPresccriptionList: " +
                                            "id=" + data.id
                                            + ", date=" + data.date
                                            + ", medicalInstitutionName=" + data.medicalInstitutionName
                                            + ", subject=" + data.subject
                                            + ", " + string.Format("expireKbn={0}, selected={1}", data.expireKbn, data.selected));
                        }
                        body.prescriptions = rspBodyPCN.prescriptions;
                    }


                    // 2021/07/13 公費情報取得処理 start
                    Boolean publicExpenseInfo = false;
                    // Starts as "" and is replaced by the API output or the debug file text; that
                    // value is what is parsed below.
                    String publicExpenseInfoData = "";
                    ReaderLog.Info("[OnshiAuth] execute GetPublicExpenseInfoExists InsuranceId = " + rtn.InsuranceId);
                    if (!mOnshiAuthDebugMode)
                    {
                        // Public-expense information is fetched for every request, unlike
                        // prescriptions, verification number B and referrals.
                        ret5 = OnshiAuthApi.GetPublicExpenseInfoExists(mReaderName, rtn.InsuranceId, out publicExpenseInfo, out publicExpenseInfoData);
                    }
                    else
                    {
                        // The debug path reads the JSON from a file and, when the file exists,
                        // waits for the delay set for the prescription-list step.
                        string filePath = Configure.DEF_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO2_PATH;
                        if (File.Exists(filePath))
                        {
                            ReaderLog.Debug("[debug] Json変換します");
                            StreamReader sr = new StreamReader(filePath, Encoding.GetEncoding("utf-8"));
                            //ファイルを最後まで取得する
                            publicExpenseInfoData = sr.ReadToEnd();
                            sr.Close();

                            int dalayTime = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
                            if (dalayTime <= 0) dalayTime = 1;
                            ReaderLog.Debug(string.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", dalayTime));
                            Thread.Sleep(dalayTime);
                        }

                        // The debug return code and flag come from Configure whether or not the
                        // file exists.
                        ret5 = Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_RESULT;
                        publicExpenseInfo = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO);
                    }

                    ReaderLog.Info("[OnshiAuth] GetPublicExpenseInfoExists retCode = " + string.Format("0x{0}", ret5.ToString("x8")));
                    ReaderLog.Info(string.Format("[OnshiAuth] GetPublicExpenseInfoExists publicExpenseInfo = {0}", publicExpenseInfo));

                    // Only on success are the flag and the subsidy list set; any non-zero code
                    // goes to the else branch, which also clears mIdentifier.
                    if (ret5 == 0)
                    {
                        body.publicExpenseInfoDispFlg = publicExpenseInfo;
                        // Parsing follows the same rule as the prescription list: a null result
                        // sends a general error and stops the chain.
                        var jsonMEX = (OnshiAuthSubsidyResponse)CommConvert.GetObjectFromJson(publicExpenseInfoData, typeof(OnshiAuthSubsidyResponse));
                        if (jsonMEX == null)
                        {
                            sendGeneralErrorForMain();
                            ReaderLog.Error(string.Format("[OnshiAuth] GetPublicExpenseInfoExists is Illegal data. retCode={0}", body.retCode));
                            return rtn;
                        }
                        // A new list is assigned before filling, so body.medicalExpenseSubsidyList
                        // holds only the entries from this response.
                        body.medicalExpenseSubsidyList = new System.Collections.Generic.List<MedicalExpenseSubsidy>();
                        foreach (OnshiAuthSubsidyData item in jsonMEX.medicalExpenseSubsidyList)
                        {
                            var data = new MedicalExpenseSubsidy();
                            data.subsidyID = item.id;
                            data.medicalExpenseSubsidyName = item.name;
                            data.abbreviation = item.shortenedName;

                            body.medicalExpenseSubsidyList.Add(data);
                            ReaderLog.Info("getPublicExpenseInfoList: " +
                                            "id=" + data.subsidyID
                                            + ", name=" + data.medicalExpenseSubsidyName
                                            + ", abbreviation=" + data.abbreviation);
                        }
                    }
                    else
                    {
                        ReaderLog.Error("[OnshiAuth] GetPublicExpenseInfoExists Not Success");
                        mIdentifier = "";
                        body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)ret5;
                        sendMsg.setMsgBody(body);
                        sendMsg4MainThread(sendMsg);
                        return rtn;
                    }
                    // 2021/07/13 end

                    String receptionReceiptNumberB = "";
                    // Verification number B is fetched only when the request's resultCode, cast to
                    // int, equals one of the ten listed values; for any other code
                    // receptionReceiptNumberB stays "" and that is what the body carries.
                    if ((int)reqBody.resultCode == 67108881 || (int)reqBody.resultCode == 67108882 || (int)reqBody.resultCode == 67108883 ||
                        (int)reqBody.resultCode == 67108884 || (int)reqBody.resultCode == 67108885 || (int)reqBody.resultCode == 67108886 ||
                        (int)reqBody.resultCode == 67108887 || (int)reqBody.resultCode == 67108888 || (int)reqBody.resultCode == 67108889 ||
                        (int)reqBody.resultCode == 67108896)
                    {
                        if (!mOnshiAuthDebugMode)
                        {
                            ret6 = OnshiAuthApi.GetVerificationNumberB(mReaderName, rtn.InsuranceId, out receptionReceiptNumberB);
                        }
                        else
                        {
                            ret6 = Configure.ONSHI_AUTH_DEBUG_GETVERIFICATIONNUMBERB_RESULT;
                            receptionReceiptNumberB = Configure.ONSHI_AUTH_DEBUG_GETVERIFICATIONNUMBERB_INFO;
                        }
                        ReaderLog.Info("[OnshiAuth] GetVerificationNumberB retCode = " + string.Format("0x{0}", ret6.ToString("x8")));
                        ReaderLog.Debug("[OnshiAuth] GetVerificationNumberB verificationNumberB = " + receptionReceiptNumberB);

                        // A failure here clears mIdentifier and sends the code, discarding the
                        // data gathered so far apart from what is already in body.
                        if (ret6 != 0)
                        {
                            ReaderLog.Error("[OnshiAuth] GetVerificationNumberB Not Success");
                            mIdentifier = "";
                            body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)ret6;
                            sendMsg.setMsgBody(body);
                            sendMsg4MainThread(sendMsg);
                            return rtn;
                        }
                    }
                    // Assigned unconditionally, so the field is "" when the lookup was skipped.
                    body.verificationNumberB = receptionReceiptNumberB;

                    // The referral list is requested only when the request's cisUsageFlg is set;
                    // otherwise body.referrals gets rspBody's untouched list.
                    if (reqBody.cisUsageFlg)
                    {
                        if (!mOnshiAuthDebugMode)
                        {
                            resultReferralList = OnshiAuthApi.GetReferralList(mReaderName, rtn.InsuranceId);
                        }
                        else
                        {
                            // In debug mode RetCode comes from Configure and Info from the file,
                            // read whole as UTF-8, only if the file exists.
                            string filePath = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_INFO;
                            resultReferralList.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_RESULT;
                            if (File.Exists(filePath))
                            {
                                ReaderLog.Debug("[debug] Json変換します");
                                StreamReader sr = new StreamReader(filePath, Encoding.GetEncoding("utf-8"));
                                //ファイルを最後まで取得する
                                string allText = sr.ReadToEnd();
                                resultReferralList.Info = allText;
                                sr.Close();

                                int dalayTime1 = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_DELAYTIME;
                                if (dalayTime1 <= 0) dalayTime1 = 1;
                                ReaderLog.Debug(string.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", dalayTime1));
                                Thread.Sleep(dalayTime1);
                            }
                        }

                        rtnChar = string.Format("0x{0}", resultReferralList.RetCode.ToString("x8"));
                        ReaderLog.Info("[OnshiAuth] GetReferralList retCode = {0}", rtnChar);
                        // A failing referral list sends its code and logs it afterwards;
                        // mIdentifier is left unchanged.
                        if (resultReferralList.RetCode != 0)
                        {
                            body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)resultReferralList.RetCode;
                            sendMsg.setMsgBody(body);
                            sendMsg4MainThread(sendMsg);
                            ReaderLog.Error(string.Format("[OnshiAuth] GetReferralList Not Success retCode={0}", body.retCode));
                            return rtn;
                        }
                        // Parsed the same way as the other JSON responses; a null result ends the
                        // chain with a general error.
                        var json = (OnshiAuthReferralResponse)CommConvert.GetObjectFromJson(resultReferralList.Info, typeof(OnshiAuthReferralResponse));
                        if (json == null)
                        {
                            sendGeneralErrorForMain();
                            ReaderLog.Error(string.Format("[OnshiAuth] GetReferralList is Illegal data. retCode={0}", body.retCode));
                            return rtn;
                        }
                        // Each referral copies id, date, medicalInstitutionName and subject into
                        // rspBody.referrals.
                        foreach (OnshiAuthReferralData item in json.referralList)
                        {
                            var data = new Referral();
                            data.id = item.id;
                            data.date = item.date;
                            data.medicalInstitutionName = item.medicalInstitutionName;
                            data.subject = item.subject;

                            rspBody.referrals.Add(data);
                            ReaderLog.Info("getReferralList: " +
                                            "id=" + data.id
                                                + ", date=" + data.date
                                                + ", medicalInstitutionName=" + data.medicalInstitutionName
                                                + ", subject=" + data.subject);
                        }
                    }
                    else
                    {
                        ReaderLog.Debug("CISUsageFlg is false, GetReferralList is not executed.");
                    }
                    
                    // Runs in both branches so the body always has rspBody's referral list.
                    body.referrals = rspBody.referrals;

                    // The consent record is requested for every request that gets this far, in
                    // both modes.
                    OnshiAuthConsentRecordInfo resultConsentRecord = new OnshiAuthConsentRecordInfo();

                    ReaderLog.Info("[OnshiAuth] execute GetConsentRecord InsuranceId = " + rtn.InsuranceId);
                    if (!mOnshiAuthDebugMode)
                    {
                        resultConsentRecord = OnshiAuthApi.GetConsentRecord(mReaderName, rtn.InsuranceId);
                    }
                    else
                    {
                        // The debug path takes both RetCode and the JSON text directly from
                        // Configure rather than from a file, then waits the clamped delay.
                        resultConsentRecord.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_RESULT;
                        resultConsentRecord.Info    = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_INFO;

                        int dalayTime2 = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_DELAYTIME;
                        if (dalayTime2 <= 0) dalayTime2 = 1;
                        ReaderLog.Debug("Wait Response of GetConsentRecord... DelayTime:{0}", dalayTime2);
                        Thread.Sleep(dalayTime2);
                    }
                    ReaderLog.Info("[OnshiAuth] GetConsentRecord retCode = " + string.Format("0x{0}", resultConsentRecord.RetCode.ToString("x8")));

                    // A consent failure clears mIdentifier and sends its code as the last possible
                    // error exit.
                    if (resultConsentRecord.RetCode != 0)
                    {
                        mIdentifier = "";
                        body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)resultConsentRecord.RetCode;
                        sendMsg.setMsgBody(body);
                        sendMsg4MainThread(sendMsg);

                        ReaderLog.Error(string.Format("[OnshiAuth] GetConsentRecord Not Success retCode={0}", body.retCode));
                        return rtn;
                    }
                    // 情報取得
                    var jsonCC = (OnshiAuthConsentRecordResponse)CommConvert.GetObjectFromJson(resultConsentRecord.Info, typeof(OnshiAuthConsentRecordResponse));
                    // A null parse result sends a general error; the consent flags stay unset in
                    // the body.
                    if (jsonCC == null)
                    {
                        sendGeneralErrorForMain();
                        ReaderLog.Error(string.Format("[OnshiAuth] GetConsentRecord is Illegal data. retCode={0}", body.retCode));
                        return rtn;
                    }
                    // The five consent flags are copied unchanged from the parsed JSON into the
                    // response.
                    body.inheritanceFlg = jsonCC.inheritanceFlg;
                    body.operationInfoConsFlg = jsonCC.operationInfoConsFlg;
                    body.diagnosisInfoConsFlg = jsonCC.diagnosisInfoConsFlg;
                    body.pharmConsFlg = jsonCC.pharmConsFlg;
                    body.healthConsFlg = jsonCC.healthConsFlg;
                    ReaderLog.Debug("" +
                                    string.Format("inheritanceFlg = {0}, operationInfoConsFlg = {1}, ", body.inheritanceFlg, body.operationInfoConsFlg) +
                                    string.Format("diagnosisInfoConsFlg = {0}, pharmConsFlg = {1}, healthConsFlg = {2}", body.diagnosisInfoConsFlg, body.pharmConsFlg, body.healthConsFlg));

                    // The final code is the authentication code, one of 0, 1, 5 or
                    // INVALID_CREDENTIALS, because any failing later step has already returned.
                    // For example, NoPinAuthAsync returning 1 with every lookup succeeding sends
                    // body.retCode 1.
                    body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)rtn.RetCode;
                    sendMsg.setMsgBody(body);
                    // Every return inside the task follows exactly one response, either this body
                    // or a general error.
                    sendMsg4MainThread(sendMsg);

                    return rtn;
                });
                // Runs only when the task throws, for example from a file read or an API call: the
                // flag is cleared and a general error sent. It does not run after a normal return
                // or a cancellation.
                mExecuteTask.ContinueWith(t =>
                {
                    icCardCheckFlg = false;
                    ReaderLog.Error(string.Format("Error in PIN no authentication request task. messeage = {0}", t.Exception));
                    sendGeneralErrorForMain();
                }, TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception ex)
            {
                // This catch covers only the synchronous part, such as getMsgBody, WaitRunningTask
                // and starting the task; exceptions inside the task go to the continuation above.
                ReaderLog.Error(string.Format("Error saving and writing PIN no authentication request processing. messeage = {0}", ex));
                sendGeneralErrorForMain();
            }
            // 0 means only that the request was handled here, not that authentication succeeded.
            return 0;
        }
   }
}
