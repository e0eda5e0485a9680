namespace InstallerTool.WrapperAPI
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// These are thin wrappers over kernel32. Because lpOverlapped is declared as int, only 0 can be
  /// passed, which means a synchronous call. SetLastError lets a caller read the Win32 error with
  /// Marshal.GetLastWin32Error right after a false return.
  /// </summary>
  internal class KernelAPI
  {
    /// <summary>指定されたデバイスのハンドルを返します</summary>
    /// <param name="handle">
    /// デバイスの標準入力と標準出力のデバイスを示します。
    /// 標準入力 -STD_INPUT_HANDLE (DWORD)-10、
    /// 標準出力 -STD_OUTPUT_HANDLE (DWORD)-11、
    /// 標準エラー -STD_ERROR_HANDLE (DWORD)-12
    /// </param>
    /// <returns>コンソールウィンドウのハンドル</returns>
    [DllImport("kernel32.dll")]
    public static extern IntPtr GetStdHandle(int handle);

    /// <summary>指定されたファイル ハンドルで示されたファイルの読み込み操作を行う</summary>
    /// <param name="hFile">読み込むファイルへのハンドル</param>
    /// <param name="lpBuffer"> データの受信バッファへのポインターを指定</param>
    /// <param name="nNumberOfBytesToRead">指定したファイルから読み込むバイト数</param>
    /// <param name="lpNumberOfBytesRead">実際に読み取った文字数</param>
    /// <param name="lpOverlapped"></param>
    /// <returns>処理が成功すると、ゼロ以外の値が返される。</returns>
    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern bool ReadFile(IntPtr hFile, [Out] byte[] lpBuffer, uint nNumberOfBytesToRead, out uint lpNumberOfBytesRead, int lpOverlapped);

    /// <summary>指定されたファイル ハンドルで示されたファイルの書き込み操作を行う</summary>
    /// <param name="hFile">書き込むファイルへのハンドル</param>
    /// <param name="lpBuffer"> データのバッファへのポインターを指定</param>
    /// <param name="nNumberOfBytesToWrite">バッファから書き込まれるバイト数</param>
    /// <param name="lpNumberOfBytesWritten">実際に書き込まれたバイト数</param>
    /// <param name="lpOverlapped"></param>
    /// <returns>処理が成功すると、ゼロ以外の値が返される。</returns>
    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern bool WriteFile(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToWrite, out uint lpNumberOfBytesWritten, int lpOverlapped);

    /// <summary>指定されたファイルへのバッファリングされた全てのデータを書き込む</summary>
    /// <param name="hFile">バッファリングされたデータをフラッシュするファイルへのハンドル</param>
    /// <returns>処理が成功すると、ゼロ以外の値が返される。</returns>
    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern bool FlushFileBuffers(IntPtr hFile);
  }
}
