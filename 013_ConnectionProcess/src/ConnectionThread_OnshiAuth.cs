/*
 * Runs one identity check on a reader pair, then gathers the insured person's data through a fixed
 * chain of OnshiAuthApi queries. All results go into one msgSPBioAuthMsgRes that is sent to the
 * main thread. The chain runs in this order: BioAuthAsyncSP, GetInsuredPersonName,
 * GetSpecificDiseasesCertificateInfoExists, then, if the request asks for them, refill and
 * prescription queries, then public expense, then referrals if requested, then consent. Every
 * query after the first is keyed by the InsuranceId that the first returns. Each return path ends
 * by calling sendMsg4MainThread or sendGeneralErrorForMain, so a failing step stops the chain.
 * When mOnshiAuthDebugMode is set, each API call is replaced by Configure values, JSON test files
 * and blocking sleeps.
 */
using EvdeLio;
using OnshiAuth;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using ConnectionProcess.DataModel;
using System.IO;

namespace ConnectionProcess
{
    internal partial class ConnectionThread : IDisposable
    {
        #region OnshiSP
        /// <summary>
        /// 本人IC認証（非同期）SP
        /// </summary>
        /// <returns></returns>
        private async Task<OnshiAuthResult> BioAuthAsyncSP(msgSPBioAuthMsgReq reqBody)
        {
            // These two objects are shared by every exit path. Fields filled by earlier steps stay
            // in comBody, so a failure reply from a later step can still carry, for example,
            // identifier and name next to that step's error code.
            var comMsg = new CommMessage();
            var comBody = new msgSPBioAuthMsgRes();
            try
            {
                // The blocking cancellation source is renewed before the wait. Its token is the
                // one handed to OnshiAuthApi.BioAuthAsyncSP in the non-debug branch below.
                mCancelToken.RenewBlockingCancellationTokenSource();
                // The flag is raised just before the authentication wait starts and lowered as
                // soon as its result comes back.
                this.icCardCheckFlg = true;
                OnshiAuthResult retValue;
                // In debug mode no reader is used. The return code and InsuranceId come from
                // Configure, and a configured switch can force the id to null to exercise the null
                // check further down.
                if (mOnshiAuthDebugMode)
                {
                    retValue = new OnshiAuthResult();
                    retValue.RetCode = Configure.ONSHI_AUTH_DEBUG_BIOAUTHASYNCSP_RESULT;
                    retValue.InsuranceId = Configure.ONSHI_AUTH_DEBUG_BIOAUTHASYNCSP_INSURANCEID;
                    // DLL側から受け取ったinsuranceIdをnullに書き換え
                    if (Configure.ONSHI_AUTH_DEBUG_AUTHASYNC_NULL_FLG != 0)
                    {
                        retValue.InsuranceId = null;
                    }
                    int delay = Configure.ONSHI_AUTH_DEBUG_BIOAUTHASYNCSP_DELAYTIME;
                    // The delay is clamped to at least 1 ms, so a configured 0 or -5 becomes 1.
                    // Thread.Sleep blocks the current thread rather than yielding, so this branch
                    // behaves like a synchronous call.
                    if (delay <= 0)
                    {
                        delay = 1;
                    }
                    ReaderLog.Info("Wait Response of BioAuthAsyncSP... DelayTime:{0}", delay);
                    System.Threading.Thread.Sleep(delay);
                }
                else
                {
                    Task<OnshiAuthResult> bioAuthTask = OnshiAuthApi.BioAuthAsyncSP(mReaderName, mPairReaderName, mCancelToken.Token);
                    // RegisterTask receives the task by reference, and its awaited result becomes
                    // the authentication result, so any cancellation handling happens inside
                    // mCancelToken.
                    retValue = await mCancelToken.RegisterTask(ref bioAuthTask);
                }
                this.icCardCheckFlg = false;
                // The "x8" format gives eight zero-padded lowercase hex digits. A return code of 1
                // is logged as "0x00000001", and 0x8100000C is logged as "0x8100000c".
                string resultcode = string.Format("0x{0}", retValue.RetCode.ToString("x8"));

                ReaderLog.Info("[OnshiAuth] BioAuthAsyncSP retCode = {0}", resultcode);
                // The code 0x81000008 is handled as a cancellation. It is logged as such,
                // forwarded unchanged as the reply's result code, and no further queries run.
                if (retValue.RetCode == 0x81000008u)
                {
                    ReaderLog.Info("[OnshiAuth] BioAuthAsyncSP cancel");
                    comBody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)retValue.RetCode;
                    comMsg.setMsgBody(comBody);
                    this.sendMsg4MainThread(comMsg);
                    return retValue;
                }
                else
                {
                    comBody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)retValue.RetCode;
                }
                // Only three codes let the chain continue: 0, 1 and 0x8100000C. Any other code,
                // such as 0x81000001, is forwarded in the reply and ends the method. An accepted
                // code stays in comBody.retCode, so a fully successful reply can carry 1 or
                // 0x8100000C rather than 0.
                if (retValue.RetCode != 0u &&
                    retValue.RetCode != 1u &&
                    retValue.RetCode != 0x8100000Cu)
                {
                    ReaderLog.Error("[OnshiAuth] BioAuthAsyncSP Not Success");
                    comBody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)retValue.RetCode;
                    comMsg.setMsgBody(comBody);
                    this.sendMsg4MainThread(comMsg);
                    return retValue;
                }

                // Even an accepted code can arrive with a null InsuranceId. In that case a general
                // error is sent instead of a code-specific reply, because every later query needs
                // the id.
                if (retValue.InsuranceId == null)
                {
                    ReaderLog.Error("[OnshiAuth] BioAuthAsyncSP InsuranceId is null");
                    sendGeneralErrorForMain();
                    return retValue;
                }

                // The id is stored both in the reply and in mIdentifier. The refill,
                // public-expense and consent failure paths below reset mIdentifier to an empty
                // string. The name, certificate, prescription-list and referral failure paths
                // leave it set.
                comBody.identifier = retValue.InsuranceId;
                this.mIdentifier = retValue.InsuranceId;

                ReaderLog.Info("[OnshiAuth] execute GetInsuredPersonName InsuranceId = {0}", retValue.InsuranceId);
                uint retCode;
                string name;
                // Every later query follows the same pattern: it calls the real API outside debug
                // mode and reads Configure values inside it.
                if (!mOnshiAuthDebugMode)
                {
                    retCode = OnshiAuthApi.GetInsuredPersonName(this.mReaderName, retValue.InsuranceId, out name);
                }
                else
                {
                    retCode = Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_RESULT;
                    name = Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NAME;

                    // DLL側から受け取ったNameをnullに書き換え
                    if (Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NULL != 0)
                    {
                        name = null;
                    }
                }
                ReaderLog.Info("[OnshiAuth] GetInsuredPersonName retCode = {0}", string.Format("0x{0}", retCode.ToString("x8")));
                // An empty or null name is only logged at debug level here. The decision comes
                // after the return-code check.
                if (string.IsNullOrEmpty(name))
                {
                    ReaderLog.Debug("[OnshiAuth] GetInsuredPersonName name is null");
                }
                // The return code is checked before the name. A failing call therefore reports its
                // own code even when name is also null.
                if (retCode != 0)
                {
                    ReaderLog.Error("[OnshiAuth] GetInsuredPersonName Not Success");
                    comBody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)retCode;
                    comMsg.setMsgBody(comBody);
                    this.sendMsg4MainThread(comMsg);
                    return retValue;
                }

                // Only a null name is rejected. An empty string passes this test and goes through
                // trimingName like any other value.
                if (name != null)
                {
                    // The reply carries the output of trimingName, not the raw name the API
                    // returned.
                    string strimingName = this.trimingName(name);
                    comBody.name = strimingName;
                }
                else
                {
                    ReaderLog.Error("[OnshiAuth] GetInsuredPersonName name is null");
                    sendGeneralErrorForMain();
                    return retValue;
                }

                // The flag starts false, so a debug setup or API that never assigns it reports "no
                // certificate".
                bool specificDiseasesCertificateInfo = false;
                ReaderLog.Info("[OnshiAuth] execute GetSpecificDiseasesCertificateInfoExists InsuranceId = {0}", retValue.InsuranceId);
                if (!mOnshiAuthDebugMode)
                {
                    // 成功時はretCodeが0、失敗時は0以外が入っている
                    retCode = OnshiAuthApi.GetSpecificDiseasesCertificateInfoExists(this.mReaderName, retValue.InsuranceId, out specificDiseasesCertificateInfo);
                }
                else
                {
                    retCode = Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_RESULT;
                    // Convert.ToBoolean maps a numeric Configure value to true when it is nonzero
                    // and to false when it is zero.
                    specificDiseasesCertificateInfo = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_SPECIFICDISEASESCERTIFICATEINFO);
                }
                ReaderLog.Info("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists retCode = {0}", string.Format("0x{0}", retCode.ToString("x8")));
                ReaderLog.Debug("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists specificDiseasesCertificateInfo = {0}", specificDiseasesCertificateInfo);
                // A nonzero code is forwarded as the reply's result, and mIdentifier keeps the id.
                if (retCode != 0)
                {
                    ReaderLog.Error("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists Not Success");
                    comBody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)retCode;
                    comMsg.setMsgBody(comBody);
                    this.sendMsg4MainThread(comMsg);
                    return retValue;
                }
                // The boolean is sent as an integer: true becomes 1 and false becomes 0.
                comBody.specialInfoFlag = specificDiseasesCertificateInfo ? 1 : 0;


                // Refill and prescription data are fetched only when the request sets
                // prescriptionExecutionFlg. Otherwise comBody.prescriptions and
                // refillNoSupportedDispFlg keep whatever msgSPBioAuthMsgRes starts with.
                if (reqBody.prescriptionExecutionFlg)
                {
                    // 処方リフィル確認状態
                    bool refillNoSupportedDispFlg = false;
                    if (!mOnshiAuthDebugMode)
                    {
                        // 取得失敗時は0以外が入っている
                        // 取得成功時は0が入る
                        retCode = OnshiAuthApi.GetRefillPrescriptionInfo(this.mReaderName, retValue.InsuranceId, out refillNoSupportedDispFlg);
                    }
                    else
                    {
                        retCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_RESULT;
                        refillNoSupportedDispFlg = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO);

                        // This uses the same clamp as above: any configured value of zero or less
                        // becomes a 1 ms sleep.
                        int delay = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_DELAYTIME;
                        if (delay <= 0)
                        {
                            delay = 1;
                        }
                        ReaderLog.Info(string.Format("Wait Response of Get Refill Prescription.. Delay Time:{0}", delay));
                        System.Threading.Thread.Sleep(delay);
                    }
                    ReaderLog.Info("[OnshiAuth] GetRefillPrescriptionInfo retCode = " + string.Format("0x{0}", retCode.ToString("x8")));
                    ReaderLog.Debug($"[OnshiAuth] GetRefillPrescriptionInfo specificDiseasesCertificateInfo = {refillNoSupportedDispFlg}");

                    // A failed refill lookup clears mIdentifier before the reply goes out, unlike
                    // the name and certificate failures above.
                    if (retCode != 0)
                    {
                        ReaderLog.Error("[OnshiAuth] GetRefillPrescriptionInfo Not Success");
                        this.mIdentifier = "";
                        comBody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)retCode;
                        comMsg.setMsgBody(comBody);
                        this.sendMsg4MainThread(comMsg);
                        return retValue;
                    }
					comBody.refillNoSupportedDispFlg = refillNoSupportedDispFlg;

					// The list object starts fresh. In debug mode its RetCode is never set and
					// Info is filled only if the test file exists, so the parse below then
					// receives the constructor's Info value.
					OnshiAuthPrescriptionList getPrescriptionList = new OnshiAuthPrescriptionList();
					// This message object serves only as a holder for its prescriptions
					// collection, which Add relies on being created by the constructor and which
					// is later handed to comBody.
					msgGetPrescriptionMsgRes comBodyRes4GetPrescription = new msgGetPrescriptionMsgRes();
					// 処方情報一覧を取得
					if (!mOnshiAuthDebugMode)
					{
						// 失敗時は0以外が入る
						// 成功時は0が入る
						getPrescriptionList = OnshiAuthApi.GetPrescriptionList(this.mReaderName, retValue.InsuranceId);
						// The return code is checked only in the real-API branch. The debug branch
						// goes straight to parsing.
						if (getPrescriptionList.RetCode != 0)
						{
							ReaderLog.Error("[OnshiAuth] GetPrescriptionList Not Success");
							comBody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)getPrescriptionList.RetCode;
							comMsg.setMsgBody(comBody);
							this.sendMsg4MainThread(comMsg);
							return retValue;
						}
					}
					else
					{
						/** debug code **/
						string path = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_INFO_PATH;
						// When the test file is missing, neither the delay nor the assignment to
						// Info happens.
						if (File.Exists(path))
						{
							ReaderLog.Debug("[debug] Json変換します");
							StreamReader reader = new StreamReader(path, Encoding.GetEncoding("utf-8"));
							getPrescriptionList.Info = reader.ReadToEnd();

							int delay = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
							if (delay <= 0)
							{
								delay = 1;
							}
							ReaderLog.Debug(string.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", delay));
							System.Threading.Thread.Sleep(delay);
						}
					}
					// If the JSON does not parse into an OnshiAuthPrescriptionResponse, a general
					// error is sent. The logged comBody.retCode at this point still holds the
					// authentication code, which is 0, 1 or 0x8100000C.
					OnshiAuthPrescriptionResponse getPrescriptionInfo = (OnshiAuthPrescriptionResponse)CommConvert.GetObjectFromJson(getPrescriptionList.Info, typeof(OnshiAuthPrescriptionResponse));
					if (getPrescriptionInfo == null)
					{
						sendGeneralErrorForMain();
						ReaderLog.Error(string.Format("[OnshiAuth] GetPrescriptionList is Illegal data. retCode={0}", comBody.retCode));
						return retValue;
					}

					// Each API entry is copied field by field into a Prescription with selected
					// set to false, so the receiver starts with nothing preselected.
					foreach (OnshiAuthPrescriptionData data in getPrescriptionInfo.prescriptionList)
					{
						Prescription prescription = new Prescription();
						prescription.id = data.id;
						prescription.date = data.date;
						prescription.medicalInstitutionName = data.medicalInstitutionName;
						prescription.subject = data.subject;
						prescription.expireKbn = data.expireKbn;
						prescription.selected = false;
						comBodyRes4GetPrescription.prescriptions.Add(prescription);

						ReaderLog.Info("getPresccriptionList: id=" + prescription.id +
							", date=" + prescription.date +
							", medicalInstitutionName=" + prescription.medicalInstitutionName +
							", subject=" + prescription.subject +
							", " + string.Format("expireKbn={0}, selected={1}", prescription.expireKbn, prescription.selected));

					}
					// The reply gets the whole built list at once, replacing any earlier value.
					comBody.prescriptions = comBodyRes4GetPrescription.prescriptions;
				}

                // 公費情報有無確認状態
                bool publicExpenseInfoDispFlg = false;
                // If the debug test file is absent, this empty string is what gets parsed below.
                string publicExpenseInfo = "";
                ReaderLog.Info("[OnshiAuth] execute GetPublicExpenseInfoExists InsuranceId = " + retValue.InsuranceId);
                if (!mOnshiAuthDebugMode)
                {
                    // 失敗時は0以外が入る
                    retCode = OnshiAuthApi.GetPublicExpenseInfoExists(this.mReaderName, retValue.InsuranceId, out publicExpenseInfoDispFlg, out publicExpenseInfo);
                }
                else
                {
                    // In debug mode the JSON comes from a file. The return code and display flag
                    // come from Configure whether or not the file exists, and the sleep reuses the
                    // prescription delay setting.
                    string path = Configure.DEF_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO2_PATH;
                    if (File.Exists(path))
                    {
                        ReaderLog.Debug("[debug] Json変換します");
                        StreamReader reader = new StreamReader(path, Encoding.GetEncoding("utf-8"));
                        publicExpenseInfo = reader.ReadToEnd();
                        reader.Close();
                        int delay = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
                        if (delay <= 0)
                        {
                            delay = 1;
                        }
                        ReaderLog.Debug(string.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", delay));
                        System.Threading.Thread.Sleep(delay);
                    }
                    else
                    {
                        ReaderLog.Debug("[debug] テストデータがありません。 : {0}", path);
                    }

                    retCode = Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_RESULT;
                    publicExpenseInfoDispFlg = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO);
                }
                ReaderLog.Info("[OnshiAuth] GetPublicExpenseInfoExists retCode = {0}, publicExpenseInfo = {1}", string.Format("0x" + retCode.ToString("x8")), publicExpenseInfoDispFlg);
                // Only a zero code goes on to parsing. Any other code clears mIdentifier and is
                // forwarded in the else branch.
                if (retCode == 0)
                {
                    comBody.publicExpenseInfoDispFlg = publicExpenseInfoDispFlg;
                    // A parse that returns null leads to a general error rather than a
                    // code-specific reply.
                    OnshiAuthSubsidyResponse getSubsidyInfo = (OnshiAuthSubsidyResponse)CommConvert.GetObjectFromJson(publicExpenseInfo, typeof(OnshiAuthSubsidyResponse));
                    if (getSubsidyInfo == null)
                    {
                        sendGeneralErrorForMain();
                        ReaderLog.Error(string.Format("[OnshiAuth] GetPublicExpenseInfoExists is Illegal data. retCode={0}", comBody.retCode));
                        return retValue;
                    }
                    List<MedicalExpenseSubsidy> medicalExpenseSubsidyList = new List<MedicalExpenseSubsidy>();
                    // The field mapping is id to subsidyID, name to medicalExpenseSubsidyName and
                    // shortenedName to abbreviation, with every entry unselected.
                    foreach (OnshiAuthSubsidyData data in getSubsidyInfo.medicalExpenseSubsidyList)
                    {
                        MedicalExpenseSubsidy subsidy = new MedicalExpenseSubsidy();
                        subsidy.subsidyID = data.id;
                        subsidy.medicalExpenseSubsidyName = data.name;
                        subsidy.abbreviation = data.shortenedName;
                        subsidy.selected = false;
                        medicalExpenseSubsidyList.Add(subsidy);
                        ReaderLog.Info("getPublicExpenseInfoList: id=" + subsidy.subsidyID + ", name=" + subsidy.medicalExpenseSubsidyName + ", abbreviation=" + subsidy.abbreviation);
                    }
                    comBody.medicalExpenseSubsidyList = medicalExpenseSubsidyList;
                }
                else
                {
                    ReaderLog.Error("[OnshiAuth] GetPublicExpenseInfoExists Not Success");
                    this.mIdentifier = "";
                    comBody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)retCode;
                    comMsg.setMsgBody(comBody);
                    this.sendMsg4MainThread(comMsg);
                    return retValue;
                }


                // These objects are created before the flag check, so comBody.referrals is
                // assigned in both branches. When cisUsageFlg is false, it gets the collection of
                // a new msgGetReferralMsgRes.
                OnshiAuthReferralList getReferralList = new OnshiAuthReferralList();
                msgGetReferralMsgRes comBodyRes4GetReferral = new msgGetReferralMsgRes();
                if (reqBody.cisUsageFlg)
                {

                    // 紹介状情報一覧取得
                    // 失敗時は0以外が入る
                    if (!mOnshiAuthDebugMode)
                    {
                        getReferralList = OnshiAuthApi.GetReferralList(mReaderName, retValue.InsuranceId);
                    }
                    else
                    {
                        string path = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_INFO;
                        // In debug mode RetCode always comes from Configure, but Info is set only
                        // when the test file exists.
                        getReferralList.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_RESULT;

                        if (File.Exists(path))
                        {
                            ReaderLog.Debug("[debug] Json変換します");
                            StreamReader reader = new StreamReader(path, Encoding.GetEncoding("utf-8"));
                            string json = reader.ReadToEnd();
                            getReferralList.Info = json;
                            reader.Close();
                            int delay = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_DELAYTIME;
                            if (delay <= 0)
                            {
                                delay = 1;
                            }
                            ReaderLog.Debug(string.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", delay));
                            System.Threading.Thread.Sleep(delay);
                        }
                    }
                    string resultCode = string.Format("0x{0}", getReferralList.RetCode.ToString("x8"));
                    ReaderLog.Info("[OnshiAuth] GetReferralList retCode = {0}", resultCode);
                    // A nonzero code is forwarded and ends the method, and mIdentifier is not
                    // cleared here.
                    if (getReferralList.RetCode != 0)
                    {
                        comBody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)getReferralList.RetCode;
                        comMsg.setMsgBody(comBody);
                        this.sendMsg4MainThread(comMsg);

                        ReaderLog.Error($"[OnshiAuth] GetReferralList Not Success retCode={comBody.retCode}");

                        return retValue;
                    }
                    // A referral payload that does not parse sends a general error. The logged
                    // retCode is still the authentication code.
                    OnshiAuthReferralResponse getReferralInfo = (OnshiAuthReferralResponse)CommConvert.GetObjectFromJson(getReferralList.Info, typeof(OnshiAuthReferralResponse));
                    if (getReferralInfo == null)
                    {
                        sendGeneralErrorForMain();
                        ReaderLog.Error($"[OnshiAuth] GetReferralList is Illegal data. retCode={comBody.retCode}");
                        return retValue;
                    }
                    // Each entry is copied into a Referral with its id, date, institution and
                    // subject.
                    foreach (OnshiAuthReferralData data in getReferralInfo.referralList)
                    {
                        Referral referral = new Referral();
                        referral.id = data.id;
                        referral.date = data.date;
                        referral.medicalInstitutionName = data.medicalInstitutionName;
                        referral.subject = data.subject;
                        comBodyRes4GetReferral.referrals.Add(referral);
                        ReaderLog.Info($"getReferralList: id={referral.id}, date={referral.date}, medicalInstitutionName={referral.medicalInstitutionName}, subject={referral.subject}");
                    }
                }
                else
                {
                    ReaderLog.Info("CISUsageFlg is false, GetReferralList is not executed.");
                }
                comBody.referrals = comBodyRes4GetReferral.referrals;

                // The consent query runs whatever the request flags say, so every reply that
                // reaches the end carries consent data.
                OnshiAuthConsentRecordInfo getConsentRecord = new OnshiAuthConsentRecordInfo();
                // 同意情報あり照会
                ReaderLog.Info("[OnshiAuth] execute GetConsentRecord InsuranceId = " + retValue.InsuranceId);
                if (!mOnshiAuthDebugMode)
                {
                    // 失敗時は0以外が入る
                    getConsentRecord = OnshiAuthApi.GetConsentRecord(this.mReaderName, retValue.InsuranceId);
                }
                else
                {
                    // The debug consent payload is a JSON string taken straight from Configure,
                    // not read from a file.
                    getConsentRecord.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_RESULT;
                    getConsentRecord.Info = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_INFO;

                    int delay = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_DELAYTIME;
                    if (delay <= 0)
                    {
                        delay = 1;
                    }
                    ReaderLog.Info("Wait Response of GetConsentRecord... DelayTime:{0}", delay);
                    System.Threading.Thread.Sleep(delay);
                }
                ReaderLog.Info("[OnshiAuth] GetConsentRecord retCode = " + string.Format("0x" + getConsentRecord.RetCode.ToString("x8")));
                // A failed consent query clears mIdentifier and forwards its code.
                if (getConsentRecord.RetCode != 0)
                {
                    this.mIdentifier = "";
                    comBody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)getConsentRecord.RetCode;
                    comMsg.setMsgBody(comBody);
                    this.sendMsg4MainThread(comMsg);
                    ReaderLog.Error($"[OnshiAuth] GetConsentRecord Not Success retCode={comBody.retCode}");
                    return retValue;
                }

                // The consent JSON must parse into OnshiAuthConsentRecordResponse. If it does not,
                // a general error is sent.
                OnshiAuthConsentRecordResponse getConsentRecordInfo = (OnshiAuthConsentRecordResponse)CommConvert.GetObjectFromJson(getConsentRecord.Info, typeof(OnshiAuthConsentRecordResponse));
                if (getConsentRecordInfo == null)
                {
                    sendGeneralErrorForMain();
                    ReaderLog.Error($"[OnshiAuth] GetConsentRecord is Illegal data. retCode={comBody.retCode}");
                    return retValue;
                }
                // Five consent flags are copied into the reply unchanged.
                comBody.inheritanceFlg = getConsentRecordInfo.inheritanceFlg;
                comBody.operationInfoConsFlg = getConsentRecordInfo.operationInfoConsFlg;
                comBody.diagnosisInfoConsFlg = getConsentRecordInfo.diagnosisInfoConsFlg;
                comBody.pharmConsFlg = getConsentRecordInfo.pharmConsFlg;
                comBody.healthConsFlg = getConsentRecordInfo.healthConsFlg;

                ReaderLog.Info($"inheritanceFlg = {comBody.inheritanceFlg}, operationInfoConsFlg = {comBody.operationInfoConsFlg}, " +
                               $"diagnosisInfoConsFlg = {comBody.diagnosisInfoConsFlg}, pharmConsFlg = {comBody.pharmConsFlg}, " +
                               $"healthConsFlg = {comBody.healthConsFlg}");

                // Only a run that passes every step reaches this point, and it sends the single
                // full reply.
                comMsg.setMsgBody(comBody);
                this.sendMsg4MainThread(comMsg);

                // The caller always receives the BioAuthAsyncSP result, even when the reply sent
                // above carries a later step's error code. The outcome of the whole chain is found
                // only in the message.
                return retValue;
            }
            catch (Exception)
            {
                // Exceptions propagate to the caller, and no reply is sent from this method for
                // them.
                throw;
            }
        }
        #endregion
    }
}
