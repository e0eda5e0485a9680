/*
 * Decodes a multi-cut open frame read over HID into MutualData. DECODECUTS sets the cut count, and
 * header fields 2 to 4 give the X and Y byte offsets and the data start. The start coordinates are
 * read once from the first cut, then advance through every later cut without being re-read. It
 * returns false if the start lies outside the panel; otherwise it returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace CyveNex
{
    public partial class FuncDecode
    {
        public bool Parse_NewOpen_Data_HID(List<byte> OneFrame, string DecodeFormat)
        {
            string upp = DecodeFormat.ToUpper();
            string[] tmp = upp.Split(';');

            var DecodeTmp = tmp[0];
            var DecodeTmp2 = tmp[1];

            var TmpArr = new List<string>(DecodeTmp.Split(':'));
            var TmpArr2 = new List<string>(DecodeTmp2.Split(':'));


            string str = TmpArr2.Find(x => x.Contains("DECODECUTS"));
            var matchDecodeCuts = Regex.Match(str, "DECODECUTS,(.*)");
            int iCuts = int.Parse(str.Split(',')[1]);

            string hexStr;
            int iCmdIndex = MyTool.HexStringToInt(TmpArr[1].Split(',')[0], ThirdPartyTools.HEX_TYPE._HEX_, out hexStr);

            int XIndex = 0;
            int.TryParse(TmpArr[2].Split(',')[1], out XIndex);

            int YIndex = 0;
            int.TryParse(TmpArr[3].Split(',')[1], out YIndex);

            int CmdDataIndex = Convert.ToInt32(TmpArr[4].Split(',')[1]);

            //Intitial
            int iX = OneFrame[XIndex];
            int iY = OneFrame[YIndex];
            #region Preventing OPEN data is corrupted.
            // X must be below iAA_X, while Y may equal iAA_Y.
            if ((iX >= LocalVariable.Var_Multi.DevPanelInfo.iAA_X) || (iY > LocalVariable.Var_Multi.DevPanelInfo.iAA_Y))
                return false;
            #endregion
            var iPackSize = 64;
            // Each 64-byte cut yields (64 - CmdDataIndex)/2 values, so a data start of 4 gives 30.
            var itotalCount = (iPackSize - CmdDataIndex) / 2;

            for (int i = 0; i < iCuts; i++)
            {
                var Ntimes_64Packages = (i * iPackSize);
                for (int icount = 0; icount < itotalCount; icount++)
                {
                    // The value offset is data start + 2*index + 64*cut, read little-endian; cut
                    // 1, value 2 and start 4 read bytes 72 and 73.
                    var iAxis = CmdDataIndex + (2 * icount) + Ntimes_64Packages;
                    LocalVariable.VarCDCTool_Multi.MutualData[iX, iY] = (OneFrame[iAxis + 1] << 8) | OneFrame[iAxis];
                    // X wraps after iAA_X - 1 and Y then advances, row by row.
                    if (iX != LocalVariable.Var_Multi.DevPanelInfo.iAA_X - 1)
                    {
                        iX = iX + 1;
                    }
                    else
                    {
                        iX = 0;
                        iY = iY + 1;
                    }

                    // && binds tighter than ||, so this reads as (hardware key and past row iAA_Y)
                    // or (not SW_KEY and on row iAA_Y). Reaching it ends the whole frame, so
                    // later cuts are not written.
                    if (LocalVariable.VarCDCTool_Multi.IsHW_Key(LocalVariable.Var_Multi.DevPanelInfo.g_KeyInfo.Key_Mode) && (iY > LocalVariable.Var_Multi.DevPanelInfo.iAA_Y) || (LocalVariable.Var_Multi.DevPanelInfo.g_KeyInfo.Key_Mode != CommonExt.enKey_Mode.SW_KEY) && (iY == LocalVariable.Var_Multi.DevPanelInfo.iAA_Y))
                    {
                        return true;
                    }
                }
            }
            return true;
        }
    }
}
