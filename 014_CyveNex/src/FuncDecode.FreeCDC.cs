/*
 * Appends received bytes from offset 6 to the noise-frequency list as ints; the count is the
 * return length minus 2, and Take stops at the buffer end.
 */
using System.Collections.Generic;
using System.Linq;

namespace CyveNex
{
    public partial class FuncDecode
    {
        public bool vbFreeCDC(int inReturnLen, byte[] InBuffer, string strReadCMD)
        {
            int iDataReceiveIndex = inReturnLen - 2;
            int[] iConvertData = InBuffer.Skip(6).Take(iDataReceiveIndex).Select(x => (int)x).ToArray();

            LocalVariable.NoiseFrqVar.lsNoiseFrqData.AddRange(iConvertData);

            return true;
        }
    }
}
