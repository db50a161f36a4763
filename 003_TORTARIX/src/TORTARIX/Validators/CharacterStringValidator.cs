/*
 * Checks that a value's trimmed text fits within MaxLength bytes of UTF-8; a null value fails.
 */
using System;
using System.Text;

namespace TORTARIX.Validators
{
    class CharacterStringValidator : ValidatorBase
    {
        public int MaxLength { get; set; }

        public override bool Validate(object obj)
        {

            if (obj != null)
            {
                string text = obj.ToString().Trim();

                // This counts bytes, not characters, so "é" counts as 2 and fails when MaxLength
                // is 1; spaces removed by Trim are not counted.
                int length = System.Text.Encoding.UTF8.GetByteCount(text);
                if (length > MaxLength)
                {
                    return false;
                }
                return true;
            }

            return false;
        }
    }
}
