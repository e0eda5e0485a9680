/*
 * Maps JSON bytes onto data-contract classes with DataContractJsonSerializer. The qualification
 * result nests InsuranceStatus, XmlMsg, MessageBody, Result, ResultOfQualificationConfirmation and
 * the specific-disease certificate types. The key list is a plain string array. Helper methods on
 * the contract classes answer presence questions, so callers do not have to walk the nullable
 * tree.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace OnshiAuth
{
    /// <summary>
    /// JSON contracts of the qualification result (XmlMsg) and of the key list that GetInsuredInfo
    /// takes. Only the members the library reads are listed; other keys are ignored.
    /// </summary>
    public class InsuranceJsonSerializer
    {
        public static T InsuranceDeserialize<T>(byte[] receivedData)
        {
            // The whole buffer is read as one JSON document. Malformed JSON, or a shape that does
            // not fit T, makes ReadObject throw, and a null buffer fails in the MemoryStream
            // constructor.
            using (var ms = new MemoryStream(receivedData))
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(ms);
            }
        }

        /// <summary>
        /// The key list is a JSON array of key names, e.g. ["InsurerNumber","ReferenceNumber"].
        /// </summary>
        public static T InsuranceKeyListDeserialize<T>(byte[] receivedData)
        {
            // Uses the same deserializer as InsuranceDeserialize; the separate name only marks the
            // key-list use.
            return InsuranceDeserialize<T>(receivedData);
        }

        /// <summary>
        /// CollectionDataContract lets a JSON array map straight onto this List&lt;string&gt;.
        /// </summary>
        [CollectionDataContract]
        public class InsuranceKeyList : List<string>
        {
            /// <summary>
            /// Contains compares exactly, so a key spelled with different letter case is not found.
            /// </summary>
            public bool hasInsurerNumber() { return Contains("InsurerNumber"); }
            public bool hasInsuredCardSymbol() { return Contains("InsuredCardSymbol"); }
            public bool hasInsuredIdentificationNumber() { return Contains("InsuredIdentificationNumber"); }
            public bool hasInsuredBranchNumber() { return Contains("InsuredBranchNumber"); }
            public bool hasReferenceNumber() { return Contains("ReferenceNumber"); }
        }

        [DataContract]
        public class InsuranceStatus
        {
            [DataMember] public XmlMsg XmlMsg { get; set; }

            public bool hasSpecificDiseasesDiseaseCategory()
            {
                // Each ?. step turns a missing level into null, and == true maps that null to
                // false. The result is true only when some result holds a certificate with a
                // non-empty category; one certificate with category "1" among several empty ones
                // gives true.
                return XmlMsg?.MessageBody?.ResultList?.Any(r => r.ResultOfQualificationConfirmation?.SpecificDiseasesCertificateList?
                    .Any(c => !string.IsNullOrEmpty(c.SpecificDiseasesCertificateInfo?.SpecificDiseasesDiseaseCategory)) == true) == true;
            }
        }

        [DataContract]
        public class XmlMsg
        {
            /// <summary>
            /// Without explicit names, DataMember uses the property name, so JSON keys must match
            /// these names exactly, including case.
            /// </summary>
            [DataMember] public MessageHeader MessageHeader { get; set; }
            [DataMember] public MessageBody MessageBody { get; set; }
        }

        [DataContract]
        public class MessageHeader
        {
            [DataMember] public string MedicalInstitutionCode { get; set; }
        }

        [DataContract]
        public class MessageBody
        {
            [DataMember] public Result[] ResultList { get; set; }
        }

        [DataContract]
        public class Result
        {
            [DataMember] public ResultOfQualificationConfirmation ResultOfQualificationConfirmation { get; set; }
        }

        [DataContract]
        public class ResultOfQualificationConfirmation
        {
            [DataMember] public string ReferenceNumber { get; set; }
            [DataMember] public string InsurerNumber { get; set; }
            [DataMember] public string InsuredCardSymbol { get; set; }
            [DataMember] public string InsuredIdentificationNumber { get; set; }
            [DataMember] public string InsuredBranchNumber { get; set; }
            [DataMember] public string SpecificHealthCheckupsInfoConsFlg { get; set; }
            [DataMember] public string PharmacistsInfoConsFlg { get; set; }
            [DataMember] public SpecificDiseasesCertificate[] SpecificDiseasesCertificateList { get; set; }
        }

        [DataContract]
        public class SpecificDiseasesCertificate
        {
            [DataMember] public SpecificDiseasesCertificateInfo SpecificDiseasesCertificateInfo { get; set; }
        }

        [DataContract]
        public class SpecificDiseasesCertificateInfo
        {
            [DataMember] public string SpecificDiseasesDiseaseCategory { get; set; }
        }
    }
}
