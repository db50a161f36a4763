/*
 * Accepts a value whose trimmed text parses as a double lying inclusively between Min and Max;
 * anything else fails.
 */
using System;

namespace TORTARIX.Validators
{
    public class RangeValidator : ValidatorBase
    {
        public double Min { get; set; }

        public double Max { get; set; }

        public override bool Validate(object obj)
        {
            if (obj != null)
            {
                string text = obj.ToString().Trim();
                double value;

		        // TryParse without a format provider uses the current culture, so the decimal
		        // separator it expects depends on the machine's settings.
		        if(!Double.TryParse(text, out value)) 
                { 
                    return false; 
                }

                // Both bounds are inclusive: with Min 0 and Max 10, "10" passes and "10.5" fails,
                // and "NaN" parses but fails both comparisons.
                if (value >= Min && value <= Max)
                {
                    return true;
                }
            }

            return false;
        }

    }
}
