/*
 * Handles the staff-mode authentication response, read as msgNoPINAuthMsgRes. F1710 stops the
 * connection send timer and marks the response as received, but it has no early return for a
 * repeated delivery, so every arrival is processed. CheckResCode settles the common errors first,
 * and the remaining codes are mapped to an authResult here. READER_NOT_FOUND is mapped only in
 * this handler. checkOnshiAuthResult always runs at the end, and the method returns 0.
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
        internal int F1710(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F1710 Execute");

            //タイマーを停止
            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");

            // The flag is set unconditionally, whereas F0413 and F1210 return early when it is
            // already true.
            mTransactionData.PINAuthResultResFlag = true;

            var body = new msgNoPINAuthMsgRes();
            msg.getMsgBody(ref body);

            if (CheckResCode(body.retCode, mTransactionData.operationMode) == false)
            {
                //resultによって分岐
                DEF_CONNECTION_RESULT_CODE ResCode = body.retCode;
                // Reached for SUCCESS, SUCCESS_WITHIN_3_MONTHS and codes that CheckResCode does
                // not list. For example, READER_NOT_FOUND is not listed there and is mapped below
                // to READERWRITER_NOT_EXIST with message CODE007.
                switch (ResCode)
                {

                    case DEF_CONNECTION_RESULT_CODE.SUCCESS:
                        // The success-like and invalid-credential codes copy the response body
                        // into the transaction data.
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.SUCCESS, in body);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.SUCCESS_WITHIN_3_MONTHS:
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.SUCCESS_3MONTHS, in body);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_INVALIDATION_CREDENTIALS_VALID:
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.CERTIFICATE_INVALIDATION_CREDENTIALS_VALID, in body); //証明書無効化（有効期限切れ）生体情報有効
                        break;
                    case DEF_CONNECTION_RESULT_CODE.READER_NOT_FOUND:
                        mTransactionData.authResult = TransactionData.AuthResultList.READERWRITER_NOT_EXIST;
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, DEF_ERROR_MESSAGE_CODE.CODE007, body.retCode);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.CREDENTIALS_NOT_EXIST: //証明書（利用者情報）存在しない
                        mTransactionData.PINAuthResultResFlag = true;
                        // A missing credential shows no message; checkOnshiAuthResult sees
                        // NOEXISTUSERINFO.
                        mTransactionData.authResult = TransactionData.AuthResultList.NOEXISTUSERINFO;
                        break;
                    case DEF_CONNECTION_RESULT_CODE.INVALID_CREDENTIALS://無効な証明書エラー
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.INVALID_CREDENTIALS, in body);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.PUBLIC_EXPENSE_INFO_FAILURE://公費情報確認結果エラー
                        mTransactionData.PINAuthResultResFlag = true;
                        mTransactionData.authResult = TransactionData.AuthResultList.PUBLIC_EXPENSE_INFO_FAILURE;
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, DEF_ERROR_MESSAGE_CODE.CODE951, body.retCode);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.REFERRAL_INFO_FAILURE://紹介状確認結果エラー
                        mTransactionData.PINAuthResultResFlag = true;
                        mTransactionData.authResult = TransactionData.AuthResultList.REFERRAL_INFO_FAILURE;
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Debug, DEF_ERROR_MESSAGE_CODE.CODE952, body.retCode);
                        break;
                    default:
                        mTransactionData.PINAuthResultResFlag = true;
                        // Unlisted codes are reported through the no-PIN error path, as in F1210.
                        sendErrorMessageFromOnshiLibNoPin(body.retCode);
                        break;

                }//switchの末

            } //if (CheckResCode(body.retCode) == false)の終わり

            //認証結果を確認
            checkOnshiAuthResult();

            return 0;
        }
    }
}
