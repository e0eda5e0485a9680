/*
 * Connects with a URL and ID token, sends string requests and receives WebSocketResponse objects,
 * each cancellable.
 */
using System.Threading;
using System.Threading.Tasks;

namespace OnshiAuth
{
    public interface IOnshiAuthWebSocket
    {
        Task<uint> Connect(string url, string idToken, CancellationToken cancelToken);
        Task<uint> Send(string request, CancellationToken cancelToken);
        Task<WebSocketResponse> Receive(CancellationToken cancelToken);
    }
}
