/*
 * Handles the no-PIN authentication response, read as msgNoPINAuthMsgRes, for the automatically
 * started biometric flow. F1210 stops the connection send timer, ignores a repeated delivery
 * through PINAuthResultResFlag, and lets CheckResCode settle the common card, certificate,
 * connection and cancel errors. Codes for which CheckResCode returns false are mapped here to an
 * authResult. The response data is copied on the success-like and invalid-credential codes, and
 * unlisted codes are reported through sendErrorMessageFromOnshiLibNoPin. Unlike the PIN handler,
 * it has no retry case and always finishes with checkOnshiAuthResult, without checking
 * consentConfirmationFlg.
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
        /// 0322自動起動生体認証は到来順処理状態
        /// </summary>
        /// <param name="evt">受信したイベント</param>
        /// <param name="msg">メッセージ</param>
        /// <returns>遷移先状態</returns>
        internal int F1210(in DEF_MEVT evt, in CommMessage msg)
        {
            // Always returns 0; the result is stored in mTransactionData for checkOnshiAuthResult.
            ReaderLog.Info("F1210 Execute");

            //タイマーを停止
            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");

            if (mTransactionData.PINAuthResultResFlag == true)
            {
                //1回目を受け取った後の2回目の処理
                ReaderLog.Info("get PINAuthResult already");
                // A response already processed for this attempt leaves the flag true, so a second
                // delivery returns here without changing the transaction data or the display.
                return 0;
            }
            else
            {
                // No case below clears the flag again, so after the first response every later one
                // is dropped until other code resets it.
                mTransactionData.PINAuthResultResFlag = true;
                ReaderLog.Info("PINAuthResultResFlag = {0}", mTransactionData.PINAuthResultResFlag);
            }


            var body = new msgNoPINAuthMsgRes();
            // body uses the no-PIN response layout, not the msgPINAuthMsgRes read by F0413.
            msg.getMsgBody(ref body);

            //resultによって分岐
            DEF_CONNECTION_RESULT_CODE ResCode = body.retCode;

            //resultによって分岐
            if (CheckResCode(body.retCode, mTransactionData.operationMode) == false)
            {
                // Only SUCCESS, SUCCESS_WITHIN_3_MONTHS and codes that CheckResCode does not list
                // get their handling here. For example, INVALID_CREDENTIALS is copied together
                // with its body, while CARD_NOT_FOUND was already reported by CheckResCode.
                switch (ResCode)
                {
                    case DEF_CONNECTION_RESULT_CODE.SUCCESS:
                        //存在する
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.SUCCESS, in body);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.SUCCESS_WITHIN_3_MONTHS:
                        //存在する (新規利用者登録)
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.SUCCESS_3MONTHS, in body);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_INVALIDATION:
                        mTransactionData.authResult = TransactionData.AuthResultList.REVOCATION;
                        ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, CommConst.getOnshiAuthPinResCode2MessageCode(ResCode), ResCode);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_INVALIDATION_CREDENTIALS_VALID:
                        //証明書無効化（有効期限切れ）生体情報有効
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.CERTIFICATE_INVALIDATION_CREDENTIALS_VALID, in body);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.CREDENTIALS_NOT_EXIST: //証明書（利用者情報）存在しない
                        // A missing credential shows no message from this handler; only authResult
                        // records it.
                        mTransactionData.authResult = TransactionData.AuthResultList.NOEXISTUSERINFO;
                        ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_EXPIRED: //証明書無効化（有効期限切れ）
                        mTransactionData.authResult = TransactionData.AuthResultList.EXPIRED;
                        ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, CommConst.getOnshiAuthPinResCode2MessageCode(ResCode), ResCode);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.CARD_FORMAT_ERROR: //カードエラー
                        mTransactionData.authResult = TransactionData.AuthResultList.CARD_ERROR;
                        ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, DEF_ERROR_MESSAGE_CODE.CODE006, ResCode);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.CARD_ACCESS_ERROR:
                    case DEF_CONNECTION_RESULT_CODE.CARD_NOT_FOUND: //カードリードエラー
                        mTransactionData.authResult = TransactionData.AuthResultList.CARD_READING_ERROR;
                        ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, DEF_ERROR_MESSAGE_CODE.CODE001, ResCode);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.UNSURPPORTED_IC_CARD_OR_TICKET_CONFIRMATION_AP_NOT_FOUND: //カード利用不可エラー
                        mTransactionData.authResult = TransactionData.AuthResultList.CARD_CANNOT_USE_ERROR;
                        ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, DEF_ERROR_MESSAGE_CODE.CODE002, ResCode);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.INVALID_CREDENTIALS://無効な証明書エラー
                        // Invalid credentials still copy the response body, as the success cases
                        // do.
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.INVALID_CREDENTIALS, in body);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.PUBLIC_EXPENSE_INFO_FAILURE://公費情報確認結果エラー
                        mTransactionData.authResult = TransactionData.AuthResultList.PUBLIC_EXPENSE_INFO_FAILURE;
                        ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, DEF_ERROR_MESSAGE_CODE.CODE951, ResCode);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.REFERRAL_INFO_FAILURE://紹介状確認結果エラー
                        mTransactionData.authResult = TransactionData.AuthResultList.REFERRAL_INFO_FAILURE;
                        ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, DEF_ERROR_MESSAGE_CODE.CODE952, ResCode);
                        break;
                    default:
                        // Unlisted codes use the no-PIN variant of the error reporting.
                        sendErrorMessageFromOnshiLibNoPin(ResCode);
                        break;
                }//switchの末 

            } //if (CheckResCode(body.retCode) == false)の終わり

            //認証結果を確認
            checkOnshiAuthResult();

            return 0;
        }
    }
}
