/*
 * Stores the process name and a relative log path as log4net global context properties through
 * write-only static setters, so log4net configuration can refer to them by key; ConfigFile is a
 * plain static field that nothing here reads.
 */
using log4net;

namespace EvdeVex.Common.LoggerManager
{
    /// <summary>
    /// 记录Log4Net全局变量设置类
    /// </summary>
    public class Log4NetGlobalConfig
    {
        #region 对外接口
        /// <summary>
        /// 日志系统起作用的进程名称；
        /// </summary>
        public static string ProcessName
        {
            set
            {
                log4net.GlobalContext.Properties["ProcessName"] = value;
            }
        }

        /// <summary>
        /// 相对路径，相对于系统工作目录之下；
        /// </summary>
        public static string LogPath
        {
            set
            {
                // The value is stored under the key RelatedPath, not LogPath, so any configuration
                // that references it must use that key.
                log4net.GlobalContext.Properties["RelatedPath"] = value;
            }
        }

        /// <summary>
        /// Log4Net配置文件；
        /// </summary>
        public static string ConfigFile;
        #endregion
    }
}
