/*
 * Handles a PIN authentication request. The request is refused while icCardCheckFlg is set;
 * otherwise a background task runs the PIN check through OnshiAuthApi, or through Configure values
 * when mOnshiAuthDebugMode is on. It then gathers the insured person's name, the specific-disease
 * flag, an optional prescription list, public expense subsidies, an optional referral list and
 * consent flags into one msgPINAuthMsgRes. Each step's return code is checked in turn. The first
 * failure sends that code, or a general error for missing or unparsable data, to the main thread
 * and ends the task. The task's OnshiAuthResult is kept in mExecuteTask, and mIdentifier holds the
 * insurance id between calls.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using EvdeLio;
using OnshiAuth;
using System.IO;
using Convert = System.Convert;

namespace ConnectionProcess
{
    using ConnectionProcess.DataModel;
    using OpenCvSharp.XImgProc;
    using OpenCvSharp;
    using OpenCvSharp.Extensions;

    partial class ConnectionThread : IDisposable
    {
        /// <summary>
        /// Returns -1 when the request is refused because icCardCheckFlg is set, and 0 in every
        /// other case, including after the catch block below. A 0 only means the work was started
        /// or failed during setup. The real outcome reaches the main thread later as a message,
        /// either sent from the task or sent by sendGeneralErrorForMain.
        /// </summary>
        internal int F0104(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("execute.");

            try
            {
                //IC読取中は、受付けない
                if (icCardCheckFlg)
                {
                    // The flag is set inside the task while PinAuthAsync is pending. A request
                    // arriving in that window gets -1 here and no response message at all.
                    ReaderLog.Info("Event Wait. icCardCheckFlg = {0}", icCardCheckFlg);
                    return -1;
                }

                // This call comes before mExecuteTask is reassigned below, so the previous task
                // reference is still in place while it runs.
                WaitRunningTask();

                //Pinコードを取得する
                msgPINAuthMsgReq reqBody = new msgPINAuthMsgReq();
                // The body is decoded here, outside the lambda, because msg is an in parameter and
                // C# does not allow in parameters to be used inside a lambda. The task works only
                // on the captured reqBody.
                msg.getMsgBody(ref reqBody);
                mExecuteTask = Task.Run(
                    async () =>
                    {
                        CommMessage sendMsg = new CommMessage();
                        msgPINAuthMsgRes body = new msgPINAuthMsgRes();
                        // The cancellation source is renewed for every request, before its Token
                        // is handed to PinAuthAsync.
                        mCancelToken.RenewBlockingCancellationTokenSource();
                        string pinCode = reqBody.inputPin;
                        // The flag stays set only while the PIN check itself is pending. It is
                        // cleared again at the line after the check returns.
                        icCardCheckFlg = true;
                        OnshiAuthResult resPinAuth;
                        if (!mOnshiAuthDebugMode)
                        {
                            Task<OnshiAuthResult> pinAuthTask = OnshiAuthApi.PinAuthAsync(mReaderName, pinCode, mCancelToken.Token);
                            // The awaited result comes back through mCancelToken.RegisterTask
                            // rather than from pinAuthTask directly.
                            resPinAuth = await mCancelToken.RegisterTask(ref pinAuthTask);
                        }
                        else
                        {
                            resPinAuth = new OnshiAuthResult();
                            resPinAuth.RetCode = Configure.ONSHI_AUTH_DEBUG_PINAUTHASYNC_RESULT;
                            // Debug mode builds the result from Configure values, and no call is
                            // made to OnshiAuthApi.
                            resPinAuth.InsuranceId = Configure.ONSHI_AUTH_DEBUG_PINAUTHASYNC_INSURANCEID;

                            // A nonzero flag forces a null InsuranceId, so the null branch further
                            // down can be exercised without a real reader.
                            if (Configure.ONSHI_AUTH_DEBUG_AUTHASYNC_NULL_FLG != 0)
                            {
                                resPinAuth.InsuranceId = null;
                            }
                            int delayTime = Configure.ONSHI_AUTH_DEBUG_PINAUTHASYNC_DELAYTIME;
                            // The configured delay is clamped to at least 1 ms, so 0 or -5 both
                            // become 1. Thread.Sleep blocks the pool thread running this task
                            // rather than awaiting.
                            if (delayTime <= 0)
                            {
                                delayTime = 1;
                            }
                            ReaderLog.Info("Wait Response of PinAuthAsync... DelayTime:{0}", delayTime);
                            System.Threading.Thread.Sleep(delayTime);
                        }
                        // If PinAuthAsync throws, this line is skipped. In that case the
                        // OnlyOnFaulted continuation below is what clears the flag.
                        icCardCheckFlg = false;
                        // The x8 format gives eight lowercase hex digits, so a RetCode of 26 is
                        // logged as 0x0000001a.
                        string retCode_Tmp = string.Format("0x{0}", resPinAuth.RetCode.ToString("x8"));
                        ReaderLog.Info("[OnshiAuth] PinAuthAsync retCode = {0}", retCode_Tmp);

                        // A cancel result is passed straight back with the cancel code. None of
                        // the later lookups run.
                        if ((uint)CommConst.DEF_CONNECTION_RESULT_CODE.CANCEL == resPinAuth.RetCode)
                        {
                            ReaderLog.Info("[OnshiAuth] PinAuthAsync cancel");
                            body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)resPinAuth.RetCode;
                            sendMsg.setMsgBody(body);
                            sendMsg4MainThread(sendMsg);
                            return resPinAuth;
                        }

                        //同意画面を表示
                        if ((uint)CommConst.DEF_CONNECTION_RESULT_CODE.NO_LINKING_INFO == resPinAuth.RetCode)
                        {
                            // NO_LINKING_INFO only triggers UpdateTerms here. The task does not
                            // stop at this point; the result still goes through the accepted-code
                            // check below.
                            UpdateTerms();
                        }

                        // Only four PIN results continue: SUCCESS, SUCCESS_WITHIN_3_MONTHS,
                        // USER_CERTIFICATE_INVALIDATION_CREDENTIALS_VALID and INVALID_CREDENTIALS.
                        // Any other RetCode is cast to the enum as is and returned with an
                        // otherwise empty body.
                        if (resPinAuth.RetCode != (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS && resPinAuth.RetCode != (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS_WITHIN_3_MONTHS &&
                        resPinAuth.RetCode != (uint)CommConst.DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_INVALIDATION_CREDENTIALS_VALID && resPinAuth.RetCode != (uint)CommConst.DEF_CONNECTION_RESULT_CODE.INVALID_CREDENTIALS)
                        {
                            ReaderLog.Error("[OnshiAuth] PinAuthAsync Not Success");
                            body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)resPinAuth.RetCode;
                            sendMsg.setMsgBody(body);
                            sendMsg4MainThread(sendMsg);
                            return resPinAuth;
                        }

                        // Every later lookup is keyed by InsuranceId, so a null id ends the task
                        // with a general error instead of a result code.
                        if (resPinAuth.InsuranceId == null)
                        {
                            ReaderLog.Error("[OnshiAuth] PinAuthAsync InsuranceId is null");
                            sendGeneralErrorForMain();
                            return resPinAuth;
                        }
                        else
                        {
                            body.identifier = resPinAuth.InsuranceId;
                            // mIdentifier keeps the id after the task ends. The refill, public
                            // expense and consent failures below reset it to an empty string,
                            // while the other failure paths leave it as set here.
                            mIdentifier = resPinAuth.InsuranceId;
                        }

                        ReaderLog.Info("[OnshiAuth] execute GetInsuredPersonName InsuranceId = {0}", resPinAuth.InsuranceId);

                        //被保険者氏名取得
                        string insuredPersonName = null;
                        uint getInsuredPersonNameResult;
                        if(!mOnshiAuthDebugMode)
                        {
                            // The name comes back through the out parameter, and the call's result
                            // is checked only after the name has been normalised below.
                            getInsuredPersonNameResult = OnshiAuthApi.GetInsuredPersonName(mReaderName, resPinAuth.InsuranceId, out insuredPersonName);
                        }
                        else
                        {
                            getInsuredPersonNameResult = Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_RESULT;
                            insuredPersonName = Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NAME;
                            if(0 != Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NULL)
                            {
                                insuredPersonName = null;
                            }
                        }
                        retCode_Tmp = string.Format("0x{0}", getInsuredPersonNameResult.ToString("x8"));
                        ReaderLog.Info("[OnshiAuth] GetInsuredPersonName retCode = {0}", retCode_Tmp);

                        // A null name is made empty here, so it goes on to trimingName like any
                        // other.
                        if(string.IsNullOrEmpty(insuredPersonName))
                        {
                            ReaderLog.Debug("[OnshiAuth] GetInsuredPersonName name is null");
                            insuredPersonName = string.Empty;
                        }

                        // A failing name lookup returns its own code. By this point
                        // body.identifier is already filled in.
                        if (getInsuredPersonNameResult != (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS)
                        {
                            ReaderLog.Error("[OnshiAuth] GetInsuredPersonName Not Success");
                            body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)getInsuredPersonNameResult;
                            sendMsg.setMsgBody(body);
                            sendMsg4MainThread(sendMsg);
                            return resPinAuth;
                        }
                        if (insuredPersonName != null)
                        {
                            // The name is stored in the body only after trimingName has processed
                            // it.
                            string insuredPersonName_tmp = trimingName(insuredPersonName);
                            body.name = insuredPersonName_tmp;
                        }
                        else
                        {
                            ReaderLog.Error("[OnshiAuth] GetInsuredPersonName name is null");
                            sendGeneralErrorForMain();
                            return resPinAuth;
                        }

                        //特定疾患認定情報
                        bool specificDiseasesCertificateInfo = false;

                        ReaderLog.Info("[OnshiAuth] execute GetSpecificDiseasesCertificateInfoExists InsuranceId = {0}", resPinAuth.InsuranceId);
                        uint getCertificateInfoResult;
                        
                        if(!mOnshiAuthDebugMode)
                        {
                            // The existence flag comes back through the out parameter, and its
                            // return code is checked below.
                            getCertificateInfoResult = OnshiAuthApi.GetSpecificDiseasesCertificateInfoExists(mReaderName, resPinAuth.InsuranceId, out specificDiseasesCertificateInfo);
                        }
                        else
                        {
                            getCertificateInfoResult = Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_RESULT;
                            // In debug mode the configured value is turned into a bool with
                            // Convert.ToBoolean.
                            specificDiseasesCertificateInfo = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_SPECIFICDISEASESCERTIFICATEINFO);
                        }    
                        retCode_Tmp = string.Format("0x{0}", getCertificateInfoResult.ToString("x8"));
                        ReaderLog.Info("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists retCode = {0}", retCode_Tmp);
                        ReaderLog.Debug("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists specificDiseasesCertificateInfo = {0}", specificDiseasesCertificateInfo);

                        if (getCertificateInfoResult != (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS)
                        {
                            ReaderLog.Error("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists Not Success");
                            body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)getCertificateInfoResult;
                            sendMsg.setMsgBody(body);
                            sendMsg4MainThread(sendMsg);
                            return resPinAuth;
                        }
                        else
                        {
                            // The bool is sent as an int: true becomes 1 and false becomes 0.
                            body.specialInfoFlag = specificDiseasesCertificateInfo == true ? 1 : 0;
                        }

                        // prescriptionExecutionFlg from the request decides whether both the
                        // refill lookup and the prescription list lookup run. When it is false,
                        // body.prescriptions is never assigned.
                        if (reqBody.prescriptionExecutionFlg)
                        {
                            bool refillPrescriptionInfo = false;
                            uint getRefillPrescriptionInfoResult;
                            if(!mOnshiAuthDebugMode)
                            {
                                getRefillPrescriptionInfoResult = OnshiAuthApi.GetRefillPrescriptionInfo(mReaderName, resPinAuth.InsuranceId, out refillPrescriptionInfo);
                            }
                            else
                            {
                                // The debug values for this step come from Configure and use their
                                // own delay setting, clamped to 1 ms the same way as above.
                                getRefillPrescriptionInfoResult = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_RESULT;
                                refillPrescriptionInfo = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO);
                                int delayTime = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_DELAYTIME;
                                if (delayTime <= 0)
                                {
                                    delayTime = 1;
                                }
                                ReaderLog.Info(string.Format("Wait Response of Get Refill Prescription.. Delay Time:{0}", delayTime));
                                System.Threading.Thread.Sleep(delayTime);
                            }
                            ReaderLog.Info("[OnshiAuth] GetRefillPrescriptionInfo retCode = " + string.Format("0x{0}", getRefillPrescriptionInfoResult.ToString("x8")), System.Array.Empty<object>());
                            ReaderLog.Debug(string.Format("[OnshiAuth] GetRefillPrescriptionInfo specificDiseasesCertificateInfo = {0}", refillPrescriptionInfo), System.Array.Empty<object>());
                            // A failure here clears mIdentifier before the code is sent, unlike
                            // the name and certificate failures above.
                            if (getRefillPrescriptionInfoResult != (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS)
                            {
                                ReaderLog.Error("[OnshiAuth] GetRefillPrescriptionInfo Not Success");
                                mIdentifier = "";
                                body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)getRefillPrescriptionInfoResult;
                                sendMsg.setMsgBody(body);
                                sendMsg4MainThread(sendMsg);
                                return resPinAuth;
                            }
                            // The refill result is copied into refillNoSupportedDispFlg.
                            body.refillNoSupportedDispFlg = refillPrescriptionInfo;

                            // This default object is replaced by the API result in normal mode. In
                            // debug mode only Info is filled from the file, and no return code is
                            // checked for this step.
                            OnshiAuthPrescriptionList getPrescriptionInfoResult = new OnshiAuthPrescriptionList();
                            msgGetPrescriptionMsgRes prescriptionList = new msgGetPrescriptionMsgRes();

                            if(!mOnshiAuthDebugMode)
                            {
                                getPrescriptionInfoResult = OnshiAuthApi.GetPrescriptionList(mReaderName, resPinAuth.InsuranceId);
                                // This check exists only on the normal path, and a failing code is
                                // returned as it stands.
                                if (getPrescriptionInfoResult.RetCode != (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS)
                                {
                                    ReaderLog.Error("[OnshiAuth] GetPrescriptionList Not Success");
                                    body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)getPrescriptionInfoResult.RetCode;
                                    sendMsg.setMsgBody(body);
                                    sendMsg4MainThread(sendMsg);
                                    return resPinAuth;
                                }
                            }
                            else
                            {
                                string jsonPath = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_INFO_PATH;
                                if (File.Exists(jsonPath))
                                {
                                    ReaderLog.Debug("[debug] Json変換します");
                                    StreamReader streamReader = new StreamReader(jsonPath, Encoding.GetEncoding("utf-8"));
                                    // The debug path reads the whole JSON file as the list
                                    // response when the file exists at the configured path.
                                    getPrescriptionInfoResult.Info = streamReader.ReadToEnd();
                                    streamReader.Close();

                                    int delayTime = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
                                    if (delayTime <= 0)
                                    {
                                        delayTime = 1;
                                    }
                                    ReaderLog.Debug(string.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", delayTime));
                                    System.Threading.Thread.Sleep(delayTime);
                                }
                            }

                            // Any response that GetObjectFromJson turns into null ends the task
                            // with a general error. The logged retCode is whatever body.retCode
                            // holds at that point, since it has not been set yet on this path.
                            var prescriptionList_jsonData = (OnshiAuthPrescriptionResponse)CommConvert.GetObjectFromJson(getPrescriptionInfoResult.Info, typeof(OnshiAuthPrescriptionResponse));
                            if (prescriptionList_jsonData == null)
                            {
                                sendGeneralErrorForMain();
                                ReaderLog.Error(string.Format("[OnshiAuth] GetPrescriptionList is Illegal data. retCode={0}", body.retCode));
                                return resPinAuth;
                            }

                            // Each entry is copied field by field in list order, with selected
                            // always set to false. An empty list in the JSON gives an empty
                            // prescriptions list.
                            foreach (OnshiAuthPrescriptionData prescription in prescriptionList_jsonData.prescriptionList)
                            {
                                Prescription listPrescription = new Prescription();
                                listPrescription.id = prescription.id;
                                listPrescription.date = prescription.date;
                                listPrescription.medicalInstitutionName = prescription.medicalInstitutionName;
                                listPrescription.subject = prescription.subject;
                                listPrescription.expireKbn = prescription.expireKbn;
                                listPrescription.selected = false;
                                prescriptionList.prescriptions.Add(listPrescription);
                                ReaderLog.Info("getPresccriptionList: id=" + listPrescription.id + ", date=" + listPrescription.date + ", medicalInstitutionName=" + listPrescription.medicalInstitutionName + ", subject=" + listPrescription.subject + ", " +
                                    "expireKbn=" + string.Format("{0}", listPrescription.expireKbn) + ", selected=" + string.Format("{0}", listPrescription.selected));
                            }

                            // The body takes the list gathered in prescriptionList, so the
                            // msgGetPrescriptionMsgRes object is only used as a container.
                            body.prescriptions = prescriptionList.prescriptions;
                        }

                        //公費取得情報
                        bool publicExpenseInfo = false;
                        // The JSON starts empty. In debug mode it stays empty when the test file
                        // is missing, and that empty string is still parsed below if the
                        // configured result is SUCCESS.
                        string publicExpenseInfo_Json = "";

                        ReaderLog.Info("[OnshiAuth] execute GetPublicExpenseInfoExists InsuranceId = " + resPinAuth.InsuranceId);
                        uint getPublicExpenseInfoResult;
                        if(!mOnshiAuthDebugMode)
                        {
                            // This call returns both the existence flag and the subsidy JSON
                            // through out parameters.
                            getPublicExpenseInfoResult = OnshiAuthApi.GetPublicExpenseInfoExists(mReaderName, resPinAuth.InsuranceId, out publicExpenseInfo, out publicExpenseInfo_Json);
                        }
                        else
                        {
                            getPublicExpenseInfoResult = Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_RESULT;
                            publicExpenseInfo = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO);
                            string jsonPath = Configure.DEF_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO2_PATH;
                            if (File.Exists(jsonPath))
                            {
                                ReaderLog.Debug("[debug] Json変換します");
                                StreamReader streamReader = new StreamReader(jsonPath, Encoding.GetEncoding("utf-8"));
                                publicExpenseInfo_Json = streamReader.ReadToEnd();
                                streamReader.Close();

                                int delayTime = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
                                if (delayTime <= 0)
                                {
                                    delayTime = 1;
                                }
                                ReaderLog.Debug(string.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", delayTime));
                                System.Threading.Thread.Sleep(delayTime);
                            }
                            else
                            {
                                ReaderLog.Debug("[debug] テストデータがありません。 : {0}", jsonPath);
                            }
                        }
                        ReaderLog.Info("[OnshiAuth] GetPublicExpenseInfoExists retCode = {0}, publicExpenseInfo = {1}", string.Format("0x" + getPublicExpenseInfoResult.ToString("x8")), publicExpenseInfo);
                        // Only SUCCESS carries on. Any other code clears mIdentifier and is
                        // returned in the else branch.
                        if (getPublicExpenseInfoResult == (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS)
                        {
                            body.publicExpenseInfoDispFlg = publicExpenseInfo;
                            // The JSON is parsed only after a successful call, and a null parse
                            // result ends the task with a general error.
                            var publicExpenseInfoList_jsonData = (OnshiAuthSubsidyResponse)CommConvert.GetObjectFromJson(publicExpenseInfo_Json, typeof(OnshiAuthSubsidyResponse));
                            if (publicExpenseInfoList_jsonData == null)
                            {
                                sendGeneralErrorForMain();
                                ReaderLog.Error(string.Format("[OnshiAuth] GetPublicExpenseInfoExists is Illegal data. retCode={0}", body.retCode));
                                return resPinAuth;
                            }
                            // A fresh list is assigned here, so a successful call always leaves
                            // medicalExpenseSubsidyList non-null, even when it has no entries.
                            body.medicalExpenseSubsidyList = new List<MedicalExpenseSubsidy>();
                            foreach (OnshiAuthSubsidyData subsidy in publicExpenseInfoList_jsonData.medicalExpenseSubsidyList)
                            {
                                MedicalExpenseSubsidy listSubsidy = new MedicalExpenseSubsidy();
                                listSubsidy.subsidyID = subsidy.id;
                                listSubsidy.medicalExpenseSubsidyName = subsidy.name;
                                listSubsidy.abbreviation = subsidy.shortenedName;
                                body.medicalExpenseSubsidyList.Add(listSubsidy);
                                ReaderLog.Info("getPublicExpenseInfoList: id=" + listSubsidy.subsidyID + ", name=" + listSubsidy.medicalExpenseSubsidyName + ", abbreviation=" + listSubsidy.abbreviation);
                            }
                        }
                        else
                        {
                            ReaderLog.Error("[OnshiAuth] GetPublicExpenseInfoExists Not Success");
                            mIdentifier = "";
                            body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)getPublicExpenseInfoResult;
                            sendMsg.setMsgBody(body);
                            sendMsg4MainThread(sendMsg);
                            return resPinAuth;
                        }

                        OnshiAuthReferralList getReferralListResult = new OnshiAuthReferralList();
                        // referralList is created even when the lookup is skipped, so
                        // body.referrals below is always assigned from it.
                        msgGetReferralMsgRes referralList = new msgGetReferralMsgRes();

                        // CISフラグがfalseの場合は、紹介状情報一覧取得を実施しない
                        if (reqBody.cisUsageFlg)
                        {
                            //紹介状情報取得
                            if(!mOnshiAuthDebugMode)
                            {
                                getReferralListResult = OnshiAuthApi.GetReferralList(mReaderName, resPinAuth.InsuranceId);
                            }
                            else
                            {
                                string jsonPath = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_INFO;

                                // In debug mode RetCode is set from Configure before the file
                                // check. A missing file therefore still passes the code check,
                                // with Info left as the default object holds it.
                                getReferralListResult.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_RESULT;
                                if (File.Exists(jsonPath))
                                {
                                    ReaderLog.Debug("[debug] Json変換します");
                                    StreamReader streamReader = new StreamReader(jsonPath, Encoding.GetEncoding("utf-8"));
                                    string jsonStr = streamReader.ReadToEnd();
                                    getReferralListResult.Info = jsonStr;
                                    streamReader.Close();

                                    int delayTime = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_DELAYTIME;
                                    if (delayTime <= 0)
                                    {
                                        delayTime = 1;
                                    }
                                    ReaderLog.Debug(string.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", delayTime));
                                    System.Threading.Thread.Sleep(delayTime);
                                }
                            }
                            retCode_Tmp = string.Format("0x{0}", getReferralListResult.RetCode.ToString("x8"));
                            ReaderLog.Info("[OnshiAuth] GetReferralList retCode = {0}", retCode_Tmp);

                            //エラーは後続を止めて返す
                            if ((uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS != getReferralListResult.RetCode)
                            {
                                body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)getReferralListResult.RetCode;
                                sendMsg.setMsgBody(body);
                                sendMsg4MainThread(sendMsg);

                                ReaderLog.Error(string.Format("[OnshiAuth] GetReferralList Not Success retCode={0}", body.retCode));
                                return resPinAuth;
                            }

                            // Info is parsed only after SUCCESS. A null parse result sends a
                            // general error instead of a code.
                            var referralList_jsonData = (OnshiAuthReferralResponse)CommConvert.GetObjectFromJson(getReferralListResult.Info, typeof(OnshiAuthReferralResponse));
                            if (referralList_jsonData == null)
                            {
                                sendGeneralErrorForMain();
                                ReaderLog.Error(string.Format("[OnshiAuth] GetReferralList is Illegal data. retCode={0}", body.retCode));
                                return resPinAuth;
                            }

                            // Entries are copied in order into referralList.referrals, keeping id,
                            // date, medicalInstitutionName and subject.
                            foreach (OnshiAuthReferralData referral in referralList_jsonData.referralList)
                            {
                                Referral listReferral = new Referral();
                                listReferral.id = referral.id;
                                listReferral.date = referral.date;
                                listReferral.medicalInstitutionName = referral.medicalInstitutionName;
                                listReferral.subject = referral.subject;
                                referralList.referrals.Add(listReferral);
                                ReaderLog.Info("getReferralList: id=" + listReferral.id + ", date=" + listReferral.date + ", medicalInstitutionName=" + listReferral.medicalInstitutionName + ", subject=" + listReferral.subject);
                            }
                        }
                        else
                        {
                            ReaderLog.Info("CISUsageFlg is false, GetReferralList is not executed.");
                        }

                        // When cisUsageFlg is false, this assigns the list exactly as
                        // msgGetReferralMsgRes built it, with nothing added.
                        body.referrals = referralList.referrals;

                        // The consent lookup always runs, and it is the last step before the
                        // success response.
                        OnshiAuthConsentRecordInfo getConsentRecordInfoResult = new OnshiAuthConsentRecordInfo();
                        //同意情報取得
                        ReaderLog.Info("[OnshiAuth] execute GetConsentRecord InsuranceId = " + resPinAuth.InsuranceId);
                        if(!mOnshiAuthDebugMode)
                        {
                            getConsentRecordInfoResult = OnshiAuthApi.GetConsentRecord(mReaderName, resPinAuth.InsuranceId);
                        }
                        else
                        {
                            getConsentRecordInfoResult.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_RESULT;
                            // The debug consent JSON is taken directly from a Configure string
                            // rather than from a file.
                            getConsentRecordInfoResult.Info = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_INFO;
                            int delayTime = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_DELAYTIME;
                            if (delayTime <= 0)
                            {
                                delayTime = 1;
                            }
                            ReaderLog.Info("Wait Response of GetConsentRecord... DelayTime:{0}", delayTime);
                            System.Threading.Thread.Sleep(delayTime);
                        }
                        ReaderLog.Info("[OnshiAuth] GetConsentRecord retCode = " + string.Format("0x{0}", getConsentRecordInfoResult.RetCode.ToString("x8")), System.Array.Empty<object>());
                        // A failure clears mIdentifier and returns the consent call's code, so
                        // nothing gathered so far is reported as a success.
                        if (getConsentRecordInfoResult.RetCode != (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS) {
                            mIdentifier = "";
                            body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)getConsentRecordInfoResult.RetCode;
                            sendMsg.setMsgBody(body);
                            sendMsg4MainThread(sendMsg);
                            ReaderLog.Error(string.Format("[OnshiAuth] GetConsentRecord Not Success retCode={0}", body.retCode));
                            return resPinAuth;
                        }
                        // A null parse result ends the task with a general error. None of the
                        // consent flags are copied in that case.
                        var consentRecordInfoData = (OnshiAuthConsentRecordResponse)CommConvert.GetObjectFromJson(getConsentRecordInfoResult.Info, typeof(OnshiAuthConsentRecordResponse));
                        if (consentRecordInfoData == null)
                        {
                            sendGeneralErrorForMain();
                            ReaderLog.Error(string.Format("[OnshiAuth] GetConsentRecord is Illegal data. retCode={0}", body.retCode));
                            return resPinAuth;
                        }
                        // The five consent flags are copied one to one from the parsed record into
                        // the response body.
                        body.inheritanceFlg = consentRecordInfoData.inheritanceFlg;
                        body.operationInfoConsFlg = consentRecordInfoData.operationInfoConsFlg;
                        body.diagnosisInfoConsFlg = consentRecordInfoData.diagnosisInfoConsFlg;
                        body.pharmConsFlg = consentRecordInfoData.pharmConsFlg;
                        body.healthConsFlg = consentRecordInfoData.healthConsFlg;
                        ReaderLog.Info("inheritanceFlg = " + body.inheritanceFlg + ", operationInfoConsFlg = " + body.operationInfoConsFlg + ", " +
                            "diagnosisInfoConsFlg = " + body.diagnosisInfoConsFlg + ", pharmConsFlg = " + body.pharmConsFlg + ", healthConsFlg = " + body.healthConsFlg);

                        // The final code is the PIN authentication result, not SUCCESS. So
                        // SUCCESS_WITHIN_3_MONTHS, USER_CERTIFICATE_INVALIDATION_CREDENTIALS_VALID
                        // and INVALID_CREDENTIALS reach the main thread together with the full
                        // gathered body.
                        body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)resPinAuth.RetCode;
                        sendMsg.setMsgBody(body);
                        sendMsg4MainThread(sendMsg);
                        return resPinAuth;
                    });
                // OnlyOnFaulted means this runs only when the task throws, not when it returns
                // early or is canceled. It clears icCardCheckFlg, which stays true if the
                // exception came from the PIN check, and reports a general error.
                mExecuteTask.ContinueWith(t =>
                {
                    icCardCheckFlg = false;
                    ReaderLog.Error(string.Format("Error in PIN authentication request processing task. messeage = {0}", t.Exception));
                    sendGeneralErrorForMain();
                }, TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception e)
            {
                // This catch covers only the synchronous part, such as decoding the body and
                // starting the task. Exceptions inside the task go to the continuation above
                // instead.
                ReaderLog.Error(string.Format("Error saving and writing PIN authentication request processing. messeage = {0}", e));
                sendGeneralErrorForMain();
            }

            // The method returns 0 whether the task started or the catch block ran.
            return 0;
        }

        // mExecuteTask, icCardCheckFlg, mOnshiAuthDebugMode, prescriptionExecutionFlg, mCancelToken,
        // mReaderName and mIdentifier are built once, in ConnectionThread.cs.
    }
}
