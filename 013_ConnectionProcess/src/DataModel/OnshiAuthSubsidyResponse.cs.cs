using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace ConnectionProcess.DataModel
{
    [DataContract]
    [Serializable]
    public class OnshiAuthSubsidyResponse
    {
        //--自己の医療費一部負担金等の支払い義務のない公費のリスト--
        [DataMember(IsRequired = true, Name = "medicalExpenseSubsidyList", Order = 0)]
        public List<OnshiAuthSubsidyData> medicalExpenseSubsidyList
        {
            get;
            set;
        }
    }

    /// <summary>
    /// This is the element type of medicalExpenseSubsidyList. Its properties are strings and stay
    /// null when they are not set.
    /// </summary>
    public class OnshiAuthSubsidyData
    {
        //--名称--
        [DataMember(IsRequired = false, Name = "name", Order = 0)]
        public string name
        {
            get;
            set;
        }

        //--略称--
        [DataMember(IsRequired = false, Name = "shortenedName", Order = 1)]
        public string shortenedName
        {
            get;
            set;
        }

        //--公費ID--
        [DataMember(IsRequired = true, Name = "id", Order = 2)]
        public string id
        {
            get;
            set;
        }
    }
}
