/*
 * Declares the event and state enumerations used by the connection thread's state-transition
 * matrix and the delegate signature for its handlers, plus two async calls into OnshiAuthApi.
 * PasscodeVerifyAsync checks a PIN, stores the staff ID on codes 0 or 8, and posts the code to the
 * main thread. RecordInsuranceAsync sends the stored identifier and consent flags and returns the
 * code in an OnshiAuthResult. Both renew mCancelToken's blocking source, then await the API task
 * through RegisterTask. In debug mode, configured results and a blocking Thread.Sleep replace the
 * API calls.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EvdeLio;
using OnshiAuth;

namespace ConnectionProcess
{
    //状態遷移表から使用するイベント管理用列挙型
    internal partial class ConnectionThread : System.IDisposable
    {
        /// <summary>
        /// No member has an explicit value, so each value is its position counted from 0 (E00 = 0
        /// through E18 = 18); inserting or reordering members shifts every later value.
        /// </summary>
        public enum DEF_MEVT : uint
        {
            E00_THREAD_CREATE,       //スレッド生成通知
            E01_ICCARD_MODE_CHECK_NOTICE,    // ICカードの状態確認(DEF_xxx)要求
            E02_FACE_PHOTO_REQ,    // タブレット顔写真要求
            E03_NOT_PIN_AUTH_REQ,    // Pin認証要否確認要求
            E04_PIN_AUTH_REQ,    // Pin認証要求
            E05_VISUALLY_CHECK_REQ,    // 目視確認状態通知要求
            E06_CARD_MONITOR_STOP_REQ,    // CardReaderの動作終了要求
            E07_NO_PIN_AUTH_FIRST_REQ,    // 目視確認か顔認証完了の初画面描画要求（本人認証サインPadを開く）
            E08_RECORD_INSURANCE_ASYNC_REQ,    // 認証終了要求
            E09_MODE_CHECK_REQ,    // ＳｐＤ使用要無し確認要求
            E10_EXIT_NOTICE,    // 動作終了通知
            E11_CARDREADER_CONNECTION_REQ,    // Card Reader接続要求
            E12_SP_EXISTS_REQ, // 署名Pad接続状態確認要求
            E13_SP_PIN_AUTH_REQ, // ＳｐＤＰｉｎ入力要求
            E14_SP_BIO_AUTH_REQ, // ＳｐＤ生体認証要求
            E15_SP_MONITORING_STOP_REQ, // ＳｐＤ動作終了要求
            E16_PASSCODE_VERIFY_REQ, // OnshiAuthパスコード検証要求
            E17_ABORT_ICCARD_EXISTS_REQ, //abortIcCardExistsの受信(3分経過後のカード読取エラー表示)
            E18_SP_EXISTS_REQ, // ＳｐＰ接続状態確認要求
        }

        //状態管理
        internal enum DEF_STATE : uint
        {
            /// <summary>
            /// Implicit values are 0, 1 and 2 in declaration order.
            /// </summary>
            S_00,       //カードリーダー接続前
            S_01,       //カードリーダー接続後.
            S_02,       //認証終了.
        }

        /************
         * メンバー
         ************/
        #region 関数の定義

        //状態遷移ﾏﾄﾘｯｸｽ
        private delegate int MatrixFunctions(in DEF_MEVT evt, in EvdeLio.CommMessage msg);

        #endregion

        /// <summary>
        /// The verification outcome reaches the main thread only as a message built here; the
        /// returned OnshiAuthResult is the newly constructed object with nothing assigned to it.
        /// </summary>
        public async Task<OnshiAuthResult> PasscodeVerifyAsync(msgPasscodeVerificationMsgReq reqBody)
        {
            CommMessage result = new CommMessage();
            msgPasscodeVerificationMsgRes retMsg = new msgPasscodeVerificationMsgRes();

            //結果を生成
            OnshiAuthResult visitResultInfo = new OnshiAuthResult();
            OnshiPasscodeVerificationInfo  passcodeVerifyInfo = new OnshiPasscodeVerificationInfo();

            string inputPin = reqBody.inputPin;
            // Renewed before mCancelToken.Token is read for the API call, so this call is not tied
            // to an earlier call's token source.
            mCancelToken.RenewBlockingCancellationTokenSource();

            if (mOnshiAuthDebugMode == false)
            {
                // The task is awaited through RegisterTask rather than directly, so mCancelToken
                // receives the task before it completes.
                Task<OnshiPasscodeVerificationInfo> passcodeVerifyTask = OnshiAuthApi.PasscodeVerificationAsync(mReaderName, inputPin, mCancelToken.Token);
                passcodeVerifyInfo = await 
                    mCancelToken.RegisterTask(ref passcodeVerifyTask);
            }
            else
            {
                passcodeVerifyInfo.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_PASSCODEVERIFY_RESULT;
                passcodeVerifyInfo.staffId = Configure.DEF_ONSHI_AUTH_DEBUG_PASSCODEVERIFY_STAFFID;

                // デバッグ用待ち時間
                var debugAPIWaitTime = Configure.ONSHI_AUTH_DEBUG_PASSCODEVERIFY_DELAYTIME;
                // Zero or negative configured delays are raised to 1, e.g. 0 or -5 both become a 1
                // ms sleep; Thread.Sleep blocks the current thread rather than yielding as an
                // await would.
                if (debugAPIWaitTime <= 0)
                {
                    debugAPIWaitTime = 1;
                }

                ReaderLog.Info("Wait Response of PasscodeVerificationAsync... DelayTime:{0}", debugAPIWaitTime);
                Thread.Sleep(debugAPIWaitTime);
            }

            //結果を確認
            ReaderLog.Info("[OnshiAuth] PasscodeVerificationAsync retCode = " + string.Format("0x{0}", passcodeVerifyInfo.RetCode.ToString("x8")));

            // Codes 0 and 8 both store the staff ID in mStaffID; any other code leaves mStaffID
            // unchanged. Either way the code is forwarded unchanged in the reply.
            if ( passcodeVerifyInfo.RetCode == 0u ||
                 8u == passcodeVerifyInfo.RetCode)
            {
                // The uint is cast through int; in an unchecked context, codes above int.MaxValue
                // become negative values of the result-code enum.
                retMsg.retcode = (CommConst.DEF_CONNECTION_RESULT_CODE)(int)passcodeVerifyInfo.RetCode;
                mStaffID = passcodeVerifyInfo.staffId;

                ReaderLog.Info("StaffID Registered.");
            }
            else
            {
                ReaderLog.Info("[OnshiAuth] PasscodeVerify Not Success");
                retMsg.retcode = (CommConst.DEF_CONNECTION_RESULT_CODE)(int)passcodeVerifyInfo.RetCode;
            }

            // The reply is always sent, whether the verification succeeded or failed.
            result.setMsgBody(retMsg);
            sendMsg4MainThread(result);

            //メインスレッドへ処理結果を返却
            return visitResultInfo;
        }

        /// <summary>
        /// Joins the three selection lists only for logging; the API receives the collections
        /// themselves. A null identifier sends a general error to the main thread. An empty
        /// identifier skips the call. In both cases the returned result has no RetCode assigned.
        /// </summary>
        public async Task<OnshiAuthResult> RecordInsuranceAsync(bool limitConsFlg, bool diseasesConsFlg, bool healthConsFlg, bool pharmConsFlg, bool bioAuthResult, bool diagnosisInfoConsFlg, bool operationInfoConsFlg, string prescriptionIssuanceForm, bool publicExpenseInfoConsFlg, string verificationNumberB,
                                                              bool inclusiveConsentFlg, bool consentInheritanceFlg, uint authType)
        {
            //結果を生成
            OnshiAuthResult recordInsuranceResultInfo = new OnshiAuthResult();
            uint recordInsuranceResult = 0;

            string strSelectedPrescriptions;
            string strSelectedReferral;
            string strSelectedMedicalExpenseSubsidy;

            // An empty list logs as "", and a list such as ["A","B"] logs as "A,B"; the same
            // applies to the two lists below.
            if(mSelectedPrescriptions.Count() == 0)
            {
                strSelectedPrescriptions = "";
            }
            else
            {
                strSelectedPrescriptions = String.Join(",", mSelectedPrescriptions);
            }

            if(mSelectedReferral.Count() == 0)
            {
                strSelectedReferral = "";
            }
            else
            {
                strSelectedReferral = String.Join(",", mSelectedReferral);
            }

            if (mSelectedMedicalExpenseSubsidy.Count() == 0)
            {
                strSelectedMedicalExpenseSubsidy = "";
            }
            else
            {
                strSelectedMedicalExpenseSubsidy = String.Join(",", mSelectedMedicalExpenseSubsidy);
            }

            // Checked before the empty-string test because a null mIdentifier must be reported as
            // an error, while an empty one silently skips the call.
            if (mIdentifier == null)
            {
                sendGeneralErrorForMain();
                return recordInsuranceResultInfo;
            }
            // The API call, logging and reboot-counter reset all happen only inside this branch.
            if (mIdentifier != "")
            {
                // Renewed before mCancelToken.Token is read for the call below.
                mCancelToken.RenewBlockingCancellationTokenSource();
                if (mOnshiAuthDebugMode == false)
                {
                    Task<uint> recordInsuranceTask = OnshiAuthApi.RecordInsuranceAsync(mReaderName, mIdentifier, limitConsFlg, diseasesConsFlg, healthConsFlg, pharmConsFlg, bioAuthResult, mCancelToken.Token,
                                                                                       diagnosisInfoConsFlg, operationInfoConsFlg, prescriptionIssuanceForm, mSelectedPrescriptions, publicExpenseInfoConsFlg, verificationNumberB, inclusiveConsentFlg, consentInheritanceFlg, mSelectedReferral, authType, mSelectedMedicalExpenseSubsidy);
                    recordInsuranceResult = await mCancelToken.RegisterTask(ref recordInsuranceTask);
                }
                else
                {
                    recordInsuranceResult = Configure.ONSHI_AUTH_DEBUG_RECORDINSURANCEASYNC_RESULT;

                    // デバッグ用待ち時間
                    var debugAPIWaitTime = Configure.ONSHI_AUTH_DEBUG_RECORDINSURANCEASYNC_DELAYTIME;
                    // Same clamp as in PasscodeVerifyAsync: a configured delay of 0 or less
                    // becomes a 1 ms blocking sleep.
                    if (debugAPIWaitTime <= 0)
                    {
                        debugAPIWaitTime = 1;
                    }

                    ReaderLog.Info("Wait Response of RecordInsuranceAsync... DelayTime:{0}", debugAPIWaitTime);
                    Thread.Sleep(debugAPIWaitTime);
                }
                //結果を確認
                ReaderLog.Info("[OnshiAuth] RecordInsuranceAsync retCode = {0}, lim={1}, dis={2}, hea={3}, pha={4}, bio={5}, dia={6}, ope={7}, pubEx={8}, preIss={9}, selectPre={10}, inc={11}, con={12}, selectRefe={13}, authType={14}, selectSub={15}",
                                                                          string.Format("0x{0}", recordInsuranceResult.ToString("x8")), 
                                                                          limitConsFlg, diseasesConsFlg, healthConsFlg, pharmConsFlg, bioAuthResult,
                                                                          diagnosisInfoConsFlg, operationInfoConsFlg, publicExpenseInfoConsFlg, 
                                                                          prescriptionIssuanceForm, strSelectedPrescriptions, inclusiveConsentFlg, consentInheritanceFlg, strSelectedReferral, authType, strSelectedMedicalExpenseSubsidy
                                                                          );

                // The verification number is written only at Debug level, apart from the Info line
                // above.
                ReaderLog.Debug("[OnshiAuth] RecordInsuranceAsync retCode = {0},verNum={1}", string.Format("0x{0}", recordInsuranceResult.ToString("x8")), verificationNumberB);

                // Every code, including failure codes, is passed back to the caller in RetCode.
                recordInsuranceResultInfo.RetCode = recordInsuranceResult;

                // Nonzero codes only change the log line; 0x81000008 is logged as a cancel instead
                // of a failure.
                if (recordInsuranceResult != 0)
                {
                    if (0x81000008u != recordInsuranceResult)
                    {
                        ReaderLog.Info("[OnshiAuth] RecordInsuranceAsync Not Success");
                    }
                    // 処理中止(ユーザー本人の意思により、認証処理を中断した場合)
                    else
                    {
                        ReaderLog.Info("[OnshiAuth] RecordInsuranceAsync cancel");
                    }
                }
                else
                {
                    // Only a zero code resets the remaining self-reboot count to its configured
                    // maximum.
                    Configure.DEF_SELF_REBOOT_REMAIN_TIMES = Configure.DEF_SELF_REBOOT_MAX_TIMES;
                }
            }
            return recordInsuranceResultInfo;
        }
    }
}
