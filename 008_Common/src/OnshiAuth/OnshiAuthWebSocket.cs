/*
 * Carries JSON text to and from the server over a client WebSocket held by each instance. The
 * constructor reads proxy and credential settings. Connect opens the socket with the ID token in
 * the query string, the user's matching client certificates and the optional proxy, and it must
 * run before Send and Receive, which use the socket it stores. Send writes one UTF-8 text message,
 * Receive gathers one complete message into a growing buffer, and the static Close shuts down
 * whichever socket it is given.
 */
using System.Text;
using System;
using System.Net.WebSockets;
using System.Threading.Tasks;
using System.Threading;
using static Common.Utility;
using Common;
using System.Net.Http.Headers;
using System.Net;

namespace OnshiAuth
{
    /// <summary>
    /// ReceiveData is the whole working buffer, usually longer than the message, so only its first
    /// ReceivedCount bytes are message data.
    /// </summary>
    public class WebSocketResponse
    {
        public uint ReturnCode = (uint)OnshiAuthApi.ReturnCode.E_SUCCESS;
        public byte[] ReceiveData;
        public int ReceivedCount = 0;
    }

    public class OnshiAuthWebSocket : IOnshiAuthWebSocket
    {
        private enum InternalErrorCode
        {
            ArraySegmentException = 0,
            NotSupport
        }

        static KernelApi kapi = new KernelApi();

        /// <summary>
        /// The constructor fills these once from the settings file; of these, only the proxy values
        /// are read by Connect.
        /// </summary>
        private string  credentialProfile;
        private string  awsUserPoolId;
        private string  awsClientId;
        private string  awsUserName;
        private string  awsPassword;
        private string  proxyUrl;
        private string  proxyPort;
        private readonly string proxyUser;
        private string  proxyPassword;

        /// <summary>
        /// Null until Connect runs and replaced by each Connect call. Send and Receive use it, so
        /// both need a prior Connect.
        /// </summary>
        private ClientWebSocket webSocket;

        #region エラー関連
        /// <summary>
        /// 内部エラー
        /// </summary>
        /// <returns></returns>
        private static uint InternalError(InternalErrorCode internalErrorCode)
        {
            return Utility.ErrorCode(Common.F5frStatus.INTERNAL_ERROR, ProgramId.ONSHIAUTH, ComponentId.WEBSOCKET, (uint)internalErrorCode);
        }
        #endregion

        #region コンストラクタ・デストラクタ
        public OnshiAuthWebSocket()
        {
            // All values are read once here, so changes to the settings file reach only instances
            // created afterwards.
            string fileName = Common.Utility.GetSettingInfoPath();

            proxyUrl = kapi.GetProfileString(fileName, "Proxy", "URL");
            proxyPort = kapi.GetProfileString(fileName, "Proxy", "PORT");
            proxyUser = kapi.GetProfileString(fileName, "Proxy", "USER");
            proxyPassword = kapi.GetProfileString(fileName, "Proxy", "PASSWORD");

            credentialProfile = kapi.GetProfileString(fileName, "AWS", "CREDENIALPROFILE");
            awsUserPoolId = kapi.GetProfileString(fileName, "AWS", "USERPOOLID");
            awsClientId = kapi.GetProfileString(fileName, "AWS", "CLIENTID");
            awsUserName = kapi.GetProfileString(fileName, "AWS", "USERNAME");
            awsPassword = kapi.GetProfileString(fileName, "AWS", "PASSWORD");
        }
        #endregion

        /// <summary>
        /// クローズ
        /// </summary>
        /// <param name="webSocket"></param>
        /// <param name="cancelToken"></param>
        /// <returns></returns>
        public static async Task<uint> Close(ClientWebSocket webSocket, CancellationToken cancelToken)
        {
            // Every failure, including a null or already closed socket and cancellation, is logged
            // and swallowed, so the result is always 0.
            try
            {
                string status = "done";

                await webSocket.CloseAsync(WebSocketCloseStatus.NormalClosure,
                                           status,
                                           cancelToken);
            }
            catch (Exception ex)
            {
                ErrorLog(ex);
                // Do nothing if closing causes an exception
            }

            return 0x00;
        }

        public async Task<string> AuthorizeCogniteAsync()
        {
            return string.Empty;
        }

        /// <summary>
        /// Connect
        /// </summary>
        /// <param name="idToken"></param>
        /// <param name="cancelToken"></param>
        /// <returns></returns>
        public virtual async Task<uint> Connect(string url, string idToken, CancellationToken cancelToken)
        {
            // Stays 0 unless something throws. Any exception from URI parsing, proxy setup, the
            // handshake or cancellation becomes E_NETWORK_ERROR.
            uint retCode = 0x00;

            try
            {
                // A ClientWebSocket can connect only once, so each call builds a new one.
                webSocket = new ClientWebSocket();

                // For url U and token T the address is U?idToken=T, with the token appended as
                // given.
                Uri uri = new Uri(url + "?idToken=" + idToken);
                // Options must be set before ConnectAsync. The collection may be empty when no
                // certificate matches, and the connection is still attempted.
                webSocket.Options.ClientCertificates = CollectCertificate();

                if (!string.IsNullOrEmpty(proxyUrl))
                {
                    // The address is URL and port joined by a colon; for example, P and 8080 give
                    // P:8080. It must parse as an absolute Uri, or the exception becomes
                    // E_NETWORK_ERROR.
                    var webProxy = new WebProxy(proxyUrl + ":" + proxyPort)
                    {
                        Address = new Uri(proxyUrl + ":" + proxyPort),
                        Credentials = new NetworkCredential(proxyUser, proxyPassword)
                    };
                    webSocket.Options.Proxy = webProxy;
                }

                await webSocket.ConnectAsync(uri, cancelToken);

                InfoLog(string.Format("Connect: webSocket.State {0}", webSocket.State));
            }
            catch (Exception ex)
            {
                ErrorLog(ex);
                retCode = (uint)OnshiAuthApi.ReturnCode.E_NETWORK_ERROR;
            }

            return retCode;

        }

        /// <summary>
        /// 証明書検索
        /// </summary>
        /// <returns>取得できた証明書</returns>
        public static System.Security.Cryptography.X509Certificates.X509Certificate2Collection CollectCertificate()
        {
            System.Security.Cryptography.X509Certificates.X509Certificate2Collection loadedCertifications;

            using (var store = new System.Security.Cryptography.X509Certificates.X509Store(System.Security.Cryptography.X509Certificates.StoreName.My, System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser))
            {
                store.Open(System.Security.Cryptography.X509Certificates.OpenFlags.ReadOnly);
                // A copy: Mono empties store.Certificates when the store is closed.
                loadedCertifications = new System.Security.Cryptography.X509Certificates.X509Certificate2Collection(store.Certificates);
            }

            // With validOnly set to true, only certificates whose chain validates are kept, so an
            // expired or untrusted one is dropped even if its issuer matches.
            loadedCertifications = loadedCertifications.Find(System.Security.Cryptography.X509Certificates.X509FindType.FindByIssuerName, "aaon-shikaku", true);
            foreach (var cert in loadedCertifications)
            {
                 Utility.InfoLog(cert.Subject);
                 Utility.InfoLog(cert.IssuerName.Name);
            }
            return loadedCertifications;
        }
        
        /// <summary>
        /// Send
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancelToken"></param>
        /// <returns></returns>
        public virtual async Task<uint> Send(string request, CancellationToken cancelToken)
        {
            ArraySegment<byte> sentData;
            try
            {
                // A null request makes GetBytes throw, which returns the internal
                // ArraySegmentException code without sending.
                byte[] sentBuffer = Encoding.UTF8.GetBytes(request);
                sentData = new ArraySegment<byte>(sentBuffer);
            }
            catch (Exception ex)
            {
                uint retCode = InternalError(InternalErrorCode.ArraySegmentException);
                ErrorLog(retCode, "ArraySegment 1 Exception", ex);

                return retCode;
            }

            // WebSocket Send
            await webSocket.SendAsync(sentData, WebSocketMessageType.Text, true, cancelToken);
            // Reaching here means the whole request went out as one final Text message. Exceptions
            // from SendAsync, including cancellation, are not caught and reach the caller.
            InfoLog("state {0}", webSocket.State);
            return (uint)OnshiAuthApi.ReturnCode.E_SUCCESS;
        }

        /// <summary>
        /// Receive
        /// </summary>
        /// <param name="cancelToken"></param>
        /// <returns></returns>
        public virtual async Task<WebSocketResponse> Receive(CancellationToken cancelToken)
        {
            WebSocketResponse response = new WebSocketResponse();
            // Starts at 4096 bytes and doubles as needed, so a long message is returned whole.
            // Exceptions from ReceiveAsync, including cancellation, propagate to the caller.
            byte[] receiveBuffer = new byte[4096];
            ArraySegment<byte> receivedData;
            try
            {
                receivedData = new ArraySegment<byte>(receiveBuffer, 0, receiveBuffer.Length);
            }
            catch (Exception ex)
            {
                ErrorLog(InternalError(InternalErrorCode.ArraySegmentException), "ArraySegment 2 Exception", ex);
                return null;
            }

            // WebSocket Receive
            WebSocketReceiveResult result = await webSocket.ReceiveAsync(receivedData, cancelToken);
            int totalCount = result.Count;
            // Example: a 10000-byte message read in 4096-byte pieces fills the buffer, grows it to
            // 8192, fills that, grows it to 16384, then adds 1808 bytes for a total of 10000.
            while (!result.EndOfMessage && result.MessageType != WebSocketMessageType.Close)
            {
                // Growth happens only when the buffer is exactly full; otherwise the next read
                // uses the remaining space. Array.Resize keeps the bytes already read.
                if (totalCount == receiveBuffer.Length)
                {
                    Array.Resize(ref receiveBuffer, receiveBuffer.Length * 2);
                }
                result = await webSocket.ReceiveAsync(new ArraySegment<byte>(receiveBuffer, totalCount, receiveBuffer.Length - totalCount), cancelToken);
                totalCount += result.Count;
            }

            response.ReceiveData = receiveBuffer;
            // Count is the number of bytes of the whole message.
            response.ReceivedCount = totalCount;
            // A Close frame ends the loop and marks the response E_NETWORK_ERROR, while any bytes
            // read before it are still returned.
            response.ReturnCode = result.MessageType == WebSocketMessageType.Close
                ? (uint)OnshiAuthApi.ReturnCode.E_NETWORK_ERROR
                : (uint)OnshiAuthApi.ReturnCode.E_SUCCESS;

            return response;
        }

    }

}
