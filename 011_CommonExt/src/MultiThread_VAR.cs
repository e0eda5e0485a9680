/*
 * Holds the state for reading device data on worker threads: a decode-type object made in the
 * constructor, one cancellation source, and a monitor thread with its listening flag.
 */
using System.Threading;

namespace CommonExt
{
    public class MultiThread_VAR
    {
        #region USB Read Data varible
        public CDC_DECODE_TYPE Data_Decode_Type;
        #endregion

        #region USB Read Data use Token
        public CancellationTokenSource _CancellationTokenSource = new CancellationTokenSource();
        #endregion

        public MultiThread_VAR() { Data_Decode_Type = new CDC_DECODE_TYPE(); }

        public Thread m_ThreadWifiMonitor = null;
        public bool m_bThreadListening = false;
    }
}
