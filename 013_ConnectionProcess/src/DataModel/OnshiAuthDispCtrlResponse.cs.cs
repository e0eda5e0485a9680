/*
 * Holds three boolean display flags read from a data-contract response. Every flag is marked
 * required, so deserializing a payload that lacks any of them fails instead of leaving that flag
 * false.
 */
using System;
using System.Runtime.Serialization;

namespace ConnectionProcess.DataModel
{
    [DataContract]
    [Serializable]
    public class OnshiAuthDispCtrlResponse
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

    }
}
