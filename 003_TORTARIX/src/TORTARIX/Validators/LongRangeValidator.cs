/*
 * Checks that a value's trimmed text parses as an unsigned 64-bit integer within the inclusive
 * bounds lMin and lMax; a null value always fails.
 */
using System;

namespace TORTARIX.Validators
{
    class LongRangeValidator : ValidatorBase
    {
        public float lMin { get; set; }
        public float lMax { get; set; }

        public override bool Validate(object obj)
        {
            if (obj != null)
            {
                String stringToValidate = obj.ToString().Trim();
                ulong l;
                // Negative numbers, decimals and non-numeric text fail to parse and are rejected;
                // for example "-1" fails even when lMin is -5.
                if (ulong.TryParse(stringToValidate, out l))
                {
                    return (l >= lMin && l <= lMax) ? true : false;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
