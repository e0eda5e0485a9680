/*
 * Converts objects to and from JSON with DataContractJsonSerializer, defines the base request and
 * response shapes, and fills a response's status, message and hex error code from a numeric
 * status. SetStatus chooses success or fail. SetMessage then looks the code up in MessageTable,
 * or, when bit 31 is set, looks up its top byte in MessageCategory. SetErrorCode formats the same
 * value. Both tables are static and keyed from F5frStatus values.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Common
{
    public class JsonBase
    {
        /// <summary>
        /// Exact-code table, used when bit 31 of the status is clear. Each E_PIN_WRONG_x maps its
        /// low hex digit to decimal; for example, E_PIN_WRONG_A (0x0400001A) gives "pin wrong_10".
        /// </summary>
        protected static readonly Dictionary<uint, string> MessageTable = new Dictionary<uint, string>()
        {
            { ( uint )F5frStatus.E_SUCCESS,            "no error"          },
            { ( uint )F5frStatus.E_PARAM_ERROR,        "internal error"    },
            { ( uint )F5frStatus.E_SEQUENCE_ERROR,     "internal error"    },
            { ( uint )F5frStatus.E_MEMORY_ERROR,       "out of memory"     },
            { ( uint )F5frStatus.E_INTERNAL_ERROR,     "internal error"    },
            { ( uint )F5frStatus.E_RW_NOT_FOUND,       "card reader not found"      },
            { ( uint )F5frStatus.E_CARD_ACCESS_ERROR,  "card access error" },
            { ( uint )F5frStatus.E_CARD_NOT_FOUND,     "card not found"     },
            { ( uint )F5frStatus.E_CARD_NOT_SUPPORTED, "card not support"   },
            { ( uint )F5frStatus.E_TOKEN_NOT_SUPPORTED, "card version not support"   },
            { ( uint )F5frStatus.E_PIN_BLOCKED,        "card pin blocked"   },
            { ( uint )F5frStatus.E_PIN_WRONG_1,        "pin wrong_1"  },
            { ( uint )F5frStatus.E_PIN_WRONG_2,        "pin wrong_2"  },
            { ( uint )F5frStatus.E_PIN_WRONG_3,        "pin wrong_3"  },
            { ( uint )F5frStatus.E_PIN_WRONG_4,        "pin wrong_4"  },
            { ( uint )F5frStatus.E_PIN_WRONG_5,        "pin wrong_5"  },
            { ( uint )F5frStatus.E_PIN_WRONG_6,        "pin wrong_6"  },
            { ( uint )F5frStatus.E_PIN_WRONG_7,        "pin wrong_7"  },
            { ( uint )F5frStatus.E_PIN_WRONG_8,        "pin wrong_8"  },
            { ( uint )F5frStatus.E_PIN_WRONG_9,        "pin wrong_9"  },
            { ( uint )F5frStatus.E_PIN_WRONG_A,        "pin wrong_10"  },
            { ( uint )F5frStatus.E_PIN_WRONG_B,        "pin wrong_11"  },
            { ( uint )F5frStatus.E_PIN_WRONG_C,        "pin wrong_12"  },
            { ( uint )F5frStatus.E_PIN_WRONG_D,        "pin wrong_13"  },
            { ( uint )F5frStatus.E_PIN_WRONG_E,        "pin wrong_14"  },
            { ( uint )F5frStatus.E_PIN_WRONG_F,        "pin wrong_15"  },
            { ( uint )F5frStatus.REQUEST_ERROR,        "request error"  },
            { ( uint )F5frStatus.SEQUENCE_ERROR,       "sequence error"  },
            { ( uint )F5frStatus.USER_CANCEL,          "user cancel"  },
            { ( uint )F5frStatus.INTERNAL_ERROR,               "internal error"  }
        };
        /// <summary>
        /// Keyed by the top byte of a status; REQUEST_ERROR 0x81000000 &gt;&gt; 24 gives 0x81. Any
        /// code whose top byte is 0x81 therefore reads "request error", whatever its lower 24 bits
        /// are.
        /// </summary>
        protected static readonly Dictionary<byte, string> MessageCategory = new Dictionary<byte, string>()
        {
            { ( byte )( ( uint )F5frStatus.E_SUCCESS >> 24 ),      "no error"          },
            { ( byte )( ( uint )F5frStatus.REQUEST_ERROR >> 24 ),  "request error"     },
            { ( byte )( ( uint )F5frStatus.SEQUENCE_ERROR >> 24 ), "sequence error"    },
            { ( byte )( ( uint )F5frStatus.USER_CANCEL >> 24 ),    "user cancel"       },
            { ( byte )( ( uint )F5frStatus.INTERNAL_ERROR >> 24 ), "internal error"    },
        };

        public static string Serialize( object response )
        {
            using( var stream = new MemoryStream() )
            {
                // The serializer is built for the runtime type, so members of a derived response
                // class are written too. A null response throws from GetType.
                var serializer = new DataContractJsonSerializer( response.GetType() );
                serializer.WriteObject( stream, response );

                // The serializer writes UTF-8, so decoding the buffer yields the JSON text.
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
        public static T Deserialize<T>( byte[] receivedData )
        {
            // The bytes are decoded to text and encoded again, so the serializer always reads
            // UTF-8. Invalid byte sequences become replacement characters during the decode.
            var bytes = Encoding.UTF8.GetString(receivedData);
            using( var streamRead = new MemoryStream(Encoding.UTF8.GetBytes(bytes)) )
            {
                var serializer = new DataContractJsonSerializer( typeof(T) );
                // Input that is not valid JSON for T makes ReadObject throw, and nothing here
                // catches it.
                return ( T )serializer.ReadObject( streamRead );
            }
        }

        [DataContract]
        public class RequestBase
        {
            [DataMember( Name = "type" )]
            public string RequestType { get; set; } = string.Empty;
        }

        [DataContract]
        public class ResponseDataBase
        {
            /// <summary>
            /// Order fixes the JSON member sequence as status, then message, then errorcode.
            /// </summary>
            [DataMember( Name = "status", Order = 1 )]
            public string Status { get; set; } = string.Empty;

            [DataMember( Name = "message", Order = 2 )]
            public string Message { get; set; } = string.Empty;

            [DataMember( Name = "errorcode", Order = 3 )]
            public string ErrorCode { get; set; } = string.Empty;

            /// <summary>
            /// Only E_SUCCESS (0) gives success, and any other value gives fail. Message and error
            /// code are always derived from the same value.
            /// </summary>
            public void SetStatus( uint f5frStatus )
            {
                if( f5frStatus == (uint)F5frStatus.E_SUCCESS )
                    Status = StatusCode.success.ToString();
                else
                    Status = StatusCode.fail.ToString();
                SetMessage(f5frStatus);
                SetErrorCode(f5frStatus);
            }
            public void SetStatus(F5frStatus f5frStatus, ProgramId programId, ComponentId componentId, uint detail)
            {
                // Utility.ErrorCode combines the four parts into one code, which then goes through
                // the uint overload.
                SetStatus(Utility.ErrorCode(f5frStatus, programId, componentId, detail));
            }
            private void SetMessage(uint status)
            {

                // With bit 31 clear, the code must be an exact MessageTable key, or the indexer
                // throws KeyNotFoundException. With bit 31 set, only the top byte counts:
                // 0x83000000 gives "user cancel", while CERTIFICATE_EXPIRED (0xE0000000) has no
                // category and falls back to "internal error".
                if ((status & 0x80000000) == 0)
                    Message = MessageTable[status];
                else
                    Message = MessageCategory.ContainsKey((byte)(status >> 24)) ? MessageCategory[(byte)(status >> 24)] : MessageTable[(uint)F5frStatus.INTERNAL_ERROR];
            }
            private void SetErrorCode(uint status)
            {
                // Produces eight lowercase hex digits with leading zeros; for example, 0x04000011
                // becomes "04000011" and 0 becomes "00000000".
                ErrorCode = status.ToString("x8");
            }
        }
    }
}
