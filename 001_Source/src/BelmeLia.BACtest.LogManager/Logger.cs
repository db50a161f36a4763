using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Collections.Generic;

namespace TORTARIX.LogManager
{
    /// <summary>
    /// Provides method(s) for generate log text. Its <see cref="GenerateLogText"/> method can be used to
    /// generate log text of an exception. This special instance of log text can then be emailed to
    /// developers for support purposes. 
    /// </summary>
    public sealed class Logger
    {
        /// <summary>
        /// Delimiter, which is used in generated log text, that defines end of block of information.
        /// </summary>
        public const string DELIMITER = "}";

        /// <summary>
        /// Size of the log file before backing up.
        /// </summary>
        public const uint LOG_FILE_SIZE = 1048576u;

        /// <summary>
        /// Fully qualified name of log file. It's full path will be <see cref="LogFolderPath"/> + log.txt.
        /// </summary>
        public const string LOG_FILE_NAME = "log.txt";

        /// <summary>
        /// Fully qualified name of log file containing information about last few backups. It's full path will be <see cref="LogFolderPath"/> + log_info.txt.
        /// </summary>
        public const string LOG_BACKUP_INFO_FILE = "log_info.txt";

        /// <summary>
        /// Last few log files that will be kept before purging
        /// </summary>
        public const int NO_OF_FILES_TO_BACKUP = 9;

        /// <summary>
        /// Occurs when an exception is thrown while generating or writing log text.
        /// The event is only raised if there are any handlers subscribed to this event. 
        /// </summary>
        public event EventHandler<LoggerErrorEventArgs> Error;

        private static volatile Logger _instance;
        private static object _syncLock = new object();
        private static volatile object _writeLock = new object();
        private static object _syncRoot = new object();

        /// <summary>
        /// Gets the instance of this class.
        /// </summary>
        public static Logger Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                            _instance = new Logger();
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Logger"/> class.
        /// </summary>
        private Logger()
        { }

        /// <summary>
        /// Gets the bool value indicating that is debug mode enabled or not.
        /// </summary>
        public bool IsDebugEnabled { get; set; }

        /// <summary>
        /// Gets the path where the logs should be generated.
        /// </summary>
        public string LogFolderPath { get; set; }


        /// <summary>
        /// Prepare log text for the specified exception.
        /// </summary>
        /// <param name="ex">
        /// An <see cref="Exception"/> instance whose detailed information is to be written to log file.
        /// </param>
        /// <param name="moreInfo">
        /// Additional Information message that should be logged.
        /// </param>
        public void Log(Exception ex, string moreInfo=null)
        {
            Write("ERROR", ex, moreInfo);
        }

        /// <summary>
        /// Prepare log text for the specified message.
        /// </summary>
        /// <param name="message">
        /// Message. This message is not logical evaluated and is written as it is.
        /// </param>
        public void Log(string message)
        {
            Write("ERROR", null, message);
        }

        public void LogDebug(string message)
        {
            if (!IsDebugEnabled)
            {
                return;
            }
            Write("DEBUG", null, message);
        }

        private void Write(string logLevel, Exception ex = null, string moreInfo = null)
        {
            lock (_writeLock)
            {
                if(ex==null && moreInfo==null){ return;}
                StringBuilder logTextBuilder=new StringBuilder();
                try
                {
                    logTextBuilder.AppendFormat("----START----{0}----{1}----", logLevel, DateTime.Now);
                    logTextBuilder.AppendLine();
                    if (ex != null)
                    {
                        AppendExceptionInfo(ex, logTextBuilder);
                    }
                    if (moreInfo != null)
                    {
                        logTextBuilder.AppendFormat("More Info: {0}", moreInfo);
                        logTextBuilder.AppendLine();
                    }
                    logTextBuilder.AppendLine("----END----");
                    logTextBuilder.AppendLine();
                }
                catch (Exception e)
                {
                    if (Error != null)
                    {
                        Error(this, new LoggerErrorEventArgs(e,
                            LoggerErrorEventArgs.LOG_TEXT_GENERATION_ERROR));
                    }
                }
                try
                {
                    //Open Log File
                    string logFilePath = Path.Combine(LogFolderPath, LOG_FILE_NAME);
                    FileInfo logFileInfo = new FileInfo(logFilePath);
                    bool appendContent = false;
                    if (!logFileInfo.Exists)
                    {
                        if (!Directory.Exists(LogFolderPath))
                        {
                            Directory.CreateDirectory(LogFolderPath);
                        }
                    }
                    else
                    {
                        //Take a Backup
                        if (logFileInfo.Length >= LOG_FILE_SIZE)
                        {
                            //Copy the original log file
                            string backupFileName = string.Format("log_{0}.txt", DateTime.Now.ToString("ddMMyyHHmmss"));
                            string backupFilePath = Path.Combine(LogFolderPath, backupFileName);
                            File.Copy(logFilePath, backupFilePath, true);

                            //Update log_info 
                            string logBackupInfoFilePath = Path.Combine(LogFolderPath, LOG_BACKUP_INFO_FILE);
                            FileInfo backupInfoFileInfo = new FileInfo(logBackupInfoFilePath);
                            List<string> lastFewLinesOfLog = new List<string>();
                            if (backupInfoFileInfo.Exists)
                            {
                                using (StreamReader sr = new StreamReader(logBackupInfoFilePath))
                                {
                                    while (sr.Peek() >= 0 && lastFewLinesOfLog.Count < NO_OF_FILES_TO_BACKUP)
                                    {
                                        lastFewLinesOfLog.Add(sr.ReadLine());
                                    }
                                    if (lastFewLinesOfLog.Count >= NO_OF_FILES_TO_BACKUP)
                                    {
                                        File.Delete(Path.Combine(LogFolderPath, lastFewLinesOfLog[0]));
                                        lastFewLinesOfLog.RemoveAt(0);
                                    }
                                }
                            }
                            lastFewLinesOfLog.Add(backupFileName);

                            using (StreamWriter sw = new StreamWriter(logBackupInfoFilePath))
                            {
                                lastFewLinesOfLog.ForEach(filePart => sw.WriteLine(filePart));
                            }
                        }
                        else
                        {
                            // Append at end of file
                            appendContent = true;
                        }
                    }

                    using (StreamWriter logFileWriter = new StreamWriter(logFilePath, appendContent))
                    {
                        logFileWriter.Write(logTextBuilder.ToString());
                    }
                }
                catch (UnauthorizedAccessException ue)
                {
                    if (Error != null)
                    {
                        Error(this, new LoggerErrorEventArgs(ue, LoggerErrorEventArgs.SECURITY_ERROR));
                    }
                }
                catch (Exception e)
                {
                    if (Error != null)
                    {
                        Error(this, new LoggerErrorEventArgs(e, LoggerErrorEventArgs.UNKNOWN_ERROR));
                    }
                }
            }
        }

        /// <summary>
        /// Generates log text for the specified exception, including application, exception,
        /// module and system information.
        /// </summary>
        /// <param name="ex">
        /// An <see cref="Exception"/> instance whose detailed information is to be included in log text.
        /// </param>
        /// <returns>
        /// Log text (string) of thrown exception.
        /// </returns>
        public string GenerateLogText(Exception ex)
        {
            // Get calling assembly & current process
            Assembly caller = Assembly.GetEntryAssembly();
            Process currentProcess = Process.GetCurrentProcess();

            StringBuilder logTextBuilder = new StringBuilder();

            // Get application information
            AppendApplicationInfo(logTextBuilder, caller);
            logTextBuilder.AppendLine(DELIMITER);

            // Get exception information
            AppendExceptionInfo(ex, logTextBuilder);
            logTextBuilder.AppendLine(DELIMITER);

            // Get modules information
            AppendModuleInfo(ex, logTextBuilder, currentProcess);
            logTextBuilder.AppendLine(DELIMITER);

            // Get system information
            AppendSystemInfo(ex, logTextBuilder, currentProcess, caller);

            return logTextBuilder.ToString();
        }

        /// <summary>
        /// Append application information to log text.
        /// </summary>
        /// <param name="logTextBuilder">
        /// An <see cref="StringBuilder"/> instance representing log text.
        /// </param>
        /// <param name="caller">
        /// An <see cref="Assembly"/> instance representing caller.
        /// </param>
        private void AppendApplicationInfo(StringBuilder logTextBuilder, Assembly caller)
        {
            logTextBuilder.AppendLine("Application Information");

            string product = string.Empty;

            // Try to get its product name if providied
            AssemblyProductAttribute productAttribute = caller
                .GetCustomAttributes(typeof(AssemblyProductAttribute), false)
                .SingleOrDefault() as AssemblyProductAttribute;

            if (productAttribute != null)
            {
                product = productAttribute.Product;
            }

            // Get version info
            Version version = new AssemblyName(caller.FullName).Version;

            logTextBuilder.AppendLine(product);
            logTextBuilder.AppendLine(version.ToString());
            logTextBuilder.AppendLine(CultureInfo.CurrentCulture.Name);
            logTextBuilder.AppendLine(DateTime.Now.ToLongDateString());
            logTextBuilder.AppendLine(DateTime.Now.ToLongTimeString());
        }

        /// <summary>
        /// Append exception information to log text.
        /// </summary>
        /// <param name="exception">
        /// An <see cref="Exception"/> instance whose information is to be appended to log text.
        /// </param>
        /// <param name="logTextBuilder">
        /// An <see cref="StringBuilder"/> instance representing log text.
        /// </param>
        private void AppendExceptionInfo(Exception exception, StringBuilder logTextBuilder)
        {
            logTextBuilder.AppendLine("Exception Information");

            logTextBuilder.AppendLine(string.IsNullOrEmpty(exception.Source) ?
                string.Empty : exception.Source.Trim());

            logTextBuilder.AppendLine(exception.TargetSite == null || string.IsNullOrEmpty(exception.TargetSite.ToString()) ?
                string.Empty : exception.TargetSite.Name.Trim());

            logTextBuilder.AppendLine(string.IsNullOrEmpty(exception.GetType().ToString()) ?
                string.Empty : exception.GetType().ToString().Trim());

            logTextBuilder.AppendLine(exception.Message);

            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
                logTextBuilder.AppendLine(Environment.NewLine);
                logTextBuilder.AppendLine(exception.Message);
            }

            logTextBuilder.AppendLine(string.IsNullOrEmpty(exception.StackTrace) ?
                string.Empty : exception.StackTrace.Trim());
        }

        /// <summary>
        /// Appends module information to log text.
        /// </summary>
        /// <param name="exception">
        /// An <see cref="Exception"/> instance whose module information is to be appended to log text.
        /// </param>
        /// <param name="logTextBuilder">
        /// An <see cref="StringBuilder"/> instance representing log text.
        /// </param>
        /// <param name="currentProcess">
        /// An <see cref="Process"/> instance representing current process.
        /// </param>
        private void AppendModuleInfo(Exception exception, StringBuilder logTextBuilder,
            Process currentProcess)
        {
            logTextBuilder.AppendLine("Module Information");

            foreach (ProcessModule processModule in currentProcess.Modules)
            {
                try
                {
                    logTextBuilder.AppendLine(processModule.FileName + " | " +
                        processModule.FileVersionInfo.FileVersion + " | " + processModule.ModuleMemorySize);
                }
                catch (FileNotFoundException)
                {
                    logTextBuilder.AppendLine("File Not Found: " + processModule.ToString());
                }
                catch (Exception)
                {
                    logTextBuilder.AppendLine("Exception: " + processModule.ToString());
                }
            }
        }

        /// <summary>
        /// Appends any system related information relevant to exception to log text.
        /// </summary>
        /// <param name="exception">
        /// An <see cref="Exception"/> instance whose information is  to be appended to log text.
        /// </param>
        /// <param name="logTextBuilder">
        /// An <see cref="StringBuilder"/> instance representing log text.
        /// </param>
        /// <param name="currentProcess">
        /// An <see cref="Process"/> instance representing current process.
        /// </param>
        /// <param name="caller">
        /// An <see cref="Assembly"/> instance representing caller.
        /// </param>
        private void AppendSystemInfo(Exception exception, StringBuilder logTextBuilder,
            Process currentProcess, Assembly caller)
        {
            logTextBuilder.AppendLine("System Information");

            // Get operating system, processor count, memory and uptime
            logTextBuilder.AppendLine(Environment.OSVersion.ToString());
            logTextBuilder.AppendLine(Environment.ProcessorCount.ToString());
            logTextBuilder.AppendLine(Environment.MachineName);
            logTextBuilder.AppendLine(Environment.UserName);
            logTextBuilder.AppendLine(Environment.WorkingSet.ToString());
            logTextBuilder.AppendLine(CultureInfo.CurrentCulture.Name);
            logTextBuilder.AppendLine(Environment.Version.ToString());
            logTextBuilder.AppendLine((DateTime.Now - currentProcess.StartTime).ToString());

            // Caller Information
            logTextBuilder.AppendLine(caller.FullName);
            logTextBuilder.AppendLine(caller.HostContext.ToString());
            logTextBuilder.AppendLine(caller.ImageRuntimeVersion);
            logTextBuilder.AppendLine(caller.Location);
        }
    }
}
