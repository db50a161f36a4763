/*
 * Tests the shared Logger singleton in a temporary folder: the block format and debug gating, the
 * backup of a full log file, and the reporting of write failures through its Error event. Because
 * Logger.Instance outlives each test, every test sets LogFolderPath first, and Dispose turns debug
 * logging off and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using TORTARIX.LogManager;
using Xunit;

namespace TORTARIX.Tests
{
    public class LoggerTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own new folder name.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "tortarix-log-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // This resets state on the singleton that the next test would otherwise inherit.
            Logger.Instance.IsDebugEnabled = false;
            // In the unwritable-folder test this path is a file, Directory.Exists is false, and
            // that test deletes the file itself.
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        [Fact]
        public void LogWritesBlocksToLogFileInTheFolder()
        {
            Logger.Instance.LogFolderPath = _folder;
            Logger.Instance.IsDebugEnabled = false;

            // An error block starts with "----START----ERROR" and carries the exception message
            // plus "More Info: " and the extra text.
            Logger.Instance.Log(new InvalidOperationException("boom"), "while saving");
            // This line is dropped because debug logging is off. Once it is enabled, the next line
            // is written under a DEBUG header.
            Logger.Instance.LogDebug("not written while debug is off");
            Logger.Instance.IsDebugEnabled = true;
            Logger.Instance.LogDebug("written in debug");

            string text = File.ReadAllText(Path.Combine(_folder, Logger.LOG_FILE_NAME));
            Assert.Contains("----START----ERROR", text);
            Assert.Contains("boom", text);
            Assert.Contains("More Info: while saving", text);
            Assert.DoesNotContain("not written while debug is off", text);
            Assert.Contains("----START----DEBUG", text);
            Assert.Contains("written in debug", text);
        }

        [Fact]
        public void FullLogFileIsBackedUpBeforeTheNextBlock()
        {
            Logger.Instance.LogFolderPath = _folder;
            Directory.CreateDirectory(_folder);
            string logFile = Path.Combine(_folder, Logger.LOG_FILE_NAME);
            // The file is filled to exactly LOG_FILE_SIZE single-byte characters so that it
            // reaches the size limit before the next block is logged.
            File.WriteAllText(logFile, new string('x', (int)Logger.LOG_FILE_SIZE));

            Logger.Instance.Log("after the backup");

            // The live file restarts with only the new block. Single requires exactly one backup
            // named "log_*.txt" besides the backup info file, and the info file must name it.
            Assert.DoesNotContain("xxx", File.ReadAllText(logFile));
            Assert.Contains("after the backup", File.ReadAllText(logFile));
            string backup = Directory.GetFiles(_folder, "log_*.txt").Select(Path.GetFileName).Single(f => f != Logger.LOG_BACKUP_INFO_FILE);
            Assert.Contains(backup, File.ReadAllText(Path.Combine(_folder, Logger.LOG_BACKUP_INFO_FILE)));
        }

        [Fact]
        public void UnwritableFolderRaisesErrorInsteadOfThrowing()
        {
            // Putting a file where the folder should be makes every write fail. Log must then
            // raise Error with UNKNOWN_ERROR instead of throwing.
            File.WriteAllText(_folder, "a file where the folder should be");
            try
            {
                Logger.Instance.LogFolderPath = _folder;
                LoggerErrorEventArgs raised = null;
                EventHandler<LoggerErrorEventArgs> handler = (sender, e) => raised = e;
                Logger.Instance.Error += handler;
                try
                {
                    Logger.Instance.Log("cannot be written");
                }
                finally
                {
                    // The handler is removed in a finally block because the singleton's event
                    // would otherwise keep it for later tests.
                    Logger.Instance.Error -= handler;
                }

                Assert.NotNull(raised);
                Assert.Equal(LoggerErrorEventArgs.UNKNOWN_ERROR, raised.ErrorCode);
            }
            finally
            {
                File.Delete(_folder);
            }
        }
    }
}
