/*
 * Builds one row of the network-ID grid at run time for each radio in the device metadata. Each
 * row pairs a label with either a free-text box or a drop-down, and each editor is registered in
 * the view model's dictionaries under its radio model. SetNetworkIdSource reads both the device
 * model from the second constructor and a ChangeNetworkIDViewModel in DataContext, so both must be
 * in place before it runs. Editing any editor enables AssignButton.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using TORTARIX.Helpers;
using TORTARIX.Models;
using TORTARIX.Repository;
using TORTARIX.Resources;
using TORTARIX.ViewModels;

namespace TORTARIX.Views.Device
{
    public partial class ChangeNetworkId
    {

        /// <summary>
        /// Set only by the parameterised constructor, and SetNetworkIdSource dereferences it, so a
        /// view built with the parameterless constructor leaves it null.
        /// </summary>
        DeviceModel _deviceModel;
        public ChangeNetworkId()
        {
            this.InitializeComponent();
        }

        public ChangeNetworkId(DeviceModel deviceModel) {
            this.InitializeComponent();
            this._deviceModel = deviceModel;
        }

        public void SetNetworkIdSource() {
            
            ChangeNetworkIDViewModel vm = (this.DataContext as ChangeNetworkIDViewModel);
            // Both dictionaries are replaced on every call, so they hold only the editors created
            // in this pass.
            vm._networkIdTextBoxes = new Dictionary<RadioModel, TextBox>();
            vm._networkIdComboBoxes = new Dictionary<RadioModel, ComboBox>();
            int rowCount = 0;

            foreach (KeyValuePair<Int32, RadioMetadataModel> radio in _deviceModel.DeviceMetadata.Radios) {
                String key = CommonHelper.GetRadioKey(_deviceModel, radio.Value.RadioId);
                // The key built from the device and the radio id selects the radio's model in the
                // repository.
                RadioModel radioModel = AppRepository.Instance.RadioDictionary[key];
                // Add Row
                 var row = new RowDefinition();
                NetworkIdGrid.RowDefinitions.Add(row);
                // Each radio uses two grid rows, this content row and the 1-pixel row added at the
                // end of the loop, so the nth radio's controls go to row 2n-2; for the second
                // radio, rowCount is 3 here and its controls land in row 2.
                rowCount++;

                // Add TextBlock
                BelmeLia.Wpf.Controls.CustomTextBlock changeNetworkIDTextBlock            = new BelmeLia.Wpf.Controls.CustomTextBlock();
                String networkIdType                           = "";
                String title                                   = ""; 
                // This is an exact string comparison, so any other value, including null, gets the
                // SSID wording.
                if (_deviceModel.DeviceMetadata.ProductLine.NetworkIdType == "Network ID") {
                    networkIdType = AppResource.NetworkID;
                    title = AppResource.ChangeNetworkIdNetworkIdGroupBoxNetworkIdText;
                }
                else {
                    networkIdType = AppResource.SSID;
                    title = AppResource.ChangeNetworkIdNetworkIdGroupBoxSSIDText;
                }

                // The header depends only on the device, so every iteration sets the same value.
                NetworkIdGroupBox.Header = title;

                // With more than one radio, the label includes the radio's name so the rows can be
                // told apart.
                if (radioModel.RadioMetadata.DeviceModel.Radios.Count > 1) {
                    changeNetworkIDTextBlock.Content = String.Format(AppResource.ChangeNetworkIdMultipleRadioCustomTextBlock, radioModel.RadioMetadata.Name.ToString(), networkIdType);
                }
                else {
                    changeNetworkIDTextBlock.Content = String.Format(AppResource.ChangeNetworkIdCustomTextBlock, networkIdType);
                } 

                NetworkIdGrid.Children.Add(changeNetworkIDTextBlock);
                Grid.SetColumn(changeNetworkIDTextBlock, 0);
                Grid.SetRow(changeNetworkIDTextBlock, rowCount - 1);

                // Radios in access-point or bridge mode get a free-text box, and every other mode
                // gets a drop-down of the IDs of its possible access points.
                if (CommonHelper.IsAccessPoint(radioModel.CurrentOperatingMode) || CommonHelper.IsBridge(radioModel.CurrentOperatingMode)) {// TextBox
                    TextBox networkIDTextBox = new TextBox();                    

                    System.Windows.Data.Binding networkIDTextBoxBinding = new System.Windows.Data.Binding();
                    networkIDTextBoxBinding.Path = new PropertyPath("NetworkId");
                    // OneWayToSource with a PropertyChanged trigger pushes each keystroke into the
                    // view model's NetworkId and lets its data-error validation mark the box, but
                    // nothing flows back into the box.
                    networkIDTextBoxBinding.Mode = System.Windows.Data.BindingMode.OneWayToSource;
                    networkIDTextBoxBinding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
                    networkIDTextBoxBinding.ValidatesOnDataErrors = true;
                    networkIDTextBoxBinding.NotifyOnValidationError = true;
                    networkIDTextBox.SetBinding(TextBox.TextProperty, networkIDTextBoxBinding);

                    NetworkIdGrid.Children.Add(networkIDTextBox);

                    Grid.SetColumn(networkIDTextBox, 2);
                    Grid.SetRow(networkIDTextBox, rowCount - 1);

                    // Dictionary.Add throws ArgumentException if the same radio model is reached
                    // twice in one pass.
                    vm._networkIdTextBoxes.Add(radioModel, networkIDTextBox); 

                    if (radioModel.NetworkId != null) {
                        networkIDTextBox.Text = radioModel.NetworkId;
                        // Every text box binds to the one NetworkId property, so after the loop it
                        // holds the ID of the last prefilled radio.
                        vm.NetworkId = radioModel.NetworkId;
                    }
                    // The handler is attached after prefilling, so the initial text does not
                    // enable AssignButton.
                    networkIDTextBox.TextChanged += networkIdTextBox_TextChanged;

                }
                else { // ComboBox
                    ComboBox networkIDComboBox = new ComboBox();
                    NetworkIdGrid.Children.Add(networkIDComboBox);

                    Grid.SetColumn(networkIDComboBox, 2);
                    Grid.SetRow(networkIDComboBox, rowCount - 1);

                    vm._networkIdComboBoxes.Add(radioModel, networkIDComboBox);
                    
                    //Add ComboBox Item
                    networkIDComboBox.Items.Add(AppResource.ChangeNetworkIdNetworkIdSelectionNone);
                    List<RadioModel> possibleAccessPoint = CommonHelper.GetPossibleAccessPoints(radioModel);
                    if (possibleAccessPoint != null) {
                        possibleAccessPoint.ForEach(a => networkIDComboBox.Items.Add(a.NetworkId));
                    }
                    
                    // Current Selection
                    if (String.IsNullOrEmpty(radioModel.NetworkId)) { // No Selection
                        networkIDComboBox.SelectedIndex = 0;
                    }
                    else {
                        // If the current ID is not among the offered access-point IDs, the
                        // drop-down is left with no selection.
                        networkIDComboBox.SelectedItem = radioModel.NetworkId;
                    }                    
                    // The handler is attached after the initial selection, so that selection does
                    // not enable AssignButton.
                    networkIDComboBox.SelectionChanged += networkIdComboBox_SelectionChanged;
                }

                //Add Gridlines
                var rowTemp = new RowDefinition();
                // This 1-pixel row separates one radio's row from the next.
                rowTemp.Height = new GridLength(1);
                NetworkIdGrid.RowDefinitions.Add(rowTemp);
                rowCount++;
            }
        }

        void networkIdComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Both handlers only enable AssignButton, and nothing here disables it again.
            AssignButton.IsEnabled = true;
        }

        void networkIdTextBox_TextChanged(object sender, TextChangedEventArgs e) {
            AssignButton.IsEnabled = true;
        }
    }
}
