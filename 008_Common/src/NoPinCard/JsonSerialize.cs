/*
 * Declares the DataContract shapes of the JSON messages that NpMain reads and writes. A single
 * request type carries a "text" object with the optional extauthnum, signature1 and challenge2
 * strings. Each phase has its own response type, whose "type" is preset to the matching response
 * constant and whose "text" carries the status plus that phase's fields.
 */
using System;
using Common;
using System.Runtime.Serialization;

namespace NoPinCard
{
    public class JsonSerialize : JsonBase
    {
        public const string RequestTypePhase1 = "REQUEST_NOPIN_PHASE1";
        public const string RequestTypePhase2 = "REQUEST_NOPIN_PHASE2";
        public const string RequestTypePhase3 = "REQUEST_NOPIN_PHASE3";
        public const string ResponseTypePhase1 = "RESPONSE_NOPIN_PHASE1";
        public const string ResponseTypePhase2 = "RESPONSE_NOPIN_PHASE2";
        public const string ResponseTypePhase3 = "RESPONSE_NOPIN_PHASE3";
        public const string ResponseStatusSuccess = "success";
        public const string ResponseStatusFail = "fail";

        /// <returns>JSonSerialize.Request</returns>
        public static JsonSerialize.Request Deserialize(byte[] receivedData)
        {
            // Any deserialization exception is logged and turned into null, so callers must treat
            // null as unreadable input.
            try
            {
                return Common.JsonBase.Deserialize<JsonSerialize.Request>(receivedData);
            }
            catch (Exception e)
            {
                Utility.ErrorLog("Deserialize Exception", new object[] { e });
                return null;
            }
        }

        [DataContract]
        public class ResponsePhase1
        {
            /// <summary>
            /// Type and Text are initialised, so a new response already has the right phase type
            /// and a non-null Text before anything is set.
            /// </summary>
            [DataMember(Name = "type")]
            public string Type { get; set; } = ResponseTypePhase1;

            [DataMember(Name = "text")]
            public ResponseDataPhase1 Text { get; set; } = new ResponseDataPhase1();

        }
        [DataContract]
        public class ResponseDataPhase1 : JsonBase.ResponseDataBase
        {

        }
        [DataContract]
        public class ResponsePhase2
        {
            [DataMember(Name = "type")]
            public string Type { get; set; } = ResponseTypePhase2;

            [DataMember(Name = "text")]
            public ResponseDataPhase2 Text { get; set; } = new ResponseDataPhase2();
        }

        [DataContract]
        public class ResponseDataPhase2 : JsonBase.ResponseDataBase
        {
            /// <summary>
            /// Base64 challenge from CardAccess.VerifyCertificate; null when that call fails.
            /// </summary>
            [DataMember(Name = "challenge1")]
            public string Challenge1 { get; set; }

        }
        [DataContract]
        public class ResponsePhase3
        {
            [DataMember(Name = "type")]
            public string Type { get; set; } = ResponseTypePhase3;

            [DataMember(Name = "text")]
            public ResponseDataPhase3 Text { get; set; } = new ResponseDataPhase3();
        }
        [DataContract]
        public class ResponseDataPhase3 : JsonBase.ResponseDataBase
        {
            /// <summary>
            /// Both stay empty strings when CardAccess.Authenticate fails or reports an empty part.
            /// </summary>
            [DataMember(Name = "certificate")]
            public string Certificate { get; set; }

            [DataMember(Name = "signature2")]
            public string Signature2 { get; set; }
        }
        [DataContract]
        public class Request : JsonBase.RequestBase
        {
            [DataMember(Name = "text")]
            public RequestParameter RequestParam { get; set; }
        }
        [DataContract]
        public class RequestParameter
        {
            /// <summary>
            /// IsRequired = false lets each phase send only its own fields; members that are absent
            /// stay null.
            /// </summary>
            [DataMember(Name = "extauthnum", IsRequired = false)]
            public string Extauthnum { get; set; }
            [DataMember(Name = "signature1", IsRequired = false)]
            public string Signature1 { get; set; }
            [DataMember(Name = "challenge2", IsRequired = false)]
            public string Challenge2 { get; set; }
        }
    }
}
