/*
 * Wraps the native library's exports for card detection, mutual authentication and certificate
 * reading behind virtual methods, so CardAccess can call them and a subclass can replace them.
 * Each public method logs the start and end of its call and forwards its arguments to the matching
 * cdecl export. It turns any managed exception from the call, such as a library or entry point
 * that cannot be loaded, into a WRAPPER-component error code. Byte arrays are passed as buffers
 * for the library to read or fill. Each ref nint length goes in as a capacity and is read back as
 * the length used. The library is loaded from a fixed absolute path when first called.
 */
using System;
using System.Runtime.InteropServices;
using Common;


namespace NoPinCard
{
    public class F5Frsicb : IF5FrSicb
    {

        const string onshiAuthLibPath = 
            @"C:\Program Files\OQS-Auth\OqsAuth\lib\";
        const string f5FrsicbPath =
            @"C:\Program Files\OQS-Auth\OqsAuth\lib\F5FRSICB.dll";

        /// <summary>
        /// Callback type handed to FJSIC_CheckCard, marshalled as a cdecl function pointer that
        /// receives a UTF-16 reader name.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public delegate void CheckCardCallBack(string readerName);

        /// <summary>
        /// Passed on every FJSIC_CheckCard call and null unless assigned. A delegate held in a
        /// static field stays reachable, so it is not garbage-collected while native code may still
        /// call it.
        /// </summary>
        public static CheckCardCallBack CallBack;

        /// <summary>
        /// CharSet.Unicode marshals string parameters as UTF-16; the exports without a string
        /// parameter leave it out.
        /// </summary>
        [DllImport(
            f5FrsicbPath,
            EntryPoint = "FJSIC_CheckCard",
            CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern uint FJSIC_CheckCard(string readerName, CheckCardCallBack callBack);

        [DllImport(
            f5FrsicbPath,
            EntryPoint = "FJSIC_EndCheck",
            CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern uint FJSIC_EndCheck(string readerName);

        [DllImport(
            f5FrsicbPath,
            EntryPoint = "FJSIC_StartAuthentication",
            CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern uint FJSIC_StartAuthentication(string readerName, out nint handle);

        [DllImport(
            f5FrsicbPath,
            EntryPoint = "FJSIC_EndAuthentication",
            CallingConvention = CallingConvention.Cdecl)]
        static extern uint FJSIC_EndAuthentication(nint handle);

        /// <summary>
        /// The length arguments are marshalled as nint, the native pointer size, and the ref forms
        /// pass their address so the library can write back.
        /// </summary>
        [DllImport(
            f5FrsicbPath,
            EntryPoint = "FJSIC_VerifyCertificate",
            CallingConvention = CallingConvention.Cdecl)]
        static extern uint FJSIC_VerifyCertificate(
            nint handle,
            byte[] vc_cert, uint vc_certLen,
            byte[] vc_sign, uint vc_signLen,
            byte[] challenge1, ref nint challengeLen);

        [DllImport(
            f5FrsicbPath,
            EntryPoint = "FJSIC_Authenticate",
            CallingConvention = CallingConvention.Cdecl)]
        static extern uint FJSIC_Authenticate(
            nint handle,
            byte[] signature1, uint signature1Len,
            byte[] chellnge1, uint chellenge1Len,
            byte[] certificate, ref nint certificateLen,
            byte[] signature2, ref nint signature2Len);

        [DllImport(
            f5FrsicbPath,
            EntryPoint = "FJSIC_GetUserCertificate",
            CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern uint FJSIC_GetUserCertificate(string readerName, byte[] certificate, ref nint certificateLen);
        /// <summary>
        /// This overload never calls the library and always returns the WRAPPER error with detail
        /// 0.
        /// </summary>
        public virtual uint CheckCard()
        {
            return Utility.ErrorCode(
                        F5frStatus.INTERNAL_ERROR, ProgramId.NOPINAUTH, ComponentId.WRAPPER, 0);
        }

        public virtual uint CheckCard( string readerName )
        {
            try
            {
                Utility.PerformLogStart("FJSIC_CheckCard()");
                // Blocks until FJSIC_CheckCard returns; CardAccess.CheckCard calls this repeatedly
                // while no card is reported.
                uint ret = FJSIC_CheckCard(readerName, CallBack);
                Utility.PerformLogEnd("FJSIC_CheckCard()", ret);
                return ret;
            }
            catch (Exception e)
            {
                Utility.ErrorLog("CheckCard Exception", new object[] { e });
                // The exception itself is only logged; the caller receives detail 0.
                return Utility.ErrorCode(
                        F5frStatus.INTERNAL_ERROR, ProgramId.NOPINAUTH, ComponentId.WRAPPER, (uint)0);
            }
        }

        public virtual uint EndCheck(string readerName)
        {
            try
            {
                Utility.PerformLogStart("FJSIC_CheckCard()");
                uint ret = FJSIC_EndCheck( readerName );
                Utility.PerformLogEnd("FJSIC_CheckCard()", ret);
                return ret;
            }
            catch (Exception e)
            {
                Utility.ErrorLog("CheckCard Exception", new object[] { e });
                return Utility.ErrorCode(
                        F5frStatus.INTERNAL_ERROR, ProgramId.NOPINAUTH, ComponentId.WRAPPER, (uint)0);
            }
        }

        /// <summary>
        /// Opens nothing: handle is IntPtr.Zero and the result is 0xFFFFFFFF.
        /// </summary>
        public virtual uint StartAuthentication( out nint handle)
        {
            handle = IntPtr.Zero;
            return unchecked((uint)(-1));

        }

        public virtual uint StartAuthentication(string readerName,out nint handle)
        {
            try
            {
                Utility.PerformLogStart("FJSIC_StartAuthentication()");
                // 暗証番号入力キャンセル時にこちらが実行されるとCurlがユーザ操作を待っているにも関わらず進んでしまう
                // Int32_t Start_Authentication(char readerName[],int32_t *state);
                uint ret = FJSIC_StartAuthentication(readerName, out handle);
                Utility.PerformLogEnd("FJSIC_StartAuthentication()", ret);
                return ret;
            }
            catch (Exception e)
            {
                // After an exception the handle is IntPtr.Zero, and detail 2 identifies this
                // method.
                handle = IntPtr.Zero;
                Utility.ErrorLog("Start_Authentication Exception", new object[] { e });// Not benign
                return Utility.ErrorCode(
                        F5frStatus.INTERNAL_ERROR, ProgramId.NOPINAUTH, ComponentId.WRAPPER, (uint)2);
            }
        }

        /// <summary>
        /// The native return value is discarded. This method reports 0 whenever the call does not
        /// throw, and detail 3 only when it does.
        /// </summary>
        public virtual uint EndAuthentication(IntPtr handle)
        {
            try
            {
                Utility.PerformLogStart("FJSIC_EndAuthentication()");
                // Int32_t End_Authentication(int32_t state);
                FJSIC_EndAuthentication(handle);
                Utility.PerformLogEnd("FJSIC_EndAuthentication()", 0);
                return 0;
            }
            catch (Exception e)
            {
                Utility.ErrorLog("End_Authentication Exception", new object[] { e });// Not benign
                return Utility.ErrorCode(
                        F5frStatus.INTERNAL_ERROR, ProgramId.NOPINAUTH, ComponentId.WRAPPER, (uint)3);
            }
        }

        /// <summary>
        /// challengeLen is passed by reference, so the value it holds after the call is what
        /// CardAccess uses to trim challenge1.
        /// </summary>
        public virtual uint VerifyCertificate(
            IntPtr handle,
            byte[] vcCert, uint vcCertLen,
            byte[] vcSign, uint vcSignLen,
            byte[] challenge1, ref nint challengeLen)
        {
            try
            {
                // Int32_t Verify_Certificate(int32_t state,
                //            unsigned char *vc_cert,uint32_t vc_cert_len,
                //            unsigned char *vc_sign,uint32_t vc_sign_len,
                //            unsigned char challenge1[],int32_t *challenge_len);
                Utility.PerformLogStart("FJSIC_VerifyCertificate()");
                uint ret = FJSIC_VerifyCertificate(
                    handle, vcCert, vcCertLen, vcSign, vcSignLen, challenge1, ref challengeLen);
                Utility.PerformLogEnd("FJSIC_VerifyCertificate()", ret);
                return ret;
            }
            catch (Exception e)
            {
                Utility.ErrorLog("VerifyCertificate Exception", new object[] { e });// Not benign
                return Utility.ErrorCode(
                        F5frStatus.INTERNAL_ERROR, ProgramId.NOPINAUTH, ComponentId.WRAPPER, (uint)4);
            }
        }

        /// <summary>
        /// Forwards both input buffers with their explicit lengths and both output buffers with
        /// their ref lengths, in the native parameter order shown below.
        /// </summary>
        public virtual uint Authenticate(
                nint handle,
                byte[] signature1, uint signature1Len,
                byte[] challenge2, uint chellenge2Len,
                byte[] certificate, ref nint certificateLen,
                byte[] signature2, ref nint signature2Len)
        {
            try
            {
                Utility.PerformLogStart("FJSIC_Authenticate()");
                // Int32_t Authenticate(int32_t state,
                //            unsigned char *signature1,uint32_t signature1_len,
                //            unsigned char *chellnge1,uint32_t chellenge1_len,
                //            unsigned char certificate[],int32_t *certificate_len,
                //            unsigned char signature2[],int32_t *signature2_len);
                uint ret = FJSIC_Authenticate(
                        handle,
                        signature1, signature1Len,
                        challenge2, chellenge2Len,
                        certificate, ref certificateLen,
                        signature2, ref signature2Len);
                Utility.PerformLogEnd("FJSIC_Authenticate()", ret);
                return ret;
            }
            catch (Exception e)
            {
                // On an exception both lengths are zeroed, so a caller reading them sees nothing
                // returned; detail 5 identifies this method.
                certificateLen = IntPtr.Zero;
                signature2Len = IntPtr.Zero;
                Utility.ErrorLog("Authenticate Exception", new object[] { e });// Not benign
                return Utility.ErrorCode(
                        F5frStatus.INTERNAL_ERROR, ProgramId.NOPINAUTH, ComponentId.WRAPPER, (uint)5);
            }
        }

        /// <summary>
        /// The array is taken by ref, but the native call receives that same array object to fill.
        /// </summary>
        public virtual uint GetUserCertificate(string readerName, ref byte[] certificate, ref nint certificateLen)
        {
            try
            {
                Utility.PerformLogStart("FJSIC_GetUserCertificate()");
                // Int32_t Get_User_Certificate(char readerName[],unsigned char certificate[],int32_t *certificate_len);
                uint ret = FJSIC_GetUserCertificate(readerName, certificate, ref certificateLen);
                Utility.PerformLogEnd("FJSIC_GetUserCertificate()", ret);
                return ret;
            }
            catch (Exception e)
            {
                // Zeroes certificateLen after an exception; detail 6 identifies this method.
                certificateLen = IntPtr.Zero;
                Utility.ErrorLog("GetUserCertificate Exception", new object[] { e });// Not benign
                return Utility.ErrorCode(
                        F5frStatus.INTERNAL_ERROR, ProgramId.NOPINAUTH, ComponentId.WRAPPER, (uint)6);
            }
        }
    }
}
