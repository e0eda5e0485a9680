/*
 * Switches the health-insurance card registration screens. Each page method runs its UI work
 * inside Dispatcher.Invoke: it stores the new page in mPage, passes the screen status to
 * setPreviousPageSt before disableAllTabItem, and animates to the target page. It then sets the
 * stapler image and the five time-out panels, and adds the same error message id once Invoke
 * returns. Start and StartOff differ only in whether the two "A" time-out panels are shown. Each
 * 01 variant targets the parallel 01 page, stapler image "2" and a "-01" log tag.
 */
using EvdeLio;
using EvdeLio.ConstData;
using System;
using System.Windows;
using System.Windows.Threading;

namespace DisplayControl
{
    /// <summary>
    /// Class for MainWindow
    /// </summary>
    public partial class SubWindow : Window, ISubWindow
    {
		#region Method for_III-Page Health_insurance_card-registration

		/// <summary>
		/// Specify the number of displays in the health insurance card registration START page
		/// </summary>
		public void titleHealthInsuranceCardRegistrationStart(int registCnt, int displayCnt, bool showButoon)
        {
			// Sets control properties without the Dispatcher, so it must run on the UI thread;
			// ShowHealthInsuranceCardRegistrationPage reaches it inside Dispatcher.Invoke.
			dispHealthInsuranceCardRegistrationWaitingHeibanner();

			// Set the wait button visibility
			dispHealthInsuranceCardRegistrationRegistStartButton(showButoon);
			// Specify the number of displays
			HealthInsuranceCardRegistrationReadingRegistAmount.Text = registCnt.ToString();
			// Counts are shown through ToString() with no range check; registCnt 3 and displayCnt
			// 10 show as "3" and "10".
			HealthInsuranceCardRegistrationReadingDispAmount.Text = displayCnt.ToString();
		}
		/// <summary>
		/// Same steps as the method above, but writes to the 01 count controls.
		/// </summary>
		public void titleHealthInsuranceCardRegistrationStart01(int registCnt, int displayCnt, bool showButoon)
		{
			dispHealthInsuranceCardRegistrationWaitingHeibanner();

			// Set the wait button visibility
			dispHealthInsuranceCardRegistrationRegistStartButton(showButoon);
			// Specify the number of displays
			HealthInsuranceCardRegistrationReadingRegistAmount01.Text = registCnt.ToString();
			HealthInsuranceCardRegistrationReadingDispAmount01.Text = displayCnt.ToString();
		}

		/// <summary>
		/// mPage is copied before the dispatcher call because the lambda overwrites it with the
		/// start page before the StOffWaite check. The check therefore uses this copy to see the
		/// page that was showing before.
		/// </summary>
		public void dispHealthInsuranceCardRegistrationStart()
		{
			// Operation during card reading
            string prevPage = mPage;
            this.Dispatcher.Invoke((Action)(() =>
            {
                loadHIDisplay1();

                mPage = CdConst.HealthInsuranceCardRegistrationStart;

				setPreviousPageSt(CdConst.disp_ctrl_type_health_insurance_card_registration_start);
				disableAllTabItem();
				// The page is disabled every time. It is re-enabled, and the display marked on,
				// only when the previous page was StOffWaite; from any other page it stays
				// disabled here.
				HealthInsuranceCardRegistrationStartPage.IsEnabled = false;

				if (StOffWaite.Equals(prevPage))
                {
                    mDisplayStatus = CdConst.DisplayOn;
                    HealthInsuranceCardRegistrationStartPage.IsEnabled = true;
                }

                ScreenAnimator.AnimationScreenChange(HealthInsuranceCardRegistrationStart);

				dispHealthInsuranceCardRegistrationStaplerImage("1");
				// All five time-out panels are collapsed; the StartOff version differs only by
				// making the two "A" panels visible.
				StackPanel_StandByTimeOutRegistA.Visibility = Visibility.Collapsed;
					StackPanel_NotWakedTimeOutRegistA.Visibility = Visibility.Collapsed;
					StackPanel_StandByTimeOutRegist.Visibility = Visibility.Collapsed;
					StackPanel_NotWakedTimeOutRegist.Visibility = Visibility.Collapsed;
					StackPanel_StandByTimeOutRegistB.Visibility = Visibility.Collapsed;
                FacilityLog.DebugSendWrite("Display_FFEN-04");
            }));

            // Dispatcher.Invoke is synchronous, so this runs only after the page switch has
            // finished on the UI thread.
            addErrorMessage(1001178);
        }
        /// <summary>
        /// Counterpart for the 01 page: same StOffWaite check on the copied page, stapler image
        /// "2".
        /// </summary>
        public void dispHealthInsuranceCardRegistrationStart01()
        {
            // Operation during card reading
            string prevPage = mPage;
            this.Dispatcher.Invoke((Action)(() =>
            {
                loadHIDisplay1();
                mPage = CdConst.HealthInsuranceCardRegistrationStart;

				setPreviousPageSt(CdConst.disp_ctrl_type_health_insurance_card_registration_start_01);
				disableAllTabItem();
				HealthInsuranceCardRegistrationStartPage01.IsEnabled = false;

				if (StOffWaite.Equals(prevPage))
                {
                    mDisplayStatus = CdConst.DisplayOn;
                    HealthInsuranceCardRegistrationStartPage01.IsEnabled = true;
                }

                ScreenAnimator.AnimationScreenChange(HealthInsuranceCardRegistrationStart01);

				dispHealthInsuranceCardRegistrationStaplerImage("2");

				StackPanel_StandByTimeOutRegistA.Visibility = Visibility.Collapsed;
					StackPanel_NotWakedTimeOutRegistA.Visibility = Visibility.Collapsed;
					StackPanel_StandByTimeOutRegist.Visibility = Visibility.Collapsed;
					StackPanel_NotWakedTimeOutRegist.Visibility = Visibility.Collapsed;
					StackPanel_StandByTimeOutRegistB.Visibility = Visibility.Collapsed;
                FacilityLog.DebugSendWrite("Display_FFEN-04-01");
            }));

            addErrorMessage(1001178);
        }
		#endregion

		/// <summary>
		/// Operation in health insurance card registration enter page
		/// </summary>
		public void dispHealthInsuranceCardRegistrationEnterYourInformation()
		{
			// Operation during card reading
			this.Dispatcher.Invoke((Action)(() =>
			{
				// Here the status is stored and tabs are disabled before loadHIDisplay1, the
				// reverse of the start methods. No branch re-enables the page, so it stays
				// disabled.
				setPreviousPageSt(CdConst.disp_ctrl_type_health_insurance_card_registration_enter_your_information);
				disableAllTabItem();
				HealthInsuranceCardRegistrationEnterYourInformationPage.IsEnabled = false;

				loadHIDisplay1();
				mPage = CdConst.HealthInsuranceCardRegistrationEnterYourInformation;

				ScreenAnimator.AnimationScreenChange(HealthInsuranceCardRegistrationEnterYourInformation);

				dispHealthInsuranceCardRegistrationStaplerImage("∅");
				// Unlike the Start methods, the two "A" time-out panels are shown on this page.
				StackPanel_StandByTimeOutRegistA.Visibility = Visibility.Visible;
					StackPanel_NotWakedTimeOutRegistA.Visibility = Visibility.Visible;
					StackPanel_StandByTimeOutRegist.Visibility = Visibility.Collapsed;
					StackPanel_NotWakedTimeOutRegist.Visibility = Visibility.Collapsed;
					StackPanel_StandByTimeOutRegistB.Visibility = Visibility.Collapsed;

	
				FacilityLog.DebugSendWrite("Display_FFEN-05");
			}));

			addErrorMessage(1001178);
		}

		#region Method for_III-Page Health_insurance_card-registration

		/// <summary>
		/// Same steps as dispHealthInsuranceCardRegistrationStart, including the StOffWaite check
		/// on the copied page, but it leaves the two "A" time-out panels visible.
		/// </summary>
		public void dispHealthInsuranceCardRegistrationStartOff()
		{
			// Operation during card reading
			string prevPage = mPage;
			this.Dispatcher.Invoke((Action)(() =>
			{
				loadHIDisplay1();
				mPage = CdConst.HealthInsuranceCardRegistrationStart;

				setPreviousPageSt(CdConst.disp_ctrl_type_health_insurance_card_registration_start);
				disableAllTabItem();
				HealthInsuranceCardRegistrationStartPage.IsEnabled = false;

				if (StOffWaite.Equals(prevPage))
				{
					mDisplayStatus = CdConst.DisplayOn;
					HealthInsuranceCardRegistrationStartPage.IsEnabled = true;
				}

				ScreenAnimator.AnimationScreenChange(HealthInsuranceCardRegistrationStart);

				dispHealthInsuranceCardRegistrationStaplerImage("1");
					StackPanel_StandByTimeOutRegistA.Visibility = Visibility.Visible;
					StackPanel_NotWakedTimeOutRegistA.Visibility = Visibility.Visible;
					StackPanel_StandByTimeOutRegist.Visibility = Visibility.Collapsed;
					StackPanel_NotWakedTimeOutRegist.Visibility = Visibility.Collapsed;
					StackPanel_StandByTimeOutRegistB.Visibility = Visibility.Collapsed;

				FacilityLog.DebugSendWrite("Display_FFEN-04");
			}));

			addErrorMessage(1001178);
		}
		/// <summary>
		/// 01 counterpart of the method above: 01 page, stapler image "2", "A" panels visible.
		/// </summary>
		public void dispHealthInsuranceCardRegistrationStartOff01()
		{
			// Operation during card reading
			string prevPage = mPage;
			this.Dispatcher.Invoke((Action)(() =>
			{
				loadHIDisplay1();
				mPage = CdConst.HealthInsuranceCardRegistrationStart;

				setPreviousPageSt(CdConst.disp_ctrl_type_health_insurance_card_registration_start_01);
				disableAllTabItem();
				HealthInsuranceCardRegistrationStartPage01.IsEnabled = false;

				if (StOffWaite.Equals(prevPage))
				{
					mDisplayStatus = CdConst.DisplayOn;
					HealthInsuranceCardRegistrationStartPage01.IsEnabled = true;
				}

				ScreenAnimator.AnimationScreenChange(HealthInsuranceCardRegistrationStart01);

				dispHealthInsuranceCardRegistrationStaplerImage("2");

				StackPanel_StandByTimeOutRegistA.Visibility = Visibility.Visible;
					StackPanel_NotWakedTimeOutRegistA.Visibility = Visibility.Visible;
					StackPanel_StandByTimeOutRegist.Visibility = Visibility.Collapsed;
					StackPanel_NotWakedTimeOutRegist.Visibility = Visibility.Collapsed;
					StackPanel_StandByTimeOutRegistB.Visibility = Visibility.Collapsed;

				FacilityLog.DebugSendWrite("Display_FFEN-04-01");
			}));

			addErrorMessage(1001178);
		}
		#endregion

	}
}
