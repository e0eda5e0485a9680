/*
 * Computes a bit-by-bit, LSB-first CRC over a byte range with a polynomial supplied by the caller,
 * starting from 0. The result goes into a static field that GetDigest reads back. Because the
 * field is static, all instances share one digest, so Init or an update on any instance changes
 * what every other instance returns.
 */
using System;

namespace ThirdPartyTools
{
    public class CRC_CCITT
    {
        public static uint crc0_crnt = 0;

        public uint GetDigest()
        {
            return crc0_crnt;
        }

        public void Init()
        {
            crc0_crnt = 0;
        }

        /// <summary>
        /// Each call starts from 0, not from the stored digest, so calls do not chain. EndAddr is
        /// exclusive. An index past the data throws and leaves the previous digest in place.
        /// </summary>
        public void Update_Addr(byte[] data, uint offset, uint EndAddr,uint u32CrcRule)
        {
            uint crc = 0;
            try
            {
                for(uint idx= offset; idx < EndAddr; idx++)
                {
                    crc = UpdateCRC(crc, data[idx],u32CrcRule);
                }

                crc0_crnt = crc;
            }
            catch(Exception ex)
            {
                throw;
            }
        }

        public void Update_Range(byte[] data, uint offset, uint size, uint u32CrcRule)
        {
            uint crc = 0;
            // EndAddr is exclusive, so offset 10 with size 4 covers indexes 10 to 13.
            uint EndAddr = size+offset;
            try
            {
                for(uint idx= offset; idx < EndAddr; idx++)
                {
                    crc = UpdateCRC(crc, data[idx],u32CrcRule);
                }

                crc0_crnt = crc;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public uint UpdateCRC(uint crc, byte newbyte, uint CRC_POLY)
        {
            byte i;

            // The new byte is XORed into the low bits. Each of the 8 rounds then shifts right and
            // applies CRC_POLY when the bit shifted out was 1.
            uint crcrule = crc ^ newbyte;

            for (i = 0; i < 8; i++)
            {
                if ((crcrule & 1) == 1)
                {
                    crcrule >>= 1;
                    crcrule ^= CRC_POLY;
                }
                else
                {
                    crcrule >>= 1;
                }
            }
            return crcrule;
        }
        static uint CalculateDigest(byte[] data, uint offset, uint size, uint u32CrcRule)
        {
            // The digest is read from the shared static field, not from anything held by this new
            // instance.
            var crc = new CRC_CCITT();
            crc.Update_Range(data, offset, size, u32CrcRule);
            return crc.GetDigest();
        }
    }
}
