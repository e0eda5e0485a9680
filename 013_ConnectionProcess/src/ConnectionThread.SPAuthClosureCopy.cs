/*
 * Runs PIN authentication (Auth) and biometric authentication (CheckBioAuth) for the request held
 * in m_reqMessage, calling OnshiAuthApi or, when cn.mOnshiAuthDebugMode is set, reading canned
 * results and file contents named by Configure. Auth chains several lookups keyed by the insurance
 * ID that authentication returns: insured person name, specific disease certificate flag, optional
 * refill flag and prescription list, public expense subsidies, optional referrals and consent
 * flags. It fills one msgSPInputPINMsgRes as it goes. Every return path sends exactly one message
 * to the main thread: the partly filled body with the failing code, a general error, or the full
 * body. Both methods renew cn.mCancelToken before awaiting, and Auth also updates
 * cn.icCardCheckFlg and cn.mIdentifier.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Threading;
using System.Drawing.Imaging;
using System.IO;
using EvdeLio;
using OnshiAuth;
using ConnectionProcess;
using ConnectionProcess.DataModel;

namespace ConnectionProcess
{
    internal partial class ConnectionThread : IDisposable
    {
        /// <summary>
        /// PIN認証
        /// </summary>
        /// <returns></returns>
        private async Task<OnshiAuthResult> Auth()
        {
            // A single response message is built per call; each exit path calls setMsgBody and
            // sendMsg4MainThread on it at most once, or sends a general error instead.
            CommMessage commReturnMsg = new CommMessage();
            msgSPInputPINMsgRes outputbody = new msgSPInputPINMsgRes();
            // The request body supplies the PIN and the two flags, prescriptionExecutionFlg and
            // cisUsageFlg, that decide whether the prescription and referral steps run further
            // down.
            var reqBody = m_reqMessage.body as msgSPInputPINMsgReq;

            OnshiAuthResult result;

            // A new blocking cancellation source is prepared before the authentication call, which
            // receives cn.mCancelToken.Token and is passed through RegisterTask on the same
            // object.
            cn.mCancelToken.RenewBlockingCancellationTokenSource();

            // Raised only for the duration of the authentication wait and lowered immediately
            // after it completes, before any result checking.
            cn.icCardCheckFlg = true;

            //IC検知
            if (cn.mOnshiAuthDebugMode)
            {
                // Debug mode skips the card entirely and builds the authentication result from
                // Configure values.
                result = new OnshiAuthResult();
                result.RetCode = Configure.ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_RESULT;
                result.InsuranceId = Configure.ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_INSURANCEID;
                // A nonzero setting forces a null InsuranceId so the null-ID branch below can be
                // exercised.
                if (Configure.ONSHI_AUTH_DEBUG_AUTHASYNC_NULL_FLG != 0)
                {
                    result.InsuranceId = null;
                }

                int delay = Configure.ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_DELAYTIME;
                // The debug delay is clamped to at least 1, so a configured 0 or -5 becomes 1;
                // Thread.Sleep blocks the thread rather than yielding inside this async method.
                if (delay <= 0)
                {
                    delay = 1;
                }
                ReaderLog.Info("Wait Response of PinAuthAsyncSP... DelayTime:{0}", delay);
                Thread.Sleep(delay);
            }
            else
            {
                result = await cn.mCancelToken.RegisterTask(
                    OnshiAuthApi.PinAuthAsyncSP(cn.mReaderName, cn.mPairReaderName, reqBody.inputPin, cn.mCancelToken.Token));
            }

            cn.icCardCheckFlg = false;

            //戻り値を確認
            var retCode = $"0x{result.RetCode.ToString("x8")}";
            ReaderLog.Info("[OnshiAuth] PinAuthAsyncSP retCode = {0}", retCode);


            // The authentication code is copied into the response before branching, so on full
            // success the response still carries 0, 1 or 0x8100000C, because later steps overwrite
            // retCode only when they fail.
            outputbody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)result.RetCode;

            // Per the branch comment this code means cancellation; the response goes back with
            // that code and no identifier.
            if (0x81000008u == result.RetCode)
            {
                //キャンセルの場合
                ReaderLog.Info("[OnshiAuth] PinAuthAsyncSP cancel");
                outputbody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)result.RetCode;
                commReturnMsg.setMsgBody(outputbody);
                cn.sendMsg4MainThread(commReturnMsg);
                return result;
            }
            else if (result.RetCode != 0u && result.RetCode != 1u && result.RetCode != 0x8100000Cu)
            {
                //結果が0ではない場合
                ReaderLog.Error("[OnshiAuth] PinAuthAsyncSP Not Success");
                outputbody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)result.RetCode;
                commReturnMsg.setMsgBody(outputbody);
                cn.sendMsg4MainThread(commReturnMsg);
                return result;
            }
            else if (result.InsuranceId == null)
            {
                //保険IDが空
                ReaderLog.Error("[OnshiAuth] PinAuthAsyncSP InsuranceId is null");
                // A missing insurance ID after an accepted code produces a general error rather
                // than the response body.
                cn.sendGeneralErrorForMain();
                return result;
            }

            //保険ID
            outputbody.identifier = result.InsuranceId;

            // The insurance ID is also kept on the connection. The refill, public expense and
            // consent failure paths reset it to an empty string; the other failure paths leave it
            // set.
            cn.mIdentifier = result.InsuranceId;

            //被保険者情報
            ReaderLog.Info("[OnshiAuth] execute GetInsuredPersonName InsuranceId = {0}", result.InsuranceId);
            // Starts empty; the API's out parameter or the debug setting replaces it.
            var Name = "";
            uint ret;

            if (cn.mOnshiAuthDebugMode)
            {
                ret = Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_RESULT;
                Name = Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NAME;
                // A nonzero setting forces a null name to exercise the general-error branch below.
                if (Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NULL != 0)
                {
                    Name = null;
                }
            }
            else
            {
                ret = OnshiAuthApi.GetInsuredPersonName(cn.mReaderName, result.InsuranceId, out Name);
            }

            ReaderLog.Info("[OnshiAuth] GetInsuredPersonName retCode = {0}", $"0x{ret.ToString("x8")}");
            // An empty or null name is only logged at debug level here; the decision comes after
            // ret is checked.
            if (string.IsNullOrEmpty(Name))
            {
                //被保険者情報
                ReaderLog.Debug("[OnshiAuth] GetInsuredPersonName name is null");
            }

            // ret is checked before the name, so a nonzero code wins even when a name came back.
            // After that, only null is rejected, so an empty string continues through trimming.
            if (ret != 0)
            {
                //結果が0ではない場合
                ReaderLog.Error("[OnshiAuth] GetInsuredPersonName Not Success");
                outputbody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)ret;
                commReturnMsg.setMsgBody(outputbody);
                cn.sendMsg4MainThread(commReturnMsg);
                return result;
            }
            else if (Name != null)
            {
                /* 氏名は２００文字なので切り捨て */
                string trimingName = cn.trimingName(Name);
                // The name is stored only after passing through cn.trimingName.
                outputbody.name = trimingName;
            }
            else
            {
                //被保険者情報
                ReaderLog.Error("[OnshiAuth] GetInsuredPersonName name is null");
                cn.sendGeneralErrorForMain();
                return result;
            }

            //特定疾病療養受療証情報
            var specificDiseasesCertificateInfo = false;

            ReaderLog.Info("[OnshiAuth] execute GetSpecificDiseasesCertificateInfoExists InsuranceId = {0}", result.InsuranceId);
            if (cn.mOnshiAuthDebugMode)
            {
                ret = Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_RESULT;
                // The debug setting is turned into a flag with Convert.ToBoolean.
                specificDiseasesCertificateInfo = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_SPECIFICDISEASESCERTIFICATEINFO);
            }
            else
            {
                ret = OnshiAuthApi.GetSpecificDiseasesCertificateInfoExists(cn.mReaderName, result.InsuranceId, out specificDiseasesCertificateInfo);
            }
            ReaderLog.Info("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists retCode = {0}", $"0x{ret.ToString("x8")}");
            ReaderLog.Debug("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists specificDiseasesCertificateInfo = {0}", specificDiseasesCertificateInfo);

            // A nonzero code returns the body with that code, and the identifier stays set.
            if (ret != 0)
            {
                //結果が0ではない場合
                ReaderLog.Error("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists Not Success");
                outputbody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)ret;
                commReturnMsg.setMsgBody(outputbody);
                cn.sendMsg4MainThread(commReturnMsg);

                return result;
            }
            else
            {
                // The flag is sent as 1 or 0 rather than as a bool.
                if (specificDiseasesCertificateInfo)
                {
                    //外部のアプリで読み取って入力するため、特定疾病療養受療証情報は画面表示しない
                    outputbody.specialInfoFlag = 1;
                }
                else
                {
                    outputbody.specialInfoFlag = 0;
                }
            }

            // The refill and prescription steps run only when the request asks for them. Otherwise
            // refillNoSupportedDispFlg and prescriptions keep whatever values the new response
            // body started with.
            if (reqBody.prescriptionExecutionFlg)
            {
                //リフィル
                bool refillPrescription = false;

                if (cn.mOnshiAuthDebugMode)
                {
                    ret = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_RESULT;
                    refillPrescription = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO);


                    // Same clamp as above: a delay of zero or less becomes 1 before the blocking
                    // sleep.
                    int delay = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_DELAYTIME;
                    if (delay <= 0)
                    {
                        delay = 1;
                    }
                    ReaderLog.Info($"Wait Response of Get Refill Prescription.. Delay Time:{delay}");
                    Thread.Sleep(delay);

                }
                else
                {
                    ret = OnshiAuthApi.GetRefillPrescriptionInfo(cn.mReaderName, result.InsuranceId, out refillPrescription);
                }
                ReaderLog.Info("[OnshiAuth] GetRefillPrescriptionInfo retCode = " + $"0x" + ret.ToString("x8"));
                ReaderLog.Debug($"[OnshiAuth] GetRefillPrescriptionInfo specificDiseasesCertificateInfo = {refillPrescription}");

                if (ret != 0)
                {
                    //結果が0ではない場合
                    ReaderLog.Error("[OnshiAuth] GetRefillPrescriptionInfo Not Success");
                    // This failure clears the stored identifier before returning the error code.
                    cn.mIdentifier = "";
                    outputbody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)ret;
                    commReturnMsg.setMsgBody(outputbody);
                    cn.sendMsg4MainThread(commReturnMsg);
                    return result;
                }

                //リフィル 情報提供非対応
                outputbody.refillNoSupportedDispFlg = refillPrescription;

                //処方情報
                OnshiAuthPrescriptionList onshiAuthPrescriptionList = new OnshiAuthPrescriptionList();
                // Used only as a container for its prescriptions list, which is copied into
                // outputbody after the loop.
                msgGetPrescriptionMsgRes outputGetPrescriptionListbody = new msgGetPrescriptionMsgRes();

                if (!cn.mOnshiAuthDebugMode)
                {
                    onshiAuthPrescriptionList = OnshiAuthApi.GetPrescriptionList(cn.mReaderName, result.InsuranceId);
                    //結果が0ではない場合
                    if (onshiAuthPrescriptionList.RetCode != 0u)
                    {
                        ReaderLog.Error("[OnshiAuth] GetPrescriptionList Not Success");
                        outputbody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)onshiAuthPrescriptionList.RetCode;
                        commReturnMsg.setMsgBody(outputbody);
                        cn.sendMsg4MainThread(commReturnMsg);
                        return result;
                    }
                }


                else
                {
                    // In debug mode the prescription JSON comes from a file. If the file is
                    // missing, Info keeps whatever the new OnshiAuthPrescriptionList holds and
                    // parsing still happens below.
                    string GetPrescriptionInfoPath = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_INFO_PATH;
                    if (File.Exists(GetPrescriptionInfoPath))
                    {
                        ReaderLog.Debug($"[debug] Json変換します");
                        StreamReader st = new StreamReader(GetPrescriptionInfoPath, Encoding.GetEncoding("utf-8"));
                        onshiAuthPrescriptionList.Info = st.ReadToEnd();
                        st.Close();

                        int delay = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
                        if (delay <= 0)
                        {
                            delay = 1;
                        }
                        ReaderLog.Debug($"Wait Response of RecordInsuranceAsync... DelayTime:{delay}");
                        Thread.Sleep(delay);

                    }
                }


                //処方情報 JSONを変換
                var jsonString = onshiAuthPrescriptionList.Info;
                // GetObjectFromJson's result is cast to the response type; a null result is
                // handled next as illegal data.
                OnshiAuthPrescriptionResponse responsePrescriptionList = (OnshiAuthPrescriptionResponse)CommConvert.GetObjectFromJson(jsonString, typeof(OnshiAuthPrescriptionResponse));

                if (responsePrescriptionList == null)
                {
                    // Unparseable data sends a general error. The logged retCode is still the
                    // authentication code at this point, not a prescription code.
                    cn.sendGeneralErrorForMain();
                    ReaderLog.Error($"[OnshiAuth] GetPrescriptionList is Illegal data. retCode={outputbody.retCode}");
                    return result;
                }

                //処方情報 リスト作成
                foreach (var p in responsePrescriptionList.prescriptionList)
                {
                    Prescription prescription = new Prescription();

                    prescription.id = p.id;
                    prescription.date = p.date;
                    prescription.medicalInstitutionName = p.medicalInstitutionName;
                    prescription.subject = p.subject;
                    prescription.expireKbn = p.expireKbn;
                    prescription.selected = false; /* 引継設定に使います */

                    outputGetPrescriptionListbody.prescriptions.Add(prescription);

                    ReaderLog.Info($"getPresccriptionList: id={prescription.id}, date={prescription.date}, medicalInstitutionName={prescription.medicalInstitutionName}, subject={prescription.subject}, expireKbn={prescription.expireKbn}, selected={prescription.selected}");
                }
                // The response's prescriptions are replaced by the list built in this call.
                outputbody.prescriptions = outputGetPrescriptionListbody.prescriptions;
            }

            //公費情報
            var publicExpenseInfo = false;
            // Receives the subsidy JSON text as an out parameter; it stays empty if nothing
            // replaces it.
            var medicalExpenseSubsidyInfo = "";
            ReaderLog.Info("[OnshiAuth] execute GetPublicExpenseInfoExists InsuranceId = " + result.InsuranceId);
            if (!cn.mOnshiAuthDebugMode)
            {
                ret = OnshiAuthApi.GetPublicExpenseInfoExists(cn.mReaderName, result.InsuranceId, out publicExpenseInfo, out medicalExpenseSubsidyInfo);
            }
            else
            {
                // In debug mode the subsidy JSON is read from a file. If the file is absent,
                // medicalExpenseSubsidyInfo stays empty, and the code and flag still come from
                // Configure.
                string GetPublicExpense_InfoPath = Configure.DEF_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO2_PATH;
                if (File.Exists(GetPublicExpense_InfoPath))
                {
                    ReaderLog.Debug("[debug] テストデータを読み込みます:{0}", GetPublicExpense_InfoPath);
                    StreamReader st = new StreamReader(GetPublicExpense_InfoPath, Encoding.GetEncoding("utf-8"));
                    medicalExpenseSubsidyInfo = st.ReadToEnd();
                    st.Close();

                    // Reuses the prescription debug delay setting, clamped to at least 1.
                    int delay = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
                    if (delay <= 0)
                    {
                        delay = 1;
                    }
                    ReaderLog.Debug($"Wait Response of RecordInsuranceAsync... DelayTime:{delay}");
                    Thread.Sleep(delay);
                }
                else
                {
                    ReaderLog.Debug("[debug] テストデータがありません。 : {0}", GetPublicExpense_InfoPath);
                }

                // The debug code and flag are taken from Configure whether or not the file
                // existed.
                ret = Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_RESULT;
                publicExpenseInfo = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO);
            }

            ReaderLog.Info("[OnshiAuth] GetPublicExpenseInfoExists retCode = {0}, publicExpenseInfo = {1}", $"0x" + ret.ToString("x8"), publicExpenseInfo);

            //公費
            if (ret == 0)
            {
                outputbody.publicExpenseInfoDispFlg = publicExpenseInfo;

                //公費情報
                OnshiAuthSubsidyResponse subsidyInfoListj = (OnshiAuthSubsidyResponse)CommConvert.GetObjectFromJson(medicalExpenseSubsidyInfo, typeof(OnshiAuthSubsidyResponse));

                // Unparseable subsidy data sends a general error and ends the flow, even when the
                // display flag was already set.
                if (subsidyInfoListj == null)
                {
                    cn.sendGeneralErrorForMain();
                    ReaderLog.Error($"[OnshiAuth] GetPublicExpenseInfoExists is Illegal data. retCode={outputbody.retCode}");
                    return result;
                }

                //公費情報 リスト作成
                List<MedicalExpenseSubsidy> medicalExpenseSubsidyList = new List<MedicalExpenseSubsidy>();
                // Each subsidy is mapped: id becomes subsidyID, name becomes
                // medicalExpenseSubsidyName, and shortenedName becomes abbreviation.
                foreach (var s in subsidyInfoListj.medicalExpenseSubsidyList)
                {
                    MedicalExpenseSubsidy medicalExpenseSubsidy = new MedicalExpenseSubsidy();

                    medicalExpenseSubsidy.subsidyID = s.id;
                    medicalExpenseSubsidy.medicalExpenseSubsidyName = s.name;
                    medicalExpenseSubsidy.abbreviation = s.shortenedName;
                    medicalExpenseSubsidyList.Add(medicalExpenseSubsidy);

                    ReaderLog.Info($"getPublicExpenseInfoList: id={medicalExpenseSubsidy.subsidyID}, name={medicalExpenseSubsidy.medicalExpenseSubsidyName}, abbreviation={medicalExpenseSubsidy.abbreviation}");
                }
                outputbody.medicalExpenseSubsidyList = medicalExpenseSubsidyList;
            }
            else
            {
                ReaderLog.Error("[OnshiAuth] GetPublicExpenseInfoExists Not Success");
                // A public expense failure clears the stored identifier before returning the code.
                cn.mIdentifier = "";
                outputbody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)ret;
                commReturnMsg.setMsgBody(outputbody);
                cn.sendMsg4MainThread(commReturnMsg);
                return result;
            }

            //紹介状情報
            OnshiAuthReferralList ReferraList = new OnshiAuthReferralList();
            // Created unconditionally, so outputbody.referrals is assigned from it on both
            // branches. When cisUsageFlg is false, the response receives whatever referrals a new
            // msgGetReferralMsgRes holds.
            msgGetReferralMsgRes outputGetReferraListbody = new msgGetReferralMsgRes();

            if (reqBody.cisUsageFlg)
            {
                if (!cn.mOnshiAuthDebugMode)
                {
                    ReferraList = OnshiAuthApi.GetReferralList(cn.mReaderName, result.InsuranceId);
                }
                else
                {
                    string GetReferralList_InfoPath = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_INFO;
                    // In debug mode the code comes from Configure before the file check. If the
                    // file is missing, Info keeps its initial value while RetCode may still be 0.
                    ReferraList.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_RESULT;

                    if (File.Exists(GetReferralList_InfoPath))
                    {
                        ReaderLog.Debug("[debug] テストデータを読み込みます:{0}", GetReferralList_InfoPath);
                        StreamReader st = new StreamReader(GetReferralList_InfoPath, Encoding.GetEncoding("utf-8"));
                        ReferraList.Info = st.ReadToEnd();
                        st.Close();

                        int delay = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_DELAYTIME;
                        if (delay <= 0)
                        {
                            delay = 1;
                        }
                        ReaderLog.Debug($"Wait Response of RecordInsuranceAsync... DelayTime:{delay}");
                        Thread.Sleep(delay);
                    }
                }

                var referralRetCode = $"0x{ReferraList.RetCode.ToString("x8")}";
                ReaderLog.Info("[OnshiAuth] GetReferralList retCode = {0}", referralRetCode);
                // A nonzero referral code returns the body with that code; the stored identifier
                // is not cleared on this path.
                if (ReferraList.RetCode != 0u)
                {
                    outputbody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)ReferraList.RetCode;
                    commReturnMsg.setMsgBody(outputbody);
                    cn.sendMsg4MainThread(commReturnMsg);
                    ReaderLog.Error($"[OnshiAuth] GetReferralList Not Success retCode={outputbody.retCode}");
                    return result;
                }

                OnshiAuthReferralResponse responseReferralList = (OnshiAuthReferralResponse)CommConvert.GetObjectFromJson(ReferraList.Info, typeof(OnshiAuthReferralResponse));

                // Unparseable referral data sends a general error; the logged retCode is the value
                // still held in the body.
                if (responseReferralList == null)
                {
                    cn.sendGeneralErrorForMain();
                    ReaderLog.Error($"[OnshiAuth] GetReferralList is Illegal data. retCode={outputbody.retCode}");
                    return result;
                }

                //紹介情報 リスト作成
                foreach (var p in responseReferralList.referralList)
                {
                    // Each referral copies id, date, institution name and subject into the
                    // response list.
                    Referral referral = new Referral();
                    referral.id = p.id;
                    referral.date = p.date;
                    referral.medicalInstitutionName = p.medicalInstitutionName;
                    referral.subject = p.subject;
                    outputGetReferraListbody.referrals.Add(referral);

                    ReaderLog.Info($"getReferralList: id={referral.id}, date={referral.date}, medicalInstitutionName={referral.medicalInstitutionName}, subject={referral.subject}");
                }
            }
            else
            {
                ReaderLog.Info("CISUsageFlg is false, GetReferralList is not executed.");
            }
            outputbody.referrals = outputGetReferraListbody.referrals;

            //同意取得情報
            OnshiAuthConsentRecordInfo consentRecordInfo = new OnshiAuthConsentRecordInfo();

            ReaderLog.Info("[OnshiAuth] execute GetConsentRecord InsuranceId = " + result.InsuranceId);
            if (!cn.mOnshiAuthDebugMode)
            {
                // Runs regardless of request flags; consent data is always fetched for the
                // insurance ID.
                consentRecordInfo = OnshiAuthApi.GetConsentRecord(cn.mReaderName, result.InsuranceId);
            }
            else
            {
                consentRecordInfo.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_RESULT;
                // In debug mode the consent JSON comes directly from a Configure value, not from a
                // file.
                consentRecordInfo.Info = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_INFO;

                int delay = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_DELAYTIME;
                if (delay <= 0)
                {
                    delay = 1;
                }
                ReaderLog.Info("Wait Response of GetConsentRecord... DelayTime:{0}", delay);
                Thread.Sleep(delay);
            }
            ReaderLog.Info("[OnshiAuth] GetConsentRecord retCode = " + $"0x" + consentRecordInfo.RetCode.ToString("x8"));

            // A nonzero consent code clears the stored identifier and returns the body with that
            // code.
            if (consentRecordInfo.RetCode != 0u)
            {
                cn.mIdentifier = "";
                outputbody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)consentRecordInfo.RetCode;
                commReturnMsg.setMsgBody(outputbody);
                cn.sendMsg4MainThread(commReturnMsg);
                ReaderLog.Error($"[OnshiAuth] GetConsentRecord Not Success retCode={outputbody.retCode}");
                return result;
            }

            //システム横断 情報 JSONを変換
            var jsonStr = consentRecordInfo.Info;
            OnshiAuthConsentRecordResponse consentRecordInfoJson = (OnshiAuthConsentRecordResponse)CommConvert.GetObjectFromJson(jsonStr, typeof(OnshiAuthConsentRecordResponse));

            // Unparseable consent JSON sends a general error and ends the flow after all other
            // data was gathered.
            if (consentRecordInfoJson == null)
            {
                cn.sendGeneralErrorForMain();
                ReaderLog.Error($"[OnshiAuth] GetConsentRecord is Illegal data. retCode={outputbody.retCode}");
                return result;
            }

            //転記フラグ
            outputbody.inheritanceFlg = consentRecordInfoJson.inheritanceFlg;

            //手術実績情報同意取得有無
            outputbody.operationInfoConsFlg = consentRecordInfoJson.operationInfoConsFlg;

            //傷病名情報同意取得有無
            outputbody.diagnosisInfoConsFlg = consentRecordInfoJson.diagnosisInfoConsFlg;

            //薬剤情報同意取得有無
            outputbody.pharmConsFlg = consentRecordInfoJson.pharmConsFlg;

            //特定健診等情報同意取得有無
            outputbody.healthConsFlg = consentRecordInfoJson.healthConsFlg;

            ReaderLog.Info($"inheritanceFlg = {outputbody.inheritanceFlg}, operationInfoConsFlg = {outputbody.operationInfoConsFlg}, " +
                $"diagnosisInfoConsFlg = {outputbody.diagnosisInfoConsFlg}, pharmConsFlg = {outputbody.pharmConsFlg}, healthConsFlg = {outputbody.healthConsFlg}");

            // The only successful send: the body now carries the identifier, name, flags and
            // lists, with retCode still holding the accepted authentication code (for example 1 if
            // authentication returned 1).
            commReturnMsg.setMsgBody(outputbody);
            cn.sendMsg4MainThread(commReturnMsg);

            // Every path returns the authentication result, so a caller sees the accepted code
            // even when a later lookup failed and an error was sent.
            return result;
        }

        /// <summary>
        /// 生体認証
        /// </summary>
        /// <returns>OnshiAuthResult</returns>
        private async Task<OnshiAuthResult> CheckBioAuth()
        {
            // Builds exactly one response per call; unlike Auth, no branch returns early.
            CommMessage commReturnMsg = new CommMessage();
            msgSPBioAuthMsgRes outputbody = new msgSPBioAuthMsgRes();
            // The request body supplies the secret key and its version passed to the biometric
            // call.
            var reqBody = m_reqMessage.body as msgSPBioAuthMsgReq;

            // Replaced in both branches; the initial instance only gives the variable a value
            // before the debug out call.
            var result = new OnshiAuthResult();

            // Renewed before the wait, as in Auth; icCardCheckFlg is not changed by this method.
            cn.mCancelToken.RenewBlockingCancellationTokenSource();

            //IC検知
            if (cn.mOnshiAuthDebugMode)
            {
                // The debug helper fills the result from the key and version through its out
                // parameter, with no delay or API call here.
                OnshiAuthDebugBioAuth(reqBody.biocertificateSecretKey, reqBody.biocertificateSecretKeyVersion, out result);
            }
            else
            {
                result = await cn.mCancelToken.RegisterTask(
                    OnshiAuthApi.BioAuthAsync(cn.mReaderName, cn.mPairReaderName, reqBody.biocertificateSecretKey, reqBody.biocertificateSecretKeyVersion, cn.mCancelToken.Token));
            }
            //戻り値を確認
            var retCode = $"0x{result.RetCode.ToString("x8")}";
            ReaderLog.Info("[OnshiAuth] ExecuteBioAuthAsync retCode = {0}", retCode);

            // Code and identifier are copied before any branch, so a failure or cancel response
            // may carry a null or partial identifier.
            outputbody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)result.RetCode;
            outputbody.identifier = result.InsuranceId;

            // The branches below only log. Cancel, failure, null ID and success all fall through
            // to the same single send.
            if (OnshiAuthConst.ONSHIAUTH_CANCEL == result.RetCode)
            {
                //キャンセルの場合
                ReaderLog.Info("[OnshiAuth] PinAuthAsyncSP cancel");

                // Reassigns the same code already set above, so the cancel response matches the
                // other paths.
                outputbody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)result.RetCode;
            }
            else if (result.RetCode != OnshiAuthConst.ONSHIAUTH_RESULT_SUCCESS && result.RetCode != OnshiAuthConst.ONSHIAUTH_RESULT_IC_NOT_CHECKED && result.RetCode != OnshiAuthConst.ONSHIAUTH_RESULT_IC_MANUAL)
            {
                //結果が0ではない場合
                ReaderLog.Error("[OnshiAuth] ExecuteBioAuthAsync Not Success");
            }
            else if (null == result.InsuranceId)
            {
                //保険IDが空
                ReaderLog.Debug("[OnshiAuth] insuranceId is null");
            }

            // Sent on every path, including cancel and failure, with the raw result code.
            commReturnMsg.setMsgBody(outputbody);
            cn.sendMsg4MainThread(commReturnMsg);

            // The result is returned as received, for the caller to act on the code and insurance
            // ID.
            return result;
        }
    }
}
