/*
 * Backs the device properties dialog. The constructor takes a DeviceModel, and InitializeFields
 * fills the bound properties from the device metadata and the device's primary radio; the
 * constructor then builds the repeater choices from the radios passed in. Where the metadata
 * offers more than one option, the view gets a combo box; otherwise it gets a read-only text
 * block. Apply and OK both run Save, which validates and checks the name, GPS position, expansion
 * module count and network id rules against AppRepository, and may ask the user to confirm. Only
 * after every check passes does Save write the edits into the radio and device models and
 * recalculate links. IDataErrorInfo checks on the device name and network id feed IsValid and
 * switch the tab control to the tab that failed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using TORTARIX.Command;
using TORTARIX.Helpers;
using TORTARIX.Models;
using TORTARIX.Repository;
using TORTARIX.Resources;
using TORTARIX.Validators;
using System.Collections.ObjectModel;
using TORTARIX.LogManager;


namespace TORTARIX.ViewModels
{
    /// <summary>
    /// A view model for one device. It implements IDataErrorInfo so WPF bindings can ask for error
    /// text per property. It overrides HasChanges and Validate from ViewModelBase so that the
    /// nested expansion module view model takes part in dirty tracking and validation.
    /// </summary>
    internal class DevicePropertiesViewModel : ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Following are the property names of UI control 
        /// </summary>
        public const string GpsCenterMapLatitudePropName = "GpsCenterMapLatitude";
        public const string GpsCenterMapLongitudePropName = "GpsCenterMapLongitude";
        /// <summary>
        /// DeviceNamePropName and NetworkIdPropName also serve as case labels in the IDataErrorInfo
        /// indexer. Renaming either property without changing its constant would silently turn off
        /// its validation.
        /// </summary>
        public const string DeviceNamePropName = "DeviceName";
        public const string NetworkIdPropName = "NetworkId";
        public const string OperationalModeValueComboBoxSelectedItemPropName = "OperationalModeValueComboBoxSelectedItem";
        public const string ProtocolValueComboBoxSelectedItemPropName = "ProtocolValueComboBoxSelectedItem";
        public const string GPSCoordinateInputControlDegreeLatitudePropName = "GPSCoordinateInputControlDegreeLatitude";
        public const string GPSCoordinateInputControlDegreeLongitudePropName = "GPSCoordinateInputControlDegreeLongitude";
        public const string OutDoorRadioButtonSelectedPropName = "OutDoorRadioButtonSelected";
        public const string InDoorRadioButtonSelectedPropName = "InDoorRadioButtonSelected";
        public const string SurgeSuppressorPartDescriptionValueComboBoxSelectedItemPropName = "SurgeSuppressorPartDescriptionValueComboBoxSelectedItem";
        public const string NetworkIdValueComboBoxSelectedItemPropName = "NetworkIdValueComboBoxSelectedItem";
        public const string TxPowerValueComboBoxSelectedItemPropName = "TxPowerValueComboBoxSelectedItem";
        public const string DataRateValueComboBoxSelectedItemPropName = "DataRateValueComboBoxSelectedItem";
        public const string AntennaPartDescriptionValueComboBoxSelectedItemPropName = "AntennaPartDescriptionValueComboBoxSelectedItem";
        public const string AdapterCablePartDescriptionValueComboBoxSelectedItemPropName = "AdapterCablePartDescriptionValueComboBoxSelectedItem";
        public const string CablePartDescriptionValueComboBoxSelectedItemPropName = "CablePartDescriptionValueComboBoxSelectedItem";
        public const string WallMountingKitPartDescriptionValueComboBoxSelectedItemPropName = "WallMountingKitPartDescriptionValueComboBoxSelectedItem";
        public const string NetworkIdValueComboBoxSelectedIndexPropName = "NetworkIdValueComboBoxSelectedIndex";
        public const string WallMountingKitPartDescriptionValueComboBoxSelectedIndexPropName = "WallMountingKitPartDescriptionValueComboBoxSelectedIndex";
        public const string DevicePropertiesTabControlSelectedIndexPropName = "DevicePropertiesTabControlSelectedIndex";
        public const string NetworkIdCustomTextBlockContentPropName = "NetworkIdCustomTextBlockContent";
        public const string IsAccessPointSelectedPropName = "IsAccessPointSelected";
        public const string RadioNameTextBlockVisibilityPropName = "RadioNameTextBlockVisibility";
        public const string RadioListComboBoxVisibilityPropName = "RadioListComboBoxVisibility";
        public const string RadioListComboBoxDisplayMemberPathPropName = "RadioListComboBoxDisplayMemberPath";
        public const string RadioListComboBoxSelectedIndexPropName = "RadioListComboBoxSelectedIndex";
        public const string RadioListComboBoxSelectedItemPropName = "RadioListComboBoxSelectedItem";
        public const string RadioNameTextPropName = "RadioNameText";
        public const string ExpansionModuleViewModelPropName = "ExpansionModuleViewModel";
        public const string AntennaAccessoriesTabItemVisibilityPropName = "AntennaAccessoriesTabItemVisibility";
        public const string ExpansionModulesTabItemVisibilityPropName = "ExpansionModulesTabItemVisibility";
        public const string GPSCoordinateGroupBoxVisibilityPropName = "GPSCoordinateGroupBoxVisibility";
        public const string TxPowerValueComboBoxVisibilityPropName = "TxPowerValueComboBoxVisibility";
        public const string TxPowerValueTextBlockVisibilityPropName = "TxPowerValueTextBlockVisibility";
        public const string TxPowerValueTextBlockTextPropName = "TxPowerValueTextBlockText";
        public const string RxSensitivityValueTextBlockTextPropName = "RxSensitivityValueTextBlockText";
        public const string ProtocolValueTextBlockVisibilityPropName = "ProtocolValueTextBlockVisibility";
        public const string ProtocolValueComboBoxVisibilityPropName = "ProtocolValueComboBoxVisibility";
        public const string ProtocolValueComboBoxDisplayMemberPathPropName = "ProtocolValueComboBoxDisplayMemberPath";
        public const string ProtocolValueTextBlockTextPropName = "ProtocolValueTextBlockText";
        public const string DataRateValueTextBlockVisibilityPropName = "DataRateValueTextBlockVisibility";
        public const string DataRateValueComboBoxVisibilityPropName = "DataRateValueComboBoxVisibility";
        public const string OperationalModeValueTextBlockVisibilityPropName = "OperationalModeValueTextBlockVisibility";
        public const string FrequencyValueComboBoxVisibilityPropName = "FrequencyValueComboBoxVisibility";
        public const string FrequencyValueTextBlockVisibilityPropName = "FrequencyValueTextBlockVisibility";
        public const string OperationalModeValueComboBoxVisibilityPropName = "OperationalModeValueComboBoxVisibility";
        public const string TxPowerValueComboBoxSelectedIndexPropName = "TxPowerValueComboBoxSelectedIndex";
        public const string DataRateValueComboBoxDisplayMemberPathPropName = "DataRateValueComboBoxDisplayMemberPath";
        public const string OperationalModeValueComboBoxDisplayMemberPathPropName = "OperationalModeValueComboBoxDisplayMemberPath";
        public const string FrequencyValueComboBoxDisplayMemberPathPropName = "FrequencyValueComboBoxDisplayMemberPath";
        public const string OperationalModeValueTextBlockTextPropName = "OperationalModeValueTextBlockText";
        public const string FrequencyValueComboBoxSelectedItemPropName = "FrequencyValueComboBoxSelectedItem";
        public const string DataRateValueTextBlockTextPropName = "DataRateValueTextBlockText";
        public const string FrequencyValueTextBlockTextPropName = "FrequencyValueTextBlockText";
        public const string FrequencyValueComboBoxItemsSourcePropName = "FrequencyValueComboBoxItemsSource";
        public const string DataRateValueComboBoxItemsSourcePropName = "DataRateValueComboBoxItemsSource";
        public const string OperationalModeValueComboBoxItemsSourcePropName = "OperationalModeValueComboBoxItemsSource";
        public const string ProtocolValueComboBoxItemsSourcePropName = "ProtocolValueComboBoxItemsSource";
        public const string NetworkIdValueComboBoxVisibilityPropName = "NetworkIdValueComboBoxVisibility";
        public const string NetworkIdValueTextBoxVisibilityPropName = "NetworkIdValueTextBoxVisibility";
        public const string AntennaPartDescriptionValueComboBoxSelectedIndexPropName = "AntennaPartDescriptionValueComboBoxSelectedIndex";
        public const string AdapterCablePartDescriptionValueComboBoxSelectedIndexPropName = "AdapterCablePartDescriptionValueComboBoxSelectedIndex";
        public const string SurgeSuppressorPartDescriptionValueComboBoxSelectedIndexPropName = "SurgeSuppressorPartDescriptionValueComboBoxSelectedIndex";
        public const string SelectRadioCustomTextBlockContentPropName = "SelectRadioCustomTextBlockContent";
        public const string DataRateValueComboBoxSelectedIndexPropName = "DataRateValueComboBoxSelectedIndex";
        public const string OutDoorRadioButtonIsEnabledPropName = "OutDoorRadioButtonIsEnabled";
        public const string InDoorRadioButtonIsEnabledPropName = "InDoorRadioButtonIsEnabled";
        public const string DeviceTypeValuePropName = "DeviceTypeValue";
        public const string DeviceMaxNetworkSizePropName = "DeviceMaxNetworkSize";
        public const string DeviceProductlinePropName = "DeviceProductline";

        /// <summary>
        /// These names are passed to NotifyPropertyChanged and must match the property names
        /// exactly, or the bindings will not refresh.
        /// </summary>
        public const string AvailableRepeaterComboBoxItemsPropName = "AvailableRepeaterComboBoxItems";
        public const string AvailableRepeaterComboBoxVisibilityPropName = "AvailableRepeaterComboBoxVisibility";
        public const string AvailableRepeaterComboBoxSelectedItemPropName = "AvailableRepeaterComboBoxSelectedItem";
        public const string AvailableRepeaterComboBoxSelectedIndexPropName = "AvailableRepeaterComboBoxSelectedIndex";
        public const string AvailableRepeaterTextBlockVisibilityPropName = "AvailableRepeaterTextBlockVisibility";


        /// <summary>
        /// SetTabVisibility sets this, together with the repeater combo box visibility. Like every
        /// Visibility field here that is never assigned, it starts at the enum's default value,
        /// Visible.
        /// </summary>
        System.Windows.Visibility _availableRepeaterTextBlockVisibility;
        
        /// <summary>
        /// Following are the private fields corresponds to UI control property
        /// </summary>
        public event SetInternalAntennaGain SetInternalAntennaGainEvent;
        /// <summary>
        /// OnInitializeAntennaAccessoriesFields raises this with no arguments when
        /// BindAccessoriesOnProtocolChange sees the frequency change on a radio whose metadata says
        /// no antenna is included.
        /// </summary>
        public event InitializeAntennaAccessoriesFields InitializeAntennaAccessoriesFieldsEvent;
        /// <summary>
        /// Records whether the current Save call came from OK (true) or Apply (false). Save sets it
        /// on entry and reads it in the same call to decide whether an unchanged dialog just
        /// closes.
        /// </summary>
        bool _isCloseCommand;
        #region Common Property
        private string _deviceName;
        private string _deviceProductline;
        private string _deviceTypeValue;
        private string _deviceMaxNetworkSize;

        #endregion

        #region Radio Tab

        private string _radioNameText;
        private string _networkId;
        /// <summary>
        /// While the operating mode combo box is shown, this holds an OperatingModeMetadataModel.
        /// Save reads the field directly rather than through the property.
        /// </summary>
        private object _operationalModeValueComboBoxSelectedItem;
        private object _protocolValueComboBoxSelectedItem;
        private bool _outDoorRadioButtonSelected;
        private bool _inDoorRadioButtonSelected;
        private object _availableRepeaterComboBoxSelectedItem;
        private object _surgeSuppressorPartDescriptionValueComboBoxSelectedItem;
        private object _networkIdValueComboBoxSelectedItem;
        private object _txPowerValueComboBoxSelectedItem;
        private object _dataRateValueComboBoxSelectedItem;
        private object _antennaPartDescriptionValueComboBoxSelectedItem;
        private object _adapterCablePartDescriptionValueComboBoxSelectedItem;
        private object _cablePartDescriptionValueComboBoxSelectedItem;
        private object _wallMountingKitPartDescriptionValueComboBoxSelectedItem;
        /// <summary>
        /// Index 0 is always the "none" entry that BindNetworkId inserts first. HasRadioChanges and
        /// Save both treat index 0 as "join no network" and map it to a null NetworkId.
        /// </summary>
        private int _networkIdValueComboBoxSelectedIndex;
        /// <summary>
        /// Index 0 points at the "None" placeholder, which the constructor adds before any real
        /// repeater.
        /// </summary>
        private int _availableRepeaterComboBoxSelectedIndex = 0;
        /// <summary>
        /// For the accessory combo boxes, HasRadioChanges treats index 0 as "nothing selected" when
        /// the radio has no accessory of that kind. Save does the same for the wall mounting kit.
        /// </summary>
        private int _antennaPartDescriptionValueComboBoxSelectedIndex = 0;
        private int _adapterCablePartDescriptionValueComboBoxSelectedIndex = 0;
        private int _surgeSuppressorPartDescriptionValueComboBoxSelectedIndex = 0;
        private int _wallMountingKitPartDescriptionValueComboBoxSelectedIndex = 0;
        private int _devicePropertiesTabControlSelectedIndex;
        private string _networkIdCustomTextBlockContent;
        private bool _isAccessPointSelected;
        private System.Windows.Visibility _availableRepeaterComboBoxVisibility;
        private System.Windows.Visibility _radioNameTextBlockVisibility;
        private System.Windows.Visibility _radioListComboBoxVisibility;
        private System.Windows.Visibility _antennaAccessoriesTabItemVisibility;
        private System.Windows.Visibility _expansionModulesTabItemVisibility;
        private System.Windows.Visibility _protocolValueTextBlockVisibility;
        private System.Windows.Visibility _protocolValueComboBoxVisibility;
        private System.Windows.Visibility _dataRateValueTextBlockVisibility;
        private System.Windows.Visibility _dataRateValueComboBoxVisibility;
        private System.Windows.Visibility _operationalModeValueTextBlockVisibility;
        private System.Windows.Visibility _frequencyValueComboBoxVisibility;
        private System.Windows.Visibility _frequencyValueTextBlockVisibility;
        private System.Windows.Visibility _networkIdValueComboBoxVisibility;
        private System.Windows.Visibility _networkIdValueTextBoxVisibility;
        /// <summary>
        /// Stays null unless the device has at least one expansion module (see
        /// SetExpansionModuleFields). Validate, HasChanges and the final step of Save all check it
        /// for null before use.
        /// </summary>
        private ExpansionModulesDataGridViewViewModel _exapnsionModuleViewModel = null;
        private string _protocolValueComboBoxDisplayMemberPath;
        private string _radioListComboBoxDisplayMemberPath;
        private string _protocolValueTextBlockText;
        private int _radioListComboBoxSelectedIndex;
        private object _radioListComboBoxSelectedItem;
        private System.Windows.Visibility _gpsCoordinateGroupBoxVisibility;
        private System.Windows.Visibility _txPowerValueComboBoxVisibility;
        private System.Windows.Visibility _txPowerValueTextBlockVisibility;
        private System.Windows.Visibility _operationalModeValueComboBoxVisibility;
        private string _txPowerValueTextBlockText;
        private string _rxSensitivityValueTextBlockText;
        private int _txPowerValueComboBoxSelectedIndex;
        private string _dataRateValueComboBoxDisplayMemberPath;
        private string _operationalModeValueComboBoxDisplayMemberPath;
        private string _frequencyValueComboBoxDisplayMemberPath;
        private string _operationalModeValueTextBlockText;
        private string _dataRateValueTextBlockText;
        private object _frequencyValueComboBoxSelectedItem;
        private string _frequencyValueTextBlockText;
        private object _frequencyValueComboBoxItemsSource;
        /// <summary>
        /// Built once in the constructor. The "None" placeholder is always entry 0, and one entry
        /// follows for each radio passed in, keyed by RadioKey.
        /// </summary>
        private List<AvailableRepeater> _availableRepeaterComboBoxItems;
        private object _dataRateValueComboBoxItemsSource;
        private object _operationalModeValueComboBoxItemsSource;
        private object _protocolValueComboBoxItemsSource;
        private string _selectRadioCustomTextBlockContent;
        private int _dataRateValueComboBoxSelectedIndex;
        private bool _outDoorRadioButtonIsEnabled;
        private bool _inDoorRadioButtonIsEnabled;

        /// <summary>
        /// Nullable because DevicePropertiesFields fills the coordinates only when the floor plan
        /// uses GPS. Save reads them only inside that same UseGpsCoordinate branch.
        /// </summary>
        private double? _gpsCenterMapLatitude;
        private double? _gpsCenterMapLongitude;
        /// <summary>
        /// The frequency entry that matches the wanted frequency, found while the frequency list is
        /// built. If no supported frequency matches, the field keeps whatever it held before, which
        /// on first use is a pair with null key and value.
        /// </summary>
        private KeyValuePair<string, string> _selectedOperatingFrequency;

        #endregion
        /// <summary>
        /// Following are the private fields corresponding to commands and supporting command members
        /// </summary>
        private ICommand _applyCommand;
        /// <summary>
        /// The command fields are created lazily by their property getters and then reused for the
        /// life of the view model.
        /// </summary>
        private ICommand _okCommand;
        private ICommand _cancelCommand;

        #region implemetationmethods
        /// <summary>
        /// Order matters here. The collections must exist before InitializeFields fills them.
        /// InitializeFields must run before the accessory lookup, because it sets
        /// CurrentRadioModel, whose RadioId indexes the compatibility data. A null
        /// availableRadiosList leaves only the "None" repeater choice.
        /// </summary>
        public DevicePropertiesViewModel(DeviceModel deviceModel, List<RadioModel> availableRadiosList)
        {
            RadioListItems = new ObservableCollection<RadioMetadataModel>();
            TxPowerValueComboBoxItems = new ObservableCollection<double>();
            NetworkIdValueComboBoxItems = new ObservableCollection<string>();
            DeviceModel = deviceModel;
            // The backing field already defaults to 0, so this assignment changes nothing and
            // raises no notification.
            DevicePropertiesTabControlSelectedIndex = 0;
            // The label reads in the singular when the device metadata lists exactly one radio,
            // and asks the user to select a radio otherwise.
            if (DeviceModel.DeviceMetadata.Radios.Count == 1)
            {
                SelectRadioCustomTextBlockContent = AppResource.DevicePropertiesRadioCustomTextBlock;
            }
            else
            {
                SelectRadioCustomTextBlockContent = AppResource.DevicePropertiesSelectRadioCustomTextBlock;
            }

            InitializeFields();
            // DevicePropertiesSelectionData stays null unless the compatibility model has at least
            // one radio entry. Save checks it for null before reading HasSurgeSuppressor.
            if (DeviceModel.DeviceMetadata.AccessoryCompatibilityModel != null)
            {
                if (DeviceModel.DeviceMetadata.AccessoryCompatibilityModel.Radios != null && DeviceModel.DeviceMetadata.AccessoryCompatibilityModel.Radios.Count > 0)
                {
                    DevicePropertiesSelectionData = new DevicePropertiesSelectionData();
                    DevicePropertiesSelectionData.OperatingFrequency = CurrentRadioModel.OperatingFrequency;
                    // The accessory groups for this radio come from the compatibility dictionary,
                    // looked up by the current radio's RadioId. CurrentRadioModel was set earlier
                    // by InitializeFields.
                    DevicePropertiesSelectionData.AccessoryGroupModelList = DeviceModel.DeviceMetadata.AccessoryCompatibilityModel.Radios[CurrentRadioModel.RadioMetadata.RadioId];
                }
            }
            _availableRepeaterComboBoxItems = new List<AvailableRepeater>();

            // The placeholder takes index 0 so the default selected index of 0 means "no
            // repeater". Save compares the selected RadioKey with the literal "None" to tell it
            // apart from a real radio.
            AvailableRepeater noneItem = new AvailableRepeater();
            noneItem.DeviceName = "None";
            noneItem.RadioKey = "None";
            _availableRepeaterComboBoxItems.Add(noneItem);

            if (availableRadiosList != null)
            {
                foreach (RadioModel radioModel in availableRadiosList)
                {
                    AvailableRepeater item = new AvailableRepeater();
                    item.DeviceName = radioModel.Device.DeviceName;
                    item.RadioKey = radioModel.RadioKey;
                    _availableRepeaterComboBoxItems.Add(item);
                }
            }

        }

        /// <summary>
        /// The latitude shown in the GPS group. Save compares it with the device's stored GPS
        /// coordinate to decide whether the device must move on the floor plan.
        /// </summary>
        public double? GpsCenterMapLatitude
        {
            get
            {
                return _gpsCenterMapLatitude;
            }
            set
            {
                if (_gpsCenterMapLatitude != value)
                {
                    _gpsCenterMapLatitude = value;
                    NotifyPropertyChanged(GpsCenterMapLatitudePropName);
                }
            }
        }
        public double? GpsCenterMapLongitude
        {
            get
            {
                return _gpsCenterMapLongitude;
            }
            set
            {
                if (_gpsCenterMapLongitude != value)
                {
                    _gpsCenterMapLongitude = value;
                    NotifyPropertyChanged(GpsCenterMapLongitudePropName);
                }
            }
        }
        /// <summary>
        /// The frequency key currently chosen. RadioPropertiesFields and
        /// BindAccessoriesOnProtocolChange set it, and Save writes it to the radio. As an
        /// auto-property it raises no change notification.
        /// </summary>
        public string OperatingFrequency
        {
            get;
            set;
        }
        public DeviceModel DeviceModel
        {
            get;
            set;
        }
        /// <summary>
        /// Null unless the device's accessory compatibility data lists radios. Otherwise it carries
        /// the current frequency and that radio's accessory groups.
        /// </summary>
        public TORTARIX.Helpers.DevicePropertiesSelectionData DevicePropertiesSelectionData
        {
            get;
            set;
        }
        /// <summary>
        /// RadioPropertiesFields captures the radio's protocol here when the radio tab is loaded.
        /// </summary>
        public TORTARIX.Helpers.WirelessProtocol PreviousProtocol
        {
            get;
            set;
        }
        /// <summary>
        /// Save fills this with OperatingFrequency the first time it finds it null, then compares
        /// the two to decide whether to warn about a frequency change.
        /// </summary>
        public string PreservedPreviousFrequency
        {
            get;
            set;
        }
        /// <summary>
        /// Starts as the radio's stored frequency. BindProtocolBasedRadioProperties updates it
        /// after a protocol change. BindAccessoriesOnProtocolChange compares against it, and
        /// BindNetworkId passes it to GetPossibleAccessPoints.
        /// </summary>
        public string PreviousFrequency
        {
            get;
            set;
        }
        /// <summary>
        /// InitRadioListCombo sets this to DeviceModel.PrimaryRadio. Nearly every other method
        /// dereferences it, so InitRadioListCombo must run before anything else in InitializeFields
        /// reads the radio.
        /// </summary>
        public TORTARIX.Models.RadioModel CurrentRadioModel
        {
            get;
            set;
        }
        /// <summary>
        /// The nested grid view model for expansion modules. It is null when the device has none,
        /// and replacing it raises a change notification for the tab binding.
        /// </summary>
        public ExpansionModulesDataGridViewViewModel ExpansionModuleViewModel
        {
            get
            {
                return _exapnsionModuleViewModel;
            }
            set
            {
                if (_exapnsionModuleViewModel != value)
                {
                    _exapnsionModuleViewModel = value;
                    NotifyPropertyChanged(ExpansionModuleViewModelPropName);
                }
            }
        }
        #region for UI binding
        /// <summary>
        /// Save sets this from CommonHelper.IsAccessPoint for the chosen mode. The rest of Save
        /// then reads the backing field to pick between the access point and client network id
        /// paths.
        /// </summary>
        public bool IsAccessPointSelected
        {

            get
            {
                return _isAccessPointSelected;
            }
            set
            {
                if (_isAccessPointSelected != value)
                {
                    _isAccessPointSelected = value;
                    NotifyPropertyChanged(IsAccessPointSelectedPropName);
                }
            }
        }
       
        /// <summary>
        /// SetTabVisibility decides this, along with AntennaAccessoriesTabItemVisibility, from the
        /// accessory compatibility data and the device's expansion module list.
        /// </summary>
        public System.Windows.Visibility ExpansionModulesTabItemVisibility
        {
            get
            {
                return _expansionModulesTabItemVisibility;
            }
            set
            {
                if (_expansionModulesTabItemVisibility != value)
                {
                    _expansionModulesTabItemVisibility = value;
                    NotifyPropertyChanged(ExpansionModulesTabItemVisibilityPropName);
                }
            }
        }
        public System.Windows.Visibility AntennaAccessoriesTabItemVisibility
        {
            get
            {
                return _antennaAccessoriesTabItemVisibility;
            }
            set
            {
                if (_antennaAccessoriesTabItemVisibility != value)
                {
                    _antennaAccessoriesTabItemVisibility = value;
                    NotifyPropertyChanged(AntennaAccessoriesTabItemVisibilityPropName);
                }
            }
        }
        /// <summary>
        /// Set to Collapsed only when the floor plan does not use GPS coordinates. Otherwise it
        /// keeps the default, Visible.
        /// </summary>
        public System.Windows.Visibility GPSCoordinateGroupBoxVisibility
        {
            get
            {
                return _gpsCoordinateGroupBoxVisibility;
            }
            set
            {
                if (_gpsCoordinateGroupBoxVisibility != value)
                {
                    _gpsCoordinateGroupBoxVisibility = value;
                    NotifyPropertyChanged(GPSCoordinateGroupBoxVisibilityPropName);
                }
            }
        }
        /// <summary>
        /// Several validation paths set this to steer the user to the failing tab. Index 0 is used
        /// for name and GPS errors, 1 for network id and protocol warnings, 2 for surge suppressor
        /// choices and 3 for expansion modules.
        /// </summary>
        public int DevicePropertiesTabControlSelectedIndex
        {
            get
            {
                return _devicePropertiesTabControlSelectedIndex;
            }
            set
            {
                if (_devicePropertiesTabControlSelectedIndex != value)
                {
                    // The dirty flag is saved before notifying and restored afterwards, so
                    // whatever the notification does to HasChanges is undone and switching tabs
                    // alone never marks the dialog as changed. Reading HasChanges also folds in
                    // the expansion module flag.
                    bool hasChagesBackup = true;
                    if(HasChanges == false)
                    {
                        hasChagesBackup = false;
                    }
                    _devicePropertiesTabControlSelectedIndex = value;
                    NotifyPropertyChanged(DevicePropertiesTabControlSelectedIndexPropName);
                    HasChanges = hasChagesBackup;
                }
            }
        }
        /// <summary>
        /// The IDataErrorInfo indexer checks this for a length of 1 to 25. Save trims it and
        /// uppercases it before checking that no other device already uses the name.
        /// </summary>
        public string DeviceName
        {
            get
            {
                return _deviceName;
            }
            set
            {
                if (_deviceName != value)
                {
                    _deviceName = value;
                    NotifyPropertyChanged(DeviceNamePropName);
                }
            }
        }
        public string DeviceProductline
        {
            get
            {
                return _deviceProductline;
            }
            set
            {
                if (_deviceProductline != value)
                {

                    _deviceProductline = value;
                    NotifyPropertyChanged(DeviceProductlinePropName);
                }
            }
        }
        public string DeviceTypeValue
        {
            get
            {
                return _deviceTypeValue;
            }
            set
            {
                if (_deviceTypeValue != value)
                {

                    _deviceTypeValue = value;
                    NotifyPropertyChanged(DeviceTypeValuePropName);
                }
            }
        }
        public string DeviceMaxNetworkSize
        {
            get
            {
                return _deviceMaxNetworkSize;
            }
            set
            {
                if (_deviceMaxNetworkSize != value)
                {

                    _deviceMaxNetworkSize = value;
                    NotifyPropertyChanged(DeviceMaxNetworkSizePropName);
                }
            }
        }

        public System.Windows.Visibility AvailableRepeaterTextBlockVisibility
        {
            get
            {
                return _availableRepeaterTextBlockVisibility;
            }
            set
            {
                if (_availableRepeaterTextBlockVisibility != value)
                {

                    _availableRepeaterTextBlockVisibility = value;
                    NotifyPropertyChanged(AvailableRepeaterTextBlockVisibilityPropName);
                }
            }
        }
        /// <summary>
        /// Exposed as Object for binding. There is no setter and no notification, so the list built
        /// in the constructor is the only one the view ever sees.
        /// </summary>
        public Object AvailableRepeaterComboBoxItems
        {
            get { return _availableRepeaterComboBoxItems; }
        }

        public System.Windows.Visibility AvailableRepeaterComboBoxVisibility
        {
            get
            {
                return _availableRepeaterComboBoxVisibility;
            }
            set
            {
                if (_availableRepeaterComboBoxVisibility != value)
                {

                    _availableRepeaterComboBoxVisibility = value;
                    NotifyPropertyChanged(AvailableRepeaterComboBoxVisibilityPropName);
                }
            }
        }

        public int AvailableRepeaterComboBoxSelectedIndex
        {
            get
            {
                return _availableRepeaterComboBoxSelectedIndex;
            }
            set
            {
                if (_availableRepeaterComboBoxSelectedIndex != value)
                {
                    _availableRepeaterComboBoxSelectedIndex = value;
                    NotifyPropertyChanged(AvailableRepeaterComboBoxSelectedIndexPropName);
                }
            }
        }

        /// <summary>
        /// Save casts this to AvailableRepeater and reads its RadioKey, so the combo box must be
        /// bound to AvailableRepeaterComboBoxItems.
        /// </summary>
        public object AvailableRepeaterComboBoxSelectedItem
        {
            get
            {
                return _availableRepeaterComboBoxSelectedItem;
            }
            set
            {
                if (_availableRepeaterComboBoxSelectedItem != value)
                {
                    _availableRepeaterComboBoxSelectedItem = value;
                    NotifyPropertyChanged(AvailableRepeaterComboBoxSelectedItemPropName);
                }
            }
        }

        public System.Windows.Visibility RadioNameTextBlockVisibility
        {
            get
            {
                return _radioNameTextBlockVisibility;
            }
            set
            {
                if (_radioNameTextBlockVisibility != value)
                {
                    _radioNameTextBlockVisibility = value;
                    NotifyPropertyChanged(RadioNameTextBlockVisibilityPropName);
                }
            }
        }
        public System.Windows.Visibility RadioListComboBoxVisibility
        {
            get
            {
                return _radioListComboBoxVisibility;
            }
            set
            {
                if (_radioListComboBoxVisibility != value)
                {

                    _radioListComboBoxVisibility = value;
                    NotifyPropertyChanged(RadioListComboBoxVisibilityPropName);
                }
            }
        }
        public string RadioNameText
        {
            get
            {
                return _radioNameText;
            }
            set
            {
                if (_radioNameText != value)
                {

                    _radioNameText = value;
                    NotifyPropertyChanged(RadioNameTextPropName);
                }
            }
        }
        /// <summary>
        /// InitRadioListCombo replaces this collection during construction. As an auto-property it
        /// raises no notification, so replacing it after the view has bound would go unseen.
        /// </summary>
        public ObservableCollection<RadioMetadataModel> RadioListItems { get; set; }
        /// <summary>
        /// RadioPropertiesFields fills this with power levels in steps of 1, from the radio's
        /// minimum up to its maximum.
        /// </summary>
        public ObservableCollection<double> TxPowerValueComboBoxItems { get; set; }
        /// <summary>
        /// BindNetworkId fills this. The "none" resource string always comes first, followed by the
        /// network ids of the access points the radio could join.
        /// </summary>
        public ObservableCollection<string> NetworkIdValueComboBoxItems { get; set; }
        public string SelectRadioCustomTextBlockContent
        {
            get
            {
                return _selectRadioCustomTextBlockContent;
            }
            set
            {
                if (_selectRadioCustomTextBlockContent != value)
                {

                    _selectRadioCustomTextBlockContent = value;
                    NotifyPropertyChanged(SelectRadioCustomTextBlockContentPropName);
                }
            }
        }
        public string RadioListComboBoxDisplayMemberPath
        {
            get
            {
                return _radioListComboBoxDisplayMemberPath;
            }
            set
            {
                if (_radioListComboBoxDisplayMemberPath != value)
                {

                    _radioListComboBoxDisplayMemberPath = value;
                    NotifyPropertyChanged(RadioListComboBoxDisplayMemberPathPropName);
                }
            }
        }
        /// <summary>
        /// Set to 0 when the device has several radios. The setter only stores the value and
        /// notifies.
        /// </summary>
        public int RadioListComboBoxSelectedIndex
        {
            get
            {
                return _radioListComboBoxSelectedIndex;
            }
            set
            {
                if (_radioListComboBoxSelectedIndex != value)
                {
                    _radioListComboBoxSelectedIndex = value;
                    NotifyPropertyChanged(RadioListComboBoxSelectedIndexPropName);
                }
            }
        }
        public object RadioListComboBoxSelectedItem
        {
            get
            {
                return _radioListComboBoxSelectedItem;
            }
            set
            {
                if (_radioListComboBoxSelectedItem != value)
                {
                    _radioListComboBoxSelectedItem = value;
                    NotifyPropertyChanged(RadioListComboBoxSelectedItemPropName);
                }
            }
        }
        /// <summary>
        /// BindProtocolBasedRadioProperties sets this to 0, so a protocol change always starts at
        /// the first supported data rate.
        /// </summary>
        public int DataRateValueComboBoxSelectedIndex
        {
            get
            {
                return _dataRateValueComboBoxSelectedIndex;
            }
            set
            {
                if (_dataRateValueComboBoxSelectedIndex != value)
                {
                    _dataRateValueComboBoxSelectedIndex = value;
                    NotifyPropertyChanged(DataRateValueComboBoxSelectedIndexPropName);
                }
            }
        }
        public System.Windows.Visibility NetworkIdValueComboBoxVisibility
        {
            get
            {
                return _networkIdValueComboBoxVisibility;
            }
            set
            {
                if (_networkIdValueComboBoxVisibility != value)
                {
                    _networkIdValueComboBoxVisibility = value;
                    NotifyPropertyChanged(NetworkIdValueComboBoxVisibilityPropName);
                }
            }
        }
        public System.Windows.Visibility NetworkIdValueTextBoxVisibility
        {
            get
            {
                return _networkIdValueTextBoxVisibility;
            }
            set
            {
                if (_networkIdValueTextBoxVisibility != value)
                {
                    _networkIdValueTextBoxVisibility = value;
                    NotifyPropertyChanged(NetworkIdValueTextBoxVisibilityPropName);
                }
            }
        }
        public object ProtocolValueComboBoxItemsSource
        {
            get
            {
                return _protocolValueComboBoxItemsSource;
            }
            set
            {
                if (_protocolValueComboBoxItemsSource != value)
                {
                    _protocolValueComboBoxItemsSource = value;
                    NotifyPropertyChanged(ProtocolValueComboBoxItemsSourcePropName);
                }
            }
        }
        public string FrequencyValueTextBlockText
        {
            get
            {
                return _frequencyValueTextBlockText;
            }
            set
            {
                if (_frequencyValueTextBlockText != value)
                {
                    _frequencyValueTextBlockText = value;
                    NotifyPropertyChanged(FrequencyValueTextBlockTextPropName);
                }
            }
        }
        /// <summary>
        /// Holds a list of KeyValuePair entries whose key is the frequency and whose value is its
        /// display text. FrequencyValueComboBoxDisplayMemberPath is set to "Value" to match.
        /// </summary>
        public object FrequencyValueComboBoxItemsSource
        {
            get
            {
                return _frequencyValueComboBoxItemsSource;
            }
            set
            {
                if (_frequencyValueComboBoxItemsSource != value)
                {
                    _frequencyValueComboBoxItemsSource = value;
                    NotifyPropertyChanged(FrequencyValueComboBoxItemsSourcePropName);
                }
            }
        }
        public object DataRateValueComboBoxItemsSource
        {
            get
            {
                return _dataRateValueComboBoxItemsSource;
            }
            set
            {
                if (_dataRateValueComboBoxItemsSource != value)
                {
                    _dataRateValueComboBoxItemsSource = value;
                    NotifyPropertyChanged(DataRateValueComboBoxItemsSourcePropName);
                }
            }
        }
        public object OperationalModeValueComboBoxItemsSource
        {
            get
            {
                return _operationalModeValueComboBoxItemsSource;
            }
            set
            {
                if (_operationalModeValueComboBoxItemsSource != value)
                {
                    _operationalModeValueComboBoxItemsSource = value;
                    NotifyPropertyChanged(OperationalModeValueComboBoxItemsSourcePropName);
                }
            }
        }
        public int TxPowerValueComboBoxSelectedIndex
        {
            get
            {
                return _txPowerValueComboBoxSelectedIndex;
            }
            set
            {
                if (_txPowerValueComboBoxSelectedIndex != value)
                {
                    _txPowerValueComboBoxSelectedIndex = value;
                    NotifyPropertyChanged(TxPowerValueComboBoxSelectedIndexPropName);
                }
            }
        }
        /// <summary>
        /// The pair is boxed when stored as object, and the inequality check compares references.
        /// Assigning a pair therefore always counts as a change and always notifies, even when the
        /// key and value are equal.
        /// </summary>
        public object FrequencyValueComboBoxSelectedItem
        {
            get
            {
                return _frequencyValueComboBoxSelectedItem;
            }
            set
            {
                if (_frequencyValueComboBoxSelectedItem != value)
                {
                    _frequencyValueComboBoxSelectedItem = value;
                    NotifyPropertyChanged(FrequencyValueComboBoxSelectedItemPropName);
                }
            }
        }
        public string DataRateValueComboBoxDisplayMemberPath
        {
            get
            {
                return _dataRateValueComboBoxDisplayMemberPath;
            }
            set
            {
                if (_dataRateValueComboBoxDisplayMemberPath != value)
                {
                    _dataRateValueComboBoxDisplayMemberPath = value;
                    NotifyPropertyChanged(DataRateValueComboBoxDisplayMemberPathPropName);
                }
            }
        }
        public string OperationalModeValueComboBoxDisplayMemberPath
        {
            get
            {
                return _operationalModeValueComboBoxDisplayMemberPath;
            }
            set
            {
                if (_operationalModeValueComboBoxDisplayMemberPath != value)
                {
                    _operationalModeValueComboBoxDisplayMemberPath = value;
                    NotifyPropertyChanged(OperationalModeValueComboBoxDisplayMemberPathPropName);
                }
            }
        }
        public string FrequencyValueComboBoxDisplayMemberPath
        {
            get
            {
                return _frequencyValueComboBoxDisplayMemberPath;
            }
            set
            {
                if (_frequencyValueComboBoxDisplayMemberPath != value)
                {
                    _frequencyValueComboBoxDisplayMemberPath = value;
                    NotifyPropertyChanged(FrequencyValueComboBoxDisplayMemberPathPropName);
                }
            }
        }
        public string OperationalModeValueTextBlockText
        {
            get
            {
                return _operationalModeValueTextBlockText;
            }
            set
            {
                if (_operationalModeValueTextBlockText != value)
                {
                    _operationalModeValueTextBlockText = value;
                    NotifyPropertyChanged(OperationalModeValueTextBlockTextPropName);
                }
            }
        }
        public string DataRateValueTextBlockText
        {
            get
            {
                return _dataRateValueTextBlockText;
            }
            set
            {
                if (_dataRateValueTextBlockText != value)
                {
                    _dataRateValueTextBlockText = value;
                    NotifyPropertyChanged(DataRateValueTextBlockTextPropName);
                }
            }
        }
        public string ProtocolValueTextBlockText
        {
            get
            {
                return _protocolValueTextBlockText;
            }
            set
            {
                if (_protocolValueTextBlockText != value)
                {
                    _protocolValueTextBlockText = value;
                    NotifyPropertyChanged(ProtocolValueTextBlockTextPropName);
                }
            }
        }


        public System.Windows.Visibility OperationalModeValueComboBoxVisibility
        {
            get
            {
                return _operationalModeValueComboBoxVisibility;
            }
            set
            {
                if (_operationalModeValueComboBoxVisibility != value)
                {

                    _operationalModeValueComboBoxVisibility = value;
                    NotifyPropertyChanged(OperationalModeValueComboBoxVisibilityPropName);
                }
            }
        }
        public System.Windows.Visibility DataRateValueTextBlockVisibility
        {
            get
            {
                return _dataRateValueTextBlockVisibility;
            }
            set
            {
                if (_dataRateValueTextBlockVisibility != value)
                {

                    _dataRateValueTextBlockVisibility = value;
                    NotifyPropertyChanged(DataRateValueTextBlockVisibilityPropName);
                }
            }
        }
        public System.Windows.Visibility DataRateValueComboBoxVisibility
        {

            get
            {
                return _dataRateValueComboBoxVisibility;
            }
            set
            {
                if (_dataRateValueComboBoxVisibility != value)
                {
                    _dataRateValueComboBoxVisibility = value;
                    NotifyPropertyChanged(DataRateValueComboBoxVisibilityPropName);
                }
            }
        }
        public System.Windows.Visibility OperationalModeValueTextBlockVisibility
        {
            get
            {
                return _operationalModeValueTextBlockVisibility;
            }
            set
            {
                if (_operationalModeValueTextBlockVisibility != value)
                {
                    _operationalModeValueTextBlockVisibility = value;
                    NotifyPropertyChanged(OperationalModeValueTextBlockVisibilityPropName);
                }
            }
        }
        public System.Windows.Visibility FrequencyValueComboBoxVisibility
        {
            get
            {
                return _frequencyValueComboBoxVisibility;
            }
            set
            {
                if (_frequencyValueComboBoxVisibility != value)
                {
                    _frequencyValueComboBoxVisibility = value;
                    NotifyPropertyChanged(FrequencyValueComboBoxVisibilityPropName);
                }
            }
        }
        public System.Windows.Visibility FrequencyValueTextBlockVisibility
        {
            get
            {
                return _frequencyValueTextBlockVisibility;
            }
            set
            {
                if (_frequencyValueTextBlockVisibility != value)
                {
                    _frequencyValueTextBlockVisibility = value;
                    NotifyPropertyChanged(FrequencyValueTextBlockVisibilityPropName);
                }
            }
        }
        public System.Windows.Visibility ProtocolValueTextBlockVisibility
        {
            get
            {
                return _protocolValueTextBlockVisibility;
            }
            set
            {
                if (_protocolValueTextBlockVisibility != value)
                {
                    _protocolValueTextBlockVisibility = value;
                    NotifyPropertyChanged(ProtocolValueTextBlockVisibilityPropName);
                }
            }
        }
        public System.Windows.Visibility ProtocolValueComboBoxVisibility
        {
            get
            {
                return _protocolValueComboBoxVisibility;
            }
            set
            {
                if (_protocolValueComboBoxVisibility != value)
                {
                    _protocolValueComboBoxVisibility = value;
                    NotifyPropertyChanged(ProtocolValueComboBoxVisibilityPropName);
                }
            }
        }
        public string ProtocolValueComboBoxDisplayMemberPath
        {
            get
            {
                return _protocolValueComboBoxDisplayMemberPath;
            }
            set
            {
                if (_protocolValueComboBoxDisplayMemberPath != value)
                {
                    _protocolValueComboBoxDisplayMemberPath = value;
                    NotifyPropertyChanged(ProtocolValueComboBoxDisplayMemberPathPropName);
                }
            }
        }
        public string RxSensitivityValueTextBlockText
        {
            get
            {
                return _rxSensitivityValueTextBlockText;
            }
            set
            {
                if (_rxSensitivityValueTextBlockText != value)
                {

                    _rxSensitivityValueTextBlockText = value;
                    NotifyPropertyChanged(RxSensitivityValueTextBlockTextPropName);
                }
            }
        }
        public System.Windows.Visibility TxPowerValueComboBoxVisibility
        {
            get
            {
                return _txPowerValueComboBoxVisibility;
            }
            set
            {
                if (_txPowerValueComboBoxVisibility != value)
                {

                    _txPowerValueComboBoxVisibility = value;
                    NotifyPropertyChanged(TxPowerValueComboBoxVisibilityPropName);
                }
            }
        }
        public System.Windows.Visibility TxPowerValueTextBlockVisibility
        {
            get
            {
                return _txPowerValueTextBlockVisibility;
            }
            set
            {
                if (_txPowerValueTextBlockVisibility != value)
                {
                    _txPowerValueTextBlockVisibility = value;
                    NotifyPropertyChanged(TxPowerValueTextBlockVisibilityPropName);
                }
            }
        }
        public string TxPowerValueTextBlockText
        {
            get
            {
                return _txPowerValueTextBlockText;
            }
            set
            {
                if (_txPowerValueTextBlockText != value)
                {

                    _txPowerValueTextBlockText = value;
                    NotifyPropertyChanged(TxPowerValueTextBlockTextPropName);
                }
            }
        }
        /// <summary>
        /// The getter recomputes the label on every read from the product line's NetworkIdType.
        /// "Network ID" gives AppResource.NetworkID, and any other value gives AppResource.SSID. A
        /// value stored through the setter is overwritten on the next read.
        /// </summary>
        public string NetworkIdCustomTextBlockContent
        {
            get
            {
                if (DeviceModel.DeviceMetadata.ProductLine.NetworkIdType == "Network ID")
                {
                    _networkIdCustomTextBlockContent = AppResource.NetworkID;
                }
                else
                {
                    _networkIdCustomTextBlockContent = AppResource.SSID;
                }
                return _networkIdCustomTextBlockContent;
            }
            set
            {
                if (_networkIdCustomTextBlockContent != value)
                {

                    _networkIdCustomTextBlockContent = value;
                    NotifyPropertyChanged(NetworkIdCustomTextBlockContentPropName);
                }
            }
        }
        public object TxPowerValueComboBoxSelectedItem
        {
            get
            {
                return _txPowerValueComboBoxSelectedItem;
            }
            set
            {
                if (_txPowerValueComboBoxSelectedItem != value)
                {
                    _txPowerValueComboBoxSelectedItem = value;
                    NotifyPropertyChanged(TxPowerValueComboBoxSelectedItemPropName);
                }
            }
        }
        public object DataRateValueComboBoxSelectedItem
        {
            get
            {
                return _dataRateValueComboBoxSelectedItem;
            }
            set
            {
                if (_dataRateValueComboBoxSelectedItem != value)
                {
                    _dataRateValueComboBoxSelectedItem = value;
                    NotifyPropertyChanged(DataRateValueComboBoxSelectedItemPropName);
                }
            }
        }
        public object NetworkIdValueComboBoxSelectedItem
        {
            get
            {
                return _networkIdValueComboBoxSelectedItem;
            }
            set
            {
                if (_networkIdValueComboBoxSelectedItem != value)
                {
                    _networkIdValueComboBoxSelectedItem = value;
                    NotifyPropertyChanged(NetworkIdValueComboBoxSelectedItemPropName);
                }
            }
        }
        public int NetworkIdValueComboBoxSelectedIndex
        {
            get
            {
                return _networkIdValueComboBoxSelectedIndex;
            }
            set
            {
                if (_networkIdValueComboBoxSelectedIndex != value)
                {
                    _networkIdValueComboBoxSelectedIndex = value;
                    NotifyPropertyChanged(NetworkIdValueComboBoxSelectedIndexPropName);
                }
            }
        }
        public object ProtocolValueComboBoxSelectedItem
        {
            get
            {
                return _protocolValueComboBoxSelectedItem;
            }
            set
            {
                if (_protocolValueComboBoxSelectedItem != value)
                {
                    _protocolValueComboBoxSelectedItem = value;
                    NotifyPropertyChanged(ProtocolValueComboBoxSelectedItemPropName);
                }
            }
        }
        public object OperationalModeValueComboBoxSelectedItem
        {
            get
            {
                return _operationalModeValueComboBoxSelectedItem;
            }
            set
            {
                if (_operationalModeValueComboBoxSelectedItem != value)
                {
                    _operationalModeValueComboBoxSelectedItem = value;
                    NotifyPropertyChanged(OperationalModeValueComboBoxSelectedItemPropName);
                }
            }
        }
        /// <summary>
        /// Loads lazily from the radio on first read. A radio with a null NetworkId yields an empty
        /// string, so the many Trim() calls in Save get a string. Setting null through the setter
        /// makes the next read reload the radio's value.
        /// </summary>
        public string NetworkId
        {
            get
            {
                if (_networkId == null)
                {
                    if(CurrentRadioModel.NetworkId != null)
                    {
                        _networkId = CurrentRadioModel.NetworkId;
                        
                    }
                    else
                    {
                        _networkId = string.Empty;
                    }
                }
                return _networkId;
            }
            set
            {
                if (_networkId != value)
                {
                    _networkId = value;
                    NotifyPropertyChanged(NetworkIdPropName);
                }
            }
        }
        public bool OutDoorRadioButtonIsEnabled
        {
            get
            {
                return _outDoorRadioButtonIsEnabled;
            }
            set
            {
                if (_outDoorRadioButtonIsEnabled != value)
                {
                    _outDoorRadioButtonIsEnabled = value;
                    NotifyPropertyChanged(OutDoorRadioButtonIsEnabledPropName);
                }
            }
        }
        public bool InDoorRadioButtonIsEnabled
        {
            get
            {
                return _inDoorRadioButtonIsEnabled;
            }
            set
            {
                if (_inDoorRadioButtonIsEnabled != value)
                {
                    _inDoorRadioButtonIsEnabled = value;
                    NotifyPropertyChanged(InDoorRadioButtonIsEnabledPropName);
                }
            }
        }
        public int AntennaPartDescriptionValueComboBoxSelectedIndex
        {
            get
            {
                return _antennaPartDescriptionValueComboBoxSelectedIndex;
            }
            set
            {
                if (_antennaPartDescriptionValueComboBoxSelectedIndex != value)
                {
                    _antennaPartDescriptionValueComboBoxSelectedIndex = value;
                    NotifyPropertyChanged(AntennaPartDescriptionValueComboBoxSelectedIndexPropName);
                }
            }
        }
        public int AdapterCablePartDescriptionValueComboBoxSelectedIndex
        {
            get
            {
                return _adapterCablePartDescriptionValueComboBoxSelectedIndex;
            }
            set
            {
                if (_adapterCablePartDescriptionValueComboBoxSelectedIndex != value)
                {
                    _adapterCablePartDescriptionValueComboBoxSelectedIndex = value;
                    NotifyPropertyChanged(AdapterCablePartDescriptionValueComboBoxSelectedIndexPropName);
                }
            }
        }
        public int SurgeSuppressorPartDescriptionValueComboBoxSelectedIndex
        {
            get
            {
                return _surgeSuppressorPartDescriptionValueComboBoxSelectedIndex;
            }
            set
            {
                if (_surgeSuppressorPartDescriptionValueComboBoxSelectedIndex != value)
                {
                    _surgeSuppressorPartDescriptionValueComboBoxSelectedIndex = value;
                    NotifyPropertyChanged(SurgeSuppressorPartDescriptionValueComboBoxSelectedIndexPropName);
                }
            }
        }
        public object AntennaPartDescriptionValueComboBoxSelectedItem
        {
            get
            {
                return _antennaPartDescriptionValueComboBoxSelectedItem;
            }
            set
            {
                if (_antennaPartDescriptionValueComboBoxSelectedItem != value)
                {
                    _antennaPartDescriptionValueComboBoxSelectedItem = value;
                    NotifyPropertyChanged(AntennaPartDescriptionValueComboBoxSelectedItemPropName);
                }
            }
        }
        public object AdapterCablePartDescriptionValueComboBoxSelectedItem
        {
            get
            {
                return _adapterCablePartDescriptionValueComboBoxSelectedItem;
            }
            set
            {
                if (_adapterCablePartDescriptionValueComboBoxSelectedItem != value)
                {
                    _adapterCablePartDescriptionValueComboBoxSelectedItem = value;
                    NotifyPropertyChanged(AdapterCablePartDescriptionValueComboBoxSelectedItemPropName);
                }
            }
        }
        public object CablePartDescriptionValueComboBoxSelectedItem
        {
            get
            {
                return _cablePartDescriptionValueComboBoxSelectedItem;
            }
            set
            {
                if (_cablePartDescriptionValueComboBoxSelectedItem != value)
                {
                    _cablePartDescriptionValueComboBoxSelectedItem = value;
                    NotifyPropertyChanged(CablePartDescriptionValueComboBoxSelectedItemPropName);
                }
            }
        }
        public object WallMountingKitPartDescriptionValueComboBoxSelectedItem
        {
            get
            {
                return _wallMountingKitPartDescriptionValueComboBoxSelectedItem;
            }
            set
            {
                if (_wallMountingKitPartDescriptionValueComboBoxSelectedItem != value)
                {
                    _wallMountingKitPartDescriptionValueComboBoxSelectedItem = value;
                    NotifyPropertyChanged(WallMountingKitPartDescriptionValueComboBoxSelectedItemPropName);
                }
            }
        }
        public int WallMountingKitPartDescriptionValueComboBoxSelectedIndex
        {
            get
            {
                return _wallMountingKitPartDescriptionValueComboBoxSelectedIndex;
            }
            set
            {
                if (_wallMountingKitPartDescriptionValueComboBoxSelectedIndex != value)
                {
                    _wallMountingKitPartDescriptionValueComboBoxSelectedIndex = value;
                    NotifyPropertyChanged(WallMountingKitPartDescriptionValueComboBoxSelectedIndexPropName);
                }
            }
        }
        /// <summary>
        /// When the selection data says a surge suppressor applies, Save requires either this or
        /// InDoorRadioButtonSelected to be set. If this one is set, a SurgeSuppressorMetadataModel
        /// must also be selected.
        /// </summary>
        public bool OutDoorRadioButtonSelected
        {
            get
            {
                return _outDoorRadioButtonSelected;
            }
            set
            {
                if (_outDoorRadioButtonSelected != value)
                {
                    _outDoorRadioButtonSelected = value;
                    NotifyPropertyChanged(OutDoorRadioButtonSelectedPropName);
                }
            }
        }
        public bool InDoorRadioButtonSelected
        {
            get
            {
                return _inDoorRadioButtonSelected;
            }
            set
            {
                if (_inDoorRadioButtonSelected != value)
                {
                    _inDoorRadioButtonSelected = value;
                    NotifyPropertyChanged(InDoorRadioButtonSelectedPropName);
                }
            }
        }
        public object SurgeSuppressorPartDescriptionValueComboBoxSelectedItem
        {
            get
            {
                return _surgeSuppressorPartDescriptionValueComboBoxSelectedItem;
            }
            set
            {
                if (_surgeSuppressorPartDescriptionValueComboBoxSelectedItem != value)
                {
                    _surgeSuppressorPartDescriptionValueComboBoxSelectedItem = value;
                    NotifyPropertyChanged(SurgeSuppressorPartDescriptionValueComboBoxSelectedItemPropName);
                }
            }
        } 
        #endregion
        
        #region public ICommand members
        /// <summary>
        /// Following are the public properties of ICommands
        /// </summary>
        public ICommand ApplyCommand
        {
            // Apply runs Save(false), which keeps the dialog open. Its CanExecute follows
            // HasChanges, including the expansion module flag.
            get
            {
                if (_applyCommand == null)
                {
                    _applyCommand = new RelayCommand((param) => Save(false), (param) => this.HasChanges);
                }

                return _applyCommand;
            }
        }
        public ICommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    // OK is always enabled. Save(true) closes the dialog after a successful save,
                    // or closes at once when nothing has changed.
                    _okCommand = new RelayCommand((param) => Save(true), (param) => true);
                }
                return _okCommand;

            }
        }
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    // Cancel only closes the window. Save is not called, so no edits reach the
                    // models.
                    _cancelCommand = new RelayCommand((param) => Close(), (param) => true);
                }
                return _cancelCommand;
            }
        }

        #endregion
        #region private methods
        /// <summary>
        /// The order matters. DevicePropertiesFields needs only DeviceModel, and InitRadioListCombo
        /// sets CurrentRadioModel, which the later three steps read. SetTabVisibility runs last and
        /// may reset the selected tab to 0.
        /// </summary>
        public void InitializeFields()
        {
            DevicePropertiesFields();
            InitRadioListCombo();
            SetExpansionModuleFields();
            InitilizeRadio();
            SetTabVisibility();
        }
        private void InitilizeRadio()
        {
            RadioPropertiesFields();
        }

        /// <summary>
        /// Compares each editable control with the radio model and returns true at the first
        /// difference. A combo box selection is compared only where the metadata offers a choice,
        /// which is the same condition RadioPropertiesFields uses to show the combo box. For
        /// example, with power from 10 to 20, a stored 15 and a selected 17, this returns true.
        /// </summary>
        public bool HasRadioChanges()
        {
            if (CurrentRadioModel.RadioMetadata.TransmissionPowerMax != CurrentRadioModel.RadioMetadata.TransmissionPowerMin)
            {
                if (CurrentRadioModel.TransmissionPower != Convert.ToDouble(this.TxPowerValueComboBoxSelectedItem))
                {
                    return true;
                }
            }
            // Protocols are compared by ProtocolName, data rates by the DataRate value and
            // operating modes by their Mode string, not by object reference.
            if (CurrentRadioModel.RadioMetadata.Protocols.Count > 1)
            {
                if ((this.ProtocolValueComboBoxSelectedItem as WirelessProtocol).ProtocolName != CurrentRadioModel.CurrentProtocol.ProtocolName)
                {
                    return true;
                }
            }
            if (CurrentRadioModel.CurrentProtocol.ReceiverSensitivitySupported.Count > 1)
            {
                if (CurrentRadioModel.ReceiverSensitivity.DataRate != (this.DataRateValueComboBoxSelectedItem as ReceiverSensitivityModel).DataRate)
                {
                    return true;
                }
            }
            if (CurrentRadioModel.RadioMetadata.OperatingModes.Count > 1)
            {
                if ((this.OperationalModeValueComboBoxSelectedItem as OperatingModeMetadataModel).Mode != CurrentRadioModel.CurrentOperatingMode.Mode)
                {
                    return true;
                }
            }
            // The effective mode is taken from the combo box when one is shown and from the radio
            // otherwise, the same rule BindNetworkId and Save use.
            OperatingModeMetadataModel modeMetadata;
            if (CurrentRadioModel.RadioMetadata.OperatingModes.Count > 1)
            {
                modeMetadata = OperationalModeValueComboBoxSelectedItem as OperatingModeMetadataModel;
            }
            else
            {
                modeMetadata = CurrentRadioModel.CurrentOperatingMode;
            }

            bool isAccessPoint = CommonHelper.IsAccessPoint(modeMetadata);
            if (isAccessPoint)
            {
                // For access point modes, the trimmed text box value is compared with the radio's
                // stored network id.
                if (CurrentRadioModel.NetworkId != NetworkId.Trim())
                {
                    return true;
                }
            }
            else
            {
                // Index 0 is the "none" entry. Choosing it counts as a change if the radio
                // currently belongs to any network.
                if(this.NetworkIdValueComboBoxSelectedIndex == 0)
                {
                    if(CurrentRadioModel.NetworkId !=  null)
                    {
                        return true;
                    }
                }
                else if(CurrentRadioModel.NetworkId != Convert.ToString(this.NetworkIdValueComboBoxSelectedItem))
                {
                    return true;
                }
            }

            // The accessory checks compare the selected metadata object by reference with the
            // metadata held by the radio's accessory. When the radio has no accessory of that
            // kind, a nonzero combo index counts as a change.
            if (CurrentRadioModel.Antenna != null)
            {
                if (AntennaPartDescriptionValueComboBoxSelectedItem != CurrentRadioModel.Antenna.MetadataModel)
                {
                    return true;
                }
            }
            else
            {
                if (this.AntennaPartDescriptionValueComboBoxSelectedIndex != 0)
                {
                    return true;
                }
            }

            if (CurrentRadioModel.Cable != null)
            {
                if (CablePartDescriptionValueComboBoxSelectedItem != CurrentRadioModel.Cable.MetadataModel)
                {
                    return true;
                }
            }
            else
            {
                if (this.AdapterCablePartDescriptionValueComboBoxSelectedIndex != 0)
                {
                    return true;
                }
            }
            if (CurrentRadioModel.SurgeSuppressor != null)
            {
                if (SurgeSuppressorPartDescriptionValueComboBoxSelectedItem != CurrentRadioModel.SurgeSuppressor.MetadataModel)
                {
                    return true;
                }
            }
            else
            {
                if (this.SurgeSuppressorPartDescriptionValueComboBoxSelectedIndex != 0)
                {
                    return true;
                }
            }
            if (CurrentRadioModel.Adapter != null)
            {
                if (AdapterCablePartDescriptionValueComboBoxSelectedItem != CurrentRadioModel.Adapter.MetadataModel)
                {
                    return true;
                }
            }
            else
            {
                if (this.AdapterCablePartDescriptionValueComboBoxSelectedIndex != 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Fills the radio tab from CurrentRadioModel. For each setting it shows either a combo box
        /// or a fixed text, depending on how many options the metadata gives. It ends by raising
        /// the antenna gain event and calling BindNetworkId, which reads the protocol and mode
        /// selections made here, so that call must stay last.
        /// </summary>
        public void RadioPropertiesFields()
        {
            PreviousProtocol = CurrentRadioModel.CurrentProtocol;
            PreviousFrequency = CurrentRadioModel.OperatingFrequency;
            int defaultLevelIndex = 0;
            int index = 0;
            // With equal minimum and maximum power there is nothing to choose, so the fixed value
            // is shown as text.
            if (CurrentRadioModel.RadioMetadata.TransmissionPowerMax == CurrentRadioModel.RadioMetadata.TransmissionPowerMin)
            {
                TxPowerValueComboBoxVisibility = System.Windows.Visibility.Collapsed;
                TxPowerValueTextBlockVisibility = System.Windows.Visibility.Visible;
                TxPowerValueTextBlockText = Convert.ToString(CurrentRadioModel.TransmissionPower);
            }
            else
            {
                TxPowerValueTextBlockVisibility = System.Windows.Visibility.Collapsed;
                TxPowerValueComboBoxVisibility = System.Windows.Visibility.Visible;
                if (TxPowerValueComboBoxItems != null)
                {
                    TxPowerValueComboBoxItems.Clear();
                }
                // Example: with a minimum of 10, a maximum of 13 and a current power of 12, the
                // items are 10, 11, 12 and 13. The counter reaches 3 at 12, so the selected index
                // becomes 2. If the current power is not one of the steps, defaultLevelIndex stays
                // 0 and the selected index becomes -1, meaning no selection.
                for (double txPower = CurrentRadioModel.RadioMetadata.TransmissionPowerMin; txPower <= CurrentRadioModel.RadioMetadata.TransmissionPowerMax; txPower++)
                {
                    TxPowerValueComboBoxItems.Add(txPower);
                    index++;
                    if (txPower == CurrentRadioModel.TransmissionPower)
                    {
                        defaultLevelIndex = index;
                    }
                }
                TxPowerValueComboBoxSelectedIndex = defaultLevelIndex-1;
            }
            // The sensitivity text always comes from the radio's stored ReceiverSensitivity,
            // whichever data rate control is shown.
            RxSensitivityValueTextBlockText = Convert.ToString(CurrentRadioModel.ReceiverSensitivity.ReceiverSensitivity);
            if (CurrentRadioModel.RadioMetadata.Protocols.Count > 1)
            {
                ProtocolValueTextBlockVisibility = System.Windows.Visibility.Collapsed;
                ProtocolValueComboBoxVisibility = System.Windows.Visibility.Visible;
                // The items are the protocol dictionary's values. The selected item below is the
                // radio's own protocol object, so the combo box can match it by reference.
                ProtocolValueComboBoxItemsSource = CurrentRadioModel.RadioMetadata.Protocols.Values;
                ProtocolValueComboBoxDisplayMemberPath = "ProtocolDisplayName";
                ProtocolValueComboBoxSelectedItem = CurrentRadioModel.CurrentProtocol;
            }
            else
            {
                ProtocolValueComboBoxVisibility = System.Windows.Visibility.Collapsed;
                ProtocolValueTextBlockVisibility = System.Windows.Visibility.Visible;
                ProtocolValueTextBlockText = CurrentRadioModel.CurrentProtocol.ProtocolDisplayName;
            }
            // Whether the data rate can be chosen depends on the current protocol's list of
            // supported sensitivities, not on the radio metadata.
            if (CurrentRadioModel.CurrentProtocol.ReceiverSensitivitySupported.Count > 1)
            {
                DataRateValueTextBlockVisibility = System.Windows.Visibility.Collapsed;
                DataRateValueComboBoxVisibility = System.Windows.Visibility.Visible;
                DataRateValueComboBoxItemsSource = CurrentRadioModel.CurrentProtocol.ReceiverSensitivitySupported;
                DataRateValueComboBoxDisplayMemberPath = "DisplayDataRate";
                DataRateValueComboBoxSelectedItem = CurrentRadioModel.ReceiverSensitivity;
            }
            else
            {
                DataRateValueComboBoxVisibility = System.Windows.Visibility.Collapsed;
                DataRateValueTextBlockVisibility = System.Windows.Visibility.Visible;
                DataRateValueTextBlockText = CurrentRadioModel.ReceiverSensitivity.DisplayDataRate;
            }

            if (CurrentRadioModel.RadioMetadata.OperatingModes.Count > 1)
            {
                OperationalModeValueTextBlockVisibility = System.Windows.Visibility.Collapsed;
                OperationalModeValueComboBoxVisibility = System.Windows.Visibility.Visible;
                OperationalModeValueComboBoxItemsSource = CurrentRadioModel.RadioMetadata.OperatingModes;
                OperationalModeValueComboBoxDisplayMemberPath = "DisplayName";
                OperationalModeValueComboBoxSelectedItem = CurrentRadioModel.CurrentOperatingMode;
            }
            else
            {
                OperationalModeValueComboBoxVisibility = System.Windows.Visibility.Collapsed;
                OperationalModeValueTextBlockVisibility = System.Windows.Visibility.Visible;
                OperationalModeValueTextBlockText = CurrentRadioModel.CurrentOperatingMode.DisplayName;
            }


            // Each frequency key is paired with its display text from CommonHelper. The entry that
            // matches the radio's stored frequency becomes the selection.
            if (CurrentRadioModel.CurrentProtocol.SupportedOperatingFrequency.Count > 1)
            {
                FrequencyValueComboBoxVisibility = System.Windows.Visibility.Visible;
                FrequencyValueTextBlockVisibility = System.Windows.Visibility.Collapsed;
                List<KeyValuePair<string, string>> FrequencyValueComboBoxItems = new List<KeyValuePair<string, string>>();
                KeyValuePair<string, string> currentItem;
                foreach (string frequency in CurrentRadioModel.CurrentProtocol.SupportedOperatingFrequency)
                {
                    string frequencyText = CommonHelper.GetOperatingFrequencyText(frequency);
                    currentItem = new KeyValuePair<string, string>(frequency, frequencyText);
                    FrequencyValueComboBoxItems.Add(currentItem);
                    if (CurrentRadioModel.OperatingFrequency == frequency)
                    {
                        _selectedOperatingFrequency = currentItem;
                    }
                }
                FrequencyValueComboBoxItemsSource = FrequencyValueComboBoxItems;
                FrequencyValueComboBoxDisplayMemberPath = "Value";
                FrequencyValueComboBoxSelectedItem = _selectedOperatingFrequency;
                OperatingFrequency = CurrentRadioModel.OperatingFrequency;
            }
            else
            {
                FrequencyValueComboBoxVisibility = System.Windows.Visibility.Collapsed;
                FrequencyValueTextBlockVisibility = System.Windows.Visibility.Visible;
                FrequencyValueTextBlockText = CommonHelper.GetOperatingFrequencyText(CurrentRadioModel.OperatingFrequency);
                OperatingFrequency = CurrentRadioModel.OperatingFrequency;
            }
            // Subscribers to the gain event receive the radio after all other radio fields are
            // bound. BindNetworkId then runs with the fresh protocol and mode selections.
            OnSetInternalAntennaGain(CurrentRadioModel);
            BindNetworkId();
        }

        /// <summary>
        /// Raises SetInternalAntennaGainEvent with the given radio. When no handler is attached, it
        /// does nothing.
        /// </summary>
        public void OnSetInternalAntennaGain(RadioModel radioModel)
        {
            if (null != this.SetInternalAntennaGainEvent)
            {
                this.SetInternalAntennaGainEvent(radioModel);
            }
        }

        /// <summary>
        /// Raises InitializeAntennaAccessoriesFieldsEvent. When no handler is attached, it does
        /// nothing.
        /// </summary>
        public void OnInitializeAntennaAccessoriesFields()
        {
            if (null != this.InitializeAntennaAccessoriesFieldsEvent)
            {
                this.InitializeAntennaAccessoriesFieldsEvent();
            }
        }
        /// <summary>
        /// Picks the network id control for the effective mode. AP_ADHOC, AP_INFRA, AP_PTP and
        /// BRIDGE_ADHOC get a free text box. Every other mode gets a combo box holding "none" plus
        /// the network ids of the access points that CommonHelper finds for this radio, mode,
        /// protocol and PreviousFrequency.
        /// </summary>
        public void BindNetworkId()
        {
            OperatingModeMetadataModel modeMetadata;
            WirelessProtocol wirelessProtocol;

            if (CurrentRadioModel.RadioMetadata.Protocols.Count > 1)
            {
                // When several protocols exist, the combo box selection is used, so a protocol
                // chosen but not yet saved already limits which access points are offered.
                wirelessProtocol = ProtocolValueComboBoxSelectedItem as WirelessProtocol;

            }
            else
            {
                wirelessProtocol = CurrentRadioModel.CurrentProtocol;
            }

            if (CurrentRadioModel.RadioMetadata.OperatingModes.Count > 1)
            {
                modeMetadata = OperationalModeValueComboBoxSelectedItem as OperatingModeMetadataModel;
            }
            else
            {
                modeMetadata = CurrentRadioModel.CurrentOperatingMode;
            }

            if (modeMetadata.Mode == "AP_ADHOC" || modeMetadata.Mode == "AP_INFRA" || modeMetadata.Mode == "AP_PTP" || modeMetadata.Mode == "BRIDGE_ADHOC")
            {
                NetworkIdValueTextBoxVisibility = System.Windows.Visibility.Visible;
                NetworkIdValueComboBoxVisibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                NetworkIdValueComboBoxVisibility = System.Windows.Visibility.Visible;
                NetworkIdValueTextBoxVisibility = System.Windows.Visibility.Collapsed;
                NetworkIdValueComboBoxItems.Clear();
                NetworkIdValueComboBoxItems.Add(AppResource.DevicePropertiesNetworkIdSelectionNone);
                List<RadioModel> possibleAccessPoints = CommonHelper.GetPossibleAccessPoints(CurrentRadioModel, modeMetadata, wirelessProtocol, PreviousFrequency);
                // The radio itself is removed from the candidates so it can never be offered its
                // own network.
                possibleAccessPoints.Remove(CurrentRadioModel);

                if (possibleAccessPoints != null)
                {
                    possibleAccessPoints.ForEach(a =>
                    {
                        NetworkIdValueComboBoxItems.Add(a.NetworkId);
                    });
                }
                // Choosing the selection: a radio with no network id gets "none". A radio whose id
                // is in the rebuilt list gets that id. If its network is no longer reachable with
                // the current choices, it falls back to "none".
                if (string.IsNullOrEmpty(CurrentRadioModel.NetworkId))
                {
                    NetworkIdValueComboBoxSelectedIndex = 0;

                }
                else if (NetworkIdValueComboBoxItems.Contains(CurrentRadioModel.NetworkId))
                {
                    NetworkIdValueComboBoxSelectedItem = CurrentRadioModel.NetworkId;

                }
                else
                {
                    NetworkIdValueComboBoxSelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Rebinds the data rate, sensitivity and frequency controls for the given protocol. Unlike
        /// RadioPropertiesFields, it selects the first supported data rate rather than the radio's
        /// current one. The supported sensitivity list must not be empty, because entry 0 supplies
        /// both the sensitivity and the fixed data rate text.
        /// </summary>
        public void BindProtocolBasedRadioProperties(WirelessProtocol protocol, string selectedProtocolOoperatingFrequency)
        {
            if (protocol.ReceiverSensitivitySupported.Count > 1)
            {
                DataRateValueTextBlockVisibility = System.Windows.Visibility.Collapsed;
                DataRateValueComboBoxVisibility = System.Windows.Visibility.Visible;
                DataRateValueComboBoxItemsSource = protocol.ReceiverSensitivitySupported;
                DataRateValueComboBoxDisplayMemberPath = "DisplayDataRate";
                DataRateValueComboBoxSelectedIndex = 0;
            }
            else
            {
                DataRateValueComboBoxVisibility = System.Windows.Visibility.Collapsed;
                DataRateValueTextBlockVisibility = System.Windows.Visibility.Visible;
                DataRateValueTextBlockText = protocol.ReceiverSensitivitySupported[0].DisplayDataRate;
            }
            RxSensitivityValueTextBlockText = Convert.ToString(protocol.ReceiverSensitivitySupported[0].ReceiverSensitivity);

            if (protocol.SupportedOperatingFrequency.Count > 1)
            {

                BindMultipleFrequencies(protocol, selectedProtocolOoperatingFrequency);

            }
            else
            {
                FrequencyValueComboBoxVisibility = System.Windows.Visibility.Collapsed;
                FrequencyValueTextBlockVisibility = System.Windows.Visibility.Visible;
                FrequencyValueTextBlockText = CommonHelper.GetOperatingFrequencyText(selectedProtocolOoperatingFrequency);

            }
            // BindAccessoriesOnProtocolChange must run before PreviousFrequency is updated,
            // because it compares the new frequency with the old one. BindNetworkId runs after the
            // update, so it searches access points on the new frequency.
            BindAccessoriesOnProtocolChange(selectedProtocolOoperatingFrequency);
            PreviousFrequency = selectedProtocolOoperatingFrequency;
            BindNetworkId();

        }

        /// <summary>
        /// Sets OperatingFrequency to the given value. When that differs from PreviousFrequency and
        /// the radio has no included antenna, it asks subscribers to reset the antenna accessory
        /// fields. It leaves PreviousFrequency itself unchanged.
        /// </summary>
        public void BindAccessoriesOnProtocolChange(string operatingFrequency)
        {
            OperatingFrequency = operatingFrequency;
            if (PreviousFrequency != operatingFrequency)
            {
                if (CurrentRadioModel.RadioMetadata.HasAntennaIncluded == false)
                {
                    OnInitializeAntennaAccessoriesFields();
                }
            }
        }

        /// <summary>
        /// Same list building as in RadioPropertiesFields, but for the given protocol, with the
        /// given frequency selected.
        /// </summary>
        private void BindMultipleFrequencies(WirelessProtocol protocol, string selectedProtocolOoperatingFrequency)
        {
            FrequencyValueComboBoxVisibility = System.Windows.Visibility.Visible;
            FrequencyValueTextBlockVisibility = System.Windows.Visibility.Collapsed;
            List<KeyValuePair<string, string>> FrequencyValueComboBoxItems = new List<KeyValuePair<string, string>>();
            KeyValuePair<string, string> currentItem;
            string frequencyText;
            foreach (string frequency in protocol.SupportedOperatingFrequency)
            {
                frequencyText = CommonHelper.GetOperatingFrequencyText(frequency);
                currentItem = new KeyValuePair<string, string>(frequency, frequencyText);
                FrequencyValueComboBoxItems.Add(currentItem);
                if (selectedProtocolOoperatingFrequency == frequency)
                {
                    _selectedOperatingFrequency = currentItem;
                }
            }
            FrequencyValueComboBoxItemsSource = FrequencyValueComboBoxItems;
            FrequencyValueComboBoxDisplayMemberPath = "Value";
            FrequencyValueComboBoxSelectedItem = _selectedOperatingFrequency;
        }

        /// <summary>
        /// Copies the device's name, product line, model name and maximum network size into the
        /// common fields. It fills the GPS fields only when the floor plan uses GPS, and collapses
        /// the GPS group otherwise.
        /// </summary>
        private void DevicePropertiesFields()
        {
            DeviceName = DeviceModel.DeviceName;
            DeviceProductline = DeviceModel.DeviceMetadata.ProductLine.Name;
            DeviceTypeValue = DeviceModel.DeviceMetadata.ModelName;
            DeviceMaxNetworkSize = Convert.ToString(DeviceModel.DeviceMetadata.MaxNetworkSize);
            if (AppRepository.Instance.CurrentFloorPlanModel.UseGpsCoordinate)
            {
                GpsCenterMapLatitude = DeviceModel.DeviceGPSCoordinate.Item1;
                GpsCenterMapLongitude = DeviceModel.DeviceGPSCoordinate.Item2;
            }
            else
            {
                GPSCoordinateGroupBoxVisibility = System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// The antenna accessories tab shows when the compatibility data lists wall mounting kits
        /// or radio accessory groups. The expansion modules tab shows when the device has modules.
        /// The repeater controls use Hidden, not Collapsed, so they keep their layout space. They
        /// are decided from the radio's stored mode, not from the combo box selection.
        /// </summary>
        public void SetTabVisibility()
        {
            bool isExpansionModuleTabShow = false;
            bool isAntennaccessoryTabShow = false;
            if (DeviceModel.DeviceMetadata.AccessoryCompatibilityModel != null)
            {
                if (DeviceModel.DeviceMetadata.AccessoryCompatibilityModel.WallMountingKitList != null && DeviceModel.DeviceMetadata.AccessoryCompatibilityModel.WallMountingKitList.Count > 0)
                {
                    isAntennaccessoryTabShow = true;
                }
                if (DeviceModel.DeviceMetadata.AccessoryCompatibilityModel.Radios != null && DeviceModel.DeviceMetadata.AccessoryCompatibilityModel.Radios.Count > 0)
                {
                    isAntennaccessoryTabShow = true;
                }
            }

            // Only the stored modes RP_ADHOC, RP_INFRA and RP_PTP show the repeater choice.
            if (CurrentRadioModel.CurrentOperatingMode.Mode == "RP_ADHOC" || CurrentRadioModel.CurrentOperatingMode.Mode == "RP_INFRA" || CurrentRadioModel.CurrentOperatingMode.Mode == "RP_PTP")
            {
                AvailableRepeaterComboBoxVisibility = System.Windows.Visibility.Visible;
                AvailableRepeaterTextBlockVisibility = System.Windows.Visibility.Visible;
            }
            else
            {
                AvailableRepeaterTextBlockVisibility = System.Windows.Visibility.Hidden;
                AvailableRepeaterComboBoxVisibility = System.Windows.Visibility.Hidden;
            }
            if (CurrentRadioModel.Device.ExpansionModules != null)
            {
                if (CurrentRadioModel.Device.ExpansionModules.Count > 0)
                {
                    isExpansionModuleTabShow = true;
                }
            }
            // The cases are: both flags set shows both tabs; only accessories shows just the
            // accessories tab; only expansion modules shows that tab and selects tab 0; neither
            // collapses both tabs and selects tab 0.
            if (isAntennaccessoryTabShow == true)
            {
                if (isExpansionModuleTabShow == true)
                {
                    ExpansionModulesTabItemVisibility = System.Windows.Visibility.Visible;
                    AntennaAccessoriesTabItemVisibility = System.Windows.Visibility.Visible;
                }
                else if (isAntennaccessoryTabShow == true)
                {
                    ExpansionModulesTabItemVisibility = System.Windows.Visibility.Collapsed;
                    AntennaAccessoriesTabItemVisibility = System.Windows.Visibility.Visible;

                }
            }
            else if (isExpansionModuleTabShow == true)
            {

                ExpansionModulesTabItemVisibility = System.Windows.Visibility.Visible;
                AntennaAccessoriesTabItemVisibility = System.Windows.Visibility.Collapsed;
                DevicePropertiesTabControlSelectedIndex = 0;
            }
            else
            {
                ExpansionModulesTabItemVisibility = System.Windows.Visibility.Collapsed;
                AntennaAccessoriesTabItemVisibility = System.Windows.Visibility.Collapsed;
                DevicePropertiesTabControlSelectedIndex = 0;
            }
        }
        /// <summary>
        /// CurrentRadioModel is always the device's primary radio, whatever the list contains. With
        /// several radios, the combo box lists each radio's metadata by Name and selects the first
        /// entry. With one radio, its name is shown as text.
        /// </summary>
        private void InitRadioListCombo()
        {
            CurrentRadioModel = DeviceModel.PrimaryRadio;
            RadioListItems = new ObservableCollection<RadioMetadataModel>();
            if (DeviceModel.DeviceMetadata.Radios.Count > 1)
            {
                RadioListComboBoxVisibility = System.Windows.Visibility.Visible;
                RadioNameTextBlockVisibility = System.Windows.Visibility.Collapsed;
                DeviceModel.DeviceMetadata.Radios.ToList<KeyValuePair<int, RadioMetadataModel>>().ForEach(radio =>
                {
                    RadioListItems.Add(radio.Value);
                });
                RadioListComboBoxDisplayMemberPath = "Name";
                RadioListComboBoxSelectedIndex = 0;
            }
            else
            {
                RadioListComboBoxVisibility = System.Windows.Visibility.Collapsed;
                RadioNameTextBlockVisibility = System.Windows.Visibility.Visible;
                RadioNameText = CurrentRadioModel.RadioMetadata.Name;
            }

        }
        /// <summary>
        /// Creates the nested view model only when the device has modules. Its HasChanges is
        /// cleared after loading, so filling the grid does not count as a user edit.
        /// </summary>
        private void SetExpansionModuleFields()
        {
            if (CurrentRadioModel.Device.ExpansionModules != null && CurrentRadioModel.Device.ExpansionModules.Count > 0)
            {
                ExpansionModuleViewModel = new ExpansionModulesDataGridViewViewModel();
                ExpansionModuleViewModel.InitExpansionModulesView(CurrentRadioModel.Device.ExpansionModules);
                ExpansionModuleViewModel.HasChanges = false;
            }
        }

        /// <summary>
        /// Checks the free text network id only while its text box is visible, that is, for access
        /// point and bridge modes. The id must be 1 to 25 characters. On failure it selects tab 1
        /// and returns the resource message; otherwise it returns null. For example, an empty id
        /// fails.
        /// </summary>
        public string ValidationGroupForRadioTab()
        {
            string validationMessage = null;
            if (this.NetworkIdValueTextBoxVisibility == System.Windows.Visibility.Visible)
            {
                LengthValidator networkIdValueTextBoxValidator = new LengthValidator();
                networkIdValueTextBoxValidator.MinLength = 1;
                networkIdValueTextBoxValidator.MaxLength = 25;
                validationMessage = networkIdValueTextBoxValidator.Validate(this.NetworkId) ? null : AppResource.DevicePropertiesNetworkIdValueTextBoxValidationMessage;
                if (validationMessage != null)
                {
                    this.DevicePropertiesTabControlSelectedIndex = 1;
                }
            }
            return validationMessage;
        }
        /// <summary>
        /// Following are the command implementations
        /// </summary>
        #endregion

        public bool Save(bool isSaveAndCloseCommand)
        {
            _isCloseCommand = isSaveAndCloseCommand;
            // OK with nothing changed just closes and returns false, so no validation runs and
            // nothing is written.
            if (HasChanges == false && _isCloseCommand == true)
            {
                Close();
                return false;
            }
            // Validate combines the base checks with the expansion module checks. If either fails,
            // Save returns false without touching any model.
            Validate();
            if (IsValid)
            {
                Point? devicePosition = null;
                OperatingModeMetadataModel modeMetadata;
                WirelessProtocol wirelessProtocl;
                if (CurrentRadioModel.RadioMetadata.OperatingModes.Count > 1)
                {
                    modeMetadata = this._operationalModeValueComboBoxSelectedItem as OperatingModeMetadataModel;
                }
                else
                {
                    modeMetadata = CurrentRadioModel.CurrentOperatingMode;
                }

                if (CurrentRadioModel.RadioMetadata.Protocols.Count > 1)
                {
                    wirelessProtocl = ProtocolValueComboBoxSelectedItem as WirelessProtocol;
                }
                else
                {
                    wirelessProtocl = CurrentRadioModel.CurrentProtocol;
                }
                // From here on, the access point flag decides whether the network id comes from
                // the text box or from the combo box.
                IsAccessPointSelected = CommonHelper.IsAccessPoint(modeMetadata);
                if (IsAccessPointSelected)
                {
                    this.ValidationGroupForRadioTab();
                }
                // Names are compared without regard to case after trimming the new name. The
                // uniqueness check runs only when the name differs from the device's current one,
                // so a device never collides with itself. For example, "ap-1 " becomes "AP-1" and
                // fails if another device is named "Ap-1".
                string newName = this.DeviceName.Trim().ToUpper();
                if (newName != CurrentRadioModel.Device.DeviceName.ToUpper())
                {
                    int count = AppRepository.Instance.DeviceDictionary.Values.Count(d => d.DeviceName.ToUpper() == newName);
                    if (count > 0)
                    {
                        CommonHelper.ShowMessage(String.Format(AppResource.DevicePropertiesUniqueNameErrorMessage, newName));
                        DevicePropertiesTabControlSelectedIndex = 0;
                        return false;
                    }
                }
                // The position is recomputed only when the edited latitude or longitude differs
                // from the device's stored GPS coordinate.
                if (AppRepository.Instance.CurrentFloorPlanModel.UseGpsCoordinate)
                {
                    if (CurrentRadioModel.Device.DeviceGPSCoordinate.Item1 != (double)GpsCenterMapLatitude ||
                        CurrentRadioModel.Device.DeviceGPSCoordinate.Item2 != (double)GpsCenterMapLongitude)
                    {
                        // GetXYCoordinate gives an offset from the floor plan's GPS center. The
                        // offset is placed around the plan's middle, with X added and Y
                        // subtracted. For example, with a 1000 by 800 plan and an offset of (100,
                        // 50), the point is (600, 350). Any point outside 0 to DimensionX or 0 to
                        // DimensionY is rejected and tab 0 is shown.
                        devicePosition = GPSHelper.GetXYCoordinate(AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate.Item1,
                                                                   AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate.Item2,
                                                                   GpsCenterMapLatitude.Value,
                                                                   GpsCenterMapLongitude.Value);
                        devicePosition = new Point((AppRepository.Instance.CurrentFloorPlanModel.DimensionX / 2) + devicePosition.Value.X,
                                                    (AppRepository.Instance.CurrentFloorPlanModel.DimensionY / 2) - devicePosition.Value.Y);
                        if (devicePosition.Value.X < 0 ||
                            devicePosition.Value.X > AppRepository.Instance.CurrentFloorPlanModel.DimensionX ||
                            devicePosition.Value.Y < 0 ||
                            devicePosition.Value.Y > AppRepository.Instance.CurrentFloorPlanModel.DimensionY)
                        {
                            CommonHelper.ShowMessage(AppResource.DevicePropertiesGPSCoordinateOutOfRangeMessage);
                            DevicePropertiesTabControlSelectedIndex = 0;
                            return false;
                        }
                    }
                }
                // Adds up the quantities typed in the expansion module grid. Text that does not
                // parse counts as 0. For example, "2", "abc" and "3" give 5, which fails if the
                // device supports at most 4, and tab 3 is then shown.
                if (CurrentRadioModel.Device.DeviceMetadata.MaxExpansionModuleSupported > 0)
                {
                    int currentQuantity = 0;
                    int quantityout;
                    foreach (ExpansionModulesDataGridViewViewModel.ExpansionModulesData expansionModuleDataModel in _exapnsionModuleViewModel.ExpansionModulesDataGridViewModels)
                    {
                        int.TryParse(expansionModuleDataModel.Quantity, out quantityout);
                        currentQuantity = currentQuantity + quantityout;
                    }
                    if (currentQuantity > CurrentRadioModel.Device.DeviceMetadata.MaxExpansionModuleSupported)
                    {
                        CommonHelper.ShowMessage(String.Format(AppResource.DevicePropertiesExpansionModulesSelectedExceededMessage, CurrentRadioModel.Device.DeviceMetadata.MaxExpansionModuleSupported.ToString()));
                        DevicePropertiesTabControlSelectedIndex = 3;
                        return false;
                    }
                }
                // Whether the radio was an access point comes from its stored mode. The edited
                // mode is in modeMetadata.
                bool previousOperatingModeAP = CommonHelper.IsAccessPoint(CurrentRadioModel.CurrentOperatingMode);
                bool isBridgeSelected = false;

                // Bridge mode is only checked when the new mode is not an access point mode.
                if (!_isAccessPointSelected)
                {
                    isBridgeSelected = CommonHelper.IsBridge(modeMetadata);
                }
                if (this.PreservedPreviousFrequency == null)
                {
                    this.PreservedPreviousFrequency = OperatingFrequency;
                }
                // At most one confirmation is shown per save. Once a protocol or frequency warning
                // has been accepted, the later mode and network id warnings are skipped.
                bool hasBeenWarning = false;
                // Protocols are compared by reference. The warning appears only when the radio was
                // an access point and at least one other radio shares its network id. Cancelling
                // selects tab 1 and aborts the save.
                if (wirelessProtocl != CurrentRadioModel.CurrentProtocol)
                {
                    if (previousOperatingModeAP == true)
                    {
                        if (AppRepository.Instance.RadioDictionary.Values.Count(r => r != CurrentRadioModel && r.NetworkId == CurrentRadioModel.NetworkId) > 0)
                        {
                            if (MessageBoxResult.Cancel == CommonHelper.ShowMessage(
                                            String.Format(AppResource.DevicePropertiesProtocolChangedWarningMessage, CurrentRadioModel.CurrentProtocol.ProtocolName, wirelessProtocl.ProtocolName), MessageBoxButton.OKCancel))
                            {
                                DevicePropertiesTabControlSelectedIndex = 1;
                                return false;
                            }
                            hasBeenWarning = true;
                        }
                    }
                }

                else if (this.PreservedPreviousFrequency != OperatingFrequency)
                {
                    // The frequency warning appears whenever a former access point changes
                    // frequency, without checking whether other radios share the network.
                    if (previousOperatingModeAP == true)
                    {
                        if (MessageBoxResult.Cancel == CommonHelper.ShowMessage(
                                        "If frequency is changed from " + CommonHelper.GetOperatingFrequencyText(this.PreservedPreviousFrequency) + " to " + CommonHelper.GetOperatingFrequencyText(OperatingFrequency) + " all the connected devices will be disconnected. Do you want to proceed?", MessageBoxButton.OKCancel))
                        {
                            DevicePropertiesTabControlSelectedIndex = 1;
                            return false;
                        }
                        hasBeenWarning = true;
                    }
                }

                // A radio leaving access point mode warns when other radios still use its network
                // id, unless a warning was already accepted.
                if (previousOperatingModeAP == true && !_isAccessPointSelected)
                {
                    if (hasBeenWarning == false)
                    {
                        if (AppRepository.Instance.RadioDictionary.Values.Count(r => r != CurrentRadioModel && r.NetworkId == CurrentRadioModel.NetworkId) > 0)
                        {
                            if (MessageBoxResult.Cancel == CommonHelper.ShowMessage(
                                            String.Format(AppResource.DevicePropertiesOperatingModeChangedFromApToOtherWarningMessage, CurrentRadioModel.CurrentOperatingMode.DisplayName, modeMetadata.DisplayName), MessageBoxButton.OKCancel))
                            {
                                DevicePropertiesTabControlSelectedIndex = 1;
                                return false;
                            }
                        }
                    }
                }
                else if (previousOperatingModeAP == false && _isAccessPointSelected)
                {
                    // A radio becoming an access point must pick a network id that no other radio
                    // already holds.
                    if (AppRepository.Instance.RadioDictionary.Values.Count(n => n != CurrentRadioModel && n.NetworkId != null
                                                                                    && n.NetworkId == NetworkId.Trim()) > 0)
                    {
                        CommonHelper.ShowMessage(String.Format(AppResource.DevicePropertiesNetworkIdDuplicateErrorMessage, NetworkId.Trim()));
                        DevicePropertiesTabControlSelectedIndex = 1;
                        return false;
                    }

                }

                else if (previousOperatingModeAP == true && _isAccessPointSelected)
                {
                    // An access point that keeps access point mode but switches to a different
                    // mode object warns when other radios share its network.
                    if (hasBeenWarning == false)
                        if (modeMetadata != CurrentRadioModel.CurrentOperatingMode)
                        {
                            if (AppRepository.Instance.RadioDictionary.Values.Count(r => r != CurrentRadioModel && r.NetworkId == CurrentRadioModel.NetworkId) > 0)
                            {
                                if (MessageBoxResult.Cancel == CommonHelper.ShowMessage(
                                                String.Format(AppResource.DevicePropertiesOperatingModeChangedFromApToOtherWarningMessage, CurrentRadioModel.CurrentOperatingMode.DisplayName, modeMetadata.DisplayName), MessageBoxButton.OKCancel))
                                {
                                    DevicePropertiesTabControlSelectedIndex = 1;
                                    return false;
                                }
                            }
                        }
                    // A new id for an access point must not appear on any radio. The current radio
                    // is included, but its id differs by this branch's condition. If only the id
                    // changed and the mode stayed the same, the network id change warning is shown
                    // when other radios are on the old network.
                    if (CurrentRadioModel.NetworkId != NetworkId.Trim())
                    {
                        if (AppRepository.Instance.RadioDictionary.Values.Count(n => n.NetworkId != null
                                                                                        && n.NetworkId == NetworkId.Trim()) > 0)
                        {
                            CommonHelper.ShowMessage(String.Format(AppResource.DevicePropertiesNetworkIdDuplicateErrorMessage, NetworkId.Trim()));
                            DevicePropertiesTabControlSelectedIndex = 1;
                            return false;
                        }

                        if (hasBeenWarning == false)
                        {
                            if (modeMetadata == CurrentRadioModel.CurrentOperatingMode)
                            {
                                if (AppRepository.Instance.RadioDictionary.Values.Count(r => r != CurrentRadioModel && r.NetworkId == CurrentRadioModel.NetworkId) > 0)
                                {
                                    if (MessageBoxResult.Cancel == CommonHelper.ShowMessage(
                                                    String.Format(AppResource.DevicePropertiesNetworkIdChangeWarningMessage, CurrentRadioModel.CurrentOperatingMode.DisplayName, modeMetadata.DisplayName), MessageBoxButton.OKCancel))
                                    {
                                        DevicePropertiesTabControlSelectedIndex = 1;
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
                // For a bridge, every other radio on the same network id is checked. Another
                // bridge must use a protocol from GetPossibleProtocols for this protocol. A radio
                // that is not a bridge is allowed only when this radio was an access point and is
                // keeping its network id.
                if (isBridgeSelected)
                {
                    List<String> possibleProtocols = CommonHelper.GetPossibleProtocols(wirelessProtocl.ProtocolName);
                    foreach (KeyValuePair<string, RadioModel> radioModelObject in AppRepository.Instance.RadioDictionary)
                    {
                        if (radioModelObject.Value != CurrentRadioModel && radioModelObject.Value.NetworkId != null)
                        {
                            if (radioModelObject.Value.NetworkId == NetworkId.Trim())
                            {
                                if (CommonHelper.IsBridge(radioModelObject.Value.CurrentOperatingMode))
                                {
                                    if (!possibleProtocols.Contains(radioModelObject.Value.CurrentProtocol.ProtocolName))
                                    {
                                        CommonHelper.ShowMessage(String.Format(AppResource.ChangeNetworkIdNetworkIdDuplicateErrorMessage, NetworkId.Trim()));
                                        DevicePropertiesTabControlSelectedIndex = 1;
                                        return false;
                                    }
                                }
                                else
                                {
                                    if (!previousOperatingModeAP || CurrentRadioModel.NetworkId != NetworkId.Trim())
                                    {
                                        CommonHelper.ShowMessage(String.Format(AppResource.ChangeNetworkIdNetworkIdDuplicateErrorMessage, NetworkId.Trim()));
                                        DevicePropertiesTabControlSelectedIndex = 1;
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
                // When the selection data flags a surge suppressor, the user must choose indoor or
                // outdoor. Failing this selects tab 2.
                if (DevicePropertiesSelectionData != null && DevicePropertiesSelectionData.HasSurgeSuppressor)
                {
                    if (!OutDoorRadioButtonSelected && !InDoorRadioButtonSelected)
                    {
                        CommonHelper.ShowMessage(AppResource.DevicePropertiesIndoorOutdoorSelectionMessage);
                        DevicePropertiesTabControlSelectedIndex = 2;
                        return false;
                    }
                }
                if (OutDoorRadioButtonSelected && !(SurgeSuppressorPartDescriptionValueComboBoxSelectedItem is SurgeSuppressorMetadataModel))
                {
                    CommonHelper.ShowMessage(AppResource.DevicePropertiesSurgeSuppressorSelectionMessage);
                    DevicePropertiesTabControlSelectedIndex = 2;
                    return false;
                }
                // A network the radio is newly joining must still have room, according to
                // GetNetworkIdOfPossibleAccessPoint and the device's MaxNetworkSize. A null result
                // means it is full. This check does not change the tab.
                string networkIdOfPossibleAccessPoint;
                if (this._isAccessPointSelected || isBridgeSelected)
                {
                    networkIdOfPossibleAccessPoint = CommonHelper.GetNetworkIdOfPossibleAccessPoint(NetworkId.Trim(), CurrentRadioModel.Device.DeviceMetadata.MaxNetworkSize);
                    if (NetworkId.Trim() != CurrentRadioModel.NetworkId && networkIdOfPossibleAccessPoint == null)
                    {
                        CommonHelper.ShowMessage(String.Format(AppResource.MaxNetworkSizeLimitReachedMessage, NetworkId.Trim(), CurrentRadioModel.Device.DeviceMetadata.MaxNetworkSize));
                        return false;
                    }
                }
                else
                {
                    // Client modes take the id from the combo box item's string. Index 0 yields
                    // the "none" resource text itself.
                    networkIdOfPossibleAccessPoint = CommonHelper.GetNetworkIdOfPossibleAccessPoint(NetworkIdValueComboBoxSelectedItem.ToString(), CurrentRadioModel.Device.DeviceMetadata.MaxNetworkSize);
                    if (NetworkIdValueComboBoxSelectedItem.ToString() != CurrentRadioModel.NetworkId && networkIdOfPossibleAccessPoint == null)
                    {
                        CommonHelper.ShowMessage(String.Format(AppResource.MaxNetworkSizeLimitReachedMessage, NetworkIdValueComboBoxSelectedItem.ToString(), CurrentRadioModel.Device.DeviceMetadata.MaxNetworkSize));
                        return false;
                    }
                }
                // No model object is changed above this point, so every early return leaves the
                // device and radio as they were. From here on, the edits are written.
                CurrentRadioModel.Device.DeviceName = DeviceName.Trim();
                // The floor plan position and GPS tuple are replaced only when a new position was
                // computed above.
                if (AppRepository.Instance.CurrentFloorPlanModel.UseGpsCoordinate && devicePosition != null)
                {
                    CurrentRadioModel.Device.DeviceCoordinate = (Point)devicePosition;
                    CurrentRadioModel.Device.DeviceGPSCoordinate = new Tuple<double, double>(GpsCenterMapLatitude.Value, GpsCenterMapLongitude.Value);
                }

                // The power is written only when it was adjustable. Otherwise the radio keeps its
                // fixed value.
                if (CurrentRadioModel.RadioMetadata.TransmissionPowerMax != CurrentRadioModel.RadioMetadata.TransmissionPowerMin)
                {
                    CurrentRadioModel.TransmissionPower = Convert.ToDouble(TxPowerValueComboBoxSelectedItem);
                }
                CurrentRadioModel.CurrentProtocol = wirelessProtocl;
                CurrentRadioModel.OperatingFrequency = OperatingFrequency;
                // The new protocol has just been assigned, so its supported list decides whether
                // the data rate comes from the combo box or from the protocol's first entry.
                if (CurrentRadioModel.CurrentProtocol.ReceiverSensitivitySupported.Count > 1)
                {
                    CurrentRadioModel.ReceiverSensitivity = DataRateValueComboBoxSelectedItem as ReceiverSensitivityModel;
                }
                else
                {
                    CurrentRadioModel.ReceiverSensitivity = CurrentRadioModel.CurrentProtocol.ReceiverSensitivitySupported[0];
                }
                CurrentRadioModel.CurrentOperatingMode = modeMetadata;
                // Access point and bridge modes use the trimmed text box value. Client modes use
                // null for index 0, the "none" entry, and the selected id string otherwise.
                if (this._isAccessPointSelected || isBridgeSelected)
                {
                    CurrentRadioModel.NetworkId = this.NetworkId.Trim();
                }
                else
                {
                    if (NetworkIdValueComboBoxSelectedIndex == 0)
                    {
                        CurrentRadioModel.NetworkId = null;
                    }
                    else
                    {
                        CurrentRadioModel.NetworkId = NetworkIdValueComboBoxSelectedItem.ToString();
                    }
                }
                if (CurrentRadioModel != null)
                {
                    // Each accessory combo box produces a new accessory model when its selection
                    // is the expected metadata type. Any other selection clears that accessory.
                    // SetTotalAccessoryGain runs after all four, so it sees the final set.
                    if (AntennaPartDescriptionValueComboBoxSelectedItem as AntennaMetadataModel != null)
                    {
                        CurrentRadioModel.Antenna = new AntennaModel(AntennaPartDescriptionValueComboBoxSelectedItem as AntennaMetadataModel);
                    }
                    else
                    {
                        CurrentRadioModel.Antenna = null;
                    }
                    if (AdapterCablePartDescriptionValueComboBoxSelectedItem as AdapterMetadataModel != null)
                    {
                        CurrentRadioModel.Adapter = new AdapterModel(AdapterCablePartDescriptionValueComboBoxSelectedItem as AdapterMetadataModel);
                    }
                    else
                    {
                        CurrentRadioModel.Adapter = null;
                    }
                    if (SurgeSuppressorPartDescriptionValueComboBoxSelectedItem as SurgeSuppressorMetadataModel != null)
                    {
                        CurrentRadioModel.SurgeSuppressor = new SurgeSuppressorModel(SurgeSuppressorPartDescriptionValueComboBoxSelectedItem as SurgeSuppressorMetadataModel);
                    }
                    else
                    {
                        CurrentRadioModel.SurgeSuppressor = null;
                    }
                    if (CablePartDescriptionValueComboBoxSelectedItem as CableMetadataModel != null)
                    {
                        CurrentRadioModel.Cable = new CableModel(CablePartDescriptionValueComboBoxSelectedItem as CableMetadataModel);
                    }
                    else
                    {
                        CurrentRadioModel.Cable = null;
                    }
                }
                AccessoriesHelper.SetTotalAccessoryGain(CurrentRadioModel);
                // Wall mounting kits are handled only when the compatibility data lists any. Index
                // 0 removes the kit. A new kit model is created only when the selection differs
                // from the current kit, so an unchanged kit keeps its existing object.
                if (DeviceModel.DeviceMetadata.AccessoryCompatibilityModel != null && DeviceModel.DeviceMetadata.AccessoryCompatibilityModel.WallMountingKitList != null && DeviceModel.DeviceMetadata.AccessoryCompatibilityModel.WallMountingKitList.Count > 0)
                {
                    if (WallMountingKitPartDescriptionValueComboBoxSelectedIndex != 0)
                    {
                        if (DeviceModel.WallMountingKit == null || (DeviceModel.WallMountingKit != null && (WallMountingKitPartDescriptionValueComboBoxSelectedItem as WallMountingKitMetadataModel) != DeviceModel.WallMountingKit.MetadataModel))
                        {
                            DeviceModel.WallMountingKit = new WallMountingKitModel(WallMountingKitPartDescriptionValueComboBoxSelectedItem as WallMountingKitMetadataModel);
                        }
                    }
                    else
                    {
                        DeviceModel.WallMountingKit = null;
                    }
                }
                // Writes the parsed grid quantities back onto each expansion module. Unparsable
                // text stores 0, the same value the limit check above counted.
                if (CurrentRadioModel.Device.DeviceMetadata.MaxExpansionModuleSupported > 0)
                {
                    int quantity;
                    foreach (ExpansionModulesDataGridViewViewModel.ExpansionModulesData expansionModuleDataModel in _exapnsionModuleViewModel.ExpansionModulesDataGridViewModels)
                    {
                        int.TryParse(expansionModuleDataModel.Quantity, out quantity);
                        expansionModuleDataModel.ExpansionModule.Quantity = quantity;
                    }
                }
                AppRepository.Instance.FloorPlanStatus = FloorPlanStatus.MODEL_PROP_CHANGED;
                // The nested flags are cleared before this view model's own flag. The HasChanges
                // getter folds the nested flag into the base flag, so clearing in the other order
                // would set the base flag again on the next read.
                if (_exapnsionModuleViewModel != null)
                {
                    foreach (ExpansionModulesDataGridViewViewModel.ExpansionModulesData expansionModuleDataModel in _exapnsionModuleViewModel.ExpansionModulesDataGridViewModels)
                    {
                        expansionModuleDataModel.HasChanges = false;
                    }
                    _exapnsionModuleViewModel.HasChanges = false;
                }
                this.HasChanges = false;

                // With a specific repeater chosen, any link stored under this radio's key is
                // removed and a single link to that repeater's radio is calculated. With "None",
                // the single link is calculated with null and then all links for the radio are
                // recalculated.
                if ((this.AvailableRepeaterComboBoxSelectedItem as AvailableRepeater).RadioKey != "None")
                {

                    if (AppRepository.Instance.LinkDictionary.ContainsKey(CurrentRadioModel.RadioKey))
                    {
                        AppRepository.Instance.LinkDictionary.Remove(CurrentRadioModel.RadioKey);
                    }
                    LinkHelper.CalculateSingleLink(CurrentRadioModel, AppRepository.Instance.RadioDictionary.TryGetValue((this.AvailableRepeaterComboBoxSelectedItem as AvailableRepeater).RadioKey));
                }
                else
                {
                    LinkHelper.CalculateSingleLink(CurrentRadioModel, null);
                    LinkHelper.CalculateLinks(CurrentRadioModel);
                }
                // After saving an access point, every radio on its network whose data rate differs
                // is moved to the sensitivity entry in its default protocol that has the same data
                // rate. A radio with no matching entry keeps its current sensitivity.
                if (CurrentRadioModel.CurrentOperatingMode.Mode == "AP_ADHOC" || CurrentRadioModel.CurrentOperatingMode.Mode == "AP_INFRA" || CurrentRadioModel.CurrentOperatingMode.Mode == "AP_PTP")
                {
                    List<RadioModel> networkRadios = AppRepository.Instance.RadioDictionary.Values.Where(r => r.NetworkId == CurrentRadioModel.NetworkId).ToList();
                    foreach (RadioModel radio in networkRadios)
                    {
                        if (radio.ReceiverSensitivity.DataRate != CurrentRadioModel.ReceiverSensitivity.DataRate)
                        {
                            foreach (ReceiverSensitivityModel sensitivityModel in radio.RadioMetadata.DefaultProtocol.ReceiverSensitivitySupported)
                            {
                                if (sensitivityModel.DataRate == CurrentRadioModel.ReceiverSensitivity.DataRate)
                                {
                                    radio.ReceiverSensitivity = sensitivityModel;
                                }
                            }
                        }
                    }
                }
                // A successful save returns true either way. Only OK also closes the dialog.
                if (isSaveAndCloseCommand == true)
                {
                    Close();
                    return true;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        #region Supporting methods
        /// <summary>
        /// Runs the base validation first and then the nested grid's. IsValid ends up true only
        /// when both pass.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            if (_exapnsionModuleViewModel != null)
            {
                _exapnsionModuleViewModel.Validate();
                IsValid = IsValid && _exapnsionModuleViewModel.IsValid;
            }
        }

        /// <summary>
        /// Reading the flag ORs the nested view model's flag into the base flag and stores the
        /// result. Once the grid reports a change, the flag stays set until it is assigned false.
        /// The setter writes only the base flag.
        /// </summary>
        public override bool HasChanges
        {
            get
            {
                if(_exapnsionModuleViewModel != null)
                {
                    base.HasChanges = base.HasChanges || _exapnsionModuleViewModel.HasChanges;
                }
                return base.HasChanges;
            }
            set
            {
                base.HasChanges = value;

            }
        }
        /// <summary>
        /// Folds the nested view model's flag into HasChanges the same way the getter does, then
        /// returns it.
        /// </summary>
        private bool CanApply()
        {
            if(_exapnsionModuleViewModel != null)
            {
                HasChanges = HasChanges || _exapnsionModuleViewModel.HasChanges;
            }
            return HasChanges;
        }
        /// <summary>
        /// Closes the properties window held by the application's main window. It is reached from
        /// Cancel, from OK after saving, and from OK when nothing changed.
        /// </summary>
        private void Close()
        {
            (App.Current.MainWindow as MainWindow).DevicePropertiesWindow.Close();
        }
        #endregion


        #region IDataErrorInfo Managed code
        /// <summary>
        /// Whole-object errors are never reported. Errors are given only per property through the
        /// indexer.
        /// </summary>
        string IDataErrorInfo.Error
        {
            get
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Returns null while NeedValidate is false. The device name must be 1 to 25 characters,
        /// and the network id is checked by ValidationGroupForRadioTab. Any message sets IsValid to
        /// false, but this indexer never sets it back to true.
        /// </summary>
        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                if (NeedValidate == false)
                {
                    return null;
                }
                string validationMessage = null;
                switch (columnName)
                {
                    case DeviceNamePropName:
                        {
                            LengthValidator deviceNameValueTextBoxValidator = new LengthValidator();
                            deviceNameValueTextBoxValidator.MinLength = 1;
                            deviceNameValueTextBoxValidator.MaxLength = 25;
                            validationMessage = deviceNameValueTextBoxValidator.Validate(this.DeviceName) ? null : AppResource.DevicePropertiesDeviceNameValueTextBoxValidationMessage;
                            if (validationMessage != null)
                            {
                                // A failing device name selects tab 0 so the user sees the field
                                // in error.
                                this.DevicePropertiesTabControlSelectedIndex = 0;
                            }
                        }
                        break;
                    case NetworkIdPropName:
                        validationMessage = this.ValidationGroupForRadioTab();
                        break;
                    default:
                        break;

                }
                if (validationMessage != null)
                {
                    this.IsValid = false;
                }
                return validationMessage;
            }
        }


        #endregion
        #endregion
    }
}
