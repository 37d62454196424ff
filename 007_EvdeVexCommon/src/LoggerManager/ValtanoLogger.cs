/*
 * Thin wrapper over log4net in which each instance logs under the logger of the type it is given;
 * a static constructor loads the XML configuration once, before the first instance exists.
 */
using System;
using System.IO;
using log4net;
using log4net.Config;

namespace EvdeVex.Common.LoggerManager
{
    /// <summary>
    /// 日志记录类，基于log4net；配置文件为程序目录下的log4net.config
    /// </summary>
    public class ValtanoLogger
    {
        private readonly ILog log;

        static ValtanoLogger()
        {
            // Without a configured file name, log4net.config in the program's base directory is
            // used.
            FileInfo configFile = new FileInfo(Path.Combine(AppContext.BaseDirectory, Log4NetGlobalConfig.ConfigFile ?? "log4net.config"));
            // A missing file only skips the configuration step; no error is raised here.
            if (configFile.Exists)
            {
                XmlConfigurator.Configure(LogManager.GetRepository(typeof(ValtanoLogger).Assembly), configFile);
            }
        }

        public ValtanoLogger(Type type)
        {
            log = LogManager.GetLogger(type);
        }

        public void Info(string message)
        {
            log.Info(message);
        }

        public void Warn(string message, Exception ex = null)
        {
            log.Warn(message, ex);
        }

        /// <summary>
        /// detail为异常时记录其堆栈，其他对象（事件参数、数组）记录其文本
        /// </summary>
        public void Error(string message, object detail = null)
        {
            // An Exception goes to log4net as the exception argument, while any other detail is
            // appended to the message as its text, so "Failed" with 42 logs "Failed 42".
            Exception ex = detail as Exception;
            log.Error(ex != null || detail == null ? message : message + " " + detail, ex);
        }
    }
}
