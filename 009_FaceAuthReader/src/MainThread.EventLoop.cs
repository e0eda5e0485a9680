/*
 * Drives the reader's main worker thread as a table-driven state machine. Start-up handling runs
 * first, with no message. The loop then waits up to one second at a time on thisThreadEvent,
 * drains thisThreadRcvQueue, turns each message ID into a DEF_MEVT event, and calls the handler
 * found at the current State and that event in a local two-dimensional delegate table.
 * thisThreadStatus is the only thing that ends the loop normally, and every pass, signalled or
 * not, also samples machine-wide CPU use and runs the end-flag, debugger and watchdog checks.
 * Whether the loop ends normally or by exception, the finally block shuts down the hardware when
 * its thread is running and ends both windows.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using HardwareDriver;
using EvdeLio;
using static EvdeLio.ReaderLog;
using DisplayControl;
using FaceVerify;
using FaceCamera;
using System.Security.Policy;
using System.Diagnostics.Eventing.Reader;
using System.Media;
using System.Runtime.CompilerServices;
using CameraDAO;


namespace FaceAuthReader
{
    public partial class MainThread : IDisposable
    {
        /// <summary>
        /// Runs until thisThreadStatus turns false or an exception escapes, so it is the body of a
        /// long-lived thread, and it returns only after the finally block has run. Events reach
        /// handlers only through the table built below. The queue is drained only after a signalled
        /// wait, so code that enqueues into thisThreadRcvQueue also has to signal thisThreadEvent
        /// for its message to be handled promptly.
        /// </summary>
        public void run()
        {
            // Dispatch table read as matrixFunction[row, column]: the row comes from the numeric
            // State and the column from the numeric event. It has 19 rows and 81 columns, so only
            // State 0–18 and event 0–80 can be indexed; anything larger throws
            // IndexOutOfRangeException, which the outer catch turns into thread shutdown. Columns
            // 30, 32, 33, 75, 77 and 78 hold the same handler in every row (F0030, FEXIT, F9999,
            // F0175, F1877, F1878), so those events are acted on in any state. Cells holding _FNOP
            // are combinations with no dedicated handler.
            MatrixFunctions[,] matrixFunction =
            {
                {
                    F0000, F0001, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    F0020, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0028, F0029,
                    F0030, _FNOP, FEXIT, F9999, _FNOP, F0034, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0175, _FNOP, F1877, F1878, _FNOP,
                    _FNOP
                },
                {
                    _FNOP, _FNOP, F0102, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0218, _FNOP,
                    F0120, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0027, F0128, _FNOP,
                    F0030, _FNOP, FEXIT, F9999, _FNOP, F0034, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, F0153, F0154, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    F1470, _FNOP, _FNOP, _FNOP, _FNOP, F0175, F0176, F1877, F1878, F0179,
                    F0180
                },
                {
                    _FNOP, _FNOP, _FNOP, F0203, F0204, F0205, F0206, _FNOP, _FNOP, _FNOP,
                    F0210, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0218, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0027, F0028, _FNOP,
                    F0030, F0232, FEXIT, F9999, _FNOP, F0234, F0235, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, F0273, _FNOP, F0175, _FNOP, F1877, F1878, F0179,
                    _FNOP
                },
                {
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0307, F0308, F0309,
                    F0310, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0218, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0326, F0027, F0028, _FNOP,
                    F0030, F0232, FEXIT, F9999, _FNOP, F0234, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0175, _FNOP, F1877, F1878, F0179,
                    _FNOP
                },
                {
                    _FNOP, _FNOP, _FNOP, F0203, F0404, F0405, F0406, _FNOP, _FNOP, _FNOP,
                    _FNOP, F0411, F0412, F0413, _FNOP, _FNOP, _FNOP, _FNOP, F0218, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0027, F0028, _FNOP,
                    F0030, F0432, FEXIT, F9999, _FNOP, F0234, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0175, _FNOP, F1877, F1878, F0179,
                    _FNOP
                },
                {
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0506, _FNOP, _FNOP, _FNOP,
                    _FNOP, F0411, _FNOP, F0413, F0514, F0515, F0516, F0517, F0218, _FNOP,
                    _FNOP, _FNOP, F0522, _FNOP, _FNOP, _FNOP, _FNOP, F0027, F0028, _FNOP,
                    F0030, _FNOP, FEXIT, F9999, F0533, F0234, _FNOP, F0537, F0538, F0539,
                    F0540, F0541, F0542, F0543, F0544, F0545, F0546, F0547, F0548, F0549,
                    F0550, F0551, F0552, _FNOP, _FNOP, F0555, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0567, F0568, F0569,
                    F0570, _FNOP, F0572, _FNOP, _FNOP, F0175, _FNOP, F1877, F1878, F0179,
                    _FNOP
                },
                {
                    _FNOP, _FNOP, F0602, _FNOP, _FNOP, _FNOP, F0506, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0218, F0619,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0027, F0028, _FNOP,
                    F0030, _FNOP, FEXIT, F9999, _FNOP, F0034, F0635, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    F0660, _FNOP, _FNOP, _FNOP, F0664, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    F0570, _FNOP, _FNOP, _FNOP, _FNOP, F0175, _FNOP, F1877, F1878, F0179,
                    _FNOP
                },
                {
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0218, _FNOP,
                    F0020, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0128, _FNOP,
                    F0030, _FNOP, FEXIT, F9999, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, F1663, F0664, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0175, _FNOP, F1877, F1878, F0179,
                    _FNOP
                },
                {
                    _FNOP, _FNOP, F0802, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0218, _FNOP,
                    F0120, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0027, F0128, _FNOP,
                    F0030, _FNOP, FEXIT, F9999, _FNOP, F0034, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, F0153, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    F1470, _FNOP, _FNOP, _FNOP, _FNOP, F0175, F0176, F1877, F1878, F0179,
                    F0180
                },
                {
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0218, _FNOP,
                    _FNOP, F0921, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0027, F0028, _FNOP,
                    F0030, _FNOP, FEXIT, F9999, _FNOP, F0234, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0175, _FNOP, F1877, F1878, F0179,
                    _FNOP
                },
                {
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, F0411, _FNOP, _FNOP, F0514, F0515, F0516, F0517, F0218, _FNOP,
                    _FNOP, _FNOP, F0522, _FNOP, _FNOP, _FNOP, _FNOP, F0027, F0028, _FNOP,
                    F0030, _FNOP, FEXIT, F9999, F0533, F0234, _FNOP, F0537, F0538, F0539,
                    F0540, F0541, F0542, F0543, F0544, F0545, F0546, F0547, F0548, F0549,
                    F0550, F0551, F0552, _FNOP, _FNOP, F0555, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0567, F0568, F0569,
                    F0570, _FNOP, F0572, _FNOP, _FNOP, F0175, _FNOP, F1877, F1878, F0179,
                    _FNOP
                },
                {
                    _FNOP, _FNOP, F1102, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0218, _FNOP,
                    F0120, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0027, F0128, _FNOP,
                    F0030, _FNOP, FEXIT, F9999, _FNOP, F0034, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, F0153, F0154, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    F1470, _FNOP, _FNOP, _FNOP, _FNOP, F0175, F0176, F1877, F1878, F0179,
                    F0180
                },
                {
                    _FNOP, _FNOP, _FNOP, F0203, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, F0411, F1212, F0413, _FNOP, _FNOP, _FNOP, _FNOP, F0218, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0027, F0028, _FNOP,
                    F0030, F0232, FEXIT, F9999, _FNOP, F0234, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0175, _FNOP, F1877, F1878, F0179,
                    _FNOP
                },
                {
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    F1210, F0411, _FNOP, _FNOP, _FNOP, F1215, _FNOP, _FNOP, F0218, _FNOP,
                    _FNOP, _FNOP, _FNOP, F1223, F1224, F1225, _FNOP, F0027, F0028, _FNOP,
                    F0030, _FNOP, FEXIT, F9999, _FNOP, F0234, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0175, _FNOP, F1877, F1878, F0179,
                    _FNOP
                },
                {
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, F0411, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0027, F0028, _FNOP,
                    F0030, _FNOP, FEXIT, F9999, _FNOP, F0234, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F1456, F1457, F1458, F1459,
                    F1460, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    F1470, F1471, _FNOP, _FNOP, _FNOP, F0175, _FNOP, F1877, F1878, F0179,
                    _FNOP
                },
                {
                    _FNOP, _FNOP, F1502, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, F0411, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F1519,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0027, F0028, _FNOP,
                    F0030, _FNOP, FEXIT, F9999, _FNOP, F0234, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F1565, F1566, _FNOP, _FNOP, _FNOP,
                    F1470, _FNOP, _FNOP, _FNOP, _FNOP, F0175, _FNOP, F1877, F1878, F0179,
                    _FNOP
                },
                {
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0027, F0028, _FNOP,
                    F0030, _FNOP, FEXIT, F9999, _FNOP, F0234, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, F1661, F1662, F1663, F1664, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, F1674, F0175, _FNOP, F1877, F1878, F0179,
                    _FNOP
                },
                {
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    F1710, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0218, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0027, F0028, _FNOP,
                    F0030, _FNOP, FEXIT, F9999, _FNOP, F0234, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0175, _FNOP, F1877, F1878, F0179,
                    _FNOP
                },
                {
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0028, _FNOP,
                    F0030, _FNOP, FEXIT, F9999, _FNOP, F0234, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, _FNOP,
                    _FNOP, _FNOP, _FNOP, _FNOP, _FNOP, F0175, F1876, F1877, F1878, _FNOP,
                    _FNOP
                }
            };

            // Everything from start-up handling to the last dispatched message runs inside this
            // try. Any exception, including one thrown by a handler, therefore ends the whole loop
            // rather than just the current message, and the finally below runs in both the normal
            // and the failing case.
            try
            {
                // Declared here but assigned only after the start-up handler has run, so a failure
                // inside F0000 reaches the catch before the counter is ever created.
                PerformanceCounter cpuPerformanceCounter;
                //起動直後の初期化をメッセージ受信前に行う。
                DEF_MEVT mEvt = DEF_MEVT.E00_START_UP;
                // Start-up is driven with no message at all: this null goes straight to F0000, so
                // any use of the message body there would throw and end the thread through the
                // catch.
                CommMessage startUpMsg = null;
                // Called directly rather than through the table, which is why it runs before the
                // first wait. It is the same delegate that sits in row 0, column 0, and mEvt keeps
                // E00_START_UP only until the first recognised message replaces it.
                F0000(mEvt, startUpMsg);
                // The "_Total" instance measures processor time across all cores and all
                // processes, not just this one. A counter of this kind yields 0 on its first
                // NextValue call and afterwards reports the average since the previous call, so
                // each reading below covers roughly one loop pass.
                cpuPerformanceCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");

                // This flag is the loop's only exit condition. It is cleared below when a dequeue
                // fails, and it is also rechecked while draining, so clearing it elsewhere stops
                // processing after the current message.
                while (thisThreadStatus)
                {
                    // Blocks for at most 1000 ms. res is true only when the event was signalled.
                    // On timeout the pass still runs the CPU, end-flag, debugger and watchdog
                    // checks, so those run about once a second even when no messages arrive.
                    bool res = thisThreadEvent.WaitOne(1000);

                    // CPU使用率が高い場合にログ出力
                    float cpuUsage = cpuPerformanceCounter.NextValue();
                    // The 90 percent threshold is inclusive: a reading of 90.0 logs, 89.9 does
                    // not. The first reading after the counter is created is 0, so the first pass
                    // never logs.
                    if (cpuUsage >= 90f)
                    {
                        // Only logs; nothing is throttled or delayed, so sustained load produces
                        // one warning on every loop pass.
                        ReaderLog.Warn($"High CPU usage detected: {cpuUsage}%");
                    }

                    // Runs on every pass: ahead of queue draining on signalled passes, and alone,
                    // apart from the checks at the end, on timed-out ones.
                    CheckEndFlag();

                    // A timed-out pass skips this block entirely. Messages enqueued without a
                    // signal therefore stay queued until some later wait is signalled.
                    if (res)
                    {
                        // One signal can cover several messages, because this keeps dequeuing
                        // until the queue is empty, so producers need not signal once per message.
                        // Rechecking thisThreadStatus stops draining as soon as a handler or
                        // another thread clears it, leaving any remaining messages unprocessed.
                        while (thisThreadRcvQueue.Count() != 0 && thisThreadStatus)
                        {
                            CommMessage mEvtMsg;
                            // Count() has just reported at least one item, so a failed TryDequeue
                            // means the queue changed under the loop. This is handled as a stop
                            // condition, not retried.
                            if (thisThreadRcvQueue.TryDequeue(out mEvtMsg) == false)
                            {
                                // Clearing the flag ends both loops. The break leaves the draining
                                // loop, the debugger check and watchdog call still run once, and
                                // then the outer while test fails and control reaches the finally
                                // without another wait.
                                thisThreadStatus = false;
                                break;
                            }
                            //メッセージをイベントに変換する
                            switch (mEvtMsg.head.messageID)
                            {
                                // Each case only chooses the event; no handler runs inside the
                                // switch. The chosen event, not the message, decides the table
                                // column. A new message type therefore needs a case here and, if
                                // its event value is beyond 80, a new column in every row, since a
                                // rectangular array initializer must give each row the same
                                // length.
                                case CommMessage.DEF_MSGID_INIT_RES:
                                    mEvt = DEF_MEVT.E01_SETUP_RES;
                                    break;
                                case CommMessage.DEF_MSGID_ICCARD_CHECK_RES:
                                    mEvt = DEF_MEVT.E02_FIND_ICCARD_RES;
                                    break;
                                case CommMessage.DEF_MSGID_CHOICE_AUTH_RES:
                                    mEvt = DEF_MEVT.E03_AUTH_SYS;
                                    break;
                                case CommMessage.DEF_MSGID_OCR_RESULT_RES:
                                    mEvt = DEF_MEVT.E04_OCR_RES;
                                    break;
                                case CommMessage.DEF_MSGID_GET_FACE_PICT_RES:
                                    mEvt = DEF_MEVT.E05_GET_FACE_RES;
                                    break;
                                case CommMessage.DEF_MSGID_FEATURE_EXTRACTION_RES:
                                    mEvt = DEF_MEVT.E06_FEATURE_QUANTITY_RES;
                                    break;
                                case CommMessage.DEF_MSGID_TAKE_FACE_RES:
                                    mEvt = DEF_MEVT.E07_TAKE_FACE_RES;
                                    break;
                                case CommMessage.DEF_MSGID_FACE_AUTH_RES:
                                    mEvt = DEF_MEVT.E08_FA_RES;
                                    break;
                                // A request-style ID maps to an event just like the responses
                                // around it; the table draws no line between requests and
                                // responses.
                                case CommMessage.DEF_MSGID_FACE_AUTH_FAILURE_REQ:
                                    mEvt = DEF_MEVT.E09_FA_NG;
                                    break;
                                case CommMessage.DEF_MSGID_NOPIN_AUTH_RES:
                                    mEvt = DEF_MEVT.E10_AUTH_NOPIN_RES;
                                    break;
                                case CommMessage.DEF_MSGID_INPUT_PIN_REQ:
                                    mEvt = DEF_MEVT.E11_START_INPUT_PIN;
                                    break;
                                case CommMessage.DEF_MSGID_INPUT_PIN_AUTH_REQ:
                                    mEvt = DEF_MEVT.E12_PIN_INPUT;
                                    break;
                                case CommMessage.DEF_MSGID_PIN_AUTH_RES:
                                    mEvt = DEF_MEVT.E13_AUTH_PIN_RES;
                                    break;
                                case CommMessage.DEF_MSGID_CONSENT_HEALTH_REQ:
                                    mEvt = DEF_MEVT.E14_CONF_AGREE;
                                    break;
                                case CommMessage.DEF_MSGID_VALIDATED_DATE_REQ:
                                    mEvt = DEF_MEVT.E15_CONF_VARIDITY;
                                    break;
                                case CommMessage.DEF_MSGID_GET_CONSENT_REQ:
                                    mEvt = DEF_MEVT.E16_GET_AGREE;
                                    break;
                                case CommMessage.DEF_MSGID_CHOICE_EXPENSIVE_REQ:
                                    mEvt = DEF_MEVT.E17_EXPENSIVE;
                                    break;
                                case CommMessage.DEF_MSGID_EJECT_REQ:
                                    mEvt = DEF_MEVT.E18_EJECT;
                                    break;
                                case CommMessage.DEF_MSGID_STOP_MONITORING_CARD_RES:
                                    mEvt = DEF_MEVT.E19_STOP_MONITORING_CARD_RES;
                                    break;
                                case CommMessage.DEF_MSGID_CHECK_MODE_RES:
                                    mEvt = DEF_MEVT.E20_CHECK_MODE_RES;
                                    break;
                                case CommMessage.DEF_MSGID_VISUALLY_CHECK_RES:
                                    mEvt = DEF_MEVT.E21_VISUALLYAUTH_RES;
                                    break;
                                case CommMessage.DEF_MSGID_FIRST_REGISTRATION_RECEPTION:
                                    mEvt = DEF_MEVT.E22_FIRST_REGIST_RECEPTION;
                                    break;
                                // The IDs and events here do not share suffixes: the _REQ ID
                                // yields E23_FIRST_REGIST_RES and the _RES ID yields E24. Handlers
                                // see only the event, so this pairing is what has to be kept when
                                // either side changes.
                                case CommMessage.DEF_MSGID_FIRST_REGISTRATION_REQ:
                                    mEvt = DEF_MEVT.E23_FIRST_REGIST_RES;
                                    break;
                                case CommMessage.DEF_MSGID_FIRST_REGISTRATION_RES:
                                    mEvt = DEF_MEVT.E24_FIRST_REGIST_COMPLLETE_RES;
                                    break;
                                case CommMessage.DEF_MSGID_FIRST_REGISTRATION_EXIT:
                                    mEvt = DEF_MEVT.E25_FIRST_REGIST_EXIT_RES;
                                    break;
                                case CommMessage.DEF_MSGID_FA_TIMEOUT_REQ:
                                    mEvt = DEF_MEVT.E26_FA_TIMEOUT;
                                    break;
                                case CommMessage.DEF_MSGID_BUZZER_TIMEOUT_REQ:
                                    mEvt = DEF_MEVT.E27_BUZZER_TIMEOUT;
                                    break;
                                case CommMessage.DEF_MSGID_ROTATION_TIMEOUT_REQ:
                                    mEvt = DEF_MEVT.E28_ROTATION_TIMEOUT;
                                    break;
                                case CommMessage.DEF_MSGID_WAITING_CONNECTION_TIMEOUT_REQ:
                                    mEvt = DEF_MEVT.E29_WAITING_CONNECT_TIMEOUT;
                                    break;
                                case CommMessage.DEF_MSGID_ERROR_REQ:
                                    mEvt = DEF_MEVT.E30_ERROR_NOTIFICATION;
                                    break;
                                case CommMessage.DEF_MSGID_CANCELBUTTON_REQ:
                                    mEvt = DEF_MEVT.E31_CANCELLATION;
                                    break;
                                case CommMessage.DEF_MSGID_EXIT_APP_RES:
                                    mEvt = DEF_MEVT.E32_EXIT_APP;
                                    break;
                                case CommMessage.DEF_MSGID_EXIT_PEOCESS_REQ:
                                    mEvt = DEF_MEVT.E33_EXIT;
                                    break;
                                case CommMessage.DEF_MSGID_CONSENT_PHARM_REQ:
                                    mEvt = DEF_MEVT.E34_CONF_AGREE_PHARM;
                                    break;
                                case CommMessage.DEF_MSGID_CONNECTIONPROCESS_TIMEOUT_REQ:
                                    mEvt = DEF_MEVT.E35_CONNECTION_PROCESS_TIMEOUT;
                                    break;
                                case CommMessage.DEF_MSGID_RECORD_INSURANCE_ASYNC_RES:
                                    mEvt = DEF_MEVT.E36_RECORD_INSURANCE_ASYNC_RES;
                                    break;
                                case CommMessage.DEF_MSGID_CONSENT_DIAGNOSIS_REQ:
                                    mEvt = DEF_MEVT.E37_CONF_AGREE_DIAGNOSIS;
                                    break;
                                case CommMessage.DEF_MSGID_ISSUANCE_FORM:
                                    mEvt = DEF_MEVT.E38_PRESCRIPTION_ISSUANCE_FORM;
                                    break;
                                case CommMessage.DEF_MSGID_SUBMISSION_SELECT:
                                    mEvt = DEF_MEVT.E39_SELECT_KIND_OF_PRESCRIPTION;
                                    break;
                                case CommMessage.DEF_MSGID_INDIVISUAL_SELECT:
                                    mEvt = DEF_MEVT.E40_SELECT_ALL_OR_NOT;
                                    break;
                                case CommMessage.DEF_MSGID_SELECT_PRESCRIPTION:
                                    mEvt = DEF_MEVT.E41_SELECT_PRESCRIPTIONT;
                                    break;
                                case CommMessage.DEF_MSGID_CONSENT_OPERATION_BUTTON_SELECT:
                                    mEvt = DEF_MEVT.E42_CONF_AGREE_OPERATION;
                                    break;
                                case CommMessage.DEF_MSGID_REFILL_NO_SUPPORTED:
                                    mEvt = DEF_MEVT.E43_REFILL_NO_SUPPORTED;
                                    break;
                                case CommMessage.DEF_MSGID_DELIVERABLE_PUBLIC_REQ:
                                    mEvt = DEF_MEVT.E44_PUBLICLY_FUNDED;
                                    break;
                                case CommMessage.DEF_MSGID_INCLUSIVE_CONSENT_BUTTON_SELECT:
                                    mEvt = DEF_MEVT.E45_INCLUSIVE_CONSENT;
                                    break;
                                case CommMessage.DEF_MSGID_INHERITANCE_CONFIMATION_BUTTON_SELECT:
                                    mEvt = DEF_MEVT.E46_INHERITANCE_CONFIMATION;
                                    break;
                                case CommMessage.DEF_MSGID_CONSENT_INFORMATION_CONFIRMATION_BUTTON_SELECT:
                                    mEvt = DEF_MEVT.E47_CONSENT_INFORMATION_CONFIRMATION;
                                    break;
                                case CommMessage.DEF_MSGID_CONSENT_INFORMATION_RETURN_BUTTON_SELECT:
                                    mEvt = DEF_MEVT.E48_CONSENT_INFORMATION_RETURN;
                                    break;
                                case CommMessage.DEF_MSGID_CERTIFICATE_INVALIDATION_NEXT_BUTTON_SELECT:
                                    mEvt = DEF_MEVT.E49_CERTIFICATE_INVALIDATION_NEXT;
                                    break;
                                case CommMessage.DEF_MSGID_SELECT_REFERRAL:
                                    mEvt = DEF_MEVT.E50_SELECT_REFERRAL;
                                    break;
                                case CommMessage.DEF_MSGID_SELECT_REFERRAL_RETURN:
                                    mEvt = DEF_MEVT.E51_SELECT_REFERRAL_RETURN;
                                    break;
                                case CommMessage.DEF_MSGID_SELECT_PRESCRIPTION_RETURN:
                                    mEvt = DEF_MEVT.E52_SELECT_KIND_OF_PRESCRIPTION_RETURN;
                                    break;
                                case CommMessage.DEF_MSGID_SP_USAGE:
                                    mEvt = DEF_MEVT.E53_SP_USAGE;
                                    break;
                                case CommMessage.DEF_MSGID_STAFF_MODE:
                                    mEvt = DEF_MEVT.E54_STAFF_MODE;
                                    break;
                                case CommMessage.DEF_MSGID_OPERATION_ABORT:
                                    mEvt = DEF_MEVT.E55_OPERATION_ABORT;
                                    break;
                                case CommMessage.DEF_MSGID_SP_SELECT:
                                    mEvt = DEF_MEVT.E56_SP_SELECT;
                                    break;
                                case CommMessage.DEF_MSGID_SP_SCAN_RETRY:
                                    mEvt = DEF_MEVT.E57_SP_SCAN_RETRY;
                                    break;
                                case CommMessage.DEF_MSGID_SP_PIN_INPUT:
                                    mEvt = DEF_MEVT.E58_SP_PIN_INPUT;
                                    break;
                                case CommMessage.DEF_MSGID_SP_PIN_RETRY:
                                    mEvt = DEF_MEVT.E59_SP_PIN_RETRY;
                                    break;
                                case CommMessage.DEF_MSGID_SP_EXIST_RES:
                                    mEvt = DEF_MEVT.E60_SP_EXISTS_RES;
                                    break;
                                case CommMessage.DEF_MSGID_SP_PIN_AUTH_RES:
                                    mEvt = DEF_MEVT.E61_SP_PIN_INPUT_RES;
                                    break;
                                case CommMessage.DEF_MSGID_SP_BIO_AUTH_RES:
                                    mEvt = DEF_MEVT.E62_SP_FACE_AUTH_RES;
                                    break;
                                case CommMessage.DEF_MSGID_SP_EJECT:
                                    mEvt = DEF_MEVT.E63_SP_EJECT;
                                    break;
                                case CommMessage.DEF_MSGID_STOP_MONITORING_SP_RES:
                                    mEvt = DEF_MEVT.E64_SP_MONITORING_STOP_RES;
                                    break;
                                // This case compares against a numeric literal instead of a
                                // CommMessage constant, so it has to be edited by hand if that ID
                                // is renumbered. Any constant in this switch with the same value
                                // would be rejected by the compiler as a duplicate case label.
                                case 20045:
                                    mEvt = DEF_MEVT.E65_CERTIFICATE_NUMBER_INPUT;
                                    break;
                                case CommMessage.DEF_MSGID_PASSCODE_VERIFY_RES:
                                    mEvt = DEF_MEVT.E66_PASSCODE_VERIFY_RES;
                                    break;
                                case CommMessage.DEF_MSGID_SUBSIDY_LIST:
                                    mEvt = DEF_MEVT.E67_SUBSIDY_LIST;
                                    break;
                                case CommMessage.DEF_MSGID_SUBSIDY_INFO_PROVIDE:
                                    mEvt = DEF_MEVT.E68_SUBSIDY_INFO_PROVIDE;
                                    break;
                                case CommMessage.DEF_MSGID_SUBSIDY_SELECT:
                                    mEvt = DEF_MEVT.E69_SUBSIDY_SELECT;
                                    break;
                                case CommMessage.DEF_MSGID_OPERATION_END:
                                    mEvt = DEF_MEVT.E70_OPERATION_END;
                                    break;
                                case CommMessage.DEF_MSGID_CARDREADER_CONNECT_RES:
                                    mEvt = DEF_MEVT.E71_CARDREADER_CONNECT_RES;
                                    break;
                                case CommMessage.DEF_MSGID_SELECT_SUBSIDY_RESET:
                                    mEvt = DEF_MEVT.E72_SUBSIDY_SELECT_RESET;
                                    break;
                                case CommMessage.DEF_MSGID_STAFF_VISUALLY_GUIDE:
                                    mEvt = DEF_MEVT.E73_STAFF_VISUALLY_GUIDE;
                                    break;
                                case CommMessage.DEF_MSGID_SP_LEFT_BEHIND_RES:
                                    mEvt = DEF_MEVT.E74_SP_LEFT_BEHIND_RES;
                                    break;
                                case CommMessage.DEF_MSGID_PIPE_DISCONNECTED_NOTIFY:
                                    mEvt = DEF_MEVT.E75_PIPE_DISCONNECTED_NOTIFY;
                                    break;
                                case CommMessage.DEF_MSGID_DISPLAY_CHANGE:
                                    mEvt = DEF_MEVT.E76_DISPLAY_CHANGE;
                                    break;
                                case CommMessage.DEF_MSGID_READER_POWER_OFF:
                                    mEvt = DEF_MEVT.E77_READER_POWER_OFF;
                                    break;
                                case CommMessage.DEF_MSGID_READER_REBOOT:
                                    mEvt = DEF_MEVT.E78_READER_REBOOT;
                                    break;
                                case CommMessage.DEF_MSGID_BUZZER_EXTEND_REQ:
                                    mEvt = DEF_MEVT.E79_BUZZER_EXTEND;
                                    break;
                                case CommMessage.DEF_MSGID_BUZZER_START_REQ:
                                    mEvt = DEF_MEVT.E80_BUZZER_START;
                                    break;
                                default:
                                    Warn("Invalid messageID = {0}", mEvtMsg.head.messageID);
                                    // continue skips both the Info log and the dispatch and moves
                                    // straight to the next queued message. mEvt keeps whatever the
                                    // previous message set, but it is not used for this one.
                                    continue;
                            }
                            // Logged before dispatch, so State here is the state that chooses the
                            // handler, not the one the handler leaves behind. Every recognised
                            // message is therefore recorded even when its handler then fails or
                            // throws.
                            Info("受信メッセージID = {0}, イベント={1}, 状態 = {2}", mEvtMsg.head.messageID, mEvt, State);
                            // Looks up the handler for the current state and event and calls it
                            // with both the event and the message. For example, State 2 with event
                            // 5 selects row 2, column 5, which is F0205, while State 0 with the
                            // same event hits _FNOP. State is read again for every message, so a
                            // state change made by one handler picks the row for the next queued
                            // message.
                            if (matrixFunction[(uint)State, (uint)mEvt](mEvt, mEvtMsg) < 0)
                            {
                                // Only a negative return is reported; zero and positive results
                                // are treated alike. The message is not retried or requeued, and
                                // nothing here changes State back.
                                Warn("MainThread Matrix Error");
                            }

                        }
                    }

                    // Called once per loop pass, after draining on signalled passes, so a long
                    // batch of messages delays this check and the watchdog call below until the
                    // batch is done.
                    CheckDebuggerAttach();
                    // Runs last in every pass, so the gap between calls is about one second plus
                    // the time taken to drain the queue and run the checks above.
                    WatchdogAndDeviceMonitoring();
                }
            }
            catch (Exception ex)
            {
                // Any exception from start-up, counter creation, the queue or a handler lands
                // here. It is reported to the main window with code CODE906 at Warn level before
                // being logged, and the loop is not restarted. If this call itself throws, the
                // Fatal log below is skipped and the exception leaves after the finally runs.
                ErrorToMainWindow(ReaderLog.LOG_LEVEL.Warn, CommConst.DEF_ERROR_MESSAGE_CODE.CODE906
                    , CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS, CommConst.DEF_ERROR_SUBTYPE.AP, string.Empty);
                // The message and stack trace logged here are the only record of where the failure
                // happened, since the window report above carries a fixed code and an empty
                // string.
                Fatal("MainThread error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
            }
            finally
            {
                // Both the port close and the power-off depend on this flag: when the hardware
                // thread does not report itself as running, hardware shutdown is skipped entirely.
                if (fAHardwareThread.HWThreadStatus)
                {
                    // The COM port is closed only when TenkeyConnected is true, and always before
                    // the power-off call below.
                    if (HardwareDriver.HardwareDriver.Instance.TenkeyConnected)
                    {
                        HardwareDriver.HardwareDriver.Instance.ComPortClose();
                    }
                    // Runs whether or not the port was closed above.
                    fAHardwareThread.DevicePowerOff();
                }
                // Logged after hardware shutdown, so it appears even when the loop ended through
                // an exception.
                Info("MainThread Exit");
                // The windows are ended last, main window first, after the hardware has been shut
                // down. An exception from either hardware call above would skip both of these
                // calls.
                _mWindow.appEnd();
                _mSubWindow.appEnd();
            }
        }
    }
}
