using System;
using System.Windows;
using TORTARIX.Properties;

namespace TORTARIX.Core.LogManagement
{
    /// <summary>
    /// Logger class that logs the Warning, Debug,Error and Critical message into the logger repository
    /// </summary>
    public sealed class Logger : IDisposable
    {
        #region Fields

        /// <summary>
        /// Represents Critical error message
        /// </summary>
        public const int Crit = 4;

        /// <summary>
        /// Represents error message
        /// </summary>
        public const int Error = 3;

        /// <summary>
        /// Represents warning message
        /// </summary>
        public const int Warn = 2;

        /// <summary>
        /// Represents debug message
        /// </summary>
        public const int Debug = 1;

        private static volatile Logger _instance;
        private static readonly object _syncLock = new object();
        private static readonly object _syncRoot = new object();
        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static Logger Instance
        {
            get
            {
                //Check for object.
                if (_instance == null)
                {
                    //Code reachs here means no object found, thus we take a lock.
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                        {
                            _instance = new Logger();
                           
                        }
                    }
                }

                return _instance;
            }
        }
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Prevents a default instance of the <see cref="Logger"/> class from being created.
        /// </summary>
        private Logger()
        {
           
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Adds the error message to log. This message is treated as Error level.
        /// </summary>
        /// <param name="logLevel">The level.</param>
        /// <param name="moduleName">The module name. Used in the log to indicate the module</param>
        /// <param name="subModuleName">The sub module name. Used in the log to indicate the sub module.</param>
        /// <param name="methodName">The method name which is going to add the log message- Used in log to indicate the method name.</param>
        /// <param name="message">The message to display in log.</param>
        public void AddLog(int logLevel, string moduleName, string subModuleName, string methodName, string message)
        {
            AddLog(logLevel, moduleName, subModuleName, methodName, message, null);
        }

        /// <summary>
        /// Adds the exception to log. This message is treated as Error level.
        /// </summary>
        /// <param name="moduleName">The module name. Used in the log to indicate the module</param>
        /// <param name="subModuleName">The sub module name. Used in the log to indicate the sub module.</param>
        /// <param name="methodName">The method name which is going to add the log message- Used in log to indicate the method name.</param>
        /// <param name="ex">The message to display in log.</param>
        public void AddLog(int logLevel, string moduleName, string subModuleName, string methodName, string message, Exception ex)
        {
            string text = string.Format("{0}.{1}.{2}: {3}", moduleName, subModuleName, methodName, message);
            if (logLevel <= Debug)
            {
                TORTARIX.LogManager.Logger.Instance.LogDebug(ex == null ? text : text + Environment.NewLine + ex);
            }
            else
            {
                TORTARIX.LogManager.Logger.Instance.Log(ex, text);
            }
        }

        public void Dispose()
        {
        }
        #endregion Public Methods

    }
}
