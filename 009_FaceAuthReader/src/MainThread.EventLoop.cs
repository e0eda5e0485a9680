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
        /// Event loop for the reader. It returns when thisThreadStatus becomes false or an
        /// exception escapes. Either way the finally block powers the devices down and ends both
        /// windows, so the method is meant to run exactly once.
        /// </summary>
        public void run()
        {
            // State table indexed as [State, event]. There are 19 rows (states 0 to 18) and 81
            // columns, and column n handles DEF_MEVT En (E00 to E80) purely by position. Adding an
            // event means adding a column to every row, and C# rejects rows of unequal length at
            // compile time. _FNOP marks an event that is ignored in that state.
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

            try
            {
                // Created only after start-up so the sample is not taken during F0000.
                PerformanceCounter cpuPerformanceCounter;
                //起動直後の初期化をメッセージ受信前に行う。
                DEF_MEVT mEvt = DEF_MEVT.E00_START_UP;
                // E00_START_UP has no message ID in the switch below. It is reached only by this
                // direct call, which bypasses the table and passes a null message, so F0000 must
                // accept null.
                CommMessage startUpMsg = null;
                F0000(mEvt, startUpMsg);
                // "_Total" reports the load over all processors as 0 to 100. The first NextValue
                // on a new counter returns 0, and later values cover the time since the previous
                // call. If the counter cannot be created, the outer catch runs and the loop never
                // starts, although F0000 has already run.
                cpuPerformanceCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");

                while (thisThreadStatus)
                {
                    // The one-second timeout keeps the rest of the loop body running when no
                    // messages arrive. res is false on timeout, and then the queue is not read on
                    // this pass.
                    bool res = thisThreadEvent.WaitOne(1000);

                    // CPU使用率が高い場合にログ出力
                    float cpuUsage = cpuPerformanceCounter.NextValue();
                    // Checked on every pass, so sustained load logs about once a second, or more
                    // often while messages keep waking the loop.
                    if (cpuUsage >= 90f)
                    {
                        ReaderLog.Warn($"High CPU usage detected: {cpuUsage}%");
                    }

                    // Runs before the queue is drained and also on timeout passes.
                    CheckEndFlag();

                    if (res)
                    {
                        // Drains every queued message per wake-up, because several enqueues can
                        // arrive behind a single signal. The flag is rechecked per message, so
                        // once it is cleared (for example by a handler) the remaining messages
                        // stay queued.
                        while (thisThreadRcvQueue.Count() != 0 && thisThreadStatus)
                        {
                            CommMessage mEvtMsg;
                            // A failed dequeue stops the whole loop, not only this batch, because
                            // it clears the same flag the outer while tests.
                            if (thisThreadRcvQueue.TryDequeue(out mEvtMsg) == false)
                            {
                                thisThreadStatus = false;
                                break;
                            }
                            //メッセージをイベントに変換する
                            switch (mEvtMsg.head.messageID)
                            {
                                // Sole mapping from message ID to event. Each listed ID yields
                                // exactly one event, and the event value must match its column in
                                // the table. A new message type needs a case here as well as a
                                // column.
                                case 10001:
                                    mEvt = DEF_MEVT.E01_SETUP_RES;
                                    break;
                                case 30003:
                                    mEvt = DEF_MEVT.E02_FIND_ICCARD_RES;
                                    break;
                                case 20006:
                                    mEvt = DEF_MEVT.E03_AUTH_SYS;
                                    break;
                                case 40002:
                                    mEvt = DEF_MEVT.E04_OCR_RES;
                                    break;
                                case 30001:
                                    mEvt = DEF_MEVT.E05_GET_FACE_RES;
                                    break;
                                case 60001:
                                    mEvt = DEF_MEVT.E06_FEATURE_QUANTITY_RES;
                                    break;
                                case 50002:
                                    mEvt = DEF_MEVT.E07_TAKE_FACE_RES;
                                    break;
                                case 60003:
                                    mEvt = DEF_MEVT.E08_FA_RES;
                                    break;
                                case 90001:
                                    mEvt = DEF_MEVT.E09_FA_NG;
                                    break;
                                case 30005:
                                    mEvt = DEF_MEVT.E10_AUTH_NOPIN_RES;
                                    break;
                                case 20007:
                                    mEvt = DEF_MEVT.E11_START_INPUT_PIN;
                                    break;
                                case 20008:
                                    mEvt = DEF_MEVT.E12_PIN_INPUT;
                                    break;
                                case 30007:
                                    mEvt = DEF_MEVT.E13_AUTH_PIN_RES;
                                    break;
                                case 20020:
                                    mEvt = DEF_MEVT.E14_CONF_AGREE;
                                    break;
                                case 20010:
                                    mEvt = DEF_MEVT.E15_CONF_VARIDITY;
                                    break;
                                case 20011:
                                    mEvt = DEF_MEVT.E16_GET_AGREE;
                                    break;
                                case 20012:
                                    mEvt = DEF_MEVT.E17_EXPENSIVE;
                                    break;
                                case 30008:
                                    mEvt = DEF_MEVT.E18_EJECT;
                                    break;
                                case 30010:
                                    mEvt = DEF_MEVT.E19_STOP_MONITORING_CARD_RES;
                                    break;
                                case 30019:
                                    mEvt = DEF_MEVT.E20_CHECK_MODE_RES;
                                    break;
                                case 30014:
                                    mEvt = DEF_MEVT.E21_VISUALLYAUTH_RES;
                                    break;
                                case 20013:
                                    mEvt = DEF_MEVT.E22_FIRST_REGIST_RECEPTION;
                                    break;
                                case 20014:
                                    mEvt = DEF_MEVT.E23_FIRST_REGIST_RES;
                                    break;
                                case 30017:
                                    mEvt = DEF_MEVT.E24_FIRST_REGIST_COMPLLETE_RES;
                                    break;
                                case 20015:
                                    mEvt = DEF_MEVT.E25_FIRST_REGIST_EXIT_RES;
                                    break;
                                case 90003:
                                    mEvt = DEF_MEVT.E26_FA_TIMEOUT;
                                    break;
                                case 90009:
                                    mEvt = DEF_MEVT.E27_BUZZER_TIMEOUT;
                                    break;
                                case 90007:
                                    mEvt = DEF_MEVT.E28_ROTATION_TIMEOUT;
                                    break;
                                case 90008:
                                    mEvt = DEF_MEVT.E29_WAITING_CONNECT_TIMEOUT;
                                    break;
                                case 20017:
                                    mEvt = DEF_MEVT.E30_ERROR_NOTIFICATION;
                                    break;
                                case 20018:
                                    mEvt = DEF_MEVT.E31_CANCELLATION;
                                    break;
                                case 99999:
                                    mEvt = DEF_MEVT.E32_EXIT_APP;
                                    break;
                                case 99997:
                                    mEvt = DEF_MEVT.E33_EXIT;
                                    break;
                                case 20009:
                                    mEvt = DEF_MEVT.E34_CONF_AGREE_PHARM;
                                    break;
                                case 90011:
                                    mEvt = DEF_MEVT.E35_CONNECTION_PROCESS_TIMEOUT;
                                    break;
                                case 30025:
                                    mEvt = DEF_MEVT.E36_RECORD_INSURANCE_ASYNC_RES;
                                    break;
                                case 20021:
                                    mEvt = DEF_MEVT.E37_CONF_AGREE_DIAGNOSIS;
                                    break;
                                case 20023:
                                    mEvt = DEF_MEVT.E38_PRESCRIPTION_ISSUANCE_FORM;
                                    break;
                                case 20028:
                                    mEvt = DEF_MEVT.E39_SELECT_KIND_OF_PRESCRIPTION;
                                    break;
                                case 20024:
                                    mEvt = DEF_MEVT.E40_SELECT_ALL_OR_NOT;
                                    break;
                                case 20025:
                                    mEvt = DEF_MEVT.E41_SELECT_PRESCRIPTIONT;
                                    break;
                                case 20026:
                                    mEvt = DEF_MEVT.E42_CONF_AGREE_OPERATION;
                                    break;
                                case 20027:
                                    mEvt = DEF_MEVT.E43_REFILL_NO_SUPPORTED;
                                    break;
                                case 20029:
                                    mEvt = DEF_MEVT.E44_PUBLICLY_FUNDED;
                                    break;
                                case 20030:
                                    mEvt = DEF_MEVT.E45_INCLUSIVE_CONSENT;
                                    break;
                                case 20031:
                                    mEvt = DEF_MEVT.E46_INHERITANCE_CONFIMATION;
                                    break;
                                case 20032:
                                    mEvt = DEF_MEVT.E47_CONSENT_INFORMATION_CONFIRMATION;
                                    break;
                                case 20033:
                                    mEvt = DEF_MEVT.E48_CONSENT_INFORMATION_RETURN;
                                    break;
                                case 20034:
                                    mEvt = DEF_MEVT.E49_CERTIFICATE_INVALIDATION_NEXT;
                                    break;
                                case 20035:
                                    mEvt = DEF_MEVT.E50_SELECT_REFERRAL;
                                    break;
                                case 20036:
                                    mEvt = DEF_MEVT.E51_SELECT_REFERRAL_RETURN;
                                    break;
                                case 20037:
                                    mEvt = DEF_MEVT.E52_SELECT_KIND_OF_PRESCRIPTION_RETURN;
                                    break;
                                case 20038:
                                    mEvt = DEF_MEVT.E53_SP_USAGE;
                                    break;
                                case 20039:
                                    mEvt = DEF_MEVT.E54_STAFF_MODE;
                                    break;
                                case 20040:
                                    mEvt = DEF_MEVT.E55_OPERATION_ABORT;
                                    break;
                                case 20041:
                                    mEvt = DEF_MEVT.E56_SP_SELECT;
                                    break;
                                case 20042:
                                    mEvt = DEF_MEVT.E57_SP_SCAN_RETRY;
                                    break;
                                case 20043:
                                    mEvt = DEF_MEVT.E58_SP_PIN_INPUT;
                                    break;
                                case 20044:
                                    mEvt = DEF_MEVT.E59_SP_PIN_RETRY;
                                    break;
                                case 30029:
                                    mEvt = DEF_MEVT.E60_SP_EXISTS_RES;
                                    break;
                                case 30031:
                                    mEvt = DEF_MEVT.E61_SP_PIN_INPUT_RES;
                                    break;
                                case 30033:
                                    mEvt = DEF_MEVT.E62_SP_FACE_AUTH_RES;
                                    break;
                                case 30034:
                                    mEvt = DEF_MEVT.E63_SP_EJECT;
                                    break;
                                case 30036:
                                    mEvt = DEF_MEVT.E64_SP_MONITORING_STOP_RES;
                                    break;
                                case 20045:
                                    mEvt = DEF_MEVT.E65_CERTIFICATE_NUMBER_INPUT;
                                    break;
                                case 30038:
                                    mEvt = DEF_MEVT.E66_PASSCODE_VERIFY_RES;
                                    break;
                                case 20047:
                                    mEvt = DEF_MEVT.E67_SUBSIDY_LIST;
                                    break;
                                case 20048:
                                    mEvt = DEF_MEVT.E68_SUBSIDY_INFO_PROVIDE;
                                    break;
                                case 20049:
                                    mEvt = DEF_MEVT.E69_SUBSIDY_SELECT;
                                    break;
                                case 20050:
                                    mEvt = DEF_MEVT.E70_OPERATION_END;
                                    break;
                                case 30040:
                                    mEvt = DEF_MEVT.E71_CARDREADER_CONNECT_RES;
                                    break;
                                case 20051:
                                    mEvt = DEF_MEVT.E72_SUBSIDY_SELECT_RESET;
                                    break;
                                case 20052:
                                    mEvt = DEF_MEVT.E73_STAFF_VISUALLY_GUIDE;
                                    break;
                                case 30043:
                                    mEvt = DEF_MEVT.E74_SP_LEFT_BEHIND_RES;
                                    break;
                                case 90012:
                                    mEvt = DEF_MEVT.E75_PIPE_DISCONNECTED_NOTIFY;
                                    break;
                                case 20054:
                                    mEvt = DEF_MEVT.E76_DISPLAY_CHANGE;
                                    break;
                                case 20055:
                                    mEvt = DEF_MEVT.E77_READER_POWER_OFF;
                                    break;
                                case 20056:
                                    mEvt = DEF_MEVT.E78_READER_REBOOT;
                                    break;
                                case 20060:
                                    mEvt = DEF_MEVT.E79_BUZZER_EXTEND;
                                    break;
                                case 20002:
                                    mEvt = DEF_MEVT.E80_BUZZER_START;
                                    break;
                                // Unknown IDs are logged and dropped. continue skips the dispatch,
                                // so the state does not change and the stale mEvt is never used.
                                default:
                                    Warn("Invalid messageID = {0}", mEvtMsg.head.messageID);
                                    continue;
                            }
                            // Logs the state before the handler runs, so the entry records the
                            // state that received the event.
                            Info("受信メッセージID = {0}, イベント={1}, 状態 = {2}", mEvtMsg.head.messageID, mEvt, State);
                            // The uint casts turn State and mEvt into row and column indices. A
                            // value outside 0 to 18 or 0 to 80 throws IndexOutOfRangeException,
                            // which ends the loop through the catch below. A negative handler
                            // result is only logged, and processing continues with the next
                            // message.
                            if (matrixFunction[(uint)State, (uint)mEvt](mEvt, mEvtMsg) < 0)
                            {
                                Warn("MainThread Matrix Error");
                            }

                        }
                    }

                    // Runs on every pass, including timeouts. If a handler clears the flag
                    // mid-batch, these checks still run once more before the while condition ends
                    // the loop.
                    CheckDebuggerAttach();
                    WatchdogAndDeviceMonitoring();
                }
            }
            catch (Exception ex)
            {
                // Any exception from a handler, the table lookup or the counter ends the loop for
                // good, with no retry. The main window is told first, at WARN level with the
                // logic-error subtype, then the fatal log entry is written.
                ErrorToMainWindow(ReaderLog.LOG_LEVEL.Warn, CommConst.DEF_ERROR_MESSAGE_CODE.CODE906
                    , CommConst.DEF_CONNECTION_RESULT_CODE.SUCCESS, CommConst.DEF_ERROR_SUBTYPE.AP, string.Empty);
                Fatal("MainThread error. msg={0} stacktrace={1}", ex.Message, ex.StackTrace);
            }
            finally
            {
                // Runs on both normal and exceptional exit. Devices are only touched if the
                // hardware thread still reports itself running.
                if (fAHardwareThread.HWThreadStatus)
                {
                    // The COM port is closed only when the tenkey is connected, and always before
                    // the device power-off.
                    if (HardwareDriver.HardwareDriver.Instance.TenkeyConnected)
                    {
                        HardwareDriver.HardwareDriver.Instance.ComPortClose();
                    }
                    fAHardwareThread.DevicePowerOff();
                }
                Info("MainThread Exit");
                // Both windows are ended last, after device shutdown, whatever the hardware thread
                // status was.
                _mWindow.appEnd();
                _mSubWindow.appEnd();
            }
        }
    }
}
