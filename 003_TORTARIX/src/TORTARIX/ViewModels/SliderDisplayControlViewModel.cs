/*
 * Holds a slider's value as text and raises PropertyChanged for SliderValue only when a different
 * string is assigned.
 */
namespace TORTARIX.ViewModels
{
    /// <summary>
    /// View model to maintain slider contol display 
    /// </summary>
    internal class SliderDisplayControlViewModel : ViewModelBase
    {
        #region Constructor

        public SliderDisplayControlViewModel()
        {
        }

        #endregion

        #region Member Variable

        private string _sliderValue;

        public const string SliderValuePropName = "SliderValue";

        /// <summary>
        /// Value of the slider control
        /// </summary>
        public string SliderValue
        {
            get
            {
                return _sliderValue;
            }
            set
            {
                // Strings compare by value: assigning "5" twice notifies once, and assigning null
                // over null notifies nothing.
                if(_sliderValue != value)
                {
                    _sliderValue = value;
                    NotifyPropertyChanged(SliderValuePropName);
                }
            }
        }
        #endregion
    }
}
