/*
 * Copies a slice of a received buffer into the charge-curve store, using offsets read from the
 * decode format string. The format is upper-cased and split on ';', and the second section's
 * ':'-separated fields supply DATA_START, DATA_RANGE and STEP_COUNTS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace CyveNex
{
    public partial class FuncDecode
    {

        public bool Receive_ChargeCurve_Data(int inReturnLen, byte[] InBuffer, string DecodeFormat)
        {
            string upp = DecodeFormat.ToUpper();
            string[] tmp = upp.Split(';');
            var DecodeTmp = tmp[0];
            var DecodeTmp2 = tmp[1];
            var TmpArr = new List<string>(DecodeTmp.Split(':'));
            var TmpArr2 = new List<string>(DecodeTmp2.Split(':'));
            //DATA_START
            string str = TmpArr2.Find(x => x.Contains("DATA_START"));
            var matchStart = Regex.Match(str, "DATA_START,(.*)");
            int iDataStart = Convert.ToInt32(matchStart.Groups[1].ToString());
            //DATA_RANGE
            str = TmpArr2.Find(x => x.Contains("DATA_RANGE"));
            var matchRange = Regex.Match(str, "DATA_RANGE,(.*)");
            int iDataRange = Convert.ToInt32(matchRange.Groups[1].ToString());
            //STEP_COUNTS
            str = TmpArr2.Find(x => x.Contains("STEP_COUNTS"));
            var matchSteps = Regex.Match(str, "STEP_COUNTS,(.*)");
            // The byte count is STEP_COUNTS times 18.
            int iDataSteps = Convert.ToInt32(matchSteps.Groups[1].ToString()) * 18;

            List<byte> UartBuffer = InBuffer.ToList();
            // GetRange throws if either slice runs past its list. For example, DATA_START 6,
            // DATA_RANGE 100 and STEP_COUNTS 5 append bytes 6 to 95 of InBuffer.
            List<byte> FormatBuffer = UartBuffer.GetRange(iDataStart, iDataRange);
            LocalVariable.ChargeCurveVar.FW_MaxSteps_OriData.AddRange(FormatBuffer.GetRange(0, iDataSteps));

            return true;

        }

    }
}
