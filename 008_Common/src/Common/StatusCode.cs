/*
 * Defines status codes: zero means success and minus one failure.
 */
namespace Common
{
    public enum StatusCode : int
    {
        success = 0,

        fail = -1,
    }
}
