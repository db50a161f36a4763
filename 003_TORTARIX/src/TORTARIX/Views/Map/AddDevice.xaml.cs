/*
 * Code-behind for the add-device panel: it relays the GPS input control's degree values into the
 * view model, shows the view model's latitude and longitude errors on that control, and builds one
 * labelled text box per radio for its network ID or SSID. SetDataContext hooks the validation,
 * SetNetworkIdSource builds the rows, and the group box is hidden when the constructor gets no
 * radios.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using BelmeLia.Wpf.Controls;
using TORTARIX.Models;
using TORTARIX.Resources;
using TORTARIX.ViewModels;
using TORTARIX.Views.Common;
namespace TORTARIX.Views.Map
{
    public partial class AddDevice : UserControl
    {
        /// <summary>
        /// Each radio's entry box, filled by SetNetworkIdSource; Dictionary.Add throws if the same
        /// radio model appears twice.
        /// </summary>
        private Dictionary<RadioMetadataModel, TextBox> _networkIdTextBoxes;

        private AddDeviceViewModel _addDeviceViewModel;

        public AddDevice(List<RadioMetadataModel> radioModels,bool isAddDeviceByGps = false)
        {                                 
            InitializeComponent();

            // Subscribed before any data context exists; the handler reads DataContext at the time
            // it fires.
            GPSCoordinateInputControl.OnValueChanged += GPSCoordinateInputControl_OnValueChanged;

            if (radioModels == null || radioModels.Count == 0)
            {
                NetworkIdGroupBox.Visibility = Visibility.Collapsed;
            }
        }

        public AddDevice()
        {
        }

        public void SetDataContext(AddDeviceViewModel addDeviceViewModel)
        {
            _addDeviceViewModel = addDeviceViewModel;
            this.DataContext = addDeviceViewModel;

            // This subscription is what drives ValidateLatitude and ValidateLongitude; until it is
            // made the control shows no errors.
            addDeviceViewModel.PropertyChanged += addDeviceViewModel_PropertyChanged;
        }

        void addDeviceViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "GpsCenterMapLatitude":
                    ValidateLatitude();
                    break;
                case "GpsCenterMapLongitude":
                    ValidateLongitude();
                    break;
            }
        }

        private void ValidateLatitude()
        {
            // The IDataErrorInfo indexer returns the message for the property; any non-null result
            // counts as an error, and null clears both the text and the flag.
            string errorMessage = ((IDataErrorInfo)_addDeviceViewModel)["GpsCenterMapLatitude"];
            if (errorMessage != null)
            {
                GPSCoordinateInputControl.LatitudeGPSDMS.Error = errorMessage;
                GPSCoordinateInputControl.LatitudeGPSDMS.HasError = true;
            }
            else
            {
                GPSCoordinateInputControl.LatitudeGPSDMS.HasError = false;
                GPSCoordinateInputControl.LatitudeGPSDMS.Error = null;
            }
        }

        private void ValidateLongitude()
        {
            string errorMessage = ((IDataErrorInfo)_addDeviceViewModel)["GpsCenterMapLongitude"];
            if (errorMessage != null)
            {
                GPSCoordinateInputControl.LongitudeGPSDMS.Error = errorMessage;
                GPSCoordinateInputControl.LongitudeGPSDMS.HasError = true;
            }
            else
            {
                GPSCoordinateInputControl.LongitudeGPSDMS.HasError = false;
                GPSCoordinateInputControl.LongitudeGPSDMS.Error = null;
            }
        }

        private void GPSCoordinateInputControl_OnValueChanged()
        {
            // Both coordinates are written on every change, whichever one the user edited; if the
            // view model raises PropertyChanged for them, the handler above re-validates each.
            AddDeviceViewModel currentViewModel = this.DataContext as AddDeviceViewModel;
            currentViewModel.GpsCenterMapLatitude = GPSCoordinateInputControl.DegreeLatitude;
            currentViewModel.GpsCenterMapLongitude = GPSCoordinateInputControl.DegreeLongitude;
        }

        public void SetNetworkIdSource(List<RadioMetadataModel> radioModels)
        {
            _networkIdTextBoxes = new Dictionary<RadioMetadataModel, TextBox>();
            int i = 0;
            foreach (RadioMetadataModel radioModel in radioModels)
            {
                // Each radio takes two rows, a content row and a 1-pixel spacer; with two radios
                // the content lands in rows 0 and 2 and the spacers in 1 and 3, since i - 1 is the
                // row just added.
                RowDefinition textBlockRow = new RowDefinition();
                NetworkIdGrid.RowDefinitions.Add(textBlockRow);
                i++;
                CustomTextBlock networkIdTextBlock = new CustomTextBlock();
                string headerText;
                string networkIdText;
                // Only the exact text "Network ID" selects the network-ID wording; any other type
                // gets the SSID wording.
                if (radioModel.DeviceModel.ProductLine.NetworkIdType == "Network ID")
                {
                    headerText = AppResource.AddDeviceNetworkIdGroupBoxNetworkIdText;
                    networkIdText = AppResource.NetworkID;
                }
                else
                {
                    headerText = AppResource.AddDeviceNetworkIdGroupBoxSSIDText;
                    networkIdText = AppResource.SSID;
                }
                // The header is set on each pass, so the last radio's type decides it.
                NetworkIdGroupBox.Header = headerText;
                // The radio's name is added only when its device has more than one radio, so
                // single-radio devices get a plain label.
                if(radioModel.DeviceModel.Radios.Count > 1)
                {
                    networkIdTextBlock.Content = string.Format(AppResource.AddDeviceNetworkIdMultipleRadioCustomTextBlock,radioModel.Name,networkIdText);
                }
                else
                {
                    networkIdTextBlock.Content = string.Format(AppResource.AddDeviceNetworkIdCustomTextBlock, networkIdText);
                }
                NetworkIdGrid.Children.Add(networkIdTextBlock);
                Grid.SetColumn(networkIdTextBlock, 0);
                Grid.SetRow(networkIdTextBlock, i - 1);
                TextBox networkIdTextBox = new TextBox();
                NetworkIdGrid.Children.Add(networkIdTextBox);
                // The label sits in column 0 and the box in column 2, both on the content row.
                Grid.SetColumn(networkIdTextBox, 2);
                Grid.SetRow(networkIdTextBox, i - 1);
                _networkIdTextBoxes.Add(radioModel, networkIdTextBox);

                RowDefinition textBoxRow = new RowDefinition();
                textBoxRow.Height = new GridLength(1);
                NetworkIdGrid.RowDefinitions.Add(textBoxRow);
                i++;
            }
        }
    }
}
