/*
 * Runs three reader operations through OnshiAuthApi and reports each outcome to the main thread as
 * a CommMessage. stopMonitoringRecordInsuranceAsync and recordInsuranceAsync both copy the
 * request's selection lists into shared instance fields, await CallRecordInsuranceAsync, then
 * clear mIdentifier and mStaffID. The stop handler then calls EndCheck and chooses between its
 * code and the record code for the response. recordInsuranceAsync may first call EndCheckSP.
 * ExecSPExists runs CheckSP on a worker task tied to a renewed cancellation token and blocks until
 * it finishes. In debug mode each API call is replaced by a configured code, unless that code
 * equals the combined-test value, in which case the real API is still called.
 */
using System; // Provides fundamental classes and base classes that define commonly-used value and reference data types, events and event handlers, interfaces, attributes, and processing exceptions
using System.Collections.Generic; // Provides interfaces and classes that define generic collections, which allow users to create strongly typed collections that provide better type safety and performance than non-generic strongly typed collections
using System.Linq; // Provides classes and interfaces that support LINQ queries
using System.Text; // Provides classes for character encoding and for text manipulation
using System.Threading; // Provides classes and interfaces that support multithreaded programming, including thread synchronization, thread pooling, and threads
using System.Threading.Tasks; // Provides types that simplify the work of writing concurrent and asynchronous code and of processing asynchronous data sequences

using EvdeLio; // Provides functionality for communication and error handling
using OpenCvSharp;
using OpenCvSharp.Extensions;
using OnshiAuth; // Provides interfaces and classes for handling authentication requests

using System.Diagnostics;

namespace ConnectionProcess
{
    internal partial class ConnectionThread : IDisposable
    {
        /// <summary>
        /// 記録的被保険者information通信スレッドプロセス（監視停止応答）.
        /// </summary>
        /// <param name="reqBody">リクエスト</param>
        /// <returns>処理結果</returns>
        async private Task<OnshiAuthResult> stopMonitoringRecordInsuranceAsync(msgStopMonitoringMsgReq reqBody)
        {
            // Replaced by the result of CallRecordInsuranceAsync, and its RetCode is later
            // overwritten with the EndCheck code.
            OnshiAuthResult retVal = new OnshiAuthResult();

            //メッセージインスタンスを生成
            CommMessage mMessage = new CommMessage();

            //返却用メッセージBodyを生成
            msgStopMonitoringMsgRes mMsgBody = new msgStopMonitoringMsgRes();

            //記録的被保険者情報確認の処理
            string prescriptionIssuanceForm = reqBody.prescriptionIssuanceForm; // リクエストから処方箋交付形態を取得
            // Defaulting to "0" means CallRecordInsuranceAsync never receives a null or empty
            // issuance form.
            if (String.IsNullOrEmpty(prescriptionIssuanceForm)) // 処方箋交付形態が null または空文字列の場合
            {
                prescriptionIssuanceForm = "0"; // 処方箋交付形態を "0" に設定
            }

            // 被保険者証等が選択した場合
            mSelectedPrescriptions = Array.Empty<string>();
            // The three selection fields are instance state that outlives this call. Each is reset
            // to an empty array first, so a request that has no list, or an empty one, never
            // carries over an earlier request's selection.
            if (reqBody.selectedPrescriptions != null && reqBody.selectedPrescriptions.Count > 0)
            {
                mSelectedPrescriptions = reqBody.selectedPrescriptions.ToArray();
            }

            // 委任状が選択した場合
            mSelectedReferral = Array.Empty<string>();
            if (reqBody.selectedReferral != null && reqBody.selectedReferral.Count > 0)
            {
                mSelectedReferral = reqBody.selectedReferral.ToArray();
            }

            // 医療費を公費支援を選択した場合
            mSelectedMedicalExpenseSubsidy = Array.Empty<string>();
            if (reqBody.selectedSubsidyIDs != null && reqBody.selectedSubsidyIDs.Count > 0)
            {
                mSelectedMedicalExpenseSubsidy = reqBody.selectedSubsidyIDs.ToArray();
            }
            // 記録被保険者information確認を呼び出し、結果を取得
            retVal = await CallRecordInsuranceAsync(reqBody.limitConsFlg, reqBody.diseasesConsFlg, reqBody.healthConsFlg, reqBody.pharmConsFlg, reqBody.bioAuthResultFlg, reqBody.diagnosisConsFlg, reqBody.operationInfoConsFlg, prescriptionIssuanceForm, reqBody.publicExpenseInfoConsFlg, reqBody.verificationNumberB, reqBody.inclusiveConsentFlg, reqBody.consentInheritanceFlg, (uint)reqBody.authType);
            // Kept in a separate variable because retVal.RetCode is overwritten with the EndCheck
            // code further down.
            uint recordResultCode = retVal.RetCode;

            // This flag is cleared here only on record failure, and it is cleared again
            // unconditionally after EndCheck.
            if (recordResultCode != 0)
            {
                bEjectDetectIC = false;
            }

            // 識別子をクリア
            mIdentifier = "";
            // Logged after clearing, so the identifier in this line is always empty.
            EvdeLio.ReaderLog.Info("[OnshiAuth] RecordInsuranceAsync InsuranceId Clear. InsuranceId:{0}", mIdentifier);

            // スタッフIDをクリア
            mStaffID = "";
            EvdeLio.ReaderLog.Info("[OnshiAuth] RecordInsuranceAsync StaffId Clear.");

            uint resultCode;

            // 記録的被保険者情報確認の完了の処理
            if (!mOnshiAuthDebugMode)
            {
                // デバッグモードでない

                // 終了確認を呼び出し、結果を取得
                resultCode = OnshiAuthApi.EndCheck(mReaderName);
            }
            else
            {
                // デバッグモード

                // デバッグ用の結果コードを返却する
                resultCode = EvdeLio.Configure.ONSHI_AUTH_DEBUG_ENDCHECK_RESULT;

                // In combined-test mode the configured debug code is only a marker, and the real
                // EndCheck result replaces it.
                if (resultCode == EvdeLio.Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST)
                {
                    EvdeLio.ReaderLog.Debug("<!>Combined Test Mode. OnshiAuthApi.EndCheck() Call.");

                    // 終了確認を呼び出し、結果を取得
                    resultCode = OnshiAuthApi.EndCheck(mReaderName);
                }

                // 終了確認呼出の応答待ちまでの遅延
                int endCheckDelayTime = EvdeLio.Configure.ONSHI_AUTH_DEBUG_END_CHECK_DELAYTIME;
                // A configured delay of zero or less is raised to 1 ms. For example, -5 becomes 1.
                // Thread.Sleep blocks this thread instead of yielding.
                if (endCheckDelayTime <= 0)
                {
                    endCheckDelayTime = 1;
                }
                EvdeLio.ReaderLog.Info("Wait Response of EndCheck... DelayTime:{0}", endCheckDelayTime);
                System.Threading.Thread.Sleep(endCheckDelayTime);
            }

            //レスポンスコード記録
            EvdeLio.ReaderLog.Info("[OnshiAuth] EndCheck retCode = {0}", string.Format("0x{0}", resultCode.ToString("x8")));

            // The caller receives the EndCheck code, even when the response below carries the
            // record code instead.
            retVal.RetCode = resultCode;

            bEjectDetectIC = false;

            // Default response code. The branches below may replace it.
            mMsgBody.errorCode = (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)resultCode; // メッセージボディのエラーコードを設定

            // 記録的被保険者情報確認エラーの処理
            if (resultCode != 0 && 3 != resultCode)
            {
                // Reached when EndCheck returned neither 0 nor 3. If the record call also failed
                // with one of the six listed codes, the EndCheck code is reported; any other
                // record failure reports the record code. For example, EndCheck 0x10 with record
                // 0x82000007 sends 0x10, while EndCheck 0x10 with record 0x5 sends 0x5.
                if (recordResultCode != 0)
                {
                    if (
                        (recordResultCode == 0x81000005u) ||
                        (recordResultCode == 0x81000008u) ||
                        (recordResultCode == 0x82000002u) ||
                        (recordResultCode == 0x82000007u) ||
                        (recordResultCode == 0x82000008u) ||
                        (recordResultCode == 0x82000009u)
                       )
                    {
                        EvdeLio.ReaderLog.Info("[OnshiAuth] EndCheck Not Success");
                        mMsgBody.errorCode = (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)resultCode; // メッセージボディのエラーコードを設定
                    }
                    else
                    {
                        EvdeLio.ReaderLog.Info("[OnshiAuth] RecordInsurance Not Success");
                        mMsgBody.errorCode = (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)recordResultCode; // メッセージボディのエラーコードを設定
                    }
                }
                else
                {
                    EvdeLio.ReaderLog.Info("[OnshiAuth] EndCheck Not Success");
                    mMsgBody.errorCode = (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)resultCode; // メッセージボディのエラーコードを設定
                }
            }
            else if (recordResultCode != 0)
            {
                // EndCheck returned 0 or 3 here, so a record failure takes priority. For example,
                // EndCheck 3 with record 0x5 sends 0x5. If both calls succeed, the EndCheck code
                // (0 or 3) stays in the response.
                mMsgBody.errorCode = (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)recordResultCode; // メッセージボディのエラーコードを設定
                EvdeLio.ReaderLog.Info("[OnshiAuth] RecordInsurance Not Success");
            }

            // メッセージボディ設定
            mMessage.setMsgBody(mMsgBody);
            // メッセージ送信
            sendMsg4MainThread(mMessage);

            // The response message has already been sent by this point; the return value is
            // separate from it.
            return retVal; // 結果を返す
        }

        /// <summary>
        /// 記録的被保険者information通信スレッドプロセス.
        /// </summary>
        /// <param name="reqBody">リクエスト</param>
        /// <returns>処理結果</returns>
        async private Task<OnshiAuthResult> recordInsuranceAsync(msgRecordInsuranceAsyncReq reqBody)
        {
            OnshiAuthResult retVal = new OnshiAuthResult();

            CommMessage mMessage = new CommMessage();
            msgRecordInsuranceAsyncRes mMsgBody = new msgRecordInsuranceAsyncRes();

            // EndCheckSP runs only when the request asks for it.
            if (reqBody.needEndCheckSPFlg)
            {
                // Reader names are copied to locals before the call, so the debug path and the
                // real path use the same values.
                string pairReaderName = mPairReaderName;
                string readerName = mReaderName;

                //End Check SP呼出
                if (mOnshiAuthDebugMode)
                {
                    // デバッグモード

                    //デバッグ用の応答コード返却
                    retVal.RetCode = EvdeLio.Configure.DEF_ONSHI_AUTH_DEBUG_ENDCHECKSP_RESULT;

                    // As with EndCheck, the combined-test marker causes the real API to be called.
                    if (retVal.RetCode == EvdeLio.Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST)
                    {
                        EvdeLio.ReaderLog.Debug("<!>Combined Test Mode. OnshiAuthApi.EndCheckSP() Call.");

                        retVal.RetCode = OnshiAuthApi.EndCheckSP(readerName, pairReaderName);
                    }
                }
                else
                {
                    retVal.RetCode = OnshiAuthApi.EndCheckSP(readerName, pairReaderName);
                }

                //レスポンスコード記録
                EvdeLio.ReaderLog.Info("[OnshiAuth] EndCheckSP retCode = " + string.Format("0x" + retVal.RetCode.ToString("x8")));

                //エラー通知
                if (retVal.RetCode != 0 && 7 != retVal.RetCode)
                {
                    // Codes 0 and 7 are not treated as failures. Any other code is reported
                    // through sendErrorForMain, mapped to a message code, and processing continues
                    // to the record call anyway.
                    EvdeLio.ReaderLog.Info("[OnshiAuth] EndCheckSP Not Success");

                    sendErrorForMain(
                        EvdeLio.CommConst.DEF_ERROR_CODE.NFC_SP_ERROR,
                        EvdeLio.CommConst.getOnshiAuthSPResCode2MessageCode((EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)retVal.RetCode),
                        (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)retVal.RetCode,
                        "001");
                }
            }


            //記録的被保険者確認情報確認処理
            string prescriptionIssuanceForm = reqBody.prescriptionIssuanceForm;

            //処方箋交付形態が未指定の場合
            if (String.IsNullOrEmpty(prescriptionIssuanceForm))
            {
                prescriptionIssuanceForm = "0";
            }
  
            // 記録的被保険者証等が選択した場合
            mSelectedPrescriptions = Array.Empty<string>();
            if (reqBody.selectedPrescriptions != null && reqBody.selectedPrescriptions.Count > 0)
            {
                mSelectedPrescriptions = reqBody.selectedPrescriptions.ToArray();
            }

            // 記録的被保険者が委任状が選択した場合
            mSelectedReferral = Array.Empty<string>();
            if (reqBody.selectedReferral != null && reqBody.selectedReferral.Count > 0)
            {
                mSelectedReferral = reqBody.selectedReferral.ToArray();
            }

            // 医療費を公費支援を選択した場合
            mSelectedMedicalExpenseSubsidy = Array.Empty<string>();
            if (reqBody.selectedSubsidyIDs != null && reqBody.selectedSubsidyIDs.Count > 0)
            {
                mSelectedMedicalExpenseSubsidy = reqBody.selectedSubsidyIDs.ToArray();
            } 

            // Only null stops processing here; an empty identifier passes this check. On null, a
            // general error is sent, no response message is sent, and retVal is returned holding
            // either the EndCheckSP code or its initial value.
            if (mIdentifier == null) {
                sendGeneralErrorForMain();
                return retVal;
            }

            // Replaces retVal, so the EndCheckSP code is not returned to the caller once this call
            // runs.
            retVal = await CallRecordInsuranceAsync(reqBody.limitConsFlg, reqBody.diseasesConsFlg, reqBody.healthConsFlg, reqBody.pharmConsFlg, reqBody.bioAuthResult, reqBody.diagnosisInfoConsFlg, reqBody.operationInfoConsFlg, prescriptionIssuanceForm, reqBody.publicExpenseInfoConsFlg, reqBody.verificationNumberB, reqBody.inclusiveConsentFlg, reqBody.consentInheritanceFlg, (uint)reqBody.authType);

            //識別子をクリア
            mIdentifier = "";
            EvdeLio.ReaderLog.Info("[OnshiAuth] RecordInsuranceAsync InsuranceId Clear. InsuranceId:{0}", mIdentifier);

            //スタッフIDをクリア
            mStaffID = "";
            EvdeLio.ReaderLog.Info("[OnshiAuth] RecordInsuranceAsync StaffID Clear");

            // Unlike the stop handler, there is no end check here: the record code alone becomes
            // the response code.
            mMsgBody.errorCode = (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)retVal.RetCode;

            //メッセージボディ設定
            mMessage.setMsgBody(mMsgBody);
            //メッセージ送信
            sendMsg4MainThread(mMessage);

            return retVal;
        }

        /// <summary>
        /// 被保険者証等挿入有無通信スレッドプロセス.
        /// </summary>
        public void ExecSPExists(msgSPExistsMsgReq msgBody)
        {
            CommMessage mMessage = new CommMessage();
            msgSPExistsMsgRes mMsgBody = new msgSPExistsMsgRes();

            OnshiAuthResult retVal = new OnshiAuthResult();

            // The token source is renewed before CheckSP starts, so the task below is given the
            // current token.
            mCancelToken.RenewBlockingCancellationTokenSource();
            if (!mOnshiAuthDebugMode)
            {
                //CheckSP()呼出
                Task<uint> checkTask = Task.Run(() => OnshiAuthApi.CheckSP(mReaderName, mPairReaderName, msgBody.authType, null, this.mCancelToken.Token));
                // RegisterTask receives the task by reference. .Result then blocks this
                // synchronous method until CheckSP completes or is cancelled.
                retVal.RetCode = mCancelToken.RegisterTask(ref checkTask).Result;
            }
            else
            {
                //デバッグ用の応答コード返却
                retVal.RetCode = EvdeLio.Configure.DEF_ONSHI_AUTH_DEBUG_CHECKSP_RESULT;

                if (retVal.RetCode == EvdeLio.Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST)
                {
                    EvdeLio.ReaderLog.Debug("<!>Combined Test Mode. OnshiAuthApi.CheckSP() Call.");

                    // Combined-test mode calls the real CheckSP in the same way as the non-debug
                    // path.
                    Task<uint> checkTask = Task.Run(() => OnshiAuthApi.CheckSP(mReaderName, mPairReaderName, msgBody.authType, null, this.mCancelToken.Token));
                    retVal.RetCode = mCancelToken.RegisterTask(ref checkTask).Result;
                }
            }

            EvdeLio.ReaderLog.Info("[OnshiAuth] CheckSP retCode = " + string.Format("0x" + retVal.RetCode.ToString("x8")));

            //応答コード返却
            if (retVal.RetCode == 0)
            {
                // 正常にて応答
                mMsgBody.retCode = (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)retVal.RetCode;
            }
            else
            {
                // 0x81000008 is handled as a cancellation. The method logs it and returns without
                // sending any response to the main thread.
                if (0x81000008u == retVal.RetCode)
                {
                    EvdeLio.ReaderLog.Info("[OnshiAuth] CheckSP cancel");
                    return;
                }
                // Every other nonzero code is passed through unchanged as the response code.
                mMsgBody.retCode = (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)retVal.RetCode;
            }

            //メッセージボディ設定
            mMessage.setMsgBody(mMsgBody);
            //メッセージ送信
            sendMsg4MainThread(mMessage);
        }
    }
}
