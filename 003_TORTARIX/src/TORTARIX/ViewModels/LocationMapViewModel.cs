/*
 * Exposes a location map model, a device tag view model and a device list view model, plus the
 * font and background colours of the repository's current floor plan. The colour getters read the
 * repository each time they are called. The model constructor subscribes to the current floor
 * plan's PropertyChanged and re-raises colour changes so bindings refresh. The parameterless
 * constructor skips that subscription and leaves LocationMapModel null. Instead, it sets the
 * device tag view model's cancel action to close the DeviceTagChildWindow.
 */
using System;
using System.ComponentModel;
using TORTARIX.Models;
using TORTARIX.Repository;
using System.Windows;

namespace TORTARIX.ViewModels
{
    public class LocationMapViewModel : ViewModelBase
    {
        #region Properties
        private LocationMapModel _locationMapModel;
        private DeviceTagViewModel _deviceTagViewModel;
        private DeviceListViewModel _deviceListViewModel;

        /// <summary>
        /// These names serve as switch cases against the floor plan's change events, so they must
        /// match the floor plan's property names exactly.
        /// </summary>
        public const string FontColorPropName = "FontColor";
        public const string BackgroundColorName = "BackgroundColor";

        #endregion // Properties
        #region constructor
        public string Name
        {
            get
            {
                return "testName";
            }
        }
        public LocationMapModel LocationMapModel
        {
            get { return _locationMapModel; }
        }
        public DeviceTagViewModel DeviceTagViewModel
        {
            get { return _deviceTagViewModel; }
        }
        public DeviceListViewModel DeviceListViewModel
        {
            get { return _deviceListViewModel; }
        }

        public string FontColor
        {
            get
            {
                return AppRepository.Instance.CurrentFloorPlanModel.FontColor;

            }
        }

        public string BackgroundColor
        {
            get
            {
                return AppRepository.Instance.CurrentFloorPlanModel.BackgroundColor;

            }
        }

        public LocationMapViewModel(LocationMapModel locationMapModel)
        {
            _locationMapModel = locationMapModel;
            // Subscribes to the floor plan that is current at construction; a floor plan set later
            // is not observed by this handler.
            AppRepository.Instance.CurrentFloorPlanModel.PropertyChanged += new PropertyChangedEventHandler(CurrentFloorPlanModel_PropertyChanged);

            _deviceTagViewModel = new DeviceTagViewModel();
            _deviceListViewModel = new DeviceListViewModel();

        }

        /// <summary>
        /// Raises OnAppyDeviceTagSettings with this view model as the sender, only if there are
        /// subscribers.
        /// </summary>
        void _deviceTagViewModel_OnAppySettings(object sender)
        {
            if (OnAppyDeviceTagSettings != null)
            {
                OnAppyDeviceTagSettings(this);
            }
        }

        public LocationMapViewModel()
        {
            _deviceTagViewModel = new DeviceTagViewModel();
            this._deviceTagViewModel.OnCancel = new Action(() => { (App.Current.MainWindow as MainWindow).LocationMapControl.DeviceTagChildWindow.Close(); });
            _deviceListViewModel = new DeviceListViewModel();
        }

        #endregion // constructor

        /// <summary>
        /// Changes to any other floor plan property are ignored.
        /// </summary>
        private void CurrentFloorPlanModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case FontColorPropName:
                    this.NotifyPropertyChanged(FontColorPropName);
                    break;
                case BackgroundColorName:
                    this.NotifyPropertyChanged(BackgroundColorName);
                    break;
            }
        }



        #region AppySettingsHandler
        /// <summary>
        /// Handlers receive the raising LocationMapViewModel as their sender argument.
        /// </summary>
        public event AppySettingsHandler OnAppyDeviceTagSettings;
        // The signature of the delegate.
        public delegate void AppySettingsHandler(object sender);
        #endregion // AppySettingsHandler
    }
}
