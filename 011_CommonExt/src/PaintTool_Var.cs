/*
 * Holds the state of the paint and pen drawing tool: record tool choice, colour palettes per
 * background, display and pen settings, retry and result flags, and line settings per test
 * pattern. WaitForResult is the only method. It stores the line setting for the current test
 * pattern, then copies the error text, retry flag and test result out to the caller, reading the
 * first two under mutRuningHandle. Most settings here start as an enum default, 0 or false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading;
using ThirdPartyTools;

namespace CommonExt
{
    public class PaintTool_Var
    {
        #region Picture tool
        /// <summary>
        /// Each member carries a Description text ("" for none) that can be read through
        /// reflection; RecordToolName starts at none.
        /// </summary>
        public enum RecordTool
        {
            [Description("")]
            none,
            [Description("Paint")]
            Paint,
            [Description("C-Model")]
            CModel
        }
        public RecordTool RecordToolName = RecordTool.none;
        #endregion
        public enum enum_Pen_Status
        {
            NA,
            Hover,
            Touch
        }
        #region Paint Basic color
        /// <summary>
        /// for white background
        /// </summary>
        public Dictionary<int, uint> _BasicColor_ = new Dictionary<int, uint>()
        {
            {0 ,0xFF993333},
            {1 ,0xFFFFD700},
            {2 ,0xFF99CC00},
            {3 ,0xFF0099CC},
            {4 ,0xFF999966},
            {5 ,0xFF336666},
            {6 ,0xFFFF9966},
            {7 ,0xFF996600},
            {8 ,0xFF666666},
            {9 ,0xFF999966},
            {10 ,0xFF33CC33},
            {11 ,0xFF6666CC},
            {12 ,0xFFCCCC33},
            {13 ,0xFFFFCC33},
            {14 ,0xFF993399},
            {15 ,0xFFCC6600},
            {16 ,0xFFCC9933},
            {17 ,0xFF333366},
            {18 ,0xFF6699CC},
            {19 ,0xFF339933},
            {20 ,0xFF663366},
            {21 ,0xFF003300},
            {22 ,0xFFFF3399},
            {23 ,0xFF009966},
            {24 ,0xFF66CCCC},
            {25 ,0xFF9966CC},
            {26 ,0xFFCCCC00},
            {27 ,0xFFFF9966},
            {28 ,0xFF663399},
            {29 ,0xFFFF6666},
            {30 ,0xFF006633},
            {31 ,0xFF333300},
            {32 ,0xFF663300},
            {33 ,0xFFCCCC66},
            {34 ,0xFF336699},
            {35 ,0xFF9933FF},
            {36 ,0xFF0000CC},
            {37 ,0xFF666600},
            {38 ,0xFFFF9900},
            {39 ,0xFF99CC33},
        };
        /// <summary>
        /// for black background
        /// </summary>
        public Dictionary<int, uint> _BlackBackGroundBasicColor_ = new Dictionary<int, uint>()
        {
            {0 ,0x7F1E90FF},
            {1 ,0x7FFF5809},
            {2 ,0x7FBB86FC},
            {3 ,0x7FF4A460},
            {4 ,0x7F518DE2},
            {5 ,0x7FCC0033},
            {6 ,0xFFFF00FF},
            {7 ,0xFFFFD700},
            {8 ,0xFF33CC33},
            {9 ,0xFFFF9900},
            {10 ,0xFF33CC33},
            {11 ,0xFF6666CC},
            {12 ,0xFFCCCC33},
            {13 ,0xFFFFCC33},
            {14 ,0xFF993399},
            {15 ,0xFFCC6600},
            {16 ,0xFFCC9933},
            {17 ,0xFF333366},
            {18 ,0xFF6699CC},
            {19 ,0xFF339933},
            {20 ,0xFF663366},
            {21 ,0xFF003300},
            {22 ,0xFFFF3399},
            {23 ,0xFF009966},
            {24 ,0xFF66CCCC},
            {25 ,0xFF9966CC},
            {26 ,0xFFCCCC00},
            {27 ,0xFFFF9966},
            {28 ,0xFF663399},
            {29 ,0xFFFF6666},
            {30 ,0xFF006633},
            {31 ,0xFF333300},
            {32 ,0xFF663300},
            {33 ,0xFFCCCC66},
            {34 ,0xFF336699},
            {35 ,0xFF9933FF},
            {36 ,0xFF0000CC},
            {37 ,0xFF666600},
            {38 ,0xFFFF9900},
            {39 ,0xFF99CC33},
        };

        /// <summary>
        /// Starts empty, so an enBackGroundColor must be added before it is looked up, or the
        /// indexer throws KeyNotFoundException. The two palettes above are each keyed 0 to 39 and
        /// hold the same values for keys 10 to 39.
        /// </summary>
        public Dictionary<enBackGroundColor, Dictionary<int, uint>> SelectBasicColor = new Dictionary<enBackGroundColor, Dictionary<int, uint>>();
        #endregion
        #region Instance
        /// <summary>
        /// The settings type is nested in MultiPaintTool_VAR; each PaintTool_Var gets its own new
        /// instance.
        /// </summary>
        public MultiPaintTool_VAR._Settings Settings = new MultiPaintTool_VAR._Settings();
        #endregion

        #region Setting Use
        public bool bPaintingMonitor_Runing = false;

        #region Calculate Form
        public DataDisplayMode CoordinateDisplayMode = DataDisplayMode.ListMode;
        public ScreenList ScreenShow = ScreenList.Fill_Form;
        #endregion

        #region Fill Form
        public enBackGroundColor BackGroundColor = enBackGroundColor.White;
        public enBackGroundPattern Pattern = enBackGroundPattern.Straight_Line;
        public enPenPressureEffect PenPressure = enPenPressureEffect.None;
        public enPenTiltType PenTiltType = enPenTiltType.XY_Tilt;
        //Spin
        public enSpinDirection _SpinDirection = enSpinDirection.Normal;
        #endregion

        public bool ShowWelrovikIcon = false;
        public double douScale_Height = 0;
        public double douScale_Width = 0;
        public System.Drawing.Size PanelSize = new System.Drawing.Size();

        /// <summary>
        /// drawer algo mode selected
        /// </summary>
        public int AlgoMode = 0;
        /// <summary>
        /// iReportRateCount is IDRIVER report Datagram signal package count.
        /// </summary>
        public int iReportRateCount = 0;
        /// <summary>
        /// IDRIVER report Datagram signal package time interval for calculate report rate. Unit Sec
        /// </summary>
        public int iPenReportRate = 0;
        public int inCountDown = 0;

        /// <summary>
        /// Peldano Calibration Point angle
        ///     |1|4|
        ///     |2|5|
        ///     |3|6|
        /// </summary>
        public int[] Algo_Peldano = new int[6];
        #endregion

        #region Component Color
        /// <summary>
        /// The three colour arrays are null until assigned; _ComColor is the only colour member
        /// created with the instance.
        /// </summary>
        public System.Drawing.Color[] coFingerColor;
        public System.Drawing.Color[] inFingerColorRBG;
        public IntPtr[] _ColorPen;
        public ComponentColor _ComColor = new ComponentColor();
        #endregion

        public bool bClickResultButton = false;
        public int inTimeOut = 0;

        #region Setting the keys of increasing the L value
        public int Key_Scale = 1;
        #endregion

        public int inRetry = 0;
        public int inRetryUplimit = 0;
        public bool bPaintingTestRetryFail = false;
        public bool bPaintingTestTestResult = false;
        public bool bOutOfRange = false;
        public bool bDetect_FingerPass = false;

        public TrajectoryTemplate _TrajectoryRectangle = new TrajectoryTemplate();
        public TrajectoryTemplate _TrajectoryCross = new TrajectoryTemplate();
        public enPaintTestPattern g_NowTestPattern;
        /// <summary>
        /// Created unowned, so the first WaitOne on any thread succeeds at once. A Mutex is owned
        /// by the thread that took it and must be released on that same thread.
        /// </summary>
        public Mutex mutRuningHandle = new Mutex(false);
        public bool m_bTestResult = false;
        public bool m_bRetryFail = false;
        public bool MuHandle = false;

        /// <summary>
        /// StringBuilder for return message (Paint Module)
        /// </summary>
        public StringBuilder ReturnErrMsg = new StringBuilder();
        /// <summary>
        /// Holds the line setting last passed to WaitForResult, boxed as object.
        /// </summary>
        public object m_LineDirection;
        public List<LineSetting_Rectangle> lsRectangleLineSetting = new List<LineSetting_Rectangle>();
        public List<LineSetting_Rectangle3> lsRectangle3LineSetting = new List<LineSetting_Rectangle3>();
        public List<LineSetting_Cross> lsCrossLineSetting = new List<LineSetting_Cross>();

        /// <summary>
        /// Blocks only while another thread holds mutRuningHandle; it does not wait on any event
        /// before returning m_bTestResult.
        /// </summary>
        public bool WaitForResult(object LineDirection, ref string strErrcodeValue, ref bool bExitTest)
        {
            switch (g_NowTestPattern)
            {
                // Rectangle patterns need a LineSetting_Rectangle and cross patterns a
                // LineSetting_Cross; a value of another type makes the cast throw
                // InvalidCastException. Any other pattern leaves m_LineDirection and
                // isFinishChangePatten as they were.
                case enPaintTestPattern.Paint_PaintRectangle:
                case enPaintTestPattern.Paint_PenRectangle:
                    m_LineDirection = (LineSetting_Rectangle)LineDirection;
                    // Only ever set to true in this class; nothing here resets it.
                    isFinishChangePatten = true;
                    break;
                case enPaintTestPattern.Paint_PaintCross:
                case enPaintTestPattern.Paint_PenCross:
                    m_LineDirection = (LineSetting_Cross)LineDirection;
                    isFinishChangePatten = true;
                    break;
            }

            mutRuningHandle.WaitOne();
            // Appends rather than replaces, and ReturnErrMsg is not cleared, so calling twice adds
            // the same text twice.
            strErrcodeValue += ReturnErrMsg.ToString();
            bPaintingTestRetryFail = m_bRetryFail;
            // bExitTest takes the retry-fail flag, so a retry failure tells the caller to leave
            // the test.
            bExitTest = m_bRetryFail;
            if (mutRuningHandle != null)
                mutRuningHandle.ReleaseMutex();
            bPaintingTestTestResult = m_bTestResult;

            return m_bTestResult;
        }
        /// <summary>
        /// Starts unsignaled; each Set lets one WaitOne through and then resets on its own.
        /// </summary>
        public AutoResetEvent report_WaitHandle = new AutoResetEvent(false);
        public readonly Object report_lock = new Object();
        /// <summary>
        /// A non-generic Queue, so dequeued items come out as object and need a cast. The Queue
        /// itself does no locking.
        /// </summary>
        public Queue report_q = new Queue();

        /// <summary>
        /// Set true by WaitForResult for rectangle and cross patterns only.
        /// </summary>
        public bool isFinishChangePatten = false;
    }
}
