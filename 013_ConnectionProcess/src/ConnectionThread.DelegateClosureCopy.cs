/*
 * Runs the online qualification check through OnshiAuthApi and builds the reply for the main
 * thread from its results. NoPinDelegateAsync calls the API in a fixed order: the delegate check,
 * the insured person's name, specific-disease info, then refill and prescription data when the
 * request asks for them, public-expense info, the referral list when the request asks for it, and
 * the consent record. Each result is copied into the shared this.body, and the insurance id goes
 * into cb.mIdentifier. When cb.mOnshiAuthDebugMode is set, each step instead takes its return code
 * and data from Configure values or JSON files and sleeps for a configured delay. The first step
 * that fails sends one message to the main thread and returns, and only a full pass sends body
 * with the first call's code.
 */
using EvdeLio;
using OnshiAuth;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ConnectionProcess
{
    #region クラス宣言
    // 接続処理
    internal partial class ConnectionThread : IDisposable
    {

        #region Methods

        /// <summary>
        /// 資格確認処理（オンライン）
        /// </summary>
        async Task<OnshiAuthResult> NoPinDelegateAsync()
        {
            // Runs before mCancelToken.Token is read for the API call below, so that call is
            // handed the token from the renewed source.
            this.cb.mCancelToken.RenewBlockingCancellationTokenSource();
            this.cb.icCardCheckFlg = true;
            OnshiAuthResult authResultData;
            if (!this.cb.mOnshiAuthDebugMode)
            {
                Task<OnshiAuthResult> noPinTask = OnshiAuthApi.NoPinDelegateAsync(this.cb.mCancelToken.Token);
                // The task is passed by reference to the cancel-token holder, and the awaited
                // value it returns is used as the result of the delegate call.
                authResultData = await this.cb.mCancelToken.RegisterTask(ref noPinTask);
            }
            else
            {
                // Debug path: the return code and insurance id come from Configure, and a non-zero
                // null flag forces the id to null so that the null-id branch further down can be
                // exercised.
                authResultData = new OnshiAuthResult();
                authResultData.RetCode = Configure.ONSHI_AUTH_DEBUG_NOPINDELEGATEASYNC_RESULT; // 成功
                authResultData.InsuranceId = Configure.ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_INSURANCEID;
                if (Configure.ONSHI_AUTH_DEBUG_AUTHASYNC_NULL_FLG != 0)
                {
                    authResultData.InsuranceId = null; // null
                }

                int delay = Configure.ONSHI_AUTH_DEBUG_NOPINDELEGATEASYNC_DELAYTIME;
                // Clamps a zero or negative configured delay to 1 ms. Thread.Sleep blocks the
                // current thread here instead of awaiting.
                if (delay <= 0) delay = 1;
                ReaderLog.Info("Wait Response of NoPinDelegateAsync... DelayTime:{0}", delay);
                Thread.Sleep(delay);
            }
            this.cb.icCardCheckFlg = false;

            // The "x8" format gives eight lower-case hex digits padded with zeros, so a code of 5
            // logs as 0x00000005 and 0x81000008 logs as 0x81000008.
            string ret = string.Format("0x{0}", authResultData.RetCode.ToString("x8"));
            ReaderLog.Info("[OnshiAuth] NoPinDelegateAsync retCode = {0}", ret);

            // 中止された場合
            if (0x81000008u == authResultData.RetCode)
            {
                ReaderLog.Info("[OnshiAuth] NoPinDelegateAsync cancel");
                // Casting the uint to int before the enum wraps large codes to negative values,
                // for example 0x81000008 becomes -2130706424. The main thread receives body with
                // that code and nothing else is fetched.
                this.body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)(int)authResultData.RetCode;
                this.sendMsg.setMsgBody(this.body);
                this.cb.sendMsg4MainThread(this.sendMsg);
                return authResultData;
            }
            else if (0x81000007u == authResultData.RetCode)
            {
                // UpdateTerms runs here, but this code is not in the accepted set below, so
                // execution then falls into the not-success branch and sends this code to the main
                // thread.
                this.cb.UpdateTerms();
            }
            // 正常終了、即時モード警告、委任モード警告、委任モードシステム未設定以外は終了
            if (authResultData.RetCode != (uint)OnshiAuthRetCode.NORMAL_END
                && 1u != authResultData.RetCode
                && 5u != authResultData.RetCode
                && 0x8100000Cu != authResultData.RetCode)
            {
                // Any code other than NORMAL_END, 1, 5 or 0x8100000C ends the flow. The three
                // non-normal codes are let through, and the last lines of the method still report
                // them to the main thread after every later step succeeds.
                ReaderLog.Error("[OnshiAuth] NoPinDelegateAsync Not Success");
                this.body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)(int)authResultData.RetCode;
                this.sendMsg.setMsgBody(this.body);
                this.cb.sendMsg4MainThread(this.sendMsg);
                return authResultData;
            }

            // Even when the code was accepted, a missing insurance id ends the flow with a general
            // error rather than a coded reply, because every later API call needs this id.
            if (authResultData.InsuranceId == null)
            {
                ReaderLog.Error("[OnshiAuth] NoPinDelegateAsync InsuranceId is null");
                this.cb.sendGeneralErrorForMain();
                return authResultData;
            }
            this.body.identifier = authResultData.InsuranceId;
            // The id is stored both in the reply body and in cb.mIdentifier. Some later failure
            // branches reset cb.mIdentifier to an empty string.
            this.cb.mIdentifier = authResultData.InsuranceId;

            string insuredPersonName = default;
            // 本人名取得
            ReaderLog.Info("[OnshiAuth] execute GetInsuredPersonName InsuranceId = {0}", authResultData.InsuranceId);
            uint result;
            if (!this.cb.mOnshiAuthDebugMode)
            {
                // Synchronous call made with the reader name and the insurance id. The name comes
                // back through the out parameter, and its status is given by the return value.
                result = OnshiAuthApi.GetInsuredPersonName(this.cb.mReaderName, authResultData.InsuranceId, out insuredPersonName);
            }
            else
            {
                result = Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_RESULT; // 成功 処理未実施はOnshiAuthRetCode.UNIMPLEMENTED
                insuredPersonName = Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NAME;
                if (Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NULL != 0)
                {
                    insuredPersonName = null; // null
                }
            }

            ret = string.Format("0x{0}", result.ToString("x8"));
            ReaderLog.Info("[OnshiAuth] GetInsuredPersonName retCode = {0}", ret);

            // The name is checked for null before the return code is checked. As a result, a null
            // name with any code produces the general error, and a present name is written into
            // body even when the code then fails.
            if (insuredPersonName != null)
            {
                // 氏名情報の改行文字を削除
                this.body.name = this.cb.trimingName(in insuredPersonName);
            }
            else
            {
                ReaderLog.Error("[OnshiAuth] GetInsuredPersonName name is null");
                this.cb.sendGeneralErrorForMain();
                return authResultData;
            }

            // A non-normal name result is sent as body.retCode through the same
            // uint-to-int-to-enum cast used above.
            if (result != (uint)OnshiAuthRetCode.NORMAL_END)
            {
                ReaderLog.Error("[OnshiAuth] GetInsuredPersonName Not Success");
                this.body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)(int)result;
                this.sendMsg.setMsgBody(this.body);
                this.cb.sendMsg4MainThread(this.sendMsg);
                return authResultData;
            }

            bool specificDiseasesCertificateInfo;
            // 特定疾病療養情報有無取得
            ReaderLog.Info("[OnshiAuth] execute GetSpecificDiseasesCertificateInfoExists InsuranceId = {0}", authResultData.InsuranceId);
            if (!this.cb.mOnshiAuthDebugMode)
            {
                // Returns a status code and, through the out parameter, whether specific-disease
                // certificate info exists. In debug mode the flag is instead converted from a
                // Configure value with Convert.ToBoolean.
                result = OnshiAuthApi.GetSpecificDiseasesCertificateInfoExists(this.cb.mReaderName, authResultData.InsuranceId, out specificDiseasesCertificateInfo);
            }
            else
            {
                result = Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_RESULT; // 成功 処理未実施はOnshiAuthRetCode.UNIMPLEMENTED
                specificDiseasesCertificateInfo = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_SPECIFICDISEASESCERTIFICATEINFO);
            }

            ret = string.Format("0x{0}", result.ToString("x8"));
            ReaderLog.Info("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists retCode = {0}", ret);
            ReaderLog.Debug("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists specificDiseasesCertificateInfo = {0}", specificDiseasesCertificateInfo);
            if (result != (uint)OnshiAuthRetCode.NORMAL_END)
            {
                ReaderLog.Info("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists Not Success");
                this.body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)(int)result;
                this.sendMsg.setMsgBody(this.body);
                this.cb.sendMsg4MainThread(this.sendMsg);
                return authResultData;
            }
            else
            {
                // The bool is stored as an int flag: true becomes 1 and false becomes 0.
                this.body.specialInfoFlag = specificDiseasesCertificateInfo == true ? 1 : 0;
            }

            // The refill and prescription block runs only when the incoming request sets
            // prescriptionExecutionFlg. Otherwise body.prescriptions and
            // body.refillNoSupportedDispFlg are left untouched.
            if (reqBody.prescriptionExecutionFlg)
            {
                bool refillNoSupportedDispFlg = false;

                // 前回差し替え表示区分取得
                if (!this.cb.mOnshiAuthDebugMode)
                {
                    // Fetches the refill display flag for this insurance id. The variable starts
                    // out false, so false is the value used if the call does not change it.
                    result = OnshiAuthApi.GetRefillPrescriptionInfo(this.cb.mReaderName, authResultData.InsuranceId, out refillNoSupportedDispFlg);
                }
                else
                {
                    result = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_RESULT; // 成功 処理未実施はOnshiAuthRetCode.UNIMPLEMENTED
                    refillNoSupportedDispFlg = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO);
                    int delay = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_DELAYTIME;
                    if (delay <= 0) delay = 1;
                    ReaderLog.Info($"Wait Response of Get Refill Prescription.. Delay Time:{delay}");
                    Thread.Sleep(delay);
                }

                // 取得結果を確認
                ReaderLog.Info("[OnshiAuth] GetRefillPrescriptionInfo retCode = " + string.Format("0x{0}", result.ToString("x8")));
                ReaderLog.Debug($"[OnshiAuth] GetRefillPrescriptionInfo specificDiseasesCertificateInfo = {refillNoSupportedDispFlg}");

                //オンライン資格確認サーバーからの返却結果確認
                if (result != (uint)OnshiAuthRetCode.NORMAL_END)
                {
                    ReaderLog.Error("[OnshiAuth] GetRefillPrescriptionInfo Not Success");
                    // On this failure the stored identifier is cleared before the coded reply is
                    // sent.
                    this.cb.mIdentifier = "";
                    this.body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)(int)result;
                    this.sendMsg.setMsgBody(this.body);
                    this.cb.sendMsg4MainThread(this.sendMsg);
                    return authResultData;
                }

                this.body.refillNoSupportedDispFlg = refillNoSupportedDispFlg;

                // 処方予定一覧取得
                OnshiAuthPrescriptionList prescriptionResultData = new OnshiAuthPrescriptionList();
                // msg is used only as a holder for the Prescription list built below, and that
                // list is later handed to body.
                msgGetPrescriptionMsgRes msg = new msgGetPrescriptionMsgRes();
                if (!this.cb.mOnshiAuthDebugMode)
                {
                    // Only the non-debug path checks RetCode. A non-zero code is sent to the main
                    // thread before any parsing is attempted.
                    prescriptionResultData = OnshiAuthApi.GetPrescriptionList(cb.mReaderName, authResultData.InsuranceId);
                    if (prescriptionResultData.RetCode != 0)
                    {
                        ReaderLog.Info("[OnshiAuth] GetPrescriptionList Not Success");
                        this.body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)(int)prescriptionResultData.RetCode;
                        this.sendMsg.setMsgBody(this.body);
                        this.cb.sendMsg4MainThread(this.sendMsg);
                        return authResultData;
                    }
                }
                else
                {
                    // In debug mode the prescription JSON is read from a configured file path. If
                    // that file is missing, Info keeps the value it got from the new
                    // OnshiAuthPrescriptionList.
                    string path = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_INFO_PATH;
                    if (File.Exists(path))
                    {
                        ReaderLog.Debug("[debug] Json変換します");

                        // 読み込むファイルをstring型で読み出し
                        StreamReader sr = new StreamReader(path, Encoding.GetEncoding("utf-8"));
                        prescriptionResultData.Info = sr.ReadToEnd();

                        sr.Close();

                        int delay = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
                        if (delay <= 0) delay = 1;
                        ReaderLog.Debug($"Wait Response of RecordInsuranceAsync... DelayTime:{delay}");
                        Thread.Sleep(delay);
                    }
                }

                // The JSON text is deserialized into the response model. A null result from the
                // converter is treated as illegal data and ends the flow with a general error. The
                // retCode shown in that log line is whatever body held beforehand.
                DataModel.OnshiAuthPrescriptionResponse ds = (DataModel.OnshiAuthPrescriptionResponse)CommConvert.GetObjectFromJson(prescriptionResultData.Info, typeof(DataModel.OnshiAuthPrescriptionResponse));
                if (ds == null)
                {
                    this.cb.sendGeneralErrorForMain();
                    ReaderLog.Error($"[OnshiAuth] GetPrescriptionList is Illegal data. retCode={body.retCode}");
                    return authResultData;
                }
                // Each item from the server is copied field by field into a new Prescription
                // object, so the list sent to the main thread holds its own objects.
                foreach (var data in ds.prescriptionList)
                {
                    Prescription outPrescription = new Prescription();
                    outPrescription.id = data.id;
                    outPrescription.date = data.date;
                    outPrescription.medicalInstitutionName = data.medicalInstitutionName;
                    outPrescription.subject = data.subject;
                    outPrescription.expireKbn = data.expireKbn;
                    outPrescription.selected = false; // 選択状態をfalseで初期化
                    msg.prescriptions.Add(outPrescription);
                    ReaderLog.Info("getPresccriptionList: id=" + outPrescription.id +
                                    ", date=" + outPrescription.date +
                                    ", medicalInstitutionName=" + outPrescription.medicalInstitutionName +
                                    ", subject=" + outPrescription.subject +
                                    ", " + string.Format("expireKbn={0}, selected={1}", outPrescription.expireKbn, outPrescription.selected));
                }
                // body now refers to the same list object that msg holds.
                this.body.prescriptions = msg.prescriptions;
            }

            // 公費負担医療情報取得
            bool publicExpenseInfoDispFlg = false;
            // Starts out empty. In debug mode it stays empty when the test file is absent, and it
            // is then passed to the JSON converter in that state.
            string resultJson = "";
            ReaderLog.Info("[OnshiAuth] execute GetPublicExpenseInfoExists InsuranceId = " + authResultData.InsuranceId + "");
            if (!this.cb.mOnshiAuthDebugMode)
            {
                // Returns a status code plus two out values: the display flag and the raw JSON
                // text of the subsidy list, which is parsed further down only on success.
                result = OnshiAuthApi.GetPublicExpenseInfoExists(this.cb.mReaderName, authResultData.InsuranceId, out publicExpenseInfoDispFlg, out resultJson);
            }
            else
            {
                result = Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_RESULT; // 成功 処理未実施はOnshiAuthRetCode.UNIMPLEMENTED
                publicExpenseInfoDispFlg = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO);

                string path = Configure.DEF_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO2_PATH;
                if (File.Exists(path))
                {
                    ReaderLog.Debug("[debug] Json変換します");

                    // 読み込むファイルをstring型で読み出し
                    StreamReader sr = new StreamReader(path, Encoding.GetEncoding("utf-8"));
                    resultJson = sr.ReadToEnd();

                    sr.Close();

                    // This debug branch reuses the prescription delay setting and the
                    // RecordInsuranceAsync log text instead of a setting of its own.
                    int delay = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
                    if (delay <= 0) delay = 1;
                    ReaderLog.Debug($"Wait Response of RecordInsuranceAsync... DelayTime:{delay}");
                    Thread.Sleep(delay);
                }
                else
                {
                    ReaderLog.Debug("[debug] テストデータがありません。 : {0}", path);
                }
            }

            ReaderLog.Info("[OnshiAuth] GetPublicExpenseInfoExists retCode = {0}, publicExpenseInfo = {1}", string.Format("0x{0}", result.ToString("x8")), publicExpenseInfoDispFlg);
            // Here the success case comes first: the flag is stored, the JSON is parsed, and the
            // subsidy list is rebuilt. The else branch clears the identifier and sends the code.
            if (result == (uint)OnshiAuthRetCode.NORMAL_END)
            {
                this.body.publicExpenseInfoDispFlg = publicExpenseInfoDispFlg;
                DataModel.OnshiAuthSubsidyResponse ds = (DataModel.OnshiAuthSubsidyResponse)CommConvert.GetObjectFromJson(resultJson, typeof(DataModel.OnshiAuthSubsidyResponse));
                if (ds == null)
                {
                    this.cb.sendGeneralErrorForMain();
                    ReaderLog.Error($"[OnshiAuth] GetPublicExpenseInfoExists is Illegal data. retCode={body.retCode}");
                    return authResultData;
                }
                // A fresh list replaces any previous subsidy list on body, so entries from an
                // earlier run on the same body are not carried over.
                this.body.medicalExpenseSubsidyList = new System.Collections.Generic.List<MedicalExpenseSubsidy>();
                foreach (var data in ds.medicalExpenseSubsidyList)
                {
                    MedicalExpenseSubsidy outMedicalExpenseSubsidy = new MedicalExpenseSubsidy();
                    // The server field names id, name and shortenedName map to subsidyID,
                    // medicalExpenseSubsidyName and abbreviation.
                    outMedicalExpenseSubsidy.subsidyID = data.id;
                    outMedicalExpenseSubsidy.medicalExpenseSubsidyName = data.name;
                    outMedicalExpenseSubsidy.abbreviation = data.shortenedName;
                    this.body.medicalExpenseSubsidyList.Add(outMedicalExpenseSubsidy);
                    ReaderLog.Info("getPublicExpenseInfoList: id=" + outMedicalExpenseSubsidy.subsidyID +
                                   ", name=" + outMedicalExpenseSubsidy.medicalExpenseSubsidyName +
                                   ", abbreviation=" + outMedicalExpenseSubsidy.abbreviation);
                }
            }
            else
            {
                ReaderLog.Error("[OnshiAuth] GetPublicExpenseInfoExists Not Success");
                this.cb.mIdentifier = "";
                this.body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)(int)result;
                this.sendMsg.setMsgBody(this.body);
                this.cb.sendMsg4MainThread(this.sendMsg);
                return authResultData;
            }

            OnshiAuthReferralList referralResultData = new OnshiAuthReferralList();
            // referralMsg is created whether or not referrals are fetched, so body.referrals is
            // assigned from it in both cases.
            msgGetReferralMsgRes referralMsg = new msgGetReferralMsgRes();
            // The referral list is requested only when the request sets cisUsageFlg. Otherwise the
            // flow skips straight to the consent record.
            if (reqBody.cisUsageFlg)
            {
                if (!this.cb.mOnshiAuthDebugMode)
                {
                    referralResultData = OnshiAuthApi.GetReferralList(cb.mReaderName, authResultData.InsuranceId);
                }
                else
                {
                    string path = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_INFO;
                    // In debug mode the return code is set before the file check, so a missing
                    // file still passes this code on while Info keeps the value it got from the
                    // new object.
                    referralResultData.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_RESULT;
                    if (File.Exists(path))
                    {
                        ReaderLog.Debug("[debug] Json変換します");

                        // 読み込むファイルをstring型で読み出し
                        StreamReader sr = new StreamReader(path, Encoding.GetEncoding("utf-8"));
                        referralResultData.Info = sr.ReadToEnd();

                        sr.Close();

                        int delay = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_DELAYTIME;
                        if (delay <= 0) delay = 1;
                        ReaderLog.Debug($"Wait Response of RecordInsuranceAsync... DelayTime:{delay}");
                        Thread.Sleep(delay);
                    }
                }

                ret = string.Format("0x{0}", referralResultData.RetCode.ToString("x8"));
                ReaderLog.Info("[OnshiAuth] GetReferralList retCode = {0}", ret);
                // A non-normal referral code is sent to the main thread, and it is logged after
                // the send.
                if (referralResultData.RetCode != (uint)OnshiAuthRetCode.NORMAL_END)
                {
                    this.body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)(int)referralResultData.RetCode;
                    this.sendMsg.setMsgBody(this.body);
                    this.cb.sendMsg4MainThread(this.sendMsg);
                    ReaderLog.Error($"[OnshiAuth] GetReferralList Not Success retCode={body.retCode}");
                    return authResultData;
                }

                DataModel.OnshiAuthReferralResponse ds = (DataModel.OnshiAuthReferralResponse)CommConvert.GetObjectFromJson(referralResultData.Info, typeof(DataModel.OnshiAuthReferralResponse));
                if (ds == null)
                {
                    this.cb.sendGeneralErrorForMain();
                    ReaderLog.Error($"[OnshiAuth] GetReferralList is Illegal data. retCode={body.retCode}");
                    return authResultData;
                }
                // Each referral is copied into a new Referral with id, date, institution name and
                // subject, and appended to referralMsg.referrals.
                foreach (var data in ds.referralList)
                {
                    Referral outReferral = new Referral();
                    outReferral.id = data.id;
                    outReferral.date = data.date;
                    outReferral.medicalInstitutionName = data.medicalInstitutionName;
                    outReferral.subject = data.subject;
                    referralMsg.referrals.Add(outReferral);
                    ReaderLog.Info("getReferralList: id=" + outReferral.id +
                                   ", date=" + outReferral.date +
                                   ", medicalInstitutionName=" + outReferral.medicalInstitutionName +
                                   ", subject=" + outReferral.subject);
                }
            }
            else
            {
                ReaderLog.Info("CISUsageFlg is false, GetReferralList is not executed.");
            }
            // When cisUsageFlg is false, this assigns the list of the freshly constructed
            // referralMsg, which this code has not filled.
            this.body.referrals = referralMsg.referrals;

            OnshiAuthConsentRecordInfo consentRecordInfo = new OnshiAuthConsentRecordInfo();
            // 同意記録情報取得
            ReaderLog.Info("[OnshiAuth] execute GetConsentRecord InsuranceId = " + authResultData.InsuranceId + "");
            if (!this.cb.mOnshiAuthDebugMode)
            {
                // The consent record is always fetched once the earlier steps pass. Its RetCode
                // and JSON Info are checked in that order below.
                consentRecordInfo = OnshiAuthApi.GetConsentRecord(this.cb.mReaderName, authResultData.InsuranceId);
            }
            else
            {
                consentRecordInfo.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_RESULT; // 成功
                // In debug mode the consent JSON comes directly from a Configure string rather
                // than from a file.
                consentRecordInfo.Info = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_INFO;
                int delay = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_DELAYTIME;
                if (delay <= 0) delay = 1;
                ReaderLog.Info("Wait Response of GetConsentRecord... DelayTime:{0}", delay);
                Thread.Sleep(delay);
            }

            ReaderLog.Info("[OnshiAuth] GetConsentRecord retCode = " + string.Format("0x{0}", consentRecordInfo.RetCode.ToString("x8")));
            if (consentRecordInfo.RetCode != (uint)OnshiAuthRetCode.NORMAL_END)
            {
                // A failed consent lookup clears the stored identifier and sends this call's code
                // instead of the delegate code.
                this.cb.mIdentifier = "";
                this.body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)(int)consentRecordInfo.RetCode;
                this.sendMsg.setMsgBody(this.body);
                this.cb.sendMsg4MainThread(this.sendMsg);
                ReaderLog.Error($"[OnshiAuth] GetConsentRecord Not Success retCode={body.retCode}");
                return authResultData;
            }
            // The consent JSON must deserialize to a non-null model. Otherwise the main thread
            // receives a general error and none of the consent flags are set.
            DataModel.OnshiAuthConsentRecordResponse rs = (DataModel.OnshiAuthConsentRecordResponse)CommConvert.GetObjectFromJson(consentRecordInfo.Info, typeof(DataModel.OnshiAuthConsentRecordResponse));
            if (rs == null)
            {
                this.cb.sendGeneralErrorForMain();
                ReaderLog.Error($"[OnshiAuth] GetConsentRecord is Illegal data. retCode={body.retCode}");
                return authResultData;
            }
            // Five consent-related flags are copied directly from the parsed record into body.
            this.body.inheritanceFlg = rs.inheritanceFlg;
            this.body.operationInfoConsFlg = rs.operationInfoConsFlg;
            this.body.diagnosisInfoConsFlg = rs.diagnosisInfoConsFlg;
            this.body.pharmConsFlg = rs.pharmConsFlg;
            this.body.healthConsFlg = rs.healthConsFlg;

            ReaderLog.Info($"inheritanceFlg = {body.inheritanceFlg}, operationInfoConsFlg = {body.operationInfoConsFlg}, " +
                           $"diagnosisInfoConsFlg = {body.diagnosisInfoConsFlg}, pharmConsFlg = {body.pharmConsFlg}, healthConsFlg = {body.healthConsFlg}");
            
            // On a full pass the reported code is the one from the first delegate call, so
            // NORMAL_END, 1, 5 or 0x8100000C reaches the main thread along with all the gathered
            // data. The same auth result is returned on every path, so callers see failures in
            // later steps only through the message sent here or earlier.
            this.body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)(int)authResultData.RetCode;
            this.sendMsg.setMsgBody(this.body);
            this.cb.sendMsg4MainThread(this.sendMsg);
            return authResultData;
        }
        #endregion
    }
    #endregion
}
