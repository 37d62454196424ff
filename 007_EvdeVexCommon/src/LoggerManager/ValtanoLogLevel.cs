/*
 * Log levels with explicit values: a higher number means a more severe level.
 */
namespace EvdeVex.Common.LoggerManager
{
    // 日志级别
    public enum ValtanoLogLevel
    {
        ERROR = 70000,
        WARN = 60000,
        INFO = 40000,
        DEBUG = 30000
    }
}
