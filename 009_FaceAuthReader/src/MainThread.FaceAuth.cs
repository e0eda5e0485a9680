/*
 * Runs the face-authentication part of a card transaction as a chain of message handlers on
 * MainThread, all sharing state in mTransactionData. F0205 receives the card's face picture, fixes
 * the transaction ID in ocrResult and sends the picture for feature extraction. F0206 accepts only
 * the extraction reply with that ID, then sends the no-PIN authentication request and starts live
 * face capture. F0307 and F0308 repeat capture and matching until a score falls inside the
 * thresholds, and F0309 records a mismatch. F0310 stores the no-PIN authentication result; since
 * it and the face result arrive independently, both paths end in checkOnshiAuthResult or
 * checkFaceAuthNG, which act only once both results are in.
 */
using System;
using System.Windows.Threading;
using System.Drawing.Imaging;
using System.Timers;
using System.Linq;
using EvdeLio;
using static EvdeLio.CommConst;
using DisplayControl;
using HardwareDriver;
using System.Windows;

namespace FaceAuthReader
{
    public partial class MainThread : IDisposable
    {
        /// <summary>
        /// 顔画像取得応答受信
        /// </summary>
        internal int F0205(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0205 Execute");

            // Cleared on every response, whatever the result code, so the flag shows only that a
            // face image request is still outstanding.
            mTransactionData.sendGetFaceImageFlg = false;

            // Any reply to the image request ends the wait on the connection process, so this
            // timer is stopped before the result code is checked.
            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");

            CommMessage cmsg;

            msgGetFacePictMsgRes body = new msgGetFacePictMsgRes();
            msg.getMsgBody(ref body);

            // Every later branch is chosen from this code. The face picture in body is passed on
            // only in the SUCCESS branch; each other branch disposes it before it breaks.
            var resultcode = (DEF_CONNECTION_RESULT_CODE)body.pictResult;

            switch (resultcode)
            {
                case DEF_CONNECTION_RESULT_CODE.SUCCESS:
                    // The picture object is handed on to the feature extraction request below and
                    // is not disposed in this branch.
                    var face = body.facePict ?? null;
                    ReaderLog.Info("Get FacePict SUCCESS");

                    // 顔写真を取得後、マイナンバーカードのOCR処理は実施せず、オンライン資格確認等システムが保有する照合番号Bを使用するメッセージの場合
                    // TransactionIDに取得済みの照合番号Bを設定
                    if (mTransactionData.mSendVerificationNumberBFlg)
                    {
                        ReaderLog.Info("顔写真取得成功(オンライン資格確認等システム保有の照合番号Bを使用)");
                        // The two numbers are compared character by character only when they have
                        // the same length; if the lengths differ, the comparison is skipped and
                        // only the replacement below happens.
                        if(mTransactionData.ocrResult.Length == mTransactionData.mGetVerificationNumberB.Length)
                        {
                            
                            // 以下デバック用、取得した照合番号と、プレ送信した照合番号を比較（ OCR 処理で取得した照合番号と、オンライン資格確認等システム保有の照合番号に差異がないか確認する目的）
                            char[] ocrBuff = mTransactionData.ocrResult.ToCharArray();
                            char[] verificationBuff = mTransactionData.mGetVerificationNumberB.ToCharArray();
                            char[] cmpResBuff = new char[mTransactionData.mGetVerificationNumberB.Length];
                            for (int i = 0; i < mTransactionData.mGetVerificationNumberB.Length; i++)
                            {
                                // Builds a masked copy for the log: a matching position shows '*',
                                // and a differing position shows the OCR character. For example,
                                // OCR "1234" against "1284" logs "**3*".
                                if (ocrBuff[i] == verificationBuff[i])
                                {
                                    cmpResBuff[i] = '*';
                                }
                                else
                                {
                                    cmpResBuff[i] = ocrBuff[i];
                                }
                            }
                            ReaderLog.Info("OCR処理で取得した照合番号B：" + string.Join("", cmpResBuff));
                        }

                        // From this point the stored number replaces the OCR result. It becomes
                        // the transactionID below, and F0206 checks its reply against it.
                        mTransactionData.ocrResult = mTransactionData.mGetVerificationNumberB;
                    }
                    else
                    {
                        ReaderLog.Info("顔写真取得成功(OCR処理で取得した照合番号Bを使用)");
                    }

                    stopMncCamera();
                    ReaderLog.Info("[OCR] LightSwitch Execute");
                    // LightSwitch is called with 0. A false return reports
                    // OCR_LED_CONNECTION_ERROR through Error2Main, but the success path still goes
                    // on and sends the extraction request.
                    if (fAHardwareThread.LightSwitch(0) == false)
                    {
                        Error2Main(
                            DEF_ERROR_CODE.OCR_LED_CONNECTION_ERROR
                            , (int)DEF_ERROR_MESSAGE_CODE.CODExxx907
                            , CommConst.getErrorCode2ErrorMsgCode(DEF_ERROR_CODE.OCR_LED_CONNECTION_ERROR));
                    }
                    cmsg = new CommMessage();
                    // Tags the request with the verification number. F0206 ignores any extraction
                    // reply whose transactionID does not equal ocrResult.
                    cmsg.head.transactionID = mTransactionData.ocrResult;

                    // Logs only the length, and gives 0 when ocrResult is null.
                    ReaderLog.Debug("mTransactionData.ocrResult length = " + (mTransactionData.ocrResult == null ? 0 : mTransactionData.ocrResult.Length));
                    // 取得した写真をFA照合ライブラリに対して送信する
                    ExtractFeatureResponseTimer.Start();
                    ReaderLog.Info("ExtractFeatureResponse_Timer Start");

                    msgFeatureExtractionMsgReq msg2 = new msgFeatureExtractionMsgReq();
                    msg2.facePict = face;
                    cmsg.setMsgBody(msg2);
                    sendFaceVerifyThread(cmsg);
                    // Marks the extraction request as outstanding; F0206 clears the flag when a
                    // reply with the matching ID arrives.
                    mTransactionData.sendGetFaceVerificationFlg = true;

                    // マイナンバーカードの読み取りを終了する前に、光る線を流す
                    startCameraFrame();

                    break;
                case DEF_CONNECTION_RESULT_CODE.INTERNAL_ERROR:
                case DEF_CONNECTION_RESULT_CODE.Q_INTERNAL_ERROR:
                    // Both internal error codes end the transaction: ngReason is set, so
                    // BranchNgReason runs below if the auth method is FaceAuth.
                    mTransactionData.ngReason = TransactionData.NgReasonList.ONSHIKAKUB;
                    ErrorToMainWindow(
                         ReaderLog.LOG_LEVEL.Error
                         , CommConst.getGetImageResCode2MessageCode(resultcode)
                         , resultcode
                         , DEF_ERROR_SUBTYPE.NONE);

                    if (body.facePict != null)
                    {
                        body.facePict.Dispose();
                    }
                    break;
                // 顔写真の取得に失敗した場合のリトライ処理
                case DEF_CONNECTION_RESULT_CODE.RES_PICT_SPOOFING_ERROR_NG:
                case DEF_CONNECTION_RESULT_CODE.RES_PICT_SPOOFING_ERROR:
                case DEF_CONNECTION_RESULT_CODE.RES_PICT_FACE_QUALITY_ERROR:
                case DEF_CONNECTION_RESULT_CODE.RES_PICT_FACE_DETECTION_ERROR:
                case DEF_CONNECTION_RESULT_CODE.RES_PICT_DETECTION_COUNTER_ERROR:
                case DEF_CONNECTION_RESULT_CODE.RES_PICT_FACE_POSE_ERROR:
                case DEF_CONNECTION_RESULT_CODE.RES_PICT_FACE_SIZE_ERROR:
                case DEF_CONNECTION_RESULT_CODE.RES_PICT_FACE_POSITION_ERROR:
                case DEF_CONNECTION_RESULT_CODE.RES_PICT_BRIGHTNESS_ERROR:
                // 顔認証による本人確認を行わないマイナンバーカードの場合
                case DEF_CONNECTION_RESULT_CODE.RES_NO_FACE_AUTH_CARD:
                    // Once onShikakuBRetryCount has reached mOnShikakuBretryThreshold, no retry is
                    // made and ngReason becomes ONSHIKAKUB_NG. Example with a threshold of 3:
                    // count 0 becomes 1 and sends the no-PIN request, 1 becomes 2 and 2 becomes 3
                    // each restart OCR, and the next failure with the count at 3 reports the
                    // error.
                    if(mOnShikakuBretryThreshold <= mTransactionData.onShikakuBRetryCount)
                    {
                        ErrorToMainWindow(
                            ReaderLog.LOG_LEVEL.Error
                            , CommConst.getGetImageResCode2MessageCode(resultcode)
                            , resultcode
                            , DEF_ERROR_SUBTYPE.NONE);
                        mTransactionData.ngReason = TransactionData.NgReasonList.ONSHIKAKUB_NG;
                    }
                    else
                    {
                        ReaderLog.Info("onShikakuBRetryCount = {0} retryThreshold = {1} ,", mTransactionData.onShikakuBRetryCount, mOnShikakuBretryThreshold);
                        mTransactionData.onShikakuBRetryCount++;
                        // Keeps the failing code in the transaction so that later steps can see
                        // why the image step was retried.
                        mTransactionData.mGetFaceImageResultCode = resultcode;
                        // The count has already been incremented. A value of 2 or more means this
                        // is at least the second failed image, so the OCR step is restarted
                        // instead of reusing the stored number.
                        if (2 <= mTransactionData.onShikakuBRetryCount)
                        {
                            // 登録済みの照合番号Bは使用せず、2回目のOCRをやり直す
                            mTransactionData.mSendVerificationNumberBFlg = false;

                            // OCR失敗時に照合番号Aも返却する
                            mTransactionData.sendGetOcrFlg = true;

                            cmsg = new CommMessage();
                            // The OCR restart goes to the card camera thread as a header-only
                            // message; no body is set.
                            cmsg.setMsgHead(CommMessage.DEF_MSGID_START_OCR_REQ);
                            sendMNCCameraThread(cmsg);
                        }
                        else if (mTransactionData.authMethod == TransactionData.SelectedAuthMethod.FaceAuth)
                        {
                            msgNoPINAuthMsgReq noPinReq = new msgNoPINAuthMsgReq();
                            // prescriptionExecutionFlg is true only when mPrescriptionExecutionFlg
                            // equals MEDICAL_COMPATIBLE_EP; F0206 builds its request with the same
                            // rule.
                            if (mPrescriptionExecutionFlg == DEF_INSTITUTION_CODE.MEDICAL_COMPATIBLE_EP)
                            {
                                noPinReq.prescriptionExecutionFlg = true;
                            }
                            else
                            {
                                noPinReq.prescriptionExecutionFlg = false;
                            }
                            noPinReq.cisUsageFlg = mCISUsageFlg;
                            noPinReq.resultCode = resultcode;
                            cmsg = new CommMessage();
                            cmsg.setMsgBody(noPinReq);

                            // Sent with the second argument true, as in F0206, so that F0310 later
                            // stops ConnectionProcessSendTimer when the response comes in.
                            sendConnectionProcess(cmsg, true);

                        }
                    }

                    if (body.facePict != null)
                    {
                        body.facePict.Dispose();
                    }
                    break;
                // マイナンバーカードからのデータ取得に失敗
                case DEF_CONNECTION_RESULT_CODE.SW_FILE_NOT_FOUND:
                case DEF_CONNECTION_RESULT_CODE.CRYPTOGRAPHIC_PROCESSING_ERROR:
                case DEF_CONNECTION_RESULT_CODE.SW_FILE_IS_INCORRECT:
                case DEF_CONNECTION_RESULT_CODE.SW_FILE_NO_KEY:
                case DEF_CONNECTION_RESULT_CODE.CARD_FORMAT_ERROR:
                    // Errors reading data from the card set CARD_ERROR. The picture is released
                    // because no extraction request is made.
                    mTransactionData.ngReason = TransactionData.NgReasonList.CARD_ERROR;
                    ErrorToMainWindow(
                         ReaderLog.LOG_LEVEL.Error
                         , CommConst.getGetImageResCode2MessageCode(resultcode)
                         , resultcode
                         , DEF_ERROR_SUBTYPE.NONE);

                    if (body.facePict != null)
                    {
                        body.facePict.Dispose();
                    }
                    break;
                // カードが読み取れないエラー
                case DEF_CONNECTION_RESULT_CODE.CARD_NOT_FOUND:
                case DEF_CONNECTION_RESULT_CODE.CARD_ACCESS_ERROR:
                case DEF_CONNECTION_RESULT_CODE.EXCLUSIVE_VIOLATION:
                    // The card could not be read or accessed at all; this differs from the data
                    // errors above only in ngReason.
                    mTransactionData.ngReason = TransactionData.NgReasonList.CARD_READING_ERROR;
                    ErrorToMainWindow(
                         ReaderLog.LOG_LEVEL.Error
                         , CommConst.getGetImageResCode2MessageCode(resultcode)
                         , resultcode
                         , DEF_ERROR_SUBTYPE.NONE);

                    if (body.facePict != null)
                    {
                        body.facePict.Dispose();
                    }
                    break;
                // カードが正常に読み取りできない場合
                case DEF_CONNECTION_RESULT_CODE.LEADER_WRITER_NOT_OPEN:
                    // A single code maps to its own ngReason, CARD_CANT_READING_ERROR, and is
                    // reported in the same way as the cases above.
                    mTransactionData.ngReason = TransactionData.NgReasonList.CARD_CANT_READING_ERROR;
                    ErrorToMainWindow(
                         ReaderLog.LOG_LEVEL.Error
                         , CommConst.getGetImageResCode2MessageCode(resultcode)
                         , resultcode
                         , DEF_ERROR_SUBTYPE.NONE);

                    if (body.facePict != null)
                    {
                        body.facePict.Dispose();
                    }
                    break;
                default:
                    // Any code not listed is handed to sendErrorMessageFromGetFace. ngReason is
                    // not set here, so the check below sees whatever value it already has.
                    sendErrorMessageFromGetFace(resultcode);

                    if (body.facePict != null)
                    {
                        body.facePict.Dispose();
                    }
                    break;
            }

            ReaderLog.Info("NgReason = {0}, resultCode = 0x{1:x}", mTransactionData.ngReason, resultcode);
            // BranchNgReason runs only in FaceAuth mode and only when some branch has set a
            // reason. In other modes the errors are shown through ErrorToMainWindow alone.
            if (TransactionData.NgReasonList.NONE != mTransactionData.ngReason && TransactionData.SelectedAuthMethod.FaceAuth == mTransactionData.authMethod)
            {
                BranchNgReason(mTransactionData.ngReason);
            }
            return 0;
        }

        /// <summary>
        /// 顔写真特徴量抽出応答受信
        /// </summary>
        internal int F0206(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0206 Execute");

            // The reply is matched against the ID set in F0205. A reply for a different number
            // returns at once, without stopping ExtractFeatureResponseTimer or clearing
            // sendGetFaceVerificationFlg.
            if (!msg.head.transactionID.Equals(mTransactionData.ocrResult))
            {
                ReaderLog.Warn("別人の顔写真特徴量抽出応答を受信したため処理をスキップします");
                return 0; // 処理を終了
            }

            ExtractFeatureResponseTimer.Stop();
            ReaderLog.Info("ExtractFeatureResponse_Timer Stop");

            mTransactionData.sendGetFaceVerificationFlg = false;

            msgFeatureExtractionMsgRes body = new msgFeatureExtractionMsgRes();
            CommMessage cmsg = new CommMessage();
            msg.getMsgBody(ref body);
            // A result of 0 means extraction succeeded; any other value sets ngReason to
            // FACE_FEATUREVALUE.
            int retCode = body.result;
            ReaderLog.Info(string.Format("Face Feature Extraction Value: {0}", body.result));

            if (retCode == 0)
            {
                ReaderLog.Info("マイナンバーカード内顔写真品質チェック");

                // マイナンバーカードから取得した顔写真の品質チェック
                for (int i = 0; i < body.faceQuality.Length; i++)
                {
                    // Each quality value is checked against the thresholds with its index. In this
                    // handler the outcome does not change the flow, unlike the live-capture check
                    // in F0308.
                    ThresholdCheck(i, body.faceQuality[i]);
                }

                // Set just before the test below, so on this path only authMethod decides whether
                // live face authentication starts. F0307 checks the same flag before it retries a
                // capture.
                mTransactionData.readiness4FAFlag = true;

                ReaderLog.Info(string.Format("AuthMethod:{0}({0:d})& readiness4FAFlag:{1}({1:d})", mTransactionData.authMethod, mTransactionData.readiness4FAFlag));
                if ((mTransactionData.authMethod == TransactionData.SelectedAuthMethod.FaceAuth) && (mTransactionData.readiness4FAFlag == true))
                {
                    //PINAuthResultResFlag = trueの場合は既に応答を受信しているため送信しない
                    msgNoPINAuthMsgReq msg2 = new msgNoPINAuthMsgReq();
                    ReaderLog.Info("PINAuthResultResFlag = {0}", mTransactionData.PINAuthResultResFlag);
                    if (mTransactionData.PINAuthResultResFlag is false)
                    {
                        if (mPrescriptionExecutionFlg == DEF_INSTITUTION_CODE.MEDICAL_COMPATIBLE_EP)
                        {
                            msg2.prescriptionExecutionFlg = true;
                        }
                        else
                        {
                            msg2.prescriptionExecutionFlg = false;
                        }
                        msg2.cisUsageFlg = mCISUsageFlg;
                        cmsg.setMsgBody(msg2);
                        // NoPINAuthResultRes待ち受けタイマ起動付きで送信
                        sendConnectionProcess(cmsg, true);
                    } else
                    {
                        ReaderLog.Info("get NoPINAuthResult already");
                    }


                    // The live capture request is sent whether or not the no-PIN request above was
                    // sent; the two results are joined later in F0308, F0309 and F0310.
                    CommMessage msg3 = new CommMessage();
                    msg3.setMsgHead(CommMessage.DEF_MSGID_TAKE_FACE_REQ);
                    sendFaceCameraThread(msg3);
                    ReaderLog.Info("Request to take face pict request");
                    // The interval is set again from mFaceAuthenticationLimitTime before every
                    // start. F0308 stops the timer when a match succeeds.
                    FaceAuthenticationTimer.Interval = mFaceAuthenticationLimitTime;
                    FaceAuthenticationTimer.Start();
                    ReaderLog.Info("FaceAuthenticationTimer.Start");

                    // Moves the state machine to unattended face authentication. checkFaceAuthNG
                    // sets it back to S_02_OCR_UNATTENDEDOPERATION when authentication fails.
                    State = DEF_STATE.S_03_FA_UNATTENDEDOPERATION;
                }
            }
            else
            {
                // Extraction failed, so no live capture is started; the reason is acted on below
                // only in FaceAuth mode.
                mTransactionData.ngReason = TransactionData.NgReasonList.FACE_FEATUREVALUE;
            }

            if (TransactionData.NgReasonList.NONE != mTransactionData.ngReason && TransactionData.SelectedAuthMethod.FaceAuth == mTransactionData.authMethod)
            {
                BranchNgReason(mTransactionData.ngReason);
            }
            return 0;
        }
        
        /// <summary>
        /// 顔姿勢正面チェック応答受信
        /// </summary>
        internal int F0307(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0307 Execute");

            CommMessage cmsg = new CommMessage();

            msgTakeFaceMsgRes body = new msgTakeFaceMsgRes();
            msg.getMsgBody(ref body);
            // A null face means the camera returned no usable picture; the else branch handles
            // that case.
            var face = body.face;
            if (face != null)
            {
                ReaderLog.Info("Taking Face Picture Success");

                msgFaceAuthMsgReq msg2 = new msgFaceAuthMsgReq();
                msg2.facePict = face;
                // The spoofing setting and the rgb data are sent along with the picture, and F0308
                // reads NGReason from the reply when fSpoofingFlg is 1.
                msg2.spoofFlag = fSpoofingFlg;
                ReaderLog.Info("spooFlag = {0}", fSpoofingFlg);

                msg2.rgb = body.rgb;
                cmsg.setMsgBody(msg2);
                sendFaceVerifyThread(cmsg);
            }
            else
            {
                // 顔認識に失敗した場合はリトライする
                if ((mTransactionData.authMethod == TransactionData.SelectedAuthMethod.FaceAuth) && (mTransactionData.readiness4FAFlag == true))
                {
                    CommMessage msg3 = new CommMessage();
                    msg3.setMsgHead(CommMessage.DEF_MSGID_TAKE_FACE_REQ);
                    sendFaceCameraThread(msg3);
                    ReaderLog.Info("retry Request to take face pict request");
                }
            }

            return 0;
        }

        /// <summary>
        /// 顔照合応答受信
        /// </summary>
        internal int F0308(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0308 Execute");

            msgFaceAuthMsgRes body = new msgFaceAuthMsgRes();
            msg.getMsgBody(ref body);

            int score = body.faceScore;
            float[] quality = body.faceQuality;

            // Once a final face result has been recorded (success here, or mismatch in F0309), any
            // later match responses are ignored.
            if (mTransactionData.faResultResFlag == false)
            {
                if (1 == fSpoofingFlg)
                {
                    // With spoofing checks on (fSpoofingFlg equal to 1), an NGReason of 3 or 4
                    // skips the score check: a new capture is requested, and the frame counters
                    // are not changed.
                    if((3 == body.NGReason ) || (4 == body.NGReason))
                    {
                        ReaderLog.Info("Spoofing Check : NG");
                        CommMessage msg3 = new CommMessage();
                        msg3.setMsgHead(CommMessage.DEF_MSGID_TAKE_FACE_REQ);
                        sendFaceCameraThread(msg3);
                        ReaderLog.Info(" Request to take face pict");
                        return 0;
                    }
                }

                ReaderLog.Info("score = {0}, thresholdMax = {1}, thresholdMin= {2}", score, fFAVerifyThresholdMax, fFAVerifyThresholdMin);
                // Both bounds are exclusive. With a minimum of 60 and a maximum of 100, a score of
                // 60 fails and 61 passes.
                if ((score > fFAVerifyThresholdMin) && (fFAVerifyThresholdMax > score))
                {
                    FaceAuthenticationTimer.Stop();
                    ReaderLog.Info("FaceAuthenticationTimer.Stop");

                    // faResultResFlag is set together with FAResult = true, which makes the guard
                    // above drop any further responses, and which F0310 reads to decide whether to
                    // call checkOnshiAuthResult.
                    mTransactionData.faResultResFlag = true;
                    ReaderLog.Info("faResultResFlag = {0}", mTransactionData.faResultResFlag);
                    mTransactionData.FAResult = true;
                    ReaderLog.Info("Face Authentication:Success");
                    _mWindow.setFaceVerify("顔認証OK");
                    _mSubWindow.setFaceVerify("顔認証OK");

                    stopFaceCamera();

					// FA照合画像破棄(メッセージ制御)
                    CommMessage msg3 = new CommMessage();
                    // A header-only message to the verification thread, sent after the camera is
                    // stopped.
                    msg3.setMsgHead(CommMessage.DEF_MSGID_STOP_FACE_AUTH_REQ);
                    sendFaceVerifyThread(msg3);

                    // A return of -1 from PlaySuccessSound is only logged; authentication still
                    // succeeds.
                    if (PlaySuccessSound() == -1)
                    {
                        ReaderLog.Info("顔照合成功音鳴動に失敗");
                    }

                    // Completes the success path; F0310 makes the same call if the PIN result
                    // arrives after this point.
                    checkOnshiAuthResult();
                }
                else
                {
                    ReaderLog.Info("Face Authentication:Failed");

                    // 顔認証のリトライ回数カウント
                    mTransactionData.FAFrameCount++;

                    ReaderLog.Info("FAFrameCount:{0}", mTransactionData.FAFrameCount);

                    // 顔認証時の顔写真の品質チェック
                    ReaderLog.Info("顔撮影画像品質チェック");
                    bool isNgCount = false;
                    // All values are checked, not just up to the first failure, so every
                    // ThresholdCheck call is made for each frame.
                    for (int i = 0; i < quality.Length; i++)
                    {
                        if (!ThresholdCheck(i, quality[i]))
                        {
                            isNgCount = true;
                        }
                    }

                    if (isNgCount)
                    {
                        // 顔撮影画像が閾値内ではなかった回数を追加
                        mTransactionData.faceQualityNgCount++;
                        ReaderLog.Info("faceQualityNgCount:{0}", mTransactionData.faceQualityNgCount);

                    }


                    // The failed match loops back to capture. The loop is not limited by a count
                    // here; FaceAuthenticationTimer, started in F0206, keeps running until a
                    // success stops it.
                    CommMessage msg3 = new CommMessage();
                    msg3.setMsgHead(CommMessage.DEF_MSGID_TAKE_FACE_REQ);
                    sendFaceCameraThread(msg3);
                    ReaderLog.Info(" Request to take face pict");
                }
            }

            return 0;
        }
        /// <summary>
        /// 顔照合応答受信（照合失敗）
        /// </summary>
        internal int F0309(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0309 Execute");

            ReaderLog.Info("Face Authentication:Failure");
            // Records a final face result, so F0308 ignores any match responses that arrive later.
            mTransactionData.faResultResFlag = true;


            // FA結果不一致
            mTransactionData.FAResult = false;

            // FAが失敗時にPIN認証が失敗していれば画面を変更する
            checkFaceAuthNG(DEF_CONNECTION_RESULT_CODE.RES_FACE_AUTH_MISMATCH);

            return 0;
        }

        /// <summary>
        /// Acts only when both the face result and the PIN result have arrived and the face result
        /// is a failure. Because F0309 and F0310 both call it, whichever of them comes second
        /// triggers the retry screen; the first call does nothing.
        /// </summary>
        private void checkFaceAuthNG(DEF_CONNECTION_RESULT_CODE resultcode)
        {
            ReaderLog.Info("FaceAuthenticationResultFlag = {0}, PINAuthenticationResultFlag = {1} faResultResFlag = {2}", mTransactionData.faResultResFlag, mTransactionData.PINAuthResultResFlag, mTransactionData.FAResult);

            if ((mTransactionData.faResultResFlag == true) && (mTransactionData.PINAuthResultResFlag == true) && (mTransactionData.FAResult == false))
            {
                // Numbers the failures shown on screen, so the first failure shows count 1, the
                // second shows 2, and so on.
                mTransactionData.FARetryCount++;

                ReaderLog.Info("FARetryCount:{0}", mTransactionData.FARetryCount);
                _mWindow.setFaceVerify($"顔認証NG{mTransactionData.FARetryCount}回目");
                _mSubWindow.setFaceVerify($"顔認証NG{mTransactionData.FARetryCount}回目");

                startBuzzerOnTimer(BuzzTime.CARE);
                
                // 顔認証NG表示後に再度OCR画面へ遷移する
                if(DEF_CONNECTION_RESULT_CODE.CANCEL == resultcode)
                {
                    UpdateDisplay(CommMessage.DisplayID.FaceAuthNgRetry
                        , Configure.DEF_FACE_AUTH_PIN_CLOSE_MESSAGE
                    , null
                    , null
                    , false
                    , null
                    , null
                    , false
                    , false
                    , mPasscodeSetFlg
                    , DEF_ERROR_MESSAGE_CODE.NON
                    , DEF_CONNECTION_RESULT_CODE.SUCCESS);
                }
                else
                {
                    UpdateDisplay(CommMessage.DisplayID.FaceAuthNgRetry
                        , Configure.DEF_FACE_AUTH_NG_MESSAGE
                    , null
                    , null
                    , false
                    , null
                    , null
                    , false
                    , false
                    , mPasscodeSetFlg
                    , DEF_ERROR_MESSAGE_CODE.NON
                    , DEF_CONNECTION_RESULT_CODE.SUCCESS);

                }
                // Returns the state machine to the unattended OCR state, so the next card reading
                // starts the chain again from F0205.
                State = DEF_STATE.S_02_OCR_UNATTENDEDOPERATION;
            }

        }

        /// <summary>
        /// Reads the two quality thresholds as whole-number percentages and stores them as
        /// fractions, so a setting of 85 becomes 0.85.
        /// </summary>
        private void initFaceAuthNgThreashold()
        {
            int value;
            // When parsing fails, ErrorChangeThreshold is called and execution carries on;
            // TryParse leaves value at 0 in that case, and that 0 is what gets stored.
            if (!int.TryParse(Configure.DEF_FACE_QUALITY_THRESHOLD_MAX, out value))
            {
                ErrorChangeThreshold(18);
            }
            qualityThresholdMax = (float)(value * 0.01);
            ReaderLog.Info("Setting Value FaceQuarityThresholdMax = {0}", qualityThresholdMax);

            // The minimum goes through the same parse and scaling as the maximum, with its own
            // argument to ErrorChangeThreshold.
            if (!int.TryParse(Configure.DEF_FACE_QUALITY_THRESHOLD_MIN, out value))
            {
                ErrorChangeThreshold(19);
            }
            qualityThresholdMin = (float)(value * 0.01);
            ReaderLog.Info("Setting Value FaceQuarityThresholdMin = {0}", qualityThresholdMin);
        }
        /// <summary>
        /// PIN認証結果応答受信
        /// </summary>
        internal int F0310(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0310 Execute");

            // Stopped on every response, including a duplicate that the check below ignores.
            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");

            // 既にPIN認証結果を受け取っていたら何もしない
            if (mTransactionData.PINAuthResultResFlag is true)
            {
                ReaderLog.Info("get PINAuthResult already");
            } else
            {
                //PIN認証結果応答の受信有無
                mTransactionData.PINAuthResultResFlag = true;
                ReaderLog.Info("PINAuthResultResFlag = {0}", mTransactionData.PINAuthResultResFlag);

                msgNoPINAuthMsgRes body = new msgNoPINAuthMsgRes();
                msg.getMsgBody(ref body);

                // This code is kept outside the switch because checkFaceAuthNG gets it below and
                // uses it to choose between the cancel message and the NG message.
                DEF_CONNECTION_RESULT_CODE resultCode = body.retCode;

                //オンライン資格確認のNoPINResの結果
                if (!CheckResCode(body.retCode, mTransactionData.operationMode))
                {
                    switch (resultCode)
                    {
                        // 成功
                        case DEF_CONNECTION_RESULT_CODE.SUCCESS:
                            // The success codes, the certificate-invalid-with-valid-credentials
                            // code and INVALID_CREDENTIALS copy the response through
                            // CopyAuthResultToTransactionData; the other cases set authResult
                            // directly.
                            CopyAuthResultToTransactionData(TransactionData.AuthResultList.SUCCESS, body);
                            break;

                        // 成功
                        case DEF_CONNECTION_RESULT_CODE.SUCCESS_WITHIN_3_MONTHS:
                            CopyAuthResultToTransactionData(TransactionData.AuthResultList.SUCCESS_3MONTHS, body);
                            break;

                        // 失敗 (被保険者が無効)
                        case DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_INVALIDATION:
                            mTransactionData.authResult = TransactionData.AuthResultList.REVOCATION;
                            ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                            ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE005, resultCode);
                            break;

                        // 成功 (マイナンバーカードの電子証明書が無効　資格確認書と併用）
                        case DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_INVALIDATION_CREDENTIALS_VALID:
                            CopyAuthResultToTransactionData(TransactionData.AuthResultList.CERTIFICATE_INVALIDATION_CREDENTIALS_VALID, body);
                            break;

                        // 失敗 (ユーザー情報なし)
                        case DEF_CONNECTION_RESULT_CODE.CREDENTIALS_NOT_EXIST:
                            // Unlike the other failure cases, a missing user record sets
                            // authResult without calling ErrorToMainWindow.
                            mTransactionData.authResult = TransactionData.AuthResultList.NOEXISTUSERINFO;
                            ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                            break;

                        // 失敗（資格確認有効期限NG応答)
                        case DEF_CONNECTION_RESULT_CODE.USER_CERTIFICATE_EXPIRED:
                            mTransactionData.authResult = TransactionData.AuthResultList.EXPIRED;
                            ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                            ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE005, resultCode);
                            break;

                        // 失敗　（マイナンバーカードの情報取得失敗）
                        case DEF_CONNECTION_RESULT_CODE.CARD_FORMAT_ERROR:
                            mTransactionData.authResult = TransactionData.AuthResultList.CARD_ERROR;
                            ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                            ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE006, resultCode);
                            break;

                        // 失敗　（マイナンバーカードの読み取り失敗）
                        case DEF_CONNECTION_RESULT_CODE.CARD_ACCESS_ERROR:
                        case DEF_CONNECTION_RESULT_CODE.CARD_NOT_FOUND:
                            mTransactionData.authResult = TransactionData.AuthResultList.CARD_READING_ERROR;
                            ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                            ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE001, resultCode);
                            break;

                        // 失敗　（カードの有効期限切れ）
                        case DEF_CONNECTION_RESULT_CODE.UNSURPPORTED_IC_CARD_OR_TICKET_CONFIRMATION_AP_NOT_FOUND:
                            mTransactionData.authResult = TransactionData.AuthResultList.CARD_CANNOT_USE_ERROR;
                            ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                            ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE002, resultCode);
                            break;

                        // 失敗　（電子証明書無効　券面記載の氏名のみ有効な場合）
                        case DEF_CONNECTION_RESULT_CODE.INVALID_CREDENTIALS:
                            CopyAuthResultToTransactionData(TransactionData.AuthResultList.INVALID_CREDENTIALS, body);
                            break;

                        // 失敗 (公費情報の取得に失敗)
                        case DEF_CONNECTION_RESULT_CODE.PUBLIC_EXPENSE_INFO_FAILURE:
                            mTransactionData.authResult = TransactionData.AuthResultList.PUBLIC_EXPENSE_INFO_FAILURE;
                            ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                            ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE951, resultCode);
                            break;

                        // 失敗(紹介状情報の取得に失敗)
                        case DEF_CONNECTION_RESULT_CODE.REFERRAL_INFO_FAILURE:
                            mTransactionData.authResult = TransactionData.AuthResultList.REFERRAL_INFO_FAILURE;
                            ReaderLog.Info("NoPinAuthResult = {0}", mTransactionData.authResult);
                            ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, DEF_ERROR_MESSAGE_CODE.CODE952, resultCode);
                            break;
                        default:
                            // Codes that are not listed are passed to
                            // sendErrorMessageFromOnshiLibNoPin, and authResult is left unchanged.
                            sendErrorMessageFromOnshiLibNoPin(resultCode);
                            break;
                    }
                }

                // Joins the two parallel results. If face authentication has already succeeded,
                // the transaction completes now. Otherwise checkFaceAuthNG acts only if a face
                // failure has already been recorded; if the face result is still pending, F0308 or
                // F0309 finishes the job when it arrives.
                if (mTransactionData.faResultResFlag && mTransactionData.FAResult)
                {
                    checkOnshiAuthResult();
                }
                else
                {
                    checkFaceAuthNG(resultCode);

                }
            }
            return 0;
        }
    }
}
