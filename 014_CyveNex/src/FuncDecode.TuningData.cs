/*
 * Copies DATASIZE bytes of a received buffer, starting at DATASHIFT, into the tuning data array at
 * REVIDX. All three values come from the format's second section, and a missing one throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyveNex
{
    public partial class FuncDecode
    {
        #region V6 file read 指令 format
        public bool Receive_Tuning_Data(int inReturnLen, byte[] InBuffer, string DecodeFormat)
        {
            string upp = DecodeFormat.ToUpper();
            string[] tmp = upp.Split(';');
            var DecodeTmp = tmp[0];
            var DecodeTmp2 = tmp[1];
            var TmpArr = new List<string>(DecodeTmp.Split(':'));
            var TmpArr2 = new List<string>(DecodeTmp2.Split(':'));
            //取得總長度
            string str = TmpArr2.Find(x => x.Contains("DATASIZE"));
            int iFWLength = Convert.ToInt32(str.Split(',')[1]);
            //Revidx
            str = TmpArr2.Find(x => x.Contains("REVIDX"));
            int iRevIdx = Convert.ToInt32(str.Split(',')[1]);
            //DataShift
            str = TmpArr2.Find(x => x.Contains("DATASHIFT"));
            int iStartIdx = Convert.ToInt32(str.Split(',')[1]);
            // inReturnLen is not consulted, so DATASIZE alone fixes the length; Array.Copy throws
            // if either range runs past its array.
            System.Array.Copy(InBuffer, iStartIdx, LocalVariable.TuningVar.iTuningDataOriginal, iRevIdx, iFWLength);

            return true;

        }
        #endregion
    }
}
