/*
 * Two internal enums: wrapper error details, one per card-wrapper call, and authentication phases.
 */
namespace NoPinCard
{
    /// <summary>
    /// ラッパー本体エラー時の戻り値
    /// </summary>
    internal enum WrapperErrorDetail : uint
    {
        CheckCard = 0,

        /// <summary>
        /// Implicitly 1; later members count up, so GetUserCertificate is 6.
        /// </summary>
        EndCheck,

        StartAuthentication,

        EndAuthentication,

        VerifyCertificate,

        Authenticate,

        GetUserCertificate
    }

    /// <summary>
    /// 認証フェーズ
    /// </summary>
    internal enum Phase
    {
        NoPinPhase0 = 0,

        NoPinPhase1 = 1,

        NoPinPhase2 = 2,

        NoPinPhase3 = 3,

        Other = 4
    }
}
