/*
 * Keeps the settings of the bridge board between the host and the panel: bus clocks, interface,
 * SPI phase and polarity, delays, addresses, power commands and current-detect options, plus flags
 * that decide which settings are visible. The four enum-backed settings are stored as their
 * description strings and turned back into byte codes when read.
 */
using System;
using System.Windows.Forms;
using ThirdPartyTools;

namespace CommonExt
{
    public class MultiBridge_VAR
    {
        #region _Setting_

        private string strCLKName = "";
        /// <summary>
        /// Reading returns C400KHz when no name is stored; otherwise it returns the Bridge_CLK
        /// value whose description matches strCLKName, cast to byte. bySPIClock_CM, byInterface and
        /// bySPIPhaPol follow the same pattern with their own defaults.
        /// </summary>
        public byte byI2CClock_CM
        {
            get { return (byte)(strCLKName == "" ? Bridge_CLK.C400KHz : EnumTool.GetValueFromDescription<Bridge_CLK>(strCLKName)); }
            set
            {
                if (value < 0) { strCLKName = ""; return; }

                // When Enum.IsDefined does not report the value as a Bridge_CLK member, the stored
                // name is cleared. The next read then falls back to the C400KHz default instead of
                // keeping the previous setting.
                strCLKName = Enum.IsDefined(typeof(Bridge_CLK), value) ? ((Bridge_CLK)value).Desc() : "";
            }
        }

        private string strSPICLKName = "";
        public byte bySPIClock_CM
        {
            get { return (byte)(strSPICLKName == "" ? Bridge_SPI_CLK.C10MHz : EnumTool.GetValueFromDescription<Bridge_SPI_CLK>(strSPICLKName)); }
            set
            {
                if (value < 0) { strSPICLKName = ""; return; }

                strSPICLKName = Enum.IsDefined(typeof(Bridge_SPI_CLK), value) ? ((Bridge_SPI_CLK)value).Desc() : "";
            }
        }

        private string strInterface = "";
        public byte byInterface
        {
            // An empty interface name reads back as I2C, so a new instance reports I2C until a
            // defined value is set.
            get { return (byte)(strInterface == "" ? enBridgeInterface.I2C : EnumTool.GetValueFromDescription<enBridgeInterface>(strInterface)); }
            set
            {
                if (value < 0) { strInterface = ""; return; }

                strInterface = Enum.IsDefined(typeof(enBridgeInterface), value) ? ((enBridgeInterface)value).Desc() : "";
            }
        }

        private string strPhaPol = "";
        public byte bySPIPhaPol
        {
            get { return (byte)(strPhaPol == "" ? enSPIPhaPol.Mode00 : EnumTool.GetValueFromDescription<enSPIPhaPol>(strPhaPol)); }
            set
            {
                if (value < 0) { strPhaPol = ""; return; }

                strPhaPol = Enum.IsDefined(typeof(enSPIPhaPol), value) ? ((enSPIPhaPol)value).Desc() : "";
            }
        }

        public Boolean bAckModeIsEn = false;
        public Boolean bRepeatStart = false;
        public Boolean bSPIRepeatStart = false;

        public Boolean bI2CClkVisible = false;
        public Boolean bSPIClkVisible = false;
        public Boolean bSPIPhaPolVisible = false;
        public Boolean bInterfaceSelectVisible = false;

        public Boolean bEN_PIN_RESET = false;
        public int HostDelay = 0;            // msec
        public int HostSPIDelay = 0;           // msec
        public int I2CReadLength = 64;         //64 Bytes;
        public int iI2CAddress = 0;
        public int iSPIHeader = 0;
        public int VDD_CMD = 0;
        public int VDDIO_CMD = 0;

        public Boolean bCurrentDetectEn = false;
        public int iCurrentDetectTimes = 200;
        public int iCurrentDetectWait = 200;

        public int iPower_On_DelayTime = 1000; // mSec
        public Boolean bBridges_Pwr_Reset = false;
        
        #endregion
    }
}
