/*
 * Keeps the inputs and results of a noise-frequency scan. Six _DataType_ sets (Sine, SWCap, Self,
 * Dump1, Dump2 and Pen) each carry their own sweep parameters, per-frequency maximum, average and
 * frequency-count lists, three-entry iMin arrays and suggested values. Scan-wide settings such as
 * frame counts, window types and the selected data types sit beside these sets.
 */
using System;
using System.Collections.Generic;
using ThirdPartyTools;

namespace CommonExt
{
    public class NoiseFrqVariable
    {
        /// <summary>
        /// Each member is a single bit, so several types can be chosen at once: Maximum | Average
        /// gives 3. Test for one type with a bitwise AND against SelectDataType.
        /// </summary>
        [Flags]
        public enum enDataType
        {
            None = 0x00,
            Maximum = 0x01,
            Average = 0x02,
            FrequencyCnts = 0x04,
        }

        public class FrqParams
        {
            public int iPenProtocol;
            public int iStart;
            public int iEnd;
            public int iStep;
            public int iTotalCount;
            public int iMinSignal;
            public List<PenSingalFormat> ls_PenSignal;
            public int iDump;
            public FrqParams() { }
        }

        /// <summary>
        /// Holds one sample, pairing a frequency with a value and a unit string.
        /// </summary>
        public struct _NoiseData_
        {
            public int iFrequency;
            public int iValue;
            public string strUnit;
            public _NoiseData_(int iFre, int iVaule,string _strUnit)
            {
                iFrequency = iFre;
                iValue = iVaule;
                strUnit = _strUnit;
            }
        }

        // Remote JSON,can't change name to Pascal.
        public struct PenSingalFormat
        {
            public string sFreq;
            public string sValue;
        }

        public class _DataType_
        {
            public int iSuggestFre;
            public int iSuggestAvg;
            public int iSuggestFrCnt;
            public int iTXPW;
            /// <summary>
            /// Each iMin array is fixed at three entries, and _params is created when the set is
            /// built, so none of them needs a null check. ls_PenSignal and the three result lists
            /// are not created by this class.
            /// </summary>
            public int[] iMin_Fre = new int[3];
            public int[] iMin_Avg = new int[3];
            public int[] iMin_FrCnt = new int[3];
            public List<_NoiseData_> m_listMax;
            public List<_NoiseData_> m_listAvg;
            public List<_NoiseData_> m_listFrCnt;
            public List<PenSingalFormat> ls_PenSignal;
            public FrqParams _params = new FrqParams();
        }

        public IntPtr handle;
        public _DataType_ Sine;
        public _DataType_ SWCap;
        public _DataType_ Self;
        public _DataType_ Dump1;
        public _DataType_ Dump2;
        public _DataType_ Pen;

        public int iShortPostIdleFromSensorTestScan_H;	// ms 从两位中取高位
        public int iShortPostIdleFromSensorTestScan_L;	// ms 从两位中取低位
        public int iDataTypeCnt;
        public enDataType SelectDataType;
        public int iFrameNum;
        public int iFrameNum_MC;
        public int iFrameNum_Dump;
        public int iScanDataRet;
        public int iWindowType;
        public int iBest_Frequency_Window_Type;

        public List<int> lsNoiseFrqData = new List<int>();

        public struct _Param
        {
            public byte charge;
            public byte dump;
            public string Formula;
        }

        /// <summary>
        /// The constructor does not create this table, so it stays null until a caller assigns one.
        /// </summary>
        public Dictionary<enFrqDataType, _Param> DefaultParam;

        /// <summary>
        /// Builds all six sets and gives each one empty Max, Avg and FrCnt lists, so results can be
        /// appended without checks. ls_PenSignal, both in each set and in its _params, stays null.
        /// </summary>
        public NoiseFrqVariable()
        {
            Sine = new _DataType_();
            Sine.m_listMax = new List<_NoiseData_>();
            Sine.m_listAvg = new List<_NoiseData_>();
            Sine.m_listFrCnt = new List<_NoiseData_>();

            SWCap = new _DataType_();
            SWCap.m_listMax = new List<_NoiseData_>();
            SWCap.m_listAvg = new List<_NoiseData_>();
            SWCap.m_listFrCnt = new List<_NoiseData_>();

            Self = new _DataType_();
            Self.m_listMax = new List<_NoiseData_>();
            Self.m_listAvg = new List<_NoiseData_>();
            Self.m_listFrCnt = new List<_NoiseData_>();

            Dump1 = new _DataType_();
            Dump1.m_listMax = new List<_NoiseData_>();
            Dump1.m_listAvg = new List<_NoiseData_>();
            Dump1.m_listFrCnt = new List<_NoiseData_>();

            Dump2 = new _DataType_();
            Dump2.m_listMax = new List<_NoiseData_>();
            Dump2.m_listAvg = new List<_NoiseData_>();
            Dump2.m_listFrCnt = new List<_NoiseData_>();

            Pen = new _DataType_();
            Pen.m_listMax = new List<_NoiseData_>();
            Pen.m_listAvg = new List<_NoiseData_>();
            Pen.m_listFrCnt = new List<_NoiseData_>();
        }
    }
}
