namespace TORTARIX.Core.LogManagement
{
    /// <summary>
    /// Log levels of <see cref="Logger.AddLog(int, string, string, string, string, System.Exception)"/> by outcome.
    /// </summary>
    public enum LogLevel
    {
        Failure = Logger.Error
    }
}
