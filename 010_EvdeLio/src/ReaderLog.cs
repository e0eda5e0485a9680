/*
 * Static logging front end over NLog with three named loggers. startLog must run before any write
 * method, because the logger fields stay null until then, and endLog shuts NLog down at exit. Each
 * write method builds a caller prefix with Function, then appends the message, formatted only when
 * arguments are given. Fatal and Error go to both the general and error loggers; Warn, Info, Trace
 * and LogNoPin go to the general logger only; and WpfLibraryInfo goes to its own logger.
 */
using System;
using System.IO;
using System.Diagnostics;
using NLog;

namespace EvdeLio
{
    /// <summary>
    /// ログ出力クラス
    /// </summary>
    public class ReaderLog
    {
        /// <summary>
        /// ログレベル
        /// </summary>
        public enum LOG_LEVEL : uint
        {
            /// <summary>
            /// Higher values mean more detail, from Fatal at 0 to Trace at 5.
            /// </summary>
            Fatal = 0,
            Error = 1,
            Warn = 2,
            Info = 3,
            Debug = 4,
            Trace = 5
        };

        /// <summary>
        /// 初期化
        /// </summary>
        public static void startLog()
        {
            // The names must match logger rules in the NLog configuration, or these loggers write
            // to no target.
            generalLogger = NLog.LogManager.GetLogger("generalLogger");
            errorLogger = NLog.LogManager.GetLogger("errorLogger");
            wpfLibraryLogger = NLog.LogManager.GetLogger("wpfLibraryLogger");
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public static void endLog()
        {
            // Flushes and closes all NLog targets; a write after this call may produce no output.
            NLog.LogManager.Shutdown();
        }

        //logが出力される場所は以下の順で出力される
        // machineId
        // threadId
        // 呼び出し元クラス
        // 呼び出し元メソッド
        // log出力されているソースファイル名
        // log出力されているソースの行番号
        /// <summary>
        /// IDCコード
        /// </summary>
        private static string machineId = Configure.DEF_LOGIN_ID;
        /// <summary>
        /// スレッドid
        /// </summary>
        private static string threadId = "1";

        /// <summary>
        /// ログ出力前処理
        /// </summary>
        /// <returns></returns>
        public static string Function()
        {
            //スタックフレーム情報の取得
            StackFrame sf = new StackFrame(2, true);

            //メソッド名
            string MethodName = sf.GetMethod().Name;

            //クラス名
            string ClassName = sf.GetMethod().ReflectedType.FullName;

            //行番号取得
            string LineNumber = sf.GetFileLineNumber().ToString();

            //ファイル名
            string FileName = System.IO.Path.GetFileName(sf.GetFileName());

            // For a machine ID of ID and a call from Cls.Run, the prefix is
            // [ID](1)Ns.Cls.Run(Cls.cs:57). Frame 2 skips Function itself and the log method that
            // called it, so the class, method, file and line point at the code that logged. This
            // holds only when Function is reached through exactly one wrapper. File and line come
            // from debug symbols; without them the file name is empty and the line is 0.
            string function = "[" + machineId + "]";
            function += "(" + threadId + ")";
            function += ClassName + "." + MethodName + "(" + FileName + ":" + LineNumber + ")";

            // Pads the prefix to at least 100 characters, so message text starts in the same
            // column unless the prefix is longer.
            return function.PadRight(100);

        }
        /// <summary>
        /// logger
        /// </summary>
        private static Logger generalLogger;
        /// <summary>
        /// Receives only Fatal and Error entries, duplicating what generalLogger also gets.
        /// </summary>
        private static Logger errorLogger;
        private static Logger wpfLibraryLogger;

        #region Log出力処理
        /// <summary>
        /// Fatal,Error出力
        /// </summary>
        /// <param name="e">Exception</param>
        /// <param name="message">出力内容</param>
        /// <param name="args">パラメーター</param>
        public static void Fatal(Exception e, string message, params Object[] args)
        {
            string function = Function();

            string message2;
            // Formats only when arguments are present, so a message with braces passes through as
            // is when no args are given. With args, any brace that is not a valid format item
            // makes string.Format throw FormatException.
            if (args != null && args.Length > 0) { message2 = function + string.Format(message, args); }
            else { message2 = function + message; }

            // The same text and exception are written to both loggers, so the error log holds only
            // Fatal and Error entries.
            generalLogger.Fatal(e, message2);
            errorLogger.Fatal(e, message2);
        }
        /// <summary>
        /// Fatal,Error出力
        /// </summary>
        /// <param name="message">出力内容</param>
        /// <param name="args">パラメーター</param>
        public static void Fatal(string message, params Object[] args)
        {
            string function = Function();

            string message2;
            if (args != null && args.Length > 0) { message2 = function + string.Format(message, args); }
            else { message2 = function + message; }

            generalLogger.Fatal(message2);
            errorLogger.Fatal(message2);
        }
        /// <summary>
        /// Fatal,Error出力
        /// </summary>
        /// <param name="e">Exception</param>
        /// <param name="message">出力内容</param>
        /// <param name="args">パラメーター</param>
        public static void Error(Exception e, string message, params Object[] args)
        {
            string function = Function();

            string message2;
            if (args != null && args.Length > 0) { message2 = function + string.Format(message, args); }
            else { message2 = function + message; }

            generalLogger.Error(e, message2);
            errorLogger.Error(e, message2);
        }
        /// <summary>
        /// Fatal,Error出力
        /// </summary>
        /// <param name="message">出力内容</param>
        /// <param name="args">パラメーター</param>
        public static void Error(string message, params Object[] args)
        {
            string function = Function();

            string message2;
            if (args != null && args.Length > 0) { message2 = function + string.Format(message, args); }
            else { message2 = function + message; }

            generalLogger.Error(message2);
            errorLogger.Error(message2);
        }

        /// <summary>
        /// Warn出力
        /// </summary>
        /// <param name="message">出力内容</param>
        /// <param name="args">パラメーター</param>
        public static void Warn(string message, params Object[] args)
        {
            string function = Function();

            string message2;
            if (args != null && args.Length > 0) { message2 = function + string.Format(message, args); }
            else { message2 = function + message; }

            // Warn goes only to the general logger, unlike Fatal and Error.
            generalLogger.Warn(message2);
        }
        /// <summary>
        /// Info出力
        /// </summary>
        /// <param name="message">出力内容</param>
        /// <param name="args">パラメーター</param>
        public static void Info(string message, params Object[] args)
        {
            string function = Function();

            string message2;
            if (args != null && args.Length > 0) { message2 = function + string.Format(message, args); }
            else { message2 = function + message; }

            generalLogger.Info(message2);
        }
        /// <summary>
        /// Debug出力
        /// </summary>
        /// <param name="message">出力内容</param>
        /// <param name="args">パラメーター</param>
        public static void Debug(string message, params Object[] args)
        {

        }
        /// <summary>
        /// 秘匿情報出力
        /// </summary>
        /// <param name="message">出力内容</param>
        /// <param name="args">パラメーター</param>
        public static void SecretLog(string message, params Object[] args)
        {

        }
        /// <summary>
        /// Trac出力 不使用ですが作るだけは作ります
        /// </summary>
        /// <param name="message">出力内容</param>
        /// <param name="args">パラメーター</param>
        public static void Trace(string message, params Object[] args)
        {
            string function = Function();

            string message2;
            if (args != null && args.Length > 0) { message2 = function + string.Format(message, args); }
            else { message2 = function + message; }

            // NLog writes this only if the general logger's rules enable Trace.
            generalLogger.Trace(message2);
        }
        /// <summary>
        /// 暗証番号なし認証要求の内容をInfo出力
        /// </summary>
        /// <param name="body">暗証番号なし認証要求</param>
        public static void LogNoPin(msgNoPINAuthMsgReq body)
        {
            string function = Function();

            // Logs three fields of the request without going through string.Format with caller
            // arguments; a null body throws NullReferenceException here.
            generalLogger.Info(function + string.Format("NoPINAuthMsgReq prescriptionExecutionFlg={0}, cisUsageFlg={1}, resultCode={2}",
                body.prescriptionExecutionFlg, body.cisUsageFlg, body.resultCode));
        }
        #endregion


        #region WpfLibrary出力処理
        /// <summary>
        /// Info出力
        /// </summary>
        /// <param name="message">出力内容</param>
        /// <param name="args">パラメーター</param>
        public static void WpfLibraryInfo(string message, params Object[] args)
        {
            string function = Function();

            string message2;
            if (args != null && args.Length > 0) { message2 = function + string.Format(message, args); }
            else { message2 = function + message; }

            // Goes only to wpfLibraryLogger, so these entries stay apart from the general and
            // error logs.
            wpfLibraryLogger.Info(message2);
        }
        #endregion
    }
}
