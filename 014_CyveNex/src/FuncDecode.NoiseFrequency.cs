/*
 * Copies one packet into the tuning data array at offset REVIDX. The packet size comes from
 * FW_PREPACKETSIZE and the total size from DATASIZE in the format's second section; any missing or
 * non-numeric setting reads as 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyveNex
{
    public partial class FuncDecode
    {
        public bool V6_Receive_NoiseFre_Data(int inReturnLen, byte[] InBuffer, string DecodeFormat)
        {
            string upp = DecodeFormat.ToUpper();
            string[] tmp = upp.Split(';');
            var DecodeTmp = tmp[0];
            var DecodeTmp2 = tmp[1];
            var TmpArr = new List<string>(DecodeTmp.Split(':'));
            var TmpArr2 = new List<string>(DecodeTmp2.Split(':'));

            string str = TmpArr2.Find(x => x.Contains("REVIDX"));
            int REVIDXIndex = 0;
            if (str != null)
                int.TryParse(str.Split(',')[1], out REVIDXIndex);
            
            int _FW_PACKAGE_SIZE = 0;
            str = TmpArr2.Find(x => x.Contains("FW_PREPACKETSIZE"));
            if (str != null)
                int.TryParse(str.Split(',')[1], out _FW_PACKAGE_SIZE);

          
            str = TmpArr2.Find(x => x.Contains("DATASIZE"));
            int iFWLength = 0;
            if (str != null)
                int.TryParse(str.Split(',')[1], out iFWLength);

            int iLineSize = LocalVariable.Var_Multi.DevPanelInfo.iAA_X * 2;
            // Packets after offset 0 drop _FW_PACKAGE_SIZE mod (iAA_X*2) leading bytes, so a size
            // of 60 with iAA_X 8 skips 12.
            int iSkip = (REVIDXIndex == 0) ? 0 : _FW_PACKAGE_SIZE % iLineSize;
            // Near the end only DATASIZE - REVIDX bytes are copied: REVIDX 100 of 120 copies 20.
            // The skip is subtracted only when a full packet is copied.
            int iCopyLen = (REVIDXIndex + _FW_PACKAGE_SIZE - iSkip < iFWLength) ? _FW_PACKAGE_SIZE : iFWLength - REVIDXIndex;
            if (iCopyLen == _FW_PACKAGE_SIZE)
                iCopyLen -= iSkip;

            for (int i = 0; i < iCopyLen; i++)
            {
                // Source bytes start at offset 6 plus the skip.
                LocalVariable.TuningVar.iTuningDataOriginal[REVIDXIndex + i] = (InBuffer[i + 6 + iSkip]);
            }

            return true;
        }
    }
}
