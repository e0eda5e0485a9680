using System;
using System.Runtime.Serialization;

namespace ConnectionProcess.DataModel
{
    [DataContract]
    [Serializable]
    public class OnshiAuthDispCtrlResponseFifth
    {
        /// <summary>
        /// Order fixes the expected element sequence, running from DiseasesDispFlg at 0 to
        /// PasscodeSetFlg at 9. An element read out of that sequence counts as missing, and because
        /// every member is required, deserialization then fails.
        /// </summary>
        [DataMember(IsRequired = true, Name = "DiseasesDispFlg", Order = 0)]
        public bool DiseasesDispFlg
        {
            get;
            set;
        }

        //--健康--
        [DataMember(IsRequired = true, Name = "HealthDispFlg", Order = 1)]
        public bool HealthDispFlg
        {
            get;
            set;
        }

        [DataMember(IsRequired = true, Name = "PharmDispFlg", Order = 2)]
        public bool PharmDispFlg
        {
            get;
            set;
        }

        //--診療--
        [DataMember(IsRequired = true, Name = "DiagnosisDispFlg", Order = 3)]
        public bool DiagnosisDispFlg
        {
            get;
            set;
        }

        //--処方箋--
        [DataMember(IsRequired = true, Name = "IssuanceFormDispFlg", Order = 4)]
        public bool IssuanceFormDispFlg
        {
            get;
            set;
        }

        //--来院・調剤--
        [DataMember(IsRequired = true, Name = "ReceptionDispFlg", Order = 5)]
        public bool ReceptionDispFlg
        {
            get;
            set;
        }

        //--処置--
        [DataMember(IsRequired = true, Name = "OperationDispFlg", Order = 6)]
        public bool OperationDispFlg
        {
            get;
            set;
        }

        //--使用状況(CIS)--
        [DataMember(IsRequired = true, Name = "CISUsageFlg", Order = 7)]
        public bool CISUsageFlg
        {
            get;
            set;
        }

        //--署名・印影(有無)--
        [DataMember(IsRequired = true, Name = "SPUsageFlg", Order = 8)]
        public bool SPUsageFlg
        {
            get;
            set;
        }

        //--パスコード設定--
        [DataMember(IsRequired = true, Name = "PasscodeSetFlg", Order = 9)]
        public bool PasscodeSetFlg
        {
            get;
            set;
        }
    }
}
