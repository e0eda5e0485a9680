/*
 * Holds firmware-upgrade data: the hex file path and run flags, per-block hex content, panel info
 * taken from the hex, die-ID entries, and version info for two devices. Most types here are
 * structs, so fields that hold collections or arrays start null until assigned.
 */
using System.Collections.Generic;

namespace CommonExt
{
    public class MultiFirmwareTool_VAR
    {
        public string strFilePath;
        public bool bRunningStatus = false;
        public enum DualIC_Role
        {
            M3 = 1,
            M2 = 2
        }
        public int BlockNumber = 0;
        /// <summary>
        /// Because HEX_CONTENT is a struct, CodeBlock[i] returns a copy. To change a field, copy
        /// the element out, edit it and store it back in the list.
        /// </summary>
        public struct HEX_CONTENT
        {
            public bool bNeedUpgrade;
            public Dictionary<uint, string> HEX_Data;
            public Dictionary<uint, byte[]> HEX_DataArr;
            public List<byte> MappingData;
            public int Index;
            public string FW_Ver;
            public int Block_Checksum;
            public uint Block_CRC16;
            public byte[] OneBlockData;
            public uint StartAddress;
            public uint HexRealData_EndAddress;
            public uint FlashBlock_EndAddress;
            public int iSectorCounts;
            public int BlockSize;
            public string Block_SHA_256;
            public byte[] SHA256;
        }

        public struct _DIE_ID_INFO_
        {
            public int iBitNum;
            public bool IsNeedUpgrade;
        }

        public struct _HEX_PANEL_INFO
        {
            public string Hex_MCU;
            public int iHex_CoreVer;
            public System.Version ProtocolVer;
            /// <summary>
            /// FW_Ver[0]AP_FW_Ver, FW_Ver[1]UI_FW_Ver
            /// </summary>
            public byte[] FwVer;
            public ushort fwid;
            public List<string> Hex_VerifyCodes;
            public int iIC_Counts;
            public int iHexInfo_StartAddr;
        }
        public bool bIncludeTuningCode = false;
        public bool bDualIC_M2_Exist = false;
        public bool bForceUpgrade = false;
        public bool bFW_CheckOnly = false;
        public bool bI2C_ByPassINT = false;
        public bool update_abort = false;
        public struct stVersionInfo
        {
            public byte[] FW_Ver;
            public List<uint> M_VerifyCodes;
            public List<string> SHA_256;
        }
        public List<_DIE_ID_INFO_> DIE_ID_INFO = new List<_DIE_ID_INFO_>();
        /// <summary>
        /// new _HEX_PANEL_INFO() leaves FwVer, Hex_VerifyCodes and ProtocolVer null and the numeric
        /// fields at 0.
        /// </summary>
        public _HEX_PANEL_INFO HEX_Panel_Info = new _HEX_PANEL_INFO();
        public _HEX_PANEL_INFO HEX_Panel_Info_For_FWFixed = new _HEX_PANEL_INFO();
        public List<HEX_CONTENT> CodeBlock = new List<HEX_CONTENT>();
        public List<HEX_CONTENT> CodeBlock_FW_Fixed = new List<HEX_CONTENT>();
        /// <summary>
        /// Two entries, at indexes 0 and 1. Array elements can be edited in place, but each entry's
        /// FW_Ver, M_VerifyCodes and SHA_256 start null.
        /// </summary>
        public stVersionInfo[] DevInfo = new stVersionInfo[2];
    }
}
