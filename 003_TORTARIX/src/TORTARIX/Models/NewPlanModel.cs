/*
 * Holds the choices made in the new-plan wizard and raises a change notification through
 * NotifyPropertyChanged when one changes. Each scalar setter compares the new value with the
 * stored one first, so assigning the same value raises nothing. The two dictionaries of selected
 * frequencies and slave interfaces have no notification at the property level; any change tracking
 * for their entries comes from ObservableDictionary itself. Other view models write into this
 * model, for example the flow choice in SelectFlowViewModel.
 */
using TORTARIX.Core.Collections;

namespace TORTARIX.Models
{
    public class NewPlanModel : ModelBase
    {
        #region Constants
        /// <summary>
        /// These strings are the names passed to NotifyPropertyChanged and must equal the property
        /// names that listeners bind to.
        /// </summary>
        public const string RegionCodePropName = "RegionCode";
        public const string FlowBasedOnRegionPropName = "FlowBasedOnRegion";
        public const string SelectedMasterInterfacePropName = "SelectedMasterInterface";
        public const string MinDeviceCountPropName = "MinDeviceCount";
        public const string MaxDeviceCountPropName = "MaxDeviceCount";
        public const string SelectedProductLinePropName = "SelectedProductLine";
        #endregion

        #region Members
        private string _regionCode;
        /// <summary>
        /// Null until a flow choice has been written; true or false afterwards.
        /// </summary>
        private bool? _flowBasedOnRegion;
        /// <summary>
        /// Created with the object, so SelectedFrequencies is never null unless a caller assigns
        /// null through its setter.
        /// </summary>
        private ObservableDictionary<string, bool> _selectedFrequencies = new ObservableDictionary<string, bool>(false, true);
        private string _selectedMasterInterface;
        /// <summary>
        /// Created once and exposed with no setter, so callers edit its entries instead of swapping
        /// the dictionary.
        /// </summary>
        private ObservableDictionary<string, bool> _selectedSlaveInterfaces = new ObservableDictionary<string, bool>(false, true);
        private int _minDeviceCount;
        private int _maxDeviceCount;
        private ProductLineModel _selectedProductLine;
        #endregion

        #region Properties
        public string RegionCode
        {
            get
            {
                return _regionCode;
            }
            set
            {
                // Two null strings count as equal, so resetting a null region code raises no
                // notification.
                if (_regionCode != value)
                {
                    _regionCode = value;
                    NotifyPropertyChanged(RegionCodePropName);
                }
            }
        }

        public bool? FlowBasedOnRegion
        {
            get
            {
                return _flowBasedOnRegion;
            }
            set
            {
                // Comparing nullable bools treats null and null as equal, and null differs from
                // both true and false, so going from null to false does notify.
                if (_flowBasedOnRegion != value)
                {
                    _flowBasedOnRegion = value;
                    NotifyPropertyChanged(FlowBasedOnRegionPropName);
                }
            }
        }

        public ObservableDictionary<string, bool> SelectedFrequencies
        {
            get
            {
                return _selectedFrequencies;
            }
            // Unlike the other setters, this one neither compares values nor notifies, so a
            // binding that holds the old dictionary is not told that it was replaced.
            set
            {
                _selectedFrequencies = value;
            }
        }

        public string SelectedMasterInterface
        {
            get
            {
                return _selectedMasterInterface;
            }
            set
            {
                if (_selectedMasterInterface != value)
                {
                    _selectedMasterInterface = value;
                    NotifyPropertyChanged(SelectedMasterInterfacePropName);
                }
            }
        }

        public ObservableDictionary<string, bool> SelectedSlaveInterfaces
        {
            get
            {
                return _selectedSlaveInterfaces;
            }
        }

        /// <summary>
        /// The minimum and maximum device counts are stored separately; no ordering between them is
        /// enforced here.
        /// </summary>
        public int MinDeviceCount
        {
            get
            {
                return _minDeviceCount;
            }
            set
            {
                if(_minDeviceCount != value)
                {
                    _minDeviceCount = value;
                    NotifyPropertyChanged(MinDeviceCountPropName);
                }
            }
        }

        public int MaxDeviceCount
        {
            get
            {
                return _maxDeviceCount;
            }
            set
            {
                if (_maxDeviceCount != value)
                {
                    _maxDeviceCount = value;
                    NotifyPropertyChanged(MaxDeviceCountPropName);
                }
            }
        }

        public ProductLineModel SelectedProductLine
        {
            get
            {
                return _selectedProductLine;
            }
            set
            {
                if (_selectedProductLine != value)
                {
                    _selectedProductLine = value;
                    NotifyPropertyChanged(SelectedProductLinePropName);
                }
            }
        }
        #endregion
    }
}
