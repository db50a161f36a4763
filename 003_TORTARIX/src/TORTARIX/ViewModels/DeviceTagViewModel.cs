/*
 * Backs a dialog of five checkboxes that choose which labels the location map draws beside each
 * device. FillDeviceTagDataGrid builds one DeviceTagModel per label key, and each model is
 * subscribed to a checkbox event whose handler keeps the select-all box in step with the rows.
 * Checkbox edits stay in the models until the apply command runs Save, which copies each row's
 * Enable into a _show field and pushes all five values to the main window's map control. Cancel
 * only closes the child window. RefreshDeviceTagDatagridOnLanguageChange rewrites the row captions
 * from AppResource and needs the list to be filled already.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using TORTARIX.Command;
using TORTARIX.Models;
using TORTARIX.Resources;
using TORTARIX.Views;

#endregion

namespace TORTARIX.ViewModels
{
    /// <summary>
    /// The Device Tag view modal
    /// </summary>
    public class DeviceTagViewModel : ViewModelBase
    {
        #region PrivateConstants


        #region Constants

        /// <summary>
        /// These are the dictionary keys for the five rows. FillDeviceTagDataGrid, Save's switch
        /// and the language refresh all look rows up by these same keys, so renaming one must be
        /// done in all three places.
        /// </summary>
        private const string DEVICE_TAG_NAME = "Name";


        private const string DEVICE_TAG_TYPE = "Type";


        private const string DEVICE_TAG_OPERATIONAL_MODE = "OpMode";


        private const string DEVICE_TAG_NETWORKID = "NetworkId";
        private const string BILL_OF_MATERIAL_REPORT = "BILL_OF_MATERIAL_REPORT";
        private const string NETWORK_REPORT = "NETWORK_REPORT";


        #endregion


        #region Constants

        private const string DEVICE_TAG_COORDINATES = "Coordinates";
        #endregion
        #endregion

        #region FIELDS

        /// <summary>
        /// Holds the row models keyed by the label constants; the whole dictionary is replaced each
        /// time FillDeviceTagDataGrid runs.
        /// </summary>
        private Dictionary<string, DeviceTagModel> _deviceTagList;
        private DeviceTagModel _deviceTag;
        /// <summary>
        /// These hold the last applied visibility for each label. Only Save writes them, so they
        /// reflect what the map last received, not the unapplied checkbox state.
        /// </summary>
        private bool _showDeviceTagType = false;
        private bool _showDeviceTagOperationalMode = false;
        private bool _showDeviceTagNetworkId = false;
        private bool _isButtonEnable = false;
        private ICommand _cancelCommand;
        private ICommand _applyCommand;
        private bool _isSelectAllChecked;


        #endregion

        #region PUBLIC PROPERTIES

        /// <summary>
        /// Property to get the entries from list for devicTag dialog box
        /// </summary>
        public Dictionary<string, DeviceTagModel> DeviceTagList
        {
            get { return _deviceTagList; }

            set
            {
                _deviceTagList = value;
            }
        }

        /// <summary>
        /// Getter and setter for _isButtonEnable
        /// </summary>
        public bool IsButtonEnable
        {
            get
            {
                return _isButtonEnable;
            }
            set
            {
                if (_isButtonEnable != value)
                {
                    _isButtonEnable = value;
                    NotifyPropertyChanged("IsButtonEnable");
                }
            }
        }

        /// <summary>
        /// Getter and setter for _isSelectAllChecked
        /// </summary>
        public bool IsSelectAllChecked
        {
            get
            {
                return _isSelectAllChecked;
            }

            set
            {
                if (_isSelectAllChecked != value)
                {
                    _isSelectAllChecked = value;
                    // The field is assigned before this loop, so anything reading
                    // IsSelectAllChecked while rows change already sees the new value. The loop
                    // relies on _deviceTagList being set, which the constructor ensures.
                    foreach (DeviceTagModel devicetag in _deviceTagList.Values)
                    {
                        devicetag.Enable = value;
                    }

                    NotifyPropertyChanged("IsSelectAllChecked");
                }
            }
        }

        /// <summary>
        /// Gets or sets the cancel action
        /// </summary>
        public Action OnCancel { get; set; }

        /// <summary>
        /// Command object to close window if close window event trigger
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                    _cancelCommand = new RelayCommand(param => this.Close(), param => true);
                return _cancelCommand;
            }
        }

        /// <summary>
        /// Command object to apply settings to device tags on screen
        /// </summary>
        public ICommand ApplyCommand
        {
            get
            {
                if (_applyCommand == null)
                    _applyCommand = new RelayCommand(param => this.Save(), param => this.HasChanges);
                return _applyCommand;
            }
        }

        #endregion

        #region PrivateProperties
        string EnablePropName = "Enable";
        string DeviceDetailsPropName = "DeviceDetails";
        /// <summary>
        /// Name and Coordinates start visible while the other three labels start hidden. These
        /// initial values seed each row's Enable in FillDeviceTagDataGrid.
        /// </summary>
        private bool _showDeviceTagName = true;
        private bool _showDeviceTagCoordinates = true;

        #endregion


        #region PrivateMethods

        /// <summary>
        /// Constructor to initialize all the member variables
        /// </summary>
        public DeviceTagViewModel()
        {
            this.FillDeviceTagDataGrid();
            IsButtonEnable = true;
        }
        public void FillDeviceTagDataGrid()
        {

            // A fresh dictionary is built here, so calling this again discards the earlier rows.
            // Each row takes its caption from AppResource and its checkbox state from the matching
            // _show field, which is the last applied value.
            _deviceTagList = new Dictionary<string, DeviceTagModel>();
            _deviceTag = new DeviceTagModel();
            // Each row subscribes to its own checkbox event, so the select-all state is recomputed
            // whenever any single row changes.
            _deviceTag.deviceTagCheckboxEnabledEvent += _deviceTag_deviceTagCheckboxEnabledEvent;
            _deviceTag.DeviceDetails = AppResource.LocationMapViewDeviceTagDataGridName;
            _deviceTag.Enable = _showDeviceTagName;


            // Add throws on a duplicate key, so each of the five constants must stay distinct.
            _deviceTagList.Add(DEVICE_TAG_NAME, _deviceTag);
            _deviceTag = new DeviceTagModel();
            _deviceTag.deviceTagCheckboxEnabledEvent += _deviceTag_deviceTagCheckboxEnabledEvent;
            _deviceTag.DeviceDetails = AppResource.LocationMapViewDeviceTagDataGridType;
            _deviceTag.Enable = _showDeviceTagType;

            _deviceTagList.Add(DEVICE_TAG_TYPE, _deviceTag);
            _deviceTag = new DeviceTagModel();
            _deviceTag.deviceTagCheckboxEnabledEvent += _deviceTag_deviceTagCheckboxEnabledEvent;
            _deviceTag.DeviceDetails = AppResource.LocationMapViewDeviceTagDataGridOpMode;
            _deviceTag.Enable = _showDeviceTagOperationalMode;


            _deviceTagList.Add(DEVICE_TAG_OPERATIONAL_MODE, _deviceTag);
            _deviceTag = new DeviceTagModel();
            _deviceTag.deviceTagCheckboxEnabledEvent += _deviceTag_deviceTagCheckboxEnabledEvent;
            _deviceTag.DeviceDetails = AppResource.LocationMapViewDeviceTagDataGridNetworkId;
            _deviceTag.Enable = _showDeviceTagNetworkId;
            _deviceTagList.Add(DEVICE_TAG_NETWORKID, _deviceTag);

            _deviceTag = new DeviceTagModel();
            _deviceTag.deviceTagCheckboxEnabledEvent += _deviceTag_deviceTagCheckboxEnabledEvent;
            _deviceTag.DeviceDetails = AppResource.LocationMapViewDeviceTagDataGridCoordinates;
            _deviceTag.Enable = _showDeviceTagCoordinates;
            _deviceTagList.Add(DEVICE_TAG_COORDINATES, _deviceTag);

        }



        void _deviceTag_deviceTagCheckboxEnabledEvent(bool IsEnabled)
        {
            // An empty list leaves the select-all state untouched.
            if (_deviceTagList.Count != 0)
            {
                // Counts the unchecked rows after the change; with the defaults (only Name and
                // Coordinates on) the count is 3.
                int disabledTagCount = _deviceTagList.Values.Where(deviceTag => deviceTag.Enable == false).ToList().Count;
                // If select-all was on, every row was checked, so a count of exactly one means a
                // single box was just cleared and select-all is turned off.
                if (disabledTagCount == 1 && _isSelectAllChecked)
                {
                    // The field is written here rather than the property, because the property
                    // setter would switch every row to the same value.
                    _isSelectAllChecked = false;
                    this.NotifyPropertyChanged("IsSelectAllChecked");
                }
                // Recomputes select-all so it is checked only when no row is unchecked. For
                // example, ticking the last of five boxes gives a count of 0 and sets it to true,
                // while a count of 1 or more keeps it false.
                if (!_isSelectAllChecked)
                {


                    if (disabledTagCount > 0)
                    {
                        _isSelectAllChecked = false;
                    }
                    else
                    {
                        _isSelectAllChecked = true;
                    }


                    this.NotifyPropertyChanged("IsSelectAllChecked");
                }
            }
        }
        public void RefreshDeviceTagDatagridOnLanguageChange()
        {
            // Indexing throws KeyNotFoundException if a row is missing, so FillDeviceTagDataGrid
            // must have run first. Only the captions change; each row's Enable is kept.
            DeviceTagModel tempModel = _deviceTagList[DEVICE_TAG_NAME];
            tempModel.DeviceDetails = AppResource.LocationMapViewDeviceTagDataGridName;

            tempModel = _deviceTagList[DEVICE_TAG_TYPE];
            tempModel.DeviceDetails = AppResource.LocationMapViewDeviceTagDataGridType;

            tempModel = _deviceTagList[DEVICE_TAG_OPERATIONAL_MODE];
            tempModel.DeviceDetails = AppResource.LocationMapViewDeviceTagDataGridOpMode;


            tempModel = _deviceTagList[DEVICE_TAG_NETWORKID];
            tempModel.DeviceDetails = AppResource.LocationMapViewDeviceTagDataGridNetworkId;

            tempModel = _deviceTagList[DEVICE_TAG_COORDINATES];
            tempModel.DeviceDetails = AppResource.LocationMapViewDeviceTagDataGridCoordinates;
        }

        /// <summary>
        /// Passes the applied values in the order name, operational mode, network id, coordinates,
        /// type, which differs from the row order. Keep this order matched to the callee's
        /// parameter order.
        /// </summary>
        private void ApplyDeviceTagTextSetting()
        {
            (Application.Current.MainWindow as MainWindow).LocationMapControl.ApplyDeviceTagTextSetting(_showDeviceTagName, _showDeviceTagOperationalMode, _showDeviceTagNetworkId, _showDeviceTagCoordinates, _showDeviceTagType);
        }

        /// <summary>
        /// Function to save settings to View model and Parent View
        /// </summary>
        private void Save()
        {
            // Validate and IsValid come from the base class; when validation fails, nothing is
            // copied or sent to the map.
            this.Validate();
            if (this.IsValid)
            {
                IsButtonEnable = true;
                // Copies each row's checkbox into its _show field; the switch ignores any key
                // outside the five constants.
                foreach (var deviceTag in _deviceTagList)
                {
                    switch (deviceTag.Key)
                    {
                        case DEVICE_TAG_NAME:
                            _showDeviceTagName = deviceTag.Value.Enable;

                            break;
                        case DEVICE_TAG_TYPE:
                            _showDeviceTagType = deviceTag.Value.Enable;
                            break;
                        case DEVICE_TAG_OPERATIONAL_MODE:
                            _showDeviceTagOperationalMode = deviceTag.Value.Enable;

                            break;
                        case DEVICE_TAG_NETWORKID:
                            _showDeviceTagNetworkId = deviceTag.Value.Enable;
                            break;
                        case DEVICE_TAG_COORDINATES:
                            _showDeviceTagCoordinates = deviceTag.Value.Enable;
                            break;
                    }
                }
                // All five values are sent in one call after the loop, so the map receives a
                // complete set rather than one label at a time.
                ApplyDeviceTagTextSetting();
            }
        }

        /// <summary>
        /// To close window and notify parent view.
        /// </summary>
        private void Close()
        {
            (Application.Current.MainWindow as MainWindow).LocationMapControl.DeviceTagChildWindow.Close();
        }
        #endregion
    }
}
