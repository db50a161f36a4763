namespace TORTARIX.Core.LogManagement
{
    /// <summary>
    /// Log levels of <see cref="Logger.AddLog(int, string, string, string, string, System.Exception)"/> by category.
    /// </summary>
    public static class LogCategory
    {
        public const int Error = Logger.Error;

        public const int Exception = Logger.Error;
    }
}
