/*
 * Tests the helpers the touch decoders use: a CRC, range and array utilities, DataTable
 * conversions, command formatting, replay of a recorded text log, the logger's file naming, a V3
 * format pattern and the reading of bridge settings from an INI file. The log tests write a temp
 * file, index its frame tags with Capture_All_TagID into a _FileEmployee's ID_Table, and then read
 * single frames back by their ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using CommonExt;
using ThirdPartyTools;
using Xunit;

namespace Program.Tests
{
    // The helpers the touch decoders rest on: 021's CRC and array rules, the DataTable
    // conversions, and 011's replay of a recorded log and bridge settings.
    public class TouchHelperTests
    {
        /// <summary>
        /// The nine ASCII digits are the usual CRC check input.
        /// </summary>
        static readonly byte[] Check = Encoding.ASCII.GetBytes("123456789");

        [Fact]
        public void Crc_ReflectedCcittOverARange_GivesTheKermitCheckValue()
        {
            var crc = new CRC_CCITT();
            crc.Update_Range(Check, 0, 9, 0x8408);
            Assert.Equal(0x2189u, crc.GetDigest());

            // Update_Addr takes an exclusive end address; the bytes around the range are left out
            var padded = new byte[12];
            Array.Copy(Check, 0, padded, 2, 9);
            // Init resets the digest, so the second result is computed from scratch and not on top
            // of the first.
            crc.Init();
            // The end address 11 is exclusive, so bytes 2 through 10 are read: the nine digits
            // without the zero padding at 0, 1 and 11.
            crc.Update_Addr(padded, 2, 11, 0x8408);
            Assert.Equal(0x2189u, crc.GetDigest());
        }

        [Fact]
        public void Crc_RangeEndingPastTheData_FailsInsteadOfLeavingThePreviousDigest()
        {
            var crc = new CRC_CCITT();
            crc.Update_Range(Check, 0, 9, 0x8408);

            Assert.Throws<IndexOutOfRangeException>(() => crc.Update_Range(Check, 0, 10, 0x8408));
            // With the exclusive end 10, Update_Addr reads indexes 0 to 9. Index 9 is past the
            // nine bytes, so this throws as well.
            Assert.Throws<IndexOutOfRangeException>(() => crc.Update_Addr(Check, 0, 10, 0x8408));
        }

        [Fact]
        public void NumberInRange_IncludesBothLimitsInEitherOrder()
        {
            // A range with equal limits holds exactly that one value.
            Assert.True(64.NumberInRange(64, 64));
            Assert.False(65.NumberInRange(64, 64));
            Assert.True(33.NumberInRange(0, 33));
            Assert.True(33.NumberInRange(33, 0));
            Assert.False(34.NumberInRange(33, 0));
        }

        [Fact]
        public void ConvertListTo2DArray_IndexesColumnThenRowAndRejectsAWrongCount()
        {
            // Element i goes to [i % 3, i / 3], so 4, at index 3, lands in [0,1]. Transposing
            // gives the row-major view {1,2,3},{4,5,6}.
            int[,] grid = ArrayTool.ConvertListTo2DArray(new List<int> { 1, 2, 3, 4, 5, 6 }, 3, 2);
            Assert.Equal(new int[,] { { 1, 4 }, { 2, 5 }, { 3, 6 } }, grid);
            Assert.Equal(new int[,] { { 1, 2, 3 }, { 4, 5, 6 } }, ArrayTool.TransposeMatrix(grid));

            // Two items cannot fill 3 x 2 cells, so the conversion throws instead of padding.
            Assert.Throws<ArgumentException>(() => ArrayTool.ConvertListTo2DArray(new List<int> { 1, 2 }, 3, 2));
        }

        /// <summary>
        /// Value is nullable so the tests can check that an empty value becomes DBNull and comes
        /// back as null.
        /// </summary>
        public class Reading
        {
            public string Name { get; set; }
            public int? Value { get; set; }
        }

        public class Channel
        {
            public string Name { get; set; }
            public int Value { get; set; }
        }

        [Fact]
        public void DataTable_RoundTripsAListAndLeavesNullCellsAtTheDefault()
        {
            var rows = new List<Reading> { new Reading { Name = "X0", Value = 5 }, new Reading { Name = "X1", Value = null } };

            DataTable table = DataTable_List_Interchange.ToDataTable(rows);
            // The int? property gives an int column, and its null becomes DBNull in the cell.
            Assert.Equal(typeof(int), table.Columns["Value"].DataType);
            Assert.Equal(DBNull.Value, table.Rows[1]["Value"]);

            List<Reading> back = table.DataTableToList<Reading>();
            Assert.Equal(new[] { "X0", "X1" }, back.ConvertAll(r => r.Name));
            Assert.Equal(5, back[0].Value);
            Assert.Null(back[1].Value);

            DataTable viaExtension = new[] { new Channel { Name = "Y", Value = 7 } }.ListToDataTable();
            Assert.Equal(7, viaExtension.Rows[0]["Value"]);
            // The test expects the new row to be in the Unchanged state.
            Assert.Equal(DataRowState.Unchanged, viaExtension.Rows[0].RowState);
        }

        [Fact]
        public void ListToDataTable_TakesANullableProperty()
        {
            DataTable table = new[] { new Reading { Name = "X0", Value = 5 }, new Reading { Name = "X1", Value = null } }.ListToDataTable();
            Assert.Equal(typeof(int), table.Columns["Value"].DataType);
            Assert.Equal(5, table.Rows[0]["Value"]);
            Assert.Equal(DBNull.Value, table.Rows[1]["Value"]);
        }

        [Fact]
        public void StringToByteArray_SkipsTheSpacesBetweenBytePairs()
        {
            byte[] data = ArrayTool.StringToByteArray("1A 2B 3C");
            // Only three bytes are parsed, yet the result here is 64 bytes long with the rest
            // zero.
            Assert.Equal(64, data.Length);
            Assert.Equal(new byte[] { 0x1A, 0x2B, 0x3C, 0 }, new ArraySegment<byte>(data, 0, 4));
        }

        [Fact]
        public void SendCMD_Format_KeepsACommaAfterAnArray()
        {
            var common = new MultiCommon_VAR();
            // The byte array is spread into one hex item per byte, the int 3 becomes 0x03, and the
            // string is added as it is.
            Assert.Equal("0x01,0x02,0x03,A", common.SendCMD_Format(new byte[] { 1, 2 }, 3, "A"));
            Assert.Equal("0x10,0x20,0x05", common.SendCMD_Format(new[] { 0x10, 0x20 }, (byte)5));
        }

        static string WriteLog(string text)
        {
            string file = Path.Combine(Path.GetTempPath(), "touchlog_" + Path.GetRandomFileName() + ".txt");
            // The test text uses \n, and this turns every line end into \r\n before writing.
            File.WriteAllText(file, text.Replace("\n", "\r\n"));
            return file;
        }

        /// <summary>
        /// Each frame starts with a #id@time tag line, and each block within it with a [NAME: line
        /// followed by comma-ended values. Frame 2 has no SC-X block and no pen blocks, and frame 3
        /// holds a single MC value.
        /// </summary>
        const string RecordedLog =
            "ITS recorded log\n" +
            "#1@10ms\n[MC:\n1,2,3,\n-4,5,6,\n[SC-X:\n7,8,9,\n[PEN-X:\n11,12,\n[DMSG-PEN:\n1A,FFFF,\n" +
            "#2@20ms\n[MC:\n10,20,30,\n40,50,60,\n[SC-Y:\n-1,-2,\n[KEY-MC:\n99,\n" +
            "#3@30ms\n[MC:\n0,\n";

        [Fact]
        public void ParseLog_ReplaysEachFrameOfARecordedLog()
        {
            string file = WriteLog(RecordedLog);
            var log = new ParseLog();
            var employee = new _FileEmployee { FileName = file };
            log.Capture_All_TagID(file, ref employee.ID_Table);
            // Frame IDs are the keys, in the order their tags appear.
            Assert.Equal(new long[] { 1, 2, 3 }, new List<long>(employee.ID_Table.Keys).ToArray());

            var frame = new ParseLog._CDC_Datas();
            // The same frame object is reused for frame 2 and then frame 1. Frame 1's results show
            // that each call replaces the arrays and does not append to them.
            Assert.True(log.Transfer_CDC(employee, 2, ref frame));
            // The two MC lines of frame 2 are joined into one six-value array.
            Assert.Equal(new short[] { 10, 20, 30, 40, 50, 60 }, frame.CDC);
            Assert.Equal(new short[] { -1, -2 }, frame.Self_Y);
            Assert.Equal(new short[] { 99 }, frame.Key_MC);
            Assert.Empty(frame.Self_X);

            Assert.True(log.Transfer_CDC(employee, 1, ref frame));
            Assert.Equal(new short[] { 1, 2, 3, -4, 5, 6 }, frame.CDC);
            Assert.Equal(new short[] { 7, 8, 9 }, frame.Self_X);

            Assert.True(log.Transfer_PenCDC(employee, 1, out var penX, out var penY, out var dmsg));
            Assert.Equal(new short[] { 11, 12 }, penX);
            // DMSG values are hex, so 1A is 26 and FFFF as a short is -1.
            Assert.Equal(new short[] { 0x1A, -1 }, dmsg);

            // An unknown ID returns false and leaves CDC empty instead of keeping frame 1's data.
            Assert.False(log.Transfer_CDC(employee, 7, ref frame));
            Assert.Empty(frame.CDC);
        }

        [Fact]
        public void ParseLog_PaintingFrameCollectsTheHexBytesOfEveryTagOfTheFrame()
        {
            string file = WriteLog("#5@1ms\nPaint\n00,1F,FF,\n#5@2ms\nPaint\n7E,\n#6@3ms\nPaint\n01,\n");
            var log = new ParseLog();
            var employee = new _FileEmployee { FileName = file };
            log.Capture_All_TagID(file, ref employee.ID_Table);

            Assert.True(log.Transfer_Painting(employee, 5, out var paint));
            // ID 5 has two tags, and the bytes of both are joined in file order. Frame 6's byte 01
            // is not included.
            Assert.Equal(new byte[] { 0x00, 0x1F, 0xFF, 0x7E }, paint);
            Assert.False(log.Transfer_Painting(employee, 9, out paint));
        }

        [Fact]
        public void ParseLog_PaintingFrameIsReadFromALogWithAByteOrderMark()
        {
            string file = Path.Combine(Path.GetTempPath(), "touchlog_" + Path.GetRandomFileName() + ".txt");
            // UTF8Encoding(true) writes a byte order mark ahead of the first tag. Frame 6, after
            // it, must still be found at its recorded position.
            File.WriteAllText(file, "#5@1ms\r\nPaint\r\n00,1F,\r\n#6@2ms\r\nPaint\r\n7E,\r\n", new UTF8Encoding(true));
            var log = new ParseLog();
            var employee = new _FileEmployee { FileName = file };
            log.Capture_All_TagID(file, ref employee.ID_Table);

            Assert.True(log.Transfer_Painting(employee, 6, out var paint));
            Assert.Equal(new byte[] { 0x7E }, paint);
        }

        [Fact]
        public void ParseLog_EndTagPositionIsTheNextFrameTagPastTheReaderBuffer()
        {
            // The 1500-character line makes frame 1 longer than the reader buffer named in the
            // test, so the next tag is found only after more than one buffer fill.
            string file = WriteLog("ITS recorded log\n#1@10ms\n[MC:\n" + new string('1', 1500) + "\n#2@20ms\n[MC:\n0,\n");
            var log = new ParseLog();
            var employee = new _FileEmployee { FileName = file };
            log.Capture_All_TagID(file, ref employee.ID_Table);

            var lines = new List<string>();
            Assert.True(log.SeekReadFileRange_EndTag_1(file, employee.ID_Table[1][0].Position, "#1@", "#2@", out long end, ref lines));
            // The three lines are frame 1's tag line, its [MC: line and the long value line.
            Assert.Equal(3, lines.Count);
            // The returned end must equal the position Capture_All_TagID recorded for frame 2's
            // tag.
            Assert.Equal(employee.ID_Table[2][0].Position, end);
        }

        [Fact]
        public void LogCtrl_TwoLoggersOfOneFolderInOneSecondEachKeepTheirOwnFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "itslog_" + Path.GetRandomFileName());
            var first = new Log_Ctrl(true, dir, false);
            var second = new Log_Ctrl(true, dir, false);
            first.Write("first");
            second.Write("second");
            first.CloseFile();
            second.CloseFile();

            var texts = new List<string>();
            // Appending \x and taking the folder name gives dir where the backslash is the path
            // separator, and the temp folder that holds dir where it is not. Either way, that is
            // where the log files are looked for.
            foreach (string f in Directory.GetFiles(Path.GetDirectoryName(dir + "\\x"), "*ITS_Log_*"))
                texts.Add(File.ReadAllText(f));
            // Sorting makes the check independent of the order in which the two files are listed.
            texts.Sort();
            Assert.Equal(new[] { "first", "second" }, texts);
        }

        [Fact]
        public void V3Format_DataStartFieldMatchesItsPattern()
        {
            // After the trailing ';' is trimmed, the fourth ':'-separated field is the data-start
            // field, which DATA_RANGE must match with 6 in its first group.
            string field = DecodeFormat.V3CDC_RawData.Format.TrimEnd(';').Split(':')[3];
            Match m = Regex.Match(field, DecodeFormat.V3CDC_RawData.DATA_RANGE);
            Assert.True(m.Success);
            Assert.Equal("6", m.Groups[1].Value);
        }

        [Fact]
        public void BridgeSetting_ReadsHexAddressesAndVoltagesFromTheSettingIni()
        {
            string ini = Path.Combine(Path.GetTempPath(), "bridge_" + Path.GetRandomFileName() + ".ini");
            // The spaces around '=' in the address line must not stop it from being read. Keys the
            // file leaves out take their default values below.
            File.WriteAllText(ini, "[Setting_Bridge]\r\nI2C_Addr = 2A\r\nVDDIO=V180\r\nI2C_RepeatStart=True\r\n");

            MultiBridge_VAR bridge = new Read_BridgeSetting(new INI_Tool(ini)).m_bridge_var;
            // 2A is read as hex, so the address is 42 (0x2A).
            Assert.Equal(0x2A, bridge.iI2CAddress);
            Assert.Equal(0xAA, bridge.iSPIHeader);
            // V180 gives the number 180.
            Assert.Equal(180, bridge.VDDIO_CMD);
            Assert.True(bridge.bRepeatStart);
            Assert.Equal(64, bridge.I2CReadLength);
            Assert.Equal((byte)Bridge_CLK.C400KHz, bridge.byI2CClock_CM);
        }
    }
}
