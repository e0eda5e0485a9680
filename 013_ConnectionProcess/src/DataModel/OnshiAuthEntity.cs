/*
 * Maps the response bodies of four lookups onto C# objects: the card reader list, the referral
 * list, the consent record and the prescription list. Each response wraps either a list of element
 * objects or a set of flags. The DataMember names set the wire keys, so a property name can differ
 * from its key. In the types marked [DataContract], DataContractSerializer and
 * DataContractJsonSerializer reject input that lacks a key marked IsRequired = true by throwing a
 * SerializationException. An optional key left out keeps the member's type default: null for
 * strings, false for bools and 0 for the int.
 */
using System;
using System.Runtime.Serialization;

namespace ConnectionProcess.DataModel
{
    #region OnshiAuthCardReaderList

    /// <summary>
    /// カードリーダ一覧取得response要素
    /// </summary>
    [Serializable()]
    [DataContract()]
    class OnshiAuthCardReaderListResponse
    {
        /// <summary>
        /// Required member, so a response with no cardReaderList key fails as a whole rather than
        /// yielding a null list. An empty array still deserializes to an empty list.
        /// </summary>
        [DataMember(Name = "cardReaderList", IsRequired = true, Order = 0)]
        /// <summary>
        /// カードリーダー一覧
        /// </summary>
        public System.Collections.Generic.List<OnshiAuthCardReaderData> cardReaderList { get; set; }
    }

    /// <summary>
    /// カードリーダー一覧要素
    /// </summary>
    public class OnshiAuthCardReaderData
    {
        [DataMember(Name = "id", IsRequired = true, Order = 0)]
        /// <summary>
        /// カードリーダーのID.
        /// </summary>
        public string id { get; set; }


        [DataMember(Name = "name", IsRequired = true, Order = 1)]
        /// <summary>
        /// カードリーダーの名称.
        /// </summary>
        public string name { get; set; }
    }
    #endregion

    #region OnshiAuthUsageList

    /// <summary>
    /// 紹介状情報一覧取得response要素
    /// </summary>
    [Serializable()]
    [DataContract()]
    public class OnshiAuthReferralResponse
    {
        /// <summary>
        /// Required member, so a response with no referralList key fails to deserialize. An empty
        /// array gives an empty list.
        /// </summary>
        [DataMember(Name = "referralList", IsRequired = true, Order = 0)]
        /// <summary>
        /// 紹介状一覧.
        /// </summary>
        public System.Collections.Generic.List<OnshiAuthReferralData> referralList { get; set; }
    }

    /// <summary>
    /// 紹介状情報一覧要素
    /// </summary>
    public class OnshiAuthReferralData
    {
        [DataMember(Name = "id", IsRequired = true, Order = 0)]
        /// <summary>
        /// 紹介状ID
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// Optional and kept as a string. The date text is stored as received and is not parsed or
        /// checked here, and a missing key leaves it null.
        /// </summary>
        [DataMember(Name = "date", IsRequired = false, Order = 1)]
        /// <summary>
        /// 紹介状発行日付
        /// </summary>
        public string date { get; set; }

        [DataMember(Name = "medicalInstitutionName", IsRequired = false, Order = 2)]
        /// <summary>
        /// 医療機関名（病院名または薬局名)
        /// </summary>
        public string medicalInstitutionName { get; set; }

        [DataMember(Name = "subject", IsRequired = false, Order = 3)]
        /// <summary>
        /// 紹介状件名
        /// </summary>
        public string subject { get; set; }
    }
    #endregion
    
    #region OnshiAuthConsentRecord

    /// <summary>
    /// 同意履歴response要素
    /// </summary>
    [Serializable()]
    [DataContract()]
    public class OnshiAuthConsentRecordResponse
    {
        /// <summary>
        /// The only required member of the consent record. A missing inheritanceFlg fails
        /// deserialization. The four consent flags below default to false when their keys are
        /// absent, so an absent flag cannot be told apart from an explicit false.
        /// </summary>
        [DataMember(Name = "inheritanceFlg", IsRequired = true, Order = 0)]
        /// <summary>
        /// 基本の国外滞在中であることから継承された同意状態
        /// </summary>
        public bool inheritanceFlg { get; set; }


        /// <summary>
        /// Optional bool: an absent key and a false value both read as not consented.
        /// </summary>
        [DataMember(Name = "healthConsFlg", IsRequired = false, Order = 1)]
        /// <summary>
        /// 特定健診情報の照会に対して同意済有無フラグ
        /// </summary>
        public bool healthConsFlg { get; set; }


        [DataMember(Name = "pharmConsFlg", IsRequired = false, Order = 2)]
        /// <summary>
        /// 薬剤情報の照会に対して同意済み有無フラグ
        /// </summary>
        public bool pharmConsFlg { get; set; }


        [DataMember(Name = "diagnosisInfoConsFlg", IsRequired = false, Order = 3)]
        /// <summary>
        /// 診療情報の照会に対して同意済み有無フラグ
        /// </summary>
        public bool diagnosisInfoConsFlg { get; set; }


        [DataMember(Name = "operationInfoConsFlg", IsRequired = false, Order = 4)]
        /// <summary>
        /// 手術情報の照会に対して同意済み有無フラグ
        /// </summary>
        public bool operationInfoConsFlg { get; set; }
    }
    #endregion

    #region OnshiAuthPrescriptionList

    /// <summary>
    /// 処方箋情報一覧取得response要素
    /// </summary>
    [Serializable()]
    [DataContract()]
    public class OnshiAuthPrescriptionResponse
    {
        /// <summary>
        /// Required member, so a response with no prescriptionList key fails to deserialize.
        /// </summary>
        [DataMember(Name = "prescriptionList", IsRequired = true, Order = 0)]
        /// <summary>
        /// 処方箋一覧
        /// </summary>
        public System.Collections.Generic.List<OnshiAuthPrescriptionData> prescriptionList { get; set; }
    }

    /// <summary>
    /// 処方箋情報一覧要素
    /// </summary>
    [Serializable()]
    [DataContract()]
    public class OnshiAuthPrescriptionData
    {
        [DataMember(Name = "id", IsRequired = true, Order = 0)]
        /// <summary>
        /// 処方箋ID
        /// </summary>
        public string id { get; set; }

        [DataMember(Name = "date", IsRequired = false, Order = 0)]
        /// <summary>
        /// 処方箋発行日付
        /// </summary>
        public string date { get; set; }

        [DataMember(Name = "medicalInstitutionName", IsRequired = false, Order = 0)]
        /// <summary>
        /// 医療機関名（病院名または薬局名)
        /// </summary>
        public string medicalInstitutionName { get; set; }

        [DataMember(Name = "subject", IsRequired = false, Order = 0 )]
        /// <summary>
        /// 件名
        /// </summary>
        public string subject { get; set; }

        /// <summary>
        /// The wire key is "expired" while the property is expireKbn, so renaming the property does
        /// not change the format. Per the summary, 0 means usable. A missing key also leaves 0,
        /// which reads the same as usable.
        /// </summary>
        [DataMember(Name = "expired", IsRequired = false, Order = 0)]
        /// <summary>
        /// 処方箋使用可否要素　(0:使用可)
        /// </summary>
        public int expireKbn { get; set; }
    }
    #endregion
}
