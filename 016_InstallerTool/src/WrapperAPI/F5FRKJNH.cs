/*
 * Declares one Unicode P/Invoke function from a DLL loaded by fixed absolute path.
 */
using System.Runtime.InteropServices;

namespace InstallerTool.WrapperAPI
{
  public static class F5FRKJNH
  {
    [DllImport(@"C:\Program Files\OQS-Auth\OqsAuth\lib\F5FRKJNH.dll", CharSet = CharSet.Unicode)]
    public static extern int FJKJNH_GetPortraitR(string readerName, byte[] pPin, uint dwPinLen,
      byte[] pPortrait, ref uint pdrPortraitSize);
  }
}
