/*
 * Holds the shared state of a panel test. It keeps raw point samples, result log rows, result
 * bitmaps, raw and result data grouped per pattern, scale and offset statistics records, collected
 * patterns, per-item statistics and a non-generic queue. PointData describes one sample and
 * LogFormate one result row, while ScaleElement and OffsetElement each pair an integer with a
 * double. There are no methods, so callers fill and read the public collections directly.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;

namespace CommonExt
{
    public class MultiPanelTest_VAR
    {
        /// <summary>
        /// Stays IntPtr.Zero until assigned.
        /// </summary>
        public IntPtr handle;
        public List<LogFormate> TotalLog = new List<LogFormate>();
        public List<PointData> PointLog = new List<PointData>();
        /// <summary>
        /// Has no initializer and is null until assigned.
        /// </summary>
        public PointData singleData;

        /// <summary>
        /// The list holds Bitmap objects that own GDI+ resources; removing or clearing entries does
        /// not dispose them.
        /// </summary>
        public List<Bitmap> ResultPicture = new List<Bitmap>();
        /// <summary>
        /// Both dictionaries start empty, and lookups use PatternSetting's Equals and GetHashCode.
        /// </summary>
        public Dictionary<PatternSetting, List<PointData>> AllPatternTestRawData = new Dictionary<PatternSetting, List<PointData>>();
        public Dictionary<PatternSetting, List<LogFormate>> AllPatternTestResultData = new Dictionary<PatternSetting, List<LogFormate>>();

        public List<ScaleElement> ListAllScaleRecordX = new List<ScaleElement>();//計算scale時統計X方向用的結構
        public List<OffsetElement> ListAllOffsetRecordX = new List<OffsetElement>();//計算offset時統計X方向用的結構
        public List<ScaleElement> ListAllScaleRecordY = new List<ScaleElement>();//計算scale時統計Y方向用的結構
        public List<OffsetElement> ListAllOffsetRecordY = new List<OffsetElement>();//計算offset時統計Y方向用的結構

        public List<Pattern_Format> ListAllPatternCollect = new List<Pattern_Format>();//用在ting存放collect到的所有檔名

        public List<StatisticsData> ListStatisticData = new List<StatisticsData>();//用在保存個別測項的統計結果


        /// <summary>
        /// Stores items as object, so each Dequeue result must be cast back to its type.
        /// </summary>
        public Queue PatternTestQueue = new Queue();

        /// <summary>
        /// Auto-properties default to 0, false or null; penRawData and FrequencyRecord stay null
        /// until set.
        /// </summary>
        public class PointData
        {
            public long time { get; set; }
            public int number { get; set; }
            public int pointX { get; set; }
            public int pointY { get; set; }
            public int pointX_Raw { get; set; }
            public int pointY_Raw { get; set; }
            public int tiltX { get; set; }
            public int tiltY { get; set; }
            public bool isRelease { get; set; }
            public bool isBorder { get; set; }
            /// <summary>
            /// Stores the array reference it is given, so later writes to that array show through
            /// here.
            /// </summary>
            public byte[] penRawData { get; set; }
            public bool isCheckSumError { get; set; }
            public byte checkSum { get; set; }
            public string FrequencyRecord { get; set; }

            public double Tilt { get; set; }
            public double Azimuth { get; set; }
            public int Pressure { get; set; }
        }

        /// <summary>
        /// The mm fields sit beside pixel and raw values, so one row carries both unit systems.
        /// </summary>
        public class LogFormate
        {
            public bool isPass { get; set; }
            public Pattern_Style PatternStyle { get; set; }
            public float fReportRate { get; set; }
            public int iNumber { get; set; }
            public double Tolerance { get; set; }
            public double LSM { get; set; }
            public double StartX { get; set; }
            public double StartY { get; set; }
            public double EndX { get; set; }
            public double EndY { get; set; }

            public double StartX_mm { get; set; }//須為計算過的水平及垂直mm
            public double StartY_mm { get; set; }//須為計算過的水平及垂直mm
            public double EndX_mm { get; set; }//須為計算過的水平及垂直mm
            public double EndY_mm { get; set; }//須為計算過的水平及垂直mm
            public double JitterMax_mm { get; set; }//須為計算過的水平及垂直mm
            public double PrecisionMax_mm { get; set; }//須為計算過的水平及垂直mm

            public int X_Raw { get; set; }
            public int Y_Raw { get; set; }
            public int X { get; set; }
            public int Y { get; set; }
            public double X_mm { get; set; }//須為計算過的水平及垂直mm
            public double Y_mm { get; set; }//須為計算過的水平及垂直mm
            public int Tilt_X { get; set; }
            public int Tilt_Y { get; set; }

            public bool isRelease { get; set; }

            public bool isNotInPosition { get; set; }

            public bool isBorder { get; set; }
            /// <summary>
            /// Null until set, and it keeps the reference assigned rather than a copy.
            /// </summary>
            public byte[] RawData { get; set; }
            public bool isCheckSumError { get; set; }
            public byte checkSum { get; set; }

            /// <summary>
            /// Time is a string here, unlike PointData.time, which is a long.
            /// </summary>
            public string Time { get; set; }
            public short Status { get; set; }
            public double stdDevP { get; set; }
            public double stdDevPWithAbs { get; set; }
            public string FrequencyRecord { get; set; }

            public double Tilt { get; set; }
            public double Azimuth { get; set; }
            /// <summary>
            /// Pressure is a double here while PointData.Pressure is an int, so copying from a
            /// PointData widens implicitly.
            /// </summary>
            public double Pressure { get; set; }
            public double Delta_T { get; set; }          
            
        }

        /// <summary>
        /// scale計算用的data結構
        /// </summary>
        public class ScaleElement
        {
            public int iScaleValue { get; set; }
            public double dOffsetMaxMinusMin { get; set; }
        }
        /// <summary>
        /// Both properties default to 0.
        /// </summary>
        public class OffsetElement
        {  
            public int iOffset { get; set; }
            public double dOffsetAverage { get; set; }
        }    

    }//public class MultiPanelTest_VAR
}
