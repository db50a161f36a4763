using System;

namespace TORTARIX.Models
{
    /// <summary>
    /// Thrown when a catalogue or project file does not have the shape its reader expects.
    /// </summary>
    public class InvalidFileException : Exception
    {
        public InvalidFileException(string message)
            : base(message)
        {
        }
    }
}
