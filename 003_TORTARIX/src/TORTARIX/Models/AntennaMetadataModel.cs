using System.Collections.Generic;

namespace TORTARIX.Models
{
    /// <summary>
    /// An antenna of the catalogue, with its gain per operating frequency.
    /// </summary>
    public class AntennaMetadataModel : ModelBase
    {
        #region Properties

        public const string DescriptionPropName = "Description";

        public string Id { get; set; }

        public string Name { get; set; }

        public string PartNumber { get; set; }

        public string Description { get; set; }

        public double ConnectionLoss { get; set; }

        public string Connector { get; set; }

        /// <summary>
        /// Gets or sets the orientation: ORT_YAGI or ORT_OMNI.
        /// </summary>
        public string Orientation { get; set; }

        private Dictionary<string, double> _operatingFrequencies = new Dictionary<string, double>();

        /// <summary>
        /// Gets or sets the gain per operating frequency key.
        /// </summary>
        public Dictionary<string, double> OperatingFrequencies
        {
            get { return _operatingFrequencies; }
            set { _operatingFrequencies = value; }
        }

        #endregion
    }
}
