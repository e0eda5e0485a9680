/*
 * Splits a decoded external-authentication blob into a certificate and a signature. The blob is a
 * two-byte-tag TLV with tag 0x7F21. Its value holds a 0x5F4E TLV, the certificate, followed by a
 * 0x5F37 TLV, the signature. Each level is read with TlvParser, and the first failed check logs
 * and returns a nonzero error code. On success it returns 0 with both outputs holding the inner
 * values.
 */
using Common;

namespace NoPinCard
{
    public static class ExhlParser
    {
        private const ushort EXHLTAGID_TOP = 0x7F21;
        private const ushort EXHLTAGID_PART1 = 0x5F4E;
        private const ushort EXHLTAGID_PART2 = 0x5F37;

        /*
          Decodable: 73bytes(Top 2 + TopLength 1 + Part1 2 + Part1Length 1 + Part1(Certificate 64) + Part2 2 + Part2Length 1 + Part2(Signature 64))
         */
        /// <summary>
        /// 署名データを分割する
        /// </summary>
        /// <param name="byteData">署名データ</param>
        /// <param name="certificate">証明書</param>
        /// <param name="signature">署名</param>
        /// <returns>エラーコード</returns>
        public static uint DivideEXHL(byte[] byteData, out byte[] certificate, out byte[] signature)
        {
            // Both outputs start as empty arrays, so no path leaves them null.
            certificate = new byte[0];
            signature = new byte[0];
            uint errorCode;

            // A Length of zero or less covers both a parse failure (-1) and an empty top TLV.
            var info1 = new TlvParser(2, byteData, 0);
            if (info1.Length <= 0)
            {
                errorCode = Utility.ErrorCode(
                    F5frStatus.INTERNAL_ERROR, ProgramId.NOPINAUTH, ComponentId.EXHLPARSER, (uint)ExhlErrorDetail.InvalidDataFormat);
                Utility.ErrorLog(
                    "Invalid data format", new object[] { });
                return errorCode;
            }
            if (info1.Tag != EXHLTAGID_TOP)
            {
                errorCode = Utility.ErrorCode(
                    F5frStatus.INTERNAL_ERROR, ProgramId.NOPINAUTH, ComponentId.EXHLPARSER, (uint)ExhlErrorDetail.InvalidTopTag);
                Utility.ErrorLog(
                    "Invalid top tag id {0:x4}",
                    new object[] {info1.Tag});
                return errorCode;
            }

            // Part1 is parsed from a copy of the top value, so its offsets are relative to that
            // value, not to byteData.
            var info2 = new TlvParser(2, info1.GetValue(), 0);
            if (info2.Length <= 0)
            {
                errorCode = Utility.ErrorCode(
                    F5frStatus.INTERNAL_ERROR, ProgramId.NOPINAUTH, ComponentId.EXHLPARSER, (uint)ExhlErrorDetail.InvalidPart1Length);
                Utility.ErrorLog(
                    "Invalid part1 length {0}",
                    new object[] { info2.Length });
                return errorCode;
            }

            // This is the byte index in byteData where the Part2 TLV begins: the top header, the
            // Part1 header and Part1. With one-byte lengths each header is 3, so a 64-byte Part1
            // gives 3 + 3 + 64 = 70.
            int pos = info1.GetOffsetOfValue() + info2.GetOffsetOfValue() + info2.Length;
            if (info2.Tag != EXHLTAGID_PART1)
            {
                errorCode = Utility.ErrorCode(
                    F5frStatus.INTERNAL_ERROR, ProgramId.NOPINAUTH, ComponentId.EXHLPARSER, (uint)ExhlErrorDetail.InvalidPart1Length);
                Utility.ErrorLog(
                    "Invalid part1 tag id {0:x4}",
                    new object[] { info2.Tag });
                return errorCode;
            }
            // certificate is filled here, before Part2 is checked, so a Part2 error returns a
            // nonzero code with certificate already set.
            certificate = info2.GetValue();


            // Part2 is parsed from byteData at pos, the absolute index computed above, not from
            // the top value.
            var info3 = new TlvParser(2, byteData, pos);
            if (info3.Tag != EXHLTAGID_PART2)
            {
                errorCode = Utility.ErrorCode(
                    F5frStatus.INTERNAL_ERROR, ProgramId.NOPINAUTH, ComponentId.EXHLPARSER, (uint)ExhlErrorDetail.InvalidPart2Tag);
                Utility.ErrorLog(
                    "Invalid part2 tag id {0:x4}",
                    new object[] { info3.Tag });
                return errorCode;
            }

            if (info3.Length <= 0)
            {
                errorCode = Utility.ErrorCode(
                    F5frStatus.INTERNAL_ERROR, ProgramId.NOPINAUTH, ComponentId.EXHLPARSER,(uint)ExhlErrorDetail.InvalidPart2Length);
                Utility.ErrorLog(
                    "Invalid part2 length {0}",
                    new object[] { info3.Length });
                return errorCode;
            }
            // check length consistency:topのValueサイズ　<> part[] 長さ合計
            if (info1.GetValue().Length !=
                info2.Length + info2.GetOffsetOfValue() + info3.Length + info3.GetOffsetOfValue())
            {
                // Reached when the top value is not exactly the two TLVs back to back. With
                // 64-byte parts and one-byte lengths it must be 3 + 64 + 3 + 64 = 134 bytes.
                errorCode = Utility.ErrorCode(
                    F5frStatus.INTERNAL_ERROR, ProgramId.NOPINAUTH, ComponentId.EXHLPARSER, (uint)ExhlErrorDetail.InvalidPart2Length);
                Utility.ErrorLog(
                    "Invalid body ength {0} not equal(Part1 {1}+{2} Part2 {3}+{4})",
                    new object[] { info1.GetValue().Length, info2.Length, info2.GetOffsetOfValue(), info3.Length, info3.GetOffsetOfValue() });
                return errorCode;
            }
            signature = info3.GetValue();
            return 0;
        }

        /// <summary>
        /// Detail numbers follow declaration order, from InvalidDataFormat = 0 to
        /// InvalidPart2Length = 6.
        /// </summary>
        enum ExhlErrorDetail : uint
        {
            InvalidDataFormat,
            InvalidTopTag,
            InvalidTopLength,
            InvalidPart1Tag,
            InvalidPart1Length,
            InvalidPart2Tag,
            InvalidPart2Length,
        };
    }
}
