/*
 * Handles the PIN authentication response that arrives while the reader waits for a processing
 * result. F0413 stops the connection send timer and uses mTransactionData.PINAuthResultResFlag to
 * drop a repeated delivery. It then reads the response body and lets CheckResCode settle the card,
 * certificate, connection and cancel errors. Only when CheckResCode returns false does F0413 map
 * the remaining codes to an authResult, copying the response data on the success-like codes.
 * Unless consentConfirmationFlg is set, it then either refreshes the remaining-tries display after
 * a failed PIN or hands over to checkOnshiAuthResult.
 */
using System;
using System.Timers;
using EvdeLio;
using static EvdeLio.CommConst;

namespace FaceAuthReader
{
    public partial class MainThread : IDisposable
    {
        /// <summary>
        /// 0322処理結果待ち状態
        /// </summary>
        /// <param name="evt">受信したイベント</param>
        /// <param name="msg">メッセージ</param>
        /// <returns>遷移先状態</returns>
        internal int F0413(in DEF_MEVT evt, in CommMessage msg)
        {
            // Always returns 0; the outcome is left in mTransactionData and in the window
            // messages, not in the return value.
            ReaderLog.Info("F0413 Execute");

            //タイマーを停止
            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");

            //1回目を受け取った後の2回目の処理
            if (mTransactionData.PINAuthResultResFlag == true)
            {
                // The flag is already true when an earlier response for this attempt was
                // processed, so a repeated delivery returns here without touching the transaction
                // data or the display.
                ReaderLog.Info("get PINAuthResult already");
                return 0;
            }
            else
            {
                // Set before parsing so any later duplicate stops at the check above; the
                // remaining-tries cases below clear it again.
                mTransactionData.PINAuthResultResFlag = true;

            }


            var body = new msgPINAuthMsgRes();
            msg.getMsgBody(ref body);
            // resultCode is logged and drives the switch; body.retCode carries the same value into
            // CheckResCode.
            DEF_CONNECTION_RESULT_CODE resultCode = body.retCode;
            ReaderLog.Info("resultCode = {0}", resultCode);

            //認証成功/失敗判定
            CommMessage NextmSg = new CommMessage();

            //resultによって分岐
            if (CheckResCode(body.retCode, mTransactionData.operationMode) == false)
            {
                // Reached only when CheckResCode returned false, which happens for the two success
                // codes or for a code it does not list. For example, INVALID_CREDENTIALS falls
                // through CheckResCode's default and is mapped here, while CARD_NOT_FOUND is fully
                // handled there and skips this switch.
                switch (resultCode)
                {
                    case DEF_CONNECTION_RESULT_CODE.SUCCESS:
                        // CopyAuthResultToTransactionData receives the response body, so these
                        // cases keep its data as well as the result value.
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.SUCCESS, in body);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.SUCCESS_WITHIN_3_MONTHS:
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.SUCCESS_3MONTHS, in body);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_INVALIDATION_CREDENTIALS_VALID:
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.CERTIFICATE_INVALIDATION_CREDENTIALS_VALID, in body); //証明書無効化（有効期限切れ）生体情報有効
                        break;
                    case DEF_CONNECTION_RESULT_CODE.INVALID_CREDENTIALS://無効な証明書エラー
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.INVALID_CREDENTIALS, in body);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.CREDENTIALS_NOT_EXIST: //証明書（利用者情報）存在しない
                        // Only this case sets pinAuthResult, here to 1, and no error message is
                        // shown from this handler.
                        mTransactionData.authResult = TransactionData.AuthResultList.NOEXISTUSERINFO;
                        ReaderLog.Info("PinAuthResult = {0}", mTransactionData.authResult);
                        mTransactionData.pinAuthResult = 1;
                        break;
                    case DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBERB_BLOCKED://PIN認証不成立
                    case DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED:
                        mTransactionData.authResult = TransactionData.AuthResultList.FAILURE;
                        ReaderLog.Info("PinAuthResult = {0}", mTransactionData.authResult);
                        // -1 records that no PIN attempts remain, unlike the 1 and 2 of the cases
                        // below. The error is shown and the flag stays set, so further responses
                        // for this attempt are ignored.
                        mTransactionData.trialChance = -1;
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, CommConst.getOnshiAuthPinResCode2MessageCode(resultCode), resultCode);
                        break;

                    case DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_1_MORE_TIME: //PIN残試行回数1回
                        mTransactionData.authResult = TransactionData.AuthResultList.FAILURE;
                        ReaderLog.Info("PinAuthResult = {0}", mTransactionData.authResult);
                        // The remaining count is shown through InfoToMainWindow as a notice rather
                        // than through ErrorToMainWindow.
                        mTransactionData.trialChance = 1;
                        InfoToMainWindow(resultCode, CommConst.getOnshiAuthPinResCode2MessageCode(resultCode), mTransactionData.trialChance);
                        // Clearing the flag lets the response to the next PIN entry be processed
                        // instead of being dropped as a duplicate.
                        mTransactionData.PINAuthResultResFlag = false; //1回目を受信したことによるフラグ抹消
                        break;
                    case DEF_CONNECTION_RESULT_CODE.VERIFICATION_NUMBER_BLOCKED_2_MORE_TIME: //PIN残試行回数2回
                        mTransactionData.authResult = TransactionData.AuthResultList.FAILURE;
                        ReaderLog.Info("PinAuthResult = {0}", mTransactionData.authResult);
                        mTransactionData.trialChance = 2;
                        InfoToMainWindow(resultCode, CommConst.getOnshiAuthPinResCode2MessageCode(resultCode), mTransactionData.trialChance);
                        mTransactionData.PINAuthResultResFlag = false; //1回目を受信したことによるフラグ抹消
                        break;
                    case DEF_CONNECTION_RESULT_CODE.PUBLIC_EXPENSE_INFO_FAILURE://公費情報確認結果エラー
                        mTransactionData.authResult = TransactionData.AuthResultList.PUBLIC_EXPENSE_INFO_FAILURE;
                        ReaderLog.Info("PinAuthResult = {0}", mTransactionData.authResult);
                        // These two codes use fixed message codes instead of the code lookup used
                        // for the PIN cases.
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, DEF_ERROR_MESSAGE_CODE.CODE951, resultCode);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.REFERRAL_INFO_FAILURE://紹介状確認結果エラー
                        mTransactionData.authResult = TransactionData.AuthResultList.REFERRAL_INFO_FAILURE;
                        ReaderLog.Info("PinAuthResult = {0}", mTransactionData.authResult);
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, DEF_ERROR_MESSAGE_CODE.CODE952, resultCode);
                        break;
                    default:
                        // Any unlisted code is reported through sendErrorMessageFromOnshiLibPin;
                        // this switch does not set authResult for it.
                        sendErrorMessageFromOnshiLibPin(resultCode);
                        break;

                }//switchの末

            }


            //同意書確認結果エラーの場合は次の処理なし
            if (mTransactionData.consentConfirmationFlg == false)
            {
                // When consentConfirmationFlg is true, nothing more happens here, whatever the
                // result. Otherwise, a FAILURE only updates the tries display with trialChance,
                // for example 2 after VERIFICATION_NUMBER_BLOCKED_2_MORE_TIME. Every other result,
                // including those set by CheckResCode, goes to checkOnshiAuthResult.
                if (TransactionData.AuthResultList.FAILURE == mTransactionData.authResult)
                {
                    ReaderLog.Info("PIN認証失敗 PIN残試行回数:{0}", mTransactionData.trialChance);
                    int trialChance = mTransactionData.trialChance;
                    ChangeDisplayOfPinTrialChance(trialChance);
                }
                else
                {
                    checkOnshiAuthResult();
                }
            }

            return 0;
        }


        /// <summary>
        /// CheckResCode
        /// </summary>
        /// <param name="resCode"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        private bool CheckResCode(DEF_CONNECTION_RESULT_CODE resCode, CommConst.DEF_PROCESS_MODE mode)
        {
            // Returns true when it has handled the code itself by setting authResult and showing
            // the matching error message. Returns false for SUCCESS, SUCCESS_WITHIN_3_MONTHS and
            // every code it does not list, which tells the caller to process the code in its own
            // switch.
            var ret = true;
            switch (resCode)
            {
                case DEF_CONNECTION_RESULT_CODE.SUCCESS:
                case DEF_CONNECTION_RESULT_CODE.SUCCESS_WITHIN_3_MONTHS:
                    ret = false;
                    break;
                // Both card access failures map to CARD_READING_ERROR and message CODE001.
                case DEF_CONNECTION_RESULT_CODE.CARD_ACCESS_ERROR:
                case DEF_CONNECTION_RESULT_CODE.CARD_NOT_FOUND:
                    mTransactionData.authResult = TransactionData.AuthResultList.CARD_READING_ERROR;
                    ReaderLog.Info("authResult = {0}", mTransactionData.authResult);
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, DEF_ERROR_MESSAGE_CODE.CODE001, resCode);
                    break;
                case DEF_CONNECTION_RESULT_CODE.UNSURPPORTED_IC_CARD_OR_TICKET_CONFIRMATION_AP_NOT_FOUND: //カード利用不可エラー
                    mTransactionData.authResult = TransactionData.AuthResultList.CARD_CANNOT_USE_ERROR;
                    ReaderLog.Info("authResult = {0}", mTransactionData.authResult);
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, DEF_ERROR_MESSAGE_CODE.CODE002, resCode);
                    break;
                // Certificate, connection and cancel codes take their message code from
                // getOnshiAuthPinResCode2MessageCode, while the card errors use fixed codes.
                case DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_INVALIDATION:
                    mTransactionData.authResult = TransactionData.AuthResultList.REVOCATION;
                    ReaderLog.Info("authResult = {0}", mTransactionData.authResult);
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, CommConst.getOnshiAuthPinResCode2MessageCode(resCode), resCode);
                    break;
               
                case DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_EXPIRED:
                    mTransactionData.authResult = TransactionData.AuthResultList.EXPIRED;
                    ReaderLog.Info("authResult = {0}", mTransactionData.authResult);
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, CommConst.getOnshiAuthPinResCode2MessageCode(resCode), resCode);
                    break;
                case DEF_CONNECTION_RESULT_CODE.CARD_FORMAT_ERROR:
                    mTransactionData.authResult = TransactionData.AuthResultList.CARD_ERROR;
                    ReaderLog.Info("authResult = {0}", mTransactionData.authResult);
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, DEF_ERROR_MESSAGE_CODE.CODE006, resCode);
                    break;
                case DEF_CONNECTION_RESULT_CODE.LINK_NOT_EXIST:
                    mTransactionData.authResult = TransactionData.AuthResultList.LINK_NOT_EXIST;
                    ReaderLog.Info("authResult = {0}", mTransactionData.authResult);
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, DEF_ERROR_MESSAGE_CODE.CODE016, resCode);
                    break;
                case DEF_CONNECTION_RESULT_CODE.CONNECT_ERROR:
                    mTransactionData.authResult = TransactionData.AuthResultList.CONNECT_ERROR;
                    ReaderLog.Info("authResult = {0}", mTransactionData.authResult);
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, CommConst.getOnshiAuthPinResCode2MessageCode(resCode), resCode);
                    break;
                case DEF_CONNECTION_RESULT_CODE.CANCEL:
                    mTransactionData.authResult = TransactionData.AuthResultList.CANCEL;
                    ReaderLog.Info("authResult = {0}", mTransactionData.authResult);
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, CommConst.getOnshiAuthPinResCode2MessageCode(resCode), resCode);
                    break;
                // Unlisted codes, for example INVALID_CREDENTIALS or PUBLIC_EXPENSE_INFO_FAILURE,
                // return false without changing authResult, so each caller maps them its own way.
                default:
                    ret = false;
                    break;
            }
            return ret;
        }
    }
}
