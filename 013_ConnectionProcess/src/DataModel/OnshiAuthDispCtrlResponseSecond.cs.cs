using System;
using System.Runtime.Serialization;

namespace ConnectionProcess.DataModel
{
    /// <summary>
    /// Adds DiagnosisDispFlg at Order 3 to the first contract's three flags. All four are required,
    /// so a reply lacking any of them fails to deserialize.
    /// </summary>
    [DataContract]
    [Serializable]
    public class OnshiAuthDispCtrlResponseSecond
    {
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
    }
}
