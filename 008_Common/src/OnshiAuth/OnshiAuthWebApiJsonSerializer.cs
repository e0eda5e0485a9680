/*
 * Converts between C# objects and the JSON text exchanged with the web API, using
 * DataContractJsonSerializer. WebApiSerialize turns any request object into a UTF-8 string,
 * logging and returning an empty string on failure. WebApiDeserialize<T> parses raw response bytes
 * into T and lets its exceptions reach the caller. The nested DataContract classes define the wire
 * format: request classes fix key names and output order, several pre-filling their action key,
 * and response classes map the keys the server sends, with ResponseApi gathering every key a
 * general reply may carry. Only members tagged DataMember take part in either direction.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Text;
using Common;

namespace OnshiAuth
{
  /// <summary>
  /// Web APIのリクエスト・レスポンスのJSONシリアライズ
  /// </summary>
  public class OnshiAuthWebApiJsonSerializer
  {
        /// <summary>
        /// Combines the fixed status, program and component identifiers with the given internal
        /// number through Utility.ErrorCode into one uint, which is passed to the error log.
        /// </summary>
        private static uint InternalError(InternalErrorCode internalErrorCode)
        {
            return Utility.ErrorCode(F5frStatus.INTERNAL_ERROR, ProgramId.ONSHIAUTH, ComponentId.WEBAPIJSONSERIALIZE, (uint)internalErrorCode);
        }
        /// <summary>
        /// InternalError passes on these numeric values, 0 and 1, so reordering the members changes
        /// the logged codes.
        /// </summary>
        private enum InternalErrorCode
        {
            WebApiResponseSerializeError = 0,
            NotSupport,
        }

        /// <summary>
        /// Web ApiへのリクエストのJSONシリアライズ
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static string WebApiSerialize(object request)
        {
            // Serializer construction and writing are guarded together, and every exception from
            // them is logged with the WebApiResponseSerializeError internal code.
            try
            {
                // The stream is disposed on every exit, including the return from inside the
                // block.
                using (MemoryStream ms = new MemoryStream())
                {
                    // The serializer is built for the runtime type of request, not object, so the
                    // concrete class's DataMember attributes decide the keys. A null request
                    // throws here and ends in the catch, returning an empty string.
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(request.GetType());
                    // Members are written in ascending DataMember Order. For example, new
                    // WebApiRequestPin1st() gives {"action":"getRand"}, and a WebApiRequestLogin
                    // with UserName u and Password p gives {"username":"u","password":"p"}. Bool
                    // flags appear as bare true or false, and unset flags of
                    // WebApiRequestInsuranceReq are written as false.
                    serializer.WriteObject(ms, request);

                    // WriteObject writes UTF-8 by default, so Encoding.UTF8 restores the text.
                    // ToArray copies only the bytes written, not the stream's spare capacity.
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
            catch (Exception e)
            {
                Utility.ErrorLog(InternalError(InternalErrorCode.WebApiResponseSerializeError), "Web api responce serialize exception", e); 
                // A successful call yields at least {}, so an empty result marks a failure.
                return String.Empty;    // 失敗時は空文字を返却
            }
        }

        /// <summary>
        /// Web Apiのレスポンスのデシリアライズ
        /// </summary>
        /// <param name="receivedData"></param>
        /// <returns></returns>
        public static T WebApiDeserialize<T>(byte[] receivedData)
        {
            // receivedData must hold exactly the JSON message, because trailing bytes such as
            // unused receive-buffer space are read too. A null array throws here.
            using (MemoryStream ms = new MemoryStream(receivedData))
            {
                // T fixes the shape. For the DataContract response classes, only their DataMember
                // keys are mapped.
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));

                // Nothing is caught, so malformed JSON or a type mismatch throws to the caller.
                // Deserialization runs no constructors or property initializers, so a key absent
                // from the JSON leaves a string property null rather than empty and an int such as
                // Code at 0. Keys with no matching DataMember are ignored.
                return (T)serializer.ReadObject(ms);
            }
        }

        /// <summary>
        /// ログインリクエスト用JSONデータ
        /// </summary>
        [DataContract]
        public class WebApiRequestLogin
        {
            /// <summary>
            /// UserName
            /// </summary>
            [DataMember(Name = "username", Order = 1)]
            public string UserName { get; set; } = string.Empty;

            /// <summary>
            /// Password
            /// </summary>
            [DataMember(Name = "password", Order = 2)]
            public string Password { get; set; } = string.Empty;
        }

        /// <summary>
        /// ログシグナリング情報系送信用JSONデータ
        /// </summary>
        [DataContract]
        public class WebApiRequestLogging
        {
            /// <summary>
            /// 被保険者証ID
            /// </summary>
            [DataMember(Name = "insuranceId", Order = 1)]
            public string InsuranceId { get; set; } = string.Empty;
        }

        /// <summary>
        /// 外部認証番号要求用JSONデータ(1回目)
        /// </summary>
        [DataContract]
        public class WebApiRequestNoPin1st
        {
            /// <summary>
            /// 取得アクション
            /// </summary>
            [DataMember(Name = "action", Order = 1)]
            public string Action { get; set; } = "extauth";
        }
        /// <summary>
        /// 外部認証番号要求用JSONデータ(2回目)
        /// </summary>
        [DataContract]
        public class WebApiRequestNoPin2nd
        {
            /// <summary>
            /// 取得アクション
            /// </summary>
            [DataMember(Name = "action", Order = 1)]
            public string Action { get; set; } = "sign";
            /// <summary>
            /// ランダム文字列
            /// </summary>
            [DataMember(Name = "rand1", Order = 2)]
            public string Rand1 { get; set; } = string.Empty;
        }
        /// <summary>
        /// 外部認証番号要求用JSONデータ(3回目)
        /// </summary>
        [DataContract]
        public class WebApiRequestNoPin3rd
        {
            /// <summary>
            /// 取得帳票種類
            /// </summary>
            [DataMember(Name = "action", Order = 1)]
            public string Action { get; set; } = "insurance";

            /// <summary>
            /// 署名済み認証データ
            /// </summary>
            [DataMember(Name = "signedData", Order = 2)]
            public string SignedData { get; set; } = string.Empty;

            /// <summary>
            /// ユーザー証明書
            /// </summary>
            [DataMember(Name = "userCert", Order = 3)]
            public string UserCert { get; set; } = string.Empty;

            /// <summary>
            /// 被保険者証情報
            /// </summary>
            [DataMember(Name = "insuranceReq", Order = 4)]
            public string InsuranceReq { get; set; } = string.Empty;
        }

        /// <summary>
        /// 被保険者証情報要求用JSONデータ
        /// </summary>
        [DataContract]
        public class WebApiRequestInsuranceReq
        {
            /// <summary>
            /// 認証種別
            /// </summary>
            [DataMember(Name = "auth_type", Order = 1)]
            public string Auth_type { get; set; } = string.Empty;

            /// <summary>
            /// 特定健診閲覧フラグ
            /// </summary>
            [DataMember(Name = "tokuteikenshin_browse_flg", Order = 2)]
            public bool Tokuteikenshin_browse_flg { get; set; }

            /// <summary>
            /// 薬剤情報閲覧フラグ
            /// </summary>
            [DataMember(Name = "yakuzai_browse_flg", Order = 3)]
            public bool Yakuzai_browse_flg { get; set; }

            /// <summary>
            /// 特定疾病表示フラグ
            /// </summary>
            [DataMember(Name = "tokutei_disp_flg", Order = 4)]
            public bool Tokutei_disp_flg { get; set; }

            /// <summary>
            /// 限度額表示フラグ
            /// </summary>
            [DataMember(Name = "gendo_disp_flg", Order = 5)]
            public bool Gendo_disp_flg { get; set; }

            /// <summary>
            /// 検索確認年月日
            /// </summary>
            [DataMember(Name = "srch_shikaku_chk_ymd", Order = 6)]
            public string SrchShikakuChkYmd { get; set; } = string.Empty;

            /// <summary>
            /// 保険者番号
            /// </summary>
            [DataMember(Name = "shozoku_kikan_cd", Order = 7)]
            public string Shozoku_kikan_cd { get; set; } = string.Empty;

            /// <summary>
            /// 医療機関コード
            /// </summary>
            [DataMember(Name = "iryokikan_cd_oqs", Order = 8)]
            public string Iryokikan_cd_oqs { get; set; } = string.Empty;
        }

        /// <summary>
        /// PIN認証番号要求用JSONデータ(1回目)
        /// </summary>
        [DataContract]
        public class WebApiRequestPin1st
        {
            /// <summary>
            /// 取得アクション
            /// </summary>
            [DataMember(Name = "action", Order = 1)]
            public string Action { get; set; } = "getRand";
        }
        /// <summary>
        /// PIN認証番号要求用JSONデータ(2回目)
        /// </summary>
        [DataContract]
        public class WebApiRequestPin2nd
        {
            /// <summary>
            /// 取得帳票種類
            /// </summary>
            [DataMember(Name = "action", Order = 1)]
            public string Action { get; set; } = "insurance";

            /// <summary>
            /// 署名済み認証データ
            /// </summary>
            [DataMember(Name = "signedData", Order = 2)]
            public string SignedData { get; set; } = string.Empty;

            /// <summary>
            /// ユーザー証明書
            /// </summary>
            [DataMember(Name = "userCert", Order = 3)]
            public string UserCert { get; set; } = string.Empty;

            /// <summary>
            /// 被保険者証情報
            /// </summary>
            [DataMember(Name = "insuranceReq", Order = 4)]
            public string InsuranceReq { get; set; } = string.Empty;
        }

        /// <summary>
        /// ログインレスポンスJSONデータ
        /// </summary>
        [DataContract]
        public class ResponseLogin
        {
            /// <summary>
            /// RetCode has no DataMember, so it is neither read from nor written to the JSON and
            /// stays 0 after deserialization. The other members carry no Order and are matched by
            /// key name alone.
            /// </summary>
            public uint RetCode;
            /// <summary>
            /// ステータス
            /// "CONFIRM_WITHOUT_PIN" : PINなし認証確認継続可能
            /// "CONFIRM_WITH_PIN" : PIN認証継続可能
            /// </summary>
            [DataMember(Name = "status")]
            public string Status { get; set; } = string.Empty;
             
            /// <summary>
            /// アクセストークン
            /// </summary>
            [DataMember(Name = "accessToken")]
            public string AccessToken { get; set; } = string.Empty;

            /// <summary>
            /// リフレッシュトークン
            /// </summary>
            [DataMember(Name = "refreshToken")]
            public string RefreshToken { get; set; } = string.Empty;

            /// <summary>
            /// IDトークン
            /// </summary>
            [DataMember(Name = "idToken")]
            public string IdToken { get; set; } = string.Empty;

            /// <summary>
            /// IDトークンの有効時間
            /// </summary>
            [DataMember(Name = "expiresIn")]
            public string ExpiresIn { get; set; } = string.Empty;
        }

        /// <summary>
        /// ログシグナリングレスポンスのJSONデータ
        /// </summary>
        [DataContract]
        public class ResponseLogging
        {
            /// <summary>
            /// As in ResponseLogin, RetCode lies outside the data contract, so only the status key
            /// is read. A reply without it leaves Status null.
            /// </summary>
            public uint RetCode;
            /// <summary>
            /// ステータス "LOG_RECORDED"
            /// </summary>
            [DataMember(Name = "status")]
            public string Status { get; set; } = string.Empty;
        }

        /// <summary>
        /// Web APIのレスポンス
        /// </summary>
        [DataContract]
        public class ResponseApi
        {
            /// <summary>
            /// 結果コード
            /// </summary>
            public uint RetCode;

            /// <summary>
            /// 結果コード(サーバから返却されるコード)
            /// </summary>
            [DataMember(Name = "code")]
            public int Code { get; set; }

            /// <summary>
            /// メッセージ
            /// </summary>
            [DataMember(Name = "message")]
            public string Message { get; set; } = string.Empty;

            /// <summary>
            /// 外部認証番号
            /// </summary>
            [DataMember(Name = "extAuthNum")]
            public string ExtAuthNum { get; set; } = string.Empty;

            /// <summary>
            /// 署名済みランダム文字列
            /// </summary>
            [DataMember(Name = "signedRand1")]
            public string SignedRand1 { get; set; } = string.Empty;

            /// <summary>
            /// ランダム文字列
            /// </summary>
            [DataMember(Name = "rand2")]
            public string Rand2 { get; set; } = string.Empty;

            /// <summary>
            /// ランダム文字列
            /// </summary>
            [DataMember(Name = "rand")]
            public string Rand { get; set; } = string.Empty;

            /// <summary>
            /// 被保険者証情報
            /// </summary>
            [DataMember(Name = "insuranceStatus")]
            public string InsuranceStatus { get; set; } = string.Empty;

            /// <summary>
            /// コネクションID
            /// </summary>
            [DataMember(Name = "connectionId")]
            public string ConnectionId { get; set; } = string.Empty;

            /// <summary>
            /// 証明書有効期限（UTC）
            /// </summary>
            [DataMember(Name = "notAfter")]
            public string NotAfter { get; set; } = string.Empty;
        }
    }
}
