using EvdeLio;
using EvdeLio.ConstData;
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DisplayControl
{
    ///<summary>
    ///Class for mainWindow About The health-insurance-card-registration
    ///</summary>
    public partial class SubWindow : Window, ISubWindow

	{
		#region Field definitions for "III-Page Health_insurance_card-registration"
        /// <summary>
        /// Temporarily save the health insurance card registration information (for error processing)
        /// </summary>
        public int mInsCardRegistrationInfo = 0;

        /// <summary>
        /// Chance of displaying an error
        /// </summary>
        public int mErrSetDsp = 0;

        /// <summary>
        /// Wait for cancel flag
        /// </summary>
        public int mWaitBtnCancelFlg = 0;

        /// <summary>
        /// Error detect flag
        /// </summary>
        public int mErrDetectFlg = 0;

		/// <summary>
		/// Error detect flag_err=yes:0,err=no:1
		/// </summary>
		public int mErrRepeatFlg = 1;

		string mRegistExecutionDate = "";
		string mRegistExecutionTime = "";
		#endregion

		#region Method for health_insurance_card_registration_start
		/// <summary>
		/// Display the health insurance card registration START screen
		/// </summary>
		public void DispHealthInsuranceCardRegistrationStart(int type, int registCnt, int displayCnt, bool showButoon)
		{
			// The timer reset comes before the switch, so even a type that matches no case
			// restarts it.
			IMainView.tickTimerResetEvent();

			// Set for every type, including types the switch ignores.
			mCurrentMessage = "健康保険証の更新確認を行います。";
			FacilityLog.DebugSendWrite("Display_FFEN-03");
			switch (type)
			{
				// Type 0 switches to the page first, then writes the counts and the start button's
				// visibility.
				case 0:
					// Display the health insurance card registration START screen 1
					dispHealthInsuranceCardRegistrationStart();
					//title
					titleHealthInsuranceCardRegistrationStart(registCnt, displayCnt, showButoon);
					break;

				// Reached from ShowHealthInsuranceCardRegistrationPage type 150. Speech starts
				// before the announce balloon, and the start cancel button is swapped for the
				// registration cancel button.
				case 1:
					string[] message1 =
					{
						"挿入口の左側にある蓋を開け、右手側の溝から健康保険証のＩＣチップ面を上に向けた状態で差し込んでください。",
						"保険証をはさむように添えて蓋を閉じて、チップのある面を右手側にして機械に差し込んでください。"
					};
					// Kept in mColorMessage and also handed to the announce call.
					mColorMessage = message1;
					setSpeechPowerON(CdConst.STAGE_ID.vScCommonBalloon + "," + CdConst.MsgMovePage.HEALTH_INSURANCE_CARD_REGISTRATION_OfflineQualificationBtnNormal);

					//tweet
					dispHealthInsuranceCardRegistrationWaitingAnnounce(mColorMessage);

					dispHealthInsuranceCardRegistrationStartCancelButton(false);
					dispHealthInsuranceCardRegistrationRegistCancelButton(true);
					dispHealthInsuranceCardRegistrationCardReaderImage(CdConst.DISPLAY_SWITCH.ON);
					dispHealthInsuranceCardRegistrationBlueButton(true);
					break;
				// Reverses case 1: the reader image and blue button go off and the start button
				// comes back on.
				case 2:
					dispHealthInsuranceCardRegistrationCardReaderImage(CdConst.DISPLAY_SWITCH.OFF);
					dispHealthInsuranceCardRegistrationBlueButton(false);
					dispHealthInsuranceCardRegistrationStartButton(true);
					break;
			}
		}

		#endregion Method for health_insurance_card_registration_start

		#region Methods for health_insurance_card-registration_enter_your_information
		/// <summary>
		/// Display the health insurance card registration read screen
		/// </summary>
		/// <param name="type"></param>
		public void DispHealthInsuranceCardRegistrationEnterYourInformation(int type)
		{
            IMainView.tickTimerResetEvent();

			// Types other than 0 and 5 only reset the timer.
			switch (type)
			{
				case 0:

					// Display the health insurance card registration read screen
					dispHealthInsuranceCardRegistrationEnterYourInformation();

					#region TOP-Set image display
					dispHealthInsuranceCardRegistrationStopButton(true);
					dispHealthInsuranceCardRegistrationImage(CdConst.StageId.scImageHealthInsuranceCardRegistrationReadingImage, true);
					dispHealthInsuranceCardRegistrationImage(CdConst.StageId.scImageHealthInsuranceCardRegistrationImageLongFingersOn, true);
					dispHealthInsuranceCardRegistrationImage(CdConst.StageId.scImageHealthInsuranceCardRegistrationImageLongFingersOff, false);
					dispHealthInsuranceCardRegistrationGreenBalloon(true, "読み取り中");
					#endregion TOP-Set image display

					break;

				// Mirror of case 0: each image case 0 shows is hidden, the fingers-off image is
				// shown, and the green balloon is closed with empty text.
				case 5: // Stop

					#region TOP-Set image display
					dispHealthInsuranceCardRegistrationStopButton(false);
					dispHealthInsuranceCardRegistrationImage(CdConst.StageId.scImageHealthInsuranceCardRegistrationReadingImage, false);
					dispHealthInsuranceCardRegistrationImage(CdConst.StageId.scImageHealthInsuranceCardRegistrationImageLongFingersOn, false);
					dispHealthInsuranceCardRegistrationImage(CdConst.StageId.scImageHealthInsuranceCardRegistrationImageLongFingersOff, true);
					dispHealthInsuranceCardRegistrationGreenBalloon(false, "");
					#endregion TOP-Set image display

					break;
			}
		}
		#endregion Methods for health_insurance_card-registration_enter_your_information

		/// <summary>
		/// the method to play a sound when health insurance card register
		/// </summary>
		/// <param name="name">change_pages・announce</param>
		/// <param name="page">page number</param>
		public void dispHealthInsuranceCardRegistrationplaySound(string name, string page)
		{
			// Every case but the last sends vScCommonBalloon + "," + page to setSpeechPowerON. For
			// example, page "12" sends vScCommonBalloon followed by ",12". A name that matches no
			// case plays nothing.
			switch (name)
			{
				case CdConst.MsgMovePage.HEALTH_INSURANCE_CARD_REGISTRATION_ON: // page turn
					// to main screen
					setSpeechPowerON(CdConst.STAGE_ID.vScCommonBalloon + "," + page);
					break;

				case CdConst.MsgAnnounce.HEALTH_INSURANCE_CARD_REGISTRATION_OPERATION_MESSAGE03: // Announcement reads a health insurance card on screen
					// The health insurance card is in a state where it will be read as soon as it is inserted into the slot.
					setSpeechPowerON(CdConst.STAGE_ID.vScCommonBalloon + "," + page);
					break;
				case CdConst.MsgMovePage.HEALTH_INSURANCE_CARD_NOT_REGIST: // page turn
					// to main screen
					setSpeechPowerON(CdConst.STAGE_ID.vScCommonBalloon + "," + page);
					break;
				case CdConst.MsgAnnounce.HEALTH_INSURANCE_CARD_REGISTRATION_OPERATION_MESSAGE12: // Announcement reads a health insurance card on screen
					// The health insurance card is in a state where it will be read as soon as it is inserted into the slot.
					setSpeechPowerON(CdConst.STAGE_ID.vScCommonBalloon + "," + page);
					break;
				case CdConst.MsgAnnounce.HOICRW_ACCEPTED_MESSAGE02: // Announcements that accepted card to be edited
					setSpeechPowerON(CdConst.STAGE_ID.vScCommonBalloon + "," + page);
					break;
				case CdConst.MsgAnnounce.HOICRW_ACCEPTED_MESSAGE06: // Announcements that interrupting the operation
					setSpeechPowerON(CdConst.STAGE_ID.vScCommonBalloon + "," + page);
					break;
				case CdConst.MsgMovePage.HEALTH_INSURANCE_CARD_REGISTRATION_FINAL_SCREEN_MOVE: // page turn
					// to main screen
					setSpeechPowerON(CdConst.STAGE_ID.vScCommonBalloon + "," + page);
					break;
                case CdConst.MsgMovePage.HEALTH_INSURANCE_CARD_REGISTRATION_DISPLAY_READ_ERROR4:
					setSpeechPowerON(CdConst.STAGE_ID.vScCommonBalloon + "," + page);
					break;
				case CdConst.MsgMovePage.HEALTH_INSURANCE_CARD_REGISTRATION_DISPLAY_READ_ERROR13:
					setSpeechPowerON(CdConst.STAGE_ID.vScCommonBalloon + "," + page);
					break;
				case CdConst.MsgMovePage.HEALTH_INSURANCE_CARD_REGISTRATION_DISPLAY_READ_ERROR3:
					setSpeechPowerON(CdConst.STAGE_ID.vScCommonBalloon + "," + page);
					break;
				case CdConst.MsgMovePage.HEALTH_INSURANCE_CARD_REGISTRATION_DISPLAY_READ_ERROR5:
					setSpeechPowerON(CdConst.STAGE_ID.vScCommonBalloon + "," + page);
					break;
				case CdConst.MsgMovePage.HEALTH_INSURANCE_CARD_CONTINUATION:
					setSpeechPowerON(CdConst.STAGE_ID.vScCommonBalloon + "," + page);
					break;
				case CdConst.MsgMovePage.HEALTH_INSURANCE_CARD_REGISTRATION_HEALTH_INSURANCE_CARD_INSERT3:
					setSpeechPowerON(CdConst.STAGE_ID.vScCommonBalloon + "," + page);
					break;
				// Passes page first, then name, which is the reverse of this method's parameter
				// order.
				case CdConst.MsgClassName.HEALTH_INSURANCE_CARD_CLASS_NAME_SCRANNOUNCE:
					setSpeechVoiceTextNameClass(page, name);
					break;
			}
		}

        /// <summary>
        /// Touch acquisition_Dialog display after error detection
        /// </summary>
        public void DispHealthInsuranceCardRegistrationTouchErrAcquisitionDialog()
        {
            dispHealthInsuranceCardRegistrationAccePersonalConsentInformation();
        }
        /// <summary>
        /// Auto acquisition_Dialog display after error detection
        /// </summary>
        public void DispHealthInsuranceCardRegistrationAutoErrAcquisitionDialog()
        {
            dispHidaAggreeAccInformation();
        }
        #region Methods for health_insurance_card-registration_receipt
        /// <summary>
        /// Display the health insurance card registration receipt screen
        /// </summary>
        /// <param name="type"></param>
        public void DispHealthInsuranceCardRegistrationReceipt(int type, int registCnt)
		{
			// Only type 0 is handled; any other type leaves the screen unchanged.
			switch (type)
			{
				case 0: // I don't know if you have provided

					// Display the health insurance card registration receipt screen
					dispHealthInsuranceCardRegistrationReceiptDisplay();

					break;

			}
		}
		#endregion Methods for health_insurance_card-registration_receipt

		#region Methods for health_insurance_card-registration_maintenance

		//Privacy Statement Settings
		public void DispHealthInsuranceQualificationRegistrationMaintenance()
        {
            dispHealthInsuranceQualificationRegistrationMaintenance();
            // Set only after the display call has returned.
            changeFlgDisplay = CdConst.disp_ctrl_type_health_insurance_qualification_registration_q_no_or_information;
        }


		/// <summary>
		/// Sets mPage to hiNotReadFlg and turns off the card reader image and blue button. The
		/// reading page is left disabled.
		/// </summary>
		public void changinPage()
		{
			this.Dispatcher.Invoke((Action)(() =>
			{
				loadHIDisplay1();
				setPreviousPageSt(CdConst.disp_ctrl_type_health_insurance_card_regist_maintenance_progress);
				disableAllTabItem();
				HealthInsuranceCardRegistrationReadingPage.IsEnabled = false;
				mPage = CdConst.hiNotReadFlg;

				dispHealthInsuranceCardRegistrationCardReaderImage(CdConst.DISPLAY_SWITCH.OFF);
				dispHealthInsuranceCardRegistrationBlueButton(false);
			}));
		}

		#endregion Methods for health_insurance_card-registration_maintenance

		#region Methods for health_insurance_card-registration_error

		/// <summary>
		/// wait_card status
		/// </summary>
		public void DispHealthInsuranceCardRegistrationErrorTimeOutCard()
		{
			// Closes the upper widget and every balloon before showing the popup. The download
			// error balloon is closed only while mDownloadingFlg is 1.
			this.Dispatcher.Invoke(() =>
			{
				//widget
				isDispWidgetInit(CdConst.CloseStageID.vScCommonupperWidget);
				// error dialog
				DoBalloonCloseAll();
				// download error dialog
				if (mDownloadingFlg == 1)
				{
					DoBalloonCloseDownError();
				}

				mErrorPage = mPage;

				setPreviousPageSt(CdConst.disp_ctrl_type_health_insurance_card_registration_error_timeout_card);
				disableAllTabItem();
				// mPresType is set before the staff video monitor is sent.
				mPresType = CdConst.ErrorTimeOutCard;
				// Send Video Monitor for Staff
				MainUtil.VideoMonitorSend();

				mErrorPage = mPage;

				WaiteGridClose();

				// The popup is always made visible. The page under it is enabled only when
				// mDownloadingFlg is 0 and it is not the case that mSecondTouchSt equals withPage
				// while mInstanceFlag is set.
				HealthInsuranceCardRegistrationErrorTimeOutCardPopup.Visibility = Visibility.Visible;
				if ((!mSecondTouchSt.Equals(CdConst.withPage) || !mInstanceFlag) && mDownloadingFlg == 0)
				{
					HealthInsuranceCardRegistrationErrorTimeOutCardPage.IsEnabled = true;
				}

				FacilityLog.DebugSendWrite("Display_FFEN-08");
			});
		}

		/// <summary>
		/// wait_pin
		/// </summary>
		public void DispHealthInsuranceCardRegistrationErrorTimeOutPIN()
		{
			// Same sequence as the card timeout, using the PIN popup and mPresType
			// ErrorTimeOutPin.
			this.Dispatcher.Invoke(() =>
			{
				//widget
				isDispWidgetInit(CdConst.CloseStageID.vScCommonupperWidget);
				// error dialog
				DoBalloonCloseAll();
				// download error dialog
				if (mDownloadingFlg == 1)
				{
					DoBalloonCloseDownError();
				}

				mErrorPage = mPage;

				setPreviousPageSt(CdConst.disp_ctrl_type_health_insurance_card_registration_error_timeout_pin);
				disableAllTabItem();
				mPresType = CdConst.ErrorTimeOutPin;
				// Send Video Monitor for Staff
				MainUtil.VideoMonitorSend();

				mErrorPage = mPage;

				WaiteGridClose();

				HealthInsuranceCardRegistrationErrorTimeOutPINPopup.Visibility = Visibility.Visible;
				if ((!mSecondTouchSt.Equals(CdConst.withPage) || !mInstanceFlag) && mDownloadingFlg == 0)
				{
					HealthInsuranceCardRegistrationErrorTimeOutPINPage.IsEnabled = true;
				}

				FacilityLog.DebugSendWrite("Display_FFEN-08");
			});
		}
		#endregion Methods for health_insurance_card-registration_error

		/// <summary>
		/// Health insurance card registration start, receipt, error screen changes
		/// </summary>
		/// <param name="type">Health insurance card registration screen type</param>
		/// <param name="registCnt">Health insurance card registration number of card registration</param>
		/// <param name="displayCnt"></param>
		/// <param name="showButoon"></param>
		public void ShowHealthInsuranceCardRegistrationPage(int type, int registCnt, int displayCnt, bool showButoon)
		{
			// The Disp methods call Dispatcher.Invoke again from inside this callback. On the
			// dispatcher's own thread WPF runs those calls directly, so the whole change finishes
			// before this returns. Types other than 0, 1 and 150 do nothing.
			this.Dispatcher.Invoke((Action)(() =>
			{
				switch (type)
				{
					case 0: // Health insurance card registration start screen
						DispHealthInsuranceCardRegistrationStart(0, registCnt, displayCnt, showButoon);
						break;

					case 1: // Receipt screen
						DispHealthInsuranceCardRegistrationReceipt(0, registCnt);
						break;

					// Start type 1 only updates the announcement and buttons. It does not switch
					// pages.
					case 150: // Health insurance card registration start screen 1-1
						DispHealthInsuranceCardRegistrationStart(1, registCnt, displayCnt, showButoon);
						break;
				}
			}));
		}

		#region Methods if_FFER
		/// <summary>
		/// データ作成中画面に遷移する
		/// </summary>
		public void ShowProcessingState()
		{
			this.Dispatcher.Invoke((Action)(() =>
			{
				show.DispProcessing();
				FacilityLog.DebugSendWrite("Display_FFER");
			}));
		}

		/// <summary>
		/// 処理中アニメーション画像を動かす
		/// </summary>
		public void ShowProcessingAnimation()
		{
			this.Dispatcher.Invoke((Action)(() =>
			{
				show.DispAnimationProcessing();
			}));
		}

		/// <summary>
		/// 情報提供同意定型画面遷移
		/// </summary>
		/// <param name="id"></param>
		public void ShowHealthInsuranceCardRegistrationTouchAcquisitionDataDrawring(Int16 id)
		{
			// Only id 0 is handled. This method does not switch to the dispatcher itself.
			switch (id)
			{
				case 0: // A dedicated screen for obtaining consent to information provision using my number
					DispHealthInsuranceCardRegistrationTouchErrAcquisitionDialog();

					break;
			}
		}

		/// <summary>
		/// 自動生成（禁忌）画面遷移
		/// </summary>
		/// <param name="id"></param>
		public void ShowHealthInsuranceCardAutoErrorDialog(Int16 id)
		{
			// Only id 0 is handled. This method does not switch to the dispatcher itself.
			switch (id)
			{

				case 0: // 同時患者登録のため処理を終了します。レシート発券画面で処方を確認してください。
					DispHealthInsuranceCardRegistrationAutoErrAcquisitionDialog();

					break;
			}
		}
		#endregion Methods if_FFER
		#region Methods for FFET (confirm-information)
		/// <summary>
		/// Function that changes the screen according to the Trigger
		/// </summary>
		/// <param name="type"></param>
		public void ShowConfirmInformation1(int type)
		{
			this.Dispatcher.Invoke((Action)(() =>
			{
				// Types 0-4 map to screen ids 6-10. The second field is 1 only when mConsentDl2 is
				// 3, and then both consent flags are cleared, so the next call sends 0. Example:
				// type 2 with mConsentDl2 = 3 sends "8,1", and a repeat call sends "8,0". Other
				// types send nothing.
				switch (type)
				{
					case 0: // New consent information screen
                        if (UserCommon.mConsentDl2 == 3)
                        {
                            DispConfirmInformationMain("6,1");
                            UserCommon.mConsentDl = 0;
                            UserCommon.mConsentDl2 = 0;
                        }
                        else
                        {
                            DispConfirmInformationMain("6,0");
                        }
						break;

					case 1: // Update of consent information screen
						if (UserCommon.mConsentDl2 == 3)
						{
							DispConfirmInformationMain("7,1");
							UserCommon.mConsentDl = 0;
							UserCommon.mConsentDl2 = 0;
						}
						else
						{
							DispConfirmInformationMain("7,0");
						}
						break;
					case 2: // Entry confirmation screen
						if (UserCommon.mConsentDl2 == 3)
						{
							DispConfirmInformationMain("8,1");
							UserCommon.mConsentDl = 0;
							UserCommon.mConsentDl2 = 0;
						}
						else
						{
							DispConfirmInformationMain("8,0");
						}
						break;
					case 3: //Update Confirmation Screen
						if (UserCommon.mConsentDl2 == 3)
						{
							DispConfirmInformationMain("9,1");
							UserCommon.mConsentDl = 0;
							UserCommon.mConsentDl2 = 0;
						}
						else
						{
							DispConfirmInformationMain("9,0");
						}
						break;
					case 4: // Revoked confirmation screen
						if (UserCommon.mConsentDl2 == 3)
						{
							DispConfirmInformationMain("10,1");
							UserCommon.mConsentDl = 0;
							UserCommon.mConsentDl2 = 0;
						}
						else
						{
							DispConfirmInformationMain("10,0");
						}
                        break;
				}
			}));
        }

		public void ShowConfirmInformationClosingContinuation()
		{
			// Marshals onto the UI thread and waits until the call completes.
			this.Dispatcher.Invoke((Action)(() =>
			{
				dispConfirmInformationClosingContinuation();
			}));
		}
		#endregion Methods for FFET (confirm-information)
	}
}
