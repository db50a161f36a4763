using System.Collections.Generic;
using TORTARIX.Helpers;

namespace TORTARIX.Models
{
    /// <summary>
    /// A project read from a .pln file, and what of it the catalogue does not support.
    /// </summary>
    public class OpenProjectModel
    {
        #region Constructor

        public OpenProjectModel()
        {
            CurrentFloorPlanModel = new FloorPlanModel();
            DeviceDictionary = new Dictionary<string, DeviceModel>();
            SelectedModels = new Dictionary<string, ModelMetadataModel>();
            ReturnStatus = OpenProjectHelper.FILE_OPEN_SUCCESS;
            UnSupportedDevicesList = new List<UnSupportedDeviceModel>();
            UnSupportedDeviceRadio = new Dictionary<string, List<string>>();
            UnSupportedProtocol = new Dictionary<string, List<string>>();
            UnSupportedOperatingMode = new Dictionary<string, List<string>>();
            UnSupportedAntenna = new List<string>();
            UnSupportedAdaptor = new List<string>();
            UnSupportedCable = new List<string>();
            UnSupportedSurgeSuppressor = new List<string>();
            UnSupportedWallMountingKit = new List<string>();
            UnSupportedExpansionModule = new List<string>();
        }

        #endregion

        #region Properties

        public FloorPlanModel CurrentFloorPlanModel { get; private set; }

        public double FloorPlanOpacity { get; set; }

        public NewPlanModel NewPlanModel { get; set; }

        /// <summary>
        /// Gets or sets the models of the plan's product line, by model id.
        /// </summary>
        public Dictionary<string, ModelMetadataModel> SelectedModels { get; set; }

        /// <summary>
        /// Gets the devices read, by device key.
        /// </summary>
        public Dictionary<string, DeviceModel> DeviceDictionary { get; private set; }

        /// <summary>
        /// Gets or sets the result code of the read (an <see cref="OpenProjectHelper"/> constant).
        /// </summary>
        public byte ReturnStatus { get; set; }

        public bool IsProjectOpenSuccessfully { get; set; }

        public List<UnSupportedDeviceModel> UnSupportedDevicesList { get; private set; }

        /// <summary>
        /// Gets the radio ids the catalogue lacks, by model id.
        /// </summary>
        public Dictionary<string, List<string>> UnSupportedDeviceRadio { get; private set; }

        /// <summary>
        /// Gets the protocols the catalogue lacks, by model id.
        /// </summary>
        public Dictionary<string, List<string>> UnSupportedProtocol { get; private set; }

        /// <summary>
        /// Gets the operating modes the catalogue lacks, by model id.
        /// </summary>
        public Dictionary<string, List<string>> UnSupportedOperatingMode { get; private set; }

        public List<string> UnSupportedAntenna { get; private set; }

        public List<string> UnSupportedAdaptor { get; private set; }

        public List<string> UnSupportedCable { get; private set; }

        public List<string> UnSupportedSurgeSuppressor { get; private set; }

        public List<string> UnSupportedWallMountingKit { get; private set; }

        public List<string> UnSupportedExpansionModule { get; private set; }

        #endregion
    }
}
