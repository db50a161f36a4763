namespace BelmeLia.Wpf.Controls
{
    /// <summary>
    /// The current degree, minute and second of a <see cref="GPSDMS"/>, and which of them the user changed.
    /// </summary>
    public class DegreeMinuteSecondProps
    {
        /// <summary>
        /// Gets or sets the degree.
        /// </summary>
        public double Degree { get; set; }

        /// <summary>
        /// Gets or sets the minute.
        /// </summary>
        public double Minute { get; set; }

        /// <summary>
        /// Gets or sets the second.
        /// </summary>
        public double Second { get; set; }

        /// <summary>
        /// Gets or sets whether the user changed the degree field.
        /// </summary>
        public bool UserChangeDegreeVal { get; set; }

        /// <summary>
        /// Gets or sets whether the user changed the minute field.
        /// </summary>
        public bool UserChangeMinuteVal { get; set; }

        /// <summary>
        /// Gets or sets whether the user changed the second field.
        /// </summary>
        public bool UserChangeSecondVal { get; set; }
    }
}
