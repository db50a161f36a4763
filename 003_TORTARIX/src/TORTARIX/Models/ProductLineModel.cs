namespace TORTARIX.Models
{
    /// <summary>
    /// A product line of the catalogue.
    /// </summary>
    public class ProductLineModel : ModelBase
    {
        #region Properties

        public string Id { get; set; }

        public string Name { get; set; }

        public string ImageFileName { get; set; }

        /// <summary>
        /// Gets or sets what the networks of the line are told apart by: "Network ID" or "SSID".
        /// </summary>
        public string NetworkIdType { get; set; }

        public int MinDeviceCount { get; set; }

        public int MaxDeviceCount { get; set; }

        #endregion
    }
}
