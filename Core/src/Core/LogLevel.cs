/*
 * Log levels take implicit values, from OFF as 0 to TRACE as 5.
 */
namespace Core
{
    public enum LogLevel
    {
        OFF,
        INFO,
        ERROR,
        WARNING,
        DEBUG,
        TRACE
    };
}
