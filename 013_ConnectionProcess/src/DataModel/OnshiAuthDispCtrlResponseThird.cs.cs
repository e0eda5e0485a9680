using System;
using System.Runtime.Serialization;

namespace ConnectionProcess.DataModel
{
    [DataContract]
    [Serializable]
    public class OnshiAuthDispCtrlResponseThird
    {
        /// <summary>
        /// Each flag's Name repeats its property name, so renaming a property leaves the wire
        /// element name unchanged as long as Name stays the same.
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
    }
}
