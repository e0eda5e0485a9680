/*
 * Redraws one page of a two-entry selection screen for three lists: prescriptions, referrals and
 * subsidy systems. Each method works out the total page count on first use, writes a "page x of y"
 * title, and shows either the Next or the SelectComplete button pair. The referral and subsidy
 * screens also show a Back pair and move the buttons between two heights. Slot 1 is filled from
 * list[index] and slot 2 from list[index + 1], or slot 2 is blanked and disabled when that entry
 * does not exist. Each method then switches the tab to displayID, shows selection state through
 * opacity, and either plays voice guidance or stops sound. ChangeDisplay can instead mark every
 * prescription selected and send the list to the main thread without drawing anything.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using EvdeLio;
using System.Diagnostics;
using System.Device.Location;
using System.Windows.Controls.Primitives;

namespace DisplayControl
{
    public partial class SubWindow : Window, ISubWindow
    {
        /// <summary>
        /// 画面を更新する
        /// </summary>
        /// <param name="displayID"></param>
        /// <param name="index"></param>
        private void ChangeDisplay(EvdeLio.CommMessage.DisplayID displayID, int index, bool allFlg)
        {
            // When allFlg is set or exactly one prescription exists, no page is drawn. Every entry
            // is marked selected and the whole list is reported at once. The return below skips
            // all title, button, tab and sound updates.
            if (allFlg || 1 == owner.mCountOfPrescriptions)
            {
                //全て選択
                foreach (Prescription prescription in owner.mPrescriptionList)
                {
                    // The entries are marked in place, so the list placed in the message body
                    // below already carries selected = true on every item.
                    prescription.selected = true;
                }
                //処方箋選択した結果をセントラルクライアントに送信
                EvdeLio.CommMessage msg = new EvdeLio.CommMessage();
                msgPrescriptionSelectMsg body = default(msgPrescriptionSelectMsg);
                // The body carries the owner's full prescription list, with every entry now
                // selected.
                body.prescriptions = owner.mPrescriptionList;
                msg.setMsgBody(body);
                // The message goes out through the owner's main-thread send path, and the method
                // ends without touching page state.
                owner.sendMsg4MainThread(msg);
                return;
            }

            // A value of 0 means the page total has not been worked out yet, so it is derived once
            // and reused on later pages. Example: 5 prescriptions with mPrescriptionMax 2 gives
            // 2.5, and the ceiling gives 3 pages. 4 prescriptions gives exactly 2. Because the
            // division is on doubles, a zero divisor gives infinity or NaN rather than an
            // exception.
            if (0 == mPageMax)
            {
                EvdeLio.ReaderLog.Info(string.Format("[Info] mCountOfPrescriptions:{0},  mPrescriptionMax:{1}", 0, 1), owner.mCountOfPrescriptions, mPrescriptionMax);
                double pageCount = (double)owner.mCountOfPrescriptions / (double)mPrescriptionMax;
                EvdeLio.ReaderLog.Info(string.Format("[Info] max:{0}", pageCount));
                mPageMax = Math.Ceiling(pageCount);
                EvdeLio.ReaderLog.Info(string.Format("[Info] mPageMax:{0}", mPageMax));
            }

            string childText = Configure.DEF_INDIVIDUAL_SELECT_PRESCRIPTION_MESSAGE;
            // The configured template is filled with the current page number mDispCount and the
            // page total, for example page 2 of 3.
            _viewModel.fText1 = SetMessage(string.Format(childText, mDispCount, mPageMax));

            //前回のlastPageFlgを保存
            bool prevLastPageFlg = this.mLastPageFlg;

            //最後のページかどうか
            if (mDispCount == mPageMax)
            {
                // On the last page the Next pair is hidden and pushed back while the
                // SelectComplete pair is shown in front. Other pages do the reverse, so only one
                // forward action is offered. Each button has a normal and a _Pressed twin, and
                // both always change together.
                this.mLastPageFlg = true;

                Prescription_NextButton.Visibility = Visibility.Collapsed;
                Prescription_NextButton_Pressed.Visibility = Visibility.Collapsed;
                ChangeZIndex(Prescription_NextButton, 0);
                ChangeZIndex(Prescription_NextButton_Pressed, 0);

                Prescription_SelectCompleteButton.Visibility = Visibility.Visible;
                Prescription_SelectCompleteButton_Pressed.Visibility = Visibility.Visible;
                ChangeZIndex(Prescription_SelectCompleteButton, 1);
                ChangeZIndex(Prescription_SelectCompleteButton_Pressed, 1);
            }
            else
            {
                this.mLastPageFlg = false;

                Prescription_NextButton.Visibility = Visibility.Visible;
                Prescription_NextButton_Pressed.Visibility = Visibility.Visible;
                ChangeZIndex(Prescription_NextButton, 1);
                ChangeZIndex(Prescription_NextButton_Pressed, 1);

                Prescription_SelectCompleteButton.Visibility = Visibility.Collapsed;
                Prescription_SelectCompleteButton_Pressed.Visibility = Visibility.Collapsed;
                ChangeZIndex(Prescription_SelectCompleteButton, 0);
                ChangeZIndex(Prescription_SelectCompleteButton_Pressed, 0);
            }

            // The previous and new last-page flags are logged together so the change between pages
            // can be seen.
            EvdeLio.ReaderLog.Info(string.Format("[Info] mLastPageFlg {0} => {1}", prevLastPageFlg, mLastPageFlg));

            // Slot 1 always reads list[index], so index must be a valid position. An out-of-range
            // index throws here, outside the try block further down.
            string date1 = owner.mPrescriptionList[index].date;
            string mName1 = owner.mPrescriptionList[index].medicalInstitutionName;
            string subject1 = owner.mPrescriptionList[index].subject;

            EvdeLio.ReaderLog.Info(string.Format("[Info] date1:{0}, mName1:{1}, expired:{2}", 0, 1, 2), date1, mName1, owner.mPrescriptionList[index].expireKbn);

            // The raw date goes through changeDateForPrescription and is then shown after the 発行日
            // label.
            string pharmacyDate = changeDateForPrescription(date1);

            // The slot 1 check mark is hidden on every redraw. Selection is shown later through
            // the opacity of the button pair instead.
            this.check1a.Visibility = Visibility.Hidden;

            // The institution and subject names are shortened by AbbriviateString to a length of
            // 10, using PERIODS as the marker.
            int length = 10;
            _viewModel.fPrescriptionDate1 = SetMessage("発行日 " + pharmacyDate);
            _viewModel.fPrescriptionMedicalInstitutionName1 = SetMessage(AbbriviateString(mName1, length, PERIODS));
            // A null subject leaves fPrescriptionSubjectName1 as it was and only writes a log
            // line.
            if (subject1 != null)
            {
                _viewModel.fPrescriptionSubjectName1 = SetMessage(AbbriviateString(subject1, length, PERIODS));
                EvdeLio.ReaderLog.Info("[Info] subject1:" + subject1);
            }
            else
            {
                EvdeLio.ReaderLog.Info("[Info] subject1 is null.");
            }


            // Index now points at the slot 2 candidate. Example: index 4 with 5 prescriptions
            // becomes 5, which is not below 5, so slot 2 is blanked on that last page.
            index += 1;

            EvdeLio.ReaderLog.Info(string.Format("[Info] index:{0}", index));

            //2件目を表示するとき
            if (index < owner.mCountOfPrescriptions)
            {
                // This records, for the current page, whether slot 2 holds an entry.
                this.mSecondCheckBoxExists = true;

                string date2 = owner.mPrescriptionList[index].date;
                string mName2 = owner.mPrescriptionList[index].medicalInstitutionName;
                string subject2 = owner.mPrescriptionList[index].subject;

                EvdeLio.ReaderLog.Info(string.Format("[Info] date2:{0}, mName2:{1}, expired:{2}", 0, 1, 2), date2, mName2, owner.mPrescriptionList[index].expireKbn);

                string pharmacyDate2 = changeDateForPrescription(date2);

                _viewModel.fPrescriptionDate2 = SetMessage("発行日 " + pharmacyDate2);
                _viewModel.fPrescriptionMedicalInstitutionName2 = SetMessage(AbbriviateString(mName2, length, PERIODS));

                if (subject2 != null)
                {
                    _viewModel.fPrescriptionSubjectName2 = SetMessage(AbbriviateString(subject2, length, PERIODS));
                    EvdeLio.ReaderLog.Info("[Info] subject2:" + subject2);
                }
                else
                {
                    EvdeLio.ReaderLog.Info("[Info] subject2 is null.");
                }

                // Slot 2 is enabled and brought to the front so it can be tapped. Its opacity is
                // set in the selection step below.
                this.check2a.Visibility = Visibility.Hidden;

                Prescription_2.IsEnabled = true;
                Prescription_2_Pressed.IsEnabled = true;
                ChangeZIndex(Prescription_2, 1);
                ChangeZIndex(Prescription_2_Pressed, 1);
            }
            //データ空白
            else
            {
                // With no second entry, the texts are cleared and both twins are made fully
                // transparent, disabled and sent back, so nothing shows or reacts in slot 2.
                this.mSecondCheckBoxExists = false;

                //選択可能な処方を終えた場合は、2件目の領域を非表示にする
                _viewModel.fPrescriptionDate2 = SetMessage("");
                _viewModel.fPrescriptionMedicalInstitutionName2 = SetMessage("");
                _viewModel.fPrescriptionSubjectName2 = SetMessage("");
                Prescription_2.Opacity = 0;
                Prescription_2_Pressed.Opacity = 0;

                Prescription_2.IsEnabled = false;
                Prescription_2_Pressed.IsEnabled = false;
                ChangeZIndex(Prescription_2, 0);
                ChangeZIndex(Prescription_2_Pressed, 0);
            }
            // The tab index is the numeric value of displayID. It is switched only after the texts
            // and buttons are set.
            tab.SelectedIndex = (int)displayID;
            EvdeLio.ReaderLog.Info(string.Format("DisplayID = {0}", displayID));
            // The flag is cleared once the page has been redrawn.
            isButtonMashingFlg = false;

            // Selection state is shown by opacity: the pressed twin is opaque for a selected entry
            // and the normal twin is opaque for an unselected one. Any exception in this block is
            // only logged.
            try
            {
                if (index < owner.mCountOfPrescriptions)
                {
                    //2件目
                    if (owner.mPrescriptionList[index].selected)
                    {
                        Prescription_2.Opacity = 0;
                        Prescription_2_Pressed.Opacity = 1;
                    }
                    else
                    {
                        Prescription_2.Opacity = 1;
                        Prescription_2_Pressed.Opacity = 0;

                        // mCountPr2 is reset to -1 whenever slot 2's entry is not selected.
                        this.mCountPr2 = -1;
                    }
                }

                //1件目
                if (0 <= index)
                {
                    //インデックスを戻す
                    index -= 1;
                }
                // Index was raised by one above, so the decrement before this line brings it back
                // to slot 1's position before selected is read.
                if (owner.mPrescriptionList[index].selected)
                {
                    Prescription_1.Opacity = 0;
                    Prescription_1_Pressed.Opacity = 1;
                }
                else
                {
                    Prescription_1.Opacity = 1;
                    Prescription_1_Pressed.Opacity = 0;

                    this.mCountPr1 = -1;
                }
            }
            catch (Exception e)
            {
                ReaderLog.Error(e.ToString());
            }

            // Voice guidance is given the new title text. When guidance is off, any sound still
            // playing is stopped.
            if (mVoiceGuidanceFlg)
            {
                PlayVoiceGuidance(displayID, _viewModel.SPAuthFlg, _viewModel.fText1);
            }
            else
            {
                this.soundController.StopAll();
            }
        }

        /// <summary>
        /// 照会画面を更新する
        /// </summary>
        /// <param name="displayID"></param>
        /// <param name="index"></param>
        private void ReferralChangeDisplay(EvdeLio.CommMessage.DisplayID displayID, int index)
        {
            // The current page number and first index are stored as the previous ones before this
            // redraw changes anything.
            mPrevreferralDispCount = mReferralDispCount;
            mPrevIndex = index;

            // The referral page total lives on owner as an int and is computed once, while it is
            // 0. Example: 3 referrals with mReferralMax 2 gives 1.5, which becomes 2 pages.
            if (owner.mReferralPageMax == 0)
            {
                EvdeLio.ReaderLog.Info(string.Format("[Info] mCountOfReferrals:{0}, mReferralMax:{1}", 0, 1), owner.mCountOfReferrals, mReferralMax);
                double pageCount = (double)owner.mCountOfReferrals / (double)mReferralMax;
                EvdeLio.ReaderLog.Info(string.Format("[Info] max:{0}", pageCount));
                owner.mReferralPageMax = (int)Math.Ceiling(pageCount);
                EvdeLio.ReaderLog.Info(string.Format("[Info] mReferralPageMax:{0}", owner.mReferralPageMax));
            }

            string childText = Configure.DEF_REFERRAL_SELECT_TITLE;

            _viewModel.fText1 = SetMessage(string.Format(childText, mReferralDispCount, owner.mReferralPageMax));

            // All six referral buttons are first collapsed, placed at top 682 and sent to z-order
            // 0. The branches below then only switch on what this page needs, so no button from
            // the previous page stays visible.
            ReaderLog.Debug("All buttons are Collapsed.");
            Referral_NextButton.Visibility = Visibility.Collapsed;
            Referral_NextButton_Pressed.Visibility = Visibility.Collapsed;
            Referral_SelectCompleteButton.Visibility = Visibility.Collapsed;
            Referral_SelectCompleteButton_Pressed.Visibility = Visibility.Collapsed;
            Referral_BackButton.Visibility = Visibility.Collapsed;
            Referral_BackButton_Pressed.Visibility = Visibility.Collapsed;

            ReaderLog.Debug("Set all buttons' X coordinate to 682.");
            Canvas.SetTop(Referral_NextButton, 682);
            Canvas.SetTop(Referral_NextButton_Pressed, 682);
            Canvas.SetTop(Referral_SelectCompleteButton, 682);
            Canvas.SetTop(Referral_SelectCompleteButton_Pressed, 682);
            Canvas.SetTop(Referral_BackButton, 682);
            Canvas.SetTop(Referral_BackButton_Pressed, 682);

            ReaderLog.Debug("Set all buttons' ZIndex to 0.");
            ChangeZIndex(Referral_NextButton, 0);
            ChangeZIndex(Referral_NextButton_Pressed, 0);
            ChangeZIndex(Referral_SelectCompleteButton, 0);
            ChangeZIndex(Referral_SelectCompleteButton_Pressed, 0);
            ChangeZIndex(Referral_BackButton, 0);
            ChangeZIndex(Referral_BackButton_Pressed, 0);

            // When the current page equals the page total, SelectComplete is offered. Otherwise
            // Next is offered.
            if (mReferralDispCount == owner.mReferralPageMax)
            {
                //最後のページ
                mLastPageFlg = true;

                Referral_SelectCompleteButton.Visibility = Visibility.Visible;
                Referral_SelectCompleteButton_Pressed.Visibility = Visibility.Visible;
                ChangeZIndex(Referral_SelectCompleteButton, 1);
                ChangeZIndex(Referral_SelectCompleteButton_Pressed, 1);
            }
            else
            {
                mLastPageFlg = false;
                Referral_NextButton.Visibility = Visibility.Visible;
                Referral_NextButton_Pressed.Visibility = Visibility.Visible;
                ChangeZIndex(Referral_NextButton, 1);
                ChangeZIndex(Referral_NextButton_Pressed, 1);
            }

            // On page 1 no Back button is needed, and the forward action stays at top 682. On any
            // later page Back appears and the forward pair moves up to 530. Example: page 2 of 2
            // shows SelectComplete at 530 and Back at 682.
            if (mReferralDispCount == 1)
            {
                //戻る不要なとき
                if (Referral_SelectCompleteButton.Visibility == Visibility.Visible)
                {
                    Canvas.SetTop(Referral_SelectCompleteButton, 682);
                    Canvas.SetTop(Referral_SelectCompleteButton_Pressed, 682);
                }
                if (Referral_NextButton.Visibility == Visibility.Visible)
                {
                    Canvas.SetTop(Referral_NextButton, 682);
                    Canvas.SetTop(Referral_NextButton_Pressed, 682);
                }
            }
            else
            {
                //戻る必要なとき
                Referral_BackButton.Visibility = Visibility.Visible;
                Referral_BackButton_Pressed.Visibility = Visibility.Visible;
                ChangeZIndex(Referral_BackButton, 1);
                ChangeZIndex(Referral_BackButton_Pressed, 1);

                if (Referral_SelectCompleteButton.Visibility == Visibility.Visible)
                {
                    Canvas.SetTop(Referral_SelectCompleteButton, 530);
                    Canvas.SetTop(Referral_SelectCompleteButton_Pressed, 530);
                }
                if (Referral_NextButton.Visibility == Visibility.Visible)
                {
                    Canvas.SetTop(Referral_NextButton, 530);
                    Canvas.SetTop(Referral_NextButton_Pressed, 530);
                }

            }

            // Slot 1 is filled from mReferralList[index] with the same date label and 10-character
            // shortening as the prescription screen.
            string date1 = owner.mReferralList[index].date;
            string mName1 = owner.mReferralList[index].medicalInstitutionName;
            string subject1 = owner.mReferralList[index].subject;

            EvdeLio.ReaderLog.Info(string.Format("[Info] date1:{0}, mName1:{1}", 0, 1), date1, mName1);

            // Referral dates go through changeDateForReferral rather than the prescription
            // converter.
            string pharmacyDate = changeDateForReferral(date1);

            // The slot 1 check mark is hidden. Selection is shown through opacity below.
            referralCheck1a.Visibility = Visibility.Hidden;

            int length = 10;
            _viewModel.fReferralDate1 = SetMessage("発行日 " + pharmacyDate);
            _viewModel.fReferralMedicalInstitutionName1 = SetMessage(AbbriviateString(mName1, length, PERIODS));
            // A null subject leaves fReferralSubjectName1 unchanged and only writes a log line.
            if (subject1 != null)
            {
                _viewModel.fReferralSubjectName1 = SetMessage(AbbriviateString(subject1, length, PERIODS));
                EvdeLio.ReaderLog.Info("[Info] subject1:" + subject1);
            }
            else
            {
                EvdeLio.ReaderLog.Info("[Info] subject1 is null.");
            }

            // Index now points at the slot 2 candidate, in the same way as on the prescription
            // screen.
            index += 1;

            EvdeLio.ReaderLog.Info(string.Format("[Info] index:{0}", index));

            //2件目を表示するとき
            if (index < owner.mCountOfReferrals)
            {
                // A second referral exists, so slot 2 is filled, its check mark is hidden, and its
                // pair is enabled and brought forward.
                mSecondCheckBoxExists = true;

                string date2 = owner.mReferralList[index].date;
                string mName2 = owner.mReferralList[index].medicalInstitutionName;
                string subject2 = owner.mReferralList[index].subject;

                EvdeLio.ReaderLog.Info(string.Format("[Info] date2:{0}, mName2:{1}", 0, 1), date2, mName2);

                string pharmacyDate2 = changeDateForReferral(date2);

                _viewModel.fReferralDate2 = SetMessage("発行日 " + pharmacyDate2);
                _viewModel.fReferralMedicalInstitutionName2 = SetMessage(AbbriviateString(mName2, length, PERIODS));

                if (subject2 != null)
                {
                    _viewModel.fReferralSubjectName2 = SetMessage(AbbriviateString(subject2, length, PERIODS));
                    EvdeLio.ReaderLog.Info("[Info] subject2:" + subject2);
                }
                else
                {
                    EvdeLio.ReaderLog.Info("[Info] subject2 is null.");
                }

                this.referralCheck2a.Visibility = Visibility.Hidden;

                Referral_2.IsEnabled = true;
                Referral_2_Pressed.IsEnabled = true;
                ChangeZIndex(Referral_2, 1);
                ChangeZIndex(Referral_2_Pressed, 1);
            }
            //データ空白
            else
            {
                // With no second referral, the slot 2 texts are cleared and both twins become
                // transparent, disabled and sent back.
                this.mSecondCheckBoxExists = false;

                //選択可能な処方を終えた場合は、2件目の領域を非表示にする
                _viewModel.fReferralDate2 = SetMessage("");
                _viewModel.fReferralMedicalInstitutionName2 = SetMessage("");
                _viewModel.fReferralSubjectName2 = SetMessage("");
                Referral_2.Opacity = 0;
                Referral_2_Pressed.Opacity = 0;

                Referral_2.IsEnabled = false;
                Referral_2_Pressed.IsEnabled = false;
                ChangeZIndex(Referral_2, 0);
                ChangeZIndex(Referral_2_Pressed, 0);
            }

            // The tab is switched to displayID and the flag is cleared after the page content is
            // set.
            tab.SelectedIndex = (int)displayID;
            EvdeLio.ReaderLog.Info(string.Format("DisplayID = {0}", displayID));

            isButtonMashingFlg = false;

            // For a selected referral only the pressed twin's opacity is set to 1, and the normal
            // twin keeps its current opacity. An unselected referral sets both twins and resets
            // the matching counter to -1.
            try
            {
                if (index < owner.mCountOfReferrals)
                {
                    //2件目
                    if (owner.mReferralList[index].selected)
                    {
                        Referral_2_Pressed.Opacity = 1;

                    }
                    else
                    {
                        Referral_2.Opacity = 1;
                        Referral_2_Pressed.Opacity = 0;

                        this.mCountRf2 = -1;
                    }
                }

                //1件目
                if (0 <= index)
                {
                    //インデックスを戻す
                    index -= 1;
                }
                // Index was decremented just above, so this reads slot 1's entry again.
                if (owner.mReferralList[index].selected)
                {
                    Referral_1_Pressed.Opacity = 1;
                }
                else
                {
                    Referral_1.Opacity = 1;
                    Referral_1_Pressed.Opacity = 0;

                    this.mCountRf1 = -1;
                }
            }
            catch (Exception e)
            {
                ReaderLog.Error(e.ToString());
            }

            // Voice guidance reads the referral title. When guidance is off, playing sound is
            // stopped.
            if (mVoiceGuidanceFlg)
            {
                PlayVoiceGuidance(displayID, _viewModel.SPAuthFlg, _viewModel.fText1);
            }
            else
            {
                this.soundController.StopAll();
            }
        }

        /// <summary>
        /// 助成制度情報一回確認／医療費助成制度選択画面を更新する
        /// </summary>
        /// <param name="displayID"></param>
        /// <param name="index"></param>
        private void SubsidyChangeDisplay(EvdeLio.CommMessage.DisplayID displayID, int index)
        {
            // The subsidy page total is computed once, while it is 0. That same step resets
            // mSubsidyDispCount to 1, so the first computation always starts on page 1. Example: 7
            // subsidies with mSubsidyMax 2 gives 3.5, which becomes 4 pages.
            if (owner.mSubsidyPageMax == 0)
            {
                EvdeLio.ReaderLog.Info(string.Format("[Info] mCountOfSubsidies:{0}, mSubsidyMax:{1}",
                    0, 1), owner.mCountOfSubsidies, owner.mSubsidyList);
                double pageCount = (double)owner.mCountOfSubsidies / (double)mSubsidyMax;
                EvdeLio.ReaderLog.Info(string.Format("[Info] max:{0}", pageCount));
                owner.mSubsidyPageMax = (int)Math.Ceiling(pageCount);
                EvdeLio.ReaderLog.Info(string.Format("[Info] mSubsidyPageMax:{0}", owner.mSubsidyPageMax));

                this.mSubsidyDispCount = 1;
            }

            string childText = Configure.DEF_PHONE_PUBLIC_EXPENCE_INFORMATION_CONFIRMATION_SELECT_MESSAGE;

            // The page title goes to fTitle here, because fText1 holds the first subsidy name on
            // this screen.
            _viewModel.fTitle = SetMessage(string.Format(childText, mSubsidyDispCount, owner.mSubsidyPageMax));

            // All six subsidy buttons are reset the same way as on the referral screen before this
            // page's buttons are switched on.
            ReaderLog.Debug("All buttons are Collapsed.");
            Subsidy_NextButton.Visibility = Visibility.Collapsed;
            Subsidy_NextButton_Pressed.Visibility = Visibility.Collapsed;
            Subsidy_SelectCompleteButton.Visibility = Visibility.Collapsed;
            Subsidy_SelectCompleteButton_Pressed.Visibility = Visibility.Collapsed;
            Subsidy_BackButton.Visibility = Visibility.Collapsed;
            Subsidy_BackButton_Pressed.Visibility = Visibility.Collapsed;

            ReaderLog.Debug("Set all buttons' X coordinate to 682.");
            Canvas.SetTop(Subsidy_NextButton, 682);
            Canvas.SetTop(Subsidy_NextButton_Pressed, 682);
            Canvas.SetTop(Subsidy_SelectCompleteButton, 682);
            Canvas.SetTop(Subsidy_SelectCompleteButton_Pressed, 682);
            Canvas.SetTop(Subsidy_BackButton, 682);
            Canvas.SetTop(Subsidy_BackButton_Pressed, 682);

            ReaderLog.Debug("Set all buttons' ZIndex to 0.");
            ChangeZIndex(Subsidy_NextButton, 0);
            ChangeZIndex(Subsidy_NextButton_Pressed, 0);
            ChangeZIndex(Subsidy_SelectCompleteButton, 0);
            ChangeZIndex(Subsidy_SelectCompleteButton_Pressed, 0);
            ChangeZIndex(Subsidy_BackButton, 0);
            ChangeZIndex(Subsidy_BackButton_Pressed, 0);

            // The last page offers SelectComplete, and other pages offer Next.
            if (mSubsidyDispCount == owner.mSubsidyPageMax)
            {
                //最後のページ
                mLastPageFlg = true;

                Subsidy_SelectCompleteButton.Visibility = Visibility.Visible;
                Subsidy_SelectCompleteButton_Pressed.Visibility = Visibility.Visible;
                ChangeZIndex(Subsidy_SelectCompleteButton, 1);
                ChangeZIndex(Subsidy_SelectCompleteButton_Pressed, 1);
            }
            else
            {
                //次の表示ページあり
                mLastPageFlg = false;
                ChangeZIndex(Subsidy_NextButton, 1);
                ChangeZIndex(Subsidy_NextButton_Pressed, 1);
                Subsidy_NextButton.Visibility = Visibility.Visible;
                Subsidy_NextButton_Pressed.Visibility = Visibility.Visible;
            }

            // Page 1 keeps the forward action at 682 with no Back button. Later pages show Back
            // and lift the forward pair to 530.
            if (mSubsidyDispCount == 1)
            {
                //戻る不要なとき
                if (Subsidy_SelectCompleteButton.Visibility == Visibility.Visible)
                {
                    Canvas.SetTop(Subsidy_SelectCompleteButton, 682);
                    Canvas.SetTop(Subsidy_SelectCompleteButton_Pressed, 682);
                }
                if (Subsidy_NextButton.Visibility == Visibility.Visible)
                {
                    Canvas.SetTop(Subsidy_NextButton, 682);
                    Canvas.SetTop(Subsidy_NextButton_Pressed, 682);
                }
            }
            else
            {
                //戻る必要なとき
                Subsidy_BackButton.Visibility = Visibility.Visible;
                Subsidy_BackButton_Pressed.Visibility = Visibility.Visible;
                ChangeZIndex(Subsidy_BackButton, 1);
                ChangeZIndex(Subsidy_BackButton_Pressed, 1);

                if (Subsidy_SelectCompleteButton.Visibility == Visibility.Visible)
                {
                    Canvas.SetTop(Subsidy_SelectCompleteButton, 530);
                    Canvas.SetTop(Subsidy_SelectCompleteButton_Pressed, 530);
                }
                if (Subsidy_NextButton.Visibility == Visibility.Visible)
                {
                    Canvas.SetTop(Subsidy_NextButton, 530);
                    Canvas.SetTop(Subsidy_NextButton_Pressed, 530);
                }
            }

            // A subsidy entry shows only its medicalExpenseSubsidyName. No date or institution is
            // shown.
            string date1 = owner.mSubsidyList[index].medicalExpenseSubsidyName;

            EvdeLio.ReaderLog.Info("[Info] date1:" + date1);
            // The slot 1 check mark uses the referral screen's referralCheck1a element.
            referralCheck1a.Visibility = Visibility.Hidden;

            int length = 44;

            // The name is shortened to 44 with "…" and assigned directly, without going through
            // SetMessage.
            _viewModel.fText1 = AbbriviateString(date1, length, "…");

            // Index now points at the second subsidy.
            index += 1;

            EvdeLio.ReaderLog.Info(string.Format("[Info] index:{0}", index));

            //2件目を表示するとき
            if (index < owner.mCountOfSubsidies)
            {
                // A second subsidy exists, so its shortened name fills fText2 and its pair is
                // enabled and brought forward.
                mSecondCheckBoxExists = true;

                string date2 = owner.mSubsidyList[index].medicalExpenseSubsidyName;

                EvdeLio.ReaderLog.Info("[Info] text2:" + date2);

                _viewModel.fText2 = AbbriviateString(date2, length, "…");

                this.referralCheck2a.Visibility = Visibility.Hidden;

                Subsidy_2.IsEnabled = true;
                Subsidy_2_Pressed.IsEnabled = true;
                ChangeZIndex(Subsidy_2, 1);
                ChangeZIndex(Subsidy_2_Pressed, 1);
            }
            //データ空白
            else
            {
                // With no second subsidy, fText2 is cleared and slot 2 is made transparent,
                // disabled and sent back.
                this.mSecondCheckBoxExists = false;

                //選択可能な処方を終えた場合は、2件目の領域を非表示にする
                _viewModel.fText2 = SetMessage("");
                Subsidy_2.Opacity = 0;
                Subsidy_2_Pressed.Opacity = 0;

                Subsidy_2.IsEnabled = false;
                Subsidy_2_Pressed.IsEnabled = false;
                ChangeZIndex(Subsidy_2, 0);
                ChangeZIndex(Subsidy_2_Pressed, 0);
            }

            // The tab is switched to displayID, and the flag is cleared once the subsidy page is
            // drawn.
            tab.SelectedIndex = (int)displayID;
            EvdeLio.ReaderLog.Info(string.Format("DisplayID = {0}", displayID));

            isButtonMashingFlg = false;

            try
            {
                // Selected entries show the pressed twin and unselected ones show the normal twin.
                // Unselected entries also reset mCountSu2 or mCountSu1 to -1.
                if (index < owner.mCountOfSubsidies)
                {
                    //2件目
                    if (owner.mSubsidyList[index].selected)
                    {
                        Subsidy_2.Opacity = 0;
                        Subsidy_2_Pressed.Opacity = 1;
                    }
                    else
                    {
                        Subsidy_2.Opacity = 1;
                        Subsidy_2_Pressed.Opacity = 0;

                        this.mCountSu2 = -1;
                    }
                }

                //1件目
                if (0 <= index)
                {
                    //インデックスを戻す
                    index -= 1;
                }
                // The decrement above returns index to slot 1 before its selection state is read.
                if (owner.mSubsidyList[index].selected)
                {
                    Subsidy_1.Opacity = 0;
                    Subsidy_1_Pressed.Opacity = 1;
                }
                else
                {
                    Subsidy_1.Opacity = 1;
                    Subsidy_1_Pressed.Opacity = 0;

                    this.mCountSu1 = -1;
                }
            }
            catch (Exception e)
            {
                ReaderLog.Error(e.ToString());
            }

            // On this screen fText1 holds the first subsidy's shortened name, so that text is what
            // goes to voice guidance.
            if (mVoiceGuidanceFlg)
            {
                PlayVoiceGuidance(displayID, _viewModel.SPAuthFlg, _viewModel.fText1);
            }
            else
            {
                this.soundController.StopAll();
            }
        }

    }
}
