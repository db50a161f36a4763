/*
 * Accepts a value only when its trimmed text parses as a float within the inclusive range fMin to
 * fMax.
 */
using System;
using System.Windows.Controls;


namespace TORTARIX.Validators
{
    internal class RealRangeValidator : ValidatorBase
    {
        public float fMin { get; set; }
        public float fMax { get; set; }

        public override bool Validate(object obj)
        {
            // Null input fails.
            if (obj != null)
            {
                string value = obj.ToString().Trim();
                float fValue;

                if (!float.TryParse(value, out fValue))
                    return false;

                // Both bounds are inclusive: with fMin 0 and fMax 10, "10" passes and "10.5"
                // fails.
                return ((fValue >= fMin) && (fValue <= fMax));
            }

            return false;
        }
    }
}
