/*
 * Holds the six network size choices of the new plan dialog as flags. Reading a flag while it is
 * true writes its device count range into the shared NewPlanModel in AppRepository.
 * FilterProductLine then uses that range to drop product lines whose own range does not overlap
 * it. Setting a flag only stores it and raises change notification, so the range is written when
 * the flag is next read. Setting a flag to false does not clear a range already written, so the
 * range read last wins.
 */
using System.Windows;
using TORTARIX.Command;
using TORTARIX.Repository;
using TORTARIX.Resources;
using TORTARIX.ViewModels;

namespace TORTARIX.ViewModels
{
    internal class SelectNetworkSizeViewModel : ViewModelBase
    {
        /// <summary>
        /// Names passed to NotifyPropertyChanged; each must match its property's name.
        /// </summary>
        public const string IsSize1SelectedPropName = "IsSize1Selected";
        public const string IsSize2SelectedPropName = "IsSize2Selected";
        public const string IsSize3SelectedPropName = "IsSize3Selected";
        public const string IsSize4SelectedPropName = "IsSize4Selected";
        public const string IsSize5SelectedPropName = "IsSize5Selected";
        public const string IsSize6SelectedPropName = "IsSize6Selected";
        private bool _isSize1Selected;
        private bool _isSize2Selected;
        private bool _isSize3Selected;
        private bool _isSize4Selected;
        private bool _isSize5Selected;
        private bool _isSize6Selected;

        public bool IsSize1Selected
        {
            get
            {
                if (this._isSize1Selected)
                {                   
                    // Size 1 is exactly two devices, so minimum and maximum are both 2.
                    AppRepository.Instance.NewPlanModel.MinDeviceCount = AppRepository.Instance.NewPlanModel.MaxDeviceCount = 2;
                }
                return this._isSize1Selected;
            }
            set
            {
                if (_isSize1Selected != value)
                {
                    _isSize1Selected = value;
                    NotifyPropertyChanged(IsSize1SelectedPropName);
                }
            }
        }

        public bool IsSize2Selected
        {
            get
            {
                if (this._isSize2Selected)
                {
                    // Size 2 is 3 to 4 devices; the six ranges join without gaps from 2 up to
                    // 4000.
                    AppRepository.Instance.NewPlanModel.MinDeviceCount = 3;
                    AppRepository.Instance.NewPlanModel.MaxDeviceCount = 4;
                }
                return this._isSize2Selected;
            }
            set
            {
                if (_isSize2Selected != value)
                {
                    _isSize2Selected = value;
                    NotifyPropertyChanged(IsSize2SelectedPropName);
                }
            }
        }

        public bool IsSize3Selected
        {
            get
            {
                if (this._isSize3Selected)
                {
                    // For example, with 5 to 8 chosen, a product line whose minimum device count
                    // is 10 is skipped, since 10 is above 8.
                    AppRepository.Instance.NewPlanModel.MinDeviceCount = 5;
                    AppRepository.Instance.NewPlanModel.MaxDeviceCount = 8;
                }
                return this._isSize3Selected;
            }
            set
            {
                if (_isSize3Selected != value)
                {
                    _isSize3Selected = value;
                    NotifyPropertyChanged(IsSize3SelectedPropName);
                }
            }
        }

        public bool IsSize4Selected
        {
            get
            {
                if (this._isSize4Selected)
                {
                    // 9 to 40 devices; a product line whose maximum is 9 still overlaps and is
                    // kept.
                    AppRepository.Instance.NewPlanModel.MinDeviceCount = 9;
                    AppRepository.Instance.NewPlanModel.MaxDeviceCount = 40;
                }

                return this._isSize4Selected;
            }
            set
            {
                if (_isSize4Selected != value)
                {
                    _isSize4Selected = value;
                    NotifyPropertyChanged(IsSize4SelectedPropName);
                }
            }
        }

        public bool IsSize5Selected
        {
            get
            {
                if (this._isSize5Selected)
                {
                    // Both bounds are inclusive in the overlap test, so a line is kept while its
                    // range touches 41 to 250.
                    AppRepository.Instance.NewPlanModel.MinDeviceCount = 41;
                    AppRepository.Instance.NewPlanModel.MaxDeviceCount = 250;
                }
                return this._isSize5Selected;
            }
            set
            {
                if (_isSize5Selected != value)
                {
                    _isSize5Selected = value;
                    NotifyPropertyChanged(IsSize5SelectedPropName);
                }
            }
        }

        public bool IsSize6Selected
        {
            get
            {
                if (this._isSize6Selected)
                {
                    // The largest range. Like every range here its maximum is above 0, which
                    // FilterProductLine requires before it applies the size test.
                    AppRepository.Instance.NewPlanModel.MinDeviceCount = 251;
                    AppRepository.Instance.NewPlanModel.MaxDeviceCount = 4000;
                }
                return this._isSize6Selected;                    
            }
            set
            {
                if (_isSize6Selected != value)
                {
                    _isSize6Selected = value;
                    NotifyPropertyChanged(IsSize6SelectedPropName);
                }
            }
        }
    }
}
