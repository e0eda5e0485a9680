// Stand-in for the Media Foundation .NET wrapper's HResult (Windows COM status codes) and its
// Failed/Succeeded helpers.
namespace MediaFoundation
{
    public enum HResult : int
    {
        S_OK = 0,
        E_FAIL = unchecked((int)0x80004005),
    }

    public static class HResultExtensions
    {
        /// <summary>A COM status fails when its sign bit is set.</summary>
        public static bool Failed(this HResult hr)
        {
            return (int)hr < 0;
        }

        public static bool Succeeded(this HResult hr)
        {
            return (int)hr >= 0;
        }
    }
}
