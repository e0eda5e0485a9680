/*
 * Declares three classes with no state or behaviour, two of them in the ReadPhoto sub-namespace.
 */
namespace OnshiAuth
{
    public class OnshiAuthConstant
    {
    }
}

namespace OnshiAuth.ReadPhoto
{
    class RpWrapper
    {
        public RpWrapper()
        {
        }
    }

    class RpCardAccess
    {
    }
}
