/*
 * Shared device-session state and helpers: connection and error flags, a protocol version that
 * gates feature properties, a byte-per-name register table, and window-message wrappers. Four bool
 * flags that other threads read and write are each wrapped by a property with its own Mutex. The
 * Mutex is held during a write, and a read waits on it before returning the field. ICMemory is
 * filled by AddVab or ProtocolEnumType, and SetVal and GetVal then read and write its values under
 * upper-case names. Messages go to console output or to a window handle, chosen per call by a
 * console-mode flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using ThirdPartyTools;

namespace CommonExt
{
    public class MultiCommon_VAR
    {
        #region Reference Value..
        /// <summary>
        /// Fixed 0x1000-byte (4096) input buffer, allocated once with the instance.
        /// </summary>
        public byte[] g_InBuffer = new byte[0x1000];
        public bool bUSBMonitor_Opened = false;
        public bool bI2C_NACK_ERROR_RETURN_HOME = false;
        public bool bI2CError = false;
        public bool bIsCheckI2CAddress = false;
        public bool bIsI2CAddressSettingCorrect = true;
        public bool bSPI_ERROR_RETURN_HOME = false;
        /// <summary>
        /// Starts at 0.0.0, so both version-gated properties below return false until a real
        /// protocol version is stored here.
        /// </summary>
        public Version Protocol_VerNum = new Version(00, 00, 00);
        public enInt_InDataType m_Int_InDataType = enInt_InDataType.OTHER_MODE;
        public Panel_Info DevPanelInfo;
        public enPROTOCOL ProtocolType = enPROTOCOL.none;

        /// <summary>
        /// True when major version 1 is at least Ver.BL_183 or major version 6 is at least
        /// Ver.AP_609; any other major version gives false. Version compares Major first, then
        /// Minor, Build and Revision.
        /// </summary>
        public bool bUseKernelInfo
        {
            get
            {
                switch (Protocol_VerNum.Major)
                {
                    case 0x01: return Protocol_VerNum >= Ver.BL_183;
                    case 0x06: return Protocol_VerNum >= Ver.AP_609;
                    default: return false;
                }
            }
        }
        /// <summary>
        /// Uses the same version rule as bUseKernelInfo, but as a separate copy: changing one does
        /// not change the other.
        /// </summary>
        public bool bUseNewFrequencyScan
        {
            get
            {
                switch (Protocol_VerNum.Major)
                {
                    case 0x01: return Protocol_VerNum >= Ver.BL_183;
                    case 0x06: return Protocol_VerNum >= Ver.AP_609;
                    default: return false;
                }
            }
        }
        #region Protocol Value
        /// <summary>
        /// Backing value for g_IntFlag; read and write it through the property so that access goes
        /// through mutIntFlag.
        /// </summary>
        private bool bIntFlag = false;
        Mutex mutIntFlag = new Mutex();
        /// <summary>
        /// The setter holds mutIntFlag while writing. The getter only acquires and releases it,
        /// which makes a read wait until a writer on another thread has let go, then returns the
        /// field. The three flags below repeat this pattern with their own Mutex.
        /// </summary>
        public bool g_IntFlag
        {
            get
            {
                mutIntFlag.WaitOne();
                if (mutIntFlag != null)
                    mutIntFlag.ReleaseMutex();
                return bIntFlag;
            }
            set
            {
                mutIntFlag.WaitOne();
                bIntFlag = value;
                if (mutIntFlag != null)
                    mutIntFlag.ReleaseMutex();
            }
        }
        private bool boThreadUSBRuningStatus = false;
        Mutex ThreadUSBRuningStatus = new Mutex();
        public bool bThreadDecodeData_En
        {
            get
            {
                ThreadUSBRuningStatus.WaitOne();
                if (ThreadUSBRuningStatus != null)
                    ThreadUSBRuningStatus.ReleaseMutex();
                return boThreadUSBRuningStatus;
            }
            set
            {
                ThreadUSBRuningStatus.WaitOne();
                boThreadUSBRuningStatus = value;
                if (ThreadUSBRuningStatus != null)
                    ThreadUSBRuningStatus.ReleaseMutex();
            }
        }
        /// <summary>
        /// Starts true, so HID_Receive_ACK reads true before any value is set.
        /// </summary>
        private bool tmpUSBDataFlag = true;
        Mutex mutUSBDataFlag = new Mutex();
        public bool HID_Receive_ACK
        {
            get
            {
                mutUSBDataFlag.WaitOne();
                if (mutUSBDataFlag != null)
                    mutUSBDataFlag.ReleaseMutex();
                return tmpUSBDataFlag;
            }
            set
            {
                mutUSBDataFlag.WaitOne();
                tmpUSBDataFlag = value;
                if (mutUSBDataFlag != null)
                    mutUSBDataFlag.ReleaseMutex();
            }
        }
        bool bCDC_StopFlag = false;
        Mutex Mutex_CDC_StopFlag = new Mutex();
        public bool bForceStopCDC
        {
            get
            {
                Mutex_CDC_StopFlag.WaitOne();
                if (Mutex_CDC_StopFlag != null)
                    Mutex_CDC_StopFlag.ReleaseMutex();
                return bCDC_StopFlag;
            }
            set
            {
                Mutex_CDC_StopFlag.WaitOne();
                bCDC_StopFlag = value;
                if (Mutex_CDC_StopFlag != null)
                    Mutex_CDC_StopFlag.ReleaseMutex();
            }
        }
        #endregion
        #endregion

        #region HostMSG
        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        private static extern IntPtr PostMessage(IntPtr hWnd, enWM_MSG Msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        private static extern IntPtr PostMessage(IntPtr hWnd, enWM_MSG Msg, string wParam, string lParam);
        [DllImport("user32.dll", EntryPoint = "PostMessage", CharSet = CharSet.Unicode)]
        private static extern IntPtr PostMessage(IntPtr hWnd, enWM_MSG Msg, IntPtr wParam, string lParam);


        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, enWM_MSG msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, enWM_MSG Msg, IntPtr wParam, string lParam);
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, enWM_MSG Msg, string wParam, string lParam);
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, enWM_MSG Msg, string wParam, int lParam);
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, uint wParam, int lParam);

        /// <summary>
        /// The wrappers discard the native return value, so callers cannot see whether the call
        /// failed. A posted string goes as a copy in global memory (ANSI here, UTF-16 from the
        /// params overload) that outlives the call; the window frees it with Marshal.FreeHGlobal.
        /// </summary>
        public void MultiDev_SendMSG(IntPtr hWnd, enWM_MSG Msg, IntPtr wParam, IntPtr lParam) { SendMessage(hWnd, Msg, wParam, lParam); }
        public void MultiDev_SendMSG(IntPtr hWnd, enWM_MSG Msg, IntPtr wParam, string lParam) { SendMessage(hWnd, Msg, wParam, lParam); }
        public void MultiDev_SendMSG(IntPtr hWnd, enWM_MSG Msg, string wParam, string lParam) { SendMessage(hWnd, Msg, wParam, lParam); }
        public void MultiDev_SendMSG(IntPtr hWnd, enWM_MSG Msg, string wParam, int lParam) { SendMessage(hWnd, Msg, wParam, lParam); }
        public void MultiDev_PostMSG(IntPtr hWnd, enWM_MSG Msg, IntPtr wParam, IntPtr lParam) { PostMessage(hWnd, Msg, wParam, lParam); }
        public void MultiDev_PostMSG(IntPtr hWnd, enWM_MSG Msg, string wParam, string lParam) { PostMessage(hWnd, Msg, Marshal.StringToHGlobalAnsi(wParam), Marshal.StringToHGlobalAnsi(lParam)); }
        /// <summary>
        /// Takes the message as a raw uint rather than an enWM_MSG value.
        /// </summary>
        public void MultiDev_SendMSG(IntPtr hWnd, uint Msg, uint wParam, int lParam) { SendMessage(hWnd, Msg, wParam, lParam); }
        /// <summary>
        /// In console mode _para[0] is an _ITS_Console_.MsgType. A RefreshProgressbar message then
        /// needs a BarEmployee at _para[1] and an int at _para[2]; any other type needs a string at
        /// _para[1]. Otherwise _para holds hWnd, an enWM_MSG, an IntPtr wParam and lParam, in that
        /// order.
        /// </summary>
        public void MultiDev_PostMSG(bool bIsConsoleMode, params object[] _para)
        {
            if (bIsConsoleMode)
            {
                var type = (_ITS_Console_.MsgType)_para[0];
                if (type == _ITS_Console_.MsgType.RefreshProgressbar)
                    _ITS_Console_._Message(type, (_ITS_Console_.BarEmployee)_para[1], (int)_para[2]);
                else
                    _ITS_Console_._Message(type, (string)_para[1]);
            }
            else
            {
                // With fewer than four items nothing is posted and nothing is reported.
                if (_para.Length < 4)
                    return;
                // The runtime type of lParam picks the overload, so _para[3] must not be null. An
                // IntPtr is posted as is, a string is first copied to unmanaged UTF-16 memory, and
                // any other type posts nothing.
                var strPara_3_Type = _para[3].GetType();
                if (strPara_3_Type.Equals(typeof(IntPtr)))
                    PostMessage((IntPtr)_para[0], (enWM_MSG)_para[1], (IntPtr)_para[2], (IntPtr)_para[3]);
                else if (strPara_3_Type.Equals(typeof(string)))
                    PostMessage((IntPtr)_para[0], (enWM_MSG)_para[1], (IntPtr)_para[2], Marshal.StringToHGlobalUni((string)_para[3]));
            }
        }
        /// <summary>
        /// Same argument layout as the params MultiDev_PostMSG, but sends with SendMessage, which
        /// waits for the window to handle the message. It dispatches on the runtime types of both
        /// wParam and lParam.
        /// </summary>
        public void MultiDev_SendMSG(bool bIsConsoleMode, params object[] _para)
        {
            if (bIsConsoleMode)
            {
                var type = (_ITS_Console_.MsgType)_para[0];
                if (type == _ITS_Console_.MsgType.RefreshProgressbar)
                    _ITS_Console_._Message(type, (_ITS_Console_.BarEmployee)_para[1], (int)_para[2]);
                else
                    _ITS_Console_._Message(type, (string)_para[1]);
            }
            else
            {
                if (_para.Length < 4)
                    return;
                var strPara_2_Type = _para[2].GetType();
                var strPara_3_Type = _para[3].GetType();

                // Accepted pairs are (IntPtr, IntPtr), (IntPtr, string), (string, string) and
                // (string, int). For example, an IntPtr wParam with an int lParam matches none of
                // them and nothing is sent.
                if (strPara_2_Type.Equals(typeof(IntPtr)))
                {
                    if (strPara_3_Type.Equals(typeof(IntPtr)))
                        SendMessage((IntPtr)_para[0], (enWM_MSG)_para[1], (IntPtr)_para[2], (IntPtr)_para[3]);
                    else if (strPara_3_Type.Equals(typeof(string)))
                        SendMessage((IntPtr)_para[0], (enWM_MSG)_para[1], (IntPtr)_para[2], (string)_para[3]);
                }
                else if (strPara_2_Type.Equals(typeof(string)))
                {
                    if (strPara_3_Type.Equals(typeof(string)))
                        SendMessage((IntPtr)_para[0], (enWM_MSG)_para[1], (string)_para[2], (string)_para[3]);
                    else if (strPara_3_Type.Equals(typeof(int)))
                        SendMessage((IntPtr)_para[0], (enWM_MSG)_para[1], (string)_para[2], (int)_para[3]);
                }
            }
        }
        #endregion

        #region Protocol Setting Value
        /// <summary>
        /// Maps upper-case register names to boxed byte values. The collection is non-generic and
        /// returns object, so GetVal unboxes with a byte cast and every stored value must be a
        /// byte.
        /// </summary>
        public SortedList ICMemory = new SortedList();

        /// <summary>
        /// For an enum T, writes Val[0], Val[1], … to the entries named after T's members, in the
        /// order Enum.GetValues returns them. Example: for members A and B with Val {0x10, 0x20},
        /// "A" gets 0x10 and "B" gets 0x20. Val needs at least one byte per member.
        /// </summary>
        public bool SetVal<T>(byte[] Val)
        {
            var enumType = typeof(T);

            // Only enum types pass this check; any other T throws ArgumentException.
            if (enumType.BaseType != typeof(Enum))
                throw new ArgumentException(string.Format("T must be of type System.Enum"));

            var arr = Enum.GetValues(enumType);
            var Enu_list = new List<T>(arr.Length);
            Enu_list.AddRange(arr.Cast<object>().Select(val => (T)Enum.Parse(enumType, val.ToString())));

            var i = 0;
            foreach (T enu in Enu_list)
            {
                var varName = enu.ToString().ToUpper();
                // Stops at the first member name not in ICMemory and returns false; members
                // handled before it keep their new values.
                if (!ICMemory.ContainsKey(varName))
                    return false;
                ICMemory[varName] = Val[i++];
            }
            return true;
        }
        /// <summary>
        /// Matching ignores case through upper-casing. Returns false and changes nothing when the
        /// name was never added.
        /// </summary>
        public bool SetVal(string strVab, byte Val)
        {
            var Chksum = false;

            strVab = strVab.ToUpper();
            if (ICMemory.ContainsKey(strVab))
            {
                ICMemory[strVab] = Val;
                Chksum = true;
            }

            return Chksum;
        }
        /// <summary>
        /// Upper-cases the name and strips every ';' and ':' first, so "reg_a;" reads key "REG_A".
        /// An unknown name returns 0, which cannot be told apart from a stored 0.
        /// </summary>
        public byte GetVal(string strVab)
        {
            strVab = strVab.ToUpper().Replace(";", "").Replace(":", "");
            return ICMemory.ContainsKey(strVab) ? (byte)ICMemory[strVab] : (byte)0;
        }
        /// <summary>
        /// Uses Var.ToString() with no character stripping, so an enum value reads the entry named
        /// after its member.
        /// </summary>
        public byte GetVal(object Var)
        {
            var strVab = Var.ToString();

            strVab = strVab.ToUpper();
            return ICMemory.ContainsKey(strVab) ? (byte)ICMemory[strVab] : (byte)0;
        }
        /// <summary>
        /// Adds a new name with value 0. An existing name is left untouched and the call returns
        /// false.
        /// </summary>
        public bool AddVab(string strVab)
        {
            var isAdded = false;
            strVab = strVab.ToUpper();
            if (!ICMemory.ContainsKey(strVab))
            {
                ICMemory.Add(strVab, (byte)0);
                isAdded = true;
            }
            return isAdded;
        }
        /// <summary>
        /// Like AddVab(string), but with a starting value; a duplicate name is not overwritten.
        /// </summary>
        public bool AddVab(string strVab, byte Val)
        {
            var isAdded = false;
            strVab = strVab.ToUpper();
            if (!ICMemory.ContainsKey(strVab))
            {
                ICMemory.Add(strVab, Val);
                isAdded = true;
            }
            return isAdded;
        }
        #endregion

        #region  HID Function
        /// <summary>
        /// Builds comma-separated text from the arguments. Enums (unboxed as int), ints, bytes and
        /// each element of an int[] or byte[] become "0x" plus at least two upper-case hex digits;
        /// strings are written as given. Example: (0x20, new byte[]{1,2}, "x") gives
        /// "0x20,0x01,0x02,x", and an int 300 gives "0x12C". Any other type is cast to uint and
        /// must be one.
        /// </summary>
        public string SendCMD_Format(params object[] aryTemp)
        {
            var strOutPut = "";
            foreach (var Var in aryTemp)
            {
                if (Var.GetType().IsEnum)
                    strOutPut += string.Format("0x{0:X2},", (int)Var);
                else if (Var.GetType().Equals(typeof(int)))
                    strOutPut += string.Format("0x{0:X2},", (int)Var);
                else if (Var.GetType().Equals(typeof(int[])))
                    strOutPut += string.Join("", ((int[])Var).Select(x => string.Format("0x{0:X2},", x)).ToArray());
                else if (Var.GetType().Equals(typeof(string)))
                    strOutPut += string.Format("{0},", Var);
                else if (Var.GetType().Equals(typeof(byte)))
                    strOutPut += string.Format("0x{0:X2},", Var);
                else if (Var.GetType().Equals(typeof(byte[])))
                    strOutPut += string.Join("", ((byte[])Var).Select(x => string.Format("0x{0:X2},", x)).ToArray());
                else
                    strOutPut += string.Format("0x{0:X2},", (uint)Var);
            }
            // Drops the single trailing comma; with no arguments the result is "".
            if (strOutPut.Length > 0 && strOutPut.LastIndexOf(",") == strOutPut.Length - 1)
                return strOutPut.Remove(strOutPut.Length - 1, 1);
            else
                return strOutPut;
        }
        #endregion

        #region Protocol Function
        /// <summary>
        /// Takes the name of the inenumType member whose value equals iSize, and adds iSize entries
        /// named that name plus 0 to iSize−1, each set to 0. Example: a member BUF with value 3
        /// adds BUF0, BUF1 and BUF2. Existing entries keep their values, and iSize 0 adds nothing.
        /// </summary>
        public void ProtocolEnumType(Type inenumType, int iSize)
        {
            var enumValue = Enum.GetName(inenumType, iSize);
            for (var i = 0; i < iSize; i++)
                AddVab(string.Format("{0}{1}", enumValue, i), 0);
        }
        /// <summary>
        /// Adds one entry per member name of inenumType, starting at 0; names already present keep
        /// their values.
        /// </summary>
        public void ProtocolEnumType(Type inenumType)
        {
            var aryStrEnu = Enum.GetNames(inenumType);
            foreach (var str in aryStrEnu)
            {
                var strEnu = str;
                AddVab(strEnu, 0);
            }
        }
        #endregion
    }
}
