/*
 * Keeps a process-wide list of registered card readers, guarded by a named "Device" mutex, and
 * most public operations first find their reader through SearchCardReader. InitializeAsync
 * registers a reader with an id token. The authentication methods then store an insurance id and
 * status on that device, and the record, name, info and disease queries require the caller to pass
 * back that same id. CheckCard, the library's card callback, CheckCardEject and EndCheck share
 * each device's CheckCardCalled and CardEjected flags. SendReceive exchanges JSON over the
 * WebSocket and maps service codes to return codes, and FinalizeAsync releases and removes a
 * reader.
 */
using Common;
using System;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics.Eventing.Reader;
using OnshiAuth;
using pinCard;
using NoPinCard;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Net.WebSockets;
using OqsFaceCoopApp;

namespace OnshiAuth
{
  public partial class OnshiAuthMainTask : IOnshiAuthMainTask
  {
    /// <summary>
    /// Backing field of OnshiAuthMainTaskInstance. CheckCardCallBackFunc calls through it without a
    /// null check, and the constructor registers that callback, so this must be assigned before the
    /// card library reports any card event.
    /// </summary>
    private static OnshiAuthMainTask onshiAuthMainTask;
    /// <summary>
    /// Read once in the constructor from the WEBAPI section of the settings file; readonly, so it
    /// cannot change afterwards.
    /// </summary>
    private readonly string noPinUrl;
    private readonly string pinUrl;

    /// <summary>
    /// Succeeds only for a reader registered by InitializeAsync that has an id token. remainNumber
    /// stays 0 on every early return; otherwise it is the ushort retry count from PinCardAccess
    /// widened to uint, and PinCardAccess's own status is returned unchanged.
    /// </summary>
    public virtual uint GetPinRemainNumber(string readerName, out uint remainNumber)
    {
      remainNumber = 0;
      if (string.IsNullOrEmpty(readerName))
      {
        Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter readerName is null or empty");
        return AppCode.ERR_PARAMETER;
      }

      // An empty deviceId makes SearchCardReader match on reader name alone, because it skips
      // empty keys.
      var deviceInfo = SearchCardReader(readerName, string.Empty);
      if (deviceInfo == null || string.IsNullOrEmpty(deviceInfo.IdToken))
      {
        Utility.ErrorLog(AppCode.SRV_ERR_NO_INITIALIZE, "IdToken is null");
        return AppCode.SRV_ERR_NO_INITIALIZE;
      }

      ushort retryCount = 0;
      var retVal = PinCardAccess.GetRetryCount(readerName, ref retryCount);
      remainNumber = retryCount;
      return retVal;
    }

    /// <summary>
    /// Used by SendReceive for both the send and the receive; the public setter lets the connection
    /// object be replaced.
    /// </summary>
    private OnshiAuthWebSocket webSocket = new OnshiAuthWebSocket();
    public OnshiAuthWebSocket WebSocket
    {
      get { return webSocket; }
      set { webSocket = value; }
    }

    /// <summary>
    /// Serializes the request, sends it, waits for one reply, deserializes it and turns the
    /// service's numeric Code into RetCode. No exception leaves this method: every failure is
    /// reported through RetCode on the returned object, and callers must check that field.
    /// Transport failures keep the WebSocket's own code, and local failures get an InternalError
    /// code.
    /// </summary>
    private async Task<OnshiAuthWebApiJsonSerializer.ResponseApi> SendReceive(object request, CancellationToken cancellationToken)
    {
      var apiResponse = new OnshiAuthWebApiJsonSerializer.ResponseApi();
      WebSocketResponse recvResult;
      try
      {
        var requestData = OnshiAuthWebApiJsonSerializer.WebApiSerialize(request);

        // An empty serialization means nothing is sent; the caller gets InvalidRequestData without
        // any network traffic.
        if( string.IsNullOrEmpty(requestData))
        {
          apiResponse.RetCode = InternalError(InternalErrorCode.InvalidRequestData);
          Utility.ErrorLog(apiResponse.RetCode,"Invalid request data");
          return apiResponse;
        }

        // A send failure returns the WebSocket's code as-is, and no receive is attempted, so no
        // reply is left waiting to be read.
        var retVal = await WebSocket.Send(requestData, cancellationToken);
        if ( retVal != Common.Utility.SUCCESS)
        {
          apiResponse.RetCode = retVal;
          return apiResponse;
        }

        // The reply is read only after a successful send; recvResult is assigned only on this
        // path, which is why every earlier failure returns early.
        recvResult = await WebSocket.Receive(cancellationToken);
        if ( recvResult.ReturnCode != Common.Utility.SUCCESS )
        {
          apiResponse.RetCode = recvResult.ReturnCode;
          return apiResponse;
        }
      }
      catch (Exception e)
      {
        apiResponse.RetCode = InternalError(InternalErrorCode.SendReceiveException);
        Utility.ErrorLog(apiResponse.RetCode, "SendReceive exception", e);
        return apiResponse;
      }

      // ZeroSuppress receives the raw buffer together with the number of bytes actually received,
      // so only that count drives what is deserialized.
      try
      {
       //修正対応　受信バッファと文字列の差異を呼び出し元で修正する
       apiResponse = OnshiAuthWebApiJsonSerializer.WebApiDeserialize<OnshiAuthWebApiJsonSerializer.ResponseApi>(Common.Utility.ZeroSuppress(recvResult.ReceiveData, recvResult.ReceivedCount));
      }
      catch (Exception ex)
      {
        apiResponse.RetCode = InternalError(InternalErrorCode.DeserializeException);
        Utility.ErrorLog(apiResponse.RetCode, "Deserialize exception", ex);
      }

      // Covers a deserializer that returns null instead of throwing; a fresh response object is
      // built so the caller still gets a non-null result carrying DeserializeError.
      if (apiResponse == null)
      {
        apiResponse = new OnshiAuthWebApiJsonSerializer.ResponseApi();
        apiResponse.RetCode = InternalError(InternalErrorCode.DeserializeError);
        Utility.ErrorLog(apiResponse.RetCode, "Deserialize error");
        return apiResponse;
      }
      var code = apiResponse.Code;
      // Translates the service's status code into library return codes. For example, Code 4001
      // becomes E_CERTIFICATE_EXPIRED. A code missing from the table, such as 5000, makes the
      // indexer below throw KeyNotFoundException, which the catch turns into InvalidResponseCode.
      // The table is rebuilt on every call.
      Dictionary<int, OnshiAuthApi.ReturnCode> retCodeMap = new Dictionary<int, OnshiAuthApi.ReturnCode>() {
        { 2000, OnshiAuthApi.ReturnCode.E_SUCCESS },
        { 2001, OnshiAuthApi.ReturnCode.E_EXPIRATION_WITHIN_3_MONTHS },
        { 4000, OnshiAuthApi.ReturnCode.E_CERTIFICATE_IS_REVOKED },
        { 4001, OnshiAuthApi.ReturnCode.E_CERTIFICATE_EXPIRED },
        { 4999, OnshiAuthApi.ReturnCode.E_NETWORK_ERROR }
      };
      try
      {
        apiResponse.RetCode = (uint)retCodeMap[code];
        // Any mapped value other than SUCCESS is logged together with the service message, but it
        // is still returned normally.
        if (apiResponse.RetCode != Common.Utility.SUCCESS)
        {
          Utility.ErrorLog(apiResponse.RetCode, $"Error response received code={code} message={apiResponse.Message}");
        }
      }
      catch
      {
        apiResponse.RetCode = InternalError(InternalErrorCode.InvalidResponseCode);
        Utility.ErrorLog(apiResponse.RetCode, $"Undefined code={code} received");
      }

      var message = apiResponse.Message;
      // Logged on every path that reaches here, whether the mapping succeeded or not.
      Utility.InfoLog($"SendReceive: code={code} message={message} retCode ={ apiResponse.RetCode }");
      return apiResponse;
    }

    /// <summary>
    /// Contains no await, so it completes synchronously. After checking the reader name and the
    /// reader's registration token, it writes the fixed status JSON and a fixed insurance id onto
    /// the device and returns that id. The id is the value later calls must echo back.
    /// </summary>
    public virtual async Task<OnshiAuthResult> NoPinAuthAsync(string readerName, bool linkInfoMode, CancellationToken cancellationToken)
    {
      var result = new OnshiAuthResult() { InsuranceId = string.Empty };
      if (string.IsNullOrEmpty(readerName))
      {
        Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter readerName is null or empty");
        result.RetCode = AppCode.ERR_PARAMETER;
        return result;
      }
       var deviceInfo = SearchCardReader(readerName, string.Empty);
      if (deviceInfo == null || string.IsNullOrEmpty(deviceInfo.IdToken))
      {
        result.RetCode = AppCode.SRV_ERR_NO_INITIALIZE;
        Utility.ErrorLog(result.RetCode, "IdToken is null");
        return result;
      };
      // These two writes set what RecordInsuranceAsync, GetInsuredPersonName, GetInsuredInfo and
      // GetSpecificDiseasesCertificateInfoExists compare and read; running this again on the same
      // reader overwrites them.
      deviceInfo.InsuranceStatus = InsuranceStatus;
      deviceInfo.InsuranceId = "0123456789";
      result.InsuranceId = deviceInfo.InsuranceId;
      result.RetCode = Common.Utility.SUCCESS;
      return result;
    }

    /// <summary>
    /// Same flow as NoPinAuthAsync, plus PIN checks before the reader lookup. Any PIN failure
    /// returns ERR_PARAMETER with an empty InsuranceId, and the device is not touched.
    /// </summary>
    public virtual async Task<OnshiAuthResult> PinAuthAsync(string readerName, string pin, bool linkInfoMode, CancellationToken cancelToken)
    {
      var result = new OnshiAuthResult() { InsuranceId = string.Empty };
      if (string.IsNullOrEmpty(readerName))
      {
        Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter readerName is null or empty");
        result.RetCode = AppCode.ERR_PARAMETER;
        return result;
      }

      if (string.IsNullOrEmpty(pin))
      {
        Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter Pin is null or empty");
        result.RetCode = AppCode.ERR_PARAMETER;
        return result;
      }

      // Only the length is checked. "12345" is rejected, while any 4-character string, digits or
      // not, passes.
      if (pin.Length != 4)
      {
        Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter Pin must be 4 digits");
        result.RetCode = AppCode.ERR_PARAMETER;
        return result;
      }

      // Looked up by reader name only; a reader that was never initialized, or has no token yet,
      // ends with SRV_ERR_NO_INITIALIZE.
      var deviceInfo = SearchCardReader(readerName, string.Empty);

      if (deviceInfo == null || string.IsNullOrEmpty(deviceInfo.IdToken))
      {
        result.RetCode = AppCode.SRV_ERR_NO_INITIALIZE;
        Utility.ErrorLog(result.RetCode, "IdToken is null");
        return result;
      };
      deviceInfo.InsuranceStatus = InsuranceStatus;
      deviceInfo.InsuranceId = "0123456789";
      result.InsuranceId = deviceInfo.InsuranceId;
      result.RetCode = Common.Utility.SUCCESS;
      return result;
    }


    /// <summary>
    /// Takes no reader name and works on whichever device was registered first (deviceList[0]),
    /// indexing the list directly rather than through SearchCardReader. It stores a different fixed
    /// insurance id from the two auth methods, so a later record or query must pass this id.
    /// </summary>
    public virtual async Task<OnshiAuthResult> NoPinDelegateAsync(CancellationToken token)
    {
      Utility.DebugLog("NoPinDelegateAsync start");
      var result = new OnshiAuthResult();
      // Checking Count before indexing keeps an empty list from throwing
      // ArgumentOutOfRangeException; it returns SRV_ERR_NO_INITIALIZE instead.
      if (deviceList.Count < 1 || string.IsNullOrEmpty(deviceList[0].IdToken))
      {
        result.RetCode = AppCode.SRV_ERR_NO_INITIALIZE;
        Utility.ErrorLog(result.RetCode, "IdToken is null");
        return result;
      }
      result.InsuranceId = "1234567890";
      deviceList[0].InsuranceStatus = InsuranceStatus;
      deviceList[0].InsuranceId = result.InsuranceId;

      // Clears the flag that ReceiverCallBack sets when the pipe's end event arrives, so a new run
      // starts as not finished.
      finish = false;

      return result;
    }
    private bool finish = false;
    /// <summary>
    /// Handles one-byte pipe events, reading only eventName[0]; an empty array throws
    /// IndexOutOfRangeException. Two events get a single-byte acknowledgement, the end event marks
    /// the run finished and closes the pipe, and any other value is ignored.
    /// </summary>
    private void ReceiverCallBack(byte[] eventName)
    {
      Utility.DebugLog($"Library Received [{eventName[0]}]");
      UInt32 receiveEvent = eventName[0];

      /*読み込み通知受付開始*/
      if (receiveEvent == (uint)(OnshiAuthApi.PipeEvent.PIPE_SET_READ_NOTICE))
      {
        byte[] eventCallBack = new byte[1];
        eventCallBack[0] = (byte)(OnshiAuthApi.PipeEvent.PIPE_LIBRARY_READY_SUCCESS);
        // Wait blocks the callback until the acknowledgement has been sent, so the reply goes out
        // before the handler returns.
        pipe.SendResponseAsync(eventCallBack).Wait();
        return;
      }
      /*行事件受付開始*/
      else if (receiveEvent == (uint)OnshiAuthApi.PipeEvent.PIPE_SET_LINE_EVEND_NOTICE)
      {
        byte[] eventCallBack = new byte[1];
        eventCallBack[0] = (byte)(OnshiAuthApi.PipeEvent.PIPE_PATH_LINK_END_SUCCESS);
        pipe.SendResponseAsync(eventCallBack).Wait();
        return;
      }
      /*行事件受付終了*/
      else if (receiveEvent == (uint)OnshiAuthApi.PipeEvent.PIPE_NOTICE_LINE_EVENT_END)
      {
        // Set before ClosePipe, so the flag is already true even if closing throws.
        finish = true;
        pipe.ClosePipe();
        return;
      }
    }

    /// <summary>
    /// Packs INTERNAL_ERROR, the ONSHIAUTH program id, a component id and the enum's integer into
    /// one uint. For example, DeserializeError contributes 6. Every internal error in this class
    /// uses the same component id.
    /// </summary>
    private static uint InternalError(InternalErrorCode internalErrorCode)
    {
      return Utility.ErrorCode(F5frStatus.INTERNAL_ERROR, ProgramId.ONSHIAUTH, ComponentId.INSURANCEJSONSERIALIZE, (uint)internalErrorCode);
    }

    public static OnshiAuthMainTask OnshiAuthMainTaskInstance
    {
      get { return onshiAuthMainTask; }
      set { onshiAuthMainTask = value; }
    }

    /// <summary>
    /// Used only by ReceiverCallBack to answer events and to close on the end event.
    /// </summary>
    private Pipe pipe = new Pipe();
    /// <summary>
    /// Fixed status JSON copied onto the device by both authentication methods and NoPinDelegateAsync.
    /// RecordInsuranceAsync hands it to OqsFaceApp.OutputResult.
    /// </summary>
    private string InsuranceStatus = "{\"XmlMsg\":{\"MessageHeader\":{\"ProcessExecutionTime\":\"20200401155703\",\"QualificationConfirmationDate\":\"20200324\",\"MedicalInstitutionCode\":\"5678901234\",\"ReferenceClassification\":\"2\",\"SegmentOfResult\":\"1\",\"CharacterCodeIdentifier\":\"1\"},\"MessageBody\":{\"ProcessingResultStatus\":\"1\",\"QualificationValidity\":\"1\",\"ResultList\":[{\"ResultOfQualificationConfirmation\":{\"InsuredCardClassification\":\"01\",\"InsurerNumber\":\"209999\",\"InsuredCardSymbol\":\"200000\",\"InsuredIdentificationNumber\":\"2000007\",\"InsuredBranchNumber\":\"01\",\"PersonalFamilyClassification\":\"1\",\"InsuredName\":\"保険\u3000太郎\",\"Name\":\"保険\u3000太郎\",\"NameKana\":\"ﾎｹﾝﾀﾛｳ\",\"Sex1\":\"1\",\"Birthdate\":\"19480422\",\"Address\":\"●●県△△市□\u3000□１１ー22-33\",\"PostNumber\":\"999-9999\",\"InsuredCertificateIssuanceDate\":\"20130522\",\"InsuredCardValidDate\":\"20130522\",\"PreschoolClassification\":\"0\",\"InsurerName\":\"〇●市\",\"ElderlyRecipientCertificateInfo\":{\"ElderlyRecipientCertificateDate\":\"20180422\",\"ElderlyRecipientValidStartDate\":\"20180422\",\"ElderlyRecipientContributionRatio\":\"20\"},\"LimitApplicationCertificateRelatedConsFlg\":\"1\",\"LimitApplicationCertificateRelatedConsTime\":\"20180422\",\"LimitApplicationCertificateRelatedInfo\":{\"LimitApplicationCertificateClassification\":\"01\",\"LimitApplicationCertificateClassificationFlag\":\"A01\",\"LimitApplicationCertificateDate\":\"20190801\",\"LimitApplicationCertificateValidStartDate\":\"20190801\",\"LimitApplicationCertificateValidEndDate\":\"20200731\"},\"SpecificDiseasesCertificateRelatedConsFlg\":\"1\",\"SpecificDiseasesCertificateRelatedConsTime\":\"20180422\",\"SpecificDiseasesCertificateList\":[{\"SpecificDiseasesCertificateInfo\":{\"SpecificDiseasesDiseaseCategory\":\"A01\",\"SpecificDiseasesCertificateDate\":\"20190801\",\"SpecificDiseasesValidStartDate\":\"20190801\",\"SpecificDiseasesValidEndDate\":\"20190801\",\"SpecificDiseasesSelfPay\":\"30000\"}}],\"SpecificHealthCheckupsInfoConsFlg\":\"1\",\"SpecificHealthCheckupsInfoConsTime\":\"20180422\",\"SpecificHealthCheckupsInfoAvailableTime\":\"20180422\",\"PharmacistsInfoConsFlg\":\"1\",\"PharmacistsInfoConsTime\":\"20180422\",\"PharmacistsInfoAvailableTime\":\"20180422\",\"ArbitraryIdentifier\":\"abcde\",\"ReferenceNumbe\":\"1234\"}}]}}}";

    /// <summary>
    /// Reads both WebAPI URLs from the settings file and points the static card-event callback at
    /// CheckCardCallBackFunc. That callback reaches the instance through the static field, not
    /// through this object, so OnshiAuthMainTaskInstance must still be set. It then initializes
    /// PinCardAccess.
    /// </summary>
    public OnshiAuthMainTask()
    {
      var settingInfoPath = Utility.GetSettingInfoPath();
      noPinUrl = kapi.GetProfileString(settingInfoPath, "WEBAPI", "NOPINURL");
      pinUrl = kapi.GetProfileString(settingInfoPath, "WEBAPI", "PINURL");
      F5Frsicb.CallBack = new F5Frsicb.CheckCardCallBack(CheckCardCallBackFunc);
      PinCardAccess.Initialize();
    }

    /// <summary>
    /// Checks the parameters, takes a fixed token in place of a login, then registers the reader.
    /// The token is written after RegistCardReader has already added the device to the shared list,
    /// so a lookup in between sees an empty IdToken and gets SRV_ERR_NO_INITIALIZE.
    /// </summary>
    public virtual async Task<uint> InitializeAsync(string deviceId, string readerName, CancellationToken cancellationToken)
    {
      var idToken = string.Empty;
      if (string.IsNullOrEmpty(deviceId))
      {
        Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter readerName is null or empty");
        return AppCode.ERR_PARAMETER;
      }
      if (string.IsNullOrEmpty(readerName))
      {
        Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter readerName is null or empty");
        return AppCode.ERR_PARAMETER;
      }
      // The device id must start with "F0". "F0123456" passes, while "F1123456", "F" and "f0..."
      // are rejected; nothing after the prefix is checked.
      if (deviceId.Length < 2 || !deviceId.StartsWith("F0"))
      {
        Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter deviceId is not \"F0xxxxxx\" format");
        return AppCode.ERR_PARAMETER;
      }
      try
      {
        idToken = "DUMMYTOKEN";
      }
      catch (Exception exception)
      {
        var retVal = InternalError(InternalErrorCode.LoginExcption);
        Utility.ErrorLog(retVal, "Login exception", exception);
        return retVal;
      }

      // A failure here, such as a duplicate reader name, returns RegistCardReader's code, and the
      // token is never stored.
      var returnValue = RegistCardReader(deviceId, readerName, out OnshiAuthDeviceInfo newDevice);
      if (returnValue != Common.Utility.SUCCESS)
      {
        return returnValue;
      }
      newDevice.IdToken = idToken;

      return Common.Utility.SUCCESS;
    }

    /// <summary>
    /// Adds a new device under the named "Device" mutex, which the OS shares across processes. A
    /// reader name already in the list, or a failure of the device's own CreateMutex, both raise
    /// RegistException and map to SRV_ERR_INITIALIZE_DUPLICATE. Any other exception maps to
    /// OhterRegistException. newDevice is always assigned, even when registration fails.
    /// </summary>
    private uint RegistCardReader(string deviceId, string readerName, out OnshiAuthDeviceInfo newDevice)
    {
      uint retVal = Common.Utility.SUCCESS;
      newDevice = new OnshiAuthDeviceInfo(deviceId, readerName);

      using (Mutex mutex = new Mutex(false, "Device"))
      {
        try
        {
          mutex.WaitOne();

          // Duplicate detection compares only ReaderName; two different readers may share one
          // deviceId.
          foreach (var deviceInfo in deviceList)
          {
            if (deviceInfo.ReaderName == readerName)
            {
              throw (new RegistException($"Already exist " + readerName));
            }
          }

          // The per-device mutex is taken before the device is listed, so a failure leaves the
          // list unchanged.
          if (!newDevice.CreateMutex())
          {
            throw (new RegistException($"LocK failed " + readerName));
          }

          deviceList.Add(newDevice);
          Utility.InfoLog(" " + readerName +" registered successfully");
        }
        catch (RegistException r)
        {
          retVal = AppCode.SRV_ERR_INITIALIZE_DUPLICATE;
          Utility.ErrorLog(retVal, readerName + " is already in use");
        }
        catch (Exception ex)
        {
          retVal = InternalError(InternalErrorCode.OhterRegistException);
          Utility.ErrorLog(retVal, readerName + " other regist exception");
        }
        finally
        {
          // Runs on every path, including both catches, so the shared mutex is never left held by
          // a failed registration.
          mutex.ReleaseMutex();
          mutex.Close();
        }
      }
      return retVal;
    }
    /// <summary>
    /// Derives from SystemException but passes no message to the base constructor; the text reaches
    /// only the log written here, not the exception's Message.
    /// </summary>
    class RegistException : SystemException
    {
      public RegistException(string message) : base()
      {
        Utility.ErrorLog($"CardReader Regist Error: " + message);
      }
    }

    /// <summary>
    /// Validates the device id the same way InitializeAsync does, then looks the device up twice.
    /// The first lookup tells an unknown id apart from a release failure; the second releases the
    /// device's mutex and removes it inside the callback.
    /// </summary>
    public virtual async Task<uint> FinalizeAsync(string deviceId, CancellationToken cancellationToken)
    {
      if (string.IsNullOrEmpty(deviceId))
      {
        Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter readerName is null or empty");
        return AppCode.ERR_PARAMETER;
      }
      if (deviceId.Length < 2 || !deviceId.StartsWith("F0"))
      {
        Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter deviceId is not \"F0xxxxxx\" format");
        return AppCode.ERR_PARAMETER;
      }
      var device = SearchCardReader(string.Empty, deviceId);
      if (device == null)
      {
        Utility.ErrorLog(deviceId + " is not initialized");
        return AppCode.SRV_ERR_NO_INITIALIZE;
      }

      var removed = false;
      // The callback runs inside SearchCardReader's foreach, and the break right after it stops
      // enumeration, so removing the item does not invalidate the loop.
      SearchCardReader(string.Empty, deviceId, (item) =>
      {
        item.ReleaseMutex();
        deviceList.Remove(item);
        removed = true;
      });
      // removed stays false only if no entry matched in the second lookup, for example after
      // another thread removed it between the two searches.
      if (!removed)
      {
        var retVal = InternalError(InternalErrorCode.OhterRegistException);
        Utility.ErrorLog(retVal, deviceId + " release failed");
        return retVal;
      }

      return AppCode.OK;
    }

    /// <summary>
    /// Returns AplMode's value unchanged, and retVal is OK on every path. A mode above 2, such as
    /// 3, is only logged as unattended; it is neither clamped nor rejected.
    /// </summary>
    public virtual uint ModeInquiry(out uint mode)
    {
      var retVal = AppCode.OK;

      var modeTmp = (uint)AplMode.GetMode();
      if (modeTmp > 2)
      {
        retVal = AppCode.OK;
        Utility.ErrorLog($"Incorrect mode = {modeTmp}, consider as unAttended mode");
      }
      mode = modeTmp;
      return retVal;
    }

    /// <summary>
    /// Invoked by SearchCardReader for the matching device while the "Device" mutex is held, so the
    /// callback's reads and writes of device fields happen under the lock.
    /// </summary>
    public delegate void SearchCallBack(OnshiAuthDeviceInfo deviceInfo);
    /// <summary>
    /// Static, so every instance shares one registry. Most access goes through SearchCardReader or
    /// RegistCardReader, which hold the "Device" mutex.
    /// </summary>
    private static readonly List<OnshiAuthDeviceInfo> deviceList = new List<OnshiAuthDeviceInfo>();
    /// <summary>
    /// Profile-file reader used for the WebAPI URLs and for the per-vendor accuracy file.
    /// </summary>
    private static readonly KernelApi kapi = new KernelApi();
    /// <summary>
    /// Returns the first device whose ReaderName equals a non-empty readerName, or whose DeviceId
    /// equals a non-empty deviceId, and runs the callback on that device only. ("", "F0123456")
    /// matches by device id alone, and two empty keys match nothing and return null. Exceptions are
    /// logged, not thrown.
    /// </summary>
    public virtual OnshiAuthDeviceInfo SearchCardReader(string readerName, string deviceId, SearchCallBack callBack = null)
    {
      OnshiAuthDeviceInfo retDeviceInfo = null;
      try
      {
        using (Mutex mutex = new Mutex(false, "Device"))
        {
          // WaitOne has no timeout, so a caller blocks as long as another thread or process holds
          // "Device".
          mutex.WaitOne();
          try
          {

          foreach (var deviceInfo in deviceList)
          {
            if (!string.IsNullOrEmpty(readerName) && deviceInfo.ReaderName == readerName)
            {
              Utility.InfoLog("Hit " + readerName);
              retDeviceInfo = deviceInfo;
              if (callBack != null)
              {
                callBack(deviceInfo);
              }
              break;
            }
            if (!string.IsNullOrEmpty(deviceId) && deviceInfo.DeviceId == deviceId)
            {
              Utility.InfoLog("Hit " + deviceId);
              retDeviceInfo = deviceInfo;
              if (callBack != null)
              {
                callBack(deviceInfo);
              }
              break;
            }
          }
          }
          finally
          {
            // Releasing in finally frees the mutex even when the callback throws; Close then runs
            // only on the normal path, and the using block disposes it otherwise.
            mutex.ReleaseMutex();
          }
          mutex.Close();
        }
      }
      catch (Exception ex)
      {
        // Because retDeviceInfo is assigned before the callback runs, a throwing callback still
        // returns the matched device.
        Utility.ErrorLog($"Exception", ex);
      }

      return retDeviceInfo;
    }

    /// <summary>
    /// Static entry point the card library calls with a reader name. It marks that reader's card as
    /// ejected and fires the caller's callback stored by CheckCard. An unknown reader name matches
    /// nothing and does nothing.
    /// </summary>
    public static void CheckCardCallBackFunc(string readerName)
    {
      onshiAuthMainTask.SearchCardReader(readerName, string.Empty,
          (item) =>
          {
            item.CardEjected = true;
            item.CallBack?.Invoke(readerName);
            // Clearing the callback makes it fire at most once per CheckCard; later reports for
            // the same reader only set CardEjected.
            item.CallBack = null;
          });

    }
    /// <summary>
    /// This overload returns SUCCESS without looking up the reader or storing the callback.
    /// </summary>
    public virtual uint CheckCard(string readerName, OnshiAuthApi.CheckCardCallBack callBack)
    {
      return Utility.SUCCESS;
    }
    /// <summary>
    /// Stores the caller's callback and a token linked to the caller's token, then runs
    /// CardAccess.CheckCard with that token. On success it marks the card present and checked, then
    /// runs the expiry check. A result of 0xE0000000 from ValidateExpirationDate is returned as
    /// 0x81000000; every other value passes through unchanged.
    /// </summary>
    public virtual uint CheckCard(string readerName, OnshiAuthApi.CheckCardCallBack callBack, CancellationToken cancellationToken)
    {
      if (string.IsNullOrEmpty(readerName))
      {
        Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter readerName is null or empty");
        return AppCode.ERR_PARAMETER;
      }

      // The callback runs only when the reader matches, so nothing is stored for an unregistered
      // reader before the null check below rejects it.
      OnshiAuthDeviceInfo deviceInfo = SearchCardReader(readerName, string.Empty, (item) =>
      {
        if (item.CheckCardCalled)
        {
          Utility.InfoLog("Already called reader " + readerName);
        }
        item.CallBack = callBack;
        // The wait below ends on the caller's token or on Close.
        item.CancelToken = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, closeSource.Token).Token;
      });

      if (deviceInfo == null)
      {
        Utility.ErrorLog(readerName + " is not initialized");
        return AppCode.SRV_ERR_NO_INITIALIZE;
      }
      var retVal = CardAccess.CheckCard(readerName, deviceInfo.CancelToken);
      if (retVal == Utility.SUCCESS)
      {
        // Resetting CardEjected here is what lets CheckCardEject report E_SUCCESS until the
        // library's eject callback sets it again.
        deviceInfo.CardEjected = false;
        deviceInfo.CheckCardCalled = true;

        retVal = CardAccess.ValidateExpirationDate(readerName);
        if (retVal == 0xE0000000u)
        {
          retVal = 0x81000000u;
        }
      }

      return retVal;
    }

    /// <summary>
    /// Returns false both when CheckCard has not succeeded since the last EndCheck and when the
    /// reader is not registered.
    /// </summary>
    private bool isCheckCardCalled(string readerName)
    {
      bool ret = false;
      SearchCardReader(readerName, string.Empty, (item) =>
      {
        ret = item.CheckCardCalled;
      });
      Utility.InfoLog($"isCheckCardCalled {ret} {readerName}");
      return ret;
    }

    /// <summary>
    /// A missing CheckCard is only logged; the method carries on. It captures whether the card was
    /// ejected, then resets both flags and calls CardAccess.EndCheck. A successful EndCheck while
    /// the card was still present returns E_CARD_NOT_EJECT instead of success. For an unregistered
    /// reader, cardEjected stays false, so a successful CardAccess.EndCheck also yields
    /// E_CARD_NOT_EJECT.
    /// </summary>
    public virtual uint EndCheck(string readerName)
    {
      if (string.IsNullOrEmpty(readerName))
      {
        Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter readerName is null or empty");
        return AppCode.ERR_PARAMETER;
      }
      if (!isCheckCardCalled(readerName))
      {
        Utility.ErrorLog("CheckCard not called " + readerName);
      }

      bool cardEjected = false;
      SearchCardReader(readerName, string.Empty, (item) =>
      {
        cardEjected = item.CardEjected;//EndCheckは、診療終了時に呼ばれるのでCardEjectedは初期化する
        item.CardEjected = true;
        item.CheckCardCalled = false;
      });

      var retVal = CardAccess.EndCheck(readerName);
      if (retVal != Utility.SUCCESS)
      {
        Utility.ErrorLog(retVal, "CardAccess.EndCheck Error " + readerName);
      }

      if (retVal == Utility.SUCCESS && cardEjected == false)
      {
        retVal = (uint)OnshiAuthApi.ReturnCode.E_CARD_NOT_EJECT;
      }

      return retVal;
    }
    /// <summary>
    /// Reads both flags in one locked lookup. It returns SRV_ERR_NO_INITIALIZE for an unknown
    /// reader and E_RW_NOT_CHECKED before a successful CheckCard. Otherwise it returns E_SUCCESS
    /// while the card is present, or E_CARD_EJECTED after the eject callback.
    /// </summary>
    public virtual uint CheckCardEject(string readerName)
    {
      if (string.IsNullOrEmpty(readerName))
      {
        Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter readerName is null or empty");
        return AppCode.ERR_PARAMETER;
      }

      bool checkCardCalled = false;
      bool cardEjected = false;

      var deviceInfo = SearchCardReader(readerName, string.Empty, (item) =>
      {
        checkCardCalled = item.CheckCardCalled;
        cardEjected = item.CardEjected;
      });

      if (deviceInfo == null)
      {
        Utility.ErrorLog(readerName + " is not initialized");
        return AppCode.SRV_ERR_NO_INITIALIZE;
      }

      if (checkCardCalled == false)
      {
        return (uint)OnshiAuthApi.ReturnCode.E_RW_NOT_CHECKED;
      }
      var retVal = cardEjected == false ? OnshiAuthApi.ReturnCode.E_SUCCESS : OnshiAuthApi.ReturnCode.E_CARD_EJECTED;

      Utility.InfoLog($"CheckCardEject Return {retVal}");
      return (uint)retVal;
    }

    /// <summary>
    /// Checks that the id matches, then takes one of two branches. With bioAuthResult set, it hands
    /// the stored status and consent flags to OqsFaceApp.OutputResult. Otherwise it posts a login
    /// request. Both branches blank the device's id and status afterwards.
    /// </summary>
    public virtual async Task<uint> RecordInsuranceAsync(
        string readerName,
        string insuranceId,
        bool limitConsFlg,
        bool diseasesConsFlg,
        bool healthConsFlg,
        bool pharmConsFlg,
        bool bioAuthResult,
        CancellationToken cancellationToken)
    {
      // An empty insuranceId is rejected before any lookup; both values are logged to show which
      // was missing.
      if (string.IsNullOrEmpty(readerName) || string.IsNullOrEmpty(insuranceId))
      {
        Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter readerName or insuranceId is null or empty");
        Utility.InfoLog("readerName:" + readerName);
        Utility.InfoLog("insuranceId:" + insuranceId);
        return AppCode.ERR_PARAMETER;
      }

      var retVal = Utility.SUCCESS;
      var device = SearchCardReader(readerName, string.Empty);
      if (device == null)
      {
        Utility.ErrorLog(readerName + " is not initialized");
        return AppCode.SRV_ERR_NO_INITIALIZE;
      }
      // The id must be the one the last PinAuthAsync, NoPinAuthAsync or NoPinDelegateAsync stored on this reader. Both
      // branches below overwrite it, so a second record call with the same id fails here.
      if (!insuranceId.Equals(device.InsuranceId))
      {
        Utility.ErrorLog("InsuranceId \"" + insuranceId + "\" is invalid");
        return AppCode.SRV_ERR_INVALID_INSURANCEID;
      }

      if (bioAuthResult)
      {
        // 本人認証成功時は、資格情報登録のみ
        Utility.InfoLog($"RecordInsuranceAsync limitConsFlg={limitConsFlg},diseasesConsFlg={diseasesConsFlg},healthConsFlg={healthConsFlg},pharmConsFlg={pharmConsFlg}");
        retVal = OqsFaceApp.OutputResult(
            device.InsuranceStatus, limitConsFlg, diseasesConsFlg, healthConsFlg, pharmConsFlg, device.DeviceId, device.InsuranceId);
        Utility.InfoLog($"OutputResult ret = {retVal:x8}");
        SearchCardReader(readerName, string.Empty,
            (item) =>
            {
              // Non-null blanks (22 spaces and 11 ideographic spaces) replace the values, so the
              // id returned by authentication no longer matches in this or any other query. This
              // runs whatever OutputResult returned.
              item.InsuranceId = new String(' ', 22);
              item.InsuranceStatus = new String('　', 11);
            });

        // Forces a full blocking garbage collection on every call, after the strings have been
        // replaced.
        GC.Collect();

        if (retVal == Utility.SUCCESS)
        {
          return retVal;
        }

        // Only 0x01000001 is translated, to OutputResultParameterError; any other failure code
        // from OutputResult is returned as-is after logging.
        if (retVal == 0x01000001u)
        {
          retVal = InternalError(InternalErrorCode.OutputResultParameterError);
        }

        Utility.ErrorLog(retVal, "OqsFaceApp.OutputResult error");
        return retVal;
      }

      // The Post result is not examined; this branch returns 0 once the post completes, and only
      // an exception from Post keeps the device's id and status from being blanked.
      var requestData = new OnshiAuthWebApiJsonSerializer.WebApiRequestLogin();
      requestData.UserName = "staff01";
      requestData.Password = "YOUR_PASSWORD";
      var uri = "https://hogehoge.com" + "/logoutput";
      OnshiAuthHttpClient HttpClient = new OnshiAuthHttpClient();
      await HttpClient.Post(uri, requestData, cancellationToken);

      SearchCardReader(readerName, string.Empty,
          (item) =>
          {
            item.InsuranceId = new String(' ', 22);
            item.InsuranceStatus = new String('　', 11);
          });
      GC.Collect();

      retVal = 0;
      return retVal;
    }

    /// <summary>
    /// Runs the same parameter, lookup and id checks as the other queries. It then rejects a device
    /// whose status converts to zero bytes, using the insurance-id error code. On success it
    /// returns a fixed name rather than one read from the status; name is empty on every failure.
    /// </summary>
    public virtual uint GetInsuredPersonName(string readerName, string insuranceId, out string name)
    {
      {
        name = string.Empty;
        if (string.IsNullOrEmpty(readerName) || string.IsNullOrEmpty(insuranceId))
        {
          Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter readerName or insuranceId is null or empty");
          Utility.InfoLog("readerName:" + readerName);
          Utility.InfoLog("insuranceId:" + insuranceId);
          return AppCode.ERR_PARAMETER;
        }
        name = string.Empty;
        var device = SearchCardReader(readerName, string.Empty);

        if (device == null)
        {
          Utility.ErrorLog(readerName + " is not initialized");
          return AppCode.SRV_ERR_NO_INITIALIZE;
        }
        if (!insuranceId.Equals(device.InsuranceId))
        {
          Utility.ErrorLog("InsuranceId \"" + insuranceId + "\" is invalid");
          return AppCode.SRV_ERR_INVALID_INSURANCEID;
        }

        // After RecordInsuranceAsync, the status is 11 ideographic spaces, but the id check above
        // already fails first in that case.
        if (Utility.StringToByteArray(device.InsuranceStatus).Length == 0)
        {
          Utility.ErrorLog("InsuranceStatus is invalid");
          return AppCode.SRV_ERR_INVALID_INSURANCEID;
        }
      }


      name = "保険　太郎";

      return Utility.SUCCESS;
    }
    /// <summary>
    /// Parses a built-in status document, not the device's stored InsuranceStatus, along with the
    /// caller's key list, then fills the result from the first qualification entry. No try/catch
    /// surrounds the parsing, so exceptions from either deserializer reach the caller.
    /// </summary>
    public virtual OnshiAuthInfo GetInsuredInfo(string readerName, string insuranceId, string insuranceKeyList)
    {
      OnshiAuthInfo onshiAuthInfo = new OnshiAuthInfo();
      Utility.InfoLog("start GetInsuredInfo");
      if (string.IsNullOrEmpty(readerName) || string.IsNullOrEmpty(insuranceId) || string.IsNullOrEmpty(insuranceKeyList))
      {
        Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter readerName or insuranceId or insuranceKeyList is null or empty");
        onshiAuthInfo.RetCode = AppCode.ERR_PARAMETER;
        return onshiAuthInfo;
      }
      var device = SearchCardReader(readerName, string.Empty);

      if (device == null)
      {
        Utility.ErrorLog(readerName + " is not initialized");
        onshiAuthInfo.RetCode = AppCode.SRV_ERR_NO_INITIALIZE;
        return onshiAuthInfo;
      }

      if (!insuranceId.Equals(device.InsuranceId))
      {
        Utility.ErrorLog("InsuranceId \"" + insuranceId + "\" is invalid");
        onshiAuthInfo.RetCode = AppCode.SRV_ERR_INVALID_INSURANCEID;
        return onshiAuthInfo;
      }

      string testData = "{\"XmlMsg\":{\"MessageHeader\":{\"ProcessExecutionTime\":\"20200526133226\",\"QualificationConfirmationDate\":\"2020/05/26\",\"MedicalInstitutionCode\":\"1234567890\",\"ReferenceClassification\":\"1\",\"SegmentOfResult\":\"1\",\"CharacterCodeIdentifier\":\"1\"},\"MessageBody\":{\"ProcessingResultStatus\":\"1\",\"QualificationValidity\":\"1\",\"ResultList\":[{\"ResultOfQualificationConfirmation\":{\"ReferenceNumber\":\"12345\",\"InsuredCardClassification\":\"01\",\"InsurerNumber\":\"08130414\",\"InsuredCardSymbol\":\"いB30ｲ\",\"InsuredIdentificationNumber\":\"国保5678Ｂ☆\",\"InsuredBranchNumber\":\"01\",\"PersonalFamilyClassification\":\"1\",\"InsuredName\":\"公的次郎\",\"Name\":\"公的次郎\",\"NameOfOther\":\"金\",\"NameKana\":\"ｺｳﾃｷｼﾞﾛｳ\",\"NameOfOtherKana\":\"キム\",\"Sex1\":\"1\",\"Sex2\":\"2\",\"Birthdate\":\"19800802\",\"Address\":\"未反映東京都港区新橋Ｋ－Ｖ－Ｓ\",\"PostNumber\":\"105-0004\",\"InsuredCertificateIssuanceDate\":\"20200201\",\"InsuredCardValidDate\":\"20200201\",\"InsuredCardExpirationDate\":\"20210525\",\"PreschoolClassification\":\"0\",\"ReasonOfLoss\":\"0\",\"InsurerName\":\"マイナンバーカード保険者\",\"ElderlyRecipientCertificateInfo\":{\"ElderlyRecipientCertificateDate\":\"20190601\",\"ElderlyRecipientValidStartDate\":\"20190601\",\"ElderlyRecipientValidEndDate\":\"20990601\",\"ElderlyRecipientContributionRatio\":\"10\"},\"LimitApplicationCertificateRelatedConsFlg\":\"1\",\"LimitApplicationCertificateRelatedConsTime\":\"20200526133226\",\"LimitApplicationCertificateRelatedInfo\":{\"LimitApplicationCertificateClassification\":\"01\",\"LimitApplicationCertificateClassificationFlag\":\"A04\",\"LimitApplicationCertificateDate\":\"20190601\",\"LimitApplicationCertificateValidStartDate\":\"19900401\",\"LimitApplicationCertificateValidEndDate\":\"20990401\",\"LimitApplicationCertificateLongTermDate\":\"19900101\"},\"SpecificDiseasesCertificateRelatedConsFlg\":\"1\",\"SpecificDiseasesCertificateRelatedConsTime\":\"20200526133226\",\"SpecificDiseasesCertificateList\":[{\"SpecificDiseasesCertificateInfo\":{\"SpecificDiseasesDiseaseCategory\":\"3\",\"SpecificDiseasesCertificateDate\":\"20190625\",\"SpecificDiseasesValidStartDate\":\"20200205\",\"SpecificDiseasesValidEndDate\":\"20990205\",\"SpecificDiseasesSelfPay\":\"20000\"}},{\"SpecificDiseasesCertificateInfo\":{\"SpecificDiseasesDiseaseCategory\":\"1\",\"SpecificDiseasesCertificateDate\":\"20180725\",\"SpecificDiseasesValidStartDate\":\"20200203\",\"SpecificDiseasesValidEndDate\":\"20990203\",\"SpecificDiseasesSelfPay\":\"30000\"}},{\"SpecificDiseasesCertificateInfo\":{\"SpecificDiseasesDiseaseCategory\":\"2\",\"SpecificDiseasesCertificateDate\":\"20170725\",\"SpecificDiseasesValidStartDate\":\"20200201\",\"SpecificDiseasesValidEndDate\":\"20990201\",\"SpecificDiseasesSelfPay\":\"40000\"}}],\"SpecificHealthCheckupsInfoConsFlg\":\"1\",\"SpecificHealthCheckupsInfoConsTime\":\"20200526133226\",\"SpecificHealthCheckupsInfoAvailableTime\":\"20200527133226\",\"PharmacistsInfoConsFlg\":\"1\",\"PharmacistsInfoConsTime\":\"20200526133226\",\"PharmacistsInfoAvailableTime\":\"20200527133226\"}}]}}}";
      InsuranceJsonSerializer.InsuranceStatus insStatus = InsuranceJsonSerializer.InsuranceDeserialize<InsuranceJsonSerializer.InsuranceStatus>(Encoding.UTF8.GetBytes(testData));

      var insKeys = InsuranceJsonSerializer.InsuranceKeyListDeserialize<InsuranceJsonSerializer.InsuranceKeyList>(Encoding.UTF8.GetBytes(insuranceKeyList));

      onshiAuthInfo.RetCode = Utility.SUCCESS;
      // ResultList[0] relies on the built-in document, which holds exactly one entry in
      // ResultList.
      onshiAuthInfo.SetInfo(insStatus.XmlMsg.MessageBody.ResultList[0].ResultOfQualificationConfirmation, insKeys);


      return onshiAuthInfo;
    }
    /// <summary>
    /// Uses the same checks and the same built-in document as GetInsuredInfo. The flag is true only
    /// when hasSpecificDiseasesDiseaseCategory reports a category in that document; it stays false
    /// on every error return.
    /// </summary>
    public virtual uint GetSpecificDiseasesCertificateInfoExists(string readerName, string insuranceId, out bool specificDiseasesCertificateInfo)
    {
      specificDiseasesCertificateInfo = false;
      if (string.IsNullOrEmpty(readerName) || string.IsNullOrEmpty(insuranceId))
      {
        Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter readerName or insuranceId is null or empty");
        Utility.InfoLog("readerName:" + readerName);
        Utility.InfoLog("insuranceId:" + insuranceId);
        return AppCode.ERR_PARAMETER;
      }

      var device = SearchCardReader(readerName, string.Empty);

      if (device == null)
      {
        Utility.ErrorLog(readerName + " is not initialized");
        return AppCode.SRV_ERR_NO_INITIALIZE;
      }

      if (!insuranceId.Equals(device.InsuranceId))
      {
        Utility.ErrorLog("InsuranceId \"" + insuranceId + "\" is invalid");
        return AppCode.SRV_ERR_INVALID_INSURANCEID;
      }

      string testData = "{\"XmlMsg\":{\"MessageHeader\":{\"ProcessExecutionTime\":\"20200526133226\",\"QualificationConfirmationDate\":\"2020/05/26\",\"MedicalInstitutionCode\":\"1234567890\",\"ReferenceClassification\":\"1\",\"SegmentOfResult\":\"1\",\"CharacterCodeIdentifier\":\"1\"},\"MessageBody\":{\"ProcessingResultStatus\":\"1\",\"QualificationValidity\":\"1\",\"ResultList\":[{\"ResultOfQualificationConfirmation\":{\"ReferenceNumber\":\"12345\",\"InsuredCardClassification\":\"01\",\"InsurerNumber\":\"08130414\",\"InsuredCardSymbol\":\"いB30ｲ\",\"InsuredIdentificationNumber\":\"国保5678Ｂ☆\",\"InsuredBranchNumber\":\"01\",\"PersonalFamilyClassification\":\"1\",\"InsuredName\":\"公的次郎\",\"Name\":\"公的次郎\",\"NameOfOther\":\"金\",\"NameKana\":\"ｺｳﾃｷｼﾞﾛｳ\",\"NameOfOtherKana\":\"キム\",\"Sex1\":\"1\",\"Sex2\":\"2\",\"Birthdate\":\"19800802\",\"Address\":\"未反映東京都港区新橋Ｋ－Ｖ－Ｓ\",\"PostNumber\":\"105-0004\",\"InsuredCertificateIssuanceDate\":\"20200201\",\"InsuredCardValidDate\":\"20200201\",\"InsuredCardExpirationDate\":\"20210525\",\"PreschoolClassification\":\"0\",\"ReasonOfLoss\":\"0\",\"InsurerName\":\"マイナンバーカード保険者\",\"ElderlyRecipientCertificateInfo\":{\"ElderlyRecipientCertificateDate\":\"20190601\",\"ElderlyRecipientValidStartDate\":\"20190601\",\"ElderlyRecipientValidEndDate\":\"20990601\",\"ElderlyRecipientContributionRatio\":\"10\"},\"LimitApplicationCertificateRelatedConsFlg\":\"1\",\"LimitApplicationCertificateRelatedConsTime\":\"20200526133226\",\"LimitApplicationCertificateRelatedInfo\":{\"LimitApplicationCertificateClassification\":\"01\",\"LimitApplicationCertificateClassificationFlag\":\"A04\",\"LimitApplicationCertificateDate\":\"20190601\",\"LimitApplicationCertificateValidStartDate\":\"19900401\",\"LimitApplicationCertificateValidEndDate\":\"20990401\",\"LimitApplicationCertificateLongTermDate\":\"19900101\"},\"SpecificDiseasesCertificateRelatedConsFlg\":\"1\",\"SpecificDiseasesCertificateRelatedConsTime\":\"20200526133226\",\"SpecificDiseasesCertificateList\":[{\"SpecificDiseasesCertificateInfo\":{\"SpecificDiseasesDiseaseCategory\":\"3\",\"SpecificDiseasesCertificateDate\":\"20190625\",\"SpecificDiseasesValidStartDate\":\"20200205\",\"SpecificDiseasesValidEndDate\":\"20990205\",\"SpecificDiseasesSelfPay\":\"20000\"}},{\"SpecificDiseasesCertificateInfo\":{\"SpecificDiseasesDiseaseCategory\":\"1\",\"SpecificDiseasesCertificateDate\":\"20180725\",\"SpecificDiseasesValidStartDate\":\"20200203\",\"SpecificDiseasesValidEndDate\":\"20990203\",\"SpecificDiseasesSelfPay\":\"30000\"}},{\"SpecificDiseasesCertificateInfo\":{\"SpecificDiseasesDiseaseCategory\":\"2\",\"SpecificDiseasesCertificateDate\":\"20170725\",\"SpecificDiseasesValidStartDate\":\"20200201\",\"SpecificDiseasesValidEndDate\":\"20990201\",\"SpecificDiseasesSelfPay\":\"40000\"}}],\"SpecificHealthCheckupsInfoConsFlg\":\"1\",\"SpecificHealthCheckupsInfoConsTime\":\"20200526133226\",\"SpecificHealthCheckupsInfoAvailableTime\":\"20200527133226\",\"PharmacistsInfoConsFlg\":\"1\",\"PharmacistsInfoConsTime\":\"20200526133226\",\"PharmacistsInfoAvailableTime\":\"20200527133226\"}}]}}}";
      InsuranceJsonSerializer.InsuranceStatus insStatus = InsuranceJsonSerializer.InsuranceDeserialize<InsuranceJsonSerializer.InsuranceStatus>(Encoding.UTF8.GetBytes(testData));

      if (insStatus.hasSpecificDiseasesDiseaseCategory())
      {
        specificDiseasesCertificateInfo = true;
      }

      return Utility.SUCCESS;
    }
    /// <summary>
    /// Validates its parameters and returns OK; it registers nothing and does not use the token.
    /// The password is written to the logs only as asterisks.
    /// </summary>
    public virtual async Task<uint> Setup(string deviceId, string password, string readerName, string action, CancellationToken token)
    {
      Utility.DebugLog("start setup");
      Utility.DebugLog("readerName:" + readerName);
      Utility.DebugLog("deviceId:" + deviceId);
      Utility.DebugLog("password:" + (string.IsNullOrEmpty(password) ? string.Empty : "********"));
      Utility.DebugLog("action:" + action);

      if (string.IsNullOrEmpty(readerName) || string.IsNullOrEmpty(deviceId) || string.IsNullOrEmpty(password))
      {
        Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter deviceId or password or readerName or action is null or empty");
        Utility.InfoLog("readerName:" + readerName);
        Utility.InfoLog("deviceId:" + deviceId);
        Utility.InfoLog("password:" + (string.IsNullOrEmpty(password) ? string.Empty : "********"));
        Utility.InfoLog("action:" + action);
        return AppCode.ERR_PARAMETER;
      }

      if (deviceId.Length < 2 || !deviceId.StartsWith("F0"))
      {
        Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter deviceId is not \"F0xxxxxx\" format");
        return AppCode.ERR_PARAMETER;
      }

      // Exact, case-sensitive match. A null action, which the empty check above lets through,
      // fails both comparisons and returns ERR_PARAMETER, as does "Regist".
      if (action != "regist" && action != "update")
      {
        return AppCode.ERR_PARAMETER;
      }

      return AppCode.OK;
    }

    /// <summary>
    /// Requires a registered reader with a token. It reads the vendor's Base64 accuracy value from
    /// the local profile file and decodes it into AccurData, where every 4 Base64 characters yield
    /// up to 3 bytes. An empty value, or "none" in the file, returns ERR_PARAMETER. Malformed
    /// Base64 throws FormatException, which the catch reports as GetAccuracyFileExcption.
    /// </summary>
    public virtual async Task<OnshiAccurResult> GetAccuracyFileAsync(string readerName, string vendorId, CancellationToken token)
    {
      OnshiAccurResult onshiAccurTask = new OnshiAccurResult();
      if (string.IsNullOrEmpty(readerName) || string.IsNullOrEmpty(vendorId))
      {
        Utility.ErrorLog(AppCode.ERR_PARAMETER, "Parameter readerName or vendorId is null or empty");
        Utility.InfoLog("readerName:" + readerName);
        Utility.InfoLog("vendorId:" + vendorId);
        onshiAccurTask.RetCode = AppCode.ERR_PARAMETER;
        return onshiAccurTask;
      }
      var deviceInfo = SearchCardReader(readerName, string.Empty);

      if (deviceInfo == null || string.IsNullOrEmpty(deviceInfo.IdToken))
      {
        onshiAccurTask.RetCode = AppCode.SRV_ERR_NO_INITIALIZE;
        Utility.ErrorLog(onshiAccurTask.RetCode, "IdToken is null");
        return onshiAccurTask;
      }
      try
      {

        // ReadLocalAccuracyFile reads the file each time it is called, and it is called up to
        // three times here: to check, to decode and to log.
        if (string.IsNullOrEmpty(ReadLocalAccuracyFile(vendorId)))
        {
          onshiAccurTask.RetCode = AppCode.ERR_PARAMETER;
          return onshiAccurTask;
        }
        {
          // RetCode is set to OK before decoding; if decoding throws, the catch overwrites it.
          onshiAccurTask.RetCode = AppCode.OK;
          onshiAccurTask.AccurData = Convert.FromBase64String(ReadLocalAccuracyFile(vendorId));
          Utility.DebugLog("AccuracyFile : " + ReadLocalAccuracyFile(vendorId));
          return onshiAccurTask;
        }
      }
      catch (Exception e)
      {
        var retVal = InternalError(InternalErrorCode.GetAccuracyFileExcption);
        Utility.ErrorLog(retVal, "Get accuracy file exception", e);
        onshiAccurTask.RetCode = retVal;
        return onshiAccurTask;
      }
    }

     /// <summary>
     /// Builds the path "&lt;roaming AppData&gt;\OQS-Auth\&lt;vendorId&gt;_accuracy.ini" and reads
     /// key "accuracy" from section "Accuracy". If GetFolderPath throws, folderPath stays empty and
     /// the path becomes relative. A stored value of exactly "none" is returned as an empty string.
     /// </summary>
     public virtual string ReadLocalAccuracyFile(string vendorId)
    {

      string folderPath = string.Empty;

      try
      {

        folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);


      }
      catch (Exception ex)
      {
        Utility.ErrorLog($"GetFolderPath exception", ex);
      }

      var file = folderPath + @"\OQS-Auth\" + vendorId +"_accuracy.ini";
      var accuracyBase64 = kapi.GetProfileString(file, "Accuracy", "accuracy");

      if(accuracyBase64.Equals("none"))
      {
        return string.Empty;
      }

      return accuracyBase64;

    }

    /// <summary>
    /// The integer value becomes the last field of the code InternalError builds, so changing a
    /// number changes the error code that callers and logs see.
    /// </summary>
    private enum InternalErrorCode : int
    {
      LoginExcption = 0,
      LogoutExcption = 1,
      OhterRegistException = 2,
      IncorrectMode = 3,
      IncorrectInsuranceStatus = 4,
      OutputResultParameterError = 5,
      DeserializeError = 6,
      DeserializeException = 7,
      InvalidRequestData = 8,
      InvalidResponseCode = 9,
      SendReceiveException = 10,
      GetAccuracyFileExcption = 11,
      NotSupport = 12,
    }
  }
}
