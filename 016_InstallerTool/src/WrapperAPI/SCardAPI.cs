/*
 * P/Invoke declarations for winscard.dll: establishing and releasing a context, listing readers
 * and waiting for reader state changes. It also defines the SCARD_READERSTATE layout that the wait
 * call marshals in both directions.
 */
namespace InstallerTool.WrapperAPI
{
  using System;
  using System.Runtime.InteropServices;

  public class SCardAPI
  {
    // カードリーダークラス初期化宣言
    [DllImport("winscard.dll")]
    public static extern uint SCardEstablishContext(uint dwScope, IntPtr pvReserved1, IntPtr pvReserved2, out IntPtr phContext);


    /// <summary>
    /// Binds to the wide entry point, so mszReaders receives UTF-16 bytes while pcchReaders counts
    /// characters.
    /// </summary>
    [DllImport("winscard.dll", EntryPoint = "SCardListReadersW", CharSet = CharSet.Unicode)]
    public static extern uint SCardListReaders(IntPtr hContext, byte[] mszGroups, byte[] mszReaders, ref uint pcchReaders);

    //戻り値の説明：ハンドルをプロシージャ終了時に解放する処理を宣言しています。
    [DllImport("WinScard.dll")]
    public static extern uint SCardReleaseContext(IntPtr phContext);

    // ステータスチェンジ宣言
    [DllImport("winscard.dll", CharSet = CharSet.Auto)]
    public static extern SCardFunctionReturnCodes SCardGetStatusChange(
        IntPtr hContext, int dwTimeout, [In, Out] SCARD_READERSTATE[] rgReaderStates, int cReaders);

    // リードステート情報構造体
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SCARD_READERSTATE
    {
      [MarshalAs(UnmanagedType.LPTStr)]
      public String szReader;
      public IntPtr pvUserData;
      public int dwCurrentState;
      public int dwEventState;
      public int cbAtr;
      /// <summary>
      /// The ATR buffer is marshalled inline as exactly 36 bytes, matching the native structure's
      /// fixed array. The array must hold 36 elements when the structure is passed.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 36)]
      public byte[] rgbAtr;
    }

  [DllImport("winscard.dll")]
  private static extern int SCardFreeMemory(int hContext, IntPtr pvMem);

  }
}
