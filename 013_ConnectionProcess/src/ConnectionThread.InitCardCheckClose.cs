using System;
using System.Threading;
using System.Threading.Tasks;
using EvdeLio;
using OnshiAuth;

namespace ConnectionProcess
{
    partial class ConnectionThread : IDisposable
    {
        /// <summary>
        /// 初期化処理(F0000): ライブラリ初期化と初期化結果通知、成功時は利用規約の更新確認
        /// </summary>
        private async Task Execute()
        {
            // The returned result holds only the InitializeAsync code, so the terms check also
            // runs when a later initialization step has already sent a failure response. A
            // non-zero code means the failure response was sent inside the call.
            try
            {
                OnshiAuthResult result = await OnshiAuthInitializeAsync();
                if (result.RetCode == (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS)
                {
                    await termsUpdateCheck();
                }
            }
            catch (Exception e)
            {
                ReaderLog.Error(string.Format("Error in initialization process. messeage = {0}", e));
                // Exceptions from either step, including any that OnshiAuthInitializeAsync lets
                // through, end here as a general error to the main thread.
                sendGeneralErrorForMain();
            }
        }

        /// <summary>
        /// ICカード有無確認(F0001): カード挿入まで待ち(完了)、監視停止で取消される(中断)
        /// </summary>
        private async Task CompOrAbort()
        {
            try
            {
                CommMessage sendMsg = new CommMessage();
                msgICCardCheckMsgRes body = new msgICCardCheckMsgRes();
                mCancelToken.RenewBlockingCancellationTokenSource();
                uint retCode;
                if (!mOnshiAuthDebugMode)
                {
                    Task<uint> checkTask = Task.Run(() => OnshiAuthApi.CheckCard(mReaderName, null, mCancelToken.Token));
                    retCode = await mCancelToken.RegisterTask(ref checkTask);
                }
                else
                {
                    retCode = Configure.ONSHI_AUTH_DEBUG_CHECKCARD_RESULT;
                    if (retCode == Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST)
                    {
                        ReaderLog.Debug("<!>Combined Test Mode. OnshiAuthApi.CheckCard() Call.");
                        Task<uint> checkTask = Task.Run(() => OnshiAuthApi.CheckCard(mReaderName, null, mCancelToken.Token));
                        retCode = await mCancelToken.RegisterTask(ref checkTask);
                    }
                }
                ReaderLog.Info("[OnshiAuth] CheckCard retCode = {0}", string.Format("0x{0}", retCode.ToString("x8")));
                // A cancelled token ends the check even when the returned code is not the cancel
                // code. Nothing is sent to the main thread on either path.
                if (retCode == (uint)CommConst.DEF_CONNECTION_RESULT_CODE.CANCEL || mCancelToken.Token.IsCancellationRequested)
                {
                    // 監視停止・中断要求側が応答する
                    ReaderLog.Info("[OnshiAuth] CheckCard cancel");
                    return;
                }

                // This stays 0 unless the card is found, so a missing card is reported with a
                // trial count of 0.
                uint remainNumber = 0;
                if (retCode == (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS)
                {
                    uint remainRetCode;
                    if (!mOnshiAuthDebugMode)
                    {
                        remainRetCode = OnshiAuthApi.GetRemainingPinInputs(mReaderName, out remainNumber);
                    }
                    else
                    {
                        remainRetCode = Configure.ONSHI_AUTH_DEBUG_GETREMAININGPININPUTS_RESULT;
                        remainNumber = Configure.ONSHI_AUTH_DEBUG_GETREMAININGPININPUTS_REMAINNUMBER;
                    }
                    ReaderLog.Info("[OnshiAuth] GetRemainingPinInputs retCode = {0}, remainNumber = {1}", string.Format("0x{0}", remainRetCode.ToString("x8")), remainNumber);
                    bEjectDetectIC = false;
                    changeStatus(DEF_STATE.S_01);
                }
                // Any code other than success or cancel reaches the main thread with cardExist 0
                // and the raw code cast to the result enum.
                body.cardExist = retCode == (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS ? 1 : 0;
                body.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)retCode;
                body.cardPINTrialCount = (int)remainNumber;
                sendMsg.setMsgBody(body);
                sendMsg4MainThread(sendMsg);
            }
            catch (Exception e)
            {
                ReaderLog.Error(string.Format("Error in saving and writing IC card detection process. messeage = {0}", e));
                sendGeneralErrorForMain();
            }
        }

        /// <summary>
        /// オンライン資格確認ライブラリのセッションを閉じる
        /// </summary>
        private async Task CallOnshiAuthCloseAsync()
        {
            // In debug mode the library is not called, and 0 is logged as the close result.
            uint retCode = 0;
            if (!mOnshiAuthDebugMode)
            {
                retCode = await Task.Run(() => OnshiAuthApi.Close());
            }
            ReaderLog.Info("[OnshiAuth] Close retCode = {0}", string.Format("0x{0}", retCode.ToString("x8")));
        }
    }
}
