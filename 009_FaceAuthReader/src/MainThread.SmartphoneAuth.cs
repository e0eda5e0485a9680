/*
 * Handles the main thread's smartphone-authentication and passcode events: each Fxxxx handler
 * takes an event and a CommMessage, stops the timer waiting on it, reads the response body, and
 * then sends the next request, updates the display, buzzes or changes State. F1460 starts a PIN or
 * biometric request, F1661 and F1662 take those results and send either a stop-monitoring or a
 * left-behind request, and F1674 and F1663 react to the left-behind step. All handlers share
 * mTransactionData: authResult, SPtrialChance, PINAuthResultResFlag and the two end-check flags
 * are written by early handlers and read by later ones to choose the next message. The
 * CopyAuthResultToTransactionData overloads unpack each kind of authentication response into that
 * shared record. F1565 and F1566 drive passcode verification, with mPasscodeVerifyingFlag deciding
 * whether a verification reply is accepted.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using FaceVerify;
using MNCCamera;
using EvdeLio;
using DisplayControl;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Diagnostics;
using static FaceAuthReader.MainThread;

/**
* @file MainThread.cs
* @brief メインスレッド クラスファイル
*/

namespace FaceAuthReader
{
    public partial class MainThread : IDisposable
    {
        /// <summary>
        /// Turns the NFC completion indicator off (all three arguments 0), reports a failure to do
        /// so as an error, and then sends a stop-smartphone-monitoring request to the connection
        /// process; it always returns 0.
        /// </summary>
        internal int F0660(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0660 Execute");
            //マイナンバーカードのNFC面が重ならない位置にあるため、資格確認端末から、第１認証の図形指示の要求を送信
            CommMessage reqMessage = new CommMessage();
            // The request head is set here, but the request is sent only at the end, after the
            // indicator check and the flag update.
            reqMessage.setMsgHead(CommMessage.DEF_MSGID_STOP_MONITORING_SP_REQ);
            bool rt = fAHardwareThread.SetNFCIndicator(0, 0, 0); // READER_1407対応　マイナカード認証時は完了インジケータ(NFC)は消灯させる
            // A failed indicator call does not abort the handler: the error goes to this thread's
            // own queue through sendMessage, and the stop request is still sent below.
            if (rt == false)
            {
                ReaderLog.Warn("SetNFCIndicator Failed.");
                CommMessage sendmsg = new CommMessage();
                msgErrorMsgReq body = new msgErrorMsgReq();
                body.threadID = CommConst.ThreadID.MAIN_THREAD;
                body.errorCode = CommConst.DEF_ERROR_CODE.NFC_CARD_ERROR;
                body.errorType = CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG;
                body.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.HS; // ERR_INDCA申込対応
                // Branch "013" with message code CODExxx907 is the same pair F1460 uses for the
                // same indicator failure, so both places report it identically.
                body.errorBranchNo = "013";  //完了インジケータ有効化（NFC）失敗
                body.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907; // JCC-7282対応 メッセージ一覧20260311_有効化-完了インジケータ
                sendmsg.setMsgBody(body);
                this.sendMessage(sendmsg);
                ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", sendmsg.head.messageID);
            }

            //図形指示要求中にマイナ認証の処理が終わってしまう場合
            //図形指示応答がくることが無いため、終了時に第１認証の図形指示の解除をする。
            //あらかじめチェックフラグを有効にする
            mTransactionData.processingEndCheckSPFlg = true;

            // processingEndCheckSPFlg is already set when this request goes out, so it is on
            // before any reply to the stop request is handled; F0664 and F1664 clear it.
            this.sendConnectionProcess(reqMessage);
            return 0;
        }

        /// <summary>
        /// Handles the reply to the smartphone-authentication start: stops the buzzer timer, turns
        /// the NFC indicator off, then branches on retCode. Success copies the display flags, sends
        /// a PIN or biometric request by authType and moves to S_16; reader-not-connected moves to
        /// S_06; the three SP error codes only show a failure screen and buzz, leaving State as it
        /// is.
        /// </summary>
        internal int F1460(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F1460 Execute");
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRinging_Timer Stop");

            // null 資格確認端末の図形指示返却受付（スマホ認証有効化後）次の場合、資格確認端末は、図形指示後の認証結果を資格確認端末に送信する

            // スマホ認証の結果に応じて、'正常な資格確認情報の受取認可における確認事項（スマホ認証前）'の場合とそれ以外の場合に分岐する。
            if (fAHardwareThread.SetNFCIndicator(0, 0, 0) == false)
            {
                // As in F0660, the indicator failure is reported and processing still continues
                // into the retCode switch.
                ReaderLog.Warn("SetNFCIndicator Failed.");
                //完了インジケータ有効化（NFC）の結果がダメだった時は、モード画面に移るように変更
                CommMessage sendmsg = new CommMessage();
                msgErrorMsgReq body = new msgErrorMsgReq();
                body.threadID = CommConst.ThreadID.MAIN_THREAD;
                body.errorCode = CommConst.DEF_ERROR_CODE.NFC_CARD_ERROR;
                body.errorType = CommConst.DEF_ERROR_TYPE.FACE_AUTH_NG;
                body.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.HS; // ERR_INDCA申込対応
                body.errorBranchNo = "013";
                body.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907; // JCC-7282対応 メッセージ一覧20260311_有効化-完了インジケータ
                sendmsg.setMsgBody(body);
                this.sendMessage(sendmsg);
                ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", sendmsg.head.messageID);
            }
            var resMsg = new msgSPExistsMsgRes();
            // getMsgBody fills the default-constructed body by ref; its retCode alone drives the
            // switch.
            msg.getMsgBody(ref resMsg);
            var retCode = resMsg.retCode;
            ReaderLog.Info("Retcode => {0}", retCode);
            switch (retCode)
            {
                case CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS: // 0
                                                                   // スマホ認証有効化を終了する必要があるため、終了時にスマホ認証有効化終了要求を送信するために必要な情報を格納する
                    mTransactionData.needEndCheckSPFlg = true;
                                                               // スマホ認証完了後の表示に必要な２段目表示項目情報の格納
                    // 本来は顔認証の判定結果を使って実施すべきだと思うが、SP情報の表示に使う
                    mTransactionData.pharmDispFlg = mPharmDispFlg;
                    // The four display flags are copied from the fields into the transaction
                    // record, so later screens read them from mTransactionData.
                    mTransactionData.healthDispFlg = mHealthDispFlg;
                    mTransactionData.diagnosisDispFlg = mDiagnosisDispFlg;
                    mTransactionData.operationDispFlg = mOperationDispFlg;
                    // 処方実施フラグの設定
                    if (mPrescriptionExecutionFlg == CommConst.DEF_INSTITUTION_CODE.MEDICAL_COMPATIBLE_EP)
                    {
                        // mPrescriptionExecutionFlg holds an institution code.
                        // MEDICAL_COMPATIBLE_EP maps to true and the three pharmacy or
                        // no-e-prescription codes map to false. Any other code leaves
                        // prescriptionExecutionFlg at its previous value, because it is a field,
                        // not a local.
                        prescriptionExecutionFlg = true;
                    }
                    else if ((mPrescriptionExecutionFlg == CommConst.DEF_INSTITUTION_CODE.PHARMACY_COMPATIBLE_EP) ||
                             (mPrescriptionExecutionFlg == CommConst.DEF_INSTITUTION_CODE.NO_E_PRESCRIPTION_PH) ||
                             (mPrescriptionExecutionFlg == CommConst.DEF_INSTITUTION_CODE.NO_E_PRESCRIPTION_EP))
                    {
                        prescriptionExecutionFlg = false;
                    }

                    // One CommMessage serves both branches; if authType is neither spPIN nor
                    // spBio, no request is sent, but the display and State still change below.
                    CommMessage sendMsg = new CommMessage();
                    // PIN認証の場合
                    if (mTransactionData.authType == TransactionData.AuthType.spPIN)
                    {
                        msgSPPINAuthMsgReq body = new msgSPPINAuthMsgReq();
                        // The PIN comes from mTransactionData, so it must have been stored there
                        // before this reply arrives.
                        body.inputPin = mTransactionData.inputPin;
                        body.prescriptionExecutionFlg = prescriptionExecutionFlg;
                        body.cisUsageFlg = mCISUsageFlg;		// JCC-6486対応で追加
                        sendMsg.setMsgBody(body);
                        this.sendConnectionProcess(sendMsg, true);
                    }
                    else if (mTransactionData.authType == TransactionData.AuthType.spBio) // 生体認証の場合
                    {
                        msgSPBioAuthMsgReq body = new msgSPBioAuthMsgReq();
                        body.prescriptionExecutionFlg = prescriptionExecutionFlg;
                        body.cisUsageFlg = mCISUsageFlg;		// JCC-6487対応で追加
                        sendMsg.setMsgBody(body);
                        this.sendConnectionProcess(sendMsg, true);
                    }
                    {
                        // This bare block runs for every authType, not only after the biometric
                        // branch.
                        this.UpdateDisplay(CommMessage.DisplayID.CheckingQualifications); // スマホ認証完了確認中
                    }
                    // マイナンバーカード読取から始まった認証の状態遷移に変更
                    State = DEF_STATE.S_16_SMARTPHONE_AUTHENTICATION_AFTER_DETECT;
                    break;

                case CommConst.DEF_CONNECTION_RESULT_CODE.SP_ERROR: // 51380225
                case CommConst.DEF_CONNECTION_RESULT_CODE.SP_UNSUPPORTED: // 51380227
                case CommConst.DEF_CONNECTION_RESULT_CODE.SP_UNSUPPORTED_VERSION: // 51380228
                    {
	                    // The three SP error codes share one path: the failure screen, an error
	                    // report with the message code mapped from retCode, and the DO buzzer;
	                    // State is not changed.
	                    this.UpdateDisplay(CommMessage.DisplayID.ReadFailure_SP);
                        this.ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, CommConst.getOnshiAuthSPResCode2MessageCode(retCode), resMsg.retCode);
                        this.startBuzzerOnTimer(CommConst.BuzzTime.DO); // 資格確認端末_音情報出力に関する仕様変更対応_第1.1版
                    }
                    break;

                case CommConst.DEF_CONNECTION_RESULT_CODE.GENERIC_CARD_READER_NOT_CONNECTED: // 2164260917
                    // Reader-not-connected uses its own screen and the CANCEL buzzer instead of
                    // DO.
                    this.UpdateDisplay(CommMessage.DisplayID.ReaderNotConnectError_SP);
                    this.ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, CommConst.getOnshiAuthSPResCode2MessageCode(retCode), resMsg.retCode);
                    this.startBuzzerOnTimer(CommConst.BuzzTime.CANCEL); // 資格確認端末_音情報出力に関する仕様変更対応_第1.1版
                    //ここで、マイナ読み取りからリトライをして、失敗時は、モード選択に遷移
                    this.State = DEF_STATE.S_06_EJECT;
                    break;

                default:
                    // Any other code goes to sendErrorMessageFromOnshiLibSP, with no display or
                    // State change here.
                    this.sendErrorMessageFromOnshiLibSP(resMsg.retCode);
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Handles the smartphone PIN result. It stops the send timer, marks a reply as received,
        /// dispatches the result code only when CheckResCode_SP returns false, and then always
        /// sends a follow-up: stop monitoring when authResult is FAILURE, otherwise the left-behind
        /// request.
        /// </summary>
        internal int F1661(in DEF_MEVT evt, in CommMessage msg) //PIN認証結果受信
        {
            ReaderLog.Info("F1661 Execute");
            // 資格確認端末_編集戻しなし
            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");

            // Set before the switch so that a reply counts as received; the two retryable failure
            // codes clear it again, so F0664 then skips the operation-end message.
            mTransactionData.PINAuthResultResFlag = true;

            var resMsg = new msgSPInputPINMsgRes();
            msg.getMsgBody(ref resMsg);
            // When CheckResCode_SP returns true, the switch is skipped and authResult keeps its
            // earlier value, which then selects the follow-up request below.
            if (CheckResCode_SP(resMsg.retCode) == false)
            {
                switch (resMsg.retCode)
                {
                    case CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS: // 0
                        // SUCCESS, SUCCESS_WITHIN_3_MONTHS and INVALID_CREDENTIALS all copy the
                        // response into the record and play the success sound; they differ only in
                        // the stored AuthResultList value.
                        this.CopyAuthResultToTransactionData(TransactionData.AuthResultList.SUCCESS, resMsg);
						//正常応答を受けたとき
						if (PlaySuccessSound() == -1)
						{
							// A failed success sound is only logged; the result is already stored
							// and the flow goes on.
							ReaderLog.Info("スマホ認証成功音鳴動に失敗");
						}
						break;

                    case CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS_WITHIN_3_MONTHS: // 1
                        this.CopyAuthResultToTransactionData(TransactionData.AuthResultList.SUCCESS_3MONTHS, resMsg);
						//正常応答を受けたとき
						if (PlaySuccessSound() == -1)
						{
							ReaderLog.Info("スマホ認証成功音鳴動に失敗");
						}
						break;
					case CommConst.DEF_CONNECTION_RESULT_CODE.SP_VERIFICATION_NUMBER_BLOCKED: // 68157441 試行回数上限
                        // Blocked: FAILURE with NO_TRIAL_CHANCE, which F1664 turns into the lock
                        // screen and S_06. PINAuthResultResFlag stays true on this path.
                        mTransactionData.authResult = TransactionData.AuthResultList.FAILURE;
                        ReaderLog.Info("SP_PinAuthResult = {0}", mTransactionData.authResult);
                        mTransactionData.SPtrialChance = TransactionData.NO_TRIAL_CHANCE;
                        this.ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, CommConst.DEF_ERROR_MESSAGE_CODE.CODE019, resMsg.retCode);
                        break;
                    case CommConst.DEF_CONNECTION_RESULT_CODE.SP_VERIFICATION_NUMBER_1_MORE_TIME: // 68157457 残り試行回数1回
                        // One try left: FAILURE with FIRST_TRIAL_CHANCE. F1664 then shows the
                        // retry screen and returns to S_14, and the flag reset below marks that no
                        // usable result was received.
                        mTransactionData.authResult = TransactionData.AuthResultList.FAILURE;
                        ReaderLog.Info("SP_PinAuthResult = {0}", mTransactionData.authResult);
                        mTransactionData.SPtrialChance = TransactionData.FIRST_TRIAL_CHANCE;
                        this.ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, CommConst.DEF_ERROR_MESSAGE_CODE.CODE022, resMsg.retCode);
                        mTransactionData.PINAuthResultResFlag = false;
                        break;
                    case CommConst.DEF_CONNECTION_RESULT_CODE.SP_VERIFICATION_NUMBER_2_MORE_TIME: // 68157458 試行回数2回
                        // Two tries left: handled like the one-try case, but with
                        // SECOND_TRIAL_CHANCE and the same message code CODE022.
                        mTransactionData.authResult = TransactionData.AuthResultList.FAILURE;
                        ReaderLog.Info("SP_PinAuthResult = {0}", mTransactionData.authResult);
                        mTransactionData.SPtrialChance = TransactionData.SECOND_TRIAL_CHANCE;
                        this.ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, CommConst.DEF_ERROR_MESSAGE_CODE.CODE022, resMsg.retCode);
                        mTransactionData.PINAuthResultResFlag = false;
                        break;
                    case CommConst.DEF_CONNECTION_RESULT_CODE.INVALID_CREDENTIALS: // 2164260876
						this.CopyAuthResultToTransactionData(TransactionData.AuthResultList.INVALID_CREDENTIALS, resMsg);
						if (PlaySuccessSound() == -1)
						{
							ReaderLog.Info("スマホ認証成功音鳴動に失敗");
						}
						break;
					default:
                        // The default case does not write authResult, so the follow-up below
                        // depends on whatever value it held before.
                        this.sendErrorMessageFromOnshiLibSP(resMsg.retCode);
                        break;
                }
            }

            CommMessage sendMsg = new CommMessage();
            // スマホ認証結果が失敗の場合認証有効優勢の処理結果の確認をせずに終了するため　終了時にスマホ認証有効化終了要求
            if (mTransactionData.authResult == TransactionData.AuthResultList.FAILURE)
            {
                // For FAILURE, the left-behind step is skipped and monitoring is stopped right
                // away.
                sendMsg.setMsgHead(CommMessage.DEF_MSGID_STOP_MONITORING_SP_REQ);

                // スマホ認証に失敗の場合顔認証が完了するのを待たずに終了するため、必ず終了要求をするようにフラグをたてる
                mTransactionData.processingEndCheckSPFlg = true;
            }
            else   // 公的認証アプリからの画面データ受取の要求          
            {
                // Every value other than FAILURE takes this path, including NONE as set by F1565.
                sendMsg.setMsgHead(CommMessage.DEF_MSGID_SP_LEFT_BEHIND_REQ);
            }
            this.sendConnectionProcess(sendMsg, true);
            return 0;
        }

        /// <summary>
        /// Five thin overloads, one per response type, forward thirteen body fields plus
        /// mDiseasesDispFlg to the general method below. They differ only in the log label.
        /// </summary>
        private void CopyAuthResultToTransactionData(TransactionData.AuthResultList authResult, in msgPINAuthMsgRes body)
        {
            CopyAuthResultToTransactionData("PinAuthResult", authResult,
                body.identifier, body.name, body.specialInfoFlag, body.refillNoSupportedDispFlg, body.prescriptions, body.publicExpenseInfoDispFlg, body.operationInfoConsFlg,
                body.diagnosisInfoConsFlg, body.pharmConsFlg, body.healthConsFlg, body.inheritanceFlg, body.referrals, mDiseasesDispFlg, body.medicalExpenseSubsidyList
            );
        }
        private void CopyAuthResultToTransactionData(TransactionData.AuthResultList authResult, in msgVisuallyCheckMsgRes body)
        {
            CopyAuthResultToTransactionData("authResult", authResult,
                body.identifier, body.name, body.specialInfoFlag, body.refillNoSupportedDispFlg, body.prescriptions, body.publicExpenseInfoDispFlg, body.operationInfoConsFlg,
                body.diagnosisInfoConsFlg, body.pharmConsFlg, body.healthConsFlg, body.inheritanceFlg, body.referrals, mDiseasesDispFlg, body.medicalExpenseSubsidyList
            );
        }
        private void CopyAuthResultToTransactionData(TransactionData.AuthResultList authResult, in msgNoPINAuthMsgRes body)
        {
            CopyAuthResultToTransactionData("NoPinAuthResult", authResult,
                body.identifier, body.name, body.specialInfoFlag, body.refillNoSupportedDispFlg, body.prescriptions, body.publicExpenseInfoDispFlg, body.operationInfoConsFlg,
                body.diagnosisInfoConsFlg, body.pharmConsFlg, body.healthConsFlg, body.inheritanceFlg, body.referrals, mDiseasesDispFlg, body.medicalExpenseSubsidyList
            );
        }
        private void CopyAuthResultToTransactionData(TransactionData.AuthResultList authResult, in msgSPInputPINMsgRes body)
        {
            CopyAuthResultToTransactionData("SP_PinAuthResult", authResult,
            body.identifier, body.name, body.specialInfoFlag, body.refillNoSupportedDispFlg, body.prescriptions, body.publicExpenseInfoDispFlg, body.operationInfoConsFlg,
            body.diagnosisInfoConsFlg, body.pharmConsFlg, body.healthConsFlg, body.inheritanceFlg, body.referrals, mDiseasesDispFlg, body.medicalExpenseSubsidyList
            );
        }
        private void CopyAuthResultToTransactionData(TransactionData.AuthResultList authResult, in msgSPBioAuthMsgRes body)
        {
            CopyAuthResultToTransactionData("SP_BioAuthResult", authResult,
            body.identifier, body.name, body.specialInfoFlag, body.refillNoSupportedDispFlg, body.prescriptions, body.publicExpenseInfoDispFlg, body.operationInfoConsFlg,
            body.diagnosisInfoConsFlg, body.pharmConsFlg, body.healthConsFlg, body.inheritanceFlg, body.referrals, mDiseasesDispFlg, body.medicalExpenseSubsidyList
            );
        }
        /// <summary>
        /// Writes one authentication response into mTransactionData and logs the values. It always
        /// sets PINAuthResultResFlag, so any call marks a result as received. Every listed field is
        /// overwritten, and the optional parameters default to null, 0 or false, so an omitted
        /// value replaces earlier data rather than keeping it.
        /// </summary>
        private void CopyAuthResultToTransactionData(string auhtResultBaseLogMsg, in TransactionData.AuthResultList authResult,
            in string identifier = null, in string name = null, in int specialInfoFlag = 0, in bool refillNoSupportedDispFlg = false, in List<Prescription> prescriptions = null, in bool publicExpenseInfoDispFlg = false, in bool operationInfoConsFlg = false,
            in bool diagnosisInfoConsFlg = false, in bool pharmConsFlg = false, in bool healthConsFlg = false, in bool inheritanceFlg = false, List<Referral> referrals = null,
            in bool diseasesDispFlg = false, in List<MedicalExpenseSubsidy> medicalExpenseSubsidyList = null
            )
        {
            mTransactionData.PINAuthResultResFlag = true;

            mTransactionData.authResult = authResult;
            // auhtResultBaseLogMsg only labels this log line, for example "SP_PinAuthResult =
            // SUCCESS".
            ReaderLog.Info("{0} = {1}", auhtResultBaseLogMsg, mTransactionData.authResult);
            mTransactionData.identifier = identifier;
            ReaderLog.Info("Identifier:{0}", mTransactionData.identifier);
            mTransactionData.userName = name;
            // specialInfoFlag is stored as an int; only the value 1 counts as present in the
            // diseases check below.
            mTransactionData.existSpecifiedDeseases = specialInfoFlag;
            ReaderLog.Info("ExistSpecifiedDeseases:{0}", mTransactionData.existSpecifiedDeseases);
            // The refillNoSupportedDispFlg value is stored in refillSupportedDispFlg unchanged,
            // with no inversion.
            mTransactionData.refillSupportedDispFlg = refillNoSupportedDispFlg;
            ReaderLog.Info($"refillNoSupportedDispFlg = {mTransactionData.refillSupportedDispFlg}");
            mTransactionData.prescription = prescriptions;
            ReaderLog.Debug($"prescription = {mTransactionData.prescription}");
            mTransactionData.publicExpenseInfoDispFlg = publicExpenseInfoDispFlg;
            ReaderLog.Info($"publicExpenseInfoDispFlg = {mTransactionData.publicExpenseInfoDispFlg}");
            // The four consent flags from the response go into the record's inherited* fields, one
            // to one.
            mTransactionData.inheritedDiagnosisInfoConsFlg = diagnosisInfoConsFlg; // JCC-6481対応 代理受取フラグ項目追加で修正
            ReaderLog.Info($"inheritedDiagnosisInfoConsFlg = {mTransactionData.inheritedDiagnosisInfoConsFlg}");
            mTransactionData.inheritedOperationInfoConsFlg = operationInfoConsFlg; // JCC-6481対応 代理受取フラグ項目追加で修正
            ReaderLog.Info($"inheritedOperationInfoConsFlg = {mTransactionData.inheritedOperationInfoConsFlg}");
            mTransactionData.inheritedPharmConsFlg = pharmConsFlg; // JCC-6481対応 代理受取フラグ項目追加で修正
            ReaderLog.Info($"inheritedPharmConsFlg = {mTransactionData.inheritedPharmConsFlg}");
            mTransactionData.inheritedHealthConsFlg = healthConsFlg; // JCC-6481対応 代理受取フラグ項目追加で修正
            ReaderLog.Info($"inheritedHealthConsFlg = {mTransactionData.inheritedHealthConsFlg}");
            mTransactionData.inheritanceFlg = inheritanceFlg;
            ReaderLog.Info($"inheritanceFlg = {mTransactionData.inheritanceFlg}");
            mTransactionData.referral = referrals;
            ReaderLog.Debug($"referral = {mTransactionData.referral}");
            // Diseases are shown only when the response reports specified diseases (value 1) and
            // the caller's flag is true: 1 with true gives true; 0 or 2 with true gives false; 1
            // with false gives false.
            mTransactionData.diseasesDispFlg = (mTransactionData.existSpecifiedDeseases == 1) && diseasesDispFlg;
            ReaderLog.Info($"diseasesDispFlg = {mTransactionData.diseasesDispFlg}");
            mTransactionData.MedicalExpenseSubsidyListInfo = medicalExpenseSubsidyList;
            ReaderLog.Debug($"medicalExpenseSubsidyList = {mTransactionData.MedicalExpenseSubsidyListInfo}");
        }

        /// <summary>
        /// Handles the smartphone biometric result like F1661, but with three accepted codes and no
        /// trial-chance handling. No branch of its switch writes FAILURE, so the stop-monitoring
        /// follow-up is chosen only when authResult already held FAILURE.
        /// </summary>
        internal int F1662(in DEF_MEVT evt, in CommMessage msg) //生体認証結果受信
        {
            ReaderLog.Info("F1662 Execute");
            // 資格確認端末_編集戻しなし
            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");

            // Marks a reply as received before the switch; unlike in F1661, no branch clears it
            // again.
            mTransactionData.PINAuthResultResFlag = true;

            var resMsg = new msgSPBioAuthMsgRes();
            msg.getMsgBody(ref resMsg);
            if (CheckResCode_SP(resMsg.retCode) == false)
            {
                switch (resMsg.retCode)
                {
                    case CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS: // 0
                        mTransactionData.authResult = TransactionData.AuthResultList.SUCCESS;
                        this.CopyAuthResultToTransactionData(TransactionData.AuthResultList.SUCCESS, resMsg);
						//正常応答を受けたとき
						if (PlaySuccessSound() == -1)
						{
							ReaderLog.Info("スマホ認証成功音鳴動に失敗");
						}
						break;
                        
                    case CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS_WITHIN_3_MONTHS: // 1
                        mTransactionData.authResult = TransactionData.AuthResultList.SUCCESS_3MONTHS;
                        this.CopyAuthResultToTransactionData(TransactionData.AuthResultList.SUCCESS_3MONTHS, resMsg);
						//正常応答を受けたとき
						if (PlaySuccessSound() == -1)
						{
							ReaderLog.Info("スマホ認証成功音鳴動に失敗");
						}
						break;
                    // INVALID_CREDENTIALS is stored and, as with success, plays the success sound
                    // and leads to the left-behind request.
                    case CommConst.DEF_CONNECTION_RESULT_CODE.INVALID_CREDENTIALS:	// 2164260876 JCC-6493対応で処理を追加
						mTransactionData.authResult = TransactionData.AuthResultList.INVALID_CREDENTIALS;
						this.CopyAuthResultToTransactionData(TransactionData.AuthResultList.INVALID_CREDENTIALS, resMsg);
						//正常応答を受けたとき
						if (PlaySuccessSound() == -1)
						{
							ReaderLog.Info("スマホ認証成功音鳴動に失敗");
						}
						break;
					default:
                        // Unhandled codes leave authResult untouched, so the follow-up below uses
                        // its earlier value.
                        this.sendErrorMessageFromOnshiLibSP(resMsg.retCode);
                        break;
                }
            }

            CommMessage sendMsg = new CommMessage();
            // スマホ認証結果が失敗の場合認証有効優勢の処理結果の確認をせずに終了するため　終了時にスマホ認証有効化終了要求
            if (mTransactionData.authResult == TransactionData.AuthResultList.FAILURE) 
            { 
                sendMsg.setMsgHead(CommMessage.DEF_MSGID_STOP_MONITORING_SP_REQ);
            } 
            else  // 公的認証アプリからの画面データ受取の要求
            {
                sendMsg.setMsgHead(CommMessage.DEF_MSGID_SP_LEFT_BEHIND_REQ);
            }
            this.sendConnectionProcess(sendMsg, true);
            return 0;
        }

        /// <summary>
        /// Handles the left-behind reply: stops the send timer, then either ends smartphone
        /// monitoring when isSPEject is set, or asks the user to place the phone correctly and
        /// buzzes, leaving State unchanged.
        /// </summary>
        internal int F1674(in DEF_MEVT evt, in CommMessage msg)
        {
            // null 資格確認端末の受取認可における確認事項が応答要求中にスマホ認証応答要求を受信する場合、'資格確認端末の「受取認可における確認事項」_置去り時の動作'に進む
            ReaderLog.Info("Execute");
            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");

            // 公認資格確認からの置去りの応答メッセージを受け取摺る
            var resMsg = new msgSPLeftBehindMsgRes();
            // isSPEject alone selects the branch; no result code is checked.
            msg.getMsgBody(ref resMsg);

            // スマホ認証結果が排出済の場合一連の操作の終了とするため　終了時にスマホ認証有効化終了要求
            if (resMsg.isSPEject)  // 2021-12-01 JCC-4564対応で変更
            {
                CommMessage sendMsg = new CommMessage();
                sendMsg.setMsgHead(CommMessage.DEF_MSGID_STOP_MONITORING_SP_REQ);

                //公認資格確認アプリでカードが排出されていることを確認してから処理に戻る
                mTransactionData.processingEndCheckSPFlg = true;
                this.sendConnectionProcess(sendMsg, true);
            }
            else
            {
                // Nothing is sent on this branch; the handler only updates the screen and buzzes.
                this.UpdateDisplay(CommMessage.DisplayID.PhoneDetect_SP); // 認証端末にスマートフォンを正しく置いてください
                this.startBuzzerOnTimer(CommConst.BuzzTime.DO); // エラー返却時の処理変更対応_第1.1版
            }
            return 0;
        }

        /// <summary>
        /// Ends smartphone monitoring unconditionally after stopping the buzzer timer, and flags
        /// the stop as required in the same way as the eject branch of F1674.
        /// </summary>
        internal int F1663(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F1663 Execute");
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer Stop.");

            // スマホ認証結果がスマホ認証置去りの場合認証有効優勢の処理結果の確認をせずに終了するため　終了時にスマホ認証有効化終了要求
            // 公認資格確認アプリでカードが排出されていることを確認してから処理に戻る
            CommMessage sendMsg = new CommMessage();
            sendMsg.setMsgHead(CommMessage.DEF_MSGID_STOP_MONITORING_SP_REQ);

            mTransactionData.processingEndCheckSPFlg = true;
            this.sendConnectionProcess(sendMsg, true);
            return 0;
        }

        /// <summary>
        /// Both end-check flags are cleared on every call. The timer stop and message 20050 happen
        /// only once a result was received; in S_06 without one the mode check is sent.
        /// </summary>
        internal int F0664(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0664 Execute");
            mTransactionData.needEndCheckSPFlg = false;
            mTransactionData.processingEndCheckSPFlg = false;

            // This flag is true after F1661 or F1662 or any CopyAuthResultToTransactionData call,
            // and false after F1565 or the retryable PIN failures in F1661.
            if (mTransactionData.PINAuthResultResFlag)
            {
                ConnectionProcessSendTimer.Stop();
                ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");

                CommMessage sendMsg = new CommMessage();
                sendMsg.setMsgHead(CommMessage.DEF_MSGID_OPERATION_END);
                this.sendMessage(sendMsg);
            }
            else if (State == DEF_STATE.S_06_EJECT)
            {
                // Ended before any result (F1470): nothing to record, so the mode check follows as
                // after a card stop (F0619).
                CommMessage modeMsg = new CommMessage();
                modeMsg.setMsgHead(CommMessage.DEF_MSGID_CHECK_MODE_REQ);
                sendConnectionProcess(modeMsg, true);
                State = DEF_STATE.S_00_WAITING_FORINIT;
            }
            // When no result was received and State is not S_06, only the two flags change and
            // nothing is sent.
            return 0;
        }

        /// <summary>
        /// Handles the stop-monitoring reply after a result: stops the send timer and clears both
        /// end-check flags. For FAILURE it shows the lock or retry screen according to
        /// SPtrialChance; for any other result it calls checkOnshiAuthResult.
        /// </summary>
        internal int F1664(in DEF_MEVT evt, in CommMessage msg) //loop
        {
            ReaderLog.Info("F1664 Execute");
            // 資格確認端末_編集戻しなし
            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");

            mTransactionData.needEndCheckSPFlg = false;
            mTransactionData.processingEndCheckSPFlg = false;
            // FAILURE with an SPtrialChance other than the three constants leads to no screen,
            // buzzer or State change here.
            if (mTransactionData.authResult == TransactionData.AuthResultList.FAILURE) // JCC-4608対応で分岐処理を追加
            {
                if (mTransactionData.SPtrialChance == TransactionData.NO_TRIAL_CHANCE)// null スマホ認証結果を受信してリトライ不可の場合、処理を終了して最初の画面
                {
                    // NO_TRIAL_CHANCE: the CANCEL buzzer, S_06_EJECT and the PasswordLock_SP
                    // screen.
                    this.startBuzzerOnTimer(CommConst.BuzzTime.CANCEL); // 画面3回失敗

                    // State is set before the screen request is sent.
                    State = DEF_STATE.S_06_EJECT; // EJECT状態に設定

                    CommMessage dispData = new CommMessage();
                    msgDisplayUpdateMsgReq body;
                    body = new msgDisplayUpdateMsgReq();
                    body.displayID = CommMessage.DisplayID.PasswordLock_SP;
                    body.name = mTransactionData.userName;
                    // The remaining chance is sent as text in displayMessage, together with the
                    // user name taken from the copied result.
                    body.displayMessage = mTransactionData.SPtrialChance.ToString();

                    dispData.setMsgBody(body);
                    sendDisplayThread(dispData);
                }
                else if (mTransactionData.SPtrialChance == TransactionData.FIRST_TRIAL_CHANCE || mTransactionData.SPtrialChance == TransactionData.SECOND_TRIAL_CHANCE)
                // null スマホ認証結果を受信してリトライ可能な場合、再度のスマホ認証を促す表示を行う、再スマホ認証待ちの状態に戻る
                {
                    // First or second chance: DO buzzer, the PasswordError_SP screen with the same
                    // fields, and then back to S_14 to wait for another smartphone authentication.
                    this.startBuzzerOnTimer(CommConst.BuzzTime.DO); // 画面認証の試行回数超過（画面認証）
                    // 資格確認端末_エラー画面共通化対応 Re3.4対応で３回目失敗してさらに画面認証ボタンを押しても続けてしまう処理があった。
                    CommMessage dispData = new CommMessage();
                    msgDisplayUpdateMsgReq body;
                    body = new msgDisplayUpdateMsgReq();
                    body.displayID = CommMessage.DisplayID.PasswordError_SP;
                    body.name = mTransactionData.userName;
                    body.displayMessage = mTransactionData.SPtrialChance.ToString();
                    dispData.setMsgBody(body);
                    sendDisplayThread(dispData);
                    State = DEF_STATE.S_14_SMARTPHONE_AUTHENTICATION_BEFORE_DETECT;
                }
            }
            else
            {
                // Every result other than FAILURE, including INVALID_CREDENTIALS and NONE, goes on
                // to checkOnshiAuthResult.
                checkOnshiAuthResult();
            }
            return 0;
        }

        /// <summary>
        /// Handles the certificate-number (PIN) entry. A 4-character input sends a passcode
        /// verification request and resets the result state; any other length is treated as cancel
        /// and ends the operation.
        /// </summary>
        internal int F1565(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F1565 Execute");

            var rcvBody = new msgCertificateNumberInputMsgReq();
            msg.getMsgBody(ref rcvBody);

            CommMessage body = new CommMessage();

            this.BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer Stop.");

            // Only the length is checked, not the characters: "12ab" passes, while "123" or
            // "12345" goes to the cancel branch.
            if (rcvBody.inputPin.Length == 4)
            {
                ReaderLog.Info("PIN4桁入力完了");
                //マイナンバーカードのNFC面が重なる位置にあるため、端末側からPIN認証の処理要求を送信
                msgPasscodeVerificationMsgReq reqBody = new msgPasscodeVerificationMsgReq();
                reqBody.inputPin = rcvBody.inputPin;
                body.setMsgBody(reqBody);
                // The request goes out first and the resets follow; F1566 accepts the reply only
                // while mPasscodeVerifyingFlag is true.
                this.sendConnectionProcess(body, true);

                // NONE clears any earlier outcome, so a stale FAILURE cannot steer F1664 or the
                // follow-up choice in F1661.
                mTransactionData.authResult = TransactionData.AuthResultList.NONE;//最終モード戻しイベント
                mTransactionData.PINAuthResultResFlag = false;

                // F1566 drops verification replies while this flag is false.
                mTransactionData.mPasscodeVerifyingFlag = true;

                // プラグイン先が高速で取得完了を返す可能性があるためF1466メッセージの受信バッファを確認してから、受取認可メッセージを送る
                bool isReceivedF1466 = false;
                // The wait limit comes from configuration; a value of 0 or less skips polling, so
                // checkOnshiAuthResult is called at once.
                int msWaitForReadF1466 = Configure.DEF_WAIT_CONSTANT_TIME; // F1466受信待ち最大時間を取得する
                if (msWaitForReadF1466 > 0)
                {
                    ReaderLog.Info("メッセージの受信待ちをする。最大{0}ms待機する", msWaitForReadF1466);
                    // The poll interval is the wait limit capped at 5 ms: a limit of 3 sleeps 3 ms
                    // per round, and a limit of 100 sleeps 5 ms, about 20 rounds.
                    int sleepMs = msWaitForReadF1466 < 5 ? msWaitForReadF1466 : 5;
                    bool loop = true;
                    Stopwatch retrySw = new Stopwatch();
                    retrySw.Start();
                    while (loop)
                    {
                        // Sleeping blocks this thread, so queued messages are only inspected here,
                        // through a ToArray snapshot that removes nothing from the queue.
                        System.Threading.Thread.Sleep(sleepMs);
                        if (thisThreadRcvQueue.Count() != 0)
                        {
                            var toArrayThisThreadRcvQueue = thisThreadRcvQueue.ToArray();
                            foreach (var f14msg in toArrayThisThreadRcvQueue)
                            {
                                // A queued message whose head ID is 30038 counts as the F1466
                                // message and ends the wait early.
                                if (f14msg.head.messageID == 30038)
                                {
                                    isReceivedF1466 = true;
                                    loop = false;
                                    break;
                                }
                            }
                        }
                        // Elapsed time is checked after each sleep and scan, so with a limit of 12
                        // ms and 5 ms sleeps the loop runs three times, for about 15 ms.
                        if (retrySw.Elapsed >= TimeSpan.FromMilliseconds(msWaitForReadF1466))
                        {
                            break;
                        }
                    }
                    retrySw.Stop();
                }
                // When that message was found, checkOnshiAuthResult is not called here; otherwise
                // it runs once the full wait has passed.
                if (!isReceivedF1466)
                {
                    checkOnshiAuthResult(); //マイナンバーカード読み取り成功通知
                                            //ここでスマホ認証開始または処理結果の確認を行う　スマホ認証のみ対応なのでスマホ認証開始
                }
            }
            else //Cancel (PIN入力画面で画面選択がキャンセルだった)
            {
                ReaderLog.Info("Cancell Choiced  On PIN Authentication Process");

                // Cancel sends the operation-end message through sendMessage; no verification
                // request is made, and the transaction fields are left as they were.
                body.setMsgHead(CommMessage.DEF_MSGID_OPERATION_END);
                sendMessage(body);
            }
            return 0;
        }

        /// <summary>
        /// Handles the passcode verification reply: stops the send timer, ignores the reply unless
        /// F1565 set mPasscodeVerifyingFlag, stores the result code, and chooses the screen and
        /// buzzer from it.
        /// </summary>
        internal int F1566(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F1566 Execute");
            // 資格確認端末_編集戻しなし
            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");

            //逐次感染時はふせぐ
            if (!mTransactionData.mPasscodeVerifyingFlag)
            {
                ReaderLog.Info("PasscodeVerification Has Been canceled.");
                return 0;
            }

            var resMsg = new msgPasscodeVerificationMsgRes();
            msg.getMsgBody(ref resMsg);
            // The code is stored in mTransactionData, and the switch below reads it back from
            // there.
            mTransactionData.mPasscodeVerifiedResultCode = resMsg.retcode;
            ReaderLog.Info("PasscodeVerificationResult = {0}", mTransactionData.mPasscodeVerifiedResultCode);

            switch (mTransactionData.mPasscodeVerifiedResultCode)
            {
                case CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS:          //正常すべて
                    // Success shows the StaffVisual screen before the check request is sent.
                    this.UpdateDisplay(CommMessage.DisplayID.StaffVisual);
                    CommMessage body = new CommMessage();
                    // Success sends 30002 and then buzzes with DO.
                    body.setMsgHead(CommMessage.DEF_MSGID_ICCARD_CHECK_REQ);
                    sendConnectionProcess(body);
                    startBuzzerOnTimer(CommConst.BuzzTime.DO); // 処方実施認可に必要な情報取得成功
                    break;

                // Shows PIN NG with no error report, unlike the default branch, which reports the
                // error and uses CARE.
                case CommConst.DEF_CONNECTION_RESULT_CODE.SP_VERIFICATION_NUMBER_BLOCKED: //寝てる場合
                    this.UpdateDisplay(CommMessage.DisplayID.PasscodeVerificationError);
                    startBuzzerOnTimer(CommConst.BuzzTime.DO);
                    break;

                default:
                    this.UpdateDisplay(CommMessage.DisplayID.CertificationNumberError);
                    // The message code is mapped from the stored result code, which is also passed
                    // on as the raw code.
                    this.ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, CommConst.getOnshiAuthSPResCode2MessageCode(mTransactionData.mPasscodeVerifiedResultCode), mTransactionData.mPasscodeVerifiedResultCode);
                    startBuzzerOnTimer(CommConst.BuzzTime.CARE); // エラー返却時の処理変更対応_第1.1版
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Shows the confirmation for two or more subsidy certificates (provide all, choose, do not
        /// provide). Consent confirmation is turned off first.
        /// </summary>
        internal int F0567(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0567 Execute");
            //公費一覧(2件以上)の次へで流れてくる
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer stop");

            //同意はできない状態に推移する　
            mTransactionData.consentConfirmationFlg = false;

            // The screen gets the user name and isAuthtypeSP; the other arguments are empty, null
            // or false.
            this.UpdateDisplay(CommMessage.DisplayID.PublicExpenseInformationConfirmation, "", mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP);
            startBuzzerOnTimer(CommConst.BuzzTime.DO); // エラー返却時の処理変更対応_第1.1版 公認資格確認側でガイドを発報している場合は無音
            return 0;
        }
    }
}
