/*
 * Tracks the yes and no choices on the new-plan wizard's flow page and copies the chosen answer
 * into FlowBasedOnRegion on the shared NewPlanModel in AppRepository.
 */
using TORTARIX.Repository;

namespace TORTARIX.ViewModels
{
    /// <summary>
    /// This class is mainly used for user selection in wizard page of 'New Plan' form.
    /// </summary>
    class SelectFlowViewModel : ViewModelBase
    {
        #region Constants
        public const string IsYesCheckedPropName = "IsYesChecked";
        public const string IsNoCheckedPropName = "IsNoChecked";
        #endregion

        #region Members
        private bool _isYesChecked;
        private bool _isNoChecked;
        #endregion

        #region Properties
        public bool IsYesChecked
        {
            get
            {
                // The model is written when the getter reads a true value, not in the setter. It
                // is updated only when a binding reads this property, for example after the
                // setter's notification. A false value leaves the model untouched.
                if (true == _isYesChecked)
                {
                    AppRepository.Instance.NewPlanModel.FlowBasedOnRegion = true;
                }
                return _isYesChecked;
            }
            set
            {
                if (_isYesChecked != value)
                {
                    _isYesChecked = value;
                    NotifyPropertyChanged(IsYesCheckedPropName);
                }
            }
        }

        public bool IsNoChecked
        {
            get
            {
                // Writes false to the model the same way. If both flags were true, the property
                // read last would decide the stored value.
                if (true == _isNoChecked)
                {
                    AppRepository.Instance.NewPlanModel.FlowBasedOnRegion = false;
                }
                return _isNoChecked;
            }
            set
            {
                if (_isNoChecked != value)
                {
                    _isNoChecked = value;
                    NotifyPropertyChanged(IsNoCheckedPropName);
                }
            }
        }
        #endregion
    }
}
