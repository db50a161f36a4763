/*
 * Backs a choice among three regions for a new plan. Each option's label is the RegionName stored
 * under keys REG_1 to REG_3 in the metadata region dictionary. Each checked flag, when read while
 * true, writes its key into NewPlanModel.RegionCode on the app repository.
 */
using TORTARIX.Repository;
using TORTARIX.ViewModels;

namespace BelmeLia.TORTARIX.ViewModels
{
    class SelectRegionViewModel : ViewModelBase
    {
        public const string IsRegion1CheckedPropName = "IsRegion1Checked";

        public const string IsRegion2CheckedPropName = "IsRegion2Checked";

        public const string IsRegion3CheckedPropName = "IsRegion3Checked";

        private bool _isRegion1Checked;

        public bool IsRegion1Checked
        {
            get
            {
                // The region code is written when the property is read, not in the setter, so it
                // takes effect when a binding reads the property again, as it does after the
                // change notification. NewPlanModel must not be null at that point, and
                // string.Concat builds the key REG_1.
                if (_isRegion1Checked)
                {
                    AppRepository.Instance.NewPlanModel.RegionCode = string.Concat("REG_", 1);
                }
                return _isRegion1Checked;
            }
            set
            {
                if (_isRegion1Checked != value)
                {
                    _isRegion1Checked = value;
                    NotifyPropertyChanged(IsRegion1CheckedPropName);
                }
            }
        }

        private bool _isRegion2Checked;

        public bool IsRegion2Checked
        {
            get
            {
                if (_isRegion2Checked)
                {
                    AppRepository.Instance.NewPlanModel.RegionCode = string.Concat("REG_", 2);
                }
                return _isRegion2Checked;
            }
            set
            {
                if (_isRegion2Checked != value)
                {
                    _isRegion2Checked = value;
                    NotifyPropertyChanged(IsRegion2CheckedPropName);
                }
            }
        }

        private bool _isRegion3Checked;

        public bool IsRegion3Checked
        {
            get
            {
                if (_isRegion3Checked)
                {
                    AppRepository.Instance.NewPlanModel.RegionCode = string.Concat("REG_", 3);
                }
                return _isRegion3Checked;
            }
            set
            {
                if (_isRegion3Checked != value)
                {
                    _isRegion3Checked = value;
                    NotifyPropertyChanged(IsRegion3CheckedPropName);
                }
            }
        }

        /// <summary>
        /// The region dictionary must hold all three keys by the time these labels are read.
        /// </summary>
        public string Region1RadioButtonText => MetadataRepository.Instance.RegionDictionary[string.Concat("REG_", 1)].RegionName;

        public string Region2RadioButtonText => MetadataRepository.Instance.RegionDictionary[string.Concat("REG_", 2)].RegionName;

        public string Region3RadioButtonText => MetadataRepository.Instance.RegionDictionary[string.Concat("REG_", 3)].RegionName;
    }
}
