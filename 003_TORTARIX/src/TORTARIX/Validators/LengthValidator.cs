/*
 * Checks that a value's trimmed text has a length between MinLength and MaxLength, both inclusive,
 * measured in UTF-8 bytes; a null value always fails.
 */
using System;
using System.Text;

namespace TORTARIX.Validators
{
    class LengthValidator : ValidatorBase
    {
        public int MinLength { get; set; }
        public int MaxLength { get; set; }

        public override bool Validate(object obj)
        {
            if (obj != null)
            {
                String stringToValidate = obj.ToString().Trim();
                // The length is counted in bytes, not characters: "é" counts 2, so a MaxLength of
                // 1 rejects it.
                int bytecount = Encoding.UTF8.GetByteCount(stringToValidate);
                if (bytecount > MaxLength) return false;
                if (bytecount < MinLength) return false;
                return true; 
            }
            else
            {
                return false;
            }
        }
    }
}
