/*
 * Parses a text log whose frames begin with header lines such as "#12@345ms" (frame 12).
 * Capture_All_TagID runs first and maps each frame number to the character offsets of its header
 * lines. The Transfer_ methods look a frame up through JudgeTagID, read its lines from that offset
 * into the shared OneFrameBuff, and turn bracketed sections into number lists with ParseRawBuff.
 * Each Transfer_ call that finds its frame replaces OneFrameBuff.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Reflection;

namespace CommonExt
{
    // ID位置記錄集合
    using ID_Position_List = System.Collections.Generic.List<ID_Position>;

    public class ParseLog
    {
        /// <summary>
        /// Parsed sections of one frame, one list per section; Transfer_CDC fills every list except
        /// PEN_DMSG.
        /// </summary>
        public struct _CDC_Datas
        {
            public List<Int16> CDC;
            public List<Int16> Self_X;
            public List<Int16> Self_LK_X;
            public List<Int16> Self_Y;
            public List<Int16> Self_LK_Y;
            public List<Int16> DMsg;
            public List<Int16> Key_MC;
            public List<Int16> Key_SC_X;
            public List<Int16> Key_SC_Y;
            public List<Int16> PEN_CDC_X;
            public List<Int16> PEN_CDC_Y;
            public List<Int16> PEN_DMSG;
        }

        /// <summary>
        /// The property hands out this list itself, so a caller holding it keeps the old list once
        /// a later Transfer_ call replaces the field.
        /// </summary>
        private List<string> _OneFrameBuff = new List<string>();
        public List<string> OneFrameBuff { get { return this._OneFrameBuff; } }

        /// <summary>
        /// 尋訪 TagID 紀錄
        /// </summary>
        public void Capture_All_TagID(string FileName, ref Dictionary<long, ID_Position_List> ID_Table)
        {
            // A given dictionary is cleared and reused, so entries from an earlier file are
            // dropped, not merged.
            if (ID_Table == null) ID_Table = new Dictionary<long, ID_Position_List>();
            else ID_Table.Clear();

            StringBuilder str_build = new StringBuilder();
            using (StreamReader SR = new StreamReader(FileName))
            {
                // Counts every character read so far, line ends included, so once a line is taken,
                // tmp minus its length is where that line began.
                long tmp = 0;
                bool check_bypass = false;
                // Reads one character at a time so the count includes the '\r' and '\n' characters
                // that ReadLine would hide.
                while (SR.Peek() >= 0)
                {
                    Int32 c = SR.Read();
                    str_build.Append((char)c);

                    if (c == '\n')
                        check_bypass = true;

                    // A line is handled only when its '\n' arrives, so text after the last '\n' is
                    // never indexed.
                    if (check_bypass)
                    {
                        // Example: for "#1@0ms\n[MC:\n#2@5ms\n" the lines have 7, 5 and 7
                        // characters, tmp becomes 7, 12 and 19, and the two headers get offsets 0
                        // and 12.
                        tmp += str_build.Length;
                        check_bypass = false;

                        string iStr = str_build.ToString();
                        str_build.Clear();

                        // Only lines starting with '#', digits, '@', digits and "ms" are recorded;
                        // other lines just advance tmp.
                        if (!Regex.IsMatch(iStr, @"^#[0-9]+@[0-9]+ms"))
                        {
                            continue;
                        }

                        long iFrame = long.Parse(Regex.Match(iStr, @"^#([0-9]+)@([0-9]+)ms").Groups[1].Value);

                        // A frame number seen again gets another entry in file order, so the first
                        // element is its earliest header.
                        if (ID_Table.ContainsKey(iFrame))
                        {
                            ID_Table[iFrame].Add(new ID_Position(tmp - iStr.Length, iStr));
                        }
                        else
                        {
                            ID_Table.Add(iFrame, new List<ID_Position>() { new ID_Position(tmp - iStr.Length, iStr) });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 讀取特定範圍檔案
        /// </summary>
        public bool SeekReadFileRange_EndTag_1(string FileName, long StartPosition, string StartTag, string EndTag, out long EndTagPosition, ref List<string> outList)
        {
            EndTagPosition = 0;

            try
            {
                using (StreamReader SR = new StreamReader(FileName))
                {
                    // The offsets from Capture_All_TagID count characters while this seek counts
                    // bytes; the two agree when every character in the file takes one byte.
                    if (StartPosition != 0)
                    {
                        LineCntShift_1(SR, StartPosition);
                        EndTagPosition = StartPosition;
                    }

                    if (outList == null)
                        outList = new List<string>();
                    else
                        outList.Clear();

                    String line = "";
                    // An empty or null StartTag collects from the first line. Otherwise lines are
                    // skipped until one matches StartTag as a regex, and collecting never switches
                    // off again.
                    bool isPass = String.IsNullOrEmpty(StartTag);
                    long tmp = 0;
                    long newTmp = 0;
                    long charCnt = 0;

                    // ReadLineCnt_1 replaces ReadLine because it counts the characters it
                    // consumes, and the stop position is derived from that count.
                    while ((line = ReadLineCnt_1(SR, ref charCnt)) != null)
                    {
                        // charCnt counts the characters read since StartPosition, line ends
                        // included, so StartPosition + charCnt is where the next line starts.
                        newTmp = StartPosition + charCnt + 1;

                        if(!isPass) isPass |= Regex.IsMatch(line, StartTag);

                        if (!isPass) continue;
                        else
                        {
                            // A collected header numbered above EndTag's also stops the read, e.g.
                            // "#5@..." with EndTag "#4@".
                            if (line.StartsWith("#")) // Plot1 開頭會有多
                            {
                                // Takes the text before the first '@' with every '#' removed, so
                                // "#4@" gives 4; Convert.ToInt32 throws FormatException when that
                                // text is not a number.
                                int newIdx = Convert.ToInt32(EndTag.Replace("#", "").Split('@')[0]);
                                int oldIdx = Convert.ToInt32(line.Replace("#", "").Split('@')[0]);

                                if (oldIdx > newIdx)
                                {
                                    // tmp - 1 is StartPosition plus the characters consumed
                                    // through the last kept line, which is where this stopping
                                    // line begins; if the first collected line stops the read, tmp
                                    // is still 0 and the result is -1.
                                    EndTagPosition = tmp - 1;
                                    break;
                                }
                            }

                            // Example with StartPosition 12: "#2@5ms" is kept with tmp 20, "[MC:"
                            // is kept with tmp 25, then "#3@9ms" matches EndTag "#3@" and
                            // EndTagPosition becomes 24, which is 12 + 12.
                            if (Regex.IsMatch(line, EndTag))
                            {
                                // 檢查大於結束時
                                if (!String.IsNullOrEmpty(EndTag) && Regex.IsMatch(line, EndTag))
                                {
                                    EndTagPosition = tmp - 1;
                                    break;
                                }
                            }

                            tmp = newTmp;

                            // The stopping line itself is never added.
                            outList.Add(line);
                        }
                    }

                    return true;
                }
            }
            catch (IOException e)
            {
                System.Console.WriteLine("There was an error reading the file: \n{0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// 讀取特定範圍檔案
        /// </summary>
        public bool SeekReadFileRange_EndTag_1(string FileName, long StartPosition, string StartTag, string EndTag, ref List<string> outList)
        {
            // Same StartTag and EndTag rules as the overload above, without the stop position or
            // the numeric '#' check, so only an EndTag regex match or end of file ends the range.
            try
            {
                using (StreamReader SR = new StreamReader(FileName))
                {
                    if (StartPosition != 0) LineCntShift_1(SR, StartPosition);

                    if (outList == null)
                        outList = new List<string>();
                    else
                        outList.Clear();

                    String line = "";
                    bool isPass = String.IsNullOrEmpty(StartTag);

                    while ((line = SR.ReadLine()) != null)
                    {
                        if (!isPass) isPass |= Regex.IsMatch(line, StartTag);

                        if (!isPass) continue;
                        else
                        {
                            // 檢查大於結束時
                            if (!String.IsNullOrEmpty(EndTag) && Regex.IsMatch(line, EndTag))
                            {
                                break;
                            }

                            outList.Add(line);
                        }
                    }

                    return true;
                }
            }
            catch (IOException e)
            {
                System.Console.WriteLine("There was an error reading the file: \n{0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// StartPosition is an offset passed to LineCntShift_1, also when it is 0. LineCount counts
        /// lines from the one matching StartTag on; lines skipped before it are not counted.
        /// </summary>
        public bool SeekReadFileRange_LineCnt_1(string FileName, long StartPosition, string StartTag, int LineCount, ref List<string> outList)
        {
            try
            {
                using (StreamReader SR = new StreamReader(FileName))
                {
                    LineCntShift_1(SR, StartPosition);

                    // Always a new list, unlike the EndTag_1 overloads, which clear a given list
                    // in place.
                    outList = new List<string>();

                    int CurrentLineCount = 0;
                    string line = "";
                    bool isPass = String.IsNullOrEmpty(StartTag);

                    while ((line = SR.ReadLine()) != null)
                    {
                        if (!isPass) isPass |= Regex.IsMatch(line, StartTag);

                        if (!isPass) continue;

                        // Example: with LineCount 3 the StartTag line and the next two are kept;
                        // LineCount 0 or less keeps nothing.
                        if ((++CurrentLineCount) > LineCount) break;

                        outList.Add(line);
                    }

                    return true;
                }

            }
            catch (IOException e)
            {
                System.Console.WriteLine("There was an error reading the file: ");
                System.Console.WriteLine(e.Message);
                return false;
            }


        }

        /// <summary>
        /// byteOffset counts bytes from the stream start. Call this only before the reader has
        /// read, because its buffer is not discarded.
        /// </summary>
        public void LineCntShift_1(StreamReader SR, long byteOffset)
        {
            // Seeking past the end does not throw; the next read just reports end of file.
            SR.BaseStream.Seek(byteOffset, SeekOrigin.Begin);
        }

        /// <summary>
        /// Reads one line ended by '\n' (a '\r' before it is dropped), as Capture_All_TagID splits
        /// lines, and adds the characters read, the line end included, to charCount. Returns null
        /// at end of file.
        /// </summary>
        private string ReadLineCnt_1(StreamReader SR, ref long charCount)
        {
            StringBuilder str_build = new StringBuilder();
            Int32 c;
            while ((c = SR.Read()) >= 0)
            {
                charCount++;
                if (c == '\n') break;
                str_build.Append((char)c);
            }
            // An unterminated last line is still returned; null comes only when nothing at all was
            // read.
            if (c < 0 && str_build.Length == 0) return null;
            // Example: "ab\r\n" adds 4 to charCount and returns "ab"; a lone "\r\n" returns an
            // empty string, not null.
            if (str_build.Length > 0 && str_build[str_build.Length - 1] == '\r') str_build.Length--;
            return str_build.ToString();
        }

        /// <summary>
        /// Here StartPosition is a 1-based line number, not an offset: StartPosition - 1 lines are
        /// skipped so reading begins at that line, and the range rules match the second EndTag_1
        /// overload.
        /// </summary>
        public bool SeekReadFileRange_EndTag_2(string FileName, long StartPosition, string StartTag, string EndTag, ref List<string> outList)
        {
            try
            {
                using (StreamReader SR = new StreamReader(FileName))
                {
                    // A failed skip returns false before outList is touched.
                    if (StartPosition != 0)
                        if (!LineCntShift_2(SR, StartPosition - 1))
                            return false;

                    outList = new List<string>();

                    String line = "";
                    bool isPass = String.IsNullOrEmpty(StartTag);

                    while ((line = SR.ReadLine()) != null)
                    {
                        if (!isPass) isPass |= Regex.IsMatch(line, StartTag);

                        if (!isPass) continue;
                        else
                        {
                            // 檢查大於結束時
                            if (!String.IsNullOrEmpty(EndTag) && Regex.IsMatch(line, EndTag))
                            {
                                break;
                            }

                            outList.Add(line);
                        }
                    }

                    return true;
                }
            }
            catch (IOException e)
            {
                System.Console.WriteLine("There was an error reading the file: \n{0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// StartPosition is a 1-based line number; 0 or 1 skips nothing, since LineCntShift_2 then
        /// loops zero times.
        /// </summary>
        public bool SeekReadFileRange_LineCnt_2(string FileName, long StartPosition, string StartTag, int LineCount, ref List<string> outList)
        {
            try
            {
                using (StreamReader SR = new StreamReader(FileName))
                {
                    if (LineCntShift_2(SR, StartPosition - 1))
                    {
                        outList = new List<string>();

                        int CurrentLineCount = 0;
                        string line = "";
                        bool isPass = String.IsNullOrEmpty(StartTag);

                        while ((line = SR.ReadLine()) != null)
                        {
                            // Unlike SeekReadFileRange_LineCnt_1, every line read counts toward
                            // LineCount, including those before StartTag matches, so a StartTag
                            // found only after LineCount lines gives an empty list.
                            if ((++CurrentLineCount) > LineCount) break;

                            if (!isPass) isPass |= Regex.IsMatch(line, StartTag);

                            if (!isPass) continue;
                            else outList.Add(line);
                        }

                        return true;
                    }
                }

            }
            catch (IOException e)
            {
                System.Console.WriteLine("There was an error reading the file: ");
                System.Console.WriteLine(e.Message);
                return false;
            }

            // Reached only when skipping failed; outList is then left as the caller passed it.
            return false;
        }

        /// <summary>
        /// Reads and discards lineNumber lines; zero or a negative count reads none and returns
        /// true.
        /// </summary>
        private bool LineCntShift_2(StreamReader SR, long lineNumber)
        {
            for (int i = 1; i <= lineNumber; i++)
            {
                string curLine = SR.ReadLine();

                // EndOfStream is tested after each read, so a file with exactly lineNumber lines
                // also gives false: lineNumber 2 on a two-line file prints 2 and fails, while a
                // three-line file passes.
                if (SR.EndOfStream)
                {
                    System.Console.WriteLine("End of file.  The file only contains {0} lines.", i);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Finds the first line matching strKeyWord, then collects comma-separated values from
        /// following lines until one does not start with an optional '-' and a digit (a hex digit
        /// under AllowHexSpecifier). Example:
        /// "[MC:", "1,-2,3,", "[SC-X:" gives [1,-2,3].
        /// </summary>
        private List<short> ParseRawBuff(List<string> InBuff, string strKeyWord, NumberStyles _NumberStyles)
        {
            List<short> tmpList = new List<short>();
            string tmpKeyWord = strKeyWord;

            // Only the block after the first keyword match is parsed, because the first
            // non-numeric line after it ends the loop.
            bool isStart = false;

            foreach (string iStr in InBuff)
            {
                if (!isStart)
                {
                    if (Regex.IsMatch(iStr, tmpKeyWord)) isStart = true;
                }
                else
                {
                    // Under AllowHexSpecifier a line must start with a hex digit instead.
                    if (!Regex.IsMatch(iStr, (_NumberStyles & NumberStyles.AllowHexSpecifier) != 0 ? @"^[0-9A-Fa-f]+" : @"^(-?\d+)"))
                    {
                        break;
                    }

                    // Pieces are trimmed, and empty ones, such as after a trailing comma, are
                    // dropped; short.Parse throws FormatException or OverflowException for a bad
                    // or out-of-range piece, and nothing here catches it.
                    tmpList.AddRange(
                        iStr.Split(',')
                            .Where(x => !String.IsNullOrEmpty(x))
                            .Select(x => short.Parse(x.Trim(), _NumberStyles))
                            .ToArray()
                    );
                }
            }

            return tmpList;
        }

        /// <summary>
        /// On success iLineIdx holds every offset recorded for iFrame, in table order; otherwise it
        /// is an empty array and the result is false.
        /// </summary>
        private bool JudgeTagID(int iFrame, Dictionary<long, ID_Position_List> _ID_Table, out long[] iLineIdx)
        {
            if (_ID_Table == null)
            {
                iLineIdx = new long[] { };
                return false;
            }
            else if (!_ID_Table.ContainsKey(iFrame))
            {
                iLineIdx = new long[] { };
                return false;
            }
            else
            {
                iLineIdx = _ID_Table[iFrame]
                    .Select(x => x.Position).ToArray();

                return true;
            }
        }

        /// <summary>
        /// Reads frame iFrame from its first header up to the header of iFrame + 1 and parses each
        /// bracketed section into CDC_Datas; a missing section gives an empty list.
        /// </summary>
        public bool Transfer_CDC(_FileEmployee Employee, int iFrame, ref _CDC_Datas CDC_Datas, bool isOnlyCaptureRaw = false)
        {
            long[] iLineIdx;            

            // An unknown frame returns false without reading the file, and OneFrameBuff keeps its
            // previous lines.
            if (!JudgeTagID(iFrame, Employee.ID_Table, out iLineIdx))
            {
                CDC_Datas.CDC = new List<short>();
                CDC_Datas.Self_X = new List<short>();
                CDC_Datas.Self_Y = new List<short>();
                CDC_Datas.DMsg = new List<short>();
                CDC_Datas.Key_MC = new List<short>();
                CDC_Datas.Key_SC_X = new List<short>();
                CDC_Datas.Key_SC_Y = new List<short>();

                return false;
            }

            _OneFrameBuff = new List<string>();
            // For frame 12, StartTag "#12@" is a regex that does not match "#120@" lines, and the
            // read stops at "#13@" or at any header numbered above 13.
            SeekReadFileRange_EndTag_1(Employee.FileName, iLineIdx[0], String.Format("#{0}@", iFrame), String.Format("#{0}@", iFrame + 1), ref _OneFrameBuff);

            // Raw mode leaves the frame's lines in OneFrameBuff, sets these lists to null and
            // skips parsing.
            if (isOnlyCaptureRaw)
            {
                CDC_Datas.CDC = null;
                CDC_Datas.Self_X = null;
                CDC_Datas.Self_Y = null;
                CDC_Datas.DMsg = null;
                CDC_Datas.Key_MC = null;
                CDC_Datas.Key_SC_X = null;
                CDC_Datas.Key_SC_Y = null;

                return true;
            }

            // Patterns are anchored at line start, so "^\[SC-X:" does not match a "[SC-LK-X:" line
            // and each block is found separately.
            string tmpCDC = @"^\[MC:";
            string tmpSelf_X = @"^\[SC-X:";
            string tmpSelf_LK_X = @"^\[SC-LK-X:";
            string tmpSelf_Y = @"^\[SC-Y:";
            string tmpSelf_LK_Y = @"^\[SC-LK-Y:";
            string tmpDMSG = @"^\[DMSG-TOUCH:";

            string tmpKey_MC = @"^\[KEY-MC:";
            string tmpKey_SC_X = @"^\[KEY-SC-X:";
            string tmpKey_SC_Y = @"^\[KEY-SC-Y:";

            string tmpPen_X = @"^\[PEN-X:";
            string tmpPen_Y = @"^\[PEN-Y:";

            // Each call scans OneFrameBuff from the top, so sections may appear in any order.
            CDC_Datas.CDC = ParseRawBuff(_OneFrameBuff, tmpCDC, NumberStyles.Integer);
            CDC_Datas.Self_X = ParseRawBuff(_OneFrameBuff, tmpSelf_X, NumberStyles.Integer);
            CDC_Datas.Self_LK_X = ParseRawBuff(_OneFrameBuff, tmpSelf_LK_X, NumberStyles.Integer);
            CDC_Datas.Self_Y = ParseRawBuff(_OneFrameBuff, tmpSelf_Y, NumberStyles.Integer);
            CDC_Datas.Self_LK_Y = ParseRawBuff(_OneFrameBuff, tmpSelf_LK_Y, NumberStyles.Integer);
            CDC_Datas.DMsg = ParseRawBuff(_OneFrameBuff, tmpDMSG, NumberStyles.Integer);

            CDC_Datas.Key_MC = ParseRawBuff(_OneFrameBuff, tmpKey_MC, NumberStyles.Integer);
            CDC_Datas.Key_SC_X = ParseRawBuff(_OneFrameBuff, tmpKey_SC_X, NumberStyles.Integer);
            CDC_Datas.Key_SC_Y = ParseRawBuff(_OneFrameBuff, tmpKey_SC_Y, NumberStyles.Integer);

            CDC_Datas.PEN_CDC_X = ParseRawBuff(_OneFrameBuff, tmpPen_X, NumberStyles.Integer);
            CDC_Datas.PEN_CDC_Y = ParseRawBuff(_OneFrameBuff, tmpPen_Y, NumberStyles.Integer);

            return true;
        }

        /// <summary>
        /// Reads the frame as Transfer_CDC does, parsing the two pen sections as decimal and the
        /// pen DMSG section as hexadecimal.
        /// </summary>
        public bool Transfer_PenCDC(_FileEmployee Employee, int iFrame, out List<short> PEN_CDC_X, out List<short> PEN_CDC_Y, out List<short> PEN_DMSG, bool isOnlyCaptureRaw = false)
        {
            long[] iLineIdx;

            if (!JudgeTagID(iFrame, Employee.ID_Table, out iLineIdx))
            {
                PEN_CDC_X = new List<short>();
                PEN_CDC_Y = new List<short>();
                PEN_DMSG = new List<short>();

                return false;
            }

            _OneFrameBuff = new List<string>();
            SeekReadFileRange_EndTag_1(Employee.FileName, iLineIdx[0], String.Format("#{0}@", iFrame), String.Format("#{0}@", iFrame + 1), ref _OneFrameBuff);

            if (isOnlyCaptureRaw)
            {
                PEN_CDC_X = null;
                PEN_CDC_Y = null;
                PEN_DMSG = null;

                return true;
            }

            string tmpPen_X = @"^\[PEN-X:";
            string tmpPen_Y = @"^\[PEN-Y:";

            string tmpPen_DMSG = @"^\[DMSG-PEN:";

            PEN_CDC_X = ParseRawBuff(_OneFrameBuff, tmpPen_X, NumberStyles.Integer);
            PEN_CDC_Y = ParseRawBuff(_OneFrameBuff, tmpPen_Y, NumberStyles.Integer);
            // AllowHexSpecifier reads each piece as hex without a 0x prefix and as two's
            // complement, so "7F" gives 127 and "FFFF" gives -1.
            PEN_DMSG = ParseRawBuff(_OneFrameBuff, tmpPen_DMSG, NumberStyles.AllowHexSpecifier);

            return true;
        }

        /// <summary>
        /// Collects hex bytes from the third line after each header of frame iFrame and returns
        /// true only if at least one byte was found.
        /// </summary>
        public bool Transfer_Painting(_FileEmployee Employee, int iFrame, out List<byte> PaintArr, bool isOnlyCaptureRaw = false)
        {
            PaintArr = new List<byte>();

            long[] iLineIdx;
            List<string> isOnlyCaptureRawInfo = new List<string>();

            if (!JudgeTagID(iFrame, Employee.ID_Table, out iLineIdx)) return false;

            _OneFrameBuff = new List<string>();

            foreach (long iLine in iLineIdx)
            {
                // Each header offset is read separately, three lines from that header on, so a
                // frame with several headers adds the bytes of each in turn.
                if (SeekReadFileRange_LineCnt_1(Employee.FileName, iLine, string.Format(@"^#{0}\@", iFrame), 3, ref _OneFrameBuff))
                {
                    // Index 2 is the third line, the header being the first; "0A,FF," gives bytes
                    // 10 and 255, and the empty piece after the last comma is dropped.
                    PaintArr.AddRange(
                        _OneFrameBuff[2].Split(',')
                            .Where(x => !String.IsNullOrEmpty(x))
                            .Select(x => byte.Parse(x, NumberStyles.AllowHexSpecifier))
                            .ToList()
                    );

                    if (isOnlyCaptureRaw) isOnlyCaptureRawInfo.AddRange(_OneFrameBuff);
                }
            }
            // OneFrameBuff ends as the raw lines of every header in raw mode, and as an empty list
            // otherwise.
            _OneFrameBuff = isOnlyCaptureRawInfo;

            return (PaintArr.Count != 0);
        }
    }
}
