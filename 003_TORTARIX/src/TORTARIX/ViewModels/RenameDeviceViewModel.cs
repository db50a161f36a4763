/*
 * View model for the rename-device dialog. It copies the device's current name into a bindable
 * DeviceName and validates it through IDataErrorInfo. On RenameCommand it writes the trimmed name
 * back to the DeviceModel only if the name is new and unique among all devices. Both saving and
 * cancelling close the rename child window on the main window's location map.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using TORTARIX.Command;
using TORTARIX.Models;
using TORTARIX.Repository;
using TORTARIX.Resources;
using TORTARIX.Views.Device;
using TORTARIX.Validators;

namespace TORTARIX.ViewModels
{
    class RenameDeviceViewModel : ViewModelBase, IDataErrorInfo
    {
        #region FIELDS & PROPERTIES

        /// <summary>
        /// Must match the property name, because change notification and the validation switch both
        /// use it as the binding column.
        /// </summary>
        public const string DeviceNamePropName = "DeviceName";

        private string _deviceName;
        public string DeviceName
        {
            get { return _deviceName; }
            set
            {
                if (_deviceName != value)
                {
                    _deviceName = value;
                    NotifyPropertyChanged(DeviceNamePropName);
                }
            }
        }

        private DeviceModel _deviceModel;
        public DeviceModel DeviceModel
        {
            get { return _deviceModel; }
            set
            {
                if (_deviceModel != value)
                {
                    _deviceModel = value;
                }
            }
        }

        #endregion

        #region CONSTRUCTOR

        public RenameDeviceViewModel(DeviceModel deviceModel)
        {
            DeviceModel = deviceModel;
            DeviceName = deviceModel.DeviceName;
        }

        #endregion

        #region VALIDATION

        string IDataErrorInfo.Error
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Returns null for no error, and when NeedValidate is off every column is reported valid.
        /// A failure clears IsValid, but nothing here sets it back to true.
        /// </summary>
        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                if (!NeedValidate)
                {
                    return null;
                }

                string validationResult = null;

                switch (columnName)
                {
                    case DeviceNamePropName:
                        {
                            IValidator validator = new RequiredValidator();
                            // Required is checked before the 20-character limit, and both failures
                            // share one message. The limit is applied to the untrimmed text.
                            validationResult = validator.Validate(DeviceName) ? null : AppResource.DevicePropertiesDeviceNameValueTextBoxValidationMessage;

                            if (validationResult == null)
                            {
                                validator = new MaxLengthValidator { MaxLength = 20 };
                                validationResult = validator.Validate(DeviceName) ? null : AppResource.DevicePropertiesDeviceNameValueTextBoxValidationMessage;
                            }
                        }
                        break;
                }

                if (validationResult != null)
                {
                    IsValid = false;
                }

                return validationResult;
            }
        }

        #endregion

        #region COMMANDS

        public System.Windows.Input.ICommand RenameCommand
        {
            get
            {
                if (_renameCommand == null)
                {
                    _renameCommand = new RelayCommand((param) => this.Save(), null);
                }
                return _renameCommand;
            }
        }
        System.Windows.Input.ICommand _renameCommand;

        private void Save()
        {
            Validate();

            if (IsValid)
            {
                // A name that differs only in case or surrounding spaces counts as unchanged, e.g.
                // " pump1 " against "Pump1" closes without saving. Because of this, the device
                // itself can never match in the duplicate count below.
                if (_deviceName.Trim().ToUpper() == DeviceModel.DeviceName.ToUpper())
                {
                    Close();
                    return;
                }

                // The comparison is case-insensitive against every device, so "PUMP2" is rejected
                // if "Pump2" exists; the error message shows the untrimmed input.
                int deviceCount = AppRepository.Instance.DeviceDictionary.Values.Count(d => d.DeviceName.ToUpper() == _deviceName.Trim().ToUpper());

                if (deviceCount > 0)
                {
                    Helpers.CommonHelper.ShowMessage(string.Format(AppResource.RenameDeviceUniqueNameErrorMessage, _deviceName));
                    return;
                }

                _deviceModel.DeviceName = _deviceName.Trim();
                // Flags the repository's floor plan status as having changed model properties.
                AppRepository.Instance.FloorPlanStatus = FloorPlanStatus.MODEL_PROP_CHANGED;
                Close();
            }
        }

        #region CANCEL COMMAND

        public Action OnCancel { get; set; }

        public System.Windows.Input.ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new RelayCommand((param) => this.Close(), param => true);
                }
                return _cancelCommand;
            }
        }
        System.Windows.Input.ICommand _cancelCommand;

        private void Close()
        {
            ((MainWindow)Application.Current.MainWindow).LocationMapControl.RenameDeviceChildWindow.Close();
        }
        #endregion

        #endregion
    }
}
