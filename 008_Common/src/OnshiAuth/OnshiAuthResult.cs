namespace OnshiAuth
{
    public class OnshiAuthResult
    {
        /// <summary>
        /// A new result starts as success. Error paths must set RetCode explicitly.
        /// </summary>
        public uint RetCode = (uint)OnshiAuthApi.ReturnCode.E_SUCCESS;
        public string InsuranceId;
    }

    public class OnshiAccurResult
    {
        public uint RetCode = (uint)OnshiAuthApi.ReturnCode.E_SUCCESS;
        /// <summary>
        /// null until data is read. Check RetCode before using it.
        /// </summary>
        public byte[] AccurData = null;
    }

    public class OnshiAuthInfo
    {
        public uint RetCode = (uint)OnshiAuthApi.ReturnCode.E_SUCCESS;
        public string Info = string.Empty;

        /// <summary>
        /// Builds JSON object text holding only the keys selected in insuranceKeyList, in a fixed
        /// order.
        /// </summary>
        public void SetInfo(InsuranceJsonSerializer.ResultOfQualificationConfirmation resultOfQualificationConfirmation, InsuranceJsonSerializer.InsuranceKeyList insuranceKeyList)
        {
            // Reset first so that calling this again replaces the text instead of appending to it.
            Info = string.Empty;
            if (insuranceKeyList.hasInsurerNumber())
            {
                Info += "\"InsurerNumber\":\"" + resultOfQualificationConfirmation.InsurerNumber + "\"";
            }
            addKanma();

            if (insuranceKeyList.hasInsuredCardSymbol())
            {
                Info += "\"InsuredCardSymbol\":\"" + resultOfQualificationConfirmation.InsuredCardSymbol + "\"";
            }
            addKanma();

            if (insuranceKeyList.hasInsuredIdentificationNumber())
            {
                Info += "\"InsuredIdentificationNumber\":\"" + resultOfQualificationConfirmation.InsuredIdentificationNumber + "\"";
            }
            addKanma();

            if (insuranceKeyList.hasInsuredBranchNumber())
            {
                Info += "\"InsuredBranchNumber\":\"" + resultOfQualificationConfirmation.InsuredBranchNumber + "\"";
            }
            addKanma();

            if (insuranceKeyList.hasReferenceNumber())
            {
                Info += "\"ReferenceNumber\":\"" + resultOfQualificationConfirmation.ReferenceNumber + "\"";
            }
            // Braces are added last so that addKanma's emptiness check sees only field text.
            Info = Info.Insert(0, "{");
            Info += "}";
        }

        private void addKanma()
        {
            // A comma is added only when some text is already in front of it.
            if (!string.IsNullOrEmpty(Info))
            {
                Info += ",";
            }
        }
    }
}
