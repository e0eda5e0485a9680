/*
 * Runs the reader's start-up and tracks its workers' init replies. F0029 reads a hardware-validity
 * bitmask from fAHardwareThread and takes one of three paths. It can put the unit into a heavy
 * fault and try a reboot, start WaitingConnectionTimer, or create the FaceVerify, Display,
 * FaceCamera and MNCCamera worker threads and send each an init request guarded by its own
 * InitResTimers entry. F0001 handles each init reply: it sets that worker's InitFlg, stops its
 * timer, and turns an NG result into an error message posted back to the main thread. Once every
 * InitFlg entry from index 1 up is set, it requests the connection process's mode and, if all
 * workers succeeded, sets the idle rear indicator. CheckDispFlg checks the viewing and
 * e-prescription flags delivered by the connection process and derives mPrescriptionExecutionFlg
 * from them.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.Concurrent;

using EvdeLio;
using DisplayControl;
using FaceVerify;

using FaceCamera;
using MNCCamera;
using DisplayFacePreview = DisplayControl.IDisplayFacePreview;
using System.Diagnostics;

namespace FaceAuthReader
{
    public partial class MainThread : IDisposable
    {

        /// <summary>
        /// Start-up handler. Every path returns 0, including hard failures, so the outcome has to
        /// be read from State, the window statuses and the timers it starts. The choice of path
        /// rests on the single DeviceValidCheck bitmask read at the top.
        /// </summary>
        internal int F0029(/* @NotNull */ in DEF_MEVT evt, /* @NotNull */ in CommMessage msg)
        {
            ReaderLog.Info("F0029  Execute");

            // The -1 start values are always overwritten by the bit tests below before any branch
            // reads them, so no branch ever sees -1.
            int displayResult = -1;
            int faceCameraResult = -1;
            int cardCameraResult = -1;
            int cardReaderResult = -1;
            int nfcReaderResult = -1;
            checkCamera();

            ReaderLog.Info("[OCR] ConnectionCheck Execute");
            // Each low bit of the result marks one device as valid. For example, res = 0x1B
            // (binary 11011) gives display 1, face camera 1, card camera 0, card reader 1 and NFC
            // 1, which selects the camera-fault branch further down.
            int res = fAHardwareThread.DeviceValidCheck();
            ReaderLog.Debug("hsValid = {0}", Convert.ToString(res, 2)); //2進数表記で出力
            // The bit tests run before the sign check below. A negative result in two's complement
            // has every bit set, so it would read as all devices valid; only the res < 0 test
            // catches that case.
            displayResult = ((res & 0x01) != 0) ? 1 : 0;
            faceCameraResult = ((res & 0x02) != 0) ? 1 : 0;
            cardCameraResult = ((res & 0x04) != 0) ? 1 : 0;
            cardReaderResult = ((res & 0x08) != 0) ? 1 : 0;
            nfcReaderResult = ((res & 0x10) != 0) ? 1 : 0;
            ReaderLog.Debug("[OCR] DeviceValidCheck res={0}, displayResult={1}, faceCameraResult={2}, cardCameraResult={3}, NFC(card)Result={4}, NFC(smartphone)Result={5}", res, displayResult, faceCameraResult, cardCameraResult, cardReaderResult, nfcReaderResult);

            // A negative result is handled before any flag is used and ends start-up. No worker
            // thread is created, and the unit is marked non-recoverable.
            if (res < 0)
            {
                // HSとの通信に失敗した場合は、機能を使用不可とする

                ReaderLog.Error("[OCR] DeviceVaridCheck ERROR");

                // recoverableFlag is cleared here and in the display-failure path. The two
                // reader-recovery failure paths below leave it unchanged.
                this.recoverableFlag = false;
                ReaderLog.Info("recoverableFlag:{0}",this.recoverableFlag);

                ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, CommConst.getErrorCode2ErrorMsgCode(CommConst.DEF_ERROR_CODE.FACE_CAMERA_ERROR));

                // ステータス設定：故障：封止
                setMainWindow(CommConst.DEF_APP_STAUTS.ABNORMALITY_HEAVY);
                // Every heavy-fault exit in this method uses the same order: error message, heavy
                // status, end button enabled, State set to S_07_ERROR, a reboot attempt, and then
                // return 0.
                EndButtonToActiv(true);
                State = DEF_STATE.S_07_ERROR;
                TryRebootDevice();
                return 0;
            }

            CommMessage sendMsg = new CommMessage();
            // The branches have a fixed priority. A display or card-reader fault is handled first,
            // whatever the cameras report. Camera faults are handled next, and only an all-valid
            // mask reaches the normal start-up in the final else.
            if (displayResult == 0 || cardReaderResult == 0)
            {
                ReaderLog.Info("F0029.ConnectionError. displayResult = {0}, cardReaderResult = {1}", displayResult, cardReaderResult);
 
                // A display fault wins over a card-reader fault. With res = 0x1E (display bit
                // clear), the method ends here even if the reader bit is also clear.
                if (1 != displayResult)
                {
                    ReaderLog.Error("LCD Power ERROR");

                    this.recoverableFlag = false;
                    ReaderLog.Info("recoverableFlag:{0}",this.recoverableFlag);

                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Warn, CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907);

                    // ステータス設定：故障：封止
                    setMainWindow(CommConst.DEF_APP_STAUTS.ABNORMALITY_HEAVY);
                    EndButtonToActiv(true);
                    State = DEF_STATE.S_07_ERROR;
                    TryRebootDevice();
                    return 0;
                }

                // Both reader bits clear sends the recovery attempt through NFCSetting. A clear
                // card-reader bit with the NFC bit set goes to DevicePowerInit instead.
                if (cardReaderResult == 0 && nfcReaderResult == 0)
                {
                    //表裏が検出されない場合
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907);

                    // Only a failed NFCSetting call ends start-up here. On success, control falls
                    // through to the heavy status and WaitingConnectionTimer below.
                    if (!HardwareDriver.HardwareDriver.Instance.NFCSetting((byte)0x00, (byte)0x00))  //ここでカードと携帯が交互に使えるように切り替えています。
                    {
                        // This log text appears whenever NFCSetting returns false.
                        ReaderLog.Error("NFC Swap Detected.");
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Warn, CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907);

                        // ステータス設定：故障：封止
                        setMainWindow(CommConst.DEF_APP_STAUTS.ABNORMALITY_HEAVY);
                        EndButtonToActiv(true);
                        State = DEF_STATE.S_07_ERROR;
                        TryRebootDevice();
                        return 0;
                    }
                }
                else if (cardReaderResult == 0)
                {
                    //表裏が検出されない場合
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907);

                    // As in the NFCSetting path, only a false return aborts. On success, control
                    // continues to the status update and timer start below.
                    if (!fAHardwareThread.DevicePowerInit(5))
                    {
                        ReaderLog.Error("CardNFC PowerOn ERROR");
                        ErrorToMainWindow(ReaderLog.LOG_LEVEL.Warn, CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907);

                        // ステータス設定：故障：封止
                        setMainWindow(CommConst.DEF_APP_STAUTS.ABNORMALITY_HEAVY);
                        EndButtonToActiv(true);
                        State = DEF_STATE.S_07_ERROR;
                        TryRebootDevice();
                        return 0;
                    }
                }
                else
                {
                    ReaderLog.Error("CONNECTION RESULT ERROR");
                    sendGeneralError();
                }

                // Both windows stay in heavy-fault status even after a successful recovery call.
                // On this path no worker thread is created and no init request is sent; the only
                // follow-up is WaitingConnectionTimer.
                _mWindow.setMainStatus(CommConst.DEF_APP_STAUTS.ABNORMALITY_HEAVY);
                _mSubWindow.setMainStatus(CommConst.DEF_APP_STAUTS.ABNORMALITY_HEAVY);

                ReaderLog.Debug("Power On");
                WaitingConnectionTimer.Start();
                ReaderLog.Info(" WaitingConnectionTimer.Start");
            }
            else if (faceCameraResult == 0 || cardCameraResult == 0)
            {
                // デバイス接続異常は機能を使用不可とする
                setMainWindow(CommConst.DEF_APP_STAUTS.ABNORMALITY_LIGHT);

                // The face camera is tested first, so when both cameras are invalid,
                // FADisableReaseon records FACE_CAMERA_ERROR.
                if (faceCameraResult == 0)
                {
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907);
                    FADisableReaseon = CommConst.DEF_ERROR_CODE.FACE_CAMERA_ERROR;
                }
                else if (cardCameraResult == 0)
                {
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Error, CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907);
                    FADisableReaseon = CommConst.DEF_ERROR_CODE.MY_NUMBER_CAMERA_ERROR;
                }
                else
                {
                    ReaderLog.Error("CONNECTION RESULT ERROR");
                    FADisableReaseon = 0;
                    sendGeneralError();
                }

                // The third value logged under the name ledResult is cardReaderResult.
                ReaderLog.Error("F0029.ConnectionError. faceCameraResult = {0}, cardCameraResult = {1}, ledResult = {2},", faceCameraResult, cardCameraResult, cardReaderResult);

                // One CommMessage with the init-request head is reused for every init request this
                // branch sends.
                sendMsg.setMsgHead(CommMessage.DEF_MSGID_INIT_REQ);

                ReaderLog.Info("Set WaitingInitResponseTimer. Interval:{0} ", Configure.DEF_TIMER_FOR_INIT_RESPONSE);
                //タイマーの作成
                for (int i = 0; i < Enum.GetValues(typeof(CommConst.ThreadID)).Cast<int>().Max(); i++)
                {
                    // The loop covers indices 0 up to, but not including, the largest ThreadID
                    // value. Each call builds fresh timers that replace any earlier ones. Every
                    // timer shares OnWaitingInitResponse_Timer, and none runs until one of the
                    // explicit Start calls below.
                    InitResTimers[i] = new System.Timers.Timer();
                    InitResTimers[i].Interval = Configure.DEF_TIMER_FOR_INIT_RESPONSE;
                    InitResTimers[i].Elapsed += new System.Timers.ElapsedEventHandler(OnWaitingInitResponse_Timer);
                }

                //FaceVerifyThread
                mFaceVerifyThread = new FaceVerifyThread(thisThreadRcvQueue, thisThreadEvent);
                // On this path the FaceVerify request goes first, and the connection-process
                // request follows straight after it. The normal path sends the connection request
                // last instead.
                sendFaceVerifyThread(sendMsg);
                ReaderLog.Info("FaceVerifyThread Init Req");
                // Each worker's timer starts only after its request is sent. F0001 stops the timer
                // when that worker replies, so a timer that elapses means no reply came within
                // DEF_TIMER_FOR_INIT_RESPONSE.
                InitResTimers[(int)CommConst.ThreadID.FACEVERIFY_THREAD].Start();
                ReaderLog.Info(string.Format(string.Format("InitResTimers Start for Thread ID = {0}", CommConst.ThreadID.FACEVERIFY_THREAD)));

                // The connection process gets no InitResTimers entry. Its reply is handled by the
                // CONNECTION_THREAD case in F0001, which stops ConnectionProcessSendTimer instead.
                sendConnectionProcess(sendMsg, true);
                ReaderLog.Info("ConnectionProcess Init Req");

                //DisplayThread
                mDisplayThread = new DisplayControl.DisplayThread(thisThreadRcvQueue, thisThreadEvent, _mSubWindow);
                // mDisplayThread must exist before the face-camera thread is built, because that
                // constructor receives it cast to IDisplayFacePreview.
                sendDisplayThread(sendMsg);
                ReaderLog.Info("DisplayThread Init Req");
                InitResTimers[(int)CommConst.ThreadID.DISPLAY_THREAD].Start();
                ReaderLog.Info(string.Format(string.Format("InitResTimers Start for Thread ID = {0}", CommConst.ThreadID.DISPLAY_THREAD)));

                //FaceCameraThread
                mFaceCameraThread = new FaceCameraThread(thisThreadRcvQueue, thisThreadEvent, (DisplayFacePreview)mDisplayThread);
                sendFaceCameraThread(sendMsg);
                ReaderLog.Info("FaceCameraThread Init Req");
                InitResTimers[(int)CommConst.ThreadID.FACECAMERA_THREAD].Start();
                ReaderLog.Info(string.Format(string.Format("InitResTimers Start for Thread ID = {0}", CommConst.ThreadID.FACECAMERA_THREAD)));

                //MNCCameraThread
                mMNCCameraThread = new MNCCameraThread(thisThreadRcvQueue, thisThreadEvent, null);
                // The MNCCamera reply is tracked under the OCRCAMERA_THREAD index, which is the
                // timer started next.
                sendMNCCameraThread(sendMsg);
                ReaderLog.Info("OcrInit.Start");
                InitResTimers[(int)CommConst.ThreadID.OCRCAMERA_THREAD].Start();
                ReaderLog.Info(string.Format(string.Format("InitResTimers Start for Thread ID = {0}", CommConst.ThreadID.OCRCAMERA_THREAD)));

                //OCR照合スコア閾値設定
                //新世代DB/CIS版取得する
                ocrOkThreshold = Configure.DEF_OCR_KEY_MATCH_THRESHOLD;
                ReaderLog.Info("Setting Value OcrKeyMatchThreshold = {0}", ocrOkThreshold);
                // The configured value is raised by one and then floored at 1. For example, 3
                // becomes 4, 0 becomes 1, and -5 becomes -4 and is then clamped to 1.
                ocrOkThreshold++;
                if (ocrOkThreshold <= 0)
                {
                    ocrOkThreshold = 1;
                }

                //OCRNG閾値設定
                //新世代DB/CIS版取得する
                ocrNgThreshold = Configure.DEF_OCR_NG_THRESHOLD;
                // The NG threshold is taken as configured, with no adjustment or lower bound.
                ReaderLog.Info("Setting Value OcrNGThreshold = {0}", ocrNgThreshold);

                // Face authentication is disabled only on this camera-fault path. Worker threads
                // are still started so the rest of the unit can initialise.
                FAEnabledFlag = false;
                initBuzzerOnTimer();

            }
            else
            {

                // All devices are valid on this path. It builds the same timers and workers as the
                // camera-fault branch, but in a different order and with a pause.
                sendMsg.setMsgHead(CommMessage.DEF_MSGID_INIT_REQ);

                ReaderLog.Info("Set WaitingInitResponseTimer. Interval:{0} ", Configure.DEF_TIMER_FOR_INIT_RESPONSE);
                //タイマーの作成
                for (int i = 0; i < Enum.GetValues(typeof(CommConst.ThreadID)).Cast<int>().Max(); i++)
                {
                    InitResTimers[i] = new System.Timers.Timer();
                    InitResTimers[i].Interval = Configure.DEF_TIMER_FOR_INIT_RESPONSE;
                    InitResTimers[i].Elapsed += new System.Timers.ElapsedEventHandler(OnWaitingInitResponse_Timer);
                }

                //FaceVerifyThread
                mFaceVerifyThread = new FaceVerifyThread(thisThreadRcvQueue, thisThreadEvent);
                sendFaceVerifyThread(sendMsg);
                ReaderLog.Info("FaceVerifyThread Init Req");
                InitResTimers[(int)CommConst.ThreadID.FACEVERIFY_THREAD].Start();
                ReaderLog.Info(string.Format(string.Format("InitResTimers Start for Thread ID = {0}", CommConst.ThreadID.FACEVERIFY_THREAD)));

                //DisplayThread
                mDisplayThread = new DisplayControl.DisplayThread(thisThreadRcvQueue, thisThreadEvent, _mSubWindow);
                sendDisplayThread(sendMsg);
                ReaderLog.Info("DisplayThread Init Req");
                InitResTimers[(int)CommConst.ThreadID.DISPLAY_THREAD].Start();
                ReaderLog.Info(string.Format(string.Format("InitResTimers Start for Thread ID = {0}", CommConst.ThreadID.DISPLAY_THREAD)));

                //FaceCameraThread
                mFaceCameraThread = new FaceCameraThread(thisThreadRcvQueue, thisThreadEvent, (DisplayFacePreview)mDisplayThread);
                sendFaceCameraThread(sendMsg);
                ReaderLog.Info("FaceCameraThread Init Req");
                InitResTimers[(int)CommConst.ThreadID.FACECAMERA_THREAD].Start();
                ReaderLog.Info(string.Format(string.Format("InitResTimers Start for Thread ID = {0}", CommConst.ThreadID.FACECAMERA_THREAD)));


                // This blocks the calling thread for five seconds before the MNCCamera request.
                // The three timers already started keep running during the pause, so the sleep
                // counts against their reply timeouts.
                Thread.Sleep(5000);

                //MNCCameraThread
                mMNCCameraThread = new MNCCameraThread(thisThreadRcvQueue, thisThreadEvent, null);
                sendMNCCameraThread(sendMsg);
                ReaderLog.Info("OcrInit.Start");
                InitResTimers[(int)CommConst.ThreadID.OCRCAMERA_THREAD].Start();
                ReaderLog.Info(string.Format(string.Format("InitResTimers Start for Thread ID = {0}", CommConst.ThreadID.OCRCAMERA_THREAD)));

                // Here the connection-process init request is sent only after every worker's
                // request.
                sendConnectionProcess(sendMsg, true);
                ReaderLog.Info("ConnectionProcess Init Req");

                //OCR照合スコア閾値設定
                //新世代DB/CIS版取得する
                ocrOkThreshold = Configure.DEF_OCR_KEY_MATCH_THRESHOLD;
                // The same threshold adjustment as in the camera-fault branch applies. For
                // example, 3 becomes 4, and any result of 0 or below becomes 1.
                ReaderLog.Info("Setting Value OcrKeyMatchThreshold = {0}", ocrOkThreshold);
                ocrOkThreshold++;
                if (ocrOkThreshold <= 0)
                {
                    ocrOkThreshold = 1;
                }

                //OCRNG閾値設定
                //新世代DB/CIS版取得する
                ocrNgThreshold = Configure.DEF_OCR_NG_THRESHOLD;
                ReaderLog.Info("Setting Value OcrNGThreshold = {0}", ocrNgThreshold);

                // A failure to set the NFC indicator does not stop start-up. It only posts an
                // error message to the main thread's own queue, which handles it later.
                if (!fAHardwareThread.SetNFCIndicator(0x00, 0x00, 0x00))
                {
                    ReaderLog.Warn("SetNFCIndicator Failed.");
                    CommMessage ngMsg = new CommMessage();
                    msgErrorMsgReq dataSetNFCIndicatorFail;
                    dataSetNFCIndicatorFail = new msgErrorMsgReq();
                    // The error is tagged MAIN_THREAD with code, type and subtype NONE. The branch
                    // number set below is what tells this failure apart from the rear-indicator
                    // failure in F0001.
                    dataSetNFCIndicatorFail.threadID = CommConst.ThreadID.MAIN_THREAD;
                    dataSetNFCIndicatorFail.errorCode = CommConst.DEF_ERROR_CODE.NONE;
                    dataSetNFCIndicatorFail.errorType = CommConst.DEF_ERROR_TYPE.NONE;
                    dataSetNFCIndicatorFail.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.NONE;
                    dataSetNFCIndicatorFail.errorBranchNo = "013";
                    dataSetNFCIndicatorFail.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907;

                    ngMsg.setMsgBody(dataSetNFCIndicatorFail);
                    // sendMessage queues the error rather than handling it inline, so start-up
                    // continues to the buzzer check and the message clearing below.
                    sendMessage(ngMsg);
                    ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", ngMsg.head.messageID);
                }

                //ブザー通知チェック
                initBuzzerOnTimer();

                //エラー解除
                //取得失敗
                ClearMainWindowMessage();
                //デバイス接続異常
                ClearSubWindowMessage();
            }

            // This runs on every path that did not return early: the reader-recovery path and both
            // thread start-up paths.
            fAHardwareThread.BLEDSwitchControl(); //テスト用表裏切り替え

            return 0; // 処理続行

        }

        /// <summary>
        /// Handles one init reply from a worker or from the connection process. Replies may arrive
        /// in any order. Each call records the sender, acts on an NG result, and checks whether
        /// every sender has now replied. It returns 0 on every path.
        /// </summary>
        internal int F0001(/* @NotNull */ in DEF_MEVT evt, /* @NotNull */ in CommMessage msg)
        {
            ReaderLog.Info("F0001  Execute");

            msgInitMsgRes data;
            data = new msgInitMsgRes();

            // The body is copied into a fresh msgInitMsgRes. threadID picks the bookkeeping path,
            // and msgBodyInitRsp carries the OK or NG result tested after the switch.
            msg.getMsgBody(ref data);

            UInt32 res = data.msgBodyInitRsp;

            switch (data.threadID)
            {
                case CommConst.ThreadID.DISPLAY_THREAD:
                    // InitFlg is indexed by the raw threadID, while InitResSuccessFlgs further
                    // down uses threadID - 1. Both arrays must be sized for the largest ID.
                    InitFlg[(int)data.threadID] = true;
                    ReaderLog.Info(string.Format(string.Format("Init Res From Thread ID = {0}", data.threadID)));
                    // Stopping the timer here keeps OnWaitingInitResponse_Timer from firing for a
                    // worker that has already replied, whether the reply was OK or NG.
                    InitResTimers[(int)data.threadID].Stop();
                    ReaderLog.Info(string.Format(string.Format("InitResTimers Stop for Thread ID = {0}", data.threadID)));
                    break;
                case CommConst.ThreadID.FACECAMERA_THREAD:
                    InitFlg[(int)data.threadID] = true;
                    ReaderLog.Info(string.Format(string.Format("Init Res From Thread ID = {0}", data.threadID)));
                    InitResTimers[(int)data.threadID].Stop();
                    ReaderLog.Info(string.Format(string.Format("InitResTimers Stop for Thread ID = {0}", data.threadID)));
                    break;
                case CommConst.ThreadID.FACEVERIFY_THREAD:
                    InitFlg[(int)data.threadID] = true;
                    ReaderLog.Info(string.Format(string.Format("Init Res From Thread ID = {0}", data.threadID)));
                    InitResTimers[(int)data.threadID].Stop();
                    ReaderLog.Info(string.Format(string.Format("InitResTimers Stop for Thread ID = {0}", data.threadID)));
                    break;
                case CommConst.ThreadID.OCRCAMERA_THREAD:
                    InitFlg[(int)data.threadID] = true;
                    ReaderLog.Info(string.Format(string.Format("Init Res From Thread ID = {0}", data.threadID)));
                    InitResTimers[(int)data.threadID].Stop();
                    ReaderLog.Info(string.Format(string.Format("InitResTimers Stop for Thread ID = {0}", data.threadID)));
                    break;
                case CommConst.ThreadID.CONNECTION_THREAD:
                    // The connection reply also carries the viewing and usage flags. They are
                    // copied into fields before CheckDispFlg reads them.
                    InitFlg[(int)CommConst.ThreadID.CONNECTION_THREAD] = true;
                    ReaderLog.Info(string.Format(string.Format("Init Res From Thread ID = {0}", data.threadID)));

                    // 閲覧禁止フラグ、HP指定フラグ、傷病名告知フラグ、診断書記載医薬品閲覧フラグをそれぞれプロパティにセット
                    mPharmDispFlg = data.pharmDispFlg;
                    mHealthDispFlg = data.healthDispFlg;
                    mDiseasesDispFlg = data.diseasesDispFlg;
                    mDiagnosisDispFlg = data.diagnosisDispFlg;
                    mIssuanceFormDispFlg = data.issuanceFormDispFlg;
                    mReceptionDispFlg = data.receptionDispFlg;
                    mOperationDispFlg = data.operationDispFlg;
                    mCISUsageFlg = data.cisUsageFlg;
                    mSPUsageFlg = data.spUsageFlg;
                    mPasscodeSetFlg = data.passcodeSetFlg;
                    mPairingSetFlg = data.pairingSetFlg;
                    // Enum.ToObject does not validate its input. An unknown medicalCode becomes an
                    // undefined enum value, which CheckDispFlg treats as anything other than
                    // DISPENSING.
                    mMedicalCode = (CommConst.DEF_LIST_OF_MEDICAL_CODES)Enum.ToObject(typeof(CommConst.DEF_LIST_OF_MEDICAL_CODES), data.medicalCode);

                    ReaderLog.Info(
                        string.Format("pharmDispFlg:{0}, healthDispFlg:{1}, diseasesDispFlg:{2}, ", mPharmDispFlg, mHealthDispFlg, mDiseasesDispFlg) +
                        string.Format("diagnosisDispFlg:{0}, issuanceFormDispFlg:{1}, receptionDispFlg:{2}, ", mDiagnosisDispFlg, mIssuanceFormDispFlg, mReceptionDispFlg) +
                        string.Format("operationDispFlg:{0}, cisUsageFlg:{1}, spUsageFlg:{2}, passcodeSetFlg:{3}, ", mOperationDispFlg, mCISUsageFlg, mSPUsageFlg, mPasscodeSetFlg) + 
                        string.Format("pairingSetFlg:{0}, medicalCode:{1}({2})", mPairingSetFlg, mMedicalCode, data.medicalCode)
                    );
                    // 閲覧禁止フラグと電子処方箋対応可否情報（発行フラグ、受付フラグ、保険医療機関コード）の系統チェックを行う
                    CheckDispFlg(data);

                    // errorDetail holds the library's return code in decimal (013), so the code is
                    // compared as a number, as it is parsed further down.
                    if (data.errorDetail == $"{(uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCES_ABOUT_TO_EXPIRE}")
                    {
                        // The expiry warning goes to both windows but does not stop start-up; the
                        // reply is still handled as a normal connection response.
                        _mWindow.setErrorMessage(Configure.DEF_EXPIRATION_DATE_APPROACHING_MESSAGE);
                        _mSubWindow.setErrorMessage(Configure.DEF_EXPIRATION_DATE_APPROACHING_MESSAGE);
                    }

                    // This case runs before the NG test below, so ConnectionProcessSendTimer stops
                    // and RotationTimer starts even when the connection process reported NG.
                    ConnectionProcessSendTimer.Stop();
                    ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");

                    RotationTimer.Start();
                    break;
                default:
                    // An unexpected threadID sets no flag and stops no timer, but its result still
                    // goes through the NG and success handling below.
                    ReaderLog.Warn(string.Format("Unexpected Error:ThreadID:{0}", data.threadID));
                    break;
            }

            // Only the exact NG code counts as failure. Any other value, including
            // SUCCES_ABOUT_TO_EXPIRE, takes the success branch.
            if ((UInt32)CommConst.DEF_CONNECTION_RESULT_CODE.NG == res)
            {
                ReaderLog.Info(string.Format("Init Failure. ThreadID = {0}", data.threadID));

                if (data.threadID == CommConst.ThreadID.CONNECTION_THREAD)
                {
                    CommMessage sendMsg = new CommMessage();
                    msgErrorMsgReq dataErrorReq;
                    dataErrorReq = new msgErrorMsgReq();

                    dataErrorReq.threadID = data.threadID;
                    dataErrorReq.errorCode = data.errorCode;
                    UInt32 errResCode = 0;

                    ReaderLog.Info("Onshikaku Lib Ret code = " + data.errorDetail);

                    // TryParse returns false for null, empty, negative, non-numeric or too-large
                    // text. In that case the detailed mapping is skipped and a general error is
                    // sent.
                    if (UInt32.TryParse(data.errorDetail, out errResCode))
                    {

                        // The message code, branch number and connection result are all derived
                        // from the same parsed library code. The error type comes from the reply's
                        // errorCode instead.
                        dataErrorReq.errorMessageCode = CommConst.getOnshiAuthNoPINResCode2MessageCode((CommConst.DEF_CONNECTION_RESULT_CODE)errResCode);
                        dataErrorReq.errorType = CommConst.getErrorCode2ErrorType(data.errorCode);
                        dataErrorReq.errorBranchNo = CommConst.getOnshiAuthResCode2BranchNo((CommConst.DEF_CONNECTION_RESULT_CODE)errResCode);
                        dataErrorReq.connectionResultCode = (CommConst.DEF_CONNECTION_RESULT_CODE)errResCode;

                        sendMsg.setMsgBody(dataErrorReq);
                        sendMessage(sendMsg);
                        ReaderLog.Info(string.Format("sendMessage to Mainthread. MessageID:{0}", sendMsg.head.messageID));
                    }
                    else
                    {
                        ReaderLog.Error("Onshikaku Lib Ret code conversion Error");
                        sendGeneralError();
                    }
                }
                else
                {
                    CommMessage sendMsg = new CommMessage();

                    msgErrorMsgReq dataErrorReq;
                    dataErrorReq = new msgErrorMsgReq();
                    dataErrorReq.threadID = data.threadID;
                    dataErrorReq.errorCode = data.errorCode;
                    // Worker failures use the generic mapping from errorCode plus a fixed AP
                    // subtype. The branch number chosen below identifies which worker failed.
                    dataErrorReq.errorMessageCode = CommConst.getErrorCode2ErrorMsgCode(data.errorCode);
                    dataErrorReq.errorType = CommConst.getErrorCode2ErrorType(data.errorCode);
                    dataErrorReq.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.AP;
                    switch (data.threadID)
                    {
                        case CommConst.ThreadID.DISPLAY_THREAD:
                            dataErrorReq.errorBranchNo = "002";
                            break;
                        case CommConst.ThreadID.FACECAMERA_THREAD:
                            dataErrorReq.errorBranchNo = "003";
                            break;
                        case CommConst.ThreadID.FACEVERIFY_THREAD:
                            dataErrorReq.errorBranchNo = "004";
                            break;
                        case CommConst.ThreadID.OCRCAMERA_THREAD:
                            dataErrorReq.errorBranchNo = "005";
                            break;
                        default:
                            dataErrorReq.errorBranchNo = "999";
                            break;
                    }

                    sendMsg.setMsgBody(dataErrorReq);
                    sendMessage(sendMsg);
                    ReaderLog.Info(string.Format("sendMessage to Mainthread. MessageID:{0}", sendMsg.head.messageID));
                }
            }
            else
            {
                ReaderLog.Info(string.Format("Init Success. ThreadID = {0}", data.threadID));
                // This assumes threadID is at least 1. A DISPLAY_THREAD reply, for example, lands
                // at index (int)DISPLAY_THREAD - 1.
                InitResSuccessFlgs[(int)data.threadID - 1] = true;

                if (data.threadID == CommConst.ThreadID.DISPLAY_THREAD) {
                    // The brightness button is enabled only after the display worker reports
                    // success. Dispatcher.Invoke runs the change on the control's own UI thread,
                    // which WPF requires.
                    _mWindow.AdminWindowControlMain.Dispatcher.Invoke(() => _mWindow.AdminWindowControlMain.settingBrightnessBtn.IsEnabled = true);
                }
               
            }

            bool initAllFin = true;

            // Index 0 is skipped, so completion depends only on entries 1 to InitFlg.Length - 1.
            // Each missing one is logged, not just the first.
            for (int i = 1; i < InitFlg.Length; i++)
            {
                if (InitFlg[i] != true)
                {
                    ReaderLog.Info(string.Format("Uninitialized Thread flg = {0}, i = {1}", (CommConst.ThreadID)i, i));
                    initAllFin = false;
                }
            }

            // This runs on every reply, not only the last. It brings every process named
            // FaceAuthReader to the foreground.
            Process[] ps = Process.GetProcessesByName("FaceAuthReader");
            foreach (Process p in ps)
            {
                ReaderLog.Info("Set Foreground FaceAuthReader");
                SetForegroundWindowByProcessId((uint)p.Id);
            }

            // This requires that every sender has replied, not that all succeeded. The threshold
            // init and the mode-check request to the connection process go out even if some
            // replies were NG.
            if (initAllFin)
            {
                FaceVerificationThreshodInit();

                CommMessage sendMsg = new CommMessage();
                sendMsg.setMsgHead(CommMessage.DEF_MSGID_CHECK_MODE_REQ);
                sendConnectionProcess(sendMsg, true);

                // The scan stops at the first unsuccessful entry, so only that one is logged.
                bool allSuccess = true;
                //初期化完了
                for (int i = 0; i < InitResSuccessFlgs.Length; i++)
                {
                    if (InitResSuccessFlgs[i] == false)
                    {
                        ReaderLog.Info(string.Format("Init Result ThreadID = {0}, SuccessFlg = {1}", (CommConst.ThreadID)(i + 1), InitResSuccessFlgs[i]));
                        allSuccess = false;
                        break;
                    }
                }

                // SetRearIndicator is called only when every init succeeded, because &&
                // short-circuits. A false return is reported, not retried.
                if (allSuccess && !fAHardwareThread.SetRearIndicator(Configure.DEF_BACKLIGHT_IDLE_B, Configure.DEF_BACKLIGHT_IDLE_G, Configure.DEF_BACKLIGHT_IDLE_R))
                {
                    ReaderLog.Warn("SetRearIndicator Failed.");
                    CommMessage ngMsg = new CommMessage();
                    msgErrorMsgReq dataSetRearIndicatorFail;
                    dataSetRearIndicatorFail = new msgErrorMsgReq();
                    dataSetRearIndicatorFail.threadID = CommConst.ThreadID.MAIN_THREAD;
                    dataSetRearIndicatorFail.errorCode = CommConst.DEF_ERROR_CODE.NONE;
                    dataSetRearIndicatorFail.errorType = CommConst.DEF_ERROR_TYPE.NONE;
                    dataSetRearIndicatorFail.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.NONE;
                    // This branch number separates a rear-indicator failure from the NFC-indicator
                    // failure posted by F0029.
                    dataSetRearIndicatorFail.errorBranchNo = "012";
                    dataSetRearIndicatorFail.errorMessageCode = CommConst.DEF_ERROR_MESSAGE_CODE.CODExxx907;

                    ngMsg.setMsgBody(dataSetRearIndicatorFail);
                    sendMessage(ngMsg);
                    ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", ngMsg.head.messageID);
                }
            }

            return 0; // 処理続行

        }

        /// <summary>
        /// 閲覧禁止フラグと電子処方箋対応可否情報の系統チェックを行う
        /// </summary>
        /// <param name="msg"></param>
        private void CheckDispFlg(msgInitMsgRes msg)
        {
            // 診断書記載医薬品閲覧フラグが１（閲覧OK）かつ、閲覧禁止フラグが１（閲覧OK）以外の組み合わせは不可。
            if (mDiagnosisDispFlg && !mPharmDispFlg)
            {
                // This check is independent of the prescription check below. One call can post two
                // errors when both combinations are invalid.
                ReaderLog.Error("閲覧同意確認の有無フラグ組み合わせ異常");
                CommMessage ngMsg = new CommMessage();
                msgErrorMsgReq dataSetRearIndicatorFail;
                dataSetRearIndicatorFail = new msgErrorMsgReq();
                dataSetRearIndicatorFail.threadID = CommConst.ThreadID.CONNECTION_THREAD;
                dataSetRearIndicatorFail.errorCode = CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR;
                dataSetRearIndicatorFail.errorType = CommConst.DEF_ERROR_TYPE.NONE;
                dataSetRearIndicatorFail.errorMessageCode = CommConst.getErrorCode2ErrorMsgCode(CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR);
                dataSetRearIndicatorFail.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.ON;
                dataSetRearIndicatorFail.errorBranchNo = "001";

                ngMsg.setMsgBody(dataSetRearIndicatorFail);
                sendMessage(ngMsg);
                ReaderLog.Info("sendMessage to Mainthread. MessageID:{0}", ngMsg.head.messageID);

            }

            // 発行フラグ１（可）、受付フラグ０（否）、医療機関等系統コードが麻薬使用以外の場合
            if (mIssuanceFormDispFlg && !mReceptionDispFlg && mMedicalCode != CommConst.DEF_LIST_OF_MEDICAL_CODES.DISPENSING)
            {
                // Issuance allowed, reception not allowed and a non-DISPENSING code gives
                // NO_E_PRESCRIPTION_EP. The same flags with DISPENSING fall through to the final
                // else.
                this.mPrescriptionExecutionFlg = CommConst.DEF_INSTITUTION_CODE.NO_E_PRESCRIPTION_EP;
            }
            // 発行フラグ０（否）、受付フラグ１（可）の場合
            else if (!mIssuanceFormDispFlg && mReceptionDispFlg)
            {
                // Reception-only maps to PHARMACY_COMPATIBLE_EP whatever the medical code.
                this.mPrescriptionExecutionFlg = CommConst.DEF_INSTITUTION_CODE.PHARMACY_COMPATIBLE_EP;
            }
            // 発行フラグ０（否）、受付フラグ０（否）の場合
            else if (!mIssuanceFormDispFlg && !mReceptionDispFlg)
            {
                // With both flags off, the medical code decides. DISPENSING gives
                // NO_E_PRESCRIPTION_PH; any other value, including an undefined one, gives
                // MEDICAL_COMPATIBLE_EP.
                this.mPrescriptionExecutionFlg =
                    // 医療機関等系統コードが麻薬使用か否かで切り替える
                    (mMedicalCode == CommConst.DEF_LIST_OF_MEDICAL_CODES.DISPENSING) ?
                    CommConst.DEF_INSTITUTION_CODE.NO_E_PRESCRIPTION_PH :
                    CommConst.DEF_INSTITUTION_CODE.MEDICAL_COMPATIBLE_EP;
            }
            else // 規定しない組み合わせ
            {
                // This is reached when both flags are set, or when issuance is on, reception is
                // off and the code is DISPENSING. mPrescriptionExecutionFlg is not assigned in
                // this case and keeps its previous value.
                ReaderLog.Error(String.Format("電子処方箋対応フラグ組み合わせ異常: IssuanceFormDispFlg={0}, ReceptionDispFlg={1}, MedicalCode={2}",
                        mIssuanceFormDispFlg, mReceptionDispFlg, mMedicalCode));
                CommMessage ngMsg = new CommMessage();
                msgErrorMsgReq dataSetRearIndicatorFail;
                dataSetRearIndicatorFail = new msgErrorMsgReq();
                dataSetRearIndicatorFail.threadID = CommConst.ThreadID.CONNECTION_THREAD;
                dataSetRearIndicatorFail.errorCode = CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR;
                dataSetRearIndicatorFail.errorType = CommConst.DEF_ERROR_TYPE.NONE;
                dataSetRearIndicatorFail.errorMessageCode = CommConst.getErrorCode2ErrorMsgCode(CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR);
                dataSetRearIndicatorFail.errorSubtype = CommConst.DEF_ERROR_SUBTYPE.ON;
                // Both combination errors in this method post the same ONSHI_LIB_ERROR payload
                // under CONNECTION_THREAD. Only the log line tells them apart.
                dataSetRearIndicatorFail.errorBranchNo = "001";

                ngMsg.setMsgBody(dataSetRearIndicatorFail);
                sendMessage(ngMsg);
                ReaderLog.Info(string.Format("sendMessage to Mainthread. MessageID:{0}", ngMsg.head.messageID));
            }
        }


    }
}
