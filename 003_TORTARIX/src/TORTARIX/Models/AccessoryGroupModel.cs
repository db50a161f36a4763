using System.Collections.Generic;

namespace TORTARIX.Models
{
    public class AccessoryGroupModel
    {
        #region Properties

        public List<AntennaCompactibilityModel> AntennaList { get; set; }

        public List<SurgeSuppressorMetadataModel> SurgeSuppressorList { get; set; }

        public SurgeProtectionFlowModel WithSurgeProtectionFlow { get; set; }

        public SurgeProtectionFlowModel WithoutSurgeProtectionFlow { get; set; }

        #endregion
    }

    public class SurgeProtectionFlowModel
    {
        #region Properties

        public bool HasExtensionCableDependency { get; set; }

        public AdapterMetadataModel DefaultAdapter { get; set; }

        public List<AdapterCompactibilityModel> AdapterList { get; set; }

        public List<CableMetadataModel> CableList { get; set; }

        #endregion  
    }

    /// <summary>
    /// Model holding antenna compactibility information
    /// </summary>
    public class AntennaCompactibilityModel
    {
        #region Properties

        #region Metadata

        /// <summary>
        /// Get or set antenna metadata model
        /// </summary>
        public AntennaMetadataModel AntennaMetadataModel { get; set; }

        /// <summary>
        /// Get or set is included antenna or not
        /// </summary>
        public bool IsIncludedAntenna { get; set; }

        #endregion

        #endregion
    }

    /// <summary>
    /// Model holding adapter compactibility information
    /// </summary>
    public class AdapterCompactibilityModel
    {
        #region Properties

        /// <summary>
        /// Get or set adapter metadata model
        /// </summary>
        public AdapterMetadataModel AdapterMetadataModel { get; set; }


        /// <summary>
        /// Get or set supports ExtensionCable
        /// </summary>
        public bool SupportsExtensionCable { get; set; }

        /// <summary>
        /// Get or set dependent index
        /// </summary>
        public byte DependsOn { get; set; }


        #endregion
    }
}
