/*
 * Saves a copy of a bitmap under a per-day subfolder of the configured face-auth data folder, pads
 * images so their 24-bit rows need no alignment padding, and builds a dotted version string from
 * configured component versions. Saving first makes sure the folder path ends in a backslash with
 * addEndDelimiter4FolderPath, then appends the day folder. The image and version helpers share no
 * state. The save and pad helpers catch exceptions and log them instead of passing them to the
 * caller.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace EvdeLio
{
    /// <summary>
    /// メインForm以外のutil機能を集約したクラス。
    /// </summary>
    public class MainUtil
    {
        /// <summary>
        /// bmp画像を指定したpathに出力します。
        /// </summary>
        /// <param name="strFileName"></param>
        /// <param name="bmp"></param>
        public static void writeBmpImage(string strFileName, Bitmap bmp)
        {
            // A null or empty file name or a null bitmap returns at once, with nothing written and
            // nothing logged.
            if (string.IsNullOrEmpty(strFileName))
            {
                return;
            }
            if (null == bmp)
            {
                return;
            }

            // The base folder comes from configuration; an empty value is logged at debug level
            // and nothing is written.
            string path = Configure.DEF_FACEAUTH_DATA_FOLDER_PATH;
            if (string.IsNullOrEmpty(path))
            {
                ReaderLog.Debug("画像ファイル書き込み 対象フォルダパスが空");
                return;
            }

            string fn = "";
            try
            {
                // 入力フォルダパスの後ろに再「\」がなければ付加する。
                addEndDelimiter4FolderPath(ref path);

                // 出力先のフォルダが存在しない場合は作成する
                string today = DateTime.Now.ToString("yyyyMMdd");
                // The base path now ends in a backslash, so appending the yyyyMMdd day string and
                // one more backslash gives one subfolder per local calendar day, e.g. D:\auth
                // becomes D:\auth\<yyyyMMdd>\.
                path = path + today + "\\";
                if (!System.IO.Directory.Exists(path))
                {
                    //指定したフォルダが存在しない場合作成する
                    System.IO.Directory.CreateDirectory(path);
                }

                // ファイル名をパスに付加する
                fn = path + strFileName;
                // An existing file is never overwritten: the first image saved under a given name
                // on a given day is kept.
                if (System.IO.File.Exists(fn))
                {
                    // 画像一時ファイルが存在する場合は何もしない。
                    ReaderLog.Debug("カメラ撮影顔画像ファイル書き込み 対象画像が存在します。path={0}", fn);
                    return;
                }

                // The bitmap is copied into a new Bitmap and the copy is saved, so the caller's
                // bmp is not disposed here and stays the caller's to dispose.
                using (Bitmap bw = new Bitmap(bmp))
                {
                    bw.Save(fn, ImageFormat.Bmp);
                }

            }
            catch (Exception e)
            {
                // Only the exception message is logged and the exception is swallowed, so callers
                // get no signal that the write failed.
                ReaderLog.SecretLog(e.Message);

            }
        }

        /// <summary>
        /// フォルダパスの後ろに「\」がない場合は付与する。
        /// </summary>
        /// <param name="strFolderPath"></param>
        internal static bool addEndDelimiter4FolderPath(ref string strFolderPath)
        {
            // Null or empty input returns false and leaves the reference unchanged; otherwise it
            // returns true after making the last character a backslash, e.g. C:\data becomes
            // C:\data\ while C:\data\ stays as it is.
            if (string.IsNullOrEmpty(strFolderPath))
            {
                return false;
            }
            if (!string.IsNullOrEmpty(strFolderPath))
            {
                //入力フォルダーパスの後ろに「\」が未設置であれば付加する。
                if (!"\\".Equals((strFolderPath.Substring(strFolderPath.Length - 1))))
                {
                    strFolderPath = strFolderPath + "\\";
                }
            }
            return true;
        }

        /// <summary>
        /// FAL内部に送る深度データ（D16+）がbinデータ化した際に
        /// 横幅が４バイトアライメント状態かどうかを判定し、補正しているだけ
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public static Bitmap resizeImageForDeepFace(Bitmap bmp)
        {
            // Null input returns null; every other path, the catch included, returns a new Bitmap
            // that the caller must dispose, never bmp itself.
            if(null == bmp)
            {
                return null;
            }
            try
            {
                int width = bmp.Width;
                int height = bmp.Height;
                int bpp = 3;

                // The bits are locked as 24bppRgb only to read the stride GDI+ uses for rows of
                // that format; they are unlocked right away, before any drawing.
                BitmapData bData = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                int stride = bData.Stride;

                if (null != bData)
                    bmp.UnlockBits(bData);

                // 24-bit rows are padded to a multiple of four bytes, so stride equals width*3
                // exactly when width is a multiple of four. Example: width 641 gives 1923 bytes of
                // pixels but a stride of 1924.
                if (width * bpp != stride)
                {
                    //4バイトアライメントしていないなら、補正(4バイトアライメントする)
                    int newWidth = width + (4 - (width % 4));
                    // newWidth above rounds width up to the next multiple of four: 641 % 4 = 1, so
                    // 641 + 3 = 644, and 644*3 = 1932 divides by four. The height is kept.
                    int newHeight = height;

                    using (Bitmap newBmp = new Bitmap(newWidth, newHeight))
                    {
                        using (Graphics g = Graphics.FromImage(newBmp))
                        {
                            // The canvas is painted black first, so the added right-hand columns
                            // are black and the source sits at the top-left at its original size.
                            g.FillRectangle(Brushes.Black, new Rectangle(0, 0, newWidth, newHeight));

                            g.DrawImage(bmp, 0, 0, width, height);
                        }

                        // newBmp is disposed when its using block ends, so a copy of it is
                        // returned.
                        return new Bitmap(newBmp);
                    }
                }

                return new Bitmap(bmp);
            }
            catch (Exception e)
            {
                ReaderLog.Warn(e.Message);
                // On failure an unpadded copy is returned, so the result alone does not show
                // whether padding happened.
                return new Bitmap(bmp);
            }
        }

        /// <summary>
        /// F/W設定値からアプリケーションのバージョン値取得
        /// </summary>
        /// <returns></returns>
        public static string getAppVer(bool loggerOn = false)
        {
            // Each configured component version becomes one dot-separated field, in the order
            // model, face library, card reader, driver, updater, audio, application.
            int mv = Configure.DEF_MODEL_VERSION;    // モデルバージョン値
			int fv = Configure.DEF_FA_LIB_VERSION;   // 顔認証ライブラリバージョン値
			int cv = Configure.DEF_CARDREADER_VERSION; // カードリーダーバイバージョン値
			int uv = Configure.DEF_UPDATER_VERSION;     // アップデーターバージョン値
			int dv = Configure.DEF_DRIVER_PACKAGE_VERSION;     // ドライバーバージョン値
			int av = Configure.DEF_AUDIO_FILES_VERSION;     // 音声ファイルバージョン値
			int appv = Configure.DEF_APPS_VERSION;     // アプリケーションバージョン値

            // Negative values are clamped to zero before they are logged and formatted.
            if (0 > appv) { appv = 0; }
            if (0 > fv) { fv = 0; }
            if (0 > uv) { uv = 0; }
            if (0 > dv) { dv = 0; }
            if (0 > av) { av = 0; }
            if (0 > mv) { mv = 0; }
            if (0 > cv) { cv = 0; }

            if (loggerOn)
            {
                ReaderLog.Info("ModelVersion = {0}、FaceAuthLibVersion = {1}、CardreaderVersion = {2}、DriverPackageVersion = {3}、UpdaterVersion = {4}、AudioFilesVersion = {5}, AppsVersion = {6}", mv, fv, cv, dv, uv, av, appv);
            }
            // Each value is cut to its last two digits unless those are 00: 205 becomes 5, but 300
            // stays 300 because 300 % 100 is 0.
            if (0 < appv % 100) { appv %= 100; }
            if (0 < fv % 100) { fv %= 100; }
            if (0 < uv % 100) { uv %= 100; }
            if (0 < dv % 100) { dv %= 100; }
            if (0 < av % 100) { av %= 100; }
            if (0 < mv % 100) { mv %= 100; }
            if (0 < cv % 100) { cv %= 100; }

            // Example: versions 101, 2, 3, 4, 5, 6, 107 give "1.2.3.4.5.6.7".
            return string.Format("{0}.{1}.{2}.{3}.{4}.{5}.{6}", mv, fv, cv, dv, uv, av, appv);
        }
    }
}
