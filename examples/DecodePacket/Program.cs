/*
 * Parses hex bytes from the arguments, or the built-in sample, into a zero-padded 64-byte packet,
 * decodes it with DecodeMethod_V6 for a 4 x 3 panel, and prints MutualData one row per y. On a
 * failed decode it says whether the start address lay inside the panel and returns 1.
 */
using System;
using System.Globalization;
using System.Linq;
using CommonExt;
using CyveNex;

namespace DecodePacket
{
    /// <summary>
    /// Decodes one V6 mutual-data packet of a 4 x 3 panel and prints the panel table.
    /// Usage: DecodePacket.exe [packet as hex bytes, e.g. "03 A3 01 00 00 00 0A 00 ..."]
    /// Bytes 2-3 hold the X address, 4-5 the Y address, and 6-21 eight 16-bit values.
    /// </summary>
    static class Program
    {
        const string Sample = "03 A3 01 00 00 00 0A 00 14 00 1E 00 28 00 32 00 3C 00 46 00 B0 FF";

        static int Main(string[] args)
        {
            string hex = args.Length > 0 ? string.Join(" ", args) : Sample;
            byte[] packet = new byte[64];
            // A 0x prefix is removed from each token; a token that is not hex, or is above FF,
            // makes byte.Parse throw.
            byte[] given = hex.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)
                              .Select(b => byte.Parse(b.Replace("0x", ""), NumberStyles.HexNumber)).ToArray();
            // Bytes past 64 are dropped, and the unfilled bytes stay 0.
            Array.Copy(given, packet, Math.Min(given.Length, packet.Length));

            var panel = new NotStaticVar();
            panel.Var_Multi.DevPanelInfo = new Panel_Info { iAA_X = 4, iAA_Y = 3 };
            panel.VarCDCTool_Multi.MutualData = new int[4, 3];

            FuncDecode decoder = new DecodeMethod_V6(ref panel);
            string format = "0x03,0;" + string.Format(DecodeFormat.CDC_RawData.Format, 21, 22);
            if (!decoder.Decode_CDC_MutualRawData(packet.Length, packet, format))
            {
                // Addresses are little-endian: the sample's bytes 01 00 and 00 00 give X = 1 and Y
                // = 0.
                bool startsInside = (packet[2] | packet[3] << 8) < 4 && (packet[4] | packet[5] << 8) < 3;
                Console.WriteLine(startsInside ? "The packet runs past the last cell of the 4 x 3 panel."
                                               : "The packet starts outside the 4 x 3 panel.");
                return 1;
            }

            for (int y = 0; y < 3; y++)
            {
                for (int x = 0; x < 4; x++)
                    Console.Write("{0,6}", panel.VarCDCTool_Multi.MutualData[x, y]);
                Console.WriteLine();
            }
            return 0;
        }
    }
}
