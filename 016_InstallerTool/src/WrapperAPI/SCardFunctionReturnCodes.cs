namespace InstallerTool.WrapperAPI
{
  /// <summary>
  /// SCard関数の戻り値
  /// </summary>
  public enum SCardFunctionReturnCodes : uint
  {
    /// <summary>正常終了</summary>
    SCARD_S_SUCCESS = 0x00000000,
  }
}
