namespace TORTARIX.Core.LogManagement
{
    /// <summary>
    /// Log levels of <see cref="Logger.AddLog(int, string, string, string, string, System.Exception)"/> by severity.
    /// </summary>
    public static class Severity
    {
        public const int ERROR = Logger.Error;

        public const int INFO = Logger.Debug;
    }
}
