/*
 * Holds the shared state of the CDC data tool, together with a small holder for values guarded
 * across threads. MultiCDCTool_VAR collects the raw bytes of one frame, the current V3 or V6 CDC
 * selection and short-test values. For mutual, self, key and pen data it keeps a current buffer
 * beside maximum, minimum, signal, first-frame and delta buffers. Its constructor pre-fills the
 * short-test, self and pen dictionaries, so lookups by enum key find an entry. CDC_DECODE_TYPE
 * guards the decode type and the data-ready flag, each with its own Mutex.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace CommonExt
{
    /// <summary>
    /// CDC环境变量.
    /// </summary>
    public class MultiCDCTool_VAR
    {
        public IntPtr handle;                       // FW handle.
        public List<byte> One_Frame_AllNode;		// 傳回 One_Frame_AllNode (還未轉成Touch+ Pen形式.
        public int iErrPktCnts = 0;                 // Error Count;
        public V3_CDC_MODE_Define.CDC_Contain V3_NowSelect_CDC;
        public V6_CDC_MODE_Define.CDC_Contain V6_NowSelect_CDC;
        public Dictionary<SHORT_NAME, SHORT_STRUCT> Dic_ShortValue;
        public _FileEmployee FileEmployee;       // 1stFrame  .ini FW Setting 暫存區.

        public object PenMode_SubName;
        public object BG_SelectedParam;

        /// <summary>
        /// These arrays start null, so check for null before using them.
        /// </summary>
        public int[] mc = null;
        public int[] sc_x = null;
        public int[] sc_y = null;
        public int[] pen_x = null;
        public int[] pen_y = null;
        public int[] key_mc = null;
        public int[] key_x = null;
        public int[] key_y = null;

        public int[] iSetAllNodeInitParameter_mutual;
        public int[] iSetAllNodeInitParameter_Self;
        public int[] iSetAllNodeInitParameter_M_key;
        public int[] iSetAllNodeInitParameter_S_key;

        public int Rcv_IntrptData_MaxLimit = 0;     //突然開燈會有interrupt，因爲BigCBufIndex必須從0開始，所以要丟掉一些interrupt data
        public int Rcv_IntrptData_Cnt = 0;          //突然開燈會有interrupt，因爲BigCBufIndex必須從0開始，所以要丟掉一些interrupt data
        public Boolean bRunningStatus = false;
        /// <summary>
        /// This handle is left null here and must be assigned an AutoResetEvent before anything
        /// waits on it or signals it.
        /// </summary>
        public AutoResetEvent cdc_waitHandle = null;
        /// <summary>
        /// Add for single frame.
        /// </summary>
        public int[,] MutualData = new int[1, 1];
        /// <summary>
        /// The mutual and key buffers start as 1x1 or one-element arrays, so their lengths say
        /// nothing about the panel until they are replaced.
        /// </summary>
        public int[,] MutualData_Max = new int[1, 1];
        public int[,] MutualData_Min = new int[1, 1];
        public int[,] MutualData_Signal = new int[1, 1];
        public int[,] MutualData_1stFrame = new int[1, 1];
        public int[,] MutualData_Delta = new int[1, 1];
        public int[,] MutualData_Win2 = new int[1, 1];

        public int[] MutualKey      = new int[1];
        public int[] MutualKey_Max  = new int[1];
        public int[] MutualKey_Min  = new int[1];
        public int[] MutualKey_Signal = new int[1];
        public int[] MutualKey_1stFrame = new int[1];
        public int[] MutualKey_Delta = new int[1];

        /// <summary>
        /// The constructor gives each enSelf key returned by EnumToList an empty array, so indexing
        /// by those keys finds an entry. An empty array has no slots, so storing data means
        /// replacing the array rather than writing into it.
        /// </summary>
        public Dictionary<enSelf, int[]> SelfData = new Dictionary<enSelf, int[]>();
        public Dictionary<enSelf, int[]> SelfData_Max = new Dictionary<enSelf, int[]>();
        public Dictionary<enSelf, int[]> SelfData_Min = new Dictionary<enSelf, int[]>();
        public Dictionary<enSelf, int[]> SelfData_Signal = new Dictionary<enSelf, int[]>();
        public Dictionary<enSelf, int[]> SelfData_1stFrame = new Dictionary<enSelf, int[]>();
        public Dictionary<enSelf, int[]> SelfData_Delta = new Dictionary<enSelf, int[]>();

        public Dictionary<enSelf, int[]> SelfKey = new Dictionary<enSelf, int[]>();
        public Dictionary<enSelf, int[]> SelfKey_Max = new Dictionary<enSelf, int[]>();
        public Dictionary<enSelf, int[]> SelfKey_Min = new Dictionary<enSelf, int[]>();
        public Dictionary<enSelf, int[]> SelfKey_Signal = new Dictionary<enSelf, int[]>();
        public Dictionary<enSelf, int[]> SelfKey_1stFrame = new Dictionary<enSelf, int[]>();
        public Dictionary<enSelf, int[]> SelfKey_Delta = new Dictionary<enSelf, int[]>();

        /// <summary>
        /// Every enPenCDC key except none gets an empty list in the constructor, so looking up
        /// enPenCDC.none throws KeyNotFoundException.
        /// </summary>
        public Dictionary<enPenCDC, List<short>> Orig_PenData = new Dictionary<enPenCDC, List<short>>();
        public Dictionary<enPenCDC, List<short>> PenData_Max = new Dictionary<enPenCDC, List<short>>();
        public Dictionary<enPenCDC, List<short>> PenData_Min = new Dictionary<enPenCDC, List<short>>();
        public Dictionary<enPenCDC, List<short>> PenData_1stFrame = new Dictionary<enPenCDC, List<short>>();


        /// <summary>
        /// These three dictionaries start empty; the constructor adds no keys to them.
        /// </summary>
        public Dictionary<Pen_CDC_Format.TEST_MODE_PEN_MPP, short[][]> MPP_PenData = new Dictionary<Pen_CDC_Format.TEST_MODE_PEN_MPP, short[][]>();
        public Dictionary<Pen_CDC_Format.TEST_MODE_PEN_USI, short[][]> USI_PenData = new Dictionary<Pen_CDC_Format.TEST_MODE_PEN_USI, short[][]>();
        public Dictionary<Pen_CDC_Format.TEST_MODE_PEN_WGP, short[][]> WGP_PenData = new Dictionary<Pen_CDC_Format.TEST_MODE_PEN_WGP, short[][]>();


        public enCDCSMStyle CDC_Data_Style = enCDCSMStyle.None;
        public bool bGet1stFrame = false;
        public int iSetAllNodeInitParameter_Pen = 0x00;
        public int iWin2Threshold=0;

        public MultiCDCTool_VAR()
        {
            #region shorttest
            Dic_ShortValue = new Dictionary<SHORT_NAME, SHORT_STRUCT>();
            // Dictionary.Add throws on a repeated key, so this loop needs each key from EnumToList
            // to appear only once. Every entry gets its own empty ListArray.
            foreach (SHORT_NAME key in ThirdPartyTools.EnumTool.EnumToList<SHORT_NAME>())
            {
                    var s = new SHORT_STRUCT();
                    s.ListArray = new List<int>();
                    Dic_ShortValue.Add(key, s);
            }
            #endregion
            #region Multi CDC TOOL Public paramater
            // One_Frame_AllNode starts as an empty list rather than null, so bytes can be appended
            // right away.
            One_Frame_AllNode = new List<byte>();

            foreach (enSelf SelfMode in ThirdPartyTools.EnumTool.EnumToList<enSelf>())
            {
                SelfData.Add(SelfMode, new int[] { });
                SelfData_Max.Add(SelfMode, new int[] { });
                SelfData_Min.Add(SelfMode, new int[] { });
                SelfData_Signal.Add(SelfMode, new int[] { });
                SelfData_1stFrame.Add(SelfMode, new int[] { });
                SelfData_Delta.Add(SelfMode, new int[]    { });

                SelfKey.Add(SelfMode, new int[] { });
                SelfKey_Max.Add(SelfMode, new int[] { });
                SelfKey_Min.Add(SelfMode, new int[] { });
                SelfKey_Signal.Add(SelfMode, new int[] { });
                SelfKey_1stFrame.Add(SelfMode, new int[] { });
                SelfKey_Delta.Add(SelfMode, new int[]    { });
            }

            foreach (enPenCDC PenMode in ThirdPartyTools.EnumTool.EnumToList<enPenCDC>())
            {
                if (PenMode == enPenCDC.none) continue;
                Orig_PenData.Add(PenMode, new List<short>());

                PenData_Max.Add(PenMode, new List<short>());
                PenData_Min.Add(PenMode, new List<short>());
                PenData_1stFrame.Add(PenMode, new List<short>());
            }
            #endregion
        }

        /// <summary>
        /// Key是否為HW Key, ex.二代.
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        public Boolean IsHW_Key(object shape)
        {
            // Unboxing requires shape to hold an enKey_Mode or its underlying integer type;
            // anything else throws InvalidCastException. Only HW_Key_1 and HW_Key_2 count as
            // hardware keys.
            enKey_Mode _mode = (enKey_Mode)shape;
            if (_mode == enKey_Mode.HW_Key_1) return true;
            if (_mode == enKey_Mode.HW_Key_2) return true;
            return false;   // else
        }

        /// <summary>
        /// 只有模擬2進制轉換到10進制(模擬ic,V12A)
        /// </summary>
        /// <param name="VrefL"></param>
        /// <returns></returns>
        public int ConvertVrefL(double VrefL)
        {
            // System.Math.Ceiling -> parameter向上進位
            if (VrefL >= (double)0.8)
            { return (int)System.Math.Ceiling((VrefL - 0.8D) * 10D); }
            else
            { return (int)System.Math.Ceiling((VrefL + 0.8D) * 10D); }
        }
    }

    /// <summary>
    /// Each property pairs a field with its own Mutex. The setter holds the mutex while writing.
    /// The getter waits until no other thread holds the mutex, releases it, and then reads the
    /// field. A Mutex must be released by the thread that acquired it, so keep each WaitOne and its
    /// ReleaseMutex in the same accessor.
    /// </summary>
    public class CDC_DECODE_TYPE
    {
        private Mutex Mutex_DECODE_TYPE_ = new Mutex();
        /// <summary>
        /// Until a value is set, DECODE_TYPE reads InterruptIn_Other.
        /// </summary>
        private enDECODE_TYPE DECODE_TYPE_tmp = enDECODE_TYPE.InterruptIn_Other;
        private Mutex Mutex_CDC_StopFlag_ = new Mutex();
        /// <summary>
        /// This field backs bContinueDataAllRcved, which reads false until set.
        /// </summary>
        private Boolean _bIsDataReady = false;

        public enDECODE_TYPE DECODE_TYPE
        {
            get
            {
                Mutex_DECODE_TYPE_.WaitOne();
                Mutex_DECODE_TYPE_.ReleaseMutex();
                return DECODE_TYPE_tmp;
            }
            set
            {
                Mutex_DECODE_TYPE_.WaitOne();
                DECODE_TYPE_tmp = value;
                Mutex_DECODE_TYPE_.ReleaseMutex();
            }
        }

        public Boolean bContinueDataAllRcved
        {
            get
            {
                Mutex_CDC_StopFlag_.WaitOne();
                if (Mutex_CDC_StopFlag_ != null) Mutex_CDC_StopFlag_.ReleaseMutex();
                return _bIsDataReady;
            }
            set
            {
                Mutex_CDC_StopFlag_.WaitOne();
                _bIsDataReady = value;
                if (Mutex_CDC_StopFlag_ != null) Mutex_CDC_StopFlag_.ReleaseMutex();
            }
        }
    }
}
