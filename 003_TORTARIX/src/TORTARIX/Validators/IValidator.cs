namespace TORTARIX.Validators
{
    /// <summary>
    /// A rule a value must meet.
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// Tells whether the value meets the rule.
        /// </summary>
        bool Validate(object obj);
    }
}
