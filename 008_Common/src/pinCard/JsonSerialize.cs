/*
 * Defines the data contracts for the JSON exchanged with the caller: one request shape with an
 * optional challenge, and response shapes for the two PIN phases that share a type-then-text
 * layout. Incoming bytes are turned into a Request, and any failure yields null, which the caller
 * reads as end of input. Error responses map a status code to a message by one of two lookups,
 * depending on whether the code is a passed-through library status or a composed internal code.
 * The code itself is also written out as hex.
 */
namespace pinCard
{
    using global::Common;
    using System;
    using System.Runtime.Serialization;

    public class JsonSerialize : JsonBase
    {


        // 入力用クラス
        [DataContract]
        public class Request : RequestBase
        {
            [DataMember(Name = "text")]
            public RequestParameter RequestParm { get; set; }

        }

        [DataContract]
        public class RequestParameter
        {
            /// <summary>
            /// Not required, so a request without a challenge still deserializes and leaves
            /// Challenge null; PinPhase2 rejects that case before asking for a PIN.
            /// </summary>
            [DataMember(Name = "challenge", IsRequired = false)]
            public string Challenge { get; set; }
        }


        [DataContract]
        public class ResponsePinPhase1
        {
            /// <summary>
            /// Order places type before text in the serialized object.
            /// </summary>
            [DataMember(Name = "type", Order = 1)]
            public string Type { get; set; } = "RESPONSE_PIN_PHASE1";

            [DataMember(Name = "text", Order = 2)]
            public ResponseDataPinPhase1 Text { get; set; } = new ResponseDataPinPhase1();
        }

        [DataContract]
        public class ResponseDataPinPhase1 : ResponseDataBase
        {
        }

        [DataContract]
        public class ResponsePinPhase2
        {
            [DataMember(Name = "type", Order = 1)]
            public string Type { get; set; } = "RESPONSE_PIN_PHASE2";

            [DataMember(Name = "text", Order = 2)]
            public ResponseDataPinPhase2 Text { get; set; } = new ResponseDataPinPhase2();
        }

        [DataContract]
        public class ResponseDataPinPhase2 : ResponseDataBase
        {
            [DataMember(Name = "signature")]
            public string Signature { get; set; }

            [DataMember(Name = "certificate")]
            public string Certificate { get; set; }

        }

        #region Deserialize

        // リクエストの逆シリアライズを行う

        // 受信データを逆シリアライズする。
        public static Request Deserialize(byte[] receivedData)
        {
            Request request;
            try
            {
                request = Deserialize<Request>(receivedData);
                return request;
            }
            catch (Exception e)
            {
                // Every exception, including one from malformed JSON, is logged and mapped to
                // null, so a single bad message ends the receive loop in EventLoop.
                Utility.ErrorLog("Deserialize Exption:", e);
                return null;
            }
        }
        #endregion

        #region Serialize

        // レスポンスのシリアライズを行う

        public static string GetResponse_Phase1Error(UInt32 errorCode)
        {
            // The nested initializer sets Status on the Text instance already created by the
            // property's default, rather than replacing that instance.
            ResponsePinPhase1 outResponse = new ResponsePinPhase1 {
                Text = {
                    Status = PinCardError.ResponseStatusFail,
                }
            };
            // Codes below 0x80000000 are looked up as a whole in MessageTable. Composed codes, for
            // example 0xF023401B, select MessageCategory by their top byte, here 0xF0.
            if (errorCode < PinCardConstant.PINCARD_INTERNAL_ERROR_BORDER) {
                outResponse.Text.Message = GetErrorMessage(errorCode);
            } else {
                outResponse.Text.Message = GetErrorMessageInner(errorCode);
            }
            outResponse.Text.ErrorCode = GetErrorCode(errorCode);
            
            return Serialize(outResponse);
        }

        public static string GetResponse_Phase2Error(UInt32 errorCode)
        {
            ResponsePinPhase2 outResponse = new ResponsePinPhase2 {
                Text = {
                    Status = PinCardError.ResponseStatusFail,
                }
            };
            if (errorCode < PinCardConstant.PINCARD_INTERNAL_ERROR_BORDER) {
                outResponse.Text.Message = GetErrorMessage(errorCode);
            } else {
                outResponse.Text.Message = GetErrorMessageInner(errorCode);
            }
            outResponse.Text.ErrorCode = GetErrorCode(errorCode);
            
            return Serialize(outResponse);
        }

        private static string GetErrorCode(uint errorCode) {
            // Eight lowercase hex digits with leading zeros, so 0x8323401A becomes "8323401a".
            return errorCode.ToString("x8");
        }
        private static string GetErrorMessageInner(uint errorCode) {
            // Shifting a uint right by 24 leaves 0 to 255, so the byte conversion cannot overflow.
            byte errorNum = Convert.ToByte( errorCode >> 24);
            return MessageCategory[errorNum];
        }
        private static string GetErrorMessage(uint errorCode) {
            return MessageTable[errorCode];
        }
        #endregion

    }
}
