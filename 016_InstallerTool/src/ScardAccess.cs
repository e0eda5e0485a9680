/*
 * Provides two device operations. Setup forwards an install command to
 * OnshiAuth.OnshiAuthApi.Setup and treats return code 0 as success. GetReaderList returns
 * smart-card reader names through the WinSCard API by establishing a user-scope context, asking
 * for the list length with a null buffer, then fetching and splitting the list. Any nonzero
 * WinSCard return code makes it return null.
 */
namespace InstallerTool
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using InstallerTool.WrapperAPI;

    /// <summary>
    /// SCArdを経由したデバイスへのアクセスクラス
    /// </summary>
    public class ScardAccess
    {
        /// <summary> 制御コマンド インストール用コマンド </summary>
        public static async Task<(bool Result, uint ReturnCode)> Setup(string deviceName, string deviceId, string password, string action)
        {
            var cancellation = CancellationToken.None;
            // The arguments are reordered here: deviceId and password come first, then deviceName
            // and action. No cancellation is possible.
            var returnCode = await OnshiAuth.OnshiAuthApi.Setup(deviceId, password, deviceName, action, cancellation);
            return (returnCode == 0, returnCode);
        }

        /// <summary>
        /// 制御コマンド　インストール用コマンド（レガシ）
        /// </summary>
        [Obsolete("Result => await に修正. 未使用", true)]
        public static bool Setup(string deviceName, string deviceId, string password, string action, out uint returnCode)
        {
            var cancellation = CancellationToken.None;
            var task = OnshiAuth.OnshiAuthApi.Setup(deviceId, password, deviceName, action, cancellation);
            // Blocks for up to 60000 ms and then throws TimeoutException. The Obsolete attribute
            // with true makes any call to this overload a compile error.
            if (task.Wait(60000))
            {
                returnCode = task.Result;
            }
            else
            {
                throw new TimeoutException();
            }
            return returnCode == 0;
        }

        /// <summary>
        /// Readerデバイス名を出力する。
        /// </summary>
        /// <returns></returns>
        public static List<string>? GetReaderList()
        {
            uint ret;                   // SCard-API返値
            IntPtr hCardContext;        // カードリーダーハンドル

            // カードリーダーハンドル取得
            ret = SCardAPI.SCardEstablishContext(SCardConstant.SCARD_SCOPE_USER, IntPtr.Zero, IntPtr.Zero, out hCardContext);
            if (ret != 0)
            {
                return null;
            }

            //機器一覧のbyte長を取得
            uint MString_Length = uint.MaxValue;
            //機器一覧を構成しているbyte長を取得
            ret = SCardAPI.SCardListReaders(hCardContext, null, null, ref MString_Length);
            if (ret != 0)
            {
                return null;
            }

            //機器一覧
            byte[] buff = new byte[MString_Length * 2];
            // カードリーダーリスト取得
            ret = SCardAPI.SCardListReaders(hCardContext, null, buff, ref MString_Length);
            if (ret != 0)
            {
                return null;
            }

            //機器一覧を文字列配列で用意
            string[] devicelist = new UnicodeEncoding().GetString(buff).Split(new char[] { '\0' });
            List<string> reader_list = new();
            foreach (string s in devicelist.Where(r => !string.IsNullOrEmpty(r)))
            {
                reader_list.Add(s);
            }
            return reader_list;
        }
    }
}
