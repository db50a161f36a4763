using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TORTARIX.Helpers;
using TORTARIX.Repository;

namespace TORTARIX.Models
{
    /// <summary>
    /// A device placed on the map; its radios are kept in the repository's radio dictionary.
    /// </summary>
    public class DeviceModel : ModelBase
    {
        #region Constants

        public const string DeviceNamePropName = "DeviceName";
        public const string DeviceCoordinatePropName = "DeviceCoordinate";
        public const string DeviceGPSCoordinatePropName = "DeviceGPSCoordinate";

        #endregion

        #region Fields

        private string _deviceName;
        private Point _deviceCoordinate;
        private Tuple<double, double> _deviceGPSCoordinate;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a device dragged onto the map in the given operating mode.
        /// </summary>
        /// <param name="operatingMode">The operating mode chosen for the radio it belongs to.</param>
        /// <param name="deviceId">The number of the device among those of its model.</param>
        public DeviceModel(OperatingModeMetadataModel operatingMode, int deviceId)
            : this(operatingMode.Radio.DeviceModel, deviceId, operatingMode)
        {
        }

        /// <summary>
        /// Initializes a device of the given model with its radios' default modes.
        /// </summary>
        /// <param name="deviceMetadata">The catalogue model.</param>
        /// <param name="deviceId">The number of the device among those of its model.</param>
        public DeviceModel(ModelMetadataModel deviceMetadata, int deviceId)
            : this(deviceMetadata, deviceId, null)
        {
        }

        private DeviceModel(ModelMetadataModel deviceMetadata, int deviceId, OperatingModeMetadataModel operatingMode)
        {
            DeviceMetadata = deviceMetadata;
            DeviceId = deviceId;
            DeviceKey = deviceMetadata.ModelId + "_" + deviceId;

            foreach (RadioMetadataModel radioMetadata in deviceMetadata.Radios.Values)
            {
                RadioModel radio = new RadioModel(this, radioMetadata, operatingMode != null && operatingMode.Radio == radioMetadata ? operatingMode : null);
                AppRepository.Instance.RadioDictionary.Add(radio.RadioKey, radio);
                if (radioMetadata == deviceMetadata.PrimaryRadio)
                {
                    PrimaryRadio = radio;
                }
            }

            if (deviceMetadata.AccessoryCompatibilityModel.ExpansionModuleList != null)
            {
                ExpansionModules = deviceMetadata.AccessoryCompatibilityModel.ExpansionModuleList.Select(module => new ExpansionModuleModel(module)).ToList();
            }

            AppRepository.Instance.SetNextDeviceSequenceNumber(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the number of the device among those of its model.
        /// </summary>
        public int DeviceId { get; private set; }

        /// <summary>
        /// Gets the key of the device in the repository's device dictionary.
        /// </summary>
        public string DeviceKey { get; private set; }

        /// <summary>
        /// Gets the catalogue model.
        /// </summary>
        public ModelMetadataModel DeviceMetadata { get; private set; }

        /// <summary>
        /// Gets the radio of the model's primary radio.
        /// </summary>
        public RadioModel PrimaryRadio { get; private set; }

        /// <summary>
        /// Gets or sets the order in which the device was placed.
        /// </summary>
        public uint SequenceNumber { get; set; }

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

        /// <summary>
        /// Gets or sets the position on the map, in map units.
        /// </summary>
        public Point DeviceCoordinate
        {
            get { return _deviceCoordinate; }
            set
            {
                if (_deviceCoordinate != value)
                {
                    _deviceCoordinate = value;
                    NotifyPropertyChanged(DeviceCoordinatePropName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the latitude and longitude, on a GPS-referenced map.
        /// </summary>
        public Tuple<double, double> DeviceGPSCoordinate
        {
            get { return _deviceGPSCoordinate; }
            set
            {
                if (_deviceGPSCoordinate != value)
                {
                    _deviceGPSCoordinate = value;
                    NotifyPropertyChanged(DeviceGPSCoordinatePropName);
                }
            }
        }

        public WallMountingKitModel WallMountingKit { get; set; }

        /// <summary>
        /// Gets the expansion modules the model takes, with the quantity of each.
        /// </summary>
        public List<ExpansionModuleModel> ExpansionModules { get; private set; }

        #endregion
    }
}
