/*
 * Runs the insured-person lookup that follows a card authentication and reports the outcome to the
 * main thread. NoPinAuthAsunc awaits a no-PIN authentication, or builds its results from Configure
 * values when bw.mOnshiAuthDebugMode is set. It then uses the returned InsuranceId to query, in a
 * fixed order, the name, specific-disease info, optionally refill and prescription data,
 * public-expense data, verification number B for some card types, optionally referrals, and the
 * consent record, filling the shared this.body field as it goes. PinAuthAsunc runs a PIN
 * authentication and answers with its own fresh message. In both methods every return is preceded
 * by exactly one call to sendMsg4MainThread or sendGeneralErrorForMain, and the caller always gets
 * the authentication result back.
 */
using ConnectionProcess.ConnectionPlugin.Thread;
using ConnectionProcess.DataModel;
using EvdeLio;
using EvdeLio.Exceptions;
using EvdeLio.Property;
using EvdeLio.Utility;
using EvdeLio.SendMessages;
using EvdeLio.XMLFile;
using OnshiAuth;
using OpenCvSharp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ConnectionProcess
{
    internal partial class ConnectionThread : IDisposable
    {

        /// <summary>
        /// Works as a chain of steps, each of which can stop it. The first step with a non-accepted
        /// code sends this.body carrying that code through sendMsg4MainThread and returns. A
        /// response that cannot be parsed goes to sendGeneralErrorForMain instead. If every step
        /// passes, the fields gathered in this.body go out once at the end. The returned
        /// OnshiAuthResult is the authentication result in every case, so the caller cannot tell
        /// from it which later step stopped the chain.
        /// </summary>
        private async Task<OnshiAuthResult> NoPinAuthAsunc()
        {
            OnshiAuthResult result;

            // The flag stays raised only while the authentication call is pending and is lowered
            // after either branch completes, before any result code is examined.
            this.bw.icCardCheckFlg = true;
            // The token source is renewed before mCancelToken.Token is read for the call below, so
            // the token passed to the API comes from the renewed source.
            this.bw.mCancelToken.RenewBlockingCancellationTokenSource();

            ReaderLog.Debug("StaffID : {0}", this.bw.mStaffID);
            if (!this.bw.mOnshiAuthDebugMode)
            {
                // The API task is passed through RegisterTask, and the await resumes with the
                // OnshiAuthResult that the registered task yields.
                result = await this.bw.mCancelToken.RegisterTask(OnshiAuthApi.NoPinAuthAsync(this.bw.mReaderName, this.bw.mCancelToken.Token, this.bw.mStaffID));
            }
            else
            {
                // In this mode no card access happens, and the return code and InsuranceId come
                // from Configure.
                result = new OnshiAuthResult();
                result.RetCode = Configure.ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_RESULT;
                result.InsuranceId = Configure.ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_INSURANCEID;
                ////debug
                if (Configure.ONSHI_AUTH_DEBUG_AUTHASYNC_NULL_FLG != 0)
                {
                    // Clearing InsuranceId here makes the code take the null-identifier path
                    // further down even when the configured return code is accepted.
                    result.InsuranceId = null;
                }
                var delayTime = Configure.ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_DELAYTIME;
                // Zero and negative delays become 1, so a configured 0 still sleeps for 1 ms,
                // while 500 sleeps for 500 ms.
                if (delayTime <= 0)
                {
                    delayTime = 1;
                }
                ReaderLog.Info("Wait Response of NoPinAuthAsync... DelayTime:{0}", delayTime);
                // Thread.Sleep blocks the running thread for the delay instead of yielding as the
                // real branch's await does.
                Thread.Sleep(delayTime);
            }
            this.bw.icCardCheckFlg = false;

            // log
            var hex = String.Format("0x{0}", result.RetCode.ToString("x8"));
            // The "x8" format pads the code to eight lower-case hex digits: 5 logs as 0x00000005,
            // and 0x81000008 logs as 0x81000008.
            ReaderLog.Info("[OnshiAuth] NoPinAuthAsync retCode = {0}", hex);
            
            // This code returns at once, before UpdateTerms and before the accepted-code filter,
            // and carries its own value as retCode.
            if (0x81000008u == result.RetCode) 
            {
                // キャンセルで戻る場合はここで戻る
                ReaderLog.Info("[OnshiAuth] NoPinAuthAsync cancel");
                // The raw uint is cast straight to the result-code enum, so the main thread
                // receives the API's code unchanged.
                this.body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)result.RetCode;
                this.sendMsg.setMsgBody(this.body);
                this.bw.sendMsg4MainThread(this.sendMsg);
                return result;    
            }

            // After the terms update this code does not stop the chain here. Because 0x81000007 is
            // not in the accepted set below, it is then reported as a failure by the next block,
            // so the terms update and the failure report both occur for it.
            if (0x81000007u == result.RetCode)
            {
                // プロキシ規約再取得時は規約を更新
                this.bw.UpdateTerms();
            }
            // Only 0, 1, 5 and 0x8100000C let the chain continue. Any of them that passes all
            // later steps is also the retCode sent at the end, so a run that started with 5
            // finishes with retCode 5, not 0.
            if (0u != result.RetCode &&
                1u != result.RetCode &&
                5u != result.RetCode &&
                0x8100000Cu != result.RetCode)
            {
                ReaderLog.Error("[OnshiAuth] NoPinAuthAsync Not Success");
                this.body.retCode = (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)result.RetCode;
                this.sendMsg.setMsgBody(this.body);
                this.bw.sendMsg4MainThread(this.sendMsg);
                return result;
            }

            // An accepted code with a null InsuranceId is not sent as this.body. It becomes a
            // general error, because every later query needs the identifier.
            if (result.InsuranceId == null)
            {
                ReaderLog.Error("[OnshiAuth] NoPinAuthAsync InsuranceId is null");
                this.bw.sendGeneralErrorForMain();
                return result;
            }
            // The identifier is kept both in the outgoing body and in bw.mIdentifier. Several
            // later failure paths reset bw.mIdentifier to an empty string before reporting.
            this.body.identifier = result.InsuranceId;
            this.bw.mIdentifier = result.InsuranceId;
            
            // --------------
            // 氏名取得
            // --------------
            ReaderLog.Info("[OnshiAuth] execute GetInsuredPersonName InsuranceId = {0}", result.InsuranceId);
            // responseRetCode is reused by the name, disease, refill, public-expense and
            // verification-number steps, so each step overwrites the previous step's code before
            // checking it.
            string responseName = "";
            uint responseRetCode;
            if (!this.bw.mOnshiAuthDebugMode)
            {
                // This call is synchronous, unlike the awaited authentication, and blocks until
                // the name lookup returns.
                responseRetCode = OnshiAuthApi.GetInsuredPersonName(this.bw.mReaderName, result.InsuranceId, out responseName);
            }
            else
            {
                responseRetCode = Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_RESULT;
                responseName = Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NAME;
                if (Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NULL != 0)
                {
                    responseName = null;
                }
                
            }
            ReaderLog.Info("[OnshiAuth] GetInsuredPersonName retCode = {0}", String.Format("0x{0}", responseRetCode.ToString("x8")));
            // A null or empty name is only logged here. The decision is made after the return code
            // is checked.
            if (string.IsNullOrEmpty(responseName))
            {
                ReaderLog.Debug("[OnshiAuth] GetInsuredPersonName name is null");
            }
            // The return code is checked before the name, so a failing code is reported with its
            // own value even when the name is also null.
            if (0u != responseRetCode)
            {
                ReaderLog.Error("[OnshiAuth] GetInsuredPersonName Not Success");
                this.body.retCode = (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)responseRetCode;
                this.sendMsg.setMsgBody(this.body);
                this.bw.sendMsg4MainThread(this.sendMsg);
                return result;
            }
            // Only null is rejected. An empty name passes and is stored after trimingName, while a
            // null name with code 0 produces a general error.
            if (responseName != null)
            {
                this.body.name = bw.trimingName(responseName);
            }
            else
            {
                ReaderLog.Error("[OnshiAuth] GetInsuredPersonName name is null");
                this.bw.sendGeneralErrorForMain();
                return result;
            }

            // --------------
            // 特定疾病利用者情報
            // --------------
            var specialInfoExists = false;
            ReaderLog.Info("[OnshiAuth] execute GetSpecificDiseasesCertificateInfoExists InsuranceId = {0}", result.InsuranceId);
            if (!this.bw.mOnshiAuthDebugMode)
            {
                // This returns a code and, through the out argument, whether specific-disease
                // certificate info exists for the identifier.
                responseRetCode = OnshiAuthApi.GetSpecificDiseasesCertificateInfoExists(this.bw.mReaderName, result.InsuranceId, out specialInfoExists);
            }
            else
            {
                responseRetCode = Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_RESULT;
                // The configured value goes through Convert.ToBoolean, so any non-zero number
                // gives true.
                specialInfoExists = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_SPECIFICDISEASESCERTIFICATEINFO);
            }
            ReaderLog.Info("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists retCode = {0}", String.Format("0x{0}", responseRetCode.ToString("x8")));
            ReaderLog.Debug("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists specificDiseasesCertificateInfo = {0}", specialInfoExists);
            if (0u != responseRetCode)
            {
                ReaderLog.Error("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists Not Success");
                this.body.retCode = (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)responseRetCode;
                this.sendMsg.setMsgBody(this.body);
                this.bw.sendMsg4MainThread(this.sendMsg);
                return result;
            }
            // The bool is stored as a byte: true gives 1 and false gives 0.
            this.body.specialInfoFlag = specialInfoExists == true ? (byte)1 : (byte)0;
            // 処方箋の実行があるときのみ
            if (this.reqBody.prescriptionExecutionFlg)
            { 
                // --------------
                // 要再提示確認情報のチェック
                // --------------
                var refillNoSupportedDispFlg = false;

                // The refill check and prescription list are fetched only when the request's
                // prescriptionExecutionFlg is set. Otherwise this.body.prescriptions is left as it
                // was.
                if (!this.bw.mOnshiAuthDebugMode)
                {
                    responseRetCode = OnshiAuthApi.GetRefillPrescriptionInfo(this.bw.mReaderName, result.InsuranceId, out refillNoSupportedDispFlg);
                }
                else
                {
                    responseRetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_RESULT;
                    refillNoSupportedDispFlg = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO); ;
                    var delayTime = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_DELAYTIME;
                    if (delayTime <= 0)
                    {
                        delayTime = 1;
                    }
                    ReaderLog.Info(String.Format("Wait Response of Get Refill Prescription.. Delay Time:{0}", delayTime));
                    Thread.Sleep(delayTime);
                }
                ReaderLog.Info("[OnshiAuth] GetRefillPrescriptionInfo retCode = " + String.Format("0x{0}", responseRetCode.ToString("x8")));
                ReaderLog.Debug(String.Format("[OnshiAuth] GetRefillPrescriptionInfo specificDiseasesCertificateInfo = {0}", refillNoSupportedDispFlg));

                if (0u != responseRetCode)
                {
                    ReaderLog.Error("[OnshiAuth] GetRefillPrescriptionInfo Not Success");
                    // Unlike the name and disease failures above, this failure clears
                    // bw.mIdentifier before the body is sent.
                    this.bw.mIdentifier = "";
                    this.body.retCode = (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)responseRetCode;
                    this.sendMsg.setMsgBody(this.body);
                    this.bw.sendMsg4MainThread(this.sendMsg);
                    return result;
                }
                // The refill flag is copied only after a zero code, so a failed check leaves the
                // body's previous value in place.
                this.body.refillNoSupportedDispFlg = refillNoSupportedDispFlg;

                // --------------
                // 処方情報取得
                // --------------

                OnshiAuthPrescriptionList prescriptionList = new OnshiAuthPrescriptionList();
                if (!this.bw.mOnshiAuthDebugMode)
                {
                    // The API result carries both a RetCode and the JSON text in Info. Only a zero
                    // RetCode lets that text be parsed below.
                    prescriptionList = OnshiAuthApi.GetPrescriptionList(this.bw.mReaderName, result.InsuranceId);
                    if (0u != prescriptionList.RetCode)
                    {
                        ReaderLog.Error("[OnshiAuth] GetPrescriptionList Not Success");
                        this.body.retCode = (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)prescriptionList.RetCode;
                        this.sendMsg.setMsgBody(this.body);
                        this.bw.sendMsg4MainThread(this.sendMsg);
                        return result;
                    }
                }
                else
                {
                    // In this mode prescriptionList.RetCode is never set and not checked, and Info
                    // is read from a UTF-8 file.
                    string debugFilePath = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_INFO_PATH;

                    // When the file is absent, Info keeps whatever the new
                    // OnshiAuthPrescriptionList held, and the parse below decides whether the
                    // chain goes on.
                    if (System.IO.File.Exists(debugFilePath))
                    {
                        ReaderLog.Debug("[debug] Json変換します");
                        // FileOpen
                        var sr = new System.IO.StreamReader(debugFilePath, System.Text.Encoding.GetEncoding("utf-8"));
                        prescriptionList.Info = sr.ReadToEnd();
                        sr.Close();
                        var delayTime = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
                        if (delayTime <= 0)
                        {
                            delayTime = 1;
                        }
                        ReaderLog.Debug(String.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", delayTime));
                        Thread.Sleep(delayTime);
                    }
                }


                // A null from the JSON conversion ends the chain with a general error. The logged
                // retCode is whatever this.body already held, not a code from this step.
                OnshiAuthPrescriptionResponse objOnshiAuthPrescriptionResponse = (OnshiAuthPrescriptionResponse)EvdeLio.CommConvert.GetObjectFromJson(prescriptionList.Info, typeof(global::ConnectionProcess.DataModel.OnshiAuthPrescriptionResponse));
                if (objOnshiAuthPrescriptionResponse == null)
                {
                    this.bw.sendGeneralErrorForMain();
                    ReaderLog.Error(String.Format("[OnshiAuth] GetPrescriptionList is Illegal data. retCode={0}", this.body.retCode));
                    return result;
                }
                // This local only gathers the converted entries. The shared field is reached
                // through this.body, so the name does not clash with it.
                msgGetPrescriptionMsgRes body = new msgGetPrescriptionMsgRes();
                foreach (DataModel.OnshiAuthPrescriptionData objOnshiAuthPrescriptionData in objOnshiAuthPrescriptionResponse.prescriptionList)
                {
                    Prescription prec = new Prescription();
                    // Each converted entry copies id, date, institution name, subject and
                    // expireKbn from the parsed data.
                    prec.id = objOnshiAuthPrescriptionData.id;
                    prec.date = objOnshiAuthPrescriptionData.date;
                    prec.medicalInstitutionName = objOnshiAuthPrescriptionData.medicalInstitutionName;
                    prec.subject = objOnshiAuthPrescriptionData.subject;
                    prec.expireKbn = objOnshiAuthPrescriptionData.expireKbn;
                    // Every prescription starts unselected.
                    prec.selected = false;
                    body.prescriptions.Add(prec);
                    EvdeLio.ReaderLog.Info("getPresccriptionList: id=" + prec.id + ", date=" + prec.date + ", "
                        + "medicalInstitutionName=" + prec.medicalInstitutionName + ", subject=" + prec.subject + ", "
                        + "expireKbn=" + prec.expireKbn + ", selected=" + prec.selected);
                }
                // The list replaces this.body.prescriptions as a whole instead of appending to it.
                this.body.prescriptions = body.prescriptions;
            }


            // Public-expense data is fetched in every run, whatever the prescription flag says.
            var publicExpenseInfoDispFlg = false;
            string info = "";
            ReaderLog.Info("[OnshiAuth] execute GetPublicExpenseInfoExists InsuranceId = " + result.InsuranceId);
            if (!this.bw.mOnshiAuthDebugMode)
            {
                // A single call returns the code, the display flag and the JSON text that is
                // parsed into the subsidy list below.
                responseRetCode = OnshiAuthApi.GetPublicExpenseInfoExists(this.bw.mReaderName, result.InsuranceId, out publicExpenseInfoDispFlg, out info);
            }
            else
            {

                // In this mode the JSON comes from a file, while the code and flag come from
                // Configure. A missing file leaves info empty.
                string debugFilePath = Configure.DEF_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO2_PATH;

                if (System.IO.File.Exists(debugFilePath))
                {
                    var jsonString = "";
                    ReaderLog.Debug("[debug] Json変換します");
                    // FileOpen
                    var sr = new System.IO.StreamReader(debugFilePath, System.Text.Encoding.GetEncoding("utf-8"));
                    jsonString = sr.ReadToEnd();
                    info = jsonString;
                    sr.Close();
                    var delayTime = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
                    if (delayTime <= 0)
                    {
                        delayTime = 1;
                    }
                    ReaderLog.Debug(String.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", delayTime));
                    Thread.Sleep(delayTime);
                }

                // These Configure values are applied whether or not the file was found.
                responseRetCode = Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_RESULT;
                publicExpenseInfoDispFlg = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO);
            }
            ReaderLog.Info("[OnshiAuth] GetPublicExpenseInfoExists retCode = " + String.Format("0x{0}", responseRetCode.ToString("x8")));
            ReaderLog.Info(String.Format("[OnshiAuth] GetPublicExpenseInfoExists publicExpenseInfo = {0}", publicExpenseInfoDispFlg));
            if (0u != responseRetCode)
            {
                ReaderLog.Error("[OnshiAuth] GetPublicExpenseInfoExists Not Success");
                // This failure clears bw.mIdentifier before the message goes out.
                this.bw.mIdentifier = "";
                this.body.retCode = (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)responseRetCode;
                this.sendMsg.setMsgBody(this.body);
                this.bw.sendMsg4MainThread(this.sendMsg);
                return result;
            }
            // The display flag is stored only after a zero code.
            this.body.publicExpenseInfoDispFlg = publicExpenseInfoDispFlg;

            // The JSON text is parsed regardless of the flag's value. A null parse ends the chain
            // with a general error.
            OnshiAuthSubsidyResponse objOnshiAuthSubsidyResponse = (OnshiAuthSubsidyResponse)EvdeLio.CommConvert.GetObjectFromJson(info, typeof(global::ConnectionProcess.DataModel.OnshiAuthSubsidyResponse));
            if (objOnshiAuthSubsidyResponse == null)
            {
                this.bw.sendGeneralErrorForMain();
                ReaderLog.Error(String.Format("[OnshiAuth] GetPublicExpenseInfoExists is Illegal data. retCode={0}", this.body.retCode));
                return result;
            }
            // A fresh list is assigned on each run, so subsidies from an earlier run do not carry
            // over.
            this.body.medicalExpenseSubsidyList = new List<MedicalExpenseSubsidy>();
            foreach (DataModel.OnshiAuthSubsidyData objOnshiAuthSubsidyData in objOnshiAuthSubsidyResponse.medicalExpenseSubsidyList)
            {
                MedicalExpenseSubsidy mes = new MedicalExpenseSubsidy();
                mes.subsidyID = objOnshiAuthSubsidyData.id;
                mes.medicalExpenseSubsidyName = objOnshiAuthSubsidyData.name;
                mes.abbreviation = objOnshiAuthSubsidyData.shortenedName;
                this.body.medicalExpenseSubsidyList.Add(mes);
                EvdeLio.ReaderLog.Info("getPublicExpenseInfoList: id=" + mes.subsidyID + ", name=" + mes.medicalExpenseSubsidyName + ", "
                    + "abbreviation=" + mes.abbreviation);
            }

            // For card types outside the list below, code stays empty and an empty
            // verificationNumberB is sent.
            var code = "";

            // Verification number B is requested only when the request's resultCode is one of the
            // nine T-types or LONG_T1.
            if ((this.reqBody.resultCode == EvdeLio.CommConst.DEF_INSERT_CARD_T1_TYPE ||
                 this.reqBody.resultCode == EvdeLio.CommConst.DEF_INSERT_CARD_T2_TYPE ||
                 this.reqBody.resultCode == EvdeLio.CommConst.DEF_INSERT_CARD_T3_TYPE ||
                 this.reqBody.resultCode == EvdeLio.CommConst.DEF_INSERT_CARD_T4_TYPE ||
                 this.reqBody.resultCode == EvdeLio.CommConst.DEF_INSERT_CARD_T5_TYPE ||
                 this.reqBody.resultCode == EvdeLio.CommConst.DEF_INSERT_CARD_T6_TYPE ||
                 this.reqBody.resultCode == EvdeLio.CommConst.DEF_INSERT_CARD_T7_TYPE ||
                 this.reqBody.resultCode == EvdeLio.CommConst.DEF_INSERT_CARD_T8_TYPE ||
                 this.reqBody.resultCode == EvdeLio.CommConst.DEF_INSERT_CARD_T9_TYPE ||
                 this.reqBody.resultCode == EvdeLio.CommConst.DEF_INSERT_CARD_LONG_T1_TYPE))
            {
                if (!this.bw.mOnshiAuthDebugMode)
                {
                    responseRetCode = OnshiAuthApi.GetVerificationNumberB(this.bw.mReaderName, result.InsuranceId, out code);
                }
                else
                {
                    responseRetCode = Configure.ONSHI_AUTH_DEBUG_GETVERIFICATIONNUMBERB_RESULT;
                    // In this mode both the code and the number come from Configure.
                    code = Configure.ONSHI_AUTH_DEBUG_GETVERIFICATIONNUMBERB_INFO;
                }
                ReaderLog.Info("[OnshiAuth] GetVerificationNumberB retCode = " + String.Format("0x{0}", responseRetCode.ToString("x8")));
                ReaderLog.Debug("[OnshiAuth] GetVerificationNumberB verificationNumberB = " + code);
                if (0u != responseRetCode)
                {
                    ReaderLog.Error("[OnshiAuth] GetVerificationNumberB Not Success");
                    // This failure clears bw.mIdentifier, as the public-expense failure does.
                    this.bw.mIdentifier = "";
                    this.body.retCode = (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)responseRetCode;
                    this.sendMsg.setMsgBody(this.body);
                    this.bw.sendMsg4MainThread(this.sendMsg);
                    return result;
                }
            }

            // This assignment runs for every card type. That is why the empty default above
            // reaches the body when no lookup was made.
            this.body.verificationNumberB = code;

            // --------------
            // 紹介情報利用同意チェック
            // --------------

            OnshiAuthReferralList referralList = new OnshiAuthReferralList();
            // body11 collects the referrals, and its list is copied to this.body at the end even
            // when the lookup is skipped.
            msgGetReferralMsgRes body11 = new msgGetReferralMsgRes();
            // Referrals are fetched only when the request's cisUsageFlg is set.
            if (this.reqBody.cisUsageFlg)
            {
                if (!this.bw.mOnshiAuthDebugMode)
                {
                    referralList = OnshiAuthApi.GetReferralList(this.bw.mReaderName, result.InsuranceId);
                }
                else
                {
                    string debugFilePath = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_INFO;
                    // In this mode the RetCode comes from Configure even when the file is absent,
                    // so the check below still applies.
                    referralList.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_RESULT;
                    if (System.IO.File.Exists(debugFilePath))
                    {
                        ReaderLog.Debug("[debug] Json変換します");
                        // FileOpen
                        var sr = new System.IO.StreamReader(debugFilePath, System.Text.Encoding.GetEncoding("utf-8"));
                        var jsonString = sr.ReadToEnd();
                        referralList.Info = jsonString;
                        sr.Close();
                        var delayTime = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_DELAYTIME;
                        if (delayTime <= 0)
                        {
                            delayTime = 1;
                        }
                        ReaderLog.Debug(String.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", delayTime));
                        Thread.Sleep(delayTime);
                    }
                }
                string retCode = String.Format("0x{0}", referralList.RetCode.ToString("x8"));
                ReaderLog.Info("[OnshiAuth] GetReferralList retCode = {0}", retCode);

                // A non-zero code is sent first and logged after. This step does not clear
                // bw.mIdentifier.
                if (0u != referralList.RetCode)
                {
                    this.body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)referralList.RetCode;
                    this.sendMsg.setMsgBody(this.body);
                    this.bw.sendMsg4MainThread(this.sendMsg);
                    ReaderLog.Error(String.Format("[OnshiAuth] GetReferralList Not Success retCode={0}", this.body.retCode));
                    return result;
                }

                // Parsing happens only after a zero code. A null result becomes a general error.
                OnshiAuthReferralResponse objOnshiAuthReferralResponse = (OnshiAuthReferralResponse)EvdeLio.CommConvert.GetObjectFromJson(referralList.Info, typeof(global::ConnectionProcess.DataModel.OnshiAuthReferralResponse));
                if (objOnshiAuthReferralResponse == null)
                {
                    this.bw.sendGeneralErrorForMain();
                    ReaderLog.Error(String.Format("[OnshiAuth] GetReferralList is Illegal data. retCode={0}", this.body.retCode));
                    return result;
                }

                foreach (DataModel.OnshiAuthReferralData referralData in objOnshiAuthReferralResponse.referralList)
                {
                    // Each referral copies id, date, institution name and subject. Unlike a
                    // prescription, it has no selected or expiry field.
                    Referral prec = new Referral();
                    prec.id = referralData.id;
                    prec.date = referralData.date;
                    prec.medicalInstitutionName = referralData.medicalInstitutionName;
                    prec.subject = referralData.subject;
                    body11.referrals.Add(prec);
                    ReaderLog.Info("getReferralList: id=" + prec.id + ", date=" + prec.date + ", "
                        + "medicalInstitutionName=" + prec.medicalInstitutionName + ", subject=" + prec.subject);
                }
            }
            else
            { 
                ReaderLog.Debug("CISUsageFlg is false, GetReferralList is not executed.");
            }
            // When cisUsageFlg is false, the body receives whatever referral list a new
            // msgGetReferralMsgRes holds.
            this.body.referrals = body11.referrals;

            // --------------
            // 同意情報チェック
            // --------------
            OnshiAuthConsentRecordInfo consentRecordInfo = new OnshiAuthConsentRecordInfo();
            // The consent record is queried in every run that gets this far, and it is the last
            // step before the final send.
            ReaderLog.Info("[OnshiAuth] execute GetConsentRecord InsuranceId = " + result.InsuranceId);
            if (!this.bw.mOnshiAuthDebugMode)
            {
                consentRecordInfo = OnshiAuthApi.GetConsentRecord(this.bw.mReaderName, result.InsuranceId);
            }
            else
            {
                // In this mode both the code and the JSON text come from Configure, followed by
                // the clamped delay.
                consentRecordInfo.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_RESULT;
                consentRecordInfo.Info = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_INFO;
                var delayTime = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_DELAYTIME;
                if (delayTime <= 0)
                {
                    delayTime = 1;
                }
                ReaderLog.Debug("Wait Response of GetConsentRecord... DelayTime:{0}", delayTime);
                Thread.Sleep(delayTime);
            }
            ReaderLog.Info("[OnshiAuth] GetConsentRecord retCode = " + String.Format("0x{0}", consentRecordInfo.RetCode.ToString("x8")));
            if (0u != consentRecordInfo.RetCode)
            {
                // This failure clears bw.mIdentifier before reporting.
                this.bw.mIdentifier = "";
                this.body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)consentRecordInfo.RetCode;
                this.sendMsg.setMsgBody(this.body);
                this.bw.sendMsg4MainThread(this.sendMsg);
                ReaderLog.Error(String.Format("[OnshiAuth] GetConsentRecord Not Success retCode={0}", this.body.retCode));
                return result;
            }
            // The consent JSON must parse into a response object. Otherwise the chain ends with a
            // general error.
            OnshiAuthConsentRecordResponse response = (OnshiAuthConsentRecordResponse)EvdeLio.CommConvert.GetObjectFromJson(consentRecordInfo.Info, typeof(global::ConnectionProcess.DataModel.OnshiAuthConsentRecordResponse));
            if (response == null)
            {
                this.bw.sendGeneralErrorForMain();
                ReaderLog.Error(String.Format("[OnshiAuth] GetConsentRecord is Illegal data. retCode={0}", this.body.retCode));
                return result;
            }
            // All five consent flags are copied as parsed, with no checks on their values.
            this.body.inheritanceFlg = response.inheritanceFlg;
            this.body.operationInfoConsFlg = response.operationInfoConsFlg;
            this.body.diagnosisInfoConsFlg = response.diagnosisInfoConsFlg;
            this.body.pharmConsFlg = response.pharmConsFlg;
            this.body.healthConsFlg = response.healthConsFlg;
            ReaderLog.Debug(
                    $"inheritanceFlg = {this.body.inheritanceFlg}, operationInfoConsFlg = {this.body.operationInfoConsFlg}, "
                +   $"diagnosisInfoConsFlg = {this.body.diagnosisInfoConsFlg}, pharmConsFlg = {this.body.pharmConsFlg}, healthConsFlg = {this.body.healthConsFlg}"
            );

            // The final retCode is the authentication's own accepted code, not the zero codes of
            // the later steps.
            this.body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)result.RetCode;
            this.sendMsg.setMsgBody(this.body);
            this.bw.sendMsg4MainThread(this.sendMsg);
            return result;
        }

        /// <summary>
        /// Unlike NoPinAuthAsunc, this method builds a new CommMessage and msgPINAuthMsgRes on each
        /// call and does not touch the shared this.body. Its message carries only a retCode and, on
        /// success, the identifier.
        /// </summary>
        private async Task<OnshiAuthResult> PinAuthAsunc(msgPINAuthMsgReq reqBody)
        {
            var message = new CommMessage();
            var msgBody = new msgPINAuthMsgRes();

            // The call uses the current mCancelToken.Token and passes the task through
            // RegisterTask. No debug branch exists here, so the API is always called.
            OnshiAuthResult result = await this.bw.mCancelToken.RegisterTask(OnshiAuthApi.PinAuthAsync(this.bw.mReaderName, this.bw.mCancelToken.Token, this.bw.mStaffID));

            // log
            string hex = String.Format("0x{0}", result.RetCode.ToString("x8"));
            ReaderLog.Debug("[OnshiAuth] PinAuthAsync retCode = {0}", hex);

            // The cancel code returns at once with its own value as retCode.
            if (CommConst.DEF_SSTWTP_CANCEL == result.RetCode)
            {
                // キャンセルで戻る場合はここで戻る
                ReaderLog.Info("[OnshiAuth] PinAuthAsync cancel");
                msgBody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)result.RetCode;
                message.setMsgBody(msgBody);
                this.bw.sendMsg4MainThread(message);
                return result;
            }
            // Only SUCCESS, NOT_FOUND and TIMEOUT continue. Any other code is sent as retCode and
            // the method returns.
            if (CommConst.DEF_SSTWTP_SUCCESS != result.RetCode &&
                CommConst.DEF_SSTWTP_ERROR_SSTWTP_NOT_FOUND != result.RetCode &&
                CommConst.DEF_SSTWTP_ERROR_TIMEOUT != result.RetCode)
            {
                ReaderLog.Error("[OnshiAuth] PinAuthAsync Not Success");
                msgBody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)result.RetCode;
                message.setMsgBody(msgBody);
                this.bw.sendMsg4MainThread(message);
                return result;
            }

            if (result.InsuranceId == null)
            {
                ReaderLog.Error("[OnshiAuth] PinAuthAsync InsuranceId is null");
                // A missing identifier is reported with DEF_SSTWTP_FAILED_READ_INSURANCE in this
                // message, rather than through sendGeneralErrorForMain as in NoPinAuthAsunc.
                msgBody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)CommConst.DEF_SSTWTP_FAILED_READ_INSURANCE;
                message.setMsgBody(msgBody);
                this.bw.sendMsg4MainThread(message);
                return result;
            }

            {

                // This sends msgBody with the authentication code and identifier.
                msgBody.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)result.RetCode;
                // On this path retCode may be NOT_FOUND or TIMEOUT as well as SUCCESS, always sent
                // together with the non-null identifier.
                msgBody.identifier = result.InsuranceId;
                message.setMsgBody(msgBody);
                this.bw.sendMsg4MainThread(message);
                return result;
            }

        }
    }
}
