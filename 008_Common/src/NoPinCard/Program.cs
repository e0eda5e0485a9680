/*
 * Runs a loop that reads JSON requests through KApi, handles each request type on a background
 * task, and writes each JSON response through KApi. Phase 2 opens an authentication handle with
 * CardAccess.VerifyCertificate and stores it in the shared authHandle field. Phase 3 passes that
 * handle to CardAccess.Authenticate, which ends it, so phase 3 must follow a finished phase 2.
 * Phases run on separate tasks, so responses are written in completion order, not request order.
 * When a message cannot be read or parsed, the loop sends an error response and ends.
 */
using System.Threading.Tasks;
using Common;

namespace NoPinCard
{
    public static class NpMain
    {
        private enum MainErrorDetail : uint
        {
            NoValidDataReceived,
            RequestTypeUnexpected,
        };


        /// <summary>
        /// Settable, so another KernelApi instance can supply input and receive output.
        /// </summary>
        private static KernelApi KernelApiInstance = new KernelApi();
        public static KernelApi KApi
        {
            get { return KernelApiInstance; }
            set { KernelApiInstance = value; }
        }
        // ローカルエクスポート用メソッド
        [System.STAThread()]
        public static void Main( string[] args )
        {
            Utility.InfoLog("NoPinCard.exe Main() start");
            EventLoop();
            Utility.InfoLog("NoPinCard.exe Main() end");
        }

        public static void EventLoop()
        {
            Utility.InfoLog("Enter event loop");

            while (true)
            {
                var request = ReceiveMessage();
                // Unreadable or unparsable input is answered once with a phase-1-shaped
                // REQUEST_ERROR response, and then the loop and the program end.
                if (request == null)
                {
                    var response = new JsonSerialize.ResponsePhase1();
                    response.Text.SetStatus(
                        F5frStatus.REQUEST_ERROR, ProgramId.NOPINAUTH, ComponentId.MAIN, (uint)MainErrorDetail.NoValidDataReceived);
                    SendResponse(Common.JsonBase.Serialize(response));
                    Utility.InfoLog("No valid data received. Terminate.");
                    break;
                }

                switch (request.RequestType)
                {
                    case JsonSerialize.RequestTypePhase1:
                        // Task.Run returns at once, so the loop reads the next message while the
                        // phase is still running; exceptions inside the task are not observed
                        // here.
                        Task.Run(() => { NopinPhase1(request); });
                        break;
                    case JsonSerialize.RequestTypePhase2:
                        Task.Run(() => { NopinPhase2(request); });
                        break;
                    case JsonSerialize.RequestTypePhase3:
                        Task.Run(() => { NopinPhase3(request); });
                        break;
                    default:
                        JsonSerialize.ResponsePhase1 response = new JsonSerialize.ResponsePhase1();
                        response.Text.SetStatus(
                            F5frStatus.REQUEST_ERROR, ProgramId.NOPINAUTH, ComponentId.MAIN, (uint)MainErrorDetail.RequestTypeUnexpected);
                        SendResponse(Common.JsonBase.Serialize(response));
                        Utility.ErrorLog(
                            "Request error. Request type is unexpected.",
                            new object[] { });
                        // An unknown type gets an error response, but unlike null input the loop
                        // keeps reading.
                        continue;
                }

            }

            Utility.InfoLog("Exit event loop");
        }
        private static void DummyCallBack(string readerName)
        {
        }

        public static  void NopinPhase1(JsonSerialize.Request request)
        {
            Utility.InfoLog("NopinPhase1");
            // The parameterless overload returns 0 without using the reader, so phase 1 always
            // reports status 0.
            uint resultCode = CardAccess.CheckCard();

            var response = new JsonSerialize.ResponsePhase1();
            response.Text.SetStatus(resultCode);
            SendResponse(Common.JsonBase.Serialize(response));

        }

        /// <summary>
        /// The authentication handle that phase 2 leaves open for phase 3.
        /// </summary>
        private static nint authHandle;

        public static void NopinPhase2(JsonSerialize.Request request)
        {
            var response = new JsonSerialize.ResponsePhase2();
            uint resultCode;
            // An empty reader name is passed on to StartAuthentication. authHandle is written
            // whatever the result, so a failed phase 2 still replaces the previous handle.
            resultCode = CardAccess.VerifyCertificate(
                "", request.RequestParam.Extauthnum,
                out string challenge1, out authHandle);  // pw は送られてこない
            response.Text.SetStatus(resultCode);
            response.Text.Challenge1 = challenge1;
            SendResponse(Common.JsonBase.Serialize(response));

        }
        public static void NopinPhase3(JsonSerialize.Request request)
        {
            var response = new JsonSerialize.ResponsePhase3();
            uint resultCode;
            // Authenticate ends authHandle on every path, so each phase 3 needs its own preceding
            // phase 2.
            resultCode = CardAccess.Authenticate(
                authHandle,
                request.RequestParam.Signature1, request.RequestParam.Challenge2,
                out string certificate, out string signature2);
            response.Text.Certificate = certificate;
            response.Text.Signature2 = signature2;
            response.Text.SetStatus(resultCode);
            SendResponse(Common.JsonBase.Serialize(response));

        }

        public static JsonSerialize.Request ReceiveMessage()
        {
            //  入力アクションへデータを要求する。JSon形式
            // {
            // "type": "REQUEST_NOPIN_PHASE2",
            // "text":
            // {
            //   "extauthnum": "BBBB",
            //   "signature1": "",
            //   "challenge2": "",
            //}
            // }
            byte[] receivedData;
            // A false return or null data yields null, which EventLoop treats as the end of input.
            if (!KApi.ReadStdIn(out receivedData) || receivedData == null)
            {
                return null;
            }

            try
            {
                // If Deserialize returns null, reading RequestType throws, and the catch below
                // also returns null.
                var response = JsonSerialize.Deserialize(receivedData);
                Utility.InfoLog(
                    "serialized. request.RequestType {0}",
                    response.RequestType);
                return response;
            }
            catch (System.Exception e)
            {
                Common.Utility.ErrorLog("ReceiveMessage　Exception", new object[] { e });
                return null;
            }
        }

        public static void SendResponse(string outMessage)
        {
            KApi.WriteStdOut(outMessage);

        }


    }
}
