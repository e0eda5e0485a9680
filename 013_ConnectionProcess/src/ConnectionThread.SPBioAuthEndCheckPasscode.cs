/*
 * Handles three requests from the main thread: biometric authentication followed by a chain of
 * record lookups, ending an SP check, and passcode verification. Each handler reads its request
 * body on the calling thread, then does the work on a background Task stored in mExecuteTask.
 * Every outcome is reported back with sendMsg4MainThread, sendGeneralErrorForMain or
 * sendErrorForMain. When mOnshiAuthDebugMode is set, each OnshiAuthApi call is replaced by
 * Configure values, local test files and a short sleep, and the code that follows is the same. The
 * handlers share the fields icCardCheckFlg, mIdentifier, mStaffID, bEjectDetectSP, mCancelToken
 * and mExecuteTask.
 */
using EvdeLio;
using OnshiAuth;
using System;
using System.Threading.Tasks;
using static EvdeLio.CommConst;

namespace ConnectionProcess
{
    /// <summary>
    /// ConnectionThreadClass
    /// </summary>
    internal partial class ConnectionThread : IDisposable
    {
        /// <summary>
        /// Start Processing Biometric Authentication Insurance Card Info Reference
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns>0</returns>
        internal int   F0214(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0214 Execute");
            try
            {
                // While a biometric call from an earlier F0214 is still waiting, the handler
                // refuses the new request and returns -1. This is the only path that does not
                // return 0. The flag is set and cleared inside the task body, so it guards only
                // the BioAuthAsyncSP stage and not the lookups that follow.
                if (icCardCheckFlg)
                {
                    ReaderLog.Info("Event Wait. icCardCheckFlg = {0}", icCardCheckFlg);
                    return -1;
                }

                // Runs before mExecuteTask is replaced by the new task below.
                WaitRunningTask();

                // The body is taken out of msg here, outside the lambda, because C# does not let a
                // lambda capture an in parameter. The lambda uses reqBody.prescriptionExecutionFlg
                // and reqBody.cisUsageFlg later to decide which optional lookups run.
                msgSPBioAuthMsgReq reqBody = new msgSPBioAuthMsgReq();
                msg.getMsgBody(ref reqBody);
                // Control passes through a fixed sequence: biometric auth, insured person name,
                // specific-disease flag, optional refill and prescription list, public expense
                // info, optional referral list, then consent record. The first failure sends a
                // reply and returns, so later steps do not run.
                mExecuteTask = Task.Run(async () =>
                {
                    CommMessage sendMsg = new CommMessage();
                    // The same body is used for every reply in this task. Its fields are filled
                    // step by step, so a failure reply still carries what earlier steps set. For
                    // example, if GetSpecificDiseasesCertificateInfoExists fails, the reply
                    // already holds the identifier and the name.
                    msgSPBioAuthMsgRes body = new msgSPBioAuthMsgRes();

                    // Renew Cancellation Token
                    mCancelToken.RenewBlockingCancellationTokenSource();

                    // Set before the possibly long biometric wait so that a second F0214 in that
                    // window hits the guard at the top. If the awaited call throws, this line is
                    // skipped, and the OnlyOnFaulted continuation below resets the flag.
                    icCardCheckFlg = true;
                    OnshiAuthResult retBioAuthResult;
                    if (!mOnshiAuthDebugMode)
                    {
                        // mReaderName and mPairReaderName identify the two readers used. The token
                        // comes from the source renewed just above, so a cancel issued for an
                        // earlier request does not end this one.
                        var task = OnshiAuthApi.BioAuthAsyncSP(mReaderName, mPairReaderName, mCancelToken.Token);
                        retBioAuthResult = await mCancelToken.RegisterTask(ref task);
                    }
                    else
                    {
                        // In debug mode the return code and InsuranceId come straight from
                        // Configure. A nonzero ONSHI_AUTH_DEBUG_AUTHASYNC_NULL_FLG forces a null
                        // InsuranceId so the null branch further down can be tested.
                        retBioAuthResult = new OnshiAuthResult();

                        retBioAuthResult.RetCode = Configure.ONSHI_AUTH_DEBUG_BIOAUTHASYNCSP_RESULT;
                        retBioAuthResult.InsuranceId = Configure.ONSHI_AUTH_DEBUG_BIOAUTHASYNCSP_INSURANCEID;
                        
                        if ( Configure.ONSHI_AUTH_DEBUG_AUTHASYNC_NULL_FLG != 0 )
                        {
                            retBioAuthResult.InsuranceId = null;
                        }

                        // Zero or negative delays are raised to 1 before the sleep. For example,
                        // both 0 and -5 become 1.
                        int delaySec = Configure.ONSHI_AUTH_DEBUG_BIOAUTHASYNCSP_DELAYTIME;
                        if (delaySec <= 0)
                        {
                            delaySec = 1;
                        }
                        ReaderLog.Info("Wait Response of BioAuthAsyncSP... DelayTime:{0}", delaySec);
                        System.Threading.Thread.Sleep(delaySec);
                    }
                    // Cleared as soon as the biometric call returns, on both the real and the
                    // debug path. This happens before the result is checked.
                    icCardCheckFlg = false;

                    // The code is formatted as eight lowercase hex digits. For example, a RetCode
                    // of 26 is logged as 0x0000001a.
                    string sCode = string.Format("0x{0}", retBioAuthResult.RetCode.ToString("x8"));
                    ReaderLog.Info("[OnshiAuth] BioAuthAsyncSP retCode = {0}", sCode);

                    // A cancel code is sent back as the reply's retCode, with no other fields, and
                    // ends the task.
                    if( (uint)DEF_CONNECTION_RESULT_CODE.CANCEL == retBioAuthResult.RetCode)
                    {
                        ReaderLog.Info("[OnshiAuth] BioAuthAsyncSP cancel");
                        body.retCode = (DEF_CONNECTION_RESULT_CODE)retBioAuthResult.RetCode;

                        sendMsg.setMsgBody(body);
                        sendMsg4MainThread(sendMsg);
                        return retBioAuthResult;
                    }

                    // Three codes let processing continue: 0, 1 and
                    // USER_CERTIFICATE_INVALIDATION_CREDENTIALS_VALID. body.retCode is set here
                    // first, so a continuing non-zero code such as 1 stays in the final reply
                    // unless a later failure overwrites it.
                    body.retCode = (DEF_CONNECTION_RESULT_CODE)retBioAuthResult.RetCode;
                    if (0 != retBioAuthResult.RetCode &&
                        1 != retBioAuthResult.RetCode &&
                        (uint)DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_INVALIDATION_CREDENTIALS_VALID != retBioAuthResult.RetCode)
                    {
                        ReaderLog.Error("[OnshiAuth] BioAuthAsyncSP Not Success");

                        body.retCode = (DEF_CONNECTION_RESULT_CODE)retBioAuthResult.RetCode;

                        sendMsg.setMsgBody(body);
                        sendMsg4MainThread(sendMsg);
                        return retBioAuthResult;
                    }
                    // A success code without an InsuranceId cannot drive the lookups below, which
                    // all take it as their key. So a general error is sent instead of the body
                    // reply.
                    if (retBioAuthResult.InsuranceId == null)
                    {
                        ReaderLog.Error("[OnshiAuth] BioAuthAsyncSP InsuranceId is null");
                        sendGeneralErrorForMain();
                        return retBioAuthResult;
                    }
                    // The identifier goes both into the reply and into mIdentifier. mIdentifier is
                    // reset to an empty string only on the refill, public-expense and consent
                    // failure paths further down.
                    body.identifier = retBioAuthResult.InsuranceId;
                    // Save identifier
                    mIdentifier = retBioAuthResult.InsuranceId;

                    ReaderLog.Info("[OnshiAuth] execute GetInsuredPersonName InsuranceId = {0}", retBioAuthResult.InsuranceId);
                    string name = null;
                    uint sRetCode;
                    // GetInsuredPersonName is synchronous. It returns its code and writes the name
                    // through the out parameter.
                    if (!mOnshiAuthDebugMode)
                    {
                        sRetCode = OnshiAuthApi.GetInsuredPersonName(mReaderName, retBioAuthResult.InsuranceId, out name);                       
                    }
                    else
                    {
                        // A nonzero ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NULL sets the debug name
                        // to null, which exercises the null-to-empty step just below.
                        sRetCode = Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_RESULT;
                        name = Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NAME;
                        if (Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NULL != 0)
                        {
                            name = null;
                        }
                    }
                    ReaderLog.Info("[OnshiAuth] GetInsuredPersonName retCode = {0}", string.Format("0x{0}", sRetCode.ToString("x8")));

                    // A null name is made empty here. The return code is checked first, so a
                    // failing code is reported even when the name is also missing.
                    if (string.IsNullOrEmpty(name))
                    {
                        ReaderLog.Debug("[OnshiAuth] GetInsuredPersonName name is null");
                        name = string.Empty;
                    }

                    // Any code other than SUCCESS is copied into the reply's retCode. The reply is
                    // sent with the identifier already set, but without a name.
                    if (sRetCode != (uint)DEF_CONNECTION_RESULT_CODE.SUCCESS)
                    {
                        ReaderLog.Error("[OnshiAuth] GetInsuredPersonName Not Success");
                        body.retCode = (DEF_CONNECTION_RESULT_CODE)sRetCode;

                        sendMsg.setMsgBody(body);
                        sendMsg4MainThread(sendMsg);
                        return retBioAuthResult;
                    }

                    // 書き込みデータ整形
                    if (!(name is null))
                    {
                        // The name is passed through trimingName before it is stored in the reply.
                        name = trimingName(name);
                        body.name = name;
                    }
                    else
                    {
                        ReaderLog.Error("[OnshiAuth] GetInsuredPersonName name is null");
                        sendGeneralErrorForMain();
                        return retBioAuthResult;
                    }

                    bool specificDiseasesCertificateInfo = false;
                    ReaderLog.Info("[OnshiAuth] execute GetSpecificDiseasesCertificateInfoExists InsuranceId = {0}", retBioAuthResult.InsuranceId);
                    if (!mOnshiAuthDebugMode)
                    {
                        // The out value tells whether a specific-disease certificate exists for
                        // the InsuranceId. It is read only when the code is SUCCESS.
                        sRetCode = OnshiAuthApi.GetSpecificDiseasesCertificateInfoExists(mReaderName, retBioAuthResult.InsuranceId, out specificDiseasesCertificateInfo);
                    }
                    else
                    {
                        sRetCode = Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_RESULT;
                        specificDiseasesCertificateInfo = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_SPECIFICDISEASESCERTIFICATEINFO);
                    }
                    ReaderLog.Info("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists retCode = {0}", string.Format("0x{0}", sRetCode.ToString("x8")));
                    ReaderLog.Debug("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists specificDiseasesCertificateInfo = {0}", specificDiseasesCertificateInfo);

                    // On failure the reply carries the identifier and name but no specialInfoFlag.
                    if (sRetCode != (uint)DEF_CONNECTION_RESULT_CODE.SUCCESS)
                    {
                        ReaderLog.Error("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists Not Success");
                        body.retCode = (DEF_CONNECTION_RESULT_CODE)sRetCode;

                        sendMsg.setMsgBody(body);
                        sendMsg4MainThread(sendMsg);
                        return retBioAuthResult;
                    }
                    // The bool is sent as an int: true becomes 1 and false becomes 0.
                    body.specialInfoFlag = specificDiseasesCertificateInfo ? 1 : 0;

                    // The refill check and prescription list run only when the request set
                    // prescriptionExecutionFlg. Otherwise body.prescriptions is left unset and
                    // processing goes straight to the public expense step.
                    if (reqBody.prescriptionExecutionFlg == true)
                    {
                        //Prescription Availability Check Start

                        bool refillRegPreInfo = false;
                        if (!mOnshiAuthDebugMode)
                        {
                            // The out value becomes refillNoSupportedDispFlg in the reply once the
                            // code is SUCCESS.
                            sRetCode = OnshiAuthApi.GetRefillPrescriptionInfo(mReaderName, retBioAuthResult.InsuranceId, out refillRegPreInfo);
                        }
                        else
                        {
                            sRetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_RESULT;
                            refillRegPreInfo = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO);

                            // The same clamp as the other debug delays applies: a configured value
                            // of 0 or less becomes 1.
                            int delaySec = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_DELAYTIME;
                            if (delaySec <= 0) { delaySec = 1; }
                            ReaderLog.Info(string.Format("Wait Response of Get Refill Prescription.. Delay Time:{0}", delaySec));
                            System.Threading.Thread.Sleep(delaySec);
                        }
                        ReaderLog.Info("[OnshiAuth] GetRefillPrescriptionInfo retCode = " + string.Format("0x" + sRetCode.ToString("x8")));
                        ReaderLog.Debug(string.Format("[OnshiAuth] GetRefillPrescriptionInfo specificDiseasesCertificateInfo = {0}", refillRegPreInfo));

                        // This failure path, unlike the name and disease-flag failures above, also
                        // resets mIdentifier to an empty string.
                        if (sRetCode != (uint)DEF_CONNECTION_RESULT_CODE.SUCCESS)
                        {
                            ReaderLog.Error("[OnshiAuth] GetRefillPrescriptionInfo Not Success");
                            // Clear Identifier
                            mIdentifier = "";

                            body.retCode = (DEF_CONNECTION_RESULT_CODE)sRetCode;

                            sendMsg.setMsgBody(body);
                            sendMsg4MainThread(sendMsg);
                            return retBioAuthResult;
                        }
                        body.refillNoSupportedDispFlg = refillRegPreInfo;
                        // Created before the branch so that the debug path, which has no API call,
                        // can still fill Info and reach the shared JSON parsing below.
                        OnshiAuthPrescriptionList retPrescriptionList = new OnshiAuthPrescriptionList();

                        // Prescription Availability Check End

                        // Get Prescription List Start
                        msgGetPrescriptionMsgRes resBody = new msgGetPrescriptionMsgRes();
                        if (!mOnshiAuthDebugMode)
                        {
                            retPrescriptionList = OnshiAuthApi.GetPrescriptionList(mReaderName, retBioAuthResult.InsuranceId);

                            // Only the real API path checks the list's RetCode. The debug path
                            // reads a file and never sets or checks a return code.
                            if (retPrescriptionList.RetCode != (uint)DEF_CONNECTION_RESULT_CODE.SUCCESS)
                            {
                                ReaderLog.Error("[OnshiAuth] GetPrescriptionList Not Success");
                                body.retCode = (DEF_CONNECTION_RESULT_CODE)retPrescriptionList.RetCode;

                                sendMsg.setMsgBody(body);
                                sendMsg4MainThread(sendMsg);
                                return retBioAuthResult;
                            }
                        }
                        else
                        {
                            // The debug prescription JSON is read in full from the configured path
                            // as UTF-8. If the file does not exist, Info keeps whatever the new
                            // OnshiAuthPrescriptionList holds, and parsing still runs.
                            string infoPath = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_INFO_PATH;
                            if (System.IO.File.Exists(infoPath))
                            {
                                ReaderLog.Debug("[debug] Json変換します");
                                var streamReader = new System.IO.StreamReader(infoPath, System.Text.Encoding.GetEncoding("utf-8"));

                                retPrescriptionList.Info = streamReader.ReadToEnd();

                                int delaySec = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
                                if (delaySec <= 0) { delaySec = 1; }
                                ReaderLog.Debug(string.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", delaySec));
                                System.Threading.Thread.Sleep(delaySec);
                            }
                        }

                        // Info is converted into OnshiAuthPrescriptionResponse. A null result is
                        // treated as malformed data and ends the task with a general error rather
                        // than a body reply.
                        var jsonData = (DataModel.OnshiAuthPrescriptionResponse)CommConvert.GetObjectFromJson(retPrescriptionList.Info, typeof(DataModel.OnshiAuthPrescriptionResponse));

                        if (jsonData == null)
                        {
                            sendGeneralErrorForMain();
                            // body.retCode logged here is the code left from the biometric step,
                            // since every step in between succeeded.
                            ReaderLog.Error(string.Format("[OnshiAuth] GetPrescriptionList is Illegal data. retCode={0}", body.retCode));
                            return retBioAuthResult;
                        }

                        // Each entry is copied field by field into a Prescription with selected
                        // set to false, then logged. An empty prescriptionList gives an empty list
                        // in the reply.
                        foreach (var info in jsonData.prescriptionList)
                        {
                            Prescription data = new Prescription();
                            data.id = info.id;
                            data.date = info.date;
                            data.medicalInstitutionName = info.medicalInstitutionName;
                            data.subject = info.subject;
                            data.expireKbn = info.expireKbn;
                            data.selected = false;

                            resBody.prescriptions.Add(data);
                            ReaderLog.Info("getPresccriptionList: id=" + data.id +
                                ", date=" + data.date +
                                ", medicalInstitutionName=" + data.medicalInstitutionName +
                                ", subject=" + data.subject + ", "
                                + "expireKbn=" + data.expireKbn + ", selected=" + data.selected);
                        }
                        // The list built inside resBody is handed to the reply. resBody serves
                        // only as the container it is built in.
                        body.prescriptions = resBody.prescriptions;
                        // Get Prescription List End
                    }


                    //
                    // Public Expense Info Availability Check Start
                    //
                    bool dispPublicExpenseInfo = false;
                    // Starts as an empty string, so the parse below receives an empty string when
                    // the debug test file is missing.
                    string expenseInfo = "";
                    ReaderLog.Info("[OnshiAuth] execute GetPublicExpenseInfoExists InsuranceId = " + retBioAuthResult.InsuranceId);
                    if (!mOnshiAuthDebugMode)
                    {
                        // A single call returns the code, the display flag and the subsidy JSON
                        // through two out parameters.
                        sRetCode = OnshiAuthApi.GetPublicExpenseInfoExists(mReaderName, retBioAuthResult.InsuranceId, out dispPublicExpenseInfo, out expenseInfo);
                    }
                    else
                    {
                        // The debug path reads the subsidy JSON from a test file. It uses the
                        // prescription delay value, and it sets the return code and flag from
                        // Configure whether or not the file exists.
                        string infoPath = Configure.DEF_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO2_PATH;
                        if (System.IO.File.Exists(infoPath))
                        {
                            ReaderLog.Debug("[debug] Json変換します");
                            var streamReader = new System.IO.StreamReader(infoPath, System.Text.Encoding.GetEncoding("utf-8"));
                            expenseInfo = streamReader.ReadToEnd();
                            streamReader.Close();
                            int delaySec = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
                            if (delaySec <= 0) { delaySec = 1; }
                            ReaderLog.Debug(string.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", delaySec));
                            System.Threading.Thread.Sleep(delaySec);
                        }
                        else
                        {
                            ReaderLog.Debug("[debug] テストデータがありません。 : {0}", infoPath);
                        }

                        sRetCode = Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_RESULT;
                        dispPublicExpenseInfo = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO);
                    }
                    ReaderLog.Info("[OnshiAuth] GetPublicExpenseInfoExists retCode = {0}, publicExpenseInfo = {1}", string.Format("0x" + sRetCode.ToString("x8")), dispPublicExpenseInfo);
                    // This block runs on success and the else branch handles failure, the reverse
                    // of the other steps, which return early on failure.
                    if (sRetCode == (uint)DEF_CONNECTION_RESULT_CODE.SUCCESS)
                    {
                        body.publicExpenseInfoDispFlg = dispPublicExpenseInfo;
                        // The JSON is parsed only after the display flag is stored. A parse
                        // failure sends a general error, so that flag is not delivered.
                        var jsonData = (DataModel.OnshiAuthSubsidyResponse)CommConvert.GetObjectFromJson(expenseInfo, typeof(DataModel.OnshiAuthSubsidyResponse));
                        if (jsonData == null)
                        {
                            sendGeneralErrorForMain();
                            ReaderLog.Error(string.Format("[OnshiAuth] GetPublicExpenseInfoExists is Illegal data. retCode={0}", body.retCode));
                            return retBioAuthResult;
                        }

                        // Contact OnshiAuthSubsidyResponse.cs for expenseData 
                        System.Collections.Generic.List<MedicalExpenseSubsidy> ownBurdenList = new System.Collections.Generic.List<MedicalExpenseSubsidy>();
                        // Each subsidy maps id to subsidyID, name to medicalExpenseSubsidyName and
                        // shortenedName to abbreviation, and starts unselected.
                        foreach (var ownBurden in jsonData.medicalExpenseSubsidyList)
                        {
                            MedicalExpenseSubsidy medicalExpenseSubsidy = new MedicalExpenseSubsidy();
                            medicalExpenseSubsidy.subsidyID = ownBurden.id;
                            medicalExpenseSubsidy.medicalExpenseSubsidyName = ownBurden.name;
                            medicalExpenseSubsidy.abbreviation = ownBurden.shortenedName;
                            medicalExpenseSubsidy.selected = false;

                            ownBurdenList.Add(medicalExpenseSubsidy);
                            ReaderLog.Info("getPublicExpenseInfoList: id=" + medicalExpenseSubsidy.subsidyID + ", name=" + medicalExpenseSubsidy.medicalExpenseSubsidyName + ", abbreviation=" + medicalExpenseSubsidy.abbreviation);
                        }
                        body.medicalExpenseSubsidyList = ownBurdenList;
                    }
                    else
                    {
                        ReaderLog.Error("[OnshiAuth] GetPublicExpenseInfoExists Not Success");
                        // Clear Identifier
                        mIdentifier = "";

                        body.retCode = (DEF_CONNECTION_RESULT_CODE)sRetCode;

                        sendMsg.setMsgBody(body);
                        sendMsg4MainThread(sendMsg);
                        return retBioAuthResult;
                    }
                    // Public Expense Info Availability Check End

                    OnshiAuthReferralList retReferralList = new OnshiAuthReferralList();

                    // Referral List Settig Start
                    var staticCisUsageFlg = reqBody.cisUsageFlg;
                    // Created whether or not the flag is set, because body.referrals is assigned
                    // from it on both paths.
                    msgGetReferralMsgRes referralBody = new msgGetReferralMsgRes();
                    // The referral list is fetched only when the request's cisUsageFlg is true.
                    if (staticCisUsageFlg == true)
                    {
                        if (!mOnshiAuthDebugMode)
                        {
                            retReferralList = OnshiAuthApi.GetReferralList(mReaderName, retBioAuthResult.InsuranceId);
                        }
                        else
                        {
                            string referralListPath = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_INFO;
                            // In debug mode the return code is set before the file check, so a
                            // missing referral file still passes the code check. Info then keeps
                            // the default of the new OnshiAuthReferralList.
                            retReferralList.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_RESULT;
                            if (System.IO.File.Exists(referralListPath))
                            {
                                ReaderLog.Debug("[debug] Json変換します");
                                var streamReader = new System.IO.StreamReader(referralListPath, System.Text.Encoding.GetEncoding("utf-8"));
                                string strReferralInfo = streamReader.ReadToEnd();

                                retReferralList.Info = strReferralInfo;

                                streamReader.Close();
                                int delaySec = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_DELAYTIME;
                                if (delaySec <= 0) { delaySec = 1; }
                                ReaderLog.Debug(string.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", delaySec));
                                System.Threading.Thread.Sleep(delaySec);
                            }
                        }

                        string stRetCode = string.Format("0x{0}", retReferralList.RetCode.ToString("x8"));
                        ReaderLog.Info("[OnshiAuth] GetReferralList retCode = {0}", stRetCode);

                        // A failed referral lookup ends the task with the code in the reply, but
                        // it leaves mIdentifier as it is.
                        if (retReferralList.RetCode != (uint)DEF_CONNECTION_RESULT_CODE.SUCCESS)
                        {
                            body.retCode = (DEF_CONNECTION_RESULT_CODE)retReferralList.RetCode;

                            sendMsg.setMsgBody(body);
                            sendMsg4MainThread(sendMsg);
                            ReaderLog.Error(string.Format("[OnshiAuth] GetReferralList Not Success retCode={0}", body.retCode));
                            return retBioAuthResult;
                        }

                        // The same null-means-malformed rule as the other JSON steps applies here.
                        // It ends with a general error.
                        var jsonData = (DataModel.OnshiAuthReferralResponse)CommConvert.GetObjectFromJson(retReferralList.Info, typeof(DataModel.OnshiAuthReferralResponse));
                        if (jsonData == null)
                        {
                            sendGeneralErrorForMain();
                            ReaderLog.Error(string.Format("[OnshiAuth] GetReferralList is Illegal data. retCode={0}", body.retCode));
                            return retBioAuthResult;
                        }

                        // Write the referral information for the display
                        foreach (var info in jsonData.referralList)
                        {
                            // Referrals carry id, date, institution name and subject only. Unlike
                            // prescriptions, they have no expireKbn or selected field.
                            Referral data = new Referral();
                            data.id = info.id;
                            data.date = info.date;
                            data.medicalInstitutionName = info.medicalInstitutionName;
                            data.subject = info.subject;

                            referralBody.referrals.Add(data);
                            ReaderLog.Info("getReferralList: id=" + data.id +
                                ", date=" + data.date +
                                ", medicalInstitutionName=" + data.medicalInstitutionName +
                                ", subject=" + data.subject);
                        }
                    }
                    else
                    {
                        ReaderLog.Info("CISUsageFlg is false, GetReferralList is not executed.");
                    }

                    // Runs on both paths. When cisUsageFlg is false, the reply gets the referrals
                    // held by the freshly created msgGetReferralMsgRes.
                    body.referrals = referralBody.referrals;
                    // Referral List Settig End

                    //
                    // Constraint Consent Information Start
                    //
                    OnshiAuthConsentRecordInfo retConsentRecordInfo = new OnshiAuthConsentRecordInfo();

                    ReaderLog.Info("[OnshiAuth] execute GetConsentRecord InsuranceId = " + retBioAuthResult.InsuranceId);
                    // The consent record step always runs, whatever the request flags are. It is
                    // the last call before the full reply.
                    if (!mOnshiAuthDebugMode)
                    {
                        retConsentRecordInfo = OnshiAuthApi.GetConsentRecord(mReaderName, retBioAuthResult.InsuranceId);
                    }
                    else
                    {
                        // Debug mode takes the consent JSON text straight from a Configure value
                        // rather than from a file.
                        retConsentRecordInfo.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_RESULT;
                        retConsentRecordInfo.Info = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_INFO;

                        int delaySec = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_DELAYTIME;
                        if (delaySec <= 0) { delaySec = 1; }
                        ReaderLog.Info("Wait Response of GetConsentRecord... DelayTime:{0}", delaySec);
                        System.Threading.Thread.Sleep(delaySec);
                    }

                    ReaderLog.Info("[OnshiAuth] GetConsentRecord retCode = " + string.Format("0x" + retConsentRecordInfo.RetCode.ToString("x8")));

                    // On failure the identifier is reset, and the reply keeps everything gathered
                    // by the earlier steps.
                    if (retConsentRecordInfo.RetCode != (uint)DEF_CONNECTION_RESULT_CODE.SUCCESS)
                    {
                        // Clear Identifier
                        mIdentifier = "";

                        body.retCode = (DEF_CONNECTION_RESULT_CODE)retConsentRecordInfo.RetCode;

                        sendMsg.setMsgBody(body);
                        sendMsg4MainThread(sendMsg);
                        ReaderLog.Error(string.Format("[OnshiAuth] GetConsentRecord Not Success retCode={0}", body.retCode));
                        return retBioAuthResult;
                    }

                    var response = (DataModel.OnshiAuthConsentRecordResponse)CommConvert.GetObjectFromJson(retConsentRecordInfo.Info, typeof(DataModel.OnshiAuthConsentRecordResponse));
                    if(response == null){
                        sendGeneralErrorForMain();
                        ReaderLog.Error(string.Format("[OnshiAuth] GetConsentRecord is Illegal data. retCode={0}", body.retCode));
                        return retBioAuthResult;
                    }

                    // Five consent flags are copied one for one from the parsed response into the
                    // reply.
                    body.inheritanceFlg = response.inheritanceFlg;
                    body.operationInfoConsFlg = response.operationInfoConsFlg;
                    body.diagnosisInfoConsFlg = response.diagnosisInfoConsFlg;
                    body.pharmConsFlg = response.pharmConsFlg;
                    body.healthConsFlg = response.healthConsFlg;

                    ReaderLog.Info($"inheritanceFlg = {body.inheritanceFlg}, operationInfoConsFlg = {body.operationInfoConsFlg}, " +
                        $"diagnosisInfoConsFlg = {body.diagnosisInfoConsFlg}, pharmConsFlg = {body.pharmConsFlg}, healthConsFlg = {body.healthConsFlg}");

                    // This is the only path that sends a reply with every step completed. Each of
                    // the other sendMsg4MainThread calls above comes from an early return.
                    sendMsg.setMsgBody(body);
                    sendMsg4MainThread(sendMsg);
                    return retBioAuthResult;
                });
                // This continuation handles exceptions thrown inside the task. It runs only when
                // the task faults, clears icCardCheckFlg in case the throw happened during the
                // biometric wait, and sends a general error.
                mExecuteTask.ContinueWith(t =>
                {
                    icCardCheckFlg = false;
                    ReaderLog.Error(string.Format("Error in face recognition request processing task. messeage = {0}", t.Exception));
                    sendGeneralErrorForMain();
                }, TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception e)
            {
                // Catches only exceptions from the synchronous part, meaning WaitRunningTask, the
                // body read and scheduling. Exceptions inside the task go to the continuation
                // above.
                ReaderLog.Error(string.Format("Error saving and writing PIN no authentication first time request processing. messeage = {0}", e));
                sendGeneralErrorForMain();
            }

            // 0 is returned even when the catch block ran, because the error has already been
            // reported to the main thread.
            return 0;
        }

        /// <summary>
        ///Start EndCheckSP processing of biometric authentication.
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns>0</returns>
        internal int   F0215(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0215 Execute");
            try
            {
                // As in F0214, this runs before mExecuteTask is replaced. This handler has no
                // icCardCheckFlg guard.
                WaitRunningTask();

                // No OnlyOnFaulted continuation is attached here, so an exception thrown inside
                // this task is not passed to sendGeneralErrorForMain by this method.
                mExecuteTask = Task.Run(() =>
                {
                    // bEjectDetectSP is set to true as the task starts, before EndCheckSP is
                    // called, and no code here sets it back.
                    bEjectDetectSP = true;
                    ReaderLog.Info($"bEjectDetectSP = {bEjectDetectSP}");

                    CommMessage sendMsg = new CommMessage();
                    OnshiAuthResult retBioAuthResult = new OnshiAuthResult();
                    if (!mOnshiAuthDebugMode)
                    {
                        retBioAuthResult.RetCode = OnshiAuthApi.EndCheckSP(mReaderName, mPairReaderName);
                    }
                    else
                    {
                        // A debug result equal to ONSHI_AUTH_DEBUG_COMBINED_TEST is not used as a
                        // result. It triggers the real EndCheckSP call instead, so debug mode can
                        // be mixed with real hardware for this step.
                        retBioAuthResult.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_ENDCHECKSP_RESULT;
                        if(retBioAuthResult.RetCode == Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST){
                            //代理処理
                            ReaderLog.Debug("<!>Combined Test Mode. OnshiAuthApi.EndCheckSP() Call.");
                            retBioAuthResult.RetCode = OnshiAuthApi.EndCheckSP(mReaderName, mPairReaderName);
                        }
                    }
                    // The code is logged as eight-digit hex, for example 7 becomes 0x00000007.
                    ReaderLog.Info("[OnshiAuth] EndCheckSP retCode = " + string.Format("0x"+retBioAuthResult.RetCode.ToString("x8")));

                    // Three codes count as a normal end: 0, 7 and NOT_BEING_MONITORED. Any other
                    // code is sent as NFC_SP_ERROR, with a message code mapped from the connection
                    // result and a fixed detail of "001".
                    if (0 != retBioAuthResult.RetCode &&
                        7 != retBioAuthResult.RetCode &&
                        (uint)DEF_CONNECTION_RESULT_CODE.NOT_BEING_MONITORED != retBioAuthResult.RetCode)   // ユーザアクションの不正を追加
                    {
                        ReaderLog.Info("[OnshiAuth] EndCheckSP Not Success");

                        // ERROR
                        sendErrorForMain(DEF_ERROR_CODE.NFC_SP_ERROR,
                            CommConst.getOnshiAuthSPResCode2MessageCode((DEF_CONNECTION_RESULT_CODE)retBioAuthResult.RetCode),
                            (DEF_CONNECTION_RESULT_CODE)retBioAuthResult.RetCode,
                            "001");
                        // The task returns 0 on both paths, so the outcome reaches the main thread
                        // only through the message sent.
                        return 0;
                    }
                    // Send Main-Process Message(Normal Action Reply)
                    sendMsg.setMsgHead(CommMessage.DEF_MSGID_STOP_MONITORING_SP_RES);  // evtSSLReaderEjectDetectSPRes
                    // The success reply is a header only. No body is set, so its message ID alone
                    // tells the main thread that monitoring stopped.
                    sendMsg4MainThread(sendMsg); 

                    return 0;
                });
            }
            catch (Exception e)
            {
                ReaderLog.Error(string.Format("Error saving and writing PIN no authentication first time request processing. messeage = {0}", e));
                sendGeneralErrorForMain();
            }

            return 0;
        }

        /// <summary>
        ///Start processing of biometric authentication PIN number authentication.
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns>0</returns>
        internal int F0016(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0016 Execute");
            try
            {
                WaitRunningTask();

                // As in F0214, the body is read before the lambda because the in parameter msg
                // cannot be captured.
                msgPasscodeVerificationMsgReq reqBody = new msgPasscodeVerificationMsgReq();
                msg.getMsgBody(ref reqBody);
                // There is no continuation here either. A throw inside the task does not produce
                // an error message from this method.
                mExecuteTask = Task.Run(async () =>
                {
                    // Renew Cancellation Token
                    mCancelToken.RenewBlockingCancellationTokenSource();

                    CommMessage sendMsg = new CommMessage();
                    msgPasscodeVerificationMsgRes body = new msgPasscodeVerificationMsgRes();
                    OnshiAuthResult ret = new OnshiAuthResult();
                    OnshiPasscodeVerificationInfo retInfo = new OnshiPasscodeVerificationInfo();
                    // The PIN entered on the request is passed to the API unchanged. Its format is
                    // not checked here.
                    string inputPin = reqBody.inputPin;
                    if (!mOnshiAuthDebugMode)
                    {
                        var task = OnshiAuthApi.PasscodeVerificationAsync(mReaderName, inputPin, mCancelToken.Token);
                        retInfo = await mCancelToken.RegisterTask(ref task);
                    }
                    else
                    {
                        // Debug mode supplies both the code and the staff ID from Configure.
                        retInfo.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_PASSCODEVERIFY_RESULT;
                        retInfo.staffId = Configure.DEF_ONSHI_AUTH_DEBUG_PASSCODEVERIFY_STAFFID;

                        int delaySec = Configure.ONSHI_AUTH_DEBUG_PASSCODEVERIFY_DELAYTIME;
                        if (delaySec <= 0) { delaySec = 1; }
                        ReaderLog.Info("Wait Response of PasscodeVerificationAsync... DelayTime:{0}", delaySec);
                        System.Threading.Thread.Sleep(delaySec);
                    }
                    ReaderLog.Info("[OnshiAuth] PasscodeVerificationAsync retCode = " + string.Format("0x" + retInfo.RetCode.ToString("x8")));

                    // Healthcare Professional Identification/Qualification Certificate Verified.
                    if (0 == retInfo.RetCode || (uint)DEF_CONNECTION_RESULT_CODE.SUCCESS_NOT_PASSCODE_VERIFY == retInfo.RetCode)
                    {
                        // Two codes count as verified: 0 and SUCCESS_NOT_PASSCODE_VERIFY. Only
                        // these store retInfo.staffId into mStaffID, so a failed attempt leaves
                        // any earlier value in place.
                        body.retcode = (DEF_CONNECTION_RESULT_CODE)retInfo.RetCode;
                        mStaffID = retInfo.staffId;
                        ReaderLog.Info("StaffID Registered.");
                    }
                    // Failed to Verified
                    else
                    {
                        ReaderLog.Info("[OnshiAuth] PasscodeVerify Not Success");
                        // On failure the code is sent back as is, and mStaffID is left unchanged.
                        body.retcode = (DEF_CONNECTION_RESULT_CODE)retInfo.RetCode;
                    }

                    // One reply is sent on both paths. It carries only retcode, and the staff ID
                    // stays in mStaffID.
                    sendMsg.setMsgBody(body);
                    sendMsg4MainThread(sendMsg);


                    // The task's result is the OnshiAuthResult created at the start. The
                    // verification outcome reaches the main thread only through the reply.
                    return ret;
                });
            }
            catch (Exception e)
            {
                ReaderLog.Error(string.Format("Error saving and writing PIN no authentication first time request processing. messeage = {0}", e));
                sendGeneralErrorForMain();
            }
            return 0;
        }
    }
}
