/*
 * Backs the dialog that changes the network ids of a device's radios. Each editable radio is
 * paired with either a text box, where a new id is typed, or a combo box, where an existing id is
 * picked. Assign first checks every typed id against the other boxes and against the radios in
 * AppRepository. It then asks before moving an access point off a network that other radios still
 * use. Finally it writes the ids, capped by each device's maximum network size, and closes the
 * child window. Cancel only closes it.
 */
using TORTARIX.LogManager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TORTARIX.Command;
using TORTARIX.Helpers;
using TORTARIX.Models;
using TORTARIX.Repository;
using TORTARIX.Resources;
using TORTARIX.Validators;
using TORTARIX.Views;

namespace TORTARIX.ViewModels
{
    internal class ChangeNetworkIDViewModel : ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Used both for change notification and as the IDataErrorInfo column key, so the two must
        /// stay equal.
        /// </summary>
        public const string NetworkIdPropName = "NetworkId";
        private string _networkIDChanged;
        private DeviceModel _deviceModel;

        private System.Windows.Input.ICommand _cancelCommand;
        private System.Windows.Input.ICommand _assignCommand;

        public string NetworkId
        {
            get
            {
                // Reading the value, as a binding does, marks the view model as needing
                // validation.
                this.NeedValidate = true;
                return _networkIDChanged;
            }

            set
            {
                if (_networkIDChanged != value)
                {
                    _networkIDChanged = value;
                    NotifyPropertyChanged(ChangeNetworkIDViewModel.NetworkIdPropName);
                }
            }
        }

        public DeviceModel DeviceModel
        {
            get
            {
                return _deviceModel;
            }

            set
            {
                if (this._deviceModel != value)
                {
                    this._deviceModel = value;
                }
            }
        }

        public ChangeNetworkIDViewModel(DeviceModel deviceModel)
        {
            this.DeviceModel = deviceModel;
        }

        #region IDataErrorInfo implementation

        string IDataErrorInfo.Error
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Only NetworkId has a rule, and any other column reads as valid. A failed rule sets
        /// IsValid to false, and nothing here sets it back to true.
        /// </summary>
        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                string error = null;

                switch (columnName)
                {
                    case ChangeNetworkIDViewModel.NetworkIdPropName:
                        LengthValidator networkIdValidator = new LengthValidator()
                        {
                            MaxLength = 25,
                            MinLength = 1,
                        };
                        // The length rule of 1 to 25 characters applies only while there is at
                        // least one text box; with only combo boxes the value is not checked.
                        error = _networkIdTextBoxes.Count > 0 && !networkIdValidator.Validate(_networkIDChanged) ? AppResource.AddDeviceNetworkIdCustomTextBoxValidationMessage : null;
                        break;
                }

                if (error != null)
                    IsValid = false;

                return error;
            }
        }

        #endregion

        #region Assign Command
        public System.Windows.Input.ICommand AssignCommand
        {
            get
            {
                if (this._assignCommand == null)
                {
                    // Created on first read and reused afterwards, so every binding gets the same
                    // command.
                    this._assignCommand = new RelayCommand((param) => Save(), null);
                }

                return this._assignCommand;
            }
        }

        /// <summary>
        /// All typed ids are checked before any id is written, so a rejection in the checking phase
        /// leaves every radio unchanged. Each rejection shows a message and ends the save with the
        /// dialog still open.
        /// </summary>
        private void Save()
        {
            this.Validate();
            if (this.IsValid)
            {
                if (_networkIdTextBoxes.Count > 0)
                {
                    // Becomes true when an access point gets a new id while other radios still
                    // share its old one.
                    bool newNetwork = false;
                    foreach (KeyValuePair<RadioModel, TextBox> kvp in _networkIdTextBoxes)
                    {
                        // Only changed ids are checked, but an unchanged box holding the same text
                        // still makes a changed one a duplicate in the next step.
                        if (kvp.Key.NetworkId != kvp.Value.Text.Trim())
                        {
                            // Two boxes with the same trimmed text fail; for example, two radios
                            // both typed as "Plant" give a count of 2.
                            if (_networkIdTextBoxes.Count(n => n.Value.Text.Trim() == kvp.Value.Text.Trim()) > 1)
                            {
                                CommonHelper.ShowMessage(string.Format(AppResource.ChangeNetworkIdNetworkIdDuplicateErrorMessage, kvp.Value.Text.Trim()));
                                return;
                            }
                            else if (CommonHelper.IsAccessPoint(kvp.Key.CurrentOperatingMode))
                            {
                                // An access point's new id must not be held by any other radio in
                                // the repository.
                                if (AppRepository.Instance.RadioDictionary.Values.Count(n => n != kvp.Key && n.NetworkId != null && n.NetworkId == kvp.Value.Text.Trim()) > 0)
                                {
                                    CommonHelper.ShowMessage(string.Format(AppResource.ChangeNetworkIdNetworkIdDuplicateErrorMessage, kvp.Value.Text.Trim()));
                                    return;
                                }
                                else if (kvp.Key.NetworkId != kvp.Value.Text.Trim())
                                {
                                    // Counts the radios on the access point's current id, itself
                                    // included; more than one means others are left on the old
                                    // network.
                                    newNetwork |= AppRepository.Instance.RadioDictionary.Values.Count(r => r.NetworkId == kvp.Key.NetworkId) > 1;
                                }

                            }
                            else if (CommonHelper.IsBridge(kvp.Key.CurrentOperatingMode))
                            {
                                // A bridge may reuse an id only when every radio already holding
                                // it is a bridge whose protocol can share its network, such as
                                // 802.11b with 802.11g.
                                List<string> identifiedPossibleProtocols = CommonHelper.GetPossibleProtocols(kvp.Key.CurrentProtocol.ProtocolName);
                                foreach (KeyValuePair<string, RadioModel> radioEntry in AppRepository.Instance.RadioDictionary)
                                {
                                    if (radioEntry.Value.NetworkId != null && radioEntry.Value.NetworkId == kvp.Value.Text.Trim())
                                    {
                                        if (CommonHelper.IsBridge(radioEntry.Value.CurrentOperatingMode) && identifiedPossibleProtocols.Contains(radioEntry.Value.CurrentProtocol.ProtocolName))
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            CommonHelper.ShowMessage(string.Format(AppResource.ChangeNetworkIdNetworkIdDuplicateErrorMessage, kvp.Value.Text.Trim()));
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The warning is asked once for all access points, and Cancel ends the save
                    // before any id is written.
                    if (newNetwork)
                    {
                        if (CommonHelper.ShowMessage(AppResource.ChangeNetworkIdNetworkIdChangeWarningMessage, MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                        {
                            return;
                        }
                    }
                }

                AppRepository.Instance.FloorPlanStatus = FloorPlanStatus.MODEL_PROP_CHANGED;
                foreach (KeyValuePair<RadioModel, TextBox> kvp in _networkIdTextBoxes)
                {
                    if (kvp.Key.NetworkId != kvp.Value.Text.Trim())
                    {
                        // Returns the typed id only while fewer radios than the device's maximum
                        // network size hold it, else null. For example, with a maximum of 4 and 4
                        // radios already on "Plant", the result is null and the save stops.
                        string networkId = CommonHelper.GetNetworkIdOfPossibleAccessPoint(kvp.Value.Text.Trim(), kvp.Key.Device.DeviceMetadata.MaxNetworkSize);

                        if (kvp.Value.Text.Trim() != kvp.Key.NetworkId)
                        {
                            if (networkId != null)
                            {
                                kvp.Key.NetworkId = networkId;
                            }
                            else
                            {
                                // Ids already written for earlier boxes in this loop stay written
                                // when the save stops here.
                                CommonHelper.ShowMessage(string.Format(AppResource.MaxNetworkSizeLimitReachedMessage, kvp.Value.Text.Trim(), kvp.Key.Device.DeviceMetadata.MaxNetworkSize));
                                return;
                            }
                        }
                    }
                }
                // Combo boxes are written after the text boxes, so a network's size counted here
                // already includes radios moved into it above.
                foreach (KeyValuePair<RadioModel, ComboBox> kvp in _networkIdComboBoxes)
                {
                    // Index 0 clears the radio's network id. Any later index picks the listed id,
                    // which goes through the same size check.
                    if (kvp.Value.SelectedIndex > 0)
                    {
                        string networkId = CommonHelper.GetNetworkIdOfPossibleAccessPoint(kvp.Value.SelectedItem.ToString(), kvp.Key.Device.DeviceMetadata.MaxNetworkSize);

                        if (kvp.Value.SelectedItem.ToString() != kvp.Key.NetworkId)
                        {
                            if (networkId != null)
                            {
                                kvp.Key.NetworkId = networkId;
                            }
                            else
                            {
                                CommonHelper.ShowMessage(string.Format(AppResource.MaxNetworkSizeLimitReachedMessage, kvp.Value.SelectedItem.ToString(), kvp.Key.Device.DeviceMetadata.MaxNetworkSize));
                                return;
                            }
                        }
                    }
                    else
                    {
                        kvp.Key.NetworkId = null;
                    }
                }
                this.Close();

            }
        }

        #endregion

        #region Cancel Command

        public Action OnCancel { get; set; }

        public System.Windows.Input.ICommand CancelCommand
        {
            get
            {
                if (this._cancelCommand == null)
                {
                    // Can always run, and closes the dialog without changing anything.
                    this._cancelCommand = new RelayCommand((param) => this.Close(), (param) => true);
                }

                return this._cancelCommand;
            }
        }

        /// <summary>
        /// Reaches the dialog through the main window's LocationMapControl, so the main window must
        /// be a MainWindow.
        /// </summary>
        private void Close()
        {
            (System.Windows.Application.Current.MainWindow as MainWindow).LocationMapControl.ChangeNetworkIdChildWindow.Close();
        }

        #endregion

        /// <summary>
        /// Public and never set in this class; validation and Save read them, keyed by radio, so
        /// they must be filled before either runs.
        /// </summary>
        public Dictionary<RadioModel, TextBox> _networkIdTextBoxes;
        public Dictionary<RadioModel, ComboBox> _networkIdComboBoxes;
    }
}
