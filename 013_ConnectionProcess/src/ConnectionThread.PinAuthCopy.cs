/*
 * Runs the PIN check for a card reader and collects the insured person's data for the main
 * process. doConnectionThreadForPINAuth calls the OnshiAuthApi steps in a fixed order: PIN check,
 * insured name, specific-disease check, the optional refill and prescription list, public-expense
 * info, the optional referral list, and the consent record. Every step after the PIN check is
 * keyed by the insurance ID that the PIN check returns. All steps fill one shared msgPINAuthMsgRes
 * body, and the first failing step ends the chain. When mOnshiAuthDebugMode is set, each API call
 * is replaced by values from Configure or from JSON files, followed by a short delay.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using EvdeLio;
using ConnectionProcess.DataModel;
using System.IO;
using OnshiAuth;

namespace ConnectionProcess
{
    partial class ConnectionThread : IDisposable
    {
        #region メイン処理
        /// <summary>
        /// 本人認証API接続処理
        /// </summary>
        private async Task<OnshiAuthResult> doConnectionThreadForPINAuth()
        {
            // One message and one response body are shared by every exit path below. Each path
            // either sends this body through sendMsg4MainThread or calls sendGeneralErrorForMain
            // instead, and then returns.
            var sendMsg = new CommMessage();
            // The steps below add fields to this body one at a time. A failure message therefore
            // carries whatever earlier steps had already set, together with the failing step's
            // code.
            var body = new msgPINAuthMsgRes();

            // 本人認証API接続用キャンセルトークン再生成
            mCancelToken.RenewBlockingCancellationTokenSource();
            // The request stored under the main-process message key must be a msgPINAuthMsgReq, or
            // this cast throws InvalidCastException. Its inputPin feeds the PIN check, and
            // prescriptionExecutionFlg and cisUsageFlg decide whether the refill/prescription and
            // referral steps run.
            var reqBody = (msgPINAuthMsgReq)mMessageBag[CommConst.DEF_MAINPROCESS_MSGKEY_MESSAGE];

            // IC接触状態セット
            icCardCheckFlg = true;

            // 暗証番号照合APIをコール
            OnshiAuthResult res;
            // In normal mode, the PIN check runs against mReaderName with the token from the
            // freshly renewed cancel source. The task is awaited through mCancelToken so that the
            // token source can track it.
            if (!mOnshiAuthDebugMode)
            {
                var pinAuthTask = OnshiAuthApi.PinAuthAsync(mReaderName, reqBody.inputPin, mCancelToken.Token);
                res = await mCancelToken.RegisterTask(ref pinAuthTask);
            }
            else
            {
                // In debug mode, the result code and insurance ID come from Configure. A nonzero
                // null flag forces InsuranceId to null, so the null-ID branch further down can be
                // exercised.
                res = new OnshiAuthResult();
                res.RetCode = Configure.ONSHI_AUTH_DEBUG_PINAUTHASYNC_RESULT;
                res.InsuranceId = Configure.ONSHI_AUTH_DEBUG_PINAUTHASYNC_INSURANCEID;
                if (Configure.ONSHI_AUTH_DEBUG_AUTHASYNC_NULL_FLG != 0)
                {
                    res.InsuranceId = null;
                }

                // Every debug delay follows the same rule: a value of zero or below is raised to
                // 1. For example, a configured 0 pauses the current thread for 1 ms, and a
                // configured 300 pauses it for 300 ms.
                int delaytime = Configure.ONSHI_AUTH_DEBUG_PINAUTHASYNC_DELAYTIME;
                if (delaytime <= 0)
                {
                    delaytime = 1;
                }

                ReaderLog.Info("Wait Response of PinAuthAsync... DelayTime:{0}", delaytime);
                System.Threading.Thread.Sleep(delaytime);
            }

            // IC接触状態リセット
            icCardCheckFlg = false;


            // 暗証番号照合API処理結果確認
            var retCode = string.Format("0x{0}", res.RetCode.ToString("x8"));
            // The code is written as eight zero-padded lowercase hex digits. For example, 5 is
            // logged as 0x00000005 and 0x81000008 as 0x81000008.
            ReaderLog.Info("[OnshiAuth] PinAuthAsync retCode = {0}", retCode);


            // Cancel code 0x81000008 is the only code that returns before the accepted-code
            // filter. It sends the body with just retCode set.
            if (0x81000008u == res.RetCode)
            {
                // キャンセルボタン押下
                ReaderLog.Info("[OnshiAuth] PinAuthAsync cancel");
                // The uint result code is cast straight into the connection result-code type. The
                // main side therefore receives the API's own number, and the same holds for every
                // other cast below.
                body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)res.RetCode;
                sendMsg.setMsgBody(body);
                // メイン処理への返却値を登録
                sendMsg4MainThread(sendMsg);
                return res;

            }
            else 
            if (0x81000007u == res.RetCode)
            {
                // 利用規約に同意していない場合には同意する旨を連絡する
                UpdateTerms();
            }

            // 照合エラー / 照合成功データ無し時は認証を終了する
            if (res.RetCode != 0            &&  // 成功
                res.RetCode != 0x1          &&  // 認証回数エラー(エラー継続)
                res.RetCode != 0x5          &&  // 認証回数エラー(登録抹消)
                res.RetCode != 0x8100000C)
            {
                // 検索失敗のエラーメッセージをメインプロセスに送る
                ReaderLog.Error("[OnshiAuth] PinAuthAsync Not Success");
                body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)res.RetCode;
                sendMsg.setMsgBody(body);

                // メイン処理への返却値を登録
                sendMsg4MainThread(sendMsg);

                return res;
            }




            // 保険者番号取得
            string insuranceId = res.InsuranceId;
            // An accepted code can still come with no insurance ID. In that case a general error
            // is sent instead of a coded result, because every later call needs the ID.
            if (insuranceId == null)
            {
                // 内部エラーのメッセージをメインプロセスに送る
                ReaderLog.Error("[OnshiAuth] PinAuthAsync InsuranceId is null");
                sendGeneralErrorForMain();
                return res;
            }

            // 保険者番号取得
            body.identifier = insuranceId;
            // mIdentifier keeps the insurance ID for use outside this method. The refill,
            // public-expense and consent failure paths reset it to an empty string.
            mIdentifier = insuranceId;

            // 保険者名取得
            ReaderLog.Info("[OnshiAuth] execute GetInsuredPersonName InsuranceId = {0}", insuranceId);
            // The name starts as an empty string. In normal mode, the out parameter of
            // GetInsuredPersonName overwrites it.
            string insuranceName = "";
            uint getInsuredPersonNameRetCode;

            if (!mOnshiAuthDebugMode)
            {
                getInsuredPersonNameRetCode = OnshiAuthApi.GetInsuredPersonName(
                    mReaderName,
                    insuranceId,
                    out insuranceName
                    );

            }
            else
            {
                // The debug name and code come from Configure. A nonzero null flag forces the name
                // to null, which leads to the general-error branch at the name check.
                getInsuredPersonNameRetCode = Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_RESULT;
                insuranceName = Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NAME;
                if (Configure.ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NULL != 0)
                {
                    insuranceName = null;
                }
            }

            // 保険者名API処理結果確認
            retCode = string.Format("0x{0}", getInsuredPersonNameRetCode.ToString("x8"));
            ReaderLog.Info("[OnshiAuth] GetInsuredPersonName retCode = {0}", retCode);
            // An empty name is only logged here. An empty string is not null, so it still passes
            // the check below and goes through trimingName.
            if (string.IsNullOrEmpty(insuranceName))
            {
                ReaderLog.Debug("[OnshiAuth] GetInsuredPersonName name is null");
            }

            // 照合エラー / 照合成功データ無し時は認証を終了する
            if (getInsuredPersonNameRetCode != 0)
            {
                // 検索失敗のエラーメッセージをメインプロセスに送る
                ReaderLog.Error("[OnshiAuth] GetInsuredPersonName Not Success");
                // Any nonzero code from the name lookup stops the chain. The body at this point
                // already holds the identifier, but it has no name yet.
                body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)getInsuredPersonNameRetCode;
                sendMsg.setMsgBody(body);

                // メイン処理への返却値を登録
                sendMsg4MainThread(sendMsg);

                return res;
            }



            // A null name with a zero return code reaches this point and is treated as an internal
            // error rather than as a coded failure.
            if (insuranceName != null)
            {
                var trimingName = this.trimingName(insuranceName);
                body.name = trimingName;
            }
            else
            {
                // 内部エラーのメッセージをメインプロセスに送る
                ReaderLog.Error("[OnshiAuth] GetInsuredPersonName name is null");
                sendGeneralErrorForMain();
                return res;
            }



            // 特定疾患認定情報確認APIをコール
            bool specificDiseasesCertificateInfo = false;
            // The specific-disease check takes the insurance ID and returns, through an out
            // parameter, whether a certificate record exists.
            ReaderLog.Info("[OnshiAuth] execute GetSpecificDiseasesCertificateInfoExists InsuranceId = {0}", insuranceId);
            uint getSpecificDiseasesCertificateInfoExistsRetCode;
            if (!mOnshiAuthDebugMode)
            {
                getSpecificDiseasesCertificateInfoExistsRetCode = OnshiAuthApi.
                    GetSpecificDiseasesCertificateInfoExists(
                        mReaderName,
                        insuranceId,
                        out specificDiseasesCertificateInfo
                        );
            }
            else
            {
                // In debug mode, both the code and the existence flag come from Configure. The
                // flag is converted with Convert.ToBoolean.
                getSpecificDiseasesCertificateInfoExistsRetCode            = Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_RESULT;
                specificDiseasesCertificateInfo            = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_SPECIFICDISEASESCERTIFICATEINFO);
            }

            // 特定疾患認定情報確認API処理結果確認
            ReaderLog.Info("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists retCode = {0}", 
                string.Format("0x{0}", getSpecificDiseasesCertificateInfoExistsRetCode.ToString("x8"))
                );
            // The existence flag is logged at debug level only. The hex return code above is
            // logged at info level.
            ReaderLog.Debug("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists specificDiseasesCertificateInfo = {0}", 
                specificDiseasesCertificateInfo
                );

            // 照合エラー / 照合成功データ無し時は認証を終了する
            if (getSpecificDiseasesCertificateInfoExistsRetCode != 0)
            {
                // 検索失敗のエラーメッセージをメインプロセスに送る
                ReaderLog.Error("[OnshiAuth] GetSpecificDiseasesCertificateInfoExists Not Success");
                // Nonzero stops the chain. specialInfoFlag has not been set yet, so it keeps the
                // body's initial value.
                body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)getSpecificDiseasesCertificateInfoExistsRetCode;
                sendMsg.setMsgBody(body);

                // メイン処理への返却値を登録
                sendMsg4MainThread(sendMsg);

                return res;
            }

            // 特定疾患認定情報確認結果
            body.specialInfoFlag = (specificDiseasesCertificateInfo == true ? 1 : 0);


            //リフィル処方箋利用有無
            if (reqBody.prescriptionExecutionFlg)
            {
                // The refill and prescription-list steps run only when the request's
                // prescriptionExecutionFlg is true. Otherwise body.refillNoSupportedDispFlg and
                // body.prescriptions are left untouched.
                bool refillPrescription = false;
                uint recordGetRefillPrescriptionInfoRetCode;

                if (!mOnshiAuthDebugMode)
                {
                    // res.InsuranceId is the same value as insuranceId here, since the null check
                    // above has already passed.
                    recordGetRefillPrescriptionInfoRetCode = OnshiAuthApi.GetRefillPrescriptionInfo(
                    mReaderName,
                    res.InsuranceId,
                    out refillPrescription
                    );

                }
                else
                {
                    // The debug refill code, flag and delay come from Configure. The delay follows
                    // the same 1 ms floor as the other debug delays.
                    recordGetRefillPrescriptionInfoRetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_RESULT;
                    refillPrescription = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO);

                    int delaytime = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_DELAYTIME;
                    if (delaytime <= 0)
                    {
                        delaytime = 1;
                    }

                    ReaderLog.Info(String.Format("Wait Response of Get Refill Prescription.. Delay Time:{0}", delaytime));
                    System.Threading.Thread.Sleep(delaytime);
                }

                // 保険情報API処理結果確認
                ReaderLog.Info("[OnshiAuth] GetRefillPrescriptionInfo retCode = " + String.Format("0x{0}", recordGetRefillPrescriptionInfoRetCode.ToString("x8")));
                // The logged label reuses the specific-disease field name, but the value shown is
                // the refill flag.
                ReaderLog.Debug(String.Format("[OnshiAuth] GetRefillPrescriptionInfo specificDiseasesCertificateInfo = {0}", refillPrescription));

                // 照合エラー / 照合成功データ無し時は認証を終了する
                if (recordGetRefillPrescriptionInfoRetCode != 0)
                {
                    // 検索失敗のエラーメッセージをメインプロセスに送る
                    ReaderLog.Error("[OnshiAuth] GetRefillPrescriptionInfo Not Success");
                    //「＠」でインシュランス番号はいらない
                    this.mIdentifier = "";
                    // This failure path clears mIdentifier before sending the refill lookup's
                    // code.
                    body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)recordGetRefillPrescriptionInfoRetCode;
                    sendMsg.setMsgBody(body);

                    // メイン処理への返却値を登録
                    sendMsg4MainThread(sendMsg);


                    return res;
                }

                // リフィル処方箋変数設定
                body.refillNoSupportedDispFlg = refillPrescription;

                // prescriptionListBuf exists only to supply a list to fill. Its prescriptions
                // collection becomes body.prescriptions further down.
                var prescriptionList = new OnshiAuthPrescriptionList();
                var prescriptionListBuf = new msgGetPrescriptionMsgRes();

                // Only the normal-mode path checks the prescription list's RetCode. In debug mode
                // no code check runs.
                if (!mOnshiAuthDebugMode)
                {
                    // 処方箋一覧取得APIをコール
                    prescriptionList = OnshiAuthApi.GetPrescriptionList(mReaderName, insuranceId);

                    // 処方箋一覧取得API処理結果確認
                    if (prescriptionList.RetCode != 0)
                    {
                        // レスポンスデータチェックエラーのメッセージをメインプロセスに送る
                        ReaderLog.Error("[OnshiAuth] GetPrescriptionList Not Success");
                        body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)prescriptionList.RetCode;
                        sendMsg.setMsgBody(body);

                        // メイン処理への返却値を登録
                        sendMsg4MainThread(sendMsg);

                        return res;
                    }

                }
                else
                {
                    // In debug mode, the prescription JSON is read from a configured file path. If
                    // the file is absent, Info is not assigned here and no delay is applied.
                    var getAuthInfoFilePath = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_INFO_PATH;
                    if (File.Exists(getAuthInfoFilePath))
                    {
                        // Jsonファイルがあれば
                        ReaderLog.Debug("[debug] Json変換します");
                        // The reader is closed by hand right after ReadToEnd. The delay that
                        // follows applies only when the file existed.
                        StreamReader sr = new StreamReader(getAuthInfoFilePath, Encoding.GetEncoding("utf-8"));
                        prescriptionList.Info = sr.ReadToEnd(); // jsonデータ取得
                        sr.Close();

                        int delaytime = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
                        if (delaytime <= 0)
                        {
                            delaytime = 1;
                        }

                        ReaderLog.Debug(String.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", delaytime));
                        System.Threading.Thread.Sleep(delaytime);
                    }
                }

                // 取得したjsonデータをクラスオブジェクトに変換
                var response = (OnshiAuthPrescriptionResponse)CommConvert.GetObjectFromJson(
                    prescriptionList.Info,
                    typeof(OnshiAuthPrescriptionResponse));

                // A null result from the JSON conversion is handled as an internal error. It sends
                // the general error instead of a coded body.
                if (response == null)
                {
                    // 内部エラーのメッセージをメインプロセスに送る
                    sendGeneralErrorForMain();
                    ReaderLog.Error("[OnshiAuth] GetPrescriptionList is Illegal data. retCode={0}", body.retCode);
                    return res;
                }



                // Each entry is copied into a message-side Prescription, with selected always
                // starting as false, and is logged field by field.
                foreach (var data in response.prescriptionList)
                {
                    // Only id, date, medicalInstitutionName, subject and expireKbn are carried
                    // over from each response entry.
                    Prescription prescription = new Prescription();
                    prescription.id = data.id;
                    prescription.date = data.date;
                    prescription.medicalInstitutionName = data.medicalInstitutionName;
                    prescription.subject = data.subject;
                    prescription.expireKbn = data.expireKbn;
                    prescription.selected = false;
                    prescriptionListBuf.prescriptions.Add(prescription);
                    ReaderLog.Info("getPresccriptionList: id=" + prescription.id
                        + ", date=" + prescription.date
                        + ", medicalInstitutionName=" + prescription.medicalInstitutionName
                        + ", subject=" + prescription.subject + ", "
                        + String.Format("expireKbn={0}, selected={1}", prescription.expireKbn, prescription.selected));
                }

                // The whole filled list replaces body.prescriptions in a single assignment.
                body.prescriptions = prescriptionListBuf.prescriptions;
            }

            // 公費負担医療取得API、公費負担医療フラグ取得API処理結果確認
            bool publicExpenseInfo = false;
            // The public-expense JSON string starts empty. In normal mode it is filled from the
            // second out parameter of GetPublicExpenseInfoExists.
            string publicExpenseInfoStr = "";
            // Unlike the refill and referral steps, this step always runs, whatever flags the
            // request carries.
            ReaderLog.Info("[OnshiAuth] execute GetPublicExpenseInfoExists InsuranceId = " + insuranceId);
            uint getPublicExpenseInfoExistsRetCode;

            if (!mOnshiAuthDebugMode)
            {
                //公費負担医療取得API、公費負担医療フラグ取得APIをコール
                getPublicExpenseInfoExistsRetCode = OnshiAuthApi.GetPublicExpenseInfoExists(
                mReaderName, insuranceId, out publicExpenseInfo, out publicExpenseInfoStr);

            }
            else
            {
                // In debug mode, the code and flag come from Configure and the JSON comes from a
                // file. If the file is missing, only a debug note is logged, and
                // publicExpenseInfoStr stays empty.
                getPublicExpenseInfoExistsRetCode = Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_RESULT;
                publicExpenseInfo = Convert.ToBoolean(Configure.ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO);

                // The file path for the debug public-expense JSON comes from Configure.
                var getPubExpenseFilePathTest = Configure.DEF_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO2_PATH;
                if (File.Exists(getPubExpenseFilePathTest))
                {
                    // Jsonファイルがあれば
                    ReaderLog.Debug("[debug] Json変換します");
                    // The debug JSON is read as UTF-8, and the reader is closed before the delay.
                    StreamReader sr = new StreamReader(getPubExpenseFilePathTest, Encoding.GetEncoding("utf-8"));
                    publicExpenseInfoStr = sr.ReadToEnd(); // jsonデータ取得
                    sr.Close();

                    // The debug pause for this step is taken from the prescription-list delay
                    // setting, and the same 1 ms floor applies.
                    int delaytime = Configure.DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME;
                    if (delaytime <= 0)
                    {
                        delaytime = 1;
                    }

                    ReaderLog.Debug(String.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", delaytime));
                    System.Threading.Thread.Sleep(delaytime);
                }
                else
                {
                    // Missing test data does not stop the chain here. Whether the empty string
                    // converts depends on CommConvert.GetObjectFromJson.
                    ReaderLog.Debug("[debug] テストデータがありません。 : {0}", getPubExpenseFilePathTest);
                }
            }


            // 保険情報API処理結果確認
            ReaderLog.Info(
                "[OnshiAuth] GetPublicExpenseInfoExists retCode = {0}, publicExpenseInfo = {1}",
                String.Format("0x{0}", getPublicExpenseInfoExistsRetCode.ToString("x8")), publicExpenseInfo);
            // Success is tested first here. The failure branch is the else at the end of this
            // block.
            if (getPublicExpenseInfoExistsRetCode == 0)
            {
                // The display flag is set before the JSON is converted. It therefore stays set
                // even if the conversion then fails.
                body.publicExpenseInfoDispFlg = publicExpenseInfo;

                // 取得したjsonデータをクラスオブジェクトに変換
                var response = (OnshiAuthSubsidyResponse)CommConvert.GetObjectFromJson(
                    publicExpenseInfoStr,
                    typeof(OnshiAuthSubsidyResponse));

                // A JSON payload that will not convert ends the chain with a general error.
                if (response == null)
                {
                    // 内部エラーのメッセージをメインプロセスに送る
                    sendGeneralErrorForMain();
                    ReaderLog.Error("[OnshiAuth] GetPublicExpenseInfoExists is Illegal data. retCode={0}", body.retCode);
                    return res;
                }

                // A new list replaces any earlier medicalExpenseSubsidyList, so the body holds
                // only the entries from this response.
                body.medicalExpenseSubsidyList = new List<MedicalExpenseSubsidy>();

                // Each subsidy entry maps id to subsidyID, name to medicalExpenseSubsidyName and
                // shortenedName to abbreviation.
                foreach (var data in response.medicalExpenseSubsidyList)
                {


                    // Every subsidy added here is also logged with its three mapped fields.
                    MedicalExpenseSubsidy medicalExpenseSubsidy = new MedicalExpenseSubsidy();
                    medicalExpenseSubsidy.subsidyID = data.id;
                    medicalExpenseSubsidy.medicalExpenseSubsidyName = data.name;
                    medicalExpenseSubsidy.abbreviation = data.shortenedName;
                    body.medicalExpenseSubsidyList.Add(medicalExpenseSubsidy);
                    ReaderLog.Info("getPublicExpenseInfoList: id=" + medicalExpenseSubsidy.subsidyID
                        + ", name=" + medicalExpenseSubsidy.medicalExpenseSubsidyName
                        + ", abbreviation=" + medicalExpenseSubsidy.abbreviation);


                }

            }
            else
            {
                // 検索失敗のエラーメッセージをメインプロセスに送る
                ReaderLog.Error("[OnshiAuth] GetPublicExpenseInfoExists Not Success");
                //「＠」でインシュランス番号はいらない
                this.mIdentifier = "";
                // On failure, mIdentifier is cleared and the public-expense code is sent.
                body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)getPublicExpenseInfoExistsRetCode;
                sendMsg.setMsgBody(body);

                // メイン処理への返却値を登録
                sendMsg4MainThread(sendMsg);

                return res;
            }

            //紹介状利用有無
            var referralDataList = new OnshiAuthReferralList();
            // The buffer is created whether or not the referral step runs, because body.referrals
            // is assigned from it on both paths.
            var referralDataListBuf = new msgGetReferralMsgRes();
            // The referral list is fetched only when the request's cisUsageFlg is true.
            if (reqBody.cisUsageFlg)
            {
                if (!mOnshiAuthDebugMode)
                {
                    
                    // 紹介状一覧取得API処理結果確認
                    referralDataList = OnshiAuthApi.GetReferralList(mReaderName, insuranceId);
                }
                else
                {
                    // In debug mode, the return code always comes from Configure. Info is filled
                    // only when the configured JSON file exists.
                    var getRefferalDataPath = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_INFO;
                    referralDataList.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_RESULT;

                    if (File.Exists(getRefferalDataPath))
                    {
                        // Jsonファイルがあれば
                        ReaderLog.Debug("[debug] Json変換します");
                        StreamReader sr = new StreamReader(getRefferalDataPath, Encoding.GetEncoding("utf-8"));
                        referralDataList.Info = sr.ReadToEnd(); // jsonデータ取得
                        sr.Close();

                        // This pause uses the referral debug delay with the same 1 ms floor. It
                        // runs only when the file was read.
                        int delaytime = Configure.DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_DELAYTIME;
                        if (delaytime <= 0)
                        {
                            delaytime = 1;
                        }

                        ReaderLog.Debug(String.Format("Wait Response of RecordInsuranceAsync... DelayTime:{0}", delaytime));
                        System.Threading.Thread.Sleep(delaytime);
                    }
                }

                // The shared retCode string is reused for the referral code so that it can be
                // logged in the same hex form.
                retCode = string.Format("0x{0}", referralDataList.RetCode.ToString("x8"));
                // 認証API処理結果確認
                ReaderLog.Info("[OnshiAuth] GetReferralList retCode = {0}",
                               retCode);

                // 紹介状一覧取得処理結果確認
                if (referralDataList.RetCode != 0)
                {
                    // エラーのメッセージをメインプロセスに送る
                    body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)referralDataList.RetCode;
                    // A nonzero referral code is sent with the body. Unlike the refill and consent
                    // failures, this path does not clear mIdentifier.
                    sendMsg.setMsgBody(body);

                    // メイン処理への返却値を登録
                    sendMsg4MainThread(sendMsg);
                    ReaderLog.Error("[OnshiAuth] GetReferralList Not Success retCode={0}", body.retCode);
                    return res;
                }


                // The referral JSON is converted only after the return code has passed the check
                // above.
                var response = (OnshiAuthReferralResponse)CommConvert.GetObjectFromJson(
                    referralDataList.Info,
                    typeof(OnshiAuthReferralResponse));

                // A failed conversion sends a general error, the same way as the prescription and
                // public-expense conversions do.
                if (response == null)
                {
                    // 内部エラーのメッセージをメインプロセスに送る
                    sendGeneralErrorForMain();
                    ReaderLog.Error("[OnshiAuth] GetReferralList is Illegal data. retCode={0}", body.retCode);
                    return res;
                }

                // Each response entry becomes a Referral with id, date, medicalInstitutionName and
                // subject, and it is logged as it is added.
                foreach (var data in response.referralList)
                {
                    Referral referral = new Referral();
                    referral.id = data.id;
                    referral.date = data.date;
                    referral.medicalInstitutionName = data.medicalInstitutionName;
                    referral.subject = data.subject;

                    // Entries go into the buffer list, which reaches the body only at the
                    // assignment after this block.
                    referralDataListBuf.referrals.Add(referral);
                    ReaderLog.Info("getReferralList: id=" + referral.id
                        + ", date=" + referral.date
                        + ", medicalInstitutionName=" + referral.medicalInstitutionName
                        + ", subject=" + referral.subject);
                }



            }
            else
            {
                // A false flag only logs this line. The referral list sent to the main side then
                // has no entries added.
                ReaderLog.Info("CISUsageFlg is false, GetReferralList is not executed.");
            }

            // This assignment runs on both paths. When cisUsageFlg is false, body.referrals
            // receives the untouched buffer list.
            body.referrals = referralDataListBuf.referrals;

            // オンライン資格GetInfo情報同意・照会情報同意取得処理
            var consentInfo = new OnshiAuthConsentRecordInfo();
            // The consent lookup always runs last, keyed by the same insurance ID.
            ReaderLog.Info("[OnshiAuth] execute GetConsentRecord InsuranceId = " + insuranceId);
            if (!mOnshiAuthDebugMode)
            {
                // オンライン資格GetInfo情報同意・照会情報同意取得APIをコール
                consentInfo = OnshiAuthApi.GetConsentRecord(mReaderName, insuranceId);
            }
            else
            {
                // デバッグモード
                consentInfo.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_RESULT;
                // In debug mode, the consent JSON text is taken directly from Configure rather
                // than from a file.
                consentInfo.Info = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_INFO;
                
                // The debug consent delay follows the same 1 ms floor as the other debug delays.
                int delaytime = Configure.DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_DELAYTIME;
                if (delaytime <= 0)
                {
                    delaytime = 1;
                }

                ReaderLog.Info("Wait Response of GetConsentRecord... DelayTime:{0}", delaytime);
                System.Threading.Thread.Sleep(delaytime);
            }

            // オンライン資格GetInfo情報同意・照会情報同意取得処理結果確認
            ReaderLog.Info("[OnshiAuth] GetConsentRecord retCode = " + String.Format("0x{0}", consentInfo.RetCode.ToString("x8")));
            // A nonzero consent code clears mIdentifier and sends that code, so all data gathered
            // so far goes out with the failure.
            if (consentInfo.RetCode != 0)
            {
                // 照合失敗のエラーメッセージをメインプロセスに送る
                //「＠」でインシュランス番号はいらない
                this.mIdentifier = "";
                body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)consentInfo.RetCode;
                sendMsg.setMsgBody(body);

                // メイン処理への返却値を登録
                sendMsg4MainThread(sendMsg);
                ReaderLog.Error("[OnshiAuth] GetConsentRecord Not Success retCode={0}", body.retCode);
                return res;
            }

            // 取得したjsonデータをクラスオブジェクトに変換
            var consentRecordResponse = (OnshiAuthConsentRecordResponse)CommConvert.GetObjectFromJson(
                consentInfo.Info,
                typeof(OnshiAuthConsentRecordResponse));

            // A consent payload that will not convert ends the chain with a general error. The log
            // line shows body.retCode as it stands at that point.
            if (consentRecordResponse == null)
            {
                // 内部エラーのメッセージをメインプロセスに送る
                sendGeneralErrorForMain();
                ReaderLog.Error("[OnshiAuth] GetConsentRecord is Illegal data. retCode={0}", body.retCode);
                return res;
            }
            // レスポンスデータ設定
            body.inheritanceFlg = consentRecordResponse.inheritanceFlg;			                    // 引継ぎ同意フラグ
            // The consent flags are copied from the response without any change. Together with
            // inheritanceFlg above, they are the last fields set before the final send.
            body.operationInfoConsFlg = consentRecordResponse.operationInfoConsFlg;		                // 手術情報同意フラグ
            body.diagnosisInfoConsFlg = consentRecordResponse.diagnosisInfoConsFlg;		                // 傷病名情報同意フラグ
            body.pharmConsFlg = consentRecordResponse.pharmConsFlg;				                        // 薬剤情報同意フラグ
            body.healthConsFlg = consentRecordResponse.healthConsFlg;			                        // 健診情報同意フラグ
            // All five consent flags are logged in a single info line.
            ReaderLog.Info(
                String.Format("inheritanceFlg = {0}, operationInfoConsFlg = {1}, ", body.inheritanceFlg, body.operationInfoConsFlg)
                + String.Format("diagnosisInfoConsFlg = {0}, pharmConsFlg = {1}, healthConsFlg = {2}",
                body.diagnosisInfoConsFlg, body.pharmConsFlg, body.healthConsFlg));

            // On the success path, the body carries the PIN check's own code. This can be 0, 0x1,
            // 0x5 or 0x8100000C, so the main side still sees the retry-count cases.
            body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)res.RetCode;
            sendMsg.setMsgBody(body);
            // Only this send follows a run in which every step succeeded.
            sendMsg4MainThread(sendMsg);

            // Every exit returns the PIN check result, so a caller sees res even when a later step
            // failed. The outcome of the later steps reaches the main side only through the sent
            // message.
            return res;
        }
        #endregion
    }
}
