/*
 * Handlers on MainThread that respond to received screen-result messages about electronic
 * prescriptions, surgery-information consent and medical-expense subsidy consent. Each message
 * handler stops BuzzerRingingTimer, reads the message body into a typed object, and updates shared
 * fields in mTransactionData such as selection marks, bioAuthResultFlg and consent flags. It then
 * either calls UpdateDisplay with a DisplayID and restarts the buzzer through startBuzzerOnTimer,
 * or hands off to DisplayConsent or DisplayUsageConfirmation. BranchDisprayElectronicPrescription
 * chooses the next screen from mPrescriptionExecutionFlg and the stored prescriptions. DO and CARE
 * select buzz patterns, and NONE leaves the buzzer silent.
 */
using EvdeLio;
using System;
using System.Linq;
using System.Timers;
using static EvdeLio.CommConst;
using static FaceAuthReader.MainThread;
using static FaceAuthReader.TransactionData;

namespace FaceAuthReader
{
    /// <summary>
    /// メインスレッドのオペレータクラスが実装する機能
    /// </summary>
    public partial class MainThread : IDisposable
    {
        /// <summary>
        /// 選択画面
        /// </summary>
        /// <param name="evt">イベント</param>
        /// <param name="msg">受信したメッセージ</param>
        /// <returns></returns>
        private int F0541(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0541 Execute.");
            ReaderLog.Info("BuzzerRingingTimer stop");
            // Any running buzzer timer is stopped first; startBuzzerOnTimer restarts it at the end
            // with the buzz time chosen below (NONE leaves it stopped).
            BuzzerRingingTimer.Stop();

            // Marks the prescription selection form as active. It is cleared again only when no
            // prescription comes back selected.
            mTransactionData.mSelectPrescriptionFormFlg = true;

            msgPrescriptionSelectMsg msgObj = new msgPrescriptionSelectMsg();
            msg.getMsgBody(ref msgObj);
            // x walks mTransactionData.prescription in step with the received list, so entries are
            // matched by position. The stored array must hold at least as many entries as the
            // message carries.
            int x = 0;
            bool flg = false;
            bool expiredFlg = false;
            BuzzTime buzzTime = BuzzTime.NONE;
            // flg becomes true if any item is selected. expiredFlg becomes true only for a
            // selected item with expireKbn 1. Example: selected [true, false, true] with expireKbn
            // [0, 1, 1] sets both flags, because the third item is selected and expired.
            foreach (Prescription item in msgObj.prescriptions)
            {
                mTransactionData.prescription[x].selected = item.selected;
                if (item.selected == true)
                {
                    ReaderLog.Info($"[Info] index:{x} expired:{item.expireKbn}");
                    flg = true;
                    if (item.expireKbn == 1)
                    {
                        expiredFlg = true;
                        ReaderLog.Info($"[Info] index:{x} expiredFlg:{expiredFlg}");

                    }
                }
                x++;
            }

            // Branch order matters: having nothing selected wins over expiry, and expiry wins over
            // normal completion.
            if (flg == false)
            {
                mTransactionData.mSelectPrescriptionFormFlg = false;
                mTransactionData.bioAuthResultFlg = true;
                var text = "";
                UpdateDisplay(CommMessage.DisplayID.ConfirmComplete_PrescriptionNoExist, in text, mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP, false);
                buzzTime = BuzzTime.DO;
            }
            else if (expiredFlg == true)
            {
                // The expired path leaves bioAuthResultFlg and mSelectPrescriptionFormFlg
                // unchanged and sounds CARE.
                var text = "";
                UpdateDisplay(CommMessage.DisplayID.PrescriptionExpired, in text, mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP, false);
                buzzTime = BuzzTime.CARE;
            }
            else
            {
                mTransactionData.bioAuthResultFlg = true;
                // With a null userName no screen is shown and buzzTime stays NONE, so the buzzer
                // stays stopped even though bioAuthResultFlg is already true.
                if (mTransactionData.userName != null)
                {
                    var text = "";
                    UpdateDisplay(CommMessage.DisplayID.ConfirmComplete_PrescriptionSelected, in text, mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP, false);
                    buzzTime = BuzzTime.DO;
                }
            }
            ReaderLog.Info($"bioAuthResultFlg:{mTransactionData.bioAuthResultFlg}");

            // buzzTime is DO on completion, CARE on expiry, and NONE only in the null-userName
            // case.
            startBuzzerOnTimer(buzzTime);
            ReaderLog.Info($"BuzzerRingingTimer Reset.");
            return 0;
        }
        /// <summary>
        /// 電子処方箋関係画面表示処理
        /// </summary>
        private void BranchDisprayElectronicPrescription()
        {
            // The screen and buzzer depend on mPrescriptionExecutionFlg. NO_E_PRESCRIPTION_EP asks
            // for an issuance form. PHARMACY_COMPATIBLE_EP branches on the refill flag and the
            // prescription count. Every other value completes authentication.
            ReaderLog.Info($"電子処方箋関係画面表示処理 mPrescriptionExecutionFlg:{mPrescriptionExecutionFlg}, mSelectPrescriptionFormFlg:{mTransactionData.mSelectPrescriptionFormFlg}");
            // 電子処方箋の場合
            if (mPrescriptionExecutionFlg == DEF_INSTITUTION_CODE.NO_E_PRESCRIPTION_EP)
            {
                // bioAuthResultFlg is held false while the issuance-form screen waits for the
                // user's choice.
                mTransactionData.bioAuthResultFlg = false;
                var text = "";
                UpdateDisplay(CommMessage.DisplayID.SelectIssuanceForm, in text, mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP, false);
                startBuzzerOnTimer(BuzzTime.CARE);
            }
            else if (mPrescriptionExecutionFlg == DEF_INSTITUTION_CODE.PHARMACY_COMPATIBLE_EP)
            {
                // A null prescription list counts as 0, so it takes the no-prescription path.
                int count = mTransactionData.prescription == null ? 0 : mTransactionData.prescription.Count();
                // The refill notice takes priority over the count check. Resetting
                // refillSupportedDispFlg means the notice is shown only once per time the flag is
                // set.
                if (mTransactionData.refillSupportedDispFlg == true)
                {

                    var text = "";
                    UpdateDisplay(CommMessage.DisplayID.RefillNoSupported, in text, mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP, false);
                    mTransactionData.bioAuthResultFlg = false;
                    mTransactionData.refillSupportedDispFlg = false;
                    startBuzzerOnTimer(BuzzTime.CARE);
                }
                else if (count <= 0)
                {
                    // No prescriptions means authentication completes with the no-prescription
                    // screen and a DO buzz.
                    var text = "";
                    UpdateDisplay(CommMessage.DisplayID.ConfirmComplete_PrescriptionNoExist, in text, mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP, false);
                    mTransactionData.bioAuthResultFlg = true;
                    startBuzzerOnTimer(BuzzTime.DO);
                }
                else
                {
                    // One or more prescriptions leads to the submission-selection screen. The auth
                    // result stays false until that choice comes back.
                    var text = "";
                    UpdateDisplay(CommMessage.DisplayID.SubmissionSelection, in text, mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP, false);
                    mTransactionData.bioAuthResultFlg = false;
                    startBuzzerOnTimer(BuzzTime.CARE);
                };
            }
            else
            {
                // Every remaining mode completes authentication. The screen is chosen first by
                // MEDICAL_COMPATIBLE_EP, then by an INVALID_CREDENTIALS auth result, otherwise the
                // plain completion screen.
                mTransactionData.bioAuthResultFlg = true;
                ReaderLog.Info($"bioAuthResultFlg:{mTransactionData.bioAuthResultFlg}");

                if (mPrescriptionExecutionFlg == DEF_INSTITUTION_CODE.MEDICAL_COMPATIBLE_EP)
                {
                    var text = "";
                    UpdateDisplay(CommMessage.DisplayID.ConfirmComplete_PrescriptionSelected, in text, mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP, false);
                }
                else if (mTransactionData.authResult == TransactionData.AuthResultList.INVALID_CREDENTIALS)
                {
                    var text = "";
                    UpdateDisplay(CommMessage.DisplayID.CertificateInvalidation_CredenialsValid, in text, mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP, false);
                }
                else
                {
                    var text = "";
                    UpdateDisplay(CommMessage.DisplayID.ConfirmComplete, in text, mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP, false);
                }
                // All three completion screens share the DO buzz.
                startBuzzerOnTimer(BuzzTime.DO);
            }
        }

        /// <summary>
        /// 同意確認(手術情報)結果受信
        /// </summary>
        /// <param name="evt">イベント</param>
        /// <param name="msg">受信したメッセージ</param>
        /// <returns></returns>
        internal int F0542(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0542 Execute");
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer Stop.");
            msgConsentOperationMsgReq msgObj = new msgConsentOperationMsgReq();
            msg.getMsgBody(ref msgObj);

            int consentResult = msgObj.consentResult;
            ReaderLog.Info($"同意確認(手術情報)結果：{consentResult}");
            // Only 0 counts as consent. Any other value, including unexpected codes, clears
            // operationInfoConsFlg.
            if (consentResult == 0)
            {
                mTransactionData.operationInfoConsFlg = true;
            }
            else
            {
                mTransactionData.operationInfoConsFlg = false;
            }
            // consentConfirmationFlg is cleared before DisplayConsent runs, so that call sees the
            // confirmation as finished.
            mTransactionData.consentConfirmationFlg = false;
            DisplayConsent();
            return 0;
        }

        /// <summary>
        /// 提出選択画面データをセットし、画面表示を行う
        /// </summary>
        /// <param name="evt">イベント</param>
        /// <param name="msg">受信したメッセージ</param>
        /// <returns></returns>
        internal int F0539(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0539 Execute.");
            ReaderLog.Info("BuzzerRingingTimer stop");
            BuzzerRingingTimer.Stop();

            // 受信データ取得
            msgSubmissionSelectionMsg msgObj = new msgSubmissionSelectionMsg();
            msg.getMsgBody(ref msgObj);
            BuzzTime buzzerTime = BuzzTime.NONE;

            // The finally block restarts the buzzer with whatever buzzerTime holds; if nothing
            // assigned it, NONE leaves it stopped.
            try
            {
                // 初期表示時：「受付済み」
                if (msgObj.SubmissionSelection == DEF_SUBMISSION_SELECTION.CONTACTED)
                {
                    // An already-contacted submission completes authentication with the
                    // no-prescription screen, without touching any selection marks.
                    ReaderLog.Info("Choose a contacted prescription");
                    mTransactionData.bioAuthResultFlg = true;
                    var text = "";
                    UpdateDisplay(CommMessage.DisplayID.ConfirmComplete_PrescriptionNoExist, in text, mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP, false);

                    buzzerTime = BuzzTime.DO;
                }
                else
                {
                    ReaderLog.Info("Choose a NoContacted prescription");

                    // 1枚の場合
                    if (mTransactionData.prescription?.Count() == 1)
                    {
                        // The loop over a single-element list only checks whether that one
                        // prescription has expireKbn 1. A null list makes Count() null, which is
                        // not equal to 1, so a null list goes to the else branch.
                        foreach (var item in mTransactionData.prescription)
                        {
                            if (item.expireKbn == 1)
                            {
                                var text = "";
                                UpdateDisplay(CommMessage.DisplayID.PrescriptionExpired, in text, mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP, false);
                                // The expired single prescription is still marked selected at
                                // index 0, but bioAuthResultFlg is not set.
                                mTransactionData.prescription[0].selected = true;
                                buzzerTime = BuzzTime.CARE;
                                // Returning from inside try still runs the finally block, so the
                                // buzzer restarts with CARE.
                                return 0;
                            }
                        }

                        // A single valid prescription is auto-selected, and authentication
                        // completes without showing a selection screen.
                        mTransactionData.prescription[0].selected = true;

                        mTransactionData.bioAuthResultFlg = true;
                        var text1 = "";
                        UpdateDisplay(CommMessage.DisplayID.ConfirmComplete_PrescriptionSelected, in text1, mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP, false);

                        buzzerTime = BuzzTime.DO;
                    }
                    else
                    {
                        // The count is passed as the display text. For example, 3 prescriptions
                        // give "3", an empty list gives "0", and a null list leaves text null.
                        var text = mTransactionData.prescription?.Count().ToString();
                        UpdateDisplay(CommMessage.DisplayID.SelectPrescription, in text, mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP, false);
                        buzzerTime = BuzzTime.CARE;
                    }
                }
            }
            finally
            {
                startBuzzerOnTimer(buzzerTime);
                ReaderLog.Info("BuzzerRingingTimer Reset. bioAuthResultFlg:{0}", mTransactionData.bioAuthResultFlg);
            }
            return 0;
        }

        /// <summary>
        /// 門前薬局参照同意画面
        /// </summary>
        /// <param name="evt">イベント</param>
        /// <param name="msg">受信したメッセージ</param>
        /// <returns></returns>
        internal int F0543(in DEF_MEVT evt, in CommMessage msg)
        {
            // Unlike F0539 and F0541, the message body is not read here; the branch depends only
            // on the stored prescriptions.
            ReaderLog.Info("F0543 Execute.");
            ReaderLog.Info("BuzzerRingingTimer stop");
            BuzzerRingingTimer.Stop();

            BuzzTime buzzerTime;

            int? count = mTransactionData.prescription?.Count();

            // A null list and an empty list both count as 0.
            if ((count ?? 0) == 0)
            {
                mTransactionData.bioAuthResultFlg = true;
                ReaderLog.Info($"bioAuthResultFlg:{mTransactionData.bioAuthResultFlg}");

                var text = "";
                // With nothing to submit, authentication completes with a DO buzz.
                UpdateDisplay(CommMessage.DisplayID.ConfirmComplete_PrescriptionNoExist, in text, mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP, false);
                buzzerTime = BuzzTime.DO;
            }
            else
            {
                var text = "";
                // When prescriptions exist, the submission-selection screen is shown and
                // bioAuthResultFlg is left unchanged.
                UpdateDisplay(CommMessage.DisplayID.SubmissionSelection, in text, mTransactionData.userName, null, false, null, null, false, mTransactionData.isAuthtypeSP, false);
                buzzerTime = BuzzTime.CARE;
            }
            startBuzzerOnTimer(buzzerTime);
            ReaderLog.Info("BuzzerRingingTimer Reset.");
            return 0;
        }

        /// <summary>
        /// 医療費助成利用確認
        /// </summary>
        /// <param name="evt">イベント</param>
        /// <param name="msg">受信したメッセージ</param>
        /// <returns></returns>
        internal int F0544(in DEF_MEVT evt, in CommMessage msg)
        {
            ReaderLog.Info("F0544 Execute");
            BuzzerRingingTimer.Stop();
            ReaderLog.Info("BuzzerRingingTimer Stop.");
            msgChoicePublicInformationReq msgObj = new msgChoicePublicInformationReq();
            msg.getMsgBody(ref msgObj);

            int result = msgObj.deliverableResult;
            ReaderLog.Info($"医療費助成情報利用確認結果：{result}");
            // Only a deliverableResult of 0 grants use of the subsidy information. Any other value
            // clears publicExpenseInfoConsFlg.
            if (result == 0)
            {
                mTransactionData.publicExpenseInfoConsFlg = true;
            }
            else
            {
                mTransactionData.publicExpenseInfoConsFlg = false;
            }
            // The pending-confirmation flag is cleared before DisplayUsageConfirmation runs,
            // matching the order used in F0542.
            mTransactionData.consentConfirmationFlg = false;
            DisplayUsageConfirmation();
            return 0;
        }
    }
}
