/*
 * Client end of a local named pipe: OpenPipe connects to a server pipe, which is Pipe.PipeName
 * unless another name is given. SendRequestAsync writes raw bytes, and EventReceiveAsync does one
 * read and passes the bytes to a callback. SendRequest chains one write and one read, so each
 * request waits for a single reply. The browserStream field is null until OpenPipe sets it, and
 * every member except ClosePipe dereferences it.
 */
using System;
using System.IO.Pipes;
using System.Threading.Tasks;
using System.Text;


namespace Common
{
    public class BrowserPipe : IPipe
    {
        private NamedPipeClientStream browserStream;

        public BrowserPipe()
        {
        }

        public virtual bool OpenPipe(string pipeName = null)
        {
            Utility.DebugLog($"Browser OpenPipe");

            var pipe = (pipeName == null) ? Pipe.PipeName : pipeName;
            // The server name "." means the local machine, and Asynchronous lets WriteAsync and
            // ReadAsync use overlapped I/O.
            browserStream = new NamedPipeClientStream(".", pipe,
                                                 PipeDirection.InOut,
                                                 PipeOptions.Asynchronous);
            if (browserStream == null)
            {
                Utility.DebugLog($"Browser OpenPipe Failed");
                return false;
            }

            // Connect has no timeout, so it blocks until a server with this name accepts the
            // connection.
            browserStream.Connect();

            Utility.DebugLog($"Browser OpenPipe Connected");
            return true;
        }

        public virtual void ClosePipe()
        {
            Utility.DebugLog($"Browser ClosePipe");
            // The null-conditional lets ClosePipe run before OpenPipe has set the stream; in that
            // case it does nothing.
            browserStream?.Close();
        }

        public virtual async Task<bool> SendRequestAsync(byte[] requestData)
        {
            try
            {
                // A null or empty requestData throws here, inside the try, so the method logs the
                // exception and returns false.
                Utility.DebugLog($"Browser SendRequest {requestData[0]} length {requestData.Length} CanWrite {browserStream.CanWrite}");
                await browserStream.WriteAsync(requestData, 0, requestData.Length);
                Utility.DebugLog($"Browser SendRequest success");
            }
            catch (Exception ex)
            {
                Utility.ErrorLog($"Browser SendRequest", ex);
                return false;
            }
            return true;
        }

        public virtual async Task<bool> SendResponseAsync(byte[] responseData)
        {
            await Task.Run(() =>
            {
            });
            return false;
        }

        public virtual async Task EventReceiveAsync(ReceiverCallBack callBack)
        {
            // A single read takes at most 512 bytes. A longer reply leaves the rest in the pipe
            // for a later read.
            var Buffer = new byte[512];
                    
            Utility.DebugLog($"Browser Waiting for ReceiveResponse CanRead {browserStream.CanRead}");
            try
            {
                int readLength = await browserStream.ReadAsync(Buffer, 0, Buffer.Length);
                Utility.DebugLog($"Browser Received {Buffer[0]}");

                // The callback gets what Utility.ZeroSuppress returns for the whole 512-byte array
                // and the count actually read, and it runs only when that result is non-empty.
                Buffer = Utility.ZeroSuppress(Buffer, readLength);
                if (Buffer.Length > 0)
                    callBack?.Invoke(Buffer);
            }
            catch (Exception ex)
            {
                Utility.ErrorLog($"Browser Recieve Exception", ex);
                // After a failed read the callback still runs, but with a zero-length array.
                callBack?.Invoke(Encoding.UTF8.GetBytes(string.Empty));
            }
        }

        public virtual bool IsConnected()
        {
            return browserStream.IsConnected;
        }

        /// <summary>
        /// The reply is awaited even when the write failed, and the returned value reflects only
        /// the write.
        /// </summary>
        public virtual async Task<bool> SendRequest(byte[] requestData, ReceiverCallBack callBack)
        {
            bool ret = await SendRequestAsync(requestData);
            await EventReceiveAsync(callBack);
            return ret;
        }
   
    }
}
