/*
 * Describes one radio of a device model: its protocols, operating modes, transmit power range and
 * included antenna gain. The constructor ties the radio to its owning device model and starts
 * OperatingModes and Protocols as empty collections. DeviceModel and the OperatingModes list
 * reference can only be replaced inside the class, so callers add modes to the existing list.
 * Protocols keeps a public setter and can be swapped out whole.
 */
using System.Collections.Generic;
using TORTARIX.Helpers;

namespace TORTARIX.Models
{
    public class RadioMetadataModel
    {
        /// <summary>
        /// Property-name constant for Name, though the Name setter itself raises no change
        /// notification.
        /// </summary>
        public const string NamePropName = "Name";
        public ModelMetadataModel DeviceModel { get; private set; }
        public int RadioId { get; set; }

        public WirelessProtocol DefaultProtocol { get; set; }
        public OperatingModeMetadataModel DefaultOperatingMode { get; set; }
        public List<OperatingModeMetadataModel> OperatingModes { get; private set; }

        public double IncludedAntennaGain { get; set; }
        public bool HasAntennaIncluded { get; set; }

        
        public double TransmissionPowerMin { get; set; }
        public double TransmissionPowerMax { get; set; }
        public double TransmissionPowerDefault { get; set; }
       
        public string Name { get; set; }       
        public Dictionary<string, WirelessProtocol> Protocols { get; set; }      
       

        public RadioMetadataModel(ModelMetadataModel deviceModel)
        {
            this.DeviceModel = deviceModel;
            this.OperatingModes = new List<OperatingModeMetadataModel>();
            Protocols = new Dictionary<string, WirelessProtocol>();            
        }       

    }
}
