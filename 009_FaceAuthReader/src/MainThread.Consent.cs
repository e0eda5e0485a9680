/*
 * Runs the consent screens of a reader transaction on the main thread. DisplayConsent picks the
 * next screen from the flags in mTransactionData. The handlers F0533, F0514 and F0537 record each
 * answer, clear consentConfirmationFlg and call DisplayConsent again, so each answer leads to the
 * next screen until no topic flag is left. CheckinheritanceFlg corrects the inherited consent
 * flags once, just before the comprehensive screen. RequestCredentialAndTrailOutput and F0218 both
 * turn the collected consent state into a request sent through sendConnectionProcess; F0218 also
 * stops the cameras, timers and face verification, clears the transaction and moves to S_06_EJECT.
 * The other handlers react to expiry results, stop errors and face authentication failure by
 * stopping timers, updating the display and sounding the buzzer.
 */
using System;
using System.Windows;
using System.IO.Ports;
using System.Collections.Generic;
using System.Timers;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using Hardware = HardwareDriver.HardwareDriver;
using EvdeLio;
using FaceCamera;
using System.Linq;
using FaceVerify;
using MNCCamera;
using System.Windows.Controls;
using System.Diagnostics.Eventing.Reader;
using System.Dynamic;

namespace FaceAuthReader
{
    /// <summary>
    /// リーダメイン・スレッド
    /// </summary>
    public partial class MainThread: IDisposable
    {
        #region リーダメインスレッド状態処理
        /// <summary>
        /// 同意確認表示処理
        /// </summary>
        private void DisplayConsent()
        {
            //継承処理の結果に合わせて継承フラグを調整
            ReaderLog.Info(String.Format("同意確認表示処理 inheritanceFlg:{0}, diagnosisDispFlg:{1}, pharmDispFlg:{2}, healthDispFlg:{3}, " +
                                            "operationDispFlg:{4}, comprehensiveDispFlg:{5}, inheritanceDispFlg:{6}",
                                         mTransactionData.inheritanceFlg, mTransactionData.diagnosisDispFlg, mTransactionData.pharmDispFlg, mTransactionData.healthDispFlg,
                                        mTransactionData.operationDispFlg, mTransactionData.comprehensiveDispFlg, mTransactionData.inheritanceDispFlg));

            // The comprehensive screen is offered only while at least one of the four topic flags
            // is still pending. Once all four are cleared, this block and the next are skipped, so
            // neither screen comes back at the end of the sequence. comprehensiveDispFlg is set
            // rather than cleared when the screen is shown, so this screen appears at most once
            // while that flag stays true.
            if (mTransactionData.operationDispFlg ||
                mTransactionData.diagnosisDispFlg ||
                mTransactionData.pharmDispFlg ||
                mTransactionData.healthDispFlg)
            {
                //包括情報表示
                if (!mTransactionData.comprehensiveDispFlg)
                {
                    // Runs only on the call that shows the comprehensive screen, so the inherited
                    // consent flags are checked and corrected once, before any topic screen
                    // appears.
                    CheckinheritanceFlg();
                    // Only the comprehensive screen carries built text; every topic screen below
                    // passes an empty string in the same position.
                    String displayMessage = ComprehensiveConsentMessage();
                    UpdateDisplay(CommMessage.DisplayID.Consent_Inclusive, in displayMessage, mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP);
                    // Every screen shown by this method starts the CARE buzzer. The result
                    // handlers stop BuzzerRingingTimer first thing when the answer comes back.
                    startBuzzerOnTimer(CommConst.BuzzTime.CARE);
                    mTransactionData.comprehensiveDispFlg = true;
                    // consentConfirmationFlg marks a screen as waiting for an answer, and the
                    // return leaves all later screens for the next call. Each call of this method
                    // therefore shows at most one screen.
                    mTransactionData.consentConfirmationFlg = true;
                    return;
                }
            }

            // Worked order: operation and health pending, inheritanceFlg false, nothing shown yet.
            // Call 1 shows Consent_Inclusive. Call 2 skips this block because inheritanceFlg is
            // false and shows the operation screen. Call 3 shows health. Call 4 finds no topic
            // flag and reaches the final step.
            if (mTransactionData.operationDispFlg ||
                mTransactionData.diagnosisDispFlg ||
                mTransactionData.pharmDispFlg ||
                mTransactionData.healthDispFlg)
            {
                //継承情報表示
                if (mTransactionData.inheritanceFlg && !mTransactionData.inheritanceDispFlg)
                {
                    UpdateDisplay(CommMessage.DisplayID.Consent_Inheritance, "", mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP);
                    startBuzzerOnTimer(CommConst.BuzzTime.CARE);
                    mTransactionData.inheritanceDispFlg = true;
                    mTransactionData.consentConfirmationFlg = true;
                    return;
                }
            }

            // 手術情報
            if (mTransactionData.operationDispFlg)
            {
                // mCISUsageFlg picks the Informations variant of the operation and diagnosis
                // screens. The pharm and health screens have one form each, whatever the flag.
                if (mCISUsageFlg)
                {
                    UpdateDisplay(CommMessage.DisplayID.Consent_OperationInformations, "", mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP);
                }
                else
                {
                    UpdateDisplay(CommMessage.DisplayID.Consent_Operation, "", mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP);
                }
                startBuzzerOnTimer(CommConst.BuzzTime.CARE);
                // Topic flags are cleared when their screen is shown, while comprehensiveDispFlg
                // and inheritanceDispFlg are set. Each topic screen thus appears once, in the
                // fixed order operation, diagnosis, pharm, health.
                mTransactionData.operationDispFlg = false;
                mTransactionData.consentConfirmationFlg = true;
                return;
            }
            // 診療情報：薬剤情報の順で共に表示された場合に表示を更新しないよう、診療情報をOFFにしている
            if (mTransactionData.diagnosisDispFlg)
            {
                if (mCISUsageFlg)
                {
                    UpdateDisplay(CommMessage.DisplayID.Consent_DiagnosisInformations, "", mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP);
                }
                else
                {
                    UpdateDisplay(CommMessage.DisplayID.Consent_Diagnosis, "", mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP);
                }
                startBuzzerOnTimer(CommConst.BuzzTime.CARE);
                mTransactionData.diagnosisDispFlg = false;
                // The diagnosis answer also sets pharmacy consent (see F0537), so the pharmacy
                // flag is cleared with it and no separate pharmacy screen follows. Example: with
                // diagnosis and pharm both set, one Consent_DiagnosisInformations or Consent_Diagnosis screen is shown, not two.
                mTransactionData.pharmDispFlg = false;  // チェックボックスを押下して片方の表示を要求して、表示されない原因になるためOFFにしている
                mTransactionData.consentConfirmationFlg = true;
                return;
            }
            // 薬剤情報
            if (mTransactionData.pharmDispFlg)
            {
                // This screen appears only when diagnosis was not pending at the same time,
                // because the diagnosis branch clears pharmDispFlg with its own.
                UpdateDisplay(CommMessage.DisplayID.Consent_Pharm, "", mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP);
                startBuzzerOnTimer(CommConst.BuzzTime.CARE);
                mTransactionData.pharmDispFlg = false;
                mTransactionData.consentConfirmationFlg = true;
                return;
            }
            // 特定健診情報
            if (mTransactionData.healthDispFlg)
            {
                // Health is last in the order, so it follows any of the other three screens that
                // were pending.
                UpdateDisplay(CommMessage.DisplayID.Consent_Health, "", mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP);
                startBuzzerOnTimer(CommConst.BuzzTime.CARE);
                mTransactionData.healthDispFlg = false;
                mTransactionData.consentConfirmationFlg = true;
                return;
            }
            // The PIN result flag is only logged here; no branch below reads it.
            ReaderLog.Info(String.Format("PINAuthResultResFlag:{0}", mTransactionData.PINAuthResultResFlag));
            // Reached only after every topic flag is cleared. The result handlers clear
            // consentConfirmationFlg before calling here, so the referral or prescription step
            // runs. If the flag is still set, ConsentInformation_Confirmation is shown instead.
            if (!mTransactionData.consentConfirmationFlg)
            {
                // 院内情報回答コードが設定されている場合
                if (mCISUsageFlg && mTransactionData.referral != null && mTransactionData.referral.Count() != 0)
                {
                    // An empty referral list counts like null, so both go to the prescription
                    // branch. The message is built directly so that referralList, which none of
                    // the UpdateDisplay calls in this method pass, travels in the body with the
                    // name and SP flag.
                    CommMessage msg = new CommMessage();
                    msgDisplayUpdateMsgReq msgBody = new msgDisplayUpdateMsgReq();
                    msgBody.displayID = CommMessage.DisplayID.SelectionReferral;
                    msgBody.referralList = mTransactionData.referral;
                    msgBody.spAuthTypeFlg = mTransactionData.isAuthtypeSP;
                    msgBody.name = mTransactionData.userName;
                    msg.setMsgBody(msgBody);
                    sendDisplayThread(msg);
                    ReaderLog.Info("UpdateDisplay to DisplayID:{0}", msgBody.displayID);
                    startBuzzerOnTimer(CommConst.BuzzTime.CARE);
                    // With the flag set, entering this method again without the flag cleared shows
                    // ConsentInformation_Confirmation rather than the referral screen a second
                    // time.
                    mTransactionData.consentConfirmationFlg = true;
                }
                else
                {
                    // With CIS off or with no referral codes, the flow goes straight to the
                    // electronic prescription branch, and consentConfirmationFlg is left as it is.
                    BranchDisprayElectronicPrescription();
                }
            }
            else
            {
                // Called with only a display ID; the user name and SP flag that the other screens
                // pass are not given here.
                UpdateDisplay(CommMessage.DisplayID.ConsentInformation_Confirmation);
            }

        }
        /// <summary>
        /// 継承フラグ組み合わせチェック
        /// </summary>
        private void CheckinheritanceFlg()
        {
            //各情報のXMLデータに同意情報が存在する場合
            bool inheritanceFlg = mTransactionData.inheritanceFlg;
            // The flags are copied into locals at entry, so every check below tests the values as
            // they were before this method cleared any field. Clearing a field in one check does
            // not change the outcome of a later check.
            bool inheritedOperationInfoConsFlg = mTransactionData.inheritedOperationInfoConsFlg;
            bool inheritedDiagnosisInfoConsFlg = mTransactionData.inheritedDiagnosisInfoConsFlg;
            bool inheritedPharmConsFlg = mTransactionData.inheritedPharmConsFlg;
            bool inheritedHealthConsFlg = mTransactionData.inheritedHealthConsFlg;
            bool error = false;
            //単一情報の継承の場合
            if (!inheritanceFlg)
            {
                //継承フラグと手術情報・診療情報の組み合わせが不正な場合、継承フラグを全てバツにする。
                if (inheritedOperationInfoConsFlg || inheritedDiagnosisInfoConsFlg || inheritedPharmConsFlg || inheritedHealthConsFlg)
                {
                    // With inheritanceFlg off, any single inherited flag is an invalid
                    // combination, so all four are cleared together. Example: inheritanceFlg false
                    // and inheritedPharmConsFlg true gives all four false and a warning.
                    error = true;
                    mTransactionData.inheritedOperationInfoConsFlg = false;
                    mTransactionData.inheritedDiagnosisInfoConsFlg = false;
                    mTransactionData.inheritedPharmConsFlg = false;
                    mTransactionData.inheritedHealthConsFlg = false;
                }
            }

            //各情報の組み合わせでからチェック
            if (inheritedOperationInfoConsFlg && !mOperationDispFlg)
            {
                // An inherited flag is kept only if its topic is displayed. The DispFlg fields
                // tested in these four checks are the class's own fields, not the pending flags in
                // mTransactionData that DisplayConsent clears.
                mTransactionData.inheritedOperationInfoConsFlg = false;
                error = true;
            }
            if (inheritedDiagnosisInfoConsFlg && !mDiagnosisDispFlg)
            {
                mTransactionData.inheritedDiagnosisInfoConsFlg = false;
                error = true;
            }
            if (inheritedPharmConsFlg && !mPharmDispFlg)
            {
                mTransactionData.inheritedPharmConsFlg = false;
                error = true;
            }
            if (inheritedHealthConsFlg && !mHealthDispFlg)
            {
                mTransactionData.inheritedHealthConsFlg = false;
                error = true;
            }

            //包括表示かつ薬剤表示、健診、手術を表示
            if (mDiagnosisDispFlg && mPharmDispFlg)
            {
                //診療、薬剤個別継承かつ、片方だけ継承
                if (!(inheritedDiagnosisInfoConsFlg && inheritedPharmConsFlg))
                {
                    // When both diagnosis and pharm are displayed, they must be inherited together
                    // or not at all. Example: diagnosis inherited and pharm not clears both. Both
                    // true or both false leaves them as they are.
                    if (inheritedDiagnosisInfoConsFlg || inheritedPharmConsFlg)
                    {
                        error = true;
                        mTransactionData.inheritedDiagnosisInfoConsFlg = false;
                        mTransactionData.inheritedPharmConsFlg = false;
                    }
                }
            }

            if (error)
            {
                // The warning logs the locals, so it shows the combination as received, not the
                // corrected values now in mTransactionData.
                ReaderLog.Warn(String.Format("同意継承フラグ組み合わせエラー inheritanceFlg={0}, inheritedOperationInfoConsFlg={1}," +
                                          "inheritedDiagnosisInfoConsFlg={2}, inheritedPharmConsFlg={3}, inheritedHealthConsFlg={4}",
                                          inheritanceFlg, inheritedOperationInfoConsFlg, inheritedDiagnosisInfoConsFlg, inheritedPharmConsFlg, inheritedHealthConsFlg));
            }
        }

        /// <summary>
        /// 資格確認結果応答要求およびトレール情報出力要求送信
        /// </summary>
        private void RequestCredentialAndTrailOutput()
        {
            // Consent details go into the body only when an electronic prescription identifier
            // exists. Otherwise the body carries only verificationNumberB, needEndCheckSPFlg and
            // whatever values the new object holds by default.
            msgRecordInsuranceAsyncReq bodyValue = new msgRecordInsuranceAsyncReq();
            // 電子処方箋引換証番号、同意情報の確定
            if (!String.IsNullOrEmpty(mTransactionData.identifier))
            {
                // 引換番号
                bodyValue.identifier = mTransactionData.identifier;
                // 特定健診情報取得同意フラグ
                bodyValue.healthConsFlg = mTransactionData.healthConsFlg;
                // 薬剤情報取得同意フラグ
                bodyValue.pharmConsFlg = mTransactionData.pharmConsFlg;
                // 診療情報取得同意フラグ
                bodyValue.diagnosisInfoConsFlg = mTransactionData.diagnosisConsFlg;
                // 傷病名等情報調剤目的以外参照同意フラグ
                bodyValue.limitConsFlg = true;
                // 傷病名等情報取得同意フラグ
                bodyValue.diseasesConsFlg = mTransactionData.diseasesConsFlg;
                // 本人確認結果
                bodyValue.bioAuthResult = mTransactionData.bioAuthResultFlg;
                // 処方箋の交付形態
                bodyValue.prescriptionIssuanceForm = mTransactionData.prescriptionIssuanceForm.ToString();
                //公費情報取得同意フラグ
                bodyValue.publicExpenseInfoConsFlg = mTransactionData.publicExpenseInfoConsFlg;
                // 選択された電子処方箋ID
                bodyValue.selectedPrescriptions = new List<string>();
                // A null prescription list leaves selectedPrescriptions as an empty list, not
                // null. Only entries whose selected is true add their id.
                if (mTransactionData.prescription != null)
                {
                    foreach (var prescreption in mTransactionData.prescription)
                    {
                        if (prescreption.selected == true)
                        {
                            bodyValue.selectedPrescriptions.Add(prescreption.id);
                        }
                    }
                }
                // 手術情報取得同意フラグ
                bodyValue.operationInfoConsFlg = mTransactionData.operationInfoConsFlg;
                // 包括同意フラグ
                bodyValue.inclusiveConsentFlg = mTransactionData.inclusiveConsentFlg;
                // 継承フラグ
                bodyValue.consentInheritanceFlg = mTransactionData.consentInheritanceFlg;
                // 確認した内容の記録 選択された院内情報回答コード
                if (mTransactionData.referral != null)
                {
                    // selectedReferral and selectedSubsidyIDs stay unassigned when their source
                    // list is null, unlike selectedPrescriptions, which is always a list on this
                    // path.
                    bodyValue.selectedReferral = mTransactionData.referral.Where(refe => refe.selected == true).Select(refe => refe.id).ToList();
                }

                // 照合番号B
                if (mTransactionData.authMethod == TransactionData.SelectedAuthMethod.FaceAuth && mTransactionData.bioAuthResultFlg)
                {
                    // The verification number is sent only for a face authentication that
                    // succeeded; any other method, or a failed result, sends an empty string.
                    bodyValue.verificationNumberB = mTransactionData.mGetVerificationNumberB;
                }
                else
                {
                    bodyValue.verificationNumberB = "";
                }
                bodyValue.authType = (int)mTransactionData.authType;

                if (mTransactionData.MedicalExpenseSubsidyListInfo != null)
                {
                    bodyValue.selectedSubsidyIDs = mTransactionData.MedicalExpenseSubsidyListInfo.Where(refe => refe.selected == true).Select(refe => refe.subsidyID).ToList();
                }
            }
            // Covers an empty identifier, where the field was never assigned, and a null
            // mGetVerificationNumberB, so the request never carries a null number.
            if (bodyValue.verificationNumberB == null)
            {
                bodyValue.verificationNumberB = "";
            }

            // True only when an end check is needed and none is already being processed. Example:
            // needEndCheckSPFlg true and processingEndCheckSPFlg true sends false.
            bodyValue.needEndCheckSPFlg = mTransactionData.needEndCheckSPFlg && !mTransactionData.processingEndCheckSPFlg;
            // マスク
            Regex regex = new Regex(".");
            // Each character except a newline becomes "1", so the length is kept: "4821" becomes
            // "1111". bodyValue still holds the unmasked number, because Replace returns a new
            // string and the body field keeps the old one. Masking happens before
            // logTransactionData so the log shows only the masked form. Regex.Replace throws on a
            // null input, so a null field is masked as an empty string.
            mTransactionData.mGetVerificationNumberB = regex.Replace(mTransactionData.mGetVerificationNumberB ?? "", "1");
            // The PIN is masked the same way even though it is not part of the request body.
            mTransactionData.inputPin = regex.Replace(mTransactionData.inputPin ?? "", "1");

            ReaderLog.Debug("保持している情報");
            mTransactionData.logTransactionData();

            CommMessage message = new CommMessage();
            message.setMsgBody(bodyValue);

            // The masked strings remain in mTransactionData after the send, so the original number
            // and PIN are no longer held there once this method returns.
            sendConnectionProcess(message, true);

        }

        /// <summary>
        /// F0533：同意確認（薬剤情報）表示結果受信
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F0533(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0533 Execute");

            //ブザータイマー満了処理
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer Stop.");

            //入力内容の確認
            msgConsentPharmMsgReq msgBody = new msgConsentPharmMsgReq();
            msg.getMsgBody(ref msgBody);
            int consentResult = msgBody.consentResult;
            ReaderLog.Info(String.Format("同意確認(薬剤情報)結果：{0}", consentResult));

            // The answer has arrived, so the buzzer is stopped before the result is read. Only 0
            // counts as consent; any other value, for example 1, is recorded as refusal.
            if (consentResult == 0)
            {
                mTransactionData.pharmConsFlg = true;
            }
            else
            {
                mTransactionData.pharmConsFlg = false;
            }
            // Clearing the flag marks the pharm answer as received. DisplayConsent then shows the
            // next pending topic, or leaves the consent screens if none is left.
            mTransactionData.consentConfirmationFlg = false;
            DisplayConsent();

            return 0;
        }

        /// <summary>
        /// F0514：同意確認（特定検診情報）表示結果受信
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F0514(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0514 Execute");

            //ブザータイマー満了処理
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer Stop.");

            //入力内容の確認
            msgConsentHealthMsgReq msgBody = new msgConsentHealthMsgReq();
            msg.getMsgBody(ref msgBody);
            int consentResult = msgBody.consentResult;
            ReaderLog.Info(String.Format("同意確認(特定検診情報)結果：{0}", consentResult));

            // Same rule as the pharm handler: 0 sets healthConsFlg, any other value clears it.
            if (consentResult == 0)
            {
                mTransactionData.healthConsFlg = true;
            }
            else
            {
                mTransactionData.healthConsFlg = false;
            }
            // As in the other result handlers, the flag is cleared before DisplayConsent so that
            // it does not show the confirmation screen.
            mTransactionData.consentConfirmationFlg = false;
            DisplayConsent();

            return 0;
        }

        /// <summary>
        /// F0537：同意確認（診療情報）表示結果受信
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F0537(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0537 Execute");

            //ブザータイマー満了処理
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer Stop.");

            //入力内容の確認
            msgConsentDiagnosisMsgReq msgBody = new msgConsentDiagnosisMsgReq();
            msg.getMsgBody(ref msgBody);
            int consentResult = msgBody.consentResult;
            ReaderLog.Info(String.Format("同意確認(診療情報)結果：{0}", consentResult));

            // A refusal clears pharmConsFlg too, so after this handler the pharm consent always
            // equals the diagnosis answer, whatever pharm value was held before.
            if (consentResult == 0)
            {
                mTransactionData.diagnosisConsFlg = true;
                //診療情報を取得する場合は、薬剤情報を取得する必要があるため、 薬剤同意情報をONにします。
                mTransactionData.pharmConsFlg = true;
            }
            else
            {
                mTransactionData.diagnosisConsFlg = false;
                mTransactionData.pharmConsFlg = false;
            }
            // DisplayConsent has already cleared pharmDispFlg with diagnosisDispFlg, so no pharm
            // screen follows to ask again and overwrite this value.
            mTransactionData.consentConfirmationFlg = false;
            DisplayConsent();

            return 0;
        }

        /// <summary>
        /// F0515：URL有効期限切れチェック結果受信
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F0515(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0515 Execute");

            //ブザータイマー満了処理
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer Stop.");

            msgPrescriptionExpiredMsg msgBody = new msgPrescriptionExpiredMsg();
            msg.getMsgBody(ref msgBody);

            // Only an unexpired result continues the consent screens. The expired branch shows
            // ConfirmComplete_PrescriptionSelected and does not call DisplayConsent.
            if (!msgBody.expiredFlg)
            {
                DisplayConsent();
            }
            else
            {
                //4.3.5.3. ①本人確認結果リセット
                mTransactionData.bioAuthResultFlg = true;
                //「画面表示更新要求」（表示ID=50）を表示スレッドに送信する。
                CommMessage message = new CommMessage();
                // bioAuthResultFlg is set to true just above, so a later request built from the
                // transaction data carries a true identity result. The screen is built directly
                // with the name and SP flag, and the consent flags are left untouched.
                msgDisplayUpdateMsgReq body = new msgDisplayUpdateMsgReq();
                body.displayID = CommMessage.DisplayID.ConfirmComplete_PrescriptionSelected;
                body.name = mTransactionData.userName;
                body.spAuthTypeFlg = mTransactionData.isAuthtypeSP;
                
                message.setMsgBody(body);
                sendDisplayThread(message);

                startBuzzerOnTimer(CommConst.BuzzTime.CARE);
            }

            return 0;
        }

        /// <summary>
        /// F1215：薬剤情報保存同意未表示エラー通知受信
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F1215(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F1215 Execute");

            //ブザータイマー満了処理
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer Stop.");

            // Next on the update notice of the first registration (F1224): the registration
            // complete screen, whose end button (E25) goes on to F1225. No flag changes here.
            UpdateDisplay(CommMessage.DisplayID.HealthInsuranceCardRegistComplete);

            startBuzzerOnTimer(CommConst.BuzzTime.CARE);

            return 0;
        }
        /// <summary>
        /// F0516：傷病名等保存同意確認結果受信
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F0516(in DEF_MEVT evt, in CommMessage msg)
        {
            // No message body is read; the next screen depends only on the transaction data and
            // mDiseasesDispFlg.
            ReaderLog.Info("F0516 Execute");

            //ブザータイマー満了処理
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer Stop.");

            // SelectProvision needs the EXIST code together with mDiseasesDispFlg; otherwise SelectPublicExpenseInfo is shown
            // if public-expense info is to be displayed. With neither, the display stays as it is
            // but the buzzer still sounds.
            ReaderLog.Info("existSpecifiedDeseases:{0},diseasesDispFlg:{1}", mTransactionData.existSpecifiedDeseases, mDiseasesDispFlg);
            //特定労災結果が存在し、傷病表示情報が過去に表示されていない場合に、電子処方箋情報(入力内容の確認)を表示する
            if ((1 == mTransactionData.existSpecifiedDeseases) && (mDiseasesDispFlg))
            {
                //入力内容の確認表示
                UpdateDisplay(CommMessage.DisplayID.SelectProvision);
                // 公費(入院時医療等)情報あり(入力内容の確認) SHR101を想定
            }
            else if (mTransactionData.publicExpenseInfoDispFlg)
            {
                UpdateDisplay(CommMessage.DisplayID.SelectPublicExpenseInfo);
            }

            //ブザー再生
            startBuzzerOnTimer(CommConst.BuzzTime.CARE);

            return 0;
        }

        #endregion

        #region オンライン資格確認等システム連携処理

        /// <summary>
        /// F0218：オフライン時のエラー表示完了受信
        /// </summary>
        /// <param name="evt">タイマー</param>
        /// <returns></returns>
        internal int F0218(in DEF_MEVT evt, in CommMessage msg)
        {
            // Four timers are stopped here, before the request is built and before the transaction
            // data is cleared.
            ReaderLog.Info("F0218 Execute");

            //ConnectionProcess送信完了待ちタイマー停止
            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");

            ReaderLog.Info("MyNumberCard Ejected");

            //ブザータイマー満了処理
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer Stop.");

            //特徴量抽出応答待ちタイマー停止要求
            ExtractFeatureResponseTimer.Stop();
            ReaderLog.Info("ExtractFeatureResponse_Timer Stop");

            //廃止マイナンバーカードチェック検知NGタイマー停止要求
            // マイナカードの排出は完了したが、NGの停止が完了していないため停止
            CardCheckNgTimer.Stop();
            ReaderLog.Info("CardCheckNgTimer Stop.");

            ReaderLog.Debug("保持している情報");
            mTransactionData.logTransactionData();

            // Without an electronic prescription identifier, no stop-monitoring request is sent.
            // The camera, face verification, display and state steps below run either way.
            if (!String.IsNullOrEmpty(mTransactionData.identifier))
            {
                // 電子処方箋引換証番号、同意情報の確定
                msgStopMonitoringMsgReq msgBody = new msgStopMonitoringMsgReq();
                // The body is first read from the incoming message, so any field not assigned
                // below keeps the value that message carried.
                msg.getMsgBody(ref msgBody);

                msgBody.identifier = mTransactionData.identifier;
                // 特定健診情報取得同意フラグ
                msgBody.healthConsFlg = mTransactionData.healthConsFlg;
                // 薬剤情報取得同意フラグ
                msgBody.pharmConsFlg = mTransactionData.pharmConsFlg;
                // 診療情報取得同意フラグ
                msgBody.diagnosisConsFlg = mTransactionData.diagnosisConsFlg;
                // 傷病名等情報調剤目的以外参照同意フラグ
                msgBody.limitConsFlg = true;
                // 傷病名等情報取得同意フラグ
                msgBody.diseasesConsFlg = mTransactionData.diseasesConsFlg;
                // 本人確認結果
                msgBody.bioAuthResultFlg = mTransactionData.bioAuthResultFlg;
                // 処方箋の交付形態
                msgBody.prescriptionIssuanceForm = mTransactionData.prescriptionIssuanceForm.ToString();
                // 選択された電子処方箋ID
                msgBody.selectedPrescriptions = new List<string>();
                if (mTransactionData.prescription != null)
                {
                    foreach (var prescreption in mTransactionData.prescription)
                    {
                        if (prescreption.selected == true)
                        {
                            msgBody.selectedPrescriptions.Add(prescreption.id);
                        }
                    }
                }
                // 手術情報取得同意フラグ
                msgBody.operationInfoConsFlg = mTransactionData.operationInfoConsFlg;
                //公費情報取得同意フラグ
                msgBody.publicExpenseInfoConsFlg = mTransactionData.publicExpenseInfoConsFlg;

                // 照合番号B
                if (mTransactionData.authMethod == TransactionData.SelectedAuthMethod.FaceAuth && mTransactionData.bioAuthResultFlg)
                {
                    // On this path the number comes from ocrResult, and only for a successful face
                    // authentication; any other case sends an empty string.
                    msgBody.verificationNumberB = mTransactionData.ocrResult;
                }
                else
                {
                    msgBody.verificationNumberB = "";
                }
                // 包括同意フラグ
                msgBody.inclusiveConsentFlg = mTransactionData.inclusiveConsentFlg;
                // 継承フラグ
                msgBody.consentInheritanceFlg = mTransactionData.consentInheritanceFlg;
                // 確認した内容の記録 選択された院内情報回答コード
                if (mTransactionData.referral != null)
                {
                    msgBody.selectedReferral = mTransactionData.referral.Where(refe => refe.selected == true).Select(refe => refe.id).ToList();
                }
                // 資格確認結果送信要求が送信されるのでauth Type追加
                msgBody.authType = (int)mTransactionData.authType;

                if (mTransactionData.MedicalExpenseSubsidyListInfo != null)
                {
                    msgBody.selectedSubsidyIDs = mTransactionData.MedicalExpenseSubsidyListInfo.Where(subsidy => subsidy.selected == true).Select(subsidy => subsidy.subsidyID).ToList();
                }

                // Reached with null only when ocrResult was null; the replacement keeps a null
                // number out of the request.
                if (msgBody.verificationNumberB == null)
                {
                    msgBody.verificationNumberB = "";
                }

                ReaderLog.Debug("保持している情報(クリア前)");
                mTransactionData.logTransactionData();

                CommMessage message = new CommMessage();
                message.setMsgBody(msgBody);
                // Sent before mTransactionData.Clear below. The body therefore has to be filled
                // from the transaction data here, while those values still exist.
                sendConnectionProcess(message, true);
            }

            // 顔認証カメラの停止
            stopFaceCamera();

            //InitialsDBの初期化処理を実施
            CommMessage ReqMessage = new CommMessage();
            ReqMessage.setMsgHead(CommMessage.DEF_MSGID_STOP_FACE_AUTH_REQ);
            // A head-only request that tells the face-verification thread to stop face
            // authentication.
            sendFaceVerifyThread(ReqMessage);
            //顔検出NGだった場合、本人確認顔認証画面が表示されたま、QRコードを抜くと、失敗回数が記録しないように
            //失敗回数をクリアとする
            mTransactionData.FARetryCount = 0;
            // 初期化画面遷移を要求する
            CommMessage msgInitial = new CommMessage();
            // Also head-only: the display thread gets a buzzer-stop request and no display ID.
            msgInitial.setMsgHead(CommMessage.DEF_MSGID_BUZZER_STOP_REQ);
            sendDisplayThread(msgInitial);

            // The logs before and after Clear show the transaction data with and without the
            // values used in the request above.
            mTransactionData.Clear();
            ReaderLog.Debug("保持している情報(クリア後)");
            mTransactionData.logTransactionData();

            finalInputFlg = false;  // 最終入力フラグをOFFにする

            // マイナンバーカードOFF
            stopMncCamera();

            // LightSwitch(0) returning false reports an OCR LED connection error. The method still
            // goes on to set S_06_EJECT and return 0.
            if (!fAHardwareThread.LightSwitch(0))
            {
                Error2Main(CommConst.DEF_ERROR_CODE.OCR_LED_CONNECTION_ERROR, (int)ReaderLog.LOG_LEVEL.Error, 
                    CommConst.getErrorCode2ErrorMsgCode(CommConst.DEF_ERROR_CODE.OCR_LED_CONNECTION_ERROR));
            }

            State = DEF_STATE.S_06_EJECT;

            return 0;
        }

        /// <summary>
        /// F0619：停止要求時のエラー検出受信
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F0619(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0619 Execute");

            //ConnectionProcess送信完了待ちタイマー停止
            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");

            CommMessage message = new CommMessage();
            msgStopMonitoringMsgRes msgBody = new msgStopMonitoringMsgRes();
            msg.getMsgBody(ref msgBody);

            // Only SUCCESS and SP_EJECT change State. The not-ejected and reader-error cases warn,
            // change the screen and start CardCheckNgTimer while leaving State as it is. Any other
            // code goes to sendErrorMessageFromOnshiLibNoPin.
            switch (msgBody.errorCode)
            {
                // SP_EJECT is handled like a normal completion: the mode check is sent and the
                // state returns to S_00_WAITING_FORINIT.
                case EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS:
                case EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE.SP_EJECT:
                    //ОKならメッセージを生成して送る
                    //停止検知メッセージ
                    message.setMsgHead(CommMessage.DEF_MSGID_CHECK_MODE_REQ);
                    sendConnectionProcess(message, true);
                    State = DEF_STATE.S_00_WAITING_FORINIT;
                    break;

                // The card or phone was not ejected: the message code comes from the result code,
                // and the Forget screen is shown.
                case (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS_CARD_NOT_EJECT):
                case (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE.SP_NOT_EJECT):
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Warn, CommConst.getOnshiAuthSPResCode2MessageCode(msgBody.errorCode),
                        msgBody.errorCode, 0, "");
                    UpdateDisplay(CommMessage.DisplayID.Forget);
                    CardCheckNgTimer.Start();
                    break;
                // Reader missing or not open: the same warning path, but with the ReadingCardError
                // screen.
                case (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE.READER_NOT_FOUND):
                case (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE.SP_READER_NOT_FOUND):
                case (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE.LEADER_WRITER_NOT_OPEN):
                    // ブランク表示からにする
                    ErrorToMainWindow(ReaderLog.LOG_LEVEL.Warn, CommConst.getOnshiAuthSPResCode2MessageCode(msgBody.errorCode),
                        msgBody.errorCode, 0, "");
                    UpdateDisplay(CommMessage.DisplayID.ReadingCardError);
                    CardCheckNgTimer.Start();
                    break;
                default:
                    sendErrorMessageFromOnshiLibNoPin(msgBody.errorCode);
                    break;
            }

            return 0;
        }

        /// <summary>
        /// F1519:ローカル同意情報参照処理要求
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal int F1519(in DEF_MEVT evt, in CommMessage msg)
        {
            // Only the connection send timer is stopped; no reply, display change or state change
            // follows, and the message is not read.
            ReaderLog.Info("F1519 Execute");

            //ConnectionProcess送信完了待ちタイマー停止
            ConnectionProcessSendTimer.Stop();
            ReaderLog.Info("OnWaitingConnectionProcess_Timer Stop");

            return 0;
        }

        #endregion

        #region 顔認証連携IO制御部通信処理

        /// <summary>
        /// Turns the event into a face authentication failure request with an empty reason and
        /// hands it to sendMessage. evt and msg are not read, and the method always returns 0.
        /// </summary>
        internal int F0326(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0326 Execute");
            // 認証失敗通知メッセージを作成してメインスレッドに送信
            CommMessage message = new CommMessage();
            msgFaceAuthFailureMsgReq body = new msgFaceAuthFailureMsgReq();
            body.failureReason = "";
            message.setMsgBody(body);
            sendMessage(message);
            ReaderLog.Info(String.Format("sendMessage to MainThread. MessageID:{0}", message.head.messageID));
            return 0;
        }

        #endregion
    }
}
