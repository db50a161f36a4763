using System;
using TORTARIX.Models;
using TORTARIX.Core.Collections;
using System.Xml.Linq;
using System.Linq;
using System.Globalization;
using System.Threading;
using TORTARIX.Core.ResourceManagement;
using System.IO;
using System.Windows.Media.Imaging;
using TORTARIX.Resources;
using TORTARIX.Helpers;

namespace TORTARIX.Repository
{
    /// <summary>
    /// Metadata Repository.
    /// </summary>    
    public class MetadataRepository
    {
        /// <summary>
        /// Result returned by a successful validation of the bundle configuration files.
        /// </summary>
        private const byte BundleValidationSuccess = XmlValidationModel.BUNDLE_READ_SUCCEED;
        /// <summary>
        /// Holds file xmlDocStream reference.
        /// </summary>
        private Stream xmlDocStream;
        /// <summary>
        /// Stores product info model
        /// </summary>
        private ProductInfoModel _productInfo;
        /// <summary>
        /// Stores window visual state model
        /// </summary>
        private WindowVisualStateModel _windowVisualStateModel;
        /// <summary>
        /// Models dictionary.
        /// </summary>
        private ObservableDictionary<string, ModelMetadataModel> _models;
        /// <summary>
        /// Antenna models dictionary.
        /// </summary>
        private ObservableDictionary<string, AntennaMetadataModel> _antennaModels;
        /// <summary>
        /// Adapter models dictionary.
        /// </summary>
        private ObservableDictionary<string, AdapterMetadataModel> _adapterModels;
        /// <summary>
        /// Cable models dictionary.
        /// </summary>
        private ObservableDictionary<string, CableMetadataModel> _cableModels;
        /// <summary>
        /// Surge models dictionary.
        /// </summary>
        private ObservableDictionary<string, SurgeSuppressorMetadataModel> _surgeSuppressorModels;
        /// <summary>
        /// Expansion modules dictionary.
        /// </summary>
        private ObservableDictionary<string, ExpansionModuleMetadataModel> _expansionModules;
        /// <summary>
        /// Regions dictionary.
        /// </summary>
        private ObservableDictionary<string, RegionModel> _regionDictionary;
        /// <summary>
        /// Product line dictionary
        /// </summary>       
        private ObservableDictionary<string, ProductLineModel> _productLineDictionary;
        /// <summary>
        /// Wall mounting kit metadata models
        /// </summary>
        private ObservableDictionary<string, WallMountingKitMetadataModel> _wallMountingKitModels;
        /// <summary>
        /// Holds the db bundle.
        /// </summary>
        private DatabaseBundle _dBBundle = null;

        private ObservableDictionary<string, BitmapImage> _imageDataDictionary;

        #region Properties
        /// <summary>
        /// Gets product info
        /// </summary>
        public ProductInfoModel ProductInfo
        {
            get
            {
                return _productInfo;
            }
            set 
            {
                _productInfo = value; 
            }
        } 
        /// <summary>
        /// Gets the dictionary of models
        /// </summary>
        public ObservableDictionary<string, ModelMetadataModel> Models
        {
            get
            {
                return _models;
            }
        }
        /// <summary>
        /// Gets the dictionary of Adapter models.
        /// </summary>
        public ObservableDictionary<string, AdapterMetadataModel> AdapterModels
        {
            get
            {
                return _adapterModels;
            }
        } 
        /// <summary>
        /// Gets the dictionary of Antenna models.
        /// </summary>
        public ObservableDictionary<string, AntennaMetadataModel> AntennaModels
        {
            get
            {
                return _antennaModels;
            }
        }
        /// <summary>
        /// Gets the dictionary of Cable models.
        /// </summary>
        public ObservableDictionary<string, CableMetadataModel> CableModels
        {
            get
            {
                return _cableModels;
            }
        }
        /// <summary>
        /// Gets the dictionary of Surge Suppressor models.
        /// </summary>
        public ObservableDictionary<string, SurgeSuppressorMetadataModel> SurgeSuppressorModels
        {
            get
            {
                return _surgeSuppressorModels;
            }
        }
        /// <summary>
        /// Gets the dictionary of expansion modules.
        /// </summary>
        public ObservableDictionary<string, ExpansionModuleMetadataModel> ExpansionModules
        {
            get
            {
                return _expansionModules;
            }
        }
        /// <summary>
        /// Gets the dictionary of regions.
        /// </summary>
        public ObservableDictionary<string, RegionModel> RegionDictionary
        {
            get
            {
                return _regionDictionary;
            }
        }
        /// <summary>
        /// Gets product line dictionary
        /// </summary>
        public ObservableDictionary<string, ProductLineModel> ProductLineDictionary
        {
            get
            {
                return _productLineDictionary;
            }
        }  
        /// <summary>
        /// Gets window visual state model
        /// </summary>
        public WindowVisualStateModel WindowVisualState
        {
            get
            {
                return _windowVisualStateModel;
            }
            set
            {
                _windowVisualStateModel = value;
            }
        }
        /// <summary>
        /// Gets and sets managed device count.
        /// </summary>
        public int ManagedDeviceCount { get; set; }
        /// <summary>
        /// Gets wall mounting kit metadata models.
        /// </summary>       
        public ObservableDictionary<string, WallMountingKitMetadataModel> WallMountingKitModels
        {
            get
            {
                return _wallMountingKitModels;
            }
        }
        /// <summary>
        /// Gets and sets Bundle settings.
        /// </summary>
        public DatabaseBundle DBBundle
        {
            get
            {
                return _dBBundle;
            }
            set
            {
                _dBBundle = value;
            }
        }
        /// <summary>
        /// Gets and sets the image data dictionary.
        /// </summary>
        public ObservableDictionary<string, BitmapImage> ImageDataDictionary
        {
            get
            {
                return _imageDataDictionary;
            }
            set
            {
                _imageDataDictionary = value;
            }
        }
        #endregion Properties

        #region Singleton Implementation

        /// <summary>
        /// mutex/pad-lock to allow thread safe creation of the *first* instance of this class
        /// </summary>
        private static object _syncRoot = new Object();

        /// <summary>
        /// singleton instance - use this property to refer to this class - NEVER use its constructor
        /// </summary>
        private static volatile MetadataRepository _instance;
        /// <summary>
        /// Returns the singleton instance.
        /// </summary>
        public static MetadataRepository Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                        {
                            _instance = new MetadataRepository();
                        }
                    }
                }

                return _instance;
            }
        }
        #endregion Singleton Implementation


        /// <summary>
        /// Prevents a default instance of the <see cref="MetadataRepository"/> class from being created.
        /// </summary>
        private MetadataRepository()
        {
        }      
      
        #region Public Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            this._models = new ObservableDictionary<string, ModelMetadataModel>(false, false);
            _adapterModels = new ObservableDictionary<string, AdapterMetadataModel>(false, false);
            this._antennaModels = new ObservableDictionary<string, AntennaMetadataModel>(false, false);
            this._cableModels = new ObservableDictionary<string, CableMetadataModel>(false, false);
            this._surgeSuppressorModels = new ObservableDictionary<string, SurgeSuppressorMetadataModel>(false, false);
            this._wallMountingKitModels = new ObservableDictionary<string, WallMountingKitMetadataModel>(false, false);
            this._expansionModules = new ObservableDictionary<string, ExpansionModuleMetadataModel>(false, false);
            this._regionDictionary = new ObservableDictionary<string, RegionModel>(false, false);
            this._productLineDictionary = new ObservableDictionary<string, ProductLineModel>(false, false);
            this._imageDataDictionary = new ObservableDictionary<string, BitmapImage>(false, false);
            this._dBBundle = new DatabaseBundle();
            ValidateXmls();
            ReadRegionConfigXml();
            ReadProductLineConfig();
            ReadDeviceModelConfigXml();
            ReadAdapterConfigXml();
            ReadAntennaConfigXml();
            ReadCableConfigXml();
            ReadSurgeSuppressorConfigXml();
            ReadExpansionModuleConfigXml();
            ReadWallMountingKitConfigXml();
        }

        /// <summary>
        /// Makes the pre necessary initialization.
        /// </summary>
        public void PreInit()
        {
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            InitProductInfo();
        }

        /// <summary>
        /// Initialize product info
        /// </summary>
        private void InitProductInfo()
        {
            this._productInfo = new ProductInfoModel();
            this._productInfo.ProductName = AppResource.ProductName;
            this._productInfo.CompanyName = AppResource.CompanyName;
            this._productInfo.CompanyUrl = AppResource.CompanyUrl;
            ReadProductInfoXml();
        }

        /// <summary>
        /// Validating all xml's.
        /// </summary>
        private void ValidateXmls()
        {
            if (File.Exists(string.Format("{0}/{1}/{2}", Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                                                                    ConsoleConstants.DATA_FOLDER,
                                                                                    ConsoleConstants.TORTARIX_BUNDLE_DATABASE)))
            {
                string bundleConfigFile = string.Format("{0}/{1}/{2}", Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                                                                    ConsoleConstants.DATA_FOLDER,
                                                                                    ConsoleConstants.TORTARIX_BUNDLE_DATABASE);
                ReadBundle(bundleConfigFile);
            }
            else
            {
                XmlValidationModel.Instance.ValidateConfigurationFilesWithoutBundle();
            }
        }       

        /// <summary>
        /// Reads the product info XML.
        /// </summary>
        private void ReadProductInfoXml()
        {
            XDocument productInfoDocument;
            using (Stream productInfoStream = ResourceManager.GetDataFolderResourceStream("ProductInfo.xml"))
            {
                productInfoDocument = XDocument.Load(productInfoStream);
            }

            foreach (XAttribute productInfoAttribute in productInfoDocument.Root.Attributes())
            {
                switch (productInfoAttribute.Name.LocalName)
                {
                    case "productCode":
                        _productInfo.ProductCode = Convert.ToUInt16(productInfoAttribute.Value);
                        break;
                    case "majorVersion":
                        _productInfo.MajorVersion = Convert.ToUInt16(productInfoAttribute.Value);
                        break;
                    case "minorVersion":
                        _productInfo.MinorVersion = Convert.ToUInt16(productInfoAttribute.Value);
                        break;
                    case "buildType":
                        _productInfo.BuildType = Convert.ToChar(productInfoAttribute.Value);
                        break;
                    case "buildTypeCount":
                        _productInfo.BuildTypeCount = Convert.ToUInt16(productInfoAttribute.Value);
                        break;
                    case "buildRevisionNumber":
                        _productInfo.BuildRevisionNumber = Convert.ToUInt16(productInfoAttribute.Value);
                        break;
                    case "supportedFileMajorVersion":
                        _productInfo.SupportedFileMajorVersion = Convert.ToUInt16(productInfoAttribute.Value);
                        break;
                    case "supportedFileMinorVersion":
                        _productInfo.SupportedFileMinorVersion = Convert.ToUInt16(productInfoAttribute.Value);
                        break;
                    case "supportedFileBuildType":
                        _productInfo.SupportedFileBuildType = Convert.ToChar(productInfoAttribute.Value);
                        break;
                    case "supportedFileBuildTypeCount":
                        _productInfo.SupportedFileBuildTypeCount = Convert.ToUInt16(productInfoAttribute.Value);
                        break;
                    case "supportedFileBuildRevisionNumber":
                        _productInfo.SupportedFileBuildRevisionNumber = Convert.ToUInt16(productInfoAttribute.Value);
                        break;
                    case "xmlMajorVersion":
                        _productInfo.XmlMajorVersion = Convert.ToUInt16(productInfoAttribute.Value);
                        break;
                    case "xmlMinorVersion":
                        _productInfo.XmlMinorVersion = Convert.ToUInt16(productInfoAttribute.Value);
                        break;
                    case "xmlRevisionNumber":
                        _productInfo.XmlRevisionNumber = Convert.ToUInt16(productInfoAttribute.Value);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the device model configuration XML.
        /// </summary>
        private void ReadDeviceModelConfigXml()
        {            
            _models = XmlValidationModel.Instance.Models;
        }

        /// <summary>
        /// Reads the wall mounting kit config XML.
        /// </summary>
        private void ReadWallMountingKitConfigXml()
        {
            _wallMountingKitModels = XmlValidationModel.Instance.WallMountingKitModels;
        }

        /// <summary>
        /// Reads the adapter config XML.
        /// </summary>
        private void ReadAdapterConfigXml()
        {            
            _adapterModels = XmlValidationModel.Instance.AdapterModels;
        }

        /// <summary>
        /// Reads the antenna config XML.
        /// </summary>
        private void ReadAntennaConfigXml()
        {
           _antennaModels = XmlValidationModel.Instance.AntennaModels;
        }


        /// <summary>
        /// Reads the cable config XML.
        /// </summary>
        private void ReadCableConfigXml()
        {
            _cableModels = XmlValidationModel.Instance.CableModels;          
        }

        /// <summary>
        /// Reads the surge supressor config XML.
        /// </summary>
        private void ReadSurgeSuppressorConfigXml()
        {
            _surgeSuppressorModels = XmlValidationModel.Instance.SurgeSuppressorModels;              
        }

        /// <summary>
        /// Reads the exp mod config xml.
        /// </summary>
        private void ReadExpansionModuleConfigXml()
        {
            _expansionModules = XmlValidationModel.Instance.ExpansionModules;
        }

        /// <summary>
        /// Reads the region config XML.
        /// </summary>
        private void ReadRegionConfigXml()
        {
            _regionDictionary = XmlValidationModel.Instance.RegionDictionary;            
        }

        /// <summary>
        /// Reads product line config
        /// </summary>
        private void ReadProductLineConfig()
        {
           _productLineDictionary = XmlValidationModel.Instance.ProductLineDictionary;
        }

        /// <summary>
        /// Read Bundle settings.
        /// </summary>
        /// <param name="fileName">Bundle file name.</param>
        public void ReadBundle(string fileName)
        {
            byte result = (byte)BundleState.FileCurrupt;

            FileStream configFileStream = null;
            try
            {
                configFileStream = File.OpenRead(fileName);
                byte readBundleResult = ConfigurationHelper.ReadConfigurationFile(configFileStream);
                switch (readBundleResult)
                {
                    case (byte)BundleState.Success:
                        result = XmlValidationModel.Instance.ValidateConfigurationFilesWithBundle(DBBundle.XmlDocument);
                        if (result == BundleValidationSuccess)
                        {
                            DBBundle.IsBundleRead = true;
                        }
                        break;
                    case (byte)BundleState.NoDatabaseExists:
                        XmlValidationModel.Instance.ValidateConfigurationFilesWithoutBundle();
                        break;
                    default:
                        CommonHelper.ShowMessage(AppResource.BundleFileCurruptMessage);
                        XmlValidationModel.Instance.ValidateConfigurationFilesWithoutBundle();
                        break;
                }
                
                //Revert back to without bundle config files, if bundle is invalid.
                if (result != BundleValidationSuccess && readBundleResult == (byte)BundleState.Success)
                {
                    CommonHelper.ShowMessage(AppResource.BundleFileCurruptMessage);
                    XmlValidationModel.Instance.ValidateConfigurationFilesWithoutBundle();
                }

                if (DBBundle.IsBundleRead)
                {
                    DBBundle.MajorVersion = DBBundle.BundleMajorVersion;
                    DBBundle.MinorVersion = DBBundle.BundleMinorVersion;
                    DBBundle.RevisionNo = DBBundle.BundleRevisionNo;
                }
            }
            catch
            {
                CommonHelper.ShowMessage(AppResource.DatabaseBundleReadErrorFileLockErrorMessage);
                XmlValidationModel.Instance.ValidateConfigurationFilesWithoutBundle();
            }
            finally
            {
                if (configFileStream != null)
                {
                    configFileStream.Close();
                }
            }
        }
        #endregion Public Methods
    }
}
