/*
 * Holds the state of one device and card reader, such as device ID, reader name, ID token, card
 * flags, GUI callback, insurance data and cancellation token, and reserves the reader with a named
 * operating-system mutex. CreateMutex has OnshiAuthSessionLock create a mutex named after the
 * reader and returns true only when that name did not exist yet. Another holder of the same reader
 * name therefore gets false until ReleaseMutex closes the first handle. The mutex is never waited
 * on, so exclusion rests solely on whether the name exists.
 */
using System;
using System.Threading;
using static Common.Utility;
using static OnshiAuth.OnshiAuthApi;

namespace OnshiAuth
{
    /// <summary>
    /// デバイス情報
    /// </summary>
    public class OnshiAuthDeviceInfo
    {
        string deviceId;
        string readerName;
        string idToken;
        bool checkCardCalled;
        bool cardEjected;
        CheckCardCallBack callBack;
        string insuranceId;
        string insuranceStatus;
        CancellationToken cancelToken;

        #region Accessor
        public string DeviceId
        {
            get
            {
                return deviceId;
            }
            set
            {
                deviceId = value;
            }
        }

        public string ReaderName
        {
            get
            {
                return readerName;
            }
            set
            {
                readerName = value;
            }
        }

        public string IdToken
        {
            get
            {
                return idToken;
            }

            set
            {
                idToken = value;
            }
        }

        public bool CheckCardCalled { 
            get { 
                return checkCardCalled; 
            } 
            set { 
                checkCardCalled = value; 
            } 
        }
        
        public bool CardEjected { 
            get { 
                return cardEjected; 
            } 
            set { 
                cardEjected = value; 
            } 
        }
        
        public CheckCardCallBack CallBack { 
            get { 
                return callBack; 
            } 
            set { 
                callBack = value; 
            } 
        }
        
        public string InsuranceId { 
            get { 
                return insuranceId; 
            } 
            set { 
                insuranceId = value; 
            } 
        }

        public string InsuranceStatus { 
            get { 
                return insuranceStatus; 
            } 
            set { 
                insuranceStatus = value; 
            } 
        }

        public CancellationToken CancelToken { 
            get { 
                return cancelToken; 
            } 
            set { 
                cancelToken = value; 
            }
        }

        /// <summary>
        /// The pair reader on which CheckSP found the smartphone; null after EndCheckSP.
        /// </summary>
        public string PairReaderName { get; set; }
        #endregion

        /// <summary>
        /// The field is readonly, so ReleaseMutex disposes the same lock object that CreateMutex
        /// used.
        /// </summary>
        readonly OnshiAuthSessionLock mutexObject = new OnshiAuthSessionLock();

        #region コンストラクタ・デストラクタ
        public OnshiAuthDeviceInfo()
        {
        }

        ~OnshiAuthDeviceInfo()
        {
        }

        /// <summary>
        /// Logs the calling thread's managed ID with the reader name before storing both values.
        /// The other fields start null or false.
        /// </summary>
        public OnshiAuthDeviceInfo(string deviceId, string readerName)
        {
            int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            InfoLog("Regist Thread ID {0} ReaderName {1}", threadId, readerName);

            DeviceId = deviceId;
            ReaderName = readerName;
        }

        /// <summary>
        /// Uses the readerName field, so ReaderName must be set first, as the two-argument
        /// constructor does.
        /// </summary>
        public bool CreateMutex()
        {
            int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            bool result = mutexObject.Lock(readerName);

            InfoLog("ThreadId {0} Create Mutex {1}", threadId, result.ToString());

            return result;
        }

        /// <summary>
        /// Disposing the lock closes this handle to the mutex, and any error is logged rather than
        /// thrown.
        /// </summary>
        public void ReleaseMutex()
        {
            int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            try
            {
                InfoLog("Thread Id {0} Relase and close Mutex {1}", threadId, ReaderName);
                mutexObject.Dispose();
            }
            catch (Exception ex)
            {
                ErrorLog("ThreadId {0} Close Mutex Error {1}", threadId, ex.ToString());
            }

        }
        #endregion
    }

    /// <summary>
    /// OnshiAuth Session Control
    /// </summary>
    class OnshiAuthSessionLock : IDisposable
    {
        /// <summary>
        /// Session Mutex
        /// </summary>
        Mutex sessionMutex;

        //コンストラクタ
        public OnshiAuthSessionLock()
        {
        }

        /// <summary>
        /// Mutex Lock
        /// </summary>
        /// <param name="sessionName"></param>
        /// <returns></returns>
        public bool Lock(string sessionName)
        {
            bool createdNew = false;

            try
            {
                // With initiallyOwned false, the call creates or opens the mutex without acquiring
                // it. createdNew is true only when the name was new, and this holds across
                // processes in the same session.
                sessionMutex = new Mutex(false, sessionName, out createdNew);

            }
            catch
            {

            }

            // Any construction failure, such as an invalid name or denied access, leaves
            // createdNew false, so Lock returns false just as if the name were taken.
            return createdNew;
        }

        public void Dispose()
        {
            // Dispoase mutex 
            try
            {
                // The null-conditional calls make Dispose harmless when Lock never created a
                // mutex. Once every handle is closed, the name is free for the next Lock.
                sessionMutex?.Close();
                sessionMutex?.Dispose();
                InfoLog("SessionMutex Disposed");
            }
            catch (Exception ex)
            {
                ErrorLog("Dispose Error", ex);
            }
        }
    }
}
