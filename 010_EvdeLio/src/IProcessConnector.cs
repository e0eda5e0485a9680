/*
 * Declares the inter-process link: create a client or a server end on a named pipe, send a
 * CommMessage, and close the link.
 */
namespace EvdeLio
{
    /// <summary>
    /// プロセス間通信インタフェース (実装: ProcessConnector)
    /// </summary>
    public interface IProcessConnector
    {
        void closeConnectProcess();
        int createClientProcessComm(string pipeName, bool isLocal = true);
        int createServerProcessComm(string pipeName, bool isLocal = true);
        void sendProcessMsg(CommMessage msg);
    }
}
