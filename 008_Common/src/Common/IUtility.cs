/*
 * Contract for writing log text to a file and reading the log level and path.
 */
namespace Common
{
    public interface IUtility
    {
        void OutputToFile(string logText);
        uint GetLogLevel();
        string GetLogPath();
    }
}
