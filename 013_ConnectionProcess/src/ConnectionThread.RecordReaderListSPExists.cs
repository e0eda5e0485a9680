/*
 * Handles three requests on the connection thread. Each handler calls CancelRunningTask, starts
 * its work on a background task kept in mExecuteTask and returns 0 at once; the result reaches the
 * main thread later through sendMsg4MainThread. F0011 lists the card readers and sets the state to
 * S_02 or S_00 depending on the configured pair reader. F0212 runs CheckSP with a renewable
 * cancellation token. F0008 sends the result notification through CallRecordInsuranceAsync and
 * then clears the shared identifier and staff ID. In debug mode each library call is replaced by a
 * configured result, unless that value equals ONSHI_AUTH_DEBUG_COMBINED_TEST.
 */
using System.Windows.Forms;
using EvdeLio;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;
using OnshiAuth;
using ConnectionProcess.DataModel;
using System.Security.Cryptography;
using System.Security.Policy;




namespace ConnectionProcess
{
	internal partial class ConnectionThread :
		IDisposable
	{
		//==========振る舞い定義群================================================= 

		//********************************************
		//21）資格確認結果通知処理（本体）要求
		//********************************************
		internal int F0008(in DEF_MEVT evt, in CommMessage msg)
		{
			ReaderLog.Info("[F0008] execute.");
			try
			{
				//先行して動いているSPがあれば停止させる
				CancelRunningTask();

				//S_00,S_01 以外の共通メッセージが来たら、ステータスを返却先に戻してから対応する
				if (this.state == DEF_STATE.S_02)
				{
					// S_02 is the state F0011 sets when it finds a separate pair reader; it is
					// moved back to S_00 before this request is handled.
					DEF_STATE nextState = DEF_STATE.S_00;
					changeStatus(nextState);
				}

				msgRecordInsuranceAsyncReq reqBody = new msgRecordInsuranceAsyncReq();
				// The body is decoded here, before Task.Run, so the background lambda works on an
				// already filled reqBody.
				msg.getMsgBody(ref reqBody);

				//非同期で資格確認結果通知（本体）メソッド呼出
				mExecuteTask = Task.Run(async () =>
				{
					CommMessage sendMsg = new CommMessage();
					msgRecordInsuranceAsyncRes msgRes = new msgRecordInsuranceAsyncRes();
					OnshiAuthResult ret = new OnshiAuthResult();

					if (reqBody.needEndCheckSPFlg == true){
						
						// With debug mode off, the real EndCheckSP is called on the own reader and
						// the pair reader.
						if(mOnshiAuthDebugMode == false)
						{
							ret.RetCode = OnshiAuthApi.EndCheckSP(mReaderName, mPairReaderName);
						}
						else
						{
							// In debug mode the configured result is used instead, and the real
							// call is made only when that value equals the combined-test value.
							ret.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_ENDCHECKSP_RESULT;
							if(ret.RetCode == Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST) 
							{
								ReaderLog.Debug("<!>Combined Test Mode. OnshiAuthApi.EndCheckSP() Call.");
								ret.RetCode = OnshiAuthApi.EndCheckSP(mReaderName, mPairReaderName);
							}
						}
						// The code is logged as eight hex digits; a code of 7 appears as
						// 0x00000007.
						ReaderLog.Info("[OnshiAuth] EndCheckSP retCode = " + String.Format("0x" + ret.RetCode.ToString("x8")));
						// Codes 0 and 7 are accepted. Any other code sends an error to the main
						// thread under tag "001", and processing then goes on to the notification
						// call.
						if (ret.RetCode != 0 && ret.RetCode != 7)
						{
							ReaderLog.Info("[OnshiAuth] EndCheckSP Not Success");
							sendErrorForMain(
								CommConst.DEF_ERROR_CODE.ONSHI_LIB_ERROR,
								CommConst.getOnshiAuthSPResCode2MessageCode((CommConst.DEF_CONNECTION_RESULT_CODE)ret.RetCode),
								(CommConst.DEF_CONNECTION_RESULT_CODE)ret.RetCode,
								"001"
							);
						}
					}

					//処方箋発行形態
					string prescriptionIssuanceInfo001 = reqBody.prescriptionIssuanceForm;
					// A null or empty issuance form is sent as "0".
					if (string.IsNullOrEmpty(prescriptionIssuanceInfo001))
					{
						prescriptionIssuanceInfo001 = "0";
					}

					//選択した処方箋
					mSelectedPrescriptions = new string[] { };
					// Each selection field is reset to an empty array on every request, so
					// selections from an earlier request are not reused. Only non-empty lists are
					// copied.
					if (reqBody.selectedPrescriptions != null && reqBody.selectedPrescriptions.Count > 0)
					{
						mSelectedPrescriptions = reqBody.selectedPrescriptions.ToArray();
					}

					//選紹介状有無情報依頼対象選択情報 
					mSelectedReferral = new string[] { };
					if (reqBody.selectedReferral != null && reqBody.selectedReferral.Count > 0) {
						mSelectedReferral = reqBody.selectedReferral.ToArray();
					}

					//選択した医療費助成申請ID
					mSelectedMedicalExpenseSubsidy = new string[] { };
					if (reqBody.selectedSubsidyIDs != null && reqBody.selectedSubsidyIDs.Count > 0) {
						mSelectedMedicalExpenseSubsidy = reqBody.selectedSubsidyIDs.ToArray();
					}

					// mIdentifier must have been set before this request. If it is empty, a
					// general error is sent and ret is returned without a response message; ret
					// then holds only an EndCheckSP code, if that call ran.
					if (string.IsNullOrEmpty(mIdentifier)) {
						sendGeneralErrorForMain();
						return ret;
					}

					// authType is cast to uint for the call.
					ret = await CallRecordInsuranceAsync(
						reqBody.limitConsFlg,
						reqBody.diseasesConsFlg,
						reqBody.healthConsFlg,
						reqBody.pharmConsFlg,
						reqBody.bioAuthResult,
						reqBody.diagnosisInfoConsFlg,
						reqBody.operationInfoConsFlg,
						prescriptionIssuanceInfo001,
						reqBody.publicExpenseInfoConsFlg,
						reqBody.verificationNumberB,
						reqBody.inclusiveConsentFlg,
						reqBody.consentInheritanceFlg,
						(uint)(reqBody.authType)
					);

					// The identifier and the staff ID are cleared after the call whatever its
					// result, so the next notification needs them set again.
					mIdentifier = string.Empty;
					ReaderLog.Info("[OnshiAuth] RecordInsuranceAsync InsuranceId Clear. InsuranceId:{0}", mIdentifier);
					//資格確認結果通知（本体）処理で使用後、クリアする
					mStaffID = string.Empty;
					ReaderLog.Info("[OnshiAuth] RecordInsuranceAsync StaffID Clear");

					// The library return code goes back to the main thread as the response error
					// code.
					msgRes.errorCode = (CommConst.DEF_CONNECTION_RESULT_CODE)ret.RetCode;

					sendMsg.setMsgBody(msgRes);
					sendMsg4MainThread(sendMsg);

					return ret;

				});
			}
			catch (Exception e)
			{
				ReaderLog.Error(string.Format("Error saving and writing validation and trail output request processing. messeage = {0}", e));
				sendGeneralErrorForMain();
			}
			// The return value does not reflect the background work, which reports only through
			// messages.
			return 0;
		}

		//********************************************
		//26）カードリーダー一覧取得要求
		//********************************************
		internal int F0011(in DEF_MEVT evt, in CommMessage msg)
		{
			ReaderLog.Info("F0011 Execute");
			try {
				CancelRunningTask();
				mExecuteTask = Task.Run(() =>
				{
					CommMessage sendMsg = new CommMessage();
					msgCardReaderListMsgRes msgRes = new msgCardReaderListMsgRes();
					OnshiAuthCardReaderList cardlist;
					// EndCheck is called first only in state S_01.
					if (state == DEF_STATE.S_01) {

						uint retCode = 0;
						if(mOnshiAuthDebugMode == false)
						{
							retCode = OnshiAuthApi.EndCheck(mReaderName);
						}
						else
						{
							retCode = Configure.ONSHI_AUTH_DEBUG_ENDCHECK_RESULT;
							if(retCode == Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST) 
							{
								ReaderLog.Debug("<!>Combined Test Mode. OnshiAuthApi.EndCheck() Call.");
								retCode = OnshiAuthApi.EndCheck(mReaderName);
							}
						}
						ReaderLog.Info("[OnshiAuth] EndCheck retCode = " + String.Format("0x" + retCode.ToString("x8")));
						// Codes 0 and 3 go on to the reader listing. Any other code is returned in
						// the response and the task stops, leaving the state unchanged.
						switch (retCode)
						{
							case 0:
							case 3:
								break;
							default:
								msgRes.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)retCode;
								sendMsg.setMsgBody(msgRes);
								sendMsg4MainThread(sendMsg);
								return;
						}

					}
					// If the listing fails, the response carries its RetCode and the state is not
					// changed.
					cardlist = OnshiAuthApi.GetCardReaderList();

					ReaderLog.Info("[OnshiAuth] GetCardReaderList retCode = " + string.Format("0x" + cardlist.RetCode.ToString("x8")));
					if (cardlist.RetCode == 0) {
						mPairReaderRegName = Configure.DEF_PAIR_CARDREADER_DEVICE_NAME;

						// The Info JSON is turned into the reader list. If the result is null, no
						// reader matches and isConnect stays false.
						OnshiAuthCardReaderListResponse cardInfo
							= (OnshiAuthCardReaderListResponse)EvdeLio.CommConvert.GetObjectFromJson(cardlist.Info, typeof(OnshiAuthCardReaderListResponse));
						//カードリーダーの比較
						msgRes.isConnect = false;

						if (cardInfo != null)
						{
							foreach (var cardReaderInfo in cardInfo.cardReaderList)
							{
								ReaderLog.Info("Reader id:{0}", cardReaderInfo.id);

								// A reader matches only by a name equal to the configured pair
								// device name. isConnect is true only if the own reader has a
								// different name. If several entries match, the last one decides.
								if (cardReaderInfo.name == mPairReaderRegName) {
									mPairReaderName = cardReaderInfo.name;
									msgRes.isConnect = mPairReaderName != mReaderName;
								}
							}
						}
						ReaderLog.Info("CardReader Pairing Flg : {0}", msgRes.isConnect);

						// A successful listing always changes state: S_02 when paired, otherwise
						// S_00.
						if (msgRes.isConnect) {
							ReaderLog.Info("CardReaderName Matched. ID:{0}", mPairReaderRegName);
							DEF_STATE nextState = DEF_STATE.S_02;
							changeStatus(nextState);
						} else
                        {
							ReaderLog.Info("CardReaderID No Match.");
							DEF_STATE nextState = DEF_STATE.S_00;
							changeStatus(nextState);
						}
					} else
					{
						msgRes.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)cardlist.RetCode;
					}
					// Both the success and the failure responses are sent here.
					sendMsg.setMsgBody(msgRes);
					sendMsg4MainThread(sendMsg);
					return;
				});
			} catch (Exception e) {
				ReaderLog.Error(string.Format("Error saving and writing PIN no authentication first time request processing. messeage = {0}", e));
				sendGeneralErrorForMain();
			}
			return 0;
		}

		//********************************************
		//30）オンライン資格確認対象者照会（SPセレクト）処理要求
		//********************************************
		internal int F0212(in DEF_MEVT evt, in CommMessage msg)
		{
			ReaderLog.Info("F0212 Execute");
			try
			{
                //先行して動いているSPがあれば停止させる
                CancelRunningTask();

				msgSPExistsMsgReq msgBody = new msgSPExistsMsgReq();
				msg.getMsgBody(ref msgBody);

				mExecuteTask = Task.Run(() =>
				{
					CommMessage sendMsg = new CommMessage();
					msgSPExistsMsgRes msgRes = new msgSPExistsMsgRes();
					OnshiAuthResult ret = new OnshiAuthResult();

					// The cancellation source is renewed, so CheckSP gets a new token for this
					// call.
					mCancelToken.RenewBlockingCancellationTokenSource();
					if (mOnshiAuthDebugMode == false)
					{
						// CheckSP runs on its own task registered with mCancelToken, and .Result
						// blocks this worker until it returns.
						Task<uint> checkTask = Task.Run(() => { return OnshiAuthApi.CheckSP(mReaderName, mPairReaderName, msgBody.authType, null, mCancelToken.Token); });
						ret.RetCode = mCancelToken.RegisterTask(ref checkTask).Result;
					}
					else
					{
						ret.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_CHECKSP_RESULT;
						if (ret.RetCode == Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST) 
						{
							ReaderLog.Debug("<!>Combined Test Mode. OnshiAuthApi.CheckSP() Call.");
							Task<uint> checkTask = Task.Run(() => { return OnshiAuthApi.CheckSP(mReaderName, mPairReaderName, msgBody.authType, null, mCancelToken.Token); });
							ret.RetCode = mCancelToken.RegisterTask(ref checkTask).Result;
						}
					}
					ReaderLog.Info("[OnshiAuth] CheckSP retCode = " + String.Format("0x" + ret.RetCode.ToString("x8")));
					// SUCCESS_SP_SELECT and all other codes except FAILED_ALREAY_CHECK are
					// returned in retCode.
					if (ret.RetCode == (uint)OnshiAuthApi.DEF_RET_CODE.SUCCESS_SP_SELECT)
					{
						msgRes.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)ret.RetCode;
					} else if ((uint)OnshiAuthApi.DEF_RET_CODE.FAILED_ALREAY_CHECK == ret.RetCode) { 
						ReaderLog.Info("[OnshiAuth] CheckSP cancel");
						return;
					} else
					{
						msgRes.retCode = (CommConst.DEF_CONNECTION_RESULT_CODE)ret.RetCode;
					}
					sendMsg.setMsgBody(msgRes);
					sendMsg4MainThread(sendMsg);

					return;
				});
			}
			catch (Exception e)
			{
				ReaderLog.Error(string.Format("Error saving and writing PIN no authentication first time request processing. messeage = {0}", e));
				sendGeneralErrorForMain();
			}
			// The CheckSP outcome reaches the caller only through the message sent from the task.
			return 0;
		}
    }
}
