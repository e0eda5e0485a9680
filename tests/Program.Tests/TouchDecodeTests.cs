/*
 * Decodes touch-panel packets straight through the decoder classes. Panel builds a small
 * NotStaticVar whose arrays the decoders write into. Packet makes a 64-byte HID packet of 16-bit
 * values. Each test passes a format string and checks which cells, self channels, keys or pen
 * slots were filled. The DecodeMethod_V3/V6 methods take single packets, and the Parse_* methods
 * take several 64-byte packets joined in one list. The PacketCore tests check how the decode type
 * and the Wi-Fi switch, both held in shared state, decide the result.
 */
using CommonExt;
using CyveNex;
using Xunit;

namespace Program.Tests
{
    // Touch-panel packets (014 CyveNex over 011 CommonExt) decoded into the panel tables, the way
    // PacketCore hands a received HID packet to DecodeMethod_V3 / V6 with its format string.
    public class TouchDecodeTests
    {
        // V3 header fields: field 2 gives the offset of the row byte, field 3 of the column byte,
        // field 4 of the data.
        const string V3Head = "0x03,0:0x0A,2:Y,4:X,5:DATA,6;";
        // V6 formats carry their data fields after the first ';'.
        const string V6Head = "0x03,0;";

        /// <summary>
        /// The AA size and self channel counts are both x by y. MutualData is indexed [x, y], so
        /// the first index is the column. A test that needs a key row or key arrays enlarges or
        /// adds them after this call.
        /// </summary>
        static NotStaticVar Panel(int x, int y)
        {
            var v = new NotStaticVar();
            v.Var_Multi.DevPanelInfo = new Panel_Info { iAA_X = x, iAA_Y = y, iSelf_Channel_X = x, iSelf_Channel_Y = y, iAA_Mutual_Points = x * y };
            v.VarCDCTool_Multi.MutualData = new int[x, y];
            v.VarCDCTool_Multi.SelfData[enSelf.X] = new int[x];
            v.VarCDCTool_Multi.SelfData[enSelf.Y] = new int[y];
            return v;
        }

        // Little-endian 16-bit values from byte 'at' of a 64-byte packet.
        static byte[] Packet(int at, params int[] values)
        {
            // Bytes not written stay zero, so header fields the caller does not set read as 0. A
            // negative value keeps its low 16 bits, for example -2 becomes FE FF. More values than
            // fit in 64 bytes throw.
            var buf = new byte[64];
            foreach (int value in values)
            {
                buf[at++] = (byte)value;
                buf[at++] = (byte)(value >> 8);
            }
            return buf;
        }

        [Fact]
        public void V3_MutualPacket_FillsCellsFromItsStartAndWrapsRows()
        {
            var v = Panel(3, 2);
            var buf = Packet(6, 100, -2, 3, 400, -500);
            // With V3Head, byte 4 is the Y start and byte 5 the X start, so decoding starts at
            // cell [1, 0].
            buf[4] = 0;   // row
            buf[5] = 1;   // column
            Assert.True(new DecodeMethod_V3(ref v).Decode_CDC_MutualRawData(2 + 2 * 5, buf,
                V3Head + "DATA_RESOLUTION_MUTUAL,_16_Bits:CDC_SIGNED_MUTUAL,_Signed"));

            // 100 goes to [1,0] and -2 to [2,0]. The row then wraps to column 0 of row 1 for 3,
            // 400 and -500. Signed 16-bit decoding keeps -2 and -500 negative, and cell [0,0] is
            // never written.
            Assert.Equal(new int[,] { { 0, 3 }, { 100, 400 }, { -2, -500 } }, v.VarCDCTool_Multi.MutualData);
        }

        [Fact]
        public void V3_SelfPacket_RunsFromXIntoYAndKeepsUnsignedValues()
        {
            var v = Panel(3, 2);
            // The five values fill the three X channels first and then the two Y channels. With
            // the Unsigned format, 0xFFFF reads as 65535, not -1.
            var buf = Packet(6, 1, 2, 0xFFFF, 4, 5);
            Assert.True(new DecodeMethod_V3(ref v).Decode_CDC_SelfRawData(7, buf,
                V3Head + "DATA_RESOLUTION_SELF,_16_Bits:CDC_SIGNED_SELF,_Unsigned"));

            Assert.Equal(new[] { 1, 2, 65535 }, v.VarCDCTool_Multi.SelfData[enSelf.X]);
            Assert.Equal(new[] { 4, 5 }, v.VarCDCTool_Multi.SelfData[enSelf.Y]);
        }

        [Fact]
        public void V3_KeyPacket_HidCdcCountFieldGivesHalfMinusOneKeys()
        {
            var v = Panel(3, 2);
            v.VarCDCTool_Multi.MutualKey = new int[5];
            var buf = Packet(6, 7, 8, 9, 10, 11);
            // count 0x0A over HID_CDC is 10 / 2 - 1 = 4 keys; the fifth slot stays empty
            Assert.True(new DecodeMethod_V3(ref v).Decode_CDC_KeyRawData(0, buf,
                V3Head + "DATA_RESOLUTION_MUTUAL,_16_Bits:CDC_SIGNED_MUTUAL,_Signed:STDEVICETYPE,HID_CDC"));

            Assert.Equal(new[] { 7, 8, 9, 10, 0 }, v.VarCDCTool_Multi.MutualKey);
        }

        [Fact]
        public void V6_MutualPacket_StartsAtItsAddressAndRejectsOneOutsideTheArea()
        {
            var v = Panel(3, 2);
            var dec = new DecodeMethod_V6(ref v);
            // A single decoder instance is reused below, so the second call works on the data the
            // first call left.
            string format = V6Head + string.Format(DecodeFormat.CDC_RawData.Format, 15, 16);
            var buf = Packet(6, 11, 12, 13, 14, 15);
            buf[2] = 1;   // X address, low byte
            Assert.True(dec.Decode_CDC_MutualRawData(0, buf, format));
            // The X address of 1 and Y address of 0 put 11 at [1,0] and 12 at [2,0], and 13, 14,
            // 15 wrap into row 1.
            Assert.Equal(new int[,] { { 0, 13 }, { 11, 14 }, { 12, 15 } }, v.VarCDCTool_Multi.MutualData);

            var outside = Packet(6, 99);
            outside[2] = 4;
            // An X address of 4 is past the three columns, so the call returns false. [1,0] still
            // holds 11, which shows the rejected packet wrote nothing.
            Assert.False(dec.Decode_CDC_MutualRawData(0, outside, format));
            Assert.Equal(11, v.VarCDCTool_Multi.MutualData[1, 0]);
        }

        [Fact]
        public void V6_SelfPacket_PutsValuesPastTheXChannelsIntoY()
        {
            var v = Panel(3, 2);
            // Of the five values, 21 to 23 fill X and 24 and 25 spill over into Y.
            Assert.True(new DecodeMethod_V6(ref v).Decode_CDC_SelfRawData(0, Packet(6, 21, 22, 23, 24, 25),
                V6Head + string.Format(DecodeFormat.CDC_RawData.Format, 15, 16)));

            Assert.Equal(new[] { 21, 22, 23 }, v.VarCDCTool_Multi.SelfData[enSelf.X]);
            Assert.Equal(new[] { 24, 25 }, v.VarCDCTool_Multi.SelfData[enSelf.Y]);
        }

        [Fact]
        public void V6_MutualKeyCdcPacket_FillsKeysAndFeedsTheShortTest()
        {
            var v = Panel(3, 2);
            // Only two keys count for the short test, so the Key list below gets 31 and 32 while
            // MutualKey, sized 3, also gets 33.
            v.Var_Multi.DevPanelInfo.iKeyAmounts = 2;
            v.VarCDCTool_Multi.MutualKey = new int[3];
            // three keys, then the Max_RX word in the last two bytes of the range
            Assert.True(new DecodeMethod_V6(ref v).Decode_CDC_KeyRawData(0, Packet(6, 31, 32, 33, 0x0102),
                V6Head + string.Format(DecodeFormat.CDC_KeyRawData.Format, 13, "Mutual", "Key_CDC")));

            Assert.Equal(new[] { 31, 32, 33 }, v.VarCDCTool_Multi.MutualKey);
            Assert.Equal(new[] { 31, 32 }, v.VarCDCTool_Multi.Dic_ShortValue[SHORT_NAME.Key].ListArray);
            // 0x0102 is stored by Packet as 02 01, so reading the word back little-endian gives
            // the value that was written.
            Assert.Equal(new[] { 0x0102 }, v.VarCDCTool_Multi.Dic_ShortValue[SHORT_NAME.Max_RX].ListArray);
        }

        [Fact]
        public void V6_SelfKeyPacket_FillsXKeysThenYKeys()
        {
            var v = Panel(3, 2);
            // The arrays' sizes set the split: two values go to X and the third goes to Y.
            v.VarCDCTool_Multi.SelfKey[enSelf.X] = new int[2];
            v.VarCDCTool_Multi.SelfKey[enSelf.Y] = new int[1];
            Assert.True(new DecodeMethod_V6(ref v).Decode_CDC_KeyRawData(0, Packet(6, 41, 42, 43),
                V6Head + string.Format(DecodeFormat.CDC_KeyRawData.Format, 11, "Self", "Key_CDC")));

            Assert.Equal(new[] { 41, 42 }, v.VarCDCTool_Multi.SelfKey[enSelf.X]);
            Assert.Equal(new[] { 43 }, v.VarCDCTool_Multi.SelfKey[enSelf.Y]);
        }

        [Fact]
        public void V6_PenPacket_FillsTxThenRxUpToTheFrameSize()
        {
            var v = Panel(3, 2);
            // SIZE,2,1: two TX values and one RX value make a frame; the fourth value is dropped
            Assert.True(new DecodeMethod_V6(ref v).Decode_CDC_PenRawData(0, Packet(6, 51, 52, -53, 54),
                V6Head + string.Format(DecodeFormat.CDC_PenRawData.Format, 13, 14, 2, 1)));

            Assert.Equal(new short[] { 51, 52 }, v.VarCDCTool_Multi.Orig_PenData[enPenCDC.Pen_TX]);
            // The RX value stays negative because pen data is kept as signed 16-bit shorts.
            Assert.Equal(new short[] { -53 }, v.VarCDCTool_Multi.Orig_PenData[enPenCDC.Pen_RX]);
        }

        [Fact]
        public void FuncDecode_MutualFrame_TakesEachPacketsOwnStartCell()
        {
            var v = Panel(3, 2);
            // two 64-byte packets; length 0x08 leaves three 16-bit values in each
            var frame = new System.Collections.Generic.List<byte>();
            var first = Packet(6, 10, 20, 30);
            var second = Packet(6, 40, 50, 60);
            // Byte 4 of the second packet is 1, so its values go to row 1 and do not continue
            // after the first packet's values.
            second[4] = 1;   // row of the second packet
            frame.AddRange(first);
            frame.AddRange(second);
            Assert.True(new DecodeMethod_V3(ref v).Parse_CDC_MutualRawData(frame,
                "0x03,0:0x08,2:X,4:Y,5:DATA,6;DATA_RESOLUTION_MUTUAL,_16_Bits:CDC_SIGNED_MUTUAL,_Signed:DECODECUTS,2"));

            // Each packet's three values fill one row of the 3-column area, 10 to 30 in row 0 and
            // 40 to 60 in row 1.
            Assert.Equal(new int[,] { { 10, 40 }, { 20, 50 }, { 30, 60 } }, v.VarCDCTool_Multi.MutualData);
        }

        [Fact]
        public void FuncDecode_OpenFrame_EndsAtTheKeyRowAndRejectsAStartPastTheArea()
        {
            var v = Panel(3, 2);
            // The key mode and a third row in MutualData give the area a key row beyond the
            // panel's two rows.
            v.Var_Multi.DevPanelInfo.g_KeyInfo = new Key_Prototype(enKey_Mode.HW_Key_1, null);
            v.VarCDCTool_Multi.MutualData = new int[3, 3];
            const string format = "0x03,0:0x08,2:X,4:Y,5:DATA,6;DECODECUTS,2";
            // the first packet fills the whole area; the second cut must not reach the key row
            var frame = new System.Collections.Generic.List<byte>(Packet(6, 1, 2, 3, 4, 5, 6));
            frame.AddRange(Packet(6, 7, 8, 9));
            Assert.True(new DecodeMethod_V3(ref v).Parse_NewOpen_Data_HID(frame, format));
            // Rows 0 and 1 get 1 to 6, while 7, 8 and 9 appear nowhere and the third row stays
            // zero.
            Assert.Equal(new int[,] { { 1, 4, 0 }, { 2, 5, 0 }, { 3, 6, 0 } }, v.VarCDCTool_Multi.MutualData);

            var outside = Packet(6, 99);
            outside[4] = 3;   // column 3 of a 3-column area
            // A fresh decoder gets a one-packet frame whose start byte points past the last
            // column, and the parse returns false.
            Assert.False(new DecodeMethod_V3(ref v).Parse_NewOpen_Data_HID(new System.Collections.Generic.List<byte>(outside), format));
        }

        [Fact]
        public void FuncDecode_SelfFrame_EndsWhenThePacketsRunOut()
        {
            var v = Panel(3, 2);
            // length 0x0C gives five 16-bit values a packet; DECODECUTS says two packets, one came
            var frame = new System.Collections.Generic.List<byte>(Packet(6, 1, 2, 3, 4, 5));
            // The parse still returns true with only one of the two cuts present. Its five values
            // fill X with 1 to 3 and Y with 4 and 5.
            Assert.True(new DecodeMethod_V3(ref v).Parse_CDC_SelfRawData(frame,
                "0x03,0:0x0C,2:TYPE,2:INDEX,3:DATA,6;DATA_RESOLUTION_SELF,_16_Bits:CDC_SIGNED_SELF,_Signed:DECODECUTS,2"));

            Assert.Equal(new[] { 1, 2, 3 }, v.VarCDCTool_Multi.SelfData[enSelf.X]);
            Assert.Equal(new[] { 4, 5 }, v.VarCDCTool_Multi.SelfData[enSelf.Y]);
        }

        [Fact]
        public void PacketCore_WifiFrame_GoesToTheDecoderOfTheCurrentDecodeType()
        {
            var v = Panel(2, 2);
            var core = new PacketCore(0, null, ref v) { _DecodeMethod = new DecodeMethod_V6(ref v) };
            byte[] data = { 1, 0, 2, 0, 3, 0, 4, 0 };

            // The decode type is set on v after construction, and core acts on it, so core and the
            // decoder read the same state object.
            v.VarThread_Multi.Data_Decode_Type.DECODE_TYPE = enDECODE_TYPE.DECODE_CDC_MUTUAL_RAW_DATA;
            Assert.True(core.Wifi_Decode_Data(ref data, ""));
            // Bytes 1 0, 2 0, 3 0, 4 0 are the values 1 to 4, laid into the 2x2 area X-first: 1
            // and 2 in row 0, 3 and 4 in row 1.
            Assert.Equal(new int[,] { { 1, 3 }, { 2, 4 } }, v.VarCDCTool_Multi.MutualData);

            v.VarThread_Multi.Data_Decode_Type.DECODE_TYPE = enDECODE_TYPE.DECODE_CDC_OPEN;
            // The same data under the open decode type gives false.
            Assert.False(core.Wifi_Decode_Data(ref data, ""));
        }

        [Fact]
        public void PacketCore_Script_FailsWhenTheWifiSendFails()
        {
            var v = Panel(2, 2);
            var core = new PacketCore(0, null, ref v);
            // Wi-Fi chosen but no link: the 0xA3 command cannot go out
            var script = new string[2, 2] { { "W_HID", "0x03,0xA3,0x00,0x00,0x00,0x00" }, { null, null } };
            // useWifi is static and shared by every PacketCore, so the finally block always turns
            // it back off for the other tests.
            Wifi_Var.useWifi = true;
            try
            {
                Assert.False(core.vbDecode(1, script));
            }
            finally
            {
                Wifi_Var.useWifi = false;
            }
        }

        [Fact]
        public void PacketCore_Script_FailsOnAFeatureReadOfAnUndefinedReport()
        {
            var v = Panel(2, 2);
            var core = new PacketCore(0, null, ref v);
            // report 0x0D is not one of the device's feature reports, so nothing is read
            var script = new string[2, 2] { { "Delay_Query", "0x0D,0:0x40,2;0xA6,2" }, { null, null } };
            Assert.False(core.vbDecode(1, script));
        }
    }
}
