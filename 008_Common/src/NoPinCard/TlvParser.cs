/*
 * Parses one tag-length-value item from a byte array, starting at a given index. The item is a
 * one- or two-byte big-endian tag, then a BER-style length read by GetLength, then a value that
 * must fit in the remaining bytes. Any failure sets Length to -1 and leaves the body null, so
 * callers check Length before using Tag or calling GetValue. On success the body keeps every byte
 * from the start index to the end of the array. GetValue cuts the value out of it by skipping the
 * header and taking Length bytes.
 */
using System.Linq;

using Common;

namespace NoPinCard
{
    public class TlvParser
    {
        readonly int TagSize;
        private byte[] body;      // personal infomation!!
        private readonly int lengthNumBytes;

        /// <summary>
        /// Tag
        /// </summary>
        public ushort Tag { get; set; }

        /// <summary>
        /// Length
        /// </summary>
        public int Length { get; set; }

        /// <summary>
        /// Body
        /// </summary>
        public byte[] GetBody()
        {
            // Returns a copy, so callers cannot change the stored bytes; after a failed parse body
            // is null and this call throws.
            return (byte[])this.body.Clone();
        }
        public void SetBody(byte[] value)
        {
            this.body = value;
        }

        public int LengthNumBytes
        {
            get
            {
                return this.lengthNumBytes;
            }
        }
            
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="tagSize">tag size</param>
        /// <param name="value">target data</param>
        /// <param name="start">index of target data</param>
        public TlvParser(
            int tagSize, byte[] value, int start)
        {
            // Requires a non-null array, a start inside it, a tag size of at most 2, and room for
            // the tag plus at least one length byte.
            if( value == null ||
                start > value.Length||
                start < 0 ||
                tagSize > 2 ||
                value.Length - start < (tagSize == 2 ? 2 : 1) + 1)
            {
                this.Tag = 0;
                this.Length = -1;
                this.SetBody(null);
                return;
            }
            int pos = start;

            this.TagSize = tagSize;

            // tag
            this.Tag = value[pos++];
            if (tagSize == 2)
            {
                // Two-byte tags are big-endian, so the bytes 7F 21 give 0x7F21.
                this.Tag <<= 8;
                this.Tag = (ushort)(this.Tag + value[pos++]);
            }


            this.Length = GetLength(value, pos, out this.lengthNumBytes);
            if (this.Length < 0)
            {
                Utility.ErrorLog(
                    "Length field Error Tag = " + this.Tag.ToString(),
                    new object[] { });
                this.Length = -1;
                this.SetBody(null);
                return;
            }
            // pos now points at the first value byte. The check below requires Length to fit in
            // the bytes after it, so with 10 bytes left a Length of 11 fails.
            pos += this.LengthNumBytes;


            // check value length
            if (pos > value.Length || this.Length > value.Length - pos)
            {
                Utility.ErrorLog(
                    "Body size Error Tag = " + this.Tag.ToString() + " invlid Length " + this.Length.ToString(),
                    new object[] { });
                this.Length = -1;
                this.SetBody(null);
                return;
            }

            // body
            this.SetBody(value.Skip(start).ToArray());
        }

        /// <summary>
        /// Get value (byte array) from body
        /// </summary>
        /// <returns>Value</returns>
        public byte[] GetValue()
        {
            // For tag 7F 21 with length bytes 81 86, TagSize is 2 and LengthNumBytes is 2, so the
            // value starts at offset 4 and is 0x86 = 134 bytes long.
            int skipCount = this.TagSize + this.LengthNumBytes;
            return this.GetBody().Skip(skipCount).Take(this.Length).ToArray();
        }

        /// <summary>
        /// Get offset of value
        /// </summary>
        public int GetOffsetOfValue()
        {
            return this.TagSize + this.LengthNumBytes;
        }

        /// <summary>
        /// Get body length
        /// </summary>
        /// <param name="data">data</param>
        /// <param name="lengthPosition">length position in data(from beginning of data)</param>
        /// <param name="lengthNumBytes">length area size</param>
        /// <returns>body length</returns>
        public static int GetLength(byte[] data, int lengthPosition, out int lengthNumBytes)
        {
            if (data == null || lengthPosition < 0 || lengthPosition >= data.Length)
            {
                lengthNumBytes = 0;
                return -1;
            }
            byte lengthHigh = data[lengthPosition];
            // Short form: a first byte below 0x80 is the length itself, and the length field is
            // one byte long.
            if (lengthHigh < 0x80)
            {
                //* Length - 7 bits, 0x00 - 0x7F
                lengthNumBytes = 1;
                return lengthHigh;
            }

            //* Length bcomes Length of the following bytes(Set the MSB of the first byte to 1)
            lengthNumBytes = lengthHigh ^ 0x80;
            // Long form: the low seven bits count the length bytes that follow, and a count above
            // 4 or past the array end fails. For 82 01 BA the count is 2, the length is 0x1BA =
            // 442, and lengthNumBytes becomes 3. A lone 0x80 gives a length of 0 with
            // lengthNumBytes 1.
            if (lengthNumBytes > sizeof(int) ||
                lengthNumBytes > data.Length - lengthPosition - 1)
            {
                lengthNumBytes = 0;
                return -1;
            }
            int length = 0;
            // data[4]{ 0x84,0x00,0x01,0xba }
            for (int i = 0; i < lengthNumBytes; i++)
            {
                length = (length << 8) + data[lengthPosition + 1 + i];
            }
            lengthNumBytes = lengthNumBytes + 1;
            // Four length bytes whose first is 0x80 or above overflow int into a negative value,
            // which is rejected here.
            if (length < 0)
            {
                return -1;
            }
            return length;
        }
    }
}
