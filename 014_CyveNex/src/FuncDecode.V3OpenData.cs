/*
 * Writes 16-bit little-endian open values, starting at offset 6, into MutualData from the X and Y
 * held in bytes 5 and 4, and rejects a start beyond the panel size.
 */
using CommonExt;
using ThirdPartyTools;

namespace CyveNex
{
    public partial class FuncDecode
    {
        public bool V3_Receive_Open_Data(int inReturnLen, byte[] InBuffer, string strReadCMD)
        {
            #region Preventing OPEN data is corrupted.

            int XIndex = InBuffer[5];
            int YIndex = InBuffer[4];

            if ((XIndex > LocalVariable.Var_Multi.DevPanelInfo.iAA_X) || (YIndex > LocalVariable.Var_Multi.DevPanelInfo.iAA_Y))
                return false;

            #endregion

            int iX = XIndex;
            int iY = YIndex;

            // Two bytes are dropped from the length and each value takes two, so 58 gives 28
            // values.
            int ReturnElements = (inReturnLen - 2) / 2;

            for (int i = 0; i < ReturnElements; i++)
            {
                int axis = 6 + (2 * i);
                LocalVariable.VarCDCTool_Multi.MutualData[iX, iY] = (InBuffer[axis + 1] << 8) | InBuffer[axis];

                // X wraps to 0 after iAA_X - 1 and Y advances; the loop stops once Y passes iAA_Y.
                if (iX != LocalVariable.Var_Multi.DevPanelInfo.iAA_X - 1)
                {
                    iX = iX + 1;
                }
                else
                {
                    iX = 0;
                    iY = iY + 1;
                }

                if (iY > LocalVariable.Var_Multi.DevPanelInfo.iAA_Y)
                {
                    break;
                }
            }
            return true;
        }
    }
}
