using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

namespace ThirdPartyTools
{
    /// <summary>How HexStringToInt writes the hex text it hands back.</summary>
    public enum HEX_TYPE
    {
        /// <summary>two or more digits, e.g. "3A"</summary>
        NORMAL,
        /// <summary>with the 0x prefix, e.g. "0x3A"</summary>
        _HEX_,
        /// <summary>16-bit, four digits with the 0x prefix, e.g. "0x1A2B"</summary>
        HEX_16,
    }

    /// <summary>
    /// Delays and hex text conversion used by the packet code.
    /// </summary>
    public class DynamicTool
    {
        public void Delay_ms(int ms)
        {
            if (ms > 0)
                Thread.Sleep(ms);
        }

        /// <summary>Busy wait, for waits below the scheduler's resolution.</summary>
        public void Delay_us(int us)
        {
            long ticks = us * Stopwatch.Frequency / 1000000;
            var sw = Stopwatch.StartNew();
            while (sw.ElapsedTicks < ticks)
                Thread.SpinWait(10);
        }

        /// <summary>
        /// Reads hex text with or without a 0x / 0X prefix ("0x3A", "3a" both give 58). The text
        /// is handed back in the form the type names. Text that is not hex throws FormatException.
        /// </summary>
        public int HexStringToInt(string strHex, HEX_TYPE type, out string strOut)
        {
            string digits = strHex.Trim();
            if (digits.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                digits = digits.Substring(2);
            int value = int.Parse(digits, NumberStyles.HexNumber);
            switch (type)
            {
                case HEX_TYPE._HEX_: strOut = string.Format("0x{0:X2}", value); break;
                case HEX_TYPE.HEX_16: strOut = string.Format("0x{0:X4}", value); break;
                default: strOut = string.Format("{0:X2}", value); break;
            }
            return value;
        }
    }
}
