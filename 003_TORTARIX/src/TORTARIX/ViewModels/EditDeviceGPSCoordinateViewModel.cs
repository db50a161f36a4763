/*
 * View model for a dialog that edits a device's GPS latitude and longitude. The constructor copies
 * the device's current coordinate into a GPSCoordinateInputViewModel. Apply validates the input
 * and converts a changed coordinate into floor-plan X/Y around the floor plan's GPS center. Points
 * that fall outside the plan are rejected; otherwise it moves the device, starts a background
 * position-change command, stores the new GPS value and sets the plan status to changed. Both
 * apply and cancel close the child window hosted by the main window's location map control.
 */
using System;
using System.Windows;
using System.Windows.Input;
using TORTARIX.Command;
using TORTARIX.Helpers;
using TORTARIX.Models;
using TORTARIX.Repository;
using TORTARIX.Resources;

namespace TORTARIX.ViewModels
{
    public class EditDeviceGPSCoordinateViewModel : ViewModelBase
    {
        private GPSCoordinateInputViewModel _gPSCoordinateInputViewModel;
        public GPSCoordinateInputViewModel GPSCoordinateInputViewModel
        {
            get
            {
                return _gPSCoordinateInputViewModel;
            }
            set
            {
                if (_gPSCoordinateInputViewModel != value)
                {
                    _gPSCoordinateInputViewModel = value;
                    NotifyPropertyChanged("GPSCoordinateInputViewModel");
                }
            }
        }

        private DeviceModel _deviceModel;
        public DeviceModel DeviceModel
        {
            get
            {
                return _deviceModel;
            }
            set
            {
                // Unlike GPSCoordinateInputViewModel, this setter raises no change notification.
                if (_deviceModel != value)
                {
                    _deviceModel = value;
                }
            }
        }

        /// <summary>
        /// deviceModel and its DeviceGPSCoordinate must be non-null, because Item1 and Item2 are
        /// read directly.
        /// </summary>
        public EditDeviceGPSCoordinateViewModel(DeviceModel deviceModel)
        {
            DeviceModel = deviceModel;
            if (GPSCoordinateInputViewModel == null)
            {
                GPSCoordinateInputViewModel = new GPSCoordinateInputViewModel();
            }
            this.GPSCoordinateInputViewModel.DegreeLatitude = _deviceModel.DeviceGPSCoordinate.Item1;
            this.GPSCoordinateInputViewModel.DegreeLongitude = _deviceModel.DeviceGPSCoordinate.Item2;
        }

        #region ApplyCommand

        private ICommand _applyCommand;

        public ICommand ApplyCommand
        {
            get
            {
                // Created on first access and then reused.
                return _applyCommand ?? (_applyCommand = new RelayCommand(param => Apply()));
            }
        }

        private void Apply()
        {
            _gPSCoordinateInputViewModel.Validate();
            // An invalid input stops here, and the dialog stays open.
            IsValid = _gPSCoordinateInputViewModel.IsValid;

            if (!IsValid)
                return;

            // Only a changed latitude or longitude is converted and stored. An unchanged
            // coordinate just closes the dialog.
            if (_deviceModel.DeviceGPSCoordinate.Item1 != _gPSCoordinateInputViewModel.DegreeLatitude || _deviceModel.DeviceGPSCoordinate.Item2 != _gPSCoordinateInputViewModel.DegreeLongitude)
            {
                // Needs the floor plan's GpsCenterMapCoordinate to be set. The result is an offset
                // from that center, which the next lines place on the plan.
                var newCordinatePoint = GPSHelper.GetXYCoordinate(AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate.Item1,
                                    AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate.Item2, _gPSCoordinateInputViewModel.DegreeLatitude, _gPSCoordinateInputViewModel.DegreeLongitude);

                // Moves the origin to the plan's center, and Y is subtracted so that a positive
                // offset lowers plan Y. For example, on a 1000 × 1000 plan an offset of (100, 50)
                // becomes (600, 450).
                newCordinatePoint.X = (AppRepository.Instance.CurrentFloorPlanModel.DimensionX / 2) + newCordinatePoint.X;
                newCordinatePoint.Y = (AppRepository.Instance.CurrentFloorPlanModel.DimensionY / 2) - newCordinatePoint.Y;

                // Bounds are inclusive from 0 to each dimension. A point outside shows a message
                // and returns, leaving the device unchanged and the dialog open.
                if (newCordinatePoint.X < 0 || newCordinatePoint.X > AppRepository.Instance.CurrentFloorPlanModel.DimensionX || newCordinatePoint.Y < 0 || newCordinatePoint.Y > AppRepository.Instance.CurrentFloorPlanModel.DimensionY)
                {
                    CommonHelper.ShowMessage(AppResource.EditDeviceGPSCoordinateOutOfRangeMessage);
                    return;
                }

                _deviceModel.DeviceCoordinate = newCordinatePoint;
                new BackgroundWorkerCommand { DoWork = BackgroundHelper.DevicePositionChanged }.Execute(_deviceModel);
                // A new tuple is created because Tuple values cannot be modified in place.
                _deviceModel.DeviceGPSCoordinate = new Tuple<double, double>(_gPSCoordinateInputViewModel.DegreeLatitude, _gPSCoordinateInputViewModel.DegreeLongitude);
                // Raises AppRepository's FloorPlanStatus notification if the status was different
                // before.
                AppRepository.Instance.FloorPlanStatus = FloorPlanStatus.MODEL_PROP_CHANGED;
                Close();
            }
            else
            {
                Close();
            }

        }

        #endregion

        public Action OnCancel { get; set; }

        #region CancelCommand

        private ICommand _cancelCommand;

        public ICommand CancelCommand
        {
            get
            {
                // The can-execute check always returns true, so Cancel is never disabled.
                return _cancelCommand ?? (_cancelCommand = new RelayCommand(param => Close(),
                                                                            param => true));
            }
        }

        /// <summary>
        /// Assumes Application.Current.MainWindow is a MainWindow. The same child window closes
        /// whether the edit was applied or cancelled.
        /// </summary>
        private void Close()
        {
            (Application.Current.MainWindow as MainWindow).LocationMapControl.ChangePositionChildWindow.Close();
        }

        #endregion
    }

}
