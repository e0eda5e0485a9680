/*
 * Shared contract for both pipe ends, with BrowserPipe as client and Pipe as server: open, send,
 * receive through a callback, and close.
 */
using System.Threading.Tasks;

namespace Common
{
    public interface IPipe
    {
        bool OpenPipe(string PipeName = null);
        void ClosePipe();
        Task<bool> SendResponseAsync(byte[] responseData);
        Task<bool> SendRequestAsync(byte[] requestData);
        bool IsConnected();
        Task EventReceiveAsync(ReceiverCallBack callBack);
        Task<bool> SendRequest(byte[] requestData, ReceiverCallBack callBack);
    }
}
