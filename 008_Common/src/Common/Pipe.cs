/*
 * Server end of the local named pipe: OpenPipe creates a single-instance, message-mode server
 * under PIPESERVER or a given name, then blocks until a client connects. SendResponseAsync writes
 * bytes back to the client, and EventReceiveAsync reads one incoming message into a callback. The
 * protected libraryStream field is null until OpenPipe runs. SendResponseAsync, EventReceiveAsync,
 * ClosePipe and IsConnected all dereference it.
 */
using System;
using System.IO.Pipes;
using System.Threading.Tasks;

namespace Common
{
    public class Pipe : IPipe
    {
        /// <summary>
        /// This default name is shared with BrowserPipe, which connects to it when no name is
        /// given.
        /// </summary>
        private static readonly string pipeName = "PIPESERVER";
        public static string PipeName
        {
            get { return pipeName; }
        }

        protected NamedPipeServerStream libraryStream;

        public virtual async Task<bool> SendResponseAsync(byte[] responseData)
        {
            // responseData must be non-empty, because this log line reads responseData[0] before
            // the try. That exception is therefore not turned into false.
            Utility.DebugLog($"Library SendResponse {responseData[0]} length {responseData.Length} CanWrite {libraryStream.CanWrite}");
            try
            {
                await libraryStream.WriteAsync(responseData, 0, responseData.Length);
                Utility.DebugLog($"Library SendResponse success");
            }
            catch (Exception ex)
            {
                Utility.ErrorLog($"Library SendResponse", ex);
                return false;
            }
            return true;
        }

        public virtual async Task<bool> SendRequestAsync(byte[] requestData)
        {
            await Task.Run(() =>
            {
            });
            return false;
        }

        public virtual async Task EventReceiveAsync(ReceiverCallBack callBack)
        {
            var Buffer = new byte[512];
            // With no client connected, nothing is read and the callback never runs. Read
            // exceptions are not caught here and reach the awaiting caller.
            if (libraryStream.IsConnected)
            {
                Utility.DebugLog($"Library BeginRead CanRead {libraryStream.CanRead}");
                var readLength = await libraryStream.ReadAsync(Buffer, 0, Buffer.Length);
                // As in BrowserPipe, the callback gets Utility.ZeroSuppress's result for the
                // buffer and read count, and it runs only when that result is non-empty.
                Buffer = Utility.ZeroSuppress(Buffer, readLength);
                if (Buffer.Length > 0)
                {
                    Utility.DebugLog($"Library Received event [{Buffer[0]}]");

                    callBack?.Invoke(Buffer);
                }
            }
        }

        public virtual bool OpenPipe(string pipeName = null)
        {
            Utility.DebugLog($"Library OpenPipe");

            var pipe = (pipeName == null) ? PipeName : pipeName;

            // A limit of one instance means a second server with the same name cannot be created
            // while this one is open. Message mode keeps each client write as one message.
            libraryStream = new NamedPipeServerStream(pipe,
                                                 PipeDirection.InOut, 1,
                                                 PipeTransmissionMode.Message,
                                                 PipeOptions.Asynchronous);

            // WaitForConnection blocks the calling thread until a client connects, and the
            // IsConnected check then decides the return value.
            libraryStream.WaitForConnection();

            if (libraryStream.IsConnected)
            {
                Utility.DebugLog($"Library OpenPipe Connected");
                return true;
            }
            else
            {
                Utility.DebugLog($"Library OpenPipe Failed");
                return false;
            }
        }

        public virtual void ClosePipe()
        {
            Utility.DebugLog($"Library ClosePipe");
            libraryStream.Close();
        }

        public virtual bool IsConnected()
        {
            return libraryStream.IsConnected;
        }

        public async Task<bool> SendRequest(byte[] requestData, ReceiverCallBack callBack)
        {
            await Task.Run(() =>
            {
            });
            return false;
        }
    }
}
