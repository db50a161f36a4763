using System;

namespace TORTARIX.LogManager
{
    /// <summary>
    /// Represents exception and error code that's to be sent after encountering an exception.
    /// </summary>
    public sealed class LoggerErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Error code for unknown error.
        /// </summary>
        public const byte UNKNOWN_ERROR = 0;

        /// <summary>
        /// Error code for log text generation error.
        /// </summary>
        public const byte LOG_TEXT_GENERATION_ERROR = 1;

        /// <summary>
        /// Error code for insufficient security error.
        /// </summary>
        public const byte SECURITY_ERROR = 2;

        /// <summary>
        /// Gets Logger exception thrown while generating log text.
        /// </summary>
        public Exception LoggerException { get; private set; }

        /// <summary>
        /// Gets error code.
        /// </summary>
        public byte ErrorCode { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoggerErrorEventArgs"/> class.
        /// </summary>
        /// <param name="ex">
        /// Logger exception that prevented log text from getting generated.
        /// </param>
        /// <param name="errorCode">
        /// Error code that corresponds to the type of exception.
        /// </param>
        public LoggerErrorEventArgs(Exception ex, byte errorCode)
        {
            LoggerException = ex;
            ErrorCode = errorCode;
        }
    }
}
