/*
 * Serializes the request with the Web API serializer, posts it as UTF-8 JSON with a new HttpClient
 * on each call, and turns the outcome into a uint code. A 2xx status gives Utility.SUCCESS. Any
 * other status and any exception raised by the exchange give E_NETWORK_ERROR.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Common;

namespace OnshiAuth
{
    /// <summary>
    /// Posts a Web API request object as JSON. Failures come back as a code, never as an exception.
    /// </summary>
    public class OnshiAuthHttpClient
    {
        public async Task<uint> Post(string uri, object request, CancellationToken token)
        {
            // Serialization runs before the try block, so only the HTTP exchange below is covered
            // by the catch.
            var json = OnshiAuthWebApiJsonSerializer.WebApiSerialize(request);
            try
            {
                using (var client = new HttpClient())
                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                using (var response = await client.PostAsync(uri, content, token))
                {
                    Utility.InfoLog($"Post {uri} status={(int)response.StatusCode}");
                    // Any status outside 2xx, such as 404 or 500, becomes E_NETWORK_ERROR. The
                    // numeric status is kept only in the log line above.
                    return response.IsSuccessStatusCode ? Utility.SUCCESS : (uint)OnshiAuthApi.ReturnCode.E_NETWORK_ERROR;
                }
            }
            catch (Exception ex)
            {
                // Cancellation through token raises an exception too, so a cancelled post is also
                // logged and reported as E_NETWORK_ERROR.
                Utility.ErrorLog((uint)OnshiAuthApi.ReturnCode.E_NETWORK_ERROR, "Post " + uri, ex);
                return (uint)OnshiAuthApi.ReturnCode.E_NETWORK_ERROR;
            }
        }
    }
}
