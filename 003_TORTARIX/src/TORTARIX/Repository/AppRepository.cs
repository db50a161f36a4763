/*
 * Holds the application's shared state in one lazily created instance: the current floor plan and
 * location map, observable dictionaries of devices, links and radios, selected model metadata,
 * project info and a running device sequence number. InitializeApplication creates the floor plan,
 * location map and all dictionaries, so it must run before anything reads them; until then those
 * properties return null. Property changes on any radio in the dictionary start background
 * commands. ResetGlobalModel clears the collections and restores floor-plan defaults, and
 * ShutDownApplication ends the process once, on the UI thread.
 */
using System;
using TORTARIX.Core.Collections;
using TORTARIX.Models;
using TORTARIX.Helpers;
using TORTARIX.Resources;
using System.Linq;
using TORTARIX.Command;
using System.Collections.Concurrent;
using System.ComponentModel;

namespace TORTARIX.Repository
{
    public class AppRepository : ModelBase
    {
        /// <summary>
        /// Records why the application is shutting down; ShutDownApplication stores it in
        /// ApplicationClosingStatus.
        /// </summary>
        public enum ApplicationClosingType
        {
            UserClosing,
            SimpleClose,
            AppForceClosing
        }

        /// <summary>
        /// Passed to NotifyPropertyChanged when FloorPlanStatus changes, so listeners can match on
        /// the same string.
        /// </summary>
        public const string FloorPlanStatusPropName = "FloorPlanStatus";

        public const string SelectedProductLinePropName = "SelectedProductLine";

        /// <summary>
        /// Set by the first shutdown request so that later requests do nothing.
        /// </summary>
        private bool _isAppClosing;

        private FloorPlanModel _currentFloorPlan;

        private LocationMapModel _currentLocationMapModel;

        private ObservableDictionary<string, RadioModel> _radioDictionary;

        private ObservableDictionary<string, DeviceModel> _deviceDictionary;

        private ObservableDictionary<string, NetworkLinkModel> _linkDictionary;

        private NewPlanModel _newPlanModel;

        private ObservableDictionary<string, ModelMetadataModel> _selectedModels;

        private ProductLineModel _selectedProductLine;

        private ProjectInfoModel _projectInfoModel;

        private int _floorPlanStatus;

        private WindowVisualStateModel _windowVisualStateModel;

        /// <summary>
        /// The field is volatile so that the double-checked lock in Instance, run on another
        /// thread, sees the created instance.
        /// </summary>
        private static volatile AppRepository _instance;

        private static object _syncRoot = new Object();

        /// <summary>
        /// The constructor is private, so Instance is the only way to get the object.
        /// </summary>
        private AppRepository() { }

        public static AppRepository Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists. The inner check stops
                // two threads that both saw null from each creating an instance.
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                            _instance = new AppRepository();
                    }
                }

                return _instance;
            }
        }

        public WindowVisualStateModel WindowVisualState
        {
            get
            {
                return _windowVisualStateModel;
            }
            set
            {
                _windowVisualStateModel = value;
            }
        }

        /// <summary>
        /// Callers change this object's properties rather than replacing it. It is null until
        /// InitializeApplication runs.
        /// </summary>
        public FloorPlanModel CurrentFloorPlanModel
        {
            get
            {
                return _currentFloorPlan;
            }
        }

        public LocationMapModel CurrentLocationMapModel
        {
            get
            {
                return _currentLocationMapModel;
            }
        }

        /// <summary>
        /// Only ShutDownApplication sets this.
        /// </summary>
        public ApplicationClosingType ApplicationClosingStatus
        {
            get;
            private set;
        }

        public ObservableDictionary<string, RadioModel> RadioDictionary
        {
            get
            {
                return _radioDictionary;
            }
        }

        public ObservableDictionary<string, DeviceModel> DeviceDictionary
        {
            get
            {
                return _deviceDictionary;
            }
        }

        public ObservableDictionary<string, NetworkLinkModel> LinkDictionary
        {
            get
            {
                return _linkDictionary;
            }
        }

        public NewPlanModel NewPlanModel
        {
            get
            {
                return _newPlanModel;
            }
            set
            {
                _newPlanModel = value;
            }
        }

        public ObservableDictionary<string, ModelMetadataModel> SelectedModels
        {
            get
            {
                return _selectedModels;
            }
        }

        public ProductLineModel SelectedProductLine
        {
            get
            {
                return _selectedProductLine;
            }
            set
            {
                // Notification is raised only when the reference changes, so assigning the same
                // product line is silent.
                if (_selectedProductLine != value)
                {
                    _selectedProductLine = value;
                    NotifyPropertyChanged(SelectedProductLinePropName);
                }
            }
        }

        public int FloorPlanStatus
        {
            get
            {
                return _floorPlanStatus;
            }
            set
            {
                // Same pattern as SelectedProductLine. Values are status constants such as
                // ConsoleConstants.FLOOR_PLAN_STATUS_SAVED.
                if (_floorPlanStatus != value)
                {
                    _floorPlanStatus = value;
                    NotifyPropertyChanged(FloorPlanStatusPropName);
                }
            }
        }

        public ProjectInfoModel ProjectInfo
        {
            get
            {
                return _projectInfoModel;
            }
            set
            {
                _projectInfoModel = value;
            }
        }

        /// <summary>
        /// Last number handed out. It starts at 0, so the first device gets 1.
        /// </summary>
        public uint DeviceSequenceNumber { get; private set; }

        public string DataFolderPath { get; set; }

        /// <summary>
        /// The metadata repository is initialized first. The floor plan then defaults to 1000 ×
        /// 1000 meters with black text on a white background, given as ARGB hex strings. Calling
        /// this again replaces every collection and model, and handlers attached to the old objects
        /// stay on the old objects.
        /// </summary>
        public void InitializeApplication()
        {
            MetadataRepository.Instance.Initialize();
            _currentLocationMapModel = new LocationMapModel();
            _currentFloorPlan = new FloorPlanModel();
            _currentFloorPlan.DimensionX = 1000;
            _currentFloorPlan.DimensionY = 1000;
            _currentFloorPlan.Unit = FloorPlanUnit.Meter;
            _currentFloorPlan.FontColor = "#FF000000";
            _currentFloorPlan.BackgroundColor = "#FFFFFFFF";

            _selectedModels = new ObservableDictionary<string, ModelMetadataModel>(false, true);
            _deviceDictionary = new ObservableDictionary<string, DeviceModel>(false, true);
            _linkDictionary = new ObservableDictionary<string, NetworkLinkModel>(false, true);
            _radioDictionary = new ObservableDictionary<string, RadioModel>(false, true);
            // Only the radio dictionary is watched for item property changes.
            _radioDictionary.ItemPropertyChanged += _radioDictionary_ItemPropertyChanged;
            _projectInfoModel = new ProjectInfoModel();
        }

        /// <summary>
        /// Dispatches on the changed property's name. NetworkId runs LinkParamChanged, while
        /// TransmissionPower, ReceiverSensitivity and TotalAccessoriesGain run RadioParamChanged.
        /// Each runs in a new BackgroundWorkerCommand with the changed radio (sender) as its
        /// parameter. Any other property is ignored.
        /// </summary>
        private void _radioDictionary_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "NetworkId":
                    new BackgroundWorkerCommand { DoWork = BackgroundHelper.LinkParamChanged }.Execute(sender);
                    break;
                case "TransmissionPower":
                case "ReceiverSensitivity":
                case "TotalAccessoriesGain":
                    new BackgroundWorkerCommand { DoWork = BackgroundHelper.RadioParamChanged }.Execute(sender);
                    break;
            }
        }

        /// <summary>
        /// The work is marshalled to the UI thread so that the message box can be shown. The
        /// _isAppClosing flag turns repeated calls into no-ops.
        /// </summary>
        public void ShutDownApplication(ApplicationClosingType type, string message = null)
        {
            CommonHelper.ExecuteOnUIThread(() =>
            {
                if (!_isAppClosing)
                {
                    try
                    {
                        _isAppClosing = true;
                        ApplicationClosingStatus = type;

                        if (message != null)
                        {
                            CommonHelper.ShowMessageBox(message);
                        }
                    }
                    finally
                    {
                        // Inside finally, so the process still exits if showing the message
                        // throws. The exit code is 0 whatever the closing type.
                        Environment.Exit(0);
                    }
                }
            });
        }

        /// <summary>
        /// Requires InitializeApplication to have run, because it clears the dictionaries and
        /// writes through CurrentFloorPlanModel. The sequence returns to 0, so the next device gets
        /// 1. The floor plan gets the same defaults as at start-up, and its image and GPS settings
        /// are also cleared.
        /// </summary>
        public void ResetGlobalModel()
        {
            _deviceDictionary.Clear();
            _linkDictionary.Clear();
            _radioDictionary.Clear();
            this.DeviceSequenceNumber = 0;
            CurrentFloorPlanModel.DimensionX = 1000;
            CurrentFloorPlanModel.DimensionY = 1000;
            CurrentFloorPlanModel.UseFloorPlanImage = false;
            CurrentFloorPlanModel.FloorPlanImageBytes = null;
            CurrentFloorPlanModel.FloorPlanImage = null;
            CurrentFloorPlanModel.Unit = FloorPlanUnit.Meter;
            CurrentFloorPlanModel.UseGpsCoordinate = false;
            CurrentFloorPlanModel.GpsCenterMapCoordinate = null;
            CurrentFloorPlanModel.FontColor = "#FF000000";
            CurrentFloorPlanModel.BackgroundColor = "#FFFFFFFF";
            // Setting the saved status raises a FloorPlanStatus notification only if the status
            // was different before.
            this.FloorPlanStatus = ConsoleConstants.FLOOR_PLAN_STATUS_SAVED;
        }

        public void SetNextDeviceSequenceNumber(DeviceModel deviceModel)
        {
            // Increments the counter and gives the new value to the device. For example, with the
            // counter at 3 the device gets 4 and the counter becomes 4.
            deviceModel.SequenceNumber = DeviceSequenceNumber = DeviceSequenceNumber + 1;
        }

        public void ResetSequenceNumber(DeviceModel deletedDeviceModel)
        {
            // Closes the gap left by a deleted device. Every device numbered above it moves down
            // by one, and the counter drops by one. For example, with devices 1 to 5, deleting 3
            // turns 4 and 5 into 3 and 4, and the counter goes from 5 to 4. The deleted device is
            // compared by its own number, so if it is still in the dictionary it is not shifted.
            // ToList is needed to use List.ForEach.
            this.DeviceDictionary.Values.Where(r => r.SequenceNumber > deletedDeviceModel.SequenceNumber).ToList().ForEach(r => r.SequenceNumber -= 1);
            DeviceSequenceNumber -= 1;
        }
    }
}
