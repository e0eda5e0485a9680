/*
 * Runs command scripts against the device picked by m_iSelectedDev. Each step sends hex bytes over
 * HID or Wi-Fi, waits on flags shared through LocalVariable, then either copies named bytes out of
 * the shared g_InBuffer or passes a multi-packet frame to _DecodeMethod. Scripts come as a typed
 * list through RunScript or as a two-column string table through vbDecode; both read the entry
 * after a start entry as that step's format. Single replies go to a decoder chosen by the current
 * DECODE_TYPE from a dictionary that holds only NormalData until AssignDECODE_Func runs with
 * _DecodeMethod set. Transfers block by polling with short delays and timeouts, and the
 * multi-packet wait also pumps Windows Forms messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CommonExt;
using ThirdPartyTools;

namespace CyveNex
{
    /// <summary>
    /// Holds no reply data of its own: every send and parse goes through
    /// LocalVariable.Var_Multi.g_InBuffer and the flags beside it, so calls have to run one at a
    /// time in script order.
    /// </summary>
    public class PacketCore
    {
        /// <summary>
        /// Minimum send buffer size. Commands longer than 64 bytes get a buffer of their own
        /// length, and the multi-packet size limit is counted in these packets.
        /// </summary>
        private const int USB_PACKET_SIZE = 64;
        private ThirdPartyTools.DynamicTool MyTool = new ThirdPartyTools.DynamicTool();
        /// <summary>
        /// Shape shared by every entry in DECODE_Func: reply length, reply buffer and the format
        /// text from the script.
        /// </summary>
        private delegate bool Function(int ReturnLength, byte[] g_InBuffer, string strReadCMD);
        /// <summary>
        /// Has to be assigned before AssignDECODE_Func and before any multi-packet or Wi-Fi decode,
        /// since those paths call it directly.
        /// </summary>
        public FuncDecode _DecodeMethod = null;
        private HID_API _HID_API = null;
        private CommonExt.NotStaticVar LocalVariable;
        /// <summary>
        /// Keyed by VarThread_Multi.Data_Decode_Type.DECODE_TYPE.
        /// Analyze_Single_InterruptIn_Data(string) indexes it directly, so a type with no entry
        /// throws KeyNotFoundException.
        /// </summary>
        private Dictionary<CommonExt.enDECODE_TYPE, Function> DECODE_Func = null;
        /// <summary>
        /// Compared against differences of Environment.TickCount, so this is a millisecond limit
        /// for the ACK waits.
        /// </summary>
        private uint QueryDataTimeOut = 400;
        /// <summary>
        /// Index into StaticVar.lsMain_USBDevInfo used for every USB write and feature read; it
        /// stays -1 until the constructor sets it.
        /// </summary>
        public int m_iSelectedDev = -1;

        /// <summary>
        /// Stores the device index and shared state. The decode table starts with only NormalData,
        /// so single-packet replies can be parsed before any CDC decoders exist.
        /// </summary>
        public PacketCore(int inIndex, HID_API _InHID_API, ref CommonExt.NotStaticVar _LocalVariable)
        {
            m_iSelectedDev = inIndex;
            _HID_API = _InHID_API;
            LocalVariable = _LocalVariable;
            if (DECODE_Func == null)
            {
                // First Function can't be null, or not receive any buf infomation
                DECODE_Func = new Dictionary<CommonExt.enDECODE_TYPE, Function>();
                DECODE_Func.Add(enDECODE_TYPE.DECODE_NORMALDATA, NormalData);
            }
        }

        /// <summary>
        /// Rebuilds the table from scratch, so it can be called again after _DecodeMethod changes.
        /// The three tuning types share one decoder.
        /// </summary>
        public void AssignDECODE_Func()
        {
            DECODE_Func = new Dictionary<CommonExt.enDECODE_TYPE, Function>();
            DECODE_Func.Add(enDECODE_TYPE.DECODE_NORMALDATA, NormalData);
            DECODE_Func.Add(enDECODE_TYPE.DECODE_CDC_MUTUAL_RAW_DATA, _DecodeMethod.Decode_CDC_MutualRawData);
            DECODE_Func.Add(enDECODE_TYPE.DECODE_CDC_OPEN, _DecodeMethod.V3_Receive_Open_Data);
            DECODE_Func.Add(enDECODE_TYPE.DECODE_CDC_SELF_RAW_DATA, _DecodeMethod.Decode_CDC_SelfRawData);
            DECODE_Func.Add(enDECODE_TYPE.DECODE_CDC_KEY_RAW_DATA, _DecodeMethod.Decode_CDC_KeyRawData);
            DECODE_Func.Add(enDECODE_TYPE.DECODE_CDC_SHORTDATA, _DecodeMethod.Decode_CDC_ShortData);
            DECODE_Func.Add(enDECODE_TYPE.DECODE_CDC_FREE, _DecodeMethod.vbFreeCDC);
            DECODE_Func.Add(enDECODE_TYPE.DECODE_TUNING_TRANS_DATA, _DecodeMethod.Receive_Tuning_Data);
            DECODE_Func.Add(enDECODE_TYPE.DECODE_TUNING_REINIT_DATA, _DecodeMethod.Receive_Tuning_Data);
            DECODE_Func.Add(enDECODE_TYPE.DECODE_TUNING_FIXED_DATA, _DecodeMethod.Receive_Tuning_Data);
            DECODE_Func.Add(enDECODE_TYPE.DECODE_CDC_NOISE_FRE, _DecodeMethod.V6_Receive_NoiseFre_Data);
            DECODE_Func.Add(enDECODE_TYPE.DECODE_CDC_CHARGE_CURVE, _DecodeMethod.Receive_ChargeCurve_Data);
            DECODE_Func.Add(enDECODE_TYPE.DECODE_CDC_PEN_RAW_DATA, _DecodeMethod.Decode_CDC_PenRawData);
        }

        #region --Init API--
        /// <summary>
        /// Runs the typed entries in order and clears the list only when every step succeeds; an
        /// early false leaves the list intact. Because order is incremented at the top of each
        /// pass, strData[order] is always the entry after the current one, and it is read as this
        /// step's format.
        /// </summary>
        public bool RunScript(ref List<KeyValuePair<CMD_Type, object>> strData)
        {
            int order = 0;
            foreach (var cmd in strData)
            {
                order++;
                string strGet = "";
                // Only string and Int32 values become text. Entries of other types are skipped,
                // except Delay_Query, which then runs with an empty argument. The format entries
                // that follow OnceData are passed over this way on the next pass.
                if (cmd.Value.GetType().Equals(typeof(string)))
                {
                    strGet = (string)cmd.Value;
                }
                else if (cmd.Value.GetType().Equals(typeof(Int32)))
                {
                    strGet = cmd.Value.ToString();
                }
                else if (cmd.Key != CMD_Type.Delay_Query)
                {
                    continue;
                }
                switch (cmd.Key)
                {
                    case CMD_Type.W_HID:
                         if (USBSendCMD(strGet) == false) return false;                       
                        break;
                    case CMD_Type.W_HID_V5:
                        if (SendCommand_AC(strGet) == false) return false;
                        break;
                    case CMD_Type.OnceData:
                        // The next entry's value is cast before its key is checked, so OnceData
                        // has to be followed by an entry holding a QUERY_RES_FORMAT.
                        var kvp = strData[order];
                        var strReadFormat = (QUERY_RES_FORMAT)kvp.Value;
                        var check = strData[order];
                        // Long_DataType_Start sends and then copies bytes by named buffer
                        // positions; Single_DataType_Start below checks the reply's command byte.
                        // A next entry with neither key leaves OnceData doing nothing.
                        if (check.Key == CMD_Type.Long_DataType_Start)
                        {
                            Query_FeaturePkt(strGet);
                            if (!AnalyzeLongDataRespons(strReadFormat))
                                return false;
                        }
                        var check2 = strData[order];
                        if (check2.Key == CMD_Type.Single_DataType_Start)
                        {
                            // Up to three send attempts, stopping when reply byte 2 equals the
                            // expected CMD. After three mismatches the last reply is still
                            // analysed.
                            for (int i=0; i<3; i++)
                            {
                                Single_InterruptIn_Data(strGet);
                                if ((strReadFormat.CMD != LocalVariable.Var_Multi.g_InBuffer[2])) {
                                    Console.WriteLine("Command not mapping! 0x{0:X} != 0x{1:X}", strReadFormat.CMD, LocalVariable.Var_Multi.g_InBuffer[2]);
                                }
                                else
								{
                                    break;
								}
                            }
                            if (!Analyze_Single_InterruptIn_Data(strReadFormat))
                                return false;
                        }
                        break;
                    case CMD_Type.Continue_DataType_Start:
                        // The entry after Continue_DataType_Start has to be
                        // Continue_DataType_Format; its string value is the frame format given to
                        // the multi-packet reader.
                        var kvp2 = strData[order];
                        if (kvp2.Key != CMD_Type.Continue_DataType_Format)
                            return false;
                        if (Continue_InterruptIn_Data(strGet, (string)strData[order].Value) == false)
                            return false;
                        break;
                    case CMD_Type.Delay:
                        // The argument is a decimal count passed to Delay_ms; a non-numeric string
                        // throws.
                        MyTool.Delay_ms(Convert.ToInt32(strGet));
                        break;
                    case CMD_Type.Delay_Query:
                        // Its return value does not stop the script here, whereas vbDecode stops
                        // on a false read.
                        Read_FeaturePkt(strGet);
                        break;
                }
            }
            strData.Clear();
            return true;
        }
        #endregion
        /// <summary>
        /// Sends one command and waits for the ACK flag without reporting whether it came;
        /// AnalyzeLongDataRespons then reads whatever g_InBuffer holds.
        /// </summary>
        private void Query_FeaturePkt(string strSendCMD)
		{
            // Zeroes the reply buffer at its current length and pre-sets byte 0 to the
            // Command_Response_R report ID, so a reply that never arrives reads as zeros.
            LocalVariable.Var_Multi.g_InBuffer = Enumerable.Repeat((byte)0, LocalVariable.Var_Multi.g_InBuffer.Length).ToArray();
            LocalVariable.Var_Multi.g_InBuffer[0] = (byte)REPORT_ID.Command_Response_R;

            byte[] buf = new byte[USB_PACKET_SIZE];
            // Normalises the hex text: "0xA3, 0x00" becomes "A300", which is two bytes. An odd
            // trailing digit is dropped by the halving.
            string strTmp = strSendCMD.ToUpper().Replace("0X", "").Replace(" ", "").Replace(",", "");
            int iSendLen = (strTmp.Length / 2);
            // Shorter commands keep the zero-padded 64-byte buffer; longer ones get exactly their
            // own length.
            if (iSendLen > USB_PACKET_SIZE)
                buf = new byte[iSendLen];
            for (int i = 0; i < (strTmp.Length / 2); i++)
                buf[i] = Byte.Parse(strTmp.Substring((i * 2), 2), System.Globalization.NumberStyles.HexNumber);

            LocalVariable.Var_Multi.HID_Receive_ACK = false;
            if (CommonExt.Wifi_Var.useWifi == false)
            {
                _HID_API.HID_WriteData(StaticVar.lsMain_USBDevInfo[m_iSelectedDev], buf, false);
                var iTheLastTick = Environment.TickCount;
                // Polls every 10 us until the ACK flag is set or QueryDataTimeOut ms pass; a
                // timeout is silent.
                do
                {
                    if (LocalVariable.Var_Multi.HID_Receive_ACK)
                        break;
                    MyTool.Delay_us(10);
                } while (((Environment.TickCount - iTheLastTick) < this.QueryDataTimeOut));
            }
            else
            {
                // Over Wi-Fi only the parsed bytes are sent, not the padding, using the current
                // global packetType.
                Wifi_Var.AsyncSend(Wifi_Var.packetType, ref buf, iSendLen); ;
                // Listening stays switched on if no ACK comes within the timeout.
                LocalVariable.VarThread_Multi.m_bThreadListening = true;
                var iTheLastTick = Environment.TickCount;
                do
                {
                    if (LocalVariable.Var_Multi.HID_Receive_ACK)
                    {
                        LocalVariable.VarThread_Multi.m_bThreadListening = false;
                        break;
                    }
                    MyTool.Delay_us(10);
                } while (((Environment.TickCount - iTheLastTick) < this.QueryDataTimeOut));
            }
        }

        /// <summary>
        /// Copies named bytes out of g_InBuffer after Query_FeaturePkt. DataLength has to be an
        /// int, byte[] or int[]; any other type fails the final cast.
        /// </summary>
        private bool AnalyzeLongDataRespons(object strReadCMD)
        {
            QUERY_RES_FORMAT StrReadCMD = (QUERY_RES_FORMAT)strReadCMD;
            bool status = true;
            if (StrReadCMD.DataLength.GetType().Equals(typeof(int)))
            {
                int iDataLen = (int)StrReadCMD.DataLength;
            }
            else if (StrReadCMD.DataLength.GetType().Equals(typeof(byte[])))
            {
                byte[] iJudgeArr = (byte[])StrReadCMD.DataLength;
                int iJudgeID = iJudgeArr[0];
                int iJudgeLen = iJudgeArr[1];
            }
            else
            {
                int[] iJudgeArr = (int[])StrReadCMD.DataLength;
                int iJudgeID = iJudgeArr[0];
                int iJudgeLen = iJudgeArr[1];
            }

            // Only AnalysisType.Buffer does any work; other methods return true without reading
            // the buffer.
            var lsFormat = new List<string>(StrReadCMD.DataFormat);
            switch (StrReadCMD.AnalysisMethod)
            {
                case AnalysisType.Buffer:
                    if (lsFormat.Count != 0) {
                        foreach (var item in lsFormat)
                        {
                            // Each item is "name,index" with an optional ';', so "LEN,4;" stores
                            // g_InBuffer[4] under LEN. A non-numeric index stops the loop with
                            // false and keeps values already stored; an item without a comma
                            // throws.
                            string[] iGetFormat = item.Split(',');
                            int iOrder = 0;
                            if (!Int32.TryParse(iGetFormat[1].Replace(";", ""), out iOrder)) {
                                status = false;
                                break;
                            }
                            LocalVariable.Var_Multi.SetVal(iGetFormat[0], LocalVariable.Var_Multi.g_InBuffer[iOrder]);
                        }
                    }
                    break;
                default:
                    break;
            }

            return status;
        }

        #region Fix Packet InterruptIn Format
        /// <summary>
        /// Multi-packet read for RunScript. It sends one 64-byte command, then waits until
        /// bContinueDataAllRcved is set and the packets are in One_Frame_AllNode.
        /// </summary>
        private bool Continue_InterruptIn_Data(string strSendCMD, string InterruptInFormat)
        {
            bool status = false;
            //Continue InterruptIn Packet event will behaviors follows. (Only using Fixed Len 64 Bytes.)
            byte[] buf = new byte[USB_PACKET_SIZE];
            string strTmp = strSendCMD.ToUpper().Replace("0X", "").Replace(" ", "").Replace(",", "");
            for (int i = 0; i < (strTmp.Length / 2); i++)
                buf[i] = Byte.Parse(strTmp.Substring((i * 2), 2), System.Globalization.NumberStyles.HexNumber);

            var bTemp = InterruptInFormat.Split(':');
            // The first ':'-separated piece containing DecodeCuts sets the size limit, and First
            // throws if there is none. The number after '_' counts packets: DecodeCuts_64 gives 64
            // * 64 = 4096 bytes, and DecodeCuts_84 gives 5376.
            var target = bTemp.First(x => x.Contains("DecodeCuts"));
            LocalVariable.VarCDCTool_Multi.Rcv_IntrptData_MaxLimit = (Int32.Parse(target.Split('_')[1]) * USB_PACKET_SIZE);  // SST Reference: 4096, Short: 5376.
            // The counter and frame list are reset before the write, so no earlier frame mixes
            // into this one.
            LocalVariable.VarCDCTool_Multi.Rcv_IntrptData_Cnt = 0;
            LocalVariable.VarCDCTool_Multi.One_Frame_AllNode.Clear();

            LocalVariable.Var_Multi.HID_Receive_ACK = false;
            _HID_API.HID_WriteData(StaticVar.lsMain_USBDevInfo[m_iSelectedDev], buf, false);

            //Waiting Timeout.
            int TimeOut = 2000;
            // Up to about 2000 one-millisecond waits. DoEvents keeps the form responsive, and
            // clearing bRunningStatus ends the wait early, which then returns false unless the
            // frame had already completed.
            do
            {
                MyTool.Delay_ms(1);
                Application.DoEvents();
                if (!LocalVariable.VarCDCTool_Multi.bRunningStatus)
                    break;
                TimeOut--;
            } while ((!LocalVariable.VarThread_Multi.Data_Decode_Type.bContinueDataAllRcved) && (TimeOut >= 0));

            if (LocalVariable.VarThread_Multi.Data_Decode_Type.bContinueDataAllRcved == false)
                return status;
            //Get whole rawdata.                        
            var get =  LocalVariable.VarCDCTool_Multi.One_Frame_AllNode;
            // The decoder is chosen by the DECODE_TYPE already set for this script. FREE,
            // SHORTDATA and unlisted types leave the result false.
            switch (LocalVariable.VarThread_Multi.Data_Decode_Type.DECODE_TYPE)
            {
                case enDECODE_TYPE.DECODE_CDC_MUTUAL_RAW_DATA:
                    if (LocalVariable.VarThread_Multi.Data_Decode_Type.bContinueDataAllRcved)
                        status = _DecodeMethod.Parse_CDC_MutualRawData(get, InterruptInFormat);
                    break;
                case enDECODE_TYPE.DECODE_CDC_SELF_RAW_DATA:
                    if (LocalVariable.VarThread_Multi.Data_Decode_Type.bContinueDataAllRcved)
                        status = _DecodeMethod.Parse_CDC_SelfRawData(get, InterruptInFormat);
                    break;
                case enDECODE_TYPE.DECODE_CDC_KEY_RAW_DATA:
                    if (LocalVariable.VarThread_Multi.Data_Decode_Type.bContinueDataAllRcved)
                        status = _DecodeMethod.Decode_CDC_KeyRawData(0,get.ToArray(), InterruptInFormat);
                    break;
                case enDECODE_TYPE.DECODE_CDC_OPEN:
                    if (LocalVariable.VarThread_Multi.Data_Decode_Type.bContinueDataAllRcved)
                    {
                        // The lazy first group drops only the text before the first ';': "A;B;C"
                        // yields "B;C", the two parts Parse_NewOpen_Data_HID splits. Only Open data
                        // gets this trimmed format; the other decoders get the full string.
                        var strOpenData = Regex.Match(InterruptInFormat, "(.*?);(.*)"); //format: decodeMAX; dataformat 
                        status = _DecodeMethod.Parse_NewOpen_Data_HID(get, strOpenData.Groups[2].ToString());
                    }
                    break;
                case enDECODE_TYPE.DECODE_CDC_FREE:
                    break;
                case enDECODE_TYPE.DECODE_CDC_SHORTDATA:
                    break;
                default:
                    break;
            }

            // Only a completed frame is cleared here; a timeout returns earlier and leaves the
            // partial list in place.
            LocalVariable.VarCDCTool_Multi.One_Frame_AllNode.Clear();
            return status;
        }
        #endregion

        //EX:0xB7,00,00,00,08,00
        public bool NormalData(int inReturnLen,byte [] InBuffer,string DecodeFormat)
        {
            // Default decoder for single-packet replies. The format is "header;items",
            // upper-cased, with items split by ':'. The ';' has to be present, because strTmp[1]
            // is read outside the try. Values are taken from the shared g_InBuffer.
            var strTmp = DecodeFormat.ToUpper().Split(';');
            var analysisLength = new List<string>(strTmp[0].Split(':'));
            var strAnalysisFormat = new List<string>(strTmp[1].Split(':'));

            // When nothing follows ';', the items come from the header instead, starting at its
            // third ':' piece: "A:B:VAL,2;" gives ["VAL,2"], which stores g_InBuffer[2] as VAL.
            if (strAnalysisFormat.Count <= 1)
            {
                if (strAnalysisFormat.Exists(x => string.IsNullOrEmpty(x)))
                {
                    int count = analysisLength.Count;
                    strAnalysisFormat = analysisLength.GetRange(2, count - 2);
                }
            }
            bool success = true;
            try
            {
                foreach (var s in strAnalysisFormat)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        // The greedy first group takes everything before the last comma, so
                        // "0XA6,2" names 0XA6 at index 2. An item that does not match fails its
                        // index conversion and ends up in the catch.
                        Match result = Regex.Match(s, @"(.*),(.*)"); //Example format:  0xA6,2; 
                        if (!result.Success)
                            success = false;
                        LocalVariable.Var_Multi.SetVal(result.Groups[1].ToString(), LocalVariable.Var_Multi.g_InBuffer[Convert.ToInt32(result.Groups[2].ToString())]);
                    }
                }
            }
            catch (Exception)
            {
                // Any parse or index error resets the decode type to NORMALDATA and returns false;
                // items stored before the error remain.
                LocalVariable.VarThread_Multi.Data_Decode_Type.DECODE_TYPE = enDECODE_TYPE.DECODE_NORMALDATA;
                success = false;
            }
            return success;
        }
        
        /// <summary>
        /// Resets a two-column script table. The row count becomes 0 and every cell becomes
        /// DefaultValue, or null when DefaultValue is null or empty. Null command cells are where
        /// GetUSB_Interrupt_CDCFormat and the table-based multi-packet reader stop scanning.
        /// </summary>
        public void ClearBuff(ref int inCMDLen, ref string[,] strData, string DefaultValue)
        {
            inCMDLen = 0;
            int CMDCount1 = strData.GetLength(0);
            int CMDCount2 = strData.GetLength(1);
            for (int i = 0; i < CMDCount1; i++)
                for (int l=0; l < CMDCount2;l++)
                    strData[i,l] = String.IsNullOrEmpty(DefaultValue) ? null : DefaultValue;
        }

        /// <summary>
        /// Runs rows 0 to inCMDLen-1 of a table where column COL_CMD names a CMD_Type and COL_VALUE
        /// holds its argument. Each pass also reads the following row, so the table needs at least
        /// inCMDLen+1 rows. An unknown command name or a failing step returns false at once.
        /// </summary>
        public bool vbDecode(int inCMDLen, string[,] strData)
        {
            for (int i = 0; i < inCMDLen; i++)
            {
                string strCMD = strData[i, (int)COLUMN.COL_CMD];
                string strArg = strData[i, (int)COLUMN.COL_VALUE];
                string strNextCMD = strData[i + 1, (int)COLUMN.COL_CMD];
                string strNextArg = strData[i + 1, (int)COLUMN.COL_VALUE];
                CMD_Type eEnum;
                if (!Enum.TryParse<CMD_Type>(strCMD, out eEnum))
                    return false;

                switch (eEnum)
                {
                    case CMD_Type.W_HID:
                        if (USBSendCMD(strArg) == false)
                            return false;
                        break;
                    case CMD_Type.W_HID_V5:
                        if (SendCommand_AC(strArg) == false) return false;
                        break;
                    case CMD_Type.OnceData:
							{
								Enum.TryParse<CMD_Type>(strNextCMD, out CMD_Type eNextEnum);
								if (eNextEnum != CMD_Type.Single_DataType_Start)
									return false;

								// For Wi-Fi packet type 1 the reply is not analysed here and the
								// format row is not skipped. On the next pass that
								// Single_DataType_Start row matches no case and does nothing.
								bool bCheckProtocolV5 = (Wifi_Var.useWifi && (Wifi_Var.packetType == 1)) ? true : false;
								Single_InterruptIn_Data(strArg);
								if (!bCheckProtocolV5)
								{
									if (Analyze_Single_InterruptIn_Data(strNextArg) == false)
										return false;

									//Second correspondence should not go through the first correspondence If analyzing the single format. (Need to skip the 2nd command in the formatting.)
									i++;
								}
							}
                        break;
                    case CMD_Type.Continue_DataType_Start:
								{
									Enum.TryParse<CMD_Type>(strNextCMD, out CMD_Type eNextEnum);
									if (eNextEnum != CMD_Type.Continue_DataType_Format)
										return false;

									// The whole table is passed, and the reader uses the first
									// Continue_DataType_Format row in it, which need not be the
									// row right after this one.
									if (Continue_InterruptIn_Data(strArg, strData) == false)
										return false;
									//Second correspondence should not go through the first correspondence If analyzing the single format. (Need to skip the 2nd command in the formatting.)
									i++;
								}
								break;
                    case CMD_Type.Delay:
                        MyTool.Delay_ms(Convert.ToInt32(strArg));
                        break;
                    case CMD_Type.Delay_Query:
                        if (Read_FeaturePkt(strArg) == false)
                            return false;
                        break;
                    default:
                        break;
                }
            }
            return true;
        }
        /// <summary>
        /// Reads a feature report whose ID is the argument's first hex byte, copies it into
        /// g_InBuffer sized to the report, then analyses it with the same argument as format.
        /// </summary>
        private bool Read_FeaturePkt(string strReadCMD)
        {
            var strReadCMDHeader = strReadCMD.Split(';');
            string strFirstHexByte = strReadCMDHeader[0].Split(',')[0].ToUpper().Replace("0X", "");
            int iReportLength = USB_PACKET_SIZE;
            REPORT_ID eInputRP;
            // The text after "0x" is read as hex, so "0x0A" selects report 0x0A. Unrecognised or
            // undefined IDs return false before anything is sent.
            Byte.TryParse(strFirstHexByte, System.Globalization.NumberStyles.HexNumber, null, out byte byReportID);
            eInputRP = (REPORT_ID)byReportID;
            if (!Enum.IsDefined(typeof(REPORT_ID), eInputRP))
                return false;
            // The report's description text holds lengths as comma-separated "name:length" parts.
            // The part containing I2C or HID, depending on the device type, gives the size; a part
            // "HID:64" gives 64.
            var strItemName = eInputRP.Desc();
            byte[] buf = null;
            if (!CommonExt.Wifi_Var.useWifi)
            {
                // With no USB device present the read fails before any buffer is built.
                if (CommonExt.StaticVar.iNowDeviceCnts == 0)
                    return false;
                if (StaticVar.lsMain_USBDevInfo[m_iSelectedDev].stuDeviceType == DEV_INTERFACE_TYPE.DEV_INTERFACE_I2C)
                {

                    iReportLength = Convert.ToInt32(strItemName.Split(',').Where(x => x.Contains("I2C")).ToArray()[0].Split(':')[1]);
                }
                else
                {
                    iReportLength = Convert.ToInt32(strItemName.Split(',').Where(x => x.Contains("HID")).ToArray()[0].Split(':')[1]);
                }
                buf = new byte[iReportLength];
                buf[0] = Byte.Parse(strFirstHexByte, System.Globalization.NumberStyles.HexNumber);
                _HID_API.USB_GetFeature(StaticVar.lsMain_USBDevInfo[m_iSelectedDev], ref buf, ref LocalVariable.Var_Multi.bUSBMonitor_Opened);
            }
            else
            {
                int idx = 0;
                iReportLength = Convert.ToInt32(strItemName.Split(',').Where(x => x.Contains("HID")).ToArray()[0].Split(':')[1]);
                byte[] sendBuf = new byte[USB_PACKET_SIZE];
                sendBuf[idx++] = Byte.Parse(strFirstHexByte, System.Globalization.NumberStyles.HexNumber);
                // The Wi-Fi request is six bytes: report ID, 0xA3, two zeros, then the length with
                // the low byte first, so 300 becomes 0x2C, 0x01.
                sendBuf[idx++] = 0xA3;
                sendBuf[idx++] = 0x00;
                sendBuf[idx++] = 0x00;
                sendBuf[idx++] = Convert.ToByte(Convert.ToUInt16(iReportLength) & 0xFF);
                sendBuf[idx++] = Convert.ToByte(Convert.ToUInt16(iReportLength) >> 8);
                CommonExt.Wifi_Var.AsyncSend((byte)Wifi_Var.enum_Wifi_PacketSendType.Type_GetFeatureData, ref sendBuf, idx);
                // Asks for iReportLength bytes with a timeout argument of 5000; buf is whatever
                // AsyncReceive returns.
                CommonExt.Wifi_Var.AsyncReceive(out buf, iReportLength, 5000);
            }
            // g_InBuffer is replaced with a copy sized to the report, so later steps see that
            // length instead of the previous buffer's.
            LocalVariable.Var_Multi.g_InBuffer = Enumerable.Repeat((byte)0, buf.Length).ToArray();
            Array.Copy(buf, 0, LocalVariable.Var_Multi.g_InBuffer, 0, buf.Length);
            
            return Analyze_Single_InterruptIn_Data(strReadCMD);
        }

        /// <summary>
        /// Sends a command and, over USB, succeeds only when reply byte 1 equals 0xAC. The fixed
        /// pattern "0xAC,1" parses to the check value 0xAC (172) and offset 1.
        /// </summary>
        private bool SendCommand_AC(string strCMD)
        {
            byte[] buf = new byte[USB_PACKET_SIZE];
            strCMD = strCMD.ToUpper().Replace("0X", "").Replace(" ", "").Replace(",", "");
            int iSendLen = (strCMD.Length / 2);
            if (iSendLen > USB_PACKET_SIZE)
                buf = new byte[iSendLen];
            for (int i = 0; i < (strCMD.Length / 2); i++)
                buf[i] = Byte.Parse(strCMD.Substring((i * 2), 2), System.Globalization.NumberStyles.HexNumber);
            LocalVariable.Var_Multi.g_InBuffer = Enumerable.Repeat((byte)0, LocalVariable.Var_Multi.g_InBuffer.Length).ToArray();
            LocalVariable.Var_Multi.g_InBuffer[0] = (byte)REPORT_ID.Command_Response_R;

            var strFormat = Regex.Match("0xAC,1", "0x(.*),(.*)");
            if (!strFormat.Success)
                return false;
            int iCheckValue = Convert.ToInt32(strFormat.Groups[1].ToString(), 16);
            int iCheckDataOffect = Convert.ToInt32(strFormat.Groups[2].ToString());

            LocalVariable.Var_Multi.HID_Receive_ACK = false;
            if (CommonExt.Wifi_Var.useWifi == false)
            {
                _HID_API.HID_WriteData(StaticVar.lsMain_USBDevInfo[m_iSelectedDev], buf, false);
                var iTheLastTick = Environment.TickCount;
                do
                {
                    if (LocalVariable.Var_Multi.HID_Receive_ACK == false)
                        MyTool.Delay_us(10);
                } while ((LocalVariable.Var_Multi.HID_Receive_ACK == false) && ((Environment.TickCount - iTheLastTick) < this.QueryDataTimeOut));
                // ACK is forced true after the wait whether or not it arrived; the result comes
                // only from the byte check below.
                LocalVariable.Var_Multi.HID_Receive_ACK = true;
            }
            else
            {
                // Over Wi-Fi this sets the global packetType to 1 and reports success without a
                // reply. Later Wi-Fi sends in this class then use that type.
                CommonExt.Wifi_Var.packetType = 1;
                CommonExt.Wifi_Var.AsyncSend(Wifi_Var.packetType, ref buf, iSendLen); ;
                return true;
            }
            return (LocalVariable.Var_Multi.g_InBuffer[iCheckDataOffect] == (iCheckValue));
        }

        /// <summary>
        /// Multi-packet read for vbDecode, with the same wait and decode as the string overload.
        /// The limit comes from the first Continue_DataType_Format row: the second ';' field of its
        /// value holds DecodeCuts with ',' as separator, so "x;DecodeCuts,64" gives 4096 bytes.
        /// </summary>
        private bool Continue_InterruptIn_Data(string strSendCMD, string[,] strReadCMDArry)
        {
            bool status = false;
            //Continue InterruptIn Packet event will behaviors follows. (Only using Fixed Len 64 Bytes.)
            byte[] buf = new byte[USB_PACKET_SIZE];
            string strTmp = strSendCMD.ToUpper().Replace("0X", "").Replace(" ", "").Replace(",", "");
            for (int i = 0; i < (strTmp.Length / 2); i++)
                buf[i] = Byte.Parse(strTmp.Substring((i * 2), 2), System.Globalization.NumberStyles.HexNumber);

            int Tmp_i = strReadCMDArry.GetLength(0);
            for (int i = 0; i < Tmp_i; i++)
            {
                // Scanning stops at the first null command cell. A name that is not a CMD_Type
                // fails before anything is sent. If no format row is found, the limit and counter
                // keep their old values.
                var cell = strReadCMDArry.GetValue(i, 0); 
                if (cell == null)
                    break;

                CMD_Type eCompareEnum;
                if (!Enum.TryParse<CMD_Type>(cell.ToString(), out eCompareEnum))
                    return status;

                if (eCompareEnum == CMD_Type.Continue_DataType_Format)
                {
                    string strGetMaxandCuts = strReadCMDArry.GetValue(i, 1).ToString().Split(';')[1];
                    var bTemp = strGetMaxandCuts.Split(':');
                    var target = bTemp.First(x => x.Contains("DecodeCuts"));
                    LocalVariable.VarCDCTool_Multi.Rcv_IntrptData_MaxLimit = (Int32.Parse(target.Split(',')[1]) * USB_PACKET_SIZE);  // SST Reference: 4096, Short: 5376.
                    LocalVariable.VarCDCTool_Multi.Rcv_IntrptData_Cnt = 0;
                    LocalVariable.VarCDCTool_Multi.One_Frame_AllNode.Clear();
                    break;
                }                
            }           

            LocalVariable.Var_Multi.HID_Receive_ACK = false;
            _HID_API.HID_WriteData(StaticVar.lsMain_USBDevInfo[m_iSelectedDev], buf, false);

            //Waiting Timeout.
            int TimeOut = 2000;
            do
            {
                MyTool.Delay_ms(1);
                Application.DoEvents();
                if (!LocalVariable.VarCDCTool_Multi.bRunningStatus)
                    break;
                TimeOut--;
            } while ((!LocalVariable.VarThread_Multi.Data_Decode_Type.bContinueDataAllRcved) && (TimeOut >= 0));

            if (LocalVariable.VarThread_Multi.Data_Decode_Type.bContinueDataAllRcved == false)
                return status;
            //Get whole rawdata.                        
            var get = LocalVariable.VarCDCTool_Multi.One_Frame_AllNode;
            // Open data receives the full format string here, whereas the string overload drops
            // the text before the first ';'.
            var strGetInterruptInFormat = GetUSB_Interrupt_CDCFormat(strReadCMDArry, CMD_Type.Continue_DataType_Format);
            switch (LocalVariable.VarThread_Multi.Data_Decode_Type.DECODE_TYPE)
            {
                case enDECODE_TYPE.DECODE_CDC_MUTUAL_RAW_DATA:
                    status = _DecodeMethod.Parse_CDC_MutualRawData(get, strGetInterruptInFormat);
                    break;
                case enDECODE_TYPE.DECODE_CDC_SELF_RAW_DATA:
                    status = _DecodeMethod.Parse_CDC_SelfRawData(get, strGetInterruptInFormat);
                    break;
                case enDECODE_TYPE.DECODE_CDC_OPEN:
                    status = _DecodeMethod.Parse_NewOpen_Data_HID(get, strGetInterruptInFormat);
                    break;
                case enDECODE_TYPE.DECODE_CDC_KEY_RAW_DATA:
                    status = _DecodeMethod.Decode_CDC_KeyRawData(0, get.ToArray(), strGetInterruptInFormat);
                    break;
                case enDECODE_TYPE.DECODE_CDC_FREE:
                    break;
                case enDECODE_TYPE.DECODE_CDC_SHORTDATA:
                    break;
                default:
                    break;
            }

            LocalVariable.VarCDCTool_Multi.One_Frame_AllNode.Clear();
            return status;
        }

        /// <summary>
        /// Stores reply bytes named by DataFormat items such as "0xA6,2;". The ';' is removed, then
        /// g_InBuffer[2] is saved under 0xA6. An item that does not parse returns false with
        /// earlier items already saved, and no reply check is made.
        /// </summary>
        private bool Analyze_Single_InterruptIn_Data(CommonExt.QUERY_RES_FORMAT strReadCMD)
        {
            foreach(var item in strReadCMD.DataFormat)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    string tmpFormat = item.Replace(";", "");
                    Match result2 = Regex.Match(tmpFormat, @"(.*),(.*)"); //Example format:  0xA6,2; 
                    if (result2.Success == false)
                    {
                        return false;
                    }
                    string strCmd_ID = result2.Groups[1].ToString();
                    int iCmd_Check_Order = Convert.ToInt32(result2.Groups[2].ToString());
                    LocalVariable.Var_Multi.SetVal(strCmd_ID, LocalVariable.Var_Multi.g_InBuffer[iCmd_Check_Order]);
                }
            }
            return true;
        }

        /// <summary>
        /// Sends one command and waits for its reply in g_InBuffer, which is pre-cleared as in
        /// Query_FeaturePkt. Nothing is returned, so callers inspect the buffer themselves.
        /// </summary>
        private void Single_InterruptIn_Data(string strSendCMD)
        {
            LocalVariable.Var_Multi.g_InBuffer = Enumerable.Repeat((byte)0, LocalVariable.Var_Multi.g_InBuffer.Length).ToArray();
            LocalVariable.Var_Multi.g_InBuffer[0] = (byte)REPORT_ID.Command_Response_R;
            byte[] buf = new byte[USB_PACKET_SIZE];
            string strTmp = strSendCMD.ToUpper().Replace("0X", "").Replace(" ", "").Replace(",", "");
            int iSendLen = (strTmp.Length / 2);
            if (iSendLen > USB_PACKET_SIZE)
                buf = new byte[iSendLen];
            for (int i = 0; i < iSendLen; i++)
                buf[i] = Byte.Parse(strTmp.Substring((i * 2), 2), System.Globalization.NumberStyles.HexNumber);

            LocalVariable.Var_Multi.HID_Receive_ACK = false;
            if (!CommonExt.Wifi_Var.useWifi)
            {
                _HID_API.HID_WriteData(StaticVar.lsMain_USBDevInfo[m_iSelectedDev], buf, false);
                var iTheLastTick = Environment.TickCount;
                do
                {
                    if (LocalVariable.Var_Multi.HID_Receive_ACK)
                        break;
                    MyTool.Delay_us(10);
                }
                while (((Environment.TickCount - iTheLastTick) < (QueryDataTimeOut)));
            }
            else
            {
                // Over Wi-Fi a command whose second byte is 0xA2 is not sent at all, and packet
                // type 1 is sent without waiting for a reply.
                if (buf[1] == 0xA2)
                    return;
                bool bCheckProtocolV5 = (Wifi_Var.packetType == 1) ? true : false;
                Wifi_Var.AsyncSend(Wifi_Var.packetType, ref buf, iSendLen);
                if (bCheckProtocolV5)
                    return;
                LocalVariable.VarThread_Multi.m_bThreadListening = true;
                var iTheLastTick = Environment.TickCount;
                // Wi-Fi replies get up to 10000 ms here instead of QueryDataTimeOut.
                do
                {
                    if (LocalVariable.Var_Multi.HID_Receive_ACK)
                    {
                        LocalVariable.VarThread_Multi.m_bThreadListening = false;
                        break;
                    }
                    MyTool.Delay_us(10);
                }
                while ((Environment.TickCount - iTheLastTick) < 10000);
            }
        }

        /// <summary>
        /// Returns column 1 of the first row whose column 0 parses to Key. It returns an empty
        /// string when a null cell or the end of the table comes first.
        /// </summary>
        private string GetUSB_Interrupt_CDCFormat(string[,] AllScript, CommonExt.CMD_Type Key)
        {
            int Counter = AllScript.GetLength(0);            
            for (int i = 0; i < Counter; i++)
            {
                var cell = AllScript.GetValue(i, 0);
                if (cell == null)
                    return "";

                CMD_Type eCompareEnum;
                Enum.TryParse<CMD_Type>(cell.ToString(), out eCompareEnum);
                if (eCompareEnum == Key)
                    return AllScript.GetValue(i, 1).ToString();
            }
            return "";
        }

        /// <summary>
        /// Checks one reply and hands it to the decoder for the current DECODE_TYPE. The format is
        /// "checks;analysis", upper-cased. The checks are ':'-separated
        /// "0X&lt;hex&gt;,&lt;offset&gt;" pairs; at least two are required, and the second is the
        /// one checked.
        /// </summary>
        private bool Analyze_Single_InterruptIn_Data(string strReadCMD)
        {
            var strReadCMDFormat = strReadCMD.ToUpper().Split(';');
            var strsetCheckCMDPacket = new List<string>(strReadCMDFormat[0].Split(':'));
            var strsetAnalysisType = strReadCMDFormat[1].Split(':');
            int iDataLen = USB_PACKET_SIZE;
            // Replies not tagged Command_Response_R skip every check and decode with the 64-byte
            // default length.
            if (LocalVariable.Var_Multi.g_InBuffer[0] == (byte)REPORT_ID.Command_Response_R)
            {
                // A reply with 0xAD in byte 1 counts as success without decoding.
                if (LocalVariable.Var_Multi.g_InBuffer[1] == 0xAD)
                    return true;
                if (strsetCheckCMDPacket.Count < 2)
                    return false;
                var OrderGroup = Regex.Match(strsetCheckCMDPacket[0], "0X(.*),(.*)");
                if (OrderGroup.Success == false)
                    return false;
                OrderGroup = Regex.Match(strsetCheckCMDPacket[1], "0X(.*),(.*)");
                if (OrderGroup.Success == false)
                    return false;

                // Group 2 is the offset and group 1 the expected value: "0X08,3" reads
                // g_InBuffer[3], requires it to be 8, and passes that 8 to the decoder as the
                // length.
                var iCheckOrder = 0;
                var iCheckPos = 1;
                var iDataLenPos = 2;

                Int32.TryParse(OrderGroup.Groups[iDataLenPos].ToString(), out iCheckOrder);

                // Analysis types naming I2C_BL or HID_BL skip the byte check. Their length is a
                // PacketSz value, parsed without regard to case from the second ','-field of the
                // next ':' piece.
                if ((strsetAnalysisType[0].Contains("I2C_BL")) || (strsetAnalysisType[0].Contains("HID_BL")))
                {
                    PacketSz iNewLen = (PacketSz)Enum.Parse(typeof(PacketSz), strsetAnalysisType[1].Split(',')[1], true);
                    iDataLen = (int)iNewLen;
                }
                else
                {
                    iDataLen = LocalVariable.Var_Multi.g_InBuffer[iCheckOrder];
                    if (iDataLen != (Convert.ToUInt16(OrderGroup.Groups[iCheckPos].ToString(), 16)))
                        return false;
                }
            }
            
            // The lookup throws for an unregistered type; before AssignDECODE_Func only
            // DECODE_NORMALDATA is present.
            return DECODE_Func[LocalVariable.VarThread_Multi.Data_Decode_Type.DECODE_TYPE].Invoke(iDataLen, LocalVariable.Var_Multi.g_InBuffer, strReadCMD);
        }

        /// <summary>
        /// Sends a hex command without reading a reply. Null or empty text fails at once.
        /// </summary>
        private bool USBSendCMD(string strData)
        {
            if (String.IsNullOrEmpty(strData))
                return false;

            byte[] buf = new byte[USB_PACKET_SIZE];

            String strTmp = strData.ToUpper().Replace("0X", "").Replace(" ", "").Replace(",", "");
            int iSendLen = (strTmp.Length / 2);
            if (iSendLen > USB_PACKET_SIZE)
                buf = new byte[iSendLen];
            for (int i = 0; i < iSendLen; ++i)
                buf[i] = Byte.Parse(strTmp.Substring((i * 2), 2), System.Globalization.NumberStyles.HexNumber);

            if (!CommonExt.Wifi_Var.useWifi)
            {
                // 0xA3 commands clear the ACK flag before the write. Only I2C devices with a clock
                // setting below 4 wait for it below; with 4 or more no wait happens here.
                if (buf[1] == 0xA3)
                    LocalVariable.Var_Multi.HID_Receive_ACK = false;

                if (StaticVar.iNowDeviceCnts == 0)
                    return false;
                if (!_HID_API.HID_WriteData(StaticVar.lsMain_USBDevInfo[m_iSelectedDev], buf, false))
                    return false;


                if ((StaticVar.lsMain_USBDevInfo[m_iSelectedDev].stuDeviceType == DEV_INTERFACE_TYPE.DEV_INTERFACE_I2C) &&
                    (LocalVariable.BriSettings_Var.byI2CClock_CM < 4) &&
                    (buf[1] == 0xA3))
                {
                    var iTheLastTick = Environment.TickCount;
                    do
                    {
                        MyTool.Delay_us(10);
                    } while ((LocalVariable.Var_Multi.HID_Receive_ACK == false) && ((Environment.TickCount - iTheLastTick) < this.QueryDataTimeOut));
                    // The flag is left true after the wait even on timeout, so a missing ACK does
                    // not fail the command.
                    LocalVariable.Var_Multi.HID_Receive_ACK = true;
                }
            }
            else
            {
                // Over Wi-Fi, commands whose second byte is 0xF1, 0xF3, 0xF4 or 0xA1 are reported
                // as sent without being transmitted.
                if ((buf[1] == 0xF1) || (buf[1] == 0xF3) || (buf[1] == 0xF4))
                    return true;
                if (buf[1] == 0xA1)
                    return true;
                try
                {
                    if (Wifi_Var.packetType == 1)
                    {
                        if (Wifi_Var.AsyncSend(1, ref buf, iSendLen) < 0)
                            throw new OperationCanceledException("AsyncSend failed");
                    }
                    else
                    {
                        if (Wifi_Var.AsyncSend(0, ref buf, iSendLen) < 0)
                            throw new OperationCanceledException("AsyncSend failed");
                        // In packet type 0, a Command_Response_R 0xA3 command with byte 3 equal to
                        // zero waits for an explicit ACK; any other command switches thread
                        // listening on instead.
                        if ((buf[0] == (byte)REPORT_ID.Command_Response_R) && (buf[1] == 0xA3) && (buf[3] == 0x00))
                        {
                            if (Wifi_Var.ReceiveAck() < 0)
                                throw new OperationCanceledException("Ack data is not received");
                        }
                        else
                            LocalVariable.VarThread_Multi.m_bThreadListening = true;
                    }
                }
                catch (Exception e)
                {
                    // Send and ACK failures are written to the console and fail the command.
                    Console.WriteLine(e.ToString());
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Routes a received Wi-Fi buffer to the Wifi_Decode method that matches the current
        /// DECODE_TYPE; open, free, tuning and other types return false. The buffer goes by ref, so
        /// the decoder may replace it.
        /// </summary>
        public bool Wifi_Decode_Data(ref byte[] InBuffer, string cmd) 
        {
            bool status = false;
            switch (LocalVariable.VarThread_Multi.Data_Decode_Type.DECODE_TYPE)
            {
                case CommonExt.enDECODE_TYPE.DECODE_CDC_MUTUAL_RAW_DATA:
                    status = _DecodeMethod.Wifi_Decode_CDC_MutualRawData(ref InBuffer,cmd);
                    break;
                case CommonExt.enDECODE_TYPE.DECODE_CDC_SELF_RAW_DATA:
                    status = _DecodeMethod.Wifi_Decode_CDC_SelfRawData(ref InBuffer, cmd);
                    break;
                case CommonExt.enDECODE_TYPE.DECODE_CDC_SHORTDATA:
                    status = _DecodeMethod.Wifi_Decode_CDC_ShortData(ref InBuffer, cmd);
                    break;
                case CommonExt.enDECODE_TYPE.DECODE_CDC_KEY_RAW_DATA:
                    status = _DecodeMethod.Wifi_Decode_CDC_KeyRawData(ref InBuffer, cmd);
                    break;
                case CommonExt.enDECODE_TYPE.DECODE_CDC_PEN_RAW_DATA:
                    status = _DecodeMethod.Wifi_Decode_CDC_PenRawData(ref InBuffer, cmd);
                    break;
                default:
                    break;
            }
            return status;
        }
    }
}
