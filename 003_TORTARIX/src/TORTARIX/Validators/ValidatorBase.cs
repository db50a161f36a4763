using System;

namespace TORTARIX.Validators
{
    /// <summary>
    /// Abstract class for all validator
    /// </summary>
    public abstract class ValidatorBase : IValidator
    {
        /// <summary>
        /// abstract validate function
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public abstract bool Validate(Object obj);
    }

    /// <summary>
    /// Double range validator, check the range of the double. 
    /// Min value and max value is inclusive
    /// </summary>
    public class DoubleRangeValidator : ValidatorBase
    {
        /// <summary>
        /// Mininum value of the double range, inclusive
        /// </summary>
        public double Min { get; set; }

        /// <summary>
        /// max value of the double range, inclusive
        /// </summary>
        public double Max { get; set; }

        /// <summary>
        /// The validate function.
        /// Convert the obj to string, trim the space, and check whether the string can be parsed to double
        /// Then check whether the value is in the range of double
        /// </summary>
        /// <param name="obj">The object to be validated</param>
        /// <returns></returns>
        public override bool Validate(object obj)
        {
            if (obj != null)
            {
                String value = obj.ToString().Trim();

                double result;
                if (!double.TryParse(value, out result))
                {
                    return false;
                }

                return result >= Min && result <= Max;
            }

            return false;
        }
    }
}
