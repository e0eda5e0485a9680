/*
 * Holds the shared, mutable state of a multi-touch paint tool. Nested types describe sample
 * points, per-input performance figures, pen and finger reports, touch keys, virtual buttons,
 * display settings, pressure mapping and report indexes. Public fields keep current and previous
 * samples, raw 64-byte report buffers, and debug and SNR collections. The class has no methods of
 * its own, so its owners read and write every member directly. The _New/_Old arrays and
 * dictionaries pair two samples side by side, and _lock is the only synchronization object
 * declared, though no member here takes it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Collections;
using CommonExt;


namespace CommonExt
{
    public class MultiPaintTool_VAR
    {
        //-------------------------------------------------
        // class point
        //-------------------------------------------------

        public class point {
           public int x;
           public int y;
           public bool touched;

           /// <summary>
           /// Argument order is touched first, then x and y, which differs from the field order;
           /// for example, new point(true, 10, 20) gives x=10, y=20, touched=true.
           /// </summary>
           public point(bool _touched, int _x, int _y)
           {
                touched = _touched;
                x = _x;
                y = _y;
            }
        }
        /// <summary>
        /// Collects the points and gaps of one tracked input along with the largest jitter and gap
        /// ratio. The constructor starts both lists empty and both maxima at 0, so the maxima read
        /// 0 until a caller stores a value.
        /// </summary>
        public class Performance
        {
               public List<point> all_points;
               public List<double> all_gaps;

               public double max_jitter;
               public double max_gap_ratio;

               public Performance()
               {
                   all_points = new List<point>();
                   all_gaps = new List<double>();
                   max_jitter = 0;
                   max_gap_ratio = 0;
               }
        }

        //-------------------------------------------------
        // class PenStatus
        //-------------------------------------------------
        public class PenStatus
        {
            public bool bDataIn = false;
            public bool bTouch = false;
            public bool bErase = false;
            public bool bBarrelSwitch = false;
            public bool bInvert = false;
            public bool bInRange = false;

            public int iPosition_X = 0;
            public int iPosition_Y = 0;
            public int iPressure = 0;

            public int iX_Tilt = 0;
            public int iY_Tilt = 0;
            public uint iPen_ID = 0;

            /// <summary>
            /// Copies all twelve fields one by one, and every field is a value type. The new object
            /// therefore shares nothing with inObj, and later changes to either stay separate. A
            /// null inObj throws NullReferenceException on the first read.
            /// </summary>
            public PenStatus(PenStatus inObj)
            {
                bDataIn = inObj.bDataIn;
                bTouch = inObj.bTouch;
                bErase = inObj.bErase;
                bBarrelSwitch = inObj.bBarrelSwitch;
                bInvert = inObj.bInvert;
                bInRange = inObj.bInRange;

                iPosition_X = inObj.iPosition_X;
                iPosition_Y = inObj.iPosition_Y;
                iPressure = inObj.iPressure;

                iX_Tilt = inObj.iX_Tilt;
                iY_Tilt = inObj.iY_Tilt;
                iPen_ID = inObj.iPen_ID;
            }

            /// <summary>
            /// Resets the six flags, position and pressure to false and 0. Tilt and pen ID are not
            /// set here, but they already hold 0 from their initializers, so a fresh object is
            /// all-zero either way.
            /// </summary>
            public PenStatus()
            {
                bDataIn = false;
                bTouch = false;
                bErase = false;
                bBarrelSwitch = false;
                bInvert = false;
                bInRange = false;

                iPosition_X = 0;
                iPosition_Y = 0;
                iPressure = 0;
            }
        }//class PenStatus

        /// <summary>
        /// Holds one finger contact: data-arrived and touch flags, position, contact width and
        /// height, and pressure.
        /// </summary>
        public class FingerStatus
        {
            public bool bDataIn = false;
            public bool bTouch = false;

            public int iPosition_X = 0;
            public int iPosition_Y = 0;
            public int iWidth = 0;
            public int iHeight = 0;
            public int iPressure = 0;

            /// <summary>
            /// Copies all seven value fields, so the copy is fully independent of inObj.
            /// </summary>
            public FingerStatus(FingerStatus inObj)
            {
                bDataIn = inObj.bDataIn;
                bTouch = inObj.bTouch;

                iPosition_X = inObj.iPosition_X;
                iPosition_Y = inObj.iPosition_Y;
                iWidth = inObj.iWidth;
                iHeight = inObj.iHeight;
                iPressure = inObj.iPressure;

            }

            /// <summary>
            /// iWidth and iHeight are not assigned here and keep their initializer value 0.
            /// </summary>
            public FingerStatus()
            {
                bDataIn = false;
                bTouch = false;

                iPosition_X = 0;
                iPosition_Y = 0;
                iPressure = 0;
            }
            public FingerStatus(bool _bDataIn, bool _bTouch, int _inPosition_X, int _inPosition_Y, int _iWidth, int _iHeight,int _inPressure)
            {
                bDataIn = _bDataIn;
                bTouch = _bTouch;

                iPosition_X = _inPosition_X;
                iPosition_Y = _inPosition_Y;
                iWidth = _iWidth;
                iHeight = _iHeight;
                iPressure = _inPressure;

            }
            /// <summary>
            /// Same as the seven-argument form but without size, so iWidth and iHeight stay 0 from
            /// their initializers.
            /// </summary>
            public FingerStatus(bool _bDataIn, bool _bTouch, int _inPosition_X, int _inPosition_Y, int _inPressure)
            {
                bDataIn = _bDataIn;
                bTouch = _bTouch;

                iPosition_X = _inPosition_X;
                iPosition_Y = _inPosition_Y;
                iPressure = _inPressure;

            }

        }//class FingerStatus

        /// <summary>
        /// Value type holding a touch flag. Arrays of it, such as strKey_New, start with every
        /// element's bTouch false without any construction.
        /// </summary>
        public struct stuTouchKey
        {
            public bool bTouch;
            public stuTouchKey(bool _boTouchStatus, int _inPressure)
            {
                bTouch = _boTouchStatus;
            }
        }//struct stuTouchKey
        //----------------------------------------
        // VirtualBtn
        //----------------------------------------      
        public class _VirtualBtn
        {
            public string Text = "";
            public bool bVisible = false;
            /// <summary>
            /// StartPos and EndPos default to (0,0). iWidth and iHeight are stored separately and
            /// are not derived from the two points here.
            /// </summary>
            public Point StartPos = new Point();
            public Point EndPos = new Point();
            public int iWidth = 0;
            public int iHeight = 0;
        }
        //----------------------------------------
        // Settings
        //----------------------------------------  
        public class _Settings
        {
            /// <summary>
            /// Unsigned physical size values that stay 0 until set; nothing in this class converts
            /// coordinates with them.
            /// </summary>
            public uint lcm_physical_x;
            public uint lcm_physical_y;

            /// <summary>
            /// Each property below only reads or writes its private backing field, with no
            /// validation or change notification, so setting one has no side effect here.
            /// </summary>
            public bool DisplayCoordinate
            {
                get
                {
                    return _DisplayCoordinate_;
                }
                set
                {
                    _DisplayCoordinate_ = value;
                }
            }
            public bool Display_AlgoInfo
            {
                get
                {
                    return _Display_AlgoInfo_;
                }
                set
                {
                    _Display_AlgoInfo_ = value;
                }
            }
            public bool TouchUpCircle_En
            {
                get
                {
                    return _bTouchUpCircle_;
                }
                set
                {
                    _bTouchUpCircle_ = value;
                }
            }

            public bool HoverCircle_En
            {
                get
                {
                    return _bHoverCircle_En;
                }
                set
                {
                    _bHoverCircle_En = value;
                }
            }

            public bool PenStatusBar_En
            {
                get
                {
                    return _bPenStatusBar_;
                }
                set
                {
                    _bPenStatusBar_ = value;
                }
            }

            public bool Performance_En
            {
                get
                {
                    return _Show_Performace_;
                }
                set
                {
                    _Show_Performace_ = value;
                }
            }          
            public bool bSWAPXY
            {
                get
                {
                    return _bSWAPXY_;
                }
                set
                {
                    _bSWAPXY_ = value;
                }
            }

            public bool bIsShowTrajectoryDot
            {
                get
                {
                    return _bIsShowTrajectoryDot_;
                }
                set
                {
                    _bIsShowTrajectoryDot_ = value;
                }
            }
            /// <summary>
            /// The getter returns the stored list itself, so Add or Remove on the result changes
            /// the setting. The setter replaces the list reference and accepts null.
            /// </summary>
            public List<enSpinDirection> SpinDirection
            {
                get
                {
                    return _SpinDirection_;
                }
                set
                {
                    _SpinDirection_ = value;
                }
            }

            public List<enBackGroundPattern> Pattern
            {
                get
                {
                    return _Pattern_;
                }
                set
                {
                    _Pattern_ = value;
                }
            }

            /// <summary>
            /// All backing flags default to false, so every display option is off in a fresh
            /// _Settings.
            /// </summary>
            private bool _Display_AlgoInfo_ = false;
            private bool _bTouchUpCircle_ = false;
            private bool _bPenStatusBar_ = false;
            private bool _bSWAPXY_ = false;
            private bool _bIsShowTrajectoryDot_ = false;            
            private bool _bHoverCircle_En = false;            
            /// <summary>
            /// Both lists start with one entry, Normal and None respectively, so a fresh _Settings
            /// never has an empty list unless a caller clears or replaces it.
            /// </summary>
            private List<enSpinDirection> _SpinDirection_ = new List<enSpinDirection> { enSpinDirection.Normal };
            private List<enBackGroundPattern> _Pattern_ = new List<enBackGroundPattern> { enBackGroundPattern.None };
            private bool _DisplayCoordinate_ = false;
            private bool _Show_Performace_ = false;
           
        }

        //-------------------------------------------------
        // struct Pressure
        //-------------------------------------------------
        public struct Pressure
        {
            /// <summary>
            /// As a struct, all five fields are 0 when default-constructed; this class does no
            /// mapping between data range and pen width.
            /// </summary>
            public int douScale;
            public int inDataRange_Max;
            public int inDataRange_Min;
            public int inPenWidth_Max;
            public int inPenWidth_Min;
        }
        //-------------------------------------------------
        // struct ReportIndex
        //-------------------------------------------------
        public struct ReportIndex
        {
            /// <summary>
            /// All four counters are 0 in a default value, and copying the struct copies them.
            /// </summary>
            public int iContactCount;
            public int iAlgoMode;
            public int iSNR_FrameCount;
            public int iPen_TermCount;
        }

        /// <summary>
        /// Stays IntPtr.Zero until assigned.
        /// </summary>
        public IntPtr handle;
        public uint frame_cnt;
        public _FileEmployee FileEmployee;
        /// <summary>
        /// MonitorFingerBuff, MonitorPenBuff and _DeltaTimer have no initializer and are null until
        /// assigned.
        /// </summary>
        public FingerStatus[] MonitorFingerBuff;
        public PenStatus MonitorPenBuff;
        public Stopwatch _DeltaTimer;
        /// <summary>
        /// The array has one slot whose element is null, so a Performance must be stored before
        /// performance[0] is used. stylus_performance, by contrast, is created ready to use.
        /// </summary>
        public Performance[] performance = new Performance[1];
        public Performance stylus_performance = new Performance();
        /// <summary>
        /// A one-element array starting at 0.
        /// </summary>
        public int[] iChangeFlag = new int[1];
        public bool bRunningStatus = false;
        public int iFingerID = 0;
        public bool isPenUsing = false;
        public bool bKeyChanged = false;

        public int iMaxSupportPen = 1;

        public bool bTouchStatus = false;
        public int iErrPktCnts = 0;//FW bug status
        public int iFingerCount = 0;
        public int inTxFREQ = 0;
        public bool isCheckSumError = false;
        public byte checkSumData = 0;

        /// <summary>
        /// Both raw buffers are allocated at 64 bytes and start zero-filled.
        /// </summary>
        public byte[] PenRawData = new byte[64];
        public byte[] FingerRawData = new byte[64];

        public enPaintTestObj NowPaintTestObj = enPaintTestObj.none;

        /// <summary>
        /// Struct arrays with one slot each; the element exists immediately with bTouch false.
        /// </summary>
        public stuTouchKey[] strKey_New = new stuTouchKey[1];
        public stuTouchKey[] strKey_Old = new stuTouchKey[1];


        /// <summary>
        /// Each of these class-type arrays has one slot that starts null, unlike the struct key
        /// arrays above, so the slot must be filled before its fields are read.
        /// </summary>
        public FingerStatus[] stuFinger_New = new FingerStatus[1];
        public FingerStatus[] stuFinger_Old = new FingerStatus[1];
        public FingerStatus[] stuFinger2_New = new FingerStatus[1];
        public FingerStatus[] stuFinger2_Old = new FingerStatus[1];
        /// <summary>
        /// Both dictionaries start empty, and reading a missing enPaintingCount key through the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        public Dictionary<enPaintingCount, FingerStatus[]> dicFinger_New = new Dictionary<enPaintingCount, FingerStatus[]>();
        public Dictionary<enPaintingCount, FingerStatus[]> dicFinger_Old = new Dictionary<enPaintingCount, FingerStatus[]>();
        public FingerStatus[] Finger_History = new FingerStatus[1];


        /// <summary>
        /// One-slot arrays whose PenStatus element starts null, like the finger arrays.
        /// </summary>
        public PenStatus[] stuPen_New = new PenStatus[1];
        public PenStatus[] stuPen_Old = new PenStatus[1];
        public PenStatus[] stuPen2_New = new PenStatus[1];
        public PenStatus[] stuPen2_Old = new PenStatus[1];
        public Dictionary<enPaintingCount, PenStatus[]> dicPen_New = new Dictionary<enPaintingCount, PenStatus[]>();
        public Dictionary<enPaintingCount, PenStatus[]> dicPen_Old = new Dictionary<enPaintingCount, PenStatus[]>();
        /// <summary>
        /// Starts at Release.
        /// </summary>
        public enTouchStatus PenTouchStatus = enTouchStatus.Release;

        //MCU 25 setting Use List
        public Dictionary<String, String> DebugSectionMapping = new Dictionary<String, String>();
        /// <summary>
        /// Starts empty, and each key needs its own List&lt;int&gt; created before values can be
        /// added.
        /// </summary>
        public Dictionary<String, List<int>> DebugMappingBuff = new Dictionary<String, List<int>>();
        public int Finger_SNR_FrameCounts = 0;
        public List<float> Finger_lsSNR_Value = new List<float>();       

        //---stylus debug parameter---
        public Dictionary<String, String> PenDebugSectionMapping = new Dictionary<String, String>();
        public Dictionary<String, List<int>> PenDebugMappingBuff = new Dictionary<String, List<int>>();
        /// <summary>
        /// _lock is readonly, so the object used in lock statements cannot be swapped after
        /// construction. DebugPenQ is a non-generic Queue, which is not synchronized by itself, and
        /// its items come back as object.
        /// </summary>
        public readonly object _lock = new object();
        public Queue DebugPenQ = new Queue();
        /// <summary>
        /// Six counters per axis, valid indexes 0 to 5, all starting at 0.
        /// </summary>
        public int[] Pen_SNR_X_FrameCounts = new int[6];
        public int[] Pen_SNR_Y_FrameCounts = new int[6];
        public List<float> Pen_lsSNR_X_Value = new List<float>();
        public List<float> Pen_lsSNR_Y_Value = new List<float>();
    }//public class MultiPaintTool_VAR
}
