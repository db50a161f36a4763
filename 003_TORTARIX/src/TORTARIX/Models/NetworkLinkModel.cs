using System.ComponentModel;
using TORTARIX.Helpers;

namespace TORTARIX.Models
{
    /// <summary>
    /// The RF link between two radios.
    /// </summary>
    public class NetworkLinkModel : ModelBase, INotifyPropertyChanged
    {
        #region Constants

        public const string LinkQualityPropName = "LinkQuality";
        public const string RssiAtDevice1PropName = "RssiAtDevice1";
        public const string RssiAtDevice2PropName = "RssiAtDevice2";
        public const string DeviceName1PropName = "DeviceName1";
        public const string DeviceName2PropName = "DeviceName2";

        #endregion

        #region Fields

        private LinkQuality _linkQuality;
        private double _rssiAtDevice1;
        private double _rssiAtDevice2;
        private int _listenerCount;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the link between two radios.
        /// </summary>
        public NetworkLinkModel(RadioModel radio1, RadioModel radio2)
        {
            Radio1 = radio1;
            Radio2 = radio2;
            LinkKey1 = CommonHelper.GetLinkKey(radio1, radio2);
            LinkKey2 = CommonHelper.GetLinkKey(radio2, radio1);
            _linkQuality = LinkQuality.NoLink;
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property changes. While anything listens (the link dictionary holds the link), the link
        /// listens to its devices' names; links made only to be compared so never stay subscribed to the devices.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                if (_listenerCount++ == 0)
                {
                    Radio1.Device.PropertyChanged += Device1_PropertyChanged;
                    Radio2.Device.PropertyChanged += Device2_PropertyChanged;
                }
                PropertyChanged += value;
            }
            remove
            {
                PropertyChanged -= value;
                if (--_listenerCount == 0)
                {
                    Radio1.Device.PropertyChanged -= Device1_PropertyChanged;
                    Radio2.Device.PropertyChanged -= Device2_PropertyChanged;
                }
            }
        }

        #endregion

        #region Properties

        public RadioModel Radio1 { get; private set; }

        public RadioModel Radio2 { get; private set; }

        /// <summary>
        /// Gets the key of the link in the repository's link dictionary.
        /// </summary>
        public string LinkKey1 { get; private set; }

        /// <summary>
        /// Gets the key of the link seen from the other end.
        /// </summary>
        public string LinkKey2 { get; private set; }

        /// <summary>
        /// Gets or sets the distance between the devices, in map units.
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// Gets or sets the free-space path loss, in dB.
        /// </summary>
        public double PathLoss { get; set; }

        public double FadeMarginAtDevice1 { get; set; }

        public double FadeMarginAtDevice2 { get; set; }

        public double RssiAtDevice1
        {
            get { return _rssiAtDevice1; }
            set
            {
                if (_rssiAtDevice1 != value)
                {
                    _rssiAtDevice1 = value;
                    NotifyPropertyChanged(RssiAtDevice1PropName);
                }
            }
        }

        public double RssiAtDevice2
        {
            get { return _rssiAtDevice2; }
            set
            {
                if (_rssiAtDevice2 != value)
                {
                    _rssiAtDevice2 = value;
                    NotifyPropertyChanged(RssiAtDevice2PropName);
                }
            }
        }

        public LinkQuality LinkQuality
        {
            get { return _linkQuality; }
            set
            {
                if (_linkQuality != value)
                {
                    _linkQuality = value;
                    NotifyPropertyChanged(LinkQualityPropName);
                }
            }
        }

        #endregion

        #region Methods

        private void Device1_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyDeviceNameChanged(e.PropertyName, DeviceName1PropName);
        }

        private void Device2_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyDeviceNameChanged(e.PropertyName, DeviceName2PropName);
        }

        private void NotifyDeviceNameChanged(string devicePropertyName, string linkPropertyName)
        {
            if (devicePropertyName == DeviceModel.DeviceNamePropName)
            {
                NotifyPropertyChanged(linkPropertyName);
            }
        }

        #endregion
    }
}
