namespace InstallerTool.WrapperAPI
{
  // カードリーダー定数クラスフィールド設定
  // カードやデバイスで使われる定数を格納する
  internal class SCardConstant
  {

    /// <summary>ユーザーのドメインでアクセスコンテキストを設定する</summary>
    public const uint SCARD_SCOPE_USER = 0x00000000;
    /// <summary>端末のドメインでアクセスコンテキストを設定する</summary>
    public const uint SCARD_SCOPE_TERMINAL = 0x00000001;
    /// <summary>システムのドメインでアクセスコンテキストを設定する</summary>
    public const uint SCARD_SCOPE_SYSTEM = 0x00000002;

    /// <summary>タイムアウトが発生しない</summary>
    public const int INFINITE = -1;

    /// <summary>サーバーにメモリ管理を行うことを依頼する</summary>
    public const uint SCARD_AUTOALLOCATE = 0xFFFFFFFF;

    /// <summary>状態変更しない</summary>
    public const int SCARD_STATE_UNAWARE = 0x00000000;
    /// <summary>状態を変更する</summary>
    public const int SCARD_STATE_CHANGED = 0x00000002;
    /// <summary>ステータスが不明である</summary>
    public const int SCARD_STATE_UNAVAILABLE = 0x00000008;
    /// <summary>カードが存在する</summary>
    public const int SCARD_STATE_PRESENT = 0x00000020;
    /// <summary>カードが存在しない</summary>
    public const uint SCARD_STATE_EMPTY = 0x00000010;

    /// <summary>カードハンドルは他の呼び出しと共有される</summary>
    public const int SCARD_SHARE_SHARED = 0x00000002;
    /// <summary>カードハンドルは排他的にカリング読み出し側によって制御される</summary>
    public const int SCARD_SHARE_EXCLUSIVE = 0x00000001;
    /// <summary>カードハンドルは直接カードから取得する</summary>
    public const int SCARD_SHARE_DIRECT = 0x00000003;
  }
}
