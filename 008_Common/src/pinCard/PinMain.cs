/*
 * Runs as a process that reads JSON requests from standard input through KernelApi and answers on
 * standard output. Phase-one and phase-two requests are each started on the thread pool without
 * being awaited, so the loop goes back to reading while they run. Phase one waits for a card.
 * Phase two asks for the PIN in a dialog and signs the challenge, asking again while the card
 * reports a wrong PIN. A cancel request, empty input or an unreadable message ends the loop and
 * with it the process.
 */
using Common;
using System;
using System.Threading.Tasks;

namespace pinCard
{
    public class PinMain
    {
        /// <summary>
        /// Static and settable, so every read and write in this class goes through whichever
        /// KernelApi instance is assigned here.
        /// </summary>
        public static KernelApi KApi { get; set; } = new KernelApi();

        /// <summary>
        /// STAThread applies only to the main thread; the PIN dialog itself is shown from the
        /// thread-pool task that runs PinPhase2.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            try {
                Utility.InfoLog("PinCard.exe Main() start");
                PinCardAccess.Initialize();

                EventLoop();

                Utility.InfoLog("PinCard.exe Main() end");
            }
            catch (Exception e) {
                Utility.ErrorLog("PinCard.exe Main() end. Main catch exception. ", e);
                // Worked value: 0x81000000 | 0x00231000 | 0x10 = 0x81231010, which is at or above
                // the border and so gets its message from the 0x81 category.
                SendResponse(JsonSerialize.GetResponse_Phase1Error(PinCardError.PINCARD_REQUEST_ERROR | PinCardError.PINCARD_MAIN | 0x10));
            }
        }

        public static void EventLoop()
        {
            while (true) {
                JsonSerialize.Request request = ReceiveMessage();
                if (null == request) {
                    Utility.InfoLog("Request is null. Message reception ends.");
                    return;
                }

                switch (request.RequestType) {
                case PinCardConstant.RequestTypePinPhase1:
                    // The returned Task is discarded, so the next request is read while this phase
                    // may still be running, and two phases can be in progress at once.
                    AsyncPhase1(request);
                    break;
                case PinCardConstant.RequestTypePinPhase2:
                    AsyncPhase2(request);
                    break;
                case PinCardConstant.RequestTypePinCancel:
                    PinCancel(request);
                    // Returning ends EventLoop and then Main; thread-pool work still running does
                    // not keep the process alive.
                    return;
                default:
                    // An unknown type gets a phase-one shaped error with code 0x81231022, and the
                    // loop keeps reading.
                    SendResponse(JsonSerialize.GetResponse_Phase1Error(PinCardError.PINCARD_REQUEST_ERROR | PinCardError.PINCARD_MAIN | 0x22)); // プロトコルエラー
                    Utility.ErrorLog("Request error. Request type is unexpected.");
                    break;
                }
            }
        }

        // 暗証番号ステータス確認
        public async static Task AsyncPhase1(JsonSerialize.Request request)
        {
            // Moves the blocking card poll off the receive loop's thread.
            await Task.Run(() => PinPhase1(request));
        }

        // 署名処理
        public async static Task AsyncPhase2(JsonSerialize.Request request)
        {
            await Task.Run(() => PinPhase2(request));
        }

        // 暗証番号ステータス確認
        public static void PinPhase1(JsonSerialize.Request request)
        {
            string responseMessage = null;
            Utility.InfoLog("PinPhase1 processing.");
            try {
                uint rc = PinCardAccess.CheckCard();
                // 動作：かざしたカードを取得する
                if (rc == PinCardConstant.PINCARD_SUCCESS) {
                    // --- 正常 ---
                    responseMessage = JsonBase.Serialize(new JsonSerialize.ResponsePinPhase1 {
                        Type = PinCardConstant.ResponseTypePinPhase1,
                        Text = {
                            Status = PinCardConstant.ResponseStatusSuccess,
                            Message = PinCardConstant.ResponseMessageNormalDefault,
                            ErrorCode = PinCardConstant.ResponseErrorcodeNormalDefault
                        }
                    });
                } else if ((PinCardError.PINCARD_INTERNAL_ERROR & rc) != 0x0) {
                    // --- 内部エラー(readerなし、未サポート、指定のReaderは未接続など） ---
                    responseMessage = JsonSerialize.GetResponse_Phase1Error(rc);
                } else {
                    // Both failure branches build the same response, with the message chosen by
                    // GetResponse_Phase1Error's border test.
                    responseMessage = JsonSerialize.GetResponse_Phase1Error(rc);
                }
            }
            catch (Exception e) {
                Utility.ErrorLog("PinPhase1 catch Exception. ", e);
                responseMessage = JsonSerialize.GetResponse_Phase1Error(PinCardError.PINCARD_INTERNAL_ERROR | PinCardError.PINCARD_MAIN | 0x3B); // catch exception
            }
            finally {
                // Runs on every path, so each phase-one request gets exactly one reply; on
                // exception that reply carries 0xF023103B.
                SendResponse(responseMessage);
                Utility.DebugLog("Response data={0}", responseMessage);
            }
        }

        // 署名処理
        public static void PinPhase2(JsonSerialize.Request request)
        {
            uint rc = 0;
            string responseMessage = null;
            string b64Signature = null, b64Certificate = null;
            Utility.InfoLog("PinPhase2 processing.");
            string random;
            // A missing challenge is answered with 0x81231041 before the try block, so that
            // response is sent here and not by the finally below.
            if (null == (random = request.RequestParm.Challenge)) {
                Utility.ErrorLog("PinPhase2 no random number.");
                responseMessage = JsonSerialize.GetResponse_Phase2Error(
                    PinCardError.PINCARD_REQUEST_ERROR | PinCardError.PINCARD_MAIN | 0x41); // プロトコルエラー
                SendResponse(responseMessage);
                return;
            }

            string pin = null, remain = null;
            try {
                bool rev = false;
                do {
                    rev = false;
                    // remain is null on the first pass, so no warning is shown. A cancelled dialog
                    // ends with the user-cancel code 0x83231042.
                    if (ShowInputPin(out pin, remain) == false) {
                        responseMessage = JsonSerialize.GetResponse_Phase2Error(PinCardError.PINCARD_USERCANCEL | PinCardError.PINCARD_MAIN | 0x42);
                        Utility.ErrorLog("User Abort Error. User stopped pin-input operation.");
                        break;
                    }
                    // The request names no reader: the empty name is the card on the one reader that
                    // phase 1 checked (FJPIC_CheckCard takes no name either).
                    rc = PinCardAccess.Sign("", pin, random, out b64Certificate, out b64Signature);
                    if (rc == PinCardConstant.PINCARD_SUCCESS) {
                        JsonSerialize.ResponsePinPhase2 outResponse = new JsonSerialize.ResponsePinPhase2 {
                            Type = PinCardConstant.ResponseTypePinPhase2
                        };
                        outResponse.Text.SetStatus(rc);
                        outResponse.Text.Certificate = b64Certificate;
                        outResponse.Text.Signature = b64Signature;
                        responseMessage = JsonBase.Serialize(outResponse);
                    } else if (((uint)F5frStatus.E_PIN_WRONG_1 <= rc) && (rc <= (uint)F5frStatus.E_PIN_WRONG_F)) {
                        // ダイアログに表示する残り回数を編集
                        remain = (0x0F & rc).ToString();
                        // remain came from the low four bits of the wrong-PIN status, so a status
                        // ending in 2 shows the warning with "2" on the next pass. The loop then
                        // shows the dialog again.
                        pin = null;
                        rev = true;
                    } else if (rc < PinCardConstant.PINCARD_INTERNAL_ERROR_BORDER) {
                        JsonSerialize.ResponsePinPhase2 outResponse = new JsonSerialize.ResponsePinPhase2 {
                            Type = PinCardConstant.ResponseTypePinPhase2
                        };
                        // Other library statuses get a phase-two response built from the code
                        // alone, with certificate and signature left unset.
                        outResponse.Text.SetStatus(rc);
                        responseMessage = JsonBase.Serialize(outResponse);
                    } else {
                        // Composed codes at or above 0x80000000 go through the category message
                        // lookup.
                        responseMessage = JsonSerialize.GetResponse_Phase2Error(rc);
                    }
                } while (rev); // ... pin iput dialog
                // This return still passes through finally, which sends whichever response the
                // loop built.
                return;
            }
            catch (Exception e) {
                Utility.ErrorLog("PinPhase2 catch Exception. ", e);
                responseMessage = JsonSerialize.GetResponse_Phase2Error(PinCardError.PINCARD_INTERNAL_ERROR | PinCardError.PINCARD_MAIN | 0x4B);
                return;
            }
            finally {
                // Sends one reply per pass through the try, including after an exception, where
                // the code is 0xF023104B.
                SendResponse(responseMessage);
                Utility.DebugLog("Response data={0}", responseMessage);
                pin = null;
            }
        }

        public static void PinCancel(JsonSerialize.Request request)
        {
            Utility.InfoLog("PinCancel processing.");

            // A fixed JSON literal that ignores the request, and is written before EventLoop stops
            // reading.
            SendResponse("{\"type\":\"RESPONSE_PIN_CANCEL\", \"text\":" +
                    "{\"status\":\"success\"," +
                    "\"message\":\"no error\"," +
                    "\"errorcode\":\"00000000\"}}");
        }

        public static JsonSerialize.Request ReceiveMessage()
        {
            try {
                // A failed read or a null buffer means the input stream has ended. If Deserialize
                // returns null, logging RequestType throws, and the handler below also returns
                // null.
                if (!KApi.ReadStdIn(out byte[] buf) || buf == null)
                    // communications is terminated
                    return null;
                JsonSerialize.Request request = JsonSerialize.Deserialize(buf);
                Utility.DebugLog("Data serialized. Received Request.RequestType={0}", request.RequestType);
                return request;
            }
            catch (Exception e) {
                Utility.ErrorLog("ReceiveMessage catch exception. ", e);
                return null;
            }
        }

        public static void SendResponse(string outMessage)
        {
            KApi.WriteStdOut(outMessage);
        }

        private static bool ShowInputPin(out string outdata, string remain)
        {
            // One form instance is reused for every re-display within this call, so the typed text
            // and the label states carry over between passes.
            PinCardForm dlgPinCardInput = new PinCardForm();
            Int32 len = 0;

            if (remain != null)
                dlgPinCardInput.SetTextLabel2(remain);
            do {
                // トップに強制表示
                System.Threading.CancellationTokenSource stopTopMost = new System.Threading.CancellationTokenSource();
                // While the dialog is open, this task calls ShowTopMost every 500 ms to keep it in
                // front, until the token is cancelled.
                Task.Run(() => {
                    for (; ; ) {
                        System.Threading.Thread.Sleep(500);
                        if (stopTopMost.IsCancellationRequested)
                            break;
                        dlgPinCardInput.ShowTopMost();
                    }
                });
                Utility.DebugLog("PinInputDialog start.");
                dlgPinCardInput.ShowDialog();
                // The task notices the cancellation only after its current 500 ms sleep, so one
                // more ShowTopMost call can reach a closed form; ShowTopMost catches the resulting
                // exception itself.
                stopTopMost.Cancel();
                Utility.DebugLog("PinInputDialog end.");

                // GetIntext stays null until OK has been pressed at least once, in which case the
                // length stays 0.
                outdata = dlgPinCardInput.GetIntext();
                if (outdata != null)
                    len = outdata.Length;
                Utility.DebugLog("PinInputDialog. result={0}, pinLength={1}", dlgPinCardInput.GetResult(), len);

                // A false result means Cancel was pressed; the form is disposed and outdata still
                // holds whatever text was last accepted.
                if (dlgPinCardInput.GetResult() == false) {
                    dlgPinCardInput.Dispose();
                    return false; // received CANCEL button message
                }

                // For example "12" gives len 2: the retry warning is hidden, the too-short notice
                // is shown and the same dialog opens again; only exactly 4 digits leave the loop.
                if (len < 4) { // set error message
                    dlgPinCardInput.SetTextLabel2_Invisible();
                    dlgPinCardInput.SetTextLabel3_Visible();
                }
            } while (len < 4);
            dlgPinCardInput.Dispose();

            return true;
        }
    }

}
