using System.Collections.Generic;

namespace TORTARIX.Models
{
    /// <summary>
    /// Model Metadata
    /// </summary>
    public class ModelMetadataModel : ModelBase
    {
        #region Constants

        public const string ModelNamePropName = "ModelName";
        public const string ShortNamePropName = "ShortName";

        #endregion Constants

        #region Private Properties

        private string _modelName;
        private string _shortName;

        #endregion Private Properties

        #region Public Properties

        /// <summary>
        /// Gets and sets Model name
        /// </summary>
        public string ModelName
        {
            get
            {
                return _modelName;
            }
            set
            {
                if (_modelName != value)
                {
                    _modelName = value;
                    NotifyPropertyChanged(ModelNamePropName);
                }
            }
        }

        /// <summary>
        /// Gets and sets model id
        /// </summary>
        public string ModelId { get; set; }

        /// <summary>
        /// Gets and sets product line
        /// </summary>
        public ProductLineModel ProductLine { get; set; }

        /// <summary>
        /// Gets and sets part number
        /// </summary>
        public string PartNumber { get; set; }

        /// <summary>
        /// Gets and sets short name
        /// </summary>
        public string ShortName
        {
            get
            {
                return _shortName;
            }
            set
            {
                if (_shortName != value)
                {
                    _shortName = value;
                    NotifyPropertyChanged(ShortNamePropName);
                }
            }
        }

        /// <summary>
        /// Gets and sets primary radio
        /// </summary>
        public RadioMetadataModel PrimaryRadio { get; set; }

        /// <summary>
        /// Gets and sets maximum network size
        /// </summary>
        public int MaxNetworkSize { get; set; }      

        /// <summary>
        /// Gets regions dictionary for the device model
        /// </summary>
        public Dictionary<string, RegionModel> Regions { get; private set; }

        /// <summary>
        /// Gets and sets master interfaces
        /// </summary>
        public List<string> MasterInterfaces { get; set; }

        /// <summary>
        /// Gets and sets slave interfaces
        /// </summary>
        public List<string> SlaveInterfaces { get; set; }

        /// <summary>
        /// Gets radio dictionary
        /// </summary>
        public Dictionary<int, RadioMetadataModel> Radios { get; private set; }

        /// <summary>
        /// Gets and sets display with product lines
        /// </summary>
        public Dictionary<string, ProductLineModel> DisplayWithProductLines { get; set; } 

        /// <summary>
        /// Gets and sets max exp module supported.
        /// </summary>
        public int MaxExpansionModuleSupported { get; set; }

        /// <summary>
        /// Gets the accessory compatibility model
        /// </summary>
        public AccessoryCompatibilityMetadataModel AccessoryCompatibilityModel { get; private set; }

        /// <summary>
        /// Gets or sets device set count.
        /// </summary>
        public int DeviceSetCount { get; set; }        
        #endregion Public Properties

        #region Constructor
        /// <summary>
        /// ModelMetadataModel constructor
        /// </summary>
        public ModelMetadataModel()
        {
            this.Regions = new Dictionary<string, RegionModel>(); 
            this.Radios = new Dictionary<int, RadioMetadataModel>();
            this.AccessoryCompatibilityModel = new AccessoryCompatibilityMetadataModel();
        }
        #endregion Constructor
    }
}
