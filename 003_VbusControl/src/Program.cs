/*
 * Command-line entry point that switches device power through the hardware driver. A single
 * argument of "0", "1" or "3" selects power on, power off, or the two-step NFC power init, and the
 * process exit code reports the result. Main checks the argument and hands it to the lazily
 * created VbusControl instance. It then logs the outcome and passes Run's value to
 * Environment.Exit, while a bad argument or any exception gives -1.
 */
using System;
using Setup;

namespace VbusControl
{
    public class Program
    {
        private const int COMMAND_LINE_LENGTH = 1;
        private const int FALSE_EXIT_CODE = -1;

        static void Main(string[] args)
        {
            EvdeLio.ReaderLog.startLog();
            // Failures while writing the startup log are swallowed, so a broken log cannot stop
            // the power command from running.
            try
            {
                Logger.WriteLog($"起動: args.Length={(args != null ? args.Length : 0)}, args[0]={(args != null && args.Length > 0 ? args[0] : "なし")}", "VbusControl");
            }
            catch { }

            // A last-resort handler for exceptions that escape Main logs them, ignoring any
            // logging error, and sets the exit code to -1.
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                try
                {
                    var ex = e.ExceptionObject as Exception;
                    Logger.WriteLog("未処理例外で終了します。", "VbusControl", ex);
                }
                catch { }
                Environment.ExitCode = FALSE_EXIT_CODE;
            };

            // Only one argument is accepted, and it must be one of the three codes Run handles.
            // Anything else, such as no argument, two arguments or "2", exits with -1 without
            // calling the driver.
            if (args.Length == COMMAND_LINE_LENGTH && (args[0] == "0" || args[0] == "1" || args[0] == "3"))
            {
                try
                {
                    int returnValue = VbusControl.Instance.Run(args[0]);
                    Logger.WriteLog($"VbusControl.Instance.Run 戻り値={returnValue}", "VbusControl");
                    if (returnValue == 0)
                        Logger.WriteLog($"成功: args[0]={args[0]}, ExitCode={returnValue}", "VbusControl");
                    else
                        Logger.WriteLog($"失敗: args[0]={args[0]}, ExitCode={returnValue}", "VbusControl");
                    // Run's value becomes the exit code unchanged, so a nonzero code from the
                    // driver's power off reaches the caller as it is.
                    Environment.Exit(returnValue);
                }
                catch (Exception ex)
                {
                    Logger.WriteLog("例外発生: args[0]=" + args[0], "VbusControl", ex);
                    Environment.Exit(FALSE_EXIT_CODE);
                }
            }
            else
            {
                Logger.WriteLog($"コマンドライン引数不正: 引数数={args.Length}, 値={(args.Length > 0 ? args[0] : "なし")}", "VbusControl");
                Environment.Exit(FALSE_EXIT_CODE);
            }
        }

    }

    class VbusControl
    {

        private const string VBUS_ON_COMMAND = "0";
        private const string VBUS_OFF_COMMAND = "1";

        private const string VBUS_NFC_ON_COMMAND = "3";

        private const int FALSE_EXIT_CODE = -1;
        private const int TRUE_EXIT_CODE = 0;

        //NFCリーダー用のため、追加定義
        private const int VBUS_NFC_SP_NUMBER = 4;
        private const int VBUS_NFC_CARD_NUMBER = 5;

        /// <summary>
        /// The instance is built once, with the parameterless constructor, on the first read of
        /// Instance.
        /// </summary>
        private static Lazy<VbusControl> instance = new Lazy<VbusControl>();

        public static VbusControl Instance
        {
            get
            {
                return instance.Value;
            }
        }

        public int Run(String command)
        {
            int returnValue = FALSE_EXIT_CODE;

            // An unknown command falls to default and keeps the initial -1.
            switch (command)
            {
                case VBUS_ON_COMMAND:
                    returnValue = VbusOn();
                    break;
                case VBUS_OFF_COMMAND:
                    returnValue = VbusOff();
                    break;
                case VBUS_NFC_ON_COMMAND:
                    returnValue = VbusOnNfc();
                    break;
                default:
                    break;
            }
            return returnValue;
        }

        private int VbusOn()
        {
            int returnValue = TRUE_EXIT_CODE;
            int driverResult = HardwareDriver.HardwareDriver.Instance.DevicePowerOn();

            // Bits 3 (NFC2) and 4 (NFC1) of the driver result decide the outcome. Only a result
            // with both bits set is reported as 0; any other gives FALSE_EXIT_CODE, for example
            // 0x18 gives 0 and 0x08 or 0 (the driver's failure) give -1.
            bool nfc2On = (driverResult & (1 << 3)) != 0;
            bool nfc1On = (driverResult & (1 << 4)) != 0;

            if (!nfc1On || !nfc2On)
            {
                returnValue = FALSE_EXIT_CODE;
            }
            return returnValue;
        }

        //NFCリーダー用
        private int VbusOnNfc()
        {
            int returnValue = TRUE_EXIT_CODE;

            // Units 4 and 5 are initialised in that order. A failure on 4 returns -1 at once and 5
            // is never tried, while a failure on 5 leaves 4 already initialised.
            if (!(HardwareDriver.HardwareDriver.Instance.DevicePowerInit(VBUS_NFC_SP_NUMBER)))
            {
                return FALSE_EXIT_CODE;
            }

            if (!(HardwareDriver.HardwareDriver.Instance.DevicePowerInit(VBUS_NFC_CARD_NUMBER)))
            {
                return FALSE_EXIT_CODE;
            }

            return returnValue;
        }

        private int VbusOff()
        {
            int returnValue = TRUE_EXIT_CODE;
            int driverResult = HardwareDriver.HardwareDriver.Instance.DevicePowerOff();
            // A nonzero driver result is passed through rather than mapped to -1, so a driver
            // value of 2 becomes exit code 2.
            if (driverResult != TRUE_EXIT_CODE)
            {
                returnValue = driverResult;
            }
            return returnValue;
        }

    }
}
