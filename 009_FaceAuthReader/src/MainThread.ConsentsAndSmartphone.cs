/*
 * These are state handlers of the reader's main thread for outpatient authentication, consent
 * screens and smartphone login. Each takes an event and a received message, may read the message
 * body, updates the shared mTransactionData, refreshes the display and sends follow-up requests to
 * the connection process or camera thread; every one returns 0. F0210 turns the no-PIN
 * authentication result into an auth result, then either ends the flow by ejecting the card,
 * starts OCR capture, or asks for a face picture by verification number. The consent handlers
 * record the patient's choices before redisplaying. The smartphone handlers pick PIN or biometric
 * login through mTransactionData.authType, which F1457 and F1458 read later.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using EvdeLio;
using System.Timers;
using static EvdeLio.CommConst;
using System.Net.NetworkInformation;
using System.Windows.Automation.Peers;
using MNCCamera;
using System.Windows.Controls;
using System.Runtime.Remoting.Messaging;
using HardwareDriver;
using FaceAuthReader;

namespace FaceAuthReader
{
    public partial class MainThread : IDisposable
    {
        #region 状態遷移状態：オンシ券認証子（院外）OCR結果情報取得
        /// <summary>
        /// [S-01] 状態遷移状態：オンシ券認証子（院外）OCR結果情報取得
        /// </summary>
        /// <param name="evt">イベント情報</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>0：Success、1：Failed</returns>
        internal int F0210(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0210 Execute");

            //ジョブ通信処理結果タイマー停止
            ConnectionProcessSendTimer.Stop();
            // The timer is stopped on every call, including a repeated result that is then only
            // logged, so it is no longer running once a reply has arrived.
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");

            // cm is used only in the branch that requests a face picture; the other branches build
            // their own messages.
            CommMessage cm = new CommMessage();
            msgNoPINAuthMsgRes NoPinAuthResult = new msgNoPINAuthMsgRes();

            //FA認証情報取得フラグ
            if (mTransactionData.PINAuthResultResFlag)
            {
                //既に認証情報を取得している場合は処理を終了
                ReaderLog.Info("get PINAuthResult already");
            }
            else
            {
                //FA認証情報取得フラグ
                mTransactionData.PINAuthResultResFlag = true;
                // The flag is set before the body is parsed, so a second delivery of the result
                // takes the branch above and is only logged. Nothing in this method clears the
                // flag.
                ReaderLog.Info("PINAuthResultResFlag = {0}", mTransactionData.PINAuthResultResFlag);

                //FA認証情報
                msg.getMsgBody(ref NoPinAuthResult);
                // retCode drives two decisions: the switch below picks the stored auth result and
                // the error shown, and the if-chain after it picks the next step (eject, OCR
                // capture or face request).
                DEF_CONNECTION_RESULT_CODE retCode = NoPinAuthResult.retCode;

                //画面・FAリクエスト番号更新はほかの処理で更新しているのでOCR取得後に更新する処理は無し

                //FA認証情報をトランザクションデータ（認証結果）にコピー。
                switch (retCode) {
                    // Four codes copy the full result through CopyAuthResultToTransactionData:
                    // SUCCESS, SUCCESS_WITHIN_3_MONTHS,
                    // USER_CERTIFICATE_INVALIDATION_CREDENTIALS_VALID and INVALID_CREDENTIALS.
                    // Most other cases only set authResult and post an error with a fixed message
                    // code.
                    case DEF_CONNECTION_RESULT_CODE.SUCCESS:
                        //成功
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.SUCCESS, NoPinAuthResult);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.SUCCESS_WITHIN_3_MONTHS:
                        //成功（認証日から3か月経過）
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.SUCCESS_3MONTHS, NoPinAuthResult);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_INVALIDATION:
                        //失効した被保険者証（回収済み、資格喪失済み）
                        mTransactionData.authResult = TransactionData.AuthResultList.REVOCATION;
                        ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                        // Revocation and expiry show the same message code CODE005 and differ only
                        // in the stored auth result.
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Info, DEF_ERROR_MESSAGE_CODE.CODE005, retCode, DEF_ERROR_SUBTYPE.NONE, "");
                        break;
                    case DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_INVALIDATION_CREDENTIALS_VALID:
                        //認証した被保険者証（資格無効）。
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.CERTIFICATE_INVALIDATION_CREDENTIALS_VALID, NoPinAuthResult);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.NO_LINKING_INFO:
                        //ユーザ情報なし
                        mTransactionData.authResult = TransactionData.AuthResultList.NOEXISTUSERINFO;
                        ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                        // Unlike the neighbouring cases, no error is posted here, and the flow
                        // falls through to OCR capture below.
                        break;
                    case DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_EXPIRED:
                        //認証期限切れ
                        mTransactionData.authResult = TransactionData.AuthResultList.EXPIRED;
                        ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Info, DEF_ERROR_MESSAGE_CODE.CODE005, retCode, DEF_ERROR_SUBTYPE.NONE, "");
                        break;
                    case DEF_CONNECTION_RESULT_CODE.CARD_FORMAT_ERROR:
                        //WEBAPIより得た資格情報にエラーが検出されました
                        mTransactionData.authResult = TransactionData.AuthResultList.CARD_ERROR;
                        ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult); 
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Info, DEF_ERROR_MESSAGE_CODE.CODE006, retCode, DEF_ERROR_SUBTYPE.NONE, "");
                        break;
                    // Both card access and card-not-found map to the same result and message code.
                    case DEF_CONNECTION_RESULT_CODE.CARD_ACCESS_ERROR:
                    case DEF_CONNECTION_RESULT_CODE.CARD_NOT_FOUND:
                        //カード読み取りエラー
                        mTransactionData.authResult = TransactionData.AuthResultList.CARD_READING_ERROR;
                        ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                        // CARD_READ_FAILURE and CERTIFICATE_INVALIDATION_CREDENTIALS_INVALID both
                        // map to CARD_READING_ERROR with CODE001.
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Info, DEF_ERROR_MESSAGE_CODE.CODE001, retCode, DEF_ERROR_SUBTYPE.NONE, "");
                        break;
                    case DEF_CONNECTION_RESULT_CODE.UNSURPPORTED_IC_CARD_OR_TICKET_CONFIRMATION_AP_NOT_FOUND:
                        //カード認識異常
                        mTransactionData.authResult = TransactionData.AuthResultList.CARD_CANNOT_USE_ERROR;
                        ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Info, DEF_ERROR_MESSAGE_CODE.CODE002, retCode, DEF_ERROR_SUBTYPE.NONE, "");
                        break;
                    case CommConst.DEF_CONNECTION_RESULT_CODE.LINK_NOT_EXIST:
                        //枝番-支払・公費情報取得エラー発生
                        mTransactionData.authResult = TransactionData.AuthResultList.LINK_NOT_EXIST;
                        ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Info, DEF_ERROR_MESSAGE_CODE.CODE016, retCode, DEF_ERROR_SUBTYPE.NONE, "");
                        break;
                    case DEF_CONNECTION_RESULT_CODE.INVALID_CREDENTIALS:
                        //無効資格
                        CopyAuthResultToTransactionData(TransactionData.AuthResultList.INVALID_CREDENTIALS, NoPinAuthResult);
                        break;
                    case DEF_CONNECTION_RESULT_CODE.PUBLIC_EXPENSE_INFO_FAILURE:
                        //公費-助成情報取得エラー発生
                        mTransactionData.authResult = TransactionData.AuthResultList.PUBLIC_EXPENSE_INFO_FAILURE;
                        ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Info, DEF_ERROR_MESSAGE_CODE.CODE951, retCode, DEF_ERROR_SUBTYPE.NONE, "");
                        break;
                    case DEF_CONNECTION_RESULT_CODE.CONNECT_ERROR:
                        //接続エラー
                        mTransactionData.authResult = TransactionData.AuthResultList.CONNECT_ERROR;
                        ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                        // CONNECT_ERROR and CANCEL take their message code from
                        // getOnshiAuthPinResCode2MessageCode instead of a fixed code.
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Info, CommConst.getOnshiAuthPinResCode2MessageCode(retCode), retCode, DEF_ERROR_SUBTYPE.NONE, "");
                        break;
                    case DEF_CONNECTION_RESULT_CODE.CANCEL:
                        //ユーザキャンセル
                        mTransactionData.authResult = TransactionData.AuthResultList.CANCEL;
                        ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Info, CommConst.getOnshiAuthPinResCode2MessageCode(retCode), retCode, DEF_ERROR_SUBTYPE.NONE, "");
                        break;
                    case CommConst.DEF_CONNECTION_RESULT_CODE.REFERRAL_INFO_FAILURE:
                        //紹介状情報取得エラー発生
                        mTransactionData.authResult = TransactionData.AuthResultList.REFERRAL_INFO_FAILURE;
                        ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Info, DEF_ERROR_MESSAGE_CODE.CODE952, retCode, DEF_ERROR_SUBTYPE.NONE, "");
                        break;
                    default:
                        //その他のエラー
                        sendErrorMessageFromOnshiLibNoPin(retCode);
                        break;
                }

                //接続エラー、ユーザキャンセルの場合、
                //ディスプレイ更新（注意メッセージnum=59を表示）をする
                if (retCode == DEF_CONNECTION_RESULT_CODE.CONNECT_ERROR 
                    || retCode == DEF_CONNECTION_RESULT_CODE.CANCEL)
                {
                    // Only these two codes end the flow here. The method shows the connect-error
                    // screen, sounds the cancel buzzer, moves to the eject state and returns
                    // early, so it sends neither an OCR nor a face request.
                    UpdateDisplay(CommMessage.DisplayID.ConnectError);

                    //ブザー制御
                    startBuzzerOnTimer(CommConst.BuzzTime.CANCEL);

                    //カードを取り出して下さい
                    State = DEF_STATE.S_06_EJECT;
                    return 0;
                }
                else if (retCode == DEF_CONNECTION_RESULT_CODE.SUCCESS 
                    || retCode == DEF_CONNECTION_RESULT_CODE.SUCCESS_WITHIN_3_MONTHS
                    || retCode == DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_INVALIDATION_CREDENTIALS_VALID
                    || retCode == DEF_CONNECTION_RESULT_CODE.INVALID_CREDENTIALS 
                   )
                {
                    //認証結果PIN認証検証番号①

                    if ((NoPinAuthResult.verificationNumberB == "") || (NoPinAuthResult.verificationNumberB == mTransactionData.ocrResult))
                    {
                        // The OCR path is taken when the returned verification number is empty or
                        // equals the OCR result already held. For example, verificationNumberB ""
                        // gives OCR capture, while a value different from
                        // mTransactionData.ocrResult goes to the face-picture request below.
                        ReaderLog.Info("[OCR] OcrGetCapture. Execute");
                        // トランザクション情報
                        mTransactionData.sendGetOcrFlg = true;
                        // 生体画像取得用の送信データをバッファリング                        
                        CommMessage cmMnc = new CommMessage();
                        // The OCR start message is header only; no body is set before it goes to
                        // the camera thread.
                        cmMnc.setMsgHead(CommMessage.DEF_MSGID_START_OCR_REQ);     // 顔・マイナンバーカメラReader ←→ OCR　OCRキャプチャ指示
                        sendMNCCameraThread(cmMnc);
                    }
                    else 
                    {
                        //認証結果PIN認証検証番号②

                        //オンシ券再認証、顔照合要求
                        mTransactionData.mSendVerificationNumberBFlg = true;

                        //該当するオンシ券認証番号をリストに登録する   
                        mTransactionData.setOnShikakuBList(NoPinAuthResult.verificationNumberB);

                        //検証番号を保存
                        mTransactionData.mGetVerificationNumberB = NoPinAuthResult.verificationNumberB;

                        //絞込み照合用の生体額情報取得要求メッセージ
                        msgGetFacePictMsgReq msg1 = new msgGetFacePictMsgReq();
                        // This path sets the re-check flag, registers the number in the list,
                        // stores it, and then requests the face picture narrowed to this collation
                        // number. sendGetFaceImageFlg is set before the send.
                        msg1.collationNumber = NoPinAuthResult.verificationNumberB;
                        cm.setMsgBody(msg1);
                        mTransactionData.sendGetFaceImageFlg = true;
                        sendConnectionProcess(cm, true);
                    }

                }             
                else
                {       
                    // 処理分岐以外の場合
                    ReaderLog.Info("[OCR] OcrGetCapture. Execute");
                    // トランザクション情報
                    mTransactionData.sendGetOcrFlg = true;
                    // 生体画像取得用の送信データをバッファリング
                    CommMessage cmMnc = new CommMessage();
                    // Every code not handled by the two branches above, including NO_LINKING_INFO
                    // and the error codes, still starts OCR capture with the same header-only
                    // request.
                    cmMnc.setMsgHead(CommMessage.DEF_MSGID_START_OCR_REQ);     // 顔・マイナンバーカメラReader ←→ OCR　OCRキャプチャ指示
                    sendMNCCameraThread(cmMnc);
                }

            }

            // A repeated result reaches this point without any message being sent.
            return 0;
        }

        /// <summary>
        /// [S-02] 状態遷移状態：オンシ券認証子（院外）オンシ券証情報取得
        /// </summary>
        /// <param name="evt">イベント情報</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>0：Success、1：Failed</returns>
        internal int F0517(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0517 Execute");

            // Stops the buzzer left running by the previous screen. Like most handlers here, this
            // one restarts it through startBuzzerOnTimer or hands off to a method that updates the
            // screen.
            BuzzerRingingTimer.Stop();//ブザー停止
            ReaderLog.Info("BuzzerRingingTimer Stop.");//ブザータイマー停止

            msgChoiceExpensiveMsgReq choicedExpensive = new msgChoiceExpensiveMsgReq();//高額療養費利用選択状況。 1（不使用）/２（使用）
            msg.getMsgBody(ref choicedExpensive);  //高額療養費利用選択を取得
            // offerInfo is cast to int. Only the value 2 counts as using the expensive-care
            // system; 1 or any unexpected value gives false below.
            int context = (int)choicedExpensive.offerInfo;      // 画面情報

            //ログ出力
            ReaderLog.Info(String.Format("高額療養費制度利用選択結果：{0}", context));

            // 画面情報を確認
            if (context == 2)
            {
                // For example, offerInfo 2 sets diseasesConsFlg true, and offerInfo 1 sets it
                // false.
                mTransactionData.diseasesConsFlg = true;  // 確認結果フラグ
            }else
            {
                mTransactionData.diseasesConsFlg = false; // 確認結果フラグ
            }

            // F0517, F0545, F0546 and F0550 all clear this flag after storing the user's choice.
            mTransactionData.consentConfirmationFlg = false;  //オンシ券の再同意が必要なのか、継承のみなのか判定するためのフラグ

            //画面情報更新
            DisplayUsageConfirmation();

            // DisplayUsageConfirmation decides the next screen from the flags just set.
            return 0;
        }

        /// <summary>
        /// [S-03] 状態遷移状態：オンシ券認証子（院外）同意情報取得
        /// </summary>
        /// <param name="evt">イベント情報</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>0：Success、1：Failed</returns>
        internal int F0545(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0545 Execute");

            BuzzerRingingTimer.Stop();//ブザー停止
            ReaderLog.Info("BuzzerRingingTimer Stop.");//ブザータイマー停止


            msgInclusiveConsentMsgReq inclusiveConsent = new msgInclusiveConsentMsgReq();
            msg.getMsgBody(ref inclusiveConsent);       // 包括同意の確認結果を取得
            // A consentResult of 0 means inclusive consent. Any other value leaves every consent
            // and display flag unchanged, and only consentConfirmationFlg is cleared below.
            int context = inclusiveConsent.consentResult;
            
            //ログ出力
            ReaderLog.Info(String.Format("包括同意の確認結果：{0}", context));
            if (context == 0)   // 包括同意の場合
            {
                // 操作情報提供 が表示される場合
                if (mTransactionData.operationDispFlg)
                {
                    // Each consent flag copies its display flag, so an item is consented only if
                    // it was shown. For example, operationDispFlg true and pharmDispFlg false give
                    // operationInfoConsFlg true and pharmConsFlg false.
                    mTransactionData.operationInfoConsFlg = true;
                }else
                {
                    mTransactionData.operationInfoConsFlg = false;
                }

                // 傷病名情報提供 が表示される場合
                if (mTransactionData.diagnosisDispFlg)
                {
                    mTransactionData.diagnosisConsFlg = true;
                }else
                {
                    mTransactionData.diagnosisConsFlg = false;
                }

                // オンライン資格確認等を通じた薬剤情報・特定健診情報の提供に係る方法 が表示される場合
                if (mTransactionData.pharmDispFlg)
                {
                    mTransactionData.pharmConsFlg = true;
                }else
                {
                    mTransactionData.pharmConsFlg = false;
                }

                // The health item follows the same rule: consent equals whether it was displayed.
                if (mTransactionData.healthDispFlg)
                {
                    mTransactionData.healthConsFlg = true;
                }else
                {
                    mTransactionData.healthConsFlg = false;
                }
                
                // 表示項目を初期化
                mTransactionData.operationDispFlg = false;
                // The display flags are reset only after they have been copied into the consent
                // flags. Resetting them first would make every consent false.
                mTransactionData.diagnosisDispFlg = false;
                mTransactionData.pharmDispFlg = false;
                mTransactionData.healthDispFlg = false;

                // 包括同意あり
                mTransactionData.inclusiveConsentFlg = true;
            }

            // This is cleared on both the consent and non-consent paths before DisplayConsent
            // runs.
            mTransactionData.consentConfirmationFlg = false;  //オンシ券の再同意が必要なのか、継承のみなのか判定するためのフラグ

            //画面情報更新
            DisplayConsent();

            return 0;
        }

        /// <summary>
        /// [S-04] 状態遷移状態：オンシ券認証子（院外）継承文章取得
        /// </summary>
        /// <param name="evt">イベント情報</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>0：Success、1：Failed</returns>
        internal int F0546(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0546 Execute");

            BuzzerRingingTimer.Stop();//ブザー停止
            ReaderLog.Info("BuzzerRingingTimer Stop.");//ブザータイマー停止

            msgInheritanceConfirmationMsgReq inheritanceConfirmation = new msgInheritanceConfirmationMsgReq();
            msg.getMsgBody(ref inheritanceConfirmation);    // 同意情報継承確認結果を取得
            // A consentResult of 0 means the inherited consent is accepted. Other values leave the
            // consent state untouched.
            int context = inheritanceConfirmation.consentResult;
            
            //ログ出力
            ReaderLog.Info(String.Format("同意情報の継承確認結果：{0}", context));

            if (context == 0)   // 承諾の場合
            {
                // 各表示項目を初期化
                mTransactionData.operationDispFlg = false;
                // As in F0545, the display flags are reset when consent is settled.
                mTransactionData.diagnosisDispFlg = false;
                mTransactionData.pharmDispFlg = false;
                mTransactionData.healthDispFlg = false;

                // Unlike F0545, this path does not set inclusiveConsentFlg; it marks inheritance
                // instead.
                mTransactionData.consentInheritanceFlg = true;  //同意情報を継承する

                // 同意状態をセット
                mTransactionData.operationInfoConsFlg = mTransactionData.inheritedOperationInfoConsFlg;
                // Consent flags take the previously inherited values rather than being derived
                // from which items were displayed.
                mTransactionData.diagnosisConsFlg = mTransactionData.inheritedDiagnosisInfoConsFlg;
                mTransactionData.pharmConsFlg = mTransactionData.inheritedPharmConsFlg;
                mTransactionData.healthConsFlg = mTransactionData.inheritedHealthConsFlg;
            }

            // Cleared on every path, as in the other consent handlers, before DisplayConsent.
            mTransactionData.consentConfirmationFlg = false;  //オンシ券の再同意が必要なのか、継承のみなのか判定するためのフラグ

            //画面情報更新
            DisplayConsent();

            return 0;
        }

        /// <summary>
            /// [S-04] 状態遷移状態：オンシ券認証子（院外）顔照合結果とOCR取得
            /// </summary>
            /// <param name="evt">イベント情報</param>
            /// <param name="msg">受信メッセージ</param>
            /// <returns>0：Success、1：Failed</returns>

        internal int F0547(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0547 Execute");

            BuzzerRingingTimer.Stop();//ブザー停止
            ReaderLog.Info("BuzzerRingingTimer Stop.");//ブザータイマー停止

            // The consent summary string from ConsentStatusMessage is the only consent information
            // passed to the display here.
            string consentStatus = ConsentStatusMessage();

            CommMessage.DisplayID displayID = CommMessage.DisplayID.ConsentInformation_Confirmation; // 顔照合情報、OCR取得中画面表示（62）

            bool isAuthtypeSP = mTransactionData.isAuthtypeSP; //患者用アプリ利用中かどうかに利用

            //ユーザ名情報
            string userName = mTransactionData.userName;

            //処方
            List<Prescription> prescription = null;

            //マイナ保険証情報
            bool err = false;

            //紹介状情報
            List<Referral> recuperationalinfo = null;

            List<MedicalExpenseSubsidy> subsidy = null;

            bool certificateverification = false;

            bool showInterrupt = false;

            DEF_ERROR_MESSAGE_CODE errMessageCode = DEF_ERROR_MESSAGE_CODE.NON;
            DEF_CONNECTION_RESULT_CODE errorCode = DEF_CONNECTION_RESULT_CODE.SUCCESS;
            // All lists are null, err is false and the error codes are neutral. Only the display
            // ID, consent status, user name and isAuthtypeSP carry information.
            UpdateDisplay(displayID, consentStatus, userName,
                            prescription, err, recuperationalinfo, subsidy,
                            certificateverification, isAuthtypeSP, showInterrupt,
                            errMessageCode, errorCode);

            //進捗インジケータ表示
            startBuzzerOnTimer(BuzzTime.DO);

            // The progress buzzer restarts after the screen update, pairing with the Stop at the
            // top.
            return 0;
        }

        /// <summary>
        /// [S-05] 状態遷移状態：オンシ券認証子（院外）結果確認中
        /// </summary>
        /// <param name="evt">イベント情報</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>0：Success、1：Failed</returns>
        internal int F0548(in DEF_MEVT evt, in CommMessage msg)
        {

            ReaderLog.Info("F0548 Execute");

            BuzzerRingingTimer.Stop();//ブザー停止
            ReaderLog.Info("BuzzerRingingTimer Stop.");//ブザータイマー停止


            CommMessage.DisplayID displayID = CommMessage.DisplayID.Consent_Inheritance; // マイナ保険証情報検索中表示（61）

            // Unlike F0547, an empty consent status is passed rather than the result of
            // ConsentStatusMessage.
            string consentStatus = "";
            bool isAuthtypeSP = mTransactionData.isAuthtypeSP; //患者用アプリ利用中かどうかに利用

            //ユーザ名情報
            string userName = mTransactionData.userName;

            //処方
            List<Prescription> prescription = null;

            //マイナ保険証情報
            bool err = false;

            //紹介状情報
            List<Referral> recuperationalinfo = null;

            List<MedicalExpenseSubsidy> subsidy = null;

            bool certificateverification = false;

            bool showInterrupt = false;

            DEF_ERROR_MESSAGE_CODE errMessageCode = DEF_ERROR_MESSAGE_CODE.NON;
            DEF_CONNECTION_RESULT_CODE errorCode = DEF_CONNECTION_RESULT_CODE.SUCCESS;
            // Same call shape as F0547, with no lists, no error and neutral error codes.
            UpdateDisplay(displayID, consentStatus, userName,
            prescription, err, recuperationalinfo, subsidy,
            certificateverification, isAuthtypeSP, showInterrupt,
            errMessageCode, errorCode);

            //進捗インジケータ表示
            startBuzzerOnTimer(BuzzTime.DO);

            return 0;
        }


        /// <summary>
        /// [S-25] 状態遷移状態：オンシ券認証子（院外）他院処方特定情報取得
        /// </summary>
        /// <param name="evt">イベント情報</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>0：Success、1：Failed</returns>
        internal int F0549(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0549 Execute");

            BuzzerRingingTimer.Stop();//ブザー停止
            ReaderLog.Info("BuzzerRingingTimer Stop.");//ブザータイマー停止

            // The choice of the next screen is delegated to BranchDisprayElectronicPrescription,
            // which F0550 and F0552 also call.
            BranchDisprayElectronicPrescription();

            return 0;
        }
        /// <summary>
        /// [S-26] 状態遷移状態：オンシ券認証子（院外）紹介状候補情報取得
        /// </summary>
        /// <param name="evt">イベント情報</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>0：Success、1：Failed</returns>
        internal int F0550(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0550 Execute");

            BuzzerRingingTimer.Stop();//ブザー停止
            ReaderLog.Info("BuzzerRingingTimer Stop.");//ブザータイマー停止

            // 画面情報取得
            msgReferralSelectMsg referralSelect = new msgReferralSelectMsg();
            // The selected referrals are read from the message body and kept in
            // mTransactionData.referral, which F0551 later passes to the display.
            msg.getMsgBody(ref referralSelect);

            // 紹介状の選択情報取得
            mTransactionData.consentConfirmationFlg = false;  //オンシ券の再同意が必要なのか、継承のみなのか判定するためのフラグ

            // 選択した項目を退避
            mTransactionData.referral = referralSelect.referrals;

            // The branch method runs after the referral selection is stored, so it sees the new
            // list.
            BranchDisprayElectronicPrescription();

            return 0;
        }

        /// <summary>
        /// [S-27] 状態遷移状態：オンシ券認証子（院外）継承書類取得
        /// </summary>
        /// <param name="evt">イベント情報</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>0：Success、1：Failed</returns>
        internal int F0551(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0551 Execute");

            BuzzerRingingTimer.Stop();//ブザー停止
            ReaderLog.Info("BuzzerRingingTimer Stop.");//ブザータイマー停止

            CommMessage.DisplayID displayID = CommMessage.DisplayID.SelectionReferral; // 継承書類取得中

            //updatedisplay
            string consentStatus = "";
            // The referral list stored by F0550 is the only non-null list passed to the display
            // here.
            List<Referral> referral = mTransactionData.referral;  //紹介状情報

            // certificateVerification is filled from isAuthtypeSP.
            bool certificateVerification = mTransactionData.isAuthtypeSP; //isAuthtypeSP
            string userName = mTransactionData.userName;

            List<Prescription> prescription = null;
            //マイナ保険証情報
            bool err = false;

            List<MedicalExpenseSubsidy> subsidy = null;
            bool showInterrupt = false;
            DEF_ERROR_MESSAGE_CODE errMessageCode = DEF_ERROR_MESSAGE_CODE.NON;
            DEF_CONNECTION_RESULT_CODE errorCode = DEF_CONNECTION_RESULT_CODE.SUCCESS;

            // A literal false is passed in the tenth argument position.
            UpdateDisplay(displayID, consentStatus, userName, prescription, err, referral, subsidy,
                            showInterrupt, certificateVerification, false, 
                            errMessageCode, errorCode);


            //進捗インジケータ表示
            startBuzzerOnTimer(BuzzTime.DO);


            return 0;
        }

        /// <summary>
        /// [S-28] 状態遷移状態：オンシ券認証子（院外）継承書類表示
        /// </summary>
        /// <param name="evt">イベント情報</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>0：Success、1：Failed</returns>
        internal int F0552(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0552 Execute");

            BuzzerRingingTimer.Stop();//ブザー停止
            ReaderLog.Info("BuzzerRingingTimer Stop.");//ブザータイマー停止

            // Same hand-off as F0549, with no message body read.
            BranchDisprayElectronicPrescription();

            return 0;

        }


        /// <summary>
        /// [S-153] 状態遷移状態：タッチパネル操作待ち画面表示
        /// </summary>
        /// <param name="evt">イベント情報</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>0：Success、1：Failed</returns>
        internal int F0153(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0153 Execute");

            //警告メッセージ非表示
            ClearMainWindowMessage();
            // Messages on both the main and sub windows are cleared before the standby screen is
            // shown.
            ClearSubWindowMessage();

            // 端末起動ログを送信
            CommMessage cm = new CommMessage();
            // A header-only connection request is sent to the connection process.
            cm.setMsgHead(CommMessage.DEF_MSGID_CARDREADER_CONNECTION_REQ); // 端末起動ログトランザクション管理者  ←→ サーバ
            sendConnectionProcess(cm, true);

            // #### SPログのため、SPとの通信開始とする ####
            mTransactionData.authType = TransactionData.AuthType.spPIN;
            // NFCリーダのLED状態設定
            fAHardwareThread.NFCSetting(2, 1);

            // app_ステータスさくせい
            // 画面表示
            setMainWindow(DEF_APP_STAUTS.STANDBY_SCREEN_OUTSIDE);    // 「専用アプリにログインしてください」

            // authType was preset to spPIN above, so F1457 takes its PIN branch unless F1456 later
            // switches the type to spBio.
            State = DEF_STATE.S_14_SMARTPHONE_AUTHENTICATION_BEFORE_DETECT;
            return 0;
        }

        /// <summary>
        /// [S-154] 状態遷移状態：職員モード待ち画面表示
        /// </summary>
        /// <param name="evt">イベント情報</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>0：Success、1：Failed</returns>
        internal int F0154(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0154 Execute");

            //警告メッセージ非表示
            ClearMainWindowMessage();
            ClearSubWindowMessage();

            // 端末起動ログを送信
            CommMessage cm = new CommMessage();
            cm.setMsgHead(CommMessage.DEF_MSGID_ABORT_ICCARD_CHECK_REQ); // 端末起動ログトランザクション管理者  ←→ サーバ
            // A header-only request to abort the IC card check is sent before the staff-mode
            // screen is shown.
            sendConnectionProcess(cm, true);

            //##### DisplayID_96 #######
            UpdateDisplay(CommMessage.DisplayID.CertificationNumberAuth);

            //app_ステータスさくせい
            //画面表示
            setMainWindow(DEF_APP_STAUTS.STANDBY_SCREEN_OUTSIDE);

            // ブザー制御
            startBuzzerOnTimer(BuzzTime.DO);


            // The state is set last, after the display, window and buzzer updates.
            State = DEF_STATE.S_15_STAFF_MODE_BEFORE_DETECT;
            return 0;
        }

        /// <summary>
        /// [S-273] 状態遷移状態：S-154遷移後、アクティブ化終了画面表示
        /// </summary>
        /// <param name="evt">イベント情報</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>0：Success、1：Failed</returns>
        internal int F0273(in DEF_MEVT evt, in CommMessage msg)
        {
            // Shows the staff visual guide with the CARE buzzer. The ringing timer is not stopped
            // first here.
            ReaderLog.Info("F0273 Execute");

            //状態モニタ(DisplayID_95) 画面を表示
            UpdateDisplay(CommMessage.DisplayID.StaffVisualGuide);
            
            // ブザー制御
            startBuzzerOnTimer(BuzzTime.CARE);

            return 0;
        }

        /// <summary>
        /// [S-555] 状態遷移状態：S-275・S-316表示後、端末起動失敗情報登録画面表示
        /// </summary>
        /// <param name="evt">イベント情報</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>0：Success、1：Failed</returns>
        internal int F0555(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0555 Execute");

            BuzzerRingingTimer.Stop();//ブザー停止
            ReaderLog.Info("BuzzerRingingTimer Stop.");//ブザータイマー停止

            // Shows the smartphone cancel screen with the cancel buzzer, after stopping the one
            // already running.
            UpdateDisplay(CommMessage.DisplayID.PhoneCancel_SP);

            // ブザー制御
            startBuzzerOnTimer(BuzzTime.CANCEL);

            return 0;
        }

        /// <summary>
        /// 状態遷移状態[S-1456] SP利用時の認証方式PIN番号利用の有無判定（院外）
        /// </summary>
        /// <param name="evt">イベント情報</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>0：Success、1：Failed</returns>
        internal int F1456(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F1456 Execute");

            BuzzerRingingTimer.Stop();//ブザー停止
            ReaderLog.Info("BuzzerRingingTimer Stop.");//ブザータイマー停止

            msgSPSelectMsgReq udsMsg = new msgSPSelectMsgReq();

            msg.getMsgBody(ref udsMsg);

            // Category 1 (PIN) only shows the PIN screen and waits; F1458 sends the existence
            // request once the PIN arrives. Category 2 (biometric) sends the existence request at
            // once. Any other value is only logged, authType stays unchanged and the buzzer stays
            // stopped.
            switch (udsMsg.category)
            {
                case 1:
                    // PIN番号認証の場合
                    UpdateDisplay(CommMessage.DisplayID.PasswordAuth_SP);  //資格情報確認中表示
                    // Setting spPIN here lets F1457 and F1459 redisplay the PIN screen on
                    // re-entry.
                    mTransactionData.authType = TransactionData.AuthType.spPIN;
                    startBuzzerOnTimer(BuzzTime.DO);

                    break;

                case 2:
                    // 生体認証の場合
                    UpdateDisplay(CommMessage.DisplayID.iPhoneGuide_SP);  //資格情報確認処理中

                    //認証するユーザの存在有無をUDSに確認する。
                    CommMessage cm = new CommMessage();
                    msgSPExistsMsgReq msg1 = new msgSPExistsMsgReq();
                    // authType is copied from the category, so it is 2 on this path, the same
                    // value F1457 uses as a literal.
                    msg1.authType = udsMsg.category;
                    cm.setMsgBody(msg1);
                    sendConnectionProcess(cm, false);
                    
                    //NFCリーダインジケータ青
                    bool result52 = fAHardwareThread.SetNFCIndicator(EvdeLio.Configure.DEF_NFC_LIGHT_B, EvdeLio.Configure.DEF_NFC_LIGHT_G, EvdeLio.Configure.DEF_NFC_LIGHT_R);
                    // A failure to set the NFC indicator does not stop the flow. An error message
                    // with subtype HS, branch number "013" and CODExxx907 is queued to the main
                    // thread, and the buzzer and authType are still set below.
                    if (!result52)
                    {
                        ReaderLog.Warn("SetNFCIndicator Failed.");
                        CommMessage msg2 = new CommMessage();
                        msgErrorMsgReq msg3 = new msgErrorMsgReq();
                        msg3.threadID = CommConst.ThreadID.MAIN_THREAD;  // スレッドID。メインは0。
                        msg3.errorCode = DEF_ERROR_CODE.NONE;  // ユーザ定義で0固定。
                        msg3.errorType = DEF_ERROR_TYPE.GENERAL;    // エラー種別同期
                        msg3.errorSubtype = DEF_ERROR_SUBTYPE.HS;    // サブタイプ。
                        msg3.errorBranchNo = "013"; //// エラー発生個所分岐番号
                        msg3.errorMessageCode = DEF_ERROR_MESSAGE_CODE.CODExxx907;  // エラーメッセージコード。
                        msg2.setMsgBody(msg3);
                        // sendMessage posts the error to the main thread's own queue, not to the
                        // connection process.
                        sendMessage(msg2);
                        ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", msg2.head.messageID);
                    }

                    // ブザー制御
                    startBuzzerOnTimer(BuzzTime.DO);

                    // authType becomes spBio only after the existence request has been sent.
                    mTransactionData.authType = TransactionData.AuthType.spBio;
                    break;
                default:
                    // An unknown category leaves both the display and authType as they were.
                    ReaderLog.Info(String.Format("Undefined SP Type."));
                    break;
            }

            return 0;
        }

        /// <summary>
        /// 状態遷移状態[S-1458] SP利用時の認証方式（院外）
        /// </summary>
        /// <param name="evt">イベント情報</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>0：Success、1：Failed</returns>
        internal int F1457(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F1457 Execute");

            BuzzerRingingTimer.Stop();//ブザー停止
            ReaderLog.Info("BuzzerRingingTimer Stop.");//ブザータイマー停止

            // The method reads no message body; it branches on the authType stored earlier by
            // F1456 or F0153.
            switch (mTransactionData.authType)
            {
                case TransactionData.AuthType.spPIN:
                    // PIN認証の場合
                    UpdateDisplay(CommMessage.DisplayID.PasswordAuth_SP);
                    
                    // ブザー制御
                    startBuzzerOnTimer(BuzzTime.DO);
                    break;
                case TransactionData.AuthType.spBio:
                    //生体認証の場合
                    UpdateDisplay(CommMessage.DisplayID.iPhoneGuide_SP);
                    // 認証ユーザ存在確認
                    CommMessage cm = new CommMessage();
                    msgSPExistsMsgReq msg1 = new msgSPExistsMsgReq();
                    // The literal 2 matches the biometric category that F1456 copies from the
                    // message.
                    msg1.authType = 2;    // 生体認証の場合は2
                    cm.setMsgBody(msg1);

                    sendConnectionProcess(cm, false);

                    //NFCリーダインジケータ青
                    bool result52 = fAHardwareThread.SetNFCIndicator(EvdeLio.Configure.DEF_NFC_LIGHT_B, EvdeLio.Configure.DEF_NFC_LIGHT_G, EvdeLio.Configure.DEF_NFC_LIGHT_R);
                    // The NFC indicator failure is reported in the same way as in F1456 and F1458.
                    if (!result52)
                    {
                        ReaderLog.Warn("SetNFCIndicator Failed.");
                        CommMessage msg2 = new CommMessage();
                        msgErrorMsgReq msg3 = new msgErrorMsgReq();
                        msg3.threadID = CommConst.ThreadID.MAIN_THREAD;  // スレッドID。メインは0。
                        msg3.errorCode = DEF_ERROR_CODE.NONE;  // ユーザ定義で0固定。
                        msg3.errorType = DEF_ERROR_TYPE.GENERAL;    // エラー種別同期
                        msg3.errorSubtype = DEF_ERROR_SUBTYPE.HS;    // サブタイプ。
                        msg3.errorBranchNo = "013"; //// エラー発生個所分岐番号
                        msg3.errorMessageCode = DEF_ERROR_MESSAGE_CODE.CODExxx907;  // エラーメッセージコード。
                        msg2.setMsgBody(msg3);
                        sendMessage(msg2);
                        ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", cm.head.messageID);
                    }

                    // ブザー制御
                    startBuzzerOnTimer(BuzzTime.DO);
                    break;
                default:
                    // Any other authType only logs, and the buzzer stays stopped.
                    ReaderLog.Info(String.Format("Undefined SP Type."));
                    break;
            }
            
            return 0;
        }

        /// <summary>
        /// 状態遷移状態[S-1457] SP入力（PIN入力のみ:院外）
        /// </summary>
        /// <param name="evt">イベント情報</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>0：Success、1：Failed</returns>
        internal int F1458(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F1458 Execute");

            msgSPInputPINMsgReq udsMsg = new msgSPInputPINMsgReq();

            // SP入力情報を取得
            msg.getMsgBody(ref udsMsg);
            CommMessage cm = new CommMessage();
            BuzzerRingingTimer.Stop();//ブザー停止
            ReaderLog.Info("BuzzerRingingTimer Stop.");//ブザータイマー停止
            

            // Only an input exactly 4 characters long counts as a PIN. Any other length, including
            // 0, is treated as cancel or timeout. For example, "1234" proceeds, while "" sends an
            // operation end.
            if (udsMsg.inputPin.Length == 4)
            {
                // 入力結果 == PIN入力
                ReaderLog.Info("PIN4桁入力完了");

                // The PIN is stored in the transaction before the existence request is sent.
                mTransactionData.inputPin = udsMsg.inputPin;

                // ディスプレイ情報 → 保険証読込中
                UpdateDisplay(CommMessage.DisplayID.AndroidGuide_SP);

                // 認証ユーザの存在確認
                msgSPExistsMsgReq msg1 = new msgSPExistsMsgReq();
                // authType 1 marks PIN login, matching category 1 in F1456.
                msg1.authType = 1;
                cm.setMsgBody(msg1);
                sendConnectionProcess(cm, false);

                //NFCリーダインジケータ青
                bool result52 = fAHardwareThread.SetNFCIndicator(EvdeLio.Configure.DEF_NFC_LIGHT_B, EvdeLio.Configure.DEF_NFC_LIGHT_G, EvdeLio.Configure.DEF_NFC_LIGHT_R);
                // Indicator failure is reported as in F1456, and the buzzer still restarts
                // afterwards.
                if (!result52)
                {
                    ReaderLog.Warn("SetNFCIndicator Failed.");
                    CommMessage msg2 = new CommMessage();
                    msgErrorMsgReq msg3 = new msgErrorMsgReq();
                    msg3.threadID = CommConst.ThreadID.MAIN_THREAD;  // スレッドID。メインは0。
                    msg3.errorCode = DEF_ERROR_CODE.NONE;  // ユーザ定義で0固定。
                    msg3.errorType = DEF_ERROR_TYPE.GENERAL;    // エラー種別同期
                    msg3.errorSubtype = DEF_ERROR_SUBTYPE.HS;    // サブタイプ。
                    msg3.errorBranchNo = "013"; //// エラー発生個所分岐番号
                    msg3.errorMessageCode = DEF_ERROR_MESSAGE_CODE.CODExxx907;  // エラーメッセージコード。
                    msg2.setMsgBody(msg3);
                    sendMessage(msg2);
                    ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", cm.head.messageID);
                }

                // ブザー制御
                startBuzzerOnTimer(BuzzTime.DO);
            }
                else
                {
                    // 入力結果 == キャンセル入力 またはタイムアウト
                    ReaderLog.Info("Cancell Choiced  On PIN Authentication Process");
                    // On cancel, a header-only operation-end message is posted to the main thread,
                    // and the buzzer is not restarted.
                    cm.setMsgHead(CommMessage.DEF_MSGID_OPERATION_END);
                    sendMessage(cm);
                }
            
           return 0;
        }

        /// <summary>
        /// 状態遷移状態[S-1459] SPの再操作受付い（院外）
        /// </summary>
        /// <param name="evt">イベント情報</param>
        /// <param name="msg">受信メッセージ</param>
        /// <returns>0：Success、1：Failed</returns>
        internal int F1459(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F1459 Execute");

            BuzzerRingingTimer.Stop();//ブザー停止
            ReaderLog.Info("BuzzerRingingTimer Stop.");//ブザータイマー停止

            // 資格情報確認中
            UpdateDisplay(CommMessage.DisplayID.PasswordAuth_SP);

            // ブザー制御
            startBuzzerOnTimer(BuzzTime.DO);

            // Only the PIN screen and buzzer are refreshed. authType and the stored PIN are left
            // unchanged.
            return 0;
        }
        #endregion

    }
}
