/*
 * Defines two enums of status codes, and each value carries a Description attribute with its
 * display text. The texts are read through reflection on the enum field. Those holding {0} are
 * format strings that need one argument.
 */
using System.ComponentModel;

namespace ErrorMessage
{
    public class ErrMsg {

        /// <summary>
        /// Values -1 to -7 are negative, while 0, 1 and 2 are the only non-negative ones;
        /// declaration order is not numeric order.
        /// </summary>
        public enum HID_ErrCodes
        {
            [Description("沒有設備")]
            INVALID_VALUE = -1,
            [Description("HID類型不正確")]
            Incorrect_HIDClass = -2,
            [Description("設備不可用")]
            Device_Unavailable = -3,
            [Description("CompatibleID型態不同")]
            CompatibleID_Type_Different = -4,
            [Description("設備ID未知")]
            UnknowDeviceID = 0,
            [Description("設備裝置符合")]
            DeviceID_Match = 1,
            [Description("沒有錯誤")]
            NO_ERROR = 2,
            [Description("沒有DLL")]
            NO_DLL = -5,
            [Description("SetupDiGetClassDevs失敗")]
            SetupDiGetClassDevs_Fail = -6,
            [Description("SetupDiEnumDeviceInterfaces失敗")]
            SetupDiEnumDeviceInterfaces_Fail = -7
        }

        public enum SensorTest
        {
            [Description("Over the test time!")]
            TimeOut = 8001,
            /// <summary>
            /// 0000 is plain 0, so default(SensorTest) and any field never set read as
            /// RetryOverSpec.
            /// </summary>
            [Description("Test Fail - Retry over spec!")]
            RetryOverSpec = 0000,
            [Description("Retry {0} times.")]
            RetryTimes = 1,
            [Description("User Stop Test!")]
            UserStop = 2,
            [Description("Finger counts over one! : {0}")]
            FingerNumber = 3,
            [Description("Report format not support!")]
            Report_Format_Not_Support = 4,
            [Description("Device not found!!")]            
            DeviceNotFound = 5,
            [Description("Device mode isn't AP Mode!!")]
            Device_Not_AP_Mode = 6
        }
    }
}
