/*
 * Declares the decoder base, whose subclasses supply the transport-specific Decode_CDC_* and
 * Wifi_Decode_CDC_* members, and implements shared parsers that write raw mutual and self data
 * into the NotStaticVar object given to the constructor. Both parsers read a format string of two
 * ';'-separated sections. The ':'-separated header fields give the return length, index bytes and
 * data start, and the second section names the bit width, signedness and cut count. A frame is a
 * run of cuts spaced 64 bytes apart, and each cut carries its own start position and a block of
 * samples placed into the panel grid in order. ByteArrayToString is a separate hex-dump helper.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CommonExt;

namespace CyveNex
{
    public abstract partial class FuncDecode
    {
        /// <summary>
        /// Set once in the constructor; every decode method reads panel geometry from it and writes
        /// decoded results into it.
        /// </summary>
        protected NotStaticVar LocalVariable;

        /// <summary>
        /// The CDC variants take the received length, the buffer and the format string.
        /// </summary>
        public abstract Boolean Decode_CDC_SelfRawData(int iDataLen, Byte[] InBuffer, String DecodeFormat);
        public abstract Boolean Decode_CDC_MutualRawData(int iDataLen, Byte[] InBuffer, String DecodeFormat);
        public abstract Boolean Decode_CDC_KeyRawData(int ReturnLength, Byte[] InBuffer, String DecodeFormat);
        public abstract Boolean Decode_CDC_ShortData(int inReturnLen, Byte[] InBuffer, String DecodeFormat);
        public abstract Boolean Decode_CDC_PenRawData(int iDataLen, Byte[] InBuffer, String DecodeFormat);

        /// <summary>
        /// The Wifi variants take the buffer by ref plus a command string, so an implementation may
        /// replace the caller's array.
        /// </summary>
        public abstract Boolean Wifi_Decode_CDC_ShortData(ref Byte[] InBuffer, String cmd);
        public abstract Boolean Wifi_Decode_CDC_MutualRawData(ref Byte[] InBuffer, String cmd);
        public abstract Boolean Wifi_Decode_CDC_SelfRawData(ref Byte[] InBuffer, String cmd);
        public abstract Boolean Wifi_Decode_CDC_KeyRawData(ref Byte[] InBuffer, String cmd);
        public abstract Boolean Wifi_Decode_CDC_PenRawData(ref Byte[] InBuffer, String cmd);

        /// <summary>
        /// Used here to parse the hex return-length field of the format string.
        /// </summary>
        protected ThirdPartyTools.DynamicTool MyTool = new ThirdPartyTools.DynamicTool();

        /// <summary>
        /// Must run before any parse call, since every decode method dereferences LocalVariable.
        /// </summary>
        public FuncDecode(ref NotStaticVar _LocalVariable)
        {
            LocalVariable = _LocalVariable;
        }

        #region Common decode function for Mutual
        /// <summary>
        /// Returns false for an empty format or an empty buffer, and otherwise true even if no cell
        /// was written. A format lacking the ';' section, the header fields or any named setting
        /// throws instead, because Find then returns null for Regex.Match.
        /// </summary>
        public bool Parse_CDC_MutualRawData(List<Byte> InBuffer, string strDecodeFormat)
        {
            if (string.IsNullOrEmpty(strDecodeFormat) || InBuffer.Count == 0)
            {
                return false;
            }

            //Decode format
            string upp = strDecodeFormat.ToUpper();
            string[] tmp = upp.Split(';');
            var DecodeTmp = tmp[0];
            var DecodeTmp2 = tmp[1];
            var TmpArr = new List<string>(DecodeTmp.Split(':'));
            var TmpArr2 = new List<string>(DecodeTmp2.Split(':'));

            string hexStr;
            // The return length is the first comma part of header field 1, read as hex.
            int iReturnLen = MyTool.HexStringToInt(TmpArr[1].Split(',')[0], ThirdPartyTools.HEX_TYPE._HEX_, out hexStr);

            // The second comma parts of header fields 2 to 4 are byte offsets, within each cut, of
            // the cut's two start coordinates and of its first sample.
            int XIndex = int.Parse(TmpArr[2].Split(',')[1]);
            int YIndex = int.Parse(TmpArr[3].Split(',')[1]);
            int CmdDataStart = int.Parse(TmpArr[4].Split(',')[1]);

            string str = TmpArr2.Find(x => x.Contains("DATA_RESOLUTION_MUTUAL"));
            Match matchResolution = Regex.Match(str, @"DATA_RESOLUTION_MUTUAL,(.*)");
            // The format was upper-cased, so only the exact value _16_BITS selects 16-bit samples;
            // anything else means 8-bit.
            bool is16BitMode = matchResolution.Groups[1].ToString() == "_16_BITS" ? true : false;

            str = TmpArr2.Find(x => x.Contains("CDC_SIGNED_MUTUAL"));
            matchResolution = Regex.Match(str, @"CDC_SIGNED_MUTUAL,(.*)");
            // Likewise, only _SIGNED selects signed interpretation.
            bool isSignedMode = matchResolution.Groups[1].ToString() == "_SIGNED" ? true : false;

            str = TmpArr2.Find(x => x.Contains("DECODECUTS"));
            matchResolution = Regex.Match(str, @"DECODECUTS,(.*)");
            // DECODECUTS caps how many cuts are read; the loop can stop earlier on grid or buffer
            // limits.
            int iCuts = Convert.ToInt32(matchResolution.Groups[1].ToString());

            int XStart = 0;
            int YStart = 0;

            // Two bytes are taken off the length before it becomes a per-cut sample count. For
            // example, 0x3A (58) gives 56, which is 28 samples in 16-bit mode.
            iReturnLen = iReturnLen - 2;
            int nLen = (is16BitMode == true) ? iReturnLen / 2 : iReturnLen;

            int axis_x;
            int axis_y = 0;

            for (int icut = 0; icut < iCuts; ++icut)
            {
                axis_x = InBuffer[XIndex + XStart];
                axis_y = InBuffer[YIndex + XStart];

                // A cut whose start lies outside the grid ends the whole parse rather than
                // skipping that cut. axis_x is checked against iAA_Y and axis_y against iAA_X,
                // matching the MutualData[axis_y, axis_x] indexing.
                if (axis_x >= LocalVariable.Var_Multi.DevPanelInfo.iAA_Y)
                {
                    break;
                }
                if (axis_y >= LocalVariable.Var_Multi.DevPanelInfo.iAA_X)
                {
                    break;
                }

                //Loop AA cell
                for (int inN = 0; inN < nLen; ++inN)
                {
                    // YStart counts samples across all cuts, not within one. Once it reaches
                    // iAA_Mutual_Points this inner loop stops, but the outer loop still moves on
                    // to the next cut.
                    if (YStart == LocalVariable.Var_Multi.DevPanelInfo.iAA_Mutual_Points)
                    {
                        break;
                    }

                    // The offset is cut base + data start + index times sample width. For example,
                    // in 16-bit mode with CmdDataStart 6, the second cut (XStart 64) and inN 3,
                    // this gives 76, reading bytes 76 and 77.
                    var tmpInt = (is16BitMode == true) ? CmdDataStart + (2 * inN) + XStart : CmdDataStart + inN + XStart;

                    if (is16BitMode == true)
                    {
                        if (isSignedMode == true)
                        {
                            // Little-endian: the byte at tmpInt is low and tmpInt+1 is high. The
                            // short cast turns values from 0x8000 up negative, while the UInt16
                            // cast keeps 0 to 65535.
                            LocalVariable.VarCDCTool_Multi.MutualData[axis_y, axis_x] = (short)((InBuffer[tmpInt + 1] << 8) | InBuffer[tmpInt]);
                        }
                        else
                            LocalVariable.VarCDCTool_Multi.MutualData[axis_y, axis_x] = (UInt16)((InBuffer[tmpInt + 1] << 8) | InBuffer[tmpInt]);
                    }
                    else
                    {
                        if (isSignedMode == true)
                        {
                            // The sbyte cast maps 0x80 to 0xFF onto -128 to -1.
                            LocalVariable.VarCDCTool_Multi.MutualData[axis_y, axis_x] = (sbyte)InBuffer[tmpInt];
                        }
                        else
                            LocalVariable.VarCDCTool_Multi.MutualData[axis_y, axis_x] = InBuffer[tmpInt];

                    }

                    YStart += 1;

                    // axis_y runs fastest: after position iAA_X - 1 it wraps to 0 and axis_x
                    // advances. With iAA_X 4 the order is [0,0],[1,0],[2,0],[3,0],[0,1].
                    if (axis_y == LocalVariable.Var_Multi.DevPanelInfo.iAA_X - 1)
                    {
                        axis_y = 0;
                        axis_x = axis_x + 1;
                    }
                    else
                        axis_y = axis_y + 1;

                    // Moving past axis_x iAA_Y - 1 means the grid is full, so the parse returns
                    // true at once.
                    if (axis_x == LocalVariable.Var_Multi.DevPanelInfo.iAA_Y)
                        return true;
                }
                // The next cut starts 64 bytes further on; the check below looks at that cut's two
                // coordinate bytes.
                XStart += 64;
                if (XIndex + XStart >= InBuffer.Count || YIndex + XStart >= InBuffer.Count)
                    break;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Returns false on an empty format or buffer, and throws on a format missing the named
        /// settings. Samples go into SelfData's X or Y list according to each cut's type byte and
        /// channel index.
        /// </summary>
        public bool Parse_CDC_SelfRawData(List<Byte> InBuffer, string DecodeFormat)
        {
            if (string.IsNullOrEmpty(DecodeFormat))
            {
                return false;
            }

            if (InBuffer.Count == 0)
            {
                return false;
            }

            var upp = DecodeFormat.ToUpper();
            var tmp = upp.Split(';');
            var DecodeTmp = tmp[0];
            var DecodeTmp2 = tmp[1];

            var TmpArr = new List<string>(DecodeTmp.Split(':'));
            var TmpArr2 = new List<string>(DecodeTmp2.Split(':'));

            var str = TmpArr2.Find(x => x.Contains("DATA_RESOLUTION_SELF"));
            var matchResolution = Regex.Match(str, @"DATA_RESOLUTION_SELF,(.*)");
            bool is16BitMode = matchResolution.Groups[1].ToString() == "_16_BITS" ? true : false;

            str = TmpArr2.Find(x => x.Contains("CDC_SIGNED_SELF"));
            matchResolution = Regex.Match(str, @"CDC_SIGNED_SELF,(.*)");
            bool isSignedMode = matchResolution.Groups[1].ToString() == "_SIGNED" ? true : false;

            str = TmpArr2.Find(x => x.Contains("DECODECUTS"));
            matchResolution = Regex.Match(str, @"DECODECUTS,(.*)");
            int iCuts = Convert.ToInt32(matchResolution.Groups[1].ToString());

            string hexStr;
            // The return length is the hex first comma part of header field 1, as in the mutual
            // parser.
            int iReturnLen = MyTool.HexStringToInt(TmpArr[1].Split(',')[0], ThirdPartyTools.HEX_TYPE._HEX_, out hexStr);

            int ElementIndex = 0;
            // TryParse leaves 0 on a non-numeric field, so ElementIndex and XYIndex fall back to
            // byte 0, while CmdDataStart uses Convert and throws instead.
            int.TryParse(TmpArr[2].Split(',')[1], out ElementIndex);

            int XYIndex = 0;
            int.TryParse(TmpArr[3].Split(',')[1], out XYIndex);

            var CmdDataStart = Convert.ToInt32(TmpArr[4].Split(',')[1]);

            // Samples per cut: 16-bit uses len/2 - 1 and 8-bit uses len - 2, so a length of 58
            // gives 28 or 56.
            int nLen = (is16BitMode == true) ? iReturnLen / 2 - 1 : iReturnLen - 2;
            int DataStart = 0;
            int inAxis = 0;

            for (int icut = 0; icut < iCuts; icut++)
            {
                // Starting channel for this cut; it advances by one for each sample.
                int tmpXIndex = InBuffer[XYIndex + DataStart];

                //Loop AA cell
                for (int i = 0; i < nLen; i++)
                {
                    // inAxis counts samples across all cuts, and the post-increment compares the
                    // old value. With 10 + 6 channels, 16 samples are stored and the 17th returns.
                    if (inAxis++ >= (LocalVariable.Var_Multi.DevPanelInfo.iSelf_Channel_X + LocalVariable.Var_Multi.DevPanelInfo.iSelf_Channel_Y))
                    {
                        return true;
                    }

                    int tmpInt = 0;
                    int XY_Axis = 0;
                    if (is16BitMode == true)
                    {
                        tmpInt = CmdDataStart + (2 * i) + DataStart;
                        // Type byte 0 sends channels below iSelf_Channel_X to X and higher ones to
                        // Y, less iSelf_Channel_X; with 10 X channels, channel 12 becomes Y[2].
                        // Type byte 1 writes Y at the channel index directly. Any other type
                        // stores nothing but still advances the counts.
                        if (InBuffer[ElementIndex] == 0)
                        {
                            if (tmpXIndex < LocalVariable.Var_Multi.DevPanelInfo.iSelf_Channel_X)
                            {
                                if (isSignedMode == true)
                                {
                                    // Little-endian pair, cast to short or ushort as in the mutual
                                    // parser.
                                    LocalVariable.VarCDCTool_Multi.SelfData[enSelf.X][tmpXIndex] = (short)((InBuffer[tmpInt + 1] << 8) | (InBuffer[tmpInt]));
                                }
                                else
                                    LocalVariable.VarCDCTool_Multi.SelfData[enSelf.X][tmpXIndex] = (ushort)((InBuffer[tmpInt + 1] << 8) | (InBuffer[tmpInt]));
                            }
                            else
                            {
                                XY_Axis = tmpXIndex - LocalVariable.Var_Multi.DevPanelInfo.iSelf_Channel_X;

                                if (isSignedMode == true)
                                {
                                    LocalVariable.VarCDCTool_Multi.SelfData[enSelf.Y][XY_Axis] = (short)((InBuffer[tmpInt + 1] << 8) | (InBuffer[tmpInt]));
                                }
                                else
                                    LocalVariable.VarCDCTool_Multi.SelfData[enSelf.Y][XY_Axis] = (ushort)((InBuffer[tmpInt + 1] << 8) | (InBuffer[tmpInt]));
                            }
                        }
                        else if (InBuffer[ElementIndex] == 1)
                        {
                            if (isSignedMode == true)
                            {
                                LocalVariable.VarCDCTool_Multi.SelfData[enSelf.Y][tmpXIndex] = (short)((InBuffer[tmpInt + 1] << 8) | (InBuffer[tmpInt]));
                            }
                            else
                                LocalVariable.VarCDCTool_Multi.SelfData[enSelf.Y][tmpXIndex] = (ushort)((InBuffer[tmpInt + 1] << 8) | (InBuffer[tmpInt]));
                        }
                    }
                    else
                    {
                        // In 8-bit mode each sample is one byte at data start + i + cut base.
                        tmpInt = CmdDataStart + i + DataStart;
                        if (InBuffer[ElementIndex] == 0)
                        {
                            if (tmpXIndex < LocalVariable.Var_Multi.DevPanelInfo.iSelf_Channel_X)
                            {
                                if (isSignedMode == true)
                                {
                                    LocalVariable.VarCDCTool_Multi.SelfData[enSelf.X][tmpXIndex] = (sbyte)InBuffer[tmpInt];
                                }
                                else
                                    LocalVariable.VarCDCTool_Multi.SelfData[enSelf.X][tmpXIndex] = InBuffer[tmpInt];
                            }
                            else
                            {
                                XY_Axis = tmpXIndex - LocalVariable.Var_Multi.DevPanelInfo.iSelf_Channel_X;

                                if (isSignedMode == true)
                                {
                                    LocalVariable.VarCDCTool_Multi.SelfData[enSelf.Y][XY_Axis] = (sbyte)InBuffer[tmpInt];
                                }
                                else
                                    LocalVariable.VarCDCTool_Multi.SelfData[enSelf.Y][XY_Axis] = InBuffer[tmpInt];
                            }
                        }
                        else if (InBuffer[ElementIndex] == 1)
                        {
                            if (isSignedMode == true)
                            {
                                LocalVariable.VarCDCTool_Multi.SelfData[enSelf.Y][tmpXIndex] = (sbyte)InBuffer[tmpInt];
                            }
                            else
                                LocalVariable.VarCDCTool_Multi.SelfData[enSelf.Y][tmpXIndex] = InBuffer[tmpInt];
                        }
                    }
                    tmpXIndex++;
                }

                // ElementIndex moves with the cut, so each cut's type byte is read from its own
                // 64-byte block.
                DataStart += 64;
                ElementIndex += 64;
                // Stops when the next packet's type or channel index byte would lie past the buffer.
                if (XYIndex + DataStart >= InBuffer.Count || ElementIndex >= InBuffer.Count)
                    break;

            }

            return true;
        }

        /// <summary>
        /// Writes two lowercase hex digits per byte and CRLF after every 16th byte, so 16 bytes end
        /// with a line break and 17 bytes leave one pair on a second line.
        /// </summary>
        public static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            int iCount = 0;
            foreach (byte b in ba)
            {
                hex.AppendFormat("{0:x2}", b);
                iCount++;
                if (iCount % 16 == 0)
                {
                    hex.Append("\r\n");
                }
            }
            return hex.ToString();
        }
    }
}
