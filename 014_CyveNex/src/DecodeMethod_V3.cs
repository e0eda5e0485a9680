/*
 * Decodes raw CDC readings from device reply packets into the tables of the shared NotStaticVar:
 * self data per axis, the mutual grid, key values and named short-data arrays. The packet methods
 * read their layout from an upper-cased format string. The part before ';' gives byte offsets into
 * the packet, and the part after ';' holds NAME,VALUE settings for resolution and signedness. The
 * payload starts at packet offset 6, and a start position read from the packet lets successive
 * packets continue filling the same table. The Wifi_ methods take a bare payload, read resolution
 * and signedness from V3_NowSelect_CDC, and fill the tables from the start. Walks are bounded by
 * DevPanelInfo.iAA_X and iAA_Y, and short data builds up in an instance buffer across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CommonExt;
namespace CyveNex
{
    public class DecodeMethod_V3 : FuncDecode
    {
        /// <summary>
        /// Accumulation buffer for Decode_CDC_ShortData: packets write into it at their start
        /// position, and it keeps its contents between calls so a data set can arrive over several
        /// packets. Any start plus length past 255 throws IndexOutOfRangeException.
        /// </summary>
        private byte[] iMutual_V3_Short = new byte[256];

        /// <summary>
        /// Keeps the same NotStaticVar instance the caller holds, so every decode below writes into
        /// tables the caller can read.
        /// </summary>
        public DecodeMethod_V3(ref NotStaticVar _LocalVariable) : base(ref _LocalVariable)
        {
            LocalVariable = _LocalVariable;
        }

        /// <summary>
        /// Packet payloads continue from the axis and position given in the packet. X values come
        /// first, then Y values, so a run may cross from the X array into the Y array.
        /// </summary>
        public override bool Decode_CDC_SelfRawData(int iDataLen, byte[] InBuffer, string DecodeFormat)
        {
            if (string.IsNullOrEmpty(DecodeFormat))
                return false;

            string strA, strB;
            // A format without ';' throws IndexOutOfRangeException on [1], and the format is split
            // again for each half.
            strA = DecodeFormat.ToUpper().Split(new char[] { ';' })[0];
            strB = DecodeFormat.ToUpper().Split(new char[] { ';' })[1];

            List<string> strSplitArry_A, strSplitArry_B;
            strSplitArry_A = new List<string>(strA.Split(new char[] { ':' }));
            strSplitArry_B = new List<string>(strB.Split(new char[] { ':' }));

            int iTmp = 0;
            // If the number does not parse, iTmp stays 0 and the axis flag is read from
            // InBuffer[0]. The parsed number is a byte offset into the packet, not the value
            // itself.
            int.TryParse(strSplitArry_A[2].Split(new char[] { ',' })[1], out iTmp);
            int XorY = InBuffer[iTmp];

            int.TryParse(strSplitArry_A[3].Split(new char[] { ',' })[1], out iTmp);
            int index = InBuffer[iTmp];
            // A position byte of 0xFF marks a packet with no usable data, so nothing is written.
            if (index == 0xFF)
                return false;
            // RESOLUTION
            string strTmp = strSplitArry_B.Find(p => p.Contains("DATA_RESOLUTION_SELF"));
            Match regexTmp;

            regexTmp = System.Text.RegularExpressions.Regex.Match(strTmp, "DATA_RESOLUTION_SELF,(.*)");
            // Each setting must appear in the second half. Find returns null when it is missing,
            // and Regex.Match then throws ArgumentNullException.
            bool b2Byte = regexTmp.Groups[1].ToString() == "_16_BITS";

            // CDC SIGNED
            strTmp = strSplitArry_B.Find(p => p.Contains("CDC_SIGNED_SELF"));
            regexTmp = System.Text.RegularExpressions.Regex.Match(strTmp, "CDC_SIGNED_SELF,(.*)");
            bool bSigned = regexTmp.Groups[1].ToString() == "_SIGNED";
            // The two bytes subtracted are not data, so iDataLen - 2 values are stored in either
            // resolution.
            int iCopyDataLen = iDataLen - 2;
            int i = 0;
            if (b2Byte)
            {
                // Doubling the count while stepping i by 2 keeps the number of 16-bit values at
                // iDataLen - 2. i is the byte offset past 6, read little-endian.
                iCopyDataLen *= 2;
                for (i = 0; i < iCopyDataLen; i += 2)
                {
                    // Only axis flag 1 forces Y. Any other flag writes to X until index reaches
                    // iAA_X.
                    enSelf _Xy = (index < LocalVariable.Var_Multi.DevPanelInfo.iAA_X && XorY != 1) ? enSelf.X : enSelf.Y;
                    if (index >= LocalVariable.VarCDCTool_Multi.SelfData[_Xy].Length)
                        break;
                    // The short cast sign-extends bit 15, while the ushort cast keeps 0..65535.
                    if (bSigned)
                        LocalVariable.VarCDCTool_Multi.SelfData[_Xy][index] = (short)((InBuffer[i + 7] << 8) | InBuffer[i + 6]);
                    else
                        LocalVariable.VarCDCTool_Multi.SelfData[_Xy][index] = (ushort)((InBuffer[i + 7] << 8) | InBuffer[i + 6]);

                    // The X to Y crossover happens only when the flag is 0. Example with iAA_X=3,
                    // iAA_Y=2, flag 0, index 1: the loop writes X[1], X[2], Y[0], Y[1], and then
                    // stops at the check below.
                    if (index == (LocalVariable.Var_Multi.DevPanelInfo.iAA_X - 1) && XorY == 0) { XorY = 1; index = 0; }
                    else { index++; }

                    // The loop stops once the last Y slot is written, even if the packet holds
                    // more values.
                    if (index == LocalVariable.Var_Multi.DevPanelInfo.iAA_Y && XorY == 1) { break; }
                }
            }
            else
            {
                // 8-bit path: one byte per value at offset i + 6. The sbyte cast makes 0x80..0xFF
                // negative. Unlike the 16-bit path, there is no length check against SelfData
                // here.
                for (i = 0; i < iCopyDataLen; i++)
                {
                    enSelf _Xy = (index < LocalVariable.Var_Multi.DevPanelInfo.iAA_X && XorY != 1) ? enSelf.X : enSelf.Y;
                    if (bSigned)
                        LocalVariable.VarCDCTool_Multi.SelfData[_Xy][index] = (sbyte)InBuffer[i + 6];
                    else
                        LocalVariable.VarCDCTool_Multi.SelfData[_Xy][index] = InBuffer[i + 6];

                    if (index == (LocalVariable.Var_Multi.DevPanelInfo.iAA_X - 1) && XorY == 0) { XorY = 1; index = 0; }
                    else { index++; }

                    if (index == LocalVariable.Var_Multi.DevPanelInfo.iAA_Y && XorY == 1) { break; }
                }
            }
            return true;
        }

        /// <summary>
        /// Fills MutualData[column, row] from the packet's start column (index) and row (XorY),
        /// moving along the row and wrapping to the next row.
        /// </summary>
        public override bool Decode_CDC_MutualRawData(int inReturnLen, byte[] InBuffer, string strReadCMD)
        {
            string strA, strB;
            strA = strReadCMD.ToUpper().Split(new char[] { ';' })[0];
            strB = strReadCMD.ToUpper().Split(new char[] { ';' })[1];

            List<string> strSplitArry_A, strSplitArry_B;
            strSplitArry_A = new List<string>(strA.Split(new char[] { ':' }));
            strSplitArry_B = new List<string>(strB.Split(new char[] { ':' }));

            int iTmp = 0;
            int.TryParse(strSplitArry_A[2].Split(new char[] { ',' })[1], out iTmp);
            int XorY = InBuffer[iTmp];

            int.TryParse(strSplitArry_A[3].Split(new char[] { ',' })[1], out iTmp);
            int index = InBuffer[iTmp];
            if (index == 0xFF)
                return false;
            // RESOLUTION
            string strTmp = strSplitArry_B.Find(p => p.Contains("DATA_RESOLUTION_MUTUAL"));
            Match regexTmp;
            regexTmp = System.Text.RegularExpressions.Regex.Match(strTmp, "DATA_RESOLUTION_MUTUAL,(.*)");
            bool b2Byte = regexTmp.Groups[1].ToString() == "_16_BITS";

            // CDC SIGNED
            strTmp = strSplitArry_B.Find(p => p.Contains("CDC_SIGNED_MUTUAL"));
            regexTmp = System.Text.RegularExpressions.Regex.Match(strTmp, "CDC_SIGNED_MUTUAL,(.*)");
            bool bSigned = regexTmp.Groups[1].ToString() == "_SIGNED";
            int iCopyDataLen = 0;
            int OffSet = 0;
            int i = 0;
            // Start positions above the panel size are rejected before any cell is written.
            if (index > LocalVariable.Var_Multi.DevPanelInfo.iAA_X || XorY > LocalVariable.Var_Multi.DevPanelInfo.iAA_Y)
                return false;
            if (b2Byte)//16Bit
            {
                // Here inReturnLen counts bytes, so (inReturnLen - 2) / 2 values are read. For
                // example, 42 gives 20 values.
                iCopyDataLen = (inReturnLen - 2) / 2;
                for (i = 0; i < iCopyDataLen; i++)
                {
                    // Value i takes bytes 6+2i (low) and 7+2i (high).
                    OffSet = 6 + 2 * i;
                    if (bSigned)
                        LocalVariable.VarCDCTool_Multi.MutualData[index, XorY] = (short)(InBuffer[OffSet] | InBuffer[OffSet + 1] << 8);
                    else
                        LocalVariable.VarCDCTool_Multi.MutualData[index, XorY] = (ushort)(InBuffer[OffSet] | InBuffer[OffSet + 1] << 8);

                    // Example with iAA_X=4, start column 2, row 1: the loop writes [2,1], [3,1],
                    // [0,2], and so on, and stops when the row reaches iAA_Y.
                    if (index == LocalVariable.Var_Multi.DevPanelInfo.iAA_X - 1) { index = 0; XorY++; }
                    else { index++; }

                    if (XorY == LocalVariable.Var_Multi.DevPanelInfo.iAA_Y) { break; }
                }
            }
            else//8Bit
            {
                // 8-bit: inReturnLen - 2 single-byte values, starting at packet offset 6.
                iCopyDataLen = inReturnLen - 2;
                for (i = 0; i < iCopyDataLen; i++)
                {
                    if (bSigned)
                        LocalVariable.VarCDCTool_Multi.MutualData[index, XorY] = (sbyte)InBuffer[i + 6];
                    else
                        LocalVariable.VarCDCTool_Multi.MutualData[index, XorY] = InBuffer[i + 6];

                    if (index == LocalVariable.Var_Multi.DevPanelInfo.iAA_X - 1) { index = 0; XorY++; }
                    else { index++; }
                    if (XorY == LocalVariable.Var_Multi.DevPanelInfo.iAA_Y) { break; }
                }
            }
            return true;
        }
        /// <summary>
        /// Pen data is not decoded, and the method always reports failure.
        /// </summary>
        public override bool Decode_CDC_PenRawData(int inReturnLen, byte[] InBuffer, string DecodeFormat) { return false; }

        /// <summary>
        /// Key values always start at index 0 of MutualKey. Resolution and signedness are taken
        /// from the MUTUAL settings.
        /// </summary>
        public override bool Decode_CDC_KeyRawData(int iDataLen, byte[] InBuffer, string DecodeFormat)
        {
            if (string.IsNullOrEmpty(DecodeFormat))
                return false;

            if (InBuffer.Length == 0)
                return false;


            string strA, strB;
            strA = DecodeFormat.ToUpper().Split(new char[] { ';' })[0];
            strB = DecodeFormat.ToUpper().Split(new char[] { ';' })[1];

            List<string> strSplitArry_A, strSplitArry_B;
            strSplitArry_A = new List<string>(strA.Split(new char[] { ':' }));
            strSplitArry_B = new List<string>(strB.Split(new char[] { ':' }));

            string strTmp = "";
            // The key count is parsed as hex from the first comma field of the second item. An
            // input like 0A gives 10.
            int iCountKey = MyTool.HexStringToInt(strSplitArry_A[1].Split(new char[] { ',' })[0], ThirdPartyTools.HEX_TYPE.NORMAL, out strTmp);
            // Decimal byte offset of the first key value in the packet. Convert.ToInt32 throws if
            // the text is not a number.
            int OffSetKeyValue = Convert.ToInt32(strSplitArry_A[4].Split(new char[] { ',' })[1]);
            // RESOLUTION
            strTmp = strSplitArry_B.Find(p => p.Contains("DATA_RESOLUTION_MUTUAL"));
            Match regexTmp;
            regexTmp = System.Text.RegularExpressions.Regex.Match(strTmp, "DATA_RESOLUTION_MUTUAL,(.*)");
            bool b2Byte = regexTmp.Groups[1].ToString() == "_16_BITS";

            // CDC SIGNED
            strTmp = strSplitArry_B.Find(p => p.Contains("CDC_SIGNED_MUTUAL"));
            regexTmp = System.Text.RegularExpressions.Regex.Match(strTmp, "CDC_SIGNED_MUTUAL,(.*)");
            bool bSigned = regexTmp.Groups[1].ToString() == "_SIGNED";

            strTmp = strSplitArry_B.Find(p => p.Contains("STDEVICETYPE"));
            regexTmp = System.Text.RegularExpressions.Regex.Match(strTmp, "STDEVICETYPE,(.*)");
            // For an HID_CDC device the count is halved and reduced by one. For example, 0A (10)
            // becomes 10/2 - 1 = 4 keys.
            if (regexTmp.Groups[1].ToString() == DEV_INTERFACE_TYPE.HID_CDC.ToString())
            {
                iCountKey = iCountKey / 2 - 1;
            }

            for (int i = 0; i < iCountKey; i++)
            {

                if (b2Byte)
                {
                    // 16-bit key value, little-endian. Both branches store the same 0..65535
                    // combination, whatever bSigned is.
                    int _Offset = OffSetKeyValue + i * 2;
                    if (bSigned)
                        LocalVariable.VarCDCTool_Multi.MutualKey[i] = (InBuffer[_Offset + 1] << 8 | InBuffer[_Offset]);
                    else
                        LocalVariable.VarCDCTool_Multi.MutualKey[i] = (InBuffer[_Offset + 1] << 8 | InBuffer[_Offset]);

                    // Stops after the last MutualKey slot in 16-bit mode.
                    if (i == LocalVariable.VarCDCTool_Multi.MutualKey.Length - 1) { break; }
                }
                else
                {
                    // 8-bit key value at the offset plus i, sign-extended only when signed.
                    int _Offset = OffSetKeyValue + i;
                    if (bSigned)
                        LocalVariable.VarCDCTool_Multi.MutualKey[i] = (sbyte)InBuffer[_Offset];
                    else
                        LocalVariable.VarCDCTool_Multi.MutualKey[i] = InBuffer[_Offset];
                }
            }
            return true;
        }

        /// <summary>
        /// Copies one packet's bytes into iMutual_V3_Short at the packet's start position. The
        /// named list is published only once the range is covered.
        /// </summary>
        public override bool Decode_CDC_ShortData(int inReturnLen, byte[] InBuffer, string DecodeFormat)
        {
            string strA, strB;
            strA = DecodeFormat.ToUpper().Split(new char[] { ';' })[0];
            strB = DecodeFormat.ToUpper().Split(new char[] { ';' })[1];

            List<string> strSplitArry_A, strSplitArry_B;
            strSplitArry_A = new List<string>(strA.Split(new char[] { ':' }));
            strSplitArry_B = new List<string>(strB.Split(new char[] { ':' }));

            // Comma field 1 of items 1, 3 and 4 are decimal byte offsets. The byte count is at
            // OffSetServer and the start position is at OffSetIndex.
            int OffSetServer = Convert.ToInt32(strSplitArry_A[1].Split(new char[] { ',' })[1]);
            int OffSetIndex = Convert.ToInt32(strSplitArry_A[3].Split(new char[] { ',' })[1]);
            int OffSetLen = Convert.ToInt32(strSplitArry_A[4].Split(new char[] { ',' })[1]);

            //DataName
            string strTmp = strSplitArry_B.Find(p => p.Contains("DATANAME"));
            Match regexTmp = System.Text.RegularExpressions.Regex.Match(strTmp, "DATANAME,(.*)");
            string _DataName = regexTmp.Groups[1].ToString();

            //Range
            strTmp = strSplitArry_B.Find(p => p.Contains("RANGE"));
            regexTmp = System.Text.RegularExpressions.Regex.Match(strTmp, "RANGE,(.*)");
            // RANGE is the total number of bytes in the complete data set and must be a plain
            // integer.
            int _Range = int.Parse(regexTmp.Groups[1].ToString());

            //bIsFirstPacket
            strTmp = strSplitArry_B.Find(p => p.Contains("BISFIRSTPACKET"));
            regexTmp = System.Text.RegularExpressions.Regex.Match(strTmp, "BISFIRSTPACKET,(.*)");
            bool _bIsFirstPacket = Convert.ToBoolean(regexTmp.Groups[1].ToString());

            // XorY here is the start position in the accumulation buffer, not an axis.
            int XorY = InBuffer[OffSetIndex];
            int iCopyDataLen = InBuffer[OffSetServer];
            // 0xFF in either byte marks a packet with nothing to store.
            if (XorY == 0xFF || iCopyDataLen == 0xFF)
                return false;

            // The byte count includes 2 bytes that are not data. A count below 2 copies nothing.
            int iArrayDataLen = iCopyDataLen - 2;
            for (int i = 0; i < iArrayDataLen; i++)
            {
                iMutual_V3_Short[XorY + i] = InBuffer[i + 6];
            }

            // Example with RANGE 100 and two packets with count 52: the first writes 0..49, the
            // second writes 50..99, and 50+50 >= 100 publishes the list.
            if ((XorY + iArrayDataLen) >= _Range)
            {
                // The first _Range bytes become the list, replacing its previous contents.
                // DATANAME must parse as a SHORT_NAME whose entry already exists in
                // Dic_ShortValue.
                byte[] tmpArr = iMutual_V3_Short.Take(_Range).ToArray();
                SHORT_NAME ShortName = ThirdPartyTools.EnumTool.ParseEnum<SHORT_NAME>(_DataName);
                LocalVariable.VarCDCTool_Multi.Dic_ShortValue[ShortName].ListArray.Clear();
                LocalVariable.VarCDCTool_Multi.Dic_ShortValue[ShortName].ListArray.AddRange(tmpArr.ToArray().Select(i => (int)i));
            }
            return true;
        }
        /// <summary>
        /// Every byte of the payload replaces the named list, with no start position or range.
        /// </summary>
        public override bool Wifi_Decode_CDC_ShortData(ref byte[] InBuffer, string cmd)
        {
            SHORT_NAME ShortName = ThirdPartyTools.EnumTool.ParseEnum<SHORT_NAME>(cmd);
            LocalVariable.VarCDCTool_Multi.Dic_ShortValue[ShortName].ListArray.Clear();
            LocalVariable.VarCDCTool_Multi.Dic_ShortValue[ShortName].ListArray.AddRange(InBuffer.ToArray().Select(i => (int)i));
            return true;
        }
        /// <summary>
        /// Payload is row-major from cell [0,0]: iAA_Y rows of iAA_X columns. For example, 2
        /// columns by 3 rows at 16-bit needs 12 bytes.
        /// </summary>
        public override bool Wifi_Decode_CDC_MutualRawData(ref byte[] InBuffer, string cmd)
        {
            int iRawLen = InBuffer.Length;
            bool b2Byte = LocalVariable.VarCDCTool_Multi.V3_NowSelect_CDC.DATA_Resolution_Mutual == CommonExt.V3_CDC_MODE_Define._DATA_Resolution._16_Bits;
            bool bSigned = LocalVariable.VarCDCTool_Multi.V3_NowSelect_CDC.CDC_Signed_Mutual == CommonExt.V3_CDC_MODE_Define._CDC_Signed._Signed;

            int _index = 0;
            for (int i = 0; i < LocalVariable.Var_Multi.DevPanelInfo.iAA_Y; i++)
                for (int k = 0; k < LocalVariable.Var_Multi.DevPanelInfo.iAA_X; k++)
                {
                    // If the payload ends early, the method returns false, and cells already
                    // written keep their new values.
                    if (_index >= iRawLen)
                    {
                        return false;
                    }

                    if (b2Byte)//16Bit
                    {
                        if (bSigned)
                            LocalVariable.VarCDCTool_Multi.MutualData[k, i]
                                = (short)(InBuffer[_index + 1] << 8 | InBuffer[_index]);
                        else
                            LocalVariable.VarCDCTool_Multi.MutualData[k, i]
                                = (ushort)(InBuffer[_index + 1] << 8 | InBuffer[_index]);

                        _index = _index + 2;
                    }
                    else//8Bit
                    {
                        if (bSigned)
                            LocalVariable.VarCDCTool_Multi.MutualData[k, i] = (sbyte)InBuffer[_index];
                        else
                            LocalVariable.VarCDCTool_Multi.MutualData[k, i] = InBuffer[_index];

                        _index = _index + 1;
                    }
                }
            return true;
        }
        /// <summary>
        /// X values (Rx) come first, then Y values (Tx), back to back. For example, 16-bit with
        /// iAA_X=3 and iAA_Y=2 puts X at bytes 0,2,4 and Y at bytes 6,8.
        /// </summary>
        public override bool Wifi_Decode_CDC_SelfRawData(ref byte[] InBuffer, string cmd)
        {
            int iRawLen = InBuffer.Length;
            bool b2Byte = LocalVariable.VarCDCTool_Multi.V3_NowSelect_CDC.DATA_Resolution_Self == CommonExt.V3_CDC_MODE_Define._DATA_Resolution._16_Bits;
            bool bSigned = LocalVariable.VarCDCTool_Multi.V3_NowSelect_CDC.CDC_Signed_Self == CommonExt.V3_CDC_MODE_Define._CDC_Signed._Signed;
            //Rx
            int _index = 0;
            for (int k = 0; k < LocalVariable.Var_Multi.DevPanelInfo.iAA_X; k++)
            {
                if (_index >= iRawLen)
                    return false;
                if (b2Byte)
                {
                    if (bSigned)
                        LocalVariable.VarCDCTool_Multi.SelfData[enSelf.X][k] = (short)(InBuffer[_index + 1] << 8 | InBuffer[_index]);
                    else
                        LocalVariable.VarCDCTool_Multi.SelfData[enSelf.X][k] = (ushort)(InBuffer[_index + 1] << 8 | InBuffer[_index]);

                    _index = _index + 2;
                }
                else
                {
                    if (bSigned)
                        LocalVariable.VarCDCTool_Multi.SelfData[enSelf.X][k] = (sbyte)InBuffer[_index];
                    else
                        LocalVariable.VarCDCTool_Multi.SelfData[enSelf.X][k] = InBuffer[_index];

                    _index = _index + 1;
                }
            }
            //Tx
            for (int k = 0; k < LocalVariable.Var_Multi.DevPanelInfo.iAA_Y; k++)
            {
                // _index carries on from the end of the X values, so the Y values are read right
                // after them.
                if (_index >= iRawLen)
                    return false;
                if (b2Byte)
                {
                    if (bSigned)
                        LocalVariable.VarCDCTool_Multi.SelfData[enSelf.Y][k] = (short)(InBuffer[_index + 1] << 8 | InBuffer[_index]);
                    else
                        LocalVariable.VarCDCTool_Multi.SelfData[enSelf.Y][k] = (ushort)(InBuffer[_index + 1] << 8 | InBuffer[_index]);

                    _index = _index + 2;
                }
                else
                {
                    if (bSigned)
                        LocalVariable.VarCDCTool_Multi.SelfData[enSelf.Y][k] = (sbyte)InBuffer[_index];
                    else
                        LocalVariable.VarCDCTool_Multi.SelfData[enSelf.Y][k] = InBuffer[_index];

                    _index = _index + 1;
                }
            }
            return true;
        }
        /// <summary>
        /// Fills every MutualKey slot from index 0 using the mutual resolution. Both 16-bit
        /// branches store the same unsigned combination.
        /// </summary>
        public override bool Wifi_Decode_CDC_KeyRawData(ref byte[] InBuffer, string cmd)
        {
            int iRawLen = InBuffer.Length;
            bool b2Byte = LocalVariable.VarCDCTool_Multi.V3_NowSelect_CDC.DATA_Resolution_Mutual == CommonExt.V3_CDC_MODE_Define._DATA_Resolution._16_Bits;
            bool bSigned = LocalVariable.VarCDCTool_Multi.V3_NowSelect_CDC.CDC_Signed_Mutual == CommonExt.V3_CDC_MODE_Define._CDC_Signed._Signed;

            int _index = 0;
            for (int k = 0; k < LocalVariable.VarCDCTool_Multi.MutualKey.Length; k++)
            {
                // A payload shorter than the key table returns false, leaving earlier keys
                // written.
                if (_index >= iRawLen)
                    return false;

                if (b2Byte)
                {
                    if (bSigned)
                        LocalVariable.VarCDCTool_Multi.MutualKey[k] = (InBuffer[_index + 1] << 8 | InBuffer[_index]);
                    else
                        LocalVariable.VarCDCTool_Multi.MutualKey[k] = (InBuffer[_index + 1] << 8 | InBuffer[_index]);
                    _index = _index + 2;
                }
                else
                {
                    if (bSigned)
                        LocalVariable.VarCDCTool_Multi.MutualKey[k] = (sbyte)InBuffer[_index];
                    else
                        LocalVariable.VarCDCTool_Multi.MutualKey[k] = InBuffer[_index];
                    _index = _index + 1;
                }
            }
            return true;
        }
        /// <summary>
        /// Pen data is not decoded over this path either.
        /// </summary>
        public override bool Wifi_Decode_CDC_PenRawData(ref byte[] InBuffer, string cmd)
        {
            return false;
        }
    }
}
