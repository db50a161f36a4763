/*
 * Code-behind for the device properties dialog: it creates a DevicePropertiesViewModel from a
 * device and its available radios, subscribes to two of its events, and fills the radio and
 * accessory controls. Accessory choice runs as a chain: antenna, then indoor/outdoor, then surge
 * suppressor, then adapter and cable. Each step writes the pick into the view model's
 * DevicePropertiesSelectionData, runs AccessoriesCompatibilityHelper.Execute with a flow step, and
 * refills the combos further down from its DropDownStateDict. Combo and radio-button handlers are
 * detached while combos are refilled or selected in code, then reattached, so that filling in code
 * does not start the chain again. Changing the radio can prompt to save, then rebuilds the radio
 * fields with handlers detached and attaches them again afterwards.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TORTARIX.Helpers;
using TORTARIX.Repository;
using TORTARIX.Resources;
using TORTARIX.ViewModels;
using TORTARIX.Models;
using TORTARIX.Views.Common;
using System.Windows.Threading;
using BelmeLia.Wpf.Controls;
using System.ComponentModel;

#endregion
namespace TORTARIX.Views.Device
{
    public partial class DeviceProperties
    {
        private const string NameSpace = "TORTARIX.Views.Device";
        private const string ClassName = "DeviceProperties";
        /// <summary>
        /// Combo-type keys for the switch statements in FillCombo and ComboItemSelection; they
        /// differ from the DropDownStateDict keys such as "AntennaDropDown", which FillCombo maps
        /// them to.
        /// </summary>
        private const string ANTENNA_COMBO_NAME = "AntennaComboName";
        private const string SURGE_SUPPRESSOR_COMBO_NAME = "SurgeSuppressorComboName";
        private const string ADAPTER_COMBO_NAME = "AdapterComboName";
        private const string CABLE_COMBO_NAME = "CableComboName";
        /// <summary>
        /// Held for the whole body of FillCombo. Monitor locks are re-entrant, so when a FillCombo
        /// on the UI thread starts another FillCombo through a selection handler, the inner call
        /// proceeds instead of blocking.
        /// </summary>
        private object _syncLock = new object();
        /// <summary>
        /// Reset to false each time FillCombo refills the adapter combo, and set true once the user
        /// confirms leaving the recommended default adapter, so that warning shows at most once per
        /// refill.
        /// </summary>
        private bool _isDefaultAdapterMessageDisplayed;
        /// <summary>
        /// The same object as DataContext, cast once in the constructor and used by every handler
        /// below.
        /// </summary>
        private DevicePropertiesViewModel _devicePropertiesViewModel;

        #region Constructors

        /// <summary>
        /// Neither sets DataContext nor calls InitializeComponent, so _devicePropertiesViewModel
        /// stays null on this path; only the GPS handler checks for that.
        /// </summary>
        public DeviceProperties()
        {
        }

        public DeviceProperties(DeviceModel deviceModel, List<RadioModel> availableRadiosList)
        {
            // Set before InitializeComponent, so the XAML bindings resolve against this view model
            // once the controls are created.
            DataContext = new DevicePropertiesViewModel(deviceModel, availableRadiosList);
            _devicePropertiesViewModel = DataContext as DevicePropertiesViewModel;
            // The view model raises these two events later to resize the internal-antenna rows and
            // to rebuild the accessory controls; both handlers use named controls that
            // InitializeComponent creates.
            _devicePropertiesViewModel.SetInternalAntennaGainEvent += new SetInternalAntennaGain(SetInternalAntennaGain);
            _devicePropertiesViewModel.InitializeAntennaAccessoriesFieldsEvent += new InitializeAntennaAccessoriesFields(InitializeAntennaAccessoriesFields);
            
            InitializeComponent();

            // When the floor plan uses GPS, the coordinate control is preloaded from the device:
            // Item1 of the tuple goes to latitude and Item2 to longitude. The
            // IsInitialValueEntered flags are set before the degree values.
            if (AppRepository.Instance.CurrentFloorPlanModel.UseGpsCoordinate)
            {
                GPSCoordinateInputControl.LatitudeGPSDMS.IsInitialValueEntered = true;
                GPSCoordinateInputControl.LongitudeGPSDMS.IsInitialValueEntered = true;
                GPSCoordinateInputControl.DegreeLatitude = deviceModel.DeviceGPSCoordinate.Item1;
                GPSCoordinateInputControl.DegreeLongitude = deviceModel.DeviceGPSCoordinate.Item2;
            }
            // Attached after the preload, so the assignments above do not call the handler and do
            // not push values into the view model.
            GPSCoordinateInputControl.OnValueChanged += GPSCoordinateInputControl_OnValueChanged;
            // Runs last because it fills and wires the controls that InitializeComponent has just
            // created.
            InitializeFields();
        }

        #endregion

        /// <summary>
        /// On every change it copies both degree values to the view model's map-centre properties.
        /// The null check covers the parameterless constructor, where no view model exists.
        /// </summary>
        void GPSCoordinateInputControl_OnValueChanged()
        {
            if (_devicePropertiesViewModel != null)
            {
                _devicePropertiesViewModel.GpsCenterMapLatitude = GPSCoordinateInputControl.DegreeLatitude;
                _devicePropertiesViewModel.GpsCenterMapLongitude = GPSCoordinateInputControl.DegreeLongitude;
            }
        }

        #region Initialize fields
        /// <summary>
        /// Order matters here. The radio and accessory controls are filled while no change handlers
        /// are attached yet. Only then are the handlers registered, and HasChanges is cleared so
        /// the filling in code does not count as a pending edit.
        /// </summary>
        public void InitializeFields()
        {           
            InitilizeRadio();
            RegisterChangeEvent();
            _devicePropertiesViewModel.HasChanges = false;     
        }
       
        #endregion

        #region Protocol Based Input Selection Change Events
        /// <summary>
        /// Any change of operational mode makes the view model derive the network id again. The
        /// selected item itself is not passed on.
        /// </summary>
        private void OperationalModeValueComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            object item = comboBox.SelectedItem;
            _devicePropertiesViewModel.BindNetworkId();
        }      
        #endregion
        #region Accessories Events

        /// <summary>
        /// Rebuilds the wall-mounting-kit combo with a DefaultAccessoryItem placeholder at index 0,
        /// selected, followed by the compatible kits. The kit handler relies on index 0 always
        /// being the placeholder, because it treats SelectedIndex &gt; 0 as a real kit.
        /// </summary>
        private void RefreshWallMountingKitFields()
        {
            if(WallMountingKitPartDescriptionValueComboBox.Items!=null)
            {
                WallMountingKitPartDescriptionValueComboBox.Items.Clear();
            }
            WallMountingKitPartDescriptionValueComboBox.Items.Add(new DefaultAccessoryItem());
                WallMountingKitPartDescriptionValueComboBox.SelectedIndex = 0;
                WallMountingKitPartDescriptionValueComboBox.DisplayMemberPath = "Description";
            // With a null kit list the combo holds only the placeholder.
            if (_devicePropertiesViewModel.DeviceModel.DeviceMetadata.AccessoryCompatibilityModel.WallMountingKitList != null)
            {
                _devicePropertiesViewModel.DeviceModel.DeviceMetadata.AccessoryCompatibilityModel.WallMountingKitList.ForEach(a =>
                {
                    WallMountingKitPartDescriptionValueComboBox.Items.Add(a);
                });
                
            }
            
        }

        /// <summary>
        /// The device's saved kit is selected only when its MetadataModel object is among the combo
        /// items, checked with the item collection's Contains. Its name and part number are then
        /// mirrored into the two text blocks; otherwise the placeholder stays selected.
        /// </summary>
        private void SelectWallMountingKit()
        {
            if (_devicePropertiesViewModel.DeviceModel.WallMountingKit != null && WallMountingKitPartDescriptionValueComboBox.Items.Contains(_devicePropertiesViewModel.DeviceModel.WallMountingKit.MetadataModel) == true)
            {
                WallMountingKitPartDescriptionValueComboBox.SelectedItem = _devicePropertiesViewModel.DeviceModel.WallMountingKit.MetadataModel;
                WallMountingKitValueTextBlock.Text = _devicePropertiesViewModel.DeviceModel.WallMountingKit.MetadataModel.Name;
                WallMountingKitPartNumberValueTextBlock.Text = _devicePropertiesViewModel.DeviceModel.WallMountingKit.MetadataModel.PartNumber;
            }
        }

        /// <summary>
        /// Rebuilds the list first, so SelectWallMountingKit searches the fresh items.
        /// </summary>
        private void BindWallMountingKit()
        {
            RefreshWallMountingKitFields();
            if (_devicePropertiesViewModel.DeviceModel.DeviceMetadata.AccessoryCompatibilityModel.WallMountingKitList != null)
            {
                SelectWallMountingKit();
                
            }

        }

        /// <summary>
        /// Resets all five accessory combos to a disabled placeholder and clears both
        /// indoor/outdoor buttons. It then enables the wall-kit combo when kits exist. When the
        /// compatibility data lists radios, it builds fresh selection data, runs the Init step and
        /// fills the four antenna-chain combos. It runs from InitilizeRadio and also whenever the
        /// view model raises InitializeAntennaAccessoriesFieldsEvent.
        /// </summary>
        private void InitializeAntennaAccessoriesFields()
        {
            // Both buttons stay disabled and unchecked until an antenna selection reports that a
            // surge suppressor applies.
            InDoorRadioButton.IsEnabled = OutDoorRadioButton.IsEnabled = false;
            InDoorRadioButton.IsChecked = OutDoorRadioButton.IsChecked = false;

            SetComboDefaultState(AntennaPartDescriptionValueComboBox);
            SetComboDefaultState(SurgeSuppressorPartDescriptionValueComboBox);
            SetComboDefaultState(AdapterCablePartDescriptionValueComboBox);
            SetComboDefaultState(CablePartDescriptionValueComboBox);
            SetComboDefaultState(WallMountingKitPartDescriptionValueComboBox);
            // Without a compatibility model, or with an empty kit list, the wall-kit combo stays
            // disabled with only its placeholder from SetComboDefaultState.
            if ((_devicePropertiesViewModel.DeviceModel.DeviceMetadata.AccessoryCompatibilityModel != null) && (_devicePropertiesViewModel.DeviceModel.DeviceMetadata.AccessoryCompatibilityModel.WallMountingKitList != null))
            {
                if (_devicePropertiesViewModel.DeviceModel.DeviceMetadata.AccessoryCompatibilityModel.WallMountingKitList.Count > 0)
                {
                    BindWallMountingKit();
                    WallMountingKitPartDescriptionValueComboBox.IsEnabled = true;
                }
            }

            if ((_devicePropertiesViewModel.DeviceModel.DeviceMetadata.AccessoryCompatibilityModel != null) && (_devicePropertiesViewModel.DeviceModel.DeviceMetadata.AccessoryCompatibilityModel.Radios != null))
            {
                if (_devicePropertiesViewModel.DeviceModel.DeviceMetadata.AccessoryCompatibilityModel.Radios.Count > 0)
                {
                    // A new DevicePropertiesSelectionData replaces the previous one each time, so
                    // earlier accessory picks held in it are dropped. Its operating frequency is
                    // seeded from the view model.
                    _devicePropertiesViewModel.DevicePropertiesSelectionData = new DevicePropertiesSelectionData();
                    _devicePropertiesViewModel.DevicePropertiesSelectionData.OperatingFrequency = _devicePropertiesViewModel.OperatingFrequency;

                    // Accessory groups are keyed by the current radio's RadioId. If that id has no
                    // entry, AccessoryGroupModelList is left unset and Init runs without it.
                    if (_devicePropertiesViewModel.DeviceModel.DeviceMetadata.AccessoryCompatibilityModel.Radios.ContainsKey(_devicePropertiesViewModel.CurrentRadioModel.RadioMetadata.RadioId))
                    {
                        _devicePropertiesViewModel.DevicePropertiesSelectionData.AccessoryGroupModelList = _devicePropertiesViewModel.DeviceModel.DeviceMetadata.AccessoryCompatibilityModel.Radios[_devicePropertiesViewModel.CurrentRadioModel.RadioMetadata.RadioId];
                    }

                    // The Init step fills DropDownStateDict, which every FillCombo call below
                    // reads.
                    AccessoriesCompatibilityHelper.Execute(AccessoriesCompatibilityHelper.FlowStep.Init, _devicePropertiesViewModel.DevicePropertiesSelectionData);

                    // Each FillCombo selects index 0 of its combo and updates that accessory's
                    // name and part-number text blocks.
                    FillCombo(ANTENNA_COMBO_NAME, _devicePropertiesViewModel.DevicePropertiesSelectionData.DropDownStateDict);

                    FillCombo(SURGE_SUPPRESSOR_COMBO_NAME, _devicePropertiesViewModel.DevicePropertiesSelectionData.DropDownStateDict);

                    FillCombo(ADAPTER_COMBO_NAME, _devicePropertiesViewModel.DevicePropertiesSelectionData.DropDownStateDict);

                    FillCombo(CABLE_COMBO_NAME, _devicePropertiesViewModel.DevicePropertiesSelectionData.DropDownStateDict);
                }
            }
        }
        /// <summary>
        /// Acts only when the chosen protocol is a different object from PreviousProtocol. If the
        /// protocol is the radio's own current one, its saved operating frequency is kept;
        /// otherwise the protocol's first supported frequency is used. If that frequency differs
        /// from PreviousFrequency while an antenna is chosen (SelectedIndex &gt; 0), the user must
        /// confirm that accessories will be reset.
        /// </summary>
        private void ProtocolValueComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            // Closes the drop-down before any confirmation message box appears.
            comboBox.IsDropDownOpen = false;
            var protocolValue = ProtocolValueComboBox.SelectedItem as WirelessProtocol;
            if (!ReferenceEquals(_devicePropertiesViewModel.PreviousProtocol, protocolValue))
            {
                string frequencyValue;
                if (ReferenceEquals(_devicePropertiesViewModel.CurrentRadioModel.CurrentProtocol, protocolValue))
                {
                    frequencyValue = _devicePropertiesViewModel.CurrentRadioModel.OperatingFrequency;
                }   
                else
                {
                    frequencyValue = protocolValue.SupportedOperatingFrequency[0];
                }

                if (_devicePropertiesViewModel.PreviousFrequency != frequencyValue)
                {
                    if (AntennaPartDescriptionValueComboBox.SelectedIndex > 0)
                    {
                        // On Cancel the combo is set back to PreviousProtocol. That set raises
                        // this handler again with protocolValue equal to PreviousProtocol, so the
                        // reference check makes the nested call return without doing anything.
                        if (MessageBoxResult.OK == CommonHelper.ShowMessage(AppResource.DevicePropertiesAccessoriesResetMessage, MessageBoxButton.OKCancel))
                        {
                            _devicePropertiesViewModel.BindProtocolBasedRadioProperties(protocolValue, frequencyValue);
                        }
                        else
                        {
                            ProtocolValueComboBox.SelectedItem = _devicePropertiesViewModel.PreviousProtocol;
                        }
                    }
                    else
                    {
                        _devicePropertiesViewModel.BindProtocolBasedRadioProperties(protocolValue, frequencyValue);
                    }
                }
                else
                {
                    _devicePropertiesViewModel.BindProtocolBasedRadioProperties(protocolValue, frequencyValue);
                }
                // Read from the combo after any revert, so after a Cancel PreviousProtocol still
                // holds the old protocol.
                _devicePropertiesViewModel.PreviousProtocol = ProtocolValueComboBox.SelectedItem as WirelessProtocol;
            }
        }        
       
        /// <summary>
        /// PreservedPreviousFrequency captures the value before this change. The body runs only
        /// when the added and removed counts match, which is a swap from one item to another (1
        /// added, 1 removed); a first selection (1 added, 0 removed) or a clear (0 added, 1
        /// removed) is skipped.
        /// </summary>
        private void FrequencyValueComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _devicePropertiesViewModel.PreservedPreviousFrequency = _devicePropertiesViewModel.PreviousFrequency;
            if (e.AddedItems.Count == e.RemovedItems.Count)
            {
                // The combo items are KeyValuePair<string,string>, and the key is the frequency
                // value compared with PreviousFrequency.
                string frequencyValue = ((KeyValuePair<string,string>)FrequencyValueComboBox.SelectedItem).Key;
                if (_devicePropertiesViewModel.PreviousFrequency != frequencyValue)
                {
                    if (AntennaPartDescriptionValueComboBox.SelectedIndex > 0)
                    {
                        if (MessageBoxResult.OK == CommonHelper.ShowMessage(AppResource.DevicePropertiesAccessoriesResetMessage, MessageBoxButton.OKCancel))
                        {
                            _devicePropertiesViewModel.BindAccessoriesOnProtocolChange(frequencyValue);
                            _devicePropertiesViewModel.PreviousFrequency = frequencyValue;
                            _devicePropertiesViewModel.BindNetworkId();
                        }
                        else
                        {
                            // Restoring the removed item raises this handler again with that
                            // earlier item, and PreviousFrequency is left unchanged.
                            FrequencyValueComboBox.SelectedItem = e.RemovedItems[0];
                        }
                    }
                    else
                    {
                        _devicePropertiesViewModel.BindAccessoriesOnProtocolChange(frequencyValue);
                        _devicePropertiesViewModel.PreviousFrequency = frequencyValue;
                        _devicePropertiesViewModel.OperatingFrequency = frequencyValue;
                        _devicePropertiesViewModel.BindNetworkId();
                    }
                }
            }
            // Closes the drop-down in every case, including skipped first selections.
            ComboBox comboBox = sender as ComboBox;
            comboBox.IsDropDownOpen = false;
        }
        #endregion

        /// <summary>
        /// Attached to DataRateValueComboBox (see RegisterRadioPropChangeEvent). It shows the
        /// ReceiverSensitivity of the selected data-rate model as text, and only on a swap from one
        /// item to another, where the added and removed counts match.
        /// </summary>
        private void RxSensitivityValueComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {            
            if (e.AddedItems.Count == e.RemovedItems.Count)
            {
                ReceiverSensitivityModel receiverSensitivityModel = this.DataRateValueComboBox.SelectedItem as ReceiverSensitivityModel;
                 RxSensitivityValueTextBlock.Text = Convert.ToString(receiverSensitivityModel.ReceiverSensitivity);
            }
        }

        /// <summary>
        /// Antenna choice restarts the chain. The text blocks are updated, the antenna is recorded,
        /// and every downstream pick is cleared; WithSurgeSuppressor null means neither indoor nor
        /// outdoor is chosen yet. Then the AntennaSelected step runs.
        /// </summary>
        private void AntennaPartDescriptionValueComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboItemSelection(ANTENNA_COMBO_NAME, AntennaPartDescriptionValueComboBox.SelectedItem);
            _devicePropertiesViewModel.DevicePropertiesSelectionData.SelectedAntenna = AntennaPartDescriptionValueComboBox.SelectedItem;
            _devicePropertiesViewModel.DevicePropertiesSelectionData.SelectedAdapter = null;
            _devicePropertiesViewModel.DevicePropertiesSelectionData.SelectedCable = null;
            _devicePropertiesViewModel.DevicePropertiesSelectionData.SelectedSurgeSuppressor = null;
            _devicePropertiesViewModel.DevicePropertiesSelectionData.WithSurgeSuppressor = null;

            AccessoriesCompatibilityHelper.Execute(AccessoriesCompatibilityHelper.FlowStep.AntennaSelected, _devicePropertiesViewModel.DevicePropertiesSelectionData);

            // Clearing IsChecked raises Unchecked, not Checked, so the indoor/outdoor handler,
            // which listens only to Checked, is not called here.
            OutDoorRadioButton.IsChecked = InDoorRadioButton.IsChecked = false;

            // When a surge suppressor applies, the user must choose indoor or outdoor next.
            // Otherwise the InOutDoor step runs at once, with WithSurgeSuppressor still null.
            if (_devicePropertiesViewModel.DevicePropertiesSelectionData.HasSurgeSuppressor)
            {
                InDoorRadioButton.IsEnabled = true;
                OutDoorRadioButton.IsEnabled = true;
            }
            else
            {
                InDoorRadioButton.IsEnabled = OutDoorRadioButton.IsEnabled = false;
                AccessoriesCompatibilityHelper.Execute(AccessoriesCompatibilityHelper.FlowStep.InOutDoorAntennaSelection, _devicePropertiesViewModel.DevicePropertiesSelectionData);
            }

            // Detached so the SelectedIndex = 0 set by each FillCombo and the default-adapter
            // selection do not call the surge, adapter and cable handlers. They are reattached at
            // the end.
            DeRegisterComboRadioChangeHandlerEvent();

            FillCombo(SURGE_SUPPRESSOR_COMBO_NAME, _devicePropertiesViewModel.DevicePropertiesSelectionData.DropDownStateDict);

            FillCombo(ADAPTER_COMBO_NAME, _devicePropertiesViewModel.DevicePropertiesSelectionData.DropDownStateDict);

            FillCombo(CABLE_COMBO_NAME, _devicePropertiesViewModel.DevicePropertiesSelectionData.DropDownStateDict);

            SetDefaultAdapter(_devicePropertiesViewModel.DevicePropertiesSelectionData);

            RegisterComboRadioChangeHandlerEvent();
        }

        /// <summary>
        /// Despite its name, this handler is attached only to the Checked events of both buttons.
        /// Outdoor sets WithSurgeSuppressor to true and indoor sets it to false, and downstream
        /// picks are cleared before the InOutDoor step runs.
        /// </summary>
        private void InOutDoorRadioButton_CheckedUnchecked(object sender, RoutedEventArgs e)
        {
            DeRegisterComboRadioChangeHandlerEvent();

            _devicePropertiesViewModel.DevicePropertiesSelectionData.SelectedSurgeSuppressor = null;
            _devicePropertiesViewModel.DevicePropertiesSelectionData.SelectedAdapter = null;
            _devicePropertiesViewModel.DevicePropertiesSelectionData.SelectedCable = null;

            if (OutDoorRadioButton.IsChecked == true)
            {
                _devicePropertiesViewModel.DevicePropertiesSelectionData.WithSurgeSuppressor = true;

                AccessoriesCompatibilityHelper.Execute(AccessoriesCompatibilityHelper.FlowStep.InOutDoorAntennaSelection, _devicePropertiesViewModel.DevicePropertiesSelectionData);
            }
            else if (InDoorRadioButton.IsChecked == true)
            {
                _devicePropertiesViewModel.DevicePropertiesSelectionData.WithSurgeSuppressor = false;

                AccessoriesCompatibilityHelper.Execute(AccessoriesCompatibilityHelper.FlowStep.InOutDoorAntennaSelection, _devicePropertiesViewModel.DevicePropertiesSelectionData);
            }

            // When neither button is checked, no step runs, and the combos are refilled from the
            // DropDownStateDict as the last step left it.
            FillCombo(SURGE_SUPPRESSOR_COMBO_NAME, _devicePropertiesViewModel.DevicePropertiesSelectionData.DropDownStateDict);

            FillCombo(ADAPTER_COMBO_NAME, _devicePropertiesViewModel.DevicePropertiesSelectionData.DropDownStateDict);

            FillCombo(CABLE_COMBO_NAME, _devicePropertiesViewModel.DevicePropertiesSelectionData.DropDownStateDict);

            SetDefaultAdapter(_devicePropertiesViewModel.DevicePropertiesSelectionData);

            RegisterComboRadioChangeHandlerEvent();
        }

        /// <summary>
        /// Records the cable and asks the helper whether this cable forces an adapter. If it does,
        /// that adapter is selected in code and its text blocks are updated.
        /// </summary>
        private void CablePartDescriptionValueComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboItemSelection(CABLE_COMBO_NAME, CablePartDescriptionValueComboBox.SelectedItem);
            _devicePropertiesViewModel.DevicePropertiesSelectionData.SelectedCable = CablePartDescriptionValueComboBox.SelectedItem;
            AdapterMetadataModel cableDependentAdapterModel = AccessoriesCompatibilityHelper.GetCableDependentAdapter(_devicePropertiesViewModel.DevicePropertiesSelectionData);
            if (cableDependentAdapterModel != null)
            {
                // The adapter handler is detached for this set. When HasCableAdapterDependency
                // holds, that handler moves the cable combo back to its first item, which would
                // undo the cable the user just picked.
                AdapterCablePartDescriptionValueComboBox.SelectionChanged -= AdapterCablePartDescriptionValueComboBox_SelectionChanged;

                AdapterCablePartDescriptionValueComboBox.SelectedItem = cableDependentAdapterModel;

                ComboItemSelection(ADAPTER_COMBO_NAME, cableDependentAdapterModel);

                AdapterCablePartDescriptionValueComboBox.SelectionChanged += AdapterCablePartDescriptionValueComboBox_SelectionChanged;
            }
        }

        /// <summary>
        /// Records the surge suppressor and runs the SurgeSuppressorSelection step. It then refills
        /// only the adapter and cable combos, with handlers detached; unlike the antenna and
        /// indoor/outdoor paths, it does not apply a default adapter.
        /// </summary>
        private void SurgeSuppressorPartDescriptionValueComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboItemSelection(SURGE_SUPPRESSOR_COMBO_NAME, SurgeSuppressorPartDescriptionValueComboBox.SelectedItem);
            _devicePropertiesViewModel.DevicePropertiesSelectionData.SelectedSurgeSuppressor = SurgeSuppressorPartDescriptionValueComboBox.SelectedItem;

            AccessoriesCompatibilityHelper.Execute(AccessoriesCompatibilityHelper.FlowStep.SurgeSuppressorSelection, _devicePropertiesViewModel.DevicePropertiesSelectionData);

            DeRegisterComboRadioChangeHandlerEvent();

            FillCombo(ADAPTER_COMBO_NAME, _devicePropertiesViewModel.DevicePropertiesSelectionData.DropDownStateDict);

            FillCombo(CABLE_COMBO_NAME, _devicePropertiesViewModel.DevicePropertiesSelectionData.DropDownStateDict);

            RegisterComboRadioChangeHandlerEvent();
        }

        private void AdapterCablePartDescriptionValueComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When exactly one item was removed (a swap from an earlier adapter), that item is
            // passed on. SetMessageForDefaultAdapterChange can then warn if the user is leaving
            // the recommended default adapter.
            if (e.RemovedItems != null && e.RemovedItems.Count == 1)
            {
                object previousItem = e.RemovedItems[0];
                ComboItemSelection(ADAPTER_COMBO_NAME, AdapterCablePartDescriptionValueComboBox.SelectedItem, true, previousItem);
            }
            else
            {
                ComboItemSelection(ADAPTER_COMBO_NAME, AdapterCablePartDescriptionValueComboBox.SelectedItem);
            }
            bool hasCableAdapterDependency = AccessoriesCompatibilityHelper.HasCableAdapterDependency(_devicePropertiesViewModel.DevicePropertiesSelectionData);

            // With a cable–adapter dependency, the cable combo is moved to its first item and its
            // text blocks are refreshed. The cable handler is detached during this, so it does not
            // in turn select a cable-dependent adapter.
            if (hasCableAdapterDependency && CablePartDescriptionValueComboBox.Items != null && CablePartDescriptionValueComboBox.Items.Count > 0)  
            {
                CablePartDescriptionValueComboBox.SelectionChanged -= CablePartDescriptionValueComboBox_SelectionChanged;

                CablePartDescriptionValueComboBox.SelectedIndex = 0;

                ComboItemSelection(CABLE_COMBO_NAME, CablePartDescriptionValueComboBox.SelectedItem);

                CablePartDescriptionValueComboBox.SelectionChanged += CablePartDescriptionValueComboBox_SelectionChanged;
            }
        }

        /// <summary>
        /// Index 0 is the placeholder added by RefreshWallMountingKitFields or
        /// SetComboDefaultState, so only higher indices show a kit name and part number; index 0
        /// clears both.
        /// </summary>
        private void WallMountingKitPartDescriptionValueComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if (WallMountingKitPartDescriptionValueComboBox.SelectedIndex > 0)
            {
                WallMountingKitValueTextBlock.Text = (WallMountingKitPartDescriptionValueComboBox.SelectedItem as WallMountingKitMetadataModel).Name;
                WallMountingKitPartNumberValueTextBlock.Text = (WallMountingKitPartDescriptionValueComboBox.SelectedItem as WallMountingKitMetadataModel).PartNumber;
            }
            else
            {
                WallMountingKitValueTextBlock.Text = "";
                WallMountingKitPartNumberValueTextBlock.Text = "";
            }
        }

        #region Radio Events

        /// <summary>
        /// If the current radio has unsaved changes, it asks Yes/No/Cancel. Yes saves and switches
        /// only if Save(false) succeeds. No switches and discards the changes. Cancel, or a failed
        /// save, puts the previous radio back in the list.
        /// </summary>
        private void RadioListComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_devicePropertiesViewModel.HasRadioChanges())
            {
                MessageBoxResult result = CommonHelper.ShowMessageBox(AppResource.DevicePropertiesRadioOrAccessoriesChangesMessage, MessageBoxButton.YesNoCancel);
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (_devicePropertiesViewModel.Save(false))
                        {
                            PrepareForChangeRadio();
                        }
                        else
                        {
                            // The handler is detached while the old radio is reselected, so
                            // restoring the list selection does not prompt again.
                            RadioListComboBox.SelectionChanged -= RadioListComboBox_SelectionChanged;
                            RadioListComboBox.SelectedItem = _devicePropertiesViewModel.CurrentRadioModel.RadioMetadata;
                            RadioListComboBox.SelectionChanged += RadioListComboBox_SelectionChanged;
                        }
                        break;
                    case MessageBoxResult.No:
                        PrepareForChangeRadio();
                        break;
                    case MessageBoxResult.Cancel:
                        RadioListComboBox.SelectionChanged -= RadioListComboBox_SelectionChanged;
                        RadioListComboBox.SelectedItem = _devicePropertiesViewModel.CurrentRadioModel.RadioMetadata;
                        RadioListComboBox.SelectionChanged += RadioListComboBox_SelectionChanged;
                        break;
                }
            }
            else
            {
                PrepareForChangeRadio();
            }
            // Cleared after every branch, including Cancel and a failed save.
            _devicePropertiesViewModel.HasChanges = false;
        }
        #endregion
       #region Private Methods

        /// <summary>
        /// The view model refreshes its radio fields first. The accessory controls are then rebuilt
        /// from that radio, and only after that are the radio's saved accessories replayed into
        /// them.
        /// </summary>
        private void InitilizeRadio()
        {
            _devicePropertiesViewModel.RadioPropertiesFields();
            InitializeAntennaAccessoriesFields();
            RestoreAccessoryViewState();
        }
        private void RegisterChangeEvent()
        {
            // Attaches the radio-list handler, then all radio-property and accessory handlers.
            RadioListComboBox.SelectionChanged += new SelectionChangedEventHandler(RadioListComboBox_SelectionChanged);           
            RegisterRadioPropChangeEvent();
        }

        private void RegisterRadioPropChangeEvent()
        {
            
            FrequencyValueComboBox.SelectionChanged += new SelectionChangedEventHandler(FrequencyValueComboBox_SelectionChanged);
            ProtocolValueComboBox.SelectionChanged += new SelectionChangedEventHandler(ProtocolValueComboBox_SelectionChanged);
            OperationalModeValueComboBox.SelectionChanged += new SelectionChangedEventHandler(OperationalModeValueComboBox_SelectionChanged);
            DataRateValueComboBox.SelectionChanged += new SelectionChangedEventHandler(RxSensitivityValueComboBox_SelectionChanged);
            RegisterComboRadioChangeHandlerEvent();
        }

        /// <summary>
        /// The indoor/outdoor buttons listen only to Checked, so unchecking one button alone does
        /// not call the handler.
        /// </summary>
        private void RegisterComboRadioChangeHandlerEvent()
        {
            AntennaPartDescriptionValueComboBox.SelectionChanged += new SelectionChangedEventHandler(AntennaPartDescriptionValueComboBox_SelectionChanged);
            CablePartDescriptionValueComboBox.SelectionChanged += new SelectionChangedEventHandler(CablePartDescriptionValueComboBox_SelectionChanged);
            SurgeSuppressorPartDescriptionValueComboBox.SelectionChanged += new SelectionChangedEventHandler(SurgeSuppressorPartDescriptionValueComboBox_SelectionChanged);
            AdapterCablePartDescriptionValueComboBox.SelectionChanged += new SelectionChangedEventHandler(AdapterCablePartDescriptionValueComboBox_SelectionChanged);
            InDoorRadioButton.Checked += new RoutedEventHandler(InOutDoorRadioButton_CheckedUnchecked);
            OutDoorRadioButton.Checked += new RoutedEventHandler(InOutDoorRadioButton_CheckedUnchecked);
            WallMountingKitPartDescriptionValueComboBox.SelectionChanged += WallMountingKitPartDescriptionValueComboBox_SelectionChanged;
        }

        /// <summary>
        /// Removing with a new delegate instance works because delegate equality compares the
        /// target and method. This mirrors RegisterRadioPropChangeEvent.
        /// </summary>
        private void DeRegisterRadioPropChangeEvent()
        {
            
            FrequencyValueComboBox.SelectionChanged -= new SelectionChangedEventHandler(FrequencyValueComboBox_SelectionChanged);
            ProtocolValueComboBox.SelectionChanged -= new SelectionChangedEventHandler(ProtocolValueComboBox_SelectionChanged);
            OperationalModeValueComboBox.SelectionChanged -= new SelectionChangedEventHandler(OperationalModeValueComboBox_SelectionChanged);
            DataRateValueComboBox.SelectionChanged -= new SelectionChangedEventHandler(RxSensitivityValueComboBox_SelectionChanged);
            DeRegisterComboRadioChangeHandlerEvent();
        }

        private void DeRegisterComboRadioChangeHandlerEvent()
        {
            AntennaPartDescriptionValueComboBox.SelectionChanged -= AntennaPartDescriptionValueComboBox_SelectionChanged;
            CablePartDescriptionValueComboBox.SelectionChanged -= CablePartDescriptionValueComboBox_SelectionChanged;
            SurgeSuppressorPartDescriptionValueComboBox.SelectionChanged -= SurgeSuppressorPartDescriptionValueComboBox_SelectionChanged;
            AdapterCablePartDescriptionValueComboBox.SelectionChanged -= AdapterCablePartDescriptionValueComboBox_SelectionChanged;
            InDoorRadioButton.Checked -= InOutDoorRadioButton_CheckedUnchecked;
            OutDoorRadioButton.Checked -= InOutDoorRadioButton_CheckedUnchecked;
        }

        /// <summary>
        /// Raised by the view model. It toggles rows 14 and 15 of RadioPropertiesGrid, so these
        /// indices must follow the row layout in the XAML. With an included antenna, row 14 is 1
        /// pixel, row 15 sizes to content, and the gain is shown followed by the DBIKey unit text;
        /// otherwise both rows collapse to 0 pixels and the text is cleared.
        /// </summary>
        private void SetInternalAntennaGain(RadioModel radioModel)
        {
            if (radioModel.RadioMetadata.HasAntennaIncluded)
            {
                //Visiblie True
                this.RadioPropertiesGrid.RowDefinitions[14].Height = new GridLength(1);
                this.RadioPropertiesGrid.RowDefinitions[15].Height = System.Windows.GridLength.Auto;
                this.InternalAntennaGainValueTextBlock.Text = string.Format("{0} {1}", radioModel.RadioMetadata.IncludedAntennaGain, AppResource.DBIKey);
            }
            else
            {
                //Visible False
                this.RadioPropertiesGrid.RowDefinitions[14].Height = new GridLength(0, GridUnitType.Pixel);
                this.RadioPropertiesGrid.RowDefinitions[15].Height = new GridLength(0, GridUnitType.Pixel);
                this.InternalAntennaGainValueTextBlock.Text = string.Empty;
            }
        }

        /// <summary>
        /// Looks up the radio model for the device and the RadioId selected in the list, and resets
        /// NetworkId. The radio-property and accessory handlers are detached while InitilizeRadio
        /// rebuilds and sets controls in code, and reattached after the tab visibility is updated.
        /// </summary>
        private void PrepareForChangeRadio()
        {
            _devicePropertiesViewModel.CurrentRadioModel = AppRepository.Instance.RadioDictionary.TryGetValue(CommonHelper.GetRadioKey(_devicePropertiesViewModel.DeviceModel, (RadioListComboBox.SelectedItem as RadioMetadataModel).RadioId));
            _devicePropertiesViewModel.NetworkId = null;
            DeRegisterRadioPropChangeEvent();         
            InitilizeRadio();          
            _devicePropertiesViewModel.SetTabVisibility();
            RegisterRadioPropChangeEvent();
        }

        /// <summary>
        /// Replays the radio's saved accessories through the same flow steps a user would trigger:
        /// antenna, then indoor or outdoor, and for outdoor the saved surge suppressor. Both shown
        /// callers run it while the combo and radio-button handlers are not attached, so setting
        /// IsChecked and SelectedItem here does not start the handler chain.
        /// </summary>
        private void RestoreAccessoryViewState()
        {
            if (_devicePropertiesViewModel.CurrentRadioModel.Antenna != null)
            {
                AntennaPartDescriptionValueComboBox.SelectedItem = _devicePropertiesViewModel.CurrentRadioModel.Antenna.MetadataModel;
                ComboItemSelection(ANTENNA_COMBO_NAME, _devicePropertiesViewModel.CurrentRadioModel.Antenna.MetadataModel);

                _devicePropertiesViewModel.DevicePropertiesSelectionData.SelectedAntenna = _devicePropertiesViewModel.CurrentRadioModel.Antenna.MetadataModel;

                AccessoriesCompatibilityHelper.Execute(AccessoriesCompatibilityHelper.FlowStep.AntennaSelected, _devicePropertiesViewModel.DevicePropertiesSelectionData);

                if (_devicePropertiesViewModel.DevicePropertiesSelectionData.HasSurgeSuppressor)
                {
                    InDoorRadioButton.IsEnabled = OutDoorRadioButton.IsEnabled = true;

                    // A saved surge suppressor means the outdoor path. WithSurgeSuppressor is set
                    // to true and the InOutDoor step runs before the saved suppressor is recorded,
                    // in the same order as the user path.
                    if (_devicePropertiesViewModel.CurrentRadioModel.SurgeSuppressor != null)
                    {
                        _devicePropertiesViewModel.DevicePropertiesSelectionData.WithSurgeSuppressor = true;

                        OutDoorRadioButton.IsChecked = true;

                        AccessoriesCompatibilityHelper.Execute(AccessoriesCompatibilityHelper.FlowStep.InOutDoorAntennaSelection, _devicePropertiesViewModel.DevicePropertiesSelectionData);

                        _devicePropertiesViewModel.DevicePropertiesSelectionData.SelectedSurgeSuppressor = _devicePropertiesViewModel.CurrentRadioModel.SurgeSuppressor.MetadataModel;

                        AccessoriesCompatibilityHelper.Execute(AccessoriesCompatibilityHelper.FlowStep.SurgeSuppressorSelection, _devicePropertiesViewModel.DevicePropertiesSelectionData);
                    }
                    else
                    {
                        // With no saved surge suppressor, indoor is chosen and the InOutDoor step
                        // runs with WithSurgeSuppressor false.
                        InDoorRadioButton.IsChecked = true;

                        _devicePropertiesViewModel.DevicePropertiesSelectionData.WithSurgeSuppressor = false;

                        AccessoriesCompatibilityHelper.Execute(AccessoriesCompatibilityHelper.FlowStep.InOutDoorAntennaSelection, _devicePropertiesViewModel.DevicePropertiesSelectionData);
                    }
                }

                // The combos are refilled from the replayed state, and each one first selects
                // index 0. The saved items are then selected with isComboEvent false, so
                // ComboItemSelection also sets SelectedItem when the item is present.
                FillCombo(SURGE_SUPPRESSOR_COMBO_NAME, _devicePropertiesViewModel.DevicePropertiesSelectionData.DropDownStateDict);

                FillCombo(ADAPTER_COMBO_NAME, _devicePropertiesViewModel.DevicePropertiesSelectionData.DropDownStateDict);

                FillCombo(CABLE_COMBO_NAME, _devicePropertiesViewModel.DevicePropertiesSelectionData.DropDownStateDict);

                if (_devicePropertiesViewModel.CurrentRadioModel.SurgeSuppressor != null)
                {
                    ComboItemSelection(SURGE_SUPPRESSOR_COMBO_NAME, _devicePropertiesViewModel.CurrentRadioModel.SurgeSuppressor.MetadataModel, false);
                }

                if (_devicePropertiesViewModel.CurrentRadioModel.Adapter != null)
                {
                    ComboItemSelection(ADAPTER_COMBO_NAME, _devicePropertiesViewModel.CurrentRadioModel.Adapter.MetadataModel, false);
                }

                if (_devicePropertiesViewModel.CurrentRadioModel.Cable != null)
                {
                    ComboItemSelection(CABLE_COMBO_NAME, _devicePropertiesViewModel.CurrentRadioModel.Cable.MetadataModel, false);
                }
            }
            else
            {
                // Without a saved antenna, only a saved cable is restored, and only if it is among
                // the cable combo's current items.
                if (_devicePropertiesViewModel.CurrentRadioModel.Cable != null)
                {
                    ComboItemSelection(CABLE_COMBO_NAME, _devicePropertiesViewModel.CurrentRadioModel.Cable.MetadataModel, false);
                }
            }
        }

        /// <summary>
        /// Maps the combo type to its control and its DropDownStateDict key. It clears the items
        /// and, when a state entry exists, copies IsEnable, loads the items, selects index 0 and
        /// updates the text blocks. For example, for CABLE_COMBO_NAME, where "CableDropDown" holds
        /// three items and IsEnable is false, the cable combo shows three items with the first
        /// selected and stays disabled.
        /// </summary>
        private void FillCombo(string type, Dictionary<string, AccessoryDropDownStateModel> stateModels)
        {
            lock (_syncLock)
            {
                ComboBox comboBox = null;
                AccessoryDropDownStateModel stateModel = null;
                string memberPath = string.Empty;

                switch (type)
                {
                    case ANTENNA_COMBO_NAME:
                        {
                            comboBox = this.AntennaPartDescriptionValueComboBox;
                            memberPath = "Description";

                            if (stateModels.ContainsKey("AntennaDropDown"))
                            {
                                stateModel = stateModels["AntennaDropDown"];
                            }
                        }
                        break;
                    case SURGE_SUPPRESSOR_COMBO_NAME:
                        {
                            comboBox = this.SurgeSuppressorPartDescriptionValueComboBox;
                            memberPath = "Description";

                            if (stateModels.ContainsKey("SurgeSuppressorDropDown"))
                            {
                                stateModel = stateModels["SurgeSuppressorDropDown"];
                            }
                        }
                        break;
                    case ADAPTER_COMBO_NAME:
                        // Each refill of the adapter combo allows the default-adapter warning to
                        // appear once more.
                        _isDefaultAdapterMessageDisplayed = false;
                        comboBox = this.AdapterCablePartDescriptionValueComboBox;
                        memberPath = "Description";
                        if (stateModels.ContainsKey("AdapterDropDown"))
                        {
                            stateModel = stateModels["AdapterDropDown"];
                        }
                        break;
                    case CABLE_COMBO_NAME:
                        {
                            comboBox = this.CablePartDescriptionValueComboBox;
                            memberPath = "Description";

                            if (stateModels.ContainsKey("CableDropDown"))
                            {
                                stateModel = stateModels["CableDropDown"];
                            }
                        }
                        break;
                }
                if (comboBox != null)
                {
                    if (comboBox.Items != null)
                    {
                        comboBox.Items.Clear();
                    }
                    // With no state entry for the key, the combo is left empty after the Clear,
                    // and its IsEnabled is unchanged.
                    if (stateModel != null)
                    {
                        comboBox.IsEnabled = stateModel.IsEnable;
                        comboBox.DisplayMemberPath = memberPath;

                        stateModel.Items.ForEach(item =>
                        {
                            comboBox.Items.Add(item);
                        });
                        comboBox.SelectedIndex = 0;
                        ComboItemSelection(type, comboBox.SelectedItem);
                    }
                }
            }            
        }

        /// <summary>
        /// Shows the name and part number of the item for the given combo type. Anything not of the
        /// expected metadata type, such as the DefaultAccessoryItem placeholder or null, clears
        /// both text blocks. Adapter items go through SetMessageForDefaultAdapterChange so it can
        /// warn first.
        /// </summary>
        private void ComboItemSelection(string comboType, object item, bool isComboEvent = true, object previousItem = null)
        {
            ComboBox comboBox = null;
            switch (comboType)
            {
                case ANTENNA_COMBO_NAME:
                    {
                        if (item is AntennaMetadataModel)
                        {
                            AntennaValueTextBlock.Text = (item as AntennaMetadataModel).Name;
                            AntennaPartNumberValueTextBlock.Text = (item as AntennaMetadataModel).PartNumber;
                        }
                        else
                        {
                            AntennaValueTextBlock.Text = string.Empty;
                            AntennaPartNumberValueTextBlock.Text = string.Empty;
                        }
                        comboBox = this.AntennaPartDescriptionValueComboBox;
                    }
                    break;

                case SURGE_SUPPRESSOR_COMBO_NAME:
                    {
                        if (item is SurgeSuppressorMetadataModel)
                        {
                            SurgeSuppresorVlaueTextBlock.Text = (item as SurgeSuppressorMetadataModel).Name;
                            SurgeSuppresorPartNumberValueTextBlock.Text = (item as SurgeSuppressorMetadataModel).PartNumber;
                        }
                        else
                        {
                            SurgeSuppresorVlaueTextBlock.Text = string.Empty;
                            SurgeSuppresorPartNumberValueTextBlock.Text = string.Empty;
                        }
                        comboBox = this.SurgeSuppressorPartDescriptionValueComboBox;
                    }
                    break;

                case ADAPTER_COMBO_NAME:
                    {
                        if (item is AdapterMetadataModel)
                        {
                            SetMessageForDefaultAdapterChange(previousItem, (item as AdapterMetadataModel).Name, (item as AdapterMetadataModel).PartNumber);                            
                        }
                        else
                        {
                            SetMessageForDefaultAdapterChange(previousItem, string.Empty, string.Empty);
                        }
                        comboBox = this.AdapterCablePartDescriptionValueComboBox;
                    }
                    break;

                case CABLE_COMBO_NAME:
                    {
                        if (item is CableMetadataModel)
                        {
                            CableValueTextBlock.Text = (item as CableMetadataModel).Name;
                            CablePartNumberValueTextBlock.Text = (item as CableMetadataModel).PartNumber;
                        }
                        else
                        {
                            CableValueTextBlock.Text = string.Empty;
                            CablePartNumberValueTextBlock.Text = string.Empty;
                        }
                        comboBox = this.CablePartDescriptionValueComboBox;
                    }
                    break;
            }
            if (comboBox != null)
            {
                // Handlers pass true because the combo already holds the selection. The restore
                // path passes false so the item is also selected here, but only if the combo holds
                // it.
                if (!isComboEvent)
                {
                    if (comboBox.Items.Contains(item))
                    {
                        comboBox.SelectedItem = item;
                    }
                }                
            }
        }

        /// <summary>
        /// Warns when the user moves away from the recommended default adapter. The flow model is
        /// the with-surge one only when WithSurgeSuppressor is true; null and false both use the
        /// without-surge flow. The warning needs the previous item to be that flow's
        /// DefaultAdapter, compared with == against an object-typed value, and no warning yet since
        /// the last adapter refill.
        /// </summary>
        private void SetMessageForDefaultAdapterChange(object previousItem, string nameString, string partNumberString)
        {
            if (previousItem is AdapterMetadataModel)
            {
                SurgeProtectionFlowModel surgeProtectionFlowModel;
                if (_devicePropertiesViewModel.DevicePropertiesSelectionData.WithSurgeSuppressor == true)
                {
                    surgeProtectionFlowModel = _devicePropertiesViewModel.DevicePropertiesSelectionData.AccessoryGroupModel.WithSurgeProtectionFlow;
                }
                else
                {
                    surgeProtectionFlowModel = _devicePropertiesViewModel.DevicePropertiesSelectionData.AccessoryGroupModel.WithoutSurgeProtectionFlow;
                }
                if (surgeProtectionFlowModel != null && surgeProtectionFlowModel.DefaultAdapter == previousItem && !_isDefaultAdapterMessageDisplayed)
                {
                   
                    if (MessageBoxResult.Cancel == CommonHelper.ShowMessage(AppResource.RecommendedDefaultAdapterMessage, MessageBoxButton.OKCancel))
                    {
                        // On Cancel the combo goes back to the default. That raises the adapter
                        // handler again, with the chosen adapter now as the removed item; since
                        // that is not the default, the else branch then shows the default's name
                        // and part number.
                        AdapterCablePartDescriptionValueComboBox.SelectedItem = previousItem;
                    }
                    else
                    {
                        AdapterCableValueTextBlock.Text = nameString;
                        AdapterCablePartNumberValueTextBlock.Text = partNumberString;
                        _isDefaultAdapterMessageDisplayed = true;
                    }
                }
                else
                {
                    AdapterCableValueTextBlock.Text = nameString;
                    AdapterCablePartNumberValueTextBlock.Text = partNumberString;
                }
            }
            else
            {
                AdapterCableValueTextBlock.Text = nameString;
                AdapterCablePartNumberValueTextBlock.Text = partNumberString;
            }
            // Runs on every path, so the adapter drop-down is closed after a warning or a plain
            // update.
            AdapterCablePartDescriptionValueComboBox.IsDropDownOpen = false;
        }

        /// <summary>
        /// Asks the helper for the default adapter and selects it only if the adapter combo holds
        /// it. Callers run this with the handlers detached, and ComboItemSelection is called with
        /// no previous item, so applying the default never raises the default-adapter warning.
        /// </summary>
        private void SetDefaultAdapter(DevicePropertiesSelectionData model)
        {
            AdapterMetadataModel defaultAdapterModel = AccessoriesCompatibilityHelper.GetDefaultAdapter(model);
            if (defaultAdapterModel != null && AdapterCablePartDescriptionValueComboBox.Items.Contains(defaultAdapterModel))
            {
                AdapterCablePartDescriptionValueComboBox.SelectedItem = defaultAdapterModel;
                ComboItemSelection(ADAPTER_COMBO_NAME, defaultAdapterModel);
            }
        }

        /// <summary>
        /// Leaves the combo with a single DefaultAccessoryItem placeholder, selected at index 0 and
        /// disabled. It stays so until FillCombo loads it or, for the wall-kit combo, until it is
        /// enabled in InitializeAntennaAccessoriesFields.
        /// </summary>
        private void SetComboDefaultState(ComboBox combo)
        {
            combo.Items.Clear();
            combo.Items.Add(new DefaultAccessoryItem());
            combo.SelectedIndex = 0;
            combo.IsEnabled = false;
            combo.DisplayMemberPath = "Description";
        }        
        #endregion    
    }
}
