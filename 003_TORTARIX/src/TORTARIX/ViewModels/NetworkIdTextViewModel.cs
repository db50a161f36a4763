/*
 * Holds the text and caption for a network ID entry and validates the text for WPF through
 * IDataErrorInfo, requiring between 1 and 25 characters.
 */
using System.ComponentModel;
using TORTARIX.Resources;
using TORTARIX.Validators;

namespace TORTARIX.ViewModels
{
    public class NetworkIdTextViewModel : ViewModelBase, IDataErrorInfo
    {
        public const string TextPropName = "Text";

        public const string CaptionPropName = "Caption";

        private string _text;

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                if (_text != value)
                {
                    NeedValidate = true;
                    _text = value;
                    NotifyPropertyChanged(TextPropName);
                }
            }
        }

        private string _caption;

        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                if (_caption != value)
                {
                    _caption = value;
                    NotifyPropertyChanged(CaptionPropName);
                }
            }
        }

        /// <summary>
        /// No object-level error is reported; errors come only per property.
        /// </summary>
        string IDataErrorInfo.Error => string.Empty;

        /// <summary>
        /// WPF calls this once per bound property. No error is reported until Text has changed,
        /// since only Text's setter sets NeedValidate. Only Text is checked, and any other name
        /// returns null. A failure sets IsValid to false, and nothing in this class sets it back to
        /// true.
        /// </summary>
        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                if (!NeedValidate)
                {
                    return null;
                }
                var errorMsg = (string)null;
                switch (columnName)
                {
                    case TextPropName:
                        errorMsg = new LengthValidator()
                        {
                            MaxLength = 25,
                            MinLength = 1
                        }.Validate(Text) ? null : AppResource.AddDeviceNetworkIdCustomTextBoxValidationMessage;
                        break;
                }

                if (errorMsg != null)
                {
                    IsValid = false;
                }

                return errorMsg;
            }
        }

        private string FuncReqValidator(object ControlToValidate)
        {
            var errorMsg = (string)null;
            var reqValidator = new RequiredValidator();
            if (!reqValidator.Validate(ControlToValidate))
            {
                errorMsg = " Field Required";
                IsValid = false;
            }

            return errorMsg;
        }

    }
}
