/*
 * Handles the request from 3030 for the first pass of PIN-less authentication in SP mode, then
 * sends one reply built from a chain of lookups on the authenticated person. F0213 refuses the
 * request while icCardCheckFlg is set, waits for any running task, decodes the request body, and
 * starts a background task stored in mExecuteTask. That task runs the PIN auth, the name and
 * specific-disease lookups, the optional refill and prescription lookups, the public-expense
 * lookup, the optional referral lookup and the consent-record lookup, in that order. Each step
 * that fails sends a reply carrying its own code (or a general error) and stops the chain. When
 * mOnshiAuthDebugMode is set, every call is replaced by values from Configure or by JSON files,
 * with simulated delays.
 */
using EvdeLio;
using OnshiAuth;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ConnectionProcess.DataModel;

namespace ConnectionProcess
{
    /// <summary>
    /// 各処理中のリクエスト処理用クラス
    /// ・以下のフローを実行する
    ///   ①3030からの各リクエスト受信処理
    ///   ②保険認証モジュール実行処理
    ///   ③実行結果を3030へ送信
    ///
    ///   ・ConnectionThreadの役割：処理の流れ
    ///   ・ConnectionProcessの役割：処理の機能を提供
    /// </summary>
    internal partial class ConnectionThread : IDisposable
    {
        /// <summary>
        /// No.01-4,5-30　暗証番号なし認証(1回目)要求3030処理
        /// </summary>
        /// <param name="evt">イベント情報</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>処理結果</returns>
        internal int F0213(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0213 Execute");
            // Only the synchronous part is covered here: decoding the message, waiting for running
            // work and scheduling the task. Exceptions thrown inside the task body end up in
            // mExecuteTask rather than in this catch.
            try
            {
                // IC カード確認チェック中はEvent Wait
                if (true == icCardCheckFlg)
                {
                    // icCardCheckFlg is set by an earlier request's task while its PIN auth call
                    // is pending. Returning -1 reports that state without starting a second task
                    // or sending any reply.
                    ReaderLog.Info("Event Wait. icCardCheckFlg = {0}", icCardCheckFlg);
                    return -1;
                }

                //割り込むタスクがあれば終了まで待つ
                WaitRunningTask();

                // 要求内容取得
                msgSPPINAuthMsgReq reqBody = new msgSPPINAuthMsgReq();
                // バイナリボディ情報取り出し
                msg.getMsgBody(ref reqBody);

                // 暗証番号なし認証(1回目)要求
                mExecuteTask = Task.Run(async () =>
                {
                    // 漏れなく3030へ返すため
                    CommMessage sendMsg = new CommMessage();

                    // APへの返却値変数の初期化
                    msgSPInputPINMsgRes body = new msgSPInputPINMsgRes();

                    // キャンセルトークンを再生成
                    this.mCancelToken.RenewBlockingCancellationTokenSource();

                    // 入力暗証番号
                    string inputPin = reqBody.inputPin;
                    // 資格確認フラグ
                    bool cisUsageFlg = reqBody.cisUsageFlg;
                    // 処方実施フラグ
                    bool prescriptionExecutionFlg = reqBody.prescriptionExecutionFlg;

                    // IC カード確認チェック中に設定
                    this.icCardCheckFlg = true;

                    // This is declared outside the try so the value assigned in either branch can
                    // be used after the finally block. Each path through the try either assigns it
                    // or throws.
                    OnshiAuthResult pinAuthResult;
                    try
                    {
                    // mOnshiAuthDebugMode picks the real OnshiAuthApi call or the configured test
                    // values. Every later lookup in this task uses the same switch.
                    if (false == mOnshiAuthDebugMode)
                    {
                        // ＳＰモード専用API 暗証番号なし認証(1回目)
                        Task<OnshiAuthResult> pinAuthTask = OnshiAuth.OnshiAuthApi.PinAuthAsyncSP(this.mReaderName, this.mPairReaderName, inputPin, this.mCancelToken.Token);
                        // The call uses the reader pair and the token renewed just above. Its
                        // awaited result decides every later step, starting with the CANCEL check
                        // below.
                        pinAuthResult = await this.mCancelToken.RegisterTask(ref pinAuthTask);
                    }
                    else
                    {
                        // オンシ認証 暗証番号なし認証API
                        pinAuthResult = new OnshiAuthResult();
                        // Debug results come from Configure. A nonzero null flag forces
                        // InsuranceId to null so that the null-identifier path further down can be
                        // reached.
                        pinAuthResult.RetCode = Configure.ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_RESULT;
                        pinAuthResult.InsuranceId = Configure.ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_INSURANCEID;
                        if (Configure.ONSHI_AUTH_DEBUG_AUTHASYNC_NULL_FLG != 0)
                        {
                            pinAuthResult.InsuranceId = null;
                        }

                        int delaytime = Configure.ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_DELAYTIME;
                        // Zero or negative settings are raised to 1, so a setting of 0 or -5 both
                        // sleep 1 ms. Thread.Sleep blocks the pool thread running this task to
                        // mimic the call's latency.
                        if (delaytime <= 0) delaytime = 1;

                        ReaderLog.Info("Wait Response of PinAuthAsyncSP... DelayTime:{0}", delaytime);
                        Thread.Sleep(delaytime);
                    }

                    }
                    finally
                    {
                    // IC カード確認チェック中を解除
                    this.icCardCheckFlg = false;
                    }

                    // The "x8" format gives eight lowercase hex digits. For example, a code of 255
                    // is logged as 0x000000ff.
                    var strPinAuth = string.Format("0x{0}", pinAuthResult.RetCode.ToString("x8"));
                    ReaderLog.Info("[OnshiAuth] PinAuthAsyncSP retCode = {0}", strPinAuth);

                    // The auth code is placed in the reply first and stays there unless a later
                    // step overwrites it. For example, RetCode 1 passes the check below, every
                    // lookup runs, and the final reply carries 1 together with the gathered data.
                    body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)pinAuthResult.RetCode;

                    // 中断
                    if ((uint)CommConst.DEF_CONNECTION_RESULT_CODE.CANCEL == pinAuthResult.RetCode)
                    {
                        // On cancel, the reply holds only the return code. No identifier has been
                        // set yet, and mIdentifier keeps whatever value it had before.
                        ReaderLog.Info("[OnshiAuth] PinAuthAsyncSP cancel");
                        body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)pinAuthResult.RetCode;

                        sendMsg.setMsgBody(body);
                        sendMsg4MainThread(sendMsg);
                        return pinAuthResult;
                    }

                    // 正常終了・認証失敗・読み違え再挿入のみエラー判定対象
                    if ((0 != pinAuthResult.RetCode && 1 != pinAuthResult.RetCode && (uint)CommConst.DEF_CONNECTION_RESULT_CODE.INVALID_CREDENTIALS != pinAuthResult.RetCode))
                    {
                        // Any code other than 0, 1 or INVALID_CREDENTIALS ends the chain here, and
                        // the reply carries that code unchanged.
                        ReaderLog.Error("[OnshiAuth] PinAuthAsyncSP Not Success");

                        body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)pinAuthResult.RetCode;

                        sendMsg.setMsgBody(body);
                        sendMsg4MainThread(sendMsg);
                        return pinAuthResult;
                    }

                    //InsuranceId null
                    if (null == pinAuthResult.InsuranceId)
                    {
                        // A null identifier gets a general error through sendGeneralErrorForMain
                        // instead of the prepared body, because every lookup below is keyed by
                        // InsuranceId.
                        ReaderLog.Error("[OnshiAuth] PinAuthAsyncSP InsuranceId is null");
                        sendGeneralErrorForMain();
                        return pinAuthResult;
                    }

                    // The identifier goes both into the reply and into the shared mIdentifier. The
                    // refill, public-expense and consent-record failure paths below reset
                    // mIdentifier to an empty string.
                    body.identifier = pinAuthResult.InsuranceId;
                    this.mIdentifier = pinAuthResult.InsuranceId;

                    // 氏名取得
                    string name = null;
                    uint nameRetCode;
                    // The name lookup is a synchronous call keyed by the reader name and the
                    // InsuranceId. It is not passed the cancellation token.
                    ReaderLog.Info("[OnshiAuth] execute GetInsuredPersonName InsuranceId = {0}", pinAuthResult.InsuranceId);
                    if (false == mOnshiAuthDebugMode)
                    {
                        // オンシ認証 被保険者の氏名取得API
                        nameRetCode = OnshiAuth.OnshiAuthApi.GetInsuredPersonName(this.mReaderName, pinAuthResult.InsuranceId, out name);
                    }
                    else
                    {
                        nameRetCode = Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_RESULT;
                        name = Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NAME;
                        // A nonzero null flag forces the name to null. With a zero return code,
                        // it is then sent as an empty name.
                        if (Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NULL != 0)
                        {
                            name = null;
                        }
                    }
                    ReaderLog.Info("[OnshiAuth] GetInsuredPersonName retCode = {0}", string.Format("0x{0}", nameRetCode.ToString("x8")));

                    // The name is normalised before the return code is checked. Because of that, a
                    // nonzero code still leads to the failure reply below, with body.name left
                    // unset.
                    if (string.IsNullOrEmpty(name))
                    {
                        ReaderLog.Debug("[OnshiAuth] GetInsuredPersonName name is null");
                        name = string.Empty;

                        // カード漢字氏名項目が未記載は本番モードにおいてもnullが取得できるため修正
                    }
                    if (0 != nameRetCode)
                    {
                        // The failure reply already carries the identifier set above, with the
                        // name lookup's code in place of the auth code.
                        ReaderLog.Error("[OnshiAuth] GetInsuredPersonName Not Success");
                        body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)nameRetCode;

                        sendMsg.setMsgBody(body);
                        sendMsg4MainThread(sendMsg);
                        return pinAuthResult;
                    }

                    // A null name was made empty above, so it is trimmed and sent like any other.
                    if (null != name)
                    {
                        string nameTrimming;

                        // The name goes through trimingName before it is placed in the reply.
                        nameTrimming = trimingName(name);
                        body.name = nameTrimming;
                    }
                    else
                    {
                        ReaderLog.Error("[OnshiAuth] GetInsuredPersonName name is null");
                        sendGeneralErrorForMain();
                        return pinAuthResult;
                    }

                    //資格を持っているか調べる
                    bool specificDiseasesCertificateInfo = false;
                    uint specificDiseasesRetCode;
                    // This lookup always runs once a name has been obtained, and it reports
                    // whether a specific-disease certificate exists for the InsuranceId.
                    ReaderLog.Info("[OnshiAuth] execute GetSpecificDiseasesCertificateInfoExists InsuranceId = {0}", pinAuthResult.InsuranceId);
                    if (false == mOnshiAuthDebugMode)
                    {
                        // オンシ認証 特定疾病認定の区分取得API
                        specificDiseasesRetCode = OnshiAuth.OnshiAuthApi.GetSpecificDiseasesCertificateInfoExists(this.mReaderName, pinAuthResult.InsuranceId, out specificDiseasesCertificateInfo);
                    }
                    else
                    {
                        specificDiseasesRetCode = Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_RESULT;
                        specificDiseasesCertificateInfo = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_SPECIFICDISEASESCERTIFICATEINFO);
                    }

                    ReaderLog.Info("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists retCode = {0}", string.Format("0x{0}", specificDiseasesRetCode.ToString("x8")));
                    ReaderLog.Debug("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists specificDiseasesCertificateInfo = {0}", specificDiseasesCertificateInfo);

                    if (0 != specificDiseasesRetCode)
                    {
                        // A failure here sends the body with the identifier and name already
                        // filled in, plus this lookup's code. mIdentifier is not reset on this
                        // path.
                        ReaderLog.Error("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists Not Success");
                        body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)specificDiseasesRetCode;

                        sendMsg.setMsgBody(body);
                        sendMsg4MainThread(sendMsg);
                        return pinAuthResult;
                    }
                    else
                    {
                        // The boolean result is sent as an integer: true becomes 1 and false
                        // becomes 0.
                        body.specialInfoFlag = specificDiseasesCertificateInfo ? 1 : 0;
                    }

                    // 処方箋実施フラグﾁｪｯｸ
                    if (prescriptionExecutionFlg)
                    {
                        // The refill and prescription lookups run only when the request's
                        // prescriptionExecutionFlg is true. Otherwise body.prescriptions and
                        // body.refillNoSupportedDispFlg are not assigned.
                        bool refillPrescriptionInfo = false;
                        uint refillRetCode;
                        ReaderLog.Info("[OnshiAuth] execute GetRefillPrescriptionInfo InsuranceId = {0}", pinAuthResult.InsuranceId);
                        if (false == mOnshiAuthDebugMode)
                        {
                            // オンシ認証 リフィル処方箋情報取得API
                            refillRetCode = OnshiAuth.OnshiAuthApi.GetRefillPrescriptionInfo(this.mReaderName, pinAuthResult.InsuranceId, out refillPrescriptionInfo);
                        }
                        else
                        {
                            refillRetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_RESULT;
                            refillPrescriptionInfo = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO);

                            int delaytime = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_DELAYTIME;
                            if (delaytime <= 0) delaytime = 1;
                            ReaderLog.Info(string.Format("Wait Response of Get Refill Prescription.. Delay Time:{0}", delaytime));
                            Thread.Sleep(delaytime);
                        }

                        ReaderLog.Info("[OnshiAuth] GetRefillPrescriptionInfo retCode = " + string.Format("0x{0}", refillRetCode.ToString("x8")));
                        ReaderLog.Debug(string.Format("[OnshiAuth] GetRefillPrescriptionInfo specificDiseasesCertificateInfo = {0}", refillPrescriptionInfo));

                        if (0 != refillRetCode)
                        {
                            ReaderLog.Error("[OnshiAuth] GetRefillPrescriptionInfo Not Success");
                            // On this failure the shared identifier is reset to an empty string
                            // before the error reply is sent.
                            this.mIdentifier = "";
                            body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)refillRetCode;

                            sendMsg.setMsgBody(body);
                            sendMsg4MainThread(sendMsg);
                            return pinAuthResult;
                        }
                        else
                        {
                            // The refill result is stored in the reply only after a zero return
                            // code.
                            body.refillNoSupportedDispFlg = refillPrescriptionInfo;
                        }

                        // 処方箋情報取得
                        OnshiAuthPrescriptionList prescriptions = new OnshiAuthPrescriptionList();
                        // This response object serves only as the list that collects the converted
                        // prescriptions before they are assigned to body.prescriptions.
                        msgGetPrescriptionMsgRes prescriptionList = new msgGetPrescriptionMsgRes();

                        if (false == mOnshiAuthDebugMode)
                        {
                            // オンシ認証 処方歴取得API
                            prescriptions = OnshiAuth.OnshiAuthApi.GetPrescriptionList(this.mReaderName, pinAuthResult.InsuranceId);
                            // Only the real call checks RetCode. The debug branch never sets
                            // RetCode and goes straight to the JSON conversion.
                            if (0 != prescriptions.RetCode)
                            {
                                ReaderLog.Error("[OnshiAuth] GetPrescriptionList Not Success");

                                body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)prescriptions.RetCode;

                                sendMsg.setMsgBody(body);
                                sendMsg4MainThread(sendMsg);
                                return pinAuthResult;
                            }
                        }
                        else
                        {
                            // In debug mode the prescription JSON is read from a configured file.
                            // If the file is absent, Info keeps the value it had when the list was
                            // created, and the delay is skipped.
                            string path = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_INFO_PATH;

                            if (System.IO.File.Exists(path))
                            {
                                ReaderLog.Debug("[debug] Json変換します");
                                System.IO.StreamReader cReader = new System.IO.StreamReader(path, System.Text.Encoding.GetEncoding("utf-8"));
                                prescriptions.Info = cReader.ReadToEnd();
                                cReader.Close();

                                int delaytime = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
                                if (delaytime <= 0) delaytime = 1;
                                ReaderLog.Debug(string.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", delaytime));
                                Thread.Sleep(delaytime);
                            }
                        }

                        // The prescription text is converted into OnshiAuthPrescriptionResponse. A
                        // null result sends a general error instead of the body, and the logged
                        // retCode is still the auth code at that point.
                        OnshiAuthPrescriptionResponse presciptionrJson = (OnshiAuthPrescriptionResponse)CommConvert.GetObjectFromJson(prescriptions.Info, typeof(OnshiAuthPrescriptionResponse));
                        if (presciptionrJson == null)
                        {
                            sendGeneralErrorForMain();
                            ReaderLog.Error(string.Format("[OnshiAuth] GetPrescriptionList is Illegal data. retCode={0}", body.retCode));
                            return pinAuthResult;
                        }

                        // Each entry is copied in list order with selected set to false, and each
                        // one is logged with all of its fields.
                        foreach (var data in presciptionrJson.prescriptionList)
                        {
                            Prescription prescription = new Prescription();

                            prescription.id = data.id;
                            prescription.date = data.date;
                            prescription.medicalInstitutionName = data.medicalInstitutionName;
                            prescription.subject = data.subject;
                            prescription.expireKbn = data.expireKbn;
                            prescription.selected = false;

                            prescriptionList.prescriptions.Add(prescription);

                            ReaderLog.Info("getPresccriptionList: id=" + prescription.id + ", date=" + prescription.date + ", medicalInstitutionName="
                                            + prescription.medicalInstitutionName + ", subject=" + prescription.subject
                                            + ", " + string.Format("expireKbn={0}, selected={1}", prescription.expireKbn, prescription.selected));
                        }

                        body.prescriptions = prescriptionList.prescriptions;
                    }

                    // 公費情報有無の取得
                    bool publicExpenseInfo = false;
                    // The JSON string starts empty. In debug mode it stays empty when the test
                    // file does not exist.
                    string publicExpenseJsonString = "";
                    uint publicExpenseRetCode;
                    ReaderLog.Info("[OnshiAuth] execute GetPublicExpenseInfoExists InsuranceId = " + pinAuthResult.InsuranceId);
                    if (false == mOnshiAuthDebugMode)
                    {
                        // オンシ認証 公費情報の有無及び公費情報取得API
                        publicExpenseRetCode = OnshiAuth.OnshiAuthApi.GetPublicExpenseInfoExists(this.mReaderName, pinAuthResult.InsuranceId, out publicExpenseInfo, out publicExpenseJsonString);
                    }
                    else
                    {
                        var path = Configure.DEF_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO2_PATH;
                        if (System.IO.File.Exists(path))
                        {
                            ReaderLog.Debug("[debug] テストデータを読み込みます:{0}", path);
                            System.IO.StreamReader cReader = new System.IO.StreamReader(path, System.Text.Encoding.GetEncoding("utf-8"));
                            publicExpenseJsonString = cReader.ReadToEnd();
                            cReader.Close();

                            // The debug delay here reuses the prescription delay setting, with the
                            // same clamp of non-positive values to 1 ms.
                            int delaytime = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
                            if (delaytime <= 0) delaytime = 1;
                            ReaderLog.Debug(string.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", delaytime));
                            Thread.Sleep(delaytime);
                        }
                        else
                        {
                            ReaderLog.Debug("[debug] テストデータがありません。 : {0}", path);
                        }
                        // The flag and the return code come from Configure whether or not the test
                        // file was found.
                        publicExpenseInfo = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO);
                        publicExpenseRetCode = Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_RESULT;
                    }
                    ReaderLog.Info("[OnshiAuth] GetPublicExpenseInfoExists retCode = {0}, publicExpenseInfo = {1}"
                                                , string.Format("0x{0}", publicExpenseRetCode.ToString("x8")), publicExpenseInfo);

                    if (0 == publicExpenseRetCode)
                    {
                        // The display flag is set only after a zero code. The subsidy list is then
                        // built from the JSON that came back with it.
                        body.publicExpenseInfoDispFlg = publicExpenseInfo;
                        // If the conversion yields null, a general error is sent instead of the
                        // body, and the flag set just above is not delivered.
                        OnshiAuthSubsidyResponse publicExpenseJson = (OnshiAuthSubsidyResponse)CommConvert.GetObjectFromJson(publicExpenseJsonString, typeof(OnshiAuthSubsidyResponse));
                        if (publicExpenseJson == null)
                        {
                            sendGeneralErrorForMain();
                            ReaderLog.Error(string.Format("[OnshiAuth] GetPublicExpenseInfoExists is Illegal data. retCode={0}", body.retCode));
                            return pinAuthResult;
                        }

                        List<MedicalExpenseSubsidy> medical = new List<MedicalExpenseSubsidy>();
                        // Each subsidy entry maps id to subsidyID, name to
                        // medicalExpenseSubsidyName and shortenedName to abbreviation, keeping the
                        // source order.
                        foreach (var data in publicExpenseJson.medicalExpenseSubsidyList)
                        {
                            MedicalExpenseSubsidy expense = new MedicalExpenseSubsidy();

                            expense.subsidyID = data.id;
                            expense.medicalExpenseSubsidyName = data.name;
                            expense.abbreviation = data.shortenedName;
                            medical.Add(expense);
                            ReaderLog.Info("getPublicExpenseInfoList: id=" + expense.subsidyID + ", name=" + expense.medicalExpenseSubsidyName + ", abbreviation=" + expense.abbreviation);
                        }
                        body.medicalExpenseSubsidyList = medical;
                    }
                    else
                    {
                        ReaderLog.Error("[OnshiAuth] GetPublicExpenseInfoExists Not Success");
                        // As with the refill failure, this path resets the shared identifier
                        // before sending the reply with this lookup's code.
                        this.mIdentifier = "";
                        body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)publicExpenseRetCode;

                        sendMsg.setMsgBody(body);
                        sendMsg4MainThread(sendMsg);
                        return pinAuthResult;
                    }

                    // 紹介状情報取得
                    OnshiAuthReferralList referrals = new OnshiAuthReferralList();
                    msgGetReferralMsgRes referralList = new msgGetReferralMsgRes();

                    // Referral letters are fetched only when the request's cisUsageFlg is true.
                    // Otherwise the reply still gets the fresh, empty referral list below.
                    if (cisUsageFlg)
                    {
                        if (false == mOnshiAuthDebugMode)
                        {
                            // オンシ認証 紹介状情報取得API
                            referrals = OnshiAuth.OnshiAuthApi.GetReferralList(this.mReaderName, pinAuthResult.InsuranceId);
                        }
                        else
                        {
                            var path = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_INFO;
                            // The debug return code is taken from Configure even when the test
                            // file is missing. In that case Info is never assigned before it is
                            // converted.
                            referrals.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_RESULT;
                            if (System.IO.File.Exists(path))
                            {
                                ReaderLog.Debug("[debug] テストデータを読み込みます:{0}", path);
                                System.IO.StreamReader cReader = new System.IO.StreamReader(path, System.Text.Encoding.GetEncoding("utf-8"));
                                string jsonstr = cReader.ReadToEnd();
                                referrals.Info = jsonstr;
                                cReader.Close();

                                int delaytime = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_DELAYTIME;
                                if (delaytime <= 0) delaytime = 1;
                                ReaderLog.Debug(string.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", delaytime));
                                Thread.Sleep(delaytime);
                            }
                        }

                        var strGetReferralList = string.Format("0x{0}", referrals.RetCode.ToString("x8"));
                        ReaderLog.Info("[OnshiAuth] GetReferralList retCode = {0}", strGetReferralList);

                        // A nonzero referral code sends the body as filled so far. Unlike the
                        // refill, public-expense and consent-record failures, it leaves
                        // mIdentifier set.
                        if (0 != referrals.RetCode)
                        {
                            body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)referrals.RetCode;

                            sendMsg.setMsgBody(body);
                            sendMsg4MainThread(sendMsg);
                            ReaderLog.Error(string.Format("[OnshiAuth] GetReferralList Not Success retCode={0}", body.retCode));
                            return pinAuthResult;
                        }

                        // The referral JSON is converted only after a zero code. A null result
                        // takes the general-error path.
                        OnshiAuthReferralResponse referralJson = (OnshiAuthReferralResponse)CommConvert.GetObjectFromJson(referrals.Info, typeof(OnshiAuthReferralResponse));

                        if (referralJson == null)
                        {
                            sendGeneralErrorForMain();
                            ReaderLog.Error(string.Format("[OnshiAuth] GetReferralList is Illegal data. retCode={0}", body.retCode));
                            return pinAuthResult;
                        }

                        // Each referral copies id, date, medicalInstitutionName and subject, in
                        // source order.
                        foreach (var data in referralJson.referralList)
                        {
                            Referral referral = new Referral();

                            referral.id = data.id;
                            referral.date = data.date;
                            referral.medicalInstitutionName = data.medicalInstitutionName;
                            referral.subject = data.subject;
                            referralList.referrals.Add(referral);

                            ReaderLog.Info("getReferralList: id=" + referral.id + ", date=" + referral.date + ", medicalInstitutionName="
                                            + referral.medicalInstitutionName + ", subject=" + referral.subject);
                        }
                    }
                    else
                    {
                        ReaderLog.Info("CISUsageFlg is false, GetReferralList is not executed.");
                    }

                    // This assignment sits outside the cisUsageFlg branch, so the reply always
                    // carries a referral list, even if it has no entries.
                    body.referrals = referralList.referrals;

                    // 同意記録情報取得
                    OnshiAuthConsentRecordInfo consentRecord = new OnshiAuthConsentRecordInfo();
                    // The consent record is fetched for every request that reaches this point,
                    // whatever the request flags say.
                    ReaderLog.Info("[OnshiAuth] execute GetConsentRecord InsuranceId = " + pinAuthResult.InsuranceId);

                    if (false == mOnshiAuthDebugMode)
                    {
                        // オンシ認証 同意記録情報取得API
                        consentRecord = OnshiAuth.OnshiAuthApi.GetConsentRecord(this.mReaderName, pinAuthResult.InsuranceId);
                    }
                    else
                    {
                        consentRecord.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_RESULT;
                        // In debug mode the consent JSON comes straight from a configured string
                        // rather than from a file.
                        consentRecord.Info = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_INFO;

                        int delaytime = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_DELAYTIME;
                        if (delaytime <= 0) delaytime = 1;
                        ReaderLog.Info("Wait Response of GetConsentRecord... DelayTime:{0}", delaytime);
                        Thread.Sleep(delaytime);
                    }

                    ReaderLog.Info("[OnshiAuth] GetConsentRecord retCode = " + string.Format("0x{0}", consentRecord.RetCode.ToString("x8")));
                    if (0 != consentRecord.RetCode)
                    {
                        // A consent-record failure resets mIdentifier and sends the body with the
                        // consent call's code.
                        this.mIdentifier = "";
                        body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)consentRecord.RetCode;

                        sendMsg.setMsgBody(body);
                        sendMsg4MainThread(sendMsg);
                        ReaderLog.Error(string.Format("[OnshiAuth] GetConsentRecord Not Success retCode={0}", body.retCode));
                        return pinAuthResult;
                    }

                    // The consent JSON must convert to a non-null OnshiAuthConsentRecordResponse.
                    // Otherwise a general error is sent instead of the reply.
                    OnshiAuthConsentRecordResponse consentRecordJson = (OnshiAuthConsentRecordResponse)CommConvert.GetObjectFromJson(consentRecord.Info, typeof(OnshiAuthConsentRecordResponse));

                    if (consentRecordJson == null)
                    {
                        sendGeneralErrorForMain();
                        ReaderLog.Error(string.Format("[OnshiAuth] GetConsentRecord is Illegal data. retCode={0}", body.retCode));
                        return pinAuthResult;
                    }

                    // The five consent flags are copied one to one into the reply and logged
                    // together on one line.
                    body.inheritanceFlg = consentRecordJson.inheritanceFlg;
                    body.operationInfoConsFlg = consentRecordJson.operationInfoConsFlg;
                    body.diagnosisInfoConsFlg = consentRecordJson.diagnosisInfoConsFlg;
                    body.pharmConsFlg = consentRecordJson.pharmConsFlg;
                    body.healthConsFlg = consentRecordJson.healthConsFlg;

                    ReaderLog.Info(string.Format("inheritanceFlg = {0}, operationInfoConsFlg = {1}, ", body.inheritanceFlg, body.operationInfoConsFlg) +
                            string.Format("diagnosisInfoConsFlg = {0}, pharmConsFlg = {1}, healthConsFlg = {2}", body.diagnosisInfoConsFlg, body.pharmConsFlg, body.healthConsFlg));

                    // This is the success reply. Its retCode is still the auth code (0, 1 or
                    // INVALID_CREDENTIALS), because none of the later lookups overwrote it.
                    sendMsg.setMsgBody(body);
                    sendMsg4MainThread(sendMsg);
                    // On every exit path the task returns pinAuthResult, so mExecuteTask's result
                    // reflects the PIN auth and not the later lookups.
                    return pinAuthResult;
                });
            }
            catch (Exception e)
            {
                // Any exception raised while decoding or scheduling is logged, and 3030 is sent a
                // general error so the request still gets a reply.
                ReaderLog.Error("Error saving and writing PIN no authentication first time request processing. messeage = {0}", e);
                sendGeneralErrorForMain();
            }

            // The return value is 0 once the task has been scheduled, or once a scheduling
            // exception has been handled. The actual result reaches 3030 only through the reply
            // message the task sends.
            return 0;
        }
    }
}
