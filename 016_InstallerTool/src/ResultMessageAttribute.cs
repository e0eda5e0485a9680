/*
 * Holds the ErrMsgKey string that ResultCodeExt reads by reflection from each ResultCode member.
 */
using System;

namespace InstallerTool
{
    public class ResultMessageAttribute : Attribute
    {
        public ResultMessageAttribute(string msg)
        {
            this.Message = msg;
        }

        /// <summary>
        /// コードに関連づけられるメッセージ
        /// </summary>
        public string Message { get; set; }
    }
}
