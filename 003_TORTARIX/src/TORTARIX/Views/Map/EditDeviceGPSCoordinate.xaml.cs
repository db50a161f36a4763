/*
 * Code-behind for a control that edits a device's GPS position. SetDataContext pushes the view
 * model's latitude and longitude into the embedded coordinate input, then listens to it. Each
 * change is copied back into the view model.
 */
using System.Windows.Controls;

using TORTARIX.ViewModels;
using TORTARIX.Views.Common;
using TORTARIX.Repository;

namespace TORTARIX.Views.Map
{
    public partial class EditDeviceGPSCoordinate : UserControl
    {
        public EditDeviceGPSCoordinate()
        {
            InitializeComponent();
        }

        public void SetDataContext(EditDeviceGPSCoordinateViewModel editDeviceGPSCoordinateViewModel)
        {
            DataContext = editDeviceGPSCoordinateViewModel;
            // Marks both DMS inputs as already holding a value before the degrees are assigned.
            GPSCoordinateInputControl.LatitudeGPSDMS.IsInitialValueEntered = true;
            GPSCoordinateInputControl.LongitudeGPSDMS.IsInitialValueEntered = true;
            GPSCoordinateInputControl.DegreeLatitude = editDeviceGPSCoordinateViewModel.GPSCoordinateInputViewModel.DegreeLatitude;
            GPSCoordinateInputControl.DegreeLongitude = editDeviceGPSCoordinateViewModel.GPSCoordinateInputViewModel.DegreeLongitude;
            // The handler is attached only after the initial degrees are copied in. Each call to
            // SetDataContext adds another subscription.
            GPSCoordinateInputControl.OnValueChanged += new ValueChangedDelegate(GPSCoordinateInputControl_OnValueChanged);
        }

        private void GPSCoordinateInputControl_OnValueChanged()
        {
            // The as-cast gives null if DataContext is not this view model type, and the next line
            // would then throw.
            EditDeviceGPSCoordinateViewModel editDeviceGPSCoordinateViewModel = this.DataContext as EditDeviceGPSCoordinateViewModel;
            editDeviceGPSCoordinateViewModel.GPSCoordinateInputViewModel.DegreeLatitude = GPSCoordinateInputControl.DegreeLatitude;
            editDeviceGPSCoordinateViewModel.GPSCoordinateInputViewModel.DegreeLongitude = GPSCoordinateInputControl.DegreeLongitude;
        }
    }
}
