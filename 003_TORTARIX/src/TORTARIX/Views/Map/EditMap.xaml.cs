/*
 * Lets the user edit a floor plan's GPS center coordinate through a GPS coordinate input control,
 * keeping it in sync with a FloorPlanViewModel in both directions. SetDataContext binds the view
 * model, listens to its property changes and fills the input from the repository's current floor
 * plan model. Edits in the input are written back to the view model as nullable degrees. The view
 * model's change notifications trigger IDataErrorInfo checks, whose messages are shown on the
 * latitude and longitude fields. RemoveDataContext undoes the binding.
 */
using System.ComponentModel;
using System.Windows.Controls;
using TORTARIX.Repository;
using TORTARIX.ViewModels;
using TORTARIX.Views.Common;

namespace TORTARIX.Views.Map
{
    public partial class EditMap : UserControl
    {
        #region Declare Variables
        /// <summary>
        /// Set by SetDataContext and cleared by RemoveDataContext; the input callback reads it, so
        /// a view model must be set before the user edits values.
        /// </summary>
        private FloorPlanViewModel _floorPlanViewModel;
        #endregion

        #region Initialize Variables and Method
        public EditMap()
        {
            InitializeComponent();
            GPSCoordinateInputControl.OnValueChanged += GPSCoordinateInputControl_OnValueChanged;
            GPSCoordinateInputControl.LatitudeDegreeMaxValue = 89.0000000;
        }

        public void SetDataContext(FloorPlanViewModel floorPlanViewModel)
        {
            _floorPlanViewModel = floorPlanViewModel;
            DataContext = floorPlanViewModel;
            // RemoveDataContext is the counterpart that detaches this handler.
            floorPlanViewModel.PropertyChanged += FloorPlanViewModel_PropertyChanged;
            // Detached while the input is filled from the stored model, so these assignments are
            // not written straight back into the view model; it is attached again once filling is
            // done.
            GPSCoordinateInputControl.OnValueChanged -= GPSCoordinateInputControl_OnValueChanged;
            // When the floor plan does not use GPS, the input keeps its current values.
            if (AppRepository.Instance.CurrentFloorPlanModel.UseGpsCoordinate)
            {
                GPSCoordinateInputControl.LongitudeGPSDMS.IsInitialValueEntered = true;
                GPSCoordinateInputControl.LatitudeGPSDMS.IsInitialValueEntered = true;
                // Item1 of the stored center is latitude and Item2 is longitude.
                GPSCoordinateInputControl.DegreeLongitude = AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate.Item2;
                GPSCoordinateInputControl.DegreeLatitude = AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate.Item1;
                GPSCoordinateInputControl.DegreeLongitude = AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate.Item2;
            }
            GPSCoordinateInputControl.OnValueChanged += GPSCoordinateInputControl_OnValueChanged;
        }

        public void RemoveDataContext()
        {
            // The null check lets this run repeatedly, or before any SetDataContext, without
            // error.
            if (_floorPlanViewModel != null)
            {
                _floorPlanViewModel.PropertyChanged -= FloorPlanViewModel_PropertyChanged;
                _floorPlanViewModel = null;
                DataContext = null;
            }
        }

        private void FloorPlanViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the two coordinate properties and the GPS toggle are handled; other
            // notifications are ignored.
            switch (e.PropertyName)
            {
                case "GpsCenterMapLatitude":
                    ValidateLatitude();
                    break;
                case "GpsCenterMapLongitude":
                    ValidateLongitude();
                    break;
                case "UseGpsCoordinate":
                    // Turning GPS off clears both fields' errors, and turning it on validates both
                    // again.
                    if (_floorPlanViewModel.UseGpsCoordinate == false)
                    {
                        GPSCoordinateInputControl.LatitudeGPSDMS.HasError = false;
                        GPSCoordinateInputControl.LatitudeGPSDMS.Error = null;
                        GPSCoordinateInputControl.LongitudeGPSDMS.HasError = false;
                        GPSCoordinateInputControl.LongitudeGPSDMS.Error = null;
                    }
                    else
                    {
                        ValidateLatitude();
                        ValidateLongitude();
                    }
                    break;
            }
        }

        private void ValidateLatitude()
        {
            // The IDataErrorInfo indexer gives the message for the named property, and null means
            // it is valid.
            var fieldError = ((IDataErrorInfo)_floorPlanViewModel)["GpsCenterMapLatitude"];
            if (fieldError != null)
            {
                GPSCoordinateInputControl.LatitudeGPSDMS.Error = fieldError;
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
            var fieldError = ((IDataErrorInfo)_floorPlanViewModel)["GpsCenterMapLongitude"];
            if (fieldError != null)
            {
                GPSCoordinateInputControl.LongitudeGPSDMS.Error = fieldError;
                GPSCoordinateInputControl.LongitudeGPSDMS.HasError = true;
            }
            else
            {
                GPSCoordinateInputControl.LongitudeGPSDMS.HasError = false;
                GPSCoordinateInputControl.LongitudeGPSDMS.Error = null;
            }
        }
        #endregion

        #region Call Back Function
        private void GPSCoordinateInputControl_OnValueChanged()
        {
            // A field with no entered value becomes null instead of a degree value. For example,
            // with only latitude typed, longitude is set to null. Each edit writes both
            // properties, and their notifications then validate them.
            _floorPlanViewModel.GpsCenterMapLatitude = GPSCoordinateInputControl.LatitudeGPSDMS.IsValueEntered ? GPSCoordinateInputControl.DegreeLatitude : (double?)null;
            _floorPlanViewModel.GpsCenterMapLongitude = GPSCoordinateInputControl.LongitudeGPSDMS.IsValueEntered ? GPSCoordinateInputControl.DegreeLongitude : (double?)null;
        }
        #endregion
    }
}
