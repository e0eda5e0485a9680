/*
 * Result holders that pair a uint RetCode, which starts at E_SUCCESS, with a payload: an insurance
 * ID, accuracy-file bytes, a staff ID or JSON text in Info. Because of that default, an instance
 * whose code is never set reports success. Only OnshiAuthInfo builds its JSON itself, from a
 * qualification-confirmation result filtered by a key list; the other Info holders carry a string
 * and no code.
 */
namespace OnshiAuth
{
    public class OnshiAuthResult
    {
        public uint RetCode = (uint)OnshiAuthApi.ReturnCode.E_SUCCESS;
        public string InsuranceId;
    }

    public class OnshiAccurResult
    {
        public uint RetCode = (uint)OnshiAuthApi.ReturnCode.E_SUCCESS;
        /// <summary>
        /// AccurData starts null rather than as an empty array.
        /// </summary>
        public byte[] AccurData = null;
    }

    public class OnshiAuthInfo
    {
        public uint RetCode = (uint)OnshiAuthApi.ReturnCode.E_SUCCESS;
        public string Info = string.Empty;

        /// <summary>
        /// Rebuilds Info from scratch as one flat JSON object. It adds a quoted pair for each of
        /// the five fields whose has check on insuranceKeyList returns true, always in the order
        /// InsurerNumber, InsuredCardSymbol, InsuredIdentificationNumber, InsuredBranchNumber,
        /// ReferenceNumber. With only the first and last selected and values A and B, Info becomes
        /// {"InsurerNumber":"A","ReferenceNumber":"B"}; with none selected it becomes {}.
        /// </summary>
        public void SetInfo(InsuranceJsonSerializer.ResultOfQualificationConfirmation resultOfQualificationConfirmation, InsuranceJsonSerializer.InsuranceKeyList insuranceKeyList)
        {
            Info = string.Empty;
            if (insuranceKeyList.hasInsurerNumber())
            {
                // A null field value concatenates as an empty string, giving "InsurerNumber":"".
                Info += "\"InsurerNumber\":\"" + resultOfQualificationConfirmation.InsurerNumber + "\"";
            }

            if (insuranceKeyList.hasInsuredCardSymbol())
            {
                addKanma();
                Info += "\"InsuredCardSymbol\":\"" + resultOfQualificationConfirmation.InsuredCardSymbol + "\"";
            }

            if (insuranceKeyList.hasInsuredIdentificationNumber())
            {
                addKanma();
                Info += "\"InsuredIdentificationNumber\":\"" + resultOfQualificationConfirmation.InsuredIdentificationNumber + "\"";
            }

            if (insuranceKeyList.hasInsuredBranchNumber())
            {
                addKanma();
                Info += "\"InsuredBranchNumber\":\"" + resultOfQualificationConfirmation.InsuredBranchNumber + "\"";
            }

            if (insuranceKeyList.hasReferenceNumber())
            {
                addKanma();
                Info += "\"ReferenceNumber\":\"" + resultOfQualificationConfirmation.ReferenceNumber + "\"";
            }
            Info = Info.Insert(0, "{");
            Info += "}";
        }

        /// <summary>
        /// Adds a separator only when Info already holds a pair, so whichever selected field comes
        /// first gets no leading comma. The braces are added only after every pair is in place.
        /// </summary>
        private void addKanma()
        {
            if (!string.IsNullOrEmpty(Info))
            {
                Info += ",";
            }
        }
    }

    /// <summary>
    /// Info holds the JSON of the display flags (DiseasesDispFlg ... PasscodeSetFlg).
    /// </summary>
    public class OnshiAuthDispCtrlInfo
    {
        public uint RetCode = (uint)OnshiAuthApi.ReturnCode.E_SUCCESS;
        public string Info = string.Empty;
    }

    /// <summary>
    /// Info holds {"cardReaderList":[{"id","name"}]}.
    /// </summary>
    public class OnshiAuthCardReaderList
    {
        public uint RetCode = (uint)OnshiAuthApi.ReturnCode.E_SUCCESS;
        public string Info = string.Empty;
    }

    /// <summary>
    /// Info holds {"prescriptionList":[{"id","date","medicalInstitutionName","subject","expired"}]}.
    /// </summary>
    public class OnshiAuthPrescriptionList
    {
        public uint RetCode = (uint)OnshiAuthApi.ReturnCode.E_SUCCESS;
        public string Info = string.Empty;
    }

    /// <summary>
    /// Info holds {"referralList":[{"id","date","medicalInstitutionName","subject"}]}.
    /// </summary>
    public class OnshiAuthReferralList
    {
        public uint RetCode = (uint)OnshiAuthApi.ReturnCode.E_SUCCESS;
        public string Info = string.Empty;
    }

    /// <summary>
    /// Info holds {"inheritanceFlg","healthConsFlg","pharmConsFlg","diagnosisInfoConsFlg","operationInfoConsFlg"}.
    /// </summary>
    public class OnshiAuthConsentRecordInfo
    {
        public uint RetCode = (uint)OnshiAuthApi.ReturnCode.E_SUCCESS;
        public string Info = string.Empty;
    }

    public class OnshiPasscodeVerificationInfo
    {
        public uint RetCode = (uint)OnshiAuthApi.ReturnCode.E_SUCCESS;
        /// <summary>
        /// staffId starts empty rather than null.
        /// </summary>
        public string staffId = string.Empty;
    }
}
