/*
 * Shared types for the pipes and for status codes: the receive callback delegate, event and
 * constant enums, and the ProgramId, ComponentId and F5frStatus values. JsonBase turns F5frStatus
 * codes into response messages, choosing the lookup by bit 31 and the top byte.
 */
using System.Runtime;

namespace Common
{
    /// <summary>
    /// Handlers receive the bytes of one received message. BrowserPipe also calls the handler with
    /// a zero-length array after a failed read.
    /// </summary>
    public delegate void ReceiverCallBack( byte[] buffer );

    public enum DelegateEvent
    {
        /// <summary>
        /// The later members count up from 0: Bye is 1, InsuranceReceived is 2 and OK is 3.
        /// </summary>
        Hello = 0,
        Bye,
        InsuranceReceived,
        OK
    }

    /// <summary>
    /// Every value lies only in bits 20 to 23, from 0x00100000 through 0x00900000.
    /// </summary>
    public enum ProgramId : uint
    {
        NOPINAUTH = 0x00100000,
        PINAUTH   = 0x00200000,
        ONSHIAUTH = 0x00300000,
        COMMON    = 0x00900000
    }

    /// <summary>
    /// Every value lies in the low 16 bits, and the largest is 0x150B.
    /// </summary>
    public enum ComponentId : uint
    {
        MAIN = 0x00000000,
        CARDACCESS = 0x00000100,
        JSONSERIALIZE = 0x00000200,
        WRAPPER = 0x00000300,
        CARDFORM = 0x00000400,
        BERPARSER = 0x00000500,
        EXHLPARSER = 0x00000600,
        APLMODE = 0x00001100,
        JSONBASE = 0x00001200,
        PIPE = 0x00001300,
        UTILITY = 0x00001400,
        COMWRAPPER = 0x00001500,
        API = 0x00001501,
        MODEINQUIRY = 0x00001502,
        DEVICEINFO = 0x00001503,
        EXECAUTH = 0x00001504,
        EXECDELEGATE = 0x00001505,
        HTTPCLIENT = 0x00001506,
        INSURANCEJSONSERIALIZE = 0x00001507,
        MAINTASK = 0x00001508,
        SESSIONLOCK = 0x00001509,
        WEBAPIJSONSERIALIZE = 0x0000150A,
        WEBSOCKET = 0x0000150B,
    }

    public enum F5frConstant : uint
    {
        CERTIFICATE_AREASIZE = 4096,
        SIGNATURE_AREASIZE = 1024,
        CHALLENGE_AREASIZE = 255
    }


    /// <summary>
    /// The top byte groups the codes, and bit 31 tells JsonBase how to look them up. Values below
    /// 0x80000000 are matched exactly, while values from 0x81000000 up are matched by top byte
    /// alone.
    /// </summary>
    public enum F5frStatus: uint
    {
        E_SUCCESS = 0x00000000,
        E_PARAM_ERROR = 0x01000001,
        E_SEQUENCE_ERROR = 0x01000002,
        E_MEMORY_ERROR = 0x01000003,
        E_INTERNAL_ERROR = 0x0100000F,
        E_RW_NOT_FOUND = 0x02000001,
        E_CARD_ACCESS_ERROR = 0x03000001,
        E_CARD_NOT_FOUND = 0x03000002,
        E_CARD_NOT_SUPPORTED = 0x03000003,
        E_TOKEN_NOT_SUPPORTED = 0x03000004,
        E_PIN_BLOCKED = 0x04000001,
        /// <summary>
        /// Each low byte is 0x10 plus a digit from 1 to F, which JsonBase shows in decimal as "pin
        /// wrong_1" through "pin wrong_15".
        /// </summary>
        E_PIN_WRONG_1 = 0x04000011,
        E_PIN_WRONG_2 = 0x04000012,
        E_PIN_WRONG_3 = 0x04000013,
        E_PIN_WRONG_4 = 0x04000014,
        E_PIN_WRONG_5 = 0x04000015,
        E_PIN_WRONG_6 = 0x04000016,
        E_PIN_WRONG_7 = 0x04000017,
        E_PIN_WRONG_8 = 0x04000018,
        E_PIN_WRONG_9 = 0x04000019,
        E_PIN_WRONG_A = 0x0400001A,
        E_PIN_WRONG_B = 0x0400001B,
        E_PIN_WRONG_C = 0x0400001C,
        E_PIN_WRONG_D = 0x0400001D,
        E_PIN_WRONG_E = 0x0400001E,
        E_PIN_WRONG_F = 0x0400001F,
        REQUEST_ERROR = 0x81000000,
        SEQUENCE_ERROR = 0x82000000,
        USER_CANCEL = 0x83000000,
        /// <summary>
        /// This code has no entry in either JsonBase table, so its message falls back to "internal
        /// error".
        /// </summary>
        CERTIFICATE_EXPIRED = 0xE0000000,
        INTERNAL_ERROR = 0xF0000000
    }
}
