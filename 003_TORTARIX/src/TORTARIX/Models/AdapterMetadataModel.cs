using System.Collections.Generic;

namespace TORTARIX.Models
{
    /// <summary>
    /// Provides a model for "Accessory Metadata" by inheriting the "ModelBase", where ModelBase basically
    ///  inherits the "INotifyPropertyChanged" interface. More information can be found on msdn about 
    ///  "System.ComponentModel.INotifyPropertyChanged".
    /// </summary>
    public class AdapterMetadataModel : ModelBase
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string PartNumber { get; set; }

        #region Get Set
        public const string DescriptionPropName = "Description";
        public string Description { get; set; }
        #endregion

        public double ConnectionLoss { get; set; }
        public string SupportedRegions { get; set; }

        private Dictionary<string, double> _operatingFrequencies = new Dictionary<string, double>();

        public Dictionary<string, double> OperatingFrequencies
        {
            get
            {
                return _operatingFrequencies;
            }
            set
            {
                _operatingFrequencies = value;
            }
        }
    }
}
