/*
 * Decodes capacitance readouts from byte buffers into the tables kept in
 * LocalVariable.VarCDCTool_Multi: self-channel arrays, a 2-D mutual grid, pen TX/RX lists, key
 * arrays and short-value lists. The methods that take a format string split it at ';' and ':',
 * pull byte offsets, ranges and counts out of its fields with the DecodeFormat regexes, and then
 * read 16-bit values from InBuffer, low byte first. The Wifi_ methods skip the format string and
 * walk the buffer from offset 0, sized by the panel dimensions in DevPanelInfo or by cmd. Results
 * go into shared state rather than being returned, and the bool only tells whether decoding went
 * ahead. The key decoders append to the Key and Max_RX short lists that Decode_CDC_ShortData and
 * Wifi_Decode_CDC_ShortData clear and refill, so the order of those calls decides what the lists
 * end up holding.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;
using CommonExt;
using ThirdPartyTools;
using System.Linq;

namespace CyveNex {
    /// <summary>
    /// V6 overrides of the FuncDecode hooks. Each method reads panel sizes from and writes results
    /// into the single LocalVariable object.
    /// </summary>
    public class DecodeMethod_V6 : FuncDecode {
        public DecodeMethod_V6(ref NotStaticVar _LocalVariable) : base(ref _LocalVariable) {
            // Keeps the caller's NotStaticVar as LocalVariable. Decoded data therefore lands in
            // the caller's object, which every method below reads and writes.
            LocalVariable = _LocalVariable;
        }

        /// <summary>
        /// Reads a start position from two 16-bit words whose byte offsets are named in fields 0
        /// and 1. It then copies (range length)/2 values into one flat sequence of positions.
        /// Positions below iSelf_Channel_X fill SelfData[X], and higher ones fill SelfData[Y].
        /// Positions outside either array are skipped without error.
        /// </summary>
        public override bool Decode_CDC_SelfRawData(int inReturnLen, byte[] InBuffer, string strDecodeFormat) {
            // The whole format is upper-cased once, so every field the regexes see below is
            // upper-case text.
            string EachCell = strDecodeFormat.ToUpper();

            // strDecodeFormat => "START/RESERVE;DATA_X_ADDR:DATA_Y_ADDR:RANGE_X:CSV_ORIGINAL_DATA_TYPE"
            string strCMD_Response = EachCell.Split(';')[0];       // START/RESERVE
            string strDataFormat = EachCell.Split(';')[1];         // DATA_X_ADDR:DATA_Y_ADDR:RANGE_X:CSV_ORIGINAL_DATA_TYPE

            List<string> list_cmd_response = new List<string>(strCMD_Response.Split(':'));
            List<string> list_DataFormat = new List<string>(strDataFormat.Split(':'));

            // ADDR_X group 1 holds the hex offset of the low byte and group 2 the offset of the
            // high byte. For example, if InBuffer holds 0x01 at the high offset and 0x02 at the
            // low offset, Data_X_Addr is 0x0102 = 258.
            Match Get_Addr = Regex.Match(list_DataFormat[0], DecodeFormat.CDC_RawData.ADDR_X);
            int Tmp_Data_1_Addr = Int32.Parse(Get_Addr.Groups[2].ToString(), NumberStyles.HexNumber);
            int Tmp_Data_0_Addr = Int32.Parse(Get_Addr.Groups[1].ToString(), NumberStyles.HexNumber);
            int Data_X_Addr = (InBuffer[Tmp_Data_1_Addr] << 8) + InBuffer[Tmp_Data_0_Addr];

            // Same two-offset lookup as above, this time for the Y start word.
            Get_Addr = Regex.Match(list_DataFormat[1], DecodeFormat.CDC_RawData.ADDR_Y);
            Tmp_Data_1_Addr = Int32.Parse(Get_Addr.Groups[2].ToString(), NumberStyles.HexNumber);
            Tmp_Data_0_Addr = Int32.Parse(Get_Addr.Groups[1].ToString(), NumberStyles.HexNumber);
            int Data_Y_Addr = (InBuffer[Tmp_Data_1_Addr] << 8) + InBuffer[Tmp_Data_0_Addr];

            // DATA_RANGE gives inclusive decimal first and last byte indexes. Two bytes make one
            // value, and integer division drops an odd trailing byte. For example, a range of
            // 8..71 spans 64 bytes, which gives 32 values.
            Match Get_Data_Range = Regex.Match(list_DataFormat[2], DecodeFormat.CDC_RawData.DATA_RANGE);
            int Data_0_Idx = Convert.ToInt32(Get_Data_Range.Groups[1].ToString());
            int Data_Last_Idx = Convert.ToInt32(Get_Data_Range.Groups[2].ToString());
            int Get_Data_Number = (Data_Last_Idx - Data_0_Idx + 1);
            Get_Data_Number = Get_Data_Number / 2;          // (Data Last index) - (Data 0 index) + 1 / 2

            // The flat start position is (X + Y) times the X channel count. With 34 X channels,
            // X=0 and Y=0 start at 0, while X=0 and Y=1 start at 34, the first Y entry.
            int Acc_Data_X = (Data_X_Addr + Data_Y_Addr) * LocalVariable.Var_Multi.DevPanelInfo.iSelf_Channel_X;
            for (int Each_Self = (0 + Acc_Data_X); Each_Self < (Get_Data_Number + Acc_Data_X); Each_Self++) {                   // palm panl:Each_Self = (0 + 0)

                int Each_Get_Data_Range_0 = 0;
                int Each_Get_Data_Range_1 = 0;

                // The buffer offset moves two bytes for each step of the flat position, so the
                // k-th value of the packet always comes from Data_0_Idx + 2k.
                Each_Get_Data_Range_0 = Data_0_Idx + (2 * (Each_Self - Acc_Data_X));
                Each_Get_Data_Range_1 = Each_Get_Data_Range_0 + 1;

                // Positions inside the X channel count are X data; the modulo leaves such a
                // position unchanged.
                if (Each_Self <= (LocalVariable.Var_Multi.DevPanelInfo.iSelf_Channel_X - 1)) {                                  // palm panl: Each_Self => 27 ~ 34 ; 34
                    Tmp_Data_1_Addr = Each_Self % LocalVariable.Var_Multi.DevPanelInfo.iSelf_Channel_X;                         // palm panl: Each_Self % 34; => 0
                    if (Tmp_Data_1_Addr <= (LocalVariable.Var_Multi.DevPanelInfo.iSelf_Channel_X - 1)) {
                        LocalVariable.VarCDCTool_Multi.SelfData[enSelf.X][Tmp_Data_1_Addr] = (short)(InBuffer[Each_Get_Data_Range_0] | InBuffer[Each_Get_Data_Range_1] << 8);
                    }
                }
                else if (Each_Self > (LocalVariable.Var_Multi.DevPanelInfo.iSelf_Channel_X - 1)) {          // palm panl: Each_Self => 34 ~ ;
                    // For a position p at or beyond C = iSelf_Channel_X, the index is p % C + (p /
                    // C − 1) * C, which equals p − C. With C = 34, p = 40 gives 6 + 0 = 6 and p =
                    // 70 gives 2 + 34 = 36.
                    Tmp_Data_0_Addr = Each_Self % LocalVariable.Var_Multi.DevPanelInfo.iSelf_Channel_X;
                    // palm panl: Each_Self % 34 + (34/34 - 1 ) * 34          = 34 ~ ;
                    Tmp_Data_0_Addr = Tmp_Data_0_Addr + ((Each_Self / LocalVariable.Var_Multi.DevPanelInfo.iSelf_Channel_X) - 1) * LocalVariable.Var_Multi.DevPanelInfo.iSelf_Channel_X;
                    // Y indexes past the Y channel count are dropped rather than written.
                    if (Tmp_Data_0_Addr <= (LocalVariable.Var_Multi.DevPanelInfo.iSelf_Channel_Y - 1)) {
                        LocalVariable.VarCDCTool_Multi.SelfData[enSelf.Y][Tmp_Data_0_Addr] = (short)(InBuffer[Each_Get_Data_Range_0] | InBuffer[Each_Get_Data_Range_1] << 8);
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Parses the same X/Y start words and byte range as the self decoder. It then writes
        /// values cell by cell into MutualData, starting at (X, Y) and moving along X. After the
        /// last active X column it wraps to column 0 of the next row. A false return can happen
        /// after some cells are already written, and those cells stay changed.
        /// </summary>
        public override bool Decode_CDC_MutualRawData(int inReturnLen, byte[] InBuffer, string strDecodeFormat) {
            string EachCell = strDecodeFormat.ToUpper();

            // strDecodeFormat => "START/RESERVE;DATA_X_ADDR:DATA_Y_ADDR:RANGE_X:CSV_ORIGINAL_DATA_TYPE"
            string strDataFormat = EachCell.Split(';')[1];         // DATA_X_ADDR:DATA_Y_ADDR:RANGE_X:CSV_ORIGINAL_DATA_TYPE

            List<string> list_DataFormat = new List<string>(strDataFormat.Split(':'));
            Match Get_Addr = Regex.Match(list_DataFormat[0], DecodeFormat.CDC_RawData.ADDR_X);
            int Tmp_Data_1_Addr = Int32.Parse(Get_Addr.Groups[2].ToString(), NumberStyles.HexNumber);
            int Tmp_Data_0_Addr = Int32.Parse(Get_Addr.Groups[1].ToString(), NumberStyles.HexNumber);
            int Data_X_Addr = (InBuffer[Tmp_Data_1_Addr] << 8) + InBuffer[Tmp_Data_0_Addr];

            Get_Addr = Regex.Match(list_DataFormat[1], DecodeFormat.CDC_RawData.ADDR_Y);
            Tmp_Data_1_Addr = Int32.Parse(Get_Addr.Groups[2].ToString(), NumberStyles.HexNumber);
            Tmp_Data_0_Addr = Int32.Parse(Get_Addr.Groups[1].ToString(), NumberStyles.HexNumber);
            int Data_Y_Addr = (InBuffer[Tmp_Data_1_Addr] << 8) + InBuffer[Tmp_Data_0_Addr];

            Match Get_Data_Range = Regex.Match(list_DataFormat[2], DecodeFormat.CDC_RawData.DATA_RANGE);
            int Data_0_Idx = Convert.ToInt32(Get_Data_Range.Groups[1].ToString());
            int Data_Last_Idx = Convert.ToInt32(Get_Data_Range.Groups[2].ToString());

            // Rejects a start cell beyond the active area before anything is written.
            if ((Data_X_Addr > LocalVariable.Var_Multi.DevPanelInfo.iAA_X) || (Data_Y_Addr > LocalVariable.Var_Multi.DevPanelInfo.iAA_Y)) {
                return false;
            }

            // Walk example: with iAA_X = 3 and a start of (2,0), the cells written are (2,0), then
            // (0,1), (1,1), (2,1), (0,2) and so on, one cell per two bytes.
            for (int Byte0_2D_X = Data_X_Addr, Byte0_2D_Y = Data_Y_Addr, k = 0; k < (((Data_Last_Idx - Data_0_Idx + 1)) / 2); k++) {
                int InBuffer_DataRange = Data_0_Idx + (2 * k);

                // These checks run before every write, so a walk that runs off the grid stops with
                // false instead of throwing.
                if (Byte0_2D_X >= LocalVariable.VarCDCTool_Multi.MutualData.GetLength(0))
                    return false;
                if (Byte0_2D_Y >= LocalVariable.VarCDCTool_Multi.MutualData.GetLength(1))
                    return false;

                LocalVariable.VarCDCTool_Multi.MutualData[Byte0_2D_X, Byte0_2D_Y] = (short)(InBuffer[InBuffer_DataRange] | InBuffer[InBuffer_DataRange + 1] << 8);

                // The wrap happens only when X equals exactly iAA_X − 1.
                if (Byte0_2D_X == (LocalVariable.Var_Multi.DevPanelInfo.iAA_X - 1)) {
                    Byte0_2D_X = 0;
                    Byte0_2D_Y += 1;
                }
                else
                    Byte0_2D_X += 1;
            }
            return true;
        }
        /// <summary>
        /// Reads the byte range from field 2 and the TX and RX counts from field 4 (SIZE). Each
        /// value is appended to the TX pen list until that list holds Tx_Amount entries, and then
        /// to the RX list until it holds Rx_Amount. Because the checks use the shared lists'
        /// current counts, one frame can arrive over several calls. Once both lists are full,
        /// further values are ignored.
        /// </summary>
        public override bool Decode_CDC_PenRawData(int inReturnLen, byte[] InBuffer, string strDecodeFormat) {
            string EachCell = strDecodeFormat.ToUpper();

            // strDecodeFormat => "START/RESERVE;DATA_X_ADDR:DATA_Y_ADDR:RANGE_X:CSV_ORIGINAL_DATA_TYPE"
            string strDataFormat = EachCell.Split(';')[1];         // DATA_X_ADDR:DATA_Y_ADDR:RANGE_X:CSV_ORIGINAL_DATA_TYPE

            List<string> list_DataFormat = new List<string>(strDataFormat.Split(':'));
            Match Get_Data_Range = Regex.Match(list_DataFormat[2], DecodeFormat.CDC_PenRawData.DATA_RANGE);
            int Data_0_Idx = Convert.ToInt32(Get_Data_Range.Groups[1].ToString());
            int Data_Last_Idx = Convert.ToInt32(Get_Data_Range.Groups[2].ToString());

            // SIZE group 1 is the TX count and group 2 the RX count, both decimal.
            Match Get_Amount = Regex.Match(list_DataFormat[4], DecodeFormat.CDC_PenRawData.SIZE);
            int Tx_Amount = Convert.ToInt32(Get_Amount.Groups[1].ToString());
            int Rx_Amount = Convert.ToInt32(Get_Amount.Groups[2].ToString());

            int Get_Data_Number = (Data_Last_Idx - Data_0_Idx + 1);
            Get_Data_Number /= 2;          // (Data Last index) - (Data 0 index) + 1 / 2

            for (int k = 0; k < Get_Data_Number; k++) {
                int InBuffer_DataRange = Data_0_Idx + (k * 2);
                short tmp_Data = (short)(InBuffer[InBuffer_DataRange] | InBuffer[InBuffer_DataRange + 1] << 8);

                if (LocalVariable.VarCDCTool_Multi.Orig_PenData[enPenCDC.Pen_TX].Count < Tx_Amount) {
                    LocalVariable.VarCDCTool_Multi.Orig_PenData[enPenCDC.Pen_TX].Add(tmp_Data);
                }
                else if (LocalVariable.VarCDCTool_Multi.Orig_PenData[enPenCDC.Pen_RX].Count < Rx_Amount) {
                    LocalVariable.VarCDCTool_Multi.Orig_PenData[enPenCDC.Pen_RX].Add(tmp_Data);
                }
            }

            return true;
        }
        /// <summary>
        /// Field 3 picks Mutual or Self key decoding, and field 4 names the CDC_Type_Mutual mode. A
        /// type matching neither name returns true without writing anything.
        /// </summary>
        public override bool Decode_CDC_KeyRawData(int iDataLen, byte[] InBuffer, string strDecodeFormat) {

            string EachCell = strDecodeFormat.ToUpper();

            // strDecodeFormat => "START/RESERVE;DATA_X_ADDR:DATA_Y_ADDR:RANGE_X:CSV_ORIGINAL_DATA_TYPE"
            string strDataFormat = EachCell.Split(';')[1];         // DATA_X_ADDR:DATA_Y_ADDR:RANGE_X:CSV_ORIGINAL_DATA_TYPE

            List<string> list_DataFormat = new List<string>(strDataFormat.Split(':'));
            Match Get_Data_Range = Regex.Match(list_DataFormat[2], DecodeFormat.CDC_KeyRawData.DATA_RANGE);
            int Data_0_Idx = Convert.ToInt32(Get_Data_Range.Groups[1].ToString());
            int Data_Last_Idx = Convert.ToInt32(Get_Data_Range.Groups[2].ToString());

            string Get_Type = Regex.Match(list_DataFormat[3], DecodeFormat.CDC_KeyRawData.CDC_Type).Groups[1].ToString();
            string Get_MutualName = Regex.Match(list_DataFormat[4], DecodeFormat.CDC_KeyRawData.CDC_Name).Groups[1].ToString();

            // This starting value is only a placeholder: TryParse below overwrites it.
            V6_CDC_MODE_Define.CDC_Type_Mutual TMP_MutualType = V6_CDC_MODE_Define.CDC_Type_Mutual.Key_CDC;

            // Returns false before any table is touched when field 4 does not parse as a
            // CDC_Type_Mutual name (ignoring case: the format was upper-cased above).
            if (!Enum.TryParse(Get_MutualName, true, out TMP_MutualType)) {
                return false;
            }

            // The enum name is upper-cased because the incoming format was upper-cased.
            if (Get_Type == enCDC_DecodeType.Mutual.ToString().ToUpper()) {
                int SettingCell = LocalVariable.VarCDCTool_Multi.MutualKey.Length;

                // Fills the whole MutualKey array, two bytes per key, from Data_0_Idx. The array
                // length sets the count, not Data_Last_Idx.
                for (int iCell = 0, Each_Data_Range = Data_0_Idx; iCell < SettingCell; iCell++, Each_Data_Range += 2) {
                    LocalVariable.VarCDCTool_Multi.MutualKey[iCell] = (InBuffer[Each_Data_Range + 1] << 8) + InBuffer[Each_Data_Range];
                }

                if (TMP_MutualType == V6_CDC_MODE_Define.CDC_Type_Mutual.Key_CDC) {
                    // This false comes after MutualKey is already refreshed; only the short-list
                    // appends are skipped.
                    if (LocalVariable.VarCDCTool_Multi.Dic_ShortValue.Count == 0) {
                        return false;
                    }
                    // Only the first iKeyAmounts keys are appended to the Key short list. Since
                    // this appends, earlier entries stay in place.
                    for (int iCell = 0; iCell < LocalVariable.Var_Multi.DevPanelInfo.iKeyAmounts; iCell++) {
                        LocalVariable.VarCDCTool_Multi.Dic_ShortValue[SHORT_NAME.Key].ListArray.Add(LocalVariable.VarCDCTool_Multi.MutualKey[iCell]);
                    }
                    // The last two bytes of the range form one extra value (low byte at
                    // Data_Last_Idx − 1), which is appended to Max_RX.
                    int tmp_GetShortData_Y = (InBuffer[Data_Last_Idx] << 8) + InBuffer[Data_Last_Idx - 1];
                    LocalVariable.VarCDCTool_Multi.Dic_ShortValue[SHORT_NAME.Max_RX].ListArray.Add(tmp_GetShortData_Y);
                }
            }
            else if (Get_Type == enCDC_DecodeType.Self.ToString().ToUpper()) {
                // Self key arrays are filled back to back in the order EnumToList returns the
                // enSelf members. Each array's length decides how many byte pairs it consumes, and
                // the offset carries on from one array to the next.
                int tmp_iOffset = Data_0_Idx;       // The index after DataRange.Group[1]
                foreach (enSelf SelfData in EnumTool.EnumToList<enSelf>()) {
                    int SettingCell = LocalVariable.VarCDCTool_Multi.SelfKey[SelfData].Length;

                    for (int iCell = 0; iCell < SettingCell; iCell++) {
                        LocalVariable.VarCDCTool_Multi.SelfKey[SelfData][iCell] = (InBuffer[tmp_iOffset + 1] << 8) + InBuffer[tmp_iOffset];
                        tmp_iOffset += 2;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Field 2 gives the byte range and field 3 the channel type. An X type rebuilds the Key
        /// and Max_D short lists, and a Y type rebuilds Max_RX and Max_TX. Other short lists are
        /// untouched, and a type containing neither letter changes nothing but still returns true.
        /// </summary>
        public override bool Decode_CDC_ShortData(int inReturnLen, byte[] InBuffer, string strReadCMD) {
            string GetData = strReadCMD.ToUpper();
            string strDataFormat = GetData.Split(';')[1];     // GetData format (START_IDX:DATA_AMOUNT);CDC_Type:INDEX:DATA_RANGE:CHANNEL_TYPE:CDC_NAME
            List<string> list_DataFormat = new List<string>(strDataFormat.Split(':'));

            Match Get_Data_Range = Regex.Match(list_DataFormat[2], DecodeFormat.CDC_ShortRawData.DATA_RANGE);
            int Data_0_Idx = Convert.ToInt32(Get_Data_Range.Groups[1].ToString());
            int Data_Last_Idx = Convert.ToInt32(Get_Data_Range.Groups[2].ToString());

            Match Get_ChannelType = Regex.Match(list_DataFormat[3], DecodeFormat.CDC_ShortRawData.CHANNELTYPE);
            string Get_Type = Get_ChannelType.Groups[1].ToString();

            // Keeps up to Data_Last_Idx bytes starting at Data_0_Idx, so DataRangeAry index 0 is
            // buffer index Data_0_Idx.
            byte[] DataRangeAry = InBuffer.Skip(Data_0_Idx).Take(Data_Last_Idx).ToArray();
            // X is tested first, so a type string containing both letters takes the X branch.
            if (Get_Type.Contains("X")) {
                // Get Short Info (X) Type
                int total_aa_x = LocalVariable.Var_Multi.DevPanelInfo.iAA_X * 2;
                foreach (SHORT_NAME Short_CDC_Each_Type in EnumTool.EnumToList<SHORT_NAME>()) {
                    // The switch acts only on the names listed, so the loop over every SHORT_NAME
                    // touches just these two lists.
                    switch (Short_CDC_Each_Type) {
                        case SHORT_NAME.Key:
                            LocalVariable.VarCDCTool_Multi.Dic_ShortValue[Short_CDC_Each_Type].ListArray.Clear();
                            for (int i = 0; i < total_aa_x; i += 2) {
                                LocalVariable.VarCDCTool_Multi.Dic_ShortValue[Short_CDC_Each_Type].ListArray.Add((DataRangeAry[i + 0]) |
                                                                                                                 (DataRangeAry[i + 1] << 8));
                            }
                            break;
                        case SHORT_NAME.Max_D:
                            LocalVariable.VarCDCTool_Multi.Dic_ShortValue[Short_CDC_Each_Type].ListArray.Clear();
                            // Max_D is reset to total_aa_x zeros, for example 6 zeros when iAA_X
                            // is 3.
                            LocalVariable.VarCDCTool_Multi.Dic_ShortValue[Short_CDC_Each_Type].ListArray.AddRange(Enumerable.Repeat(0, total_aa_x).ToArray());
                            break;
                    }
                }
            }
            else if (Get_Type.Contains("Y")) {
                // Get Short Info (Y) Type
                int total_aa_y = LocalVariable.Var_Multi.DevPanelInfo.iAA_Y * 2;
                foreach (SHORT_NAME Short_CDC_Each_Type in EnumTool.EnumToList<SHORT_NAME>()) {
                    switch (Short_CDC_Each_Type) {
                        case SHORT_NAME.Max_RX:
                            LocalVariable.VarCDCTool_Multi.Dic_ShortValue[Short_CDC_Each_Type].ListArray.Clear();
                            for (int i = 0; i < total_aa_y; i += 2) {
                                LocalVariable.VarCDCTool_Multi.Dic_ShortValue[Short_CDC_Each_Type].ListArray.Add((DataRangeAry[i + 0]) |
                                                                                                                 (DataRangeAry[i + 1] << 8));
                            }
                            break;

                        case SHORT_NAME.Max_TX:
                            LocalVariable.VarCDCTool_Multi.Dic_ShortValue[Short_CDC_Each_Type].ListArray.Clear();
                            LocalVariable.VarCDCTool_Multi.Dic_ShortValue[Short_CDC_Each_Type].ListArray.AddRange(Enumerable.Repeat(0, total_aa_y).ToArray());
                            break;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Same list rebuild as Decode_CDC_ShortData, but values start at InBuffer offset 0. cmd
        /// must equal "X" or "Y" exactly (case-sensitive); any other cmd changes nothing and
        /// returns true.
        /// </summary>
        public override bool Wifi_Decode_CDC_ShortData(ref Byte[] InBuffer, String cmd) {
            if (cmd == "X") {
                // Get Short Info (X) Type
                int total_aa_x = LocalVariable.Var_Multi.DevPanelInfo.iAA_X * 2;
                foreach (SHORT_NAME Short_CDC_Each_Type in EnumTool.EnumToList<SHORT_NAME>()) {
                    switch (Short_CDC_Each_Type) {
                        case SHORT_NAME.Key:
                            LocalVariable.VarCDCTool_Multi.Dic_ShortValue[Short_CDC_Each_Type].ListArray.Clear();
                            for (int i = 0; i < total_aa_x; i += 2) {
                                LocalVariable.VarCDCTool_Multi.Dic_ShortValue[Short_CDC_Each_Type].ListArray.Add((InBuffer[i + 0]) |
                                                                                                                 (InBuffer[i + 1] << 8));
                            }
                            break;
                        case SHORT_NAME.Max_D:
                            LocalVariable.VarCDCTool_Multi.Dic_ShortValue[Short_CDC_Each_Type].ListArray.Clear();
                            LocalVariable.VarCDCTool_Multi.Dic_ShortValue[Short_CDC_Each_Type].ListArray.AddRange(Enumerable.Repeat(0, total_aa_x).ToArray());
                            break;
                    }
                }
            }
            else if (cmd == "Y") {
                // Get Short Info (Y) Type
                int total_aa_y = LocalVariable.Var_Multi.DevPanelInfo.iAA_Y * 2;
                foreach (SHORT_NAME Short_CDC_Each_Type in EnumTool.EnumToList<SHORT_NAME>()) {
                    switch (Short_CDC_Each_Type) {
                        case SHORT_NAME.Max_RX:
                            LocalVariable.VarCDCTool_Multi.Dic_ShortValue[Short_CDC_Each_Type].ListArray.Clear();
                            for (int i = 0; i < total_aa_y; i += 2) {
                                LocalVariable.VarCDCTool_Multi.Dic_ShortValue[Short_CDC_Each_Type].ListArray.Add((InBuffer[i + 0]) |
                                                                                                                 (InBuffer[i + 1] << 8));
                            }
                            break;

                        case SHORT_NAME.Max_TX:
                            LocalVariable.VarCDCTool_Multi.Dic_ShortValue[Short_CDC_Each_Type].ListArray.Clear();
                            LocalVariable.VarCDCTool_Multi.Dic_ShortValue[Short_CDC_Each_Type].ListArray.AddRange(Enumerable.Repeat(0, total_aa_y).ToArray());
                            break;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Fills the whole active-area grid from offset 0, with X varying fastest, so one Y row of
        /// iAA_X values is contiguous. For example, with iAA_X = 3, bytes 0–5 are row 0 and bytes
        /// 6–11 are row 1. A buffer that runs out returns false and leaves the rows read so far
        /// written.
        /// </summary>
        public override bool Wifi_Decode_CDC_MutualRawData(ref Byte[] InBuffer, String cmd) {
            int buffersize = InBuffer.Length;
            int buffer_idx = 0;

            // "3X & 4Y" Version
            for (int Get_Tmp_AA_Y = 0; Get_Tmp_AA_Y < LocalVariable.Var_Multi.DevPanelInfo.iAA_Y; Get_Tmp_AA_Y++) {             // Version 6 : Must switch Y-Axis.
                for (int Get_Tmp_AA_X = 0; Get_Tmp_AA_X < LocalVariable.Var_Multi.DevPanelInfo.iAA_X; Get_Tmp_AA_X++) {
                    if (buffer_idx >= buffersize) {
                        return false; // 代表不正常
                    }
                    LocalVariable.VarCDCTool_Multi.MutualData[Get_Tmp_AA_X, Get_Tmp_AA_Y] = (short)((InBuffer[buffer_idx + 1] << 8) | (InBuffer[buffer_idx]));
                    buffer_idx += 2;
                }
            }
            return true;
        }
        /// <summary>
        /// Reads iAA_X values into SelfData[X] and then iAA_Y values into SelfData[Y], back to back
        /// from offset 0, sized by the active-area counts. For example, with iAA_X = 3 and iAA_Y =
        /// 4 it takes 14 bytes: X from bytes 0–5 and Y from bytes 6–13.
        /// </summary>
        public override bool Wifi_Decode_CDC_SelfRawData(ref Byte[] InBuffer, String cmd) {
            int buffersize = InBuffer.Length;
            int buffer_idx = 0;

            // "3X & 4Y" Version
            for (int Get_Tmp_AA_X = 0; Get_Tmp_AA_X < LocalVariable.Var_Multi.DevPanelInfo.iAA_X; Get_Tmp_AA_X++) {
                if (buffer_idx >= buffersize) {
                    return false; // 代表不正常
                }
                LocalVariable.VarCDCTool_Multi.SelfData[enSelf.X][Get_Tmp_AA_X] = (short)((InBuffer[buffer_idx + 1] << 8) | (InBuffer[buffer_idx]));
                buffer_idx += 2;
            }
            for (int Get_Tmp_AA_Y = 0; Get_Tmp_AA_Y < LocalVariable.Var_Multi.DevPanelInfo.iAA_Y; Get_Tmp_AA_Y++) {             // Version 6 : Must switch Y-Axis.
                if (buffer_idx >= buffersize) {
                    return false; // 代表不正常
                }
                LocalVariable.VarCDCTool_Multi.SelfData[enSelf.Y][Get_Tmp_AA_Y] = (short)((InBuffer[buffer_idx + 1] << 8) | (InBuffer[buffer_idx]));
                buffer_idx += 2;
            }
            return true;
        }
        /// <summary>
        /// cmd is compared case-sensitively to the plain enum names "Mutual" and "Self". Any other
        /// cmd returns true without writing.
        /// </summary>
        public override bool Wifi_Decode_CDC_KeyRawData(ref Byte[] InBuffer, String cmd) {
            int buffersize = InBuffer.Length;
            if (cmd == enCDC_DecodeType.Mutual.ToString()) {
                int Setting_Cell = LocalVariable.VarCDCTool_Multi.MutualKey.Length;
                int tmp_iOffset = 0;
                for (int iCell = 0; iCell < Setting_Cell; iCell++) {
                    if (tmp_iOffset >= buffersize) {
                        return false;
                    }
                    LocalVariable.VarCDCTool_Multi.MutualKey[iCell] = (InBuffer[tmp_iOffset + 1] << 8) + InBuffer[tmp_iOffset];
                    tmp_iOffset += 2;
                }

                // The mode comes from the currently selected CDC (V6_NowSelect_CDC), not from a
                // format field as in Decode_CDC_KeyRawData.
                if (LocalVariable.VarCDCTool_Multi.V6_NowSelect_CDC.Mutual_CDC_Name == V6_CDC_MODE_Define.CDC_Type_Mutual.Key_CDC) {
                    if (LocalVariable.VarCDCTool_Multi.Dic_ShortValue.Count == 0) {
                        return false;
                    }
                    for (int iCell = 0; iCell < LocalVariable.Var_Multi.DevPanelInfo.iKeyAmounts; iCell++) {
                        LocalVariable.VarCDCTool_Multi.Dic_ShortValue[SHORT_NAME.Key].ListArray.Add(LocalVariable.VarCDCTool_Multi.MutualKey[iCell]);
                    }
                    // The extra Max_RX value is taken from the last two bytes of the whole buffer,
                    // low byte first.
                    int tmp_GetShortData_Y = (InBuffer[buffersize - 1] << 8) + InBuffer[buffersize - 2];
                    LocalVariable.VarCDCTool_Multi.Dic_ShortValue[SHORT_NAME.Max_RX].ListArray.Add(tmp_GetShortData_Y);
                }
            }
            else if (cmd == enCDC_DecodeType.Self.ToString()) {
                int tmp_iOffset = 0;
                // As in the format-driven decoder, the enSelf arrays are filled in enum order and
                // the offset runs on across them.
                foreach (enSelf SelfData in EnumTool.EnumToList<enSelf>()) {
                    int SettingCell = LocalVariable.VarCDCTool_Multi.SelfKey[SelfData].Length;
                    for (int iCell = 0; iCell < SettingCell; iCell++) {
                        if (tmp_iOffset >= buffersize) {
                            return false;
                        }
                        LocalVariable.VarCDCTool_Multi.SelfKey[SelfData][iCell] = (InBuffer[tmp_iOffset + 1] << 8) + InBuffer[tmp_iOffset];
                        tmp_iOffset += 2;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// cmd is "a;b" in decimal, where a is the TX count and b the RX count. Values are read
        /// from offset 0 and routed to the TX list until it holds a entries, then to the RX list
        /// until it holds b.
        /// </summary>
        public override bool Wifi_Decode_CDC_PenRawData(ref Byte[] InBuffer, String cmd) {
            Console.WriteLine("cmd: {0}", cmd);
            int Data_0_Idx = Convert.ToInt32(cmd.Split(';')[0]);
            int Data_Last_Idx = Convert.ToInt32(cmd.Split(';')[1]);

            // Total values to read is TX plus RX. For example, cmd "3;4" reads 7 values, which is
            // 14 bytes.
            int Get_Data_Number = Data_Last_Idx + Data_0_Idx;

            int idx = 0;
            int SumIdx = 0;
            while (SumIdx < Get_Data_Number) {
                short tmp_Data = (short)(InBuffer[idx] | InBuffer[idx + 1] << 8);
                if (LocalVariable.VarCDCTool_Multi.Orig_PenData[enPenCDC.Pen_TX].Count < Data_0_Idx) {
                    LocalVariable.VarCDCTool_Multi.Orig_PenData[enPenCDC.Pen_TX].Add(tmp_Data);
                }
                else if (LocalVariable.VarCDCTool_Multi.Orig_PenData[enPenCDC.Pen_RX].Count < Data_Last_Idx) {
                    LocalVariable.VarCDCTool_Multi.Orig_PenData[enPenCDC.Pen_RX].Add(tmp_Data);
                }
                SumIdx++;
                idx += 2;
            }
            return true;
        }
    }
}
