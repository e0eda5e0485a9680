/*
 * Adds to OnshiAuthMainTask a set of query and session calls. Each first checks a reader name
 * against the device list through SearchCardReader, then answers from data the task already holds:
 * the stored qualification JSON, flags in the settings file, the web socket's client certificates,
 * and the PC/SC reader list. CheckInsured and CheckInitialized are the shared gates, and Info or
 * out values are filled only when the gate returns success. The smartphone flow starts with
 * CheckSP, which stores the pair reader on the device entry. PinAuthAsyncSP and BioAuthAsyncSP
 * require that stored pair, and EndCheckSP clears it. Close cancels the shared closeSource and
 * replaces it, which ends any CheckSP wait in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Common;
using NoPinCard;

namespace OnshiAuth
{
    /// <summary>
    /// The members 013 calls, checked like the others: parameters, then the reader's session
    /// (SearchCardReader), then the insurance id the last authentication stored. Their data come
    /// from that session's qualification result (InsuranceStatus) and from OqsAuth.ini.
    /// </summary>
    public partial class OnshiAuthMainTask
    {
        /// <summary>
        /// Cancelled by Close: ends the CheckCard and CheckSP waits.
        /// </summary>
        private CancellationTokenSource closeSource = new CancellationTokenSource();

        /// <summary>
        /// Display flags read from OqsAuth.ini [DispControl] ("1" is true, anything else false).
        /// </summary>
        private static readonly string[] DispControlKeys =
        {
            "DiseasesDispFlg", "HealthDispFlg", "PharmDispFlg", "DiagnosisDispFlg", "IssuanceFormDispFlg",
            "ReceptionDispFlg", "OperationDispFlg", "CISUsageFlg", "SPUsageFlg", "PasscodeSetFlg"
        };

        /// <summary>
        /// A missing key counts as false, the same as any value other than exactly "1". The path
        /// comes from Utility.GetSettingInfoPath on every call, and nothing is cached here.
        /// </summary>
        private static bool GetDispFlag(string key)
        {
            return kapi.GetProfileString(Utility.GetSettingInfoPath(), "DispControl", key) == "1";
        }

        /// <summary>
        /// These DataContract shapes are serialized by JsonBase.Serialize into the Info strings.
        /// Each DataMember Order fixes that member's position in the output.
        /// </summary>
        [DataContract]
        class CardReaderListJson
        {
            [DataMember(Order = 0)] public List<CardReaderJson> cardReaderList = new List<CardReaderJson>();
        }

        [DataContract]
        class CardReaderJson
        {
            [DataMember(Order = 0)] public string id;
            [DataMember(Order = 1)] public string name;
        }

        /// <summary>
        /// Nothing in this file adds to the list; GetPrescriptionList always serializes an empty
        /// instance.
        /// </summary>
        [DataContract]
        class PrescriptionListJson
        {
            [DataMember(Order = 0)] public List<string> prescriptionList = new List<string>();
        }

        /// <summary>
        /// Like the prescription list, this is serialized empty by GetReferralList.
        /// </summary>
        [DataContract]
        class ReferralListJson
        {
            [DataMember(Order = 0)] public List<string> referralList = new List<string>();
        }

        /// <summary>
        /// Serialized empty as publicExpenseInfo by GetPublicExpenseInfoExists.
        /// </summary>
        [DataContract]
        class SubsidyListJson
        {
            [DataMember(Order = 0)] public List<string> medicalExpenseSubsidyList = new List<string>();
        }

        /// <summary>
        /// Members are written in Order, from inheritanceFlg first to operationInfoConsFlg last.
        /// </summary>
        [DataContract]
        class ConsentRecordJson
        {
            [DataMember(Order = 0)] public bool inheritanceFlg;
            [DataMember(Order = 1)] public bool healthConsFlg;
            [DataMember(Order = 2)] public bool pharmConsFlg;
            [DataMember(Order = 3)] public bool diagnosisInfoConsFlg;
            [DataMember(Order = 4)] public bool operationInfoConsFlg;
        }

        /// <summary>
        /// Reader and insurance id checks of GetInsuredInfo. On success qualification is the first
        /// result of the session's qualification status.
        /// </summary>
        private uint CheckInsured(string readerName, string insuranceId, out InsuranceJsonSerializer.ResultOfQualificationConfirmation qualification)
        {
            // An out parameter must be assigned on every path, so it starts as null and stays null
            // on every failure return.
            qualification = null;
            // Both ids are required, and an empty string is rejected just like null.
            if (string.IsNullOrEmpty(readerName) || string.IsNullOrEmpty(insuranceId))
            {
                Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter readerName or insuranceId is null or empty");
                return AppCode.ERR_PARAMETER;
            }
            // A null result means no device entry exists for this reader name.
            var device = SearchCardReader(readerName, string.Empty);
            if (device == null)
            {
                Utility.ErrorLog(readerName + " is not initialized");
                return AppCode.SRV_ERR_NO_INITIALIZE;
            }
            // string.Equals is ordinal and case-sensitive, so the caller must pass back exactly
            // the id stored on the device. A device whose InsuranceId is null fails this check.
            if (!insuranceId.Equals(device.InsuranceId))
            {
                Utility.ErrorLog("InsuranceId \"" + insuranceId + "\" is invalid");
                return AppCode.SRV_ERR_INVALID_INSURANCEID;
            }
            try
            {
                // This reads the device's own InsuranceStatus, not the task-level one used by
                // GetPointTableCode. A null status string, a null node on the path, or an empty
                // ResultList throws and ends in the catch below.
                var status = InsuranceJsonSerializer.InsuranceDeserialize<InsuranceJsonSerializer.InsuranceStatus>(Encoding.UTF8.GetBytes(device.InsuranceStatus));
                // Only the first entry of ResultList is used, even when there are more.
                qualification = status.XmlMsg.MessageBody.ResultList[0].ResultOfQualificationConfirmation;
            }
            catch (Exception e)
            {
                // The code that is returned and logged comes from InternalError, not from a fixed
                // AppCode value.
                var retVal = InternalError(InternalErrorCode.IncorrectInsuranceStatus);
                Utility.ErrorLog(retVal, "InsuranceStatus is invalid", e);
                return retVal;
            }
            return Utility.SUCCESS;
        }

        /// <summary>
        /// Reader check of GetAccuracyFileAsync: the reader must be initialized (IdToken set).
        /// </summary>
        private uint CheckInitialized(string readerName, out OnshiAuthDeviceInfo deviceInfo)
        {
            // Unlike CheckInsured, a missing device and a device without an IdToken give the same
            // SRV_ERR_NO_INITIALIZE. When the entry exists but has no token, deviceInfo still
            // holds that entry on return.
            deviceInfo = null;
            if (string.IsNullOrEmpty(readerName))
            {
                Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter readerName is null or empty");
                return AppCode.ERR_PARAMETER;
            }
            deviceInfo = SearchCardReader(readerName, string.Empty);
            if (deviceInfo == null || string.IsNullOrEmpty(deviceInfo.IdToken))
            {
                Utility.ErrorLog(AppCode.SRV_ERR_NO_INITIALIZE, "IdToken is null");
                return AppCode.SRV_ERR_NO_INITIALIZE;
            }
            return Utility.SUCCESS;
        }

        public virtual uint GetVersionInfo(string readerName, out uint version)
        {
            var v = typeof(OnshiAuthMainTask).Assembly.GetName().Version;
            // Packs the version as Major*1000000 + Minor*1000 + Build, so 2.5.13 gives 2005013.
            // Revision is dropped. The fields only decode cleanly while Minor and Build stay below
            // 1000.
            version = (uint)(v.Major * 1000000 + v.Minor * 1000 + v.Build);
            // version is set before this check, so the caller receives it even when ERR_PARAMETER
            // is returned.
            if (string.IsNullOrEmpty(readerName))
            {
                Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter readerName is null or empty");
                return AppCode.ERR_PARAMETER;
            }
            return Utility.SUCCESS;
        }

        /// <summary>
        /// Nothing here is awaited, so the method runs synchronously and returns a task that has
        /// already completed.
        /// </summary>
        public virtual async Task<OnshiAuthDispCtrlInfo> GetDispControlInfoAsync(string readerName, CancellationToken token)
        {
            var result = new OnshiAuthDispCtrlInfo();
            result.RetCode = CheckInitialized(readerName, out _);
            if (result.RetCode == Utility.SUCCESS)
            {
                // Builds the JSON by hand in DispControlKeys order, for example
                // {"DiseasesDispFlg":true,"HealthDispFlg":false,...}. Info stays unset when the
                // reader check fails.
                result.Info = "{" + string.Join(",", DispControlKeys.Select(k => "\"" + k + "\":" + (GetDispFlag(k) ? "true" : "false"))) + "}";
            }
            return result;
        }

        /// <summary>
        /// The point table digit is the third digit of the medical institution code in the
        /// qualification data held by this task.
        /// </summary>
        public virtual uint GetPointTableCode(string readerName, ref string pointTableCode)
        {
            var retVal = CheckInitialized(readerName, out _);
            if (retVal != Utility.SUCCESS)
            {
                return retVal;
            }
            // This uses the task-level InsuranceStatus and has no catch. A null or unparsable
            // status throws to the caller instead of returning a code.
            var code = InsuranceJsonSerializer.InsuranceDeserialize<InsuranceJsonSerializer.InsuranceStatus>(Encoding.UTF8.GetBytes(InsuranceStatus)).XmlMsg.MessageHeader.MedicalInstitutionCode;
            // Substring(2, 1) takes the third character, so "AB7CD" gives "7". A null code or one
            // shorter than three characters gives an empty string and still returns SUCCESS.
            pointTableCode = code != null && code.Length >= 3 ? code.Substring(2, 1) : string.Empty;
            return Utility.SUCCESS;
        }

        /// <summary>
        /// The earliest NotAfter of the valid client certificates the web socket uses; E_CERTIFICATE_EXPIRED when none is.
        /// </summary>
        public virtual uint GetCertificateExpiry(string readerName, ref string certificateExpiry)
        {
            var retVal = CheckInitialized(readerName, out _);
            if (retVal != Utility.SUCCESS)
            {
                return retVal;
            }
            // Cast is lazy, so a non-X509Certificate2 item would throw later, during Any or Min.
            var certificates = OnshiAuthWebSocket.CollectCertificate().Cast<System.Security.Cryptography.X509Certificates.X509Certificate2>();
            if (!certificates.Any())
            {
                Utility.ErrorLog((uint)OnshiAuthApi.ReturnCode.E_CERTIFICATE_EXPIRED, "No valid client certificate");
                return (uint)OnshiAuthApi.ReturnCode.E_CERTIFICATE_EXPIRED;
            }
            // Min over NotAfter picks the certificate that expires first, and its date is written
            // as eight digits, year then month then day. NotAfter is in local time.
            certificateExpiry = certificates.Min(c => c.NotAfter).ToString("yyyyMMdd");
            return Utility.SUCCESS;
        }

        public virtual OnshiAuthCardReaderList GetCardReaderList()
        {
            var list = new CardReaderListJson();
            // "Device" is a named mutex, visible system-wide to any code that opens the same name.
            // WaitOne blocks with no timeout until the mutex is free.
            using (Mutex mutex = new Mutex(false, "Device"))
            {
                mutex.WaitOne();
                // Registered devices come first, with their DeviceId. The PC/SC pass below adds
                // only names not already listed, with an empty id, so a registered reader never
                // appears twice.
                list.cardReaderList.AddRange(deviceList.Select(d => new CardReaderJson { id = d.DeviceId, name = d.ReaderName }));
                mutex.ReleaseMutex();
            }
            // Then the other readers connected (PC/SC), such as the smartphone's pair reader.
            list.cardReaderList.AddRange(ConnectedReaders().Where(n => list.cardReaderList.All(r => r.name != n)).Select(n => new CardReaderJson { id = string.Empty, name = n }));
            // RetCode is always SUCCESS. When PC/SC enumeration fails, the extra names are simply
            // left out.
            return new OnshiAuthCardReaderList { RetCode = Utility.SUCCESS, Info = JsonBase.Serialize(list) };
        }

        /// <summary>
        /// Scope 0 is the user scope. A return of 0 from these winscard calls means success, and
        /// any other value is an error code.
        /// </summary>
        [DllImport("winscard.dll")]
        static extern uint SCardEstablishContext(uint dwScope, IntPtr pvReserved1, IntPtr pvReserved2, out IntPtr phContext);
        /// <summary>
        /// The W entry point fills mszReaders with UTF-16 text, so pcchReaders counts characters,
        /// not bytes.
        /// </summary>
        [DllImport("winscard.dll", EntryPoint = "SCardListReadersW", CharSet = CharSet.Unicode)]
        static extern uint SCardListReaders(IntPtr hContext, byte[] mszGroups, byte[] mszReaders, ref uint pcchReaders);
        [DllImport("winscard.dll")]
        static extern uint SCardReleaseContext(IntPtr hContext);

        /// <summary>
        /// The reader names of SCardListReaders (user scope); none when it fails or no reader is connected.
        /// </summary>
        private static string[] ConnectedReaders()
        {
            uint length = 0;
            if (SCardEstablishContext(0, IntPtr.Zero, IntPtr.Zero, out var context) != 0)
            {
                return new string[0];
            }
            try
            {
                // The first call passes a null buffer and only asks for the length of the
                // multi-string, terminating nulls included. With no readers connected it returns
                // an error code, which gives the empty array.
                if (SCardListReaders(context, null, null, ref length) != 0)
                {
                    return new string[0];
                }
                // The length is in UTF-16 characters, so the byte buffer is twice as long; a
                // length of 10 gives 20 bytes.
                var buffer = new byte[length * 2];
                // The reader names are separated by '\0' and end with an extra '\0'.
                // RemoveEmptyEntries drops those empty pieces, so "A\0B\0\0" yields A and B.
                return SCardListReaders(context, null, buffer, ref length) != 0 ? new string[0]
                    : Encoding.Unicode.GetString(buffer).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
            }
            finally
            {
                // The finally block releases the context on every path once it has been
                // established, including the early return above.
                SCardReleaseContext(context);
            }
        }

        public virtual uint GetRefillPrescriptionInfo(string readerName, string insuranceId, out bool refillNoSupportedDispFlg)
        {
            // The flag stays false on any check failure. RefillNoSupportedDispFlg is not one of
            // DispControlKeys, so it never appears in GetDispControlInfoAsync.
            refillNoSupportedDispFlg = false;
            var retVal = CheckInsured(readerName, insuranceId, out _);
            if (retVal == Utility.SUCCESS)
            {
                refillNoSupportedDispFlg = GetDispFlag("RefillNoSupportedDispFlg");
            }
            return retVal;
        }

        /// <summary>
        /// The qualification result carries no prescriptions, so the list is empty.
        /// </summary>
        public virtual OnshiAuthPrescriptionList GetPrescriptionList(string readerName, string insuranceId)
        {
            // Info is set only on success and is otherwise left at its default.
            var result = new OnshiAuthPrescriptionList { RetCode = CheckInsured(readerName, insuranceId, out _) };
            if (result.RetCode == Utility.SUCCESS)
            {
                result.Info = JsonBase.Serialize(new PrescriptionListJson());
            }
            return result;
        }

        /// <summary>
        /// The qualification result carries no public expense list; the display flag is the setting's.
        /// </summary>
        public virtual uint GetPublicExpenseInfoExists(string readerName, string insuranceId, out bool publicExpenseInfoDispFlg, out string publicExpenseInfo)
        {
            publicExpenseInfoDispFlg = false;
            publicExpenseInfo = string.Empty;
            var retVal = CheckInsured(readerName, insuranceId, out _);
            if (retVal == Utility.SUCCESS)
            {
                // PublicExpenseInfoDispFlg is read from [DispControl] like the other flags, but it
                // is also outside DispControlKeys.
                publicExpenseInfoDispFlg = GetDispFlag("PublicExpenseInfoDispFlg");
                publicExpenseInfo = JsonBase.Serialize(new SubsidyListJson());
            }
            return retVal;
        }

        public virtual uint GetVerificationNumberB(string readerName, string insuranceId, out string verificationNumberB)
        {
            verificationNumberB = string.Empty;
            var retVal = CheckInsured(readerName, insuranceId, out var qualification);
            if (retVal == Utility.SUCCESS)
            {
                // A null ReferenceNumber becomes an empty string, so a successful call never
                // yields null.
                verificationNumberB = qualification.ReferenceNumber ?? string.Empty;
            }
            return retVal;
        }

        public virtual OnshiAuthReferralList GetReferralList(string readerName, string insuranceId)
        {
            var result = new OnshiAuthReferralList { RetCode = CheckInsured(readerName, insuranceId, out _) };
            if (result.RetCode == Utility.SUCCESS)
            {
                result.Info = JsonBase.Serialize(new ReferralListJson());
            }
            return result;
        }

        /// <summary>
        /// Consents recorded in the qualification result ("1" is consented).
        /// </summary>
        public virtual OnshiAuthConsentRecordInfo GetConsentRecord(string readerName, string insuranceId)
        {
            var result = new OnshiAuthConsentRecordInfo { RetCode = CheckInsured(readerName, insuranceId, out var qualification) };
            if (result.RetCode == Utility.SUCCESS)
            {
                // Only the exact value "1" counts as consent. inheritanceFlg, diagnosisInfoConsFlg
                // and operationInfoConsFlg are not set and serialize as false.
                result.Info = JsonBase.Serialize(new ConsentRecordJson
                {
                    healthConsFlg = qualification.SpecificHealthCheckupsInfoConsFlg == "1",
                    pharmConsFlg = qualification.PharmacistsInfoConsFlg == "1"
                });
            }
            return result;
        }

        /// <summary>
        /// Waits for the smartphone on the pair reader, like CheckCard on the card reader. authType
        /// is 1 (PIN) or 2 (biometric).
        /// </summary>
        public virtual uint CheckSP(string readerName, string pairReaderName, int authType, OnshiAuthApi.CheckCardCallBack callBack, CancellationToken token)
        {
            // Parameters are checked before the reader session, so a bad authType is reported as
            // ERR_PARAMETER even for a reader that is not initialized.
            if (string.IsNullOrEmpty(pairReaderName) || (authType != 1 && authType != 2))
            {
                Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter pairReaderName or authType is invalid");
                return AppCode.ERR_PARAMETER;
            }
            var retVal = CheckInitialized(readerName, out var deviceInfo);
            if (retVal != Utility.SUCCESS)
            {
                return retVal;
            }
            // The current closeSource token is captured here. A later Close cancels that old
            // source and so still ends this wait, as does cancelling the caller's token.
            var cancel = CancellationTokenSource.CreateLinkedTokenSource(token, closeSource.Token).Token;
            retVal = CardAccess.CheckCard(pairReaderName, cancel);
            // Cancellation is tested after CheckCard returns and takes priority over its result. A
            // read that succeeded as a cancel arrived still reports FAILED_ALREAY_CHECK.
            if (cancel.IsCancellationRequested)
            {
                return (uint)OnshiAuthApi.DEF_RET_CODE.FAILED_ALREAY_CHECK;
            }
            if (retVal == Utility.SUCCESS)
            {
                // Stores the pair on the device entry. CheckSPSelected, CheckSPEject and
                // EndCheckSP all compare pairReaderName against this stored value.
                SearchCardReader(readerName, string.Empty, (item) => item.PairReaderName = pairReaderName);
                // The callback, if one is given, receives the pair reader name, not readerName.
                callBack?.Invoke(pairReaderName);
                return (uint)OnshiAuthApi.DEF_RET_CODE.SUCCESS_SP_SELECT;
            }
            return retVal;
        }

        /// <summary>
        /// 0 while the smartphone stays on the pair reader, E_SP_EJECTED once it is gone, and
        /// E_RW_NOT_CHECKED when CheckSP has not succeeded since the last EndCheckSP.
        /// </summary>
        public virtual uint CheckSPEject(string readerName, string pairReaderName)
        {
            if (string.IsNullOrEmpty(readerName) || string.IsNullOrEmpty(pairReaderName))
            {
                Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter readerName or pairReaderName is null or empty");
                return AppCode.ERR_PARAMETER;
            }
            var deviceInfo = SearchCardReader(readerName, string.Empty);
            if (deviceInfo == null)
            {
                Utility.ErrorLog(readerName + " is not initialized");
                return AppCode.SRV_ERR_NO_INITIALIZE;
            }
            // A null PairReaderName also mismatches, which is the state before any successful
            // CheckSP and after EndCheckSP.
            if (deviceInfo.PairReaderName != pairReaderName)
            {
                return (uint)OnshiAuthApi.ReturnCode.E_RW_NOT_CHECKED;
            }
            // Polls the pair reader once through F5frInstance. E_CARD_NOT_FOUND is renamed
            // E_SP_EJECTED, while 0 and any other code pass through unchanged.
            var retVal = CardAccess.F5frInstance.CheckCard(pairReaderName);
            return retVal == (uint)OnshiAuthApi.ReturnCode.E_CARD_NOT_FOUND ? (uint)OnshiAuthApi.ReturnCode.E_SP_EJECTED : retVal;
        }

        /// <summary>
        /// Ends the smartphone check; like EndCheck, a successful end while the phone is still
        /// there returns E_SP_NOT_EJECT.
        /// </summary>
        public virtual uint EndCheckSP(string readerName, string pairReaderName)
        {
            var retVal = CheckSPEject(readerName, pairReaderName);
            // Only success, E_SP_EJECTED and E_RW_NOT_CHECKED go on. Parameter and initialization
            // errors return here without clearing the pair or calling EndCheck.
            if (retVal != Utility.SUCCESS && retVal != (uint)OnshiAuthApi.ReturnCode.E_SP_EJECTED && retVal != (uint)OnshiAuthApi.ReturnCode.E_RW_NOT_CHECKED)
            {
                return retVal;
            }
            // E_RW_NOT_CHECKED also counts as ejected, so ending a check that was never started
            // never reports E_SP_NOT_EJECT.
            var ejected = retVal != Utility.SUCCESS;
            // The pair is cleared before EndCheck runs. Even if EndCheck fails, the next
            // CheckSPEject returns E_RW_NOT_CHECKED.
            SearchCardReader(readerName, string.Empty, (item) => item.PairReaderName = null);
            retVal = CardAccess.EndCheck(pairReaderName);
            // For example, with the phone still present CheckSPEject returns 0, so ejected is
            // false and a successful EndCheck becomes E_SP_NOT_EJECT. A failing EndCheck code is
            // returned as is.
            if (retVal == Utility.SUCCESS && !ejected)
            {
                retVal = (uint)OnshiAuthApi.ReturnCode.E_SP_NOT_EJECT;
            }
            return retVal;
        }

        private OnshiAuthResult CheckSPSelected(string readerName, string pairReaderName)
        {
            // When neither check fails, RetCode keeps the default OnshiAuthResult gives it. Both
            // callers compare that value with Utility.SUCCESS before authenticating.
            var result = new OnshiAuthResult() { InsuranceId = string.Empty };
            if (string.IsNullOrEmpty(pairReaderName))
            {
                Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter pairReaderName is null or empty");
                result.RetCode = AppCode.ERR_PARAMETER;
            }
            else if (SearchCardReader(readerName, string.Empty)?.PairReaderName != pairReaderName)
            {
                // An unknown readerName gives null through ?. and also lands here, as
                // E_RW_NOT_CHECKED rather than SRV_ERR_NO_INITIALIZE.
                Utility.ErrorLog("CheckSP not called " + pairReaderName);
                result.RetCode = (uint)OnshiAuthApi.ReturnCode.E_RW_NOT_CHECKED;
            }
            return result;
        }

        public virtual async Task<OnshiAuthResult> PinAuthAsyncSP(string readerName, string pairReaderName, string pin, CancellationToken token)
        {
            var result = CheckSPSelected(readerName, pairReaderName);
            // PinAuthAsync is called with readerName and false; the pair reader only gates entry
            // into it.
            return result.RetCode != Utility.SUCCESS ? result : await PinAuthAsync(readerName, pin, false, token);
        }

        public virtual async Task<OnshiAuthResult> BioAuthAsyncSP(string readerName, string pairReaderName, CancellationToken token)
        {
            var result = CheckSPSelected(readerName, pairReaderName);
            // Same gate as the PIN variant, then NoPinAuthAsync on readerName's session.
            return result.RetCode != Utility.SUCCESS ? result : await NoPinAuthAsync(readerName, false, token);
        }

        /// <summary>
        /// Checked like PinAuthAsync (only the length of the passcode); the staff id is the
        /// account of OqsAuth.ini [AWS] USERNAME.
        /// </summary>
        public virtual async Task<OnshiPasscodeVerificationInfo> PasscodeVerificationAsync(string readerName, string passcode, CancellationToken token)
        {
            var result = new OnshiPasscodeVerificationInfo();
            // Only the length is checked, so any four characters pass, digits or not. Null and
            // empty are rejected.
            if (string.IsNullOrEmpty(passcode) || passcode.Length != 4)
            {
                Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter passcode must be 4 digits");
                result.RetCode = AppCode.ERR_PARAMETER;
                return result;
            }
            result.RetCode = CheckInitialized(readerName, out _);
            if (result.RetCode != Utility.SUCCESS)
            {
                return result;
            }
            var staffId = kapi.GetProfileString(Utility.GetSettingInfoPath(), "AWS", "USERNAME");
            // A missing USERNAME key and the literal value "none" both count as having no staff
            // account.
            if (string.IsNullOrEmpty(staffId) || staffId == "none")
            {
                result.RetCode = (uint)OnshiAuthApi.ReturnCode.E_STAFF_AUTHENTICATTION_FAILED;
                Utility.ErrorLog(result.RetCode, "No staff account");
                return result;
            }
            // On success RetCode is the CheckInitialized result, and staffId is the configured
            // account name.
            result.staffId = staffId;
            return result;
        }

        public virtual uint UpdateTerms(int updateAfterPeriod, out string termsMessage)
        {
            termsMessage = string.Empty;
            if (updateAfterPeriod < 0)
            {
                Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter updateAfterPeriod is negative");
                return AppCode.ERR_PARAMETER;
            }
            // Only the first registered device's IdToken is checked. termsMessage stays empty on
            // every path.
            if (deviceList.Count < 1 || string.IsNullOrEmpty(deviceList[0].IdToken))
            {
                Utility.ErrorLog(AppCode.SRV_ERR_NO_INITIALIZE, "IdToken is null");
                return AppCode.SRV_ERR_NO_INITIALIZE;
            }
            return Utility.SUCCESS;
        }

        /// <summary>
        /// RecordInsuranceAsync for the session of the first registered reader, as NoPinDelegateAsync.
        /// </summary>
        public virtual OnshiAuthResult RecordInsurance(bool limitConsFlg, bool diseasesConsFlg, bool healthConsFlg, bool pharmConsFlg, bool bioAuthResult,
            bool diagnosisInfoConsFlg, bool operationInfoConsFlg, string prescriptionIssuanceForm, bool publicExpenseInfoConsFlg, string verificationNumberB,
            bool inclusiveConsentFlg, bool consentInheritanceFlg, ref uint authType, int timeout)
        {
            var result = new OnshiAuthResult();
            // The session used is always deviceList[0], so the first registered reader's IdToken
            // must be set.
            if (deviceList.Count < 1 || string.IsNullOrEmpty(deviceList[0].IdToken))
            {
                result.RetCode = AppCode.SRV_ERR_NO_INITIALIZE;
                Utility.ErrorLog(result.RetCode, "IdToken is null");
                return result;
            }
            var device = deviceList[0];
            // InsuranceId is set before recording, so it is returned even when RetCode reports a
            // failure.
            result.InsuranceId = device.InsuranceId;
            // A positive timeout is the number of milliseconds before automatic cancellation. Zero
            // or a negative value means no timeout.
            using (var cancel = timeout > 0 ? new CancellationTokenSource(timeout) : new CancellationTokenSource())
            {
                // .Result blocks this thread until the async call finishes, and a fault surfaces
                // as an AggregateException. The three selection arrays are passed as null, and
                // authType is passed by value, so the ref argument is never changed.
                result.RetCode = RecordInsuranceAsync(device.ReaderName, device.InsuranceId, limitConsFlg, diseasesConsFlg, healthConsFlg, pharmConsFlg, bioAuthResult, cancel.Token,
                    diagnosisInfoConsFlg, operationInfoConsFlg, prescriptionIssuanceForm, null, publicExpenseInfoConsFlg, verificationNumberB,
                    inclusiveConsentFlg, consentInheritanceFlg, null, authType, null).Result;
            }
            return result;
        }

        public virtual async Task<uint> RecordInsuranceAsync(string readerName, string insuranceId, bool limitConsFlg, bool diseasesConsFlg, bool healthConsFlg, bool pharmConsFlg, bool bioAuthResult, CancellationToken token,
            bool diagnosisInfoConsFlg, bool operationInfoConsFlg, string prescriptionIssuanceForm, string[] selectedPrescriptions, bool publicExpenseInfoConsFlg, string verificationNumberB,
            bool inclusiveConsentFlg, bool consentInheritanceFlg, string[] selectedReferrals, uint authType, string[] selectedSubsidies)
        {
            // Null arrays are logged as empty, and array items are joined with "/", so {"a","b"}
            // logs as a/b.
            Utility.InfoLog($"RecordInsuranceAsync diagnosisInfoConsFlg={diagnosisInfoConsFlg},operationInfoConsFlg={operationInfoConsFlg},prescriptionIssuanceForm={prescriptionIssuanceForm}," +
                $"prescriptions={string.Join("/", selectedPrescriptions ?? new string[0])},publicExpenseInfoConsFlg={publicExpenseInfoConsFlg},verificationNumberB={verificationNumberB}," +
                $"inclusiveConsentFlg={inclusiveConsentFlg},consentInheritanceFlg={consentInheritanceFlg},referrals={string.Join("/", selectedReferrals ?? new string[0])}," +
                $"authType={authType},subsidies={string.Join("/", selectedSubsidies ?? new string[0])}");
            // Only the first eight arguments reach the shorter overload. The remaining ones appear
            // only in the log line above.
            return await RecordInsuranceAsync(readerName, insuranceId, limitConsFlg, diseasesConsFlg, healthConsFlg, pharmConsFlg, bioAuthResult, token);
        }

        public virtual uint Close()
        {
            // The new source is installed before the old one is cancelled. A CheckSP that starts
            // after this point links to the fresh token, while waits already linked to the old
            // token end now.
            var old = closeSource;
            closeSource = new CancellationTokenSource();
            old.Cancel();
            // Close always returns AppCode.OK, whether or not anything was waiting.
            return AppCode.OK;
        }
    }
}
