/*
 * Runs the connection thread's calls into the online eligibility-check library and the card
 * reader, and reports each outcome to the main thread as a CommMessage through sendMsg4MainThread.
 * The calls are finalizing the library, first no-PIN link authentication, refreshing the stored
 * Terms.rtf from the accuracy-file service, and reading the face portrait from the card. Each
 * library call is preceded by RenewBlockingCancellationTokenSource and awaited through
 * mCancelToken.RegisterTask with mCancelToken.Token. In debug mode the result codes, data and
 * delays come from Configure instead, and only the combined-test value still makes the real call.
 * icCardCheckFlg is raised while the card is being accessed and lowered once the call returns.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Linq;
using OpenCvSharp;
using OpenCvSharp.Extensions;
using EvdeLio;
using OnshiAuth;
using InstallerTool.WrapperAPI;

namespace ConnectionProcess
{
    /// <summary>
    /// コネクションスレッド
    /// ※他スレッドから使用するインスタンスは当スレッドインスタンス内にて生成
    /// </summary>
    ///
    internal partial class ConnectionThread : IDisposable
    {
        #region "Method"

        #region "discon"

        /// <summary>
        /// コネクションスレッドの初期状態に戻す
        /// </summary>
        /// <returns></returns>
        internal async Task<OnshiAuthResult> discon()
        {
            // Only RetCode is filled; the same value is returned to the caller and drives the exit
            // message below.
            var returnValue = new OnshiAuthResult();

            // Renewed before every library call in this file, so each await uses the token that
            // mCancelToken.Token gives after renewal.
            mCancelToken.RenewBlockingCancellationTokenSource();
            // In debug mode the configured code replaces the real call, unless it equals the
            // combined-test value, in which case FinalizeAsync still runs and its code overwrites
            // it.
            if (!mOnshiAuthDebugMode)
            {
                //オンライン資格確認等システム連携用ライブラリ終了
                returnValue.RetCode = await mCancelToken.RegisterTask(
                    OnshiAuthApi.FinalizeAsync(
                        mLoginID,
                        mCancelToken.Token
                    )
                );
            }
            else
            {
                //デバッグ用コード
                returnValue.RetCode = Configure.ONSHI_AUTH_DEBUG_FINALIZEASYNC_RESULT;
                if (returnValue.RetCode == Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST)
                {
                    ReaderLog.Debug("<!>Combined Test Mode. OnshiAuthApi.FinalizeAsync() Call.");
                    returnValue.RetCode = await mCancelToken.RegisterTask(
                        OnshiAuthApi.FinalizeAsync(
                            mLoginID,
                            mCancelToken.Token
                        )
                    );
                }
                // The configured delay is clamped to at least 1 ms, so a setting of 0 or -5 still
                // sleeps 1 ms.
                var responseAwait = Configure.ONSHI_AUTH_DEBUG_FINALIZEASYNC_DELAYTIME;  // ミリ秒
                if (responseAwait <= 0)
                {
                    responseAwait = 1;
                }
                ReaderLog.Info("Wait Response of finalizeAsync... DelayTime:{0}", responseAwait);
                // Thread.Sleep blocks the thread running this method rather than yielding as an
                // await would.
                Thread.Sleep(responseAwait);
            }
            // "x8" gives eight zero-padded hex digits, so a code of 1 logs as 0x00000001.
            ReaderLog.Info("[OnshiAuth] FinalizeAsync retCode = {0}", "0x" + returnValue.RetCode.ToString("x8"));
            // A failure is only logged here; shutdown still goes on to report to the main thread
            // and clear the thread status.
            if (returnValue.RetCode != (uint)EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS)
            {
                // Cancellation is logged as a warning only; any other code is mapped through the
                // no-PIN response table to a message code, and that message is logged as an error.
                if ((uint)EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE.CANCEL == returnValue.RetCode)
                {
                    ReaderLog.Warn("[OnshiAuth] FinalizeAsync Cancel");
                }
                else
                {
                    ReaderLog.Info("[OnshiAuth] FinalizeAsync Not Success");
                    ReaderLog.Error(EvdeLio.CommConst.getErrorMessage(
                            EvdeLio.CommConst.getOnshiAuthNoPINResCode2MessageCode(
                                (EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE)(int)returnValue.RetCode)));
                }
            }
            ReaderLog.Info("オンライン資格確認等システム連携用ライブラリ終了");

            CommMessage sendMsg = new CommMessage();
            msgExitAppMsgRes body = new msgExitAppMsgRes();

            // The exit message carries 0 only for SUCCESS and 1 for everything else, cancellation
            // included.
            body.result = (returnValue.RetCode == (uint)EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS) ? 0 : 1;
            body.threadID = EvdeLio.CommConst.ThreadID.CONNECTION_THREAD;

            sendMsg.setMsgBody(body);
            sendMsg4MainThread(sendMsg);

            // The status is cleared and the event set after the exit message is sent, so anything
            // waiting on mThisThreadEvent is released only once the main thread has been told; the
            // null check covers an event that was never created.
            mThisThreadStatus = false;
            if (mThisThreadEvent != null)
            {
                mThisThreadEvent.Set();
            }
            ReaderLog.Info("set mThisThreadStatus(false)");

            // Returned whether or not finalization succeeded.
            return returnValue;
        }
        #endregion

        #region "firstRegistration"

        /// <summary>
        /// 1枚目資格確認
        /// </summary>
        /// <returns></returns>
        internal async Task<OnshiAuthResult> ExecuteFirstIssuanceAsync()
        {
            CommMessage returnCommMessage = new CommMessage();
            msgFirstRegistrationMsgRes body = new msgFirstRegistrationMsgRes();

            // Raised for the duration of the card authentication call and lowered right after it
            // returns.
            icCardCheckFlg = true;
            mCancelToken.RenewBlockingCancellationTokenSource();
            var returnValue = new OnshiAuthResult();


            if (!mOnshiAuthDebugMode)
            {
                returnValue.RetCode = await mCancelToken.RegisterTask(
                    OnshiAuthApi.NoPinAuthFirstLinkAsync(
                        mReaderName, mCancelToken.Token, true
                    )
                );
            }
            else
            {
                //デバッグ用コード
                returnValue.RetCode = Configure.ONSHI_AUTH_DEBUG_NOPINAUTHFIRSTLINKASYNC_RESULT;
                // Combined-test mode replaces the configured code with the result of the real
                // NoPinAuthFirstLinkAsync call.
                if (returnValue.RetCode == Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST)
                {
                    ReaderLog.Debug("<!>Combined Test Mode. OnshiAuthApi.FinalizeAsync() Call.");
                    returnValue.RetCode = await mCancelToken.RegisterTask(
                        OnshiAuthApi.NoPinAuthFirstLinkAsync(
                            mReaderName, mCancelToken.Token, true
                        )
                    );
                }
                // Clamped to at least 1 ms as in the other debug paths, then slept synchronously.
                var responseAwait = Configure.ONSHI_AUTH_DEBUG_NOPINAUTHFIRSTLINKASYNC_DELAYTIME;  // ミリ秒
                if (responseAwait <= 0)
                {
                    responseAwait = 1;
                }
                ReaderLog.Info("Wait Response of NoPinAuthFirstLinkAsync... DelayTime:{0}", responseAwait);
                Thread.Sleep(responseAwait);
            }
            string resRetCode = "0x" + returnValue.RetCode.ToString("x8");
            ReaderLog.Info("[OnshiAuth] NoPinAuthFirstLinkAsync retCode = {0}", resRetCode);
            icCardCheckFlg = false;
            // On cancellation the response is sent only when bEjectDetectIC is false; when it is
            // true, the method returns without telling the main thread.
            if (returnValue.RetCode == (uint)EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE.CANCEL)
            {
                ReaderLog.Info("[OnshiAuth] NoPinAuthFirstLinkAsync cancel");
                ReaderLog.Info("bEjectEdetect = {0}", bEjectDetectIC);
                if (!bEjectDetectIC)
                {
                    body.errorCode = (CommConst.DEF_CONNECTION_RESULT_CODE)(int)returnValue.RetCode;
                    returnCommMessage.setMsgBody(body);
                    sendMsg4MainThread(returnCommMessage);
                }
                return returnValue;
            }
            else if (returnValue.RetCode != (uint)EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS)
            {
                ReaderLog.Info("[OnshiAuth] NoPinAuthFirstLinkAsync Not Success");
            }

            // errorCode carries the raw library code cast to the enum, so the main thread tells
            // success from failure by this value.
            body.errorCode = (CommConst.DEF_CONNECTION_RESULT_CODE)(int)returnValue.RetCode;
            returnCommMessage.setMsgBody(body);
            sendMsg4MainThread(returnCommMessage);

            return returnValue;
        }
        #endregion

        #region "termsUpdateCheck"

        /// <summary>
        /// 資格確認規約制度情報取得(制度更新日時)処理
        /// </summary>
        /// <returns></returns>
        /// <remarks>資格確認規約開封処理が完了した時点で実施する</remarks>
        internal async Task<OnshiAuthResult> termsUpdateCheck()
        {
            // returnValue is returned without being changed; the outcomes of both downloads show
            // only in the log.
            var returnValue = new OnshiAuthResult();
            // The vendor ID is suffixed with one of two constants to choose the file: the terms
            // update date first, then the Terms.rtf content.
            string vendorId = Configure.DEF_REGISTRATION_VENDER_ID;
            mCancelToken.RenewBlockingCancellationTokenSource();
            OnshiAccurResult resWork;

            if (!mOnshiAuthDebugMode)
            {
                resWork = await mCancelToken.RegisterTask(
                    OnshiAuthApi.GetAccuracyFile(
                        mReaderName,
                        vendorId + GET_ACCURACY_FILE_API_PART_OF_VENDER_ID_FOR_UPDATE_DATE,
                        mCancelToken.Token
                    )
                );
            }
            else
            {
                // The debug update date is taken from a configured ASCII string, which the code
                // below parses as yyyyMMdd.
                resWork = new OnshiAccurResult();
                resWork.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETACCRACYFILE_MNPINFO_RESULT;
                resWork.AccurData = System.Text.Encoding.ASCII.GetBytes(Configure.ONSHI_AUTH_DEBUG_GETACCURACYFILE_MNPINFO_ACCURDATA);
                //Delay処理
                var responseAwait = Configure.DEF_ONSHI_AUTH_DEBUG_GETACCRACYFILE_MNPINFO_DELAYTIME;  // ミリ秒
                if (responseAwait <= 0)
                {
                    responseAwait = 1;
                }
                ReaderLog.Info("Wait Response of GetAccuracyFile... DelayTime:{0}", responseAwait);
                Thread.Sleep(responseAwait);
            }
            string resRetCode = "0x" + resWork.RetCode.ToString("x8");
            ReaderLog.Info("[OnshiAuth] getAccuracyFileForUpdateDateRetCode retCode = {0}", resRetCode);
            // The dates are compared only when the update-date request succeeded; otherwise the
            // method just logs and returns.
            if (resWork.RetCode == (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS)
            {
                // 資格確認規約制度情報取得(制度更新日時)処理 成功
                string updateDate = System.Text.Encoding.ASCII.GetString(resWork.AccurData);
                // Both dates start at MinValue and are overwritten by the parses below.
                DateTime updateDateTime = DateTime.MinValue;
                DateTime lastUpdateDateTime = DateTime.MinValue;

                // Terms.rtf 最終更新日の取得
                if (!DateTime.TryParseExact(Configure.DEF_TERMS_LAST_UPDATE_DATE,
                    "yyyyMMdd",
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.None,
                    out lastUpdateDateTime))
                {
                    // 変換エラー時は以下で初期化
                    string defaultValue = "20230104";
                    // If the stored last-update date is not valid yyyyMMdd, the fixed default is
                    // used instead, so the comparison still has a baseline.
                    ReaderLog.Warn("[OnshiAuth] Failed to change the last updated date of the Terms to the DateTime format. Use default value. defaultValue=" + defaultValue);
                    lastUpdateDateTime = DateTime.ParseExact(defaultValue,
                    "yyyyMMdd",
                    CultureInfo.InvariantCulture);
                }

                // システム側から返却された更新日の変換
                if (!DateTime.TryParseExact(updateDate,
                    "yyyyMMdd",
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.None,
                    out updateDateTime))
                {
                    // Resetting both dates to MinValue makes the check below false, since MinValue
                    // < MinValue fails, so an unreadable server date never triggers a download.
                    ReaderLog.Warn("[OnshiAuth] Failed to change the updated date of the Terms to the DateTime format.");
                    updateDateTime = DateTime.MinValue;
                    lastUpdateDateTime = DateTime.MinValue;
                }

                //取得した規約制度情報(制度更新日時)から資格確認に利用できる規約があるか確認
                ReaderLog.Info("[OnshiAuth] Compare update dates. termsUpdateDate=" + updateDateTime.ToString("yyyyMMdd") + ", termsLastUpdateDate=" + lastUpdateDateTime.ToString("yyyyMMdd"));
                // Downloads only when the server date is strictly later than the stored one and
                // not in the future. With stored 20230104, server 20240401 and today 20240501 it
                // downloads; with server 20240601 it waits until that day.
                if (lastUpdateDateTime.Date < updateDateTime.Date
                    && updateDateTime.Date <= DateTime.Now.Date)
                {
                    // 規約情報(Terms.rtf)取得処理 実行
                    mCancelToken.RenewBlockingCancellationTokenSource();

                    // A second renewal gives the content download its own token, separate from the
                    // date request.
                    OnshiAccurResult res;
                    if (!mOnshiAuthDebugMode)
                    {
                        res = await mCancelToken.RegisterTask(
                            OnshiAuthApi.GetAccuracyFile(
                                mReaderName,
                                vendorId + GET_ACCURACY_FILE_API_PART_OF_VENDER_ID_FOR_TERMS,
                                mCancelToken.Token
                            )
                        );
                    }
                    else
                    {
                        res = new OnshiAccurResult();
                        res.RetCode = Configure.DEF_ONSHI_AUTH_DEBUG_GETACCRACYFILE_MNPMSG_RESULT;
                        string debugFileData = Configure.ONSHI_AUTH_DEBUG_GETACCURACYFILE_MNPMSG_ACCURDATA;
                        // If the configured debug path does not exist, AccurData stays null and
                        // the missing-data branch below logs a failure.
                        if (File.Exists(debugFileData))
                        {
                            res.AccurData = File.ReadAllBytes(debugFileData);
                        }
                        //Delay処理
                        var responseAwait = Configure.DEF_ONSHI_AUTH_DEBUG_GETACCRACYFILE_MNPMSG_DELAYTIME;  // ミリ秒
                        if (responseAwait <= 0)
                        {
                            responseAwait = 1;
                        }
                        ReaderLog.Info("Wait Response of GetAccuracyFile... DelayTime:{0}", responseAwait);
                        Thread.Sleep(responseAwait);
                    }
                    string res1RetCode = "0x" + res.RetCode.ToString("x8");
                    ReaderLog.Info("[OnshiAuth] getAccuracyFileForTermsRetCode retCode = {0}", res1RetCode);
                    // A failure leaves the existing Terms.rtf and the stored date untouched, so
                    // the next check tries again.
                    if (res.RetCode == (uint)CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS)
                    {
                        // 資格確認規約制度情報取得(Terms.rtf)処理 成功

                        // 取得したTerms.rtf情報をファイルに保存
                        if (res.AccurData != null)
                        {
                            // Terms.rtfの０バイトチェック
                            if (res.AccurData.Length == 0)
                            {
                                // An empty download is rejected and the current Terms.rtf is kept.
                                ReaderLog.Warn("[OnshiAuth] termsFile size is 0 Byte. It is out of the specified range.");
                            }
                            // Terms.rtfサイズの1Mバイト以上チェック(1Mバイト＝1048576バイト)
                            else if (res.AccurData.Length > 1048576)
                            {
                                // The limit is inclusive: exactly 1048576 bytes passes, 1048577 is
                                // rejected.
                                ReaderLog.Warn("[OnshiAuth] termsFile size is more than 1 MByte. It is out of the specified range.");
                            }
                            // Terms.rtfのサイズがOKの場合
                            else
                            {
                                // バックアップを作成する用の日付付きバックアップファイルパス
                                string termsBackupFilePath = CommConst.TERMS_SAVE_FILE_PATH + "." + lastUpdateDateTime.ToString("yyyyMMdd");
                                // バックアップファイル以外のTermsの過去ファイルを検索し、削除処理対象とする
                                var fileArray = Directory.GetFiles(Path.GetDirectoryName(CommConst.TERMS_SAVE_FILE_PATH)).Where((file) =>
                                {
                                    // Directory.GetFiles runs immediately, so the candidates are
                                    // the files present before the rename below; Where then
                                    // filters that snapshot as the foreach enumerates it.
                                    var fileString = Path.GetFileName(file);
                                    // Dated copies whose names contain "Terms.rtf." are marked for
                                    // deletion, except the backup path for the current last-update
                                    // date. That backup is kept even when it already existed.
                                    return fileString.Contains("Terms.rtf.") && !file.Contains(termsBackupFilePath);
                                });

                                // Only IOException is caught; other exceptions from the file
                                // operations leave this method.
                                try
                                {
                                    //バックアップを作成する(既存の"Terms.rtf"を"Terms.rtf.20230104"等にリネーム)
                                    if (File.Exists(CommConst.TERMS_SAVE_FILE_PATH))
                                    {
                                        // A backup with the same date is removed first, because
                                        // File.Move throws when the destination already exists.
                                        if (File.Exists(termsBackupFilePath))
                                        {
                                            File.Delete(termsBackupFilePath);
                                        }
                                        // The current Terms.rtf becomes Terms.rtf.<stored date>;
                                        // for example, with the stored date 20230104 it is renamed
                                        // to Terms.rtf.20230104.
                                        File.Move(CommConst.TERMS_SAVE_FILE_PATH, termsBackupFilePath);
                                    }

                                    // Terms.rtfで上書き保存する
                                    using (var fStream = new FileStream(CommConst.TERMS_SAVE_FILE_PATH,
                                        FileMode.Create,
                                        FileAccess.Write))
                                    {
                                        // FileMode.Create creates the file or truncates an
                                        // existing one, and the whole downloaded array is written
                                        // in one call.
                                        fStream.Write(
                                            res.AccurData,
                                            0,
                                            res.AccurData.Length);
                                    }

                                    //Terms.rtfの上書き保存に成功した場合のみ
                                    //古い規約ファイルを削除
                                    foreach (var file in fileArray)
                                    {
                                        // Old copies are deleted only after the write succeeds. An
                                        // IOException from a delete still reaches the catch, which
                                        // then puts the backup back over the newly written file.
                                        File.Delete(file);
                                    }

                                    // The raw server string becomes the stored last-update date,
                                    // so the next check compares against it and skips a repeat
                                    // download.
                                    Configure.DEF_TERMS_LAST_UPDATE_DATE = updateDate;
                                    ReaderLog.Info("[OnshiAuth] termsFile write success!");
                                }
                                catch (IOException ex)
                                {
                                    //Terms.rtfの上書きに失敗した場合、バックアップから戻す
                                    ReaderLog.Warn(string.Format("[OnshiAuth] termsFile write failure ex={0}", ex));
                                    // バックアップから戻す
                                    if (File.Exists(termsBackupFilePath))
                                    {
                                        // A partly written Terms.rtf is removed so the backup can
                                        // be moved back into place.
                                        if (File.Exists(CommConst.TERMS_SAVE_FILE_PATH))
                                        {
                                            File.Delete(CommConst.TERMS_SAVE_FILE_PATH);
                                        }
                                        // The restore happens only when a backup exists; if none
                                        // was made, nothing is put back.
                                        File.Move(termsBackupFilePath, CommConst.TERMS_SAVE_FILE_PATH);
                                        ReaderLog.Info("[OnshiAuth] Overwritten with termsBackupFile.");
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A SUCCESS code with null data is logged as a failure and nothing is
                            // written.
                            ReaderLog.Warn("[OnshiAuth] GetAccuracyFileForTerms Not Success");
                        }
                    }
                    else
                    {
                        ReaderLog.Warn("[OnshiAuth] GetAccuracyFileForTerms Not Success");
                    }
                }
                else
                {
                    // Reached when the server date is not newer, is in the future, or could not be
                    // parsed.
                    ReaderLog.Info("[OnshiAuth] No differnce in termsUpdateDate");
                }
            }
            else
            {
                // 資格確認規約制度情報取得(制度更新日時)処理 失敗

                ReaderLog.Warn("[OnshiAuth] GetAccuracyFileForUpdateDate Not Success");
            }

            // Reached on every path that returns normally, whatever the download outcome.
            return returnValue;
        }
        #endregion

        #region "getFacePict"

        /// <summary>
        /// 顔写真取得処理
        /// </summary>
        /// <param name="reqBody"></param>
        /// <returns></returns>
        internal async Task<EvdeLio.CommMessage> getFacePict(msgGetFacePictMsgReq reqBody)
        {
            // The reader work runs on a thread-pool task; the response reaches the main thread as
            // a message, not through the return value.
            await Task.Run(() =>
            {
                try
                {
                    CommMessage sendMsg = new CommMessage();
                    msgGetFacePictMsgRes body = new msgGetFacePictMsgRes();

                    // A null collationNumber makes GetBytes throw; the outer catch then sends only
                    // a general error.
                    byte[] _collationNumber = System.Text.Encoding.ASCII.GetBytes(reqBody.collationNumber);

                    // _portraitSize starts at the buffer capacity, 2048, and is passed by ref to
                    // the reader call.
                    byte[] _portrait = new byte[2048];
                    uint _portraitSize = (uint)_portrait.Length;

                    icCardCheckFlg = true;
                    int err = 0;
                    if (!mOnshiAuthDebugMode)
                    {
                        ReaderLog.Info("F5FRKJNH.FJKJNH_GetPortraitR() Call.");
                        err = F5FRKJNH.FJKJNH_GetPortraitR(
                            mReaderName,
                            _collationNumber,
                            (uint)_collationNumber.Length,
                            _portrait,
                            ref _portraitSize);
                    }
                    else
                    {
                        //デバッグ用コード
                        err = Configure.F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_RESULT;
                        // Combined-test mode calls the real reader; otherwise the configured size,
                        // image data and delay are used.
                        if (err == Configure.ONSHI_AUTH_DEBUG_COMBINED_TEST)
                        {
                            ReaderLog.Debug("<!>Combined Test Mode. F5FRKJNH.FJKJNH_GetPortraitR() Call.");
                            err = F5FRKJNH.FJKJNH_GetPortraitR(
                            mReaderName,
                            _collationNumber,
                            (uint)_collationNumber.Length,
                            _portrait,
                            ref _portraitSize);
                        }
                        else
                        {
                            // The size is set, but nothing later in this method reads
                            // _portraitSize; decoding uses the whole _portrait array.
                            _portraitSize = Configure.F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_PDWPORTRAITSIZE;
                            string pPortrait = Configure.F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_PPORTRAIT;

                            // The configured value is treated as a file path when such a file
                            // exists; its full contents become the image data.
                            if (File.Exists(pPortrait))
                            {
                                using (FileStream f1 = new FileStream(pPortrait, FileMode.Open, FileAccess.Read))
                                {
                                    _portrait = new byte[f1.Length];
                                    // The whole file is read in a single Read call into a buffer
                                    // sized to the file length.
                                    f1.Read(_portrait, 0, (int)f1.Length);
                                }
                            }
                            else
                            {
                                // When no file exists at that path, the configured string's UTF-8
                                // bytes are used as the image data instead.
                                _portrait = System.Text.Encoding.UTF8.GetBytes(pPortrait);
                            }
                        }
                        //Delay処理
                        var responseAwait = Configure.F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_DELAYTIME;  // ミリ秒
                        if (responseAwait <= 0)
                        {
                            responseAwait = 1;
                        }
                        ReaderLog.Info("Wait Response of FJKJNH_GetPortraitR... DelayTime:{0}", responseAwait);
                        Thread.Sleep(responseAwait);
                    }
                    string f5RetCode = "0x" + err.ToString("x8");
                    ReaderLog.Info("[F5FRKJNH] FJKJNH_GetPortraitR retCode = {0}", f5RetCode);

                    // Lowered once the reader call has returned; body.pictResult then carries the
                    // raw code whether or not it succeeded.
                    icCardCheckFlg = false;
                    body.pictResult = err;
                    // The signed reader code is cast to uint before it is compared with the
                    // SUCCESS value.
                    if ((uint)err == (int)EvdeLio.CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS)
                    {
                        //正常終了
                        ReaderLog.Info("顔写真取得成功");

                        try
                        {
                            // The image is decoded with its channels unchanged and converted from
                            // grayscale to BGR; any decode or conversion error goes to the catch
                            // below.
                            using (var src = Mat.FromImageData(_portrait, ImreadModes.Unchanged))
                            using (var dest = new Mat())
                            {
                                Cv2.CvtColor(src, dest, ColorConversionCodes.GRAY2BGR);
                                // The Bitmap is built from dest inside the using blocks, so
                                // body.facePict stays valid after both Mats are disposed.
                                var bmp = new System.Drawing.Bitmap(dest.ToBitmap());
                                body.facePict = bmp;
                                // executionApiId is set to 1 only when conversion succeeds.
                                body.executionApiId = 1;
                            }
                        }
                        catch (Exception ex)
                        {
                            ReaderLog.Warn("Face picture convert Error. messeage = {0}", ex.ToString());
                            // After a conversion error a general error is sent, and the response
                            // below is still sent without facePict.
                            sendGeneralErrorForMain();
                        }
                    }
                    else
                    {
                        ReaderLog.Info("[F5FRKJNH] FJKJNH_GetPortraitR Not Success");
                        ReaderLog.Warn("Face picture acquisition Error.");
                    }

                    // A reader failure also reaches this send, with only pictResult set.
                    sendMsg.setMsgBody(body);
                    sendMsg4MainThread(sendMsg);
                }
                catch (Exception ex)
                {
                    // Anything thrown before the send, including in message construction, skips
                    // the response and sends only a general error.
                    ReaderLog.Error("Error saving and writing request for face photo acquisition. messeage = {0}", ex);
                    sendGeneralErrorForMain();
                }
            });

            // Always null; callers get the portrait only from the message sent to the main thread.
            return null;
        }
        #endregion

        #endregion
    }
}
