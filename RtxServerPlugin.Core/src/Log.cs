/*
 * Static wrapper around a single log4net logger named SYSTEM, offering Debug, Info and Fatal
 * levels. The static constructor loads log4net settings from the application's configuration
 * before the first call, so every method writes through the same configured logger. Each overload
 * checks whether its level is enabled before writing. The variants that take an object append its
 * TypeConvert.ToString text to the message.
 */
using System;


using Century;
using log4net;
using log4net.Config;

namespace RtxServerPlugin.Core
{
    /// <summary>
    /// 用于记录日志
    /// </summary>
    public static class Log
    {
        #region TextLog

        private const string LOG_NAME = "SYSTEM";
        // LOG内容对象
        public static readonly ILog TextLog;
        #endregion

        #region 构造函数
        /// <summary>
        /// static构造函数
        /// </summary>
        static Log()
        {
            // 设置配置信息              
            XmlConfigurator.Configure();
            // All calls share this one logger. Changing LOG_NAME changes which named logger in the
            // configuration applies.
            TextLog = LogManager.GetLogger(LOG_NAME);
        }
        #endregion

        #region 静态操作方法
        #region Debug

        /// <summary>
        /// The level check skips the call into log4net when debug output is disabled.
        /// </summary>
        public static void Debug(string message)
        {
            if (TextLog.IsDebugEnabled)
            {
                TextLog.Debug(message);
            }
        }
        /// <summary>
        /// Passing the exception lets log4net render its details alongside the message.
        /// </summary>
        public static void Debug(string message, Exception e)
        {
            if (TextLog.IsDebugEnabled)
            {
                TextLog.Debug(message, e);
            }
        }
        public static void Debug(string message, object obj)
        {
            // The concatenation runs before the level check, so the object is converted even when
            // debug output is off.
            string temp = message + TypeConvert.ToString(obj);
            if (TextLog.IsDebugEnabled)
            {
                TextLog.Debug(temp);
            }
        }
        public static void Debug(string message, object obj, Exception e)
        {
            string temp = message + TypeConvert.ToString(obj);
            if (TextLog.IsDebugEnabled)
            {
                TextLog.Debug(temp, e);
            }
        }
        #endregion

        #region Info

        public static void Info(string message)
        {
            if (TextLog.IsInfoEnabled)
            {
                TextLog.Info(message);
            }
        }
        public static void Info(string message, Exception e)
        {
            if (TextLog.IsInfoEnabled)
            {
                TextLog.Info(message, e);
            }
        }
        public static void Info(string message, object obj)
        {
            string temp = message + TypeConvert.ToString(obj);
            if (TextLog.IsInfoEnabled)
            {
                TextLog.Info(temp);
            }
        }
        public static void Info(string message, object obj, Exception e)
        {
            string temp = message + TypeConvert.ToString(obj);
            if (TextLog.IsInfoEnabled)
            {
                TextLog.Info(temp, e);
            }
        }
        #endregion

        #region Fatal

        /// <summary>
        /// ServiceContext uses Fatal for unexpected errors in its accept loop and in instruction
        /// handling.
        /// </summary>
        public static void Fatal(string message)
        {
            if (TextLog.IsFatalEnabled)
            {
                TextLog.Fatal(message);
            }
        }
        public static void Fatal(string message, Exception e)
        {
            if (TextLog.IsFatalEnabled)
            {
                TextLog.Fatal(message, e);
            }
        }
        public static void Fatal(string message, object obj)
        {
            string temp = message + TypeConvert.ToString(obj);
            if (TextLog.IsFatalEnabled)
            {
                TextLog.Fatal(temp);
            }
        }
        public static void Fatal(string message, object obj, Exception e)
        {
            string temp = message + TypeConvert.ToString(obj);
            if (TextLog.IsFatalEnabled)
            {
                TextLog.Fatal(temp, e);
            }
        }

        #endregion

        #endregion
    }
}
