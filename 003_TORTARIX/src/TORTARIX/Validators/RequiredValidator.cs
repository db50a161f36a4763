namespace TORTARIX.Validators
{
    /// <summary>
    /// Checks that the string is not empty or whitespace.
    /// </summary>
    public class RequiredValidator : ValidatorBase
    {
        #region Methods
        public override bool Validate(object obj)
        {
            bool result = false;

            if (null != obj)
            {
                string value = obj.ToString().Trim();
                if (false == string.IsNullOrEmpty(value))
                {
                    result = true;
                }
            }

            return result;
        }
        #endregion
    }
}
