/*
 * Backs a dialog that collects a network ID or SSID for each radio of a new device and,
 * optionally, a GPS position, then checks them and closes the dialog. The constructor decides what
 * is shown: radio models get one text box each through SetNetworkIdSource, and GPS entry is on
 * only when the current floor plan uses GPS coordinates and the caller asks for it. AcceptCommand
 * runs Save, which validates the input, rejects network IDs that clash within the dialog or with
 * radios in AppRepository, and turns the GPS position into a floor-plan point. After the window
 * closes, callers read IsAssigned, NetworkIds, GPSCoordinate and XYCoordinate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TORTARIX.Models;
using TORTARIX.Repository;
using TORTARIX.Validators;
using TORTARIX.Resources;
using TORTARIX.Helpers;
using TORTARIX.Command;
using System.Windows;
using System.ComponentModel;




namespace TORTARIX.ViewModels
{
    /// <summary>
    /// This is the view model for the AddDevice window
    /// </summary>
    public class AddDeviceViewModel : ViewModelBase, System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// These names serve both as change-notification names and as case labels in the
        /// IDataErrorInfo indexer, so they must stay equal to the property names.
        /// </summary>
        public const string GpsCenterMapLatitudePropName = "GpsCenterMapLatitude";
        public const string GpsCenterMapLongitudePropName = "GpsCenterMapLongitude";
        private string _networkIdGroupBoxText;
        private string _gPSCoordinateGroupBoxText;
        private bool _hasNetworkIdRadios;
        private bool _isAddDeviceByGps;      
        private bool _isAssigned;  
        private bool _isAssignEnable;
        private Visibility _isNetworkIdGroupBoxVisible;
        private Visibility _isGPSCoordinateGroupBoxVisible;
        private double? _gpsCenterMapLatitude;
        private double? _gpsCenterMapLongitude;
        private ICommand _cancelCommand;
        private ICommand _acceptCommand;
        /// <summary>
        /// Save rebuilds this on each attempt that passes validation; it maps each radio to its
        /// trimmed network ID.
        /// </summary>
        private Dictionary<RadioMetadataModel, string> _networkIds;

        /// <summary>
        /// Holds one text box view model per radio. It is never left null, because Validate and
        /// HasChanges iterate over its values.
        /// </summary>
        private Dictionary<RadioMetadataModel, NetworkIdTextViewModel> _networkIdTextBoxes;


        public double? GpsCenterMapLatitude
        {
            get { return _gpsCenterMapLatitude; }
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
            get { return _gpsCenterMapLongitude; }
            set
            {
                if (_gpsCenterMapLongitude != value)
                {
                    _gpsCenterMapLongitude = value;
                    NotifyPropertyChanged(GpsCenterMapLongitudePropName);
                }
            }
        } 

        public string NetworkIdGroupBoxText
        {
            get { return _networkIdGroupBoxText; }
            set
            {
                _networkIdGroupBoxText = value;               
                NotifyPropertyChanged("NetworkIdGroupBoxText");
            }
        }

        public string GPSCoordinateGroupBoxText
        {
            get { return _gPSCoordinateGroupBoxText; }
            set 
            {
                _gPSCoordinateGroupBoxText = value;
                NotifyPropertyChanged("GPSCoordinateGroupBoxText");
            }
        }

        /// <summary>
        /// The setter raises no notification; Save reads the backing field, which
        /// SetNetworkIdSource sets to true.
        /// </summary>
        public bool HasNetworkIdRadios
        {
            get { return _hasNetworkIdRadios; }
            set { _hasNetworkIdRadios = value; }
        }

        /// <summary>
        /// Reads the backing field, which the constructor sets only when the floor plan uses GPS
        /// coordinates.
        /// </summary>
        public bool IsAddDeviceByGps
        {
            get { return _isAddDeviceByGps; }
            set { _isAddDeviceByGps = value; }
        }        
        /// <summary>
        /// Set to true only after Save passes every check; cancelling leaves it false.
        /// </summary>
        public bool IsAssigned { get; private set; }         

        public bool IsAssignEnable
        {
            get 
            {
                return _isAssignEnable;
            }
            set
            {                
                _isAssignEnable = value;
                NotifyPropertyChanged("IsAssignEnable");
            }
        }

        public Visibility IsNetworkIdGroupBoxVisible
        {
            get { return _isNetworkIdGroupBoxVisible; }
            set 
            {
                _isNetworkIdGroupBoxVisible = value;
                NotifyPropertyChanged("IsNetworkIdGroupBoxVisible");
            }
        }

        public Visibility IsGPSCoordinateGroupBoxVisible
        {
            get { return _isGPSCoordinateGroupBoxVisible; }
            set 
            { 
                _isGPSCoordinateGroupBoxVisible = value; 
                NotifyPropertyChanged("IsGPSCoordinateGroupBoxVisible");
            }
        }

        public Dictionary<RadioMetadataModel, string> NetworkIds
        {
            get {  return _networkIds; }
            set
            {
                if (_networkIds != value)
                {
                    _networkIds = value;
                    NotifyPropertyChanged("NetworkIds");
                }
            }
        }

        /// <summary>
        /// GPSCoordinate and XYCoordinate are set together, and only when the converted point falls
        /// inside the floor plan.
        /// </summary>
        public Tuple<double, double> GPSCoordinate { get; private set; }
        public Point XYCoordinate { get; private set; }

        public Dictionary<RadioMetadataModel, NetworkIdTextViewModel> NetworkIdTextBoxes
        {
            get { return _networkIdTextBoxes; }
            set
            {
                if (_networkIdTextBoxes != value)
                {
                    _networkIdTextBoxes = value;
                    NotifyPropertyChanged("NetworkIdTextBoxes");
                }
            }
        }

        /// <summary>
        /// isAddDeviceByGps is ignored unless the current floor plan has UseGpsCoordinate set, so
        /// GPS entry cannot be enabled on a plan without GPS. Both Visibility fields start as
        /// Visible, the enum's zero member, so the constructor only collapses group boxes.
        /// </summary>
        public AddDeviceViewModel(List<RadioMetadataModel> radioModels, bool isAddDeviceByGps = false)
        {
            if (AppRepository.Instance.CurrentFloorPlanModel.UseGpsCoordinate)
            {
                _isAddDeviceByGps = isAddDeviceByGps;
            }

            // With no radios, the network ID box is hidden and an empty dictionary is used, so the
            // later loops simply do nothing.
            if (radioModels == null || radioModels.Count == 0)
            {
                IsNetworkIdGroupBoxVisible = System.Windows.Visibility.Collapsed;
                NetworkIdTextBoxes = new Dictionary<RadioMetadataModel, NetworkIdTextViewModel>();
            }
            else
            {
                SetNetworkIdSource(radioModels);
            }

            if (!_isAddDeviceByGps)
            {
                IsGPSCoordinateGroupBoxVisible = Visibility.Collapsed;
            }

            // The assign option starts disabled.
            IsAssignEnable = false;          
        }

        public ICommand AcceptCommand
        {
            get 
            {
                // Created on first access and reused afterwards; executing it runs Save.
                return _acceptCommand ?? (_acceptCommand = new RelayCommand(param => Save(), null));
            }
        }

        /// <summary>
        /// Leaves the dialog open whenever a check fails, after showing a message for clash and
        /// range errors, so the user can correct the input and accept again.
        /// </summary>
        private void Save()
        {
            Validate();
            if (IsValid)
            {
                // A fresh dictionary drops entries left from an earlier attempt that failed
                // partway through.
                if(_hasNetworkIdRadios)
                {
                    NetworkIds = new Dictionary<RadioMetadataModel, string>();
                }

                if (IsValid)
                {
                    if (_hasNetworkIdRadios)
                    {
                        foreach (var kvp in NetworkIdTextBoxes)
                        {
                            // Compares the trimmed texts of all boxes in this dialog. For example,
                            // if two radios are both given " net1 ", the count is 2 and the save
                            // stops.
                            if (NetworkIdTextBoxes.Values.Count(n => n.Text.Trim() == kvp.Value.Text.Trim()) > 1)
                            {
                                CommonHelper.ShowMessage(String.Format(AppResource.AddDeviceNetworkIdDuplicateErrorMessage, kvp.Value.Text.Trim()));
                                return;
                            }

                            // For an access point, any existing radio with the same network ID is
                            // a clash.
                            if (CommonHelper.IsAccessPoint(kvp.Key.DefaultOperatingMode))
                            {
                                if (AppRepository.Instance.RadioDictionary.Values.Count(
                                    n => n.NetworkId != null && n.NetworkId == kvp.Value.Text.Trim()) > 0)
                                {
                                    CommonHelper.ShowMessage(String.Format(AppResource.AddDeviceNetworkIdDuplicateErrorMessage, kvp.Value.Text.Trim()));
                                    return;
                                }

                                NetworkIds.Add(kvp.Key, kvp.Value.Text.Trim());
                            }
                            else
                            {
                                // Get the possible protocol for this bridge
                                List<string> possibleProtocols = CommonHelper.GetPossibleProtocols(kvp.Key.DefaultProtocol.ProtocolName);

                                // Sb has to be bridge with compatible protocol to enter
                                foreach (var item in AppRepository.Instance.RadioDictionary)
                                {
                                    // For a radio that is not an access point, an existing radio
                                    // with the same ID is allowed only when it is a bridge whose
                                    // current protocol is among those compatible with this radio's
                                    // default protocol. Any other match stops the save.
                                    if (item.Value.NetworkId != null && item.Value.NetworkId == kvp.Value.Text.Trim())
                                    {
                                        if (CommonHelper.IsBridge(item.Value.CurrentOperatingMode))
                                        {
                                            if (possibleProtocols.Contains(item.Value.CurrentProtocol.ProtocolName))
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                CommonHelper.ShowMessage(String.Format(AppResource.AddDeviceNetworkIdDuplicateErrorMessage, kvp.Value.Text.Trim()));
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            CommonHelper.ShowMessage(String.Format(AppResource.AddDeviceNetworkIdDuplicateErrorMessage, kvp.Value.Text.Trim()));
                                            return;
                                        }
                                    }
                                }

                                // Reached only when no existing radio blocked this ID.
                                NetworkIds.Add(kvp.Key, kvp.Value.Text.Trim());
                            }
                        }
                    }

                    if (_isAddDeviceByGps)
                    {
                        Tuple<double, double> floorPlanCoordinates = new Tuple<double, double>(
                                AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate.Item1,
                                AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate.Item2);

                        // Both values are present here, because the indexer's Required checks set
                        // IsValid to false when either is missing.
                        Tuple<double, double> currentCoordinates = new Tuple<double, double>(GpsCenterMapLatitude.Value, GpsCenterMapLongitude.Value);
                        // The result is treated as an offset from the floor plan's GPS centre, and
                        // the next two lines move it into floor-plan space.
                        Point droppedPoint = GPSHelper.GetXYCoordinate(floorPlanCoordinates.Item1, floorPlanCoordinates.Item2, currentCoordinates.Item1, currentCoordinates.Item2);
                        // The offset is moved so the map centre sits at the middle of the plan,
                        // and Y is flipped because plan Y grows downward. For example, with a 1000
                        // x 800 plan and an offset of (100, 50), the point becomes (600, 350).
                        droppedPoint.X = (AppRepository.Instance.CurrentFloorPlanModel.DimensionX) / 2f + droppedPoint.X;
                        droppedPoint.Y = (AppRepository.Instance.CurrentFloorPlanModel.DimensionY) / 2f - droppedPoint.Y;

                        // The bounds are inclusive on both ends; a point outside the plan keeps
                        // the dialog open.
                        if (droppedPoint.X >= 0 && droppedPoint.X <= AppRepository.Instance.CurrentFloorPlanModel.DimensionX &&
                            droppedPoint.Y >= 0 && droppedPoint.Y <= AppRepository.Instance.CurrentFloorPlanModel.DimensionY)
                        {
                            XYCoordinate = droppedPoint;
                            GPSCoordinate = currentCoordinates;
                        }
                        else
                        {
                            CommonHelper.ShowMessage(AppResource.AddDeviceGPSCoordinateOutOfRangeMessage);
                            return;
                        }

                    }

                    // Set before Close so code that reacts to the window closing already sees the
                    // result.
                    IsAssigned = true;
                    Close();
                }
            }
        }

        public Action OnCancel { get; set; }

        public ICommand CancelCommand
        {
            get
            {
                // Closes without setting IsAssigned, so the caller treats the dialog as cancelled.
                return _cancelCommand ?? (_cancelCommand = new RelayCommand(param => Close(), param => true));
            }
        }

        /// <summary>
        /// Needs the application's main window to be a MainWindow with an AddDeviceChildWindow;
        /// both Accept and Cancel close through it.
        /// </summary>
        private void Close()
        {
            (Application.Current.MainWindow as MainWindow).AddDeviceChildWindow.Close();
        }

        /// <summary>
        /// Sets _hasNetworkIdRadios so that Save checks network IDs, and replaces any earlier text
        /// boxes. Each radio model must appear only once, because Dictionary.Add throws on a
        /// duplicate key.
        /// </summary>
        public void SetNetworkIdSource(List<RadioMetadataModel> radioModels)
        {
            _hasNetworkIdRadios = true;
            NetworkIdTextBoxes = new Dictionary<RadioMetadataModel, NetworkIdTextViewModel>();
            int i = 0;
            foreach (var radioData in radioModels)
            {
                i++;
                NetworkIdTextViewModel networkIdTextBoxModel = new NetworkIdTextViewModel();
                NetworkIdTextBoxes.Add(radioData, networkIdTextBoxModel);
                string networkIdGroupBoxText;
                string networkIdCustomTextBlockText;
                // Only the exact string "Network ID" selects the Network ID labels; any other
                // value uses the SSID labels.
                if (radioData.DeviceModel.ProductLine.NetworkIdType == "Network ID")
                {
                    networkIdGroupBoxText = AppResource.AddDeviceNetworkIdGroupBoxNetworkIdText;
                    networkIdCustomTextBlockText = AppResource.NetworkID;
                }
                else
                {
                    networkIdGroupBoxText = AppResource.AddDeviceNetworkIdGroupBoxSSIDText;
                    networkIdCustomTextBlockText = AppResource.SSID;
                }
                // This is overwritten for each radio, so the group box title follows the last
                // radio in the list.
                NetworkIdGroupBoxText = networkIdGroupBoxText;
                // When a device has more than one radio, the caption includes the radio's name so
                // the user can tell the boxes apart.
                if (radioData.DeviceModel.Radios.Count > 1)
                {
                    networkIdTextBoxModel.Caption =
                            String.Format(AppResource.AddDeviceNetworkIdMultipleRadioCustomTextBlock, radioData.Name, networkIdCustomTextBlockText);
                }
                else
                {
                    networkIdTextBoxModel.Caption =
                            String.Format(AppResource.AddDeviceNetworkIdCustomTextBlock, networkIdCustomTextBlockText);
                }
            }
        }

        string IDataErrorInfo.Error
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// Returns no error until NeedValidate is set, and never in non-GPS mode, so the fields are
        /// not flagged before the first Accept. Column names other than the two GPS properties also
        /// give no error.
        /// </summary>
        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                if (!NeedValidate || !_isAddDeviceByGps)
                {
                    return null;
                }

                string errorMessage = null;
                switch (columnName)
                {
                    case GpsCenterMapLatitudePropName:
                        RequiredValidator gpsCenterMapLatitudeValidator = new RequiredValidator();
                        if (!gpsCenterMapLatitudeValidator.Validate(GpsCenterMapLatitude))
                        {
                            errorMessage = AppResource.EditDeviceGPSCoordinateLatitudeRequiredMessage;
                        }
                        break;
                    case GpsCenterMapLongitudePropName:
                        RequiredValidator gpsCenterMapLongitudeValidator = new RequiredValidator();
                        if (!gpsCenterMapLongitudeValidator.Validate(GpsCenterMapLongitude))
                        {
                            errorMessage = AppResource.EditDeviceGPSCoordinateLongitudeRequiredMessage;
                        }
                        break;
                }

                if (errorMessage != null)
                {
                    // As a side effect, a missing value marks the whole view model invalid. This
                    // works because Validate raises notifications that make bindings query this
                    // indexer again.
                    IsValid = false;
                }

                return errorMessage;

            }
        }

        /// <summary>
        /// Runs the base checks first, then combines each visible text box's result into IsValid
        /// with AND, so a single invalid box makes the whole form invalid.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            if (_isNetworkIdGroupBoxVisible == Visibility.Visible)
            {
                foreach (NetworkIdTextViewModel textBox in _networkIdTextBoxes.Values)
                {
                    textBox.Validate();
                    IsValid = IsValid && textBox.IsValid;                  

                }
            }

            // This box stays visible only in GPS mode. The null notification refreshes every
            // binding, and the two named notifications make the bindings query the indexer for
            // both GPS fields.
            if (_isGPSCoordinateGroupBoxVisible == Visibility.Visible)
            {
                NotifyPropertyChanged(null);
                NotifyPropertyChanged(GpsCenterMapLatitudePropName);
                NotifyPropertyChanged(GpsCenterMapLongitudePropName);
            }
        }

        public override bool HasChanges
        {
            get
            {
                // ORs each text box's change flag into the base flag, so once any box reports
                // changes, HasChanges stays true until it is set back explicitly.
                foreach (NetworkIdTextViewModel textBox in _networkIdTextBoxes.Values)
                {
                    base.HasChanges = base.HasChanges || textBox.HasChanges;
                }
                return base.HasChanges;
            }
            set { base.HasChanges = value; }

        }
    }

}
