using TORTARIX.Helpers;

namespace TORTARIX.Models
{
    /// <summary>
    /// A radio of a device placed on the map: its current settings and accessories.
    /// </summary>
    public class RadioModel : ModelBase
    {
        #region Constants

        public const string NetworkIdPropName = "NetworkId";
        public const string TransmissionPowerPropName = "TransmissionPower";
        public const string ReceiverSensitivityPropName = "ReceiverSensitivity";
        public const string TotalAccessoriesGainPropName = "TotalAccessoriesGain";
        public const string CurrentOperatingModePropName = "CurrentOperatingMode";

        #endregion

        #region Fields

        private string _networkId;
        private double _transmissionPower;
        private ReceiverSensitivityModel _receiverSensitivity;
        private double _totalAccessoriesGain;
        private OperatingModeMetadataModel _currentOperatingMode;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a radio of a device with the defaults of its metadata.
        /// </summary>
        /// <param name="device">The device the radio belongs to.</param>
        /// <param name="radioMetadata">The catalogue radio.</param>
        /// <param name="operatingMode">The operating mode, or null for the radio's default mode.</param>
        public RadioModel(DeviceModel device, RadioMetadataModel radioMetadata, OperatingModeMetadataModel operatingMode)
        {
            Device = device;
            RadioMetadata = radioMetadata;
            RadioKey = CommonHelper.GetRadioKey(device, radioMetadata.RadioId);
            RadioRFView = new RFViewModel();

            _currentOperatingMode = operatingMode ?? radioMetadata.DefaultOperatingMode;
            CurrentProtocol = radioMetadata.DefaultProtocol;
            _transmissionPower = radioMetadata.TransmissionPowerDefault;
            if (CurrentProtocol != null)
            {
                if (CurrentProtocol.SupportedOperatingFrequency.Count > 0)
                {
                    OperatingFrequency = CurrentProtocol.SupportedOperatingFrequency[0];
                }

                if (CurrentProtocol.ReceiverSensitivitySupported.Count > 0)
                {
                    _receiverSensitivity = CurrentProtocol.ReceiverSensitivitySupported[0];
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the device the radio belongs to.
        /// </summary>
        public DeviceModel Device { get; private set; }

        /// <summary>
        /// Gets the key of the radio in the repository's radio dictionary.
        /// </summary>
        public string RadioKey { get; private set; }

        /// <summary>
        /// Gets the catalogue radio.
        /// </summary>
        public RadioMetadataModel RadioMetadata { get; private set; }

        /// <summary>
        /// Gets or sets the protocol the radio speaks.
        /// </summary>
        public WirelessProtocol CurrentProtocol { get; set; }

        /// <summary>
        /// Gets or sets the operating frequency key (FREQ_*).
        /// </summary>
        public string OperatingFrequency { get; set; }

        /// <summary>
        /// Gets the operating frequency in MHz.
        /// </summary>
        public double OperatingFrequencyValue
        {
            get
            {
                switch (OperatingFrequency)
                {
                    case ConsoleConstants.OPERATING_FREQUENCY_900_MHZ:
                        return ConsoleConstants.OPERATING_FREQUENCY_900_MHZ_VALUE;
                    case ConsoleConstants.OPERATING_FREQUENCY_5_GHZ:
                        return ConsoleConstants.OPERATING_FREQUENCY_5_GHZ_VALUE;
                    default:
                        return ConsoleConstants.OPERATING_FREQUENCY_2_4_GHZ_VALUE;
                }
            }
        }

        /// <summary>
        /// Gets or sets the operating mode.
        /// </summary>
        public OperatingModeMetadataModel CurrentOperatingMode
        {
            get { return _currentOperatingMode; }
            set
            {
                if (_currentOperatingMode != value)
                {
                    _currentOperatingMode = value;
                    NotifyPropertyChanged(CurrentOperatingModePropName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the network the radio is in (a Network ID or an SSID).
        /// </summary>
        public string NetworkId
        {
            get { return _networkId; }
            set
            {
                if (_networkId != value)
                {
                    _networkId = value;
                    NotifyPropertyChanged(NetworkIdPropName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the transmission power in dBm.
        /// </summary>
        public double TransmissionPower
        {
            get { return _transmissionPower; }
            set
            {
                if (_transmissionPower != value)
                {
                    _transmissionPower = value;
                    NotifyPropertyChanged(TransmissionPowerPropName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the data rate and its receiver sensitivity.
        /// </summary>
        public ReceiverSensitivityModel ReceiverSensitivity
        {
            get { return _receiverSensitivity; }
            set
            {
                if (_receiverSensitivity != value)
                {
                    _receiverSensitivity = value;
                    NotifyPropertyChanged(ReceiverSensitivityPropName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the gain of the antenna less the losses of the other accessories, in dB.
        /// </summary>
        public double TotalAccessoriesGain
        {
            get { return _totalAccessoriesGain; }
            set
            {
                if (_totalAccessoriesGain != value)
                {
                    _totalAccessoriesGain = value;
                    NotifyPropertyChanged(TotalAccessoriesGainPropName);
                }
            }
        }

        public AntennaModel Antenna { get; set; }

        public AdapterModel Adapter { get; set; }

        public CableModel Cable { get; set; }

        public SurgeSuppressorModel SurgeSuppressor { get; set; }

        /// <summary>
        /// Gets or sets the level of the radio in a WirelessHART network.
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Gets the ranges of the radio's RF view.
        /// </summary>
        public RFViewModel RadioRFView { get; private set; }

        #endregion
    }
}
