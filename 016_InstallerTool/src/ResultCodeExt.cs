/*
 * Turns a ResultCode member into display text by reflection, reading the first ResultMessage
 * attribute on the member's field. The Success key is returned as the key string itself, and the
 * Cancel key as a fixed sentence. Any other key is looked up with RegistryEdit.GetValue. A member
 * without the attribute, or any exception along the way, gives the fixed 901 message.
 */
using static InstallerTool.EnvironmentSetup;

namespace InstallerTool
{
    /// <summary>
    /// 拡張メソッド 独自結果コードEnum
    /// </summary>
    public static class ResultCodeExt
    {
        /// <summary>
        /// 結果コードを指定して結果メッセージを取得します。
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetMessage(this ResultCode value)
        {
            try
            {
                // リソースから結果メッセージを取得する
                var attributes = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(ResultMessageAttribute), false) as ResultMessageAttribute[];
                if (attributes != null && attributes.Length > 0)
                {
                    var result = attributes[0].Message;

                    if (result == ErrMsgKey.Success)
                    {
                        return result;
                    }
                    else if (result == ErrMsgKey.Cancel)
                    {
                        return "処理が中断されました。";
                    }
                    else
                    {
                        return Setup.RegistryEdit.GetValue(result).ToString();
                    }

                }
                else
                {
                    // リソース未登録の場合は汎用エラー
                    return "職員はオンライン資格確認等システムの障害発生状況を確認してください。【901：オンライン資格確認等システムの障害発生】";
                }
            }
            catch
            {
                return "職員はオンライン資格確認等システムの障害発生状況を確認してください。【901：オンライン資格確認等システムの障害発生】";
            }
        }
    }
}
